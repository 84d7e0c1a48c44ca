/*
 * Data access for the records in scgl_glxgjlb and the review records in scgl_scjlb. Queries join
 * each record to its project in scgl_xmxx, to its review round in scgl_sclc, and to city and
 * district names in SGTSC_Code. The list and count methods share the same inner query and add
 * filters for user role and search criteria. The submit methods write changed DataTable rows back
 * through DB.Update.
 */
using System;
using System.Collections.Generic;
using Bigdesk8.Data;
using System.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
    public class Glxgsp_DAL
    {
        /// <summary>
        /// Every method calls this operator, so it must be set before any of them is used.
        /// </summary>
        public DBOperator DB
        {
            get;
            set;
        }

        /// <summary>
        /// Returns one page of matching rows and the total number of matches in allRecordCount.
        /// Sorting and paging are passed to ExeSqlForDataTable against the derived table aliased t.
        /// </summary>
        public DataTable RetrieveGlxgspList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();

            allRecordCount = 0;

            // The round column is built with a CASE: round 0 reads '一审', and round 2 reads
            // '复审第2轮'. The second join to scgl_sclc (f) always takes round 0, so csbsrq is that
            // first round's sc_bsrq. Because b.state = 0 sits in WHERE, any record with no
            // matching project row is dropped. WHERE 1=1 lets every added clause start with "and".
            string sql = @"   
SELECT * FROM 
(
    SELECT a.GlxgjlID,a.SprXM,b.xmid,b.xmmc,b.bjbh,c.sclc AS sclc_com,a.Sqsj,a.Sjzt,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,f.sc_bsrq as csbsrq,
           b.xmdz,b.ssds_com,b.ssqx_com,b.gclb_com,b.xmfl,b.jsdw_mc,b.sjdw_mc,b.kcdw_mc,a.Xmsczy,d.CodeInfo as ssds,e.CodeInfo as ssqx,a.Spsj,ISNULL(b.Sfbgxm,'0') as Sfbgxm,b.xmssjg
    FROM scgl_glxgjlb AS a
    LEFT JOIN scgl_xmxx  AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS c on b.xmid=c.xmid  AND a.sclc=c.sclc
    LEFT JOIN scgl_sclc AS f on b.xmid=f.xmid  AND f.sclc = 0
    LEFT JOIN SGTSC_Code AS d on b.ssds_com=d.Code  AND d.CodeType='所属地市'
    LEFT JOIN SGTSC_Code AS e on b.ssqx_com=e.Code  AND e.CodeType='所属区县'
    WHERE  b.state = 0 
) AS t WHERE 1=1 ";
            // A user whose jgID equals Scjg.scj_sg sees only rows with xmssjg = 1.
            if(workUser.jgID==Scjg.scj_sg)
            {
                sql += " and xmssjg =1 ";
            }

            // Appends filters from list to sql and adds their values to pc.
            DataUtility.GetSearchClause(list, pc, ref sql);
            
            return DB.ExeSqlForDataTable(sql, pc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Reads only the raw record row, with no joins and no project-state filter.
        /// </summary>
        public DataTable ReadglxgxxById(string GlxgjlID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@GlxgjlID", GlxgjlID);
            string sql = " select * from scgl_glxgjlb where GlxgjlID = @GlxgjlID";
            return DB.ExeSqlForDataTable(sql, pc, "dt");
        }

        /// <summary>
        /// Adds project and round columns to the record. A record whose project is missing or not
        /// in state 0 returns no rows here, while ReadglxgxxById would still return it.
        /// </summary>
        public DataTable Readglxgxx(string GlxgjlID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@GlxgjlID", GlxgjlID);
            string sql = @" SELECT * FROM (
                                SELECT a.*,b.xmmc,b.bjbh,c.sclc AS sclc_com,b.xmdz,b.ssds_com,b.ssqx_com,b.gclb_com,b.xmfl,b.jsdw_mc,b.sjdw_mc,b.kcdw_mc,b.kcsjdw_lxr,b.kcsjdw_lxrdh
                                  FROM scgl_glxgjlb AS a
                                  LEFT JOIN scgl_xmxx  AS b on a.xmid = b.xmid 
                                  LEFT JOIN scgl_sclc AS c on b.xmid=c.xmid  AND a.sclc=c.sclc
                                 WHERE  b.state = 0 
                            ) AS t WHERE 1=1 and GlxgjlID = @GlxgjlID";
            return DB.ExeSqlForDataTable(sql, pc, "dt");
        }

        /// <summary>
        /// The 1=2 query returns no rows, only the column layout of scgl_glxgjlb, which DB.Update
        /// uses for the table passed in.
        /// </summary>
        public void submitChangeGlxgxx(DataTable dtGlxgxx)
        {
            string sql = "select * from scgl_glxgjlb where 1=2 ";
            DB.Update(sql, null, dtGlxgxx);
        }
        /// <summary>
        /// Rows whose scjl is 80 are left out.
        /// </summary>
        public DataTable ReadScjlbxx(string xmid, string zycom)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@zycom", zycom);
            string sql = " select * from scgl_scjlb where xmid = @xmid and xmsczy_com = @zycom and scjl <> 80";
            return DB.ExeSqlForDataTable(sql, pc, "dt");
        }

        public DataTable ReadScjlbxx(string xmid, string zycom,string sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@zycom", zycom);
            pc.Add("@sclc", sclc);
            string sql = " select * from scgl_scjlb where xmid = @xmid and xmsczy_com = @zycom and sclc = @sclc";
            return DB.ExeSqlForDataTable(sql, pc, "dt");
        }

        public DateTime ReadSclcbxx(string xmid, string sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            string sql = " select sc_hzrq from scgl_sclc where xmid = @xmid and sclc = @sclc";
            // If the returned string is null, Convert.ToDateTime gives DateTime.MinValue. Text
            // that cannot be parsed as a date throws FormatException.
            return Convert.ToDateTime(DB.ExeSqlForString(sql, pc));
        }

        public void submitChangeScjlbxx(DataTable dtScjlxx)
        {
            // Same empty-schema pattern as submitChangeGlxgxx, applied to scgl_scjlb.
            string sql = "select * from scgl_scjlb where 1=2 ";
            DB.Update(sql, null, dtScjlxx);
        }

        /// <summary>
        /// Counts rows of the given Sjzt using the same joins, role filter and search clause as
        /// RetrieveGlxgspList. Changes to one query should be matched in the other.
        /// </summary>
        public int GetGlxgCount(List<IDataItem> list, string type, AppUser workUser)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();

            pc.Add("@Sjzt", type);
            string sql = @"
    SELECT COUNT(*) FROM 
(
    SELECT a.GlxgjlID,a.SprXM,b.xmid,b.xmmc,b.bjbh,c.sclc AS sclc_com,a.Sqsj,a.Sjzt,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,f.sc_bsrq,
           b.xmdz,b.ssds_com,b.ssqx_com,b.gclb_com,b.xmfl,b.jsdw_mc,b.sjdw_mc,b.kcdw_mc,a.Xmsczy,d.CodeInfo as ssds,e.CodeInfo as ssqx,a.Spsj,ISNULL(b.Sfbgxm,'0') as Sfbgxm,b.xmssjg
    FROM scgl_glxgjlb AS a
    LEFT JOIN scgl_xmxx  AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS c on b.xmid=c.xmid  AND a.sclc=c.sclc
    LEFT JOIN scgl_sclc AS f on b.xmid=f.xmid  AND f.sclc = 0
    LEFT JOIN SGTSC_Code AS d on b.ssds_com=d.Code  AND d.CodeType='所属地市'
    LEFT JOIN SGTSC_Code AS e on b.ssqx_com=e.Code  AND e.CodeType='所属区县'
    WHERE  b.state = 0 
) AS t WHERE 1=1  and Sjzt = @Sjzt ";
            if (workUser.jgID == Scjg.scj_sg)
            {
                sql += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, pc, ref sql);
            
            // int.Parse throws if the returned text is not an integer.
            return int.Parse(DB.ExeSqlForString(sql, pc));
        }
    }
}
