/*
 * Loads one building project and its review drawings from a web service and shows them as a tree
 * of specialties, drawing categories and drawings, along with an opinion grid, an opinion form and
 * an info panel. Construction starts a background worker and waits on a modal progress form. The
 * worker only fetches data; anything that touches controls is sent back through the captured UI
 * SynchronizationContext. Drawing nodes carry "TzxxID|sclc" in Name and "Datastate|NodeLevel" in
 * Tag, and SetNodeImage later finds nodes by that Name. GetZtColumn picks per-role status columns
 * that decide node icons, and GetControlValue and SetPanelValue share one panel Tag format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Minetro.Sczj.Properties;
using static Minetro.Sczj.Common;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc : UserControl
    {
        #region 字段
        /// <summary>
        /// Row 0 of this table gives the project id, name and class codes, and SetPanelValue later
        /// fills the info panel from the same row, so it must hold at least one row.
        /// </summary>
        private DataTable dtDtgcxx;
        private string _xmid;
        private string _dtgcId;
        private int _sclc_com;
        private string _sczy_com;
        private string _scjlbID;
        /// <summary>
        /// Comes from the web service for the current user and is forced to "0" when the
        /// constructor's last argument is "1". GetZtColumn uses it as the status-column suffix, and
        /// the file and opinion queries use it as a filter.
        /// </summary>
        private string _scrsf;
        public string _dtgcmc;
        private string _gclb_com;
        private string _gczlb_com;
        /// <summary>
        /// Same "TzxxID|sclc" shape as a drawing node's Name. GetTzIdAndSclc defaults it to
        /// "-1|-1", and BackgroundWorker_DoWork splits it at '|' to pass both parts to FillAnnot.
        /// </summary>
        public string tzIdAndSclc;
        public string tzUrl;
        public string tzName;
        public string _kcxmid;

        public string tzPath;
        public string tzServerName;
        /// <summary>
        /// Both URLs are templates that hold the placeholder {StorTzFileVirtualPath}. DownFile
        /// replaces it per project, then appends the project id and the escaped file name.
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
        private BackgroundWorker backgroundWorker;
        private FrmProcess frmProcess;
        // 界面线程：后台加载中操作控件的部分经它回到界面线程执行
        private System.Threading.SynchronizationContext uiContext;
        private Node nodeSelected;
        /// <summary>
        /// All three are filled once in LoadTree. LoadTzxx then filters them with DataTable.Select
        /// instead of calling the service again for each node.
        /// </summary>
        private DataTable dt_tzlb;
        private DataTable dt_tzxx_kc;
        private DataTable dt_tzxx_sj;

        /// <summary>
        /// 加载记录
        /// </summary>
        /// <param name="dtgcId">单体工程ID</param>
        /// <param name="sclc_com">审查轮次</param>
        /// <param name="sczy_com">审查专业</param>
        /// <param name="scjlbID">该用户的随机ID</param>
        /// <param name="strsfhzr">是否项目负责人（"1"）</param>
        public UC_WjtzSc(string dtgcId, int sclc_com, string sczy_com, string scjlbID, string strsfhzr)
        {
            InitializeComponent();
            // The values go to the worker as strings in a fixed order, and DoWork reads them back
            // by index, so the two orders must match.
            string[] parameters = new string[] { dtgcId, sclc_com.ToString(), sczy_com, scjlbID, strsfhzr };

            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork_UC_WjtzSc);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted_UC_WjtzSc);
            if (!backgroundWorker.IsBusy)
            {
                // The context has to be captured here, on the constructing thread and before
                // RunWorkerAsync, because DoWork reads it to run the tree and panel loading on the
                // UI thread.
                uiContext = System.Threading.SynchronizationContext.Current;
                backgroundWorker.RunWorkerAsync(parameters);
                frmProcess = new FrmProcess(backgroundWorker, true);
                // ShowDialog blocks the constructor but runs a message loop, so the worker's Send
                // calls are still processed. The completed handler closes the form and so ends the
                // wait.
                frmProcess.ShowDialog();
            }
        }

        /// <summary>
        /// 程序第一步要处理的事情
        /// </summary>
        private void BackgroundWorker_DoWork_UC_WjtzSc(object sender, DoWorkEventArgs e)
        {
            string[] parameters = (string[])e.Argument;
            _dtgcId = parameters[0];
            _sclc_com = Utilities.ToInt32(parameters[1]);
            _sczy_com = parameters[2];
            _scjlbID = parameters[3];

            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;

            // Rows[0] is read directly, so an empty result throws inside DoWork and reaches the
            // completed handler as e.Error.
            dtDtgcxx = WebDAL.ReadDtgcxxByDtgcID(_dtgcId).ResultObject;
            _xmid = dtDtgcxx.Rows[0]["xmid"].ToString();
            _dtgcmc = dtDtgcxx.Rows[0]["dtgcmc"].ToString();
            _gclb_com = dtDtgcxx.Rows[0]["gclb_com"].ToString();
            _gczlb_com = dtDtgcxx.Rows[0]["gczlb_com"].ToString();
            _scrsf = WebDAL.GetScrsf(_xmid, _sczy_com, Global.gstrUserID, Global.gstrUserType).ResultObject;

            //项目负责人
            if (parameters[4] == "1")
            {
                // With "0", GetZtColumn picks the "_0" status columns for this user's own
                // specialty, and the file and opinion queries run with role 0.
                _scrsf = "0";
            }

            // Send is synchronous: the worker waits here until both loads finish. An exception
            // inside them is rethrown on the worker, so it also ends up in e.Error.
            uiContext.Send(delegate
            {
                LoadTree();
                LoadPanelXmxx();
            }, null);
        }

        /// <summary>
        /// 第一步要处理的事情执行完之后做的事情
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted_UC_WjtzSc(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // On error the form is closed here and again in finally. The finally close also
                // runs on success, which releases the constructor from ShowDialog.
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
                if (frmProcess != null)
                {
                    frmProcess.Close();
                }
            }
        }

        /// <summary>
        /// 打开图纸并导入批注
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The whole body runs on the UI thread. Annotations are imported only when the
            // selected node's image Tag is "1"; that Tag holds the raw status value set by
            // LoadTzxx, SetCurrentImage or NextNodes.
            uiContext.Send(delegate
            {
                axPDFDiffPlugin1.LoadOnePDF(tzPath);
                if (Utilities.ToString2(advTree1.SelectedNode.Image.Tag) == "1")
                    FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
            }, null);
        }

        /// <summary>
        /// Only reports a worker error; on success nothing happens here.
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

        /// <summary>
        /// iWebPDF只打开一张图纸：当前图纸即最后打开的图纸
        /// </summary>
        public void GetTzIdAndSclc()
        {
            // Empty means no drawing is current. "-1|-1" keeps the two-part shape, so code that
            // splits on '|' still gets two parts.
            if (string.IsNullOrEmpty(this.tzIdAndSclc))
            {
                this.tzIdAndSclc = "-1|-1";
            }
        }

        /// <summary> 加载树：专业 - 图纸类别 - 图纸 </summary>
        private void LoadTree()
        {
            dt_tzlb = WebDAL.ReadTzlbxx().ResultObject; //所有专业和文件类型的键值表
            dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject;//勘察设计文件信息
            dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject;//上传文件信息
            // Only the first survey row's id is kept. DownFile takes the survey download path only
            // when this is non-empty.
            if (Utilities.HasData(dt_tzxx_kc))
            {
                _kcxmid = Utilities.ToString2(dt_tzxx_kc.Rows[0]["kcxmid"]);
            }

            //当前审查人为建设单位，且修改轮次不为空时，加载施工图审查回复意见
            if (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
            {
                // This branch is added to node_sgtsc before the specialty loop runs, so it appears
                // above every specialty.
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
                // Code "1201" is not 101 or 201, so LoadTzxx reads these files from the
                // uploaded-file table under category 120101.
                LoadTzxx(nodeChildChild, Tzfl.施工图审查, "1201", "120101", "0", false);
                node_sgtsc.Nodes.Add(node_sgtscYj);
            }

            //获取该项目需要加载的专业
            DataTable dt_sczy = new DataTable();
            // For ZX and JG, the second character of _gczlb_com narrows the list; for example,
            // "X7" passes "7". Substring(1, 1) needs at least two characters.
            if (this._gclb_com == GclbType.ZX.ToString() || this._gclb_com == GclbType.JG.ToString())
            {
                dt_sczy = WebDAL.ReadSczyxx(this._gclb_com, this._gczlb_com.Substring(1, 1)).ResultObject;
            }
            else if (this._gclb_com == GclbType.LJ.ToString())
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
                // Select returns a separate row array, so removing rows inside the loop does not
                // disturb the iteration.
                dt_sczy.Rows.Remove(dr);
            }
            //把项目接收的勘察也加载
            DataTable dt_kcxx = WebDAL.ReadKcXmxxByXmid(this._xmid).ResultObject;
            if (Utilities.HasData(dt_kcxx))
            {
                // The added row sets no CodeDesc, so sczylb reads as an empty string for it and it
                // is never treated as a technical review file.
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
                // The check below uses Substring(0, 2), which needs every specialty name to be at
                // least two characters long.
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
                // "1" marks a node as in the reviewer's scope, meaning it is expanded and uses the
                // reviewer's own status columns. Any one of these is enough: same code, the 人防
                // code followed by this code, a 消防 reviewer, class LJ, or a 技术审查文件 specialty.
                string sf_bzy = "0";
                if (sczy_com == _sczy_com
                    || (Utilities.ToInt32(Xmsczy.人防).ToString() + sczy_com == _sczy_com)
                    || (_sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString())
                    || _gclb_com == GclbType.LJ.ToString()
                    || sczylb == "技术审查文件")
                {
                    sf_bzy = "1";
                }
                node_zy.Expanded = sf_bzy == "1";

                // The specialty code is concatenated into the filter, and categories come back in
                // OrderID order.
                foreach (DataRow dr_tzlb in dt_tzlb.Select(" ParentCode = '" + sczy_com + "' ", "OrderID"))
                {
                    // The reply category is recognised by comparing its text with hfmc from the
                    // first category row. It is skipped whenever the round is 0 or the reply
                    // branch above applies.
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
                    LoadTzxx(node_tzlblist, Tzfl.施工图审查, sczy_com, tzlb_code, sf_bzy, sczylb == "技术审查文件");
                }
                node_sgtsc.Nodes.Add(node_zy);
            }

            // The opinion panel stays hidden until ShowScyj fills it and shows it.
            panelFloat.Hide();
            LoadYjxx();
            // A null list leaves ddl_yjfl unbound. Otherwise BindCombox also puts a blank first
            // entry in it.
            DataTable dt_sjSb = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
            if (dt_sjSb != null)
            {
                BindCombox(ddl_yjfl, dt_sjSb, true);
            }
        }

        /// <summary>
        /// 加载图纸节点（同 UC_WjtzSc_Azt.LoadTzxx）
        /// </summary>
        /// <param name="sf_bzy">是否审查人自己的专业</param>
        /// <param name="sf_jsscwj">是否技术审查文件</param>
        private void LoadTzxx(Node node, Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, bool sf_jsscwj)
        {
            DataRow[] rows;
            // Specialties 101 and 201 outside the reviewer's scope read from the survey/design
            // table. The Tzlb_code condition is added only for 施工图审查, so other classifications
            // take every row of that classification.
            if (sf_bzy == "0" && (sczy_com == "101" || sczy_com == "201"))//勘察设计文件
            {
                string wherestr = " TzFl = '" + tzfl.ToString() + "' ";
                if (tzfl == Tzfl.施工图审查)
                {
                    wherestr += "AND Tzlb_code = '" + tzlb + "' ";
                }
                rows = dt_tzxx_kc.Select(wherestr, " id asc ");
            }
            else
            {
                rows = dt_tzxx_sj.Select(" TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ", " id,TzxxID,sclc asc ");
            }
            if (rows.Length == 0)
            {
                return;
            }
            // CopyToDataTable throws on an empty row array, which is why the early return is
            // needed.
            DataTable dt = rows.CopyToDataTable();
            string sfzg = GetZtColumn("Sfzg", sf_bzy, sf_jsscwj);
            // Level-1 rows become top drawing nodes, and ChildNode nests the later-round rows that
            // share the same TzxxID under them.
            foreach (DataRow row in dt.Select("NodeLevel=1 ", "  id,TzxxID asc "))
            {
                Node childnode = NewTzNode(row);
                childnode.Expand();
                childnode.TagString = row["Datastate"].ToString();
                // The icon comes from the status column read as an integer, with 0 as the default.
                // Image.Tag keeps the raw string that BackgroundWorker_DoWork compares with "1".
                childnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(row[sfzg], 0));
                childnode.Image.Tag = row[sfzg].ToString();
                ChildNode(childnode, row["TzxxID"].ToString(), 1, dt, sf_bzy, sf_jsscwj);
                node.Nodes.Add(childnode);
            }

            //本轮新增：没有上一轮文件的二级节点
            Node lastnode = new Node();
            lastnode.DragDropEnabled = false;
            // Name "0|round" never matches a real "TzxxID|sclc" unless a TzxxID is 0. Tag follows
            // the drawing-node format with state 已上传 and level 1.
            lastnode.Name = "0|" + _sclc_com.ToString();
            lastnode.Text = "本轮新增";
            lastnode.Expand();
            lastnode.TagString = Utilities.ToInt32(WjTzState.已上传).ToString();
            lastnode.Tag = Utilities.ToInt32(WjTzState.已上传).ToString() + "|" + 1.ToString();
            lastnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(WjTzState.已上传));
            foreach (DataRow row in dt.Select("NodeLevel=2 "))
            {
                // A level-2 row lands here only when no level-1 row shares its TzxxID. For
                // example, TzxxID 57 at level 2 with no level-1 row 57 goes under 本轮新增. TzxxID is
                // put into the filter unquoted, so it must be numeric.
                if (dt.Select(string.Format("NodeLevel=1 and TzxxID ={0}", row["TzxxID"].ToString())).Length == 0)
                {
                    Node childnode = NewTzNode(row);
                    childnode.TagString = row["Datastate"].ToString();
                    SetCurrentImage(childnode, row, sf_bzy, sf_jsscwj);
                    lastnode.Nodes.Add(childnode);
                }
            }
            // The 本轮新增 group is attached only when it has at least one drawing.
            if (lastnode.Nodes.Count > 0)
            {
                node.Nodes.Add(lastnode);
            }
        }

        /// <summary>
        /// 子节点
        /// </summary>
        private void ChildNode(Node parentNode, string parenttzxxId, int parentSclc, DataTable dt_tzxx, string sf_bzy, bool sf_jsscwj)
        {
            // Selects rows one level deeper with the same TzxxID, then recurses with the child's
            // own NodeLevel. For example, level 1 with TzxxID 12 picks level-2 rows for 12, and
            // each of those picks level-3 rows for 12.
            foreach (DataRow row in dt_tzxx.Select(string.Format("NodeLevel={0} and TzxxID ={1}", parentSclc + 1, parenttzxxId)))
            {
                Node childnode = NewTzNode(row);
                // Here TagString holds TzxxID, whereas level-1 and 本轮新增 drawing nodes hold
                // Datastate.
                childnode.TagString = row["TzxxID"].ToString();
                SetCurrentImage(childnode, row, sf_bzy, sf_jsscwj);
                ChildNode(childnode, parenttzxxId, Utilities.ToInt32(row["NodeLevel"].ToString()), dt_tzxx, sf_bzy, sf_jsscwj);
                parentNode.Nodes.Add(childnode);
            }
        }

        /// <summary>
        /// 图纸节点：Name为"TzxxID|sclc"，Tag为"Datastate|NodeLevel"，消防/人防标记文字颜色
        /// </summary>
        private Node NewTzNode(DataRow row)
        {
            Node childnode = new Node();
            childnode.DragDropEnabled = false;
            // && binds tighter than ||, so there are two separate cases. A 消防 reviewer gets rows
            // flagged isXF in red, and a reviewer whose code starts with the 人防 code gets rows
            // flagged isRF in blue.
            if (_sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString() && row["isXF"].ToString() == "1"
                || _sczy_com != Utilities.ToInt32(Xmsczy.消防).ToString() && _sczy_com.Substring(0, 1) == Utilities.ToInt32(Xmsczy.人防).ToString() && row["isRF"].ToString() == "1")
            {
                ElementStyle itemStyle1 = new ElementStyle();
                itemStyle1.TextColor = _sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString() ? System.Drawing.Color.Red : System.Drawing.Color.Blue;
                childnode.Style = itemStyle1;
            }
            childnode.Name = row["TzxxID"].ToString() + "|" + row["sclc"].ToString();
            childnode.Text = row["TzFileName"].ToString();
            childnode.Tag = Utilities.ToInt32(row["Datastate"], 0).ToString() + "|" + Utilities.ToInt32(row["NodeLevel"].ToString());
            return childnode;
        }

        /// <summary>
        /// 本轮图纸图标：整改优先于已审
        /// </summary>
        private void SetCurrentImage(Node childnode, DataRow row, string sf_bzy, bool sf_jsscwj)
        {
            string sfzg = GetZtColumn("Sfzg", sf_bzy, sf_jsscwj);
            string sfcy = GetZtColumn("Sfcy", sf_bzy, sf_jsscwj);
            // Icon 1 when sfzg is "1", otherwise 2 when sfcy is "1", otherwise 0. For example,
            // sfzg "0" with sfcy "1" gives 2.
            childnode.Image = DataUtility.GetYjImage_Current(row[sfzg].ToString() == "1" ? 1 : row[sfcy].ToString() == "1" ? 2 : 0);
            childnode.Image.Tag = row[sfzg].ToString();
        }

        /// <summary>
        /// 审查状态列名：人防 mfsc_、消防 xfsc_ 前缀，后缀为审查人身份（暂扣为0），技术审查文件用公共列
        /// </summary>
        private string GetZtColumn(string zt, string sf_bzy, bool sf_jsscwj)
        {
            // For in-scope technical review files the bare name is used, for example "Sfzg".
            if (sf_bzy == "1" && sf_jsscwj)
            {
                return zt;
            }
            // In scope with _scrsf "2" this gives "Sfzg_2"; out of scope it always gives "Sfzg_0".
            string column = zt + "_" + (sf_bzy == "1" ? _scrsf : "0");
            // The 人防 prefix test runs before the 消防 test, giving for example "mfsc_Sfzg_0" or
            // "xfsc_Sfzg_0". Other reviewers get no prefix.
            if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Xmsczy.人防).ToString())
            {
                return "mfsc_" + column;
            }
            if (_sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString())
            {
                return "xfsc_" + column;
            }
            return column;
        }

        /// <summary>
        /// 加载页面意见信息
        /// </summary>
        public void LoadYjxx()
        {
            // The grid uses its designer columns; AutoGenerateColumns false stops the service
            // result from adding its own columns.
            this.dataGridViewX1.AutoGenerateColumns = false;
            dataGridViewX1.DataSource = this.WebDAL.Retrieve_ZjscYj(_dtgcId, _sclc_com, _sczy_com, _scrsf, Tzfl.施工图审查.ToString(), YjType.本专业.ToString()).ResultObject;
        }

        #region 设置节点图标
        //设置树节点显示标志
        public void SetNodeImage(string tzIdAndSclc, int stateImage)
        {
            // Walks every root recursively. Every node whose Name matches the trimmed key gets the
            // icon and is selected, so with several matches the last one visited stays selected.
            foreach (Node rootNode in advTree1.Nodes)
            {
                NextNodes(rootNode, tzIdAndSclc, stateImage);
            }
        }

        private void NextNodes(Node node, string tzIdAndSclc, int stateImage)
        {
            foreach (Node childNode in node.Nodes)
            {
                if (childNode.Name == tzIdAndSclc.Trim())
                {
                    childNode.Expand();
                    childNode.Image = DataUtility.GetYjImage(stateImage);
                    // The state is kept on the image so that BackgroundWorker_DoWork can test it
                    // later.
                    childNode.Image.Tag = Utilities.ToString2(stateImage);
                    this.advTree1.SelectedNode = childNode;
                }
                NextNodes(childNode, tzIdAndSclc, stateImage);
            }
        }
        #endregion

        /// <summary>
        /// 根据所参意见编号加载意见信息
        /// </summary>
        public void ShowScyj(string scyjbID)
        {
            DataTable dt = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;
            // An existing opinion fills the form from its first row; no row resets the form to
            // defaults for a new opinion.
            if (dt.Rows.Count > 0)
            {
                // If the opinion belongs to another specialty, every radio button is cleared and
                // the 安全 checkbox stays unchecked.
                bool bzy = Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com;
                foreach (Control ctrl in panel1.Controls)
                {
                    if (ctrl is RadioButton)
                    {
                        RadioButton rb = ctrl as RadioButton;
                        if (!bzy)
                        {
                            rb.Checked = false;
                        }
                        else if (Utilities.ToString2(rb.Tag) == Utilities.ToString2(dt.Rows[0]["scyjfl_com"]))
                        {
                            rb.Checked = true;
                        }
                    }
                }
                // The flag is read as an integer and then turned into a bool, so any non-zero
                // value checks the box.
                this.chk_sfAqyh.Checked = bzy && Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["qtaqfl_com"]));
                this.txt_gfbh.Text = Utilities.ToString2(dt.Rows[0]["gfbh"]);
                this.txt_gfmc.Text = Utilities.ToString2(dt.Rows[0]["gfmc"]);
                this.txt_wftwh.Text = Utilities.ToString2(dt.Rows[0]["wftwh"]);
                // The category combo is cleared and disabled for 消防 opinions, for opinions whose
                // code prefixed with the 人防 code equals the reviewer's code, and for class LJ.
                if (dt.Rows[0]["xmsczy_com"].ToString() == Utilities.ToInt32(Xmsczy.消防).ToString() || Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com || _gclb_com == GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Text = string.Empty;
                    this.ddl_yjfl.Enabled = false;
                }
                else
                {
                    DataTable dt2 = WebDAL.Retrieve_Yjmx(_sczy_com, Utilities.ToString2(dt.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
                    this.ddl_yjfl.Enabled = true;
                    this.BindCombox(this.ddl_yjfl, dt2, true);
                    // The combo list is loaded for the opinion's own category, and BindCombox's
                    // blank row lets an empty qtfl_com show no choice.
                    this.ddl_yjfl.SelectedValue = Utilities.ToString2(dt.Rows[0]["qtfl_com"]);
                }
                // Saving is offered for the reviewer's own specialty and for the same 人防, 消防 and
                // LJ cases that disable the combo.
                this.btn_Save.Visible = bzy || Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com || dt.Rows[0]["xmsczy_com"].ToString() == Utilities.ToInt32(Xmsczy.消防).ToString() || _gclb_com == GclbType.LJ.ToString();
                this.chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["sfjryjs"]));
                this.txt_Scyj.Text = Utilities.ToString2(dt.Rows[0]["scyj"]);
            }
            else
            {
                this.chk_sfAqyh.Checked = false;
                this.chk_sfjryjs.Checked = true;
                // A new opinion starts on radioButton3, so the check at the end disables the
                // standard number, name and clause fields.
                radioButton3.Checked = true;
                DataTable dt2 = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
                this.ddl_yjfl.Enabled = true;
                this.BindCombox(this.ddl_yjfl, dt2, true);
                if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Xmsczy.人防).ToString() || _sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString() || _gclb_com == GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Enabled = false;
                }
                this.txt_Scyj.Text = string.Empty;
                this.btn_Save.Visible = true;
            }
            //“其他意见”不填写规范编号、名称及条文号
            this.txt_gfbh.Enabled = !radioButton3.Checked;
            this.txt_gfmc.Enabled = !radioButton3.Checked;
            this.txt_wftwh.Enabled = !radioButton3.Checked;
            this.panelFloat.Show();
        }

        #region 判断及下载文件
        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        private bool JudgeFileExist(string url)
        {
            System.Net.WebResponse webResp = null;
            try
            {
                // Any exception counts as missing, including HTTP error statuses, which
                // GetResponse raises as WebException. The response is closed in finally.
                webResp = System.Net.WebRequest.Create(url).GetResponse();
                return webResp != null;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (webResp != null)
                {
                    webResp.Close();
                }
            }
        }

        private void DownFile(string xmid, string fileName, string localPath)
        {
            string tzSignedDownUrl = string.Empty;
            // The name is percent-escaped for the URL; for example, "a b.pdf" becomes "a%20b.pdf".
            fileName = Uri.EscapeDataString(fileName);
            //施工图设计阶段，施工图设计审查将勘察文件全部进行拷贝，下载对应阶段（勘察设计）的文件
            if (localPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(this._kcxmid))
            {
                // Survey files use the survey project's storage path and try the signed copy
                // first. They fall back to the upload copy when the signed URL gives no response.
                string StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(_kcxmid);
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                string signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                tzSignedDownUrl = signedUrl + _kcxmid + "/" + fileName;  //先下载签章文件
                if (!JudgeFileExist(tzSignedDownUrl))
                {
                    tzSignedDownUrl = uploadUrl + _kcxmid + "/" + fileName;
                }
            }
            else
            {
                string StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                // Every other file comes only from the upload location under the given project id.
                tzSignedDownUrl = uploadUrl + xmid + "/" + fileName;
            }
            FrmDownLoadAsync frm = new FrmDownLoadAsync(tzSignedDownUrl, localPath, true);
            // ShowDialog blocks until the download form closes.
            frm.ShowDialog();
        }
        #endregion

        #region 获取画面控件值，绑定控件值
        public List<IDataItem> GetControlValue()
        {
            List<IDataItem> controlValue = new List<IDataItem>();
            // The foreach casts every child of PanelXmxx to Panel, so a child of any other type
            // throws.
            foreach (Panel pnl in this.PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(pnl.Tag)))
                {
                    string[] arrTag = Utilities.ToString2(pnl.Tag).Split('|');
                    // A Tag of "kind|column" yields items named by the column; untagged panels
                    // yield one item per non-label control, keyed by that control's Tag.
                    switch (arrTag[0])
                    {
                        case "chl":
                            DataUtility.AddDataItem(controlValue, arrTag[1], GetCheckBoxListValue(pnl));
                            break;
                        case "rbl":
                            DataUtility.AddDataItem(controlValue, arrTag[1], GetRadioButtonValue(pnl));
                            break;
                        case "cmb":
                            foreach (Control con in pnl.Controls)
                            {
                                if (con is ComboBox)
                                {
                                    DataUtility.AddDataItem(controlValue, arrTag[1], Utilities.ToString2(((ComboBox)con).SelectedValue));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    foreach (Control con in pnl.Controls)
                    {
                        if (!(con is LabelX))
                        {
                            DataUtility.AddDataItem(controlValue, Utilities.ToString2(con.Tag), Utilities.ToString2(con.Text));
                        }
                    }
                }
            }
            return controlValue;
        }

        private string GetCheckBoxListValue(Panel pnl)
        {
            string value = string.Empty;
            foreach (Control con in pnl.Controls)
            {
                if (con is DevComponents.DotNetBar.Controls.CheckBoxX && ((DevComponents.DotNetBar.Controls.CheckBoxX)con).Checked)
                {
                    // Checked tags are joined with a trailing '|'; for example, A and C checked
                    // give "A|C|". SetPanelValue splits the same format.
                    value += con.Tag.ToString() + "|";
                }
            }
            return value;
        }

        private string GetRadioButtonValue(Panel pnl)
        {
            string value = string.Empty;
            foreach (Control con in pnl.Controls)
            {
                if (con is RadioButton && ((RadioButton)con).Checked)
                {
                    // The last checked button wins, and the value is empty when none is checked.
                    value = con.Tag.ToString();
                }
            }
            return value;
        }

        /// <summary>
        /// 单体信息：人防、水库工程只填勘察等级，其余工程填设计等级、结构体系、基础形式（同 UC_WjtzSc_Azt），再按单体工程及所属项目的值赋值
        /// </summary>
        private void LoadPanelXmxx()
        {
            bool fkOrSk = _gclb_com == GclbType.FK.ToString() || _gclb_com == GclbType.SK.ToString();
            foreach (Control pnl in PanelXmxx.Controls)
            {
                // For FK and SK only panelKcdj is shown; for every other class every panel except
                // panelKcdj is shown.
                pnl.Visible = (pnl == panelKcdj) == fkOrSk;
            }
            if (fkOrSk)
            {
                BindCombox(cmbKcdj, WebDAL.ReadKcdj(_gclb_com).ResultObject, true);
            }
            else
            {
                BindCombox(cmbSjdj, WebDAL.ReadSjdj(_gclb_com).ResultObject, true);
                BindCombox(cmbJgtx, WebDAL.ReadCodeInfo("结构体系").ResultObject, true);
                BindCombox(cmbJcxs, WebDAL.ReadCodeInfo("基础形式").ResultObject, true);
            }
            // The combos must be bound first, so the SelectedValue assignments in SetPanelValue
            // can find their codes.
            SetPanelValue(dtDtgcxx);
        }

        /// <summary>
        /// 与 GetControlValue 相对：Tag 为“chl|列”“rbl|列”“cmb|列”的面板按列值勾选、选中，其余面板中的控件（标签除外）按自身 Tag 列取值
        /// </summary>
        private void SetPanelValue(DataTable dt_Xmxx)
        {
            DataRow row = dt_Xmxx.Rows[0];
            foreach (Panel pnl in this.PanelXmxx.Controls)
            {
                // Splitting an empty Tag gives a one-element array, so controls in untagged panels
                // take values by their own Tag column.
                string[] arrTag = Utilities.ToString2(pnl.Tag).Split('|');
                foreach (Control con in pnl.Controls)
                {
                    // For tagged panels the column named after '|' is read for each control, and a
                    // missing column throws.
                    string value = arrTag.Length > 1 ? Utilities.ToString2(row[arrTag[1]]) : null;
                    if (arrTag.Length == 1 && !(con is LabelX))
                    {
                        con.Text = Utilities.ToString2(row[Utilities.ToString2(con.Tag)]);
                    }
                    else if (arrTag[0] == "chl" && con is DevComponents.DotNetBar.Controls.CheckBoxX)
                    {
                        ((DevComponents.DotNetBar.Controls.CheckBoxX)con).Checked = Array.IndexOf(value.Split('|'), Utilities.ToString2(con.Tag)) >= 0;
                    }
                    else if (arrTag[0] == "rbl" && con is RadioButton)
                    {
                        ((RadioButton)con).Checked = value == Utilities.ToString2(con.Tag);
                    }
                    else if (arrTag[0] == "cmb" && con is ComboBox)
                    {
                        ((ComboBox)con).SelectedValue = value;
                    }
                }
            }
        }

        private void BindCombox(ComboBox control, DataTable sourceTable, bool isAddSpace)
        {
            if (isAddSpace)
            {
                // Inserts a blank Code/CodeInfo row at position 0 of the passed table itself, so
                // the combo can show no choice.
                DataRow newRow = sourceTable.NewRow();
                newRow["Code"] = string.Empty;
                newRow["CodeInfo"] = string.Empty;
                sourceTable.Rows.InsertAt(newRow, 0);
            }
            // The table must have Code and CodeInfo columns, which become the value and the
            // display text.
            control.DataSource = sourceTable;
            control.ValueMember = "Code";
            control.DisplayMember = "CodeInfo";
        }
        #endregion
    }
}
