/*
 * Reads and writes the review-system tables for an owner company's projects: project rows, review
 * rounds, sub-buildings, submitted materials, survey and contract records, fees and linked BIM
 * projects. Most list and count methods follow one path. They bind the user's LoginID and any
 * state values, wrap an inner SELECT as derived table t ending in "where 1=1", and append an
 * optional type filter. DataUtility.GetSearchClause then appends the page's search conditions and
 * their parameters, and the text runs through DB, with paging over t for the lists. Several count
 * methods repeat a list method's inner query and type codes, so each pair must be changed
 * together. Saving follows its own pattern: a "where 1=2" read supplies an empty layout, a
 * max-plus-one helper supplies the new id, and a submit method passes the filled DataTable to
 * DB.Update, while the DB property is the only state shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bigdesk8;


using SGTSC.Common;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// Data access for the owner portal. Every method builds its own parameter collection and runs
    /// through DB, so no state is kept between calls.
    /// </summary>
    public class Jsdwsb_DAL
    {
        /// <summary>
        /// Must be set before any method is called; every method uses it directly.
        /// </summary>
        public DBOperator DB { get; set; }

        #region 外审备案的增删改查

        /// <summary>
        /// 查询外审备案的数量
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int GetWsbsxxCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list,string type)
        {
            // A new parameter collection is made on every call. The only values bound are the user
            // id here and whatever the search clause adds later, so nothing carries over from an
            // earlier query.
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("UserId", userInfo.LoginID);
            // The inner query keeps projects with state 0 whose owner company row has this
            // LoginId. The LoginId test sits in WHERE, so the LEFT JOIN to jsdw_qyjbqkb behaves as
            // an inner join, and a project with no matching company row is never counted. The
            // code-table join only adds the gclb label. "(变更)" is appended when Sfbgxm is '1', and
            // a NULL Sfbgxm is read as '0', so it gets the plain label.
            string querySQL = @"
select COUNT(*) from 
(
        select  a.xmid,a.xmmc,e.jgmc,a.sclc as sclc_com,case a.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,
                ISNULL(c.DataState,0) as DataState,a.wsbsxx_sjzt,a.wsbsxx_shrq,a.wsbsxx_bz,a.wsbsxx_wsrq,a.bjbh
                ,isnull(a.DrawingType,'PDF') as DrawingType
                ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
        from scgl_xmxx as a
        left  join SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
        left  join scgl_sclc    as c on a.xmid = c.xmid and c.sclc=0
        left  join jggl_jgjbqkb as e on a.jgID=e.jgID 
        left  join jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
        where a.state=0 and d.LoginId =@UserId
) as t where 1=1";
            // An unknown type adds no filter and counts every record. The codes must match those
            // used by the paging method that lists the same records.
            switch (type)
            {
                case "dws":
                    querySQL = querySQL + " and t.wsbsxx_sjzt = -40";
                    break;
                case "yws":
                    querySQL = querySQL + " and t.wsbsxx_sjzt = 100";
                    break;
                default:
                    break;
            }
            // Search conditions from the page are appended as parameters into dbParams, after the
            // type filter.
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            // COUNT(*) always returns one value, so Parse gets a number.
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }


        /// <summary>
        /// 查询外审备案的数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveWsbsxx(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount)
        {
            // C# requires every out parameter to be assigned before the method returns. The
            // ExeSqlForDataTable call at the end passes allRecordCount on as its own out argument,
            // and that call sets the value the caller finally sees.
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            // The inner query matches the one GetWsbsxxCount counts, but this method takes no type
            // code, so no wsbsxx_sjzt filter is added. With the same search items, it selects the
            // same rows GetWsbsxxCount counts when called with an unknown type. Any change to the
            // joins or WHERE here should be copied there to keep the two in step.
            string querySQL = @"
select * from 
(
    select  a.xmid,a.xmmc,e.jgmc,a.sclc as sclc_com,case a.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,
            ISNULL(c.DataState,0) as DataState,a.wsbsxx_sjzt,a.wsbsxx_shrq,a.wsbsxx_bz,a.wsbsxx_wsrq,a.bjbh
            ,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    from scgl_xmxx as a
    left  join SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    left  join scgl_sclc    as c on a.xmid = c.xmid and c.sclc=0
    left  join jggl_jgjbqkb as e on a.jgID=e.jgID 
    left  join jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    where a.state=0 and d.LoginId =@UserId
) as t where 1=1 ";
            // Search conditions go after "where 1=1", so every appended clause can begin with
            // "and" and still form valid SQL whether or not a filter came before it.
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            // The derived table is named t, and sorting and paging are applied over it. Sort
            // expressions and search field names must therefore use t's column names.
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 查询项目列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveXmList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount,string type)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("UserId", userInfo.LoginID);
            // Unlike the review lists, the round joined here is the project's current one (a.sclc
            // = d.sclc), and exempt projects (Isexempt 1) are left out. A project with no row for
            // its current round still appears. It gets a NULL sclc_com, a NULL sclc label, because
            // the ELSE text concatenates a NULL round number, and DataState 0 from the ISNULL.
            string querySQL = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,d.sclc AS sclc_com,CASE d.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(d.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(d.DataState,0) AS DataState,a.bjbh 
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN jsdw_qyjbqkb AS c on a.jsdw_ID = c.qyId
    LEFT JOIN scgl_sclc    AS d on a.xmid=d.xmid AND a.sclc=d.sclc
    WHERE c.LoginId = @UserId AND a.state = 0 AND a.Isexempt = 0
) AS t WHERE 1=1 ";
            // "dssj" keeps projects whose current round has no state yet (0 or no row). "yssj"
            // keeps all others.
            switch (type)
            {
                case "dssj":
                    querySQL = querySQL + " and t.DataState = 0";
                    break;
                case "yssj":
                    querySQL = querySQL + " and t.DataState <> 0";
                    break;
                default:
                    break;
            }
            // The type filter and the search clause both only extend the text after "where 1=1"
            // with AND conditions, so their order does not change which rows match.
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            // GetXmdjCount counts under the same inner filters with the same dssj and yssj codes,
            // so a change to the conditions here belongs there too.
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询初审备审列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveCsbsList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string type)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            // Every state parameter is bound on every call, whatever the type. The switch below
            // picks at most one of them, and the rest stay in the collection without being
            // referenced by the text.
            dbParams.Add("@UserId", userInfo.LoginID);
            // The state values come from the XmDataState enum. The SQL compares them to DataState,
            // so the enum values must stay in line with the stored numbers.
            dbParams.Add("@DataState1", XmDataState.已受理);
            dbParams.Add("@DataState2", XmDataState.审查完毕);
            dbParams.Add("@DataState3", XmDataState.驳回);
            dbParams.Add("@DataState4", XmDataState.待受理);
            dbParams.Add("@DataState5", XmDataState.已申请延长受理时间);

            // Initial-review list. The round row is fixed at round 0 (c.sclc = 0), so DataState is
            // that of the first review, not of the project's current round. Only non-exempt
            // projects with state 0 owned by the user's company are listed. DISTINCT merges result
            // rows that come out identical across every selected column.
            string querySQL = @"   
SELECT * FROM 
(
    SELECT DISTINCT a.xmid,a.xmmc,e.jgmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,
           a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,a.badjlx,a.ssqx_com,c.PostBackReason,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN  SGTSC_Code   as b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN  scgl_sclc    as c on a.xmid = c.xmid AND c.sclc=0
    LEFT JOIN  jggl_jgjbqkb as e on a.jgID=e.jgID 
    LEFT JOIN  jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId 
    WHERE d.LoginId = @UserId AND a.state = 0 and  a.Isexempt = 0
) AS t WHERE 1=1 ";
            // Type codes map to states as follows: dss to 已受理, djs to 待受理, yjs to 审查完毕, ydhsj to
            // 已申请延长受理时间 and jsdh to 驳回. "all" and any unknown code add no state filter.
            // GetCsbsCount uses the same codes with the same meanings.
            switch (type)
            {
                case "all": break;
                case "dss":
                    querySQL = querySQL + " and t.DataState= @DataState1";
                    break;
                case "djs":
                    querySQL = querySQL + " and t.DataState= @DataState4";
                    break;
                case "yjs":
                    querySQL = querySQL + " and t.DataState = @DataState2 ";
                    break;
                case "ydhsj":
                    querySQL = querySQL + " and t.DataState = @DataState5 ";
                    break;
                case "jsdh":
                    querySQL = querySQL + " and t.DataState = @DataState3 ";
                    break;
                default:
                    break;
            }

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 查询免审备审列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveHmscList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            dbParams.Add("@DataState1", XmDataState.已受理);
            dbParams.Add("@DataState2", XmDataState.审查完毕);
            dbParams.Add("@DataState3", XmDataState.驳回);
            dbParams.Add("@DataState4", XmDataState.待受理);
            dbParams.Add("@DataState5", XmDataState.已申请延长受理时间);

            // These two letter states are referenced only by the dcc and ycc cases. Every other
            // type leaves them bound but unused in the text.
            dbParams.Add("@YhState1", XmYhState.已发出征求意见函);
            dbParams.Add("@YhState2", XmYhState.已回复征求意见函);
            allRecordCount = 0;
            // Exempt-project list. It has the same shape as the initial-review list but requires
            // Isexempt 1. It lacks the DrawingType and BIMRelationProjectID columns, so a sort
            // expression or search item naming those columns has nothing to refer to in t here.
            string querySQL = @"   
SELECT * FROM 
(
    SELECT DISTINCT a.xmid,a.xmmc,e.jgmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,
         a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,a.badjlx,a.ssqx_com,c.PostBackReason,a.bjbh
    FROM scgl_xmxx as a
    LEFT JOIN  SGTSC_Code   as b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN  scgl_sclc    as c on a.xmid = c.xmid AND c.sclc=0
    LEFT JOIN  jggl_jgjbqkb as e on a.jgID=e.jgID 
    LEFT JOIN  jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId 
    WHERE d.LoginId = @UserId AND a.state = 0 and  a.Isexempt = 1
) AS t WHERE 1=1 ";
            // The exempt codes differ from the initial-review ones: dsc to 已受理, dsl to 待受理, ysl to
            // 审查完毕 and sldh to 驳回, while ydhsj is shared. dcc compares DataState with ">", so it
            // depends on the numeric order of the XmDataState values. GetHmscCount uses the same
            // set of codes.
            switch (type)
            {
                case "all": break;
                case "dsc":
                    querySQL = querySQL + " and t.DataState= @DataState1";
                    break;
                case "dsl":
                    querySQL = querySQL + " and t.DataState= @DataState4";
                    break;
                case "ysl":
                    querySQL = querySQL + " and t.DataState = @DataState2 ";
                    break;
                case "ydhsj":
                    querySQL = querySQL + " and t.DataState = @DataState5 ";
                    break;
                case "sldh":
                    querySQL = querySQL + " and t.DataState = @DataState3 ";
                    break;
                case "dcc":
                    // "dcc" needs a state beyond 待受理 together with a letter that has been sent.
                    // "ycc" needs a reply and leaves out categories FK and SK.
                    querySQL = querySQL + " and t.DataState > @DataState4 and t.yh_sjzt = @YhState1  ";
                    break;
                case "ycc":
                    // ycc has no DataState condition, so a project in any state qualifies once it
                    // has the reply state. A NULL gclb_com makes both "<>" tests unknown, so such
                    // a project is excluded.
                    querySQL = querySQL + " and t.yh_sjzt = @YhState2 and t.gclb_com <> 'FK' and t.gclb_com <> 'SK'" ;
                    break;
                default:
                    break;
            }

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询复审备审列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveFsbsList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string type)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            dbParams.Add("@DataState1", XmDataState.已受理);
            dbParams.Add("@DataState2", XmDataState.审查完毕);
            dbParams.Add("@DataState3", XmDataState.驳回);
            dbParams.Add("@DataState4", XmDataState.待受理);
            dbParams.Add("@DataState5", XmDataState.已申请延长受理时间);

            // Re-review list. scgl_sclc is joined without a round condition and then limited to
            // sclc > 0, so each project yields one row per re-review round, and the type filter
            // tests each round's own DataState. A project with rounds 1 and 2 can appear twice,
            // once per round, because the rows differ in sclc_com. A project with only its first
            // round does not appear, and exempt projects are not excluded here.
            string querySQL = @"   
SELECT * FROM 
(
    SELECT DISTINCT a.xmid,a.xmmc,e.jgmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,c.PostBackReason,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid 
    LEFT JOIN jggl_jgjbqkb AS e on a.jgID=e.jgID 
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId 
    WHERE c.sclc>0 AND d.LoginId = @UserId AND a.state = 0
) AS t WHERE 1=1 ";
            // Same codes and states as RetrieveCsbsList. GetFsbsCount repeats this switch and must
            // stay in line with it.
            switch (type)
            {
                case "all": break;
                case "dss":
                    querySQL = querySQL + " and t.DataState= @DataState1";
                    break;
                case "djs":
                    querySQL = querySQL + " and t.DataState= @DataState4";
                    break;
                case "yjs":
                    querySQL = querySQL + " and t.DataState = @DataState2";
                    break;
                case "ydhsj":
                    querySQL = querySQL + " and t.DataState = @DataState5 ";
                    break;
                case "jsdh":
                    querySQL = querySQL + " and t.DataState = @DataState3";
                    break;
                default:
                    break;
            }

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 读取单体工程
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadDtxx(string xmid)
        {
            string querySQL = string.Empty;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Returns all sub-building rows of the project, unpaged and in no stated order.
            // Checkxmdtgc counts the same rows to decide whether any exist.
            querySQL = "select * from scgl_xmdtgc where xmid = @xmid ";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// Counts the user's projects by js_sjzt, without the state = 0 or Isexempt conditions that
        /// the other counts use. There is no derived table: the text ends in "and 1=1" directly on
        /// the joined tables, so any appended search clause must name columns that resolve against
        /// a or c. "all" and any unknown code count every project of the company.
        /// </summary>
        public int GetCsXmCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("UserId", userInfo.LoginID);
            string querySQL = @"
SELECT COUNT(*) from dbo.scgl_xmxx as a
LEFT JOIN jsdw_qyjbqkb as c on a.jsdw_ID = c.qyId
WHERE c.LoginId = @UserId and 1=1";
            switch (type)
            {
                case "all": break;
                // A NULL js_sjzt counts as 0, which is new.
                case "xsj": querySQL = querySQL + " and ISNULL(a.js_sjzt,0) = 0";
                    break;
                case "dsj": querySQL = querySQL + " and a.js_sjzt = 10";
                    break;
                case "dsb": querySQL = querySQL + " and a.js_sjzt = 20";
                    break;
                case "sjdh": querySQL = querySQL + " and a.js_sjzt = -20";
                    break;
                case "ysb": querySQL = querySQL + " and a.js_sjzt = 40";
                    break;
                case "ydh": querySQL = querySQL + " and a.js_sjzt = -40";
                    break;
                case "yjs": querySQL = querySQL + " and a.js_sjzt = 100";
                    break;
                default:
                    break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }
        /// <summary>
        /// 删除项目信息
        /// </summary>
        /// <param name="xmid">项目id</param>
        public void DeleteXmxx(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Only the scgl_xmxx row is removed. The project's rounds, sub-buildings, survey
            // records and log rows are removed separately by DeleteSclcByXmid, DeleteDtgcByXmid,
            // DeleteKcxmByXmid or DeleteXmKcxmByXmid, and DeleteLogByXmid. Each of these is its
            // own statement, and none of them shares a transaction here.
            string querySQL = " delete from scgl_xmxx where xmid = @xmid ";
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        /// <summary>
        /// 读取项目信息表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaXmxx()
        {
            // The WHERE 1=2 condition returns no rows, only the column layout, for building new
            // rows to save.
            string querySQL = "select * from scgl_xmxx where 1=2";
            return DB.ExeSqlForDataTable(querySQL, null, "dt");
        }
        /// <summary>
        /// 读取审查轮次表结构
        /// </summary>
        public DataTable GetSchemaSclc()
        {
            // Empty layout of the round table. submitChangeSclc and SubmitSclc both write to the
            // same table, and GetRecId supplies RecId values for new rows.
            string querySQL = "select * from scgl_sclc where 1=2";
            return DB.ExeSqlForDataTable(querySQL, null, "dt");
        }
        /// <summary>
        /// 查询最大项目id
        /// </summary>
        /// <returns></returns>
        public string Getxmid()
        {
            // New id is the current maximum plus one, left-padded to 8 digits. A maximum of 1234
            // gives "00001235". An empty table gives "00000001". Longer values are not truncated.
            // Two callers reading at the same time get the same id.
            string querySQL = @" SELECT ISNULL(MAX(xmid), 0) + 1 FROM scgl_xmxx ";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(querySQL, dbParams).PadLeft(8, '0');
        }
        /// <summary>
        /// 查询最大审查轮次
        /// </summary>
        /// <returns></returns>
        public string GetRecId()
        {
            // Same max-plus-one, 8-digit rule as Getxmid, applied to round records.
            string querySQL = @" SELECT ISNULL(MAX(RecId), 0) + 1 FROM scgl_sclc ";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(querySQL, dbParams).PadLeft(8, '0');
        }

        /// <summary>
        /// 读取建设单位信息
        /// </summary>
        /// <param name="loginId"></param>
        /// <returns></returns>
        public DataTable ReadJsdwxx(string loginId)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@loginId", loginId);
            // The owner company row is matched on LoginId. The project lists compare the same
            // column with @UserId to decide which projects belong to the user.
            string querySQL = @" SELECT a.* FROM jsdw_qyjbqkb as a WHERE LoginId = @loginId";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }
        /// <summary>
        /// 保存项目信息
        /// </summary>
        /// <param name="dt"></param>
        public void submitChangeXmxx(DataTable dt)
        {
            string querySQL = "select * from scgl_xmxx where 1=2 ";
            // The empty select only supplies the table layout. Update writes the DataTable's
            // changed rows back to scgl_xmxx according to each row's state.
            DB.Update(querySQL, null, dt);
        }
        /// <summary>
        /// 保存审查内容
        /// </summary>
        /// <param name="dtSclc"></param>
        public void submitChangeSclc(DataTable dtSclc)
        {
            // Same write-back as submitChangeXmxx, for round rows. SubmitSclc runs the identical
            // statement.
            string querySQL = "select * from scgl_sclc where 1=2 ";
            DB.Update(querySQL, null, dtSclc);
        }

        /// <summary>
        /// 查看项目
        /// </summary>
        /// <param name="xmid">项目id</param>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            string querySQL = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            // Returns every column of the project row, with no code labels. ReadXmxx returns the
            // same row with the labels and related names joined in.
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取scgl_sclc表中的数据
        /// </summary>
        /// <returns></returns>
        public DataTable ReadOnlySclc(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Returns every round of the project, unlike ReadSclc, which picks one round.
            string querySQL = " SELECT a.* FROM scgl_sclc as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取scgl_sclc表中的数据
        /// </summary>
        /// <returns></returns>
        public DataTable ReadSclc(string xmid, string sclc)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@sclc", sclc);
            // The LEFT JOIN adds the project name to the round row. A round whose project row is
            // missing still comes back, with a NULL xmmc. sclc arrives as a string and is compared
            // with the round column.
            string querySQL = @" SELECT a.*,b.xmmc FROM scgl_sclc as a 
                            left join scgl_xmxx as b on a.xmid=b.xmid
                            where a.xmid = @xmid and a.sclc=@sclc";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }
        /// <summary>
        /// 检查是否有单体工程
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public bool Checkxmdtgc(string xmid)
        {
            string querySQL = @"select COUNT(*) from scgl_xmdtgc where xmid=@xmid";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // ExeSqlForObject returns the single COUNT value, which is turned into text and then
            // parsed as an int.
            int _isUsed = int.Parse(DB.ExeSqlForObject(querySQL, dbParams).ToString());
            // Returns true only when the project has no sub-building rows, and false as soon as
            // one exists.
            if (_isUsed > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读取单个项目
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Each coded project column gets its display text from SGTSC_Code, matched on both the
            // code and its CodeType. The sub-category is looked up under the project's own
            // category through ParentCode. The l join reads the project named by Bgxmid and gives
            // Bgxmmc and its category label Bggclb. The m join is the current round, and a2 gives
            // the name of the project in BIMRelationProjectID. Every join is LEFT, so a missing
            // code or related row yields NULL instead of dropping the project.
            string querySQL = @"
SELECT a.*,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,j.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,
    k.CodeInfo as jsxz,b.jgmc,a.Bgxmid,a.Sfbgxm,l.xmmc as Bgxmmc,c.CodeInfo as Bggclb,m.DataState,m.sc_bsrq,m.js_jbr,m.csjs_jbr,ISNULL(a2.xmmc,'') AS BIMRelationProjectName
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code   as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code   as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as j on a.ssjd_com = j.Code and j.CodeType = '所属街道'
LEFT JOIN SGTSC_Code   as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code   as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code   as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN SGTSC_Code   as k on a.jsxz_com = k.Code and k.CodeType = '建设性质'
LEFT JOIN jggl_jgjbqkb as b on a.jgID=b.jgID 
LEFT JOIN scgl_xmxx    as l on a.Bgxmid = l.xmid
LEFT JOIN SGTSC_Code   as c on l.gclb_com = c.Code and c.CodeType = '工程类别'
LEFT JOIN scgl_sclc    as m on a.xmid=m.xmid and a.sclc=m.sclc
LEFT JOIN scgl_xmxx    as a2 ON a2.xmid = a.BIMRelationProjectID
WHERE a.xmid = @xmid 
";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取出图项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadCCXmxx(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // sjk_aqdj is the smallest value among the project's sub-buildings, taken by MIN in a
            // derived table grouped by xmid. With sub-buildings holding 2 and 1, the project gets
            // 1. A project without sub-buildings still comes back, with a NULL sjk_aqdj. Inside
            // the derived table, the inner join keeps only sub-buildings whose project row exists.
            string querySQL = @"
SELECT  a.xmid,a.lslx,ssds_com,ssqx_com,bjbh,KcxmID,gclb_com,xmmc,jsdw_mc,yh_sjzt,yh_rq,yh_jg,b.sjk_aqdj
FROM  scgl_xmxx  AS a 
LEFT JOIN 
(
	SELECT a.xmid,MIN(sjk_aqdj) AS sjk_aqdj 
	FROM scgl_xmdtgc AS a
	INNER JOIN scgl_xmxx AS b on a.xmid=b.xmid GROUP BY  a.xmid 
) AS b on a.xmid=b.xmid
WHERE a.xmid = @xmid 
";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取单个项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx_kcxm(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Joining scgl_xmdtgc gives one row per sub-building, so a project with three
            // sub-buildings returns three rows that repeat the project and label columns. A
            // project with none returns one row whose c columns are NULL. c.* comes before a.*, so
            // a name present in both tables, such as xmid, occurs in both parts of the select
            // list. The j join is the current round and supplies the two handler columns.
            string querySQL = @"
SELECT c.*,a.*,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,m.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,
       k.CodeInfo as jsxz,b.jgmc,j.js_jbr,j.csjs_jbr
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code   as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code   as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as m on a.ssjd_com = m.Code and m.CodeType = '所属街道'
LEFT JOIN SGTSC_Code   as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code   as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code   as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN scgl_xmdtgc  as c on a.xmid = c.xmid
LEFT JOIN SGTSC_Code   as k on a.jsxz_com = k.Code and k.CodeType = '建设性质'
LEFT JOIN jggl_jgjbqkb as b on a.jgID=b.jgID 
LEFT JOIN scgl_sclc    as j on a.xmid=j.xmid and a.sclc=j.sclc
WHERE a.xmid = @xmid 
";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }


        /// <summary>
        /// 读取单个项目
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid, string sclc)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@sclc", sclc);
            // b is joined on every round and narrowed to the requested one in WHERE, so a project
            // without round @sclc returns no row. a3 holds a project only when its sub-buildings'
            // dtgc_sfBIM values sum to their count, and isExistTwodimensionDtxx is 0 in that case
            // and 1 otherwise. With three sub-buildings flagged 1, 1 and 0, the count is 3 and the
            // sum is 2, so the value is 1. A NULL flag is skipped by SUM and also gives 1, and so
            // does a project with no sub-buildings.
            string querySQL = @"
SELECT case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,j.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,k.CodeInfo as jsxz,a.*,b.RecId,b.bssm
,l.xmmc as Bgxmmc,c.CodeInfo as Bggclb,b.sc_bsrq,ISNULL(a2.xmmc,'') AS BIMRelationProjectName,case ISNULL(a3.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
FROM scgl_xmxx as a 
LEFT JOIN scgl_sclc   as b on a.xmid=b.xmid
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as j on a.ssjd_com = j.Code and j.CodeType = '所属街道'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code  as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code  as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN SGTSC_Code   as k on a.jsxz_com = k.Code and k.CodeType = '建设性质'
LEFT JOIN scgl_xmxx    as l on a.Bgxmid = l.xmid
LEFT JOIN SGTSC_Code   as c on l.gclb_com = c.Code and c.CodeType = '工程类别'
LEFT JOIN scgl_xmxx    as a2 ON a2.xmid = a.BIMRelationProjectID
LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as a3 on a3.xmid = a.xmid
WHERE a.xmid = @xmid and b.sclc=@sclc"
;
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 查询表审材料列表
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveBscl(
            AppUser userInfo,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount,
            string gclb, string lslx,string ssqx, string version)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            // The base conditions pick materials by category, material type, review type and
            // version. Every branch below only appends further No or Name exclusions joined with
            // "and". The branches can therefore narrow the list but never add back a material that
            // the base conditions reject.
            string querySQL = @"
SELECT d_scgl_bscl.*,d_scgl_bscl.Name AS bsclmc FROM dbo.d_scgl_bscl
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0 and version=@version 
";
            // A composite category comes in as "code|flag|time". array[0] is the category code and
            // array[1] is the shuangbao flag ("1" or "0"). array[2] is read only for 施工勘察预审.
            // Without at least two parts, array[1] throws.
            if (gclb.Contains("|"))
            {
                // Substring(0, Length) is the whole string, so this simply splits gclb on '|'.
                string[] array = gclb.Substring(0, gclb.Length).Split('|');
                string gclb_com = Utilities.ToString2(array[0]);
                dbParams.Add("@gclb_com", gclb_com);
                string shuangbao = Utilities.ToString2(array[1]);
                // GclbType members are compared through ToString, which yields the member name.
                // The first part of gclb must be exactly that text for this branch, or the later
                // category branches, to apply.
                if (gclb_com == GclbType.施工勘察预审.ToString())
                {
                    // For 施工勘察预审, a third part must be present, but it may be empty.
                    string datastate = Utilities.ToString2(array[2]);
                    if (shuangbao == "1")
                    {
                        if (datastate != string.Empty)
                        {
                            DateTime sj = Utilities.ToDateTime(datastate);
                            // The material list depends on when the submission was made. A time
                            // before this fixed instant keeps the older set, excluding 2207. Any
                            // later or empty time excludes 2202–2204 instead.
                            if (sj < Utilities.ToDateTime("2021-10-19 00:53:07.503"))
                            {
                                querySQL = querySQL + " and No <> '2207' ";
                            }
                            else
                            {
                                querySQL = querySQL + " and No not in ( '2202','2203','2204') ";
                            }
                        }
                        else
                        {
                            querySQL = querySQL + " and No not in ( '2202','2203','2204') ";
                        }
                    }
                    else
                    {
                        // When the flag is not "1", only these four items of the category are
                        // listed.
                        querySQL = querySQL + " and No in ('2201','2205','2206','2207') ";
                    }
                }
                // This test runs for every composite category, not only 施工勘察预审.
                if (shuangbao == "0")
                {
                    // The exclusion holds only for a row whose Name is exactly this text,
                    // including the leading star.
                    querySQL = querySQL + " and Name <> '★免于施工图审查项目勘察设计文件质量自审承诺书' ";
                }
                if (gclb_com == GclbType.施工图审查.ToString())
                {
                    // District-specific items: each of these three districts keeps its own item
                    // and hides the other two. Any other district hides all three. The same
                    // pattern is repeated below with other item numbers.
                    if (ssqx == ((int)BeAnDengJi.建邺区).ToString())
                    {
                        querySQL = querySQL + " and No not in ('1420','1421') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.浦口区).ToString())
                    {
                        querySQL = querySQL + " and No not in ('1419','1421') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.江宁区).ToString())
                    {
                        querySQL = querySQL + " and No not in ('1419','1420') ";
                    }
                    else
                    {
                        querySQL = querySQL + " and No not in ('1419','1420','1421') ";
                    }
                }
                else if (gclb_com == GclbType.施工勘察审查.ToString())
                {
                    // ssqx is compared with each district's enum integer written as decimal text.
                    // A district given by name, or with leading zeros, matches none of the three
                    // and takes the last branch, which hides all three items.
                    if (ssqx == ((int)BeAnDengJi.建邺区).ToString())
                    {
                        querySQL = querySQL + " and No not in ('1916','1917') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.浦口区).ToString())
                    {
                        querySQL = querySQL + " and No not in ('1915','1917') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.江宁区).ToString())
                    {
                        querySQL = querySQL + " and No not in ('1915','1916') ";
                    }
                    else
                    {
                        querySQL = querySQL + " and No not in ('1915','1916','1917') ";
                    }
                }
                // Applied after the district rule, so with shuangbao "1" this removes more items
                // than the district branch alone. Items 1419 and 1915 are hidden even in the
                // districts that would otherwise keep them.
                if (shuangbao == "1")
                {
                    // Worked case: category 施工图审查, district 建邺区, flag "1". The district branch
                    // hides 1420 and 1421, and this line then also hides 1419 and 1421, so none of
                    // 1419, 1420 or 1421 is listed. With flag "0", the same district would keep
                    // 1419.
                    querySQL = querySQL + " and No not in ('1419','1421','1915','1917') ";
                }

                if (gclb_com == GclbType.施工勘察预审推荐单位审查.ToString())
                {
                    // This must stay before version is bound at line 786. It overrides the version
                    // passed in for this category.
                    version = "1";
                }
                // Item 4305 is listed for this category only in 建邺区.
                if (gclb_com == GclbType.施工勘察预审推荐单位审查.ToString() && ssqx != ((int)BeAnDengJi.建邺区).ToString())
                {
                    querySQL = querySQL + " and No not in ('4305') ";
                }

            }
            else
            {
                // A plain category code (no '|') uses its own district item numbers, 1309–1311.
                dbParams.Add("@gclb_com", gclb);
                // A plain code gets only the district rule. No flag, time, version override or
                // 4305 rule applies in this branch.
                if (ssqx == ((int)BeAnDengJi.建邺区).ToString())
                {
                    querySQL = querySQL + " and No not in ('1310','1311') ";
                }
                else if (ssqx == ((int)BeAnDengJi.浦口区).ToString())
                {
                    querySQL = querySQL + " and No not in ('1309','1311') ";
                }
                else if (ssqx == ((int)BeAnDengJi.江宁区).ToString())
                {
                    querySQL = querySQL + " and No not in ('1309','1310') ";
                }
                else
                {
                    querySQL = querySQL + " and No not in ('1309','1310','1311') ";
                }
            }
            // @lslx is matched with CHARINDEX(Sclx, @lslx) > 0. A material row is listed when its
            // Sclx occurs anywhere in the passed text, so one call can pass several review types
            // joined together.
            dbParams.Add("@lslx", lslx);
            dbParams.Add("@version", version);
            allRecordCount = 0;

            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询表审材料列表
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveBscl_New(
            AppUser userInfo,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount,
            string gclb, 
            string lslx,
            string ssqx, 
            string version)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            string querySQL = @"
SELECT d_scgl_bscl.*,d_scgl_bscl.Name AS bsclmc FROM dbo.d_scgl_bscl
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0  and version=@version 
";
            // RetrieveBscl_New keeps only the 4305 district rule. None of the composite-category
            // or district branches of RetrieveBscl apply here.
            if (gclb == GclbType.施工勘察预审推荐单位审查.ToString() && ssqx != ((int)BeAnDengJi.建邺区).ToString())
            {
                querySQL = querySQL + " and No not in ('4305') ";
            }

            // gclb is bound as it arrives, without splitting on '|'. A composite value would be
            // compared whole with gclb_com, so this method works with plain category codes.
            dbParams.Add("@gclb_com", gclb);
            dbParams.Add("@lslx", lslx);
            // version is bound as passed. The forced value "1" that RetrieveBscl uses for
            // 施工勘察预审推荐单位审查 is not applied here, so callers of the two methods can get different
            // material sets for that category.
            dbParams.Add("@version", version);
            allRecordCount = 0;

            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 读取已选项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadBsclByXmid(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Returns all material rows chosen for the project, across every bscl_com.
            string querySQL = @"select * from scgl_bscl where xmid = @xmid";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取已选项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadBsclByXmid_Bscl(string xmid, string bscl_com)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@bscl_com", bscl_com);
            // Returns the rows for one material code of the project. IsLockBscl, BsclIsBz and
            // LockBscl address rows by the same xmid and bscl_com pair.
            string querySQL = @"select * from scgl_bscl where xmid = @xmid and bscl_com=@bscl_com";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }


        ///<summary>
        /// 保存提交的项目材料
        /// </summary>
        public void SubmitJscl(DataTable dt)
        {
            string querySql = "select * from scgl_bscl where 1=2";
            // Same write-back pattern as submitChangeXmxx, for material rows of scgl_bscl.
            DB.Update(querySql, null, dt);
        }


        /// <summary>
        /// 检查是否已锁定材料
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="bscl_com"></param>
        /// <returns></returns>
        public bool IsLockBscl(string xmid, string bscl_com)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@bscl_com", bscl_com);
            string querySQL = "select IsLock from scgl_bscl where xmid = @xmid and bscl_com = @bscl_com ";
            // A missing row or empty value converts to 0, so "not locked" is also the answer for a
            // material that does not exist. Only the exact value 1 counts as locked.
            int islock = Utilities.ToInt32(DB.ExeSqlForString(querySQL, dbParams), 0);
            return islock == 1;
        }
        /// <summary>
        /// 检查材料是否补正
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="bscl_com"></param>
        /// <returns></returns>
        public bool BsclIsBz(string xmid, string bscl_com)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@bscl_com", bscl_com);
            string querySQL = "select Isbz from scgl_bscl where xmid = @xmid and bscl_com = @bscl_com ";
            // Same rule as IsLockBscl: only Isbz = 1 means true.
            int islock = Utilities.ToInt32(DB.ExeSqlForString(querySQL, dbParams),0);
            return islock == 1;
        }
        /// <summary>
        /// 锁定材料
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="IsLock">是否锁定</param>
        public void LockBscl(string xmid, string bscl_com, int IsLock)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@bscl_com", bscl_com);
            dbParams.Add("@IsLock", IsLock);
            // Only an existing row is changed. When no material row matches the pair, nothing is
            // inserted and the statement affects no rows, and IsLockBscl still reads 0 for that
            // pair afterwards.
            string querySQL = "update scgl_bscl set IsLock = @IsLock  where xmid = @xmid and bscl_com = @bscl_com ";
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }
        /// <summary>
        /// 锁定材料
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="IsLock">是否锁定</param>
        public void LockBscl(string xmid, int IsLock)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@IsLock", IsLock);
            // Sets the flag on every material of the project at once.
            string querySQL = "update scgl_bscl set IsLock = @IsLock  where xmid = @xmid ";
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }
        #endregion

        #region 勘察设计企业信息

            /// <summary>
        /// 查询勘察设计企业列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveKcsjqyList(
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Lists every company in kcsjgl_qyjbqkb whose user has UserState 1, not only those
            // linked to the current user. The INNER JOIN from the qualification table gives one
            // row per qualification, so a company with three qualifications appears three times,
            // and a company with none does not appear. The search clause follows "WHERE 1=1"
            // directly on the joined tables.
            string querySQL = @"   
SELECT g_User.UserState,kcsjgl_qyjbqkb.*,kcsjgl_qyzzqkb.zzdj_com,kcsjgl_qyzzqkb.zzzsh,kcsjgl_qyzzqkb.zzlx_com,yxjzrq
FROM kcsjgl_qyzzqkb
INNER JOIN kcsjgl_qyjbqkb ON kcsjgl_qyjbqkb.qyID = kcsjgl_qyzzqkb.qyID
INNER JOIN g_User ON kcsjgl_qyjbqkb.LoginID = g_User.UserID and g_User.UserState = 1
WHERE 1=1 ";

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询项目勘察公司信息列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable RetrieveXmKcxmList( int pageSize,int pageIndex,string orderby,out int allRecordCount,string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Survey records are tied to the project through XMGuid, which holds the project id
            // here and in the other survey methods.
            string querySQL = @"
select *  from SGTSC_SCXM_KCSCXM as a
where a.XMGuid =@xmid  ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Removes a single survey record, chosen by its RecID.
        /// </summary>
        public void DeleteXmKcxm(string recId)
        {
            string querySQL = "Delete from SGTSC_SCXM_KCSCXM where RecID = @recId";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@RecID", recId);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        public void DeleteXmKcxmByXmid(string xmid)
        {
            string querySQL = "Delete from SGTSC_SCXM_KCSCXM where XMGuid = @xmid";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            // Removes all survey records of the project. DeleteKcxmByXmid runs the same statement.
            dbParams.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        /// <summary>
        /// Unpaged read of the same survey rows that RetrieveXmKcxmList pages through.
        /// </summary>
        public DataTable ReadXmKcxm(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            string querySQL = "select * from SGTSC_SCXM_KCSCXM where XMGuid = @xmid";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// Empty layout of the survey table. With GetKcxmRecId for the id and submitChangeKcXmxx
        /// for the write, it forms the same add path that projects use.
        /// </summary>
        public DataTable GetSchemaKcXmxx()
        {
            string querySQL = "select * from SGTSC_SCXM_KCSCXM where 1=2";
            return DB.ExeSqlForDataTable(querySQL, null, "dt");
        }

        public string GetKcxmRecId()
        {
            // Same max-plus-one, 8-digit rule as Getxmid, for survey records.
            string querySQL = @" SELECT ISNULL(MAX(RecID), 0) + 1 FROM SGTSC_SCXM_KCSCXM ";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(querySQL, dbParams).PadLeft(8, '0');
        }

        /// <summary>
        /// Writes the survey DataTable back through DB.Update and uses the empty select only for
        /// the layout.
        /// </summary>
        public void submitChangeKcXmxx(DataTable dtKcXmxx)
        {
            string querySQL = "select * from SGTSC_SCXM_KCSCXM where 1=2 ";
            DB.Update(querySQL, null, dtKcXmxx);
        }
        #endregion

        #region 单体信息
        public DataTable RetrieveXmdtgc(
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Paged list of the project's sub-buildings. The sub-category label is looked up under
            // the project's own category through ParentCode, so the same sub-category code can
            // show different labels in different categories. dtgc_sfBIM_name is '是' only when the
            // flag is 1, and 0 or NULL give '否'. gczlb_com_xm carries the project's own
            // sub-category next to each sub-building's label.
            string querySQL = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,c.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,a.lsjzxjmb,a.zc,a.zj,a.kwmj,b.gczlb_com as gczlb_com_xm,a.kwsd,a.sjk_aqdj,d.CodeInfo as aqdj,(case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM
FROM scgl_xmdtgc AS a
LEFT JOIN scgl_xmxx AS b ON a.xmid = b.xmid 
LEFT JOIN SGTSC_CODE AS c  ON  a.gczlb_com= c.Code AND b.gclb_com = c.ParentCode AND c.CodeType  ='工程子类别'
LEFT JOIN SGTSC_Code AS d on a.sjk_aqdj=d.Code and d.CodeType='深基坑安全等级'
WHERE a.xmid = @xmid ";
            allRecordCount = 0;

            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 读取单体工程表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaXmDtgc()
        {
            // Empty sub-building layout. GetXmDtgcID supplies the id for a new row, and
            // SubmitXmDtgc writes it.
            string querySQL = "select * from scgl_xmdtgc where 1=2";
            return DB.ExeSqlForDataTable(querySQL, null, "dt");
        }

        /// <summary>
        /// 保存单体工程
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitXmDtgc(DataTable dt)
        {
            string querySql = "select * from scgl_xmdtgc where 1=2";
            DB.Update(querySql, null, dt);
        }

        /// <summary>
        /// 读取单体工程
        /// </summary>
        /// <param name="dtgcid">单体工程ID</param>
        /// <returns></returns>
        public DataTable ReadXmdtgc(string dtgcid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@dtgcID", dtgcid);
            // Looks up a sub-building by dtgcID alone, whatever project it belongs to.
            string querySQL = @"select * from scgl_xmdtgc where dtgcID = @dtgcID";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取单体工程 数据查看用
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcid"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgcForView(string xmid, string dtgcid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@dtgcID", dtgcid);
            // Both the project id and the sub-building id must match. Fewer columns come back than
            // from RetrieveXmdtgc, with no BIM flag or safety grade, and the sub-category is
            // labelled under the project's category.
            string querySQL = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and c.gclb_com=b.ParentCode and b.CodeType  ='工程子类别'
WHERE a.xmid = @xmid and dtgcID = @dtgcID ";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 查询单体工程ID
        /// </summary>
        /// <returns></returns>
        public string GetXmDtgcID()
        {
            // Unlike the other id helpers, this value is not padded. An empty table gives "1".
            string querySQL = @"SELECT ISNULL(MAX(dtgcID), 0) + 1 FROM scgl_Xmdtgc";
            // The parameter collection passed here is null. SaveSelectedBIMRelationProjectDtList
            // computes its next id with its own MAX+1 query and does not call this method.
            return DB.ExeSqlForString(querySQL, null);
        }

        /// <summary>
        /// 根据单体工程ID读取投资信息
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        public DataTable ReadTzxxBydtgcID(string dtgcId)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@dtgcID", dtgcId);
            // Returns all investment rows of one sub-building, for every round and state.
            string querySQL = @" SELECT * FROM scgl_Tzxx where dtgcID = @dtgcID";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 删除单体工程
        /// </summary>
        /// <param name="dtgcid">单体工程ID</param>
        public void DeleteXmDtgc(string dtgcid)
        {
            string querySQL = "Delete from scgl_xmdtgc where dtgcID = @dtgcID";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@dtgcID", dtgcid);
            // Only the sub-building row is removed. Its investment rows and chosen specialties are
            // removed by DeleteTzxx and DeleteXmDtgcZy.
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        /// <summary>
        /// 删除投资信息
        /// </summary>
        /// <param name="dtgcid"></param>
        public void DeleteTzxx(string dtgcid)
        {
            // Removes the investment rows of one sub-building for every round at once.
            string querySQL = "Delete from scgl_Tzxx where dtgcID = @dtgcID";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@dtgcID", dtgcid);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }


        /// <summary>
        /// 删除单体工程byxmid
        /// </summary>
        /// <param name="xmid">项目ID</param>
        public void DeleteDtgcByXmid(string xmid)
        {
            // Removes every sub-building of the project in one statement. Their investment and
            // specialty rows are removed through DeleteTzxx and DeleteXmDtgcZy, which both need
            // each dtgcID. Those ids must therefore be read before this runs if those rows are to
            // be removed too.
            string querySQL = "Delete from scgl_xmdtgc where xmid = @xmid";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        /// <summary>
        /// 删除审查轮次byxmid
        /// </summary>
        /// <param name="xmid">项目ID</param>
        public void DeleteSclcByXmid(string xmid)
        {
            // Removes every round row of the project at once, the first round included.
            string querySQL = "Delete from scgl_sclc where xmid = @xmid";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        /// <summary>
        /// 删除勘察项目
        /// </summary>
        /// <param name="xmid"></param>
        public void DeleteKcxmByXmid(string xmid)
        {
            string querySQL = "Delete from SGTSC_SCXM_KCSCXM where XMGuid = @xmid";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }
        public void DeleteLogByXmid(string xmid)
        {
            // Log rows are matched on KeyString1, which holds the project id.
            string querySQL = "Delete from g_BusinessLog where KeyString1= @xmid";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        /// <summary>
        /// 删除单体工程专业
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="dtgcid">单体工程ID</param>
        public void DeleteXmDtgcZy(string xmid,string dtgcid)
        {
            // Clears all specialty picks of one sub-building. RemoveXmDtgcSczy runs the same
            // delete and also hands back the result of the call.
            string querySQL = "Delete from scgl_XmdtgcZy where xmid = @xmid and dtgcID = @dtgcID";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@dtgcID", dtgcid);
            DB.ExecuteNonQuerySql(querySQL, dbParams);
        }

        /// <summary>
        /// 读取单体工程专业
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmDtgcSczy(string xmid,string dtgcID)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@dtgcID", dtgcID);
            // The condition on scgl_XmdtgcZy in WHERE makes the left join act as an inner join.
            // Only specialties chosen for this sub-building are returned.
            string querySQL = @"
SELECT DISTINCT d_scgl_xmsczy.Name as CodeName,d_scgl_xmsczy.No as Code 
FROM d_scgl_xmsczy
LEFT JOIN scgl_XmdtgcZy on d_scgl_xmsczy.No = scgl_XmdtgcZy.xmsczy_com
WHERE scgl_XmdtgcZy.xmid = @xmid and scgl_XmdtgcZy.dtgcID =@dtgcID";
            // DISTINCT folds repeated picks, so if one specialty code is stored twice for the same
            // sub-building, its name and code come back once.
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取单体工程工程专业数据结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaXmDtgcSczy()
        {
            // Empty specialty-pick layout. Picks are saved through SubmitXmDtgcSczy and cleared
            // per sub-building through RemoveXmDtgcSczy or DeleteXmDtgcZy.
            string querySQL = "select * from scgl_XmdtgcZy where 1=2";
            return DB.ExeSqlForDataTable(querySQL, null, "dt");
        }

        /// <summary>
        /// 保存单体工程工程专业
        /// </summary>
        public void SubmitXmDtgcSczy(DataTable dt)
        {
            string querySql = "select * from scgl_XmdtgcZy where 1=2";
            DB.Update(querySql, null, dt);
        }


        ///<summary>
        /// 删除已选工程专业
        /// </summary>
        public int RemoveXmDtgcSczy(string xmid, string dtgcID)
        {
            int res;
            string Sql = @"Delete from scgl_XmdtgcZy where xmid = @xmid  and dtgcID =@dtgcID";
            SqlParameterCollection pms = DB.CreateSqlParameterCollection();

            pms.Add("@xmid", xmid);
            pms.Add("@dtgcID", dtgcID);

            // The value returned by ExecuteNonQuerySql for this delete is passed straight back to
            // the caller.
            res = DB.ExecuteNonQuerySql(Sql, pms);
            return res;
        }
        /// <summary>
        /// 查询单体信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgcByXmid(string xmid,string sclc)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // @sclc only appears as a constant sclc column on every returned row; it does not
            // narrow which sub-buildings come back.
            dbParams.Add("@sclc", sclc);
            // Per-sub-building drawing type: a CAD project makes every sub-building "CAD".
            // Otherwise a BIM flag of 1 gives "BIM", and anything else, including NULL, gives
            // "PDF".
            string querySQL = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
       a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
       a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
       a.dkdw,a.kd,a.sfcxgc,a.sfjgz,@sclc as sclc
       ,a.dtgc_sfBIM
       ,CASE WHEN c.DrawingType = 'CAD'  THEN 'CAD' 
             WHEN a.dtgc_sfBIM = 1 THEN 'BIM'
             ELSE 'PDF' 
       END AS DrawingType
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and b.CodeType  ='工程子类别'  and c.gclb_com = b.ParentCode
WHERE a.xmid = @xmid ";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }
        #endregion

        #region 项目工程合同备案
        /// <summary>
        /// 读取合同备案
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadHtbaByXmid(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Contract records are tied to the project through XMGuid, like the survey records.
            string querySQL = @"select * from dbo.SGTSC_SCXM_HTBA where XMGuid=@xmid";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }
        /// <summary>
        /// Reads the project's specialty relation rows, matched on XMGuid.
        /// </summary>
        public DataTable ReadHtbaZy(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            string querySQL = @" select * from SGTSC_XmZy_Relation where XMGuid=@xmid and 1=1 ";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }
  
        /// <summary>
        /// 保存合同备案
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitXmHtba(DataTable dt)
        {
            string querySql = "select * from SGTSC_SCXM_HTBA where 1=2";
            // Writes the contract DataTable back with the same empty-select pattern used for
            // projects.
            DB.Update(querySql, null, dt);
        }
        #endregion

        #region 项目放线信息
        /// <summary>
        /// 读取放线信息表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaXmFsxx()
        {
            // Empty layout of scgl_xmfsxx, and GetxmFsxxId supplies new ids for its rows.
            string querySQL = "select * from scgl_xmfsxx where 1=2";
            return DB.ExeSqlForDataTable(querySQL, null, "dt");
        }
        /// <summary>
        /// 查询最大放线信息Id
        /// </summary>
        /// <returns></returns>
        public string GetxmFsxxId()
        {
            // Same max-plus-one, 8-digit rule as Getxmid.
            string querySQL = @" SELECT ISNULL(MAX(xmfsxxId), 0) + 1 FROM scgl_xmfsxx ";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(querySQL, dbParams).PadLeft(8, '0');
        }
        #endregion

        #region 项目施工图备审列表
        /// <summary>
        /// 查询项目备审列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveXmbsList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("UserId", userInfo.LoginID);
            allRecordCount = 0;
            // Lists every project of the user's company, joined to its current round. There is no
            // state or Isexempt condition, so projects with any state value, exempt or not, are
            // included. No type code is taken, so only search items narrow the list.
            string querySQL = @"   
SELECT * FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) as DataState,a.bjbh
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc    as c on a.xmid = c.xmid and a.sclc = c.sclc
    LEFT  JOIN jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId
) as t WHERE 1=1 ";
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Counts the rows that RetrieveXmList lists, with the same inner filters and the same dssj
        /// and yssj codes. "all" and any unknown code count every non-exempt project of the
        /// company.
        /// </summary>
        public int GetXmdjCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            string querySQL = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND a.sclc=c.sclc
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId AND a.state = 0 AND a.Isexempt = 0
)  AS t WHERE 1=1 ";
            switch (type)
            {
                case "all": break;
                case "dssj":
                    querySQL = querySQL + " and t.DataState= 0";
                    break;
                case "yssj":
                    querySQL = querySQL + " and t.DataState <> 0";
                    break;
                default:
                    break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }

        /// <summary>
        /// Counts what RetrieveCsbsList lists, with the same round-0 join, filters and type codes.
        /// A change to either query must be copied to the other so the page totals agree with the
        /// lists.
        /// </summary>
        public int GetCsbsCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list,string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            dbParams.Add("@DataState1", XmDataState.已受理);
            dbParams.Add("@DataState2", XmDataState.审查完毕);
            dbParams.Add("@DataState3", XmDataState.驳回);
            dbParams.Add("@DataState4", XmDataState.待受理);
            dbParams.Add("@DataState5", XmDataState.已申请延长受理时间);
            string querySQL = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,e.jgmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,
           a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,a.badjlx,a.ssqx_com,c.PostBackReason,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND c.sclc=0
    LEFT JOIN jggl_jgjbqkb AS e on a.jgID=e.jgID 
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId AND a.state = 0 and  a.Isexempt = 0
) AS t WHERE 1=1 ";
            switch (type)
        {
            case "all": break;
            case "dss":
                querySQL = querySQL + " and t.DataState= @DataState1";
                break;
            case "djs":
                querySQL = querySQL + " and t.DataState= @DataState4";
                break;
            case "yjs":
                    querySQL = querySQL + " and t.DataState = @DataState2";
                    break;
            case "ydhsj":
                    querySQL = querySQL + " and t.DataState = @DataState5 ";
                    break;
            case "jsdh":
                querySQL = querySQL + " and t.DataState = @DataState3 ";
                break;
                default:
                    break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }

        /// <summary>
        /// Counts what RetrieveHmscList lists, including the dcc and ycc letter rules, so the two
        /// must keep the same conditions.
        /// </summary>
        public int GetHmscCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            dbParams.Add("@DataState1", XmDataState.已受理);
            dbParams.Add("@DataState2", XmDataState.审查完毕);
            dbParams.Add("@DataState3", XmDataState.驳回);
            dbParams.Add("@DataState4", XmDataState.待受理);
            dbParams.Add("@DataState5", XmDataState.已申请延长受理时间);

            dbParams.Add("@YhState1", XmYhState.已发出征求意见函);
            dbParams.Add("@YhState2", XmYhState.已回复征求意见函);
            string querySQL = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,e.jgmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,
           a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,a.badjlx,a.ssqx_com,c.PostBackReason,a.bjbh
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND c.sclc=0
    LEFT JOIN jggl_jgjbqkb AS e on a.jgID=e.jgID 
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId AND a.state = 0 and a.Isexempt = 1
) AS t WHERE 1=1 ";
            switch (type)
        {
            case "all": break;
            case "dsc":
                querySQL = querySQL + " and t.DataState= @DataState1";
                break;
            case "dsl":
                querySQL = querySQL + " and t.DataState= @DataState4";
                break;
            case "ysl":
                    querySQL = querySQL + " and t.DataState = @DataState2 ";
                    break;
            case "ydhsj":
                    querySQL = querySQL + " and t.DataState = @DataState5 ";
                    break;
            case "sldh":
                querySQL = querySQL + " and t.DataState = @DataState3 ";
                break;
            case "dcc":
                querySQL = querySQL + " and t.DataState > @DataState4 and t.yh_sjzt = @YhState1  ";
                break;
            case "ycc":
                querySQL = querySQL + " and t.yh_sjzt = @YhState2 and t.gclb_com <> 'FK' and t.gclb_com <> 'SK'" ;
                break;
                default:
                    break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }

        /// <summary>
        /// Counts what RetrieveFsbsList lists. Each re-review round is its own row, so this counts
        /// rounds, not projects: a project with two re-review rounds both in 已受理 adds 2 under
        /// "dss".
        /// </summary>
        public int GetFsbsCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            dbParams.Add("@DataState1", XmDataState.已受理);
            dbParams.Add("@DataState2", XmDataState.审查完毕);
            dbParams.Add("@DataState3", XmDataState.驳回);
            dbParams.Add("@DataState4", XmDataState.待受理);
            dbParams.Add("@DataState5", XmDataState.已申请延长受理时间);
            string querySQL = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,e.jgmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,c.PostBackReason,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid 
    LEFT JOIN jggl_jgjbqkb AS e on a.jgID=e.jgID 
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE  c.sclc>0 AND d.LoginId =@UserId AND a.state = 0
) AS t WHERE 1=1 ";
            switch (type)
        {
            case "all": break;
            case "dss":
                querySQL = querySQL + " and t.DataState= @DataState1";
                break;
            case "djs":
                querySQL = querySQL + " and t.DataState= @DataState4";
                break;
            case "yjs":
                    querySQL = querySQL + " and t.DataState = @DataState2";
                    break;
            case "ydhsj":
                    querySQL = querySQL + " and t.DataState = @DataState5 ";
                    break;
            case "jsdh":
                querySQL = querySQL + " and t.DataState = @DataState3";
                break;
                default:
                    break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }
        #endregion

        #region 项目阶段工作

        /// <summary>
        /// 查询项目备审列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveXmjdgzList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount,string xmlx)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            // The Isexempt values are bound as the text "0" and "1" and compared with t.Isexempt
            // by the hmxm and zcxm filters.
            dbParams.Add("@state_zc", "0");
            dbParams.Add("@state_hm", "1");
            // Stage-work list over the current round. jl turns scjl into a label only when sc_sjzt
            // is not 0, so a round with sc_sjzt 0 shows '' whatever its scjl. yjsshsjzt reads 100
            // whenever yjsffsjzt is 100: with yjsffsjzt 100 and a stored 50, it shows 100, but
            // with yjsffsjzt 50 it shows the stored 50. js_sjzt is the round's DataState, 0
            // without a round row. isExistTwodimensionDtxx follows the same all-BIM rule as the
            // two-argument ReadXmxx.
            string querySQL = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_bsrq,
           c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
           a.rwfp_sjzt,c.sc_sjzt,CASE WHEN c.sc_sjzt= 0  THEN '' WHEN c.scjl='70' THEN '基本通过' WHEN c.scjl='80' THEN '整改' WHEN c.scjl='90' 
           THEN '退审' WHEN c.scjl='100' THEN '通过' ELSE '' END AS jl,c.scjl,case c.yjsffsjzt when 100 then 100 else c.yjsshsjzt end as yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,c.blqx,c.ksrq,a.gz_sjzt,a.Isexempt,a.jsfwsfzz 
           ,isnull(a.DrawingType,'PDF') as DrawingType,isnull(a.sfBIM,0) as sfBIM
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,case ISNULL(e.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid = c.xmid and a.sclc = c.sclc
    LEFT JOIN jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as e on e.xmid = a.xmid
    WHERE a.state=0 and d.LoginId = @UserId 
) as t WHERE 1=1   ";
            // Case order does not matter in C#. Any value other than hmxm or zcxm adds no Isexempt
            // filter.
            switch (xmlx)
            {
                case "hmxm":
                    querySQL = querySQL + " and Isexempt = @state_hm";
                    break;
                default:
                    break;
                case "zcxm":
                    querySQL = querySQL + " and Isexempt = @state_zc";
                    break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Counts RetrieveXmjdgzList rows for a LoginID passed as a string instead of an AppUser.
        /// The inner query lacks the all-BIM join and the jsfwsfzz and sfBIM columns, so search
        /// items on those columns have nothing to refer to here.
        /// </summary>
        public int GetXmjdgzCount(List<Bigdesk8.Data.IDataItem> list, string LoginID, string xmlx)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", LoginID);
            dbParams.Add("@state_zc", "0");
            dbParams.Add("@state_hm", "1");
            string querySQL = @"   
select Count(*) from 
(     
    SELECT a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_bsrq,
           c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
           a.rwfp_sjzt,c.sc_sjzt,CASE WHEN c.sc_sjzt= 0 THEN '' WHEN c.scjl='70' THEN '基本通过' WHEN c.scjl='80' THEN '整改' WHEN c.scjl='90'
           THEN '退审' WHEN c.scjl='100' THEN '通过' ELSE '' END AS jl,c.scjl,case c.yjsffsjzt when 100 then 100 else c.yjsshsjzt end as yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,c.blqx,c.ksrq,a.gz_sjzt,a.Isexempt
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid = c.xmid and a.sclc = c.sclc
    LEFT JOIN jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    WHERE a.state=0 and d.LoginId = @UserId 
) as t where 1=1  ";
            // Same hmxm and zcxm codes as RetrieveXmjdgzList. Any other value counts exempt and
            // ordinary projects together.
            switch (xmlx)
            {
                case "hmxm":
                    querySQL = querySQL + " and Isexempt = @state_hm";
                    break;
                default:
                    break;
                case "zcxm":
                    querySQL = querySQL + " and Isexempt = @state_zc";
                    break;
            }

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }
        #endregion

        #region 项目审查费
        /// <summary>
        /// 读取已选项目专业
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable Readscjl(string xmid,string sclc)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            // Only records in state 50 with scr_sf 0 are listed. A NULL sjzt counts as '0'.
            string querySQL = "SELECT xmsczy_com FROM scgl_scjlb WHERE xmid = @xmid and sclc=@sclc AND ISNULL(sjzt,'0') = 50 AND scr_sf=0";
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@sclc", sclc);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 读取专业对应的费用是否是主审(0反之0,0反之1,1反之0,1反之1)
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns>scr_sf字段 4位 分别是特种工程费,建筑装饰费,二次结构费,预埋工程费0/0/0/0/ ---主计算师,副计算师,主审,副审</returns>
        public string ReadSchzrsf(string xmid, string xmsczy_com)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            // The review type is compared by its enum name, so renaming the Sclx member changes
            // which rows match.
            dbParams.Add("@Sclx", Sclx.施工消防设计审查.ToString());
            // Returns the four-character scr_sf flag string for one assignment of this specialty.
            // For 施工消防设计审查, a row is kept only when its second character is '1'. For other types,
            // the first and second characters must be equal. For example, "1100" matches, but
            // "1000" does not. With several matches, the value depends on which row
            // ExeSqlForString reads.
            string querySQL = @"select scr_sf from scgl_rwfp as a
 where a.xmid = @xmid  and a.xmsczy_com =@xmsczy_com  and CASE WHEN a.Sclx  =@Sclx  THEN '1' ELSE SUBSTRING(a.scr_sf,1,1) END=SUBSTRING(a.scr_sf,2,1) ";
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@xmsczy_com", xmsczy_com);
            // A row whose scr_sf is NULL never matches, because SUBSTRING of NULL makes the
            // comparison unknown in both branches of the CASE.
            return DB.ExeSqlForString(querySQL, dbParams);
        }


        /// <summary>
        /// 查询出施工图费用用轮次列表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadSclcForList(string xmid, int sclc_com)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Only @xmid appears in the query, so sclc_com does not affect the rows returned.
            dbParams.Add("@sclc_com", sclc_com);
            // Lists finished rounds (sc_sjzt 100). A round is included if it is not the project's
            // current round, or if its yjsshsjzt is 100. yjsname gives the opinion file name.
            // Round 2 of a non-exempt project with bjbh "X" gives "Fsyjs[2][X].pdf". An exempt
            // project uses bjbh_guid instead. The first-round name also needs yjsffsjzt 100;
            // otherwise the name is empty.
            string querySQL = @" 
SELECT a.xmid,a.sclc,CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS zjsclc,
CASE a.scjl WHEN 80 THEN '整改' WHEN 90 THEN '退审' WHEN 70 THEN '基本通过' WHEN 100 THEN '通过' ELSE '' END AS scjl,
CASE  WHEN a.sclc = 0 and c.Isexempt='1' and a.yjsffsjzt='100' THEN 'Ysyjs['+bjbh_guid+'].pdf' 
WHEN a.sclc = 0 and c.Isexempt='0' and a.yjsffsjzt='100' THEN 'Ysyjs['+bjbh+'].pdf'
WHEN a.sclc > 0 and c.Isexempt='1' and a.sc_sjzt='100' THEN 'Fsyjs['+cast(a.sclc AS varchar)+']['+bjbh_guid+'].pdf' 
WHEN a.sclc > 0 and c.Isexempt='0' and a.sc_sjzt='100' THEN 'Fsyjs['+cast(a.sclc AS varchar)+']['+bjbh+'].pdf'  
ELSE '' END as yjsname
FROM  scgl_sclc as a
LEFT JOIN scgl_xmxx as c on a.xmid=c.xmid
WHERE a.xmid = @xmid and a.sc_sjzt='100' and (a.sclc<>c.sclc or (a.yjsshsjzt=100)) ";
            // A project whose Isexempt is NULL, or any value other than 0 or 1, gets an empty
            // yjsname for every round, because none of the CASE branches applies.
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        #endregion

        #region 项目三方书费
        /// <summary>
        /// 读取审查费项目
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveScsf_List(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string sfsjzt)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            string querySQL = string.Empty;

            // sfsjzt picks the fee stage: "0" notice not fully issued, "50" awaiting payment, "80"
            // payment awaiting confirmation, "100" paid. Any other value lists returned items
            // (clsc_sjzt -1). Each branch must keep its conditions aligned with the matching case
            // in GetScsfCount.
            if (sfsjzt == "0")
            {
                // All fee lists share one base: a first-round row in DataState 100, project state
                // 0, a category outside the six excluded codes, and the company's user. The
                // branches differ only in the fee conditions. In this branch a NULL in both notice
                // columns makes the OR unknown, so such a project is not listed here.
                querySQL = @"
select * from
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.gclb_com,a.scsf_ysscfy,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    LEFT JOIN g_User as e on e.UserID = d.LoginId
    WHERE b.DataState = 100 and a.state=0 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and (a.sftzd_sjzt <> 100 or a.sftzd_Sign_sjzt <> 100) and a.scsf_sjzt <>100
    and e.UserID = @UserID
) as t where 1=1 ";
            }
            else if (sfsjzt == "50")
            {
                // A project leaves this list as soon as scsf_sjzt reaches 100, clsc_sjzt moves
                // away from 0, or either notice state drops below 100.
                querySQL = @"
select * from
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.gclb_com,a.scsf_ysscfy,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    left join jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    left join g_User as e on e.UserID = d.LoginId
    WHERE b.DataState=100 and a.state=0 and a.sftzd_sjzt = 100 and a.sftzd_Sign_sjzt = 100 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and a.scsf_sjzt <>100 and a.clsc_sjzt = 0
    and e.UserID = @UserID
) as t where 1=1 ";
            }
            else if (sfsjzt == "80")
            {
                // Unlike "50", this branch does not test sftzd_Sign_sjzt, and clsc_sjzt must be
                // 100.
                querySQL = @"
select * from
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.gclb_com,a.scsf_ysscfy,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    left join jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    left join g_User as e on e.UserID = d.LoginId
    WHERE b.DataState=100 and a.state=0 and a.sftzd_sjzt = 100 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and a.scsf_sjzt <>100 and a.clsc_sjzt = 100
    and e.UserID = @UserID
) as t where 1=1 ";
            }
            else if (sfsjzt == "100")
            {
                // Only the payment state is tested, so a paid project is listed whatever its
                // notice or clsc states are.
                querySQL = @"
select * from
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.gclb_com,a.scsf_ysscfy,a.bjbh 
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    LEFT JOIN g_User as e on e.UserID = d.LoginId
    WHERE b.DataState=100 and a.state=0  and a.scsf_sjzt =100 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and e.UserID = @UserID
) as t where 1=1 ";
            }
             else
             {
                 // Reached for any sfsjzt other than the four codes, including null or empty.
                 querySQL = @"
select * from
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.gclb_com,a.scsf_ysscfy,a.bjbh
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    left join jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    left join g_User as e on e.UserID = d.LoginId
    WHERE b.DataState=100 and a.state=0 and a.sftzd_sjzt = 100 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and a.scsf_sjzt <>100 and a.clsc_sjzt = -1
    and e.UserID = @UserID
) as t where 1=1 ";
             }

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public int GetScsfCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            // The derived table exposes sftzd_sjzt, sftzd_Sign_sjzt and clsc_sjzt, which the list
            // queries do not select, because the type filters below test them through t.
            string querySQL = @"
select COUNT(*) from
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.sftzd_sjzt,a.gclb_com,a.bjbh,a.clsc_sjzt,a.sftzd_Sign_sjzt
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN jsdw_qyjbqkb as d on a.jsdw_ID = d.qyId
    LEFT JOIN g_User as e on e.UserID = d.LoginId
    WHERE b.DataState=100 and a.state=0 and a.gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and e.UserID = @UserID
) as t where 1=1 ";
            // The type codes mirror the sfsjzt branches of RetrieveScsf_List: wkd=0, wjf=50,
            // dqrjf=80, yjf=100, ydh=returned. An unknown type counts every fee project.
            switch (type)
            {
                case "wkd":
                    querySQL += " and (t.sftzd_sjzt <> 100 or t.sftzd_Sign_sjzt <> 100) and t.scsf_sjzt <>100";
                    break;
                case "wjf":
                    querySQL += "  and t.sftzd_sjzt = 100 and t.sftzd_Sign_sjzt = 100 and t.scsf_sjzt <>100 and t.clsc_sjzt = 0";
                    break;
                case "dqrjf":
                    querySQL += "  and t.sftzd_sjzt = 100 and t.scsf_sjzt <>100 and t.clsc_sjzt = 100";
                    break;
                case "yjf":
                    querySQL += "  and t.scsf_sjzt =100";
                    break;
                case "ydh":
                    querySQL += "  and t.sftzd_sjzt = 100 and t.scsf_sjzt <>100 and t.clsc_sjzt = -1";
                    break;
            default:
                break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }

        /// <summary>
        /// 读取项目三方书信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadScsf(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            // The fee estimate scsf_ysscfy is shown only once sftzd_sjzt is '100', and until then
            // it reads ''. jbr is the handler's UserName and is NULL when scsf_jbr matches no
            // user.
            string querySQL = @"
SELECT CASE WHEN a.sftzd_sjzt ='100' THEN  a.scsf_ysscfy ELSE '' END  AS scsf_ysscfy,a.scsf_ssscfy,a.sctzd_sfrq,a.scsf_sjzt,a.scsf_sfrq,a.scsf_bz,a.scsf_jbr,b.UserName AS jbr
,a.fplx,a.nsrsbh,jsdw_khh,a.jsdw_khhzh,a.sfyj,a.sfj_name,a.sjr_dh,a.sjr_yx,a.sjdz,a.mc,a.dz,a.dh,a.kddh,a.sjr_yx,a.fpbz
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.scsf_jbr = b.UserID 
WHERE a.xmid = @xmid ";
            // The parameter is added after the text is built. Only the collection's contents at
            // execution matter, so the order is free.
            dbParams.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        #endregion
        #region 
        /// <summary>
        /// 读取人员信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public DataTable ReadRyxxBykeys(string userid)
            {
                SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
                string querySQL = @"SELECT * FROM g_User WHERE UserID=@UserID ";
                // Returns the g_User row with this UserID.
                dbParams.Add("@UserID", userid);
                return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
            }
        /// <summary>
        /// 读取设计单位信息
        /// </summary>
        /// <param name="loginId"></param>
        /// <returns></returns>
        public DataTable ReadSjdwxx(string loginId)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@loginId", loginId);
            // Returns one row per qualification of the company behind this LoginId. A company with
            // no qualification row still gives one row, with NULL qualification columns.
            string querySQL = @"   
                          select * from 
                            (select a.qylb,a.LoginID,a.qyID,a.qymc ,b.zzlx_com,b.zzdj_com,b.zzzsh  from kcsjgl_qyjbqkb as a
                            left join kcsjgl_qyzzqkb as b
                            on a.qyID = b.qyID 
                             ) as t
                          where t.LoginID = @loginId";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        } 
        #endregion
        #region 工程建设企业信息

        /// <summary>
        /// 查询建设单位企业列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveJsdwqyList(
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Lists every owner company, with no user filter. Only the page's search items narrow
            // the result.
            string querySQL = @"   
                        select * from jsdw_qyjbqkb 
                        where 1=1 ";

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 工程项目信息

        /// <summary>
        /// 查询模块信息
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveModulexx(string querySQL)
            {
                string querySQL2 = string.Empty;
                // The caller may build the module query as a chain of SELECTs, each ending in
                // UNION. The last dangling UNION is cut off here. For example, "A UNION B UNION"
                // becomes "A UNION B ".
                if (querySQL.EndsWith("UNION"))
                { 
                    // Only an upper-case UNION at the very end, with nothing after it, is cut. "A
                    // UNION B UNION " ends in a space, so it keeps its UNION, and so does a
                    // lower-case "union".
                    querySQL  =  querySQL.Substring(0, querySQL.LastIndexOf("UNION"));
                }
                SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
                // The caller's SQL may use any of these six parameters. The @lslx_* values are
                // wrapped in % so they can be used with LIKE; the @*Sclx values are exact matches.
                dbParams.Add("@Sclx", Sclx.施工图审查.ToString());
                dbParams.Add("@XFSC_Sclx", Sclx.施工消防设计审查.ToString());
                dbParams.Add("@MFSC_Sclx", Sclx.人防预审.ToString());
                dbParams.Add("@lslx_sgtsc", "%" + Sclx.施工图审查.ToString() + "%");
                dbParams.Add("@lslx_xfsc", "%" + Sclx.施工消防设计审查.ToString() + "%");
                dbParams.Add("@lslx_mfsc", "%" + Sclx.人防预审.ToString() + "%");
                // The caller's SQL is wrapped as a derived table, so its own ORDER BY cannot be
                // kept. Ordering by ModuleID happens here, which means the caller's SELECT must
                // return a ModuleID column.
                querySQL2 = "select * from (" + querySQL + ")as t order by ModuleID";
                return DB.ExeSqlForDataTable(querySQL2, dbParams, "t");
            }
        /// <summary>
        /// 查询项目列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable ReadXmxxList(
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string Isexempt)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Anything other than null, empty or "0" is treated as exempt ("1").
            if (string.IsNullOrEmpty(Isexempt) || Isexempt == "0")
            {
                dbParams.Add("@Isexempt", "0");
            }
            else
            {
                dbParams.Add("@Isexempt", "1");
            }
            // Lists projects whose first round has DataState 100, in categories FJ, SZ, ZX and JK,
            // across all companies with no user filter. sc_jsrq is turned into text with style 23,
            // which gives yyyy-mm-dd.
            string querySQL = @"
SELECT * FROM 
(
  SELECT a.*,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,CONVERT(varchar(10), c.sc_jsrq, 23) as sc_jsrq
  FROM scgl_xmxx as a
  LEFT JOIN scgl_sclc as c on a.xmid=c.xmid AND c.sclc=0
  LEFT JOIN SGTSC_Code as d on a.gclb_com = d.Code AND d.CodeType = '工程类别'
  WHERE c.DataState=100 and a.gclb_com in ('FJ','SZ','ZX','JK') and a.Isexempt = @Isexempt
)
as t WHERE 1=1
";

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// 读取单个项目信息
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <returns></returns>
        public DataTable ReadXmxxByXmid(string xmid, bool IsBunding)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Returns the project row and its first round side by side. Names present in both
            // tables, such as xmid and sclc, occur twice in the select list. A project with no
            // first round still returns one row, with NULL round columns.
            string querySQL = @"
SELECT a.*,b.*
FROM scgl_xmxx as a
LEFT JOIN scgl_sclc  as b on a.xmid = b.xmid and b.sclc = 0
WHERE a.xmid = @xmid ";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 保存项目信息
        /// </summary>
        public void SubmitXmxx(DataTable dt)
        {
            // Runs the same statement as submitChangeXmxx.
            string querySql = "select * from scgl_xmxx where 1=2";
            DB.Update(querySql, null, dt);
        }
        /// <summary>
        /// 保存审查轮次
        /// </summary>
        public void SubmitSclc(DataTable dt)
        {
            // Runs the same statement as submitChangeSclc.
            string querySql = "select * from scgl_sclc where 1=2";
            DB.Update(querySql, null, dt);
        }

        #endregion

        #region 合格证信息

        /// <summary>
        /// 查询合格证列表
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveHgzxzList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount,string qyId)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            // @UserId is bound but not used by the query. The rows are filtered by the company id
            // qyId.
            dbParams.Add("@qyId", qyId);
            // Every round is joined, so a project appears once for each round that is finished and
            // passed (scjl 70 or 100).
            string querySQL = @"   
SELECT * FROM
( 
    SELECT a.zcxcl_shrq,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sc_bsrq,
           b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,
           a.gclb_com,a.schg_shrq_special,a.schg_shsjzt_special,a.schg_jbrq_special,a.schg_hgspfrq
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    WHERE b.DataState= 100  AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100) AND a.state = 0 AND a.schg_sjzt=100 
    and a.jsdw_ID=@qyId
) AS t WHERE 1=1  ";

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询出图合格证列表
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveCcHgzxzList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string qyId)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            // With rounds 0 and 1 both passed, round 1 current and ccyjsffsjzt 100, the project
            // appears twice, once for each passed round b. If the current round has not passed,
            // the project does not appear at all. Unlike RetrieveHgzxzList, schg_sjzt is not
            // tested here.
            dbParams.Add("@qyId", qyId);
            // A second join checks that the project's current round is also finished and passed,
            // and that its certificate state ccyjsffsjzt is 100.
            string querySQL = @"   
SELECT * FROM
( 
    SELECT a.zcxcl_shrq,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sc_bsrq,
           b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,
           a.gclb_com,a.schg_shrq_special,a.schg_shsjzt_special,a.schg_jbrq_special,a.schg_hgspfrq,d.ccyjsffsjzt
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc as d on a.xmid=d.xmid and a.sclc = d.sclc
    WHERE b.DataState= 100  AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100) AND d.sc_sjzt=100 AND (d.scjl=70 or d.scjl=100) AND a.state = 0 AND d.ccyjsffsjzt=100 
    and a.jsdw_ID=@qyId
) AS t WHERE 1=1  ";

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询告知书列表
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveGzsxzList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string qyId)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            dbParams.Add("@qyId", qyId);
            // The same passed-round rules apply, limited to category JG with gzsblsjzt 100.
            string querySQL = @"   
SELECT * FROM
( 
    SELECT a.zcxcl_shrq,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sc_bsrq,
           b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,
           a.gclb_com,a.schg_shrq_special,a.schg_shsjzt_special,a.schg_jbrq_special,a.schg_hgspfrq,a.gzsblsjzt
           ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc as d on a.xmid=d.xmid and a.sclc = d.sclc
    WHERE b.DataState= 100  AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100) AND d.sc_sjzt=100 AND (d.scjl=70 or d.scjl=100) AND a.state = 0 AND a.gzsblsjzt=100 
    and a.jsdw_ID=@qyId and a.gclb_com='JG' 
) AS t WHERE 1=1  ";

            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 备案登记的项目列表

        /// <summary>
        /// 项目列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int GetXmBadjCount(AppUser userInfo, List<Bigdesk8.Data.IDataItem> list,string type)
        {
            // Counts the company's exempt projects by current-round DataState. It pairs with
            // RetrieveBaXmList and its dssj and yssj codes.
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@UserId", userInfo.LoginID);
            string querySQL = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(c.DataState,0) AS DataState,a.Isexempt,a.badjlx,a.ssqx_com,a.bjbh
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid AND a.sclc=c.sclc
    LEFT JOIN jsdw_qyjbqkb AS d on a.jsdw_ID = d.qyId
    WHERE d.LoginId =@UserId AND a.state = 0 AND a.Isexempt = 1
)  AS t WHERE 1=1 ";
            switch (type)
            {
                case "all": break;
                case "dssj":
                    querySQL = querySQL + " and t.DataState= 0";
                    break;
                case "yssj":
                    querySQL = querySQL + " and t.DataState <> 0";
                    break;
                default:
                    break;
            }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return int.Parse(DB.ExeSqlForString(querySQL, dbParams));
        }

        /// <summary>
        /// 项目列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable RetrieveBaXmList(
            AppUser userInfo,
            List<Bigdesk8.Data.IDataItem> list,
            int pageSize,
            int pageIndex,
            string orderby,
            out int allRecordCount, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("UserId", userInfo.LoginID);
            allRecordCount = 0;
            // Exempt counterpart of RetrieveXmList: the same current-round join, with Isexempt 1
            // instead of 0.
            string querySQL = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,d.sclc AS sclc_com,CASE d.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(d.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,ISNULL(d.DataState,0) AS DataState,a.Isexempt,a.badjlx,a.ssqx_com,a.bjbh
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN jsdw_qyjbqkb AS c on a.jsdw_ID = c.qyId
    LEFT JOIN scgl_sclc    AS d on a.xmid=d.xmid AND a.sclc=d.sclc
    WHERE c.LoginId = @UserId AND a.state = 0 AND a.Isexempt = 1
) AS t WHERE 1=1 ";
            switch (type)
        {
            case "dssj":
                    querySQL = querySQL + " and t.DataState = 0";
                    break;
            case "yssj":
                    querySQL = querySQL + " and t.DataState <> 0";
                    break;
            default:
                break;
        }
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 读取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable QueryXmmc(string xmid)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Returns only the name column of the project.
            string querySQL = "SELECT xmmc FROM scgl_xmxx WHERE xmid = @xmid ";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }
        #endregion

        #region 设计单位绑定项目
        /// <summary>
        /// 查询项目列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveBIMRelationProjectList(
            List<Bigdesk8.Data.IDataItem> list,
            string userId,string gclb_com, int pageSize, int pageIndex, string orderby,
            out int allRecordCount)
        {
            // The tests a.Isexempt <> 1 and a.sfBIM <> 1 are unknown for NULL values, so a project
            // whose Isexempt or sfBIM is NULL is not listed.
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            // gclb_com must not be null, because the Replace call on the next line would throw a
            // NullReferenceException.
            dbParams.Add("@UserId", userId);
            // The category filter drops the "_BIM" suffix, so a BIM category code matches projects
            // filed under the base category. For example, "JG_BIM" searches for "JG".
            dbParams.Add("@gclb_com", gclb_com.Replace("_BIM", ""));
 // Lists this company's ordinary projects that can be linked to a BIM project. Exempt projects and
 // projects already flagged sfBIM are left out. The INNER JOIN drops any project without a row for
 // its current review round.
 string querySQL = @"   
SELECT a.xmid,
       a.xmmc,
       d.sclc                  AS sclc_com,
       CASE d.sclc
            WHEN 0 THEN '一审'
            ELSE '复审第' + CAST(d.sclc AS VARCHAR) + '轮'
       END                     AS sclc,
       a.gclb_com,
       b.CodeInfo              AS gclb,
       a.jsdw_mc,
       a.sjdw_mc,
       a.kcdw_mc,
       a.xmdz,
       ISNULL(d.DataState, 0)  AS DataState,
       a.DrawingType,
       a.sfBIM,
       a.BIMRelationProjectID
FROM   scgl_xmxx               AS a
       LEFT JOIN SGTSC_Code    AS b
            ON  a.gclb_com = b.Code
            AND b.CodeType = '工程类别'
       LEFT JOIN jsdw_qyjbqkb  AS c
            ON  a.jsdw_ID = c.qyId
       INNER JOIN scgl_sclc    AS d
            ON  a.xmid = d.xmid
            AND a.sclc = d.sclc
WHERE  c.LoginId = @UserId 
       AND a.[state] = 0
       AND a.Isexempt <> 1
       AND a.sfBIM <> 1
       AND a.gclb_com = @gclb_com";
            // The query does not end in "where 1=1". Search clauses are appended directly after
            // the category condition, so each appended clause must start with "and".
            DataUtility.GetSearchClause(list, dbParams, ref querySQL);
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询项目单体
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveBIMRelationProjectDtList(
            string xmid, int pageSize, int pageIndex, string orderby,
            out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            // Returns one row per sub-building of the project, paged.
            string querySQL = @"SELECT xmid,dtgcID,dtgcmc,gczlb FROM scgl_xmdtgc WHERE xmid = @xmid";

            return DB.ExeSqlForDataTable(querySQL, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// 根据dtgcid集合的数据，新增BIM 单体工程数据到xm里面
        /// </summary>
        /// <param name="lstdtgcID"></param>
        /// <param name="msg"></param>
        /// <param name="xmId">xm的ID</param>
        /// <returns></returns>
        public bool SaveSelectedBIMRelationProjectDtList(string xmId,List<string> lstdtgcID, out string msg)
        {
            msg = string.Empty;
            // bSuc starts false and becomes true only after the loop finishes. Each path that
            // leaves it false also sets msg.
            bool bSuc = false;
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            string dtgcList = string.Empty;
            // Each selected id gets its own numbered parameter (@dtgcID0, @dtgcID1, …), so the IN
            // list stays parameterized however many ids are passed. For three ids the list becomes
            // "@dtgcID0,@dtgcID1,@dtgcID2".
            for (int i = 0; i < lstdtgcID.Count; i++)
            {
                dbParams.Add("@dtgcID" + i.ToString(), lstdtgcID[i]);
                dtgcList = dtgcList + "@dtgcID" + i.ToString() + ",";
            }

            // Removes only the trailing comma. With an empty id list nothing is added, dtgcList
            // stays empty, the IN () clause cannot run, and the catch below turns that error into
            // a false result with a message.
            if (!string.IsNullOrEmpty(dtgcList))
            {
                dtgcList = dtgcList.Remove(dtgcList.LastIndexOf(",", StringComparison.Ordinal));
            }

            try
            {
                // Source rows are read by dtgcID alone, whatever project they belong to. They are
                // copied, never moved, so the source project keeps its own sub-buildings.
                string sourceSql = "SELECT * FROM scgl_xmdtgc WHERE dtgcID IN (" + dtgcList + ")";

                // The same collection that holds the numbered ids feeds this read, so every
                // @dtgcIDn in the IN list has a bound value.
                DataTable dtSource = DB.ExeSqlForDataTable(sourceSql, dbParams, "t");
                if (Utilities.HasData(dtSource))
                {
                    //读取Xm的空表结构
                    string sqlXm = "SELECT * FROM scgl_xmdtgc WHERE 1=2";
                    // The MAX query below has no ISNULL. It cannot meet an empty table here,
                    // because the source rows just read live in the same table.
                    DataTable dtXm = DB.ExeSqlForDataTable(sqlXm, null, "t2");
                    //Xm的最大dtgcid
                    string sqlMaxDtgCid = "SELECT MAX(dtgcID) + 1 AS dtgcID FROM scgl_xmdtgc";

                    // One single-row buffer table is reused for every source row. It is cleared,
                    // refilled from the source row and written before the next row is read, so
                    // each Update inserts exactly one new row.
                    foreach (DataRow dataRow in dtSource.Rows)
                    {
                        List<IDataItem> dataItems = DataUtility.ToDataItem(dataRow);
                        dtXm.Rows.Clear();
                        dtXm.Rows.Add(dtXm.NewRow());
                        DataUtility.ToDataRow(dataItems, dtXm.Rows[0]);

                        // The copy is re-pointed to the target project. Every other column keeps
                        // the value copied from the source row.
                        dtXm.Rows[0]["xmid"] = xmId;
                        // The new id is read again for every row, after the previous row was
                        // written, so the ids keep rising within one call. If the table's highest
                        // dtgcID is 120, the first copy gets 121 and the second 122. Two callers
                        // running at the same time can read the same maximum.
                        dtXm.Rows[0]["dtgcID"] = Utilities.ToInt32(DB.ExeSqlForString(sqlMaxDtgCid, null));
                        // Copies are always flagged as BIM sub-buildings, whatever flag the source
                        // row had.
                        dtXm.Rows[0]["dtgc_sfBIM"] = 1;
                        // Only the scgl_xmdtgc row is copied. The source sub-building's investment
                        // rows and specialty picks stay with the source and are not created for
                        // the copy.
                        DB.Update(sqlXm, null, dtXm);
                    }
                    // Success means every selected row was found and written. The rows are not
                    // written inside a transaction, so if an exception hits mid-loop, the rows
                    // already inserted stay in the table.
                    bSuc = true;
                }
                else
                {
                    bSuc = false;
                    // Reached when none of the ids match a row, for example because the source
                    // sub-buildings were deleted after they were chosen.
                    msg = "数据库中不存在选中的单体信息，可能被删除了。关闭窗口后重新选择。";
                }
            }
            catch (Exception e)
            {
                bSuc = false;
                // The exception message is appended to the user-facing text instead of being
                // rethrown, so callers must check the return value and msg.
                msg = "保存选中的单体失败。" + Environment.NewLine + e.Message;
            }
            return bSuc;
        }

        /// <summary>
        /// 读取BIM投资明细
        /// </summary>
        /// <returns></returns>
        public DataTable ReadBIMTzCount(string xmid, string sclc_com)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@sclc", sclc_com);
            // t lists each distinct pair of BIM sub-building and specialty that has investment
            // rows in state '10' for the project and round. t1 counts, per pair, the rows whose
            // Tzlb_code is NULL. num is that count, or 0 when there is none. If one pair has three
            // rows and two of them have a NULL Tzlb_code, num is 2. The WHERE test on b.xmid makes
            // the LEFT JOIN to scgl_xmdtgc act as an inner join.
            string querySQL = @"   
SELECT t.dtgcmc,t.Sczy,isnull(t1.num,0) as num FROM 
(
	SELECT DISTINCT b.dtgcmc,b.dtgcID,a.Sczy_code,a.Sczy
	FROM scgl_Tzxx as a
    LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    WHERE b.xmid = @xmid and a.sclc = @sclc and a.Datastate='10' and ISNULL(dtgc_sfBIM,'0') = '1'
) t 
LEFT JOIN 
(
	SELECT  b.dtgcmc,b.dtgcID,COUNT(*) as num,a.Sczy_code,a.Sczy 
	FROM scgl_Tzxx as a
	LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
	WHERE ISNULL(b.dtgc_sfBIM,'0') = '1' and a.Datastate='10' and Tzlb_code IS NULL and b.xmid = @xmid and a.sclc = @sclc
	GROUP BY a.Sczy_code,a.Sczy,b.dtgcmc,b.dtgcID
) t1 on t.sczy_code=t1.sczy_code and t.dtgcid=t1.dtgcid
";
            return DB.ExeSqlForDataTable(querySQL, dbParams, "dt");
        }

        /// <summary>
        /// 根据绑定的建筑项目ID查询出所有的二维图纸项目
        /// </summary>
        /// <param name="xmid">建筑项目ID</param>
        /// <param name="sclc_com">当前轮次</param>
        /// <returns></returns>
        public DataTable GetBIMProjects(string xmid, string sclc_com)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@sclc_com", sclc_com);
            // Finds the BIM projects linked to the given project, one row each for the given
            // round. Projects without that round are not returned.
            string querySQL = @"
SELECT a.xmid,
       a.xmmc,
       ISNULL(a.DrawingType, '')  AS DrawingType,
       a.BIMRelationProjectID,
       a.schg_sjzt,
       b.DataState,
       b.sclc,
       b.scjl,
       b.yjsxhsjzt,
       b.yjscssjzt,
       b.yjsshsjzt,
       b.yjsffsjzt
FROM   scgl_xmxx                  AS a
       INNER JOIN scgl_sclc       AS b
            ON  a.xmid = b.xmid
WHERE  a.BIMRelationProjectID = @xmid
       AND a.DrawingType = 'BIM' 
       AND b.sclc = @sclc_com
";
            // Each returned xmid is the BIM project's own id, and the id passed in appears only as
            // BIMRelationProjectID. The result is not paged.
            return DB.ExeSqlForDataTable(querySQL, dbParams, "t");
        }
        #endregion
    }

}
