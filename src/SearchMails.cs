using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MSGConverter
{
    /// <summary>
    /// Mailbox picker shown when a server lists many mailboxes. It lists each mailbox as display
    /// name and address, narrows the list by a search text, and on OK returns the ticked mailboxes
    /// (or, when none is ticked, the highlighted ones) as two lists paired by position.
    /// </summary>
    public class SearchMails : Form
    {
        /// <summary>
        /// 2 after OK; 1 after Cancel or when the window was closed another way.
        /// </summary>
        public int iButtonPressed = 1;

        /// <summary>
        /// Display names of the chosen mailboxes; strAccountsSelected holds their addresses in the
        /// same order.
        /// </summary>
        public List<string> strUserName = new List<string>();
        public List<string> strAccountsSelected = new List<string>();

        /// <summary>
        /// Row selected when the list is first shown, if the list has that many rows.
        /// </summary>
        public int iListViewSelectedIndex = -1;

        /// <summary>
        /// Each entry is {display name, address}. ListViewItem takes them as the Name and Address
        /// columns, so SubItems[1] is always the address.
        /// </summary>
        private readonly List<string[]> mailboxes = new List<string[]>();
        /// <summary>
        /// Ticks are kept by address, ignoring case, so they survive the list being refilled by a
        /// new search.
        /// </summary>
        private readonly HashSet<string> tickedAddresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// True while FillList rebuilds the list, so that adding rows is not taken as the user
        /// ticking or unticking them.
        /// </summary>
        private bool filling;

        private Label searchLabel;
        private TextBox searchTextBox;
        private ListView mailboxListView;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Caption of the window and of its message boxes.
        /// </summary>
        public string strMessageBoxCaption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public SearchMails(Aspose.Email.PersonalInfo.Contact[] contacts, int option)
        {
            InitializeComponent();

            if (contacts != null)
            {
                foreach (Aspose.Email.PersonalInfo.Contact contact in contacts)
                {
                    // A contact without an address cannot be a target and is left out.
                    try
                    {
                        // An empty address list or a null contact throws here, and the catch below
                        // skips that contact.
                        string address = ((Aspose.Email.MailAddress)contact.EmailAddresses[0]).Address;
                        if (string.IsNullOrEmpty(address))
                        {
                            continue;
                        }
                        // A null name becomes empty because FillList calls IndexOf on it.
                        mailboxes.Add(new string[] { contact.DisplayName ?? string.Empty, address });
                    }
                    catch
                    {
                    }
                }
            }
            FillList(string.Empty);
        }

        private void InitializeComponent()
        {
            this.searchLabel = new Label();
            this.searchTextBox = new TextBox();
            this.mailboxListView = new ListView();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();

            this.searchLabel.AutoSize = true;
            this.searchLabel.Location = new Point(12, 15);
            this.searchLabel.Text = "Search:";

            this.searchTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.searchTextBox.Location = new Point(70, 12);
            this.searchTextBox.Size = new Size(438, 20);
            this.searchTextBox.TextChanged += new EventHandler(this.searchTextBox_TextChanged);

            this.mailboxListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mailboxListView.CheckBoxes = true;
            this.mailboxListView.FullRowSelect = true;
            this.mailboxListView.HideSelection = false;
            this.mailboxListView.Location = new Point(12, 42);
            this.mailboxListView.Size = new Size(496, 300);
            this.mailboxListView.View = View.Details;
            this.mailboxListView.Columns.Add("Name", 220);
            this.mailboxListView.Columns.Add("Address", 250);
            this.mailboxListView.ItemChecked += new ItemCheckedEventHandler(this.mailboxListView_ItemChecked);

            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new Point(352, 352);
            this.okButton.Size = new Size(75, 26);
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);

            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(433, 352);
            this.cancelButton.Size = new Size(75, 26);
            this.cancelButton.Text = "Cancel";

            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(520, 390);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.mailboxListView);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select mailboxes";
            this.Shown += new EventHandler(this.SearchMails_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Lists the mailboxes whose name or address contains the text, ignoring case. Ticks made
        /// before the search changed are kept.
        /// </summary>
        private void FillList(string text)
        {
            filling = true;
            mailboxListView.BeginUpdate();
            mailboxListView.Items.Clear();
            foreach (string[] mailbox in mailboxes)
            {
                // The caller trims the text, and an empty text lists every mailbox.
                if (text.Length == 0 ||
                    mailbox[0].IndexOf(text, StringComparison.OrdinalIgnoreCase) != -1 ||
                    mailbox[1].IndexOf(text, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    ListViewItem item = new ListViewItem(mailbox);
                    item.Checked = tickedAddresses.Contains(mailbox[1]);
                    mailboxListView.Items.Add(item);
                }
            }
            mailboxListView.EndUpdate();
            filling = false;
        }

        private void mailboxListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (filling)
            {
                return;
            }
            if (e.Item.Checked)
                tickedAddresses.Add(e.Item.SubItems[1].Text);
            else
                tickedAddresses.Remove(e.Item.SubItems[1].Text);
        }

        private void SearchMails_Shown(object sender, EventArgs e)
        {
            // This indexes rows of the first fill, which holds every mailbox. An index out of
            // range selects nothing.
            if (iListViewSelectedIndex >= 0 && iListViewSelectedIndex < mailboxListView.Items.Count)
            {
                mailboxListView.Items[iListViewSelectedIndex].Selected = true;
                mailboxListView.EnsureVisible(iListViewSelectedIndex);
            }
            searchTextBox.Focus();
        }

        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            FillList(searchTextBox.Text.Trim());
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            strUserName.Clear();
            strAccountsSelected.Clear();

            List<string[]> chosen = new List<string[]>();
            foreach (string[] mailbox in mailboxes)
            {
                // Ticked mailboxes hidden by the current search are still chosen, in list order
                // rather than tick order.
                if (tickedAddresses.Contains(mailbox[1]))
                {
                    chosen.Add(mailbox);
                }
            }
            if (chosen.Count == 0)
            {
                // Only rows that the current search shows can be highlighted.
                foreach (ListViewItem item in mailboxListView.SelectedItems)
                {
                    chosen.Add(new string[] { item.SubItems[0].Text, item.SubItems[1].Text });
                }
            }
            if (chosen.Count == 0)
            {
                MessageBox.Show(this, "Please select at least one mailbox.", strMessageBoxCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The form stays open and iButtonPressed stays 1.
                return;
            }

            foreach (string[] mailbox in chosen)
            {
                strUserName.Add(mailbox[0]);
                strAccountsSelected.Add(mailbox[1]);
            }
            iButtonPressed = 2;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
