/*
 * Adds review-opinion handling to the drawing viewer control. CalcaDiffTK turns a
 * drawing-comparison result into child nodes of a tree. It groups element ids by diff type,
 * fetches the databag diff for the same compare id and labels each matched element with its frame
 * name. LoadYjxx fills two grids: opinions of the current specialty and of other specialties.
 * Double-clicking a row either opens the local PDF and jumps to the opinion's annotation, or
 * passes the row's fields to ChangeTabAndLoadWebBrowser for the CAD view. The PDF path also sets
 * the shared fields tzIdAndSclc, tzUrl, tzName and panelFloat.Tag, then calls ShowScyj, which
 * loads one opinion into the form controls and ends with ShowSCYJForm.
 */
using BIMFace.SDK.CSharp.Common.Extensions;
using BIMFace.SDK.CSharp.Constants;
using BIMFace.SDK.CSharp.Entity.Response;
using Bigdesk8;
using DevComponents.AdvTree;
using RENVONIX.SGTSC.BIMFACE;
using OBDADEX.BLL.BIM;
using SGTSC.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Path = System.IO.Path;

namespace Minetro.Sczj
{
    /// <summary>
    /// 审查意见扩展类
    /// </summary>
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF_View : UserControl
    {
        #region 方法

        /// <summary>
        /// 计算差异图框
        /// </summary>
        /// <param name="compareId"></param>
        private void CalcaDiffTK(Node node_Child, long compareId, string diffResult)
        {
            // The comparison JSON is deserialized first; a null result, a code other than
            // "success" or null Data leaves node_Child with no new children.
            var queryResult = diffResult.DeserializeJsonToObject<DrawingCompareDiffResponse>();
            if (queryResult != null)
            {
                if (queryResult.Code == "success" && queryResult.Data != null)
                {
                    // The three lists start empty, so when the diff has no entries the loops below
                    // have nothing to add.
                    List<BIMCompareDiffDetail> addDetailInfos = new List<BIMCompareDiffDetail>();   //新增构件列表
                    List<BIMCompareDiffDetail> modifyDetailInfos = new List<BIMCompareDiffDetail>();    //修改构件列表
                    List<BIMCompareDiffDetail> delDetailInfos = new List<BIMCompareDiffDetail>();   //删除构件列表
                    var data = queryResult.Data.Data;
                    if (data != null && data.Length > 0)
                    {
                        // Each list keeps only entries of one diff type, copies Id into elementId
                        // and drops repeats by elementId, so an element listed twice yields one
                        // node. Category and element names stay blank because the label is taken
                        // from the databag frame instead.
                        addDetailInfos = data.Where(x => x.DiffType == ModelCompareDiffType.ADD.ToString()).Select(x => new BIMCompareDiffDetail() { categoryName = "", elementId = x.Id, elementName = "" }).DistinctBy(x => x.elementId).ToList();//直接对象直接输出图框列表
                        modifyDetailInfos = data.Where(x => x.DiffType == ModelCompareDiffType.MODIFY.ToString()).Select(x => new BIMCompareDiffDetail() { categoryName = "", elementId = x.Id, elementName = "" }).DistinctBy(x => x.elementId).ToList();//直接对象直接输出图框列表
                        delDetailInfos = data.Where(x => x.DiffType == ModelCompareDiffType.DEL.ToString()).Select(x => new BIMCompareDiffDetail() { categoryName = "", elementId = x.Id, elementName = "" }).DistinctBy(x => x.elementId).ToList();//直接对象直接输出图框列表
                        //获取差异详情
                        var detailInfo = new WebServiceDAL().GetDrawingCompareDatabagDiffResult(compareId);
                        // The databag request runs only when the diff has entries; nodes are built
                        // only when it reports success and returns non-blank JSON.
                        if (detailInfo.ResultCode)
                        {
                            if (!string.IsNullOrWhiteSpace(detailInfo.ResultObject))
                            {
                                // The databag groups elements into Additions, Modifications and
                                // Deletions, which are matched to the diff lists by Id.
                                var diffDatabag = detailInfo.ResultObject.DeserializeJsonToObject<DrawingCompareDatabagDiffResult>();
                                if (diffDatabag.Model != null)
                                {
                                    if (diffDatabag.Model.Additions != null && diffDatabag.Model.Additions.Count > 0)
                                    {
                                        // For each added id the first Addition with the same Id
                                        // supplies the frame; ids with no match get no node.
                                        // Example: ADD ids "a" and "b" with Additions holding only
                                        // "b" add one node.
                                        foreach (var item in addDetailInfos)
                                        {
                                            var rows = diffDatabag.Model.Additions.Where(x => x.Id == item.elementId).FirstOrDefault();
                                            if (rows != null)
                                            {
                                                Node node_Child_2 = new Node();
                                                node_Child_2.DragDropEnabled = false;
                                                // Node Name is the element id, so the node can later
                                                // be found or acted on by that id.
                                                node_Child_2.Name = item.elementId;
                                                // The label is the prefix plus the frame name, with
                                                // "unknown-name" replaced by 未知图框; a missing frame
                                                // also gives 未知图框.
                                                node_Child_2.Text = "【新增构件】" + (rows.Frame != null ? rows.Frame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
                                                node_Child_2.TagString = String.Empty;
                                                node_Child_2.Tag = String.Empty;
                                                node_Child_2.Image = DataUtility.GetYjImage(20);
                                                // The NodeTagObject marks the node as a DiffFrame
                                                // node, which is the Tag value it keeps.
                                                node_Child_2.Tag = new NodeTagObject
                                                {
                                                    NodeType = NodeType.DiffFrame
                                                };
                                                node_Child.Nodes.Add(node_Child_2);
                                            }
                                        }
                                    }
                                    // Modified elements take their label from CurrentFrame rather
                                    // than Frame.
                                    if (diffDatabag.Model.Modifications != null && diffDatabag.Model.Modifications.Count > 0)
                                    {
                                        foreach (var item in modifyDetailInfos)
                                        {
                                            var rows = diffDatabag.Model.Modifications.Where(x => x.Id == item.elementId).FirstOrDefault();
                                            if (rows != null)
                                            {
                                                Node node_Child_2 = new Node();
                                                node_Child_2.DragDropEnabled = false;
                                                node_Child_2.Name = item.elementId;
                                                node_Child_2.Text = "【修改构件】" + (rows.CurrentFrame != null ? rows.CurrentFrame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
                                                node_Child_2.TagString = String.Empty;
                                                node_Child_2.Tag = String.Empty;
                                                node_Child_2.Image = DataUtility.GetYjImage(20);
                                                node_Child_2.Tag = new NodeTagObject
                                                {
                                                    NodeType = NodeType.DiffFrame
                                                };
                                                node_Child.Nodes.Add(node_Child_2);
                                            }
                                        }
                                    }
                                    // Deleted elements follow the same matching as additions and
                                    // read the frame from Frame.
                                    if (diffDatabag.Model.Deletions != null && diffDatabag.Model.Deletions.Count > 0)
                                    {
                                        foreach (var item in delDetailInfos)
                                        {
                                            var rows = diffDatabag.Model.Deletions.Where(x => x.Id == item.elementId).FirstOrDefault();
                                            if (rows != null)
                                            {
                                                Node node_Child_2 = new Node();
                                                node_Child_2.DragDropEnabled = false;
                                                node_Child_2.Name = item.elementId;
                                                node_Child_2.Text = "【删除构件】" + (rows.Frame != null ? rows.Frame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
                                                node_Child_2.TagString = String.Empty;
                                                node_Child_2.Tag = String.Empty;
                                                node_Child_2.Image = DataUtility.GetYjImage(20);
                                                node_Child_2.Tag = new NodeTagObject
                                                {
                                                    NodeType = NodeType.DiffFrame
                                                };
                                                node_Child.Nodes.Add(node_Child_2);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Both grids are queried with the same drawing, round, specialty, reviewer and 施工图审查
        /// filters and differ only in YjType: 本专业 for grid 1, 其他专业 for grid 2. AutoGenerateColumns
        /// is off so only the designer columns show.
        /// </summary>
        private void LoadYjxx()
        {
            dataGridViewX1.AutoGenerateColumns = false;
            DataTable dt = WebDAL.Retrieve_ZjscYj(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.本专业.ToString()).ResultObject; ;
            dataGridViewX1.DataSource = dt;

            dataGridViewX2.AutoGenerateColumns = false;
            DataTable dt2 = WebDAL.Retrieve_ZjscYj(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.其他专业.ToString()).ResultObject;
            dataGridViewX2.DataSource = dt2;
        }

        private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which carries no opinion.
            if (e.RowIndex == -1) return;
            string path_file = string.Empty, pdf_path_file = string.Empty, filename = string.Empty;
            DataGridViewCellCollection dgvCells = dataGridViewX1.Rows[e.RowIndex].Cells;
            string scyjbID = dgvCells["scyjbID"].Value.ToString();
            string tz_type = dgvCells["Tz_Type"].Value.ToString();
            // An empty Tz_Type is treated as a PDF drawing; any other type goes to the CAD branch.
            if (tz_type == "PDF" || tz_type == string.Empty)  //PDF图纸
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;
                DataTable dt = WebDAL.ReadTzxxByyjId(scyjbID).ResultObject;
                // The local file is
                // StartupPath\WjTzFolder\_xmid\_dtgcId\TzFl\Sczy\Tzlb\name(sclc).ext, from the
                // first row only. Example: TzFileName "A1.pdf" with sclc "2" gives "A1(2).pdf".
                path_file = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
                filename = Path.GetFileNameWithoutExtension(dt.Rows[0]["TzFileName"].ToString()) + "(" + dt.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dt.Rows[0]["TzFileName"].ToString());
                path_file = path_file + "\\" + dt.Rows[0]["TzFl"].ToString() + "\\" + dt.Rows[0]["Sczy"].ToString() + "\\" + dt.Rows[0]["Tzlb"].ToString();
                pdf_path_file = pdf_path_file + path_file + "\\" + filename;

                // tzIdAndSclc holds "TzxxID|sclc", or is empty when the row has no TzxxID.
                if (string.IsNullOrEmpty(dt.Rows[0]["TzxxID"].ToString()))
                {
                    tzIdAndSclc = string.Empty;
                }
                else
                {
                    tzIdAndSclc = dt.Rows[0]["TzxxID"].ToString() + "|" + dt.Rows[0]["sclc"].ToString();
                }
                // The folder and file name are kept in tzUrl and tzName whether or not the file
                // exists.
                tzUrl = path_file;
                tzName = filename;
                if (File.Exists(pdf_path_file))
                {
                    // Once the file is open, FillAnnot receives the TzxxID and round halves of
                    // tzIdAndSclc, which loads that round's annotations.
                    axAnyPDFActiveX1.OpenFile(1, pdf_path_file, "", "");

                    //读取当前审查轮次的批注
                    FillAnnot(tzIdAndSclc.Split('|')[0].ToString2(), tzIdAndSclc.Split('|')[1].ToString2());

                    // GotoAnnot jumps to the annotation named by UniqueName. panelFloat.Tag then
                    // records "scyjbID|uniquename" for the floating panel.
                    string uniquename = dt.Rows[0]["UniqueName"].ToString2();
                    axAnyPDFActiveX1.GotoAnnot(uniquename, "1");
                    panelFloat.Tag = scyjbID + "|" + uniquename;
                }
                else
                {
                    // When the file is missing, the viewer is closed and the Tag keeps an empty
                    // annotation part. The panel is centred on the viewer: an 800x600 viewer and
                    // 200x100 panel give (300,250).
                    axAnyPDFActiveX1.CloseFile(-1);
                    panelFloat.Tag = scyjbID + "|";
                    panelFloat.Location = new System.Drawing.Point((axAnyPDFActiveX1.Width - panelFloat.Width) / 2, (axAnyPDFActiveX1.Height - panelFloat.Height) / 2);
                }
                // The opinion details are shown in both the file-found and file-missing cases.
                ShowScyj(scyjbID);
            }
            else
            {
                // The CAD branch reads all its values from the grid row itself rather than from
                // ReadTzxxByyjId.
                tabControl_TZ.SelectedTab = tabPage_CAD;
                var BIMFaceFileId = dgvCells["BIMFaceFileId"].Value.ToString2();
                var TzFileName = dgvCells["TzFileName"].Value.ToString2();
                var dtgcID = dgvCells["dtgcID"].Value.ToInt32();
                var TzxxID = dgvCells["TzxxID"].Value.ToInt32();
                int xmsczy_com = dgvCells["xmsczy_com"].Value.ToInt32();
                string scjlbID = dgvCells["scjlbID"].Value.ToString2();
                string scr_sf = dgvCells["scr_sf"].Value.ToString2();
                string uniquename = dgvCells["UniqueName"].Value.ToString2();
                string BIMAnnotationCurrentState = dgvCells["BIMAnnotationCurrentState"].Value.ToString2();
                string BIMAnnotationList = dgvCells["BIMAnnotationList"].Value.ToString2();
                string TZ_Sczy_code = dgvCells["TZ_Sczy_code"].Value.ToString2();
                int sclc_com = dgvCells["sclc_com"].Value.ToInt32();
                // _IsXzgltz is 0 when the row's round equals the current _sclc_com and 1
                // otherwise. Example: row round 2 and current round 3 give 1.
                int _IsXzgltz = sclc_com == _sclc_com ? 0 : 1;
                // Grid 1 passes "BZY" as the opinion source; the grid 2 handler passes "QTZY".
                ChangeTabAndLoadWebBrowser(BIMFaceFileId, TzFileName, _xmid, dtgcID, TzxxID, sclc_com, _IsXzgltz, xmsczy_com, scjlbID.ToInt32(), scr_sf, scyjbID.ToInt32(), _gclb_com, TZ_Sczy_code, "CAD", "View", "view", "BZY", uniquename, BIMAnnotationCurrentState, BIMAnnotationList);
            }
        }

        /// <summary>
        /// Mirrors the grid 1 handler, but reads columns whose names end in "_QTZY", e.g.
        /// "scyjbID_QTZY", and passes "QTZY" to the CAD view.
        /// </summary>
        private void dataGridViewX2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;
            string zy = "_QTZY";
            string path_file = string.Empty, pdf_path_file = string.Empty, filename = string.Empty;
            DataGridViewCellCollection dgvCells = dataGridViewX2.Rows[e.RowIndex].Cells;
            string scyjbID = dgvCells["scyjbID" + zy].Value.ToString();
            string tz_type = dgvCells["Tz_Type" + zy].Value.ToString();
            if (tz_type == "PDF" || tz_type == string.Empty)  //PDF图纸
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;
                DataTable dt = WebDAL.ReadTzxxByyjId(scyjbID).ResultObject;
                path_file = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
                filename = Path.GetFileNameWithoutExtension(dt.Rows[0]["TzFileName"].ToString()) + "(" + dt.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dt.Rows[0]["TzFileName"].ToString());
                path_file = path_file + "\\" + dt.Rows[0]["TzFl"].ToString() + "\\" + dt.Rows[0]["Sczy"].ToString() + "\\" + dt.Rows[0]["Tzlb"].ToString();
                pdf_path_file = pdf_path_file + path_file + "\\" + filename;

                if (string.IsNullOrEmpty(dt.Rows[0]["TzxxID"].ToString()))
                {
                    tzIdAndSclc = string.Empty;
                }
                else
                {
                    tzIdAndSclc = dt.Rows[0]["TzxxID"].ToString() + "|" + dt.Rows[0]["sclc"].ToString();
                }
                tzUrl = path_file;
                tzName = filename;
                if (File.Exists(pdf_path_file))
                {
                    axAnyPDFActiveX1.OpenFile(1, pdf_path_file, "", "");

                    //读取当前审查轮次的批注
                    FillAnnot(tzIdAndSclc.Split('|')[0].ToString2(), tzIdAndSclc.Split('|')[1].ToString2());

                    string uniquename = dt.Rows[0]["UniqueName"].ToString2();
                    axAnyPDFActiveX1.GotoAnnot(uniquename, "1");
                    panelFloat.Tag = scyjbID + "|" + uniquename;
                }
                else
                {
                    axAnyPDFActiveX1.CloseFile(-1);
                    panelFloat.Tag = scyjbID + "|";
                    panelFloat.Location = new System.Drawing.Point((axAnyPDFActiveX1.Width - panelFloat.Width) / 2, (axAnyPDFActiveX1.Height - panelFloat.Height) / 2);
                }
                ShowScyj(scyjbID);
            }
            else
            {
                tabControl_TZ.SelectedTab = tabPage_CAD;
                var BIMFaceFileId = dgvCells["BIMFaceFileId" + zy].Value.ToString2();
                var TzFileName = dgvCells["TzFileName" + zy].Value.ToString2();
                var dtgcID = dgvCells["dtgcID" + zy].Value.ToInt32();
                var TzxxID = dgvCells["TzxxID" + zy].Value.ToInt32();
                int xmsczy_com = dgvCells["xmsczy_com" + zy].Value.ToInt32();
                string scjlbID = dgvCells["scjlbID" + zy].Value.ToString2();
                string scr_sf = dgvCells["scr_sf" + zy].Value.ToString2();
                string uniquename = dgvCells["UniqueName" + zy].Value.ToString2();
                string BIMAnnotationCurrentState = dgvCells["BIMAnnotationCurrentState" + zy].Value.ToString2();
                string BIMAnnotationList = dgvCells["BIMAnnotationList" + zy].Value.ToString2();
                string TZ_Sczy_code = dgvCells["TZ_Sczy_code" + zy].Value.ToString2();
                int sclc_com = dgvCells["sclc_com" + zy].Value.ToInt32();
                int _IsXzgltz = sclc_com == _sclc_com ? 0 : 1;
                ChangeTabAndLoadWebBrowser(BIMFaceFileId, TzFileName, _xmid, dtgcID, TzxxID, sclc_com, _IsXzgltz, xmsczy_com, scjlbID.ToInt32(), scr_sf, scyjbID.ToInt32(), _gclb_com, TZ_Sczy_code, "CAD", "View", "view", "QTZY", uniquename, BIMAnnotationCurrentState, BIMAnnotationList);
            }
        }
        /// <summary>
        /// Only right-clicks on a data cell act; header row or column clicks (index -1) are
        /// ignored.
        /// </summary>
        private void dataGridViewX1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (e.ColumnIndex > -1 && e.RowIndex > -1)
                {
                    //把当前鼠标指向的这个单元格变为选中状态 

                    dataGridViewX1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                    // The menu is shown at the cursor's screen position, after the clicked cell
                    // has been selected so the menu's copy acts on it.
                    contextMenuStrip2.Show(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y);//弹出右键 菜单  
                }
            }
        }

        /// <summary>
        /// 复制单元格内容
        /// </summary>
        private void ToolCopy_Click(object sender, EventArgs e)
        {
            // Copies the grid's current cell. Null, DBNull or whitespace becomes a single space
            // because Clipboard.SetText rejects an empty string; other values are trimmed.
            object cellValue = dataGridViewX1.CurrentCell.Value;
            string copyObj = (cellValue == null || cellValue == DBNull.Value || string.IsNullOrWhiteSpace(cellValue.ToString())) ? " " : cellValue.ToString().Trim();
            Clipboard.SetText(copyObj);
        }


        /// <summary>
        /// Loads one opinion by id and fills the opinion form from the first returned row, or
        /// resets the form to defaults when no row exists.
        /// </summary>
        public void ShowScyj(string scyjbID)
        {
            DataTable dt = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;
            if (dt.Rows.Count > 0)
            {
                // For an opinion of the current specialty, the radio button whose Tag equals
                // scyjfl_com is checked. For another specialty, all radio buttons and the safety
                // checkbox are cleared. The three standard text fields are filled in both cases.
                if (dt.Rows[0]["xmsczy_com"].ToString2() == this._sczy_com)
                {
                    foreach (Control contl in this.panel1.Controls)
                    {
                        if (contl is RadioButton)
                        {
                            var ctl_r = contl as RadioButton;
                            if (ctl_r.Tag.ToString2() == dt.Rows[0]["scyjfl_com"].ToString2())
                            {
                                ctl_r.Checked = true;

                            }
                        }
                    }
                    // qtaqfl_com is read as an int; 0 clears the checkbox and any other value
                    // checks it.
                    chk_sfAqyh.Checked = Convert.ToBoolean(dt.Rows[0]["qtaqfl_com"].ToInt32());
                    txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }
                else
                {
                    foreach (Control contl in this.panel1.Controls)
                    {
                        if (contl is RadioButton)
                        {
                            var ctl_r = contl as RadioButton;
                            ctl_r.Checked = false;
                        }
                    }
                    chk_sfAqyh.Checked = false;
                    txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }

                // The classification dropdown is cleared and disabled when the row's specialty is
                // 消防, or when the 人防 code followed by the row's specialty code equals _sczy_com,
                // or when the project category is LJ. Otherwise it is rebound from Retrieve_Yjmx
                // and set to qtfl_com.
                if (dt.Rows[0]["xmsczy_com"].ToString() == Common.Xmsczy.消防.ToInt32().ToString() || Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com || _gclb_com == Common.GclbType.LJ.ToString())//消防的时候通用
                {
                    ddl_yjfl.Text = string.Empty;
                    ddl_yjfl.Enabled = false;
                }
                else
                {
                    DataTable dt_yjfl = WebDAL.Retrieve_Yjmx(_sczy_com, dt.Rows[0]["scyjfl_com"].ToString2(), Global.gstrUserType).ResultObject;
                    ddl_yjfl.Enabled = true;
                    BindCombox(ddl_yjfl, dt_yjfl, true);
                    ddl_yjfl.SelectedValue = dt.Rows[0]["qtfl_com"].ToString2();
                }

                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com ||
                    (Common.Xmsczy.人防.ToInt32() + dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com) ||
                    dt.Rows[0]["xmsczy_com"].ToString() == Common.Xmsczy.消防.ToInt32().ToString() ||
                    _gclb_com == Common.GclbType.LJ.ToString())
                {
                    btn_Save.Visible = false;
                }
                else
                {
                    btn_Save.Visible = false;
                }

                // radioButton3 is read after the radio buttons were set above, so the standard
                // fields follow the loaded opinion's classification. If no Tag matched, they
                // follow the earlier radio state.
                if (this.radioButton3.Checked)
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
                // sfjryjs is read as an int, where non-zero checks the box; the opinion text goes
                // to txt_Scyj.
                this.chk_sfjryjs.Checked = Convert.ToBoolean(dt.Rows[0]["sfjryjs"].ToInt32());
                txt_Scyj.Text = dt.Rows[0]["scyj"].ToString2();

            }
            else
            {
                // With no stored opinion the form gets defaults: safety flag off, include flag on,
                // radioButton3 checked and the dropdown bound with the "qzxtw" classification.
                chk_sfAqyh.Checked = false;
                chk_sfjryjs.Checked = true;
                radioButton3.Checked = true;
                DataTable dt_yjfl = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
                ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, dt_yjfl, true);
                // _sczy_com must be non-empty here because its first character is compared with
                // the 人防 code. 消防 specialty or LJ category also lock the dropdown.
                if (_sczy_com.Substring(0, 1).ToString() == Common.Xmsczy.人防.ToInt32().ToString()
                    || _sczy_com == Common.Xmsczy.消防.ToInt32().ToString()
                    || _gclb_com == Common.GclbType.LJ.ToString())//消防的时候
                {
                    ddl_yjfl.Enabled = false;
                }
                // radioButton3 was checked just above, so the three standard fields end disabled
                // on this path.
                if (radioButton3.Checked)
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
            // ShowSCYJForm runs whether or not an opinion row was found.
            ShowSCYJForm();
        }
        #endregion
    }
}
