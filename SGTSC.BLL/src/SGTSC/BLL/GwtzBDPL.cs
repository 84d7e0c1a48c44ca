/*
 * Builds status counts, announcement records and per-recipient message rows, all through the DB
 * operator that each instance creates in its constructor. Most methods run one fixed SQL
 * aggregate, mostly over scgl_xmxx and scgl_sclc. Each derives a status code per row and returns a
 * DataTable of SxCount and DataState pairs, one row per status that has at least one match. The
 * announcement methods handle Gwtz_SendInfo: an empty schema table from a 1=2 select gets one row
 * keyed by the current maximum id plus one, then is saved through DB.Update with the same select.
 * The message methods add Gwtz_ReceiveAddressList rows per recipient and later flip their read and
 * delete flags in place. The user-type filter in RetrieveGwtzMoreList reads WorkUser, which only
 * the AppUser constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8.Data;
using Bigdesk8;
using Bigdesk8.Security;
using System.Data;
using SGTSC.DAL;

using SGTSC.Common;

namespace SGTSC.BLL
{
    /// <summary>
    /// 公文通知BDPL
    /// </summary>
    public class GwtzBDPL
    {

        /// <summary>
        /// Its DB property is assigned only in the AppUser constructor; the parameterless
        /// constructor leaves it untouched.
        /// </summary>
        HospiceDAL _HospiceDAL = new HospiceDAL();
        /// <summary>
        /// Shared by every method of the instance. Each method builds its own parameter collection
        /// from it, and only DeleteSendMsg(int) runs two statements with one collection.
        /// </summary>
        private DBOperator DB { get; set; }
        /// <summary>
        /// Read only by RetrieveGwtzMoreList to pick the audience filter. It stays null after the
        /// parameterless constructor, so that method then throws on WorkUser.UserType.
        /// </summary>
        private AppUser WorkUser { get; set; }

        /// <summary>
        /// Enough for every method except RetrieveGwtzMoreList, which dereferences WorkUser.
        /// </summary>
        public GwtzBDPL()
        {
            this.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Sets WorkUser and gives both this instance and _HospiceDAL a new DatabaseOperator, so
        /// the two do not share a connection object.
        /// </summary>
        public GwtzBDPL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 获取工程项目备案各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetggxmqrCount()
        {
            // The query has no placeholders, so the collection stays empty; the same holds for
            // every count method that takes no user id.
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Only ConfirmState, renamed DataState, decides the group; the other inner columns are
            // not used by the outer count. The two unit joins have no DISTINCT, so a section with
            // two matching 建设单位 rows counts twice. Only the states '0' and '100' survive the outer
            // filter.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT A.RowGuid,A.BDName,B.ProjectType,B.ProjectNum,C1.UnitName AS JSDW,C2.UnitName AS SJDW,A.ConfirmState,A.ConfirmJBR,A.ConfirmDateTime,A.CreateTime,A.ConfirmISTQFW
    ,A.FJ_TJ_Area,A.FJ_TJ_Money,B.LXWH,B.ApprovalDate,A.ConfirmState as DataState
    FROM ProjectBiaoDuan AS A
    LEFT JOIN ProjectInfo_Basic AS B ON A.ProjectGuid = B.RowGuid
    LEFT JOIN ProjectBiaoDuan_UnitInfo AS C1 ON C1.ParentGuid = A.RowGuid AND C1.UnitType = '建设单位'
    LEFT JOIN ProjectBiaoDuan_UnitInfo AS C2 ON C2.ParentGuid = A.RowGuid AND C2.UnitType = '设计单位'
) AS t WHERE 1=1  and DataState in ('0','100')
GROUP BY DataState";

            // Columns are SxCount and DataState. A status with no matching rows is absent rather
            // than present with a zero count, so a missing row means zero.
            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取工程项目合约各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetggxmhyCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // DataState folds TzxxVerifyState: 50 becomes 100, and NULL (no first-round c row)
            // becomes 20, so 50 and 100 share one group. Only 20, 100 and -50 are counted. Rows
            // with NULL Sfbgxm fail a.Sfbgxm <> 1 and drop out, as SQL comparisons with NULL are
            // never true. Only state-0 FJ or SZ projects with Isexempt 0, ISTQFW 0 and a Row_Guid
            // qualify.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.prjNum,a.ssds_com,a.ssqx_com,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.Row_Guid,a.ISTQFW,a.Internal_No,a.Subappguid,
	case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
	c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
	c.sc_bsrq,c.TzxxVerifyState,c.TzxxVerifyJBR,c.TzxxVerifyDateTime,d.UserName as TzxxVerifyJBRXM,
    case when c.TzxxVerifyState = 50 then 100 else isnull(c.TzxxVerifyState,20) end as DataState
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN g_User as d on c.TzxxVerifyJBR = d.UserID
    where a.state=0 and a.gclb_com in ('FJ','SZ') and a.Sfbgxm <> 1 and a.Isexempt = 0 and a.Row_Guid is not null and a.ISTQFW = 0
) AS t WHERE 1=1  and DataState in ('20','100','-50')
GROUP BY DataState";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取项目出数及结束各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetXmCsjsCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Folds first-round DataState: 30 and 40 count as '40', -40 and -50 as '-50', and 50
            // and 100 as '50'. Any other value becomes NULL and the IN list drops it. DISTINCT on
            // xmid plus the folded state keeps one project from counting twice under one status. A
            // project qualifies if ISTQFW is 1, or if ISTQFW is 0 with TzxxVerifyState 100 and a
            // Row_Guid.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid,CASE WHEN c.DataState='40' OR  c.DataState='30' THEN '40' WHEN  c.DataState='-50' OR  c.DataState='-40' THEN '-50' 
    WHEN c.DataState='50' OR  c.DataState='100' THEN '50' END  AS DataState
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid AND c.sclc = 0 
    WHERE 1=1 AND a.state = 0 AND a.Isexempt <> 1 and (a.ISTQFW=1 or (a.ISTQFW=0 and c.TzxxVerifyState=100 and a.Row_Guid is not null))
) AS t WHERE 1=1  and DataState in ('40','50','-50')
GROUP BY DataState";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取项目结束各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetXmjsCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Isexempt <> 1 sits in the join condition, not the WHERE. Exempt projects still
            // produce a row, but with NULL c columns, so their NULL DataState is excluded by the
            // IN list.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid,c.DataState
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid AND c.sclc = 0 AND a.Isexempt <> 1
    WHERE 1=1 AND a.state = 0
) AS t WHERE 1=1  and DataState in ('-40','50','-50','100')
GROUP BY DataState";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取互免项目数量各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHmxmslCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Same folding as GetXmCsjsCount except that only 40 maps to '40'. A first-round state
            // of 30 becomes NULL and is not counted. Only exempt projects (Isexempt 1) are read.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid,CASE WHEN c.DataState='40' THEN '40' WHEN  c.DataState='-50' OR  c.DataState='-40' THEN '-50' 
    WHEN c.DataState = '50' OR  c.DataState='100' THEN '50' END  AS DataState
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid  AND c.sclc=0
    WHERE 1=1 AND a.state = 0 and a.Isexempt = 1
) AS t WHERE 1=1   and DataState in ('40','50','-50')
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取互免项目抽查各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHmxmccCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Branches are tried in order. DataState 50 with yh_sjzt '-50' gives '30'. -50 and -40
            // pass through. 50 or 100 with yh_sjzt '100' gives '80'. Example: DataState 100 with
            // yh_sjzt '-50' matches no branch, becomes NULL and is not counted. The outer query
            // groups by the derived yh_sjzt and renames it DataState.
            sql = @"
SELECT COUNT(*) as SxCount,yh_sjzt as DataState FROM
(
    SELECT DISTINCT a.xmid,case when c.DataState='50' and yh_sjzt='-50' then '30' when c.DataState='-50'  then '-50' when c.DataState='-40'  then '-40' when (DataState='50' or DataState='100') and yh_sjzt='100' then '80'  END AS  yh_sjzt
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid  AND c.sclc=0 
WHERE 1=1 AND a.state = 0  and a.Isexempt = 1 
) AS t WHERE 1=1 and t.yh_sjzt in ('-40','-50','30','80')
GROUP BY yh_sjzt  ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取任务分配各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetRwfpCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // The WHERE tests on c drop projects with no matching c row, and c.sclc=0 keeps only
            // first-round rows. An exempt project is included only when yh_jg is '抽中'. Counts are
            // by rwfp_sjzt, limited to 0 and 100.
            sql = @"
SELECT COUNT(*) as SxCount,rwfp_sjzt as DataState FROM 
(
    SELECT a.xmid,rwfp_sjzt
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid 
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = '抽中')) AND c.sclc=0 AND a.state = 0 
) AS t WHERE 1=1 AND rwfp_sjzt in ('0','100')
GROUP BY t.rwfp_sjzt ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 审查意见审批统计
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        public DataTable GetYsyjspCount(string module)
        {

            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql_where = string.Empty;
            string groupby = string.Empty;
            // module picks both the status column to group by and a stage filter that needs the
            // earlier stage's status. For example, 'cs' counts yjscssjzt only where yjsxhsjzt is
            // 100 or 80.
            if (module == "xh")
            {
                sql_where = @" and b.yjsxhsjzt in (0 ,100,80)";
                groupby = @" b.yjsxhsjzt ";
            }
            else if (module == "cs")
            {
                sql_where = @" and b.yjsxhsjzt in (100,80) and b.yjscssjzt in (0 ,100,80,70)";
                groupby = @" b.yjscssjzt ";
            }
            else if (module == "sh")
            {
                // Keeps first-round rows plus the row for the project's current round (B.SCLC
                // equal to A.SCLC), where yjscssjzt is 100 or 70.
                sql_where = @" AND (B.SCLC=0 OR B.SCLC=A.SCLC)  and b.yjscssjzt in (100,70) and b.yjsshsjzt in (0 ,100,70)";
                groupby = @" b.yjsshsjzt ";
            }
            else if (module == "ff0")
            {
                // 'ff0' and 'ff1' group by the same yjsffsjzt column and split first-round rows by
                // category: ff0 excludes LJ and XFZX, ff1 keeps only them.
                sql_where = @" AND B.SCLC=0 and a.gclb_com not in ('LJ','XFZX') and b.yjsshsjzt = '100' and b.yjsffsjzt in (0 ,100)";
                groupby = @" b.yjsffsjzt ";
            }
            else if (module == "ff1")
            {
                sql_where = @" AND B.SCLC=0 and a.gclb_com in ('LJ','XFZX') and b.yjsshsjzt = '100' and b.yjsffsjzt in (0 ,100)";
                groupby = @" b.yjsffsjzt ";
            }



            // groupby fills both the selected DataState column and the GROUP BY; sql_where is
            // appended after the fixed WHERE. Both come only from the literals above, so module
            // text itself never enters the SQL. Any other module value leaves both empty. Example:
            // 'xh' gives "SELECT COUNT(*) as SxCount, b.yjsxhsjzt as DataState … GROUP BY
            // b.yjsxhsjzt". The RIGHT JOIN keeps every scgl_sclc row, but a.state = 0 removes rows
            // with no project.
            string sql = string.Format(@"
SELECT COUNT(*)  as SxCount,{0} as DataState
FROM scgl_xmxx AS a 
RIGHT JOIN scgl_sclc AS b on a.xmid=b.xmid 
WHERE b.DataState=100 AND b.sc_sjzt=100 AND a.state = 0 {1}
GROUP BY {0} ", groupby, sql_where);

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取复审结束各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetFsjsCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            // sclc>0 selects re-review rounds. There is no DISTINCT, so a project whose rounds 1
            // and 2 are both at 100 adds 2 to that group. ISNULL turns NULL into 0, which the IN
            // list then drops.
            string sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT a.xmid,ISNULL(c.DataState,0) AS DataState
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid 
    WHERE c.sclc>0 AND a.state = 0
) AS t WHERE 1=1 and DataState in (40,-40,100)
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取审查修改/审批各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetZcxclshCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Branches are tried in order. Example: zcxcl_shsjzt 100 with schg_cssjzt 80 fails the
            // third branch and lands on '-70'. With schg_cssjzt NULL, both tests are unknown, so
            // ELSE returns the raw 100. zcxcl_shsjzt 80 with wsbsxx_sjzt 0 also falls to ELSE and
            // counts as 80. b is joined for every round with no DISTINCT, so each qualifying round
            // row counts. d requires the first round's yjsffsjzt to be 100.
            sql = @"
SELECT COUNT(*) as SxCount,zcxcl_shsjzt as DataState FROM
(
    SELECT a.xmid,
    case when a.zcxcl_shsjzt=80 and a.wsbsxx_sjzt='-40' then '-80' 
        when a.zcxcl_shsjzt=80 and a.wsbsxx_sjzt='100' then '80' 
        when a.zcxcl_shsjzt=100 and a.schg_cssjzt <> 80 then '100' 
        when a.zcxcl_shsjzt=0 then '0' 
        when a.zcxcl_shsjzt=100 and a.schg_cssjzt = 80 then '-70' 
        ELSE  a.zcxcl_shsjzt END AS zcxcl_shsjzt
    FROM scgl_xmxx AS a 
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc = 0
    WHERE b.DataState= 100 AND d.yjsffsjzt = 100 AND b.sc_sjzt = 100  AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1 and isnull(a.zcxclsfqq,0) =0 and b.yjsshsjzt = 100
) AS t WHERE 1=1 and t.zcxcl_shsjzt in (0,-80,80,100,-70) 
GROUP BY zcxcl_shsjzt
";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取后续工作审查意见回复各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHgzcsCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Takes projects where zcxclsfqq is 1, or where it is 0 or NULL and zcxcl_shsjzt is
            // '100'. The NULL/0 case is the one GetZcxclshCount counts before this stage. Counts
            // are by schg_cssjzt, limited to 0, 100 and 80, once per qualifying b round row.
            sql = @"
SELECT COUNT(*) as SxCount,schg_cssjzt as DataState FROM
(
    SELECT a.xmid,a.schg_cssjzt
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc = 0
    WHERE b.DataState= 100 AND d.yjsffsjzt = 100  AND b.sc_sjzt = 100 AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 
    and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1 
    AND (a.zcxclsfqq = 1 or (isnull(a.zcxclsfqq,0) =0 and a.zcxcl_shsjzt='100')) and b.yjsshsjzt = 100
) AS t WHERE 1=1 and t.schg_cssjzt in (0,100,80) 
GROUP BY schg_cssjzt ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }



        /// <summary>
        /// 获取勘察设计人员校核各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetKcsjryCheckCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // DataState is 0 when the check is 0, wsbsxx_sjzt is 0 or 100 and no
            // SGTSC_DataExRealation row exists. It is 100 when both statuses are 100, and 80 for
            // check 80 with wsbsxx_sjzt -20. Everything else gets 9999, which the IN list
            // excludes. Example: check 100 with wsbsxx_sjzt 0 gives 9999 and is not counted. Only
            // current-round rows finished after the fixed sc_jsrq cutoff, outside JC, JK, XFZX and
            // LJ, with gczlb_com not 29 and sfbgxm '0' qualify.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT a.zcxcl_shrq,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,
    a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,
    b.sclc as sclc_com,a.gclb_com,f.UserName as kcsjryCheck_jbr,a.kcsjryCheck_sjzt,a.kcsjryCheck_hdrq,a.kcsjryCheck_dhrq,a.wsbsxx_sjzt,a.schg_csrq,e.xmid as tsxmid,
    (case when a.kcsjryCheck_sjzt= 0 and a.wsbsxx_sjzt in (0,100) and e.xmid is null then 0 when a.kcsjryCheck_sjzt = 100 and a.wsbsxx_sjzt=100 then 100 when a.kcsjryCheck_sjzt = 80 and a.wsbsxx_sjzt=-20 then 80 else 9999 end) as DataState
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc	
    LEFT JOIN SGTSC_DataExRealation AS e ON a.xmid = e.xmid 
	LEFT JOIN g_User as f on a.kcsjryCheck_jbr=f.UserID
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100)  AND a.schg_cssjzt=100  AND a.state = 0
    AND a.gclb_com not in ('JC','JK','XFZX','LJ') AND ISNULL(a.gczlb_com,0)<>'29' AND a.sfbgxm='0' AND b.sc_jsrq>'2021-09-05 00:00:00.000'
) AS t WHERE 1=1 and t.DataState in (0,100,80) 
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }



        /// <summary>
        /// 获取后续工作结论/备案/审批各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHgzjbCount_Special()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // The outer query has no IN list, so every distinct schg_jbsjzt_special value, NULL
            // included, comes back as its own row. A project qualifies if it is JC, JK or LJ, has
            // gczlb_com 29, or is a change project. FK, SK, FJ, SZ and ZX projects qualify only
            // with kcsjryCheck_sjzt 100. schg_cssjzt must be 100 in every case. b is any round, so
            // each qualifying round row counts.
            sql = @"
SELECT COUNT(*) as SxCount,schg_jbsjzt_special as DataState FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,
    a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,
    (CASE schg_jbsjzt_special WHEN 100 THEN '经办通过' WHEN '80' THEN '经办不通过' ELSE '待经办' END) AS jbzt,a.schg_jbrq_special,a.schg_jbsjzt_special,a.kcsjryCheck_sjzt
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.state = 0
    AND ((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100 ) 
) AS t WHERE 1=1 GROUP BY schg_jbsjzt_special ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;


        }


        /// <summary>
        /// 获取后续工作校核各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHgzxhCount_Special()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Same scope as GetHgzjbCount_Special plus schg_jbsjzt_special = 100, so an item
            // reaches this count only after the previous step passed. It is grouped by
            // schg_xhsjzt_special with no value filter.
            sql = @"
SELECT COUNT(*) as SxCount,schg_xhsjzt_special as DataState FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,
    a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,
    (CASE schg_xhsjzt_special WHEN 100 THEN '校核通过' WHEN '80' THEN '校核不通过' ELSE '待校核' END) AS xhzt,
    a.schg_jbrq_special,a.schg_jbsjzt_special,a.kcsjryCheck_sjzt,a.schg_xhsjzt_special,a.schg_xhr_special,a.schg_xhrq_special,a.schg_xhbz_special
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.schg_jbsjzt_special=100 AND a.state = 0
    AND ((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100) 
) AS t WHERE 1=1 GROUP BY schg_xhsjzt_special ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取后续工作审核各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHgzshCount_Special()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Next step of the same chain: requires schg_xhsjzt_special = 100 and groups by
            // schg_shsjzt_special, NULL included.
            sql = @"
SELECT COUNT(*) as SxCount,schg_shsjzt_special as DataState FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_shsjzt_special WHEN 100 THEN '审核通过' WHEN '80' THEN '审核不通过' ELSE '待审核' END) AS jbzt,a.schg_shrq_special,a.schg_shsjzt_special,a.schg_jbrq_special,a.schg_xhrq_special
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.state = 0 AND a.schg_xhsjzt_special=100 
    AND ((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100 ) 
) AS t WHERE 1=1 GROUP BY schg_shsjzt_special ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取后续工作审批各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHgzspCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Last step of the chain: requires schg_shsjzt_special = 100 and groups by schg_spsjzt
            // with no value filter.
            sql = @"
SELECT COUNT(*) as SxCount,schg_spsjzt as DataState FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.schg_hgsffrq,a.schg_shrq_special
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    WHERE b.DataState= 100  AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100)  AND a.schg_shsjzt_special=100  AND a.state = 0
    AND ((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100 ) 
) AS t WHERE 1=1 
GROUP BY schg_spsjzt ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取数据提送各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataExchangeCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // The first branch takes first-round rows with scjl 90 and schg_spsjzt not 0. The
            // second takes projects with scjl 70 or 100, schg_spsjzt 100 and kcsjryCheck_sjzt 100,
            // outside LJ, JC, JK, XFZX, gczlb_com 29 and change projects. sjts_sjzt is 100 when a
            // SGTSC_DataExRealation row exists, otherwise 0. No b column is selected, so rows
            // repeated across rounds are identical and UNION merges them into one.
            sql = @"
SELECT COUNT(*) as SxCount,sjts_sjzt as DataState FROM 
( 
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case ISNULL(d.xmid,0) when 0 then 0 else 100 end as sjts_sjzt,d.tsrq,a.kcsjryCheck_sjzt
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation as d ON a.xmid = d.xmid 
    WHERE b.sclc=0 and b.scjl=90 and a.schg_spsjzt <> 0 and a.state = 0
    UNION 
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case ISNULL(d.xmid,0) when 0 then 0 else 100 end as sjts_sjzt,d.tsrq,a.kcsjryCheck_sjzt
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid 
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation as d ON a.xmid = d.xmid 
    WHERE  (b.scjl = 70 or b.scjl = 100) AND a.gclb_com not in ('LJ','JC','JK','XFZX')  AND ISNULL(a.gczlb_com,'') <> '29' AND ISNULL(Sfbgxm,'0') <> '1' AND a.schg_spsjzt = 100 AND a.state = 0 AND kcsjryCheck_sjzt=100
) AS t WHERE 1=1 and t.sjts_sjzt in (0,100)
GROUP BY sjts_sjzt ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取数据提供规则各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataTzgzCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // gz_sjzt collapses to two values: NULL or 0 gives 0, and any other value gives 100.
            // Rows qualify on the project's current round with scjl 70 or 100 and either schg_sjzt
            // 100 or (LSTZ or XFZX with yjsffsjzt 100). JC and LJ are excluded.
            sql = @"
SELECT COUNT(*) as SxCount,gz_sjzt as DataState FROM
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,case ISNULL(a.gz_sjzt,0) when 0 then 0 else 100 end as gz_sjzt,case ISNULL(a.gz_sjzt,0) when 0 then '未盖章' else '已盖章' end as gz_sjztCN,gz_jbrq,
    b.sclc as sclc_com,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    WHERE a.state = 0 
    and 
    (
        a.schg_sjzt = 100 
        OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100) 
        OR (a.gclb_com = 'XFZX' and b.yjsffsjzt=100)
    )
    and (b.scjl = 70 or b.scjl = 100) 
    and a.gclb_com <> 'JC' 
    and a.gclb_com <> 'LJ'
) 
AS t WHERE 1=1 and t.gz_sjzt in (0,100)
GROUP BY gz_sjzt
 ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取后续工作施工图、勘察及其它技术性文件盖章各状态个数
        /// 轨交抽查的作为抽查方式
        /// </summary>
        /// <returns></returns>
        public DataTable GetHgzffCount(string qs)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // The {0} placeholder sits inside the inner WHERE. FJ, SZ and ZX projects that are not
            // changes and not gczlb_com 29 count only when a SGTSC_DataExRealation row exists. The
            // other listed categories, gczlb_com 29 and change projects count without it. The SQL
            // has no other braces, so string.Format touches only {0}; adding a literal brace would
            // make Format throw.
            sql = @"
SELECT COUNT(*) as SxCount,schg_sjzt as DataState FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.schg_hgsffrq
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid 
    LEFT JOIN SGTSC_DataExRealation AS d ON a.xmid = d.xmid 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100) AND schg_spsjzt = '100' AND  a.state = 0
    AND (
            (a.gclb_com in ('JC','JK','FK','SK','LJ') or a.gczlb_com='29' or a.sfbgxm='1') 
        or (a.gclb_com in ('FJ','SZ','ZX') AND a.sfbgxm='0' and A.gczlb_com!='29' AND ((CASE ISNULL(d.xmid,0) WHEN 0 THEN 0 ELSE 100 END)=100 ))
        ) {0}
) AS t WHERE 1=1 and t.schg_sjzt in (0,100)
GROUP BY schg_sjzt ";


            // qs selects one of two literal fragments and is never inserted itself. 'ff0' drops
            // LJ, 'ff1' keeps only LJ, and any other value adds nothing. The unqualified gclb_com
            // resolves to a.gclb_com, since that is the only table in the joins holding that
            // column.
            sql = string.Format(sql, qs == "ff0" ? " and gclb_com not in ('LJ') " : qs == "ff1" ? " and gclb_com in ('LJ') " : "");

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }



        /// <summary>
        /// 获取代建工地生成各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetStgdCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // The first branch is first-round rows with scjl 90, or scjl 80 for XFZX. The second
            // is current-round rows with scjl 70 or 100 that are JC with every special step and
            // approval at 100, LJ with yjsffsjzt 100, or any project with gz_sjzt 100. The third
            // is exempt projects with yh_sjzt '100' that were either not drawn or finished review.
            // UNION merges identical rows, and the outer query counts gd_sjzt 0 and 100.
            sql = @"
SELECT COUNT(*) as SxCount,gd_sjzt as DataState FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    WHERE b.DataState= 100 AND b.sclc=0 AND b.sc_sjzt=100 AND (b.scjl=90 or (b.scjl=80 and a.gclb_com='XFZX')) AND a.state = 0
    UNION
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl = 70 or b.scjl = 100) 
    AND  
    (
        (a.gclb_com = 'JC' and a.schg_jbsjzt_special=100 and a.schg_shsjzt_special=100 and a.schg_spsjzt=100)
		or (a.gclb_com = 'LJ' and b.yjsffsjzt=100)
		or (a.gz_sjzt = 100) 
    )
    AND a.state = 0
    UNION
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    WHERE b.DataState= 100 AND a.state = 0 and a.Isexempt = '1' and (yh_jg = '未抽中' or (b.sc_sjzt='100' and (scjl='70' or scjl='100'))) and yh_sjzt='100'
) AS t WHERE 1=1 and t.gd_sjzt in (0,100) 
GROUP BY gd_sjzt
 ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }




        /// <summary>
        /// 获取设计变更审查打印各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetChangeChartCheckCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Counts scgl_sqjlb requests. DataState is 100 when sqsjzt and shsjzt are both 100, 0
            // when sqsjzt is 100 and shsjzt is 0, and 9999 otherwise, which is dropped. Example:
            // sqsjzt 50 gives 9999 whatever shsjzt holds. The [apply] label and the other display
            // columns have no effect on the count.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT  a.sqjlID,b.xmmc,b.state,b.gclb_com,c.CodeInfo as gclb,b.bjbh,a.datastate as sqjlb_datastate,a.shsjzt,a.shr,a.shsj,a.sqsj,a.sqsjzt,a.xmid,a.xmsczy,ryxm,case when sqsjzt='0' or sqjlID  IS NULL  THEN '申请' when sqsjzt='50' and shsjzt='0' and  spsjzt='0' and  sjht_sjzt='0' then '已申请' when  sqsjzt='50' and shsjzt='100' and  spsjzt='0' and  sjht_sjzt='0' then '已审核'
           when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='0' then '已审批'  when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='100' then '已换图'  ELSE '' END AS [apply],
            case when a.sqsjzt = 100  and a.shsjzt = 100 then 100 when a.sqsjzt = 100  and a.shsjzt = 0 then 0 else 9999 end as DataState
    FROM  scgl_sqjlb as a
    LEFT JOIN scgl_xmxx as b on a.xmid=b.xmid
    LEFT JOIN SGTSC_Code as c on b.gclb_com=c.Code and c.CodeType='工程类别'
    WHERE b.state=0 
) AS t WHERE 1=1 and t.DataState in (0,100) 
GROUP BY DataState
 ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取设计变更审批打印各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetChangeChartApprovalCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Same shape as GetChangeChartCheckCount, but only requests with shsjzt 100 enter, and
            // DataState comes from spsjzt: 100 gives 100, 0 gives 0, anything else gives 9999,
            // which is dropped.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT  a.sqjlID,b.xmmc,b.state,b.gclb_com,c.CodeInfo as gclb,b.bjbh,a.datastate as sqjlb_datastate,a.shsjzt,a.shr,a.shsj,a.spsjzt,a.spr,a.spsj,a.sqsj,a.sqsjzt,a.xmid,a.xmsczy,ryxm,case when sqsjzt='0' or sqjlID  IS NULL  THEN '申请' when sqsjzt='50' and shsjzt='0' and  spsjzt='0' and  sjht_sjzt='0' then '已申请' when  sqsjzt='50' and shsjzt='100' and  spsjzt='0' and  sjht_sjzt='0' then '已审核'
           when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='0' then '已审批'  when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='100' then '已换图'  ELSE '' END AS [apply],
        case when a.sqsjzt = 100  and a.spsjzt = 100 then 100 when a.sqsjzt = 100  and a.spsjzt = 0 then 0 else 9999 end as DataState
    FROM  scgl_sqjlb as a
    LEFT JOIN scgl_xmxx as b on a.xmid=b.xmid
    LEFT JOIN SGTSC_Code as c on b.gclb_com=c.Code and c.CodeType='工程类别'
    WHERE a.shsjzt=100 and b.state=0 
) AS t WHERE 1=1 and t.DataState in (0,100) 
GROUP BY DataState
 ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }



        /// <summary>
        /// 获取管理性修改审核各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetGlxgshCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Each scgl_glxgjlb record counts once under its Sjzt, limited to 0, 1 and 2, provided
            // its project has state 0.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT a.GlxgjlID,a.SprXM,b.xmid,b.xmmc,b.bjbh,c.sclc AS sclc_com,a.Sqsj,a.Sjzt as DataState,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
           b.xmdz,b.ssds_com,b.ssqx_com,b.gclb_com,b.xmfl,b.jsdw_mc,b.sjdw_mc,b.kcdw_mc,a.Xmsczy,d.CodeInfo as ssds,e.CodeInfo as ssqx,a.Spsj
    FROM scgl_glxgjlb AS a
    LEFT JOIN scgl_xmxx  AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS c on b.xmid=c.xmid  AND a.sclc=c.sclc
    LEFT JOIN SGTSC_Code AS d on b.ssds_com=d.Code  AND d.CodeType='所属地市'
    LEFT JOIN SGTSC_Code AS e on b.ssqx_com=e.Code  AND e.CodeType='所属区县'
    WHERE  b.state = 0 
) AS t WHERE 1=1 and t.DataState in (0,1,2) 
GROUP BY DataState
 ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取合格证审核各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHgtzhtSHCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Only projects with an application record in scgl_hgtsqjlb are kept (sqjlID not
            // null). A NULL shsjzt counts as 0. A project with two applications adds one per
            // application.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
	SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,
	       b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,
           d.sqjlID,d.sqr,d.sqsj,d.sqyy,isnull(d.sqsjzt,0) as sqsjzt,d.shr,d.shsj,isnull(d.shsjzt,0) as DataState,
           case isnull(d.sqsjzt,0) when 0 then '可申请' when 50 then '已申请' else '已提交' end as sqsjztCN,
           case isnull(d.shsjzt,0) when 0 then '未审核' else '已审核' end as shsjztCN
	FROM scgl_xmxx AS a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
	LEFT JOIN SGTSC_Code  AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_hgtsqjlb AS d on a.xmid = d.xmid
	WHERE a.state = 0 and d.sqjlID is not null
) AS t WHERE 1=1 and t.DataState in (0,100) 
GROUP BY DataState
 ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取备送单位各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetBsdwxxCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Every jsdw_qyjbqkb company is counted. With the left join, companies whose LoginId
            // matches no 建设单位 user form a group whose DataState is NULL.
            sql = @"
SELECT COUNT(*) as SxCount,UserState as DataState FROM
(
    select b.UserState
    from jsdw_qyjbqkb as a
    left join g_User as b on a.LoginId = b.UserID and b.UserType='建设单位'
) AS t WHERE 1=1 
GROUP BY UserState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取勘察设计各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetKcsjdwCount()
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // Same as GetBsdwxxCount, but over kcsjgl_qyjbqkb and 设计单位 users; unmatched companies
            // again form a NULL group.
            sql = @"
SELECT COUNT(*) as SxCount,UserState as DataState FROM
(
SELECT  b.UserState
FROM kcsjgl_qyjbqkb as a
LEFT JOIN g_User as b on a.LoginId = b.UserID and b.UserType='设计单位'
) AS t WHERE 1=1 
GROUP BY UserState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取项目登记各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetXmdjCount(string userId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            // @UserId limits the count to projects whose jsdw_qyjbqkb record has this LoginId; the
            // value is bound as a parameter, not spliced into the SQL.
            Parameters.Add("@UserId", userId);
            string sql = string.Empty;
            // The CASE tests c.DataState directly. A project with no round row for its current
            // sclc has NULL, misses WHEN 0 and counts as 100. GetHmXmdjCount instead applies
            // ISNULL first, so the same case counts as 0 there.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid, case c.DataState when 0 then 0 else 100 end as DataState
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND a.sclc = c.sclc
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId = @UserId AND a.state = 0  and a.Isexempt <> 1
)  AS t WHERE 1 = 1 
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取项目初审办事各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetCsbsCount(string userId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            Parameters.Add("@UserId", userId);
            string sql = string.Empty;
            // Only first-round rows of non-exempt projects. ISNULL turns a missing round into 0,
            // which the IN list excludes. DISTINCT on xmid plus state keeps duplicate join rows
            // from adding to a count.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid,ISNULL(c.DataState,0) AS DataState
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND c.sclc=0
    LEFT JOIN jggl_jgjbqkb AS e on a.jgID=e.jgID 
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId AND a.state = 0 and a.Isexempt = 0
)  AS t WHERE 1 = 1 and DataState in (20,40,100,-20,-40) 
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }



        /// <summary>
        /// 获取项目复审办事各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetFsbsCount(string userId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            Parameters.Add("@UserId", userId);
            string sql = string.Empty;
            // Only re-review rounds (sclc>0). DISTINCT on xmid plus state means a project with two
            // rounds at the same state counts once, while rounds at different states count once in
            // each group.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid,ISNULL(c.DataState,0) AS DataState
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid 
    LEFT JOIN jggl_jgjbqkb AS e on a.jgID=e.jgID 
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE  c.sclc>0 AND d.LoginId =@UserId AND a.state = 0  
)  AS t WHERE 1 = 1 and DataState in (20,40, 100,-20,-40) 
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取互免项目登记各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHmXmdjCount(string userId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            Parameters.Add("@UserId", userId);
            string sql = string.Empty;
            // ISNULL runs before the CASE, so a project without a row for its current round counts
            // as 0, and every other state counts as 100. Only exempt projects are read.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid,case ISNULL(c.DataState,0) when 0 then 0 else 100 end as DataState
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND a.sclc=c.sclc
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId AND a.state = 0 and a.Isexempt = 1
)  AS t WHERE 1 = 1 
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取互免项目抽查办事各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetHmCsbsCount(string userId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            Parameters.Add("@UserId", userId);
            string sql = string.Empty;
            // Branches are tried in order. DataState above 40 with yh_sjzt '50' gives 110. yh_sjzt
            // '100' outside FK and SK gives 120. Otherwise the first-round state passes through,
            // with NULL as 0. Example: state 30 with yh_sjzt '100' on JC gives 120, but on FK it
            // stays 30. There is no outer filter, so every resulting value is returned.
            sql = @"
SELECT COUNT(*) as SxCount,DataState FROM
(
    SELECT DISTINCT a.xmid,case when ISNULL(c.DataState,0)>40 and yh_sjzt='50' then '110' when yh_sjzt='100' and gclb_com <>'FK' and gclb_com <> 'SK' then '120' ELSE  ISNULL(c.DataState,0) END AS DataState
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND c.sclc=0
    LEFT JOIN jggl_jgjbqkb AS e on a.jgID=e.jgID 
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId AND a.state = 0 and a.Isexempt = 1
)  AS t WHERE 1 = 1 
GROUP BY DataState ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取委审备送单位各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetWsbsxxCount(string userId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            Parameters.Add("@UserId", userId);
            string sql = string.Empty;
            // Counts the user's state-0 projects by wsbsxx_sjzt, keeping only -40 and 100.
            sql = @"
SELECT COUNT(*) as SxCount,wsbsxx_sjzt as DataState FROM
(
    select  a.xmid,a.wsbsxx_sjzt
    from   scgl_xmxx as a
    left  join scgl_sclc    as c on a.xmid = c.xmid and c.sclc=0
    left  join jggl_jgjbqkb as e on a.jgID=e.jgID 
    left  join jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    where a.state=0 and d.LoginId =@UserId
)  AS t WHERE 1 = 1 and wsbsxx_sjzt in (-40,100)
GROUP BY wsbsxx_sjzt ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }


        /// <summary>
        /// 获取建设单位上传送审各状态个数
        /// </summary>
        /// <returns></returns>
        public DataTable GetJsdwScsfCount(string userId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            Parameters.Add("@UserId", userId);
            string sql = string.Empty;
            // sfzt is 0 when neither sftzd_sjzt nor scsf_sjzt is 100. It is 1 or 2 when sftzd_sjzt
            // is 100, scsf_sjzt is not, and clsc_sjzt is 0 or 100. It is 3 whenever scsf_sjzt is
            // 100. Example: sftzd 100, scsf 0, clsc 100 gives 2. NULLs make every test unknown, so
            // with scsf_sjzt NULL the row falls to ELSE 0. The user is matched through
            // g_User.UserID.
            sql = @"
SELECT COUNT(*) as SxCount,sfzt as DataState FROM
(
    SELECT a.xmid,case when sftzd_sjzt <> 100 and scsf_sjzt <>100  then 0 when  sftzd_sjzt = 100 and scsf_sjzt <>100 and clsc_sjzt = 0 then 1
    when sftzd_sjzt = 100 and scsf_sjzt <>100 and clsc_sjzt = 100 then 2 when  scsf_sjzt =100 then 3  else 0 end as sfzt
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    LEFT JOIN g_User as e on e.UserID = d.LoginId
    WHERE b.DataState=100 and a.state=0 and e.UserID = @UserId
)  AS t WHERE 1 = 1 
GROUP BY sfzt ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }












        #region 公文通知
        /// <summary>
        /// 获取OA向项目管理系统发的通知
        /// </summary>
        /// <param name="userType"></param>
        /// <returns></returns>
        public DataTable GetPublishGwtz(UserType userType)
        {
            // Stays empty for Admin and any unlisted type, so those callers see every published
            // notice.
            string tj = string.Empty;

            // JS filters on YhScjg, SGTSC on YhScry, KC on YhJsdw and SJ on YhKcsjdw; each filter
            // is a fixed literal. RetrieveGwtzMoreList repeats the same mapping for WorkUser.
            switch (userType)
            {
                case UserType.Admin:
                    break;
                case UserType.JS:
                    tj = " and YhScjg = 1 ";
                    break;
                case UserType.SGTSC:
                    tj = " and YhScry = 1 ";
                    break;
                case UserType.KC:
                    tj = " and YhJsdw = 1 ";
                    break;
                case UserType.SJ:
                    tj = " and YhKcsjdw = 1 ";
                    break;
                default:
                    break;
            }


            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            // DataState 1 is the value RetrieveGwtzList labels 已发布. Style 120 renders SendDate as
            // yyyy-mm-dd hh:mi:ss, and varchar(16) cuts it to yyyy-mm-dd hh:mi.
            string sql = @" SELECT TOP 12 SendInfoId,Title,CONVERT(varchar(16), SendDate, 120) as SendDate FROM Gwtz_SendInfo WHERE DataState = 1 ";

            // tj is appended after the DataState test, which is why the SQL ends in a space and
            // every tj value starts with " and".
            sql += tj;

            // The "SendDate desc" sort here refers to the formatted text alias. That text is
            // year-first and zero-padded, so its text order matches time order: 2020-01-05 09:30
            // sorts above 2020-01-04 18:00.
            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt","SendDate desc", 12, 0);
            return dt;
        }

        /// <summary>
        /// 公告通知
        /// </summary>
        /// <param name="SendInfoId"></param>
        /// <returns></returns>
        public DataTable ReadGwtz(string SendInfoId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            // The id is bound as a parameter. An unknown id returns an empty table. The four Yh*
            // audience flags are returned with the content.
            Parameters.Add("@SendInfoId", SendInfoId);
            string sql = string.Empty;
            sql = @" SELECT Title,CONVERT(varchar(16), SendDate, 120) as SendDate,Content,YhJsdw,YhKcsjdw,YhScjg,YhScry FROM Gwtz_SendInfo WHERE SendInfoId =@SendInfoId ";

            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }

        /// <summary>
        /// 获取通知集合
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveGwtzList(List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // GwtzState turns DataState 1 into 已发布 and any other value into 未发布, and is placed
            // before all the raw columns.
            string sql = "SELECT case DataState when 1 then '已发布' else '未发布' end as GwtzState,* FROM Gwtz_SendInfo WHERE 1=1 ";
            // sql is passed by ref with the same parameter collection, so conditions from the list
            // are added after the trailing WHERE 1=1.
            DataUtility.GetSearchClause(condition, parameters, ref sql);
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 删除通知
        /// </summary>
        /// <param name="sendInfoId"></param>
        public void DeleteGwtz(int sendInfoId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@SendInfoId", sendInfoId);
            // Deletes only the Gwtz_SendInfo row; Gwtz_ReceiveAddressList rows for this id remain,
            // unlike DeleteSendMsg(int), which removes both.
            string sql = "delete from Gwtz_SendInfo where SendInfoId=@SendInfoId";
            DB.ExecuteNonQuerySql(sql, parameters);
        }

        /// <summary>
        /// 创建公文通知
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateGwtz(AppUser workUser, List<IDataItem> list, GwtzDataState state)
        {
            // Starts from the empty table that GetSchemaGwtz returns, so the new row carries every
            // Gwtz_SendInfo column.
            DataTable dt = GetSchemaGwtz();
            dt.Rows.Add(dt.NewRow());
            // This fill runs before the try, so an exception here reaches the caller instead of
            // becoming a Failed result.
            DataUtility.ToDataRow(list, dt.Rows[0]);
            try
            {

                // The fields set below overwrite any same-named values copied from the list, so
                // the caller cannot choose the id, sender or state.
                int id = GetGwtzId();
                dt.Rows[0]["SendInfoId"] = id;
                dt.Rows[0]["SenderID"] = workUser.LoginID;
                dt.Rows[0]["SenderName"] = workUser.UserName;

                // Only Enable stamps SendDate. A Disable notice keeps whatever SendDate the list
                // supplied, or none, until UpdateGwtz is called with Enable.
                if (state == GwtzDataState.Enable)
                {
                    dt.Rows[0]["SendDate"] = DateTime.Now;
                    dt.Rows[0]["DataState"] = Utilities.ToInt32(GwtzDataState.Enable);
                }
                else
                {
                    dt.Rows[0]["DataState"] = Utilities.ToInt32(GwtzDataState.Disable);
                }

                dt.Rows[0]["CreateDate"] = DateTime.Now;

                // Saves the row through DB.Update, using the same 1=2 select that built the
                // schema.
                submitChangeGwtz(dt);

                // Returns the new id as text, for example "42" after GetGwtzId found 41.
                return new FunctionResult<string>() { Result = Utilities.ToString2(id) };
            }
            catch (Exception exc)
            {
                // Before returning the Failed result with the exception message,
                // RollbackTransaction is called on the shared DB.
                DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "创建公文通知信息失败：" + exc.Message);
            }
        }

        /// <summary>
        /// 公文通知信息结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaGwtz()
        {
            // 1=2 matches no row but still returns the full column list, giving an empty table
            // shaped like Gwtz_SendInfo for CreateGwtz to fill.
            string sql = "select * from Gwtz_SendInfo where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "dt");
            return dt;
        }

        /// <summary>
        /// 公文通知ID
        /// </summary>
        /// <returns></returns>
        public int GetGwtzId()
        {
            // ISNULL maps an empty table's NULL maximum to 0, so the first notice gets 1; a table
            // whose highest id is 41 yields 42.
            string sql = "select isnull(max(SendInfoId), 0) from Gwtz_SendInfo";
            int no = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return no;
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="dtGwtz"></param>
        public void submitChangeGwtz(DataTable dtGwtz)
        {
            // Both the new row from CreateGwtz and the loaded row changed by UpdateGwtz go through
            // this one save path against Gwtz_SendInfo.
            string sql = "select * from Gwtz_SendInfo where 1=2 ";
            DB.Update(sql, null, dtGwtz);
        }

        /// <summary>
        /// 修改公文通知
        /// </summary>
        /// <param name="senderID"></param>
        /// <param name="list"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateGwtz(string senderID, List<IDataItem> list, GwtzDataState state)
        {
            try
            {
                // senderID is used as the SendInfoId key. If no row matches, Rows[0] throws, and
                // the catch turns that into a Failed result.
                DataTable dt = ReadGwtzInfo(senderID);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // Only Enable changes SendDate and DataState. Any other state keeps the loaded
                // values, apart from whatever the list copied in.
                if (state == GwtzDataState.Enable)
                {
                    dt.Rows[0]["SendDate"] = DateTime.Now;
                    dt.Rows[0]["DataState"] = Utilities.ToInt32(GwtzDataState.Enable);
                }
                submitChangeGwtz(dt);
                // The literal "sucess" is the success value callers receive.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exc)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新公文通知信息失败：" + exc.Message);
            }

        }

        /// <summary>
        /// 公文通知详情
        /// </summary>
        /// <param name="SendInfoId"></param>
        /// <returns></returns>
        public DataTable ReadGwtzInfo(string SendInfoId)
        {
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            Parameters.Add("@SendInfoId", SendInfoId);
            // Returns the full row, all columns, for one id, or an empty table when none matches.
            string sql = " SELECT * FROM Gwtz_SendInfo WHERE SendInfoId =@SendInfoId ";
            DataTable dt = DB.ExeSqlForDataTable(sql, Parameters, "dt");
            return dt;
        }

        /// <summary>
        /// 公文通知管理查询
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveGwtzMoreList(List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount)
        {
            string tj = string.Empty;

            // Reads WorkUser.UserType, so the instance must have been built with the AppUser
            // constructor. The flag mapping is the same as in GetPublishGwtz, and Admin sees all
            // rows.
            switch (WorkUser.UserType)
            {
                case UserType.Admin:
                    break;
                case UserType.JS:
                    tj = " and YhScjg = 1 ";
                    break;
                case UserType.SGTSC:
                    tj = " and YhScry = 1 ";
                    break;
                case UserType.KC:
                    tj = " and YhJsdw = 1 ";
                    break;
                case UserType.SJ:
                    tj = " and YhKcsjdw = 1 ";
                    break;
                default:
                    break;
            }


            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string sql = "SELECT * FROM Gwtz_SendInfo WHERE 1=1 ";
            sql += tj;
            // Unlike GetPublishGwtz, this list includes unpublished notices, since no DataState
            // filter is added, and the row count comes back through allRecordCount.
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }
        #endregion

        #region 公文通知(old)

        /// <summary>
        /// 读取阅读状态
        /// </summary>
        /// <param name="sendInfoId"></param>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadRerceiveStatus(string sendInfoId, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {


            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@SendInfoId", sendInfoId);
            // The inner query labels each recipient row 已读 or 未读 from InnerMailReaded and adds the
            // user's name and contact columns. Wrapping it as t lets the search clause filter on
            // those derived and joined columns.
            string sql = @"
SELECT * FROM
(
select case a.InnerMailReaded when 1 then '已读' else '未读' end as InnerMailStatus,b.UserName,b.UserEmail,b.UserTel,b.UserMobile,a.* 
from dbo.Gwtz_ReceiveAddressList as a
left join g_User as b on a.AddressID = b.UserID 
where a.SendInfoId = @SendInfoId
) as t WHERE 1=1 ";

            DataUtility.GetSearchClause(list, parameters, ref sql);
            allRecordCount = 0;
            // allRecordCount is given 0 first and then receives the total from the paged query.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

        /// <summary>
        /// 接收人员信息列表
        /// </summary>
        /// <param name="workUser"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReceiveUserInfoList(AppUser workUser, List<IDataItem> list)
        {


            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", workUser.LoginID);
            // Sclx is bound as the enum member's name, so only 一审 task rows are matched in both
            // the outer query and the subquery.
            parameters.Add("@Sclx", Sclx.一审.ToString());
            // Lists other reviewers assigned to the same first-review projects as the current
            // user. The subquery finds the user's own projects, and e.UserID <> @UserID removes
            // the user. scrsf compares the first two characters of scr_sf: "11" gives 校对人, "12"
            // gives 初审人.
            string sql = @"
SELECT * FROM
(
select a.xmid,b.xmmc,b.xmdz,d.CodeInfo as gclb,a.xmsczy_com,c.CodeInfo as xmsczy,e.UserID,e.xm,b.sjdw_mc,b.kcdw_mc,b.jsdw_mc,f.sc_jsrq 
,case when substring(a.scr_sf,1,1)=substring(a.scr_sf,2,1) then '校对人' else '初审人' end as scrsf
from scgl_rwfp as a
left join scgl_xmxx as b on a.xmid = b.xmid
left join SGTSC_Code as c on a.xmsczy_com = c.Code and c.CodeType='审查专业'
left join SGTSC_Code as d on b.gclb_com = d.Code and d.CodeType='工程类别'
left join jggl_scry as e on a.scr_ID = e.scrID
left join scgl_sclc as f on a.xmid = f.xmid and f.sclc = 0
where a.scr_ID is not null and e.UserID <>@UserID and a.Sclx=@Sclx
and a.xmid in (select xmid from scgl_rwfp as a left join jggl_scry as b on a.scr_ID = b.scrID where b.UserID = @UserID and a.Sclx=@Sclx)
) as t WHERE 1=1 ";

            DataUtility.GetSearchClause(list, parameters, ref sql);
            // The ORDER BY is appended after the search clause so that it remains the last clause,
            // newest review end date first.
            sql += " order by sc_jsrq desc";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t") };
        }

        /// <summary>
        /// 删除整条消息
        /// </summary>
        /// <param name="sendInfoId"></param>
        public void DeleteSendMsg(int sendInfoId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@SendInfoId", sendInfoId);
            // Both statements share one parameter collection and run one after the other. The send
            // row is removed first, then every recipient row for the same id.
            string sql_1 = "delete from Gwtz_SendInfo where SendInfoId=@SendInfoId ";
            string sql_2 = "delete from Gwtz_ReceiveAddressList where SendInfoId=@SendInfoId ";

            DB.ExecuteNonQuerySql(sql_1, parameters);
            DB.ExecuteNonQuerySql(sql_2, parameters);


        }

        /// <summary>
        /// 单个删除
        /// </summary>
        /// <param name="sendInfoId"></param>
        /// <param name="addressId"></param>
        public void DeleteSendMsg(int sendInfoId, int addressId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@SendInfoId", sendInfoId);
            parameters.Add("@AddressID", addressId);
            // Soft delete: only this recipient's InnerMailDel_bz becomes '1', which
            // ReceiveInfoList then excludes. The message and other recipients stay.
            string sql_1 = "update Gwtz_ReceiveAddressList set InnerMailDel_bz = '1' where SendInfoId = @SendInfoId and AddressID = @AddressID";
            DB.ExecuteNonQuerySql(sql_1, parameters);


        }

        /// <summary>
        /// 读取发送信息
        /// </summary>
        /// <param name="sendInfoId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadSendInfo(string sendInfoId)
        {


            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@SendInfoId", sendInfoId);
            // Returns every column of the send row, or an empty table for an unknown id.
            string sql = " select * from Gwtz_SendInfo where SendInfoId = @SendInfoId ";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        /// <summary>
        /// 更新为已读
        /// </summary>
        /// <param name="sendInfoId"></param>
        /// <param name="userId"></param>
        public void UpdateViewState(string sendInfoId, string userId)
        {

            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();

            parameters.Add("@SendInfoId", sendInfoId);
            parameters.Add("@UserID", userId);
            parameters.Add("@Date", DateTime.Now);
            // Marks one recipient row as read with the current time. Only the row matching both
            // the message id and AddressID changes; other recipients keep their state.
            string sql = "update Gwtz_ReceiveAddressList set InnerMailReaded ='1',InnerMailReadDate=@Date where SendInfoId = @SendInfoId and AddressID = @UserID";
            DB.ExecuteNonQuerySql(sql, parameters);

        }

        /// <summary>
        /// 已发消息列表
        /// </summary>
        /// <param name="workUser"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> SendedInfoList(AppUser workUser, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", workUser.LoginID);
            // Lists every message whose SenderID is this user, paged, with the total in
            // allRecordCount.
            string sql = "select * from Gwtz_SendInfo where SenderID = @UserID ";
            allRecordCount = 0;
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };

        }

        /// <summary>
        /// 消息列表
        /// </summary>
        /// <param name="workUser"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReceiveInfoList(AppUser workUser, int pageSize, int pageIndex, string orderby, out int allRecordCount, string tzStatus)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserID", workUser.LoginID);
            parameters.Add("@tzStatus", tzStatus);
            // tzStatus is compared with InnerMailReaded, so one call returns either read or unread
            // messages. Soft-deleted rows are left out, and the sender's name comes from g_User.
            string sql = @"
select b.SendInfoId,a.AddressID,b.Title,b.SenderID,c.UserName as SenderName,b.SendDate,a.InnerMailReadDate
from Gwtz_ReceiveAddressList as a
left join Gwtz_SendInfo as b on a.SendInfoId = b.SendInfoId
left join g_User as c on b.SenderID = c.UserID
where a.InnerMailDel_bz<>'1' and AddressID = @UserID and InnerMailReaded=@tzStatus";
            allRecordCount = 0;
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };

        }

        /// <summary>
        /// 创建发送消息
        /// </summary>
        /// <param name="workUser"></param>
        /// <param name="list"></param>
        /// <param name="receiveUserId"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateSendInfo(AppUser workUser, List<IDataItem> list, string receiveUserId)
        {
            try
            {
                // The id is taken before any insert; it is max SendInfoId plus one, as text.
                string sendInfoId = GetSendInfoID();

                DataTable dtSendInfo = GetSchemaSendInfo();
                dtSendInfo.Rows.Add(dtSendInfo.NewRow());
                DataUtility.ToDataRow(list, dtSendInfo.Rows[0]);
                dtSendInfo.Rows[0]["SendInfoId"] = sendInfoId;
                dtSendInfo.Rows[0]["SendDate"] = DateTime.Now;
                dtSendInfo.Rows[0]["SenderID"] = workUser.LoginID;
                // Del_bz, like the recipient flags below, starts false for a new message.
                dtSendInfo.Rows[0]["Del_bz"] = false;

                submitChangeSendInfo(dtSendInfo);

                // One recipient row is written per comma-separated entry. "u1,u2" gives two rows.
                // An empty string gives one row with an empty AddressID, and a trailing comma adds
                // an empty entry.
                string[] userList = receiveUserId.Split(',');

                string receiveId = GetReceiveInfoID();
                for (int i = 0; i < userList.Length; i++)
                {
                    DataTable dtReceiveInfo = GetSchemaReceiveInfo();
                    dtReceiveInfo.Rows.Add(dtReceiveInfo.NewRow());

                    // Each recipient row also takes the list values for the columns it shares,
                    // then gets its own AddressID and cleared flags.
                    DataUtility.ToDataRow(list, dtReceiveInfo.Rows[0]);
                    dtReceiveInfo.Rows[0]["SendInfoId"] = sendInfoId;
                    dtReceiveInfo.Rows[0]["AddressID"] = userList[i];
                    dtReceiveInfo.Rows[0]["InnerMailReaded"] = false;
                    dtReceiveInfo.Rows[0]["InnerMailDel_bz"] = false;
                    dtReceiveInfo.Rows[0]["SmsDel_bz"] = false;

                    // Each recipient row is saved by its own Update call, so rows are written one
                    // at a time.
                    submitChangeReceiveInfo(dtReceiveInfo);
                }
                return new FunctionResult<string>();
            }
            catch (Exception exc)
            {
                // Any failure in the inserts ends here: RollbackTransaction is called, and the
                // Failed result carries the exception message.
                DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增通知失败：" + exc.Message);
            }

        }

        /// <summary>
        /// 获取发送消息结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaSendInfo()
        {
            string sql = "select * from Gwtz_SendInfo where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "dt");
            return dt;
        }

        /// <summary>
        /// 获取消息ID
        /// </summary>
        /// <returns></returns>
        public string GetSendInfoID()
        {
            // The +1 is done in SQL and returned as text. An empty table gives "1", and a highest
            // id of 7 gives "8".
            string sql = " SELECT ISNULL(MAX(SendInfoId), 0) + 1 FROM Gwtz_SendInfo ";
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string no = DB.ExeSqlForString(sql, Parameters);
            return no;
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="dtSendInfo"></param>
        public void submitChangeSendInfo(DataTable dtSendInfo)
        {
            // Saves the message row through the same 1=2 select that produced its schema.
            string sql = "select * from Gwtz_SendInfo where 1=2 ";
            DB.Update(sql, null, dtSendInfo);
        }

        /// <summary>
        /// 获取接收结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaReceiveInfo()
        {
            // 1=2 returns no rows, only the Gwtz_ReceiveAddressList columns, so each recipient
            // starts from an empty row with the right shape.
            string sql = "select * from Gwtz_ReceiveAddressList where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "dt");
            return dt;
        }

        /// <summary>
        /// 获取接收ID
        /// </summary>
        /// <returns></returns>
        public string GetReceiveInfoID()
        {
            // Reads the highest SendInfoId in Gwtz_ReceiveAddressList plus one, returned as text;
            // an empty table gives "1".
            string sql = " SELECT ISNULL(MAX(SendInfoId), 0) + 1 FROM Gwtz_ReceiveAddressList ";
            SqlParameterCollection Parameters = DB.CreateSqlParameterCollection();
            string no = DB.ExeSqlForString(sql, Parameters);
            return no;
        }

        /// <summary>
        /// 提交接收消息
        /// </summary>
        /// <param name="dtReceiveInfo"></param>
        public void submitChangeReceiveInfo(DataTable dtReceiveInfo)
        {
            // Saves recipient rows through the same 1=2 select that GetSchemaReceiveInfo uses.
            string sql = "select * from Gwtz_ReceiveAddressList where 1=2 ";
            DB.Update(sql, null, dtReceiveInfo);
        }
        #endregion
    }
}
