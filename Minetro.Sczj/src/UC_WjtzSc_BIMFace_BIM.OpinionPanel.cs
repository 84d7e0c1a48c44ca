/*
 * Backs the review-opinion editor and the drawing tree around it: it validates and saves an
 * opinion, fills the opinion-detail dropdown, shows or hides the floating editor, lets a control
 * be moved and resized with the mouse, and fills or reads the project-info panels. btn_Save_Click
 * reads two pipe-joined strings, tzIdAndSclc ("drawing id|round") and panelFloat.Tag ("opinion
 * id|unique name"). It checks ownership, optionally updates the drawing record through
 * WebDAL.UpdateTzxx, then updates or creates the opinion and reloads the list with LoadYjxx. The
 * mouse handlers share p, p1 and m_MousePointPosition: a move without a button classifies the
 * cursor spot, the press records anchors, and a left-button move resizes or drags. GetControlValue
 * and SetPanelValue mirror each other through "kind|field" Tags on the PanelXmxx child panels.
 */
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Minetro.Sczj;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM : UserControl
    {
        /// <summary>
        /// 批注可移动
        /// </summary>
        private enum EnumMousePointPosition
        {
            /// <summary>
            /// The eight MouseSize values name the edge or corner band (within 5 pixels of the
            /// border) that MousePointPosition found under the cursor; each selects a different
            /// resize formula in MyMouseMove.
            /// </summary>
            MouseSizeTop,
            MouseSizeTopRight,
            MouseSizeRight,
            MouseSizeBottomRight,
            MouseSizeBottom,
            MouseSizeBottomLeft,
            MouseSizeLeft,
            MouseSizeTopLeft,
            /// <summary>
            /// Interior of the control: a left-button move shifts Left/Top without changing the
            /// size.
            /// </summary>
            MouseDrag,
            //正常状态
            MouseSizeNone
        }

        #region 保存编辑的意见
        /// <summary>
        /// 保存编辑的意见
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            //轮次只能更新当前轮次
            if (!string.IsNullOrEmpty(this.tzIdAndSclc) && !string.IsNullOrEmpty(this.tzIdAndSclc.Split('|')[1]) && this.tzIdAndSclc.Split('|')[1] != this._sclc_com.ToString())
            {
                // tzIdAndSclc must contain a '|' when non-empty, because index 1 is read. When its
                // round part is set and differs from _sclc_com, nothing is saved; for example,
                // "abc|2" with _sclc_com 3 stops here.
                MessageBoxEx.Show("只能更新当前轮次的意见信息！");
            }
            else
            {
                // Stays an empty table when tzIdAndSclc is empty, so the later HasData checks skip
                // every 技术审查文件 branch.
                DataTable dtResult = new DataTable();
                if (!string.IsNullOrEmpty(this.tzIdAndSclc))
                {
                    //表示是从右侧列表面板中填写意见
                    List<IDataItem> dataList = new List<IDataItem>();
                    DataUtility.AddDataItem(dataList, "TzxxID", Utilities.ToString2(this.tzIdAndSclc.Split('|')[0]));
                    DataUtility.AddDataItem(dataList, "sclc", Utilities.ToString2(this.tzIdAndSclc.Split('|')[1]));
                    // The drawing record for this id and round; Rows[0] below assumes the read
                    // returns at least one row.
                    dtResult = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataList))).ResultObject;
                    //工程类型 不等于无需审查 不等于人防
                    //施工图-----判断本人是否可以先图纸上面添加审查意见，如果本人是修图之后的该图纸的审查人则只能在右侧直接添加审查意见
                    if ((Utilities.ToString2(dtResult.Rows[0]["Sczy_code"]) != this._sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dtResult.Rows[0]["Sczy_code"]) != this._sczy_com && this._sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() && this._gclb_com != Common.GclbType.LJ.ToString()) && Utilities.ToString2(dtResult.Rows[0]["CodeDesc"]) != "技术审查文件")
                    {
                        // Reached when all of the following hold: the drawing's specialty code
                        // differs from _sczy_com, the 人防 code prefixed to that specialty also
                        // differs from _sczy_com, the user is not 消防, the project category is not
                        // LJ, and the drawing is not a 技术审查文件. The editor is then hidden and
                        // nothing is saved.
                        MessageBoxEx.Show("请修改本专业的图纸上的意见！");
                        this.HideSCYJForm();
                        return;
                    }
                }
                //技术审查文件不可以修改其他人添加的替代意见
                if (Utilities.HasData(dtResult) && Utilities.ToString2(dtResult.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    string scyjbId = string.Empty;
                    // panelFloat.Tag must contain a '|'; the opinion-id part is empty for a new
                    // opinion, so the ownership check runs only when editing an existing one.
                    scyjbId = Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                    if (!string.IsNullOrEmpty(scyjbId))
                    {
                        DataTable dtScyjb = WebDAL.ReadScyjbBYScyjbID(scyjbId).ResultObject;
                        if (Utilities.HasData(dtScyjb))
                        {
                            string scjlbID = dtScyjb.Rows[0]["ScjlbID"].ToString();
                            if (this._scjlbID != scjlbID)
                            {
                                // On a 技术审查文件, an existing opinion can be changed only when its
                                // ScjlbID equals this reviewer's _scjlbID.
                                MessageBoxEx.Show("技术审查文件不允许修改其他审查人意见！");
                                this.panelFloat.Hide();
                                return;
                            }
                        }
                    }
                }
                //判断 审查意见不为空 
                if (string.IsNullOrEmpty(txt_Scyj.Text.Trim()))
                {
                    // Whitespace-only text counts as empty; the editor stays open so the user can
                    // fill it in.
                    MessageBoxEx.Show("审查意见不能为空，请填写！");
                }
                else
                {
                    List<IDataItem> dataitem = new List<IDataItem>();
                    // Takes the Tag of the checked radio in panel1; if none is checked the type is
                    // sent as an empty string.
                    string yjfl_com = string.Empty;
                    //获取意见类型
                    foreach (Control item in panel1.Controls)
                    {
                        if (item is RadioButton)
                        {
                            RadioButton rdobtn = item as RadioButton;
                            //选中的意见类型
                            if (rdobtn.Checked)
                            {
                                yjfl_com = rdobtn.Tag.ToString();
                            }
                        }
                    }
                    //工程ID
                    DataUtility.AddDataItem(dataitem, "dtgcID", this._dtgcId);
                    if (!string.IsNullOrEmpty(this.tzIdAndSclc))
                    {
                        //图纸Id
                        DataUtility.AddDataItem(dataitem, "TzxxID", this.tzIdAndSclc.Split('|')[0].ToString());
                    }
                    DataUtility.AddDataItem(dataitem, "scjlbID", this._scjlbID);
                    DataUtility.AddDataItem(dataitem, "scr_sf", this._scrsf);
                    DataUtility.AddDataItem(dataitem, "scyjfl_com", yjfl_com);
                    // The opinion number field is filled with the current round number.
                    DataUtility.AddDataItem(dataitem, "scyjbh", this._sclc_com.ToString());
                    DataUtility.AddDataItem(dataitem, "gfbh", txt_gfbh.Text);
                    DataUtility.AddDataItem(dataitem, "gfmc", txt_gfmc.Text);
                    DataUtility.AddDataItem(dataitem, "wftwh", txt_wftwh.Text);
                    // Checkbox states are sent as "1" or "0" through ToInt32 of the bool.
                    DataUtility.AddDataItem(dataitem, "qtaqfl_com", Bigdesk8.Utilities.ToString2(Bigdesk8.Utilities.ToInt32(chk_sfAqyh.Checked)));
                    //是否替代意见
                    DataUtility.AddDataItem(dataitem, "sfjryjs", Bigdesk8.Utilities.ToString2(Bigdesk8.Utilities.ToInt32(chk_sfjryjs.Checked)));
                    //意见类型
                    DataUtility.AddDataItem(dataitem, "qtfl_com", Bigdesk8.Utilities.ToString2(ddl_yjfl.SelectedValue));
                    //审查意见
                    DataUtility.AddDataItem(dataitem, "scyj", txt_Scyj.Text.Trim());
                    //CAD更新保存-视条桌图形ID
                    if (!string.IsNullOrEmpty(Bigdesk8.Utilities.ToString2(panelFloat.Tag).Split('|')[1]))
                    {
                        // UniqueName is sent only when the Tag's second part is non-empty; a new
                        // opinion without a shape keeps whatever the server defaults to.
                        DataUtility.AddDataItem(dataitem, "UniqueName", Bigdesk8.Utilities.ToString2(panelFloat.Tag).Split('|')[1]);
                    }
                    //意见ID
                    string _scyjbId = Bigdesk8.Utilities.ToString2(panelFloat.Tag).Split('|')[0];
                    //视条图形ID
                    string strUniqueName = Bigdesk8.Utilities.ToString2(panelFloat.Tag).Split('|')[1];
                    //意见是在用CAD打开进行批注并填写意见，修改其更新图形更新视条状态
                    if (!string.IsNullOrEmpty(tzIdAndSclc))
                    {
                        // The drawing's tree node gets state image 1 before any server call, so
                        // the mark stays even if the save later fails.
                        SetNodeImage(tzIdAndSclc, 1);
                    }
                    try
                    {
                        // Remains null when there is no unique name; the drawing update is then
                        // skipped and the null check below goes straight on to saving the opinion.
                        SimpleResult tzResult = null;
                        //凡是新增意见改变图纸扫查情况
                        if (!string.IsNullOrEmpty(strUniqueName))
                        {
                            //标注XML信息 避免数据库存储删除字段
                            string AnnotXML = string.Empty;
                            // AnnotXML stays an empty string in every branch and is written into
                            // the annotation-XML columns together with the review flags.
                            if (Utilities.HasData(dtResult) && Utilities.ToString2(dtResult.Rows[0]["CodeDesc"]) == "技术审查文件")
                            {
                                //更新图纸信息的扫查状态为1
                                List<IDataItem> List_Tzxx = new List<IDataItem>();
                                // 技术审查文件 drawings update both the unsuffixed column set and the _0
                                // column set with the same values.
                                DataUtility.AddDataItem(List_Tzxx, "AnnotXML", AnnotXML);
                                DataUtility.AddDataItem(List_Tzxx, "sfcy", "1");
                                DataUtility.AddDataItem(List_Tzxx, "Sfzg", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                DataUtility.AddDataItem(List_Tzxx, "AnnotXML_0", AnnotXML);
                                DataUtility.AddDataItem(List_Tzxx, "Sfcy_0", "1");
                                DataUtility.AddDataItem(List_Tzxx, "Sfzg_0", Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                // Id and round come from tzIdAndSclc; the round is parsed to int,
                                // so a non-numeric round reaches the server as whatever ToInt32
                                // yields.
                                tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(this.tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(List_Tzxx)));
                            }
                            else
                            {
                                //如果为消防专业，则更新专属字段为消防的.
                                if (this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                                {
                                    //更新图纸信息的扫查状态为1
                                    List<IDataItem> List_Tzxx = new List<IDataItem>();
                                    // 消防 columns carry the reviewer identity as a suffix; for
                                    // example, _scrsf "2" writes xfsc_AnnotXML_2, xfsc_sfcy_2 and
                                    // xfsc_Sfzg_2.
                                    DataUtility.AddDataItem(List_Tzxx, "xfsc_AnnotXML_" + this._scrsf, AnnotXML);
                                    DataUtility.AddDataItem(List_Tzxx, "xfsc_sfcy_" + this._scrsf, "1");
                                    DataUtility.AddDataItem(List_Tzxx, "xfsc_Sfzg_" + this._scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                    tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(this.tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(List_Tzxx)));

                                }
                                else if (this._sczy_com.Substring(0, 1) == Utilities.ToInt32(Common.Xmsczy.人防).ToString())
                                {
                                    //更新图纸信息的扫查状态为1
                                    List<IDataItem> List_Tzxx = new List<IDataItem>();
                                    // Chosen when the first character of _sczy_com equals the 人防
                                    // code, so composite specialty codes starting with it use the
                                    // mfsc_ columns.
                                    DataUtility.AddDataItem(List_Tzxx, "mfsc_AnnotXML_" + this._scrsf, AnnotXML);
                                    DataUtility.AddDataItem(List_Tzxx, "mfsc_sfcy_" + this._scrsf, "1");
                                    DataUtility.AddDataItem(List_Tzxx, "mfsc_Sfzg_" + this._scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                    tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(this.tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(List_Tzxx)));
                                }
                                else
                                {
                                    //更新图纸信息的扫查状态为1
                                    List<IDataItem> List_Tzxx = new List<IDataItem>();
                                    // All other specialties use the plain column names with the
                                    // identity suffix, such as sfcy_2.
                                    DataUtility.AddDataItem(List_Tzxx, "AnnotXML_" + this._scrsf, AnnotXML);
                                    DataUtility.AddDataItem(List_Tzxx, "sfcy_" + this._scrsf, "1");
                                    DataUtility.AddDataItem(List_Tzxx, "Sfzg_" + this._scrsf, Utilities.ToInt32(Common.Tzscjl.整改).ToString());
                                    tzResult = WebDAL.UpdateTzxx(Utilities.ToString2(this.tzIdAndSclc.Split('|')[0]), Utilities.ToInt32(this.tzIdAndSclc.Split('|')[1]), DataUtility.ToJson(DataUtility.ToDataTable(List_Tzxx)));
                                }
                            }
                        }
                        // A failed drawing update stops here: the opinion is neither updated nor
                        // created, but the list is still reloaded below.
                        if (tzResult != null && !tzResult.ResultCode)
                        {
                            MessageBoxEx.Show("意见填写失败！" + tzResult.ResultMessage);
                        }
                        else if (!string.IsNullOrEmpty(_scyjbId))
                        {
                            // An existing opinion id means an in-place update; the editor hides
                            // only when the update succeeds.
                            var resultMsg = WebDAL.UpdateScyjb(_scyjbId, DataUtility.ToJson(DataUtility.ToDataTable(dataitem)));
                            if (resultMsg.ResultCode)
                            {
                                MessageBoxEx.Show("意见更新成功！");
                                this.panelFloat.Hide();
                            }
                            else
                            {
                                MessageBoxEx.Show("意见更新失败！" + resultMsg.ResultMessage);
                            }
                        }
                        else
                        {
                            // A new opinion first gets an ordering value from the server for this
                            // project, round, specialty and reviewer identity, added as
                            // yjOrder_Temp.
                            DataUtility.AddDataItem(dataitem, "yjOrder_Temp", WebDAL.GetScyjOrderID(_xmid, _sclc_com, _sczy_com, _scrsf).ResultObject);
                            var rt = WebDAL.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(dataitem)));
                            if (rt.ResultCode)
                            {
                                _scyjbId = rt.ResultMessage;
                                // On success the editor is hidden without a message, unlike the
                                // update path.
                                this.HideSCYJForm();
                            }
                            else
                            {
                                MessageBoxEx.Show("意见填写失败！" + rt.ResultMessage);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any exception from the calls above ends in the same generic message; the
                        // list reload after it still runs.
                        MessageBoxEx.Show("意见填写失败！");
                    }
                    // Runs after every save attempt that passed the empty-text check, whether it
                    // succeeded or failed.
                    LoadYjxx();
                }
            }
        }
        #endregion
        #region 关闭意见tips窗口
        /// <summary>
        /// 关闭意见tips窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Colse_Click(object sender, EventArgs e)
        {
            // Hides both the panel and, if created, the host FrmSCYJ window.
            this.HideSCYJForm();
        }
        #endregion
        /// <summary>
        /// 绑定下拉框
        /// </summary>
        /// <param name="control"></param>
        /// <param name="sourceTable"></param>
        /// <param name="isAddSpace"></param>
        private void BindCombox(ComboBox control, DataTable sourceTable, bool isAddSpace)
        {
            // The blank row goes into the caller's own table at index 0, so the dropdown can start
            // on no choice; the table must have Code and CodeInfo columns.
            if (isAddSpace)
            {
                DataRow dr = sourceTable.NewRow();
                dr["Code"] = string.Empty;
                dr["CodeInfo"] = string.Empty;
                sourceTable.Rows.InsertAt(dr, 0);
            }

            // ValueMember and DisplayMember name the same columns the blank row fills.
            control.DataSource = sourceTable;
            control.ValueMember = "Code";
            control.DisplayMember = "CodeInfo";
        }
        /// <summary>
        /// 意见类型加载意见明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // Reads the checked radio's Tag instead of using sender. CheckedChanged also fires on
            // the radio being unchecked, and this way the lookup always finds the newly selected
            // type.
            string yjfl = string.Empty;
            //获取意见类型
            foreach (Control item in panel1.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton rdobtn = item as RadioButton;
                    //选中的意见类型
                    if (rdobtn.Checked)
                    {
                        yjfl = rdobtn.Tag.ToString();
                    }
                }
            }
            //根据专业、意见大类、操作人身份查询所有的意见明细描述
            DataTable dt_yjmx = WebDAL.Retrieve_Yjmx(this._sczy_com, yjfl, Global.gstrUserType).ResultObject;
            // Detail rows are filtered by specialty, opinion type and the global user type, with a
            // blank first entry.
            BindCombox(ddl_yjfl, dt_yjmx, true);
            //更改意见类型的时候，工勘编号/工勘名称/文号清空
            this.txt_gfbh.Text = string.Empty;
            this.txt_gfmc.Text = string.Empty;
            this.txt_wftwh.Text = string.Empty;
            //非工勘--禁止输入工勘编号/工勘名称/文号
            if (radioButton3.Checked)
            {
                // Only radioButton3 disables the three reference fields; every other type enables
                // them.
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

        /// <summary>
        /// 显示意见编辑窗口
        /// </summary>
        private void ShowSCYJForm()
        {
            this.panelFloat.Visible = true;
            // One FrmSCYJ is created lazily and reused on later shows.
            if (this._frmSCYJ == null)
            {
                _frmSCYJ = new FrmSCYJ();

            }
            _frmSCYJ.StartPosition = FormStartPosition.CenterScreen;
            // Clearing first and then adding moves panelFloat into the form as its only control;
            // Dock Fill sizes it to the window.
            _frmSCYJ.Controls.Clear();
            _frmSCYJ.Controls.Add(this.panelFloat);
            this.panelFloat.Dock = DockStyle.Fill;
            _frmSCYJ.Show();
            _frmSCYJ.BringToFront();
        }
        /// <summary>
        /// 隐藏审查意见编辑窗口
        /// </summary>
        private void HideSCYJForm()
        {
            // The form may still be null if the editor was never shown, hence the check.
            this.panelFloat.Hide();
            if (_frmSCYJ != null)
            {
                _frmSCYJ.Hide();
            }
        }
        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyMouseDown(object o, MouseEventArgs s)
        {
            // p is the press anchor kept for the whole gesture; p1 starts equal to it but is
            // advanced during bottom and right resizes. Both are in the control's own coordinates.
            p.X = s.X;
            p.Y = s.Y;
            p1.X = s.X;
            p1.Y = s.Y;
        }
        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyMouseLeave(object o, EventArgs s)
        {
            // Resets the remembered spot, so a later button move without a fresh hover does
            // nothing until the spot is classified again.
            m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;
            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Classifies a point in control coordinates against a 5-pixel border band; for example,
        /// with size 100x50, (2,48) gives BottomLeft, (50,20) gives MouseDrag and (97,3) gives
        /// TopRight.
        /// </summary>
        private EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            if (e.X >= -5 | e.X <= size.Width | e.Y >= -5 | e.Y <= size.Height)
            {
                // X is tested first and Y second, so corner bands win over edge bands where they
                // overlap.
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
        ///批注可移动
        /// </summary>
        private void MyMouseMove(object o, MouseEventArgs s)
        {
            // Sizes and moves the sender itself; it must be a Control.
            Control c = o as Control;
            if (s.Button == MouseButtons.Left)
            {
                switch (m_MousePointPosition)
                {
                    // The control moves with the mouse, so in its own coordinates the cursor stays
                    // near p, and the fixed anchor gives the step for each event.
                    case EnumMousePointPosition.MouseDrag:
                        {
                            c.Left = c.Left + s.X - p.X;
                            c.Top = c.Top + s.Y - p.Y;
                            break;
                        }
                    // A bottom edge does not move the origin, so the cursor's Y grows with the
                    // height; p1 is advanced after each event to get only the new step. For
                    // example, with p1.Y 40 and s.Y 45, the height grows by 5 and p1.Y becomes 45.
                    case EnumMousePointPosition.MouseSizeBottom:
                        {
                            c.Height = c.Height + s.Y - p1.Y;
                            //矩形大小可调 
                            p1.X = s.X;
                            p1.Y = s.Y;
                            break;
                        }
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        {
                            c.Width = c.Width + s.X - p1.X;
                            c.Height = c.Height + s.Y - p1.Y;
                            p1.X = s.X;
                            p1.Y = s.Y;
                            break;
                        }
                    case EnumMousePointPosition.MouseSizeRight:
                        {
                            c.Width = c.Width + s.X - p1.X;
                            p1.X = s.X;
                            p1.Y = s.Y;
                            break;
                        }
                    // Top and left edges move the origin along with the cursor, so the relative
                    // point returns near p and the fixed anchor works: with p.Y 2 and s.Y 7, Top
                    // rises by 5 and Height shrinks by 5.
                    case EnumMousePointPosition.MouseSizeTop:
                        {
                            c.Top = c.Top + (s.Y - p.Y);
                            c.Height = c.Height - (s.Y - p.Y);
                            break;
                        }
                    case EnumMousePointPosition.MouseSizeLeft:
                        {
                            c.Left = c.Left + s.X - p.X;
                            c.Width = c.Width - (s.X - p.X);
                            break;
                        }
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        {
                            c.Left = c.Left + s.X - p.X;
                            c.Width = c.Width - (s.X - p.X);
                            c.Height = c.Height + s.Y - p1.Y;
                            p1.X = s.X;
                            p1.Y = s.Y;
                            break;
                        }
                    case EnumMousePointPosition.MouseSizeTopRight:
                        {
                            // The top part uses the fixed anchor p and the right part uses the
                            // moving anchor p1, for the same reasons as the single edges.
                            c.Top = c.Top + (s.Y - p.Y);
                            c.Width = c.Width + (s.X - p1.X);
                            c.Height = c.Height - (s.Y - p.Y);
                            p1.X = s.X;
                            p1.Y = s.Y;
                            break;
                        }
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        {
                            c.Left = c.Left + s.X - p.X;
                            c.Top = c.Top + (s.Y - p.Y);
                            c.Width = c.Width - (s.X - p.X);
                            c.Height = c.Height - (s.Y - p.Y);
                            break;
                        }
                }
                // The 10-pixel minimum is applied after the move; on top or left resizes, Top or
                // Left has already shifted even when the size is clamped.
                if (c.Width < 10) c.Width = 10;//最小宽度  范围1~32767
                if (c.Height < 10) c.Height = 10;//最小高度 范围1~32767
            }
            else
            {
                // Without a pressed button only the spot is classified and remembered for the next
                // press-and-drag; the cursor is set on this UserControl, not on the sender.
                m_MousePointPosition = MousePointPosition(c.Size, s);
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
        /// 设置节点显示状态
        /// </summary>
        /// <param name="tzIdAndSclc"></param>
        /// <param name="stateImage"></param>
        public void SetNodeImage(string tzIdAndSclc, int stateImage)
        {
            // Root nodes are not compared themselves; only their descendants are searched.
            foreach (Node node in advTree1.Nodes)
            {
                NextNodes(node, tzIdAndSclc, stateImage);
            }
        }
        /// <summary>
        /// 下一节点
        /// </summary>
        /// <param name="node"></param>
        public void NextNodes(Node node, string tzIdAndSclc, int stateImage)
        {
            foreach (Node tempnode in node.Nodes)
            {
                // Only the search key is trimmed; every matching node gets the image and is
                // selected in turn, so the last match found stays selected.
                if (tempnode.Name == tzIdAndSclc.Trim())
                {
                    ShowNodesImage(tempnode, stateImage);
                    advTree1.SelectedNode = tempnode;
                }
            }
            // Children are checked before recursing, so matches are visited level by level inside
            // each branch.
            foreach (Node dnode in node.Nodes)
            {
                NextNodes(dnode, tzIdAndSclc, stateImage);
            }
        }
        /// <summary>
        /// 显示节点图片
        /// </summary>
        /// <param name="node"></param>
        /// <param name="stateImage"></param>
        public void ShowNodesImage(Node node, int stateImage)
        {
            if (node != null)
            {
                // Expanding shows the node's children; the state number is stored as a string in
                // the image's Tag so it can be read back from the node.
                node.Expand();
                node.Image = DataUtility.GetYjImage(stateImage);
                node.Image.Tag = Utilities.ToString2(stateImage);
            }
        }
        /// <summary>
        /// 验证文件是否存在
        /// </summary>
        /// <param name="url"></param>
        private bool JudgeFileExist(string url)
        {
            bool isExits = false;
            WebResponse res = null;
            try
            {
                // Uses the default request method, so the response is opened and then closed
                // without reading it. Any exception, including a WebException for a non-success
                // status, counts as not existing.
                WebRequest wr = WebRequest.Create(url);
                res = wr.GetResponse();
                isExits = res == null ? false : true;
            }
            catch (Exception)
            {
                isExits = false;
            }
            finally
            {
                if (res != null)
                {
                    res.Close();
                }
            }
            return isExits;
        }
        /// <summary>
        /// 文件下载--转移到施工图窗体
        /// </summary>
        private void DownFile(string xmid, string fileName, string localPath)
        {
            string fileIndex = string.Empty;
            //处理下载路劲
            string url = string.Empty;
            //勘察文件时先从勘察项目下载
            fileName = Uri.EscapeDataString(fileName);
            // Survey files (local path containing \勘察\, with a survey project id set) try the
            // signed URL first and fall back to the upload URL. Either URL has the form base +
            // project id + "/" + escaped name.
            if (localPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(this._kcxmid))
            {
                var storTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(this._kcxmid);
                //图纸上传url
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", storTzFileVirtualPath);
                //图纸预览url
                string signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", storTzFileVirtualPath);
                url = signedUrl + this._kcxmid + @"/" + fileName;
                if (!JudgeFileExist(url))//增加验证宏杉文件系统中是否存在
                {
                    url = uploadUrl + this._kcxmid + @"/" + fileName;
                }
            }
            else
            {
                // All other files go straight to the upload URL of the given project id.
                var storTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);
                //图纸上传url
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", storTzFileVirtualPath);
                url = uploadUrl + xmid + @"/" + fileName;
            }
            //调用异步服务端下载
            FrmDownLoadAsync frmSC = new FrmDownLoadAsync(url, localPath, true);
            DialogResult dResult = frmSC.ShowDialog();
            if (dResult == DialogResult.OK)
            {
            }
        }
        /// <summary>
        /// 获取界面控件的值
        /// </summary>
        /// <returns></returns>
        public List<IDataItem> GetControlValue()
        {
            List<IDataItem> dataitem = new List<IDataItem>();
            // Every child of PanelXmxx must be a Panel, or the foreach cast throws. A tagged
            // panel's Tag reads "kind|field", and the kind picks how its value is read.
            foreach (Panel item in PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(item.Tag)))
                {
                    string[] strArry = Utilities.ToString2(item.Tag).Split('|');
                    //解析控件类别 与 需要存储的字段名称
                    switch (strArry[0])
                    {
                        case "chl"://checklistbox
                            DataUtility.AddDataItem(dataitem, strArry[1], GetCheckBoxListValue(item));
                            break;
                        case "rbl":
                            DataUtility.AddDataItem(dataitem, strArry[1], GetRadioButtonValue(item));
                            break;
                        case "cmb":
                            // Each ComboBox in the panel adds its own item under the same field
                            // name.
                            foreach (Control ctrl in item.Controls)
                            {
                                if (ctrl is System.Windows.Forms.ComboBox)
                                {
                                    DataUtility.AddDataItem(dataitem, strArry[1], Utilities.ToString2(((System.Windows.Forms.ComboBox)ctrl).SelectedValue));
                                }
                            }
                            break;
                    }
                }
                else//标签
                {
                    // An untagged panel is read control by control: every non-LabelX child gives
                    // its Tag as the field name and its Text as the value.
                    foreach (Control ctrl in item.Controls)
                    {
                        if (!(ctrl is LabelX))
                        {
                            DataUtility.AddDataItem(dataitem, Utilities.ToString2(ctrl.Tag), Utilities.ToString2(ctrl.Text));
                        }
                    }
                }
            }
            return dataitem;
        }
        /// <summary>
        /// 获取多选框的值
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private string GetCheckBoxListValue(Panel pnl)
        {
            //------------权限信息：多个
            string rt = string.Empty;
            // Joins the Tags of checked boxes with a trailing pipe: with A and C checked the
            // result is "A|C|"; with none checked it is empty.
            foreach (Control ctrl in pnl.Controls)
            {
                if (ctrl is CheckBoxX)
                {
                    CheckBoxX chk = ctrl as CheckBoxX;
                    if (chk.Checked)
                    {
                        rt += chk.Tag.ToString() + "|";
                    }
                }
            }
            return rt;
        }
        /// <summary>
        /// 获取单选框的值
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private string GetRadioButtonValue(Panel pnl)
        {
            //--------------------------------编制深度：点值
            string rt = string.Empty;
            // If several radios in the panel are checked, the last one in control order wins; with
            // none checked it returns an empty string.
            foreach (Control ctrl in pnl.Controls)
            {
                if (ctrl is RadioButton)
                {
                    RadioButton rdo = ctrl as RadioButton;
                    if (rdo.Checked)
                    {
                        rt = rdo.Tag.ToString();
                    }
                }
            }
            return rt;
        }
        /// <summary>
        /// 用项目信息表的值设置项目信息界面的值
        /// </summary>
        /// <param name="dt_Xmxx"></param>
        private void SetPanelValue(DataTable dt_Xmxx)
        {
            // Mirrors GetControlValue and reads only row 0, so dt_Xmxx needs at least one row and
            // a column for every field named in the Tags.
            foreach (Panel item in PanelXmxx.Controls)
            {
                //存放复选框需设置的值的数组
                if (!string.IsNullOrEmpty(Utilities.ToString2(item.Tag)))
                {
                    string[] strArry = Utilities.ToString2(item.Tag).Split('|');
                    //解析控件类别 与 需要存储的字段名称
                    switch (strArry[0])
                    {
                        case "chl"://checklistbox
                            // Splitting a stored "A|C|" yields "A", "C" and an empty string;
                            // checkboxes are only checked here, never cleared, so earlier checks
                            // remain.
                            string[] strValuearry = Utilities.ToString2(dt_Xmxx.Rows[0][strArry[1]]).Split('|');
                            //遍历所有的控件去匹配所选的值
                            for (int j = 0; j < strValuearry.Length; j++)
                            {
                                foreach (Control ctrl in item.Controls)
                                {
                                    //复选框才进行匹配 设置选中
                                    if (ctrl is CheckBoxX)
                                    {
                                        if (strValuearry[j] == Utilities.ToString2(ctrl.Tag))
                                        {
                                            ((CheckBoxX)ctrl).Checked = true;
                                        }
                                    }
                                }
                            }
                            break;
                        case "rbl":
                            foreach (Control ctrl in item.Controls)
                            {
                                if (ctrl is RadioButton)
                                {
                                    // A radio is checked when its Tag equals the stored value;
                                    // with no match, none is changed.
                                    if (Utilities.ToString2(ctrl.Tag) == Utilities.ToString2(dt_Xmxx.Rows[0][strArry[1]]))
                                    {
                                        ((RadioButton)ctrl).Checked = true;
                                    }
                                }
                            }
                            break;
                        case "cmb":
                            foreach (Control ctrl in item.Controls)
                            {
                                if (ctrl is ComboBox)
                                {
                                    ((ComboBox)ctrl).SelectedValue = Utilities.ToString2(dt_Xmxx.Rows[0][strArry[1]]);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else//标签 设置其中的控件即可
                {
                    foreach (Control ctrl in item.Controls)
                    {
                        if (!(ctrl is LabelX))
                        {
                            // Labels are skipped; every other control's Tag names the column whose
                            // value becomes its Text.
                            ctrl.Text = Utilities.ToString2(dt_Xmxx.Rows[0][Utilities.ToString2(ctrl.Tag)]);
                        }
                    }
                }
            }
        }
    }
}
