/*
 * Data access for the scgl_jkxmxx project table through the DB operator. It offers a paged,
 * filtered list and single-row reads that add derived level, percentage and result-label columns,
 * along with reads by status, next-id lookups and delete. The schema read and the update call both
 * rely on a query that returns no rows. Every method uses DB, so it must be set first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class Xmyh_DAL
    {
        public DBOperator DB { get; set; }

        /// <summary>
        /// Returns one page of rows, and allRecordCount receives the total count from
        /// ExeSqlForDataTable.
        /// </summary>
        public DataTable RetrieveXmList(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,string type)
        {
            SqlParameterCollection par = DB.CreateSqlParameterCollection();

            allRecordCount = 0;
            // xh numbers rows by yh_rq, newest first, whatever orderby says. ccfw depends on
            // sjk_aqdj and on whether yh_rq is before or after a fixed cutoff: level 1 is always
            // 100%, and level 3 gives 10% before and 50% after. A level 2 or 3 row stamped exactly
            // at the cutoff matches no branch and gets an empty string. The outer filter keeps
            // only yh_sjzt 100 or -100, so the ELSE label of yhjg never appears in this list.
            string sql = @"   
SELECT * FROM 
(
    SELECT  row_number() OVER(ORDER BY yh_rq DESC) as xh,*,CASE a.sjk_aqdj WHEN 1 THEN '一级' WHEN 2 THEN '二级' WHEN 3 THEN '三级' ELSE '' END AS aqdj,CASE WHEN a.sjk_aqdj= 1 THEN '100%' WHEN a.sjk_aqdj = 2 and yh_rq < '2020-05-08 16:00:00.000' THEN '50%'
 WHEN a.sjk_aqdj = 2 and yh_rq > '2020-05-08 16:00:00.000' THEN '100%'
 WHEN a.sjk_aqdj = 3 and yh_rq < '2020-05-08 16:00:00.000' THEN '10%'
 WHEN a.sjk_aqdj = 3 and yh_rq > '2020-05-08 16:00:00.000' THEN '50%' ELSE '' END AS ccfw,
CASE a.yh_sjzt WHEN 100 THEN '审查' WHEN -100 THEN ccjg+'(未抽中)' ELSE '待抽查' END AS yhjg
    FROM  scgl_jkxmxx as a
) AS t WHERE 1=1 and  t.yh_sjzt in ('100','-100')";

            // The search items in list are merged into sql and par before paging.
            DataUtility.GetSearchClause(list, par, ref sql);

            return DB.ExeSqlForDataTable(sql, par, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public DataTable ReadXmxx(string xmid)
        {
            SqlParameterCollection par = DB.CreateSqlParameterCollection();

            par.Add("@xmid", xmid);
            // Same derived columns as the list query, but for a single xmid and without paging or
            // status filter.
            string sql = @"
SELECT  *,CASE a.sjk_aqdj WHEN 1 THEN '一级' WHEN 2 THEN '二级' WHEN 3 THEN '三级' ELSE '' END AS aqdj,CASE WHEN a.sjk_aqdj= 1 THEN '100%' WHEN a.sjk_aqdj = 2 and yh_rq < '2020-05-08 16:00:00.000' THEN '50%'
 WHEN a.sjk_aqdj = 2 and yh_rq > '2020-05-08 16:00:00.000' THEN '100%'
 WHEN a.sjk_aqdj = 3 and yh_rq < '2020-05-08 16:00:00.000' THEN '10%'
 WHEN a.sjk_aqdj = 3 and yh_rq > '2020-05-08 16:00:00.000' THEN '50%' ELSE '' END AS ccfw,
CASE a.yh_sjzt WHEN 100 THEN '审查' WHEN -100 THEN ccjg+'(未抽中)' ELSE '待抽查' END AS yhjg
FROM  scgl_jkxmxx as a
WHERE a.xmid = @xmid ";
            return DB.ExeSqlForDataTable(sql, par, "dt");
        }
        /// <summary>
        /// Returns the rows whose status differs from the given yh_sjzt.
        /// </summary>
        public DataTable GetXmxx(string yh_sjzt)
        {
            var par = DB.CreateSqlParameterCollection();
            par.Add("@yh_sjzt", yh_sjzt);
            string sql = @"
SELECT  a.xmid,a.xmmc,a.jsdw_mc,a.yh_sjzt 
FROM  scgl_jkxmxx as a
WHERE a.yh_sjzt <> @yh_sjzt ";
            return DB.ExeSqlForDataTable(sql, par, "dt");
        }

        /// <summary>
        /// 只读取项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            var par = DB.CreateSqlParameterCollection();
            par.Add("@xmid", xmid);
            string sql = " SELECT a.* FROM scgl_jkxmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, par, "dt");
        }

        /// <summary>
        /// The next id is the current maximum plus one, padded to eight characters: a maximum of 41
        /// gives "00000042", and an empty table gives "00000001".
        /// </summary>
        public string Getxmid()
        {
            string sql = @" SELECT ISNULL(MAX(xmid), 0) + 1 FROM scgl_jkxmxx ";
            SqlParameterCollection par = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, par).PadLeft(8, '0');
        }

        /// <summary>
        /// Same maximum-plus-one rule as Getxmid, but without padding.
        /// </summary>
        public string GetJsdwId()
        {
            string sql = @" SELECT ISNULL(MAX(jsdw_ID), 0) + 1 FROM scgl_jkxmxx ";
            SqlParameterCollection par = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, par);
        }

        public void submitChangeXmxx(DataTable dt)
        {
            // The 1=2 condition matches no rows, so this query only supplies the table's columns
            // for updating dt.
            string sql = "select * from scgl_jkxmxx where 1=2 ";
            DB.Update(sql, null, dt);
        }


        public void DeleteXmxx(string xmid)
        {
            var par = DB.CreateSqlParameterCollection();
            par.Add("@xmid", xmid);
            string sql = " DELETE FROM scgl_jkxmxx WHERE xmid = @xmid ";
            DB.ExecuteNonQuerySql(sql, par);

        }
        //获取表结构
        public DataTable GetSchemaXmxx()
        {
            // Yields an empty table that carries only the columns of scgl_jkxmxx.
            string sql = @"select * from scgl_jkxmxx where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }
    }
}
