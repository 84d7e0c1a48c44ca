namespace Minetro.Sczj
{
    partial class SelectDownLoadPath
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDownLoadPath));
            this.btn_DownLoad = new DevComponents.DotNetBar.ButtonX();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.txt_Path = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btn_CheckPath = new DevComponents.DotNetBar.ButtonX();
            this.btn_cancle = new DevComponents.DotNetBar.ButtonX();
            this.progressBarX1 = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.SuspendLayout();
            // 
            // btn_DownLoad
            // 
            this.btn_DownLoad.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_DownLoad.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_DownLoad.Location = new System.Drawing.Point(63, 81);
            this.btn_DownLoad.Name = "btn_DownLoad";
            this.btn_DownLoad.Size = new System.Drawing.Size(75, 23);
            this.btn_DownLoad.TabIndex = 4;
            this.btn_DownLoad.Text = "确定";
            this.btn_DownLoad.Click += new System.EventHandler(this.btn_DownLoad_Click);
            // 
            // txt_Path
            // 
            this.txt_Path.Border.Class = "TextBoxBorder";
            this.txt_Path.Location = new System.Drawing.Point(30, 42);
            this.txt_Path.Name = "txt_Path";
            this.txt_Path.ReadOnly = true;
            this.txt_Path.Size = new System.Drawing.Size(218, 21);
            this.txt_Path.TabIndex = 5;
            // 
            // btn_CheckPath
            // 
            this.btn_CheckPath.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_CheckPath.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_CheckPath.Location = new System.Drawing.Point(254, 42);
            this.btn_CheckPath.Name = "btn_CheckPath";
            this.btn_CheckPath.Size = new System.Drawing.Size(63, 23);
            this.btn_CheckPath.TabIndex = 6;
            this.btn_CheckPath.Text = "选择路径";
            this.btn_CheckPath.Click += new System.EventHandler(this.btn_CheckPath_Click);
            // 
            // btn_cancle
            // 
            this.btn_cancle.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_cancle.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_cancle.Location = new System.Drawing.Point(200, 81);
            this.btn_cancle.Name = "btn_cancle";
            this.btn_cancle.Size = new System.Drawing.Size(75, 23);
            this.btn_cancle.TabIndex = 7;
            this.btn_cancle.Text = "取消";
            this.btn_cancle.Click += new System.EventHandler(this.btn_cancle_Click);
            // 
            // progressBarX1
            // 
            this.progressBarX1.Location = new System.Drawing.Point(0, 127);
            this.progressBarX1.Name = "progressBarX1";
            this.progressBarX1.Size = new System.Drawing.Size(358, 29);
            this.progressBarX1.TabIndex = 8;
            this.progressBarX1.TextVisible = true;
            // 
            // SelectDownLoadPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(357, 156);
            this.ControlBox = false;
            this.Controls.Add(this.progressBarX1);
            this.Controls.Add(this.btn_cancle);
            this.Controls.Add(this.btn_CheckPath);
            this.Controls.Add(this.txt_Path);
            this.Controls.Add(this.btn_DownLoad);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectDownLoadPath";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "路径选择";
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.ButtonX btn_DownLoad;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private DevComponents.DotNetBar.Controls.TextBoxX txt_Path;
        private DevComponents.DotNetBar.ButtonX btn_CheckPath;
        private DevComponents.DotNetBar.ButtonX btn_cancle;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX1;
    }
}
