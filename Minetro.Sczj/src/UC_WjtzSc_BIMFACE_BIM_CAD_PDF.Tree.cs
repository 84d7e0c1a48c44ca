/*
 * Fills the node_sgtsc tree with drawing files for the current project and review round, then
 * prepares the floating panel, the display combo and the opinion-category list. LoadTree loads the
 * category table dt_tzlb and two file tables, dt_tzxx_kc and dt_tzxx_sj, once. It builds one node
 * per specialty and one per category under it, and calls LoadTzxx for each category node. LoadTzxx
 * picks that category's rows from one of the two cached tables, adds a node per level-1 file, and
 * calls ChildNode to hang the matching level-2 rows beneath it; level-2 rows with no level-1 row
 * are gathered under a separate 本轮新增 node. The sf_bzy string passed down selects the flag columns,
 * and so the icons: the _scrsf-suffixed columns or the _0 columns.
 */
namespace Minetro.Sczj
{
    using Bigdesk8;
    using Bigdesk8.Data;
    using static Minetro.Sczj.Common;
    using DevComponents.AdvTree;
    using DevComponents.DotNetBar;
    using RENVONIX.SGTSC.BIMFACE;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF : UserControl
    {
        /// <summary>
        /// Reads _xmid, _dtgcId, _sclc_com, _scrsf, _gclb_com, _gczlb_com and _sczy_com, so these
        /// must be set before it runs. The cached tables dt_tzlb, dt_tzxx_kc and dt_tzxx_sj are
        /// filled before the first LoadTzxx call because LoadTzxx filters them in memory instead of
        /// querying again.
        /// </summary>
        private void LoadTree()
        {
            //获取比对信息
            if (_sclc_com != 0)
            {
                // Comparison info is fetched only for a nonzero round; when _sclc_com is 0,
                // dtBIMTZCompareInfo keeps whatever value it already had.
                dtBIMTZCompareInfo = new WebServiceDAL().GetBIMTZCompareInfo(_xmid, _sclc_com).ResultObject;
            }

            // The root node is tagged as a plain grouping node, like the specialty and category
            // nodes added under it.
            node_sgtsc.Tag = new NodeTagObject { NodeType = NodeType.节点 };

            dt_tzlb = WebDAL.ReadTzlbxx().ResultObject;
            dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject;
            // dt_tzxx_sj is read for this _dtgcId, round and _scrsf; LoadTzxx later narrows it
            // further by TzFl and Tzlb_code.
            dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject;

            if (Bigdesk8.Utilities.HasData(dt_tzxx_kc))
            {
                // _kcxmid is taken from the first row only; when the table has no rows, it keeps
                // its previous value.
                _kcxmid = Bigdesk8.Utilities.ToString2(dt_tzxx_kc.Rows[0]["kcxmid"]);
            }

            #region 施工图审查图纸
            //住建回复意见书
            if (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
            {
                // This extra group is built only for a nonzero round where IsHfyjs reports true;
                // it holds a single category node named 住建回复意见书.
                Node node = new Node();
                node.Text = "材料信息";
                node.Tag = new NodeTagObject { NodeType = NodeType.节点, Object1 = "1201" };
                node.Image = Minetro.Sczj.Properties.Resources.node1;
                node.Expanded = true;
                Node child = new Node();
                child.Name = "住建回复意见书";
                child.Text = "住建回复意见书";
                child.Tag = new NodeTagObject { NodeType = NodeType.节点, Object1 = "120101" };
                child.Image = Minetro.Sczj.Properties.Resources.node1;
                child.Expanded = true;
                node.Nodes.Add(child);

                // Code "1201" is neither "101" nor "201", so LoadTzxx takes this node's files from
                // dt_tzxx_sj filtered by Tzlb_code 120101. The sf_bzy value "0" makes it use the
                // _0 flag columns.
                LoadTzxx(child, Tzfl.施工图审查, "1201", "120101", "0", false);

                node_sgtsc.Nodes.Add(node);
            }

            //各专业图纸
            DataTable dtZyxx = new DataTable();

            if (_gclb_com == GclbType.ZX.ToString() || _gclb_com == GclbType.JG.ToString())
            {
                // Substring(1, 1) takes the second character of _gczlb_com, so for ZX and JG
                // projects that code must be at least two characters long.
                dtZyxx = WebDAL.ReadSczyxx(_gclb_com, _gczlb_com.Substring(1, 1)).ResultObject;
            }
            else if (_gclb_com == GclbType.LJ.ToString())
            {
                dtZyxx = WebDAL.ReadSczyLS(_gclb_com).ResultObject;
            }
            else
            {
                dtZyxx = WebDAL.ReadSczyxx(_gclb_com, String.Empty).ResultObject;
            }
            // Rows named BIM are dropped so that no BIM specialty node is built. Removing rows
            // inside the loop is allowed here because Select returns a separate array, not a live
            // view of Rows.
            DataRow[] drSczyXF = dtZyxx.Select("xmsczy_name = 'BIM'");
            if (drSczyXF != null && drSczyXF.Length > 0)
            {
                foreach (DataRow drXF in drSczyXF)
                {
                    dtZyxx.Rows.Remove(drXF);
                }
            }
            DataTable dtKcXmxx = WebDAL.ReadKcXmxxByXmid(_xmid).ResultObject;
            if (Bigdesk8.Utilities.HasData(dtKcXmxx))
            {
                // The appended 勘察 row sets no CodeDesc. Its CodeDesc therefore reads as an empty
                // string in the loop below, so it is never treated as a 技术审查文件 specialty.
                DataRow dr = dtZyxx.NewRow();
                dr["xmsczy_com"] = dtKcXmxx.Rows[0]["sczy_com"];
                dr["xmsczy_name"] = "勘察";
                dr["fl"] = this._gclb_com;
                dr["gczlb_com"] = dtKcXmxx.Rows[0]["gczlb_com"];
                dtZyxx.Rows.Add(dr);
            }

            for (int i = 0; i < dtZyxx.Rows.Count; i++)
            {
                string jbxqsczysphCode = dtZyxx.Rows[i]["xmsczy_com"].ToString();
                string jbxqsczysphName = dtZyxx.Rows[i]["xmsczy_name"].ToString();
                // The skip test below uses Substring(0, 2), so each specialty name must have at
                // least two characters. The exact name 消防 is skipped, and so is any name that
                // begins with 人防.
                string CodeDesc = dtZyxx.Rows[i]["CodeDesc"].ToString();
                //仅生成非消防、非人防图纸
                if (jbxqsczysphName != "消防" && jbxqsczysphName.Substring(0, 2) != "人防")
                {
                    Node spNode = new Node();
                    spNode.DragDropEnabled = false;
                    spNode.Text = jbxqsczysphName;
                    spNode.Tag = new NodeTagObject { NodeType = NodeType.节点, Object1 = jbxqsczysphCode };
                    spNode.Image = Minetro.Sczj.Properties.Resources.node1;
                    string isexpanded = string.Empty;
                    // This one condition sets both whether the specialty starts expanded and the
                    // sf_bzy value later passed to LoadTzxx. An expanded specialty's files use the
                    // _scrsf flag columns; a collapsed one uses the _0 columns. It matches when
                    // the code equals _sczy_com, when _sczy_com is the 人防 integer followed by this
                    // code, when _sczy_com is the 消防 integer, when the project type is LJ, or when
                    // CodeDesc is 技术审查文件.
                    if (jbxqsczysphCode == this._sczy_com || Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() + jbxqsczysphCode == this._sczy_com
                        || this._sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == GclbType.LJ.ToString() || CodeDesc == "技术审查文件")
                    {
                        isexpanded = "1";
                        spNode.Expanded = true;
                    }
                    else
                    {
                        isexpanded = "0";
                        spNode.Expanded = false;
                    }

                    //是否为技术审查文件
                    bool sf_jsscwj = false;
                    if (CodeDesc == "技术审查文件")
                    {
                        sf_jsscwj = true;
                    }

                    // Categories are the dt_tzlb rows whose ParentCode equals this specialty code,
                    // taken in OrderID order. A specialty with no categories is still added as an
                    // empty node.
                    DataRow[] drTzlbs = dt_tzlb.Select(" ParentCode = '" + jbxqsczysphCode + "' ", "OrderID");
                    foreach (DataRow drTzlb in drTzlbs)
                    {
                        string tzlb = drTzlb["CodeInfo"].ToString();
                        string tzlb_code = drTzlb["Code"].ToString();
                        // && binds tighter than ||, so the first group means round 0, or a nonzero
                        // round with a reply. In either case the category named like hfmc in the
                        // first dt_tzlb row is skipped; when a reply exists, its files appear
                        // under the 材料信息 node instead. For a nonzero round, IsHfyjs is called
                        // again for every category.
                        if ((_sclc_com == 0 || _sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
                            && tzlb == dt_tzlb.Rows[0]["hfmc"].ToString())
                        {
                            continue;
                        }

                        List<IDataItem> args = new List<IDataItem>();
                        DataUtility.AddDataItem(args, "Tzlb", tzlb);
                        DataUtility.AddDataItem(args, "Tzlb_code", tzlb_code);
                        DataUtility.AddDataItem(args, "Sczy", jbxqsczysphName);
                        DataUtility.AddDataItem(args, "Sczy_code", jbxqsczysphCode);
                        DataUtility.AddDataItem(args, "TzFl", Tzfl.施工图审查.ToString());

                        Node lbNode = new Node();
                        lbNode.DragDropEnabled = false;
                        lbNode.Name = tzlb;
                        lbNode.Text = tzlb;
                        lbNode.Tag = new NodeTagObject { NodeType = NodeType.节点, Object1 = tzlb_code };
                        lbNode.Image = Minetro.Sczj.Properties.Resources.node1;
                        lbNode.Expanded = true;
                        spNode.Nodes.Add(lbNode);

                        // isexpanded is passed as sf_bzy, tying the choice of flag columns to
                        // whether this specialty started expanded.
                        LoadTzxx(lbNode, Tzfl.施工图审查, jbxqsczysphCode, tzlb_code, isexpanded, sf_jsscwj);
                    }
                    node_sgtsc.Nodes.Add(spNode);
                }
            }
            #endregion

            // The floating panel starts hidden; its mouse handlers are attached here, each time
            // LoadTree runs.
            panelFloat.Hide();
            panelFloat.MouseDown += new MouseEventHandler(MyMouseDown);
            panelFloat.MouseLeave += new EventHandler(MyMouseLeave);
            panelFloat.MouseMove += new MouseEventHandler(MyMouseMove);
            LoadYjxx();

            List<string> data = new List<string>();
            data.Add("显示工具条");
            data.Add("隐藏工具条");
            data.Add("显示图纸标签");
            data.Add("隐藏图纸标签");
            // Binding a List<string> shows the four texts as items in this order.
            cb_show.DataSource = data;

            //意见分类
            DataTable dt_yjmx = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
            // When the query returns null, BindCombox is skipped and ddl_yjfl is left without
            // items from this call.
            if (dt_yjmx != null)
            {
                this.BindCombox(ddl_yjfl, dt_yjmx, true);
            }
        }

        /// <summary>
        /// Adds the file nodes for one category under node. With sf_bzy "0" and code "101" or
        /// "201", rows come from dt_tzxx_kc; every other case, including sf_bzy "1" with those
        /// codes, reads dt_tzxx_sj. Each call builds at most one 本轮新增 node.
        /// </summary>
        private void LoadTzxx(Node node, Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, bool sf_jsscwj)
        {
            DataTable dt = new DataTable();

            if (sf_bzy == "0" && (sczy_com == "101"))
            {
                // For the 施工图审查 kind, the kc rows are narrowed to this category's Tzlb_code; any
                // other kind takes every row of that kind. The kind and the code go into the
                // filter as quoted text.
                string _where = tzfl.ToString() == Bigdesk8.Utilities.ToString2(Tzfl.施工图审查) ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' "
                    : " TzFl = '" + tzfl.ToString() + "' ";
                var drs = dt_tzxx_kc.Select(_where, " id asc ");
                if (drs.Length > 0)
                {
                    // CopyToDataTable throws on an empty sequence, hence the Length check; when
                    // nothing matches, dt stays the empty table created above.
                    dt = drs.CopyToDataTable();
                }
            }
            else if (sf_bzy == "0" && (sczy_com == "201"))
            {
                // Same filter and sort as the "101" branch, applied to the same kc table.
                string _where = tzfl.ToString() == Bigdesk8.Utilities.ToString2(Tzfl.施工图审查) ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' "
                    : " TzFl = '" + tzfl.ToString() + "' ";
                var drs = dt_tzxx_kc.Select(_where, " id asc ");
                if (drs.Length > 0)
                {
                    dt = drs.CopyToDataTable();
                }
            }
            else
            {
                //获取图纸信息
                //获取本阶段信息
                string _where = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                // Rows are sorted ascending by id, then TzxxID, then sclc, so a file with several
                // rounds lists its rounds in order.
                var drs = dt_tzxx_sj.Select(_where, " id,TzxxID,sclc asc ");
                if (drs.Length > 0)
                {
                    dt = drs.CopyToDataTable();
                }
            }

            // With no rows the method returns before building the 本轮新增 node, so an empty category
            // gets no children at all.
            if (dt.Rows.Count <= 0)
                return;

            // Level-1 rows whose file name ends in .rvt get no node of their own.
            string filter1 = string.Format("NodeLevel=1 and TzFileName not like '%.rvt' ");

            DataRow[] dr1 = dt.Select(filter1, "  id,TzxxID asc ");
            foreach (DataRow drchk in dr1)
            {
                Node child = new Node();
                child.DragDropEnabled = false;
                // Text colour marks flagged files only for the current specialty. It is red when
                // _sczy_com is the 消防 integer and isXF is 1, and blue when the first character of
                // _sczy_com equals the 人防 integer's text and isRF is 1. Otherwise the default
                // style is kept.
                if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                {
                    if (drchk["isXF"].ToString() == "1")
                    {
                        ElementStyle style = new ElementStyle();
                        style.TextColor = Color.Red;
                        child.Style = style;
                    }
                }
                else if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                {
                    if (drchk["isRF"].ToString() == "1")
                    {
                        ElementStyle style = new ElementStyle();
                        style.TextColor = Color.Blue;
                        child.Style = style;
                    }
                }

                // Name joins TzxxID and sclc with '|'; for example, TzxxID 35 in round 2 gives
                // "35|2". The 本轮新增 node uses 0 as the first part.
                child.Name = drchk["TzxxID"].ToString() + "|" + drchk["sclc"].ToString();
                child.Text = drchk["TzFileName"].ToString();
                child.Expand();
                // For level-1 and 本轮新增 file nodes TagString holds Datastate, while ChildNode
                // stores TzxxID there instead.
                child.TagString = drchk["Datastate"].ToString();
                child.Tag = new NodeTagObject
                {
                    NodeType = CalcaNodeType(drchk["TzFileName"].ToString()),
                    Datastate = Bigdesk8.Utilities.ToInt32(drchk["Datastate"]),
                    NodeLevel = Bigdesk8.Utilities.ToInt32(drchk["NodeLevel"]),
                    BIMFaceFileId = Bigdesk8.Utilities.ToString2(drchk["BIMFaceFileId"]),
                    BIMFaceFileTranslateStatus = Bigdesk8.Utilities.ToString2(drchk["BIMFaceFileTranslateStatus"]),
                    TZ_SCZY_Code = Bigdesk8.Utilities.ToString2(drchk["Sczy_code"])
                };
                // Level-1 icons use only the Sfzg-type column, never Sfcy. For example, with
                // sf_bzy "1", _scrsf 2 and an ordinary specialty, the icon comes from Sfzg_2; with
                // sf_bzy "0" it comes from Sfzg_0.
                if (sf_bzy == "1")
                {
                    if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                    {
                        child.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(drchk["mfsc_Sfzg_" + _scrsf], 0));
                        child.Image.Tag = drchk["mfsc_Sfzg_" + _scrsf].ToString();
                    }
                    else if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                    {
                        child.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(drchk["xfsc_Sfzg_" + _scrsf], 0));
                        child.Image.Tag = drchk["xfsc_Sfzg_" + _scrsf].ToString();
                    }
                    else
                    {
                        child.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(drchk["Sfzg_" + _scrsf], 0));
                        child.Image.Tag = drchk["Sfzg_" + _scrsf].ToString();
                    }
                    // For technical-review specialties the plain Sfzg column replaces the icon set
                    // just above; the override applies only when sf_bzy is "1".
                    if (sf_jsscwj == true)
                    {
                        child.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(drchk["Sfzg"], 0));
                        child.Image.Tag = drchk["Sfzg"].ToString();
                    }
                }
                else
                {
                    if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                    {
                        child.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(drchk["mfsc_Sfzg_0"], 0));
                        child.Image.Tag = drchk["mfsc_Sfzg_0"].ToString();
                    }
                    else if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                    {
                        child.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(drchk["xfsc_Sfzg_0"], 0));
                        child.Image.Tag = drchk["xfsc_Sfzg_0"].ToString();
                    }
                    else
                    {
                        child.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(drchk["Sfzg_0"], 0));
                        child.Image.Tag = drchk["Sfzg_0"].ToString();
                    }
                }
                // ChildNode adds only the level-2 rows that share this TzxxID. The 1 passed is the
                // parent's level, not a round number.
                ChildNode(child, drchk["TzxxID"].ToString(), 1, dt, sf_bzy, sf_jsscwj);

                node.Nodes.Add(child);
            }

            //添加本轮新增的文件节点
            Node child_add = new Node();
            child_add.DragDropEnabled = false;
            // The 本轮新增 node is built up front but attached only if at least one orphan row is
            // found. Its name uses TzxxID 0 and the current round, and its Datastate and icon are
            // fixed at 已上传.
            child_add.Name = "0|" + _sclc_com.ToString();
            child_add.Text = "本轮新增";
            child_add.Expand();
            child_add.TagString = ((int)WjTzState.已上传).ToString();
            child_add.Tag = new NodeTagObject
            {
                NodeType = NodeType.节点,
                Datastate = Bigdesk8.Utilities.ToInt32(WjTzState.已上传),
                NodeLevel = 1
            };
            child_add.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(WjTzState.已上传));
            bool ishasadd_child = false;
            // Orphans are level-2 rows, other than .rvt files, whose TzxxID has no level-1 row in
            // dt. The inner check counts level-1 rows of any file name, including the .rvt rows
            // that filter1 skipped.
            DataRow[] chk_add = dt.Select(string.Format("NodeLevel=2  and TzFileName not like '%.rvt'"));
            foreach (DataRow drchk in chk_add)
            {
                // TzxxID is put into the filter unquoted and matched against the same column of
                // the level-1 rows.
                if (dt.Select(string.Format("NodeLevel=1 and TzxxID ={0}", drchk["TzxxID"].ToString())).Length == 0)
                {
                    ishasadd_child = true;
                    Node chk_child = new Node();
                    chk_child.DragDropEnabled = false;
                    if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                    {
                        if (drchk["isXF"].ToString() == "1")
                        {
                            ElementStyle style = new ElementStyle();
                            style.TextColor = Color.Red;
                            chk_child.Style = style;
                        }
                    }
                    else if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                    {
                        if (drchk["isRF"].ToString() == "1")
                        {
                            ElementStyle style = new ElementStyle();
                            style.TextColor = Color.Blue;
                            chk_child.Style = style;
                        }
                    }

                    chk_child.Name = drchk["TzxxID"].ToString() + "|" + drchk["sclc"].ToString();
                    chk_child.Text = drchk["TzFileName"].ToString();
                    chk_child.TagString = drchk["Datastate"].ToString();
                    chk_child.Tag = new NodeTagObject
                    {
                        NodeType = CalcaNodeType(Bigdesk8.Utilities.ToString2(drchk["TzFileName"])),
                        Datastate = Bigdesk8.Utilities.ToInt32(drchk["Datastate"]),
                        NodeLevel = Bigdesk8.Utilities.ToInt32(drchk["NodeLevel"]),
                        BIMFaceFileId = Bigdesk8.Utilities.ToString2(drchk["BIMFaceFileId"]),
                        BIMFaceFileTranslateStatus = Bigdesk8.Utilities.ToString2(drchk["BIMFaceFileTranslateStatus"]),
                        TZ_SCZY_Code = Bigdesk8.Utilities.ToString2(drchk["Sczy_code"])
                    };

                    // FlagFiled and FlagFiledChild follow the same prefix, suffix and sf_jsscwj
                    // rules as the level-1 icon columns, with a matching Sfcy column added as the
                    // fallback.
                    string FlagFiled = string.Empty;
                    string FlagFiledChild = string.Empty;
                    if (sf_bzy == "1")
                    {
                        if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                        {
                            FlagFiled = "mfsc_Sfzg_" + _scrsf;
                            FlagFiledChild = "mfsc_Sfcy_" + _scrsf;
                        }
                        else if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                        {
                            FlagFiled = "xfsc_Sfzg_" + _scrsf;
                            FlagFiledChild = "xfsc_Sfcy_" + _scrsf;
                        }
                        else
                        {
                            FlagFiled = "Sfzg_" + _scrsf;
                            FlagFiledChild = "Sfcy_" + _scrsf;
                        }
                        if (sf_jsscwj == true)
                        {
                            FlagFiled = "Sfzg";
                            FlagFiledChild = "Sfcy";
                        }
                    }
                    else
                    {
                        if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                        {
                            FlagFiled = "mfsc_Sfzg_0";
                            FlagFiledChild = "mfsc_Sfcy_0";
                        }
                        else if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                        {
                            FlagFiled = "xfsc_Sfzg_0";
                            FlagFiledChild = "xfsc_Sfcy_0";
                        }
                        else
                        {
                            FlagFiled = "Sfzg_0";
                            FlagFiledChild = "Sfcy_0";
                        }
                    }

                    // Icon priority: FlagFiled equal to 1 gives GetYjImage_Current(1); otherwise
                    // FlagFiledChild equal to 1 gives 2; otherwise 0. For example, Sfzg_0 "0" with
                    // Sfcy_0 "1" gives icon 2.
                    if (drchk[FlagFiled].ToString() == "1")
                        chk_child.Image = DataUtility.GetYjImage_Current(1);
                    else if (drchk[FlagFiledChild].ToString() == "1")
                        chk_child.Image = DataUtility.GetYjImage_Current(2);
                    else
                        chk_child.Image = DataUtility.GetYjImage_Current(0);

                    // Image.Tag stores only the FlagFiled text, even when the icon came from
                    // FlagFiledChild.
                    chk_child.Image.Tag = drchk[FlagFiled].ToString();

                    child_add.Nodes.Add(chk_child);
                }
            }
            // The orphan group is added after every level-1 node, so it is always the category's
            // last child.
            if (ishasadd_child)
            {
                node.Nodes.Add(child_add);
            }
        }

        /// <summary>
        /// Adds one node for each row of dt_tzxx whose level is parentSclc + 1 and whose TzxxID
        /// equals parentTZId. It does not recurse, so this code never shows rows at level 3 or
        /// deeper. Unlike LoadTzxx, it keeps .rvt files.
        /// </summary>
        private void ChildNode(Node parentNode, string parentTZId, int parentSclc, DataTable dt_tzxx, string sf_bzy, bool sf_jsscwj)
        {
            // parentTZId is put into the filter unquoted, and no sort order is given to Select.
            string filter = string.Format("NodeLevel={0} and TzxxID ={1}", parentSclc + 1, parentTZId);

            DataRow[] drarr = dt_tzxx.Select(filter);
            foreach (DataRow drchk in drarr)
            {
                Node child = new Node();
                child.DragDropEnabled = false;
                if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                {
                    if (drchk["isXF"].ToString() == "1")
                    {
                        ElementStyle style = new ElementStyle();
                        style.TextColor = Color.Red;
                        child.Style = style;
                    }
                }
                else if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                {
                    if (drchk["isRF"].ToString() == "1")
                    {
                        ElementStyle style = new ElementStyle();
                        style.TextColor = Color.Blue;
                        child.Style = style;
                    }
                }

                child.Name = drchk["TzxxID"].ToString() + "|" + drchk["sclc"].ToString();
                child.Text = drchk["TzFileName"].ToString();
                // Here TagString holds TzxxID, not Datastate as on the level-1 nodes.
                child.TagString = drchk["TzxxID"].ToString();
                child.Tag = new NodeTagObject
                {
                    NodeType = CalcaNodeType(Bigdesk8.Utilities.ToString2(drchk["TzFileName"])),
                    Datastate = Bigdesk8.Utilities.ToInt32(drchk["Datastate"]),
                    NodeLevel = Bigdesk8.Utilities.ToInt32(drchk["NodeLevel"]),
                    BIMFaceFileId = Bigdesk8.Utilities.ToString2(drchk["BIMFaceFileId"]),
                    BIMFaceFileTranslateStatus = Bigdesk8.Utilities.ToString2(drchk["BIMFaceFileTranslateStatus"]),
                    TZ_SCZY_Code = Bigdesk8.Utilities.ToString2(drchk["Sczy_code"])
                };

                // The column choice matches the orphan branch of LoadTzxx: a prefix for 人防 or 消防,
                // the _scrsf or _0 suffix set by sf_bzy, and unsuffixed Sfzg and Sfcy for
                // technical-review files when sf_bzy is "1".
                string FlagFiled = string.Empty;
                string FlagFiledChild = string.Empty;
                if (sf_bzy == "1")
                {
                    if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                    {
                        FlagFiled = "mfsc_Sfzg_" + _scrsf;
                        FlagFiledChild = "mfsc_Sfcy_" + _scrsf;
                    }
                    else if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                    {
                        FlagFiled = "xfsc_Sfzg_" + _scrsf;
                        FlagFiledChild = "xfsc_Sfcy_" + _scrsf;
                    }
                    else
                    {
                        FlagFiled = "Sfzg_" + _scrsf;
                        FlagFiledChild = "Sfcy_" + _scrsf;
                    }
                    if (sf_jsscwj == true)
                    {
                        FlagFiled = "Sfzg";
                        FlagFiledChild = "Sfcy";
                    }
                }
                else
                {
                    if (this._sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Xmsczy.人防).ToString())
                    {
                        FlagFiled = "mfsc_Sfzg_0";
                        FlagFiledChild = "mfsc_Sfcy_0";
                    }
                    else if (this._sczy_com == Bigdesk8.Utilities.ToInt32(Xmsczy.消防).ToString())
                    {
                        FlagFiled = "xfsc_Sfzg_0";
                        FlagFiledChild = "xfsc_Sfcy_0";
                    }
                    else
                    {
                        FlagFiled = "Sfzg_0";
                        FlagFiledChild = "Sfcy_0";
                    }
                }

                // Same three-way icon priority as the orphan rows: FlagFiled first, then
                // FlagFiledChild, else icon 0.
                if (drchk[FlagFiled].ToString() == "1")
                    child.Image = DataUtility.GetYjImage_Current(1);
                else if (drchk[FlagFiledChild].ToString() == "1")
                    child.Image = DataUtility.GetYjImage_Current(2);
                else
                    child.Image = DataUtility.GetYjImage_Current(0);

                // Only the FlagFiled text is kept on Image.Tag, even when the icon came from
                // FlagFiledChild.
                child.Image.Tag = drchk[FlagFiled].ToString();

                parentNode.Nodes.Add(child);
            }
        }
    }
}
