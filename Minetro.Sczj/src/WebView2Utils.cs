/*
 * Static helpers for a WinForms WebView2 control. The runtime check reads the browser version from
 * the control's CoreWebView2 environment, so it is only meaningful after initialization has
 * completed.
 */
using Bigdesk8;
using DevComponents.DotNetBar;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using SGTSC.Common.Log;
using System;

namespace Minetro.Sczj
{
    /// <summary>
    /// WebView2帮助类
    /// </summary>
    public sealed class WebView2Utils
    {

        /// <summary>
        /// 检测本地是否已安装WebView2运行时环境
        /// </summary>
        /// <param name="webView2"></param>
        /// <param name="msg"></param>
        public static bool CheckExistWebView2Runtime(WebView2 webView2, out string msg)
        {
            // Starts as the not-installed message. Only a non-blank version string replaces it.
            msg = "检测到系统中未安装WebView2运行时。";

            bool isExistRumtime = false;

            try
            {
                // CoreWebView2 is null until initialization finishes. In that case the exception
                // is logged and the method returns false.
                string version = webView2.CoreWebView2.Environment.BrowserVersionString;

                if (!string.IsNullOrWhiteSpace(version))
                {
                    msg = string.Format("检测到系统中已安装WebView2运行时，版本号：{0}", version);

                    isExistRumtime = true;
                }
            }
            catch (Exception ex)
            {
                LogUtils.Error(string.Format("CheckExistWebView2Runtime()检测本地是否已安装WebView2运行时环境，发生异常：{0}", ex.Message));
            }

            return isExistRumtime;
        }

        /// <summary>
        /// 初始化WebView2控件的CoreWebView2属性，发生错误弹出提示
        /// </summary>
        /// <param name="webView2"></param>
        public static async void InitializeCoreWebView2Async(WebView2 webView2)
        {
            try
            {
                await webView2.EnsureCoreWebView2Async();
            }
            catch (Exception ex)
            {
                LogUtils.Error(string.Format("InitializeCoreWebView2Async()初始化WebView2控件的CoreWebView2属性，发生异常：{0}", ex.Message));
            }
        }
    }
}
