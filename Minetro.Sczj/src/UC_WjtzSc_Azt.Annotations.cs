/*
 * Drives the review screen around an embedded PDF viewer. It compares a drawing with the previous
 * round's copy, saves project and unit fields through WebDAL, and turns the viewer's annotation
 * events into stored review opinions. GetTzIdAndSclc refreshes tzIdAndSclc, an "id|round" string,
 * from the viewer's current document id, and the select, add and delete handlers call it before
 * reading the string. Selecting an annotation fills panelFloat and stores "scyjbID|guid" in its
 * Tag. btn_Save_Click reads that Tag back to update or create the opinion row and to write
 * annotation XML to the drawing record. Deleting an annotation removes the row and rewrites the
 * same XML and status columns.
 */
namespace Minetro.Sczj
{
    using AxAnyPDFActiveXLib;
    using AxSoldeTia;
    using Bigdesk8;
    using Bigdesk8.Data;
    using DevComponents.AdvTree;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;

    public partial class UC_WjtzSc_Azt : UserControl
    {
        /// <summary>
        /// Current round number. The handlers compare it with the second '|' field of tzIdAndSclc
        /// to allow edits only on this round, and btn_Save_Click saves it as scyjbh.
        /// </summary>
        private int _sclc_com;
        /// <summary>
        /// Builds a folder under StartupPath\WjTzFolder\_xmid\_dtgcId from the selected tree node's
        /// ancestors. It treats the selected node as one file and its parent node as the other,
        /// then asks axAztDiffPDF1 to diff them. Any exception, such as a null selection, a missing
        /// ancestor or a Tag or Name without '|', lands in the catch and shows a message instead.
        /// </summary>
        public void Comparison()
        {
            try
            {
                string path = Application.StartupPath + @"\WjTzFolder\" + this._xmid + @"\" + this._dtgcId;
                Node selectedNode = new Node();
                selectedNode = this.advTree1.SelectedNode;
                // The second '|' field of the node's Tag picks the tree depth. With "1" the folder
                // comes from three levels up; otherwise every ancestor reference is shifted one
                // level higher.
                if (Utilities.ToString2(Utilities.ToString2(selectedNode.Tag).Split(new char[] { '|' })[1]) == "1")
                {
                    path = path + @"\" + selectedNode.Parent.Parent.Parent.Text + @"\" + selectedNode.Parent.Parent.Text + @"\" + selectedNode.Parent.Name;
                }
                else
                {
                    path = path + @"\" + selectedNode.Parent.Parent.Parent.Parent.Text + @"\" + selectedNode.Parent.Parent.Parent.Text + @"\" + selectedNode.Parent.Parent.Name;
                }
                // The file name is the node Text with the Name's second '|' field inserted before
                // the extension. For example, Text "plan.pdf" with Name "12|2" becomes
                // "plan(2).pdf". The parent node's name is built the same way on the next line.
                string str2 = Path.GetFileNameWithoutExtension(selectedNode.Text) + "(" + Utilities.ToString2(selectedNode.Name.Split(new char[] { '|' })[1]) + ")" + Path.GetExtension(selectedNode.Text);
                string str3 = Path.GetFileNameWithoutExtension(selectedNode.Parent.Text) + "(" + Utilities.ToString2(selectedNode.Parent.Name.Split(new char[] { '|' })[1]) + ")" + Path.GetExtension(selectedNode.Parent.Text);
                string str4 = path + @"\" + str2;
                string str5 = path + @"\" + str3;
                // The diff runs only if both files are already on disk; otherwise the user is
                // asked to pick a drawing that exists in both rounds.
                if (File.Exists(str4) && File.Exists(str5))
                {
                    this.axAztDiffPDF1.Visible = true;
                    // The parent node's file is passed first and the selected node's file second.
                    this.axAztDiffPDF1.DiffPdf(str5, str4);
                    // Blocks the UI thread for three seconds after the diff call returns.
                    Thread.Sleep(3000);
                }
                else
                {
                    MessageBox.Show("请选择本轮和上一轮都存在的图纸！");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("请打开本轮图纸且上一轮是存在的图纸对比！");
            }
        }
        public void Pro(int copy)
        {
        }

        /// <summary>
        /// Looks up the major's value for _sczy_com and opens the opinion picker modally.
        /// GetOpinions is attached before ShowDialog, so any SendOpinionsEvent raised while the
        /// dialog is open reaches this control.
        /// </summary>
        private void btn_openScyj_Click(object sender, EventArgs e)
        {
            string value = this.WebDAL.GetMajorValueByCode(this._sczy_com).ResultObject;
            CommonScyj_Select dialog = new CommonScyj_Select(this._gclb_com, value, "");
            dialog.SendOpinionsEvent += new CommonScyj_Select.SendOpinions(this.GetOpinions);
            dialog.ShowDialog();
        }
        /// <summary>
        /// Serialises the form's control values to JSON and saves them to the project record. Only
        /// if that succeeds are the same values, minus jnmb, saved to the unit record. Each failure
        /// shows its own message and stops there.
        /// </summary>
        private void btnSaveXmxx_Click(object sender, EventArgs e)
        {
            List<IDataItem> controlValue = this.GetControlValue();
            string jsonData = DataUtility.ToJson(DataUtility.ToDataTable(controlValue));
            if (this.WebDAL.UpdateXmxx(this._xmid, jsonData).ResultCode)
            {
                // jnmb is written to the project record but left out of the unit record.
                controlValue.Remove(DataUtility.GetDataItem(controlValue, "jnmb"));
                string str2 = DataUtility.ToJson(DataUtility.ToDataTable(controlValue));
                if (this.WebDAL.UpdateDtgcxx(this._dtgcId, str2).ResultCode)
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
        /// <summary>
        /// Runs when the user picks an annotation. It places panelFloat at the position carried in
        /// e.extend and fills it from the stored opinion row for e.guid. It then enables or locks
        /// the fields by comparing the opinion's speciality with this reviewer's _sczy_com. If no
        /// row exists, it prepares an empty form for a new opinion.
        /// </summary>
        private void axAnyPDFActiveX1_Event_SelectAnnot(object sender, _DAnyPDFActiveXEvents_Event_SelectAnnotEvent e)
        {
            this.GetTzIdAndSclc();
            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您批注的意见框，请重新批注！");
            }
            else
            {
                // activeAnnotGuid is read later by btn_Save_Click to fetch this annotation's XML
                // from the viewer.
                this.activeAnnotGuid = e.guid;
                // extend carries two integers separated by a space or '|'. For example, "120 340"
                // becomes "120|340", giving Left 120 and Top 340.
                string str = e.extend.Replace(" ", "|");
                int num = Utilities.ToInt32(str.Split(new char[] { '|' })[0]);
                int num2 = Utilities.ToInt32(str.Split(new char[] { '|' })[1]);
                this.panelFloat.Left = num;
                this.panelFloat.Top = num2;
                this.panelFloat.Show();
                // The first lookup uses (_scrsf, guid). If it finds nothing, a second overload is
                // tried with guid, _scrsf and _sczy_com.
                DataTable table = this.WebDAL.ReadScyjbBYUniqueName(this._scrsf, e.guid).ResultObject;
                if (!(table.Rows.Count > 0))
                {
                    table = this.WebDAL.ReadScyjbBYUniqueName(e.guid, this._scrsf, this._sczy_com).ResultObject;
                }
                if (table.Rows.Count > 0)
                {
                    // The Tag is later split by btn_Save_Click. A non-empty first field there
                    // means an update of that scyjbID, and the second field is the annotation
                    // guid.
                    this.panelFloat.Tag = Utilities.ToString2(table.Rows[0]["scyjbID"]) + "|" + e.guid;
                    // Checks the radio button in panel1 whose Tag equals the stored scyjfl_com.
                    // radioButton3's state, read a few lines below, comes from this loop.
                    foreach (Control control in this.panel1.Controls)
                    {
                        if (control is RadioButton)
                        {
                            RadioButton button = control as RadioButton;
                            if (Utilities.ToString2(button.Tag) == Utilities.ToString2(table.Rows[0]["scyjfl_com"]))
                            {
                                button.Checked = true;
                            }
                        }
                    }
                    // The stored 0/1 integer becomes a bool; any non-zero value checks the box.
                    this.chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(table.Rows[0]["qtaqfl_com"]));
                    // The detail list is loaded for the stored speciality and category before the
                    // combo text is set, so the stored qtfl text is shown against that list.
                    DataTable table2 = this.WebDAL.Retrieve_Yjmx(Utilities.ToString2(table.Rows[0]["xmsczy_com"]), Utilities.ToString2(table.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
                    this.BindCombox(this.ddl_yjfl, table2, true);
                    this.ddl_yjfl.Text = Utilities.ToString2(table.Rows[0]["qtfl"]);
                    this.txt_gfbh.Text = Utilities.ToString2(table.Rows[0]["gfbh"]);
                    this.txt_gfmc.Text = Utilities.ToString2(table.Rows[0]["gfmc"]);
                    this.txt_wftwh.Text = Utilities.ToString2(table.Rows[0]["wftwh"]);
                    // The opinion belongs to this reviewer's own speciality, so it is fully
                    // editable. The three code fields stay locked only when radioButton3 was
                    // checked from the stored category.
                    if (Utilities.ToString2(table.Rows[0]["xmsczy_com"]) == this._sczy_com)
                    {
                        this.ddl_yjfl.Enabled = true;
                        this.btn_Save.Visible = true;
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
                    }
                    else if (((Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(table.Rows[0]["xmsczy_com"])) == this._sczy_com) || ((this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString()) || (this._gclb_com == Common.GclbType.LJ.ToString())))
                    {
                        this.btn_Save.Visible = true;
                        this.ddl_yjfl.Enabled = false;
                        this.txt_gfbh.Enabled = false;
                        this.txt_gfmc.Enabled = false;
                        this.txt_wftwh.Enabled = false;
                    }
                    else
                    {
                        // Opinions from any other speciality are shown read-only, with no save
                        // button.
                        this.btn_Save.Visible = false;
                    }
                    this.chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(table.Rows[0]["sfjryjs"]));
                    this.txt_Scyj.Text = Utilities.ToString2(table.Rows[0]["scyj"]);
                }
                else
                {
                    // An empty first field makes btn_Save_Click create a new opinion row for this
                    // guid. The defaults are: not a 安全 flag, included, radioButton3 and an empty
                    // text.
                    this.panelFloat.Tag = "|" + e.guid;
                    this.chk_sfAqyh.Checked = false;
                    this.chk_sfjryjs.Checked = true;
                    this.radioButton3.Checked = true;
                    DataTable table3 = this.WebDAL.Retrieve_Yjmx(this._sczy_com, "qtwt", Global.gstrUserType).ResultObject;
                    this.ddl_yjfl.Enabled = true;
                    this.BindCombox(this.ddl_yjfl, table3, true);
                    // Only the first character of _sczy_com is compared with the Common.Xmsczy.人防
                    // code. For those reviewers, for 消防 reviewers and for LJ projects, the
                    // category stays fixed on the "qtwt" list.
                    if ((this._sczy_com.Substring(0, 1).ToString() == Utilities.ToInt32(Common.Xmsczy.人防).ToString()) || ((this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString()) || (this._gclb_com == Common.GclbType.LJ.ToString())))
                    {
                        this.ddl_yjfl.Enabled = false;
                    }
                    this.txt_gfbh.Enabled = false;
                    this.txt_gfmc.Enabled = false;
                    this.txt_wftwh.Enabled = false;
                    this.txt_Scyj.Text = string.Empty;
                    this.btn_Save.Visible = true;
                }
                // Keeps the panel above the viewer control, which would otherwise cover it.
                this.panelFloat.BringToFront();
            }
        }
        /// <summary>
        /// The panel shows an opinion for the previous document, so it is hidden when the viewer
        /// switches files.
        /// </summary>
        private void axAnyPDFActiveX1_Event_ChangeFile(object sender, _DAnyPDFActiveXEvents_Event_ChangeFileEvent e)
        {
            this.panelFloat.Hide();
        }
        /// <summary>
        /// Runs when the user deletes an annotation in the viewer. After the round, guid and
        /// speciality checks pass, it deletes the opinion row. It then rewrites the drawing's
        /// annotation XML and status columns from what the viewer still holds and refreshes the
        /// node image and the opinion list.
        /// </summary>
        private void axAnyPDFActiveX1_Event_DeleteAnnot(object sender, _DAnyPDFActiveXEvents_Event_DeleteAnnotEvent e)
        {
            this.GetTzIdAndSclc();
            // A round that is present but differs from _sclc_com blocks the delete. This includes
            // "-1", which GetTzIdAndSclc sets when the viewer has no document id.
            if (!string.IsNullOrEmpty(this.tzIdAndSclc) && (!string.IsNullOrEmpty(this.tzIdAndSclc.Split(new char[] { '|' })[1]) && (this.tzIdAndSclc.Split(new char[] { '|' })[1] != this._sclc_com.ToString())))
            {
                MessageBoxEx.Show("只能删除当前轮次的意见信息！");
            }
            else if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您当前要删除的批注框，请重新选择删除！");
            }
            else
            {
                List<IDataItem> list = new List<IDataItem>();
                DataUtility.AddDataItem(list, "TzxxID", Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]));
                DataUtility.AddDataItem(list, "sclc", Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[1]));
                DataTable resultObject = this.WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list))).ResultObject;
                // Expects ReadTzxx to return at least one row for this drawing and round. The
                // delete is refused only when all of these hold: the drawing's speciality differs
                // from the reviewer's both directly and with the 人防 prefix, the reviewer is not
                // 消防, the project is not LJ, and the drawing is not a 技术审查文件.
                bool flag = ((Utilities.ToString2(resultObject.Rows[0]["Sczy_code"]) != this._sczy_com) && ((Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(resultObject.Rows[0]["Sczy_code"])) != this._sczy_com)) && (((this._sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()) && (this._gclb_com != Common.GclbType.LJ.ToString())) && (Utilities.ToString2(resultObject.Rows[0]["CodeDesc"]) != "技术审查文件"));
                if (flag)
                {
                    MessageBoxEx.Show("当前图纸非本专业图纸,请删除本专业图纸相关意见！");
                }
                else
                {
                    // On a 技术审查文件, only the reviewer whose ScjlbID matches _scjlbID may delete. If
                    // no row is found for this reviewer and guid, the delete is refused as well.
                    // Either refusal calls FillAnnot with the drawing id and round, hides the
                    // panel and returns before anything is deleted.
                    if (Utilities.ToString2(resultObject.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        DataTable table = this.WebDAL.ReadScyjbBYUniqueName(this._scrsf, e.guid).ResultObject;
                        if (Utilities.HasData(table))
                        {
                            string str = table.Rows[0]["ScjlbID"].ToString();
                            if (this._scjlbID != str)
                            {
                                MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                                this.FillAnnot(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]), Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[1]));
                                this.panelFloat.Hide();
                                return;
                            }
                        }
                        else
                        {
                            MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                            this.FillAnnot(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]), Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[1]));
                            this.panelFloat.Hide();
                            return;
                        }
                    }
                    List<IDataItem> list2 = new List<IDataItem>();
                    DataUtility.AddDataItem(list2, "UniqueName", e.guid);
                    DataUtility.AddDataItem(list2, "scr_sf", this._scrsf);
                    // The row is deleted before the XML is rebuilt. Its result is checked later
                    // together with the drawing update.
                    SimpleResult result = this.WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list2)));
                    string str2 = string.Empty;
                    string str3 = string.Empty;
                    // Status starts as 整改 and switches to 通过 when the viewer reports no
                    // annotations left.
                    string textValue = Utilities.ToInt32(Common.Tzscjl.整改).ToString();
                    string allAnnotInfo = this.axAnyPDFActiveX1.GetAllAnnotInfo("");
                    if (string.IsNullOrEmpty(allAnnotInfo))
                    {
                        textValue = Utilities.ToInt32(Common.Tzscjl.通过).ToString();
                    }
                    // Column names depend on the reviewer. Codes starting with the 人防 code get the
                    // mfsc_ prefix, 消防 gets xfsc_, and all others get no prefix; each name ends in
                    // _scrsf. For example, _scrsf "2" on a plain speciality gives Sfzg_2 and
                    // AnnotXML_2. Here the 人防 test comes before the 消防 test.
                    if (this._sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        str2 = "mfsc_Sfzg_" + this._scrsf;
                        str3 = "mfsc_AnnotXML_" + this._scrsf;
                    }
                    else if (this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        str2 = "xfsc_Sfzg_" + this._scrsf;
                        str3 = "xfsc_AnnotXML_" + this._scrsf;
                    }
                    else
                    {
                        str2 = "Sfzg_" + this._scrsf;
                        str3 = "AnnotXML_" + this._scrsf;
                    }
                    // A 技术审查文件 overrides this with the shared unsuffixed columns and also fills
                    // the _0 copies below.
                    if (Utilities.ToString2(resultObject.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        str2 = "Sfzg";
                        str3 = "AnnotXML";
                    }
                    List<IDataItem> list3 = new List<IDataItem>();
                    DataUtility.AddDataItem(list3, str3, allAnnotInfo);
                    DataUtility.AddDataItem(list3, str2, textValue);
                    if (Utilities.ToString2(resultObject.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        DataUtility.AddDataItem(list3, "AnnotXML_0", allAnnotInfo);
                        DataUtility.AddDataItem(list3, "Sfzg_0", textValue);
                    }
                    if ((allAnnotInfo != string.Empty) || (textValue == Utilities.ToInt32(Common.Tzscjl.通过).ToString()))
                    {
                        SimpleResult result2 = this.WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]), Utilities.ToInt32(this.tzIdAndSclc.Split(new char[] { '|' })[1]), DataUtility.ToJson(DataUtility.ToDataTable(list3)));
                        // The drawing node's image goes back to 0 once this reviewer has no
                        // opinion rows left for the drawing and round.
                        if (this.WebDAL.ReadScyjbByTzId(this.tzIdAndSclc.Split(new char[] { '|' })[0].ToString(), this.tzIdAndSclc.Split(new char[] { '|' })[1].ToString(), this._scrsf).ResultObject.Rows.Count == 0)
                        {
                            this.SetNodeImage(this.tzIdAndSclc, 0);
                        }
                        // "删除成功" appears only if both the row delete and the drawing update
                        // succeeded; otherwise both result messages are joined into the failure
                        // text.
                        if (result.ResultCode && result2.ResultCode)
                        {
                            MessageBoxEx.Show("删除成功");
                        }
                        else
                        {
                            MessageBoxEx.Show("删除失败" + result.ResultMessage + result2.ResultMessage);
                        }
                        this.panelFloat.Hide();
                        this.LoadYjxx();
                    }
                }
            }
        }
        /// <summary>
        /// Stamps the newly opened viewer document with the current tzIdAndSclc, which is what
        /// GetCurrentDocID returns later. tzIdAndSclc therefore has to hold the right value before
        /// the viewer raises OpenFile. The path is recorded once, and any progress form is closed.
        /// </summary>
        private void axAnyPDFActiveX1_Event_OpenFile(object sender, _DAnyPDFActiveXEvents_Event_OpenFileEvent e)
        {
            this.axAnyPDFActiveX1.SetCurrentDocID(this.tzIdAndSclc);
            if (!this.list_opentzPath.Contains(this.tzPath))
            {
                this.list_opentzPath.Add(this.tzPath);
            }
            if (this.frmProcess != null)
            {
                this.frmProcess.Close();
            }
        }
        private void axAnyPDFActiveX1_Event_CloseFile(object sender, _DAnyPDFActiveXEvents_Event_CloseFileEvent e)
        {
            // Removes by the viewer's filePath. Entries were added as tzPath, so this only matches
            // when the two strings are identical.
            this.list_opentzPath.Remove(e.filePath);
        }
        /// <summary>
        /// Only warns when the annotation is added on a document whose round is not _sclc_com; the
        /// annotation itself is left in the viewer. A document id without '|' throws and is
        /// reported in the catch.
        /// </summary>
        private void axAnyPDFActiveX1_Event_AddAnnot(object sender, _DAnyPDFActiveXEvents_Event_AddAnnotEvent e)
        {
            try
            {
                int num;
                this.GetTzIdAndSclc();
                if ((num = Utilities.ToInt32(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[1]))) != this._sclc_com)
                {
                    MessageBoxEx.Show("请在当前轮次图纸上填写意见！");
                }
            }
            catch (Exception exception)
            {
                MessageBoxEx.Show("ID获取异常！" + exception);
            }
        }
        private void cb_show_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Matches the selected item's text. Any item other than the four listed turns both the
            // toolbar and the tabs on.
            if (Utilities.ToString2(this.cb_show.SelectedItem) == "隐藏工具条")
            {
                this.axAnyPDFActiveX1.SetDocToolbarShow(0);
            }
            else if (Utilities.ToString2(this.cb_show.SelectedItem) == "显示工具条")
            {
                this.axAnyPDFActiveX1.SetDocToolbarShow(1);
            }
            else if (Utilities.ToString2(this.cb_show.SelectedItem) == "隐藏图纸标签")
            {
                this.axAnyPDFActiveX1.SetTabShow(0);
            }
            else if (Utilities.ToString2(this.cb_show.SelectedItem) == "显示图纸标签")
            {
                this.axAnyPDFActiveX1.SetTabShow(1);
            }
            else
            {
                this.axAnyPDFActiveX1.SetDocToolbarShow(1);
                this.axAnyPDFActiveX1.SetTabShow(1);
            }
        }
        /// <summary>
        /// Double-clicking closes the panel without saving.
        /// </summary>
        private void panelFloat_DoubleClick(object sender, EventArgs e)
        {
            this.panelFloat.Hide();
        }
        /// <summary>
        /// Saves the opinion shown in panelFloat. The steps are: check round, speciality and
        /// reviewer rights; write the annotation XML to the drawing record; then update the opinion
        /// row named in the Tag, or create a new one when the Tag has no id. The drawing write
        /// failing stops the opinion write.
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.tzIdAndSclc) && (!string.IsNullOrEmpty(this.tzIdAndSclc.Split(new char[] { '|' })[1]) && (this.tzIdAndSclc.Split(new char[] { '|' })[1] != this._sclc_com.ToString())))
            {
                MessageBoxEx.Show("只能更新当前轮次的意见信息！");
            }
            else
            {
                DataTable table = new DataTable();
                // With no document id the drawing lookup is skipped, so table stays empty and the
                // speciality and 技术审查文件 checks do not apply.
                if (!string.IsNullOrEmpty(this.tzIdAndSclc))
                {
                    List<IDataItem> list = new List<IDataItem>();
                    DataUtility.AddDataItem(list, "TzxxID", Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]));
                    DataUtility.AddDataItem(list, "sclc", Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[1]));
                    table = this.WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list))).ResultObject;
                    // Same refusal rule as in the delete handler; it expects at least one row from
                    // ReadTzxx.
                    bool flag = ((Utilities.ToString2(table.Rows[0]["Sczy_code"]) != this._sczy_com) && ((Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(table.Rows[0]["Sczy_code"])) != this._sczy_com)) && (((this._sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()) && (this._gclb_com != Common.GclbType.LJ.ToString())) && (Utilities.ToString2(table.Rows[0]["CodeDesc"]) != "技术审查文件"));
                    if (flag)
                    {
                        MessageBoxEx.Show("请修改本专业的图纸上的意见！");
                        this.panelFloat.Hide();
                        return;
                    }
                }
                // On a 技术审查文件, an existing opinion may only be changed by the reviewer whose
                // ScjlbID matches _scjlbID. A new opinion, with an empty Tag id, skips this check.
                if (Utilities.HasData(table) && (Utilities.ToString2(table.Rows[0]["CodeDesc"]) == "技术审查文件"))
                {
                    string id = string.Empty;
                    id = Utilities.ToString2(this.panelFloat.Tag).Split(new char[] { '|' })[0];
                    if (!string.IsNullOrEmpty(id))
                    {
                        DataTable table2 = this.WebDAL.ReadScyjbBYScyjbID(id).ResultObject;
                        if (Utilities.HasData(table2))
                        {
                            string str2 = table2.Rows[0]["ScjlbID"].ToString();
                            if (this._scjlbID != str2)
                            {
                                MessageBoxEx.Show("技术审查文件不允许修改其他审查人意见！");
                                this.panelFloat.Hide();
                                return;
                            }
                        }
                    }
                }
                // Blank or whitespace-only opinions are rejected before anything is written.
                if (string.IsNullOrEmpty(this.txt_Scyj.Text.Trim()))
                {
                    MessageBoxEx.Show("审查意见不能为空，请填写！");
                }
                else
                {
                    List<IDataItem> list2 = new List<IDataItem>();
                    string str3 = string.Empty;
                    // Takes the Tag of the checked radio button in panel1; if several were
                    // checked, the last one in control order would win.
                    foreach (Control control in this.panel1.Controls)
                    {
                        if ((control is RadioButton) && (control as RadioButton).Checked)
                        {
                            str3 = (control as RadioButton).Tag.ToString();
                        }
                    }
                    DataUtility.AddDataItem(list2, "dtgcID", this._dtgcId);
                    if (!string.IsNullOrEmpty(this.tzIdAndSclc))
                    {
                        DataUtility.AddDataItem(list2, "TzxxID", this.tzIdAndSclc.Split(new char[] { '|' })[0].ToString());
                    }
                    DataUtility.AddDataItem(list2, "scjlbID", this._scjlbID);
                    DataUtility.AddDataItem(list2, "scr_sf", this._scrsf);
                    DataUtility.AddDataItem(list2, "scyjfl_com", str3);
                    // The opinion number field is filled with the current round number.
                    DataUtility.AddDataItem(list2, "scyjbh", this._sclc_com.ToString());
                    DataUtility.AddDataItem(list2, "gfbh", this.txt_gfbh.Text);
                    DataUtility.AddDataItem(list2, "gfmc", this.txt_gfmc.Text);
                    DataUtility.AddDataItem(list2, "wftwh", this.txt_wftwh.Text);
                    DataUtility.AddDataItem(list2, "qtaqfl_com", Utilities.ToString2(Utilities.ToInt32(this.chk_sfAqyh.Checked)));
                    DataUtility.AddDataItem(list2, "sfjryjs", Utilities.ToString2(Utilities.ToInt32(this.chk_sfjryjs.Checked)));
                    DataUtility.AddDataItem(list2, "qtfl_com", Utilities.ToString2(this.ddl_yjfl.SelectedValue));
                    DataUtility.AddDataItem(list2, "scyj", this.txt_Scyj.Text.Trim());
                    if (!string.IsNullOrEmpty(Utilities.ToString2(this.panelFloat.Tag).Split(new char[] { '|' })[1]))
                    {
                        DataUtility.AddDataItem(list2, "UniqueName", Utilities.ToString2(this.panelFloat.Tag).Split(new char[] { '|' })[1]);
                    }
                    string id2 = Utilities.ToString2(this.panelFloat.Tag).Split(new char[] { '|' })[0];
                    string str7 = Utilities.ToString2(this.panelFloat.Tag).Split(new char[] { '|' })[1];
                    // The node image is set to 1 before any server call, whatever their outcome.
                    if (!string.IsNullOrEmpty(this.tzIdAndSclc))
                    {
                        this.SetNodeImage(this.tzIdAndSclc, 1);
                    }
                    try
                    {
                        SimpleResult tzResult = null;
                        // Drawing XML is written only when the Tag carries an annotation guid;
                        // otherwise tzResult stays null and only the opinion row is saved.
                        if (!string.IsNullOrEmpty(str7))
                        {
                            if (Utilities.HasData(table) && (Utilities.ToString2(table.Rows[0]["CodeDesc"]) == "技术审查文件"))
                            {
                                string xmlDocument = string.Empty;
                                xmlDocument = table.Rows[0]["AnnotXML"].ToString();
                                if (!string.IsNullOrEmpty(xmlDocument))
                                {
                                    string annotInfo = this.axAnyPDFActiveX1.GetAnnotInfo(this.activeAnnotGuid, "");
                                    XmlDocument document = new XmlDocument();
                                    document.LoadXml(annotInfo);
                                    XmlDocument document2 = new XmlDocument();
                                    document2.LoadXml(xmlDocument);
                                    // Only the last child of the active annotation's info is
                                    // written to the stored AnnotXML, replacing the stored node
                                    // for the same guid or else appended. The viewer's full set is
                                    // not written here, so annotations already stored for other
                                    // reviewers on a technical review file stay in the shared
                                    // column.
                                    XmlNode newChild = document2.ImportNode(document.DocumentElement.LastChild, true);
                                    XmlNode oldChild = null;
                                    foreach (XmlNode node in document2.DocumentElement.ChildNodes)
                                    {
                                        // The first stored child whose XML text contains the guid
                                        // is taken as this annotation's node.
                                        if (node.OuterXml.Contains(str7))
                                        {
                                            oldChild = node;
                                            break;
                                        }
                                    }
                                    if (oldChild != null)
                                    {
                                        document2.DocumentElement.ReplaceChild(newChild, oldChild);
                                    }
                                    else
                                    {
                                        document2.DocumentElement.AppendChild(newChild);
                                    }
                                    xmlDocument = document2.InnerXml;
                                }
                                else
                                {
                                    // With no stored XML yet, the viewer's complete annotation set
                                    // is stored.
                                    xmlDocument = this.axAnyPDFActiveX1.GetAllAnnotInfo("");
                                }
                                // Writes the merged XML and the 整改 status to both the plain
                                // columns and their _0 copies, with the sfcy flags set to "1".
                                List<IDataItem> list3 = new List<IDataItem>();
                                DataUtility.AddDataItem(list3, "AnnotXML", xmlDocument);
                                DataUtility.AddDataItem(list3, "sfcy", "1");
                                DataUtility.AddDataItem(list3, "Sfzg", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                DataUtility.AddDataItem(list3, "AnnotXML_0", xmlDocument);
                                DataUtility.AddDataItem(list3, "Sfcy_0", "1");
                                DataUtility.AddDataItem(list3, "Sfzg_0", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = this.WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]), Utilities.ToInt32(this.tzIdAndSclc.Split(new char[] { '|' })[1]), DataUtility.ToJson(DataUtility.ToDataTable(list3)));
                            }
                            else if (this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                string str11 = string.Empty;
                                str11 = this.axAnyPDFActiveX1.GetAllAnnotInfo("");
                                List<IDataItem> list4 = new List<IDataItem>();
                                DataUtility.AddDataItem(list4, "xfsc_AnnotXML_" + this._scrsf, str11);
                                DataUtility.AddDataItem(list4, "xfsc_sfcy_" + this._scrsf, "1");
                                DataUtility.AddDataItem(list4, "xfsc_Sfzg_" + this._scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = this.WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]), Utilities.ToInt32(this.tzIdAndSclc.Split(new char[] { '|' })[1]), DataUtility.ToJson(DataUtility.ToDataTable(list4)));
                            }
                            else if (this._sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                string str12 = string.Empty;
                                str12 = this.axAnyPDFActiveX1.GetAllAnnotInfo("");
                                List<IDataItem> list5 = new List<IDataItem>();
                                DataUtility.AddDataItem(list5, "mfsc_AnnotXML_" + this._scrsf, str12);
                                DataUtility.AddDataItem(list5, "mfsc_sfcy_" + this._scrsf, "1");
                                DataUtility.AddDataItem(list5, "mfsc_Sfzg_" + this._scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = this.WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]), Utilities.ToInt32(this.tzIdAndSclc.Split(new char[] { '|' })[1]), DataUtility.ToJson(DataUtility.ToDataTable(list5)));
                            }
                            else
                            {
                                string str13 = string.Empty;
                                str13 = this.axAnyPDFActiveX1.GetAllAnnotInfo("");
                                List<IDataItem> list6 = new List<IDataItem>();
                                DataUtility.AddDataItem(list6, "AnnotXML_" + this._scrsf, str13);
                                DataUtility.AddDataItem(list6, "sfcy_" + this._scrsf, "1");
                                DataUtility.AddDataItem(list6, "Sfzg_" + this._scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = this.WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split(new char[] { '|' })[0]), Utilities.ToInt32(this.tzIdAndSclc.Split(new char[] { '|' })[1]), DataUtility.ToJson(DataUtility.ToDataTable(list6)));
                            }
                        }
                        // A failed drawing update stops here, so no opinion row is written or
                        // changed. A null tzResult means no XML write was attempted.
                        if (tzResult != null && !tzResult.ResultCode)
                        {
                            MessageBoxEx.Show("意见填写失败！" + tzResult.ResultMessage);
                        }
                        else if (!string.IsNullOrEmpty(id2))
                        {
                            SimpleResult result = this.WebDAL.UpdateScyjb(id2, DataUtility.ToJson(DataUtility.ToDataTable(list2)));
                            if (result.ResultCode)
                            {
                                MessageBoxEx.Show("意见更新成功！");
                                this.panelFloat.Hide();
                            }
                            else
                            {
                                MessageBoxEx.Show("意见更新失败！" + result.ResultMessage);
                            }
                        }
                        else
                        {
                            // A new row gets its order number from the server before it is
                            // created. On success the panel just closes, with no message.
                            DataUtility.AddDataItem(list2, "yjOrder_Temp", this.WebDAL.GetScyjOrderID(this._xmid, this._sclc_com, this._sczy_com, this._scrsf).ResultObject);
                            SimpleResult result2 = this.WebDAL.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list2)));
                            if (result2.ResultCode)
                            {
                                id2 = result2.ResultMessage;
                                this.panelFloat.Hide();
                            }
                            else
                            {
                                MessageBoxEx.Show("意见填写失败！" + result2.ResultMessage);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        MessageBoxEx.Show("意见填写失败！");
                    }
                    // The opinion list is reloaded after every save attempt that got past
                    // validation, including failures.
                    this.LoadYjxx();
                }
            }
        }
        /// <summary>
        /// Reads the viewer's current document id into tzIdAndSclc. When there is none, it stores
        /// "-1|-1", so Split('|')[1] stays valid and the round checks fail against _sclc_com. If
        /// the viewer call throws, tzIdAndSclc keeps its previous value and only a message is
        /// shown.
        /// </summary>
        public void GetTzIdAndSclc()
        {
            try
            {
                string tzId = this.axAnyPDFActiveX1.GetCurrentDocID();
                if (!string.IsNullOrEmpty(tzId))
                {
                    this.tzIdAndSclc = tzId;
                }
                else
                {
                    this.tzIdAndSclc = "-1|-1";
                }
            }
            catch (Exception)
            {
                MessageBox.Show("请勿打开非系统内图纸！");
            }
        }
    }
}
