/*
 * Drawing-review commands and event handlers for a user control that lists drawings in advTree1.
 * Each drawing node's Name holds "TzxxID|round". Mark, rectify and cancel commands check that the
 * selected node is a pdf, dwg or rvt drawing of the current round (_sclc_com) and of the
 * reviewer's specialty (_sczy_com). They then read the record with WebDAL.ReadTzxx, write
 * per-reviewer fields with WebDAL.UpdateTzxx and pass a Common.Tzscjd state to SetNodeImage.
 * Opinion handlers add, delete or pick opinions and reload the list with LoadYjxx. The PDF
 * annotation handler fills the floating opinion panel and stores "scyjbID|guid" in panelFloat.Tag.
 */
using AxAnyPDFActiveXLib;
using Bigdesk8;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using RENVONIX.SGTSC.BIMFACE;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM : UserControl
    {
        /// <summary>
        /// Records that the current reviewer has checked the selected drawing, then moves its node
        /// to the 已抽验 state. It applies the same three checks as SetTzzg and CancelTzzg: file type,
        /// round and specialty.
        /// </summary>
        public void SetCheck()
        {
            Node SelectNode = advTree1.SelectedNode;
            // The extension test ignores case, so "A.PDF" counts as a drawing, while folder nodes
            // and other file types stop here with a message.
            if (!(SelectNode.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) || SelectNode.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase)
             || SelectNode.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase)))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            // Drawings from another round are refused; a node whose Name is empty skips this test.
            // Example: Name "abc|2" while _sclc_com is 3 is rejected.
            if (!string.IsNullOrEmpty(SelectNode.Name) && !string.IsNullOrEmpty(SelectNode.Name.Split('|')[1]) && SelectNode.Name.Split('|')[1] != this._sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }
            // The part before the bar is the drawing id and the part after it is the round;
            // together they key both the read and the later update.
            string strTzxxId = SelectNode.Name.Split('|')[0];
            int sclc = Utilities.ToInt32(SelectNode.Name.Split('|')[1]);
            List<Bigdesk8.Data.IDataItem> dataTzxxW = new List<Bigdesk8.Data.IDataItem>();
            DataUtility.AddDataItem(dataTzxxW, "TzxxID", strTzxxId);
            DataUtility.AddDataItem(dataTzxxW, "sclc", sclc.ToString());
            // The filter goes out as JSON of a one-row table holding TzxxID and sclc, and the
            // first returned row is taken as the drawing record.
            DataTable dtTzxx = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataTzxxW))).ResultObject;
            // The drawing is refused only when all five conditions hold: the record's Sczy_code
            // differs from the reviewer's specialty, the 人防 value followed by that code also
            // differs, the reviewer is not 消防, the project category is not LJ, and the file is not
            // 技术审查文件. Example: with Sczy_code "2" and 人防 as digit d, a reviewer whose _sczy_com is
            // "d2" passes.
            if (Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != this._sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != this._sczy_com
                && this._sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) != "技术审查文件")
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }
            // The column names depend on the reviewer's role and end with _scrsf. A 人防 reviewer
            // writes mfsc_ fields, a 消防 reviewer writes xfsc_ fields, and anyone else writes
            // unprefixed fields. With _scrsf "1", a plain reviewer writes sfcy_1 and cysj_1.
            List<Bigdesk8.Data.IDataItem> dataTzxx = new List<Bigdesk8.Data.IDataItem>();
            if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) == this._sczy_com)
            {
                DataUtility.AddDataItem(dataTzxx, "mfsc_sfcy_" + this._scrsf, "1");
                DataUtility.AddDataItem(dataTzxx, "mfsc_cysj_" + this._scrsf, DateTime.Now.ToString());
            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == this._sczy_com)
            {
                DataUtility.AddDataItem(dataTzxx, "xfsc_sfcy_" + this._scrsf, "1");
                DataUtility.AddDataItem(dataTzxx, "xfsc_cysj_" + this._scrsf, DateTime.Now.ToString());
            }
            else
            {
                DataUtility.AddDataItem(dataTzxx, "sfcy_" + this._scrsf, "1");
                DataUtility.AddDataItem(dataTzxx, "cysj_" + this._scrsf, DateTime.Now.ToString());
            }
            // A 技术审查文件 is shared by all specialties, so the per-reviewer fields are dropped and
            // the common sfcy/cysj pair plus the _0 pair are written in their place.
            if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                dataTzxx.Clear();
                DataUtility.AddDataItem(dataTzxx, "sfcy", "1");
                DataUtility.AddDataItem(dataTzxx, "cysj", DateTime.Now.ToString());
                DataUtility.AddDataItem(dataTzxx, "sfcy_0", "1");
                DataUtility.AddDataItem(dataTzxx, "cysj_0", DateTime.Now.ToString());
            }
            // Double quotes in the JSON are swapped for single quotes before it is handed to
            // UpdateTzxx; the node is touched only if the update reports success.
            if (WebDAL.UpdateTzxx(strTzxxId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(dataTzxx)).Replace("\"", "'")).ResultCode)
            { 
                // A node whose image Tag is "1" keeps its current image, and a node with an empty
                // Name is left alone.
                if (Utilities.ToString2(SelectNode.Image.Tag) != "1" && !string.IsNullOrEmpty(SelectNode.Name))
                {
                    SetNodeImage(SelectNode.Name, (int)Common.Tzscjd.已抽验);
                }
            }
        }

        /// <summary>
        /// Opens frmYjtx modally with the project, round, specialty and reviewer context, and
        /// reloads the opinion list only when the dialog returns OK.
        /// </summary>
        private void btnAddYj_Click(object sender, EventArgs e)
        {
            frmYjtx frm = new frmYjtx(_dtgcId, _gclb_com, _sclc_com, _sczy_com, _scjlbID, _scrsf);
            frm.StartPosition = FormStartPosition.CenterScreen;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                LoadYjxx();
            }
        }

        /// <summary>
        /// Clears tzIdAndSclc and sets panelFloat.Tag to "|", an empty opinion id and an empty
        /// annotation guid in the "scyjbID|guid" layout, before showing the panel with "-1".
        /// </summary>
        private void btnAddscyj_Click(object sender, EventArgs e)
        {
            tzIdAndSclc = string.Empty;
            panelFloat.Tag = "|";
            ShowScyj("-1");
        }

        /// <summary>
        /// Deletes the opinion in the grid's current row; the first cell holds its scyjbID.
        /// </summary>
        private void btnDelYj_Click(object sender, EventArgs e)
        {
            if (this.dataGridViewX1.CurrentRow == null)
            {
                return;
            }
            string scyjbh = Utilities.ToString2(this.dataGridViewX1.CurrentRow.Cells[0].Value);
            if (string.IsNullOrEmpty(scyjbh))
            {
                return;
            }
            // An opinion with a UniqueName is tied to a drawing annotation, so it is refused here
            // and must be removed on the drawing itself.
            string msg = Utilities.ToString2(WebDAL.ReadScyjbBYScyjbID(scyjbh).ResultObject.Rows[0]["UniqueName"]);
            if (!string.IsNullOrEmpty(msg))
            {
                MessageBoxEx.Show("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
                return;
            }
            List<Bigdesk8.Data.IDataItem> dataTzxxW = new List<Bigdesk8.Data.IDataItem>();
            DataUtility.AddDataItem(dataTzxxW, "scyjbID", scyjbh);
            if (string.IsNullOrEmpty(scyjbh))
            {
                return;
            }
            // On success the list is reloaded; on failure the service message is appended to the
            // notice.
            SimpleResult result = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(dataTzxxW)));
            if (result.ResultCode)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("删除成功");
                LoadYjxx();
            }
            else
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("删除失败" + result.ResultMessage);
            }
        }

        private void btnSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }

        private void ToolSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }

        /// <summary>
        /// Opens the selected drawing's local copy in a separate SplitScreen_Azt window. The path
        /// starts at StartupPath\WjTzFolder\&lt;_xmid&gt;\&lt;_dtgcId&gt; and goes down through the
        /// node's ancestors.
        /// </summary>
        public void SetSplitScreen()
        {
            string WjTzPath = Application.StartupPath + @"\WjTzFolder" + @"\" + this._xmid + @"\" + this._dtgcId;
            Node nd = new Node();
            nd = advTree1.SelectedNode;
            try
            {
                // The node's level tells how deep the drawing sits in the tree: 1 means the path
                // comes from three ancestors, otherwise from four. A missing ancestor throws and
                // lands in the catch below.
                if (((NodeTagObject)nd.Tag).NodeLevel == 1)
                {
                    WjTzPath += @"\" + nd.Parent.Parent.Parent.Text + @"\" + nd.Parent.Parent.Text + @"\" + nd.Parent.Name;
                }
                else
                {
                    WjTzPath += @"\" + nd.Parent.Parent.Parent.Parent.Text + @"\" + nd.Parent.Parent.Parent.Text + @"\" + nd.Parent.Parent.Name;
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show("请选择对应打开的图纸设置分屏！");
                return;
            }
            // The local file name carries the round in brackets before the extension; for example,
            // node Text "A.pdf" with Name "x|2" gives "A(2).pdf".
            string tzmc = Path.GetFileNameWithoutExtension(nd.Text) + "(" + Utilities.ToString2(nd.Name.Split('|')[1]) + ")" + Path.GetExtension(nd.Text);
            string showFilePath = WjTzPath + @"\" + tzmc;
            // Show rather than ShowDialog, so the split-screen window stays open next to the
            // control.
            SplitScreen_Azt quanping = new SplitScreen_Azt(showFilePath);
            quanping.Show();
        }

        private void ToolZg_Click(object sender, EventArgs e)
        {
            SetTzzg();
        }

        /// <summary>
        /// Marks the selected drawing as rectified (Sfzg = "1") for the current reviewer and moves
        /// the node to 已审查. The checks and the role prefixes work as in SetCheck, but no timestamp
        /// is written.
        /// </summary>
        public void SetTzzg()
        {
            Node SelectNode = advTree1.SelectedNode;
            if (!(SelectNode.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) || SelectNode.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase)
             || SelectNode.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase)))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            if (!string.IsNullOrEmpty(SelectNode.Name) && !string.IsNullOrEmpty(SelectNode.Name.Split('|')[1]) && SelectNode.Name.Split('|')[1] != this._sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }
            string strTzxxId = SelectNode.Name.Split('|')[0];
            int sclc = Utilities.ToInt32(SelectNode.Name.Split('|')[1]);
            List<Bigdesk8.Data.IDataItem> dataTzxxW = new List<Bigdesk8.Data.IDataItem>();
            DataUtility.AddDataItem(dataTzxxW, "TzxxID", strTzxxId);
            DataUtility.AddDataItem(dataTzxxW, "sclc", sclc.ToString());
            DataTable dtTzxx = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataTzxxW))).ResultObject;
            if (Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != this._sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != this._sczy_com
                && this._sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) != "技术审查文件")
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }

            List<Bigdesk8.Data.IDataItem> dataTzxx = new List<Bigdesk8.Data.IDataItem>();
            if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) == this._sczy_com)
            {
                DataUtility.AddDataItem(dataTzxx, "mfsc_Sfzg_" + this._scrsf, "1");
            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == this._sczy_com)
            {
                DataUtility.AddDataItem(dataTzxx, "xfsc_Sfzg_" + this._scrsf, "1");
            }
            else
            {
                DataUtility.AddDataItem(dataTzxx, "Sfzg_" + this._scrsf, "1");
            }
            // For a 技术审查文件 the shared Sfzg and Sfzg_0 fields replace the per-reviewer one.
            if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                dataTzxx.Clear();
                DataUtility.AddDataItem(dataTzxx, "Sfzg", "1");
                DataUtility.AddDataItem(dataTzxx, "Sfzg_0", "1");
            }
            if (WebDAL.UpdateTzxx(strTzxxId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(dataTzxx)).Replace("\"", "'")).ResultCode)
            {
                // Unlike SetCheck, the image is replaced whatever the node's current image Tag is.
                if (!string.IsNullOrEmpty(SelectNode.Name))
                {
                    SetNodeImage(SelectNode.Name, (int)Common.Tzscjd.已审查);
                }
            }
        }

        private void ToolQxZg_Click(object sender, EventArgs e)
        {
            CancelTzzg();
        }

        /// <summary>
        /// Reverses SetTzzg for the current reviewer by setting Sfzg back to "0" and blanking that
        /// reviewer's AnnotXML. It then deletes the reviewer's opinions for the drawing. This is
        /// the only command of the three that also stops on a null selection.
        /// </summary>
        public void CancelTzzg()
        {
            Node SelectNode = advTree1.SelectedNode;
            if (SelectNode == null || !(SelectNode.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) || SelectNode.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase)
             || SelectNode.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase)))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            if (!string.IsNullOrEmpty(SelectNode.Name) && !string.IsNullOrEmpty(SelectNode.Name.Split('|')[1]) && SelectNode.Name.Split('|')[1] != this._sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }
            string strTzxxId = SelectNode.Name.Split('|')[0];
            int sclc = Utilities.ToInt32(SelectNode.Name.Split('|')[1]);
            List<Bigdesk8.Data.IDataItem> dataTzxxW = new List<Bigdesk8.Data.IDataItem>();
            DataUtility.AddDataItem(dataTzxxW, "TzxxID", strTzxxId);
            DataUtility.AddDataItem(dataTzxxW, "sclc", sclc.ToString());
            DataTable dtTzxx = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataTzxxW))).ResultObject;
            if (Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != this._sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != this._sczy_com
                && this._sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) != "技术审查文件")
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }

            // A shared technical review file cannot be un-rectified; this check sits after the
            // specialty test, so the specialty message takes precedence.
            if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                return;
            }

            // The role prefixes follow SetCheck: mfsc_ for 人防, xfsc_ for 消防, none otherwise, each
            // ending with _scrsf.
            List<Bigdesk8.Data.IDataItem> dataTzxx = new List<Bigdesk8.Data.IDataItem>();
            if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) == this._sczy_com)
            {
                DataUtility.AddDataItem(dataTzxx, "mfsc_Sfzg_" + this._scrsf, "0");
                DataUtility.AddDataItem(dataTzxx, "mfsc_AnnotXML_" + this._scrsf, string.Empty);
            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == this._sczy_com)
            {
                DataUtility.AddDataItem(dataTzxx, "xfsc_Sfzg_" + this._scrsf, "0");
                DataUtility.AddDataItem(dataTzxx, "xfsc_AnnotXML_" + this._scrsf, string.Empty);
            }
            else
            {
                DataUtility.AddDataItem(dataTzxx, "Sfzg_" + this._scrsf, "0");
                DataUtility.AddDataItem(dataTzxx, "AnnotXML_" + this._scrsf, string.Empty);
            }
            if (WebDAL.UpdateTzxx(strTzxxId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(dataTzxx)).Replace("\"", "'")).ResultCode)
            {
                if (!string.IsNullOrEmpty(SelectNode.Name))
                {
                    // State 0 is passed to SetNodeImage, in place of the 已审查 value SetTzzg used.
                    SetNodeImage(SelectNode.Name, 0);
                }
            }
            // The delete runs whether or not the update succeeded. Its filter is TzxxID, the round
            // number under the key scyjbh, and the reviewer's scr_sf; the list is reloaded only if
            // the delete succeeds.
            List<Bigdesk8.Data.IDataItem> dataScyj = new List<Bigdesk8.Data.IDataItem>();
            DataUtility.AddDataItem(dataScyj, "TzxxID", strTzxxId);
            DataUtility.AddDataItem(dataScyj, "scyjbh", sclc.ToString());
            DataUtility.AddDataItem(dataScyj, "scr_sf", this._scrsf);
            SimpleResult result = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(dataScyj)));
            if (result.ResultCode)
            {
                LoadYjxx();
            }
        }
        #region 加载业主图纸
        public void Pro(int copy)
        {
        }
        #endregion
        /// <summary>
        /// Looks up the value for the reviewer's specialty code and opens CommonScyj_Select
        /// modally. GetOpinions is subscribed before ShowDialog so that opinions sent while the
        /// dialog is open reach this control.
        /// </summary>
        private void btn_openScyj_Click(object sender, EventArgs e)
        {
            string dtItem = WebDAL.GetMajorValueByCode(this._sczy_com).ResultObject;
            CommonScyj_Select commonform = new CommonScyj_Select(_gclb_com, dtItem, "");
            commonform.SendOpinionsEvent += new CommonScyj_Select.SendOpinions(GetOpinions);
            commonform.ShowDialog();
        }
        #region 保存项目信息
        /// <summary>
        /// Saves the form values first as project data, then as single-building data. The second
        /// save runs only after the first succeeds, so a single-building failure leaves the project
        /// update in place.
        /// </summary>
        private void btnSaveXmxx_Click(object sender, EventArgs e)
        {
            List<Bigdesk8.Data.IDataItem> dataItems = GetControlValue();
            if (WebDAL.UpdateXmxx(this._xmid, DataUtility.ToJson(DataUtility.ToDataTable(dataItems))).ResultCode)
            {
                // jnmb is removed before the single-building update, so that item goes only to
                // UpdateXmxx.
                dataItems.Remove(Bigdesk8.Data.DataUtility.GetDataItem(dataItems, "jnmb"));
                if (WebDAL.UpdateDtgcxx(this._dtgcId, DataUtility.ToJson(DataUtility.ToDataTable(dataItems))).ResultCode)
                {
                    MessageBoxEx.Show("信息更新成功！");
                }
                else
                {
                    MessageBoxEx.Show("单体信息更新失败！");
                }
            }
            else
            {
                MessageBoxEx.Show("项目信息更新失败！");
            }
        }
        #endregion



        /// <summary>
        /// Runs when an annotation is selected in the PDF viewer and loads the opinion tied to its
        /// guid into the floating panel; an empty guid only shows a message.
        /// </summary>
        private void axAnyPDFActiveX1_Event_SelectAnnot(object sender, _DAnyPDFActiveXEvents_Event_SelectAnnotEvent e)
        {
            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您批注的意见框，请重新批注！");
            }
            else
            {
                ShowSCYJForm();
                // The first lookup is by reviewer and guid; if it finds nothing, a second lookup
                // passes the guid, the reviewer and the specialty in that order.
                DataTable dtscyjb = WebDAL.ReadScyjbBYUniqueName(this._scrsf, e.guid).ResultObject;
                if (!(dtscyjb.Rows.Count > 0))
                {
                    dtscyjb = WebDAL.ReadScyjbBYUniqueName(e.guid, this._scrsf, this._sczy_com).ResultObject;
                }
                if (dtscyjb.Rows.Count > 0)
                {
                    // The panel Tag records the stored opinion id and the guid as "scyjbID|guid"
                    // for later use.
                    panelFloat.Tag = Utilities.ToString2(dtscyjb.Rows[0]["scyjbID"]) + "|" + e.guid;
                    // Checks each radio button in panel1 whose Tag equals the stored scyjfl_com;
                    // this sets radioButton3 before it is tested below.
                    for (int i = 0; i < this.panel1.Controls.Count; i++)
                    {
                        if (panel1.Controls[i] is RadioButton)
                        {
                            RadioButton btn = panel1.Controls[i] as RadioButton;
                            if (Utilities.ToString2(btn.Tag) == Utilities.ToString2(dtscyjb.Rows[0]["scyjfl_com"]))
                            {
                                btn.Checked = true;
                            }
                        }
                    }
                    // The stored flag is read as an integer, so any nonzero value checks the box
                    // and 0 clears it.
                    chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(dtscyjb.Rows[0]["qtaqfl_com"]));

                    // The category list depends on the opinion's own specialty and category plus
                    // the user type; it is bound first, and then the stored qtfl text is applied.
                    DataTable dataQfwtfl = WebDAL.Retrieve_Yjmx(Utilities.ToString2(dtscyjb.Rows[0]["xmsczy_com"]), Utilities.ToString2(dtscyjb.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
                    BindCombox(ddl_yjfl, dataQfwtfl, true);
                    ddl_yjfl.Text = Utilities.ToString2(dtscyjb.Rows[0]["qtfl"]);
                    txt_gfbh.Text = Utilities.ToString2(dtscyjb.Rows[0]["gfbh"]);
                    txt_gfmc.Text = Utilities.ToString2(dtscyjb.Rows[0]["gfmc"]);
                    txt_wftwh.Text = Utilities.ToString2(dtscyjb.Rows[0]["wftwh"]);

                    // An opinion of the reviewer's own specialty is fully editable. The code, name
                    // and document-number boxes are disabled when radioButton3 is selected.
                    if (Utilities.ToString2(dtscyjb.Rows[0]["xmsczy_com"]) == this._sczy_com)
                    {
                        ddl_yjfl.Enabled = true;
                        btn_Save.Visible = true;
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
                    }
                    else
                    {
                        // A 人防 reviewer of the matching specialty, a 消防 reviewer or an LJ project
                        // can still save another specialty's opinion but cannot edit its category
                        // or code fields. Any other reviewer gets no save button.
                        if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtscyjb.Rows[0]["xmsczy_com"]) == this._sczy_com
                        || this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                        {
                            btn_Save.Visible = true;
                            ddl_yjfl.Enabled = false;
                            txt_gfbh.Enabled = false;
                            txt_gfmc.Enabled = false;
                            txt_wftwh.Enabled = false;
                        }
                        else
                        {
                            btn_Save.Visible = false;
                        }
                    }
                    chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(dtscyjb.Rows[0]["sfjryjs"]));
                    txt_Scyj.Text = Utilities.ToString2(dtscyjb.Rows[0]["scyj"]);
                }
                else
                {
                    // No stored opinion matches this guid, so the panel is reset for a new one
                    // with an empty id. The defaults are: sfAqyh off, sfjryjs on, radioButton3
                    // selected, the "qtwt" category list and empty text.
                    panelFloat.Tag = "|" + e.guid;
                    chk_sfAqyh.Checked = false;
                    chk_sfjryjs.Checked = true;
                    radioButton3.Checked = true;
                    DataTable dataQfwtfl = WebDAL.Retrieve_Yjmx(this._sczy_com, "qtwt", Global.gstrUserType).ResultObject;
                    ddl_yjfl.Enabled = true;
                    BindCombox(ddl_yjfl, dataQfwtfl, true);
                    // The category box is locked when _sczy_com starts with the 人防 digit, when the
                    // reviewer is 消防, or when the project is LJ.
                    if (this._sczy_com.Substring(0, 1).ToString() == Utilities.ToInt32(Common.Xmsczy.人防).ToString()
                            || this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                    {
                        ddl_yjfl.Enabled = false;
                    }
                    txt_gfbh.Enabled = false;
                    txt_gfmc.Enabled = false;
                    txt_wftwh.Enabled = false;
                    txt_Scyj.Text = string.Empty;
                    btn_Save.Visible = true;
                }
            }
        }

        private void cb_show_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Double-clicking the floating panel hides the opinion form.
        /// </summary>
        private void panelFloat_DoubleClick(object sender, EventArgs e)
        {
            HideSCYJForm();
        }
    }
}
