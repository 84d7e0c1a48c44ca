/*
 * Loads and lays out a drawing-review control. The constructor passes its arguments to a
 * BackgroundWorker and blocks on a modal progress form. The worker reads the unit-project record
 * and reviewer role from WebServiceDAL, then uses uiContext.Send to configure the PDF ActiveX
 * viewer, build the drawing tree through LoadTree and bind the attribute combo boxes on the UI
 * thread. The completion handler closes the progress form, which lets the constructor return. A
 * second worker/completion pair opens the drawing at tzPath and fills its annotations, and
 * GetOpinions fills the opinion inputs from values passed to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Bigdesk8;
using DevComponents.AdvTree;
using Minetro.Sczj.Properties;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_Azt : UserControl
    {
        #region 字段
        /// <summary>
        /// Unit-project record from ReadDtgcxxByDtgcID; only its first row is read, for the project
        /// id, name, category and sub-category, and it is later handed to SetPanelValue.
        /// </summary>
        private DataTable dtDtgcxx;
        private string _xmid;
        private string _dtgcId;
        private string _sczy_com;
        private string _scjlbID;
        private string _scrsf;
        public string _dtgcmc;
        private string _gclb_com;
        private string _gczlb_com;
        /// <summary>
        /// Holds a drawing id and a review round joined by '|'; BackgroundWorker_DoWork splits it
        /// and passes both parts to FillAnnot, so it must contain a '|'.
        /// </summary>
        public string tzIdAndSclc;
        public string tzUrl;
        public string tzName;
        public string _kcxmid;

        /// <summary>
        /// Local file that BackgroundWorker_DoWork opens in the PDF viewer; it must be set before
        /// that worker starts.
        /// </summary>
        public string tzPath;
        public string tzServerName;
        public string tzUploadUrl;
        public string tzSignedUrl;
        public bool tzHasAnnot = false;
        #endregion
        /// <summary>
        /// 批注ID
        /// </summary>
        private string activeAnnotGuid;
        private WebServiceDAL WebDAL = new WebServiceDAL();
        private BackgroundWorker backgroundWorker;
        private FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        private System.Threading.SynchronizationContext uiContext;
        private Node nodeSelected;
        private DataTable dt_tzlb;
        private DataTable dt_tzxx_kc;
        private DataTable dt_tzxx_sj;
        /// <summary>
        /// 记录当前打开的所有图纸
        /// </summary>
        private List<string> list_opentzPath = new List<string>();

        private EnumMousePointPosition m_MousePointPosition;
        private Point p;
        private Point p1;

        /// <summary>
        /// 加载记录
        /// </summary>
        /// <param name="dtgcId">单体工程ID</param>
        /// <param name="sclc_com">审查轮次</param>
        /// <param name="sczy_com">审查专业</param>
        /// <param name="scjlbID">该用户的随机ID</param>
        /// <param name="strsfhzr">是否项目负责人（"1"）</param>
        public UC_WjtzSc_Azt(string dtgcId, int sclc_com, string sczy_com, string scjlbID, string strsfhzr)
        {
            InitializeComponent();
            string[] parameters = new string[] { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };

            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork_UC_WjtzSc);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);
            if (!backgroundWorker.IsBusy)
            {
                // Captured before RunWorkerAsync because DoWork reads uiContext as soon as it
                // starts; without it, the Send calls would fail on the worker thread.
                uiContext = System.Threading.SynchronizationContext.Current;
                backgroundWorker.RunWorkerAsync(parameters);
                // ShowDialog blocks the constructor until the completion handler closes
                // frmProcess, so construction finishes only after the tree and panels are loaded.
                frmProcess = new FrmProcess(backgroundWorker, true);
                frmProcess.ShowDialog();
            }
        }

        /// <summary>
        /// 程序第一步要处理的事情
        /// </summary>
        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {
            // The array holds, in order, dtgcId, the round as a string, the specialty code,
            // scjlbID and the project-lead flag, as built in the constructor.
            string[] parameters = (string[])e.Argument;
            _dtgcId = parameters[0];
            _sclc_com = Utilities.ToInt32(parameters[1]);
            _sczy_com = parameters[2];
            _scjlbID = parameters[3];

            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;

            dtDtgcxx = WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            // An empty or missing result throws here on the worker thread; BackgroundWorker hands
            // that exception to the completion handler as e.Error.
            _xmid = dtDtgcxx.Rows[0]["xmid"].ToString();
            _dtgcmc = dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            _gclb_com = dtDtgcxx.Rows[0]["gclb_com"].ToString();
            _gczlb_com = dtDtgcxx.Rows[0]["gczlb_com"].ToString();
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;

            //项目负责人
            if (parameters[4] == "1")
            {
                // A project lead gets "0" in place of the role returned by GetScrsf, and LoadTree
                // passes that value to RetrieveWjtz_Sczj.
                _scrsf = "0";
            }

            // Send blocks the worker until the delegate has run, so every viewer and control call
            // below runs on the UI thread in this order.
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

                // Substring(0, 1) needs a non-empty _sczy_com. The tab is hidden when the code
                // starts with the 人防 value or equals the 消防 value.
                if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString() || _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    tabItem3.Visible = false;
                }

                // For the FK and SK categories, the building-area and design-attribute panels are
                // hidden and only cmbKcdj is bound. Every other category hides panelKcdj and binds
                // the design grade, structure-system and foundation-form lists.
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

                // Runs last inside the delegate, after every combo box above has been given its
                // items.
                SetPanelValue(dtDtgcxx);
            }, null);
        }

        /// <summary>
        /// 第一步要处理的事情执行完之后做的事情
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted_UC_WjtzSc(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // frmProcess is closed before the message box, so the error is not shown behind
                // the modal progress form.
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
                // Runs on every path, so the progress dialog always closes and the blocked
                // constructor always returns, with or without an error.
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }
        }

        /// <summary>
        /// 打开图纸并加载批注
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The whole body runs on the UI thread through Send; the worker thread only waits for
            // it to finish.
            uiContext.Send(delegate
            {
                this.axAnyPDFActiveX1.Refresh();
                axAnyPDFActiveX1.OpenFile(1, tzPath, "", "");
                axAnyPDFActiveX1.SetReadZoom(0);

                // Annotations are loaded only when the selected tree node's image Tag is "1";
                // advTree1 must have a selected node, or this line throws.
                if (Utilities.ToString2(advTree1.SelectedNode.Image.Tag) == "1")
                    FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
            }, null);
        }

        /// <summary>
        /// Reports only errors; unlike the startup handler, it closes no progress form.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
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

        #region 右侧意见类型结束事件
        /// <summary>
        /// 意见类型赋值（专家意见库选择意见后回填）
        /// </summary>
        public void GetOpinions(string scyjfl_com, string sfaqyh_com, string gfbh, string gfmc, string wftwh, string opinions)
        {
            // Every RadioButton directly inside panel1 whose Tag equals scyjfl_com is checked. If
            // no Tag matches, no radio button is changed.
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
            // A blank flag leaves the checkbox as it was; "1" checks it and any other value
            // unchecks it.
            if (!string.IsNullOrWhiteSpace(sfaqyh_com))
            {
                chk_sfAqyh.Checked = Utilities.ToInt32(sfaqyh_com) == 1 ? true : false;
            }
            // The four text boxes are overwritten every time, even with null or empty values.
            this.txt_gfbh.Text = gfbh;
            this.txt_gfmc.Text = gfmc;
            this.txt_wftwh.Text = wftwh;
            this.txt_Scyj.Text = opinions;
        }
        #endregion

        /// <summary> 加载树：专业 - 图纸类别 - 图纸；政策性材料 </summary>
        private void LoadTree()
        {
            dt_tzlb = WebDAL.ReadTzlbxx().ResultObject; //所有专业和文件类型的键值表
            dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject;//勘察设计文件信息
            dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject;//上传文件信息
            if (Utilities.HasData(dt_tzxx_kc))
            {
                _kcxmid = Utilities.ToString2(dt_tzxx_kc.Rows[0]["kcxmid"]);
            }

            //当前审查人为建设单位，且修改轮次不为空时，加载施工图审查回复意见
            if (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
            {
                Node node_sgtscYj = new Node();
                node_sgtscYj.Text = "材料信息";
                node_sgtscYj.Tag = "1201";
                node_sgtscYj.Image = Resources.node1;
                node_sgtscYj.Expanded = true;
                Node nodeChildChild = new Node();
                nodeChildChild.Name = "住建回复意见书";
                nodeChildChild.Text = "住建回复意见书";
                nodeChildChild.Tag = "120101";
                nodeChildChild.Image = Resources.node1;
                nodeChildChild.Expanded = true;
                node_sgtscYj.Nodes.Add(nodeChildChild);
                LoadTzxx(nodeChildChild, Common.Tzfl.施工图审查, "1201", "120101", "0", false);
                node_sgtsc.Nodes.Add(node_sgtscYj);
            }

            //获取该项目需要加载的专业
            DataTable dt_sczy = new DataTable();
            // For ZX and JG projects, the specialty list is filtered by the second character of
            // _gczlb_com, so that string needs at least two characters. LJ uses ReadSczyLS, and
            // all other categories pass an empty filter.
            if (this._gclb_com == Common.GclbType.ZX.ToString() || this._gclb_com == Common.GclbType.JG.ToString())
            {
                dt_sczy = WebDAL.ReadSczyxx(this._gclb_com, this._gczlb_com.Substring(1, 1)).ResultObject;
            }
            else if (this._gclb_com == Common.GclbType.LJ.ToString())
            {
                dt_sczy = WebDAL.ReadSczyLS(this._gclb_com).ResultObject;
            }
            else
            {
                dt_sczy = WebDAL.ReadSczyxx(this._gclb_com, string.Empty).ResultObject;
            }
            //BIM统一到建筑中加载
            foreach (DataRow dr in dt_sczy.Select("xmsczy_name = 'BIM'"))
            {
                dt_sczy.Rows.Remove(dr);
            }
            //把项目接收的勘察也加载
            DataTable dt_kcxx = WebDAL.ReadKcXmxxByXmid(this._xmid).ResultObject;
            if (Utilities.HasData(dt_kcxx))
            {
                // The appended row sets no CodeDesc, so its sczylb reads as an empty string below.
                DataRow dr = dt_sczy.NewRow();
                dr["xmsczy_com"] = dt_kcxx.Rows[0]["sczy_com"];
                dr["xmsczy_name"] = "勘察";
                dr["fl"] = this._gclb_com;
                dr["gczlb_com"] = dt_kcxx.Rows[0]["gczlb_com"];
                dt_sczy.Rows.Add(dr);
            }

            for (int i = 0; i < dt_sczy.Rows.Count; i++)
            {
                string sczy_com = dt_sczy.Rows[i]["xmsczy_com"].ToString();
                string sczy_mc = dt_sczy.Rows[i]["xmsczy_name"].ToString();
                string sczylb = dt_sczy.Rows[i]["CodeDesc"].ToString();
                //消防&&人防-暂不加载
                if (sczy_mc == "消防" || sczy_mc.Substring(0, 2) == "人防")
                {
                    continue;
                }
                Node node_zy = new Node();
                node_zy.DragDropEnabled = false;
                node_zy.Text = sczy_mc;
                node_zy.Tag = sczy_com;
                node_zy.Image = Resources.node1;
                string sf_bzy = "0";
                // Marks the specialty as the reviewer's own (sf_bzy = "1") when any one condition
                // holds: its code equals _sczy_com; _sczy_com is the 人防 code followed by this
                // code; the reviewer's specialty is 消防; the project is LJ; or its description is
                // 技术审查文件. Only such nodes start expanded, and the flag is passed on to LoadTzxx.
                if (sczy_com == _sczy_com
                    || (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + sczy_com == _sczy_com)
                    || (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    || _gclb_com == Common.GclbType.LJ.ToString()
                    || sczylb == "技术审查文件")
                {
                    sf_bzy = "1";
                }
                node_zy.Expanded = sf_bzy == "1";

                // Drawing categories under this specialty come back sorted by OrderID. The code is
                // placed directly inside the filter text.
                DataRow[] dr_tzlb_sczy = dt_tzlb.Select(" ParentCode = '" + sczy_com + "' ", "OrderID");
                foreach (DataRow dr_tzlb in dr_tzlb_sczy)
                {
                    string tzlb_text = dr_tzlb["CodeInfo"].ToString();
                    string tzlb_code = dr_tzlb["Code"].ToString();
                    //回复意见已在“材料信息”下加载
                    if ((_sclc_com == 0 || WebDAL.IsHfyjs(this._xmid, this._dtgcId, _sclc_com).ResultObject) && tzlb_text == dt_tzlb.Rows[0]["hfmc"].ToString())
                    {
                        continue;
                    }
                    Node node_tzlblist = new Node();
                    node_tzlblist.DragDropEnabled = false;
                    node_tzlblist.Name = tzlb_text;
                    node_tzlblist.Text = tzlb_text;
                    node_tzlblist.Tag = tzlb_code;
                    node_tzlblist.Image = Resources.node1;
                    node_tzlblist.Expanded = true;
                    node_zy.Nodes.Add(node_tzlblist);
                    LoadTzxx(node_tzlblist, Common.Tzfl.施工图审查, sczy_com, tzlb_code, sf_bzy, sczylb == "技术审查文件");
                }
                node_sgtsc.Nodes.Add(node_zy);
            }

            // Adds the policy-material branch after all specialty nodes have been added to
            // node_sgtsc.
            LoadZcxclTree();

            panelFloat.Hide();
            // The drag handlers are attached on each LoadTree call, so calling it twice would
            // attach them twice.
            panelFloat.MouseDown += new MouseEventHandler(MyMouseDown);
            panelFloat.MouseLeave += new EventHandler(MyMouseLeave);
            panelFloat.MouseMove += new MouseEventHandler(MyMouseMove);
            LoadYjxx();

            var tzxx = new List<string>();
            tzxx.Add("显示工具条");
            tzxx.Add("隐藏工具条");
            tzxx.Add("显示图纸标签");
            tzxx.Add("隐藏图纸标签");
            // The four strings become the cb_show items in this order: show toolbar, hide toolbar,
            // show drawing tabs, hide drawing tabs.
            this.cb_show.DataSource = tzxx;

            DataTable dt_sjSb = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
            // When Retrieve_Yjmx returns no table, ddl_yjfl is not rebound.
            if (dt_sjSb != null)
            {
                BindCombox(ddl_yjfl, dt_sjSb, true);
            }
        }
    }
}
