/*
 * Selects projects from scgl_xmxx that pass a fixed eligibility filter and reads or updates their
 * records through the DBOperator held in DB. GetDataExchangeCount and RetrieveDataExchage wrap the
 * same eligibility subquery in alias t: the first returns the row count, optionally narrowed by
 * transfer state, and the second returns one sorted page. Separate readers return, for one xmid,
 * per-specialty review rows, rows from SGTSC_SCXM_HTBA and a full project record. The
 * parameterless project reader returns every eligible project whose transfer state is still 0.
 * Both project readers fill three empty placeholder columns in memory by mapping category and
 * subcategory codes to text.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bigdesk8.Data;
using Bigdesk8;

namespace SGTSC.DAL
{
    /// <summary>
    /// Has no state of its own besides DB. Each method builds its SQL text per call, so calls do
    /// not depend on one another except that submitChangeXmxx writes back to the same table that
    /// ReadOnlyXmxx reads.
    /// </summary>
    public class  SjtsToWxt_DAL
    {
        /// <summary>
        /// Must be assigned before any method runs, since each method calls into it directly.
        /// </summary>
        public DBOperator DB {get;set;} 
        /// <summary>
        /// Counts rows of the same subquery that RetrieveDataExchage pages through, so the two SQL
        /// strings must be edited together to keep count and page consistent. A type of "wts" keeps
        /// rows whose dataTransToWxt_sjzt is 0, and "yts" keeps rows where it is 100. Any other
        /// value, including null, adds no state filter.
        /// </summary>
        public int GetDataExchangeCount(List<IDataItem> list,string type)
        {
            SqlParameterCollection sqlParams = DB.CreateSqlParameterCollection(); 
             // A project qualifies by any of three paths. The first is schg_sjzt = 100. The second
             // is exempt, yh_jg '未抽中' and a first-round row b (sclc 0) with DataState 100. The
             // third is exempt, yh_jg '抽中' and a current-round row d (matched on a.sclc) with scjl
             // 100 or 70 and yjsffsjzt 100. Further conditions fix five category codes, exclude
             // subcategory 29, require a review date after a fixed cutoff, fix ssds_com and
             // require Sfbgxm other than '1'.
             string sqlText = @"
SELECT COUNT(*) FROM 
(
       SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
           isnull(a.DrawingType,'PDF') as DrawingType,a.DataTransToWxtState ,a.DataTransToWxtDate,b.sc_jsrq,a.sclc as sclc_com,a.dataTransToWxt_sjzt,case when a.DataTransToWxtState=1 then '推送成功' else '推送失败' end as DataTransJG 
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid and a.sclc=d.sclc 
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    WHERE  a.state=0 and (a.schg_sjzt=100 or (b.DataState = 100 and a.Isexempt=1 and a.yh_jg='未抽中' ) or ((d.scjl=100 or d.scjl=70) and d.yjsffsjzt=100 and a.Isexempt=1 and a.yh_jg='抽中' ))and a.gclb_com in ('fk','sk','fj','sz','zx') and (gczlb_com is null or gczlb_com!=29) and (b.sc_jsrq>'2022-1-1' or a.schg_hgsffrq>'2022-1-1') and a.ssds_com='320100' and ISNULL(a.Sfbgxm,'0')<>'1'
) AS t WHERE 1=1";
            // Runs before GetSearchClause, so the state filter follows 'WHERE 1=1' directly. Every
            // appended condition starts with "and" and refers to the subquery's output columns.
            switch (type)
            {
                case "wts":
                    sqlText += " and t.dataTransToWxt_sjzt = 0 ";
                    break;
                case "yts":
                    sqlText += " and t.dataTransToWxt_sjzt = 100 ";
                    break;
                
            }
            // sqlText is passed by ref so the search items in list can be appended to it, with
            // their values going into sqlParams.
            DataUtility.GetSearchClause(list, sqlParams, ref sqlText);
            // The scalar count arrives as text; int.Parse throws if that text is null or not an
            // integer.
            return int.Parse(DB.ExeSqlForString(sqlText, sqlParams));
        }
        /// <summary>
        /// Returns one page of the eligible projects under the same filter as GetDataExchangeCount,
        /// but without the type switch. Any narrowing by transfer state comes only from the search
        /// items in list. allRecordCount is filled by DB.ExeSqlForDataTable.
        /// </summary>
        public DataTable RetrieveDataExchage(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection sqlParams = DB.CreateSqlParameterCollection();
            // DataTransJG reads '推送成功' only when DataTransToWxtState is 1; any other value,
            // including NULL, gets the other label. DrawingType falls back to 'PDF' when the
            // stored value is NULL.
            string sqlText = @"
SELECT * FROM 
(
     SELECT a.xmid,a.xmmc,a.bjbh,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
           isnull(a.DrawingType,'PDF') as DrawingType,a.DataTransToWxtState,a.DataTransToWxtDate,a.dataTransToWxt_sjzt,b.sc_jsrq,a.sclc as sclc_com,case when a.DataTransToWxtState=1 then '推送成功' else '推送失败' end as DataTransJG  
    FROM scgl_xmxx as a
    LEFT JOIN scgl_sclc AS b on a.xmid=b.xmid and b.sclc=0
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid and a.sclc=d.sclc 
    LEFT JOIN SGTSC_Code  as c ON a.gclb_com = c.Code and c.CodeType = '工程类别'
    WHERE  a.state=0 and (a.schg_sjzt=100 or (b.DataState = 100 and a.Isexempt=1 and a.yh_jg='未抽中' ) or ((d.scjl=100 or d.scjl=70) and d.yjsffsjzt=100 and a.Isexempt=1 and a.yh_jg='抽中' ))and a.gclb_com in ('fk','sk','fj','sz','zx') and (gczlb_com is null or gczlb_com!=29) and (b.sc_jsrq>'2022-1-1' or a.schg_hgsffrq>'2022-1-1') and a.ssds_com='320100' and ISNULL(a.Sfbgxm,'0')<>'1'
) AS t WHERE 1=1 ";
            DataUtility.GetSearchClause(list, sqlParams, ref sqlText);
            // Precondition: list must hold a dataTransToWxt_sjzt item that is an IShowDataItem,
            // because the next line casts it and reads ItemData.
            var tempList = DataUtility.GetDataItem(list, "dataTransToWxt_sjzt");
            // The sort is decided here from that filter value and overwrites the orderby argument.
            // "0" sorts by first-round finish date sc_jsrq, newest first. Any other value sorts by
            // DataTransToWxtDate, newest first.
            if (((IShowDataItem)tempList).ItemData == "0")
            {
               orderby= " sc_jsrq desc ";
            }
            else
            {
                orderby = " DataTransToWxtDate desc ";
            }
            // The orderby columns are names from the subquery output, which is exposed to the
            // paging call under alias "t".
            return DB.ExeSqlForDataTable(sqlText, sqlParams,"t",orderby,pageSize,pageIndex,out allRecordCount);

        }
        /// <summary>
        /// Returns per-specialty review rows for one project. Each row carries figures from
        /// SGTSC_XmZy_Relation and two reviewer names. Only task rows with scr_sf 0 and Sclx
        /// '施工图审查' are the base rows. Joins b and c re-find the same project and specialty with
        /// scr_sf '1' and '2', and their people's names come from jggl_scry as dyscr and descr.
        /// </summary>
        public DataTable ReadSgtscscqkInfo(string xmid)
        {
            SqlParameterCollection sqlParams = DB.CreateSqlParameterCollection();
            // The two UNION halves differ only in how relation row f is matched. Projects whose
            // gclb_com is not 'SK' match xmsczy_com to ZYBH exactly. 'SK' projects compare only
            // the last two characters, so 'AB12' would match 'CD12'. The f.ItemID and h.gclb_com
            // conditions drop task rows without a relation or project row. UNION also removes
            // duplicate rows across halves. sjdwguid takes kcdw_ID for 'fk'/'sk' and sjdw_ID
            // otherwise.
            string sqlText = @"
 select distinct case when h.gclb_com in ('fk','sk') then h.kcdw_ID else h.sjdw_ID end as sjdwguid,f.WFQBS as wfqbs,f.FXYZAQYHS as yzaqyhs,d.xm as dyscr,''as danweiguid,f.ZYFZRXM as zyfzr,a.xmid as projectguid,f.WFQTS as wfqts,e.xm as descr,(select year(getdate())) as yearflag,f.TZSJRXM as zysjr,f.ZYMC as sczy,f.ZYMC as zymc,f.ZYFZRID as zyfzrIDcard,f.TZSJRID as zysjrIDcard,f.DJKCQTS as djkc,f.JKZHQTS as jkzh,f.DJCLQTS as djcl,f.CSKCQTS as cskc,
	f.JZSJQTS as jzsj,f.JZFHQTS as jzfh,f.JZJNQTS as jzjn,f.JZSBQTS as jzsb,f.KCDJJCQTS as kdjjc,f.JGSJQTS as jgsj,f.FWKZSJQTS as fwkzsj,f.JGJDJGQTS as jgjdjg,f.CSPSGSQTS as csgsps,f.CSGRQTS as csgr,f.CZRQQTS as czrq,f.CSGGJTQTS as csggjt,f.CSDLQTS as csdl,f.CSQLQTS as csql,f.CSHJWSQTS as cshjws,f.CSYLLHQTS as csyllh,a.rwfpID as ywuuid,'示例图纸评审机构'as lyxt
    from scgl_rwfp as a
    left join scgl_rwfp as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf= '1'
    left join scgl_rwfp as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf= '2'
    left join jggl_scry as d  on b.scr_ID = d.scrID
    left join jggl_scry as e  on c.scr_ID = e.scrID
    left join SGTSC_XmZy_Relation as f on a.xmid = f.XMGuid and a.xmsczy_com = f.ZYBH
    left join jggl_scryzy as g on a.scr_ID = g.scrID 
	left join scgl_xmxx as h on a.xmid = h.xmid 
	where a.xmid=@xmid and h.gclb_com <> 'SK' AND a.Sclx = '施工图审查' and a.scr_sf=0 and  f.ItemID is not null
UNION
select distinct case when h.gclb_com in ('fk','sk') then h.kcdw_ID else h.sjdw_ID end as sjdwguid,f.WFQBS as wfqbs,f.FXYZAQYHS as yzaqyhs,d.xm as dyscr,''as danweiguid,f.ZYFZRXM as zyfzr,a.xmid as projectguid,f.WFQTS as wfqts,e.xm as descr,(select year(getdate())) as yearflag,f.TZSJRXM as zysjr,f.ZYMC as sczy,f.ZYMC as zymc,f.ZYFZRID as zyfzrIDcard,f.TZSJRID as zysjrIDcard,f.DJKCQTS as djkc,f.JKZHQTS as jkzh,f.DJCLQTS as djcl,f.CSKCQTS as cskc,
	f.JZSJQTS as jzsj,f.JZFHQTS as jzfh,f.JZJNQTS as jzjn,f.JZSBQTS as jzsb,f.KCDJJCQTS as kdjjc,f.JGSJQTS as jgsj,f.FWKZSJQTS as fwkzsj,f.JGJDJGQTS as jgjdjg,f.CSPSGSQTS as csgsps,f.CSGRQTS as csgr,f.CZRQQTS as czrq,f.CSGGJTQTS as csggjt,f.CSDLQTS as csdl,f.CSQLQTS as csql,f.CSHJWSQTS as cshjws,f.CSYLLHQTS as csyllh,a.rwfpID as ywuuid,'示例图纸评审机构'as lyxt
    from scgl_rwfp as a
    left join scgl_rwfp as b on a.xmid = b.xmid and a.xmsczy_com = b.xmsczy_com and b.scr_sf= '1'
    left join scgl_rwfp as c on a.xmid = c.xmid and a.xmsczy_com = c.xmsczy_com and c.scr_sf= '2'
    left join jggl_scry as d  on b.scr_ID = d.scrID
    left join jggl_scry as e  on c.scr_ID = e.scrID
    left join SGTSC_XmZy_Relation as f on a.xmid = f.XMGuid and right(a.xmsczy_com,2) = right(f.ZYBH,2)
    left join jggl_scryzy as g on a.scr_ID = g.scrID 
	left join scgl_xmxx as h on a.xmid = h.xmid 
	where a.xmid=@xmid and h.gclb_com = 'SK' AND a.Sclx = '施工图审查' and a.scr_sf=0 and  f.ItemID is not null

";
            // The single @xmid parameter is used by both halves of the UNION.
            sqlParams.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sqlText, sqlParams, "dt");
        }
        /// <summary>
        /// Returns the SGTSC_SCXM_HTBA rows for one project, renamed to the output field names.
        /// DISTINCT collapses identical rows. Both projectguid and ywuuid carry XMGuid, and
        /// yearflag is the database server's current year.
        /// </summary>
        public DataTable ReadSgtsckcsjdwInfo(string xmid)
        {
            SqlParameterCollection sqlParams = DB.CreateSqlParameterCollection();
            string sqlText = @"
select distinct XMFZR as xmfzrname,'' as danweiguid,TYSHXYDM as dwcode,XMGuid as projectguid,SFZH as xmfzridcard,(select year(getdate())) as yearflag,DWSJDJ_TXT as zzdj,KCSJDW as dwname,XMFZRZYMC as cszy ,XMGuid as ywuuid,'示例图纸评审机构'as lyxt
from SGTSC_SCXM_HTBA 
where XMGuid=@xmid
";
            sqlParams.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sqlText, sqlParams, "dt");
        }
        /// <summary>
        /// Returns the project record for one xmid, then fills the in-memory columns sbgclb, gclb
        /// and gclb2 from gclb_com and gczlb_com. These filled values are not written back to the
        /// database.
        /// </summary>
        public DataTable ReadSgtprojectInfo(string xmid)
        {
            
                SqlParameterCollection sqlParams = DB.CreateSqlParameterCollection();
                // Joins b through f pick review rounds 0 to 4 so each round's dates land in
                // separate columns, and p is the current round from a.sclc. Subquery o sums
                // sfcxgc_com for this project. iscgcx is 0 only when that sum is 0, so a project
                // with no scgl_xmdtgc rows (NULL sum) gets 1. cstgdate uses p.yjsffrq for exempt
                // '抽中', b.sc_jsrq for exempt '未抽中', and is otherwise NULL. The '' columns exist so
                // the loop can assign them, because a DataRow indexer throws for an unknown
                // column.
                string sqlText = @"
select a.jsdw_mc as jsdwname,a.jsdw_lxr as jsdwlxr,a.jsdw_lxryddh as jsdwlxdh ,convert(varchar(100),b.yjsffrq,20) as cscyjdate,'' as danweiguid,case a.yh_jg when '抽中' then '1' else '0' end as iscz,case a.jnmb when '1' then '无' when '0' then '其他' else a.jnmb end as jnmb,
a.tze as ztze,a.qtkzsnyly as lykzszyqk,a.ssqx_com,g.CodeInfo as ssqxname,convert(varchar(100),a.schg_hgsffrq,20) as schgsdydate,a.jsdw_lxryddh as bsdwphone,h.CodeInfo as ssdsname,'' as ghxkzh,case a.sclc when 0 then '一次审查合格' else '经复审后合格' end as scjl,i.zzjgdm as jsdwcode,
'示例图纸评审机构'as xxshjg,convert(varchar(100),d.yjsffrq,20) as eccsyjdate,convert(varchar(100),e.yjsffrq,20) as sccsyjdate,convert(varchar(100),e.tz_scrq,20) as scqyhfdate,convert(varchar(100),f.yjsffrq,20) as siccsyjdate,convert(varchar(100),f.tz_scrq,20) as sicqyhfdate,a.xmdz as address,convert(varchar(100),c.yjsffrq,20) as yccsyjdate,convert(varchar(100),b.sc_jsrq,20) as jsdate,a.sclc as fscs,
(select year(getdate())) as yearflag,a.xmmc as projectname,a.gcgk as xmgk,convert(varchar(100),b.sc_jsrq,20) as sjdate,a.jzmj as buildarea,j.CodeInfo as xmgm,a.ssqx_com as ssqxcode,q.UserName as xxshr,a.kcdw_mc as kcdwname,k.tyshxydm as kcdwcode,a.sjdw_mc as sjdw,m.tyshxydm as sjdwcode,
a.ssds_com as ssdscode,a.schgsbh as schgsbh,a.jsdw_lxr as bsdwlxr,a.prjNum as lxxmbh,case when a.Isexempt=1 and a.yh_jg='抽中' then convert(varchar(100),p.yjsffrq,20) when a.Isexempt=1 and a.yh_jg='未抽中' then convert(varchar(100),b.sc_jsrq,20) else null end as cstgdate,(h.CodeInfo+g.CodeInfo)as xmsd,
convert(varchar(100),p.sc_hzrq,20) as sctgdate,convert(varchar(100),d.tz_scrq,20) as ecqyhfdate,'' as gclb,'' as gclb2,'' as sbgclb,convert(varchar(100),c.tz_scrq,20) as ycqyhfdate,0 as isbim,case when o.sfcxgc=0 then 0 else 1 end as iscgcx,a.lsjzdj as islsxj,a.xmid as ywuuid,'示例图纸评审机构'as lyxt,
(cast(ISNULL(a.Isexempt,0) as nvarchar(10))) as isms,a.gclb_com,a.gczlb_com,case when a.Isexempt=1 and a.yh_jg='未抽中' then null else '通过' end as scresult
from scgl_xmxx as a
left join scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
left join scgl_sclc as c on a.xmid=c.xmid and c.sclc=1
left join scgl_sclc as d on a.xmid=d.xmid and d.sclc=2
left join scgl_sclc as e on a.xmid=e.xmid and e.sclc=3
left join scgl_sclc as f on a.xmid=f.xmid and f.sclc=4
left join sgtsc_code as g on a.ssqx_com=g.Code and g.CodeType='所属区县'
left join sgtsc_code as h on a.ssds_com=h.Code and h.CodeType = '所属地市'
left join jsdw_qyjbqkb as i on a.jsdw_ID=i.qyId
left join sgtsc_code   as j on a.sjdj_com = j.Code and j.CodeType = '设计等级'
left join kcsjgl_qyjbqkb as k on a.kcdw_ID=k.qyID 
left join kcsjgl_qyjbqkb as m on a.sjdw_ID=m.qyID 
left join (select xmid,sum(CAST(ISNULL(sfcxgc_com,0)as int) )as sfcxgc from scgl_xmdtgc where xmid=@xmid group by xmid ) as o on a.xmid=o.xmid
left join scgl_sclc as p on a.xmid=p.xmid and a.sclc=p.sclc
left join g_User as q on b.js_jbr=q.UserID
where a.xmid=@xmid
 ";
                    sqlParams.Add("@xmid", xmid);

                    // An unknown xmid yields an empty table, which the loop skips and the method
                    // returns as is.
                    DataTable tempTable = DB.ExeSqlForDataTable(sqlText, sqlParams, "dt");


                    // Worked example: gclb_com 'ZX' with gczlb_com '26' gives gclb2 '建筑智能化工程' and
                    // gclb '建筑智能化专项工程', and sbgclb stays empty. 'JK' with '02' gives sbgclb
                    // '市政基础设施工程', gclb2 '深基坑' and gclb '深基坑工程'. The string comparisons are
                    // case-sensitive.
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        //遍历 工程专业
                        string gclb = Utilities.ToString2(tempTable.Rows[i]["gclb_com"]);
                        string gczlb = Utilities.ToString2(tempTable.Rows[i]["gczlb_com"]);
                        string gczlbTxt = string.Empty;
                        string gclbTxt = string.Empty;
                        string gclbJcfx = string.Empty;
                        // FJ always sets gclb. gclb2 stays empty unless the subcategory is 15, 16
                        // or 17.
                        if (gclb == "FJ")
                        {
                            switch (gczlb)
                            {
                                case "15":
                                    gczlbTxt = "居住建筑";
                                    break;
                                case "16":
                                    gczlbTxt = "公共建筑";
                                    break;
                                case "17":
                                    gczlbTxt = "工业建筑";
                                    break;
                            }
                            gclbJcfx = "房屋建筑工程";
                        }
                        else if (gclb == "FK")
                        {
                            // FK and SK produce identical texts and ignore gczlb_com.
                            gczlbTxt = "勘察工程";
                            gclbJcfx = "工程勘察";
                        }
                        else if (gclb == "SK")
                        {
                            gczlbTxt = "勘察工程";
                            gclbJcfx = "工程勘察";
                        }
                        else if (gclb == "SZ")
                        {
                            // SZ sets gclb for any subcategory. Only two-digit codes 01 to 10 fill
                            // gclb2, so '1' without the leading zero matches nothing.
                            switch (gczlb)
                            {
                                case "01":
                                    gczlbTxt = "城市给水";
                                    break;
                                case "02":
                                    gczlbTxt = "城市排水";
                                    break;
                                case "03":
                                    gczlbTxt = "城市道路";
                                    break;
                                case "04":
                                    gczlbTxt = "城市桥梁";
                                    break;
                                case "05":
                                    gczlbTxt = "城市隧道";
                                    break;
                                case "06":
                                    gczlbTxt = "城镇燃气";
                                    break;
                                case "07":
                                    gczlbTxt = "轨道交通";
                                    break;
                                case "08":
                                    gczlbTxt = "环境卫生";
                                    break;
                                case "09":
                                    gczlbTxt = "热力";
                                    break;
                                case "10":
                                    gczlbTxt = "综合管廊";
                                    break;
                            }
                            gclbJcfx = "市政基础设施工程";
                        }
                        else if (gclb == "ZX")
                        {
                            // Both texts are set inside the cases, so an unlisted ZX subcategory
                            // leaves gclb and gclb2 empty.
                            switch (gczlb)
                            {
                                case "25":
                                    gczlbTxt = "建筑幕墙工程";
                                    gclbJcfx = "建筑幕墙专项工程";
                                    break;
                                case "26":
                                    gczlbTxt = "建筑智能化工程";
                                    gclbJcfx = "建筑智能化专项工程";
                                    break;
                                case "27":
                                    gczlbTxt = "建筑装饰工程";
                                    gclbJcfx = "建筑装饰专项工程";
                                    break;
                                case "28":
                                    gczlbTxt = "轻型钢结构工程";
                                    gclbJcfx = "轻型钢结构专项工程";
                                    break;
                            }

                        }
                        else if (gclb == "JK")
                        {
                            // JK is the only branch that fills sbgclb, and only for subcategory 01
                            // or 02. gclb2 and gclb are set regardless.
                            switch (gczlb)
                            {
                                case "01":
                                    gclbTxt = "房屋建筑工程";
                                    break;
                                case "02":
                                    gclbTxt = "市政基础设施工程";
                                    break;

                            }
                            gczlbTxt = "深基坑";
                            gclbJcfx = "深基坑工程";
                        }

                        // A gclb_com outside these branches arrives with all three strings empty,
                        // so the placeholder columns stay empty.
                        tempTable.Rows[i]["sbgclb"] = gclbTxt;
                        tempTable.Rows[i]["gclb"] = gclbJcfx;
                        tempTable.Rows[i]["gclb2"] = gczlbTxt;
                    }
                    return tempTable;
          
        }
        /// <summary>
        /// Returns every stored column of the matching scgl_xmxx rows, without the renaming or
        /// joins the other readers apply.
        /// </summary>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection sqlParams = DB.CreateSqlParameterCollection();
            sqlParams.Add("@xmid", xmid);
            string sqlText = " SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sqlText, sqlParams, "dt");
        }
        /// <summary>
        /// Hands dtXmxx to DB.Update together with a select on scgl_xmxx. The 'where 1=2' makes
        /// that select match no rows, so the query supplies the table and column names rather than
        /// data.
        /// </summary>
        public void submitChangeXmxx(DataTable dtXmxx)
        {          
            string updateSql = "select * from scgl_xmxx where 1=2 ";
            DB.Update(updateSql, (SqlParameterCollection)null, dtXmxx);
        }

        /// <summary>
        /// Returns every project that passes the same eligibility filter as the list queries and
        /// also has dataTransToWxt_sjzt 0 and DataTransToWxtState other than 1. It then fills the
        /// placeholder columns as ReadSgtprojectInfo(string) does. Each row includes a.xmid so
        /// callers can tell projects apart.
        /// </summary>
        public DataTable ReadSgtprojectInfo()
        {
            SqlParameterCollection sqlParams = DB.CreateSqlParameterCollection();   
                // Here p, the current round, plays the role d has in the list queries. Subquery o
                // aggregates over all projects because no id is bound. In SQL, NULL != 1 is not
                // true, so rows whose DataTransToWxtState is NULL are also excluded.
                string sqlText = @"
select a.jsdw_mc as jsdwname,a.jsdw_lxr as jsdwlxr,a.jsdw_lxryddh as jsdwlxdh ,convert(varchar(100),b.yjsffrq,20) as cscyjdate,'' as danweiguid,case a.yh_jg when '抽中' then '1' else '0' end as iscz,case a.jnmb when '1' then '无' when '0' then '其他' else a.jnmb end as jnmb,
a.tze as ztze,a.qtkzsnyly as lykzszyqk,a.ssqx_com,g.CodeInfo as ssqxname,convert(varchar(100),a.schg_hgsffrq,20) as schgsdydate,a.jsdw_lxryddh as bsdwphone,h.CodeInfo as ssdsname,'' as ghxkzh,case a.sclc when 0 then '一次审查合格' else '经复审后合格' end as scjl,i.zzjgdm as jsdwcode,
'示例图纸评审机构'as xxshjg,convert(varchar(100),d.yjsffrq,20) as eccsyjdate,convert(varchar(100),e.yjsffrq,20) as sccsyjdate,convert(varchar(100),e.tz_scrq,20) as scqyhfdate,convert(varchar(100),f.yjsffrq,20) as siccsyjdate,convert(varchar(100),f.tz_scrq,20) as sicqyhfdate,a.xmdz as address,convert(varchar(100),c.yjsffrq,20) as yccsyjdate,convert(varchar(100),b.sc_jsrq,20) as jsdate,a.sclc as fscs,
(select year(getdate())) as yearflag,a.xmmc as projectname,a.gcgk as xmgk,convert(varchar(100),b.sc_jsrq,20) as sjdate,a.jzmj as buildarea,j.CodeInfo as xmgm,a.ssqx_com as ssqxcode,q.UserName as xxshr,a.kcdw_mc as kcdwname,k.tyshxydm as kcdwcode,a.sjdw_mc as sjdw,m.tyshxydm as sjdwcode,
a.ssds_com as ssdscode,a.schgsbh as schgsbh,a.jsdw_lxr as bsdwlxr,a.prjNum as lxxmbh,case when a.Isexempt=1 and a.yh_jg='抽中' then convert(varchar(100),p.yjsffrq,20) when a.Isexempt=1 and a.yh_jg='未抽中' then convert(varchar(100),b.sc_jsrq,20) else null end as cstgdate,(h.CodeInfo+g.CodeInfo)as xmsd,
convert(varchar(100),p.sc_hzrq,20) as sctgdate,convert(varchar(100),d.tz_scrq,20) as ecqyhfdate,'' as gclb,'' as gclb2,'' as sbgclb,convert(varchar(100),c.tz_scrq,20) as ycqyhfdate,0 as isbim,case when o.sfcxgc=0 then 0 else 1 end as iscgcx,a.lsjzdj as islsxj,a.xmid as ywuuid,'示例图纸评审机构'as lyxt,
(cast(ISNULL(a.Isexempt,0) as nvarchar(10))) as isms,a.gclb_com,a.gczlb_com,a.xmid,case when a.Isexempt=1 and a.yh_jg='未抽中' then null else '通过' end as scresult
from scgl_xmxx as a
left join scgl_sclc as b on a.xmid=b.xmid and b.sclc=0
left join scgl_sclc as c on a.xmid=c.xmid and c.sclc=1
left join scgl_sclc as d on a.xmid=d.xmid and d.sclc=2
left join scgl_sclc as e on a.xmid=e.xmid and e.sclc=3
left join scgl_sclc as f on a.xmid=f.xmid and f.sclc=4
left join sgtsc_code as g on a.ssqx_com=g.Code and g.CodeType='所属区县'
left join sgtsc_code as h on a.ssds_com=h.Code and h.CodeType = '所属地市'
left join jsdw_qyjbqkb as i on a.jsdw_ID=i.qyId
left join sgtsc_code   as j on a.sjdj_com = j.Code and j.CodeType = '设计等级'
left join kcsjgl_qyjbqkb as k on a.kcdw_ID=k.qyID 
left join kcsjgl_qyjbqkb as m on a.sjdw_ID=m.qyID 
left join (select xmid,sum(CAST(ISNULL(sfcxgc_com,0)as int) )as sfcxgc from scgl_xmdtgc group by xmid ) as o on a.xmid=o.xmid
left join scgl_sclc as p on a.xmid=p.xmid and a.sclc=p.sclc
left join g_User as q on b.js_jbr=q.UserID
where a.state=0 and (a.schg_sjzt=100 or (b.DataState = 100 and a.Isexempt=1 and a.yh_jg='未抽中' ) or ((p.scjl=100 or p.scjl=70) and p.yjsffsjzt=100 and a.Isexempt=1 and a.yh_jg='抽中' ))and a.gclb_com in ('fk','sk','fj','sz','zx') and (gczlb_com is null or gczlb_com!=29) and (b.sc_jsrq>'2022-1-1' or a.schg_hgsffrq>'2022-1-1')and a.dataTransToWxt_sjzt=0 and a.DataTransToWxtState!=1 and a.ssds_com='320100' and ISNULL(a.Sfbgxm,'0')<>'1' 
 ";

                // sqlParams stays empty because this query binds no parameters.
                DataTable tempTable = DB.ExeSqlForDataTable(sqlText, sqlParams, "dt");


                // This mapping duplicates the loop in ReadSgtprojectInfo(string); a change to one
                // copy needs the same change in the other to keep both readers' output alike.
                for (int i = 0; i < tempTable.Rows.Count; i++)
                {
              
                    string gclb = Utilities.ToString2(tempTable.Rows[i]["gclb_com"]);
                    string gczlb = Utilities.ToString2(tempTable.Rows[i]["gczlb_com"]);
                    string gczlbTxt = string.Empty;
                    string gclbTxt = string.Empty;
                    string gclbJcfx = string.Empty;
                    // The comparison is case-sensitive. The SQL lets 'fj', 'fk', 'sk', 'sz' and 'zx'
                    // through in either case, so the stored upper-case codes reach the loop as they are.
                    if (gclb == "FJ")
                    {
                        // As in the single-project reader, only subcategories 15 to 17 fill gclb2,
                        // while gclb is set for any FJ row.
                        switch (gczlb)
                        {
                            case "15":
                                gczlbTxt = "居住建筑";
                                break;
                            case "16":
                                gczlbTxt = "公共建筑";
                                break;
                            case "17":
                                gczlbTxt = "工业建筑";
                                break; 
                        }
                        gclbJcfx = "房屋建筑工程";
                    }
                    else if (gclb == "FK")
                    {
                        gczlbTxt = "勘察工程";
                        gclbJcfx = "工程勘察";
                    }
                    else if (gclb == "SK")
                    {
                        gczlbTxt = "勘察工程";
                        gclbJcfx = "工程勘察";
                    }
                    else if (gclb == "SZ")
                    {
                        // Codes must be two-digit strings with a leading zero to match.
                        switch (gczlb)
                        {
                            case "01":
                                gczlbTxt = "城市给水";
                                break;
                            case "02":
                                gczlbTxt = "城市排水";
                                break;
                            case "03":
                                gczlbTxt = "城市道路";
                                break;
                            case "04":
                                gczlbTxt = "城市桥梁";
                                break;
                            case "05":
                                gczlbTxt = "城市隧道";
                                break;
                            case "06":
                                gczlbTxt = "城镇燃气";
                                break;
                            case "07":
                                gczlbTxt = "轨道交通";
                                break;
                            case "08":
                                gczlbTxt = "环境卫生";
                                break;
                            case "09":
                                gczlbTxt = "热力";
                                break;
                            case "10":
                                gczlbTxt = "综合管廊";
                                break;
                        }
                        gclbJcfx = "市政基础设施工程";
                    }
                    else if (gclb == "ZX")
                    {
                        // An unlisted ZX subcategory leaves both gclb and gclb2 empty.
                        switch (gczlb)
                        {
                            case "25":
                                gczlbTxt = "建筑幕墙工程";
                                gclbJcfx = "建筑幕墙专项工程";
                                break;
                            case "26":
                                gczlbTxt = "建筑智能化工程";
                                gclbJcfx = "建筑智能化专项工程";
                                break;
                            case "27":
                                gczlbTxt = "建筑装饰工程";
                                gclbJcfx = "建筑装饰专项工程";
                                break;
                            case "28":
                                gczlbTxt = "轻型钢结构工程";
                                gclbJcfx = "轻型钢结构专项工程";
                                break;
                        }

                    }
                    else if (gclb == "JK")
                    {
                        // Only this branch writes sbgclb; for every other category it is reset to
                        // empty below.
                        switch (gczlb)
                        {
                            case "01":
                                gclbTxt = "房屋建筑工程";
                                break;
                            case "02":
                                gclbTxt = "市政基础设施工程";
                                break;

                        }
                        gczlbTxt = "深基坑";
                        gclbJcfx = "深基坑工程";
                    }

                    // These assignments change only the returned DataTable, not scgl_xmxx.
                    tempTable.Rows[i]["sbgclb"] = gclbTxt;
                    tempTable.Rows[i]["gclb"] = gclbJcfx;
                    tempTable.Rows[i]["gclb2"] = gczlbTxt;
                }
                return tempTable;
          
        }
    }
}
