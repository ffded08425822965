using System;
using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// Folder picker used by the source "Browse" button. It wraps FolderBrowserDialog: the chosen
    /// folder is returned in FileName, and ShowDialog returns true only when the user confirms.
    /// </summary>
    public class FolderSelectDialog
    {
        /// <summary>
        /// The folder the user chose; empty until ShowDialog has returned true.
        /// </summary>
        public string FileName { get; private set; } = string.Empty;

        /// <summary>
        /// Shows the dialog owned by the window whose handle is given (IntPtr.Zero for no owner).
        /// </summary>
        public bool ShowDialog(IntPtr hWndOwner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.ShowNewFolderButton = false;
                if (FileName.Length > 0)
                {
                    dialog.SelectedPath = FileName;
                }

                IWin32Window owner = hWndOwner != IntPtr.Zero ? Control.FromHandle(hWndOwner) : null;
                DialogResult result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
                if (result == DialogResult.OK && dialog.SelectedPath.Length > 0)
                {
                    // The program splits paths on '\\'; under Mono the folder comes back with '/'.
                    FileName = dialog.SelectedPath.Replace(System.IO.Path.DirectorySeparatorChar, '\\');
                    return true;
                }
                return false;
            }
        }
    }
}
