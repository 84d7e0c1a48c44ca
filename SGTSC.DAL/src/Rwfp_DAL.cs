/*
 * Reads and writes the data behind assigning review tasks for declared projects: the projects
 * waiting for assignment, the review specialties each project needs, the reviewer slots filled per
 * specialty, reviewer workload and history, and the review-record rows created for round 0. Every
 * query and update goes through the shared DB operator, so DB must be set before any method runs.
 * The list methods build a SQL string, let DataUtility.GetSearchClause extend it from the caller's
 * IDataItem filters, and then hand it to DB for paging. The GetSchema, Get…Id and Submit methods
 * work as a set: callers fetch an empty table, fill new rows with ids from the max-plus-one
 * readers, and write them back through Submit.
 */
using System;
using System.Collections.Generic;
using Bigdesk8.Data;
using System.Data;

namespace SGTSC.DAL
{
    //审查人员配置 数据库操作
    public class Rwfp_DAL
    {
        /// <summary>
        /// Every method dereferences this operator without a check, so a null DB throws
        /// NullReferenceException on the first call.
        /// </summary>
        public DBOperator DB { get; set; }

        #region 申报项目任务分配
        /// <summary>
        /// Returns one page of round-0 projects with a review round whose DataState is 100,
        /// together with the display text of their project category. The total row count comes back
        /// through allRecordCount.
        /// </summary>
        public System.Data.DataTable RetrieveRwfpList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,AppUser workUser)
        {
            allRecordCount = 0;
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            // The @ccjg parameter holds the ToString() text of XmCcjg.初审机构. Exempt projects
            // (Isexempt = 1) stay in the list only when their yh_jg equals it. All non-exempt
            // projects pass.
            sqlParameters.Add("@ccjg", XmCcjg.初审机构.ToString());
            // The inner query is wrapped as derived table t ending in WHERE 1=1. This lets the
            // clauses appended below start with " and " and refer to output aliases such as
            // xmssjg. GetRwfpCount repeats this SQL, so a change here has to be copied there or
            // the counts and the list will disagree.
            string sqlField = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.rwfp_bz,a.rwfp_fpr,a.rwfp_jhscrq,a.rwfp_rq,rwfp_sjzt,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.xmdz,a.ssds_com,d.sc_bsrq,a.xmssjg
          ,a.ssqx_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,ISNULL(c.DataState,0) AS DataState,c.sc_jsrq,c.yjsxhsjzt
          ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
          ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid 
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid and d.sclc=0
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = @ccjg)) AND c.sclc=0 AND a.state = 0 
) AS t WHERE 1=1 ";
            // Users of the 施工图审查机构N organisation see only projects with xmssjg = 1. The clause is
            // added before GetSearchClause, which receives the SQL by ref and adds its own filters
            // after it.
            if (workUser.jgID == Scjg.施工图审查机构N)
            {
                sqlField += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, sqlParameters, ref sqlField);
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// 查看审查人工作量统计
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public System.Data.DataTable RetrieveZjgzzt(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            // Rows are grouped by reviewer, and also by each specialty in jggl_scry_zy. For each
            // group, ZJXMSL is the number of assigned task rows minus those already matched by a
            // round-0 review record with sjzt 50. COUNT ignores the NULLs left by unmatched left
            // joins. Example: 5 scgl_rwfp rows with 2 matching records gives 5 − 2 = 3. The outer
            // DISTINCT drops the columns jgID and sczy_com. Specialty groups of one reviewer that
            // produce the same values therefore collapse into one row.
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string sqlField = @"
SELECT  DISTINCT scrID,xm,spxz,sczyxx,ZJXMSL from (select (COUNT(d.xmid)-COUNT(e.xmid)) as ZJXMSL,a.jgID, a.scrID,a.xm,a.spxz,sczyxx = dbo.func_GatherRow_jggl_scryzy(a.scrID),c.sczy_com
    from jggl_scry as a
    LEFT JOIN jggl_jgjbqkb as b on a.JgID = b.JgID
    LEFT JOIN jggl_scryzy  as c on a.scrID = c.scrID 
    LEFT JOIN scgl_rwfp as d on a.scrID = d.scr_ID 
    LEFT JOIN scgl_scjlb as e on d.xmid = e.xmid and d.xmsczy_com = e.xmsczy_com and d.scr_sf = e.scr_sf and e.sjzt =50 and e.sclc =0
    LEFT JOIN g_User as f on a.UserID=f.UserID 
group by a.scrID,a.xm,a.spxz,a.jgID,c.sczy_com ) as t
WHERE  1=1";

            DataUtility.GetSearchClause(list, sqlParameters, ref sqlField);
            // The sort is fixed to ZJXMSL descending, so the busiest reviewers come first whatever
            // orderby holds.
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "t", "ZJXMSL desc", pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 查看审查人审查记录
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="ryID"></param>
        /// <param name="sczt"></param>
        /// <returns></returns>
        public System.Data.DataTable RetrieveZjgzjl(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string ryID, string sczt)
        {
            // sczt "0" keeps tasks whose record has sjzt 0, or has no record at all because of
            // ISNULL. "1" keeps only the nonzero ones. Any other value, null included, applies no
            // status filter.
            string sczt_where = "";
            if (sczt == "0")
            {
                sczt_where = " AND ISNULL(b.sjzt,0) = 0 ";
            }
            else if (sczt == "1")
            {
                sczt_where = " AND ISNULL(b.sjzt,0) <> 0 ";
            }

            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            // Lists every task assigned to reviewer @ryID, joined to its round-0 review record.
            // M_scjl turns the scjl code into a label (70, 80, 90 or 100). A missing or unknown
            // code shows as 未审查, and a missing scjl reads as 0.
            string sqlField = @"
SELECT b.sjzt,c.xmid ,c.xmmc,c.jsdw_mc,b.tjsj,d.CodeInfo as M_sczy,ISNULL(b.scjl,0) AS scjl,(CASE b.scjl WHEN 80 THEN '整改' WHEN 90 THEN '退审' WHEN 70 THEN '基本通过' WHEN 100 THEN '通过' ELSE '未审查' END) AS M_scjl from scgl_rwfp as a
LEFT JOIN scgl_scjlb as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com  and a.scr_sf = b.scr_sf and b.sclc = 0 
LEFT JOIN scgl_xmxx as c on a.xmid = c.xmid 
LEFT JOIN SGTSC_Code as d on a.xmsczy_com = d.Code and d.CodeType = '审查专业'
WHERE a.scr_ID =@ryID 
                               ";
            sqlParameters.Add("@ryID", ryID);
            allRecordCount = 0;

            DataUtility.GetSearchClause(list, sqlParameters, ref sqlField);
            // The status clause is appended after GetSearchClause has extended the WHERE. This
            // works because both only add AND conditions to the same WHERE.
            if (sczt_where != "")
            {
                sqlField += sczt_where;
            }
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }






        /// <summary>
        /// 已分配或未分配申报项目数量
        /// </summary>
        /// <param name="workUser"></param>
        /// <returns></returns>
        public int GetRwfpCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@ccjg", XmCcjg.初审机构.ToString());
            string sqlField = @"
SELECT COUNT(*) FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.rwfp_bz,a.rwfp_fpr,a.rwfp_jhscrq,a.rwfp_rq,rwfp_sjzt,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.xmdz,a.ssds_com,a.ssqx_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,ISNULL(c.DataState,0) AS DataState,c.sc_jsrq,c.yjsxhsjzt,d.sc_bsrq,a.xmssjg
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid 
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid and d.sclc=0
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = @ccjg)) AND c.sclc=0 AND a.state = 0 
) AS t WHERE 1=1";
            switch (type)
            {
                case "all":
                    break;
                case "yfp":
                    sqlField += " and rwfp_sjzt = 100";
                    break;
                case "wfp":
                    sqlField += " and rwfp_sjzt = 0";
                    break;
            }
            if (workUser.jgID == Scjg.施工图审查机构N)
            {
                sqlField += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, sqlParameters, ref sqlField);
            // COUNT(*) always returns exactly one row, so the string handed to int.Parse is a
            // number even when nothing matches.
            return int.Parse(DB.ExeSqlForString(sqlField, sqlParameters));
        }

        /// <summary>
        /// Returns the scgl_sclc row(s) for one project and one review round. The round number is
        /// passed as a string and compared in SQL.
        /// </summary>
        public System.Data.DataTable ReadOnlySclc(string xmid, string sclc)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@sclc", sclc);
            string sqlField = @" select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 更新scgl_xmxx
        /// </summary>
        /// <param name="dtXmxx"></param>
        public void submitChangeXmxx(System.Data.DataTable dtXmxx)
        {
            // The 1=2 condition matches no row. The query only describes the columns of scgl_xmxx,
            // and DB.Update maps dtXmxx against those columns.
            string sqlField = "select * from scgl_xmxx where 1=2 ";
            DB.Update(sqlField, null, dtXmxx);
        }

        /// <summary>
        /// 更新scgl_sclc
        /// </summary>
        /// <param name="dtSclc"></param>
        public void submitChangeSclc(System.Data.DataTable dtSclc)
        {
            // Same pattern as submitChangeXmxx: the empty select describes scgl_sclc, and the rows
            // to write come from dtSclc.
            string sqlField = "select * from scgl_sclc where 1=2 ";
            DB.Update(sqlField, null, dtSclc);
        }



        /// <summary>
        /// 依据xmid从scgl_xmxx获取项目信息（最新轮次）
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadXmxxByXmid(string xmid)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            // Code columns are turned into display text by joining SGTSC_Code once per CodeType.
            // The round joined from scgl_sclc is the one stored in the project's own sclc column.
            // The row also carries every column of scgl_xmdtgc, so a project with several
            // scgl_xmdtgc rows returns one row per entry. BIMRelationProjectName comes from a
            // self-join on BIMRelationProjectID and is '' when no related project exists.
            string sqlField = @"
SELECT k.*,i.CodeInfo as ssds,j.CodeInfo as ssqx,a.ssqx_com,l.CodeInfo as ssjd,a.jzmj,a.tze,g.CodeInfo as sjdj,h.CodeInfo as kcdj,f.CodeInfo as gclb,d.CodeInfo as gclbinfo,
a.xmdz,a.kcdw_mc,a.sjdw_mc,a.xmid,a.xmmc,a.bjbh,a.bjbh_Guid,a.gclb_com,a.gczlb_com,a.rwfp_bz,a.rwfp_fpr,a.rwfp_jhscrq,a.rwfp_rq,a.rwfp_sjzt,a.sclc,
a.jsdw_mc,a.jsdw_lxr,a.jsdw_lxryddh,a.jsdw_lxrgddh,a.scxs,b.RecId,b.DataState,b.blqx,b.sc_bsrq,c.UserName AS jbr,e.xm as scxmfzr,a.scxmfzrID,a.kcdj_com,a.sjdj_com,a.lslx,a.jsfwsfzz,
a.xmfl,a.sfld_com,a.sfld,a.gcgk,a.jzmj_rf,a.ztsjdw_mc,a.Sfbgxm,a.Isexempt,a.DrawingType,
a.jzmj as xfzx_jzmj,a.xfzx_zxfw,a.xfzx_sjsygn,a.xfzx_yztxmmc,a.xfzx_yztjzmj,a.xfzx_yztsjsygn,a.xfzx_yztjzlb_com,a.xfzx_yztjzlb,a.xfzx_yztjzgd,a.xfzx_yztjzcs_ds,a.xfzx_yztjzcs_dx,a.xfzx_yztnhdj_com,a.xfzx_yztnhdj,a.sfBIM,a.BIMRelationProjectID,ISNULL(a2.xmmc,'') AS BIMRelationProjectName
FROM  scgl_xmxx  as a
LEFT JOIN scgl_xmxx    as a2 ON a2.xmid = a.BIMRelationProjectID
LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
LEFT JOIN g_User as c ON a.rwfp_fpr = c.UserID 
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
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 依据xmid从scgl_xmxx获取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            string sqlField = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 依据工程类别和工程子类别获取审查专业
        /// </summary>
        /// <param name="gclb_com">工程类别</param>
        /// <param name="gczlb_com">工程子类别</param>
        /// <returns></returns>
        public System.Data.DataTable ReadSczyByGclb(string gclb_com, string gczlb_com)
        {
            // For category "ZX", the specialties are narrowed further: a code's first character
            // must equal the second character of gczlb_com. Example: gczlb_com "A1" keeps only
            // codes starting with "1". In this branch a null gczlb_com throws
            // NullReferenceException, and one shorter than two characters throws
            // ArgumentOutOfRangeException. Other categories return every specialty whose
            // ParentCode is gclb_com.
            string sqlField = string.Empty;
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@gclb_com", gclb_com);
            if (gclb_com == "ZX")
            {
                sqlParameters.Add("@gczlb_com", gczlb_com.Substring(1, 1));
                sqlField = @"
select a.CodeInfo,a.Code
from SGTSC_Code as a
where a.CodeType ='审查专业' and ParentCode = @gclb_com and SUBSTRING(Code,1,1)=@gczlb_com  ";
            }
            else
            {
                sqlField = @"
select a.CodeInfo,a.Code
from SGTSC_Code as a
where a.CodeType ='审查专业' and ParentCode = @gclb_com ";
            }
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 依据项目id从scgl_rwfp获取项目审查专业
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadSczyByXmid(string xmid)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            // Because the WHERE tests b.xmid, only specialties with at least one task row for the
            // project are returned. DISTINCT folds the several reviewer slots of a specialty into
            // one row.
            string sqlField = @"
select distinct a.CodeInfo as CodeName,a.Code as Code
from SGTSC_Code as a
left join scgl_rwfp as b on a.Code = b.xmsczy_com
where a.CodeType ='审查专业' and b.xmid = @xmid ";
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 查询申报项目的任务表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadRwfpByXmid(string xmid)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            // Returns one row per task entry, meaning per specialty and reviewer slot (scr_sf),
            // with the specialty's display name attached.
            string sqlField = @"
SELECT a.xmid,a.xmsczy_com,a.scr_sf,c.CodeInfo as xmsczy 
FROM scgl_rwfp as a
LEFT JOIN scgl_xmxx as b on a.xmid=b.xmid and b.state<>-1
LEFT JOIN SGTSC_Code as c on a.xmsczy_com = c.Code and c.CodeType = '审查专业'
WHERE a.xmid =@xmid ";
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 查询申报项目的任务表 按专业
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadRwfpByXmidAndSczy(string xmid, string xmsczy_com)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@xmsczy_com", xmsczy_com);
            // Same as ReadRwfpByXmid but limited to one specialty. This gives the slots already
            // filled for it.
            string sqlField = @"
SELECT a.xmid,a.xmsczy_com,a.scr_sf,c.CodeInfo as xmsczy 
FROM scgl_rwfp as a
LEFT JOIN scgl_xmxx as b on a.xmid=b.xmid and b.state<>-1
LEFT JOIN SGTSC_Code as c on a.xmsczy_com = c.Code and c.CodeType = '审查专业'
WHERE a.xmid =@xmid and xmsczy_com = @xmsczy_com  ";
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }
        #endregion

        #region 数据库操作

        /// <summary>
        /// 获取scgl_rwfp结构
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetSchemaRwfp()
        {
            // The 1=2 condition returns no rows but keeps the column layout. Callers can add new
            // rows to this table and pass it to SubmitRwfp.
            string sqlField = "select * from scgl_rwfp where 1=2";
            return DB.ExeSqlForDataTable(sqlField, null, "dt");
        }
        /// <summary>
        /// 获取scgl_scjlb结构
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetSchemaScjlb()
        {
            // Empty table with the columns of scgl_scjlb, meant to be filled and passed to
            // SubmitScjlb.
            string sqlField = "select * from scgl_scjlb where 1=2";
            return DB.ExeSqlForDataTable(sqlField, null, "dt");
        }

        /// <summary>
        /// 更新scgl_rwfp
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitRwfp(System.Data.DataTable dt)
        {
            // Writes the rows of dt to scgl_rwfp. The 1=2 select only gives DB.Update the table's
            // columns.
            string sqlField = "select * from scgl_rwfp where 1=2";
            DB.Update(sqlField, null, dt);
        }

        /// <summary>
        /// 更新scgl_scjlb
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitScjlb(System.Data.DataTable dt)
        {
            // Writes the rows of dt to scgl_scjlb in the same way as SubmitRwfp.
            string sqlField = "select * from scgl_scjlb where 1=2";
            DB.Update(sqlField, null, dt);
        }

        /// <summary>
        /// 获得scgl_rwfp表最大的id
        /// </summary>
        /// <returns></returns>
        public int GetRwfpId()
        {
            // The next id is the current maximum plus one. Example: a max rwfpID of 41 gives 42.
            // The value is read, not reserved, so ids handed out for several new rows have to be
            // incremented by the caller.
            string sqlField = "select max(rwfpID) from scgl_rwfp";
            int i = Convert.ToInt32(DB.ExeSqlForObject(sqlField, null)) + 1;
            return i;
        }

        /// <summary>
        /// 获得scgl_scjlb表最大的id
        /// </summary>
        /// <returns></returns>
        public int GetScjlId()
        {
            // Same max-plus-one rule for scjlbID.
            string sqlField = "select max(scjlbID) from scgl_scjlb";
            int i = Convert.ToInt32(DB.ExeSqlForObject(sqlField, null)) + 1;
            return i;
        }

        /// <summary>
        /// 删除scgl_rwfp
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy"></param>
        /// <returns></returns>
        public int DeleteRwfp(string xmid, string xmsczy)
        {
            int result;
            // Removes every reviewer slot of one specialty for the project and returns the number
            // of deleted rows.
            string sqlField = @" Delete from scgl_rwfp where xmid = @xmid and xmsczy_com = @xmsczy_com ";
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@xmsczy_com", xmsczy);
            result = DB.ExecuteNonQuerySql(sqlField, sqlParameters);
            return result;
        }

        /// <summary>
        /// 删除scgl_scjlb
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy"></param>
        /// <returns></returns>
        public int DeleteScjlb(string xmid, string xmsczy)
        {
            int result;
            //只能删除第0轮的数据
            string sqlField = @" Delete from scgl_scjlb where xmid = @xmid and xmsczy_com = @xmsczy_com and sclc=0";
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@xmsczy_com", xmsczy);
            result = DB.ExecuteNonQuerySql(sqlField, sqlParameters);
            return result;
        }

        /// <summary>
        /// 依据唯一主键查询
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadRwfpByKey(string xmid, string xmsczy_com, string scr_sf)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@xmsczy_com", xmsczy_com);
            sqlParameters.Add("@scr_sf", scr_sf);
            // Selects by project, specialty and slot together, so it returns a single task entry,
            // or an empty table when the slot is free.
            string sqlField = @"
SELECT a.* 
FROM scgl_rwfp as a
WHERE a.xmid = @xmid and a.xmsczy_com = @xmsczy_com and a.scr_sf = @scr_sf";
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 依据xmid获取专家信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadRwfpByxmid(string xmid)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            // Slot 0 is excluded by scr_sf <> 0. d.sjzt <> 50 is NULL for tasks without a matching
            // review record, so those rows drop out too. Sfyxhtsq is 1 when the linked scgl_sqjlb
            // row has sqsjzt 50, or has sqsjzt 100 with sjht_sjzt 0. In every other case it is 0,
            // including when no such row exists.
            string sqlField = @"
SELECT a.*,xm,(case when e.sqsjzt=50 then 1 when e.sqsjzt=100 and e.sjht_sjzt=0 then 1 else 0 end) as Sfyxhtsq,c.CodeInfo as xmsczy,d.scjlbID,e.sqsjzt
FROM scgl_rwfp as a
LEFT JOIN jggl_scry as b on a.scr_ID=b.scrID
LEFT JOIN SGTSC_Code as c on a.xmsczy_com=c.code and c.CodeType='审查专业'
LEFT JOIN scgl_scjlb as d on a.xmsczy_com=d.xmsczy_com and a.xmid=d.xmid and a.scr_sf=d.scr_sf
LEFT JOIN scgl_sqjlb as e on d.scjlbID =e.ryId and a.xmsczy_com=e.xmsczy_com and a.xmid = e.xmid
WHERE a.scr_sf<>0 AND d.sjzt<>50 AND a.xmid = @xmid 
order by xmsczy_com ";
            return DB.ExeSqlForDataTable(sqlField, sqlParameters, "dt");
        }

        /// <summary>
        /// 检索审查专业（前台分页）
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <param name="gclb_com"></param>
        /// <returns></returns>
        public System.Data.DataTable RetrieveSczy(int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid, string gclb_com, string lslx)
        {
            // The base query lists the specialties of category gclb_com, leaving out the BIM entry
            // and those described as 技术审查文件. For any category but "LJ", a specialty also has to
            // appear among the project's drawings in scgl_Tzxx with Datastate 10. Those drawings
            // must either have njmsczy set or a Tzlb other than 原审查合格图纸.
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@gclb_com", gclb_com);
            string strsql = string.Empty;
            if (gclb_com != "LJ")
            {
                strsql = @"
SELECT distinct a.CodeInfo as CodeName,a.Code as Code,OrderID
FROM SGTSC_Code as a
INNER JOIN 
(
	SELECT distinct Sczy_code as Code,Sczy as CodeName 
	from scgl_Tzxx as a 
	LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
	WHERE b.xmid = @xmid and (a.njmsczy is not null or a.Tzlb <> '原审查合格图纸' )  and a.Datastate = 10
) as b on a.Code = b.Code
WHERE a.CodeType = '审查专业' and a.ParentCode = @gclb_com  and a.CodeInfo <> 'BIM' and a.CodeDesc <> '技术审查文件' ";
            }
            else
            {
                // For "LJ", the drawings are not consulted and every specialty of the category
                // except code 1300 is listed. The inner join on scgl_xmxx only requires that some
                // project has that category; DISTINCT removes the repeated rows it produces.
                strsql = @"
SELECT distinct a.CodeInfo as CodeName,a.Code as Code,OrderID
FROM SGTSC_Code as a
INNER JOIN 
scgl_xmxx as b on a.ParentCode  = b.gclb_com 
WHERE a.CodeType = '审查专业' and Code <> '1300' and a.ParentCode = @gclb_com and a.CodeInfo <> 'BIM' and a.CodeDesc <> '技术审查文件' ";

            }

            // lslx is compared as an exact string, so the same review types listed in another
            // order, or without the trailing '|', match no branch. The JG branch has to stay ahead
            // of the general 施工图审查|人防审查| branch, or it would never be reached.
            if (lslx == "施工图审查|消防审查|人防审查|")
            {
                // Codes from the tagged drawings (isRF='1') are matched to 4-character codes on
                // their last three characters. Code '2001' is appended once by a separate query.
                strsql = strsql + @" Union all
SELECT a.CodeInfo as CodeName,a.Code as Code,a.OrderID
FROM SGTSC_Code as a
INNER JOIN 
(
	SELECT distinct Sczy_code as Code,Sczy as CodeName 
	from scgl_Tzxx as a 
	LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
	WHERE b.xmid = @xmid and (a.njmsczy is not null or a.Tzlb <> '原审查合格图纸')  and ISNULL(a.isRF,'0')='1'  and a.Datastate =10
) as b on Right(a.Code,3) = b.Code and  Len(a.Code)=4
WHERE  a.CodeType = '审查专业' and  ParentCode = @gclb_com   and a.CodeInfo <> 'BIM' and a.CodeDesc <> '技术审查文件'  Union all
SELECT CodeInfo as CodeName,Code as Code,OrderID
FROM SGTSC_Code where CodeType = '审查专业' and ParentCode=@gclb_com and Code ='2001' and CodeInfo <> 'BIM' and CodeDesc <> '技术审查文件' ";
            }
            else if (lslx == "施工图审查|人防审查|" && gclb_com == "JG")
            {
                // For category JG, only 5-character codes are matched. The comparison uses the
                // last three characters of both the code and the drawing's Sczy_code.
                strsql = strsql + @" Union all
SELECT a.CodeInfo as CodeName,a.Code as Code,a.OrderID
FROM SGTSC_Code as a
INNER JOIN 
(
	SELECT distinct Sczy_code as Code,Sczy as CodeName 
	from scgl_Tzxx as a 
	LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
	WHERE b.xmid = @xmid and (a.njmsczy is not null or a.Tzlb <> '原审查合格图纸')   and ISNULL(a.isRF,'')='1'  and a.Datastate =10
) as b on Right(a.Code,3) = Right(b.Code,3) and  Len(a.Code)=5 
WHERE  a.CodeType = '审查专业'  and  ParentCode = @gclb_com  and a.CodeInfo <> 'BIM' and a.CodeDesc <> '技术审查文件' ";
            }
            else if (lslx == "施工图审查|人防审查|")
            {
                // Drawings with isRF '1' add the 4-character codes whose last three characters
                // equal their Sczy_code.
                strsql = strsql + @" Union all
SELECT a.CodeInfo as CodeName,a.Code as Code,a.OrderID
FROM SGTSC_Code as a
INNER JOIN 
(
	SELECT distinct Sczy_code as Code,Sczy as CodeName 
	from scgl_Tzxx as a 
	LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
	WHERE b.xmid = @xmid and (a.njmsczy is not null or a.Tzlb <> '原审查合格图纸')   and ISNULL(a.isRF,'')='1'  and a.Datastate =10
) as b on Right(a.Code,3) = b.Code and  Len(a.Code)=4 
WHERE  a.CodeType = '审查专业'  and  ParentCode = @gclb_com  and a.CodeInfo <> 'BIM' and a.CodeDesc <> '技术审查文件' ";
            }
            else if (lslx == "施工图审查|消防审查|")
            {
                // Adds code 2001 of the category through UNION ALL.
                strsql = strsql + @" Union all
SELECT CodeInfo as CodeName,Code as Code,OrderID
FROM SGTSC_Code where ParentCode=@gclb_com and Code ='2001' and CodeInfo <> 'BIM' and CodeDesc <> '技术审查文件' ";
            }
            else
            {
                // With no matching lslx, the base query runs unchanged.
                strsql = strsql ?? "";
            }


            allRecordCount = 0;
            return DB.ExeSqlForDataTable(strsql, sqlParameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Returns true as soon as the project has any task row, whatever its specialty or slot.
        /// </summary>
        public bool IsRwfpExist(string xmid)
        {
            bool result = false;
            string strsql = "SELECT xmid FROM scgl_rwfp WHERE xmid = @xmid  ";
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            DataTable dt = DB.ExeSqlForDataTable(strsql, sqlParameters, "dt");
            if (dt.Rows.Count > 0)
                result = true;

            return result;
        }
        /// <summary>
        /// 检索人员（前台分页）
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public System.Data.DataTable RetrieveScry(int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            // Turns the slot rows into one row per specialty. Slots 1–5 become the names scr1–scr5
            // and slot 0 becomes hzr; an empty slot gives NULL. Each alias a row of the same
            // specialty yields the same output, so DISTINCT keeps one. Example: slots 0, 1 and 2
            // filled gives three identical rows, reduced to one.
            string strsql = @"
select distinct a.xmid,a.xmsczy_com,h.CodeInfo as xmsczy,e.xm as scr1,f.xm as scr2,g.xm as scr3,m.xm as scr4,n.xm as scr5,j.xm as hzr,h.OrderID
from scgl_rwfp as a
left join scgl_rwfp  as b  on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf= '1'
left join scgl_rwfp  as c  on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf= '2'
left join scgl_rwfp  as d  on a.xmid = d.xmid and a.xmsczy_com = d.xmsczy_com and d.scr_sf= '3'
left join scgl_rwfp  as k  on a.xmid = k.xmid and a.xmsczy_com = k.xmsczy_com and k.scr_sf= '4'
left join scgl_rwfp  as l  on a.xmid = l.xmid and a.xmsczy_com = l.xmsczy_com and l.scr_sf= '5'
left join scgl_rwfp  as i  on a.xmid = i.xmid and a.xmsczy_com = i.xmsczy_com and i.scr_sf= '0'
left join jggl_scry  as e  on b.scr_ID = e.scrID
left join jggl_scry  as f  on c.scr_ID = f.scrID
left join jggl_scry  as g  on d.scr_ID = g.scrID
left join jggl_scry  as m  on k.scr_ID = m.scrID
left join jggl_scry  as n  on l.scr_ID = n.scrID
left join jggl_scry  as j  on i.scr_ID = j.scrID
left join SGTSC_Code as h  on h.CodeType = '审查专业' and a.xmsczy_com = h.Code
where a.xmid = @xmid
";



            allRecordCount = 0;
            return DB.ExeSqlForDataTable(strsql, sqlParameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// Returns the phone number and name of every reviewer assigned to the project. DISTINCT
        /// applies to the whole (lxdh, xmid, xm) row, not only to lxdh.
        /// </summary>
        public System.Data.DataTable ReadScryLxdh(string xmid)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            string strsql = @"
SELECT distinct(a.lxdh), b.xmid,a.xm FROM  dbo.jggl_scry  as a
LEFT JOIN scgl_rwfp as b on  a.scrID=b.scr_ID
LEFT JOIN scgl_xmxx as c on b.xmid=c.xmid
WHERE b.xmid = @xmid ";
            return DB.ExeSqlForDataTable(strsql, sqlParameters, "dt");
        }

        /// <summary>
        /// 短信包含，未通过的审中轮次，已审未退
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadScryLxdh(string xmid, string sclc)
        {
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@sclc", sclc);
            // Looks at review records of the round before sclc. Example: sclc "2" reads round 1. A
            // reviewer is included when their specialty has a record in that round whose scjl is
            // not 100. A NULL scjl fails the test. The join ignores scr_sf, so every reviewer of
            // such a specialty is included. A non-numeric sclc makes the CAST fail in SQL.
            string strsql = @"
SELECT  distinct(a.lxdh),b.xmid,a.xm FROM  dbo.jggl_scry  as a
LEFT JOIN scgl_rwfp as b on  a.scrID=b.scr_ID
LEFT JOIN scgl_scjlb as d on b.xmid = d.xmid and b.xmsczy_com = d.xmsczy_com 
LEFT JOIN scgl_xmxx as c on b.xmid=c.xmid
WHERE b.xmid =@xmid and d.sclc = (cast (@sclc as int) - 1) and d.scjl <> 100";
            return DB.ExeSqlForDataTable(strsql, sqlParameters, "dt");
        }
        /// <summary>
        /// 检测是否已经提交审查意见
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public bool ExistsScyj(string xmid, string xmsczy_com)
        {
            bool bln = true;
            SqlParameterCollection sqlParameters = DB.CreateSqlParameterCollection();
            sqlParameters.Add("@xmid", xmid);
            sqlParameters.Add("@xmsczy_com", xmsczy_com);
            // An opinion counts only if its scgl_scyjb row links through scjlbID to a round-0
            // review record of this project and specialty. Any such row makes the method return
            // true.
            string strsql = @"
SELECT a.* 
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid = @xmid and b.xmsczy_com = @xmsczy_com and b.sclc = 0 ";
            DataTable dt = DB.ExeSqlForDataTable(strsql, sqlParameters, "t");
            if (dt.Rows.Count > 0)
            {
                bln = true;
            }
            else
            {
                bln = false;
            }
            return bln;
        }
        #endregion
    }
}
