/*
 * Fills a DevComponents AdvTree with the drawing records of one review round and runs the opinion
 * panels beside it. LoadTzxx filters the cached table dt_tzxx_kc or dt_tzxx_sj into a working
 * table. It adds a node for each level-1 .rvt row, lets ChildNode recurse through deeper levels
 * that share the same TzxxID, and groups level-2 rows that have no level-1 row under a 本轮新增 node.
 * Each node carries a NodeTagObject, which advTree1_DoubleClick reads to decide whether a BIMFACE
 * model can open. LoadYjxx fills two opinion grids whose double-clicks open the model view, and
 * ShowScyj loads one opinion into the edit controls, all steered by the fields _sczy_com, _scrsf,
 * _sclc_com and _gclb_com.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Windows.Forms;
using Bigdesk8;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Microsoft.Web.WebView2.WinForms;
using SGTSC.Common.Log;
using System.Drawing;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using RENVONIX.SGTSC.BIMFACE;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using System.Web;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM : UserControl
    {
        /// <summary>
        /// Builds nodes under node from the rows of one drawing category and appends them to
        /// node.Nodes without clearing it first. With sf_bzy "1" the review-state columns carry the
        /// _scrsf suffix; with any other value they carry "_0". sf_jsscwj matters only when sf_bzy
        /// is "1", where it switches to the unsuffixed Sfzg/Sfcy columns. If no row matches, node
        /// is left unchanged.
        /// </summary>
        private void LoadTzxx(DevComponents.AdvTree.Node node, Common.Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, bool sf_jsscwj)
        {
            // Starts as an empty table, so when no row matches, the Rows.Count test below skips
            // all tree building.
            DataTable dt = new DataTable();
            // Rows come from dt_tzxx_kc only when sf_bzy is "0" and the specialty code is "101" or
            // "201"; every other combination reads dt_tzxx_sj. The "101" and "201" branches run
            // the same steps.
            if (sf_bzy == "0" && sczy_com == "101")
            {
                string query = @" TzFl = '" + tzfl.ToString() + "' ";

                // Only the 施工图审查 category is narrowed further by Tzlb_code in this branch; any
                // other TzFl keeps all of its rows.
                if (tzfl.ToString() == Common.Tzfl.施工图审查.ToString2())
                {
                    query = @" TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                }

                // tzfl and tzlb are pasted between single quotes into a DataTable.Select
                // expression, so neither value may itself contain a quote.
                DataRow[] rows = dt_tzxx_kc.Select(query, " id asc ");
                // CopyToDataTable throws InvalidOperationException when given no rows, hence the
                // length check; with no match dt stays an empty table without columns.
                if (rows.Length > 0)
                {
                    dt = rows.CopyToDataTable();
                }
            }
            else if (sf_bzy == "0" && sczy_com == "201")
            {
                string query = @" TzFl = '" + tzfl.ToString() + "' ";

                if (tzfl.ToString() == Common.Tzfl.施工图审查.ToString2())
                {
                    query = @" TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                }

                DataRow[] rows = dt_tzxx_kc.Select(query, " id asc ");
                if (rows.Length > 0)
                {
                    dt = rows.CopyToDataTable();
                }
            }
            else
            {
                // This branch always filters by both TzFl and Tzlb_code and orders rows by id,
                // then TzxxID, then sclc.
                string query = @" TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                DataRow[] rows = dt_tzxx_sj.Select(query, " id,TzxxID,sclc asc ");
                if (rows.Length > 0)
                {
                    dt = rows.CopyToDataTable();
                }
            }

            //j将更新的数据加到主节点
            if (dt.Rows.Count > 0)
            {
                #region 绑定根节点
                // Top-level nodes come only from level-1 rows whose TzFileName ends in .rvt,
                // ordered by id and then TzxxID; level-1 rows for other file types get no node.
                DataRow[] first_rows = dt.Select(string.Format("NodeLevel=1 and TzFileName like '%.rvt' "), "  id,TzxxID asc ");

                //将条目添加到目录中
                foreach (DataRow dr in first_rows)
                {
                    //创建目录节点
                    DevComponents.AdvTree.Node FirstNode = new DevComponents.AdvTree.Node();
                    FirstNode.DragDropEnabled = false;
                    // Text colour flags rows for the current specialty: red when isXF is "1" under
                    // the 消防 code, blue when isRF is "1" and the first character of _sczy_com
                    // equals the 人防 code. Other rows keep the default style, and _sczy_com must be
                    // at least one character long or Substring throws.
                    if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        if (dr["isXF"].ToString() == "1")
                        {
                            FirstNode.Style = new DevComponents.DotNetBar.ElementStyle() { TextColor = Color.Red };
                        }
                    }
                    else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        if (dr["isRF"].ToString() == "1")
                        {
                            FirstNode.Style = new DevComponents.DotNetBar.ElementStyle() { TextColor = Color.Blue };
                        }
                    }

                    // Name packs the record id and review round as "TzxxID|sclc"; for TzxxID 15 in
                    // round 2 it reads "15|2". advTree1_DoubleClick copies this into tzIdAndSclc.
                    FirstNode.Name = dr["TzxxID"].ToString() + "|" + dr["sclc"].ToString();
                    FirstNode.Text = dr["TzFileName"].ToString();
                    FirstNode.Expand();
                    // Top-level nodes keep Datastate in TagString, whereas ChildNode stores TzxxID
                    // there.
                    FirstNode.TagString = dr["Datastate"].ToString();
                    // advTree1_DoubleClick reads this tag. NodeType is derived from the file name
                    // by CalcaNodeType, and the BIMFACE file id and translate status decide how
                    // the model opens.
                    FirstNode.Tag = new NodeTagObject
                    {
                        NodeType = CalcaNodeType(dr["TzFileName"].ToString2()),
                        Datastate = dr["Datastate"].ToInt32(),
                        NodeLevel = dr["NodeLevel"].ToString().ToInt32(),
                        BIMFaceFileId = dr["BIMFaceFileId"].ToString2(),
                        BIMFaceFileTranslateStatus = dr["BIMFaceFileTranslateStatus"].ToString2(),
                        TZ_SCZY_Code = dr["Sczy_code"].ToString2()
                    };
                    // The icon column depends on the specialty: mfsc_Sfzg_ for a 人防 prefix,
                    // xfsc_Sfzg_ for 消防, and plain Sfzg_ otherwise, each followed by _scrsf.
                    // Image.Tag keeps the raw column text beside the icon.
                    if (sf_bzy == "1")
                    {
                        if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            FirstNode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dr["mfsc_Sfzg_" + _scrsf], 0));
                            FirstNode.Image.Tag = dr["mfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            FirstNode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dr["xfsc_Sfzg_" + _scrsf], 0));
                            FirstNode.Image.Tag = dr["xfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else
                        {
                            FirstNode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dr["Sfzg_" + _scrsf], 0));
                            FirstNode.Image.Tag = dr["Sfzg_" + _scrsf].ToString();
                        }
                        // sf_jsscwj replaces whatever the specialty test chose and reads the plain
                        // Sfzg column instead.
                        if (sf_jsscwj == true)
                        {
                            FirstNode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dr["Sfzg"], 0));
                            FirstNode.Image.Tag = dr["Sfzg"].ToString();
                        }
                    }
                    else
                    {
                        // Here the same three column families are read with the fixed "_0" suffix,
                        // and sf_jsscwj has no effect.
                        if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            FirstNode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dr["mfsc_Sfzg_0"], 0));
                            FirstNode.Image.Tag = dr["mfsc_Sfzg_0"].ToString();
                        }
                        else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            FirstNode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dr["xfsc_Sfzg_0"], 0));
                            FirstNode.Image.Tag = dr["xfsc_Sfzg_0"].ToString();
                        }
                        else
                        {
                            FirstNode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dr["Sfzg_0"], 0));
                            FirstNode.Image.Tag = dr["Sfzg_0"].ToString();
                        }
                    }


                    // The subtree is built from the same working table, starting at level 1,
                    // before the node is attached to node.
                    ChildNode(FirstNode, dr["TzxxID"].ToString(), 1, dt, sf_bzy, sf_jsscwj);
                    node.Nodes.Add(FirstNode);

                }

                // Group node for rows new in this round. Its Name is "0|" plus the current round,
                // its NodeType is 其他 so double-clicking it does nothing, and it uses the 已上传 state
                // icon. It is built up front but attached only if it receives a child.
                DevComponents.AdvTree.Node FirstNode_addnew = new DevComponents.AdvTree.Node();
                FirstNode_addnew.DragDropEnabled = false;
                FirstNode_addnew.Name = "0|" + _sclc_com.ToString();
                FirstNode_addnew.Text = "本轮新增";
                FirstNode_addnew.Expand();
                FirstNode_addnew.TagString = ((int)Common.WjTzState.已上传).ToString();
                FirstNode_addnew.Tag = new NodeTagObject
                {
                    NodeType = NodeType.其他,
                    Datastate = ((int)Common.WjTzState.已上传).ToInt32(),
                    NodeLevel = 1
                };
                FirstNode_addnew.Image = DataUtility.GetYjImage(((int)Common.WjTzState.已上传));
                bool sfadd_new = false;
                // Level-2 .rvt rows are the candidates for the group; no sort order is given here.
                DataRow[] two_rows = dt.Select(string.Format("NodeLevel=2 and TzFileName like '%.rvt'"));
                foreach (DataRow dr in two_rows)
                {
                    // A level-2 row whose TzxxID also has a level-1 row is skipped, because
                    // ChildNode already places it under that level-1 node. TzxxID is written into
                    // the expression without quotes.
                    DataRow[] rows_one = dt.Select(string.Format("NodeLevel=1 and TzxxID ={0} ", dr["TzxxID"].ToString()));
                    //只有上轮没有此条数据时才加如新增节点下
                    if (rows_one.Length == 0)
                    {
                        sfadd_new = true;
                        //创建目录节点
                        DevComponents.AdvTree.Node FirstNode = new DevComponents.AdvTree.Node();
                        FirstNode.DragDropEnabled = false;
                        if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            if (dr["isXF"].ToString() == "1")
                            {
                                FirstNode.Style = new DevComponents.DotNetBar.ElementStyle() { TextColor = Color.Red };
                            }
                        }
                        else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            if (dr["isRF"].ToString() == "1")
                            {
                                FirstNode.Style = new DevComponents.DotNetBar.ElementStyle() { TextColor = Color.Blue };
                            }
                        }

                        FirstNode.Name = dr["TzxxID"].ToString() + "|" + dr["sclc"].ToString();
                        FirstNode.Text = dr["TzFileName"].ToString();
                        FirstNode.TagString = dr["Datastate"].ToString();
                        FirstNode.Tag = new NodeTagObject
                        {
                            NodeType = CalcaNodeType(dr["TzFileName"].ToString2()),
                            Datastate = dr["Datastate"].ToInt32(),
                            NodeLevel = dr["NodeLevel"].ToInt32(),
                            BIMFaceFileId = dr["BIMFaceFileId"].ToString2(),
                            BIMFaceFileTranslateStatus = dr["BIMFaceFileTranslateStatus"].ToString2(),
                            TZ_SCZY_Code = dr["Sczy_code"].ToString2()
                        };

                        // Unlike top-level nodes, the icon here comes from GetYjImage_Current and
                        // is chosen from two flag columns: str_sfzg names the Sfzg-family column
                        // and str_sfcy the matching Sfcy column. An Sfzg flag of "1" wins over the
                        // Sfcy flag.
                        string str_sfzg = string.Empty;
                        string str_sfcy = string.Empty;
                        if (sf_bzy == "1")
                        {
                            if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                str_sfzg = "mfsc_Sfzg_" + _scrsf;
                                str_sfcy = "mfsc_Sfcy_" + _scrsf;
                            }
                            else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                str_sfzg = "xfsc_Sfzg_" + _scrsf;
                                str_sfcy = "xfsc_Sfcy_" + _scrsf;
                            }
                            else
                            {
                                str_sfzg = "Sfzg_" + _scrsf;
                                str_sfcy = "Sfcy_" + _scrsf;
                            }
                            if (sf_jsscwj == true)
                            {
                                str_sfzg = "Sfzg";
                                str_sfcy = "Sfcy";
                            }

                            //图标选择：0重新上传，1专业已审核，2专家已审核
                            if (dr[str_sfzg].ToString() == "1")
                            {
                                FirstNode.Image = DataUtility.GetYjImage_Current(1);
                            }
                            else if (dr[str_sfcy].ToString() == "1")
                            {
                                FirstNode.Image = DataUtility.GetYjImage_Current(2);
                            }
                            else
                            {
                                FirstNode.Image = DataUtility.GetYjImage_Current(0);
                            }
                        }
                        else
                        {
                            if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                str_sfzg = "mfsc_Sfzg_0";
                                str_sfcy = "mfsc_Sfcy_0";
                            }
                            else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                str_sfzg = "xfsc_Sfzg_0";
                                str_sfcy = "xfsc_Sfcy_0";
                            }
                            else
                            {
                                str_sfzg = "Sfzg_0";
                                str_sfcy = "Sfcy_0";
                            }

                            //图标选择：0重新上传，1专业已审核，2专家已审核
                            if (dr[str_sfzg].ToString() == "1")
                            {
                                FirstNode.Image = DataUtility.GetYjImage_Current(1);
                            }
                            else if (dr[str_sfcy].ToString() == "1")
                            {
                                FirstNode.Image = DataUtility.GetYjImage_Current(2);
                            }
                            else
                            {
                                FirstNode.Image = DataUtility.GetYjImage_Current(0);
                            }
                        }
                        // Image.Tag always holds the Sfzg flag, not the Sfcy one. A row with Sfzg
                        // "0" and Sfcy "1" shows icon 2 but carries the Tag "0".
                        FirstNode.Image.Tag = dr[str_sfzg].ToString();

                        // ChildNode is not called for these rows, and they are not expanded, so
                        // levels 3 and deeper with the same TzxxID get no nodes under the group.
                        FirstNode_addnew.Nodes.Add(FirstNode);
                    }
                }
                // If every level-2 row has a level-1 row, the group node stays detached and never
                // appears.
                if (sfadd_new == true)
                {
                    node.Nodes.Add(FirstNode_addnew);
                }
                #endregion

            }
        }

        /// <summary>
        /// Recursively attaches each row of dt_tzxx whose NodeLevel is one more than parentSclc and
        /// whose TzxxID equals parenttzxxId; parentSclc receives a node level, not a round. Trace
        /// for TzxxID 7 with rows at levels 1, 2 and 3: the call with 1 finds level 2, recurses
        /// with 2 and finds level 3, and the call with 3 finds nothing and returns.
        /// </summary>
        private void ChildNode(DevComponents.AdvTree.Node parentNode, string parenttzxxId, int parentSclc, DataTable dt_tzxx, string sf_bzy, bool sf_jsscwj)
        {
            // parenttzxxId is inserted without quotes, so it must be a numeric literal for the
            // expression to parse. Every matching row goes under each node of the current level,
            // so two level-2 rows with one TzxxID would both receive all of its level-3 rows.
            foreach (DataRow dr in dt_tzxx.Select(string.Format("NodeLevel={0} and TzxxID ={1}", parentSclc + 1, parenttzxxId)))
            {
                DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
                node.DragDropEnabled = false;
                // Same colour rule as top-level nodes: red for isXF under 消防, blue for isRF under
                // a 人防 prefix.
                if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    if (dr["isXF"].ToString() == "1")
                    {
                        node.Style = new DevComponents.DotNetBar.ElementStyle() { TextColor = Color.Red };
                    }
                }
                else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                {
                    if (dr["isRF"].ToString() == "1")
                    {
                        node.Style = new DevComponents.DotNetBar.ElementStyle() { TextColor = Color.Blue };
                    }
                }
                node.Name = dr["TzxxID"].ToString() + "|" + dr["sclc"].ToString();
                node.Text = dr["TzFileName"].ToString();
                // TagString holds TzxxID here, not Datastate as on top-level nodes.
                node.TagString = dr["TzxxID"].ToString();
                node.Tag = new NodeTagObject
                {
                    NodeType = CalcaNodeType(dr["TzFileName"].ToString2()),
                    Datastate = dr["Datastate"].ToInt32(),
                    NodeLevel = dr["NodeLevel"].ToInt32(),
                    BIMFaceFileId = dr["BIMFaceFileId"].ToString2(),
                    BIMFaceFileTranslateStatus = dr["BIMFaceFileTranslateStatus"].ToString2(),
                    TZ_SCZY_Code = dr["Sczy_code"].ToString2()
                };
                string str_sfzg = string.Empty;
                string str_sfcy = string.Empty;
                // The column choice matches the group rows in LoadTzxx: the _scrsf suffix (or
                // plain Sfzg/Sfcy when sf_jsscwj is true) for sf_bzy "1", and the "_0" suffix
                // otherwise.
                if (sf_bzy == "1")
                {
                    if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        str_sfzg = "mfsc_Sfzg_" + _scrsf;
                        str_sfcy = "mfsc_Sfcy_" + _scrsf;
                    }
                    else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        str_sfzg = "xfsc_Sfzg_" + _scrsf;
                        str_sfcy = "xfsc_Sfcy_" + _scrsf;
                    }
                    else
                    {
                        str_sfzg = "Sfzg_" + _scrsf;
                        str_sfcy = "Sfcy_" + _scrsf;
                    }
                    if (sf_jsscwj == true)
                    {
                        str_sfzg = "Sfzg";
                        str_sfcy = "Sfcy";
                    }

                    //图标选择：0重新上传，1专业已审核，2专家已审核
                    if (dr[str_sfzg].ToString() == "1")
                    {
                        node.Image = DataUtility.GetYjImage_Current(1);
                    }
                    else if (dr[str_sfcy].ToString() == "1")
                    {
                        node.Image = DataUtility.GetYjImage_Current(2);
                    }
                    else
                    {
                        node.Image = DataUtility.GetYjImage_Current(0);
                    }
                }
                else
                {
                    if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        str_sfzg = "mfsc_Sfzg_0";
                        str_sfcy = "mfsc_Sfcy_0";
                    }
                    else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        str_sfzg = "xfsc_Sfzg_0";
                        str_sfcy = "xfsc_Sfcy_0";
                    }
                    else
                    {
                        str_sfzg = "Sfzg_0";
                        str_sfcy = "Sfcy_0";
                    }

                    //图标选择：0重新上传，1专业已审核，2专家已审核
                    if (dr[str_sfzg].ToString() == "1")
                    {
                        node.Image = DataUtility.GetYjImage_Current(1);
                    }
                    else
                    {
                        if (dr[str_sfcy].ToString() == "1")
                        {
                            node.Image = DataUtility.GetYjImage_Current(2);
                        }
                        else
                        {
                            node.Image = DataUtility.GetYjImage_Current(0);
                        }
                    }
                }
                // As with the group rows, Image.Tag keeps the Sfzg text whichever of the three
                // icons was chosen.
                node.Image.Tag = dr[str_sfzg].ToString();

                // The recursive call passes the row's own NodeLevel but keeps parenttzxxId, so the
                // chain never leaves one TzxxID, and it ends once no row exists at the next level.
                ChildNode(node, parenttzxxId, dr["NodeLevel"].ToString().ToInt32(), dt_tzxx, sf_bzy, sf_jsscwj);

                // The node is added to its parent only after its whole subtree is built.
                parentNode.Nodes.Add(node);
            }
        }

        //编辑界面使用
        public void LoadYjxx()
        {
            #region 专业意见
            // Both grids are queried with the same project, round, specialty and reviewer values
            // and differ only in YjType: 本专业 for dataGridViewX1 and 其他专业 for dataGridViewX2. With
            // AutoGenerateColumns off, only the designer-defined columns are shown.
            dataGridViewX1.AutoGenerateColumns = false;
            DataTable dt = WebDAL.Retrieve_ZjscYj2(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.本专业.ToString(), Common.TZType.BIM.ToString()).ResultObject;
            dataGridViewX1.DataSource = dt;
            #endregion

            #region 其他专业意见
            dataGridViewX2.AutoGenerateColumns = false;
            DataTable dt_qtzy = WebDAL.Retrieve_ZjscYj2(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.其他专业.ToString(),Common.TZType.BIM.ToString()).ResultObject;
            dataGridViewX2.DataSource = dt_qtzy;
            #endregion
        }

        /// <summary>
        /// Opens the model view for a double-clicked own-specialty opinion. Every argument is read
        /// from a named cell, so each of these columns must exist in dataGridViewX1.
        /// </summary>
        private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the column header row, which has no data cells.
            if (e.RowIndex == -1) return;

            DataGridViewCellCollection cells = dataGridViewX1.Rows[e.RowIndex].Cells;//行的集合

            string scyjbID = cells["scyjbID"].Value.ToString();
            string wjtz_bimfaceFileId = cells["BIMFaceFileId"].Value.ToString2();
            string wjtz_tzfilename = cells["TzFileName"].Value.ToString2();
            int wjtz_dtgcId = cells["dtgcID"].Value.ToInt32();
            int tzxxId = cells["TzxxID"].Value.ToInt32();
            int wjtz_sczy = cells["xmsczy_com"].Value.ToInt32();
            string wjtz_scjlbId = cells["scjlbID"].Value.ToString2();
            string wjtz_scrsf = cells["scr_sf"].Value.ToString2();
            string wjtz_anno = cells["BIMAnnotationCurrentState"].Value.ToString2();
            string wjtz_annoList = cells["BIMAnnotationList"].Value.ToString2();
            string wjtz_sczy_Code = cells["TZ_Sczy_code"].Value.ToString2();
            int ssclc = cells["sclc_com"].Value.ToInt32();
            // isaddNew is 0 when the opinion belongs to the current round _sclc_com and 1
            // otherwise; with _sclc_com 3 and a row whose sclc_com is 2, it is 1.
            int isaddNew = ssclc == _sclc_com ? 0 : 1;

            // The trailing strings select the mode: "Review", "edit" and "BZY" here, against
            // "View", "view" and "QTZY" for the other-specialty grid.
            ChangeTabAndLoadWebBrowser(wjtz_bimfaceFileId, wjtz_tzfilename, _xmid, wjtz_dtgcId, tzxxId, ssclc, isaddNew, wjtz_sczy, wjtz_scjlbId.ToInt32(), wjtz_scrsf, scyjbID.ToInt32(), _gclb_com, wjtz_sczy_Code, "BIM", "Review", "edit", "BZY", wjtz_anno, wjtz_annoList);
        }

        private void dataGridViewX2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;

            // Every column of dataGridViewX2 carries this suffix, so each cell name is built from
            // the base name plus suffix, for example "TzxxID_QTZY".
            string suffxio = "_QTZY";

            DataGridViewCellCollection cells = dataGridViewX2.Rows[e.RowIndex].Cells;//行的集合

            string scyjbID = cells["scyjbID" + suffxio].Value.ToString();
            string wjtz_bimfaceFileId = cells["BIMFaceFileId" + suffxio].Value.ToString2();
            string wjtz_tzfilename = cells["TzFileName" + suffxio].Value.ToString2();
            int wjtz_dtgcId = cells["dtgcID" + suffxio].Value.ToInt32();
            int tzxxId = cells["TzxxID" + suffxio].Value.ToInt32();
            int wjtz_sczy = cells["xmsczy_com" + suffxio].Value.ToInt32();
            string wjtz_scjlbId = cells["scjlbID" + suffxio].Value.ToString2();
            string wjtz_scrsf = cells["scr_sf" + suffxio].Value.ToString2();
            string wjtz_anno = cells["BIMAnnotationCurrentState" + suffxio].Value.ToString2();
            string wjtz_annoList = cells["BIMAnnotationList" + suffxio].Value.ToString2();
            string wjtz_sczy_Code = cells["TZ_Sczy_code" + suffxio].Value.ToString2();
            int ssclc = cells["sclc_com" + suffxio].Value.ToInt32();
            int isaddNew = ssclc == _sclc_com ? 0 : 1;

            ChangeTabAndLoadWebBrowser(wjtz_bimfaceFileId, wjtz_tzfilename, _xmid, wjtz_dtgcId, tzxxId, ssclc, isaddNew, wjtz_sczy, wjtz_scjlbId.ToInt32(), wjtz_scrsf, scyjbID.ToInt32(), _gclb_com, wjtz_sczy_Code, "BIM", "View", "view", "QTZY", wjtz_anno, wjtz_annoList);
        }

        private void dataGridViewX1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Reacts only to a right-click on a data cell, since index -1 marks the header row and
            // header column. The cell is selected first, and contextMenuStrip2 then opens at
            // MousePosition, which is in screen coordinates as Show(int, int) expects.
            if (e.Button == MouseButtons.Right && e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                this.dataGridViewX1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                this.contextMenuStrip2.Show(MousePosition.X, MousePosition.Y);
            }
        }

        private void ToolCopy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText rejects empty text, so a DBNull, null or blank cell is copied as one space.
            string text = this.dataGridViewX1.CurrentCell.Value == DBNull.Value ? " " : Convert.ToString(this.dataGridViewX1.CurrentCell.Value).Trim();
            Clipboard.SetText(text.Length == 0 ? " " : text);
        }

        /// <summary>
        /// Loads one opinion by scyjbID into the edit panel and then shows the panel; only the
        /// first returned row is read. The order of steps matters, because enabling the text fields
        /// depends on radioButton3, which is set earlier in each branch.
        /// </summary>
        public void ShowScyj(string scyjbID)
        {
            DataTable dt = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;

            if (dt.Rows.Count > 0)
            {
                // When the opinion's specialty matches the current one, the radio button whose Tag
                // equals scyjfl_com is checked, and the other radios are not touched directly. For
                // any other specialty, every radio and the safety box are cleared, but the three
                // reference fields are still filled.
                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com)
                {
                    foreach (Control item in this.panel1.Controls)
                    {
                        if (item is RadioButton)
                        {
                            RadioButton rdo = item as RadioButton;
                            if (rdo.Tag.ToString2() == dt.Rows[0]["scyjfl_com"].ToString2())
                            {
                                rdo.Checked = true;
                            }
                        }
                    }
                    // qtaqfl_com is read as an integer, and any nonzero value checks the box.
                    this.chk_sfAqyh.Checked = Convert.ToBoolean(Bigdesk8.Utilities.ToInt32(dt.Rows[0]["qtaqfl_com"])); ;
                    this.txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    this.txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    this.txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }
                else
                {
                    foreach (Control item in this.panel1.Controls)
                    {
                        if (item is RadioButton)
                        {
                            RadioButton rdo = item as RadioButton;
                            rdo.Checked = false;
                        }
                    }
                    this.chk_sfAqyh.Checked = false;
                    this.txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    this.txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    this.txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }

                // ddl_yjfl is cleared and disabled when the opinion is 消防, when _sczy_com equals
                // the 人防 code followed by the opinion's specialty, or when the project category is
                // LJ. Otherwise the list is rebound for the current specialty and the opinion's
                // category, and qtfl_com is selected.
                if (dt.Rows[0]["xmsczy_com"].ToString() == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() ||
                    Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() + dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Text = string.Empty;
                    this.ddl_yjfl.Enabled = false;
                }
                else
                {
                    DataTable dt_yjmx = WebDAL.Retrieve_Yjmx(_sczy_com, dt.Rows[0]["scyjfl_com"].ToString2(), Global.gstrUserType).ResultObject;
                    BindCombox(ddl_yjfl, dt_yjmx, true);
                    this.ddl_yjfl.Enabled = true;
                    this.ddl_yjfl.SelectedValue = dt.Rows[0]["qtfl_com"].ToString2();
                }
                // btn_Save is visible in the same three cases and also when the opinion's
                // specialty equals the current one. An opinion from any other specialty is shown
                // without a save button.
                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com ||
                    Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() + dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com ||
                    dt.Rows[0]["xmsczy_com"].ToString() == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() ||
                    _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.btn_Save.Visible = true;
                }
                else
                {
                    this.btn_Save.Visible = false;
                }

                // The text fields are editable unless radioButton3 is checked. After the
                // other-specialty branch has unchecked every radio, they always end up enabled.
                if (this.radioButton3.Checked)
                {
                    this.txt_gfbh.Enabled = false;
                    this.txt_gfmc.Enabled = false;
                    this.txt_wftwh.Enabled = false;
                }
                else
                {
                    this.txt_gfbh.Enabled = true;
                    this.txt_gfmc.Enabled = true;
                    this.txt_wftwh.Enabled = true;
                }

                // sfjryjs is read as an integer as well, and nonzero means checked.
                this.chk_sfjryjs.Checked = Convert.ToBoolean(Bigdesk8.Utilities.ToInt32(dt.Rows[0]["sfjryjs"]));
                this.txt_Scyj.Text = dt.Rows[0]["scyj"].ToString2();
            }
            else
            {
                this.chk_sfAqyh.Checked = false;//初始化时为不涉及安全隐患
                this.chk_sfjryjs.Checked = true;//默认允许返回设计修改
                this.radioButton3.Checked = true;//初始化设置为强条未涉及
                // With no record, the item list is bound for category "qzxtw" and no value is
                // selected. txt_gfbh, txt_gfmc and txt_wftwh are not cleared here and keep
                // whatever they showed before.
                DataTable dt_yjmx = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
                BindCombox(ddl_yjfl, dt_yjmx, true);

                // Here the 人防 test looks at the first character of _sczy_com, whereas the record
                // branch compares against the 人防 code plus the record's specialty.
                if (_sczy_com.Substring(0, 1).ToString() == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() ||
                    _sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Enabled = false;
                }
                else
                {
                    this.ddl_yjfl.Enabled = true;
                }

                // radioButton3 was checked a few lines above, so this step disables the three text
                // fields.
                if (this.radioButton3.Checked)
                {
                    this.txt_gfbh.Enabled = false;
                    this.txt_gfmc.Enabled = false;
                    this.txt_wftwh.Enabled = false;
                }
                else
                {
                    this.txt_gfbh.Enabled = true;
                    this.txt_gfmc.Enabled = true;
                    this.txt_wftwh.Enabled = true;
                }

                this.txt_Scyj.Text = string.Empty;
                // The save button is visible for every new opinion, whatever the specialty.
                this.btn_Save.Visible = true;
            }

            // The panel is shown in both branches, including when scyjbID matched no row.
            ShowSCYJForm();
        }

        //查看节点图纸
        private void advTree1_DoubleClick(object sender, EventArgs e)
        {
            // The opinion panel is hidden before any check, so even a double-click on empty space
            // or on the group node closes it.
            HideSCYJForm();

            DevComponents.AdvTree.Node mNode = ((DevComponents.AdvTree.AdvTree)sender).SelectedNode;
            if (mNode == null) return;

            // The cast expects a NodeTagObject, which every node built by LoadTzxx and ChildNode
            // carries; the 本轮新增 group is typed 其他 and returns here.
            NodeTagObject tagData = (NodeTagObject)mNode.Tag;
            if (tagData.NodeType == NodeType.其他) return;

            // tzName and tzIdAndSclc are set for every non-group node before the .rvt test, so
            // they also change for nodes that open nothing.
            tzName = mNode.Text;
            tzIdAndSclc = mNode.Name;
            // Only file names ending in .rvt, compared case-insensitively, go on to BIMFACE.
            if (mNode.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                string bimFaceFileId = tagData.BIMFaceFileId;
                string bimFaceFileStus = tagData.BIMFaceFileTranslateStatus;

                try
                {
                    // An empty or blank file id is reported as a drawing that has not been
                    // converted yet.
                    if (string.IsNullOrWhiteSpace(bimFaceFileId))
                    {
                        MessageBox.Show("图纸未转换，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // The status is compared in lower case: "success" opens the viewer tab,
                        // "failed" reports an error, and any other value, including an empty one,
                        // asks GetFileTranslateStatus for the current state.
                        if (bimFaceFileStus.ToLower() == "success")
                        {
                            CreateTabAndLoadWebBrowser(bimFaceFileId);
                        }
                        else if (bimFaceFileStus.ToLower() == "failed")
                        {
                            MessageBox.Show("模型转换失败。暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            //获取模型转换状态
                            GetFileTranslateStatus(bimFaceFileId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the status checks or the viewer is logged with its
                    // details and reported with a general message, so the tree stays usable.
                    MessageBox.Show("查看图纸发生异常，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LogUtils.Error("查看图纸发生异常，暂时无法查看。" + ex);
                }
            }
        }

        /// <summary>
        /// This button and the ToolSmCheck menu item both run SetCheck.
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            SetCheck();
        }

        private void ToolSmCheck_Click(object sender, EventArgs e)
        {
            SetCheck();
        }
    }
}
