using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using OBDADEX.BLL;
using SGTSC.BLL;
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
            foreach (string t in new[] { "scgl_xmxx", "scgl_sclc", "scgl_postback", "scgl_zzfwtjjlb" })
                Scalar("delete from " + t + " where xmid like 'T92%'");
            Scalar("delete from g_BusinessLog where KeyString1 like 'T92%'");
            Scalar("delete from g_User where UserID between 920000 and 929999");
        }

        // A project whose round 0 is reviewed and its opinion issued (the state the certificate steps start from).
        static void ReviewedProject(params object[] xmxx)
        {
            var values = new List<object> { "xmid", Xmid, "xmmc", "测试项目", "bjbh", "JC-T92", "gclb_com", "JC", "state", 0, "sclc", 0,
                "Isexempt", 0, "ssds_com", "T92", "zcxcl_shsjzt", 100, "zcxclsfqq", 0, "jsfwsfzz", 0, "Sfbgxm", 0 };
            values.AddRange(xmxx);
            Insert("scgl_xmxx", values.ToArray());
            Insert("scgl_sclc", "RecId", 920001, "xmid", Xmid, "sclc", 0, "DataState", 100, "sc_sjzt", 100, "scjl", 100,
                "yjsffsjzt", 100, "yjsshsjzt", 100, "sc_jsrq", DateTime.Now);
        }

        static string State(string column) => Scalar("select " + column + " from scgl_xmxx where xmid=@x", "x", Xmid);

        // 审查合格书: first check, then handling, checking and review, approval, and issue; each step's list shows the
        // project waiting for it.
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
    }
}
