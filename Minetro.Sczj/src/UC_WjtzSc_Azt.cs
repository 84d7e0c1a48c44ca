/*
 * Builds the review-file trees and shows review opinions next to an AnyPDF viewer inside a
 * WinForms user control. LoadTzxx filters one of two cached tables (dt_tzxx_kc or dt_tzxx_sj) and
 * turns NodeLevel 1 rows into children of a given node. It calls ChildNode recursively for deeper
 * levels, then gathers level-2 rows that have no level-1 parent under a "本轮新增" node. LoadZcxclTree
 * fills node_zcxcl from WebDAL category and file queries, and LoadYjxx binds two grids to this
 * discipline's and other disciplines' opinions. Double-clicking a grid row finds the opinion's
 * drawing, opens the local PDF, loads its annotations and jumps to one. It records tzIdAndSclc,
 * tzUrl, tzName and panelFloat.Tag, then calls ShowScyj to fill and show the opinion-editing
 * panel.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Web.Script.Serialization;
using System.Data.OleDb;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using AxAnyPDFActiveXLib;

namespace Minetro.Sczj
{
    /// <summary>
    /// A控件   1、ANYPDF 实现   2、单击列表文件名 批注跟随页面   3、可批注
    /// </summary>
    public partial class UC_WjtzSc_Azt : UserControl
    {
        #region  方法

        /// <summary>
        /// Picks the source table from sf_bzy and sczy_com, copies the matching rows into dt, and
        /// builds tree nodes under node from it. The discipline checks use the field _sczy_com,
        /// while the source choice uses the sczy_com argument. If no rows match, dt stays an empty
        /// table and nothing is added to node.
        /// </summary>
        private void LoadTzxx(DevComponents.AdvTree.Node node, Common.Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, bool sf_jsscwj)
        {
            DataTable dt = new DataTable();

            // With sf_bzy "0" and discipline 101 or 201, rows come from dt_tzxx_kc. Only the 施工图审查
            // category also filters on Tzlb_code; other categories filter on TzFl alone.
            if (sf_bzy == "0" && sczy_com == "101")//正常查询客户端数据库表
            {
                string wherestr = "";
                if (tzfl.ToString() == Bigdesk8.Utilities.ToString2(Common.Tzfl.施工图审查))
                {
                    wherestr = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                }
                else
                {
                    wherestr = " TzFl = '" + tzfl.ToString() + "' ";
                }
                // Rows come back sorted by id ascending. The Length check is needed because
                // CopyToDataTable throws on an empty row array.
                DataRow[] rows = dt_tzxx_kc.Select(wherestr, " id asc ");
                if (rows.Length > 0)
                {
                    dt = rows.CopyToDataTable();
                }
            }
            else if (sf_bzy == "0" && sczy_com == "201")//正常查询客户端数据库表
            {
                string wherestr = "";
                if (tzfl.ToString() == Bigdesk8.Utilities.ToString2(Common.Tzfl.施工图审查))
                {
                    wherestr = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
                }
                else
                {
                    wherestr = " TzFl = '" + tzfl.ToString() + "' ";
                }
                DataRow[] rows = dt_tzxx_kc.Select(wherestr, " id asc ");
                if (rows.Length > 0)
                {
                    dt = rows.CopyToDataTable();
                }
            }
            else
            {
                // Every other combination reads dt_tzxx_sj, always filtering on both TzFl and
                // Tzlb_code and ordering by id, TzxxID, sclc.
                string wherestr = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";

                DataRow[] rows = dt_tzxx_sj.Select(wherestr, " id,TzxxID,sclc asc ");
                if (rows.Length > 0)
                {
                    dt = rows.CopyToDataTable();
                }
            }
            if (dt.Rows.Count > 0)
            {
                // NodeLevel 1 rows become direct children of node. Their deeper levels are
                // attached by ChildNode before each child is added.
                DataRow[] rows = dt.Select(string.Format("NodeLevel=1 "), "  id,TzxxID asc ");
                foreach (DataRow row in rows)
                {
                    DevComponents.AdvTree.Node childnode = new DevComponents.AdvTree.Node();
                    childnode.DragDropEnabled = false;
                    // Flagged rows are coloured: isXF = 1 turns red when the discipline is 消防, and
                    // isRF = 1 turns blue when the first character of _sczy_com is the 人防 code.
                    // Substring(0, 1) throws if _sczy_com is empty, so it must hold at least one
                    // character here.
                    if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        if (row["isXF"].ToString() == "1")
                        {
                            DevComponents.DotNetBar.ElementStyle itemStyle1 = new DevComponents.DotNetBar.ElementStyle();
                            itemStyle1.TextColor = System.Drawing.Color.Red;
                            childnode.Style = itemStyle1;
                        }
                    }
                    else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        if (row["isRF"].ToString() == "1")
                        {
                            DevComponents.DotNetBar.ElementStyle itemStyle1 = new DevComponents.DotNetBar.ElementStyle();
                            itemStyle1.TextColor = System.Drawing.Color.Blue;
                            childnode.Style = itemStyle1;
                        }
                    }

                    // Name packs "TzxxID|sclc" (for example "25|3"), the same key shape the
                    // double-click handlers store in tzIdAndSclc. Tag packs "Datastate|NodeLevel",
                    // with 0 passed as the Datastate fallback.
                    childnode.Name = row["TzxxID"].ToString() + "|" + row["sclc"].ToString();
                    childnode.Text = row["TzFileName"].ToString();
                    childnode.Expand();
                    childnode.TagString = row["Datastate"].ToString();
                    childnode.Tag = Bigdesk8.Utilities.ToInt32(row["Datastate"], 0).ToString() + "|" + Bigdesk8.Utilities.ToInt32(row["NodeLevel"].ToString());
                    // The status column is a discipline prefix (mfsc_ for 人防, xfsc_ for 消防, none
                    // otherwise) plus the reviewer suffix _scrsf. For example, _scrsf "2" under a
                    // general discipline reads Sfzg_2. The value picks the icon via GetYjImage,
                    // and the raw text is kept in Image.Tag.
                    if (sf_bzy == "1") //不是暂扣     当本轮文件上传暂存且未发送时，初始化状态，查询时判断处理   1 存在意见未发送，2 无意见未发送，3 存在意见已发送，4 无意见已发送
                    {
                        if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())//人防
                        {
                            childnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(row["mfsc_Sfzg_" + _scrsf], 0));
                            childnode.Image.Tag = row["mfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())//消防
                        {
                            childnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(row["xfsc_Sfzg_" + _scrsf], 0));
                            childnode.Image.Tag = row["xfsc_Sfzg_" + _scrsf].ToString();
                        }
                        else
                        {
                            childnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(row["Sfzg_" + _scrsf], 0));
                            childnode.Image.Tag = row["Sfzg_" + _scrsf].ToString();
                        }
                        // When sf_jsscwj is set, the plain Sfzg column replaces whatever icon the
                        // discipline branch chose just above.
                        if (sf_jsscwj)
                        {
                            childnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(row["Sfzg"], 0));
                            childnode.Image.Tag = row["Sfzg"].ToString();
                        }
                    }
                    else  //暂扣
                    {
                        // The other branch uses the fixed suffix _0 instead of the reviewer
                        // suffix, with the same discipline prefixes.
                        if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())//人防
                        {
                            childnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(row["mfsc_Sfzg_0"], 0));
                            childnode.Image.Tag = row["mfsc_Sfzg_0"].ToString();
                        }
                        else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())//消防
                        {
                            childnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(row["xfsc_Sfzg_0"], 0));
                            childnode.Image.Tag = row["xfsc_Sfzg_0"].ToString();
                        }
                        else
                        {
                            childnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(row["Sfzg_0"], 0));
                            childnode.Image.Tag = row["Sfzg_0"].ToString();
                        }
                    }
                    // ChildNode fills this node's descendants first, so the whole subtree is
                    // complete when it joins node.
                    ChildNode(childnode, row["TzxxID"].ToString(), 1, dt, sf_bzy, sf_jsscwj);
                    node.Nodes.Add(childnode);
                }


                // The synthetic "本轮新增" node is keyed "0|" + _sclc_com. It is marked 已上传 in
                // TagString, in Tag (as "state|1") and in its icon.
                DevComponents.AdvTree.Node lastnode = new DevComponents.AdvTree.Node();
                lastnode.DragDropEnabled = false;
                lastnode.Name = "0|" + _sclc_com.ToString();
                lastnode.Text = "本轮新增";
                lastnode.Expand();
                lastnode.TagString = Bigdesk8.Utilities.ToInt32(Common.WjTzState.已上传).ToString();
                lastnode.Tag = Bigdesk8.Utilities.ToInt32(Common.WjTzState.已上传).ToString() + "|" + 1.ToString();
                lastnode.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(Common.WjTzState.已上传));
                bool isbz_last = false;
                // A level-2 row counts as orphaned when dt holds no level-1 row with the same
                // TzxxID. For example, a level-2 row with TzxxID 40 and no level-1 row 40 is
                // listed under lastnode instead of under a parent.
                DataRow[] rows1 = dt.Select(string.Format("NodeLevel=2 "));
                foreach (DataRow row in rows1)
                {
                    // TzxxID is inserted unquoted, so the filter compares it as a number.
                    DataRow[] rows_1 = dt.Select(string.Format("NodeLevel=1 and TzxxID ={0}", row["TzxxID"].ToString()));
                    if (rows_1.Length == 0)
                    {
                        isbz_last = true;
                        DevComponents.AdvTree.Node childnode = new DevComponents.AdvTree.Node();
                        childnode.DragDropEnabled = false;
                        if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                        {
                            if (row["isXF"].ToString() == "1")
                            {
                                DevComponents.DotNetBar.ElementStyle itemStyle1 = new DevComponents.DotNetBar.ElementStyle();
                                itemStyle1.TextColor = System.Drawing.Color.Red;
                                childnode.Style = itemStyle1;
                            }
                        }
                        else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                        {
                            if (row["isRF"].ToString() == "1")
                            {
                                DevComponents.DotNetBar.ElementStyle itemStyle1 = new DevComponents.DotNetBar.ElementStyle();
                                itemStyle1.TextColor = System.Drawing.Color.Blue;
                                childnode.Style = itemStyle1;
                            }
                        }
                        childnode.Name = row["TzxxID"].ToString() + "|" + row["sclc"].ToString();
                        childnode.Text = row["TzFileName"].ToString();
                        childnode.TagString = row["Datastate"].ToString();
                        childnode.Tag = Bigdesk8.Utilities.ToInt32(row["Datastate"], 0).ToString() + "|" + Bigdesk8.Utilities.ToInt32(row["NodeLevel"].ToString());
                        // These orphan nodes use the same column choice as ChildNode, not the
                        // GetYjImage columns used for level-1 nodes. No ChildNode pass runs for
                        // them, so levels below them are not added.
                        string sfzg = string.Empty;
                        string sfcy = string.Empty;
                        if (sf_bzy == "1") //不是暂扣      当本轮文件上传暂存且未发送时，初始化状态，查询时判断处理   1 存在意见未发送，2 无意见未发送，3 存在意见已发送，4 无意见已发送
                        {
                            if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())//人防
                            {
                                sfzg = "mfsc_Sfzg_" + _scrsf;
                                sfcy = "mfsc_Sfcy_" + _scrsf;
                            }
                            else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())//消防
                            {
                                sfzg = "xfsc_Sfzg_" + _scrsf;
                                sfcy = "xfsc_Sfcy_" + _scrsf;
                            }
                            else
                            {
                                sfzg = "Sfzg_" + _scrsf;
                                sfcy = "Sfcy_" + _scrsf;
                            }
                            if (sf_jsscwj)
                            {
                                sfzg = "Sfzg";
                                sfcy = "Sfcy";
                            }

                        }
                        else  //暂扣
                        {
                            if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())//人防
                            {
                                sfzg = "mfsc_Sfzg_0";
                                sfcy = "mfsc_Sfcy_0";
                            }
                            else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())//消防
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
                        // Icon precedence: the sfzg column at "1" gives GetYjImage_Current(1);
                        // otherwise the sfcy column at "1" gives 2; anything else gives 0.
                        // Image.Tag always keeps the raw sfzg text.
                        if (row[sfzg].ToString() == "1")
                        {
                            childnode.Image = DataUtility.GetYjImage_Current(1);
                        }
                        else if (row[sfcy].ToString() == "1")
                        {
                            childnode.Image = DataUtility.GetYjImage_Current(2);
                        }
                        else
                        {
                            childnode.Image = DataUtility.GetYjImage_Current(0);
                        }
                        childnode.Image.Tag = row[sfzg].ToString();
                        lastnode.Nodes.Add(childnode);
                    }

                }
                // lastnode is appended only when at least one orphan was found, and then always
                // after all level-1 nodes.
                if (isbz_last)
                {
                    node.Nodes.Add(lastnode);
                }


            }
        }

        /// <summary>
        /// Fills node_zcxcl with one node per material category and that project's files beneath
        /// it. WebDAL.ReadBscl is called once per category.
        /// </summary>
        private void LoadZcxclTree()
        {
            // Maps the project type to the category list key: ZX uses GetZxlb(_gczlb_com), SG uses
            // "SZ", and any other type is used as is.
            string lbcode = "";
            if (_gclb_com == "ZX")
            {
                lbcode = GetZxlb(_gczlb_com);
            }
            else if (_gclb_com == "SG")
            {
                lbcode = "SZ";
            }
            else
            {
                lbcode = _gclb_com;
            }

            DataTable dt_fl = WebDAL.ReadCllx(lbcode).ResultObject;
            for (int i = 0; i < dt_fl.Rows.Count; i++)
            {
                DevComponents.AdvTree.Node node_fl = new DevComponents.AdvTree.Node();
                node_fl.DragDropEnabled = false;
                node_fl.Text = dt_fl.Rows[i]["Name"].ToString();
                node_fl.Tag = dt_fl.Rows[i]["No"].ToString();
                node_fl.Image = Minetro.Sczj.Properties.Resources.node1;
                // Files for _xmid in this category. The category node starts expanded only when it
                // has at least one file.
                System.Data.DataTable dt = WebDAL.ReadBscl(_xmid, dt_fl.Rows[i]["No"].ToString()).ResultObject;
                if (dt.Rows.Count > 0)
                {
                    node_fl.Expanded = true;
                }
                else
                {
                    node_fl.Expanded = false;
                }
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    DevComponents.AdvTree.Node childnode = new DevComponents.AdvTree.Node();
                    childnode.DragDropEnabled = false;
                    childnode.Text = dt.Rows[j]["filename"].ToString();
                    // A file node's Tag packs "xmid|bscl_com".
                    childnode.Tag = dt.Rows[j]["xmid"].ToString() + "|" + dt.Rows[j]["bscl_com"].ToString();
                    childnode.Image = Minetro.Sczj.Properties.Resources.file;
                    node_fl.Nodes.Add(childnode);
                }

                node_zcxcl.Nodes.Add(node_fl);
            }

        }

        /// <summary>
        /// 子节点
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="parentSclc">父节点层级</param>
        /// <param name="dt_tzxx">数据表</param>
        private void ChildNode(DevComponents.AdvTree.Node parentNode, string parenttzxxId, int parentSclc, DataTable dt_tzxx, string sf_bzy, bool sf_jsscwj)
        {
            // Selects rows one level below parentSclc that share parenttzxxId. The same TzxxID is
            // passed down at every depth, so a chain such as TzxxID 25 at levels 2, 3, 4 nests one
            // level per call. Recursion stops when no row exists at the next level.
            DataRow[] rows = dt_tzxx.Select(string.Format("NodeLevel={0} and TzxxID ={1}", parentSclc + 1, parenttzxxId));
            foreach (DataRow row in rows)
            {
                DevComponents.AdvTree.Node childnode = new DevComponents.AdvTree.Node();
                childnode.DragDropEnabled = false;
                if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                {
                    if (row["isXF"].ToString() == "1")
                    {
                        DevComponents.DotNetBar.ElementStyle itemStyle1 = new DevComponents.DotNetBar.ElementStyle();
                        itemStyle1.TextColor = System.Drawing.Color.Red;
                        childnode.Style = itemStyle1;
                    }
                }
                else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                {
                    if (row["isRF"].ToString() == "1")
                    {
                        DevComponents.DotNetBar.ElementStyle itemStyle1 = new DevComponents.DotNetBar.ElementStyle();
                        itemStyle1.TextColor = System.Drawing.Color.Blue;
                        childnode.Style = itemStyle1;
                    }
                }

                childnode.Name = row["TzxxID"].ToString() + "|" + row["sclc"].ToString();
                childnode.Text = row["TzFileName"].ToString();
                // Unlike level-1 nodes, which keep Datastate here, descendant nodes keep the
                // TzxxID in TagString.
                childnode.TagString = row["TzxxID"].ToString();
                childnode.Tag = Bigdesk8.Utilities.ToInt32(row["Datastate"], 0).ToString() + "|" + Bigdesk8.Utilities.ToInt32(row["NodeLevel"].ToString());
                string sfzg = string.Empty;
                string sfcy = string.Empty;
                // The column choice matches the orphan-node logic in LoadTzxx: a discipline prefix
                // plus the _scrsf suffix, or plain Sfzg/Sfcy when sf_jsscwj is set, or the _0
                // suffix otherwise.
                if (sf_bzy == "1") //不是暂扣  
                {
                    if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())//人防
                    {
                        sfzg = "mfsc_Sfzg_" + _scrsf;
                        sfcy = "mfsc_Sfcy_" + _scrsf;
                    }
                    else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())//消防
                    {
                        sfzg = "xfsc_Sfzg_" + _scrsf;
                        sfcy = "xfsc_Sfcy_" + _scrsf;
                    }
                    else
                    {
                        sfzg = "Sfzg_" + _scrsf;
                        sfcy = "Sfcy_" + _scrsf;
                    }
                    if (sf_jsscwj)
                    {
                        sfzg = "Sfzg";
                        sfcy = "Sfcy";
                    }

                }
                else  //暂扣
                {
                    if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())//人防
                    {
                        sfzg = "mfsc_Sfzg_0";
                        sfcy = "mfsc_Sfcy_0";
                    }
                    else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())//消防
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
                // sfzg takes precedence over sfcy. Image number 0 is the fallback when neither
                // column reads "1".
                if (row[sfzg].ToString() == "1")
                {
                    childnode.Image = DataUtility.GetYjImage_Current(1);
                }
                else
                {
                    if (row[sfcy].ToString() == "1")
                    {
                        childnode.Image = DataUtility.GetYjImage_Current(2);
                    }
                    else
                    {
                        childnode.Image = DataUtility.GetYjImage_Current(0);
                    }
                }
                childnode.Image.Tag = row[sfzg].ToString();
                // The row's own NodeLevel equals parentSclc + 1 because of the Select filter, so
                // each call goes exactly one level deeper.
                ChildNode(childnode, parenttzxxId, Bigdesk8.Utilities.ToInt32(row["NodeLevel"].ToString()), dt_tzxx, sf_bzy, sf_jsscwj);
                parentNode.Nodes.Add(childnode);
            }
        }

        /// <summary>
        /// 加载页面意见信息
        /// </summary>
        private void LoadYjxx()
        {
            // Turning off AutoGenerateColumns keeps only the designer-defined columns. Both grids
            // query 施工图审查 opinions for _dtgcId, round _sclc_com, this discipline and reviewer
            // _scrsf, split by 本专业 and 其他专业.
            this.dataGridViewX1.AutoGenerateColumns = false;

            DataTable dt = this.WebDAL.Retrieve_ZjscYj(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.本专业.ToString()).ResultObject;

            dataGridViewX1.DataSource = dt;

            this.dataGridViewX2.AutoGenerateColumns = false;
            DataTable dt2 = this.WebDAL.Retrieve_ZjscYj(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.其他专业.ToString()).ResultObject;
            dataGridViewX2.DataSource = dt2;

        }
       

        #endregion

        #region 事件


        /// <summary>
        /// Opens the drawing for the double-clicked opinion in grid 1 and loads the opinion into
        /// the editing panel. Cells[0] is read as the opinion id.
        /// </summary>
        private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

            string _pdfPath = string.Empty;

            string _tzId = string.Empty;

            string _tzName = string.Empty;

            string scyjbId = string.Empty;

            try
            {
                // Any exception reading that cell, such as a header double-click with RowIndex -1
                // or a null Value, shows a message and leaves the viewer unchanged.
                scyjbId = dataGridViewX1.Rows[e.RowIndex].Cells[0].Value.ToString();
            }
            catch (Exception)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("请勿重复点击！！！");
                return;
            }

            // The first returned row supplies the drawing's TzxxID, round, file name, category,
            // discipline and type; at least one row must come back or Rows[0] throws.
            DataTable dt = WebDAL.ReadTzxxByyjId(scyjbId).ResultObject;
            _tzId = dt.Rows[0]["TzxxID"].ToString() + "|" + dt.Rows[0]["sclc"].ToString();


            // The local file path is
            // StartupPath\WjTzFolder\_xmid\_dtgcId\TzFl\Sczy\Tzlb\name(sclc).ext.
            _pdfPath = System.Windows.Forms.Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;

            // The round number is inserted before the extension: TzFileName "A.pdf" in round 2
            // becomes "A(2).pdf".
            _tzName = Path.GetFileNameWithoutExtension(dt.Rows[0]["TzFileName"].ToString()) + "(" + dt.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dt.Rows[0]["TzFileName"].ToString());


            _pdfPath = _pdfPath + "\\" + dt.Rows[0]["TzFl"].ToString() + "\\" + dt.Rows[0]["Sczy"].ToString() + "\\" + dt.Rows[0]["Tzlb"].ToString();

            _pdfPath = _pdfPath + "\\" + _tzName;


            if (string.IsNullOrEmpty(dt.Rows[0]["TzxxID"].ToString()))
            {
                this.tzIdAndSclc = string.Empty;
            }
            else
            {
                this.tzIdAndSclc = _tzId;
            }

            // tzUrl is the folder part of the path, found by cutting the file name and its
            // preceding backslash. For example, "...\Tzlb\A(2).pdf" minus 8 + 1 characters leaves
            // "...\Tzlb".
            this.tzUrl = _pdfPath.Substring(0, _pdfPath.Length - _tzName.Length - 1);
            this.tzName = _tzName;

            // When the file exists, annotations for this TzxxID and round are loaded after
            // opening, and the view jumps to the annotation named in UniqueName. panelFloat.Tag
            // then holds "opinionId|uniqueName".
            if (File.Exists(_pdfPath))
            {
                axAnyPDFActiveX1.OpenFile(1, _pdfPath, "", "");
                //批注载入
                FillAnnot(Bigdesk8.Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Bigdesk8.Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                string uniname = Bigdesk8.Utilities.ToString2(dt.Rows[0]["UniqueName"]);
                axAnyPDFActiveX1.GotoAnnot(uniname, "1");
                panelFloat.Tag = scyjbId + "|" + uniname;
            }
            else
            {
                // With no local file, the viewer is closed and the tag keeps an empty annotation
                // part. The panel is centred over the viewer: an 800x600 viewer with a 300x200
                // panel puts it at (250, 200).
                axAnyPDFActiveX1.CloseFile(-1);
                panelFloat.Tag = scyjbId + "|";
                panelFloat.Location = new System.Drawing.Point((this.axAnyPDFActiveX1.Width - this.panelFloat.Width) / 2, (this.axAnyPDFActiveX1.Height - this.panelFloat.Height) / 2);
            }
            // Runs whether or not the PDF was found, so the opinion fields are always refreshed
            // and the panel shown.
            this.ShowScyj(scyjbId);
        }

        /// <summary>
        /// Same flow as the grid 1 handler, but for rows in the other-discipline grid.
        /// </summary>
        private void dataGridViewX2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

            string _pdfPath = string.Empty;

            string _tzId = string.Empty;

            string _tzName = string.Empty;

            string scyjbId = string.Empty;

            try
            {
                scyjbId = dataGridViewX2.Rows[e.RowIndex].Cells[0].Value.ToString();
            }
            catch (Exception)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("请勿重复点击！！！");
                return;
            }

            DataTable dt = WebDAL.ReadTzxxByyjId(scyjbId).ResultObject;
            _tzId = dt.Rows[0]["TzxxID"].ToString() + "|" + dt.Rows[0]["sclc"].ToString();


            _pdfPath = System.Windows.Forms.Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;

            _tzName = Path.GetFileNameWithoutExtension(dt.Rows[0]["TzFileName"].ToString()) + "(" + dt.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dt.Rows[0]["TzFileName"].ToString());


            _pdfPath = _pdfPath + "\\" + dt.Rows[0]["TzFl"].ToString() + "\\" + dt.Rows[0]["Sczy"].ToString() + "\\" + dt.Rows[0]["Tzlb"].ToString();

            _pdfPath = _pdfPath + "\\" + _tzName;


            if (string.IsNullOrEmpty(dt.Rows[0]["TzxxID"].ToString()))
            {
                this.tzIdAndSclc = string.Empty;
            }
            else
            {
                this.tzIdAndSclc = _tzId;
            }

            this.tzUrl = _pdfPath.Substring(0, _pdfPath.Length - _tzName.Length - 1);
            this.tzName = _tzName;

            if (File.Exists(_pdfPath))
            {
                axAnyPDFActiveX1.OpenFile(1, _pdfPath, "", "");
                //批注载入
                FillAnnot(Bigdesk8.Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Bigdesk8.Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                string uniname = Bigdesk8.Utilities.ToString2(dt.Rows[0]["UniqueName"]);
                axAnyPDFActiveX1.GotoAnnot(uniname, "1");
                panelFloat.Tag = scyjbId + "|" + uniname;
            }
            else
            {
                axAnyPDFActiveX1.CloseFile(-1);
                panelFloat.Tag = scyjbId + "|";
                panelFloat.Location = new System.Drawing.Point((this.axAnyPDFActiveX1.Width - this.panelFloat.Width) / 2, (this.axAnyPDFActiveX1.Height - this.panelFloat.Height) / 2);
            }
            this.ShowScyj(scyjbId);
        }


        /// <summary>
        /// A right-click on a data cell selects it and opens the copy menu at the cursor. Header
        /// cells report index -1 and are ignored.
        /// </summary>
        private void dataGridViewX1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                this.dataGridViewX1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                this.contextMenuStrip2.Show(MousePosition.X, MousePosition.Y);
            }
        }

        /// <summary>
        /// Copies the current cell of grid 1 to the clipboard.
        /// </summary>
        private void ToolCopy_Click(object sender, EventArgs e)
        {
            // DBNull and blank values become a single space because Clipboard.SetText throws on an
            // empty string.
            string value = this.dataGridViewX1.CurrentCell.Value == DBNull.Value ? " " : this.dataGridViewX1.CurrentCell.Value.ToString().Trim();
            if (value.Length == 0)
            {
                value = " ";
            }
            Clipboard.SetText(value);
        }

        /// <summary>
        /// 根据所参意见编号加载 意见信息  其他专业意见页面使用
        /// </summary>
        /// <param name="scyjbID"></param>
        public void ShowScyj(string scyjbID)
        {
            System.Data.DataTable dt = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;
            if (dt.Rows.Count > 0)
            {
                // The radio button and safety checkbox are restored only for an opinion of the
                // current discipline; for other disciplines they are cleared. The code, name and
                // document fields are copied in both cases.
                if (Bigdesk8.Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com)
                {
                    foreach (System.Windows.Forms.Control ctrl in panel1.Controls)
                    {
                        if (ctrl is RadioButton)
                        {
                            RadioButton rb = ctrl as RadioButton;
                            // The radio button whose Tag equals the opinion's scyjfl_com gets
                            // checked.
                            if (Bigdesk8.Utilities.ToString2(rb.Tag) == Bigdesk8.Utilities.ToString2(dt.Rows[0]["scyjfl_com"]))
                            {
                                rb.Checked = true;
                            }
                        }
                    }
                    this.chk_sfAqyh.Checked = Convert.ToBoolean(Bigdesk8.Utilities.ToInt32(dt.Rows[0]["qtaqfl_com"]));

                    this.txt_gfbh.Text = Bigdesk8.Utilities.ToString2(dt.Rows[0]["gfbh"]);
                    this.txt_gfmc.Text = Bigdesk8.Utilities.ToString2(dt.Rows[0]["gfmc"]);

                    this.txt_wftwh.Text = Bigdesk8.Utilities.ToString2(dt.Rows[0]["wftwh"]);

                }
                else
                {
                    foreach (System.Windows.Forms.Control ctrl in panel1.Controls)
                    {
                        if (ctrl is RadioButton)
                        {
                            RadioButton rb = ctrl as RadioButton;
                            rb.Checked = false;
                        }
                    }
                    this.chk_sfAqyh.Checked = false;

                    this.txt_gfbh.Text = Bigdesk8.Utilities.ToString2(dt.Rows[0]["gfbh"]);
                    this.txt_gfmc.Text = Bigdesk8.Utilities.ToString2(dt.Rows[0]["gfmc"]);

                    this.txt_wftwh.Text = Bigdesk8.Utilities.ToString2(dt.Rows[0]["wftwh"]);
                }
                // The subcategory list is cleared and disabled for 消防 opinions, for LJ projects,
                // and when _sczy_com equals the 人防 code followed by the opinion's discipline. For
                // an opinion with discipline X, that last case means the current discipline is "人防
                // code + X".
                if ((dt.Rows[0]["xmsczy_com"].ToString() == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() || Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Bigdesk8.Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com) || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Text = string.Empty;
                    this.ddl_yjfl.Enabled = false;
                }
                else
                {
                    // Otherwise the list is rebuilt for the current discipline and the opinion's
                    // category, and the stored qtfl_com is selected.
                    System.Data.DataTable dt2 = WebDAL.Retrieve_Yjmx(_sczy_com, Bigdesk8.Utilities.ToString2(dt.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
                    this.ddl_yjfl.Enabled = true;
                    this.BindCombox(this.ddl_yjfl, dt2, true);
                    this.ddl_yjfl.SelectedValue = Bigdesk8.Utilities.ToString2(dt.Rows[0]["qtfl_com"]);

                }
                // Save stays visible for own-discipline opinions, for the 人防-prefixed match, for
                // 消防 opinions and for LJ projects; any other discipline's opinion hides it.
                if (Bigdesk8.Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com || Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Bigdesk8.Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com || dt.Rows[0]["xmsczy_com"].ToString() == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.btn_Save.Visible = true;
                }
                else
                {
                    this.btn_Save.Visible = false;
                }
                // This check runs after the radio buttons are set. With radioButton3 checked, the
                // code, name and document boxes are disabled.
                if (radioButton3.Checked)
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

                // sfjryjs is read as an integer, and any non-zero value checks the box.
                this.chk_sfjryjs.Checked = Convert.ToBoolean(Bigdesk8.Utilities.ToInt32(dt.Rows[0]["sfjryjs"]));
                this.txt_Scyj.Text = Bigdesk8.Utilities.ToString2(dt.Rows[0]["scyj"]);
            }
            else
            {
                // With no stored opinion, defaults are applied: safety unchecked, sfjryjs checked,
                // radioButton3 selected, and the subcategory list loaded with the "qzxtw"
                // category.
                this.chk_sfAqyh.Checked = false;
                this.chk_sfjryjs.Checked = true;
                radioButton3.Checked = true;

                System.Data.DataTable dt2 = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
                this.ddl_yjfl.Enabled = true;
                this.BindCombox(this.ddl_yjfl, dt2, true);
                // The list is disabled for 人防-prefixed or 消防 disciplines and LJ projects, matching
                // the stored-opinion rules above.
                if (_sczy_com.Substring(0, 1).ToString() == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() || _sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Enabled = false;
                }
                // radioButton3 was just checked, so this test takes the disabling branch for the
                // three text boxes.
                if (radioButton3.Checked)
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
                // The opinion text starts empty, and Save is always visible for a new opinion.
                this.txt_Scyj.Text = string.Empty;
                this.btn_Save.Visible = true;
            }
         // Shown in both cases. The panel's position is only changed by the double-click handlers
         // when no PDF file exists.
         this.panelFloat.Show();
        }

        #endregion
    }


}
