/*
 * Shows BIM drawings in WebView2 browser tabs inside a DotNetBar tab control, one tab per drawing.
 * GetFileTranslateStatus asks the web data layer for a model's conversion status, stores it, and
 * only on "success" calls CreateTabAndLoadWebBrowser, which either selects an existing tab or
 * creates a WebView2, awaits its CoreWebView2 initialization, builds the tab panel and lets
 * LoadWebBrowser navigate to the viewer URL. ChangeTabAndLoadWebBrowser runs a script in an
 * already open tab, or else opens a new tab from explicit parameters. dicTzAndWebBrowsers maps
 * each tab name to its control, and _pendingTabNames holds names whose browser is still
 * initializing. CoreWebView2 must be ready before a host object is added or Source is set.
 */
using Bigdesk8;
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using SGTSC.Common.Log;
using System.Configuration;

using System.Threading.Tasks;
using Microsoft.Web.WebView2;
using Microsoft.Web.WebView2.Core;

namespace Minetro.Sczj
{
    /// <summary>
    /// 文件图纸归档 BIM+ 查看图纸界面
    /// </summary>
    public partial class UC_WjtzSc_BIMFace_BIM_View : UserControl
    {
        /// <summary>
        /// 加载 WebBrowser 内容
        /// </summary>
        /// <param name="webView2Control">需要加载文件的 WebBrowser</param>
        /// <param name="bimFaceFileId">图纸模型的 bimFace计算机ID</param>
        public void LoadWebBrowser(Microsoft.Web.WebView2.WinForms.WebView2 webView2Control,string bimFaceFileId)
        {
            // Uses the tree's currently selected node, so a node must be selected and the
            // control's CoreWebView2 must already be initialized.
            LoadWebBrowser(webView2Control, bimFaceFileId, advTree1.SelectedNode);
        }

        private void LoadWebBrowser(Microsoft.Web.WebView2.WinForms.WebView2 webView2Control, string bimFaceFileId, Node nodeSelected)
        {
            // The node name is expected as "tzxxID|sclc_com", e.g. "123|2" gives sA[0] = "123" and
            // sA[1] = "2"; a name without '|' makes sA[1] throw IndexOutOfRangeException.
            string[] sA = nodeSelected.Name.Split('|');
            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            // Only tzName is URL-encoded; the rest is appended as is. sclc_is_change is 0 when the
            // node's sclc part equals _sclc_com, e.g. "123|2" with _sclc_com 2 gives 0 and with 3
            // gives 1. The node's Tag must be a NodeTagObject or the cast throws.
            url = url + "?fileId=" + bimFaceFileId
                + "&tzName=" + HttpUtility.UrlEncode(tzName)
                + "&xmid=" + _xmid
                + "&dtgcID=" + _dtgcId
                + "&tzxxID=" + sA[0]
                + "&sclc_com=" + sA[1]
                + "&sczy_com=" + _sczy_com
                + "&scyjbID=''"
                + "&scjlbID=" + _scjlbID
                + "&scr_sf=" + _scrsf
                + "&scyjbh=" + _sclc_com.ToString()
                + "&gclb_com=" + _gclb_com
                + "&tz_sczy_code=" + ((RENVONIX.SGTSC.BIMFACE.NodeTagObject)nodeSelected.Tag).TZ_SCZY_Code
                + "&drawingType=BIM"
                + "&sclc_is_change=" + (Utilities.ToInt32(sA[1]) == _sclc_com ? 0 : 1);

            // 添加宿主对象
            webView2Control.CoreWebView2.AddHostObjectToScript(
                "customWebView2HostObject",
                new MINETRO.SczjWinFrom.CustomWebView2HostObject());

            // Navigation starts only after the host object is registered, so scripts on the loaded
            // page can already reach customWebView2HostObject.
            webView2Control.Source = new Uri(url);
        }


        /// <summary>
        /// Maps a file name to a node type by extension, case-insensitively, testing PDF, then DWG,
        /// then RVT; e.g. "Plan.DWG" gives DWG, "a.txt" stays NULL.
        /// </summary>
        private RENVONIX.SGTSC.BIMFACE.NodeType CalcaNodeType(string fileName)
        {
            RENVONIX.SGTSC.BIMFACE.NodeType nodeType= RENVONIX.SGTSC.BIMFACE.NodeType.NULL;
            string[] supportRevitFileExtension = new string[] { ".rvt" };
            string[] supportDWGFileExtension = new string[] { ".dwg" };
            string[] supportPDFFileExtension = new string[] { ".pdf" };
            foreach (string strTemp in supportPDFFileExtension)
            {
                if (fileName.EndsWith(strTemp, StringComparison.OrdinalIgnoreCase))
                {
                    nodeType = RENVONIX.SGTSC.BIMFACE.NodeType.PDF;
                    break;
                }
            }
            // Later groups are tried only while no earlier extension has matched.
            if (nodeType == RENVONIX.SGTSC.BIMFACE.NodeType.NULL)
            {
                foreach (string strTemp in supportDWGFileExtension)
                {
                    if (fileName.EndsWith(strTemp, StringComparison.OrdinalIgnoreCase))
                    {
                        nodeType = RENVONIX.SGTSC.BIMFACE.NodeType.DWG;
                        break;
                    }
                }
            }
            if (nodeType == RENVONIX.SGTSC.BIMFACE.NodeType.NULL)
            {
                foreach (string strTemp in supportRevitFileExtension)
                {
                    if (fileName.EndsWith(strTemp, StringComparison.OrdinalIgnoreCase))
                    {
                        nodeType = RENVONIX.SGTSC.BIMFACE.NodeType.REVIT;
                        break;
                    }
                }
            }
            return nodeType;
        }


        private void GetFileTranslateStatus(string bimFaceFileId)
        {
            // The file id is converted to Int64 before the query.
            SimpleResult<List<string>> sResult = WebDAL.GetBIMFaceFileTranslateStatus(Utilities.ToInt64(bimFaceFileId));
            if (sResult != null)
            {
                if (sResult.ResultCode)
                {
                    // The result list is read by position: index 1 status, 2 error message, 3
                    // progress; index 0 is not used here, and a list shorter than four items
                    // throws.
                    string status = sResult.ResultObject[1];
                    string errorMessage = sResult.ResultObject[2];
                    string progress = sResult.ResultObject[3];
                    // The status is written back for the drawing record before any branch, so
                    // "processing" and failed states are stored too.
                    SimpleResult<bool> uResult = WebDAL.UpdateTzxx_BIMTranslateStatus(bimFaceFileId, status, errorMessage, progress);
                    // Ordinal, case-sensitive comparison: only the exact "success" opens a tab,
                    // "processing" shows a warning, and any other value is shown as a failure.
                    if (status == "success")
                    {
                        CreateTabAndLoadWebBrowser(bimFaceFileId);
                    }
                    else if (status == "processing")
                    {
                        MessageBox.Show("模型正在转换，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show("模型转换失败。暂时无法查看。请联系软件提供商提供技术支持。","提示",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // A false ResultCode and a null result both show the same user message; only
                    // the log text tells them apart.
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
        /// Because the tab-opening methods are async void, a second call for the same name can run
        /// while the first awaits initialization; this set makes that call return early instead of
        /// creating a second tab and a duplicate key in dicTzAndWebBrowsers.
        /// </summary>
        private readonly HashSet<string> _pendingTabNames = new HashSet<string>();

        public async void ChangeTabAndLoadWebBrowser(string bIMFaceFileId, string tzFileName, string xmId, int dtgcID, int tzxxID, int sclc_com,
            int sclc_is_change, int sczy_code, int scjlbID, string scr_sf, int scyjbID, string gclb_com, string tz_sczy_code,
            string drawingType, string sc_action, string action, string zy_lx,
            string bimAnnotationCurrentState, string bimAnnotationList)
        {
            // Builds the same "tzxxID|sclc_com" form used for tab names, e.g. tzxxID 57 and
            // sclc_com 2 give "57|2".
            string nameForTab = tzxxID.ToString() + "|" + sclc_com.ToString();
            foreach (DevComponents.DotNetBar.TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                if (nameForTab == tItem.Name)
                {
                    // A tab can exist without a dictionary entry, e.g. when loading threw after
                    // the tab was built; that case shows an error instead of running script.
                    if (dicTzAndWebBrowsers.ContainsKey(nameForTab))
                    {
                        this.tabControl_BIMFACE.SelectedTab = tItem;

                        // String arguments are JavaScript-encoded and wrapped in single quotes,
                        // numbers are inserted bare; the sclc value passed is the field _sclc_com,
                        // not the sclc_com parameter.
                        string jsMethod = "openWindowForExaminationFromWebChangeExist('" + HttpUtility.JavaScriptStringEncode(action) + "','" + HttpUtility.JavaScriptStringEncode(zy_lx) + "',"
                            + scyjbID + "," + scjlbID + "," + this._sclc_com + ",'"
                            + HttpUtility.JavaScriptStringEncode(bimAnnotationCurrentState) + "','" + HttpUtility.JavaScriptStringEncode(bimAnnotationList) + "')";
                        Microsoft.Web.WebView2.WinForms.WebView2 tempBrowser = dicTzAndWebBrowsers[nameForTab];
                        // The JSON-encoded script result is held in a local only.
                        string jsMethodResponse = await tempBrowser.CoreWebView2.ExecuteScriptAsync(jsMethod);
                    }
                    else
                    {
                        Bigdesk8.MessageBox2.ShowError("查看审查意见失败。集合中不存在 ChromiumWebBrowser 对象。");
                    }
                    // Returns after the first tab with a matching name, whether or not the script
                    // ran.
                    return;
                }
                else
                {
                    continue;
                }
            }

            // The test is "> 15", so with 15 tabs open a 16th is still created; only at 16 is a
            // new tab refused.
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                Bigdesk8.MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }


            // 多个 WebBrowser 这些代码需要写在一起 Start
            if (!_pendingTabNames.Add(nameForTab))
            {
                // Another call is already initializing a browser for this name, so this one does
                // nothing.
                return;
            }
            Microsoft.Web.WebView2.WinForms.WebView2 webView2Control = new Microsoft.Web.WebView2.WinForms.WebView2();
            try
            {
                // The await returns control to the UI thread; the finally block clears the pending
                // name even if initialization throws, so a later call can retry.
                await InitializeCoreWebView2Async(webView2Control);
            }
            finally
            {
                _pendingTabNames.Remove(nameForTab);
            }
            // Tab item and panel are linked both ways (AttachedControl and TabItem) and the panel
            // is added to the tab control so its content is shown when the tab is selected.
            webView2Control.Dock = DockStyle.Fill;
            DevComponents.DotNetBar.TabControlPanel tabPanel = new DevComponents.DotNetBar.TabControlPanel();
            tabPanel.Name = nameForTab;
            DevComponents.DotNetBar.TabItem tabItem = this.tabControl_BIMFACE.CreateTab(nameForTab);
            tabItem.Name = nameForTab;
            tabItem.Text = tzFileName;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);
            this.tabControl_BIMFACE.Controls.Add(tabPanel);
            this.tabControl_BIMFACE.SelectedTab = tabItem;

            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            // Unlike LoadWebBrowser, this URL uses the method's parameters; sclc_com is filled
            // from the field _sclc_com, scyjbh gets scjlbID, and actionFrom=newTabWeb marks this
            // path.
            url = url + "?fileId=" + bIMFaceFileId
                + "&tzName=" + HttpUtility.UrlEncode(tzFileName)
                + "&xmid=" + xmId
                + "&dtgcID=" + dtgcID.ToString()
                + "&tzxxID=" + tzxxID.ToString()
                + "&sclc_com=" + _sclc_com.ToString()
                + "&sczy_com=" + sczy_code.ToString()
                + "&scyjbID=" + scyjbID.ToString()
                + "&scjlbID=" + scjlbID.ToString()
                + "&scr_sf=" + _scrsf
                + "&scyjbh=" + scjlbID.ToString()
                + "&gclb_com=" + _gclb_com
                + "&tz_sczy_code=" + tz_sczy_code
                + "&drawingType=" + drawingType
                + "&action=" + action
                + "&actionFrom=newTabWeb"
                + "&zy_lx=" + zy_lx
                + "&sclc_is_change=" + (sclc_com == _sclc_com ? 0 : 1);

            // 添加宿主对象
            webView2Control.CoreWebView2.AddHostObjectToScript(
                "customWebView2HostObject",
                new MINETRO.SczjWinFrom.CustomWebView2HostObject());

            // Source is set only after the host object is registered, so the page can use it from
            // its first script.
            webView2Control.Source = new Uri(url);
            // 多个 WebBrowser 这些代码需要写在一起 End

            dicTzAndWebBrowsers.Add(nameForTab, webView2Control);


        }



        /// <summary>
        /// 根据当前选中的树形控件的节点。
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        private async void CreateTabAndLoadWebBrowser(string bimFaceFileId)
        {
            // Reads the tree selection at call time, so it is whatever node is selected when the
            // status check completes.
            Node nodeSelected = advTree1.SelectedNode;
            foreach (DevComponents.DotNetBar.TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                // Tab names equal node names, so an already open drawing is selected rather than
                // opened twice.
                if (nodeSelected.Name == tItem.Name)
                {
                    this.tabControl_BIMFACE.SelectedTab = tItem;
                    return;
                }
                else
                {
                    continue;
                }
            }

            // Same limit as in ChangeTabAndLoadWebBrowser: a 16th tab is allowed, the 17th
            // refused.
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                Bigdesk8.MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            // 多个 WebBrowser 这些代码需要写在一起 Start
            string nameForTab = nodeSelected.Name;
            // The tab-name check above cannot see this name yet, since the tab is only created
            // after the await.
            if (!_pendingTabNames.Add(nameForTab))
            {
                return;
            }
            Microsoft.Web.WebView2.WinForms.WebView2 webView2Control = new Microsoft.Web.WebView2.WinForms.WebView2();
            try
            {
                // If initialization throws, the exception leaves this async void method after the
                // finally block has removed the pending name.
                await InitializeCoreWebView2Async(webView2Control);
            }
            finally
            {
                _pendingTabNames.Remove(nameForTab);
            }
            webView2Control.Dock = DockStyle.Fill;
            DevComponents.DotNetBar.TabControlPanel tabPanel = new DevComponents.DotNetBar.TabControlPanel();
            tabPanel.Name = nodeSelected.Name;
            DevComponents.DotNetBar.TabItem tabItem = this.tabControl_BIMFACE.CreateTab(nodeSelected.Name);
            tabItem.Name = nodeSelected.Name;
            tabItem.Text = nodeSelected.Text;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);
            this.tabControl_BIMFACE.Controls.Add(tabPanel);
            this.tabControl_BIMFACE.SelectedTab = tabItem;
            // 多个 WebBrowser 这些代码需要写在一起 End

            // 加载每个tabItem 当前页签使用的 WebView2 的内容
            LoadWebBrowser(webView2Control, bimFaceFileId, nodeSelected);

            // Registered only after LoadWebBrowser returns; if it throws, the tab stays open
            // without a dictionary entry.
            dicTzAndWebBrowsers.Add(nodeSelected.Name, webView2Control);
        }



        /// <summary>
        /// 异步初始化CoreWebView2对象
        /// </summary>
        /// <param name="webView2"></param>
        private async Task InitializeCoreWebView2Async(Microsoft.Web.WebView2.WinForms.WebView2 webView2)
        {
            // The handler is attached before EnsureCoreWebView2Async so the completion event is
            // not missed.
            webView2.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;
            // A null environment makes WebView2 use its default environment and user data folder.
            await webView2.EnsureCoreWebView2Async(null);
        }

        /// <summary>
        /// 初始化CoreWebView2对象之后执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // ProcessFailed is hooked only after a successful initialization; on failure the
            // exception message is shown and nothing else is attached.
            if (!e.IsSuccess)
            {
                MessageBox.Show("(WebView2_CoreWebView2InitializationCompleted)初始化CoreWebView2事件发生异常。"
                    + Environment.NewLine + e.InitializationException.Message,
                    "提示",MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }
            // The sender is the WebView2 control whose initialization completed, so each browser
            // gets its own ProcessFailed subscription.
            Microsoft.Web.WebView2.WinForms.WebView2 webView2 = sender as Microsoft.Web.WebView2.WinForms.WebView2;
            webView2.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
        }


        /// <summary>
        /// 处理失败时触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CoreWebView2_ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
        {
            // Shows the failure details to the user; FrameInfosForFailedProcess can be null, hence
            // the null-conditional call.
            MessageBox.Show("(CoreWebView2_ProcessFailed)处理失败。"
                    + Environment.NewLine + "e.ExitCode = " + e.ExitCode.ToString()
                    + Environment.NewLine + "e.FrameInfosForFailedProcess = " + e.FrameInfosForFailedProcess?.ToString()
                    + Environment.NewLine + "e.ProcessDescription = " + e.ProcessDescription
                    + Environment.NewLine + "e.ProcessFailedKind = " + e.ProcessFailedKind.ToString()
                    + Environment.NewLine + "e.Reason = " + e.Reason.ToString(),
                "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }


        /// <summary>
        /// 查询当前项目的AI智审的结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQueryAIReviewResult_Click(object sender, EventArgs e)
        {
            string reportPath;
            // The out string doubles as report path and message: code 1 means it is a report
            // location, other codes mean it is text for the user.
            int res = WebDAL.GetModelCheckProgress(_xmid,out reportPath);
            if (res == 1)
            {
                // Process.Start hands the path to the shell, which opens it with the associated
                // program.
                System.Diagnostics.Process.Start(reportPath);
            }
            else if (res == 2)
            {
                // Code 2 shows the text as a warning; every other code except 1 shows it as an
                // error.
                Bigdesk8.MessageBox2.ShowWarning(reportPath);
            }
            else
            {
                Bigdesk8.MessageBox2.ShowError( reportPath);
            }
        }

        /// <summary>
        /// 释放资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
