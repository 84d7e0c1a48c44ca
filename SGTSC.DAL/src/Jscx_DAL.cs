/*
 * Builds and runs the SQL Server queries behind a due-date and overdue monitor for drawing-review
 * projects, plus a small set of helpers for the overdue-reason table scgl_cqxmReason.
 * RetrieveJscx_Old picks one of two fixed queries by review type, and RetrieveJscx stitches
 * together one UNION ALL branch per workflow stage. Both let DataUtility.GetSearchClause extend
 * the SQL and return one page through DB.ExeSqlForDataTable. GetSchemaCqxmReason, GetCqxmReasonID
 * and SubmitCqxmReason give an empty table with the reason columns, the next reason ID, and a way
 * to write the rows back. ReadcqxmReason reads reasons by the same xmid/xmbz pair that
 * RetrieveJscx joins on. The only shared state is the DB property.
 */
using System;
using System.Data;
using Bigdesk8.Data;
using System.Collections.Generic;

namespace SGTSC.DAL
{
    /// <summary> 领导项目进展查询 </summary>
    public class Jscx_DAL
    {
        /// <summary>
        /// Database access object used by every method here. Each method calls it directly with no
        /// null check, so it must be assigned before any call.
        /// </summary>
        public DBOperator DB { get; set; }


        /// <summary> 显示项目到期监控 </summary>
        public DataTable RetrieveJscx_Old(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string sjzt)
        {
            // Returns one page of projects near or past their review deadline. sjzt picks the
            // first-review query or the re-review query, and both end in an open outer WHERE.
            // @Sclx is then added, GetSearchClause may extend the text, and the paged call runs
            // it. The parameter collection is created first because both of those calls need it.
            SqlParameterCollection paramCol = DB.CreateSqlParameterCollection();
            string sql = string.Empty;


            // Only the exact string "0" selects the first-review query. Any other value, including
            // null or "1", falls through to the re-review query.
            if (sjzt == "0")// 未超距离收件日期
            {
                // First-review query. remainDays is the number of days from today to blqx of the
                // project's current round (a.sclc), clamped at 0, and MoreThenDays is the number
                // of days past it, also clamped at 0. For example, a blqx two days ahead gives 2
                // and 0 and passes remainDays <= 3. A blqx five days back gives 0 and 5. The blqx
                // and ksrq returned come from the round-0 record t2. Because NULL <> 100 is not
                // true, projects with no round-0 row are dropped. sczj joins "discipline:name"
                // entries into one string, with a summary marker when scr_sf is '0'.
                sql = @"
SELECT t.*,t1.sczj,ISNULL(t2.sc_sjzt,0) as scsjzt,t2.blqx,t2.ksrq FROM 
(     
    select 0 as sjlx,'一审审查' as sjzt,a.xmid,a.xmmc,a.rwfp_sjzt,case when DATEDIFF(DAY,GETDATE(),b.blqx)<0 then 0 else DATEDIFF(DAY,GETDATE(),b.blqx) end as remainDays ,case when DATEDIFF(DAY,b.blqx,GETDATE())<0 then 0 else DATEDIFF(DAY,b.blqx,GETDATE()) end as MoreThenDays
    from scgl_xmxx as a
    left join scgl_sclc as b on a.xmid = b.xmid and a.sclc = b.sclc
    where  a.state=0
 ) as t 
 LEFT JOIN
 (
    SELECT t.xmid,sczj= stuff((
        select ','+t.xmsczy+':' + xm + case  when t.scr_sf = '0' then '[汇总]' else ''  end 
        from
        (
        select b.xmid,b.xmsczy_com,REPLACE(REPLACE(b.xmsczy,'审查',''),'人防','人防') as xmsczy,c.xm,a.scr_sf
        from scgl_rwfp as a
        left join scgl_scjlb as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and a.scr_sf = b.scr_sf and b.sclc = 0 and b.sjzt <> 50  and b.Sclx=a.Sclx
        left join jggl_scry  as c on a.scr_ID = c.scrID
        where a.xmid = t.xmid 
        ) as t FOR XML PATH('')
            ),1,1,'')  
    FROM scgl_rwfp  as t
    LEFT JOIN scgl_scjlb as t1 on t.xmid = t1.xmid and t.xmsczy_com = t1.xmsczy_com and t.scr_sf = t1.scr_sf and t1.sclc = 0  and t1.Sclx=t.Sclx
    WHERE t1.sjzt <> 50 
    GROUP BY t.xmid
 ) as t1 on t.xmid = t1.xmid 
LEFT JOIN scgl_sclc as t2 on t.xmid = t2.xmid and t2.sclc = 0
WHERE 1=1 and t.remainDays <=3  and t.rwfp_sjzt = 100 and t2.sc_sjzt<>100
";
            }
            else
            {
                // Re-review query. The window is a fixed 7 days from ksrq of the current round. If
                // ksrq was 5 days ago, remainDays is 7-5 = 2 and the row is left out, because the
                // filter is remainDays <= 1. At exactly 7 days it gives 0 and 0. At 9 days it
                // gives 0 and MoreThenDays 9-7 = 2. sjzt gets a round label only when sclc is not
                // 0 and is NULL otherwise. The reviewer list takes entries from rounds other than
                // 0.
                sql = @" 
SELECT  t.*,t1.sczj,ISNULL(t2.sc_sjzt,0) as scsjzt,t2.blqx,t2.ksrq from 
( 
    select 1 as sjlx,a.xmid,a.sclc,a.xmmc,a.rwfp_sjzt,
    case when a.sclc <>0 then '复审第'+ cast(a.sclc as varchar)+'轮' end as sjzt,
    case when DATEDIFF(DAY,b.ksrq,GETDATE())>7 then 0 else 7-DATEDIFF(DAY,b.ksrq,GETDATE()) end as remainDays,case when DATEDIFF(DAY,b.ksrq,GETDATE())>7 then DATEDIFF(DAY,b.ksrq,GETDATE())-7 else  0 end as MoreThenDays
    from  scgl_xmxx as a
    left join scgl_sclc as b on a.xmid= b.xmid and a.sclc = b.sclc
    where  a.state=0
 ) as t 
LEFT JOIN 
(
    SELECT t.xmid,
    sczj= stuff((
    select ','+t.xmsczy+':' + xm + case  when t.scr_sf = '0' then '[汇总]' else ''  end 
    from
    (
        select b.xmid,c.xmsczy_com,REPLACE(REPLACE(c.xmsczy,'审查',''),'人防','人防') as xmsczy,d.xm,a.scr_sf
        from scgl_rwfp as a
        left join scgl_xmxx as b on a.xmid = b.xmid
        left join scgl_scjlb as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and a.scr_sf = c.scr_sf and c.sclc <> 0 and c.sjzt <> 50 and c.Sclx=a.Sclx
        left join jggl_scry  as d on a.scr_ID = d.scrID
        where a.xmid = t.xmid 
    ) as t FOR XML PATH('')
    ),1,1,'')  
        FROM scgl_rwfp  as t
        LEFT JOIN scgl_scjlb as t1 on t.xmid = t1.xmid and t.xmsczy_com = t1.xmsczy_com and t.scr_sf = t1.scr_sf and t1.sclc <> 0  and t1.Sclx=t.Sclx
        WHERE t1.sjzt <> 50  
        GROUP BY t.xmid
 ) as t1 on t.xmid = t1.xmid
 LEFT JOIN scgl_sclc as t2 on t.xmid = t2.xmid and t.sclc = t2.sclc
 WHERE 1=1 and t.remainDays <=1 and t.rwfp_sjzt = 100  and t2.sc_sjzt<>100 ";
            }


            // The paged call below assigns this out value again through its own out parameter.
            allRecordCount = 0;
            // Added before GetSearchClause runs, so the collection passed to it and to the query
            // already holds @Sclx.
            paramCol.Add("@Sclx", Sclx.YJSC.ToString());
            // sql is passed by ref so that the call can extend the statement from the list of
            // filter items. The text ends inside the outer WHERE of the chosen query, so anything
            // appended there filters the final rows.
            DataUtility.GetSearchClause(list, paramCol, ref sql);

            // Paging, ordering by the caller's orderby string, and the total row count are all
            // left to DB.ExeSqlForDataTable. The result table is named "t".
            return DB.ExeSqlForDataTable(sql, paramCol, "t", orderby, pageSize, pageIndex, out allRecordCount);


        }





        /// <summary>
        /// 到期监控优化，查询到期监控界面
        /// </summary>
        public DataTable RetrieveJscx(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, int xmbz, AppUser workUser)
        {
            // Overdue monitor across workflow stages. xmbz 1–17 adds just that stage's branch, and
            // 0 adds every branch. Any other value adds none, so only the empty seed row set
            // remains and the page is empty. Each branch outputs the same 17 columns in the same
            // order: stage number, label, xmid, round text, project fields, gclb, tjsj (start
            // time), yworkhour (allowed hours), blqx, isxsjscx, xmssjg, Isexempt, Sfbgxm and ry.
            // Stage 3 contributes two SELECTs. Stages 14–17 fill ry with the assigned reviewers;
            // every other stage lists the users who hold a role for a module in the project's
            // organisation.
            SqlParameterCollection paramCol = DB.CreateSqlParameterCollection();
            // The seed SELECT uses WHERE 1=2, so it returns no rows but fixes the column names,
            // and every later branch can start with "union all". The wrapping SELECTs compute
            // ybjsj with dbo.FunGetYbjTime from the row's own values. jssj calls the same function
            // with 90% of yworkhour: stage 14 gives 65*0.9 = 58.5 and stage 2 gives 4*0.9 = 3.6.
            // Stage 1 uses a fixed 3 and stage 3 a fixed 5.5 instead. diffsj always passes the
            // earlier of ybjsj and now as the first argument of dbo.FunGetDiffWorkHourCount. Only
            // stage 14 passes a real blqx; all other branches pass null.
            string sql = @"select t2.username,t1.cqxmReasonId, t1.XmcqReason, t1.tj_rq, t1.tj_jbr,ttt.*,case when ybjsj< GETDATE() then dbo.FunGetDiffWorkHourCount(ybjsj,GETDATE()) else dbo.FunGetDiffWorkHourCount(GETDATE(),ybjsj) end as diffsj from (select * from( select *,dbo.FunGetYbjTime(blqx,tjsj,yworkhour,xmbz,Isexempt)as ybjsj ,
      case when xmbz=1 then dbo.FunGetYbjTime(null,tjsj,3,1,0) when xmbz=3 then dbo.FunGetYbjTime(null,tjsj,5.5,3,1) else dbo.FunGetYbjTime(blqx,tjsj,yworkhour*0.9,xmbz,Isexempt) end as jssj from (
      SELECT '' as xmbz,''as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    '' as tjsj,''as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,'' as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid 
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE 1=2
  ";
            //初设接审
            if (xmbz == 1 || xmbz == 0)
                sql += @" union all
    SELECT 1 as xmbz, '初审接审'as DataState,a.xmid,'一审' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    c.sc_bsrq as tjsj,4 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where ModuleID=6 and UserID!=1 and UserID!=3025)and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt!=1 and c.DataState=40
  ";
            // 复审接审
            if (xmbz == 2 || xmbz == 0)
                sql += @" union all
    SELECT 2 as xmbz, '复审接审'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    b.sc_bsrq as tjsj,4 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where ModuleID=5 and UserID!=1 and UserID!=3025)and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=40
  ";
            //免审备案
            if (xmbz == 3 || xmbz == 0)
                sql += @" union all
    SELECT 3 as xmbz,'免审备案'as DataState,a.xmid ,'一审' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    c.sc_bsrq as tjsj,6.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID= case when c.DataState =40 then 142 else 143 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt=1 and (c.DataState=40 or c.DataState=50 or c.DataState=-50)and yh_sjzt!=50 and gclb_com <>'fk' and gclb_com<>'sk'
    union all
    SELECT 3 as xmbz,'免审备案'as DataState,a.xmid ,'一审' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    c.sc_bsrq as tjsj,6.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID= case when c.DataState =40 then 142 else 143 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and Isexempt=1 and c.DataState=40 and (gclb_com ='fk' or gclb_com='sk')
  ";
            //任务分派
            if (xmbz == 4 || xmbz == 0)
                sql += @" union all
    SELECT 4 as xmbz, '任务分派'as DataState,a.xmid,'一审' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    c.sc_jsrq as tjsj,4 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=2)and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and rwfp_sjzt!=100 and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) ='抽中')) 
  ";
            //一审意见审批
            if (xmbz == 5 || xmbz == 0)
                sql += @" union all
    SELECT 5 as xmbz,'一审意见审批'as DataState,a.xmid,'一审' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    c.sc_hzrq as tjsj,6.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=case when yjsxhsjzt=0 or yjsxhsjzt=80 then 140 when yjscssjzt=0 or yjscssjzt=70 then 134 when yjsshsjzt=0 then 3 when yjsffsjzt=0 and  gclb_com not in ('LJ','XFZX') then 4 when yjsffsjzt=0 and  gclb_com in ('LJ','XFZX') then 168 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and c.sc_sjzt=100 and yjsffsjzt=0
  ";
            //过程复审意见审批
            if (xmbz == 6 || xmbz == 0)
                sql += @" union all
    SELECT 6 as xmbz, '过程复审意见审批'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    b.sc_hzrq as tjsj,4 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=case when yjsxhsjzt=0 or yjsxhsjzt=80 then 140 when yjscssjzt=0 or yjscssjzt=70 then 134 when yjsshsjzt=0 then 3 when yjsffsjzt=0 and  gclb_com not in ('LJ','XFZX') then 4 when yjsffsjzt=0 and  gclb_com in ('LJ','XFZX') then 168 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 and b.yjsshsjzt=0
  ";
            //终审意见审批
            if (xmbz == 7 || xmbz == 0)
                sql += @" union all
    SELECT 7 as xmbz, '终审意见审批'as DataState,a.xmid,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    b.sc_hzrq as tjsj,4 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=case when yjsxhsjzt=0 or yjsxhsjzt=80 then 140 when yjscssjzt=0 or yjscssjzt=70 then 134 when yjsshsjzt=0 then 3 when yjsffsjzt=0 and  gclb_com not in ('LJ','XFZX') then 4 when yjsffsjzt=0 and  gclb_com in ('LJ','XFZX') then 168 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and b.sclc!=0 and b.scjl!=80
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and b.DataState=100 and b.sc_sjzt=100 and b.yjsshsjzt=0
  ";
            //政策性材料
            if (xmbz == 8 || xmbz == 0)
                sql += @" union all
    SELECT 8 as xmbz, '政策性材料审查'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    case when a.wsbsxx_wsrq is not null and ((a.sclc=0 and wsbsxx_wsrq> b.yjsffrq) or (a.sclc!=0 and wsbsxx_wsrq> b.yjsshrq)) then a.wsbsxx_wsrq when a.sclc=0 then b.yjsffrq else b.yjsshrq end as tjsj,4 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=case when zcxcl_shsjzt=0 or (wsbsxx_sjzt= 0 and schg_cssjzt=80 )
or (wsbsxx_sjzt=100 and zcxcl_shsjzt=80 ) then 147 when schg_cssjzt=0 or (schg_cssjzt=80 and wsbsxx_sjzt=0 and zcxcl_shsjzt=100) then 131 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid = b.xmid 
    LEFT JOIN scgl_sclc AS c on a.xmid = c.xmid and c.sclc = 0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE b.DataState= 100 AND c.yjsffsjzt = 100  and b.yjsshsjzt = 100 AND b.sc_sjzt = 100 AND (b.scjl = 70 or b.scjl = 100) AND a.state = 0 
    and a.gclb_com not in ('LSTZ','XFZX')  and a.Isexempt <> 1 
    and schg_cssjzt=0 AND (a.wsbsxx_sjzt=100 or a.wsbsxx_sjzt=0) 
  ";
            //合格证审批
            if (xmbz == 9 || xmbz == 0)
                sql += @" union all
    SELECT 9 as xmbz, '合格审批'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    case when  a.wsbsxx_wsrq is not null and wsbsxx_wsrq> a.schg_csrq then a.wsbsxx_wsrq  else a.schg_csrq end as tjsj,10.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and ((UserID!=3025 and ModuleID!=9)or ModuleID=9) and ModuleID=case when (kcsjryCheck_sjzt=0 and wsbsxx_sjzt in (0,100)   
AND a.gclb_com not in ('JC','JK','XFZX','LJ') AND ISNULL(a.gczlb_com,0)<>'29' AND a.sfbgxm='0' AND e.sc_jsrq>'2021-09-05 00:00:00.000') then 159 when schg_jbsjzt_special=0  OR schg_jbsjzt_special=80 then 152 when schg_xhsjzt_special=0 OR schg_xhsjzt_special=70 then 167 when schg_shsjzt_special=0 OR schg_shsjzt_special=60 then 7 when schg_spsjzt=0 then 9 when (b.recid is null AND a.gclb_com not in ('JC','JK','XFZX','LJ') AND ISNULL(a.gczlb_com,0)<>'29' AND a.sfbgxm='0' and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1')) then 8 when schg_sjzt=0 then 145 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN SGTSC_DataExRealation as b on a.xmid=b.xmid 
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as e on a.xmid = e.xmid and a.sclc=e.sclc
    WHERE a.state=0 and a.schg_cssjzt=100 and schg_sjzt=0 and wsbsxx_sjzt in (0,100)
  ";
            //收费发票
            if (xmbz == 10 || xmbz == 0)
                sql += @" union all
    SELECT 10 as xmbz, '收费审批'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    case when a.Isexempt='1' then c.yjsffrq else c.sc_jsrq end as tjsj,13 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=case when sftzd_sjzt=0 or sftzd_sjzt=-20 then 17 when sftzd_sjzt=10 or sftzd_sjzt=-10 then 132 when sftzd_sjzt=50 then 133 when sftzd_sjzt=100 and sftzd_Sign_sjzt=0 then 166 end )and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and sftzd_Sign_sjzt=0 and sfBIM !=1
    and gclb_com not in ('FK','SK','JC','LJ','LSTZ','XFZX')
    and ( a.Isexempt='0' or (a.Isexempt='1'  AND ISNULL(yh_jg,'') <> '未抽中' and c.scjl='80')) 
    and a.xmid not in('00006447','00006445')
  ";
            //全套图
            if (xmbz == 11 || xmbz == 0)
                sql += @" union all
    SELECT 11 as xmbz, '一套图签章'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    case when (a.gclb_com = 'XFZX'or a.gclb_com = 'LSTZ')then b.yjsffrq else a.schg_hgsffrq end as tjsj,6.5  as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=30)and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
	LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state = 0  and ( a.schg_sjzt = 100 OR (a.gclb_com = 'LSTZ' and b.yjsffsjzt=100) OR (a.gclb_com = 'XFZX' and b.yjsffsjzt=100))
    and (b.scjl = 70 or b.scjl = 100) and a.gclb_com <> 'JC'and a.gclb_com <> 'LJ'and a.gz_sjzt=0 and (Isjsfwxm=0 or ISNULL(a.jsfwsfzz,'0')='1')
  ";

            //归档
            if (xmbz == 12 || xmbz == 0)
                sql += @" union all
    SELECT 12 as xmbz, '审图归档'as DataState,a.xmid,case a.sclc when 0 then '一审' else '复审第'+ cast(a.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    case when a.Isexempt=1 and yh_jg = '未抽中' then b.sc_jsrq when a.Isexempt=1 and yh_jg = '抽中' then b.yjsffrq  when (a.gclb_com = 'JC'or a.gclb_com = 'LJ')then a.schg_hgsffrq else a.gz_jbrq end as tjsj,6.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=10)and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid AND a.sclc=b.sclc
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and a.gd_sjzt= 0 and ((( a.gz_sjzt=100  OR (a.gclb_com = 'JC' and a.schg_sjzt=100) OR (a.gclb_com = 'LJ' and a.schg_sjzt = 100)) )or ( b.DataState= 100 and a.Isexempt = '1' and  (yh_jg = '未抽中' or (b.sc_sjzt='100' and (scjl='70' or scjl='100'))) and yh_sjzt='100'))
  ";

            //关联修改
            if (xmbz == 13 || xmbz == 0)
                sql += @" union all
   SELECT 13 as xmbz, '关联修改审核'as DataState,a.xmid,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
   c.sqsj as tjsj,4 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm,( SELECT 
    ry= stuff((
    select ';  '+(t.UserName)
    from
    (
       select UserName from g_user where userid in (
select userid from g_UserRole where RoleID in (
select RoleID from g_RoleRight where UserID!=1 and UserID!=3025 and ModuleID=157)and jgID= case a.xmssjg when 0 then '00000001' when 1 then '00000008' end )
    ) as t FOR XML PATH('')
    ),1,1,'')) as ry
   FROM 
   scgl_xmxx as a
   LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
   LEFT JOIN scgl_glxgjlb as c on c.xmid=a.xmid 
   WHERE a.state=0 and c.GlxgjlID is not null and c.sjzt=0
  ";

            //一审审查
            if (xmbz == 14 || xmbz == 0)
                sql += @" union all
   select aa.*,bb.sczj as ry from (
   SELECT 14 as xmbz, '一审审查' as DataState,a.xmid,'一审' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
    a.rwfp_rq as tjsj,65 as yworkhour,c.blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm
    FROM 
    scgl_xmxx as a
    LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=0
    LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
    WHERE a.state=0 and c.DataState=100 and a.rwfp_sjzt=100 and c.sc_sjzt=0)as aa
	LEFT JOIN
 (
    SELECT t.xmid,sczj= stuff((
        select ', '+t.xmsczy+':' + xm + case  when t.scr_sf = '0' then '[汇总]' else ''  end 
        from
        (
        select b.xmid,b.xmsczy_com,REPLACE(REPLACE(b.xmsczy,'审查',''),'人防','人防') as xmsczy,c.xm,a.scr_sf
        from scgl_rwfp as a
        left join scgl_scjlb as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and a.scr_sf = b.scr_sf and b.sclc = 0 and b.sjzt <> 50  and b.Sclx=a.Sclx
        left join jggl_scry  as c on a.scr_ID = c.scrID
        where a.xmid = t.xmid 
        ) as t FOR XML PATH('')
            ),1,1,'')  
    FROM scgl_rwfp  as t
    LEFT JOIN scgl_scjlb as t1 on t.xmid = t1.xmid and t.xmsczy_com = t1.xmsczy_com and t.scr_sf = t1.scr_sf and t1.sclc = 0  and t1.Sclx=t.Sclx
    WHERE t1.sjzt <> 50 
    GROUP BY t.xmid
 ) as bb on aa.xmid = bb.xmid 
  ";

            //复审第一轮审查
            if (xmbz == 15 || xmbz == 0)
                sql += @" union all
     select aa.*,bb.sczj as ry from (
     SELECT 15 as xmbz, '复审第一轮审查'as DataState,a.xmid,'复审第1轮'as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
     c.sc_jsrq as tjsj,28.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm
     FROM 
     scgl_xmxx as a
     LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=1
     LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
     WHERE a.state=0 and c.DataState=100 and c.sc_sjzt=0 )as aa
 LEFT JOIN
 (
    SELECT t.xmid,sczj= stuff((
        select ', '+t.xmsczy+':' + xm + case  when t.scr_sf = '0' then '[汇总]' else ''  end 
        from
        (
        select b.xmid,b.xmsczy_com,REPLACE(REPLACE(b.xmsczy,'审查',''),'人防','人防') as xmsczy,c.xm,a.scr_sf
        from scgl_rwfp as a
        left join scgl_scjlb as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and a.scr_sf = b.scr_sf and b.sclc = 1 and b.sjzt <> 50  and b.Sclx=a.Sclx
        left join jggl_scry  as c on a.scr_ID = c.scrID
        where a.xmid = t.xmid 
        ) as t FOR XML PATH('')
            ),1,1,'')  
    FROM scgl_rwfp  as t
    LEFT JOIN scgl_scjlb as t1 on t.xmid = t1.xmid and t.xmsczy_com = t1.xmsczy_com and t.scr_sf = t1.scr_sf and t1.sclc = 1  and t1.Sclx=t.Sclx
    WHERE t1.sjzt <> 50 
    GROUP BY t.xmid
 ) as bb on aa.xmid = bb.xmid 
    ";

            //复审第二轮审查
            if (xmbz == 16 || xmbz == 0)
                sql += @" union all
select aa.*,bb.sczj as ry from (
      SELECT 16 as xmbz, '复审第二轮审查'as DataState,a.xmid ,'复审第2轮' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
      c.sc_jsrq as tjsj,15.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm
      FROM 
      scgl_xmxx as a
      LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=2
      LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
      WHERE a.state=0 and c.DataState=100 and c.sc_sjzt=0)as aa
LEFT JOIN
 (
    SELECT t.xmid,sczj= stuff((
        select ', '+t.xmsczy+':' + xm + case  when t.scr_sf = '0' then '[汇总]' else ''  end 
        from
        (
        select b.xmid,b.xmsczy_com,REPLACE(REPLACE(b.xmsczy,'审查',''),'人防','人防') as xmsczy,c.xm,a.scr_sf
        from scgl_rwfp as a
        left join scgl_scjlb as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and a.scr_sf = b.scr_sf and b.sclc = 2 and b.sjzt <> 50  and b.Sclx=a.Sclx
        left join jggl_scry  as c on a.scr_ID = c.scrID
        where a.xmid = t.xmid 
        ) as t FOR XML PATH('')
            ),1,1,'')  
    FROM scgl_rwfp  as t
    LEFT JOIN scgl_scjlb as t1 on t.xmid = t1.xmid and t.xmsczy_com = t1.xmsczy_com and t.scr_sf = t1.scr_sf and t1.sclc = 2  and t1.Sclx=t.Sclx
    WHERE t1.sjzt <> 50 
    GROUP BY t.xmid
 ) as bb on aa.xmid = bb.xmid 
     ";

            //复审第三轮审查
            if (xmbz == 17 || xmbz == 0)
                sql += @" union all
select aa.*,bb.sczj as ry from (
      SELECT 17 as xmbz, '复审第三轮审查'as DataState,a.xmid ,'复审第3轮' as sclc,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,
      c.sc_jsrq as tjsj,15.5 as yworkhour,null as blqx,a.isxsjscx,a.xmssjg,a.Isexempt,ISNULL(a.Sfbgxm,'0') as Sfbgxm
      FROM 
      scgl_xmxx as a
      LEFT JOIN scgl_sclc as c on a.xmid=c.xmid and c.sclc=3
      LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
      WHERE a.state=0 and c.DataState=100 and c.sc_sjzt=0)as aa
LEFT JOIN
 (
    SELECT t.xmid,sczj= stuff((
        select ', '+t.xmsczy+':' + xm + case  when t.scr_sf = '0' then '[汇总]' else ''  end 
        from
        (
        select b.xmid,b.xmsczy_com,REPLACE(REPLACE(b.xmsczy,'审查',''),'人防','人防') as xmsczy,c.xm,a.scr_sf
        from scgl_rwfp as a
        left join scgl_scjlb as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and a.scr_sf = b.scr_sf and b.sclc = 3 and b.sjzt <> 50  and b.Sclx=a.Sclx
        left join jggl_scry  as c on a.scr_ID = c.scrID
        where a.xmid = t.xmid 
        ) as t FOR XML PATH('')
            ),1,1,'')  
    FROM scgl_rwfp  as t
    LEFT JOIN scgl_scjlb as t1 on t.xmid = t1.xmid and t.xmsczy_com = t1.xmsczy_com and t.scr_sf = t1.scr_sf and t1.sclc = 3  and t1.Sclx=t.Sclx
    WHERE t1.sjzt <> 50 
    GROUP BY t.xmid
 ) as bb on aa.xmid = bb.xmid 
     ";
            // Closes the union and keeps only rows whose jssj is already before the current time.
            // Each kept row is left-joined to any recorded overdue reason with the same xmid and
            // xmbz, and to the user named in tj_jbr. Rows with isxsjscx equal to -1 are dropped,
            // and so are rows where it is NULL, since NULL != -1 is not true.
            sql += @" ) as t
) as tt where jssj<GETDATE() ) as ttt 
Left join scgl_cqxmReason as t1 on ttt.xmid=t1.xmid and ttt.xmbz=t1.xmbz
Left join g_user as t2 on t1.tj_jbr=t2.userid
where isxsjscx!=-1 ";
            // For a work user whose jgID equals Scjg.JD_QLY, the rows are limited to xmssjg = 1.
            // Other users see every organisation.
            if (workUser.jgID == Scjg.JD_QLY)
                sql += " and xmssjg = 1";

            // The statement ends in the outermost WHERE, after the isxsjscx and optional xmssjg
            // conditions. Anything GetSearchClause appends therefore applies to the joined,
            // already-filtered rows.
            DataUtility.GetSearchClause(list, paramCol, ref sql);
            // The outer select has no ORDER BY, so ordering of the page comes only from the
            // orderby string passed to the DB call.
            return DB.ExeSqlForDataTable(sql, paramCol, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        //创建超期原因表
        public DataTable GetSchemaCqxmReason()
        {
            // WHERE 1=2 matches no rows, so the table comes back empty but carries the full column
            // layout of scgl_cqxmReason. Callers can add new reason rows to it.
            string sql = "select * from scgl_cqxmReason where 1=2";
            // No parameters are needed; the returned table is named "dt".
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        //获取最大ID
        public int GetCqxmReasonID()
        {
            // The next ID is the current maximum plus one. For example, a maximum of 41 gives 42.
            string sql = "select max(cqxmReasonID) from scgl_cqxmReason";
            // If the call returns null, Convert.ToInt32 yields 0 and the ID becomes 1. If it
            // returns DBNull.Value, Convert.ToInt32 throws InvalidCastException instead.
            int ctLxrID = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return ctLxrID;
        }

        //提交geg超期修改内容
        public void SubmitCqxmReason(DataTable dt)
        {
            // The select text names scgl_cqxmReason and its columns for DB.Update, and WHERE 1=2
            // keeps it from reading any existing rows. dt is expected to have the layout from
            // GetSchemaCqxmReason.
            string strSql = "select * from scgl_cqxmReason where 1=2";
            // How rows are inserted or changed is left to DB.Update. This method adds nothing to
            // the table and returns nothing.
            DB.Update(strSql, null, dt);
        }

        /// <summary>
        /// 读超期原因
        /// </summary>
        public DataTable ReadcqxmReason(string xmid, string xmbz)
        {
            // Both values go in as parameters rather than text, so the SQL stays fixed whatever
            // the caller passes.
            SqlParameterCollection paramCol = DB.CreateSqlParameterCollection();
            paramCol.Add("@xmid", xmid);
            paramCol.Add("@xmbz", xmbz);
            // Filters on the same xmid/xmbz pair that RetrieveJscx uses to attach a reason. It can
            // return several rows if several reasons exist for one project and stage.
            string strSql = @" SELECT a.* FROM scgl_cqxmReason as a 
                            where a.xmid = @xmid and a.xmbz=@xmbz ";
            // Returns an empty "dt" table when no reason has been recorded.
            return DB.ExeSqlForDataTable(strSql, paramCol, "dt");
        }
    }




}
