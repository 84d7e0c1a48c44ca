/*
 * Handles the review-opinion panel for the drawing open in the PDF ActiveX viewer, along with
 * helpers for the drawing tree, file download and form values. tzIdAndSclc holds "TzxxID|round"
 * taken from the viewer's document id by GetTzIdAndSclc, and panelFloat.Tag holds "opinion
 * guid|annotation unique name". btn_Save_Click checks these against the current round, specialty
 * and reviewer, builds the opinion fields from the panel controls, saves the viewer's annotation
 * XML to the drawing record, then updates or creates the opinion and reloads the list. The mouse
 * handlers let a control be dragged or resized by its edges, and ShowSCYJForm and HideSCYJForm
 * move panelFloat into and out of a reusable popup form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Bigdesk8;
using Bigdesk8.Data;
using static Minetro.Sczj.Common;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View : UserControl
    {
        #region 保存审查意见
        /// <summary>
        /// Checks run in this order, and any failure returns before anything is written: round
        /// match, own specialty, own opinion on technical review files, then non-empty text. After
        /// that the tree node is marked, annotations are saved before the opinion record, and
        /// LoadYjxx refreshes the list at the end whether the save worked or not.
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                // Element 1 is the drawing's round. For example, "abc|2" with _sclc_com 3 is
                // rejected. The "-1|-1" value set by GetTzIdAndSclc for a document with no id is
                // also rejected unless _sclc_com is -1.
                if (!string.IsNullOrEmpty(tzIdAndSclc.Split('|')[1]) && tzIdAndSclc.Split('|')[1] != _sclc_com.ToString())
                {
                    MessageBoxEx.Show("只能更新当前轮次的意见信息！");
                    return;
                }
            }

            DataTable tzxx = new DataTable();
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                List<IDataItem> items = new List<IDataItem>();
                DataUtility.AddDataItem(items, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
                DataUtility.AddDataItem(items, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                // Reads the drawing record by id and round; the checks below use its first row, so
                // a row must come back.
                tzxx = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;
                // Rejects the save only when all five tests hold: the stored specialty code is not
                // _sczy_com, the 人防 number followed by that code is not _sczy_com, the reviewer is
                // not 消防, the project category is not LJ, and the drawing is not a technical
                // review file. Passing any one of them lets the save continue.
                if (Utilities.ToString2(tzxx.Rows[0]["Sczy_code"]) != _sczy_com
                    && (Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzxx.Rows[0]["Sczy_code"])) != _sczy_com
                    && _sczy_com != Utilities.ToInt32(Xmsczy.消防).ToString()
                    && _gclb_com !=GclbType.LJ.ToString()
                    && Utilities.ToString2(tzxx.Rows[0]["CodeDesc"])!="技术审查文件"
                    )
                {
                    MessageBoxEx.Show("请修改本专业的图纸上的意见！");
                    HideSCYJForm();
                    return;
                }
            }

            //其他附带的技术审查文件只允许审查人自己提交，能自己提交的图纸是审查人的下属图纸，只有被限制的下属审查人才能修改。
            if (Utilities.HasData(tzxx) && Utilities.ToString2(tzxx.Rows[0]["CodeDesc"]) == "技术审查文件") {
                string scyjGuid = string.Empty;
                // panelFloat.Tag must contain a '|' because index 1 is read further down.
                scyjGuid = Utilities.ToString2(this.panelFloat.Tag).Split('|')[0];
                if (!string.IsNullOrEmpty(scyjGuid)) {
                    DataTable scyjDT = WebDAL.ReadScyjbBYScyjbID(scyjGuid).ResultObject;
                    if (Utilities.HasData(scyjDT)) {
                        string scjlbID = scyjDT.Rows[0]["ScjlbID"].ToString();
                        if (_scjlbID != scjlbID) {
                            MessageBoxEx.Show("技术审查文件不允许修改其他审查人意见！");
                            panelFloat.Hide();
                            return;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(txt_Scyj.Text.Trim()))
            {
                MessageBoxEx.Show("审查意见不能为空，请填写！");
                return;
            }

            List<IDataItem> itemsSCYJ = new List<IDataItem>();
            string yjType = string.Empty;
            // If more than one radio button is checked, the last one wins. Its Tag gives the
            // opinion category, and the value stays empty when none is checked.
            foreach (Control control in this.panel1.Controls)
            {
                if (control is RadioButton)
                {
                    RadioButton rb = control as RadioButton;
                    if (rb.Checked)
                    {
                        yjType = rb.Tag.ToString();
                    }
                }
            }
            DataUtility.AddDataItem(itemsSCYJ, "dtgcID", _dtgcId);
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                DataUtility.AddDataItem(itemsSCYJ, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
            }
            DataUtility.AddDataItem(itemsSCYJ, "scjlbID", _scjlbID);
            DataUtility.AddDataItem(itemsSCYJ, "scr_sf", _scrsf);
            DataUtility.AddDataItem(itemsSCYJ, "scyjfl_com", yjType);
            // The opinion number column is filled with the current round.
            DataUtility.AddDataItem(itemsSCYJ, "scyjbh", _sclc_com.ToString());
            DataUtility.AddDataItem(itemsSCYJ, "gfbh", txt_gfbh.Text);
            DataUtility.AddDataItem(itemsSCYJ, "gfmc", txt_gfmc.Text);
            DataUtility.AddDataItem(itemsSCYJ, "wftwh", txt_wftwh.Text);
            // The checkbox states are stored as integer strings.
            DataUtility.AddDataItem(itemsSCYJ, "qtaqfl_com", Utilities.ToString2(Utilities.ToInt32(chk_sfAqyh.Checked)));
            DataUtility.AddDataItem(itemsSCYJ, "sfjryjs", Utilities.ToString2(Utilities.ToInt32(chk_sfjryjs.Checked)));
            DataUtility.AddDataItem(itemsSCYJ, "qtfl_com", Utilities.ToString2(this.ddl_yjfl.SelectedValue));
            DataUtility.AddDataItem(itemsSCYJ, "scyj", this.txt_Scyj.Text.Trim());
            // UniqueName is added only when the opinion is tied to an annotation, so opinions
            // without one leave that column unset.
            if (!string.IsNullOrEmpty(Utilities.ToString2(this.panelFloat.Tag).Split('|')[1]))
            {
                DataUtility.AddDataItem(itemsSCYJ, "UniqueName", Utilities.ToString2(this.panelFloat.Tag).Split('|')[1]);
            }
            var scyjGuid1 = Utilities.ToString2(this.panelFloat.Tag).Split('|')[0];
            var annotUniqueName = Utilities.ToString2(this.panelFloat.Tag).Split('|')[1];
            

            // The tree node gets state image 1 before the save is attempted, so it stays marked
            // even if a later step fails.
            if (!string.IsNullOrEmpty(tzIdAndSclc))
            {
                SetNodeImage(tzIdAndSclc, 1);
            }

            try
            {
                // Stays null when there is no annotation, which sends control straight to the
                // opinion save below.
                SimpleResult tzResult = null;
                //有标注时，先保存图纸批注
                if (!string.IsNullOrEmpty(annotUniqueName))
                {
                    // Technical review files keep a single shared annotation XML, which is merged.
                    // Other drawings store the viewer's full annotation set under per-specialty,
                    // per-reviewer keys.
                    if (Utilities.HasData(tzxx) && Utilities.ToString2(tzxx.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        string annotXml = string.Empty;
                        annotXml = tzxx.Rows[0]["AnnotXML"].ToString();
                        // With stored XML present, this annotation's entry is replaced. Without
                        // it, the viewer's complete annotation set becomes the stored value.
                        if (!string.IsNullOrEmpty(annotXml))
                        {
                            //把当前批注追加到已有批注之后
                            string activeAnnotXml = axAnyPDFActiveX1.GetAnnotInfo(activeAnnotGuid, "");
                            XmlDocument activeDoc = new XmlDocument();
                            activeDoc.LoadXml(activeAnnotXml);
                            XmlDocument annotDoc = new XmlDocument();
                            annotDoc.LoadXml(annotXml);
                            // Walks backwards so that removing a child does not shift the indexes
                            // still to be visited. Any child whose outer XML contains the unique
                            // name as a substring is removed.
                            for (int i = annotDoc.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                if (annotDoc.DocumentElement.ChildNodes[i].OuterXml.Contains(annotUniqueName))
                                {
                                    annotDoc.DocumentElement.RemoveChild(annotDoc.DocumentElement.ChildNodes[i]);
                                }
                            }
                            // ImportNode is required because AppendChild rejects a node that
                            // belongs to another XmlDocument. Stored entries for this annotation's
                            // guid are removed above, then only the last child of the active
                            // annotation's info is appended to the stored XML.
                            XmlNode importNode = annotDoc.ImportNode(activeDoc.DocumentElement.LastChild, true);
                            annotDoc.DocumentElement.AppendChild(importNode);
                            // Serialises the whole merged document back to a string for storage.
                            annotXml = annotDoc.InnerXml;
                        }
                        else
                        {
                            annotXml = axAnyPDFActiveX1.GetAllAnnotInfo("");
                        }
                        // The same XML, sfcy "1" and the 整改 state are written to both the plain
                        // columns and the "_0" columns.
                        List<IDataItem> itemsAnnot = new List<IDataItem>();
                        DataUtility.AddDataItem(itemsAnnot, "AnnotXML", annotXml);
                        DataUtility.AddDataItem(itemsAnnot, "sfcy", "1");
                        DataUtility.AddDataItem(itemsAnnot, "Sfzg", Utilities.ToInt32(Tzscjl.整改).ToString());
                        DataUtility.AddDataItem(itemsAnnot, "AnnotXML_0", annotXml);
                        DataUtility.AddDataItem(itemsAnnot, "Sfcy_0", "1");
                        DataUtility.AddDataItem(itemsAnnot, "Sfzg_0", Utilities.ToInt32(Tzscjl.整改).ToString());
                        tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(itemsAnnot)));
                    }
                    else
                    {
                        //消防、人防审查的批注分别保存
                        string keyPrefix = string.Empty;
                        // keyPrefix is "xfsc_" for the 消防 specialty and "mfsc_" when the first
                        // character of _sczy_com is the 人防 number. Otherwise it stays empty. For
                        // example, 消防 with _scrsf "2" writes the column "xfsc_AnnotXML_2".
                        if (_sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString())
                        {
                            keyPrefix = "xfsc_";
                        }
                        else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Xmsczy.人防).ToString())
                        {
                            keyPrefix = "mfsc_";
                        }
                        string allAnnotXml = string.Empty;
                        allAnnotXml = axAnyPDFActiveX1.GetAllAnnotInfo("");
                        List<IDataItem> itemsAnnot = new List<IDataItem>();
                        DataUtility.AddDataItem(itemsAnnot, keyPrefix + "AnnotXML_" + _scrsf, allAnnotXml);
                        DataUtility.AddDataItem(itemsAnnot, keyPrefix + "sfcy_" + _scrsf, "1");
                        DataUtility.AddDataItem(itemsAnnot, keyPrefix + "Sfzg_" + _scrsf, Utilities.ToInt32(Tzscjl.整改).ToString());
                        tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(itemsAnnot)));
                    }
                }

                // A failed annotation save stops the opinion from being written, so an opinion is
                // never stored without its annotation.
                if (tzResult != null && !tzResult.ResultCode)
                {
                    MessageBoxEx.Show("意见填写失败！" + tzResult.ResultMessage);
                }
                else if (!string.IsNullOrEmpty(scyjGuid1))
                {
                    var result = WebDAL.UpdateScyjb(scyjGuid1, DataUtility.ToJson(DataUtility.ToDataTable(itemsSCYJ)));
                    if (result.ResultCode)
                    {
                        MessageBoxEx.Show("意见更新成功！");
                        HideSCYJForm();
                    }
                    else
                    {
                        MessageBoxEx.Show("意见更新失败！" + result.ResultMessage);
                    }
                }
                else
                {
                    // The order id is fetched for this project, round, specialty and reviewer
                    // identity just before the create, and is sent as yjOrder_Temp.
                    DataUtility.AddDataItem(itemsSCYJ, "yjOrder_Temp", WebDAL.GetScyjOrderID(_xmid, _sclc_com, _sczy_com, _scrsf).ResultObject);
                    var result = WebDAL.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(itemsSCYJ)));
                    if (result.ResultCode)
                    {
                        HideSCYJForm();
                    }
                    else
                    {
                        MessageBoxEx.Show("意见填写失败！" + result.ResultMessage);
                    }
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show("意见填写失败！");
            }

            LoadYjxx();
        }
        #endregion
        /// <summary>
        /// The viewer's document id is taken as "TzxxID|round". An empty id becomes "-1|-1", so
        /// later Split('|')[1] calls still find two parts. If the viewer throws, a message is shown
        /// and tzIdAndSclc keeps its previous value.
        /// </summary>
        public void GetTzIdAndSclc()
        {
            try
            {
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
                return;
            }
        }

        private void btn_Colse_Click(object sender, EventArgs e)
        {
            HideSCYJForm();
        }

        #region 绑定控件（含下拉框）
        /// <summary>
        /// 绑定控件
        /// </summary>
        /// <param name="control"></param>
        /// <param name="sourceTable"></param>
        private void BindCombox(ComboBox control, DataTable sourceTable, bool isAddSpace)
        {
            //添加一条空数据
            if (isAddSpace)
            {
                // Inserts the blank row into the caller's table itself, at index 0, so the list
                // opens with an empty choice. The table must have Code and CodeInfo columns.
                DataRow sapceItem = sourceTable.NewRow();
                sapceItem["Code"] = string.Empty;
                sapceItem["CodeInfo"] = string.Empty;
                sourceTable.Rows.InsertAt(sapceItem, 0);
            }

            //设置数据源
            control.DataSource = sourceTable;
            // With Code as the ValueMember, SelectedValue returns the code, which btn_Save_Click
            // stores as qtfl_com.
            control.ValueMember = "Code";
            control.DisplayMember = "CodeInfo";
        }
        #endregion

        /// <summary>
        /// Reloads the opinion-detail combo for the checked category and clears the three code
        /// fields. It then enables those fields unless radioButton3 is checked.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            string yjType = string.Empty;
            foreach (Control control in this.panel1.Controls)
            {
                if (control is RadioButton)
                {
                    RadioButton rb = control as RadioButton;
                    if (rb.Checked)
                    {
                        yjType = rb.Tag.ToString();
                    }
                }
            }

            // The detail list depends on the specialty, the checked category and the logged-in
            // user type.
            DataTable dtYjfl = WebDAL.Retrieve_Yjmx(_sczy_com, yjType, Global.gstrUserType).ResultObject;
            BindCombox(ddl_yjfl, dtYjfl, true);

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
        /// p is the press point used for dragging and for the top and left edges; it stays fixed
        /// because the control moves under the cursor. p1 is used for the bottom and right edges
        /// and is moved after each step, because there the origin stays put while the mouse
        /// coordinate keeps growing.
        /// </summary>
        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            p.X = e.X;
            p.Y = e.Y;
            p1.X = e.X;
            p1.Y = e.Y;
        }

        /// <summary>
        /// Clears the hover state so that a later press outside any edge does nothing.
        /// </summary>
        private void MyMouseLeave(object sender, System.EventArgs e)
        {
            m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Classifies a control-relative point using a 5-pixel band along each edge; a point in two
        /// bands is a corner. For example, with size 200x100, (198, 50) has X &gt; 195 and Y in
        /// neither band, so it is MouseSizeRight. (3, 97) has X &lt; 5 and Y &gt; 95, so it is
        /// MouseSizeBottomLeft.
        /// </summary>
        private EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            if (e.X >= -5 | e.X <= size.Width | e.Y >= -5 | e.Y <= size.Height)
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
        /// While the left button is held, the edge chosen during hover is applied, and it does not
        /// change mid-drag because only the else branch recomputes it. The cursor is set on this
        /// user control, not on the sender.
        /// </summary>
        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            Control control = sender as Control;
            if (e.Button == MouseButtons.Left)
            {
                switch (m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseDrag:
                        // Moves by the offset from the press point. For example, pressing at x 20
                        // and moving to x 26 shifts Left by 6.
                        control.Left = control.Left + e.X - p.X;
                        control.Top = control.Top + e.Y - p.Y;

                        break;
                    case EnumMousePointPosition.MouseSizeBottom:
                        // Incremental resize. With a height of 100, pressing at y 98 and moving to
                        // y 108 gives 110, and p1.Y becomes 108 so the next move adds only the new
                        // change.
                        control.Height = control.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        control.Width = control.Width + e.X - p1.X;
                        control.Height = control.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        control.Width = control.Width + e.X - p1.X;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTop:
                        // Top moves by the same amount that Height shrinks, so the bottom edge
                        // stays where it is.
                        control.Top = control.Top + (e.Y - p.Y);
                        control.Height = control.Height - (e.Y - p.Y);
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        // Left moves by the same amount that Width shrinks, so the right edge
                        // stays fixed.
                        control.Left = control.Left + e.X - p.X;
                        control.Width = control.Width - (e.X - p.X);
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        control.Left = control.Left + e.X - p.X;
                        control.Width = control.Width - (e.X - p.X);
                        control.Height = control.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        control.Top = control.Top + (e.Y - p.Y);
                        control.Width = control.Width + (e.X - p1.X);
                        control.Height = control.Height - (e.Y - p.Y);
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        control.Left = control.Left + e.X - p.X;
                        control.Top = control.Top + (e.Y - p.Y);
                        control.Width = control.Width - (e.X - p.X);
                        control.Height = control.Height - (e.Y - p.Y);
                        break;
                }
                // Keeps the control at least 10 by 10 pixels whichever edge was dragged.
                if (control.Width < 10) control.Width = 10;
                if (control.Height < 10) control.Height = 10;
            }
            else
            {
                // With no button held, re-classifies the point and shows a matching resize or move
                // cursor.
                m_MousePointPosition = MousePointPosition(control.Size, e);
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

        /// <summary>
        /// Creates one FrmSCYJ on first use and reuses it afterwards. Each call clears the form's
        /// controls and moves panelFloat into it, filling the client area.
        /// </summary>
        private void ShowSCYJForm()
        {
            panelFloat.Visible = true;
            if (_frmSCYJ == null)
            {
                _frmSCYJ = new FrmSCYJ();
            }
            _frmSCYJ.StartPosition = FormStartPosition.CenterScreen;
            _frmSCYJ.Controls.Clear();
            _frmSCYJ.Controls.Add(this.panelFloat);
            this.panelFloat.Dock = DockStyle.Fill;
            _frmSCYJ.Show();
            _frmSCYJ.BringToFront();
        }

        /// <summary>
        /// Hides both the panel and the form but keeps the form instance for the next ShowSCYJForm.
        /// </summary>
        private void HideSCYJForm()
        {
            panelFloat.Hide();
            if (_frmSCYJ != null)
            {
                _frmSCYJ.Hide();
            }
        }

        #region 改变节点图标
        /// <summary>
        /// Starts below each root node, since NextNodes compares only child nodes and never the
        /// roots themselves.
        /// </summary>
        public void SetNodeImage(string tzIdAndSclc, int stateImage)
        {
            foreach (Node node in this.advTree1.Nodes)
            {
                NextNodes(node, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// Matches nodes whose Name equals the trimmed id. Each match is restyled and selected, so
        /// with several matches the last one visited stays selected. Every child's subtree is then
        /// searched.
        /// </summary>
        public void NextNodes(Node node, string tzIdAndSclc, int stateImage)
        {
            foreach (Node node1 in node.Nodes)
            {
                if (node1.Name == tzIdAndSclc.Trim())
                {
                    ShowNodesImage(node1, stateImage);
                    advTree1.SelectedNode = node1;
                }
            }
            foreach (Node node1 in node.Nodes)
            {
                NextNodes(node1, tzIdAndSclc, stateImage);
            }
        }

        public void ShowNodesImage(Node node, int stateImage)
        {
            if (node != null)
            {
                // Expanding the node keeps its children visible once it is restyled.
                node.Expand();//为了防止子级不显示，此处设为展开
                node.Image = DataUtility.GetYjImage(stateImage);
                // Stores the state number on the image's Tag so code reading the node later can
                // tell which state it shows.
                node.Image.Tag = Utilities.ToString2(stateImage);
            }
        }
        #endregion          


        /// <summary>
        /// Returns true when GetResponse succeeds. Any exception, including an HTTP error status,
        /// gives false. The response is closed in the finally block on both paths.
        /// </summary>
        private bool JudgeFileExist(string url)
        {
            bool result = false;
            WebResponse response = null;
            try
            {
                WebRequest request = WebRequest.Create(url);
                response = request.GetResponse();
                result = response != null ? true : false;
            }
            catch (Exception)
            {
                result = false;

            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            return result;
        }

        private void DownFile(string xmid, string fileName, string localPath)
        {
            string releativeUrl = string.Empty;
            // Escapes the file name for use in the URL. For example, xmid "X1" and "a b.pdf" give
            // uploadUrl + "X1/a%20b.pdf".
            fileName = Uri.EscapeDataString(fileName);
            // For local paths under a 勘察 folder, when a _kcxmid exists, the signed URL for that id
            // is tried first. The code falls back to the upload URL when JudgeFileExist gets no
            // response from it.
            if (localPath.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
            {
                var StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(_kcxmid);
                // The placeholder is replaced in local copies, so the fields keep it for
                // later calls.
                var uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                var signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                releativeUrl = signedUrl + _kcxmid + "/" + fileName;
                if (!JudgeFileExist(releativeUrl)) {
                    releativeUrl = uploadUrl + _kcxmid + "/" + fileName;
                }
            }
            else
            {
                var StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);
                var uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                releativeUrl = uploadUrl + xmid + "/" + fileName;
            }
            // The download runs in a modal dialog, so DownFile returns only after that dialog
            // closes.
            FrmDownLoadAsync frm = new FrmDownLoadAsync(releativeUrl, localPath, true);
            frm.ShowDialog();
        }

        #region 获取控件的值
        /// <summary>
        /// 获取控件的值
        /// </summary>
        /// <returns></returns>
        public List<IDataItem> GetControlValue()
        {
            List<IDataItem> items = new List<IDataItem>();
            foreach (Panel pnl in this.PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(pnl.Tag)))
                {
                    var tag = Utilities.ToString2(pnl.Tag).Split('|');
                    switch (tag[0])
                    {
                        case "chl":
                            DataUtility.AddDataItem(items, tag[1], GetCheckBoxListValue(pnl));
                            break;
                        case "rbl":
                            DataUtility.AddDataItem(items, tag[1], GetRadioButtonValue(pnl));
                            break;
                        case "cmb":
                            foreach (Control control in pnl.Controls)
                            {
                                if (control is ComboBox)
                                {
                                    // Each ComboBox in the panel adds an item under the same key.
                                    DataUtility.AddDataItem(items, tag[1], Utilities.ToString2(((ComboBox)control).SelectedValue));
                                }
                            }
                            break;
                    }
                }
                else
                {
                    foreach (Control control in pnl.Controls)
                    {
                        if (!(control is LabelX))
                        {
                            DataUtility.AddDataItem(items, Utilities.ToString2(control.Tag), Utilities.ToString2(control.Text));
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Joins the tags of the checked boxes, each followed by '|'. For example, checked tags A
        /// and C give "A|C|", and no checked box gives "".
        /// </summary>
        private string GetCheckBoxListValue(Panel pnl)
        {
            string rst = string.Empty;
            foreach (Control control in pnl.Controls)
            {
                if (control is CheckBoxX)
                {
                    CheckBoxX chk = control as CheckBoxX;
                    if (chk.Checked)
                    {
                        rst = rst + chk.Tag.ToString() + "|";
                    }
                }
            }
            return rst;
        }

        /// <summary>
        /// Returns the Tag of the last checked radio button, or "" when none is checked.
        /// </summary>
        private string GetRadioButtonValue(Panel pnl)
        {
            string rst = string.Empty;
            foreach (Control control in pnl.Controls)
            {
                if (control is RadioButton)
                {
                    RadioButton rbn = control as RadioButton;
                    if (rbn.Checked)
                    {
                        rst = rbn.Tag.ToString();
                    }
                }
            }
            return rst;
        }
        #endregion
    }
}
