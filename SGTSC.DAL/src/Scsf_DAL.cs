/*
 * Serves SQL queries over the scgl_xmxx project table, its first-round scgl_sclc row (sclc=0), and
 * the d_scgl_sfgs table. Paired list and count methods build the same derived table t and add
 * status filters chosen by a type code. When the user's jgID is Scjg.施工图审查机构 they also add xmssjg
 * = 1. DataUtility.GetSearchClause then appends the caller's search items, and DB runs the query
 * paged or as a scalar count. Single-record readers take xmid and return a DataTable named "dt".
 * The submit methods hand a changed DataTable to DB.Update together with a schema-only select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8.Data;
using System.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// Holds no state of its own: every method builds a fresh SqlParameterCollection and SQL
    /// string, so calls do not affect each other except through the IDataItem lists that some
    /// methods change.
    /// </summary>
    public class Scsf_DAL
    {
        /// <summary>
        /// Every method dereferences DB without a check, so it must be assigned before any call or
        /// a NullReferenceException follows.
        /// </summary>
        public DBOperator DB
        {
            get;
            set;
        }

        //收费通知单
        public DataTable RetrieveScsftzd_Sign_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            // The out parameter must be assigned before the method returns; ExeSqlForDataTable
            // overwrites it with the real total.
            allRecordCount = 0;
            // Both sign-status parameters are registered whatever type is, even though at most one
            // of them is referenced by the appended filter.
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@sftzd_Sign_sjzt1", "0");
            parameters.Add("@sftzd_Sign_sjzt2", "100");
            // @ccjg is compared with yh_jg inside the subquery to decide which exempt projects
            // still appear.
            parameters.Add("@ccjg", XmCcjg.省级.ToString());

            // The WHERE on b.DataState drops projects with no matching sclc=0 row, so the LEFT
            // JOIN to b acts as an inner join. Exempt rows (Isexempt='1') pass only when yh_jg
            // differs from @ccjg and scjl is '80'. Wrapping everything as t lets later filters and
            // search items use aliases such as gclb and jbr. WHERE 1=1 lets every added clause
            // start with " and".
            string sql = @"
SELECT * FROM
(
    SELECT b.sc_jsrq,a.xmid,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.sftzd_sjzt,a.gclb_com,a.gczlb_com,a.scsf_ysscfy,d.UserName AS jbr,e.UserName AS kjr,f.UserName AS sfsignJBR,a.sctzd_scshrq,a.sftzd_Sign_sjzt,a.sftzd_Sign_rq,a.sftzd_Sign_jbr,a.xmssjg,a.ssds_com,a.ssqx_com
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN g_User as d ON d.UserID = b.csjs_jbr
    LEFT JOIN g_User as e ON e.UserID = a.sctzd_jbr
    LEFT JOIN g_User as f ON f.UserID = a.sftzd_Sign_jbr
    WHERE b.DataState=100 AND a.state = 0 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX')
    AND ( a.Isexempt='0' or (a.Isexempt='1'  AND ISNULL(yh_jg,'') <> @ccjg and b.scjl='80')) 
    and a.xmid not in('00006447','00006445') and a.sftzd_sjzt = 100
) AS t WHERE 1=1 ";


            // "dqz" keeps sign status 0 and "yqz" keeps 100. Any other value, null included, adds
            // no filter, so both states are returned.
            switch (type)
            {
                case "dqz":
                    sql = sql + " and t.sftzd_Sign_sjzt =@sftzd_Sign_sjzt1 ";
                    break;
                case "yqz":
                    sql = sql + " and t.sftzd_Sign_sjzt =@sftzd_Sign_sjzt2";
                    break;

            }
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql = sql + " and xmssjg = 1";
            }
            // The search builder gets the SQL by reference along with list and parameters, so any
            // condition it makes from the search items lands after the fixed filters.
            DataUtility.GetSearchClause(list, parameters, ref sql);
            // Paging and ordering are delegated to DB using the alias "t". allRecordCount receives
            // the unpaged total.
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Uses the same subquery, type codes and unit filter as RetrieveScsftzd_Sign_List, so for
        /// the same list and type its count matches that method's allRecordCount.
        /// </summary>
        public int GetScsftzdSignCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@sftzd_Sign_sjzt1", "0");
            parameters.Add("@sftzd_Sign_sjzt2", "100");
            parameters.Add("@ccjg", XmCcjg.省级.ToString());
            string sql = @"
SELECT COUNT(*) from
(
    SELECT b.sc_jsrq,a.xmid,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.sftzd_sjzt,a.gclb_com,a.gczlb_com,a.scsf_ysscfy,d.UserName AS jbr,e.UserName AS kjr,f.UserName AS sfsignJBR,a.sctzd_scsprq,a.sftzd_Sign_sjzt,a.sftzd_Sign_rq,a.sftzd_Sign_jbr,a.xmssjg,a.ssds_com,a.ssqx_com
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID   
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN g_User as d ON d.UserID = b.csjs_jbr
    LEFT JOIN g_User as e ON e.UserID = a.sctzd_jbr
    LEFT JOIN g_User as f ON f.UserID = a.sftzd_Sign_jbr
    WHERE b.DataState=100 AND a.state = 0 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX')
    AND ( a.Isexempt='0' or (a.Isexempt='1'  AND ISNULL(yh_jg,'') <> @ccjg and b.scjl='80')) 
    and a.xmid not in('00006447','00006445') and a.sftzd_sjzt = 100
) AS t WHERE 1=1  ";

            switch (type)
            {
                case "dqz":
                    sql = sql + " and t.sftzd_Sign_sjzt =@sftzd_Sign_sjzt1 ";
                    break;
                case "yqz":
                    sql = sql + " and t.sftzd_Sign_sjzt =@sftzd_Sign_sjzt2";
                    break;

            }
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql = sql + " and xmssjg = 1";
            }
            DataUtility.GetSearchClause(list, parameters, ref sql);
            // COUNT(*) comes back as text through ExeSqlForString and is parsed to int.
            return int.Parse(DB.ExeSqlForString(sql, parameters));
        }




        //收费
        public DataTable RetrieveScsftzd_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,string type, AppUser workUser)
        {
            // Unlike the sign list, this subquery does not require sftzd_sjzt = 100, and it drops
            // rows whose sfBIM is non-zero, with null treated as 0.
            allRecordCount = 0;
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Four status values feed the type switch: wsc→0, ysc→10, shdh→-20, ysh→100.
            parameters.Add("@sftzd_sjzt1", "0");
            parameters.Add("@sftzd_sjzt2", "10");
            parameters.Add("@sftzd_sjzt3", "-20");
            parameters.Add("@sftzd_sjzt5", "100");
            parameters.Add("@ccjg", XmCcjg.省级.ToString());

            // sctzd_scsprq falls back to sctzd_scshrq when the former is null, so the column is
            // filled whenever either date exists.
            string sql = @"
SELECT * FROM
(
    SELECT b.sc_jsrq,a.xmid,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.sftzd_sjzt,a.gclb_com,a.gczlb_com,a.scsf_ysscfy,d.UserName AS jbr,e.UserName AS kjr,a.sctzd_scshrq,isnull(a.sctzd_scsprq,a.sctzd_scshrq) as sctzd_scsprq,a.ssds_com,a.ssqx_com,a.xmssjg  
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN g_User as d ON d.UserID = b.csjs_jbr
    LEFT JOIN g_User as e ON e.UserID = a.sctzd_jbr
    WHERE b.DataState=100 AND a.state = 0 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and isnull(sfBIM,0)=0
          AND ( a.Isexempt='0' or (a.Isexempt='1'  AND ISNULL(yh_jg,'') <> @ccjg and b.scjl='80')) 
          and a.xmid not in('00006447','00006445') 
) AS t WHERE 1=1 ";


            // An unknown or null type adds no status filter, so every status is listed.
            switch (type)
            {
                case "wsc":
                    sql = sql + " and t.sftzd_sjzt =@sftzd_sjzt1 ";
                    break;
                case "ysc":
                    sql = sql + " and t.sftzd_sjzt =@sftzd_sjzt2";
                    break;
                case "shdh":
                    sql = sql + " and t.sftzd_sjzt =@sftzd_sjzt3";
                    break;

                case "ysh":
                    sql = sql + " and t.sftzd_sjzt =@sftzd_sjzt5";
                    break;
            }
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql = sql + " and xmssjg = 1";
            }
            DataUtility.GetSearchClause(list, parameters, ref sql);
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public int GetScsftzdCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@ccjg", XmCcjg.省级.ToString());
            string sql = @"
SELECT COUNT(*) from
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.sctzd_sfrq,a.sftzd_sjzt,a.gclb_com,a.ssds_com,a.ssqx_com,a.xmssjg  
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID  
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND b.sclc=0
    WHERE b.DataState=100 AND a.state = 0 and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX') and isnull(sfBIM,0)=0
          AND ( a.Isexempt='0' or (a.Isexempt='1' AND ISNULL(yh_jg,'') <> @ccjg and b.scjl='80'))
          and a.xmid not in('00006447','00006445')
) AS t WHERE 1=1  ";
            // Uses the same code-to-status mapping as RetrieveScsftzd_List (wsc 0, ysc 10, shdh
            // -20, ysh 100), so counts line up with that list.
            switch (type)
            {
                case "wsc":
                    sql = sql + " and t.sftzd_sjzt = 0";
                    break;
                case "ysc":
                    sql = sql + " and t.sftzd_sjzt = 10";
                    break;
                case "shdh":
                    sql = sql + " and t.sftzd_sjzt = -20";
                    break;
                case "ysh":
                    sql = sql + " and t.sftzd_sjzt = 100";
                    break;
            }
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql = sql + " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, parameters, ref sql);
            return int.Parse(DB.ExeSqlForString(sql, parameters));
        }

        //ReadScsftzd
        public DataTable ReadScsftzd(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Reads one project with its handler name, the company name and cz from jsdw_qyjbqkb,
            // the lookup text for sjdj_com, and the dates from the sclc=0 row. The left joins keep
            // the project row even when a lookup is missing.
            string sql = @"
SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.gczlb_com,a.xmdz,a.ssqx_com,a.tze,a.jzmj,a.jzmj_rf,a.Isexempt,a.scsf_ysscfy,a.tssfje,a.jsdw_lxryddh,a.lslx,a.Sfbgxm,jsdw_qyjbqkb.qymc as jsdw_qymc,jsdw_qyjbqkb.cz as jsdw_gscz,b.UserName AS jbr,a.sctzd_jbr,a.sctzd_sfrq,a.sftzd_sjzt,a.sftzd_Sign_sjzt,c.CodeInfo AS sjdj,d.sc_csjsrq,d.sc_bsrq
FROM scgl_xmxx as a
LEFT JOIN g_User as b ON b.UserID = a.sctzd_jbr 
LEFT JOIN jsdw_qyjbqkb ON a.jsdw_ID = jsdw_qyjbqkb.qyId
LEFT JOIN SGTSC_Code as c ON c.Code = a.sjdj_com and CodeType = '设计等级'
LEFT JOIN scgl_sclc as d ON a.xmid=d.xmid and d.sclc=0
WHERE a.xmid = @xmid ";
            parameters.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        public DataTable ReadKcxmx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // The first branch maps SGTSC_SCXM_KCSCXM links to local project ids through
            // SGTSC_DataExRealation. The second follows the project's own KcxmID column. UNION
            // removes duplicate rows, so a project reached both ways is returned once.
            string sql = @"
 SELECT a.xmid AS kcxmid,a.xmmc AS kcxmmc,a.bjbh AS kcbjbh,a.gclb_com AS kcgclb_com,a.jsdw_mc AS kcjsdw_mc FROM  scgl_xmxx as a
 INNER JOIN 
 (
	SELECT b.xmid AS kcxmid FROM SGTSC_SCXM_KCSCXM AS a
	LEFT JOIN SGTSC_DataExRealation AS b on a.KCXMGuid = b.jg_xmid
	WHERE a.XMGuid = @xmid 
 ) AS b  on a.xmid=b.kcxmid
UNION
SELECT b.xmid AS kcxmid,b.xmmc AS kcxmmc,b.bjbh AS kcbjbh,b.gclb_com AS kcgclb_com,b.jsdw_mc AS kcjsdw_mc 
FROM  scgl_xmxx as a
INNER JOIN scgl_xmxx as b on a.KcxmID=b.xmid
WHERE a.xmid = @xmid 
";
            parameters.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        //ReadOnlyXmxx
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            // Returns every column of the project row, unlike the other readers, which pick
            // specific fields.
            string sql = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        //submitChangeXmxx
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // The where 1=2 select returns no rows and only describes scgl_xmxx's columns to
            // DB.Update, which receives the caller's changed rows in dtXmxx.
            string sql = "select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }
        //ReadXmxxList
        public DataTable ReadXmxxList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string Isexempt, string gclb_com)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            allRecordCount = 0;

            // Null, empty or "0" selects non-exempt projects. Any other text, such as "1" or "Y",
            // selects Isexempt = 1.
            if (string.IsNullOrEmpty(Isexempt) || Isexempt == "0")
            {
                parameters.Add("@Isexempt", 0);
            }
            else
            {
                parameters.Add("@Isexempt", 1);
            }

            // The gclb_com argument is reused to hold the SQL fragment: "KC" becomes a filter on
            // FK or SK, and any other value, null included, becomes gclb_com = 'JC'.
            if (gclb_com == "KC")
            {
                gclb_com = " and a.gclb_com in ('FK','SK')";

            }
            else
            {
                gclb_com = " and a.gclb_com = 'JC' ";
            }
            // This list has no state, unit-type or sign-status filter. It requires only a finished
            // sclc=0 row (DataState=100), the chosen exemption flag and the category fragment.
            sql = @"
SELECT * FROM 
(
  SELECT a.xmid,a.xmmc,a.bjbh,a.jsdw_mc,a.sjdw_mc,a.jzmj,c.sc_jsrq,a.gclb_com,d.CodeInfo as gclb
  FROM scgl_xmxx as a
  LEFT JOIN scgl_sclc as c on a.xmid=c.xmid AND c.sclc=0
  LEFT JOIN SGTSC_Code as d on a.gclb_com = d.Code AND d.CodeType = '工程类别'
  WHERE c.DataState=100 and a.Isexempt=@Isexempt " + gclb_com + @"
  )
as t WHERE 1=1
";
            DataUtility.GetSearchClause(list, parameters, ref sql);
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public DataTable RetrieveScsf_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type, AppUser workUser)
        {
            allRecordCount = 0;
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Only projects whose notice status and sign status are both 100 enter this fee list.
            string sql = @"
SELECT * FROM
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.gclb_com,a.scsf_ysscfy,a.bjbh,a.sctzd_scshrq,a.sctzd_scsprq,a.clsc_sjzt,case when a.clsc_sjzt ='100' then  '是' ELSE '否' End  AS clscsfqq,a.clsc_postbackdate,a.sftzd_Sign_rq,a.ssds_com,a.ssqx_com,a.xmssjg  
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND b.sclc=0
    WHERE b.DataState=100 AND  a.state = 0 AND a.sftzd_sjzt=100 and a.sftzd_Sign_sjzt = 100
) AS t WHERE 1=1 ";
            // The result of GetDataItem is dereferenced directly, so the caller's list must carry
            // a clsc_sjzt item here.
            string SearchValueclsc_sjzt = DataUtility.GetDataItem(list, "clsc_sjzt").ItemData.ToString();
            // A search value of "100" keeps clsc_sjzt 100. "0" keeps 0 or -1. Any other value adds
            // nothing at this step.
            if (SearchValueclsc_sjzt == "100")
            {
                sql = sql + " and clsc_sjzt = 100";
            }

            if (SearchValueclsc_sjzt == "0")
            {
                sql = sql + " and clsc_sjzt in(0,-1)";
            }

            // The item is removed so GetSearchClause does not add its own condition for it. This
            // changes the caller's list.
            list.Remove(DataUtility.GetDataItem(list, "clsc_sjzt"));

            // "ydh" also drops any scsf_sjzt search item and keeps clsc_sjzt -1. Every other type
            // keeps 0 or 100. For example, search "0" with type "wsf" gives in(0,-1) and
            // in(0,100), so only clsc_sjzt 0 rows remain.
            if (type == "ydh")
            {
                list.Remove(DataUtility.GetDataItem(list, "scsf_sjzt"));
                sql = sql + " and clsc_sjzt = -1";
            }
            else
            {
                sql = sql + " and clsc_sjzt in(0,100)";
            }
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql = sql + " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, parameters, ref sql);
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Mirrors RetrieveScsf_List but takes the clsc_sjzt value as an argument. Here type also
        /// filters on scsf_sjzt.
        /// </summary>
        public int GetScsfCount(List<IDataItem> list, string type, string clsc_sjzt, AppUser workUser)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            string sql = @"
SELECT COUNT(*) from
(
    SELECT a.xmid,a.xmmc,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.scsf_sfrq,a.scsf_ssscfy,a.scsf_sjzt,a.gclb_com,a.scsf_ysscfy,a.bjbh,a.sctzd_scshrq,a.sctzd_scsprq,a.clsc_sjzt,a.ssds_com,a.ssqx_com,a.xmssjg  
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND b.sclc=0
    WHERE b.DataState=100  AND a.state = 0 AND a.sftzd_sjzt=100 and a.sftzd_Sign_sjzt = 100
) AS t WHERE 1=1 ";
            // Supplies the argument as a clsc_sjzt search item when the list has none, so the read
            // below always finds one.
            if (DataUtility.GetDataItem(list, "clsc_sjzt") == null)
            {
                IDataItem di = new DataItem();
                di.ItemName = "clsc_sjzt";
                di.ItemData = clsc_sjzt;
                list.Add(di);
            }
            string SearchValueclsc_sjzt = DataUtility.GetDataItem(list, "clsc_sjzt").ItemData.ToString();
            if (SearchValueclsc_sjzt == "100")
            {
                sql = sql + " and clsc_sjzt = 100";
            }

            if (SearchValueclsc_sjzt == "0")
            {
                sql = sql + " and clsc_sjzt in(0,-1)";
            }

            list.Remove(DataUtility.GetDataItem(list, "clsc_sjzt"));
            // ysf keeps scsf_sjzt 100 and wsf keeps 0, both limited to clsc_sjzt 0 or 100. ydh
            // removes any scsf_sjzt item and keeps clsc_sjzt -1. Other types keep 0 or 100 only.
            switch (type)
            {
                case "ysf":
                    sql = sql + " and t.scsf_sjzt =100 and clsc_sjzt in(0,100)";
                    break;
                case "wsf":
                    sql = sql + " and t.scsf_sjzt = 0 and clsc_sjzt in(0,100)";
                    break;
                case "ydh":
                    list.Remove(DataUtility.GetDataItem(list, "scsf_sjzt"));
                    sql = sql + " and t.clsc_sjzt = -1 ";
                    break;
                default:
                    sql = sql + " and clsc_sjzt in(0,100)";
                    break;
            }
            if (workUser.jgID == Scjg.施工图审查机构)
            {
                sql = sql + " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, parameters, ref sql);
            return int.Parse(DB.ExeSqlForString(sql, parameters));
        }
        public DataTable ReadScsf(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Returns the fee amounts, fee status, handler name, and the invoice and mailing
            // fields stored on the project row.
            string sql = @"
SELECT a.scsf_ysscfy,a.scsf_ssscfy,a.scsf_sjzt,a.scsf_sfrq,a.scsf_bz,a.scsf_jbr,b.UserName AS jbr,a.fplx,a.nsrsbh,jsdw_khh,a.jsdw_khhzh,a.sfyj,a.sfj_name,a.sjr_dh,a.sjdz,a.mc,a.dz,a.dh,a.kddh,a.sjr_yx,a.fpbz
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.scsf_jbr = b.UserID 
WHERE a.xmid = @xmid ";
            parameters.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        //ReadScsf_JSDW
        public DataTable ReadScsf_JSDW(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Same fields as ReadScsf, but nsrsbh, mc and dz come from the jsdw_qyjbqkb company
            // record (tyshxydm, qymc, qydz) instead of the project row. bjbh and ssqx_com are
            // added.
            string sql = @"
SELECT a.scsf_ysscfy,a.scsf_ssscfy,a.scsf_sjzt,a.scsf_sfrq,a.scsf_bz,a.scsf_jbr,b.UserName AS jbr,a.fplx,c.tyshxydm as nsrsbh,jsdw_khh,a.jsdw_khhzh,a.sfyj,a.sfj_name,a.sjr_dh,a.sjdz, c.qymc as mc,c.qydz as dz,a.dh,a.kddh,a.bjbh,a.sjr_yx,a.fpbz,a.ssqx_com 
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.scsf_jbr = b.UserID 
LEFT JOIN jsdw_qyjbqkb as c ON a.jsdw_ID = c.qyId 
WHERE a.xmid = @xmid ";
            parameters.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }


        //ReadRyxxBykeys
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Returns the g_User row or rows whose UserID equals the argument.
            string sql = "SELECT * FROM g_User WHERE UserID=@UserID ";
            parameters.Add("@UserID", userid);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        //d_scgl_sfgs
        public DataTable RetrieveScsfgs_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Because the xmid test sits in the ON clause, every d_scgl_sfgs row is returned.
            // HaveRelation is 1 only for the row whose scsfgsId equals that project's sftzd_gs.
            // For example, if sftzd_gs is 3, the row with id 3 gets 1 and all others get 0.
            string sql = @" 
SELECT a.*,(case when isnull(b.sftzd_gs,-1)=-1 then cast(0 as bit) else cast(1 as bit) end) as HaveRelation  
FROM d_scgl_sfgs as a 
LEFT JOIN scgl_xmxx as b on a.scsfgsId = b.sftzd_gs and b.xmid = @xmid
WHERE  1=1 ";
            parameters.Add("@xmid", xmid);
            DataUtility.GetSearchClause(list, parameters, ref sql);
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        //ReadScsfgs
        public DataTable ReadScsfgs(string scsfgsId)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Looks up one row by scsfgsId. An unknown id gives an empty table.
            string sql = @"
SELECT *
FROM  d_scgl_sfgs  as a 
WHERE a.scsfgsId = @scsfgsId ";
            parameters.Add("@scsfgsId", scsfgsId);
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        public DataTable GetSchemaScsfgs()
        {
            // Returns an empty table that carries d_scgl_sfgs's columns, so callers can add a new
            // row with the right schema before submitChangeScsfgs.
            string sql = "select * from d_scgl_sfgs where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }
        public int GetScsfgsId()
        {
            // The next id is the current maximum plus one: with a maximum of 41 it returns 42.
            string sql = "select max(scsfgsId) from d_scgl_sfgs";
            int i = System.Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return i;
        }
        public void submitChangeScsfgs(DataTable dtScsfgs)
        {
            // Same schema-only select pattern as submitChangeXmxx, aimed at d_scgl_sfgs.
            string sql = "select * from d_scgl_sfgs where 1=2 ";
            this.DB.Update(sql, null, dtScsfgs);
        }
        public DataTable ReadXmxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // Returns the send-back reasons and dates for the notice review and approval steps and
            // for clsc. Both user joins resolve handler ids to names and leave them null when no
            // user matches.
            string sql = @"
SELECT a.bjbh,a.jsdw_lxryddh,a.SftzdspPostBackReason,a.SftzdspPostBackDate,c.UserName as sftzd_spdhr,a.SftzdshPostBackReason,a.SftzdshPostBackDate,b.UserName as sftzd_shdhr,a.xmmc,a.clsc_postbackReason,a.jsfwsfzz ,a.ssqx_com
FROM scgl_xmxx as a 
LEFT JOIN g_User as b on a.sftzd_shdhr = b.UserID
LEFT JOIN g_User as c on a.sftzd_spdhr = c.UserID
WHERE  a.xmid = @xmid ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

    }
}
