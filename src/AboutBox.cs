/*
 * Builds the about dialog in code: a label with the program name and the running assembly's
 * version, and an OK button that closes the dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MotionIntegrator
{
    /// <summary>
    /// バージョン情報
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(16, 16);
            // The version is read from the assembly's metadata at run time, so the text changes
            // with each build and needs no edit here.
            label.Text = "MotionIntegrator " + GetType().Assembly.GetName().Version.ToString();

            Button okButton = new Button();
            // DialogResult.OK makes a click close a dialog shown with ShowDialog, and AcceptButton
            // lets Enter do the same.
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(152, 48);
            okButton.Text = "OK";

            AcceptButton = okButton;
            ClientSize = new Size(240, 84);
            Controls.Add(label);
            Controls.Add(okButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About MotionIntegrator";
        }
    }
}
