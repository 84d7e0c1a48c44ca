/*
 * Starts the client's main window after a scripted login and, once the window is shown, calls the
 * frmMain public method chosen by the command-line job, using fixed ids. A timer closes any
 * frmSjtz window until the main window appears. For a PDF review it then drives the UI as a user
 * would: it selects and double-clicks the first drawing in the tree and drags on the PDF viewer,
 * by invoking Control's protected handlers through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Minetro.Sczj;

namespace OpenReview
{
    /// <summary>
    /// 网页一方的示例：frmMain 所载的网页（ObjectForScripting = frmMain）调用 frmMain 的公开方法打开审查页签，
    /// 这里的浏览器不运行网页，故由本程序代为调用。登录与启动同 Minetro.Sczj.Program.Main，
    /// 参数为 SGTSC.DAL/sql/data.sql 中的演示数据（每种图纸类型一个单体工程）。
    /// 用法：OpenReview.exe [review|view [PDF|CAD|BIM-CAD]] | model [view] | bim-info [view] | checkbim | download | upload
    /// （默认 review PDF）。review PDF 随后如用户的鼠标一样双击第一张图纸，并在图纸上拖出一个批注。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// These fixed ids go to every frmMain call; Sclc is an int, but some methods take it as
        /// text.
        /// </summary>
        private const string Xmid = "00000001";
        private const int Sclc = 1;
        private const string Sczy = "401";
        private const string ScjlbID = "1";
        private const string ModelDtgcID = "4";

        [STAThread]
        static int Main(string[] args)
        {
            string job = args.Length > 0 ? args[0] : "review";
            string type = args.Length > 1 ? args[1] : "PDF";
            // 演示单体工程：1#楼 PDF，2#楼 CAD，3#楼 BIM-CAD，4#楼 BIM 模型
            string dtgcID = type == "CAD" ? "2" : type == "BIM-CAD" ? "3" : "1";
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Minetro.Sczj.Program.Setup();
            string error = Minetro.Sczj.Program.Login("demo_zj", "Demo#2024");
            if (error != null)
            {
                Console.Error.WriteLine("登录失败：" + error);
                return 1;
            }
            // 系统升级说明页的“关闭”：页面调用 frmSjtz.WindowClose()
            Timer closer = new Timer() { Interval = 500 };
            // This polls every 500 ms; ToList copies the open forms first, because closing one
            // changes Application.OpenForms while it is being enumerated.
            closer.Tick += (s, e) => Application.OpenForms.OfType<frmSjtz>().ToList().ForEach(f => f.WindowClose());
            closer.Start();

            frmMain main = new frmMain();
            main.Shown += (s, e) =>
            {
                // The timer stops once the main window shows, so any frmSjtz opened later stays
                // open.
                closer.Stop();
                // "review" and any unknown job fall through to default.
                switch (job)
                {
                    case "view": main.WjtzView(dtgcID, Sclc, Sczy, type, "0"); break;
                    case "download": main.WjtzDownLoad(Xmid, Sclc.ToString(), Sczy, "0"); break;
                    case "upload": main.UploadTzwj(Xmid, Sclc.ToString(), Sczy); break;
                    case "model":
                        // For "model" and "bim-info", the second argument means view or review
                        // rather than a drawing type, and ModelDtgcID is always used.
                        if (type == "view") main.WjtzView_Tz_BIM_Model(ModelDtgcID, Sclc, Sczy, "BIM", "0");
                        else main.FigureReview_Tz_BIM_Model(ModelDtgcID, Sclc, Sczy, ScjlbID, "BIM", "0");
                        break;
                    case "bim-info":
                        if (type == "view") main.WjtzView_BIM(ModelDtgcID, Sclc, Sczy);
                        else main.FigureReview_BIM(ModelDtgcID, Sclc, Sczy, ScjlbID);
                        break;
                    case "checkbim": main.CheckBIM(Xmid, ModelDtgcID, Sclc.ToString(), Sczy, string.Empty, "read"); break;
                    default:
                        main.FigureReview(dtgcID, Sclc, Sczy, ScjlbID, type, "0");
                        if (type == "PDF")
                        {
                            // BeginInvoke queues Annotate to run after this Shown handler returns,
                            // so it runs after the review opened by FigureReview.
                            main.BeginInvoke(new Action(() => Annotate(main)));
                        }
                        break;
                }
            };
            Application.Run(main);
            return 0;
        }

        /// <summary>双击审查页签图纸树中的第一张图纸，图纸打开后在 PDF 阅读控件上按下鼠标、拖动、松开，画出一个批注。</summary>
        private static void Annotate(frmMain main)
        {
            // Find searches all nested controls; [0] throws if no control has that name.
            AdvTree tree = (AdvTree)main.Controls.Find("advTree1", true)[0];
            // First throws when no node's text has a file extension.
            tree.SelectedNode = Drawings(tree.Nodes).First();
            Raise(tree, "OnDoubleClick", EventArgs.Empty);
            Control viewer = main.Controls.Find("axAnyPDFActiveX1", true)[0];
            // Down at (200,150) and up at (320,230) make a 120 by 80 left-button drag; no
            // mouse-move is raised in between.
            Raise(viewer, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 200, 150, 0));
            Raise(viewer, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 320, 230, 0));
        }

        private static IEnumerable<Node> Drawings(NodeCollection nodes)
        {
            // This walks the tree depth-first in order, yielding a node whose text has an
            // extension before its own children.
            return nodes.SelectMany(n => (Path.HasExtension(n.Text) ? new[] { n } : new Node[0]).Concat(Drawings(n.Nodes)));
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // The handlers are protected on Control, hence the NonPublic lookup; reflection
            // invokes them virtually, so the override on the actual control runs.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
    }
}
