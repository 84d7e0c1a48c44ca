/*
 * Handles the review work on drawings shown in the PDF viewer control: deleting and adding
 * annotation boxes, saving a review opinion from the floating panel, toggling toolbars, and
 * filling the opinion-detail list. The handlers share the string tzIdAndSclc in the form "drawing
 * id|round", which GetTzIdAndSclc reads back from the viewer's current document ID. They also
 * share the current round _sclc_com, the discipline _sczy_com, the reviewer _scrsf and
 * panelFloat.Tag, which holds "opinion id|annotation guid". Deleting and saving both check round,
 * discipline and, for 技术审查文件 drawings, which reviewer owns the opinion. They then write the
 * annotation XML and 整改/通过 status to the drawing record through WebDAL, and end by reloading the
 * opinion list with LoadYjxx.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using Bigdesk8;
using Bigdesk8.Data;
using System.Xml;
using static Minetro.Sczj.Common;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF : UserControl
    {
        #region Events

        /// <summary>
        /// 删除批注框的时候，进行的事件
        /// </summary>
        private void axAnyPDFActiveX1_Event_DeleteAnnot(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_DeleteAnnotEvent e)
        {
            // Refreshes tzIdAndSclc from the viewer; when the viewer returns no ID it becomes
            // "-1|-1", which fails the round check below unless _sclc_com is -1.
            GetTzIdAndSclc();  //图纸文件标识

            //图纸正在审查，但是不是本轮次的图纸意见信息，不允许删除
            if (!string.IsNullOrEmpty(tzIdAndSclc) && !string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1]) && tzIdAndSclc.Split('|')[1] != _sclc_com.ToString())
            {
                // Reached when the round part is non-empty and differs from the current round,
                // e.g. "T1|2" while _sclc_com is 3.
                MessageBoxEx.Show("只能删除当前轮次的意见信息！");
                return;
            }

            // The viewer reports the removed box's guid; without it no opinion record can be
            // matched.
            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您当前要删除的批注框，请重新选择删除！");
                return;
            }

            //防止当前审查人删除其他审查人的意见
            List<IDataItem> items0 = new List<IDataItem>();
            // Drawing id and round are sent as a one-row JSON table; the checks below read
            // Rows[0], so they rely on the read returning a row.
            DataUtility.AddDataItem(items0, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
            DataUtility.AddDataItem(items0, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
            DataTable dtTzxx = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items0))).ResultObject;

            // Deletion is refused only when all of these hold: Sczy_code differs from _sczy_com
            // both as is and with the 人防 number written in front of it, the discipline is not 消防,
            // the project type is not LJ, and the drawing is not a 技术审查文件. For example, Sczy_code
            // "3" passes for _sczy_com "3" and also for the 人防 number followed by "3".
            if (((Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != _sczy_com
                && Utilities.ToInt32(Xmsczy.人防) + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != _sczy_com
                && _sczy_com != ((int)Xmsczy.消防).ToString()) && (_gclb_com != GclbType.LJ.ToString())) && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) != "技术审查文件")
            {
                MessageBoxEx.Show("当前图纸非本专业图纸,请删除本专业图纸相关意见！");
                return;
            }
            else
            {
                //防止当前审查人删除其他审查人的意见
                if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    // For technical review files, the opinion is looked up by reviewer and
                    // annotation guid, and its ScjlbID must equal this reviewer's _scjlbID.
                    DataTable dtSCYJBInfo = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
                    if (Utilities.HasData(dtSCYJBInfo))
                    {
                        string currentSCYJBScjlbID = dtSCYJBInfo.Rows[0]["ScjlbID"].ToString();
                        if (_scjlbID != currentSCYJBScjlbID)
                        {
                            MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                            // FillAnnot is called with the drawing id and round before the panel
                            // is hidden and the delete is abandoned.
                            FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                            panelFloat.Hide();
                            return;
                        }
                    }
                    else
                    {
                        // A guid with no record for this reviewer is refused the same way as
                        // another reviewer's opinion.
                        MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                        FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                        panelFloat.Hide();
                        return;
                    }
                }

                //删除图纸文件中对应的表示审查意见的批注框，意见填写表的审查意见呢
                List<IDataItem> items = new List<IDataItem>();
                // The opinion record to delete is keyed by the annotation guid together with the
                // reviewer.
                DataUtility.AddDataItem(items, "UniqueName", e.guid);
                DataUtility.AddDataItem(items, "scr_sf", _scrsf);
                SimpleResult r1 = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(items)));

                //更新对应审查人的审查意见信息
                string s1 = string.Empty;
                string s2 = string.Empty;
                // Status starts as 整改 and becomes 通过 below when the viewer reports no annotations
                // left after the delete.
                string s3 = ((int)Tzscjl.整改).ToString();
                string result = axAnyPDFActiveX1.GetAllAnnotInfo(string.Empty);
                if (string.IsNullOrEmpty(result))
                {
                    s3 = ((int)Tzscjl.通过).ToString();
                }

                //匹配退回意见类型
                if (_sczy_com.Substring(0, 1) == ((int)Xmsczy.人防).ToString())
                {
                    // Target fields are chosen by discipline: a _sczy_com whose first character is
                    // the 人防 number uses the mfsc_ prefix, 消防 uses xfsc_, and any other discipline
                    // uses no prefix. Each name ends with the reviewer, so every reviewer has
                    // separate columns.
                    s1 = "mfsc_Sfzg_" + _scrsf;
                    s2 = "mfsc_AnnotXML_" + _scrsf;
                }
                else if (_sczy_com == ((int)Xmsczy.消防).ToString())
                {
                    s1 = "xfsc_Sfzg_" + _scrsf;
                    s2 = "xfsc_AnnotXML_" + _scrsf;
                }
                else
                {
                    s1 = "Sfzg_" + _scrsf;
                    s2 = "AnnotXML_" + _scrsf;
                }

                //技术审查文件
                if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    // Technical review files keep one unsuffixed Sfzg/AnnotXML pair for all
                    // reviewers, and a copy is also written to the _0 fields below.
                    s1 = "Sfzg";
                    s2 = "AnnotXML";
                }

                List<IDataItem> items2 = new List<IDataItem>();
                DataUtility.AddDataItem(items2, s2, result);
                DataUtility.AddDataItem(items2, s1, s3);

                if (Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    DataUtility.AddDataItem(items2, "AnnotXML_0", result);
                    DataUtility.AddDataItem(items2, "Sfzg_0", s3);
                }
                if(result == string.Empty && s3!= ((int)Tzscjl.通过).ToString())
                {
                    return;
                }
                // Stores the viewer's remaining annotation XML and the status on the drawing
                // record for this round; the round part is parsed with ToInt32.
                SimpleResult r2 = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(items2)));
                // When this reviewer has no opinions left on the drawing in this round, the tree
                // node image is set with 0; saving an opinion sets it with 1.
                if (WebDAL.ReadScyjbByTzId(tzIdAndSclc.Split('|')[0].ToString(), tzIdAndSclc.Split('|')[1].ToString(), _scrsf).ResultObject.Rows.Count == 0)
                {
                    SetNodeImage(tzIdAndSclc, 0);
                }

                // Success requires both the opinion delete and the drawing update; on failure both
                // result messages are shown together.
                if (r1.ResultCode && r2.ResultCode)
                {
                    MessageBoxEx.Show("删除成功");
                }
                else
                {
                    MessageBoxEx.Show("删除失败" + r1.ResultMessage + r2.ResultMessage);
                }
                // The panel is hidden and the opinion list reloaded whatever the outcome.
                HideSCYJForm();
                LoadYjxx();
            }
        }

        /// <summary>
        /// 打开图纸的时候，触发的事件，获取图纸文件的标识信息
        /// </summary>
        private void axAnyPDFActiveX1_Event_OpenFile(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_OpenFileEvent e)
        {
            // Tags the opened document with tzIdAndSclc so GetCurrentDocID later returns this
            // drawing id and round; tzIdAndSclc must therefore already be set when the file opens.
            axAnyPDFActiveX1.SetCurrentDocID(tzIdAndSclc);
            if (frmProcess != null)
            {
                frmProcess.Close();
            }

        }

        private void axAnyPDFActiveX1_Event_CloseFile(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_CloseFileEvent e)
        {
        }

        /// <summary>
        /// 添加批注框的时候，进行的事件
        /// </summary>
        private void axAnyPDFActiveX1_Event_AddAnnot(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_AddAnnotEvent e)
        {
            try
            {
                // Only warns when the box is drawn on another round; the added box itself is left
                // in the viewer.
                GetTzIdAndSclc();
                // For "-1|-1" this gives -1; a document ID without '|' throws here and is reported
                // by the catch.
                int bh = Utilities.ToInt32(Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                if (bh != _sclc_com)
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
        /// 选择显示各类工具条
        /// </summary>
        private void cb_show_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The four named entries switch toolbar or tab visibility with 0/1; any other
            // selection shows both.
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
        #endregion

        #region 弹框设置
        private void panelFloat_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the floating panel closes it the same way as the close button.
            HideSCYJForm();
        }
        #endregion

        #region 设置控件鼠标移动的默认最小高度和最小宽度

        /// <summary>
        /// Regions a mouse point can fall in: eight edges and corners for resizing, the interior
        /// for dragging, or none.
        /// </summary>
        private enum EnumMousePointPosition
        {
            MouseSizeNone,
            MouseSizeTopLeft,
            MouseSizeTop,
            MouseSizeTopRight,
            MouseSizeRight,
            MouseSizeBottomRight,
            MouseSizeBottom,
            MouseSizeBottomLeft,
            MouseSizeLeft,
            MouseDrag
        }

        #endregion

        #region 更新单个图纸文件的审查意见

        /// <summary>
        /// Saves the opinion typed in the floating panel. It runs the round, discipline and
        /// technical-file ownership checks first, then writes the drawing's annotation XML and
        /// status. Finally it updates the stored opinion when panelFloat.Tag carries its id, or
        /// creates a new one.
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(tzIdAndSclc) && !string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1]) && tzIdAndSclc.Split('|')[1] != _sclc_com.ToString())
            {
                //图纸正在审查，但是不是本轮次的图纸意见信息，不允许
                MessageBox2.ShowWarning("只能更新当前轮次的意见信息！");
                return;
            }
            // Starts empty so the HasData checks below skip the technical-file logic when no
            // drawing is identified.
            DataTable dtTzxx = new DataTable();

            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                List<IDataItem> items = new List<IDataItem>();
                DataUtility.AddDataItem(items, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
                DataUtility.AddDataItem(items, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                dtTzxx = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;

              
                // Same discipline rule as in the delete handler; here the panel is also hidden on
                // refusal.
                if (((Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != _sczy_com
                    && Utilities.ToInt32(Xmsczy.人防) + Utilities.ToString2(dtTzxx.Rows[0]["Sczy_code"]) != _sczy_com
                    && _sczy_com != ((int)Xmsczy.消防).ToString()) && (_gclb_com != GclbType.LJ.ToString())) && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) != "技术审查文件")
                {
                    MessageBox2.ShowWarning("请修改本专业的图纸上的意见！");
                    HideSCYJForm();
                    return;
                }
            }

            //防止当前审查人删除其他审查人的意见
            if (Utilities.HasData(dtTzxx) && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                string checkSCYJBID = string.Empty;
                // An empty id in the Tag means the opinion is not stored yet, so there is no owner
                // to check; the Tag must contain '|' because its second part is read further down.
                checkSCYJBID = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                if (!string.IsNullOrEmpty(checkSCYJBID))
                {
                    DataTable dt = WebDAL.ReadScyjbBYScyjbID(checkSCYJBID).ResultObject;
                    if (Utilities.HasData(dt))
                    {
                        string currentSCYJBScjlbID = dt.Rows[0]["ScjlbID"].ToString();
                        if (_scjlbID != currentSCYJBScjlbID)
                        {
                            DevComponents.DotNetBar.MessageBoxEx.Show("技术审查文件不允许修改其他审查人意见！");
                            panelFloat.Hide();
                            return;
                        }
                    }
                }
            }


            // Checked after the permission checks, so a refused reviewer never reaches this
            // message.
            if (string.IsNullOrEmpty(txt_Scyj.Text.Trim()))
            {
                MessageBox2.ShowWarning("审查意见不能为空，请填写！");
                return;
            }
            List<IDataItem> items2 = new List<IDataItem>();
            string scyjfl_com = string.Empty;
            //审查意见
            foreach (Control item in panel1.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton rd1 = item as RadioButton;
                    if (rd1.Checked)
                    {
                        scyjfl_com = rd1.Tag.ToString();
                    }
                }
            }
            DataUtility.AddDataItem(items2, "dtgcID", _dtgcId);
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                DataUtility.AddDataItem(items2, "TzxxID", tzIdAndSclc.Split('|')[0].ToString());
            }
            DataUtility.AddDataItem(items2, "scjlbID", _scjlbID);
            DataUtility.AddDataItem(items2, "scr_sf", _scrsf);
            DataUtility.AddDataItem(items2, "scyjfl_com", scyjfl_com);
            // The opinion number field is given the current round.
            DataUtility.AddDataItem(items2, "scyjbh", _sclc_com.ToString());
            DataUtility.AddDataItem(items2, "gfbh", txt_gfbh.Text);
            DataUtility.AddDataItem(items2, "gfmc", txt_gfmc.Text);
            DataUtility.AddDataItem(items2, "wftwh", txt_wftwh.Text);
            // Checkbox states are stored as their integer value converted to a string.
            DataUtility.AddDataItem(items2, "qtaqfl_com", Utilities.ToString2(Utilities.ToInt32(chk_sfAqyh.Checked)));
            DataUtility.AddDataItem(items2, "sfjryjs", Utilities.ToString2(Utilities.ToInt32(chk_sfjryjs.Checked)));
            DataUtility.AddDataItem(items2, "qtfl_com", Utilities.ToString2(ddl_yjfl.SelectedValue));
            DataUtility.AddDataItem(items2, "scyj", txt_Scyj.Text.Trim());

            if (!string.IsNullOrEmpty(Utilities.ToString2(panelFloat.Tag).Split('|')[1]))
            {
                // Links the opinion record to its annotation box when the Tag has a guid.
                DataUtility.AddDataItem(items2, "UniqueName", Utilities.ToString2(panelFloat.Tag).Split('|')[1]);
            }

            string currentSCYJBID = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
            string currentUniqueName = Utilities.ToString2(panelFloat.Tag).Split('|')[1];


            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                // The node image is set before saving, so it changes even if the saves below fail.
                SetNodeImage(tzIdAndSclc, 1);
            }

            try
            {
                SimpleResult tzResult = null;
                //更新图纸的状态
                if (!string.IsNullOrEmpty(currentUniqueName))
                {
                    if (Utilities.HasData(dtTzxx) && Utilities.ToString2(dtTzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        string result_2 = string.Empty;
                        // For technical review files, the stored AnnotXML holds every reviewer's
                        // annotations. Stored entries for this annotation's guid are removed and the
                        // last child of the active annotation's XML is appended to it, so the other
                        // reviewers' boxes are kept. The viewer's full annotation set is used only
                        // when nothing is stored yet.
                        result_2 = dtTzxx.Rows[0]["AnnotXML"].ToString();
                        if (!string.IsNullOrEmpty(result_2))
                        {
                            // The box is read from the viewer by activeAnnotGuid, while stored
                            // entries are removed by currentUniqueName. Clearing XmlResolver keeps
                            // external references in either XML from being fetched.
                            string annotXml = axAnyPDFActiveX1.GetAnnotInfo(activeAnnotGuid, "");
                            XmlDocument xmlDoc1 = new XmlDocument();
                            xmlDoc1.XmlResolver = null;
                            xmlDoc1.LoadXml(annotXml);
                            XmlDocument xmlDoc2 = new XmlDocument();
                            xmlDoc2.XmlResolver = null;
                            xmlDoc2.LoadXml(result_2);
                            // Iterates backwards so removing a child does not shift the indexes
                            // still to be visited; any child whose markup contains the guid
                            // anywhere as text is removed.
                            for (int i = xmlDoc2.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                if (xmlDoc2.DocumentElement.ChildNodes[i].OuterXml.Contains(currentUniqueName))
                                {
                                    xmlDoc2.DocumentElement.RemoveChild(xmlDoc2.DocumentElement.ChildNodes[i]);
                                }
                            }
                            // Only the last child of the active box's XML is carried over;
                            // ImportNode makes a deep copy because a node from another XmlDocument
                            // cannot be appended directly.
                            XmlNode importNode = xmlDoc2.ImportNode(xmlDoc1.DocumentElement.LastChild, true);

                            xmlDoc2.DocumentElement.AppendChild(importNode);

                            result_2 = xmlDoc2.InnerXml;
                        }
                        else
                        {
                            // With nothing stored yet, every annotation in the viewer is saved.
                            result_2 = axAnyPDFActiveX1.GetAllAnnotInfo(string.Empty);
                        }
                        //更新图纸文件的状态以及AnnotXML
                        List<IDataItem> items1 = new List<IDataItem>();
                        // Sets the shared and _0 fields together: annotation XML, sfcy "1" and
                        // Sfzg 整改.
                        DataUtility.AddDataItem(items1, "AnnotXML", result_2);
                        DataUtility.AddDataItem(items1, "sfcy", "1");
                        DataUtility.AddDataItem(items1, "Sfzg", Utilities.ToInt32(Tzscjl.整改).ToString());
                        DataUtility.AddDataItem(items1, "AnnotXML_0", result_2);
                        DataUtility.AddDataItem(items1, "Sfcy_0", "1");
                        DataUtility.AddDataItem(items1, "Sfzg_0", Utilities.ToInt32(Tzscjl.整改).ToString());
                        tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(items1)));
                    }
                    else
                    {
                        // Other drawings save the viewer's full annotation set under
                        // reviewer-suffixed fields; here 消防 is tested before the 人防
                        // first-character test, the reverse of the delete handler's order.
                        if (_sczy_com == ((int)Xmsczy.消防).ToString())
                        {
                            string result_2 = string.Empty;
                            result_2 = axAnyPDFActiveX1.GetAllAnnotInfo(string.Empty);
                            //更新图纸文件的状态以及AnnotXML
                            List<IDataItem> items1 = new List<IDataItem>();
                            DataUtility.AddDataItem(items1, "xfsc_AnnotXML_" + _scrsf, result_2);
                            DataUtility.AddDataItem(items1, "xfsc_sfcy_" + _scrsf, "1");
                            DataUtility.AddDataItem(items1, "xfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Tzscjl.整改).ToString());
                            tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(items1)));
                        }
                        else if (_sczy_com.Substring(0, 1) == ((int)Xmsczy.人防).ToString())
                        {
                            string result_2 = string.Empty;
                            result_2 = axAnyPDFActiveX1.GetAllAnnotInfo(string.Empty);
                            //更新图纸文件的状态以及AnnotXML
                            List<IDataItem> items1 = new List<IDataItem>();
                            DataUtility.AddDataItem(items1, "mfsc_AnnotXML_" + _scrsf, result_2);
                            DataUtility.AddDataItem(items1, "mfsc_sfcy_" + _scrsf, "1");
                            DataUtility.AddDataItem(items1, "mfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Tzscjl.整改).ToString());
                            tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(items1)));
                        }
                        else
                        {
                            string result_2 = string.Empty;
                            result_2 = axAnyPDFActiveX1.GetAllAnnotInfo(string.Empty);
                            //更新图纸文件的状态以及AnnotXML
                            List<IDataItem> items1 = new List<IDataItem>();
                            DataUtility.AddDataItem(items1, "AnnotXML_" + _scrsf, result_2);
                            DataUtility.AddDataItem(items1, "sfcy_" + _scrsf, "1");
                            DataUtility.AddDataItem(items1, "Sfzg_" + _scrsf, Utilities.ToInt32(Tzscjl.整改).ToString());
                            tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(items1)));
                        }

                    }
                }

                // A failed drawing update stops the opinion save; a null tzResult means no update
                // was tried, so the code falls through.
                if (tzResult != null && !tzResult.ResultCode)
                {
                    MessageBox2.ShowWarning("意见填写失败！" + tzResult.ResultMessage);
                }
                //更新意见的状态
                else if (!string.IsNullOrEmpty(currentSCYJBID))
                {
                    // An existing opinion id means the record is updated in place with items2.
                    SimpleResult r1 = WebDAL.UpdateScyjb(currentSCYJBID, DataUtility.ToJson(DataUtility.ToDataTable(items2)));
                    if (r1.ResultCode)
                    {
                        MessageBox2.ShowInfo("意见更新成功！");
                        HideSCYJForm();
                    }
                    else
                    {
                        MessageBox2.ShowWarning("意见更新失败！" + r1.ResultMessage);
                    }
                }
                else
                {
                    // A new opinion gets an order value from GetScyjOrderID for the project,
                    // round, discipline and reviewer; CreateScyjb returns the new id in
                    // ResultMessage.
                    DataUtility.AddDataItem(items2, "yjOrder_Temp", WebDAL.GetScyjOrderID(_xmid, _sclc_com, _sczy_com, _scrsf).ResultObject);
                    SimpleResult r1 = WebDAL.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(items2)));

                    if (r1.ResultCode)
                    {
                        currentSCYJBID = r1.ResultMessage;
                        HideSCYJForm();
                    }
                    else
                    {
                        MessageBox2.ShowWarning("意见填写失败！" + r1.ResultMessage);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the saves gives one generic message; LoadYjxx still runs
                // afterwards.
                MessageBox2.ShowError("意见填写失败！");
            }
            LoadYjxx();
        }
        #endregion

        #region 图纸信息更新-TzxxModel

        /// <summary>
        /// Reads the current document ID into tzIdAndSclc, using "-1|-1" when it is empty; if the
        /// viewer throws, tzIdAndSclc keeps its previous value and only a message is shown.
        /// </summary>
        public void GetTzIdAndSclc()
        {
            try
            {
                string id = axAnyPDFActiveX1.GetCurrentDocID();
                if (!string.IsNullOrEmpty(id))
                {
                    tzIdAndSclc = id;
                }
                else
                {
                    tzIdAndSclc = "-1|-1"; //ID未获取失败
                }
            }
            catch (Exception)
            {
                MessageBox.Show("请勿打开非系统内图纸！");
            }

        }
        #endregion

        #region 关闭按钮
        private void btn_Colse_Click(object sender, EventArgs e)
        {
            // The close button only hides the opinion panel.
            HideSCYJForm();
        }
        #endregion

        #region 方法

        /// <summary>
        /// With isAddSpace, a blank row is inserted at index 0 of the passed table itself, so the
        /// caller's table is changed; the table needs Code and CodeInfo columns.
        /// </summary>
        private void BindCombox(ComboBox control, DataTable sourceTable, bool isAddSpace)
        {
            if (isAddSpace)
            {
                DataRow dr = sourceTable.NewRow();
                dr["Code"] = string.Empty;
                dr["CodeInfo"] = string.Empty;
                sourceTable.Rows.InsertAt(dr, 0);
            }
            control.DataSource = sourceTable;
            control.ValueMember = "Code";
            control.DisplayMember = "CodeInfo";
        }

        #region 审查类型点击事件

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // Finds the checked category the same way btn_Save does.
            string scyjfl_com = string.Empty;
            //审查意见
            foreach (Control item in panel1.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton rd1 = item as RadioButton;
                    if (rd1.Checked)
                    {
                        scyjfl_com = rd1.Tag.ToString();//检查意见的值
                    }
                }
            }
            // The detail list is filtered by discipline, chosen category and user type, with a
            // blank first entry.
            DataTable dt = WebDAL.Retrieve_Yjmx(_sczy_com, scyjfl_com, Global.gstrUserType).ResultObject;
            BindCombox(ddl_yjfl, dt, true);

            //清空文件号
            txt_gfbh.Text = string.Empty;
            txt_gfmc.Text = string.Empty;
            txt_wftwh.Text = string.Empty;
            // The standard number, name and document number fields are cleared on every category
            // change and are disabled only for radioButton3.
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

        #endregion

        #region 鼠标事件

        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            // p and p1 both start at the press point, in the control's own coordinates.
            p.X = e.X;
            p.Y = e.Y;
            p1.X = e.X;
            p1.Y = e.Y;
        }

        private void MyMouseLeave(object sender, EventArgs e)
        {
            // Leaving the control cancels any resize mode and restores the arrow cursor.
            m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Classifies a point by a 5-pixel band along each edge: X below 5 is the left side, X
        /// above Width-5 the right side, and likewise Y for top and bottom, with corners where both
        /// apply. For a 100x50 control, (2,3) is TopLeft, (98,48) BottomRight, (50,2) Top and
        /// (50,25) MouseDrag.
        /// </summary>
        private EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            if (e.X >= -5 || e.X <= size.Width || e.Y >= -5 || e.Y <= size.Height)
            {
                if (e.X < 5)
                {
                    if (e.Y < 5)
                    {
                        return EnumMousePointPosition.MouseSizeTopLeft;
                    }
                    if (e.Y > -5 + size.Height)
                    {
                        return EnumMousePointPosition.MouseSizeBottomLeft;
                    }
                    return EnumMousePointPosition.MouseSizeLeft;
                }
                if (e.X > -5 + size.Width)
                {
                    if (e.Y < 5)
                    {
                        return EnumMousePointPosition.MouseSizeTopRight;
                    }
                    if (e.Y > -5 + size.Height)
                    {
                        return EnumMousePointPosition.MouseSizeBottomRight;
                    }
                    return EnumMousePointPosition.MouseSizeRight;
                }
                if (e.Y < 5)
                {
                    return EnumMousePointPosition.MouseSizeTop;
                }
                if (e.Y > -5 + size.Height)
                {
                    return EnumMousePointPosition.MouseSizeBottom;
                }
                return EnumMousePointPosition.MouseDrag;
            }
            return EnumMousePointPosition.MouseSizeNone;
        }
        #endregion
        #endregion
    }
}
