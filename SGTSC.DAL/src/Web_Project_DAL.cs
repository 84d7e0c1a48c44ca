/*
 * Builds SQL Server queries over project, review-round, code-table and task tables and runs them
 * through the shared DB operator, returning DataTables or a bool for the one update. The list
 * methods share one pattern: a fixed inner query wrapped as a derived table, extra conditions
 * merged in from the caller's search items, then paging and ordering by the operator. The detail
 * methods take a project id and return unpaged rows with code values turned into display text
 * through SGTSC_Code joins. DB must be assigned before any method is called, since every method
 * starts by asking it for a parameter collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SGTSC.Common;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class Web_Project_DAL
    {
        /// <summary>
        /// Database operator used by every method for parameter creation, querying and updating; it
        /// has no default and must be set by the caller before use.
        /// </summary>
        public DBOperator DB { get; set; }
        #region 项目受理
        /// <summary>
        /// 检索项目受理列表
        /// </summary>
        /// <param name="userInfo">当前用户</param>
        /// <param name="list">查询条件</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="pageSize">页面记录数</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="allRecordCount">全部记录数</param>
        /// <returns></returns>
        /// 
        public DataTable ReadXmList_csxm(AppUser userInfo, List<IDataItem> list, string orderby, int pageSize, int pageIndex, out int allRecordCount)
        {
            // The two status parameters pick round-0 review records that are drafts or were
            // returned again; other states are left out of the list.
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@DataState1", XmDataState.草稿);
            parameters.Add("@DataState2", XmDataState.再次退审);
            // The out argument of the final call overwrites this value; the assignment only gives
            // it a value on the way in.
            allRecordCount = 0;
            // The inner query joins only round 0 of scgl_sclc, and because b.DataState is tested
            // in WHERE, a project with no round-0 record never appears; gclb gets '(变更)' appended
            // when Sfbgxm is '1'.
            string sqlquery = @"
SELECT * FROM   
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,CONVERT(varchar(10), b.sc_jsrq, 23) as sc_jsrq,CONVERT(varchar(10), a.gd_jbrq, 23) as gd_jbrq,a.gd_sjzt,b.DataState,a.sclc
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid =b.xmid and b.sclc=0
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType='工程类别'
    WHERE isnull(a.state,0) = 0 and  b.DataState in (@DataState1,@DataState2)  and a.xmid <> '00008079'
) as t
WHERE 1=1 ";
            // The query text is passed by ref together with the same parameter collection, so
            // conditions built from list are written into this text after the outer WHERE 1=1 and
            // can name computed columns such as gclb.
            Bigdesk8.Data.DataUtility.GetSearchClause(list, parameters, ref sqlquery);
            // "t" names the derived table for the operator's paging; orderby, pageSize and
            // pageIndex decide the page returned and allRecordCount receives the total.
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 检索复审工程项目
        /// </summary>
        /// <param name="userInfo">当前用户</param>
        /// <param name="list">查询条件</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="pageSize">页面记录数</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="allRecordCount">全部记录数</param>
        /// <returns></returns>
        /// 
        public DataTable ReadFsXmList(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@DataState1", XmDataState.草稿);
            parameters.Add("@DataState2", XmDataState.再次退审);
            allRecordCount = 0;
            // Joins the review round equal to the project's current sclc and keeps only rounds
            // above 0, so the CASE always yields a label such as '复审第2轮' for sclc 2 here.
            string sqlquery = @"
 SELECT * FROM 
(
     SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
     a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,ISNULL(c.DataState,0) AS DataState,
     CONVERT(varchar(10), c.sc_jsrq, 23) sc_jsrq,c.sc_bsrq,a.rwfp_sjzt,c.yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt,
     a.gd_sjzt,CONVERT(varchar(10), a.gd_jbrq, 23) AS gd_jbrq
     FROM scgl_xmxx AS a
     LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
     LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=a.sclc
     WHERE ISNULL(a.state,0)=0 AND c.DataState in (@DataState1,@DataState2) AND c.sclc>0 AND 1=1 and a.xmid <> '00008079'
) AS t WHERE 1=1  ";
            Bigdesk8.Data.DataUtility.GetSearchClause(list, parameters, ref sqlquery);
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 勘察项目审查(检查审查单位推送项目)
        /// <summary>
        /// 检索项目分配/审查 项目列表
        /// </summary>
        /// <param name="userInfo">当前用户</param>
        /// <param name="list">查询条件</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="pageSize">页面记录数</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="allRecordCount">全部记录数</param>
        /// <returns></returns>
        /// 
        public DataTable ReadXmList_jsxm(AppUser userInfo, List<IDataItem> list, string orderby, int pageSize, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Lists projects whose current round has sc_sjzt 100 and whose task allocation status
            // is null or 0, or whose gz_sjzt is 100; no fixed parameters are added, only those
            // from the search items.
            string sqlquery = @"
SELECT * FROM   
(
    SELECT  a.xmid,a.xmmc,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,
    CONVERT(varchar(10), b.sc_hzrq, 23) as sc_zhzrq
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid =b.xmid and  a.sclc=b.sclc
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType='工程类别'
    WHERE isnull(a.state,0) = 0 and (ISNULL( a.rwfp_sjzt,0)=0 or a.gz_sjzt =100) and b.sc_sjzt=100  and a.xmid <> '00008079'
) as t
WHERE 1=1  ";
            Bigdesk8.Data.DataUtility.GetSearchClause(list, parameters, ref sqlquery);
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        #endregion

        #region 工程项目变更
        /// <summary>
        /// 检索工程项目变更列表
        /// </summary>
        /// <param name="userInfo">当前用户</param>
        /// <param name="list">查询条件</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="pageSize">页面记录数</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="allRecordCount">全部记录数</param>
        /// <returns></returns>
        /// 
        public DataTable ReadXmList_badjxm(AppUser userInfo, List<IDataItem> list, string orderby, int pageSize, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Selects exempt projects (Isexempt 1) with yh_sjzt '100', excluding the FK and SK
            // categories, and adds the district name from the '所属区县' codes as ssqy.
            string sqlquery = @"
SELECT * FROM   
(
    SELECT  a.xmid,a.xmmc,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,
 a.yh_rq,a.yh_sjzt,a.yh_jg,a.Isexempt,a.badjlx,a.ssqx_com,a.ssds_com,d.CodeInfo as ssqy
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid =b.xmid and  a.sclc=b.sclc
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType='工程类别'
        LEFT JOIN SGTSC_Code as d on a.ssqx_com = d.Code and d.CodeType='所属区县'
    WHERE isnull(a.state,0) = 0 and a.Isexempt = 1 and a.yh_sjzt = '100' and a.gclb_com <> 'FK' and a.gclb_com <> 'SK'
) as t
WHERE 1=1  ";
            Bigdesk8.Data.DataUtility.GetSearchClause(list, parameters, ref sqlquery);
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 工程项目信息
        /// <summary>
        /// 检索工程项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // One LEFT JOIN per coded column turns codes into text; the sub-category join matches
            // both the parent category and the sub code, and the organisation name comes from
            // jggl_jgjbqkb by jgID.
            string sqlquery = string.Format(@"
SELECT a.*,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,l.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,
        k.CodeInfo as jsxz,m.CodeInfo as hmlx,b.jgmc
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code   as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code   as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as l on a.ssjd_com = l.Code and l.CodeType = '所属街道'
LEFT JOIN SGTSC_Code   as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code   as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code   as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN SGTSC_Code   as k on a.jsxz_com = k.Code and k.CodeType = '建设性质'
LEFT JOIN SGTSC_Code   as m on a.badjlx = m.Code and m.CodeType = '免于施工图审查项目类型'
LEFT JOIN jggl_jgjbqkb as b on a.jgID=b.jgID 
WHERE a.xmid = @xmid 
");
            return DB.ExeSqlForDataTable(sqlquery, parameters, "dt");
        }


        /// <summary>
        /// 检索工程项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid, string sclc)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            // Adds RecId and bssm from scgl_sclc; because b.sclc is compared in WHERE, rows come
            // back only when the project has a record for the requested round.
            string sqlquery = string.Format(@"
SELECT case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,l.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,k.CodeInfo as jsxz,a.*,b.RecId,b.bssm
FROM scgl_xmxx as a 
LEFT JOIN scgl_sclc   as b on a.xmid=b.xmid
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as l on a.ssjd_com = l.Code and l.CodeType = '所属街道'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code  as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code  as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN SGTSC_Code   as k on a.jsxz_com = k.Code and k.CodeType = '建设性质'
WHERE a.xmid = @xmid and b.sclc=@sclc");
            return DB.ExeSqlForDataTable(sqlquery, parameters, "dt");
        }

        #endregion

        #region 工程项目单体工程

        /// <summary>
        /// 检索单体工程
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgcByXmid(string xmid,string sclc)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            parameters.Add("@sclc", sclc);
            // Returns every single-building row of the project; the sclc argument is not filtered
            // on but echoed back as a constant sclc column on each row, and gclb_com is taken from
            // the parent project.
            string sqlquery= @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,@sclc as sclc
FROM scgl_xmdtgc as a
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and b.CodeType  ='工程子类别' 
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
WHERE a.xmid = @xmid ";
            return DB.ExeSqlForDataTable(sqlquery, parameters, "dt");
        }

        #endregion

        #region GHGS
        /// <summary>
        /// 检索工程项目合同备案信息
        /// </summary>
        /// <param name="xmid">工程项目</param>
        /// <returns></returns>
        /// 
        public DataTable RetrieveXmHtba(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount,string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            //sqlquery的空格很重要 1=1后 和orderby间必须要有空格
            string sqlquery = @" select * from SGTSC_SCXM_HTBA where XMGuid =@xmid and 1=1 ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 检索工程项目合同备案专业表
        /// </summary>
        /// <param name="XMGuid">工程项目</param>
        /// <returns></returns>
        /// 
        public DataTable ReadXmZyb(string XMGuid,string htbaID,string gclb_com,string gczlb_com)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@XMGuid", XMGuid);
            parameters.Add("@htbaID", htbaID);
            parameters.Add("@gclb", GetGclbCode(gclb_com, gczlb_com));
            // Starts from every specialty code under the mapped parent code and left-joins any
            // existing assignment for this project and filing, so unassigned specialties still
            // appear with null person columns, in OrderID order.
            string sqlquery = @"   SELECT @XMGuid as XMGuid,Code as ZYBH,CodeInfo as ZYMC,@htbaID as HTBAID,b.ZYFZRID,b.ZYFZRXM,b.TZSJRID,b.TZSJRXM,b.SHR1,b.SHR2
                            FROM SGTSC_CODE  as a
                            LEFT JOIN  SGTSC_XmZy_Relation as b on a.Code = b.ZYBH and b.HTBAID=@htbaID and b.XMGuid = @XMGuid
                            WHERE a.CodeType='审查专业_省' and  a.ParentCode = @gclb
                            ORDER BY a.OrderID ";
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t");
        }


        /// <summary>
        /// Maps a category code and, for ZX, a sub-category code to the parent code used by the
        /// '审查专业_省' specialties; for example ("ZX","26") gives "6", ("FK",x) gives "1", and any
        /// unlisted pair, such as ("ZX","29"), returns the empty string.
        /// </summary>
        public string GetGclbCode(string gclb_com, string gczlb_com)
        {
            //房建 4 市政 9 勘察 1
            string gclb = string.Empty;
            switch (gclb_com)
            {
                case "FJ":
                    gclb = "4";
                    break;
                case "SZ":
                    gclb = "9";
                    break;
                case "ZX":
                    // The four checks are separate ifs, but at most one can match since they
                    // compare the same value.
                    if (gczlb_com == "25")
                    {
                        gclb = "5";
                    }
                    if (gczlb_com == "26")
                    {
                        gclb = "6";
                    }
                    if (gczlb_com == "27")
                    {
                        gclb = "7";
                    }
                    if (gczlb_com == "28")
                    {
                        gclb = "8";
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
                default: break;
            }
            return gclb;
        }


        #endregion

        #region 审查管理

        /// <summary>
        /// 检索项目单体工程
        /// </summary>
        /// <param name="xmid">工程项目id</param>
        /// <returns></returns>
        /// 
        public DataTable RetrieveXmdtgc(int pageSize, int pageIndex, string orderby, out int allRecordCount,string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // The sub-category join also requires the project's gclb_com as ParentCode, so a sub
            // code shared by several categories resolves to the one under this project's category.
            string sqlquery = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and c.gclb_com=b.ParentCode and b.CodeType  ='工程子类别'
WHERE a.xmid = @xmid ";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public DataTable RetrieveXmKcxmList(int pageSize, int pageIndex, string orderby, out int allRecordCount,string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            string sqlquery = @"
select *  from SGTSC_SCXM_KCSCXM as a
where a.XMGuid =@xmid  ";
            allRecordCount = 0;
            // Rows come straight from SGTSC_SCXM_KCSCXM for the project, paged and ordered by the
            // operator.
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// 检索项目所选专业的审查结论
        /// </summary>
        /// <param name="userInfo">当前用户</param>
        /// <param name="xmid">工程项目编号</param>
        /// <param name="pageSize">页面记录数</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="allRecordCount">全部记录数</param>
        public DataTable RetrieveXMsczy(AppUser userInfo,int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid, string sclc)
        {
            // These fragments are built as text and spliced into the query below, so column names
            // come from the round number rather than from parameters.
            string sclx_case = string.Empty;
            string sclx_join_str1 = string.Empty;
            string sclx_join_str2 = string.Empty;
            string sclx_join_str3 = string.Empty;
            string cs_str = string.Empty;
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@sclx_sgtsc", Sclx.施工图审查.ToString());
            parameters.Add("@sclx_xfsc", Sclx.消防审查.ToString());
            parameters.Add("@sclx_mfsc", Sclx.人防审查.ToString());
            parameters.Add("@xmid", xmid);
            // Convert.ToInt16 throws if sclc is not numeric; the value used everywhere is the
            // previous round, sclc minus one.
            parameters.Add("@sclc", (Convert.ToInt16(sclc)-1));

            // The loop runs exactly once, for i = sclc - 1: sclc "1" gives i 0, the column 一审审查结论
            // and cs_str "[0],"; sclc "3" gives i 2, the column 复审第2轮审查结论 and cs_str "[2],".
            for (int i = Convert.ToInt16(sclc)-1; i < Convert.ToInt16(sclc) ; i++)
            {
                if (i == 0)
                {
                    // Results 80, 90 and 100 map to 整改, 退审 and 合格; any other stored value gives
                    // null.
                    sclx_case = sclx_case + ",(CASE c.[" + i.ToString() + "] WHEN 80 THEN '整改' WHEN 90 THEN  '退审' WHEN 100 THEN '合格' END) AS  一审审查结论";
                    cs_str = cs_str + "[" + i.ToString() + "],";
                }
                else
                {
                    sclx_case = sclx_case + ",(CASE c.[" + i.ToString() + "] WHEN 80 THEN '整改' WHEN 90 THEN  '退审' WHEN 100 THEN '合格' END) AS 复审第" + i.ToString() + "轮审查结论";
                    cs_str = cs_str + "[" + i.ToString() + "],";
                }
            }
            // True whenever the loop ran, which is always once sclc parsed.
            if (sclx_case.Length > 0)
            {
                // Drops the trailing comma, so "[2]," becomes "[2]" for the PIVOT column list and
                // the null test.
                cs_str = cs_str.Substring(0, cs_str.Length - 1);
                // Pivots scgl_scjlb so each round becomes a column holding MAX(scjl) per project,
                // specialty and review type; only rows whose first two scr_sf characters are equal
                // feed it, and the join keeps the construction-drawing review type.
                sclx_join_str1 = @"
left join 
(
SELECT a.* FROM (select scjl,xmid,xmsczy_com,Sclx,sclc from scgl_scjlb where SUBSTRING(scr_sf,1,1) = SUBSTRING(scr_sf,2,1)) as t 
pivot( MAX(scjl) FOR sclc IN (" + cs_str + @")) a 
) as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.Sclx = @sclx_sgtsc ";
                // Same pivot for the fire review type, but fed only by rows whose scr_sf starts
                // with 1.
                sclx_join_str2 = @"
left join 
(
SELECT a.* FROM (select scjl,xmid,xmsczy_com,Sclx,sclc from scgl_scjlb where SUBSTRING(scr_sf,1,1) =1) as t 
pivot( MAX(scjl) FOR sclc IN (" + cs_str + @")) a 
) as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.Sclx = @sclx_xfsc ";
                // Same pivot and scr_sf filter as the first join, matched to the civil-defence
                // review type.
                sclx_join_str3 = @"
left join 
(
SELECT a.* FROM (select scjl,xmid,xmsczy_com,Sclx,sclc from scgl_scjlb where SUBSTRING(scr_sf,1,1) = SUBSTRING(scr_sf,2,1)) as t 
pivot( MAX(scjl) FOR sclc IN (" + cs_str + @")) a 
) as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.Sclx = @sclx_mfsc ";
            }
            // Three branches, one per review type, are combined with UNION ALL; each keeps only
            // specialties with a result in the selected round, and the fire and civil-defence
            // names have '审查' removed.
            var sqlquery = @"
select distinct b.CodeInfo as  专业名称
" + sclx_case + @"
from scgl_rwfp as a
left join SGTSC_Code as b on a.xmsczy_com = b.Code and b.CodeType = '审查专业'
" + sclx_join_str1 + @"
where a.xmid = @xmid  and a.Sclx=@sclx_sgtsc  and  c." + cs_str + @" is not null
union all
select distinct replace (b.CodeInfo,'审查','') as  专业名称
" + sclx_case + @"
from scgl_rwfp as a
left join SGTSC_Code as b on a.xmsczy_com = b.Code and b.CodeType = '消防_任务分配专业'
" + sclx_join_str2 + @"
where a.xmid = @xmid  and a.Sclx=@sclx_xfsc  and  c." + cs_str + @" is not null
union all
select distinct replace (b.CodeInfo,'审查','') as  专业名称
" + sclx_case + @"
from scgl_rwfp as a
left join SGTSC_Code as b on a.xmsczy_com = b.Code and b.CodeType = '人防_任务分配专业'
" + sclx_join_str3 + @"
where a.xmid = @xmid  and a.Sclx=@sclx_mfsc  and  c." + cs_str + @" is not null
";
            allRecordCount = 0;
            return DB.ExeSqlForDataTable(sqlquery, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        #endregion
        #region 投资审查相关
        /// <summary>
        /// 更新投资信息表
        /// </summary>
        /// <param name="tzxxId"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        public bool UpdateTzxx(string tzxxId,int sclc,string json)
        {
            // The JSON must deserialize to a table; only its first row is copied, and the update
            // runs only when it holds more than one row, otherwise the method returns false
            // without touching the database.
            var jsonDt = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(json);
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            if (jsonDt.Rows.Count > 1)
            {
                string sqlquery = "select * from scgl_Tzxx where TzxxID = @TzxxID and sclc = @sclc";
                parameters.Add("@TzxxID", tzxxId);
                parameters.Add("@sclc", sclc);
                // Loads the stored record for this id and round; a matching row must exist because
                // Rows[0] is read directly.
                var dt = DB.ExeSqlForDataTable(sqlquery, parameters,"t");
                // Copies the first JSON row's values onto the loaded row, then stamps Tzscrq with
                // the current time.
                Bigdesk8.Data.DataUtility.ToDataRow(jsonDt.Rows[0], dt.Rows[0]);
                dt.Rows[0]["Tzscrq"] = DateTime.Now;
                // Writes the changed row back using the same select text and parameters, and
                // returns the operator's result.
                return DB.Update(sqlquery, parameters, dt);
            }
            return false;
        }
        #endregion
    }
}
