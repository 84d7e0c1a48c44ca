/*
 * Lists and counts projects for the review of revised materials, and reads project rows and their
 * return records. GetListSql builds a derived table that maps the review state, report state and
 * preliminary check state to one DataState. A non-empty type is bound as @DataState into the same
 * parameter collection that DataUtility.GetSearchClause later fills. For that reason the list and
 * count methods create the collection first and pass it to GetListSql before adding search
 * conditions. submitChangeXmxx writes a changed project table back.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// 审查修改材料审核DAL（条件同 GwtzBDPL.GetZcxclshCount）
    /// </summary>
    public class Zcxclsh_DAL
    {
        /// <summary>
        /// Every method reads DB, so it must be assigned before any call.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// DataState：0 未审核，100 通过，80 退回委审后重报，-80 已退回委审，-70 通过后被合格初审退回
        /// </summary>
        private string GetListSql(string type, AppUser workUser, SqlParameterCollection pc)
        {
            // d requires the first round (sclc 0) to have yjsffsjzt 100. a.Isexempt <> 1 also
            // drops rows whose Isexempt is NULL, because that comparison is unknown. The CASE
            // branches are tested in order. For example, review state 100 with schg_cssjzt NULL
            // matches neither the 100 branch nor the -70 branch, since both comparisons are
            // unknown, so it falls to the ELSE branch and keeps 100. Review state 80 with report
            // '-40' gives -80.
            string sql = @"
SELECT * FROM
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,
           b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(b.sclc AS varchar)+'轮' END AS sclc,a.xmssjg,
           a.zcxcl_shsjzt,a.zcxcl_shr,a.zcxcl_shrq,a.zcxclPostBackReason,a.zcxclPostBackDate,a.wsbsxx_sjzt,a.schg_cssjzt,
           case when a.zcxcl_shsjzt=80 and a.wsbsxx_sjzt='-40' then -80 
                when a.zcxcl_shsjzt=80 and a.wsbsxx_sjzt='100' then 80 
                when a.zcxcl_shsjzt=100 and a.schg_cssjzt <> 80 then 100 
                when a.zcxcl_shsjzt=0 then 0 
                when a.zcxcl_shsjzt=100 and a.schg_cssjzt = 80 then -70 
                ELSE a.zcxcl_shsjzt END AS DataState
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc = 0
    WHERE b.DataState= 100 AND d.yjsffsjzt = 100 AND b.sc_sjzt = 100  AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1 and isnull(a.zcxclsfqq,0) =0 and b.yjsshsjzt = 100
) AS t WHERE 1=1 ";
            // Null or empty type adds no filter. There is no outer state filter here, so every
            // derived state, including -80 and -70, is returned.
            if (!string.IsNullOrEmpty(type))
            {
                // type is bound as text and compared with the numeric DataState, for example
                // "-70". It goes into the caller's collection so it sits alongside the search
                // parameters added later.
                pc.Add("@DataState", type);
                sql += " and DataState = @DataState";
            }
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql += " and xmssjg = 1";
            }
            return sql;
        }

        public DataTable RetrieveZcxclsh_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // pc is passed in so that @DataState and the search parameters share one collection.
            string sql = GetListSql(type, workUser, pc);
            DataUtility.GetSearchClause(list, pc, ref sql);
            return DB.ExeSqlForDataTable(sql, pc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public int GetZcxclshCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            string sql = GetListSql(type, workUser, pc);
            DataUtility.GetSearchClause(list, pc, ref sql);
            // The full filtered text, parameters included, is wrapped in count(*), which always
            // returns one row to parse.
            return int.Parse(DB.ExeSqlForString("select count(*) from (" + sql + ") as c", pc));
        }

        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable("select * from scgl_xmxx where xmid=@xmid", pc, "dt");
        }

        /// <summary>
        /// 项目某类（dhlx）的退回记录，新的在前
        /// </summary>
        public DataTable ReadPostBack(string xmid, string czlx)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@dhlx", czlx);
            // czlx is bound as the dhlx filter, and the rows come back newest first by
            // PostBackDate.
            return DB.ExeSqlForDataTable("select * from scgl_postBack where xmid=@xmid and dhlx=@dhlx order by PostBackDate desc", pc, "dt");
        }

        public void submitChangeXmxx(DataTable dt)
        {
            // The 1=2 query only gives the scgl_xmxx schema, so the row states in dt decide what
            // is written.
            DB.Update("select * from scgl_xmxx where 1=2", null, dt);
        }
    }
}
