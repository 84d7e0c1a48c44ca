/*
 * Backs the review-opinion part of this drawing review control. LoadYjxx binds two grids with the
 * opinions the current reviewer entered, one for their own discipline and one for other
 * disciplines. Double-clicking a row opens the linked drawing: a PDF opens in the embedded viewer
 * and ShowScyj fills the opinion editor, while any other type goes to the CAD tab through
 * ChangeTabAndLoadWebBrowser. The handlers read the control's context fields (_xmid, _dtgcId,
 * _sclc_com, _sczy_com, _gclb_com) and write tzIdAndSclc, tzUrl, tzName and panelFloat.Tag for
 * later use. CalcaDiffTK separately turns a drawing-comparison result into child nodes of a tree
 * node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using JWT;
using JWT.Serializers;
using JWT.Builder;
using Bigdesk8;
using OBDADEX.BLL.BIM;
using BIMFace.SDK.CSharp.Entity;
using BIMFace.SDK.CSharp.Common.Extensions;
using BIMFace.SDK.CSharp.Entity.Response;
using BIMFace.SDK.CSharp.Constants;
using RENVONIX.SGTSC.BIMFACE;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF : UserControl
    {
        #region WjtzSc_BIMFACE_CAD_PDF该页面常用方法
        /// <summary>
        /// 计算模型差异并写入差异构件树
        /// </summary>
        /// <param name="node_Child"></param>
        /// <param name="compareId"></param>
        /// <param name="diffResult"></param>
        void CalcaDiffTK(DevComponents.AdvTree.Node node_Child, long compareId, string diffResult)
        {
            // The comparison result arrives as JSON. If it does not deserialize, or Code is not
            // exactly "success", or Data is null, the method returns without touching node_Child.
            DrawingCompareDiffResponse model = diffResult.DeserializeJsonToObject<DrawingCompareDiffResponse>();
            if (model != null)
            {
                if (model.Code == "success" && model.Data != null)
                {
                    // The three buckets stay empty unless the paged result has items, so an empty
                    // page adds no nodes and makes no second service call.
                    List<BIMCompareDiffDetail> diffDetail_Add = new List<BIMCompareDiffDetail>();
                    List<BIMCompareDiffDetail> diffDetail_Modify = new List<BIMCompareDiffDetail>();
                    List<BIMCompareDiffDetail> diffDetail_Delete = new List<BIMCompareDiffDetail>();

                    var pagination = model.Data;
                    var data = pagination.Data;
                    // Each item is sorted into a bucket by comparing its DiffType string with the
                    // ModelCompareDiffType enum name. Each bucket keeps one entry per element id,
                    // so an element listed twice under the same type gives a single node. Only
                    // elementId is filled; the name fields stay empty.
                    if (data != null && data.Length > 0)
                    {
                        //差异列表
                        diffDetail_Add = data.Where(x => x.DiffType == ModelCompareDiffType.ADD.ToString()).Select(x => new BIMCompareDiffDetail { categoryName = "", elementId = x.Id, elementName = "" }).DistinctBy(q => q.elementId).ToList();
                        diffDetail_Modify = data.Where(x => x.DiffType == ModelCompareDiffType.MODIFY.ToString()).Select(x => new BIMCompareDiffDetail { categoryName = "", elementId = x.Id, elementName = "" }).DistinctBy(q => q.elementId).ToList();
                        diffDetail_Delete = data.Where(x => x.DiffType == ModelCompareDiffType.DELETE.ToString()).Select(x => new BIMCompareDiffDetail { categoryName = "", elementId = x.Id, elementName = "" }).DistinctBy(q => q.elementId).ToList();

                        //差异元素的详细信息
                        SimpleResult<string> sr = new WebServiceDAL().GetDrawingCompareDatabagDiffResult(compareId);
                        // A second request for the same compareId returns the detailed diff. If it
                        // fails or its body is blank, no nodes are added, even when the buckets
                        // hold ids.
                        if (sr.ResultCode)
                        {
                            if (!string.IsNullOrWhiteSpace(sr.ResultObject))
                            {
                                DrawingCompareDatabagDiffResult detail = sr.ResultObject.DeserializeJsonToObject<DrawingCompareDatabagDiffResult>(); //差异详情
                                // The detailed diff holds three lists. Each list is used only when
                                // it has entries, and each is matched against the bucket of the
                                // same kind.
                                if (detail.Model != null)
                                {
                                    if (detail.Model.Additions != null && detail.Model.Additions.Count > 0)
                                    {
                                        foreach (BIMCompareDiffDetail item in diffDetail_Add)
                                        {
                                            // The first detail entry whose Id equals the bucket's
                                            // element id is used. An id with no entry in the
                                            // detail list is skipped, so the node count can be
                                            // smaller than the bucket size.
                                            Addition modelElement = detail.Model.Additions.Where(x => x.Id == item.elementId).FirstOrDefault();
                                            if (modelElement != null)
                                            {
                                                DevComponents.AdvTree.Node node_Son = new DevComponents.AdvTree.Node();
                                                node_Son.DragDropEnabled = false;
                                                node_Son.Name = item.elementId;
                                                // The node label is a fixed added-element prefix
                                                // plus the frame name. The text "unknown-name" in
                                                // that name, or a null Frame, becomes the
                                                // placeholder frame label. For example, a frame
                                                // named "unknown-name" shows the prefix followed by
                                                // the placeholder.
                                                node_Son.Text = "【新增构件】" + ((modelElement.Frame != null) ? modelElement.Frame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
                                                node_Son.TagString = string.Empty;
                                                node_Son.Tag = string.Empty;
                                                node_Son.Image = DataUtility.GetYjImage(20);
                                                // The Tag ends up as a NodeTagObject of type 图框.
                                                // Nodes are added in a fixed order: all additions,
                                                // then modifications, then deletions.
                                                node_Son.Tag = new NodeTagObject() { NodeType = NodeType.图框 };
                                                node_Child.Nodes.Add(node_Son);
                                            }
                                        }
                                    }
                                    if (detail.Model.Modifications != null && detail.Model.Modifications.Count > 0)
                                    {
                                        foreach (BIMCompareDiffDetail item in diffDetail_Modify)
                                        {
                                            // Modified elements are labelled from CurrentFrame
                                            // rather than Frame, so the label shows the element's
                                            // frame in the newer drawing.
                                            Modification modelElement = detail.Model.Modifications.Where(x => x.Id == item.elementId).FirstOrDefault();
                                            if (modelElement != null)
                                            {
                                                DevComponents.AdvTree.Node node_Son = new DevComponents.AdvTree.Node();
                                                node_Son.DragDropEnabled = false;
                                                node_Son.Name = item.elementId;
                                                node_Son.Text = "【修改构件】" + ((modelElement.CurrentFrame != null) ? modelElement.CurrentFrame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
                                                node_Son.TagString = string.Empty;
                                                node_Son.Tag = string.Empty;
                                                node_Son.Image = DataUtility.GetYjImage(20);
                                                node_Son.Tag = new NodeTagObject() { NodeType = NodeType.图框 };
                                                node_Child.Nodes.Add(node_Son);
                                            }
                                        }
                                    }
                                    if (detail.Model.Deletions != null && detail.Model.Deletions.Count > 0)
                                    {
                                        foreach (BIMCompareDiffDetail item in diffDetail_Delete)
                                        {
                                            // Deletion entries are read as Addition objects and
                                            // labelled from their Frame, the same way as
                                            // additions.
                                            Addition modelElement = detail.Model.Deletions.Where(x => x.Id == item.elementId).FirstOrDefault();
                                            if (modelElement != null)
                                            {
                                                DevComponents.AdvTree.Node node_Son = new DevComponents.AdvTree.Node();
                                                node_Son.DragDropEnabled = false;
                                                node_Son.Name = item.elementId;
                                                node_Son.Text = "【删除构件】" + ((modelElement.Frame != null) ? modelElement.Frame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
                                                node_Son.TagString = string.Empty;
                                                node_Son.Tag = string.Empty;
                                                node_Son.Image = DataUtility.GetYjImage(20);
                                                node_Son.Tag = new NodeTagObject() { NodeType = NodeType.图框 };
                                                node_Child.Nodes.Add(node_Son);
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
        #endregion

        #region WjtzSc_BIMFACE_CAD_PDF该页面数据加载和初始化
        /// <summary>
        /// 加载审查意见
        /// </summary>
        public void LoadYjxx()
        {
            #region 子项方面的问题
            // With column generation off, only the designer's columns appear. The DataTable must
            // supply the fields those columns bind to, and the double-click handlers read those
            // cells by column name.
            dataGridViewX1.AutoGenerateColumns = false; //不自动生成列
            DataTable dt1 = WebDAL.Retrieve_ZjscYj(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.本专业.ToString()).ResultObject; //我录入的审查意见提资
            dataGridViewX1.DataSource = dt1;
            #endregion
            #region 其他专业方面的问题
            dataGridViewX2.AutoGenerateColumns = false; //不自动生成列
            // This is the same query as the first grid with only the opinion type changed. The
            // designer columns of this grid carry the "_QTZY" suffix that
            // dataGridViewX2_CellDoubleClick appends.
            DataTable dt2 = WebDAL.Retrieve_ZjscYj(_dtgcId, _sclc_com, _sczy_com, _scrsf, Common.Tzfl.施工图审查.ToString(), Common.YjType.其他专业.ToString()).ResultObject; //我录入的审查意见提资
            dataGridViewX2.DataSource = dt2;
            #endregion
        }
        #endregion

        #region WjtzSc_BIMFACE_CAD_PDF该页面事件处理
        /// <summary>
        /// dataGridViewX1的CellDoubleClick事件处理--本专业
        /// </summary>
        private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header (row index -1) is ignored.
            if (e.RowIndex == -1)
            {
                return;
            }
            string tzFolder = string.Empty;
            string filePathName = string.Empty;
            DataGridViewCellCollection dgvcell = dataGridViewX1.Rows[e.RowIndex].Cells;
            string scyjbID = dgvcell["scyjbID"].Value.ToString();
            string tzType = dgvcell["Tz_Type"].Value.ToString();
            // An empty Tz_Type is treated as PDF. Every other value, not only CAD, goes to the CAD
            // branch.
            if (tzType == "PDF" || tzType == string.Empty)
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;
                // Row 0 of the drawing lookup is read directly, so the opinion is expected to have
                // at least one linked drawing record.
                DataTable dtTzxx = WebDAL.ReadTzxxByyjId(scyjbID).ResultObject;
                tzFolder = System.Windows.Forms.Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
                // The local file name gets the review round inserted before the extension. For
                // TzFileName "A01.pdf" and sclc "2", the name becomes "A01(2).pdf" under
                // StartupPath\WjTzFolder\{_xmid}\{_dtgcId}\{TzFl}\{Sczy}\{Tzlb}.
                string tzFileName = Path.GetFileNameWithoutExtension(dtTzxx.Rows[0]["TzFileName"].ToString()) + "(" + dtTzxx.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dtTzxx.Rows[0]["TzFileName"].ToString());
                tzFolder += "\\" + dtTzxx.Rows[0]["TzFl"].ToString() + "\\" + dtTzxx.Rows[0]["Sczy"].ToString() + "\\" + dtTzxx.Rows[0]["Tzlb"].ToString();
                filePathName += tzFolder + "\\" + tzFileName;
                // tzIdAndSclc stores "TzxxID|sclc", for example "15|2", or an empty string when
                // the record has no TzxxID.
                if (string.IsNullOrEmpty(dtTzxx.Rows[0]["TzxxID"].ToString()))
                {
                    tzIdAndSclc = string.Empty;
                }
                else
                {
                    tzIdAndSclc = dtTzxx.Rows[0]["TzxxID"].ToString() + "|" + dtTzxx.Rows[0]["sclc"].ToString();
                }
                // tzUrl and tzName are set even when the file is missing, so they always describe
                // the last drawing chosen in this grid.
                tzUrl = tzFolder;
                tzName = tzFileName;

                // Only a drawing already present in the local folder is opened. Annotations come
                // from FillAnnot with the two parts of tzIdAndSclc, and the viewer then jumps to
                // the opinion's annotation by UniqueName.
                if (File.Exists(filePathName))
                {
                    axAnyPDFActiveX1.OpenFile(1, filePathName, "", "");
                    FillAnnot(tzIdAndSclc.Split('|')[0].ToString2(), tzIdAndSclc.Split('|')[1].ToString2());
                    string uniqueName = dtTzxx.Rows[0]["UniqueName"].ToString2();
                    axAnyPDFActiveX1.GotoAnnot(uniqueName, "1");
                    // panelFloat.Tag takes the form "scyjbID|UniqueName". When the file is missing
                    // it ends with an empty name, as "scyjbID|".
                    panelFloat.Tag = scyjbID + "|" + uniqueName;
                }
                else
                {
                    axAnyPDFActiveX1.CloseFile(-1);
                    panelFloat.Tag = scyjbID + "|";
                    // With no file, the viewer is closed and the floating panel is centred over
                    // it. For a viewer 800 wide and a panel 200 wide, X = (800 - 200) / 2 = 300.
                    panelFloat.Location = new System.Drawing.Point((axAnyPDFActiveX1.Width - panelFloat.Width) / 2, (axAnyPDFActiveX1.Height - panelFloat.Height) / 2);
                }
                // The opinion editor is refreshed after the viewer whether or not the file was
                // found.
                ShowScyj(scyjbID);
            }
            else
            {
                tabControl_TZ.SelectedTab = tabPage_CAD;

                string bimFaceFileId = dgvcell["BIMFaceFileId"].Value.ToString2();
                string fileName = dgvcell["TzFileName"].Value.ToString2();
                int dtgcId = dgvcell["dtgcID"].Value.ToInt32();
                int tzxxId = dgvcell["TzxxID"].Value.ToInt32();
                int xmsczy_com = dgvcell["xmsczy_com"].Value.ToInt32();
                string scjlbID = dgvcell["scjlbID"].Value.ToString2();
                string scr_sf = dgvcell["scr_sf"].Value.ToString2();
                string uniqueName = dgvcell["UniqueName"].Value.ToString2();
                string bimAnntationCurrentState = dgvcell["BIMAnnotationCurrentState"].Value.ToString2();
                string bimAnntationList = dgvcell["BIMAnnotationList"].Value.ToString2();
                string tz_Sczy_code = dgvcell["TZ_Sczy_code"].Value.ToString2();
                int sclc_com = dgvcell["sclc_com"].Value.ToInt32();
                // openIs_Lc is 0 when the row belongs to the current review round and 1 otherwise.
                // For example, with _sclc_com 2, a row from round 2 gives 0 and a row from round 1
                // gives 1.
                int openIs_Lc = (sclc_com == _sclc_com) ? 0 : 1;
                // The project id and project category come from the control's fields, while the
                // drawing, round and discipline values come from the row. This grid passes
                // "Review", "edit" and "BZY".
                ChangeTabAndLoadWebBrowser(bimFaceFileId, fileName, _xmid, dtgcId, tzxxId, sclc_com, openIs_Lc, xmsczy_com,
                    scjlbID.ToInt32(), scr_sf, scyjbID.ToInt32(), _gclb_com, tz_Sczy_code, "CAD", "Review", "edit", "BZY",
                    uniqueName, bimAnntationCurrentState, bimAnntationList);
            }
        }

        /// <summary>
        /// dataGridViewX2的CellDoubleClick事件处理--其他专业
        /// </summary>
        private void dataGridViewX2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                return;
            }
            // The columns in this grid share the names of the first grid's columns plus this
            // suffix. Every cell lookup below appends it.
            string sjzy = "_QTZY";
            string tzFolder = string.Empty;
            string filePathName = string.Empty;
            DataGridViewCellCollection dgvcell = dataGridViewX2.Rows[e.RowIndex].Cells;
            string scyjbID = dgvcell["scyjbID" + sjzy].Value.ToString();
            string tzType = dgvcell["Tz_Type" + sjzy].Value.ToString();
            if (tzType == "PDF" || tzType == string.Empty)
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;
                DataTable dtTzxx = WebDAL.ReadTzxxByyjId(scyjbID).ResultObject;
                tzFolder = System.Windows.Forms.Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
                string tzFileName = Path.GetFileNameWithoutExtension(dtTzxx.Rows[0]["TzFileName"].ToString()) + "(" + dtTzxx.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dtTzxx.Rows[0]["TzFileName"].ToString());
                tzFolder += "\\" + dtTzxx.Rows[0]["TzFl"].ToString() + "\\" + dtTzxx.Rows[0]["Sczy"].ToString() + "\\" + dtTzxx.Rows[0]["Tzlb"].ToString();
                filePathName += tzFolder + "\\" + tzFileName;
                if (string.IsNullOrEmpty(dtTzxx.Rows[0]["TzxxID"].ToString()))
                {
                    tzIdAndSclc = string.Empty;
                }
                else
                {
                    tzIdAndSclc = dtTzxx.Rows[0]["TzxxID"].ToString() + "|" + dtTzxx.Rows[0]["sclc"].ToString();
                }
                tzUrl = tzFolder;
                tzName = tzFileName;
                if (File.Exists(filePathName))
                {
                    axAnyPDFActiveX1.OpenFile(1, filePathName, "", "");
                    FillAnnot(tzIdAndSclc.Split('|')[0].ToString2(), tzIdAndSclc.Split('|')[1].ToString2());
                    string uniqueName = dtTzxx.Rows[0]["UniqueName"].ToString2();
                    axAnyPDFActiveX1.GotoAnnot(uniqueName, "1");
                    panelFloat.Tag = scyjbID + "|" + uniqueName;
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

                string bimFaceFileId = dgvcell["BIMFaceFileId" + sjzy].Value.ToString2();
                string fileName = dgvcell["TzFileName" + sjzy].Value.ToString2();
                int dtgcId = dgvcell["dtgcID" + sjzy].Value.ToInt32();
                int tzxxId = dgvcell["TzxxID" + sjzy].Value.ToInt32();
                int xmsczy_com = dgvcell["xmsczy_com" + sjzy].Value.ToInt32();
                string scjlbID = dgvcell["scjlbID" + sjzy].Value.ToString2();
                string scr_sf = dgvcell["scr_sf" + sjzy].Value.ToString2();
                string uniqueName = dgvcell["UniqueName" + sjzy].Value.ToString2();
                string bimAnntationCurrentState = dgvcell["BIMAnnotationCurrentState" + sjzy].Value.ToString2();
                string bimAnntationList = dgvcell["BIMAnnotationList" + sjzy].Value.ToString2();
                string tz_Sczy_code = dgvcell["TZ_Sczy_code" + sjzy].Value.ToString2();
                int sclc_com = dgvcell["sclc_com" + sjzy].Value.ToInt32();
                int openIs_Lc = (sclc_com == _sclc_com) ? 0 : 1;
                // This handler matches the first grid's handler except for the column suffix and
                // the mode arguments "View", "view" and "QTZY".
                ChangeTabAndLoadWebBrowser(bimFaceFileId, fileName, _xmid, dtgcId, tzxxId, sclc_com, openIs_Lc, xmsczy_com,
                    scjlbID.ToInt32(), scr_sf, scyjbID.ToInt32(), _gclb_com, tz_Sczy_code, "CAD", "View", "view", "QTZY",
                    uniqueName, bimAnntationCurrentState, bimAnntationList);
            }
        }

        /// <summary>
        /// 填充右键菜单数据
        /// </summary>
        private void dataGridViewX1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a right-click on a data cell opens the menu. Clicks on headers (index -1) and
            // left clicks fall through.
            if (e.Button == MouseButtons.Right && e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                // The clicked cell is selected before the menu opens, so it is highlighted as the
                // target of the menu action.
                this.dataGridViewX1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;

                // Control.MousePosition is in screen coordinates, so the menu opens at the cursor.
                this.contextMenuStrip2.Show(Control.MousePosition.X, Control.MousePosition.Y);//弹出菜单
            }
        }


        /// <summary>
        /// 复制菜单添加点击事件
        /// </summary>
        private void ToolCopy_Click(object sender, System.EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so a null, DBNull or blank cell is copied
            // as a single space instead.
            object cellValue = dataGridViewX1.CurrentCell.Value;
            // A non-blank value is trimmed before copying, so "  A01  " goes to the clipboard as
            // "A01".
            string currentCellText = (cellValue == null || cellValue == DBNull.Value || string.IsNullOrWhiteSpace(cellValue.ToString())) ? " " : cellValue.ToString().Trim();
            Clipboard.SetText(currentCellText);
        }

        #endregion
        #region WjtzSc_BIMFACE_CAD_PDF该页面常用方法(未分类)
        /// <summary>
        /// 显示审查意见相关数据
        /// </summary>
        /// <param name="scyjbID">审查意见ID</param>
        public void ShowScyj(string scyjbID)
        {
            // Loads one opinion record. An empty result means no saved opinion for this id, and
            // the else branch fills in defaults for a new one.
            DataTable dt = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;
            if (dt.Rows.Count > 0)
            {
                // The record's discipline is compared as a string with _sczy_com. Only an opinion
                // from the reviewer's own discipline restores the nature radio buttons and the
                // flag checkbox.
                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com)// "本专业"
                {
                    foreach (Control ctl in panel1.Controls)
                    {
                        if (ctl is RadioButton)
                        {
                            // The radio button whose Tag equals the stored scyjfl_com is checked.
                            // Buttons that do not match are left unchanged here.
                            RadioButton rdobtn = ctl as RadioButton;
                            //意见性质
                            if (rdobtn.Tag.ToString2() == dt.Rows[0]["scyjfl_com"].ToString2())
                            {
                                rdobtn.Checked = true;
                            }
                        }
                    }
                    // qtaqfl_com is stored as an integer, and Convert.ToBoolean maps 0 to false
                    // and any other value to true. sfjryjs below is read the same way.
                    chk_sfAqyh.Checked = Convert.ToBoolean(dt.Rows[0]["qtaqfl_com"].ToInt32());
                    //管理规定，标准
                    txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }
                else//非"本专业"
                {
                    // For another discipline's opinion, all nature buttons and the flag are
                    // cleared, but the three regulation text fields are still filled from the
                    // record.
                    foreach (Control ctl in panel1.Controls)
                    {
                        if (ctl is RadioButton)
                        {
                            RadioButton rdobtn = ctl as RadioButton;
                            rdobtn.Checked = false;
                        }
                    }
                    chk_sfAqyh.Checked = false;
                    //管理规定，标准
                    txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                    txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                    txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                }
                //专业方
                if (dt.Rows[0]["xmsczy_com"].ToString() == Common.Xmsczy.消防.ToInt32().ToString()
                    || (Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["xmsczy_com"].ToString2()) == _sczy_com
                    || _gclb_com == Common.GclbType.LJ.ToString())//丽江项目 
                {
                    // The issue-category dropdown is cleared and disabled when any of three
                    // conditions holds. The record is of discipline Common.Xmsczy.消防. Or the code
                    // of 人防 followed by the record's discipline code equals _sczy_com. Or the
                    // project category is GclbType.LJ.
                    ddl_yjfl.Text = string.Empty;
                    ddl_yjfl.Enabled = false;
                }
                else
                {
                    // Otherwise the category list is reloaded for the current discipline, the
                    // record's nature and the user type, and the stored qtfl_com is selected.
                    DataTable dtNew = WebDAL.Retrieve_Yjmx(_sczy_com, dt.Rows[0]["scyjfl_com"].ToString2(), Global.gstrUserType).ResultObject;
                    ddl_yjfl.Enabled = true;
                    BindCombox(ddl_yjfl, dtNew, true); //绑定问题分类
                    ddl_yjfl.SelectedValue = dt.Rows[0]["qtfl_com"].ToString2();  //问题分类
                }
                //该保存按钮是否为可编辑状态
                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com
                    || (Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["xmsczy_com"].ToString2()) == _sczy_com
                    || dt.Rows[0]["xmsczy_com"].ToString() == Common.Xmsczy.消防.ToInt32().ToString()
                    || _gclb_com == Common.GclbType.LJ.ToString())//丽江项目
                {
                    // Save stays visible when the record is from the reviewer's own discipline or
                    // meets any of the three dropdown conditions. It is hidden in every other
                    // case.
                    btn_Save.Visible = true;
                }
                else
                {
                    btn_Save.Visible = false;
                }
                // This check runs after the radio buttons were set from the record. When the
                // record came from another discipline, every button was cleared, so the text
                // fields end up enabled.
                if (radioButton3.Checked) //如果是安全隐患的话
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
                // The include-in-report checkbox and the opinion text are restored for own and
                // other disciplines alike.
                chk_sfjryjs.Checked = Convert.ToBoolean(dt.Rows[0]["sfjryjs"].ToInt32());
                txt_Scyj.Text = dt.Rows[0]["scyj"].ToString2();
            }
            else
            {
                // These are the defaults for a new opinion: the flag is unchecked, the opinion is
                // added to the report, and radioButton3 is the nature.
                chk_sfAqyh.Checked = false;
                //加入意见书
                chk_sfjryjs.Checked = true;
                //性质
                radioButton3.Checked = true;
                // The category list for a new opinion is always loaded with the fixed nature code
                // "qzxtw", not with the value of a radio button.
                DataTable dtNew = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
                ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, dtNew, true); //绑定问题分类
                // Only the first character of _sczy_com is compared with the code of 人防, so any
                // discipline code starting with that digit disables the dropdown.
                if (_sczy_com.Substring(0, 1) == Common.Xmsczy.人防.ToInt32().ToString()
                    || _sczy_com == Common.Xmsczy.消防.ToInt32().ToString()
                    || _gclb_com == Common.GclbType.LJ.ToString())//丽江项目
                {
                    ddl_yjfl.Enabled = false;
                }
                //管理规定，标准
                if (radioButton3.Checked) //如果是安全隐患的话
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
                //审查意见
                txt_Scyj.Text = string.Empty;
                btn_Save.Visible = true;
            }
            // ShowSCYJForm runs at the end whether or not a saved record was found.
            ShowSCYJForm();
        }
        #endregion
    }
}
