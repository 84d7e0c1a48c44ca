namespace Minetro.Sczj
{
    partial class SplitScreen_Azt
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitScreen_Azt));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.aztopen = new AxAnyPDFActiveXLib.AxAnyPDFActiveX();
            ((System.ComponentModel.ISupportInitialize)(this.aztopen)).BeginInit();
            this.SuspendLayout();
            // 
            // aztopen
            // 
            this.aztopen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aztopen.Enabled = true;
            this.aztopen.Location = new System.Drawing.Point(0, 0);
            this.aztopen.Name = "aztopen";
            this.aztopen.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("aztopen.OcxState")));
            this.aztopen.Size = new System.Drawing.Size(781, 604);
            this.aztopen.TabIndex = 0;
            // 
            // SplitScreen_Azt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(781, 604);
            this.Controls.Add(this.aztopen);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SplitScreen_Azt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "图纸查看";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SplitScreen_Azt_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.aztopen)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private AxAnyPDFActiveXLib.AxAnyPDFActiveX aztopen;
    }
}
