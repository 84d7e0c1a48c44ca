using System;
using System.Data;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Business.UserRightManager;
using Bigdesk8.Data;
using SGTSC.BLL;
using SGTSC.BLL.BIM;
using Xunit;
using static SGTSC.Tests.BusinessLayerTests;

namespace SGTSC.Tests
{
    // Registries, statistics, data exchange, users and rights and BIM review, called as the platform's web side calls them.
    // Own rows: ids 98xxxx, xmid, names and logins 'T98…'; removed before each test.
    public class RegistryAndQueryTests
    {
        const string Xmid = "T9800001";
        static readonly AppUser User = new AppUser { LoginID = "980001", UserName = "T98测试", UserType = UserType.专家 };

        public RegistryAndQueryTests()
        {
            foreach (string table in new[] { "scgl_xmxx", "scgl_sclc", "scgl_xmdtgc", "scgl_Tzxx_BIMCompare" })
                Scalar("delete from " + table + " where xmid like 'T98%'");
            Scalar("delete from jggl_scryzy where scrID in (select scrID from jggl_scry where xm like 'T98%')");
            Scalar("delete from jggl_scry where xm like 'T98%'");
            Scalar("delete from g_UserRole where UserID in (select UserID from g_User where LoginName like 'T98%') or RoleID in (select RoleID from g_Role where RoleName like 'T98%')");
            Scalar("delete from g_RoleRight where RoleID in (select RoleID from g_Role where RoleName like 'T98%')");
            Scalar("delete from g_User where LoginName like 'T98%'");
            Scalar("delete from g_Role where RoleName like 'T98%'");
            Scalar("delete from g_Module where ModuleID = 980001");
            Scalar("delete from scgl_scyjb where dtgcID = 980001");
        }

        // 专家登记: the account, the expert and a speciality; the expert list then shows the expert with the speciality,
        // and the cascade delete removes all three.
        [Fact]
        public void ExpertIsRegisteredListedAndDeleted()
        {
            var details = new ExpertsDetails_BLL(User);
            var experts = new Experts_BLL(User);
            var form = Items("xm", "T98张工", "sfzh", "320100197001010098", "LoginName", "T98zg", "LoginPassword", "pw", "UserState", "1");

            string userId = details.CreateUserInfo(form).Result;
            string scrId = details.CreateExpertsXx(userId, form).Result;
            FunctionResult<string> zy = experts.CreateExpertsZy(scrId, Items("sczy_com", "T98专业", "zydj_com", "1", "status", "1"));
            DataTable list = experts.RetrieveExperts_List(Items("a.xm", "T98张工"), 10, 0, out int count).Result;

            Assert.Null(zy.Message);
            Assert.Equal(1, count);
            Assert.Equal(userId, list.Rows[0]["UserID"].ToString());
            Assert.Equal("T98专业", list.Rows[0]["sczyxx"]);
            Assert.Equal("专家", Scalar("select UserType from g_User where LoginName = 'T98zg'"));
            Assert.Null(experts.DeleteExpertsXx(scrId).Message);
            Assert.Equal("0", Scalar("select count(*) from jggl_scryzy where scrID = @s", "s", Convert.ToInt32(scrId)));
            Assert.Null(Scalar("select UserID from g_User where LoginName = 'T98zg'"));
        }

        // 数据上墙: a reviewed project with two violation opinions of one kind and one of the other, counted per project.
        [Fact]
        public void StatisticsListCountsTheViolations()
        {
            Insert("scgl_xmxx", "xmid", Xmid, "xmmc", "T98项目", "gclb_com", "FJ", "state", 0, "sclc", 0);
            Insert("scgl_sclc", "RecId", 980001, "xmid", Xmid, "sclc", 0, "DataState", 100, "sc_sjzt", 100, "scjl", 100);
            Insert("scgl_xmdtgc", "dtgcID", 980001, "xmid", Xmid, "dtgcmc", "1#楼");
            int id = 980001;
            foreach (string kind in new[] { "qzxtw", "qzxtw", "qzxbz" })
                Insert("scgl_scyjb", "scyjbID", id++, "dtgcID", 980001, "scyjfl_com", kind, "sfjryjs", 1, "scr_sf", "0");

            DataTable dt = new Sjtj_BLL(User).RetrieveSjtjList(Items("xmid", Xmid), 10, 0, out int count).Result;

            Assert.Equal(1, count);
            Assert.Equal(2, Convert.ToInt32(dt.Rows[0]["WfqtCount"]));
            Assert.Equal(1, Convert.ToInt32(dt.Rows[0]["WfqbCount"]));
            Assert.Equal("一审通过", dt.Rows[0]["sfzg"]);
        }

        // 数据推送: a passed project of category FJ waits and is read for the push (the SQL names the categories in lower
        // case, which SQL Server compares without regard to case); recording the push moves it to the pushed ones.
        [Fact]
        public void PassedProjectIsReadForThePushAndPushed()
        {
            Insert("scgl_xmxx", "xmid", Xmid, "xmmc", "T98项目", "gclb_com", "FJ", "gczlb_com", "15", "state", 0, "sclc", 0, "schg_sjzt", 100,
                "ssds_com", "320100", "dataTransToWxt_sjzt", 0, "DataTransToWxtState", 0);
            Insert("scgl_sclc", "RecId", 980001, "xmid", Xmid, "sclc", 0, "sc_jsrq", DateTime.Now);
            var wxt = new SjtsToWxt_BLL(User);

            wxt.RetrieveDataExchage(User, Items("xmid", Xmid, "dataTransToWxt_sjzt", "0"), 10, 0, out int waiting);
            DataRow push = wxt.ReadSgtprojectInfo().Rows.Cast<DataRow>().Single(r => r["xmid"].Equals(Xmid));
            FunctionResult<string> pushed = wxt.UpdateXmxx(Xmid, Items("dataTransToWxt_sjzt", "100", "DataTransToWxtState", "1"));

            Assert.Equal(1, waiting);
            Assert.Equal("房屋建筑工程", push["gclb"]);
            Assert.Equal("居住建筑", push["gclb2"]);
            Assert.Equal("success", pushed.Result);
            Assert.Equal(0, wxt.GetDataExchangeCount(Items("xmid", Xmid), "wts").Result);
            Assert.Equal(1, wxt.GetDataExchangeCount(Items("xmid", Xmid), "yts").Result);
        }

        // 用户权限: a new user given a role that holds a module has the right on it; deleting the user drops the binding.
        [Fact]
        public void UserWithRoleHasTheRolesRight()
        {
            var bfp = new UserRightManageBFP();
            Insert("g_Module", "ModuleID", 980001, "ModuleCode", "T980001", "ModuleName", "T98模块");

            RoleModel role = bfp.CreateRole(new RoleModel { RoleName = "T98审查", RoleDesc = "测试" });
            UserModel user = bfp.CreateUser(new UserModel { LoginName = "T98yh", UserName = "T98用户", LoginPassword = "pw", UserType = "专家" });
            bfp.SaveUserRole(user.UserID, role.RoleID);
            bfp.SaveRoleRight(role.RoleID, 1, 980001);
            DataTable roles = bfp.SelectRoleList(Items("RoleName", "T98审查"), 10, 0, out _, user.UserID).Result;

            Assert.True(bfp.UserExists("T98yh"));
            Assert.True(Convert.ToBoolean(roles.Rows[0]["HaveRelation"]));
            Assert.True(new SundriesBFP().HaveRight(user.UserID, "T980001").Result);
            bfp.DeleteUser(user.UserID);
            Assert.Equal(0, bfp.ReadUserRoleByUserId(user.UserID.ToString()).Rows.Count);
            Assert.False(bfp.UserExists("T98yh"));
        }

        // 模型对比: a comparison of two model versions is started, then read: its status and diff are fetched once and kept.
        [Fact]
        public void ModelComparisonIsStartedAndItsResultKept()
        {
            var bim = new BimReviewBLL();

            var started = bim.StartCompareBim(Xmid, "1", "980002", "980001", "9800002", "9800001");
            Assert.True(started.Message == null, started.Message?.InnerException?.ToString());
            long compareId = started.Result.Data.CompareId;
            var info = bim.GetBimCompareInfo(compareId, 1);

            Assert.Null(started.Message);
            Assert.True(info.code, info.message);
            Assert.Equal("success", info.compareStatus);
            Assert.Equal("success", Scalar("select Status from scgl_Tzxx_BIMCompare where CompareId = @c", "c", compareId));
            Assert.NotEqual("", Scalar("select DiffResult from scgl_Tzxx_BIMCompare where CompareId = @c", "c", compareId));
        }
    }
}
