/*
 * Reads and saves organisation records in jggl_jgjbqkb and builds per-organisation headcount
 * summaries and staff lists from the jggl_scry expert table. Plain reads return columns as stored,
 * while the Excel read formats dates, sexes and ages inside SQL. The two summary queries cross
 * join code lists from SGTSC_Code, so every code combination gets a row, with ISNULL turning
 * combinations that have no experts into 0. Each breakdown level is tagged with a cc number.
 * Summaries and staff lists skip experts whose datastate is -1, and every method goes through the
 * DBOperator in DB.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class Scjg_DAL
    {
        public DBOperator DB { get; set; }

        /// <summary>
        /// 查询市场记录
        /// </summary>
        /// <param name="list">数据项目，如果不需要限制查询条件，则传null</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="orderby">排序</param>
        /// <param name="allRecordCount">总纪录数</param>
        /// <returns></returns>
        public DataTable RetrieveScjg_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {

            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // No datastate condition is applied to organisations; where 1=1 keeps the statement
            // valid whether or not search conditions get appended.
            string sql = "select * from jggl_jgjbqkb where 1=1";
            DataUtility.GetSearchClause(list, param, ref sql);
            return DB.ExeSqlForDataTable(sql, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// 读取市场信息
        /// </summary>
        /// <param name="jgID">机构ID</param>
        /// <returns></returns>
        public DataTable ReadScjgxx(string jgID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jgID", jgID);
            // The $@ string has no interpolation holes, so jgID reaches the query only through the
            // @jgID parameter.
            string sql = $@"
            select *   
            from jggl_jgjbqkb
            where jgID=@jgID and 1=1";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }
        public DataTable ReadScjgxxForExcel(string jgID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jgID", jgID);
            // CONVERT style 111 renders dates as yyyy/mm/dd text. Sex maps 0 to '男' and any other
            // value, NULL included, to '女'. Ages use datediff(year), which counts year boundaries
            // crossed: someone born in December is counted a year older from the next January,
            // before the birthday.
            string sql = $@"
            select jgmc,xsclbfw,CONVERT(varchar,tqrq,111) as tqrq,lxr,jgdz,yb,CONVERT(varchar,cast(clsj as datetime),111) as clsj,jgxz,lxdh,
            bgmj,zczj,ryzs,dbr,case dbrxb when 0 then '男' else '女' end as dbrxb,datediff(year,cast(dbrcsny as datetime),getdate()) as dbrnl,
            dbrzw,dbrzc,dbrzy,fzr,case fzrxb when 0 then '男' else '女' end as fzrxb,datediff(year,cast(fzrcsny as datetime),getdate()) as fzrnl,
            fzrzw,fzrzc,fzrzy,ysclbfw,yzsh,CONVERT(varchar,yzsyxrq,111) as yzsyxrq   
            from jggl_jgjbqkb
            where jgID=@jgID and 1=1";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }
        /// <summary>
        /// 读取市场人员表
        /// </summary>
        /// <param name="jgID">机构ID</param>
        /// <returns></returns>
        public DataTable ReadScryrs(string jgID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jgID", jgID);
            // Level cc 1 is the whole organisation count, 特聘 and rows without a type included.
            // Levels 2 to 4 exclude 特聘 and split by 受聘性质 (codes 专职 and 兼职 only), then also by
            // 从事勘察设计类型, then also by 人员专业. With 2 employment codes, 3 design types and 5
            // specialties, level 3 gives 6 rows and level 4 gives 30, each zero-filled where
            // nobody matches. '总' fills the columns a level does not split on.
            string sql = $@"
select 1 as cc,'总' as spxz,'总' as cskcsjlx,'总' as cszy,'总' as jszc,COUNT(scrID) as rs  
  from jggl_scry 
  where datastate<>-1 and jgID=@jgID
  union
   select 2 as cc,a.CodeInfo as spxz,'总' as cskcsjlx,'总' as cszy,'总' as jszc,ISNULL(b.rs,0) as rs                      
   from SGTSC_Code as a
  left join
   (select spxz,'总' as cskcsjlx,'总' as cszy, COUNT(scrID) as rs
  from jggl_scry 
  where spxz<>'特聘' and datastate<>-1 and jgID=@jgID
  Group by spxz) as b on a.CodeInfo=b.spxz
  where a.CodeType='受聘性质' and a.Code in('专职','兼职')
  union
  select 3 as cc,t1.spxz,t1.cskcsjlx,'总' as cszy,'总' as jszc,ISNULL(t2.rs,0) as rs from
  (
  select   a1.CodeInfo as spxz,a2.CodeInfo as cskcsjlx from (select * from SGTSC_Code                         
      where CodeType = '受聘性质'  and Code in('专职','兼职')  )  as a1
  cross join (select * from SGTSC_Code where CodeType='从事勘察设计类型' ) as a2
  ) as t1
  left join
  (
  select spxz,cskcsjlx,'总' as cszy, COUNT(scrID) as rs 
  from jggl_scry 
  where  spxz<>'特聘' and cskcsjlx is not null and datastate<>-1 and jgID=@jgID
  Group by cskcsjlx,spxz
  ) t2  on t1.cskcsjlx = t2.cskcsjlx and t1.spxz = t2.spxz
  union
   select 4 as cc,temp1.spxz,temp1.cskcsjlx,temp1.cszy as cszy,'总' as jszc,
   ISNULL(temp2.rs,0) as rs    from
  (
  select   b1.CodeInfo as spxz,b2.CodeInfo as cskcsjlx,b3.CodeInfo as cszy from 
  (select * from SGTSC_Code where CodeType = '受聘性质'  and Code in('专职','兼职')  )  as b1
  cross join (select * from SGTSC_Code where CodeType='从事勘察设计类型' ) as b2
  cross join (select * from SGTSC_Code where CodeType='人员专业') as b3
  ) as temp1
  left join
  (
   select spxz,cskcsjlx,cszy, COUNT(scrID) as rs  
  from jggl_scry
  where spxz<>'特聘' and cskcsjlx is not null and cszy is not null and datastate<>-1  and jgID=@jgID                            
  Group by cszy,cskcsjlx,spxz
  ) temp2  on temp1.cskcsjlx = temp2.cskcsjlx and temp1.spxz = temp2.spxz and temp1.cszy =temp2.cszy
                          ";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }
        /// <summary>
        /// 读取市场人员表(暂未考虑)
        /// </summary>
        /// <param name="jgID">机构ID</param>
        /// <returns></returns>
        public DataTable ReadScryzsrs(string jgID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jgID", jgID);
            // Five levels, all excluding datastate -1. cc 1 splits by design type and cc 2 by
            // design type and specialty, both including 特聘. cc 3 to cc 5 exclude 特聘 and split by
            // employment and design type, by design type, specialty and title band, and by
            // employment, design type and specialty. In the title band, every jszc other than
            // '工程师' counts as '高工及以上', and distinct keeps the code side to those two values.
            string sql = $@"
    select 1 as cc,'总' as spxz,a.CodeInfo as cskcsjlx,'总' as cszy,'总' as jszc,
   ISNULL(b.rs,0) as rs                        
  from SGTSC_Code as a
  left join
   (select '总' as spxz, cskcsjlx,'总' as cszy, COUNT(scrID) as rs
  from jggl_scry 
  where  datastate<>-1 and cskcsjlx is not null  and jgID=@jgID  
  Group by cskcsjlx) as b on a.CodeInfo=b.cskcsjlx
  where a.CodeType='从事勘察设计类型' 
  union 
   select 2 as cc,'总' as spxz,temp1.cskcsjlx,temp1.cszy as cszy,'总' as jszc,
   ISNULL(temp2.rs,0) as rs    from
  (
  select   b1.CodeInfo as cskcsjlx,b2.CodeInfo as cszy from 
  (select * from SGTSC_Code where CodeType = '从事勘察设计类型')  as b1
  cross join (select * from SGTSC_Code where CodeType='人员专业') as b2
  ) as temp1
  left join
  (
   select cskcsjlx,cszy, COUNT(scrID) as rs  
  from jggl_scry
  where  cskcsjlx is not null and cszy is not null and datastate<>-1   and jgID=@jgID                             
  Group by cszy,cskcsjlx
  ) temp2  on temp1.cskcsjlx = temp2.cskcsjlx and temp1.cszy =temp2.cszy
  union
   select 3 as cc,t1.spxz,t1.cskcsjlx,'总' as cszy,'总' as jszc,ISNULL(t2.rs,0) as rs from
  (
  select   a1.CodeInfo as spxz,a2.CodeInfo as cskcsjlx from (select * from SGTSC_Code                         
      where CodeType = '受聘性质'  and Code in('专职','兼职')  )  as a1
  cross join (select * from SGTSC_Code where CodeType='从事勘察设计类型' ) as a2
  ) as t1
  left join
  (
  select spxz,cskcsjlx,'总' as cszy, COUNT(scrID) as rs 
  from jggl_scry 
  where  spxz<>'特聘' and cskcsjlx is not null and datastate<>-1 and jgID=@jgID  
  Group by cskcsjlx,spxz
  ) t2  on t1.cskcsjlx = t2.cskcsjlx and t1.spxz = t2.spxz
  union
   select 4 as cc,'总' as spxz,temp1.cskcsjlx,temp1.cszy as cszy,temp1.jszc as jszc,
   ISNULL(temp2.rs,0) as rs
  from
  (
  select   b1.CodeInfo as cskcsjlx,b2.CodeInfo as cszy,b3.CodeInfo  as jszc from 
  (select * from SGTSC_Code where CodeType = '从事勘察设计类型' ) as b1
  cross join (select * from SGTSC_Code where CodeType='人员专业') as b2
  cross join (select distinct case CodeInfo when '工程师' then '工程师' else '高工及以上' end as CodeInfo  from SGTSC_Code where CodeType='技术职称') as b3
  ) as temp1
  left join
  (
  select cskcsjlx,cszy,case jszc when '工程师' then '工程师' else '高工及以上' end as jszc,COUNT(scrID) as rs  
  from jggl_scry
  where spxz<>'特聘' and cskcsjlx is not null and cszy is not null and jszc is not null                           
  and datastate<>-1  and jgID=@jgID                          
  Group by case jszc when '工程师' then '工程师' else '高工及以上' end,cszy,cskcsjlx
  ) temp2  on temp1.cskcsjlx = temp2.cskcsjlx  and temp1.jszc=temp2.jszc and temp1.cszy =temp2.cszy
  union
   select 5 as cc,temp1.spxz,temp1.cskcsjlx,temp1.cszy as cszy,'总' as jszc,
   ISNULL(temp2.rs,0) as rs    from
  (
  select   b1.CodeInfo as spxz,b2.CodeInfo as cskcsjlx,b3.CodeInfo as cszy from 
  (select * from SGTSC_Code where CodeType = '受聘性质'  and Code in('专职','兼职')  )  as b1
  cross join (select * from SGTSC_Code where CodeType='从事勘察设计类型' ) as b2
  cross join (select * from SGTSC_Code where CodeType='人员专业') as b3
  ) as temp1
  left join
  (
   select spxz,cskcsjlx,cszy, COUNT(scrID) as rs  
  from jggl_scry
  where spxz<>'特聘' and cskcsjlx is not null and cszy is not null and datastate<>-1  and jgID=@jgID                            
  Group by cszy,cskcsjlx,spxz
  ) temp2  on temp1.cskcsjlx = temp2.cskcsjlx and temp1.spxz = temp2.spxz and temp1.cszy =temp2.cszy

                          ";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }
        /// <summary>
        /// 读取专职人员
        /// </summary>
        /// <param name="jgID">机构ID</param>
        /// <returns></returns>
        public DataTable ReadZzry(string jgID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jgID", jgID);
            // Only 专职 experts of this organisation are listed; the run of spaces inside the string
            // is whitespace and does not change the query.
            string sql = $@" select xm,xb,csny,jszc,zyzg_com,cskcsjgznx,cszy  from jggl_scry where                              spxz='专职' and datastate<>-1 and jgID=@jgID
                           ";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }
        /// <summary>
        /// 读取兼职人员
        /// </summary>
        /// <param name="jgID">机构ID</param>
        /// <returns></returns>
        public DataTable ReadJzry(string jgID)
        {
            SqlParameterCollection sqlParameterClt = DB.CreateSqlParameterCollection();
            sqlParameterClt.Add("@jgID", jgID);
            // Only 兼职 experts are listed, so experts whose spxz is 特聘 or NULL appear in neither
            // this list nor ReadZzry.
            string sql = $@" 
                            select xm,xb,csny,jszc,zyzg_com,cskcsjgznx,cszy  from jggl_scry where                              spxz='兼职' and datastate<>-1 and jgID=@jgID";
            return DB.ExeSqlForDataTable(sql, sqlParameterClt, "dt");
        }
        public void submitChangeScjgxx(DataTable dtScjgxx)
        {
            // The 1=2 select gives DB.Update the jggl_jgjbqkb layout and returns no rows; dtScjgxx
            // should carry that table's columns.
            string sql = "select * from jggl_jgjbqkb where 1=2 ";
            DB.Update(sql, null, dtScjgxx);
        }
    }
}
