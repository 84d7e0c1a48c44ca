/*
 * Drives the client's WebServiceDAL against a running SgtscWebService, after putting rows straight
 * into the database through DatabaseOperator so the service can read them. SignIn stores the login
 * and password in static Global fields before it builds the DAL, so each call goes out under
 * whichever account was set last. xUnit makes a fresh instance for every test. The constructor
 * runs Dispose to clear leftovers and then adds the approved account 970001. xUnit's Dispose after
 * the test removes the rows these tests add, which use ids 970xxx and 940xxx and the two fixed
 * xmids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Bigdesk8.Data;
using Bigdesk8.Security;
using Minetro.Sczj;
using SGTSC.DAL;
using Xunit;
using DataUtility = Minetro.Sczj.DataUtility;

namespace SGTSC.Tests
{
    /// <summary>
    /// Turning off parallel runs keeps other test classes from running while these tests change the
    /// static Global login, which SignIn sets for the whole process.
    /// </summary>
    [CollectionDefinition("Client service", DisableParallelization = true)]
    public class ClientServiceCollection
    {
    }

    /// <summary>
    /// The client's own WebServiceDAL against the running SgtscWebService (scripts/server.sh start, 127.0.0.1:8088);
    /// each test puts in its own rows (the service signs the caller in from the token: login name and password).
    /// Runs after the other classes and alone (see the static constructor).
    /// </summary>
    [Collection("Client service")]
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// This is the account the constructor seeds. AddUser stores the hash of Password, and the
        /// tests sign in with the plain value, so both constants must match the account row.
        /// </summary>
        private const string Login = "svc_test_zj";
        private const string Password = "Sv#2024pwd";
        /// <summary>
        /// AddDrawing, the opinion test and the upload test all use this project id. Dispose
        /// deletes it by the same literal, so changing it here means changing it there too.
        /// </summary>
        private const string Xmid = "T7000001";
        /// <summary>
        /// Writes and clears the test rows directly in the database. The tests rely on this being
        /// the same database the running service reads.
        /// </summary>
        private readonly DBOperator _db = new DatabaseOperator();

        static ServiceTests()
        {
            // Under Mono the first SOAP proxy runs HttpRuntime's static constructor, which swaps ConfigurationManager's
            // configuration system for the web one, so this assembly's config (the connection strings) is no longer seen:
            // run it now and put the client configuration system back.
            string appPath = System.Web.HttpRuntime.AppDomainAppPath;
            // The type is found by its assembly-qualified name, and the method is called by
            // reflection because it is not public. If either lookup fails, the static constructor
            // throws and every test in the class fails with a TypeInitializationException.
            Type manager = Type.GetType("System.Configuration.ConfigurationManager, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            // The true argument lets Activator use a non-public constructor. Handing the client
            // system back makes this assembly's config file readable again.
            manager.GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new[] { Activator.CreateInstance(manager.Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true) });
        }

        /// <summary>
        /// Each test first clears rows that a failed earlier run may have left, then gets the
        /// approved account to sign in with.
        /// </summary>
        public ServiceTests()
        {
            Dispose();
            AddUser(970001, Login, Password, 1);
        }

        public void Dispose()
        {
            // Both accounts are removed, including 970002, which only the unapproved-account test
            // adds.
            _db.ExecuteNonQuerySql("delete from g_User where UserID in (970001, 970002)", null);
            // Rows are removed children first: opinions before their review record, drawings
            // before their building, and buildings before their project.
            _db.ExecuteNonQuerySql("delete from scgl_scyjb where scjlbID = 970301", null);
            _db.ExecuteNonQuerySql("delete from scgl_scjlb where scjlbID = 970301", null);
            _db.ExecuteNonQuerySql("delete from scgl_Tzxx where TzxxID = 970201", null);
            _db.ExecuteNonQuerySql("delete from scgl_xmdtgc where dtgcID = 970101", null);
            _db.ExecuteNonQuerySql("delete from scgl_xmxx where xmid = 'T7000001'", null);
            // The download test's rows use their own ids, so they are cleared apart from the
            // T7000001 set.
            _db.ExecuteNonQuerySql("delete from scgl_Tzxx where TzxxID = 940201", null);
            _db.ExecuteNonQuerySql("delete from scgl_xmdtgc where dtgcID = 940101", null);
            _db.ExecuteNonQuerySql("delete from scgl_xmxx where xmid = 'T9400001'", null);
        }

        /// <summary>
        /// The credentials go into static state before the DAL is built. The service signs the
        /// caller in from them, whatever login is passed to methods such as ReadUser.
        /// </summary>
        private static WebServiceDAL SignIn(string login, string password)
        {
            Global.gstrLoginName = login;
            Global.gstrPwd = password;
            return new WebServiceDAL();
        }

        [Fact]
        public void ReadUser_ReturnsTheUserOfTheLogin()
        {
            // ReadUser gets the SHA-256 hash, which is the form AddUser stores, and the user type
            // the account was created with.
            AssertOk(SignIn(Login, Password).ReadUser(Login, SecurityUtility.SHA256(Password), "专家"), out DataTable users);

            Assert.Equal("服务测试专家", Assert.Single(users.Rows.Cast<DataRow>())["UserName"]);
        }

        [Fact]
        public void ReadUser_WithAnUnknownLogin_IsRefused()
        {
            // The DAL signs in with an unknown login while ReadUser still gets the right login and
            // hash, so the refusal comes from the signed-in account.
            Bigdesk8.SimpleResult<DataTable> result = SignIn("svc_nobody", Password).ReadUser(Login, SecurityUtility.SHA256(Password), "专家");

            Assert.False(result.ResultCode);
            Assert.Equal("用户密码不正确！", result.ResultMessage);
        }

        // InitAppUser lets in only accounts whose UserState is 1, even with the right password.
        [Fact]
        public void ReadUser_ByAnAccountNotYetApproved_IsRefused()
        {
            AddUser(970002, "svc_test_new", Password, 0);

            // The password and ReadUser arguments are the same as in the success case; only the
            // signed-in account's UserState of 0 differs.
            Bigdesk8.SimpleResult<DataTable> result = SignIn("svc_test_new", Password).ReadUser(Login, SecurityUtility.SHA256(Password), "专家");

            Assert.False(result.ResultCode);
            Assert.Equal("该账号未通过审核！", result.ResultMessage);
        }

        [Fact]
        public void ReadTzxx_ReturnsTheDrawingWithItsBuildingAndProject()
        {
            AddDrawing();
            // The filter is sent as the JSON of a one-row DataTable built from name/value items.
            // Its sclc of 1 matches the round that AddDrawing gives the drawing.
            List<IDataItem> filter = new List<IDataItem>();
            DataUtility.AddDataItem(filter, "TzxxID", "970201");
            DataUtility.AddDataItem(filter, "sclc", "1");

            AssertOk(SignIn(Login, Password).ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(filter))), out DataTable drawings);

            // xmmc and dtgcmc come from the project and building rows that AddDrawing links by
            // xmid T7000001 and dtgcID 970101. A single row with both shows that both joins found
            // their match.
            DataRow row = Assert.Single(drawings.Rows.Cast<DataRow>());
            Assert.Equal("A-01.pdf", row["TzFileName"]);
            Assert.Equal("服务测试项目", row["xmmc"]);
            Assert.Equal("1#楼", row["dtgcmc"]);
        }

        // Batch download (DownLoadTzwj, SelectDownLoadPath) reads the project's buildings, then each building's drawings
        // of the chosen disciplines, and builds the local folders and download URLs from these columns.
        [Fact]
        public void DownloadList_HasTheColumnsTheBatchDownloadReads()
        {
            // This test uses its own project, building and drawing ids, so it does not depend on
            // AddDrawing's rows.
            _db.ExecuteNonQuerySql("insert into scgl_xmxx (xmid, xmmc, bjbh) values ('T9400001', '下载测试项目', 'BJ940001')", null);
            _db.ExecuteNonQuerySql("insert into scgl_xmdtgc (dtgcID, xmid, dtgcmc) values (940101, 'T9400001', '下载测试楼')", null);
            _db.ExecuteNonQuerySql("insert into scgl_Tzxx (TzxxID, sclc, dtgcID, TzFl, Sczy_code, Sczy, Tzlb, TzFileName, TzNewFileName, Datastate) values (940201, 1, 940101, '施工图审查', '401', '建筑', '建筑施工图', 'A-01.pdf', 'A-01_940201.pdf', 10)", null);
            WebServiceDAL dal = SignIn(Login, Password);

            AssertOk(dal.ReadDtgcxxByXmid("T9400001"), out DataTable buildings);
            // The arguments are building 940101, round 1, discipline code 401 and the drawing
            // class, all matching the inserted drawing.
            AssertOk(dal.ReadDownLoadTzxxBySczys("940101", "1", new[] { "401" }, "施工图审查"), out DataTable drawings);

            DataRow building = Assert.Single(buildings.Rows.Cast<DataRow>());
            Assert.Equal(new[] { "下载测试项目", "BJ940001", "940101", "下载测试楼" }, new[] { "xmmc", "bjbh", "dtgcid", "dtgcmc" }.Select(c => building[c].ToString()));
            DataRow drawing = Assert.Single(drawings.Rows.Cast<DataRow>());
            // Grade is never inserted, so the "0" checked here comes from the service's query or
            // from the column default.
            Assert.Equal(new[] { "T9400001", "A-01_940201.pdf", "A-01.pdf", "1", "施工图审查", "建筑", "建筑施工图", "0" },
                new[] { "xmid", "TzNewFileName", "TzFileName", "sclc", "TzFl", "Sczy", "Tzlb", "Grade" }.Select(c => drawing[c].ToString()));
        }

        [Fact]
        public void ReviewOpinion_IsCreatedReadUpdatedAndDeleted()
        {
            AddDrawing();
            // This is the review record the new opinion belongs to: round 1, discipline 101 and
            // scr_sf 0, the same values GetScyjOrderID is asked about.
            _db.ExecuteNonQuerySql("insert into scgl_scjlb (scjlbID, xmid, sclc, xmsczy_com, scr_sf) values (970301, 'T7000001', 1, '101', '0')", null);
            WebServiceDAL dal = SignIn(Login, Password);
            List<IDataItem> opinion = new List<IDataItem>();
            DataUtility.AddDataItem(opinion, "scjlbID", "970301");
            DataUtility.AddDataItem(opinion, "dtgcID", "970101");
            DataUtility.AddDataItem(opinion, "TzxxID", "970201");
            DataUtility.AddDataItem(opinion, "scr_sf", "0");
            DataUtility.AddDataItem(opinion, "UniqueName", "svc-annot-1");
            DataUtility.AddDataItem(opinion, "scyj", "楼梯净宽不足");
            // The read below expects yjOrder 1, since this is the record's first opinion.
            DataUtility.AddDataItem(opinion, "yjOrder_Temp", dal.GetScyjOrderID(Xmid, 1, "101", "0").ResultObject);

            Bigdesk8.SimpleResult created = dal.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(opinion)));
            Assert.True(created.ResultCode, created.ResultMessage);
            // On success, CreateScyjb returns the new scyjbID in ResultMessage rather than a
            // message.
            string scyjbID = created.ResultMessage;

            AssertOk(dal.ReadScyjbBYScyjbID(scyjbID), out DataTable read);
            Assert.Equal("楼梯净宽不足", read.Rows[0]["scyj"]);
            Assert.Equal(1, Convert.ToInt32(read.Rows[0]["sclc"]));
            Assert.Equal(1, Convert.ToInt32(read.Rows[0]["yjOrder"]));

            List<IDataItem> change = new List<IDataItem>();
            DataUtility.AddDataItem(change, "scyj", "楼梯净宽不足1.1米");
            Assert.True(dal.UpdateScyjb(scyjbID, DataUtility.ToJson(DataUtility.ToDataTable(change))).ResultCode);
            // This read goes through UniqueName, so both lookups are covered and the second one
            // must see the update.
            AssertOk(dal.ReadScyjbBYUniqueName("0", "svc-annot-1"), out read);
            Assert.Equal("楼梯净宽不足1.1米", read.Rows[0]["scyj"]);

            List<IDataItem> key = new List<IDataItem>();
            DataUtility.AddDataItem(key, "scyjbID", scyjbID);
            Assert.True(dal.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(key))).ResultCode);
            // Reading a deleted id still succeeds and returns an empty table, not a failure.
            AssertOk(dal.ReadScyjbBYScyjbID(scyjbID), out read);
            Assert.Empty(read.Rows);
        }

        // Files go up in chunks: the first creates the file, the later ones are appended.
        [Fact]
        public void UploadFile_InChunks_ThenDownloadFile_GivesTheSameBytes()
        {
            _db.ExecuteNonQuerySql("insert into scgl_xmxx (xmid, xmmc) values ('T7000001', '服务测试项目')", null);
            WebServiceDAL dal = SignIn(Login, Password);
            // Each byte is i*7 cut to a byte; for example, i=40 gives 280-256=24. Because 7 is
            // odd, the values repeat only every 256, and the 2000-byte cut is not a multiple of
            // 256, so a chunk at the wrong offset changes the compared bytes.
            byte[] content = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            string fileName = "svc_upload.pdf";

            // The flag is false on the first chunk, which creates the file, and true on the
            // second, which is appended.
            Assert.True(dal.UploadFile(fileName, Xmid, content.Take(2000).ToArray(), false).ResultCode);
            Assert.True(dal.UploadFile(fileName, Xmid, content.Skip(2000).ToArray(), true).ResultCode);
            Bigdesk8.SimpleResult<byte[]> downloaded = dal.DownloadFile(Xmid, fileName);

            Assert.True(downloaded.ResultCode, downloaded.ResultMessage);
            Assert.Equal(content, downloaded.ResultObject);
        }

        private void AddUser(int userID, string login, string password, int userState)
        {
            // The values go in as parameters. The password is stored as its SHA-256 hash, and
            // UserName and UserType are fixed to what the ReadUser tests expect.
            SqlParameterCollection pc = _db.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            pc.Add("@LoginName", login);
            pc.Add("@LoginPassword", SecurityUtility.SHA256(password));
            pc.Add("@UserState", userState);
            _db.ExecuteNonQuerySql("insert into g_User (UserID, LoginName, LoginPassword, UserName, UserType, UserState) values (@UserID, @LoginName, @LoginPassword, '服务测试专家', '专家', @UserState)", pc);
        }

        private void AddDrawing()
        {
            // The project, building and round-1 drawing are linked by xmid T7000001 and dtgcID
            // 970101, which the read test relies on.
            _db.ExecuteNonQuerySql("insert into scgl_xmxx (xmid, xmmc) values ('T7000001', '服务测试项目')", null);
            _db.ExecuteNonQuerySql("insert into scgl_xmdtgc (dtgcID, xmid, dtgcmc) values (970101, 'T7000001', '1#楼')", null);
            _db.ExecuteNonQuerySql("insert into scgl_Tzxx (TzxxID, sclc, dtgcID, TzFileName, TzNewFileName, Datastate) values (970201, 1, 970101, 'A-01.pdf', 'A-01_970201.pdf', 10)", null);
        }

        private static void AssertOk(Bigdesk8.SimpleResult<DataTable> result, out DataTable table)
        {
            // The service's message becomes the assert message, so a refused call shows its
            // reason. The table is taken only after success.
            Assert.True(result.ResultCode, result.ResultMessage);
            table = result.ResultObject;
        }
    }
}
