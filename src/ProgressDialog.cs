/*
 * Shows a small progress window that has no close box. Start sets the total and shows it, then the
 * caller calls Advance once per item.
 */
using System.Windows.Forms;

namespace MotionIntegrator
{
    /// <summary>
    /// 読み書きの進捗
    /// </summary>
    public class ProgressDialog : Form
    {
        private ProgressBar progressBar = new ProgressBar();

        public ProgressDialog()
        {
            Text = "MotionIntegrator";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(320, 40);
            progressBar.SetBounds(10, 10, 300, 20);
            Controls.Add(progressBar);
        }

        public void Start(int maximum)
        {
            progressBar.Maximum = maximum;
            progressBar.Value = 0;
            // Show returns at once, and Refresh paints right away, so the window appears even
            // while the caller keeps the thread busy.
            Show();
            Refresh();
        }

        public void Advance()
        {
            progressBar.Increment(1);
            // The bar repaints only every 100 steps, which keeps the cost per item low. With 250
            // items it repaints at 100 and 200, so the final steps may stay undrawn.
            if (progressBar.Value % 100 == 0)
            {
                progressBar.Refresh();
            }
        }
    }
}
