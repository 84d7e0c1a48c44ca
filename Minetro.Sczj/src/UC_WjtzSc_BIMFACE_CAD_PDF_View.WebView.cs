/*
 * Lets a user move and resize a control with the mouse, moves a floating panel into a separate
 * form to show or hide it, marks matching tree nodes with a state image, and copies values between
 * tagged panels and data items or a DataTable row. It also builds download URLs for the download
 * dialog and opens BIMFACE viewer pages in WebView2 tabs. GetFileTranslateStatus checks the
 * conversion state and, on success, calls CreateTabAndLoadWebBrowser, which awaits WebView2
 * initialization before LoadWebBrowser builds and loads the URL. ChangeTabAndLoadWebBrowser either
 * reuses an open tab by running a page script or builds a new tab and URL itself. Both tab paths
 * share tabControl_BIMFACE and dicTzAndWebBrowsers, keyed by the same "id|sclc" names as the tree
 * nodes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common.Log;
using System.Drawing.Imaging;
using System.Net;
using System.Threading.Tasks;
using RENVONIX.SGTSC.BIMFACE;
using System.Configuration;
using System.Web;
using RENVONIX;
using MINETRO.SczjWinFrom;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace Minetro.Sczj
{
    /// <summary>
    /// 提供施工图审查BIMFACE CAD PDF在线查看的功能。
    /// </summary>
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF_View : UserControl
    {
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            // The handler acts on whichever control raised the event, so c is the control being
            // dragged or sized, not this user control.
            Control c = sender as Control;
            // While the left button is held, the mode chosen by the last move without a button is
            // applied. m_MousePointPosition only changes in the else branch, so the mode stays
            // fixed for the whole press.
            if (e.Button == MouseButtons.Left)
            {
                switch (m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseDrag:
                        // e is in the control's own coordinates, and the control moves with the
                        // cursor, so e minus the grab point p is the movement since the last
                        // event. For example, p.X = 20 and e.X = 25 moves the control 5 pixels
                        // right.
                        c.Left = c.Left + e.X - p.X;
                        c.Top = c.Top + e.Y - p.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeBottom:
                        // Bottom and right edges leave the control's origin in place, so e keeps
                        // growing during the drag. The size changes by the delta from p1, which is
                        // then reset to e. For example, p1.Y = 100 and e.Y = 104 adds 4 to Height,
                        // and p1.Y becomes 104.
                        c.Height = c.Height + e.Y - p1.Y;
                        p1.X = e.X; p1.Y = e.Y;
                        break;

                    case EnumMousePointPosition.MouseSizeBottomRight:
                        c.Width = c.Width + e.X - p1.X;
                        c.Height = c.Height + e.Y - p1.Y;
                        p1.X = e.X; p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        c.Width = c.Width + e.X - p1.X;
                        p1.X = e.X; p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTop:
                        // Top and left edges move the origin with the cursor, so the delta is
                        // taken against p as in a drag. Top moves by the delta and Height shrinks
                        // by the same amount, which keeps the bottom edge where it was.
                        c.Top = c.Top + (e.Y - p.Y);
                        c.Height = c.Height - (e.Y - p.Y);
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        c.Left = c.Left + (e.X - p.X);
                        c.Width = c.Width - (e.X - p.X);
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        // The left edge moves with the cursor and uses p, while the bottom edge
                        // does not move and uses the running point p1, which is then updated.
                        c.Left = c.Left + (e.X - p.X);
                        c.Width = c.Width - (e.X - p.X);
                        c.Height = c.Height + e.Y - p1.Y;
                        p1.X = e.X; p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        // This is the mirror of the bottom-left case: the vertical change uses p
                        // because the top edge moves, and the width uses p1 because the right edge
                        // stays relative to the origin.
                        c.Top = c.Top + (e.Y - p.Y);
                        c.Width = c.Width + (e.X - p1.X);
                        c.Height = c.Height - (e.Y - p.Y);
                        p1.X = e.X; p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        // Both moving edges are measured against p, so p1 is not touched here.
                        c.Left = c.Left + (e.X - p.X);
                        c.Top = c.Top + (e.Y - p.Y);
                        c.Width = c.Width - (e.X - p.X);
                        c.Height = c.Height - (e.Y - p.Y);
                        break;
                    default:
                        break;
                }
                // After any mode, both dimensions are clamped to at least 10 pixels, so the
                // control cannot collapse.
                if (c.Width < 10) c.Width = 10;//如果改变有效，则让他最小为10
                if (c.Height < 10) c.Height = 10;
            }
            else
            {
                // With no button pressed, MousePointPosition classifies where the cursor sits
                // within c's size. The result is stored and becomes the mode used by the next
                // pressed move.
                m_MousePointPosition = MousePointPosition(c.Size, e);
                // Only the cursor shape changes here. It is set on this user control, with NS for
                // top and bottom, WE for left and right, and diagonal arrows for the corners.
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
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 显示施工图审查意见窗体。
        /// </summary>
        private void ShowSCYJForm()
        {
            // panelFloat is re-parented into the form on every call. The form is created lazily
            // once and then reused, so later calls only re-show the same instance.
            panelFloat.Visible = true;
            if (_frmSCYJ == null)
            {
                _frmSCYJ = new FrmSCYJ();
            }
            _frmSCYJ.StartPosition = FormStartPosition.CenterScreen;
            // The form's existing controls are cleared before panelFloat is added. In WinForms,
            // adding a control to a new parent removes it from its old parent, so the panel leaves
            // this user control.
            _frmSCYJ.Controls.Clear();
            _frmSCYJ.Controls.Add(panelFloat);
            panelFloat.Dock = DockStyle.Fill;
            _frmSCYJ.Show();
            _frmSCYJ.BringToFront();
        }

        /// <summary>
        /// 隐藏施工图审查意见窗体。
        /// </summary>
        private void HideSCYJForm()
        {
            // The panel is hidden but stays inside the form. The null check covers the case where
            // ShowSCYJForm has never run.
            panelFloat.Hide();
            if (_frmSCYJ != null)
            {
                _frmSCYJ.Hide();
            }
        }

        /// <summary>
        /// 获取或修改树节点的Image。
        /// </summary>
        /// <param name="tzIdAndSclc">单体工程ID。</param> 
        /// <param name="stateImage"></param>
        public void SetNodeImage(string tzIdAndSclc, int stateImage)
        {
            // The root nodes are never compared themselves. Each root is handed to NextNodes,
            // which only tests descendants.
            foreach (Node node in advTree1.Nodes)
            {
                NextNodes(node, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// 获取或修改树节点的Image。
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tzIdAndSclc">单体工程ID。</param>
        /// <param name="stateImage">图片状态枚举值。</param>
        public void NextNodes(Node node, string tzIdAndSclc, int stateImage)
        {
            // Children are tested before the recursion. Every child whose Name equals the trimmed
            // argument gets the image and becomes SelectedNode, so when names repeat, the last
            // match in depth-first order stays selected. Only the argument is trimmed, not the
            // node names.
            foreach (Node node1 in node.Nodes)
            {
                if (node1.Name == tzIdAndSclc.Trim())
                {
                    ShowNodesImage(node1, stateImage);
                    advTree1.SelectedNode = node1;
                }
            }
            // The second pass recurses into every child whether or not it matched, so the whole
            // subtree is searched.
            foreach (Node node1 in node.Nodes)
            {
                NextNodes(node1, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// 修改树节点的Image。
        /// </summary>
        /// <param name="node"></param>
        /// <param name="stateImage"></param>
        public void ShowNodesImage(Node node, int stateImage)
        {
            if (node != null)
            {
                // The node is expanded, and the image for the state comes from
                // DataUtility.GetYjImage. The state value is written into the image's Tag as a
                // string so the image carries its own state.
                node.Expand();
                node.Image = DataUtility.GetYjImage(stateImage);
                node.Image.Tag = Utilities.ToString2(stateImage);
            }
        }


        /// <summary>
        /// 判断URL指向的文件是否存在
        /// </summary>
        /// <param name="url">文件URL</param>
        /// <returns>是否存在</returns>
        private bool JudgeFileExist(string url)
        {
            // Any response counts as existing. For HTTP, an error status makes GetResponse throw a
            // WebException, which the catch turns into false. The call blocks the calling thread
            // until a response or failure arrives.
            bool result = false;
            WebResponse response = null;
            try
            {
                WebRequest request = WebRequest.Create(url);
                response = request.GetResponse();
                result = response != null;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                if (response != null)
                {
                    // The response is closed in finally so the connection is released on both the
                    // success path and the failure path.
                    response.Close();
                }
            }
            return result;
        }
        #region 功能：提供下载功能
        /// <summary>
        /// 下载文件。
        /// </summary>
        /// <param name="xmid">项目唯一标识符。</param>
        /// <param name="fileName">文件名称。</param>
        /// <param name="localPath">本地路径。</param>
        private void DownFile(string xmid, string fileName, string localPath)
        {
            string newUrl = string.Empty;
            // The file name is percent-encoded before it goes into a URL path. For example, "a
            // b.pdf" becomes "a%20b.pdf".
            fileName = Uri.EscapeDataString(fileName);
            // 如果本地目录路径包含"\勘察\"且勘察项目ID不为空则从勘察项目ID路径进行下载，否则执行原来的逻辑
            if (localPath.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
            {
                // The id's virtual path replaces the {StorTzFileVirtualPath} placeholder in both
                // configured URL templates. The id and the escaped file name are then appended
                // after it.
                string kcXmPath = WebDAL.GetStorTzFileVirtualPath(_kcxmid);
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", kcXmPath);
                string signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", kcXmPath);
                // 优先下载已签名的pdf文件用来查看
                newUrl = $"{signedUrl}{_kcxmid}/{fileName}";
                // The signed URL costs one extra request through JudgeFileExist. The upload URL it
                // falls back to is used without being checked.
                if (!JudgeFileExist(newUrl))
                {
                    newUrl = $"{uploadUrl}{_kcxmid}/{fileName}";
                }
            }
            else
            {
                // For other paths, only the upload URL is built, keyed by xmid.
                string xmPath = WebDAL.GetStorTzFileVirtualPath(xmid);
                string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", xmPath);
                newUrl = $"{uploadUrl}{xmid}/{fileName}";
            }
            FrmDownLoadAsync frmDownLoad = new FrmDownLoadAsync(newUrl, localPath, true);
            // ShowDialog is modal, so this method returns only after the download window closes.
            frmDownLoad.ShowDialog();

        }
        #endregion

        #region 工具方法
        /// <summary>
        /// 获取面板中控件的值，都转化为字符形式。主要用于数据库操作。
        /// </summary>
        /// <returns></returns>
        public List<IDataItem> GetControlValue()
        {
            List<IDataItem> list = new List<IDataItem>();
            // The foreach casts each child to Panel. Every child of PanelXmxx must therefore be a
            // Panel, or the cast throws InvalidCastException.
            foreach (Panel panel in PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(panel.Tag)))
                {
                    // The tag has the form "kind|name": key[0] picks how the value is read, and
                    // key[1] names the data item. For example, "rbl|X" adds item X with the
                    // checked radio's tag. Kinds other than chl, rbl and cmb add nothing.
                    string[] key = Utilities.ToString2(panel.Tag).Split(new char[] { '|' });
                    switch (key[0])
                    {
                        case "chl":
                            DataUtility.AddDataItem(list, key[1], GetCheckBoxListValue(panel));
                            break;
                        case "rbl":
                            DataUtility.AddDataItem(list, key[1], GetRadioButtonValue(panel));
                            break;
                        case "cmb"://通过ComboBoxEx绑定对象
                            foreach (Control control in panel.Controls)
                            {
                                // Every ComboBox in the panel adds an item, including subclasses.
                                // Several combos in one panel would add several items with the
                                // same key.
                                if (control is System.Windows.Forms.ComboBox)
                                {
                                    DataUtility.AddDataItem(list, key[1], Utilities.ToString2(((System.Windows.Forms.ComboBox)control).SelectedValue));
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // An untagged panel is read control by control: each non-label child uses its
                    // own Tag as the item name and its Text as the value.
                    foreach (Control control in panel.Controls)
                    {
                        if (!(control is LabelX))
                        {
                            DataUtility.AddDataItem(list, Utilities.ToString2((control)
                                .Tag), Utilities.ToString2(control.Text));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 获取CheckBoxList值。（即获取Panel中所有被选中的CheckBoxX值，格式为：x|x|x|x）
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private string GetCheckBoxListValue(Panel pnl)
        {
            // Checked tags are joined in Controls order with a trailing separator. For example,
            // boxes tagged A and C give "A|C|", and no checked box gives an empty string.
            string msg = string.Empty;
            foreach (Control control in pnl.Controls)
            {
                if (control is CheckBoxX)
                {
                    CheckBoxX chb = control as CheckBoxX;
                    if (chb.Checked)
                    {
                        msg += chb.Tag.ToString() + "|";
                    }
                }
            }
            return msg;
        }

        /// <summary>
        /// 获取RadioButtonList值。
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private string GetRadioButtonValue(Panel pnl)
        {
            // If several radios are checked, the last one in Controls order wins. If none is
            // checked, the result is an empty string.
            string msg = string.Empty;
            foreach (Control control in pnl.Controls)
            {
                if (control is RadioButton)
                {
                    RadioButton radioButton = control as RadioButton;
                    if (radioButton.Checked)
                    {
                        msg = radioButton.Tag.ToString();
                    }
                }
            }
            return msg;
        }

        /// <summary>
        /// 对面板中的控件赋值。主要是用来绑定施工图审查意见信息。
        /// </summary>
        /// <param name="dt_Xmxx">施工图审查意见表存储过程cx_Jzxm_SCYJB的查询结果。</param>
        private void SetPanelValue(DataTable dt_Xmxx)
        {
            // This mirrors GetControlValue, but only row 0 is read. The table needs at least one
            // row and a column for every tag name, or the indexer throws. The as-cast needs every
            // child to be a Panel, because panel.Tag is read right away.
            foreach (Control control in PanelXmxx.Controls)
            {
                Panel panel = control as Panel;
                if (!string.IsNullOrEmpty(Utilities.ToString2(panel.Tag)))
                {
                    string[] key = Utilities.ToString2(panel.Tag).Split(new char[] { '|' });
                    switch (key[0])
                    {
                        case "chl":
                            // The stored value is split on the same separator GetCheckBoxListValue
                            // writes. A trailing "|" produces an empty entry that only a box with
                            // an empty tag would match. Boxes are only ever checked here, never
                            // unchecked, so earlier checks remain.
                            string[] valueList = Utilities.ToString2(dt_Xmxx.Rows[0][key[1]]).Split(new char[] { '|' });
                            foreach (string str in valueList)
                            {
                                foreach (Control control1 in panel.Controls)
                                {
                                    if (control1 is CheckBoxX)
                                    {
                                        if (str == Utilities.ToString2(control1.Tag))
                                        {
                                            ((CheckBoxX)control1).Checked = true;
                                        }
                                    }
                                }
                            }
                            break;
                        case "rbl":
                            foreach (Control control1 in panel.Controls)
                            {
                                if (control1 is RadioButton)
                                {
                                    // Both sides go through Utilities.ToString2, so the radio
                                    // whose tag text equals the column text is the one checked.
                                    if (Utilities.ToString2(control1.Tag) ==
                                        Utilities.ToString2(dt_Xmxx.Rows[0][key[1]]))
                                    {
                                        ((RadioButton)control1).Checked = true;
                                    }
                                }
                            }
                            break;
                        case "cmb"://通过ComboBoxEx绑定对象
                            foreach (Control control1 in panel.Controls)
                            {
                                if (control1 is ComboBox)
                                {
                                    ((ComboBox)control1).SelectedValue = Utilities.ToString2(dt_Xmxx.Rows[0][key[1]]);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    foreach (Control control1 in panel.Controls)
                    {
                        if (!(control1 is LabelX))
                        {
                            // Each text control reads the column named by its own Tag.
                            control1.Text = Utilities.ToString2(dt_Xmxx.Rows[0][Utilities.ToString2(control1.Tag)]);//文本框
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 加载WebBrowser控件的数据。
        /// </summary>
        /// <param name="webView2Control"></param>
        /// <param name="bimFaceFileId"></param>
        public void LoadWebBrowser(WebView2 webView2Control, string bimFaceFileId)
        {
            // This public overload uses the tree's current selection as the drawing node.
            LoadWebBrowser(webView2Control, bimFaceFileId, advTree1.SelectedNode);
        }

        private void LoadWebBrowser(WebView2 webView2Control, string bimFaceFileId, Node selectedNode)
        {
            // The selected node's Tag must be a NodeTagObject, and its Name must hold two parts
            // separated by "|". For example, "123|2" gives tzxxID 123 and sclc_com 2.
            NodeTagObject tagObject = selectedNode.Tag as NodeTagObject;
            string tz_sczy_code = tagObject.TZ_SCZY_Code;
            string[] tznmArray = selectedNode.Name.Split(new char[] { '|' });

            // The base address comes from app settings. Only tzName is URL-encoded, and the other
            // values are inserted as they are. scyjbID and bimAnnotationId stay empty, drawingType
            // is fixed to CAD, and tzName comes from a field rather than the node.
            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            url = url + "?fileId=" + bimFaceFileId + "&tzName=" + System.Web.HttpUtility.UrlEncode(tzName) +
                 "&xmid=" + this._xmid + "&dtgcID=" + _dtgcId + "&tzxxID=" + tznmArray[0] + "&sclc_com=" +
                 tznmArray[1] + "&sczy_com=" + _sczy_com + "&scyjbID=&bimAnnotationId=&scjlbID=" + _scjlbID + "&scr_sf=" +
                 _scrsf + "&scyjbh=" + _sclc_com + "&gclb_com=" + _gclb_com + "&tz_sczy_code=" + tz_sczy_code + "&drawingType=CAD&drawingType2=CAD&callerSource=SCZJ&zy_lx=BZY";
            // CoreWebView2 is non-null only after initialization, so callers must await
            // InitializeCoreWebView2Async first. The object is registered before Source is set so
            // it is available to the page when it loads.
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new CustomWebView2HostObject());
            webView2Control.Source = new Uri(url);
            LogUtils.Info($"专家查看图纸，URL：{url}");
        }

        /// <summary>
        /// 计算文件识别类型
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private NodeType CalcaNodeType(string fileName)
        {
            // 默认为Unknow
            NodeType _nodeType = NodeType.Unknow;
            // The extension match ignores case, so "A.DWG" gives dwg. Names with any other ending
            // stay Unknow.
            if (fileName.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
            {
                _nodeType = NodeType.dwg;
            }
            else if (fileName.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                _nodeType = NodeType.rvt;
            }
            else if (fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                _nodeType = NodeType.pdf;
            }
            return _nodeType;
        }

        /// <summary>
        /// 通过BIMFaceFileId查询转换状态。
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        private void GetFileTranslateStatus(string bimFaceFileId)
        {
            // The id string is converted with Utilities.ToInt64. Entries 1, 2 and 3 of
            // ResultObject are read as status, progress and time, and entry 0 is not used here.
            SimpleResult<List<string>> result = WebDAL.GetBIMFaceFileTranslateStatus(Utilities.ToInt64(bimFaceFileId));
            if (result != null)
            {
                if (result.ResultCode)
                {
                    string status = result.ResultObject[1];
                    string progress = result.ResultObject[2];
                    string translateTime = result.ResultObject[3];
                    // The fetched status is stored through UpdateTzxx_BIMTranslateStatus before
                    // branching, and updateResult is not examined.
                    SimpleResult<bool> updateResult = WebDAL.UpdateTzxx_BIMTranslateStatus(bimFaceFileId, status, progress, translateTime);
                    // Only "success" opens the viewer. "processing" shows a warning, and any other
                    // string is reported as a failed conversion.
                    if (status == "success")
                    {
                        CreateTabAndLoadWebBrowser(bimFaceFileId);
                    }
                    else if (status == "processing")
                    {
                        System.Windows.Forms.MessageBox.Show("模型正在转换，暂时无法查看。", "提示",
                          System.Windows.Forms.MessageBoxButtons.OK,
                          System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("模型转换失败。请联系软件提供商提供技术支持。", "提示",
                          System.Windows.Forms.MessageBoxButtons.OK,
                          System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // A false ResultCode and a null result show the same message to the user, but
                    // write different log texts.
                    System.Windows.Forms.MessageBox.Show("获取模型转换状态发生异常。", "提示",
                      System.Windows.Forms.MessageBoxButtons.OK,
                      System.Windows.Forms.MessageBoxIcon.Error);
                    LogUtils.Error("调用 GetFileTranslateStatus() 方法发生异常。");
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("获取模型转换状态发生异常。", "提示",
                  System.Windows.Forms.MessageBoxButtons.OK,
                  System.Windows.Forms.MessageBoxIcon.Error);
                LogUtils.Error("调用 GetFileTranslateStatus() 方法方法,返回的结果数据为null。");
            }
        }

        /// <summary>
        /// 创建Tab，并加载WebBrowser控件用于查看图纸。
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        private async void CreateTabAndLoadWebBrowser(string bimFaceFileId)
        {
            // The node is captured before the first await. The selection can change while
            // initialization runs, and the tab must belong to the node that started it.
            Node nodeSelected = advTree1.SelectedNode;
            // 1、创建Tab
            //1.1若该图纸的页签已打开，则直接切换到该页签
            foreach (TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                // A tab's Name equals the node's Name, so each node has at most one tab, and
                // choosing it again only switches to that tab.
                if (nodeSelected.Name == tItem.Name)
                {
                    tabControl_BIMFACE.SelectedTab = tItem;
                    return;
                }
            }

            //打开的窗体数量超过15个，则要提示及时关闭暂时不需要使用的窗体。
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            WebView2 webView2Control = new WebView2();
            // The await yields to the UI message loop, so another call for the same node may
            // register its browser in the meantime. The dictionary is checked again afterwards,
            // and the duplicate control is disposed.
            await InitializeCoreWebView2Async(webView2Control);
            if (dicTzAndWebBrowsers.ContainsKey(nodeSelected.Name))
            {
                webView2Control.Dispose();
                return;
            }

            TabControlPanel tabPanel = new TabControlPanel();
            webView2Control.Dock = DockStyle.Fill;
            tabPanel.Name = nodeSelected.Name;
            // The panel and the tab are linked in both directions, through AttachedControl and
            // TabItem, before the panel is added to the tab control.
            TabItem tabItem = tabControl_BIMFACE.CreateTab(nodeSelected.Name);
            tabItem.Name = nodeSelected.Name;
            tabItem.Text = nodeSelected.Text;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);
            tabControl_BIMFACE.Controls.Add(tabPanel);
            tabControl_BIMFACE.SelectedTab = tabItem;
            // 调用自定义方法，创建WebBrowser对象
            LoadWebBrowser(webView2Control, bimFaceFileId, nodeSelected);

            // The browser is registered under the tab name, and ChangeTabAndLoadWebBrowser later
            // uses that name to find it.
            dicTzAndWebBrowsers.Add(nodeSelected.Name, webView2Control);
        }

        /// <summary>
        /// 打开查看审查意见窗体时，重新创建一个Tab。
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        /// <param name="tzFileName"></param>
        /// <param name="xmId"></param>
        /// <param name="dtgcID"></param>
        /// <param name="tzxxID"></param>
        /// <param name="sclc_com"></param>
        /// <param name="sclc_is_change"></param>
        /// <param name="sczy_code"></param>
        /// <param name="scjlbID"></param>
        /// <param name="scr_sf"></param>
        /// <param name="scyjbID"></param>
        /// <param name="gclb_com"></param>
        /// <param name="tz_sczy_code"></param>
        /// <param name="drawingType"></param>
        /// <param name="sc_action"></param>
        /// <param name="action"></param>
        /// <param name="zy_lx"></param>
        /// <param name="bimAnnotationId"></param>
        /// <param name="bimAnnotationCurrentState"></param>
        /// <param name="bimAnnotationList"></param>
        public async void ChangeTabAndLoadWebBrowser(
            string bimFaceFileId,
            string tzFileName, string xmId, int dtgcID, int tzxxID,
            int sclc_com, int sclc_is_change, int sczy_code, int scjlbID,
            string scr_sf, int scyjbID, string gclb_com, string tz_sczy_code,
            string drawingType, string sc_action, string action, string zy_lx, string bimAnnotationId, string bimAnnotationCurrentState, string bimAnnotationList)
        {
            // The key uses the same "tzxxID|sclc" form as the tree node names, so tabs opened from
            // the tree and from here share keys. For example, tzxxID 123 and sclc_com 2 give
            // "123|2".
            string nameForTab = $"{tzxxID}|{sclc_com}";

            // 查找已经存在的页签
            foreach (TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                if (nameForTab == tItem.Name)
                {
                    if (dicTzAndWebBrowsers.ContainsKey(nameForTab))
                    {
                        tabControl_BIMFACE.SelectedTab = tItem;
                        //调用js，根据scyjbID定位审查意见数据
                        string ss = $"openWindowForExaminationFromWebChangeExist({scyjbID},'{HttpUtility.JavaScriptStringEncode(bimFaceFileId)}','{HttpUtility.JavaScriptStringEncode(bimAnnotationCurrentState)}','{HttpUtility.JavaScriptStringEncode(bimAnnotationList)}')";
                        WebView2 chr = dicTzAndWebBrowsers[nameForTab];
                        // The returned script result s is not used.
                        string s = await chr.CoreWebView2.ExecuteScriptAsync(ss);
                    }
                    else
                    {
                        // This branch runs when a tab with the key exists but has no registered
                        // browser.
                        MessageBox2.ShowError("查看审查意见失败。集合中不存在 ChromiumWebBrowser 对象。");
                    }
                    return;
                }
            }

            //打开的窗体数量超过15个，则要提示及时关闭暂时不需要使用的窗体。
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            WebView2 webView2Control = new WebView2();
            // As in CreateTabAndLoadWebBrowser, the dictionary is checked again after the await,
            // and a duplicate control is disposed.
            await InitializeCoreWebView2Async(webView2Control);
            if (dicTzAndWebBrowsers.ContainsKey(nameForTab))
            {
                webView2Control.Dispose();
                return;
            }

            // 创建一个新的 TabControlPanel 对象
            TabControlPanel tabPanel = new TabControlPanel();
            // 设置 WebBrowser 控件的 Dock 属性为 Fill，以填充整个 TabControlPanel
            webView2Control.Dock = DockStyle.Fill;
            tabPanel.Name = nameForTab; // 设置 TabControlPanel 的名称
            TabItem tabItem = tabControl_BIMFACE.CreateTab(nameForTab); // 创建一个新的 TabItem 并设置其名称
            tabItem.Name = nameForTab;
            tabItem.Text = tzFileName;
            tabItem.AttachedControl = tabPanel; // 将 TabControlPanel 与选项卡关联
            tabPanel.TabItem = tabItem; // 设置 TabControlPanel 的 TabItem
            tabPanel.Dock = DockStyle.Fill; // 设置 TabControlPanel 的 Dock 属性为 Fill，以填充整个 TabControl
            tabPanel.Controls.Add(webView2Control); // 将 WebBrowser 控件添加到 TabControlPanel 中
            tabControl_BIMFACE.Controls.Add(tabPanel); // 将 TabControlPanel 添加到 TabControl 中
            tabControl_BIMFACE.SelectedTab = tabItem; // 设置 TabControl 的选中项为新创建的选项卡

            // Unlike LoadWebBrowser, scyjbID, bimAnnotationId, drawingType and zy_lx come from the
            // arguments, and sclc_is_change is appended. The sclc_com query value comes from the
            // _sclc_com field, while the tab key uses the sclc_com parameter, and scyjbh receives
            // scjlbID.
            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            url = url + "?fileId=" + bimFaceFileId + "&tzName=" + System.Web.HttpUtility.UrlEncode(tzFileName) +
                "&xmid=" + xmId + "&dtgcID=" + dtgcID + "&tzxxID=" + tzxxID + "&sclc_com=" +
                _sclc_com + "&sczy_com=" + sczy_code + "&scyjbID=" + scyjbID + "&bimAnnotationId=" + bimAnnotationId + "&scjlbID=" + scjlbID + "&scr_sf=" +
                _scrsf + "&scyjbh=" + scjlbID + "&gclb_com=" + _gclb_com + "&tz_sczy_code=" + tz_sczy_code + "&drawingType=" + drawingType + "&drawingType2=CAD&callerSource=SCZJ&zy_lx=" + zy_lx + "&sclc_is_change=" + sclc_is_change;

            // Registration runs only after the awaited initialization, which is when CoreWebView2
            // exists.
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new CustomWebView2HostObject());
            webView2Control.Source = new Uri(url); // 设置 WebBrowser 控件的 URL

            // The browser is registered after navigation starts, so later calls for this key take
            // the script path above.
            dicTzAndWebBrowsers.Add(nameForTab, webView2Control);

        }

        /// <summary>
        /// The handler is attached before EnsureCoreWebView2Async starts, so the completion event
        /// cannot be missed. A new handler is attached to each new control.
        /// </summary>
        private async Task InitializeCoreWebView2Async(WebView2 webView2)
        {
            // 订阅事件
            webView2.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;

            // 确保CoreWebView2被正确初始化
            await webView2.EnsureCoreWebView2Async();
        }

        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // On failure, only a message with the initialization error is shown. ProcessFailed is
            // not hooked, and the caller still continues after its await.
            if (!e.IsSuccess)
            {
                MessageBox.Show(@"(WebView2_CoreWebView2InitializationCompleted)初始化CoreWebView2事件发生异常。" + Environment.NewLine + e.InitializationException.Message, @"提示",
              MessageBoxButtons.OK,
              MessageBoxIcon.Error);
                return;
            }

            if (sender is WebView2 wv2c)
            {
                // ProcessFailed is subscribed for each successfully initialized browser, so a
                // crashed browser process in any tab raises the message below.
                wv2c.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
            }
        }

        private void CoreWebView2_ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
        {
            // The handler only reports the exit code, process description, kind and reason. The
            // browser is neither recreated nor reloaded.
            MessageBox.Show("(CoreWebView2_ProcessFailed)处理失败。" + Environment.NewLine
                                                          + "e.ExitCode = " + e.ExitCode + Environment.NewLine
                                                          + "e.FrameInfosForFailedProcess = " + e.FrameInfosForFailedProcess + Environment.NewLine
                                                          + "e.ProcessDescription = " + e.ProcessDescription + Environment.NewLine
                                                          + "e.ProcessFailedKind = " + e.ProcessFailedKind + Environment.NewLine
                                                          + "e.Reason = " + e.Reason
              , @"提示",
              MessageBoxButtons.OK,
              MessageBoxIcon.Information);
        }

        /// <summary>
        /// components holds the designer-created components. Child controls, including the WebView2
        /// instances in tab panels, are disposed by base.Dispose through the control hierarchy.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
