using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MSGConverter.Tests
{
    // Drives MainWindow as a user does: the window is shown, the wizard's Next/Start button is
    // pressed, and the message boxes it opens are answered and recorded.
    class Wizard : IDisposable
    {
        public readonly MainWindow Window;
        // Texts of the message boxes shown so far, in order.
        public readonly List<string> Messages = new List<string>();
        // The answer given to the next message boxes (OK/Yes by default).
        public DialogResult Answer = DialogResult.OK;
        readonly HashSet<Form> handled = new HashSet<Form>();
        readonly System.Windows.Forms.Timer dismisser = new System.Windows.Forms.Timer { Interval = 100 };

        public Wizard()
        {
            Window = new MainWindow();
            Window.Show();
            Application.DoEvents();
            dismisser.Tick += (s, e) => DismissDialogs();
            dismisser.Start();
        }

        void DismissDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form == Window || !form.Modal || handled.Contains(form))
                    continue;
                handled.Add(form);
                var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                DialogResult answer = Answer;
                // A box may belong to a worker thread: it is closed on its own thread.
                form.BeginInvoke((Action)(() => { form.DialogResult = answer; form.Close(); }));
            }
        }

        public T Control<T>(string name) { return Ui.Get<T>(Window, name); }

        public void Next()
        {
            Ui.Call(Window, "btnNextCheck_Click", Window, EventArgs.Empty);
            Application.DoEvents();
        }

        // Pumps the window's messages until done() is true.
        public void WaitFor(Func<bool> done, int seconds = 90)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("the window did not finish in " + seconds + " s; step " + Ui.Get<int>(Window, "currentStep") + ", nodes " + Control<TreeView>("folderTreeView").Nodes.Count + ", messages: " + string.Join(" | ", Messages));
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
        }

        // Pages 1 to 3: the source folder is typed, scanned into the tree, and every node ticked.
        public void PickSource(string sourceFolder)
        {
            Next();
            Control<TextBox>("sourceDirectoryTextBox").Text = sourceFolder;
            Next();
            var scan = Control<System.ComponentModel.BackgroundWorker>("loadWorker");
            WaitFor(() => !scan.IsBusy);
            foreach (TreeNode node in Control<TreeView>("folderTreeView").Nodes)
                node.Checked = true;
            Application.DoEvents();
            Next();
        }

        // Page 4: the entry of the output list and the output path; Start; waits for the worker.
        public void Start(int entry, string output)
        {
            Control<ComboBox>("formatComboBox").SelectedIndex = entry;
            Application.DoEvents();
            if (output != null)
                Control<TextBox>("outputPathTextBox").Text = output;
            Ui.Call(Window, "btnNextCheck_Click", Window, EventArgs.Empty);
            WaitUntilIdle();
        }

        // Waits until the worker that Start began has ended: worker (read before the window
        // pumps again, since ResetUi clears it through Invoke) or convertWorker for the servers
        // and the thread it starts.
        public void WaitUntilIdle(int seconds = 120)
        {
            var convert = Control<System.ComponentModel.BackgroundWorker>("convertWorker");
            var started = new List<Thread>();
            Func<bool> idle = () =>
            {
                var t = Ui.Get<Thread>(Window, "worker");
                if (t != null && !started.Contains(t)) started.Add(t);
                return !convert.IsBusy && started.All(x => !x.IsAlive);
            };
            idle();
            WaitFor(idle, seconds);
        }

        public void Dispose()
        {
            dismisser.Stop();
            Window.Dispose();
        }

        // Source and output in the program's own path form (backslashes; MONO_IOMAP maps them).
        public static string WinPath(string path) { return path.Replace('/', '\\'); }
    }
}
