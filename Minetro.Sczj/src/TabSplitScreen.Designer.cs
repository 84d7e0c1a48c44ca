using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Minetro.Sczj
{
    public partial class TabSplitScreen : Office2007Form
    {
        private IContainer components = null;

        private System.Windows.Forms.TabControl tabControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            tabControl1 = new System.Windows.Forms.TabControl();
            SuspendLayout();
            tabControl1.Location = new System.Drawing.Point(12, 2);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(706, 390);
            tabControl1.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(718, 390);
            base.Controls.Add(tabControl1);
            base.DoubleBuffered = true;
            base.Name = "TabSplitScreen";
            Text = "图纸查看";
            base.Load += new System.EventHandler(TabSplitScreen_Load);
            ResumeLayout(false);
        }
    }
}
