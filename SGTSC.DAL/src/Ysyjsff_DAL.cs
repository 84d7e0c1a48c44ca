/*
 * Read and write queries for plan review records: project rows in scgl_xmxx, review-round rows in
 * scgl_sclc, and lookups in g_User, SGTSC_Code, scgl_xmdtgc, kcsjgl_qyjbqkb and scgl_rwfp, all run
 * through the DBOperator held in DB. The list and count methods follow one pattern. They wrap a
 * fixed query in a derived table t that ends in WHERE 1=1, append an optional category filter, and
 * let DataUtility.GetSearchClause add the caller's conditions and their parameters before running
 * it. Each count method repeats the filters of its list method, so a page and its total agree. The
 * single-project reads return DataTables, and the save methods pass edited tables to DB.Update
 * together with a column-only select.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class Ysyjsff_DAL
    {
        /// <summary>
        /// Backing field for DB. Every method below dereferences DB, so it must be assigned before
        /// the first call.
        /// </summary>
        private DBOperator _DB;
        public DBOperator DB
        {
            get { return _DB; }
            set { _DB = value; }
        }

        #region 一审
        /// <summary>
        /// 获取一审意见发放列表
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public DataTable RetrieveYsyjsff_List(List<IDataItem> list, string _qs, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();

            // Alias c is always the project's round-0 row of scgl_sclc, and d is the row for the
            // project's current round a.sclc. Because c is joined only on round 0, sclc_com is 0
            // and the label is 一审 on every row. The WHERE tests columns of c and d, so projects
            // lacking those rows drop out even though the joins are LEFT. A project with
            // jsfwsfzz=1 also needs yjsshsjzt=100 on its current round. The e join yields 1 when
            // the project has any scgl_xmdtgc row with dtgc_sfBIM other than 1; a project with
            // none gets no e row, and ISNULL turns that into 0.
            string sqlstr = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.scsf_sjzt,a.sftzd_sjzt,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,
           a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt,c.yjsshrq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,d.ccflag
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,a.sfBIM,ISNULL(e.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND a.sclc=d.sclc
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1
	        Group by xmid
	    ) as tt
    ) as e on e.xmid = a.xmid   
    WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 
    and c.yjsshsjzt =100 and (a.jsfwsfzz!=1 or (a.jsfwsfzz=1 and d.yjsshsjzt =100 )) and d.ccflag=0
) AS t WHERE 1=1 ";

            // The filter is applied to t, so it uses the inner column gclb_com. "0" excludes the
            // LJ and XFZX categories and "1" keeps only them. Any other value, including null,
            // adds no category filter.
            if (_qs == "0")
            {
                sqlstr += " and gclb_com not in ('LJ','XFZX') ";
            }
            else if (_qs == "1")
            {
                sqlstr += " and gclb_com in ('LJ','XFZX') ";
            }

            // The query is passed by ref so that conditions built from list can be appended after
            // WHERE 1=1, with their values placed in parameters.
            DataUtility.GetSearchClause(list, parameters, ref sqlstr);
            // The "t" argument matches the derived table's alias. Sorting by orderby and paging
            // are left to DB, and the total number of matching rows comes back through
            // allRecordCount.
            return DB.ExeSqlForDataTable(sqlstr, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 获取二审意见发放列表
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public DataTable RetrieveCcyjsff_List(List<IDataItem> list, string _qs, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();

            // This query has the same shape as the round-0 list but adds tighter conditions on the
            // current round d: sc_sjzt=100, scjl of 100 or 70, a.sclc not 0, Isexempt=1 and
            // ccflag=1 instead of 0. It also returns d's ccyjsff columns, which GetCcyjsffCount
            // filters on.
            string sqlstr = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.xmmc,a.bjbh,a.scsf_sjzt,a.sftzd_sjzt,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ cast(c.sclc AS varchar)+'轮' END AS sclc,d.ccyjsffrq,d.ccyjsffsjzt,d.ccyjsffjbr,
           a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt,c.yjsshrq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,a.sfBIM,ISNULL(e.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
    LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND a.sclc=d.sclc
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1
	        Group by xmid
	    ) as tt
    ) as e on e.xmid = a.xmid   
    WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 and d.sc_sjzt=100 and ( d.scjl=100 or d.scjl=70) and a.sclc<>0
    and c.yjsshsjzt =100 and (a.jsfwsfzz!=1 or (a.jsfwsfzz=1 and d.yjsshsjzt =100 )) and a.Isexempt=1 and d.ccflag=1
) AS t WHERE 1=1 ";

            // This is the same category switch as in RetrieveYsyjsff_List, applied to t.
            if (_qs == "0")
            {
                sqlstr += " and gclb_com not in ('LJ','XFZX') ";
            }
            else if (_qs == "1")
            {
                sqlstr += " and gclb_com in ('LJ','XFZX') ";
            }

            DataUtility.GetSearchClause(list, parameters, ref sqlstr);
            return DB.ExeSqlForDataTable(sqlstr, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 根据id查人员信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public DataTable ReadRyxxBykeys(string userid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // The user id is bound as a parameter and is never concatenated into the SQL text.
            string sqlstr = @"SELECT * FROM g_User WHERE UserID=@UserID ";
            parameters.Add("@UserID", userid);
            return DB.ExeSqlForDataTable(sqlstr, parameters, "dt");
        }
        /// <summary>
        /// 获取一审项目、分配、设计、收费信息
        /// </summary>
        /// <param name="xmid">工程id</param>
        /// <returns></returns>
        public DataTable ReadYsyjsff(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();

            // c is joined on xmid alone, so the WHERE clause narrows it to the round-0 row with
            // DataState and sc_sjzt equal to 100. bfr is the name of the user stored in
            // c.yjsffrid, and sjdw_lxryddh is the phone of the company matched by a.sjdw_ID. An
            // empty table means the project has no such round-0 row.
            string sqlstr = @"
SELECT * FROM 
(
   SELECT a.xmid,a.xmmc,a.jsfwsfzz,c.yjsffrq,c.yjsffsjzt,c.yjsffrid,c.yjsffbz,c.scjl,d.UserName as bfr,e.lxdh as sjdw_lxryddh
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    left join scgl_sclc as c on a.xmid=c.xmid 
    left join g_User as d on c.yjsffrid=d.UserID
    left join kcsjgl_qyjbqkb as e on a.sjdw_ID=e.qyID 
    WHERE c.DataState=100 and c.sclc=0 and c.sc_sjzt=100 and a.xmid = @xmid 
) as t WHERE  1=1 ";

            parameters.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sqlstr, parameters, "dt");
        }

        /// <summary>
        /// 获取二审意见发放项目、分配、设计、收费信息
        /// </summary>
        /// <param name="xmid">工程id</param>
        /// <returns></returns>
        public DataTable ReadFsCcyjsff(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();

            // Unlike ReadYsyjsff, this reads the row for the project's current round a.sclc. It
            // resolves bfr from c.ccyjsffjbr instead of c.yjsffrid.
            string sqlstr = @"
SELECT * FROM 
(
   SELECT a.xmid,a.xmmc,a.jsfwsfzz,c.ccyjsffrq,c.ccyjsffsjzt,c.ccyjsffjbr,c.yjsffbz,c.scjl,d.UserName as bfr,e.lxdh as sjdw_lxryddh
    FROM scgl_xmxx as a 
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    left join scgl_sclc as c on a.xmid=c.xmid and a.sclc=c.sclc
    left join g_User as d on c.ccyjsffjbr=d.UserID
    left join kcsjgl_qyjbqkb as e on a.sjdw_ID=e.qyID 
    WHERE c.DataState=100 and c.sclc=a.sclc and c.sc_sjzt=100 and a.xmid = @xmid 
) as t WHERE  1=1 ";

            parameters.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sqlstr, parameters, "dt");
        }



        /// <summary>
        /// 根据项目id获取项目
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // This returns the raw scgl_xmxx row, or rows, for xmid; a table shaped this way can
            // be edited and handed to submitChangeXmxx.
            string sqlstr = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";

            return DB.ExeSqlForDataTable(sqlstr, parameters, "dt");
        }

        /// <summary>
        /// 获取审查流程表格模式
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaSclc()
        {
            // The condition 1=2 matches no row, so the result is an empty table with the full
            // scgl_sclc column set. It can be filled with new rows for submitChangeSclc. No
            // parameters are needed, so null is passed.
            string sqlstr = @"select * from scgl_sclc where 1=2";
            return DB.ExeSqlForDataTable(sqlstr, null, "dt");
        }
        /// <summary>
        /// 获取recid
        /// </summary>
        /// <returns></returns>
        public string GetRecId()
        {
            // The next key is the largest RecId plus one, and ISNULL makes an empty table start at
            // 1. PadLeft pads the scalar to eight characters with zeros, so 42 becomes "00000042".
            // A value already eight or more characters long is returned unchanged.
            string sqlstr = @" SELECT ISNULL(MAX(RecId), 0) + 1 FROM scgl_sclc ";
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sqlstr, parameters).PadLeft(8, '0');
        }

        /// <summary>
        /// 根据项目id获取审查流程表
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <returns></returns>
        public DataTable ReadOnlySclc(string xmid, string sclc)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            // Both keys are bound as parameters. The result can hold more than one row if several
            // rows share the project and round.
            string sqlstr = @" select * from scgl_sclc where xmid=@xmid and sclc=@sclc";

            return DB.ExeSqlForDataTable(sqlstr, parameters, "dt");
        }

        /// <summary>
        /// 提交意见发放信息
        /// </summary>
        /// <param name="dtSclc">审查流程表</param>
        public void submitChangeSclc(DataTable dtSclc)
        {
            // The select names scgl_sclc and its columns but returns no rows; DB.Update receives
            // it alongside dtSclc. Tables from GetSchemaSclc or ReadOnlySclc have that column
            // layout.
            string sqlstr = "select * from scgl_sclc where 1=2 ";

            //保存入库
            DB.Update(sqlstr, null, dtSclc);
        }

        /// <summary>
        /// 修改状态信息
        /// </summary>
        /// <param name="dtXmxx">项目</param>
        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // This is the same save pattern as submitChangeSclc, aimed at scgl_xmxx. Tables read
            // by ReadOnlyXmxx have the matching columns.
            string sqlstr = "select * from scgl_xmxx where 1=2 ";

            //保存入库
            DB.Update(sqlstr, null, dtXmxx);
        }

        /// <summary>
        /// 删除审查流程表记录
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <param name="sclc">审查流程</param>
        public void DeleteSclcByXmid(string xmid, string sclc)
        {
            // This removes every scgl_sclc row with this project id and round number.
            string sqlstr = "Delete from scgl_sclc where xmid = @xmid and sclc=@sclc";
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            DB.ExecuteNonQuerySql(sqlstr, parameters);
        }

        /// <summary>
        /// 获取一审意见发放的条数
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public int GetYsyjsffCount(List<IDataItem> list, string type, string _qs)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // The filters match RetrieveYsyjsff_List but leave out the e join. That join is
            // grouped by xmid and adds at most one row per project, so the count equals the list
            // total for the same list and _qs.
            string sqlstr = @"
                        SELECT COUNT(*) FROM 
                        (
                            SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,
                                   a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt
                                   ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType,d.ccflag
                                   ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
                            FROM scgl_xmxx AS a 
                            LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
                            LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
                            LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND a.sclc=d.sclc
                            WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 
                            and c.yjsshsjzt =100 and (a.jsfwsfzz!=1 or (a.jsfwsfzz=1 and d.yjsshsjzt =100 )) and d.ccflag=0
                          ) AS t WHERE 1=1
                        ";

            // "yff" counts rows whose round-0 yjsffsjzt is 100 and "wff" counts rows where it is
            // 0. Any other type adds no status filter, so rows with any status value are counted.
            switch (type)
            {
                case "yff":
                    sqlstr += "  and yjsffsjzt = 100 ";
                    break;
                case "wff":
                    sqlstr += " and yjsffsjzt = 0 ";
                    break;
            }

            if (_qs == "0")
            {
                sqlstr += " and gclb_com not in ('LJ','XFZX') ";
            }
            else if (_qs == "1")
            {
                sqlstr += " and gclb_com in ('LJ','XFZX') ";
            }

            DataUtility.GetSearchClause(list, parameters, ref sqlstr);
            // COUNT(*) always yields exactly one row, so the scalar string is parsed straight to
            // an int.
            return int.Parse(DB.ExeSqlForString(sqlstr, parameters));
        }

        /// <summary>
        /// 获取二审意见发放的条数
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public int GetCcyjsffCount(List<IDataItem> list, string type, string _qs)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // The filters mirror RetrieveCcyjsff_List without its e join. d.ccyjsffsjzt is exposed
            // so the status switch below can test the current round.
            string sqlstr = @"
                        SELECT COUNT(*) FROM 
                        (
                            SELECT a.xmid,a.xmmc,a.bjbh,c.sclc AS sclc_com,CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,d.ccyjsffsjzt,
                                   a.gclb_com,a.xmdz,a.ssds_com,a.ssqx_com,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,c.sc_jsrq,a.rwfp_rq,c.blqx,c.yjsffrq ,c.yjsffsjzt
                                   ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
                                   ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
                            FROM scgl_xmxx AS a 
                            LEFT JOIN SGTSC_Code AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
                            LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid AND c.sclc=0
                            LEFT JOIN scgl_sclc AS d on a.xmid=d.xmid AND a.sclc=d.sclc
                            WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 and (d.scjl=100 or d.scjl=70) and d.sc_sjzt=100 and a.sclc<>0
                            and c.yjsshsjzt =100 and (a.jsfwsfzz!=1 or (a.jsfwsfzz=1 and d.yjsshsjzt =100 )) and a.Isexempt=1 and d.ccflag=1
                          ) AS t WHERE 1=1
                        ";

            // This status switch uses the current round's ccyjsffsjzt, whereas GetYsyjsffCount
            // tests the round-0 yjsffsjzt.
            switch (type)
            {
                case "yff":
                    sqlstr += "  and ccyjsffsjzt = 100 ";
                    break;
                case "wff":
                    sqlstr += " and ccyjsffsjzt = 0 ";
                    break;
            }

            if (_qs == "0")
            {
                sqlstr += " and gclb_com not in ('LJ','XFZX') ";
            }
            else if (_qs == "1")
            {
                sqlstr += " and gclb_com in ('LJ','XFZX') ";
            }

            DataUtility.GetSearchClause(list, parameters, ref sqlstr);
            return int.Parse(DB.ExeSqlForString(sqlstr, parameters));
        }

        #endregion

        #region 一审统计报表
        /// <summary>
        /// 一审意见发放报表
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public DataTable Readyjsspjl(List<IDataItem> list)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // Only projects whose round-0 yjsffsjzt is 100 are listed. 项目类型 is chosen by checking
            // gclb_com for FK, JC, JK, SK and LJ first, then Sfbgxm=1, then FJ and SZ, then
            // gczlb_com. Subquery d maps the same branches to sort numbers; for example a project
            // with gclb_com FJ and Sfbgxm 1 gets 设计变更 and number 4. Dates use CONVERT style 102,
            // yyyy.mm.dd. 序号 is numbered inside t, before any conditions from list are applied to
            // t.
            string sqlstr = @"
select t.序号,t.项目类型, t.项目编号,t.项目名称,t.受理日期,t.一审意见发放日期,t.备注 FROM
    (
    SELECT ROW_NUMBER() OVER (ORDER BY d.gclb ASC,c.yjsffrq ASC) AS 序号, (CASE a.gclb_com WHEN 'FK' THEN '房勘' WHEN 'JC' THEN '基础' WHEN 'JK' THEN '备案' 
           WHEN 'SK' THEN '市勘' WHEN 'LJ' THEN '绿色方案' ELSE CASE Sfbgxm WHEN 1 THEN '设计变更' ELSE CASE a.gclb_com WHEN 'FJ' THEN '房建' WHEN 'SZ' THEN '市政' 
           ELSE CASE a.gczlb_com WHEN 25 THEN '幕墙' WHEN 26 THEN '其他' WHEN 27 THEN '装修'WHEN 28 THEN '钢结构' ELSE '其他'END END END END) AS 项目类型,a.bjbh 项目编号,
           a.xmmc 项目名称, CONVERT(varchar(100), c.sc_jsrq , 102) 受理日期, CONVERT(varchar(100), c.yjsffrq ,102) 一审意见发放日期,'' AS 备注,a.ssds_com,a.ssqx_com,a.gclb_com,
           c.yjsffrq,c.sc_jsrq
           ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b ON a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c ON a.xmid=c.xmid AND c.sclc=0
	LEFT JOIN  
	    (SELECT (CASE gclb_com WHEN 'FK' THEN 1 WHEN 'JC' THEN 9 WHEN 'JK' THEN 11 WHEN 'SK' THEN 2 WHEN 'LJ' THEN 10
	            ELSE CASE Sfbgxm WHEN 1 THEN 4 ELSE CASE gclb_com WHEN 'FJ' THEN 3 WHEN 'SZ' THEN 5 ELSE CASE gczlb_com WHEN 25 THEN 6 
                WHEN 26 THEN 8 WHEN 27 THEN 7 WHEN 28 THEN 12 ELSE 8 END END END END) AS gclb,xmid 
         FROM scgl_xmxx
        ) d  ON a.xmid=d.xmid 
    WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 and c.yjsshsjzt =100 and c.yjsffsjzt = 100
    ) AS t
WHERE 1=1 ";
            // The outer select shows only the report columns, but conditions added here can still
            // test the columns t carries, such as ssds_com, ssqx_com, gclb_com and the raw dates.
            DataUtility.GetSearchClause(list, parameters, ref sqlstr);
            return DB.ExeSqlForDataTable(sqlstr, parameters, "dt");
        }

        /// <summary>
        /// 一审意见发放按项目类型报表
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public DataTable Readyjsspjlhbhs(List<IDataItem> list)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // This uses the same sort numbers as subquery d in Readyjsspjl. It counts projects per
            // number over the same set of projects, with no derived table, so any added conditions
            // apply directly to the joined tables.
            string sqlstr = @" 
    SELECT d.gclb ,COUNT(d.gclb) AS hbhs
	FROM scgl_xmxx AS a 
    LEFT JOIN SGTSC_Code AS b ON a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c ON a.xmid=c.xmid AND c.sclc=0
	LEFT JOIN  
	(SELECT (CASE gclb_com WHEN 'FK' THEN 1 WHEN 'JC' THEN 9 WHEN 'JK' THEN 11 WHEN 'SK' THEN 2 WHEN 'LJ' THEN 10
	        ELSE CASE Sfbgxm WHEN 1 THEN 4 ELSE CASE gclb_com WHEN 'FJ' THEN 3 WHEN 'SZ' THEN 5 ELSE CASE gczlb_com WHEN 25 THEN 6 
            WHEN 26 THEN 8 WHEN 27 THEN 7 WHEN 28 THEN 12 ELSE 8 END END END END) AS gclb,xmid 
     FROM scgl_xmxx
    ) d ON a.xmid=d.xmid 
            WHERE c.DataState=100  AND c.sc_sjzt=100  AND a.state = 0 and c.yjsshsjzt =100 and c.yjsffsjzt = 100";
            DataUtility.GetSearchClause(list, parameters, ref sqlstr);
            // GROUP BY is appended only after the search conditions so that they land in the WHERE
            // clause. Each result row is one sort number with its project count in hbhs.
            sqlstr += @" GROUP BY d.gclb
                     ORDER BY d.gclb"; 
            return DB.ExeSqlForDataTable(sqlstr, parameters, "dt");
        }
        /// <summary>
        /// 设计负责人
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="xmsczy_com">项目成员角色代码</param>
        /// <returns></returns>
        public string ReadSchzrsf(string xmid,string xmsczy_com)
        {
            SqlParameterCollection parameters = DB.CreateSqlParameterCollection();
            // This takes the largest scr_sf among the scgl_rwfp rows for the project and role
            // code. Any number of matching rows therefore gives a single scalar, and no match
            // makes MAX return NULL.
            string sqlstr = @"select MAX(scr_sf) from scgl_rwfp as a 
                         where xmid = @xmid and xmsczy_com =@xmsczy_com 
                          ";
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            return DB.ExeSqlForString(sqlstr, parameters);
        }
        #endregion
    }
}
