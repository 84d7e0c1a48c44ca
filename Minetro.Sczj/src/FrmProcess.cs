/*
 * Shows a wait dialog while a BackgroundWorker runs. Progress reports turn the marquee bar into a
 * filled bar, and with autoClose the completion handler closes the dialog. The shared
 * workerCompleted flag lets Shown close the dialog when the worker finished before it became
 * visible.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    /// <summary>
    /// 后台加载进度窗体
    /// </summary>
    public partial class FrmProcess : Form
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// 任务在窗体显示前已结束
        /// </summary>
        private bool workerCompleted;

        /// <summary>
        /// 后台任务执行期间显示进度，autoClose 为 true 时任务结束即关闭
        /// </summary>
        public FrmProcess(BackgroundWorker backgroundWorker, bool autoClose)
        {
            InitializeComponent();
            this.backgroundWorker = backgroundWorker;
            this.backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
            if (autoClose)
            {
                // Completion is watched only with autoClose; otherwise nothing in this form closes
                // the dialog.
                this.backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            }
        }

        private void FrmProcess_Shown(object sender, EventArgs e)
        {
            if (workerCompleted)
            {
                this.Close();
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Style = ProgressBarStyle.Blocks;
            // Value throws outside 0..100, so the percentage is clamped first: 130 shows as 100,
            // and -5 shows as 0.
            progressBar1.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            backgroundWorker.ProgressChanged -= BackgroundWorker_ProgressChanged;
            backgroundWorker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
            workerCompleted = true;
            // Before Shown the form is not visible, so closing waits for FrmProcess_Shown, which
            // reads the flag.
            if (this.Visible)
            {
                this.Close();
            }
        }
    }
}
