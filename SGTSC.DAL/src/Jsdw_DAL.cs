/*
 * Reads and writes jsdw_qyjbqkb enterprise records with their g_User accounts, g_UserRole links
 * and g_BusinessFile attachments, all through the DBOperator assigned to DB. The paged list lets
 * DataUtility.GetSearchClause extend the SQL before DB returns the rows and total count. Edits
 * travel as DataTables: a caller fetches an empty-schema or read table, changes rows, then passes
 * it to a submit method. Each delete runs one statement, so removing an enterprise with its
 * account, links and files takes several calls in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8.Data;
using System.Data;

namespace SGTSC.DAL
{
    public class Jsdw_DAL
    {
        /// <summary>
        /// Set this before calling any method: every method dereferences DB, so a null operator
        /// fails with NullReferenceException.
        /// </summary>
        private DBOperator _db = null;
        public DBOperator DB
        {
            get { return _db; }
            set { _db = value; }
        }

        public DataTable RetrieveJsdwList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            string sqlStr = string.Empty;

            allRecordCount = 0;

            // Wrapping the join as derived table t lets appended filters and the order-by refer to
            // computed columns such as sjzt by name. The LEFT JOIN keeps enterprises with no
            // matching 建设单位 user, and for them sjzt_code and sjzt are NULL. A UserState other than
            // 0 or 1 also gives a NULL sjzt. WHERE 1=1 gives GetSearchClause a complete clause to
            // extend through the ref string.
            sqlStr = @"
SELECT * FROM
(   
select b.UserState as sjzt_code,case b.UserState when 0 then '未审核' when 1 then '审核通过' end as sjzt,a.LoginId,a.qyId, a.qymc,a.tyshxydm ,a.zzjgdm, a.frdb, a.frdbdh, a.lxr, a.lxdh, a.cz ,a.zcsj,a.lxryx,a.VerifyDate
from jsdw_qyjbqkb as a
left join g_User as b on a.LoginId = b.UserID and b.UserType='建设单位'
) as t WHERE 1=1 ";
            //组装检索条件
            DataUtility.GetSearchClause(list, para, ref sqlStr);

            return DB.ExeSqlForDataTable(sqlStr, para, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }
        #region 删除建设单位信息
        public void DeleteJsdwxx(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyID", qyid);

            string sqlStr = " Delete from jsdw_qyjbqkb where qyID = @qyID ";
            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 删除用户关联表
        /// <summary>
        /// 删除用户关联表
        /// </summary>
        /// <param name="userID"></param>
        public void DeleteUserRole(int userID)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@UserID", userID);

            // Same statement as DeleteUserRoleByUserID: either one clears all role links of the
            // user.
            string sqlStr = " Delete from g_UserRole where UserID=@UserID ";
            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 删除附件
        public void DeleteFJUrl(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyID", qyid);

            string sqlStr = " Delete from g_BusinessFile where BusinessID = @qyID ";
            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 获取附件列表
        public DataTable GetFJUrl(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyid", qyid);
            string sqlStr = "select * from g_BusinessFile where BusinessID=@qyid";
            // Returns every g_BusinessFile row whose BusinessID equals qyid, so attachments are
            // keyed by the enterprise id.
            return DB.ExeSqlForDataTable(sqlStr, para, "t");
        }
        #endregion

        #region 根据用户ID删除用户关联信息
        public void DeleteUserRoleByUserID(int userID)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@UserID", userID);
            string sqlStr = "delete from g_UserRole where UserID=@UserID";

            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 根据用户ID删除用户信息
        public void DeleteUser(int userID)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@UserID", userID);
            string sqlStr = "delete from g_user where UserID=@UserID";

            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 获取建设单位实体
        /// <summary>
        /// 获取当前企业建设单位实体
        /// </summary>
        /// <param name="qyid"></param>
        /// <returns></returns>
        public DataTable ReadJsdwxx(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@qyID", qyid);//参数

            string sqlStr = "select * from jsdw_qyjbqkb where qyId=@qyid and 1=1 ";//脚本

            return DB.ExeSqlForDataTable(sqlStr, para, "dt");

        }
        #endregion

        #region 获取用户实体
        /// <summary>
        /// 获取用户实体
        /// </summary>
        /// <param name="loginid"></param>
        /// <returns></returns>
        public DataTable ReadUser(string loginid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@LoginID", loginid);//参数
            // The value is compared with UserID, not a login name, so callers pass the user's id
            // whatever the parameter is called.
            string sqlStr = " SELECT * FROM  g_User as a WHERE a.UserID=@LoginID and 1=1 ";//脚本
            return DB.ExeSqlForDataTable(sqlStr, para, "dt");

        }
        #endregion

        #region <更新建设单位信息数据集>
        public void submitChangeJsdwxx(DataTable dtJsdwxx)
        {
            // WHERE 1=2 matches no rows. It only names jsdw_qyjbqkb and its columns for DB.Update,
            // and the changed rows come from dtJsdwxx.
            string sqlStr = "select * from jsdw_qyjbqkb where 1=2 ";
            DB.Update(sqlStr, null, dtJsdwxx);
        }
        #endregion

        #region <更新用户信息数据集>
        public void submitChangeUser(DataTable dtuser)
        {
            string sqlStr = "select * from g_User where 1=2 ";
            DB.Update(sqlStr, null, dtuser);
        }
        #endregion

        #region 获取所有建设单位表结构
        public DataTable GetSchemaJsdwxx()
        {
            // Returns zero rows but the full column set, giving a blank table to add a new record
            // to before submitChangeJsdwxx.
            string sqlStr = "select * from jsdw_qyjbqkb where 1=2";
            return DB.ExeSqlForDataTable(sqlStr, null, "dt");
        }
        #endregion

        #region 取得最大qyid
        public int GetJsdwid()
        {
            string sqlstr = "select max(qyId) from jsdw_qyjbqkb";
            object maxObj = DB.ExeSqlForObject(sqlstr, null);
            // An empty table yields NULL from max, which is read as 0, so the first id is 1. With
            // a current max of 41 the result is 42.
            int maxid = (maxObj == null || maxObj == DBNull.Value ? 0 : Convert.ToInt32(maxObj)) + 1;
            return maxid;
        }
        #endregion

        #region 修改附件统一信用代码
        public void UpdateTyshxydm(string qyid, string tyshxydm)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@tyshxydm", tyshxydm);
            para.Add("@qyid", qyid);
            // Sets FromQytyshxydm to the given value on every attachment row whose BusinessID is
            // qyid.
            string sqlStr = "update g_BusinessFile set FromQytyshxydm=@tyshxydm where BusinessID=@qyid";
            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion
    }
}
