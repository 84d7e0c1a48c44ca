/*
 * Drives the review-opinion side of a drawing-review control. The save handler checks the review
 * round, the reviewer's specialty and who owns the record, and may flag the drawing record for
 * rework. It then creates or updates the opinion record and reloads the opinion list. The editor
 * panel panelFloat is shown inside a floating form; its Tag carries "opinionId|uniqueName", while
 * the tzIdAndSclc field carries "drawingId|round", and both are split on '|' throughout. Mouse
 * handlers drag or resize a control from a 5-pixel edge band, keeping the press point and the last
 * move point between events. Other helpers mark tree nodes with state images, check and download
 * remote drawing files, and copy values between tagged panels and a data row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.AdvTree;
using Bigdesk8;
using Bigdesk8.Data;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM_View : UserControl
    {
        #region 初始化

        #region MousePosition Enum
        /// <summary>
        /// MousePointPosition produces this value. MyMouseMove reads it to choose both the cursor
        /// shape and which edges a left-button drag changes, and MyMouseLeave resets it to
        /// MouseSizeNone.
        /// </summary>
        private enum EnumMousePointPosition
        {
            MouseDrag, //拖动控件                   
            MouseSizeNone, //光标不在控件边缘，显示默认光标                             
            MouseSizeTopLeft, //光标位于控件左上边缘                                    
            MouseSizeBottomLeft, //光标位于控件左下边缘                                  
            MouseSizeTopRight, //光标位于控件右上边缘                                  
            MouseSizeBottomRight, //光标位于控件右下边缘                                 
            MouseSizeTop, //光标位于控件上方边缘                                      
            MouseSizeBottom, //光标位于控件下方边缘                                     
            MouseSizeLeft, //光标位于控件左侧边缘                                      
            MouseSizeRight //光标位于控件右侧边缘
        }
        #endregion

        #endregion

        #region 设置编辑面板

        #region 保存编辑意见

        /// <summary>
        /// 保存编辑意见
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            // Blocks edits when the selected drawing belongs to another round. tzIdAndSclc holds
            // "drawingId|round", so "ABC|2" with _sclc_com 3 is rejected. A non-empty value
            // without '|' makes Split(...)[1] throw, so the two-part form must be kept. An empty
            // round part skips this check.
            if (!String.IsNullOrEmpty(tzIdAndSclc) && !String.IsNullOrEmpty(tzIdAndSclc.Split('|')[1]) && tzIdAndSclc.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBoxEx.Show("只能更新当前轮次的意见信息！");
                return;
            }
            // Starts empty so that, when no drawing is selected, the later HasData checks are
            // false and every "技术审查文件" branch is skipped.
            DataTable designInfo = new DataTable();
            //获取图纸信息
            if (!String.IsNullOrEmpty(tzIdAndSclc))
            {
                List<IDataItem> data = new List<IDataItem>();
                DataUtility.AddDataItem(data, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
                DataUtility.AddDataItem(data, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                // The lookup is keyed by drawing id and round. The check below reads Rows[0]
                // directly, so it relies on the service returning at least one row.
                designInfo = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(data))).ResultObject;
                // The drawing is accepted if any one of these holds: its Sczy_code equals the
                // current specialty, the Xmsczy.人防 code prefixed to it equals the current
                // specialty, the current specialty is Xmsczy.消防, the project category is
                // GclbType.LJ, or its CodeDesc is "技术审查文件". Only when all five fail is the save
                // refused and the form hidden.
                if (Utilities.ToString2(designInfo.Rows[0]["Sczy_code"]) != _sczy_com
                    && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(designInfo.Rows[0]["Sczy_code"]) != _sczy_com
                    && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()
                    && _gclb_com != Common.GclbType.LJ.ToString()
                    && Utilities.ToString2(designInfo.Rows[0]["CodeDesc"]) != "技术审查文件")
                {
                    MessageBoxEx.Show("请修改本专业的图纸上的意见！");
                    HideSCYJForm();
                    return;
                }
            }
            //验证信息是否正确
            if (Utilities.HasData(designInfo) && Utilities.ToString2(designInfo.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                string scjlbID = string.Empty;
                scjlbID = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                if (!String.IsNullOrEmpty(scjlbID))
                {
                    DataTable dtSCYJB = WebDAL.ReadScyjbBYScyjbID(scjlbID).ResultObject;
                    if (Utilities.HasData(dtSCYJB))
                    {
                        string scyjScjlbID = dtSCYJB.Rows[0]["ScjlbID"].ToString();
                        if (_scjlbID != scyjScjlbID)
                        {
                            MessageBoxEx.Show("技术审查文件不允许修改其他审查人意见！");
                            panelFloat.Hide();
                            return;
                        }
                    }
                }
            }
            // Whitespace-only text counts as empty. The method then stops here without reloading
            // the list.
            if (String.IsNullOrEmpty(txt_Scyj.Text.Trim()))
            {
                MessageBoxEx.Show("审查意见不能为空，请填写！");
            }
            else
            {
                //获取界面内容
                List<IDataItem> data = new List<IDataItem>();
                string scyjfl = string.Empty;
                // The Tag of the checked RadioButton in panel1 becomes the category code. If
                // several report Checked, the last one in control order wins; if none is checked,
                // the category is saved as an empty string.
                foreach (var item in panel1.Controls)
                {
                    if (item is RadioButton)
                    {
                        RadioButton chk = item as RadioButton;
                        if (chk.Checked)
                        {
                            scyjfl = chk.Tag.ToString();
                        }
                    }

                }
                // This field list is sent both when updating and when creating an opinion;
                // yjOrder_Temp is appended only on creation.
                DataUtility.AddDataItem(data, "dtgcID", _dtgcId);
                if (!String.IsNullOrEmpty(tzIdAndSclc))
                {
                    DataUtility.AddDataItem(data, "TzxxID", tzIdAndSclc.Split('|')[0].ToString());
                }
                DataUtility.AddDataItem(data, "scjlbID", _scjlbID);
                DataUtility.AddDataItem(data, "scr_sf", _scrsf);
                DataUtility.AddDataItem(data, "scyjfl_com", scyjfl);
                // The opinion number field is filled with the current review round, not with the
                // round stored in tzIdAndSclc.
                DataUtility.AddDataItem(data, "scyjbh", _sclc_com.ToString());
                DataUtility.AddDataItem(data, "gfbh", txt_gfbh.Text);
                DataUtility.AddDataItem(data, "gfmc", txt_gfmc.Text);
                DataUtility.AddDataItem(data, "wftwh", txt_wftwh.Text);
                // Checkbox states are stored as strings of their ToInt32 conversion.
                DataUtility.AddDataItem(data, "qtaqfl_com", Utilities.ToString2(Utilities.ToInt32(chk_sfAqyh.Checked)));
                DataUtility.AddDataItem(data, "sfjryjs", Utilities.ToString2(Utilities.ToInt32(chk_sfjryjs.Checked)));
                DataUtility.AddDataItem(data, "qtfl_com", Utilities.ToString2(ddl_yjfl.SelectedValue));
                DataUtility.AddDataItem(data, "scyj", txt_Scyj.Text.Trim());
                // panelFloat.Tag must hold "opinionId|uniqueName"; without a '|' the [1] index
                // throws before anything is saved. UniqueName is added to the fields only when it
                // is present.
                if (!String.IsNullOrEmpty(Utilities.ToString2(panelFloat.Tag).Split('|')[1]))
                {
                    DataUtility.AddDataItem(data, "UniqueName", Utilities.ToString2(panelFloat.Tag).Split('|')[1]);
                }
                string scyjID = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                string uniqueName = Utilities.ToString2(panelFloat.Tag).Split('|')[1];
                if (!String.IsNullOrEmpty(tzIdAndSclc))
                {
                    // The tree node is marked with state image 1 before the save runs, so it stays
                    // marked even when a later step fails.
                    SetNodeImage(tzIdAndSclc, 1);
                }
                try
                {
                    SimpleResult tzResult = null;
                    // The drawing record is updated only when the opinion carries a uniqueName.
                    // Otherwise tzResult stays null and the flow goes straight to saving the
                    // opinion.
                    if (!String.IsNullOrEmpty(uniqueName))
                    {
                        // xmlstring goes into whichever annotation columns are chosen below.
                        // "技术审查文件" drawings write fixed columns plus "_0" copies. The 消防 specialty
                        // uses an "xfsc_" prefix, and a specialty whose first character equals the
                        // 人防 code uses "mfsc_"; all others use bare names. These last three append
                        // the reviewer identity _scrsf, so _scrsf "2" in the default branch writes
                        // AnnotXML_2, sfcy_2 and Sfzg_2. Every branch sets sfcy to "1" and Sfzg to
                        // the Tzscjl.整改 code.
                        string xmlstring = String.Empty;
                        //存储到图纸库
                        if (Utilities.HasData(designInfo) && Utilities.ToString2(designInfo.Rows[0]["CodeDesc"]) == "技术审查文件")
                        {
                            List<IDataItem> data1 = new List<IDataItem>();
                            DataUtility.AddDataItem(data1, "AnnotXML", xmlstring);
                            DataUtility.AddDataItem(data1, "sfcy", "1");
                            DataUtility.AddDataItem(data1, "Sfzg", Utilities.ToInt32(Common.Tzscjl.整改).ToString());

                            DataUtility.AddDataItem(data1, "AnnotXML_0", xmlstring);
                            DataUtility.AddDataItem(data1, "Sfcy_0", "1");
                            DataUtility.AddDataItem(data1, "Sfzg_0", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                            // The drawing is updated by its id and by the round parsed from the
                            // second part of tzIdAndSclc, which selects the round's record to
                            // change.
                            tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(data1)));                          
                        }
                        else
                        {
                            if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                            {
                                List<IDataItem> data1 = new List<IDataItem>();
                                DataUtility.AddDataItem(data1, "xfsc_AnnotXML_" + _scrsf, xmlstring);
                                DataUtility.AddDataItem(data1, "xfsc_sfcy_" + _scrsf, "1");
                                DataUtility.AddDataItem(data1, "xfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(data1)));
                            }
                            else if (_sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                            {
                                List<IDataItem> data1 = new List<IDataItem>();
                                DataUtility.AddDataItem(data1, "mfsc_AnnotXML_" + _scrsf, xmlstring);
                                DataUtility.AddDataItem(data1, "mfsc_sfcy_" + _scrsf, "1");
                                DataUtility.AddDataItem(data1, "mfsc_Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(data1)));
                            }
                            else
                            {
                                List<IDataItem> data1 = new List<IDataItem>();
                                DataUtility.AddDataItem(data1, "AnnotXML_" + _scrsf, xmlstring);
                                DataUtility.AddDataItem(data1, "sfcy_" + _scrsf, "1");
                                DataUtility.AddDataItem(data1, "Sfzg_" + _scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(data1)));
                            }
                        }
                    }
                    // A failed drawing update stops here, so the opinion itself is not saved. A
                    // null tzResult (no uniqueName) is treated as success.
                    if (tzResult != null && !tzResult.ResultCode)
                    {
                        MessageBoxEx.Show("意见填写失败！" + tzResult.ResultMessage);
                    }
                    //更新审查人意见
                    else if (!String.IsNullOrEmpty(scyjID))
                    {
                        // A non-empty opinion id from panelFloat.Tag means the existing record is
                        // updated. On success only the panel is hidden; the floating form stays
                        // shown.
                        SimpleResult result = WebDAL.UpdateScyjb(scyjID, DataUtility.ToJson(DataUtility.ToDataTable(data)));
                        if (result.ResultCode)
                        {
                            MessageBoxEx.Show("意见更新成功！");
                            panelFloat.Hide();
                        }
                        else
                        {
                            MessageBoxEx.Show("意见更新失败！" + result.ResultMessage);
                        }
                    }
                    else
                    {
                        //创建新意见
                        DataUtility.AddDataItem(data, "yjOrder_Temp", WebDAL.GetScyjOrderID(_xmid, _sclc_com, _sczy_com, _scrsf).ResultObject);
                        // The next ordering value for this project, round, specialty and reviewer
                        // is fetched first and stored as yjOrder_Temp. If creation succeeds, both
                        // the panel and its form are hidden.
                        SimpleResult result = WebDAL.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(data)));
                        if (result.ResultCode)
                        {
                            scyjID = result.ResultMessage;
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
                    // Any exception inside the save block, including one from the drawing update,
                    // is reported with the same generic message, and the list is still reloaded
                    // below.
                    MessageBoxEx.Show("意见填写失败！");
                }
                // Runs after every attempt that got past the empty-text check, whatever its
                // outcome.
                LoadYjxx();
            }
        }
        #endregion

        #region 取消填写意见

        /// <summary>
        /// 取消填写意见
        /// </summary>
        private void btn_Colse_Click(object sender, EventArgs e)
        {
            // Cancelling only hides the panel and form. Field contents are left as they are for
            // the next time the panel is shown.
            HideSCYJForm();
        }
        #endregion

        #region 绑定下拉框Combox

        /// <summary>
        /// 绑定下拉框Combox
        /// </summary>
        /// <param name="control">要绑定Combox控件</param>
        /// <param name="sourceTable">数据源</param>
        private void BindCombox(ComboBox control, DataTable sourceTable,bool isAddSpace)
        {
            // When requested, a blank row is inserted at index 0 of the caller's own table. The
            // table must therefore have Code and CodeInfo columns, and binding the same table
            // twice adds two blank rows.
            if (isAddSpace)
            {
                DataRow row = sourceTable.NewRow();
                row["Code"] = string.Empty;
                row["CodeInfo"] = string.Empty;
                sourceTable.Rows.InsertAt(row, 0);
            }
            // The combo stores Code as its value and shows CodeInfo as text. The blank first row,
            // when added, yields an empty Code.
            control.DataSource = sourceTable;
            control.ValueMember = "Code";
            control.DisplayMember = "CodeInfo";
        }

        #endregion

        #region 监听输入控件变化
        /// <summary>
        /// 监听输入控件变化
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
           
            // Uses the same checked-radio scan as the save handler, so the detail list is loaded
            // for the category that the save would store.
            string scyjfl = string.Empty;
            foreach (var item in panel1.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton chk = item as RadioButton;
                    if (chk.Checked)
                    {
                        scyjfl = chk.Tag.ToString();
                    }
                }

            }
            // Loads the detail options for the current specialty, the chosen category and the user
            // type, then rebinds ddl_yjfl with a blank first entry.
            DataTable dt = WebDAL.Retrieve_Yjmx(_sczy_com, scyjfl, Global.gstrUserType).ResultObject;
            BindCombox(ddl_yjfl, dt,true);
            // Switching category clears the three reference fields. When radioButton3 is checked
            // they are also disabled; otherwise they are re-enabled.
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
        #endregion


        #region 打开浮动面板
        /// <summary>
        /// Shows the opinion panel inside a floating form that is created once and then reused.
        /// Clearing the form's controls first leaves panelFloat as its only child. Adding the panel
        /// to the form also removes it from its previous parent, so it appears only in the form
        /// after this runs.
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
            panelFloat.Dock = DockStyle.Fill;
            _frmSCYJ.Show();
            _frmSCYJ.BringToFront();
        }
        #endregion

        #region 关闭浮动面板
        /// <summary>
        /// Hides both the panel and its host form. The form is kept for the next ShowSCYJForm call
        /// rather than disposed.
        /// </summary>
        private void HideSCYJForm()
        {
            panelFloat.Hide();
            if (_frmSCYJ != null)
            {
                _frmSCYJ.Hide();
            }
        }
        #endregion
        #endregion

        #region 

        // mouse down
        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            // p keeps the press point and is never changed during a move. It is the reference for
            // moves that shift Left or Top.
            p.X = e.X;
            p.Y = e.Y;

            // p1 get the down point of mouse.
            p1.X = e.X;
            // p1 starts at the press point, but every move that grows the right or bottom edge
            // overwrites it, so it holds the last pointer position.
            p1.Y = e.Y;
        }

        // mouse leave
        private void MyMouseLeave(object sender, EventArgs e)
        {
            // Restores the arrow cursor and clears the edge mode, so a later left-button move does
            // not act on a mode left over from before the pointer left.
            m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;
            this.Cursor = Cursors.Arrow;
        }

        // get mouse point position
        private EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            if (e.X >= -5 | e.X <= size.Width | e.Y >= -5 | e.Y <= size.Height)
            {
                // Edges are a 5-pixel band inside the control: X below 5 is the left band and X
                // above Width-5 the right band, and Y works the same way. Corners are tested
                // before sides. For a 200x100 control, (198, 50) lies in the right band only,
                // giving MouseSizeRight, while (100, 50) gives MouseDrag.
                if (e.X < 5)
                {
                    // if curor at top left.
                    if (e.Y < 5)
                    {
                        return EnumMousePointPosition.MouseSizeTopLeft;
                    }
                    else
                    {
                        // if curor at bottom left
                        if (e.Y > -5 + size.Height)
                        {
                            return EnumMousePointPosition.MouseSizeBottomLeft;
                        }
                        else
                        {
                            // if curor at left
                            return EnumMousePointPosition.MouseSizeLeft;
                        }
                    }
                }
                else
                {
                    // if curor at right
                    if (e.X > -5 + size.Width)
                    {
                        // if curor at top right
                        if (e.Y < 5)
                        {
                            return EnumMousePointPosition.MouseSizeTopRight;
                        }
                        else
                        {
                            // if curor at bottom right
                            if (e.Y > -5 + size.Height)
                            {
                                return EnumMousePointPosition.MouseSizeBottomRight;
                            }
                            else
                            {
                                // if curor at right
                                return EnumMousePointPosition.MouseSizeRight;
                            }
                        }
                    }
                    else
                    {
                        // if curor at top
                        if (e.Y < 5)
                        {
                            return EnumMousePointPosition.MouseSizeTop;
                        }
                        else
                        {
                            // if curor at bottom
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

        // mouse move
        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            // sender must be a Control, since the handler moves or resizes it. Cursor changes are
            // applied to this user control instead.
            Control ctl = sender as Control;

            // left mouse button
            if (e.Button == MouseButtons.Left)
            {
                // set cursor
                switch (m_MousePointPosition)
                {
                    // Dragging adds the offset from the press point p to Left and Top. Because the
                    // control moves under the pointer, the pointer returns to p relative to the
                    // control, so p never needs updating. With a press at X=40 and the pointer
                    // reported at 43, Left grows by 3 and the next event again starts near 40.
                    case EnumMousePointPosition.MouseDrag:
                        ctl.Left = ctl.Left + e.X - p.X;
                        ctl.Top = ctl.Top + e.Y - p.Y;
                        break;
                    // Moving a bottom or right edge leaves the origin fixed, so the pointer's
                    // control-relative coordinate grows with the size. The delta is therefore
                    // taken against the last point p1, which is then refreshed. With Height 100,
                    // p1.Y 98 and e.Y 104, Height becomes 106 and p1.Y becomes 104.
                    case EnumMousePointPosition.MouseSizeBottom:
                        ctl.Height = ctl.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        ctl.Width = ctl.Width + e.X - p1.X;
                        ctl.Height = ctl.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        ctl.Width = ctl.Width + e.X - p1.X;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    // Moving a top or left edge shifts the origin along with the pointer. As in
                    // dragging, the delta against p is added to Top or Left and subtracted from
                    // Height or Width, which keeps the opposite edge in place.
                    case EnumMousePointPosition.MouseSizeTop:
                        ctl.Top = ctl.Top + (e.Y - p.Y);
                        ctl.Height = ctl.Height - (e.Y - p.Y);
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        ctl.Left = ctl.Left + e.X - p.X;
                        ctl.Width = ctl.Width - (e.X - p.X);
                        break;
                    // Mixed corners combine the two rules: the left or top part uses p, the right
                    // or bottom part uses p1, and p1 is refreshed.
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        ctl.Left = ctl.Left + e.X - p.X;
                        ctl.Width = ctl.Width - (e.X - p.X);
                        ctl.Height = ctl.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        ctl.Top = ctl.Top + (e.Y - p.Y);
                        ctl.Width = ctl.Width + (e.X - p1.X);
                        ctl.Height = ctl.Height - (e.Y - p.Y);
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        ctl.Left = ctl.Left + e.X - p.X;
                        ctl.Top = ctl.Top + (e.Y - p.Y);
                        ctl.Width = ctl.Width - (e.X - p.X);
                        ctl.Height = ctl.Height - (e.Y - p.Y);
                        break;
                }
                // After any left-button change the control is held to at least 10 pixels in each
                // direction.
                if (ctl.Width < 10)
                    ctl.Width = 10;
                if (ctl.Height < 10)
                    ctl.Height = 10;
            }
            else
            {
                // change cursor to let user know which direction he(she) can resize it.
                m_MousePointPosition = MousePointPosition(ctl.Size, e);
                // The edge mode is reclassified only while the left button is up, so the mode
                // chosen just before a press stays fixed for the whole drag. Opposite edges share
                // a cursor shape.
                switch (m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseSizeNone:
                        this.Cursor = Cursors.Arrow;	// change cursor to normal style
                        break;
                    case EnumMousePointPosition.MouseDrag:
                        this.Cursor = Cursors.SizeAll;	// change cursor to drag style
                        break;
                    case EnumMousePointPosition.MouseSizeBottom:
                        this.Cursor = Cursors.SizeNS;	// change cursor to resize style ( | )
                        break;
                    case EnumMousePointPosition.MouseSizeTop:
                        this.Cursor = Cursors.SizeNS;	// change cursor to resize style ( | )
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        this.Cursor = Cursors.SizeWE;	// change cursor to resize style ( — )
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        this.Cursor = Cursors.SizeWE;	// change cursor to resize style ( — )
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        this.Cursor = Cursors.SizeNESW;	// change cursor to resize style ( / )
                        break;
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        this.Cursor = Cursors.SizeNWSE;	// change cursor to resize style ( \ )
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        this.Cursor = Cursors.SizeNWSE;	// change cursor to resize style ( \ )
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        this.Cursor = Cursors.SizeNESW;	// change cursor to resize style ( / )
                        break;
                }
            }
        }

        #endregion

        #region node image

        /// <summary>
        /// Searches every subtree of advTree1 for nodes whose Name equals the trimmed
        /// "drawingId|round" key and gives them the state image. Root nodes themselves are not
        /// compared, only their descendants.
        /// </summary>
        public void SetNodeImage(string tzIdAndSclc, int stateImage)
        {
            foreach (Node node in advTree1.Nodes)
            {
                NextNodes(node, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// Compares the direct children first, then recurses into each, which covers every depth
        /// below the root. Every match gets the image and is selected, so with duplicate names the
        /// last one reached stays selected.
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
            foreach (Node node2 in node.Nodes)
            {
                NextNodes(node2, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// A null node is ignored. A matching node is expanded and given the image for stateImage,
        /// and the state number is kept as a string in the image's Tag.
        /// </summary>
        public void ShowNodesImage(Node node, int stateImage)
        {
            if (node != null)
            {
                node.Expand();
                node.Image = DataUtility.GetYjImage(stateImage);
                node.Image.Tag = Utilities.ToString2(stateImage);
            }
        }
        #endregion

        #region 检查在线文件是否存在

        /// <summary>
        /// Returns true only when a response is obtained. Any exception gives false, including the
        /// WebException that HTTP requests raise for error status codes. The response is closed in
        /// finally.
        /// </summary>
        private bool JudgeFileExist(string url)
        {
            bool bResult = false;
            System.Net.WebResponse wResp = null;
            try
            {
                System.Net.WebRequest wReq = System.Net.WebRequest.Create(url);

                wResp = wReq.GetResponse();
                bResult = wResp == null ? false : true;

            }
            catch (System.Exception)
            {
                bResult = false;
            }
            finally
            {
                if (wResp != null)
                    wResp.Close();
            }
            return bResult;
        }
        #endregion

        #region 下载文件
        private void DownFile(string xmid, string fileName,string localPath)
        {
            string uploadUrl = String.Empty;
            string pdfurl = String.Empty;
            // Escapes the file name for a URL path, so "a b.pdf" becomes "a%20b.pdf".
            fileName = Uri.EscapeDataString(fileName);
            // Local paths containing a "\勘察\" segment use the _kcxmid project when one is set: the
            // signed URL is tried first, and the upload URL is used if JudgeFileExist reports it
            // unreachable. Other paths use the given xmid and the upload URL only. In both cases
            // the "{StorTzFileVirtualPath}" placeholder is replaced by the project's storage path,
            // then "projectId/fileName" is appended.
            if (localPath.Contains("\\勘察\\")&& !string.IsNullOrEmpty(_kcxmid))
            {
                string storTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(_kcxmid);
                uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", storTzFileVirtualPath);
                string signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", storTzFileVirtualPath);
                pdfurl = signedUrl + _kcxmid + "/" + fileName;
                if (!JudgeFileExist(pdfurl))
                {
                    pdfurl = uploadUrl + _kcxmid + "/" + fileName;
                }
            }
            else
            {
                string storTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);
                uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", storTzFileVirtualPath);
                pdfurl = uploadUrl + xmid + "/" + fileName;
            }
            // The download runs in a modal dialog, so this method returns only after the dialog
            // closes.
            FrmDownLoadAsync frm = new FrmDownLoadAsync(pdfurl, localPath, true);
            DialogResult tag = frm.ShowDialog();
            if (tag == DialogResult.OK)
            {
            }
        }
        #endregion

        #region  界面控件操作

        /// <summary>
        /// 获取界面控件的数据
        /// </summary>
        /// <returns></returns>
        public List<IDataItem> GetControlValue()
        {
            // Collects name/value pairs from each child of PanelXmxx. Every child is cast to
            // Panel, so any other control type there throws InvalidCastException.
            List<IDataItem> pInfo = new List<IDataItem>();
            foreach (var item in PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(((Panel)item).Tag)))
                {
                    // A panel Tag has the form "kind|field". "chl" stores the checked checkbox
                    // tags, "rbl" the checked radio's tag and "cmb" each ComboBox's SelectedValue,
                    // all under that field name; other kinds add nothing. For the three known
                    // kinds, a Tag without '|' makes pnlTag[1] throw.
                    string[] pnlTag = Utilities.ToString2(((Panel)item).Tag).Split('|');
                    switch (pnlTag[0])
                    {
                        case "chl":
                            DataUtility.AddDataItem(pInfo, pnlTag[1], GetCheckBoxListValue((Panel)item));
                            break;
                        case "rbl":
                            DataUtility.AddDataItem(pInfo, pnlTag[1], GetRadioButtonValue((Panel)item));
                            break;
                        case "cmb":
                            foreach (Control conItem in ((Panel)item).Controls)
                            {
                                if (conItem is ComboBox)
                                {
                                    DataUtility.AddDataItem(pInfo, pnlTag[1], Utilities.ToString2(((ComboBox)conItem).SelectedValue));
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // An untagged panel contributes every child except LabelX, using the child's
                    // Tag as the field name and its Text as the value.
                    foreach (Control conItem in ((Panel)item).Controls)
                    {
                        if (!(conItem is LabelX))
                        {
                            DataUtility.AddDataItem(pInfo, Utilities.ToString2(conItem.Tag), Utilities.ToString2(conItem.Text));
                        }
                    }
                }
            }
            return pInfo;
        }
        /// <summary>
        /// 获取checkboxlist值
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private string GetCheckBoxListValue(Panel pnl)
        {
            // Checked boxes tagged A and B give "A|B|", with a trailing '|'. If no box is checked
            // the result is an empty string.
            string str = string.Empty;
            foreach (Control item in pnl.Controls)
            {
                if (item is CheckBoxX)
                {
                    CheckBoxX chk = item as CheckBoxX;
                    if (chk.Checked)
                    {
                        str += chk.Tag.ToString() + "|";
                    }
                }
            }
            return str;
        }
        /// <summary>
        /// 获取RadioButtonList值
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private string GetRadioButtonValue(Panel pnl)
        {
            // The last checked RadioButton in control order wins; the result is an empty string if
            // none is checked.
            string str = string.Empty;
            foreach (Control item in pnl.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton rb = item as RadioButton;
                    if (rb.Checked)
                    {
                        str = rb.Tag.ToString();
                    }
                }
            }
            return str;
        }
        /// <summary>
        /// 设置panel中控件的值
        /// </summary>
        /// <param name="dt_Xmxx"></param>
        private void SetPanelValue(DataTable dt_Xmxx)
        {
            // Mirrors GetControlValue, reading from the first row of dt_Xmxx under the same Tag
            // rules. The table needs at least one row and every column the Tags name.
            foreach (Panel pnl in PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(pnl.Tag)))
                {
                    string[] pnlTag = Utilities.ToString2(pnl.Tag).Split('|');
                    switch (pnlTag[0])
                    {
                        case "chl":
                            // The stored value is split on '|', and each part checks the CheckBoxX
                            // with the same Tag. Boxes are only ever checked here, never cleared,
                            // so earlier ticks remain. The trailing '|' written by
                            // GetCheckBoxListValue yields an empty last part, which matches only a
                            // box with an empty Tag.
                            string[] chl = Utilities.ToString2(dt_Xmxx.Rows[0][pnlTag[1]]).Split('|');
                            for (int i = 0; i < chl.Length; i++)
                            {
                                foreach (Control cItem in pnl.Controls)
                                {
                                    if (cItem is CheckBoxX)
                                    {
                                        if (chl[i] == Utilities.ToString2(cItem.Tag))
                                        {
                                            ((CheckBoxX)cItem).Checked = true;
                                        }
                                    }
                                }
                            }
                            break;
                        case "rbl":
                            foreach (Control rblItem in pnl.Controls)
                            {
                                if (rblItem is RadioButton)
                                {
                                    // Checks the radio whose Tag equals the stored value, compared
                                    // as strings.
                                    if (Utilities.ToString2(rblItem.Tag) == Utilities.ToString2(dt_Xmxx.Rows[0][pnlTag[1]]))
                                    {
                                        ((RadioButton)rblItem).Checked = true;
                                    }
                                }
                            }
                            break;
                        case "cmb":
                            // Each ComboBox receives the stored value as a string SelectedValue;
                            // whether it matches depends on the combo's bound ValueMember.
                            foreach (Control cItem in pnl.Controls)
                            {
                                if (cItem is ComboBox)
                                {
                                    ((ComboBox)cItem).SelectedValue = Utilities.ToString2(dt_Xmxx.Rows[0][pnlTag[1]]);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    foreach (Control lbItem in pnl.Controls)
                    {
                        if (!(lbItem is LabelX))
                        {
                            // Each non-label control's Text is taken from the column named by its
                            // Tag.
                            lbItem.Text = Utilities.ToString2(dt_Xmxx.Rows[0][Utilities.ToString2(lbItem.Tag)]);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
