/*
 * Reads project review data from SQL Server tables through one shared DBOperator and shapes it
 * into DataTables for a data-exchange push. The listing methods select projects that pass fixed
 * screening conditions. They tag each project as pushed (100) or not (0) according to whether a
 * row for its xmid exists in SGTSC_DataExRealation. The export methods take an xmid and a
 * caller-supplied xmtybsm and return row sets whose columns are renamed, recoded or joined to
 * SGTSC_Code. Several methods first call ReadXmxx and read its first row, and the relation table
 * is read, numbered, updated and deleted here too.
 */
namespace SGTSC.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using Bigdesk8.Data;
    using Bigdesk8.Security;
    using Bigdesk8;

    using SGTSC.Common;


    /// <summary>
    /// Holds no state besides DB; each method builds its SQL text and a fresh
    /// SqlParameterCollection locally, so one instance can serve many calls as long as DB stays
    /// assigned.
    /// </summary>
    public class Sjts_DAL
    {
        /// <summary>
        /// Must be assigned before any database method runs, because every query, update and delete
        /// goes through it. GetLxxmxx and GetGclbCode never touch it.
        /// </summary>
        public DBOperator DB { get; set; }

        #region 数据同步

        #region 获取设计数据记录数量

        /// <summary>
        /// 获取设计数据记录数量
        /// </summary>
        /// <param name="list"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetDataExchangeCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            // Counts the same union that RetrieveDataExchage pages through, so the branch
            // conditions in both methods must be edited together or the totals and the page
            // contents will disagree. The first branch takes round-0 (sclc=0) projects with scjl
            // 90 and a nonzero schg_spsjzt. The second takes projects whose current round has scjl
            // 70 or 100, excluding the listed gclb_com codes and gczlb_com 29, not flagged Sfbgxm,
            // and with schg_spsjzt and kcsjryCheck_sjzt at 100. Both branches also require state
            // 0, sfBIM 0 (null counts as 0) and either Isjsfwxm 0 or jsfwsfzz '1'.
            string sqlText = @"
SELECT COUNT(*) FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case ISNULL(d.xmid,0) when 0 then 0 else 100 end as sjts_sjzt,d.tsrq,a.kcsjryCheck_sjzt,a.Isjsfwxm 
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation as d ON a.xmid = d.xmid 
    WHERE b.sclc=0 and b.scjl=90 and a.schg_spsjzt <> 0 and a.state = 0  and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1') and isnull(a.sfBIM,0) =0
    UNION 
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case ISNULL(d.xmid,0) when 0 then 0 else 100 end as sjts_sjzt,d.tsrq,a.kcsjryCheck_sjzt,a.Isjsfwxm 
          ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
          ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc 
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation as d ON a.xmid = d.xmid 
    WHERE  (b.scjl = 70 or b.scjl = 100) AND a.gclb_com not in ('LJ','JC','JK','XFZX')  AND ISNULL(a.gczlb_com,'') <> '29' AND ISNULL(Sfbgxm,'0') <> '1' AND a.schg_spsjzt = 100 AND a.state = 0 AND kcsjryCheck_sjzt=100
            and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1') and isnull(a.sfBIM,0) =0
) AS t WHERE 1=1";

            // Any type other than "wts" or "yts", null included, matches no case, so no status
            // filter is added and the count covers pushed and unpushed projects alike.
            switch(type)
            {
                // sjts_sjzt is 0 when no SGTSC_DataExRealation row exists for the xmid, so this
                // keeps only projects with no push record.
                case "wts":
                    //未推送
                    sqlText += " and t.sjts_sjzt = 0 ";
                    break;
                // 100 means a relation row exists for the xmid.
                case "yts":
                    //已推送
                    sqlText += " and t.sjts_sjzt = 100 ";
                    break;
            }
            // The caller's search items are merged into sqlText, which is passed by ref, and into
            // params1. The trailing "WHERE 1=1" lets every extra condition be appended as a plain
            // " and ..." fragment.
            DataUtility.GetSearchClause(list, params1, ref sqlText);
            // ExeSqlForString hands back the COUNT(*) value as text, and int.Parse turns it back
            // into a number, for example "42" into 42.
            return int.Parse(DB.ExeSqlForString(sqlText, params1));
        }
        #endregion

        #region 获取设计数据

        /// <summary>
        /// 获取设计数据
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable RetrieveDataExchage(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            // Set up front to satisfy the out rule; the paging call at the end supplies the real
            // total.
            allRecordCount = 0;
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();

            // Uses the same two branches and filters as GetDataExchangeCount and adds display
            // columns. The round label is '一审' for round 0 and otherwise '复审第' + round + '轮', so
            // round 2 reads 复审第2轮. gclb gets '(变更)' appended to the code text when Sfbgxm is '1'.
            // jg_xmid and tsrq come from the relation row and are null for unpushed projects.
            string sqlText = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.gczlb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,CASE ISNULL(d.xmid,0) WHEN 0 THEN 0 ELSE 100 END AS sjts_sjzt,a.Isjsfwxm,
           b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(b.sclc AS varchar)+'轮' END AS sclc,d.jg_xmid,d.tsrq,a.schg_hgspfrq,a.kcsjryCheck_sjzt
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid and a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  AS c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation AS d ON a.xmid = d.xmid 
    WHERE b.sclc=0 AND b.scjl=90 AND a.schg_spsjzt <> 0 AND a.state = 0 and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1') and isnull(a.sfBIM,0) =0
    UNION 
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.gczlb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,CASE ISNULL(d.xmid,0) WHEN 0 THEN 0 ELSE 100 END AS sjts_sjzt,a.Isjsfwxm,
           b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(b.sclc AS varchar)+'轮' END AS sclc,d.jg_xmid,d.tsrq,a.schg_hgspfrq,a.kcsjryCheck_sjzt
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid and a.sclc=b.sclc 
    LEFT JOIN SGTSC_Code  AS c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation AS d ON a.xmid = d.xmid 
    WHERE  (b.scjl = 70 or b.scjl = 100) AND a.gclb_com not in ('LJ','JC','JK','XFZX')  AND ISNULL(a.gczlb_com,'') <> '29' AND ISNULL(Sfbgxm,'0') <> '1'  AND a.schg_spsjzt = 100 AND a.state = 0 AND  kcsjryCheck_sjzt=100
            and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1') and isnull(a.sfBIM,0) =0
) AS t WHERE 1=1 ";

            // Merges the caller's search items into sqlText and params1; the sort rule below reads
            // one of those same items.
            DataUtility.GetSearchClause(list, params1, ref sqlText);

            //增加按推送时间排序
            if (((IShowDataItem)DataUtility.GetDataItem(list, "sjts_sjzt")).ItemData == "0")
            {
                // When the sjts_sjzt search item is "0", the listed projects have no relation row
                // and therefore a null tsrq. Rows are sorted by schg_hgspfrq, newest first,
                // instead.
                orderby = " schg_hgspfrq desc ";
            }
            else {
                // Any other value sorts by push time, newest first. On both branches the orderby
                // value passed by the caller is replaced.
                orderby = " tsrq desc ";
            }

            // The union is wrapped as derived table t, and that alias goes to the paging overload
            // together with the order clause, page size and page index. The overload also fills
            // allRecordCount.
            return DB.ExeSqlForDataTable(sqlText, params1, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 获取项目ID

        /// <summary>
        /// 获取项目ID
        /// </summary>
        /// <returns></returns>
        public DataTable Read_jgxmid(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            // Unlike the listing queries, this union has no state, Sfbgxm, sfBIM or category
            // exclusions. The first branch joins scgl_sclc on xmid alone and keeps round-0 rows
            // with scjl 90. The second branch joins on the project's current round and keeps scjl
            // 70 or 100. Both require a nonzero schg_spsjzt, and the outer filter then keeps only
            // @xmid.
            string sqlText = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.gclb_com,c.CodeInfo as gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case ISNULL(d.xmid,0) when 0 then 0 else 100 end as sjts_sjzt,
    b.sclc as sclc_com,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,d.jg_xmid,d.tsrq
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation as d ON a.xmid = d.xmid 
    WHERE b.sclc=0 and b.scjl=90 and a.schg_spsjzt <> 0 
    UNION 
    SELECT a.xmid,a.xmmc,a.gclb_com,c.CodeInfo as gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case ISNULL(d.xmid,0) when 0 then 0 else 100 end as sjts_sjzt,
    b.sclc as sclc_com,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,d.jg_xmid,d.tsrq
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN SGTSC_DataExRealation as d ON a.xmid = d.xmid 
    WHERE  (b.scjl = 70 or b.scjl = 100) and a.schg_spsjzt <> 0 
) as t WHERE 1=1 and xmid = @xmid ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取项目信息

        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            // Returns all scgl_xmxx columns for the project plus display names looked up in
            // SGTSC_Code by CodeType. The 工程子类别 lookup matches both ParentCode and Code, so the
            // same gczlb_com under another gclb_com finds no name. Left joins keep the project row
            // even when a code or the jggl_jgjbqkb record is absent.
            string sqlText = @"
SELECT d.CodeInfo as gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,l.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,a.*,b.jgmc
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code   as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code   as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as l on a.ssjd_com = l.Code and l.CodeType = '所属街道'
LEFT JOIN SGTSC_Code   as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code   as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code   as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN jggl_jgjbqkb as b on a.jgID=b.jgID 
WHERE a.xmid = @xmid ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取审查项目XML信息

        /// <summary>
        /// 获取审查项目XML信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetXmxx(string xmid)
        {
            // Only the first row is read; an xmid with no scgl_xmxx row leaves dt empty, and
            // Rows[0] then throws.
            DataTable dt = ReadXmxx(xmid);

            string gclb_com = Utilities.ToString2(dt.Rows[0]["gclb_com"]);//工程类别
            string SBGCLB = string.Empty;//上部工程类别
            // FK maps to "01", SK maps to "02", and any other category maps to null; the result is
            // sent as @Code.
            if (gclb_com == "FK")
            {
                SBGCLB = "01";
            }
            else if (gclb_com == "SK")
            {
                SBGCLB = "02";
            }
            else {
                SBGCLB = null;
            }

            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            // @Code drives the o subquery: a 上部工程类别 code row with that Code fills SBGCLB. When
            // nothing matches, the left join leaves SBGCLB null and the project row is still
            // returned.
            params1.Add("@Code", SBGCLB);

            // Widens the project row with the current round's conclusion as text: 80 gives 整改, 70
            // or 100 give 合格, 90 gives 退审, and any other value or no round gives 未审查. Joins a0 to
            // a3 add dates from rounds 0 to 3, for example a2.sc_bsrq becomes QYHFRQ2, and later
            // rounds are not reported. GCDJ uses the 勘察等级 text for FK, SK and JK and the 设计等级 text
            // otherwise. Several HTBA rows for one XMGuid repeat the project row once per HTBA
            // row.
            string sqlText = @"
SELECT o.SBGCLB,a0.sc_jsrq,a.sclc as fscs,case j.scjl when 80 then '整改' when 70  then '合格' when 100 then '合格' when 90 then '退审' else '未审查' end as scjl,j.sc_hzrq,c.HTXMMC,c.HTBAH,c.KCSJDW,c.XMFZR,c.DWSJDJ,c.DWSJDJ_TXT,c.XMNum,c.TYSHXYDM,c.SFZH,c.XMFZRZYMC,d.CodeInfo as gclb,i.CodeInfo as gczlb,a.jnmb as Jnmb,a.jnname1,a.jnname2,a.jnname3,a.jnname4,a.jnname5,l.CodeInfo as sssf,e.CodeInfo as ssds,f.CodeInfo as ssqx,p.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,a.*,b.jgmc,
case a.gclb_com when 'FK' then n.GCDJ when 'SK' then n.GCDJ when 'JK' then n.GCDJ else m.GCDJ end as GCDJ,
a0.sc_hzrq as SCJSSJ,
a1.sc_hzrq AS CFSYJRQ1,
a1.sc_bsrq AS QYHFRQ1,
a2.sc_hzrq AS CFSYJRQ2,
a2.sc_bsrq AS QYHFRQ2,
a3.sc_hzrq AS CFSYJRQ3,
a3.sc_bsrq AS QYHFRQ3
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code   as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code   as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as p on a.ssjd_com = p.Code and p.CodeType = '所属街道'
LEFT JOIN SGTSC_Code   as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code   as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code   as k on a.jnmb = k.Code and k.CodeType = '节能目标'
LEFT JOIN SGTSC_Code   as l on a.sssf_com = l.Code and l.CodeType = '所属省份'
LEFT JOIN SGTSC_Code   as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN jggl_jgjbqkb as b on a.jgID=b.jgID
LEFT JOIN SGTSC_SCXM_HTBA as c on a.xmid = c.XMGuid 
LEFT JOIN scgl_sclc as j on a.xmid = j.xmid and a.sclc = j.sclc
LEFT JOIN scgl_sclc as a0 on a.xmid =a0.xmid and a0.sclc = 0
LEFT JOIN scgl_sclc as a1 on a.xmid =a1.xmid and a1.sclc = 1
LEFT JOIN scgl_sclc as a2 on a.xmid =a2.xmid and a2.sclc = 2
LEFT JOIN scgl_sclc as a3 on a.xmid =a3.xmid and a3.sclc = 3
LEFT JOIN 
(
    SELECT a.Code, a.CodeInfo as GCDJ  
    FROM SGTSC_Code as a 
    WHERE a.CodeType ='设计等级'
   
) as m on a.sjdj_com = m.Code 
LEFT JOIN 
(
    SELECT a.Code, a.CodeInfo as GCDJ  
    FROM SGTSC_Code as a 
    WHERE a.CodeType ='勘察等级'
   
) as n on a.kcdj_com = n.Code 
LEFT JOIN 
(
    SELECT a.Code, a.CodeInfo as SBGCLB 
    FROM SGTSC_Code as a 
    WHERE a.CodeType ='上部工程类别' and a.Code =@Code 
) as o on  o.Code =@Code
WHERE a.xmid = @xmid ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取项目参审人员信息(主审和专业审查人)

        /// <summary>
        /// 获取项目参审人员信息(主审和专业审查人)
        /// </summary>
        /// <returns></returns>
        public DataTable GetSczyxx(string xmid, string zybh)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@ZYBH", zybh);
            // Limits rows to the text of Sclx.收件, both for the outer scgl_rwfp rows and for the
            // two reviewer joins.
            params1.Add("@Sclx", Sclx.收件.ToString());

            // Returns specialty zybh of one project, pairing each task row with its scr_sf '1'
            // reviewer (scr1) and scr_sf '2' reviewer (scr2), plus the QTS counts from
            // SGTSC_XmZy_Relation. Each label reads name[ZYMC zydj], where zydj is 一级 or 二级 from
            // zydj_com 1 or 2. Any null part makes the whole label null under SQL Server's default
            // + concatenation. zydj comes from the task row's own scr_ID (h joins a.scr_ID), so
            // differing grades yield separate rows despite DISTINCT.
            string sqlText = @"
                        SELECT  t.CSPSGSQTS,t.CSGRQTS,t.CZRQQTS,t.CSGGJTQTS,t.CSDLQTS,t.CSQLQTS,t.CSHJWSQTS,t.CSYLLHQTS,t.DJKCQTS,t.JKZHQTS,t.DJCLQTS,t.CSKCQTS,t.JGSJQTS,t.KCDJJCQTS,t.FWKZSJQTS,t.JGJDJGQTS,t.JZSJQTS,t.JZFHQTS,t.JZJNQTS,t.JZSBQTS,t.ZYMC,t.ZYFZRXM,t.TZSJRXM,t.FXYZAQYHS,t.WFQTS,t.WFQBS,t.ZYBH,t.xmid,t.scr1 +'['+t.ZYMC+' '+t.zydj+']' as scr1,t.scr2 +'['+t.ZYMC+' '+t.zydj+']' as scr2 from
                            (
								SELECT DISTINCT g.CSPSGSQTS,g.CSGRQTS,g.CZRQQTS,g.CSGGJTQTS,g.CSDLQTS,g.CSQLQTS,g.CSHJWSQTS,g.CSYLLHQTS,g.DJKCQTS,g.JKZHQTS,g.DJCLQTS,g.CSKCQTS,g.JGSJQTS,g.KCDJJCQTS,g.FWKZSJQTS,g.JGJDJGQTS,g.JZSJQTS,g.JZFHQTS,g.JZJNQTS,g.JZSBQTS,g.ZYMC,g.ZYFZRXM,g.TZSJRXM,g.FXYZAQYHS,g.WFQTS,g.WFQBS,g.ZYBH,a.xmid,e.xm as scr1,f.xm as scr2,case h.zydj_com when 1 then '一级' when 2 then '二级' end as zydj
								FROM scgl_rwfp as a
								LEFT JOIN scgl_rwfp as b on a.xmid = b.xmid AND a.xmsczy_com =b.xmsczy_com AND b.scr_sf= '1'  and b.Sclx=@Sclx
								LEFT JOIN  scgl_rwfp as c on a.xmid = c.xmid AND a.xmsczy_com =c.xmsczy_com AND c.scr_sf= '2'  and c.Sclx=@Sclx
								LEFT JOIN  jggl_scry as e  on b.scr_ID = e.scrID
								LEFT JOIN  jggl_scry as f  on c.scr_ID = f.scrID
								LEFT JOIN  SGTSC_XmZy_Relation as g on a.xmid = g.XMGuid AND a.xmsczy_com = g.ZYBH
								LEFT JOIN  jggl_scryzy as h on a.scr_ID = h.scrID 
                                where   a.Sclx=@Sclx
                            ) as t 
                        WHERE 1=1 AND xmid = @xmid AND ZYBH = @ZYBH
                            ";
            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取项目专业协同人员信息
        /// <summary>
        /// 获取项目专业协同人员信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="zzjgdm"></param>
        /// <returns></returns>
        public DataTable GetTyxmbsmInXmxxs(string xmid, string zzjgdm)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@zzjgdm", zzjgdm);

            // Proposes the next identifier for a project's contract number. The top 1 query takes
            // jgrdzsh, XMNum and zzjgdm for @xmid and then collects every project sharing that
            // XMNum with its jg_xmid. Only rows whose jg_xmid is null or longer than 20 characters
            // count, and the greatest last-three-character suffix among them is incremented.
            // Suffixes 003 and 007 give jgrdzsh-XMNum-TX-008, and all-null suffixes give 001. A
            // suffix of 999 becomes 1000, which RIGHT cuts to 000. A zzjgdm that differs from the
            // project's returns no row.
            string sqlText = @"
select jgmc,XMNum,jgrdzsh,tyxmbsm,(jgrdzsh + '-' + XMNum + '-TX-' + RIGHT('000' + cast((isnull(RIGHT(tyxmbsm,3),0)+1) as varchar),3)) as nextbsm from 
(
	select MAX(RIGHT(jg_xmid,3)) as tyxmbsm,XMNum,jgrdzsh,jgmc from 
	(
		select t.jgmc,t.zzjgdm,t.jgrdzsh,t.XMNum,t1.XMGuid,t2.jg_xmid from 
		(
			select top 1 b.jgrdzsh,c.XMNum,b.zzjgdm,b.jgmc from scgl_xmxx as a
			left join jggl_jgjbqkb as b on a.jgID = b.jgID
			left join SGTSC_SCXM_HTBA as c on a.xmid = c.XMGuid
			where a.xmid = @xmid
		) as t
		left join SGTSC_SCXM_HTBA as t1 on t.XMNum = t1.XMNum
		left join SGTSC_DataExRealation as t2 on t1.XMGuid = t2.xmid
		where t.zzjgdm=@zzjgdm
	) as tt 
	where jg_xmid is null or LEN(jg_xmid) > 20 
	group by XMNum,jgrdzsh,jgmc
) as ttt";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取立项项目信息

        /// <summary>
        /// 获取立项项目信息
        /// </summary>
        /// <param name="prjNum"></param>
        /// <param name="jgmc"></param>
        /// <returns></returns>
        public DataTable GetLxxmxx(string prjNum, string jgmc)
        {
            return new DataTable("TBProjectInfo");
        }
        #endregion

        #region 获取项目基本信息

        /// <summary>
        /// 获取项目基本信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmtybsm"></param>
        /// <param name="jgmc"></param>
        /// <param name="jgzzjgdm"></param>
        /// <param name="prjNum"></param>
        /// <returns></returns>
        public DataTable GetXmjbxx(string xmid, string xmtybsm, string jgmc, string jgzzjgdm, string prjNum, string WorkUser)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();

            //获取当前项目工程类别
            DataTable dt = ReadXmxx(xmid);
            // ReadXmxx must return at least one row; its first row supplies the category, the
            // subcategory and qtkzsnyly for the codes chosen below.
            string gclb_com = Utilities.ToString2(dt.Rows[0]["gclb_com"]);
            string gczlb_com = Utilities.ToString2(dt.Rows[0]["gczlb_com"]);//工程子类别

            //定义建筑类别（JZLB）、上部工程类别（SBGCLB）、空调系统（KZS_）
            string JZLB = string.Empty;
            // JZLB and SBGCLB stay empty strings for any gclb_com not handled below, and for
            // handled categories whose gczlb_com has no case.
            string SBGCLB = string.Empty;
            // Holds one flag per energy source that qtkzsnyly can list. Only FJ projects set these
            // flags; every other category returns all nine as false.
            bool KZS_TYNGR = false, KZS_TYNGF = false, KZS_DXS = false, KZS_DBS = false, KZS_TR = false, KZS_HS = false
                , KZS_FN = false, KZS_NONE = false, KZS_KQYRBRSXT = false;
            // For FJ, JZLB is chosen from gczlb_com 15, 16 or 17; any other subcategory leaves it
            // empty.
            if (gclb_com == "FJ")
            {
                //建筑类别：民用建筑-居住,民用建筑-公共-公共建筑,民用建筑-公共-工业建筑(宾馆、公寓、别墅)
                switch (gczlb_com)
                {
                    case "15":
                        JZLB = "JZ";
                        break;
                    case "16":
                        JZLB = "GG";
                        break;
                    case "17":
                        JZLB = "GY";
                        break;
                }

                string KZSNYLY = Utilities.ToString2(dt.Rows[0]["qtkzsnyly"]);
                // qtkzsnyly is a '|'-separated list, so '地下水|风能' sets KZS_DXS and KZS_FN. Matching
                // is exact: entries with extra spaces or unknown text set nothing, and repeated
                // entries are harmless.
                string[] KZSNYLYS = KZSNYLY.Split('|');
                for (int i = 0; i < KZSNYLYS.Length; i++)
                {
                    switch (KZSNYLYS[i])
                    {
                        case "太阳能光热应用":
                            KZS_TYNGR = true;
                            break;
                        case "地下水":
                            KZS_DXS = true;
                            break;
                        case "地表水":
                            KZS_DBS = true;
                            break;
                        case "土壤":
                            KZS_TR = true;
                            break;
                        case "海水":
                            KZS_HS = true;
                            break;
                        case "风能":
                            KZS_FN = true;
                            break;
                        case "太阳能光伏应用":
                            KZS_TYNGF = true;
                            break;
                        case "空气源热泵热水系统":
                            KZS_KQYRBRSXT = true;
                            break;
                        // KZS_NONE is set independently of the others, so a list holding '无' and
                        // another source sets both flags.
                        case "无":
                            KZS_NONE = true;
                            break;
                    }
                }
            }
            else if (gclb_com == "FK")//勘察
            {
                // FK and SK share JZLB YTKC and differ only in SBGCLB, the same 01/02 split that
                // GetXmxx uses for @Code.
                SBGCLB = "01";
                JZLB = "YTKC";
            }
            else if (gclb_com == "SK")
            {
                SBGCLB = "02";
                JZLB = "YTKC";
            }
            else if (gclb_com == "SZ")//市政
            {
                // For SZ, subcategories 01 to 10 map one-to-one onto JZLB codes; anything else
                // leaves JZLB empty.
                switch (gczlb_com)
                {
                    case "01":
                        JZLB = "JS";
                        break;
                    case "02":
                        JZLB = "PS";
                        break;
                    case "03":
                        JZLB = "DL";
                        break;
                    case "04":
                        JZLB = "QL";
                        break;
                    case "05":
                        JZLB = "CSSD";
                        break;
                    case "06":
                        JZLB = "CZRQ";
                        break;
                    case "07":
                        JZLB = "GDJT";
                        break;
                    case "08":
                        JZLB = "HJWS";
                        break;
                    case "09":
                        JZLB = "RL";
                        break;
                    case "10":
                        JZLB = "ZHGL";
                        break;
                }
            }
            else if (gclb_com == "ZX")
            {
                // For ZX, subcategories 25 to 28 map to JZLB codes. The query's GCLB for ZX is the
                // last character of gczlb_com, so 26 gives 6, which agrees with GetGclbCode.
                switch (gczlb_com)
                {
                    case "25":
                        JZLB = "NQ";
                        break;
                    case "26":
                        JZLB = "ZNH";
                        break;
                    case "27":
                        JZLB = "ZS";
                        break;
                    case "28":
                        JZLB = "QXGJG";
                        break;
                }
            }
            else if (gclb_com == "JK")
            {
                // For JK, the subcategory code is passed straight through as SBGCLB.
                SBGCLB = gczlb_com;
                JZLB = "YTSJ";
            }

            #region 查询参数
            params1.Add("@XMTYBSM", xmtybsm);
            params1.Add("@jgzzjgdm", jgzzjgdm);
            // The province code and the drawing-type value are fixed, so every returned row
            // carries the same SSSF and Xmtzlx.
            params1.Add("@SSSF", "320000");
            params1.Add("@Xmtzlx", "PDF");
            params1.Add("@jgmc", jgmc);
            params1.Add("@PrjNum", prjNum);
            params1.Add("@xmid", xmid);
            params1.Add("@JZLB", JZLB);
            params1.Add("@SBGCLB", SBGCLB);
            params1.Add("@KZS_TYNGR", KZS_TYNGR);
            params1.Add("@KZS_DXS", KZS_DXS);
            params1.Add("@KZS_DBS", KZS_DBS);
            params1.Add("@KZS_TR", KZS_TR);
            params1.Add("@KZS_HS", KZS_HS);
            params1.Add("@KZS_FN", KZS_FN);
            params1.Add("@KZS_TYNGF", KZS_TYNGF);
            params1.Add("@KZS_NONE", KZS_NONE);
            params1.Add("@KZS_KQYRBRSXT", KZS_KQYRBRSXT);
            params1.Add("@SCJBR", WorkUser);
            #endregion

            // Mixes scgl_xmxx columns with the computed parameters. GCLB repeats GetGclbCode's
            // mapping in SQL, but an unmatched category gives null here, where GetGclbCode returns
            // an empty string, and ZX takes the last character of any subcategory. GCDJ becomes 1,
            // 2 or 3 from the text 大型/中型/小型 (设计等级) or 甲级/乙级/丙级 (勘察等级, used for FK, SK and JK), and
            // any other text gives null. JSYDGHXKZ and JSGCGHXKZ are always '无'.
            string sqlText = @"
SELECT 
@PrjNum as PrjNum,
@XMTYBSM as XMTYBSM,
a.xmmc as XMMC,
a.bjbh as bsbh,
(case a.gclb_com when 'FJ' then '4' when 'SZ' then '9' when 'JC' then '3' when 'FK' then '1' when 'SK' then '1' when 'JK' then '11' when 'ZX' then right(a.gczlb_com,1) else null end) as GCLB,
@SBGCLB as SBJZLB,
(case a.gclb_com when 'FK' then e.GCDJ when 'SK' then e.GCDJ when 'JK' then e.GCDJ else d.GCDJ end) as GCDJ,
@JZLB as JZLB,
@SSSF as SSSF,
a.ssds_com as SSCS,
a.ssqx_com as SSQX,
a.xmdz as XMDZ,
b.zzjgdm as JSDWZZJGDM,
a.jsdw_mc as JSDW,
a.jsdw_dz as JSDWDZ,
a.jsdw_lxr as BSDWLXR,
a.jsdw_lxryddh as TEL,
a.jzmj as JZMJ,
a.tze as ZTZE,
a.gcgk as XMGK,
@KZS_TYNGR as KZS_TYNGR,
@KZS_DXS as KZS_DXS,
@KZS_DBS as KZS_DBS,
@KZS_TR as KZS_TR,
@KZS_HS as KZS_HS,
@KZS_FN as KZS_FN,
@KZS_TYNGF as KZS_TYNGF,
@KZS_NONE as KZS_NONE,
@KZS_KQYRBRSXT as KZS_KQYRBRSXT,
a.jnmb as JNMB,
a.jnname1 as JNName1,
a.jnname2 as JNName2,
a.jnname3 as JNName3,
a.jnname4 as JNName4,
a.jnname5 as JNName5,
a.NoGckcReason as NoGckcReason,
@Xmtzlx as Xmtzlx,
@jgzzjgdm as JGZZJGDM,
a.schg_csrq as SCTGRQ,
@jgmc as CreateUser,
GETDATE() as CreateTime,
null as UpdateTime,
'无' as JSYDGHXKZ,
'无' as JSGCGHXKZ,
@SCJBR as SCJBR
FROM scgl_xmxx as a 
LEFT JOIN jsdw_qyjbqkb as b on a.jsdw_ID = b.qyId
LEFT JOIN 
(
    SELECT a.Code,case a.CodeInfo when '大型' then '1' when '中型' then '2' when '小型' then '3' end as GCDJ  
    FROM SGTSC_Code as a 
    WHERE a.CodeType ='设计等级'
   
) as d on a.sjdj_com = d.Code 
LEFT JOIN 
(
    SELECT a.Code,case a.CodeInfo when '甲级' then '1' when '乙级' then '2' when '丙级' then '3' end as GCDJ  
    FROM SGTSC_Code as a 
    WHERE a.CodeType ='勘察等级'
   
) as e on a.kcdj_com = e.Code 
WHERE a.xmid = @xmid  ";

            DataTable dt1 = DB.ExeSqlForDataTable(sqlText, params1, "dt");

            //查询新的所属区县
            HospiceDAL HospiceDAL = new HospiceDAL();
            // The district is rewritten in place after the query, so the returned value is
            // whatever HospiceDAL.GetNewSsqx gives for the stored ssqx_com. The key "ssqx" reaches
            // the SSQX column because DataTable column lookup falls back to a case-insensitive
            // match.
            foreach (DataRow row in dt1.Rows)
            {
                string ssqx_old = row["ssqx"].ToString();
                row["ssqx"] = HospiceDAL.GetNewSsqx(ssqx_old);
            }
            return dt1;
        }
        #endregion

        #region 获取项目对应图审平台项目编号

        /// <summary>
        /// 获取项目对应图审平台项目编号
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public string Getjg_xmid(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            string sqlText = @" select jg_xmid from SGTSC_DataExRealation where xmid =@xmid ";
            // Reads jg_xmid from the same relation table whose rows decide the pushed status in
            // the listing queries.
            return DB.ExeSqlForString(sqlText, params1);
        }
        #endregion

        #region 获取审查项目工程类别编码

        /// <summary>
        /// 获取审查项目工程类别编码
        /// </summary>
        /// <param name="gclb_com"></param>
        /// <param name="gczlb_com"></param>
        /// <returns></returns>
        public string GetGclbCode(string gclb_com, string gczlb_com)
        {
            // Returns an empty string for any category not listed, and for ZX when the subcategory
            // is not 25 to 28. FK and SK both give 1.
            string GCLB = string.Empty;
            switch (gclb_com)
            {
                case "FJ":
                    GCLB = "4";
                    break;
                case "SZ":
                    GCLB = "9";
                    break;
                case "ZX":
                    if (gczlb_com == "25")
                    {
                        GCLB = "5";
                    }
                    else if (gczlb_com == "26")
                    {
                        GCLB = "6";
                    }
                    else if (gczlb_com == "27")
                    {
                        GCLB = "7";
                    }
                    else if (gczlb_com == "28")
                    {
                        GCLB = "8";
                    }
                    break;
                case "JC":
                    GCLB = "3";
                    break;
                case "FK":
                    GCLB = "1";
                    break;
                case "SK":
                    GCLB = "1";
                    break;
                case "JK":
                    GCLB = "11";
                    break;
            }
            return GCLB;
        }
        #endregion

        #region 获取项目合同备案信息

        /// <summary>
        /// 获取项目合同备案信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmHtbaxx(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            string sqlText = @"select * from SGTSC_SCXM_HTBA where XMGuid = @xmid ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取审查项目XML信息

        /// <summary>
        /// 获取审查项目合同备案信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetXmHtbaxx(string xmid, string xmtybsm)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);

            // Renames the contract-record fields for export and stamps each row with the caller's
            // xmtybsm, which is used as given; XMFZRZYBH is returned as SpeNum.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.TYSHXYDM as TYSHXYDM,
a.KCSJDW as KCSJDWMC,
a.DWSJDJ as DWSJDJ,
a.SFZH as SFZH,
a.XMFZR as XMFZR,
a.XMFZRZYBH as SpeNum
FROM SGTSC_SCXM_HTBA as a 
WHERE a.XMGuid = @xmid ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 根据ID获取勘察项目

        /// <summary>
        /// 根据ID获取勘察项目
        /// </summary>
        /// <param name="recId"></param>
        /// <returns></returns>
        public DataTable ReadSGTSC_SCXM_KCSCXMByID(string recId)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@recId", recId);
            string sqlText = @"select * from SGTSC_SCXM_KCSCXM where RecID=@recId and 1=1 ";
            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取勘察项目

        /// <summary>
        /// 获取勘察项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@KCXMGuid", KCXMGuid);
            string sqlText = @"select * from SGTSC_SCXM_KCSCXM where XMGuid=@xmid and KCXMGuid =@KCXMGuid and 1=1 ";
            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取结构表
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public DataTable GetSGTSC_SCXM_KCSCXM()
        {
            // 1=2 is never true, so the result has the SGTSC_SCXM_KCSCXM columns and no rows,
            // ready to be filled and passed to SubmitSGTSC_SCXM_KCSCXM.
            string sqlText = @"select * from SGTSC_SCXM_KCSCXM where 1=2";

            return DB.ExeSqlForDataTable(sqlText, null, "dt");
        }
        #endregion

        #region 获取勘察项目ID
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetSGTSC_SCXM_KCSCXMID()
        {
            // Computes the next RecID as the current maximum plus one and returns it as text; an
            // empty table gives "1".
            string sqlText = @" SELECT ISNULL(MAX(RecID), 0) + 1 FROM SGTSC_SCXM_KCSCXM ";
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sqlText, params1);
        }
        #endregion

        #region 提交勘察项目
        /// <summary>
        /// 
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitSGTSC_SCXM_KCSCXM(DataTable dt)
        {
            string sqlText = @"select * from SGTSC_SCXM_KCSCXM where 1=2";
            // The select names the table and columns for DB.Update, so dt must carry the
            // SGTSC_SCXM_KCSCXM columns, such as a table built from GetSGTSC_SCXM_KCSCXM.
            DB.Update(sqlText, null, dt);
        }
        #endregion

        #region 获取项目专业审查人XML信息

        /// <summary>
        /// 获取项目专业审查人XML信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetXmZy_Relation(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            string sqlText = @"select * from SGTSC_XmZy_Relation where XMGuid = @xmid ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取审查项目专业信息

        /// <summary>
        /// 获取审查项目专业信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetXmZy_Relation(string xmid, string xmtybsm)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);

            // Returns one row per specialty relation of the project, stamped with the caller's
            // xmtybsm. TYSHXYDM is null when the project has no contract record.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
b.TYSHXYDM as TYSHXYDM,
a.ZYBH as Zybh,
a.TZSJRID as TZSJRID,
a.TZSJRXM as TZSJRXM,
a.ZYFZRID as ZYFZRID,
a.ZYFZRXM as ZYFZRXM
FROM SGTSC_XmZy_Relation as a 
left join SGTSC_SCXM_HTBA as b on b.XMGuid = a.XMGuid 
WHERE a.XMGuid = @xmid";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取项目专业审查等级

        /// <summary>
        /// 获取项目专业专业审查等级
        /// </summary>
        /// <returns></returns>
        public DataTable ReadXmZy_Relation(string xmid, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@Sclx", Sclx.收件.ToString());

            // Uses the same reviewer pairing as GetSczyxx without the QTS columns; only the outer
            // task rows are limited to Sclx. The second branch handles SK projects and matches
            // task specialty codes to ZYBH on their last two characters only, so two codes ending
            // in 01 pair up. All other projects match on the full code, and UNION removes
            // duplicate rows.
            string sqlText = @"
SELECT t.ZYMC,t.ZYFZRXM,t.TZSJRXM,t.FXYZAQYHS,t.WFQTS,t.WFQBS,t.ZYBH,t.xmid,t.scr1 +'['+t.ZYMC+' '+t.zydj+']' as scr1,t.scr2 +'['+t.ZYMC+' '+t.zydj+']' as scr2 from
    (
        SELECT distinct g.ZYMC,g.ZYFZRXM,g.TZSJRXM,g.FXYZAQYHS,g.WFQTS,g.WFQBS,g.ZYBH,a.xmid,e.xm as scr1,f.xm as scr2,case h.zydj_com when 1 then '一级' when 2 then '二级' end as zydj
        FROM scgl_rwfp as a
        LEFT JOIN scgl_rwfp as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf= '1'  
        LEFT JOIN scgl_rwfp as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf= '2'  
        LEFT JOIN jggl_scry as e  on b.scr_ID = e.scrID
        LEFT JOIN jggl_scry as f  on c.scr_ID = f.scrID
        LEFT JOIN SGTSC_XmZy_Relation as g on a.xmid = g.XMGuid and a.xmsczy_com = g.ZYBH
        LEFT JOIN jggl_scryzy as h on a.scr_ID = h.scrID 
        LEFT JOIN scgl_xmxx as i on a.xmid = i.xmid
        WHERE  i.gclb_com <> 'SK' AND a.Sclx = @Sclx
        UNION
        SELECT distinct g.ZYMC,g.ZYFZRXM,g.TZSJRXM,g.FXYZAQYHS,g.WFQTS,g.WFQBS,g.ZYBH,a.xmid,e.xm as scr1,f.xm as scr2,case h.zydj_com when 1 then '一级' when 2 then '二级' end as zydj
        FROM scgl_rwfp as a
        LEFT JOIN scgl_rwfp as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf= '1'  
        LEFT JOIN scgl_rwfp as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf= '2'  
        LEFT JOIN jggl_scry as e  on b.scr_ID = e.scrID
        LEFT JOIN jggl_scry as f  on c.scr_ID = f.scrID
        LEFT JOIN SGTSC_XmZy_Relation as g on a.xmid = g.XMGuid and right(a.xmsczy_com,2) = right(g.ZYBH,2)
        LEFT JOIN jggl_scryzy as h on a.scr_ID = h.scrID 
        LEFT JOIN scgl_xmxx as i on a.xmid = i.xmid
        WHERE  i.gclb_com = 'SK' AND a.Sclx = @Sclx
    ) as t 
 WHERE 1= 1 and xmid = @xmid  ";

            allRecordCount = 0;

            // Hands the derived table t to the paging overload with the caller's orderby, which
            // this method uses unchanged.
            return DB.ExeSqlForDataTable(sqlText, params1, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion

        #region 获取项目主审(含省市)或专业审查人信息

        /// <summary>
        /// 获取项目主审(含省市)或专业审查人信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetScrXx(string xmid, string scr_sf)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@scr_sf", scr_sf);
            params1.Add("@Sclx", Sclx.收件.ToString());

            // Lists the reviewers of one project that have identity scr_sf, skipping task rows
            // without an assigned scr_ID. scrID is taken from jggl_scry.sstUserID, not from the
            // task's scr_ID. scrXm reads name[specialty grade], and a null part makes it null.
            string sqlText = @"
select t.xmsczy_com,t.scrID,t.xm+'['+t.sczy+' '+t.zydj+']' as scrXm from
(
select a.xmsczy_com,b.sstUserID as scrID,b.xm,c.CodeInfo as sczy,case d.zydj_com when 1 then '一级' when 2 then '二级' end as zydj
from scgl_rwfp as a
left join jggl_scry as b on a.scr_ID = b.scrID
left join SGTSC_Code as c on a.xmsczy_com = c.Code and c.CodeType='审查专业'
left join jggl_scryzy as d on a.scr_ID = d.scrID
where a.xmid =@xmid  and a.scr_sf = @scr_sf and a.scr_ID is not null
) as t ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取审查项目审查附加记录和专业意见明细表的记录信息

        /// <summary>
        /// 获取审查项目审查附加记录和专业意见明细表的记录信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScyjb(string xmid, string xmsczy_com)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmsczy_com", xmsczy_com);

            // Keeps only round-0 opinions with scr_sf '0', flagged sfjryjs '1', for the given
            // specialty. Because b is filtered in WHERE, opinions without a scgl_scjlb row drop
            // out despite the left join.
            string sqlText = @" 
SELECT a.*,b.xmid,b.xmsczy_com
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and CodeType='意见明细'
WHERE b.xmid = @xmid  and b.sclc = 0 AND b.scr_sf='0' AND a.sfjryjs='1' and  b.xmsczy_com = @xmsczy_com ";
            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 提交审查项目专业信息

        /// <summary>
        /// 提交审查项目专业信息
        /// </summary>
        /// <returns></returns>
        public void submitXmZy_Relation(string xmid, DataTable dt)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            // This select, scoped by @xmid, tells DB.Update which table and which project the rows
            // in dt belong to.
            string sqlText = @"select * from SGTSC_XmZy_Relation where 1=1 and XMGuid = @xmid order by ZYBH ";

            DB.Update(sqlText, params1, dt);
        }
        #endregion

        #region 判断每项工程是否已经向数据交换提交数据
        /// <summary>
        /// 判断每项工程是否已经向数据交换提交数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public bool ExsitsSGTSC_DataExRealation(string xmid)
        {
            string sqlText = "select count(1) from SGTSC_DataExRealation where xmid=@xmid ";
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();

            params1.Add("@xmid", xmid);

            // count(1) comes back as an object and Convert.ToInt32 turns it into a number. Any row
            // for the xmid, duplicates included, gives true.
            return Convert.ToInt32(DB.ExeSqlForObject(sqlText, params1)) > 0;

        }
        #endregion

        #region 获取数据交换项目推送关系表的数据结构
        /// <summary>
        /// 获取数据交换项目推送关系表的数据结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaDataExRealation()
        {
            // 1=2 returns the relation table's columns with no rows, to be filled and passed to
            // submitChangeSGTSC_DataExRealation.
            string sqlText = @"select * from SGTSC_DataExRealation where 1=2";

            return DB.ExeSqlForDataTable(sqlText, null, "dt");

        }
        #endregion

        #region 获取数据交换项目推送关系表的最大ID
        /// <summary>
        /// 获取数据交换项目推送关系表的最大ID
        /// </summary>
        /// <returns></returns>
        public int GetDataExRealationID()
        {
            string sqlText = @"select isnull(max(RecID),0) from SGTSC_DataExRealation";
            // Adds one to the largest RecID: an empty table gives 1 and a maximum of 41 gives 42.
            // isnull stops MAX from returning null when the table is empty.
            int count = Convert.ToInt32(DB.ExeSqlForObject(sqlText, null)) + 1;
            return count;

        }
        #endregion

        #region 提交(新增、修改)数据交换项目推送关系表的数据

        /// <summary>
        /// 提交(新增、修改)数据交换项目推送关系表的数据
        /// </summary>
        /// <param name="dt_DataExRealation"></param>
        public void submitChangeSGTSC_DataExRealation(DataTable dt_DataExRealation)
        {
            // Reuses the empty select from GetSchemaDataExRealation to name the table for
            // DB.Update; dt_DataExRealation carries the new or changed relation rows.
            string sqlText = @"select * from SGTSC_DataExRealation where 1=2 ";

            DB.Update(sqlText, null, dt_DataExRealation);

        }
        #endregion

        #region 删除数据交换项目推送关系表的数据

        /// <summary>
        /// 删除数据交换项目推送关系表的数据
        /// </summary>
        /// <param name="xmid"></param>
        public void DeleteSGTSC_DataExRealation(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();

            params1.Add("@xmid", xmid);

            // Removes every relation row for the xmid, which turns the project's sjts_sjzt in the
            // listing queries back to 0.
            string sqlText = @"delete from SGTSC_DataExRealation where xmid=@xmid ";
            DB.ExecuteNonQuerySql(sqlText, params1);

        }
        #endregion

        #region 获取推送关系

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public DataTable ReadSGTSC_DataExRealation(string xmid)
        {
            // Unlike Getjg_xmid, returns whole rows, so every relation row stored for the xmid
            // comes back.
            string sqlText = @"select * from SGTSC_DataExRealation where xmid = @xmid ";

            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion

        #region 获取勘察项目

        /// <summary>
        /// 获取勘察项目基本信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadXmKcxm(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            string sqlText = @"select * from SGTSC_SCXM_KCSCXM where XMGuid = @xmid";
            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }

        /// <summary>
        /// 查询项目类型
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public string GetKcXMType(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            string sqlText = @"
select KcxmType from scgl_xmxx  where xmid = @xmid ";

            return DB.ExeSqlForString(sqlText, params1);
        }

        /// <summary>
        /// 获取勘察项目基本信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetKcXMXX(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            string sqlText = @"
select * from SGTSC_SCXM_KCSCXM where XMGuid = @xmid  ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }

        /// <summary>
        /// 获取勘察项目基本信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetKcXMXX(string xmid, string xmtybsm)
        {

            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);

            // Stamps each linked survey project with the caller's xmtybsm and exports its KCXMGuid
            // as KCXMTYBSM.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.KCXMGuid as KCXMTYBSM
FROM SGTSC_SCXM_KCSCXM as a 
WHERE a.XMGuid = @xmid ";

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }

        /// <summary>
        /// 获取关联勘察项目的ID
        /// </summary>
        /// <returns></returns>
        public string GetKcxmGuid(string xmid)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            string sqlText = @"
select KcxmID from scgl_xmxx where xmid = @xmid ";

            return DB.ExeSqlForString(sqlText, params1);
        }
        #endregion

        #region 获取项目材料信息

        /// <summary>
        /// 获取项目材料信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_B_SCXM_BSCL(string xmid, string xmtybsm, string fileUrl)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);
            params1.Add("@fileUrl", fileUrl);

            // FileUrl joins the base address, the xmid, the fixed folder ZCCL_ZCXCL and the stored
            // filename with '/': base B, xmid X and file f.pdf give B/X/ZCCL_ZCXCL/f.pdf. A null
            // part makes FileUrl null under SQL Server's default + concatenation.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.bscl_com as Bscldm,
a.filename as FileName,
(@fileUrl + '/' + a.xmid + '/ZCCL_ZCXCL/' + a.filename) as FileUrl
FROM scgl_bscl_upload as a 
WHERE a.xmid = @xmid ";

            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "B_SCXM_BSCL");

            return dt;
        }
        #endregion

        #region 获取项目单体工程信息

        /// <summary>
        /// 获取项目单体工程信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_B_SCXM_DTGC(string xmid, string xmtybsm, string jgmc, string prjNum)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);
            params1.Add("@jgmc", jgmc);
            params1.Add("@prjNum", prjNum);

            // Exports each single-building row of the project with renamed columns, plus the
            // caller's xmtybsm and prjNum and jgmc as CreateUser. Kzsfld_com is recoded 01 to 06,
            // 02 to 07 and 03 to 08, and any other value, null included, becomes null. CreateTime
            // is the database's GETDATE() and UpdateTime is always null.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
@prjNum as prjNum,
a.dtgcID as DtgcId,
a.Dtgcmc as Dtgcmc,
a.Gczlb_com as Gczlb_com,
a.jzmj_ds as Dsjzmj,
a.jzmj_dx as Dxjzmj,
a.cs_ds as Dscs,
a.cs_dx as Dxcs,
a.gd as Gd,
a.Jnmb_com as Jnmb_com,
a.Jnfl_com as Jnfl_com,
a.Qhfq_com as Qhfq_com,
a.Nhdj_com as Nhdj_com,
a.Rfdj_com as Rfdj_com,
(case a.Kzsfld_com when '01' then '06' when '02' then '07' when '03' then '08' else null end) as Kzsfld_com,
a.Kzsflb_com as Kzsflb_com,
a.Dzfz_com as Dzfz_com,
a.Tzzq_com as Tzzq_com,
a.Cdlb_com as Cdlb_com,
a.Kzdj_com as Kzdj_com,
a.Jgtx_com as Jgtx_com,
a.sfcxgc_com as Sfcgcjz,
a.sfjgz_com as Sfjgzjj,
a.Jcxs_com as Jcxs_com,
a.Yhdj_com as Yhdj_com,
a.Kfsw_com as Kfsw_com,
a.dkdw_com as Dcdw_com,
a.kd_com as Kd_com,
a.Jrqmj as Jrqmj,
a.Gydxtgl as Gydxtgl,
a.Gffdxtgl as Gffdxtgl,
a.Gffdxtmj as Gffdxtmj,
a.dyxtsjmj as Dyrbktxtsjmj,
a.Zc as Zc,
a.Kcdj_com as Kcdj_com,
@jgmc as CreateUser,
GETDATE() as CreateTime,
null as UpdateTime
FROM scgl_xmdtgc as a 
WHERE a.xmid = @xmid";

            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "B_SCXM_DTGC");

            return dt;
        }
        #endregion

        #region 获取项目单体工程档案编号信息

        /// <summary>
        /// 获取项目单体工程档案编号信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_SGTSC_SCXM_DTGC(string xmid, string xmtybsm)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);

            // Returns only the building IDs of the project, tagged with xmtybsm, in a table named
            // SGTSC_SCXM_DTGC.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.dtgcID as DtgcId
FROM scgl_xmdtgc as a 
WHERE a.xmid = @xmid";

            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "SGTSC_SCXM_DTGC");

            return dt;
        }
        #endregion

        #region 获取项目参审人员信息(含所有专业审查人)

        /// <summary>
        /// 获取项目参审人员信息(含所有专业审查人)
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_B_SCXM_RWFP(string xmid, string xmtybsm)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);

            // Reports specialty 201 as 101 and leaves out every specialty starting with 34. Scrsf
            // keeps only the last character of scr_sf. The left join keeps task rows that have no
            // reviewer record, with null Scrsfzh and Scrmc.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
(case when a.Xmsczy_com = '201' then '101' else a.Xmsczy_com end) as Xmsczy_com,
Right(a.Scr_sf,1) as Scrsf,
c.sfzh as Scrsfzh,
c.xm as Scrmc
FROM scgl_rwfp as a 
LEFT JOIN jggl_scry as c on a.scr_ID = c.scrID
WHERE a.xmid = @xmid and  a.xmsczy_com not like '34%' ";

            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "B_SCXM_RWFP");

            return dt;
        }
        #endregion

        #region 获取项目所有审查(含复查)流程

        /// <summary>
        /// 获取项目所有审查(含复查)流程
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_B_XMSCLC(string xmid, string xmtybsm, string fileUrl)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);
            params1.Add("@fileUrl", fileUrl);

            // Returns one row per review round of the project. Yjssprq comes from yjssprq for
            // round 0 and from sc_hzrq for later rounds, while Yjsffrq is sc_hzrq in both cases.
            // With bjbh B, round 2 is named Fsyjs[2][B].pdf and round 0 Ysyjs[B].pdf, and YJSURL
            // adds fileUrl and '/' in front. Xmscjl recodes scjl 80 to 1, 70 or 100 to 3, and
            // anything else, 90 included, to 0.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.sclc as Sclc,
a.tz_scrq as Tztjrq,
a.sc_bsrq as Bsrq,
a.sc_csjsrq as Jsrq,
e.rwfp_rq as Rwfprq,
(case when a.sclc = 0 then a.yjssprq else a.sc_hzrq end) as Yjssprq,
(case when a.sclc = 0 then a.sc_hzrq else a.sc_hzrq end) as Yjsffrq,
(case when cast(a.sclc as int)> 0
	then 'Fsyjs[' + cast(a.sclc as varchar) + '][' + e.bjbh + '].pdf' 
	else 'Ysyjs[' + e.bjbh + '].pdf' 
end) as YJSMC,
@fileUrl+ '/' +
(case when cast(a.sclc as int)> 0
	then 'Fsyjs[' + cast(a.sclc as varchar) + '][' + e.bjbh + '].pdf' 
	else 'Ysyjs[' + e.bjbh + '].pdf' 
end) as YJSURL,
(case a.scjl when 80 then 1 when 70 then 3 when 100 then 3  else 0 end) as Xmscjl
FROM scgl_sclc as a 
left join scgl_xmxx as e on a.xmid = e.xmid
WHERE a.xmid = @xmid ";

            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "B_XMSCLC");

            return dt;
        }
        #endregion

        #region 获取项目图纸信息

        /// <summary>
        /// 获取项目图纸信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_B_TZXX(string xmid, string xmtybsm, string fileUrl)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);
            params1.Add("@fileUrl", fileUrl);

            // Selects drawings through the project's building IDs, excluding Sczy_code 1201 and
            // 4000, and reports specialty 201 as 101. TzUrl is fileUrl/xmid/TzNewFileName, so B, X
            // and n.pdf give B/X/n.pdf.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.dtgcID as DtgcId,
a.sclc as Sclc,
a.TzxxID as TzId,
(case when a.sczy_code = '201' then '101' else a.sczy_code end) as Xmsczy_com,
a.TzFileName as TzFileName,
@fileUrl+'/'+b.xmid+'/'+a.TzNewFileName as TzUrl,
a.Tzscrq as Tzscrq
FROM scgl_Tzxx as a 
left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
WHERE a.dtgcID in (select dtgcID from scgl_xmdtgc where xmid = @xmid) and Sczy_code <> 1201 and Sczy_code <> 4000 ";

            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "B_TZXX");

            return dt;
        }
        #endregion

        #region 获取每个项目各个专业的审查结论

        /// <summary>
        /// 获取每个项目各个专业的审查结论
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_B_SCZY_SCJL(string xmid, string xmtybsm)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);

            // Returns the conclusion per round, specialty and reviewer identity. Zyscjl recodes 80
            // to 1 and 100 to 3, and every other value, 70 included, gives 0, whereas Xmscjl in
            // GetDt_B_XMSCLC counts 70 as 3. Specialties starting with 34 are excluded and 201
            // becomes 101.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.sclc as Sclc,
(case when a.Xmsczy_com = '201' then '101' else a.Xmsczy_com end) as Xmsczy_com,
a.scr_sf as Scrsf,
(case a.scjl when 80 then 1 when 100 then 3 else 0 end) as Zyscjl,
a.tjsj as Zyyjtjrq
FROM scgl_scjlb as a 
WHERE a.xmid=@xmid and  a.xmsczy_com not like '34%' ";

            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "B_SCZY_SCJL");

            return dt;
        }
        #endregion

        #region 获取项目附加审查意见

        /// <summary>
        /// 获取项目附加审查意见
        /// </summary>
        /// <returns></returns>
        public DataTable GetDt_B_SCYJ(string xmid, string xmtybsm)
        {
            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);
            params1.Add("@xmtybsm", xmtybsm);

            // Reaches opinions through the project's buildings and keeps them only when flagged
            // sfjryjs '1', written by scr_sf '0' and outside the 34 specialties. The b filter in
            // WHERE drops opinions without a scgl_scjlb row. Scyjfl_com is blanked when the 意见明细
            // text is 消防安全性 and otherwise carries qtfl_com. Qtqbfl maps scyjfl_com qzxtw to 1,
            // qzxbz to 2 and anything else to 3, and the Sclc column takes scyjbh.
            string sqlText = @"
SELECT 
@xmtybsm as XMTYBSM,
a.DtgcId as DtgcId,
a.scyjbh as Sclc,
(case when b.Xmsczy_com = '201' then '101' else b.Xmsczy_com end) as Xmsczy_com,
a.scr_sf as Scrsf,
a.scyjbID as ScyjId,
a.TzxxID as TzId,
(case  when c.CodeInfo = '消防安全性'  then ''  else a.qtfl_com end )as Scyjfl_com,
(case a.scyjfl_com when 'qzxtw' then 1 when 'qzxbz' then 2 else 3 end )  as Qtqbfl,
a.sfjryjs as Sfjrqt,
a.gfbh as Gfbh,
a.gfmc as Gfmc,
a.Wftwh as Wftwh,
a.qtaqfl_com as Sfaqyh,
a.scyj as Scyj
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and CodeType='意见明细'
WHERE a.dtgcID IN ( select dtgcID from scgl_xmdtgc where xmid=@xmid) and  b.xmsczy_com not like '34%' and a.sfjryjs='1'  and a.scr_sf='0'";
            DataTable dt = DB.ExeSqlForDataTable(sqlText, params1, "B_SCYJ");

            return dt;
        }
        #endregion
        #endregion

        #region 专业推送管理

        #region 获取项目工程类别及勘察项目信息、合同备案项目编号、专业信息
        /// <summary>
        /// 获取项目工程类别及勘察项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmgclbAndKcxx(string xmid)
        {
            // KcxmID_ts is the relation-table xmid of the linked survey project. It is non-null
            // exactly when that survey project has a push record, and null when KcxmID is null or
            // has none.
            string sqlText = @"
select a.KcxmType,a.gclb_com,a.KcxmID,b.xmid as KcxmID_ts from scgl_xmxx as a
left join SGTSC_DataExRealation as b on a.KcxmID = b.xmid
where a.xmid = @xmid  ";

            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }

        /// <summary>
        /// 获取项目合同备案项目编号
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmhtbaXX(string xmid)
        {
            // Returns the XMNum of each contract record stored for the project, so callers should
            // expect zero or more rows.
            string sqlText = @"
select XMNum from SGTSC_SCXM_HTBA
where XMGuid = @xmid  ";

            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }

        /// <summary>
        /// 获取项目专业信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmzyxx(string xmid)
        {
            string sqlText = @"
select * from SGTSC_XmZy_Relation
where XMGuid = @xmid  ";

            SqlParameterCollection params1 = DB.CreateSqlParameterCollection();
            params1.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sqlText, params1, "dt");
        }
        #endregion
        #endregion
    }
}
