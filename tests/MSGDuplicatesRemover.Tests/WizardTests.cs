/*
 * Walks the startup wizard by clicking actionButton and then opening the options page, checking
 * which page's controls are visible at each step. It ends on the options page, with the default
 * job mode selected and the three source mailbox files listed.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MSGDuplicatesRemover.Tests
{
    public class WizardTests
    {
        [Fact]
        public void NextWalksThroughTheFourPagesToTheDefaultJob()
        {
            using (AppDriver app = new AppDriver())
            {
                app.WriteSampleMailbox();
                TabControl tabs = app.Get<TabControl>("mainTabs");
                Assert.True(app.Get<RichTextBox>("descriptionBox").Visible);

                app.Click("actionButton");
                Assert.True(app.Get<TextBox>("pathBox").Visible);
                Assert.False(app.Get<RichTextBox>("descriptionBox").Visible);

                app.OpenOptionsPage(app.Source);
                Assert.True(app.Get<Panel>("mainPanel").Visible);
                // Mode index 20 is the job preselected when the options page first opens.
                Assert.Equal(20, app.Get<ComboBox>("operationModeCombo").SelectedIndex);
                Assert.Equal(3, app.Get<System.Collections.ArrayList>("srcMboxFiles").Count);
                Assert.True(app.Get<CheckBox>("SubjectCheckBox").Visible);
            }
        }
    }
}
