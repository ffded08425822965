using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MSGConverter
{
    /// <summary>
    /// TreeNode helpers used by the source tree's DrawNode handler.
    /// </summary>
    internal static class TreeNodeExtensions
    {
        private const int TVIF_STATE = 0x0008;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TV_FIRST = 0x1100;
        private const int TVM_SETITEMW = TV_FIRST + 63;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        private static readonly bool isMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Removes the check box of one node of a tree with CheckBoxes on. On Windows the native
        /// tree view draws the check box as the node's state image, so clearing that state image
        /// hides it. Mono's TreeView draws its check boxes itself and has no per-node state image,
        /// so there the call leaves the node as it is.
        /// </summary>
        public static void HideCheckBox(this TreeNode node)
        {
            TreeView treeView = node.TreeView;
            if (isMono || treeView == null || !treeView.IsHandleCreated)
            {
                return;
            }

            TVITEM item = new TVITEM();
            item.hItem = node.Handle;
            item.mask = TVIF_STATE;
            item.stateMask = TVIS_STATEIMAGEMASK;
            item.state = 0;
            SendMessage(treeView.Handle, TVM_SETITEMW, IntPtr.Zero, ref item);
        }
    }
}
