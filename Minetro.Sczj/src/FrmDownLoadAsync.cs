/*
 * Downloads a remote file to a local path with WebClient in the background, showing byte counts
 * and a percentage bar, and optionally the elapsed time. Load starts the timer and the download,
 * and the progress and completion events update the controls. Success and a confirmed cancel both
 * set DialogResult to OK, which closes a modal dialog, so callers tell them apart through
 * IsCancel. The webClient, _timeStart and IsCancel fields are shared by the handlers.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.ComponentModel;

namespace Minetro.Sczj
{
    public partial class FrmDownLoadAsync : Form
    {
        #region ----全局变量----
        WebServiceDAL WebDAL = new WebServiceDAL();
        private DateTime _timeStart;
        public bool IsCancel { get; private set; }
        public bool IsUseTimer { get; set; }

        /// <summary>
        /// 远程文件的路径
        /// </summary>
        public string RemoteFilePath { get; private set; }

        /// <summary>
        /// 本地文件的路径
        /// </summary>
        public string LocalFilePath { get; private set; }
        #endregion

        /// <summary>
        /// Only stores settings; nothing is downloaded until Load. Setting MaximumSize, MinimumSize
        /// and Size to one value fixes the window size.
        /// </summary>
        public FrmDownLoadAsync(string remoteFilePath, string localFilePath, bool isUseTimer = true)
        {
            InitializeComponent();

            CheckForIllegalCrossThreadCalls = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximumSize = this.MinimumSize = this.Size = new System.Drawing.Size(520, 175);
            this.TopMost = false;

            this.IsUseTimer = isUseTimer;
            this.RemoteFilePath = remoteFilePath;
            this.LocalFilePath = localFilePath;
        }

        private void FrmDownLoadAsync_Load(object sender, EventArgs e)
        {
            // Cleared on each Load so a stale cancel flag does not block the cancel button.
            IsCancel = false;
            if (!this.DesignMode)
            {
                this.ShowTimer(IsUseTimer);
                this._timeStart = DateTime.Now;

                if (this.IsUseTimer)
                {
                    this._timeStart = DateTime.Now;
                    this.timer.Start();
                }

                DownloadFileAsync();
            }
        }

        /// <summary>
        /// 异步下载文件
        /// </summary>
        private void DownloadFileAsync()
        {
            // The bar works in percent, so 100 is its ceiling.
            this.progressBar.Maximum = 100;
            this.progressBar.Value = 0;
            btnCancel.Enabled = true;

            webClient = new WebClient();
            Uri u = new Uri(RemoteFilePath);
            webClient.DownloadFileAsync(u, LocalFilePath);
            webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            var msg = string.Format("文件下载了 {0} / {1} 字节。 {2} % ...",
                                            e.BytesReceived,
                                            e.TotalBytesToReceive,
                                            e.ProgressPercentage);
            lblProcessInfo.Text = msg;

            // A non-positive total, which WebClient reports when the length is unknown, leaves the
            // bar unchanged and avoids dividing by it. Example: 512 of 2048 bytes gives 25.0, so
            // the bar shows 25.
            if (e.TotalBytesToReceive > 0)
            {
                double percent = (e.BytesReceived + 0.0) / e.TotalBytesToReceive * 100;
                int percentInt = Convert.ToInt32(percent);

                // Clamped so rounding can never push Value past Maximum.
                this.progressBar.Value = Math.Min(percentInt, this.progressBar.Maximum);
            }
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var content = string.Empty;
            // A server error response body is read and written to the log before the cancel check,
            // so it is logged whether or not the download was cancelled.
            var webex = (e.Error as WebException);
            if (null != webex)
            {
                if (webex.Response != null)
                {
                    using (var reader = new StreamReader(webex.Response.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        content = reader.ReadToEnd();
                        this.WebDAL.WriteDataLog(content, "专家客户端下载图纸失败.txt");
                    }
                }
            }

            // A cancel already set DialogResult in btnCancel_Click, so nothing more is done here.
            if (e.Cancelled)
            {
                return;
            }
            if (e.Error != null)
            {
                // On failure the dialog stays open and the timer keeps running.
                MessageBox2.ShowError(@"下载失败：" + e.Error.Message);
            }
            else
            {
                timer.Stop();
                btnCancel.Enabled = false;
                // Setting DialogResult on a modal form closes it.
                DialogResult = DialogResult.OK;
            }
        }

        private void FrmDownLoadAsync_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (IsUseTimer)
            {
                this.timer.Enabled = false;
                this.timer.Stop();
            }
        }

        private WebClient webClient;
        /// <summary>
        /// IsCancel makes a second click only show a wait notice instead of asking again.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (IsCancel)
            {
                MessageBox2.ShowInfo("正在取消，请稍等...");
                return;
            }

            var msgBoxResult = MessageBox2.ShowQuestionWithOkCancel("确定取消当前操作吗？");
            if (msgBoxResult == DialogResult.OK)
            {
                // CancelAsync is only called while a transfer is running; the dialog closes either
                // way.
                if (webClient.IsBusy)
                {
                    timer.Stop();
                    webClient.CancelAsync();
                }
                this.IsCancel = true;
                DialogResult = DialogResult.OK;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Elapsed time is counted from _timeStart, which Load sets.
            this.lblForTimeInfo.Text = CustomExtensions.DateDiff(DateTime.Now, this._timeStart);
        }

        /// <summary>
        /// 是否显示计时器
        /// </summary>
        /// <param name="showTimer"></param>
        private void ShowTimer(bool showTimer)
        {
            // Both labels are shown or hidden together.
            if (showTimer)
            {
                this.lblForTimer.Visible = true;
                this.lblForTimeInfo.Visible = true;
            }
            else
            {
                this.lblForTimer.Visible = false;
                this.lblForTimeInfo.Visible = false;
            }
        }
    }
}
