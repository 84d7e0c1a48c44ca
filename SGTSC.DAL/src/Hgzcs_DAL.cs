/*
 * Lists and counts the projects that qualify for 合格证初审, and reads or saves their scgl_xmxx rows.
 * RetrieveHgzcs_List and GetHgzcsCount both start from GetListSql with one shared parameter
 * collection, then add the caller's search items. Given the same inputs, a page and its count
 * therefore use the same filter. ReadOnlyXmxx and submitChangeXmxx form a load-edit-save pair on
 * one project row.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// 合格证初审DAL（条件同 GwtzBDPL.GetHgzcsCount）
    /// </summary>
    public class Hgzcs_DAL
    {
        public DBOperator DB { get; set; }

        /// <summary>
        /// schg_cssjzt：0 未审，100 通过，80 不通过；type 为其中之一，空为全部
        /// </summary>
        private string GetListSql(string type, AppUser workUser, SqlParameterCollection pc)
        {
            // Each row is one round b of a project, and the join on d requires round 0 to have
            // yjsffsjzt = 100. ISNULL turns an unset schg_cssjzt into 0, so type "0" also picks up
            // those projects. Wrapping everything in an outer SELECT with WHERE 1=1 lets every
            // later clause simply start with "and".
            string sql = @"
SELECT * FROM
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,
           b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(b.sclc AS varchar)+'轮' END AS sclc,a.xmssjg,
           ISNULL(a.schg_cssjzt,0) as schg_cssjzt,a.schg_csr,a.schg_csrq,a.schgPostBackReason,a.zcxcl_shsjzt,a.zcxclsfqq,ISNULL(a.jsfwsfzz,'0') as jsfwsfzz
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc = 0
    WHERE b.DataState= 100 AND d.yjsffsjzt = 100  AND b.sc_sjzt = 100 AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 
    and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1 
    AND (a.zcxclsfqq = 1 or (isnull(a.zcxclsfqq,0) =0 and a.zcxcl_shsjzt='100')) and b.yjsshsjzt = 100
) AS t WHERE 1=1 ";
            if (!string.IsNullOrEmpty(type))
            {
                pc.Add("@schg_cssjzt", type);
                sql += " and schg_cssjzt = @schg_cssjzt";
            }
            // Every Scjg member has the value 8, so any jgID set to a named member matches here.
            // In that case the list keeps only projects with xmssjg = 1.
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql += " and xmssjg = 1";
            }
            return sql;
        }

        public DataTable RetrieveHgzcs_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            string sql = GetListSql(type, workUser, pc);
            DataUtility.GetSearchClause(list, pc, ref sql);
            return DB.ExeSqlForDataTable(sql, pc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public int GetHgzcsCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            string sql = GetListSql(type, workUser, pc);
            DataUtility.GetSearchClause(list, pc, ref sql);
            // count(*) always returns digits, so int.Parse gets a number even when nothing matches
            // (0).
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
            // The where 1=2 query returns no rows and only describes scgl_xmxx. The rows written
            // come from dt, for example a table from ReadOnlyXmxx after editing.
            DB.Update("select * from scgl_xmxx where 1=2", null, dt);
        }
    }
}
