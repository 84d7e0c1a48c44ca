namespace Minetro.Sczj
{
    partial class SplitScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitScreen));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.axPDFDiffPlugin1 = new AxPDFPluginLib.AxPDFDiffPlugin();
            ((System.ComponentModel.ISupportInitialize)(this.axPDFDiffPlugin1)).BeginInit();
            this.SuspendLayout();
            // 
            // axPDFDiffPlugin1
            // 
            this.axPDFDiffPlugin1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axPDFDiffPlugin1.Enabled = true;
            this.axPDFDiffPlugin1.Location = new System.Drawing.Point(0, 0);
            this.axPDFDiffPlugin1.Name = "axPDFDiffPlugin1";
            this.axPDFDiffPlugin1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axPDFDiffPlugin1.OcxState")));
            this.axPDFDiffPlugin1.Size = new System.Drawing.Size(781, 604);
            this.axPDFDiffPlugin1.TabIndex = 11;
            // 
            // SplitScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(781, 604);
            this.Controls.Add(this.axPDFDiffPlugin1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SplitScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "图纸查看";
            ((System.ComponentModel.ISupportInitialize)(this.axPDFDiffPlugin1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private AxPDFPluginLib.AxPDFDiffPlugin axPDFDiffPlugin1;
    }
}
