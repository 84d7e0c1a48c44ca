/*
 * Builds the drawing review tree under node_sgtsc. LoadTree first reads the category table, the
 * survey/design file rows and the uploaded file rows into fields. It may add a 材料信息 branch for
 * reply-opinion documents, then adds one node per specialty with one child per file category.
 * LoadTzxx fills a category node with file rows taken from dt_tzxx_kc or dt_tzxx_sj, and ChildNode
 * hangs later rows of the same TzxxID beneath each file as a chain ordered by NodeLevel. Both file
 * methods read _sczy_com, _scrsf and _sclc_com to choose text colour and which status columns
 * drive each icon, so LoadTree must fill dt_tzlb, dt_tzxx_kc and dt_tzxx_sj before any LoadTzxx
 * call.
 */
using Minetro.Sczj.Properties;
using ICSharpCode.SharpZipLib.Zip;
using RENVONIX.SGTSC.BIMFACE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.AdvTree;
using Node = DevComponents.AdvTree.Node;
using DevComponents.DotNetBar;
using System.Linq;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF : System.Windows.Forms.UserControl
    {
        /// <summary> 加载树(修改后专业下可能出现的文件包括：勘察设计文件、施工图审查文件、收集文件) </summary>
        private void LoadTree()
        {
            // A non-zero _sclc_com means a later round; only then is the previous comparison
            // result for _xmid fetched, otherwise dtBIMTZCompareInfo keeps whatever it already
            // held.
            if (_sclc_com != 0) //修改时加载上一轮比对结果
            {
                dtBIMTZCompareInfo = new WebServiceDAL().GetBIMTZCompareInfo(_xmid, _sclc_com).ResultObject;
            }

            //节点附加属性
            node_sgtsc.Tag = new NodeTagObject
            {
                NodeType = NodeType.Other
            };
            // These three tables are read once here and then filtered in memory by LoadTzxx for
            // every category node, so they must be loaded before the reply-opinion branch and the
            // specialty loop below.
            dt_tzlb = WebDAL.ReadTzlbxx().ResultObject; //所有专业和文件类型的键值表
            dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject;//勘察设计文件信息
            dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject;//上传文件信息

            // _kcxmid comes from the first survey/design row only; with no rows it keeps its
            // previous value.
            if (Utilities.HasData(dt_tzxx_kc))
            {
                _kcxmid = Utilities.ToString2(dt_tzxx_kc.Rows[0]["kcxmid"]);
            }

            #region 先加载施工图审查回复意见文件
            //当前审查人为建设单位，且修改轮次不为空时，加载施工图审查回复意见；
            if (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)   //当前审查人为建设单位，且修改轮次不为空时，加载施工图审查回复意见；
            {
                // This branch is built only in a later round when IsHfyjs reports true; the &&
                // means the service is not asked in round 0. LoadTzxx is called with sczy_com
                // "1201" and sf_bzy "0", which falls through to the uploaded-file table dt_tzxx_sj
                // rather than the survey table.
                DevComponents.AdvTree.Node node_sgtscYj = new DevComponents.AdvTree.Node();
                node_sgtscYj.Text = "材料信息";
                node_sgtscYj.Tag = new NodeTagObject
                {
                    NodeType = NodeType.Other,
                    Object1 = "1201"
                };
                node_sgtscYj.Image = Resources.node1;
                node_sgtscYj.Expanded = true;


                DevComponents.AdvTree.Node nodeChildChild = new DevComponents.AdvTree.Node();
                nodeChildChild.Name = "住建回复意见书";
                nodeChildChild.Text = "住建回复意见书";
                nodeChildChild.Tag = new NodeTagObject
                {
                    NodeType = NodeType.Other,
                    Object1 = "120101"

                };
                nodeChildChild.Image = Resources.node1;
                nodeChildChild.Expanded = true;
                node_sgtscYj.Nodes.Add(nodeChildChild);
                LoadTzxx(nodeChildChild, Common.Tzfl.施工图审查, "1201", "120101", "0", false);
                // The branch is added before the specialty loop runs, so it sits above every
                // specialty node.
                node_sgtsc.Nodes.Add(node_sgtscYj);
            }




            #endregion

            //获取该项目需要加载的专业
            DataTable dt_sczy = new DataTable();

            // ZX and JG projects pass the second character of _gczlb_com as the sub-type, e.g. a
            // value "X2" yields "2", so _gczlb_com needs at least two characters here. LJ reads
            // its own temporary-building list, and every other category passes an empty sub-type.
            if (this._gclb_com == Common.GclbType.ZX.ToString() || this._gclb_com == Common.GclbType.JG.ToString())
            {
                dt_sczy = WebDAL.ReadSczyxx(this._gclb_com, this._gczlb_com.Substring(1, 1)).ResultObject; //加载该项目对应的专业目录
            }
            else if (this._gclb_com == Common.GclbType.LJ.ToString())
            {
                dt_sczy = WebDAL.ReadSczyLS(this._gclb_com).ResultObject;//加载临时建筑对应的专业目录
            }
            else
            {
                dt_sczy = WebDAL.ReadSczyxx(this._gclb_com, string.Empty).ResultObject;  //加载该项目对应的专业目录
            }

            //-1111BIM统一到建筑中加载
            var dr_bim = dt_sczy.Select("xmsczy_name = 'BIM'");
            // Rows named BIM are removed from the specialty list, so no separate BIM specialty
            // node is built here.
            if (dr_bim != null && dr_bim.Length > 0)
            {
                foreach (DataRow dr in dr_bim)
                    dt_sczy.Rows.Remove(dr);
            }


            //把项目接收的勘察也加载
            DataTable dt_kcxx = WebDAL.ReadKcXmxxByXmid(this._xmid).ResultObject;
            // When the project has received a survey, one 勘察 specialty row is appended from the
            // first survey row's sczy_com and gczlb_com; CodeDesc is left unset, so in the loop
            // below sczylb reads as an empty string for it.
            if (Utilities.HasData(dt_kcxx))
            {
                DataRow dr = dt_sczy.NewRow();
                dr["xmsczy_com"] = dt_kcxx.Rows[0]["sczy_com"];
                dr["xmsczy_name"] = "勘察";
                dr["fl"] = this._gclb_com;
                dr["gczlb_com"] = dt_kcxx.Rows[0]["gczlb_com"];
                dt_sczy.Rows.Add(dr);
            }


            #region 方案1：专业节点 - 材料分类节点 - 材料 - 文件
            // Each specialty row becomes one node holding one child per file category; 消防 and any
            // name starting with 人防 are skipped, so those never appear as specialty nodes of their
            // own.
            for (int i = 0; i < dt_sczy.Rows.Count; i++)
            {
                string sczy_com = dt_sczy.Rows[i]["xmsczy_com"].ToString();
                string sczy_mc = dt_sczy.Rows[i]["xmsczy_name"].ToString();
                string sczylb = dt_sczy.Rows[i]["CodeDesc"].ToString();

                //-1111消防&&人防-暂不加载
                if (sczy_mc != "消防" && sczy_mc.Substring(0, 2) != "人防")
                {
                    Node node_zy = new Node();
                    node_zy.DragDropEnabled = false;
                    node_zy.Text = sczy_mc;
                    node_zy.Tag = new NodeTagObject
                    {
                        NodeType = NodeType.Other,
                        Object1 = sczy_com
                    };
                    node_zy.Image = Resources.node1;

                    string sf_bzy = string.Empty;
                    // sf_bzy becomes "1" and the node expands when the specialty is the reviewer's
                    // own, or when the reviewer's code equals the 人防 value followed by this code,
                    // e.g. 人防 value N and sczy_com "101" give "N101". The same happens when the
                    // reviewer is 消防 (then every specialty qualifies), for LJ projects, or for
                    // 技术审查文件 specialties. LoadTzxx uses the flag to pick both the source table and
                    // the status columns.
                    if (sczy_com == _sczy_com
                        || (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + sczy_com == _sczy_com)
                        || (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        || _gclb_com == Common.GclbType.LJ.ToString()
                        || sczylb == "技术审查文件")
                    {
                        sf_bzy = "1";
                        node_zy.Expanded = true;
                    }
                    else
                    {
                        sf_bzy = "0";
                        node_zy.Expanded = false;
                    }

                    #region 专业下材料文件

                    ///是否包含技术审查文件类型文件
                    Boolean sf_jsscwj = false;
                    // sf_jsscwj is true exactly when sczylb is 技术审查文件, which also forces sf_bzy to
                    // "1"; only then do the plain Sfzg/Sfcy columns override the role-suffixed
                    // ones in LoadTzxx and ChildNode.
                    if (sczylb == "技术审查文件")
                    {
                        sf_jsscwj = true;
                    }
                    // Category rows are those of dt_tzlb whose ParentCode equals this specialty
                    // code, in OrderID order.
                    DataRow[] dr_tzlb_sczy = dt_tzlb.Select(" ParentCode = '" + sczy_com + "' ", "OrderID");

                    #region 文件类型标题节点

                    for (int j = 0, j_max = dr_tzlb_sczy.Length; j < j_max; j++)
                    {
                        string tzlb_text = dr_tzlb_sczy[j]["CodeInfo"].ToString();
                        string tzlb_code = dr_tzlb_sczy[j]["Code"].ToString();


                        // In round 0, or when IsHfyjs is true, the category whose name equals hfmc
                        // of the first dt_tzlb row is left out of every specialty. In a later
                        // round IsHfyjs is called again for each category rather than reusing the
                        // earlier result.
                        if (_sclc_com == 0 || (_sclc_com != 0 && WebDAL.IsHfyjs(this._xmid, this._dtgcId, _sclc_com).ResultObject))   //首次收集快图或当前审查人为建设单位，且修改轮次不为空时，加载施工图审查回复意见；
                        {
                            if (tzlb_text == dt_tzlb.Rows[0]["hfmc"].ToString())
                            {
                                continue;
                            }
                        }



                        List<IDataItem> tz = new List<IDataItem>();//参数
                        DataUtility.AddDataItem(tz, "Tzlb", tzlb_text);
                        DataUtility.AddDataItem(tz, "Tzlb_code", tzlb_code);
                        DataUtility.AddDataItem(tz, "Sczy", sczy_mc);
                        DataUtility.AddDataItem(tz, "Sczy_code", sczy_com);
                        DataUtility.AddDataItem(tz, "TzFl", Common.Tzfl.施工图审查.ToString());

                        // The category node takes its name and text from CodeInfo and its code in
                        // Object1, and is attached to the specialty node before LoadTzxx fills it
                        // with files.
                        Node node_tzlblist = new Node();
                        node_tzlblist.DragDropEnabled = false;
                        node_tzlblist.Name = tzlb_text;
                        node_tzlblist.Text = tzlb_text;
                        node_tzlblist.Tag = new NodeTagObject
                        {
                            NodeType = NodeType.Other,
                            Object1 = tzlb_code
                        };
                        node_tzlblist.Image = Resources.node1;
                        node_tzlblist.Expanded = true;
                        node_zy.Nodes.Add(node_tzlblist);
                        LoadTzxx(node_tzlblist, Common.Tzfl.施工图审查, sczy_com, tzlb_code, sf_bzy, sf_jsscwj);
                    }
                    #endregion


                    // The specialty node is added even when it received no category children.
                    node_sgtsc.Nodes.Add(node_zy);

                    #endregion
                }
            }
            #endregion

            // The float panel starts hidden and gets its three mouse handlers only after the tree
            // has been built.
            panelFloat.Hide();
            panelFloat.MouseDown += new MouseEventHandler(MyMouseDown);
            panelFloat.MouseLeave += new EventHandler(MyMouseLeave);
            panelFloat.MouseMove += new MouseEventHandler(MyMouseMove);
            LoadYjxx();

            // cb_show is bound to four fixed choices for showing or hiding the toolbar and the
            // drawing labels; the list order sets the item indexes.
            var tzxx = new List<string>();
            tzxx.Add("显示工具条");
            tzxx.Add("隐藏工具条");
            tzxx.Add("显示图纸标签");
            tzxx.Add("隐藏图纸标签");
            this.cb_show.DataSource = tzxx;

            // Opinion categories for the reviewer's specialty and user type feed ddl_yjfl; a null
            // table leaves that combo box unbound.
            DataTable dt_sjSb = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
            if (dt_sjSb != null)
            {
                BindCombox(ddl_yjfl, dt_sjSb, true);
            }
        }

        /// <summary>
        /// 根据不同情况加载对应的文件
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tzfl">图纸分类代码</param>
        /// <param name="sczy_com">专业</param>
        /// <param name="tzlb">图纸类别</param>
        /// <param name="sf_bzy">是否审查人自己的专业，用于控制文件是否能修改，是否背景变灰</param>
        /// <param name="sf_jsscwj">是否加载"技术审查文件"类型文件，用于控制文件是否能修改</param>
        private void LoadTzxx(Node node, Common.Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, Boolean sf_jsscwj)
        {
            // dt_tzxx starts empty so that nothing is added to node when no rows match. Unowned
            // 101 and 201 specialties (sf_bzy "0") read survey/design rows from dt_tzxx_kc; every
            // other case, including the reviewer's own 101 or 201, reads uploaded rows from
            // dt_tzxx_sj.
            DataTable dt_tzxx = new DataTable();
            if (sf_bzy == "0" && sczy_com == "101")
            {
                // For a 施工图审查 request the filter also pins Tzlb_code; for any other classification
                // only TzFl is matched, so every row of that classification lands under this one
                // category node.
                string s_where_kc = tzfl.ToString() == Utilities.ToString2(Common.Tzfl.施工图审查)
                    ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
                DataRow[] ArrayKC = dt_tzxx_kc.Select(s_where_kc, " id asc ");
                // CopyToDataTable throws when given no rows, hence the length check before each
                // copy.
                if (ArrayKC.Length != 0)
                {
                    dt_tzxx = ArrayKC.CopyToDataTable();
                }
            }
            else if (sf_bzy == "0" && sczy_com == "201")
            {
                // Same survey selection as the 101 branch, applied to the 201 specialty.
                string s_where_kc = tzfl.ToString() == Utilities.ToString2(Common.Tzfl.施工图审查)
                    ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
                DataRow[] ArrayKC = dt_tzxx_kc.Select(s_where_kc, " id asc ");
                if (ArrayKC.Length != 0)
                {
                    dt_tzxx = ArrayKC.CopyToDataTable();
                }
            }
            else
            {
                string s_where_sj = string.Empty;
                s_where_sj = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                // Uploaded rows are sorted by id, then TzxxID, then round sclc, and the category
                // code is always part of this filter.
                DataRow[] ArraySJ = dt_tzxx_sj.Select(s_where_sj, " id,TzxxID,sclc asc ");
                if (ArraySJ.Length != 0)
                {
                    dt_tzxx = ArraySJ.CopyToDataTable();
                }
            }

            if (dt_tzxx.Rows.Count > 0)
            {
                // Level-1 rows are the files from before this round; each becomes a file node, and
                // ChildNode hangs rows with the same TzxxID and higher NodeLevel beneath it.
                DataRow[] dr1 = dt_tzxx.Select(string.Format("NodeLevel=1 ", ""), "  id,TzxxID asc ");//本轮以前
                foreach (DataRow dr in dr1)
                {
                    #region 文件节点
                    Node tzxx_node = new Node();
                    tzxx_node.DragDropEnabled = false;
                    // Text colour follows the reviewer's specialty, not the file's: a 消防 reviewer
                    // sees isXF files in red, and a reviewer whose code starts with the 人防 value
                    // as text sees isRF files in blue; everyone else gets the default style.
                    if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        if (dr["isXF"].ToString() == "1")
                        {
                            ElementStyle textStyle = new ElementStyle();
                            textStyle.TextColor = System.Drawing.Color.Red;
                            tzxx_node.Style = textStyle;
                        }
                    }
                    else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        if (dr["isRF"].ToString() == "1")
                        {
                            ElementStyle textStyle = new ElementStyle();
                            textStyle.TextColor = System.Drawing.Color.Blue;
                            tzxx_node.Style = textStyle;
                        }
                    }
                    // Name joins TzxxID and round with a bar, e.g. TzxxID 35 in round 2 gives
                    // "35|2". Level-1 nodes keep Datastate in TagString.
                    tzxx_node.Name = dr["TzxxID"].ToString() + "|" + dr["sclc"].ToString();
                    tzxx_node.Text = dr["TzFileName"].ToString();
                    tzxx_node.Expand();
                    tzxx_node.TagString = dr["Datastate"].ToString();
                    // The tag carries the file type worked out from the file name, the BIMFACE
                    // file id and translate status, and the row's own Sczy_code, which may differ
                    // from the category node's specialty.
                    tzxx_node.Tag = new NodeTagObject
                    {
                        NodeType = CalcaNodeType(dr["TzFileName"].ToString()),
                        Datastate = Utilities.ToInt32(dr["Datastate"]),
                        NodeLevel = Utilities.ToInt32(dr["NodeLevel"]),
                        BIMFaceFileId = Utilities.ToString2(dr["BIMFaceFileId"]),
                        BIMFaceFileTranslateStatus = Utilities.ToString2(dr["BIMFaceFileTranslateStatus"]),
                        TZ_SCZY_Code = Utilities.ToString2(dr["Sczy_code"]),
                    };

                    // For the reviewer's own specialty the status column is suffixed with _scrsf,
                    // e.g. _scrsf "1" reads Sfzg_1, with mfsc_ or xfsc_ prefixes for 人防 and 消防
                    // reviewers; technical review files then override with plain Sfzg. Image.Tag
                    // keeps the raw column text next to the icon.
                    if (sf_bzy == "1")
                    {
                        if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            tzxx_node.Image = DataUtility.GetYjImage(Utilities.ToInt32(dr["mfsc_Sfzg_" + _scrsf], 0));
                            tzxx_node.Image.Tag = dr["mfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            tzxx_node.Image = DataUtility.GetYjImage(Utilities.ToInt32(dr["xfsc_Sfzg_" + _scrsf], 0));
                            tzxx_node.Image.Tag = dr["xfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else
                        {
                            tzxx_node.Image = DataUtility.GetYjImage(Utilities.ToInt32(dr["Sfzg_" + _scrsf], 0));
                            tzxx_node.Image.Tag = dr["Sfzg_" + _scrsf].ToString();
                        }
                        if (sf_jsscwj == true)
                        {
                            tzxx_node.Image = DataUtility.GetYjImage(Utilities.ToInt32(dr["Sfzg"], 0));
                            tzxx_node.Image.Tag = dr["Sfzg"].ToString();
                        }
                    }
                    else
                    {
                        // Specialties that are not the reviewer's own always read the _0 columns,
                        // whatever the reviewer's role.
                        if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            tzxx_node.Image = DataUtility.GetYjImage(Utilities.ToInt32(dr["mfsc_Sfzg_0"], 0));
                            tzxx_node.Image.Tag = dr["mfsc_Sfzg_0"].ToString();
                        }
                        else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            tzxx_node.Image = DataUtility.GetYjImage(Utilities.ToInt32(dr["xfsc_Sfzg_0"], 0));
                            tzxx_node.Image.Tag = dr["xfsc_Sfzg_0"].ToString();
                        }
                        else
                        {
                            tzxx_node.Image = DataUtility.GetYjImage(Utilities.ToInt32(dr["Sfzg_0"], 0));
                            tzxx_node.Image.Tag = dr["Sfzg_0"].ToString();
                        }
                    }

                    // Children are built under tzxx_node before it is added to node; passing level
                    // 1 makes ChildNode look for level-2 rows first.
                    ChildNode(tzxx_node, dr["TzxxID"].ToString(), 1, dt_tzxx, sf_bzy, sf_jsscwj);
                    node.Nodes.Add(tzxx_node);
                    #endregion
                }

                //本轮新增的文件
                DevComponents.AdvTree.Node tzxx_node1 = new DevComponents.AdvTree.Node();
                // The 本轮新增 node is prepared for every non-empty category but attached only when at
                // least one new file is found below.
                tzxx_node1.DragDropEnabled = false;
                // Name follows the same "TzxxID|round" shape with 0 in the TzxxID position, e.g.
                // round 3 gives "0|3"; its state is 已上传 and its level 1.
                tzxx_node1.Name = "0|" + _sclc_com.ToString();
                tzxx_node1.Text = "本轮新增";
                tzxx_node1.Expand();
                tzxx_node1.TagString = Utilities.ToInt32(Common.WjTzState.已上传).ToString();
                tzxx_node1.Tag = new NodeTagObject
                {
                    NodeType = NodeType.Other,
                    Datastate = Utilities.ToInt32(Common.WjTzState.已上传),
                    NodeLevel = 1
                };
                tzxx_node1.Image = DataUtility.GetYjImage(Utilities.ToInt32(Common.WjTzState.已上传));

                bool b = false;//是否增加虚拟的本轮修改文件
                // A level-2 row whose TzxxID has no level-1 row counts as a file first uploaded in
                // this round. For example, rows (7, level 1) and (7, level 2) form a revision
                // under the existing node 7, while a lone (9, level 2) lands here. Only that
                // level-2 row is shown; ChildNode is not called for it.
                DataRow[] dr2_tzxx = dt_tzxx.Select(string.Format("NodeLevel=2 ", ""));
                foreach (DataRow dr in dr2_tzxx)//遍历本轮的子文件，如果根据子文件没法找父文件，则说明增加了新的文件
                {
                    if (dt_tzxx.Select(string.Format("NodeLevel=1 and TzxxID ={0}", dr["TzxxID"].ToString())).Length == 0)
                    {
                        b = true;
                        DevComponents.AdvTree.Node tzxx_node2 = new DevComponents.AdvTree.Node();
                        tzxx_node2.DragDropEnabled = false;
                        if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            if (dr["isXF"].ToString() == "1")
                            {
                                ElementStyle textStyle = new ElementStyle();
                                textStyle.TextColor = System.Drawing.Color.Red;
                                tzxx_node2.Style = textStyle;
                            }
                        }
                        else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            if (dr["isRF"].ToString() == "1")
                            {
                                ElementStyle textStyle = new ElementStyle();
                                textStyle.TextColor = System.Drawing.Color.Blue;
                                tzxx_node2.Style = textStyle;
                            }
                        }
                        tzxx_node2.Name = dr["TzxxID"].ToString() + "|" + dr["sclc"].ToString();
                        tzxx_node2.Text = dr["TzFileName"].ToString();
                        tzxx_node2.TagString = dr["Datastate"].ToString();
                        tzxx_node2.Tag = new NodeTagObject
                        {
                            NodeType = CalcaNodeType(Utilities.ToString2(dr["TzFileName"])),
                            Datastate = Utilities.ToInt32(dr["Datastate"]),
                            NodeLevel = Utilities.ToInt32(dr["NodeLevel"]),
                            BIMFaceFileId = Utilities.ToString2(dr["BIMFaceFileId"]),
                            BIMFaceFileTranslateStatus = Utilities.ToString2(dr["BIMFaceFileTranslateStatus"]),
                            TZ_SCZY_Code = Utilities.ToString2(dr["Sczy_code"]),
                        };

                        // Unlike level-1 nodes, these pick a status column and an approval column;
                        // the same role and specialty rules as above choose their names.
                        string s_upload, s_approved;

                        #region 确定sfzg列和sfcy列
                        s_upload = string.Empty;
                        s_approved = string.Empty;

                        if (sf_bzy == "1")
                        {
                            if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                s_upload = "mfsc_Sfzg_" + _scrsf;
                                s_approved = "mfsc_Sfcy_" + _scrsf;
                            }
                            else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                s_upload = "xfsc_Sfzg_" + _scrsf;
                                s_approved = "xfsc_Sfcy_" + _scrsf;
                            }
                            else
                            {
                                s_upload = "Sfzg_" + _scrsf;
                                s_approved = "Sfcy_" + _scrsf;
                            }

                            if (sf_jsscwj == true)
                            {
                                s_upload = "Sfzg";
                                s_approved = "Sfcy";
                            }
                        }
                        else
                        {
                            if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                s_upload = "mfsc_Sfzg_0";
                                s_approved = "mfsc_Sfcy_0";
                            }
                            else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                s_upload = "xfsc_Sfzg_0";
                                s_approved = "xfsc_Sfcy_0";
                            }
                            else
                            {
                                s_upload = "Sfzg_0";
                                s_approved = "Sfcy_0";
                            }
                        }

                        #endregion

                        #region 确定图片
                        // Status column "1" gives current image 1, else approval column "1" gives
                        // 2, else 0. Image.Tag still records the status column even when the
                        // approval column chose the icon.
                        if (dr[s_upload].ToString() == "1")
                        {
                            tzxx_node2.Image = DataUtility.GetYjImage_Current(1);
                        }
                        else if (dr[s_approved].ToString() == "1")
                        {
                            tzxx_node2.Image = DataUtility.GetYjImage_Current(2);
                        }
                        else
                        {
                            tzxx_node2.Image = DataUtility.GetYjImage_Current(0);
                        }
                        #endregion

                        tzxx_node2.Image.Tag = dr[s_upload].ToString();
                        tzxx_node1.Nodes.Add(tzxx_node2);
                    }
                }

                // b is set only inside the loop, so an empty 本轮新增 node is never added.
                if (b)//加载本轮修改的图纸
                {
                    node.Nodes.Add(tzxx_node1);
                }
            }
        }

        /// <summary>
        /// 编辑或查看时，控件全加载完成后再加载子节点状态
        /// </summary>
        private void ChildNode(Node parentNode, string parentTZId, int parentSclc, DataTable dt_tzxx, string sf_bzy, Boolean sf_jsscwj)
        {
            // parentSclc is the parent's NodeLevel, so each call takes rows one level deeper with
            // the same TzxxID. parentTZId never changes across the recursion, which gives a chain
            // such as levels 1, 2, 3 of one file. Recursion ends when no row has the next level,
            // and several rows at one level each become siblings that recurse on their own.
            foreach (DataRow dr in dt_tzxx.Select(string.Format("NodeLevel={0} and TzxxID ={1}", parentSclc + 1, parentTZId)))
            {
                Node tzxx_node = new Node();
                tzxx_node.DragDropEnabled = false;
                if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    if (dr["isXF"].ToString() == "1")
                    {
                        ElementStyle textStyle = new ElementStyle();
                        textStyle.TextColor = System.Drawing.Color.Red;
                        tzxx_node.Style = textStyle;
                    }
                }
                else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                {
                    if (dr["isRF"].ToString() == "1")
                    {
                        ElementStyle textStyle = new ElementStyle();
                        textStyle.TextColor = System.Drawing.Color.Blue;
                        tzxx_node.Style = textStyle;
                    }
                }
                // Child nodes keep TzxxID in TagString, whereas level-1 nodes in LoadTzxx keep
                // Datastate there, so code reading TagString must know the node's level.
                tzxx_node.Name = dr["TzxxID"].ToString() + "|" + dr["sclc"].ToString();
                tzxx_node.Text = dr["TzFileName"].ToString();
                tzxx_node.TagString = dr["TzxxID"].ToString();
                tzxx_node.Tag = new NodeTagObject
                {
                    NodeType = CalcaNodeType(Utilities.ToString2(dr["TzFileName"])),
                    Datastate = Utilities.ToInt32(dr["Datastate"]),
                    NodeLevel = Utilities.ToInt32(dr["NodeLevel"]),
                    BIMFaceFileId = Utilities.ToString2(dr["BIMFaceFileId"]),
                    BIMFaceFileTranslateStatus = Utilities.ToString2(dr["BIMFaceFileTranslateStatus"]),
                    TZ_SCZY_Code = Utilities.ToString2(dr["Sczy_code"]),
                };

                string s_upload, s_approved;

                #region 确定sfzg列和sfcy列
                s_upload = string.Empty;
                s_approved = string.Empty;
                // Column names follow the same rules as in LoadTzxx: role-suffixed for the
                // reviewer's own specialty with mfsc_ or xfsc_ prefixes, plain Sfzg/Sfcy for
                // technical review files, and the _0 columns otherwise.
                if (sf_bzy == "1")
                {
                    if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        s_upload = "mfsc_Sfzg_" + _scrsf;
                        s_approved = "mfsc_Sfcy_" + _scrsf;
                    }
                    else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        s_upload = "xfsc_Sfzg_" + _scrsf; //消防补充专业，没有*审查人身份（建设单位2、勘察设计单位1）
                        s_approved = "xfsc_Sfcy_" + _scrsf;
                    }
                    else
                    {
                        s_upload = "Sfzg_" + _scrsf;
                        s_approved = "Sfcy_" + _scrsf;
                    }
                    if (sf_jsscwj == true)
                    {
                        s_upload = "Sfzg";
                        s_approved = "Sfcy";
                    }
                }
                else
                {
                    if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        s_upload = "mfsc_Sfzg_0";
                        s_approved = "mfsc_Sfcy_0";
                    }
                    else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        s_upload = "xfsc_Sfzg_0";
                        s_approved = "xfsc_Sfcy_0";
                    }
                    else
                    {
                        s_upload = "Sfzg_0";
                        s_approved = "Sfcy_0";
                    }
                }
                #endregion

                #region 确定图片
                // The status column wins over the approval column; images 1, 2 and 0 come from
                // GetYjImage_Current, and Image.Tag below stores the status value whichever column
                // chose the icon.
                if (dr[s_upload].ToString() == "1")
                {
                    tzxx_node.Image = DataUtility.GetYjImage_Current(1);
                }
                else
                {
                    if (dr[s_approved].ToString() == "1")
                    {
                        tzxx_node.Image = DataUtility.GetYjImage_Current(2);
                    }
                    else
                    {
                        tzxx_node.Image = DataUtility.GetYjImage_Current(0);
                    }
                }
                #endregion

                tzxx_node.Image.Tag = dr[s_upload].ToString();
                // The next level comes from this row's own NodeLevel rather than parentSclc + 1,
                // and the child is fully filled before it is added to parentNode.
                ChildNode(tzxx_node, parentTZId, Utilities.ToInt32(dr["NodeLevel"].ToString()), dt_tzxx, sf_bzy, sf_jsscwj);
                parentNode.Nodes.Add(tzxx_node);
            }
        }
    }
}
