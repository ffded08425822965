/*
 * Handles the main window's events for choosing a source folder and for the source tree view, and
 * opens help, support and website links. Picking a folder through the dialog stores the path in
 * the text box and in strSourceDirectory, and clears sourceIsDefault. Checking or unchecking a
 * tree node copies that state down to its children. Each child assignment raises AfterCheck again,
 * so the change spreads through the whole subtree. Most handlers here have empty bodies.
 */
namespace MSGConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        private void FirstLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        { }

        private void SecondLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        { }

        private void ThirdLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        { }

        /// <summary>
        /// Lets the user choose a source folder and records it as the source, replacing the
        /// default.
        /// </summary>
        private void BrowseSourceButtonClick(object sender, System.EventArgs e)
        {
            try
            {
                FolderSelect.FolderSelectDialog folderSelectDialog = new FolderSelect.FolderSelectDialog();

                // ShowDialog returns true only when the user confirms a folder, so cancelling
                // leaves the text box, sourceIsDefault and strSourceDirectory unchanged.
                if ( folderSelectDialog.ShowDialog( this.Handle ) )
                {
                    sourceDirectoryTextBox.Text = folderSelectDialog.FileName;
                    sourceIsDefault = false;
                    strSourceDirectory = folderSelectDialog.FileName;
                }
            }
            catch
            {
                // Any exception from creating or showing the dialog is swallowed here. The only
                // visible effect is hiding loadingGroup, and the source fields keep their earlier
                // values.
                loadingGroup.Visible = false;
            }
        }

        private void OnMainWindowLoad(object sender, System.EventArgs e)
        { }

        /// <summary>
        /// Runs after any node's check state changes, whether from a click or from code, and
        /// expands the node's subtree first so the cascaded checks are visible.
        /// </summary>
        private void OnTreeNodeAfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            e.Node.ExpandAll();

            // Leaf nodes have nothing to propagate, so the cascade ends at them.
            if ( e.Node.Nodes.Count != 0 )
            {
                if ( e.Node.Checked )
                {
                    SetChildNodesChecked( e.Node );
                }
                else
                {
                    SetChildNodesUnchecked( e.Node );
                }
            }
        }

        /// <summary>
        /// Gives every direct child the parent's check state. Setting TreeNode.Checked raises
        /// AfterCheck for that child, so OnTreeNodeAfterCheck reaches grandchildren in turn. For
        /// example, checking a root with two children that each have one child sets all four
        /// descendants.
        /// </summary>
        private void SetChildNodesChecked(System.Windows.Forms.TreeNode node)
        {
            foreach ( System.Windows.Forms.TreeNode childNode in node.Nodes )
            {
                childNode.Checked = node.Checked;
            }
        }

        /// <summary>
        /// Performs the same copy as SetChildNodesChecked, writing node.Checked to each child.
        /// Called from the unchecked branch, that value is false, and the AfterCheck recursion
        /// clears the whole subtree.
        /// </summary>
        private void SetChildNodesUnchecked(System.Windows.Forms.TreeNode node)
        {
            foreach ( System.Windows.Forms.TreeNode childNode in node.Nodes )
            {
                childNode.Checked = node.Checked;
            }
        }

        private void OnTreeNodeSelected(object sender, System.Windows.Forms.TreeViewEventArgs e)
        { }

        /// <summary>
        /// Calls HideCheckBox on every top-level node (Level 0) each time a node is drawn, then
        /// leaves the painting itself to the control.
        /// </summary>
        private void OnDrawTreeNode(object sender, System.Windows.Forms.DrawTreeNodeEventArgs e)
        {
            if ( e.Node.Level == 0 )
            {
                e.Node.HideCheckBox();
            }

            // DrawDefault = true asks the TreeView to render the node with its normal appearance,
            // so this handler does no custom drawing.
            e.DrawDefault = true;
        }

        private void OnShown(object sender, System.EventArgs e)
        { }

        private void OnActivated(object sender, System.EventArgs e)
        { }

        private void OnEnter(object sender, System.EventArgs e)
        { }

        private void OnLeave(object sender, System.EventArgs e)
        { }

        private void OnValidated(object sender, System.EventArgs e)
        { }

        private void OnDoubleClick(object sender, System.EventArgs e)
        { }

        private void OnPaintHeader(object sender, System.Windows.Forms.PaintEventArgs e)
        { }

        private void OnTextChanged(object sender, System.EventArgs e)
        { }

        private void OnClick(object sender, System.EventArgs e)
        { }

        private void OnPaintFooter(object sender, System.Windows.Forms.PaintEventArgs e)
        { }

        private void OnGotFocus(object sender, System.EventArgs e)
        { }

        private void OnPaintBorder(object sender, System.Windows.Forms.PaintEventArgs e)
        { }

        private void OnPaintBackground(object sender, System.Windows.Forms.PaintEventArgs e)
        { }

        private void OnPaintCaption(object sender, System.Windows.Forms.PaintEventArgs e)
        { }

        private void OnResizeEnd(object sender, System.EventArgs e)
        { }

        private void OnPaintOverlay(object sender, System.Windows.Forms.PaintEventArgs e)
        { }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        { }

        private void OnClosed(object sender, System.EventArgs e)
        { }

        private void OnLoad(object sender, System.EventArgs e)
        { }

        private void OnDisposed(object sender, System.EventArgs e)
        { }

        private void OnMoveEnd(object sender, System.EventArgs e)
        { }

        private void OnInvalidated(object sender, System.EventArgs e)
        { }

        private void OnPaintSeparator(object sender, System.Windows.Forms.PaintEventArgs e)
        { }

        private void OnEnabledChanged(object sender, System.EventArgs e)
        { }

        private void OnVisibleChanged(object sender, System.EventArgs e)
        { }

        private void OnBackColorChanged(object sender, System.EventArgs e)
        { }

        private void OnForeColorChanged(object sender, System.EventArgs e)
        { }

        private void OnFontChanged(object sender, System.EventArgs e)
        { }

        private void OnParentChanged(object sender, System.EventArgs e)
        { }

        private void OnLocationChanged(object sender, System.EventArgs e)
        { }

        /// <summary>
        /// Opens the target looked up by numeric id from StringResources.StringLookup by passing it
        /// to Process.Start; OpenSupportPage and OpenWebsite below work the same way with different
        /// ids.
        /// </summary>
        private void OpenHelpPage(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo( StringResources.StringLookup.GetString( 12462 ) ) );
        }

        private void OpenSupportPage(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo( StringResources.StringLookup.GetString( 13688 ) ) );
        }

        private void OpenWebsite(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo( StringResources.StringLookup.GetString( 3891 ) ) );
        }

        private void OnInitialized(object sender, System.EventArgs e)
        { }
    }
}
