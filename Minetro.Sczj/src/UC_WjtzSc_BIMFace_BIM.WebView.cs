/*
 * Opens BIMFace review pages for drawing tree nodes in a tab strip, with one WebView2 browser per
 * tab, and opens the AI model-check result PDF. GetFileTranslateStatus asks for a model's
 * translation status and saves it; on "success" it calls CreateTabAndLoadWebBrowser, which either
 * selects an existing tab or builds a new one and has LoadWebBrowser navigate it.
 * ChangeTabAndLoadWebBrowser follows the same path from explicit arguments, but for an already
 * loaded tab it calls a JavaScript function in the page instead of navigating. Both paths share
 * dicTzAndWebBrowsers, keyed by the tab name "tzxxID|sclc_com". Each new WebView2 must finish
 * InitializeCoreWebView2Async before its host object is registered and its URL is set.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

using Newtonsoft.Json;

using MINETRO.SczjWinFrom;
using RENVONIX.SGTSC.BIMFACE;

using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using Bigdesk8;

using SGTSC.Common.Log;

namespace Minetro.Sczj
{
    /// <summary>
    /// 项目上传图纸文件控件（BIM模型）
    /// </summary>
    public partial class UC_WjtzSc_BIMFace_BIM : UserControl
    {
        /// <summary>
        /// 在当前激活的页签中加载WebView控件
        /// </summary>
        /// <param name="webView2Control"></param>
        /// <param name="bimFaceFileId"></param>
        public void LoadWebBrowser(WebView2 webView2Control, string bimFaceFileId)
        {
            // Uses the tree's current selection, so a node must be selected; a null node fails at
            // the Split call.
            LoadWebBrowser(webView2Control, bimFaceFileId, advTree1.SelectedNode);
        }

        private void LoadWebBrowser(WebView2 webView2Control, string bimFaceFileId, Node nodeSelected)
        {
            // The node name must have the form "tzxxID|sclc_com"; a name without '|' makes name[1]
            // throw IndexOutOfRangeException.
            string[] name = nodeSelected.Name.Split('|');

            string strBIMFaceReviewURL = System.Configuration.ConfigurationManager.AppSettings["BIMFaceReviewPath"];
            // The query string is appended to the configured base path, and only tzName is
            // URL-encoded. sclc_is_change compares the node's second segment with _sclc_com: node
            // "15|2" gives 0 when _sclc_com is 2 and 1 when it is 3.
            strBIMFaceReviewURL += "?fileId=" + bimFaceFileId + "&tzName=" + HttpUtility.UrlEncode(tzName) +
                "&xmid=" + _xmid + "&dtgcID=" + _dtgcId + "&tzxxID=" + name[0] + "&sclc_com=" + name[1] + "&sczy_com=" + _sczy_com +
                "&scyjbID=''" + "&scjlbID=" + _scjlbID + "&scr_sf=" + _scrsf + "&scyjbh=" + _sclc_com + "&gclb_com=" + _gclb_com +
                "&tz_sczy_code=" + ((NodeTagObject)nodeSelected.Tag).TZ_SCZY_Code +
                "&drawingType=BIM&drawingType2=BIM&sclc_is_change=" + (Utilities.ToInt32(name[1]) == _sclc_com ? 0 : 1);

            // CoreWebView2 is non-null only after initialization, so callers await
            // InitializeCoreWebView2Async first. The host object is registered before Source is
            // set so the page's script can reach it under "customWebView2HostObject".
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new CustomWebView2HostObject());
            webView2Control.Source = new Uri(strBIMFaceReviewURL);
        }

        /// <summary>
        /// 选中页签或打开新页签，查看某一版本的审查意见
        /// </summary>
        public async void ChangeTabAndLoadWebBrowser(string bIMFaceFileId, string tzFileName,
            string xmId, int dtgcID, int tzxxID, int sclc_com, int sclc_is_change, int sczy_code, int scjlbID, string scr_sf, int scyjbID,
            string gclb_com, string tz_sczy_code, string drawingType, string sc_action, string action, string zy_lx, string bimAnnotationCurrentState, string bimAnnotationList)
        {
            //1 第一步，首先检测对应版本的的模型文件是否加载了
            string nameForTab = tzxxID.ToString() + "|" + sclc_com.ToString();
            // Tabs are matched by Name. For example, tzxxID 15 and sclc_com 2 give "15|2", the
            // same format as tree node names, so a tab opened by either path is found here.
            foreach (TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                if (nameForTab == tItem.Name)//选中对应的页签
                {
                    // A matching tab without a dictionary entry cannot be scripted, so an error is
                    // shown and nothing is navigated.
                    if (dicTzAndWebBrowsers.ContainsKey(nameForTab))
                    {
                        //页签已经创建，页面加载已经完毕
                        const string jsMethod = @"openWindowForExaminationFromWebChangeExist('{0}','{1}',{2},{3},{4},{5},'{6}','{7}')";

                        tabControl_BIMFACE.SelectedTab = tItem;

                        // String arguments go inside single quotes, so they are escaped with
                        // JavaScriptStringEncode; the numeric arguments are inserted raw. The
                        // script's returned JSON is not read.
                        string jsMethodResponse = await dicTzAndWebBrowsers[nameForTab].CoreWebView2.ExecuteScriptAsync(
                            string.Format(jsMethod, HttpUtility.JavaScriptStringEncode(action), HttpUtility.JavaScriptStringEncode(zy_lx), scyjbID, scjlbID, _sclc_com, sclc_is_change,
                                HttpUtility.JavaScriptStringEncode(bimAnnotationCurrentState), HttpUtility.JavaScriptStringEncode(bimAnnotationList)));
                        return;
                    }

                    MessageBox2.ShowError("查看审查意见失败。集合中不存在 ChromiumWebBrowser 对象。");
                    return;
                }
            }

            //限制页签至多为15个
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                // Reached when the tab count is above 15; no view is created.
                MessageBox2.ShowWarning(@"系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            //creata a new view
            WebView2 webView2Control = new WebView2();

            //may throws exception
            await InitializeCoreWebView2Async(webView2Control);//构造 Task 并返回
            // While the initialization is awaited, another call for the same key can complete and
            // register its view. That key is checked again here so the duplicate view is disposed
            // instead of making Dictionary.Add throw.
            if (dicTzAndWebBrowsers.ContainsKey(nameForTab))
            {
                webView2Control.Dispose();
                return;
            }
            webView2Control.Dock = DockStyle.Fill;
#region Go!
            //1 首先创建TabControlPanel
            TabControlPanel tabPanel = new TabControlPanel();
            // The panel and the tab both carry nameForTab so the lookup loop above can find this
            // tab later.
            tabPanel.Name = nameForTab;

            //2 创建新的TabItem页签
            TabItem tabItem = this.tabControl_BIMFACE.CreateTab(nameForTab);
            tabItem.Name = nameForTab;
            tabItem.Text = tzFileName;
            tabItem.AttachedControl = tabPanel;

            //3 附加给控件
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;

            //4 添加到TabPanel的Controls集合中
            tabPanel.Controls.Add(webView2Control);
            tabControl_BIMFACE.Controls.Add(tabPanel);

            //5 选中当前页签
            tabControl_BIMFACE.SelectedTab = tabItem;

            //6 加载内置浏览器
            string strBIMFaceReviewURL = System.Configuration.ConfigurationManager.AppSettings["BIMFaceReviewPath"];
            // Unlike LoadWebBrowser, this URL takes sclc_com from _sclc_com, uses scjlbID for both
            // scjlbID and scyjbh, and adds action, actionFrom=newTabWeb and zy_lx. sclc_is_change
            // is derived from the sclc_com argument versus _sclc_com.
            strBIMFaceReviewURL += "?fileId=" + bIMFaceFileId + "&tzName=" + HttpUtility.UrlEncode(tzFileName) +
           "&xmid=" + xmId + "&dtgcID=" + dtgcID + "&tzxxID=" + tzxxID + "&sclc_com=" + _sclc_com + "&sczy_com=" + sczy_code + "&scyjbID=" + scyjbID +
           "&scjlbID=" + scjlbID + "&scr_sf=" + _scrsf + "&scyjbh=" + scjlbID + "&gclb_com=" + _gclb_com +
           "&tz_sczy_code=" + tz_sczy_code + "&drawingType=" + drawingType + "&drawingType2=BIM&action=" + action + "&actionFrom=newTabWeb" + "&zy_lx=" + zy_lx + "&sclc_is_change=" + (sclc_com == _sclc_com ? 0 : 1);
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new CustomWebView2HostObject());
            // Navigation starts before the dictionary entry is added. Once the entry exists, later
            // calls for this key take the ExecuteScriptAsync branch.
            webView2Control.Source = new Uri(strBIMFaceReviewURL);

            //7 加入到Dictionary
            dicTzAndWebBrowsers.Add(nameForTab, webView2Control);
#endregion
        }

        /// <summary>
        /// 计算图纸类型
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private NodeType CalcaNodeType(string fileName)
        {
            // Matching is by extension and case-insensitive: "A.RVT" gives RvtFile, and any other
            // extension stays Unknown.
            NodeType flag = NodeType.Unknown;

            if (fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                flag = NodeType.PdfFile;
            }
            else if (fileName.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
            {
                flag = NodeType.DwgFile;
            }
            else if (fileName.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                flag = NodeType.RvtFile;
            }

            return flag;
        }

        private void GetFileTranslateStatus(string bimFaceFileId)
        {
            var result = WebDAL.GetBIMFaceFileTranslateStatus(Utilities.ToInt64(bimFaceFileId));

            if (result != null)
            {
                if (result.ResultCode)
                {
                    // ResultObject is read by position: index 1 is the status, 2 the progress and
                    // 3 the count. Index 0 is not used here.
                    string bimFileStatus = result.ResultObject[1];
                    string bimFileProgress = result.ResultObject[2];
                    string bimFileCount = result.ResultObject[3];
                    // The status is saved to the drawing record before branching, whatever its
                    // value. result2 is not examined.
                    var result2 = WebDAL.UpdateTzxx_BIMTranslateStatus(bimFaceFileId, bimFileStatus, bimFileProgress, bimFileCount);
                    // Only "success" opens the model. "processing" shows a warning, and any other
                    // status is reported as a failed conversion.
                    if (bimFileStatus == "success")
                    {
                        CreateTabAndLoadWebBrowser(bimFaceFileId);
                    }
                    else if (bimFileStatus == "processing")
                    {
                        MessageBox.Show("模型正在转换，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show("模型转换失败。暂时无法查看。请联系软件提供商提供技术支持。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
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

        /// <summary>
        /// 加载WebBrowser
        /// </summary>
        private async void CreateTabAndLoadWebBrowser(string bimFaceFileId)
        {
            // The tab key is the node's Name, the same "tzxxID|sclc_com" form that
            // ChangeTabAndLoadWebBrowser builds.
            Node nodeSelected = advTree1.SelectedNode;

            //1 检测页签是否存在
            foreach (TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                if (nodeSelected.Name == tItem.Name)//当前是否存在该页签
                {
                    tabControl_BIMFACE.SelectedTab = tItem;
                    return;
                }
            }

            //限制页签至多为15个
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning(@"系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            //creata a new view
            WebView2 webView2Control = new WebView2();

            //may throws exception
            await InitializeCoreWebView2Async(webView2Control);//构造 Task 并返回
            // This repeats the post-await duplicate check from ChangeTabAndLoadWebBrowser, keyed
            // by the node name.
            if (dicTzAndWebBrowsers.ContainsKey(nodeSelected.Name))
            {
                webView2Control.Dispose();
                return;
            }
            webView2Control.Dock = DockStyle.Fill;

#region Go!
            //1 首先创建TabControlPanel
            TabControlPanel tabPanel = new TabControlPanel();
            tabPanel.Name = nodeSelected.Name;

            //2 创建新的TabItem页签
            TabItem tabItem = this.tabControl_BIMFACE.CreateTab(nodeSelected.Name);
            tabItem.Name = nodeSelected.Name;
            tabItem.Text = nodeSelected.Text;
            tabItem.AttachedControl = tabPanel;

            //3 附加给控件
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;

            //4 添加到TabPanel的Controls集合中
            tabPanel.Controls.Add(webView2Control);
            tabControl_BIMFACE.Controls.Add(tabPanel);

            //5 选中当前页签
            tabControl_BIMFACE.SelectedTab = tabItem;

            //6 加载内置浏览器
            LoadWebBrowser(webView2Control, bimFaceFileId, nodeSelected);

            //7 加入到Dictionary
            dicTzAndWebBrowsers.Add(nodeSelected.Name, webView2Control);
#endregion
        }

        /// <summary>
        /// https://docs.microsoft.com/zh-cn/microsoft-edge/webview2/get-started/winforms
        /// </summary>
        /// <param name="webView2"></param>
        /// <returns></returns>
        private async Task InitializeCoreWebView2Async(WebView2 webView2)
        {
            // After this await, CoreWebView2 is available to the caller. An initialization failure
            // is thrown from this await into the async void caller.
            await webView2.EnsureCoreWebView2Async();
            webView2.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;
        }

        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // On failure only the message of InitializationException is shown, and the view is
            // left as it is.
            if (!e.IsSuccess)
            {
                MessageBox.Show("(WebView2_CoreWebView2InitializationCompleted)初始化CoreWebView2事件发生异常。" + Environment.NewLine + e.InitializationException.Message,
                    "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                WebView2 webView2 = (sender as WebView2);
                // ProcessFailed is subscribed only after a successful initialization, because
                // CoreWebView2 exists only then.
                webView2.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
            }
        }

        private void CoreWebView2_ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
        {
            // FrameInfosForFailedProcess is null-guarded before ToString. The dialog only reports
            // details; the view is not recreated.
            MessageBox.Show("(CoreWebView2_ProcessFailed)处理失败。" + Environment.NewLine +
                "e.ExitCode = " + e.ExitCode.ToString() + Environment.NewLine +
                "e.FrameInfosForFailedProcess = " + (e.FrameInfosForFailedProcess == null ? string.Empty : e.FrameInfosForFailedProcess.ToString()) + Environment.NewLine +
                "e.ProcessDescription = " + e.ProcessDescription + Environment.NewLine +
                "e.ProcessFailedKind = " + e.ProcessFailedKind.ToString() + Environment.NewLine +
                "e.Reason = " + e.Reason.ToString(),
                "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 结果查询
        /// </summary>
        private void btnQueryAIReviewResult_Click(object sender, EventArgs e)
        {
            string pdfOutPutFileFullPath;//pdf文件路径
            // A return of 1 means the out string holds the PDF path, and 2 means the check is
            // still in progress. In every case other than 1, the out string is shown to the user
            // as message text.
            int result = WebDAL.GetModelCheckProgress(_xmid, out pdfOutPutFileFullPath);
            if (result == 1)
            {//成功
                // Starting a process from a file path opens the PDF with its associated
                // application.
                Process.Start(pdfOutPutFileFullPath);
            }
            else if (result == 2)
            {//处理中
                // Any result other than 1 or 2 falls to the error branch.
                MessageBox2.ShowWarning(pdfOutPutFileFullPath);
            }
            else
            {
                MessageBox2.ShowError(pdfOutPutFileFullPath);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization;
            // the base class handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
