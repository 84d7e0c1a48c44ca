/*
 * Reads and writes project rows in scgl_xmxx through the DB connection. RetrieveXmgq and
 * GetXmgqCount build the same filtered query: a state filter picked by type, a limit to xmssjg = 1
 * for one jgID, and the search conditions from list. One returns a page of rows and the other
 * returns the total. ReadOnlyXmxx and GetXmState load a single project by xmid, and
 * submitChangeXmxx saves an edited DataTable back. DB must be assigned before any method is
 * called.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    using SGTSC.Common;

    /// <summary>
    /// 项目挂起DAL
    /// </summary>
    public class Xmgq_DAL
    {
        /// <summary>
        /// The only connection the methods here use; if unset, every call throws a
        /// NullReferenceException.
        /// </summary>
        public DBOperator DB { get; set; }
        public DBOperator DB_JSST { get; set; }
        public DBOperator DB_DX { get; set; }
        /// <summary>
        /// The inner query joins the code table so the outer filters and orderby can use derived
        /// columns such as gclb and Sfbgxm. allRecordCount is reset to 0, then set to the total by
        /// ExeSqlForDataTable.
        /// </summary>
        public DataTable RetrieveXmgq(AppUser workUser, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {
            // All three state parameters are added whatever type is; only the one named by the
            // appended clause is referenced.
            SqlParameterCollection paraCollect = DB.CreateSqlParameterCollection();
            paraCollect.Add("@Xmstate1", Xmstate.挂起);
            paraCollect.Add("@Xmstate2", Xmstate.恢复挂起);
            paraCollect.Add("@Xmstate3", Xmstate.删除);
            allRecordCount = 0;
            string sql = @"
SELECT * FROM
(
    SELECT a.xmid,a.bjbh,a.xmmc,a.jsdw_mc,a.gclb_com,a.qtkzsnyly,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.rfdj,a.handUpTime,a.ResumeTime,a.DeleteTime,a.czr,a.state,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.sclc,a.xmssjg
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as b  on b.Code = a.gclb_com and b.CodeType='工程类别'
) AS t WHERE 1=1 ";

            // For "wgq", "ygq" and "ysc" the caller's orderby is replaced with xmid desc. Any
            // other type, including null, adds no state filter and keeps the caller's orderby.
            switch (type)
            {
                case "wgq":
                    sql += " and state = @Xmstate1";
                    orderby = " xmid desc ";
                    break;
                case "ygq":
                    sql += " and state = @Xmstate2";
                    orderby = " xmid desc ";
                    break;
                case "ysc":
                    sql += " and state = @Xmstate3";
                    orderby = " xmid desc ";
                    break;
                default:
                    break;
            }
            // Users with this jgID see only rows whose xmssjg is 1.
            if (workUser.jgID == Scjg.杭州市建设工程安全质量监督总站)
            {
                sql += " and xmssjg = 1";
            }
            // Receives sql by ref together with paraCollect, so it can extend both the WHERE 1=1
            // chain and its parameters.
            DataUtility.GetSearchClause(list, paraCollect, ref sql);

            DataTable dt = DB.ExeSqlForDataTable(sql, paraCollect, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// Applies the same filters as RetrieveXmgq, so a paged list and its count only agree while
        /// both methods are edited together.
        /// </summary>
        public int GetXmgqCount(List<IDataItem> list, string type,AppUser workUser)
        {
            SqlParameterCollection paraCollect = DB.CreateSqlParameterCollection();
            paraCollect.Add("@Xmstate1", Xmstate.挂起);
            paraCollect.Add("@Xmstate2", Xmstate.恢复挂起);
            paraCollect.Add("@Xmstate3", Xmstate.删除);
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT a.xmid,a.bjbh,a.xmmc,a.jsdw_mc,a.gclb_com,a.qtkzsnyly,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.rfdj,a.handUpTime,a.ResumeTime,a.DeleteTime,a.czr,a.state,ISNULL(a.Sfbgxm,'0') as Sfbgxm,a.sclc,a.xmssjg
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as b  on b.Code = a.gclb_com and b.CodeType='工程类别'
    WHERE  1=1
) AS t WHERE 1=1 ";

            switch (type)
            {
                case "wgq":
                    sql += " and state = @Xmstate1";
                    break;
                case "ygq":
                    sql += " and state = @Xmstate2";
                    break;
                case "ysc":
                    sql += " and state = @Xmstate3";
                    break;
            }
            if (workUser.jgID == Scjg.杭州市建设工程安全质量监督总站)
            {
                sql += " and xmssjg = 1";
            }
            DataUtility.GetSearchClause(list, paraCollect, ref sql);
            // int.Parse throws if the returned string is null or not a number.
            return int.Parse(DB.ExeSqlForString(sql, paraCollect));
        }

        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection paraCollect = DB.CreateSqlParameterCollection();
            paraCollect.Add("@xmid", xmid);
            string sql = " SELECT a.* FROM scgl_xmxx as a WHERE xmid = @xmid";
            DataTable dt = DB.ExeSqlForDataTable(sql, paraCollect, "dt");
            return dt;
        }

        /// <summary>
        /// The query matches no rows, so it supplies only the scgl_xmxx columns for DB.Update to
        /// apply dtXmxx against.
        /// </summary>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            string sql = @"select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, (SqlParameterCollection)null, dtXmxx);
        }

        /// <summary>
        /// Returns only xmid and state; the table is empty when no row has that xmid.
        /// </summary>
        public DataTable GetXmState(string xmid)
        {
            string sql = "SELECT xmid,state FROM scgl_xmxx WHERE xmid = @xmid";
            SqlParameterCollection paraCollect = DB.CreateSqlParameterCollection();
            paraCollect.Add("@xmid", xmid);
            DataTable dt = DB.ExeSqlForDataTable(sql, paraCollect, "dt");
            return dt;
        }
    }
}
