/*
 * A user control for reviewing drawings. Its parameterized constructor sets up a closable tab
 * strip for drawing viewers and starts a background worker, then blocks on a modal progress form
 * until loading ends. The worker reads the unit-project row and the reviewer identity through
 * WebServiceDAL and stores them in fields. It then uses uiContext.Send to run the control work on
 * the UI thread: LoadTree builds the specialty and drawing-category tree, and panels are shown or
 * hidden by project category. The completion handler reports any error and closes the progress
 * form, which lets the constructor return. uiContext must be captured before the worker starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.AdvTree;
using Minetro.Sczj.Properties;
using DevComponents.DotNetBar;
using ICSharpCode.SharpZipLib.Zip;
using RENVONIX.SGTSC.BIMFACE;
using System.Web;
using Bigdesk8;
using Bigdesk8.Data;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM : UserControl
    {
        /// <summary>
        /// Filled in DoWork from ReadDtgcxxByDtgcID. Only row 0 is read, for the project fields
        /// below, and the whole table is passed to SetPanelValue.
        /// </summary>
        DataTable dtDtgcxx = new DataTable();
        /// <summary>
        /// The fields from here to _gczlb_com are set in DoWork before the UI delegate runs.
        /// LoadTree reads them through uiContext.Send, so it must not be called before DoWork has
        /// assigned them.
        /// </summary>
        string _xmid;
        string _dtgcId;
        int _sclc_com;
        string _sczy_com;
        string _scjlbID;
        string _scrsf;
        public string _xmmc;
        public string _dtgcmc;
        string _gclb_com;
        string _gczlb_com;
        public string tzIdAndSclc;
        public string tzUrl;
        public string tzName;
        public string _kcxmid;
        public bool sfhzr;
        public string hfName;
        public string tzPath;
        public string tzServerName;
        /// <summary>
        /// tzUploadUrl and tzSignedUrl are fetched in DoWork by passing the UrlType enum name as a
        /// string.
        /// </summary>
        public string tzUploadUrl;
        public string tzSignedUrl;
        public bool tzHasAnnot = false;


        /// <summary>
        /// Every data read goes through this object. The code reads ResultObject straight off each
        /// result without any other check.
        /// </summary>
        private WebServiceDAL WebDAL = new WebServiceDAL();
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Modal progress dialog shown by the constructor. Either completion handler closes it.
        /// </summary>
        FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        System.Threading.SynchronizationContext uiContext;

        /// <summary>
        /// Drawing-category table that LoadTree filters by ParentCode. Its row 0 also supplies the
        /// hfmc name that is skipped in the category loop.
        /// </summary>
        private DataTable dt_tzlb;
        /// <summary>
        /// Its first row, when present, supplies _kcxmid.
        /// </summary>
        private DataTable dt_tzxx_kc;
        /// <summary>
        /// Loaded with _sclc_com and _scrsf, so it depends on the sfhzr override made in DoWork.
        /// </summary>
        private DataTable dt_tzxx_sj;
        FrmSCYJ _frmSCYJ;

        //存储每个图纸对应的BIMFaceWebBrowser控件，主要方便取得每个审查图纸的批注、高亮列表（使用JavaScript)
        Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2> dicTzAndWebBrowsers;

        #region 2-这些变量都是用于改变DataGridView.Columns[0].Width的宽度的。

        //定义定位点所在的边的宽度
        private const int Band = 5;
        //定义窗体在最小的情况下的宽度
        private const int MinWidth = 10;
        //定义窗体在最小的情况下的高度
        private const int MinHeight = 10;
        //用于记录鼠标的位置
        private EnumMousePointPosition m_MousePointPosition;
        //两个MousePoint，方便编写
        private Point p = new Point(0, 0);
        private Point p1 = new Point(0, 0);
        #endregion  2-这些变量都是用于改变DataGridView.Columns[0].Width的宽度的

        #region

        /// <summary>
        /// Designer-created controls. The parameterized constructor and DoWork touch tabItem3,
        /// tabControl_BIMFACE, node_sgtsc and the panels only after InitializeComponent has created
        /// them.
        /// </summary>
        private PanelEx panelEx1;
        private AdvTree advTree1;
        private Node node_sgtsc;
        private NodeConnector nodeConnector1;
        private ElementStyle elementStyle1;
        private Node node7;
        private Node node9;
        private Node node10;
        private Node node11;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private TabControlPanel tabControlPanel1;
        private TabItem tabItem1;
        private TabControlPanel tabControlPanel2;
        private TabItem tabItem2;
        private PanelEx panelEx2;
        private PanelEx panel_Left;
        private ExpandableSplitter expandableSplitter2;
        private Bar bar1;
        private ButtonItem buttonItem2;
        private ButtonItem buttonItem3;
        private Bar bar2;
        private ButtonItem buttonItem1;
        private ButtonItem btnCheck;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ToolSmCheck;
        private ButtonItem btnSplitScreen;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem ToolCopy;
        private TabControlPanel ControlPanel_Zx;
        private Bar bar5;
        private ButtonItem btnSaveXmxx;
        private TabItem tabItem3;
        private DevComponents.DotNetBar.Controls.GroupPanel PanelXmxx;
        private LabelX lblJnmb;
        private Panel panelJnmb;
        private RadioButton radioButton7;
        private RadioButton radioButton4;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private Panel panelLsjzdj;
        private RadioButton radioButton8;
        private RadioButton radioButton9;
        private RadioButton radioButton10;
        private RadioButton radioButton11;
        private LabelX lblLsjzdj;
        private Panel panelKzsnyly;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX9;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX5;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX6;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX7;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX8;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX4;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX3;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX2;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;
        private LabelX lblKzsnyly;
        private Panel panelJcxs;
        private LabelX lblJcxs;
        private Panel panelKzsfld;
        private RadioButton radioButton23;
        private RadioButton radioButton24;
        private RadioButton radioButton25;
        private LabelX lblKzsfld;
        private Panel panelKzdj;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX29;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX30;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX31;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX32;
        private LabelX lblKzdj;
        private Panel panelKcdj;
        private LabelX lblKcdj;
        private ComboBox cmbKcdj;
        private Panel panelGd;
        private DevComponents.DotNetBar.Controls.TextBoxX txtCs_dx;
        private LabelX lblCs_dx;
        private DevComponents.DotNetBar.Controls.TextBoxX txtCs_ds;
        private LabelX lblCs_ds;
        private DevComponents.DotNetBar.Controls.TextBoxX txtJzmj;
        private LabelX lblJzmj;
        private DevComponents.DotNetBar.Controls.TextBoxX txtgd;
        private LabelX lblgd;
        private Panel panelSjdj;
        private LabelX lblSjdj;
        private ComboBox cmbSjdj;
        private Panel panelKzsflb;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX26;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX27;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX28;
        private LabelX lblKzsflb;
        private Panel panelCdlb;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX15;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX18;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX24;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX25;
        private LabelX lblCdlb;
        private ToolStripMenuItem ToolSplitScreen;
        private DevComponents.DotNetBar.TabControl tabControl2;
        private TabControlPanel tabControlPanel3;
        private PanelEx panelEx3;
        private Bar bar3;
        private TabItem tabItem4;
        private Bar bar4;
        private ButtonItem btnAddYj;
        private TabItem tabItem6;
        private TabControlPanel tabControlPanel4;
        private TabItem tabItem5;
        private PanelEx panelEx4;
        private ToolStripMenuItem ToolZg;
        private ToolStripMenuItem ToolQxZg;
        private Panel panelJgtx;
        private LabelX labelX5;
        private ComboBox cmbJgtx;
        private Panel panel2;
        private RadioButton radioButton12;
        private RadioButton radioButton13;
        private LabelX labelX6;
        private ComboBox cmbJcxs;
        private Panel panel3;
        private LabelX labelX7;
        private Bigdesk8.Windows.Controls.DBMemoBox txtsygn;
        private Panel panel5;
        private Bigdesk8.Windows.Controls.DBMemoBox txtjzyt;
        private LabelX labelX9;
        private Panel panel4;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX10;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX11;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX13;
        private LabelX labelX8;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX12;
        private ButtonItem btnDelYj;
        private ButtonItem btnAddscyj;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cb_show;
        private Panel panelFloat;
        private ButtonX btn_openScyj;
        private Panel panel6;
        private TextBox txt_wftwh;
        private LabelX lbl_gfbh;
        private TextBox txt_gfbh;
        private LabelX lbl_gfmc;
        private TextBox txt_gfmc;
        private LabelX lbl_wftwh;
        private CheckBox chk_sfjryjs;
        private LabelX labelX4;
        private Panel panel1;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private LabelX labelX3;
        private ButtonX btn_Colse;
        private ButtonX btn_Save;
        private TextBox txt_Scyj;
        private ComboBox ddl_yjfl;
        private CheckBox chk_sfAqyh;
        private LabelX labelX2;
        private LabelX labelX1;
        private LabelX lblsfAqx;
        private ButtonItem btnQueryAIReviewResult;
        private DevComponents.DotNetBar.TabControl tabControl_BIMFACE;
        private TabControlPanel tabControlPanel5;
        private TabItem tabItem7;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX1;
        private DataGridViewTextBoxColumn xh;
        private DataGridViewTextBoxColumn Tz_Type;
        private DataGridViewTextBoxColumn sclc;
        private DataGridViewTextBoxColumn sczy;
        private DataGridViewTextBoxColumn sfjryjs;
        private DataGridViewTextBoxColumn scyj;
        private DataGridViewTextBoxColumn TzFileName;
        private DataGridViewTextBoxColumn TzxxID;
        private DataGridViewTextBoxColumn dtgcID;
        private DataGridViewTextBoxColumn xmsczy_com;
        private DataGridViewTextBoxColumn sclc_com;
        private DataGridViewTextBoxColumn scr_sf;
        private DataGridViewTextBoxColumn scjlbID;
        private DataGridViewTextBoxColumn scyjbID;
        private DataGridViewTextBoxColumn BIMFaceFileId;
        private DataGridViewTextBoxColumn BIMAnnotationList;
        private DataGridViewTextBoxColumn BIMAnnotationCurrentState;
        private DataGridViewTextBoxColumn TZ_Sczy_code;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX2;
        private DataGridViewTextBoxColumn xh_QTZY;
        private DataGridViewTextBoxColumn Tz_Type_QTZY;
        private DataGridViewTextBoxColumn sclc_QTZY;
        private DataGridViewTextBoxColumn sczy_QTZY;
        private DataGridViewTextBoxColumn sfjryjs_QTZY;
        private DataGridViewTextBoxColumn scyj_QTZY;
        private DataGridViewTextBoxColumn TzFileName_QTZY;
        private DataGridViewTextBoxColumn TzxxID_QTZY;
        private DataGridViewTextBoxColumn dtgcID_QTZY;
        private DataGridViewTextBoxColumn xmsczy_com_QTZY;
        private DataGridViewTextBoxColumn sclc_com_QTZY;
        private DataGridViewTextBoxColumn scr_sf_QTZY;
        private DataGridViewTextBoxColumn scjlbID_QTZY;
        private DataGridViewTextBoxColumn scyjbID_QTZY;
        private DataGridViewTextBoxColumn BIMFaceFileId_QTZY;
        private DataGridViewTextBoxColumn BIMAnnotationList_QTZY;
        private DataGridViewTextBoxColumn BIMAnnotationCurrentState_QTZY;
        private DataGridViewTextBoxColumn TZ_Sczy_code_QTZY;
        private IContainer components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds only the controls. It starts no load, so the data fields, uiContext and
        /// dicTzAndWebBrowsers are left unset.
        /// </summary>
        public UC_WjtzSc_BIMFace_BIM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the controls, then loads the data synchronously from the caller's point of view:
        /// ShowDialog does not return until the worker's completion handler closes the progress
        /// form.
        /// </summary>
        public UC_WjtzSc_BIMFace_BIM(string dtgcId, int sclc_com, string sczy_com, string scjlbID, string strsfhzr)
        {
            InitializeComponent();
            // tabItem3 is hidden here for every caller. DoWork only hides it again for 人防 and 消防
            // codes.
            this.tabItem3.Visible = false;

            this.tabControl_BIMFACE.CloseButtonOnTabsVisible = true;
            this.tabControl_BIMFACE.CloseButtonPosition = DevComponents.DotNetBar.eTabCloseButtonPosition.Right;
            // Clears the designer tabs so the strip holds only viewer tabs. The close handler
            // matches each tab to its dictionary entry by tab Name.
            this.tabControl_BIMFACE.Tabs.Clear();
            this.tabControl_BIMFACE.TabItemClose += TabControl_BIMFACE_TabItemClose;

            dicTzAndWebBrowsers = new Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2>();

            // The arguments are packed as strings at fixed indexes 0 to 4, which DoWork reads back
            // in the same order. sclc_com goes through ToString here and is parsed back with
            // ToInt32.
            string[] arrValues = new string[] { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };
            BackgroundWorker backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork_UC_WjtzSc);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);
            if (!backgroundWorker1.IsBusy)
            {
                // Captured on the constructing thread before RunWorkerAsync, because DoWork calls
                // uiContext.Send. ShowDialog keeps pumping messages, so those Send calls can run
                // on the UI thread while the dialog is open.
                uiContext = System.Threading.SynchronizationContext.Current;
                backgroundWorker1.RunWorkerAsync(arrValues);
                this.frmProcess = new FrmProcess(backgroundWorker1, true);
                DialogResult result = this.frmProcess.ShowDialog();
                if (result == DialogResult.OK)
                {
                }
            }
        }

        #endregion  Constructors

        #region BackgroundWorker - UC_WjtzSc

        /// <summary>
        /// Works on the currently selected tab. Its WebView2 entry is removed first, so the
        /// dictionary keeps no viewer for a closed tab. A tab with no entry is still removed,
        /// because of the ContainsKey guard.
        /// </summary>
        private void TabControl_BIMFACE_TabItemClose(object sender, DevComponents.DotNetBar.TabStripActionEventArgs e)
        {
            if (dicTzAndWebBrowsers.ContainsKey(this.tabControl_BIMFACE.SelectedTab.Name))
            {
                dicTzAndWebBrowsers.Remove(this.tabControl_BIMFACE.SelectedTab.Name);
            }
            this.tabControl_BIMFACE.Tabs.Remove(this.tabControl_BIMFACE.SelectedTab);
        }
        /// <summary>
        /// Runs on a worker thread. The web-service reads and field assignments happen here, and
        /// everything that touches controls goes through uiContext.Send. Any exception thrown here
        /// ends the work and reaches RunWorkerCompleted as e.Error.
        /// </summary>
        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {

            string[] arrValues = (string[])e.Argument;
            _dtgcId = arrValues[0];
            _sclc_com = Bigdesk8.Utilities.ToInt32(arrValues[1]);
            _sczy_com = arrValues[2];
            _scjlbID = arrValues[3];

            this.tzUploadUrl = this.WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            this.tzSignedUrl = this.WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;

            //工程信息                                                                                                                                                                                                        
            dtDtgcxx = WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            // Assumes at least one row. With an empty table, Rows[0] throws, and the failure shows
            // up as e.Error in the completion handler.
            _xmid = dtDtgcxx.Rows[0]["xmid"].ToString();
            _xmmc = dtDtgcxx.Rows[0]["xmmc"].ToString();
            _dtgcmc = dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            _gclb_com = dtDtgcxx.Rows[0]["gclb_com"].ToString();
            _gczlb_com = dtDtgcxx.Rows[0]["gczlb_com"].ToString();

            // The reviewer identity comes from the service for the current user. When argument 4
            // is exactly "1", sfhzr becomes true and _scrsf is forced to "0". Any other value,
            // null included, keeps the service value and leaves sfhzr false. This must happen
            // before the Send, because LoadTree passes _scrsf to RetrieveWjtz_Sczj.
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;
            if (arrValues[4] == "1")
            {
                sfhzr = true;
                _scrsf = "0";
            }
            else
            {
                sfhzr = false;
            }

            // Send is synchronous, so the worker waits for the delegate to finish. The data reads
            // made inside it, in LoadTree and the Read* calls below, therefore run on the UI
            // thread.
            uiContext.Send(delegate
            {
                LoadTree();
                // Only the first character of _sczy_com is compared with the 人防 value, so any code
                // starting with it matches. This is the prefixed form that LoadTree builds as the
                // 人防 value plus a specialty id. 消防 must match the whole code.
                if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString() || _sczy_com == ((int)Common.Xmsczy.消防).ToString())
                {
                    this.tabItem3.Visible = false;
                }
                // FK and SK categories hide the area field and the design-related panels and keep
                // only the Kcdj panel with its combo. Every other category hides the Kcdj panel
                // and fills the Sjdj, Jgtx and Jcxs combos instead.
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

                    DataTable dt_Kcdj = WebDAL.ReadKcdj(_gclb_com).ResultObject;
                    this.BindCombox(cmbKcdj, dt_Kcdj, true);
                }
                else
                {
                    panelKcdj.Visible = false;

                    DataTable dt_Sjdj = WebDAL.ReadSjdj(_gclb_com).ResultObject;
                    this.BindCombox(cmbSjdj, dt_Sjdj, true);

                    DataTable dt_Jgtx = WebDAL.ReadCodeInfo("结构体系").ResultObject;
                    this.BindCombox(cmbJgtx, dt_Jgtx, true);

                    DataTable dt_jcxs = WebDAL.ReadCodeInfo("基础形式").ResultObject;
                    this.BindCombox(cmbJcxs, dt_jcxs, true);
                }

                // Runs last, after the combo boxes for this category have been bound.
                SetPanelValue(dtDtgcxx);
            }, null);
        }
        /// <summary>
        /// Because the worker was started on the UI thread, this runs there. On error it closes the
        /// form and shows the full exception text. The finally block closes the progress form on
        /// every path, success included, and that ends the constructor's ShowDialog.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted_UC_WjtzSc(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    frmProcess.Close();
                    MessageBox2.ShowError("程序发生异常：" + e.Error);
                    return;
                }
            }
            catch (Exception exp)
            {
                frmProcess.Close();
                MessageBox2.ShowError("程序发生异常：" + exp);
            }
            finally
            {
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        public void GetOpinions(string scyjfl_com, string sfaqyh_com, string gfbh, string gfmc, string wftwh, string opinions)
        {
        }

        /// <summary>
        /// Uses the same error-report and close pattern as the UC_WjtzSc completion handler.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    frmProcess.Close();
                    MessageBox2.ShowError("程序发生异常：" + e.Error);
                    return;
                }
            }
            catch (Exception exp)
            {
                frmProcess.Close();
                MessageBox2.ShowError("程序发生异常：" + exp);
            }
            finally
            {
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }
        }

        #endregion BackgroundWorker - UC_WjtzSc

        #region  加载Tree

        /// <summary>
        /// Runs inside the Send delegate, on the UI thread. Children are added under node_sgtsc in
        /// this order: an optional "材料信息" folder, then one node per review specialty with its
        /// drawing categories, then the opinion nodes from LoadYjxx.
        /// </summary>
        private void LoadTree()
        {
            NodeTagObject NodeTag = new NodeTagObject
            {
                NodeType = NodeType.LocFold
            };
            node_sgtsc.Tag = NodeTag;

            // All three tables are loaded before any node is built. dt_tzlb drives the category
            // nodes of every specialty.
            dt_tzlb = WebDAL.ReadTzlbxx().ResultObject;
            dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject;
            dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject;

            // _kcxmid is taken from the first row only when the table has data. Otherwise it keeps
            // its earlier value.
            if (Bigdesk8.Utilities.HasData(dt_tzxx_kc))
            {
                _kcxmid = Bigdesk8.Utilities.ToString2(dt_tzxx_kc.Rows[0]["kcxmid"]);
            }
            #region//查询是否存在回复意见书，如果存在则“材料信息”节点中加载回复意见书“回复意见书.pdf”

            // When _sclc_com is 0, the && short-circuits and IsHfyjs is not called. The folder and
            // child codes "1201" and "120101" are passed to LoadTzxx in the places where a
            // specialty id and a category code normally go, with expansion "0".
            if (_sclc_com != 0 && this.WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
            {
                #region 材料信息
                Node node_clxx = new Node();
                node_clxx.Text = "材料信息";
                NodeTag = new NodeTagObject
                {
                    NodeType = NodeType.LocFold,
                    Object1 = "1201"
                };
                node_clxx.Tag = NodeTag;
                node_clxx.Image = Resources.node1;
                node_clxx.Expanded = true;

                Node node_clxx_SGTSCZX_hfysy = new Node();
                node_clxx_SGTSCZX_hfysy.Name = "住建回复意见书";
                node_clxx_SGTSCZX_hfysy.Text = "住建回复意见书";
                NodeTag = new NodeTagObject
                {
                    NodeType = NodeType.LocFold,
                    Object1 = "120101"
                };
                node_clxx_SGTSCZX_hfysy.Tag = NodeTag;
                node_clxx_SGTSCZX_hfysy.Image = Resources.node1;
                node_clxx_SGTSCZX_hfysy.Expanded = true;

                node_clxx.Nodes.Add(node_clxx_SGTSCZX_hfysy);
                LoadTzxx(node_clxx_SGTSCZX_hfysy, Common.Tzfl.施工图审查, "1201", "120101", "0", false);
                node_sgtsc.Nodes.Add(node_clxx);
                #endregion
            }

            #endregion

            System.Data.DataTable dt_sczy = new System.Data.DataTable();

            // Chooses the specialty source by category. ZX and JG filter by the second character
            // of _gczlb_com, so for "AB" the filter is "B", and that field needs at least two
            // characters. LJ uses ReadSczyLS. All others pass an empty filter.
            if (_gclb_com == Common.GclbType.ZX.ToString() || _gclb_com == Common.GclbType.JG.ToString())
            {
                dt_sczy = WebDAL.ReadSczyxx(_gclb_com, _gczlb_com.Substring(1, 1)).ResultObject;
            }
            else if (_gclb_com == Common.GclbType.LJ.ToString())
            {
                dt_sczy = WebDAL.ReadSczyLS(_gclb_com).ResultObject;
            }
            else
            {
                dt_sczy = WebDAL.ReadSczyxx(_gclb_com, string.Empty).ResultObject;
            }

            // If the project has a record from ReadKcXmxxByXmid, a "勘察" specialty row is appended
            // using that record's codes. Its CodeDesc is left unset, so _fl reads as an empty
            // string for it.
            DataTable _dtKcXmxx = this.WebDAL.ReadKcXmxxByXmid(_xmid).ResultObject;
            if (Bigdesk8.Utilities.HasData(_dtKcXmxx))
            {
                DataRow dr_addRow = dt_sczy.NewRow();
                dr_addRow["xmsczy_com"] = _dtKcXmxx.Rows[0]["sczy_com"];
                dr_addRow["xmsczy_name"] = "勘察";
                dr_addRow["fl"] = _gclb_com;
                dr_addRow["gczlb_com"] = _dtKcXmxx.Rows[0]["gczlb_com"];
                dt_sczy.Rows.Add(dr_addRow);
            }

            // Select returns a separate array of rows, so rows named BIM can be removed from the
            // table while looping over that array.
            System.Data.DataRow[] dataRows = dt_sczy.Select("xmsczy_name = 'BIM'");
            if (dataRows != null && dataRows.Length > 0)
            {
                foreach (System.Data.DataRow dr in dataRows)
                {
                    dt_sczy.Rows.Remove(dr);
                }
            }

            for (int i = 0; i < dt_sczy.Rows.Count; i++)
            {
                string _sczyid = dt_sczy.Rows[i]["xmsczy_com"].ToString();
                string _sczyname = dt_sczy.Rows[i]["xmsczy_name"].ToString();
                string _fl = dt_sczy.Rows[i]["CodeDesc"].ToString();

                // The 消防 specialty and any name starting with 人防 get no node. Substring(0, 2)
                // requires every name that is not 消防 to have at least two characters.
                if (_sczyname == "消防" || _sczyname.Substring(0, 2) == "人防")
                {
                    continue;
                }
                Node node_sczy = new Node();
                node_sczy.DragDropEnabled = false;
                node_sczy.Text = _sczyname;
                NodeTag = new NodeTagObject
                {
                    NodeType = NodeType.LocFold,
                    Object1 = _sczyid
                };
                node_sczy.Tag = NodeTag;
                node_sczy.Image = Resources.node1;

                string _expanded = string.Empty; ;
                // A specialty starts expanded when any of these holds: its id is the requested
                // _sczy_com; the requested code is the 人防 value followed by this id; the requested
                // code is 消防; the category is LJ; or its CodeDesc is "技术审查文件". _expanded passes
                // the same decision to LoadTzxx as "1" or "0".
                if (
                    (_sczyid == _sczy_com) || (Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() + _sczyid == _sczy_com) || (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString()) || (_gclb_com == Common.GclbType.LJ.ToString())
                    || (_fl == "技术审查文件")
                    )
                {
                    _expanded = "1";
                    node_sczy.Expanded = true;
                }
                else
                {
                    _expanded = "0";
                    node_sczy.Expanded = false;
                }

                // Set only for rows whose CodeDesc is "技术审查文件". The appended "勘察" row, with its
                // empty CodeDesc, is never flagged.
                bool _isSggcsczx = false;
                if (_fl == "技术审查文件")
                {
                    _isSggcsczx = true;
                }

                // Takes the categories whose ParentCode is this specialty id, ordered by OrderID.
                // Doubling single quotes keeps the filter expression valid when an id contains
                // one.
                DataRow[] drlist = dt_tzlb.Select(" ParentCode = '" + _sczyid.Replace("'", "''") + "' ", "OrderID");
                int _rowCt = drlist.Length;
                for (int j = 0; j < _rowCt; j++)
                {
                    string _Tzlb = drlist[j]["CodeInfo"].ToString();
                    string _Tzlb_code = drlist[j]["Code"].ToString();

                    // The category named by dt_tzlb row 0's hfmc is skipped when _sclc_com is 0,
                    // or when it is non-zero and IsHfyjs is true. It therefore appears only in a
                    // non-zero round that has no reply letter, which is exactly the case where no
                    // "材料信息" folder was added. IsHfyjs is called again for every category row.
                    if ((_sclc_com == 0 || _sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject) && _Tzlb == dt_tzlb.Rows[0]["hfmc"].ToString())
                    {
                        continue;
                    }

                    List<IDataItem> list = new List<IDataItem>();
                    DataUtility.AddDataItem(list, "Tzlb", _Tzlb);
                    DataUtility.AddDataItem(list, "Tzlb_code", _Tzlb_code);
                    DataUtility.AddDataItem(list, "Sczy", _sczyname);
                    DataUtility.AddDataItem(list, "Sczy_code", _sczyid);
                    DataUtility.AddDataItem(list, "TzFl", Common.Tzfl.施工图审查.ToString());

                    Node node_tzlb = new Node();
                    node_tzlb.DragDropEnabled = false;
                    node_tzlb.Name = _Tzlb;
                    node_tzlb.Text = _Tzlb;
                    NodeTag = new NodeTagObject
                    {
                        NodeType = NodeType.LocFold,
                        Object1 = _Tzlb_code
                    };
                    node_tzlb.Tag = NodeTag;
                    node_tzlb.Image = Resources.node1;
                    node_tzlb.Expanded = true;
                    node_sczy.Nodes.Add(node_tzlb);
                    // Fills the category node with its drawings, passing the specialty's expansion
                    // flag and its 技术审查文件 flag.
                    LoadTzxx(node_tzlb, Common.Tzfl.施工图审查, _sczyid, _Tzlb_code, _expanded, _isSggcsczx);
                }
                // The specialty node is added even when no categories matched, so it can appear
                // with no children.
                node_sgtsc.Nodes.Add(node_sczy);
            }

            //意见信息
            LoadYjxx();
        }

        #endregion 加载Tree
    }
}
