/*
 * Builds a small fixed dialog with a progress bar and a percentage label beside it. The dialog
 * stays on top, opens centred and has no taskbar entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaRen
{
    /// <summary>
    /// Small window showing the progress of an export (ExportExcel calls UpdateInfo, then Close).
    /// </summary>
    public class FormProgressBar : Form
    {
        private ProgressBar progressBar;
        private Label labelInfo;

        public FormProgressBar()
        {
            progressBar = new ProgressBar();
            labelInfo = new Label();
            SuspendLayout();
            progressBar.Name = "progressBar";
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            progressBar.SetBounds(12, 15, 300, 23);
            labelInfo.Name = "labelInfo";
            labelInfo.Text = "0%";
            labelInfo.TextAlign = ContentAlignment.MiddleLeft;
            labelInfo.SetBounds(320, 15, 50, 23);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(374, 53);
            Controls.Add(progressBar);
            Controls.Add(labelInfo);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Name = "FormProgressBar";
            Text = "导出";
            ResumeLayout(false);
            string errinfo;
            // Captions are loaded after the controls are added, using the same loader as the main
            // form; errinfo is not checked.
            MultiLanguage.LoadLanguage(this, out errinfo);
        }

        /// <summary>
        /// percent must lie from 0 to 100, the bar's range, or setting Value throws
        /// ArgumentOutOfRangeException. Refresh repaints at once, so the change shows even while
        /// the caller keeps the UI thread busy.
        /// </summary>
        public void UpdateInfo(int percent)
        {
            progressBar.Value = percent;
            labelInfo.Text = percent + "%";
            Refresh();
        }
    }
}
