/*
 * A blank 审查 dialog with no control box. Each time a control is added to it, the handler sets the
 * outer size to 515 by 415 and pins the minimum and maximum to that size, so added content gets a
 * fixed window.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bigdesk8.Windows.Controls;

namespace Minetro.Sczj
{
    public class FrmSCYJ : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components = null;
        public FrmSCYJ()
        {
            InitializeComponent();
        }

        private void FrmSCYJ_ControlAdded(object sender, ControlEventArgs e)
        {
            this.Size = new Size(515, 415);
            this.MinimumSize = this.MaximumSize = this.Size;
        }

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
            this.SuspendLayout();
            // 
            // FrmSCYJ
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 349);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.Name = "FrmSCYJ";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "审查";
            this.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.FrmSCYJ_ControlAdded);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
