/*
 * Builds the expert review queries behind paged lists and Excel exports; every method sends its
 * SQL through the shared DB property, so DB must be set before any call. The two paged list
 * methods start from a fixed query and hand it, with its parameter collection, to
 * DataUtility.GetSearchClause to extend the filter. The export methods return column aliases that
 * serve directly as sheet headers. ReadExcelZJgzlExportInfo and ReadZJgzlhbhs share the same
 * joins, filter and sort keys, so the per-project counts from the second can be laid over the rows
 * of the first.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using SGTSC.Common;
namespace SGTSC.DAL
{
    public class ExpertWork_DAL
    {
        public DBOperator DB { get; set; }

        /// <summary>
        /// Returns one row per reviewer and review round of a project whose review record has sjzt
        /// '50'. The query is wrapped as derived table t so that search conditions can filter on
        /// computed columns such as sclc and gclb. The WHERE on d keeps only rows with a matching
        /// scgl_scjlb record, even though that table is joined with LEFT JOIN.
        /// </summary>
        public DataTable RetrieveExpertSctjgz_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // sclc 0 gives '一审' and sclc 2 gives '复审第2轮'. A NULL Sfbgxm counts as '0', and a value
            // of '1' adds '(变更)' to the category name.
            string strSql = @"   
 SELECT * FROM 
 (
    SELECT  c.xm,a.xmid,a.bjbh,a.xmmc,d.tjsj,a.sclc AS sclc_com,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
    CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(a.sclc AS varchar)+'轮' END AS sclc,
    CASE WHEN ISNULL(a.Sfbgxm,'0')='1' THEN e.CodeInfo + '(变更)' ELSE e.CodeInfo END  AS gclb,a.gclb_com
    FROM  scgl_xmxx AS a 
    LEFT JOIN scgl_rwfp AS b on a.xmid=b.xmid AND scr_sf <> 0
    LEFT JOIN jggl_scry AS c on b.scr_ID=c.scrID
    LEFT JOIN scgl_scjlb AS d on a.xmid=d.xmid AND b.xmsczy_com=d.xmsczy_com AND b.scr_sf=d.scr_sf AND a.sclc=d.sclc
    LEFT JOIN SGTSC_Code  AS e on a.gclb_com = e.Code AND e.CodeType = '工程类别'
    WHERE d.sjzt='50'
) as t WHERE  1=1";

            // strSql and ht are passed together, strSql by reference, so the search clause text
            // and the parameters it uses stay in step.
            DataUtility.GetSearchClause(list, ht, ref strSql);

            return DB.ExeSqlForDataTable(strSql, ht, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }

        //专家查询
        public DataTable RetrieveExpertWork_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string strSql = @"   
SELECT COUNT(d.xmid) AS ZJSCXMZS,a.scrID,a.xm,a.spxz
FROM jggl_scry as a
LEFT JOIN scgl_rwfp as b ON a.scrID = b.scr_ID  and b.scr_sf <> '0'
LEFT JOIN scgl_sclc as c ON b.xmid = c.xmid and c.sclc = 0
LEFT JOIN scgl_xmxx as d ON d.xmid  = b.xmid
WHERE d.state=0 and  1=1";

            DataUtility.GetSearchClause(list, ht, ref strSql);
            // GROUP BY has to be appended after the search clause so that the added conditions
            // land in the WHERE part. Put before it, they would follow GROUP BY and make the SQL
            // invalid.
            strSql += " GROUP BY a.scrID,a.xm,a.spxz ";

            return DB.ExeSqlForDataTable(strSql, ht, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 审查经验成果工作报表--Excel导出
        /// </summary>
        /// <param name="ryID"></param>
        /// <returns></returns>
        public DataTable ReadExcelExportInfo(string ryID)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@ryID", ryID);
            string strSql = @" 
SELECT DISTINCT b.bjbh as '项目编号',b.xmmc as '项目名称',e.CodeInfo as '工程等级',b.jzmj as '建筑面积(平方米)',SCR1.xm as '第一审查人', scr2.xm as '第二审查人', scr3.xm as '第三审查人',dbo.FunGetWorkDayCount(b.rwfp_rq,g.tjsj) AS '一审意见审查时长' 
FROM scgl_rwfp as a
LEFT JOIN scgl_xmxx as b on a.xmid = b.xmid
LEFT JOIN scgl_rwfp as c on c.xmid = b.xmid and c.scr_sf = '1' and c.xmsczy_com = a.xmsczy_com  
LEFT JOIN scgl_rwfp as d on d.xmid = b.xmid and d.scr_sf = '2' and d.xmsczy_com = a.xmsczy_com  
LEFT JOIN scgl_rwfp as f on f.xmid = b.xmid and f.scr_sf = '3' and f.xmsczy_com = a.xmsczy_com  
LEFT JOIN SGTSC_Code as e on e.Code = b.sjdj_com and e.CodeType = '设计等级'
LEFT JOIN jggl_scry as HSR  on HSR.scrID = b.mjhsrID_1
LEFT JOIN jggl_scry as SCR1 on scr1.scrID = c.scr_ID
LEFT JOIN jggl_scry as SCR2 on SCR2.scrID = d.scr_ID
LEFT JOIN jggl_scry as SCR3 on SCR3.scrID = f.scr_ID
INNER JOIN 
(
	select a.xmid,tjsj,a.xmsczy_com,b.xmsczy,scr_ID from scgl_rwfp  as a
	inner join scgl_scjlb as b on a.xmid=b.xmid and a.scr_sf = b.scr_sf  and a.xmsczy_com=b.xmsczy_com
	where a.scr_ID = @ryID and b.sjzt='50' and b.sclc='0' and a.scr_sf <> 0
) as g on b.xmid=g.xmid 
WHERE b.state=0 and @ryID in (c.scr_ID,d.scr_ID,f.scr_ID) ";
            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// 审查经验成果工作报表--Excel导出
        /// </summary>
        /// <param name="startime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable ReadExcelAllExportInfo(string startime,string endtime)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@startime", startime);
            ht.Add("@endtime", endtime);
            string strSql = @" 
SELECT ROW_NUMBER() OVER(order by a.xmid) as '序号',CONVERT(varchar(100), k.yjscsrq, 23)  AS '一审意见提交日期', b.bjbh as '项目编号',b.xmmc as '项目名称',
ISNULL(b.jzmj,'') as '建筑面积(平方米)',ISNULL(b.scsf_ssscfy,'') '收费金额（元）',
SCR1.xm as '第一审查人', scr2.xm as '第二审查人', scr3.xm as '第三审查人',dbo.FunGetWorkMinCount(b.rwfp_rq,k.sc_hzrq) AS 一审意见审查时长
FROM scgl_rwfp as a
LEFT JOIN scgl_xmxx as b on a.xmid = b.xmid
LEFT JOIN scgl_sclc as k on b.xmid=k.xmid and k.sclc='0'
LEFT JOIN scgl_rwfp as c on c.xmid = b.xmid and c.scr_sf = '1' and c.xmsczy_com = a.xmsczy_com  
LEFT JOIN scgl_rwfp as d on d.xmid = b.xmid and d.scr_sf = '2' and d.xmsczy_com = a.xmsczy_com  
LEFT JOIN scgl_rwfp as f on f.xmid = b.xmid and f.scr_sf = '3' and f.xmsczy_com = a.xmsczy_com  
LEFT JOIN SGTSC_Code as e on e.Code = b.sjdj_com and e.CodeType = '设计等级'
LEFT JOIN jggl_scry as HSR  on HSR.scrID = b.mjhsrID_1
LEFT JOIN jggl_scry as SCR1 on scr1.scrID = c.scr_ID
LEFT JOIN jggl_scry as SCR2 on SCR2.scrID = d.scr_ID
LEFT JOIN jggl_scry as SCR3 on SCR3.scrID = f.scr_ID
WHERE a.scr_sf = '1' and k.yjscsrq between @startime and @endtime
";
            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }

        /// <summary>
        /// 专家工作量统计--Excel导出
        /// </summary>
        /// <param name="startime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable ReadExcelZJgzlExportInfo(string startime, string endtime)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@startime", startime);
            ht.Add("@endtime", endtime);
            string strSql = @" 
SELECT  DENSE_RANK() OVER (ORDER BY k.sc_hzrq ) as '序号',  CONVERT(varchar(100), k.sc_jsrq, 23)  AS '受理时间',CONVERT(varchar(100), b.rwfp_rq, 23) as '分配时间',
CONVERT(varchar(100), k.sc_hzrq, 23)  AS '意见汇总时间',b.bjbh as '意见书编号',b.xmmc as '项目名称',
(case b.gclb_com when 'FK' then '房勘' when 'JC' then '基础' when 'JK' then '基坑' when 'SK' then '市勘' when 'LJ' then '绿建' 
	else case Sfbgxm when 1 then '变更' else case b.gclb_com when 'FJ' then '房建' when 'SZ' then '市政' else	
	case b.gczlb_com when 25 then '幕墙' when 26 then '智能'
	when 27 then '装饰'when 28 then '轻型' else '其他'end end end end) as '类别',ISNULL(b.jzmj,'') as '建筑面积(平方米)',SCR.xm as 审查人,
	dbo.FunGetWorkMinCount(b.rwfp_rq,d.tjsj) as 审查工作量,ISNULL(b.scsf_ssscfy,'') '收费金额（元）'
FROM scgl_rwfp as a
inner JOIN scgl_xmxx as b on a.xmid = b.xmid
inner JOIN scgl_sclc as k on b.xmid=k.xmid and k.sclc=0
inner JOIN jggl_scry as SCR on  scr.scrID=a.scr_ID
right join scgl_scjlb as d on a.xmsczy_com=d.xmsczy_com and b.xmid=d.xmid and a.scr_sf=d.scr_sf and d.sclc=0
WHERE a.scr_sf <> 0 and k.yjscsrq between @startime and @endtime
ORDER BY k.sc_hzrq, a.xmid
";
            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }



        /// <summary>
        /// 填充合并行数
        /// </summary>
        /// <param name="startime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable ReadZJgzlhbhs(string startime, string endtime)
        {
            SqlParameterCollection ht = DB.CreateSqlParameterCollection();
            ht.Add("@startime", startime);
            ht.Add("@endtime", endtime);
            string strSql = @" 
SELECT  a.xmid,count(*) as hbhs
FROM scgl_rwfp as a
inner JOIN scgl_xmxx as b on a.xmid = b.xmid
inner JOIN scgl_sclc as k on b.xmid=k.xmid and k.sclc=0
inner JOIN jggl_scry as SCR on  scr.scrID=a.scr_ID
right join scgl_scjlb as d on a.xmsczy_com=d.xmsczy_com and b.xmid=d.xmid and a.scr_sf=d.scr_sf and d.sclc=0
WHERE a.scr_sf <> 0 and  k.yjscsrq between @startime and @endtime
GROUP BY a.xmid
order by MAX(k.sc_hzrq), a.xmid";
            return DB.ExeSqlForDataTable(strSql, ht, "dt");
        }




    }

}
