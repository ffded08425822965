/*
 * Drives the converter's main window through the Wizard helper, one test per area: source scanning
 * and ticking, added files, stopping a scan, the empty-field warnings, the output entries, the
 * filters, and a full logged run. Each test builds its input folders with Fixtures, moves between
 * pages with Next, and reaches the window's handlers and fields by their string names. File and
 * folder dialogs are answered by AnswerNextDialog, which must be called before the handler that
 * opens the dialog, since that handler blocks until the dialog closes. Results are checked in
 * window state, in wizard.Messages and in the files written to the output folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MSGConverter.Tests
{
    // Source, output, filters, progress/log/close: the wizard's own pages and handlers.
    public class WizardTests
    {
        // Answers the next file or folder dialog the window opens with path, as a user picks it.
        // The wizard's box answerer waits meanwhile (it would close the dialog unanswered), then
        // answers the message boxes again.
        static void AnswerNextDialog(Wizard wizard, string path)
        {
            // Mono's file dialogs open on the desktop folder and stop with a box where it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            var dismisser = Ui.Get<System.Windows.Forms.Timer>(wizard, "dismisser");
            dismisser.Stop();
            // A 50 ms WinForms timer is used instead of a blocking wait, because the dialog runs
            // modally inside the handler call that follows, and only the message loop it pumps can
            // fire this tick.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Until a modal form whose type name is "DialogForm" appears, each tick returns
                // and polling goes on; if no dialog ever opens, this timer keeps running and the
                // dismisser stays stopped.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.GetType().Name == "DialogForm");
                if (form == null)
                    return;
                // Stopped first so that this timer answers exactly one dialog and later ticks do
                // nothing.
                timer.Stop();
                // The CommonDialog found on the form under "owner" decides how the answer is
                // given: file dialogs by their name box, folder browsers by SelectedPath.
                var dialog = Ui.Get<CommonDialog>(form, "owner");
                if (dialog is FileDialog)
                {
                    // Typed into the name box and confirmed, as the dialog takes a name only then.
                    Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                    // For several files, path holds quoted names separated by a space, as
                    // AddedFilesAreListedAndConverted passes them.
                    Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
                }
                else
                {
                    ((FolderBrowserDialog)dialog).SelectedPath = path;
                    // Setting DialogResult on the modal form closes it with OK, so the folder
                    // browser returns the path set just above.
                    form.DialogResult = DialogResult.OK;
                }
                // From here on, message boxes are again answered automatically for the rest of the
                // test.
                dismisser.Start();
            };
            timer.Start();
        }

        /// <summary>
        /// Node texts carry a count suffix such as "Inbox (2)", so names are matched with Contains;
        /// Single fails the test when no child matches or when a name is part of two siblings'
        /// texts.
        /// </summary>
        static TreeNode Node(TreeNodeCollection nodes, string name)
        {
            return nodes.Cast<TreeNode>().Single(n => n.Text.Contains(name));
        }

        // Browse fills the source box in the program's backslash form; Next scans it into the
        // tree; a ticked folder ticks its sub folders; Next turns the ticked folders into the work
        // list. A dropped folder is kept as the last used one.
        [Fact]
        public void SourceIsScannedAndTickedFoldersBecomeTheWorkList()
        {
            string source = Fixtures.MessageTree();
            // The extra message gives Inbox a sub folder, so ticks can be checked spreading down a
            // third tree level.
            Fixtures.Message(Path.Combine(source, "Inbox", "Old"), "old.msg", "Old", "frank@example.org", new DateTime(2020, 1, 1), "old", false);
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    // The first Next leaves the opening page; as EmptyFieldsGiveTheWarnings
                    // asserts, the source page is step 2, the folder tree step 3 and the output
                    // page step 4.
                    wizard.Next();
                    AnswerNextDialog(wizard, source);
                    Ui.Call(wizard.Window, "BrowseSourceButtonClick", wizard.Window, EventArgs.Empty);
                    // The source box holds the backslash form from WinPath, while source uses the
                    // host's separators.
                    string winSource = Wizard.WinPath(source);
                    Assert.Equal(winSource, wizard.Control<TextBox>("sourceDirectoryTextBox").Text);

                    wizard.Next();
                    // The scan runs on the loadWorker BackgroundWorker, so the tree is read only
                    // after it stops being busy.
                    wizard.WaitFor(() => !wizard.Control<System.ComponentModel.BackgroundWorker>("loadWorker").IsBusy);
                    var tree = wizard.Control<TreeView>("folderTreeView");
                    TreeNode sourceNode = tree.Nodes[0].Nodes[0];
                    Assert.Equal(winSource, sourceNode.Tag);
                    // The number counts only messages directly in a folder: the source holds none
                    // itself, and Inbox shows 2, not 3, although Old under it holds old.msg.
                    Assert.Equal(winSource + " (0)", sourceNode.Text);
                    TreeNode inbox = Node(sourceNode.Nodes, "Inbox"), sent = Node(sourceNode.Nodes, "Sent");
                    Assert.EndsWith("Inbox (2)", inbox.Text);
                    TreeNode old = Node(inbox.Nodes, "Old");
                    Assert.EndsWith("Old (1)", old.Text);

                    inbox.Checked = true;
                    // DoEvents lets the window handle the tick before the child's state is read;
                    // Sent stays unticked because ticks spread only to sub folders.
                    Application.DoEvents();
                    Assert.True(old.Checked);
                    Assert.False(sent.Checked);

                    wizard.Next();
                    Assert.Equal(4, Ui.Get<int>(wizard.Window, "currentStep"));
                    var work = Ui.Get<System.Collections.ArrayList>(wizard.Window, "srcMsgFiles").Cast<string>().ToList();
                    // The work list holds the ticked nodes' Tag paths, parent before child.
                    Assert.Equal(new[] { inbox.Tag, old.Tag }, work);
                    Assert.Contains("Inbox", Ui.Get<System.Collections.Generic.List<string>>(wizard.Window, "folderNames"));
                    Assert.Empty(wizard.Messages);

                    var drop = new DataObject(DataFormats.FileDrop, new[] { source });
                    // A FileDrop with one folder path is handed to the tree's drop handler.
                    Ui.Call(wizard.Window, "treeView_DragDrop", tree, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    var settings = (System.Configuration.ApplicationSettingsBase)typeof(MainWindow).Assembly.GetType("MSGConverter.Properties.Settings").GetProperty("Default").GetValue(null);
                    // The setting holds source as dropped, in host form rather than in the
                    // backslash form WinPath gives.
                    Assert.Equal(source, settings["last_used_directory"]);
                }
            });
        }

        // Add files lists the chosen files under their folder, and Start converts both.
        [Fact]
        public void AddedFilesAreListedAndConverted()
        {
            string source = Fixtures.MessageTree();
            string inbox = Path.Combine(source, "Inbox");
            // The output folder "out" does not exist yet inside a fresh folder.
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.Next();
                    AnswerNextDialog(wizard, "\"" + Path.Combine(inbox, "first.msg") + "\" \"" + Path.Combine(inbox, "second.msg") + "\"");
                    Ui.Call(wizard.Window, "BrowseFiles", wizard.Window, EventArgs.Empty);
                    // With files picked, the source box shows their shared folder rather than a
                    // file path.
                    Assert.Equal(Wizard.WinPath(inbox), wizard.Control<TextBox>("sourceDirectoryTextBox").Text);
                    wizard.Next();
                    wizard.WaitFor(() => !wizard.Control<System.ComponentModel.BackgroundWorker>("loadWorker").IsBusy);
                    TreeNode folder = wizard.Control<TreeView>("folderTreeView").Nodes[0].Nodes[0];
                    // The picked files appear by name as children of that folder node, in the
                    // order given.
                    Assert.Equal(new[] { "first.msg", "second.msg" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    folder.Checked = true;
                    wizard.Next();
                    wizard.Start(1, Wizard.WinPath(output));
                }
            });
            // Files are searched in all sub folders and compared by name only, sorted, so the
            // layout the run chose under output does not matter.
            Assert.Equal(new[] { "first.msg", "second.msg" }, Directory.GetFiles(output, "*.msg", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f));
        }

        // Stop during the scan (ConfirmStop answered Yes) leaves only the source node, and
        // the next scan is not stopped.
        [Fact]
        public void StopEndsTheScan()
        {
            string source = Fixtures.MessageTree();
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard { Answer = DialogResult.Yes })
                {
                    wizard.Next();
                    wizard.Control<TextBox>("sourceDirectoryTextBox").Text = Wizard.WinPath(source);
                    // The stop is confirmed before the scan begins, so the scan stops at once and
                    // adds no sub folder nodes.
                    Ui.Call(wizard.Window, "ConfirmStop", wizard.Window, EventArgs.Empty);
                    wizard.Next();
                    wizard.WaitFor(() => !wizard.Control<System.ComponentModel.BackgroundWorker>("loadWorker").IsBusy);
                    Assert.Empty(wizard.Control<TreeView>("folderTreeView").Nodes[0].Nodes[0].Nodes);
                    // The flag is cleared again once the scan ends, so the next scan is not cut
                    // short.
                    Assert.False(Ui.Get<bool>(wizard.Window, "isCancelRequested"));
                }
            });
        }

        // Warnings: an empty source path, nothing ticked, a ticked naming option with an
        // empty field, an empty output path; none of them starts a run.
        [Fact]
        public void EmptyFieldsGiveTheWarnings()
        {
            string source = Fixtures.MessageTree();
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.Next();
                    wizard.Next();
                    Assert.Equal(new[] { "SubsValuePath is required field." }, wizard.Messages);
                    // The warning keeps the window on the source page, step 2.
                    Assert.Equal(2, Ui.Get<int>(wizard.Window, "currentStep"));

                    wizard.Control<TextBox>("sourceDirectoryTextBox").Text = Wizard.WinPath(source);
                    wizard.Next();
                    wizard.WaitFor(() => !wizard.Control<System.ComponentModel.BackgroundWorker>("loadWorker").IsBusy);
                    wizard.Next();
                    Assert.Equal("Please check the *.mbx file(s) to continue.", wizard.Messages.Last());
                    // Nothing is ticked after the scan, so Next warns and stays on the tree page,
                    // step 3.
                    Assert.Equal(3, Ui.Get<int>(wizard.Window, "currentStep"));

                    // Ticking the root alone is enough to pass the tree page.
                    wizard.Control<TreeView>("folderTreeView").Nodes[0].Checked = true;
                    wizard.Next();
                    wizard.Control<ComboBox>("formatComboBox").SelectedIndex = 6;
                    wizard.Control<CheckBox>("namingCheckBox").Checked = true;
                    // Naming is turned on with the employee ID option while its value field stays
                    // empty, which is the case this warning covers.
                    wizard.Control<CheckBox>("cbEmployeeID").Checked = true;
                    wizard.Next();
                    Assert.Equal("Database Value Field is required field.", wizard.Messages.Last());

                    wizard.Control<CheckBox>("namingCheckBox").Checked = false;
                    // A path of one space counts as empty, the same as no text.
                    wizard.Control<TextBox>("outputPathTextBox").Text = " ";
                    wizard.Next();
                    Assert.Equal("Please select a destination folder.", wizard.Messages.Last());
                    // Four messages in all, one for each warning, so no other box was shown.
                    Assert.Equal(4, wizard.Messages.Count);
                    // The worker thread was never created, so no run started.
                    Assert.Null(Ui.Get<Thread>(wizard.Window, "worker"));
                }
            });
        }

        // Each entry shows its own fields; Browse picks a folder (a dated sub folder is made)
        // or, for entries 0 and 23, a file; "same as source" takes the source's parent.
        [Fact]
        public void OutputEntryDecidesItsFieldsAndTarget()
        {
            string source = Fixtures.MessageTree();
            string output = Fixtures.NewFolder();
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    wizard.PickSource(Wizard.WinPath(source));
                    var list = wizard.Control<ComboBox>("formatComboBox");
                    var path = wizard.Control<TextBox>("outputPathTextBox");
                    // The output list holds 38 entries.
                    Assert.Equal(38, list.Items.Count);

                    list.SelectedIndex = 6;
                    Assert.True(path.Visible && wizard.Control<CheckBox>("sameFolderCheckBox").Visible);
                    // strOutputType is read through its getter, called by name; entry 6 targets a
                    // folder.
                    Assert.Equal("Folder", Ui.Call(wizard.Window, "get_strOutputType"));
                    AnswerNextDialog(wizard, output);
                    Ui.Call(wizard.Window, "browseButton_Click", wizard.Window, EventArgs.Empty);
                    // Only the prefix is checked, because the rest of the new folder's name
                    // depends on when it is made.
                    Assert.StartsWith(output + "\\saved((", path.Text);
                    Assert.True(Directory.Exists(path.Text));

                    wizard.Control<CheckBox>("sameFolderCheckBox").Checked = true;
                    // With "same as source" ticked, the path becomes the source's parent in
                    // backslash form and Browse is turned off.
                    Assert.Equal(Wizard.WinPath(Path.GetDirectoryName(source)), path.Text);
                    Assert.False(wizard.Control<Button>("browseButton").Enabled);

                    list.SelectedIndex = 0;
                    Assert.True(wizard.Control<GroupBox>("gb_MsgOptions").Visible);
                    Assert.False(wizard.Control<CheckBox>("sameFolderCheckBox").Visible);
                    Assert.Equal("File", Ui.Call(wizard.Window, "get_strOutputType"));
                    string pst = Path.Combine(output, "all.pst");
                    AnswerNextDialog(wizard, pst);
                    Ui.Call(wizard.Window, "browseButton_Click", wizard.Window, EventArgs.Empty);
                    // For a file entry, Browse takes the full file path as the name box held it.
                    Assert.Equal(pst, path.Text);

                    list.SelectedIndex = 15;
                    // Entry 15 hides the path box and shows the user name box instead.
                    Assert.False(path.Visible);
                    Assert.True(wizard.Control<TextBox>("userTextBox").Visible);
                    // Switching entries and browsing showed no message.
                    Assert.Empty(wizard.Messages);
                }
            });
        }
    
        // The filter box shows the filter fields; Save writes them to a file; a run converts
        // only the messages that pass every ticked filter. The file's markers and separators are
        // hidden strings (empty here), so it holds the bare values run together and Restore
        // cannot give them back.
        [Fact]
        public void FiltersAreShownSavedAndApplied()
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            string settingsFile = Path.Combine(Fixtures.NewFolder(), "filters.cfg");
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    var tabs = wizard.Control<TabControl>("mainTabControl");
                    tabs.SelectedTab = wizard.Control<TabPage>("optionsTabPage");
                    // WinForms reports Visible as false while a control's tab is not shown, so the
                    // options tab is selected and processed before visibility is read.
                    Application.DoEvents();
                    var subject = wizard.Control<TextBox>("subjectFilterTextBox");
                    var start = wizard.Control<DateTimePicker>("startDatePicker");
                    Assert.False(subject.Visible || start.Visible);
                    wizard.Control<CheckBox>("enableFilterCheckBox").Checked = true;
                    Assert.True(subject.Visible && start.Visible);

                    wizard.Control<CheckBox>("dateFilterCheckBox").Checked = true;
                    start.Value = new DateTime(2021, 1, 1);
                    wizard.Control<DateTimePicker>("endDatePicker").Value = new DateTime(2022, 12, 31);
                    wizard.Control<CheckBox>("subjectFilterCheckBox").Checked = true;
                    subject.Text = "LUNCH";

                    AnswerNextDialog(wizard, settingsFile);
                    Ui.Call(wizard.Window, "btnBrowsSe_Click", wizard.Window, EventArgs.Empty);
                    // The saved file is Base64 text of UTF-8, decoded here before comparing.
                    string saved = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(settingsFile)));
                    // Start date, end date and subject are each written with the current culture's
                    // ToString and joined with nothing between them.
                    Assert.Equal(new DateTime(2021, 1, 1).ToString() + new DateTime(2022, 12, 31).ToString() + "LUNCH", saved);

                    subject.Text = "other";
                    AnswerNextDialog(wizard, settingsFile);
                    Ui.Call(wizard.Window, "btnBrowsRes_Click", wizard.Window, EventArgs.Empty);
                    // Restore leaves the field as it was, since the joined values cannot be split
                    // again.
                    Assert.Equal("other", subject.Text);
                    subject.Text = "LUNCH";
                    // Both the date and subject filters are ticked for the run that follows.
                    wizard.Control<CheckBox>("dateFilterCheckBox").Checked = true;

                    // Back to the first tab before the source is picked.
                    tabs.SelectedIndex = 0;
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Start(1, Wizard.WinPath(output));
                }
            });
            var files = Directory.GetFiles(output, "*.msg", SearchOption.AllDirectories).Select(f => f.Substring(output.Length + 1)).ToArray();
            // Only second.msg in Inbox passes both the date range and the "LUNCH" subject filter;
            // the path is taken relative to output.
            Assert.Equal(new[] { "in/Inbox/second.msg" }, files);
        }

        // Start writes the log header and the run shows its progress; closing during the run
        // warns and keeps the window; afterwards the window is idle and Close asks before it exits
        // (answered No here: ExitApplication would end the test process).
        [Fact]
        public void RunIsLoggedShownAndClosedOnlyWhenIdle()
        {
            string source = Fixtures.MessageTree();
            string output = Path.Combine(Fixtures.NewFolder(), "out");
            string logs = Fixtures.NewFolder() + Path.DirectorySeparatorChar;
            Ui.RunSta(() =>
            {
                using (var wizard = new Wizard())
                {
                    // reportFolder ends with a separator because the log's path is formed by
                    // appending the file name, as the read below does.
                    Ui.Set(wizard.Window, "reportFolder", logs);
                    wizard.PickSource(Wizard.WinPath(source));
                    wizard.Control<ComboBox>("formatComboBox").SelectedIndex = 1;
                    wizard.Control<TextBox>("outputPathTextBox").Text = Wizard.WinPath(output);
                    var detail = wizard.Control<Label>("fileProgressLabel");
                    var shown = new System.Collections.Generic.List<string>();
                    // Every text the progress label takes is recorded, so the order of the run's
                    // steps can be checked afterwards.
                    detail.TextChanged += (s, e) => shown.Add(detail.Text);

                    // This handler starts the worker thread and returns while the run is still
                    // going.
                    Ui.Call(wizard.Window, "btnNextCheck_Click", wizard.Window, EventArgs.Empty);
                    var run = Ui.Get<Thread>(wizard.Window, "worker");
                    Assert.True(run.IsAlive);
                    Assert.False(wizard.Control<Button>("btnClose").Enabled);
                    var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    // A user close while the thread is alive is cancelled and only shows a
                    // warning.
                    Ui.Call(wizard.Window, "HandleFormClosing", wizard.Window, closing);
                    Assert.True(closing.Cancel);
                    Assert.Equal("A data extraction is still in progress...please wait until it's completed.", wizard.Messages.Last());
                    wizard.WaitFor(() => !run.IsAlive);

                    Assert.Contains(wizard.Messages, m => m.StartsWith("Conversion(s) completed."));
                    string log = File.ReadAllText(logs + "ASPOSE_LOG.txt");
                    Assert.Contains("Task started at " + Ui.Get<string>(wizard.Window, "strStartTime"), log);
                    // The log also records the split option with its size limit of 500MB.
                    Assert.Contains("Split file into multiple files, file size limit = 500MB", log);
                    // Only the part after the last separator is kept: Inbox appears twice,
                    // numbered 0 and 1, then Sent with 0; any other change to the label would
                    // break this sequence.
                    Assert.Equal(new[] { "Inbox (0)", "Inbox (1)", "Sent (0)" }, shown.Select(t => t.Substring(t.LastIndexOfAny(new[] { '/', '\\' }) + 1)));

                    // After the run the worker field is cleared, the progress bar is hidden and
                    // the controls are usable again.
                    Assert.Null(Ui.Get<Thread>(wizard.Window, "worker"));
                    Assert.False(wizard.Control<ProgressBar>("progressBar").Visible);
                    Assert.True(wizard.Control<ComboBox>("formatComboBox").Enabled);
                    Assert.True(wizard.Control<Button>("btnClose").Enabled);

                    wizard.Answer = DialogResult.No;
                    int count = wizard.Messages.Count;
                    Ui.Call(wizard.Window, "btnClose_Click", wizard.Window, EventArgs.Empty);
                    // With the answer set to No, Close shows exactly one question and the window
                    // stays open.
                    Assert.Equal(count + 1, wizard.Messages.Count);
                    closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    Ui.Call(wizard.Window, "HandleFormClosing", wizard.Window, closing);
                    // An idle close also asks first; the No answer cancels it.
                    Assert.True(closing.Cancel);
                    Assert.StartsWith("Do you want to close", wizard.Messages.Last());
                    // The temp folder is still there because the window was never closed.
                    Assert.True(Directory.Exists(Ui.Get<string>(wizard.Window, "tempFolder")));
                }
            });
        }
    }
}
