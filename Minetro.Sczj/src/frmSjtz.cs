/*
 * Shows the system-upgrade notes page from the configured server in an embedded browser, with a
 * 我已阅读 check box. The box's state is kept in the current user's registry under
 * SOFTWARE\Minetro.Sczj\Setup as the value Read, in the form version|flag. The constructor reads
 * that flag to set the box, and each change of the box rewrites it. The page's script can close
 * the form through WindowClose, because the form is its scripting object.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Configuration;

namespace Minetro.Sczj
{
    /// <summary>
    /// 系统升级主要内容
    /// </summary> 
    [ComVisible(true)]
    public class frmSjtz : DevComponents.DotNetBar.Office2007Form
    {
        private System.Windows.Forms.WebBrowser webBrowserBgtz;
        private Bigdesk8.Windows.Controls.DBCheckBox db_read;
        private System.ComponentModel.IContainer components = null;

        #region 构造函数

        public frmSjtz()
        {
            InitializeComponent();

            String isr_ead;//判断是否阅读系统升级明细
            try
            {
                // The flag is the part after the bar, e.g. v|1 gives 1; an empty or bar-less value
                // makes index 1 throw, which counts as not read.
                isr_ead = GetRegistData("Read").Split('|')[1].ToString();
            }
            catch (Exception)
            {
                isr_ead = "0";
            }
            if (isr_ead == "1")
            {
                db_read.Checked = true;
            }
            else
            {
                db_read.Checked = false;
            }
        }
        #endregion


        #region 系统升级页面代码
        private void frmSjtz_Load(object sender, EventArgs e)
        {
            // The class is ComVisible so the form can serve as the page's script object, letting
            // the page call public methods such as WindowClose.
            webBrowserBgtz.ObjectForScripting = this;
            String serverUrl = System.Configuration.ConfigurationSettings.AppSettings["ServerUrl"];

            // The help page path is appended to ServerUrl from the application config.
            webBrowserBgtz.Navigate(serverUrl + @"/SGTSCPage/Common/Help/Help_Sjtz_Sczj.html");
        }

        /// <summary>
        /// 关闭页面
        /// </summary>
        public void WindowClose()
        {
            this.Close();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 获取注册表
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string GetRegistData(string name)
        {
            // An empty string comes back when the Minetro.Sczj key is missing, and also when the
            // Setup key or the value is missing, because the null access inside the try is caught.
            RegistryKey hkml = Registry.CurrentUser;
            RegistryKey software = hkml.OpenSubKey("SOFTWARE", true);
            RegistryKey aimdir = 
                software.OpenSubKey("Minetro.Sczj", true);
            if (aimdir == null)
                return "";

            RegistryKey aimdir1 = aimdir.OpenSubKey("Setup", true);

            string registData;
            try
            {
                registData = aimdir1.GetValue(name).ToString();
            }
            catch (Exception)
            {
                registData = "";
            }

            return registData;
        }

        private void WriteRegister(string IsRead)
        {
            string serverVersion;
            serverVersion = ConfigurationSettings.AppSettings["Version"];

            RegistryKey hkml = Registry.CurrentUser;
            RegistryKey software = hkml.OpenSubKey("SOFTWARE", true);
            // CreateSubKey opens each key if it exists and creates it otherwise, so the first
            // write also creates the path GetRegistData reads.
            RegistryKey aimdir = software.CreateSubKey("Minetro.Sczj");
            RegistryKey aimdir1 = aimdir.CreateSubKey("Setup");
            aimdir1.SetValue("Read", IsRead);
        }

        /// <summary>
        /// 是否阅读系统升级明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void db_read_CheckedChanged(object sender, EventArgs e)
        {
            if (db_read.Checked == true)
            {
                // The configured version is stored ahead of the flag, giving the version|flag form
                // that the constructor splits.
                WriteRegister(ConfigurationSettings.AppSettings["Version"] + "|" + 1);
            }
            else
            {
                WriteRegister(ConfigurationSettings.AppSettings["Version"] + "|" + 0);
            }
        }
        #endregion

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
        /// Designer layout: the browser fills the top of the form and the check box sits below it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSjtz));
            this.webBrowserBgtz = new System.Windows.Forms.WebBrowser();
            this.db_read = new Bigdesk8.Windows.Controls.DBCheckBox();
            this.SuspendLayout();
            // 
            // webBrowserBgtz
            // 
            this.webBrowserBgtz.Location = new System.Drawing.Point(0, 0);
            this.webBrowserBgtz.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserBgtz.Name = "webBrowserBgtz";
            this.webBrowserBgtz.Size = new System.Drawing.Size(722, 385);
            this.webBrowserBgtz.TabIndex = 0;
            // 
            // db_read
            // 
            this.db_read.AutoSize = true;
            this.db_read.ItemName = null;
            this.db_read.Location = new System.Drawing.Point(318, 390);
            this.db_read.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.db_read.Name = "db_read";
            this.db_read.Size = new System.Drawing.Size(72, 16);
            this.db_read.TabIndex = 23;
            this.db_read.Text = "我已阅读";
            this.db_read.UseVisualStyleBackColor = true;
            this.db_read.CheckedChanged += new System.EventHandler(this.db_read_CheckedChanged);
            // 
            // frmSjtz
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.FromArgb(194, 217, 247);
            this.ClientSize = new System.Drawing.Size(731, 413);
            this.Controls.Add(this.db_read);
            this.Controls.Add(this.webBrowserBgtz);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSjtz";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "系统升级主要内容";
            this.Load += new System.EventHandler(this.frmSjtz_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
