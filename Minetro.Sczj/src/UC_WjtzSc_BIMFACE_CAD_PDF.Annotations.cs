/*
 * Handles annotation events from the embedded PDF viewer on a drawing-review screen, and lets a
 * floating panel be dragged and resized with the mouse. The current document ID is read into
 * tzIdAndSclc by GetTzIdAndSclc. Its part before '|' is used as TzxxID and its part after '|' as
 * the round (sclc). That round is compared with _sclc_com before any add, delete or save is
 * accepted. Deletes and saves write opinion rows and annotation XML through WebDAL. The XML
 * columns are chosen from _sczy_com, _scrsf and the record's CodeDesc. panelFloat.Tag carries
 * "opinion ID|annotation unique name" into the save handler. The drag and resize code shares p, p1
 * and m_MousePointPosition between the mouse handlers.
 */
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF : UserControl
    {
        /// <summary>
        /// Where the pointer is relative to a control's edges, as classified by MousePointPosition.
        /// MyMouseMove stores it in m_MousePointPosition while no left button is held, then uses it
        /// during a left-button move to choose between dragging and resizing a given edge.
        /// </summary>
        private enum EnumMousePointPosition
        {
            /// <summary>
            /// With MouseSizeNone a left-button move changes nothing except the 10-pixel minimum
            /// size clamp. MouseDrag moves the control without changing its size.
            /// </summary>
            MouseSizeNone, MouseDrag,
            MouseSizeBottomLeft,
            MouseSizeBottom,
            MouseSizeBottomRight,
            MouseSizeRight,
            MouseSizeTop,
            MouseSizeLeft,
            MouseSizeTopLeft,
            MouseSizeTopRight
        }

        /// <summary>
        /// 批注添加响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axAnyPDFActiveX1_Event_AddAnnot(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_AddAnnotEvent e)
        {
            try
            {
                // Refreshes tzIdAndSclc from the viewer before the round is compared. With no open
                // document it becomes "-1|-1", so tzSclc is -1.
                GetTzIdAndSclc();
                // Part [1] of the ID is the round, e.g. "1203|2" gives tzSclc 2. If the ID
                // contains no '|', indexing [1] throws, and the catch below reports it.
                int tzSclc = Utilities.ToInt32(Utilities.ToString2(tzIdAndSclc.Split('|')[1]));

                // Adding on another round's drawing only produces a warning; nothing is written to
                // the server here.
                if (tzSclc != this._sclc_com)
                {
                    MessageBox2.ShowWarning("请在当前轮次图纸上填写意见！");
                    return;
                }
            }
            catch (Exception exAdd)
            {
                // Reached for any failure while reading or parsing the document ID.
                MessageBox2.ShowError("ID获取异常！" + exAdd.ToString());
            }
        }

        /// <summary>
        /// 批注删除响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axAnyPDFActiveX1_Event_DeleteAnnot(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_DeleteAnnotEvent e)
        {
            // The ID must be refreshed first, because the viewer may have switched documents since
            // tzIdAndSclc was last set.
            GetTzIdAndSclc();
            // Short-circuit order matters. An empty tzIdAndSclc is tested before Split('|')[1] is
            // evaluated, and an empty or matching round falls through to the delete path.
            if (!string.IsNullOrEmpty(tzIdAndSclc) && !string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1]) && tzIdAndSclc.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("只能删除当前轮次的意见信息！");
            }
            else
            {
                // e.guid is the viewer's annotation identifier. It is also the UniqueName under
                // which the opinion row was stored, so it is required to find the row.
                if (string.IsNullOrEmpty(e.guid))
                {
                    MessageBox2.ShowWarning("未找到您当前要删除的批注框，请重新选择删除！");
                    return;
                }
                List<IDataItem> tzWhere = new List<IDataItem>();
                DataUtility.AddDataItem(tzWhere, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
                DataUtility.AddDataItem(tzWhere, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                // Rows[0] is used below without a row check. The drawing record for this TzxxID
                // and round must therefore exist.
                DataTable dtTzxx = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(tzWhere))).ResultObject;

                // A delete is refused only when all five tests hold. The record's Sczy_code
                // differs from _sczy_com. The 人防 code followed by Sczy_code also differs; for
                // example, with Sczy_code "3", a _sczy_com made of the 人防 code then "3" passes.
                // _sczy_com is not the 消防 code. _gclb_com is not LJ. CodeDesc is not "技术审查文件".
                if (((Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != _sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString())) && (_gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) != "技术审查文件"))//专业相同，人防&该专业相同都可以删除批复
                {
                    MessageBox2.ShowWarning("当前图纸非本专业图纸,请删除本专业图纸相关意见！");
                }
                else
                {
                    // On a 技术审查文件 only the reviewer who wrote the opinion may delete it. The
                    // opinion row is found by _scrsf and the annotation guid, and its ScjlbID must
                    // equal _scjlbID.
                    if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        DataTable dt = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
                        if (Utilities.HasData(dt))
                        {
                            string id = dt.Rows[0]["ScjlbID"].ToString();
                            if (_scjlbID != id)
                            {
                                MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                                //还原批注信息
                                FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                                panelFloat.Hide();
                                return;
                            }
                        }
                        else
                        {
                            // No matching opinion row is treated the same way as another
                            // reviewer's opinion. The annotations are refilled and the panel is
                            // hidden.
                            MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                            //还原批注信息
                            FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                            panelFloat.Hide();
                            return;
                        }
                    }
                    List<IDataItem> where = new List<IDataItem>();
                    DataUtility.AddDataItem(where, "UniqueName", e.guid);
                    DataUtility.AddDataItem(where, "scr_sf", this._scrsf);
                    // The opinion row is deleted by UniqueName and scr_sf. Its result is checked
                    // only after the drawing record has been updated.
                    SimpleResult delResult = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(where)));

                    string fieldNameAnnotXML = string.Empty;
                    string fieldNameSfzg = string.Empty;
                    // Sfzg starts as 整改. It becomes 通过 only when the viewer reports no annotation
                    // XML left after this delete.
                    string Sfzg = Utilities.ToInt32(Common.Tzscjl.整改).ToString();

                    string allXML = axAnyPDFActiveX1.GetAllAnnotInfo("");
                    if (string.IsNullOrEmpty(allXML))
                    {
                        Sfzg = Utilities.ToInt32(Common.Tzscjl.通过).ToString();
                    }

                    // Chooses the column pair by discipline. A first character of _sczy_com equal
                    // to the 人防 code selects the mfsc_ prefix, an exact 消防 code selects xfsc_, and
                    // anything else has no prefix. Each name ends with _scrsf, e.g. _scrsf "2"
                    // gives "Sfzg_2" and "AnnotXML_2".
                    if (this._sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                    {
                        fieldNameSfzg = "mfsc_Sfzg_" + this._scrsf;
                        fieldNameAnnotXML = "mfsc_AnnotXML_" + this._scrsf;
                    }
                    else if (this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        fieldNameSfzg = "xfsc_Sfzg_" + this._scrsf;
                        fieldNameAnnotXML = "xfsc_AnnotXML_" + this._scrsf;
                    }
                    else
                    {
                        fieldNameSfzg = "Sfzg_" + this._scrsf;
                        fieldNameAnnotXML = "AnnotXML_" + this._scrsf;
                    }
                    // A 技术审查文件 stores its annotations in the shared Sfzg/AnnotXML columns instead
                    // of the per-reviewer columns chosen above.
                    if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        fieldNameSfzg = "Sfzg";
                        fieldNameAnnotXML = "AnnotXML";
                    }
                    List<IDataItem> tz = new List<IDataItem>();
                    DataUtility.AddDataItem(tz, fieldNameAnnotXML, allXML);
                    DataUtility.AddDataItem(tz, fieldNameSfzg, Sfzg);
                    // The _0 columns are written as well, matching what the save handler writes
                    // for a 技术审查文件.
                    if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        DataUtility.AddDataItem(tz, "AnnotXML_0", allXML);
                        DataUtility.AddDataItem(tz, "Sfzg_0", Sfzg);
                    }

                    if (allXML == string.Empty && Sfzg != Utilities.ToInt32(Common.Tzscjl.通过).ToString()) return;

                    // The round is passed as an int here, while ReadTzxx received it as a string.
                    SimpleResult result = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(tz)));


                    // Reads this reviewer's remaining opinions on the drawing for this round.
                    DataTable dty = WebDAL.ReadScyjbByTzId(tzIdAndSclc.Split('|')[0].ToString(), tzIdAndSclc.Split('|')[1].ToString(), this._scrsf).ResultObject;
                    // Node image 0 is set when nothing remains. The save handler sets image 1 when
                    // an opinion is written.
                    if (dty.Rows.Count == 0)
                    {
                        SetNodeImage(tzIdAndSclc, 0);
                    }

                    // Success is reported only if both the opinion delete and the drawing update
                    // succeeded. Otherwise both messages are joined.
                    if (delResult.ResultCode && result.ResultCode)
                    {
                        MessageBox2.ShowInfo("删除成功");
                    }
                    else
                    {
                        MessageBox2.ShowError("删除失败" + delResult.ResultMessage + result.ResultMessage);
                    }
                    // The panel is hidden and the opinion list reloaded whatever the outcome.
                    HideSCYJForm();
                    LoadYjxx();
                }
            }
        }

        /// <summary>
        /// Tags the newly opened document with tzIdAndSclc, so that later GetTzIdAndSclc calls read
        /// the same "ID|round" back. tzIdAndSclc must therefore already hold the drawing's value
        /// when the viewer opens it.
        /// </summary>
        private void axAnyPDFActiveX1_Event_OpenFile(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_OpenFileEvent e)
        {
            //打开文档时，要设置当前文档ID
            axAnyPDFActiveX1.SetCurrentDocID(this.tzIdAndSclc);

            // frmProcess is closed once the viewer reports that the file has opened.
            if (frmProcess != null)
            {
                frmProcess.Close();
            }
        }

        private void axAnyPDFActiveX1_Event_CloseFile(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_CloseFileEvent e)
        {

        }

        /// <summary>
        /// Compares the selected item's text with the four fixed labels. Any other item turns both
        /// the toolbar and the tabs on.
        /// </summary>
        private void cb_show_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Utilities.ToString2(cb_show.SelectedItem) == "隐藏工具条")
            {
                // 0 表示隐藏工具条；若为1 则表示显示工具条。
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
        /// Double-clicking the floating panel closes it without saving.
        /// </summary>
        private void panelFloat_DoubleClick(object sender, EventArgs e)
        {
            HideSCYJForm();
        }

        /// <summary>
        /// Saves the opinion in the floating panel. The checks run in this order: round,
        /// discipline, authorship on a 技术审查文件, and non-empty text. Then the drawing's annotation
        /// XML is written, and only if that did not fail is the opinion row updated or created.
        /// tzIdAndSclc is not refreshed here, so it holds the value from the last GetTzIdAndSclc
        /// call or document open.
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            // Uses the same round rule as the delete handler. An empty tzIdAndSclc or an empty
            // round part is let through.
            if (!string.IsNullOrEmpty(tzIdAndSclc) && !string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1]) && tzIdAndSclc.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("只能更新当前轮次的意见信息！");
            }
            else
            {
                // dt stays empty when there is no document ID, which skips the discipline check
                // and all 技术审查文件 handling below.
                DataTable dt = new DataTable();
                if (!string.IsNullOrEmpty(tzIdAndSclc))
                {
                    List<IDataItem> tzWhere = new List<IDataItem>();
                    DataUtility.AddDataItem(tzWhere, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
                    DataUtility.AddDataItem(tzWhere, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                    dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(tzWhere))).ResultObject;

                    // Uses the same five-part discipline test as the delete handler, but here the
                    // form is also closed.
                    if ((Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()) && (_gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件"))
                    {
                        MessageBox2.ShowWarning("请修改本专业的图纸上的意见！");
                        HideSCYJForm();
                        return;
                    }
                }

                if (Utilities.HasData(dt) && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    string id = string.Empty;
                    // Part [0] of panelFloat.Tag is the opinion row ID. When it is empty the
                    // opinion is new, so the authorship check is skipped.
                    id = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                    if (!string.IsNullOrEmpty(id))
                    {
                        DataTable dtt = WebDAL.ReadScyjbBYScyjbID(id).ResultObject;
                        if (Utilities.HasData(dtt))
                        {
                            string scjlbId = dtt.Rows[0]["ScjlbID"].ToString();
                            if (_scjlbID != scjlbId)
                            {
                                MessageBoxEx.Show("技术审查文件不允许修改其他审查人意见！");
                                panelFloat.Hide();
                                return;
                            }
                        }
                    }
                }

                // Text that is only whitespace counts as empty.
                if (string.IsNullOrEmpty(txt_Scyj.Text.Trim()))
                {
                    MessageBox2.ShowWarning("审查意见不能为空，请填写！");
                }
                else
                {
                    List<IDataItem> where = new List<IDataItem>();
                    string scItem = string.Empty;

                    // If several radio buttons were checked, the last one in control order would
                    // win. With none checked, scItem stays empty.
                    foreach (Control item in panel1.Controls)
                    {
                        if (item is System.Windows.Forms.RadioButton)
                        {
                            System.Windows.Forms.RadioButton radeBox = item as System.Windows.Forms.RadioButton;
                            if (radeBox.Checked)
                            {
                                scItem = radeBox.Tag.ToString();
                            }
                        }
                    }

                    DataUtility.AddDataItem(where, "dtgcID", _dtgcId);

                    if (!string.IsNullOrEmpty(tzIdAndSclc))
                    {
                        DataUtility.AddDataItem(where, "TzxxID", tzIdAndSclc.Split('|')[0].ToString());
                    }
                    DataUtility.AddDataItem(where, "scjlbID", _scjlbID);
                    DataUtility.AddDataItem(where, "scr_sf", _scrsf);
                    DataUtility.AddDataItem(where, "scyjfl_com", scItem);
                    // scyjbh receives the current round, _sclc_com, not the round parsed from the
                    // document ID.
                    DataUtility.AddDataItem(where, "scyjbh", _sclc_com.ToString());
                    DataUtility.AddDataItem(where, "gfbh", txt_gfbh.Text);
                    DataUtility.AddDataItem(where, "gfmc", txt_gfmc.Text);
                    DataUtility.AddDataItem(where, "wftwh", txt_wftwh.Text);
                    DataUtility.AddDataItem(where, "qtaqfl_com", Utilities.ToString2(Utilities.ToInt32(chk_sfAqyh.Checked)));
                    DataUtility.AddDataItem(where, "sfjryjs", Utilities.ToString2(Utilities.ToInt32(chk_sfjryjs.Checked)));
                    DataUtility.AddDataItem(where, "qtfl_com", Utilities.ToString2(ddl_yjfl.SelectedValue));
                    DataUtility.AddDataItem(where, "scyj", txt_Scyj.Text.Trim());

                    // panelFloat.Tag must contain a '|'. Split('|')[1] is evaluated outside the
                    // try block, so a Tag without one throws here.
                    if (!string.IsNullOrEmpty(Utilities.ToString2(panelFloat.Tag).Split('|')[1]))
                    {
                        DataUtility.AddDataItem(where, "UniqueName", Utilities.ToString2(panelFloat.Tag).Split('|')[1]);
                    }

                    string id_com = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                    string uniqueName = Utilities.ToString2(panelFloat.Tag).Split('|')[1];

                    if (!string.IsNullOrEmpty(tzIdAndSclc))
                    {
                        // Sets node image state 1 before any server write is made.
                        SetNodeImage(tzIdAndSclc, 1);
                    }
                    try
                    {
                        SimpleResult tzResult = null;
                        // The drawing's annotation XML is written only when the opinion is tied to
                        // an annotation. Without a unique name tzResult stays null, and only the
                        // opinion row is written.
                        if (!string.IsNullOrEmpty(uniqueName))//技术审查文件审查批注是否整改取并集；其他的在当前文件ID上进行设置
                        {
                            // For a 技术审查文件, stored entries for the edited annotation are removed
                            // and it is appended to the stored XML instead of replacing it, so
                            // annotations already saved on the server are kept. Only when nothing
                            // is stored yet is the viewer's full XML used.
                            if (Utilities.HasData(dt) && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                            {
                                string annotXML = string.Empty;
                                annotXML = dt.Rows[0]["AnnotXML"].ToString();
                                if (!string.IsNullOrEmpty(annotXML))
                                {
                                    //当前图纸批注
                                    string strGetAnnotInfo = axAnyPDFActiveX1.GetAnnotInfo(this.activeAnnotGuid, "");
                                    System.Xml.XmlDocument xmlDocumentCur = new System.Xml.XmlDocument();
                                    xmlDocumentCur.LoadXml(strGetAnnotInfo);

                                    //数据库批注
                                    System.Xml.XmlDocument xmlDocumentSql = new System.Xml.XmlDocument();
                                    xmlDocumentSql.LoadXml(annotXML);

                                    // Iterates backwards because RemoveChild shifts later indices.
                                    // Any stored child whose XML text contains uniqueName is
                                    // dropped, so an older copy of the edited annotation is not
                                    // kept.
                                    for (int i = xmlDocumentSql.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                                    {
                                        if (xmlDocumentSql.DocumentElement.ChildNodes[i].OuterXml.Contains(uniqueName))
                                        {
                                            xmlDocumentSql.DocumentElement.RemoveChild(xmlDocumentSql.DocumentElement.ChildNodes[i]);
                                        }
                                    }
                                    //将当前图纸批注拷贝复制到数据库批注
                                    System.Xml.XmlNode nodeAnnotXML = xmlDocumentSql.ImportNode(xmlDocumentCur.DocumentElement.LastChild, true);
                                    // Assumes the edited annotation is the last child of the XML
                                    // that GetAnnotInfo returns for activeAnnotGuid.
                                    xmlDocumentSql.DocumentElement.AppendChild(nodeAnnotXML);
                                    annotXML = xmlDocumentSql.InnerXml;
                                }
                                else
                                {
                                    // With nothing stored yet, the viewer's full annotation set is
                                    // used instead.
                                    annotXML = axAnyPDFActiveX1.GetAllAnnotInfo("");
                                }

                                //按照本次修改的数据库已有批注覆盖
                                List<IDataItem> whereTz = new List<IDataItem>();
                                // Writes the shared columns and the _0 columns with the same
                                // values: sfcy "1" and Sfzg 整改.
                                DataUtility.AddDataItem(whereTz, "AnnotXML", annotXML);
                                DataUtility.AddDataItem(whereTz, "sfcy", "1");
                                DataUtility.AddDataItem(whereTz, "Sfzg", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                DataUtility.AddDataItem(whereTz, "AnnotXML_0", annotXML);
                                DataUtility.AddDataItem(whereTz, "Sfcy_0", "1");
                                DataUtility.AddDataItem(whereTz, "Sfzg_0", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(whereTz)));
                            }
                            else
                            {
                                // Checks 消防 first and then 人防, the reverse of the order used in
                                // the delete handler. Each branch writes the viewer's full
                                // annotation XML into this reviewer's prefixed columns.
                                if (this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                                {
                                    string annotXML = string.Empty;
                                    annotXML = axAnyPDFActiveX1.GetAllAnnotInfo("");
                                    List<IDataItem> whereTz = new List<IDataItem>();
                                    DataUtility.AddDataItem(whereTz, "xfsc_AnnotXML_" + _scrsf, annotXML);
                                    DataUtility.AddDataItem(whereTz, "xfsc_sfcy_" + _scrsf, "1");
                                    DataUtility.AddDataItem(whereTz, "xfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                    tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(whereTz)));
                                }
                                else if (this._sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                                {
                                    string annotXML = string.Empty;
                                    annotXML = axAnyPDFActiveX1.GetAllAnnotInfo("");
                                    List<IDataItem> whereTz = new List<IDataItem>();
                                    DataUtility.AddDataItem(whereTz, "mfsc_AnnotXML_" + _scrsf, annotXML);
                                    DataUtility.AddDataItem(whereTz, "mfsc_sfcy_" + _scrsf, "1");
                                    DataUtility.AddDataItem(whereTz, "mfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                    tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(whereTz)));
                                }
                                else
                                {
                                    string annotXML = string.Empty;
                                    annotXML = axAnyPDFActiveX1.GetAllAnnotInfo("");
                                    List<IDataItem> whereTz = new List<IDataItem>();
                                    DataUtility.AddDataItem(whereTz, "AnnotXML_" + _scrsf, annotXML);
                                    DataUtility.AddDataItem(whereTz, "sfcy_" + _scrsf, "1");
                                    DataUtility.AddDataItem(whereTz, "Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                    tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(whereTz)));
                                }
                            }
                        }

                        // Only a failed drawing update blocks the opinion write. A null tzResult,
                        // from the no-annotation case, goes on to the opinion write.
                        if (tzResult != null && !tzResult.ResultCode)
                        {
                            MessageBox2.ShowWarning("意见填写失败！" + tzResult.ResultMessage);
                        }
                        else if (!string.IsNullOrEmpty(id_com))
                        {
                            SimpleResult result = WebDAL.UpdateScyjb(id_com, DataUtility.ToJson(DataUtility.ToDataTable(where)));
                            if (result.ResultCode)
                            {
                                MessageBox2.ShowInfo("意见更新成功！");
                                HideSCYJForm();
                            }
                            else
                            {
                                MessageBox2.ShowWarning("意见更新失败！" + result.ResultMessage);
                            }
                        }
                        else
                        {
                            // A new opinion gets an order value from GetScyjOrderID, which is
                            // keyed by project, round, discipline and reviewer.
                            DataUtility.AddDataItem(where, "yjOrder_Temp", WebDAL.GetScyjOrderID(_xmid, _sclc_com, _sczy_com, _scrsf).ResultObject);
                            SimpleResult result = WebDAL.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(where)));
                            if (result.ResultCode)
                            {
                                id_com = result.ResultMessage;
                                HideSCYJForm();
                            }
                            else
                            {
                                MessageBox2.ShowWarning("意见填写失败！" + result.ResultMessage);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Catches any failure, including XML parse errors from LoadXml, and shows
                        // one generic message.
                        MessageBox2.ShowError("意见填写失败！");
                    }

                    // The opinion list is reloaded even after a warning or error.
                    LoadYjxx();
                }
            }
        }

        /// <summary>
        /// 获取图纸ID+审查轮次
        /// </summary>
        public void GetTzIdAndSclc()
        {
            try
            {
                // Reads back the ID that the open handler set on the document.
                string docID = axAnyPDFActiveX1.GetCurrentDocID();
                if (!string.IsNullOrEmpty(docID))
                {
                    tzIdAndSclc = docID;
                }
                else {
                    // "-1|-1" keeps two parts, so callers that index Split('|')[1] do not throw
                    // when no document is open.
                    tzIdAndSclc = "-1|-1";
                }
            }
            catch (Exception )
            {
                // If the viewer call throws, tzIdAndSclc keeps its previous value.
                System.Windows.Forms.MessageBox.Show("请勿打开非系统内图纸！");
            }
        }
        /// <summary>
        /// The close button hides the opinion form without saving.
        /// </summary>
        private void btn_Colse_Click(object sender, EventArgs e)
        {
            HideSCYJForm();
        }

        /// <summary>
        /// 绑定下拉框。
        /// </summary>
        /// <param name="control"></param>
        /// <param name="sourceTable"></param>
        /// <param name="isAddSpace"></param>
        private void BindCombox(ComboBox control, DataTable sourceTable, bool isAddSpace)
        {
            // The blank row is inserted at index 0 of the passed table itself. The table must have
            // Code and CodeInfo columns.
            if (isAddSpace)
            {
                DataRow newRow = sourceTable.NewRow();
                newRow["Code"] = string.Empty;
                newRow["CodeInfo"] = string.Empty;
                sourceTable.Rows.InsertAt(newRow, 0);
            }
            control.DataSource = sourceTable;
            control.ValueMember = "Code";
            control.DisplayMember = "CodeInfo";
        }

        /// <summary>
        /// Reloads ddl_yjfl with details for the discipline, the selected category and the user
        /// type. It then clears the standard fields and enables them unless radioButton3 is
        /// checked.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            string scItem = string.Empty;
            foreach (Control item in panel1.Controls)
            {
                if (item is System.Windows.Forms.RadioButton)
                {
                    System.Windows.Forms.RadioButton radeBox = item as System.Windows.Forms.RadioButton;
                    if (radeBox.Checked)
                    {
                        scItem = radeBox.Tag.ToString();
                    }
                }
            }

            DataTable dtYjmx = WebDAL.Retrieve_Yjmx(_sczy_com, scItem,Global.gstrUserType).ResultObject;
            BindCombox(ddl_yjfl, dtYjmx, true);

            txt_gfbh.Text = string.Empty;
            txt_gfmc.Text = string.Empty;
            txt_wftwh.Text = string.Empty;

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
        }

        /// <summary>
        /// p is the anchor for moves that shift the control's origin (drag, left, top). It stays
        /// fixed for the whole press because the control moves with the pointer. p1 is reset on
        /// each right or bottom resize step, since those edges move away from the origin.
        /// </summary>
        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            p.X = e.X;
            p.Y = e.Y;

            p1.X = e.X;
            p1.Y = e.Y;
        }

        /// <summary>
        /// Clears the mode so a later press that does not start over an edge does nothing until the
        /// next hover.
        /// </summary>
        private void MyMouseLeave(object sender, EventArgs e)
        {
            m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Classifies the pointer using 5-pixel bands along each edge. For example, with Size
        /// 200x100, (198,50) gives MouseSizeRight, (2,2) gives MouseSizeTopLeft, (100,97) gives
        /// MouseSizeBottom and (100,50) gives MouseDrag.
        /// </summary>
        private EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            if ((e.X >= -5 | e.X <= size.Width) | (e.Y >= -5 | e.Y <= size.Height))
            {
                if (e.X < 5)
                {
                    if (e.Y < 5)
                    {
                        return EnumMousePointPosition.MouseSizeTopLeft;
                    }
                    else
                    {
                        if (e.Y > -5 + size.Height)
                        {
                            return EnumMousePointPosition.MouseSizeBottomLeft;
                        }
                        else
                        {
                            return EnumMousePointPosition.MouseSizeLeft;
                        }
                    }
                }
                else
                {
                    if (e.X > -5 + size.Width)
                    {
                        if (e.Y < 5)
                        {
                            return EnumMousePointPosition.MouseSizeTopRight;
                        }
                        else
                        {
                            if (e.Y > -5 + size.Height)
                            {
                                return EnumMousePointPosition.MouseSizeBottomRight;
                            }
                            else
                            {
                                return EnumMousePointPosition.MouseSizeRight;
                            }
                        }
                    }
                    else
                    {
                        if (e.Y < 5)
                        {
                            return EnumMousePointPosition.MouseSizeTop;
                        }
                        else
                        {
                            if (e.Y > -5 + size.Height)
                            {
                                return EnumMousePointPosition.MouseSizeBottom;
                            }
                            else
                            {
                                return EnumMousePointPosition.MouseDrag;
                            }
                        }
                    }
                }
            }
            else
            {
                return EnumMousePointPosition.MouseSizeNone;
            }
        }

        /// <summary>
        /// Resizes or moves the control that raised the event. The cursor, however, is set on this
        /// UserControl.
        /// </summary>
        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            Control ctrl = sender as Control;

            // While the left button is held the mode is not reclassified, so a resize continues
            // even when the pointer leaves the edge band.
            if (e.Button == MouseButtons.Left)
            {
                switch (m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseDrag:
                        ctrl.Left = ctrl.Left + e.X - p.X;
                        ctrl.Top = ctrl.Top + e.Y - p.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeBottom:
                        // Worked example: pressed at e.Y 95 on Height 100; a move to e.Y 105 gives
                        // Height 110 and p1.Y 105; a next move to 108 gives Height 113.
                        ctrl.Height = ctrl.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        ctrl.Width = ctrl.Width + e.X - p1.X;
                        ctrl.Height = ctrl.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        ctrl.Width = ctrl.Width + e.X - p1.X;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTop:
                        // Top moves by the pointer offset and Height shrinks by the same amount,
                        // so the bottom edge stays put. E.g. p.Y 2 and e.Y 12 give Top +10 and
                        // Height -10.
                        ctrl.Top = ctrl.Top + (e.Y - p.Y);
                        ctrl.Height = ctrl.Height - (e.Y - p.Y);
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        ctrl.Left = ctrl.Left + e.X - p.X;
                        ctrl.Width = ctrl.Width - (e.X - p.X);
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        ctrl.Left = ctrl.Left + e.X - p.X;
                        ctrl.Width = ctrl.Width - (e.X - p.X);
                        ctrl.Height = ctrl.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        ctrl.Top = ctrl.Top + (e.Y - p.Y);
                        ctrl.Width = ctrl.Width + (e.X - p1.X);
                        ctrl.Height = ctrl.Height - (e.Y - p.Y);
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        ctrl.Left = ctrl.Left + e.X - p.X;
                        ctrl.Top = ctrl.Top + (e.Y - p.Y);
                        ctrl.Width = ctrl.Width - (e.X - p.X);
                        ctrl.Height = ctrl.Height - (e.Y - p.Y);
                        break;
                }
                // The clamp keeps the control at least 10x10 after any resize step.
                if (ctrl.Width < 10)
                    ctrl.Width = 10;
                if (ctrl.Height < 10)
                    ctrl.Height = 10;
            }
            else
            {
                // Reclassifies only while no left button is held, so hovering decides the mode
                // that the next press will use.
                m_MousePointPosition = MousePointPosition(ctrl.Size, e);
                switch (m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseSizeNone:
                        this.Cursor = Cursors.Arrow;
                        break;
                    case EnumMousePointPosition.MouseDrag:
                        this.Cursor = Cursors.SizeAll;
                        break;
                    case EnumMousePointPosition.MouseSizeBottom:
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case EnumMousePointPosition.MouseSizeTop:
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        this.Cursor = Cursors.SizeNESW;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        this.Cursor = Cursors.SizeNWSE;
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        this.Cursor = Cursors.SizeNWSE;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        this.Cursor = Cursors.SizeNESW;
                        break;
                }
            }
        }
    }
}
