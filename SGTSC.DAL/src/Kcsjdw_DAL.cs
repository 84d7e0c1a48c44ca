/*
 * Serves kcsjgl_qyjbqkb enterprise records and their kcsjgl_qyzzqkb qualification rows. It also
 * covers g_User accounts, g_UserRole links, g_BusinessFile attachments and B_DesignEconUserInfo
 * personnel rows, all through the DBOperator set on DB. Lists are paged by DB.ExeSqlForDataTable,
 * and DataUtility.GetSearchClause appends caller filters wherever a list takes a filter list.
 * Writes follow one cycle: fetch an empty-schema or read table, edit its rows, and pass it to the
 * matching submit method. Each delete is a single statement, so a caller removing an enterprise
 * calls the qualification, attachment, role, user and enterprise deletes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8.Data;
using System.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
    public class Kcsjdw_DAL
    {
        /// <summary>
        /// Must be assigned before use, because each method calls through DB without a null check.
        /// </summary>
        private DBOperator _db = null;
        public DBOperator DB
        {
            get { return _db; }
            set { _db = value; }
        }

        #region 检索单位列表
        public DataTable RetrieveKcsjdwList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            allRecordCount = 0;

            // The derived table t lets filters and the order-by use computed columns such as sjzt
            // and qylxm. A qylb of 'KCDW' or 'SJDW' gets its own label, and any other value, NULL
            // included, falls to the combined label. The LEFT JOIN keeps enterprises without a
            // 设计单位 user, leaving sjzt_code and sjzt NULL.
            string sqlStr = @"   
SELECT * FROM
(   
SELECT  a.fddbr,a.fddbrdh,b.UserState as sjzt_code,case b.UserState when 0 then '未审核' when 1 then '审核通过' end as sjzt,a.LoginID,a.qyID, a.qymc, a.zzjgdm, a.jsfzr, a.dwdz,a.lxr ,a.lxdh, a.tyshxydm,a.qylb,a.RegDate,a.VerifyDate,CASE a.qylb WHEN 'KCDW' THEN '勘察单位' WHEN 'SJDW' THEN '设计单位' ELSE '勘察设计单位' END AS qylxm,a.lxryx
FROM kcsjgl_qyjbqkb as a
left join g_User as b on a.LoginId = b.UserID and b.UserType='设计单位'
) as t WHERE 1=1 ";
            
            //组装检索条件
            DataUtility.GetSearchClause(list, para, ref sqlStr);

            return DB.ExeSqlForDataTable(sqlStr, para, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }
        #endregion

        #region 删除勘察设计单位信息
        public void DeleteKcsjdwxx(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyID", qyid);

            string sqlStr = " Delete from kcsjgl_qyjbqkb where qyID = @qyID ";
            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 删除用户关联表
        /// <summary>
        /// 删除用户关联表
        /// </summary>
        /// <param name="userID"></param>
        public void DeletUserRole(int userID)
        {
            // Same statement as DeleteUserRoleByUserID below: both remove every role link of the
            // user.
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@UserID", userID);
            string sqlStr = "delete from g_UserRole where UserID=@UserID";
            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 根据企业ID删除勘察设计单位资质信息
        /// <summary>
        /// 根据企业ID删除勘察设计单位资质信息
        /// </summary>
        /// <param name="qyid"></param>
        public void DeleteKcsjdwZzByQyid(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyId", qyid);

            // Removes all qualification rows of the enterprise, unlike DeleteKcsjdwZz, which
            // removes one row by RecId.
            string sqlStr = " Delete from kcsjgl_qyzzqkb where qyID = @qyId ";
            DB.ExecuteNonQuerySql(sqlStr, para);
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

        #region 删除附件列表
        public void DeleteBusinessFile(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyid", qyid);
            // Clears every attachment row keyed to the enterprise id. Only database rows are
            // deleted here, with no file operations.
            string sqlStr = "delete from g_BusinessFile where BusinessID=@qyid";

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

        #region 获取勘察设计单位实体
        /// <summary>
        /// 获取勘察设计单位实体(用于查看，比ReadKcsjdwxx相比，用code表关联出相应的名称)
        /// </summary>
        /// <param name="qyid"></param>
        /// <returns></returns>
        public DataTable ReadKcsjdwxxView(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@qyID", qyid);//参数

            // Each LEFT JOIN looks a code up by CodeType, so an unmatched code gives a NULL name
            // but the enterprise is still returned. If SGTSC_Code holds more than one row with the
            // same Code and CodeType, the enterprise row would repeat.
            string sqlStr = @"
SELECT a.*,CASE a.qylb WHEN 'KCDW' THEN '勘察单位' WHEN 'SJDW' THEN '设计单位' ELSE '勘察设计单位' END AS qylxm, b.CodeInfo as sssf,c.CodeInfo as ssds,d.CodeInfo as ssqx
FROM kcsjgl_qyjbqkb as a
LEFT JOIN SGTSC_Code as b on a.sssf_com = b.Code and b.CodeType = '所属省份'
LEFT JOIN SGTSC_Code as c on a.ssds_com = c.Code and c.CodeType = '所属地市'
LEFT JOIN SGTSC_Code as d on a.ssqx_com = d.Code and d.CodeType = '所属区县'
WHERE a.qyId=@qyid and 1=1 ";//脚本

            return DB.ExeSqlForDataTable(sqlStr, para, "dt");

        }
        /// <summary>
        /// 获取勘察设计单位实体
        /// </summary>
        /// <param name="qyid"></param>
        /// <returns></returns>
        public DataTable ReadKcsjdwxx(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@qyID", qyid);//参数

            // Returns only the stored columns, with no code lookups or qylxm, matching the layout
            // submitChangeKcsjdwxx writes.
            string sqlStr = " SELECT * FROM kcsjgl_qyjbqkb as a WHERE a.qyId=@qyid and 1=1 ";//脚本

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
            // The value is compared with UserID, so the argument is the user's id whatever the
            // parameter is called.
            string sqlStr = " SELECT * FROM  g_User as a WHERE a.UserID=@LoginID and 1=1 ";//脚本
            return DB.ExeSqlForDataTable(sqlStr, para, "dt");

        }
        #endregion

        #region <更新勘察设计单位信息数据集>
        public void submitChangeKcsjdwxx(DataTable dtJsdwxx)
        {
            // WHERE 1=2 returns no rows. It only names the table and columns for DB.Update, and
            // the rows to write come from the passed table.
            string sqlStr = "select * from kcsjgl_qyjbqkb where 1=2 ";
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

        #region 获取所有勘察设计单位表结构
        public DataTable GetSchemaKcsjdwxx()
        {
            // Returns a blank table with all columns of kcsjgl_qyjbqkb, ready for a new row before
            // submitChangeKcsjdwxx.
            string sqlStr = "select * from kcsjgl_qyjbqkb where 1=2";
            return DB.ExeSqlForDataTable(sqlStr, null, "dt");
        }
        #endregion

        #region 获取用户关联表结构
        public DataTable GetSchemaUserRole()
        {
            // Returns an empty-schema table for building new g_UserRole rows, which SubmitUserRole
            // then writes.
            string sqlStr = "select * from g_UserRole where 1=2";
            return DB.ExeSqlForDataTable(sqlStr, null, "dt");
        }
        #endregion

        #region 更新用户关联表
        public void SubmitUserRole(DataTable dt)
        {
            // Same zero-row select as GetSchemaUserRole, here naming the target for DB.Update.
            string sqlStr = "select * from g_UserRole where 1=2";
            DB.Update(sqlStr, null, dt);
        }
        #endregion

        #region 取得最大qyid
        public int GetKcdwid()
        {
            string sqlstr = "select max(qyId) from kcsjgl_qyjbqkb";
            // The next enterprise id is max(qyId) plus one: a current max of 57 gives 58.
            int maxid = Convert.ToInt32(DB.ExeSqlForObject(sqlstr, null)) + 1;
            return maxid;
        }
        #endregion

        #region 检索勘察设计单位资质列表
        public DataTable RetrieveKcsjdwZz(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string qyID)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyID", qyID);

            // Filtered only by qyID, with no caller search clause. Ordering and paging arguments
            // are passed through as in the list queries.
            string sqlStr = " SELECT * FROM kcsjgl_qyzzqkb WHERE qyID=@qyID";

            allRecordCount = 0;

            return DB.ExeSqlForDataTable(sqlStr, para, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }
        #endregion

        #region <更新勘察设计单位资质信息数据集>
        public void submitChangeKcsjdwZz(DataTable dtJsdwxx)
        {
            // Zero-row select naming kcsjgl_qyzzqkb for DB.Update, with the rows taken from the
            // passed table.
            string sqlStr = "select * from kcsjgl_qyzzqkb where 1=2 ";
            DB.Update(sqlStr, null, dtJsdwxx);
        }
        #endregion

        #region 删除勘察设计单位资质信息
        public void DeleteKcsjdwZz(string recid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@RecId", recid);

            string sqlStr = " Delete from kcsjgl_qyzzqkb where RecId = @RecId ";
            DB.ExecuteNonQuerySql(sqlStr, para);
        }
        #endregion

        #region 获取所有勘察设计单位资质表结构
        public DataTable GetSchemaKcsjdwZz()
        {
            // Returns a blank qualification table for adding a row whose id comes from
            // GetKcdwZzid.
            string sqlStr = "select * from kcsjgl_qyzzqkb where 1=2";
            return DB.ExeSqlForDataTable(sqlStr, null, "dt");
        }
        #endregion

        #region 取得最大zzid
        public int GetKcdwZzid()
        {
            string sqlstr = "select max(RecId) from kcsjgl_qyzzqkb";
            // The next qualification RecId is the current maximum plus one, so 120 becomes 121.
            int maxid = Convert.ToInt32(DB.ExeSqlForObject(sqlstr, null)) + 1;
            return maxid;
        }
        #endregion

        #region 获取勘察设计单位资质实体
        /// <summary>
        /// 获取勘察设计单位资质实体
        /// </summary>
        /// <param name="zzid"></param>
        /// <returns></returns>
        public DataTable ReadKcsjdwZz(string zzid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@zzId", zzid);//参数

            // Looks up by RecId, the same key that DeleteKcsjdwZz and GetKcdwZzid use.
            string sqlStr = " SELECT * FROM kcsjgl_qyzzqkb as a WHERE a.RecId=@zzId and 1=1 ";//脚本

            return DB.ExeSqlForDataTable(sqlStr, para, "dt");

        }
        #endregion

        #region 获取附件列表
        public DataTable GetFJUrl(string qyid)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();

            para.Add("@qyid", qyid);
            // Attachments are keyed by a BusinessID equal to the enterprise id, as in
            // DeleteBusinessFile.
            string sqlStr = "select * from g_BusinessFile where BusinessID=@qyid";
            return DB.ExeSqlForDataTable(sqlStr, para, "t");
        }
        #endregion

        //电子报表
        #region 根据组织机构代码获取企业列表
        public DataTable GetKcsjdwInfoByZzjgdm(string zzjgdm)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@zzjgdm", zzjgdm);
                
            // The INNER JOIN drops enterprises without a user. The match is on the user's login
            // name, not on the zzjgdm column. Results are renamed CorpName and CorpCode, with
            // CorpCode taken from tyshxydm.
            string sqlstr = @"select a.qymc AS CorpName,a.tyshxydm AS CorpCode from kcsjgl_qyjbqkb a
inner join g_user b on a.loginid = b.userid
where b.loginname = @zzjgdm ";
            return DB.ExeSqlForDataTable(sqlstr,para, "t");
        }
        public DataTable ReadAllKcsjdwxx()
        {
            // Returns only enterprises whose user has UserState 1, the state the list query labels
            // 审核通过.
            string sqlstr = @"SELECT kq.qymc,kq.zzjgdm,kq.LoginID,kq.tyshxydm FROM kcsjgl_qyjbqkb AS kq 
                            INNER JOIN g_user AS g ON kq.LoginID = g.UserID
                            WHERE g.UserState = 1";
            return DB.ExeSqlForDataTable(sqlstr, null, "t");
        }
        #endregion
        #region 根据统一社会信用代码和身份证号获取勘察设计人员信息
        //根据统一社会信用代码和身份证号获取勘察设计人员信息
        public DataTable ReadKcsjryInfo(string CorpCode,string IDCard)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@CorpCode", CorpCode);
            para.Add("@IDCard", IDCard);

            // Needs an exact match on both CorpCode and IDCard, with no wildcard or dash handling,
            // unlike RetrieveKcsjdwryByZzjgdm.
            string sqlstr = @"SELECT * FROM B_DesignEconUserInfo AS kq 
                           WHERE CorpCode=@CorpCode AND IDCard=@IDCard";
            return DB.ExeSqlForDataTable(sqlstr, para, "t");
        }
        //根据主键获取勘察设计人员信息
        public DataTable ReadKcsjryInfo(string ryID)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@PKID", ryID);
                
            // This overload is keyed by PKID, the same key that DeleteKcsjdwRyByPKID uses.
            string sqlstr = @"SELECT * FROM B_DesignEconUserInfo AS kq 
                           WHERE PKID=@PKID";
            return DB.ExeSqlForDataTable(sqlstr, para, "t");
        }
        //获取表结构
        public DataTable GetSchemaKcsjryInfo()
        {
            // Returns a blank B_DesignEconUserInfo table for a new personnel row before
            // submitKcsjryInfo.
            string sqlstr = "SELECT * FROM B_DesignEconUserInfo where 1=2 ";
            return DB.ExeSqlForDataTable(sqlstr, null, "t"); 
        }
        //提交
        public void submitKcsjryInfo(DataTable dt)
        {
            // Zero-row select naming B_DesignEconUserInfo for DB.Update, with the rows coming from
            // dt.
            string sqlstr = "SELECT * FROM B_DesignEconUserInfo where 1=2 ";
            DB.Update(sqlstr, null, dt);
        }
        #endregion
        #region 勘察设计人员查询，增删改
        public DataTable RetrieveKcsjdwryByZzjgdm(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,string zzjgdm)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@zzjgdm", zzjgdm);
            // The second parameter widens the match: for zzjgdm "1234-5" it is "%12345%", so a
            // CorpCode equal to "1234-5" or containing "12345" both qualify. zzjgdm must not be
            // null, since Replace is called on it.
            para.Add("@zzjgdmNew", "%" + zzjgdm.Replace("-", "") + "%");
            
            // The LEFT JOIN adds speNumType from the 从事专业 codes, which is NULL when speNum has no
            // match. The OR is parenthesised so that conditions appended after it apply to both
            // forms of the code.
            string sqlstr = @"SELECT a.*,b.codeInfo AS speNumType FROM B_DesignEconUserInfo a
LEFT JOIN sgtsc_code b ON b.codetype='从事专业' and a.speNum=b.code
WHERE (CorpCode=@zzjgdm OR CorpCode like @zzjgdmNew) ";
            //组装检索条件
            DataUtility.GetSearchClause(list, para, ref sqlstr);
            
            allRecordCount = 0;

            return DB.ExeSqlForDataTable(sqlstr, para, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        //根据主键删除勘察设计单位人员
        public void DeleteKcsjdwRyByPKID(string PKID)
        {
            SqlParameterCollection para = DB.CreateSqlParameterCollection();
            para.Add("@PKID", PKID);
            // Removes one personnel row by PKID and leaves the enterprise record unaffected.
            string sqlstr = "DELETE FROM B_DesignEconUserInfo WHERE PKID=@PKID";
            DB.ExecuteNonQuerySql(sqlstr, para);
        }
        #endregion
    }
}
