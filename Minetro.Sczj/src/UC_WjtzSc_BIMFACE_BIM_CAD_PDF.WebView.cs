/*
 * Lets the user drag and resize a control with the mouse, and keeps a drawing tree in step with
 * review state by giving matching nodes a state image. Also moves the project panel's control
 * values to and from data items or a one-row table, downloads drawing files, and opens BIMFACE
 * review pages in WebView2 tabs. A tab, its panel and its dictionary entry in dicTzAndWebBrowsers
 * share one key of the form "tzxxID|sclc". That key is how an open tab is found again and how
 * script is run in its browser. For a new tab, the WebView2 is initialized first, then the host
 * object is registered and the URL is set. _openingTabNames blocks a second open of the same key
 * while that initialization is awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Configuration;
using System.Runtime.CompilerServices;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.AdvTree;
using RENVONIX.SGTSC.BIMFACE;
using System.Linq;
using System.Drawing;
using System.Security.Policy;
using SGTSC.Common;
using Microsoft.Web.WebView2.WinForms;
using System.Net;
using MINETRO.SczjWinFrom;
using System.Threading.Tasks;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF : UserControl
    {
        /// <summary>
        /// Handles mouse moves in two modes. With the left button down it moves or resizes the
        /// control in the edge or drag mode last found. With no left button it finds that mode from
        /// the pointer position and shows the matching cursor. So the mode is fixed by the last
        /// move made before the button went down.
        /// </summary>
        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            Control ctl = sender as Control;
            if (e.Button == MouseButtons.Left)
            {
                // Edges that grow right or down (bottom, right and their shared corners) add the
                // change since the last move, then set p1 to the current point. For example, with
                // a width of 100, p1.X 95 and e.X 103, the width becomes 108 and p1.X becomes 103.
                // Edges that move the origin (drag, top, left) measure against p, which is not
                // updated here.
                switch (this.m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseDrag:
                        // e.X and e.Y are in the control's own coordinates, so once Left and Top
                        // shift by the offset from p, the pointer again sits at p inside the
                        // control. Because of that, p can stay fixed for the whole drag.
                        ctl.Left = ctl.Left + e.X - p.X;
                        ctl.Top = ctl.Top + e.Y - p.Y;
                        break;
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
                    case EnumMousePointPosition.MouseSizeTop:
                        // Top moves by the same amount that Height shrinks, so the bottom edge
                        // stays put. Dragging down by 5 gives Top + 5 and Height - 5.
                        ctl.Top = ctl.Top + (e.Y - p.Y);
                        ctl.Height = ctl.Height - (e.Y - p.Y);
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        ctl.Left = ctl.Left + e.X - p.X;
                        ctl.Width = ctl.Width - (e.X - p.X);
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        ctl.Left = ctl.Left + e.X - p.X;
                        ctl.Width = ctl.Width - (e.X - p.X);
                        ctl.Height = ctl.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        ctl.Top = ctl.Top + (e.Y - p.Y);
                        // This corner mixes the two schemes: the top edge is measured against p,
                        // and the right edge against p1, which is then moved on.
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
                // A 10-pixel floor for width and height keeps the control from shrinking to
                // nothing or being given a negative size. For example, a width of 12 dragged 7 to
                // the left ends up as 10, not 5.
                if (ctl.Width < 10) ctl.Width = 10;
                if (ctl.Height < 10) ctl.Height = 10;
            }
            else
            {
                // The mode is saved in m_MousePointPosition so that the next move with the button
                // held uses it. The cursor is set on this user control, not on the control under
                // the pointer.
                this.m_MousePointPosition = this.MousePointPosition(ctl.Size, e);
                switch (this.m_MousePointPosition)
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
        /// 显示 FrmSCYJ 页面。
        /// </summary>
        private void ShowSCYJForm()
        {
            // The panel is made visible before it is placed in the form, so it shows as soon as
            // the form does.
            this.panelFloat.Visible = true;

            if (_frmSCYJ == null)
            {
                // The form is created only once and then reused on later calls, so it keeps its
                // window between shows.
                _frmSCYJ = new FrmSCYJ();
            }

            _frmSCYJ.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

            // Clearing first leaves panelFloat as the form's only child. Adding it to the form
            // takes it out of its current parent, and Fill docking makes it take up the whole
            // form.
            _frmSCYJ.Controls.Clear();
            _frmSCYJ.Controls.Add(this.panelFloat);
            this.panelFloat.Dock = DockStyle.Fill;
            _frmSCYJ.Show();
            _frmSCYJ.BringToFront();
        }

        /// <summary>
        /// 隐藏 FrmSCYJ 页面。
        /// </summary>
        private void HideSCYJForm()
        {
            // The panel stays a child of the form; only both are hidden. If the form was never
            // created, only the panel is hidden.
            this.panelFloat.Hide();
            if (_frmSCYJ != null)
            {
                _frmSCYJ.Hide();
            }
        }

        /// <summary>
        /// 送审意见书上传、审核、终审通知书、送审意见归档上传成功后，这里修改拥有相应tzidAndSclc父ID的节点的节点Image.
        /// </summary>
        /// <param name="tzIdAndSclc"></param>
        /// <param name="stateImage"></param>
        public void SetNodeImage(String tzIdAndSclc, Int32 stateImage)
        {
            // The top-level nodes are never compared themselves. Only their descendants, at any
            // depth, are checked by NextNodes.
            foreach (Node node in this.advTree1.Nodes)
            {
                NextNodes(node, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// 送审意见书上传、审核、送审意见书归档上传后，这里递归查找 Name 与 tzIdAndSclc 相同的 node.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tzIdAndSclc"></param>
        public void NextNodes(Node node, String tzIdAndSclc, Int32 stateImage)
        {
            // Each direct child is compared with the trimmed key. Every match gets the image and
            // becomes the selected node, so when there are several matches, the last one visited
            // stays selected.
            foreach (Node nodeSearch in node.Nodes)
            {
                if (nodeSearch.Name == tzIdAndSclc.Trim())
                {
                    ShowNodesImage(nodeSearch, stateImage);
                    this.advTree1.SelectedNode = nodeSearch;
                }
            }

            // This second pass goes down one level per call. The search therefore covers the whole
            // subtree in depth-first order after each level's own matches have been handled.
            foreach (Node nodeChild in node.Nodes)
            {
                NextNodes(nodeChild, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// 送审意见书上传、审核、归档，设置节点Image.
        /// </summary>
        /// <param name="node"></param>
        public void ShowNodesImage(Node node, Int32 stateImage)
        {
            if (node != null)
            {
                // Expanding the node shows its children as the image changes.
                node.Expand();
                node.Image = DataUtility.GetYjImage(stateImage);
                // The state number is stored as a string in the image's Tag, so other code can
                // later read the node's state from the image itself.
                node.Image.Tag = stateImage.ToString2();
            }
        }

        /// <summary>
        /// Tells whether a URL answers a request. Any exception gives false. This includes the
        /// WebException that WebRequest.GetResponse throws for HTTP error statuses such as 404.
        /// </summary>
        private bool JudgeFileExist(String url)
        {
            Boolean rtv = false;
            System.Net.WebResponse wr = null;
            try
            {
                System.Net.WebRequest req = System.Net.WebRequest.Create(url);
                wr = req.GetResponse();
                rtv = wr != null;
            }
            catch (Exception e)
            {
                rtv = false;
            }
            finally
            {
                // The response is closed in every case, so a successful check does not keep its
                // connection open.
                if (wr != null) wr.Close();
            }
            return rtv;
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="fileName">文件名</param>
        /// <param name="localPath">本地保存路径</param>
        private void DownFile(String xmid, String fileName, String localPath)
        {
            String bimFileType = String.Empty;
            String downUrl = String.Empty;

            // The file name is percent-encoded before it is put into the URL. Spaces and non-ASCII
            // characters therefore reach the server as escaped bytes, for example a space as %20.
            fileName = Uri.EscapeDataString(fileName);

            // Only paths that contain the 勘察 folder, with _kcxmid set, are served from the other
            // project's folders. Every other path uses the upload folder of the given xmid,
            // without an existence check.
            if (localPath.Contains(@"\勘察\") && !String.IsNullOrEmpty(this._kcxmid))
            {
                // 先到_kcxmid的签章图纸地址下载，如果没有，则到_kcxmid的上传图纸地址下载

                String virtualPath = WebDAL.GetStorTzFileVirtualPath(this._kcxmid);
                // The substitution goes into locals, so the fields keep the placeholder for later
                // calls.
                String uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", virtualPath);
                String signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", virtualPath);

                downUrl = signedUrl + this._kcxmid + "/" + fileName;

                if (JudgeFileExist(downUrl) == false)
                {
                    downUrl = uploadUrl + this._kcxmid + "/" + fileName;
                }
            }
            else
            {
                // Here the template's placeholder is also filled in a local variable, so
                // tzUploadUrl still holds the placeholder for the next call.
                String virtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);

                String uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", virtualPath);

                downUrl = uploadUrl + xmid + "/" + fileName;
            }

            // The download form receives the final URL and the local path. ShowDialog is modal, so
            // this method returns only after that form closes.
            FrmDownLoadAsync FrmDown = new FrmDownLoadAsync(downUrl, localPath, true);

            //下载文件后续操作
            DialogResult result = FrmDown.ShowDialog();

            if (result == DialogResult.OK)
            {

            }
        }

        /// <summary>
        /// 批复意见书填写过程中需要的数据
        /// </summary>
        public List<IDataItem> GetControlValue()
        {
            // Builds the data items from every panel inside PanelXmxx. Each child must be a Panel,
            // because the foreach casts each one. A panel's Tag reads "kind|field", and the kind
            // chooses how the value is read. A panel with no Tag gives one item per non-label
            // child, keyed by that child's Tag.
            List<IDataItem> data = new List<IDataItem>();
            foreach (Panel pnl in PanelXmxx.Controls)
            {
                if (!String.IsNullOrEmpty(pnl.Tag.ToString2()))
                {
                    String[] tag = pnl.Tag.ToString2().Split('|');
                    switch (tag[0])
                    {
                        // Checked boxes give a value with "|" after each of their tags. For
                        // example, boxes A and C checked give "A|C|", and none checked gives an
                        // empty string.
                        case "chl":
                            DataUtility.AddDataItem(data, tag[1], GetCheckBoxListValue(pnl));
                            break;
                        // A radio group gives the Tag of its checked button, or an empty string if
                        // none is checked.
                        case "rbl":
                            DataUtility.AddDataItem(data, tag[1], GetRadioButtonValue(pnl));
                            break;
                        case "cmb":
                            // An item is added for each ComboBox found in the panel, all under the
                            // same field name.
                            foreach (Control cmb in pnl.Controls)
                            {
                                if (cmb is ComboBox)
                                {
                                    DataUtility.AddDataItem(data, tag[1], ((ComboBox)cmb).SelectedValue.ToString2());
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Labels are skipped. Every other child adds its Text under its own Tag, so
                    // its Tag is what names the field.
                    foreach (Control ctl in pnl.Controls)
                    {
                        if (!(ctl is DevComponents.DotNetBar.LabelX))
                        {
                            DataUtility.AddDataItem(data, ctl.Tag.ToString2(), ctl.Text.ToString2());
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// 获取复选框信息
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private String GetCheckBoxListValue(Panel pnl)
        {
            // The values are joined in child order. Each checked box's Tag is followed by "|", so
            // the separator used to split them later also ends the string.
            String rtv = String.Empty;

            foreach (Control ctl in pnl.Controls)
            {
                if (ctl is CheckBoxX)
                {
                    CheckBoxX cbx = ctl as CheckBoxX;
                    if (cbx.Checked)
                    {
                        // Tag.ToString() needs every checked box to have a Tag.
                        rtv += cbx.Tag.ToString() + "|";
                    }
                }
            }
            return rtv;
        }

        /// <summary>
        /// 获得单选框被选择的值
        /// </summary>
        /// <param name="pnl"></param>
        /// <returns></returns>
        private String GetRadioButtonValue(Panel pnl)
        {
            // The loop goes over all children without stopping. If more than one button is
            // checked, the last one in child order wins.
            String rtv = String.Empty;

            foreach (Control ctl in pnl.Controls)
            {
                if (ctl is RadioButton)
                {
                    RadioButton rbl = ctl as RadioButton;
                    if (rbl.Checked)
                    {
                        rtv = rbl.Tag.ToString();
                    }
                }
            }
            return rtv;
        }

        /// <summary>
        /// 为项目信息面板中的控件赋值
        /// </summary>
        /// <param name="dt_Xmxx"></param>
        private void SetPanelValue(System.Data.DataTable dt_Xmxx)
        {
            // This mirrors GetControlValue. It reads from row 0 of dt_Xmxx, with the column named
            // by the second part of the panel Tag or by each control's own Tag. So the table needs
            // at least one row and every column these tags name.
            foreach (Panel pnl in PanelXmxx.Controls)
            {
                if (!String.IsNullOrEmpty(pnl.Tag.ToString2()))
                {
                    String[] tag = pnl.Tag.ToString2().Split('|');
                    switch (tag[0])
                    {
                        case "chl":
                            // The stored value is split on "|", and each part checks the box with
                            // the same Tag. Boxes that are already checked are never unchecked.
                            // For "A|C|", boxes A and C are checked, and the empty last part
                            // matches only a box whose Tag is empty.
                            String[] val = Bigdesk8.Utilities.ToString2(dt_Xmxx.Rows[0][tag[1]]).Split('|');
                            for (int i = 0; i < val.Length; i++)
                            {
                                foreach (Control ctl in pnl.Controls)
                                {
                                    if (ctl is CheckBoxX)
                                    {
                                        CheckBoxX cbx = ctl as CheckBoxX;
                                        if (val[i] == cbx.Tag.ToString2())
                                        {
                                            cbx.Checked = true;
                                        }
                                    }
                                }
                            }
                            break;
                        case "rbl":
                            foreach (Control ctl in pnl.Controls)
                            {
                                if (ctl is RadioButton)
                                {
                                    // The button whose Tag equals the stored value is checked. A
                                    // value with no matching button leaves the group as it was.
                                    if (ctl.Tag.ToString2() == Bigdesk8.Utilities.ToString2(dt_Xmxx.Rows[0][tag[1]]))
                                    {
                                        RadioButton rbl = ctl as RadioButton;
                                        rbl.Checked = true;
                                    }
                                }
                            }
                            break;
                        case "cmb":
                            foreach (Control ctl in pnl.Controls)
                            {
                                if (ctl is ComboBox)
                                {
                                    ((ComboBox)ctl).SelectedValue = Bigdesk8.Utilities.ToString2(dt_Xmxx.Rows[0][tag[1]]);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    foreach (Control ctl in pnl.Controls)
                    {
                        if (!(ctl is DevComponents.DotNetBar.LabelX))
                        {
                            // The column name comes from each control's Tag, which is the same key
                            // GetControlValue writes under.
                            ctl.Text = Bigdesk8.Utilities.ToString2(dt_Xmxx.Rows[0][ctl.Tag.ToString2()]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 审查图纸 在新建 WebView2 控件时候，会触发此方法。
        /// </summary>
        /// <param name="webView2Control"></param>
        /// <param name="bimFaceFileId"></param>
        public void LoadWebBrowser(WebView2 webView2Control, String bimFaceFileId)
        {
            // Uses the tree's current selection as the drawing node, so a node must be selected
            // when this is called.
            LoadWebBrowser(webView2Control, bimFaceFileId, this.advTree1.SelectedNode);
        }

        private void LoadWebBrowser(WebView2 webView2Control, String bimFaceFileId, DevComponents.AdvTree.Node current_node)
        {
            // This needs a node whose Name reads "tzxxID|sclc_com" and whose Tag is a
            // NodeTagObject. The split needs both parts.

            String url = ConfigurationManager.AppSettings["BIMFaceReviewPath"];

            // .rvt files, compared without regard to case, are opened with the
            // BIMFaceReviewPath_View setting. All other files use BIMFaceReviewPath.
            if (current_node.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            }

            String[] tzxxID_And_sclc_com = current_node.Name.Split('|');

            // sclc_is_change is "0" when the sclc part of the node Name equals _sclc_com, and "1"
            // otherwise. For example, with _sclc_com 2, the Name "123|2" gives "0" and "123|1"
            // gives "1". Only tzName is URL-encoded; the other values are put in as they are.
            url = url
                + "?fileId=" + bimFaceFileId
                + "&tzName=" + System.Web.HttpUtility.UrlEncode(current_node.Text)
                + "&xmid=" + this._xmid
                + "&dtgcID=" + this._dtgcId
                + "&tzxxID=" + tzxxID_And_sclc_com[0]
                + "&sclc_com=" + tzxxID_And_sclc_com[1]
                + "&sczy_com=" + this._sczy_com
                + "&scyjbID=''"
                + "&scjlbID=" + this._scjlbID
                + "&scr_sf=" + this._scrsf
                + "&scyjbh=" + this._sclc_com.ToString()
                + "&gclb_com=" + this._gclb_com
                + "&tz_sczy_code=" + ((NodeTagObject)current_node.Tag).TZ_SCZY_Code
                + "&drawingType=BIM"
                + "&drawingType2=CAD"
                + "&sclc_is_change=" + (tzxxID_And_sclc_com[1].ToInt32() == this._sclc_com ? "0" : "1");

            // AddHostObjectToScript is called on CoreWebView2, which exists only after
            // initialization. Callers await InitializeCoreWebView2Async before they reach this
            // point.
            webView2Control.CoreWebView2.AddHostObjectToScript(
                "customWebView2HostObject", 
                new CustomWebView2HostObject());

            // The host object is registered before navigation starts, so the page's scripts can
            // reach customWebView2HostObject once it loads.
            webView2Control.Source = new Uri(url);
        }

        /// <summary>
        /// 计算CAD节点的文件类型。
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private NodeType CalcaNodeType(String fileName)
        {
            // Chooses the type from the extension, ignoring case. For example, "A.DWG" gives CAD.
            // Any extension other than .pdf, .dwg or .rvt gives NONE.
            var tnt = NodeType.NONE;
            if (fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                tnt = NodeType.PDF;
            }
            else if (fileName.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
            {
                tnt = NodeType.CAD;
            }
            else if (fileName.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                tnt = NodeType.BIM;
            }

            return tnt;
        }

        private void GetFileTranslateStatus(String bimFaceFileId)
        {
            // 先获取转换状态
            var fileTranslateStatusSimpleResult = WebDAL.GetBIMFaceFileTranslateStatus(bimFaceFileId.ToInt64());
            if (fileTranslateStatusSimpleResult != null)
            {
                if (fileTranslateStatusSimpleResult.ResultCode)
                {
                    // ResultObject is read at positions 1, 2 and 3 as the status, the progress and
                    // the error code.
                    System.String translateStatus = fileTranslateStatusSimpleResult.ResultObject[1];
                    System.String translateProgress = fileTranslateStatusSimpleResult.ResultObject[2];
                    System.String translateErrorCode = fileTranslateStatusSimpleResult.ResultObject[3];

                    // 存储到图纸信息表中
                    var updateTzxx_BIMTranslateStatusSimpleResult = WebDAL.UpdateTzxx_BIMTranslateStatus(
                        bimFaceFileId,
                        translateStatus,
                        translateProgress,
                        translateErrorCode);

                    // 根据转换状态判定是否创建TAB并加载WebView2控件
                    if (translateStatus == "success")
                    {
                        // 展示转换成功的模型。
                        this.CreateTabAndLoadWebBrowser(bimFaceFileId);
                    }
                    else if (translateStatus == "processing")
                    {
                        // Any status other than "success" or "processing" goes to the failure
                        // message below. The status has already been saved to the drawing record
                        // either way.
                        MessageBox.Show(
                            "模型正在转换，暂时无法查看。",
                            "提示",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(
                            "模型转换失败。请联系软件提供商提供技术支持。",
                            "提示",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // ResultCode false and a null result show the same message to the user. Only
                    // the logged text tells the two cases apart.
                    MessageBox.Show(
                        "获取模型转换状态发生异常。",
                        "提示",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    // 记录日志信息
                    SGTSC.Common.Log.LogUtils.Error(
                        "调用 GetFileTranslateStatus() 方法发生异常。");
                }
            }
            else
            {
                MessageBox.Show(
                        "获取模型转换状态发生异常。",
                        "提示",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                // 记录日志信息
                SGTSC.Common.Log.LogUtils.Error(
                    "调用 GetFileTranslateStatus() 方法方法,返回的结果数据为null。");
            }
        }

        /// <summary>
        /// 创建新的tab页，并加载WebView2
        /// </summary>
        private async void CreateTabAndLoadWebBrowser(String bimFaceFileId)
        {
            // The selected node is read once, before the await. If the user picks another node
            // while the browser starts, the tab and the URL still use this one.
            Node nodeSelected = this.advTree1.SelectedNode;

            // An open tab is found by its Name, which is the node Name. A drawing that is already
            // open is only brought to the front.
            foreach (TabItem tItem in this.tabControl_BIMFACE.Tabs)
            {
                if (nodeSelected.Name == tItem.Name)
                {
                    // 如果已经创建，则选择相应的 TabItem
                    this.tabControl_BIMFACE.SelectedTab = tItem;
                    return;
                }
            }

            // The limit is checked before a WebView2 is created, so a refused request never starts
            // a browser.
            if (this.tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            #region Load Web

            // Add returns false when the same node is already waiting for its browser to
            // initialize. A second click during the await then does nothing, instead of creating a
            // duplicate tab.
            if (!this._openingTabNames.Add(nodeSelected.Name)) return;
            WebView2 webView2Control = new WebView2();
            try
            {
                await InitializeCoreWebView2Async(webView2: webView2Control);
            }
            finally
            {
                // The name is removed in finally, so a failed initialization does not block later
                // attempts at the same node.
                this._openingTabNames.Remove(nodeSelected.Name);
            }

            webView2Control.Dock = DockStyle.Fill;
            #endregion
            // 创建TabPage
            TabControlPanel tabPanel = new TabControlPanel();
            // The panel, the tab and the dictionary key all use the node Name. That shared key is
            // what the duplicate check and ChangeTabAndLoadWebBrowser look for.
            tabPanel.Name = nodeSelected.Name;

            TabItem tabItem = this.tabControl_BIMFACE.CreateTab(nodeSelected.Name);
            tabItem.Name = nodeSelected.Name;
            tabItem.Text = nodeSelected.Text;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;

            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);

            this.tabControl_BIMFACE.Controls.Add(tabPanel);
            this.tabControl_BIMFACE.SelectedTab = tabItem;

            // 加载模型
            LoadWebBrowser(webView2Control, bimFaceFileId, nodeSelected);

            //下一步存储webControl
            this.dicTzAndWebBrowsers.Add(nodeSelected.Name, webView2Control);
        }

        /// <summary>
        /// 选中其他节点，并加载其他节点对应的模型信息。
        /// </summary>
        public async void ChangeTabAndLoadWebBrowser(String bIMFaceFileId, String tzFileName, String xmId, Int32 dtgcID, Int32 tzxxID, Int32 sclc_com, Int32 sclc_is_change, Int32 sczy_code, Int32 scjlbID, String scr_sf, Int32 scyjbID, String gclb_com, String tz_sczy_code, String drawingType, String sc_action, String action, String zy_lx, string bimAnnotationCurrentState, String bimAnnotationList)
        {
            // The tab key is built in the same "tzxxID|sclc" form as the tree node Names. Tabs
            // opened from the tree and from the page can therefore find each other.
            String nameForTab = tzxxID.ToString() + "|" + sclc_com.ToString();

            foreach (TabItem tItem in this.tabControl_BIMFACE.Tabs)
            {
                if (nameForTab == tItem.Name)
                {
                    if (this.dicTzAndWebBrowsers.ContainsKey(nameForTab))
                    {
                        this.tabControl_BIMFACE.SelectedTab = tItem;

                        // The string arguments pass through ToJsStringLiteral and so arrive as
                        // quoted JavaScript strings. The numbers go in as bare literals. This call
                        // uses the sclc_is_change parameter, not a value computed here.
                        string jsMethod = String.Format(
                            "openWindowForExaminationFromWebChangeExist({0},{1},{2},{3},{4},{5},{6},{7})",
                            ToJsStringLiteral(action), ToJsStringLiteral(zy_lx), scyjbID, scjlbID, this._sclc_com, sclc_is_change, ToJsStringLiteral(bimAnnotationCurrentState), ToJsStringLiteral(bimAnnotationList));

                        WebView2 webView2 = this.dicTzAndWebBrowsers[nameForTab];
                        // Control comes back here after the script has run. The returned JSON text
                        // is not used any further.
                        String jsMethodResponse =
                        await webView2.CoreWebView2.ExecuteScriptAsync(jsMethod);
                    }
                    else
                    {
                        MessageBox2.ShowError("查看审查意见失败。集合中不存在 ChromiumWebBrowser 对象。");
                    }
                    // 如果已经创建，则选择相应的 TabItem
                    return;
                }
            }

            // The same limit check as in CreateTabAndLoadWebBrowser, placed before any browser is
            // created.
            if (this.tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            #region Load Web            
            // This guards an open of the same key that is already under way, as in
            // CreateTabAndLoadWebBrowser. The key is released in finally.
            if (!this._openingTabNames.Add(nameForTab)) return;
            WebView2 webView2Control = new WebView2();
            try
            {
                await InitializeCoreWebView2Async(webView2: webView2Control);
            }
            finally
            {
                this._openingTabNames.Remove(nameForTab);
            }

            webView2Control.Dock = DockStyle.Fill;
            #endregion

            // 创建TabPage
            TabControlPanel tabPanel = new TabControlPanel();
            tabPanel.Name = nameForTab;

            TabItem tabItem = this.tabControl_BIMFACE.CreateTab(nameForTab);
            tabItem.Name = nameForTab;
            tabItem.Text = tzFileName;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;

            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);

            this.tabControl_BIMFACE.Controls.Add(tabPanel);
            this.tabControl_BIMFACE.SelectedTab = tabItem;

            // Unlike LoadWebBrowser, this always uses BIMFaceReviewPath, even for .rvt files. It
            // also takes most URL values from the parameters rather than from a tree node.
            String url = ConfigurationManager.AppSettings["BIMFaceReviewPath"];

            // sclc_is_change is "0" when sclc_com equals _sclc_com, and "1" otherwise. tzName is
            // URL-encoded, while the other values are appended as given.
            url = url
                + "?fileId=" + bIMFaceFileId
                + "&tzName=" + System.Web.HttpUtility.UrlEncode(tzFileName)
                + "&xmid=" + xmId
                + "&dtgcID=" + dtgcID.ToString()
                + "&tzxxID=" + tzxxID.ToString()
                + "&sclc_com=" + this._sclc_com.ToString()
                + "&sczy_com=" + sczy_code.ToString()
                + "&scyjbID=" + scyjbID.ToString()
                + "&scjlbID=" + scjlbID.ToString()
                + "&scr_sf=" + _scrsf
                + "&scyjbh=" + scjlbID.ToString()
                + "&gclb_com=" + this._gclb_com
                + "&tz_sczy_code=" + tz_sczy_code
                + "&drawingType=" + drawingType
                + "&drawingType2=CAD"
                + "&action=" + action
                + "&actionFrom=newTabWeb"
                + "&zy_lx=" + zy_lx
            + "&sclc_is_change=" + (sclc_com == this._sclc_com ? "0" : "1");


            // This runs only after the awaited initialization, so CoreWebView2 exists when the
            // host object is added.
            webView2Control.CoreWebView2.AddHostObjectToScript(
                "customWebView2HostObject",
                new CustomWebView2HostObject());

            webView2Control.Source = new Uri(url);

            // Adding the browser here lets a later call for the same key find it and run script in
            // it, instead of opening another tab.
            this.dicTzAndWebBrowsers.Add(nameForTab, webView2Control);
        }

        /// <summary>
        /// Holds the tab keys whose WebView2 is still initializing. Each key is added before the
        /// await and removed after it.
        /// </summary>
        private readonly HashSet<String> _openingTabNames = new HashSet<String>();

        /// <summary>
        /// JSON serialization wraps the value in double quotes and escapes it, so it can be put
        /// into a script call as a string literal. For example, "view" becomes "\"view\"", and null
        /// becomes "\"\"".
        /// </summary>
        private static String ToJsStringLiteral(String value)
        {
            return new JavaScriptSerializer().Serialize(value ?? String.Empty);
        }

        private async Task InitializeCoreWebView2Async
            (WebView2 webView2)
        {
            // The handler is attached before EnsureCoreWebView2Async starts, so the completion
            // event cannot be missed. Each call attaches it to a new control.
            webView2.CoreWebView2InitializationCompleted += 
                WebView2_CoreWebView2InitializationCompleted;
            // The await finishes once CoreWebView2 is ready. Failures are reported through the
            // InitializationCompleted handler.
            await webView2.EnsureCoreWebView2Async();
        }

        private void WebView2_CoreWebView2InitializationCompleted
            (Object sender, 
            Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            // A failed initialization is shown with the exception message.
            if (e.IsSuccess == false)
            {
                MessageBox.Show(
                    "(WebView2_CoreWebView2InitializationCompleted)初始化CoreWebView2事件发生异常。"
                    + Environment.NewLine
                    + e.InitializationException.Message,
                    "提示",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                var webView2 = sender as WebView2;
                // ProcessFailed is attached only after a successful initialization, because
                // CoreWebView2 exists only then.
                webView2.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
            }
        }

        private void CoreWebView2_ProcessFailed
            (Object sender,
            Microsoft.Web.WebView2.Core.CoreWebView2ProcessFailedEventArgs e)
        {
            // Shows the failure details from the event arguments in one message box.
            // FrameInfosForFailedProcess is read with ?., so a missing value leaves that line
            // empty.
            MessageBox.Show(
                    "(CoreWebView2_ProcessFailed)处理失败。"
                    + Environment.NewLine
                    + "e.ExitCode = " + e.ExitCode.ToString()
                    + Environment.NewLine
                    + "e.FrameInfosForFailedProcess = " + e.FrameInfosForFailedProcess?.ToString()
                    + Environment.NewLine
                    + "e.ProcessDescription = " + e.ProcessDescription
                    + Environment.NewLine
                    + "e.ProcessFailedKind = " + e.ProcessFailedKind.ToString()
                    + Environment.NewLine
                    + "e.Reason = " + e.Reason.ToString(),
                    "提示",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when called through Dispose() (disposing is true) and
            // only if it was created. The base class then disposes the control itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
