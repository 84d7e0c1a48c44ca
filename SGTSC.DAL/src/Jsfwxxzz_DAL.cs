/*
 * Reads and writes project records for technical-service confirmation, per-user technical review,
 * service statistics and project rounds, all through the DB operator held in the DB property. List
 * and count methods build SQL text by appending status filters and then the caller's search clause
 * to a fixed inner query, and hand the result to DB for paging or counting. The schema methods
 * return an empty table with a target table's columns, and the ID methods return a max-plus-one
 * key, which fit the tables that the matching Submit methods pass to DB.Update. Status columns use
 * 0 for pending and 100 for done, and NULL is read as 0.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// 技术服务信息（技术服务确认、技术性复核、中造服务统计）DAL
    /// </summary>
    public class Jsfwxxzz_DAL
    {
        /// <summary>
        /// Every method dereferences this property, so it must be assigned before any call.
        /// </summary>
        public DBOperator DB { get; set; }

        #region 技术服务确认
        /// <summary>
        /// Only projects with state 0 and Isjsfwxm 1 appear. The category name gets the 变更 suffix
        /// when Sfbgxm is '1'. NULL statuses become 0 and NULL jsfwsfzz becomes '0', so outer
        /// filters can compare them directly. The trailing WHERE 1=1 lets callers append clauses
        /// that each start with "and".
        /// </summary>
        private const string JsfwqrSql = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
           a.sclc AS sclc_com,ISNULL(a.jsfwqr_sjzt,0) as jsfwqr_sjzt,a.jsfwqr_rq,a.jsfwqr_czr,ISNULL(a.jsfwsfzz,'0') as jsfwsfzz,a.xmssjg
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    WHERE a.state = 0 AND a.Isjsfwxm = 1
) AS t WHERE 1=1 ";

        /// <summary>
        /// 技术服务确认项目数："wqr" 未确认，"yqr" 已确认，其他全部
        /// </summary>
        public int GetJsfwqrCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // The fixed query is wrapped in an outer count, so any filters appended next still
            // land inside the parentheses, before ") as c" closes them.
            string sql = "select count(*) from (" + JsfwqrSql;
            switch (type)
            {
                // The inner ISNULL makes a project with no status count as unconfirmed here; any
                // other type value adds no status filter and counts all projects.
                case "wqr":
                    sql += " and jsfwqr_sjzt = 0";
                    break;
                case "yqr":
                    sql += " and jsfwqr_sjzt = 100";
                    break;
            }
            // The search clause must be appended before the closing parenthesis below, or it would
            // fall outside the counted subquery.
            DataUtility.GetSearchClause(list, pc, ref sql);
            sql += ") as c";
            // For example, type "yqr" yields "select count(*) from ( ... WHERE 1=1  and
            // jsfwqr_sjzt = 100 ) as c".
            return int.Parse(DB.ExeSqlForString(sql, pc));
        }

        public DataTable RetrieveJsfwqr_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // Unlike the count method, no status filter is applied, so this lists every
            // confirmation project that matches the search items.
            string sql = JsfwqrSql;
            DataUtility.GetSearchClause(list, pc, ref sql);
            return DB.ExeSqlForDataTable(sql, pc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 技术性复核
        /// <summary>
        /// 本人的技术性复核记录："0" 未复核，"100" 已复核，其他全部
        /// </summary>
        public DataTable RetrieveList_Jsxfh(string loginID, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string fhzt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // Rows are limited to the login user's own review records, and the inner join drops
            // records whose project is missing or not in state 0.
            pc.Add("@UserId", loginID);
            string sql = @"
SELECT * FROM 
(
    SELECT a.jsxfhjlbID,a.xmid,b.xmmc,b.bjbh,b.gclb_com,b.jsdw_mc,a.sclc AS sclc_com,a.xmsczy_com,a.xmsczy,a.scr_sf,ISNULL(a.sjzt,0) as sjzt,a.fhjl,a.tjsj
    FROM scgl_jsxfhjlb AS a
    INNER JOIN scgl_xmxx AS b on a.xmid = b.xmid
    WHERE b.state = 0 AND a.userID = @UserId
) AS t WHERE 1=1 ";
            // A value of "0" also matches records whose stored status is NULL, because of the
            // inner ISNULL; any other value leaves the status unfiltered.
            switch (fhzt)
            {
                case "0":
                    sql += " and sjzt = 0";
                    break;
                case "100":
                    sql += " and sjzt = 100";
                    break;
            }
            DataUtility.GetSearchClause(list, pc, ref sql);
            return DB.ExeSqlForDataTable(sql, pc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 本人是否还有未复核的记录
        /// </summary>
        public bool Existwfhxm(string loginID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", loginID);
            // Any record of this user with a NULL or non-100 status counts as unreviewed, so the
            // result is true when at least one exists, across all projects.
            return int.Parse(DB.ExeSqlForString("select count(*) from scgl_jsxfhjlb where userID=@UserId and ISNULL(sjzt,0)<>100", pc)) > 0;
        }

        public DataTable ReadJsxfhjlb(string jsxfhjlbID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@jsxfhjlbID", jsxfhjlbID);
            return DB.ExeSqlForDataTable("select * from scgl_jsxfhjlb where jsxfhjlbID=@jsxfhjlbID", pc, "dt");
        }

        public DataTable ReadJsxfhjlb(string xmid, string xmsczy_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@xmsczy_com", xmsczy_com);
            return DB.ExeSqlForDataTable("select * from scgl_jsxfhjlb where xmid=@xmid and xmsczy_com=@xmsczy_com", pc, "dt");
        }

        /// <summary>
        /// 项目各专业的复核记录及复核人
        /// </summary>
        public DataTable ReadJsxfhxx(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // The left join keeps records with no matching reviewer, leaving xm NULL. Rows are
            // sorted by specialty code and then by scr_sf.
            return DB.ExeSqlForDataTable("select a.*,b.xm from scgl_jsxfhjlb as a left join jggl_scry as b on a.scr_ID=b.scrID where a.xmid=@xmid order by a.xmsczy_com,a.scr_sf", pc, "dt");
        }

        /// <summary>
        /// 尚未提交的复核记录
        /// </summary>
        public DataTable ReadNofhjlb(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Records with a NULL status are treated as not submitted and are returned as well.
            return DB.ExeSqlForDataTable("select * from scgl_jsxfhjlb where xmid=@xmid and ISNULL(sjzt,0)<>100", pc, "dt");
        }

        /// <summary>
        /// 复核结果：有一条不通过（80）即为 80，否则 100
        /// </summary>
        public string ReadJsxfhjg(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Taking the minimum gives the worst conclusion: records with 100, 80 and 100 yield
            // "80", and records that are all 100 yield "100".
            return DB.ExeSqlForString("select min(fhjl) from scgl_jsxfhjlb where xmid=@xmid", pc);
        }

        public void SubmitJsxfhjlb(DataTable dt)
        {
            // The 1=2 query returns no rows and only names the table and its columns for
            // DB.Update; the rows to write come from dt.
            DB.Update("select * from scgl_jsxfhjlb where 1=2", null, dt);
        }

        public DataTable GetSchemafhyjb()
        {
            return DB.ExeSqlForDataTable("select * from scgl_fhyjb where 1=2", null, "dt");
        }

        public int GetfhyjbID()
        {
            // The key is one above the current maximum: with a highest fhyjbID of 7 this returns
            // 8, and an empty table returns 1.
            return int.Parse(DB.ExeSqlForString("select isnull(max(fhyjbID),0)+1 from scgl_fhyjb", null));
        }

        public void Submitfhyjb(DataTable dt)
        {
            DB.Update("select * from scgl_fhyjb where 1=2", null, dt);
        }

        public DataTable ReadFhyjb(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from scgl_fhyjb where xmid=@xmid order by fhyjbID", pc, "dt");
        }
        #endregion

        #region 中造服务统计记录
        public DataTable GetSchemazzfwtjjlb()
        {
            return DB.ExeSqlForDataTable("select * from scgl_zzfwtjjlb where 1=2", null, "dt");
        }

        public int GetzzfwtjjlbID()
        {
            // Same max-plus-one rule as for scgl_fhyjb, applied to tjjlbID.
            return int.Parse(DB.ExeSqlForString("select isnull(max(tjjlbID),0)+1 from scgl_zzfwtjjlb", null));
        }

        /// <summary>
        /// 项目某轮次某类（jllx）的统计记录
        /// </summary>
        public DataTable Readzzfwtjjlb(string xmid, string sclc, string type)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            pc.Add("@jllx", type);
            // Project, round and record type must all match, so one table can hold several record
            // types for the same round.
            return DB.ExeSqlForDataTable("select * from scgl_zzfwtjjlb where xmid=@xmid and sclc=@sclc and jllx=@jllx", pc, "dt");
        }

        public void Submitzzfwtjjlb(DataTable dt)
        {
            DB.Update("select * from scgl_zzfwtjjlb where 1=2", null, dt);
        }
        #endregion

        #region 项目
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from scgl_xmxx where xmid=@xmid", pc, "dt");
        }

        /// <summary>
        /// 项目信息及工程类别名称
        /// </summary>
        public DataTable ReadXmxx(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // The left join keeps the project row even when its category code has no entry; gclb
            // is then NULL.
            return DB.ExeSqlForDataTable("select a.*,b.CodeInfo as gclb from scgl_xmxx as a left join SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别' where a.xmid=@xmid", pc, "dt");
        }

        public DataTable ReadOnlySclc(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Rows come back ordered by round number, so the last row holds the highest round.
            return DB.ExeSqlForDataTable("select * from scgl_sclc where xmid=@xmid order by sclc", pc, "dt");
        }

        public DataTable ReadSclc(string xmid, string sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            return DB.ExeSqlForDataTable("select * from scgl_sclc where xmid=@xmid and sclc=@sclc", pc, "dt");
        }

        public void submitChangeSclc(DataTable dt)
        {
            // Like the other Submit methods, the empty query only supplies the target table; both
            // this method and the next write whatever rows dt holds.
            DB.Update("select * from scgl_sclc where 1=2", null, dt);
        }

        public void submitChangeXmxx(DataTable dt)
        {
            DB.Update("select * from scgl_xmxx where 1=2", null, dt);
        }
        #endregion
    }
}
