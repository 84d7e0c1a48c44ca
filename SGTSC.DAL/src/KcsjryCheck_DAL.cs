/*
 * Lists and counts projects for the survey-and-design staff check, and reads and writes single
 * project rows. GetListSql builds one SQL text. An inner derived table gives each eligible project
 * a DataState of 0, 100, 80 or 9999, worked out from the check state, the report state and whether
 * an exchange record exists. The outer query keeps only 0, 100 and 80. The list and count methods
 * both start from that text and let DataUtility.GetSearchClause add search conditions and
 * parameters. They then either page the result or wrap it in count(*), so a list and its count use
 * the same filters.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// 质量安全会审（勘察设计人员校核）DAL（条件同 GwtzBDPL.GetKcsjryCheckCount）
    /// </summary>
    public class KcsjryCheck_DAL
    {
        /// <summary>
        /// Every method reads DB, so it must be assigned before any call.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// type："wsh" 未审核（0），"ytg" 通过（100），"wtg" 不通过（80），其他全部
        /// </summary>
        private string GetListSql(string type, AppUser workUser)
        {
            // The WHERE tests columns of b, so a project with no row for its current round is
            // dropped despite the LEFT JOIN. Worked DataState: check 0, report 100 and no exchange
            // row gives 0; check 80 with report -20 gives 80; check 100 with report 0 gives 9999,
            // which the outer filter then removes.
            string sql = @"
SELECT * FROM
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,
    b.sclc as sclc_com,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,a.gclb_com,a.xmssjg,
    f.UserName as kcsjryCheck_jbr,a.kcsjryCheck_sjzt,a.kcsjryCheck_hdrq,a.kcsjryCheck_dhrq,a.kcsjryCheck_dhyy,a.wsbsxx_sjzt,a.schg_csrq,a.zcxcl_shrq,e.xmid as tsxmid,
    (case when a.kcsjryCheck_sjzt= 0 and a.wsbsxx_sjzt in (0,100) and e.xmid is null then 0 when a.kcsjryCheck_sjzt = 100 and a.wsbsxx_sjzt=100 then 100 when a.kcsjryCheck_sjzt = 80 and a.wsbsxx_sjzt=-20 then 80 else 9999 end) as DataState
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc	
    LEFT JOIN SGTSC_DataExRealation AS e ON a.xmid = e.xmid 
    LEFT JOIN g_User as f on a.kcsjryCheck_jbr=f.UserID
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100)  AND a.schg_cssjzt=100  AND a.state = 0
    AND a.gclb_com not in ('JC','JK','XFZX','LJ') AND ISNULL(a.gczlb_com,0)<>'29' AND a.sfbgxm='0' AND b.sc_jsrq>'2021-09-05 00:00:00.000'
) AS t WHERE 1=1 and t.DataState in (0,100,80) ";
            // A null or unknown type matches no case and adds no filter, so all three states are
            // returned.
            switch (type)
            {
                case "wsh":
                    sql += " and DataState = 0";
                    break;
                case "ytg":
                    sql += " and DataState = 100";
                    break;
                case "wtg":
                    sql += " and DataState = 80";
                    break;
            }
            // Users of the review institution only see rows whose xmssjg is 1.
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql += " and xmssjg = 1";
            }
            return sql;
        }

        public DataTable RetrieveKcsjryCk_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            string sql = GetListSql(type, workUser);
            // Search conditions are appended after the type and institution filters and can refer
            // to the aliased columns of t.
            DataUtility.GetSearchClause(list, pc, ref sql);
            // The paging call sorts by orderby over the derived table t and returns the total row
            // count through allRecordCount.
            return DB.ExeSqlForDataTable(sql, pc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public int GetKcsjryCheckCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            string sql = GetListSql(type, workUser);
            DataUtility.GetSearchClause(list, pc, ref sql);
            // The whole filtered text, including any search parameters already in pc, is wrapped
            // in count(*), which always yields one row to parse.
            return int.Parse(DB.ExeSqlForString("select count(*) from (" + sql + ") as c", pc));
        }

        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from scgl_xmxx where xmid=@xmid", pc, "dt");
        }

        public void submitChangeXmxx(DataTable dt)
        {
            // The 1=2 query returns no rows and only supplies the scgl_xmxx schema, so what is
            // written depends on the row states in dt.
            DB.Update("select * from scgl_xmxx where 1=2", null, dt);
        }
    }
}
