using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bigdesk8.Data;
using OBDADEX.BLL;
using SGTSC.BLL;
using SGTSC.BLL.ReviewBusiness;
using Xunit;
using static SGTSC.Tests.BusinessLayerTests;

namespace SGTSC.Tests
{
    // Certificates, checks and archives, changes and suspensions, notices: each purpose's main flow through its
    // business classes on PostgreSQL. Rows: xmid 'T92…', integer ids 92xxxx; removed before and after each test.
    public class CertificateAndChangeTests : IDisposable
    {
        const string Xmid = "T9200001";
        static readonly AppUser User = new AppUser { LoginID = "920001", UserName = "测试经办", LoginName = "t920001" };

        public CertificateAndChangeTests()
        {
            Dispose();
            Insert("g_User", "UserID", 920001, "LoginName", "t920001", "UserName", "测试经办", "UserType", "管理", "UserState", 1);
        }

        public void Dispose()
        {
            foreach (string t in new[] { "scgl_xmxx", "scgl_sclc", "scgl_postback", "scgl_zzfwtjjlb", "scgl_scjlb", "scgl_rwfp", "scgl_jsxfhjlb", "scgl_hgtsqjlb", "scgl_sqjlb", "scgl_glxgjlb" })
                Scalar("delete from " + t + " where xmid like 'T92%'");
            Scalar("delete from g_BusinessLog where KeyString1 like 'T92%'");
            Scalar("delete from g_User where UserID between 920000 and 929999");
            Scalar("delete from jggl_scry where scrID between 920000 and 929999");
            Scalar("delete from Gwtz_SendInfo where SenderID between 920000 and 929999");
            Scalar("delete from Gwtz_ReceiveAddressList where AddressID between 920000 and 929999");
            Scalar("delete from ProjectBiaoDuan where RowGuid like 'T92%'");
        }

        // A project whose round 0 is reviewed and its opinion issued (the state the certificate steps start from).
        static void ReviewedProject(params object[] xmxx)
        {
            var values = new List<object> { "xmid", Xmid, "xmmc", "测试项目", "bjbh", "JC-T92", "gclb_com", "JC", "state", 0, "sclc", 0,
                "Isexempt", 0, "ssds_com", "T92", "zcxcl_shsjzt", 100, "zcxclsfqq", 0, "jsfwsfzz", 0, "Sfbgxm", 0 };
            for (int i = 0; i < xmxx.Length; i += 2)
            {
                int at = values.IndexOf(xmxx[i]);
                if (at < 0) values.AddRange(new[] { xmxx[i], xmxx[i + 1] }); else values[at + 1] = xmxx[i + 1];
            }
            Insert("scgl_xmxx", values.ToArray());
            Insert("scgl_sclc", "RecId", 920001, "xmid", Xmid, "sclc", 0, "DataState", 100, "sc_sjzt", 100, "scjl", 100,
                "yjsffsjzt", 100, "yjsshsjzt", 100, "sc_jsrq", DateTime.Now);
        }

        static string State(string column) => Scalar("select " + column + " from scgl_xmxx where xmid=@x", "x", Xmid);

        // 审查合格书: first check, then handling, checking and review, approval, and issue; the first-check, handling,
        // approval and issue lists show the project waiting for its step.
        [Fact]
        public void CertificateIsCheckedApprovedAndIssued()
        {
            ReviewedProject();
            int n;
            var cs = new Hgzcs_BLL(User);
            var sp = new Hgzsp_BLL(User);
            var ff = new Schgzff_BLL(User);

            Assert.Equal(1, cs.RetrieveHgzcs_List(Items("xmid", Xmid), 10, 0, out n, "0").Result.Rows.Count);
            Assert.Equal("sucess", cs.UpdateXmxx(Xmid, "0", Items(), "tg").Result);
            Assert.Equal(1, sp.RetrieveHgzjb_List(Items("xmid", Xmid, "schg_jbsjzt_special", "0"), 10, 0, out n).Result.Rows.Count);
            foreach (string step in new[] { "jb_submit_special", "xh_submit_special", "sh_submit_special" })
                Assert.Equal("sucess", ff.UpdateXmxx(Xmid, "0", Items("schgsbh", "HG-T92"), step).Result);
            Assert.Equal(1, sp.GetHgzspCount(Items("xmid", Xmid), "wsp").Result);
            Assert.Equal(1, sp.RetrieveHgzsp_List(Items("xmid", Xmid, "schg_spsjzt", "0"), 10, 0, out n).Result.Rows.Count);
            // A save whose project row fails (an opinion longer than its column) keeps no log entry either.
            Assert.NotEqual("sucess", sp.UpdateXmxx(Xmid, "0", Items("schg_spyj", new string('意', 2001)), "save").Result);
            Assert.Equal("0", Scalar("select count(*) from g_BusinessLog where KeyString1=@x and ModuleName='工程项目硬关闭竣工验收'", "x", Xmid));
            Assert.Equal("sucess", sp.UpdateXmxx(Xmid, "0", Items("schg_spyj", "同意"), "submit").Result);
            // The approval archive and its per-kind row counts, filtered as the archive page filters them.
            Assert.Equal("基础", sp.Readhgzspjl(Items("ssds_com", "T92")).Rows[0]["项目类型"]);
            Assert.Equal(1, Convert.ToInt32(sp.Readhgzspjlhbhs(Items("ssds_com", "T92")).Rows[0]["hbhs"]));
            Assert.Equal(1, ff.RetrieveHgzff_List(Items("xmid", Xmid, "schg_sjzt", ""), "", 10, 0, out n).Result.Rows.Count);
            Assert.Equal("sucess", ff.UpdateXmxx(Xmid, "0", Items("schg_ffbz", "已发放"), "submit").Result);

            Assert.Equal(1, ff.GetHgsffCount(Items("xmid", Xmid), "yff", "").Result);
            DataTable issued = ff.ReadHgzff(Xmid).Result;
            Assert.Equal("HG-T92", issued.Rows[0]["schgsbh"]);
            Assert.Equal("测试经办", issued.Rows[0]["ffr"]);
        }

        // Material review passes, the quality and safety check passes, and the sealed project is archived; an
        // assembly ("(FA)") project's archive queues a technical re-check for each first-round discipline's reviewer.
        [Fact]
        public void ChecksPassAndArchiveQueuesTheRecheck()
        {
            ReviewedProject("bjbh", "(FA)FJ-T92", "gclb_com", "FJ", "zcxcl_shsjzt", 0, "schg_cssjzt", 100, "kcsjryCheck_sjzt", 0, "wsbsxx_sjzt", 0,
                "Isjsfwxm", 0, "gz_sjzt", 100, "gd_sjzt", 0);
            Insert("jggl_scry", "scrID", 920001, "UserID", 920001, "xm", "测试经办");
            Insert("scgl_rwfp", "rwfpID", 920001, "xmid", Xmid, "xmsczy_com", "101", "xmsczy", "建筑", "scr_ID", 920001, "scr_sf", "0");
            Insert("scgl_scjlb", "scjlbID", 920001, "xmid", Xmid, "sclc", 0, "xmsczy_com", "101", "xmsczy", "建筑", "scr_sf", "0", "sclx", "施工图审查");
            int n;
            var zcxcl = new Zcxclsh_BLL(User);
            var check = new KcsjryCheck_BLL(User);
            var stgd = new Stgd_BLL(User);

            Assert.Equal(1, zcxcl.RetrieveZcxclsh_List(Items("xmid", Xmid), 10, 0, out n, "0").Result.Rows.Count);
            Assert.Equal("sucess", zcxcl.UpdateXmxx(Xmid, "0", Items(), "tg").Result);
            Assert.Equal(1, check.GetKcsjryCheckCount(Items("xmid", Xmid), "wsh").Result);
            Assert.Equal("sucess", check.UpdateXmxx(Xmid, "0", Items(), "tg").Result);
            Assert.Equal(1, stgd.RetrieveStgd_List(Items("xmid", Xmid, "gd_sjzt", "0"), 10, 0, out n).Result.Rows.Count);
            Assert.Equal("sucess", stgd.UpdateXmxx(Xmid, Items("gd_dz", "档案室T92"), "submit").Result);

            Assert.Equal(1, stgd.GetStgdCount(Items("xmid", Xmid), "ygd").Result);
            Assert.Equal("档案室T92", stgd.ReadStgd(Xmid).Result.Rows[0]["gd_dz"]);
            Assert.Equal("100 100", State("zcxcl_shsjzt") + " " + State("kcsjryCheck_sjzt"));
            DataTable recheck = new Jsfwxxzz_BLL(User).RetrieveList_Jsxfh(Items("xmid", Xmid), 10, 0, out n, "0").Result;
            Assert.Equal("建筑", recheck.Rows[0]["xmsczy"]);
        }

        // A request to replace the approved drawings is made and approved, a design change is reviewed and approved;
        // while the project is suspended neither shows on its lists, and after it resumes both do again.
        [Fact]
        public void ChangeRequestsAreApprovedAndFollowTheSuspension()
        {
            ReviewedProject("gclb_com", "FJ", "schg_sjzt", 100, "gz_sjzt", 0);
            Insert("scgl_sqjlb", "sqjlID", 920001, "xmid", Xmid, "sqsjzt", 100, "shsjzt", 0, "spsjzt", 0, "sjht_sjzt", 0);
            int n;
            var ht = new Hgtzht_BLL(User);
            var bg = new ChangeChar_BLL(User);
            var gq = new Xmgq_BLL(User);

            Assert.Equal("可申请", ht.RetrieveHgtzhtSqList(User, Items("xmid", Xmid, "sqsjzt", "0"), 10, 0, out n).Result.Rows[0]["sqsjztCN"]);
            string sqjlId = ht.CreateSqjl(Xmid, "图纸有误").Result;
            Assert.Equal(1, ht.GetDataHgtzhtShCount(Items("xmid", Xmid), "wsh").Result);
            Assert.Equal("sucess", ht.UpdateShSjzt(sqjlId, "100").Result);
            Assert.Equal("sucess", bg.UpdateSqjlb("920001", Items(), "shtj").Result);
            Assert.Equal(1, bg.GetChangeCharApprovalCount(Items("xmid", Xmid), "wsp").Result);
            Assert.Equal("sucess", bg.UpdateSqjlb("920001", Items(), "sptj").Result);

            Assert.Equal("sucess", gq.UpdateXmState(Xmid, "hangUp").Result);
            Assert.Equal(1, gq.GetXmgqCount(Items("xmid", Xmid), "ygq").Result);
            Assert.Equal(0, ht.GetDataHgtzhtShCount(Items("xmid", Xmid), "ysh").Result + bg.GetChangeCharApprovalCount(Items("xmid", Xmid), "ysp").Result);
            Assert.Equal("sucess", gq.UpdateXmState(Xmid, "goOn").Result);
            Assert.Equal(0, Convert.ToInt32(gq.GetXmState(Xmid).Rows[0]["state"]));
            Assert.Equal(2, ht.GetDataHgtzhtShCount(Items("xmid", Xmid), "ysh").Result + bg.GetChangeCharApprovalCount(Items("xmid", Xmid), "ysp").Result);
            Assert.Equal("测试经办", bg.ReadXmxx_SqjlbId("920001").Rows[0]["spr"]);

            // A rejection that fails (here: no reason given) leaves the request in place.
            Insert("scgl_sqjlb", "sqjlID", 920002, "xmid", Xmid);
            Assert.NotEqual("sucess", bg.UpdateSqjlb("920002", Items(), "shth").Result);
            Assert.Equal("1", Scalar("select count(*) from scgl_sqjlb where sqjlID=920002"));

            // Requests made at the same time each get an ID of their own.
            string[] ids = Enumerable.Range(0, 16).AsParallel().WithDegreeOfParallelism(8).Select(i => new Hgtzht_BLL(User).CreateSqjl(Xmid, "同时申请").Result).ToArray();
            Assert.Equal(16, ids.Where(id => id != "").Distinct().Count());
        }

        // 关联修改审批: agreeing for several disciplines keeps the saved chain of one that follows a discipline without.
        [Fact]
        public void LinkedChangeIsAgreedAndKeepsSavedChains()
        {
            Insert("scgl_glxgjlb", "glxgjlid", 920001, "xmid", Xmid, "sclc", 2, "sjzt", 0);
            Insert("scgl_scjlb", "scjlbID", 920001, "xmid", Xmid, "xmsczy_com", "402", "sclc", 1, "scr_sf", "1", "scjl", 70);

            Assert.Equal("sucess", new Glxgsp_BLL(User).UpdateGlxgxx("920001", "401,402", "agree").Result);

            Assert.Equal("1", Scalar("select sjzt from scgl_glxgjlb where glxgjlid=920001"));
            Assert.Equal("70", Scalar("select scjl from scgl_scjlb where scjlbID=920001"));
        }

        // A notice published to reviewers is listed for them (not for survey units) and reads back; a message to a
        // user is unread until viewed; an announced tender section is confirmed by its handler.
        [Fact]
        public void NoticeIsPublishedAndReadBack()
        {
            Insert("g_User", "UserID", 920002, "LoginName", "t920002", "UserName", "测试专家", "UserType", "专家", "UserState", 1);
            Insert("ProjectBiaoDuan", "RowGuid", "T92-BD", "BDName", "一标段", "ConfirmState", 0, "CreateTime", DateTime.Now);
            var reader = new AppUser { LoginID = "920002", UserName = "测试专家" };
            var gwtz = new GwtzBDPL(User);
            var gg = new GongGai_BLL(User);
            int n;

            string id = gwtz.CreateGwtz(User, Items("Title", "T92 审查通知", "Content", "请按时审查", "YhScry", "1"), GwtzDataState.Enable).Result;
            Assert.Equal(id, gwtz.GetPublishGwtz(UserType.SGTSC).Rows[0]["SendInfoId"].ToString());
            Assert.DoesNotContain(gwtz.GetPublishGwtz(UserType.KC).Rows.Cast<DataRow>(), r => r["SendInfoId"].ToString() == id);
            Assert.Equal("请按时审查", gwtz.ReadGwtz(id).Rows[0]["Content"]);

            Assert.Null(gwtz.CreateSendInfo(User, Items("Title", "T92 消息"), "920002").Message);
            DataTable unread = gwtz.ReceiveInfoList(reader, 10, 0, "SendDate desc", out n, "0").Result;
            Assert.Equal("测试经办", unread.Rows[0]["SenderName"]);
            gwtz.UpdateViewState(unread.Rows[0]["SendInfoId"].ToString(), "920002");
            Assert.Equal(1, gwtz.ReceiveInfoList(reader, 10, 0, "SendDate desc", out n, "1").Result.Rows.Count);

            Assert.Equal(1, gg.GetPrjConfirmCount(Items("RowGuid", "T92-BD"), "dqr").Result);
            Assert.Equal("sucess", gg.UpdateProjectBiaoDuan("T92-BD", Items("ConfirmState", "100", "ConfirmJBR", "920001", "ConfirmISTQFW", "1")).Result);
            DataRow confirmed = gg.ReadPrjConfirmByRowGuid("T92-BD").Rows[0];
            Assert.Equal("已确认 提前服务 测试经办", confirmed["ConfirmStateInfo"] + " " + confirmed["ConfirmISTQFWInfo"] + " " + confirmed["ConfirmJBRName"]);
        }
    }
}
