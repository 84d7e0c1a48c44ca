/*
 * Tests Program.Login end to end against the running service and database, using g_User rows with
 * IDs 975001 and 975002. Each test's constructor first removes both rows, then inserts user 975001
 * with the SHA256 of Password. Dispose removes the rows again afterwards. The static constructor
 * runs ServiceTests' class constructor before any test here.
 */
using System;
using System.Runtime.CompilerServices;
using Bigdesk8.Data;
using Bigdesk8.Security;
using Minetro.Sczj;
using SGTSC.DAL;
using Xunit;

namespace SGTSC.Tests
{
    /// <summary>
    /// The client's login at start (Minetro.Sczj.Program.Login) against the running SgtscWebService, on users of its own (975xxx).
    /// </summary>
    [Collection("Client service")]
    public class StartTests : IDisposable
    {
        private const string Login = "start_test_zj";
        private const string Password = "St#2024pwd";
        private readonly DBOperator _db = new DatabaseOperator();

        static StartTests()
        {
            // the Mono configuration workaround of ServiceTests' static constructor
            RuntimeHelpers.RunClassConstructor(typeof(ServiceTests).TypeHandle);
        }

        public StartTests()
        {
            // Clears rows left by an earlier, interrupted run before inserting.
            Dispose();
            AddUser(975001, Login, "专家");
        }

        public void Dispose()
        {
            _db.ExecuteNonQuerySql("delete from g_User where UserID in (975001, 975002)", null);
        }

        [Fact]
        public void Login_WithTheRightPassword_FillsGlobalFromTheUser()
        {
            // A null return means the login succeeded; on refusal Login returns the message text,
            // which the other two tests compare.
            Assert.Null(Program.Login(Login, Password));

            Assert.Equal("975001", Global.gstrUserID);
            Assert.Equal("启动测试专家", Global.gstrUserName);
            Assert.Equal("专家", Global.gstrUserType);
            // Sfxgmm 0: frmMain asks for a new password first
            Assert.Equal("0", Global.gstrSfxgmm);
            // Global keeps the SHA256 hash, the same form AddUser writes to LoginPassword.
            Assert.Equal(SecurityUtility.SHA256(Password), Global.gstrPwdSecurity);
        }

        [Fact]
        public void Login_WithAWrongPassword_IsRefused()
        {
            Assert.Equal("用户密码不正确！", Program.Login(Login, "St#2024wrong"));
        }

        // The service signs in any approved account, but ReadUser keeps only types from 住建专家 (20) up.
        [Fact]
        public void Login_ByAnAccountBelowTheExpertType_IsRefused()
        {
            // The user type is stored as the enum's numeric value in text, while user 975001 gets
            // the literal "专家".
            AddUser(975002, "start_test_jg", ((int)Minetro.Sczj.UserType.住建机构用户).ToString());

            Assert.Equal("用户名或密码错误！", Program.Login("start_test_jg", Password));
        }

        private void AddUser(int userID, string login, string userType)
        {
            SqlParameterCollection pc = _db.CreateSqlParameterCollection();
            pc.Add("@UserID", userID);
            pc.Add("@LoginName", login);
            // Every added user shares the same Password, so in the third test only the user type
            // makes the login fail.
            pc.Add("@LoginPassword", SecurityUtility.SHA256(Password));
            pc.Add("@UserType", userType);
            // Sfxgmm is inserted as 0, which the first test reads back as "0" through
            // Global.gstrSfxgmm.
            _db.ExecuteNonQuerySql("insert into g_User (UserID, LoginName, LoginPassword, UserName, UserType, UserState, Sfxgmm) values (@UserID, @LoginName, @LoginPassword, '启动测试专家', @UserType, 1, 0)", pc);
        }
    }
}
