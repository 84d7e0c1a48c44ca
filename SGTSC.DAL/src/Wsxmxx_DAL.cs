/*
 * Reads project rows from scgl_xmxx, joining SGTSC_Code to turn stored codes into display text.
 * ReadXmxx loads one project by xmid. RetrieveWsxmxx returns a page of projects and GetWsxmCount
 * counts projects, and both build the same inner query. Each then appends a wsbsxx_sjzt filter
 * picked by type, a xmssjg filter for one organisation and the caller's search conditions. Every
 * method goes through the DB property, so it must be set first.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class Wsxmxx_DAL
    {
        /// <summary>
        /// Creates every parameter collection and runs every query in this class; a null value
        /// makes each method throw.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// Each code join is a LEFT JOIN, so a project with a missing or unmatched code still comes
        /// back, with that display column null.
        /// </summary>
        public DataTable ReadXmxx(string xmid)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);

            // gclb gets '(变更)' appended when Sfbgxm is '1'. The subcategory lookup matches both
            // the parent category code and the subcategory code.
            string sql = @"
SELECT case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,l.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,a.*,b.jgmc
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

            return DB.ExeSqlForDataTable(sql, p, "dt");
        }

        /// <summary>
        /// allRecordCount receives the total number of matching rows, while the returned table
        /// holds only the requested page.
        /// </summary>
        public DataTable RetrieveWsxmxx(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {
            allRecordCount = 0;

            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            // All three status values are bound even though the switch uses only one of them; an
            // unused parameter does no harm.
            p.Add("@wsbsxx_kws", XmWsbsxx_sjzt.待提交);
            p.Add("@wsbsxx_wsz", XmWsbsxx_sjzt.未审查);
            p.Add("@wsbsxx_yws", XmWsbsxx_sjzt.已完成);
            // Join b keeps only projects that have a round-0 scgl_sclc row with DataState 100.
            // Join d supplies sc_bsrq from that round. sclc 0 gives '一审', and 2 gives '复审第2轮'. The
            // outer wrapper lets later filters use computed aliases such as gclb. "WHERE 1=1" lets
            // every appended clause start with "and".
            string sql = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.gczlb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.wsbsxx_sjzt,
           a.sclc AS sclc_com,CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,a.ssqx_com,a.ssds_com,d.sc_bsrq,a.xmssjg,a.zcxcl_shsjzt,zcxclsfqq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,ISNULL(a.jsfwsfzz,'0') as jsfwsfzz,a.gd_sjzt,a.Isexempt,a.wsbsxx_shrq
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc=0
    LEFT JOIN SGTSC_Code  AS c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    WHERE b.sclc=0 AND a.state = 0 AND b.DataState=100 and ISNULL(a.sfBIM,'0')<>'1' 
) AS t WHERE 1=1 ";

            switch (type)
            {
                case "kws":
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_kws ";  
                    break;
                case "wsz":
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_wsz";
                    break;
                case "yws":
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_yws ";
                    break;
                // Null or any unrecognised type gets the same filter as "yws".
                default:
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_yws";
                    break;
            }
            // Users whose jgID equals Scjg.消防办 see only rows with xmssjg = 1.
            if (userInfo.jgID == Scjg.消防办)
            {
                sql += " and xmssjg =1 ";
            }

            // Appends the conditions from list, and their parameters, after the fixed filters.
            DataUtility.GetSearchClause(list, p, ref sql);

            // Ordering and paging by orderby, pageSize and pageIndex happen in the database call
            // over the subquery aliased "t".
            return DB.ExeSqlForDataTable(sql, p, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 根据条件查询出的符合条件的 scgl_xmxx 项目数据
        /// </summary>
        /// <param name="WorkUser">用户信息</param>
        /// <param name="list">搜索条件</param>
        /// <param name="type">状态类型</param>
        /// <returns>符合查询条件的项目总数</returns>
        public int GetWsxmCount(AppUser WorkUser, List<IDataItem> list,string type)
        {

            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@wsbsxx_kws", XmWsbsxx_sjzt.待提交);
            p.Add("@wsbsxx_wsz", XmWsbsxx_sjzt.未审查);
            p.Add("@wsbsxx_yws", XmWsbsxx_sjzt.已完成);
            // Uses the same joins and WHERE conditions as RetrieveWsxmxx, so the count covers the
            // same rows that the paged query spans.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.gczlb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.wsbsxx_sjzt,
           a.sclc AS sclc_com,CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,a.ssqx_com,a.ssds_com,d.sc_bsrq,a.xmssjg,a.zcxcl_shsjzt,zcxclsfqq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,ISNULL(a.jsfwsfzz,'0') as jsfwsfzz,a.gd_sjzt,a.Isexempt
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc=0
    LEFT JOIN SGTSC_Code  AS c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    WHERE b.sclc=0 AND a.state = 0 AND b.DataState=100 and ISNULL(a.sfBIM,'0')<>'1'
) AS t WHERE 1=1 ";

            // Uses the same type-to-status mapping as RetrieveWsxmxx, including the "yws" default.
            switch (type)
            {
                case "kws":
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_kws";
                    break;
                case "wsz":
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_wsz";
                    break;
                case "yws":
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_yws";
                    break;
                default:
                    sql += " and t.wsbsxx_sjzt= @wsbsxx_yws";
                    break;
            }
            if (WorkUser.jgID == Scjg.消防办)
            {
                sql += " and xmssjg=1 ";
            }


            DataUtility.GetSearchClause(list, p, ref sql);

            // COUNT(*) returns one number even when nothing matches (0), so the parsed string is
            // always numeric.
            return int.Parse(DB.ExeSqlForString(sql, p));
        }
    }
}
