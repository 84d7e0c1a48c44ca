/*
 * Logs in through the business layer with a SHA256-hashed password, as the web service does, then
 * prints four task lists for that user. The four SczjBDPL list methods share one delegate type, so
 * they are called in a loop. For each list, the first page of up to 10 rows is fetched, and the
 * total count and each row's fields are printed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using Bigdesk8.Security;
using SGTSC;
using SGTSC.BLL;

namespace ExpertTasks
{
    /// <summary>
    /// 平台网页一方的示例：审查专家登录（同 SgtscWebService.ReadUser：密码的 SHA256），专家首页按审查记录列出其待办任务，
    /// 参数为 SGTSC.DAL/sql/data.sql 中的演示数据。用法：ExpertTasks.exe [登录名 密码]（默认 demo_zj Demo#2024）。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// This matches the signature shared by the four list methods, so they can be held in one
        /// array.
        /// </summary>
        delegate FunctionResult<DataTable> TaskList(string sczjId, List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount);

        static int Main(string[] args)
        {
            // Both defaults apply unless at least two arguments are given, so a single argument is
            // ignored.
            string loginName = args.Length > 1 ? args[0] : "demo_zj";
            string password = args.Length > 1 ? args[1] : "Demo#2024";
            FunctionResult<AppUser> login = new SundriesBFP().InitAppUser(loginName, SecurityUtility.SHA256(password), "CS", null);
            // Failure is judged by a non-null Message, and the program then exits with code 1.
            if (login.Message != null)
            {
                Console.Error.WriteLine("登录失败：" + login.Message.Message);
                return 1;
            }
            AppUser user = login.Result;
            SczjBDPL sczj = new SczjBDPL(user);
            // names and lists are paired by index, so their order must match.
            string[] names = { "一审待审查", "一审待汇总", "复审待审查", "复审待汇总" };
            TaskList[] lists = { sczj.RetrieveXmscList_Task_Ys, sczj.RetrieveXmscList_Task_Ysjd, sczj.RetrieveXmscList_Task_Fs, sczj.RetrieveXmscList_Task_Fsjd };
            Console.WriteLine(user.UserName + "（" + user.LoginName + "）的待办任务：");
            for (int i = 0; i < lists.Length; i++)
            {
                int count;
                // LoginID is passed as the expert id, with no conditions, a page size of 10 and
                // the first page.
                DataTable tasks = lists[i](user.LoginID, new List<IDataItem>(), 10, 0, out count).Result;
                Console.WriteLine(names[i] + "：" + count + " 项");
                foreach (DataRow row in tasks.Rows)
                {
                    // Every list's rows must have these columns, and sc_jsrq must convert to
                    // DateTime; it is printed to the minute.
                    Console.WriteLine("  " + row["xmid"] + " " + row["xmmc"] + " " + row["sclc"] + " " + row["sczy"] + "，接收于 "
                        + Convert.ToDateTime(row["sc_jsrq"]).ToString("yyyy-MM-dd HH:mm") + "，办理期限 " + row["blqx"]);
                }
            }
            return 0;
        }
    }
}
