/*
 * Reads and updates project review and archive data in SQL Server through the DB operator, which
 * every method uses and which callers must assign first. The list methods build one SQL text over
 * a derived table "t", add the caller's search conditions with DataUtility.GetSearchClause, and
 * let DB.ExeSqlForDataTable page and sort it. The per-project readers each take xmid as a
 * parameter and return a table named "dt". The write-back methods send an edited DataTable to
 * DB.Update with a "where 1=2" select naming the target table. Tzfh_DAL only holds its own DB
 * property.
 */
using SGTSC.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class Stgd_DAL
    {
        /// <summary>
        /// Database operator type.
        /// </summary>
        public DBOperator DB { get; set; }


        #region 获取工作人员勾稽数据列表
        /// <summary>
        /// 获取工作人员勾稽数据列表
        /// </summary>
        /// <param name="list">查询条件集合</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="allRecordCount">记录总行数</param>
        /// <returns></returns>
        public DataTable RetrieveStgd_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser)
        {
            // An out parameter must be assigned before the method returns, so it starts at 0; the
            // paged call at the end sets the real total.
            allRecordCount = 0;
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // The string form of the 市级 enum member is compared with yh_jg in the third UNION
            // branch. @LoginID is always added but is referenced only when the 市审图办 filter below
            // is appended.
            parameters.Add("@ccjg", XmCcjg.市级.ToString());
            parameters.Add("@LoginID", workUser.LoginID);

            // Three UNION branches select the same columns. Branch one takes round 0 rows with
            // sc_sjzt 100 and scjl 90, or scjl 80 for gclb_com 'XFZX'. Branch two takes scjl 70 or
            // 100 where one of three completion conditions holds. Branch three takes Isexempt '1'
            // rows with yh_sjzt '100'. UNION drops duplicate rows, so a project that matches two
            // branches appears once. The sclc label is '一审' for round 0 and, for example, '复审第2轮'
            // for round 2. The closing "WHERE 1=1" lets every appended filter start with " and".
            string sql = @"
SELECT * FROM
(
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.schg_hgsffrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr,a.jsfwsfzz,a.Isjsfwxm,a.ssds_com,a.ssqx_com,d.sc_bsrq,d.js_jbr,d.csjs_jbr,a.xmssjg 
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND d.sclc=0
    WHERE b.DataState= 100 AND b.sclc=0 AND b.sc_sjzt=100 AND (b.scjl=90 or (b.scjl=80 and a.gclb_com='XFZX')) AND a.state = 0
   
    UNION

    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.schg_hgsffrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr,a.jsfwsfzz,a.Isjsfwxm,a.ssds_com,a.ssqx_com,d.sc_bsrq,d.js_jbr,d.csjs_jbr,a.xmssjg    
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND d.sclc=0
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl = 70 or b.scjl = 100) 
    AND
    (
          ((a.gclb_com = 'JC' or a.gclb_com = 'LJ') and a.schg_sjzt=100 )
		or (a.gz_sjzt = 100) 
        or ((Isjsfwxm=1 and ISNULL(a.jsfwsfzz,'0')='0') and schg_sjzt=100)
    )
    AND a.state = 0
    
    UNION
    
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.schg_hgsffrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr,a.jsfwsfzz,a.Isjsfwxm ,a.ssds_com,a.ssqx_com,d.sc_bsrq,d.js_jbr,d.csjs_jbr,a.xmssjg 
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND d.sclc=0
    WHERE b.DataState= 100 AND a.state = 0 and a.Isexempt = '1' and  (yh_jg = @ccjg or (b.sc_sjzt='100' and (b.scjl='70' or b.scjl='100'))) and yh_sjzt='100'
) AS t WHERE 1=1 ";
            // Both sides are cast to int so the user's jgID can be compared with the 市审图办 member.
            // Such users see only rows with xmssjg 1 where they are js_jbr or csjs_jbr, and these
            // names come from the round 0 join d.
            if ((int)(workUser.jgID) == (int)(Scjg.市审图办))
            {
                sql += " and xmssjg =1 and (js_jbr=@LoginID or csjs_jbr=@LoginID)";
            }
            // Runs after the role filter and before paging. It appends the conditions from list to
            // sql and their values to parameters, so the text is complete when it is executed.
            DataUtility.GetSearchClause(list, parameters, ref sql);
            // The code reads the ItemData of a gd_sjzt item in list, so callers must supply one.
            // The incoming orderby is replaced here: "0" sorts by schg_hgsffrq descending, and any
            // other value sorts by gd_jbrq descending.
            if (((IShowDataItem)DataUtility.GetDataItem(list, "gd_sjzt")).ItemData == "0")
            {
                orderby = " schg_hgsffrq desc ";
            }
            else {
                orderby = " gd_jbrq desc ";
            }
            // Pages the derived table "t" with pageSize and pageIndex and writes the unpaged row
            // count to allRecordCount.
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion
        /// <summary>
        /// 获取单体已归档项目表信息
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <returns>DataTable</returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // Returns every column of the scgl_xmxx row for this xmid. Such a table can be edited
            // and handed back to submitChangeXmxx.
            string sql = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        #region 更新已归档项目信息
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // The condition 1=2 matches no rows, so this select only describes scgl_xmxx's columns
            // for DB.Update, which applies the row changes held in dtXmxx.
            string sql = "select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }
        #endregion
        /// <summary>
        /// 工作人员归档资料预览
        /// </summary>
        /// <param name="list">查询条件集合</param>
        /// <param name="type">已归档、未归档</param>
        /// <returns></returns>
        public int GetStgdCount(List<IDataItem> list, string type,AppUser workUser)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@ccjg", XmCcjg.市级.ToString());
            parameters.Add("@LoginID", workUser.LoginID);

            // This is the same three-branch UNION as RetrieveStgd_List, but it counts rows instead
            // of paging them, and its select lists omit schg_hgsffrq, jsfwsfzz and Isjsfwxm.
            // Because UNION removes duplicate rows, the count is of distinct rows, which can
            // differ from a count over RetrieveStgd_List's wider columns.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr,a.ssds_com,a.ssqx_com,d.sc_bsrq,d.js_jbr,d.csjs_jbr,a.xmssjg
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID  
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND d.sclc=0
    WHERE b.DataState= 100 AND b.sclc=0 AND b.sc_sjzt=100 AND (b.scjl=90 or (b.scjl=80 and a.gclb_com='XFZX')) AND a.state = 0
   
    UNION

    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr,a.ssds_com,a.ssqx_com,d.sc_bsrq,d.js_jbr,d.csjs_jbr,a.xmssjg
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID     
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND d.sclc=0
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl = 70 or b.scjl = 100) 
    AND  
    (
        ((a.gclb_com = 'JC' or a.gclb_com = 'LJ') and a.schg_sjzt=100 )
		or (a.gz_sjzt = 100) 
        or ((Isjsfwxm=1 and ISNULL(a.jsfwsfzz,'0')='0') and schg_sjzt=100)
    )
    AND a.state = 0

    UNION

    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.gd_sjzt,a.gd_jbrq,a.Isexempt,a.yh_jg,a.xz_sjzt,a.searchnum,a.xz_rq,a.xzr,a.ssds_com,a.ssqx_com,d.sc_bsrq,d.js_jbr,d.csjs_jbr,a.xmssjg
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID     
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND d.sclc=0
    WHERE b.DataState= 100 AND a.state = 0 and a.Isexempt = '1' and (yh_jg = @ccjg or (b.sc_sjzt='100' and (b.scjl='70' or b.scjl='100'))) and yh_sjzt='100'
) AS t WHERE 1=1  ";



            // "ygd" keeps rows with gd_sjzt not 0 and "wgd" keeps rows with gd_sjzt 0. Any other
            // value, including null, adds no filter, so all matching rows are counted.
            switch (type)
            {
                case "ygd":
                    sql += " and t.gd_sjzt <> 0 ";
                    break;
                case "wgd":
                    sql += " and t.gd_sjzt = 0";
                    break;
            }
            if ((int)(workUser.jgID) == (int)(Scjg.市审图办))
            {
                sql += " and xmssjg =1 and (js_jbr =@LoginID or csjs_jbr=@LoginID)";
            }
            DataUtility.GetSearchClause(list, parameters, ref sql);
            // The scalar COUNT comes back as text and is parsed to int.
            return int.Parse(DB.ExeSqlForString(sql, parameters));
        }
        /// <summary>
        ///读取需要归档项目的信息
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <returns>DataTable</returns>
        public DataTable ReadStgd(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Returns the project's archive fields plus the user name of the archive handler
            // gd_jbr. Because of the LEFT JOIN, jbr is null when gd_jbr matches no g_User row.
            string sql = @"
SELECT a.xmmc,a.bjbh,a.gd_sjzt,a.gd_jbrq,a.gd_dz,a.gd_jbr,b.UserName AS jbr
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.gd_jbr = b.UserID 
WHERE a.xmid = @xmid ";
            parameters.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        //根据A4系统主键核实是否与注册人信息表关联
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Looks up g_User by the given UserID, so callers can check whether a matching user
            // row exists.
            string sql = @"SELECT * FROM g_User WHERE UserID=@UserID ";
            parameters.Add("@UserID", userid);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        /// <summary>
        /// 读取审查记录表
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <returns>DataTable</returns>
        public DataTable ReadScjlbForList(string xmid, int sclc_com)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // scjl is mapped to text: 80 gives '整改', 90 gives '退审', and both 70 and 100 give '通过'.
            // bjbh_wj uses bjbh_guid for exempt projects (Isexempt '1') and bjbh otherwise. scr
            // joins the names of the role '1' and role '2' reviewers with a comma, using ISNULL so
            // a missing reviewer leaves an empty side, for example "name,". Only records with
            // scr_sf '0' are returned, across all rounds.
            string sql = @" 
SELECT a.*,case a.scjl when 80 then '整改' when 90 then '退审' when 70 then '通过' when 100 then '通过' else '' end as scjg,f.bjbh,CASE WHEN f.Isexempt='1' THEN bjbh_guid ELSE bjbh END AS bjbh_wj, ISNULL(d.xm,'')+','+ISNULL(e.xm,'') as  scr ,
CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS zjsclc,a.sclc as sclc_com
FROM scgl_scjlb as a 
LEFT JOIN scgl_rwfp as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf = '1' 
LEFT JOIN scgl_rwfp as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf = '2' 
LEFT JOIN scgl_rwfp as g on a.xmid = g.xmid and a.xmsczy_com = g.xmsczy_com and g.scr_sf = '3' 
LEFT JOIN jggl_scry  as d ON b.scr_ID = d.scrID
LEFT JOIN jggl_scry  as e ON c.scr_ID = e.scrID
LEFT JOIN scgl_xmxx  as f ON a.xmid = f.xmid 
WHERE a.xmid = @xmid and a.scr_sf = '0'";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        /// <summary>
        /// 获取项目预加审查材料
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadZcxcl(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            string sql = @" 
SELECT a.xmid,a.bscl_com,b.Name,a.filename from scgl_bscl_upload AS a
LEFT JOIN d_scgl_bscl AS b  ON  a.bscl_com=b.No 
WHERE a.xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        /// <summary>
        /// 读取通知信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadTzxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // Lists drawing notices for the project whose njmsczy is null. Filtering on b.xmid
            // drops notices that have no matching scgl_xmdtgc row. File names over 80 characters,
            // and dtgcmc values over 40, are shortened to a leading part, '……' and the last 21
            // characters. For a 100-character name, SUBSTRING(name,80,21) supplies characters 80
            // through 100.
            string sql = @" 
SELECT TzxxID,sclc,a.dtgcID,Sczy_code,Sczy,Tzlb,TzFileName,CASE WHEN LEN(TzNewFileName)>80 THEN SUBSTRING(TzNewFileName,0,30)+'……'+SUBSTRING(TzNewFileName,LEN(TzNewFileName)-20,21) ELSE  TzNewFileName END AS TzName,TzNewFileName,CASE WHEN LEN(b.dtgcmc)>40 THEN SUBSTRING(b.dtgcmc,0,10)+'……'+SUBSTRING(b.dtgcmc,LEN(b.dtgcmc)-20,21) ELSE  b.dtgcmc END as dtgcmc,
CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS tzsclc 
FROM scgl_Tzxx AS a
LEFT JOIN scgl_xmdtgc AS b on a.dtgcID=b.dtgcID
WHERE b.xmid = @xmid and a.njmsczy is null";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");

        }
        public DataTable ReadHgTzxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // The subquery finds the highest sclc for each TzxxID and dtgcmc of the project,
            // leaving out notices whose Tzlb contains '计算书'. The inner join back on TzxxID and
            // sclc then keeps only the row at that round. For example, rows at rounds 0, 1 and 2
            // yield only the round 2 row.
            string sql = @" 
SELECT b.TzxxID,b.sclc_com,CASE b.sclc_com WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS tzsclc,CASE WHEN LEN(b.dtgcmc)>40 THEN SUBSTRING(b.dtgcmc,0,10)+'……'+SUBSTRING(b.dtgcmc,LEN(b.dtgcmc)-20,21) ELSE  b.dtgcmc END as dtgcmc,a.Sczy,a.Sczy_code,TzNewFileName,CASE WHEN LEN(TzNewFileName)>80 THEN SUBSTRING(TzNewFileName,0,30)+'……'+SUBSTRING(TzNewFileName,LEN(TzNewFileName)-20,21) ELSE  TzNewFileName END AS TzName,TzFileName  FROM scgl_Tzxx as a
INNER JOIN  
(
    SELECT MAX(a.sclc) as sclc_com,a.TzxxID,b.dtgcmc from scgl_Tzxx as a
    LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    WHERE b.xmid = @xmid and a.Tzlb not like '%计算书%'and a.njmsczy is null
    GROUP BY a.TzxxID,b.dtgcmc
) as b on a.TzxxID = b.TzxxID and a.sclc = b.sclc_com";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        /// <summary>
        /// 读取审查人信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadScjlxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // Returns role '0' assignments from scgl_rwfp together with the matching round 0
            // review record for the same specialty and role, plus the reviewer's userID. The
            // condition b.sclc=0 drops any assignment that has no round 0 record.
            string sql = @" 
SELECT a.scr_ID,b.xmid,b.Sclx, b.xmsczy_com, b.xmsczy, b.scr_sf,c.userID
FROM scgl_rwfp as a 
LEFT JOIN scgl_scjlb as b on a.xmid=b.xmid and a.xmsczy_com=b.xmsczy_com and a.scr_sf=b.scr_sf
Left join jggl_scry as c on a.scr_ID=c.scrID
WHERE a.xmid = @xmid and a.scr_sf = '0' and b.sclc=0";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        /// <summary>
        /// 读取施工图审查内工程回复记录
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadJsxfhjlb(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            string sql = @" 
SELECT * FROM scgl_jsxfhjlb as a
WHERE a.xmid = @xmid ";
            // Returns every reply record for the project, in no stated order.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        #region 获取结构表
        public DataTable GetSchemaJsxfhjlb()
        {
            // Returns an empty table with scgl_jsxfhjlb's columns. New rows can be added to it and
            // then passed to SubmitJsxfhjlb.
            string sql = "select * from scgl_jsxfhjlb where 1=2";
            return  DB.ExeSqlForDataTable(sql, null, "dt");
        }
        #endregion
        #region 获取ID
        public int GetJsxfhjlbID()
        {
            // ISNULL makes an empty table read as 0, so the first id is 1. If the maximum is 41,
            // the method returns 42.
            string sql = "select isnull(max(jsxfhjlbID),0) from scgl_jsxfhjlb";
            int jsxfhjlbID = Convert.ToInt32(DB.ExeSqlForObject(sql,null)) + 1;
            return jsxfhjlbID;
        }
        #endregion
        #region 更新
        public void SubmitJsxfhjlb(DataTable dt)
        {
            // Same pattern as submitChangeXmxx: the empty select only names scgl_jsxfhjlb's
            // columns for DB.Update, which writes the row changes in dt.
            string sql = "select * from scgl_jsxfhjlb where 1=2";
            DB.Update(sql, null, dt);
        }
        #endregion
        #region 移交归档
        #region 获取工作人员勾稽数据列表
        /// <summary>
        /// 获取工作人员勾稽数据列表
        /// </summary>
        /// <param name="list">查询条件集合</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="allRecordCount">记录总行数</param>
        /// <returns></returns>

        public DataTable RetrieveShare_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string LoginID)
        {
            // userid holds extra SQL text from literal fragments. When it stays empty, only the
            // three district codes in the main query limit the rows.
            string userid = string.Empty;
            // LoginID is compared with the integer values of the listed HMCXLoginID members,
            // written as strings. This group is limited to ssqx_com '320119'. The two inner
            // subgroups also narrow gclb_com, while the 新区建设工程质量监督管理站 member itself and the
            // remaining members keep every listed category.
            if (LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站丹阳勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡宜兴勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡新区勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡惠山勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站江阴勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站).ToString())
            {
                userid = " and a.ssqx_com = '320119'";
                if (LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站丹阳勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡宜兴勘察).ToString())
                {
                    userid += " and a.gclb_com in ('FJ','ZX','FK','LSTZ')";
                }
                else if (LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡新区勘察).ToString() || LoginID == ((int)HMCXLoginID.新区建设工程质量监督管理站站无锡惠山勘察).ToString())
                {
                    userid += " and a.gclb_com in ('SZ','SK')";
                }
            }
            else if (LoginID == ((int)HMCXLoginID.江阴市建设工程质量监督管理站站无锡新区勘察).ToString() || LoginID == ((int)HMCXLoginID.江阴市建设工程质量监督管理站站江阴勘察).ToString() || LoginID == ((int)HMCXLoginID.惠山区建设工程质量监督管理站站武进勘察).ToString() || LoginID == ((int)HMCXLoginID.惠山区建设工程质量监督管理站站锡山勘察).ToString())
            {
                // These four members are limited to ssqx_com '320111' and keep all gclb_com values
                // allowed below.
                userid = " and a.ssqx_com = '320111'";
            }
            else if (LoginID == ((int)HMCXLoginID.锡山区建设工程质量监督管理站站丹阳勘察).ToString() || LoginID == ((int)HMCXLoginID.锡山区建设工程质量监督管理站站丹阳新区勘察).ToString() || LoginID == ((int)HMCXLoginID.锡山区建设工程质量监督管理站站龙潭勘察).ToString())
            {
                // These three members are limited to ssqx_com '320116'.
                userid = " and a.ssqx_com = '320116'";
            }
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;

            // Lists projects that are active, have a current round with DataState 100, and have
            // both gd_sjzt and gz_sjzt at 100, within six categories and three districts. ssdq
            // joins the city, district and street code names with spaces, using ISNULL so a
            // missing name leaves a blank. Sfbgxm comes out as 1 or 0, and sc_jsrq comes from the
            // round 0 row e.
            string sql = @"
SELECT * FROM
(
    SELECT a.xmid,CASE d.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(d.sclc AS varchar)+'轮' END AS sclc,d.sclc AS sclc_com,a.xmmc,a.bjbh,
    a.ssds_com,a.ssqx_com,a.ssjd_com,(isnull(b1.codeinfo,'') + ' ' + isnull(b2.codeinfo,'') + ' ' + isnull(b3.codeinfo,'')) as ssdq,case when ISNULL(a.Sfbgxm,'0')='1' then 1 ELSE 0 End  AS Sfbgxm,
    case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,a.gd_jbrq,e.sc_jsrq 
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN SGTSC_Code  AS b1 on a.ssds_com = b1.Code AND b1.CodeType = '所属地市'
    LEFT JOIN SGTSC_Code  AS b2 on a.ssqx_com = b2.Code AND b2.CodeType = '所属区县'
    LEFT JOIN SGTSC_Code  AS b3 on a.ssjd_com = b3.Code AND b3.CodeType = '所属街道'
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND a.sclc=d.sclc
    LEFT JOIN scgl_sclc AS e on a.xmid=e.xmid AND e.sclc=0
    WHERE a.state = 0 and d.DataState= 100 and a.gd_sjzt=100 and a.gz_sjzt=100 and a.gclb_com in ('FJ','SZ','ZX','FK','SK','LSTZ') and a.ssqx_com in('320119','320111','320116') " + userid + @"
) AS t WHERE 1=1 ";
            DataUtility.GetSearchClause(list, parameters, ref sql);
            // Unlike RetrieveStgd_List, this method passes the caller's orderby through unchanged
            // to the paged query.
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Holds only a DB property; this class defines no queries.
    /// </summary>
    public class Tzfh_DAL
    {
        /// <summary>
        /// Database operator type.
        /// </summary>
        public DBOperator DB { get; set; }
    }
}
