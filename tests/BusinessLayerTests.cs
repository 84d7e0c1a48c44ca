/*
 * Runs the business-layer classes against the database. The static helpers write fixture rows
 * through parameterized inserts, read single values back and build item lists. Each test seeds its
 * own project, expert or code rows under random ids, calls one business method, and checks both
 * its result and the stored columns. Tests that need an AppUser first create an approved expert
 * with NewExpert and then sign in through SundriesBFP.InitAppUser. The other test classes import
 * these helpers with using static.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.BLL;
using SGTSC.BLL.BIM;
using SGTSC.DAL;
using Xunit;

// One test at a time: the business layer numbers new rows (log entries, project ids) as MAX+1, as one user's work does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SGTSC.Tests
{
    // The business layer on PostgreSQL (scripts/db.sh): each test puts in its own rows under fresh ids.
    public class BusinessLayerTests
    {
        /// <summary>
        /// One generator shared by every id; NewId locks on it because Random is not safe for
        /// concurrent use.
        /// </summary>
        static readonly Random Rnd = new Random();

        /// <summary>
        /// Eight-digit ids; the upper bound of Next is exclusive, so the largest is 99999998.
        /// </summary>
        static int NewId() { lock (Rnd) return Rnd.Next(10000000, 99999999); }

        internal static void Insert(string table, params object[] nameValues)
        {
            DBOperator db = new DatabaseOperator();
            SqlParameterCollection pc = db.CreateSqlParameterCollection();
            var names = new List<string>();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                names.Add((string)nameValues[i]);
                pc.Add("@" + nameValues[i], nameValues[i + 1]);
            }
            // Joining with ",@" puts @ before every name but the first, which the literal "@"
            // before the join supplies.
            db.ExecuteNonQuerySql("insert into " + table + "(" + string.Join(",", names) + ") values(@" + string.Join(",@", names) + ")", pc);
        }

        /// <summary>
        /// Same name/value pairing as Insert, but the SQL is given whole; tests also run updates
        /// and deletes through it and ignore the returned string.
        /// </summary>
        internal static string Scalar(string sql, params object[] nameValues)
        {
            DBOperator db = new DatabaseOperator();
            SqlParameterCollection pc = db.CreateSqlParameterCollection();
            for (int i = 0; i < nameValues.Length; i += 2) pc.Add("@" + nameValues[i], nameValues[i + 1]);
            return db.ExeSqlForString(sql, pc);
        }

        /// <summary>
        /// One item per name/value pair with no relation given, e.g. Items("sjzt","50","scjl","80")
        /// gives two items.
        /// </summary>
        internal static List<IDataItem> Items(params string[] nameValues)
        {
            var list = new List<IDataItem>();
            for (int i = 0; i < nameValues.Length; i += 2) DataUtility.AddDataItem(list, nameValues[i], nameValues[i + 1]);
            return list;
        }

        // An expert account with its reviewer row; returns the user id.
        static int NewExpert(string loginName, string password, int userState)
        {
            // The same id serves as UserID and as the reviewer row's scrID, so the returned value
            // reaches either table. UserState 1 lets the account sign in, and 0 gives the
            // unapproved refusal.
            int userId = NewId();
            Insert("g_User", "UserID", userId, "LoginName", loginName, "LoginPassword", password, "UserName", "张工", "UserType", "专家", "UserState", userState);
            Insert("jggl_scry", "scrID", userId, "UserID", userId, "xm", "张工", "sfzh", "320100197001010011");
            return userId;
        }

        // A project with its round-0 row and one building; returns (xmid, dtgcID).
        static (string xmid, int dtgcId) NewProject(int dataState)
        {
            // xmid is a text column, so the random id is turned into a string; the building id
            // stays an integer.
            string xmid = NewId().ToString();
            int dtgcId = NewId();
            Insert("scgl_xmxx", "xmid", xmid, "xmmc", "测试项目" + xmid, "gclb_com", "FJ", "state", 0, "sclc", 0, "Isexempt", 0, "ISTQFW", 1, "Csfp_sjzt", 100,
                "StorTzFileVirtualPath", "/StorTzFile/2024/" + xmid);
            // dataState goes on the round-0 row, and ProjectAndBuildingReads expects ReadXmxx to
            // return it as the project's DataState.
            Insert("scgl_sclc", "RecId", NewId(), "xmid", xmid, "sclc", 0, "DataState", dataState);
            Insert("scgl_xmdtgc", "dtgcID", dtgcId, "xmid", xmid, "dtgcmc", "1#楼");
            return (xmid, dtgcId);
        }

        static AppUser Login(string loginName, string password)
        {
            // A null Message is taken as success, so any refusal fails the calling test here
            // instead of later on a null Result.
            FunctionResult<AppUser> r = new SundriesBFP().InitAppUser(loginName, password, "CS", null);
            Assert.Null(r.Message);
            return r.Result;
        }

        [Fact]
        public void LoginBuildsTheExpertUser()
        {
            string name = "zj" + NewId();
            int userId = NewExpert(name, "pw", 1);

            AppUser user = Login(name, "pw");

            // For an expert the login id and qyID are both expected to carry the g_User id.
            Assert.Equal(userId.ToString(), user.LoginID);
            Assert.Equal(UserType.专家, user.UserType);
            Assert.Equal(userId.ToString(), user.qyID);
            // Sign-in is expected to have written LastLoginTime, so the column no longer reads as
            // empty.
            Assert.NotEqual("", Scalar("select LastLoginTime from g_User where UserID=@id", "id", userId));
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndUnapprovedAccount()
        {
            string name = "zj" + NewId();
            NewExpert(name, "pw", 0);
            var bfp = new SundriesBFP();

            // The account is also unapproved, yet the test expects the wrong-password message, so
            // the password is checked before the approval state.
            Assert.Equal("用户密码不正确！", bfp.InitAppUser(name, "bad", "CS", null).Message.Message);
            FunctionResult<AppUser> unapproved = bfp.InitAppUser(name, "pw", "CS", null);
            Assert.Equal(FunctionResultStatus.Error, unapproved.Status);
            Assert.Equal("该账号未通过审核！", unapproved.Message.Message);
        }

        [Fact]
        public void UpdateUserWritesTheGivenColumns()
        {
            int userId = NewExpert("zj" + NewId(), "pw", 1);

            new SundriesBFP().UpdateUser(Items("UserMobile", "13900000000", "LoginPassword", "new"), userId);

            Assert.Equal("13900000000", Scalar("select UserMobile from g_User where UserID=@id", "id", userId));
            Assert.Equal("new", Scalar("select LoginPassword from g_User where UserID=@id", "id", userId));
            // A fresh random id matches no g_User row, and the update is expected to throw instead
            // of changing nothing.
            Assert.ThrowsAny<Exception>(() => new SundriesBFP().UpdateUser(Items("UserMobile", "13900000000"), NewId()));
        }

        [Fact]
        public void ModuleRightComesFromTheUsersRoles()
        {
            int userId = NewExpert("zj" + NewId(), "pw", 1);
            int roleId = NewId(), moduleId = NewId();
            string code = "M" + moduleId;
            Insert("g_Module", "ModuleID", moduleId, "ModuleCode", code, "ModuleName", "专家审查");
            // The module is granted to a role, but the user gets that role only after the first
            // check. The right therefore follows the chain user to role to module, matched by
            // ModuleCode.
            Insert("g_RoleRight", "RoleID", roleId, "ModuleID", moduleId);
            var bfp = new SundriesBFP();

            // Without the role, the call reports Error status rather than a false Result.
            Assert.Equal(FunctionResultStatus.Error, bfp.HaveRight(userId, code).Status);
            Insert("g_UserRole", "UserID", userId, "RoleID", roleId);
            Assert.True(bfp.HaveRight(userId, code).Result);
        }

        [Fact]
        public void CodeDictionaryReadsByTypeAndParent()
        {
            string parent = "P" + NewId();
            Insert("SGTSC_Code", "CodeType", "工程类别", "Code", parent, "CodeInfo", "类别" + parent);
            // Children are inserted out of order (OrderID 2, then 1) so the read must sort by
            // OrderID to return C0 before C1.
            Insert("SGTSC_Code", "CodeType", "工程子类别", "Code", "C1", "CodeInfo", "子类一", "ParentCodeType", "工程类别", "ParentCode", parent, "OrderID", 2);
            Insert("SGTSC_Code", "CodeType", "工程子类别", "Code", "C0", "CodeInfo", "子类零", "ParentCodeType", "工程类别", "ParentCode", parent, "OrderID", 1);
            var bfp = new SundriesBFP();

            // The parent is named by its CodeInfo text, not by its code.
            DataTable dt = bfp.GetCode_CodeInfo(SGTCodeType.工程子类别, SGTCodeType.工程类别, "类别" + parent).Result;
            Dictionary<string, string> kv = bfp.SelectKeyValue(SGTCodeType.工程子类别, SGTCodeType.工程类别, "类别" + parent).Result;

            Assert.Equal(new[] { "C0", "C1" }, new[] { dt.Rows[0]["Code"].ToString(), dt.Rows[1]["Code"].ToString() });
            // The key/value form maps each child's Code to its CodeInfo.
            Assert.Equal("子类一", kv["C1"]);
        }

        [Fact]
        public void ProjectAndBuildingReads()
        {
            var (xmid, dtgcId) = NewProject((int)XmDataState.审查完毕);

            DataTable xm = new SczjBDPL().ReadXmxx(xmid);
            DataTable dtgc = new KcSjdwBDPL().ReadDtgcxx(dtgcId.ToString());

            Assert.Equal("测试项目" + xmid, xm.Rows[0]["xmmc"]);
            Assert.Equal(100, Convert.ToInt32(xm.Rows[0]["DataState"]));
            Assert.Equal("1#楼", dtgc.Rows[0]["dtgcmc"]);
            Assert.Equal("/StorTzFile/2024/" + xmid, new SundriesBFP().GetStorTzFileVirtualPath(xmid));
        }

        [Fact]
        public void ReviewRecordIsCreatedReadAndSubmitted()
        {
            var (xmid, _) = NewProject(100);
            AppUser user = Login(CreateLogin(), "pw");
            var sczj = new SczjBDPL(user);

            string id = sczj.CreateScjlb(Items("xmid", xmid, "sclc", "0", "xmsczy_com", "101", "xmsczy", "建筑", "scr_sf", "0", "sjzt", "0")).Result;
            // The record is found by the same four values used to create it: xmid, round 0,
            // discipline 101 and scr_sf 0. sjzt 50 marks it submitted.
            FunctionResult<string> up = sczj.UpdateScjlb(xmid, 0, "101", "0", Items("sjzt", "50", "scjl", "80"));
            DataTable read = sczj.ReadScjlb(xmid, 0, "101", "0").Result;

            // The success text is the literal "sucess".
            Assert.Equal("sucess", up.Result);
            Assert.Equal(Convert.ToInt32(id), Convert.ToInt32(read.Rows[0]["scjlbID"]));
            Assert.Equal(50, Convert.ToInt32(read.Rows[0]["sjzt"]));
            // A submit with sjzt 50 is logged as 结束 (any other state as 主送).
            Assert.Equal("结束", Scalar("select Operation from g_BusinessLog where KeyString1=@xmid", "xmid", xmid));
        }

        static string CreateLogin()
        {
            string name = "zj" + NewId();
            NewExpert(name, "pw", 1);
            return name;
        }

        [Fact]
        public void OpinionIsSavedReadAndChanged()
        {
            var (xmid, _) = NewProject(100);
            var bim = new BimReviewBLL();
            DataTable t = new DataTable();
            foreach (string c in new[] { "scjlbID", "scyj", "yjOrder_Temp", "scr_sf" }) t.Columns.Add(c);
            t.Rows.Add(NewId().ToString(), "楼梯净宽不足", "3", "0");
            // The second row holds Equal in every column, the relation row that goes with the
            // value row above it.
            t.Rows.Add("Equal", "Equal", "Equal", "Equal");

            // An empty id creates the opinion and returns the new id in ResultMessage; the second
            // call with that id changes the same row.
            SimpleResult created = bim.SaveSCYJ("", t);
            t.Rows[0]["scyj"] = "楼梯净宽不足1.1m";
            SimpleResult changed = bim.SaveSCYJ(created.ResultMessage, t);
            DataTable read = bim.ReadScyjb(created.ResultMessage).Result;

            Assert.True(created.ResultCode && changed.ResultCode);
            Assert.Equal("楼梯净宽不足1.1m", read.Rows[0]["scyj"]);
            // The yjOrder_Temp value from the input is stored as yjOrder.
            Assert.Equal(3, Convert.ToInt32(read.Rows[0]["yjOrder"]));
        }

        [Fact]
        public void DrawingIsReadWithItsBuildingAndUpdated()
        {
            var (xmid, dtgcId) = NewProject(100);
            int tzxxId = NewId();
            // The drawing reaches the project only through its building (dtgcID), not by an xmid
            // of its own.
            Insert("scgl_Tzxx", "TzxxID", tzxxId, "sclc", 0, "dtgcID", dtgcId, "TzFileName", "建施-01.pdf", "Sczy_code", "101", "Datastate", 10);

            DataTable read = new SczjBDPL().ReadTzxxByXmidAndSczy(xmid, "101", "0").Result;
            // The JSON is a value row followed by an Equal relation row; the TzxxID and round 0
            // pick the drawing whose sfzg becomes 1.
            bool saved = new Web_Project_BLL().UpdateTzxx(tzxxId.ToString(), 0, "[{\"sfzg\":\"1\"},{\"sfzg\":\"Equal\"}]");

            Assert.Equal(tzxxId, Convert.ToInt32(read.Rows[0]["TzxxID"]));
            Assert.True(saved);
            Assert.Equal("1", Scalar("select sfzg from scgl_Tzxx where TzxxID=@id", "id", tzxxId));
        }

        // First-review acceptance (csjs) hands the round to its receiver: it leaves no list of the receiver's
        // until then, and afterwards shows on the receiver's "to receive" list.
        [Fact]
        public void FirstReviewAcceptanceHandsProjectToReceiver()
        {
            var (xmid, _) = NewProject((int)XmDataState.项目待接收_1);
            string name = CreateLogin();
            AppUser user = Login(name, "pw");
            // js_jbr makes the signed-in expert the round's receiver; Scalar runs the update and
            // its result is ignored.
            Scalar("update scgl_sclc set js_jbr=@u where xmid=@x", "u", Convert.ToInt32(user.LoginID), "x", xmid);
            var xmjs = new Xmjs_BLL(user);
            int before, after;
            xmjs.RetrieveXmjsList(Items("xmid", xmid), 10, 0, out before, "djs");

            FunctionResult<string> r = xmjs.UpdateXmxx(xmid, "0", new List<IDataItem>(), "csjs");
            DataTable waiting = xmjs.RetrieveXmjsList(Items("xmid", xmid), 10, 0, out after, "djs").Result;

            Assert.Null(r.Message);
            Assert.Equal(0, before);
            Assert.Equal(1, after);
            Assert.Equal((int)XmDataState.dsh, Convert.ToInt32(waiting.Rows[0]["DataState"]));
        }

        // Technical re-check: the project is done only when the last reviewer submits, and one "80" verdict fails it.
        [Fact]
        public void RecheckFinishesWithLastReviewerAndFailsOnAnyRejection()
        {
            var (xmid, _) = NewProject(100);
            int first = NewId(), second = NewId();
            // Two reviewer rows, for disciplines 101 and 102, both still unsubmitted (sjzt 0).
            Insert("scgl_jsxfhjlb", "jsxfhjlbID", first, "xmid", xmid, "xmsczy_com", "101", "xmsczy", "建筑", "scr_sf", 0, "sjzt", 0, "fhjl", 0);
            Insert("scgl_jsxfhjlb", "jsxfhjlbID", second, "xmid", xmid, "xmsczy_com", "102", "xmsczy", "结构", "scr_sf", 0, "sjzt", 0, "fhjl", 0);
            var bll = new Jsfwxxzz_BLL(Login(CreateLogin(), "pw"));

            bll.UpdateXmxx(xmid, first.ToString(), Items("fhjl", "80", "tznr", "消防车道不满足"), "tj");
            string afterFirst = Scalar("select jsxfh_sjzt from scgl_xmxx where xmid=@xmid", "xmid", xmid);
            FunctionResult<string> r = bll.UpdateXmxx(xmid, second.ToString(), Items("fhjl", "100", "tznr", ""), "tj");

            Assert.Equal("sucess", r.Result);
            // After one of the two submissions, jsxfh_sjzt is not yet 100.
            Assert.NotEqual("100", afterFirst);
            Assert.Equal("100", Scalar("select jsxfh_sjzt from scgl_xmxx where xmid=@xmid", "xmid", xmid));
            // The second reviewer's 100 does not lift the result: jsxfhjg keeps the first
            // reviewer's 80.
            Assert.Equal("80", Scalar("select jsxfhjg from scgl_xmxx where xmid=@xmid", "xmid", xmid));
            // The first reviewer's tznr is read back as fhyj.
            Assert.Equal("消防车道不满足", bll.ReadFhyjb(xmid).Rows[0]["fhyj"]);
        }

        // Report numbers continue the year's sequence of the same kind; an unlisted kind with none stored gets 000.
        [Fact]
        public void ReportNumberContinuesTheYearsSequence()
        {
            var bfp = new SundriesBFP();
            int year = DateTime.Now.Year;
            // A fresh gclb keeps other projects' numbers out of this sequence.
            string gclb = "Q" + NewId();

            Assert.Equal("HG-" + gclb + "-" + year + "-000", bfp.GetMaxSchgsbh(gclb, "", "0", "PDF"));
            // The stored number ends in 041 with Sfbgxm 0, so the next one is expected to be 042,
            // padded to three digits.
            Insert("scgl_xmxx", "xmid", NewId().ToString(), "gclb_com", gclb, "Sfbgxm", "0", "schgsbh", "HG-" + gclb + "-" + year + "-041");
            Assert.Equal("HG-" + gclb + "-" + year + "-042", bfp.GetMaxSchgsbh(gclb, "", "0", "PDF"));
        }
    }
}
