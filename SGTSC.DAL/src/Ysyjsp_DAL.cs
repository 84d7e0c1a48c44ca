/*
 * Builds T-SQL over scgl_xmxx, scgl_sclc, scgl_scjlb and related tables and runs it through the
 * DBOperator in DB, returning DataTables, counts or affected-row numbers. The three paged list
 * methods and the three count methods share one shape. Each wraps a fixed query in a derived table
 * aliased t that ends in WHERE 1=1, so that appended clauses can all start with AND. Most also
 * append status filters in code, and every one adds an xmssjg filter for one Scjg value and lets
 * DataUtility.GetSearchClause turn the caller's IDataItem list into more clauses and parameters.
 * The submitChange methods pass a caller-edited DataTable to DB.Update, and the last three methods
 * reset, clear or delete data tied to one scjlbID.
 */
using System.Collections.Generic;
using Bigdesk8.Data;
using SGTSC.Common;
using System.Data;

namespace SGTSC.DAL
{
	public class Ysyjsp_DAL
	{
		/// <summary>
		/// Every method dereferences DB first to create its parameter collection, so DB must be
		/// assigned before any call or a NullReferenceException follows.
		/// </summary>
		public DBOperator DB{get;set;}
		/// <summary>
		/// Pages through rounds where c.sc_sjzt is 100 and c.yjscssjzt is 100 or 70. Status 50 rows
		/// are split by who holds them, judged against the caller's LoginID. The filters mirror
		/// GetYsyjshCount, so list totals and tab counts agree.
		/// </summary>
		public DataTable RetrieveYsyjsh_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser)
		{
			allRecordCount = 0;
			SqlParameterCollection paras = DB.CreateSqlParameterCollection();
			// @LoginID is read twice: in the select, to choose yjsshrq1 over yjsshrq, and in the
			// status clauses of the switch below.
			paras.Add("@LoginID",workUser.LoginID);
			// The c join has no round filter, so a project yields one row per scgl_sclc round,
			// while e always points at round 0 to supply sc_bsrq. Subquery d counts scgl_xmdtgc
			// rows with dtgc_sfBIM <> 1. For example, 3 such rows give 1, and no rows give NULL,
			// which ISNULL turns into 0. The sclc label for round 2 becomes '复审第2轮'.
			string sqlSelect = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,a.jsfwsfzz,c.blqx,c.yjsxhrq,c.yjsxhsjzt,c.yjscssjzt,c.yjscsrq,c.yjsshsjzt,c.yjsshrid1,c.yjsshrq1,case when c.yjsshrid1=@LoginID then c.yjsshrq1 else c.yjsshrq end as yjsshrq 
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,e.sc_bsrq,a.xmssjg
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,a.sfBIM,ISNULL(d.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx   
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid
    LEFT JOIN scgl_sclc AS e on a.xmid=e.xmid and e.sclc=0
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1
	        Group by xmid
	    ) as tt
    ) as d on d.xmid = a.xmid
    WHERE c.DataState=100  AND c.sc_sjzt=100 AND (c.yjscssjzt=100 or c.yjscssjzt=70) AND a.state = 0
) AS t WHERE  1=1  ";
			// The status value is taken out of the search items so it can be turned into the
			// hand-written clauses below instead of a plain equality.
			IDataItem item = DataUtility.GetDataItem(list, "yjsshsjzt");
			string yjsshsjzt = item.ItemData;
			list.Remove(item);//组织查询语句时，要忽略该数据项
			// GetSearchClause appends to sqlSelect by ref and adds its parameters to paras. The
			// status clauses are appended after it, and since every clause is ANDed the order does
			// not change the result.
			DataUtility.GetSearchClause(list,paras,ref sqlSelect);
            // "0" and "100" both take in yjsshsjzt 50. A status 50 row whose yjsshrid1 equals the
            // caller falls under "100", and any other status 50 row falls under "0". Values other
            // than these three add no status filter.
            switch (yjsshsjzt)
            { 
                case "0":
                    sqlSelect += " and (yjsshsjzt = 0 or (yjsshsjzt=50 and yjsshrid1!=@LoginID))";
                    break;
                case "100":
                    sqlSelect += " and (yjsshsjzt = 100 or (yjsshsjzt=50 and yjsshrid1=@LoginID))";
                    break;
                case "70":
                    sqlSelect += " and yjsshsjzt = 70";
                    break;
            }

            // Users of this Scjg value only see rows with xmssjg = 1. The column is exposed by the
            // derived table so the outer clause can reach it.
            if (workUser.jgID == Scjg.深圳勘察设计协会)
            {
                sqlSelect += " and xmssjg =1 ";
            }

			// The outer query's alias "t", the sort and the page arguments go to
			// ExeSqlForDataTable, which also supplies allRecordCount.
			return DB.ExeSqlForDataTable(sqlSelect,paras,"t",orderby,pageSize,pageIndex,out allRecordCount);
		}

        /*RetrieveYsyjxh_List*/
        public DataTable RetrieveYsyjxh_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser)
        {
            // Lists rounds with c.DataState 100 regardless of yjsxhsjzt, so the caller's search
            // items decide the status shown.
            allRecordCount = 0;
            SqlParameterCollection paras = DB.CreateSqlParameterCollection();
            string sqlSelect = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,a.xmssjg
           ,a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.jsfwsfzz,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb
           ,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsshrq,c.yjsshsjzt,c.yjsxhrq,c.yjsxhsjzt,c.yjscssjzt,c.sc_sjzt,e.sc_bsrq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,a.sfBIM,ISNULL(d.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid 
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1
	        Group by xmid
	    ) as tt
    ) as d on d.xmid = a.xmid
   LEFT JOIN scgl_sclc  AS e on a.xmid = e.xmid  AND e.sclc= 0 
    WHERE c.DataState=100 AND a.state = 0
) AS t WHERE  1=1  ";
            // Unlike RetrieveYsyjsh_List, the yjsxhsjzt item stays in the list and still goes to
            // GetSearchClause. Here it is only read to decide whether sc_sjzt must be 100.
            IDataItem item = DataUtility.GetDataItem(list, "yjsxhsjzt");
            string yjsxhsjzt = item.ItemData;
            // Only the "90" view drops the sc_sjzt = 100 limit, matching the "xhth" case of
            // GetYsyjxhCount.
            if (yjsxhsjzt != "90")
            {
                sqlSelect += "  AND sc_sjzt=100  ";
            }

            if (workUser.jgID == Scjg.深圳勘察设计协会)
            {
                sqlSelect += " and xmssjg =1 ";
            }


            // The fixed clauses were appended above. This call adds the caller's clauses,
            // including yjsxhsjzt, after them.
            DataUtility.GetSearchClause(list, paras, ref sqlSelect);
            return DB.ExeSqlForDataTable(sqlSelect, paras, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /*RetrieveYsyjcs_List*/
        public DataTable RetrieveYsyjcs_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser)
        {
            // Lists rounds with sc_sjzt 100 and any non-zero, non-null yjsxhsjzt. No status is
            // fixed in code, so yjscssjzt filtering comes only from the search items. The query
            // matches the base of GetYsyjcsCount.
            allRecordCount = 0;
            SqlParameterCollection paras = DB.CreateSqlParameterCollection();
            string sqlSelect = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,a.jsfwsfzz,c.blqx,c.yjsshrq,c.yjsshsjzt,c.yjsxhrq,c.yjsxhsjzt,c.yjscssjzt,c.yjscsrq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,e.sc_bsrq,a.xmssjg
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,a.sfBIM,ISNULL(d.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid
    LEFT JOIN scgl_sclc AS e on a.xmid=e.xmid and e.sclc=0
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1
	        Group by xmid
	    ) as tt
    ) as d on d.xmid = a.xmid
    WHERE c.DataState=100  AND c.sc_sjzt=100 AND (c.yjsxhsjzt=100 or c.yjsxhsjzt<>0)  AND a.state = 0
) AS t WHERE  1=1  ";

            if (workUser.jgID == Scjg.深圳勘察设计协会)
            {
                sqlSelect += " and xmssjg =1 ";
            }

            DataUtility.GetSearchClause(list, paras, ref sqlSelect);
            return DB.ExeSqlForDataTable(sqlSelect, paras, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
		
		/// <summary>
		/// Returns the g_User row or rows whose UserID equals userid, bound as a parameter.
		/// </summary>
		public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
			string sqlSelect = "SELECT * FROM g_User WHERE UserID=@UserID ";
			
			pList.Add("@UserID",userid);
            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }

        /// <summary>
        /// Loads one round of one project, with the names of the users held in yjsxhrid, yjscsrid,
        /// yjsshrid, yjsffrid and yjssprid. Each id column is resolved through its own g_User join,
        /// so an unknown id gives a null name, not a missing row.
        /// </summary>
        public DataTable ReadYsyjsp(string xmid,string sclc)
        {
            SqlParameterCollection paras = DB.CreateSqlParameterCollection();
            string sqlSelect = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.jsfwsfzz,c.yjsshrq,c.yjsshsjzt,c.yjsshrid,c.yjsshbz,c.yjsxhbz,c.yjscsbz,d.UserName as xhr,e.UserName as csr,f.UserName as shr,g.UserName as ffr,h.UserName as spr
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid 
    LEFT JOIN g_User as d on c.yjsxhrid=d.UserID
    LEFT JOIN g_User as e on c.yjscsrid=e.UserID
    LEFT JOIN g_User as f on c.yjsshrid=f.UserID
    LEFT JOIN g_User as g on c.yjsffrid=g.UserID
    LEFT JOIN g_User as h on c.yjssprid=h.UserID
    WHERE c.DataState=100 and c.sclc=@sclc and a.xmid=@xmid
) as t WHERE  1=1 
 ";

            paras.Add("@xmid",xmid);
            paras.Add("@sclc", sclc);

            return DB.ExeSqlForDataTable(sqlSelect, paras, "dt");
        }

        /// <summary>
        /// Same query as ReadYsyjsp except that jsfwsfzz is not selected.
        /// </summary>
        public DataTable ReadYsyjspFromSczj(string xmid, string sclc)
        {
            SqlParameterCollection paras = DB.CreateSqlParameterCollection();
            string sqlSelect = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.yjsshrq,c.yjsshsjzt,c.yjsshrid,c.yjsshbz,c.yjsxhbz,c.yjscsbz,d.UserName as xhr,e.UserName as csr,f.UserName as shr,g.UserName as ffr,h.UserName as spr
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid 
    LEFT JOIN g_User as d on c.yjsxhrid=d.UserID
    LEFT JOIN g_User as e on c.yjscsrid=e.UserID
    LEFT JOIN g_User as f on c.yjsshrid=f.UserID
    LEFT JOIN g_User as g on c.yjsffrid=g.UserID
    LEFT JOIN g_User as h on c.yjssprid=h.UserID
    WHERE c.DataState=100 and c.sclc=@sclc and a.xmid=@xmid
) as t WHERE  1=1 
 ";

            paras.Add("@xmid", xmid);
            paras.Add("@sclc", sclc);

            return DB.ExeSqlForDataTable(sqlSelect, paras, "dt");
        }


        /// <summary>
        /// Lists the rounds of a project with sc_sjzt '100', with display labels and the file name
        /// in yjsname. For example, round 0 with Isexempt '0' and bjbh X gives 'Ysyjs[X].pdf'.
        /// Round 2 with Isexempt '1' gives 'Fsyjs[2][' + bjbh_guid + '].pdf'. Round 0 with Isexempt
        /// '1' but yjsffsjzt not '100' falls to ''. scjl codes outside 70, 80, 90 and 100 get an
        /// empty label.
        /// </summary>
        public DataTable ReadSclcForList(string xmid, int sclc_com,string type)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid", xmid);
            pList.Add("@sclc_com", sclc_com);
            string sqlSelect = @" 
SELECT a.xmid,a.sclc,CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS zjsclc,
CASE a.scjl WHEN 80 THEN '整改' WHEN 90 THEN '退审' WHEN 70 THEN '基本通过' WHEN 100 THEN '通过' ELSE '' END AS scjl,
CASE  WHEN a.sclc = 0 and c.Isexempt='1' and a.yjsffsjzt='100' THEN 'Ysyjs['+bjbh_guid+'].pdf' 
WHEN a.sclc = 0 and c.Isexempt='0' THEN 'Ysyjs['+bjbh+'].pdf'
WHEN a.sclc > 0 and c.Isexempt='1' THEN 'Fsyjs['+cast(a.sclc AS varchar)+']['+bjbh_guid+'].pdf' 
WHEN a.sclc > 0 and c.Isexempt='0' THEN 'Fsyjs['+cast(a.sclc AS varchar)+']['+bjbh+'].pdf'  
ELSE '' END as yjsname
FROM  scgl_sclc as a
LEFT JOIN scgl_xmxx as c on a.xmid=c.xmid
WHERE a.xmid = @xmid and a.sc_sjzt='100' ";
            // With type "sh" only round 0 and the round equal to scgl_xmxx.sclc are kept. The base
            // query ends in a space, so the appended text needs none.
            if (type == "sh")
            {
                sqlSelect += "and (a.sclc=0 or a.sclc=c.sclc)";
            }
            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }
        /*ReadOnlyXmxx*/
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid", xmid);

            string sqlSelect = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }

        /*ReadOnlySclc*/
        public DataTable ReadOnlySclc(string xmid,string sclc)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid", xmid);
            pList.Add("@sclc", sclc);

            string sqlSelect = @" select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }

        /// <summary>
        /// Returns all scgl_sclc rounds of a project, in no set order.
        /// </summary>
        public DataTable ReadSclc(string xmid)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid", xmid);

            string sqlSelect = @" select * from scgl_sclc where xmid=@xmid";
            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }

        /*submitChangeSclc*/
        public void submitChangeSclc(DataTable dtSclc)
        {
            string sqlSelect = "select * from scgl_sclc where 1=2 ";

            DB.Update(sqlSelect, null, dtSclc);
        }

        /// <summary>
        /// Counts rows over the same base as RetrieveYsyjxh_List for one tab. Each case except
        /// "xhth" also requires sc_sjzt = 100, and an unknown type counts every row of the base.
        /// </summary>
        public int GetYsyjxhCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            string sqlSelect = @"
select count(*) from 
(
    SELECT a.xmid,b.sclc as sclc_com,a.bjbh,a.xmmc,a.ssds_com,a.ssqx_com,a.ssjd_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,a.gclb_com,b.sc_sjzt,b.sc_jsrq,b.sc_csjsrq,b.yjsxhrq,b.yjsxhsjzt,b.yjscssjzt,c.sc_bsrq 
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,a.xmssjg
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a 
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid  AND c.sclc= 0 
    WHERE b.DataState=100 AND a.state = 0 
) as t where 1=1 ";

            switch (type)
            {
                case "yxh":
                    sqlSelect += " AND sc_sjzt=100 and t.yjsxhsjzt = 100 ";
                    break;
                case "wxh":
                    sqlSelect += " AND sc_sjzt=100 and t.yjsxhsjzt = 0 ";
                    break;
                case "xhth":
                    sqlSelect += " and t.yjsxhsjzt = 90";
                    break;
                case "csth":
                    sqlSelect += " AND sc_sjzt=100 and t.yjsxhsjzt = 80 ";
                    break;
            }

            if (workUser.jgID == Scjg.深圳勘察设计协会)
            {
                sqlSelect += " and xmssjg =1 ";
            }

            DataUtility.GetSearchClause(list, pList, ref sqlSelect);

            // The single count(*) comes back as a string and is parsed. A non-numeric result would
            // throw a FormatException.
            return int.Parse(DB.ExeSqlForString(sqlSelect, pList));
        }

        /// <summary>
        /// Counts over the same base as RetrieveYsyjcs_List and splits by yjscssjzt: "ycs" 100,
        /// "wcs" 0, "csth" 80, "shth" 70. Any other type leaves no status filter.
        /// </summary>
        public int GetYsyjcsCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            string sqlSelect = @"
select count(*) from 
(
    SELECT  a.xmid,b.sclc as sclc_com,a.bjbh,a.xmmc,a.ssds_com,a.ssqx_com,a.ssjd_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,a.gclb_com,b.sc_jsrq,b.sc_csjsrq,b.yjsxhrq,b.yjsxhsjzt,b.yjscssjzt,b.yjscsrq,c.sc_bsrq
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,a.xmssjg
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a 
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid 
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and c.sclc=0
    WHERE  b.DataState=100 AND b.sc_sjzt=100 AND (b.yjsxhsjzt=100 or b.yjsxhsjzt<>0) AND a.state = 0 
) as t where 1=1 
";

            switch (type)
            {
                case "ycs":
                    sqlSelect += " and t.yjscssjzt = 100 ";
                    break;
                case "wcs":
                    sqlSelect += " and t.yjscssjzt = 0";
                    break;
                case "csth":
                    sqlSelect += " and t.yjscssjzt = 80";
                    break;
                case "shth":
                    sqlSelect += " and t.yjscssjzt = 70";
                    break;
            }


            if (workUser.jgID == Scjg.深圳勘察设计协会)
            {
                sqlSelect += " and xmssjg =1 ";
            }

            DataUtility.GetSearchClause(list, pList, ref sqlSelect);

            return int.Parse(DB.ExeSqlForString(sqlSelect, pList));
        }

        public DataTable ReadPostBack(string xmid, string sclc,string czlx)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid",xmid);
            pList.Add("@sclc", sclc);
            pList.Add("@dhlx", czlx);
            string sqlSelect = @"
SELECT xmid,PostBackReason,PostBackDate,jbr,
CASE sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(sclc AS varchar)+'轮' END AS sclc,
CASE dhlx WHEN 'XHTH' THEN '校核退回' when 'CSTH' then '审核退回' when 'SHTH' then '审定退回' 
          WHEN 'HGJBTH' THEN '合格经办退回' when 'HGXHTH' then '合格校核退回' when 'HGSHTH' then '合格审核退回' when 'HGSPTH' then '合格审批退回'
          WHEN 'CLBZTH' THEN '材料补正退回' when 'CLSHTH' then '材料审核退回' ELSE '' END AS dhlx
FROM  scgl_postBack
WHERE xmid = @xmid and  sclc = @sclc and dhlx = @dhlx ";

            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }

        /// <summary>
        /// Counts the tabs of RetrieveYsyjsh_List: "ysh" matches its "100" case, "wsh" its "0" case
        /// and "shth" its "70" case, with the same LoginID split of status 50 rows. yjsshrid1 is
        /// selected in the derived table so the outer clauses can test it.
        /// </summary>
        public int GetYsyjshCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@LoginID", workUser.LoginID);
            string sqlSelect = @"
select count(*) from 
(
    SELECT  a.xmid,b.sclc as sclc_com,a.bjbh,a.xmmc,a.ssds_com,a.ssqx_com,a.ssjd_com,a.jsdw_mc,a.kcdw_mc,a.sjdw_mc,a.gclb_com,b.sc_jsrq,b.sc_csjsrq,b.yjsxhrq,b.yjsxhsjzt,b.yjscssjzt,b.yjscsrq,b.yjsshrq,b.yjsshsjzt,b.yjsshrid1,b.yjsshrq1
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,c.sc_bsrq,a.xmssjg
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID   
    FROM scgl_xmxx AS a 
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and c.sclc=0
    WHERE  b.DataState=100 AND b.sc_sjzt=100 AND (b.yjscssjzt=100 or b.yjscssjzt=70) AND a.state = 0 
) as t where 1=1 
";

 
            switch (type)
            {
                case "ysh":
                    sqlSelect += " and (t.yjsshsjzt = 100 or (t.yjsshsjzt=50 and t.yjsshrid1=@LoginID))";
                    break;
                case "wsh":
                    sqlSelect += " and (t.yjsshsjzt = 0 or (t.yjsshsjzt=50 and t.yjsshrid1!=@LoginID))";
                    break;
                case "shth":
                    sqlSelect += " and t.yjsshsjzt = 70";
                    break;
            }

            if (workUser.jgID == Scjg.深圳勘察设计协会)
            {
                sqlSelect += " and xmssjg =1 ";
            }

            DataUtility.GetSearchClause(list, pList, ref sqlSelect);

            return int.Parse(DB.ExeSqlForString(sqlSelect, pList));
        }

        /// <summary>
        /// Loads the scr_sf '0' records of one round and joins scgl_rwfp roles '1' to '5' per
        /// xmsczy_com to build comma-joined names (scr) and phones (lxdh). For gclb_com JK or LSTZ
        /// all five slots are joined, otherwise only the first two. ISNULL keeps empty slots, so a
        /// JK row with only roles 1 and 2 gives 'A,B,,,'. bjbh_guid holds bjbh_guid when Isexempt
        /// is '1', else bjbh.
        /// </summary>
        public DataTable ReadScjlbForList(string xmid, int sclc_com)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid", xmid);
            pList.Add("@sclc_com", sclc_com);
            string sqlSelect = @" 
SELECT a.*,CASE a.scjl WHEN 80 THEN '整改' WHEN 90 THEN '退审' WHEN 70 THEN '通过' WHEN 100 THEN '通过' ELSE '' END as scjg,f.bjbh,
CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(a.sclc AS varchar)+'轮' END AS sclcZH,
CASE WHEN f.Isexempt='1' THEN f.bjbh_guid ELSE f.bjbh END as bjbh_guid, 
CASE WHEN (gclb_com = 'JK' or gclb_com = 'LSTZ') THEN ISNULL(d.xm,'')+','+ISNULL(e.xm,'')+','+ISNULL(j.xm,'')+','+ISNULL(k.xm,'')+','+ISNULL(l.xm,'')
					ELSE  ISNULL(d.xm,'')+','+ISNULL(e.xm,'') END as scr,
CASE WHEN (gclb_com = 'JK' or gclb_com = 'LSTZ') THEN ISNULL(d.lxdh,'')+','+ISNULL(e.lxdh,'')+','+ISNULL(j.lxdh,'')+','+ISNULL(k.lxdh,'')+','+ISNULL(l.lxdh,'')
					ELSE  ISNULL(d.lxdh,'')+','+ISNULL(e.lxdh,'') END as lxdh 
FROM scgl_scjlb as a 
LEFT JOIN scgl_rwfp as b ON a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf = '1' 
LEFT JOIN scgl_rwfp as c ON a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf = '2' 
LEFT JOIN scgl_rwfp as g ON a.xmid = g.xmid and a.xmsczy_com = g.xmsczy_com and g.scr_sf = '3' 
LEFT JOIN scgl_rwfp as h ON a.xmid = h.xmid and a.xmsczy_com = h.xmsczy_com and h.scr_sf = '4' 
LEFT JOIN scgl_rwfp as i ON a.xmid = i.xmid and a.xmsczy_com = i.xmsczy_com and i.scr_sf = '5' 
LEFT JOIN jggl_scry  as d ON b.scr_ID = d.scrID
LEFT JOIN jggl_scry  as e ON c.scr_ID = e.scrID
LEFT JOIN jggl_scry  as j ON g.scr_ID = j.scrID
LEFT JOIN jggl_scry  as k ON h.scr_ID = k.scrID
LEFT JOIN jggl_scry  as l ON i.scr_ID = l.scrID
LEFT JOIN scgl_xmxx  as f ON a.xmid = f.xmid 
WHERE a.xmid = @xmid and a.sclc =@sclc_com and a.scr_sf = '0'";
            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }

        public DataTable ReadScjlb(string xmid, int sclc_com, Sclx sclx,string xmsczy_com)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid", xmid);
            pList.Add("@sclc_com", sclc_com);
            pList.Add("@xmsczy_com", xmsczy_com);
            pList.Add("@sclx", sclx.ToString());
            string sqlSelect = @" 
SELECT a.*
FROM scgl_scjlb as a 
WHERE a.xmid = @xmid and a.sclc =@sclc_com and a.Sclx =@sclx and xmsczy_com=@xmsczy_com 
";
            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }

        /// <summary>
        /// Same lookup as ReadOnlySclc, but the round is taken as an int.
        /// </summary>
        public DataTable ReadSclcb(string xmid, int sclc_com)
        {
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@xmid", xmid);
            pList.Add("@sclc", sclc_com);

            string sqlSelect = @" select * from scgl_sclc where xmid = @xmid and sclc =@sclc  and 1 = 1";

            return DB.ExeSqlForDataTable(sqlSelect, pList, "dt");
        }


        /*RetrieveZjscxx*/
        public DataTable RetrieveZjscxx(string xmid,string sclc_com)
        {
            SqlParameterCollection paras = DB.CreateSqlParameterCollection();
            paras.Add("@xmid", xmid);
            paras.Add("@sclc_com",sclc_com);
            string sqlSelect = @"
SELECT b.xm,c.bjbh,case when c.Isexempt='1' then c.bjbh_guid ELSE c.bjbh END as bjbh_guid,a.* FROM scgl_scjlb as a
LEFT JOIN 
(
	SELECT  xmsczy_com ,
			xm = (STUFF(( 
				SELECT ',' + xm
				FROM      
				(
					select a.xmsczy_com,b.xm from  scgl_rwfp as a
					left join jggl_scry as b on a.scr_ID = b.scrID
					where xmid = @xmid and a.scr_sf <> 0 
				) as a
				WHERE xmsczy_com = t.xmsczy_com
				FOR XML PATH('')), 1, 1, '') )
	FROM 
	(
		SELECT a.xmsczy_com,b.xm 
		FROM  scgl_rwfp as a
		LEFT JOIN jggl_scry as b on a.scr_ID = b.scrID
		WHERE xmid = @xmid
	)  AS t
	GROUP BY xmsczy_com
) as b on a.xmsczy_com = b.xmsczy_com
LEFT JOIN scgl_xmxx as c on a.xmid = c.xmid
WHERE a.xmid =@xmid and a.sclc = @sclc_com  and  a.scr_sf  = 0  ";

            return DB.ExeSqlForDataTable(sqlSelect, paras, "dt");
        }

        /*submitChangeScjlb*/
        public void submitChangeScjlb(DataTable dtscjlb)
        {
            string sqlSelect = "select * from scgl_scjlb where 1=2 ";

            DB.Update(sqlSelect, null, dtscjlb);
        }

        /// <summary>
        /// Runs the same statement as submitChangeSclc.
        /// </summary>
        public void submitChangeSclcb(DataTable dtsclcb)
        {
            string sqlSelect = "select * from scgl_sclc where 1=2 ";

            DB.Update(sqlSelect, null, dtsclcb);
        }

        /// <summary>
        /// Sets sjzt back to 0 and clears tjsj for one record and returns the rows affected, 0 if
        /// the id is not found.
        /// </summary>
        public int UpdateScjlb(string scjlbID)
        {
            int count = 0;
            string sqlUpdate = "UPDATE scgl_scjlb SET sjzt = 0,tjsj = NULL WHERE scjlbID = @scjlbID ";

            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@scjlbID", scjlbID);

            count = DB.ExecuteNonQuerySql(sqlUpdate, pList);

            return count;
        }
        /// <summary>
        /// Finds the scgl_Tzxx rows through scgl_scyjb, so it has to run before
        /// DeleteScyjByscjlbID. Once those rows are deleted, the subquery matches nothing and the
        /// annotations stay.
        /// </summary>
        public int UpdateTzxxByScjlbID(string scjlbID)
        {
            int count = 0;
            string sqlUpdate = "UPDATE scgl_Tzxx SET AnnotXML_0 = '',Sfzg_0='0',AnnotXML='',Sfzg='0' WHERE TzxxID in (SELECT TzxxID FROM  scgl_scyjb WHERE scjlbID = @scjlbID) ";

            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@scjlbID", scjlbID);

            count = DB.ExecuteNonQuerySql(sqlUpdate, pList);

            return count;
        }

        /// <summary>
        /// Removes every scgl_scyjb row of the record and returns how many were deleted.
        /// </summary>
        public int DeleteScyjByscjlbID(string scjlbID)
        {
            int count = 0;
            string sqlDelete = "DELETE scgl_scyjb WHERE scjlbID=@scjlbID ";
            SqlParameterCollection pList = DB.CreateSqlParameterCollection();
            pList.Add("@scjlbID", scjlbID);

            count = DB.ExecuteNonQuerySql(sqlDelete, pList);

            return count;
        }
	}
}
