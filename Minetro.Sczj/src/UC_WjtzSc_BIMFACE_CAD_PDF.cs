/*
 * Hosts a PDF ActiveX viewer and a closable tab strip of WebView2 drawing views, next to a drawing
 * tree, review-opinion grids and a building-info form. The data constructor starts a
 * BackgroundWorker that reads the building record and the reviewer role from the web service on a
 * worker thread. Every control step (viewer setup, LoadTree, combo binding, SetPanelValue) is sent
 * back to the UI thread through uiContext. A modal FrmProcess blocks the constructor until
 * RunWorkerCompleted closes it. BackgroundWorker_DoWork opens tzPath in the viewer, and
 * GetOpinions fills the floating opinion panel from stored values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Bigdesk8;
using Microsoft.Web.WebView2.WinForms;
using SGTSC.Common;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF : UserControl
    {
        #region 字段
        /// <summary>
        /// Building record from ReadDtgcxxByDtgcID; only row 0 is read, and the whole table is
        /// handed to SetPanelValue.
        /// </summary>
        private DataTable dtDtgcxx;
        private string _xmid;
        private string _dtgcId;
        /// <summary>
        /// Filled by Utilities.ToInt32 from the string that the constructor built with
        /// sclc_com.ToString().
        /// </summary>
        private int _sclc_com;
        private string _sczy_com;
        private string _scjlbID;
        /// <summary>
        /// Value returned by GetScrsf, replaced with "0" when the last constructor argument is "1".
        /// </summary>
        private string _scrsf;
        public string _xmmc;
        public string _dtgcmc;
        private string _gclb_com;
        private string _gczlb_com;
        /// <summary>
        /// Read as "id|round": BackgroundWorker_DoWork splits on '|' and reads parts 0 and 1, so it
        /// needs at least one '|'.
        /// </summary>
        public string tzIdAndSclc;
        public string tzUrl;
        public string tzName;
        public string _kcxmid;
        /// <summary>
        /// True only when the last constructor argument is exactly "1".
        /// </summary>
        public bool sfhzr = false;
        public string hfName;

        /// <summary>
        /// Local path passed to axAnyPDFActiveX1.OpenFile in BackgroundWorker_DoWork.
        /// </summary>
        public string tzPath;
        public string tzServerName;
        /// <summary>
        /// Both URLs are set in BackgroundWorker_DoWork_UC_WjtzSc from WebDAL.GetUrl results.
        /// </summary>
        public string tzUploadUrl;
        public string tzSignedUrl;
        public bool tzHasAnnot = false;
        #endregion
        /// <summary>
        /// 批注ID
        /// </summary>
        private string activeAnnotGuid;
        private WebServiceDAL WebDAL = new WebServiceDAL();
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private Minetro.Sczj.SgtscWebService.SgtscWebService service = new Minetro.Sczj.SgtscWebService.SgtscWebService();
        private FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        private System.Threading.SynchronizationContext uiContext;
        private DataTable dt_tzlb;
        private DataTable dt_tzxx_kc;
        private DataTable dt_tzxx_sj;
        private FrmSCYJ _frmSCYJ = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 记录当前打开的所有图纸
        /// </summary>
        private Dictionary<string, WebView2> dicTzAndWebBrowsers;

        DataTable dtBIMTZCompareInfo = null;

        private const int Band = 5;
        private const int MinWidth = 10;
        private const int MinHeight = 10;
        private EnumMousePointPosition m_MousePointPosition;
        private Point p;
        private Point p1;

        /// <summary>
        /// 初始化，不加载记录
        /// </summary>
        public UC_WjtzSc_BIMFACE_CAD_PDF()
        {
            // Builds the controls only; uiContext and dicTzAndWebBrowsers stay null and no record
            // is loaded.
            InitializeComponent();
        }

        /// <summary>
        /// 加载记录
        /// </summary>
        /// <param name="dtgcId">单体工程ID</param>
        /// <param name="sclc_com">审查轮次</param>
        /// <param name="sczy_com">审查专业</param>
        /// <param name="scjlbID">该用户的随机ID</param>
        /// <param name="strsfhzr"></param>
        public UC_WjtzSc_BIMFACE_CAD_PDF(string dtgcId, int sclc_com, string sczy_com, string scjlbID, string strsfhzr)
        {
            InitializeComponent();
            // The settings match the designer values; the Clear drops the two design-time tabs so
            // the strip starts empty.
            tabControl_BIMFACE.CloseButtonOnTabsVisible = true;//选项卡右侧是否有关闭按钮
            tabControl_BIMFACE.CloseButtonPosition = eTabCloseButtonPosition.Right;//选项卡上关闭按钮的位置
            tabControl_BIMFACE.Tabs.Clear();
            //绑定右侧打开的选项卡关闭事件
            tabControl_BIMFACE.TabItemClose += new DevComponents.DotNetBar.TabStrip.UserActionEventHandler(tabControl_BIMFACE_TabItemClose);

            // Order matters: DoWork reads index 0 as the building id, 1 as the round, 2 as the
            // specialty, 3 as the record id and 4 as the flag.
            string[] parameters = new string[] { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };

            // Created before the worker starts, so the tab-close handler always finds a
            // dictionary.
            dicTzAndWebBrowsers = new Dictionary<string, WebView2>();

            BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork_UC_WjtzSc);
            backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);
            // A newly created worker is never busy, so this block always runs.
            if (!backgroundWorker.IsBusy)
            {
                // Must be captured before RunWorkerAsync, because DoWork calls uiContext.Send at
                // once; on the UI thread this is the WinForms context.
                uiContext = System.Threading.SynchronizationContext.Current;
                backgroundWorker.RunWorkerAsync(parameters);
                // ShowDialog blocks the constructor until the completed handler closes this form.
                frmProcess = new FrmProcess(backgroundWorker, true);
                DialogResult result = frmProcess.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                }
            }
        }

        private void tabControl_BIMFACE_TabItemClose(object sender, TabStripActionEventArgs e)
        {
            // Acts on the currently selected tab, keyed by its Name; a tab with no dictionary
            // entry is still removed.
            if (dicTzAndWebBrowsers.ContainsKey(tabControl_BIMFACE.SelectedTab.Name))
            {
                dicTzAndWebBrowsers.Remove(tabControl_BIMFACE.SelectedTab.Name);
            }
            tabControl_BIMFACE.Tabs.Remove(tabControl_BIMFACE.SelectedTab);
        }

        /// <summary>
        /// 程序第一步要处理的事情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {
            string[] parameters = (string[])e.Argument;

            _dtgcId = parameters[0];

            _sclc_com = Utilities.ToInt32(parameters[1]);

            _sczy_com = parameters[2];

            _scjlbID = parameters[3];

            // Runs on the worker thread; ResultObject is taken directly from each call.
            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;

            // At least one row is required; an empty table throws here, and the error reaches
            // RunWorkerCompleted as e.Error.
            dtDtgcxx = WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            _xmid = dtDtgcxx.Rows[0]["xmid"].ToString();
            _xmmc = dtDtgcxx.Rows[0]["xmmc"].ToString();
            _dtgcmc = dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            _gclb_com = dtDtgcxx.Rows[0]["gclb_com"].ToString();
            _gczlb_com = dtDtgcxx.Rows[0]["gczlb_com"].ToString();
            // The lookup uses the logged-in user's id and type from Global.
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;

            // The flag overrides the GetScrsf result: with "1" the role becomes "0" whatever the
            // service returned.
            if (parameters[4] == "1")
            {
                sfhzr = true;
                _scrsf = "0";
            }
            else
            {
                sfhzr = false;
            }

            // Send is synchronous, so the worker waits while this delegate, including its
            // web-service calls, runs on the UI thread.
            uiContext.Send(delegate
            {
                axAnyPDFActiveX1.SetAnnotPermission(5);//显示批注
                axAnyPDFActiveX1.SetAnnotContinuousMode(0);//关闭连续批注模式
                axAnyPDFActiveX1.SetAnnotTipWndShow(0, "");//关闭辅助线
                string curVersion = axAnyPDFActiveX1.GetOCXVersion();
                if (DataUtility.CompareVersion(curVersion) == 1)
                {
                    axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);
                }

                axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);//显示右键菜单
                axAnyPDFActiveX1.SetTabIconShow(0);//隐藏文档标签
                axAnyPDFActiveX1.SetSidebarShow(0);//隐藏文档右侧工具条

                // Only toolbox groups 1, 2, 4, 6 and 7 are hidden here.
                axAnyPDFActiveX1.SetToolboxButtonShow(1, 0, 0, "");//隐藏工具栏-文档
                axAnyPDFActiveX1.SetToolboxButtonShow(2, 0, 0, "");//隐藏工具栏-查看
                axAnyPDFActiveX1.SetToolboxButtonShow(4, 0, 0, "");//隐藏工具栏-批注
                axAnyPDFActiveX1.SetToolboxButtonShow(6, 0, 0, "");//隐藏工具栏-帮助 
                axAnyPDFActiveX1.SetToolboxButtonShow(7, 0, 0, "");//隐藏工具栏-关于

                axAnyPDFActiveX1.SetToolboxItemCollapsed(2, "3", "");

                axAnyPDFActiveX1.SetDocToolbarButtonShow(1, 0, "");//关闭文档上方工具条-文档显示
                axAnyPDFActiveX1.SetDocToolbarButtonShow(2, 0, "");//关闭文档上方工具条-查看显示
                axAnyPDFActiveX1.SetDocToolbarButtonShow(3, 0, "");//关闭文档上方工具条-专业显示
                axAnyPDFActiveX1.SetDocToolbarButtonShow(4, 0, "");//关闭文档上方工具条-审查显示

                LoadTree();

                // Needs a non-empty code, since only its first character is compared with the 人防
                // value; the 消防 value must match the whole code. Either match hides the
                // building-info tab.
                if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString() || _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    tabItem3.Visible = false;
                }

                // For FK or SK projects, the design fields are hidden and only the survey-level
                // combo is bound. Other project types hide panelKcdj and bind the design-level,
                // structure-system and foundation-type combos instead.
                if (_gclb_com == Common.GclbType.FK.ToString() || _gclb_com == Common.GclbType.SK.ToString())
                {
                    //人防和水库没有控制数因素、基础形式等属性
                    lblJzmj.Visible = false;
                    txtJzmj.Visible = false;
                    panelSjdj.Visible = false;
                    panelJnmb.Visible = false;
                    panelLsjzdj.Visible = false;
                    panelKzsnyly.Visible = false;
                    panelJcxs.Visible = false;
                    panelKzdj.Visible = false;
                    panelKzsfld.Visible = false;
                    panelJgtx.Visible = false;

                    DataTable dt = WebDAL.ReadKcdj(_gclb_com).ResultObject;
                    BindCombox(this.cmbKcdj, dt, true);
                }
                else
                {
                    panelKcdj.Visible = false;

                    DataTable dt2 = WebDAL.ReadSjdj(_gclb_com).ResultObject;
                    BindCombox(this.cmbSjdj, dt2, true);

                    DataTable dtJgtx = WebDAL.ReadCodeInfo("结构体系").ResultObject;
                    BindCombox(cmbJgtx, dtJgtx, true);

                    DataTable dtJcxs = WebDAL.ReadCodeInfo("基础形式").ResultObject;
                    BindCombox(cmbJcxs, dtJcxs, true);
                }

                // Runs after whichever combos apply are bound, so they already hold their items.
                SetPanelValue(dtDtgcxx);
            }, null);
        }

        /// <summary>
        /// 第一步要处理的事情执行完之后做的事情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_RunWorkerCompleted_UC_WjtzSc(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // On error the progress form is closed here and again in finally before the
                // message appears.
                Exception ex = e.Error;
                if (ex != null)
                {
                    frmProcess.Close();
                    MessageBox2.ShowError("程序发生异常：" + ex.ToString());
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                frmProcess.Close();
                MessageBox2.ShowError("程序发生异常：" + ex.ToString());
            }
            finally
            {
                // Always runs, so the modal ShowDialog in the constructor returns whether or not
                // loading failed.
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }
        }

        /// <summary>
        /// 程序第一步要处理的事情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The whole body runs on the UI thread through uiContext; it needs a selected tree
            // node and a tzIdAndSclc value.
            uiContext.Send(delegate
            {
                this.axAnyPDFActiveX1.Refresh();

                // The document is opened first and then SetReadZoom(0) is applied to it.
                axAnyPDFActiveX1.OpenFile(1, tzPath, "", "");
                axAnyPDFActiveX1.SetReadZoom(0);

                // Annotations are filled only when the selected node's image Tag is "1"; for
                // example "abc|2" passes "abc" and "2" to FillAnnot.
                if (Utilities.ToString2(advTree1.SelectedNode.Image.Tag) == "1")
                    FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
            }, null);
        }

        #region 右侧意见类型结束事件

        /// <summary>
        /// 意见类型赋值
        /// </summary>
        public void GetOpinions(string scyjfl_com, string sfaqyh_com, string gfbh, string gfmc, string wftwh, string opinions)
        {
            // Checks the radio whose Tag (qzxtw, qzxbz or qtwt) equals scyjfl_com; the group
            // unchecks the others, and no match leaves the current choice.
            foreach (Control c in panel1.Controls)
            {

                if (c is RadioButton)
                {
                    RadioButton radioButton = (RadioButton)c;
                    if (Utilities.ToString2(radioButton.Tag) == scyjfl_com)
                    {
                        radioButton.Checked = true;
                    }
                }
            }

            // A blank value leaves the checkbox as it is; "1" checks it, and any other value
            // unchecks it.
            if (!string.IsNullOrWhiteSpace(sfaqyh_com))
            {
                chk_sfAqyh.Checked = Utilities.ToInt32(sfaqyh_com) == 1 ? true : false;
            }
            // The text fields are always overwritten, including with empty or null values.
            this.txt_gfbh.Text = gfbh;
            this.txt_gfmc.Text = gfmc;
            this.txt_wftwh.Text = wftwh;
            this.txt_Scyj.Text = opinions;
        }

        #endregion

        /// <summary>
        /// 第一步要处理的事情执行完之后做的事情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only reports a worker error; unlike the loading handler, it has no progress form to
            // close.
            try
            {
                Exception ex = e.Error;
                if (ex != null)
                {
                    MessageBox2.ShowError("程序发生异常：" + ex.ToString());
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                MessageBox2.ShowError("程序发生异常：" + ex.ToString());
            }
            finally
            {
            }
        }
    }
}
