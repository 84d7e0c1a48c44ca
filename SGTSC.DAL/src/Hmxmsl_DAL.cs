/*
 * Builds and runs the SQL behind project review pages: paged work lists with matching counts,
 * reads and writes of project, round, building, contract-filing, discipline and survey-project
 * rows, and generated keys and numbers. Most methods make a fresh parameter collection from DB,
 * add typed values, and run one statement through a DBOperator. The list methods also append
 * filter text chosen by a type, login or class argument, then let DataUtility.GetSearchClause
 * append the caller's search conditions. Nothing is shared between calls except the operator
 * properties. Table writes go through DB.Update, the GetSchema methods return an empty table with
 * a table's columns, and the ID getters supply MAX+1 keys for new rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// Data access for project review records; every query here uses DB except GetScr and the
    /// survey-project branch of RetrieveKcxm, which read through DB_JSST.
    /// </summary>
    public class Hmxmsl_DAL
    {
        /// <summary>
        /// Each method dereferences this without a null check, so it must be assigned before the
        /// first call; most methods also build their parameter collection from it.
        /// </summary>
        public DBOperator DB { get; set; }
        /// <summary>
        /// GetScr and the external branch of RetrieveKcxm still build their parameter collections
        /// from DB, so DB must be set even when only this operator runs the query.
        /// </summary>
        public DBOperator DB_JSST { get; set; }
        public DBOperator DB_DX { get; set; }
        #region 公共
        /// <summary>
        /// Returns the '单位资质等级' code rows whose ParentCode equals xmlbCode, with the columns
        /// renamed DWSJDJ and DWSJDJ_TXT; an xmlbCode with no children gives an empty table.
        /// </summary>
        public DataTable ReadDwsjdj(string xmlbCode)
        {
            string sql = "";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@ParentCode", xmlbCode);

            sql = @"
select code as DWSJDJ,CodeInfo as DWSJDJ_TXT from  SGTSC_Code where  CodeType =  '单位资质等级' and ParentCode = @ParentCode
";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }
        #endregion


        #region 代办工作
        /// <summary>
        /// 查询初审技术人员列表
        /// </summary>
        public DataTable RetrieveXmCsjsList(string loginID, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            // All five state parameters are added up front so that any type branch below can refer
            // to them; the query text decides which ones are read.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@DataState1", XmDataState.审查合格通知书已送达);
            coll.Add("@DataState2", XmDataState.修改后递交);
            coll.Add("@DataState3", XmDataState.审查合格);
            coll.Add("@DataState4", XmDataState.审查合格通知书已签收);
            coll.Add("@DataState5", XmDataState.技术审查合格通知书送达管理员);
            // loginID is compared with c.csjs_jbr, and the "@UserId=1" branch in the SQL lets a
            // login of 1 see the projects of every reviewer.
            coll.Add("@UserId", loginID);
            // The paged call at the end returns the real total through this same out parameter.
            allRecordCount = 0;
            // The inner query gives each project its round-0 record and wraps it as t, so the
            // filters below can use derived names such as DataState, sc_bsrq and xmssjg. The e
            // subquery keeps a round-0 CSDH postback only when no later CSDH postback of any round
            // exists, so csjsr shows that postback's jbr when its reason is set, else the assigned
            // reviewer's name. ybjsj and jssj call dbo.FunGetYbjTime only for DataState 40, 50 or
            // -50 with yh_sjzt not 50, and are '' otherwise.
            string sql = @"   
 SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
			a.xmdz,a.ssds_com,a.ssqx_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.jsdw_ID,a.sjdw_ID,a.kcdw_ID,a.xmssjg,
			case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,ISNULL(c.DataState,0) AS DataState,
            case when ((c.DataState=40 or c.DataState=50 or c.DataState=-50)and yh_sjzt!=50) then dbo.FunGetYbjTime(null,c.sc_bsrq,6.5,3,1) else '' end as ybjsj,case when (c.DataState=40 or c.DataState=50 or c.DataState=-50)and yh_sjzt!=50 then dbo.FunGetYbjTime(null,c.sc_bsrq,5.5,3,1) else '' end as jssj,
			c.sc_jsrq,c.sc_csjsrq,c.sc_bsrq,a.Csfp_rq,a.rwfp_sjzt,c.yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,a.Isexempt,case when (e.PostBackReason is not null) then e.jbr else d.UserName end as csjsr
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0 and a.Isexempt = 1	
    LEFT JOIN g_User as d on c.csjs_jbr = d.UserID
	LEFT JOIN
	(
	select xmid,sclc,PostBackDate,PostBackReason,jbr from scgl_postBack a
	where sclc=0 and dhlx='CSDH' and not exists 
	(select 1 from scgl_postBack where xmid=a.xmid and PostBackDate>a.PostBackDate and dhlx='CSDH')
	) AS e on a.xmid=e.xmid 
    WHERE a.state = 0 and Csfp_sjzt=100 and (c.csjs_jbr=@UserId  or @UserId=1 )
) AS t WHERE 1=1";

            // Each type also overrides the caller's orderby. An unknown type adds no state filter
            // and keeps the caller's ordering.
            switch (type)
            {
                case "djs":
                    orderby = " sc_bsrq desc ";
                    sql += " and DataState = @DataState1";
                    break;
                case "ddh":
                    orderby = " sc_bsrq desc ";
                    sql += " and (DataState = @DataState2 or DataState = @DataState5)";
                    break;
                // SQL Server sorts NULL lowest, so under this descending order, rows with no
                // sc_csjsrq come last.
                case "csjs":
                    orderby = " sc_csjsrq desc ";
                    sql += " and (DataState = @DataState3 or DataState = @DataState4)";
                    break;
            }
            // Users of this agency see only projects with xmssjg = 1.
            if (workUser.jgID == Scjg.建管处)
            {
                sql += " and xmssjg =1 ";
            }
            // Search conditions from list are appended after the fixed filters, and their
            // parameters go into the same collection.
            DataUtility.GetSearchClause(list, coll, ref sql);
            // orderby is applied only here, so the override chosen in the switch takes effect at
            // this point; coll now holds the fixed state parameters and any that the search clause
            // added.
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询回馈管部门人员列表
        /// </summary>
        public DataTable RetrieveHmqrList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            // Unlike RetrieveXmCsjsList there is no reviewer condition and no postback join, so
            // projects of all reviewers are listed, and the caller's orderby is kept for every
            // type.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@DataState1", XmDataState.审查合格通知书已签收);
            coll.Add("@DataState2", XmDataState.技术审查合格通知书送达管理员);
            coll.Add("@DataState3", XmDataState.审查合格);
            coll.Add("@DataState4", XmDataState.修改后递交);
            coll.Add("@Yh_dqr", XmYhState.已通过互豆);
            coll.Add("@Yh_yyh", XmYhState.已印花);
            coll.Add("@ccjg", XmCcjg.合格.ToString());

            allRecordCount = 0;
            // Isexempt = 1 sits in the inner WHERE here, so other projects never appear; csjsr is
            // the reviewer assigned on the round-0 record, and ybjsj and jssj follow the same
            // DataState and yh_sjzt conditions as the reviewer list.
            string sql = @"   
 SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.xmdz,a.ssds_com,a.ssqx_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc, a.jsdw_ID,a.sjdw_ID,a.kcdw_ID,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,ISNULL(c.DataState,0) AS DataState,c.sc_jsrq,c.sc_bsrq,a.rwfp_sjzt,c.yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,a.xmssjg,
      a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.badjlx,d.UserName as csjsr,case when ((c.DataState=40 or c.DataState=50 or c.DataState=-50)and yh_sjzt!=50) then dbo.FunGetYbjTime(null,c.sc_bsrq,6.5,3,1) else '' end as ybjsj,case when (c.DataState=40 or c.DataState=50 or c.DataState=-50)and yh_sjzt!=50 then dbo.FunGetYbjTime(null,c.sc_bsrq,5.5,3,1) else '' end as jssj
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc = 0
    LEFT JOIN g_User    as d on c.csjs_jbr = d.UserID
    WHERE a.state = 0 and a.Isexempt = 1 
) AS t WHERE 1=1 ";
            // An unknown type adds no state filter. ccdqr and yccqr both include the notice-signed
            // state, and they differ in the stamping state they require.
            switch (type)
            {
                case "ccdqr":
                    sql += " and DataState = @DataState1 and yh_sjzt = @Yh_dqr ";
                    break;
                case "ydh":
                    sql += " and DataState = @DataState2";
                    break;
                case "ddh":
                    sql += " and DataState = @DataState4";
                    break;
                case "yccqr":
                    sql += " and (DataState = @DataState1 or DataState=@DataState3)  and yh_sjzt = @Yh_yyh";
                    break;
            }

            // Added after the type filter and before the search clause, so it narrows every type.
            if (workUser.jgID == Scjg.建管处)sql += " and xmssjg =1 ";

            DataUtility.GetSearchClause(list, coll, ref sql);
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion


        #region 检查回馈管理
        /// <summary>
        /// LoginID is compared as text with the integer values of HMCXLoginID members, so it must
        /// be the plain decimal form; a leading zero or a space would match no branch and get no
        /// district filter.
        /// </summary>
        public DataTable RetrieveHmXmjsList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, string LoginID)
        {
            // where collects literal SQL fragments, each starting with " and", that are spliced
            // into the inner WHERE rather than passed as parameters.
            string where = string.Empty;
            // Logins A–G see only district 320119. C–E are further limited to building classes
            // FJ/ZX/FK, and F–G to SZ/SK. Logins H–K see 320111 and L–N see 320116. Any other
            // login gets no district filter.
            if (LoginID == ((int)HMCXLoginID.A).ToString() || LoginID == ((int)HMCXLoginID.B).ToString() || LoginID == ((int)HMCXLoginID.C).ToString() || LoginID == ((int)HMCXLoginID.D).ToString() || LoginID == ((int)HMCXLoginID.E).ToString() || LoginID == ((int)HMCXLoginID.F).ToString() || LoginID == ((int)HMCXLoginID.G).ToString())
            {
                where = " and a.ssqx_com = '320119'";
                if (LoginID == ((int)HMCXLoginID.C).ToString() || LoginID == ((int)HMCXLoginID.D).ToString() || LoginID == ((int)HMCXLoginID.E).ToString())
                {
                    where += " and a.gclb_com in ('FJ','ZX','FK')";
                }
                else if (LoginID == ((int)HMCXLoginID.F).ToString() || LoginID == ((int)HMCXLoginID.G).ToString())
                {
                    where += " and a.gclb_com in ('SZ','SK')";
                }
            }
            else if (LoginID == ((int)HMCXLoginID.H).ToString() || LoginID == ((int)HMCXLoginID.I).ToString() || LoginID == ((int)HMCXLoginID.J).ToString() || LoginID == ((int)HMCXLoginID.K).ToString())
            {
                where = " and a.ssqx_com = '320111'";
            }
            else if (LoginID == ((int)HMCXLoginID.L).ToString() || LoginID == ((int)HMCXLoginID.M).ToString() || LoginID == ((int)HMCXLoginID.N).ToString())
            {
                where = " and a.ssqx_com = '320116'";
            }

            // The foundation-pit type replaces the whole where clause with assignment, not append.
            // JK projects are always limited to 320119 and any login-based class filter is
            // dropped. Every other type keeps the login filter and excludes JK.
            if (type == GclbType.建筑工程基坑.ToString())
            {
                where = " and a.gclb_com = 'JK' and a.ssqx_com = '320119'";
            }
            else
            {
                where += " and a.gclb_com <> 'JK'";
            }
            // The collection starts empty because the login and type filters are literal text;
            // only GetSearchClause adds parameters here.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Joins three round rows per project: c is the current round a.sclc, d the round
            // before it (round 0 when a.sclc is 0), and e round 0, which supplies sc_bsrq. At
            // round 2, ccyj reads round 1's scjl: 70 or 100 give '合格', 80 gives '不合格', anything
            // else ''. sfzg is '' while round 0 has sc_sjzt '0', '一审通过' for round 0 with scjl 70
            // or 100, '已整改' for a later round with those results, and '整改中' otherwise, including
            // when no c row exists.
            string sql = @"   
 SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,ISNULL(a.Sfbgxm,'0') as Sfbgxm,c.sclc AS sclc_com,
    CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
    a.xmdz,a.ssds_com,a.ssqx_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.ztsjdw_mc,
    case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.RecId,ISNULL(c.DataState,0) AS DataState,c.sc_jsrq,e.sc_bsrq,a.rwfp_sjzt,c.sc_sjzt,c.yjsshsjzt,
    c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,
      a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,a.badjlx, 
      CASE d.scjl WHEN 70 THEN '合格' WHEN 100 THEN '合格' WHEN 80 THEN '不合格' ELSE '' END AS ccyj,
      CASE WHEN c.sclc = 0 and c.sc_sjzt = '0' then '' WHEN (c.scjl = '100' or c.scjl='70' )and c.sclc =0 THEN '一审通过'
      WHEN (c.scjl = '100' or c.scjl='70' )and c.sclc >0 THEN '已整改' 
      ELSE '整改中' END AS sfzg
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid AND a.sclc = c.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid AND d.sclc = case when a.sclc -1 < 0 then 0 ELSE a.sclc-1 END 
    LEFT JOIN scgl_sclc AS e on a.xmid = e.xmid AND e.sclc = '0'
    WHERE a.state = 0  AND a.Isexempt = 1 AND a.yh_sjzt = '100'  AND yh_jg IS NOT NULL " + where + @"
) AS t WHERE 1=1 ";
            // Search conditions go onto the outer query, after the login and type filters have
            // already narrowed the inner one.
            DataUtility.GetSearchClause(list, coll, ref sql);
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion


        #region 代办工作
        /// <summary>
        /// 获取初审技术人员工作数
        /// </summary>
        public int GetXmCsjsCount(string loginID, List<IDataItem> list, string type, AppUser workUser)
        {
            // @UserId behaves as in RetrieveXmCsjsList, so a login of 1 counts the projects of
            // every reviewer.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@DataState1", XmDataState.审查合格通知书已送达);
            coll.Add("@DataState2", XmDataState.修改后递交);
            coll.Add("@DataState3", XmDataState.审查合格);
            coll.Add("@DataState4", XmDataState.审查合格通知书已签收);
            coll.Add("@DataState5", XmDataState.技术审查合格通知书送达管理员);
            coll.Add("@UserId", loginID);

            // This count must use the same filters as RetrieveXmCsjsList for the badge to match
            // the list. It omits the postback join, so DISTINCT keeps each project once.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz, a.ssds_com,a.ssqx_com,c.sc_jsrq,c.sc_bsrq,c.sc_csjsrq,ISNULL(c.DataState,0) AS DataState,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.Isexempt,a.xmssjg
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid  AND c.sclc=0
    WHERE 1=1 AND a.state = 0 and a.Isexempt = 1 and Csfp_sjzt=100 and (c.csjs_jbr=@UserId or @UserId=1 )
) AS t WHERE 1=1 ";

            // orderby is not overridden here, because order does not change a count.
            switch (type)
            {
                case "djs":
                    sql += " and DataState = @DataState1";
                    break;
                case "ddh":
                    sql += " and (DataState = @DataState2 or DataState = @DataState5)";
                    break;
                case "csjs":
                    sql += " and (DataState = @DataState3 or DataState = @DataState4) ";
                    break;
            }
            if (workUser.jgID == Scjg.建管处)
            {
                sql += " and xmssjg=1 ";
            }
            // The search parameters join the five state parameters and @UserId in the same
            // collection.
            DataUtility.GetSearchClause(list, coll, ref sql);
            // Int32.Parse throws if the count query returns an empty string.
            return Int32.Parse(DB.ExeSqlForString(sql, coll));
        }

        /// <summary>
        /// 查询获取回馈管部门人员列表
        /// </summary>
        public int GetHmqrCount(List<IDataItem> list, string type, AppUser workUser)
        {
            // No reviewer condition here either, so the count covers all reviewers, as
            // RetrieveHmqrList does.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@DataState1", XmDataState.审查合格通知书已签收);
            coll.Add("@DataState2", XmDataState.技术审查合格通知书送达管理员);
            coll.Add("@DataState3", XmDataState.审查合格);
            coll.Add("@DataState4", XmDataState.修改后递交);
            coll.Add("@Yh_dqr", XmYhState.已通过互豆);
            coll.Add("@Yh_yyh", XmYhState.已印花);

            // Counts the same rows as RetrieveHmqrList; the type filters below must stay in step
            // with it.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz, a.ssds_com,a.ssqx_com,c.sc_jsrq,c.sc_bsrq,ISNULL(c.DataState,0) AS DataState,
        a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.badjlx,a.xmssjg
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid  AND c.sclc=0 
WHERE 1=1 AND a.state = 0  and a.Isexempt = 1 
) AS t WHERE 1=1 ";

            switch (type)
            {
                case "ccdqr":
                    sql += " and DataState = @DataState1 and yh_sjzt = @Yh_dqr ";
                    break;
                case "ydh":
                    sql += " and DataState = @DataState2";
                    break;
                case "ddh":
                    sql += " and DataState = @DataState4";
                    break;
                case "yccqr":
                    sql += " and (DataState = @DataState1 or DataState=@DataState3)  and yh_sjzt = @Yh_yyh";
                    break;
            }
            if (workUser.jgID == Scjg.建管处)
            {
                sql += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, coll, ref sql);
            // Int32.Parse throws if the count query returns an empty string.
            return Int32.Parse(DB.ExeSqlForString(sql, coll));
        }
        #endregion


        #region 新增/修改登记信息
        /// <summary>
        /// 删除项目信息
        /// </summary>
        public void DeleteXmxx(string xmid)
        {
            // A DELETE that matches no row is not an SQL error, so an unknown xmid simply removes
            // nothing.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            // Only the project row is removed. Rows keyed by this xmid in the building, round,
            // material and contract tables are left in place.
            string sql = " delete from scgl_xmxx where xmid = @xmid ";
            DB.ExecuteNonQuerySql(sql, coll);
        }

        /// <summary>
        /// 读取单体工程
        /// </summary>
        public DataTable ReadDtxx(string xmid)
        {
            // Returns every column of every building row for the xmid, while ReadXmdtgcByXmid
            // returns chosen columns with the subclass shown as text.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            string sql = "select * from scgl_xmdtgc where xmid = @xmid ";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 变更项目信息
        /// </summary>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // The "where 1=2" select returns no rows and only supplies the schema and columns that
            // DB.Update uses to write the row changes in dtXmxx. The same pattern is used by every
            // other Update and GetSchema method in this class.
            string sql = "select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }

        /// <summary>
        /// 变更审查次数
        /// </summary>
        public void submitChangeSclc(DataTable dtSclc)
        {
            string sql = "select * from scgl_sclc where 1=2 ";
            DB.Update(sql, null, dtSclc);
        }

        /// <summary>
        /// 获取项目ID
        /// </summary>
        public string Getxmid()
        {
            // The next xmid is MAX(xmid)+1, left-padded to eight characters, so 41 becomes
            // "00000042". Two callers reading at the same time get the same value, because nothing
            // reserves the number before the insert.
            string sql = " SELECT ISNULL(MAX(xmid), 0) + 1 FROM scgl_xmxx ";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            // ExeSqlForString returns the number as text; PadLeft only adds zeros up to eight
            // characters, so a value with nine or more digits is kept whole.
            return DB.ExeSqlForString(sql, coll).PadLeft(8, '0');
        }

        /// <summary>
        /// 读取设计专业信息
        /// </summary>
        public DataTable ReadSczy(string xmid)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            // Sclx.首次.ToString() yields the member's name, so scgl_rwfp.Sclx is compared with that
            // name as text, not with a number.
            coll.Add("@Sclx", Sclx.首次.ToString());
            // The WHERE on b turns the left join into an inner join, so only disciplines assigned
            // to this project for first review are returned.
            string sql = @"
SELECT distinct a.Name as CodeName,a.No as Code
FROM d_scgl_xmsczy as a 
LEFT JOIN scgl_rwfp as b on a.No = b.xmsczy_com
WHERE b.xmid = @xmid   and b.Sclx=@Sclx";
            // DISTINCT collapses the repeated rows that appear when several scgl_rwfp rows assign
            // the same discipline to the project.
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 判断标记编号是否重复
        /// </summary>
        public bool IsExistsBjbh(string bjbh, string xmid)
        {
            bool b = false;
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@bjbh", bjbh);
            coll.Add("@xmid", xmid);
            // Excluding the project's own xmid lets an edit keep its current bjbh without counting
            // as a duplicate.
            string sql = "select * from scgl_xmxx where bjbh = @bjbh and xmid <> @xmid";
            // For a new project whose xmid is not stored yet, the xmid condition excludes nothing,
            // so any row with that bjbh counts as a duplicate.
            DataTable dt = DB.ExeSqlForDataTable(sql, coll, "dt");
            if (dt.Rows.Count > 0)
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// 获取标记编号
        /// </summary>
        public string GetBjbh(string gclb)
        {
            // The suffix is taken after the last "-", so it fits every prefix, such as a two-letter
            // prefix plus "-", a four-digit year and "-" (for example "FK-2024-") or the longer
            // "JBLS-" prefix.
            string sql = "SELECT max(convert(char,right(bjbh,charindex('-',reverse(bjbh))-1)))+1 FROM scgl_xmxx WHERE bjbh like '";
            // bjbh is built in step with sql, so the prefix returned is the same one the LIKE
            // pattern searched.
            string bjbh = string.Empty;
            // A gclb with no case here adds no prefix. The LIKE pattern then matches any bjbh that
            // starts with the year, and the result has no type prefix.
            switch (gclb)
            {
                case "FK":
                    bjbh += "FK-"; sql += "FK-";
                    break;
                case "SK":
                    bjbh += "SK-"; sql += "SK-";
                    break;
                case "FJ":
                    bjbh += "FJ-"; sql += "FJ-";
                    break;
                case "SZ":
                    bjbh += "SZ-"; sql += "SZ-";
                    break;
                case "ZX":
                    bjbh += "ZX-"; sql += "ZX-";
                    break;

                case "JC":
                    bjbh += "JC-"; sql += "JC-";
                    break;
                case "JK":
                    bjbh += "JK-"; sql += "JK-";
                    break;
                case "LJ":
                    bjbh += "JBLS-"; sql += "JBLS-";
                    break;
            }
            // Numbering restarts each calendar year because the current year is part of both the
            // prefix and the LIKE pattern.
            bjbh += DateTime.Now.Date.Year.ToString() + "-"; sql += DateTime.Now.Date.Year.ToString() + "-";
            // The trailing '%' lets any sequence number after the year match; the prefix and year
            // are literal text in the SQL, not parameters.
            sql += "%'";
            // The query takes the text after each matching bjbh's last '-', takes the MAX and adds
            // 1. With gclb 'FK' and stored numbers ending in '-040' and '-041', it returns 42,
            // which is padded below to '042', so the result is 'FK-', the year, '-' and '042'.
            string strNO = DB.ExeSqlForString(sql, null);
            // When no bjbh matches, MAX is null and the query returns an empty string, so the
            // sequence starts at "001". Otherwise 7 becomes "007", and a number of four or more
            // digits is used unpadded.
            if (strNO == string.Empty)
            {
                strNO = "001";
            }
            else if (strNO.Length <= 3)
            {
                strNO = strNO.PadLeft(3, '0');
            }
            bjbh += strNO;
            return bjbh;
        }
        #endregion


        #region 勘察设计企业信息
        /// <summary>
        /// 读取项目信息表的结构
        /// </summary>
        public DataTable GetSchemaXmxx()
        {
            // Returns an empty table with scgl_xmxx's columns, built by the same select that
            // submitChangeXmxx gives DB.Update.
            string sql = @"select * from scgl_xmxx where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 读取一条项目信息
        /// </summary>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            // An unknown xmid gives an empty table, so a caller must check Rows.Count before
            // reading the first row.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);

            string sql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";

            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }
        #endregion


        #region 送出企业信息
        /// <summary>
        /// 读取审查次数的信息
        /// </summary>
        public DataTable ReadOnlySclc(string xmid, string sclc)
        {
            // sclc arrives as a string and is compared with the round column, so '0' selects the
            // round-0 record that the work lists join on.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            coll.Add("@sclc", sclc);
            string sql = @" select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }
        #endregion


        #region 勘察设计企业、人员列表
        /// <summary>
        /// 查询企业信息列表
        /// </summary>
        public DataTable RetrieveKcsjqyList(List<IDataItem> list, int pageSize, int pageIndex, string orderby,
            out int allRecordCount)
        {
            // The inner join yields one row per qualification record, so a company with several
            // qualifications appears once for each, with its base columns repeated.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string sql = @"   
SELECT kcsjgl_qyjbqkb.*,kcsjgl_qyzzqkb.zzdj_com,kcsjgl_qyzzqkb.zzzsh,kcsjgl_qyzzqkb.zzlx_com
FROM kcsjgl_qyzzqkb
INNER JOIN kcsjgl_qyjbqkb ON kcsjgl_qyjbqkb.qyID = kcsjgl_qyzzqkb.qyID
WHERE 1=1 ";
            DataUtility.GetSearchClause(list, coll, ref sql);
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 读取建设单位企业信息
        /// </summary>
        public DataTable RetrieveJsdwqy(List<IDataItem> list, int pageSize, int pageIndex, string orderby,
            out int allRecordCount)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            // Only these contact columns come back, and the caller's search conditions are
            // appended straight to this WHERE.
            string sql = @"select qyId, qymc, zzjgdm, qydz, yb, frdb, frdbdh, lxr, lxdh, cz from jsdw_qyjbqkb where 1=1 ";
            allRecordCount = 0;
            DataUtility.GetSearchClause(list, coll, ref sql);
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 补审材料列表
        /// <summary>
        /// 查询补审材料列表
        /// </summary>
        public DataTable RetrieveBscl(AppUser userInfo, int pageSize, int pageIndex, string orderby,
            out int allRecordCount, string gclb, string lslx)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@gclb_com", gclb);
            coll.Add("@lslx", lslx);
            // Rows are limited to the class and to zllx '政策性审查资料'. CHARINDEX(Sclx,@lslx)>0 keeps a
            // row when its Sclx text occurs anywhere inside lslx, so one lslx string can cover
            // several types.
            string sql = @"
SELECT d_scgl_bscl.*,d_scgl_bscl.Name AS bsclmc FROM dbo.d_scgl_bscl
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' 
and CHARINDEX(Sclx,@lslx)>0
";
            allRecordCount = 0;
            // Only the two fixed parameters apply; this list takes no caller search conditions.
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 读取补审材料
        /// </summary>
        public DataTable ReadBsclByXmid(string xmid)
        {
            // Returns every scgl_bscl row for the xmid; ReadBsclByXmid_Bscl narrows this to one
            // bscl_com.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            string sql = @"select * from scgl_bscl where xmid = @xmid";

            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }
        /// <summary>
        /// An empty table means nothing is stored yet for this xmid and bscl_com pair.
        /// </summary>
        public DataTable ReadBsclByXmid_Bscl(string xmid, string bscl_com)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            coll.Add("@bscl_com", bscl_com);
            string sql = @"select * from scgl_bscl where xmid = @xmid and bscl_com=@bscl_com";

            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 送出补审材料
        /// </summary>
        public void SubmitJscl(DataTable dt)
        {
            // Writes to scgl_bscl, the table that both ReadBsclByXmid methods read.
            string sql = "select * from scgl_bscl where 1=2";
            DB.Update(sql, null, dt);
        }
        #endregion

        #region 单体工程列表
        /// <summary>
        /// 查询单体工程列表
        /// </summary>
        public DataTable RetrieveXmdtgc(int pageSize, int pageIndex, string orderby,
            out int allRecordCount, string xmid)
        {
            // The subclass text is matched on both the building's gczlb_com and the project's
            // gclb_com as ParentCode, so the same subclass code can carry different text under
            // different classes, and a code with no entry under the project's class gives a null
            // gczlb.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            // This select also returns lsjzxjmb, which ReadXmdtgcByXmid and ReadXmdtgcForView
            // leave out.
            string sql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,a.lsjzxjmb
FROM scgl_xmdtgc AS a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  AND c.gclb_com = b.ParentCode   and b.CodeType  ='工程子类别'
WHERE a.xmid = @xmid ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 读取单体工程信息表的结构
        /// </summary>
        public DataTable GetSchemaXmDtgc()
        {
            // Empty scgl_xmdtgc table with its columns, from the same select that SubmitXmDtgc
            // gives DB.Update.
            string sql = @"select * from scgl_xmdtgc where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 保存单体工程信息
        /// </summary>
        public void SubmitXmDtgc(DataTable dt)
        {
            string sql = "select * from scgl_xmdtgc where 1=2";
            DB.Update(sql, null, dt);
        }
        /// <summary>
        /// 读取单体工程
        /// </summary>
        public DataTable ReadXmdtgcByXmid(string xmid)
        {
            // Same columns and subclass lookup as RetrieveXmdtgc, apart from lsjzxjmb, with no
            // paging, so all buildings of the xmid come back in one table.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            string sql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code   and c.gclb_com = b.ParentCode and b.CodeType  ='工程子类别'
WHERE a.xmid = @xmid ";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }
        /// <summary>
        /// 读取单体工程根据实体管理的单体工程ID
        /// </summary>
        /// <param name="dtgcid">单体工程id</param>
        /// <returns></returns>
        public DataTable ReadXmdtgc(string dtgcid)
        {
            // SELECT * keeps every stored column and the raw gczlb_com code, while
            // ReadXmdtgcForView returns the subclass as text.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@dtgcID", dtgcid);
            string sql = "select * from scgl_xmdtgc where dtgcID = @dtgcID";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 读取单体工程根据实体管理的单体工程ID供查看使用
        /// </summary>
        /// <param name="dtgcid">单体工程id</param>
        /// <returns></returns>
        public DataTable ReadXmdtgcForView(string dtgcid)
        {
            // Looks up one building by dtgcID, with the subclass shown through the same
            // class-aware code join as the list methods.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@dtgcID", dtgcid);
            string sql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and c.gclb_com = b.ParentCode and b.CodeType  ='工程子类别'
WHERE dtgcID = @dtgcID ";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 获取单体工程ID
        /// </summary>
        /// <returns>单体工程ID</returns>
        public string GetXmDtgcID()
        {
            // Same MAX+1 scheme as Getxmid, but the value is not padded, and two concurrent
            // callers can get the same ID.
            string sql = "SELECT ISNULL(MAX(dtgcID), 0) + 1 FROM scgl_Xmdtgc";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, coll);
        }

        /// <summary>
        /// 删除项目单体工程
        /// </summary>
        /// <param name="dtgcid">单体工程ID</param>
        public void DeleteXmDtgc(string dtgcid)
        {
            // Deletes only the scgl_xmdtgc row with this dtgcID.
            string sql = "Delete from scgl_xmdtgc where dtgcID = @dtgcID";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@dtgcID", dtgcid);
            DB.ExecuteNonQuerySql(sql, coll);
        }
        #endregion


        #region 合同备案信息
        /// <summary>
        /// 读取合同备案
        /// </summary>
        public DataTable ReadHtbaByID(string recId)
        {
            // Looks up by RecID alone; the trailing 1=1 does not change the result.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@recId", recId);
            string sql = @"select * from SGTSC_SCXM_HTBA where RecID=@recId and 1=1 ";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 获取合同备案ID
        /// </summary>
        /// <returns>合同备案ID</returns>
        public string GetXmhtbaID()
        {
            // Returns MAX(RecID)+1, or 1 when the table is empty; the ID is not reserved.
            string sql = " SELECT ISNULL(MAX(RecID), 0) + 1 FROM SGTSC_SCXM_HTBA ";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, coll);
        }

        /// <summary>
        /// SELECT * FROM SGTSC_SCXM_HTBA
        /// </summary>
        public DataTable GetSchemaXmHtba()
        {
            // Empty table with SGTSC_SCXM_HTBA's columns; GetXmhtbaID computes the next RecID for
            // this table.
            string sql = @"select * from SGTSC_SCXM_HTBA where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 保存项目合同备案
        /// </summary>
        public void SubmitXmHtba(DataTable dt)
        {
            string sql = "select * from SGTSC_SCXM_HTBA where 1=2";
            DB.Update(sql, null, dt);
        }
        #endregion


        #region 合同备案查询
        /// <summary>
        /// 查询合同备案列表
        /// </summary>
        public DataTable RetrieveHtba(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex,
            string orderby, out int allRecordCount, string xmlb)
        {
            // Reads HT_BA_Tab, while the project-level filing methods below read SGTSC_SCXM_HTBA.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // "SJ" selects contract types 200 and 500; any other xmlb selects type 100. Rows with
            // no type appear under both.
            if (xmlb == "SJ")
            {
                sql = " select * from HT_BA_Tab where (ContractTypeNum in ('200','500') or ContractTypeNum is null) and 1=1 ";
            }
            else
            {
                sql = " select * from HT_BA_Tab where (ContractTypeNum ='100' or ContractTypeNum is null) and 1=1 ";
            }

            allRecordCount = 0;
            DataUtility.GetSearchClause(list, coll, ref sql);
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询项目合同备案列表
        /// </summary>
        public DataTable RetrieveXmHtba(AppUser userInfo,
            int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            // The xmid is matched against XMGuid, the same column that the discipline relation
            // methods use for the project.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            string sql = " select * from SGTSC_SCXM_HTBA where XMGuid =@xmid and 1=1 ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 删除项目合同备案
        /// </summary>
        public void DeleteXmHtba(string recid)
        {
            // Deletes only the filing row; its rows in SGTSC_XmZy_Relation are removed separately,
            // by DeleteZyByHtba or DeleteXmZy.
            string sql = "DELETE FROM SGTSC_SCXM_HTBA where RecID=@recid ";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@recid", recid);
            DB.ExecuteNonQuerySql(sql, coll);
        }
        #endregion


        #region 项目负责人列表
        /// <summary>
        /// 获取项目负责人列表
        /// </summary>
        public DataTable GetXmfzr(string htbaID)
        {
            // Returns name and ID card number for each HT_BARY_Tab row linked to the filing
            // through HTBARowGuid.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@htbaID", htbaID);
            string sql = @" select UserName,IdentityCard from dbo.HT_BARY_Tab where HTBARowGuid=@htbaID and 1=1 ";

            return DB.ExeSqlForDataTable(sql, coll, "t");
        }

        /// <summary>
        /// 获取项目负责人列表用于绑定dropdownlist
        /// </summary>
        public DataTable GetXmfzr2DDL(string htbaID)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@htbaID", htbaID);
            // Values take the form "IdentityCard|UserName", so the dropdown value carries both the
            // ID and the name. A null card number makes the whole value null.
            string sql = @"select UserName,IdentityCard+'|'+UserName as IdentityCard  
                                from dbo.HT_BARY_Tab where HTBARowGuid=@htbaID and 1=1  ";

            return DB.ExeSqlForDataTable(sql, coll, "t");
        }

        /// <summary>
        /// 读取项目专业表
        /// </summary>
        public DataTable ReadXmZyb(string XMGuid, string htbaID, string gclb_com, string gczlb_com)
        {
            // @gclb comes from GetGclbCode, so for ZX the listed disciplines also depend on
            // gczlb_com; rows come from the '审查专业_省' codes under that parent, in OrderID order.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@XMGuid", XMGuid);
            coll.Add("@htbaID", htbaID);
            coll.Add("@gclb", GetGclbCode(gclb_com, gczlb_com));
            // Every discipline for the class is listed even when it has no assignment, so the lead
            // and reviewer columns are null for unassigned disciplines.
            string sql = @"   SELECT @XMGuid as XMGuid,Code as ZYBH,CodeInfo as ZYMC,@htbaID as HTBAID,b.ZYFZRID,b.ZYFZRXM,b.TZSJRID,b.TZSJRXM,b.SHR1,b.SHR2
                            FROM SGTSC_CODE  as a
                            LEFT JOIN  SGTSC_XmZy_Relation as b on a.Code = b.ZYBH and b.HTBAID=@htbaID and b.XMGuid = @XMGuid
                            WHERE a.CodeType='审查专业_省' and  a.ParentCode = @gclb
                            ORDER BY a.OrderID ";

            return DB.ExeSqlForDataTable(sql, coll, "t");
        }

        /// <summary>
        /// 获取可从事专业
        /// </summary>
        public DataTable ReadXmfzrcszy()
        {
            // Returns the '从事专业' codes under the ZYBH and ZYMC names that ReadXmZyb also uses.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            sql = @" SELECT Code as ZYBH,CodeInfo as ZYMC FROM SGTSC_Code WHERE CodeType='从事专业' ";

            return DB.ExeSqlForDataTable(sql, coll, "t");
        }

        /// <summary>
        /// 获取工程类别对应的审查专业类型
        /// </summary>
        public string GetGclbCode(string gclb_com, string gczlb_com)
        {
            // Maps a building class to the parent code of its review disciplines. ZX depends on
            // the subclass 25–28. FK and SK share code 1. An unmapped class, or a ZX subclass
            // outside 25–28, returns an empty string, and ReadXmZyb then finds no disciplines.
            string gclb = string.Empty;
            switch (gclb_com)
            {
                case "FJ":
                    gclb = "4"; break;
                case "SZ":
                    gclb = "9"; break;
                case "ZX":
                    // For gclb_com 'ZX' with gczlb_com '27' the result is '7'; with '29' it stays
                    // empty.
                    if (gczlb_com == "25")
                        gclb = "5";
                    else if (gczlb_com == "26")
                        gclb = "6";
                    else if (gczlb_com == "27")
                        gclb = "7";
                    else if (gczlb_com == "28")
                        gclb = "8";
                    break;
                case "JC":
                    gclb = "3"; break;
                case "FK":
                    gclb = "1"; break;
                case "SK":
                    gclb = "1"; break;
                case "JK":
                    gclb = "11"; break;
            }

            return gclb;
        }

        /// <summary>
        /// 读取项目专业
        /// </summary>
        public DataTable ReadHtbaZy(string xmid, string htbaID, string zybh)
        {
            // Returns the relation row for one discipline of one filing, or an empty table when
            // none is stored yet.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            coll.Add("@htbaID", htbaID);
            coll.Add("@zybh", zybh);
            string sql = @" select * from SGTSC_XmZy_Relation where XMGuid=@xmid and HTBAID=@htbaid and ZYBH = @zybh and 1=1 ";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// SELECT * FROM SGTSC_XmZy_Relation
        /// </summary>
        public DataTable GetSchemaSGTSC_XmZy_Relation()
        {
            // Empty relation table; GetSGTSC_XmZy_RelationID supplies the next ItemID, and
            // ExsitsSGTSC_XmZy_Relation tests whether a row with the same three keys already
            // exists.
            string sql = @"select * from SGTSC_XmZy_Relation where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取主键ID
        /// </summary>
        /// <returns>主键ID</returns>
        public int GetSGTSC_XmZy_RelationID()
        {
            // With no rows, MAX is null, Convert.ToInt32(null) gives 0, and the first ID is 1. A
            // DBNull result would throw here instead.
            string sql = @"select max(ItemID) from SGTSC_XmZy_Relation";
            int id = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;

            return id;
        }

        /// <summary>
        /// 保存SGTSC_XmZy_Relation
        /// </summary>
        public void submitChangeSGTSC_XmZy_Relation(DataTable dtXmHtba)
        {
            string sql = "select * from SGTSC_XmZy_Relation where 1=2 ";
            DB.Update(sql, null, dtXmHtba);
        }

        /// <summary>
        /// 判断是否已存在项目专业
        /// </summary>
        public bool ExsitsSGTSC_XmZy_Relation(string xmid, string htbaid, string zybh)
        {
            // count(1) always returns exactly one row, so Convert.ToInt32 gets a number: 0 gives
            // false, and one or more matches give true.
            string sql = @"select count(1) from SGTSC_XmZy_Relation where XMGuid=@xmid and HTBAID=@htbaid and ZYBH = @zybh";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            coll.Add("@htbaid", htbaid);
            coll.Add("@zybh", zybh);

            return Convert.ToInt32(DB.ExeSqlForObject(sql, coll)) > 0;
        }

        /// <summary>
        /// 查询专业审查人员
        /// </summary>
        public DataTable GetScr(string zybh, string jsrq)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            // ZYBH is matched against the comma-separated ParentCode of the '人员专业' code; wrapping
            // both in commas means '3' matches ParentCode '1,3' but not '13'.
            coll.Add("@ZYBH", zybh);
            // @jsrq feeds both the outer joins and the per-person subquery for SCRYZY, which joins
            // each current discipline and level with '；' through FOR XML PATH; STUFF drops the
            // leading separator and the result is bracketed, such as '[A 1；B 2]'.
            coll.Add("@jsrq", jsrq);

            // Dates are compared as yyyy-mm-dd text, so jsrq must be in that format. A reviewer is
            // listed only if the person, the employment and the qualification periods all cover
            // jsrq.
            string sql = @" 
SELECT  
S.RYID as SCRYID,S.XM as SCRYXM, '[' + STUFF((SELECT '；'+isnull(C.SCZY,'')+' '+C.ZYDJ
from SGTSC_SCRYZY_Time as C 
inner join  SGTSC_SCRY_Time b on C.RYID=b.RYID and C.ID=b.ID
where b.RYID = S.RYID and convert(varchar(10),C.BeginDate,120)<=@jsrq and convert(varchar(10),C.EndDate,120)>=@jsrq
and convert(varchar(10),b.BeginDate,120)<=@jsrq and convert(varchar(10),b.EndDate,120)>=@jsrq
 for xml path('')), 1, 1, '') 
+ ']' AS SCRYZY,K.JGID,Z.SPXZ,K.GCKC,K.JZGC,K.SZGC,K.DLGC,K.ZXGC,K.HGSHGC,
(case when K.GCKC=1 then '工程勘察;' else '' end)+ 
(case when K.JZGC=1 then '房屋建筑工程;' else '' end)+ 
(case when K.SZGC=1 then '市政基础设施工程;' else '' end)+
(case when K.ZXGC=1 then '专项工程;' else '' end) + 
(case when K.DLGC=1 then '电力工程;' else '' end) + 
(case when K.HGSHGC=1 then '化工石化医药工程;' else '' end) AS SCHY 
FROM SGTSC_SCRYXX AS S 
INNER JOIN SGTSC_SCRY_Time AS Z ON S.RYID=Z.RYID and convert(varchar(10),Z.BeginDate,120)<=@jsrq and  convert(varchar(10),Z.EndDate,120)>=@jsrq
INNER JOIN SGTSC_JGJBXX AS J ON J.JGID = Z.JGID
INNER JOIN SGTSC_SCRYZY_Time K on Z.RYID=K.RYID and Z.ID=K.ID and convert(varchar(10),K.BeginDate,120)<=@jsrq and convert(varchar(10),K.EndDate,120)>=@jsrq
inner join  SGTSC_CODE AS D1 ON D1.Code = K.SCZYID AND D1.CODETYPE = '人员专业' AND CHARINDEX(','+@ZYBH+',',','+D1.ParentCode+',')>0
WHERE S.StateRY=410 AND J.JGID=1   ";
            // SCHY joins a label ending in ';' for each of the six K flags set to 1. Only StateRY
            // 410 and JGID 1 pass. A person appears once for each matching qualification row, so
            // the same reviewer can be listed more than once.
            return DB_JSST.ExeSqlForDataTable(sql, coll, "t");
        }

        /// <summary>
        /// 删除项目专业
        /// </summary>
        public void DeleteXmZy(string xmId, string htbaId, string zybh)
        {
            // Removes one discipline of one filing; DeleteZyByHtba removes all of a filing's
            // disciplines at once.
            string sql = @" DELETE FROM SGTSC_XmZy_Relation WHERE XMGuid = @xmid and HTBAID = @htbaid and ZYBH = @zybh ";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmId);
            coll.Add("@htbaid", htbaId);
            coll.Add("@zybh", zybh);
            DB.ExecuteNonQuerySql(sql, coll);
        }

        /// <summary>
        /// 删除合同备案项目专业
        /// </summary>
        public void DeleteZyByHtba(string xmid, string htbaID)
        {
            // Clears every discipline row of this filing for the xmid, leaving the rows of the
            // project's other filings in place.
            string sql = @" DELETE FROM SGTSC_XmZy_Relation WHERE XMGuid=@XMGuid and HTBAID = @htbaID  ";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@XMGuid", xmid);
            coll.Add("@htbaID", htbaID);
            DB.ExecuteNonQuerySql(sql, coll);
        }
        #endregion


        #region 勘察项目列表
        /// <summary>
        /// 查询项目勘察项目列表
        /// </summary>
        public DataTable RetrieveXmKcxmList(int pageSize, int pageIndex, string orderby,
            out int allRecordCount, string xmid)
        {
            // Pages the SGTSC_SCXM_KCSCXM rows whose XMGuid equals the xmid.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            string sql = @"
select *  from SGTSC_SCXM_KCSCXM as a
where a.XMGuid =@xmid  ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询勘察项目
        /// </summary>
        public DataTable RetrieveKcxm(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex,
            string orderby, out int allRecordCount, string xmfl)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            // xmfl "0" lists this system's survey projects (FK/SK) with kcxmType 1. Any other
            // value reads external projects from DB_JSST with kcxmType 2. Callers can tell the two
            // sources apart by kcxmType.
            if (xmfl == "0")
            {
                sql = @"
select a.xmid,a.xmmc,a.kcdw_ID,a.kcdw_mc,a.kcdw_zzdj_com,a.kcdw_zzlx_com,a.kcdw_zzzsh,'示例审图机构' as scjg,1 as kcxmType 
from scgl_xmxx as a 
where (gclb_com = 'FK' or gclb_com = 'SK')  and 1=1 ";
                // In this branch scjg is the fixed literal '示例审图机构', while the external branch
                // takes CensorCorpName.
                allRecordCount = 0;
                DataUtility.GetSearchClause(list, coll, ref sql);
                return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
            }
            else
            {
                // External rows fill the columns that only local projects have with '', so both
                // branches return the same column names; only rows with GCLB = 1 and JGID <> 1 are
                // read.
                sql = @"
select XMGuid as xmid,XMMC as xmmc,'' as kcdw_ID ,EconCorpName as kcdw_mc,'' as kcdw_zzdj_com,'' as kcdw_zzlx_com,'' as kcdw_zzzsh,CensorCorpName as scjg,2 as kcxmType   
from SGTSC_XMJBXX 
where GCLB = 1 and JGID <> 1
";
                allRecordCount = 0;
                // GetSearchClause adds its parameters to the collection made from DB, and that
                // collection is then run on DB_JSST.
                DataUtility.GetSearchClause(list, coll, ref sql);
                return DB_JSST.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
            }
        }

        /// <summary>
        /// 判断是否已存在项目勘察项目
        /// </summary>
        public bool ExsitsSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            // Any count above 0 gives true, so one stored link and several stored links for the
            // pair give the same answer.
            string sql = @"select count(1) from SGTSC_SCXM_KCSCXM where XMGuid=@xmid and KCXMGuid=@KCXMGuid ";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            coll.Add("@KCXMGuid", KCXMGuid);

            return Convert.ToInt32(DB.ExeSqlForObject(sql, coll)) > 0;
        }

        /// <summary>
        /// 读项目勘察项目
        /// </summary>
        public DataTable ReadSGTSC_SCXM_KCSCXMByID(string recId)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@recId", recId);
            string sql = @"select * from SGTSC_SCXM_KCSCXM where RecID=@recId and 1=1 ";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 读项目勘察项目
        /// </summary>
        public DataTable ReadSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            // Same key pair as ExsitsSGTSC_SCXM_KCSCXM, but returns the matching rows themselves.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            coll.Add("@KCXMGuid", KCXMGuid);
            string sql = @"select * from SGTSC_SCXM_KCSCXM where XMGuid=@xmid and KCXMGuid =@KCXMGuid and 1=1 ";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// SELECT *  FROM SGTSC_SCXM_KCSCXM
        /// </summary>
        public DataTable GetSGTSC_SCXM_KCSCXM()
        {
            // Schema-only read with the same select that SubmitSGTSC_SCXM_KCSCXM uses;
            // GetSGTSC_SCXM_KCSCXMID gives the next RecID.
            string sql = @"select * from SGTSC_SCXM_KCSCXM where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取主键ID
        /// </summary>
        /// <returns>主键ID</returns>
        public string GetSGTSC_SCXM_KCSCXMID()
        {
            // MAX+1 with ISNULL, so an empty table gives "1"; the ID is not reserved.
            string sql = " SELECT ISNULL(MAX(RecID), 0) + 1 FROM SGTSC_SCXM_KCSCXM ";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, coll);
        }

        /// <summary>
        /// 保存项目勘察项目
        /// </summary>
        public void SubmitSGTSC_SCXM_KCSCXM(DataTable dt)
        {
            string sql = "select * from SGTSC_SCXM_KCSCXM where 1=2";
            DB.Update(sql, null, dt);
        }

        /// <summary>
        /// 删除项目勘察项目
        /// </summary>
        public void DeleteXmKcxm(string recId)
        {
            string sql = "Delete from SGTSC_SCXM_KCSCXM where RecID = @recId";
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            // The parameter is added as @RecID while the SQL uses @recId. This only works if the
            // lookup ignores case.
            coll.Add("@RecID", recId);
            DB.ExecuteNonQuerySql(sql, coll);
        }

        /// <summary>
        /// 读项目勘察项目
        /// </summary>
        public DataTable ReadXmKcxm(string xmid)
        {
            // Unpaged counterpart of RetrieveXmKcxmList, returning every stored row for the xmid.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            string sql = "select * from SGTSC_SCXM_KCSCXM where XMGuid = @xmid";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }

        /// <summary>
        /// 查询单体设计专业数量
        /// </summary>
        public DataTable ReadDtTzxxByXmid(string xmid)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            // Counts drawings for each building and discipline, skipping discipline code 1201.
            // Drawings whose building is missing fall out through the filter on c.
            string sql = @"select b.dtgcmc,Sczy,COUNT(*) as tzCount
                        from scgl_Tzxx as a
                        left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
                        left join scgl_xmxx as c on b.xmid = c.xmid
                        where c.xmid = @xmid and Sczy_code <>'1201'
                        Group by a.dtgcID,b.dtgcmc,a.Sczy_code,Sczy
                        ";
            // Rows are grouped by dtgcID as well as name, so two buildings with the same name stay
            // separate; each row gives one building, one discipline and its drawing count.
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }
        #endregion


        #region 变更/移交考察列表
        /// <summary>
        /// 查询变更/移交考察初审项目列表
        /// </summary>
        public DataTable RetrieveBadjKcList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string jsdwId, string gclb_com)
        {
            // Only a.* is selected and both joins are left joins, so a project of this jsdw_ID is
            // returned whether or not it has a round-0 record with DataState at most 40.
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@jsdw_ID", jsdwId);
            allRecordCount = 0;
            string sql = @"   
 SELECT * FROM 
(
    SELECT a.*
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0 and c.DataState<=40
    WHERE a.state = 0 and a.Isexempt = 1 and a.jsdw_ID=@jsdw_ID
) AS t WHERE 1=1 ";
            // The FJ class lists FK projects and SZ lists SK. Any other class adds no class
            // filter.
            switch (gclb_com)
            {
                case "FJ":
                    sql += " and gclb_com='FK'";
                    break;
                case "SZ":
                    sql += " and gclb_com='SK' ";
                    break;
            }
            DataUtility.GetSearchClause(list, coll, ref sql);
            return DB.ExeSqlForDataTable(sql, coll, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion


        #region 程序查询__日志查询
        /// <summary>
        /// Returns one row per round of the xmid whose sc_sjzt is '100', with the round label, the
        /// result text for scjl 80, 90, 70 or 100 (otherwise ''), and a PDF file name.
        /// </summary>
        public DataTable ReadScjlbForList(string xmid, int sclc_com)
        {
            SqlParameterCollection coll = DB.CreateSqlParameterCollection();
            coll.Add("@xmid", xmid);
            coll.Add("@sclc_com", sclc_com);
            // Round 0 gives 'Ysyjs[' + bjbh_guid + '].pdf' and round 2 gives 'Fsyjs[2][' +
            // bjbh_guid + '].pdf'; under SQL Server's default null concatenation, a null bjbh_guid
            // makes yjsname null.
            string sql = @" 
SELECT a.xmid,a.sclc,CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS zjsclc,
CASE a.scjl WHEN 80 THEN '整改' WHEN 90 THEN '退审' WHEN 70 THEN '基本通过' WHEN 100 THEN '通过' ELSE '' END AS scjl,
CASE a.sclc WHEN 0 then 'Ysyjs['+bjbh_guid+'].pdf' ELSE 'Fsyjs['+cast(a.sclc AS varchar)+']['+bjbh_guid+'].pdf' END as yjsname
FROM  scgl_sclc as a
LEFT JOIN scgl_xmxx as c on a.xmid=c.xmid
WHERE a.xmid = @xmid and a.sc_sjzt='100'";
            return DB.ExeSqlForDataTable(sql, coll, "dt");
        }
        #endregion
    }
}
