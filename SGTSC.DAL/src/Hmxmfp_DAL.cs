/*
 * Lists, counts, reads and saves the exempt projects (Isexempt = 1, state 0) for the assignment
 * screens. The list and count methods build the same filters: a type switch on the assignment
 * state and, when the working user belongs to Scjg.Zjsbjg, a restriction to xmssjg 1. They then
 * pass the SQL to DataUtility.GetSearchClause. Each project is paired with its round-0 scgl_sclc
 * row. ReadXmxxByXmid turns the project's code columns into display text, and the submit methods
 * write edited DataTables back through the shared DB property.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
 /// <summary>
 /// 豁免项目分配
 /// </summary>
    public class Hmxmfp_DAL
    {
        /// <summary>
        /// 数据库操作指针实例
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// 获取豁免项目的列表
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="pageIndex">当前页索引（从0开始）</param>
        /// <param name="orderby">排序</param>
        /// <param name="allRecordCount">总记录数</param>
        /// <param name="type">yhmxmfp 已豁免项目分配 dhmxmfp 待豁免项目分配</param>
        /// <returns></returns>
        public DataTable RetrieveHmxmfpList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            // This zero only satisfies the out rule; the paging call at the end sets the real
            // total.
            allRecordCount = 0;
            var sqlpc = DB.CreateSqlParameterCollection();
            //Csfp_sjzt 豁免分配状态
            var strSql = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.csfp_fpr,a.csfp_rq,csfp_sjzt,a.gclb_com,a.xmfl,a.jsdw_mc, a.xmdz,a.ssds_com,a.ssqx_com,a.sjdw_mc,a.kcdw_mc,a.xmssjg,
           case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,c.DataState,c.sc_csjsrq,c.csjs_jbr,a.BgdqReason,
           c.sc_bsrq,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.kcxmId 
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid  AND c.sclc= 0 
    WHERE 1=1 AND a.state = 0  and a.Isexempt = 1	
) AS t WHERE 1=1 ";
            // "all" and any unknown value add no filter. "yhmxmfp" keeps projects whose csfp_sjzt
            // is 100 and whose round has a csjs_jbr. "dhmxmfp" keeps those whose csfp_sjzt is 0
            // and whose round DataState is 40.
            switch (type)
            {
                case "all"://所有，不需要加条件了
                    break;
                case "yhmxmfp":
                    strSql += " and csfp_sjzt = 100  and csjs_jbr is not null ";
                    break;
                case "dhmxmfp":
                    strSql += " and csfp_sjzt = 0 and DataState =40 ";
                    break;
            }
            //如果是质监申报机构的，则只显示对应机构的项目
            if (workUser.jgID == Scjg.Zjsbjg)
            {
                // The workUser.jgID test above dereferences workUser, so passing null throws. For
                // a user of that organisation, only projects with xmssjg 1 are listed.
                strSql += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, sqlpc, ref strSql);
            // Paged under the alias "t" with orderby, pageSize and pageIndex; the total row count
            // is returned through allRecordCount.
            return DB.ExeSqlForDataTable(strSql.ToString(), sqlpc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        /// 获取服务端豁免项目分配的总记录数
        /// </summary>
        /// <param name="list"></param>
        /// <param name="type">yhmxmfp 已豁免项目分配 dhmxmfp 待豁免项目分配</param>
        /// <returns></returns>
        public int GetHmxmfpCount(List<IDataItem> list, string type, AppUser workUser)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            // The count runs on the base tables without the derived table or the code join. Its
            // filters below therefore name columns with the a. and c. prefixes, while the list
            // query uses the bare names of the derived table.
            var strSql = @"
    SELECT COUNT(*)  
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid  AND c.sclc= 0 
    WHERE 1=1 AND a.state = 0  and a.Isexempt = 1	";
            // The type values match those of RetrieveHmxmfpList, so a count for a given type and
            // user matches that list's filters.
            switch (type)
            {
                case "all"://所有，不需要加条件了
                    break;
                case "yhmxmfp":
                    strSql += " and a.csfp_sjzt = 100 and c.csjs_jbr is not null";
                    break;
                case "dhmxmfp":
                    strSql += " and a.csfp_sjzt = 0 and c.DataState =40 ";
                    break;
            }
            //如果是质监申报机构的，则只显示对应机构的项目
            if (workUser.jgID == Scjg.Zjsbjg)
            {
                strSql += " and a.xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, sqlpc, ref strSql);
            // int.Parse throws if the returned text is not a whole number.
            return int.Parse(DB.ExeSqlForString(strSql.ToString(), sqlpc));
        }

        /// <summary>
        /// 读取项目上传次数信息,只读
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlySclc(string xmid,string sclc)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            sqlpc.Add("@xmid", xmid);
            sqlpc.Add("@sclc", sclc);
            // Reads the round row by both project id and round number; an empty table means there
            // is no such round.
            var strSql = " select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            return DB.ExeSqlForDataTable(strSql, sqlpc, "dt");
        }

        /// <summary>
        /// 读取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            sqlpc.Add("@xmid", xmid);
            // Reads the raw project row, which a caller can edit and pass to submitChangeXmxx.
            var strSql = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(strSql, sqlpc, "dt");
        }

        /// <summary>
        /// 修改项目信息
        /// </summary>
        /// <param name="dtXmxx"></param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            var strSql = "select * from scgl_xmxx where 1=2 ";
            // The empty where 1=2 select names scgl_xmxx and its columns; the row changes in
            // dtXmxx are then saved there.
            DB.Update(strSql, null, dtXmxx);
        }

        /// <summary>
        /// 修改项目次数信息
        /// </summary>
        /// <param name="dtSclc"></param>
        public void submitChangeSclc(DataTable dtSclc)
        {
            var strSql = "select * from scgl_sclc where 1=2 ";
            // Saves the row changes in dtSclc to scgl_sclc in the same way.
            DB.Update(strSql, null, dtSclc);
        }


        /// <summary>
        /// 读取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxxByXmid(string xmid)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            sqlpc.Add("@xmid", xmid);
            // Each *_com code column is joined to SGTSC_Code under its own CodeType to get display
            // text, and a2 supplies the linked BIM project's name, or '' when there is none. Round
            // data comes from the sclc 0 row, and the assigner's name from g_User through
            // Csfp_fpr. k.* adds the scgl_xmdtgc columns, and one row is returned for each
            // scgl_xmdtgc row that matches the project.
            var strSql = @"
SELECT k.*,i.CodeInfo as ssds,j.CodeInfo as ssqx,a.ssqx_com,l.CodeInfo as ssjd,a.jzmj,a.tze,g.CodeInfo as sjdj,h.CodeInfo as kcdj,f.CodeInfo as gclb,d.CodeInfo as gclbinfo,
a.xmdz,a.kcdw_mc,a.sjdw_mc,a.xmid,a.xmmc,a.bjbh,a.bjbh_Guid,a.gclb_com,a.gczlb_com,a.KcxmID,a.Csfp_fpr,a.Csfp_rq,a.Csfp_sjzt,a.sclc,b.csjs_jbr,
a.jsdw_mc,a.jsdw_lxr,a.jsdw_lxryddh,a.jsdw_lxrgddh,a.scxs,b.RecId,b.DataState,b.blqx,b.sc_bsrq,c.UserName AS jbr,e.xm as scxmfzr,a.scxmfzrID,a.kcdj_com,a.sjdj_com,a.lslx,a.jsfwsfzz,
a.xmfl,a.sfld_com,a.sfld,a.gcgk,a.jzmj_rf,a.ztsjdw_mc,a.Sfbgxm,a.Isexempt,a.DrawingType,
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
            return DB.ExeSqlForDataTable(strSql, sqlpc, "dt");
        }
    }
}
