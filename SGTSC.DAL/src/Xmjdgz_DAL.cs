/*
 * Builds and runs SQL Server queries that track construction-drawing review projects: paged and
 * counted project lists, the status of each stage in a review round, a project's current workflow
 * step under several numbering schemes, and per-specialty reviewer and upload records. Every
 * method creates a parameter collection from DB, binds its inputs as named parameters and hands
 * the SQL text to DBOperator, so DB must be assigned before any call. The list method and the
 * count method apply the same filter sequence and must change together, or page totals will not
 * match page contents. The current-step methods format optional WHEN clauses into one CASE
 * expression, where the first matching WHEN decides the returned step number.
 */
using Bigdesk8.Data;
using System.Collections.Generic;
using System.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// Keeps no state apart from DB; each method builds its own parameters and SQL text, and
    /// columns come back under the aliases written in the SQL, so those aliases are what callers
    /// read.
    /// </summary>
    public class Xmjdgz_DAL
    {
        /// <summary>
        /// DB操作类(提供对数据库的操作)
        /// </summary>
        public DBOperator DB { get; set; }


        /// <summary>
        /// @SV V1.0 获取项目跟踪列表（施工图审查）
        /// </summary>
        public DataTable RetrieveXmjdgzList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser,string type)
        {
            // @DataState1 ("1") and @DataState2 ("0") serve only as the literal values for the
            // Isexempt and jsfwsfzz filters chosen by type below; both are bound even when type
            // adds no filter.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@DataState1", "1");
            param.Add("@DataState2", "0");
            allRecordCount = 0;

            // Project a is joined to its category name (suffixed "(变更)" when Sfbgxm is '1'), to
            // round c matching the project's own sclc, and to round-0 row d. Because d.DataState
            // is tested in the WHERE, projects with no round-0 row, or with a round-0 DataState
            // other than 100, 40 or 50, drop out. Wrapping the query as t lets later filters use
            // aliases such as gclb and js_sjzt, and "where 1=1" lets every appended filter begin
            // with " and ". The sclc label is '一审' for round 0 and, for example, '复审第2轮' for round
            // 2.
            string sql = @"   
select * from 
(     
    select c.blqx,c.ksrq,a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.gd_sjzt,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
    rwfp_sjzt,c.sc_sjzt,c.scjl,c.yjsshsjzt,c.yjsffsjzt,schg_spsjzt,schg_sjzt,a.gz_sjzt,a.Isexempt,a.jsfwsfzz,a.jsfwqr_rq,a.ssds_com,a.ssqx_com,a.xmssjg   
    from scgl_xmxx as a
    left join SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    left join scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    left join scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
where (d.DataState= 100 or d.DataState = 40 or d.DataState = 50) and a.state = 0 
) as t where 1=1  ";
            // "hmxm" keeps Isexempt = '1'; "zcxm" keeps Isexempt = '0' and jsfwsfzz = '0'; "zzxm"
            // keeps Isexempt = '0' and jsfwsfzz = '1'. Any other value, null included, matches no
            // case and leaves the list unfiltered by these columns.
            switch (type)
            {
                case "hmxm":
                    sql += " and Isexempt = @DataState1";
                    break;
                case "zcxm":
                    sql += " and Isexempt = @DataState2 and jsfwsfzz=@DataState2";
                    break;
                case "zzxm":
                    sql += " and Isexempt = @DataState2 and jsfwsfzz=@DataState1";
                    break;
            }
            // Users whose jgID equals Scjg.zalrivel see only rows with xmssjg = 1; workUser must
            // not be null, or reading jgID throws.
            if (workUser.jgID == Scjg.zalrivel)
            {
                sql += " and xmssjg = 1";
            }
            // Runs last, so the caller's search conditions come after the type and organisation
            // filters; sql goes in by ref so the clause can be appended to it, and param goes with
            // it.
            DataUtility.GetSearchClause(list, param, ref sql);

            // Paging and ordering are left to DBOperator over table alias "t", so orderby has to
            // name columns of t. allRecordCount is assigned through the out argument of this call.
            return DB.ExeSqlForDataTable(sql, param, "t",orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// @SV V1.0 获取项目跟踪列表（施工图审查）
        /// </summary>
        public int GetXmjdgzCount(List<IDataItem> list, AppUser workUser, string type)
        {
            // Repeats the list query's filters so that the count agrees with the pages. This inner
            // select list lacks gd_sjzt and jsfwqr_rq, so a search condition on either column only
            // has a column to refer to in the list query; keep both select lists in step when
            // filterable columns are added.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@DataState1", "1");
            param.Add("@DataState2", "0");
            string sql = @"   
select Count(*) from 
(     
    select c.blqx,c.ksrq,a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
    rwfp_sjzt,c.sc_sjzt,c.scjl,c.yjsshsjzt,c.yjsffsjzt,schg_spsjzt,schg_sjzt,a.gz_sjzt,a.Isexempt,a.jsfwsfzz,a.ssds_com,a.ssqx_com,a.xmssjg    
    from scgl_xmxx as a
    left join SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    left join scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    left join scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
where (d.DataState= 100 or d.DataState = 40 or d.DataState = 50) and a.state = 0 
) as t where 1=1  ";
            switch (type)
            {
                case "hmxm":
                    sql += " and Isexempt = @DataState1";
                    break;
                case "zcxm":
                    sql += " and Isexempt = @DataState2 and jsfwsfzz=@DataState2";
                    break;
                case "zzxm":
                    sql += " and Isexempt = @DataState2 and jsfwsfzz=@DataState1";
                    break;
            }
            if (workUser.jgID == Scjg.zalrivel)
            {
                sql += " and xmssjg = 1";
            }
            DataUtility.GetSearchClause(list, param, ref sql);

            // COUNT(*) yields one row even when nothing matches, so the text is normally "0" or
            // greater; int.Parse throws if the returned string is null or not a number.
            return int.Parse(DB.ExeSqlForString(sql, param));
        }

     
         /// <summary>
        /// @SV V1.0 查询滞后复审管理流程-督促复审详细列表
        /// </summary>
        public DataTable Readzzfwtjjlb(string xmid, string sclc)
        {
            // Returns jbrq, jllx and the handling user's name for each record of this project and
            // round. The left join keeps records whose jbr has no g_user row, leaving UserName
            // null, and with no ORDER BY the row order is not defined.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            string sql = @"select a.jbrq,a.jllx,b.UserName   
                           from scgl_zzfwtjjlb as a 
                           left join g_user as b on a.jbr=b.UserID 
                           where xmid=@xmid and sclc =@sclc ";
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询上传人身份
        /// </summary>
        public string ReadSchzrsf(string xmid, string xmsczy_com)
        {
            // The WHERE fixes scr_sf to '0', so a match can only return '0'; in effect the result
            // tells whether this specialty has a scr_sf '0' assignment on the project.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            string sql = @"
SELECT scr_sf FROM scgl_rwfp as a WHERE a.xmid = @xmid  and a.xmsczy_com = @xmsczy_com  and a.scr_sf = '0' ";
            param.Add("@xmid", xmid);
            param.Add("@xmsczy_com", xmsczy_com);

            return DB.ExeSqlForString(sql, param);
        }

        /// <summary>
        /// @SV V1.0 查询上传记录，用于判断该专业是否可提交技审复核
        /// </summary>
        public DataTable Readscjl(string xmid,string sclc_com)
        {
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            // The first branch takes specialties whose scr_sf '0' record passed (scjl 100 or 70)
            // in an earlier round; the second takes those whose record in the current round has
            // sjzt 50, with a NULL sjzt counted as '0'. UNION removes duplicates, so with sclc_com
            // 2 a specialty that passed in round 1 and has sjzt 50 in round 2 appears once.
            string sql = @"
SELECT a.xmsczy_com 
FROM scgl_scjlb as a 
WHERE a.xmid =@xmid and a.sclc < @sclc_com and a.scr_sf = '0' and (scjl = 100 or scjl=70)
UNION 
SELECT a.xmsczy_com 
FROM scgl_scjlb as a 
WHERE a.xmid =@xmid and a.sclc = @sclc_com and  a.scr_sf = '0' AND ISNULL(a.sjzt,'0') = 50 
";
            param.Add("@xmid", xmid);
            param.Add("@sclc_com", sclc_com);
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询审查阶段状态
        /// </summary>
        public DataTable ReadXmjdzt(string xmid, string sclc)
        {
            // Returns one row per matching round, with the status of each stage defaulting to '0'.
            // Columns wrapped in "case when a.sclc=b.sclc" hold the project's later-stage status
            // only when the requested round is the project's current round and read 0 for any
            // other round. SJDW takes kcdw_mc for categories FK and SK and sjdw_mc otherwise. RWFP
            // and YSSC both come from rwfp_sjzt. SGTSC_DataExRealation is joined on xmid alone, so
            // several rows there for one project repeat the result row.
            string sql = @"
SELECT 
a.jsdw_mc AS JSDW,
case gclb_com when 'FK' then a.kcdw_mc when 'SK' then a.kcdw_mc else a.sjdw_mc end  AS SJDW,
b.sc_bsrq AS SCBSRQ,
b.tz_scrq AS TZSCRQ,
ISNULL(b.DataState,'0') AS XMJS,
ISNULL(a.lslx,'施工图审查') AS LSLX,
ISNULL(a.csfp_sjzt,'0') AS CSFP,
ISNULL(a.rwfp_sjzt,'0') AS RWFP,
ISNULL(a.rwfp_sjzt,'0') AS YSSC,
ISNULL(b.sc_sjzt,'0') AS YSHZ,
ISNULL(a.mjhs_sjzt,'0') AS MJHS,
ISNULL(a.scsf_sjzt,'0') AS STSF,
ISNULL(b.yjsxhsjzt,'0') AS YJSXH,
ISNULL(b.yjscssjzt,'0') AS YJSCS,
ISNULL(b.yjsshsjzt,'0') AS YJSSH,
ISNULL(b.ccyjsffsjzt,'0') AS CCYJSFF,
ISNULL(b.yjsffsjzt,'0') AS YSYJSFF,
ISNULL(a.jsfwqr_sjzt,'0') AS JSFWQR,
ISNULL(a.jsxfh_sjzt,'0') AS JSFWFH,
case when a.sclc=b.sclc then ISNULL(a.zcxcl_shsjzt,'0') else 0 end AS zcxcl_shsjzt,
case when a.sclc=b.sclc then ISNULL(a.schg_cssjzt,'0') else 0 end AS schg_cssjzt,
case when a.sclc=b.sclc then ISNULL(a.kcsjryCheck_sjzt,'0') else 0 end AS kcsjryCheck_sjzt,

case when a.sclc=b.sclc then ISNULL(a.gzsblsjzt,'0') else 0 end AS gzsblsjzt,

case when a.sclc=b.sclc then ISNULL(a.schg_jbsjzt_special,'0') else 0 end AS schg_jbsjzt_special,
case when a.sclc=b.sclc then ISNULL(a.schg_xhsjzt_special,'0') else 0 end AS schg_xhsjzt_special,
case when a.sclc=b.sclc then ISNULL(a.schg_shsjzt_special,'0') else 0 end AS schg_shsjzt_special,
case when a.sclc=b.sclc then ISNULL(a.schg_spsjzt,'0') else 0 end AS schg_spsjzt,
case when a.sclc=b.sclc then ISNULL(a.schg_sjzt,'0') else 0 end AS HGZFF,

case when a.sclc=b.sclc then ISNULL(c.RecID,'0') else 0 end AS sjts,
case when a.sclc=b.sclc then ISNULL(a.gz_sjzt,'0') else 0 end AS HGTZQZ,
case when a.sclc=b.sclc then ISNULL(a.gd_sjzt,'0') else 0 end AS STGD,
CSFPR.UserName AS CSFPJBR,
CSJBR.UserName AS CSJSJBR,
JBR.UserName AS JSJBR,
RWFPR.UserName AS FPR,
GZSBL.UserName AS GZSBLJBR,
a.gzsblrq as GZSBLRQ,
XMHZR.xm AS HZR,
a.rwfp_rq AS FPRQ,
HSR1.xm AS FHSR,
a.mjhs_rq AS HSRQ,
SFR.UserName AS STFR,
a.scsf_sfrq AS SFRQ,
a.csfp_rq AS CSFPRQ,
b.sc_csjsrq AS CSJSRQ,
b.sc_jsrq AS JSRQ,
b.sc_hzrq AS HZRQ,
b.yjsxhrq AS XHRQ,
b.yjscsrq AS CSRQ,
b.yjsshrq1 AS SHRQ1,
b.yjsshrq AS SHRQ,
b.ccyjsffrq AS CCFFRQ,
b.yjsffrq AS FFRQ,
YJSXH.UserName AS YJSXHR,
YJSCS.UserName AS YJSCSR,
YJSSH.UserName AS YJSSHR,
YJSSH1.UserName AS YJSSHR1,
CCYJSFF.UserName AS CCYJSFFJBR,
YJSFF.UserName AS YJSFFR,
ZCXCLSHR.UserName AS ZCXCLSHR,
a.zcxcl_shrq AS ZCXCLSHRQ,
SCHGCSR.UserName AS SCHGCSR,
a.schg_csrq AS SCHGCSRQ,
KCSJRYCHECK.UserName AS KCSJRYCHECKR,
a.kcsjryCheck_hdrq as CheckHDRQ,
c.tsrq,SJTS.UserName as TSR,
SCHGJBR.UserName AS SCHGJBR,
a.schg_jbrq_special as SCHGJBRQ,
SCHGXHR.UserName AS SCHGXHR,
a.schg_xhrq_special as SCHGXHRQ,
SCHGSHR.UserName AS SCHGSHR,
a.schg_shrq_special AS SCHGSHRQ,
SCHGSPR.UserName AS SCHGSPR,
a.schg_hgspfrq AS SCHGSPRQ,
HGZFFR.UserName AS SCHGFFR,
a.schg_hgsffrq AS SCHGFFRQ,
HGTZQZR.UserName AS HGTZQZR,
a.gz_jbrq AS HGTZQZRQ,
a.jsfwqr_rq AS JSFWQRRQ,
GDR.UserName AS STGDR,
JSFWQRR.UserName AS JSFWQRR,
a.gd_jbrq AS STGDRQ,
b.sclc,b.scjl 
FROM scgl_xmxx as a
LEFT JOIN scgl_sclc as b on a.xmid=b.xmid
LEFT JOIN SGTSC_DataExRealation as c on a.xmid=c.xmid
LEFT JOIN g_User AS CSFPR ON CSFPR.UserID = a.csfp_fpr
LEFT JOIN g_User AS CSJBR ON CSJBR.UserID = b.csjs_jbr
LEFT JOIN g_User AS JBR ON JBR.UserID = b.js_jbr
LEFT JOIN g_User AS RWFPR ON RWFPR.UserID =a.rwfp_fpr
LEFT JOIN jggl_scry AS XMHZR ON XMHZR.scrID =a.scxmfzrID
LEFT JOIN jggl_scry AS HSR1 ON HSR1.scrID =a.mjhsrID_1
LEFT JOIN g_User AS SFR ON SFR.UserID = a.scsf_jbr
LEFT JOIN g_User AS ZCXCLSHR ON ZCXCLSHR.UserID = a.zcxcl_shr
LEFT JOIN g_User AS SCHGCSR ON SCHGCSR.UserID = a.schg_csr
LEFT JOIN g_User AS SCHGJBR ON SCHGJBR.UserID = a.schg_jbr_special
LEFT JOIN g_User AS SCHGXHR ON SCHGXHR.UserID = a.schg_xhr_special
LEFT JOIN g_User AS SCHGSHR ON SCHGSHR.UserID = a.schg_shr_special
LEFT JOIN g_User AS SCHGSPR ON SCHGSPR.UserID = a.schg_spr
LEFT JOIN g_User AS HGZFFR ON HGZFFR.UserID = a.schg_jbr
LEFT JOIN g_User AS HGTZQZR ON HGTZQZR.UserID = a.gz_jbr
LEFT JOIN g_User AS GDR ON GDR.UserID = a.gd_jbr
LEFT JOIN g_User AS JSFWQRR ON JSFWQRR.UserID =a.jsfwqr_czr
LEFT JOIN g_User AS YJSXH ON YJSXH.UserID = b.yjsxhrid
LEFT JOIN g_User AS YJSCS ON YJSCS.UserID = b.yjscsrid
LEFT JOIN g_User AS YJSSH ON YJSSH.UserID = b.yjsshrid
LEFT JOIN g_User AS YJSSH1 ON YJSSH1.UserID = b.yjsshrid1
LEFT JOIN g_User AS CCYJSFF ON CCYJSFF.UserID = b.ccyjsffjbr
LEFT JOIN g_User AS YJSFF ON YJSFF.UserID = b.yjsffrid
LEFT JOIN g_User AS KCSJRYCHECK ON KCSJRYCHECK.UserID = a.kcsjryCheck_jbr
LEFT JOIN g_User AS SJTS ON SJTS.UserID = c.tsr 
LEFT JOIN g_User AS GZSBL ON GZSBL.UserID = a.gzsbljbr
WHERE a.xmid = @xmid and b.sclc=@sclc";
            // Parameters are named, so binding them after the SQL text is built is fine; names
            // must match @xmid and @sclc in the text.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询审查阶段状态-建设单位老接口
        ///
        /// 2013.8.22，增加返修返工,2015.7.13 施工图变更，虚拟图章
        /// </summary>
        public DataTable ReadXmjdzt_Jsdw_Old(string xmid, string sclc)
        {
            // Returns a narrower column set for the older construction-unit interface, with its
            // own aliases (HGZCS, HGZSP, SPR from yjssprid, and others); callers read these names,
            // so renaming an alias breaks them. There is no SGTSC_DataExRealation join, so no sjts
            // column and no repeated rows from that table.
            string sql = @"
SELECT 
a.jsdw_mc AS JSDW,
case gclb_com when 'FK' then a.kcdw_mc when 'SK' then a.kcdw_mc else a.sjdw_mc end  AS SJDW,
b.sc_bsrq AS SCBSRQ,
b.tz_scrq AS TZSCRQ,
ISNULL(b.DataState,'0') AS XMJS,
ISNULL(a.lslx,'施工图审查') AS LSLX,
ISNULL(a.rwfp_sjzt,'0') AS RWFP,
ISNULL(a.rwfp_sjzt,'0') AS YSSC,
ISNULL(b.sc_sjzt,'0') AS YSHZ,
ISNULL(a.mjhs_sjzt,'0') AS MJHS,
ISNULL(a.scsf_sjzt,'0') AS STSF,
ISNULL(b.yjsffsjzt,'0') AS YSYJSFF,
ISNULL(b.yjscssjzt,'0') AS YJSCS,
ISNULL(b.yjsshsjzt,'0') AS YJSSH,
ISNULL(b.yjsspsjzt,'0') AS YJSSP,
case when a.sclc=b.sclc then ISNULL(a.zcxcl_shsjzt,'0') else 0 end AS ZCXCLSH,
case when a.sclc=b.sclc then ISNULL(a.schg_cssjzt,'0') else 0 end AS HGZCS,
case when a.sclc=b.sclc then ISNULL(a.schg_shsjzt_special,'0') else 0 end AS HGZSH_special,
case when a.sclc=b.sclc then ISNULL(a.schg_spsjzt,'0') else 0 end AS HGZSP,
case when a.sclc=b.sclc then ISNULL(a.schg_sjzt,'0') else 0 end AS HGZFF,
case when a.sclc=b.sclc then ISNULL(a.gz_sjzt,'0') else 0 end AS HGTZQZ,
case when a.sclc=b.sclc then ISNULL(a.gd_sjzt,'0') else 0 end AS STGD,
CSJBR.UserName AS CSJSJBR,
JBR.UserName AS JSJBR,
RWFPR.UserName AS FPR,
XMHZR.xm AS HZR,
YJSFF.UserName AS YJSFFR,
b.sc_csjsrq AS CSJSRQ,
b.sc_jsrq AS JSRQ,
a.rwfp_rq AS FPRQ,
HSR1.xm AS FHSR,
b.sc_hzrq AS HZRQ,
a.mjhs_rq AS HSRQ,
SFR.UserName AS STFR,
a.scsf_sfrq AS SFRQ,
b.yjsffrq AS FFRQ,
b.yjscsrq AS CSRQ,
CSR.UserName AS CSR,
b.yjsshrq AS  SHRQ,
YJSSH.UserName AS SHR,
b.yjssprq AS  SPRQ,
YJSSP.UserName AS SPR,
ZCXCLSHR.UserName AS ZCXCLSHR,
a.zcxcl_shrq AS ZCXCLSHRQ,
SCHGCSR.UserName AS SCHGCSR,
a.schg_csrq AS SCHGCSRQ,
HGZSHR_Special.UserName as SCHGSHR_Special,
a.schg_shrq_special AS SCHGSHRQ_Special,
HGZSPR.UserName AS SCHGSPR,
a.schg_hgspfrq AS SCHGSPRQ,
HGZFFR.UserName AS SCHGFFR,
a.schg_hgsffrq AS SCHGFFRQ,
HGTZQZR.UserName AS HGTZQZR,
a.gz_jbrq AS HGTZQZRQ,
GDR.UserName AS STGDR,
a.gd_jbrq AS STGDRQ,
b.sclc
FROM scgl_xmxx as a
LEFT JOIN scgl_sclc as b on a.xmid=b.xmid
LEFT JOIN g_User AS CSJBR ON CSJBR.UserID = b.csjs_jbr
LEFT JOIN g_User AS JBR ON JBR.UserID = b.js_jbr
LEFT JOIN g_User AS RWFPR ON RWFPR.UserID =a.rwfp_fpr
LEFT JOIN jggl_scry AS XMHZR ON XMHZR.scrID =a.scxmfzrID
LEFT JOIN jggl_scry AS HSR1 ON HSR1.scrID =a.mjhsrID_1
LEFT JOIN g_User AS SFR ON SFR.UserID = a.scsf_jbr
LEFT JOIN g_User AS CSR ON CSR.UserID = b.yjscsrid
LEFT JOIN g_User AS YJSSP ON YJSSP.UserID = b.yjssprid
LEFT JOIN g_User AS ZCXCLSHR ON ZCXCLSHR.UserID = a.zcxcl_shr
LEFT JOIN g_User AS SCHGCSR ON SCHGCSR.UserID = a.schg_csr
LEFT JOIN g_User AS HGZSHR_Special ON HGZSHR_Special.UserID = a.schg_shr_special
LEFT JOIN g_User AS HGZSPR ON HGZSPR.UserID = a.schg_spr
LEFT JOIN g_User AS HGZFFR ON HGZFFR.UserID = a.schg_jbr
LEFT JOIN g_User AS HGTZQZR ON HGTZQZR.UserID = a.gz_jbr
LEFT JOIN g_User AS GDR ON GDR.UserID = a.gd_jbr
LEFT JOIN g_User AS YJSFF ON YJSFF.UserID = b.yjsffrid
LEFT JOIN g_User AS YJSSH ON YJSSH.UserID = b.yjsshrid
WHERE a.xmid = @xmid and b.sclc=@sclc";

            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);

            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询当前阶段信息
        ///
        /// 2013.8.21，sclc为第0轮，流程状态不能为第1阶段。参数字段有修改
        /// </summary>
        public DataTable ReadCurrentStep(string xmid, string sclc, string gclb_com, string gczlb_com, string sfbgxm, string clsfqq, string sfhmxm, string sfBIM)
        {
            // Each string holds an optional WHEN clause and starts empty; when a rule below leaves
            // one empty, its placeholder in the CASE is blank and that step is never returned.
            string schg_jbsjzt = "";
            string schg_csjbsjzt = "";
            string kc = "";
            string schg_kc = "";
            string jsfw = "";
            string jsfw_pd = "";
            string gzsbl_pd = "";
            // Categories XFZX and LSTZ and exempt projects (sfhmxm "1") get none of steps 11, 12,
            // 14 to 17 and 19. Within this branch step 11 also needs clsfqq and sfBIM not "1",
            // while step 12 needs only sfBIM not "1".
            if (gclb_com != "XFZX" && gclb_com != "LSTZ" && sfhmxm != "1")
            {
                if (clsfqq != "1" && sfBIM != "1")
                {
                    schg_jbsjzt = " WHEN (a.scjl = 70 or a.scjl = 100) AND ISNULL(b.zcxcl_shsjzt,0) !=100 THEN 11 ";
                }
                if (sfBIM != "1")
                {
                    schg_csjbsjzt = " WHEN ISNULL(b.schg_cssjzt,0) !=100 THEN 12  ";
                }
                jsfw = " WHEN ISNULL(b.schg_jbsjzt_special,0) != 100 THEN 14 WHEN ISNULL(b.schg_xhsjzt_special,0) != 100 THEN 15 WHEN ISNULL(b.schg_shsjzt_special,0) != 100 THEN 16 WHEN ISNULL(b.schg_spsjzt,0) != 100 THEN 17 ";
                jsfw_pd = " WHEN ISNULL(b.schg_sjzt,0) != 100 THEN 19  ";
            }
            // Steps 13 and 18 apply only outside categories JK, LJ, JC, XFZX, LSTZ and JG, with
            // gczlb_com not "29" and no change, exempt or BIM flag. For example, gclb_com "JG"
            // drops both steps.
            if (gclb_com != "JK" && gclb_com != "LJ" && gclb_com != "JC" && gclb_com != "XFZX" && gclb_com != "LSTZ" && gczlb_com != "29" && sfbgxm != "1" && sfhmxm != "1" && sfBIM != "1" && gclb_com != "JG")
            {
                kc = " WHEN ISNULL(b.kcsjryCheck_sjzt,0) !=100 THEN 13  ";
                schg_kc = " WHEN ISNULL(c.RecID,'0') = 0 THEN 18";
            }
            // Step 20 is tested for every category except LJ and JC, unless the project is exempt.
            if (gclb_com != "LJ" && gclb_com != "JC" && sfhmxm != "1")
            {
                gzsbl_pd = " WHEN ISNULL(b.gz_sjzt,0) = 0 THEN 20  ";
            }
            string sql = string.Empty;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            // Round 0 also maps DataState 0 to step 1 and 50 and -50 to step 3, and adds step 4
            // (rwfp_sjzt), step 9 (yjsffsjzt) and a Csfp_sjzt = 0 test giving 11; later rounds
            // start step 1 at DataState 10 and have no steps 4 or 9. Csfp_sjzt is tested before
            // DataState 40, so a value of 0 there wins over step 3; a NULL Csfp_sjzt has no ISNULL
            // and does not match.
            if (sclc == "0")
            {
                // Traced: round 0, DataState 100, rwfp_sjzt 1, sc_sjzt 1 and yjsxhsjzt 50 fall
                // through steps 1 to 5, and 50 != 100 returns 6.
                sql = @"
SELECT CASE WHEN a.DataState=0 or a.DataState=10 or a.DataState=-20  THEN 1 WHEN a.DataState=20 or a.DataState=-40 THEN 2 WHEN b.Csfp_sjzt=0 THEN 11
WHEN a.DataState=40 or a.DataState=50 or a.DataState=-50 THEN 3 WHEN ISNULL(b.rwfp_sjzt,0) = 0 THEN 4 WHEN ISNULL(a.sc_sjzt,0) = 0  THEN 5 WHEN ISNULL(a.yjsxhsjzt,0) !=100 THEN 6   WHEN ISNULL(a.yjscssjzt,0) != 100 THEN 7 WHEN ISNULL(a.yjsshsjzt,0) !=100 THEN 8 
WHEN ISNULL(a.yjsffsjzt,0) !=100 THEN 9  {0} {1} {2} {3} {4} {5} {6} WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 21 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
LEFT JOIN SGTSC_DataExRealation as c on b.xmid=c.xmid
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }
            else
            {
                sql = @"
SELECT CASE WHEN a.DataState=10 or a.DataState=-20  THEN 1 WHEN a.DataState=20 or a.DataState=-40 THEN 2 WHEN a.DataState=40  THEN 3 WHEN ISNULL(a.sc_sjzt,0) = 0 THEN 5 WHEN ISNULL(a.yjsxhsjzt,0) !=100 THEN 6   WHEN ISNULL(a.yjscssjzt,0) != 100 THEN 7 WHEN ISNULL(a.yjsshsjzt,0) !=100 THEN 8                      
{0} {1} {2} {3} {4} {5} {6}  WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 21 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
LEFT JOIN SGTSC_DataExRealation as c on b.xmid=c.xmid
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }
            // Arguments fill {0} to {6} in order, which sets the precedence of the optional steps:
            // 11, 12, 13, 14 to 17, 18, 19, 20, then 21. When every WHEN fails, including a
            // gd_sjzt that is set, currentStep is NULL. A literal brace added to the SQL text
            // would have to be doubled for string.Format. A missing round row yields an empty
            // table.
            sql = string.Format(sql, schg_jbsjzt, schg_csjbsjzt, kc, jsfw, schg_kc, jsfw_pd, gzsbl_pd);
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询当前阶段信息
        /// </summary>
        public DataTable ReadCurrentStep_Jsfwzz(string xmid, string sclc, string gclb_com, string gczlb_com)
        {
            // Holds six optional clauses with the same meaning as in ReadCurrentStep, but none
            // depends on change, exempt or BIM flags.
            string schg_csjbsjzt = "";
            string kc = "";
            string schg_kc = "";
            string jsfw = "";
            string jsfw_pd = "";
            // Categories XFZX and LSTZ skip steps 12, 14 to 17 and 19.
            if (gclb_com != "XFZX" && gclb_com != "LSTZ")
            {
                schg_csjbsjzt = " WHEN ISNULL(b.schg_cssjzt,0) !=100 THEN 12  ";
                jsfw = " WHEN ISNULL(b.schg_jbsjzt_special,0) != 100 THEN 14 WHEN ISNULL(b.schg_xhsjzt_special,0) != 100 THEN 15 WHEN ISNULL(b.schg_shsjzt_special,0) != 100 THEN 16 WHEN ISNULL(b.schg_spsjzt,0) != 100 THEN 17 ";
                jsfw_pd = " WHEN ISNULL(b.schg_sjzt,0) != 100 THEN 19  ";
            }
            // Steps 13 and 18 need a category outside JK, LJ, JC, XFZX and LSTZ and gczlb_com not
            // "29"; JG is not excluded here.
            if (gclb_com != "JK" && gclb_com != "LJ" && gclb_com != "JC" && gclb_com != "XFZX" && gclb_com != "LSTZ" && gczlb_com != "29")
            {
                kc = " WHEN ISNULL(b.kcsjryCheck_sjzt,0) !=100 THEN 13  ";
                schg_kc = " WHEN ISNULL(c.RecID,'0') = 0 THEN 18";
            }
            string gzsblsjzt = "";
            // Step 20 is skipped only for LJ and JC.
            if (gclb_com != "LJ" && gclb_com != "JC")
            {
                gzsblsjzt = " WHEN ISNULL(b.gz_sjzt,0) = 0 THEN 20  ";
            }
            string sql = string.Empty;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            // The fixed prefix tests, in this order, step 11, then jsxfh (5), jsfwqr (10), then 6,
            // 7 and 8; DataState is never tested, so the round's own state does not affect the
            // result. Step 9 reads yjsffsjzt from d, the round-0 row, so for sclc "2" it still
            // reflects round 0's issuance.
            sql = @"
SELECT CASE WHEN (a.scjl = 70 or a.scjl = 100) AND ISNULL(b.zcxcl_shsjzt,0) !=100 THEN 11 WHEN ISNULL(b.jsxfh_sjzt,0) !=100 THEN 5 WHEN ISNULL(b.jsfwqr_sjzt,0) !=100 THEN 10 WHEN ISNULL(a.yjsxhsjzt,0) !=100 THEN 6 WHEN ISNULL(a.yjscssjzt,0) != 100 THEN 7 WHEN ISNULL(a.yjsshsjzt,0) !=100 THEN 8 
WHEN ISNULL(d.yjsffsjzt,0) !=100 THEN 9 {0} {1} {2} {3} {4} {5} WHEN ISNULL(b.gd_sjzt,0) = 0 THEN 21 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
LEFT JOIN SGTSC_DataExRealation as c on b.xmid=c.xmid
LEFT JOIN scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            // Six arguments for {0} to {5}; their order sets the precedence 12, 13, 14 to 17, 18,
            // 19, 20.
            sql = string.Format(sql, schg_csjbsjzt, kc, jsfw, schg_kc, jsfw_pd, gzsblsjzt);
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询当前阶段信息
        ///
        /// 2013.8.21，sclc为第0轮，流程状态不能为第1阶段。参数字段有修改
        /// </summary>
        public DataTable ReadCurrentStep_Jsdw(string xmid, string sclc, string gclb_com, string gczlb_com, string sfbgxm,string clsfqq,string sfhmxm,string sfBIM)
        {
            // Same selection rules and query shape as ReadCurrentStep, but several steps share a
            // code: 6, 7 and 8 all return 8, 14 and 15 return 15, 16 and 17 return 17, step 13
            // returns 15 and step 18 returns 19, and the zcxcl clause returns 12. Callers
            // therefore get coarser stages.
            string schg_jbsjzt = "";
            string schg_csjbsjzt = "";
            string kc = "";
            string schg_kc = "";
            string jsfw = "";
            string jsfw_pd = "";
            string gzsbl_pd = "";
            // Same exclusions as ReadCurrentStep: categories XFZX and LSTZ and exempt projects
            // drop these clauses, with the clsfqq and sfBIM checks inside.
            if (gclb_com != "XFZX" && gclb_com != "LSTZ" && sfhmxm != "1")
            {
                if (clsfqq != "1" && sfBIM != "1")
                {
                    schg_jbsjzt = " WHEN (a.scjl = 70 or a.scjl = 100) AND ISNULL(b.zcxcl_shsjzt,0) !=100 THEN 12 ";
                }
                if (sfBIM != "1")
                {
                   schg_csjbsjzt = " WHEN ISNULL(b.schg_cssjzt,0) !=100 THEN 12  ";
                }
                jsfw = " WHEN ISNULL(b.schg_jbsjzt_special,0) != 100 THEN 15 WHEN ISNULL(b.schg_xhsjzt_special,0) != 100 THEN 15 WHEN ISNULL(b.schg_shsjzt_special,0) != 100 THEN 17 WHEN ISNULL(b.schg_spsjzt,0) != 100 THEN 17 ";
                jsfw_pd = " WHEN ISNULL(b.schg_sjzt,0) != 100 THEN 19  ";
            }
            // Unlike ReadCurrentStep, category JG does not exclude these clauses.
            if (gclb_com != "JK" && gclb_com != "LJ" && gclb_com != "JC" && gclb_com != "XFZX" && gclb_com != "LSTZ" && gczlb_com != "29" && sfbgxm != "1" && sfhmxm != "1" && sfBIM != "1")
            {
                kc = " WHEN ISNULL(b.kcsjryCheck_sjzt,0) !=100 THEN 15  ";
                schg_kc = " WHEN ISNULL(c.RecID,'0') = 0 THEN 19";
            }
            // Step 20 is skipped for LJ, JC and exempt projects.
            if (gclb_com != "LJ" && gclb_com != "JC" && sfhmxm != "1")
            {
                gzsbl_pd = " WHEN ISNULL(b.gz_sjzt,0) = 0 THEN 20  ";
            }
            string sql = string.Empty;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            // Round 0 has no Csfp_sjzt test. In later rounds the yjsshsjzt test also needs scjl 70
            // or 100, so a round with another scjl moves past it straight to the optional steps.
            if (sclc == "0")
            {
                sql = @"
SELECT CASE WHEN a.DataState=0 or a.DataState=10 or a.DataState=-20  THEN 1 WHEN a.DataState=20 or a.DataState=-40   THEN 2 WHEN a.DataState=40 or a.DataState=50 or a.DataState=-50 THEN 3 WHEN ISNULL(b.rwfp_sjzt,0) = 0 THEN 4 WHEN ISNULL(a.sc_sjzt,0) = 0  THEN 5 WHEN ISNULL(a.yjsxhsjzt,0) !=100 THEN 8   WHEN ISNULL(a.yjscssjzt,0) != 100 THEN 8 WHEN ISNULL(a.yjsshsjzt,0) !=100 THEN 8 
WHEN ISNULL(a.yjsffsjzt,0) !=100 THEN 9  {0} {1} {2} {3} {4} {5} {6} WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 21 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
LEFT JOIN SGTSC_DataExRealation as c on b.xmid=c.xmid
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }
            else
            {
                sql = @"
SELECT CASE WHEN a.DataState=10 or a.DataState=-20  THEN 1 WHEN a.DataState=20 or a.DataState=-40 THEN 2 WHEN a.DataState=40  THEN 3 WHEN ISNULL(a.sc_sjzt,0) = 0 THEN 5 WHEN ISNULL(a.yjsxhsjzt,0) !=100 THEN 8   WHEN ISNULL(a.yjscssjzt,0) != 100 THEN 8 WHEN (a.scjl = 70 or a.scjl = 100) and ISNULL(a.yjsshsjzt,0) !=100 THEN 8                      
{0} {1} {2} {3} {4} {5} {6}  WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 21 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
LEFT JOIN SGTSC_DataExRealation as c on b.xmid=c.xmid
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }
            // Seven arguments fill {0} to {6} in the same order as in ReadCurrentStep.
            sql = string.Format(sql, schg_jbsjzt, schg_csjbsjzt, kc, jsfw, schg_kc, jsfw_pd, gzsbl_pd);
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询当前阶段信息-老接口
        ///
        /// 2013.8.21，sclc为第0轮，流程状态不能为第1阶段。参数字段有修改
        /// </summary>
        public DataTable ReadCurrentStep_Jsdw_Old(string xmid, string sclc, string gclb_com, string gczlb_com, string sfbgxm)
        {
            // Uses a separate numbering (16, 17, 1, 2, 3 ...). The single optional clause returns
            // 30 for categories FK, JC, JK and SK, gczlb_com "29" or change projects, the reverse
            // of the newer methods, which add their special steps for other categories.
            string jsfw = "";

            // Tests here use = 0 rather than != 100, so any non-zero status counts as done:
            // schg_spsjzt 50 passes here, while ReadCurrentStep returns 17 for it.
            if (gclb_com == "FK" || gclb_com == "JC" || gclb_com == "JK" || gclb_com == "SK" || gczlb_com == "29" || sfbgxm == "1")
            {
                jsfw = " WHEN ISNULL(b.schg_jbsjzt_special,0) = 0 THEN 30 WHEN ISNULL(b.schg_shsjzt_special,0) = 0 THEN 30  ";
            }
            string sql = string.Empty;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            // Round 0 adds the task-assignment, yjssh, yjscs and yjsff steps (2, 5, 24, 8), with
            // yjsshsjzt tested before yjscssjzt; later rounds go from step 3 straight to the
            // certificate steps.
            if (sclc == "0")
            {
                sql = @"
SELECT CASE WHEN a.DataState=10 or a.DataState=-20  THEN 16 WHEN a.DataState=20 or a.DataState=-40   THEN 17 WHEN a.DataState=40 or a.DataState=50 or a.DataState=-50 THEN 1 WHEN ISNULL(b.rwfp_sjzt,0) = 0 THEN 2 WHEN ISNULL(a.sc_sjzt,0) = 0  THEN 3 WHEN ISNULL(a.yjsshsjzt,0) = 0 THEN 5   WHEN ISNULL(a.yjscssjzt,0) = 0 THEN 24
WHEN ISNULL(a.yjsffsjzt,0) = 0 THEN 8 WHEN ISNULL(b.schg_cssjzt,0) = 0 THEN 19 {0} WHEN ISNULL(b.schg_spsjzt,0) = 0 THEN 14 WHEN ISNULL(b.schg_sjzt,0) = 0 THEN 28  WHEN ISNULL(b.gz_sjzt,0) = 0 THEN 29 WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 15 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }
            else
            {
                sql = @"
SELECT CASE WHEN a.DataState=10 or a.DataState=-20  THEN 16 WHEN a.DataState=20 or a.DataState=-40 THEN 17 WHEN a.DataState=40  THEN 1 WHEN ISNULL(a.sc_sjzt,0) = 0 THEN 3 WHEN ISNULL(b.schg_cssjzt,0) = 0 THEN 19 {0}
  WHEN ISNULL(b.schg_spsjzt,0) = 0 THEN 14 WHEN ISNULL(b.schg_sjzt,0) = 0 THEN 28  WHEN ISNULL(b.gz_sjzt,0) = 0 THEN 29  WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 15 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }
            // Only {0} is in either template, so one argument fills it.
            sql = string.Format(sql, jsfw);
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询当前阶段信息
        /// </summary>
        public DataTable ReadLsCurrentStep(string xmid, string sclc)
        {
            // Takes no conditional clauses. Round 0 tests yjsshsjzt (5) before yjscssjzt (24).
            // Later rounds return 20, 21 and 22 for yjscs, yjssh and yjsff in that order, so the
            // same unfinished stage gets a different number depending on the round.
            string sql = string.Empty;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            if (sclc == "0")
            {
                sql = @"
SELECT CASE WHEN a.DataState=10 or a.DataState=-20 THEN 16 WHEN a.DataState=20 or a.DataState=-40 THEN 17 WHEN a.DataState=40  THEN 1 WHEN ISNULL(b.rwfp_sjzt,0) = 0 THEN 2 WHEN ISNULL(a.sc_sjzt,0) = 0  THEN 3 WHEN ISNULL(a.yjsshsjzt,0) = 0 THEN 5  WHEN ISNULL(a.yjscssjzt,0) = 0 THEN 24
WHEN ISNULL(a.yjsffsjzt,0) = 0  THEN 8  WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 15 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }
            else
            {
                sql = @"
SELECT CASE WHEN a.DataState=10 or a.DataState=-20 THEN 16 WHEN a.DataState=20 or a.DataState=-40 THEN 17 WHEN a.DataState=40  THEN 1 WHEN ISNULL(a.sc_sjzt,0) = 0 THEN 3
WHEN ISNULL(a.yjscssjzt,0) = 0 THEN 20
WHEN ISNULL(a.yjsshsjzt,0) = 0 THEN 21  
WHEN ISNULL(a.yjsffsjzt,0) = 0 THEN 22 
WHEN  ISNULL(b.gd_sjzt,0) = 0 THEN 15 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            }

            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// @SV V1.0 查询当前阶段信息
        /// </summary>
        public DataTable ReadXFZXCurrentStep(string xmid, string sclc)
        {
            // The same CASE serves every round. After step 8, step 29 is returned only when scjl
            // is 100 or 70 and gz_sjzt is 0, and step 15 only when scjl is 80 and gd_sjzt is 0;
            // for example, scjl 70 with gz_sjzt set gives NULL even while gd_sjzt is 0.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            string sql = @"
SELECT 
CASE WHEN a.DataState=10 or a.DataState=-20  THEN 16 
WHEN a.DataState=20 or a.DataState=-40   THEN 17 
WHEN a.DataState=40 or a.DataState=50 or a.DataState=-50 THEN 1 
WHEN ISNULL(b.rwfp_sjzt,0) = 0 THEN 2 
WHEN ISNULL(a.sc_sjzt,0) = 0  THEN 3  
WHEN ISNULL(a.yjscssjzt,0) = 0 THEN 24
WHEN ISNULL(a.yjsffsjzt,0) = 0 THEN 8 
WHEN (a.scjl=100 or a.scjl=70) and ISNULL(b.gz_sjzt,0) = 0 THEN 29 
WHEN a.scjl=80 and ISNULL(b.gd_sjzt,0) = 0 THEN 15 END AS currentStep
FROM scgl_sclc AS a 
LEFT JOIN scgl_xmxx AS b on a.sclc = b.sclc AND a.xmid = b.xmid 
WHERE a.sclc = @sclc AND a.xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        #region @SV V1.0 查询建设工程项目信息
        /// <summary>
        /// @SV V1.0 查询建设工程项目信息
        /// </summary>
        public DataTable ReadXmxx(string xmid)
        {
            string sql = string.Empty;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            // Returns every project column, plus yjsffsjzt from the round-0 row and ccjg, which
            // reads '抽中' when yh_jg is NULL; a project without a round-0 row still returns with
            // yjsffsjzt NULL.
            sql = @"
SELECT a.*,c.yjsffsjzt,ISNULL(a.yh_jg,'抽中') as ccjg
FROM   scgl_xmxx  as a
LEFT JOIN scgl_sclc as c on a.xmid = c.xmid and c.sclc='0'
WHERE a.xmid = @xmid ";

            return DB.ExeSqlForDataTable(sql, param, "dt");
        }
        #endregion

        #region @SV V1.0 查询审查轮次信息
        /// <summary>
        /// @SV V1.0 查询审查轮次信息
        /// </summary>
        public DataTable ReadSclc(string xmid, string sclc)
        {
            string sql = string.Empty;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            param.Add("@sclc", sclc);
            // Returns all columns of one round row; an empty table means no such round.
            sql = @"
SELECT * from scgl_sclc WHERE xmid = @xmid and sclc = @sclc ";

            return DB.ExeSqlForDataTable(sql, param, "dt");
        }
        #endregion

        #region @SV V1.0 查询项目复审状况
        /// <summary>
        /// @SV V1.0 查询项目复审状况
        /// </summary>
        public DataTable ReadXmFszt(string xmid)
        {
            // Rows are ordered by Fs_sclc, and the sclc label joins the round into text, so an
            // fs_sclc of '3' gives '第3轮复审'.
            string sql = @"
SELECT a.Fs_ksrq as JSRQ,a.Fs_jssjzt as FSJS,a.Fs_yjsffrq as FSYJSFFRQ,a.Fs_yjsffsjzt as FSYJSFF,a.Fs_jsrq AS FSHZRQ,a.Fs_sjzt as FSHZ,b.UserName AS JSJBR,'第'+ a.fs_sclc+'轮复审' as sclc
FROM scgl_xmfsxx as a
LEFT JOIN g_User as b ON a.jbr = b.UserID
WHERE a.xmid =@xmid
ORDER BY a.Fs_sclc ";
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sql, param, "dt");
        }
        #endregion

        #region @SV V1.0 项目审查员信息
        /// <summary>
        /// @SV V1.0 项目审查员信息
        /// 2013.8.22，增加返修返工
        ///
        /// 非一审时，不查询以往轮次已通过的专业
        /// </summary>
        public DataTable ReadYsxx(string xmid, string sclc_com)
        {
            // For rounds after the first, sql2 leaves out specialties that passed (scjl 70 or 100)
            // with a scr_sf '0' record in an earlier round. Example: sclc_com "2" with a round-1
            // scjl 100 leaves that specialty out.
            string sql2 = string.Empty;
            if (sclc_com != "0")
            {
                sql2 = "and YSZY.xmsczy_com not in (select xmsczy_com from scgl_scjlb where xmid = @xmid and scr_sf = '0' and sclc < @sclc and (scjl= 70 or scjl = 100 ))";
            }
            // The sql2 filter sits in the YSZY join condition, so an excluded specialty gives YSZY
            // NULL, SCZY then finds no code, and "SCZY.CodeInfo is not null" removes the row. YSZY
            // yields one row per scr_sf '1' specialty; SCRID1 to SCRID4 pick the people with
            // scr_sf 1 to 4 and SCRID5 the scr_sf '0' person, and YS1 to YS5 give their submission
            // times in the requested round. Names other than FSCR default to '0'. Duplicate
            // assignment rows repeat result rows, and a project with no remaining specialties
            // returns an empty table.
            string sql = @"
SELECT X.*,SCR1.xm AS FSCR,ISNULL(SCR2.xm,'0') AS SSCR,ISNULL(SCR3.xm,'0') AS TSCR,ISNULL(SCR4.xm,'0') AS SCR4,ISNULL(SCR5.xm,'0') AS SCR5,SCZY.CodeInfo AS YSSCZY,YS1.tjsj AS FYSSJ,YS2.tjsj AS SYSSJ,YS3.tjsj AS TYSSJ,YS4.tjsj AS YSSJ4,YS5.tjsj AS YSSJ5,SCZY.Code AS YSSCZY_com
FROM scgl_xmxx AS X
LEFT JOIN scgl_rwfp AS YSZY ON YSZY.xmid = X.xmid  AND YSZY.scr_sf = '1' " + sql2 + @"
LEFT JOIN scgl_rwfp AS SCRID1 ON SCRID1.xmid = X.xmid   AND SCRID1.scr_sf = '1' AND SCRID1.xmsczy_com = YSZY.xmsczy_com
LEFT JOIN scgl_rwfp AS SCRID2 ON SCRID2.xmid = X.xmid   AND SCRID2.scr_sf = '2' AND SCRID2.xmsczy_com = YSZY.xmsczy_com
LEFT JOIN scgl_rwfp AS SCRID3 ON SCRID3.xmid = X.xmid   AND SCRID3.scr_sf = '3' AND SCRID3.xmsczy_com = YSZY.xmsczy_com
LEFT JOIN scgl_rwfp AS SCRID4 ON SCRID4.xmid = X.xmid   AND SCRID4.scr_sf = '4' AND SCRID4.xmsczy_com = YSZY.xmsczy_com
LEFT JOIN scgl_rwfp AS SCRID5 ON SCRID5.xmid = X.xmid   AND SCRID5.scr_sf = '0' AND SCRID5.xmsczy_com = YSZY.xmsczy_com
LEFT JOIN jggl_scry AS SCR1 ON SCR1.scrID = SCRID1.scr_ID
LEFT JOIN jggl_scry AS SCR2 ON SCR2.scrID = SCRID2.scr_ID
LEFT JOIN jggl_scry AS SCR3 ON SCR3.scrID = SCRID3.scr_ID
LEFT JOIN jggl_scry AS SCR4 ON SCR4.scrID = SCRID4.scr_ID
LEFT JOIN jggl_scry AS SCR5 ON SCR5.scrID = SCRID5.scr_ID
LEFT JOIN SGTSC_Code AS SCZY ON SCZY.Code = YSZY.xmsczy_com and SCZY.CodeType = '审查专业'
LEFT JOIN scgl_scjlb AS YS1 ON YS1.xmid = X.xmid AND YS1.xmsczy_com = SCRID1.xmsczy_com and YS1.scr_sf = SCRID1.scr_sf and YS1.sclc = @sclc 
LEFT JOIN scgl_scjlb AS YS2 ON YS2.xmid = X.xmid AND YS2.xmsczy_com = SCRID2.xmsczy_com and YS2.scr_sf = SCRID2.scr_sf and YS2.sclc = @sclc 
LEFT JOIN scgl_scjlb AS YS3 ON YS3.xmid = X.xmid AND YS3.xmsczy_com = SCRID3.xmsczy_com and YS3.scr_sf = SCRID3.scr_sf and YS3.sclc = @sclc
LEFT JOIN scgl_scjlb AS YS4 ON YS4.xmid = X.xmid AND YS4.xmsczy_com = SCRID4.xmsczy_com and YS4.scr_sf = SCRID4.scr_sf and YS4.sclc = @sclc
LEFT JOIN scgl_scjlb AS YS5 ON YS5.xmid = X.xmid AND YS5.xmsczy_com = SCRID5.xmsczy_com and YS5.scr_sf = SCRID5.scr_sf and YS5.sclc = @sclc
WHERE X.xmid = @xmid and SCZY.CodeInfo is not null
";
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            // sclc_com is bound as @sclc, which both sql2 and the YS1 to YS5 joins use.
            param.Add("@sclc", sclc_com);

            return DB.ExeSqlForDataTable(sql, param, "dt");
        }
        #endregion

        #region @SV V1.0 技术审查复核记录表
        /// <summary>
        /// @SV V1.0 技术审查复核记录表
        /// </summary>
        public DataTable ReadJsxfhjlb(string xmid)
        {
            // Returns one row per scr_sf '0' assignment and each matching review-check record for
            // its specialty, with SCR defaulting to '0'. Because every join is LEFT, an existing
            // project with no such assignment still returns one row of NULLs with SCR '0'; an
            // unknown xmid returns none.
            string sql = @"
SELECT ISNULL(SCR.xm,'0') AS SCR,jsxfhjlb.xmsczy_com ,jsxfhjlb.tjsj ,jsxfhjlb.xmsczy,jsxfhjlb.sjzt
FROM scgl_xmxx AS X
LEFT JOIN scgl_rwfp AS SCRID ON SCRID.xmid = X.xmid  AND SCRID.scr_sf = '0' 
LEFT JOIN jggl_scry AS SCR ON SCR.scrID = SCRID.scr_ID
LEFT JOIN scgl_jsxfhjlb AS jsxfhjlb ON jsxfhjlb.xmid = X.xmid AND jsxfhjlb.xmsczy_com = SCRID.xmsczy_com 
WHERE X.xmid = @xmid 
";
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }
        #endregion

    }
}
