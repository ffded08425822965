using System;
using System.Windows.Forms;

namespace MSGConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Shows wizard page <paramref name="step"/> (1 = welcome, 2 = source folder, 3 = message
        /// tree, 4 = output; numbers beyond the last page show the last one) and hides the others.
        /// The header shows the page title, and the Next button reads "Start" on the last page,
        /// where btnNextCheck_Click starts the work.
        /// </summary>
        private void ShowStep(int step)
        {
            Panel[] pages = { introPanel, step1Panel, step2Panel, step3Panel };
            string[] titles =
            {
                "Welcome",
                "Step 1 of 3: choose the source folder",
                "Step 2 of 3: tick the messages to convert",
                "Step 3 of 3: choose the output and press Start"
            };

            int index = Math.Max(0, Math.Min(step - 1, pages.Length - 1));
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].Visible = (i == index);
            }
            headerLabel.Text = titles[index];
            nextButton.Text = (index == pages.Length - 1) ? "Start" : "Next >";
            // The Load handlers hide the output fields that ApplyInit showed for the chosen entry,
            // so the output page shows that entry's fields again on arrival.
            if (index == pages.Length - 1)
                cb_fileType_SelectedIndexChanged(formatComboBox, EventArgs.Empty);
        }
    }
}
