/*
 * Handles the review-opinion side of a PDF drawing viewer: deleting and saving opinions tied to
 * annotations, checking the review round and specialty, and switching viewer toolbars and tabs.
 * Most handlers share the "drawing id|round" string tzIdAndSclc, which GetTzIdAndSclc reads from
 * the viewer's current document ID and the open-file handler writes back into it. The floating
 * opinion panel carries "opinion id|annotation guid" in panelFloat.Tag. Save and delete both send
 * the viewer's annotation XML and a status to the drawing record through WebDAL.UpdateTzxx, change
 * the opinion row, set the tree node image with SetNodeImage, and then reload the list with
 * LoadYjxx.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AxAnyPDFActiveXLib;
using Bigdesk8;
using Bigdesk8.Data;
using System.Xml;
using DevComponents.DotNetBar;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using RENVONIX.SGTSC.BIMFACE;
using static Minetro.Sczj.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF_View : UserControl
    {
        /// <summary>
        /// 删除批注时删除对应的审查意见并更新图纸状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axAnyPDFActiveX1_Event_DeleteAnnot(object sender, _DAnyPDFActiveXEvents_Event_DeleteAnnotEvent e)
        {
            // Refreshes tzIdAndSclc from the viewer before any check. An empty document ID gives
            // "-1|-1", so the round check below blocks deletion unless the current round is -1.
            GetTzIdAndSclc();
            // The check applies only when a round is present and differs from the current one. For
            // example, "123|2" with _sclc_com 3 is refused before anything is deleted.
            if(!string.IsNullOrEmpty(tzIdAndSclc)&&!string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1])&&tzIdAndSclc.Split('|')[1] !=  _sclc_com.ToString())
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("只能删除当前轮次的意见信息！");
                return;
            }

            // e.guid is the annotation's unique name, and it is the key used below to find and
            // delete the stored opinion row.
            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您当前要删除的批注框，请重新选择删除！");
                return;
            }
            //判断是否为技术审查文件
            List<IDataItem> list10 = new List<IDataItem>();
            list10.AddDataItem("TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
            list10.AddDataItem("sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
            // The first row of the drawing record for this id and round supplies Sczy_code and
            // CodeDesc, which decide the permission check and the target columns below.
            DataTable dt9 = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list10))).ResultObject;
            // The drawing counts as another specialty's drawing only when all five conditions
            // hold. Its code differs from the current specialty, and still differs when prefixed
            // with 人防's numeric value. The current specialty is not 消防, the project category is
            // not LJ, and the file is not a 技术审查文件. So with 人防's value written as R and a drawing
            // code "2", a current specialty "R2" passes.
            bool isJSSC = Utilities.ToString2(dt9.Rows[0]["Sczy_code"]) != _sczy_com && Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(dt9.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != Utilities.ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString() && Utilities.ToString2(dt9.Rows[0]["CodeDesc"]) != "技术审查文件";
            if (isJSSC)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("当前图纸非本专业图纸,请删除本专业图纸相关意见！");
                return;
            }
            // On a 技术审查文件 only the reviewer whose record ID matches _scjlbID may delete. When no
            // stored opinion has this guid, deletion is also refused. Both refusals return before
            // DeleteScyjb runs.
            if (Utilities.ToString2(dt9.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                DataTable dt = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
                if (Utilities.HasData(dt))
                {
                    string scjlbid = dt.Rows[0]["ScjlbID"].ToString();
                    if (_scjlbID != scjlbid)
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                        FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                        panelFloat.Hide();
                        return;
                    }
                }
                else
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show("技术审查文件不允许删除其他审查人意见！");
                    FillAnnot(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                    panelFloat.Hide();
                    return;
                }
            }


            List<IDataItem> list = new List<IDataItem>();
             list.AddDataItem("UniqueName", e.guid);
            list.AddDataItem("scr_sf", _scrsf);
            // The delete result is checked only in the final message, so the drawing record is
            // updated even when this call fails.
            SimpleResult result = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            //删除批注的时候，更新图纸状态
            string fieldName = string.Empty;
            string fieldnamecontent = string.Empty;
            //默认状态为整改
            string sfzg = Utilities.ToInt32(Common.Tzscjl.整改).ToString();
            //判断是否都注释掉了
            string anotxml = axAnyPDFActiveX1.GetAllAnnotInfo("");
            if (string.IsNullOrEmpty(anotxml))
            {
                sfzg = Utilities.ToInt32(Common.Tzscjl.通过).ToString();
            }

            // Column names depend on the specialty, and each gets the reviewer id appended. If the
            // first character matches 人防's value, the mfsc_ columns are used. An exact 消防 match
            // uses the xfsc_ columns, and any other specialty uses the plain ones. For example,
            // _scrsf "2" in a plain specialty writes Sfzg_2 and AnnotXML_2.
            if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Xmsczy.人防).ToString())
            {
                fieldName = "mfsc_Sfzg_" + _scrsf;
                fieldnamecontent = "mfsc_AnnotXML_" + _scrsf;
            }
            else if (_sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString())
            {
                fieldName = "xfsc_Sfzg_" + _scrsf;
                fieldnamecontent = "xfsc_AnnotXML_" + _scrsf;
            }
            else
            {
                fieldName = "Sfzg_" + _scrsf;
                fieldnamecontent = "AnnotXML_" + _scrsf;
            }
            // A 技术审查文件 overrides the per-reviewer columns with shared, unsuffixed ones, and also
            // writes the same values into the _0 columns below.
            if (Utilities.ToString2(dt9.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                fieldName = "Sfzg";
                fieldnamecontent = "AnnotXML";
            }
            List<IDataItem> list2 = new List<IDataItem>();
            list2.AddDataItem(fieldnamecontent, anotxml);
            list2.AddDataItem(fieldName, sfzg);
            if (Utilities.ToString2(dt9.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                list2.AddDataItem("AnnotXML_0", anotxml);
                list2.AddDataItem("Sfzg_0", sfzg);
            }

            if (anotxml == string.Empty && sfzg != Utilities.ToInt32(Common.Tzscjl.通过).ToString())
            {
                return;
            }

            string paramValue2 = DataUtility.ToJson(DataUtility.ToDataTable(list2));
            // The drawing record is addressed by its id and by its round parsed as an integer.
            SimpleResult result5 = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]),Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), paramValue2);

            //如果有一条批注都没有的时候需要修改图纸状态
            if (WebDAL.ReadScyjbByTzId(tzIdAndSclc.Split('|')[0].ToString(), tzIdAndSclc.Split('|')[1].ToString(),_scrsf).ResultObject.Rows.Count == 0)
            {
                SetNodeImage(tzIdAndSclc, 0);
            }

            // Success is reported only when both the opinion delete and the drawing update
            // succeed. The failure text joins both result messages.
            if (result.ResultCode && result5.ResultCode)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("删除成功");
            }
            else
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("删除失败"+result.ResultMessage+result5.ResultMessage);
            }
            HideSCYJForm();
            // The panel is hidden and the opinion list reloaded whether or not the calls
            // succeeded.
            LoadYjxx();
        }


        /// <summary>
        /// Stamps the newly opened document with the current tzIdAndSclc, so that GetTzIdAndSclc
        /// can read it back later. This means tzIdAndSclc must already hold the target drawing
        /// before the file opens. The progress form, if one is showing, is closed here.
        /// </summary>
        private void axAnyPDFActiveX1_Event_OpenFile(object sender, _DAnyPDFActiveXEvents_Event_OpenFileEvent e)
        {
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
        /// Only warns when an annotation is added on a drawing from another round. Nothing shown
        /// here removes the annotation.
        /// </summary>
        private void axAnyPDFActiveX1_Event_AddAnnot(object sender, _DAnyPDFActiveXEvents_Event_AddAnnotEvent e)
        {
            try
            {
                GetTzIdAndSclc();
                // An unparsable or missing round, such as the -1 from "-1|-1", differs from the
                // current round and triggers the warning. A Split on a string without '|' lands in
                // the catch instead.
                var sclc = Utilities.ToInt32(Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                if (!(sclc == _sclc_com))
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
        /// Each fixed menu text toggles either the toolbar or the drawing tabs. Any other
        /// selection, including none, shows both.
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

        private void panelFloat_DoubleClick(object sender, EventArgs e)
        {
            HideSCYJForm();
        }

        /// <summary>
        /// Saves the opinion typed in the floating panel and records the viewer's annotation XML on
        /// the drawing. GetTzIdAndSclc is not called first, so the round check relies on the last
        /// value stored in tzIdAndSclc.
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            if(!string.IsNullOrEmpty(tzIdAndSclc) && !string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1])&& tzIdAndSclc.Split('|')[1] != _sclc_com.ToString()) 
            {
                MessageBoxEx.Show("只能更新当前轮次的意见信息！");
                return;
            }


            // dt stays an empty table when no drawing id is known, so the later HasData checks
            // treat the file as not being a 技术审查文件.
            DataTable dt = new DataTable();
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                List<IDataItem> list9 = new List<IDataItem>();
                list9.AddDataItem("TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
                list9.AddDataItem("sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));

                dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list9))).ResultObject;
                bool isJSSC = Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != Utilities.ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString() && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件";
                if (isJSSC)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show("请修改本专业的图纸上的意见！");
                    HideSCYJForm();
                    return;
                }
            }

            // On a 技术审查文件, an existing opinion, found by the id in the first part of
            // panelFloat.Tag, may be edited only by its owning reviewer. New opinions, which have
            // an empty id, skip this check.
            if (Utilities.HasData(dt) && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                string yjid = string.Empty;
                yjid = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                if (!string.IsNullOrEmpty(yjid))
                {
                    DataTable dt5 = WebDAL.ReadScyjbBYScyjbID(yjid).ResultObject;
                    if (Utilities.HasData(dt5))
                    {
                        string scjlbid = dt5.Rows[0]["ScjlbID"].ToString();
                        if (_scjlbID != scjlbid)
                        {
                            DevComponents.DotNetBar.MessageBoxEx.Show("技术审查文件不允许修改其他审查人意见！");
                            panelFloat.Hide();
                            return;
                        }
                    }
                }
            }

            // The empty-text check runs after the permission checks, so a refused edit never
            // reaches it.
            if (string.IsNullOrEmpty(txt_Scyj.Text.Trim()))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("审查意见不能为空，请填写！");
                return;
            }
            var list = new List<IDataItem>();
            string scyjfl = string.Empty;//审查意见类别
            //1、意见类别
            foreach (Control control in panel1.Controls)
            {

                if (control is RadioButton)
                {
                    RadioButton item = control as RadioButton;
                    if (item.Checked)//如果被选中
                    {

                        scyjfl = item.Tag.ToString();
                    }
                }
            }
            list.AddDataItem("dtgcID", _dtgcId);
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                list.AddDataItem("TzxxID", tzIdAndSclc.Split('|')[0].ToString());
            }
            list.AddDataItem("scjlbID", _scjlbID);
            list.AddDataItem("scr_sf", _scrsf);
            list.AddDataItem("scyjfl_com", scyjfl);
            //2、审查意见编号
            list.AddDataItem("scyjbh", _sclc_com.ToString());
            //3、规范编号
            list.AddDataItem("gfbh", txt_gfbh.Text);
            //4、规范名称
            list.AddDataItem("gfmc", txt_gfmc.Text);
            //5、文翻图文号
            list.AddDataItem("wftwh", txt_wftwh.Text);
            list.AddDataItem("qtaqfl_com", Utilities.ToString2(Utilities.ToInt32(chk_sfAqyh.Checked)));
            list.AddDataItem("sfjryjs", Utilities.ToString2(Utilities.ToInt32(chk_sfjryjs.Checked)));
            list.AddDataItem("qtfl_com", Utilities.ToString2(ddl_yjfl.SelectedValue));
            //6、审查意见
            list.AddDataItem("scyj", txt_Scyj.Text.Trim());

            // panelFloat.Tag is split as "opinion id|annotation guid". UniqueName is sent only
            // when a guid is present, which links the row to its annotation.
            if (!string.IsNullOrEmpty(Utilities.ToString2(panelFloat.Tag).Split('|')[1]))
            {
                list.AddDataItem("UniqueName", Utilities.ToString2(panelFloat.Tag).Split('|')[1]);
            }

            string yjId = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
            string guid = Utilities.ToString2(panelFloat.Tag).Split('|')[1];
            
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                // The node is marked with image 1 before saving, so it stays marked even if the
                // save below fails.
                SetNodeImage(tzIdAndSclc, 1);
            }

            try
            {
                SimpleResult tzResult = null;
                // The drawing's annotation XML is written only when the opinion is tied to an
                // annotation guid. Without one, tzResult stays null and only the opinion row is
                // saved.
                if (!string.IsNullOrEmpty(guid))
                {
                    if (Utilities.HasData(dt) && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        string xmlStr2 = string.Empty;
                        // A 技术审查文件 keeps its accumulated XML. Stored entries for this annotation
                        // guid are removed and the last child element of the active annotation's
                        // info is appended, so annotations from other reviewers already stored are kept.
                        xmlStr2 = dt.Rows[0]["AnnotXML"].ToString();
                        if (!string.IsNullOrEmpty(xmlStr2))
                        {
                            string singleAnotText = axAnyPDFActiveX1.GetAnnotInfo(activeAnnotGuid, "");
                            XmlDocument doc3 = new XmlDocument();
                            doc3.LoadXml(singleAnotText);
                            XmlDocument doc4 = new XmlDocument();
                            doc4.LoadXml(xmlStr2);
                            // The loop runs from the last child down, so removing a node never
                            // shifts the index of a child not yet visited. Matching is a plain
                            // text search for the guid in each child's XML.
                            for (int i = doc4.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                if (doc4.DocumentElement.ChildNodes[i].OuterXml.Contains(guid))
                                {
                                    doc4.DocumentElement.RemoveChild(doc4.DocumentElement.ChildNodes[i]);
                                }
                            }
                            // ImportNode makes a deep copy owned by doc4, which is required before
                            // a node from doc3 can be appended to it.
                            XmlNode node1 = doc4.ImportNode(doc3.DocumentElement.LastChild, true);
                            doc4.DocumentElement.AppendChild(node1);
                            xmlStr2 = doc4.InnerXml;
                        }
                        else
                        {
                            // With no stored XML yet, the viewer's full annotation XML becomes the
                            // starting value.
                            xmlStr2 = axAnyPDFActiveX1.GetAllAnnotInfo("");
                        }
        
                        // Technical review files write identical XML, a "1" flag and the 整改 status
                        // to both the shared columns and the _0 columns.
                        List<IDataItem> list3 = new List<IDataItem>();
                        list3.AddDataItem("AnnotXML", xmlStr2);
                        list3.AddDataItem("sfcy", "1");
                        list3.AddDataItem("Sfzg", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                        list3.AddDataItem("AnnotXML_0", xmlStr2);
                        list3.AddDataItem("Sfcy_0", "1");
                        list3.AddDataItem("Sfzg_0", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                        tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(list3)));
                    }
                    else
                    {
                        // Here the exact 消防 match is tested before the 人防 first-character test,
                        // the reverse of the order used on delete.
                        if (_sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString())
                        {
                            //向图纸的ANNOTXML里写入批注信息
                            string xmlStr2 = string.Empty;
                            xmlStr2 = axAnyPDFActiveX1.GetAllAnnotInfo("");
                            List<IDataItem> list2 = new List<IDataItem>();
                            list2.AddDataItem("xfsc_AnnotXML_" + _scrsf, xmlStr2);
                            list2.AddDataItem("xfsc_sfcy_" + _scrsf, "1");
                            list2.AddDataItem("xfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                            tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(list2)));
                        }
                        else if(_sczy_com.Substring(0,1) == Utilities.ToInt32(Xmsczy.人防).ToString())
                        {
                            //向图纸的ANNOTXML里写入批注信息
                            string xmlStr2 = string.Empty;
                            xmlStr2 = axAnyPDFActiveX1.GetAllAnnotInfo("");
                            List<IDataItem> list2 = new List<IDataItem>();
                            list2.AddDataItem("mfsc_AnnotXML_" + _scrsf, xmlStr2);
                            list2.AddDataItem("mfsc_sfcy_" + _scrsf, "1");
                            list2.AddDataItem("mfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                            tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(list2)));
                        }
                        else
                        {
                            //向图纸的ANNOTXML里写入批注信息
                            string xmlStr2 = string.Empty;
                            xmlStr2 = axAnyPDFActiveX1.GetAllAnnotInfo("");
                            List<IDataItem> list2 = new List<IDataItem>();
                            list2.AddDataItem("AnnotXML_" + _scrsf, xmlStr2);
                            list2.AddDataItem("sfcy_" + _scrsf, "1");
                            list2.AddDataItem("Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                            tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(list2)));
                        }
                    }
                }
                // The opinion row is written only when the drawing update did not fail. A null
                // tzResult, meaning no guid, counts as not failed. A known opinion id updates the
                // row, and an empty id creates a new one.
                if (tzResult != null && !tzResult.ResultCode)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show("意见填写失败！" + tzResult.ResultMessage);
                }
                else if (!string.IsNullOrEmpty(yjId))
                {
                    SimpleResult result = WebDAL.UpdateScyjb(yjId, DataUtility.ToJson(DataUtility.ToDataTable(list)));

                    if (result.ResultCode)
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("意见更新成功！");
                        HideSCYJForm();
                    }
                    else
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("意见更新失败！" + result.ResultMessage);
                    }
                }
                else
                {
                    // A new opinion gets its order number from the project, round, specialty and
                    // reviewer before it is created.
                    list.AddDataItem("yjOrder_Temp", WebDAL.GetScyjOrderID(_xmid, _sclc_com, _sczy_com, _scrsf).ResultObject);

                    SimpleResult result = WebDAL.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                    if (result.ResultCode)
                    {
                        yjId = result.ResultMessage;
                        HideSCYJForm();
                    }
                    else
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("意见填写失败！" + result.ResultMessage);
                    }
                }
            }
            catch (Exception)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("意见填写失败！");
            }
            LoadYjxx();
        }


        /// <summary>
        /// 获取当前图纸的id
        /// </summary>
        public void GetTzIdAndSclc()
        {
            try
            {
                // If the viewer throws, a message is shown and tzIdAndSclc keeps its previous
                // value.
                string docId = axAnyPDFActiveX1.GetCurrentDocID();
                if (!string.IsNullOrEmpty(docId))
                {
                    tzIdAndSclc = docId;
                }
                else
                {
                    tzIdAndSclc = "-1|-1";
                }
            }
            catch (Exception)
            {
                MessageBox.Show("请勿打开非系统内图纸！");
            }
        }

        private void btn_Colse_Click(object sender, EventArgs e)
        {
            HideSCYJForm();
        }

        #region 审查意见输入

        #region 绑定save_type方法
        /// <summary>
        /// Binds a code table to a combo box, using Code as the value and CodeInfo as the text. The
        /// table must have both columns.
        /// </summary>
        private void BindCombox(ComboBox control, DataTable sourceTable, bool isAddSpace)
        {
            //为ComboBox添加空行，但下拉框会增加3像素高度
            if (isAddSpace)
            {
                // The blank row is inserted into the passed table itself, so binding the same
                // table twice adds two blank rows.
                DataRow dr = sourceTable.NewRow();
                dr["Code"] = string.Empty;
                dr["CodeInfo"] = string.Empty;
                sourceTable.Rows.InsertAt(dr, 0);
            }
            control.DataSource = sourceTable;
            control.ValueMember = "Code";
            control.DisplayMember = "CodeInfo";
        }
  
        #endregion
        /// <summary>
        /// Reads whichever category radio is checked and reloads the detail list for the current
        /// specialty, category and user type. It then clears the three standard fields and disables
        /// them only while radioButton3 is checked.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {    
            string scyjfl = string.Empty;
            //1、获取意见类别
            foreach (Control control in panel1.Controls)
            {

                if (control is RadioButton)
                {
                    RadioButton item = control as RadioButton;
                    if (item.Checked)//如果被选中
                    {

                        scyjfl = item.Tag.ToString();
                    }
                }
            }

            // An empty category is passed through unchanged when no radio button is checked.
            DataTable dt4 = WebDAL.Retrieve_Yjmx(_sczy_com, scyjfl,Global.gstrUserType).ResultObject;
            BindCombox(ddl_yjfl, dt4, true);
            txt_gfbh.Text = string.Empty;
            txt_gfmc.Text = string.Empty;
            txt_wftwh.Text = string.Empty;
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

        /// <summary>
        /// Stores the press point in both p and p1, so both start from the same position.
        /// </summary>
        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            p.X = e.X;
            p.Y = e.Y;
            p1.X = e.X;
            p1.Y = e.Y;
        }

        /// <summary>
        /// Leaving the control cancels any resize mode and restores the arrow cursor.
        /// </summary>
        private void MyMouseLeave(object sender, EventArgs e)
        {
            m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Classifies a point against a 5-pixel border inside a control of the given size. Corners
        /// are tested first, then edges, then the interior, which returns MouseDrag.
        /// </summary>
        private EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            if (e.X >= -5 | e.X <= size.Width | e.Y >= -5 | e.Y <= size.Height)
            {

                // X below 5 selects the left column. X above Width-5 selects the right column, and
                // anything else the middle. For a 200x100 control, (198,50) gives MouseSizeRight,
                // (3,3) gives MouseSizeTopLeft and (100,50) gives MouseDrag.
                if (e.X < 5)
                {
                    // The top test comes first, so on a control shorter than 10 pixels a point
                    // within both bands is treated as top, not bottom.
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

        #endregion

    }

}
