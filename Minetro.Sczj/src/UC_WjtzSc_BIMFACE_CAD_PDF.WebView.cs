/*
 * A WinForms review control that lets a reviewer open drawing files in WebView2 tabs showing an
 * online review page, and mark results on a tree of drawings. Tree node names and tab names share
 * the key form "drawing id|review round". A dictionary maps each key to the WebView2 opened for
 * it, so a second request for the same drawing reuses that tab instead of opening another. A
 * WebView2 must finish InitializeCoreWebView2Async before a host object is added or a script is
 * run in it. The control also copies values between panel fields and a data row, downloads files
 * from built storage URLs, and hosts a floating opinion panel in a separate form.
 */
using Bigdesk8;
using Bigdesk8.Data;
using ICSharpCode.SharpZipLib.Zip;
using RENVONIX.SGTSC.BIMFACE;
using Newtonsoft.Json;
using SGTSC.Common;
using SGTSC.Common.Log;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF : UserControl
    {
        #region 显示审查意见窗口 ShowSCYJForm()
        /// <summary>
        /// Moves panelFloat out of this control into a single FrmSCYJ window and shows that window;
        /// the form is created on the first call and reused afterwards.
        /// </summary>
        private void ShowSCYJForm()
        {
            panelFloat.Visible = true;

            if (_frmSCYJ == null)
            {
                _frmSCYJ = new FrmSCYJ();
            }
            _frmSCYJ.StartPosition = FormStartPosition.CenterScreen;

            // Clearing first leaves the panel as the form's only content; adding panelFloat
            // re-parents it, because a WinForms control has only one parent at a time.
            _frmSCYJ.Controls.Clear();
            _frmSCYJ.Controls.Add(panelFloat);
            panelFloat.Dock = DockStyle.Fill;

            _frmSCYJ.Show();
            _frmSCYJ.BringToFront();
        }
        #endregion

        #region 隐藏审查意见窗口 HideSCYJForm()
        /// <summary>
        /// Hides both the panel and the form without disposing them, so ShowSCYJForm can show the
        /// same form again later.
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

        #region 设置节点图片 SetNodeImage(string tzIdAndSclc);
        /// <summary>
        /// 设置节点图片
        /// </summary>
        /// <param name="tzIdAndSclc">图纸ID与审查次数，用“|”隔开</param>
        public void SetNodeImage(string tzIdAndSclc, int stateImage)
        {
            // The root nodes are only passed on to NextNodes, which compares their descendants, so
            // a root node's own Name is never matched against the key.
            foreach (DevComponents.AdvTree.Node softNode in advTree1.Nodes)
            {
                NextNodes(softNode, tzIdAndSclc, stateImage);
            }
        }


        /// <summary>
        /// Depth-first search. The first loop compares each direct child's Name exactly
        /// (case-sensitive) with the trimmed key, e.g. "105|2". The second loop then descends into
        /// the children. Every match gets the image, and the last match visited stays selected.
        /// </summary>
        public void NextNodes(DevComponents.AdvTree.Node node, String tzIdAndSclc, int stateImage)
        {

            foreach (DevComponents.AdvTree.Node pnode in node.Nodes)
            {

                if (pnode.Name == tzIdAndSclc.Trim())
                {
                    ShowNodesImage(pnode, stateImage);

                    advTree1.SelectedNode = pnode;
                 
                }

            }
            foreach (DevComponents.AdvTree.Node pnode in node.Nodes)
            {
                NextNodes(pnode, tzIdAndSclc, stateImage);
            }
        }

        /// <summary>
        /// Expands the node and sets the image for the state code. The state code is also kept as a
        /// string on the image's Tag. A null node is ignored.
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

        #region 判断文件是否存在 JudgeFileExist(string url)
        /// <summary>
        /// Treats any successful response as proof that the file exists. GetResponse throws a
        /// WebException for HTTP error codes and network failures, and the catch turns that into
        /// false. The response is closed in finally on every path.
        /// </summary>
        private bool JudgeFileExist(string url)
        {
            bool flag = false;
            WebResponse response = null;
            try
            {
                WebRequest request = WebRequest.Create(url);
                response = request.GetResponse();

                flag = response == null ? false : true;
            }
            catch (Exception)
            {
                flag = false;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            return flag;
        }
        #endregion

        #region 下载文件 DownFile(string xmid, string fileName, string localPath)
        /// <summary>
        /// Builds the download URL and runs a modal download dialog. The file name is
        /// percent-escaped first, e.g. "a b.dwg" becomes "a%20b.dwg". Each URL template has
        /// "{StorTzFileVirtualPath}" replaced by the storage path looked up for the project id. The
        /// id and the escaped name are then appended as "id/name".
        /// </summary>
        private void DownFile(string xmid, string fileName, string localPath)
        {
            string sUrl = string.Empty;
            {
                //将中文转换成十六进制
                fileName = Uri.EscapeDataString(fileName);
                //勘察项目
                if (localPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(_kcxmid))
                {
                    // Survey paths, meaning a local path containing \勘察\ while _kcxmid is set, use
                    // the survey project id instead of xmid and prefer the signed URL.
                    string StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(_kcxmid);
                    string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                    string signedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                    sUrl = signedUrl + _kcxmid + "/" + fileName;
                    // This costs one extra request before the download. If the signed location
                    // does not answer, the plain upload URL for the same project is used instead.
                    bool blFile = JudgeFileExist(sUrl);
                    if (!blFile)
                    {
                        sUrl = uploadUrl + _kcxmid + "/" + fileName;
                    }
                }
                else
                {
                    // Every other case downloads from the upload URL of the given xmid, with no
                    // existence check.
                    string StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);
                    string uploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
                    sUrl = uploadUrl + xmid + "/" + fileName;
                }

                // ShowDialog blocks until the download form closes; nothing is done with the
                // dialog result.
                FrmDownLoadAsync frmDownLoadAsync = new FrmDownLoadAsync(sUrl, localPath, true);

                DialogResult dr = frmDownLoadAsync.ShowDialog();
                if (dr == DialogResult.OK)
                {

                }
            }
        }
        #endregion

        #region 得到当前控件的值 GetControlValue()
        /// <summary>
        /// 得到当前控件的值
        /// </summary>
        /// <returns>数据项列表</returns>
        public List<IDataItem> GetControlValue()
        {
            // Collects field name/value pairs from the panels in PanelXmxx. Every direct child
            // must be a Panel, because the foreach casts each one. A panel with a Tag describes
            // one grouped field as "kind|field name". A panel without a Tag contributes each
            // non-label child, keyed by that child's Tag, with its Text as the value.
            List<IDataItem> list = new List<IDataItem>();

            foreach (Panel prt in PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(prt.Tag)))
                {
                    string[] tagList = Utilities.ToString2(prt.Tag).Split('|');
                    // A tagged panel needs at least one '|' or tagList[1] is out of range. A kind
                    // other than chl, rbl or cmb adds nothing.
                    switch (tagList[0])
                    {
                        case "chl":
                            DataUtility.AddDataItem(list, tagList[1], GetCheckBoxListValue(prt));
                            break;
                        case "rbl":
                            DataUtility.AddDataItem(list, tagList[1], GetRadioButtonValue(prt));
                            break;
                        case "cmb":
                            // Each ComboBox in the panel adds an item under the same field name,
                            // holding its SelectedValue as a string.
                            foreach (Control control in prt.Controls)
                            {
                                if (control is ComboBox)
                                {
                                    DataUtility.AddDataItem(list, tagList[1], Utilities.ToString2(((ComboBox)control).SelectedValue));
                                }
                            }
                            break;
                    }
                }
                else
                {
                    foreach (Control control in prt.Controls)
                    {
                        if (!(control is DevComponents.DotNetBar.LabelX))
                        {
                            DataUtility.AddDataItem(list, Utilities.ToString2(control.Tag), Utilities.ToString2(control.Text));
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// 获得CheckBoxList的值
        /// </summary>
        /// <param name="pnl">Parnel容器对象</param>
        /// <returns>CheckBoxList的值</returns>
        private string GetCheckBoxListValue(Panel pnl)
        {
            // Appends the Tag of each checked CheckBoxX followed by '|'. For example, checked tags
            // "1" and "3" give "1|3|", and nothing checked gives an empty string. A checked box
            // must have a non-null Tag.
            string v = string.Empty;

            foreach (Control c in pnl.Controls)
            {
                if (c is DevComponents.DotNetBar.Controls.CheckBoxX)
                {
                    DevComponents.DotNetBar.Controls.CheckBoxX chk = c as DevComponents.DotNetBar.Controls.CheckBoxX;
                    if (chk.Checked)
                    {
                        v += chk.Tag.ToString() + "|";
                    }
                }
            }

            return v;
        }

        /// <summary>
        /// 得到RadioButtonList的值
        /// </summary>
        /// <param name="pnl">Parnel容器对象</param>
        /// <returns>RadioButtonList的值</returns>
        private string GetRadioButtonValue(Panel pnl)
        {
            // Returns the Tag of the checked RadioButton. If several are checked, the last one in
            // control order wins; if none is checked, the result is an empty string.
            string v = string.Empty;
            foreach (Control c in pnl.Controls)
            {
                if (c is RadioButton)
                {
                    RadioButton rbt = c as RadioButton;
                    if (rbt.Checked)
                    {
                        v = rbt.Tag.ToString();
                    }
                }
            }
            return v;
        }
        #endregion

        #region 设置panel的值 SetPanelValue(DataTable dt_Xmxx)
        /// <summary>
        /// 设置panel的值
        /// </summary>
        /// <param name="dt_Xmxx">项目信息数据类</param>
        private void SetPanelValue(DataTable dt_Xmxx)
        {
            // Reverse of GetControlValue: every value is read from dt_Xmxx.Rows[0]. The table
            // therefore needs at least one row and a column for each field named by a panel Tag or
            // child Tag.
            foreach (Panel prt in PanelXmxx.Controls)
            {
                if (!string.IsNullOrEmpty(Utilities.ToString2(prt.Tag)))
                {
                    //根据第一个标记来判断是什么类型
                    string[] tagList = Utilities.ToString2(prt.Tag).Split('|');
                    switch (tagList[0])
                    {
                        case "chl":
                            // A stored value such as "1|3|" splits into "1", "3" and "". Each
                            // piece checks the boxes whose Tag matches it. Boxes with no matching
                            // piece are left as they were, never unchecked.
                            string[] chlValue = Utilities.ToString2(dt_Xmxx.Rows[0][tagList[1]]).Split('|');
                            for (int i = 0; i < chlValue.Length; i++)
                            {
                                foreach (Control control in prt.Controls)
                                {
                                    if (control is DevComponents.DotNetBar.Controls.CheckBoxX)
                                    {
                                        if (chlValue[i] == Utilities.ToString2(control.Tag))
                                        {
                                            ((DevComponents.DotNetBar.Controls.CheckBoxX)control).Checked = true;
                                        }
                                    }
                                }
                            }
                            break;
                        case "rbl":
                            // Checks every RadioButton whose Tag text equals the stored value.
                            foreach (Control control in prt.Controls)
                            {
                                if (control is RadioButton)
                                {
                                    if (Utilities.ToString2(control.Tag) == Utilities.ToString2(dt_Xmxx.Rows[0][tagList[1]]))
                                    {
                                        ((RadioButton)control).Checked = true;
                                    }
                                }
                            }
                            break;
                        // Sets each ComboBox's SelectedValue to the stored value as a string.
                        case "cmb":
                            foreach (Control control in prt.Controls)
                            {
                                if (control is ComboBox)
                                {
                                    ((ComboBox)control).SelectedValue = Utilities.ToString2(dt_Xmxx.Rows[0][tagList[1]]);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Non-label children receive the column value named by their own Tag as Text.
                    foreach (Control control in prt.Controls)
                    {
                        if (!(control is DevComponents.DotNetBar.LabelX))
                        {
                            control.Text = Utilities.ToString2(dt_Xmxx.Rows[0][Utilities.ToString2(control.Tag)]);
                        }
                    }
                }
            }
        }
        #endregion

        #region 加载 WebBrowser 控件
        /// <summary>
        /// 加载 WebBrowser 控件，在控件中加载URL。
        /// </summary>
        /// <param name="webView2Control">WebView2控件</param>
        /// <param name="bimFaceFileId">BIMFace 平台返回的文件ID（obj对象中的 fileId 属性值）</param>
        public void LoadWebBrowser(WebView2 webView2Control, string bimFaceFileId)
        {
            // Uses the node currently selected in the tree.
            LoadWebBrowser(webView2Control, bimFaceFileId, this.advTree1.SelectedNode);
        }

        /// <summary>
        /// The node's Tag must be a NodeTagObject, and its Name must be "drawing id|round" so that
        /// strarr_n[1] exists.
        /// </summary>
        private void LoadWebBrowser(WebView2 webView2Control, string bimFaceFileId, DevComponents.AdvTree.Node nodeSelected)
        {
            NodeTagObject nodeTagObj = nodeSelected.Tag as NodeTagObject;
            string tz_sczy_code = nodeTagObj.TZ_SCZY_Code;

            // .rvt model files use the BIMFaceReviewPath_View page; every other file uses
            // BIMFaceReviewPath.
            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath"];
            if (nodeSelected.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            }
            // zy_lx is BZY when the drawing's discipline code equals _sczy_com, otherwise QTZY.
            // sclc_is_change is 0 when the node's round equals _sclc_com, otherwise 1. For
            // example, Name "105|2" with _sclc_com 2 gives tzxxID=105, sclc_com=2,
            // sclc_is_change=0.
            string[] strarr_n = nodeSelected.Name.Split('|');
            url = url + "?fileId=" + bimFaceFileId + "&tzName=" + HttpUtility.UrlEncode(tzName) + "&xmid=" + _xmid + "&dtgcID=" + _dtgcId + "&tzxxID=" + strarr_n[0] + "&sclc_com=" + strarr_n[1] + "&sczy_com=" + _sczy_com + "&scyjbID=&bimAnnotationId=&scjlbID=" + _scjlbID + "&scr_sf=" + _scrsf + "&scyjbh=" + _sclc_com + "&gclb_com=" + _gclb_com + "&tz_sczy_code=" + tz_sczy_code + "&drawingType=CAD&drawingType2=CAD&callerSource=SCZJ&action=edit&actionFrom=newTabWeb&zy_lx=" + (tz_sczy_code == _sczy_com ? "BZY" : "QTZY") + "&sclc_is_change=" + (Utilities.ToInt32(strarr_n[1]) == _sclc_com ? 0 : 1);

            // Requires an initialized CoreWebView2. The object is registered before navigation, so
            // page script can reach it under the name customWebView2HostObject.
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new MINETRO.SczjWinFrom.CustomWebView2HostObject());

            webView2Control.Source = new Uri(url);
            LogUtils.Info("专家审查图纸，URL：" + url);
        }
        #endregion

        #region 计算节点类型 CalcaNodeType(string fileName)
        /// <summary>
        /// 计算节点类型
        /// </summary>
        /// <param name="fileName">节点的文件名</param>
        /// <returns>节点类型</returns>
        private NodeType CalcaNodeType(string fileName)
        {
            // Extensions are compared case-insensitively, so "A.DWG" is cad. Any other extension,
            // or none at all, falls through to folder.
            NodeType cadNode = NodeType.folder;
            if (fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                cadNode = NodeType.pdf;
            }
            else if (fileName.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
            {
                cadNode = NodeType.cad;
            }
            else if (fileName.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                cadNode = NodeType.rvt;
            }
            return cadNode;
        }
        #endregion

        #region 获取文件转换状态的接口 GetFileTranslateStatus(string bimFaceFileId)
        /// <summary>
        /// 获取文件转换状态的接口
        /// </summary>
        /// <param name="bimFaceFileId">文件id</param>
        private void GetFileTranslateStatus(string bimFaceFileId)
        {
            //获取BIMFace转换状态
            SimpleResult<List<string>> result = WebDAL.GetBIMFaceFileTranslateStatus(Utilities.ToInt64(bimFaceFileId));
            // A null result and a false ResultCode both show the same error box; they are told
            // apart only in the log.
            if (result != null)
            {
                if (result.ResultCode)
                {
                    // The status list needs at least four entries; index 0 is not read here.
                    string state = result.ResultObject[1];
                    string draftable = result.ResultObject[2];
                    string geomark = result.ResultObject[3];

                    // The reported status is written back for every state, before deciding whether
                    // to open the drawing.
                    SimpleResult<bool> result2 = WebDAL.UpdateTzxx_BIMTranslateStatus(bimFaceFileId, state, draftable, geomark);

                    //根据状态返回信息
                    if (state == "success") // （转换成功）
                    {
                        // Only the exact string "success" opens the tab. "processing" shows a
                        // warning, and every other value is treated as a failed conversion.
                        CreateTabAndLoadWebBrowser(bimFaceFileId);
                    }
                    else if (state == "processing") // （进行中）
                    {
                        MessageBox.Show("模型正在转换，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else // （失败）
                    {
                        MessageBox.Show("模型转换失败。请联系软件提供商提供技术支持。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("获取模型转换状态发生异常。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LogUtils.Error("调用 GetFileTranslateStatus() 方法发生异常。");
                }
            }
            else
            {
                MessageBox.Show("获取模型转换状态发生异常。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogUtils.Error("调用 GetFileTranslateStatus() 方法方法,返回的结果数据为null。");
            }
        }
        #endregion

        /// <summary>
        /// 根据选中的节点创建页签并加载相应的文件（BIMFACE平台带批注功能的WebBrowser） CreateTabAndLoadWebBrowser(string bimFaceFileId)
        /// </summary>
        /// <param name="bimFaceFileId">BIMFace 平台返回的文件ID（obj对象中的 fileId 属性值）</param>
        private async void CreateTabAndLoadWebBrowser(string bimFaceFileId)
        {
            // The selected node is captured before any await. The tab being created therefore
            // belongs to the node selected at call time, even if the selection changes during
            // initialization.
            DevComponents.AdvTree.Node nodeSelected = this.advTree1.SelectedNode;

            //首先，判断提示已经打开的图纸“项目标识”页签是否已经打开了。如果已经打开了，则切换到该“项目标识”页签。

            //【遍历 TabControl 控件上所有的页签 TabPage。】
            foreach (DevComponents.DotNetBar.TabItem tItem in this.tabControl_BIMFACE.Tabs)
            {
                // Tab names equal node names, so an already open drawing is just brought to the
                // front.
                if (nodeSelected.Name == tItem.Name)
                {
                    tabControl_BIMFACE.SelectedTab = tItem; //将TabControl控件切换到当前页签
                    return;
                }
            }

            // A new tab is refused only when Tabs.Count is above 15; with exactly 15 open, the
            // check passes.
            if (this.tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            // The duplicate-tab check above runs before this await, so the dictionary is checked
            // again once initialization has completed.
            var webView2Control = new WebView2();
            // 初始化CoreWebView2
            await InitializeCoreWebView2Async(webView2Control);
            // The discarded browser is disposed so that it is not left orphaned.
            if (dicTzAndWebBrowsers.ContainsKey(nodeSelected.Name))
            {
                webView2Control.Dispose();
                return;
            }
            webView2Control.Dock = DockStyle.Fill;
            //非常关键的代码。  
            DevComponents.DotNetBar.TabControlPanel tabPanel = new DevComponents.DotNetBar.TabControlPanel();
            tabPanel.Name = nodeSelected.Name;
            DevComponents.DotNetBar.TabItem tabItem = tabControl_BIMFACE.CreateTab(nodeSelected.Name);
            tabItem.Name = nodeSelected.Name;
            tabItem.Text = nodeSelected.Text;
            // The panel and the tab item must reference each other, and the panel must also be
            // added to the tab control's Controls. Without these links the WebView2 is not shown
            // inside the tab.
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);
            tabControl_BIMFACE.Controls.Add(tabPanel);
            tabControl_BIMFACE.SelectedTab = tabItem;

            //在WebView2控件中加载图纸。
            LoadWebBrowser(webView2Control, bimFaceFileId, nodeSelected);


            //将图纸文件对应的浏览器控件对象加入“字典表”集合中。
            dicTzAndWebBrowsers.Add(nodeSelected.Name, webView2Control);


        }

        /// <summary>
        /// 根据选中的节点跳转页签并加载相应的文件（BIMFACE平台带批注功能的WebBrowser）
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        /// <param name="tzFileName">图纸文件名</param>
        /// <param name="xmId"></param>
        /// <param name="dtgcID"></param>
        /// <param name="tzxxID"></param>
        /// <param name="sclc_com"></param>
        /// <param name="sczy_code"></param>
        /// <param name="scjlbID"></param>
        /// <param name="scr_sf"></param>
        /// <param name="scyjbID"></param>
        /// <param name="gclb_com"></param>
        /// <param name="tz_sczy_code"></param>
        public async void ChangeTabAndLoadWebBrowser(string bimFaceFileId, string tzFileName, string xmId, int dtgcID, int tzxxID, int sclc_com, int sclc_is_change, int sczy_code, int scjlbID, string scr_sf, int scyjbID, string gclb_com, string tz_sczy_code, string drawingType, string sc_action, string action, string zy_lx, string bimAnnotationId, string bimAnnotationCurrentState, string bimAnnotationList)
        {
            //【遍历 TabControl 控件上所有的页签 TabPage。】
            string nameForTab = tzxxID.ToString() + "|" + sclc_com.ToString();

            // The tab key uses the same "id|round" form as tree node names. For example, tzxxID
            // 105 with sclc_com 2 gives "105|2", so tabs opened from the tree and from here are
            // found by the same key.
            DevComponents.DotNetBar.TabItem tabItemSelected = null;

            foreach (DevComponents.DotNetBar.TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                if (nameForTab == tItem.Name)
                {
                    tabItemSelected = tItem;
                    break;
                }
            }
            if (tabItemSelected != null)
            {
                // An open tab is reused: instead of reloading the page, a page function is called
                // with the new annotation arguments.
                if (dicTzAndWebBrowsers.ContainsKey(nameForTab))
                {
                    tabControl_BIMFACE.SelectedTab = tabItemSelected;   //设置 TabControl 选中的项。

                    // 直接调用 JavaScript 方法
                    string jsMethod = string.Format("openWindowForExaminationFromWebChangeExist('{0}','{1}',{2},{3},{4},{5},{6},'{7}','{8}')", HttpUtility.JavaScriptStringEncode(action), HttpUtility.JavaScriptStringEncode(zy_lx), scyjbID, scjlbID, this._sclc_com, sclc_is_change, ToScriptLiteral(bimAnnotationId), HttpUtility.JavaScriptStringEncode(bimAnnotationCurrentState), HttpUtility.JavaScriptStringEncode(bimAnnotationList));
                    // String arguments are JavaScript-escaped inside single quotes, int arguments
                    // are inserted as bare numbers, and bimAnnotationId is written by
                    // ToScriptLiteral.
                    WebView2 webView2 = dicTzAndWebBrowsers[nameForTab];
                    // The call runs on the UI thread after the await. ExecuteScriptAsync returns
                    // the script's result as a JSON string.
                    string jsMethodResponse = await webView2.CoreWebView2.ExecuteScriptAsync(jsMethod);

                }
                else
                {
                    // A tab with no dictionary entry has no browser to script, so only an error is
                    // shown.
                    MessageBox2.ShowError("查看审查意见失败。集合中不存在 WebBrowser 对象。");
                }
                return;
            }

            // The same limit as in CreateTabAndLoadWebBrowser: more than 15 open tabs blocks a new
            // one.
            if (this.tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            var webView2Control = new WebView2();
            // 初始化CoreWebView2
            await InitializeCoreWebView2Async(webView2Control);
            // The dictionary is checked again after the await, because another call may have added
            // the same key while this one was initializing.
            if (dicTzAndWebBrowsers.ContainsKey(nameForTab))
            {
                webView2Control.Dispose();
                return;
            }
            webView2Control.Dock = DockStyle.Fill;
            //非常关键的代码。  
            DevComponents.DotNetBar.TabControlPanel tabPanel = new DevComponents.DotNetBar.TabControlPanel();
            tabPanel.Name = nameForTab;
            DevComponents.DotNetBar.TabItem tabItem = tabControl_BIMFACE.CreateTab(nameForTab);
            tabItem.Name = nameForTab;
            tabItem.Text = tzFileName;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);
            tabControl_BIMFACE.Controls.Add(tabPanel);
            tabControl_BIMFACE.SelectedTab = tabItem;

            // Always uses BIMFaceReviewPath, regardless of file type. The caller's drawingType,
            // action, scyjbID and bimAnnotationId go into the URL, while the round is taken from
            // this._sclc_com.
            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath"];
            url = url + "?fileId=" + bimFaceFileId + "&tzName=" + HttpUtility.UrlEncode(tzFileName) + "&xmid=" + xmId + "&dtgcID=" + dtgcID.ToString() + "&tzxxID=" + tzxxID.ToString() + "&sclc_com=" + this._sclc_com.ToString() + "&sczy_com=" + sczy_code.ToString() + "&scyjbID=" + scyjbID.ToString() + "&bimAnnotationId=" + bimAnnotationId + "&scjlbID=" + scjlbID.ToString() + "&scr_sf=" + this._scrsf + "&scyjbh=" + scjlbID.ToString() + "&gclb_com=" + this._gclb_com + "&tz_sczy_code=" + tz_sczy_code + "&drawingType=" + drawingType + "&drawingType2=CAD&callerSource=SCZJ&action=" + action + "&actionFrom=newTabWeb&zy_lx=" + zy_lx + "&sclc_is_change=" + sclc_is_change;

            // Registered after initialization and before navigation, in the same order as in
            // LoadWebBrowser.
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new MINETRO.SczjWinFrom.CustomWebView2HostObject());
            webView2Control.Source = new Uri(url);
            LogUtils.Info("专家审查图纸，URL：" + url);

            //将图纸文件对应的浏览器控件对象加入“字典表”集合中。
            dicTzAndWebBrowsers.Add(nameForTab, webView2Control);

        }
        /// <summary>
        /// Integer strings are written as unquoted numbers in invariant form, e.g. "42" gives 42
        /// and " -7 " gives -7, since NumberStyles.Integer allows sign and surrounding spaces.
        /// Anything else, including digits beyond the long range, becomes a quoted, escaped string,
        /// e.g. a'b gives 'a\'b'.
        /// </summary>
        private static string ToScriptLiteral(string value)
        {
            long number;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "'" + HttpUtility.JavaScriptStringEncode(value) + "'";
        }

        /// <summary>
        /// The handler is attached before EnsureCoreWebView2Async, so it is in place when the
        /// completion event fires. After a successful await, CoreWebView2 is available to the
        /// caller.
        /// </summary>
        private async Task InitializeCoreWebView2Async(WebView2 webView2)
        {
            webView2.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;
            await webView2.EnsureCoreWebView2Async();
        }

        //处理完成事件
        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // When initialization fails, the exception message is shown and ProcessFailed is not
            // hooked up.
            if (!e.IsSuccess)
            {
                MessageBox.Show($"(WebView2_CoreWebView2InitializationCompleted)初始化CoreWebView2事件发生异常。{Environment.NewLine}{e.InitializationException.Message}", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            WebView2 webView2 = sender as WebView2;
            // Hooked up per browser, so a crash of any of its processes reports the details of
            // that instance.
            webView2.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;

        }
        /// <summary>
        /// Only displays the failure details; the tab and its browser are left as they are.
        /// </summary>
        private void CoreWebView2_ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
        {
            MessageBox.Show(
                $"(CoreWebView2_ProcessFailed)处理失败。{Environment.NewLine}" +
                $"e.ExitCode = {Convert.ToString(e.ExitCode)}{Environment.NewLine}" +
                $"e.FrameInfosForFailedProcess = {e.FrameInfosForFailedProcess?.ToString()}{Environment.NewLine}" +
                $"e.ProcessDescription = {e.ProcessDescription}{Environment.NewLine}" +
                $"e.ProcessFailedKind = {Convert.ToString(e.ProcessFailedKind)}{Environment.NewLine}" +
                $"e.Reason = {Convert.ToString(e.Reason)}", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Components created by the designer are disposed only when disposing is true.
        /// base.Dispose then disposes the control and its child controls, which include the tab
        /// panels and their browsers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
