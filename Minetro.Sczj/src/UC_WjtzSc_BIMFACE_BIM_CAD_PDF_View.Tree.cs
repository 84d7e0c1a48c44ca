/*
 * Builds the review drawing tree for this control and lists the expert opinions tied to it.
 * LoadTree first caches three tables in fields: drawing categories (dt_tzlb), survey drawings
 * (dt_tzxx_kc) and review drawings (dt_tzxx_sj). It then adds an optional 回复意见书 branch, and one
 * branch per review specialty with a node for each drawing category. LoadTzxx fills each category
 * node with file nodes from the cached tables, and ChildNode nests later revisions under them
 * recursively. LoadYjxx binds two opinion grids. Double-clicking a row in the first grid opens the
 * linked drawing, either as a local PDF in the ActiveX viewer or through
 * ChangeTabAndLoadWebBrowser for other drawing types.
 */
using AxAnyPDFActiveXLib;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RENVONIX.SGTSC.BIMFACE;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using System.IO;
using System.Windows.Forms;
using Minetro.Sczj.Properties;
using Microsoft.Web.WebView2.WinForms;
using System.Web;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Every query here reads the control's fields (_xmid, _dtgcId, _sclc_com, _scrsf,
        /// _gclb_com, _gczlb_com, _sczy_com), so those fields must be set before this method runs.
        /// The method adds nodes to node_sgtsc without clearing it first.
        /// </summary>
        void LoadTree()
        {
            // The root is tagged as a plain folder node, the same node type that is used for the
            // specialty and category nodes below.
            node_sgtsc.Tag = new NodeTagObject()
            {
                NodeType = RENVONIX.SGTSC.BIMFACE.NodeType.SourceThreeDDataNode
            };

            // These three tables are kept in fields because LoadTzxx reads dt_tzxx_kc and
            // dt_tzxx_sj, and the specialty loop reads dt_tzlb. They must be loaded before any
            // node is built.
            dt_tzlb = WebDAL.ReadTzlbxx().ResultObject;
            dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject;
            dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject;

            // 根据工程ID查询对应勘察ID
            if (Utilities.HasData(dt_tzxx_kc))
            {
                // Only the first survey row's kcxmid is kept, even when there are several rows.
                _kcxmid = Utilities.ToString2(dt_tzxx_kc.Rows[0]["kcxmid"]);
            }

            // When _sclc_com is 0 this whole branch is skipped. Otherwise a 材料信息 node with a
            // 住建回复意见书 child is added only when IsHfyjs reports true for this project, unit and
            // round.
            if (_sclc_com != 0)
            {
                if (WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
                {
                    Node node1 = new Node();
                    node1.Text = "材料信息";
                    node1.Tag = new NodeTagObject()
                    {
                        NodeType = RENVONIX.SGTSC.BIMFACE.NodeType.SourceThreeDDataNode,
                        Object1 = "1201"
                    };
                    node1.Image = Resources.node1;
                    node1.Expanded = true;

                    Node node = new Node();
                    node.Name = "住建回复意见书";
                    node.Text = "住建回复意见书";
                    node.Tag = new NodeTagObject()
                    {
                        NodeType = RENVONIX.SGTSC.BIMFACE.NodeType.SourceThreeDDataNode,
                        Object1 = "120101"
                    };
                    node.Image = Resources.node1;
                    node.Expanded = true;
                    node1.Nodes.Add(node);

                    // With sf_bzy "0" and sczy_com "1201", LoadTzxx matches neither of its survey
                    // branches, so it reads dt_tzxx_sj filtered by TzFl and Tzlb_code "120101".
                    LoadTzxx(node, Common.Tzfl.施工图审查, "1201", "120101", "0", false);
                    node_sgtsc.Nodes.Add(node1);
                }
            }

            DataTable dt_sclb = new DataTable();
            // The source of the specialty list depends on _gclb_com. ZX and JG pass the second
            // character of _gczlb_com, so "X5" passes "5". LJ uses ReadSczyLS, and any other value
            // passes an empty string.
            if (_gclb_com == Common.GclbType.ZX.ToString() || _gclb_com == Common.GclbType.JG.ToString())
            {
                dt_sclb = WebDAL.ReadSczyxx(_gclb_com, _gczlb_com.Substring(1, 1)).ResultObject;
            }
            else if (_gclb_com == Common.GclbType.LJ.ToString())
            {
                dt_sclb = WebDAL.ReadSczyLS(_gclb_com).ResultObject;
            }
            else
            {
                dt_sclb = WebDAL.ReadSczyxx(_gclb_com, string.Empty).ResultObject;
            }

            //去掉BIM审查专业
            DataRow[] rr = dt_sclb.Select("xmsczy_name = 'BIM'");
            // Every row named BIM is removed, so no BIM specialty branch is built. Removing rows
            // inside the loop is fine because Select returned a separate array.
            if (rr != null && rr.Length > 0)
            {
                foreach (var item in rr)
                {
                    dt_sclb.Rows.Remove(item);
                }
            }

            // Survey project information is read by project ID. It decides whether an extra 勘察
            // specialty row is appended below.
            DataTable dt_kc_xmxxs = WebDAL.ReadKcXmxxByXmid(_xmid).ResultObject;

            //勘察文件单独为添加项
            if (Utilities.HasData(dt_kc_xmxxs))
            {
                // The appended row takes its specialty code and sub-type from the first survey
                // row. Its name "勘察" lets it pass the 消防/人防 filter in the loop. CodeDesc is not
                // set here.
                DataRow kcrow = dt_sclb.NewRow();
                kcrow["xmsczy_com"] = dt_kc_xmxxs.Rows[0]["sczy_com"];
                kcrow["xmsczy_name"] = "勘察";
                kcrow["fl"] = _gclb_com;
                kcrow["gczlb_com"] = dt_kc_xmxxs.Rows[0]["gczlb_com"];

                dt_sclb.Rows.Add(kcrow);
            }

            // One branch is built per remaining specialty row, in table order, so an appended 勘察
            // row comes last.
            for (int j = 0; j < dt_sclb.Rows.Count; j++)
            {
                string _sczy_com = dt_sclb.Rows[j]["xmsczy_com"].ToString();
                string Sczy_name = dt_sclb.Rows[j]["xmsczy_name"].ToString();
                // The value "技术审查文件" makes the specialty count as the reviewer's own specialty and
                // switches file icons to the plain Sfzg/Sfcy columns.
                string CodeDesc = dt_sclb.Rows[j]["CodeDesc"].ToString();

                // Specialties named exactly 消防, or whose name starts with 人防, get no branch of
                // their own.
                if (Sczy_name != "消防" && Sczy_name.Substring(0, 2) != "人防")
                {
                    Node node3 = new Node();
                    node3.DragDropEnabled = false;
                    node3.Text = Sczy_name;
                    node3.Tag = new NodeTagObject()
                    {
                        NodeType = RENVONIX.SGTSC.BIMFACE.NodeType.SourceThreeDDataNode,
                        Object1 = _sczy_com
                    };
                    node3.Image = Resources.node1;

                    string sf_bzy = string.Empty;
                    // A specialty counts as the reviewer's own specialty (sf_bzy "1") in any of
                    // these cases: its code equals this._sczy_com; the 人防 number followed by its
                    // code equals this._sczy_com; the reviewer's specialty is 消防; the project type
                    // is LJ; or CodeDesc marks it as a technical review file. Own specialties
                    // start expanded and read per-reviewer icon columns in LoadTzxx.
                    if (_sczy_com == this._sczy_com || Utilities.ToInt32(Common.Xmsczy.人防).ToString() + _sczy_com == this._sczy_com || this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString() || CodeDesc == "技术审查文件")
                    {
                        sf_bzy = "1";//是否本专业
                        node3.Expanded = true;
                    }
                    else
                    {
                        sf_bzy = "0";
                        node3.Expanded = false;
                    }

                    bool sf_jsscwj = false;
                    if (CodeDesc == "技术审查文件")
                    {
                        sf_jsscwj = true;
                    }
                    // Category rows whose ParentCode equals the specialty code are picked, ordered
                    // by OrderID. A specialty with no categories still gets an empty node.
                    DataRow[] rows = dt_tzlb.Select(" ParentCode = '" + _sczy_com + "' ", "OrderID");
                    int rowCount = rows.Length;
                    for (int i = 0; i < rowCount; i++)
                    {
                        string Tzlb = rows[i]["CodeInfo"].ToString();
                        string Tzlb_code = rows[i]["Code"].ToString();

                        //如果是外存，那么图纸列表不显示函复意见书
                        if (((_sclc_com == 0) || (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)) && Tzlb == dt_tzlb.Rows[0]["hfmc"].ToString())
                        {
                            // The category whose name equals hfmc in dt_tzlb's first row is left
                            // out when _sclc_com is 0, or when IsHfyjs is true. IsHfyjs being true
                            // is the same condition that added the separate 住建回复意见书 branch above.
                            continue;
                        }

                        List<IDataItem> datas = new List<IDataItem>();
                        DataUtility.AddDataItem(datas, "Tzlb", Tzlb);
                        DataUtility.AddDataItem(datas, "Tzlb_code", Tzlb_code);
                        DataUtility.AddDataItem(datas, "Sczy", Sczy_name);
                        DataUtility.AddDataItem(datas, "Sczy_code", _sczy_com);
                        DataUtility.AddDataItem(datas, "TzFl", Common.Tzfl.施工图审查.ToString());

                        Node node4 = new Node();
                        node4.DragDropEnabled = false;
                        // Category nodes use the category text as both Name and Text. File nodes
                        // instead use the "TzxxID|sclc" form.
                        node4.Name = Tzlb;
                        node4.Text = Tzlb;
                        node4.Tag = new NodeTagObject()
                        {
                            NodeType = RENVONIX.SGTSC.BIMFACE.NodeType.SourceThreeDDataNode,
                            Object1 = Tzlb_code
                        };
                        node4.Image = Resources.node1;
                        node4.Expanded = true;
                        node3.Nodes.Add(node4);

                        // The category code is passed as tzlb, and LoadTzxx uses it as the
                        // Tzlb_code filter on the cached drawing tables.
                        LoadTzxx(node4, Common.Tzfl.施工图审查, _sczy_com, Tzlb_code, sf_bzy, sf_jsscwj);
                    }

                    // The specialty node is added to the root only after all its categories and
                    // files are built.
                    node_sgtsc.Nodes.Add(node3);
                }
            }

            // The floating panel stays hidden until a PDF opinion is double-clicked. The three
            // mouse handlers attached here let it be dragged.
            panelFloat.Hide();
            panelFloat.MouseDown += MyMouseDown;
            panelFloat.MouseLeave += MyMouseLeave;
            panelFloat.MouseMove += MyMouseMove;

            // Both opinion grids are filled after the tree, using the same round, specialty and
            // reviewer fields.
            LoadYjxx();


            List<string> li = new List<string>();
            li.Add("显示工具条");
            li.Add("隐藏工具条");
            li.Add("显示图纸标签");
            li.Add("隐藏图纸标签");
            // The four strings become the combo box items in this exact order.
            cb_show.DataSource = li;

            // The opinion-type list is bound to ddl_yjfl only when the call returns a table. A
            // null result leaves the combo box unbound.
            DataTable dt_yjfl = WebDAL.Retrieve_Yjmx(this._sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
            if (dt_yjfl != null)
            {
                BindCombox(ddl_yjfl, dt_yjfl, true);
            }
        }
        //将指定专业的制定类型的文件节点添加到TreeView控件
        private void LoadTzxx(Node node, Common.Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, bool sf_jsscwj)
        {
            // rrr collects this category's drawing rows. For a non-own specialty whose code is
            // "101" or "201", rows come from the survey table (dt_tzxx_kc). Every other case reads
            // the review table (dt_tzxx_sj).
            DataTable rrr = new DataTable();
            //外存
            if (sf_bzy == "0" && sczy_com == "101")
            {
                // The Tzlb_code filter is added only when tzfl equals 施工图审查. For any other tzfl,
                // every survey row of that TzFl is taken, ordered by id.
                string strWhere = (tzfl.ToString() == Utilities.ToString2(Common.Tzfl.施工图审查)) ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
                DataRow[] r1 = dt_tzxx_kc.Select(strWhere, " id asc ");
                if (r1.Length > 0)
                {
                    // CopyToDataTable is reached only when rows matched. If none matched, rrr
                    // stays an empty table and the Count check below skips all node building.
                    rrr = r1.CopyToDataTable();
                }
            }
            else if (sf_bzy == "0" && sczy_com == "201")
            {
                string strWhere = (tzfl.ToString() == Utilities.ToString2(Common.Tzfl.施工图审查)) ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
                DataRow[] r1 = dt_tzxx_kc.Select(strWhere, " id asc ");
                if (r1.Length > 0)
                {
                    rrr = r1.CopyToDataTable();
                }
            }
            else
            {
                string strWhere = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                // Review rows are ordered by id, then TzxxID, then round (sclc), which fixes the
                // order of the file nodes and their revisions.
                DataRow[] r1 = dt_tzxx_sj.Select(strWhere, " id,TzxxID,sclc asc ");
                if (r1.Length > 0)
                {
                    rrr = r1.CopyToDataTable();
                }
            }

            if (rrr.Rows.Count > 0)
            {
                // Each level-1 row whose file name does not end in .rvt becomes a top-level file
                // node. Deeper rows with the same TzxxID are attached by ChildNode.
                DataRow[] rows = rrr.Select(string.Format("NodeLevel=1 and TzFileName not like '%.rvt' "), "  id,TzxxID asc ");
                foreach (DataRow row in rows)
                {
                    Node node2 = new Node();
                    node2.DragDropEnabled = false;
                    //消防人防标识
                    if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        // The colour depends on the control's own _sczy_com, not on the sczy_com
                        // parameter. Under a 消防 reviewer, rows with isXF "1" turn red. Under a
                        // reviewer whose code starts with the 人防 digit, rows with isRF "1" turn
                        // blue.
                        if (row["isXF"].ToString() == "1")
                        {
                            ElementStyle s = new ElementStyle();
                            s.TextColor = System.Drawing.Color.Red;
                            node2.Style = s;
                        }
                    }
                    else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        if (row["isRF"].ToString() == "1")
                        {
                            ElementStyle s = new ElementStyle();
                            s.TextColor = System.Drawing.Color.Blue;
                            node2.Style = s;
                        }
                    }

                    // The "TzxxID|sclc" form, for example "57|2", is the same form that the
                    // double-click handler splits on '|' to get the ID and the round.
                    node2.Name = row["TzxxID"].ToString() + "|" + row["sclc"].ToString();
                    node2.Text = row["TzFileName"].ToString();
                    node2.Expand();
                    // Top-level file nodes keep Datastate in TagString, while nodes built by
                    // ChildNode keep TzxxID there.
                    node2.TagString = row["Datastate"].ToString();
                    node2.Tag = new NodeTagObject()
                    {
                        NodeType = CalcaNodeType(row["TzFileName"].ToString()),
                        Datastate = Utilities.ToInt32(row["Datastate"]),
                        NodeLevel = Utilities.ToInt32(row["NodeLevel"]),
                        BIMFaceFileId = Utilities.ToString2(row["BIMFaceFileId"]),
                        BIMFaceFileTranslateStatus = Utilities.ToString2(row["BIMFaceFileTranslateStatus"]),
                        TZ_SCZY_Code = Utilities.ToString2(row["Sczy_code"])
                    };

                    // For an own specialty, the icon column carries the reviewer suffix, so _scrsf
                    // "2" reads Sfzg_2, xfsc_Sfzg_2 or mfsc_Sfzg_2 depending on the reviewer's
                    // specialty. A technical review file then overrides this with the plain Sfzg
                    // column.
                    if (sf_bzy == "1")
                    {
                        //人防专业
                        if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            // ToInt32 with a default of 0 maps empty or non-numeric cells to icon
                            // 0. Image.Tag keeps the raw cell text.
                            node2.Image = DataUtility.GetYjImage(Utilities.ToInt32(row["mfsc_Sfzg_" + _scrsf], 0));
                            node2.Image.Tag = row["mfsc_Sfzg_" + _scrsf].ToString();
                        }
                        //消防专业
                        else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            node2.Image = DataUtility.GetYjImage(Utilities.ToInt32(row["xfsc_Sfzg_" + _scrsf], 0));
                            node2.Image.Tag = row["xfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else
                        {
                            node2.Image = DataUtility.GetYjImage(Utilities.ToInt32(row["Sfzg_" + _scrsf], 0));
                            node2.Image.Tag = row["Sfzg_" + _scrsf].ToString();
                        }

                        //设计上传文件
                        if (sf_jsscwj)
                        {
                            node2.Image = DataUtility.GetYjImage(Utilities.ToInt32(row["Sfzg"], 0));
                            node2.Image.Tag = row["Sfzg"].ToString();
                        }
                    }
                    else
                    {
                        // A non-own specialty always reads the _0 suffixed columns, whatever the
                        // reviewer suffix is.
                        if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            node2.Image = DataUtility.GetYjImage(Utilities.ToInt32(row["mfsc_Sfzg_0"], 0));
                            node2.Image.Tag = row["mfsc_Sfzg_0"].ToString();
                        }
                        else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            node2.Image = DataUtility.GetYjImage(Utilities.ToInt32(row["xfsc_Sfzg_0"], 0));
                            node2.Image.Tag = row["xfsc_Sfzg_0"].ToString();
                        }
                        else
                        {
                            node2.Image = DataUtility.GetYjImage(Utilities.ToInt32(row["Sfzg_0"], 0));
                            node2.Image.Tag = row["Sfzg_0"].ToString();
                        }
                    }

                    // Passing level 1 makes ChildNode look for NodeLevel 2 rows that share this
                    // row's TzxxID.
                    ChildNode(node2, row["TzxxID"].ToString(), 1, rrr, sf_bzy, sf_jsscwj);
                    node.Nodes.Add(node2);
                }

                // The "本轮新增" node holds level-2 rows that have no level-1 parent. Its Name pairs 0
                // with the current round, so round 3 gives "0|3".
                Node node3 = new Node();
                node3.DragDropEnabled = false;
                node3.Name = "0|" + this._sclc_com.ToString();
                node3.Text = "本轮新增";
                node3.Expand();
                node3.TagString = Utilities.ToInt32(Common.WjTzState.已上传).ToString();
                node3.Tag = new NodeTagObject()
                {
                    NodeType = RENVONIX.SGTSC.BIMFACE.NodeType.SourceThreeDDataNode,
                    Datastate = Utilities.ToInt32(Common.WjTzState.已上传),
                    NodeLevel = 1
                };
                node3.Image = DataUtility.GetYjImage(Utilities.ToInt32(Common.WjTzState.已上传));

                // s_node3 makes sure the 本轮新增 node is attached only when at least one orphan row
                // was added to it.
                bool s_node3 = false;

                DataRow[] rows1 = rrr.Select(string.Format("NodeLevel=2  and TzFileName not like '%.rvt'"));

                foreach (DataRow row in rows1)
                {
                    // A level-2 row is an orphan when no level-1 row has its TzxxID. For example,
                    // a level-2 row with TzxxID 57 and no level-1 row 57 goes under 本轮新增 instead
                    // of under a file node.
                    int c1 = rrr.Select(string.Format("NodeLevel=1 and TzxxID ={0}", row["TzxxID"].ToString())).Length;
                    if (c1 == 0)
                    {
                        s_node3 = true;
                        Node node4 = new Node();
                        node4.DragDropEnabled = false;
                        //消防人防标识
                        if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            if (row["isXF"].ToString() == "1")
                            {
                                ElementStyle s = new ElementStyle();
                                s.TextColor = System.Drawing.Color.Red;
                                node4.Style = s;
                            }
                        }
                        else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            if (row["isRF"].ToString() == "1")
                            {
                                ElementStyle s = new ElementStyle();
                                s.TextColor = System.Drawing.Color.Blue;
                                node4.Style = s;
                            }
                        }
                        node4.Name = row["TzxxID"].ToString() + "|" + row["sclc"].ToString();
                        node4.Text = row["TzFileName"].ToString();
                        node4.TagString = row["Datastate"].ToString();
                        node4.Tag = new NodeTagObject()
                        {
                            NodeType = CalcaNodeType(Utilities.ToString2(row["TzFileName"])),
                            Datastate = Utilities.ToInt32(row["Datastate"]),
                            NodeLevel = Utilities.ToInt32(row["NodeLevel"]),
                            BIMFaceFileId = Utilities.ToString2(row["BIMFaceFileId"]),
                            BIMFaceFileTranslateStatus = Utilities.ToString2(row["BIMFaceFileTranslateStatus"]),
                            TZ_SCZY_Code = Utilities.ToString2(row["Sczy_code"])
                        };

                        #region 原意见
                        // sczy names the column for the first flag and sc the column for the
                        // second flag. They are chosen the same way as the icon columns above,
                        // with the same reviewer suffix and technical-file override.
                        string sczy = string.Empty;
                        string sc = string.Empty;

                        if (sf_bzy == "1")
                        {
                            //人防专业
                            if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                sczy = "mfsc_Sfzg_" + _scrsf;
                                sc = "mfsc_Sfcy_" + _scrsf;
                            }
                            //消防专业
                            else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                sczy = "xfsc_Sfzg_" + _scrsf;
                                sc = "xfsc_Sfcy_" + _scrsf;
                            }
                            else
                            {
                                sczy = "Sfzg_" + _scrsf;
                                sc = "Sfcy_" + _scrsf;
                            }
                            //设计上传文件
                            if (sf_jsscwj)
                            {
                                sczy = "Sfzg";
                                sc = "Sfcy";
                            }
                        }
                        else
                        {
                            //人防专业
                            if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                sczy = "mfsc_Sfzg_0";
                                sc = "mfsc_Sfcy_0";
                            }
                            //消防专业
                            else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                sczy = "xfsc_Sfzg_0";
                                sc = "xfsc_Sfcy_0";
                            }
                            else
                            {
                                sczy = "Sfzg_0";
                                sc = "Sfcy_0";
                            }
                        }

                        // The icon is picked in order of priority. A first flag of "1" gives
                        // current image 1; otherwise a second flag of "1" gives 2; anything else
                        // gives 0.
                        if (row[sczy].ToString() == "1")
                        {
                            node4.Image = DataUtility.GetYjImage_Current(1);
                        }
                        else if (row[sc].ToString() == "1")
                        {
                            node4.Image = DataUtility.GetYjImage_Current(2);
                        }
                        else
                        {
                            node4.Image = DataUtility.GetYjImage_Current(0);
                        }
                        // Image.Tag always stores the first flag's text, even when the icon came
                        // from the second flag.
                        node4.Image.Tag = row[sczy].ToString();
                        #endregion

                        node3.Nodes.Add(node4);
                    }
                }

                if (s_node3)
                {
                    // The 本轮新增 node is added after the file nodes, so it shows as the category's
                    // last child.
                    node.Nodes.Add(node3);
                }
            }
        }

        /// <summary>
        /// The method adds, recursively, every row one NodeLevel deeper than parentSclc that shares
        /// parenttzxxId, which builds a chain of revisions for one drawing. Each recursion passes
        /// the row's own NodeLevel, so levels 2, 3, 4 are visited in turn until no deeper row
        /// exists. The same TzxxID is passed down every level.
        /// </summary>
        private void ChildNode(Node parentNode, string parenttzxxId, int parentSclc, DataTable dt_tzxx, string sf_bzy, bool sf_jsscwj)
        {
            // TzxxID is written into the filter without quotes, so it is compared as a number
            // against the column.
            DataRow[] rows1 = dt_tzxx.Select(string.Format("NodeLevel={0} and TzxxID ={1}", parentSclc + 1, parenttzxxId));

            foreach (DataRow row in rows1)
            {
                Node node = new Node();
                node.DragDropEnabled = false;
                //消防人防标识
                if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    if (row["isXF"].ToString() == "1")
                    {
                        ElementStyle s = new ElementStyle();
                        s.TextColor = System.Drawing.Color.Red;
                        node.Style = s;
                    }
                }
                else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                {
                    if (row["isRF"].ToString() == "1")
                    {
                        ElementStyle s = new ElementStyle();
                        s.TextColor = System.Drawing.Color.Blue;
                        node.Style = s;
                    }
                }

                node.Name = row["TzxxID"].ToString() + "|" + row["sclc"].ToString();
                node.Text = row["TzFileName"].ToString();
                // Unlike top-level file nodes, revision nodes keep TzxxID in TagString rather than
                // Datastate.
                node.TagString = row["TzxxID"].ToString();
                node.Tag = new NodeTagObject()
                {
                    NodeType = CalcaNodeType(Utilities.ToString2(row["TzFileName"])),
                    Datastate = Utilities.ToInt32(row["Datastate"]),
                    NodeLevel = Utilities.ToInt32(row["NodeLevel"]),
                    BIMFaceFileId = Utilities.ToString2(row["BIMFaceFileId"]),
                    BIMFaceFileTranslateStatus = Utilities.ToString2(row["BIMFaceFileTranslateStatus"]),
                    TZ_SCZY_Code = Utilities.ToString2(row["Sczy_code"])
                };

                string sczy = string.Empty;
                string sc = string.Empty;

                if (sf_bzy == "1")
                {
                    //人防专业
                    if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        sczy = "mfsc_Sfzg_" + _scrsf;
                        sc = "mfsc_Sfcy_" + _scrsf;
                    }
                    //消防专业
                    else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        sczy = "xfsc_Sfzg_" + _scrsf;
                        sc = "xfsc_Sfcy_" + _scrsf;
                    }
                    else
                    {
                        sczy = "Sfzg_" + _scrsf;
                        sc = "Sfcy_" + _scrsf;
                    }
                    //设计上传文件
                    if (sf_jsscwj)
                    {
                        sczy = "Sfzg";
                        sc = "Sfcy";
                    }
                }
                else
                {
                    //人防专业
                    if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        sczy = "mfsc_Sfzg_0";
                        sc = "mfsc_Sfcy_0";
                    }
                    //消防专业
                    else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        sczy = "xfsc_Sfzg_0";
                        sc = "xfsc_Sfcy_0";
                    }
                    else
                    {
                        sczy = "Sfzg_0";
                        sc = "Sfcy_0";
                    }
                }
                // The icon rule here is the same as for orphan rows: first flag "1" gives image 1,
                // second flag "1" gives 2, otherwise 0.
                if (row[sczy].ToString() == "1")
                {
                    node.Image = DataUtility.GetYjImage_Current(1);
                }
                else
                {
                    if (row[sc].ToString() == "1")
                    {
                        node.Image = DataUtility.GetYjImage_Current(2);
                    }
                    else
                    {
                        node.Image = DataUtility.GetYjImage_Current(0);
                    }
                }
                node.Image.Tag = row[sczy].ToString();

                // Recursion happens before this node is added to its parent, so the whole deeper
                // chain is built first.
                ChildNode(node, parenttzxxId, Utilities.ToInt32(row["NodeLevel"].ToString()), dt_tzxx, sf_bzy, sf_jsscwj);
                parentNode.Nodes.Add(node);
            }
        }

        #region 专家文件列表
        /// <summary>
        /// Both grids use the same query, drawing type (CAD) and review category. Only YjType
        /// differs: 本专业 fills the first grid and 其他专业 fills the second.
        /// </summary>
        private void LoadYjxx()
        {
            // With auto-generation off, only the designer columns show. The double-click handler
            // reads cells by those column names, such as scyjbID and Tz_Type.
            dataGridViewX1.AutoGenerateColumns = false;
            DataTable dt1 = WebDAL.Retrieve_ZjscYj2(this._dtgcId, this._sclc_com, this._sczy_com, this._scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.本专业.ToString(), Common.TZType.CAD.ToString()).ResultObject;
            dataGridViewX1.DataSource = dt1;

            dataGridViewX2.AutoGenerateColumns = false;
            DataTable dt2 = WebDAL.Retrieve_ZjscYj2(this._dtgcId, this._sclc_com, this._sczy_com, this._scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.其他专业.ToString(), Common.TZType.CAD.ToString()).ResultObject;
            dataGridViewX2.DataSource = dt2;
        }

        /// <summary>
        /// A double-click on an opinion row opens its drawing. PDF rows, or rows with an empty
        /// type, use the local file in the ActiveX viewer. Every other type goes to the CAD tab
        /// through ChangeTabAndLoadWebBrowser.
        /// </summary>
        private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the column header, which has no opinion behind it.
            if (e.RowIndex == -1) return;

            //PDF使用
            string tzPath = string.Empty;
            string sPath = string.Empty;
            string sFileName = string.Empty;

            DataGridViewCellCollection dataGridViewCellCollection = dataGridViewX1.Rows[e.RowIndex].Cells;
            string scyjbID = dataGridViewCellCollection["scyjbID"].Value.ToString();
            string typeName = dataGridViewCellCollection["Tz_Type"].Value.ToString();
            //图纸类型
            if (typeName == "PDF" || typeName == string.Empty)
            {
                this.tabControl_TZ.SelectedTab = tabPage_PDF;

                // Drawing details are fetched by opinion ID, and only the first returned row is
                // used.
                DataTable dt = WebDAL.ReadTzxxByyjId(scyjbID).ResultObject;

                // The local path follows StartupPath\WjTzFolder\xmid\dtgcId\TzFl\Sczy\Tzlb. The
                // round is added to the file name, so "A.pdf" in round 2 becomes "A(2).pdf".
                sPath = Application.StartupPath + "\\WjTzFolder\\" + this._xmid + "\\" + this._dtgcId;
                sFileName = Path.GetFileNameWithoutExtension(dt.Rows[0]["TzFileName"].ToString()) + "(" + dt.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dt.Rows[0]["TzFileName"].ToString());
                sPath = sPath + "\\" + dt.Rows[0]["TzFl"].ToString() + "\\" + dt.Rows[0]["Sczy"].ToString() + "\\" + dt.Rows[0]["Tzlb"].ToString();
                tzPath = tzPath + sPath + "\\" + sFileName;

                // tzIdAndSclc uses the same "TzxxID|sclc" form as the tree node names, and is
                // empty when the drawing has no TzxxID.
                if (string.IsNullOrEmpty(dt.Rows[0]["TzxxID"].ToString()))
                {
                    tzIdAndSclc = string.Empty;
                }
                else
                {
                    tzIdAndSclc = dt.Rows[0]["TzxxID"].ToString() + "|" + dt.Rows[0]["sclc"].ToString();
                }

                // The folder and file name are kept in fields so that other members of the control
                // can use them after this handler returns.
                tzUrl = sPath;
                tzName = sFileName;

                // The viewer opens the file only when it already exists on disk. This handler does
                // not download it.
                if (File.Exists(tzPath))
                {
                    axAnyPDFActiveX1.OpenFile(1, tzPath, "", "");
                    
                    // The annotations for the drawing ID and round, split from tzIdAndSclc, are
                    // loaded before jumping to the opinion's annotation by its UniqueName.
                    FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));

                    string UniqueName = Utilities.ToString2(dt.Rows[0]["UniqueName"]);
                    axAnyPDFActiveX1.GotoAnnot(UniqueName, "1");

                    // panelFloat.Tag holds "scyjbID|UniqueName" so the floating panel knows which
                    // opinion and annotation it is tied to.
                    this.panelFloat.Tag = scyjbID + "|" + UniqueName;
                }
                else
                {
                    // When the file is missing, the viewer is closed, the Tag keeps an empty
                    // annotation name, and the panel is centred over the viewer: an 800-wide
                    // viewer and a 200-wide panel give x = 300. In both cases ShowScyj then
                    // selects the opinion.
                    axAnyPDFActiveX1.CloseFile(-1);
                    this.panelFloat.Tag = scyjbID + "|";
                    this.panelFloat.Location = new Point((this.axAnyPDFActiveX1.Width - panelFloat.Width) / 2, (this.axAnyPDFActiveX1.Height - panelFloat.Height) / 2);
                }

                //设置选中意见
                ShowScyj(scyjbID);
            }
            else
            {
                // The CAD branch reads every value from the grid row itself, not from a second
                // query.
                this.tabControl_TZ.SelectedTab = tabPage_CAD;

                string bimfacefile_id = Utilities.ToString2(dataGridViewCellCollection["BIMFaceFileId"].Value);
                string tzxx_filename = Utilities.ToString2(dataGridViewCellCollection["TzFileName"].Value);
                int dtgc_id = Utilities.ToInt32(dataGridViewCellCollection["dtgcID"].Value);
                int tzxx_id = Utilities.ToInt32(dataGridViewCellCollection["TzxxID"].Value);
                int xmsczy_com = Utilities.ToInt32(dataGridViewCellCollection["xmsczy_com"].Value);
                string sclb_id = Utilities.ToString2(dataGridViewCellCollection["scjlbID"].Value);
                string scr_sfc = Utilities.ToString2(dataGridViewCellCollection["scr_sf"].Value);
                string oss_state = Utilities.ToString2(dataGridViewCellCollection["BIMAnnotationCurrentState"].Value);
                string bim_state = Utilities.ToString2(dataGridViewCellCollection["BIMAnnotationList"].Value);
                string tzsczy_com = Utilities.ToString2(dataGridViewCellCollection["TZ_Sczy_code"].Value);

                int sclc = Utilities.ToInt32(dataGridViewCellCollection["sclc_com"].Value);
                // cur is 0 when the opinion belongs to the current round and 1 otherwise. With
                // _sclc_com 3, a row from round 2 gives 1.
                int cur = sclc == this._sclc_com ? 0 : 1;
                // The grid row's values are passed as they are, together with fixed mode strings
                // for a BIM view of the reviewer's own specialty.
                ChangeTabAndLoadWebBrowser(bimfacefile_id, tzxx_filename, this._xmid, dtgc_id, tzxx_id, sclc, cur, xmsczy_com, Utilities.ToInt32(sclb_id), scr_sfc, Utilities.ToInt32(scyjbID), this._gclb_com, tzsczy_com, "BIM", "View", "view", "BZY", oss_state, bim_state);
            }
        }
        #endregion
    }
}
