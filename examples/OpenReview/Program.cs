using System;
using System.Linq;
using System.Windows.Forms;
using Minetro.Sczj;

namespace OpenReview
{
    /// <summary>
    /// 网页一方的示例：frmMain 所载的网页（ObjectForScripting = frmMain）调用 frmMain 的公开方法打开审查页签，
    /// 这里的浏览器不运行网页，故由本程序代为调用。登录与启动同 Minetro.Sczj.Program.Main，
    /// 参数为 006_SGTSCDAL/sql/data.sql 中的演示数据。
    /// 用法：OpenReview.exe [review|view|download|upload]（默认 review）
    /// </summary>
    static class Program
    {
        private const string Xmid = "00000001";
        private const string DtgcID = "1";
        private const int Sclc = 1;
        private const string Sczy = "401";
        private const string ScjlbID = "1";

        [STAThread]
        static int Main(string[] args)
        {
            string job = args.Length > 0 ? args[0] : "review";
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
            closer.Tick += (s, e) => Application.OpenForms.OfType<frmSjtz>().ToList().ForEach(f => f.WindowClose());
            closer.Start();

            frmMain main = new frmMain();
            main.Shown += (s, e) =>
            {
                closer.Stop();
                switch (job)
                {
                    case "view": main.WjtzView(DtgcID, Sclc, Sczy, "PDF", "0"); break;
                    case "download": main.WjtzDownLoad(Xmid, Sclc.ToString(), Sczy, "0"); break;
                    case "upload": main.UploadTzwj(Xmid, Sclc.ToString(), Sczy); break;
                    default: main.FigureReview(DtgcID, Sclc, Sczy, ScjlbID, "PDF", "0"); break;
                }
            };
            Application.Run(main);
            return 0;
        }
    }
}
