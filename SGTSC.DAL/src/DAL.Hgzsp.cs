/*
 * Builds and runs the SQL Server queries behind a four-step certificate workflow over scgl_xmxx
 * projects and their scgl_sclc review rounds. Each step only admits projects that the previous
 * step has given a certain status: 经办, then 校核 (schg_jbsjzt_special 100 or 80), then 审核
 * (schg_xhsjzt_special 100 or 70), then 审批 (schg_shsjzt_special 100 or 60). Each step has a paged
 * list method and a count method that share one WHERE clause, so both must change together or tab
 * counts will stop matching the list. Caller search conditions are merged in through
 * DataUtility.GetSearchClause, and users whose jgID is Scjg.济宁 see only rows with xmssjg=1. The DB
 * property is the only shared state and must be set before any method is called.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// 数据访问类
    /// </summary>
    public class Hgzsp_DAL
    {
        #region 数据库属性

        /// <summary>
        /// 数据库访问
        /// </summary>
        public DBOperator DB { get; set; }

        #endregion 数据库属性

        #region 合格证审批

        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="allRecordCount">[out int型]返回记录数 </param>
        /// <returns>数据集</returns>
        public DataTable RetrieveHgzsp_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser)
        {
            // Gives the out value a defined start; the real total is written by the paged query
            // call at the end of the method.
            allRecordCount = 0;
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // The inner query computes display columns so that appended conditions can refer to
            // them by name, and WHERE 1=1 lets every appended fragment begin with "and". sclc
            // turns round 0 into '一审' and round 2 into '复审第2轮', and gclb adds '(变更)' to the type
            // name when Sfbgxm is '1'. Testing b.DataState=100 in the WHERE drops projects with no
            // row for their current round a.sclc, while d supplies the first round's sc_bsrq as
            // csbsrq. A row passes if its 审核 status is 100 or 60 and either it meets the type/date
            // rule with schg_cssjzt=100, or sfBIM is 1.
            string sql = @"
SELECT * FROM
( 
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_spr,a.schg_sjzt,a.schg_hgsffrq,a.gczlb_com,a.schg_shrq_special
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,a.ssqx_com,a.ssds_com,d.sc_bsrq as csbsrq,a.xmssjg
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid and a.sclc=b.sclc 
    LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc= 0
    WHERE b.DataState= 100  AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100)  AND ( a.schg_shsjzt_special=100 or a.schg_shsjzt_special=60)  AND a.state = 0
          AND (((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') AND b.sc_jsrq>'2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100 )or isnull(sfBIM,0)=1) 
) AS t WHERE 1=1 ";
            // Users of Scjg.济宁 are limited to projects with xmssjg=1; any other jgID sees every
            // row the fixed filters admit.
            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and xmssjg=1 ";
            }
            // Adds the caller's search conditions to the SQL and their values to paramCollection;
            // it runs after the fixed filters so those conditions join the outer WHERE 1=1 chain.
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            // The list must hold an item named schg_spsjzt that implements IShowDataItem, or the
            // cast and ItemData access below fail.
            IDataItem item = DataUtility.GetDataItem(list, "schg_spsjzt");
            // Only an exact "0" (pending) sorts by schg_hgspfrq; any other value, including an
            // empty filter or "100", sorts by schg_hgsffrq. Both sorts are newest first.
            if (((IShowDataItem)item).ItemData == "0")
            {
                orderby = " schg_hgspfrq desc ";
            }
            else
            {
                orderby = " schg_hgsffrq desc ";
            }
            // Passes the alias "t", the chosen sort and the page values so DB returns one page of
            // rows and sets allRecordCount to the total.
            return DB.ExeSqlForDataTable(sql, paramCollection, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }

        /// <summary>
        /// 获取审批Count
        /// </summary>
        /// <param name="list">控件集合</param>
        /// <param name="type">审批不同分类(全部,已审批,未审批)</param>
        /// <returns></returns>
        public int GetHgzspCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();

            // Same eligibility filter as RetrieveHgzsp_List wrapped in COUNT(*), so a tab's count
            // equals the rows its list shows for the same search.
            string sql = @"
  SELECT COUNT(*) FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.schg_hgsffrq,a.schg_shrq_special
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,a.ssqx_com,a.ssds_com,d.sc_bsrq,a.xmssjg
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc 
    LEFT JOIN scgl_sclc as d on a.xmid = d.xmid and d.sclc=0
    WHERE b.DataState= 100  AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100)  AND (a.schg_shsjzt_special=100 or a.schg_shsjzt_special=60)  AND a.state = 0
    AND (((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') AND b.sc_jsrq>'2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100)or isnull(sfBIM,0)=1 ) 
) AS t WHERE 1=1 ";
            //获取控件是否为空,加条件
            switch (type)
            {
                // "ysp" counts approved rows (100), "wsp" pending ones (0) and "spth" status 60;
                // any other type, such as an empty string, adds no status condition and counts
                // every eligible project.
                case "ysp":
                    sql += " and t.schg_spsjzt=100 ";
                    break;

                case "wsp":
                    sql += " and t.schg_spsjzt = 0";
                    break;

                case "spth":
                    sql += " and t.schg_spsjzt = 60";
                    break;
            }
            // Same organization limit as the list query, applied to the derived table t.
            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and t.xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);
            // COUNT(*) yields one row holding one number, which int.Parse turns into the result.
            return int.Parse(DB.ExeSqlForString(sql, paramCollection));
        }

        #endregion 合格证审批

        #region 合格证变更

        /// <summary>
        /// 读取Xmxx[合格证签发事项变更] 项目信息不可变
        /// </summary>
        /// <param name="xmid"></param>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // The id travels as a parameter, so no quoting is needed; an unknown xmid yields a
            // table with no rows.
            paramCollection.Add("@xmid", xmid);
            string sql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }

        /// <summary>
        /// 暂存Xmxx中变更数据
        /// </summary>
        /// <param name="dtXmxx"></param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // WHERE 1=2 matches no rows, so this query only supplies the column layout of
            // scgl_xmxx; the rows to write come from dtXmxx.
            string sql = @"select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }

        #endregion 合格证变更

        #region 合格证审批

        /// <summary>
        /// 供合格证审批用,读取合格证相关内容
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns>数据集</returns>
        public DataTable ReadHgzsp(string xmid)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Joins g_User twice on different keys: spr is the name of the user in schg_spr and
            // ffr the name of the user in schg_jbr. Both are LEFT JOINs, so a project whose user
            // id has no g_User row is still returned, with a null name.
            string sql = @"
SELECT a.schg_sjzt,a.schg_spsjzt,schg_hgspfrq,a.schg_hgsffrq,a.schg_jbbz_special,a.schg_xhbz_special,a.schg_shbz_special,a.schg_spyj,a.schg_ffbz,a.schg_jbr,a.schg_spr,b.UserName AS spr,c.UserName as ffr,a.bjbh,a.Isexempt,a.Sfbgxm,a.gczlb_com,a.gclb_com,a.jcxmFhyj_sjzt,a.jcxmFhyj,a.jcxmShyj_sjzt,a.jcxmShyj,a.sclc ,a.Isjsfwxm,a.jsfwsfzz,a.subappguid
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.schg_spr = b.UserID 
LEFT JOIN g_User as c ON a.schg_jbr = c.UserID 
WHERE a.xmid = @xmid ";
            paramCollection.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }

        /// <summary>
        /// Reads one g_User row by UserID; an unknown id yields an empty table.
        /// </summary>
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            string sql = @"SELECT * FROM g_User WHERE UserID=@UserID ";
            paramCollection.Add("@UserID", userid);
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");

        }
        #endregion 合格证审批

        #region 合格证经办

        /// <summary>
        /// /获取经办Count
        /// </summary>
        /// <param name="list">控件集合</param>
        /// <param name="type">经办不同分类(全部,已经办,未经办)</param>
        /// <returns></returns>
        public int GetHgzjbCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();

            // The 经办 count uses a looser filter than the later steps: it also needs
            // b.yjsshsjzt=100, excludes gclb_com 'JG', and accepts 90 as well as 100 for
            // kcsjryCheck_sjzt and schg_cssjzt. Because sfBIM=1 appears in both halves of the
            // outer AND, a BIM project passes regardless of the type rule and schg_cssjzt. Keep
            // this WHERE in step with RetrieveHgzjb_List.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.ssqx_com,a.ssds_com,
            a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,d.sc_bsrq,a.xmssjg,
            (CASE schg_jbsjzt_special WHEN 100 THEN '经办通过' WHEN '80' THEN '经办不通过' ELSE '待经办' END) AS jbzt,a.schg_jbrq_special,a.schg_jbsjzt_special,a.kcsjryCheck_sjzt
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc
    LEFT JOIN scgl_sclc as d on a.xmid = d.xmid and d.sclc=0
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.state = 0 and b.yjsshsjzt=100 and a.gclb_com<>'JG'
    AND ((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or isnull(sfBIM,0)=1 or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') and (a.kcsjryCheck_sjzt=100 or a.kcsjryCheck_sjzt=90) AND b.sc_jsrq>'2021-09-05 00:00:00.000')) AND (a.schg_cssjzt=100 or a.schg_cssjzt=90 or isnull(sfBIM,0)=1)) 
) AS t WHERE 1=1 ";

            // Status codes for schg_jbsjzt_special are "yjb" 100, "wjb" 0, "jbth" 90 and "xhth"
            // 80; 100 and 80 are the values the 校核 queries admit. An unknown type adds no
            // condition.
            switch (type)
            {
                case "yjb":
                    sql += " and t.schg_jbsjzt_special=100  ";
                    break;
                case "wjb":
                    sql += " and t.schg_jbsjzt_special = 0";
                    break;
                case "jbth":
                    sql += " and t.schg_jbsjzt_special = 90";
                    break;
                case "xhth":
                    sql += " and t.schg_jbsjzt_special = 80";
                    break;
            }
            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and t.xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);
            return int.Parse(DB.ExeSqlForString(sql, paramCollection));
        }

        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="allRecordCount">[out int型]返回记录数 </param>
        /// <returns>数据集</returns>
        public DataTable RetrieveHgzjb_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser) 
        {
            allRecordCount = 0;

            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Same filter as GetHgzjbCount, with extra columns for display such as schgsbh,
            // schg_csrq and zcxcl_shrq. jbzt shows '经办通过' for 100, '经办不通过' for 80 and '待经办' for
            // any other value, so a row at 90 also shows '待经办'.
            string sql = @"
SELECT * FROM
( 
    SELECT a.zcxcl_shrq,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.ssqx_com,a.ssds_com,
            a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.schg_jbrq_special,a.schg_jbsjzt_special,d.sc_bsrq,a.xmssjg,
            a.gclb_com,(CASE schg_jbsjzt_special WHEN 100 THEN '经办通过' WHEN '80' THEN '经办不通过' ELSE '待经办' END) AS jbzt,a.schgsbh,a.kcsjryCheck_sjzt,a.schg_csrq
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID   
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc
    LEFT JOIN scgl_sclc as d on a.xmid = d.xmid and d.sclc=0
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.state = 0 and b.yjsshsjzt=100 and a.gclb_com <> 'JG'
    AND ((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or isnull(sfBIM,0)=1 or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') and b.sc_jsrq>'2021-09-05 00:00:00.000' and (a.kcsjryCheck_sjzt=100 or a.kcsjryCheck_sjzt=90))) AND (a.schg_cssjzt=100 or a.schg_cssjzt=90 or isnull(sfBIM,0)=1)) 
) AS t WHERE 1=1 ";

            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            // The list must hold an item named schg_jbsjzt_special that implements IShowDataItem.
            IDataItem item = DataUtility.GetDataItem(list, "schg_jbsjzt_special");
            // A "0" filter (pending) sorts by schg_csrq; any other value sorts by the 经办 date
            // schg_jbrq_special. Both sorts are descending.
            if (((IShowDataItem)item).ItemData == "0")
            {
                orderby = " schg_csrq desc ";
            }
            else
            {
                orderby = " schg_jbrq_special desc ";
            }

            return DB.ExeSqlForDataTable(sql, paramCollection, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        #endregion 合格证经办

        #region 合格证校核

        /// <summary>
        /// 获取校核Count
        /// </summary>
        /// <param name="list">控件集合</param>
        /// <param name="type">校核不同分类(全部,已校核,未校核)</param>
        /// <returns></returns>
        public int GetHgzxhCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();

            // The 校核 count admits projects whose 经办 status is 100 or 80. It uses the same type
            // rule as the 审批 step, where only 100 is accepted for kcsjryCheck_sjzt and schg_cssjzt
            // and sfBIM=1 bypasses the rule. Must match RetrieveHgzxh_List.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.ssds_com,a.ssqx_com,
            a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,d.sc_bsrq,a.xmssjg,
            (CASE schg_xhsjzt_special WHEN 100 THEN '校核通过' WHEN '80' THEN '校核不通过' ELSE '待校核' END) AS xhzt,
            a.schg_jbrq_special,a.schg_jbsjzt_special,a.kcsjryCheck_sjzt,a.schg_xhsjzt_special,a.schg_xhr_special,a.schg_xhrq_special,a.schg_xhbz_special
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc
    LEFT JOIN scgl_sclc as d on a.xmid = d.xmid and d.sclc=0
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND (a.schg_jbsjzt_special=100 or a.schg_jbsjzt_special=80) AND a.state = 0
     AND (((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') AND b.sc_jsrq>'2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100) or isnull(sfBIM,0)=1 ) 
) AS t WHERE 1=1 ";
            // "yxh" selects 100, "wxh" 0, "xhth" 80 and "shth" 70; 100 and 70 are the 校核 values
            // the 审核 queries admit.
            switch (type)
            {
                case "yxh":
                    sql += " and t.schg_xhsjzt_special=100  ";
                    break;

                case "wxh":
                    sql += " and t.schg_xhsjzt_special = 0";
                    break;

                case "xhth":
                    sql += " and t.schg_xhsjzt_special=80  ";
                    break;

                case "shth":
                    sql += " and t.schg_xhsjzt_special = 70";
                    break;
            }

            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and t.xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            return int.Parse(DB.ExeSqlForString(sql, paramCollection));

        }

        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="allRecordCount">[out int型]返回记录数 </param>
        /// <returns>数据集</returns>
        public DataTable RetrieveHgzxh_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser)
        {
            allRecordCount = 0;
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Same filter as GetHgzxhCount, plus the 校核 person, date and remark columns for
            // display.
            string sql = @"
SELECT * FROM
( 
    SELECT a.zcxcl_shrq,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.ssds_com,a.ssqx_com,
            a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.schg_jbrq_special,a.schg_jbsjzt_special,a.xmssjg,
            a.gclb_com, (CASE schg_xhsjzt_special WHEN 100 THEN '校核通过' WHEN '80' THEN '校核不通过' ELSE '待校核' END) AS xhzt,d.sc_bsrq,
            a.schgsbh,a.kcsjryCheck_sjzt,a.schg_csrq,a.schg_xhsjzt_special,a.schg_xhr_special,a.schg_xhrq_special,a.schg_xhbz_special
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc
    LEFT JOIN scgl_sclc as d on a.xmid = d.xmid and d.sclc= 0 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND (a.schg_jbsjzt_special=100 or a.schg_jbsjzt_special=80) AND a.state = 0
     AND (((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') AND b.sc_jsrq>'2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100) or isnull(sfBIM,0)=1 ) 
) AS t WHERE 1=1 ";

            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            // The list must hold an item named schg_xhsjzt_special that implements IShowDataItem.
            IDataItem item = DataUtility.GetDataItem(list, "schg_xhsjzt_special");

            // A pending "0" filter sorts by the 经办 date schg_jbrq_special; any other value sorts
            // by the 校核 date schg_xhrq_special.
            if (((IShowDataItem)item).ItemData == "0")
            {
                orderby = " schg_jbrq_special desc ";
            }
            else
            {
                orderby = " schg_xhrq_special desc ";
            }

            return DB.ExeSqlForDataTable(sql, paramCollection, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        #endregion 合格证校核

        #region 合格证审核

        /// <summary>
        /// 获取审核Count
        /// </summary>
        /// <param name="list">控件集合</param>
        /// <param name="type">审核不同分类(全部,已审核,未审核)</param>
        /// <returns></returns>
        public int GetHgzshCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();

            // The 审核 count admits projects whose 校核 status is 100 or 70, with the shared type
            // rule; the derived status text is exposed as jbzt. Must match RetrieveHgzsh_List.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_shsjzt_special WHEN 100 THEN '审核通过' WHEN '80' THEN '审核不通过' ELSE '待审核' END) AS jbzt,a.schg_shrq_special,a.schg_shsjzt_special,a.schg_jbrq_special,a.schg_xhrq_special,a.ssds_com,a.ssqx_com,d.sc_bsrq,a.xmssjg
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc
    LEFT JOIN scgl_sclc as d on a.xmid = d.xmid and d.sclc=0
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.state = 0 AND (a.schg_xhsjzt_special=100 or a.schg_xhsjzt_special=70 )
     AND (((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') AND b.sc_jsrq>'2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100) or isnull(sfBIM,0)=1 ) 
) AS t WHERE 1=1 ";
            // "ysh" selects 100, "wsh" 0, "shth" 70 and "spth" 60; 100 and 60 are the 审核 values
            // the 审批 and archive queries admit.
            switch (type)
            {
                case "ysh":
                    sql += " and t.schg_shsjzt_special=100 ";
                    break;

                case "wsh":
                    sql += " and t.schg_shsjzt_special = 0";
                    break;

                case "shth":
                    sql += " and t.schg_shsjzt_special = 70";
                    break;

                case "spth":
                    sql += " and t.schg_shsjzt_special = 60";
                    break;
            }
            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and t.xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            return int.Parse(DB.ExeSqlForString(sql, paramCollection));

        }

        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="allRecordCount">[out int型]返回记录数 </param>
        /// <returns>数据集</returns>
        public DataTable RetrieveHgzsh_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser) 
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            allRecordCount = 0;

            // Same filter as GetHgzshCount; keep both in step.
            string sql = @"
SELECT * FROM
( 
    SELECT a.zcxcl_shrq,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_shsjzt_special WHEN 100 THEN '审核通过' WHEN '80' THEN '审核不通过' ELSE '待审核' END) AS jbzt,a.schg_shrq_special,a.schg_shsjzt_special,a.schg_jbrq_special,a.schg_xhrq_special
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,a.ssds_com,a.ssqx_com,d.sc_bsrq,a.xmssjg
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid and a.sclc=b.sclc 
    LEFT JOIN scgl_sclc as d on a.xmid = d.xmid  and d.sclc= 0 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.state = 0 AND (a.schg_xhsjzt_special=100 or a.schg_xhsjzt_special=70 )
     AND (((a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1' or b.sc_jsrq<='2021-09-05 00:00:00.000' or (a.gclb_com in ('FK','SK','FJ','SZ','ZX') AND b.sc_jsrq>'2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt=100)) AND a.schg_cssjzt=100 )or isnull(sfBIM,0)=1) 
) AS t WHERE 1=1 ";

            if (workUser.jgID == Scjg.济宁)
            {
                sql += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            // The list must hold an item named schg_shsjzt_special that implements IShowDataItem.
            IDataItem item = DataUtility.GetDataItem(list, "schg_shsjzt_special");

            // A pending "0" filter sorts by the 校核 date schg_xhrq_special; any other value sorts
            // by the 审核 date schg_shrq_special.
            if (((IShowDataItem)item).ItemData == "0")
            {
                orderby = " schg_xhrq_special desc ";
            }
            else
            {
                orderby = " schg_shrq_special desc ";
            }

            return DB.ExeSqlForDataTable(sql, paramCollection, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }

        #endregion 合格证审核

        #region 合格质审批记录

        #region 审批记录归档

        /// <summary>
        /// 审批记录归档，读取已完成审批信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable Readhgzspjl(List<IDataItem> list)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Lists approved projects (schg_spsjzt=100), numbered in 序号 by type rank and then
            // approval date; the approval date is formatted with CONVERT style 102 as yyyy.mm.dd.
            // The rank in d checks FK, JC, JK, SK and LJ first, then Sfbgxm=1 (rank 4), then FJ
            // and SZ, then gczlb_com. So an FK change project ranks 1 as '房勘', while an FJ change
            // project ranks 4 as '设计变更'. c joins scgl_sclc on xmid alone, so every round of a
            // project that passes the round filters gives its own row.
            string sql = @"
select t.序号,t.项目类型, t.项目编号,t.项目名称,t.审查合格证审批时间,t.备注 FROM
    (
    SELECT ROW_NUMBER() OVER (ORDER BY d.gclb ASC,a.schg_hgspfrq ASC) AS 序号, (CASE a.gclb_com WHEN 'FK' THEN '房勘' WHEN 'JC' THEN '基础' WHEN 'JK' THEN '备案' 
    WHEN 'SK' THEN '市勘' WHEN 'LJ' THEN '绿色设计' ELSE CASE Sfbgxm WHEN 1 THEN '设计变更' ELSE CASE a.gclb_com WHEN 'FJ' THEN '房建' WHEN 'SZ' THEN '市政' 
    ELSE CASE a.gczlb_com WHEN 25 THEN '幕墙' WHEN 26 THEN '其他' WHEN 27 THEN '装修'WHEN 28 THEN '钢结构' ELSE '其他'END END END END) AS 项目类型,a.bjbh 项目编号,
    a.xmmc 项目名称,  CONVERT(varchar(100), a.schg_hgspfrq ,102) 审查合格证审批时间,'' AS 备注,a.ssds_com,a.ssqx_com,a.gclb_com,a.schg_hgspfrq,ISNULL(a.Sfbgxm,'0') as Sfbgxm
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid
    LEFT JOIN  
    (SELECT (CASE gclb_com WHEN 'FK' THEN 1 WHEN 'JC' THEN 9 WHEN 'JK' THEN 11 WHEN 'SK' THEN 2 WHEN 'LJ' THEN 10
    ELSE CASE Sfbgxm WHEN 1 THEN 4 ELSE CASE gclb_com WHEN 'FJ' THEN 3 WHEN 'SZ' THEN 5 ELSE CASE gczlb_com WHEN 25 THEN 6 
    WHEN 26 THEN 8 WHEN 27 THEN 7 WHEN 28 THEN 12 ELSE 8 END END END END) AS gclb,xmid FROM scgl_xmxx) d ON a.xmid=d.xmid 
    WHERE c.DataState= 100  AND c.sc_sjzt=100 AND (c.scjl=70 or c.scjl=100)  AND (a.schg_shsjzt_special = 100 or a.schg_shsjzt_special = 60)  AND a.state = 0  AND a.schg_spsjzt=100
      AND((a.gclb_com in ('JC', 'JK', 'LJ') or a.gczlb_com = '29' or a.sfbgxm = '1' or c.sc_jsrq <= '2021-09-05 00:00:00.000' or(a.gclb_com in ('FK', 'SK', 'FJ', 'SZ', 'ZX') AND c.sc_jsrq > '2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt = 100)) AND a.schg_cssjzt = 100 ) 
    ) AS t
WHERE 1=1 ";
            // The search conditions go into the outer WHERE after ROW_NUMBER has run inside t, so
            // a filtered result keeps the numbers from the full set and can have gaps. Only the
            // columns t exposes, such as ssds_com, ssqx_com, gclb_com, schg_hgspfrq and Sfbgxm,
            // can be filtered.
            DataUtility.GetSearchClause(list, paramCollection, ref sql);
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }  

        #endregion

        #region 审批记录归档
        /// <summary>
        /// 审批记录归档，读取项目类型汇总行数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable Readhgzspjlhbhs(List<IDataItem> list)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Counts rows per rank d.gclb, using the ranking CASE, joins and filters of
            // Readhgzspjl, so with no search conditions each count equals the rows that rank
            // contributes there. No derived table wraps this query, so appended conditions act
            // directly on the joined columns of a, b, c and d.
            string sql = @" 
    SELECT d.gclb ,COUNT(d.gclb) AS hbhs
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b ON a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c ON a.xmid=c.xmid 
    LEFT JOIN  
    (SELECT (CASE gclb_com WHEN 'FK' THEN 1 WHEN 'JC' THEN 9 WHEN 'JK' THEN 11 WHEN 'SK' THEN 2 WHEN 'LJ' THEN 10
    ELSE CASE Sfbgxm WHEN 1 THEN 4 ELSE CASE gclb_com WHEN 'FJ' THEN 3 WHEN 'SZ' THEN 5 ELSE CASE gczlb_com WHEN 25 THEN 6 
    WHEN 26 THEN 8 WHEN 27 THEN 7 WHEN 28 THEN 12 ELSE 8 END END END END) AS gclb,xmid FROM scgl_xmxx) d ON a.xmid=d.xmid 
    WHERE  c.DataState= 100  AND c.sc_sjzt=100 AND (c.scjl=70 or c.scjl=100)  AND (a.schg_shsjzt_special = 100 or a.schg_shsjzt_special = 60)  AND a.state = 0  AND a.schg_spsjzt=100
    AND((a.gclb_com in ('JC', 'JK', 'LJ') or a.gczlb_com = '29' or a.sfbgxm = '1' or c.sc_jsrq <= '2021-09-05 00:00:00.000' or(a.gclb_com in ('FK', 'SK', 'FJ', 'SZ', 'ZX') AND c.sc_jsrq > '2021-09-05 00:00:00.000' and a.kcsjryCheck_sjzt = 100)) AND a.schg_cssjzt = 100 ) ";
            DataUtility.GetSearchClause(list, paramCollection, ref sql);
            // GROUP BY has to be appended after GetSearchClause so the search conditions stay
            // inside the WHERE clause.
            sql += @" GROUP BY d.gclb
                     ORDER BY d.gclb";
            // Returns one row per rank that has projects, ordered by rank, with its count in hbhs;
            // ranks with no projects are absent.
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }  

        #endregion

        #endregion
    }
}
