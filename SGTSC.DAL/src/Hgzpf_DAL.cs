/*
 * Backs the certificate approval (合格证批复) screens with queries on scgl_xmxx project rows. The list
 * and count methods build near-identical subqueries named t and append the caller's conditions.
 * Each query admits only projects whose zcxcl_shsjzt is 100 and whose review round has DataState
 * and sc_sjzt 100 and scjl 70 or 100. A page and its total therefore cover the same projects. The
 * remaining methods read a project's approval fields, its row, a user row, or its postback
 * history, and write project changes.
 */
#region using
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
#endregion

namespace SGTSC.DAL
{
    /// <summary>
    /// Hgzpf_DAL 的摘要说明
    /// </summary>
    public class Hgzpf_DAL
    {
        /// <summary>
        /// Must be set before use; each method draws a parameter collection from it and executes
        /// through it.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// 合格证批复列表查询
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="orderby">排序方式</param>
        /// <param name="allRecordCount">返回总记录数</param>
        /// <returns>审核意见列表</returns>
        public DataTable RetrieveHgzpf_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            //审核时间为准，进行排序；审批时间为准进行排序；
            string strSql = @"
SELECT * FROM
(
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,
    a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审核通过' WHEN '80' THEN '审核不通过' ELSE '待审核' END) AS spzt,
    a.schg_hgspfrq,a.schg_spsjzt,b.sc_hzrq
    FROM scgl_xmxx AS a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    WHERE b.DataState= 100 AND b.sc_sjzt = 100 AND (b.scjl = 70 or b.scjl = 100) AND a.gclb_com <> 'LJ' AND ISNULL(Sfbgxm,'0') <> '1' AND a.state = 0 AND a.zcxcl_shsjzt=100 
) AS t WHERE 1=1  " ; 
            // Caller conditions become extra AND clauses on t, with their values added to plist.
            DataUtility.GetSearchClause(list, plist, ref strSql);
            // The passed orderby is discarded: schg_spsjzt "0" (pending) sorts by sc_hzrq, and
            // every other value sorts by approval date schg_hgspfrq, newest first.
            if (DataUtility.GetDataItem(list, "schg_spsjzt").ItemData == "0")//未审批
            {
                orderby = " sc_hzrq desc ";
            }
            else 
            {
                orderby = " schg_hgspfrq desc ";
            }
            // Pages over alias t and sets allRecordCount.
            return DB.ExeSqlForDataTable(strSql, plist, "t", orderby, pageSize, pageIndex, out allRecordCount);
            
        }

        /// <summary>
        ///  获取合格审批总个数
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <param name="type">已审批ypf或待审批wpf或审批不通过wtg</param>
        /// <returns></returns>
        public int GetHgspfCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            // Joins and filters match the list query, so counts agree with list totals under the
            // same conditions.
            string strSql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,b.sclc AS sclc_com,a.xmmc,a.bjbh,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.gclb_com,(CASE schg_spsjzt WHEN 100 THEN '审批通过' WHEN '80' THEN '审批不通过' ELSE '待审批' END) AS spzt,a.schg_hgspfrq,a.schg_spsjzt
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS c on a.gclb_com = c.Code AND c.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid 
    WHERE b.DataState= 100 AND b.sc_sjzt=100 AND (b.scjl = 70 or b.scjl = 100) AND a.gclb_com <> 'LJ' AND ISNULL(Sfbgxm,'0') <> '1' AND a.state = 0 AND  a.zcxcl_shsjzt=100
) AS t WHERE 1=1  " ; 
            // "ypf" counts approved rows (100), "wpf" pending (0) and "wtg" rejected (80); an
            // unknown type counts every row of t.
            switch (type)
            {
                case "ypf"://已批复
                    strSql += " and t.schg_spsjzt=100";
                    break;
                case "wpf"://未批复
                    strSql += " and t.schg_spsjzt = 0"; 
                    break;
                case "wtg"://未通过 80
                    strSql += " and t.schg_spsjzt = 80";
                    break;
            }
            // Appended after the type clause; both depend on WHERE 1=1.
            DataUtility.GetSearchClause(list, plist, ref strSql);            

            // The single COUNT(*) value is parsed to int.
            return int.Parse(DB.ExeSqlForString(strSql, plist));
            
        }

        /// <summary>
        /// 根据XmId查询审批信息s
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public DataTable ReadHgzsp(string xmid)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            // jbr here is the name of the approver in schg_spr; an unmatched user leaves it null.
            string strSql = @"
SELECT a.schg_spsjzt,a.schg_hgspfrq,a.schg_spyj,a.schg_spr,b.UserName AS jbr
FROM  scgl_xmxx  as a 
LEFT JOIN g_User as b ON a.schg_spr = b.UserID 
WHERE a.xmid = @xmid ";
            plist.Add("@xmid", xmid);
            return DB.ExeSqlForDataTable(strSql, plist, "dt");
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
            // Returns every column of the project, or an empty table when xmid matches nothing.
            string strSql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(strSql, plist, "dt");
        }

        /// <summary>
        /// 更改工程信息
        /// </summary>
        /// <param name="dtXmxx">工程信息</param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // Matches no rows; it gives DB.Update the table and columns, while dtXmxx supplies the
            // rows.
            string strSql = @"select * from scgl_xmxx where 1=2 ";
            DB.Update(strSql, null, dtXmxx);
        }

        /// <summary>
        /// 根据Key读取人员信息
        /// </summary>
        /// <param name="userid">用户id</param>
        /// <returns></returns>
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            string strSql = @"SELECT * FROM g_User WHERE UserID=@UserID ";
            // The user id is passed as a parameter.
            plist.Add("@UserID", userid);
            return DB.ExeSqlForDataTable(strSql, plist, "dt");
        }

        /// <summary>
        /// 读取打回记录
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <param name="sclc">送审轮次</param>
        /// <param name="czlx">类型</param>
        /// <returns>打回记录</returns>
        public DataTable ReadPostBack(string xmid,string sclc,string czlx)
        {
            SqlParameterCollection plist = DB.CreateSqlParameterCollection();
            plist.Add("@xmid", xmid);
            plist.Add("@sclc", sclc);
            // czlx is matched against the dhlx column as given.
            plist.Add("@dhlx", czlx);
            // The filter takes exact codes, while the SELECT turns them into labels: 'HGSPTH'
            // shows as '合格审批退回', and an unknown code becomes ''. sclc 0 reads '一审' and 3 reads
            // '复审第3轮'.
            string strSql = @"
SELECT xmid,PostBackReason,PostBackDate,jbr,
CASE sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(sclc AS varchar)+'轮' END AS sclc,
CASE dhlx WHEN 'XHTH' THEN '校核退回' when 'CSTH' then '审核退回' when 'SHTH' then '审定退回' 
          WHEN 'HGJBTH' THEN '合格经办退回' when 'HGXHTH' then '合格校核退回' when 'HGSHTH' then '合格审核退回' when 'HGSPTH' then '合格审批退回'
          WHEN 'CLBZTH' THEN '材料补正退回' when 'CLSHTH' then '材料审核退回' ELSE '' END AS dhlx
FROM  scgl_postBack
WHERE xmid = @xmid and  sclc = @sclc and dhlx = @dhlx ";
            return DB.ExeSqlForDataTable(strSql, plist, "dt");
        }
    }
}
