/*
 * Starts the client from the command line. It checks for a login name and password, registers
 * defaults in the current user's registry, logs in, and opens frmMain only if the login succeeds.
 * Main returns 2 for missing arguments, 1 for a failed login, and 0 after the main window closes.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Bigdesk8;
using Microsoft.Win32;

namespace Minetro.Sczj
{
    public static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：Minetro.Sczj.exe 登录名 密码
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Arguments beyond the first two are ignored.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("用法: Minetro.Sczj.exe 登录名 密码");
                return 2;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Setup runs before Login, so the registry defaults are written on every start, even
            // when the login then fails.
            Setup();
            string error = Login(args[0], args[1]);
            if (error != null)
            {
                Console.Error.WriteLine("登录失败：" + error);
                return 1;
            }
            Application.Run(new frmMain());
            return 0;
        }

        /// <summary>
        /// 安装程序的注册（未设置时）：安装目录 SetupDir（插件安装包存于其下 Plugins）、图纸下载目录 DownLoadPath，
        /// 以及 OpenBrowserUrl 查找的浏览器路径（App Paths\chrome.exe，此处为随客户端发布的 Browser.exe）。
        /// </summary>
        public static void Setup()
        {
            RegistryKey setup = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Minetro.Sczj\Setup");
            // Existing values are kept, so defaults are written only when a value is absent.
            // CreateSubKey opens the key if it already exists.
            if (setup.GetValue("SetupDir") == null)
                setup.SetValue("SetupDir", Application.StartupPath);
            if (setup.GetValue("DownLoadPath") == null)
                setup.SetValue("DownLoadPath", Path.Combine(Application.StartupPath, "DownLoad"));
            RegistryKey browser = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe");
            // The empty name addresses the key's default value.
            if (browser.GetValue("") == null)
                browser.SetValue("", Path.Combine(Application.StartupPath, "Browser.exe"));
        }

        /// <summary>
        /// 登录：读取专家用户并填写 Global，成功返回 null，否则返回原因。
        /// </summary>
        public static string Login(string loginName, string pwd)
        {
            // WebServiceDAL 的构造函数用登录名和密码生成令牌，所以先填写它们
            Global.gstrLoginName = loginName;
            Global.gstrPwd = pwd;
            // ReadUser is sent this hash, not the plain password.
            Global.gstrPwdSecurity = Bigdesk8.Security.SecurityUtility.SHA256(pwd);
            SimpleResult<DataTable> result = new WebServiceDAL().ReadUser(loginName, Global.gstrPwdSecurity, ((int)UserType.住建专家).ToString());
            if (!result.ResultCode)
                return result.ResultMessage;
            // A successful call that returns no rows means the name or password did not match.
            // Only the first row is read.
            if (!result.ResultObject.HasData())
                return "用户名或密码错误！";
            DataRow row = result.ResultObject.Rows[0];
            Global.gstrUserID = row["UserID"].ToString2();
            Global.gstrUserName = row["UserName"].ToString2();
            Global.gstrUserType = row["UserType"].ToString2();
            // Any Sfxgmm value other than "1" is stored as "0".
            Global.gstrSfxgmm = row["Sfxgmm"].ToString2() == "1" ? "1" : "0";
            return null;
        }
    }
}
