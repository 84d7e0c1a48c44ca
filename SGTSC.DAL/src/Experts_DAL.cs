/*
 * Reads and writes experts (jggl_scry), their review specialties (jggl_scryzy), their
 * organisation, and the user accounts (g_User, g_UserRole) linked to them, all through the shared
 * DB property. Inserts follow one pattern: a GetSchema method returns an empty table with the
 * table's columns, a Get…Id method gives the next key as the current maximum plus one, and a
 * submitChange method passes the filled table to DB.Update with the same empty select. Each delete
 * method touches a single table, so removing an expert together with its specialties, user and
 * roles takes several calls. The Read methods with a name or specialty check whether matching
 * records already exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using SGTSC.Common;
namespace SGTSC.DAL
{
    public class Experts_DAL
    {
        public DBOperator DB { get; set; }

        /// <summary>
        /// Column names get a jg prefix (jglxdh, jgyb) so they stay apart from an expert's own
        /// contact columns.
        /// </summary>
        public DataTable ReadJgxxByID(string jgID)
        {
            DataTable dt;

            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@jgID",jgID);
            string strSql = @"select jgmc,lxdh as jglxdh,yb as jgyb,jgdz from jggl_jgjbqkb where jgID = @jgID";
            dt = DB.ExeSqlForDataTable(strSql, ht, "dt");
            return dt;
        }
        //专家查询
        public DataTable RetrieveExperts_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            string strSql = string.Empty;
            allRecordCount = 0;
            strSql = @"
SELECT DISTINCT  a.scrID,a.UserID,a.jgID,a.xm,a.sfzh,a.xb,a.lxdh,a.spxz, b.jgmc,sczyxx = dbo.func_GatherRow_jggl_scryzy(a.scrID),a.Sfyxhtsq,a.sstUserId 
FROM jggl_scry as a
left join jggl_jgjbqkb as b on a.JgID = b.JgID
inner join (select * from jggl_scryzy where (ISNULL(status,1) <> 0)) as c on a.scrID = c.scrID 
WHERE (ISNULL(c.status,1) <> 0) and 1 = 1 ";

            DataUtility.GetSearchClause(list, ht, ref strSql);
            DataTable dt;
            return dt = DB.ExeSqlForDataTable(strSql, ht, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 删除专家信息
        /// </summary>
        /// <param name="scrId"></param>
        public void DeleteExpertsXx(string scrId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scrId", scrId);
            string strSql = @" Delete from jggl_scry where scrID = @scrId ";
            DB.ExecuteNonQuerySql(strSql, ht);
        }

        /// <summary>
        /// 删除专家专业信息
        /// </summary>
        /// <param name="scrId"></param>
        public void DeleteExpertsZyByScrId(string scrId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scrId", scrId);
            string strSql = @" Delete from jggl_scryzy where scrID = @scrId ";
            DB.ExecuteNonQuerySql(strSql, ht);
        }

        /// <summary>
        /// 取得专家信息表的结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaExpertsXx()
        {
            string strSql = "select * from jggl_scry where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");
        }


        /// <summary>
        /// 获取专家ID
        /// </summary>
        /// <returns></returns>
        public int GetExpertsId()
        {
            string strSql = @"select max(scrID) from jggl_scry";

            int scrID = Convert.ToInt32(DB.ExeSqlForObject(strSql, null)) + 1;
            return scrID;

        }

        /// <summary>
        /// 提交专家信息表的修改
        /// </summary>
        /// <param name="dtExperts"></param>
        public void submitChangeExpertsXx(DataTable dtExperts)
        {
            string strSql = "select * from jggl_scry where 1=2 ";

            DB.Update(strSql, null, dtExperts);
        }

        /// <summary>
        /// 根据专家ID取得专家信息
        /// </summary>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public DataTable ReadExpertsXx(string scrId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scrId", scrId);
            string strSql = @" SELECT * FROM jggl_scry as a WHERE a.scrID=@scrId and 1=1 ";

            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// Finds the expert for a login user and returns its scrID and Sfyxhtsq flag. It yields an
        /// empty table when the user is not an expert.
        /// </summary>
        public DataTable ReadExperts_sqxx(string userId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@userId", userId);
            string strSql = @" SELECT scrID,Sfyxhtsq FROM jggl_scry 
                            WHERE UserID =@userId  ";
            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// Returns records from scgl_sqjlb with sjht_sjzt '0' that lead, through review record and
        /// assignment, to the expert of this user. The filter on d.UserID drops rows that reach no
        /// expert.
        /// </summary>
        public DataTable ReadExperts_sqxx2(string userId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@userId", userId);

            string strSql = @" 
select a.*,d.scrID 
from scgl_sqjlb as a
left join scgl_scjlb as b on a.xmid = b.xmid and a.ryId=b.scjlbID and b.scr_sf <> 0
left join scgl_rwfp as c on b.xmid = c.xmid and b.xmsczy_com=c.xmsczy_com and b.scr_sf=c.scr_sf
left join jggl_scry as d on c.scr_ID = d.scrID
where a.sjht_sjzt ='0' and d.UserID=@userId
";

            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// 根据专家ID取得专家信息
        /// </summary>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public DataTable ReadExpertsByID(string scrId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scrID", scrId);
            string strSql = @"
SELECT a.*,b.*
FROM jggl_scry as a 
LEFT JOIN g_User as b ON a.UserID = b.UserID
WHERE a.scrID =  @scrID";

            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }


        /// <summary>
        /// Code lookups turn the specialty and grade codes into display names. The LEFT JOINs keep
        /// rows whose code has no entry, with a NULL name.
        /// </summary>
        public DataTable RetrieveExpertsZy(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string scrId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scrID", scrId);

            string strSql = @"
SELECT a.scryzyID,a.scrID,a.sczy_com,a.zydj_com,a.rdzsbh,a.jnzxsch,b.CodeInfo AS sczy,c.CodeInfo as zydj
FROM jggl_scryzy as a
LEFT JOIN SGTSC_Code as b ON a.sczy_com = b.Code and b.CodeType = '审查专业_专家'
LEFT JOIN SGTSC_Code as c ON a.zydj_com = c.Code and c.CodeType = '审查专业等级_专家'
WHERE a.scrID = @scrID ";
            allRecordCount = 0;

            return DB.ExeSqlForDataTable(strSql, ht, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 根据专家专业ID删除专家专业信息
        /// </summary>
        /// <param name="scryzyId"></param>
        public void DeleteExpertsZy(string scryzyId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scryzyId", scryzyId);
            string strSql = @" Delete from jggl_scryzy where scryzyID = @scryzyId ";
            DB.ExecuteNonQuerySql(strSql, ht);
        }

        /// <summary>
        /// 获取专家专业ID
        /// </summary>
        /// <returns></returns>
        public int GetScryzyId()
        {
            string strSql = @"select max(scryzyID) from jggl_scryzy ";

            int scryzyId = Convert.ToInt32(DB.ExeSqlForObject(strSql, null)) + 1;

            return scryzyId;
        }

        /// <summary>
        /// 取得专家专业信息表的结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaScryzy()
        {
            string strSql = "select * from jggl_scryzy where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");
        }


        /// <summary>
        /// Commits the rows of a table built on GetSchemaScryzy through the empty select on
        /// jggl_scryzy.
        /// </summary>
        public void submitChangeExpertsZy(DataTable dtJsdwxx)
        {
            string strSql = "select * from jggl_scryzy where 1=2 ";

            DB.Update(strSql, null, dtJsdwxx);
        }

        /// <summary>
        /// 根据专家专业ID取得专家专业信息
        /// </summary>
        /// <param name="scryzyId"></param>
        /// <returns></returns>
        public DataTable ReadExpertsZy(string scryzyId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scryzyId", scryzyId);
            string strSql = @" SELECT * FROM jggl_scryzy as a WHERE a.scryzyID =@scryzyId and 1=1 ";

            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// 根据UserId取得事务所信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadUserByID(string userId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@UserID", userId);
            string strSql = @" select * from g_User where UserID = @UserID ";

            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// 提交事务所信息表的修改
        /// </summary>
        /// <param name="dt"></param>
        public void submitChangeUser(DataTable dt)
        {
            string strSql = "select * from g_User where 1=2";

            DB.Update(strSql, null, dt);
        }

        /// <summary>
        /// 取得用户信息表的结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaUser()
        {
            string strSql = "select * from g_User where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");
        }

        /// <summary>
        /// 获取用户ID
        /// </summary>
        /// <returns></returns>
        public int GetUserId()
        {
            string strSql = @"select max(UserID) from g_User ";

            int UserID = Convert.ToInt32(DB.ExeSqlForObject(strSql, null)) + 1;
            return UserID;

        }

        /// <summary>
        /// 判断登录名是否已存在
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public bool IsExistLoginName(string loginName)
        {
            bool flag = false;
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@LoginName", loginName);
            string strSql = @" select * from g_User where LoginName = @LoginName ";
            DataTable dt = DB.ExeSqlForDataTable(strSql, ht, "dt");
            if (dt.Rows.Count > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 删除用户信息
        /// </summary>
        /// <param name="userId"></param>
        public void DeleteUserInfo(string userId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@UserID", userId);
            string strSql = @" Delete from g_User where UserID = @UserID ";
            DB.ExecuteNonQuerySql(strSql, ht);
        }

        /// <summary>
        /// 根据用户ID删除用户角色
        /// </summary>
        /// <param name="userId"></param>
        public void DeleteUserRole(string userId)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@UserID", userId);
            string strSql = @" Delete from g_UserRole where UserID = @UserID ";
            DB.ExecuteNonQuerySql(strSql, ht);
        }

        /// <summary>
        /// 判断相同条件的专家信息
        /// </summary>
        /// <param name="xm"></param>
        /// <returns></returns>
        public DataTable ReadScry(string xm)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@xm", xm);
            string strSql = @" 
SELECT a.* 
FROM jggl_scry as a
LEFT JOIN g_User as b on a.UserID = b.UserID
WHERE a.xm = @xm ";

            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// Checks whether an expert already has the given specialty; a non-empty result means it
        /// does.
        /// </summary>
        public DataTable ReadScryzy(string scrID, string sczy_com)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@scrID", scrID);
            ht.Add("@sczy_com", sczy_com);
            string strSql = @" 
SELECT a.* 
FROM jggl_scryzy as a
WHERE a.scrID = @scrID and a.sczy_com = @sczy_com ";

            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }
    }
}
