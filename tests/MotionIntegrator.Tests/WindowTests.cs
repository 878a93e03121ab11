/*
 * Checks the window's title, starting control states, about dialog, settings round trip and
 * language switch, each on a fresh MainForm. Settings are written by one form on Exit and read
 * back by the next form created.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MotionIntegrator.Tests
{
    public class WindowTests : FormTest
    {
        /// <summary>
        /// Read from the assembly under test, so the assertions follow whatever version it is built
        /// with.
        /// </summary>
        static readonly string Version = typeof(MainForm).Assembly.GetName().Version.ToString();

        [Fact]
        public void TheWindowShowsTheVersionWithIntegrateOff()
        {
            using (var form = new MainForm())
            {
                Assert.Equal("MotionIntegrator " + Version, form.Text);
                // With no file open, both integrate commands start disabled.
                Assert.False(Field<ToolStripButton>(form, "integrateToolStripButton").Enabled);
                Assert.False(Field<ToolStripMenuItem>(form, "integrateBonesToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (var form = new MainForm())
            {
                Call(form, "aboutToolStripMenuItem_Click", form, EventArgs.Empty);
                Assert.Contains(Version, Assert.Single(DialogTexts));
            }
        }

        [Fact]
        public void SettingsSavedOnExitComeBackInTheNextWindow()
        {
            var form = new MainForm();
            form.Show();
            // The second parent letter, a torsion letter and both check boxes are changed. Exit
            // must dispose the form and keep these values for the next form.
            Field<TextBox>(form, "pLetterTextBox02").Text = "Q";
            Field<TextBox>(form, "torsionTextBox01").Text = "T";
            Field<CheckBox>(form, "torsionCheckBox").Checked = true;
            Field<CheckBox>(form, "fillAllFrameCheckBox").Checked = true;
            Call(form, "exitToolStripMenuItem_Click", form, EventArgs.Empty);
            Assert.True(form.IsDisposed);

            using (var next = new MainForm())
            {
                // The untouched first letter keeps its default P, and the torsion group's enabled
                // state follows the saved torsion check.
                Assert.Equal("P", Field<TextBox>(next, "pLetterTextBox01").Text);
                Assert.Equal("Q", Field<TextBox>(next, "pLetterTextBox02").Text);
                Assert.Equal("T", Field<TextBox>(next, "torsionTextBox01").Text);
                Assert.True(Field<GroupBox>(next, "torsionGroupBox").Enabled);
                Assert.True(Field<CheckBox>(next, "fillAllFrameCheckBox").Checked);
            }
        }

        [Fact]
        public void BrokenSettingsShowTheErrorAndTheWindowOpensWithDefaults()
        {
            // Truncated XML: the form must report the load error in one dialog and still start
            // with the default letter.
            File.WriteAllText("Settings.xml", "<Settings><ParentLetters>");
            using (var form = new MainForm())
            {
                Assert.Contains("The settings could not be loaded.", Assert.Single(DialogTexts));
                Assert.Equal("P", Field<TextBox>(form, "pLetterTextBox01").Text);
            }
        }

        [Fact]
        public void TheLanguageSwitchChangesTheTexts()
        {
            using (var form = new MainForm())
            {
                // Switching language relabels menus, tool buttons and group boxes at once, and
                // switching back restores the English texts.
                Call(form, "japaneseToolStripMenuItem_Click", form, EventArgs.Empty);
                Assert.True(Field<ToolStripMenuItem>(form, "japaneseToolStripMenuItem").Checked);
                Assert.Equal("ファイル(&F)", Field<ToolStripMenuItem>(form, "fileToolStripMenuItem").Text);
                Assert.Equal("VMDファイルを開く(&O)...", Field<ToolStripMenuItem>(form, "openVMDFileToolStripMenuItem").Text);
                Assert.Equal("開く", Field<ToolStripButton>(form, "openToolStripButton").Text);
                Assert.Equal("親の文字", Field<GroupBox>(form, "parentLetterGroupBox").Text);

                Call(form, "englishToolStripMenuItem_Click", form, EventArgs.Empty);
                Assert.Equal("&File", Field<ToolStripMenuItem>(form, "fileToolStripMenuItem").Text);
                Assert.Equal("Parent letters", Field<GroupBox>(form, "parentLetterGroupBox").Text);
            }
        }
    }
}
