/*
 * Produces dashboard counts for projects with state 0 and a DataState 100 round: round rows split
 * into first and later rounds, monthly intake over roughly the last year, and project counts per
 * current review round. Each method maps the user's jgID to @xmssjg, using '1' for Scjg.广州分中心 and
 * '0' for everyone else. Unlike the listing queries in Sjtj_DAL, other users therefore see only
 * projects with xmssjg 0.
 */
using System.Linq;
using Bigdesk8.Data;
using System.Data;

namespace SGTSC.DAL
{
    public class Tbtj_DAL
    {

        public DBOperator DB { get; set; }

        /// <summary>
        /// 取项目初始项和复审项数量
        /// </summary>
        public DataTable GetXmsl(AppUser workUser)
        {
            // Every round row is joined, not only round 0, so the result counts rows rather than
            // projects. For example, a project with rounds 0, 1 and 2 all at DataState 100 adds 1
            // to Count1 and 2 to Count2. PIVOT then turns the two groups into one row with columns
            // Count1 and Count2.
            SqlParameterCollection col = DB.CreateSqlParameterCollection();
            string xmssjg = "0";
            if (workUser.jgID == Scjg.广州分中心) { xmssjg = "1";}
            col.Add("@xmssjg",xmssjg);
            string sql = @" SELECT * FROM 
 (
  select sclctemp,COUNT(*) as total from
 (
  select case when b.sclc>0 then 'Count2' else 'Count1' end as sclctemp,b.sclc,a.xmid
from scgl_xmxx as a 
 left join scgl_sclc as b on a.xmid=b.xmid 
 where  a.state=0 and b.DataState=100 and a.xmssjg=@xmssjg
 ) as t
 group by sclctemp
 )
  /*数据源*/
AS P
PIVOT 
(
    SUM(total/*行转列后 列的值*/) FOR 
    p.sclctemp/*需要行转列的列*/ IN ([Count1],[Count2]/*列的值*/)
) AS T";
            DataTable dt = DB.ExeSqlForDataTable(sql, col, "t");
            return dt;
        }

        /// <summary>
        /// 项目近12个月完成情况（近12个月送审项目数）
        /// </summary>
        public DataTable XmjsCountGroupbyMonth(AppUser workUser)
        {
            // Style 112 gives yyyymmdd, so varchar(6) keeps the year and month, and right(...,4)
            // keeps the two-digit year and month used as Month1. The fixed-width text comparison
            // keeps months after the one twelve months back, meaning the current month and the
            // eleven before it. Months without projects produce no row.
            SqlParameterCollection col = DB.CreateSqlParameterCollection();

            string xmssjg = "0";
            if (workUser.jgID == Scjg.广州分中心) { xmssjg = "1"; }
            col.Add("@xmssjg",xmssjg);

            string sql = @"select  COUNT(*) AS Count1,right(convert(varchar(6),b.sc_jsrq,112),4) AS Month1   
from 
scgl_xmxx as a
left join scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
where a.state=0 and b.DataState=100 and a.xmssjg=@xmssjg and convert(varchar(6),b.sc_jsrq,112)>convert(varchar(6),DATEADD(m,-12,GETDATE()),112)
group by right(convert(varchar(6),b.sc_jsrq,112),4)";
            DataTable dt = DB.ExeSqlForDataTable(sql, col, "t");
            return dt;
        }

        /// <summary>
        /// 统计一审，复审轮次分组数量
        /// </summary>
        public DataTable CountGroupbySclc(AppUser workUser)
        {
            // Rows are grouped by the project's current round a.sclc, while round 0 (b) only
            // supplies the DataState filter; for example, a.sclc 3 becomes '复审第3轮'.
            SqlParameterCollection col = DB.CreateSqlParameterCollection();

            string xmssjg = "0";
            if (workUser.jgID == Scjg.广州分中心) { xmssjg = "1"; }
            col.Add("@xmssjg",xmssjg);

            string sql = @"select COUNT(*) as Count1,CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(a.sclc AS varchar)+'轮' END AS sclc
 from scgl_xmxx as a
 left join scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
 where b.DataState=100 and a.state=0 and a.xmssjg=@xmssjg
 group by a.sclc";
            DataTable dt = DB.ExeSqlForDataTable(sql, col, "t");
            return dt;
            
        }
    }
}
