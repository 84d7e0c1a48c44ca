/*
 * Handles the reviewer's annotation workflow in the PDF drawing viewer: cancelling rectification
 * on a tree node, and the select, add and delete annotation events, each checked against the
 * drawing's review round and specialty. Tree node names and the shared tzIdAndSclc string both use
 * the form "TzxxID|sclc", and handlers compare the round part with _sclc_com so that only the
 * current round can be edited. Which drawing columns are written depends on _sczy_com: civil air
 * defence (人防) uses mfsc_ columns, fire protection (消防) uses xfsc_ columns, and all other
 * specialties use plain columns, each suffixed with _scrsf. After a WebDAL write succeeds, the
 * tree icon is refreshed with SetNodeImage and the opinion list with LoadYjxx.
 */
using AxAnyPDFActiveXLib;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RENVONIX.SGTSC.BIMFACE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BIMFace.SDK.CSharp.Common;
using BIMFace.SDK.CSharp;

namespace Minetro.Sczj
{
    /// <summary>
    /// 图纸审查意见查看控件
    /// </summary>
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View : UserControl
    {
        /// <summary>
        /// Clears this reviewer's rectification flag and annotation XML on the selected drawing for
        /// the current round, then deletes their opinion rows for that drawing and round.
        /// </summary>
        public void CancelTzzg()
        {
            axAnyPDFActiveX1.CloseFile(-1);

            Node node1 = advTree1.SelectedNode;
            // A node counts as a drawing only if its Tag contains '|'; folder nodes without it are
            // rejected before any data is read.
            if (node1 == null || !Utilities.ToString2(node1.Tag).Contains("|"))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            else if (!string.IsNullOrEmpty(node1.Name) && !string.IsNullOrEmpty(node1.Name.Split('|')[1]))
            {
                // The round check only runs when Name carries a non-empty round part; a node with
                // an empty round part skips straight to the work below.
                if (node1.Name.Split('|')[1] != _sclc_com.ToString())
                {
                    MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                    return;
                }
            }

            {
                // Name is split as "TzxxID|sclc", so "abc|2" gives TzxxID "abc" and round 2.
                string TzxxID = node1.Name.Split('|')[0];
                int sclc = Utilities.ToInt32(node1.Name.Split('|')[1]);

                //判断所选图纸是否是本专业的图纸，如果不是就提醒
                List<IDataItem> listItem = new System.Collections.Generic.List<IDataItem>();

                DataUtility.AddDataItem(listItem, "TzxxID", TzxxID);
                DataUtility.AddDataItem(listItem, "sclc", sclc.ToString());

                // Row 0 of ReadTzxx supplies the drawing's specialty code (Sczy_code) and its
                // category description (CodeDesc), which drive the checks below.
                DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(listItem))).ResultObject;
                // A drawing is accepted if any one of these holds: its code equals the reviewer's
                // specialty; the 人防 number followed by its code equals the reviewer's specialty
                // (drawing code "X" matches reviewer code "<人防 number>X"); the reviewer is 消防; the
                // project category is LJ; or the drawing is a technical review file.
                if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com
                 && (Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(dt.Rows[0]["Sczy_code"])) != _sczy_com
                 && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()
                 && _gclb_com != Common.GclbType.LJ.ToString()
                 && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件")
                {
                    MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                    return;
                }
                else
                {

                    // Technical review files pass the specialty filter above, but cancelling is
                    // refused for them because reviewers from every specialty share them.
                    if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                        return;
                    }


                    List<IDataItem> item = new System.Collections.Generic.List<IDataItem>();
                    // Picks the column family. Sfzg is reset to "0" and AnnotXML is emptied, and
                    // only the pair ending in this reviewer's _scrsf is touched.
                    if ((Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(dt.Rows[0]["Sczy_code"])) == _sczy_com)
                    {
                        DataUtility.AddDataItem(item, "mfsc_Sfzg_" + _scrsf, "0");
                        DataUtility.AddDataItem(item, "mfsc_AnnotXML_" + _scrsf, string.Empty);
                    }
                    else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)
                    {
                        DataUtility.AddDataItem(item, "xfsc_Sfzg_" + _scrsf, "0");
                        DataUtility.AddDataItem(item, "xfsc_AnnotXML_" + _scrsf, string.Empty);
                    }
                    else
                    {
                        DataUtility.AddDataItem(item, "Sfzg_" + _scrsf, "0");
                        DataUtility.AddDataItem(item, "AnnotXML_" + _scrsf, string.Empty);
                    }
                    // Double quotes in the JSON are replaced with single quotes here only; the
                    // other UpdateTzxx call sends the JSON unchanged.
                    SimpleResult res = WebDAL.UpdateTzxx(TzxxID, sclc, DataUtility.ToJson(DataUtility.ToDataTable(item)).Replace("\"", "'"));
                    if (res.ResultCode)
                    {
                        {
                            if (!string.IsNullOrEmpty(node1.Name))
                            {
                                // The node icon is reset to state 0 only when the update
                                // succeeded.
                                SetNodeImage(node1.Name, 0);
                            }
                        }
                    }

                    #region 取消整改时 删除审查意见表的当前记录

                    // Opinion rows are matched on drawing, scyjbh equal to the round number, and
                    // reviewer. The delete runs whether or not the update above succeeded, and the
                    // list is reloaded only if the delete succeeds.
                    List<IDataItem> listItemSCYJ = new System.Collections.Generic.List<IDataItem>();
                    DataUtility.AddDataItem(listItemSCYJ, "TzxxID", TzxxID);
                    DataUtility.AddDataItem(listItemSCYJ, "scyjbh", sclc.ToString());
                    DataUtility.AddDataItem(listItemSCYJ, "scr_sf", _scrsf);

                    SimpleResult response = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(listItemSCYJ)));
                    if (response.ResultCode)
                    {
                        LoadYjxx();
                    }
                    #endregion
                }
            }


        }


        public void Pro(int copy)
        {
        }
        /// <summary>
        /// Looks up the specialty's display name from its code and opens the opinion picker as a
        /// modal dialog; opinions chosen there arrive through SendOpinionsEvent in GetOpinions.
        /// </summary>
        private void btn_openScyj_Click(object sender, EventArgs e)
        {
            string strscyj = WebDAL.GetMajorValueByCode(_sczy_com).ResultObject;//根据专业代码取得专业中文名

            CommonScyj_Select zj = new CommonScyj_Select(_gclb_com, strscyj, "");

            // Subscribed before ShowDialog so that opinions sent while the dialog is open reach
            // GetOpinions.
            zj.SendOpinionsEvent += new CommonScyj_Select.SendOpinions(GetOpinions);

            zj.ShowDialog();
        }

        /// <summary>
        /// 修改项目信息和单体信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveXmxx_Click(object sender, EventArgs e)
        {
            // The same field list is saved first to the project and then to the single-building
            // record. The second save runs only if the first succeeded, and the message says which
            // stage failed.
            List<IDataItem> lstItem = GetControlValue();

            SimpleResult response = WebDAL.UpdateXmxx(_xmid, DataUtility.ToJson(DataUtility.ToDataTable(lstItem)));
            if (response.ResultCode)
            {
                // jnmb is removed before the building update, so only the project record receives
                // it.
                lstItem.Remove(Bigdesk8.Data.DataUtility.GetDataItem(lstItem, "jnmb"));

                SimpleResult response2 = WebDAL.UpdateDtgcxx(_dtgcId, DataUtility.ToJson(DataUtility.ToDataTable(lstItem)));

                if (response2.ResultCode)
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
        /// 选中意见框，更新界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axAnyPDFActiveX1_Event_SelectAnnot(object sender, _DAnyPDFActiveXEvents_Event_SelectAnnotEvent e)
        {


            // Called first, as in the delete and add handlers, before the annotation guid is
            // examined.
            GetTzIdAndSclc();
            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您批注的意见框，请重新批注！");
                return;
            }
            // The guid is kept in activeAnnotGuid before the opinion panel opens.
            activeAnnotGuid = e.guid;
            ShowSCYJForm();//打开显示意见的面板窗口

            //拿到选中意见的Uniquename，查询审查意见表信息，显示
            DataTable dt = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
            // The first lookup uses (_scrsf, guid). If it finds nothing, the overload taking
            // (guid, _scrsf, _sczy_com) is tried.
            if (dt.Rows.Count <= 0)
            {
                dt = WebDAL.ReadScyjbBYUniqueName(e.guid, _scrsf, _sczy_com).ResultObject;
            }

            if (dt.Rows.Count > 0)
            {
                // The panel Tag holds "scyjbID|guid" for a stored opinion; a new annotation gets
                // "|guid" with an empty id part.
                panelFloat.Tag = Utilities.ToString2(dt.Rows[0]["scyjbID"]) + "|" + e.guid;
                //绑定意见字段

                //意见分类、
                foreach (Control c in panel1.Controls)
                {
                    // The radio button whose Tag equals the stored category code scyjfl_com is
                    // checked.
                    if (c is RadioButton)
                    {
                        RadioButton r = c as RadioButton;
                        if (Utilities.ToString2(r.Tag) == Utilities.ToString2(dt.Rows[0]["scyjfl_com"]))
                        {
                            r.Checked = true;
                        }
                    }
                }
                // qtaqfl_com is stored as an integer, and any nonzero value checks the box.
                chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["qtaqfl_com"]));
                // The subcategory list is loaded for the opinion's own specialty and category and
                // the user type, then its text is set to the stored qtfl.
                DataTable dtDic_Data_YJ = WebDAL.Retrieve_Yjmx(Utilities.ToString2(dt.Rows[0]["xmsczy_com"]), Utilities.ToString2(dt.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;

                BindCombox(ddl_yjfl, dtDic_Data_YJ, true);
                ddl_yjfl.Text = Utilities.ToString2(dt.Rows[0]["qtfl"]);

                txt_gfbh.Text = Utilities.ToString2(dt.Rows[0]["gfbh"]);
                txt_gfmc.Text = Utilities.ToString2(dt.Rows[0]["gfmc"]);
                txt_wftwh.Text = Utilities.ToString2(dt.Rows[0]["wftwh"]);

                // Three cases. If the opinion belongs to the reviewer's specialty, the subcategory
                // is editable and the standard fields are editable unless radioButton3 is checked.
                // In the 人防, 消防 or LJ cross-view case everything is read-only. Otherwise only the
                // save button changes. btn_Save is hidden in every branch.
                if (Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com)
                {
                    ddl_yjfl.Enabled = true;
                    btn_Save.Visible = false;
                    // radioButton3 is also the default that new annotations get at 257, with their
                    // list loaded for category "qtwt".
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
                else if ((Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(dt.Rows[0]["xmsczy_com"])) == _sczy_com
                || _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString()
                || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    btn_Save.Visible = false;
                    ddl_yjfl.Enabled = false;
                    txt_gfbh.Enabled = false;
                    txt_gfmc.Enabled = false;
                    txt_wftwh.Enabled = false;
                }
                else
                {
                    btn_Save.Visible = false;
                }
                // sfjryjs is stored as an integer; nonzero checks the box.
                chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["sfjryjs"]));
                txt_Scyj.Text = Utilities.ToString2(dt.Rows[0]["scyj"]);
            }
            else
            {
                // No stored opinion, so the panel gets defaults: not a safety hazard, included in
                // the opinion letter, radioButton3, empty text, and the standard fields disabled.
                panelFloat.Tag = "|" + e.guid;
                chk_sfAqyh.Checked = false;
                chk_sfjryjs.Checked = true;
                radioButton3.Checked = true;

                DataTable dtDic_Data_YJ = WebDAL.Retrieve_Yjmx(_sczy_com, "qtwt", Global.gstrUserType).ResultObject;

                ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, dtDic_Data_YJ, true);

                // Here civil air defence is detected from the first character of _sczy_com, unlike
                // the concatenation test used for stored opinions.
                if (_sczy_com.Substring(0, 1).ToString() == Utilities.ToInt32(Common.Xmsczy.人防).ToString()
                || _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString()
                || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    ddl_yjfl.Enabled = false;
                }

                txt_gfbh.Enabled = false;
                txt_gfmc.Enabled = false;
                txt_wftwh.Enabled = false;

                txt_Scyj.Text = string.Empty;
                btn_Save.Visible = false;
            }
        }

        private void axAnyPDFActiveX1_Event_ChangeFile(object sender, _DAnyPDFActiveXEvents_Event_ChangeFileEvent e)
        {
            //换页时先关掉意见框
            HideSCYJForm();
        }

        /// <summary>
        /// The viewer raises this after an annotation is removed. The handler enforces the current
        /// round, specialty, and ownership of technical-file opinions, then deletes the opinion
        /// row, saves the remaining annotation XML with a pass or rectify flag, and refreshes the
        /// icon, panel and list.
        /// </summary>
        private void axAnyPDFActiveX1_Event_DeleteAnnot(object sender, _DAnyPDFActiveXEvents_Event_DeleteAnnotEvent e)
        {
            GetTzIdAndSclc();


            // The round check applies only when tzIdAndSclc and its round part are non-empty.
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                if (!string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1]))
                {
                    if (tzIdAndSclc.Split('|')[1] != _sclc_com.ToString())
                    {
                        MessageBoxEx.Show("只能删除当前轮次的意见信息！");
                        return;
                    }
                }
            }


            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您当前要删除的批注框，请重新选择删除！");
                return;
            }

            List<IDataItem> listItem = new System.Collections.Generic.List<IDataItem>();

            DataUtility.AddDataItem(listItem, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
            DataUtility.AddDataItem(listItem, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));

            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(listItem))).ResultObject;
            // Same specialty filter as in CancelTzzg.
            if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com
            && Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com
            && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()
            && _gclb_com != Common.GclbType.LJ.ToString()
            && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件")
            {
                MessageBoxEx.Show("当前图纸非本专业图纸,请删除本专业图纸相关意见！");
                return;
            }

            // For technical review files, only the reviewer's own opinion (ScjlbID equal to
            // _scjlbID) may be deleted. Otherwise FillAnnot redraws this drawing's annotations for
            // the round, putting back the one the viewer removed, and the panel is hidden.
            if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                DataTable dtSCYJ = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
                if (Utilities.HasData(dtSCYJ))
                {
                    string sjlbid = dtSCYJ.Rows[0]["ScjlbID"].ToString();

                    if (_scjlbID != sjlbid)
                    {
                        MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");

                        //把原意见加回来
                        FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));

                        panelFloat.Hide();
                        return;
                    }
                }
                else
                {
                    // A guid with no stored opinion for this reviewer is also treated as another
                    // reviewer's opinion and restored.
                    MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");

                    //把原意见加回来
                    FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));

                    panelFloat.Hide();
                    return;
                }
            }

            //先删除审查意见表中的数据
            List<IDataItem> listItemSCYJ = new System.Collections.Generic.List<IDataItem>();
            DataUtility.AddDataItem(listItemSCYJ, "UniqueName", e.guid);
            DataUtility.AddDataItem(listItemSCYJ, "scr_sf", _scrsf);
            // Deleted by UniqueName (the annotation guid) and reviewer; the result is only checked
            // at the end, together with the drawing update.
            SimpleResult response1 = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(listItemSCYJ)));

            //删除审查意见表数据之后，还有当前图纸上是否还存在批注，如果批注没有，就改变图纸审查结论
            string fieldColumn = string.Empty;
            string xmlFieldColumn = string.Empty;
            // The flag defaults to 整改 and becomes 通过 when the viewer reports no annotations left
            // on the document.
            string strsfzg = Utilities.ToInt32(Common.Tzscjl.整改).ToString();
            string allAnnotInfo = axAnyPDFActiveX1.GetAllAnnotInfo("");
            if (string.IsNullOrEmpty(allAnnotInfo))
            {
                strsfzg = Utilities.ToInt32(Common.Tzscjl.通过).ToString();
            }

            // Column family for the remaining annotations, chosen by the first character of
            // _sczy_com.
            if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
            {
                fieldColumn = "mfsc_Sfzg_" + _scrsf;
                xmlFieldColumn = "mfsc_AnnotXML_" + _scrsf;
            }
            else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
            {
                fieldColumn = "xfsc_Sfzg_" + _scrsf;
                xmlFieldColumn = "xfsc_AnnotXML_" + _scrsf;
            }
            else
            {
                fieldColumn = "Sfzg_" + _scrsf;
                xmlFieldColumn = "AnnotXML_" + _scrsf;
            }

            // Technical review files use the unsuffixed Sfzg and AnnotXML columns, and also the _0
            // copies added below.
            if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                fieldColumn = "Sfzg";
                xmlFieldColumn = "AnnotXML";
            }

            List<IDataItem> listItemUpdate = new System.Collections.Generic.List<IDataItem>();
            DataUtility.AddDataItem(listItemUpdate, xmlFieldColumn, allAnnotInfo);
            DataUtility.AddDataItem(listItemUpdate, fieldColumn, strsfzg);

            if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                DataUtility.AddDataItem(listItemUpdate, "AnnotXML_0", allAnnotInfo);
                DataUtility.AddDataItem(listItemUpdate, "Sfzg_0", strsfzg);
            }
            if (allAnnotInfo == string.Empty && strsfzg != Utilities.ToInt32(Common.Tzscjl.通过).ToString())
            {
                return;
            }

            // The round part is converted to int for the update.
            SimpleResult response2 = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(listItemUpdate)));

            //如果审查意见表中的内容已不存在，则当前图纸的审查意见已解决
            if (WebDAL.ReadScyjbByTzId(tzIdAndSclc.Split('|')[0].ToString(), tzIdAndSclc.Split('|')[1].ToString(), _scrsf).ResultObject.Rows.Count == 0)
            {
                // The icon is reset once ReadScyjbByTzId finds no opinion rows for this drawing,
                // round and reviewer.
                SetNodeImage(tzIdAndSclc, 0);
            }

            // Success is reported only if both the opinion delete and the drawing update
            // succeeded; otherwise both result messages are shown.
            if (response1.ResultCode && response2.ResultCode)
            {
                MessageBoxEx.Show("删除成功");
            }
            else
            {
                MessageBoxEx.Show("删除失败" + response1.ResultMessage + response2.ResultMessage);
            }

            // The panel is hidden and the list reloaded whatever the outcome.
            HideSCYJForm();

            //刷新审查意见表
            LoadYjxx();

        }

        private void axAnyPDFActiveX1_Event_OpenFile(object sender, _DAnyPDFActiveXEvents_Event_OpenFileEvent e)
        {
            // When a file finishes opening, the current tzIdAndSclc string becomes the viewer's
            // document ID, and the progress form is closed if one exists.
            axAnyPDFActiveX1.SetCurrentDocID(tzIdAndSclc);

            if (frmProcess != null)
            {
                frmProcess.Close();
            }
        }

        private void axAnyPDFActiveX1_Event_CloseFile(object sender, _DAnyPDFActiveXEvents_Event_CloseFileEvent e)
        {
        }

        /// <summary>
        /// Only warns when the drawing's round differs from _sclc_com; the added annotation is left
        /// in place. Any exception while reading the round, such as a missing '|', is caught and
        /// shown.
        /// </summary>
        private void axAnyPDFActiveX1_Event_AddAnnot(object sender, _DAnyPDFActiveXEvents_Event_AddAnnotEvent e)
        {
            try
            {
                GetTzIdAndSclc();

                int sclc = Utilities.ToInt32(Utilities.ToString2(tzIdAndSclc.Split('|')[1]));

                if (sclc != _sclc_com)
                {
                    MessageBoxEx.Show("请在当前轮次图纸上填写意见！");
                    return;
                }

            }
            catch (Exception ex)
            {
                MessageBoxEx.Show("ID获取异常！" + ex);
            }
        }


        /// <summary>
        /// Maps the chosen menu text to the viewer switches, with 0 hiding and 1 showing; any other
        /// item shows both the toolbar and the tabs.
        /// </summary>
        private void cb_show_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Utilities.ToString2(cb_show.SelectedItem) == "隐藏工具条")
            {
                axAnyPDFActiveX1.SetDocToolbarShow(0);
            }
            else if (Utilities.ToString2(cb_show.SelectedItem) == "显示工具条")
            {
                axAnyPDFActiveX1.SetDocToolbarShow(1);
            }
            else if (Utilities.ToString2(cb_show.SelectedItem) == "隐藏图纸标签")
            {
                axAnyPDFActiveX1.SetTabShow(0);
            }
            else if (Utilities.ToString2(cb_show.SelectedItem) == "显示图纸标签")
            {
                axAnyPDFActiveX1.SetTabShow(1);
            }
            else
            {
                axAnyPDFActiveX1.SetDocToolbarShow(1);
                axAnyPDFActiveX1.SetTabShow(1);
            }
        }

        /// <summary>
        /// 意见浮框的双击事件，关闭浮框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelFloat_DoubleClick(object sender, EventArgs e)
        {
            HideSCYJForm();
        }
    }
}
