/*
 * Exposes user, role, user-role binding and role-right operations on top of one data-access object
 * that the constructor creates and that every method shares. Most methods forward their arguments
 * unchanged and return the data layer's result. The paged queries wrap the returned table in a
 * FunctionResult and fix the sort column. The two int-keyed deletes remove the user-role links
 * first and then the parent row inside one TransactionScope. The string-keyed DeleteUserRole turns
 * any exception into a failed FunctionResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using Bigdesk8.Business.UserRightManager;
using System.Transactions;
using System.Data;

namespace SGTSC.BLL
{
    /// <summary>
    /// 用户权限管理业务
    /// </summary>
    public class UserRightManageBFP
    {
        /// <summary>
        /// The single data-access object behind every method of this instance; it is assigned only
        /// in the constructor.
        /// </summary>
        SGTSC.DAL.UserRightManageDAL userRightManageDal;

        /// <summary>
        /// 用户权限管理业务
        /// </summary>
        public UserRightManageBFP()
        {
            userRightManageDal = new SGTSC.DAL.UserRightManageDAL();
            // Each instance builds its own data-access object and its own DatabaseOperator, so
            // separate instances share no data-layer state.
            userRightManageDal.DB = new SGTSC.DAL.DatabaseOperator();
        }

        /// <summary>
        /// 分页查询用户列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="pageIndex">页码</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveUserList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            FunctionResult<DataTable> result = new FunctionResult<DataTable>();
            // The sort expression " UserID " is passed as a literal, surrounding spaces included,
            // and allRecordCount is filled by the data layer. Only Result is set, so the status
            // stays at FunctionResult's default.
            result.Result = userRightManageDal.RetrieveUserList(condition, pageSize, " UserID ",  pageIndex, out allRecordCount);
            return result;
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="userID">用户ID</param>
        public void DeleteUser(int userID)
        {
            // The user's role links are deleted before the user row. Because both run in one
            // scope, an exception in either call skips Complete, and disposal rolls back both, so
            // a user is never left half-deleted.
            using (TransactionScope scope = new TransactionScope())
            {
                userRightManageDal.DeleteUserRoleByUserID(userID);
                userRightManageDal.DeleteUser(userID);
                // Complete must stay the last statement in the scope; if it is removed or moved
                // before a call that throws, the work is rolled back when the scope is disposed.
                scope.Complete();
            }
        }

        /// <summary>
        /// 读取用户
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns></returns>
        public UserModel ReadUser(int userID)
        {
            // Pure pass-through; any handling of an unknown userID is left to the data layer.
            return userRightManageDal.ReadUser(userID);
        }

        /// <summary>
        /// 用户是否存在
        /// </summary>
        /// <param name="loginName">登录名</param>
        /// <returns>存在：true / 不存在：false</returns>
        public bool UserExists(string loginName)
        {
            // Checks by login name rather than ID; CreateUser below does not call this, so callers
            // must check for duplicates themselves.
            return userRightManageDal.UserExists(loginName);
        }

        /// <summary>
        /// 创建用户
        /// </summary>
        /// <param name="model">用户信息模型</param>
        /// <returns></returns>
        public UserModel CreateUser(UserModel model)
        {
            // Returns the model the data layer gives back rather than the argument.
            return userRightManageDal.CreateUser(model);
        }

        /// <summary>
        /// 更新用户
        /// </summary>
        /// <param name="model">用户信息模型</param>
        /// <returns></returns>
        public void UpdateUser(UserModel model)
        {
            userRightManageDal.UpdateUser(model);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="dt">密码数据</param>
        public void UpdatePassword(string userId, DataTable dt)
        {
            // The password table is handed over unchanged; this layer does not validate or
            // transform it.
            userRightManageDal.UpdatePassword(userId, dt);
        }
        /// <summary>
        /// 修改下载密码
        /// </summary>
        /// <param name="userId">用户ID</param>
        public void UpdateDownLoadPassword(string userId)
        {
            userRightManageDal.UpdateDownLoadPassword(userId);
        }

        /// <summary>
        /// Returns every user with no condition or paging, unlike RetrieveUserList.
        /// </summary>
        public DataTable UserList()
        {
            return userRightManageDal.UserList();
        }

        /// <summary>
        /// Keyed by a login ID string and returns a DataTable rather than a UserModel like
        /// ReadUser.
        /// </summary>
        public DataTable ReadUserXx(string loginId)
        {
            return userRightManageDal.ReadUserXx(loginId);
        }
        #region 角色管理

        /// <summary>
        /// 分页查询角色列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="pageIndex">页码</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveRoleList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            FunctionResult<DataTable> result = new FunctionResult<DataTable>();
            // The same paging pattern as RetrieveUserList, sorted by the literal " RoleID ".
            result.Result = userRightManageDal.RetrieveRoleList(condition, pageSize, " RoleID ", pageIndex, out allRecordCount);
            return result;
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="roleID">角色ID</param>
        public void DeleteRole(int roleID)
        {
            // Mirrors DeleteUser: the role's user links go first, then the role, and both roll
            // back together if either fails.
            using (TransactionScope scope = new TransactionScope())
            {
                userRightManageDal.DeleteUserRoleByRoleID(roleID);
                userRightManageDal.DeleteRole(roleID);
                scope.Complete();
            }
        }

        /// <summary>
        /// 根据角色ID读用户角色
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <returns></returns>
        public DataTable GetUserRoleByRoleID(string roleID)
        {
            // Takes the role ID as a string, while most other role methods here take an int.
            return userRightManageDal.GetUserRoleByRoleID(roleID);
        }

        /// <summary>
        /// 角色是否存在通过角色ID
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <returns>存在：true 不存在：false</returns>
        public bool RoleExistsByID(int roleID)
        {
            // Pure pass-through; CreateRole and UpdateRole do not call this check themselves.
            return userRightManageDal.RoleExistsByID(roleID);
        }

        /// <summary>
        /// 角色是否存在通过角色名称
        /// </summary>
        /// <param name="roleName">角色名称</param>
        /// <returns>存在：true 不存在：false</returns>
        public bool RoleExistsByName(string roleName)
        {
            // Name-based check; CreateRole below does not call it, so callers must check for
            // duplicate names themselves.
            return userRightManageDal.RoleExistsByName(roleName);
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="model">角色模型</param>
        /// <returns>已创建的角色模型</returns>
        public RoleModel CreateRole(RoleModel model)
        {
            // Returns the model produced by the data layer.
            return userRightManageDal.CreateRole(model);
        }

        /// <summary>
        /// 更新角色
        /// </summary>
        /// <param name="model">角色模型</param>
        /// <returns></returns>
        public void UpdateRole(RoleModel model)
        {
            // No existence check is made here before updating.
            userRightManageDal.UpdateRole(model);
        }

        /// <summary>
        /// 读取角色
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <returns>角色模型</returns>
        public RoleModel ReadRole(int roleID)
        {
            // Returns whatever the data layer yields for the ID.
            return userRightManageDal.ReadRole(roleID);
        }

        /// <summary>
        /// 角色列表
        /// </summary>
        /// <returns></returns>
        public DataTable RoleList()
        {
            // Unpaged and unfiltered, in contrast to RetrieveRoleList.
            return userRightManageDal.RoleList();
        }

        #endregion

        #region 角色维护

        /// <summary>
        /// 保存用户角色绑定
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="roleID">角色ID</param>
        public void SaveUserRole(int userID, int roleID)
        {
            // A single call without a transaction or duplicate check, unlike the delete methods
            // above.
            userRightManageDal.SaveUserRole(userID, roleID);
        }

        /// <summary>
        /// 删除用户角色
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="roleID">角色ID</param>
        public void DeleteUserRole(int userID, int roleID)
        {
            // Removes one specific user-role pair. The string overload further down removes a
            // user's roles by user ID alone.
            userRightManageDal.DeleteUserRole(userID, roleID);
        }

        /// <summary>
        /// 分页查询角色列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="pageIndex">页码</param>
        /// <returns></returns>
        public FunctionResult<DataTable> SelectRoleList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, int userID)
        {
            FunctionResult<DataTable> result = new FunctionResult<DataTable>();
            // The extra userID is passed as the last argument after the out count, and the results
            // are sorted by the literal " RoleID ".
            result.Result = userRightManageDal.SelectRoleList(condition, pageSize, " RoleID ", pageIndex, out allRecordCount,userID);
            return result;
        }
        #endregion

        /// <summary>
        /// 根据用户ID读角色
        /// </summary>
        /// <param name="userId">UserId</param>
        /// <returns></returns>
        public DataTable ReadUserRoleByUserId(string userId)
        {
            // Takes the user ID as a string, matching the string-keyed DeleteUserRole below.
            return userRightManageDal.ReadUserRoleByUserId(userId);
        }

        /// <summary>
        /// 删除用户的角色
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <returns></returns>
        public FunctionResult DeleteUserRole(string userId)
        {
            // Unlike the other methods, this one catches exceptions. For example, a data-layer
            // error whose message is "timeout" yields a Failed result with message "删除失败：timeout",
            // while success returns a default FunctionResult.
            try
            {
                userRightManageDal.DeleteUserRole(userId);
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
            return new FunctionResult();
        }

        #region 角色权限维护

        /// <summary>
        /// 分页查询权限列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="pageIndex">页码</param>
        /// <returns></returns>
        public FunctionResult<DataTable> SelectRightList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, int roleID)
        {
            FunctionResult<DataTable> result = new FunctionResult<DataTable>();
            // The sort expression " SystemID,ModuleID " orders by two columns, so rows are grouped
            // by system and then by module within each system.
            result.Result = userRightManageDal.SelectRightList(condition, pageSize, " SystemID,ModuleID ", pageIndex, out allRecordCount, roleID);
            return result;
        }

        /// <summary>
        /// 保存角色权限
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <param name="systemID">系统ID</param>
        /// <param name="moduleID">模块ID</param>
        public void SaveRoleRight(int roleID, int systemID, int moduleID)
        {
            // The three-argument overload stores a right at the role, system and module level. The
            // five-argument overload below also takes an operate ID and a data type ID.
            userRightManageDal.SaveRoleRight(roleID, systemID, moduleID);
        }

        /// <summary>
        /// 保存角色权限
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <param name="systemID">系统ID</param>
        /// <param name="moduleID">模块ID</param>
        /// <param name="operateID">操作ID</param>
        /// <param name="dataTypeID">数据类型ID</param>
        public void SaveRoleRight(int roleID, int systemID, int moduleID, int operateID, int dataTypeID)
        {
            // Forwards all five IDs in the same order to the matching data-layer overload.
            userRightManageDal.SaveRoleRight(roleID, systemID, moduleID, operateID, dataTypeID);
        }

        /// <summary>
        /// 删除角色权限
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <param name="systemID">系统ID</param>
        /// <param name="moduleID">模块ID</param>
        public void DeleteRoleRight(int roleID, int systemID, int moduleID)
        {
            // Three-key counterpart of SaveRoleRight; which rows match is left to the data layer.
            userRightManageDal.DeleteRoleRight(roleID, systemID, moduleID);
        }

        /// <summary>
        /// 删除角色权限
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <param name="systemID">系统ID</param>
        /// <param name="moduleID">模块ID</param>
        /// <param name="operateID">操作ID</param>
        /// <param name="dataTypeID">数据类型ID</param>
        public void DeleteRoleRight(int roleID, int systemID, int moduleID, int operateID, int dataTypeID)
        {
            // Five-key counterpart of the five-argument SaveRoleRight, forwarding the IDs in the
            // same order.
            userRightManageDal.DeleteRoleRight(roleID, systemID, moduleID, operateID, dataTypeID);
        }
        #endregion

        /// <summary>
        /// Wraps the data layer's boolean in a FunctionResult with only Result set. The user ID is
        /// a string and the module code an int, and no exception handling is done here.
        /// </summary>
        public FunctionResult<bool> IsExistUserRight(string userId, int moduleCode)
        {
            FunctionResult<bool> result = new FunctionResult<bool>();
            result.Result = userRightManageDal.IsExistUserRight(userId, moduleCode);
            return result;
        }
    }
}
