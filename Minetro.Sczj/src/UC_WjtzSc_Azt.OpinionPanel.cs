/*
 * Supports a review user control with several jobs: marking tree nodes with state icons, finding
 * and downloading drawing files from a remote store, moving form values between panels and a data
 * row, filling combo boxes from code tables, and letting the user drag or resize controls with the
 * mouse. Panel Tag strings decide how values are read and written. A tag of the form "kind|field"
 * picks checkbox-list, radio-group or combo handling, while in an untagged panel each non-label
 * control's own Tag names its field. The mouse handlers share the points p and p1 and the
 * m_MousePointPosition state. MyMouseDown must record the press before a left-button move uses
 * those points.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Bigdesk8;
using Bigdesk8.Data;
using System.IO;
using System.Collections.Generic;
using DevComponents.DotNetBar;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_Azt : UserControl
    {
        #region 设置节点图标
        //设置树节点显示标志
        public void SetNodeImage(string tzIdAndSclc, int stateImage)
        {
            // Root nodes are only containers here: NextNodes compares their descendants, never the
            // roots themselves.
            foreach (DevComponents.AdvTree.Node rootNode in advTree1.Nodes)   //遍历树VIEW根节点
            {
                NextNodes(rootNode, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// Walks the subtree depth-first. It first checks the direct children of the node against
        /// the trimmed key, then recurses into each child, so every matching node at any depth gets
        /// the icon. If several nodes share the name, the last one visited stays selected.
        /// </summary>
        public void NextNodes(DevComponents.AdvTree.Node node, string tzIdAndSclc, int stateImage)
        {
            foreach (DevComponents.AdvTree.Node childNode in node.Nodes)
            {
                // Only the key is trimmed; node names are compared exactly as stored.
                if (childNode.Name == tzIdAndSclc.Trim())        //显示节点图标
                {
                    ShowNodesImage(childNode, stateImage);
                    // Selection follows each match, so the tree ends up focused on the most
                    // recently marked node.
                    this.advTree1.SelectedNode = childNode;
                }
            }
            foreach (DevComponents.AdvTree.Node childNode in node.Nodes)
            {
                NextNodes(childNode, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// A null node is ignored. Otherwise the node is expanded and its image is replaced with
        /// the one for the state. The state number is also stored as text in Image.Tag so the state
        /// can be read back later; for example, stateImage 3 gives Tag "3".
        /// </summary>
        public void ShowNodesImage(DevComponents.AdvTree.Node node, int stateImage)
        {
            if (node != null)
            {
                node.Expand();
                node.Image = DataUtility.GetYjImage(stateImage);
                node.Image.Tag = Utilities.ToString2(stateImage);
            }
        }
        #endregion

        #region 判断及下载文件
        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private bool JudgeFileExist(string url)
        {
            // Probes the URL by sending a request and treating any response as "exists". Any
            // exception counts as "missing"; with HTTP URLs this includes error statuses such as
            // 404, which WebRequest raises as WebException.
            bool result = false;
            System.Net.WebResponse webResp = null;
            try
            {
                var webReq = System.Net.WebRequest.Create(url);
                webResp = webReq.GetResponse();
                result = webResp != null ? true : false;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // Closing the response in finally releases the connection whether or not the probe
                // succeeded.
                if (webResp != null)
                {
                    webResp.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the remote URL for one file and then opens a modal download form that saves it to
        /// localPath. The URL is the configured base with its {StorTzFileVirtualPath} placeholder
        /// filled in for the project, then the project id and the escaped file name.
        /// </summary>
        private void DownFile(string xmid, string fileName, string localPath)
        {
            string tzUrl = string.Empty;
            string tzSignedDownUrl = string.Empty;
            // Escaping keeps spaces and non-ASCII characters valid in the URL path; for example,
            // "a b.pdf" becomes "a%20b.pdf".
            fileName = Uri.EscapeDataString(fileName);

            //施工图设计阶段，施工图设计审查将勘察文件全部进行拷贝，为了下载对应阶段（勘察设计）的文件，再修改对应的url
            if (localPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(this._kcxmid))
            {
                // When the local target lies under a 勘察 folder and _kcxmid is set, the file is
                // looked up under that id rather than xmid. The signed folder is tried first, and
                // the plain upload folder is used only when the probe fails. Each such download
                // therefore costs one extra request.
                string StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(_kcxmid);
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                string signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                tzSignedDownUrl = signedUrl + _kcxmid + "/" + fileName;  //先下载签章文件
                if (!JudgeFileExist(tzSignedDownUrl))
                {
                    tzSignedDownUrl = uploadUrl + _kcxmid + "/" + fileName;
                }
            }
            else
            {
                // In all other cases the plain upload folder under xmid is used with no probe; for
                // example, uploadUrl + xmid + "/a%20b.pdf".
                string StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                tzSignedDownUrl = uploadUrl + xmid + "/" + fileName;
            }

            FrmDownLoadAsync frm = new FrmDownLoadAsync(tzSignedDownUrl, localPath, true);
            // ShowDialog blocks this method until the download form is closed.
            frm.ShowDialog();
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="localPath"></param>
        private void DownZcxcl(string fileName, string localPath)
        {
            // Fetches the whole file as bytes through WebDAL and writes it to disk only when the
            // buffer is non-empty, so an empty result leaves no file behind.
            byte[] buffer = WebDAL.DownloadFile_Zcxcl(fileName).ResultObject;
            if (!Utilities.IsEmpty(buffer))
            {
                // FileMode.CreateNew throws IOException if a file already exists at localPath, so
                // callers must pick a fresh path.
                FileStream stream = new FileStream(localPath, FileMode.CreateNew);
                stream.Write(buffer, 0, buffer.Length);
                stream.Flush();
                stream.Close();
            }
        }
        #endregion

        #region 获取画面控件值，赋值方法

        /// <summary>
        /// Collects field/value pairs from every panel inside PanelXmxx in control order. The
        /// foreach cast requires every direct child of PanelXmxx to be a Panel, otherwise an
        /// InvalidCastException is thrown.
        /// </summary>
        public List<IDataItem> GetControlValue()
        {
            List<IDataItem> controlValue = new List<IDataItem>();
            foreach (Panel pnl in this.PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(pnl.Tag)))
                {
                    // The tag is split on '|': element 0 is the kind and element 1 is the field
                    // name, so a tag such as "chl|F1" stores the checkbox result under F1. The
                    // three known kinds need a field part after the bar.
                    string[] arrTag = Utilities.ToString2(pnl.Tag).Split('|');
                    switch (arrTag[0])
                    {
                        case "chl":
                            DataUtility.AddDataItem(controlValue, arrTag[1], GetCheckBoxListValue(pnl));
                            break;
                        case "rbl":
                            DataUtility.AddDataItem(controlValue, arrTag[1], GetRadioButtonValue(pnl));
                            break;
                        case "cmb":
                            // Each ComboBox in the panel adds its own item under the same field
                            // name, with the selected value converted to text.
                            foreach (Control con in pnl.Controls)
                            {
                                if (con is ComboBox)
                                {
                                    DataUtility.AddDataItem(controlValue, arrTag[1], Utilities.ToString2(((ComboBox)con).SelectedValue));
                                }
                            }
                            break;

                        // Unknown kinds add nothing for that panel.
                        default:
                            break;
                    }

                }
                else
                {
                    // An untagged panel maps each control directly: the control's Tag is the field
                    // name and its Text is the value. LabelX captions are skipped.
                    foreach (Control con in pnl.Controls)
                    {
                        if (!(con is DevComponents.DotNetBar.LabelX))
                        {
                            DataUtility.AddDataItem(controlValue, Utilities.ToString2(con.Tag), Utilities.ToString2(con.Text));
                        }
                    }

                }
            }
            return controlValue;
        }

        /// <summary>
        /// Joins the tags of the checked CheckBoxX controls in control order, each followed by '|';
        /// for example, checking A and C gives "A|C|". When nothing is checked the result is an
        /// empty string. A checked box with a null Tag throws.
        /// </summary>
        private string GetCheckBoxListValue(Panel pnl)
        {
            string value = string.Empty;
            foreach (Control con in pnl.Controls)
            {
                if (con is DevComponents.DotNetBar.Controls.CheckBoxX)
                {
                    DevComponents.DotNetBar.Controls.CheckBoxX chk = con as DevComponents.DotNetBar.Controls.CheckBoxX;
                    if (chk.Checked)
                    {
                        value += chk.Tag.ToString() + "|";
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the Tag of the checked RadioButton; if more than one is checked, the last in
        /// control order wins. When none is checked the result is empty.
        /// </summary>
        private string GetRadioButtonValue(Panel pnl)
        {
            string value = string.Empty;
            foreach (Control con in pnl.Controls)
            {
                if (con is RadioButton)
                {
                    RadioButton rdo = con as RadioButton;
                    if (rdo.Checked)
                    {
                        value = rdo.Tag.ToString();
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Does the reverse of GetControlValue, reading from the first row of dt_Xmxx. That table
        /// must have at least one row and a column for every field named by a panel tag or control
        /// tag, or the row and column lookups throw.
        /// </summary>
        private void SetPanelValue(DataTable dt_Xmxx)
        {
            foreach (Panel pnl in this.PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(pnl.Tag)))
                {
                    string[] fields = Utilities.ToString2(pnl.Tag).Split('|');
                    switch (fields[0])
                    {
                        case "chl":
                            // The stored value uses the same "A|C|" form. The trailing bar gives
                            // an empty last element, which can only match a checkbox whose Tag is
                            // empty. This code only ever sets Checked to true, so boxes that were
                            // already checked stay checked.
                            string[] arrValues = Utilities.ToString2(dt_Xmxx.Rows[0][fields[1]]).Split('|');
                            for (int i = 0; i < arrValues.Length; i++)
                            {
                                foreach (Control con in pnl.Controls)
                                {
                                    if (con is DevComponents.DotNetBar.Controls.CheckBoxX)
                                    {
                                        if (arrValues[i] == Utilities.ToString2(con.Tag))
                                        {
                                            ((DevComponents.DotNetBar.Controls.CheckBoxX)con).Checked = true;
                                        }
                                    }
                                }
                            }
                            break;
                        case "rbl":
                            foreach (Control con in pnl.Controls)
                            {
                                if (con is RadioButton)
                                {
                                    // Tags and stored values are compared as strings, so only an
                                    // exact text match checks the button.
                                    if (Utilities.ToString2(con.Tag) == Utilities.ToString2(dt_Xmxx.Rows[0][fields[1]]))
                                        ((RadioButton)con).Checked = true;
                                }
                            }
                            break;
                        case "cmb":
                            foreach (Control con in pnl.Controls)
                            {
                                if (con is ComboBox)
                                {
                                    ((ComboBox)con).SelectedValue = Utilities.ToString2(dt_Xmxx.Rows[0][fields[1]]);
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    foreach (Control con in pnl.Controls)
                    {
                        if (!(con is DevComponents.DotNetBar.LabelX))
                        {
                            // Every non-label control in an untagged panel is overwritten,
                            // including with an empty string when the column holds DBNull or null.
                            con.Text = Utilities.ToString2(dt_Xmxx.Rows[0][Utilities.ToString2(con.Tag)]);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Maps four type codes to fixed prefixes. Any other value, including null, falls to the
        /// default "ZX".
        /// </summary>
        private static string GetZxlb(string gczlb)
        {
            string result = string.Empty;
            switch (gczlb)
            {
                case "27":
                    result = "ZX[ZS]";
                    break;
                case "26":
                    result = "ZX[ZN]";
                    break;
                case "25":
                    result = "ZX[MQ]";
                    break;
                case "28":
                    result = "ZX[QG]";
                    break;
                default:
                    result = "ZX";
                    break;
            }
            return result;
        }

        #endregion

        #region Close
        private void btn_Colse_Click(object sender, EventArgs e)
        {
            panelFloat.Hide();
        }
        #endregion

        #region 绑定控件值
        /// <summary>
        /// Binds a code table to a combo box, using Code as the value and CodeInfo as the display
        /// text; both columns must exist. With isAddSpace the passed table itself is changed: a
        /// blank row is inserted at index 0 so the user can leave the choice empty.
        /// </summary>
        private void BindCombox(ComboBox control, DataTable sourceTable, bool isAddSpace)
        {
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
        /// Reads the Tag of the checked radio button in panel1 as a category, or an empty string if
        /// none is checked. It reloads the opinion list from WebDAL for that category together with
        /// _sczy_com and the user type. It then clears the three reference text boxes and enables
        /// or disables them according to radioButton3.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            string fbbj = string.Empty;
            foreach (Control con in panel1.Controls)
            {
                if (con is RadioButton)
                {
                    RadioButton rdo = con as RadioButton;
                    if (rdo.Checked)
                    {
                        fbbj = rdo.Tag.ToString();
                    }
                }
            }

            DataTable dt = WebDAL.Retrieve_Yjmx(_sczy_com, fbbj, Global.gstrUserType).ResultObject;
            // Passing true puts a blank first entry in the reloaded list.
            BindCombox(ddl_yjfl, dt, true);
            txt_gfbh.Text = "";
            txt_gfmc.Text = "";
            txt_wftwh.Text = "";
            if (radioButton3.Checked) //设计文件不可填写文号及名称字段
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

        #region 控件位置属性

        /// <summary>
        /// Classifies where the pointer sits on a control. MousePointPosition sets the value on
        /// hover, and MyMouseMove uses it while the left button is held.
        /// </summary>
        private enum EnumMousePointPosition
        {
            MouseSizeNone,          // 无法调节
            MouseDrag,              //         拖动 
            MouseSizeTop,           //         纵向调节 
            MouseSizeBottom,        //         纵向调节 
            MouseSizeLeft,          //         横向调节 
            MouseSizeRight,         //         横向调节 
            MouseSizeTopLeft,       //         
            MouseSizeTopRight,      //        
            MouseSizeBottomLeft,    //         
            MouseSizeBottomRight    //         
        }

        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            // Both points start at the press position. p stays fixed for the whole gesture, while
            // p1 is moved forward after each bottom or right edge step.
            p.X = e.X; p.Y = e.Y;
            p1.X = e.X; p1.Y = e.Y;
        }  

        private void MyMouseLeave(object sender, EventArgs e)
        {

            // Resetting to MouseSizeNone makes later left-button moves fall through to default
            // until hovering classifies the point again.
            m_MousePointPosition = EnumMousePointPosition.MouseSizeNone;
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Uses a 5-pixel band along each edge, in coordinates relative to the control. For a
        /// 100x50 control, (2,2) gives TopLeft, (50,48) gives Bottom because 48 &gt; 45, and
        /// (50,20) gives Drag.
        /// </summary>
        EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            // 可调整方向的有8个方向 
            // 用 ↙ ↘ ↖ ↗ ↑ ↓ ← → 分别表示8个方向 
            if (e.X >= -5 | e.X <= size.Width | e.Y >= -5 | e.Y <= size.Height)
            {
                if (e.X < 5)            // ← ↙ ↖ 
                {
                    if (e.Y < 5) return EnumMousePointPosition.MouseSizeTopLeft;       // ↖ 
                    else if (e.Y > -5 + size.Height) return EnumMousePointPosition.MouseSizeBottomLeft;   // ↙ 
                    else return EnumMousePointPosition.MouseSizeLeft;                // ← 
                }
                else if (e.X > -5 + size.Width)     // → ↘ ↗ 
                {
                    if (e.Y < 5) return EnumMousePointPosition.MouseSizeTopRight;      // ↗ 
                    else if (e.Y > -5 + size.Height) return EnumMousePointPosition.MouseSizeBottomRight;  // ↘ 
                    else return EnumMousePointPosition.MouseSizeRight;               // → 
                }
                else                    // ↑ ↓ 
                {
                    if (e.Y < 5) return EnumMousePointPosition.MouseSizeTop;           // ↑ 
                    else if (e.Y > -5 + size.Height) return EnumMousePointPosition.MouseSizeBottom;     // ↓ 
                    else return EnumMousePointPosition.MouseDrag;                // 中 
                }
            }
            else return EnumMousePointPosition.MouseSizeNone;  // 无效区域 
        }
        /// <summary>
        /// With the left button held, moves or resizes the control as classified. An edge that
        /// shifts Left or Top also moves the control under the cursor, so its delta is measured
        /// from the fixed press point p. Bottom and right edges leave the origin in place, so their
        /// delta is measured from p1, which is updated after each step. For example, a right edge
        /// with p1.X = 95 and e.X = 98 adds 3 to the width and sets p1.X to 98.
        /// </summary>
        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            Control con = sender as Control;
            if (e.Button == MouseButtons.Left)
            {
                switch (m_MousePointPosition)
                {
                    //拖动
                    case EnumMousePointPosition.MouseDrag:
                        con.Left = con.Left + e.X - p.X;
                        con.Top = con.Top + e.Y - p.Y;
                        break;


                    //下边
                    case EnumMousePointPosition.MouseSizeBottom:
                        con.Height = con.Height + e.Y - p1.Y; p1.X = e.X; p1.Y = e.Y;
                        break;

                    //右下
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        con.Width = con.Width + e.X - p1.X; con.Height = con.Height + e.Y - p1.Y;
                        p1.X = e.X; p1.Y = e.Y;
                        break;

                    //右边
                    case EnumMousePointPosition.MouseSizeRight:
                        con.Width = con.Width + e.X - p1.X; p1.X = e.X; p1.Y = e.Y;
                        break;

                    //上边
                    case EnumMousePointPosition.MouseSizeTop:
                        // The top edge moves down by the delta while the height shrinks by the
                        // same amount, which keeps the bottom edge where it was.
                        con.Top = con.Top + (e.Y - p.Y); con.Height = con.Height - (e.Y - p.Y);
                        break;

                    //左边
                    case EnumMousePointPosition.MouseSizeLeft:
                        // Works like the top edge on the horizontal axis: Left moves and Width
                        // shrinks by the same delta.
                        con.Left = con.Left + e.X - p.X; con.Width = con.Width - (e.X - p.X);
                        break;

                    //左下
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        con.Left = con.Left + e.X - p.X; con.Width = con.Width - (e.X - p.X);
                        con.Height = con.Height + e.Y - p1.Y; p1.X = e.X; p1.Y = e.Y;
                        break;

                    //右上
                    case EnumMousePointPosition.MouseSizeTopRight:
                        con.Top = con.Top + (e.Y - p.Y); con.Width = con.Width + (e.X - p1.X);
                        con.Height = con.Height - (e.Y - p.Y); p1.X = e.X; p1.Y = e.Y;
                        break;

                    //左上
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        con.Left = con.Left + e.X - p.X; con.Top = con.Top + (e.Y - p.Y);

                        con.Width = con.Width - (e.X - p.X); con.Height = con.Height - (e.Y - p.Y);
                        break;
                    default:
                        break;
                }
                //restrict limitation 
                if (con.Width < 10) con.Width = 10;
                // Any move or resize that leaves the width or height below 10 pixels is clamped
                // back to 10.
                if (con.Height < 10) con.Height = 10;

            }
            else
            {
                // With no left button held, the hover position is classified again and the cursor
                // of this user control is set to match. The dragged child control's own cursor is
                // not changed.
                m_MousePointPosition = MousePointPosition(con.Size, e);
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

        #endregion

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Follows the standard Dispose pattern: designer components are released only on
            // explicit disposal, and the base control always gets the call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
