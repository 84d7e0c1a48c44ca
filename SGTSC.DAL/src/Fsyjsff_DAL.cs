/*
 * Pages, counts, reads and saves project and review-round data for the review-opinion issuing
 * lists. Each query reads scgl_xmxx, joined to the scgl_sclc round rows and to SGTSC_Code for the
 * project-category text, and keeps only rounds whose state columns hold the values in its WHERE
 * clause. The list and count methods pass their SQL and parameter collection to
 * DataUtility.GetSearchClause before running it through the shared DB property. The writers take a
 * DataTable that a caller has edited, usually one got from the ReadOnly or GetSchema methods, and
 * hand it to DB.Update.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
  /// <summary>
  /// 分审意见书发放DAL
  /// </summary>
    public class Fsyjsff_DAL
    {
        /// <summary>
        /// Every method uses DB, so a caller must set it before the first call; nothing in this
        /// class assigns it.
        /// </summary>
        public DBOperator DB { get; set; }

        public DataTable RetrieveFsyjsff_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            var sqlpc = DB.CreateSqlParameterCollection();

            // An out parameter must be assigned before use; the paging call below replaces this
            // zero with the real total.
            allRecordCount = 0;
            // The round join also matches a.sclc = c.sclc, so each project shows only its current
            // round. The sclc text is '一审' for round 0 and, for example, '复审第2轮' for round 2. A
            // project whose Sfbgxm is '1' gets '(变更)' appended to its category, and a NULL Sfbgxm
            // counts as '0'. The WHERE tests on c columns drop projects that have no matching
            // round row. The outer 'WHERE 1=1' lets appended filters start with 'and'.
            var strSql = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
    a.gclb_com,a.xmdz,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    left join scgl_sclc as c on a.xmid=c.xmid and a.sclc=c.sclc
    WHERE a.state=0 and c.DataState=100 AND (c.scjl=100 or c.scjl=70)  and c.yjsspsjzt = 100  and c.sc_sjzt=100 and (a.gclb_com = 'LJ' or a.gclb_com = 'LSTZ')
) as t WHERE  1=1  ";

            // The search filters built from list are added to strSql, which is passed by ref, and
            // their values go into sqlpc.
            DataUtility.GetSearchClause(list, sqlpc, ref strSql);
            // The wrapped query is paged under the alias "t", using orderby and the page size and
            // index, and the matching total comes back through allRecordCount.
            return DB.ExeSqlForDataTable(strSql.ToString(), sqlpc, "t", orderby, pageSize, pageIndex,out allRecordCount);
        }

        /// <summary>
        /// 查询已分施工意见书发放列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveFsyjsffYff_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            var sqlpc = DB.CreateSqlParameterCollection();

            allRecordCount = 0;
            // Unlike RetrieveFsyjsff_List, the round join here matches on xmid alone, so a project
            // can yield one row for each of its rounds that pass the filters, not just its current
            // round.
            var strSql = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
    a.gclb_com,a.xmdz,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    left join scgl_sclc as c on a.xmid=c.xmid 
    WHERE a.state=0 and  c.DataState=100 AND (c.scjl=100 or c.scjl=70)and c.yjsspsjzt = 100  and c.sc_sjzt=100 and (a.gclb_com = 'LJ' or a.gclb_com = 'LSTZ')
) as t WHERE  1=1  ";

            DataUtility.GetSearchClause(list, sqlpc, ref strSql);
            return DB.ExeSqlForDataTable(strSql.ToString(), sqlpc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Returns the g_User rows whose UserID equals userid; the table is empty when there is no
        /// such user.
        /// </summary>
        public DataTable ReadRyxxBykeys(string userid)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            var strSql = @"SELECT * FROM g_User WHERE UserID=@UserID ";

            sqlpc.Add("@UserID", userid);
            return DB.ExeSqlForDataTable(strSql, sqlpc, "dt");
        }

        /// <summary>
        /// 读取分施意见
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadFsyjsff(string xmid, string sclc)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            // Picks one round by both xmid and the sclc argument, and the join also requires it to
            // be the project's current round. The issuer name comes from g_User through yjsffrid
            // as bfr. There is no a.state or scjl filter here, unlike the list queries.
            var strSql = @"
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.yjsffrq,c.yjsffsjzt,c.yjsffrid,c.yjsffbz,c.scjl,d.UserName as bfr
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid  and a.sclc=c.sclc  
    LEFT JOIN g_User as d on c.yjsffrid=d.UserID
    WHERE c.DataState=100  and c.sc_sjzt=100  and c.yjsspsjzt = 100  and a.xmid = @xmid and c.sclc=@sclc and (a.gclb_com = 'LJ' or a.gclb_com = 'LSTZ')
) as t WHERE  1=1";

            sqlpc.Add("@xmid", xmid);
            sqlpc.Add("@sclc", sclc);
            return DB.ExeSqlForDataTable(strSql, sqlpc, "dt");
        }



        /// <summary>
        /// 项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            sqlpc.Add("@xmid", xmid);
            var strSql = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(strSql, sqlpc, "dt");
        }

        /// <summary>
        /// 项目上传次数信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlySclc(string xmid, string sclc)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            sqlpc.Add("@xmid", xmid);
            sqlpc.Add("@sclc", sclc);
            var strSql = " select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            return DB.ExeSqlForDataTable(strSql, sqlpc, "dt");
        }

        public DataTable GetSchemaSclc()
        {
            // 1=2 matches no row, so the result carries the scgl_sclc columns with no data, ready
            // for new rows to be added and then saved through submitChangeSclc.
            var sql = "select * from scgl_sclc where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }
        /// <summary>
        /// 删除scgl_sclc
        /// </summary>
        /// <param name="xmid"></param>
        public void DeleteSclcByXmid(string xmid,string sclc)
        {
            // Only the row for this one round is removed, not every round of the project.
            var sql = "Delete from scgl_sclc where xmid = @xmid and sclc=@sclc";
            var sqlpc = DB.CreateSqlParameterCollection();
            sqlpc.Add("@xmid", xmid);
            sqlpc.Add("@sclc", sclc);

            DB.ExecuteNonQuerySql(sql, sqlpc);
        }

        public string GetRecId()
        {
            // The next id is the highest RecId plus one, or 1 when the table is empty.
            var sql = " SELECT ISNULL(MAX(RecId), 0) + 1 FROM scgl_sclc ";
            var sqlpc = DB.CreateSqlParameterCollection();
            var newRecid = DB.ExeSqlForString(sql, sqlpc);
            // Pads to eight characters. For example, a highest RecId of 41 gives "42", which
            // becomes "00000042". A value already eight or more characters long is left as it is.
            newRecid = newRecid.PadLeft(8, '0');
            return newRecid;
        }

        /// <summary>
        /// 修改项目信息
        /// </summary>
        /// <param name="dtXmxx"></param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            var strSql = "select * from scgl_xmxx where 1=2 ";
            // The where 1=2 select names the table and its columns without reading any row. The
            // added, changed or deleted rows of dtXmxx are then written to scgl_xmxx.
            DB.Update(strSql, null, dtXmxx);
        }

        /// <summary>
        /// 修改项目次数信息
        /// </summary>
        /// <param name="dtSclc"></param>
        public void submitChangeSclc(DataTable dtSclc)
        {
            // Same pattern as submitChangeXmxx, but the rows of dtSclc are written to scgl_sclc.
            var strSql = "select * from scgl_sclc where 1=2 ";
            DB.Update(strSql, null, dtSclc);
        }


        /// <summary>
        /// 查询方案已发放列表的总记录数
        /// </summary>
        /// <param name="list"></param>
        /// <param name="type">yff 已发放 wff 未发放 空串为全部 </param>
        /// <returns></returns>
        public int GetFsyjsffCount(List<IDataItem> list, string type)
        {
            var sqlpc = DB.CreateSqlParameterCollection();
            // The inner query repeats the one in RetrieveFsyjsff_List, current-round join
            // included, and only counts its rows.
            var strSql = @"
SELECT Count(*) FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
    a.gclb_com,a.xmdz,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and a.sclc=c.sclc 
    WHERE  a.state=0 and  c.DataState=100  and c.yjsspsjzt = 100  and c.sc_sjzt=100 AND (c.scjl=100 or c.scjl=70) and (a.gclb_com = 'LJ' or a.gclb_com = 'LSTZ')
) as t WHERE  1=1 ";
            // "yff" adds a filter for yjsffsjzt 100 and "wff" one for yjsffsjzt 0. Any other
            // value, an empty string included, adds nothing and counts every row.
            switch (type)
            {
                case "yff":
                    strSql += " and yjsffsjzt = 100 ";
                    break;
                case "wff":
                    strSql += " and yjsffsjzt = 0";
                    break;
            }

            DataUtility.GetSearchClause(list, sqlpc, ref strSql);
            // The count comes back as text; int.Parse throws if that text is not a whole number.
            return int.Parse(DB.ExeSqlForString(strSql.ToString(), sqlpc));
        }

    }
}
