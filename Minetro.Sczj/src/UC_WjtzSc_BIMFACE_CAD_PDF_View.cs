/*
 * Builds a review control that, when created with its five-argument constructor, loads project
 * data on a background worker while a modal progress form is shown, then sets up the PDF viewer,
 * tree, tabs and property panels on the UI thread. The worker thread writes the arguments and web
 * service results into the instance fields. Every control access goes through uiContext.Send, so
 * the UI context must be captured before the worker starts. The completed handler closes the
 * progress form, which lets the constructor's ShowDialog return. A second pair of worker handlers
 * opens the PDF at tzPath and fills annotations for the drawing in tzIdAndSclc; GetOpinions copies
 * opinion values into the opinion form; closing a drawing tab removes that drawing's WebView2 from
 * the dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AxAnyPDFActiveXLib;
using Bigdesk8;
using ICSharpCode.SharpZipLib.Zip;
using JWT;
using Minetro.Sczj.SgtscWebService;
using Microsoft.CSharp;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json.Linq;

namespace Minetro.Sczj
{
    /// <summary>
    /// 工程文件选择 控件
    /// </summary>
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF_View : UserControl
    {
        #region 运行参数
        /// <summary>
        /// Filled on the worker thread from ReadDtgcxxByDtgcID; only its first row is read for the
        /// project and category fields, and the whole table is later passed to SetPanelValue.
        /// </summary>
        private DataTable dtDtgcxx;               //单体工程信息表
        private string _xmid;                     //项目ID
        private string _dtgcId;                   //单体工程ID
        /// <summary>
        /// Parsed with Utilities.ToInt32 from the string form the constructor packs into the worker
        /// argument array.
        /// </summary>
        private int _sclc_com;                    //送审流程
        private string _sczy_com;                 //送审专业
        private string _scjlbID;                  //送审记录ID
        /// <summary>
        /// Set from GetScrsf on the worker thread, then replaced with "0" when the caller marks the
        /// user as project leader.
        /// </summary>
        private string _scrsf;                    //送审人的身份
        public string _xmmc;                     //项目名称
        public string _dtgcmc;                    //单体工程名称
        private string _gclb_com;                 //工程类别
        private string _gczlb_com;                //工程子类别
        /// <summary>
        /// Expected as "drawingId|sclc"; BackgroundWorker_DoWork splits it on '|' and reads parts 0
        /// and 1, so a value without '|' throws there.
        /// </summary>
        public string tzIdAndSclc;                //进入当前控件的第一个图纸ID和送审流程
        public string tzUrl;                      //图纸文件存放路径
        public string tzName;                     //图纸名称(上传时显示的图纸名称)
        public string _kcxmid;                    //勘查项目ID

        /// <summary>
        /// True only when the constructor's last argument is exactly "1"; any other string,
        /// including null, leaves it false.
        /// </summary>
        public bool sfhzr;                        //是否是项目负责人 项目负责人可以指定文件发起专业

        #endregion

        #region PDF图纸传递的参数
        public string hfName;                     //恢复名称
        public string tzPath;                     //PDF图纸路径
        public string tzServerName;               //PDF上传时候，给文件定义的名称
        #endregion

        #region CAD图纸传递的参数
        public string tzUploadUrl;                //图纸服务器地址
        public string tzSignedUrl;                //图纸签名服务器的地址
        #endregion

        /// <summary>
        /// One shared instance serves both the worker-thread reads and the UI-thread reads made
        /// inside uiContext.Send.
        /// </summary>
        WebServiceDAL WebDAL = new WebServiceDAL();
        SgtscWebService.SgtscWebService service = new SgtscWebService.SgtscWebService();

        DataTable dt_tzlb;                          //图纸类别
        DataTable dt_tzxx_kc;                       //图纸信息（勘察白图）
        DataTable dt_tzxx_sj;                       //图纸信息（设计施工图）
        private string activeAnnotGuid;             //当前定位的批注guid，防止重复定位

        #region 审查意见参数
        private FrmSCYJ _frmSCYJ;
        #endregion

        #region BIM参数
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        /// <summary>
        /// 控制进度条的控件
        /// </summary>
        private FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        private System.Threading.SynchronizationContext uiContext;
        //存储每个图纸和该图纸对应的控件，key是图纸ID，value是控件WebView2
        Dictionary<string, WebView2> dicTzAndWebBrowsers;

        DataTable dtBIMTZCompareInfo;

        public bool tzHasAnnot = false;

        #endregion

        #region 鼠标拖动参数
        private const int Band = 5;
        private const int MinWidth = 10;
        private const int MinHeight = 10;
        private EnumMousePointPosition m_MousePointPosition;
        private Point p;
        private Point p1;
        #endregion

        #region 参数赋值
        /// <summary>
        /// Only builds the designer controls. No worker runs, so uiContext and dicTzAndWebBrowsers
        /// stay null and no tab-close handler is attached.
        /// </summary>
        public UC_WjtzSc_BIMFACE_CAD_PDF_View()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 传递参数
        /// </summary>
        /// <param name="dtgcId">单体工程ID</param>
        /// <param name="sclc_com">送审流程</param>
        /// <param name="sczy_com">送审专业</param>
        /// <param name="scjlbID">送审记录ID</param>
        public UC_WjtzSc_BIMFACE_CAD_PDF_View(string dtgcId, int sclc_com, string sczy_com, string scjlbID, string strsfhzr)
        {
            // strsfhzr is the project-leader flag ("1" means leader). It travels with the other
            // arguments to the worker as the fifth array element.
            InitializeComponent();

            #region 图纸文档
            // The tab strip is emptied and given close buttons before any drawing tab is added.
            // Its close event is routed to TabControl_BIMFACE_TabItemClose, which keeps the
            // WebView2 dictionary in step with the open tabs.
            tabControl_BIMFACE.CloseButtonOnTabsVisible = true;
            tabControl_BIMFACE.CloseButtonPosition = DevComponents.DotNetBar.eTabCloseButtonPosition.Right;
            tabControl_BIMFACE.Tabs.Clear();
            tabControl_BIMFACE.TabItemClose += TabControl_BIMFACE_TabItemClose;

            #endregion

            #region BIM图纸参数
            // Created before the worker starts, so the dictionary exists before any code can add
            // to it or remove from it.
            dicTzAndWebBrowsers = new Dictionary<string, WebView2>();
            //参数赋值
            string[] strPar = new string[] { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };
            // This worker is a local, separate from the backgroundWorker field. It lives only
            // through the event handlers attached below.
            BackgroundWorker worker = new BackgroundWorker();
            //设置可以刷新进度条
            worker.WorkerReportsProgress = true;
            //设置可以通过调用CancelAsync方法中断异步操作
            worker.WorkerSupportsCancellation = true;
            //Form加载前加载委托
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(BackgroundWorker_DoWork_UC_WjtzSc);
            // Per BackgroundWorker, the completed handler runs on the thread that called
            // RunWorkerAsync when that thread has a synchronization context. Here that is the UI
            // thread, so it can close the progress form directly.
            worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);

            // A worker created two lines earlier is not busy, so this branch runs on every
            // construction.
            if (!worker.IsBusy)
            {
                // Captured on the UI thread before RunWorkerAsync. The DoWork handler calls
                // uiContext.Send at once, so setting it after the start could leave the worker
                // reading null.
                uiContext = System.Threading.SynchronizationContext.Current;
                // The worker starts before ShowDialog. ShowDialog blocks the constructor but pumps
                // messages, and that pumping is what lets the worker's uiContext.Send calls run on
                // the UI thread. A plain blocking wait here would stall both threads. The
                // constructor returns only once the progress form is closed.
                worker.RunWorkerAsync(strPar);

                //创建Form进度条
                frmProcess = new FrmProcess(worker, true);

                //显示Form进度条
                frmProcess.ShowDialog();
            }
            #endregion
        }
        //关闭图层页签时触发的事件
        private void TabControl_BIMFACE_TabItemClose(object sender, DevComponents.DotNetBar.TabStripActionEventArgs e)
        {
            //如果图层存在,将此图层移除
            if (dicTzAndWebBrowsers.ContainsKey(tabControl_BIMFACE.SelectedTab.Name))
            {
                // Removing a key that is absent is guarded by ContainsKey above. Closing a tab
                // that has no WebView2 entry therefore only removes the tab.
                dicTzAndWebBrowsers.Remove(tabControl_BIMFACE.SelectedTab.Name);
            }
            //关闭当前图层页签
            tabControl_BIMFACE.Tabs.Remove(tabControl_BIMFACE.SelectedTab);
        }


        /// <summary>
        /// Form加载前委托，主要加载大道内容
        /// </summary>
        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {
            //取传入的参数
            string[] strPars = ((string[])(e.Argument));
            // Runs on a thread-pool thread. The fields set here are read later by UI-thread code
            // inside Send and by other handlers.
            _dtgcId = strPars[0];
            _sclc_com = Utilities.ToInt32(strPars[1]);
            _sczy_com = strPars[2];
            _scjlbID = strPars[3];

            // Both server addresses are fetched before any drawing is opened; tzUploadUrl and
            // tzSignedUrl are the CAD drawing parameters.
            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;

            // Rows[0] throws if the service returns no rows, and a null ResultObject throws too.
            // Per BackgroundWorker, an exception here ends DoWork and reaches the completed
            // handler as e.Error.
            dtDtgcxx = WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            _xmid = dtDtgcxx.Rows[0]["xmid"].ToString();
            _xmmc = dtDtgcxx.Rows[0]["xmmc"].ToString();
            _dtgcmc = dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            _gclb_com = dtDtgcxx.Rows[0]["gclb_com"].ToString();
            _gczlb_com = dtDtgcxx.Rows[0]["gczlb_com"].ToString();

            // Uses the _xmid read above, so this call must follow the project lookup. For a
            // project leader the result is replaced with "0" just below.
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;

            //判断是否是项目负责人
            if (strPars[4] == "1")
            {
                sfhzr = true;
                _scrsf = "0";
            }
            else
            {
                sfhzr = false;
            }

            // Send is synchronous: the worker waits until this delegate finishes on the UI thread.
            // Everything inside therefore runs on the UI thread, including the WebDAL lookups in
            // the category branch.
            uiContext.Send(delegate
            {
                //****************PDF图纸控件相关参数***************//
                //是否允许批注
                axAnyPDFActiveX1.SetAnnotPermission(5); //设置批注权限
                axAnyPDFActiveX1.SetAnnotContinuousMode(0);   //设置(取消)连续创建批注
                axAnyPDFActiveX1.SetAnnotTipWndShow(0, "");   //设置(关闭)批注提示窗口显示

                // SetTabMenuOpenDirShow(1) is applied only when CompareVersion returns 1, and the
                // next line applies it again regardless of the result.
                string SoVerision = axAnyPDFActiveX1.GetOCXVersion();
                if (DataUtility.CompareVersion(SoVerision) == 1)
                {
                    axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);  //设置包含打开文件目录
                }
                axAnyPDFActiveX1.SetTabMenuOpenDirShow(1);  //设置包含打开文件目录
                axAnyPDFActiveX1.SetTabIconShow(0);    //设置不显示标签前图标
                axAnyPDFActiveX1.SetSidebarShow(0);   //设置不显示侧边书签
                // The first argument picks the toolbox button; buttons 1, 2, 4, 6 and 7 are all
                // turned off with the same 0 flags.
                axAnyPDFActiveX1.SetToolboxButtonShow(1, 0, 0, "");   //关闭旋转工具按钮
                axAnyPDFActiveX1.SetToolboxButtonShow(2, 0, 0, "");   //关闭批注工具按钮
                axAnyPDFActiveX1.SetToolboxButtonShow(4, 0, 0, "");   //关闭选择工具按钮在阅览模式
                axAnyPDFActiveX1.SetToolboxButtonShow(6, 0, 0, "");   //关闭搜索工具按钮
                axAnyPDFActiveX1.SetToolboxButtonShow(7, 0, 0, "");   //关闭版本对比工具按钮   
                // Collapses the annotation toolbox group (id 2) even though its button is hidden
                // above.
                axAnyPDFActiveX1.SetToolboxItemCollapsed(2, "3", "");   //批注工具按钮模式折叠
                axAnyPDFActiveX1.SetDocToolbarButtonShow(1, 0, "");    //关闭逐页完整双页工具按钮
                axAnyPDFActiveX1.SetDocToolbarButtonShow(2, 0, "");    //关闭合并页显示按钮
                axAnyPDFActiveX1.SetDocToolbarButtonShow(3, 0, "");    //关闭向左向右旋转页面
                axAnyPDFActiveX1.SetDocToolbarButtonShow(4, 0, "");    //关闭旋转文档
                //****************PDF图纸控件相关参数***************//

                LoadTree();

                //人防、消防专业不显示此页签
                if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString() || _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    // tabItem3 is the tab holding the project information panel and its save
                    // button.
                    tabItem3.Visible = false;
                }

                //工程类别设置
                if (_gclb_com == Common.GclbType.FK.ToString() || _gclb_com == Common.GclbType.SK.ToString())
                {
                    //异型结构 - 建筑面积输入框不显示
                    //页面调整
                    lblJzmj.Visible = false;
                    // For these categories the building-area box and the design, energy, rating,
                    // structure and foundation panels are hidden. Only the 勘察 grade combo is
                    // filled.
                    txtJzmj.Visible = false;
                    panelSjdj.Visible = false;
                    panelJnmb.Visible = false;
                    panelLsjzdj.Visible = false;
                    panelKzsnyly.Visible = false;
                    panelJcxs.Visible = false;
                    panelKzdj.Visible = false;
                    panelKzsfld.Visible = false;
                    panelJgtx.Visible = false;

                    // The grade list is looked up by the project category, so each category may
                    // get a different list of options.
                    DataTable dtKcdj = WebDAL.ReadKcdj(_gclb_com).ResultObject;
                    BindCombox(cmbKcdj, dtKcdj, true);
                }
                else
                {
                    // The other categories hide the 勘察 grade panel and fill the design grade,
                    // structural system and foundation type combos instead.
                    panelKcdj.Visible = false;

                    DataTable dtSgdj = WebDAL.ReadSjdj(_gclb_com).ResultObject;
                    BindCombox(cmbSjdj, dtSgdj, true);

                    DataTable dtJgtx = WebDAL.ReadCodeInfo("结构体系").ResultObject;
                    BindCombox(cmbJgtx, dtJgtx, true);

                    DataTable dtJcxs = WebDAL.ReadCodeInfo("基础形式").ResultObject;
                    BindCombox(cmbJcxs, dtJcxs, true);
                }

                #region 绑定单体工程信息
                //绑定单体工程信息
                SetPanelValue(dtDtgcxx);
                #endregion
            }, null);
        }

        /// <summary>
        /// 加载完成后关闭进度条
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted_UC_WjtzSc(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. On error the progress form is closed before the message box
            // appears, so the box is not hidden behind the modal progress form.
            try
            {
                if (e.Error != null)
                {
                    frmProcess.Close();
                    MessageBox2.ShowError("程序发生异常：" + e.Error.ToString());
                }
            }
            catch (Exception ex)
            {
                frmProcess.Close();
                MessageBox2.ShowError("程序发生异常：" + ex.ToString());
            }
            finally
            {
                // Runs on success and on failure. Closing the progress form ends ShowDialog in the
                // constructor, so this is what lets construction finish.
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }
        }

        /// <summary>
        /// 加载PDF图纸并显示批注
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // All of its work runs inside Send on the UI thread. It therefore needs uiContext set
            // by the five-argument constructor, and tzPath and tzIdAndSclc assigned before the
            // worker starts.
            uiContext.Send(delegate
            {
                //加载PDF控件
                axAnyPDFActiveX1.Refresh();
                // Refresh comes before OpenFile, and SetReadZoom(0) is applied after the file is
                // open.
                axAnyPDFActiveX1.OpenFile(1, tzPath, "", "");
                axAnyPDFActiveX1.SetReadZoom(0);//按页面大小缩放页面

                //选中的是PDF图纸时，显示批注
                if (Utilities.ToString2(advTree1.SelectedNode.Image.Tag) == "1")
                {
                    //PDF版本图纸
                    FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                }
            }, null);
        }

        /// <summary>
        /// Fills the opinion form from separate values; scyjfl_com picks the category radio button
        /// by its Tag text.
        /// </summary>
        public void GetOpinions(string scyjfl_com, string sfaqyh_com, string gfbh, string gfmc, string wftwh, string opinions)
        {
            // Only direct children of panel1 are checked. When no Tag matches, the previous radio
            // selection stays as it was.
            foreach (Control c in panel1.Controls)
            {
                if (c is RadioButton)
                {
                    RadioButton r = c as RadioButton;
                    if (r.Tag.ToString2() == scyjfl_com)
                    {
                        // Radio buttons in the same container clear each other in WinForms, so
                        // checking the match unchecks the others.
                        r.Checked = true;
                    }
                }
            }
            // A blank or null sfaqyh_com leaves the checkbox unchanged. "1" checks it, and any
            // other value unchecks it.
            if (!string.IsNullOrWhiteSpace(sfaqyh_com))
            {
                chk_sfAqyh.Checked = Utilities.ToInt32(sfaqyh_com) == 1 ? true : false;
            }
            // The four text fields are always overwritten, even with null or empty values.
            txt_gfbh.Text = gfbh;
            txt_gfmc.Text = gfmc;
            txt_wftwh.Text = wftwh;
            txt_Scyj.Text = opinions;
        }

        /// <summary>
        /// BackgroundWorker完成后触发此事件
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unlike the loading handler, this one only reports e.Error and leaves the progress
            // form alone.
            try
            {
                if (e.Error != null)
                {
                    MessageBox2.ShowError("程序发生异常：" + e.Error.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox2.ShowError("程序发生异常：" + ex.ToString());
            }
        }
        #endregion

        #region 控件
        /// <summary>
        /// These are designer fields, set up by InitializeComponent; the constructors call it
        /// before they touch any of them.
        /// </summary>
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
        /// <summary>
        /// The PDF viewer is configured in the loading DoWork handler and opened in
        /// BackgroundWorker_DoWork, both on the UI thread through Send.
        /// </summary>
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
        /// <summary>
        /// Its tabs are matched to dicTzAndWebBrowsers by tab Name, so the close handler can find
        /// the WebView2 stored under a drawing ID.
        /// </summary>
        private DevComponents.DotNetBar.TabControl tabControl_BIMFACE;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel5;
        private DevComponents.DotNetBar.TabItem tabItem7;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel6;
        private DevComponents.DotNetBar.TabItem tabItem8;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX2;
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
        private System.Windows.Forms.DataGridViewTextBoxColumn UniqueName;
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
        private System.Windows.Forms.DataGridViewTextBoxColumn UniqueName_QTZY;
        /// <summary>
        /// The standard designer container for components; it stays null until InitializeComponent
        /// sets it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
