using System;

namespace Minetro.Sczj
{
    partial class FrmDownLoadAsync
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblForTimeInfo = new System.Windows.Forms.Label();
            this.lblForTimer = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblProcessInfo = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(63, 21);
            this.progressBar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(632, 34);
            this.progressBar.TabIndex = 16;
            // 
            // lblForTimeInfo
            // 
            this.lblForTimeInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblForTimeInfo.AutoSize = true;
            this.lblForTimeInfo.Location = new System.Drawing.Point(128, 154);
            this.lblForTimeInfo.Name = "lblForTimeInfo";
            this.lblForTimeInfo.Size = new System.Drawing.Size(188, 18);
            this.lblForTimeInfo.TabIndex = 15;
            this.lblForTimeInfo.Text = "00 分 00 秒 000 毫秒";
            // 
            // lblForTimer
            // 
            this.lblForTimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblForTimer.AutoSize = true;
            this.lblForTimer.Location = new System.Drawing.Point(69, 154);
            this.lblForTimer.Name = "lblForTimer";
            this.lblForTimer.Size = new System.Drawing.Size(62, 18);
            this.lblForTimer.TabIndex = 14;
            this.lblForTimer.Text = "耗时：";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(544, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 38);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblProcessInfo
            // 
            this.lblProcessInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProcessInfo.AutoSize = true;
            this.lblProcessInfo.Location = new System.Drawing.Point(69, 93);
            this.lblProcessInfo.Name = "lblProcessInfo";
            this.lblProcessInfo.Size = new System.Drawing.Size(179, 18);
            this.lblProcessInfo.TabIndex = 12;
            this.lblProcessInfo.Text = "正在加载，请稍后...";
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // FrmDownLoadAsync
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(756, 204);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblForTimeInfo);
            this.Controls.Add(this.lblForTimer);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblProcessInfo);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FrmDownLoadAsync";
            this.Text = "文件下载";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmDownLoadAsync_FormClosed);
            this.Load += new System.EventHandler(this.FrmDownLoadAsync_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblForTimeInfo;
        private System.Windows.Forms.Label lblForTimer;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblProcessInfo;
        private System.Windows.Forms.Timer timer;
    }
}
