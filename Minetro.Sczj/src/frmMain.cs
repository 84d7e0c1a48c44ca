/*
 * Main window of the review-expert client. It hosts a web workbench in an embedded browser, and
 * page script calls back into this form's public methods. Those methods open one tab per building
 * unit and purpose, and the tab's name also keys the static dictionaries that hold the open CAD
 * and BIM review controls. The form also uploads locally edited drawings to the web service in 1
 * MiB chunks, and it downloads, unpacks and launches plugin installers under a single busy flag.
 * On load the order is: optional password change, a version notice check, reading the base URL,
 * navigating to the login handler, then a background notice check. The later tab and download code
 * relies on that base URL having been set.
 */
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Win32;
using SGTSC.Common.Log;

namespace Minetro.Sczj
{
    /// <summary>
    /// The class must be COM-visible so that the WebBrowser controls can expose it through
    /// ObjectForScripting; page script can then call its public methods such as FigureReview,
    /// WjtzView, CheckBIM and OpenBrowserUrl.
    /// </summary>
    [ComVisible(true)]
    public class frmMain : DevComponents.DotNetBar.Office2007Form
    { 
        /// <summary>
        /// One service-access object is shared by every web service call in this form, including
        /// the calls made from the CheckTZ background thread.
        /// </summary>
        private WebServiceDAL WebDAL = new WebServiceDAL();
        /// <summary>
        /// Every open-tab method compares Tabs.Count with this limit before adding. The count
        /// includes the three designer tabs, even while they are hidden. With 11 tabs open, the
        /// currently selected tab is closed first, so the count returns to 11 after the new tab is
        /// added.
        /// </summary>
        private int MaxTabItemCount = 10;
        /// <summary>
        /// Holds the tab last selected by an open-tab method or by a click in ti_MouseUp.
        /// RemoveTabItem closes this tab from the context menu and when the tab limit is reached,
        /// so it must be set before either of those runs.
        /// </summary>
        private TabItem SelectedTabItem;
        public static UC_WjtzSc_BIMFACE_CAD_PDF Form_UC_WjtzSc_BIMFACE_CAD_PDF; 
        /// <summary>
        /// 项目单体ID-----审查页面
        /// </summary>
        public static Dictionary<string, UC_WjtzSc_BIMFACE_CAD_PDF> DicXmDtAndCADForm;
        /// <summary>
        /// Holds the CAD/PDF review controls that are not the first dictionary's type, keyed by
        /// dtgcID + "|Review". Entries are added in FigureReview and removed in RemoveTabItem using
        /// the tab's Name.
        /// </summary>
        public static Dictionary<string, UC_WjtzSc_BIMFACE_BIM_CAD_PDF> DicXmDtAndBIMCADForm;
        /// <summary>
        /// Holds the BIM model review controls, keyed by dtgcID + "|Review|BIM".
        /// FigureReview_Tz_BIM_Model adds the entries and RemoveTabItem removes them.
        /// </summary>
        public static Dictionary<string, UC_WjtzSc_BIMFace_BIM> DicXmDtAndBIMForm;

        /// <summary>
        /// 登录地址
        /// </summary>
        public string loginUrl = string.Empty;

        /// <summary>
        /// This WebView2 is never added to the form. It only serves as the argument for the
        /// runtime-presence checks in btnWebView2_Click and InitializeCoreWebView2Async.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2 = new Microsoft.Web.WebView2.WinForms.WebView2();

        public frmMain()
        {
            InitializeComponent();
            // The dictionaries are static, so constructing another frmMain replaces them, and any
            // controls registered by an earlier instance can no longer be reached through them.
            DicXmDtAndCADForm = new Dictionary<string, UC_WjtzSc_BIMFACE_CAD_PDF>();
            DicXmDtAndBIMCADForm = new Dictionary<string, UC_WjtzSc_BIMFACE_BIM_CAD_PDF>();
            DicXmDtAndBIMForm = new Dictionary<string, UC_WjtzSc_BIMFace_BIM>();
        }
        /// <summary>
        /// 加载主窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // When the global flag Global.gstrSfxgmm is "0", the password dialog is shown modally,
            // and the rest of Load waits until it closes.
            if (Global.gstrSfxgmm.ToString() == "0")
            {
                frmModifyPWD form = new frmModifyPWD();
                form.ShowDialog();
            }

            // The static root is the install folder read from the registry. All installer handlers
            // build their Plugins paths from it.
            root = GetRegistData("SetupDir");

            string versionCurrent;
            string readVersion;
            try
            {
                // The registry value "Read" holds two parts separated by '|'. For example, "3.2|1"
                // gives versionCurrent "3.2" and readVersion "1". A missing value comes back as an
                // empty string, so Split yields a single element, index 1 throws, and the catch
                // sets both parts to "0".
                versionCurrent = GetRegistData("Read").Split('|')[0].ToString();
                readVersion = GetRegistData("Read").Split('|')[1].ToString();
            }
            catch (Exception)
            {
                versionCurrent = "0";
                readVersion = "0";
            }
            // The notice dialog opens whenever the stored version differs from the configured
            // Version, or when the second part is not "1". A missing registry value therefore
            // always shows it.
            if (versionCurrent != ConfigurationSettings.AppSettings["Version"] || readVersion != "1")
            {
                frmSjtz sj = new frmSjtz();
                sj.ShowDialog();
            }
              
            this.Text = "蓝湾市建设工程设计施工图一体化审查服务平台（审查专家版）V" + ConfigurationSettings.AppSettings["Version"] + "版";
            this.lblUserTips.Text = Global.gstrUserName + ",欢迎您!";
            // This must be assigned before the workbench page loads, so that page script calling
            // back into this form finds the object.
            webBrowserMain.ObjectForScripting = this;
            // If LocalOrServer is "1", the base URL comes from the web service; any other value,
            // including a missing setting, uses LocalUrl from config. The loginUrl field set here
            // is also used later to build plugin download addresses.
            string StrSevUrl = ConfigurationSettings.AppSettings["LocalOrServer"];
            if (StrSevUrl == "1")
            {
                loginUrl = WebDAL.GetUrl(UrlType.SeverUrl.ToString()).ResultObject;
            }
            else
            {
                loginUrl = System.Configuration.ConfigurationSettings.AppSettings["LocalUrl"];
            } 
            // Signs into the workbench by passing the global login name, the stored password value
            // and a fixed check code as query parameters of the login handler.
            webBrowserMain.Navigate(loginUrl + @"/SGTSCPage/EntranceSczj/CsLogin.ashx?username=" + Global.gstrLoginName + "&password=" + Global.gstrPwdSecurity + "&checkCode=123456");
            this.WindowState = FormWindowState.Maximized;

            #region 获取通知 公文通知
            // The notice check runs on its own thread so that its service calls do not hold up the
            // window. IsBackground lets the process end without waiting for it.
            System.Threading.Thread thr = new System.Threading.Thread(CheckTZ);
            thr.IsBackground = true;
            thr.Start();
            #endregion
        }
        /// <summary>
        /// 插件获取路径
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string GetRegistData(string name)
        {
            // The lookup is HKCU\SOFTWARE\Minetro.Sczj\Setup\<name>, opened writable. A missing
            // application key returns an empty string before Setup is opened.
            RegistryKey hk = Registry.CurrentUser;
            RegistryKey software = hk.OpenSubKey("SOFTWARE", true);
            RegistryKey aimdir = software.OpenSubKey("Minetro.Sczj", true);
            if (aimdir == null)
                return string.Empty;
            RegistryKey setup = aimdir.OpenSubKey("Setup", true);
            try
            {
                // A missing Setup key or value makes this line throw, because either setup is null
                // or GetValue returns null. The catch turns both cases into an empty string, so
                // callers never get null.
                return setup.GetValue(name).ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        //C#调用JS函数
        private void CSharpCallJsExample()
        {  
            object[] oParam = new object[2];
            oParam[0] = "argValue1";
            oParam[1] = "argValue2";
            this.webBrowserMain.Document.InvokeScript("jsMethodName", oParam);
        }

        /// <summary>
        /// 图审平台--单体工程是否安置
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        private bool IsAzt(string dtgcId)
        {
            //根据单体工程ID读取单体信息
            var result = WebDAL.IsAzt(dtgcId);
            // The service result's boolean decides whether the open and view methods build the Azt
            // controls or the plain ones.
            var data = result.ResultObject;

            return data;
        }
        #region PDF图纸   审查图纸begin---2020-04-17发起审查
        /// <summary>
        /// 图纸文件审查
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="sclc">轮次</param>
        /// <param name="scjlbID">施工奖励表ID，是因为经审员可能在正常表里面</param>
        /// <param name="sczy_com">审查专业</param>
        /// <param name="drawingType">合模文件类型   CAD  PDF BIM</param>
        /// <param name="sfhzr">是否人员混编</param>
        public void FigureReview(string dtgcID, int sclc, string sczy_com, string scjlbID, string drawingType, string sfhzr)
        {
            // This one string names the tab, names its panel and keys the dictionaries, which is
            // how RemoveTabItem finds dictionary entries from ti.Name. The suffixes "|Review",
            // "|Review|BIM", "|View" and "|View|BIM" let one unit have all four kinds of tab open
            // side by side, for example "1001|Review" and "1001|View".
            string dtgcIDAndsclc = dtgcID + "|Review";
            // foreach(tabitem)  if tabitem.name==项目单体ID then  SelectedTabItem=tabitem  tabControl1.SelectedTab=SelectedTabItem 
            foreach (TabItem ti in tabControl1.Tabs)
            {
                // If the unit already has a review tab, that tab is simply selected and the method
                // returns. This also stops the dictionary Add below from throwing on a duplicate
                // key.
                if (dtgcIDAndsclc == ti.Name)
                {
                    SelectedTabItem = ti;
                    tabControl1.SelectedTab = SelectedTabItem;
                    return;
                }
            }
            // The limit check runs before the new tab exists. It closes whatever tab is currently
            // selected, which can be a tab the user is still using.
            if (tabControl1.Tabs.Count > MaxTabItemCount)
            {
                RemoveTabItem(SelectedTabItem);
            }
            string dtgcmc = string.Empty;
            Control control = null;
            // bxms is declared outside the try so that the catch can tell which missing component
            // to offer.
            bool bxms = false;
            try
            {
                // The comparison ignores case through ToUpper: "pdf" and "PDF" both match. CAD
                // gets the CAD/PDF control, and any other value, including an empty one, falls
                // through to the BIM+CAD+PDF control.
                if (drawingType.ToUpper() == "PDF" || drawingType.ToUpper() == "BIM")
                {
                    // IsAzt runs inside the try, so a failing service call also lands in the
                    // catch, with bxms still false.
                    bxms = IsAzt(dtgcID);
                    if (bxms)
                    {
                        UC_WjtzSc_Azt dtgcYS = new UC_WjtzSc_Azt(dtgcID, sclc, sczy_com, scjlbID, sfhzr);
                        dtgcYS.Dock = DockStyle.Fill;
                        dtgcYS.Tag = "dtgcYS";
                        // The tab title comes from the unit name that the control loads during
                        // construction, so the control must be built before CreateTab is called.
                        dtgcmc = dtgcYS._dtgcmc;
                        control = dtgcYS;
                    }
                    else
                    {
                        UC_WjtzSc dtgcYS = new UC_WjtzSc(dtgcID, sclc, sczy_com, scjlbID, sfhzr);
                        dtgcYS.Dock = DockStyle.Fill;
                        dtgcYS.Tag = "dtgcYS";
                        dtgcmc = dtgcYS._dtgcmc;
                        control = dtgcYS;
                    }

                }
                else if (drawingType.ToUpper() == "CAD")
                {
                    UC_WjtzSc_BIMFACE_CAD_PDF dtgcYS = new UC_WjtzSc_BIMFACE_CAD_PDF(dtgcID, sclc, sczy_com, scjlbID, sfhzr);
                    dtgcYS.Dock = DockStyle.Fill;
                    dtgcYS.Tag = "dtgcYS";
                    dtgcmc = dtgcYS._dtgcmc;
                    control = dtgcYS;
                    // Only the CAD and fallback branches register their control. The PDF/BIM
                    // controls are not placed in any dictionary.
                    DicXmDtAndCADForm.Add(dtgcIDAndsclc, dtgcYS);
                }
                else
                {
                    UC_WjtzSc_BIMFACE_BIM_CAD_PDF dtgcYS = new UC_WjtzSc_BIMFACE_BIM_CAD_PDF(dtgcID, sclc, sczy_com, scjlbID, sfhzr);
                    dtgcYS.Dock = DockStyle.Fill;
                    dtgcYS.Tag = "dtgcYS";
                    dtgcmc = dtgcYS._dtgcmc;
                    control = dtgcYS;
                    DicXmDtAndBIMCADForm.Add(dtgcIDAndsclc, dtgcYS);
                }
                // The panel's size and settings are only initial values. The Dock Fill set after
                // the tab is attached makes the panel fill the tab area.
                TabControlPanel panel2 = new TabControlPanel();
                panel2.Size = new System.Drawing.Size(790, 496);
                panel2.AutoScroll = true;
                panel2.AutoSize = true;
                panel2.Visible = true;
                panel2.Name = dtgcIDAndsclc;

                // The panel has to be added to tabControl1.Controls before it is attached to the
                // tab item below. Otherwise the tab would have no hosted panel to show.
                panel2.Controls.Add(control);
                this.tabControl1.Controls.Add(panel2);

                TabItem ti = this.tabControl1.CreateTab("[" + dtgcmc + "]图纸审查");
                ti.Name = dtgcIDAndsclc;
                ti.Visible = true;
                // The tab item and the panel reference each other, so switching tabs shows the
                // right panel.
                ti.AttachedControl = panel2;
                panel2.TabItem = ti;
                panel2.Dock = System.Windows.Forms.DockStyle.Fill;

                SelectedTabItem = ti;
                tabControl1.SelectedTab = SelectedTabItem;
                // Each dynamic tab gets the right-click close menu handled by ti_MouseUp.
                ti.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ti_MouseUp);

            }
            catch (System.Exception xe)
            {
                // When the control is not Azt and the exception comes from the PDF plugin's
                // interop assembly, or when its message contains the Windows "class not
                // registered" text, the user is offered the PDF plugin installer. An Azt control
                // with the same message leads to the signing software installer instead, and every
                // other error is shown as a message. In each case no tab is created.
                if (!bxms && (xe.Source == "AxInterop.PDFPluginLib" || xe.Message.Contains("没有注册类")))
                {
                    if (MessageBox.Show("检测到系统缺少iWebPDF插件，请在插件管理(P)中下载并安装最新版iWebPDF插件，否则无法正常使用本系统。\n是否立即下载安装？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        btniSignaturePlugin_Click(null, null);
                    }
                    else
                    {
                        return;
                    }
                }
                else if (bxms && xe.Message.Contains("没有注册类"))
                {
                    if (MessageBox.Show("检测到系统未安装一签通软件，请在插件管理(Y)中下载并安装最新版一签通软件，否则无法正常使用本系统。\n是否立即下载安装？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        AnyPDF_Click(null, null);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("加载图纸/模型发生异常 " + xe.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region BIM施工图审查   模型文件审查ABegin---2020-12-15
        /// <summary>
        /// This opens the BIM model review tab, keyed by dtgcID + "|Review|BIM", and it always
        /// builds the BIM viewer control. It follows the same select-existing, limit, build and
        /// attach sequence as FigureReview.
        /// </summary>
        public void FigureReview_Tz_BIM_Model(string dtgcID, int sclc, string sczy_com, string scjlbID, string drawingType, string sfhzr)
        {
            #region 单体窗体
            string dtgcIDAndsclc = dtgcID + "|Review|BIM";
            // foreach(tabitem)  if tabitem.name==项目单体ID then  SelectedTabItem=tabitem  tabControl1.SelectedTab=SelectedTabItem 
            foreach (TabItem ti in tabControl1.Tabs)
            {
                if (dtgcIDAndsclc == ti.Name)
                {
                    SelectedTabItem = ti;
                    tabControl1.SelectedTab = SelectedTabItem;
                    return;
                }
            }

            if (tabControl1.Tabs.Count > MaxTabItemCount)
            {
                RemoveTabItem(SelectedTabItem);
            }
            string dtgcmc = string.Empty;
            Control control = null;
            try
            {
                UC_WjtzSc_BIMFace_BIM dtgcYS = new UC_WjtzSc_BIMFace_BIM(dtgcID, sclc, sczy_com, scjlbID, sfhzr);
                dtgcYS.Dock = DockStyle.Fill;
                dtgcYS.Tag = "dtgcYS";
                dtgcmc = dtgcYS._dtgcmc;
                control = dtgcYS;
                // The Add runs before the panel and tab are built. If a later step throws, the
                // entry stays in the dictionary with no tab whose name would let RemoveTabItem
                // clear it.
                DicXmDtAndBIMForm.Add(dtgcIDAndsclc, dtgcYS);

                TabControlPanel panel2 = new TabControlPanel();
                panel2.Size = new System.Drawing.Size(790, 496);
                panel2.AutoScroll = true;
                panel2.AutoSize = true;
                panel2.Visible = true;
                panel2.Name = dtgcIDAndsclc;
                panel2.Controls.Add(control);
                this.tabControl1.Controls.Add(panel2);

                TabItem ti = this.tabControl1.CreateTab("[" + dtgcmc + "]模型审查");
                ti.Name = dtgcIDAndsclc;
                ti.Visible = true;
                ti.AttachedControl = panel2;
                panel2.TabItem = ti;
                panel2.Dock = System.Windows.Forms.DockStyle.Fill;

                SelectedTabItem = ti;
                tabControl1.SelectedTab = SelectedTabItem;
                ti.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ti_MouseUp);
            }
            catch (System.Exception ex)
            {
                // Every failure here, including a missing component, becomes a plain error
                // message; no installer is offered.
                MessageBox.Show("加载模型发生异常 " + ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }
        #endregion


        /// <summary>
        /// 图纸文件查看
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="sclc">轮次</param>
        /// <param name="sczy_com">专业</param>
        /// <param name="strSfhzr">是否人员混编</param>
        public void WjtzView(string dtgcID, int sclc, string sczy_com, string drawingType, string strSfhzr)
        {
            // The view tab uses its own key suffix, so a unit can have a view tab and a review tab
            // open at the same time.
            string dtgcIDAndsclc = dtgcID + "|View";
            // foreach(tabitem)  if tabitem.name==项目单体ID then  SelectedTabItem=tabitem  tabControl1.SelectedTab=SelectedTabItem 
            foreach (TabItem ti in this.tabControl1.Tabs)
            {
                if (dtgcIDAndsclc == ti.Name)
                {
                    SelectedTabItem = ti;
                    this.tabControl1.SelectedTab = SelectedTabItem;
                    return;
                }
            }
            if (this.tabControl1.Tabs.Count > MaxTabItemCount)
            {
                RemoveTabItem(SelectedTabItem);
            }
            string dtgcmc = string.Empty;
            Control control = null; 
            // IsAzt is called before the try here and for every drawing type, including CAD. An
            // exception from the service call therefore goes to the caller instead of the catch
            // below.
            var bxms = IsAzt(dtgcID);
            try
            {
                if (drawingType.ToUpper() == "PDF" || drawingType.ToUpper() == "BIM")
                {
                    if (bxms)
                    {
                        UC_WjtzView_Azt dtgcYS = new UC_WjtzView_Azt(dtgcID, sclc, sczy_com, strSfhzr);
                        dtgcYS.Dock = DockStyle.Fill;
                        // The PDF/BIM view controls are tagged "dtgcView", while the CAD and
                        // fallback view controls keep the review tag "dtgcYS".
                        dtgcYS.Tag = "dtgcView";
                        dtgcmc = dtgcYS._dtgcmc;
                        control = dtgcYS;
                    }
                    else
                    {
                        UC_WjtzView dtgcYS = new UC_WjtzView(dtgcID, sclc, sczy_com, strSfhzr);
                        dtgcYS.Dock = DockStyle.Fill;
                        dtgcYS.Tag = "dtgcView";
                        dtgcmc = dtgcYS._dtgcmc;
                        control = dtgcYS;
                    }
                }
                else if (drawingType.ToUpper() == "CAD")
                {
                    // The view controls get an empty scjlbID and are not registered in any
                    // dictionary, so RemoveTabItem finds nothing to remove for them.
                    UC_WjtzSc_BIMFACE_CAD_PDF_View dtgcYS = new UC_WjtzSc_BIMFACE_CAD_PDF_View(dtgcID, sclc, sczy_com, string.Empty, strSfhzr);
                    dtgcYS.Dock = DockStyle.Fill;
                    dtgcYS.Tag = "dtgcYS";
                    dtgcmc = dtgcYS._dtgcmc;
                    control = dtgcYS;
                }
                else
                {
                    UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View dtgcYS = new UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View(dtgcID, sclc, sczy_com, string.Empty, strSfhzr);
                    dtgcYS.Dock = DockStyle.Fill;
                    dtgcYS.Tag = "dtgcYS";
                    dtgcmc = dtgcYS._dtgcmc;
                    control = dtgcYS;
                }
                TabControlPanel panel2 = new TabControlPanel();
                panel2.Size = new System.Drawing.Size(790, 496);
                panel2.AutoScroll = true;
                panel2.AutoSize = true;
                panel2.Visible = true;
                panel2.Name = dtgcIDAndsclc;

                panel2.Controls.Add(control);
                this.tabControl1.Controls.Add(panel2);

                TabItem ti = this.tabControl1.CreateTab("[" + dtgcmc + "]图纸查看");
                ti.Name = dtgcIDAndsclc;
                ti.Visible = true;
                ti.AttachedControl = panel2;
                panel2.TabItem = ti;
                panel2.Dock = System.Windows.Forms.DockStyle.Fill;

                SelectedTabItem = ti;
                this.tabControl1.SelectedTab = SelectedTabItem;
                ti.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ti_MouseUp);

            }
            catch (System.Exception ex)
            {
                // The plugin-prompt rules are the same as in FigureReview. Here bxms is always
                // known, because IsAzt ran before the try.
                if (!bxms && (ex.Source == "AxInterop.PDFPluginLib" || ex.Message.Contains("没有注册类")))
                {
                    if (MessageBox.Show("检测到系统缺少iWebPDF插件，请在插件管理(P)中下载并安装最新版iWebPDF插件，否则无法正常使用本系统。\n是否立即下载安装？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        btniSignaturePlugin_Click(null, null);
                    }
                    else
                    {
                        return;
                    }
                }
                else if (bxms && ex.Message.Contains("没有注册类"))
                {
                    if (MessageBox.Show("检测到系统未安装一签通软件，请在插件管理(Y)中下载并安装最新版一签通软件，否则无法正常使用本系统。\n是否立即下载安装？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        AnyPDF_Click(null, null);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// 图纸文件查看
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="sclc">轮次</param>
        /// <param name="sczy_com">专业</param>
        /// <param name="strSfhzr">是否人员混编</param>
        public void WjtzView_Tz_BIM_Model(string dtgcID, int sclc, string sczy_com, string drawingType, string strSfhzr)
        {
            // This opens the read-only BIM model tab. Its key is rebuilt when the panel and tab
            // are named, and it keeps the same "|View|BIM" value.
            string dtgcIDAndsclc = dtgcID + "|View|BIM";
            // foreach(tabitem)  if tabitem.name==项目单体ID then  SelectedTabItem=tabitem  tabControl1.SelectedTab=SelectedTabItem 
            foreach (TabItem ti in this.tabControl1.Tabs)
            {
                if (dtgcIDAndsclc == ti.Name)
                {
                    SelectedTabItem = ti;
                    this.tabControl1.SelectedTab = SelectedTabItem;
                    return;
                }
            }
            if (this.tabControl1.Tabs.Count > MaxTabItemCount)
            {
                RemoveTabItem(SelectedTabItem);
            }
            string dtgcmc = string.Empty;
            Control control = null;

            try
            {
                UC_WjtzSc_BIMFace_BIM_View dtgcYS = new UC_WjtzSc_BIMFace_BIM_View(dtgcID, sclc, sczy_com, string.Empty, strSfhzr);
                dtgcYS.Dock = DockStyle.Fill;
                dtgcYS.Tag = "dtgcYS";
                dtgcmc = dtgcYS._dtgcmc;
                control = dtgcYS;

                TabControlPanel panel2 = new TabControlPanel();
                panel2.Size = new System.Drawing.Size(790, 496);
                panel2.AutoScroll = true;
                panel2.AutoSize = true;
                panel2.Visible = true;
                panel2.Name = dtgcID + "|View|BIM";
                panel2.Controls.Add(control);
                this.tabControl1.Controls.Add(panel2);

                TabItem ti = this.tabControl1.CreateTab("[" + dtgcmc + "]模型查看");
                ti.Name = dtgcID + "|View|BIM";
                ti.Visible = true;
                ti.AttachedControl = panel2;
                panel2.TabItem = ti;
                panel2.Dock = System.Windows.Forms.DockStyle.Fill;

                SelectedTabItem = ti;
                this.tabControl1.SelectedTab = SelectedTabItem;
                ti.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ti_MouseUp);
            }
            catch (System.Exception ex)
            {
                // Load failures are only reported; nothing has been added to a dictionary on this
                // path.
                MessageBox.Show("加载模型发生异常 " + ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } 
        }

        /// <summary>
        /// 图纸文件(施工过程)下载
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="sclc_com">轮次</param>
        /// <param name="sczy_com">单体ID</param>
        /// <param name="isall">是否是全部轮次</param>
        public void WjtzDownLoad(string xmid, string sclc_com, string sczy_com, string isall)
        {
            // The download dialog runs modally with the construction-drawing review category.
            // Close is only called when the dialog returns OK.
            DownLoadTzwj downLoad = new DownLoadTzwj(xmid, sclc_com, sczy_com, isall, Common.Tzfl.施工图审查);
            if (downLoad.ShowDialog() == DialogResult.OK)
            {
                downLoad.Close();
            }
        }
        /// <summary>
        /// TabItem操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ti_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse button selects the clicked tab and records it, so a later tabMenu_Click
            // closes exactly this tab.
            SelectedTabItem = (TabItem)sender;
            this.tabControl1.SelectedTab = SelectedTabItem;

            if (e.Button == MouseButtons.Right)
            {
                // A new one-item context menu is built on every right-click and shown 28 pixels
                // below the mouse position, relative to the form.
                System.Windows.Forms.ContextMenu menu = new System.Windows.Forms.ContextMenu();
                System.Windows.Forms.MenuItem menuItem = new System.Windows.Forms.MenuItem("关闭(&C)");
                menuItem.Click += new System.EventHandler(this.tabMenu_Click);
                menu.MenuItems.Add(menuItem);

                menu.Show(this, new System.Drawing.Point(e.X, e.Y + 28));
            }
        }
        /// <summary>
        /// 关闭TabItem
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabMenu_Click(object sender, EventArgs e)
        {
            // This closes the tab recorded by the most recent ti_MouseUp.
            RemoveTabItem(SelectedTabItem);
        }

        /// <summary>
        /// 从WebServices接口下载文件到本地
        /// </summary>
        private void DownFile(string xmid, string fileName, string localPath)
        {  
            // The bytes are written only when Utilities.IsEmpty reports that the result has
            // content. FileMode.CreateNew throws IOException if localPath already exists, so an
            // existing local copy is never overwritten.
            byte[] result = WebDAL.DownloadFile(xmid, fileName).ResultObject;
            if (!Utilities.IsEmpty(result))
            {
                FileStream fsObj = new FileStream(localPath, FileMode.CreateNew);
                fsObj.Write(result, 0, result.Length);
                fsObj.Flush();
                fsObj.Close();
            }
        }
        /// <summary>
        /// 上传图纸文件
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="sczy_com"></param>
        public void UploadTzwj(string xmid, string sclc, string sczy_com)
        {
            // Drawing records are fetched for the project, round and specialty code, with the
            // filter sent to the service as a JSON table.
            List<IDataItem> dataItems1 = new List<IDataItem>();
            DataUtility.AddDataItem(dataItems1, "xmid", xmid);
            DataUtility.AddDataItem(dataItems1, "sclc", sclc);
            DataUtility.AddDataItem(dataItems1, "Sczy_code", sczy_com);

            DataTable result = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataItems1))).ResultObject;
            bool isError = true;
            //确认上传图纸没有被加签提交
            for (int f = 0; f < result.Rows.Count; f++)
            {
                //判断是否重复上传
                string wjurl = Application.StartupPath + "\\WjTzFolder\\" + result.Rows[f]["xmmc"].ToString() + "\\" + result.Rows[f]["dtgcmc"].ToString();
                // The local edited copy is named after the original file, with the round and "_s"
                // inserted. For example, TzFileName "A.pdf" with sclc "2" gives "A(2)_s.pdf",
                // stored under WjTzFolder\xmmc\dtgcmc\TzFl\Sczy\Tzlb. Rows without such a local
                // file are skipped.
                string wjmc = Path.GetFileNameWithoutExtension(result.Rows[f]["TzFileName"].ToString()) + "(" + result.Rows[f]["sclc"].ToString() + ")_s" + Path.GetExtension(result.Rows[f]["TzFileName"].ToString());
                string tzflder = wjurl + "\\" + result.Rows[f]["TzFl"].ToString() + "\\" + result.Rows[f]["Sczy"].ToString() + "\\" + result.Rows[f]["Tzlb"].ToString();
                wjurl = wjurl + "\\" + result.Rows[f]["TzFl"].ToString() + "\\" + result.Rows[f]["Sczy"].ToString() + "\\" + result.Rows[f]["Tzlb"].ToString() + "\\" + wjmc;
                bool isok = true;
                int x = 0;
                if (File.Exists(wjurl))
                {
                    using (FileStream fs = File.OpenRead(wjurl))
                    {
                        // The server-side name is the original name, then "_s", then a 14-digit
                        // yyyyMMddHHmmss timestamp, then the extension. The same name is sent with
                        // every chunk, so all chunks of one file go to the same target.
                        string fileName = Path.GetFileNameWithoutExtension(result.Rows[f]["TzFileName"].ToString()) + "_s" + DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetExtension(wjurl);

                        double fileSize = fs.Length;
                        // A zero-length file returns from the whole method, so the records after
                        // it in the result are not processed.
                        if (fileSize <= 0)
                        {
                            isok = false;
                            return;
                        }
                        // Each chunk holds 1048576 bytes (1 MiB). Files no larger than that are
                        // sent in one call.
                        int num = 1048576;//另外取更大的方式1024KB

                        // In this branch the file is larger than one chunk, so the first pass
                        // always sends a full chunk with append false, which starts the file.
                        // Later passes send with append true. For a 2,500,000-byte file this gives
                        // 1,048,576 bytes (new), then 1,048,576 bytes (append), then 402,848 bytes
                        // (append).
                        if (fs.Length > num)
                        {
                            int startByte = 0;
                            int seekPoint = Utilities.ToInt32(fs.Length);
                            int i = 0;
                            while (seekPoint > 0)
                            {
                                // The upload runs on the UI thread. Pumping messages between
                                // chunks keeps the window responsive while a large file is sent.
                                Application.DoEvents();
                                // The read position is set explicitly from startByte on every
                                // pass, so each chunk starts where the previous one ended.
                                fs.Position = startByte;

                                i = 0;
                                // The remainder is smaller than a chunk, so the buffer is sized to
                                // exactly the bytes that are left.
                                if (seekPoint < num)
                                {
                                    byte[] TmpByte = new byte[seekPoint];
                                    i = fs.Read(TmpByte, 0, seekPoint);

                                    if (!WebDAL.UploadFile(fileName, xmid, TmpByte, true).ResultCode)
                                    {
                                        isok = false;
                                    }
                                    x += seekPoint;
                                }
                                else
                                {
                                    byte[] TmpByte = new byte[num];
                                    i = fs.Read(TmpByte, 0, num);
                                    if (startByte == 0)
                                    {
                                        if (!WebDAL.UploadFile(fileName, xmid, TmpByte, false).ResultCode)
                                        {
                                            isok = false;
                                        }

                                    }
                                    else
                                    {
                                        if (!WebDAL.UploadFile(fileName, xmid, TmpByte, true).ResultCode)
                                        {
                                            isok = false;
                                        }
                                    }
                                    x += num;
                                }
                                // A read that returns nothing ends the loop, so it cannot spin
                                // forever on a file that stopped yielding data.
                                if (i == 0)
                                {
                                    break;
                                }
                                // Both counters move by the bytes actually read. Together they
                                // always add up to the file length.
                                startByte += i;
                                seekPoint -= i;
                            }
                        }
                        else
                        {
                            Application.DoEvents();
                            byte[] TmpByte = new byte[fs.Length];
                            fs.Read(TmpByte, 0, TmpByte.Length);

                            // The whole file is sent in one call with append false, which starts a
                            // fresh file on the server.
                            if (!WebDAL.UploadFile(fileName, xmid, TmpByte, false).ResultCode)
                            {

                                isok = false;
                            }
                            x += Utilities.ToInt32(fs.Length);
                        }

                        // A failed chunk does not stop the later chunks. It only blocks the record
                        // update. On success, the uploaded name and the current time are written
                        // to the drawing record, with the JSON's double quotes swapped for single
                        // quotes before sending.
                        if (isok)
                        {
                            List<IDataItem> dataItems = new List<IDataItem>();
                            DataUtility.AddDataItem(dataItems, "TzEditFileName", fileName);
                            DataUtility.AddDataItem(dataItems, "TzEditscrq", DateTime.Now.ToString());
                            if (WebDAL.UpdateTzxx(result.Rows[f]["TzxxID"].ToString(), Utilities.ToInt32(result.Rows[f]["sclc"]), DataUtility.ToJson(DataUtility.ToDataTable(dataItems)).Replace("\"", "'")).ResultCode)
                            {
                                isError = true;
                            }
                            else
                            {
                                isError = false;
                                // Each file whose record update fails gets its own message, and
                                // the loop then continues with the next record.
                                MessageBox.Show("图纸文件上传失败：" + wjmc, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            MessageBox.Show("图纸文件上传失败：" + wjmc, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 窗口关闭时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No cancels the close. Answering Yes closes the MDI children and then kills
            // this process, so normal shutdown, the background thread and any pending download all
            // stop at once.
            DialogResult dr = MessageBox.Show("是否退出系统？", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                for (int intLoop = 0; intLoop < this.MdiChildren.Length; intLoop++)
                {
                    this.MdiChildren[intLoop].Close();
                } 

                Process current = Process.GetCurrentProcess();
                current.Kill();
            }
            else
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the exit menu item goes through the same confirmation.
            this.Close();
        }

        private void tabItemMain_MouseUp(object sender, MouseEventArgs e)
        {
            // Both designer tabs use tabMenu1_Click, which hides the tab instead of removing it,
            // so the tab can be shown again later.
            this.tabControl1.SelectedTab = this.tabItemMain;
            if (e.Button == MouseButtons.Right)
            {
                System.Windows.Forms.ContextMenu menu = new System.Windows.Forms.ContextMenu();
                System.Windows.Forms.MenuItem menuItem = new System.Windows.Forms.MenuItem("关闭(&C)");
                menuItem.Click += new System.EventHandler(this.tabMenu1_Click);
                menu.MenuItems.Add(menuItem);
                menu.Show(this, new System.Drawing.Point(e.X, e.Y + 28));
            }
        }
        /// <summary>
        /// This is the same close menu as for tabItemMain, attached to the BIM view tab. That tab
        /// becomes visible again on the next FigureReview_BIM or WjtzView_BIM call.
        /// </summary>
        private void tabItemBIMView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.tabControl1.SelectedTab = this.tabItemBIMView;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                System.Windows.Forms.ContextMenu menu = new System.Windows.Forms.ContextMenu();
                System.Windows.Forms.MenuItem menuItem = new System.Windows.Forms.MenuItem("关闭(&C)");
                menuItem.Click += new System.EventHandler(this.tabMenu1_Click);
                menu.MenuItems.Add(menuItem);

                menu.Show(this, new System.Drawing.Point(e.X, e.Y + 28));
            }
        }
        /// <summary>
        /// Whichever designer tab was closed, tabControlPanelMain is cleared, and then the selected
        /// tab is hidden while staying in the tab collection.
        /// </summary>
        private void tabMenu1_Click(object sender, EventArgs e)
        {
            tabControlPanelMain.Controls.Clear();
            this.tabControl1.Tabs[this.tabControl1.SelectedTabIndex].Visible = false;
        }

        /// <summary>
        /// 从TabControl中删除TabItem
        /// </summary>
        /// <param name="ti"></param>
        private void RemoveTabItem(TabItem ti)
        {
            // The panel's contents are cleared, the tab is detached, and the matching dictionary
            // entries are removed by tab name. View tabs have no entries, so only the first two
            // steps matter for them. Any failure, such as a null tab, is rethrown to the caller.
            try
            {
                TabControlPanel panel = (TabControlPanel)ti.AttachedControl;
                panel.Controls.Clear();
                this.tabControl1.Tabs.Remove(ti);

                if (DicXmDtAndCADForm.ContainsKey(ti.Name))
                {
                    DicXmDtAndCADForm.Remove(ti.Name);
                }
                if (DicXmDtAndBIMCADForm.ContainsKey(ti.Name))
                {
                    DicXmDtAndBIMCADForm.Remove(ti.Name);
                }
                if (DicXmDtAndBIMForm.ContainsKey(ti.Name))
                {
                    DicXmDtAndBIMForm.Remove(ti.Name);
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        private void btnModifyPWD_Click(object sender, EventArgs e)
        {
            // The dialog receives the user's display name before it opens, unlike the forced
            // change in frmMain_Load.
            frmModifyPWD modiftPWD = new frmModifyPWD();
            modiftPWD.adminUserName = Global.gstrUserName; 
            modiftPWD.ShowDialog();
        }
        /// <summary>
        /// 关于本软件
        /// </summary>
        private void mAboutUs_Click(object sender, EventArgs e)
        {
            AboutUs aboutUs = new AboutUs();
            aboutUs.ShowDialog();
        }

        private void btnDownLoadDrawing_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 控制使用切换页面时的线程
        /// </summary>
        public void CloseTab()
        {
            // All controls hosted in tabControlPanelMain are disposed, then the tab named
            // "tabItemMain" is hidden. The tab stays in the collection.
            System.Windows.Forms.Control.ControlCollection nn = tabControlPanelMain.Controls;
            foreach (System.Windows.Forms.Control item in nn)
            {
                item.Dispose();
            }

            for (int i = 0; i < this.tabControl1.Tabs.Count; i++)
            {
                if (this.tabControl1.Tabs[i].Name == "tabItemMain")
                {
                    this.tabControl1.Tabs[i].Visible = false;
                }
            }
        }
        /// <summary>
        /// 检查是否有提醒
        /// </summary>
        protected void CheckTZ()
        {
            // This method runs on the background thread started in frmMain_Load. Without a service
            // connection it returns at once. A non-empty notice string is shown, and then the
            // configured Gwtz address plus the user ID is opened through the shell. The outer
            // catch ignores every other failure, such as a null result.
            if (!WebDAL.CheckConnect())
                return;
            try
            { 
                string strResult = WebDAL.CheckTZ(Global.gstrUserID).ResultObject; 
                if (strResult.Length > 0)
                {
                    MessageBox.Show(strResult, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    try
                    {
                        System.Diagnostics.Process.Start(ConfigurationSettings.AppSettings["Gwtz"] + Global.gstrUserID);
                    }
                    catch
                    {
                        // A failure to start the shell target is reported with a fixed message
                        // saying the browser was not found, whatever the actual cause.
                        MessageBox.Show("没有找到IE，请确定已正确安装！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelpLocal_Click(object sender, EventArgs e)
        {
            // The help document is opened with whatever program the shell associates with its
            // extension. A missing file raises an exception to the menu click.
            System.Diagnostics.Process.Start(Application.StartupPath + "\\Help\\蓝湾市建设工程设计施工图一体化审查服务平台（审查专家版）.doc");
        }

        private void 关于本次升级_Click(object sender, EventArgs e)
        {
            frmSjtz sj = new frmSjtz();
            sj.ShowDialog();
        }
        /// <summary>
        /// 清理图纸
        /// </summary>
        private void btnClean_Click(object sender, EventArgs e)
        {
            // Everything inside WjTzFolder is deleted, but the folder itself stays. This includes
            // the local edited copies that UploadTzwj looks for. Success is reported even when the
            // folder did not exist.
            DialogResult dr = MessageBox.Show("确定清理已下载的图纸吗？", "清理图纸", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.OK)
            {
                string path = Application.StartupPath + "\\WjTzFolder\\";
                if (Directory.Exists(path))
                {
                    DelectDir(path);
                }
                MessageBox.Show("清理成功！");
            }
        }
        /// <summary>
        /// 删除文件夹及其下面的文件
        /// </summary>
        /// <param name="srcPath">文件夹的物理路径</param>
        public static void DelectDir(string srcPath)
        {
            try
            {
                // Subfolders are deleted recursively and files one by one, so the folder given as
                // srcPath survives. The first failure, for example a locked or read-only file,
                // stops the loop and is rethrown.
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileinfos = dir.GetFileSystemInfos(); 
                foreach (FileSystemInfo fileinfo in fileinfos)
                {
                    if (fileinfo is DirectoryInfo)
                    {
                        DirectoryInfo subdir = new DirectoryInfo(fileinfo.FullName);
                        subdir.Delete(true); 
                    }
                    else
                    {
                        File.Delete(fileinfo.FullName); 
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void btnOpinions_Click(object sender, EventArgs e)
        {

            // The opinions dialog opens in add-only mode with empty identifiers.
            CommonScyj_Select pd = new CommonScyj_Select("", "", "onlyAddOpinions");
            pd.ShowDialog(); 
        }

        /// <summary>
        /// root is static and is set once in frmMain_Load from the registry. The installer handlers
        /// read it and never change it.
        /// </summary>
        private static string root = string.Empty;
        /// <summary>
        /// 文件
        /// </summary>
        private static DownloadFileObject dfo = new DownloadFileObject();
        /// <summary>
        /// 是否执行任务
        /// </summary>
        private static bool isBusy = false;
        /// <summary>
        /// All installer handlers follow the same pattern. If the zip is present, they run the exe,
        /// unpacking it first when it is missing. If the zip is absent, they offer to download it
        /// into root\Plugins. The zip must exist even when the exe is already there.
        /// </summary>
        private void btniSignaturePlugin_Click(object sender, EventArgs e)
        {
            if (isBusy)
            {
                MessageBox.Show("当前正在执行下载任务，请稍后再试。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (System.IO.File.Exists(root + "\\Plugins\\iWebPDF2018.zip"))
            {
                if (File.Exists(root + "\\Plugins\\iWebPDF2018.exe"))
                {
                    DataUtility.ExeProcess(root + "\\Plugins\\iWebPDF2018.exe", null);
                }
                else
                {
                    DataUtility.UnZip(root + "\\Plugins\\iWebPDF2018.zip", root + "\\Plugins", "", true);
                    DataUtility.ExeProcess(root + "\\Plugins\\iWebPDF2018.exe", null);
                }
            }
            else
            {
                DialogResult result = MessageBox.Show("未找到安装包，是否重新下载？", "签章软件下载", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    if (!Directory.Exists(root + "\\Plugins\\"))
                    {
                        Directory.CreateDirectory(root + "\\Plugins\\");
                    }
                    // The download address is built from loginUrl, so it depends on frmMain_Load
                    // having resolved the base URL.
                    dfo.SourceFile = loginUrl + @"/SGTSCPage/Common/Files/iWebPDF2018.zip";
                    dfo.AimFile = root + "\\Plugins\\iWebPDF2018.zip";

                    DownloadFile(dfo);
                    // The plugin menu is opened so the button text, which the progress handler
                    // updates, stays visible during the download.
                    mPlugins.Expanded = true;
                }
            }
        }
        /// <summary>
        /// This is the same pattern for the signing software package. FigureReview and WjtzView
        /// call it with null arguments when an Azt control is missing its component.
        /// </summary>
        private void AnyPDF_Click(object sender, EventArgs e)
        {
            if (isBusy)
            {
                MessageBox.Show("当前正在执行下载任务，请稍后再试。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (System.IO.File.Exists(root + "\\Plugins\\一签通软件.zip"))
            {
                if (File.Exists(root + "\\Plugins\\一签通软件.exe"))
                {
                    DataUtility.ExeProcess(root + "\\Plugins\\一签通软件.exe", null);
                }
                else
                {
                    DataUtility.UnZip(root + "\\Plugins\\一签通软件.zip", root + "\\Plugins", "", true);
                    DataUtility.ExeProcess(root + "\\Plugins\\一签通软件.exe", null);
                }
            }
            else
            {
                DialogResult result = MessageBox.Show("未找到安装包，是否重新下载？", "签章软件下载", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    if (!Directory.Exists(root + "\\Plugins\\"))
                    {
                        Directory.CreateDirectory(root + "\\Plugins\\");
                    }
                    dfo.SourceFile = loginUrl + @"/SGTSCPage/Common/Files/一签通软件.zip";
                    dfo.AimFile = root + "\\Plugins\\一签通软件.zip";

                    DownloadFile(dfo);
                    mPlugins.Expanded = true;
                }
            }
        }
        /// <summary>
        /// This is the same pattern for the reader installer package. Its progress and reset text
        /// go to btnAdobePlugin.
        /// </summary>
        private void btnAdobePlugin_Click(object sender, EventArgs e)
        {
            if (isBusy)
            {
                MessageBox.Show("当前正在执行下载任务，请稍后再试。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (System.IO.File.Exists(root + "\\Plugins\\readerdc_cn_ha_install.zip"))
            {
                if (File.Exists(root + "\\Plugins\\readerdc_cn_ha_install.exe"))
                {
                    DataUtility.ExeProcess(root + "\\Plugins\\readerdc_cn_ha_install.exe", null);
                }
                else
                {
                    DataUtility.UnZip(root + "\\Plugins\\readerdc_cn_ha_install.zip", root + "\\Plugins", "", true);
                    DataUtility.ExeProcess(root + "\\Plugins\\readerdc_cn_ha_install.exe", null);
                }
            }
            else
            {
                DialogResult result = MessageBox.Show("未找到安装包，是否重新下载？", "Adobe Reader下载", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    if (!Directory.Exists(root + "\\Plugins\\"))
                    {
                        Directory.CreateDirectory(root + "\\Plugins\\");
                    }
                    dfo.SourceFile = loginUrl + @"/SGTSCPage/Common/Files/readerdc_cn_ha_install.zip";
                    dfo.AimFile = root + "\\Plugins\\readerdc_cn_ha_install.zip";

                    DownloadFile(dfo);
                    mPlugins.Expanded = true;
                }
            }
        }

        /// <summary>
        /// The whole Plugins folder is deleted recursively. The isBusy guard keeps this from
        /// deleting the target of a download still in progress.
        /// </summary>
        private void btnClearPlugin_Click(object sender, EventArgs e)
        {
            if (isBusy)
            {
                MessageBox.Show("当前正在执行下载任务，请稍后再试。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (System.IO.Directory.Exists(root + "\\Plugins\\"))
            {
                System.IO.Directory.Delete(root + "\\Plugins\\", true);
            }
            MessageBox.Show("清理完成", "插件安装包清理", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// isBusy is set before the download starts and is cleared in Client_DownloadDataCompleted,
        /// or right here if starting fails. The method returns true as soon as the download has
        /// started, not when it finishes.
        /// </summary>
        private bool DownloadFile(DownloadFileObject dfo)
        {
            try
            {
                isBusy = true;
                //获取插件
                WebClient client = new WebClient();
                // The target path goes in as the user token, but the handlers read it from the
                // client's QueryString "FileName" entry set below.
                client.DownloadDataAsync(new Uri(dfo.SourceFile), dfo.AimFile);
                client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(Client_DownloadDataCompleted);
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);

                //保存保存本地位置
                NameValueCollection nvc = new NameValueCollection();
                // The collection was just created, so it is empty and the Add branch runs, storing
                // the target path as the single value under "FileName".
                if (nvc.HasKeys())
                {
                    nvc.Set("FileName", dfo.AimFile);
                }
                else
                {
                    nvc.Add("FileName", dfo.AimFile);
                }
                client.QueryString = nvc;
                return true;
            }
            catch (Exception e)
            {
                isBusy = false;
                MessageBox.Show("下载失败，可能的原因：" + e.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            //获取当前下载进度
            WebClient wc = sender as WebClient;
            // The file name is matched with IndexOf > 0, not >= 0. The stored path always starts
            // with root and "\Plugins\", so the name can never sit at index 0.
            if (wc.QueryString.GetValues("FileName")[0].IndexOf("iWebPDF2018.zip") > 0)
            {
                btniSignaturePlugin.Text = "下载中..." + e.ProgressPercentage.ToString() + "%";
            }
            else if (wc.QueryString.GetValues("FileName")[0].IndexOf("readerdc_cn_ha_install.zip") > 0)
            {
                btnAdobePlugin.Text = "下载中..." + e.ProgressPercentage.ToString() + "%";
            }
            else if (wc.QueryString.GetValues("FileName")[0].IndexOf("一签通软件.zip") > 0)
            {
                // Only the button whose package is downloading has its text replaced with the
                // percentage.
                AnyPDF.Text = "下载中..." + e.ProgressPercentage.ToString() + "%";
            }
        }

        private void Client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            //获取文件保存位置
            WebClient wc = sender as WebClient;
            // On error or cancel, nothing is written. Either way, the button text is reset and
            // isBusy is cleared below.
            if (e.Error != null || e.Cancelled)
            {
                MessageBox.Show("下载失败，可能的原因：" + (e.Error != null ? e.Error.Message : "已取消"), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                //进行文件下载保存
                byte[] outFilePath = e.Result;
                //保存前判断该目录是否存在
                FileStream outFileStream = new FileStream(wc.QueryString.GetValues("FileName")[0], System.IO.FileMode.Create);
                outFileStream.Write(outFilePath, 0, outFilePath.Length);
                outFileStream.Flush();
                outFileStream.Close();
                outFileStream.Dispose();
            }
            if (wc.QueryString.GetValues("FileName")[0].IndexOf("iWebPDF2018.zip") > 0)
            {
                btniSignaturePlugin.Text = "iWebPDF2018安装(&I)";
            }
            else if (wc.QueryString.GetValues("FileName")[0].IndexOf("readerdc_cn_ha_install.zip") > 0)
            {
                btnAdobePlugin.Text = "Adobe Reader安装(&R)";
            }
            else if (wc.QueryString.GetValues("FileName")[0].IndexOf("一签通软件.zip") > 0)
            {
                AnyPDF.Text = "一签通软件安装(&Y)";
            }
            // isBusy is cleared last, after the button text is restored, which lets the installer
            // handlers run again.
            isBusy = false;
        }

        /// <summary>
        /// 初始化webview，并检查WebView2运行时是否已安装
        /// </summary>
        /// <param name="webView2"></param>
        private async void InitializeCoreWebView2Async(Microsoft.Web.WebView2.WinForms.WebView2 webView2)
        {
            // Initialization errors are only logged. The finally block always checks for the
            // runtime, and if it is missing, launches the setup bundled under StartupPath\Plugins.
            // That is the application folder, not the root\Plugins folder the installer handlers
            // use.
            try
            { 
                await webView2.EnsureCoreWebView2Async();
            }
            catch (Exception ex)
            {
                SGTSC.Common.Log.LogUtils.Error("InitializeCoreWebView2Async(WebView2 webView2) 方法异常。" + Environment.NewLine + ex.Message);
            }
            finally
            {
                string msg;
                bool checkResult = WebView2Utils.CheckExistWebView2Runtime(webView2, out msg);
                if (!checkResult)
                {
                    MessageBox.Show(msg + Environment.NewLine + Environment.NewLine + "点击【确定】按钮后，系统开始自动安装。请保持电脑连接到互联网。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    System.Diagnostics.Process.Start(Application.StartupPath + "\\Plugins\\MicrosoftEdgeWebview2Setup.exe");
                }
            }
        }

        /// <summary>
        /// The menu item is hidden in the designer. When shown, it reports the runtime check
        /// message, or launches the bundled setup from the application folder if the runtime is
        /// absent.
        /// </summary>
        private void btnWebView2_Click(object sender, EventArgs e)
        {
            string msg; 
            bool check = WebView2Utils.CheckExistWebView2Runtime(webView2, out msg);
            if (check)
            {
                MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(msg + System.Environment.NewLine + System.Environment.NewLine + "点击【确定】按钮后，系统开始自动安装。请保持电脑连接到互联网。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                System.Diagnostics.Process.Start(Application.StartupPath + "\\Plugins\\MicrosoftEdgeWebview2Setup.exe");
            }
        }
        /// <summary>
        /// 【BIM图审平台】BIM图纸审查
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <param name="sclc"></param>
        /// <param name="sczy_com"></param>
        /// <param name="scjlbID"></param>
        public void FigureReview_BIM(string dtgcId, int sclc, string sczy_com, string scjlbID)
        {
            // One fixed designer tab and its browser are reused for every BIM review. Each call
            // navigates them to the edit page for the given unit and round. The local loginUrl
            // hides the field and is resolved again on each call. Any failure, such as the unit
            // lookup returning no rows, is swallowed, and the tab is left unchanged.
            try
            {
                webBrowserBIMTzxx.ObjectForScripting = this;
                string StrSevUrl = ConfigurationSettings.AppSettings["LocalOrServer"];
                string loginUrl = string.Empty;

                if (StrSevUrl == "1")
                {
                    loginUrl = WebDAL.GetUrl(UrlType.SeverUrl.ToString()).ResultObject;
                }
                else
                {
                    loginUrl = System.Configuration.ConfigurationSettings.AppSettings["LocalUrl"];
                }
                string sclc1 = string.Empty;
                // Round 0 is labelled "一审" and any other round "复审第n轮". For example, sclc 2 gives
                // "复审第2轮".
                if (sclc == 0)
                {
                    sclc1 = "一审";
                }
                else
                {
                    sclc1 = "复审第" + sclc.ToString() + "轮";
                }
                //获取单体及轮次信息
                DataTable dt = WebDAL.ReadDtgcxxByDtgcID(dtgcId).ResultObject;
                // Only the first row of the unit lookup is used, for the project category passed
                // to the page and for the tab title.
                string gclb = dt.Rows[0]["gclb_com"].ToString();
                string dtgcmc = dt.Rows[0]["dtgcmc"].ToString();
                webBrowserBIMTzxx.Navigate(loginUrl + "/SGTSCPage/EntranceSczj/CheckFile_Edit.aspx?dtgcId=" + dtgcId + "&gclb_com=" + gclb + "&sclc=" + sclc.ToString() + "&sczy_com=" + sczy_com);

                tabItemBIMView.Visible = true;
                tabItemBIMView.Text = "[" + dtgcmc + "]" + sclc1;
                // The tab is made visible before it is selected, because hidden tabs, such as this
                // one in the designer, cannot be shown.
                tabControl1.SelectedTab = tabControl1.Tabs[tabControl1.Tabs.IndexOf(tabItemBIMView)];
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 【BIM图审平台】BIM图纸查看
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <param name="sclc"></param>
        /// <param name="sczy_com"></param>
        public void WjtzView_BIM(string dtgcId, int sclc, string sczy_com)
        {
            // This works like FigureReview_BIM but loads the view page into the same shared tab,
            // so it replaces any review page open there. The tab title is fixed instead of
            // round-based.
            try
            {
                webBrowserBIMTzxx.ObjectForScripting = this;
                string StrSevUrl = ConfigurationSettings.AppSettings["LocalOrServer"];
                string loginUrl = string.Empty;

                if (StrSevUrl == "1")
                {
                    loginUrl = WebDAL.GetUrl(UrlType.SeverUrl.ToString()).ResultObject;
                }
                else
                {
                    loginUrl = System.Configuration.ConfigurationSettings.AppSettings["LocalUrl"];
                }
                //获取单体及轮次信息
                DataTable dt = WebDAL.ReadDtgcxxByDtgcID(dtgcId).ResultObject;
                string gclb = dt.Rows[0]["gclb_com"].ToString();
                string dtgcmc = dt.Rows[0]["dtgcmc"].ToString();
                webBrowserBIMTzxx.Navigate(loginUrl + "/SGTSCPage/EntranceSczj/CheckFile_View.aspx?dtgcId=" + dtgcId + "&gclb_com=" + gclb + "&sclc=" + sclc.ToString() + "&sczy_com=" + sczy_com);

                tabItemBIMView.Visible = true;
                tabItemBIMView.Text = "[" + dtgcmc + "]BIM图纸信息查看";
                tabControl1.SelectedTab = tabControl1.Tabs[tabControl1.Tabs.IndexOf(tabItemBIMView)];
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 【BIM图审平台】BIM模型
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcId"></param>
        /// <param name="sclc"></param>
        /// <param name="njmsczy"></param>
        /// <param name="tzxxId">待查看图纸ID（发布批准时传）</param>
        /// <param name="operate">read write</param>
        public void CheckBIM(string xmid, string dtgcId, string sclc, string njmsczy, string tzxxId, string operate)
        {
            // Only the exact string "write" requests the write scope. Every other value, including
            // null, gets the read scope.
            string ty = string.Empty;
            if (operate == "write")
            {
                ty = "ViewModel.写";
            }
            else
            {
                ty = "ViewModel.读";
            }
            string jwtToken = Common.SetJwtToken(ty);

            // The millisecond timestamp at the end makes every generated address distinct. The IDs
            // and token are appended as they are, without encoding.
            string url = ConfigurationSettings.AppSettings["BIMView_Path"] + "?digitProjectId=" + xmid + "&digitRound=" + sclc + "&digitBuildingId=" + dtgcId + "&domain=" + njmsczy + "&digitToken=" + jwtToken + "&platformType=JIANG_BEI_TU_SHEN&date=" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");


            // The address is handed to an external browser, not to the embedded one.
            OpenBrowserUrl(url);

        }
        /// <summary>
        /// 用谷歌浏览器打开
        /// </summary>
        /// <param name="url"></param>
        public void OpenBrowserUrl(string url)
        {
            // Two App Paths keys are checked in order. For each one, HKLM is tried before HKCU,
            // and the first key found supplies the browser executable in its default value.
            try
            {
                RegistryKey rk = null;
                string[] paths = {@"SOFTWARE\Microsoft\windows\CurrentVersion\App Paths\chrome.exe",
                          @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\360se6.exe"};
                foreach (string path in paths)
                {
                    rk = Registry.LocalMachine.OpenSubKey(path);
                    if (rk != null)
                        break;
                    rk = Registry.CurrentUser.OpenSubKey(path);
                    if (rk != null)
                        break;
                }
                // The address is passed as one quoted argument, with any inner double quote turned
                // into %22. For example, a"b becomes "a%22b".
                string argument = "\"" + (url ?? string.Empty).Replace("\"", "%22") + "\"";
                if (rk != null)
                    Process.Start(rk.GetValue("").ToString(), argument);//path中是流览器路径       
                else
                {
                    //如果在注册表中没能找到应用程序路径，则调用默认浏览器  
                    RegistryKey key = Registry.ClassesRoot.OpenSubKey("http\\shell\\open\\command\\");
                    // Without an App Paths entry, the registered http open command is used, with
                    // its last 8 characters cut off before starting it. Any failure in this lookup
                    // or in starting the process goes to the catch.
                    string getDefault = key.GetValue("").ToString();
                    int stringlength = getDefault.Length - 8; //减去参数部分  
                    Process.Start(getDefault.Substring(0, stringlength), argument);
                }
            }
            catch
            {
                // Every exception in this method, not only a missing browser, ends with this
                // install prompt.
                MessageBox.Show("请先安装谷歌游览器，才能查看BIM模型！");
            }
        }

        /// <summary>
        /// Only the designer's component container is disposed here. Disposal of the child controls
        /// is left to the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu bar, the status bar and the tab control with three designer tabs: the
        /// workbench browser, which is first and visible, the hidden BIM view browser and the
        /// hidden file management panel. It also wires the Load and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.dockContainerItem1 = new DevComponents.DotNetBar.DockContainerItem();
            this.bar2 = new DevComponents.DotNetBar.Bar();
            this.lblUserTips = new DevComponents.DotNetBar.LabelItem();
            this.dotNetBarManager1 = new DevComponents.DotNetBar.DotNetBarManager(this.components);
            this.dockSite4 = new DevComponents.DotNetBar.DockSite();
            this.dockSite1 = new DevComponents.DotNetBar.DockSite();
            this.dockSite2 = new DevComponents.DotNetBar.DockSite();
            this.dockSite8 = new DevComponents.DotNetBar.DockSite();
            this.dockSite5 = new DevComponents.DotNetBar.DockSite();
            this.dockSite6 = new DevComponents.DotNetBar.DockSite();
            this.dockSite7 = new DevComponents.DotNetBar.DockSite();
            this.bar3 = new DevComponents.DotNetBar.Bar();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.btnOpinions = new DevComponents.DotNetBar.ButtonItem();
            this.mHelp = new DevComponents.DotNetBar.ButtonItem();
            this.btnHelpLocal = new DevComponents.DotNetBar.ButtonItem();
            this.mAboutUs = new DevComponents.DotNetBar.ButtonItem();
            this.关于本次升级 = new DevComponents.DotNetBar.ButtonItem();
            this.mSystemManage = new DevComponents.DotNetBar.ButtonItem();
            this.btnModifyPWD = new DevComponents.DotNetBar.ButtonItem();
            this.btnClean = new DevComponents.DotNetBar.ButtonItem();
            this.btnExit = new DevComponents.DotNetBar.ButtonItem();
            this.mPlugins = new DevComponents.DotNetBar.ButtonItem();
            this.AnyPDF = new DevComponents.DotNetBar.ButtonItem();
            this.btnAdobePlugin = new DevComponents.DotNetBar.ButtonItem();
            this.btniSignaturePlugin = new DevComponents.DotNetBar.ButtonItem();
            this.btnClearPlugin = new DevComponents.DotNetBar.ButtonItem();
            this.btnWebView2 = new DevComponents.DotNetBar.ButtonItem();
            this.dockSite3 = new DevComponents.DotNetBar.DockSite();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabControl1 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanelBIMView = new DevComponents.DotNetBar.TabControlPanel();
            this.webBrowserBIMTzxx = new System.Windows.Forms.WebBrowser();
            this.tabItemBIMView = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
            this.tabControlPanelMain = new DevComponents.DotNetBar.TabControlPanel();
            this.tabItemMain = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
            this.webBrowserMain = new System.Windows.Forms.WebBrowser();
            this.tabItemWorkTable = new DevComponents.DotNetBar.TabItem(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).BeginInit();
            this.dockSite7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar3)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabControlPanelBIMView.SuspendLayout();
            this.tabControlPanel2.SuspendLayout();
            this.tabControlPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockContainerItem1
            // 
            this.dockContainerItem1.Name = "dockContainerItem1";
            this.dockContainerItem1.Text = "dockContainerItem1";
            // 
            // bar2
            // 
            this.bar2.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            this.bar2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.lblUserTips});
            this.bar2.Location = new System.Drawing.Point(0, 827);
            this.bar2.Margin = new System.Windows.Forms.Padding(4);
            this.bar2.Name = "bar2";
            this.bar2.PaddingTop = 5;
            this.bar2.Size = new System.Drawing.Size(1188, 33);
            this.bar2.Stretch = true;
            this.bar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar2.TabIndex = 2;
            this.bar2.TabStop = false;
            this.bar2.Text = "bar2";
            // 
            // lblUserTips
            // 
            this.lblUserTips.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.lblUserTips.Name = "lblUserTips";
            this.lblUserTips.PaddingLeft = 10;
            this.lblUserTips.Text = "欢迎您";
            // 
            // dotNetBarManager1
            // 
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.F1);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlC);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlA);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlV);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlX);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlZ);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlY);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Del);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Ins);
            this.dotNetBarManager1.BottomDockSite = this.dockSite4;
            this.dotNetBarManager1.DefinitionName = "";
            this.dotNetBarManager1.EnableFullSizeDock = false;
            this.dotNetBarManager1.LeftDockSite = this.dockSite1;
            this.dotNetBarManager1.ParentForm = this;
            this.dotNetBarManager1.RightDockSite = this.dockSite2;
            this.dotNetBarManager1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.dotNetBarManager1.ToolbarBottomDockSite = this.dockSite8;
            this.dotNetBarManager1.ToolbarLeftDockSite = this.dockSite5;
            this.dotNetBarManager1.ToolbarRightDockSite = this.dockSite6;
            this.dotNetBarManager1.ToolbarTopDockSite = this.dockSite7;
            this.dotNetBarManager1.TopDockSite = this.dockSite3;
            // 
            // dockSite4
            // 
            this.dockSite4.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite4.Location = new System.Drawing.Point(0, 860);
            this.dockSite4.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite4.Name = "dockSite4";
            this.dockSite4.Size = new System.Drawing.Size(1188, 0);
            this.dockSite4.TabIndex = 6;
            this.dockSite4.TabStop = false;
            // 
            // dockSite1
            // 
            this.dockSite1.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite1.Location = new System.Drawing.Point(0, 35);
            this.dockSite1.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite1.Name = "dockSite1";
            this.dockSite1.Size = new System.Drawing.Size(0, 792);
            this.dockSite1.TabIndex = 3;
            this.dockSite1.TabStop = false;
            // 
            // dockSite2
            // 
            this.dockSite2.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite2.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite2.Location = new System.Drawing.Point(1188, 35);
            this.dockSite2.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite2.Name = "dockSite2";
            this.dockSite2.Size = new System.Drawing.Size(0, 792);
            this.dockSite2.TabIndex = 4;
            this.dockSite2.TabStop = false;
            // 
            // dockSite8
            // 
            this.dockSite8.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite8.Location = new System.Drawing.Point(0, 860);
            this.dockSite8.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite8.Name = "dockSite8";
            this.dockSite8.Size = new System.Drawing.Size(1188, 0);
            this.dockSite8.TabIndex = 10;
            this.dockSite8.TabStop = false;
            // 
            // dockSite5
            // 
            this.dockSite5.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite5.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite5.Location = new System.Drawing.Point(0, 35);
            this.dockSite5.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite5.Name = "dockSite5";
            this.dockSite5.Size = new System.Drawing.Size(0, 825);
            this.dockSite5.TabIndex = 7;
            this.dockSite5.TabStop = false;
            // 
            // dockSite6
            // 
            this.dockSite6.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite6.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite6.Location = new System.Drawing.Point(1188, 35);
            this.dockSite6.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite6.Name = "dockSite6";
            this.dockSite6.Size = new System.Drawing.Size(0, 825);
            this.dockSite6.TabIndex = 8;
            this.dockSite6.TabStop = false;
            // 
            // dockSite7
            // 
            this.dockSite7.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite7.Controls.Add(this.bar3);
            this.dockSite7.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite7.Location = new System.Drawing.Point(0, 0);
            this.dockSite7.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite7.Name = "dockSite7";
            this.dockSite7.Size = new System.Drawing.Size(1188, 35);
            this.dockSite7.TabIndex = 9;
            this.dockSite7.TabStop = false;
            // 
            // bar3
            // 
            this.bar3.AccessibleDescription = "DotNetBar Bar (bar3)";
            this.bar3.AccessibleName = "DotNetBar Bar";
            this.bar3.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
            this.bar3.DockSide = DevComponents.DotNetBar.eDockSide.Top;
            this.bar3.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem1,
            this.mHelp,
            this.mSystemManage,
            this.mPlugins});
            this.bar3.Location = new System.Drawing.Point(0, 0);
            this.bar3.Margin = new System.Windows.Forms.Padding(4);
            this.bar3.MenuBar = true;
            this.bar3.Name = "bar3";
            this.bar3.Size = new System.Drawing.Size(1188, 34);
            this.bar3.Stretch = true;
            this.bar3.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar3.TabIndex = 0;
            this.bar3.TabStop = false;
            this.bar3.Text = "bar3";
            // 
            // buttonItem1
            // 
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnOpinions});
            this.buttonItem1.Text = "常用功能";
            // 
            // btnOpinions
            // 
            this.btnOpinions.ImagePaddingHorizontal = 8;
            this.btnOpinions.Name = "btnOpinions";
            this.btnOpinions.Text = "专家意见库";
            this.btnOpinions.Click += new System.EventHandler(this.btnOpinions_Click);
            // 
            // mHelp
            // 
            this.mHelp.ImagePaddingHorizontal = 8;
            this.mHelp.Name = "mHelp";
            this.mHelp.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnHelpLocal,
            this.mAboutUs,
            this.关于本次升级});
            this.mHelp.Text = "系统帮助(&H)";
            // 
            // btnHelpLocal
            // 
            this.btnHelpLocal.ImagePaddingHorizontal = 8;
            this.btnHelpLocal.Name = "btnHelpLocal";
            this.btnHelpLocal.Text = "本地帮助(&H)";
            this.btnHelpLocal.Click += new System.EventHandler(this.btnHelpLocal_Click);
            // 
            // mAboutUs
            // 
            this.mAboutUs.ImagePaddingHorizontal = 8;
            this.mAboutUs.Name = "mAboutUs";
            this.mAboutUs.Text = "关于本软件(&A)";
            this.mAboutUs.Click += new System.EventHandler(this.mAboutUs_Click);
            // 
            // 关于本次升级
            // 
            this.关于本次升级.ImagePaddingHorizontal = 8;
            this.关于本次升级.Name = "关于本次升级";
            this.关于本次升级.Text = "关于本次升级(&L)";
            this.关于本次升级.Click += new System.EventHandler(this.关于本次升级_Click);
            // 
            // mSystemManage
            // 
            this.mSystemManage.ImagePaddingHorizontal = 8;
            this.mSystemManage.Name = "mSystemManage";
            this.mSystemManage.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnModifyPWD,
            this.btnClean,
            this.btnExit});
            this.mSystemManage.Text = "设置(&S)";
            // 
            // btnModifyPWD
            // 
            this.btnModifyPWD.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnModifyPWD.ImagePaddingHorizontal = 8;
            this.btnModifyPWD.Name = "btnModifyPWD";
            this.btnModifyPWD.Text = "修改密码(&W)";
            this.btnModifyPWD.Click += new System.EventHandler(this.btnModifyPWD_Click);
            // 
            // btnClean
            // 
            this.btnClean.ImagePaddingHorizontal = 8;
            this.btnClean.Name = "btnClean";
            this.btnClean.Text = "一键清理(&C)";
            this.btnClean.Click += new System.EventHandler(this.btnClean_Click);
            // 
            // btnExit
            // 
            this.btnExit.ImagePaddingHorizontal = 8;
            this.btnExit.Name = "btnExit";
            this.btnExit.Text = "退出系统(&U)";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // mPlugins
            // 
            this.mPlugins.ImagePaddingHorizontal = 8;
            this.mPlugins.Name = "mPlugins";
            this.mPlugins.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.AnyPDF,
            this.btnAdobePlugin,
            this.btniSignaturePlugin,
            this.btnClearPlugin,
            this.btnWebView2});
            this.mPlugins.Text = "插件管理(&P)";
            // 
            // AnyPDF
            // 
            this.AnyPDF.ImagePaddingHorizontal = 8;
            this.AnyPDF.Name = "AnyPDF";
            this.AnyPDF.Text = "一签通软件安装(&Y)";
            this.AnyPDF.Click += new System.EventHandler(this.AnyPDF_Click);
            // 
            // btnAdobePlugin
            // 
            this.btnAdobePlugin.ImagePaddingHorizontal = 8;
            this.btnAdobePlugin.Name = "btnAdobePlugin";
            this.btnAdobePlugin.Tag = "Adobe Reader";
            this.btnAdobePlugin.Text = "Adobe Reader安装(&R)";
            this.btnAdobePlugin.Click += new System.EventHandler(this.btnAdobePlugin_Click);
            // 
            // btniSignaturePlugin
            // 
            this.btniSignaturePlugin.ImagePaddingHorizontal = 8;
            this.btniSignaturePlugin.Name = "btniSignaturePlugin";
            this.btniSignaturePlugin.Tag = "iWebPDF2018";
            this.btniSignaturePlugin.Text = "iWebPDF2018软件安装(&I)";
            this.btniSignaturePlugin.Click += new System.EventHandler(this.btniSignaturePlugin_Click);
            // 
            // btnClearPlugin
            // 
            this.btnClearPlugin.ImagePaddingHorizontal = 8;
            this.btnClearPlugin.Name = "btnClearPlugin";
            this.btnClearPlugin.Text = "安装包清理(&C)";
            this.btnClearPlugin.Click += new System.EventHandler(this.btnClearPlugin_Click);
            // 
            // btnWebView2
            // 
            this.btnWebView2.ImagePaddingHorizontal = 8;
            this.btnWebView2.Name = "btnWebView2";
            this.btnWebView2.Text = "WebView2运行时软件";
            this.btnWebView2.Visible = false;
            this.btnWebView2.Click += new System.EventHandler(this.btnWebView2_Click);
            // 
            // dockSite3
            // 
            this.dockSite3.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite3.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite3.Location = new System.Drawing.Point(0, 35);
            this.dockSite3.Margin = new System.Windows.Forms.Padding(4);
            this.dockSite3.Name = "dockSite3";
            this.dockSite3.Size = new System.Drawing.Size(1188, 0);
            this.dockSite3.TabIndex = 5;
            this.dockSite3.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 35);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1188, 792);
            this.panel2.TabIndex = 17;
            // 
            // tabControl1
            // 
            this.tabControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.tabControl1.CanReorderTabs = true;
            this.tabControl1.Controls.Add(this.tabControlPanel1);
            this.tabControl1.Controls.Add(this.tabControlPanelBIMView);
            this.tabControl1.Controls.Add(this.tabControlPanel2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(8, 4, 8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.tabControl1.SelectedTabIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1188, 792);
            this.tabControl1.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.tabControl1.TabIndex = 16;
            this.tabControl1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl1.Tabs.Add(this.tabItemWorkTable);
            this.tabControl1.Tabs.Add(this.tabItemBIMView);
            this.tabControl1.Tabs.Add(this.tabItemMain);
            this.tabControl1.Text = "图纸文件管理";
            // 
            // tabControlPanelBIMView
            // 
            this.tabControlPanelBIMView.Controls.Add(this.webBrowserBIMTzxx);
            this.tabControlPanelBIMView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanelBIMView.Location = new System.Drawing.Point(0, 32);
            this.tabControlPanelBIMView.Margin = new System.Windows.Forms.Padding(4);
            this.tabControlPanelBIMView.Name = "tabControlPanelBIMView";
            this.tabControlPanelBIMView.Padding = new System.Windows.Forms.Padding(2);
            this.tabControlPanelBIMView.Size = new System.Drawing.Size(1188, 760);
            this.tabControlPanelBIMView.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
            this.tabControlPanelBIMView.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
            this.tabControlPanelBIMView.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanelBIMView.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.tabControlPanelBIMView.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanelBIMView.Style.GradientAngle = 90;
            this.tabControlPanelBIMView.TabIndex = 3;
            this.tabControlPanelBIMView.TabItem = this.tabItemBIMView;
            // 
            // webBrowserBIMTzxx
            // 
            this.webBrowserBIMTzxx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserBIMTzxx.Location = new System.Drawing.Point(2, 2);
            this.webBrowserBIMTzxx.Margin = new System.Windows.Forms.Padding(4);
            this.webBrowserBIMTzxx.MinimumSize = new System.Drawing.Size(30, 30);
            this.webBrowserBIMTzxx.Name = "webBrowserBIMTzxx";
            this.webBrowserBIMTzxx.Size = new System.Drawing.Size(1184, 756);
            this.webBrowserBIMTzxx.TabIndex = 3;
            // 
            // tabItemBIMView
            // 
            this.tabItemBIMView.AttachedControl = this.tabControlPanelBIMView;
            this.tabItemBIMView.Name = "tabItemBIMView";
            this.tabItemBIMView.Text = "图纸信息";
            this.tabItemBIMView.Visible = false;
            this.tabItemBIMView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabItemBIMView_MouseUp);
            // 
            // tabControlPanel2
            // 
            this.tabControlPanel2.Controls.Add(this.tabControlPanelMain);
            this.tabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel2.Location = new System.Drawing.Point(0, 32);
            this.tabControlPanel2.Margin = new System.Windows.Forms.Padding(4);
            this.tabControlPanel2.Name = "tabControlPanel2";
            this.tabControlPanel2.Padding = new System.Windows.Forms.Padding(2);
            this.tabControlPanel2.Size = new System.Drawing.Size(1188, 760);
            this.tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
            this.tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
            this.tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.tabControlPanel2.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel2.Style.GradientAngle = 90;
            this.tabControlPanel2.TabIndex = 2;
            this.tabControlPanel2.TabItem = this.tabItemMain;
            // 
            // tabControlPanelMain
            // 
            this.tabControlPanelMain.AutoScroll = true;
            this.tabControlPanelMain.AutoSize = true;
            this.tabControlPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanelMain.Location = new System.Drawing.Point(2, 2);
            this.tabControlPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tabControlPanelMain.Name = "tabControlPanelMain";
            this.tabControlPanelMain.Padding = new System.Windows.Forms.Padding(2);
            this.tabControlPanelMain.Size = new System.Drawing.Size(1184, 756);
            this.tabControlPanelMain.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.tabControlPanelMain.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.tabControlPanelMain.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanelMain.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.tabControlPanelMain.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanelMain.Style.GradientAngle = 90;
            this.tabControlPanelMain.TabIndex = 4;
            // 
            // tabItemMain
            // 
            this.tabItemMain.AttachedControl = this.tabControlPanel2;
            this.tabItemMain.Name = "tabItemMain";
            this.tabItemMain.Text = "图纸文件管理";
            this.tabItemMain.Visible = false;
            this.tabItemMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabItemMain_MouseUp);
            // 
            // tabControlPanel1
            // 
            this.tabControlPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.tabControlPanel1.Controls.Add(this.webBrowserMain);
            this.tabControlPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel1.Location = new System.Drawing.Point(0, 32);
            this.tabControlPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tabControlPanel1.Name = "tabControlPanel1";
            this.tabControlPanel1.Padding = new System.Windows.Forms.Padding(2);
            this.tabControlPanel1.Size = new System.Drawing.Size(1188, 760);
            this.tabControlPanel1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
            this.tabControlPanel1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
            this.tabControlPanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.tabControlPanel1.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel1.Style.GradientAngle = 90;
            this.tabControlPanel1.TabIndex = 1;
            this.tabControlPanel1.TabItem = this.tabItemWorkTable;
            // 
            // webBrowserMain
            // 
            this.webBrowserMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserMain.Location = new System.Drawing.Point(2, 2);
            this.webBrowserMain.Margin = new System.Windows.Forms.Padding(4);
            this.webBrowserMain.MinimumSize = new System.Drawing.Size(30, 30);
            this.webBrowserMain.Name = "webBrowserMain";
            this.webBrowserMain.Size = new System.Drawing.Size(1184, 756);
            this.webBrowserMain.TabIndex = 1;
            // 
            // tabItemWorkTable
            // 
            this.tabItemWorkTable.AttachedControl = this.tabControlPanel1;
            this.tabItemWorkTable.Name = "tabItemWorkTable";
            this.tabItemWorkTable.Text = "我的工作台";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1188, 860);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.dockSite2);
            this.Controls.Add(this.dockSite1);
            this.Controls.Add(this.bar2);
            this.Controls.Add(this.dockSite3);
            this.Controls.Add(this.dockSite4);
            this.Controls.Add(this.dockSite5);
            this.Controls.Add(this.dockSite6);
            this.Controls.Add(this.dockSite7);
            this.Controls.Add(this.dockSite8);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "蓝湾市建设工程设计施工图一体化审查服务平台（审查专家版）";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).EndInit();
            this.dockSite7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar3)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanelBIMView.ResumeLayout(false);
            this.tabControlPanel2.ResumeLayout(false);
            this.tabControlPanel2.PerformLayout();
            this.tabControlPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This container owns the designer components, such as the bar manager and tab items, and
        /// Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.DotNetBarManager dotNetBarManager1;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem1;
        private DevComponents.DotNetBar.Bar bar2;
        private DevComponents.DotNetBar.DockSite dockSite1;
        private DevComponents.DotNetBar.DockSite dockSite2;
        private DevComponents.DotNetBar.DockSite dockSite3;
        private DevComponents.DotNetBar.DockSite dockSite4;
        private DevComponents.DotNetBar.DockSite dockSite5;
        private DevComponents.DotNetBar.DockSite dockSite6;
        private DevComponents.DotNetBar.DockSite dockSite7;
        private DevComponents.DotNetBar.DockSite dockSite8;
        private DevComponents.DotNetBar.Bar bar3;
        private DevComponents.DotNetBar.ButtonItem mSystemManage;
        private DevComponents.DotNetBar.ButtonItem mHelp;
        private DevComponents.DotNetBar.ButtonItem mAboutUs;
        private DevComponents.DotNetBar.LabelItem lblUserTips;
        private System.Windows.Forms.Panel panel2;
        private DevComponents.DotNetBar.ButtonItem btnModifyPWD;
        /// <summary>
        /// This control hosts the three designer tabs and every tab created at run time. Its tab
        /// count, including hidden tabs, is checked against MaxTabItemCount.
        /// </summary>
        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        private DevComponents.DotNetBar.TabItem tabItemWorkTable;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel2;
        private DevComponents.DotNetBar.TabItem tabItemMain;
        /// <summary>
        /// This browser hosts the workbench. Its page calls back into this form through
        /// ObjectForScripting.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowserMain;
        /// <summary>
        /// Both tabMenu1_Click and CloseTab empty this panel, so anything placed in it is
        /// temporary.
        /// </summary>
        private DevComponents.DotNetBar.TabControlPanel tabControlPanelMain;
        private DevComponents.DotNetBar.ButtonItem btnExit;
        private DevComponents.DotNetBar.ButtonItem btnHelpLocal;
        private DevComponents.DotNetBar.ButtonItem 关于本次升级;
        private DevComponents.DotNetBar.ButtonItem btnClean;
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private DevComponents.DotNetBar.ButtonItem btnOpinions;
        private DevComponents.DotNetBar.ButtonItem mPlugins;
        /// <summary>
        /// The download progress handler replaces this button's text with a percentage, and the
        /// completion handler restores it.
        /// </summary>
        private DevComponents.DotNetBar.ButtonItem btniSignaturePlugin;
        private DevComponents.DotNetBar.ButtonItem btnAdobePlugin;
        private DevComponents.DotNetBar.ButtonItem AnyPDF;
        private DevComponents.DotNetBar.ButtonItem btnClearPlugin;
        private DevComponents.DotNetBar.ButtonItem btnWebView2;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanelBIMView;
        private DevComponents.DotNetBar.TabItem tabItemBIMView;
        /// <summary>
        /// FigureReview_BIM and WjtzView_BIM share this browser, so each navigation replaces the
        /// page it showed before.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowserBIMTzxx;
    }
}
