/*
 * Builds and drives the drawing-review view. LoadTzxx filters a drawing table (dt_tzxx_kc or
 * dt_tzxx_sj) into an AdvTree. Level-1 .rvt rows become roots, ChildNode recursively hangs deeper
 * levels of the same TzxxID under them, and level-2 .rvt rows with no level-1 row go under a
 * "本轮新增" group. Node names, tags and icons hold the data the tree double-click handler uses to
 * open a BIMFace model by its translate status. LoadYjxx fills two opinion grids whose
 * double-clicks pass a row's columns to ChangeTabAndLoadWebBrowser, and ShowScyj fills the opinion
 * form from one record. Most branches read the shared fields _sczy_com, _scrsf and _sclc_com.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Bigdesk8;
using RENVONIX.SGTSC.BIMFACE;
using System.Web;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM_View : UserControl
    {
        #region  UC
        /// <summary>
        /// Adds drawing nodes under node. The source table is picked from the sf_bzy and sczy_com
        /// parameters, but the text colours and icon columns below are picked from the field
        /// _sczy_com. sf_bzy "1" uses the per-reviewer status columns suffixed with _scrsf, and any
        /// other value uses the "_0" columns.
        /// </summary>
        private void LoadTzxx(DevComponents.AdvTree.Node node, Common.Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, bool sf_jsscwj)
        {
            // Starts as an empty table so that, when no row matches, the Rows.Count test further
            // down skips building the tree.
            DataTable dt_tzxx = new DataTable();
            // For sf_bzy "0", the 101 and 201 branches build the same filter against dt_tzxx_kc
            // and sort by id only.
            if (sf_bzy == "0" && sczy_com == "101")//查看任务书施工图纸库文件
            {
                // Tzlb_code is added to the filter only when tzfl's name equals Common.Tzfl.施工图审查
                // as given by ToString2. For example, tzfl 施工图审查 with tzlb "01" yields " TzFl =
                // '施工图审查' AND Tzlb_code = '01' ", and any other category filters on TzFl alone.
                string filter = tzfl.ToString() == Common.Tzfl.施工图审查.ToString2() ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
                // CopyToDataTable throws when given no rows, so the Length check on the next line
                // is required before copying.
                DataRow[] drs = dt_tzxx_kc.Select(filter, " id asc ");
                if (drs.Length > 0)
                    dt_tzxx = drs.CopyToDataTable();
            }
            else if (sf_bzy == "0" && sczy_com == "201")//查看输配图图纸库文件
            {
                // Same filter rule as the 101 branch, also read from dt_tzxx_kc.
                string filter = tzfl.ToString() == Common.Tzfl.施工图审查.ToString2() ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
                DataRow[] drs = dt_tzxx_kc.Select(filter, " id asc ");
                if (drs.Length > 0)
                    dt_tzxx = drs.CopyToDataTable();
            }
            else
            {
                // Every other case filters on both TzFl and Tzlb_code and reads dt_tzxx_sj,
                // ordered by id, then TzxxID, then sclc.
                string filter = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                DataRow[] drs = dt_tzxx_sj.Select(filter, " id,TzxxID,sclc asc ");
                if (drs.Length > 0)
                    dt_tzxx = drs.CopyToDataTable();
            }

            if (dt_tzxx.Rows.Count > 0)
            {
                // Roots are only level-1 rows whose file name ends in .rvt (LIKE '%.rvt').
                // string.Format has no arguments here, so the text passes through unchanged.
                var drParents = dt_tzxx.Select(string.Format("NodeLevel=1 and TzFileName like '%.rvt' "), "  id,TzxxID asc ");
                foreach (var drParent in drParents)
                {
                    var _mainnode = new DevComponents.AdvTree.Node();//创建一个节点
                    _mainnode.DragDropEnabled = false;
                    // Text colour is set only on a match: red when _sczy_com equals the 消防 code
                    // and isXF is "1", blue when the first character of _sczy_com equals the 人防
                    // code and isRF is "1". Substring(0, 1) needs _sczy_com to have at least one
                    // character.
                    if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                    {
                        if (drParent["isXF"].ToString() == "1")
                        {
                            DevComponents.DotNetBar.ElementStyle t = new DevComponents.DotNetBar.ElementStyle();
                            t.TextColor = Color.Red;
                            _mainnode.Style = t;
                        }
                    }
                    else if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                    {
                        if (drParent["isRF"].ToString() == "1")
                        {
                            DevComponents.DotNetBar.ElementStyle t = new DevComponents.DotNetBar.ElementStyle();
                            t.TextColor = Color.Blue;
                            _mainnode.Style = t;
                        }
                    }
                    // Name has the form "TzxxID|sclc", e.g. "57|2"; advTree1_DoubleClick copies it
                    // into tzIdAndSclc.
                    _mainnode.Name = drParent["TzxxID"].ToString() + "|" + drParent["sclc"].ToString();//图纸ID_上传轮次
                    _mainnode.Text = drParent["TzFileName"].ToString();//文件名称
                    _mainnode.Expand();
                    // On root nodes TagString holds Datastate, whereas ChildNode stores the TzxxID
                    // there.
                    _mainnode.TagString = drParent["Datastate"].ToString();

                    // advTree1_DoubleClick casts this object back to read NodeType, BIMFaceFileId
                    // and BIMFaceFileTranslateStatus, so every node added to the tree needs a
                    // NodeTagObject tag.
                    _mainnode.Tag = new NodeTagObject()
                    {
                        NodeType = CalcaNodeType(drParent["TzFileName"].ToString2()),
                        Datastate = Utilities.ToInt32(drParent["Datastate"]),
                        NodeLevel = Utilities.ToInt32(drParent["NodeLevel"].ToString()),
                        BIMFaceFileId = drParent["BIMFaceFileId"].ToString2(),
                        BIMFaceFileTranslateStatus = drParent["BIMFaceFileTranslateStatus"].ToString2(),
                        TZ_SCZY_Code = drParent["Sczy_code"].ToString2()
                    };
                    // With sf_bzy "1", the status column is the specialty prefix (mfsc_ for 人防,
                    // xfsc_ for 消防, none otherwise) plus "Sfzg_" plus _scrsf. For example, _scrsf
                    // "2" outside 消防 and 人防 reads "Sfzg_2". Image.Tag keeps the raw column text.
                    if (sf_bzy == "1")
                    {
                        if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                        {
                            _mainnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(drParent["mfsc_Sfzg_" + _scrsf], 0));
                            _mainnode.Image.Tag = drParent["mfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                        {
                            _mainnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(drParent["xfsc_Sfzg_" + _scrsf], 0));
                            _mainnode.Image.Tag = drParent["xfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else
                        {
                            _mainnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(drParent["Sfzg_" + _scrsf], 0));
                            _mainnode.Image.Tag = drParent["Sfzg_" + _scrsf].ToString();
                        }
                        // Runs after the specialty choice and replaces its image, so sf_jsscwj
                        // makes the plain "Sfzg" column win.
                        if (sf_jsscwj)
                        {
                            _mainnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(drParent["Sfzg"], 0));
                            _mainnode.Image.Tag = drParent["Sfzg"].ToString();
                        }
                    }
                    else
                    {
                        // Outside sf_bzy "1", the same specialty prefixes are used with the fixed
                        // "_0" columns instead of _scrsf.
                        if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                        {
                            _mainnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(drParent["mfsc_Sfzg_0"], 0));
                            _mainnode.Image.Tag = drParent["mfsc_Sfzg_0"].ToString();
                        }
                        else if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                        {
                            _mainnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(drParent["xfsc_Sfzg_0"], 0));
                            _mainnode.Image.Tag = drParent["xfsc_Sfzg_0"].ToString();
                        }
                        else
                        {
                            _mainnode.Image = DataUtility.GetYjImage(Utilities.ToInt32(drParent["Sfzg_0"], 0));
                            _mainnode.Image.Tag = drParent["Sfzg_0"].ToString();
                        }
                    }
                    // Attaches the level-2 and deeper rows of this TzxxID before the root is
                    // added, starting the recursion from level 1.
                    ChildNode(_mainnode, drParent["TzxxID"].ToString(), 1, dt_tzxx, sf_bzy, sf_jsscwj);
                    node.Nodes.Add(_mainnode);
                }
                // Group node for new files of the current round. Its name is "0|" plus _sclc_com,
                // and it is tagged voidNode so the tree double-click ignores it.
                var _bjsc = new DevComponents.AdvTree.Node();//创建一个节点
                _bjsc.DragDropEnabled = false;
                _bjsc.Name = "0|" + _sclc_com.ToString();//图纸ID_上传轮次
                _bjsc.Text = "本轮新增";//文件名称
                _bjsc.Expand();
                _bjsc.TagString = Utilities.ToInt32(Common.WjTzState.已上传).ToString();
                _bjsc.Tag = new NodeTagObject()
                {
                    NodeType = NodeType.voidNode,
                    Datastate = Utilities.ToInt32(Common.WjTzState.已上传),
                    NodeLevel = 1
                };
                _bjsc.Image = DataUtility.GetYjImage(Utilities.ToInt32(Common.WjTzState.已上传));
                // Set once any orphan row is found; the group is added to the tree only in that
                // case.
                bool f = false;
                // Candidates are level-2 .rvt rows; the test below keeps only those with no
                // level-1 row of the same TzxxID.
                DataRow[] drParentsNew = dt_tzxx.Select(string.Format("NodeLevel=2  and TzFileName like '%.rvt'"));
                foreach (var drParent in drParentsNew)
                {
                    // TzxxID is inserted unquoted, so the filter compares it as a number. A
                    // level-1 row of any file type causes the row to be skipped here.
                    if (dt_tzxx.Select(string.Format("NodeLevel=1 and TzxxID ={0} ", drParent["TzxxID"].ToString())).Length == 0)
                    {
                        f = true;
                        var childnode_bjsc = new DevComponents.AdvTree.Node();//创建一个节点
                        childnode_bjsc.DragDropEnabled = false;
                        // Same red/blue colouring rule as for root nodes.
                        if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                        {
                            if (drParent["isXF"].ToString() == "1")
                            {
                                DevComponents.DotNetBar.ElementStyle t = new DevComponents.DotNetBar.ElementStyle();
                                t.TextColor = Color.Red;
                                childnode_bjsc.Style = t;
                            }
                        }
                        else if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                        {
                            if (drParent["isRF"].ToString() == "1")
                            {
                                DevComponents.DotNetBar.ElementStyle t = new DevComponents.DotNetBar.ElementStyle();
                                t.TextColor = Color.Blue;
                                childnode_bjsc.Style = t;
                            }
                        }
                        // Same "TzxxID|sclc" naming as root nodes, so double-clicking one records
                        // the same kind of key.
                        childnode_bjsc.Name = drParent["TzxxID"].ToString() + "|" + drParent["sclc"].ToString();//图纸ID_上传轮次
                        childnode_bjsc.Text = drParent["TzFileName"].ToString();//文件名称
                        childnode_bjsc.TagString = drParent["Datastate"].ToString();

                        childnode_bjsc.Tag = new NodeTagObject()
                        {
                            NodeType = CalcaNodeType(drParent["TzFileName"].ToString2()),
                            Datastate = Utilities.ToInt32(drParent["Datastate"]),
                            NodeLevel = Utilities.ToInt32(drParent["NodeLevel"]),
                            BIMFaceFileId = drParent["BIMFaceFileId"].ToString2(),
                            BIMFaceFileTranslateStatus = drParent["BIMFaceFileTranslateStatus"].ToString2(),
                            TZ_SCZY_Code = drParent["Sczy_code"].ToString2()
                        };

                        // Unlike roots, these nodes pick their icon from two flag columns: sfzg
                        // (same naming as the root icon columns) and its matching sfcy column.
                        string sfzg = string.Empty, sfcy = string.Empty;
                        if (sf_bzy == "1")
                        {
                            if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                            {
                                sfzg = "mfsc_Sfzg_" + _scrsf; sfcy = "mfsc_Sfcy_" + _scrsf;
                            }
                            else if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                            {
                                sfzg = "xfsc_Sfzg_" + _scrsf; sfcy = "xfsc_Sfcy_" + _scrsf;
                            }
                            else
                            {
                                sfzg = "Sfzg_" + _scrsf; sfcy = "Sfcy_" + _scrsf;
                            }
                            // As with roots, sf_jsscwj replaces the specialty-specific names with
                            // the plain Sfzg/Sfcy columns.
                            if (sf_jsscwj)
                            {
                                sfzg = "Sfzg"; sfcy = "Sfcy";
                            }
                        }
                        else
                        {
                            if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                            {
                                sfzg = "mfsc_Sfzg_0";
                                sfcy = "mfsc_Sfcy_0";
                            }
                            else if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                            {
                                sfzg = "xfsc_Sfzg_0";
                                sfcy = "xfsc_Sfcy_0";
                            }
                            else
                            {
                                sfzg = "Sfzg_0";
                                sfcy = "Sfcy_0";
                            }
                        }
                        // Sfzg "1" takes precedence over Sfcy "1", and neither being "1" gives
                        // image 0. For example, sfzg "0" with sfcy "1" gives
                        // GetYjImage_Current(2).
                        if (drParent[sfzg].ToString() == "1")
                        {
                            childnode_bjsc.Image = DataUtility.GetYjImage_Current(1);
                        }
                        else if (drParent[sfcy].ToString() == "1")
                        {
                            childnode_bjsc.Image = DataUtility.GetYjImage_Current(2);
                        }
                        else
                        {
                            childnode_bjsc.Image = DataUtility.GetYjImage_Current(0);
                        }
                        // The tag holds the sfzg value even when the image was chosen from sfcy.
                        childnode_bjsc.Image.Tag = drParent[sfzg].ToString();
                        _bjsc.Nodes.Add(childnode_bjsc);
                    }
                }

                if (f)
                {
                    node.Nodes.Add(_bjsc);
                }
            }
        }
        /// <summary>
        /// parentSclc carries the parent's NodeLevel, not its upload round. Each call selects rows
        /// at NodeLevel parentSclc + 1 with the same TzxxID; for example, a level-1 root of TzxxID
        /// 57 gets its level-2 rows, then those rows get level 3. Recursion stops when a level has
        /// no rows, and children are not limited to .rvt files.
        /// </summary>
        private void ChildNode(DevComponents.AdvTree.Node parentNode, string parenttzxxId, int parentSclc, DataTable dt_tzxx, string sf_bzy, bool sf_jsscwj)
        {
            var ds = dt_tzxx.Select(string.Format("NodeLevel={0} and TzxxID ={1}", (parentSclc + 1), parenttzxxId));
            foreach (var d in ds)
            {
                var _node = new DevComponents.AdvTree.Node();//创建一个节点
                _node.DragDropEnabled = false;
                // Same red/blue colouring rule as in LoadTzxx.
                if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                {
                    if (d["isXF"].ToString() == "1")
                    {
                        DevComponents.DotNetBar.ElementStyle t = new DevComponents.DotNetBar.ElementStyle();
                        t.TextColor = Color.Red;
                        _node.Style = t;
                    }
                }
                else if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                {
                    if (d["isRF"].ToString() == "1")
                    {
                        DevComponents.DotNetBar.ElementStyle t = new DevComponents.DotNetBar.ElementStyle();
                        t.TextColor = Color.Blue;
                        _node.Style = t;
                    }
                }
                _node.Name = d["TzxxID"].ToString() + "|" + d["sclc"].ToString();//图纸ID_上传轮次
                _node.Text = d["TzFileName"].ToString();//文件名称
                // Here TagString holds the TzxxID rather than Datastate.
                _node.TagString = d["TzxxID"].ToString();

                _node.Tag = new NodeTagObject()
                {
                    NodeType = CalcaNodeType(d["TzFileName"].ToString2()),
                    Datastate = Utilities.ToInt32(d["Datastate"]),
                    NodeLevel = Utilities.ToInt32(d["NodeLevel"]),
                    BIMFaceFileId = d["BIMFaceFileId"].ToString2(),
                    BIMFaceFileTranslateStatus = d["BIMFaceFileTranslateStatus"].ToString2(),
                    TZ_SCZY_Code = d["Sczy_code"].ToString2()
                };

                // Same column-name choice and Sfzg-over-Sfcy icon precedence as the orphan nodes
                // in LoadTzxx.
                string sfzg = string.Empty, sfcy = string.Empty;
                if (sf_bzy == "1")
                {
                    if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                    {
                        sfzg = "mfsc_Sfzg_" + _scrsf; sfcy = "mfsc_Sfcy_" + _scrsf;
                    }
                    else if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                    {
                        sfzg = "xfsc_Sfzg_" + _scrsf; sfcy = "xfsc_Sfcy_" + _scrsf;
                    }
                    else
                    {
                        sfzg = "Sfzg_" + _scrsf; sfcy = "Sfcy_" + _scrsf;
                    }
                    if (sf_jsscwj)
                    {
                        sfzg = "Sfzg"; sfcy = "Sfcy";
                    }
                }
                else
                {
                    if (_sczy_com.Substring(0, 1) == ((int)Common.Xmsczy.人防).ToString())
                    {
                        sfzg = "mfsc_Sfzg_0"; sfcy = "mfsc_Sfcy_0";
                    }
                    else if (_sczy_com == ((int)Common.Xmsczy.消防).ToString())
                    {
                        sfzg = "xfsc_Sfzg_0"; sfcy = "xfsc_Sfcy_0";
                    }
                    else
                    {
                        sfzg = "Sfzg_0"; sfcy = "Sfcy_0";
                    }
                }
                if (d[sfzg].ToString() == "1")
                {
                    _node.Image = DataUtility.GetYjImage_Current(1);
                }
                else if (d[sfcy].ToString() == "1")
                {
                    _node.Image = DataUtility.GetYjImage_Current(2);
                }
                else
                {
                    _node.Image = DataUtility.GetYjImage_Current(0);
                }
                _node.Image.Tag = d[sfzg].ToString();
                // The next level is built from the child's own NodeLevel before the child is
                // attached, so each subtree is complete when added.
                ChildNode(_node, parenttzxxId, Utilities.ToInt32(d["NodeLevel"].ToString()), dt_tzxx, sf_bzy, sf_jsscwj);
                parentNode.Nodes.Add(_node);
            }
        }
        /// <summary>
        /// Fills the two opinion grids with the same query, differing only in YjType: 本专业 for the
        /// first grid, 其他专业 for the second. AutoGenerateColumns is off, so only the designer
        /// columns show, and the double-click handlers read cells by those column names.
        /// </summary>
        private void LoadYjxx()
        {
            dataGridViewX1.AutoGenerateColumns = false;
            DataTable dt = WebDAL.Retrieve_ZjscYj2(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.本专业.ToString(), Common.TZType.BIM.ToString()).ResultObject;
            dataGridViewX1.DataSource = dt;

            dataGridViewX2.AutoGenerateColumns = false;
            DataTable dt2 = WebDAL.Retrieve_ZjscYj2(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.其他专业.ToString(), Common.TZType.BIM.ToString()).ResultObject;
            dataGridViewX2.DataSource = dt2;
        }

        /// <summary>
        /// 审查意见双击
        /// </summary>
        private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which carries no opinion.
            if (e.RowIndex == -1) return;
            var cells = dataGridViewX1.Rows[e.RowIndex].Cells;
            var scyjbID = cells["scyjbID"].Value.ToString();
            var dwgFileId = cells["BIMFaceFileId"].Value.ToString2();
            var dwgFileName = cells["TzFileName"].Value.ToString2();
            var dtgcID = Utilities.ToInt32(cells["dtgcID"].Value);
            var tzxxID = Utilities.ToInt32(cells["TzxxID"].Value);
            var xmsczy_com = Utilities.ToInt32(cells["xmsczy_com"].Value);
            var scjlbID = cells["scjlbID"].Value.ToString2();
            var scr_sf = cells["scr_sf"].Value.ToString2();
            var BIMAnnotationCurrentState = cells["BIMAnnotationCurrentState"].Value.ToString2();
            var BIMAnnotationList = cells["BIMAnnotationList"].Value.ToString2();
            var Sczy_code = cells["TZ_Sczy_code"].Value.ToString2();
            var sclc = Utilities.ToInt32(cells["sclc_com"].Value);
            // sf_kckc is 0 when the opinion belongs to the current round and 1 otherwise. For
            // example, _sclc_com 3 with a row sclc of 2 gives 1.
            var sf_kckc = sclc == _sclc_com ? 0 : 1;
            // Passes "BZY" to mark an opinion from the first grid.
            ChangeTabAndLoadWebBrowser(dwgFileId, dwgFileName, _xmid, dtgcID, tzxxID, sclc, sf_kckc, xmsczy_com, Utilities.ToInt32(scjlbID), scr_sf, Utilities.ToInt32(scyjbID), _gclb_com, Sczy_code, "BIM", "View", "view", "BZY", BIMAnnotationCurrentState, BIMAnnotationList);
        }
        /// <summary>
        /// Mirrors dataGridViewX1_CellDoubleClick for the second grid. Its column names carry the
        /// "_QTZY" suffix, and it passes "QTZY" in place of "BZY".
        /// </summary>
        private void dataGridViewX2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;
            string _zy = "_QTZY";
            var cells = dataGridViewX2.Rows[e.RowIndex].Cells;
            var scyjbID = cells["scyjbID" + _zy].Value.ToString();
            var dwgFileId = cells["BIMFaceFileId" + _zy].Value.ToString2();
            var dwgFileName = cells["TzFileName" + _zy].Value.ToString2();
            var dtgcID = Utilities.ToInt32(cells["dtgcID" + _zy].Value);
            var tzxxID = Utilities.ToInt32(cells["TzxxID" + _zy].Value);
            var xmsczy_com = Utilities.ToInt32(cells["xmsczy_com" + _zy].Value);
            var scjlbID = cells["scjlbID" + _zy].Value.ToString2();
            var scr_sf = cells["scr_sf" + _zy].Value.ToString2();
            var BIMAnnotationCurrentState = cells["BIMAnnotationCurrentState" + _zy].Value.ToString2();
            var BIMAnnotationList = cells["BIMAnnotationList" + _zy].Value.ToString2();
            var Sczy_code = cells["TZ_Sczy_code" + _zy].Value.ToString2();
            var sclc = Utilities.ToInt32(cells["sclc_com" + _zy].Value);
            var sf_kckc = sclc == _sclc_com ? 0 : 1;
            ChangeTabAndLoadWebBrowser(dwgFileId, dwgFileName, _xmid, dtgcID, tzxxID, sclc, sf_kckc, xmsczy_com, Utilities.ToInt32(scjlbID), scr_sf, Utilities.ToInt32(scyjbID), _gclb_com, Sczy_code, "BIM", "View", "view", "QTZY", BIMAnnotationCurrentState, BIMAnnotationList);
        }
        private void dataGridViewX1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a right-click on a data cell (both indexes above -1) selects that cell and
            // opens contextMenuStrip2 at the cursor; header clicks do nothing.
            if (e.Button == MouseButtons.Right)
            {
                if (e.ColumnIndex > -1 && e.RowIndex > -1)
                {
                    dataGridViewX1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                    //选中行位置菜单显示
                    contextMenuStrip2.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }
        /// <summary>
        /// Copies the current cell of the first grid to the clipboard.
        /// </summary>
        private void ToolCopy_Click(object sender, EventArgs e)
        {
            // A DBNull value becomes a single space, and other values are trimmed.
            string content = dataGridViewX1.CurrentCell.Value == DBNull.Value ? " " : dataGridViewX1.CurrentCell.Value.ToString().Trim();
            // Clipboard.SetText throws on an empty string, so a blank value is replaced by a
            // space.
            if (string.IsNullOrEmpty(content)) content = " ";
            Clipboard.SetText(content);
        }
        /// <summary>
        /// 显示审查意见层
        /// </summary>
        /// <param name="scyjbID"></param>
        public void ShowScyj(string scyjbID)
        {
            // Only the first row of the result is used.
            DataTable dt = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;
            if (dt.Rows.Count > 0)
            {
                // When the opinion belongs to the current specialty, its category radio button
                // (matched by Tag against scyjfl_com) and safety flag are restored. Otherwise all
                // radio buttons and the safety flag are cleared. The three text fields are filled
                // either way.
                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com)
                {
                    foreach (Control c in panel1.Controls)
                    {
                        if (c is RadioButton)
                        {
                            RadioButton r = c as RadioButton;
                            if (r.Tag.ToString2() == dt.Rows[0]["scyjfl_com"].ToString2())
                            {
                                r.Checked = true;
                            }
                        }
                    }
                    // Convert.ToBoolean on an int is true for any non-zero value.
                    chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["qtaqfl_com"]));
                    txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }
                else
                {
                    foreach (Control c in panel1.Controls)
                    {
                        if (c is RadioButton)
                        {
                            RadioButton r = c as RadioButton;
                            r.Checked = false;
                        }
                    }
                    chk_sfAqyh.Checked = false;
                    txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }
                // The detail dropdown is cleared and disabled when the opinion's specialty is the
                // 消防 code, when the 人防 code followed by the opinion's specialty code equals
                // _sczy_com, or when the project type is LJ. Otherwise detail options are loaded
                // for the opinion's category and user type, and qtfl_com is selected.
                if (dt.Rows[0]["xmsczy_com"].ToString() == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + dt.Rows[0]["xmsczy_com"].ToString2()) == _sczy_com || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    ddl_yjfl.Text = string.Empty;
                    ddl_yjfl.Enabled = false;
                }
                else
                {
                    DataTable dt_yj = WebDAL.Retrieve_Yjmx(_sczy_com, dt.Rows[0]["scyjfl_com"].ToString2(), Global.gstrUserType).ResultObject;
                    ddl_yjfl.Enabled = true;
                    BindCombox(ddl_yjfl, dt_yj, true);
                    ddl_yjfl.SelectedValue = dt.Rows[0]["qtfl_com"].ToString2();
                }
                if (dt.Rows[0]["xmsczy_com"].ToString2() != _sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + dt.Rows[0]["xmsczy_com"].ToString2() != _sczy_com && dt.Rows[0]["xmsczy_com"].ToString() != Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    btn_Save.Visible = false;
                }
                else
                {
                    btn_Save.Visible = false;
                }
                // Checking radioButton3 disables the code, name and document-number boxes; any
                // other choice enables them.
                if (radioButton3.Checked == true)
                {
                    txt_gfbh.Enabled = false;
                    txt_gfmc.Enabled = false;
                    txt_wftwh.Enabled = false;
                }
                else
                {
                    txt_gfbh.Enabled = true;
                    txt_gfmc.Enabled = true;
                    txt_wftwh.Enabled = true;
                }
                // sfjryjs and the opinion text are restored from the record in every found case.
                chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["sfjryjs"]));
                txt_Scyj.Text = dt.Rows[0]["scyj"].ToString2();
            }
            else
            {
                // No record: sets defaults (safety unchecked, sfjryjs checked, radioButton3
                // checked) and loads detail options for category "qzxtw".
                chk_sfAqyh.Checked = false;
                chk_sfjryjs.Checked = true;
                radioButton3.Checked = true;
                DataTable dt_yj = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
                ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, dt_yj, true);
                // Same disabling rule as above, taken from _sczy_com itself: a first character
                // equal to the 人防 code, the 消防 code, or project type LJ.
                if (_sczy_com.Substring(0, 1).ToString() == ((int)Common.Xmsczy.人防).ToString() || _sczy_com == ((int)Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    ddl_yjfl.Enabled = false;
                }
                // radioButton3 was just checked, so in this path the three text boxes always end
                // up disabled.
                if (radioButton3.Checked == true)
                {
                    txt_gfbh.Enabled = false;
                    txt_gfmc.Enabled = false;
                    txt_wftwh.Enabled = false;
                }
                else
                {
                    txt_gfbh.Enabled = true;
                    txt_gfmc.Enabled = true;
                    txt_wftwh.Enabled = true;
                }
                txt_Scyj.Text = string.Empty;
                btn_Save.Visible = false;
            }
            // The form is shown whether or not a record was found.
            ShowSCYJForm();
        }
        #endregion
        /// <summary>
        /// 双击树列表
        /// </summary>
        private void advTree1_DoubleClick(object sender, EventArgs e)
        {
            // Handles double-clicks on the drawing tree.
            panelFloat.Hide();
            var node = (sender as DevComponents.AdvTree.AdvTree).SelectedNode;
            if (node == null) return;
            // Every node built by LoadTzxx and ChildNode carries a NodeTagObject, so this cast
            // relies on that.
            var tag = (NodeTagObject)node.Tag;
            // voidNode marks the "本轮新增" group, which has no drawing behind it.
            if (tag.NodeType == NodeType.voidNode) return;
            // tzName and tzIdAndSclc are updated before the .rvt test, so double-clicking a
            // non-.rvt node still changes them.
            tzName = node.Text;
            tzIdAndSclc = node.Name;
            // The extension test ignores case. The branches are: no file id gives a warning,
            // "success" opens the model, "failed" gives a stop message, and any other status is
            // passed to GetFileTranslateStatus.
            if (node.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                var dwgFileId = tag.BIMFaceFileId;
                var dwgTranslateStatus = tag.BIMFaceFileTranslateStatus;
                try
                {
                    if (string.IsNullOrWhiteSpace(dwgFileId))
                    {
                        MessageBox.Show("图纸未转换，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (dwgTranslateStatus.ToLower() == "success")
                    {
                        CreateTabAndLoadWebBrowser(dwgFileId);
                    }
                    else if (dwgTranslateStatus.ToLower() == "failed")
                    {
                        MessageBox.Show("模型转换失败。暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    else
                    {
                        GetFileTranslateStatus(dwgFileId);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the branches above is shown to the user and logged with
                    // its details.
                    MessageBox.Show("查看图纸发生异常，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    SGTSC.Common.Log.LogUtils.Error("查看图纸发生异常，暂时无法查看。" + ex);
                }
            }
        }

        /// <summary>
        /// The button and the context-menu item both run SetCheck.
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
