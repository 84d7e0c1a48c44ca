/*
 * Reads, counts, pages and writes rows of the review tables through the shared DB operator. Each
 * read builds a SqlParameterCollection from DB, binds its values as named parameters and returns
 * the DataTable from ExeSqlForDataTable. The paged methods also pass an ordering, page size and
 * page index, and they report the total row count through an out parameter. Writes follow a
 * schema-then-submit pattern: a GetSchema... method returns an empty table carrying a table's
 * columns, the caller fills in rows, and the matching submit method passes that table to DB.Update
 * together with the same "where 1=2" select. New keys come from MAX+1 queries, and DB must be
 * assigned before any method is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using Bigdesk8;
using SGTSC.Common;



namespace SGTSC.DAL
{
    /// <summary>
    /// Holds no state other than DB, so the same instance can serve any mix of the calls below, all
    /// of which go through that one operator.
    /// </summary>
    public class Fsjs_DAL
    {
        /// <summary>
        /// Every method dereferences this operator directly, so a null value fails on the first
        /// call with a NullReferenceException.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// 读取项目附属信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadXmFsxx(string xmid,string sclc)
        {
            // Both values are bound as parameters and never pasted into the SQL text, so quotes in
            // xmid or sclc cannot change the statement.
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            parList.Add("@sclc", sclc);
            // Joins the project row to its round row b, chosen by @sclc in the WHERE clause, and
            // to its round-0 row b1, plus user names and code texts. Because b.sclc is tested in
            // WHERE, a project that has no row for that round returns nothing. The join to
            // scgl_xmdtgc gives one row per such row. The j1 subquery keeps a project only when
            // its row count equals the sum of dtgc_sfBIM. For rows flagged 1,1,0, the count is 3
            // and the sum is 2, so j1 is null and isExistTwodimensionDtxx becomes 1.
            string sql = @"
SELECT  j.dtgcID, j.xmid, j.dtgcmc, j.gczlb_com, j.gczlb,j.jnfl_com, j.jnfl, j.qhfq_com, j.qhfq, j.jzmj_ds, j.jzmj_dx, 
		j.nhdj_com, j.nhdj, j.cs_ds, j.cs_dx, j.gd, j.rfdj_com, j.rfdj, j.kzsfld_com, j.kzsfld, j.kzsflb_com, j.kzsflb, 
		j.dzfz_com, j.dzfz, j.tzzq_com, j.tzzq, j.cdlb_com, j.cdlb, j.kzdj_com, j.kzdj, j.jgtx_com, j.jgtx, j.sfcxgc_com, 
		j.sfcxgc, j.sfjgz_com, j.sfjgz, j.jcxs_com, j.jcxs, j.yhdj_com, j.yhdj, j.kfsw_com, j.kfsw, j.dkdw_com, j.dkdw, 
		j.kd_com, j.kd, j.jrqmj, j.gydxtgl, j.gffdxtgl, j.gffdxtmj, j.dyxtsjmj, j.zc, j.kcdj_com, j.kcdj,c.UserName as jbr,
		case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,
		e.CodeInfo as ssds,f.CodeInfo as ssqx,m.CodeInfo as ssjd,g.CodeInfo as sjdj,h.CodeInfo as kcdj,a.*,b.RecId,b.DataState,
		b.sc_jsrq,b.js_bz,b.bssm,b.yjsffsjzt,k.CodeInfo as jsxz,a.Bgxmid,l.xmmc as Bgxmmc,n.CodeInfo as Bggclb,o.UserName as clshr,
		p.UserName as schgcsr,a.DrawingType,b1.sc_csjsrq,p1.UserName as kcsjryxx_hdr,b1.sc_bsrq,b1.sc_csjsrq,b1.js_jbr,c1.UserName as csjs_jbrxm ,
        ISNULL(a2.xmmc,'') AS BIMRelationProjectName,case ISNULL(j1.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
FROM scgl_xmxx as a 
left join scgl_sclc as b on a.xmid=b.xmid 
left join scgl_sclc as b1 on a.xmid=b1.xmid and b1.sclc=0
LEFT JOIN g_User      as c on b.js_jbr = c.UserID
LEFT JOIN g_User      as c1 on b1.js_jbr = c1.UserID
LEFT JOIN g_User      as o on a.zcxcl_shr= o.UserID
LEFT JOIN g_User      as p on a.schg_csr = p.UserID
LEFT JOIN g_User      as p1 on a.kcsjryCheck_jbr = p1.UserID
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as m on a.ssjd_com = m.Code and m.CodeType = '所属街道'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code  as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code  as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN SGTSC_Code   as k on a.jsxz_com = k.Code and k.CodeType = '建设性质'
LEFT JOIN scgl_xmdtgc  as j on a.xmid = j.xmid
LEFT JOIN scgl_xmxx    as l on a.Bgxmid = l.xmid
LEFT JOIN scgl_xmxx    as a2 ON a2.xmid = a.BIMRelationProjectID
LEFT JOIN SGTSC_Code   as n on l.gclb_com = n.Code and n.CodeType = '工程类别'
LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as j1 on j1.xmid = a.xmid
WHERE a.xmid = @xmid and b.sclc=@sclc";
            // The table name "dt" is the name given to the result; the paged methods below pass
            // "t" instead.
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "dt");

            return dt;
        }

        /// <summary>
        /// 查询项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            // Returns the bare scgl_xmxx row with no code lookups; the table is empty if xmid is
            // unknown.
            string sql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "dt");
            return dt;
        }

        /// <summary>
        /// 查询审查记录
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadOnlyScjl(string xmid,string sclc)
        {
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            parList.Add("@sclc", sclc);
            // Only records with scr_sf = '0' are returned, across every discipline of that project
            // and round.
            string sql = @" 
SELECT a.* 
FROM scgl_scjlb as a 
WHERE xmid = @xmid and sclc = @sclc  and a.scr_sf = '0'";
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "dt");
            return dt;
        }

        /// <summary>
        /// //根据人员查询属于自己的审查记录
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public DataTable ReadOnlyScjl(string xmid, string sclc,string xmsczy_com)
        {
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            parList.Add("@sclc", sclc);
            parList.Add("@xmsczy_com", xmsczy_com);
            // This overload narrows the result to one discipline code, xmsczy_com, and keeps the
            // same scr_sf = '0' filter.
            string sql = @" 
SELECT a.* 
FROM scgl_scjlb as a 
WHERE xmid = @xmid and sclc = @sclc and xmsczy_com=@xmsczy_com and a.scr_sf = '0'";
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "dt");
            return dt;
        }

        /// <summary>
        /// 符合BIM的专业读取审查记录 [2020-01-03]
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="xmsczy_com">BIM相关专业</param>
        /// <returns></returns>
        public DataTable ReadBIMScjl(string xmid, string sclc, string xmsczy_com)
        {
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            parList.Add("@sclc", sclc);
            parList.Add("@xmsczy_com", xmsczy_com);
            // Here @xmid is matched against b.BIMRelationProjectID and not against a.xmid. The
            // records returned therefore belong to the projects that point at the given one and
            // have DrawingType 'BIM'. The WHERE test on b drops any record whose project row is
            // missing.
            string sql = @" 
SELECT a.* 
FROM scgl_scjlb as a 
Left join scgl_xmxx as b on a.xmid=b.xmid
WHERE b.BIMRelationProjectID = @xmid  AND b.DrawingType = 'BIM' and a.sclc = @sclc and a.xmsczy_com=@xmsczy_com and a.scr_sf = '0'";
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "dt");
            return dt;
        }

        /// <summary>
        /// 查询审查人员的审查记录
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public DataTable ReadOnlyScrScjl(string xmid, string sclc, string xmsczy_com)
        {
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            parList.Add("@sclc", sclc);
            parList.Add("@xmsczy_com", xmsczy_com);
            // Unlike ReadOnlyScjl, this query has no scr_sf filter, so it returns every record of
            // that discipline in the round.
            string sql = @" SELECT a.* FROM scgl_scjlb as a where a.xmid = @xmid and a.sclc=@sclc and a.xmsczy_com=@xmsczy_com";
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "dt");
            return dt;
        }

        /// <summary>
        /// 获取结构专业初审记录表架构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaScjlb()
        {
            // The condition 1=2 matches no row, so the result has the full column set of
            // scgl_scjlb and zero rows, ready for the caller to add rows before SubmitScjlb.
            string sql = "select * from scgl_scjlb where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "dt");
            return dt;
        }

        /// <summary>
        /// 获取最大的结构专业初审记录表ID值再加1
        /// </summary>
        /// <returns></returns>
        public int GetScjlId()
        {
            string sql = "select max(scjlbID) from scgl_scjlb";
            // The next id is the current maximum plus one, so a maximum of 57 gives 58. Unlike
            // GetxmFsxxId, the query has no ISNULL, so on an empty table the result depends on
            // what ExeSqlForObject returns for a NULL aggregate.
            int plid = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return plid;
        }

        /// <summary>
        /// 提交结构专业初审记录表
        /// </summary>
        /// <returns></returns>
        public void SubmitScjlb(DataTable dt)
        {
            // This select returns no rows; it only names scgl_scjlb and its columns so that
            // DB.Update knows where to write the rows of dt.
            string sql = "select * from scgl_scjlb where 1=2";
            DB.Update(sql, null, dt);
            
        }

        /// <summary>
        /// 查询审查流程表
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadOnlySclc(string xmid, string sclc)
        {
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            parList.Add("@sclc", sclc);
            // Selects the scgl_sclc row of one project and one round; an empty table means that
            // round does not exist.
            string sql = @" select * from scgl_sclc where xmid=@xmid and sclc=@sclc";
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "dt");
            return dt;
        }

        /// <summary>
        /// 提交变更项目dt
        /// </summary>
        /// <param name="dtXmxx"></param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // Same schema-select pattern, aimed at scgl_xmxx; the caller's table must carry that
            // table's columns.
            string sql = @"select * from scgl_xmxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }

        /// <summary>
        /// 提交变更审查流程表
        /// </summary>
        /// <param name="dtSclc"></param>
        public void submitChangeSclc(DataTable dtSclc)
        {
            // Writes the rows of dtSclc back to scgl_sclc through the same empty select.
            string sql = @"select * from scgl_sclc where 1=2 ";
            DB.Update(sql, null, dtSclc);
        }

        /// <summary>
        /// 根据用户ID读取用户信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();
            // The parameter is added after the SQL text is set, which is fine because binding
            // happens only when the statement runs.
            string sql = @"SELECT * FROM g_User WHERE UserID=@UserID ";
            paraList.Add("@UserID", userid);
            DataTable dtUser = DB.ExeSqlForDataTable(sql, paraList, "dt");
            return dtUser;

        }

        #region 读取动土信息
        /// <summary>
        /// 读取动土信息[2020-07-09]
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadDtxx(string xmid)
        {
            string sql = string.Empty;

            // The collection is filled before the statement is assigned; the order has no effect
            // because both meet only in ExeSqlForDataTable.
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();
            paraList.Add("@xmid", xmid);

            // Returns every scgl_xmdtgc row of the project with no code lookups, unlike the view
            // queries further down.
            sql = "select * from scgl_xmdtgc where xmid = @xmid ";

            DataTable dt = DB.ExeSqlForDataTable(sql, paraList, "dt");
            return dt;
        }
        #endregion

        #region 读取附审任务表列表 [2002-01-04]
        /// <summary>
        /// Lists rounds after the first one (c.sclc&gt;0) of projects with state 0, one row per
        /// project and round, so a project with rounds 1 and 2 appears twice. The sclc label reads
        /// '复审第n轮'; its '一审' branch cannot occur under this filter. jbr comes from the round-0 row
        /// e. The ISNULL calls give DrawingType 'PDF', Sfbgxm '0' and BIMRelationProjectID ''. The
        /// derived table t lets filters and ordering use these aliases.
        /// </summary>
        public DataTable RetrieveFsjsList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,AppUser workUser)
        {
            // An out parameter must be assigned on every path; the paged call below overwrites
            // this 0 with the real total.
            allRecordCount = 0;

            SqlParameterCollection parList = DB.CreateSqlParameterCollection();

            string sql = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.ssds_com,a.ssqx_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.RecId,ISNULL(c.DataState,0) AS DataState,c.sc_bsrq,c.sc_jsrq,c.yjsffsjzt,e.sc_bsrq as csbsrq,a.schg_spsjzt,a.schg_sjzt,c.sc_sjzt,d.UserName as jbr,a.xmssjg
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid
    LEFT JOIN scgl_sclc AS e on a.xmid=e.xmid and e.sclc='0'
    LEFT JOIN g_User      as d on e.csjs_jbr = d.UserID
    WHERE c.sclc>0 AND a.state = 0 
) AS t WHERE 1=1  ";
            // Users of the Scjg.torlevan unit see only projects with xmssjg = 1. The filter goes
            // on the outer alias t, so it uses the column name without a table prefix.
            if (workUser.jgID == Scjg.torlevan)
            {
                sql += " and xmssjg =1 ";
            }
            // GetSearchClause receives sql by ref together with the parameter collection, and it
            // appends the conditions taken from list. The "WHERE 1=1" above lets each appended
            // condition begin with "and" whether or not any earlier filter was added.
            DataUtility.GetSearchClause(list, parList, ref sql);
            // Pages over the filtered query under the name "t", using orderby, pageSize and
            // pageIndex, and returns the total row count through allRecordCount.
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }
        #endregion

        #region 获取各种附审任务状态记录数 [2020-01-04]
        /// <summary>
        /// 获取各种附审任务状态记录数
        /// </summary>
        /// <param name="list">查询条件列表</param>
        /// <param name="type">任务状态</param>
        /// <returns>附审任务数量</returns>
        public int GetFsjsCount(List<IDataItem> list, string type,AppUser workUser)
        {
            // Counts rows of the same shape as RetrieveFsjsList, rounds after the first for
            // projects with state 0, but with DISTINCT over the selected columns and without the
            // user join. DataState is wrapped in ISNULL(...,0), so rows with no state never match
            // the three state filters below.
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            string sql = @"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,a.gclb_com,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.ssqx_com,a.ssds_com,c.sc_bsrq,c.sc_jsrq,ISNULL(c.DataState,0) AS DataState,d.sc_bsrq as csbsrq,a.xmssjg
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc  AS c on a.xmid = c.xmid 
    LEFT JOIN scgl_sclc  AS d on a.xmid = d.xmid and d.sclc = 0
    WHERE c.sclc>0 AND a.state = 0
) AS t WHERE 1=1";
            // The type "wjs" adds DataState 40, "ydh" adds -40 and "yjs" adds 100. Any other
            // value, null included, adds no state filter, so the count then covers every state.
            switch (type)
            {
                case "wjs":
                    sql += " and DataState = 40";
                    break;
                case "ydh":
                    sql += " and DataState = -40";
                    break;
                case "yjs":
                    sql += " and DataState = 100";
                    break;
            }
            // Applies the same unit restriction on xmssjg as RetrieveFsjsList, using the column of
            // the derived table t.
            if (workUser.jgID == Scjg.torlevan)
            {
                sql += " and xmssjg =1 ";
            }
            DataUtility.GetSearchClause(list, parList, ref sql);
            // A COUNT(*) query always yields one row, so the string parses to an int; zero matches
            // give 0.
            int count = int.Parse(DB.ExeSqlForString(sql, parList));
            return count;
        }
        #endregion

        #region 审查问题 [2020-01-09]


        /// <summary>
        /// 读取所有填写的审查意见 by xmid
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadScyjByXmid(string xmid,string sclc)
        {
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();
            paraList.Add("@xmid", xmid);
            paraList.Add("@sclc", sclc);

            string sql = string.Empty;
            // Returns only the id pairs of opinions in scgl_scyjb whose scjlbID belongs to a
            // record of this project and round; opinions of other rounds are excluded by the
            // subquery.
            sql = @"
SELECT scyjbID,scjlbID FROM  scgl_scyjb
WHERE  scjlbID in 
(SELECT scjlbID FROM  scgl_scjlb where xmid=@xmid and sclc=@sclc) ";
            DataTable dt = DB.ExeSqlForDataTable(sql, paraList, "dt");
            return dt;
        }


        #endregion

        #region 项目附属信息表服务 [2022-11-03]

        #region 获取项目附属信息表框架 [2022-11-03]
        public DataTable GetSchemaXmFsxx()
        {
            // Empty scgl_xmfsxx table with all columns, to be filled and passed to
            // submitChangeXmFsxx.
            string sql = "select * from scgl_xmfsxx where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "dt");
            return dt;
        }
        #endregion

        /// <summary>
        /// 获取项目附属信息表ID
        /// </summary>
        /// <returns></returns>
        public string GetxmFsxxId()
        {
            // ISNULL turns an empty table into 0+1. PadLeft(8,'0') then gives "00000001", and a
            // maximum of 123 gives "00000124". PadLeft never shortens a value that is already
            // longer than 8 characters.
            string sql = @" SELECT ISNULL(MAX(xmfsxxId), 0) + 1 FROM  scgl_xmfsxx ";
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, parList).PadLeft(8, '0');
        }

        #region 提交项目附属信息表修改 [2022-11-03]
        /// <summary>
        /// Writes the caller's rows to scgl_xmfsxx through the empty select, as the other submit
        /// methods do.
        /// </summary>
        public void submitChangeXmFsxx(DataTable dtXmxx)
        {
            string sql = @"select * from scgl_xmfsxx where 1=2 ";
            DB.Update(sql, null, dtXmxx);
        }
        #endregion

        #region 查询项目附属信息表 [2022-11-03]
        public DataTable ReadXmFsxxByKey(string xmid, string sclc_com)
        {
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            paramlist.Add("@sclc", sclc_com);
            // Reads scgl_xmxx, not scgl_xmfsxx, and filters on the project row's own sclc column.
            // The round row b is joined on both xmid and sclc, so RecId, DataState and sc_jsrq are
            // null when that round has no scgl_sclc row.
            string sql = @"
SELECT c.UserName as jbr,d.CodeInfo as gclb,e.CodeInfo as ssds,f.CodeInfo as ssqx,h.CodeInfo as ssjd,g.CodeInfo as sjdj,a.*,b.RecId,b.DataState,b.sc_jsrq
FROM scgl_xmxx as a 
LEFT JOIN scgl_sclc as b on a.xmid=b.xmid and a.sclc=b.sclc
LEFT JOIN g_User      as c on b.js_jbr = c.UserID
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as h on a.ssjd_com = h.Code and h.CodeType = '所属街道'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
WHERE a.xmid = @xmid and a.sclc = @sclc";
            DataTable dt = DB.ExeSqlForDataTable(sql, paramlist, "dt");
            return dt;
        }
        #endregion

        #endregion

        #region 读取审查地区对应补审材料
        /// <summary>
        /// 读取审查地区对应补审材料
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="gclb"></param>
        /// <param name="lslx"></param>
        /// <param name="ssqx"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public DataTable RetrieveBscl(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            // Returns materials with zllx '政策性审查资料' for one gclb_com and version.
            // CHARINDEX(Sclx,@lslx)>0 keeps a row when its Sclx occurs anywhere inside lslx. The
            // branches below then append No exclusions chosen by gclb and ssqx. gclb must not be
            // null, since Contains is called on it.
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();

            string sql = @"
SELECT d_scgl_bscl.*,d_scgl_bscl.Name AS bsclmc FROM dbo.d_scgl_bscl
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0 and version=@version 
";
            // A '|' marks the compound form: part 0 is the gclb_com code, part 1 is qf_com and,
            // for 桥梁, part 2 is a date text. Parts 0 and 1 are read unconditionally, so a compound
            // value needs at least two parts.
            if (gclb.Contains("|"))
            {
                // Substring(0, Length) returns the whole string, so this is just a Split on '|'.
                string[] gclbs = gclb.Substring(0, gclb.Length).Split('|');
                string gclb_com = Utilities.ToString2(gclbs[0]);
                paraList.Add("@gclb_com", gclb_com);
                string qf_com = Utilities.ToString2(gclbs[1]);
                // For 桥梁, part 2 is read by index, so the value needs three parts, and "a|1" would
                // throw an IndexOutOfRangeException here.
                if (gclb_com == GclbType.桥梁.ToString())
                {
                    string zz = Utilities.ToString2(gclbs[2]);
                    // When qf_com is "1", a date earlier than the fixed cutoff drops only '2207'.
                    // A later date, or an empty part 2, drops '2202' to '2204'. Any other qf_com
                    // keeps only the four listed numbers.
                    if (qf_com == "1")
                    {
                        if (zz != string.Empty)
                        {
                            DateTime rq = Utilities.ToDateTime(zz);
                            if (rq < Utilities.ToDateTime("2021-10-19 00:53:07.503"))
                            {
                                sql += " and No <> '2207' ";
                            }
                            else
                            {
                                sql += " and No not in ( '2202','2203','2204') ";
                            }
                        }
                        else
                        {
                            sql += " and No not in ( '2202','2203','2204') ";
                        }
                    }
                    else
                    {
                        sql += " and No in ('2201','2205','2206','2207') ";
                    }
                }
                // When qf_com is "0", one named item is removed by Name rather than by No; this
                // runs for every category, not only 桥梁.
                if (qf_com=="0")
                   sql += " and Name <> '★免于施工图审查项目勘察设计文件质量自审承诺书' ";

                // ssqx is compared with the string form of Utilities.ToInt32 applied to each
                // BeAnDengJi member. Each of the three matching districts keeps one of '1419',
                // '1420' and '1421' and drops the other two; any other district drops all three.
                // For _320116, 1419 and 1421 go and 1420 stays.
                if (gclb_com == GclbType.工民建.ToString())
                {
                    if (ssqx == Utilities.ToInt32(BeAnDengJi._320119).ToString())
                    {
                        sql += " and No not in ('1420','1421') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi._320116).ToString())
                    {
                        sql += " and No not in ('1419','1421') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi._320111).ToString())
                    {
                        sql += " and No not in ('1419','1420') ";
                    }
                    else
                    {
                        sql += " and No not in ('1419','1420','1421') ";
                    }
                }
                else if (gclb_com == GclbType.市政.ToString())
                {
                    // Same district scheme for 市政 over '1915' to '1917'. For _320111, 1915 and
                    // 1916 are dropped and 1917 is kept.
                    if (ssqx == Utilities.ToInt32(BeAnDengJi._320119).ToString())
                    {
                        sql += " and No not in ('1916','1917') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi._320116).ToString())
                    {
                        sql += " and No not in ('1915','1917') ";
                    }
                    else if (ssqx == Utilities.ToInt32(BeAnDengJi._320111).ToString())
                    {
                        sql += " and No not in ('1915','1916') ";
                    }
                    else
                    {
                        sql += " and No not in ('1915','1916','1917') ";
                    }
                }
                // This adds to the district filter rather than replacing it. For 工民建 in _320119
                // with qf_com "1", the first clause drops 1420 and 1421 and this one drops 1419 as
                // well, so none of the three remains.
                if (qf_com == "1")
                {
                    sql += " and No not in ('1419','1421','1915','1917') ";
                 }
            }
            else
            {
                // Without '|', the whole gclb is bound as the code, and only the district filter
                // on '1309' to '1311' applies, following the same keep-one scheme.
                paraList.Add("@gclb_com", gclb);
                if (ssqx == Utilities.ToInt32(BeAnDengJi._320119).ToString())
                {
                    sql += " and No not in ('1310','1311') ";
                }
                else if (ssqx == Utilities.ToInt32(BeAnDengJi._320116).ToString())
                {
                    sql += " and No not in ('1309','1311') ";
                }
                else if (ssqx == Utilities.ToInt32(BeAnDengJi._320111).ToString())
                {
                    sql += " and No not in ('1309','1310') ";
                }
                else
                {
                    sql += " and No not in ('1309','1310','1311') ";
                }
            }
            // @gclb_com is added in exactly one of the branches above, so every placeholder in the
            // final SQL is bound once.
            paraList.Add("@lslx", lslx);
            paraList.Add("@version", version);
            allRecordCount = 0;
            // Pages the composed query under the name "t"; allRecordCount receives the total
            // before paging.
            DataTable dt = DB.ExeSqlForDataTable(sql, paraList, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }
        #endregion

        #region New 读取审查地区对应补审材料
        /// <summary>
        /// 新读取审查地区对应补审材料
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="gclb"></param>
        /// <param name="lslx"></param>
        /// <param name="ssqx"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public DataTable RetrieveBscl_New(AppUser userInfo, int pageSize, int pageIndex, string orderby, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();

            // Same base query as RetrieveBscl but with no No exclusions. gclb is bound whole, so a
            // compound "a|b" value matches only a gclb_com equal to that full text.
            string sql = @"
SELECT d_scgl_bscl.*,d_scgl_bscl.Name AS bsclmc FROM dbo.d_scgl_bscl
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0  and version=@version 
";
            paraList.Add("@gclb_com", gclb);
            paraList.Add("@lslx", lslx);
            paraList.Add("@version", version);
            allRecordCount = 0;
            DataTable dt = DB.ExeSqlForDataTable(sql, paraList, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }
        #endregion

        #region 读取项目补审材料
        /// <summary>
        /// 读取项目补审材料
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadBsclByXmid(string xmid)
        {
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();
            paraList.Add("@xmid", xmid);
            // Every scgl_bscl row of the project, whatever its bscl_com.
            string sql = "select * from scgl_bscl where xmid = @xmid";
            DataTable dt = DB.ExeSqlForDataTable(sql, paraList, "dt");
            return dt;
        }

        public DataTable ReadBsclByXmid_Bscl(string xmid, string bscl_com)
        {
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();
            paraList.Add("@xmid", xmid);
            paraList.Add("@bscl_com", bscl_com);
            // Narrows ReadBsclByXmid to one material code; an empty result means the project has
            // no row for it.
            string sql = "select * from scgl_bscl where xmid = @xmid and bscl_com=@bscl_com";
            DataTable dt = DB.ExeSqlForDataTable(sql, paraList, "dt");
            return dt;
        }
        #endregion

        #region 提交补充说明
        public void SubmitJscl(DataTable dt)
        {
            // Writes the caller's rows to scgl_bscl through the empty select, as the other submit
            // methods do.
            string sql = "select * from scgl_bscl where 1=2";
            DB.Update(sql, null, dt);
        }
        #endregion

        #region 读取审查人员联系电话
        public DataTable ReadScryLxdh(string xmid, string sclc)
        {
            SqlParameterCollection paraList = DB.CreateSqlParameterCollection();
            paraList.Add("@xmid", xmid);
            paraList.Add("@sclc", sclc);
            // Lists reviewers assigned to the project through scgl_rwfp whose record for the
            // previous round has scjl other than 100 and 70. @sclc is cast to int and reduced by
            // one, so "2" looks at round 1 and a non-numeric value fails in SQL. DISTINCT applies
            // to the whole (lxdh, xmid, xm) row, not to lxdh alone.
            string sql = @"
SELECT  distinct(a.lxdh),b.xmid,a.xm FROM  dbo.jggl_scry  as a
LEFT JOIN scgl_rwfp as b on  a.scrID=b.scr_ID
LEFT JOIN scgl_scjlb as d on b.xmid = d.xmid and b.xmsczy_com = d.xmsczy_com 
LEFT JOIN scgl_xmxx as c on b.xmid=c.xmid
WHERE b.xmid =@xmid and d.sclc = (cast (@sclc as int) - 1) and d.scjl <> 100  and d.scjl <> '70'";
            DataTable dt = DB.ExeSqlForDataTable(sql, paraList, "dt");
            return dt;
        }
        #endregion

        #region 查询项目对应工程
        /// <summary>
        /// 查询项目对应工程
        /// </summary>
        /// <param name="pageSize">每页显示记录数</param>
        /// <param name="pageIndex">当前页号</param>
        /// <param name="orderby">排序方式</param>
        /// <param name="allRecordCount">记录总数</param>
        /// <param name="xmid">项目id</param>
        /// <returns>项目对应工程列表</returns>
        public DataTable RetrieveXmdtgc(int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            SqlParameterCollection parList = DB.CreateSqlParameterCollection();
            parList.Add("@xmid", xmid);
            // One row per scgl_xmdtgc row of the project. The subcategory text needs a match on
            // both the code and the project's gclb_com as ParentCode. dtgc_sfBIM 1 shows '是', and
            // any other value, NULL included, shows '否'.
            string sql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,
       a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,a.kzdj,a.gczlb_com,
       a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
       a.dkdw,a.kd,a.sfcxgc,a.sfjgz,a.lsjzxjmb,a.zc,a.zj,a.kwmj,a.kwsd,a.sjk_aqdj,d.CodeInfo as aqdj,c.sclc,
       (case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM 
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and c.gclb_com = b.ParentCode  and b.CodeType  ='工程子类别'
LEFT JOIN SGTSC_Code AS d on a.sjk_aqdj=d.Code and d.CodeType='深基坑安全等级'
WHERE a.xmid = @xmid ";
            // Assigned before the call so the out parameter is set even though the paged call also
            // writes it.
            allRecordCount = 0;
            DataTable dt = DB.ExeSqlForDataTable(sql, parList, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dt;
        }
        #endregion

        #region 获取项目对应工程表架构
        /// <summary>
        /// 获取项目对应工程表架构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaXmDtgc()
        {
            // Empty scgl_xmdtgc table for building rows that SubmitXmDtgc later writes.
            string sql = "select * from scgl_xmdtgc where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "dt");
            return dt;
        }
        #endregion

        #region 保存项目对应工程
        /// <summary>
        /// 保存项目对应工程
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitXmDtgc(DataTable dt)
        {
            // Writes the rows through the empty select; the rows' keys come from GetXmDtgcID.
            string sql = "select * from scgl_xmdtgc where 1=2";
            DB.Update(sql, null, dt);
        }
        #endregion

        #region 读取项目对应工程
        /// <summary>
        /// 根据对应工程ID读取对应工程
        /// </summary>
        /// <param name="dtgcid"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgc(string dtgcid)
        {
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@dtgcID", dtgcid);
            // Reads by dtgcID alone, unlike ReadXmdtgcForView, which also requires xmid.
            string sql = "select * from scgl_xmdtgc where dtgcID = @dtgcID";
            DataTable dt = DB.ExeSqlForDataTable(sql, paramlist, "dt");
            return dt;
        }
        #endregion

        #region 查询项目对应工程信息
        public DataTable ReadXmdtgcForView(string xmid, string dtgcid)
        {
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            paramlist.Add("@dtgcID", dtgcid);
            // Requires both xmid and dtgcID, so an id belonging to another project returns an
            // empty table. The columns match RetrieveXmdtgc minus the later additions such as zc,
            // zj and the safety-grade text.
            string sql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,(case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM 
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx AS c ON a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com = b.Code  and c.gclb_com = b.ParentCode  and b.CodeType  ='工程子类别'
WHERE a.xmid = @xmid and a.dtgcID = @dtgcID ";
            DataTable dt = DB.ExeSqlForDataTable(sql, paramlist, "dt");
            return dt;
        }
        #endregion

        #region 获取项目对应工程ID
        /// <summary>
        /// 获取项目对应工程ID
        /// </summary>
        /// <returns></returns>
        public string GetXmDtgcID()
        {
            // An empty table yields "1". Unlike GetxmFsxxId, the value is returned without
            // padding, as the plain number text.
            string sql = "SELECT ISNULL(MAX(dtgcID), 0) + 1 FROM scgl_Xmdtgc";
            return DB.ExeSqlForString(sql, null);
        }
        #endregion

        #region 删除对应工程  [2022-03-17]
        /// <summary>
        /// 根据当前主键删除对应工程表数据
        /// </summary>
        /// <param name="dtgcid"></param>
        public void DeleteXmDtgc(string dtgcid)
        {
            // Removes only the scgl_xmdtgc row; its scgl_XmdtgcZy rows are removed by
            // DeleteXmDtgcZy or RemoveXmDtgcSczy, not here.
            string sql = "Delete from scgl_xmdtgc where dtgcID = @dtgcID";
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@dtgcID", dtgcid);
            DB.ExecuteNonQuerySql(sql, paramlist);
        }

        /// <summary>
        /// 根据传入的项目id删除项目对应工程数据
        /// </summary>
        /// <param name="xmid"></param>
        public void DeleteDtgcByXmid(string xmid)
        {
            // Removes every scgl_xmdtgc row of the project in one statement; no row matching is
            // not an error.
            string sql = "Delete from scgl_xmdtgc where xmid = @xmid";
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(sql, paramlist);
        }

        /// <summary>
        /// 根据传入的项目id删除项目对应审查流程记录
        /// </summary>
        /// <param name="xmid"></param>
        public void DeleteSclcByXmid(string xmid)
        {
            // Removes every round row of the project, round 0 included.
            string sql = "Delete from scgl_sclc where xmid = @xmid";
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(sql, paramlist);
        }

        /// <summary>
        /// 根据传入的项目id删除项目在项目生成过程中产生的日志信息
        /// </summary>
        /// <param name="xmid"></param>
        public void DeleteLogByXmid(string xmid)
        {
            // Log rows are tied to the project only through KeyString1, so every log row whose
            // KeyString1 equals this xmid is removed.
            string sql = "Delete from g_BusinessLog where KeyString1= @xmid";
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            DB.ExecuteNonQuerySql(sql, paramlist);
        }

        /// <summary>
        /// 根据项目id和对应工程id删除对应工程专业数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcid"></param>
        public void DeleteXmDtgcZy(string xmid, string dtgcid)
        {
            // Same statement as RemoveXmDtgcSczy, but the affected row count is discarded.
            string sql = "Delete from scgl_XmdtgcZy where xmid = @xmid and dtgcID = @dtgcID";
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            paramlist.Add("@dtgcID", dtgcid);
            DB.ExecuteNonQuerySql(sql, paramlist);
        }
        #endregion

        #region 读取对应工程涉及专业 [2022-03-17]
        /// <summary>
        /// 根据当前对应工程读取其所属的专业
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        public DataTable ReadXmDtgcSczy(string xmid, string dtgcID)
        {
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            paramlist.Add("@dtgcID", dtgcID);
            // The WHERE test on scgl_XmdtgcZy drops disciplines without a link row, so only
            // disciplines linked to this dtgcID come back. DISTINCT collapses duplicate links into
            // one entry, returned as CodeName and Code.
            string sql = @"
select distinct d_scgl_xmsczy.Name as CodeName,d_scgl_xmsczy.No as Code 
from d_scgl_xmsczy
left join scgl_XmdtgcZy on d_scgl_xmsczy.No = scgl_XmdtgcZy.xmsczy_com
where scgl_XmdtgcZy.xmid = @xmid and scgl_XmdtgcZy.dtgcID =@dtgcID";
            DataTable dt = DB.ExeSqlForDataTable(sql, paramlist, "dt");
            return dt;
        }
        #endregion

        #region 获取项目对应工程涉及的专业架构 [2022-03-17]
        /// <summary>
        /// 获取项目对应工程涉及的专业架构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaXmDtgcSczy()
        {
            // Empty scgl_XmdtgcZy table with all columns, for SubmitXmDtgcSczy.
            string sql = "select * from scgl_XmdtgcZy where 1=2";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "dt");
            return dt;
        }
        #endregion

        #region 保存项目对应工程专业信息 [2022-03-17]
        /// <summary>
        /// 保存项目对应工程专业信息
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitXmDtgcSczy(DataTable dt)
        {
            // Writes the discipline link rows through the empty select.
            string sql = "select * from scgl_XmdtgcZy where 1=2";
            DB.Update(sql, null, dt);
        }
        #endregion

        #region 删除项目对应工程专业信息 [2022-03-17]
        /// <summary>
        /// 删除项目对应工程专业信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public int RemoveXmDtgcSczy(string xmid, string dtgcID)
        {
            int intRecordCount;
            // Deletes every discipline link of one dtgcID within the project.
            string sql = "Delete from scgl_XmdtgcZy where xmid = @xmid  and dtgcID =@dtgcID";
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            paramlist.Add("@dtgcID", dtgcID);
            // The count of deleted rows is returned, so 0 tells the caller that nothing was
            // linked.
            intRecordCount = DB.ExecuteNonQuerySql(sql, paramlist);
            return intRecordCount;
        }
        #endregion

        #region 读取项目对应工程文件 [2022-03-17]
        /// <summary>
        /// 读取项目对应工程文件
        /// </summary>
        /// <param name="xmid"></param>
        public DataTable ReadXmdtgcByXmid(string xmid)
        {
            SqlParameterCollection paramlist = DB.CreateSqlParameterCollection();
            paramlist.Add("@xmid", xmid);
            // Like ReadXmdtgcForView but for all rows of the project, and it also returns the
            // project's gclb_com. The subcategory join here matches on code and CodeType only,
            // without ParentCode, so it yields one output row for each code row that matches.
            string sql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,(case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM 
FROM scgl_xmdtgc as a
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and b.CodeType  ='工程子类别' 
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
WHERE a.xmid = @xmid ";
            DataTable dt = DB.ExeSqlForDataTable(sql, paramlist, "dt");
            return dt;
        }
        #endregion

    }
}
