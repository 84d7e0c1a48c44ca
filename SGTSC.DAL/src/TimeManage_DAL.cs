/*
 * Builds SQL Server queries over project and review-round tables and returns the results as
 * DataTables through the DB helper. Three methods share one step scheme. A seed select with WHERE
 * 1=2 fixes the columns, then one "union all" branch is appended for each xmbz from 1 to 17 when
 * it matches the argument or the argument is 0, and each branch picks the rows and the finish time
 * sjbjsj for that step. The list method groups these rows into one row per project and pages them.
 * The per-project read and the export add a submission time, a work-hour figure, a due time from
 * dbo.FunGetYbjTime and overdue flags. The remaining methods read processing fields, reviewer
 * submissions and users, and every method builds its parameters from DB, the only state the class
 * holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Bigdesk8.Data;
using SGTSC.Common;
using Bigdesk8;
using SGTSC.DAL;


namespace SGTSC.DAL
{
    /// <summary>
    /// Holds no state besides DB. Every method builds a fresh parameter collection and runs one
    /// statement. The step branches are written out three times, in the list, the per-project read
    /// and the export. Their WHERE clauses match in each copy except where they visibly differ,
    /// such as the sfBIM test that only the list applies in step 10.
    /// </summary>
    public class TimeManage_DAL
    {
        #region --实例化--
        /// <summary>
        /// 相关属性
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// Lists projects that have at least one row in the requested review step, one row per
        /// project, paged. xmbz 0 takes every step from 1 to 17. Any other value outside 1 to 17
        /// leaves only the seed select, so the result is empty. DB must be set before any method
        /// here is called.
        /// </summary>
        public DataTable RetrieveTimeManageList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,int xmbz, AppUser workUser)
        {
            // Nothing is added to scc here. It goes to DataUtility.GetSearchClause together with
            // the SQL text, and the same collection is then handed to the paging call, so whatever
            // the search clause binds travels with the final query.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            // The seed select uses WHERE 1=2, so it returns no rows. It fixes the column list that
            // every appended "union all" branch must match in count and order. Adding a column
            // here means adding it to every branch below.
            string sqlClause = @" select * from (
    SELECT '' as xmbz,'' as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid 
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE 1=2
  ";
            // Step 1 covers the first round where Isexempt is not 1 and DataState is 100, -40 or
            // 40. The finish time comes from sc_jsrq for 100 and from PostBackDate for -40.
            // DataState 40 has no CASE arm, so its finish time is null.
            if (xmbz ==1 || xmbz ==0)
            {
                // The WHERE test on c.DataState turns this LEFT JOIN into a required match. A
                // project with no round-0 row has a null c.DataState, fails every comparison, and
                // drops out. The same holds in every later branch that tests a joined column in
                // WHERE. Example: DataState -40 gives sjbjsj = PostBackDate, and 100 gives
                // sc_jsrq.
                sqlClause += @" union all
    SELECT 1 as xmbz,case c.DataState when 100 then c.sc_jsrq when -40 then c.PostBackDate end as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt!=1 and (c.DataState=100 or c.DataState=-40 or c.DataState=40)
  ";
            }
            // Step 2 reads every round except round 0. A project whose rounds 1 and 2 both qualify
            // yields two step-2 rows here, and the later grouping folds them into one project row.
            if (xmbz == 2 || xmbz == 0)
            {
                // This has the same state test as step 1 but no Isexempt condition, so exempt
                // projects also reach step 2 through their later rounds.
                sqlClause += @" union all
    SELECT 2 as xmbz,case b.DataState when 100 then b.sc_jsrq when -40 then b.PostBackDate end as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and (b.DataState=100 or  b.DataState=-40 or b.DataState=40)
  ";
            }
            
            // Step 3 covers only projects with Isexempt = 1. DataState 50 and -50 yield a finish
            // time only when gclb_com is 'fk' or 'sk'; every other code gets null there.
            if (xmbz == 3 || xmbz == 0)
            {
                // The WHERE admits DataState 40, and it admits 50 and -50 for every gclb_com. Such
                // rows fall to the CASE's else branch and carry a null sjbjsj. A project still
                // counts as being in step 3 whether or not its finish time is set.
                sqlClause += @" union all
    SELECT 3 as xmbz,case when c.DataState =100 then c.sc_jsrq when c.DataState = 50 and a.gclb_com in ('fk','sk') then c.sc_csjsrq when c.DataState= -40 then c.PostBackDate when c.DataState= -50 and a.gclb_com in ('fk','sk') then c.CsPostBackDate else null end as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt=1 and (c.DataState=100 or c.DataState=50 or  c.DataState=-50 or  c.DataState=-40 or c.DataState=40)
  ";
            }
            // The step counts a project only after 09:00 on the day of sc_jsrq. Style 23 gives the
            // date as yyyy-mm-dd, ' 09:00:00.000' is appended, and SQL Server converts the string
            // to datetime to compare it with GETDATE(). Before 09:00 on that day, the project is
            // not yet in this step.
            if (xmbz == 4 || xmbz == 0)
            {
                // ISNULL(a.yh_jg,0) compares a text column with the number 0. The value '抽中' is
                // what lets exempt projects through.
                sqlClause += @" union all
    SELECT 4 as xmbz,rwfp_rq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) ='抽中')) 
    and (CONVERT(varchar(100), sc_jsrq, 23) +' 09:00:00.000'< GETDATE() )
  ";
            }
            // Step 5 looks only at round 0 and needs both its DataState and its sc_sjzt to be 100.
            if (xmbz == 5 || xmbz == 0)
            {
                // The finish time is the round-0 yjsffrq. It can be null while the project still
                // qualifies, because only the two status columns are tested.
                sqlClause += @" union all
    SELECT 5 as xmbz,c.yjsffrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and c.sc_sjzt=100 
  ";
            }
            // Steps 6 and 7 split the later rounds (sclc not 0) on scjl. scjl 80 goes to step 6,
            // and every other scjl goes to step 7.
            if (xmbz == 6 || xmbz == 0)
            {
                // The scjl = 80 test sits in the JOIN, but b.DataState = 100 in WHERE drops any
                // project with no such round. Each qualifying later round adds its own row, with
                // yjsshrq from that round.
                sqlClause += @" union all
    SELECT 6 as xmbz,b.yjsshrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 
  ";
            }
            // A round whose scjl is null fails both scjl = 80 and scjl != 80. It therefore appears
            // in neither step 6 nor step 7, even when its other states are 100.
            if (xmbz == 7 || xmbz == 0)
            {
                // These are the same filters as step 6 with scjl inverted, so for a round with a
                // non-null scjl, steps 6 and 7 never both hold.
                sqlClause += @" union all
    SELECT 7 as xmbz,b.yjsshrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl!=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 
  ";
            }
            // Step 8 joins every round as b, so a project can produce one row per qualifying
            // round. Codes LSTZ and XFZX and exempt projects never enter this step.
            if (xmbz == 8 || xmbz == 0)
            {
                // sjbjsj comes from the project row, not from the round. Every round-level row
                // this branch produces for one project carries the same schg_csrq.
                sqlClause += @" union all
    SELECT 8 as xmbz,a.schg_csrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid and c.sclc = 0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE b.DataState= 100 AND c.yjsffsjzt = 100  and b.yjsshsjzt = 100 AND b.sc_sjzt = 100 AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 
    and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1
  ";
            }
            // Step 9 depends on the project-level schg_cssjzt, not on any round state.
            if (xmbz == 9 || xmbz == 0)
            {
                // The round-0 join only serves as an existence check. b.recid is not null keeps
                // projects that have a round-0 row, and no round column is selected.
                sqlClause += @" union all
    SELECT 9 as xmbz,a.schg_hgsffrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    LEFT JOIN scgl_sclc  as b on a.xmid = b.xmid and b.sclc=0
    WHERE a.state=0 and b.recid is not null and a.schg_cssjzt=100
  ";
            }
            // Step 10 starts counting from 09:00 on the acceptance day, as in step 4. It leaves
            // out the listed project codes, the two hard-coded xmid values, and projects with
            // sfBIM equal to 1.
            if (xmbz == 10 || xmbz == 0)
            {
                // Isexempt is compared with the strings '0' and '1'. A project with a null
                // Isexempt passes neither test and never enters step 10. The same branch in the
                // other two queries has no sfBIM condition.
                sqlClause += @" union all
    SELECT 10 as xmbz,a.sftzd_Sign_rq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and (CONVERT(varchar(100), c.sc_jsrq, 23) +' 09:00:00.000'< GETDATE() )
    and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX')
    and ( a.Isexempt='0' or (a.Isexempt='1'  AND ISNULL(yh_jg,'') <> '未抽中' and c.scjl='80')) 
    and a.xmid not in('00006447','00006445') and sfBIM !=1
  ";
            }
            // Step 11 joins the round that matches the project's current sclc. LSTZ and XFZX
            // qualify through that round's yjsffsjzt. Other codes qualify through schg_sjzt. JC
            // and LJ are always left out.
            if (xmbz == 11 || xmbz == 0)
            {
                // The join matches the round whose number equals the project's own sclc, so it
                // gives at most one round per project, assuming round numbers are unique per
                // project. Isjsfwxm = 0 fails on null, while a null jsfwsfzz becomes '0' through
                // ISNULL and also fails, so such projects need one of the two set.
                sqlClause += @" union all
    SELECT 11 as xmbz,a.gz_jbrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state = 0  and ( a.schg_sjzt = 100 OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100) OR (a.gclb_com = 'XFZX' and b.yjsffsjzt=100))
    and (b.scjl = 70 or b.scjl = 100) and a.gclb_com <> 'JC'and a.gclb_com <> 'LJ' and(Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1')
  ";
            }
            // Step 12 has two routes in. Non-exempt projects come in through gz_sjzt, or through
            // schg_sjzt for JC and LJ. Exempt projects come in through their current round, which
            // needs yh_sjzt 100.
            if (xmbz == 12 || xmbz == 0)
            {
                // The first route does not depend on b at all, so non-exempt projects pass even
                // with no matching round. The exempt route needs b.DataState 100, which drops
                // exempt projects whose current sclc has no round row.
                sqlClause += @" union all
    SELECT 12 as xmbz,a.gd_jbrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and ((( a.gz_sjzt=100  OR (a.gclb_com = 'JC' and a.schg_sjzt=100) OR (a.gclb_com = 'LJ' and a.schg_sjzt = 100)) )or ( b.DataState= 100 and a.Isexempt = '1' and  (yh_jg = '未抽中' or (b.sc_sjzt='100' and (scjl='70' or scjl='100'))) and yh_sjzt='100'))
  ";
            }
            // Step 13 gives one row per record in scgl_glxgjlb, so a project with several such
            // records appears several times before grouping.
            if (xmbz == 13 || xmbz == 0)
            {
                // c.GlxgjlID is not null turns the LEFT JOIN into a required match, so a project
                // with no scgl_glxgjlb record never enters step 13.
                sqlClause += @" union all
                  SELECT 13 as xmbz,c.spsj as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
                  FROM 
                  scgl_xmxx as a
                  LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
                  LEFT JOIN scgl_glxgjlb as c on c.xmid=a.xmid 
                  LEFT JOIN g_user as e on e.userid=c.sprID 
                  WHERE a.state=0 and c.GlxgjlID is not null
                ";
            }

            if (xmbz == 14 || xmbz == 0)
            {
                // Step 14 needs round 0 at DataState 100 and the project-level rwfp_sjzt at 100,
                // and it reports sc_hzrq as the finish time.
                sqlClause += @" union all
                   SELECT 14 as xmbz,c.sc_hzrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
                   FROM 
                   scgl_xmxx as a
                   LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
                   LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
                   WHERE a.state=0 and c.DataState=100 and a.rwfp_sjzt=100
                ";
            }

            if (xmbz == 15 || xmbz == 0)
            {
                // Only the round number differs from steps 16 and 17. Round 1 at DataState 100 is
                // enough to qualify, and its sc_hzrq may still be null.
                sqlClause += @" union all
                   SELECT 15 as xmbz,c.sc_hzrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
                   FROM 
                   scgl_xmxx as a
                   LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=1
                   LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
                   WHERE a.state=0 and c.DataState=100 
                ";
            }

            // Steps 15, 16 and 17 are the same query for rounds 1, 2 and 3. There is no step for
            // rounds beyond 3.
            if (xmbz == 16 || xmbz == 0)
            {
                // Round 2 of the same query. A project that has reached round 2 normally also
                // shows step 15 for round 1.
                sqlClause += @" union all
                   SELECT 16 as xmbz,c.sc_hzrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
                   FROM 
                   scgl_xmxx as a
                   LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=2
                   LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
                   WHERE a.state=0 and c.DataState=100 
                ";
            }

            if (xmbz == 17 || xmbz == 0)
            {
                // Round 3 of the same query.
                sqlClause += @" union all
                   SELECT 17 as xmbz,c.sc_hzrq as sjbjsj,a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg
                   FROM 
                   scgl_xmxx as a
                   LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=3
                   LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
                   WHERE a.state=0 and c.DataState=100 
                ";
            }

            // This closes the union as t. "where 1=1" is always true, so the agency condition and
            // the search clause can each begin with " and" without checking whether a condition
            // came first.
            sqlClause += " ) as t where 1=1";
            // Users of this agency only see projects whose xmssjg is 1. The condition is added
            // before the search clause, so it always applies, whatever the search holds.
            if (workUser.jgID == Scjg.佛山市自建房安全管理中心)
            {
                // The leading space keeps this condition apart from "1=1". xmssjg is compared with
                // the number 1.
                sqlClause += " and xmssjg = 1";
            }

            // The search clause is appended after "where 1=1" on the step union, before the
            // grouping. Search items can therefore filter on any union column, including xmbz and
            // sjbjsj.
            DataUtility.GetSearchClause(list, scc, ref sqlClause);
            // Grouping on the project columns collapses the per-step rows into one row per
            // project. A project that sits in several steps is listed once. The step columns xmbz
            // and sjbjsj are dropped here, so filters on them have to be applied earlier, through
            // the search clause.
            string tab = " select xmid,xmmc,bjbh,gclb_com,jsdw_mc,kcdw_mc,sjdw_mc,gclb from (" + sqlClause + ") as tt group by xmid,xmmc,bjbh,gclb_com,jsdw_mc,kcdw_mc,sjdw_mc,gclb ";

            
            // Paging and sorting are done by the DB helper over the grouped query. orderby may
            // only name the eight grouped columns.
            return DB.ExeSqlForDataTable(tab, scc, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }

        /// <summary>
        /// Returns every step row for one project, ordered by step. Each row carries its submission
        /// time, its due time and its finish time, plus the overdue flag sfcqbj and the overdue
        /// work hours cqsj.
        /// </summary>
        public DataTable ReadXmbzByXmid(string xmid, int xmbz)
        {
            // Unlike the list method, this takes no search items and no paging, so only @xmid is
            // bound.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            // @xmid is bound once and used only in the outer filter at the end. Every step branch
            // is evaluated before the rows are narrowed to this project.
            scc.Add("@xmid", xmid);
            // A row is overdue ('是') in two cases: the due time has passed and there is no finish
            // time, or the step finished after the due time. An open row's overdue hours run up to
            // GETDATE(). A finished row's hours are measured to its finish time. When the due time
            // is null, both sfcqbj and cqsj come out as '否' and null.
            string sqlClause = @"select * ,case when ybjsj< GETDATE() and sjbjsj is null then '是' when ybjsj< GETDATE() and  sjbjsj is not null and ybjsj<sjbjsj then '是' else '否' end as sfcqbj,
      case when ybjsj is not null and ybjsj< GETDATE() and sjbjsj is null then dbo.FunGetDiffWorkHourCount(ybjsj,GETDATE()) when ybjsj is not null and ybjsj< GETDATE() and  sjbjsj is not null and ybjsj<sjbjsj then dbo.FunGetDiffWorkHourCount(ybjsj,sjbjsj) else null end as cqsj  from ( select *,dbo.FunGetYbjTime(blqx,tjsj,yworkhour,xmbz,Isexempt)as ybjsj from (
      SELECT '' as xmbz,'' as sjbjsj,''as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,
    '' as tjsj,'' as blzt,''as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid 
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE 1=2
  ";
            // The step rows here carry tjsj (the submission time), blzt (the outcome text),
            // yworkhour (a fixed work-hour figure per step) and blqx. FunGetYbjTime receives these
            // together with xmbz and Isexempt and yields ybjsj, which the outer select compares
            // with sjbjsj and GETDATE().
            if (xmbz == 1 || xmbz == 0)
            {
                // blzt is '通过' for DataState 100. It is '退回' when PostBackDate is later than
                // sc_bsrq, and '' otherwise. A DataState 40 row gets '' and a null sjbjsj, so it
                // stays open and is flagged overdue once ybjsj has passed.
                sqlClause += @" union all
    SELECT 1 as xmbz,case c.DataState when 100 then c.sc_jsrq when -40 then c.PostBackDate end as sjbjsj, '初审接审'as DataState,a.xmid,'一审' as sclc,0 as sclc_com,
    c.sc_bsrq as tjsj,case when c.DataState=100 then '通过'  when c.PostBackDate>c.sc_bsrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt!=1 and (c.DataState=100 or c.DataState=-40 or c.DataState=40)
  ";
            }
            if (xmbz == 2 || xmbz == 0)
            {
                // The label is built from the round number. Round 2 gives '复审第' + '2' + '轮', and
                // sclc_com carries the bare number 2.
                sqlClause += @" union all
    SELECT 2 as xmbz,case b.DataState when 100 then b.sc_jsrq when -40 then b.PostBackDate end as sjbjsj, '复审接审'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,
    b.sc_bsrq as tjsj,case when b.DataState= 100 then '通过'  when b.PostBackDate>b.sc_bsrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and (b.DataState=100 or  b.DataState=-40 or b.DataState=40)
  ";
            }
            if (xmbz == 3 || xmbz == 0)
            {
                // yworkhour is 6.5 here, against 4 in steps 1 and 2. The label is fixed to round
                // 0, since the join reads only round 0.
                sqlClause += @" union all
    SELECT 3 as xmbz,case when c.DataState =100 then c.sc_jsrq when c.DataState = 50 and a.gclb_com in ('fk','sk') then c.sc_csjsrq when c.DataState= -40 then c.PostBackDate when c.DataState= -50 and a.gclb_com in ('fk','sk') then c.CsPostBackDate else null end as sjbjsj, '免审备案'as DataState,a.xmid ,'一审' as sclc,0 as sclc_com,
    c.sc_bsrq as tjsj,case when c.DataState= 100 then '通过' when c.CsPostBackDate>c.sc_bsrq then '退回' else '' end as blzt,6.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt=1 and (c.DataState=100 or c.DataState=50 or c.DataState=-50 or  c.DataState=-40 or c.DataState=40)
  ";
            }
            if (xmbz == 4 || xmbz == 0)
            {
                // The submission time is the acceptance date sc_jsrq, so the due time for
                // assignment is reckoned from acceptance. blzt follows the project-level
                // rwfp_sjzt.
                sqlClause += @" union all
    SELECT 4 as xmbz,rwfp_rq as sjbjsj, '任务分派'as DataState,a.xmid,'一审' as sclc,0 as sclc_com,
    c.sc_jsrq as tjsj,case when a.rwfp_sjzt=100 then '通过'  else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and (CONVERT(varchar(100), sc_jsrq, 23) +' 09:00:00.000'< GETDATE() )
    and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) ='抽中')) 
  ";
            }
            if (xmbz == 5 || xmbz == 0)
            {
                // The submission time is the round-0 sc_hzrq, and blzt becomes '通过' only when
                // yjsffsjzt is 100. A row with sc_hzrq set but no yjsffrq stays open.
                sqlClause += @" union all
    SELECT 5 as xmbz,c.yjsffrq as sjbjsj, '一审意见审批'as DataState,a.xmid,'一审' as sclc,0 as sclc_com,
    c.sc_hzrq as tjsj,case when c.yjsffsjzt=100 then '通过'  else '' end as blzt,6.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and c.sc_sjzt=100 
  ";
            }
            if (xmbz == 6 || xmbz == 0)
            {
                // '退回' needs three things: yjsshsjzt not 100, yjsshrq set, and yjsshrq later than
                // sc_hzrq. A round with yjsshsjzt null gets '' because the != test is unknown.
                sqlClause += @" union all
    SELECT 6 as xmbz,b.yjsshrq as sjbjsj, '过程复审意见审批'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,
    b.sc_hzrq as tjsj,case when b.yjsshsjzt=100 then '通过' when  b.yjsshsjzt!=100 and b.yjsshrq is not null and b.yjsshrq>  b.sc_hzrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 
  ";
            }
            if (xmbz == 7 || xmbz == 0)
            {
                // This uses the same outcome rule as step 6, over the rounds whose scjl is not 80.
                sqlClause += @" union all
    SELECT 7 as xmbz,b.yjsshrq as sjbjsj, '终审意见审批'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,
    b.sc_hzrq as tjsj,case when b.yjsshsjzt= 100 then '通过' when b.yjsshsjzt!= 100 and b.yjsshrq is not null and b.yjsshrq>b.sc_hzrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl!=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 
  ";
            }
            // The label and sclc_com come from the project's current a.sclc, not from the joined
            // round b. Every row this branch produces for one project therefore carries the same
            // label, while tjsj still reads each row's own b dates.
            if (xmbz == 8 || xmbz == 0)
            {
                // The submission time is the later of wsbsxx_wsrq and the round's opinion date.
                // For round 0 that date is yjsffrq, and for later rounds it is yjsshrq. A null
                // wsbsxx_wsrq falls back to the opinion date.
                sqlClause += @" union all
    SELECT 8 as xmbz,a.schg_csrq as sjbjsj, '政策性材料审查'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.sclc as sclc_com,
     case when a.wsbsxx_wsrq is not null and ((a.sclc=0 and wsbsxx_wsrq> b.yjsffrq) or (a.sclc!=0 and wsbsxx_wsrq> b.yjsshrq)) then a.wsbsxx_wsrq when a.sclc=0 then b.yjsffrq else b.yjsshrq end as tjsj,case when a.schg_cssjzt= 100 then '通过' when a.schg_csrq is not null and a.schg_csrq>b.yjsshrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid and c.sclc = 0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE b.DataState= 100 AND c.yjsffsjzt = 100  and b.yjsshsjzt = 100 AND b.sc_sjzt = 100 AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 
    and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1   
  ";
            }
            // blzt follows schg_sjzt, and sjbjsj is schg_hgsffrq. yworkhour is 10.5. The round-0
            // join only checks that round 0 exists.
            if (xmbz == 9 || xmbz == 0)
            {
                // The submission time is wsbsxx_wsrq when it is later than schg_csrq, and
                // schg_csrq otherwise.
                sqlClause += @" union all
    SELECT 9 as xmbz,a.schg_hgsffrq as sjbjsj, '合格审批'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.sclc as sclc_com,
    case when  a.wsbsxx_wsrq is not null and wsbsxx_wsrq> a.schg_csrq then a.wsbsxx_wsrq  else a.schg_csrq end as tjsj,case when a.schg_sjzt= 100 then '通过' else '' end as blzt,10.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    LEFT JOIN scgl_sclc  as b on a.xmid = b.xmid and b.sclc=0
    WHERE a.state=0 and b.recid is not null and a.schg_cssjzt=100
  ";
            }
            // An exempt project measures from the round-0 yjsffrq, any other from sc_jsrq.
            // yworkhour is 13. This branch has no sfBIM condition, so it can return step-10 rows
            // for projects that the list leaves out of step 10.
            if (xmbz == 10 || xmbz == 0)
            {
                // The round label follows a.sclc, but sclc_com is fixed at 0 for steps 10, 11 and
                // 12.
                sqlClause += @" union all
    SELECT 10 as xmbz,a.sftzd_Sign_rq as sjbjsj, '收费审批'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,0 as sclc_com,
    case when a.Isexempt='1' then c.yjsffrq else c.sc_jsrq end as tjsj,case when a.sftzd_Sign_sjzt= 100 then '通过' else '' end as blzt,13 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and (CONVERT(varchar(100), c.sc_jsrq, 23) +' 09:00:00.000'< GETDATE() )
    and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX')
    and ( a.Isexempt='0' or (a.Isexempt='1'  AND ISNULL(yh_jg,'') <> '未抽中' and c.scjl='80')) 
    and a.xmid not in('00006447','00006445')
  ";
            }
            // LSTZ and XFZX measure from the current round's yjsffrq, and every other code from
            // schg_hgsffrq. sclc_com is 0 even when the label shows a later round.
            if (xmbz == 11 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 11 as xmbz,a.gz_jbrq as sjbjsj, '一套图签章'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,0 as sclc_com,
    case when (a.gclb_com = 'XFZX'or a.gclb_com = 'LSTZ')then b.yjsffrq else a.schg_hgsffrq end as tjsj,case when a.gz_sjzt= 100 then '通过' else '' end as blzt,6.5  as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state = 0  and ( a.schg_sjzt = 100 OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100) OR (a.gclb_com = 'XFZX' and b.yjsffsjzt=100))
    and (b.scjl = 70 or b.scjl = 100) and a.gclb_com <> 'JC'and a.gclb_com <> 'LJ' and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1')
  ";
            }
            // The CASE is tested in order. An exempt JC project whose yh_jg is null fails both
            // yh_jg tests, because null equals nothing, and falls through to schg_hgsffrq.
            if (xmbz == 12 || xmbz == 0)
            {
                // The submission time depends on the path taken. Exempt projects with yh_jg '未抽中'
                // use the round's sc_jsrq. Exempt projects with '抽中' use yjsffrq. JC and LJ use
                // schg_hgsffrq. All others use gz_jbrq.
                sqlClause += @" union all
    SELECT 12 as xmbz,a.gd_jbrq as sjbjsj, '审图归档'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,0 as sclc_com,
    case when a.Isexempt=1 and yh_jg = '未抽中' then b.sc_jsrq when a.Isexempt=1 and yh_jg = '抽中' then b.yjsffrq  when (a.gclb_com = 'JC'or a.gclb_com = 'LJ')then a.schg_hgsffrq else a.gz_jbrq end as tjsj,case when a.gd_sjzt= 100 then '通过' else '' end as blzt,6.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and ((( a.gz_sjzt=100  OR (a.gclb_com = 'JC' and a.schg_sjzt=100) OR (a.gclb_com = 'LJ' and a.schg_sjzt = 100)) )or ( b.DataState= 100 and a.Isexempt = '1' and  (yh_jg = '未抽中' or (b.sc_sjzt='100' and (scjl='70' or scjl='100'))) and yh_sjzt='100'))
  ";
            }
            // The round label comes from the record's own c.sclc. blzt maps sjzt 1 to '通过' and 2
            // to '整改', and any other value, null included, to ''.
            if (xmbz == 13 || xmbz == 0)
            {
                // gcczjl joins the approver name and spsj, cut to "yyyy-mm-dd hh:mi" by style 120
                // and VARCHAR(16). A missing user or a null spsj makes the whole value null under
                // default concatenation.
                sqlClause += @" union all
   SELECT 13 as xmbz,c.spsj as sjbjsj, '关联修改审核'as DataState,a.xmid,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,c.sclc as sclc_com,
   c.sqsj as tjsj,case when c.sjzt= 1 then '通过' when c.sjzt= 2 then '整改' else '' end as blzt,4 as yworkhour,null as blqx,(e.username+':'+CONVERT(VARCHAR(16),c.spsj,120))as gcczjl,a.Isexempt
   FROM 
   scgl_xmxx as a
   LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
   LEFT JOIN scgl_glxgjlb as c on c.xmid=a.xmid 
   LEFT JOIN g_user as e on e.userid=c.sprID 
   WHERE a.state=0 and c.GlxgjlID is not null
  ";
            }

            // yworkhour is 65, the largest of any step. blzt is '整改' when the round closed with
            // scjl 80, '通过' for any other non-null scjl, and '' until sc_sjzt reaches 100.
            if (xmbz == 14 || xmbz == 0)
            {
                // Only step 14 passes a real blqx to FunGetYbjTime. Every other branch passes
                // null.
                sqlClause += @" union all
    SELECT 14 as xmbz,c.sc_hzrq as sjbjsj, '一审审查' as DataState,a.xmid,'一审' as sclc,0 as sclc_com,
    a.rwfp_rq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,65 as yworkhour,c.blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and a.rwfp_sjzt=100
  ";
            }

            if (xmbz == 15 || xmbz == 0)
            {
                // Round 1 measures from its sc_jsrq with 28.5 work hours. The label is the fixed
                // text '复审第一轮' rather than the built '复审第1轮' used by other branches.
                sqlClause += @" union all
     SELECT 15 as xmbz,c.sc_hzrq as sjbjsj, '复审第一轮审查'as DataState,a.xmid,'复审第一轮'as sclc,1 as sclc_com,
     c.sc_jsrq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,28.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
     FROM 
     scgl_xmxx as a
     LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=1
     LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
     WHERE a.state=0 and c.DataState=100 
    ";
            }

            if (xmbz == 16 || xmbz == 0)
            {
                // Round 2 measures from its sc_jsrq with 15.5 work hours, and it uses the same
                // outcome rule as steps 14 and 15.
                sqlClause += @" union all
      SELECT 16 as xmbz,c.sc_hzrq as sjbjsj, '复审第二轮审查'as DataState,a.xmid ,'复审第二轮' as sclc,2 as sclc_com,
      c.sc_jsrq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,15.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
      FROM 
      scgl_xmxx as a
      LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=2
      LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
      WHERE a.state=0 and c.DataState=100 
     ";
            }

            if (xmbz == 17 || xmbz == 0)
            {
                // Round 3 uses the same 15.5 work hours as round 2.
                sqlClause += @" union all
      SELECT 17 as xmbz,c.sc_hzrq as sjbjsj, '复审第三轮审查'as DataState,a.xmid ,'复审第三轮' as sclc,3 as sclc_com,
      c.sc_jsrq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,15.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
      FROM 
      scgl_xmxx as a
      LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=3
      LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
      WHERE a.state=0 and c.DataState=100 
     ";
            }

            // The xmid filter is applied outside the union, so every branch is built first and
            // then narrowed. xmid is passed as a parameter, not concatenated.
            sqlClause += ") as t) as tt where xmid = @xmid order by xmbz";

            // The rows come back unpaged and in step order. With xmbz 0 a project can yield
            // several rows for one step, for example one per round in step 2 or one per record in
            // step 13.
            return DB.ExeSqlForDataTable(sqlClause, scc, "t");
        }
        /// <summary>
        /// Returns the processing fields for one project. The result has one row per scgl_sclc
        /// round, multiplied by the matching SGTSC_DataExRealation rows. A project with neither
        /// still returns one row, because of the left joins.
        /// </summary>
        public DataTable ReadGcczjlByXmid(string xmid)
        {
            // Only @xmid is bound, and it filters the project table directly.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            scc.Add("@xmid", xmid);
            // b.* brings every scgl_sclc column, so the result's columns follow that table's
            // schema. A project with 3 rounds and 2 SGTSC_DataExRealation rows returns 3 × 2 = 6
            // rows, each project field repeated in every row.
            string sqlClause = @"select a.rwfp_sjzt, a.rwfp_rq,a.rwfp_fpr,a.zcxcl_shr,a.zcxcl_shrq,a.zcxcl_shsjzt,a.schg_csr,a.schg_cssjzt,a.schg_csrq, 
 a.kcsjryCheck_sjzt,a.kcsjryCheck_hdrq,a.kcsjryCheck_dhrq,a.kcsjryCheck_jbr,a.schg_jbr_special,a.schg_jbrq_special,a.schg_jbsjzt_special,
a.schg_xhr_special,a.schg_xhrq_special,a.schg_xhsjzt_special,a.schg_shsjzt_special,a.schg_shr_special,a.schg_shrq_special,a.schg_spr,a.schg_spsjzt,a.schg_hgspfrq,a.schg_sjzt,a.schg_hgsffrq,a.schg_jbr,
a.sftzd_sjzt,a.sctzd_sfrq,a.sctzd_scshrq,a.sftzd_spdhr,a.SftzdspPostBackDate,a.sctzd_scsprq,a.sftzd_shdhr,a.SftzdshPostBackDate,a.sftzd_Sign_sjzt,a.sftzd_Sign_jbr,a.sftzd_Sign_rq,
 a.gz_jbr,a.gz_jbrq,a.gz_sjzt,a.gd_jbr,a.gd_sjzt,a.gd_jbrq,
b.*,c.RecID,c.tsr,c.tsrq from scgl_xmxx as a 
left join scgl_sclc as b on a.xmid=b.xmid 
left join SGTSC_DataExRealation as c on a.xmid=c.xmid
where a.xmid =@xmid ";
            // With no ORDER BY the row order is whatever SQL Server returns, so callers match rows
            // on column values rather than on position.
            return DB.ExeSqlForDataTable(sqlClause, scc, "t");
        }
        /// <summary>
        /// The same columns as the xmid overload, but for all projects, with no filter and no
        /// parameters.
        /// </summary>
        public DataTable ReadGcczjlByXmid()
        {
            // No parameters are bound. The empty collection only meets the helper's signature.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            string sqlClause = @"select a.rwfp_sjzt, a.rwfp_rq,a.rwfp_fpr,a.zcxcl_shr,a.zcxcl_shrq,a.zcxcl_shsjzt,a.schg_csr,a.schg_cssjzt,a.schg_csrq, 
 a.kcsjryCheck_sjzt,a.kcsjryCheck_hdrq,a.kcsjryCheck_dhrq,a.kcsjryCheck_jbr,a.schg_jbr_special,a.schg_jbrq_special,a.schg_jbsjzt_special,
a.schg_xhr_special,a.schg_xhrq_special,a.schg_xhsjzt_special,a.schg_shsjzt_special,a.schg_shr_special,a.schg_shrq_special,a.schg_spr,a.schg_spsjzt,a.schg_hgspfrq,a.schg_sjzt,a.schg_hgsffrq,a.schg_jbr,
a.sftzd_sjzt,a.sctzd_sfrq,a.sctzd_scshrq,a.sftzd_spdhr,a.SftzdspPostBackDate,a.sctzd_scsprq,a.sftzd_shdhr,a.SftzdshPostBackDate,a.sftzd_Sign_sjzt,a.sftzd_Sign_jbr,a.sftzd_Sign_rq,
 a.gz_jbr,a.gz_jbrq,a.gz_sjzt,a.gd_jbr,a.gd_sjzt,a.gd_jbrq,
b.*,c.RecID,c.tsr,c.tsrq from scgl_xmxx as a 
left join scgl_sclc as b on a.xmid=b.xmid 
left join SGTSC_DataExRealation as c on a.xmid=c.xmid ";
            // The result covers every project, each multiplied by its rounds and relation rows as
            // in the xmid overload. Projects with neither still give one row.
            return DB.ExeSqlForDataTable(sqlClause, scc, "t");
        }
        /// <summary>
        /// Lists the reviewer submissions with sjzt 50 for one project. Rows with scr_sf 0 are
        /// marked '[汇总]'. The submission time is cut to minutes. A null username makes czjl null.
        /// </summary>
        public DataTable ReadScjlbByXmid(string xmid)
        {
            // Only @xmid is bound, and only rows with sjzt 50 are kept.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            scc.Add("@xmid", xmid);
            // czjl reads as xmsczy + ':' + username, then '[汇总]' for scr_sf 0, then the submission
            // time as "yyyy-mm-dd hh:mi". Every link in the join chain is a LEFT JOIN. A
            // submission with no assignment, reviewer or user keeps its row but gets a null czjl.
            // Two matching scgl_rwfp rows double it.
            string sqlClause = @"select a.sclc ,a.tjsj, case when a.scr_sf=0 then a.xmsczy+':'+d.username+'[汇总]'+'； 提交时间：'+CONVERT(VARCHAR(16),a.tjsj,120)  else a.xmsczy+':'+d.username+'； 提交时间：'+CONVERT(VARCHAR(16),a.tjsj,120) end czjl  from scgl_scjlb as a 
                                left join scgl_rwfp as b on a.xmid=b.xmid and a.xmsczy_com=b.xmsczy_com and a.scr_sf=b.scr_sf
                                left join jggl_scry as c on b.scr_ID = c.scrID
                                left join g_user as d on c.UserID = d.UserID
                                where a.xmid =@xmid and a.sjzt=50 ";
            return DB.ExeSqlForDataTable(sqlClause, scc, "t");
        }
        /// <summary>
        /// The same as the xmid overload, across all projects. xmid is added to the columns so that
        /// rows can be matched to their projects.
        /// </summary>
        public DataTable ReadScjlbByXmid()
        {
            // No parameters are bound, and the filter is sjzt 50 alone.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            string sqlClause = @"select a.xmid,a.sclc ,a.tjsj, case when a.scr_sf=0 then a.xmsczy+':'+d.username+'[汇总]'+'； 提交时间：'+CONVERT(VARCHAR(16),a.tjsj,120)  else a.xmsczy+':'+d.username+'； 提交时间：'+CONVERT(VARCHAR(16),a.tjsj,120) end czjl  from scgl_scjlb as a 
                                left join scgl_rwfp as b on a.xmid=b.xmid and a.xmsczy_com=b.xmsczy_com and a.scr_sf=b.scr_sf
                                left join jggl_scry as c on b.scr_ID = c.scrID
                                left join g_user as d on c.UserID = d.UserID
                                where a.sjzt=50 ";
            // The rows are not ordered, so callers group them by the xmid column.
            return DB.ExeSqlForDataTable(sqlClause, scc, "t");
        }
        /// <summary>
        /// Returns only the users of the two named user types.
        /// </summary>
        public DataTable ReadUser()
        {
            // Nothing is bound. The two user types are literals in the SQL.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            string sqlClause = @"
select userid ,username from g_user where usertype='住建机构用户' or  usertype='气象机构用户'
        ";
            // Only userid and username are returned, with no ordering.
            return DB.ExeSqlForDataTable(sqlClause, scc, "t");
        }
        /// <summary>
        /// Builds the export of step rows with project details, the overdue flag, the overdue hours
        /// and the overdue reason. xmbz selects steps in the same way as the list query, with 0 for
        /// all steps.
        /// </summary>
        public DataTable ExcelXmjdtj(List<IDataItem> list, int xmbz, AppUser workUser)
        {
            // Nothing is added to scc directly. It goes to GetSearchClause with the SQL and then
            // to the final call, so the export is filtered by the same kind of search items as the
            // list.
            SqlParameterCollection scc = DB.CreateSqlParameterCollection();
            // The seed adds the project columns to the per-project layout, and every branch below
            // repeats them in the same position. t.xmbz is qualified in the FunGetYbjTime call
            // because cq also has an xmbz column after the reason join.
            string sqlClause = @"select * ,case when ybjsj< GETDATE() and sjbjsj is null then '是' when ybjsj< GETDATE() and  sjbjsj is not null and ybjsj<sjbjsj then '是' else '否' end as sfcqbj,
      case when ybjsj is not null and ybjsj< GETDATE() and sjbjsj is null then dbo.FunGetDiffWorkHourCount(ybjsj,GETDATE()) when ybjsj is not null and ybjsj< GETDATE() and  sjbjsj is not null and ybjsj<sjbjsj then dbo.FunGetDiffWorkHourCount(ybjsj,sjbjsj) else null end as cqsj  
      from ( select t.*,cq.XmcqReason,dbo.FunGetYbjTime(blqx,tjsj,yworkhour,t.xmbz,Isexempt)as ybjsj from (
      SELECT '' as xmbz,'' as sjbjsj,''as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    '' as tjsj,'' as blzt,''as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid 
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE 1=2
  ";
            if (xmbz == 1 || xmbz == 0)
            {
                // This is step 1 as in the per-project read, with the project columns inserted
                // after sclc_com. Adding a column means adding it here, in every branch, and in
                // the seed.
                sqlClause += @" union all
    SELECT 1 as xmbz,case c.DataState when 100 then c.sc_jsrq when -40 then c.PostBackDate end as sjbjsj, '初审接审'as DataState,a.xmid,'一审' as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    c.sc_bsrq as tjsj,case when c.DataState=100 then '通过'  when c.PostBackDate>c.sc_bsrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt!=1 and (c.DataState=100 or c.DataState=-40 or c.DataState=40)
  ";
            }
            if (xmbz == 2 || xmbz == 0)
            {
                // This is step 2 with project columns. Each qualifying later round gives its own
                // export row, and the rows are not grouped.
                sqlClause += @" union all
    SELECT 2 as xmbz,case b.DataState when 100 then b.sc_jsrq when -40 then b.PostBackDate end as sjbjsj, '复审接审'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    b.sc_bsrq as tjsj,case when b.DataState= 100 then '通过'  when b.PostBackDate>b.sc_bsrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and (b.DataState=100 or  b.DataState=-40 or b.DataState=40)
  ";
            }
            if (xmbz == 3 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 3 as xmbz,case when c.DataState =100 then c.sc_jsrq when c.DataState = 50 and a.gclb_com in ('fk','sk') then c.sc_csjsrq when c.DataState= -40 then c.PostBackDate when c.DataState= -50 and a.gclb_com in ('fk','sk') then c.CsPostBackDate else null end as sjbjsj, '免审备案'as DataState,a.xmid ,'一审' as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    c.sc_bsrq as tjsj,case when c.DataState= 100 then '通过' when c.CsPostBackDate>c.sc_bsrq then '退回' else '' end as blzt,6.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt=1 and (c.DataState=100 or c.DataState=50 or c.DataState=-50 or  c.DataState=-40 or c.DataState=40)
  ";
            }
            // This is step 4 with project columns. The 09:00 rule on sc_jsrq and the exempt test
            // on yh_jg match the list branch.
            if (xmbz == 4 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 4 as xmbz,rwfp_rq as sjbjsj, '任务分派'as DataState,a.xmid,'一审' as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    c.sc_jsrq as tjsj,case when a.rwfp_sjzt=100 then '通过'  else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and (CONVERT(varchar(100), sc_jsrq, 23) +' 09:00:00.000'< GETDATE() )
    and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) ='抽中')) 
  ";
            }
            if (xmbz == 5 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 5 as xmbz,c.yjsffrq as sjbjsj, '一审意见审批'as DataState,a.xmid,'一审' as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    c.sc_hzrq as tjsj,case when c.yjsffsjzt=100 then '通过'  else '' end as blzt,6.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and c.sc_sjzt=100 
  ";
            }
            // This is step 6 with project columns. One export row appears per later round that
            // closed with scjl 80.
            if (xmbz == 6 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 6 as xmbz,b.yjsshrq as sjbjsj, '过程复审意见审批'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    b.sc_hzrq as tjsj,case when b.yjsshsjzt=100 then '通过' when  b.yjsshsjzt!=100 and b.yjsshrq is not null and b.yjsshrq>  b.sc_hzrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 
  ";
            }
            if (xmbz == 7 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 7 as xmbz,b.yjsshrq as sjbjsj, '终审意见审批'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    b.sc_hzrq as tjsj,case when b.yjsshsjzt= 100 then '通过' when b.yjsshsjzt!= 100 and b.yjsshrq is not null and b.yjsshrq>b.sc_hzrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl!=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 
  ";
            }
            // This is step 8 with project columns. Its rows repeat per joined round and share the
            // label from a.sclc, as in the per-project read.
            if (xmbz == 8 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 8 as xmbz,a.schg_csrq as sjbjsj, '政策性材料审查'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.sclc as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
     case when a.wsbsxx_wsrq is not null and ((a.sclc=0 and wsbsxx_wsrq> b.yjsffrq) or (a.sclc!=0 and wsbsxx_wsrq> b.yjsshrq)) then a.wsbsxx_wsrq when a.sclc=0 then b.yjsffrq else b.yjsshrq end as tjsj,case when a.schg_cssjzt= 100 then '通过' when a.schg_csrq is not null and a.schg_csrq>b.yjsshrq then '退回' else '' end as blzt,4 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid and c.sclc = 0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE b.DataState= 100 AND c.yjsffsjzt = 100  and b.yjsshsjzt = 100 AND b.sc_sjzt = 100 AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 
    and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1  
  ";
            }
            if (xmbz == 9 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 9 as xmbz,a.schg_hgsffrq as sjbjsj, '合格审批'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.sclc as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    case when  a.wsbsxx_wsrq is not null and wsbsxx_wsrq> a.schg_csrq then a.wsbsxx_wsrq  else a.schg_csrq end as tjsj,case when a.schg_sjzt= 100 then '通过' else '' end as blzt,10.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    LEFT JOIN scgl_sclc  as b on a.xmid = b.xmid and b.sclc=0
    WHERE a.state=0 and b.recid is not null and a.schg_cssjzt=100
  ";
            }
            // This is step 10 with project columns and, like the per-project read, no sfBIM
            // condition. It can therefore export step-10 rows that the list does not count.
            if (xmbz == 10 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 10 as xmbz,a.sftzd_Sign_rq as sjbjsj, '收费审批'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    case when a.Isexempt='1' then c.yjsffrq else c.sc_jsrq end as tjsj,case when a.sftzd_Sign_sjzt= 100 then '通过' else '' end as blzt,13 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and (CONVERT(varchar(100), c.sc_jsrq, 23) +' 09:00:00.000'< GETDATE() )
    and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX')
    and ( a.Isexempt='0' or (a.Isexempt='1'  AND ISNULL(yh_jg,'') <> '未抽中' and c.scjl='80')) 
    and a.xmid not in('00006447','00006445')
  ";
            }
            if (xmbz == 11 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 11 as xmbz,a.gz_jbrq as sjbjsj, '一套图签章'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    case when (a.gclb_com = 'XFZX'or a.gclb_com = 'LSTZ')then b.yjsffrq else a.schg_hgsffrq end as tjsj,case when a.gz_sjzt= 100 then '通过' else '' end as blzt,6.5  as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state = 0  and ( a.schg_sjzt = 100 OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100) OR (a.gclb_com = 'XFZX' and b.yjsffsjzt=100))
    and (b.scjl = 70 or b.scjl = 100) and a.gclb_com <> 'JC'and a.gclb_com <> 'LJ' and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1')
  ";
            }
            // This is step 12 with project columns, with the same two routes in and the same
            // ordered choice of submission time as the per-project read.
            if (xmbz == 12 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 12 as xmbz,a.gd_jbrq as sjbjsj, '审图归档'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    case when a.Isexempt=1 and yh_jg = '未抽中' then b.sc_jsrq when a.Isexempt=1 and yh_jg = '抽中' then b.yjsffrq  when (a.gclb_com = 'JC'or a.gclb_com = 'LJ')then a.schg_hgsffrq else a.gz_jbrq end as tjsj,case when a.gd_sjzt= 100 then '通过' else '' end as blzt,6.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and ((( a.gz_sjzt=100  OR (a.gclb_com = 'JC' and a.schg_sjzt=100) OR (a.gclb_com = 'LJ' and a.schg_sjzt = 100)) )or ( b.DataState= 100 and a.Isexempt = '1' and  (yh_jg = '未抽中' or (b.sc_sjzt='100' and (scjl='70' or scjl='100'))) and yh_sjzt='100'))
  ";
            }
            // This is step 13 with project columns. One row per scgl_glxgjlb record, and gcczjl
            // becomes null when the approver is missing or spsj is null.
            if (xmbz == 13 || xmbz == 0)
            {
                sqlClause += @" union all
   SELECT 13 as xmbz,c.spsj as sjbjsj, '关联修改审核'as DataState,a.xmid,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,c.sclc as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
   c.sqsj as tjsj,case when c.sjzt= 1 then '通过' when c.sjzt= 2 then '整改' else '' end as blzt,4 as yworkhour,null as blqx,(e.username+':'+CONVERT(VARCHAR(16),c.spsj,120))as gcczjl,a.Isexempt
   FROM 
   scgl_xmxx as a
   LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
   LEFT JOIN scgl_glxgjlb as c on c.xmid=a.xmid 
   LEFT JOIN g_user as e on e.userid=c.sprID 
   WHERE a.state=0 and c.GlxgjlID is not null
  ";
            }

            // This is step 14 with project columns. It is still the only branch that passes a real
            // blqx to FunGetYbjTime.
            if (xmbz == 14 || xmbz == 0)
            {
                sqlClause += @" union all
    SELECT 14 as xmbz,c.sc_hzrq as sjbjsj, '一审审查' as DataState,a.xmid,'一审' as sclc,0 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
    a.rwfp_rq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,65 as yworkhour,c.blqx,'' as gcczjl,a.Isexempt
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and a.rwfp_sjzt=100
  ";
            }

            // This is step 15 with project columns. Rounds 1, 2 and 3 follow as steps 15 to 17
            // with 28.5, 15.5 and 15.5 work hours.
            if (xmbz == 15 || xmbz == 0)
            {
                sqlClause += @" union all
     SELECT 15 as xmbz,c.sc_hzrq as sjbjsj, '复审第一轮审查'as DataState,a.xmid,'复审第一轮'as sclc,1 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
     c.sc_jsrq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,28.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
     FROM 
     scgl_xmxx as a
     LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=1
     LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
     WHERE a.state=0 and c.DataState=100 
    ";
            }

            if (xmbz == 16 || xmbz == 0)
            {
                sqlClause += @" union all
      SELECT 16 as xmbz,c.sc_hzrq as sjbjsj, '复审第二轮审查'as DataState,a.xmid ,'复审第二轮' as sclc,2 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
      c.sc_jsrq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,15.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
      FROM 
      scgl_xmxx as a
      LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=2
      LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
      WHERE a.state=0 and c.DataState=100 
     ";
            }

            if (xmbz == 17 || xmbz == 0)
            {
                // This is step 17 with project columns, the last branch before the union closes.
                sqlClause += @" union all
      SELECT 17 as xmbz,c.sc_hzrq as sjbjsj, '复审第三轮审查'as DataState,a.xmid ,'复审第三轮' as sclc,3 as sclc_com,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.xmssjg,
      c.sc_jsrq as tjsj,case when c.sc_sjzt= 100 and scjl!=80 then '通过' when c.sc_sjzt= 100 and scjl=80 then '整改' else '' end as blzt,15.5 as yworkhour,null as blqx,'' as gcczjl,a.Isexempt
      FROM 
      scgl_xmxx as a
      LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=3
      LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
      WHERE a.state=0 and c.DataState=100 
     ";
            }

            // Reasons are joined on both xmid and xmbz, so each reason stays with its own step.
            // More than one reason row for the same project and step repeats that step row.
            sqlClause += " ) as t left join scgl_cqxmReason as cq on t.xmid=cq.xmid and t.xmbz=cq.xmbz where 1=1 ";

            // The same agency restriction as in the list applies here, but it is placed after the
            // reason join, inside the derived table that computes ybjsj.
            if (workUser.jgID == Scjg.佛山市自建房安全管理中心)
            {
                sqlClause += " and xmssjg = 1";
            }
                // The agency condition and the search clause must be appended before the closing
                // ") as tt". Anything appended after it would land outside the filtered query.
                DataUtility.GetSearchClause(list, scc, ref sqlClause);
            // The export is not paged. Rows are sorted by project, newest xmid first, then by
            // step.
            sqlClause += " ) as tt where 1=1 order by xmid desc,xmbz";


            // Every matching step row is returned in one table. With xmbz 0 and no search items,
            // this covers all projects across all 17 steps.
            return DB.ExeSqlForDataTable(sqlClause, scc, "t");
        }
        #endregion
    }
}
