/*
 * Data access for drawing-review projects: each method builds a SQL string with named parameters
 * on a collection from DB and runs it, most of them against DB. GetScr and one branch of
 * RetrieveKcxm run against DB_JSST instead. List methods add the caller's search items through
 * DataUtility.GetSearchClause and then use the paging overload of ExeSqlForDataTable, which
 * returns the total through allRecordCount. Save methods pass a caller-filled DataTable to
 * DB.Update along with a WHERE 1=2 select that names the target table, and new keys come from
 * MAX+1 queries. The class keeps no state of its own besides the connection properties, which the
 * caller must set before calling any method that uses them.
 */
using System;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
    /// <summary>
    /// 某项目建筑数据维护
    /// </summary>
    public class Xmjs_DAL
    {
        #region Prop

        /// <summary>
        /// 数据操作对象
        /// </summary>
        public DBOperator DB { get; set; }
        /// <summary>
        /// Second connection. Only GetScr, and RetrieveKcxm when xmfl is not "0", read through it,
        /// so it must be assigned before either is called.
        /// </summary>
        public DBOperator DB_JSST { get; set; }
        public DBOperator DB_DX { get; set; }

        #endregion        

        #region 数据查询

        #region 施工图审查
        
        /// <summary>
        /// 获取当前等级的单位资质等级列表
        /// </summary>
        public DataTable ReadDwsjdj(string xmlbCode)
        {
            // Reads the grade codes of type 单位资质等级 whose ParentCode equals xmlbCode, renamed to
            // DWSJDJ (code) and DWSJDJ_TXT (display text) for binding. An unknown xmlbCode gives
            // an empty table rather than an error.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@ParentCode", xmlbCode);
            string strSql = @"
select code as DWSJDJ,CodeInfo as DWSJDJ_TXT from  SGTSC_Code where  CodeType =  '单位资质等级' and ParentCode = @ParentCode
";
            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }


        /// <summary>
        /// 读取图纸文件名
        /// </summary>
        public string GetTzFileName(string dtgcid, string sczy, string name, string sclcc)
        {

            // Finds the stored file name of a drawing from four keys: building id, review
            // specialty, uploaded file name and review round. The result is one string from
            // ExeSqlForString, not a table.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@dtgcid", dtgcid);
            sps.Add("@sczy", sczy);
            sps.Add("@name", name);
            sps.Add("@sclcc", sclcc);
            string s = "select TzNewFileName from scgl_Tzxx where dtgcID=@dtgcid and Sczy=@sczy and TzFileName =@name and sclc=@sclcc";
            return DB.ExeSqlForString(s, sps);


        }

        /// <summary>
        /// 读取图纸文件名
        /// </summary>
        public string GetTzFileName2(string dtgcid, string sczy, string name, string sclcc)
        {

            // Same lookup as GetTzFileName, but the SQL has no review-round condition. A drawing
            // with the same building, specialty and uploaded name matches in any round.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@dtgcid", dtgcid);
            sps.Add("@sczy", sczy);
            sps.Add("@name", name);
            sps.Add("@sclcc", sclcc);
            string s = "select TzNewFileName from scgl_Tzxx where dtgcID=@dtgcid and Sczy=@sczy and TzFileName =@name";
            return DB.ExeSqlForString(s, sps);


        }

        /// <summary>
        /// 查询项目初审接收列表
        /// </summary>
        public DataTable RetrieveXmCsjsList(AppUser appUser, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {
            // Lists projects for the first-round acceptance screens, paged. Only the first review
            // round (sclc=0) is joined. The csjsr column chooses the handler name in this order:
            // rows whose sc_csjsrq is before a fixed cut-off take the initial handler (csjs_jbr);
            // later rows take the acceptor js_jbr if set, else the initial handler, else the jbr
            // of the construction-unit return record in scgl_postBack. ybjsj and jssj are only
            // filled when DataState is 40.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            // All seven states are bound whatever the type is, so each case in the switch below
            // can refer to any of them. Parameters that the chosen case does not use are simply
            // left out of the SQL.
            sps.Add("@DataState1", XmDataState.项目待接收_1);
            sps.Add("@DataState2", XmDataState.项目待打回_2);
            sps.Add("@DataState3", XmDataState.项目一审已接收_3);
            sps.Add("@DataState4", XmDataState.项目待接收变更_4);
            sps.Add("@DataState5", XmDataState.项目已打回_5);
            sps.Add("@DataState6", XmDataState.项目变更已打回_6);
            sps.Add("@DataState7", XmDataState.项目一审变更待接收_7);
            // The login id goes into every user filter appended below. A login id of 1 makes every
            // "or @UserId=1" clause true, so that user sees all rows.
            sps.Add("@UserId", appUser.LoginID);

            // The inner select is wrapped as t so that the outer WHERE, the appended state and
            // organisation filters, and the paging ORDER BY can use computed columns such as
            // DataState and csjsr by name. Base rows must have state 0, Isexempt not 1 and
            // Csfp_sjzt 100. They must also have ISTQFW=1, or else ISTQFW=0 together with
            // TzxxVerifyState 100 and a non-null Row_Guid. DISTINCT applies to the whole select
            // list.
            string strSql = @"   
 SELECT * FROM 
(
    SELECT distinct(f.xmid) as a, a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.Csfp_rq,a.xmssjg,
           a.xmdz,a.ssds_com,a.ssqx_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
           ISNULL(a.Sfbgxm,'0') as Sfbgxm,c.RecId,ISNULL(c.DataState,0) AS DataState,c.sc_jsrq,c.sc_csjsrq,c.sc_bsrq,a.rwfp_sjzt,c.yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,
           CASE WHEN sc_csjsrq < '2021-06-17 23:59:43.000' then d.UserName else( CASE WHEN (c.js_jbr is not null) THEN e.UserName WHEN (c.csjs_jbr is not null) THEN d.UserName ELSE  f.jbr End) END AS csjsr,
           case DataState when 40 then dbo.FunGetYbjTime(null,c.sc_bsrq,4,1,0) else '' end as ybjsj,case DataState when 40 then dbo.FunGetYbjTime(null,c.sc_bsrq,3,1,0) else '' end as jssj,
           isnull(a.DrawingType,'PDF') as DrawingType,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,c.js_jbr
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN g_User    as d on c.csjs_jbr = d.UserID
    LEFT JOIN g_User    as e on c.js_jbr=e.UserID
LEFT JOIN scgl_postBack    as f on a.xmid=f.xmid and f.sclc=0 and f.dhlx='JSDW'
    WHERE a.state = 0 and a.Isexempt <> 1 and (a.ISTQFW=1 or (a.ISTQFW=0 and c.TzxxVerifyState=100 and a.Row_Guid is not null)) and Csfp_sjzt=100
) AS t WHERE 1=1 ";

            // type chooses the screen tab, and for each known type it also replaces the caller's
            // orderby. For example, "csjs" sorts by sc_csjsrq descending and keeps states 3 and 4,
            // while "djs" sorts by sc_bsrq and keeps states 1 and 7.
            switch (type)
            {
                case "djs":
                    orderby = " sc_bsrq desc ";
                    strSql += " and (DataState = @DataState1 or DataState = @DataState7)";
                    break;
                case "ddh":
                    orderby = " sc_bsrq desc ";
                    strSql += " and (DataState = @DataState2 or DataState = @DataState5)";
                    break;
                case "csjs":
                    orderby = " sc_csjsrq desc ";
                    strSql += " and (DataState = @DataState3 or DataState = @DataState4)";
                    break;
                case "dhsj":
                    orderby = " sc_bsrq desc ";
                    strSql += " and DataState = @DataState6";
                    break;
                // An unknown or null type adds no state filter and keeps the caller's orderby
                // unchanged.
                default: break;
            }


            //判断登录者是否时吴中这边的，是的话就需要2个判断条件
            if (appUser.jgID == Scjg.SGTS_WZ)
            {
                // For users of organisation Scjg.SGTS_WZ, only rows with xmssjg=1 are shown, and
                // only those accepted by this user unless the user is login id 1.
                strSql += " and xmssjg =1  and (js_jbr=@UserId  or @UserId=1 )";
            }
            else
            {
                // Users of every other organisation see all rows except those with district code
                // '320111', unless they are login id 1.
                strSql += " and ( ssqx_com <> '320111'  or @UserId=1 )";
            }

            

            //补充查询语句            
            DataUtility.GetSearchClause(list, sps, ref strSql);

            // Search clauses have already been appended after the state and organisation filters.
            // The DB layer pages the SQL as table "t" using orderby, pageSize and pageIndex, and
            // returns the unpaged total through allRecordCount.
            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询
        /// </summary>
        public DataTable RetrieveXmjsList(string loginID, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {
            // Lists first-round projects that the given login has accepted (js_jbr), or all of
            // them for login id 1; that user filter sits inside the subquery. Unlike
            // RetrieveXmCsjsList, this query has no ISTQFW or drawing-verification condition and
            // no organisation filter.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            // The parameter names do not match the enum numbers. @DataState1 carries 项目待接收变更_4,
            // @DataState2 carries _5, @DataState3 carries _3 and @DataState4 carries _2. So "djs"
            // here filters on a different state than in RetrieveXmCsjsList.
            sps.Add("@DataState1", XmDataState.项目待接收变更_4);
            sps.Add("@DataState2", XmDataState.项目已打回_5);
            sps.Add("@DataState3", XmDataState.项目一审已接收_3);
            sps.Add("@DataState4", XmDataState.项目待打回_2);
            sps.Add("@UserId", loginID);
            allRecordCount = 0;

            string strSql = @"   
 SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
    a.xmdz,a.ssds_com,a.ssqx_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,CASE WHEN ISNULL(a.Sfbgxm,'0')='1' THEN b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,ISNULL(c.DataState,0) AS DataState,
    c.sc_jsrq,c.sc_csjsrq,c.sc_bsrq,a.rwfp_sjzt,c.yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,d.UserName as csjsr
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN g_User    as d on c.csjs_jbr = d.UserID 
    WHERE a.state = 0 and a.Isexempt <> 1 and Csfp_sjzt=100 and (c.js_jbr=@UserId  or @UserId=1 )
) AS t WHERE 1=1 ";

            // Each known type adds one state condition. Unlike RetrieveXmCsjsList, the caller's
            // orderby is always kept, and an unknown type adds no condition.
            switch (type)
            {
                case "djs":
                    strSql += " and DataState = @DataState1";
                    break;
                case "ydh":
                    strSql += " and DataState = @DataState2";
                    break;
                case "yjs":
                    strSql += " and DataState = @DataState3";
                    break;
                case "ddh":
                    strSql += " and DataState = @DataState4";
                    break;
                default: break;
            }

            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            // The paging call returns one page of t, and the total row count comes back through
            // allRecordCount.
            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 项目初审接收查询总条数
        /// </summary>
        public int GetXmCsjsCount(AppUser appUser, System.Collections.Generic.List<IDataItem> list, string type)
        {
            // Counts the rows RetrieveXmCsjsList would list for the same user, search items and
            // type. The base WHERE, the type-to-state mapping and the organisation branch repeat
            // that method's logic, so a change to either method must be made in both or the counts
            // and pages will disagree.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@DataState1", XmDataState.项目待接收_1);
            sps.Add("@DataState2", XmDataState.项目待打回_2);
            sps.Add("@DataState3", XmDataState.项目一审已接收_3);
            sps.Add("@DataState4", XmDataState.项目待接收变更_4);
            sps.Add("@DataState5", XmDataState.项目已打回_5);
            sps.Add("@DataState6", XmDataState.项目变更已打回_6);
            sps.Add("@DataState7", XmDataState.项目一审变更待接收_7);
            sps.Add("@UserId", appUser.LoginID);
            // The inner select keeps xmssjg, js_jbr and ssqx_com because the appended organisation
            // filters refer to them by name. It leaves out the user and postBack joins because no
            // filter here needs them. Any column a search item can filter on must also appear in
            // this inner list.
            string strSql = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz, a.ssds_com,a.ssqx_com,c.sc_jsrq,c.sc_bsrq,c.sc_csjsrq,ISNULL(c.DataState,0) AS DataState
         ,ISNULL(a.Sfbgxm,'0') as Sfbgxm ,isnull(a.DrawingType,'PDF') as DrawingType,a.xmssjg,c.js_jbr
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid  AND c.sclc= 0 
    WHERE 1=1 AND a.state = 0 and a.Isexempt <> 1 and (a.ISTQFW=1 or (a.ISTQFW=0 and c.TzxxVerifyState=100 and a.Row_Guid is not null)) and Csfp_sjzt=100 
) AS t WHERE 1=1 ";

            // Same type-to-state mapping as RetrieveXmCsjsList. The sort order does not matter for
            // a count.
            switch (type)
            {
                case "djs":
                    strSql += " and (DataState = @DataState1 or DataState = @DataState7) ";
                    break;
                case "ddh":
                    strSql += " and (DataState = @DataState2 or DataState = @DataState5)";
                    break;
                case "csjs":
                    strSql += " and (DataState = @DataState3 or DataState = @DataState4) ";
                    break;
                case "dhsj":
                    strSql += " and DataState = @DataState6";
                    break;
                default: break;
            }

            //判断登录者是否时吴中这边的，是的话就需要2个判断条件
            if (appUser.jgID == Scjg.SGTS_WZ)
            {
                // Same organisation rule as the list query: for Scjg.SGTS_WZ, xmssjg must be 1 and
                // the acceptor must be this user, unless the login id is 1.
                strSql += " and xmssjg =1  and (js_jbr=@UserId  or @UserId=1 ) ";
            }
            else
            {
                // For every other organisation, district '320111' is excluded unless the login id
                // is 1.
                strSql += " and (ssqx_com <> '320111'  or @UserId=1 ) ";
            }

            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            // COUNT(*) always returns one row, so the string is a decimal number that int.Parse
            // converts.
            return int.Parse(DB.ExeSqlForString(strSql, sps));
        }

        /// <summary>
        /// 查询项目接收总条数
        /// </summary>
        public int GetXmjsCount(string loginID, System.Collections.Generic.List<IDataItem> list, string type)
        {
            // Counts the rows RetrieveXmjsList would return. It uses the same acceptor filter
            // inside the subquery and the same mismatched mapping from parameter name to enum
            // state.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@DataState1", XmDataState.项目待接收变更_4);
            sps.Add("@DataState2", XmDataState.项目已打回_5);
            sps.Add("@DataState3", XmDataState.项目一审已接收_3);
            sps.Add("@DataState4", XmDataState.项目待打回_2);
            sps.Add("@UserId", loginID);
            string strSql = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz, a.xmfl,a.ssds_com,a.ssqx_com,c.sc_jsrq,c.sc_csjsrq,c.sc_bsrq,ISNULL(c.DataState,0) AS DataState
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code   AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc    AS c on a.xmid = c.xmid  AND c.sclc=0
    WHERE 1=1 AND a.state = 0 and a.Isexempt <> 1 and Csfp_sjzt=100 and (c.js_jbr=@UserId or @UserId=1 )
) AS t WHERE 1=1 ";

            // The cases must stay identical to those in RetrieveXmjsList so that page counts match
            // the listed rows.
            switch (type)
            {
                case "djs":
                    strSql += " and DataState = @DataState1";
                    break;
                case "ydh":
                    strSql += " and DataState = @DataState2";
                    break;
                case "yjs":
                    strSql += " and DataState = @DataState3";
                    break;
                case "ddh":
                    strSql += " and DataState = @DataState4";
                    break;
                default: break;
            }

            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            // COUNT(*) yields one numeric string, which is parsed to the total.
            return int.Parse(DB.ExeSqlForString(strSql, sps));
        }
        
        #endregion

        #region 项目基本数据维护

        /// <summary>
        /// 删除项目基本信息
        /// </summary>
        public void DeleteXmxx(string xmid)
        {
            // Removes only the scgl_xmxx row for this xmid. Review rounds, buildings, materials
            // and return records that refer to the project are not touched by this statement.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);

            string strSql = @" delete from scgl_xmxx where xmid = @xmid ";

            DB.ExecuteNonQuerySql(strSql, sps);
        }

        /// <summary>
        /// 读取对象
        /// </summary>
        public System.Data.DataTable ReadDtxx(string xmid)
        {
            // Returns every building row of the project, unfiltered and without code lookups. A
            // project with no buildings gives an empty table.
            string s = string.Empty;
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            s = "select * from scgl_xmdtgc where xmid = @xmid ";

            return DB.ExeSqlForDataTable(s, sps, "dt");
        }

        /// <summary>
        /// 读取对象
        /// </summary>
        public System.Data.DataTable ReadXmxx(string xmid)
        {
            // Reads a project with its first-round review data and many code lookups. Because
            // scgl_xmdtgc is left-joined, the result has one row per building. A project without
            // buildings still gives one row, with null building columns. kcsjdw_mc takes the
            // design unit name, falling back to the survey unit name, and tyshxydm and zzjgdm
            // prefer the design unit's record over the survey unit's.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            // The a3 subquery counts the project's buildings whose dtgc_sfBIM is not 1 and turns
            // the count into a 0/1 flag. When no such building exists, the left join yields NULL
            // and ISNULL makes the flag 0. BIMRelationProjectName is the name of the linked
            // project, or '' when there is none.
            string strSql = @"
SELECT a.*,ISNULL(a.sjdw_mc,a.kcdw_mc) as kcsjdw_mc,
    b.scjl,b.CsPostBackReason,b.sc_bsrq,b.RecId,b.DataState,b.sc_jsrq as js_rq,b.js_jbr,b.csjs_jbr,b.sc_csjsrq,
    c.UserName as jbr,
    k.UserName as csjsr,
    k.UserName as csjbr,
    case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    e.CodeInfo as ssds,
    f.CodeInfo as ssqx,
    o.CodeInfo as ssjd,
    g.CodeInfo as sjdj,
    h.CodeInfo as kcdj,
    i.CodeInfo as gczlb,
    m.CodeInfo as jsxz,
    l.xmmc as Bgxmmc,
    n.CodeInfo as Bggclb,
    ISNULL(p.tyshxydm,q.tyshxydm) as tyshxydm,
    ISNULL(p.zzjgdm,q.zzjgdm) as zzjgdm,
    j.dtgcID,j.dtgcmc,j.jnfl_com,j.jnfl,j.qhfq_com,j.qhfq,j.jzmj_ds,j.jzmj_dx,j.nhdj_com,j.nhdj,j.cs_ds,j.cs_dx,j.gd,j.rfdj_com,j.rfdj,j.kzsfld_com,j.kzsfld,j.kzsflb_com,j.kzsflb,j.dzfz_com,j.dzfz,j.tzzq_com,j.tzzq,j.cdlb_com,j.cdlb,j.kzdj_com,j.kzdj,j.jgtx_com,j.jgtx,j.sfcxgc_com, j.sfcxgc, j.sfjgz_com, j.sfjgz, j.jcxs_com, j.jcxs, j.yhdj_com, j.yhdj, j.kfsw_com, j.kfsw, j.dkdw_com, j.dkdw, j.kd_com, j.kd, j.jrqmj, j.gydxtgl, j.gffdxtgl, j.gffdxtmj, j.dyxtsjmj, j.zc,j.jzyt,
    j.kcdj_com, j.kcdj,j.gczlb_com as dtgczlb_com, j.gczlb as dtgczlb,--以前遗留问题，其实与a.*重名的
    ISNULL(a2.xmmc,'') AS BIMRelationProjectName,
    ISNULL(a3.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx
FROM scgl_xmxx as a 
left join scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
LEFT JOIN g_User      as c on b.js_jbr = c.UserID
LEFT JOIN g_User      as k on b.csjs_jbr = k.UserID
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as o on a.ssjd_com = o.Code and o.CodeType = '所属街道'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code  as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code  as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN SGTSC_Code   as m on a.jsxz_com = m.Code and m.CodeType = '建设性质'
LEFT JOIN scgl_xmdtgc  as j on a.xmid = j.xmid
LEFT JOIN scgl_xmxx    as l on a.Bgxmid = l.xmid
LEFT JOIN SGTSC_Code   as n on l.gclb_com = n.Code and n.CodeType = '工程类别'
LEFT JOIN kcsjgl_qyjbqkb  as p on a.sjdw_ID = p.qyID
LEFT JOIN kcsjgl_qyjbqkb  as q on a.kcdw_ID = q.qyID
LEFT JOIN scgl_xmxx    as a2 ON a2.xmid = a.BIMRelationProjectID
LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1 and xmid =@xmid
	        Group by xmid
	    ) as tt
    ) as a3 on a3.xmid = a.xmid
WHERE  a.xmid = @xmid  ";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 读取对象
        /// </summary>
        public System.Data.DataTable ReadXmxx(string xmid, string sclc)
        {
            // Reads a project together with the review round given by sclc. The WHERE on b.sclc
            // drops every row without that round, so an unknown round returns an empty table even
            // though b is a left join. There is one row per building.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);
            sps.Add("@sclc", sclc);

            // zcxclPostBackReason and zcxclPostBackDate take the schg return values instead when
            // zcxcl_shsjzt is 100 and schg_cssjzt is 80. In every other case they keep the zcxcl
            // values.
            string strSql = @"
SELECT 
(case when a.zcxcl_shsjzt =100 and schg_cssjzt = 80 then a.schgPostBackReason else a.zcxclPostBackReason end) as zcxclPostBackReason,
(case when a.zcxcl_shsjzt =100 and schg_cssjzt = 80 then a.schgPostBackDate else a.zcxclPostBackDate end) as zcxclPostBackDate,a.schgPostBackReason,a.schgPostBackDate,
h.dtgcmc,h.dtgcID,h.cs_ds,h.cs_dx,h.gd,h.jgtx_com,h.jgtx,h.kzsfld_com,h.kzsflb_com,h.cdlb_com,h.jcxs_com,h.zc,h.kcdj_com,h.sfcxgc_com,h.gczlb,c.UserName as jbr,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,e.CodeInfo as ssds,f.CodeInfo as ssqx,g.CodeInfo as sjdj,a.*,b.RecId,b.DataState,b.sc_jsrq,b.js_jbr,b.PostBackReason,b.PostBackDate,b.CsPostBackReason,b.CsPostBackDate
FROM scgl_xmxx as a 
left join scgl_sclc as b on a.xmid=b.xmid 
LEFT JOIN g_User      as c on b.js_jbr = c.UserID
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN scgl_xmdtgc  as h on a.xmid = h.xmid
WHERE b.sclc=@sclc and  a.xmid = @xmid ";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void submitChangeXmxx(System.Data.DataTable dtXmxx)
        {
            // The select matches no rows and only tells Update which table and columns to write.
            // The rows and row states inside dtXmxx decide what is inserted, changed or removed.
            string sql = "select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void submitChangeSclc(System.Data.DataTable dtSclc)
        {
            // Same pattern for review-round rows. dtSclc must carry scgl_sclc columns, for example
            // from ReadOnlySclc.
            string sql = "select * from scgl_sclc where 1=2 ";
            DB.Update(sql, null, dtSclc);
        }
        
        /// <summary>
        /// 得到新的xmid
        /// </summary>
        /// <returns></returns>
        public string Getxmid()
        {
            // Next project key is the highest existing xmid plus one. If the largest key is 123
            // the result is "124", and on an empty table ISNULL gives 0 + 1 = 1.
            string sql = " SELECT ISNULL(MAX(xmid), 0) + 1 FROM scgl_xmxx ";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            // PadLeft only widens the string to eight characters, so "124" becomes "00000124". A
            // value already eight characters or longer is returned unchanged.
            return DB.ExeSqlForString(sql, sps).PadLeft(8, '0');
        }

        /// <summary>
        /// 读取审查专业列表
        /// </summary>
        public System.Data.DataTable ReadSczy(string xmid)
        {
            // Lists the distinct review specialties assigned to the project in scgl_rwfp for the
            // 施工图 review type. The WHERE on b.xmid and b.Sclx means only assigned specialties
            // appear, despite the left join.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);
            // The enum name, not its number, is stored in Sclx, so ToString() gives the text that
            // is compared.
            sps.Add("@Sclx", Sclx.施工图.ToString());

            string strSql = @"
SELECT distinct a.Name as CodeName,a.No as Code
FROM d_scgl_xmsczy as a 
LEFT JOIN scgl_rwfp as b on a.No = b.xmsczy_com
WHERE b.xmid = @xmid   and b.Sclx=@Sclx" ;

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 判断报建编号是否已经存在
        /// </summary>
        /// <param name="bjbh">报建编号</param>
        /// <param name="xmid">项目ID</param>
        /// <returns>是否存在</returns>
        public bool IsExistsBjbh(string bjbh, string xmid)
        {
            // Checks whether another project already uses this filing number. Excluding the
            // project's own xmid lets an existing project be saved again without matching itself.
            bool flag = false;

            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@bjbh", bjbh);
            sps.Add("@xmid", xmid);
            string sql = "select * from scgl_xmxx where bjbh = @bjbh and xmid <> @xmid";

            DataTable dt = DB.ExeSqlForDataTable(sql, sps, "dt");
            if (dt.Rows.Count > 0) flag = true;
            
            return flag;
        }

        

        /// <summary>
        /// 取得报建编号
        /// </summary>
        /// <param name="gclb">工程类别</param>
        /// <returns>报建编号</returns>
        public string GetBjbh(string gclb)
        {
            // Builds the next filing number as prefix, year, dash and three digits. For "FK" in
            // year YYYY, the query takes the last three characters of every bjbh LIKE 'FK-YYYY-%'
            // as integers and adds one to the largest. If the highest is FK-YYYY-041 the result is
            // FK-YYYY-042. The number restarts for each prefix and each year.
            string sql = "SELECT max(convert(int,right(bjbh,3)))+1 FROM scgl_xmxx WHERE Isexempt='0' and  bjbh like '";
            string strBjbh = string.Empty;
            // Most codes map to their own prefix, but "LJ" maps to "JBLS-". An unrecognised gclb
            // adds no prefix, so both the pattern and the result begin with the year.
            switch (gclb)
            {
                case "FK":
                    strBjbh += "FK-";
                    sql += "FK-";
                    break;
                case "SK":
                    strBjbh += "SK-";
                    sql += "SK-";
                    break;
                case "FJ":
                    strBjbh += "FJ-";
                    sql += "FJ-";
                    break;
                case "SZ":
                    strBjbh += "SZ-";
                    sql += "SZ-";
                    break;
                case "ZX":
                    strBjbh += "ZX-";
                    sql += "ZX-";
                    break;
                case "JC":
                    strBjbh += "JC-";
                    sql += "JC-";
                    break;
                case "JK":
                    strBjbh += "JK-";
                    sql += "JK-";
                    break;
                case "LJ":
                    strBjbh += "JBLS-";
                    sql += "JBLS-";
                    break;
                case "LSTZ":
                    strBjbh += "LSTZ-";
                    sql += "LSTZ-";
                    break;
                case "XFZX":
                    strBjbh += "XFZX-";
                    sql += "XFZX-";
                    break;
                case "JG":
                    strBjbh += "JG-";
                    sql += "JG-";
                    break;
            }

            //strBjbh 标记为  FK-2012-xxx形式
            strBjbh += System.DateTime.Now.Date.Year.ToString() + "-";
            // The year comes from the server clock at the time of the call. The closing "%'"
            // finishes the LIKE literal, whose parts are all fixed strings from this method, so no
            // parameters are needed.
            sql += System.DateTime.Now.Date.Year.ToString() + "-";
            sql += "%'";
            string n = DB.ExeSqlForString(sql);

            // When no matching number exists yet, MAX yields nothing and the sequence starts at
            // 001.
            if (n == string.Empty)
            {
                n = "001";
            }
            else if (n.Length <= 3)
            {
                // Short results are zero-filled: "7" becomes "007". A result of four or more
                // digits, such as "1000", is appended as it is.
                n = n.PadLeft(3, '0');
            }
            strBjbh += n;
            return strBjbh;
        }
        
        /// <summary>
        /// 取得报建编号
        /// </summary>
        /// <param name="gclb">工程类别</param>
        /// <returns>报建编号的填充版本(3位数字)</returns>
        public string GetPKBjbh(string gclb)
        {
            //，填补至3位数
            string sql = "SELECT max(convert(int,right(bjbh,3)))+1 FROM scgl_xmxx WHERE Isexempt='0' and  bjbh like '";
            // Works like GetBjbh but puts "PK-" before the class prefix, so PK numbers form their
            // own sequences. For example, PK-FK-YYYY-% is counted separately from FK-YYYY-%. "JG"
            // uses the plain "JG-" prefix here, so it shares its sequence with GetBjbh for JG.
            string strBjbh = string.Empty;
            switch (gclb)
            {
                case "FK":
                    strBjbh += "PK-FK-";
                    sql += "PK-FK-";
                    break;
                case "SK":
                    strBjbh += "PK-SK-";
                    sql += "PK-SK-";
                    break;
                case "FJ":
                    strBjbh += "PK-FJ-";
                    sql += "PK-FJ-";
                    break;
                case "SZ":
                    strBjbh += "PK-SZ-";
                    sql += "PK-SZ-";
                    break;
                case "ZX":
                    strBjbh += "PK-ZX-";
                    sql += "PK-ZX-";
                    break;
                case "JC":
                    strBjbh += "PK-JC-";
                    sql += "PK-JC-";
                    break;
                case "JK":
                    strBjbh += "PK-JK-";
                    sql += "PK-JK-";
                    break;
                case "LJ":
                    strBjbh += "PK-JBLS-";
                    sql += "PK-JBLS-";
                    break;
                case "LSTZ":
                    strBjbh += "PK-LSTZ-";
                    sql += "PK-LSTZ-";
                    break;
                case "XFZX":
                    strBjbh += "PK-XFZX-";
                    sql += "PK-XFZX-";
                    break;
                case "JG":
                    strBjbh += "JG-";
                    sql += "JG-";
                    break;
            }

            //strBjbh 标记为  FK-2012-xxx形式
            strBjbh += System.DateTime.Now.Date.Year.ToString() + "-";
            sql += System.DateTime.Now.Date.Year.ToString() + "-";
            sql += "%'";
            // The same MAX+1 over the last three characters as in GetBjbh, restricted to this
            // method's prefix and the current year.
            string n = DB.ExeSqlForString(sql);

            if (n == string.Empty)
            {
                n = "001";
            }
            else if (n.Length <= 3)
            {
                // The zero-fill rule is the same as in GetBjbh: "12" becomes "012", and empty
                // becomes "001".
                n = n.PadLeft(3, '0');
            }
            strBjbh += n;
            return strBjbh;
        }

        /// <summary>
        /// 得到结构
        /// </summary>        
        public System.Data.DataTable GetSchemaXmxx()
        {
            // Returns an empty table with the scgl_xmxx columns. New rows can be built on it and
            // then saved through submitChangeXmxx.
            string strSql = "select * from scgl_xmxx where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");
        }

        /// <summary>
        /// 读取项目信息。
        /// </summary>
        public System.Data.DataTable ReadOnlyXmxx(string xmid)
        {            
            // Plain project row with no joins. It suits editing and saving back through
            // submitChangeXmxx because its columns match the table exactly.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
            
        }

        /// <summary>
        /// 读取审查轮次信息。
        /// </summary>
        public System.Data.DataTable ReadOnlySclc(string xmid, string sclc)
        {
            // Reads the scgl_sclc row for one project and round. The result has the table's own
            // columns, so it can be changed and passed to submitChangeSclc.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);
            sps.Add("@sclc", sclc);

            string strSql = @" select * from scgl_sclc where xmid=@xmid and sclc=@sclc";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");

        }

        /// <summary>
        /// Same as the overload above with the round fixed at 0, the first review round.
        /// </summary>
        public System.Data.DataTable ReadOnlySclc(string xmid)
        {
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = @" select * from scgl_sclc where xmid=@xmid and sclc=0";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");

        }

        /// <summary>
        /// 勘察设计企业
        /// </summary>
        public DataTable RetrieveKcsjqyList(System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            // Lists companies joined to their qualification rows. A company with several
            // qualifications appears once per qualification, and one with none does not appear,
            // because the join is INNER.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            allRecordCount = 0;

            string strSql = @"   
SELECT kcsjgl_qyjbqkb.*,kcsjgl_qyzzqkb.zzdj_com,kcsjgl_qyzzqkb.zzzsh,kcsjgl_qyzzqkb.zzlx_com
FROM kcsjgl_qyzzqkb
INNER JOIN kcsjgl_qyjbqkb ON kcsjgl_qyjbqkb.qyID = kcsjgl_qyzzqkb.qyID
WHERE 1=1 ";
            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询建设单位
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveJsdwqy(System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            // Pages construction-unit companies. The WHERE 1=1 lets GetSearchClause append "and
            // ..." conditions directly.
            string strSql ="select qyId, qymc, zzjgdm, qydz, yb, frdb, frdbdh, lxr, lxdh, cz from jsdw_qyjbqkb where 1=1 ";

            allRecordCount = 0;
            DataUtility.GetSearchClause(list, sps, ref strSql);

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 取得审查受理用的材料列表
        /// </summary>
        /// <param name="gclb">工程类别</param>
        /// <returns>相应的受理用材料列表</returns>
        public DataTable RetrieveBscl(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            // Lists the policy-review materials (zllx '政策性审查资料') for a class, review type and
            // version. A row matches when its Sclx text appears inside lslx, because
            // CHARINDEX(Sclx,@lslx)>0. Further exclusions by material No depend on the class,
            // whether it is a change project, and the district.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            string strSql = @"
SELECT d_scgl_bscl.*,d_scgl_bscl.Name AS bsclmc FROM dbo.d_scgl_bscl
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0 and version=@version 
";
            // A gclb containing '|' is treated as "code|changeFlag|registrationDate", for example
            // "FJ|1|<date>". At least two parts are required, and the third is read only when the
            // code is FJ.
            if (gclb.Contains("|"))
            {
                // Substring(0, Length) is the whole string, so this is a plain split. "FK|0" gives
                // ["FK","0"].
                string[] arrGclb = gclb.Substring(0, gclb.Length).Split('|');
                string gclbcode = Utilities.ToString2(arrGclb[0]);
                sps.Add("@gclb_com", gclbcode);
                string isbgxm = Utilities.ToString2(arrGclb[1]);

                // For FJ change projects, the materials left out depend on whether bgdjrq falls
                // before or after a fixed cut-off instant. Non-change FJ projects get only the
                // four listed materials.
                if (gclbcode == GclbType.FJ.ToString())
                {
                    string bgdjrq = Utilities.ToString2(arrGclb[2]);
                    if (isbgxm == "1")
                    {
                        if (Utilities.ToDateTime(bgdjrq) < Utilities.ToDateTime("2021-10-19 00:53:07.503"))
                        {
                            strSql += " and No <> '2207' ";
                        }
                        else
                        {
                            strSql += " and No not in ( '2202','2203','2204') ";
                        }
                    }
                    else
                    {
                        strSql += " and No in ('2201','2205','2206','2207') ";
                    }                    
                }
                

                // For non-change projects ("0"), the commitment letter is removed by its exact
                // Name text. Any change to that name in d_scgl_bscl stops this exclusion from
                // working.
                if (isbgxm == "0")
                {
                    //不是变更项目，去掉变更承诺书
                    strSql += " and Name <> '★免于施工图审查项目勘察设计文件质量自审承诺书'";
                }
                // For FK, the district code is compared with the integer value of each BeAnDengJi
                // member as text. The matching district keeps one of the three district-specific
                // materials, and any other district drops all three.
                if (gclbcode == GclbType.FK.ToString())
                {
                    if (ssqx == Utilities.ToInt32(BeAnDengJi.江北新区).ToString())
                    {
                        strSql += " and No not in ('1420','1421') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi.秦淮区).ToString())
                    {
                        strSql += " and No not in ('1419','1421') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi.鼓楼区).ToString())
                    {
                        strSql += " and No not in ('1419','1420') ";
                    }
                    else
                    {
                        strSql += " and No not in ('1419','1420','1421') ";
                    }
                }
                else if (gclbcode == GclbType.JC.ToString())
                {
                    // JC follows the same rule as FK, using its own three district-specific
                    // material numbers.
                    if (ssqx == Utilities.ToInt32(BeAnDengJi.江北新区).ToString())
                    {
                        strSql += " and No not in ('1916','1917') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi.秦淮区).ToString())
                    {
                        strSql += " and No not in ('1915','1917') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi.鼓楼区).ToString())
                    {
                        strSql += " and No not in ('1915','1916') ";
                    }
                    else
                    {
                        strSql += " and No not in ('1915','1916','1917') ";
                    }
                }

                // Change projects also drop these FK and JC materials whatever the district is.
                // For example, FK in the BeAnDengJi.江北新区 district still loses 1421 here.
                if (isbgxm == "1")
                {
                    strSql += " and No not in ('1419','1421','1915','1917') ";
                }

                // LSTZ forces version "1". This takes effect because @version is bound only after
                // this block, so the caller's version is replaced.
                if(gclbcode==GclbType.LSTZ.ToString())
                {
                    version = "1";
                }

                // For LSTZ, material 4305 is kept only for the BeAnDengJi.江北新区 district.
                if(gclbcode==GclbType.LSTZ.ToString()&&ssqx!=Utilities.ToInt32(BeAnDengJi.江北新区).ToString())
                {
                    strSql += " and No not in ('4305') ";
                }
            }
            else
            {
                // A code without '|' binds gclb directly and applies only the 1309–1311 district
                // rule. No change-project handling applies in this branch.
                sps.Add("@gclb_com", gclb);
                if (ssqx == Utilities.ToInt32(BeAnDengJi.江北新区).ToString())
                {
                    strSql += " and No not in ('1310','1311') ";
                }
                else if (ssqx == Utilities.ToInt32(BeAnDengJi.秦淮区).ToString())
                {
                    strSql += " and No not in ('1309','1311') ";
                }
                else if (ssqx == Utilities.ToInt32(BeAnDengJi.鼓楼区).ToString())
                {
                    strSql += " and No not in ('1309','1310') ";
                }
                else
                {
                    strSql += " and No not in ('1309','1310','1311') ";
                }

            }
            // These parameters are bound after all branches, so the SQL text and the parameter set
            // agree whichever branch ran.
            sps.Add("@lslx", lslx);
            sps.Add("@version", version);

            allRecordCount = 0;

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 取得审查受理用的材料列表
        /// </summary>
        /// <param name="gclb">工程类别</param>
        /// <returns>相应的受理用材料列表</returns>
        public DataTable RetrieveBscl_New(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            // A reduced form of RetrieveBscl. gclb is used as a plain code with no '|' parsing,
            // there are no change-project or per-district rules except the LSTZ 4305 rule, and the
            // version is not forced.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            string strSql = @"
SELECT d_scgl_bscl.*,d_scgl_bscl.Name AS bsclmc FROM dbo.d_scgl_bscl
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0  and version=@version 
";
            if (gclb == GclbType.LSTZ.ToString() && ssqx != Utilities.ToInt32(BeAnDengJi.江北新区).ToString())
            {
                strSql += " and No not in ('4305') ";
            }

            sps.Add("@gclb_com", gclb);
            sps.Add("@lslx", lslx);
            sps.Add("@version", version);

            allRecordCount = 0;

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 读取审查 受理 可用资料列表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadBsclByXmid(string xmid)
        {
            // Returns the materials already recorded for the project in scgl_bscl, in table shape,
            // ready for editing and SubmitJscl.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = @"select * from scgl_bscl where xmid = @xmid";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        

        /// <summary>
        /// 读取审查 受理 可用资料列表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadBsclByXmid_Bscl(string xmid, string bscl_com)
        {
            // Reads the record for one material (bscl_com) of the project, so the caller can tell
            // whether that item is already saved.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);
            sps.Add("@bscl_com", bscl_com);

            string strSql = @"select * from scgl_bscl where xmid = @xmid and bscl_com=@bscl_com";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        
        /// <summary>
        /// 提交勾选好的受理用表格信息
        /// </summary>
        /// <param name="dt">给定数据表</param>
        public void SubmitJscl(System.Data.DataTable dt)
        {
            // Saves checked material rows through DB.Update. The DataTable should come from
            // ReadBsclByXmid or have the same columns.
            string strSql = "select * from scgl_bscl where 1=2";

            DB.Update(strSql, null, dt);
        }

        /// <summary>
        /// 读取退回信息表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable ReadScglPostBack()
        {
        // Returns an empty scgl_postBack table so that new return records can be built and then
        // saved with submitChangePostBack.
        string strSql = " select * from scgl_postBack where 1=2";
        return DB.ExeSqlForDataTable(strSql, null, "dt");
        }

        /// <summary>
        /// 删除审查记录表中的数据
        /// </summary>
        public void DeleteScjlb(string xmid, string sclc)
        {
            // Deletes every review record row for the project and round, not just one.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);
            sps.Add("@sclc", sclc);

            string strsql = " DELETE  FROM  scgl_scjlb WHERE xmid = @xmid AND sclc = @sclc";

            DB.ExecuteNonQuerySql(strsql, sps);
        }

        /// <summary>
        /// 得到最新退回Recid
        /// </summary>
        public string GetRecID()
        {
            // Next return key is the largest LogID plus one, or 1 on an empty table. The value is
            // returned as a string for the new postBack row.
            string sql = " SELECT ISNULL(MAX(LogID), 0) + 1 FROM scgl_postBack ";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, sps);
        }
        /// <summary>
        /// 保存
        /// </summary>
        public void submitChangePostBack(System.Data.DataTable dtPostBack)
        {
            // The select names scgl_postBack for DB.Update. The rows in dtPostBack decide what
            // gets written.
            string sql = "select * from scgl_postBack where 1=2 ";
            DB.Update(sql, null, dtPostBack);
        }

        /// <summary>
        /// 读取退回信息
        /// </summary>
        public DataTable JsdwReadPostBack(string xmid, bool sfcs)
        {
            // For the first round (sfcs true), the reason and date are read from the scgl_sclc
            // row, with no handler. For later rounds they come from scgl_postBack rows with sclc
            // other than 0, labelled "复审第N轮".
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            string strSql = string.Empty;
            if (sfcs)
            {
                strSql = @"
SELECT '一审' AS sclc,PostBackReason,PostBackDate,null as jbr
FROM  scgl_sclc a 
WHERE xmid = @xmid and  sclc = 0";
            }
            else
            {
                strSql = @"SELECT '复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,jbr  FROM  scgl_postBack WHERE xmid = @xmid and  sclc <> 0 ";
            }

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 读取复审退回信息
        /// </summary>
        public DataTable JsdwReadFsPostBack(string xmid, string sclc)
        {
            // Reads the return reason stored on one re-review round's scgl_sclc row. For example,
            // sclc 2 is labelled 复审第2轮.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            sps.Add("@sclc", sclc);
            string strSql = @"
SELECT '复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,null as jbr
FROM  scgl_sclc
WHERE xmid = @xmid and  sclc = @sclc";


            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }


        /// <summary>
        /// 读取退回信息
        /// </summary>
        public DataTable ReadScglPostBack(string xmid, bool sfcs)
        {

            // First-round returns to the construction unit come from scgl_postBack rows with dhlx
            // 'JSDW'. Only when no such row exists does the query fall back to the reason on the
            // scgl_sclc row, named after the initial handler. Later rounds read all scgl_postBack
            // rows with sclc other than 0.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            string strSql = string.Empty;
            if (sfcs)
            {
                // UNION also removes identical rows. The column names of the result come from the
                // first select, and rows are ordered newest first.
                strSql = @"
SELECT '一审' AS sclc,PostBackReason,PostBackDate,jbr  
FROM  scgl_postBack WHERE xmid = @xmid and  sclc = 0 and dhlx = 'JSDW'
union 
SELECT '一审' AS sclc,PostBackReason,PostBackDate,u.UserName as jbr
FROM  scgl_sclc a left join g_user u on u.UserID=a.csjs_jbr
WHERE xmid = @xmid and  sclc = 0 AND not exists(SELECT '一审' AS sclc,PostBackReason,PostBackDate,jbr  
FROM  scgl_postBack WHERE xmid = @xmid and  sclc = 0 and dhlx = 'JSDW')
ORDER BY PostBackDate DESC";
            }
            else
            {
                strSql = @"SELECT '复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,jbr  FROM  scgl_postBack WHERE xmid = @xmid and  sclc <> 0 ";
            }
            
            return DB.ExeSqlForDataTable(strSql, sps, "dt");

        }

        /// <summary>
        /// 读取初审退回信息
        /// </summary>
        public DataTable ReadScglCsPostBack(string xmid, bool sfcs)
        {

            // Same fallback pattern for first-round preliminary returns. It uses dhlx 'CSDH' and
            // falls back to CsPostBackReason and CsPostBackDate, which appear under the
            // PostBackReason and PostBackDate column names taken from the first select.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            string strSql = string.Empty;
            if (sfcs)
            {
                strSql = @"
SELECT '一审' AS sclc,PostBackReason,PostBackDate,jbr  
FROM  scgl_postBack WHERE xmid = @xmid and  sclc = 0 and dhlx = 'CSDH'
union 
SELECT '一审' AS sclc,CsPostBackReason,CsPostBackDate,u.UserName as jbr
FROM  scgl_sclc a left join g_user u on u.UserID=a.csjs_jbr
WHERE xmid = @xmid and  sclc = 0 AND not exists(SELECT '一审' AS sclc,PostBackReason,PostBackDate,jbr  
FROM  scgl_postBack WHERE xmid = @xmid and  sclc = 0 and dhlx = 'CSDH')
ORDER BY PostBackDate DESC";
            }
            else
            {
                strSql = @"SELECT '复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,jbr  FROM  scgl_postBack WHERE xmid = @xmid and  sclc <> 0 ";
            }

            return DB.ExeSqlForDataTable(strSql, sps, "dt");

        }

        /// <summary>
        /// 读取设计单位退回信息
        /// </summary>
        public DataTable ReadScglPostBackSJ(string xmid, bool sfcs)
        {

            // First-round returns to the design unit come only from postBack rows with dhlx
            // 'SJDW', newest first, with no fallback to scgl_sclc.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            string strSql = string.Empty;
            if (sfcs)
            {
                strSql = @"SELECT '一审' AS sclc,PostBackReason,PostBackDate,jbr  FROM  scgl_postBack WHERE xmid = @xmid and  sclc = 0 and dhlx = 'SJDW' ORDER BY PostBackDate DESC";
            }
            else
            {
                strSql = @"SELECT '复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,jbr  FROM  scgl_postBack WHERE xmid = @xmid and  sclc <> 0 ";
            }

            return DB.ExeSqlForDataTable(strSql, sps, "dt");

        }

        /// <summary>
        /// 读取复审退回信息
        /// </summary>
        public DataTable ReadScglFsPostBack(string xmid, bool sfcs)
        {

            // Re-review returns to the construction unit come from postBack rows with dhlx 'JSDW'
            // in rounds above 0. The NOT EXISTS covers all rounds together, so if any later round
            // has such a row, no scgl_sclc fallback rows are returned for any round.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
                string strSql = @"
SELECT '复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,jbr  
FROM  scgl_postBack WHERE xmid = @xmid and  sclc <> 0 and dhlx = 'JSDW'
union 
SELECT '复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,u.UserName as jbr
FROM  scgl_sclc a left join g_user u on u.UserID=a.js_jbr
WHERE xmid = @xmid and  sclc <> 0 AND not exists(SELECT'复审第'+ CAST(sclc AS varchar)+'轮' AS sclc,PostBackReason,PostBackDate,jbr  
FROM  scgl_postBack WHERE xmid = @xmid and  sclc <> 0  and dhlx = 'JSDW')
ORDER BY PostBackDate DESC";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");

        }

        /// <summary>
        /// 读取图纸文件审查退回信息
        /// </summary>
        public DataTable ReadTzxxVerifyPostBack( string xmid)
        {

            // Returns only first-round returns with dhlx 'TZHYDH', newest first.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            string strSql = @"
SELECT '一审' AS sclc,PostBackReason,PostBackDate,jbr  
FROM  scgl_postBack WHERE xmid = @xmid and  sclc = 0 and dhlx = 'TZHYDH'
ORDER BY PostBackDate DESC";
            
            return DB.ExeSqlForDataTable(strSql, sps, "dt");

        }



        #endregion

        #region 单体工程维护

        /// <summary>
        /// 查询单体工程
        /// </summary>
        public System.Data.DataTable RetrieveXmdtgc(int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)

        {
            // Pages the project's buildings. gczlb is resolved through the project's class as
            // ParentCode, dtgc_sfBIM is shown as 是 or 否, and sjk_aqdj is looked up under
            // '深基坑安全等级'.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,a.lsjzxjmb,a.zc,a.zj,a.kwmj,a.kwsd,a.sjk_aqdj,d.CodeInfo as aqdj,c.gczlb_com as gczlb_com_xm,c.sclc,(case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM 
FROM scgl_xmdtgc AS a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  AND c.gclb_com = b.ParentCode   and b.CodeType  ='工程子类别'
LEFT JOIN SGTSC_Code AS d on a.sjk_aqdj=d.Code and d.CodeType='深基坑安全等级'
WHERE a.xmid = @xmid ";
            allRecordCount = 0;

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 获取结构
        /// </summary>
        public DataTable GetSchemaXmDtgc()
        {    
            // Empty scgl_xmdtgc table used as the template for new building rows before
            // SubmitXmDtgc.
            string strSql = "select * from scgl_xmdtgc where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");

        }


        /// <summary>
        /// 保存
        /// </summary>
        public void SubmitXmDtgc(System.Data.DataTable dt)
        {
            // Writes building rows through DB.Update, driven by the row states in dt.
            string strSql = "select * from scgl_xmdtgc where 1=2";

            DB.Update(strSql, null, dt);
        }

        /// <summary>
        /// 读取该项目下的单体工程
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable ReadXmdtgcByXmid(string xmid)
        {
            // Building list for the project without paging. The sub-class name is resolved against
            // the project's own class code.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code   and c.gclb_com = b.ParentCode and b.CodeType  ='工程子类别'
WHERE a.xmid = @xmid ";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }


        /// <summary>
        /// 读取单体工程
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable ReadXmdtgc(string dtgcid)
        {
            // Raw building row by dtgcID, with the table's own columns, suitable for editing and
            // SubmitXmDtgc.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@dtgcID", dtgcid);

            string strSql = @"select * from scgl_xmdtgc where dtgcID = @dtgcID";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 读取用于查看的单体工程
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable ReadXmdtgcForView(string dtgcid)
        {
            // Single building with the sub-class code turned into its CodeInfo text, for display
            // only.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@dtgcID", dtgcid);

            string strSql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and c.gclb_com = b.ParentCode and b.CodeType  ='工程子类别'
WHERE dtgcID = @dtgcID ";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 获取新的项目单体工程ID
        /// </summary>
        /// <returns></returns>
        public string GetXmDtgcID()
        {
            // Next building key is the largest dtgcID plus one, or 1 when the table is empty.
            string sql = "SELECT ISNULL(MAX(dtgcID), 0) + 1 FROM scgl_Xmdtgc";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, sps);
        }

        /// <summary>
        /// 删除单体工程
        /// </summary>
        public void DeleteXmDtgc(string dtgcid)
        {
            // Deletes one building by its id. Drawing rows in scgl_Tzxx that refer to it are not
            // touched here.
            string sql = "Delete from scgl_xmdtgc where dtgcID = @dtgcID";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@dtgcID", dtgcid);
            DB.ExecuteNonQuerySql(sql, sps);
        }


        #endregion

        #region 项目合同备案中审查资料信息。


        /// <summary>
        /// 读取    合同备案Table  值
        /// </summary>
        public System.Data.DataTable ReadHtbaByID(string recId)
        {
            // Reads one contract filing row by RecID.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@recId", recId);

            string strSql = "select * from SGTSC_SCXM_HTBA where RecID=@recId and 1=1 ";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 读取当前项目的合同列表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable ReadHtbaByXmid(string xmid)
        {
            // Contract filings of the project. The project id is matched against the XMGuid
            // column.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = "select * from dbo.SGTSC_SCXM_HTBA where XMGuid=@xmid";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 获取合同备案的新建的ID
        /// </summary>
        public string GetXmhtbaID()
        {
            // Next contract key is the largest RecID plus one, or 1 on an empty table.
            string sql = " SELECT ISNULL(MAX(RecID), 0) + 1 FROM SGTSC_SCXM_HTBA ";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, sps);
        }

        /// <summary>
        ///  合同备案表基础结构
        /// </summary>
        public System.Data.DataTable GetSchemaXmHtba()
        {

            // Empty SGTSC_SCXM_HTBA table for building new filing rows.
            string strSql = "select * from SGTSC_SCXM_HTBA where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");
        }

        /// <summary>
        /// 合同信息保存
        /// </summary>
        public void SubmitXmHtba(System.Data.DataTable dt)
        {
            // Saves filing rows through DB.Update, using the select only to name the target table.
            string strSql = "select * from SGTSC_SCXM_HTBA where 1=2";

            DB.Update(strSql, null, dt);
        }

        


        /// <summary>
        /// 查询合同备案信息
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveHtba(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmlb)
        {
            // Pages HT_BA_Tab. When xmlb is "SJ" it keeps contract types 200 and 500; any other
            // xmlb keeps type 100. Rows with a null type are kept in both cases.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            string strSql=string.Empty;
            if (xmlb == "SJ")
            {
                strSql = " select * from HT_BA_Tab where (ContractTypeNum in ('200','500') or ContractTypeNum is null) and 1=1 ";
            }
            else
            {
                strSql = " select * from HT_BA_Tab where (ContractTypeNum ='100' or ContractTypeNum is null) and 1=1 ";
            }
            allRecordCount = 0;
            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 项目合同备案管理维护
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveXmHtba(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            // Pages the project's own filings. Here too the project id is matched against XMGuid.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);

            string strSql = " select * from SGTSC_SCXM_HTBA where XMGuid =@xmid and 1=1 ";

            allRecordCount = 0;

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 删除项目合同备案数据。
        /// </summary>
        public void DeleteXmHtba(string recid)
        {
            // Deletes one filing by RecID. The specialty rows that point to it through HTBAID are
            // cleared separately by DeleteZyByHtba.
            string sql = "DELETE FROM SGTSC_SCXM_HTBA where RecID=@recid ";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@recid", recid);

            DB.ExecuteNonQuerySql(sql, sps);
        }
        #endregion

        #region 合同备案人员信息


        /// <summary>
        ///获取项目负责人[下拉下来的] 也就是已经备案的五方人员
        /// </summary>
        public DataTable GetXmfzr(string htbaID)
        {

            // Returns the names and ID-card numbers of the people filed under one contract,
            // matched on HTBARowGuid.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@htbaID", htbaID);
            
            string strSql = " select UserName,IdentityCard from dbo.HT_BARY_Tab where HTBARowGuid=@htbaID and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, sps, "t");
        }


        /// <summary>
        ///获取项目负责人[下拉下来的] 也就是已经备案的五方人员
        /// </summary>
        public DataTable GetXmfzr2DDL(string htbaID)
        {
            // Same list, but each value is "IdentityCard|UserName", so a drop-down item carries
            // both, and the caller can split on '|' to get the name back.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@htbaID", htbaID);
            string strSql = @"select UserName,IdentityCard+'|'+UserName as IdentityCard  
                                from dbo.HT_BARY_Tab where HTBARowGuid=@htbaID and 1=1  ";

            return DB.ExeSqlForDataTable(strSql, sps, "t");
        }

        #endregion

        #region 项目专业表
        /// <summary>
        /// 读取字典SGTSC_Code中：审查专业表
        /// </summary>
        /// <returns></returns>
        public DataTable ReadXmZyb(string XMGuid, string htbaID, string gclb_com, string gczlb_com)
        {
            // Lists every provincial review specialty under the class code from GetGclbCode, in
            // OrderID order, with any saved assignment for this project and contract. Specialties
            // with no saved assignment still appear, with null person columns. XMGuid and HTBAID
            // are echoed from the parameters so every row carries them.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@XMGuid", XMGuid);
            sps.Add("@htbaID", htbaID);
            // GetGclbCode returns "" for class and sub-class pairs it does not know. ParentCode is
            // then compared with '', so the list is usually empty.
            sps.Add("@gclb", GetGclbCode(gclb_com, gczlb_com));
            
            string strSql = @"   SELECT @XMGuid as XMGuid,Code as ZYBH,CodeInfo as ZYMC,@htbaID as HTBAID,b.ZYFZRID,b.ZYFZRXM,b.TZSJRID,b.TZSJRXM,b.SHR1,b.SHR2
                            FROM SGTSC_CODE  as a
                            LEFT JOIN  SGTSC_XmZy_Relation as b on a.Code = b.ZYBH and b.HTBAID=@htbaID and b.XMGuid = @XMGuid
                            WHERE a.CodeType='审查专业_省' and  a.ParentCode = @gclb
                            ORDER BY a.OrderID ";

            return DB.ExeSqlForDataTable(strSql, sps, "t");
        }


        /// <summary>
        ///读取字典SGTSC_Code中：从事专业
        /// </summary>
        public DataTable ReadXmfzrcszy()
        {
            // Returns the '从事专业' code list as ZYBH and ZYMC, using the same column names as
            // ReadXmZyb.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            string strSql = string.Empty;
            strSql = " SELECT Code as ZYBH,CodeInfo as ZYMC FROM SGTSC_Code WHERE CodeType='从事专业' ";

            return DB.ExeSqlForDataTable(strSql, sps, "t");
        }



        /// <summary>
        /// GetGclbCode 获取一级的专业
        /// </summary>
        /// <param name="gclb_com"></param>
        /// <returns></returns>
        public string GetGclbCode(string gclb_com, string gczlb_com)
        {
            // Maps a project class, and for ZX and JG also its sub-class, to the ParentCode that
            // ReadXmZyb filters on. For example, ("ZX","26") gives "6", ("FK",any) and ("SK",any)
            // both give "1", and ("JG","31") gives "31".
            string gclb=string.Empty;
            switch (gclb_com)
            {
                case "FJ":
                    gclb = "4";
                    break;
                case "SZ":
                    gclb = "9";
                    break;
                case "ZX":
                    // For ZX the sub-class alone chooses the code. A sub-class outside 25–29
                    // leaves the result empty.
                    if (gczlb_com == "25")
                    {
                        gclb = "5";
                    }
                    else if (gczlb_com == "26")
                    {
                        gclb = "6";
                    }
                    else if (gczlb_com == "27")
                    {
                        gclb = "7";
                    }
                    else if (gczlb_com == "28")
                    {
                        gclb = "8";
                    }
                    else if (gczlb_com == "29")//智能化工程
                    {
                        gclb = "29";
                    }
                    break;
                case "JC":
                    gclb = "3";
                    break;
                case "FK":
                    gclb = "1";
                    break;
                case "SK":
                    gclb = "1";
                    break;
                case "JK":
                    gclb = "11";
                    break;

                // For JG the sub-class is passed through unchanged, but only for 31, 32, 33, 35
                // and 36. Any other value, such as 34, gives "".
                case "JG"://检测专业
                    if (gczlb_com == "31")
                    {
                        gclb = "31"; //结构
                    }
                    else if (gczlb_com == "32")
                    {
                        gclb = "32"; //幕墙
                    }
                    else if (gczlb_com == "33")
                    {
                        gclb = "33"; //电梯
                    }
                    else if (gczlb_com == "35")
                    {
                        gclb = "35";
                    }
                    else if (gczlb_com == "36")
                    {
                        gclb = "36"; //实体质量
                    }
                    break;

            }

            // An empty string means no mapping was found, and this is also the result for any
            // class not listed.
            return gclb;
        }


        /// <summary>
        /// 读取项目专业对象
        /// </summary>
        public System.Data.DataTable ReadHtbaZy(string xmid, string htbaID, string zybh)
        {
            // Reads the saved assignment row for one specialty of a project's contract. All three
            // keys must match.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);
            sps.Add("@htbaID", htbaID);
            sps.Add("@zybh", zybh);


            string strSql = " select * from SGTSC_XmZy_Relation where XMGuid=@xmid and HTBAID=@htbaid and ZYBH = @zybh and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// SGTSC_XmZy_Relation 基本结构
        /// </summary>
        public System.Data.DataTable GetSchemaSGTSC_XmZy_Relation()
        {
            // Empty SGTSC_XmZy_Relation table for building new assignment rows.
            string strSql = "select * from SGTSC_XmZy_Relation where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");
        }

        /// <summary>
        /// 得到新的SGTSC_XmZy_Relation id
        /// </summary>
        /// <returns></returns>
        public int GetSGTSC_XmZy_RelationID()
        {
            // Next ItemID is the table's largest ItemID plus one.
            string sql = "select max(ItemID) from SGTSC_XmZy_Relation";

            int id = Convert.ToInt32(DB.ExeSqlForObject(sql)) + 1;
            return id;
        }

        /// <summary>
        /// 项目专业信息保存
        /// </summary>
        public void submitChangeSGTSC_XmZy_Relation(System.Data.DataTable dtXmHtba)
        {

            // Saves the specialty assignment rows through DB.Update, targeting
            // SGTSC_XmZy_Relation.
            string sql = "select * from SGTSC_XmZy_Relation where 1=2 ";
            DB.Update(sql, null, dtXmHtba);
        }


        /// <summary>
        /// 判断是否存在某个项目的某个专业
        /// </summary>
        public bool ExsitsSGTSC_XmZy_Relation(string xmid, string htbaid, string zybh)
        {
            // True when at least one assignment row exists for this project, contract and
            // specialty. Callers can use it to choose between inserting and updating.
            string strSql = "select count(1) from SGTSC_XmZy_Relation where XMGuid=@xmid and HTBAID=@htbaid and ZYBH = @zybh";

            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            sps.Add("@htbaid", htbaid);
            sps.Add("@zybh", zybh);

            return Convert.ToInt32(DB.ExeSqlForObject(strSql, sps)) > 0;
        }


        /// <summary>
        /// 获取施工图审查机构下允许从事当前专业的人员
        /// </summary>
        public DataTable GetScr(string zybh,string jsrq)
        {
            // Lists reviewers of the review body whose staff record, organisation link and
            // specialty record are all valid on jsrq. The dates are compared as varchar(10) style
            // 120 text, so jsrq must be "yyyy-mm-dd" for the comparisons to work.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@ZYBH", zybh);
            sps.Add("@jsrq", jsrq);
            // SCRYZY lists all of a reviewer's specialties valid on jsrq as "[A 1；B 2]", and STUFF
            // removes the leading '；'. The specialty match wraps both sides in commas: for ZYBH
            // "3", ",3," is found in ",1,3,5," but not in ",13,". SCHY joins the industry flags
            // set to 1.
            string strSql = @" 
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

            // This query runs on DB_JSST, not DB, so the SGTSC_SCRY tables are read from that
            // connection.
            return DB_JSST.ExeSqlForDataTable(strSql, sps, "t");
        }

        /// <summary>
        /// 删除项目专业。
        /// </summary>
        /// <param name="xmId">项目ID</param>
        public void DeleteXmZy(string xmId, string htbaId, string zybh)
        {
           // Removes one specialty assignment. All three keys are required, so the same specialty
           // under another contract stays.
           string sql = " DELETE FROM SGTSC_XmZy_Relation WHERE XMGuid = @xmid and HTBAID = @htbaid and ZYBH = @zybh ";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmId);
            sps.Add("@htbaid", htbaId);
            sps.Add("@zybh", zybh);

            DB.ExecuteNonQuerySql(sql, sps);
        }

        /// <summary>
        /// 清空合同编号相关专业信息。
        /// </summary>
        /// <param name="htbaID">合同ID</param>
        public void DeleteZyByHtba(string xmid, string htbaID)
        {
           // Removes every specialty assignment of one contract for the project, for example
           // before a full set is saved again.
           string sql = " DELETE FROM SGTSC_XmZy_Relation WHERE XMGuid=@XMGuid and HTBAID = @htbaID  ";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@XMGuid", xmid);
            sps.Add("@htbaID", htbaID);
            

            DB.ExecuteNonQuerySql(sql, sps);
        }

        #endregion

        #region 勘查项目。


        /// <summary>
        /// 查询项目关联的勘察项目
        /// </summary>
        public System.Data.DataTable RetrieveXmKcxmList(int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)

        {
            // Pages the survey projects linked to this project, matched on XMGuid.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = @"
select *  from SGTSC_SCXM_KCSCXM as a
where a.XMGuid =@xmid  ";
            allRecordCount = 0;

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 查询勘察项目
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveKcxm(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,string xmfl)
        {
            // Pages survey projects to link to this one. When xmfl is "0" they come from local FK
            // and SK projects on DB, tagged kcxmType 1. Otherwise they come from SGTSC_XMJBXX on
            // DB_JSST with GCLB 1 and JGID not 1, tagged kcxmType 2. Both branches return the same
            // column names, and columns missing from one source are filled with ''.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            string strSql = string.Empty;

            if (xmfl == "0")
            {
                strSql = @"
select a.xmid,a.xmmc,a.kcdw_ID,a.kcdw_mc,a.kcdw_zzdj_com,a.kcdw_zzlx_com,a.kcdw_zzzsh,'示例审图机构' as scjg,1 as kcxmType 
from scgl_xmxx as a 
where (gclb_com = 'FK' or gclb_com = 'SK')  and 1=1 ";
                allRecordCount = 0;
                //补充查询语句
                DataUtility.GetSearchClause(list, sps, ref strSql);

                return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);

            }
            else
            {

                // The external source has no qualification columns, so empty strings keep the
                // column set the same as in the local branch.
                strSql = @"
select XMGuid as xmid,XMMC as xmmc,'' as kcdw_ID ,EconCorpName as kcdw_mc,'' as kcdw_zzdj_com,'' as kcdw_zzlx_com,'' as kcdw_zzzsh,CensorCorpName as scjg,2 as kcxmType   
from SGTSC_XMJBXX 
where GCLB = 1 and JGID <> 1
";
                allRecordCount = 0;
                //补充查询语句
                DataUtility.GetSearchClause(list, sps, ref strSql);

                // Search items are appended to the external table's SQL and run on DB_JSST, so
                // they must name columns that exist in SGTSC_XMJBXX.
                return DB_JSST.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
            }
        }

        /// <summary>
        /// 判断是否存在某个勘察项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="KCXMGuid"></param>
        /// <returns></returns>
        public bool ExsitsSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            // True when this project already links to the given survey project, which lets a
            // caller skip a duplicate link.
            string strSql = "select count(1) from SGTSC_SCXM_KCSCXM where XMGuid=@xmid and KCXMGuid=@KCXMGuid ";

            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            sps.Add("@KCXMGuid", KCXMGuid);

            return Convert.ToInt32(DB.ExeSqlForObject(strSql, sps)) > 0;
        }


        /// <summary>
        ///  按照ID读取
        /// </summary>
        public System.Data.DataTable ReadSGTSC_SCXM_KCSCXMByID(string recId)
        {
            // Reads one link row by RecID.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@recId", recId);

            string strSql = "select * from SGTSC_SCXM_KCSCXM where RecID=@recId and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        ///  按照项目和勘察项目读取
        /// </summary>
        public System.Data.DataTable ReadSGTSC_SCXM_KCSCXM(string xmid,string KCXMGuid)
        {
            // Reads the link between one project and one survey project. It is empty when they are
            // not linked.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);
            sps.Add("@KCXMGuid", KCXMGuid);

            string strSql = "select * from SGTSC_SCXM_KCSCXM where XMGuid=@xmid and KCXMGuid =@KCXMGuid and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }


        /// <summary>
        ///  按照项目读取
        /// </summary>
        public System.Data.DataTable ReadSGTSC_SCXM_KCSCXM(string xmid)
        {
            // All survey links of the project, in table shape for editing.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = "select * from SGTSC_SCXM_KCSCXM where XMGuid=@xmid and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }




        /// <summary>
        ///  获取结构
         /// </summary>
        public System.Data.DataTable GetSGTSC_SCXM_KCSCXM()
        {
            // Empty SGTSC_SCXM_KCSCXM table used as the template for new link rows.
            string strSql = "select * from SGTSC_SCXM_KCSCXM where 1=2";

            return DB.ExeSqlForDataTable(strSql, null, "dt");
        }


        /// <summary>
        ///  获取新的ID
        /// </summary>
        public string GetSGTSC_SCXM_KCSCXMID()
        {
            // Next link key is the largest RecID plus one, or 1 on an empty table.
            string sql = " SELECT ISNULL(MAX(RecID), 0) + 1 FROM SGTSC_SCXM_KCSCXM ";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, sps);
        }

        /// <summary>
        ///  保存
        /// </summary>
        public void SubmitSGTSC_SCXM_KCSCXM(System.Data.DataTable dt)
        {
            // Writes link rows through DB.Update, as decided by each row's state.
            string strSql = "select * from SGTSC_SCXM_KCSCXM where 1=2";

            DB.Update(strSql, null, dt);
        }

        /// <summary>
        /// 删除项目勘察相关项目。
        /// </summary>
        /// <param name="recId"></param>
        public void DeleteXmKcxm(string recId)
        {
            // Deletes one link by its RecID.
            string sql = "Delete from SGTSC_SCXM_KCSCXM where RecID = @recId";
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@RecID", recId);
            DB.ExecuteNonQuerySql(sql, sps);
        }


        /// <summary>
        /// 读取SGTSC_SCXM_KCSCXM
        /// </summary>
        public System.Data.DataTable ReadXmKcxm(string xmid)
        {
            // Reads the project's links.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = "select * from SGTSC_SCXM_KCSCXM where XMGuid = @xmid";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        #endregion

        /// <summary>
        /// 读取项目的单体工程图纸信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadDtTzxxByXmid(string xmid)
        {
            // Counts drawings per building and specialty for the project, leaving out Sczy_code
            // '1201'. The WHERE on c.xmid keeps only drawings whose building belongs to this
            // project.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            sps.Add("@xmid", xmid);

            string strSql = @"select b.dtgcmc,Sczy,COUNT(*) as tzCount
                        from scgl_Tzxx as a
                        left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
                        left join scgl_xmxx as c on b.xmid = c.xmid
                        where c.xmid = @xmid and Sczy_code <>'1201'
                        Group by a.dtgcID,b.dtgcmc,a.Sczy_code,Sczy
                        ";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 查询建设单位的免审勘察项目列表
        /// </summary>
        public DataTable RetrieveBadjKcList(System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string jsdwId, string gclb_com)
        {
            // Pages exempt projects (Isexempt=1, state 0) of one construction unit. The gclb_com
            // of the asking project chooses the survey class to show: FJ shows FK and SZ shows SK.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@jsdw_ID", jsdwId);
            allRecordCount = 0;

            string strSql = @"   
 SELECT * FROM 
(
    SELECT a.*
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0 and c.DataState<=40
    WHERE a.state = 0 and a.Isexempt = 1 and a.jsdw_ID=@jsdw_ID
) AS t WHERE 1=1 ";

            
            // Any other class adds no class filter, so every exempt project of that unit is
            // listed.
            switch (gclb_com)
            {
                case "FJ"://房建
                    strSql += " and gclb_com='FK'";
                    break;

                case "SZ":
                    strSql += " and gclb_com='SK' ";
                    break;
                default: break;
            }
            

            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        #region 受理记录及绿建项目
        /// <summary>
        /// 受理记录-工程信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public System.Data.DataTable Readsljl(System.Collections.Generic.List<IDataItem> list)
        {
            // Builds the acceptance-record report with Chinese column headers, one row per project
            // and reviewer and per passing round. Only projects whose round 0 has DataState 100
            // and an acceptor in g_user appear, because g_user is inner-joined. The dates of
            // re-review rounds 1 to 4 are each read from their own join, and only when that
            // round's DataState is 100.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            // 项目类型 is resolved in order: a survey, foundation, pit or green-building class first,
            // then any change project, then FJ or SZ, then a decoration sub-class from 25 to 28,
            // and finally '其他'. The tt join adds one row per assigned reviewer with scr_sf other
            // than 0. The t join adds one row per round with scjl 100 or 70.
            string strSql = @"
select (case a.gclb_com when 'FK' then '房勘' when 'JC' then '基础' when 'JK' then '基坑' when 'SK' then '市勘' when 'LJ' then '绿建' 
	else case Sfbgxm when 1 then '变更' else case a.gclb_com when 'FJ' then '房建' when 'SZ' then '市政' else	
	case a.gczlb_com when 25 then '幕墙' when 26 then '智能'
	when 27 then '装饰'when 28 then '轻型' else '其他'end end end end) as 项目类型
	,bjbh 项目编号,xmmc 项目名称,jsdw_mc 建设单位
,kcdw_mc 勘察单位,sjdw_mc 设计单位,xmdz 建设地点,CONVERT(varchar(100), b.sc_jsrq, 23) 受理时间
,jzmj 总建筑面积,tze '工程投资（万元）',CONVERT(varchar(100),b.yjsffrq, 23) 一审意见出具日期
,CONVERT(varchar(100), p.sc_bsrq, 23) 复审第一轮接审日期,CONVERT(varchar(100), p.sc_hzrq , 23) 复审第一轮意见出具日期
,CONVERT(varchar(100), q.sc_bsrq, 23) 复审第二轮接审日期,CONVERT(varchar(100), q.sc_hzrq, 23) 复审第二轮意见出具日期
,CONVERT(varchar(100), m.sc_bsrq, 23) 复审第三轮接审日期,CONVERT(varchar(100), m.sc_hzrq, 23) 复审第三轮意见出具日期
,CONVERT(varchar(100),n.sc_bsrq, 23) 复审第四轮接审日期,CONVERT(varchar(100),n.sc_hzrq, 23) 复审第四轮意见出具日期
,CONVERT(varchar(100),t.sc_hzrq, 23) 技术性合格日期,CONVERT(varchar(100),gcghxkzrq, 23) 工程规划许可证日期
,CONVERT(varchar(100),a.schg_hgspfrq, 23) 审查合格证审批日期,tt.xm 审查专家名单,jsdw_lxr 报审联系人,f.UserName 受理人
from scgl_xmxx a
left join scgl_sclc b on a.xmid=b.xmid and b.sclc=0 and b.DataState='100'
left join scgl_sclc as p on a.xmid=p.xmid  and p.sclc='1' and p.DataState='100'
left join scgl_sclc as q on a.xmid=q.xmid  and q.sclc='2' and q.DataState='100'
left join scgl_sclc as m on a.xmid=m.xmid  and m.sclc='3' and m.DataState='100'
left join scgl_sclc as n on a.xmid=n.xmid  and n.sclc='4' and n.DataState='100'
inner join g_user f on b.js_jbr= f.UserID
left join (select x.xmid, j.xm from scgl_xmxx x
            inner join scgl_rwfp fp on fp.xmid=x.xmid
            inner join jggl_scry j on j.scrID=fp.scr_ID 
            where fp.scr_sf<>0) tt on a.xmid=tt.xmid
left join(select xx.xmid, lc.sc_hzrq from scgl_xmxx xx
				inner join scgl_sclc lc on xx.xmid=lc.xmid
				where lc.scjl=100 or lc.scjl=70) t on a.xmid=t.xmid
where a.state=0 ";

            // Search clauses are appended before ORDER BY, so they become part of the WHERE.
            DataUtility.GetSearchClause(list, sps, ref strSql);
            // Ordering by xmid keeps rows in the same order as Readsljlhbhs, so row spans can be
            // matched to projects.
            strSql += " order by a.xmid";
            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 受理记录-合并行数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public System.Data.DataTable Readsljlhbhs(System.Collections.Generic.List<IDataItem> list)
        {
            // Counts how many report rows Readsljl produces for each project, as a row span for
            // merging cells. The joins and the WHERE must stay identical to Readsljl, or the spans
            // will not match the rows.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            string strSql = @" 
SELECT  a.xmid,count(*) as hbhs
from scgl_xmxx a
left join scgl_sclc b on a.xmid=b.xmid and b.sclc=0 and b.DataState='100'
left join scgl_sclc as p on a.xmid=p.xmid  and p.sclc='1' and p.DataState='100'
left join scgl_sclc as q on a.xmid=q.xmid  and q.sclc='2' and q.DataState='100'
left join scgl_sclc as m on a.xmid=m.xmid  and m.sclc='3' and m.DataState='100'
left join scgl_sclc as n on a.xmid=n.xmid  and n.sclc='4' and n.DataState='100'
inner join g_user f on b.js_jbr= f.UserID
left join (select x.xmid, j.xm from scgl_xmxx x
            inner join scgl_rwfp fp on fp.xmid=x.xmid
            inner join jggl_scry j on j.scrID=fp.scr_ID 
            where fp.scr_sf<>0) tt on a.xmid=tt.xmid
left join(select xx.xmid, lc.sc_hzrq from scgl_xmxx xx
				inner join scgl_sclc lc on xx.xmid=lc.xmid
				where lc.scjl=100 or lc.scjl=70) t on a.xmid=t.xmid
where a.state=0";

            DataUtility.GetSearchClause(list, sps, ref strSql);
            // GROUP BY xmid follows the appended search clauses, so the same filters apply before
            // counting. ORDER BY xmid matches the report's row order.
            strSql += @" GROUP BY a.xmid
                    order by a.xmid";
            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 绿建项目列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveLJXmjsList(System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            // Pages projects whose first round has DataState 100. c is the project's current round
            // (a.sclc). d is the previous round, or round 0 itself when a.sclc is 0; for example,
            // a.sclc 2 joins round 1 as d. ccyj comes from d's scjl. sfzg shows '' for an
            // unstarted round 0, '一审通过' for a passed round 0, '已整改' for a passed later round, and
            // '整改中' otherwise.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            allRecordCount = 0;

            string strSql = @"   
 SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,ISNULL(a.Sfbgxm,'0') as Sfbgxm,c.sclc AS sclc_com,
    CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
    a.xmdz,a.ssds_com,a.ssqx_com,a.ssjd_com,(isnull(b1.codeinfo,'') + ' ' + isnull(b2.codeinfo,'') + ' ' + isnull(b3.codeinfo,'')) as ssdq,
    a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.ztsjdw_mc,
    case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.RecId,ISNULL(c.DataState,0) AS DataState,e.sc_jsrq,a.rwfp_sjzt,c.sc_sjzt,c.yjsshsjzt,
    c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,
      a.Isexempt,
      CASE d.scjl WHEN 70 THEN '合格' WHEN 100 THEN '合格' WHEN 80 THEN '不合格' ELSE '' END AS ccyj,
      CASE WHEN c.sclc = 0 and c.sc_sjzt = '0' then '' WHEN (c.scjl = '100' or c.scjl='70' )and c.sclc =0 THEN '一审通过'
      WHEN (c.scjl = '100' or c.scjl='70' )and c.sclc >0 THEN '已整改' 
      ELSE '整改中' END AS sfzg
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN SGTSC_Code  AS b1 on a.ssds_com = b1.Code AND b1.CodeType = '所属地市'
    LEFT JOIN SGTSC_Code  AS b2 on a.ssqx_com = b2.Code AND b2.CodeType = '所属区县'
    LEFT JOIN SGTSC_Code  AS b3 on a.ssjd_com = b3.Code AND b3.CodeType = '所属街道'
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid AND a.sclc = c.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid AND d.sclc = case when a.sclc -1 < 0 then 0 ELSE a.sclc-1 END 
    LEFT JOIN scgl_sclc AS e on a.xmid = e.xmid AND e.sclc = '0'
    WHERE a.state = 0 and e.DataState = 100
) AS t WHERE 1=1 ";
            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查询绿建项目的审查记录
        /// </summary>
        public DataTable ReadLJScjlb(string xmid,int sclc_com)
        {
            // Lists the rounds of the project whose sc_sjzt is '100', with the result text and the
            // file name of each round's opinion. Round 0 gives "Ysyjs[<bjbh>].pdf" and round 2
            // gives "Fsyjs[2][<bjbh>].pdf".
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();
            sps.Add("@xmid", xmid);
            sps.Add("@sclc_com", sclc_com);
            string strSql = @" 
SELECT a.xmid,a.sclc,CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS zjsclc,
CASE a.scjl WHEN 80 THEN '整改' WHEN 90 THEN '退审' WHEN 70 THEN '基本通过' WHEN 100 THEN '通过' ELSE '' END AS scjl,
CASE a.sclc WHEN 0 then 'Ysyjs['+bjbh+'].pdf' ELSE 'Fsyjs['+cast(a.sclc AS varchar)+']['+bjbh+'].pdf' END as yjsname
FROM  scgl_sclc as a
LEFT JOIN scgl_xmxx as c on a.xmid=c.xmid
WHERE a.xmid = @xmid and a.sc_sjzt='100'";

            return DB.ExeSqlForDataTable(strSql, sps, "dt");
        }

        /// <summary>
        /// 项目一览表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveLSTZXmxxList(System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            // Same query as RetrieveLJXmjsList with gz_sjzt added. The SQL has no class filter, so
            // any narrowing to one class has to come from the search items in list.
            SqlParameterCollection sps = DB.CreateSqlParameterCollection();

            allRecordCount = 0;

            string strSql = @"   
 SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,ISNULL(a.Sfbgxm,'0') as Sfbgxm,c.sclc AS sclc_com,
    CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
    a.xmdz,a.ssds_com,a.ssqx_com,a.ssjd_com,(isnull(b1.codeinfo,'') + ' ' + isnull(b2.codeinfo,'') + ' ' + isnull(b3.codeinfo,'')) as ssdq,
    a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.ztsjdw_mc,a.gz_sjzt,
    case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.RecId,ISNULL(c.DataState,0) AS DataState,e.sc_jsrq,a.rwfp_sjzt,c.sc_sjzt,c.yjsshsjzt,
    c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,
      a.Isexempt,
      CASE d.scjl WHEN 70 THEN '合格' WHEN 100 THEN '合格' WHEN 80 THEN '不合格' ELSE '' END AS ccyj,
      CASE WHEN c.sclc = 0 and c.sc_sjzt = '0' then '' WHEN (c.scjl = '100' or c.scjl='70' )and c.sclc =0 THEN '一审通过'
      WHEN (c.scjl = '100' or c.scjl='70' )and c.sclc >0 THEN '已整改' 
      ELSE '整改中' END AS sfzg
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN SGTSC_Code  AS b1 on a.ssds_com = b1.Code AND b1.CodeType = '所属地市'
    LEFT JOIN SGTSC_Code  AS b2 on a.ssqx_com = b2.Code AND b2.CodeType = '所属区县'
    LEFT JOIN SGTSC_Code  AS b3 on a.ssjd_com = b3.Code AND b3.CodeType = '所属街道'
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid AND a.sclc = c.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid AND d.sclc = case when a.sclc -1 < 0 then 0 ELSE a.sclc-1 END 
    LEFT JOIN scgl_sclc AS e on a.xmid = e.xmid AND e.sclc = '0'
    WHERE a.state = 0 and e.DataState = 100
) AS t WHERE 1=1 ";
            //补充查询语句
            DataUtility.GetSearchClause(list, sps, ref strSql);

            return DB.ExeSqlForDataTable(strSql, sps, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        #endregion

        #endregion
    }
}
