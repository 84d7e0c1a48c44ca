/*
 * Fills the project-information panel from the first row of a DataTable, and opens drawings as
 * WebView2 tabs in tabControl_BIMFACE. Opening from the tree starts in GetFileTranslateStatus: it
 * asks WebDAL for the BIMFACE translation status, writes that status back, and on "success" calls
 * CreateTabAndLoadWebBrowser, which builds the review URL in LoadWebBrowser.
 * ChangeTabAndLoadWebBrowser opens or refreshes a tab from explicit review parameters. Tabs are
 * keyed by "tzxxID|sclc" strings, and dicTzAndWebBrowsers maps those keys to their views.
 * _openingTabNames blocks a second open of the same key while its WebView2 is still initializing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Microsoft.CSharp.RuntimeBinder;
using RENVONIX.SGTSC.BIMFACE;
using SGTSC.Common.Log;
using System.Configuration;
using Bigdesk8;
using System.Web;
using Newtonsoft.Json;
using MINETRO.SczjWinFrom;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View : UserControl
    {
        /// <summary>
        /// 设置 查看送查信息时 显示的 项目信息面板上相关输入控件的值。
        /// </summary>
        /// <param name="dt_Xmxx"></param>
        private void SetPanelValue(DataTable dt_Xmxx)
        {
            // The foreach casts every child of PanelXmxx to Panel, so each direct child is
            // expected to be a Panel container.
            foreach (Panel CtrlContainerPanel in PanelXmxx.Controls)
            {
                // A tagged container holds one choice group described as "kind|column". In an
                // untagged container, each non-label child is bound to the column named by that
                // child's own Tag.
                if (!string.IsNullOrEmpty(Utilities.ToString2(CtrlContainerPanel.Tag)))
                {
                    // tags[0] selects the control kind and tags[1] names the column. Only row 0 of
                    // dt_Xmxx is ever read, so the table must contain at least one row.
                    string[] tags = Utilities.ToString2(CtrlContainerPanel.Tag).Split('|');
                    switch (tags[0])
                    {
                        #region checkboxx多选
                        case "chl":
                            #region "chl|" 多选
                            // A multi-select value is stored as one '|'-joined string. For example
                            // "A|C" checks the boxes tagged "A" and "C". Boxes not named in it are
                            // left as they are, not unchecked.
                            string[] xmkwList = Utilities.ToString2(dt_Xmxx.Rows[0][tags[1]]).Split('|');
                            int i = 0;
                            while (i < xmkwList.Length)
                            {
                                foreach (Control ctl2 in CtrlContainerPanel.Controls)
                                {
                                    if (ctl2 is DevComponents.DotNetBar.Controls.CheckBoxX)
                                    {
                                        // Each stored value is compared with the Tag of every
                                        // CheckBoxX in the container, so one value can check
                                        // several boxes if their tags repeat.
                                        if (xmkwList[i] == Utilities.ToString2(ctl2.Tag))
                                        {
                                            ((DevComponents.DotNetBar.Controls.CheckBoxX)ctl2).Checked = true;
                                        }
                                    }
                                }
                                i++;
                            }
                            #endregion
                            break;
                        #endregion
                        #region  RadioButton单选
                        case "rbl":
                            #region "rbl|" 单选
                            foreach (Control rb in CtrlContainerPanel.Controls)
                            {
                                if (rb is RadioButton)
                                {
                                    // A radio button is checked when its Tag equals the column
                                    // value as text. Buttons that do not match are not changed
                                    // here.
                                    if (Utilities.ToString2(rb.Tag) == Utilities.ToString2(dt_Xmxx.Rows[0][tags[1]]))
                                    {
                                        ((RadioButton)rb).Checked = true;
                                    }
                                }
                            }
                            #endregion
                            break;
                        #endregion
                        #region ComboBox下拉框
                        case "cmb":
                            #region "cmb|" 下拉框
                            foreach (Control ctl in CtrlContainerPanel.Controls)
                            {
                                if (ctl is ComboBox)
                                {
                                    ((ComboBox)ctl).SelectedValue = Utilities.ToString2(dt_Xmxx.Rows[0][tags[1]]);
                                }
                            }
                            #endregion
                            break;
                        #endregion
                        #region 其它未知 控件
                        // Containers tagged with any other kind are left untouched.
                        default:
                            break;
                        #endregion
                    }
                }
                else
                {
                    foreach (Control ctl in CtrlContainerPanel.Controls)
                    {
                        // LabelX children are captions and are skipped. Every other child receives
                        // the column text in its Text property.
                        if (!(ctl is DevComponents.DotNetBar.LabelX))
                        {
                            ctl.Text = Utilities.ToString2(dt_Xmxx.Rows[0][Utilities.ToString2(ctl.Tag)]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查看送查信息时，加载web浏览器
        /// </summary>
        public void LoadWebBrowser(Microsoft.Web.WebView2.WinForms.WebView2 webView2Control, string bimFaceFileId)
        {
            // Uses the tree's currently selected node, so a node must be selected when this is
            // called.
            LoadWebBrowser(webView2Control, bimFaceFileId, advTree1.SelectedNode);
        }

        private void LoadWebBrowser(Microsoft.Web.WebView2.WinForms.WebView2 webView2Control, string bimFaceFileId, Node nodeSelected)
        {
            // The node Name is split into tzxxID (tags[0]) and the node's review round (tags[1]).
            // The name must therefore contain at least one '|'.
            string[] tags = nodeSelected.Name.Split('|');
            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            // Only tzName is URL-encoded. sclc_is_change is 0 when the node's round equals
            // _sclc_com and 1 otherwise; for example, node "12|3" with _sclc_com 4 gives 1. The
            // node Tag must be a NodeTagObject for the cast to succeed.
            url = url + "?fileId=" + bimFaceFileId
                + "&tzName=" + HttpUtility.UrlEncode(nodeSelected.Text)
                + "&xmid=" + this._xmid
                + "&dtgcID=" + this._dtgcId
                + "&tzxxID=" + tags[0]
                + "&sclc_com=" + tags[1]
                + "&sczy_com=" + this._sczy_com
                + "&scyjbID=''&scjlbID=" + this._scjlbID
                + "&scr_sf=" + this._scrsf
                + "&scyjbh=" + this._sclc_com.ToString()
                + "&gclb_com=" + this._gclb_com
                + "&tz_sczy_code=" + ((NodeTagObject)nodeSelected.Tag).TZ_SCZY_Code
                + "&drawingType=BIM"
                + "&sclc_is_change=" + (Bigdesk8.Utilities.ToInt32(tags[1]) == this._sclc_com ? 0 : 1);

            //新增钩子对象
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new CustomWebView2HostObject());

            // Setting Source starts navigation. The host object registered just before is visible
            // to page script as customWebView2HostObject, which requires CoreWebView2 to be
            // initialized already.
            webView2Control.Source = new Uri(url);
        }

        /// <summary>
        /// 计算出节点类型
        /// </summary>
        /// <param name="fileName"> </param>
        /// <returns></returns>
        private NodeType CalcaNodeType(string fileName)
        {
            // The extension test ignores case. Any other file name, including an empty one, yields
            // NodeType.None.
            NodeType nodeType = NodeType.None;
            if (fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                nodeType = NodeType.PDF;
            }
            else if (fileName.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
            {
                nodeType = NodeType.DWG;
            }
            else if (fileName.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                nodeType = NodeType.RVT;
            }
            return nodeType;
        }

        /// <summary>
        /// 调用后台接口[GetFileTranslateStatus()]获取转换状态
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        private void GetFileTranslateStatus(string bimFaceFileId)
        {
            // When ResultCode is true, entries 1 to 3 of ResultObject are read as status, file id
            // and model id. The list must therefore hold at least four items; entry 0 is not used
            // here.
            SimpleResult<List<string>> result = WebDAL.GetBIMFaceFileTranslateStatus(Utilities.ToInt64(bimFaceFileId));
            if (result != null)
            {
                if (result.ResultCode)
                {
                    string status = result.ResultObject[1];
                    string fileId = result.ResultObject[2];
                    string bimfaceModelId = result.ResultObject[3];

                    // The fetched status is written back before branching, whatever its value, and
                    // result2 is not inspected.
                    SimpleResult<bool> result2 = WebDAL.UpdateTzxx_BIMTranslateStatus(bimFaceFileId, status, fileId, bimfaceModelId);

                    // Only "success" opens a tab and "processing" only warns. Any other status is
                    // reported as a translation failure.
                    if (status == "success")
                    {
                        CreateTabAndLoadWebBrowser(bimFaceFileId);
                    }
                    else if (status == "processing")
                    {
                        MessageBox.Show("模型正在转换，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else // error
                    {
                        MessageBox.Show("模型转换失败。请联系软件提供商提供技术支持。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // A failed call and a null result show the same message to the user but write
                    // different log lines.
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
        /// async void, so GetFileTranslateStatus returns as soon as this method reaches its first
        /// await, before the tab exists.
        /// </summary>
        private async void CreateTabAndLoadWebBrowser(string bimFaceFileId)
        {
            // The node is captured before any await, so a selection change during initialization
            // does not change which drawing is opened.
            Node nodeSelected = advTree1.SelectedNode;

            //判断是否已经在Tab中打开
            foreach (TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                //存在
                if (nodeSelected.Name == tItem.Name)
                {
                    // An already open tab whose Name matches the node is simply brought to front,
                    // without reloading.
                    tabControl_BIMFACE.SelectedTab = tItem;
                    return;
                }
            }

            //不存在
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                // The open-tab count is checked before any new WebView2 is created.
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            // 1 新加的选项卡
            if (!this._openingTabNames.Add(nodeSelected.Name)) return;
            // Add returned true just before this line, meaning no open for this key is in
            // progress. A repeated request arriving during the await below finds the key present
            // and exits, so one key never gets two tabs.
            Microsoft.Web.WebView2.WinForms.WebView2 webView2Control = new Microsoft.Web.WebView2.WinForms.WebView2();

            try
            {
                // The finally block releases the key even if initialization throws, so a later
                // attempt for the same drawing can proceed.
                await InitializeCoreWebView2Async(webView2Control);
            }
            finally
            {
                this._openingTabNames.Remove(nodeSelected.Name);
            }

            // The tab and its panel both take the node Name, so the Name lookups at the top of
            // this method and in ChangeTabAndLoadWebBrowser find this tab.
            webView2Control.Dock = DockStyle.Fill;
            TabControlPanel tabPanel = new TabControlPanel();
            tabPanel.Name = nodeSelected.Name; // tzxxID|tzsclc
            TabItem tabItem = tabControl_BIMFACE.CreateTab(nodeSelected.Name);
            tabItem.Name = nodeSelected.Name; // tzxxID|tzsclc
            tabItem.Text = nodeSelected.Text;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);
            tabControl_BIMFACE.Controls.Add(tabPanel);
            // After selection, the view is navigated and stored in dicTzAndWebBrowsers under the
            // same key. Dictionary.Add throws if that key is already present.
            tabControl_BIMFACE.SelectedTab = tabItem;

            // 2 加载web控件
            LoadWebBrowser(webView2Control, bimFaceFileId, nodeSelected);

            // 3 为了更换校审记录的时候可以加载图纸和校审记录
            this.dicTzAndWebBrowsers.Add(nodeSelected.Name, webView2Control);
        }

        /// <summary>
        /// 更换校审记录的时候可以加载图纸和校审记录
        /// </summary>
        public async void ChangeTabAndLoadWebBrowser(
            string bIMFaceFileId,
            string tzFileName,
            string xmId,
            int dtgcID,
            int tzxxID,
            int sclc_com,
            int sclc_is_change,
            int sczy_code,
            int scjlbID,
            string scr_sf,
            int scyjbID,
            string gclb_com,
            string tz_sczy_code,
            string drawingType,
            string sc_action,
            string action,
            string zy_lx,
            string bimAnnotationCurrentState,
            string bimAnnotationList
            )
        {
            // The key uses the same "tzxxID|sclc" format as tree node names. For example, tzxxID
            // 12 and sclc_com 3 give "12|3".
            string nameForTab = tzxxID.ToString() + "|" + sclc_com.ToString();
            //判断是否已经在Tab中打开
            foreach (TabItem tItem in tabControl_BIMFACE.Tabs)
            {
                //在TabControl集合中判断是否存在待查看图纸
                if (nameForTab == tItem.Name)
                {
                    //在字典集合中判断是否存在对应的webBrowser对象
                    if (this.dicTzAndWebBrowsers.ContainsKey(nameForTab))
                    {
                        // An existing tab is not reloaded. Its page is instead told to show the
                        // new review record through a script call.
                        tabControl_BIMFACE.SelectedTab = tItem;

                        // String arguments go through JsonConvert so they become quoted, escaped
                        // JavaScript literals, with null turned into "". Numbers are inserted
                        // bare. The round passed is the field _sclc_com, not the sclc_com
                        // parameter.
                        string jsMethod = string.Format("openWindowForExaminationFromWebChangeExist({0},{1},{2},{3},{4},{5},{6})",
                            JsonConvert.SerializeObject(action ?? string.Empty),
                            JsonConvert.SerializeObject(zy_lx ?? string.Empty),
                            scyjbID, scjlbID, _sclc_com,
                            JsonConvert.SerializeObject(bimAnnotationCurrentState ?? string.Empty),
                            JsonConvert.SerializeObject(bimAnnotationList ?? string.Empty));
                        var webView2 = dicTzAndWebBrowsers[nameForTab];
                        // ExecuteScriptAsync returns the script result as JSON, which is not used
                        // further.
                        var jsMethodResponse = await webView2.CoreWebView2.ExecuteScriptAsync(jsMethod);

                        return;
                    }
                    else
                    {
                        // The tab exists but no view is registered under its key, so nothing can
                        // be scripted.
                        MessageBox2.ShowError("查看审查意见失败。集合中不存在 ChromiumWebBrowser 对象。");
                        return;
                    }
                }
            }
            // The same open-tab limit as in CreateTabAndLoadWebBrowser applies before a new tab is
            // created.
            if (tabControl_BIMFACE.Tabs.Count > 15)
            {
                MessageBox2.ShowWarning("系统最多只允许打开15个页签。请关闭暂时不用的页签之后再打开新的图纸。");
                return;
            }

            // 新加的选项卡
            if (!this._openingTabNames.Add(nameForTab)) return;
            // Same in-progress guard as in CreateTabAndLoadWebBrowser: the key is held until
            // initialization finishes or fails.
            Microsoft.Web.WebView2.WinForms.WebView2 webView2Control = new Microsoft.Web.WebView2.WinForms.WebView2();

            try
            {
                await InitializeCoreWebView2Async(webView2Control);
            }
            finally
            {
                this._openingTabNames.Remove(nameForTab);
            }

            webView2Control.Dock = DockStyle.Fill;
            TabControlPanel tabPanel = new TabControlPanel();
            tabPanel.Name = nameForTab; // tzxxID|tzsclc
            TabItem tabItem = tabControl_BIMFACE.CreateTab(nameForTab); // tzxxID|tzsclc
            tabItem.Name = nameForTab; // tzxxID|tzsclc
            tabItem.Text = tzFileName;
            tabItem.AttachedControl = tabPanel;
            tabPanel.TabItem = tabItem;
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.Controls.Add(webView2Control);
            tabControl_BIMFACE.Controls.Add(tabPanel);
            tabControl_BIMFACE.SelectedTab = tabItem;

            //1、加载web控件
            string url = ConfigurationManager.AppSettings["BIMFaceReviewPath_View"];
            // Unlike LoadWebBrowser, sclc_com here comes from the field, scyjbh receives scjlbID,
            // and action, zy_lx and drawingType are appended unencoded. actionFrom=newTabWeb is
            // added, and sclc_is_change compares the sclc_com parameter with the field.
            url = url + "?fileId=" + bIMFaceFileId
                + "&tzName=" + HttpUtility.UrlEncode(tzFileName)
                + "&xmid=" + xmId
                + "&dtgcID=" + dtgcID.ToString()
                + "&tzxxID=" + tzxxID.ToString()
                + "&sclc_com=" + this._sclc_com.ToString()
                + "&sczy_com=" + sczy_code.ToString()
                + "&scyjbID=" + scyjbID.ToString()
                + "&scjlbID=" + scjlbID.ToString()
                + "&scr_sf=" + this._scrsf
                + "&scyjbh=" + scjlbID.ToString()
                + "&gclb_com=" + this._gclb_com
                + "&tz_sczy_code=" + tz_sczy_code
                + "&drawingType=" + drawingType
                + "&action=" + action
                + "&actionFrom=newTabWeb"
                + "&zy_lx=" + zy_lx
                + "&sclc_is_change=" + (sclc_com == this._sclc_com ? 0 : 1).ToString();

            //新增钩子对象
            webView2Control.CoreWebView2.AddHostObjectToScript("customWebView2HostObject", new CustomWebView2HostObject());

            // Navigation starts only after the host object is registered. The view is then stored
            // under nameForTab for later script calls.
            webView2Control.Source = new Uri(url);

            // 2、为了更换校审记录的时候可以加载图纸和校审记录
            this.dicTzAndWebBrowsers.Add(nameForTab, webView2Control);
        }

        /// <summary>
        /// Holds the keys of tabs whose WebView2 initialization is under way. An entry exists only
        /// between its Add and the matching Remove in a finally block.
        /// </summary>
        private readonly HashSet<string> _openingTabNames = new HashSet<string>();

        /// <summary>
        /// The completion handler is attached before EnsureCoreWebView2Async, so it sees the
        /// result. Passing null uses the default WebView2 environment.
        /// </summary>
        private async Task InitializeCoreWebView2Async(WebView2 webView2)
        {
            // 设置事件
            webView2.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;

            await webView2.EnsureCoreWebView2Async(null);
        }

        /// <summary>
        /// 初始化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // On failure the exception message is shown and ProcessFailed is not hooked for this
            // view.
            if (e.IsSuccess == false)
            {
                MessageBox.Show("(WebView2_CoreWebView2InitializationCompleted)初始化CoreWebView2事件发生异常。" + Environment.NewLine + e.InitializationException.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // sender is the WebView2 that InitializeCoreWebView2Async subscribed to.
            var webView2 = sender as WebView2;
            webView2.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
        }

        private void CoreWebView2_ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
        {
            // Only reports the failure details. The tab and its view are left in place with no
            // restart or reload.
            MessageBox.Show(
                "(CoreWebView2_ProcessFailed)处理失败。"
                + Environment.NewLine + "e.ExitCode = " + e.ExitCode.ToString()
                + Environment.NewLine + "e.FrameInfosForFailedProcess = " + e.FrameInfosForFailedProcess?.ToString()
                + Environment.NewLine + "e.ProcessDescription = " + e.ProcessDescription
                + Environment.NewLine + "e.ProcessFailedKind = " + e.ProcessFailedKind.ToString()
                + Environment.NewLine + "e.Reason = " + e.Reason.ToString()
                , "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 清理资源。
        /// </summary>
        /// <param name="disposing">若为 true，则释放托管资源和非托管资源；若为 false，则仅释放非托管资源。</param>
        protected override void Dispose(bool disposing)
        {
            // components is the designer-created container; it is disposed only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
