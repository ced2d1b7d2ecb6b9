/*
 * Builds FrmMain without showing it and drives its menus and toolbar by item text. The tests check
 * the Help menu entries and the switching of the content panel between the home and export
 * screens. Each form is disposed by its using block.
 */
using System.Linq;
using System.Windows.Forms;
using LotusNotesToMbox.Controls;
using Xunit;

namespace LotusNotesToMbox.Tests
{
    /// <summary>
    /// The main window as FrmMain builds it; its Load event is left out, as it shows the trial alert.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Single throws when there is no toolbar or button with that text, or when there is more
        /// than one, so a renamed or duplicated button fails the test.
        /// </summary>
        private static ToolStripItem ToolbarButton(Form form, string text)
        {
            return ((ToolStrip)form.Controls.Find("mainToolBar", true).Single()).Items.Cast<ToolStripItem>().Single(item => item.Text == text);
        }

        [Fact]
        public void HelpMenuHoldsItsEntries()
        {
            using (FrmMain form = new FrmMain())
            {
                ToolStripMenuItem help = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == "Help");

                // Take(7) compares only the first seven entries, so entries added after them do
                // not break this test.
                Assert.Equal(new[] { "About Us", "Help Contents", "Buy Online", "Visit Website", "Activate Full-Version", "Contact Support", "Check Pre-requisite" },
                    help.DropDownItems.OfType<ToolStripMenuItem>().Select(item => item.Text).Take(7));
            }
        }

        [Fact]
        public void ExportAndHomeSwitchTheScreen()
        {
            using (FrmMain form = new FrmMain())
            {
                Control panel = form.Controls.Find("panelForUsrControl", true).Single();

                // Clicking Export must put ExportControlOption as the panel's first control and
                // swap which of Home and Export is enabled.
                ToolbarButton(form, "Export").PerformClick();
                Assert.IsType<ExportControlOption>(panel.Controls[0]);
                Assert.True(ToolbarButton(form, "Home").Enabled);
                Assert.False(ToolbarButton(form, "Export").Enabled);

                // The File menu's first entry takes the form back from the export screen: the
                // export control must leave the panel and Export must be enabled again.
                form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == "File").DropDownItems[0].PerformClick();
                Assert.Empty(panel.Controls.OfType<ExportControlOption>());
                Assert.True(ToolbarButton(form, "Export").Enabled);
            }
        }
    }
}
