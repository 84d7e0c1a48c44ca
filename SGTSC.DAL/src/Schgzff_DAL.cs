/*
 * Runs SQL through the DBOperator held in DB. It gives a paged list and a matching count of
 * scgl_xmxx rows whose current scgl_sclc round has passed review, reads single rows by xmid,
 * writes a changed row table back, and lists sign-off opinions, with more stages included as type
 * advances. DB must be set before any method is called. The list and count methods build the same
 * inner filter and the same qs clauses, so a change to one must be copied to the other, or the
 * totals will stop matching the pages. Caller search items are added last by
 * DataUtility.GetSearchClause, which shares each method's parameter collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;


namespace SGTSC.DAL
{
	/// <summary>
	/// Holds no state except DB, and each method makes its own parameter collection, so calls don't
	/// depend on each other's order.
	/// </summary>
	public class Schgzff_DAL
	{
		/// <summary>
		/// Must be assigned before any method runs, because every method calls it directly.
		/// </summary>
		public DBOperator DB
		{
			get;
			set;
		}
		
		/// <summary>
        /// 获取合格证发放工程列表
        /// </summary>
        /// <param name="list">检索条件清单</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="pageIndex">当前页索引</param>
        /// <param name="orderby">排序方式</param>
        /// <param name="allRecordCount">out参数：检索出的总行数</param>
        /// <returns></returns>
        public DataTable RetrieveHgzff_List(List<IDataItem> list, string qs, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            // Satisfies the out parameter up front; the paging call at the end overwrites it with
            // the real total.
            allRecordCount = 0;
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // The inner query keeps a row only if its current round (a.sclc matched to b.sclc) has
            // DataState 100, sc_sjzt 100 and scjl 70 or 100, with schg_spsjzt '100' and state 0.
            // Because the WHERE tests b's columns, rows with no matching round are dropped despite
            // the LEFT JOIN. A second-group category (FJ, SZ and so on) also needs a
            // SGTSC_DataExRealation row, sfBIM 1, or jsfwsfzz '0' with Isjsfwxm 1 or a bjbh
            // starting with (F) in either bracket width. The outer 1=1 lets every later clause
            // start with "and".
            string sql = @"
SELECT * FROM
( 
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.schg_hgsffrq,a.gczlb_com,a.scsf_sjzt,a.Isjsfwxm,a.jsfwsfzz    
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid and a.sclc=b.sclc 
    LEFT JOIN SGTSC_DataExRealation AS d ON a.xmid = d.xmid 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100) AND schg_spsjzt = '100' AND  a.state = 0
    AND (
            (a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1') 
        or (a.gclb_com in ('FJ','SZ','ZX','FK','SK') AND a.sfbgxm='0' and (A.gczlb_com is null or A.gczlb_com!='29') AND ((CASE ISNULL(d.xmid,0) WHEN 0 THEN 0 ELSE 100 END)=100 or isnull(a.sfBIM,0) =1 or (ISNULL(a.jsfwsfzz,'0')='0'  and (Isjsfwxm=1 or  bjbh like '（F）%' or bjbh like '(F)%'))))
        )
) AS t WHERE 1=1 ";

            // The qs "1" clause is the logical negation of the qs "0" clause, so a row falls in at
            // most one of them. Example: gclb_com 'JC' with any other bjbh appears only under "1".
            // A row where a tested column is NULL can fall in neither. Any other qs value adds no
            // filter.
            if (qs == "0")
            {
                sql += " and (gclb_com not in ('LJ','JC') or bjbh='★JC-2022-027') AND (Isjsfwxm=0 or jsfwsfzz=1 ) ";
            }
            else if(qs=="1")
            {
                sql += " and ((gclb_com in ('LJ','JC') and bjbh!='★JC-2022-027') or (Isjsfwxm=1 and jsfwsfzz=0))  ";
            }
            else
            {
                 
            }
                
           
            // 创建检索条件
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            // 创建排列方式
            if(((IShowDataItem)(DataUtility.GetDataItem(list, "schg_sjzt"))).ItemData == "0")
            {
                // The sort is decided here, replacing whatever orderby came in. This relies on
                // list holding a schg_sjzt item that is an IShowDataItem, since the result is cast
                // and read without a check. ItemData "0" sorts by schg_hgspfrq.
                orderby = " schg_hgspfrq desc ";
            }
            else
            {
                // Any schg_sjzt value other than "0" sorts by schg_hgsffrq, newest first.
                orderby = " schg_hgsffrq desc ";
            }
            // Paging and the total row count are handled by DB over the derived table aliased t.
            return DB.ExeSqlForDataTable(sql, paramCollection, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 获取合格证发放工程总数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int GetHgzffCount(List<IDataItem> list, string type,string qs)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Same row filter as RetrieveHgzff_List, but the inner select exposes fewer columns
            // (no gczlb_com or scsf_sjzt). Only search items on columns present here can apply to
            // the count.
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.schg_hgsffrq,a.Isjsfwxm,a.jsfwsfzz  
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc 
    LEFT JOIN SGTSC_DataExRealation AS d ON a.xmid = d.xmid 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100) AND schg_spsjzt = '100' AND  a.state = 0
    AND (
            (a.gclb_com in ('JC','JK','LJ') or a.gczlb_com='29' or a.sfbgxm='1') 
        or (a.gclb_com in ('FJ','SZ','ZX','FK','SK') AND a.sfbgxm='0' and (A.gczlb_com is null or A.gczlb_com!='29') AND ((CASE ISNULL(d.xmid,0) WHEN 0 THEN 0 ELSE 100 END)=100  or isnull(a.sfBIM,0) =1  or (ISNULL(a.jsfwsfzz,'0')='0' and (Isjsfwxm=1 or  bjbh like '（F）%' or bjbh like '(F)%'))))
        )
) AS t WHERE 1=1";

            // "yff" counts rows with schg_sjzt 100 and "wff" counts rows with 0. Any other type
            // adds no clause, so rows in both states are counted.
            switch (type)
            {
                case "yff":
                    //已发放
                    sql += " and t.schg_sjzt=100 ";
                    break;
                case "wff":
                    //未发放
                    sql += " and t.schg_sjzt = 0";
                    break;
            }
            // Must stay identical to the qs clauses in RetrieveHgzff_List so that counts agree
            // with the listed pages.
            if (qs == "0")
            {
                sql += " and (gclb_com not in ('LJ','JC') or bjbh='★JC-2022-027') AND (Isjsfwxm=0 or jsfwsfzz=1 )";
            }
            else if(qs=="1")
            {
                sql += " and ((gclb_com in ('LJ','JC') and bjbh!='★JC-2022-027') or (Isjsfwxm=1 and jsfwsfzz=0)) ";
            }
            else
            {
                 
            }
            DataUtility.GetSearchClause(list, paramCollection, ref sql);

            // COUNT(*) yields a single value, which comes back as text and is parsed here.
            return Int32.Parse(DB.ExeSqlForString(sql, paramCollection));
        }

        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="xmid">项目ID</param>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            paramCollection.Add("@xmid", xmid);
            // Returns every column. The table is empty when no row has this xmid.
            string sql = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }

        /// <summary>
        /// 修改项目信息
        /// </summary>
        /// <param name="dtXmxx">项目数据</param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // Selects no rows, only the scgl_xmxx column layout, which DB.Update pairs with the
            // rows in dtXmxx.
            string sql = "select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }

        /// <summary>
        /// 施工图合格证发放
        /// </summary>
        /// <param name="xmid">项目ID</param>
        public DataTable ReadHgzff(string xmid)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Each g_User join resolves a different user-ID column to a name; the name is NULL
            // when the ID is empty or has no user.
            string sql = @"
SELECT a.sclc,a.schg_sjzt,a.schg_hgsffrq,a.schg_ffbz,a.schg_jbr,b.UserName AS jbr,c.UserName as ffr,a.bjbh,a.gclb_com,a.gczlb_com,a.sfbgxm,d.UserName as schg_jbr_special,e.UserName  as schg_shr_special,schg_jbrq_special,schg_shrq_special,a.jcxmFhyj_sjzt,a.jcxmFhyj,a.jcxmShyj_sjzt,a.jcxmShyj,
a.schg_jbsjzt_special,a.schg_xhsjzt_special,a.schg_shsjzt_special,a.schg_xhr_special,a.schg_xhrq_special,a.schg_jbbz_special,a.schg_xhbz_special,a.schg_shbz_special,a.schg_spyj,f.UserName as xhr,a.schgsbh,a.jsfwsfzz,a.Isjsfwxm,isnull(a.sfBIM,0) as sfBIM,a.BIMRelationProjectID,a.ssqx_com
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.schg_spr = b.UserID 
LEFT JOIN g_User as c ON a.schg_jbr = c.UserID 
LEFT JOIN g_User as d ON a.schg_jbr_special=d.UserID 
LEFT JOIN g_User as e ON a.schg_shr_special=e.UserID 
LEFT JOIN g_User as f ON a.schg_xhr_special=f.UserID 
WHERE a.xmid = @xmid ";
            paramCollection.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }

        /// <summary>
        /// 获取人员信息通过ID
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            string sql = @"SELECT * FROM g_User WHERE UserID=@UserID ";
            paramCollection.Add("@UserID", userid);
            // Returns an empty table when no user has this ID.
            DataTable dt_r = DB.ExeSqlForDataTable(sql, paramCollection, "dt");
            return dt_r;
        }

        /// <summary>
        /// 获取合格证发放的评审信息
        /// </summary>
        /// <param name="xmid">xmid</param>
        /// <param name="sfth">退回后重启</param>
        /// <param name="type">类型</param>
        public DataTable ReadQpxx(string xmid, bool sfth, string type, string pagetype)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            // Each branch yields one opinion row per project, in the shared shape (lc, xmid, yj,
            // qprq, qpr, sclc_com, czlx), and czlx tags the stage. The first two branches read the
            // current round's scgl_sclc row, so only that round's opinions appear.
            string sql = @"select * from 
                          (
                          select '意见审核' as lc,a.xmid,b.yjscsbz as yj,b.yjscsrq as qprq,c.UserName as qpr,a.sclc as sclc_com,'CSDH' as czlx from scgl_xmxx as a
                          left join scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc 
                          left join g_user as c on b.yjscsrid=c.UserID
                          union all
                          select '意见审定' as lc,a.xmid,b.yjsshbz as yj,b.yjsshrq as qprq,c.UserName as qpr,a.sclc as sclc_com,'CSTH' as czlx from scgl_xmxx as a
                          left join scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc 
                          left join g_user as c on b.yjsshrid=c.UserID
                          union all
                          select '政策性材料审核' as lc,a.xmid,a.schg_csbz as yj,a.schg_csrq as qprq,c.UserName as qpr,a.sclc as sclc_com,'CLSHTH' as czlx from scgl_xmxx as a
                          left join g_user as c on a.schg_csr=c.UserID";
            if ((type == "Schgzjb") || type != "Schgzjb")
            {
                sql += @" union all
                          select '审查合格书经办' as lc,a.xmid,a.schg_jbbz_special as yj,a.schg_jbrq_special as qprq,c.UserName as qpr,a.sclc as sclc_com,'HGJBTH' as czlx from scgl_xmxx as a
                          left join g_user as c on a.schg_jbr_special=c.UserID";
            }
            // Stages are added cumulatively by type. Schgzjb adds this review stage only when sfth
            // is set. Example: type "Schgzxh" with sfth false gets this stage but not the next
            // one, and with sfth true it gets both.
            if ((type == "Schgzjb" && sfth) || type == "Schgzxh" || type == "Schgzsh" || type == "Schgzsp")
            {
                sql += @" union all
                          select '审查合格书校核' as lc,a.xmid,a.schg_xhbz_special as yj,a.schg_xhrq_special as qprq,c.UserName as qpr,a.sclc as sclc_com,'HGXHTH' as czlx from scgl_xmxx as a
                          left join g_user as c on a.schg_xhr_special=c.UserID";
            }
            // Included for Schgzsh and Schgzsp, or for Schgzxh when sfth is set.
            if ((type == "Schgzxh" && sfth) || type == "Schgzsh" || type == "Schgzsp")
            {
                sql += @" union all
                          select '审查合格书审核' as lc,a.xmid,a.schg_shbz_special as yj,a.schg_shrq_special as qprq,c.UserName as qpr,a.sclc as sclc_com,'HGSHTH' as czlx from scgl_xmxx as a
                          left join g_user as c on a.schg_shr_special=c.UserID";
            }
            // Schgzsp always includes the final approval stage, so it returns every stage; Schgzsh
            // includes it only when sfth is set.
            if ((type == "Schgzsh" && sfth) || type == "Schgzsp")
            {
                sql += @" union all
                          select '审查合格书审批' as lc,a.xmid,a.schg_spyj as yj,a.schg_hgspfrq as qprq,c.UserName as qpr,a.sclc as sclc_com,'HGSPTH' as czlx from scgl_xmxx as a
                          left join g_user as c on a.schg_spr=c.UserID";
            }
            // The xmid filter is applied once to the whole union, after all branches are joined.
            sql += @"  ) as t where xmid = @xmid
                          ";
            paramCollection.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmxx_XF(string xmid)
        {
            SqlParameterCollection paramCollection = DB.CreateSqlParameterCollection();
            paramCollection.Add("@xmid", xmid);
            // Returns only subappguid, under the name stguid; the table is empty when xmid has no
            // row.
            string sql = @"select 
                    a.subappguid as stguid
                    from scgl_xmxx as a
                    where a.xmid=@xmid ";
            return DB.ExeSqlForDataTable(sql, paramCollection, "dt");
        }
	}
}
