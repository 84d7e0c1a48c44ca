/*
 * Builds and runs SQL Server queries for applications on qualified investment contracts. It serves
 * the applicant-side list, the review-side list, and reads and writes of the application table
 * scgl_hgtsqjlb and its per-investment table scgl_hgttzsqjlb. The list and count queries share one
 * inner query that joins each project to its current review round, its project-type label and any
 * application record. Caller search items become extra conditions on the outer alias t. Writes
 * pass a DataTable to DB.Update together with an empty select of the target table.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using SGTSC.Common;

namespace SGTSC.DAL.ReviewBusiness
{
    /// <summary>
    /// Each list method has a matching count method built on the same inner query, so a filter
    /// change in one has to be copied to its partner to keep tab counts equal to list totals.
    /// </summary>
    public class Hgtzht_DAL
    {
        #region 全局实例
        /// <summary>
        /// Every method goes through this property and none of them sets it, so it must be assigned
        /// before the first call or that call throws on null.
        /// </summary>
        public DBOperator DB { get; set; }
        #endregion

        #region 申报管理/合格投资合同申请
        /// <summary>
        /// Pages the applicant-side list. The sqsjzt search item picks the mode: "0" lists projects
        /// that may still apply, sorted by approval date; any other value sorts by application
        /// time. Both sorts are newest first. The orderby argument is always replaced, so callers
        /// cannot choose the sort.
        /// </summary>
        public DataTable RetrieveHgtzhtSqList(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            string sqlWhere = string.Empty;
            string sql = @"
SELECT * FROM 
(
	SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,
	       b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,
           d.sqjlID,d.sqr,d.sqsj,d.sqyy,isnull(d.sqsjzt,0) as sqsjzt,d.shr,d.shsj,isnull(d.shsjzt,0) as shsjzt,
           case isnull(d.sqsjzt,0) when 0 then '可申请' when 50 then '已申请' else '已提交' end as sqsjztCN,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
           case isnull(d.shsjzt,0) when 0 then '未审核' else '已审核' end as shsjztCN
	FROM scgl_xmxx AS a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
	LEFT JOIN SGTSC_Code  AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_hgtsqjlb AS d on a.xmid = d.xmid
	WHERE a.state = 0 " + sqlWhere + @"
) AS t WHERE 1=1 ";
            allRecordCount = 0;

            // This is an exact string comparison, so an empty or padded value falls into the else
            // branch and keeps the application-time sort.
            if (((IShowDataItem)DataUtility.GetDataItem(list, "sqsjzt")).ItemData == "0")
            {
                // A project qualifies through any one of four routes: schg_sjzt is 100; the three
                // special states are all 100 for types other than FK and SK; an FK or SK project
                // appears in SGTSC_DataExRealation; or an LSTZ project has yjsffsjzt 100. In
                // addition, the round's scjl must be 70 or 100, types JC and JK are excluded, and
                // gz_sjzt must be 0, or 100 with gd_sjzt 0.
                sqlWhere += @" and (a.schg_sjzt = 100 OR (A.schg_jbsjzt_special=100 AND A.schg_shsjzt_special=100 and a.schg_spsjzt=100 AND a.gclb_com NOT in('FK','SK')) OR (a.gclb_com in('FK','SK') AND a.xmid in (select xmid from SGTSC_DataExRealation)) OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100))
    and(b.scjl = 70 or b.scjl = 100) and a.gclb_com <> 'JC' and a.gclb_com <> 'JK'
    and(a.gz_sjzt = 0 or(a.gz_sjzt = 100 and a.gd_sjzt = 0)) ";
                // These conditions refer to aliases a and b, which exist only inside the derived
                // table, so they are spliced in just before ") AS t WHERE 1=1 " instead of being
                // appended to the end. sqlWhere was still empty when sql was built, so this
                // replacement is the only place they enter the query.
                sql = sql.Replace(") AS t WHERE 1=1 ", sqlWhere + ") AS t WHERE 1=1 ");

                // Removing the item means GetSearchClause never sees it, so the eligibility filter
                // alone decides which rows appear in this mode.
                IDataItem _dp = DataUtility.GetDataItem(list, "sqsjzt");
                list.Remove(_dp);
                orderby = " schg_hgspfrq desc ";
            }
            else
            {
                orderby = " sqsj desc ";
            }

            DataUtility.GetSearchClause(list, dbParams, ref sql);

            // The "t" alias, sort and page values go to the paging call, and allRecordCount is
            // overwritten by its result.
            return DB.ExeSqlForDataTable(sql, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Counts one tab of the applicant list. Type "ksq" applies the same eligibility filter as
        /// RetrieveHgtzhtSqList, "ysq" counts sqsjzt 50, and any other value, null included, counts
        /// sqsjzt 100.
        /// </summary>
        public int GetDataHgtzhtSqCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            string sqlWhere = string.Empty;
            string sql = @"
SELECT count(*) FROM 
(
	SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,
	       b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,
           d.sqjlID,d.sqr,d.sqsj,d.sqyy,isnull(d.sqsjzt,0) as sqsjzt,d.shr,d.shsj,isnull(d.shsjzt,0) as shsjzt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
           case isnull(d.sqsjzt,0) when 0 then '可申请' when 50 then '已申请' else '已提交' end as sqsjztCN,
           case isnull(d.shsjzt,0) when 0 then '未审核' else '已审核' end as shsjztCN
	FROM scgl_xmxx AS a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
	LEFT JOIN SGTSC_Code  AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_hgtsqjlb AS d on a.xmid = d.xmid
	WHERE a.state = 0  " + sqlWhere + @"
) AS t WHERE 1=1 ";

            if (type == "ksq")
            {
                sqlWhere += @" and (a.schg_sjzt = 100 OR (A.schg_jbsjzt_special=100 AND A.schg_shsjzt_special=100 and a.schg_spsjzt=100 AND a.gclb_com NOT in('FK','SK')) OR (a.gclb_com in('FK','SK') AND a.xmid in (select xmid from SGTSC_DataExRealation)) OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100))
    and(b.scjl = 70 or b.scjl = 100) and a.gclb_com <> 'JC' and a.gclb_com <> 'JK'
    and(a.gz_sjzt = 0 or(a.gz_sjzt = 100 and a.gd_sjzt = 0)) ";
                // This is the same splice into the derived table as in RetrieveHgtzhtSqList,
                // needed because the conditions use a and b.
                sql = sql.Replace(") AS t WHERE 1=1 ", sqlWhere + ") AS t WHERE 1=1 ");

                IDataItem _dp = DataUtility.GetDataItem(list, "sqsjzt");
                // Dropping the sqsjzt item matches the list method, so for the same other items
                // the "ksq" count equals the total of the "0" list.
                list.Remove(_dp);
            }
            else if (type == "ysq")
            {
                // In t, sqsjzt is ISNULL(d.sqsjzt,0), so a project with no application reads as 0
                // and is left out here.
                sql += " and sqsjzt=50 ";
            }
            else
            {
                sql += " and sqsjzt=100 ";
            }

            DataUtility.GetSearchClause(list, dbParams, ref sql);

            // count(*) always returns one numeric row, so int.Parse receives a number string.
            return int.Parse(DB.ExeSqlForString(sql, dbParams));
        }
        #endregion

        #region 申报管理/合格投资合同审核
        /// <summary>
        /// Pages the review-side list. The inner query keeps only projects that have an application
        /// record and applies no eligibility filter. The shsjzt item sets the sort: "0" sorts by
        /// application time and anything else by review time, both newest first. The item stays in
        /// the list, so GetSearchClause still gets it.
        /// </summary>
        public DataTable RetrieveHgtzhtShList(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            string sql = @"
SELECT * FROM 
(
	SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,
	       b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,
           d.sqjlID,d.sqr,d.sqsj,d.sqyy,isnull(d.sqsjzt,0) as sqsjzt,d.shr,d.shsj,isnull(d.shsjzt,0) as shsjzt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
           case isnull(d.sqsjzt,0) when 0 then '可申请' when 50 then '已申请' else '已提交' end as sqsjztCN,
           case isnull(d.shsjzt,0) when 0 then '未审核' else '已审核' end as shsjztCN
	FROM scgl_xmxx AS a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
	LEFT JOIN SGTSC_Code  AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_hgtsqjlb AS d on a.xmid = d.xmid
	WHERE a.state = 0 and d.sqjlID is not null
) AS t WHERE 1=1 ";
            allRecordCount = 0;

            if (((IShowDataItem)DataUtility.GetDataItem(list, "shsjzt")).ItemData == "0")
            {
                orderby = " sqsj desc ";
            }
            else
            {
                orderby = " shsj desc ";
            }

            DataUtility.GetSearchClause(list, dbParams, ref sql);

            return DB.ExeSqlForDataTable(sql, dbParams, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public int GetDataHgtzhtShCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            string sql = @"
SELECT count(*) FROM 
(
	SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,
	       b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,
           d.sqjlID,d.sqr,d.sqsj,d.sqyy,isnull(d.sqsjzt,0) as sqsjzt,d.shr,d.shsj,isnull(d.shsjzt,0) as shsjzt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
           case isnull(d.sqsjzt,0) when 0 then '可申请' when 50 then '已申请' else '已提交' end as sqsjztCN,
           case isnull(d.shsjzt,0) when 0 then '未审核' else '已审核' end as shsjztCN
	FROM scgl_xmxx AS a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
	LEFT JOIN SGTSC_Code  AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
    LEFT JOIN scgl_hgtsqjlb AS d on a.xmid = d.xmid
	WHERE a.state = 0 and d.sqjlID is not null
) AS t WHERE 1=1 ";

            // "wsh" counts shsjzt 0 and "ysh" counts exactly 100. Any other type adds no state
            // condition and counts every project with an application, although shsjztCN labels any
            // nonzero value as reviewed.
            if (type == "wsh")
            {
                sql += " and shsjzt=0 ";
            }
            else if (type == "ysh")
            {
                sql += " and shsjzt=100 ";
            }

            DataUtility.GetSearchClause(list, dbParams, ref sql);

            return int.Parse(DB.ExeSqlForString(sql, dbParams));
        }
        #endregion

        #region 合格投资合同申请
        /// <summary> 获取申请记录ID </summary>
        public string GetSqjlbId()
        {
            // The next ID is the current maximum plus one. For example, a maximum of 41 gives
            // "42", and an empty table gives "1". The value comes back as a string. The table stays
            // locked until the caller's transaction ends, so two applications never get the same ID.
            string cmdText = @" SELECT ISNULL(MAX(sqjlID), 0) + 1 FROM scgl_hgtsqjlb WITH (TABLOCKX, HOLDLOCK) ";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(cmdText, dbParams);
        }

        /// <summary> 获取DataTable </summary>
        public DataTable GetSqjlb()
        {
            // The 1=2 condition returns no rows, giving an empty DataTable with the columns of
            // scgl_hgtsqjlb for the caller to fill before SubmitSqjlb.
            string cmdText = "select * from scgl_hgtsqjlb where 1=2";
            return DB.ExeSqlForDataTable(cmdText, null, "dt");
        }

        /// <summary> 删除不满足申请添加记录 </summary>
        public void DeleteSqjlbBysqjlID(string sqjlID)
        {
            // Removes only the application row; its per-investment rows in scgl_hgttzsqjlb are
            // removed through DeleteTZSqjlbBysqjlID.
            string cmdText = @"delete from scgl_hgtsqjlb where sqjlID=@sqjlID ";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@sqjlID", sqjlID);
            DB.ExecuteNonQuerySql(cmdText, dbParams);
        }

        /// <summary> 提交申请记录 </summary>
        public void SubmitSqjlb(DataTable dt)
        {
            string cmdText = "select * from scgl_hgtsqjlb where 1=2 ";
            // The empty select gives DB.Update the target table and its columns, while the rows to
            // write come from dt, which has the shape returned by GetSqjlb.
            DB.Update(cmdText, null, dt);
        }
        #endregion

        #region 合格投资合同申请

        /// <summary> 读取合格投资合同申请记录  </summary>
        public DataTable ReadSqjlb(string sqjlID)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@sqjlID", sqjlID);

            // An unknown sqjlID gives an empty table rather than an error.
            string cmdText = @" SELECT * FROM scgl_hgtsqjlb as a WHERE a.sqjlID=@sqjlID ";
            return DB.ExeSqlForDataTable(cmdText, dbParams, "dt");
        }

        /// <summary> 读取合格投资合同申请投资信息记录  </summary>
        public DataTable ReadHttzjlb(string sqjlID, string tzID, string sclc)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@sqjlID", sqjlID);
            dbParams.Add("@tzID", tzID);
            dbParams.Add("@sclc", sclc);

            // All three keys must match, so the same investment in another review round (sclc) is
            // a separate record.
            string cmdText = @" SELECT * FROM scgl_hgttzsqjlb as a WHERE a.sqjlID=@sqjlID and a.tzID=@tzID and a.sclc=@sclc";
            return DB.ExeSqlForDataTable(cmdText, dbParams, "dt");
        }

        /// <summary> 获取DataTable </summary>
        public DataTable GetSqtzjl()
        {
            // Returns an empty table with the columns of scgl_hgttzsqjlb, for the same
            // fill-then-submit pattern as GetSqjlb and SubmitSqjlb.
            string cmdText = "select * from scgl_hgttzsqjlb where 1=2";
            return DB.ExeSqlForDataTable(cmdText, null, "dt");
        }

        /// <summary> 读取投资信息 </summary>
        public DataTable ReadTzxx(string sqjlID, string TzxxId, string sclc)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@sqjlID", sqjlID);
            dbParams.Add("@TzxxId", TzxxId);
            dbParams.Add("@sclc", sclc);

            // Shapes scgl_Tzxx rows as new scgl_hgttzsqjlb rows. sqjltzID is the current maximum
            // plus one, sqjlID is echoed from the parameter, TzxxID becomes TzID, and htsjzt
            // starts at 0. For example, with a maximum sqjltzID of 7 each returned row carries 8,
            // and an empty table gives 1.
            string cmdText = @"
SELECT (select ISNULL(MAX(sqjltzID), 0) + 1 FROM scgl_hgttzsqjlb) as sqjltzID, @sqjlID as sqjlID,TzxxID as TzID,sclc,0 as htsjzt
FROM  scgl_Tzxx WHERE TzxxID = @TzxxId and sclc = @sclc
";
            return DB.ExeSqlForDataTable(cmdText, dbParams, "dt");
        }

        /// <summary> 提交合格投资合同申请投资信息记录 </summary>
        public void Submitscgl_hgttzsqjlb(DataTable dtsqjltzb)
        {
            string cmdText = "select * from scgl_hgttzsqjlb where 1=2 ";
            // Writes rows built from ReadTzxx or GetSqtzjl through the same empty-select pattern
            // as SubmitSqjlb.
            DB.Update(cmdText, null, dtsqjltzb);
        }
        #endregion

        #region 合格投资合同申请
        /// <summary> 获取合格投资合同申请投资信息记录 </summary>
        public DataTable GetHgttzsqjlbBysqjlID(string sqjlID)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@sqjlID", sqjlID);

            // Returns every per-investment row of one application, across all review rounds and
            // investments.
            string cmdText = @"
SELECT * FROM  scgl_hgttzsqjlb 
WHERE sqjlID = @sqjlID
 ";
            return DB.ExeSqlForDataTable(cmdText, dbParams, "dt");
        }
        #endregion

        #region 合格投资合同审核
        public DataTable ReadXmxxAndhgtsqjlb(string xmid, string sqjlID)
        {
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@xmid", xmid);
            dbParams.Add("@sqjlID", sqjlID);

            // Because d.sqjlID is filtered in the WHERE clause, the LEFT JOIN to scgl_hgtsqjlb
            // acts as an inner match. Nothing comes back unless the application belongs to that
            // project and the project has state 0.
            string cmdText = @"
SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,
	    b.sclc AS sclc_com,CASE b.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(b.sclc AS varchar)+'轮' END AS sclc,a.schg_hgspfrq,
        d.sqjlID,d.sqr,d.sqsj,d.sqyy,isnull(d.sqsjzt,0) as sqsjzt,d.shr,d.shsj,isnull(d.shsjzt,0) as shsjzt,
        case isnull(d.sqsjzt,0) when 0 then '可申请' when 50 then '已申请' else '已提交' end as sqsjztCN,
        case isnull(d.shsjzt,0) when 0 then '未审核' else '已审核' end as shsjztCN
FROM scgl_xmxx AS a
LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
LEFT JOIN SGTSC_Code  AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
LEFT JOIN scgl_hgtsqjlb AS d on a.xmid = d.xmid
WHERE a.state = 0 and a.xmid = @xmid and d.sqjlID = @sqjlID
 ";
            return DB.ExeSqlForDataTable(cmdText, dbParams, "dt");
        }
        #endregion

        #region 合格投资合同申请取消
        /// <summary> 删除合格投资合同申请记录 </summary>
        public void DeleteTZSqjlbBysqjlID(string sqjlID)
        {
            // Removes all per-investment rows of the application in one statement; the application
            // row stays until DeleteSqjlbBysqjlID is called.
            string cmdText = @"delete from scgl_hgttzsqjlb where sqjlID=@sqjlID ";
            SqlParameterCollection dbParams = DB.CreateSqlParameterCollection();
            dbParams.Add("@sqjlID", sqjlID);
            DB.ExecuteNonQuerySql(cmdText, dbParams);
        }
        #endregion
    }


}
