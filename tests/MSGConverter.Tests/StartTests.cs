using System.Windows.Forms;
using Xunit;

namespace MSGConverter.Tests
{
    // The program starts on the wizard's first page, in demo mode (no licence in the registry).
    public class StartTests
    {
        [Fact]
        public void StartsOnFirstPageInDemoMode()
        {
            Ui.RunSta(() =>
            {
                using (var window = new MainWindow())
                {
                    // LoadRegistrationInfo finds no registration value: demo, with the demo title.
                    Assert.True(Ui.Get<bool>(window, "isDemoVersion"));
                    string demoTitle = (string)Ui.CallStatic("StringTable", "Get", 155);
                    Assert.Equal(demoTitle, Ui.Get<string>(window, "windowTitle"));
                    Assert.Equal(demoTitle, window.Text);

                    // The constructor shows step 1: the first page of the wizard.
                    Assert.Equal(1, Ui.Get<int>(window, "currentStep"));
                    var tabs = Ui.Get<TabControl>(window, "mainTabControl");
                    Assert.Equal(0, tabs.SelectedIndex);

                    // Shown as Application.Run shows it (Load handlers run), it stays there.
                    window.Show();
                    Application.DoEvents();
                    Assert.True(window.Visible);
                    Assert.Equal(0, tabs.SelectedIndex);
                    Assert.Equal(1, Ui.Get<int>(window, "currentStep"));
                    Assert.True(Ui.Get<bool>(window, "isDemoVersion"));
                }
            });
        }
    }
}
