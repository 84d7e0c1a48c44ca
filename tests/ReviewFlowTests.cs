using System;
using System.Data;
using System.Linq;
using Bigdesk8;
using SGTSC.BLL;
using Xunit;
using static SGTSC.Tests.BusinessLayerTests;

namespace SGTSC.Tests
{
    // A project's way through the review office as the platform's web side drives it, on PostgreSQL:
    // each test uses its own project 'T9100n' and users 91000n (deleted before and after).
    public class ReviewFlowTests
    {
        static void Clean(string xmid, params int[] users)
        {
            Scalar("delete from scgl_scyjb where scjlbID in (select scjlbID from scgl_scjlb where xmid=@x)", "x", xmid);
            foreach (string t in new[] { "scgl_xmxx", "scgl_sclc", "scgl_rwfp", "scgl_scjlb", "scgl_postback", "scgl_zzfwtjjlb" })
                Scalar("delete from " + t + " where xmid=@x", "x", xmid);
            Scalar("delete from g_BusinessLog where KeyString1=@x", "x", xmid);
            foreach (int u in users)
            {
                Scalar("delete from g_User where UserID=@u", "u", u);
                Scalar("delete from jsdw_qyjbqkb where LoginId=@u", "u", u);
                Scalar("delete from jggl_scry where UserID=@u", "u", u);
            }
        }

        // A signed-in user as the web side builds it (InitAppUser); staff are System users of an office.
        static AppUser User(int id, string type)
        {
            Insert("g_User", "UserID", id, "LoginName", "u" + id, "UserName", "用户" + id, "UserType", type, "UserState", 1, "jgID", 1);
            return new SundriesBFP().InitAppUser(id).Result;
        }

        static void Project(string xmid, int dataState, params object[] xmxx)
        {
            Insert("scgl_xmxx", new object[] { "xmid", xmid, "xmmc", "项目" + xmid, "gclb_com", "FJ", "state", 0, "sclc", 0, "Isexempt", 0, "ISTQFW", 1, "ssqx_com", "320102" }.Concat(xmxx).ToArray());
            Insert("scgl_sclc", "RecId", int.Parse(xmid.Substring(1)), "xmid", xmid, "sclc", 0, "DataState", dataState);
        }

        static string Sclc(string column, string xmid, int sclc = 0)
        {
            return Scalar("select " + column + " from scgl_sclc where xmid=@x and sclc=@s", "x", xmid, "s", sclc);
        }

        // Submission and intake: the unit submits its saved project, the office allocates it to a receiver
        // (Csfp), who takes it straight in (cszsjs); each step moves it from one list to the next.
        [Fact]
        public void SubmittedProjectIsAllocatedAndReceived()
        {
            const string xmid = "T910001";
            Clean(xmid, 910001, 910002);
            AppUser unit = User(910001, "JS"), staff = User(910002, "System");
            Insert("jsdw_qyjbqkb", "qyId", 910001, "LoginId", 910001, "qymc", "建设单位910001");
            Project(xmid, 0, "Csfp_sjzt", 0);
            var csfp = new Csfp_BLL(staff);
            var xmjs = new Xmjs_BLL(staff);
            int waiting, toReceive, received;

            FunctionResult<string> submitted = new Jsdwsb_BLL(unit).UpdateXmxx(xmid, "0", Items("xmmc", "项目" + xmid), "submit");
            csfp.RetrieveCsfpList(Items("xmid", xmid), 10, 0, out waiting, "dcsfp");
            csfp.UpdateXmxx(xmid, Items("js_jbr", "910002"), "submit");
            xmjs.RetrieveXmCsjsList(Items("xmid", xmid), 10, 0, out toReceive, "djs");
            xmjs.UpdateXmxx(xmid, "0", Items(), "cszsjs");
            xmjs.RetrieveXmjsList(Items("xmid", xmid), 10, 0, out received, "yjs");

            Assert.Null(submitted.Message);
            Assert.Equal("SgtscFiles2024", Scalar("select StorTzFileVirtualPath from scgl_xmxx where xmid=@x", "x", xmid));
            Assert.Equal(new[] { 1, 1, 1 }, new[] { waiting, toReceive, received });
            Assert.Equal("100", Sclc("DataState", xmid));
            Clean(xmid, 910001, 910002);
        }

        // Allocation: the office assigns an expert to a received project's discipline (Rwfp); the project
        // leaves the unassigned count and the discipline shows on the expert's task list.
        [Fact]
        public void ExpertIsAssignedToADiscipline()
        {
            const string xmid = "T910002";
            Clean(xmid, 910003, 910004);
            AppUser staff = User(910003, "System");
            User(910004, "专家");
            Insert("jggl_scry", "scrID", 910004, "UserID", 910004, "xm", "李工");
            Project(xmid, 100, "rwfp_sjzt", 0);
            var rwfp = new Rwfp_BLL(staff);
            int before = rwfp.GetRwfpCount(Items("xmid", xmid), "wfp").Result, tasks;

            rwfp.CreateRwfp(Items("xmid", xmid, "xmsczy_com", "101", "xmsczy", "建筑", "scr_ID", "910004", "scr_sf", "1"));
            rwfp.CreateScjl(Items("xmid", xmid, "xmsczy_com", "101", "xmsczy", "建筑", "scr_sf", "1"));
            FunctionResult<string> r = rwfp.UpdateXmxx(xmid, Items("rwfp_bz", "按专业分派"), "submit");
            DataTable task = new SczjBDPL().RetrieveXmscList_Task_Ys("910004", Items("xmid", xmid), 10, 0, out tasks).Result;

            Assert.Null(r.Message);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { before, rwfp.GetRwfpCount(Items("xmid", xmid), "yfp").Result, tasks });
            Assert.Equal(910004, Convert.ToInt32(task.Rows[0]["scrID"]));
            Assert.Equal("1", Scalar("select Isazt from scgl_xmxx where xmid=@x", "x", xmid));
            Clean(xmid, 910003, 910004);
        }

        // Fees: the fee notice is approved and signed, then the fee received is recorded with the project's
        // area; the project moves from the unpaid count to the paid list.
        [Fact]
        public void FeeIsRecordedAgainstTheSignedNotice()
        {
            const string xmid = "T910003";
            Clean(xmid, 910005, 910006);
            Project(xmid, 100, "sftzd_sjzt", 10, "sftzd_Sign_sjzt", 0, "clsc_sjzt", 0, "scsf_sjzt", 0, "scsf_ysscfy", 1200);
            var scsf = new Scsf_BLL(User(910005, "System"));
            int paid;

            scsf.UpdateSfXmxx(xmid, Items(), "shtg");
            scsf.UpdateSfXmxx(xmid, Items(), "sign");
            int unpaid = scsf.GetScsfCount(Items("xmid", xmid), "wsf", "0").Result;
            FunctionResult<string> r = scsf.UpdateXmxx(xmid, Items("scsf_ssscfy", "1200", "scsf_sjzt", "100", "scsf_sfrq", DateTime.Now.ToString(), "jz_mj_sg", "5000"), "FJ");
            DataTable list = scsf.RetrieveScsf_List(Items("xmid", xmid, "clsc_sjzt", "0"), 10, 0, out paid, "ysf").Result;

            Assert.Null(r.Message);
            Assert.Equal(new[] { 1, 1 }, new[] { unpaid, paid });
            Assert.Equal(1200m, Convert.ToDecimal(list.Rows[0]["scsf_ssscfy"]));
            Assert.Equal(100, Convert.ToInt32(list.Rows[0]["scsf_sjzt"]));
            Assert.Equal(5000m, Convert.ToDecimal(Scalar("select jzmj from scgl_xmxx where xmid=@x", "x", xmid)));

            // The unit's paid list leaves out its withdrawn project, as its count does.
            Insert("jsdw_qyjbqkb", "qyId", 910006, "LoginId", 910006, "qymc", "建设单位910006");
            Scalar("update scgl_xmxx set jsdw_ID=910006, state=1 where xmid=@x", "x", xmid);
            var unit = new Jsdwsb_BLL(User(910006, "JS"));
            Assert.Equal(unit.GetScsfCount(Items("xmid", xmid), "yjf").Result, unit.RetrieveScsf_List(Items("xmid", xmid), 10, 0, out paid, "100").Result.Rows.Count);
            Clean(xmid, 910005, 910006);
        }

        // Opinions: the letter of a reviewed round is checked, first-approved and approved (Ysyjsp), then
        // issued (Ysyjsff); with the verdict "80" (to be corrected) the issue opens review round 1.
        [Fact]
        public void OpinionLetterIsApprovedAndIssued()
        {
            const string xmid = "T910004";
            Clean(xmid, 910006);
            Project(xmid, 100, "jsfwsfzz", 0);
            Scalar("update scgl_sclc set sc_sjzt=100, scjl=80, ccflag=0 where xmid=@x", "x", xmid);
            AppUser staff = User(910006, "System");
            var approval = new Ysyjsp_BLL(staff);
            var issue = new Ysyjsff_BLL(staff);
            int toApprove, toIssue;

            approval.UpdateXmxx(xmid, Items("yjsxhbz", "校核无误"), "xh", "0");
            approval.UpdateXmxx(xmid, Items("yjscsbz", "同意"), "cs", "0");
            approval.RetrieveYsyjsh_List(Items("xmid", xmid, "yjsshsjzt", "0"), 10, 0, out toApprove);
            approval.UpdateXmxx(xmid, Items("yjsshbz", "同意发放"), "sh", "0");
            issue.RetrieveYsyjsff_List(Items("xmid", xmid), "0", 10, 0, out toIssue);
            FunctionResult<string> r = issue.UpdateXmxx(xmid, Items("yjsffbz", "已发放"), "submit");

            Assert.Null(r.Message);
            Assert.Equal(new[] { 1, 1 }, new[] { toApprove, toIssue });
            Assert.Equal(new[] { "100", "100" }, new[] { Sclc("yjsshsjzt", xmid), Sclc("yjsffsjzt", xmid) });
            Assert.Equal("1", Scalar("select sclc from scgl_xmxx where xmid=@x", "x", xmid));
            Assert.Equal("10", Sclc("DataState", xmid, 1));
            issue.UpdateXmxx(xmid, Items(), "ccsave");
            Assert.Equal("910006", Sclc("ccyjsffjbr", xmid, 1));
            Clean(xmid, 910006);
        }

        // The opinion letter, of a discipline and of the project: each kind of opinion under its heading, "无"
        // under a heading with none, the discipline's verdict last.
        [Fact]
        public void OpinionLetterListsOpinionsUnderTheirHeadings()
        {
            const string xmid = "T910005";
            Clean(xmid);
            Project(xmid, 100);
            Insert("scgl_scjlb", "scjlbID", 910005, "xmid", xmid, "sclc", 0, "xmsczy_com", "101", "xmsczy", "建筑", "scr_sf", "0", "scjl", 80);
            Insert("scgl_scyjb", "scyjbID", 910005, "scjlbID", 910005, "dtgcID", 910005, "scyj", "楼梯净宽不足", "scyjfl_com", "qzxtw", "sfjryjs", 1, "yjOrder", 1);
            Insert("scgl_scyjb", "scyjbID", 910006, "scjlbID", 910005, "dtgcID", 910005, "scyj", "门窗表缺失", "scyjfl_com", "qtwt", "sfjryjs", 1, "yjOrder", 2);
            var sczj = new SczjBDPL();
            Func<DataTable, string[]> lines = t => t.Rows.Cast<DataRow>().Select(r => r["scyj"].ToString()).ToArray();

            string[] discipline = lines(sczj.ReadYsyj(xmid, 0, "YJSC", "101", "0"));
            string[] project = lines(sczj.ReadYsyj(xmid, 0, "YJSC"));

            Assert.Equal(new[] { "一、违反强制性条文的问题", "楼梯净宽不足", "二、违反应执行条文的问题", "无", "三、其它问题", "门窗表缺失", "审查结论：整改" }, discipline);
            Assert.Equal(new[] { "(建筑)专业技术服务建议" }.Concat(discipline.Take(6)), project);
            Clean(xmid);
        }
    }
}
