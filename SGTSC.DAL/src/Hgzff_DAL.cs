/*
 * Reads and updates the certificate-reissue (合格证复发) data held on scgl_xmxx project rows. The list
 * and count methods share one filtered subquery t, so a page and its total cover the same
 * projects. Each method takes a fresh parameter collection from DB. The caller's condition list is
 * appended to t's outer WHERE. The other methods read or write single project and user rows by
 * key.
 */
#region using在此引用命名空间

using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

#endregion

namespace SGTSC.DAL
{
	/// <summary>
	/// Hgzff_DAL 的摘要说明
	/// </summary>
	public class Hgzff_DAL
	{
        /// <summary>
        /// Must be set before any method is called, since every method builds its parameters and
        /// runs its SQL through it.
        /// </summary>
        public DBOperator DB { get; set; }

		/// <summary>
        /// 合格证复发列表查询
		/// </summary>
        /// <param name="list">查询条件</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="orderby">排序方式</param>
        /// <param name="allRecordCount">返回总记录数</param>
        /// <returns>审核意见列表</returns>
        public DataTable RetrieveHgzff_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Projects qualify only with a matching SGTSC_DataExRealation row (the CASE gives 100
            // only when d.xmid is non-null) and a scgl_sclc row with DataState, sc_sjzt and
            // approval state schg_spsjzt all 100; the WHERE tests on b drop unmatched left joins.
            // sclc 0 shows as '一审' and sclc 2 as '复审第2轮'. The trailing WHERE 1=1 lets later text
            // start with AND.
            string strSql = @"
SELECT * FROM
( 
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.schg_hgsffrq
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN SGTSC_DataExRealation AS d ON a.xmid = d.xmid 
    WHERE b.DataState= 100 AND (CASE ISNULL(d.xmid,0) WHEN 0 THEN 0 ELSE 100 END)=100  AND b.sc_sjzt=100 AND (b.scjl=70 or b.scjl=100) AND a.gclb_com <> 'LJ' AND a.gclb_com <> 'JC' AND ISNULL(a.gczlb_com,'') <> '29' AND ISNULL(Sfbgxm,'0') <> '1' AND a.schg_spsjzt = 100 AND a.state = 0
) AS t WHERE 1=1 " ; 
            // Conditions from list are added to the outer query against t's column names, with
            // their values in plist.
            DataUtility.GetSearchClause(list, plist, ref strSql);
            // The caller's orderby is always replaced: schg_sjzt "0" (not yet reissued) sorts by
            // approval date schg_hgspfrq, and any other value sorts by reissue date schg_hgsffrq,
            // newest first.
            if (DataUtility.GetDataItem(list, "schg_sjzt").ItemData == "0")//未复发
            {
                orderby = " schg_hgspfrq desc ";
            }
            else 
            {
                orderby = " schg_hgsffrq desc ";
            }
            // Pages over alias t; allRecordCount is filled by this call.
            return DB.ExeSqlForDataTable(strSql, plist, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        ///  合格证复发的总个数
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <param name="type">已复发yff或未复发wff</param>
        /// <returns></returns>
        public int GetHgzffCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            string strSql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.sclc as sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt,a.schg_sjzt,a.schg_hgsffrq
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as b on a.xmid = b.xmid 
    LEFT JOIN SGTSC_DataExRealation AS d ON a.xmid = d.xmid 
    WHERE b.DataState= 100 AND (CASE ISNULL(d.xmid,0) WHEN 0 THEN 0 ELSE 100 END)=100  AND b.sc_sjzt=100 AND (b.scjl=70 OR b.scjl=100) AND a.gclb_com <> 'LJ' AND a.gclb_com <> 'JC' AND ISNULL(a.gczlb_com,'') <> '29' AND ISNULL(Sfbgxm,'0') <> '1' AND a.schg_spsjzt=100  AND a.state = 0
) AS t WHERE 1=1 " ;
            // "yff" keeps reissued rows (schg_sjzt 100) and "wff" keeps pending ones (0); any
            // other type adds no state filter.
            switch(type)
            {
                case "yff":
                    strSql += " and t.schg_sjzt=100 ";
                    break;
                case "wff":
                    strSql += " and t.schg_sjzt = 0";
                    break;
            }
            // Caller conditions follow the type filter; both rely on WHERE 1=1.
            DataUtility.GetSearchClause(list, plist, ref strSql);            

            // COUNT(*) returns one value, which is parsed into the result.
            return int.Parse(DB.ExeSqlForString(strSql, plist));
            
        }

        /// <summary>
        /// 查询工程信息
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            plist.Add("@xmid", xmid);
            string strSql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(strSql, plist, "dt");
        }

        /// <summary>
        /// 更改工程信息
        /// </summary>
        /// <param name="dtXmxx">工程信息</param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // The query matches no rows and only names scgl_xmxx and its columns for DB.Update;
            // the data written comes from dtXmxx.
            string strSql = @"select * from scgl_xmxx where 1=2 ";
            DB.Update(strSql, null, dtXmxx);
        }

        /// <summary>
        /// 根据XmId查询复发信息
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public DataTable ReadHgzff(string xmid)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            // g_User is joined twice: jbr holds the name of the schg_spr user, and ffr the name of
            // the schg_jbr user.
            string strSql = @"
SELECT a.schg_sjzt,a.schg_hgsffrq,a.schg_ffbz,a.schg_jbr,b.UserName AS jbr,c.UserName as ffr,a.bjbh
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.schg_spr = b.UserID 
LEFT JOIN g_User as c ON a.schg_jbr = c.UserID 
WHERE a.xmid = @xmid ";
            plist.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(strSql, plist, "dt");
        }

        /// <summary>
        ///  读取人员信息Bykeys
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <returns></returns>
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            string strSql = @"SELECT * FROM g_User WHERE UserID=@UserID ";
            // userid is bound as a parameter, not spliced into the SQL.
            plist.Add("@UserID", userid);
            return DB.ExeSqlForDataTable(strSql, plist, "dt");
        }
	
	}
}
