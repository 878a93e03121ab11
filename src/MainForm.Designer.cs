using System.Drawing;
using System.Windows.Forms;

namespace MotionIntegrator
{
    partial class MainForm
    {
        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainStatusStrip = new StatusStrip();
            this.mainMenuStrip = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openVMDFileToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.integrateToolStripMenuItem = new ToolStripMenuItem();
            this.integrateBonesToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.languageToolStripMenuItem = new ToolStripMenuItem();
            this.englishToolStripMenuItem = new ToolStripMenuItem();
            this.japaneseToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.mainToolStrip = new ToolStrip();
            this.openToolStripButton = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.integrateToolStripButton = new ToolStripButton();
            this.mainSplitContainer = new SplitContainer();
            this.parentLetterGroupBox = new GroupBox();
            this.pLetterTextBox01 = new TextBox();
            this.pLetterTextBox02 = new TextBox();
            this.pLetterTextBox03 = new TextBox();
            this.pLetterTextBox04 = new TextBox();
            this.childLetterGroupBox = new GroupBox();
            this.cLetterTextBox01 = new TextBox();
            this.cLetterTextBox02 = new TextBox();
            this.cLetterTextBox03 = new TextBox();
            this.cLetterTextBox04 = new TextBox();
            this.torsionCheckBox = new CheckBox();
            this.torsionGroupBox = new GroupBox();
            this.torsionTextBox01 = new TextBox();
            this.torsionTextBox02 = new TextBox();
            this.fillAllFrameCheckBox = new CheckBox();
            this.mainPanel = new Panel();
            this.vmdOpenFileDialog = new OpenFileDialog();
            this.vmdSaveFileDialog = new SaveFileDialog();

            this.mainStatusStrip.Name = "mainStatusStrip";

            this.mainMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.integrateToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenuStrip.Name = "mainMenuStrip";

            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.openVMDFileToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";

            this.openVMDFileToolStripMenuItem.Name = "openVMDFileToolStripMenuItem";
            this.openVMDFileToolStripMenuItem.Text = "&Open VMD file...";
            this.openVMDFileToolStripMenuItem.Click += this.openToolStripButton_Click;

            this.toolStripSeparator1.Name = "toolStripSeparator1";

            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += this.exitToolStripMenuItem_Click;

            this.integrateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.integrateBonesToolStripMenuItem});
            this.integrateToolStripMenuItem.Name = "integrateToolStripMenuItem";
            this.integrateToolStripMenuItem.Text = "&Integrate";

            this.integrateBonesToolStripMenuItem.Enabled = false;
            this.integrateBonesToolStripMenuItem.Name = "integrateBonesToolStripMenuItem";
            this.integrateBonesToolStripMenuItem.Text = "Integrate &bones";
            this.integrateBonesToolStripMenuItem.Click += this.integrateToolStripButton_Click;

            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.languageToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";

            this.languageToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.japaneseToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Text = "&Language";

            this.englishToolStripMenuItem.Checked = true;
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Text = "&English";
            this.englishToolStripMenuItem.Click += this.englishToolStripMenuItem_Click;

            this.japaneseToolStripMenuItem.Name = "japaneseToolStripMenuItem";
            this.japaneseToolStripMenuItem.Text = "&Japanese";
            this.japaneseToolStripMenuItem.Click += this.japaneseToolStripMenuItem_Click;

            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += this.aboutToolStripMenuItem_Click;

            this.mainToolStrip.Items.AddRange(new ToolStripItem[] {
            this.openToolStripButton,
            this.toolStripSeparator2,
            this.integrateToolStripButton});
            this.mainToolStrip.Name = "mainToolStrip";

            this.openToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Text = "Open";
            this.openToolStripButton.Click += this.openToolStripButton_Click;

            this.toolStripSeparator2.Name = "toolStripSeparator2";

            this.integrateToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.integrateToolStripButton.Enabled = false;
            this.integrateToolStripButton.Name = "integrateToolStripButton";
            this.integrateToolStripButton.Text = "Integrate";
            this.integrateToolStripButton.Click += this.integrateToolStripButton_Click;

            this.mainSplitContainer.Dock = DockStyle.Fill;
            this.mainSplitContainer.FixedPanel = FixedPanel.Panel1;
            this.mainSplitContainer.Name = "mainSplitContainer";
            this.mainSplitContainer.Panel1.Controls.Add(this.parentLetterGroupBox);
            this.mainSplitContainer.Panel1.Controls.Add(this.childLetterGroupBox);
            this.mainSplitContainer.Panel1.Controls.Add(this.torsionCheckBox);
            this.mainSplitContainer.Panel1.Controls.Add(this.torsionGroupBox);
            this.mainSplitContainer.Panel1.Controls.Add(this.fillAllFrameCheckBox);
            this.mainSplitContainer.Panel2.Controls.Add(this.mainPanel);
            this.mainSplitContainer.Size = new Size(520, 327);
            this.mainSplitContainer.SplitterDistance = 220;

            this.parentLetterGroupBox.Controls.Add(this.pLetterTextBox01);
            this.parentLetterGroupBox.Controls.Add(this.pLetterTextBox02);
            this.parentLetterGroupBox.Controls.Add(this.pLetterTextBox03);
            this.parentLetterGroupBox.Controls.Add(this.pLetterTextBox04);
            this.parentLetterGroupBox.Location = new Point(8, 8);
            this.parentLetterGroupBox.Name = "parentLetterGroupBox";
            this.parentLetterGroupBox.Size = new Size(204, 52);
            this.parentLetterGroupBox.Text = "Parent letters";

            this.pLetterTextBox01.Location = new Point(8, 20);
            this.pLetterTextBox01.Name = "pLetterTextBox01";
            this.pLetterTextBox01.Size = new Size(40, 20);
            this.pLetterTextBox01.Text = "P";
            this.pLetterTextBox01.TextChanged += this.pLetterTextBox01_TextChanged;

            this.pLetterTextBox02.Location = new Point(56, 20);
            this.pLetterTextBox02.Name = "pLetterTextBox02";
            this.pLetterTextBox02.Size = new Size(40, 20);
            this.pLetterTextBox02.TextChanged += this.pLetterTextBox01_TextChanged;

            this.pLetterTextBox03.Location = new Point(104, 20);
            this.pLetterTextBox03.Name = "pLetterTextBox03";
            this.pLetterTextBox03.Size = new Size(40, 20);
            this.pLetterTextBox03.TextChanged += this.pLetterTextBox01_TextChanged;

            this.pLetterTextBox04.Location = new Point(152, 20);
            this.pLetterTextBox04.Name = "pLetterTextBox04";
            this.pLetterTextBox04.Size = new Size(40, 20);
            this.pLetterTextBox04.TextChanged += this.pLetterTextBox01_TextChanged;

            this.childLetterGroupBox.Controls.Add(this.cLetterTextBox01);
            this.childLetterGroupBox.Controls.Add(this.cLetterTextBox02);
            this.childLetterGroupBox.Controls.Add(this.cLetterTextBox03);
            this.childLetterGroupBox.Controls.Add(this.cLetterTextBox04);
            this.childLetterGroupBox.Location = new Point(8, 66);
            this.childLetterGroupBox.Name = "childLetterGroupBox";
            this.childLetterGroupBox.Size = new Size(204, 52);
            this.childLetterGroupBox.Text = "Child letters";

            this.cLetterTextBox01.Location = new Point(8, 20);
            this.cLetterTextBox01.Name = "cLetterTextBox01";
            this.cLetterTextBox01.Size = new Size(40, 20);
            this.cLetterTextBox01.Text = "C";
            this.cLetterTextBox01.TextChanged += this.pLetterTextBox01_TextChanged;

            this.cLetterTextBox02.Location = new Point(56, 20);
            this.cLetterTextBox02.Name = "cLetterTextBox02";
            this.cLetterTextBox02.Size = new Size(40, 20);
            this.cLetterTextBox02.TextChanged += this.pLetterTextBox01_TextChanged;

            this.cLetterTextBox03.Location = new Point(104, 20);
            this.cLetterTextBox03.Name = "cLetterTextBox03";
            this.cLetterTextBox03.Size = new Size(40, 20);
            this.cLetterTextBox03.TextChanged += this.pLetterTextBox01_TextChanged;

            this.cLetterTextBox04.Location = new Point(152, 20);
            this.cLetterTextBox04.Name = "cLetterTextBox04";
            this.cLetterTextBox04.Size = new Size(40, 20);
            this.cLetterTextBox04.TextChanged += this.pLetterTextBox01_TextChanged;

            this.torsionCheckBox.AutoSize = true;
            this.torsionCheckBox.Location = new Point(12, 126);
            this.torsionCheckBox.Name = "torsionCheckBox";
            this.torsionCheckBox.Text = "Torsion";
            this.torsionCheckBox.CheckedChanged += this.torsionCheckBox_CheckedChanged;

            this.torsionGroupBox.Controls.Add(this.torsionTextBox01);
            this.torsionGroupBox.Controls.Add(this.torsionTextBox02);
            this.torsionGroupBox.Enabled = false;
            this.torsionGroupBox.Location = new Point(8, 150);
            this.torsionGroupBox.Name = "torsionGroupBox";
            this.torsionGroupBox.Size = new Size(204, 52);
            this.torsionGroupBox.Text = "Torsion letters";

            this.torsionTextBox01.Location = new Point(8, 20);
            this.torsionTextBox01.Name = "torsionTextBox01";
            this.torsionTextBox01.Size = new Size(40, 20);
            this.torsionTextBox01.Text = "捩";
            this.torsionTextBox01.TextChanged += this.pLetterTextBox01_TextChanged;

            this.torsionTextBox02.Location = new Point(56, 20);
            this.torsionTextBox02.Name = "torsionTextBox02";
            this.torsionTextBox02.Size = new Size(40, 20);
            this.torsionTextBox02.Text = "捻";
            this.torsionTextBox02.TextChanged += this.pLetterTextBox01_TextChanged;

            this.fillAllFrameCheckBox.AutoSize = true;
            this.fillAllFrameCheckBox.Location = new Point(12, 212);
            this.fillAllFrameCheckBox.Name = "fillAllFrameCheckBox";
            this.fillAllFrameCheckBox.Text = "Fill all frames";

            this.mainPanel.AutoScroll = true;
            this.mainPanel.BorderStyle = BorderStyle.Fixed3D;
            this.mainPanel.Dock = DockStyle.Fill;
            this.mainPanel.Name = "mainPanel";

            this.vmdOpenFileDialog.Filter = "VMD file (*.vmd)|*.vmd";

            this.vmdSaveFileDialog.DefaultExt = "vmd";
            this.vmdSaveFileDialog.Filter = "VMD file (*.vmd)|*.vmd";

            this.AllowDrop = true;
            this.ClientSize = new Size(520, 400);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.mainStatusStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainForm";
            this.Text = "MotionIntegrator ";
            this.FormClosed += this.MainForm_FormClosed;
            this.DragDrop += this.MainForm_DragDrop;
            this.DragEnter += this.MainForm_DragEnter;
        }

        #endregion
    }
}
