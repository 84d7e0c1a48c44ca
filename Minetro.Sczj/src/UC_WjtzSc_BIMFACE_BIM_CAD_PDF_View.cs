/*
 * Hosts a drawing-review panel that combines a PDF viewer control, a tree of drawings, closable
 * tabs of WebView2 browsers and a set of project-attribute panels. The parameterised constructor
 * bundles its arguments into a string array and starts a BackgroundWorker. It then shows a modal
 * progress form, which blocks the constructor until the load finishes. The worker reads URLs, the
 * project row and the reviewer identity from the web service layer on its own thread. All control
 * work, including the PDF viewer setup, the tree and the attribute panels, is pushed back to the
 * UI thread through the captured SynchronizationContext. A second DoWork/RunWorkerCompleted pair
 * opens the file in tzPath in the viewer and can overlay annotations, and GetOpinions copies one
 * review opinion into the editing fields.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AxAnyPDFActiveXLib;
using Bigdesk8;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using SGTSC.Common;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View : UserControl
    {
        /// <summary>
        /// Project row set returned by ReadDtgcxxByDtgcID. Only Rows[0] is read for the ids and
        /// names below, and the whole table is later handed to SetPanelValue.
        /// </summary>
        private DataTable dtDtgcxx;

        /// <summary>
        /// Project id taken from the "xmid" column of the first project row during the background
        /// load.
        /// </summary>
        private string _xmid;
        /// <summary>
        /// The first element of the constructor's parameter array, copied here on the worker
        /// thread.
        /// </summary>
        private string _dtgcId;
        /// <summary>
        /// Second parameter, converted from its string form back to int with
        /// Bigdesk8.Utilities.ToInt32.
        /// </summary>
        private int _sclc_com;
        /// <summary>
        /// Review specialty code. Its first character and its full value decide whether tabItem3
        /// stays visible.
        /// </summary>
        private string _sczy_com;
        /// <summary>
        /// Fourth constructor parameter, stored as received.
        /// </summary>
        private string _scjlbID;
        /// <summary>
        /// Reviewer identity from GetScrsf. It is overwritten with "0" when the fifth parameter is
        /// "1".
        /// </summary>
        private string _scrsf;
        public string _xmmc;
        public string _dtgcmc;
        /// <summary>
        /// Category code from the project row. FK and SK select the reduced attribute layout in the
        /// load delegate.
        /// </summary>
        private string _gclb_com;
        private string _gczlb_com;
        /// <summary>
        /// Pipe-separated text. The part before the first '|' and the part after it are passed to
        /// FillAnnot, so it must contain at least one '|' when the selected node's image tag is
        /// "1".
        /// </summary>
        public string tzIdAndSclc;
        public string tzUrl;
        public string tzName;
        public string _kcxmid;//空窗期的期次下，如果是修改，则获取的是空窗期此前的期次意见
        public bool sfhzr;
        public string hfName;//标志是否为回复

        /// <summary>
        /// Local path of the drawing that BackgroundWorker_DoWork opens in the PDF control.
        /// </summary>
        public string tzPath;
        public string tzServerName;
        /// <summary>
        /// Filled on the worker thread from WebDAL.GetUrl using the UploadServerUrl enum name as
        /// the key.
        /// </summary>
        public string tzUploadUrl;
        /// <summary>
        /// Filled the same way as tzUploadUrl, using the SignedServerUrl enum name.
        /// </summary>
        public string tzSignedUrl;
        public bool tzHasAnnot = false;
        private string activeAnnotGuid;
        /// <summary>
        /// The parameterised constructor declares a local worker with this same name, so the worker
        /// started there is not stored in this field.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Progress dialog shown modally by the constructor. The load-completed handler closes it
        /// in its finally block, and that is what lets the constructor return.
        /// </summary>
        private FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        private System.Threading.SynchronizationContext uiContext;
        /// <summary>
        /// Single service gateway used for every read in the load. Its ResultObject values are used
        /// directly, without checking the result.
        /// </summary>
        private WebServiceDAL WebDAL = new WebServiceDAL();
        private DataTable dt_tzlb;
        private DataTable dt_tzxx_kc;
        private DataTable dt_tzxx_sj;
        private FrmSCYJ _frmSCYJ;
        /// <summary>
        /// Maps a BIMFACE tab's Name to its WebView2. An entry is dropped when that tab is closed,
        /// and the dictionary exists only after the parameterised constructor runs.
        /// </summary>
        private Dictionary<string, WebView2> dicTzAndWebBrowsers;

        /// <summary>
        /// Designer container, plus the designer-created controls that follow.
        /// </summary>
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
        private DevComponents.DotNetBar.Bar bar4;
        private DevComponents.DotNetBar.ButtonItem btnAddYj;
        private DevComponents.DotNetBar.TabItem tabItem6;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel4;
        private DevComponents.DotNetBar.TabItem tabItem5;
        private DevComponents.DotNetBar.PanelEx panelEx4;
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
        private AxAnyPDFActiveXLib.AxAnyPDFActiveX axAnyPDFActiveX1;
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
        private System.Windows.Forms.TabPage tabPage_PDF;
        private System.Windows.Forms.TabPage tabPage_CAD;
        private DevComponents.DotNetBar.TabControl tabControl_BIMFACE;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel5;
        private DevComponents.DotNetBar.TabItem tabItem7;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel6;
        private DevComponents.DotNetBar.TabItem tabItem8;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX2;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX1;
        /// <summary>
        /// Columns of the first grid. The block ending in _QTZY repeats the same set of fields for
        /// the second grid, so a column added to one set usually needs its twin.
        /// </summary>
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
        /// Designer and default construction path: only the components are created. No tab setup,
        /// dictionary, SynchronizationContext or background load happens, so dicTzAndWebBrowsers
        /// and uiContext stay null.
        /// </summary>
        public UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View()
        {
            InitializeComponent();
        }

        public UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View(string dtgcId, int sclc_com, string sczy_com, string scjlbID,
            string strsfhzr)
        {
            InitializeComponent();
            // Close buttons on the right of each BIMFACE tab, with the designer's tabs cleared, so
            // the tab strip starts empty and only holds tabs added at run time.
            this.tabControl_BIMFACE.CloseButtonOnTabsVisible = true;
            this.tabControl_BIMFACE.CloseButtonPosition = eTabCloseButtonPosition.Right;
            this.tabControl_BIMFACE.Tabs.Clear();
            // Closing a tab goes through TabControl_BIMFACE_TabItemClose, which keeps
            // dicTzAndWebBrowsers in step with the visible tabs.
            this.tabControl_BIMFACE.TabItemClose += TabControl_BIMFACE_TabItemClose;
            dicTzAndWebBrowsers = new Dictionary<string, WebView2>();
            // DoWork reads this array by position: 0 drawing-project id, 1 flow number, 2
            // specialty, 3 record id, 4 the flag compared with "1". The order must not change on
            // either side.
            string[] paras = new string[] { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };
            //加载工程名称信息
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork_UC_WjtzSc);
            backgroundWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);
            if (!backgroundWorker.IsBusy)
            {
                // Captured before the worker starts, because DoWork immediately calls
                // uiContext.Send. Without it the worker thread would have no way back to the
                // controls.
                uiContext = System.Threading.SynchronizationContext.Current;
                backgroundWorker.RunWorkerAsync(paras);
                frmProcess = new FrmProcess(backgroundWorker, true);
                // ShowDialog blocks here until the completed handler closes the form. Its modal
                // message loop keeps the UI thread pumping, which is what allows the worker's
                // synchronous Send calls to run meanwhile.
                DialogResult result = frmProcess.ShowDialog();
                if (result == DialogResult.OK)
                {
                }
            }
        }

        private void TabControl_BIMFACE_TabItemClose(object sender, TabStripActionEventArgs e)
        {
            // The dictionary key is the selected tab's Name, the same key used when browsers are
            // registered.
            if (this.dicTzAndWebBrowsers.ContainsKey(this.tabControl_BIMFACE.SelectedTab.Name))
            {
                this.dicTzAndWebBrowsers.Remove(this.tabControl_BIMFACE.SelectedTab.Name);
            }

            // The tab removed is the currently selected one, after its browser entry has been
            // dropped.
            this.tabControl_BIMFACE.Tabs.Remove(this.tabControl_BIMFACE.SelectedTab);
        }

        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. Everything up to uiContext.Send is service I/O and
            // must not touch controls.
            string[] paras = (string[])e.Argument;

            this._dtgcId = paras[0];
            this._sclc_com = Bigdesk8.Utilities.ToInt32(paras[1]);
            this._sczy_com = paras[2];
            this._scjlbID = paras[3];
            // Both URLs come from the same GetUrl call, keyed by the enum member's name as a
            // string.
            this.tzUploadUrl = this.WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            this.tzSignedUrl = this.WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;
            this.dtDtgcxx = this.WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            // Requires at least one row. An empty table throws IndexOutOfRangeException here,
            // which BackgroundWorker hands to the completed handler as e.Error.
            this._xmid = this.dtDtgcxx.Rows[0]["xmid"].ToString();
            this._xmmc = this.dtDtgcxx.Rows[0]["xmmc"].ToString();
            this._dtgcmc = this.dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            this._gclb_com = this.dtDtgcxx.Rows[0]["gclb_com"].ToString();
            this._gczlb_com = this.dtDtgcxx.Rows[0]["gczlb_com"].ToString();
            // Reviewer identity is resolved for the project, the specialty and the logged-in user
            // id and type held in Global.
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;

            // Only the exact string "1" counts as true. Any other value, including null, leaves
            // sfhzr false and keeps the identity from GetScrsf.
            if (paras[4] == "1")
            {
                this.sfhzr = true;
                this._scrsf = "0";//人工回复强制为市建工程人身份
            }
            else
            {
                this.sfhzr = false;
            }

            // Send is synchronous, so the worker waits until this whole delegate finishes on the
            // UI thread before DoWork returns. Exceptions inside it therefore end the load too.
            uiContext.Send(delegate
            {
                // Viewer annotation, tab, sidebar and toolbar settings are applied before any file
                // is opened. The numeric arguments go to the control unchanged.
                this.axAnyPDFActiveX1.SetAnnotPermission(5);
                this.axAnyPDFActiveX1.SetAnnotContinuousMode(0);
                this.axAnyPDFActiveX1.SetAnnotTipWndShow(0, "");
                string version = this.axAnyPDFActiveX1.GetOCXVersion();
                if (DataUtility.CompareVersion(version) == 1)
                {
                    //针对单独打开图纸文件，以tab视图方式打开
                    this.axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);
                }
                this.axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);
                this.axAnyPDFActiveX1.SetTabIconShow(0);
                this.axAnyPDFActiveX1.SetSidebarShow(0);

                this.axAnyPDFActiveX1.SetToolboxButtonShow(1, 0, 0, "");//关闭工具箱
                this.axAnyPDFActiveX1.SetToolboxButtonShow(2, 0, 0, "");//关闭工具箱
                this.axAnyPDFActiveX1.SetToolboxButtonShow(4, 0, 0, "");//关闭工具箱
                this.axAnyPDFActiveX1.SetToolboxButtonShow(6, 0, 0, "");
                this.axAnyPDFActiveX1.SetToolboxButtonShow(7, 0, 0, "");
                this.axAnyPDFActiveX1.SetToolboxItemCollapsed(2, "3", "");//在工具箱隐藏备注工具

                //关闭工具栏
                this.axAnyPDFActiveX1.SetDocToolbarButtonShow(1, 0, "");
                this.axAnyPDFActiveX1.SetDocToolbarButtonShow(2, 0, "");
                this.axAnyPDFActiveX1.SetDocToolbarButtonShow(3, 0, "");
                this.axAnyPDFActiveX1.SetDocToolbarButtonShow(4, 0, "");
                // Tree loading runs here, on the UI thread, after the viewer settings.
                LoadTree();
                // The 人防 check compares only the first character of the specialty code, while 消防
                // must match the whole code. An empty _sczy_com makes Substring throw here.
                if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() || this._sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    this.tabItem3.Visible = false;
                }

                // FK and SK projects hide the building-area field and the design-grade and
                // structure panels, and bind only the survey-grade list. Every other category
                // hides the survey-grade panel and binds three lists instead.
                if (_gclb_com == Common.GclbType.FK.ToString() || _gclb_com == Common.GclbType.SK.ToString())
                {
                    this.lblJzmj.Visible = false;
                    this.txtJzmj.Visible = false;

                    this.panelSjdj.Visible = false;
                    panelJnmb.Visible = false;
                    panelLsjzdj.Visible = false;
                    panelKzsnyly.Visible = false;
                    panelJcxs.Visible = false;
                    panelKzdj.Visible = false;
                    panelKzsfld.Visible = false;
                    panelJgtx.Visible = false;

                    // Survey grades depend on the category code, so this list is read per project
                    // rather than from a fixed code table.
                    DataTable dt = this.WebDAL.ReadKcdj(_gclb_com).ResultObject;
                    BindCombox(cmbKcdj, dt, true);
                }
                else
                {
                    this.panelKcdj.Visible = false;

                    DataTable dt = this.WebDAL.ReadSjdj(_gclb_com).ResultObject;
                    BindCombox(cmbSjdj, dt, true);

                    // Structure-system and foundation-form lists come from the shared code table,
                    // looked up by these Chinese category names.
                    DataTable dt1 = this.WebDAL.ReadCodeInfo("结构体系").ResultObject;
                    BindCombox(cmbJgtx, dt1, true);
                    DataTable dt2 = this.WebDAL.ReadCodeInfo("基础形式").ResultObject;
                    BindCombox(cmbJcxs, dt2, true);
                }

                // Runs after both binding branches, so the combo boxes are already bound when the
                // project row is applied to the panels.
                SetPanelValue(dtDtgcxx);
            }, null);
        }

        private void BackgroundWorker_RunWorkerCompleted_UC_WjtzSc(object sender,
        RunWorkerCompletedEventArgs e)
        {
            // Whatever path is taken, the finally block closes the progress form. That ends the
            // constructor's ShowDialog even after an error.
            try
            {
                // Example: a project with no rows fails at Rows[0]. e.Error is then set and the
                // full exception text is shown after the form closes.
                if (e.Error != null)
                {
                    frmProcess.Close();
                    MessageBox2.ShowError("程序发生异常：" + e.Error.ToString());
                    return;
                }
            }
            catch (Exception ex)
            {
                frmProcess.Close();
                MessageBox2.ShowError("程序发生异常：" + ex.ToString());
            }
            finally
            {
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }
        }

        /// <summary>
        /// The whole body is marshalled to the UI thread, so the worker thread only waits for it to
        /// finish.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            uiContext.Send(delegate
            {
                axAnyPDFActiveX1.Refresh();
                // The viewer is refreshed, then the file in tzPath is opened, then the zoom is
                // set, in that order.
                axAnyPDFActiveX1.OpenFile(1, tzPath, "", "");
                axAnyPDFActiveX1.SetReadZoom(0);

                // Requires a selected node that has an image. The image's Tag, as a string, marks
                // whether annotations should be drawn.
                string tzflag = Bigdesk8.Utilities.ToString2(this.advTree1.SelectedNode.Image.Tag);
                if (tzflag == "1")
                {
                    // Example: "A12|2" splits into "A12" and "2", which become FillAnnot's two
                    // arguments. Text without '|' throws at arrsclc[1].
                    string[] arrsclc = tzIdAndSclc.Split('|');
                    FillAnnot(Bigdesk8.Utilities.ToString2(arrsclc[0]), Bigdesk8.Utilities.ToString2(arrsclc[1]));
                }
            }, null);
        }

        public void GetOpinions(string scyjfl_com, string sfaqyh_com, string gfbh, string gfmc, string wftwh,
            string opinions)
        {
            // Checks the radio button in panel1 whose Tag string equals scyjfl_com. The others in
            // the same panel clear themselves because radio buttons share a parent. If no Tag
            // matches, the current choice stays.
            foreach (System.Windows.Forms.Control item in this.panel1.Controls)
            {
                if (item is System.Windows.Forms.RadioButton)
                {
                    System.Windows.Forms.RadioButton radbtn = item as System.Windows.Forms.RadioButton;

                    if (Bigdesk8.Utilities.ToString2(radbtn.Tag) == scyjfl_com)
                    {
                        radbtn.Checked = true;
                    }
                }
            }
            // A blank flag leaves the checkbox as it was. Otherwise only a value that converts to
            // 1 checks it, and any other number clears it.
            if (!string.IsNullOrWhiteSpace(sfaqyh_com))
            {
                this.chk_sfAqyh.Checked = Bigdesk8.Utilities.ToInt32(sfaqyh_com) == 1 ? true : false;
            }
            // Standard number, standard name, clause number and opinion text are copied as given,
            // so null or empty values empty the boxes.
            this.txt_gfbh.Text = gfbh;
            this.txt_gfmc.Text = gfmc;
            this.txt_wftwh.Text = wftwh;
            this.txt_Scyj.Text = opinions;
        }

        /// <summary>
        /// Unlike the load handler, no progress form is involved here. Only errors are reported,
        /// and both branches return without further work.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender,
                                                                    RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    MessageBox2.ShowError("程序发生异常：" + e.Error.ToString());
                    return;
                }
                else
                {
                    return;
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

        #region 窗体的大小调整

        #region 变量定义与方法

        /// <summary>
        ///     保存记录鼠标的位置
        /// </summary>
        private EnumMousePointPosition m_MousePointPosition;

        private Point p;

        /// <summary>
        ///     定义带宽
        /// </summary>
        private const int Band = 5;

        /// <summary>
        ///     最小宽度
        /// </summary>
        private const int MinWidth = 10;

        /// <summary>
        ///     最小高度
        /// </summary>
        private const int MinHeight = 10;


        private Point p1;

        #endregion

        #endregion
    }
}
