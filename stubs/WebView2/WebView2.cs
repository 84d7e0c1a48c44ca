// Stand-in for the Microsoft.Web.WebView2 package (WinForms control and Core types); its runtime loader runs
// only on Windows. Nothing is rendered: the control starts its CoreWebView2 at once, records navigation and
// scripts, and keeps host objects by name. Only the members the client calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        /// <summary>null until EnsureCoreWebView2Async has run, as in the real control.</summary>
        public CoreWebView2 CoreWebView2 { get; private set; }

        /// <summary>The address last navigated to (recorded, not loaded).</summary>
        public Uri Source { get; set; }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(environment ?? new CoreWebView2Environment());
                CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(null));
            }
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly Dictionary<string, object> hostObjects = new Dictionary<string, object>();
        private readonly List<string> executedScripts = new List<string>();

        internal CoreWebView2(CoreWebView2Environment environment)
        {
            Environment = environment;
        }

        public CoreWebView2Environment Environment { get; }

        public event EventHandler<CoreWebView2ProcessFailedEventArgs> ProcessFailed;

        public void AddHostObjectToScript(string name, object rawObject)
        {
            hostObjects[name] = rawObject;
        }

        /// <summary>No page runs here: the script is recorded and its result is JSON "null".</summary>
        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            executedScripts.Add(javaScript);
            return Task.FromResult("null");
        }
    }

    public class CoreWebView2Environment
    {
        internal CoreWebView2Environment() { }

        public string BrowserVersionString => "0.0.0.0-stand-in";
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2InitializationCompletedEventArgs(Exception initializationException)
        {
            InitializationException = initializationException;
        }

        public bool IsSuccess => InitializationException == null;

        public Exception InitializationException { get; }
    }

    public enum CoreWebView2ProcessFailedKind { BrowserProcessExited, RenderProcessExited }

    public enum CoreWebView2ProcessFailedReason { Unexpected, Crashed }

    public class CoreWebView2FrameInfo { }

    public class CoreWebView2ProcessFailedEventArgs : EventArgs
    {
        public CoreWebView2ProcessFailedKind ProcessFailedKind { get; }
        public CoreWebView2ProcessFailedReason Reason { get; }
        public int ExitCode { get; }
        public string ProcessDescription { get; }
        public IReadOnlyList<CoreWebView2FrameInfo> FrameInfosForFailedProcess { get; }
    }
}
