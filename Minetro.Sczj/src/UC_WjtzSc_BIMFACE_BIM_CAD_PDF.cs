/*
 * Loads one project record's details in the background, then shows drawings in a PDF viewer and in
 * closable BIMFACE tabs that are backed by WebView2 browsers. The parameterized constructor
 * captures the UI synchronization context and starts a worker that reads server URLs, the project
 * row and the reviewer role from WebServiceDAL. It then blocks in a modal FrmProcess until the
 * completion handler closes it. The worker sends every control change back through uiContext.Send,
 * so viewer setup, tree loading and panel binding run on the UI thread while the worker waits. A
 * second worker/handler pair opens the file at tzPath and fills annotations, and GetOpinions
 * copies a stored opinion into the opinion editor.
 */
using Bigdesk8;
using ICSharpCode.SharpZipLib.Zip;
using Minetro.Sczj.SgtscWebService;
using Microsoft.Web.WebView2.Core;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF : UserControl
    {
        /// <summary>
        /// Every server read in this control goes through this instance, including the reads made
        /// inside the UI-thread delegate in the load worker.
        /// </summary>
        private WebServiceDAL WebDAL = new WebServiceDAL();
        private Minetro.Sczj.SgtscWebService.SgtscWebService service = new Minetro.Sczj.SgtscWebService.SgtscWebService();

        /// <summary>
        /// Filled by the load worker from ReadDtgcxxByDtgcID; only its first row is read for the
        /// project fields, and the whole table is handed to SetPanelValue.
        /// </summary>
        DataTable dtDtgcxx;
        private string _xmid;
        private string _dtgcId;
        private int _sclc_com;
        private string _sczy_com;
        private string _scjlbID;
        /// <summary>
        /// Reviewer role string returned by GetScrsf; the load worker overwrites it with "0" when
        /// the fifth constructor argument is "1".
        /// </summary>
        private string _scrsf;
        public string _xmmc;
        public string _dtgcmc;
        private string _gclb_com;
        private string _gczlb_com;
        /// <summary>
        /// Holds two values joined by '|'; BackgroundWorker_DoWork splits it and passes part 0 and
        /// part 1 to FillAnnot, so it must contain at least one '|'.
        /// </summary>
        public string tzIdAndSclc;
        public string tzUrl;
        public string tzName;
        public string _kcxmid;
        /// <summary>
        /// Set by the load worker to true only when the fifth constructor argument is exactly "1";
        /// any other string gives false.
        /// </summary>
        public bool sfhzr;//是否合作院
        public string hfName;

        /// <summary>
        /// BackgroundWorker_DoWork opens this path in the PDF viewer, so it must be set before that
        /// worker starts.
        /// </summary>
        public string tzPath;//本地图纸路径
        public string tzServerName;//服务器图纸名称
        public string tzUploadUrl;//图纸上传服务器地址
        public string tzSignedUrl;//BIM文件签名服务器地址

        public bool tzHasAnnot = false;//图纸是否已经关联过标注

        private string activeAnnotGuid;//当前激活的批注Guid

        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Modal progress window that keeps the constructor blocked;
        /// BackgroundWorker_RunWorkerCompleted_UC_WjtzSc closes it, and closing it is what lets the
        /// constructor return.
        /// </summary>
        private FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        private System.Threading.SynchronizationContext uiContext;

        DataTable dt_tzlb;
        DataTable dt_tzxx_kc;
        DataTable dt_tzxx_sj;

        private FrmSCYJ _frmSCYJ;

        /// <summary>
        /// Maps a BIMFACE tab's Name to its WebView2; the entry is removed when that tab is closed,
        /// so the key must match the tab's Name.
        /// </summary>
        private Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2> dicTzAndWebBrowsers;
        private DataTable dtBIMTZCompareInfo;

        private const int Band = 5;
        private const int MinWidth = 10;
        private const int MinHeight = 10;
        private EnumMousePointPosition m_MousePointPosition;
        private Point p;
        private Point p1;

        private System.ComponentModel.IContainer components = null;

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.AdvTree.AdvTree advTree1;
        private DevComponents.AdvTree.Node node_sgtsc;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.AdvTree.Node node7;
        private DevComponents.AdvTree.Node node9;
        private DevComponents.AdvTree.Node node10;
        private DevComponents.AdvTree.Node node11;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        private DevComponents.DotNetBar.TabItem tabItem1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel2;
        private DevComponents.DotNetBar.TabItem tabItem2;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private DevComponents.DotNetBar.PanelEx panel_Left;
        private DevComponents.DotNetBar.ExpandableSplitter expandableSplitter2;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem buttonItem2;
        private DevComponents.DotNetBar.ButtonItem buttonItem3;
        private DevComponents.DotNetBar.Bar bar2;
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private DevComponents.DotNetBar.ButtonItem btnCheck;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolSmCheck;
        private DevComponents.DotNetBar.ButtonItem btnSplitScreen;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem ToolCopy;
        private DevComponents.DotNetBar.TabControlPanel ControlPanel_Zx;
        private DevComponents.DotNetBar.Bar bar5;
        private DevComponents.DotNetBar.ButtonItem btnSaveXmxx;
        private DevComponents.DotNetBar.TabItem tabItem3;
        private DevComponents.DotNetBar.Controls.GroupPanel PanelXmxx;
        private DevComponents.DotNetBar.LabelX lblJnmb;
        private System.Windows.Forms.Panel panelJnmb;
        private System.Windows.Forms.RadioButton radioButton7;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton6;
        private System.Windows.Forms.Panel panelLsjzdj;
        private System.Windows.Forms.RadioButton radioButton8;
        private System.Windows.Forms.RadioButton radioButton9;
        private System.Windows.Forms.RadioButton radioButton10;
        private System.Windows.Forms.RadioButton radioButton11;
        private DevComponents.DotNetBar.LabelX lblLsjzdj;
        private System.Windows.Forms.Panel panelKzsnyly;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX9;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX5;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX6;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX7;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX8;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX4;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX3;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX2;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;
        private DevComponents.DotNetBar.LabelX lblKzsnyly;
        private System.Windows.Forms.Panel panelJcxs;
        private DevComponents.DotNetBar.LabelX lblJcxs;
        private System.Windows.Forms.Panel panelKzsfld;
        private System.Windows.Forms.RadioButton radioButton23;
        private System.Windows.Forms.RadioButton radioButton24;
        private System.Windows.Forms.RadioButton radioButton25;
        private DevComponents.DotNetBar.LabelX lblKzsfld;
        private System.Windows.Forms.Panel panelKzdj;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX29;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX30;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX31;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX32;
        private DevComponents.DotNetBar.LabelX lblKzdj;
        private System.Windows.Forms.Panel panelKcdj;
        private DevComponents.DotNetBar.LabelX lblKcdj;
        private System.Windows.Forms.ComboBox cmbKcdj;
        private System.Windows.Forms.Panel panelGd;
        private DevComponents.DotNetBar.Controls.TextBoxX txtCs_dx;
        private DevComponents.DotNetBar.LabelX lblCs_dx;
        private DevComponents.DotNetBar.Controls.TextBoxX txtCs_ds;
        private DevComponents.DotNetBar.LabelX lblCs_ds;
        private DevComponents.DotNetBar.Controls.TextBoxX txtJzmj;
        private DevComponents.DotNetBar.LabelX lblJzmj;
        private DevComponents.DotNetBar.Controls.TextBoxX txtgd;
        private DevComponents.DotNetBar.LabelX lblgd;
        private System.Windows.Forms.Panel panelSjdj;
        private DevComponents.DotNetBar.LabelX lblSjdj;
        private System.Windows.Forms.ComboBox cmbSjdj;
        private System.Windows.Forms.Panel panelKzsflb;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX26;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX27;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX28;
        private DevComponents.DotNetBar.LabelX lblKzsflb;
        private System.Windows.Forms.Panel panelCdlb;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX15;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX18;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX24;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX25;
        private DevComponents.DotNetBar.LabelX lblCdlb;
        private System.Windows.Forms.ToolStripMenuItem ToolSplitScreen;
        private DevComponents.DotNetBar.TabControl tabControl2;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel3;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        private DevComponents.DotNetBar.Bar bar3;
        private DevComponents.DotNetBar.TabItem tabItem4;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX1;
        private DevComponents.DotNetBar.Bar bar4;
        private DevComponents.DotNetBar.ButtonItem btnAddYj;
        private DevComponents.DotNetBar.TabItem tabItem6;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel4;
        private DevComponents.DotNetBar.TabItem tabItem5;
        private DevComponents.DotNetBar.PanelEx panelEx4;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX2;
        private System.Windows.Forms.ToolStripMenuItem ToolZg;
        private System.Windows.Forms.ToolStripMenuItem ToolQxZg;
        private System.Windows.Forms.Panel panelJgtx;
        private DevComponents.DotNetBar.LabelX labelX5;
        private System.Windows.Forms.ComboBox cmbJgtx;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton radioButton12;
        private System.Windows.Forms.RadioButton radioButton13;
        private DevComponents.DotNetBar.LabelX labelX6;
        private System.Windows.Forms.ComboBox cmbJcxs;
        private System.Windows.Forms.Panel panel3;
        private DevComponents.DotNetBar.LabelX labelX7;
        private Bigdesk8.Windows.Controls.DBMemoBox txtsygn;
        private System.Windows.Forms.Panel panel5;
        private Bigdesk8.Windows.Controls.DBMemoBox txtjzyt;
        private DevComponents.DotNetBar.LabelX labelX9;
        private System.Windows.Forms.Panel panel4;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX10;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX11;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX13;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX12;
        private DevComponents.DotNetBar.ButtonItem btnDelYj;
        private DevComponents.DotNetBar.ButtonItem btnAddscyj;
        private System.Windows.Forms.Panel panelFloat;
        private DevComponents.DotNetBar.ButtonX btn_openScyj;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox txt_wftwh;
        private DevComponents.DotNetBar.LabelX lbl_gfbh;
        private System.Windows.Forms.TextBox txt_gfbh;
        private DevComponents.DotNetBar.LabelX lbl_gfmc;
        private System.Windows.Forms.TextBox txt_gfmc;
        private DevComponents.DotNetBar.LabelX lbl_wftwh;
        private System.Windows.Forms.CheckBox chk_sfjryjs;
        private DevComponents.DotNetBar.LabelX labelX4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.ButtonX btn_Colse;
        private DevComponents.DotNetBar.ButtonX btn_Save;
        private System.Windows.Forms.TextBox txt_Scyj;
        private System.Windows.Forms.ComboBox ddl_yjfl;
        private System.Windows.Forms.CheckBox chk_sfAqyh;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX lblsfAqx;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cb_show;
        private System.Windows.Forms.TabControl tabControl_TZ;
        private System.Windows.Forms.TabPage tabPage_CAD;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel5;
        private DevComponents.DotNetBar.TabItem tabItem7;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel6;
        private DevComponents.DotNetBar.TabItem tabItem8;
        public DevComponents.DotNetBar.TabControl tabControl_BIMFACE;
        private System.Windows.Forms.DataGridViewTextBoxColumn xh;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tz_Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn sclc;
        private System.Windows.Forms.DataGridViewTextBoxColumn sczy;
        private System.Windows.Forms.DataGridViewTextBoxColumn sfjryjs;
        private System.Windows.Forms.DataGridViewTextBoxColumn scyj;
        private System.Windows.Forms.DataGridViewTextBoxColumn TzFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn TzxxID;
        private System.Windows.Forms.DataGridViewTextBoxColumn dtgcID;
        private System.Windows.Forms.DataGridViewTextBoxColumn xmsczy_com;
        private System.Windows.Forms.DataGridViewTextBoxColumn sclc_com;
        private System.Windows.Forms.DataGridViewTextBoxColumn scr_sf;
        private System.Windows.Forms.DataGridViewTextBoxColumn scjlbID;
        private System.Windows.Forms.DataGridViewTextBoxColumn scyjbID;
        private System.Windows.Forms.DataGridViewTextBoxColumn BIMFaceFileId;
        private System.Windows.Forms.DataGridViewTextBoxColumn BIMAnnotationList;
        private System.Windows.Forms.DataGridViewTextBoxColumn BIMAnnotationCurrentState;
        private System.Windows.Forms.DataGridViewTextBoxColumn TZ_Sczy_code;
        private System.Windows.Forms.TabPage tabPage_PDF;
        private AxAnyPDFActiveXLib.AxAnyPDFActiveX axAnyPDFActiveX1;
        private System.Windows.Forms.DataGridViewTextBoxColumn xh_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tz_Type_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn sclc_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn sczy_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn sfjryjs_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn scyj_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn TzFileName_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn TzxxID_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn dtgcID_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn xmsczy_com_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn sclc_com_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn scr_sf_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn scjlbID_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn scyjbID_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn BIMFaceFileId_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn BIMAnnotationList_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn BIMAnnotationCurrentState_QTZY;
        private System.Windows.Forms.DataGridViewTextBoxColumn TZ_Sczy_code_QTZY;

        /// <summary>
        /// Runs only the designer setup: uiContext, dicTzAndWebBrowsers and the tab close handler
        /// stay unset, so the worker methods and tab closing need the other constructor.
        /// </summary>
        public UC_WjtzSc_BIMFACE_BIM_CAD_PDF()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does not return until the load worker finishes, because it waits on the modal progress
        /// window that the completion handler closes.
        /// </summary>
        public UC_WjtzSc_BIMFACE_BIM_CAD_PDF(string dtgcId, int sclc_com, string sczy_com, string scjlbID, string strsfhzr)
        {
            InitializeComponent();

            // Close buttons are turned on, and designer-made tabs are removed, so every BIMFACE
            // tab is added at run time and can be tracked in dicTzAndWebBrowsers.
            tabControl_BIMFACE.CloseButtonOnTabsVisible = true;
            tabControl_BIMFACE.CloseButtonPosition = eTabCloseButtonPosition.Right;
            tabControl_BIMFACE.Tabs.Clear();
            tabControl_BIMFACE.TabItemClose += TabControl_BIMFACE_TabItemClose;
            dicTzAndWebBrowsers = new Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2>();

            // The order sets the indices the load worker reads: 0 dtgcId, 1 sclc_com as text, 2
            // sczy_com, 3 scjlbID, 4 the "1" flag that sets sfhzr.
            string[] param = new string[] { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };

            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork_UC_WjtzSc);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);

            if (!backgroundWorker.IsBusy)
            {
                // Must be captured here on the UI thread and before RunWorkerAsync, because the
                // worker reads uiContext to marshal its control work; read on the worker thread it
                // would not refer to the UI thread.
                uiContext = System.Threading.SynchronizationContext.Current;
                backgroundWorker.RunWorkerAsync(param);

                // ShowDialog runs a message loop, and that loop is what lets the worker's
                // uiContext.Send delegates execute on the UI thread while the constructor is
                // blocked here.
                frmProcess = new FrmProcess(backgroundWorker, true);

                DialogResult result = frmProcess.ShowDialog();
                if (result == DialogResult.OK)
                {
                }
            }
        }

        /// <summary>
        /// Works on the currently selected tab rather than reading the tab from e, then drops its
        /// browser entry before removing the tab itself.
        /// </summary>
        private void TabControl_BIMFACE_TabItemClose(object sender, TabStripActionEventArgs e)
        {
            if (dicTzAndWebBrowsers.ContainsKey(tabControl_BIMFACE.SelectedTab.Name))
            {
                dicTzAndWebBrowsers.Remove(tabControl_BIMFACE.SelectedTab.Name);
            }

            // Removing the tab here completes the close; the dictionary entry was dropped first,
            // so no closed tab keeps a browser reference.
            tabControl_BIMFACE.Tabs.Remove(tabControl_BIMFACE.SelectedTab);
        }

        /// <summary>
        /// Runs on the worker thread, and sets up the controls on the UI thread through uiContext.
        /// The fields it sets are read by the UI once the progress window has closed. Any exception
        /// here ends the work and reaches the completion handler as e.Error.
        /// </summary>
        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {
            string[] param = (string[])e.Argument;
            // These fields are assigned on the worker thread; the UI reads them only after Send
            // calls or after the progress window closes.
            _dtgcId = param[0];
            _sclc_com = Bigdesk8.Utilities.ToInt32(param[1]);
            _sczy_com = param[2];
            _scjlbID = param[3];

            // The upload and signing URLs are stored for later use; only ResultObject is read, so
            // a failed call's details are not checked here.
            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;

            // Rows[0] assumes at least one row: an empty table throws here, the worker stops, and
            // the exception reaches the completion handler as e.Error.
            dtDtgcxx = WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            _xmid = dtDtgcxx.Rows[0]["xmid"].ToString();
            _xmmc = dtDtgcxx.Rows[0]["xmmc"].ToString();
            _dtgcmc = dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            _gclb_com = dtDtgcxx.Rows[0]["gclb_com"].ToString();
            _gczlb_com = dtDtgcxx.Rows[0]["gczlb_com"].ToString();

            // The role depends on the project, the review discipline and the logged-in user's ID
            // and type, so it is fetched only after _xmid is known.
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;

            // Example: param[4] "1" gives sfhzr true and replaces whatever GetScrsf returned with
            // "0"; "0" or "" keeps the fetched role.
            if (param[4] == "1")
            {
                sfhzr = true;
                _scrsf = "0";
            }
            else
            {
                sfhzr = false;
            }

            // Send blocks the worker until this delegate finishes on the UI thread, so DoWork, and
            // with it the progress window, ends only after the whole UI setup is done.
            uiContext.Send(delegate
            {
                // The PDF viewer is configured before any file is opened; the numeric arguments
                // are the viewer control's own option codes.
                axAnyPDFActiveX1.SetAnnotPermission(5);
                axAnyPDFActiveX1.SetAnnotContinuousMode(0);
                axAnyPDFActiveX1.SetAnnotTipWndShow(0, "");
                string ocxVersion = axAnyPDFActiveX1.GetOCXVersion();
                // When CompareVersion returns 1 the tab menu item is hidden here, and the same
                // call follows unconditionally, so that item ends up hidden for any version.
                if (DataUtility.CompareVersion(ocxVersion) == 1)
                {
                    //说明新版本控件的tab菜单中有“打开包含目录”菜单项，将其隐藏
                    axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);
                }
                axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);
                axAnyPDFActiveX1.SetTabIconShow(0);

                axAnyPDFActiveX1.SetSidebarShow(0);

                axAnyPDFActiveX1.SetToolboxButtonShow(1, 0, 0, "");
                axAnyPDFActiveX1.SetToolboxButtonShow(2, 0, 0, "");
                //隐藏附加选项
                axAnyPDFActiveX1.SetToolboxButtonShow(4, 0, 0, "");
                //隐藏快捷工具
                axAnyPDFActiveX1.SetToolboxButtonShow(6, 0, 0, "");
                axAnyPDFActiveX1.SetToolboxButtonShow(7, 0, 0, "");
                //默认折叠批注列表
                axAnyPDFActiveX1.SetToolboxItemCollapsed(2, "3", "");

                axAnyPDFActiveX1.SetDocToolbarButtonShow(1, 0, "");
                axAnyPDFActiveX1.SetDocToolbarButtonShow(2, 0, "");
                axAnyPDFActiveX1.SetDocToolbarButtonShow(3, 0, "");
                axAnyPDFActiveX1.SetDocToolbarButtonShow(4, 0, "");

                // LoadTree runs on the UI thread inside this delegate and before the panel setup.
                LoadTree();

                // Only the first character of _sczy_com is compared with the first code, but the
                // whole string is compared with the second; an empty _sczy_com throws in Substring
                // and the load ends with e.Error.
                if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() || _sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    tabItem3.Visible = false;
                }
                // For the two project types FK and SK the building panels are hidden and only the
                // Kcdj list is bound; every other type hides panelKcdj and binds the Sjdj, Jgtx
                // and Jcxs lists.
                if (_gclb_com == Common.GclbType.FK.ToString() || _gclb_com == Common.GclbType.SK.ToString())
                {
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

                    // These lookups run inside the delegate, so the UI thread waits on the server
                    // call while the worker waits on Send.
                    DataTable dtkcd = WebDAL.ReadKcdj(_gclb_com).ResultObject;
                    BindCombox(cmbKcdj, dtkcd, true);
                }
                else
                {
                    // The design-grade, structure-system and foundation-type lists are bound only
                    // on this branch, so code that reads them must not assume they are filled for
                    // FK or SK projects.
                    panelKcdj.Visible = false;

                    DataTable dtsjdj = WebDAL.ReadSjdj(_gclb_com).ResultObject;
                    BindCombox(cmbSjdj, dtsjdj, true);
                    DataTable dtJgtx = WebDAL.ReadCodeInfo("结构体系").ResultObject;
                    BindCombox(cmbJgtx, dtJgtx, true);//结构体系
                    DataTable dtJcxs = WebDAL.ReadCodeInfo("基础形式").ResultObject;
                    BindCombox(cmbJcxs, dtJcxs, true);//基础形式
                }

                // Runs last, after whichever combo boxes this project type uses have been bound.
                SetPanelValue(dtDtgcxx);
            }, null);
        }

        /// <summary>
        /// Closing frmProcess is what releases the constructor's ShowDialog, so every path through
        /// this handler closes it in the finally block.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted_UC_WjtzSc(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    // The progress window is closed before the error box is shown, so the error is
                    // not left behind the modal progress window.
                    frmProcess.Close();
                    MessageBox2.ShowError("程序发生异常：" + e.Error);
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions thrown while reporting e.Error; the finally block still closes
                // the window afterwards.
                frmProcess.Close();
                MessageBox2.ShowError("程序发生异常：" + ex);
            }
            finally
            {
                // Runs on success and failure alike, so a load that finished without error also
                // ends the modal wait.
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }

        }

        /// <summary>
        /// Everything runs through uiContext.Send because the viewer and tree are UI controls;
        /// tzPath and tzIdAndSclc must already be set, and uiContext must come from the
        /// parameterized constructor.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            uiContext.Send(delegate
            {
                axAnyPDFActiveX1.Refresh();
                // The file at tzPath is opened in the viewer, and the zoom is set after it opens.
                axAnyPDFActiveX1.OpenFile(1,
                                                tzPath,
                                                "",
                                                "");

                axAnyPDFActiveX1.SetReadZoom(0);

                // Annotations are loaded only when the selected tree node's image Tag reads "1"; a
                // null SelectedNode or Image throws, and the exception ends the worker as e.Error.
                if (Bigdesk8.Utilities.ToString2(advTree1.SelectedNode.Image.Tag) == "1")
                {
                    // Example: tzIdAndSclc "abc|2" gives FillAnnot("abc", "2"); a value without
                    // '|' yields one part, so index 1 throws.
                    FillAnnot(Bigdesk8.Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Bigdesk8.Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                }
            }, null);
        }

        /// <summary>
        /// Loads one stored opinion into the editor fields; a classification that matches no radio
        /// button leaves the current choice as it was.
        /// </summary>
        public void GetOpinions(string scyjfl_com, string sfaqyh_com, string gfbh, string gfmc, string wftwh, string opinions)
        {
            // Radio buttons are matched by the string form of their Tag; checking one unchecks the
            // others in panel1, because they share that container.
            foreach (Control control in panel1.Controls)
            {
                if (control is RadioButton)
                {
                    RadioButton rb = control as RadioButton;
                    if (Bigdesk8.Utilities.ToString2(rb.Tag) == scyjfl_com)
                    {
                        rb.Checked = true;
                    }
                }
            }

            // A blank or whitespace flag leaves the safety checkbox as it was; "1" checks it, and
            // any other integer unchecks it.
            if (!string.IsNullOrWhiteSpace(sfaqyh_com))
            {
                chk_sfAqyh.Checked = Bigdesk8.Utilities.ToInt32(sfaqyh_com) == 1 ? true : false;
            }

            // The text fields are overwritten unconditionally, unlike the radio buttons and
            // checkbox above.
            txt_gfbh.Text = gfbh;
            txt_gfmc.Text = gfmc;
            txt_wftwh.Text = wftwh;
            txt_Scyj.Text = opinions;
        }

        /// <summary>
        /// Completion handler for BackgroundWorker_DoWork; unlike the load handler it has no
        /// progress window to close and only reports the error.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error includes exceptions thrown inside the Send delegate, such as a missing '|'
            // in tzIdAndSclc or a null selected node.
            try
            {
                if (e.Error != null)
                {
                    MessageBox2.ShowError("程序发生异常：" + e.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox2.ShowError("程序发生异常：" + ex);
            }
            finally
            {
            }
        }
    }
}
