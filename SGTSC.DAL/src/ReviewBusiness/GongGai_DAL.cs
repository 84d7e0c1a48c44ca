/*
 * Reads and writes review-business data through the shared DB operator: paged lists of project
 * sections by confirmation state, project and review-round records in scgl_xmxx and scgl_sclc, and
 * investment-information verification lists. Each paged list method has a count twin that builds
 * the same subquery and the same type filter, so totals and pages only agree while both are edited
 * together. Record reads are parameterised lookups by key. Writes follow a schema-then-submit
 * pattern: a caller fills a DataTable shaped by GetSchemaXmxx or GetSchemaSclc and passes it to
 * the matching Submit method. New keys come from Getxmid and GetRecId, which read the current
 * maximum and add one.
 */
using Bigdesk8.Data;
using System.Collections.Generic;
using System.Data;

/// <summary>
///SGTSC.DAL.ReviewBusiness.GongGai_DAL
/// </summary>
namespace SGTSC.DAL.ReviewBusiness
{
    public class GongGai_DAL
    {
        /// <summary>
        /// Has to be assigned before any method is called, because every query and update in this
        /// class goes through it; a null value fails at the first CreateSqlParameterCollection call
        /// with a NullReferenceException.
        /// </summary>
        public DBOperator DB
        {
            get;
            set;
        }

        #region 经办人领取工程任务书 
        /// <summary>
        /// 工程任务书领取
        /// </summary>
        /// <param name="list">查询项目</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="orderby">排序子句</param>
        /// <param name="allRecordCount">输出总记录数</param>
        /// <returns>返回DataTable</returns>
        public DataTable RetrievePrjConfirmList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,string type)
        {
            // C# requires the out parameter to be assigned on every path, and the paged call below
            // sets it again.
            allRecordCount = 0;

            // The subquery flattens each section with its project row and two unit rows picked by
            // UnitType, so JSDW and SJDW are null when no such unit row exists. WHERE 1=1 lets
            // every later filter start with "and".
            string sql = @"   
SELECT * FROM 
(
    SELECT A.RowGuid,A.BDName,B.ProjectType,B.ProjectNum,C1.UnitName AS JSDW,C2.UnitName AS SJDW,A.ConfirmState,A.ConfirmJBR,A.ConfirmDateTime,A.CreateTime,A.ConfirmISTQFW 
    ,A.FJ_TJ_Area,A.FJ_TJ_Money,B.LXWH,B.ApprovalDate 
    FROM ProjectBiaoDuan AS A
    LEFT JOIN ProjectInfo_Basic AS B ON A.ProjectGuid = B.RowGuid
    LEFT JOIN ProjectBiaoDuan_UnitInfo AS C1 ON C1.ParentGuid = A.RowGuid AND C1.UnitType = '建设单位'
    LEFT JOIN ProjectBiaoDuan_UnitInfo AS C2 ON C2.ParentGuid = A.RowGuid AND C2.UnitType = '设计单位'
) AS t WHERE 1=1 ";
            // dqr keeps ConfirmState 0 and yqr keeps 100. Any other type adds no state filter and
            // returns sections in every state. GetPrjConfirmCount repeats this switch, and the two
            // must stay in step.
            switch(type){
                    case "dqr":
                        sql += " and ConfirmState = 0";
                        break;
                    case "yqr":
                        sql += " and ConfirmState = 100";
                        break;
            }
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            // Gets sql by ref together with the same spc, so the conditions built from list end up
            // in one statement with their parameters. It has to run after the state filter and
            // before execution.
            DataUtility.GetSearchClause(list, spc, ref sql);

            // The subquery alias t is passed with orderby, page size and page index for the paged
            // read, which also sets allRecordCount.
            DataTable dtCurPage = DB.ExeSqlForDataTable(sql, spc, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dtCurPage;
        }

        /// <summary>
        /// 总数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int GetPrjConfirmCount(List<IDataItem> list,string type)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            string sql = @"
SELECT COUNT(*) FROM 
(
    SELECT A.RowGuid,A.BDName,B.ProjectType,B.ProjectNum,C1.UnitName AS JSDW,C2.UnitName AS SJDW,A.ConfirmState,A.ConfirmJBR,A.ConfirmDateTime,A.CreateTime,A.ConfirmISTQFW
    ,A.FJ_TJ_Area,A.FJ_TJ_Money,B.LXWH,B.ApprovalDate 
    FROM ProjectBiaoDuan AS A
    LEFT JOIN ProjectInfo_Basic AS B ON A.ProjectGuid = B.RowGuid
    LEFT JOIN ProjectBiaoDuan_UnitInfo AS C1 ON C1.ParentGuid = A.RowGuid AND C1.UnitType = '建设单位'
    LEFT JOIN ProjectBiaoDuan_UnitInfo AS C2 ON C2.ParentGuid = A.RowGuid AND C2.UnitType = '设计单位'
) AS t WHERE 1=1 ";
            switch (type)
            {
                case "dqr":
                    sql += " and ConfirmState = 0";
                    break;
                case "yqr":
                    sql += " and ConfirmState = 100";
                    break;
            }
            DataUtility.GetSearchClause(list, spc, ref sql);
            // COUNT(*) returns one number even when no row matches, so int.Parse gets 0 rather
            // than an empty value.
            return int.Parse(DB.ExeSqlForString(sql, spc));
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="RowGuid">表标段主键</param>
        /// <returns></returns>
        public DataTable ReadPrjConfirmByRowGuid(string RowGuid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@RowGuid", RowGuid);

            // ConfirmISTQFW 0 reads as 正式受理, 1 as 提前服务, and anything else as an empty string. A
            // null ConfirmState counts as 0 and shows 未确认; every other value shows 已确认. D supplies
            // the confirming user's name, which is null when ConfirmJBR matches no user.
            string sql = @"
SELECT A.RowGuid,A.BDName,B.ProjectType,B.ProjectNum,C1.UnitName AS JSDW,C2.UnitName AS SJDW,A.ConfirmJBR,A.ConfirmDateTime,A.CreateTime
,A.ConfirmISTQFW,(case when A.ConfirmISTQFW = 0 then '正式受理' when A.ConfirmISTQFW = 1 then '提前服务' else '' end) as ConfirmISTQFWInfo
,A.ConfirmState,(case when isnull(A.ConfirmState,0) = 0 then '未确认' else '已确认' end) as ConfirmStateInfo
,A.FJ_TJ_Area,A.FJ_TJ_Money,B.LXWH,B.ApprovalDate,D.UserName as ConfirmJBRName
FROM ProjectBiaoDuan AS A
LEFT JOIN ProjectInfo_Basic AS B ON A.ProjectGuid = B.RowGuid
LEFT JOIN ProjectBiaoDuan_UnitInfo AS C1 ON C1.ParentGuid = A.RowGuid AND C1.UnitType = '建设单位'
LEFT JOIN ProjectBiaoDuan_UnitInfo AS C2 ON C2.ParentGuid = A.RowGuid AND C2.UnitType = '设计单位'
LEFT JOIN g_User AS D ON A.ConfirmJBR = D.UserID
WHERE A.RowGuid = @RowGuid 
";
            DataTable dt = DB.ExeSqlForDataTable(sql,spc,"DT");
            return dt;
        }

        /// <summary>
        /// 获取工程列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable RetrieveXmxxList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            var spc = DB.CreateSqlParameterCollection();
            allRecordCount = 0;

            // Only projects with state 0, category FJ or SZ, Sfbgxm not 1 and Isexempt 0 are
            // listed. Although b is a left join, the b.DataState = 100 test drops projects without
            // a first-round (sclc 0) scgl_sclc row, because null never equals 100.
            string sql = @"   
SELECT * FROM 
(
    select a.*,b.sc_jsrq,c.CodeInfo as GCLBInfo
	FROM scgl_xmxx as a
	left join scgl_sclc as b on a.xmid = b.xmid and b.sclc = 0
	left join SGTSC_Code  AS c on a.gclb_com = c.Code and c.CodeType = '工程类别'
	where a.state=0 and b.DataState = 100 and a.gclb_com in ('FJ','SZ') and a.Sfbgxm <> 1 and a.Isexempt = 0
) AS t WHERE 1=1 
";
            DataUtility.GetSearchClause(list, spc, ref sql);

            DataTable dtCurPage = DB.ExeSqlForDataTable(sql, spc, "t", orderby, pageSize, pageIndex, out allRecordCount);
            return dtCurPage;
        }

        /// <summary>
        /// 获取xmid
        /// </summary>
        /// <returns></returns>
        public string Getxmid()
        {
            // On an empty table MAX is null and ISNULL turns it into 0, so the first key is 1.
            string sql = @" SELECT ISNULL(MAX(xmid), 0) + 1 FROM scgl_xmxx ";
            var spc = DB.CreateSqlParameterCollection();
            // The result is left-padded to eight digits: a maximum of 41 gives 42 and then
            // 00000042. A value that already has eight or more digits stays as it is.
            return DB.ExeSqlForString(sql, spc).PadLeft(8, '0');
        }

        public string GetRecId()
        {
            // Uses the same max-plus-one scheme as Getxmid, but returns the number without
            // padding.
            string sql = @" SELECT ISNULL(MAX(RecId), 0) + 1 FROM scgl_sclc ";
            var spc = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sql, spc);
        }

        /// <summary>
        /// 获取工程信息列结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaXmxx()
        {
            // The 1=2 condition matches no row, so the table carries only the scgl_xmxx columns,
            // ready for new rows that SubmitXmxx can write.
            string sql = "select * from scgl_xmxx where 1=2";
            return DB.ExeSqlForDataTable(sql, (SqlParameterCollection)null, "dt");
        }

        /// <summary>
        /// 获取生产流程列结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaSclc()
        {
            string sql = "select * from scgl_sclc where 1=2";
            return DB.ExeSqlForDataTable(sql, (SqlParameterCollection)null, "dt");
        }

        public DataTable ReadOnlyXmxx(string xmid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);

            string sql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        /// <summary>
        /// With sclc given, only that review round's row comes back; the one-argument overload
        /// below returns every round of the project.
        /// </summary>
        public DataTable ReadOnlySclc(string xmid, string sclc)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);
            spc.Add("@sclc", sclc);

            string sql = " select * from scgl_sclc where xmid=@xmid and sclc=@sclc";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        public DataTable ReadOnlySclc(string xmid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);

            string sql = @" SELECT a.* FROM scgl_sclc as a where xmid = @xmid";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        public DataTable ReadOnlyProjectBiaoDuan(string RowGuid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@RowGuid", RowGuid);

            string sql = @" SELECT * FROM ProjectBiaoDuan where RowGuid = @RowGuid";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        public DataTable ReadOnlyProjectInfo_Basic(string RowGuid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@RowGuid", RowGuid);

            // The section key is matched on ProjectBiaoDuan, and the project row reached through
            // its ProjectGuid is returned. Because the WHERE tests B, an unknown section gives an
            // empty table.
            string sql = @" 
SELECT A.* 
FROM ProjectInfo_Basic AS A 
LEFT JOIN ProjectBiaoDuan AS B ON A.RowGuid = B.ProjectGuid
WHERE B.RowGuid = @RowGuid";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        /// <summary>
        /// Detail rows are keyed by ParentGuid, so a section's RowGuid returns all of its child
        /// rows, possibly none; the unit-info read below works the same way.
        /// </summary>
        public DataTable ReadOnlyProjectBiaoDuan_GCDetail(string RowGuid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@RowGuid", RowGuid);

            string sql = @" SELECT * FROM ProjectBiaoDuan_GCDetail where ParentGuid = @RowGuid";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        public DataTable ReadOnlyProjectBiaoDuan_UnitInfo(string RowGuid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@RowGuid", RowGuid);

            string sql = @" SELECT * FROM ProjectBiaoDuan_UnitInfo where ParentGuid = @RowGuid";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        public DataTable GetXmxxPointState(string xmid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);

            // Joins only the first-round (sclc 0) scgl_sclc row, so DataState, yjscssjzt, scjl and
            // TzxxVerifyState are null when that round is missing.
            string sql = @" 
select b.DataState,b.yjscssjzt,b.scjl,a.schg_sjzt,a.Row_Guid,a.Internal_No,a.Subappguid,a.ISTQFW,b.TzxxVerifyState
from scgl_xmxx as a
left join scgl_sclc as b on a.xmid = b.xmid and b.sclc = 0
where a.xmid = @xmid
";
            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "dt");
            return dt;
        }

        public DataTable GetXmxxHgzData(string xmid)
        {
            var spc = DB.CreateSqlParameterCollection();
            spc.Add("@xmid", xmid);

            // Builds certificate fields in a fixed column layout. The certificate name, number,
            // code, file name and several issuing-department fields are constants, and the
            // validity start repeats the issue date. Missing values from the c join fall back to
            // an empty string.
            string sql = @"
select 
a.xmmc as  GCName,b.CodeInfo as  GCType,isnull(c.tyshxydm,'') as  JSDWSocialCode,a.jsdw_mc as  JSDWName,isnull(c.frdbdh,'') as  JSDWFaRen,
a.sjdw_mc as  SJDWName,'审图合格证' as  CERTIFICATEName,'' as  CERTIFICATENum,'' as  CERTIFICATECode,a.schg_hgsffrq as  FaZhengDate,
a.schg_hgsffrq as  YXStartDate,'2099-12-31 00:00:00' as  YXEndDate,d.jgmc as  FaZhengDeptName,'' as  FaZhengDeptSocialCode,d.ssqx_com as  FaZhengDeptQHCode,'' as FileName,scsf_ssscfy AS Extendinfo
from scgl_xmxx as a
left join SGTSC_Code as b on a.gclb_com=b.Code and b.CodeType = '工程类别'
left join jsdw_qyjbqkb as c on a.jsdw_ID=c.qyId
left join jggl_jgjbqkb as d on a.jgID=d.jgID
where xmid=@xmid
";

            DataTable dt = DB.ExeSqlForDataTable(sql, spc, "DT");
            return dt;
        }

        public void SubmitXmxx(DataTable dt)
        {
            // The empty select only gives DB.Update the target table and its columns; the rows
            // written come from dt. SubmitSclc and SubmitProjectBiaoDuan below follow the same
            // pattern.
            string strSql = "select * from scgl_xmxx where 1=2 ";

            DB.Update(strSql, null, dt);
        }

        public void SubmitSclc(DataTable dt)
        {
            string strSql = "select * from scgl_sclc where 1=2 ";

            DB.Update(strSql, null, dt);
        }

        public void SubmitProjectBiaoDuan(DataTable dt)
        {
            string strSql = "select * from ProjectBiaoDuan where 1=2 ";

            DB.Update(strSql, null, dt);
        }
        #endregion

        #region 投资信息审核
        /// <summary>
        /// For dhy, ytg and ydh the caller's orderby is replaced: pending items sort by newest
        /// sc_bsrq and decided items by newest TzxxVerifyDateTime. Other types keep the given
        /// orderby and get no state filter.
        /// </summary>
        public DataTable RetrieveTzxxVerifyList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {
            var spc = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            // Uses the same base filter as RetrieveXmxxList plus a non-null Row_Guid and ISTQFW 0.
            // The sclc label maps 0 to 一审 and n to 复审第n轮, so round 2 reads 复审第2轮. A project whose
            // Sfbgxm is '1' gets (变更) after its category name.
            string sql = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.prjNum,a.ssds_com,a.ssqx_com,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.Row_Guid,a.ISTQFW,a.Internal_No,a.Subappguid,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
	case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
	c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
	c.DataState,c.sc_bsrq,c.TzxxVerifyState,c.TzxxVerifyJBR,c.TzxxVerifyDateTime,d.UserName as TzxxVerifyJBRXM
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN g_User as d on c.TzxxVerifyJBR = d.UserID
    where a.state=0 and a.gclb_com in ('FJ','SZ') and a.Sfbgxm <> 1 and a.Isexempt = 0 and a.Row_Guid is not null and a.ISTQFW = 0
) AS t WHERE 1=1
 ";
            // dhy keeps state 20, ytg keeps 50 or 100, and ydh keeps -50. GetTzxxVerifyCount
            // applies the same values without changing the order.
            switch(type){
                case "dhy":
                    orderby = " sc_bsrq desc ";
                    sql += " and TzxxVerifyState = 20";
                    break;
                case "ytg":
                    orderby = " TzxxVerifyDateTime desc ";
                    sql += " and (TzxxVerifyState = 50 or TzxxVerifyState = 100) ";
                    break;
                case "ydh":
                    orderby = " TzxxVerifyDateTime desc ";
                    sql += " and TzxxVerifyState = -50 ";
                    break;
            }
            DataUtility.GetSearchClause(list, spc,ref sql);
            return DB.ExeSqlForDataTable(sql, spc,"t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public int GetTzxxVerifyCount(List<IDataItem> list, string type)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            string sql = @"
SELECT count(*) FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.prjNum,a.ssds_com,a.ssqx_com,a.gclb_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.Row_Guid,a.ISTQFW,a.Internal_No,a.Subappguid,
	case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,ISNULL(a.Sfbgxm,'0') as Sfbgxm,
	c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
	c.DataState,c.sc_bsrq,c.TzxxVerifyState,c.TzxxVerifyJBR,c.TzxxVerifyDateTime,d.UserName as TzxxVerifyJBRXM
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN g_User as d on c.TzxxVerifyJBR = d.UserID
    where a.state=0 and a.gclb_com in ('FJ','SZ') and a.Sfbgxm <> 1 and a.Isexempt = 0 and a.Row_Guid is not null and a.ISTQFW = 0
) AS t WHERE 1=1 ";
            switch (type)
            {
                case "dhy":
                    sql += " and TzxxVerifyState = 20";
                    break;
                case "ytg":
                    sql += " and (TzxxVerifyState = 50 or TzxxVerifyState = 100) ";
                    break;
                case "ydh":
                    sql += " and TzxxVerifyState = -50 ";
                    break;
            }
            DataUtility.GetSearchClause(list, spc,ref sql);
            return int.Parse(DB.ExeSqlForString(sql, spc));
        }

        public DataTable GetJSDW(string tyshxydm)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            spc.Add("@tyshxydm", tyshxydm);
            // The second key is cut from the input: nine characters starting at index 8, with a
            // dash inserted before the last one, so characters 123456789 at positions 8 to 16
            // become 12345678-9. Input shorter than 17 characters makes Substring throw
            // ArgumentOutOfRangeException, and null input throws before any query runs.
            spc.Add("@zzjgdm", tyshxydm.Substring(8, 9).Insert(8, "-"));
            string sql = @" SELECT * FROM jsdw_qyjbqkb where tyshxydm = @tyshxydm or zzjgdm = @zzjgdm";
            return DB.ExeSqlForDataTable(sql, spc, "dt");
        }

        public DataTable GetSJDW(string tyshxydm)
        {
            SqlParameterCollection spc = DB.CreateSqlParameterCollection();
            spc.Add("@tyshxydm", tyshxydm);
            // Uses the same two-key match as GetJSDW, against kcsjgl_qyjbqkb instead.
            spc.Add("@zzjgdm", tyshxydm.Substring(8, 9).Insert(8, "-"));
            string sql = @" SELECT * FROM kcsjgl_qyjbqkb where tyshxydm = @tyshxydm or zzjgdm = @zzjgdm";
            return DB.ExeSqlForDataTable(sql, spc, "dt");
        }
        #endregion
    }
}
