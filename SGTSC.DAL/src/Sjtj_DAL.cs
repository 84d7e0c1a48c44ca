/*
 * Builds the review-statistics project listing from scgl_xmxx, joined to code-table captions, the
 * project's current review round and its round-0 row, plus per-project counts of distinct opinions
 * in two categories. RetrieveSjtjList returns one page with the total count, while ExcelSjtjList
 * returns every matching row. Both carry the same SQL text and the same filtering steps, so a
 * change to one query generally has to be copied into the other. DB must be assigned before either
 * method is called.
 */
using System.Collections.Generic;
using System.Linq;
using Bigdesk8.Data;
using System.Data;

namespace SGTSC.DAL
{
    public class Sjtj_DAL
    {
        public DBOperator DB { get; set; }

        /// <summary>
        /// Paged variant: pageSize and pageIndex choose the slice, orderby is passed to the
        /// executor for ordering the wrapped result t, and allRecordCount receives the total from
        /// ExeSqlForDataTable.
        /// </summary>
        public DataTable RetrieveSjtjList(List<IDataItem> list, int pageSize, int pageIndex, string orderby,out int allRecordCount,AppUser workUser)
        {
            // col collects the parameters that GetSearchClause adds, and it is handed to the
            // executor together with the query.
            SqlParameterCollection col = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // The inner query t exposes derived columns that the filters in list can refer to by
            // name. The d join fixes round 0, and because WHERE requires d.DataState = 100,
            // projects without such a row drop out. Examples: sclc 0 gives '一审' and sclc 2 gives
            // '复审第2轮'. sfzg is '' for round 0 with sc_sjzt '0', '一审通过' when scjl is 100 or 70 at
            // round 0, '已整改' for the same scjl in a later round, and '整改中' otherwise. XmDataState
            // checks Isexempt first, then jsfwsfzz, then Isjsfwxm.
            string sql = @"   
select * from 
(     
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.Isexempt,a.jsfwsfzz,a.schgsbh,a.gczlb_com,ISNULL(a.Sfbgxm,'0') as Sfbgxm,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.sjdj_com,a.lsjzdj,a.jnmb,isnull(a.DrawingType,'PDF') as DrawingType,a.yh_jg,a.yh_rq,
    case when ISNULL(a.Isexempt,'0')='1' then 'Hmxm' when ISNULL(a.jsfwsfzz,'0')='1' then 'Zzxm'when ISNULL(a.Isjsfwxm,'0')='1' then 'Jsfwxm' else 'Scxm' end as XmDataState,d.sc_jsrq,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.lslx,a.gcgk,a.qtkzsnyly,c.sc_sjzt,
    c.scjl,case a.gclb_com when 'FJ' then b1.CodeInfo else '' end as fjgczlb,case a.gclb_com when 'SZ' then b1.CodeInfo else '' end as szgczlb,(isnull(b2.codeinfo,'') + ' ' + isnull(b3.codeinfo,'')) as ssdq,b4.CodeInfo as sjdj,case when a.gclb_com= 'XFZX' and d.scjl!=80 then d.yjsffrq
     when a.gclb_com='LSTZ' then c.yjsffrq when a.gclb_com!='XFZX' and a.gclb_com!='LSTZ' then a.schg_hgsffrq else '' end as sctgrq,case a.gclb_com when 'FJ' then a.gczlb_com else '' end as fjgczlb_com,case a.gclb_com when 'SZ' then a.gczlb_com else '' end as szgczlb_com,a.ssds_com,a.ssqx_com,e.WFQTS as WfqtCount,f.WFQBS as WfqbCount,
     case when c.sclc = 0 and c.sc_sjzt = '0' then '' when (c.scjl = '100' or c.scjl='70' )and c.sclc =0 then '一审通过' when (c.scjl = '100' or c.scjl='70' )and c.sclc >0 then '已整改' else '整改中' end as sfzg,a.xmssjg   
    FROM scgl_xmxx as a
    LEFT join SGTSC_Code AS b  on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT join SGTSC_Code AS b1 on a.gclb_com = b1.ParentCode and a.gczlb_com = b1.Code and b1.CodeType = '工程子类别'
    LEFT JOIN SGTSC_Code AS b2 on a.ssds_com = b2.Code AND b2.CodeType = '所属地市'
    LEFT JOIN SGTSC_Code AS b3 on a.ssqx_com = b3.Code AND b3.CodeType = '所属区县'
    LEFT JOIN SGTSC_Code AS b4 on a.sjdj_com = b4.Code and b4.CodeType = '设计等级'
    LEFT join scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    LEFT join scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
	LEFT join (
	select  xmid ,Sum(WFQTS) as WFQTS  from (
	    select dtgcID,COUNT(distinct scyjbID) as WFQTS from scgl_scyjb  
		where scyjfl_com = 'qzxtw' and sfjryjs = '1' and scr_sf = '0' 
		group by dtgcID
		) as tt,scgl_xmdtgc where tt.dtgcID=scgl_xmdtgc.dtgcID 
	group by xmid
	)as e on a.xmid=e.xmid
	LEFT join (
	select  xmid ,Sum(WFQBS) as WFQBS  from (
	    select dtgcID,COUNT(distinct scyjbID) as WFQBS from scgl_scyjb  
		where scyjfl_com = 'qzxbz' and sfjryjs = '1' and scr_sf = '0' 
		group by dtgcID
		) as tt,scgl_xmdtgc where tt.dtgcID=scgl_xmdtgc.dtgcID 
	group by xmid
	)as f on a.xmid=f.xmid
where d.DataState= 100 and a.state = 0 
) as t where 1=1  ";
            // Only a user whose jgID is Scjg.广州分中心 is limited to xmssjg = 1, and no xmssjg
            // condition is added for anyone else. The clause can start with ' and' because the
            // query ends in 'where 1=1'.
            if (workUser.jgID == Scjg.广州分中心)
            {
                sql += " and xmssjg = 1";
            }
            // sql is passed by ref together with col so the items in list can extend the WHERE
            // clause. This step must run after the xmssjg clause and before execution.
            DataUtility.GetSearchClause(list, col, ref sql);
            return DB.ExeSqlForDataTable(sql, col, "t", orderby, pageSize, pageIndex, out allRecordCount);        
        }


        /// <summary>
        /// Export variant with no paging and no count, returning all matching rows as table 'dt'.
        /// </summary>
        public DataTable ExcelSjtjList(List<IDataItem> list,AppUser workUser)
        {
            SqlParameterCollection col = DB.CreateSqlParameterCollection();
            // Same query as RetrieveSjtjList. sctgrq takes d.yjsffrq for XFZX when round-0 scjl is
            // not 80, c.yjsffrq for LSTZ, a.schg_hgsffrq for any other category, and '' otherwise
            // (for example XFZX with d.scjl 80, or a null gclb_com). WfqtCount and WfqbCount add
            // up, over a project's scgl_xmdtgc rows, the distinct scyjbID counts in categories
            // 'qzxtw' and 'qzxbz', and they are NULL for projects that have none.
            string sql = @"   
select * from 
(     
    SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.Isexempt,a.jsfwsfzz,a.schgsbh,a.gczlb_com,ISNULL(a.Sfbgxm,'0') as Sfbgxm,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.sjdj_com,a.lsjzdj,a.jnmb,isnull(a.DrawingType,'PDF') as DrawingType,a.yh_jg,a.yh_rq,
    case when ISNULL(a.Isexempt,'0')='1' then 'Hmxm' when ISNULL(a.jsfwsfzz,'0')='1' then 'Zzxm'when ISNULL(a.Isjsfwxm,'0')='1' then 'Jsfwxm' else 'Scxm' end as XmDataState,d.sc_jsrq,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.lslx,a.gcgk,a.qtkzsnyly,c.sc_sjzt,
    c.scjl,case a.gclb_com when 'FJ' then b1.CodeInfo else '' end as fjgczlb,case a.gclb_com when 'SZ' then b1.CodeInfo else '' end as szgczlb,(isnull(b2.codeinfo,'') + ' ' + isnull(b3.codeinfo,'')) as ssdq,b4.CodeInfo as sjdj,case when a.gclb_com= 'XFZX' and d.scjl!=80 then d.yjsffrq
     when a.gclb_com='LSTZ' then c.yjsffrq when a.gclb_com!='XFZX' and a.gclb_com!='LSTZ' then a.schg_hgsffrq else '' end as sctgrq,case a.gclb_com when 'FJ' then a.gczlb_com else '' end as fjgczlb_com,case a.gclb_com when 'SZ' then a.gczlb_com else '' end as szgczlb_com,a.ssds_com,a.ssqx_com,e.WFQTS as WfqtCount,f.WFQBS as WfqbCount,
    case when c.sclc = 0 and c.sc_sjzt = '0' then '' when (c.scjl = '100' or c.scjl='70' )and c.sclc =0 then '一审通过' when (c.scjl = '100' or c.scjl='70' )and c.sclc >0 then '已整改' else '整改中' end as sfzg,a.xmssjg      
    FROM scgl_xmxx as a
    LEFT join SGTSC_Code AS b  on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT join SGTSC_Code AS b1 on a.gclb_com = b1.ParentCode and a.gczlb_com = b1.Code and b1.CodeType = '工程子类别'
    LEFT JOIN SGTSC_Code AS b2 on a.ssds_com = b2.Code AND b2.CodeType = '所属地市'
    LEFT JOIN SGTSC_Code AS b3 on a.ssqx_com = b3.Code AND b3.CodeType = '所属区县'
    LEFT JOIN SGTSC_Code AS b4 on a.sjdj_com = b4.Code and b4.CodeType = '设计等级'
    LEFT join scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    LEFT join scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
	LEFT join (
	select  xmid ,Sum(WFQTS) as WFQTS  from (
	    select dtgcID,COUNT(distinct scyjbID) as WFQTS from scgl_scyjb  
		where scyjfl_com = 'qzxtw' and sfjryjs = '1' and scr_sf = '0' 
		group by dtgcID
		) as tt,scgl_xmdtgc where tt.dtgcID=scgl_xmdtgc.dtgcID 
	group by xmid
	)as e on a.xmid=e.xmid
	LEFT join (
	select  xmid ,Sum(WFQBS) as WFQBS  from (
	    select dtgcID,COUNT(distinct scyjbID) as WFQBS from scgl_scyjb  
		where scyjfl_com = 'qzxbz' and sfjryjs = '1' and scr_sf = '0' 
		group by dtgcID
		) as tt,scgl_xmdtgc where tt.dtgcID=scgl_xmdtgc.dtgcID 
	group by xmid
	)as f on a.xmid=f.xmid
where d.DataState= 100 and a.state = 0 
) as t where 1=1  ";
            if (workUser.jgID == Scjg.广州分中心)
            {
                sql += " and xmssjg = 1";
            }
            DataUtility.GetSearchClause(list, col, ref sql);
            return DB.ExeSqlForDataTable(sql, col, "dt");
        }
    }
}
