/*
 * Builds a WinForms review view for one sub-project: a tree of specialties and drawing categories,
 * input panels for project details, and a closable tab strip whose tabs are tracked with their
 * WebView2 controls by tab name. The five-argument constructor packs its arguments into a string
 * array, captures the UI SynchronizationContext, starts a BackgroundWorker, and then blocks in a
 * modal progress form. DoWork reads URLs, the sub-project row and the reviewer identity through
 * WebServiceDAL on a pool thread. It then uses uiContext.Send to build the tree (LoadTree), show
 * or hide panels by project category and fill the combo boxes on the UI thread. The completion
 * handler closes the progress form and shows any exception raised during loading.
 */
#pragma warning disable CS0168

using System;
using Bigdesk8;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevComponents.DotNetBar.Controls;
using System.Data;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using RENVONIX.SGTSC.BIMFACE;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM_View : UserControl
    {
        /// <summary>
        /// Sub-project table read in DoWork; row 0 supplies the project id, the names and the
        /// category codes, and the whole table is passed to SetPanelValue.
        /// </summary>
        DataTable dtDtgcxx;
        string _xmid;
        string _dtgcId;
        public string tzIdAndSclc = "";
        /// <summary>
        /// Review round parsed from the constructor argument; LoadTree treats 0 as the first round,
        /// adding no reply node and always skipping the category named by hfmc.
        /// </summary>
        int _sclc_com;
        /// <summary>
        /// Specialty code passed in by the caller; DoWork tests its first character against the 人防
        /// code and the whole value against the 消防 code, and LoadTree compares it against each
        /// specialty row.
        /// </summary>
        string _sczy_com;
        string _scjlbID;
        /// <summary>
        /// Reviewer identity from GetScrsf, overwritten with "0" when the fifth constructor
        /// argument is "1"; LoadTree passes it to RetrieveWjtz_Sczj.
        /// </summary>
        string _scrsf;
        public string _xmmc;
        public string _dtgcmc;
        /// <summary>
        /// Project category code from row 0; FK and SK select the survey layout in DoWork, and ZX,
        /// JG and LJ select how LoadTree reads the specialty list.
        /// </summary>
        string _gclb_com;
        /// <summary>
        /// Sub-category code from row 0; for ZX and JG projects LoadTree passes only its second
        /// character to ReadSczyxx.
        /// </summary>
        string _gczlb_com;
        public string tzUrl = "";
        public string tzName = "";
        /// <summary>
        /// Set from the first row of the survey sub-item table in LoadTree; it stays empty when
        /// that table has no rows.
        /// </summary>
        public string _kcxmid = "";
        /// <summary>
        /// True only when the fifth constructor argument is exactly "1"; every other value,
        /// including null, leaves it false.
        /// </summary>
        public bool sfhzr = false;
        public string hfName;
        public string tzPath = "";
        public string tzServerName = "";
        /// <summary>
        /// Upload and signed server URLs, both fetched in DoWork before any project data is read.
        /// </summary>
        public string tzUploadUrl;
        public string tzSignedUrl;
        /// <summary>
        /// Shared by the worker thread, which makes the first service calls, and by the UI-thread
        /// delegate, which makes LoadTree's calls.
        /// </summary>
        WebServiceDAL WebDAL = new WebServiceDAL();
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Modal progress form created right after RunWorkerAsync; the completion handlers close
        /// it, which ends the ShowDialog call in the constructor.
        /// </summary>
        private FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        private System.Threading.SynchronizationContext uiContext;
        /// <summary>
        /// Drawing category lookup filled in LoadTree; each specialty's child categories are its
        /// rows whose ParentCode equals that specialty's code.
        /// </summary>
        DataTable dt_tzlb;
        /// <summary>
        /// Survey sub-items for this sub-project; only row 0 is read here, for _kcxmid.
        /// </summary>
        DataTable dt_tzxx_kc;
        /// <summary>
        /// Drawing records for this sub-project, round and reviewer, read in LoadTree with an empty
        /// last argument.
        /// </summary>
        DataTable dt_tzxx_sj;
        private FrmSCYJ _frmSCYJ;
        public bool tzHasAnnot = false;
        /// <summary>
        /// Created in the five-argument constructor and keyed by tab name; the close handler
        /// removes the entry for the tab it closes.
        /// </summary>
        private Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2> dicTzAndWebBrowsers;
        #region
        private const int Band = 5;   // 鼠标有效活动区域
        private const int MinWidth = 10;   // 窗体最小宽度
        private const int MinHeight = 10;  // 窗体最小高度

        //  保存点击按钮左键时的坐标位置
        private Point p;
        //  保存指针的坐标位置
        private Point p1;
        // 保存鼠标信息
        private EnumMousePointPosition m_MousePointPosition;
        #endregion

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
        private DevComponents.DotNetBar.Controls.ComboBoxEx cb_show;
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
        private DevComponents.DotNetBar.ButtonItem btnQueryAIReviewResult;
        /// <summary>
        /// Viewer tab strip; the constructor clears its designer tabs and turns on a close button
        /// on the right of each tab.
        /// </summary>
        private DevComponents.DotNetBar.TabControl tabControl_BIMFACE;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel5;
        private DevComponents.DotNetBar.TabItem tabItem7;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX1;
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
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX2;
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
        /// Builds only the designer controls; no data is loaded, the tab close handler is not
        /// attached and dicTzAndWebBrowsers stays null.
        /// </summary>
        public UC_WjtzSc_BIMFace_BIM_View()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Loads all data before returning: the call blocks until the progress dialog closes, which
        /// happens when the background load completes.
        /// </summary>
        public UC_WjtzSc_BIMFace_BIM_View(string dtgcId, int sclc_com, string sczy_com, string scjlbID,string strsfhzr)
        {
            InitializeComponent();
            tabItem3.Visible = false;
            this.tabControl_BIMFACE.CloseButtonOnTabsVisible = true;
            this.tabControl_BIMFACE.CloseButtonPosition = DevComponents.DotNetBar.eTabCloseButtonPosition.Right;
            // Starts the viewer strip with no tabs, so only tabs added later are shown and
            // closable.
            tabControl_BIMFACE.Tabs.Clear();
            tabControl_BIMFACE.TabItemClose += TabControl_BIMFACE_TabItemClose;
            dicTzAndWebBrowsers = new Dictionary<string, Microsoft.Web.WebView2.WinForms.WebView2>();
            // DoWork reads these back by position (0 id, 1 round, 2 specialty, 3 record id, 4
            // flag), so the order must not change; the round travels as text and is parsed again
            // on the worker thread.
            string[] s = { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };
            BackgroundWorker worker = new BackgroundWorker();
            /*设置可以取消子线程*/
            worker.WorkerSupportsCancellation = true;
            /*设置可以通告进度*/
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork_UC_WjtzSc);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);
            if (!worker.IsBusy)
            {
                // Must be captured on the UI thread before RunWorkerAsync, because DoWork sends
                // all control work through it at once.
                uiContext = System.Threading.SynchronizationContext.Current;
                worker.RunWorkerAsync(s);
                this.frmProcess = new FrmProcess(worker, true);
                // The dialog's modal message loop keeps the UI thread pumping, which lets DoWork's
                // uiContext.Send run while the constructor waits here; a plain blocking wait would
                // leave Send with no thread to run on.
                DialogResult dg = frmProcess.ShowDialog();
                if (dg == DialogResult.OK)
                {
                }
            }
        }

        /// <summary>
        /// Uses the currently selected tab, not the event arguments, for both the dictionary key
        /// and the tab to remove; the ContainsKey guard lets tabs with no registered viewer close
        /// without an exception.
        /// </summary>
        private void TabControl_BIMFACE_TabItemClose(object sender, DevComponents.DotNetBar.TabStripActionEventArgs e)
        {
            if (dicTzAndWebBrowsers.ContainsKey(tabControl_BIMFACE.SelectedTab.Name))
            {
                dicTzAndWebBrowsers.Remove(tabControl_BIMFACE.SelectedTab.Name);
            }
            tabControl_BIMFACE.Tabs.Remove(tabControl_BIMFACE.SelectedTab);
        }

        /// <summary>
        /// Runs on a pool thread; any exception here, including those thrown inside the Send
        /// delegate, reaches the completion handler as e.Error instead of crashing the control.
        /// </summary>
        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {
            string[] s = e.Argument as string[];
            // These fields are written on the worker thread before the Send below, so the
            // UI-thread code can read them.
            _dtgcId = s[0];
            _sclc_com = Bigdesk8.Utilities.ToInt32(s[1]);
            _sczy_com = s[2];
            _scjlbID = s[3];
            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;
            dtDtgcxx = WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            // Assumes the service returned at least one row; an empty table throws here and the
            // load ends through e.Error.
            _xmid = dtDtgcxx.Rows[0]["xmid"].ToString();
            _xmmc = dtDtgcxx.Rows[0]["xmmc"].ToString();
            _dtgcmc = dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            _gclb_com = dtDtgcxx.Rows[0]["gclb_com"].ToString();
            _gczlb_com = dtDtgcxx.Rows[0]["gczlb_com"].ToString();
            // Uses the signed-in user id and type from Global together with the project and
            // specialty to get the reviewer identity.
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;
            if(s[4] == "1")
            {
                sfhzr = true;
                // When the flag is "1", the fetched identity is replaced by "0" before LoadTree
                // uses it in RetrieveWjtz_Sczj.
                _scrsf = "0";
            }
            else
            {
                sfhzr = false;
            }

            // Send is synchronous: the worker waits until the tree and panels are built, so
            // RunWorkerCompleted fires only after the UI is filled in. Exceptions from the
            // delegate are rethrown on the worker thread.
            uiContext.Send(delegate
            {
                LoadTree();
                // Substring(0, 1) throws if _sczy_com is empty; a code whose first character
                // equals the 人防 code text, or that equals the 消防 code, keeps the project-info tab
                // hidden.
                if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() || _sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    tabItem3.Visible = false;
                }

                // FK and SK projects get the survey layout: the building-related panels are
                // hidden, and the survey grade combo is filled from ReadKcdj.
                if (_gclb_com == Common.GclbType.FK.ToString() || _gclb_com == Common.GclbType.SK.ToString())
                {
                    this.lblJzmj.Visible = false;
                    this.txtJzmj.Visible = false;
                    panelSjdj.Visible = false;
                    this.panelJnmb.Visible = false;
                    this.panelLsjzdj.Visible = false;
                    this.panelKzsnyly.Visible = false;
                    this.panelJcxs.Visible = false;
                    this.panelKzdj.Visible = false;
                    this.panelKzsfld.Visible = false;
                    this.panelJgtx.Visible = false;

                    DataTable dtKcdj = WebDAL.ReadKcdj(_gclb_com).ResultObject;
                    BindCombox(this.cmbKcdj, dtKcdj, true);
                }
                else
                {
                    // Every other category hides the survey grade panel and fills the design
                    // grade, structure system and foundation type combos, the last two from the
                    // named code lists.
                    this.panelKcdj.Visible = false;
                    DataTable dtSjdj = WebDAL.ReadSjdj(_gclb_com).ResultObject;
                    BindCombox(this.cmbSjdj, dtSjdj, true);
                    DataTable dtJgtx = WebDAL.ReadCodeInfo("结构体系").ResultObject;
                    BindCombox(this.cmbJgtx, dtJgtx, true);
                    DataTable dtJcxs = WebDAL.ReadCodeInfo("基础形式").ResultObject;
                    BindCombox(this.cmbJcxs, dtJcxs, true);
                }
                // Runs after the combos are bound, so the values SetPanelValue writes from the
                // sub-project row can match their items.
                SetPanelValue(dtDtgcxx);
            }, null);
        }


        /// <summary>
        /// Handles the end of the constructor's load; on an error the progress form is closed
        /// before the message box appears, and finally closes it on the success path as well.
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

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }
        #region 扩展方法

        public void GetOpinions(string scyjfl_com,string sfaqyh_com,string gfbh, string gfmc, string wftwh, string opinions)
        {
        }
        #endregion

        /// <summary>
        /// Shows any worker exception and then closes frmProcess in finally on every path.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    MessageBox2.ShowError("程序发生异常：" + e.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox2.ShowError("程序发生异常：" + ex.ToString());
            }
            finally
            {
                frmProcess.Close();
            }
        }
        #region 加载树
        /// <summary>
        /// Runs on the UI thread inside DoWork's Send. It appends nodes under node_sgtsc without
        /// clearing it first, so a second call would add every node again.
        /// </summary>
        private void LoadTree()
        {
            //----------施工图审查计划书

            node_sgtsc.Tag = new NodeTagObject() { NodeType = NodeType.其他 };

            //load 上传资料
            dt_tzlb = WebDAL.ReadTzlbxx().ResultObject;
            //带出可查的勘察子项
            dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject;
            //首次上车('99999')时传空，重新上车看最高轮次
            dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject;
            // Only the first survey row is used; with no rows _kcxmid keeps its previous value.
            if (dt_tzxx_kc.HasData())
            {
                _kcxmid = dt_tzxx_kc.Rows[0]["kcxmid"].ToString2();
            }
            // A reply node is added only for rounds after the first, and only when IsHfyjs returns
            // true for this project, sub-project and round.
            if (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
            {
                Node nodehfly = new Node();
                nodehfly.Text = "材料信息";
                nodehfly.Tag = new NodeTagObject() { NodeType = NodeType.其他, Object1 = "1201" };
                nodehfly.Image = Minetro.Sczj.Properties.Resources.node1;
                nodehfly.Expanded = true;

                Node node1201 = new Node();
                node1201.Name = "住建回复意见书";
                node1201.Text = "住建回复意见书";
                node1201.Tag = new NodeTagObject() { NodeType = NodeType.其他, Object1 = "120101" };
                node1201.Image = Minetro.Sczj.Properties.Resources.node1;
                node1201.Expanded = true;

                nodehfly.Nodes.Add(node1201);
                // Loads the reply drawings under the "120101" child using fixed codes, with auto
                // "0" and not default, before any specialty nodes are added, so the reply folder
                // comes first under the root.
                LoadTzxx(node1201, Common.Tzfl.施工图审查, "1201", "120101", "0", false);
                node_sgtsc.Nodes.Add(nodehfly);
            }

            //----------施工图审查文件
            DataTable dt_sczy = new DataTable();
            // ZX and JG read specialties by the second character of the sub-category code, which
            // throws if that code is shorter than two characters; LJ uses ReadSczyLS; every other
            // category passes an empty sub-category.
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
                dt_sczy = WebDAL.ReadSczyxx(_gclb_com, "").ResultObject;
            }
            DataTable dt_kcxx = WebDAL.ReadKcXmxxByXmid(_xmid).ResultObject;
            if (dt_kcxx.HasData())
            {
                // Appends one survey row built from the first project survey record. Its CodeDesc
                // stays DBNull, which becomes "" below, so this node never becomes the default
                // folder.
                DataRow dr = dt_sczy.NewRow();
                dr["xmsczy_com"] = dt_kcxx.Rows[0]["sczy_com"];
                dr["xmsczy_name"] = "勘察";
                dr["fl"] = _gclb_com;
                dr["gczlb_com"] = dt_kcxx.Rows[0]["gczlb_com"];
                dt_sczy.Rows.Add(dr);
            }

            // Select returns a separate array, so removing the matched rows from dt_sczy while
            // looping over that array is allowed; rows named BIM never get a node.
            DataRow[] bimAuth = dt_sczy.Select("xmsczy_name = 'BIM'");
            if (bimAuth != null && bimAuth.Any())
            {
                foreach (var item in bimAuth)
                {
                    dt_sczy.Rows.Remove(item);
                }

            }

            // Count is read on each pass, so the survey row appended above and the BIM removals
            // are both reflected.
            for (int i = 0; i < dt_sczy.Rows.Count; i++)
            {
                //主树层
                string xmsczy_com = dt_sczy.Rows[i]["xmsczy_com"].ToString();
                string xmsczy_name = dt_sczy.Rows[i]["xmsczy_name"].ToString();
                string codeDesc = dt_sczy.Rows[i]["CodeDesc"].ToString();
                // 消防 rows and names starting with 人防 get no node. Because of &&, the Substring is
                // skipped for 消防, but any other name shorter than two characters throws here.
                if (xmsczy_name != "消防" && xmsczy_name.Substring(0, 2) != "人防")
                {
                    Node node = new Node();
                    node.DragDropEnabled = false;
                    node.Text = xmsczy_name;
                    node.Tag = new NodeTagObject() { NodeType = NodeType.其他, Object1 = xmsczy_com };
                    node.Image = Minetro.Sczj.Properties.Resources.node1;

                    string isauto = string.Empty;
                    // Marks a specialty as auto-expanded when it matches the current specialty,
                    // when the 人防 code text followed by this code equals it (for code "3", the
                    // current code must be that text plus "3"), when the current specialty is 消防,
                    // when the project is LJ, or when CodeDesc is 技术审查文件.
                    if (xmsczy_com == this._sczy_com ||
                        Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() + xmsczy_com == this._sczy_com ||
                        this._sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() ||
                         this._gclb_com == Common.GclbType.LJ.ToString() ||
                        codeDesc == "技术审查文件")
                    {
                        isauto = "1";
                        node.Expanded = true;
                    }
                    else
                    {
                        isauto = "0";
                        node.Expanded = false;
                    }

                    //默认施工图审查文件夹
                    bool isdefault = false;
                    // Only a technical-review folder is marked as default; LoadTzxx receives this
                    // flag along with isauto.
                    if (codeDesc == "技术审查文件")
                    {
                        isdefault = true;
                    }

                    // Child categories are the dt_tzlb rows whose ParentCode is this specialty's
                    // code, sorted by OrderID.
                    DataRow[] dr = dt_tzlb.Select(" ParentCode = '" + xmsczy_com + "' ", "OrderID");
                    int cdr = dr.Length;
                    for (int j = 0; j < cdr; j++)
                    {
                        //子节点的父节点
                        string tzlb = dr[j]["CodeInfo"].ToString();
                        string tzlb_code = dr[j]["Code"].ToString();
                        //增加施工图审查子节点
                        if ((_sclc_com == 0 || (this._sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)) && tzlb == dt_tzlb.Rows[0]["hfmc"].ToString())
                        {
                            continue;
                        }

                        List<Bigdesk8.Data.IDataItem> dataItems = new List<Bigdesk8.Data.IDataItem>();
                        DataUtility.AddDataItem(dataItems, "Tzlb", tzlb);
                        DataUtility.AddDataItem(dataItems, "Tzlb_code", tzlb_code);
                        DataUtility.AddDataItem(dataItems, "Sczy", xmsczy_name);
                        DataUtility.AddDataItem(dataItems, "Sczy_code", xmsczy_com);
                        DataUtility.AddDataItem(dataItems, "TzFl", Common.Tzfl.施工图审查.ToString());

                        Node node_tzlb = new Node();
                        node_tzlb.DragDropEnabled = false;
                        node_tzlb.Name = tzlb;
                        node_tzlb.Text = tzlb;
                        node_tzlb.Tag = new NodeTagObject() { NodeType = NodeType.其他, Object1 = tzlb_code };
                        node_tzlb.Image = Minetro.Sczj.Properties.Resources.node1;
                        node_tzlb.Expanded = true;
                        node.Nodes.Add(node_tzlb);
                        // Loads the drawings for this specialty and category into the node just
                        // added, passing the auto-expand and default flags worked out above.
                        LoadTzxx(node_tzlb, Common.Tzfl.施工图审查, xmsczy_com, tzlb_code, isauto, isdefault);
                    }
                    // The specialty node is added even when it has no category children.
                    node_sgtsc.Nodes.Add(node);
                }

            }
            // Runs after every tree node exists and after dt_tzxx_sj has been read above.
            LoadYjxx();
        }

        #endregion
    }
}
