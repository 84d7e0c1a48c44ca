/*
 * Reads and writes users, roles, user-role links and role-right grants in the g_user, g_Role,
 * g_UserRole and g_RoleRight tables through the DBOperator held in DB. Reads bind values as SQL
 * parameters and either return a DataTable, a populated model, or a count turned into a bool.
 * Inserts and updates load a DataTable shaped by a select, edit or add rows in memory, and hand
 * the table back to DB.Update with that same select. The three paged list methods build a base
 * query ending in an always-true condition, let DataUtility.GetSearchClause extend it from the
 * caller's conditions, then pass paging and ordering to ExeSqlForDataTable. The permission check
 * joins a user's roles to role rights and modules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using System.Data;
using Bigdesk8.Business.UserRightManager;

namespace SGTSC.DAL
{
    /// <summary>
    /// Holds no state of its own beyond the DB connection wrapper, so one instance can serve a
    /// sequence of calls once DB is assigned.
    /// </summary>
    public class UserRightManageDAL
    {
        /// <summary>
        /// 默认的数据操作DB
        /// </summary>
        public DBOperator DB
        {
            // Every method dereferences DB, so it must be assigned before any call.
            get;
            set;
        }
        /// <summary>
        /// 获取用户列表
        /// </summary>
        public DataTable RetrieveUserList(List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // The scalar function call adds a UserRole column per user alongside all g_user
            // columns; the trailing 1=1 lets whatever GetSearchClause appends follow without a
            // WHERE of its own.
            string sql = "select dbo.func_GatherRow_UserRole(a.UserID) as UserRole,*  from g_user as a where 1=1 ";
            DataUtility.GetSearchClause(condition, parameters, ref sql);

            // allRecordCount comes back from the paged query as the total matching rows, while dt
            // holds only the page selected by pageSize and pageIndex under orderby.
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        #region 删除操作

        /// <summary>
        /// 根据ID删除用户角色表
        /// </summary>
        public void DeleteUserRoleByUserID(int userID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", userID);
            // Removes every role link of the user; pair it with DeleteUser, which leaves
            // g_UserRole untouched.
            string sql = "delete from g_UserRole where UserID=@UserID";
            DB.ExecuteNonQuerySql(sql, parameters);
        }

        /// <summary>
        /// 根据ID删除用户信息主表
        /// </summary>
        public void DeleteUser(int userID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", userID);
            // Deletes only the g_user row; role links must be removed separately through
            // DeleteUserRoleByUserID or DeleteUserRole(string).
            string sql = "delete from g_user where UserID=@UserID";
            DB.ExecuteNonQuerySql(sql, parameters);
        }

        #endregion


        /// <summary>
        /// 读取用户信息
        /// </summary>
        public UserModel ReadUser(int userID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", userID);
            string sql = "select * from g_user where UserID=@UserID";
            DataTable tb = DB.ExeSqlForDataTable(sql, parameters, "t");

            // Returns null both when no user matches and when more than one row shares the ID, so
            // callers cannot tell the two apart.
            if (tb.Rows.Count != 1)
                return null;

            UserModel user = new UserModel();
            user.UserID = Utilities.ToInt32(tb.Rows[0]["UserID"]);
            // A NULL column arrives as DBNull, whose ToString yields an empty string, so missing
            // text fields become "" rather than null.
            user.UserName = tb.Rows[0]["UserName"].ToString();
            user.LoginName = tb.Rows[0]["LoginName"].ToString();
            user.UserMobile = tb.Rows[0]["UserMobile"].ToString();
            user.UserType = tb.Rows[0]["UserType"].ToString();
            user.OrgName = tb.Rows[0]["OrgName"].ToString();
            user.LoginPassword = tb.Rows[0]["LoginPassword"].ToString();
            return user;
        }

        /// <summary>
        /// 登录名是否存在
        /// </summary>
        public bool UserExists(string loginName)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@LoginName", loginName);
            string sql = "select count(1) from g_user where LoginName=@LoginName";
            // Any count above zero means the login name is taken; the comparison is an exact match
            // under the database's collation.
            return Utilities.ToInt32(DB.ExeSqlForObject(sql, parameters)) > 0;
        }

        /// <summary>
        /// 创建用户
        /// </summary>
        public UserModel CreateUser(UserModel model)
        {
            // The false condition 1=2 returns no rows but gives an empty table carrying g_user's
            // column schema, which NewRow needs.
            string sql = "select * from g_user where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "t");

            DataRow dr = dt.NewRow();
            // The row is attached before its fields are filled; DataRow edits still land in the
            // table, so the order makes no difference to what is saved.
            dt.Rows.Add(dr);

            //ID号
            int maxCode = Utilities.ToInt32(DB.ExeSqlForObject("select max(UserID) from g_user", null), 0);
            // IDs start at 10001 and then follow the current maximum: with an empty table the max
            // converts to 0 and the user gets 10001, with max 10005 the user gets 10006. The ID is
            // written back into model so the caller sees it.
            if (maxCode < 10001)
                model.UserID = 10001;
            else
                model.UserID = Utilities.ToInt32(maxCode) + 1;

            dr["UserID"] = model.UserID;
            dr["UserName"] = model.UserName;
            dr["LoginName"] = model.LoginName;
            dr["OrgName"] = model.OrgName;
            dr["UserMobile"] = model.UserMobile;
            dr["LoginPassword"] = model.LoginPassword;
            dr["UserType"] = model.UserType;
            // The select with 1=2 is passed along as the shape of the table DB.Update writes the
            // added row into.
            DB.Update(sql, null, dt);
            return model;
        }

        /// <summary>
        /// 更新用户
        /// </summary>
        public void UpdateUser(UserModel model)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", model.UserID);
            string sql = "select * from g_user where UserID=@UserID";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            // Does nothing when the user is missing or the ID is duplicated; no error reaches the
            // caller.
            if (dt.Rows.Count != 1)
                return;

            DataRow dr = dt.Rows[0];
            dr["UserName"] = model.UserName;
            dr["LoginName"] = model.LoginName;
            dr["LoginPassword"] = model.LoginPassword;
            dr["UserMobile"] = model.UserMobile;
            dr["UserType"] = model.UserType;
            dr["OrgName"] = model.OrgName;
            // Every update through this method sets Sfxgmm to "1", whatever its previous value.
            dr["Sfxgmm"] = "1";
            DB.Update(sql, parameters, dt);
        }

        /// <summary>
        /// 更新密码
        /// </summary>
        public void UpdatePassword(string userId, DataTable dt)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", userId);
            string sql = "select * from g_user where UserID=@UserID";
            // Writes no columns itself: the caller must pass a table already loaded from g_user
            // and edited, and this select only scopes the update to that UserID.
            DB.Update(sql, parameters, dt);
        }

        /// <summary>
        /// 更新下载密码
        /// </summary>
        public void UpdateDownLoadPassword(string userId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", userId);
            string sql = "select * from g_user where UserID=@UserID";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            // Assumes the user exists; with no matching row, Rows[0] throws. The column is reset
            // to a fixed literal value.
            dt.Rows[0]["DownloadPassword"] = "123456";
            DB.Update(sql, parameters, dt);
        }

        /// <summary>
        /// 根据用户ID 获取用户信息
        /// </summary>
        public DataTable ReadUserXx(string loginId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Despite the parameter name, the value is matched against UserID, not LoginName.
            parameters.Add("@UserID", loginId);
            string sql = " SELECT * FROM g_User as a WHERE a.UserID =@UserID and 1=1 ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 查询所有用户
        /// </summary>
        /// <returns></returns>
        public DataTable UserList()
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Returns at most 200 ID/name pairs; with no ORDER BY, which 200 come back is up to
            // the database.
            string sql = "select  top 200  UserID,UserName  from g_user where 1=1 ";
            return DB.ExeSqlForDataTable(sql, null, "t");
        }

        /// <summary>
        /// 获取角色列表
        /// </summary>
        public DataTable RetrieveRoleList(List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string sql = "select *  from g_Role where 1=1 ";
            // Same paging pattern as RetrieveUserList: conditions are appended after 1=1, then
            // paging and ordering are applied by ExeSqlForDataTable.
            DataUtility.GetSearchClause(condition, parameters, ref sql);

            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        public void DeleteRole(int roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);

            // Removes only the g_Role row; call DeleteUserRoleByRoleID as well to drop links that
            // point at it.
            string sql = "delete from g_Role where RoleID=@RoleID";
            DB.ExecuteNonQuerySql(sql, parameters);
        }

        /// <summary>
        /// 根据ID删除用户角色表
        /// </summary>
        public void DeleteUserRoleByRoleID(int roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            string sql = "delete from g_UserRole where RoleID=@RoleID";
            DB.ExecuteNonQuerySql(sql, parameters);
        }

        /// <summary>
        /// 根据角色ID获取用户角色
        /// </summary>
        public DataTable GetUserRoleByRoleID(string roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            string sql = "select * from g_UserRole where RoleID=@RoleID";
           // Returns all g_UserRole rows for the role, one per linked user; an empty table means
           // no user holds it.
           return DB.ExeSqlForDataTable(sql, parameters, "t");
        }

        /// <summary>
        /// 角色是否存在ById
        /// </summary>
        public bool RoleExistsByID(int roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            string sql = "select count(1) from g_Role where RoleID=@RoleID";
            // Counts by primary key, so the result is true for exactly one existing role.
            return Utilities.ToInt32(DB.ExeSqlForObject(sql, parameters)) > 0;
        }

        /// <summary>
        /// 角色是否存在ByName
        /// </summary>
        public bool RoleExistsByName(string roleName)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleName", roleName);
            string sql = "select count(1) from g_Role where RoleName=@RoleName";
            // Used to reject a duplicate name before CreateRole; matching is exact under the
            // database collation.
            return Utilities.ToInt32(DB.ExeSqlForObject(sql, parameters)) > 0;
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        public RoleModel CreateRole(RoleModel model)
        {
            string sql = "select * from g_Role where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "t");

            DataRow dr = dt.NewRow();

            //ID号
            int maxCode = Utilities.ToInt32(DB.ExeSqlForObject("select max(RoleID) from g_Role", null), 0);
            if (maxCode < 10001)
                model.RoleID = 10001;
            else
                model.RoleID = Utilities.ToInt32(maxCode) + 1;

            //排序字段
            int maxSort = Utilities.ToInt32(DB.ExeSqlForObject("select max(Sort) from g_Role", null), 0);
            // New roles go to the end of the sort order: an empty table gives Sort 1, a current
            // max of 7 gives 8.
            if (maxSort < 1)
                model.Sort = 1;
            else
                model.Sort = Utilities.ToInt32(maxSort) + 1;

            dr["RoleID"] = model.RoleID;
            dr["RoleName"] = model.RoleName;
            dr["RoleDesc"] = model.RoleDesc;
            dr["Sort"] = model.Sort;
            // Unlike CreateUser, the row is attached after filling; the saved result is the same.
            dt.Rows.Add(dr);
            DB.Update(sql, null, dt);

            return model;
        }

        /// <summary>
        /// 读取角色信息
        /// </summary>
        public RoleModel ReadRole(int roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            string sql = "select * from g_Role where RoleID=@RoleID";
            DataTable tb = DB.ExeSqlForDataTable(sql, parameters, "t");

            // Returns null for a missing ID as well as for a duplicated one.
            if (tb.Rows.Count != 1)
                return null;

            RoleModel role = new RoleModel();

            role.RoleID = Utilities.ToInt32(tb.Rows[0]["RoleID"]);
            role.RoleName = tb.Rows[0]["RoleName"].ToString();
            role.RoleDesc = tb.Rows[0]["RoleDesc"].ToString();
            role.Sort = Utilities.ToInt32(tb.Rows[0]["Sort"]);
            return role;
        }

        /// <summary>
        /// 更新角色
        /// </summary>
        public void UpdateRole(RoleModel model)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", model.RoleID);
            string sql = "select * from g_Role where RoleID=@RoleID";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            // Silently skips a role that does not exist, so no row is ever inserted here.
            if (dt.Rows.Count != 1)
                return;

            DataRow dr = dt.Rows[0];
            dr["RoleName"] = model.RoleName;
            dr["RoleDesc"] = model.RoleDesc;
            // Sort is taken from the model as-is; no renumbering of other roles happens.
            dr["Sort"] = model.Sort;
            DB.Update(sql, parameters, dt);
        }

        /// <summary>
        /// 查询角色列表
        /// </summary>
        /// <returns></returns>
        public DataTable RoleList()
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            string sql = "select RoleID,RoleName from g_Role where 1=1 ";
            return DB.ExeSqlForDataTable(sql, null, "t");
        }

              /// <summary>
        /// 保存用户角色
        /// </summary>
        public void SaveUserRole(int userID, int roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", userID);
            parameters.Add("@RoleID", roleID);
            string sql = "select * from g_UserRole where UserID=@UserID and RoleID=@RoleID";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            // Inserts the link only when the pair is not already present, so repeated calls for
            // the same user and role leave a single row.
            if (dt.Rows.Count <= 0)
            {
                dt.Rows.Add(dt.NewRow());
                dt.Rows[0]["UserID"] = userID;
                dt.Rows[0]["RoleID"] = roleID;
                DB.Update(sql, parameters, dt);
            }
        }

        /// <summary>
        /// 删除用户角色
        /// </summary>
        public void DeleteUserRole(int userID, int roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", userID);
            parameters.Add("@RoleID", roleID);
            string sql = "delete from g_UserRole where UserID=@UserID and RoleID=@RoleID";
            // Removes just one user-role pair; DeleteUserRole(string) removes all of a user's
            // links.
            DB.ExecuteNonQuerySql(sql, parameters);
        }

        /// <summary>
        /// 查询角色列表
        /// </summary>
        /// <returns></returns>
        public DataTable SelectRoleList(List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount, int userID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@userID",userID);
            allRecordCount = 0;

            // Every role appears once per matching link; the left join keeps roles the user does
            // not hold, where b.UserID is NULL and HaveRelation becomes 0. Example: roles 10001
            // and 10002 with the user linked only to 10002 give HaveRelation 0 and 1 respectively.
            string sql = @"select (case when isnull(b.UserID,-1)=-1 then cast(0 as bit) else cast(1 as bit) end) as HaveRelation,a.RoleID,a.RoleName
                            from g_Role as a
                            left join 
                            (  
                                select UserID,RoleID 
                                from g_UserRole 
                                where UserID=@userID
                             )
                            as b on a.RoleID=b.RoleID
                            where 1=1";

            // Conditions are appended after the final 1=1 and can therefore refer to a.RoleID,
            // a.RoleName and the b columns.
            DataUtility.GetSearchClause(condition, parameters, ref sql);

            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 根据用户ID获取用户角色
        /// </summary>

        public DataTable ReadUserRoleByUserId(string userId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@userId", userId);
            // Returns one row per role the user holds; an empty table means no roles.
            string sql = @"                   
select UserID,RoleID 
from g_UserRole 
where UserID=@userId ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 根据用户ID删除用户角色
        /// </summary>
        public void DeleteUserRole(string userId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@userId", userId);
            // Clears all of the user's role links in one statement, typically before re-saving a
            // new set with SaveUserRole.
            string sql = " delete from g_UserRole where UserID = @userId ";
            DB.ExecuteNonQuerySql(sql, parameters);
        }

        /// <summary>
        /// 查询系统功能列表
        /// </summary>
        /// <returns></returns>
        public DataTable SelectRightList(List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount, int roleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            allRecordCount = 0;

            // Lists every system with each of its modules, marking HaveRelation 1 where the role
            // has any g_RoleRight row for that system and module. DISTINCT collapses the several
            // rows the five-argument SaveRoleRight can store per system and module, so each module
            // row appears once. A system with no modules has a NULL ModuleID, never matches the
            // join, and always shows HaveRelation 0. The outer derived table t lets search
            // conditions and orderby use HaveRelation by name.
            string sql = @"select * from
                            (
                                select a2.RoleID,a1.*,(case when isnull(a2.RoleID,-1)=-1 then cast(0 as bit) else cast(1 as bit) end) as HaveRelation 
                                from 
                                (
                                    select a.SystemID,a.SystemName,b.ModuleID,b.ModuleName from g_System as a
                                    left join g_Module  as b on a.SystemID = b.SystemID
                                ) as a1
                                left join 
                                (   
                                    select distinct RoleID,SystemID,ModuleID
                                    from g_RoleRight where RoleID =@RoleID
                                ) as a2 on a1.SystemID=a2.SystemID and a1.ModuleID=a2.ModuleID 
                            ) as t 
                            where 1=1 ";

            DataUtility.GetSearchClause(condition, parameters, ref sql);

            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 保存角色权限
        /// </summary>
        public void SaveRoleRight(int roleID, int systemID, int moduleID)
        {
            // Grants a module to a role at the system/module level, leaving OperateID and
            // DataTypeID unset in the new row.
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            parameters.Add("@SystemID", systemID);
            parameters.Add("@ModuleID", moduleID);
            string sql = "select * from g_RoleRight where RoleID=@RoleID and SystemID=@SystemID and ModuleID=@ModuleID " ;
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            // Inserts only when no row exists for the triple; because the select ignores OperateID
            // and DataTypeID, an existing finer-grained grant for the same module also counts and
            // suppresses the insert.
            if (dt.Rows.Count <= 0)
            {
                dt.Rows.Add(dt.NewRow());
                dt.Rows[0]["RoleID"] = roleID;
                dt.Rows[0]["SystemID"] = systemID;
                dt.Rows[0]["ModuleID"] = moduleID;
                DB.Update(sql, parameters, dt);
            }
        }

        /// <summary>
        /// 保存角色权限
        /// </summary>
        public void SaveRoleRight(int roleID, int systemID, int moduleID, int operateID, int dataTypeID)
        {
            // Grants one operation and data type on a module; several such rows may exist for the
            // same role, system and module, differing in OperateID or DataTypeID.
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            parameters.Add("@SystemID", systemID);
            parameters.Add("@ModuleID", moduleID);
            parameters.Add("@OperateID", operateID);
            parameters.Add("@DataTypeID", dataTypeID);
            string sql = "select * from g_RoleRight where RoleID=@RoleID and SystemID=@SystemID and ModuleID=@ModuleID and OperateID=@OperateID and DataTypeID =@DataTypeID";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            // Matches on all five keys, so only an exact duplicate stops the insert.
            if (dt.Rows.Count <= 0)
            {
                dt.Rows.Add(dt.NewRow());
                dt.Rows[0]["RoleID"] = roleID;
                dt.Rows[0]["SystemID"] = systemID;
                dt.Rows[0]["ModuleID"] = moduleID;
                dt.Rows[0]["OperateID"] = operateID;
                dt.Rows[0]["DataTypeID"] = dataTypeID;
                DB.Update(sql, parameters, dt);
            }
        }


        /// <summary>
        /// 删除角色权限
        /// </summary>
        public void DeleteRoleRight(int roleID, int systemID, int moduleID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            parameters.Add("@SystemID", systemID);
            parameters.Add("@ModuleID", moduleID);
            // Removes every grant for the role, system and module, including rows saved with an
            // OperateID and DataTypeID by the five-argument overload.
            string sql = "delete from g_RoleRight where RoleID=@RoleID and SystemID=@SystemID and ModuleID=@ModuleID " ;
            DB.ExecuteNonQuerySql(sql, parameters);

        }

        /// <summary>
        /// 删除角色权限
        /// </summary>
        public void DeleteRoleRight(int roleID, int systemID, int moduleID, int operateID, int dataTypeID)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@RoleID", roleID);
            parameters.Add("@SystemID", systemID);
            parameters.Add("@ModuleID", moduleID);
            parameters.Add("@OperateID", operateID);
            parameters.Add("@DataTypeID", dataTypeID);

            // Removes only the row matching all five keys; other operations on the same module
            // stay granted.
            string sql = "delete from g_RoleRight where RoleID=@RoleID and SystemID=@SystemID and ModuleID=@ModuleID and OperateID=@OperateID and DataTypeID =@DataTypeID";
            DB.ExecuteNonQuerySql(sql, parameters);
            
        }

        #region 判断权限

         /// <summary>
        /// 判断是否有权限
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="moduleCode">模块代码</param>
        /// <returns>True：是  False:否</returns>
        public bool IsExistUserRight(string userId, int moduleCode)
        {
            bool flag = false;
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@userId", userId);
            parameters.Add("@moduleCode", moduleCode);
            // The WHERE filter on b.ModuleCode discards rows whose module did not match, so the
            // left join behaves like an inner join. The count covers every right row from any of
            // the user's roles for that module code: a user in two roles that each grant it yields
            // 2.
            string sql = @"
select COUNT(1)  from g_RoleRight as a
left join g_Module as b on a.ModuleID = b.ModuleID
where b.ModuleCode = @moduleCode and RoleID in (select RoleID from g_UserRole where UserID = @userId )  ";
            // The scalar comes back as a string and is converted to an integer before comparison.
            int count = Utilities.ToInt32(DB.ExeSqlForString(sql, parameters));

            // Any matching right grants permission; zero matches, including a user with no roles,
            // returns false.
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }

        #endregion
    }
}
