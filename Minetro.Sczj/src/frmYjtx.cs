/*
 * Shows a dialog filled by a docked WebBrowser. The six-argument constructor stores its values. On
 * Load, the form builds a page URL from the ServerUrl app setting, passes those values as query
 * parameters and navigates there. The form is ComVisible and set as ObjectForScripting, so script
 * in the page can call WindowClose to end the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Configuration;
namespace Minetro.Sczj
{
    /// <summary>
    /// 意见填写窗口类
    /// </summary>
    [ComVisible(true)]
    public class frmYjtx : Office2007Form
    {
        private string _dtgcId;

        private int _sclc_com;
        private string _gclb_com;
        private string _sczy_com;
        private string _scjlbID;
        private string _scrsf;

        private WebBrowser webBrowserYjtx;




        /// <summary>
        /// 必须的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves the stored fields unset, so Load sends the string parameters empty and sclc_com
        /// as 0.
        /// </summary>
        public frmYjtx()
        {
            InitializeComponent();
        }



        private void frmYjtx_Load(object sender, EventArgs e)
        {
            // Set before Navigate so the loaded page's window.external can reach public members
            // such as WindowClose.
            webBrowserYjtx.ObjectForScripting = this;
            var strUrl = ConfigurationSettings.AppSettings["ServerUrl"];
            webBrowserYjtx.Navigate(strUrl + "/SGTSCPage/EntranceSczj/Yjtx.aspx?dtgcID=" + _dtgcId + "&gclb_com="
                                    + _gclb_com + "&sczy_com=" + _sczy_com + "&scjlbID=" + _scjlbID + "&sclc_com="
                                    + _sclc_com + "&scr_sf=" + _scrsf);
        }

        public frmYjtx(string dtgcId, string gclb_com, int sclc_com, string sczy_com, string scjlbID, string scrsf)
        {
            _dtgcId = dtgcId;

            _sclc_com = sclc_com;
            _sczy_com = sczy_com;
            _scjlbID = scjlbID;
            _gclb_com = gclb_com;
            _scrsf = scrsf;
            InitializeComponent();
        }

        /// <summary>
        /// Meant to be called from page script, so it must stay public.
        /// </summary>
        public void WindowClose()
        {
            this.Close();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmYjtx));
            webBrowserYjtx = new WebBrowser();
            SuspendLayout();
            // 
            // webBrowserYjtx
            // 
            webBrowserYjtx.Dock = DockStyle.Fill;
            webBrowserYjtx.Location = new Point(0, 0);
            webBrowserYjtx.MinimumSize = new Size(20, 20);
            webBrowserYjtx.Name = "webBrowserYjtx";
            webBrowserYjtx.Size = new Size(1184, 561);
            webBrowserYjtx.TabIndex = 0;
            // 
            // frmYjtx
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(194, 217, 247);
            ClientSize = new Size(1184, 561);
            Controls.Add(webBrowserYjtx);
            DoubleBuffered = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "frmYjtx";
            RightToLeft = RightToLeft.No;
            Text = "意见填写";
            Load += frmYjtx_Load;
            ResumeLayout(false);

        }
    }
}
