/*
 * Lists, counts, reads and saves project records (scgl_xmxx) together with their stage-0 review
 * rows (scgl_sclc, sclc = 0) for the initial-assignment screens. RetrieveCsfpList and GetCsfpCount
 * apply the same base filter, the same type narrowing and the same restriction for Scjg.SZ_YJ
 * users, then append the caller's search conditions, so a page and its total stay consistent. The
 * read methods return DataTables, and the submit methods send edited tables back through
 * DB.Update. DB must be assigned before any method runs.
 */
using System.Linq;
using System.Data;
using System.Collections.Generic;
using Bigdesk8.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
    /// <summary>
    /// 初审分配
    /// </summary>
    public class Csfp_DAL
    {
        /// <summary>
        /// Every method builds its parameter collection from this operator and runs its SQL through
        /// it, so a null DB fails on the first call.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// 初审分配--列表查询
        /// </summary>
        /// <param name="list">查询条件集合</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="orderby">排序</param>
        /// <param name="allRecordCount">返回记录总数</param>
        /// <returns>数据列表</returns>
        public DataTable RetrieveCsfpList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type ,AppUser workUser)
        {
            // An out parameter must be assigned before return; ExeSqlForDataTable overwrites this
            // with the real total.
            allRecordCount = 0;
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();
            // The join is wrapped in a derived table t, so the later filters, the search clause
            // and orderby can use bare column names such as csfp_sjzt or DataState. A null Sfbgxm
            // counts as '0', and a '1' appends the change marker to gclb. Rows with ISTQFW = 0
            // still need a matching stage-0 row with TzxxVerifyState 100.
            string sql = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.csfp_fpr,a.csfp_rq,csfp_sjzt,a.gclb_com,a.xmfl,a.jsdw_mc, a.xmdz,a.ssds_com,a.ssqx_com,a.sjdw_mc,a.kcdw_mc,a.xmssjg,
           case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,c.DataState,c.sc_jsrq,c.js_jbr,a.BgdqReason,
           c.sc_bsrq,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid  AND c.sclc= 0 
    WHERE 1=1 AND a.state = 0 and a.Isexempt <> 1 and (a.ISTQFW=1 or (a.ISTQFW=0 and c.TzxxVerifyState=100 and a.Row_Guid is not null))
) AS t WHERE 1=1 ";
            // For "ycsfp", rows need csfp_sjzt 100 and a non-null js_jbr. For "dcsfp", rows need
            // csfp_sjzt 0 and DataState 40. "all", and any other value including null, adds no
            // condition. Keep these cases in step with GetCsfpCount.
            switch (type)
            {
                case "all":
                    break;
                case "ycsfp":
                    sql += " and csfp_sjzt = 100  and js_jbr is not null ";
                    break;
                case "dcsfp":
                    sql += " and csfp_sjzt = 0 and DataState =40 ";
                    break;
                default:
                    break;
            }
            // workUser must not be null. A user whose jgID equals Scjg.SZ_YJ sees only projects
            // with xmssjg = 1.
            if (workUser.jgID == Scjg.SZ_YJ)
            {
                sql += " and xmssjg = 1";
            }
            // The caller's conditions are appended after the fixed filters and add their values to
            // parms.
            DataUtility.GetSearchClause(list, parms, ref sql);
            return DB.ExeSqlForDataTable(sql, parms, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Applies the same filters without the derived table, so each column needs its a. or c.
        /// prefix. It also skips the code-table join, which does not affect the filtering.
        /// </summary>
        public int GetCsfpCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();
            string sql = @"
    SELECT COUNT(*)  
    FROM scgl_xmxx AS a
     LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid  AND c.sclc= 0 
    WHERE 1=1 AND a.state = 0 and a.Isexempt <> 1 and (a.ISTQFW=1 or (a.ISTQFW=0 and c.TzxxVerifyState=100 and a.Row_Guid is not null))";
            switch (type)
            {
                case "all":
                    break;
                case "ycsfp":
                    sql += " and a.csfp_sjzt = 100 and c.js_jbr is not null";
                    break;
                case "dcsfp":
                    sql += " and a.csfp_sjzt = 0 and c.DataState =40 ";
                    break;
                default:
                    break;
            }
            if(workUser.jgID == Scjg.SZ_YJ)
            {
                sql += " and a.xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, parms, ref sql);
            // Parses the scalar COUNT(*) result returned as a string.
            return int.Parse(DB.ExeSqlForString(sql, parms));
        }
        /// <summary>
        /// sclc is passed as a string and compared against the sclc column, so callers choose the
        /// stage explicitly.
        /// </summary>
        public DataTable ReadOnlySclc(string xmid, string sclc)
        {
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();
            parms.Add("@xmid", xmid);
            parms.Add("@sclc", sclc);
            string sql = $@" select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            return DB.ExeSqlForDataTable(sql, parms, "dt");
        }
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();
            parms.Add("@xmid", xmid);
            string sql = $@" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, parms, "dt");
        }

        /// <summary>
        /// The select matches no rows; it only names the table and columns for DB.Update, and the
        /// rows written come from dtXmxx.
        /// </summary>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            string sql = "select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }
        public void submitChangeSclc(DataTable dtSclc)
        {
            string sql ="select * from scgl_sclc where 1=2 ";
            DB.Update(sql, null, dtSclc);
        }

        /// <summary>
        /// Returns one row per matching scgl_xmdtgc row (k.*), or a single row when none exists.
        /// The self-join on BIMRelationProjectID supplies the linked project's name, or '' when
        /// there is no link.
        /// </summary>
        public DataTable ReadXmxxByXmid(string xmid)
        {
            SqlParameterCollection parms = DB.CreateSqlParameterCollection();
            parms.Add("@xmid", xmid);
            string sql = @"
SELECT i.CodeInfo as ssds,j.CodeInfo as ssqx,a.ssqx_com,l.CodeInfo as ssjd,a.jzmj,a.tze,g.CodeInfo as sjdj,h.CodeInfo as kcdj,f.CodeInfo as gclb,d.CodeInfo as gclbinfo,
a.xmdz,a.kcdw_mc,a.sjdw_mc,a.xmid,a.xmmc,a.bjbh,a.bjbh_Guid,a.gclb_com,a.gczlb_com,a.Csfp_fpr,a.Csfp_rq,a.Csfp_sjzt,a.sclc,b.js_jbr,
a.jsdw_mc,a.jsdw_lxr,a.jsdw_lxryddh,a.jsdw_lxrgddh,a.scxs,b.RecId,b.DataState,b.blqx,b.sc_bsrq,c.UserName AS jbr,e.xm as scxmfzr,a.scxmfzrID,a.kcdj_com,a.sjdj_com,a.lslx,a.jsfwsfzz,
a.xmfl,a.sfld_com,a.sfld,a.gcgk,a.jzmj_rf,a.ztsjdw_mc,a.Sfbgxm,a.Isexempt,a.DrawingType,a.sjsygn,a.gzfw,k.*,
a.jzmj as xfzx_jzmj,a.xfzx_zxfw,a.xfzx_sjsygn,a.xfzx_yztxmmc,a.xfzx_yztjzmj,a.xfzx_yztsjsygn,a.xfzx_yztjzlb_com,a.xfzx_yztjzlb,a.xfzx_yztjzgd,a.xfzx_yztjzcs_ds,a.xfzx_yztjzcs_dx,a.xfzx_yztnhdj_com,a.xfzx_yztnhdj,a.sfBIM,a.BIMRelationProjectID,ISNULL(a2.xmmc,'') AS BIMRelationProjectName
FROM  scgl_xmxx  as a
LEFT JOIN scgl_xmxx    as a2 ON a2.xmid = a.BIMRelationProjectID
LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
LEFT JOIN g_User as c ON a.Csfp_fpr = c.UserID 
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as f on a.gczlb_com = f.Code and f.CodeType = '工程子类别'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code  as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code  as i on a.ssds_com = i.Code and i.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as j on a.ssqx_com = j.Code and j.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as l on a.ssjd_com = l.Code and l.CodeType = '所属街道'
LEFT JOIN jggl_scry as e on a.scxmfzrID=e.scrID
LEFT JOIN scgl_xmdtgc as k on a.xmid = k.xmid 
WHERE a.xmid = @xmid ";
            return  DB.ExeSqlForDataTable(sql, parms, "dt");
        }
    }
}
