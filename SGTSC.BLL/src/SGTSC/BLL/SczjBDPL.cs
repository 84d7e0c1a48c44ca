/*
 * Reads and writes a drawing-review workflow's tables through the DBOperator in DB: projects and
 * sub-projects, reviewer assignments (scgl_rwfp), review records (scgl_scjlb), opinions
 * (scgl_scyjb), drawings with annotation XML (scgl_Tzxx) and grant records (scgl_sqjlb,
 * scgl_tzsqjlb). Reads are parameterised SQL that join SGTSC_Code by CodeType to turn stored codes
 * into labels. Many writes set columns on a fetched or blank schema row and pass the table to
 * DB.Update; new ids are MAX+1 read just before insert. Larger flows chain these: copying a
 * reviewer's annotations and opinions into scr_sf 0 records, recalling a submission, deleting an
 * opinion with its annotation entry, and building UNION-based opinion reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using System.Text;
using SGTSC.DAL;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Serialization;

namespace SGTSC.BLL
{
	/// <summary>
	/// Both constructors give DB and _HospiceDAL.DB separate new DatabaseOperator instances, so the
	/// log writes and the queries here never share one operator object. WorkUser is set only by the
	/// AppUser constructor. The paths that log (UpdateScjlb, the error branch of UpdateSclcb, the
	/// missing-drawing branch of DeleteScyj and the drawing-failure branch of CopyScryjToHzScryj)
	/// read WorkUser.LoginID and WorkUser.UserName, so they need an instance built with the AppUser
	/// constructor.
	/// </summary>
	public class SczjBDPL
    {
        /// <summary>
        /// In this class _HospiceDAL is called only for AppendLog, which receives an action name, a
        /// system name, a project or sub-project id, the round number, a module name, detail text
        /// and the acting user's login id and name. Its DB property is assigned in each constructor
        /// rather than where the field is initialised.
        /// </summary>
        private HospiceDAL _HospiceDAL = new HospiceDAL();

        Experts_DAL _ExpertDal = new Experts_DAL();

        /// <summary>
        /// Every query in this class is built from this operator: parameter collections come from
        /// CreateSqlParameterCollection on it, and the SQL text and bound values are then handed
        /// back to the same instance to run.
        /// </summary>
        private DBOperator DB { get; set; }

        /// <summary>
        /// Supplies LoginID and UserName to the AppendLog calls. It keeps the default null when the
        /// parameterless constructor is used.
        /// </summary>
        private AppUser WorkUser { get; set; }

        public SczjBDPL()
        {
            // The parameterless constructor leaves WorkUser null, so instances made here fit
            // callers that only reach the read and write paths that never log.
            this.DB = new DatabaseOperator();

            // _HospiceDAL gets its own DatabaseOperator, separate from DB, so its log writes run
            // through a different operator instance from the queries and updates in this class.
            _HospiceDAL.DB = new DatabaseOperator();
        }

        public SczjBDPL(AppUser workUser)
        {
            // Keeping the user on the instance lets the logging branches attribute each change to
            // LoginID and UserName without the user being passed to every method.
            this.WorkUser = workUser;
            this.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            // The xmid value is bound as a parameter, not spliced into the SQL text; the same
            // pattern is used for every caller-supplied value in the reads that follow.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // Builds one wide row of project data for printing. The WHERE on b.sclc = 0 turns the
            // LEFT JOIN to scgl_sclc into a required match, so a project with no sclc 0 round
            // returns nothing. scgl_xmdtgc (k) is joined on xmid alone, so a project with three
            // sub-projects returns three rows. For change projects (Sfbgxm 1) the overall design
            // unit name and grade come from the linked project l through Bgxmid. The string
            // literals supply fixed text columns, and scjl maps 80 to 整改, 70 to 基本通过 and anything
            // else, including NULL, to 通过.
            string sql = @"
SELECT c.UserName as jbr,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,a.rfdj,e.CodeInfo as ssds,f.CodeInfo as ssqx,g.CodeInfo as sjdj,a.*,b.RecId,b.DataState,b.sc_jsrq,b.js_jbr,b.sc_hzrq,h.jgmc,case a.gclb_com when 'JG' then '既有建筑维修改造' else a.gclb_com end as gclbjg,
k.nhdj,ISNULL(a.Sfbgxm,'0') as IsBg,
REPLACE(k.cdlb,'|','') AS cdlb,
REPLACE(k.kzdj,'|','') AS kzdj,
REPLACE(k.jcxs,'|','') AS jcxs,
REPLACE(k.jgtx,'|','') AS jgtx,
REPLACE(k.kzsfld,'|','') AS sfld, 
k.gd,
k.cs_ds,
k.cs_dx,
a.jzzgd,
a.zcs_ds,
k.jzyt AS jzgn,
k.sygn,
k.mqmj,
k.zyzcjgxs,
k.gjmj,
k.dcgjdkkd,
k.dckj,
k.qxgjglb,
'详见各专业意见' AS scfw,
'无违反相关法律、法规规定的问题。' AS wfgdqx,
'详见各专业意见' AS yqdqx,
'' AS fhdj,
'' AS rfsjlb,
'' AS ysrq,
'' AS yjs,
a.sjdw_mc AS sjqymc,
CASE WHEN  a.Sfbgxm=1  THEN l.sjdw_mc ELSE a.ztsjdw_mc END  AS ztsjqymc,
a.sjdw_zzdj_com AS dwsjdj,
CASE WHEN  a.Sfbgxm=1  THEN l.sjdw_zzdj_com ELSE a.ztsjdw_zzdj_com  END   AS  ztdwsjdj,
a.jsdw_mc AS jsdw,
a.ysjdw_mc AS zxsjqymc,
a.ysjdw_zzdj_com AS zxdwsjdj,
a.kcdw_mc AS kcqymc,
a.kcdw_zzdj_com AS dwkcdj,
a.ssqx_com,
a.Isjsfwxm,
b.sc_bsrq AS ssrq,
b.sc_jsrq AS jsrq,
'' AS kzsfld,
'' AS kzsflb,
j.CodeInfo AS kcdj,
i.CodeInfo as gczlb,
'' AS rfdj_codename,
m.lxdh as sjdw_lxryddh,
CASE WHEN  b.scjl=80  THEN '整改' WHEN  b.scjl=70  THEN '基本通过' ELSE '通过'  END   AS  scjl
FROM scgl_xmxx as a 
LEFT JOIN scgl_xmdtgc  as k on a.xmid = k.xmid
LEFT JOIN scgl_sclc    as b on a.xmid=b.xmid 
LEFT JOIN g_User       as c on b.js_jbr = c.UserID
LEFT JOIN SGTSC_Code   as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code   as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN jggl_jgjbqkb as h on a.jgID =h.jgID
LEFT JOIN SGTSC_CODE   as i on a.gczlb_com = i.Code and i.CodeType='工程子类别' 
LEFT JOIN SGTSC_Code   as j on a.kcdj_com = j.Code and j.CodeType = '勘察等级'
left join kcsjgl_qyjbqkb as m on a.sjdw_ID=m.qyID 
left join scgl_xmxx as l on a.Bgxmid=l.xmid 
WHERE b.sclc=0 and  a.xmid = @xmid
";
            // The table comes back named "dt"; an empty table means either the project is absent
            // or it has no sclc 0 row in scgl_sclc.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

		/// <summary>
		/// 获取项目信息
		/// </summary>
		/// <param name="xmid"></param>
		/// <returns></returns>
		public DataTable ReadXmxxByXmid(string xmid)
		{
			// Only xmid is bound; the query has no round or discipline filter.
			var parameters = DB.CreateSqlParameterCollection();
			parameters.Add("@xmid", xmid);
			// Returns the project row with one extra column, hsrxm, the name from jggl_scry whose
			// scrID equals mjhsrID_1; when no such person exists hsrxm is NULL but the project row
			// is still returned. UpdateXmxx edits Rows[0] of this table and hands it to
			// submitChangeXmxx.
			string sql = @"
SELECT scgl_xmxx.*,jggl_scry.xm AS hsrxm 
FROM scgl_xmxx LEFT JOIN jggl_scry ON jggl_scry.scrID = scgl_xmxx.mjhsrID_1
WHERE xmid=@xmid";
			// An empty table here makes UpdateXmxx throw on Rows[0]; that exception is turned into
			// its Error result.
			return DB.ExeSqlForDataTable(sql, parameters, "dt");
		}

		/// <summary>
		/// 根据Keys获取项目信息
		/// </summary>
		/// <param name="xmid"></param>
		/// <param name="sclc_com"></param>
		/// <param name="xmsczy_com"></param>
		/// <param name="scr_sf"></param>
		/// <returns></returns>
		public DataTable ReadXmscscByKeys(string xmid, string sclc_com, string xmsczy_com, string scr_sf)
        {
            // Four values are bound, but the SQL text references only @xmid, @xmsczy_com and
            // @sclc_com.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@sclc_com", sclc_com);
            // Joins the project to its review records for one discipline and round. The scgl_scjlb
            // join matches on xmsczy_com and sclc only, so when several records exist for that
            // discipline and round each one produces its own output row, all carrying the same
            // project columns. Labels for sub-category, design grade, city, district, street and
            // construction nature are looked up by CodeType, and jbr is the user name of the
            // scgl_sclc row's csjs_jbr.
            string sql = @" 
SELECT a.*,d.*,b.CodeInfo AS gczlb,c.CodeInfo AS sjdj,e.sc_jsrq as js_rq,f.UserName as jbr,g.CodeInfo as ssds,h.CodeInfo as ssqx,j.CodeInfo as ssjd,k.CodeInfo as jsxz
FROM scgl_xmxx as a
LEFT JOIN SGTSC_Code as b  on b.Code = a.gczlb_com and b.CodeType='工程子类别'
LEFT JOIN SGTSC_Code as c  on c.Code = a.sjdj_com and c.CodeType = '设计等级'
LEFT JOIN scgl_scjlb as d  on d.xmid = a.xmid and d.xmsczy_com = @xmsczy_com  and d.sclc =@sclc_com
LEFT JOIN scgl_sclc  as e  on a.xmid = e.xmid and e.sclc =@sclc_com
LEFT JOIN g_User     as f  on e.csjs_jbr = f.UserID
LEFT JOIN SGTSC_Code   as g on a.ssds_com = g.Code and g.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as h on a.ssqx_com = h.Code and h.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as j on a.ssjd_com = j.Code and j.CodeType = '所属街道'
LEFT JOIN SGTSC_Code   as k on a.jsxz_com = k.Code and k.CodeType = '建设性质'
WHERE a.xmid = @xmid";
            // When the project exists but has no matching record, the row still returns with the d
            // columns NULL, because every join is a LEFT JOIN.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 更新项目信息表
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <param name="sclc"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, System.Collections.Generic.List<IDataItem> list, string sclc, string xmsczy_com)
        {
            // The whole update runs inside one try, so a missing project row, a missing review
            // record or a failed save all come back as an Error result rather than an exception.
            try
            {
                // Reads the project row first; Rows[0] on an empty table throws
                // IndexOutOfRangeException, which the catch reports with the message prefix below.
                var dt = ReadXmxxByXmid(xmid);
                // The review record must already exist, because Rows[0] is overwritten with the
                // list values along with the project row. Both are written with no transaction.
                var dtscjlb = ReadScjlb(xmid, sclc.ToInt32(), xmsczy_com).Result;
                // The review record is filled before the project row, but both are saved only
                // after both have been filled, so a failure while filling leaves the database
                // untouched.
                DataUtility.ToDataRow(list, dtscjlb.Rows[0]);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // The project row is saved before the review record. If submitChangeScjlb then
                // fails, the project change has already been written and the method still returns
                // the Error result.
                submitChangeXmxx(dt);
                submitChangeScjlb(dtscjlb);
                // Success is reported as Result "sucess"; several other update methods here return
                // the same literal, so callers test for that exact text.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                // The status is FunctionResultStatus.Error and the message is the fixed prefix
                // followed by the exception text.
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目信息表失败：" + e.Message);
            }
        }



        /// <summary>
        /// 根据项目xmid获取信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable RetrieveXmdtgc(int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            // Only xmid is bound; paging and ordering values are passed separately to
            // ExeSqlForDataTable.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            // Lists every sub-project of the project with its technical fields. The code-table
            // join requires both the sub-category code and b.ParentCode to equal the project's
            // gclb_com, so gczlb is filled only when the sub-category belongs to the project's
            // category; otherwise it is NULL and the row is still listed.
            string sql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code and c.gclb_com = b.ParentCode   and b.CodeType  ='工程子类别'
WHERE a.xmid = @xmid ";

            // The value set here is replaced by whatever the out argument of the paged call
            // returns.
            allRecordCount = 0;
            // The outer alias "t", orderby, pageSize and pageIndex go to the paged
            // ExeSqlForDataTable overload, which also supplies allRecordCount.
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 根据项目xmid获取信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgc(string xmid, string sclc, string sczy_com, string scjlbId)
        {
            // All four arguments are bound; sclc and scjlbId are only echoed back as columns and
            // do not filter the rows.
            var parameters = DB.CreateSqlParameterCollection();
			parameters.Add("@xmid", xmid);
            parameters.Add("@sczy_com", sczy_com);
            parameters.Add("@sclc", sclc);
            parameters.Add("@scjlbId", scjlbId);

            // Returns only sub-projects that have at least one scgl_Tzxx drawing whose Sczy_code
            // equals sczy_com, via the IN subquery. DataState comes from scgl_sclc matched on the
            // project's own sclc column (c.sclc), not on the passed sclc, and becomes 0 when no
            // round row exists. The echoed @sclc, @scjlbId and @sczy_com columns let every row
            // carry the keys the caller used.
            string sql = @"
SELECT ISNULL(d.DataState,0) as DataState,@sclc as sclc,@scjlbId as scjlbID,a.xmid,a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,a.gczlb_com,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,@sczy_com as sczy_com
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code and c.gclb_com = b.ParentCode  and b.CodeType  ='工程子类别' 
LEFT JOIN scgl_sclc  as d  ON  a.xmid = d.xmid and c.sclc = d.sclc
WHERE a.xmid = @xmid and a.dtgcID in (
select distinct dtgcID from scgl_Tzxx where Sczy_code = @sczy_com
)";
            
            // The table is wrapped in a FunctionResult with default status; no error handling is
            // done here, so exceptions reach the caller.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        /// <summary>
        /// 根据项目xmid获取几个自由子项信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgcByXmid(string xmid, string sclc, string sczy_com)
        {
            // sclc and sczy_com are bound only so they can be returned as constant columns.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@sczy_com", sczy_com);
            // DISTINCT(a.xmid) applies DISTINCT to the whole select list, not to xmid alone, so it
            // removes only fully identical rows. dtgc_jzmj adds above- and below-ground area in
            // SQL; if either is NULL the sum is NULL. DrawingType falls back to 'PDF' when the
            // project has none, and dtgc_sfBIM_name turns the flag into 是 for 1 and 否 for anything
            // else, NULL included.
            string sql = @"
SELECT DISTINCT(a.xmid),a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,(a.jzmj_ds+a.jzmj_dx) as dtgc_jzmj,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,@sczy_com as sczy_com,
a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
a.dkdw,a.kd,a.sfcxgc,a.sfjgz,a.jzyt as jzgn,a.sygn,a.sfgjg,a.zsmj,@sclc as sclc
,ISNULL(c.DrawingType,'PDF') AS DrawingType,(case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and b.CodeType  ='工程子类别'  and c.gclb_com = b.ParentCode
WHERE a.xmid = @xmid ";
            // The result holds every sub-project of the project, since no drawing or discipline
            // filter is applied.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }


            /// <summary>
            ///表格查询表单表
            /// </summary>
            /// <param name="pageSize"></param>
            /// <param name="pageIndex"></param>
            /// <param name="orderby"></param>
            /// <param name="allRecordCount"></param>
            /// <param name="xmid"></param>
            /// <returns></returns>
        public DataTable RetrieveBscl(int pageSize, int pageIndex, string orderby, out int allRecordCount, string gclb, string lslx, string ssqx, string version, string xmid)
        {
            // myOperator is the same instance as DB; the local alias is used for the parameter
            // collection and the final query.
            DBOperator myOperator = DB;
            var parameters = myOperator.CreateSqlParameterCollection();

            // Lists required policy documents (zllx 政策性审查资料) for a category and version.
            // CHARINDEX(Sclx,@lslx)>0 is a substring test, so lslx may name several review types
            // in one string and a document matches when its Sclx appears anywhere inside it. The
            // LEFT JOIN to scgl_bscl_upload adds the uploaded filename for this project; a
            // document with no upload keeps filename NULL, and one with two uploads appears twice.
            string sql = @"
SELECT a.*,a.Name AS bsclmc,b.filename FROM dbo.d_scgl_bscl as a
LEFT JOIN scgl_bscl_upload b ON a.No=b.bscl_com AND b.xmid=@xmid
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0 and version=@version 
";

			// Defaults to "0" so that, on the split path, a missing or empty flag still follows
			// the non-change rules below.
			string is_sfbgxm = "0";
			// gclb may come as "code|isChange|date". When split, index 1 is the change-project
			// flag and index 2 (read only for JG) is a date string that decides which documents
			// are excluded. Fewer parts than these indexes throw.
			if (gclb.Contains("|"))
            {
                // Substring(0, gclb.Length) returns the whole string, so this is a plain split on
                // '|'.
                string[] gclbs = gclb.Substring(0, gclb.Length).Split('|');
				// Only the code part is bound as @gclb_com; the flag and date parts shape the SQL
				// text instead.
				parameters.Add("@gclb_com", gclbs[0].ToString2());
				var gclb_com = gclbs[0].ToString2();
                // Example: "JG|1|" gives gclb_com "JG", is_sfbgxm "1" and an empty date part,
                // which takes the empty-date branch below.
                is_sfbgxm = gclbs[1].ToString2();
                //既有建筑维修改造
                if (gclb_com == GclbType.JG.ToString())
                {
                    // Read only for JG; other categories never touch gclbs[2], so "JZGC|0" with
                    // two parts is accepted.
                    var is_wsh_jg = gclbs[2].ToString2();
                    if (is_sfbgxm == "1")
                    {
                        if (is_wsh_jg!= string.Empty)
                        {
                            // The date part is converted with the library's ToDateTime and
                            // compared with a fixed cutoff in the next test.
                            var wshdt = is_wsh_jg.ToDateTime();
                            // Change projects dated before this cutoff exclude document 2207, and
                            // later ones exclude 2202–2204. An empty date falls back to the later
                            // rule.
                            if (wshdt < "2021-10-19 00:53:07.503".ToDateTime())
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
                        // JG projects that are not change projects list only documents 2201 and
                        // 2205–2207.
                        sql += " and No in ('2201','2205','2206','2207') ";
                    }
                }

                // Only the exact flag "0" removes the named commitment document; a flag of "1", or
                // any other text, keeps it in the list.
                if (is_sfbgxm == "0")
                {
                    // The document is excluded by its Name text, not by its No, so renaming it in
                    // d_scgl_bscl would stop this filter from matching.
                    sql += " and Name <> '★免于施工图审查项目勘察设计文件质量自审承诺书' ";
                }

                if (gclb_com == GclbType.JZGC.ToString())
                {
                    // Each named district drops the other districts' documents and keeps its own.
                    // Any other district drops all three. Example for JZGC: 建邺区 keeps 1419 only.
                    if (ssqx == ((int)BeAnDengJi.建邺区).ToString2())
                    {
                        sql += " and No not in ('1420','1421') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.鼓楼区).ToString2())
                    {
                        sql += " and No not in ('1419','1421') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.秦淮区).ToString2())
                    {
                        sql += " and No not in ('1419','1420') ";
                    }
                    else
                    {
                        sql += " and No not in ('1419','1420','1421') ";
                    }
                }else if(gclb_com == GclbType.DLGC.ToString())
                {
                    // Road projects follow the same per-district pattern with documents 1915–1917.
                    // Example: 鼓楼区 drops 1915 and 1917 and keeps 1916; a district outside the
                    // three drops all of them.
                    if (ssqx == ((int)BeAnDengJi.建邺区).ToString2())
                    {
                        sql += " and No not in ('1916','1917') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.鼓楼区).ToString())
                    {
                        sql += " and No not in ('1915','1917') ";
                    }
                    else if (ssqx == ((int)BeAnDengJi.秦淮区).ToString2())
                    {
                        sql += " and No not in ('1915','1916') ";
                    }
                    else
                    {
                        sql += " and No not in ('1915','1916','1917') ";
                    }
                }

                if (is_sfbgxm == "1")
                {
                    // For change projects this runs after the district filter, so 1419, 1421, 1915
                    // and 1917 are removed whatever the district.
                    sql += " and No not in ('1419','1421','1915','1917') ";
                }

                //排除幕墙
                if (gclb_com == GclbType.MQWT.ToString())
                {
                    // Curtain-wall projects always use version 1 of the document list, whatever
                    // version was passed. This takes effect because @version is added after this
                    // point.
                    version = "1";
                }

                //2022-06-29.幕墙不是防火熟悉时，不需要 EXCEL告知单需要大样图。 263
                if (gclb_com == GclbType.MQWT.ToString() && ssqx != ((int)BeAnDengJi.建邺区).ToString2())
                {
                    // Curtain-wall projects outside 建邺区 drop document 4305; in 建邺区 it stays in the
                    // list.
                    sql += " and No not in ('4305') ";
                }


            }
            else
            {
				// Without '|', gclb is bound whole, and the only extra filter is the district rule
				// for documents 1309–1311; the change-project and JG rules are not applied on this
				// path.
				parameters.Add("@gclb_com", gclb);

                // Each named district keeps one of 1309, 1310 and 1311 and drops the other two.
                // Example: 秦淮区 drops 1309 and 1310 and keeps 1311.
                if (ssqx == ((int)BeAnDengJi.建邺区).ToString2())
                {
                    sql += " and No not in ('1310','1311') ";
                }
                else if (ssqx == ((int)BeAnDengJi.鼓楼区).ToString2())
                {
                    sql += " and No not in ('1309','1311') ";
                }
                else if (ssqx == ((int)BeAnDengJi.秦淮区).ToString2())
                {
                    sql += " and No not in ('1309','1310') ";
                }
                else
                {
                    sql += " and No not in ('1309','1310','1311') ";
                }
            }

            // @lslx, @xmid and @version are bound after every branch has finished changing the SQL
            // text and version, so both paths bind them exactly once.
            parameters.Add("@lslx", lslx);
            parameters.Add("@xmid", xmid);
			parameters.Add("@version", version);

			allRecordCount = 0;

            // The outer alias "t" and the paging values go to the paged ExeSqlForDataTable
            // overload, which fills allRecordCount.
            return myOperator.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


		/// <summary>
		/// 表格查询表单表--新版不区分区县
		/// </summary>
		/// <param name="pageSize"></param>
		/// <param name="pageIndex"></param>
		/// <param name="orderby"></param>
		/// <param name="allRecordCount"></param>
		/// <param name="xmid"></param>
		/// <returns></returns>
		public DataTable RetrieveBscl_New(int pageSize, int pageIndex, string orderby, out int allRecordCount, string gclb, string lslx, string ssqx, string version, string xmid)
		{
			// Same operator alias as RetrieveBscl; the SQL and parameter order are otherwise
			// independent.
			DBOperator myOperator = DB;
			var parameters = myOperator.CreateSqlParameterCollection();

			// Same base query as RetrieveBscl, with no '|' parsing and no district or
			// change-project rules; the only added filter is the curtain-wall exclusion below.
			string sql = @"
SELECT a.*,a.Name AS bsclmc,b.filename FROM dbo.d_scgl_bscl as a
LEFT JOIN scgl_bscl_upload b ON a.No=b.bscl_com AND b.xmid=@xmid
WHERE gclb_com= @gclb_com and zllx='政策性审查资料' and CHARINDEX(Sclx,@lslx)>0  and version=@version 
";

            //2022-06-29.幕墙不是防火熟悉时，不需要 EXCEL告知单需要大样图。 263
            if (gclb == GclbType.MQWT.ToString() && ssqx != ((int)BeAnDengJi.建邺区).ToString2())
            {
                sql += " and No not in ('4305') ";
            }

			// gclb is bound as given, including any '|' parts, so the SQL match on gclb_com needs
			// the bare code.
			parameters.Add("@gclb_com", gclb);
			parameters.Add("@xmid", xmid);
			parameters.Add("@lslx", lslx);
			parameters.Add("@version", version);

			allRecordCount = 0;

			// The version passed in is used unchanged, unlike RetrieveBscl, which forces "1" for
			// curtain-wall projects.
			return myOperator.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
		}
		#region SGTSC_XmDtgc


		/// <summary>
		/// 表格查询表单表
		/// </summary>
		/// <param name="dtgcId"></param>
		/// <returns></returns>
		public FunctionResult<DataTable> ReadXmdtgc(string dtgcId)
		{
			// Looks up one sub-project by its id; the same parameter name style as the other
			// overloads is used, but xmid is not involved.
			var parameters = DB.CreateSqlParameterCollection();
			parameters.Add("@dtgcId", dtgcId);

			// Returns every column of scgl_xmdtgc; an empty table means the id does not exist.
			string sql = @" SELECT * from scgl_xmdtgc where dtgcId=@dtgcId ";

			// The FunctionResult carries only the table; status stays at its default.
			var resutl = new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters,"dt") };
			return resutl;
		}
		#endregion

		/// <summary>
		/// 根据情况获取项目专业列表
		/// </summary>
		/// <param name="userInfo"></param>
		/// <param name="list"></param>
		/// <param name="pageSize"></param>
		/// <param name="pageIndex"></param>
		/// <param name="orderby"></param>
		/// <param name="allRecordCount"></param>
		/// <returns></returns>
		public FunctionResult<DataTable> RetrieveXmscList_Ys(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {

            // The @UserId value is the caller's LoginID, matched below against jggl_scry.UserID
            // through the reviewer assignment.
            var parameters = DB.CreateSqlParameterCollection();
            // userInfo must not be null, since LoginID is read before any query runs.
            parameters.Add("@UserId", userInfo.LoginID);

            allRecordCount = 0;
            // First-round (sclc 0) list for the logged-in reviewer's non-lead assignments whose
            // own record is submitted (sjzt 50), on projects with state 0 and rwfp_sjzt not 0. The
            // WHERE on d and e columns makes those LEFT JOINs required matches. qtr_sf swaps 1 and
            // 2 to give the other reviewer's scr_sf, and gives 0 for any other value. Subquery h
            // keeps projects where SUM(dtgc_sfBIM) equals COUNT(*): flags 1,1,1 give 3=3, so
            // isExistTwodimensionDtxx is 0; flags 1,1,0 or 1,1,NULL give 2≠3, so it is 1.
            string sql = @"   
SELECT * FROM 
(
    SELECT a.scr_sf,case a.scr_sf when 1 then 2 when 2 then 1 else 0 END as qtr_sf,a.xmid,b.bjbh,case when b.Isexempt='1' then bjbh_guid ELSE bjbh END AS bjbh_guid,d.sclc as sclc_com,
            case d.sclc when 0 then '一审' else '复审第'+ cast(d.sclc as varchar)+'轮' end as sclc,d.scjlbID,b.xmmc,b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,
            b.jsdw_mc,b.jsfwsfzz,c.Code as sczy_com,c.CodeInfo as sczy,b.rwfp_rq,g.blqx,case d.scjl when 80 then '整改' when 90 then '退审' when 70 then '基本通过'  when 100 then '通过' else '' end as scjl,ISNULL(d.sjzt,0) as sjzt,d.tjsj as scrq,g.yjsxhsjzt,g.sc_sjzt
           ,ISNULL(b.DrawingType,'PDF') AS DrawingType, (case when b.sfBIM=1 then '是' else '否' end) as sfBIM_name,b.sfBIM,case ISNULL(h.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM      scgl_rwfp   as a
    LEFT JOIN scgl_xmxx   as b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code  as c ON a.xmsczy_com = c.Code and c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb  as d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com and a.scr_sf = d.scr_sf
    LEFT JOIN jggl_scry   as e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code  as f ON b.gclb_com = f.Code and f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc   as g ON d.xmid = g.xmid and d.sclc = g.sclc
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as h on h.xmid = a.xmid
    WHERE e.UserID = @UserId AND b.state=0 AND d.sclc =0 AND d.sjzt = 50 and b.rwfp_sjzt<>0 and a.scr_sf <> '0'
) as t WHERE 1=1 ";



            // sql is passed by ref, so the search clause built from list can change the text; the
            // outer WHERE 1=1 gives further conditions a place to attach.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Ordering and paging apply to the wrapped query "t", so search and sort columns must
            // use the aliases exposed by the inner select.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };

        }

		/// <summary>
		/// 根据情况获取项目专业列表（基点）
		/// </summary>
		/// <param name="userInfo"></param>
		/// <param name="list"></param>
		/// <param name="pageSize"></param>
		/// <param name="pageIndex"></param>
		/// <param name="orderby"></param>
		/// <param name="allRecordCount"></param>
		/// <returns></returns>
		public FunctionResult<DataTable> RetrieveXmscList_Ysjd(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {

            // Same user binding as RetrieveXmscList_Ys; only the WHERE conditions of the inner
            // query differ.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserId", userInfo.LoginID);

            allRecordCount = 0;
            // The lead-side variant of the first-round list: it keeps the caller's scr_sf '0'
            // assignments with a submitted sclc 0 record, and only when the same project and
            // discipline also has an assignment with scr_sf greater than 1. Example: a discipline
            // with assignments 0, 1 and 2 qualifies; one with only 0 and 1 does not. The BIM
            // subquery and labels match RetrieveXmscList_Ys, but qtr_sf is not produced.
            string sql = @"   
SELECT * FROM 
(
    SELECT a.scr_sf,a.xmid,b.bjbh,b.jsfwsfzz,case when b.Isexempt='1' then bjbh_guid ELSE bjbh END AS bjbh_guid,d.sclc as sclc_com,case d.sclc when 0 then '一审' else '复审第'+ cast(d.sclc as varchar)+'轮' end as sclc,
             d.scjlbID,b.xmmc,b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,c.Code as sczy_com,c.CodeInfo as sczy,b.rwfp_rq,g.blqx,
             case d.scjl when 80 then '整改' when 90 then '退审' when 70 then '基本通过' when 100 then '通过' else '' end as scjl,ISNULL(d.sjzt,0) as sjzt,d.tjsj as scrq,g.yjsxhsjzt,g.sc_sjzt
            ,ISNULL(b.DrawingType,'PDF') AS DrawingType, (case when b.sfBIM=1 then '是' else '否' end) as sfBIM_name,b.sfBIM,case ISNULL(h.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM      scgl_rwfp   as a
    LEFT JOIN scgl_xmxx   as b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code  as c ON a.xmsczy_com = c.Code and c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb  as d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com and a.scr_sf = d.scr_sf
    LEFT JOIN jggl_scry   as e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code  as f ON b.gclb_com = f.Code and f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc   as g ON d.xmid = g.xmid and d.sclc = g.sclc
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as h on h.xmid = a.xmid
    WHERE e.UserID = @UserId AND b.state=0 AND d.sclc =0 AND d.sjzt = 50 and b.rwfp_sjzt<>0  and a.scr_sf = '0'
          and Exists (select * from scgl_rwfp where scr_sf > 1 and a.xmid = scgl_rwfp.xmid and a.xmsczy_com = scgl_rwfp.xmsczy_com)
) as t WHERE 1=1 ";


            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Paging is applied to the wrapped query "t", with orderby supplied by the caller.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

		/// <summary>
		/// 根据情况获取项目专业列表
		/// </summary>
		/// <param name="userInfo"></param>
		/// <param name="list"></param>
		/// <param name="pageSize"></param>
		/// <param name="pageIndex"></param>
		/// <param name="orderby"></param>
		/// <param name="allRecordCount"></param>
		/// <returns></returns>
		public FunctionResult<DataTable> RetrieveXmscList_Fs(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {

            // Same user binding as the first-round lists.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserId", userInfo.LoginID);

            allRecordCount = 0;
            // Later-round counterpart of RetrieveXmscList_Ys: the inner WHERE requires d.sclc <> 0
            // instead of 0, and keeps non-lead assignments with a submitted record. The sclc label
            // reads 复审第N轮 from the round number, e.g. 2 gives 复审第2轮; round 0 would read 一审 but is
            // filtered out here.
            string sql = @"   
SELECT * FROM 
(
    SELECT g.sc_sjzt,a.xmid,b.bjbh,case when b.Isexempt='1' then bjbh_guid ELSE bjbh END AS bjbh_guid,d.sclc as sclc_com,a.scr_sf,case a.scr_sf when 1 then 2 when 2 then 1 else 0 END as qtr_sf,
           case d.sclc when 0 then '一审' else '复审第'+ cast(d.sclc as varchar)+'轮' end as sclc,d.scjlbID,b.xmmc,b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,
           b.jsdw_mc,b.jsfwsfzz,c.Code as sczy_com,c.CodeInfo as sczy,b.rwfp_rq,case d.scjl when 80 then '整改' when 90 then '退审' when 70 then '基本通过' when 100 then '通过' else '' end as scjl,ISNULL(d.sjzt,0) as sjzt,d.tjsj as scrq
           ,ISNULL(b.DrawingType,'PDF') AS DrawingType, (case when b.sfBIM=1 then '是' else '否' end) as sfBIM_name,b.sfBIM,case ISNULL(h.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM      scgl_rwfp   as a
    LEFT JOIN scgl_xmxx   as b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code  as c ON a.xmsczy_com = c.Code and c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb  as d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com  and a.scr_sf = d.scr_sf 
    LEFT JOIN jggl_scry   as e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code as f on b.gclb_com = f.Code and f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc   as g ON d.xmid = g.xmid and d.sclc = g.sclc
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as h on h.xmid = a.xmid
    WHERE e.UserID = @UserId  AND b.state=0 AND d.sjzt = 50 and b.rwfp_sjzt<>0 and d.sclc <>0 and a.scr_sf <> '0' 
) as t WHERE 1=1 ";


            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Results are paged over "t" with the caller's orderby.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

		/// <summary>
		/// 根据情况获取项目专业列表
		/// </summary>
		/// <param name="userInfo"></param>
		/// <param name="list"></param>
		/// <param name="pageSize"></param>
		/// <param name="pageIndex"></param>
		/// <param name="orderby"></param>
		/// <param name="allRecordCount"></param>
		/// <returns></returns>
		public FunctionResult<DataTable> RetrieveXmscList_Fsjd(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {

            // Same user binding as the other list queries.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserId", userInfo.LoginID);

            allRecordCount = 0;
            // Later-round counterpart of RetrieveXmscList_Ysjd: lead assignments (scr_sf '0') in
            // rounds other than 0 with a submitted record, kept only when the project and
            // discipline also have an assignment with scr_sf greater than 1.
            string sql = @"   
SELECT * FROM 
(
    SELECT g.sc_sjzt,a.xmid,b.bjbh,case when b.Isexempt='1' then bjbh_guid ELSE bjbh END AS bjbh_guid,d.sclc as sclc_com,a.scr_sf,case d.sclc when 0 then '一审' else '复审第'+ cast(d.sclc as varchar)+'轮' end as sclc,
           d.scjlbID,b.xmmc,b.gclb_com,b.jsfwsfzz,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,c.Code as sczy_com,c.CodeInfo as sczy,b.rwfp_rq,case d.scjl when 80 then '整改' when 90 then '退审' when 70 then '基本通过' when 100 then '通过' else '' end as scjl,ISNULL(d.sjzt,0) as sjzt,d.tjsj as scrq
           ,ISNULL(b.DrawingType,'PDF') AS DrawingType, (case when b.sfBIM=1 then '是' else '否' end) as sfBIM_name,b.sfBIM,case ISNULL(h.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM      scgl_rwfp   as a
    LEFT JOIN scgl_xmxx   as b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code  as c ON a.xmsczy_com = c.Code and c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb  as d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com  and a.scr_sf = d.scr_sf 
    LEFT JOIN jggl_scry   as e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code  as f on b.gclb_com = f.Code and f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc   as g ON d.xmid = g.xmid and d.sclc = g.sclc
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as h on h.xmid = a.xmid
    WHERE e.UserID = @UserId AND b.state=0 AND d.sjzt = 50 and b.rwfp_sjzt<>0 and d.sclc <>0  and a.scr_sf= '0' 
        and Exists (select * from scgl_rwfp where scr_sf > 1 and a.xmid = scgl_rwfp.xmid and a.xmsczy_com = scgl_rwfp.xmsczy_com)
) as t WHERE 1=1 ";


            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Results are paged over "t" with the caller's orderby.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

        //根据情况获取项目专业列表
        public FunctionResult<int> GetXmscCount(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, string sczt)
        {
            // Only @UserId is bound; the search clause may add more parameters to the same
            // collection.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserId", userInfo.LoginID);

            string sql = string.Empty;
            // The comparison is case-sensitive, so "YSC" matches neither branch.
            if (sczt.Equals("ysc"))
            {
                // "ysc" counts the caller's assignments whose record, matched on project,
                // discipline and scr_sf, is submitted (sjzt 50) on projects with rwfp_sjzt not 0.
                // ISNULL(d.sjzt,0) = 50 also excludes assignments with no record. Unlike the list
                // queries, there is no state or round filter, so every round's submitted record is
                // counted.
                sql = @"
    select Count(*) from
    (
        SELECT a.xmid,b.bjbh,d.sclc as sclc_com,case d.sclc when 0 then '一审' else '复审第'+ cast(d.sclc as varchar)+'轮' end as sclc,b.xmmc,b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,c.Code as sczy_com,c.CodeInfo as sczy,b.rwfp_rq,ISNULL(d.sjzt,0) as sjzt
        FROM scgl_rwfp as a
        LEFT JOIN scgl_xmxx  as b ON a.xmid = b.xmid
        LEFT JOIN SGTSC_Code as c ON a.xmsczy_com = c.Code and c.CodeType ='审查专业'
        LEFT JOIN scgl_scjlb as d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com and a.scr_sf = d.scr_sf
        LEFT JOIN jggl_scry  as e ON a.scr_ID = e.scrID
        LEFT JOIN SGTSC_Code as f on b.gclb_com = f.Code and f.CodeType = '工程类别'
        WHERE e.UserID = @UserId AND ISNULL(d.sjzt,0) = 50 and  b.rwfp_sjzt<>0
    ) as t where 1=1";
            }
            else if (sczt.Equals("wsc"))
            {
                // "wsc" joins scgl_scjlb on project and discipline without scr_sf, so an
                // assignment pairs with each reviewer's record for that discipline.
                // ISNULL(d.sjzt,0)=0 counts both unsubmitted records and assignments with no
                // record at all; the latter count once.
                sql = @"
    select Count(*) from
    (
        SELECT a.xmid,d.sclc as sclc_com,case d.sclc when 0 then '一审' else '复审第'+ cast(d.sclc as varchar)+'轮' end as sclc,b.xmmc,b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,c.Code as sczy_com,c.CodeInfo as sczy,b.rwfp_rq,ISNULL(d.sjzt,0) as sjzt
        FROM scgl_rwfp as a
        LEFT JOIN scgl_xmxx  as b ON a.xmid = b.xmid
        LEFT JOIN SGTSC_Code as c ON a.xmsczy_com = c.Code and c.CodeType ='审查专业'
        LEFT JOIN scgl_scjlb as d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com
        LEFT JOIN jggl_scry  as e ON a.scr_ID = e.scrID
        LEFT JOIN SGTSC_Code as f on b.gclb_com = f.Code and f.CodeType = '工程类别'
        WHERE e.UserID = @UserId AND ISNULL(d.sjzt,0)=0 and b.rwfp_sjzt<>0
    ) as t where 1=1";
            }

            // The search clause is appended after the branch has chosen the SQL text, and the same
            // list-driven conditions apply to either count.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Any sczt other than "ysc" or "wsc" leaves the SQL empty before the search clause is
            // appended.
            return new FunctionResult<int>() { Result = int.Parse(DB.ExeSqlForString(sql, parameters)) };

        }

        /// <summary>
        /// 获取审查记录信息（根据项目ID及专业）
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScjlb(string xmid, int sclc_com, string sczy_com, string scr_sf)
        {

            // The four bound values identify one reviewer's record for one discipline and round.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc_com);
            parameters.Add("@sczy_com", sczy_com);
            parameters.Add("@scr_sf", scr_sf);

            // Callers such as UpdateScjlb, CopyScryjToHzScryj, ReadYsyj and ReadYsyj_Zx read
            // Rows[0] of this result, so each of them needs the record to exist. The trailing "and
            // 1 = 1" has no effect on the rows returned.
            string sql = @"SELECT *
FROM scgl_scjlb
WHERE xmid = @xmid and sclc =@sclc and xmsczy_com = @sczy_com and scr_sf =@scr_sf and 1 = 1";

            // Status stays at its default; an empty table is returned when no record matches.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        /// <summary>
        /// 获取审查记录信息（主审查）
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScjlbScjl(string xmid, int sclc_com)
        {

            // Only project and round are bound; discipline and reviewer are not filtered.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc_com);

            // Returns every record in the round whose scjl is 80, which other queries here label
            // 整改, whatever its discipline or scr_sf.
            string sql = @"SELECT *
FROM scgl_scjlb
WHERE xmid = @xmid and sclc =@sclc and scjl=80 and 1 = 1";

            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        /// <summary>
        /// 获取项目负责人
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="user_id"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public DataTable ReadHZR(string xmid, string user_id,string sczy_com, string scr_sf)
        {
            // sczy_com and scr_sf are bound along with the user so either SQL branch can use them.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@user_id", user_id);
            parameters.Add("@sczy_com", sczy_com);
            parameters.Add("@scr_sf", scr_sf);
            string sql = "";

            // scr_sf "0" selects the caller's own lead assignment; any other value selects the
            // caller's non-zero assignments for the discipline without matching the specific
            // value, so "1" and "2" return the same rows.
            if (scr_sf == "0")
            {
                // The scalar subquery must yield at most one scrID for the UserID; SQL Server
                // raises an error when a subquery used with '=' returns more than one value.
                sql += " SELECT * FROM scgl_rwfp WHERE xmid=@xmid and scr_ID = (SELECT scrID FROM jggl_scry WHERE UserID = @user_id) and scr_sf =0  and xmsczy_com =@sczy_com  ";
            }
            else
            {
                sql += " SELECT * FROM scgl_rwfp WHERE xmid=@xmid and scr_ID = (SELECT scrID FROM jggl_scry WHERE UserID = @user_id) and scr_sf <> 0  and xmsczy_com =@sczy_com  ";
            }

            // The result is a table of scgl_rwfp rows; an empty table means the user has no such
            // assignment.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 获取项目负责人
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public DataTable ReadScr(string xmid, string sczy_com, string scr_sf)
        {
            // All three filters are bound, so the result is the assignment rows for exactly this
            // project, discipline and scr_sf.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sczy_com", sczy_com);
            parameters.Add("@scr_sf", scr_sf);
            // Several people can hold the same scr_sf for a discipline, in which case several rows
            // come back.
            string sql = "select  * from scgl_rwfp where  xmid=@xmid and scr_sf =@scr_sf and xmsczy_com=@sczy_com";

            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 复核按钮提交
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetRwfpb(string xmid,string xmsczy_com)
        {
            // The scr_sf value is the int value of Scrsf.项目负责人 converted to text, and the query
            // keeps every row that does not equal it.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", ((int)Scrsf.项目负责人).ToString2());

            // Returns the non-lead assignments for a project and discipline. CopyScryjToHzScryj
            // uses the row count: exactly one row sends it down the branch that also refreshes the
            // archived AnnotXML and Sfzg columns.
            string sql = @"SELECT rwfpID,xmid,xmsczy_com,scr_sf,scr_ID,scr_sczy_com,Sclx FROM scgl_rwfp WHERE xmid = @xmid AND xmsczy_com = @xmsczy_com and scr_sf <> @scr_sf ";

            // Wrapped with default status; no rows means no non-lead assignment exists.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }
        
        /// <summary>
        /// 获取审查人员类型（根据项目ID及用户ID）
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public string GetScrsf(string xmid, string xmsczy_com, string UserID)
        {
            // The user is matched through jggl_scry.UserID, so the same scalar-subquery rule as
            // ReadHZR applies.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);           
            parameters.Add("@UserID", UserID);
            parameters.Add("@xmsczy_com", xmsczy_com);
            // Returns the scr_sf of the caller's assignment for the project and discipline as
            // text, read through ExeSqlForString.
            string sql = @"SELECT scr_sf FROM scgl_rwfp WHERE xmid = @xmid AND xmsczy_com = @xmsczy_com AND scr_ID = (SELECT scrID FROM jggl_scry WHERE UserID = @UserID)";
            return DB.ExeSqlForString(sql, parameters);
        }

        #region 审查记录表
        /// <summary>
        /// Inserts one new review record built from list and returns its generated scjlbID.
        /// </summary>
        public FunctionResult<string> CreateScjlb(List<IDataItem> list)
        {
            // The schema query returns no rows, so dtscjlb starts empty with scgl_scjlb's columns.
            DataTable dtscjlb = GetSchemaScjlb();
            // The incoming values are mapped onto a blank row from the table schema before the id
            // is assigned, so any scjlbID in list is overwritten.
            dtscjlb.Rows.Add(dtscjlb.NewRow());
            // ToDataRow runs outside the try, so a failure while filling the row reaches the
            // caller as an exception rather than an Error result.
            DataUtility.ToDataRow(list, dtscjlb.Rows[0]);
            try
            {
                // The id is read after the row is filled and just before the save; see GetScjlbId
                // for how it is formed.
                string scjlbId = GetScjlbId();
                // Writing the id last means list cannot supply its own scjlbID.
                dtscjlb.Rows[0]["scjlbID"] = scjlbId;
                // The single added row is saved through the same schema select used by every
                // scgl_scjlb write here.
                submitChangeScjlb(dtscjlb);
                // The new id is returned so callers can link later rows, such as grant records and
                // opinions, to this record.
                return new FunctionResult<string>() { Result = scjlbId };
            }
            catch (Exception e)
            {
                // Rolls back a transaction that this method never begins.
                DB.RollbackTransaction();
                // The message prefix reads as a project-creation failure, followed by the
                // exception text.
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目信息失败：" + e.Message);
            }
        }

        /// <summary>
        /// 获取审查记录表表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaScjlb()
        {
            // The condition 1=2 is never true, so the table carries scgl_scjlb's columns and no
            // rows; CreateScjlb adds the one row it saves.
            string sql = "select * from scgl_scjlb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取审查记录表ID
        /// </summary>
        /// <returns></returns>
        public string GetScjlbId()
        {
            // The id is MAX+1, left-padded to 8 digits. For example, a max of 41 gives "00000042".
            string sql = " SELECT ISNULL(MAX(scjlbID), 0) + 1 FROM scgl_scjlb ";
            // No parameters are bound; the empty collection is passed because ExeSqlForString
            // takes one.
            var parameters = DB.CreateSqlParameterCollection();
            // PadLeft never truncates, so an id above 99999999 comes back with more than eight
            // digits; below that it is always eight characters long.
            return DB.ExeSqlForString(sql, parameters).PadLeft(8, '0');
        }

        /// <summary>
        /// Shared save for scgl_scjlb rows, used by CreateScjlb, UpdateScjlb and UpdateXmxx.
        /// </summary>
        public void submitChangeScjlb(DataTable dtscjlb)
        {
            // The select returns no rows; it gives DB.Update the scgl_scjlb table and its columns
            // for the changes held in dtscjlb.
            string sql = "select * from scgl_scjlb where 1=2 ";

            // No parameters are needed because the schema select has none.
            DB.Update(sql, null, dtscjlb);
        }

        /// <summary>
        /// Three-key overload: project, round and discipline, without scr_sf.
        /// </summary>
        public FunctionResult<DataTable> ReadScjlb(string xmid, int sclc_com, string sczy_com)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc_com);
            parameters.Add("@sczy_com", sczy_com);

            // Without scr_sf every reviewer's record for the discipline and round comes back, and
            // there is no ORDER BY; UpdateXmxx uses Rows[0] of this result.
            string sql = @" select * from scgl_scjlb where xmid = @xmid and sclc =@sclc and xmsczy_com = @sczy_com and 1 = 1";

            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        /// <summary>
        /// Two-key overload that selects the lead records of every discipline in the round.
        /// </summary>
        public FunctionResult<DataTable> ReadScjlb(string xmid, int sclc_com)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc_com);

            // The scr_sf = 0 filter leaves one row per discipline that has a lead record.
            // ReadYsyj(xmid, sclc, sclx) walks these rows to build its multi-discipline report,
            // reading xmsczy, IsLssj, IsXfaqx and TzName_sfjryjs from each.
            string sql = @" select * from scgl_scjlb where xmid = @xmid and sclc =@sclc and scr_sf = 0 and 1 = 1 ";

            // Status stays at its default; an empty table means the round has no lead records.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        public FunctionResult<string> UpdateScjlb(string xmid, int sclc_com, string sczy_com,string scr_sf, List<IDataItem> list)
        {
            // The save, the state check and the log call all sit inside one try, so a failure in
            // any step returns the Error result.
            try
            {
                // Rows[0] throws when the record for these four keys is absent, and the catch
                // reports that as a failed update.
                var dtscjlb = ReadScjlb(xmid, sclc_com, sczy_com, scr_sf).Result;
                // Values from list overwrite matching columns on the fetched row before it is
                // saved.
                DataUtility.ToDataRow(list, dtscjlb.Rows[0]);
                // The record is saved before the log entry is written, so a log failure after this
                // point still returns Error although the record change is kept.
                submitChangeScjlb(dtscjlb);
                // Holds the log action name chosen from the submitted sjzt value below.
                string sjzt = "";
                // The log action is "结束" only when the submitted state is 50 (submitted). Any
                // other state, or a missing sjzt item, logs "主送".
                if (list.Contains(DataUtility.GetDataItem(list, "sjzt")))
                {
                    // The item is cast to IShowDataItem to read ItemData; the comparison is on its
                    // text, so 50 stored as a number still matches "50".
                    if (((IShowDataItem)DataUtility.GetDataItem(list, "sjzt")).ItemData.ToString() == "50")
                    {
                        sjzt = Operation.结束.ToString();
                    }
                    else
                    {
                        sjzt = Operation.主送.ToString();
                    }
                }
                else
                {
                    sjzt = Operation.主送.ToString();
                }
                // The log uses the 省厅系统 system name and the 项目审查表单 module, with empty detail text
                // and the acting user from WorkUser.
                _HospiceDAL.AppendLog(sjzt, SystemName.省厅系统.ToString(), xmid, Convert.ToInt32(sclc_com), ModuleName.项目审查表单.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                // Returns the same "sucess" text as the other update methods.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                // The error message prefix names the review-record table and is followed by the
                // exception text.
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新审查记录表失败：" + e.Message);
            }
        }

        public FunctionResult<string> UpdateScjlb(string scjlbID, string scr_sf)
        {

            // Example: a reviewer with scr_sf "1" recalls record R. ReadSjztByScjlbID gives R's
            // project, round and discipline, ReadScjlb finds the lead record L for those keys,
            // opinions in L with fromscr_sf "1" are deleted, L is reset, and then R is reset. A
            // recall with the lead's own scr_sf skips straight to resetting R.
            try
            {
                // A recall by anyone other than the project lead also undoes that reviewer's
                // contribution to the lead's record. It deletes the opinions copied from them
                // (matched on fromscr_sf) and resets the lead's record, then resets the caller's
                // own record.
                if (scr_sf != ((int)Scrsf.项目负责人).ToString2())
                {
                    //查找项目负责人专业
                    var resultdt = ReadSjztByScjlbID(scjlbID).Result;
                    //根据项目、专业、项目负责人，查找项目负责人记录记录
                    var scjlbdt = ReadScjlb(resultdt.Rows[0]["xmid"].ToString2(), resultdt.Rows[0]["sclc"].ToInt32(), resultdt.Rows[0]["xmsczy_com"].ToString2(), ((int)Scrsf.项目负责人).ToString2()).Result;
                    //删除对应的审查意见
                    Deletescyjb(scjlbdt.Rows[0]["scjlbID"].ToString(),scr_sf);
                    //审查记录表数据状态归零
                    UpdateByScjlb(scjlbdt.Rows[0]["scjlbID"].ToString());
                }
                //审查记录表数据状态归零
                UpdateByScjlb(scjlbID);
                // Success is reported through the Result text 撤回成功! with default status, the same
                // status used on failure, so callers must read the text to tell the outcomes
                // apart.
                return new FunctionResult<string>() { Result = "撤回成功!" };
            }
            catch (Exception)
            {
                // Failures are reported only through the Result text. Status stays at its default,
                // and steps already done (the opinion deletion, the lead reset) are not rolled
                // back.
                return new FunctionResult<string>() { Result = "失败！" };
            }
        }

        /// <summary>
        /// 批量删除审查意见
        /// </summary>
        /// <param name="scjlbID"></param>
        /// <returns></returns>
        private int Deletescyjb(string scjlbID, string scr_sf)
        {
            // Holds the number of deleted rows, which becomes the return value.
            int result;
            // Deletes only the copies that CopyScryjToHzScryj stamped with this fromscr_sf in the
            // given record, leaving the lead's own opinions and other reviewers' copies in place.
            string sql = "DELETE scgl_scyjb WHERE scjlbID=@scjlbID AND fromscr_sf=@scr_sf ";
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scjlbID", scjlbID);
            parameters.Add("@scr_sf", scr_sf);
            // ExecuteNonQuerySql returns the affected-row count; 0 means the reviewer had no
            // copied opinions in that record, which the recall does not treat as an error.
            result = DB.ExecuteNonQuerySql(sql, parameters);

            return result;
        }

        /// <summary>
        /// 根据记录表ID获取项目记录表及审查通过提交时间
        /// </summary>
        /// <param name="scjlbID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadSjztByScjlbID(string scjlbID)
        {
            // The record id is the only input; the query returns its keys for the recall logic.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scjlbID", scjlbID);

            string sql = string.Empty;

            // Returns only xmid, sclc, xmsczy_com and scr_sf of one record. UpdateScjlb(scjlbID,
            // scr_sf) reads Rows[0] of this result, so the id must exist for a recall by a
            // non-lead reviewer.
            sql = @"
SELECT a.xmid,a.sclc,a.xmsczy_com,a.scr_sf  FROM scgl_scjlb AS a 
WHERE a.scjlbID=@scjlbID  AND 1=1 ";

            // Status stays at its default; an empty table means the id does not exist.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        /// <summary>
        /// 撤回功能审查记录主办把数据状态归零
        /// </summary>
        /// <param name="scjlbID"></param>
        public int UpdateByScjlb(string scjlbID)
        {
            // Holds the affected-row count, which becomes the return value.
            int result;
            // Resetting to sjzt 0 and clearing tjsj returns the record to the not-submitted state.
            // chehsj records when the recall happened.
            string sql = "UPDATE scgl_scjlb SET sjzt = 0,tjsj = NULL ,chehsj=@chehsj WHERE scjlbID = @scjlbID ";
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scjlbID", scjlbID);
            // DateTime.Now is the application server's local clock, not the database server's
            // time.
            parameters.Add("@chehsj", DateTime.Now);
            // Returns 1 when the record exists and 0 when the id matches nothing; neither case
            // throws.
            result = DB.ExecuteNonQuerySql(sql, parameters);

            return result;
        }

        #endregion


        #region 审查意见表
        public FunctionResult<DataTable> ReadScrScyjb(string xmid, string xmsczy_com, string sclc_com, string scr_sf)
        {

            // The four bound values select one reviewer's record; opinions are then gathered
            // through it.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@scr_sf", scr_sf);

            string sql = string.Empty;
            // Opinions are matched through their record, so the filter uses the record's scr_sf
            // (b.scr_sf), not the opinion row's own scr_sf. The WHERE on b columns makes the LEFT
            // JOIN a required match, so opinions without a record are never returned.
            // CopyScryjToHzScryj uses this to fetch the source reviewer's opinions, including
            // those with sfjryjs 0.
            sql = @"
SELECT a.* 
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid = @xmid  and b.xmsczy_com = @xmsczy_com and b.sclc =@sclc_com and b.scr_sf = @scr_sf ";

            // Status stays at its default; an empty table means the reviewer has no opinions in
            // that record.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }


        public FunctionResult<DataTable> ReadQtScrScyjb(string xmid, string xmsczy_com, string sclc_com)
        {

            // Only project, discipline and round are bound; the reviewer filter is fixed in the
            // SQL.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@sclc_com", sclc_com);

            string sql = string.Empty;
            // Returns the opinions of every non-lead record (scr_sf not 0) for the discipline and
            // round together, with no ordering.
            sql = @"
SELECT a.* 
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid = @xmid  and b.xmsczy_com = @xmsczy_com and b.sclc =@sclc_com and b.scr_sf <> 0";

            // Wrapped with default status; empty when no reviewer has written opinions.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        public FunctionResult<DataTable> ReadScrScyjb(string xmid, string xmsczy_com, string sclc_com, string scr_sf,string Isexempt)
        {

            // Four of the five arguments are bound; Isexempt does not appear in the SQL.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@scr_sf", scr_sf);

            string sql = string.Empty;
            // Returns only the scyjbID of opinions in categories qzxtw and qzxbz, which other
            // queries here label 强制性条文 and 应执行条文. An empty table therefore means the reviewer has
            // no opinions in those two categories for this record.
            sql = @"
SELECT a.scyjbID 
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE a.scyjfl_com in ('qzxtw','qzxbz') and  b.xmid = @xmid  and b.xmsczy_com = @xmsczy_com and b.sclc =@sclc_com and b.scr_sf = @scr_sf ";

            // Status stays at its default; callers look only at the ids or the row count.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        #endregion

        #region 审查次数表

        public FunctionResult<string> UpdateSclcb(string xmid, int sclc_com, List<IDataItem> list)
        {

            // The read, fill and save share one try; any failure is logged and returned as Error.
            try
            {
                // Reads the round row from scgl_sclc; Rows[0] throws when the project has no row
                // for this round, and the catch handles it.
                var dtscjlb = ReadSclcb(xmid, sclc_com).Result;
                // Values from list overwrite matching columns on the round row before it is saved.
                DataUtility.ToDataRow(list, dtscjlb.Rows[0]);
                // Saved through the scgl_sclc schema select in submitChangeSclcb.
                submitChangeSclcb(dtscjlb);
                // Returns the same "sucess" text as the other update methods.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                // Unlike the other update methods, failures here are logged with action "Error"
                // and the exception message as detail before returning.
                _HospiceDAL.AppendLog("Error", SystemName.省厅系统.ToString(), xmid, Convert.ToInt32(sclc_com), ModuleName.项目审查表单.ToString(), e.Message, WorkUser.LoginID, WorkUser.UserName);

                // The message prefix is shared with UpdateScjlb although this method writes the
                // round table.
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新审查记录表失败：" + e.Message);
            }
        }

        public FunctionResult<DataTable> ReadSclcb(string xmid, int sclc_com)
        {

            // Project and round identify one scgl_sclc row.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc_com);

            // Adds jcjl as a text label: scjl '70' gives 基本合格, '80' gives 不合格, '100' gives 合格, and
            // anything else, NULL included, gives an empty string. The extra column travels with
            // the row if UpdateSclcb saves it.
            string sql = @" select *,case when scjl = '70' then '基本合格' when scjl='80' then '不合格' when scjl='100' then '合格' ELSE '' END as jcjl from scgl_sclc where xmid = @xmid and sclc =@sclc  and 1 = 1";

            // Status stays at its default; an empty table means no row for that round.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        /// <summary>
        /// Shared save for scgl_sclc rows, used by UpdateSclcb.
        /// </summary>
        public void submitChangeSclcb(DataTable dtsclcb)
        {
            // Returns no rows; it gives DB.Update the scgl_sclc table and columns for the changes
            // held in dtsclcb.
            string sql = "select * from scgl_sclc where 1=2 ";

            DB.Update(sql, null, dtsclcb);
        }
        #endregion


        #region 项目授权
        public FunctionResult<string> UpdateQrTzxx(string nodesID, string xmid, string sczjId, string xmsczy_com, string xmsczy, string tzfl_com)
        {
          
            // Holds either "sucess" or the exception message, and is always returned as Result.
            string result;
            try
            {
                //查找项目授权记录
                var dtsqjlb = GetSqjlb(xmid, sczjId);
                // Only the newest grant (ordered by yxhtsj desc) is marked done. Rows[0] throws
                // when no grant matches, and the exception text is returned as Result.
                string sqjlID = dtsqjlb.Rows[0]["sqjlID"].ToString();
                //数据集合解析
                var dt = StringToDataTable(nodesID);
                // DateTime.Now.ToString() formats with the server's current culture, so the stored
                // text depends on that setting.
                dtsqjlb.Rows[0]["sqsj"]= DateTime.Now.ToString();
                // "100" is the grant state that the task lists label 已复核, while "50" is labelled
                // 复核.
                dtsqjlb.Rows[0]["sqsjzt"] = "100";
                // The grant is marked complete (sqsjzt 100) before any drawing rows are written.
                // If a drawing step fails, the grant stays complete with only some drawings
                // recorded.
                submitChangeSqjlb(dtsqjlb);

                // An empty table with scgl_tzsqjlb's columns, reused for every drawing in the
                // loop.
                var sqjltzdt = GetSqtzjl();
                // nodesID is a comma list of "TzxxID|sclc" pairs; for example "101|0,102|0" yields
                // two rows and two inserts. An empty nodesID makes StringToDataTable return null,
                // so dt.Rows throws here after the grant is already saved, and the message is
                // returned as Result.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The first part of each pair is the drawing id; an item without '|' throws on
                    // the second split below.
                    var TzxxID = dt.Rows[i]["TzxxIDAndSclc"].ToString().Split('|')[0];
                    // The second part is the round; it is passed to ReadTzxx as text.
                    var sclc = dt.Rows[i]["TzxxIDAndSclc"].ToString().Split('|')[1];
                    // The new scjltzID is computed inside the query as MAX+1, so it is only unique
                    // while grants are not written at the same time.
                    var resultdt = ReadTzxx(sqjlID, TzxxID, sclc);
                    //清空复核图形表数据
                    if (Utilities.HasData(sqjltzdt))
                    {
                        // The same table object is reused per drawing. Clearing it leaves exactly
                        // one new row to insert on each pass.
                        sqjltzdt.Rows.Clear();
                    }
                    // After the clear the table holds exactly one row, which receives the values
                    // copied from the drawing.
                    sqjltzdt.Rows.Add(sqjltzdt.NewRow());
                    // scjlTzId comes from the MAX+1 that ReadTzxx computed against scgl_tzsqjlb,
                    // and ReadTzxx returns no row when TzxxID and sclc match no drawing, making
                    // this Rows[0] throw.
                    sqjltzdt.Rows[0]["scjlTzId"] = resultdt.Rows[0]["scjltzID"];
                    sqjltzdt.Rows[0]["sqjlID"] = resultdt.Rows[0]["sqjlID"];
                    // TzId takes the parsed TzxxID string rather than a value from the query,
                    // since the query does not return the drawing id.
                    sqjltzdt.Rows[0]["TzId"] = TzxxID;
                    sqjltzdt.Rows[0]["sclc"] = resultdt.Rows[0]["sclc"];
                    sqjltzdt.Rows[0]["dtgcId"] = resultdt.Rows[0]["dtgcID"];
                    // The drawing's Sczy_code column is stored under Sczy_com in the grant-drawing
                    // row.
                    sqjltzdt.Rows[0]["Sczy_com"] = resultdt.Rows[0]["Sczy_code"];
                    sqjltzdt.Rows[0]["Sczy"] = resultdt.Rows[0]["Sczy"];
                    sqjltzdt.Rows[0]["Tzlb_code"] = resultdt.Rows[0]["Tzlb_code"];
                    sqjltzdt.Rows[0]["Tzlb"] = resultdt.Rows[0]["Tzlb"];
                    sqjltzdt.Rows[0]["TzFileName"] = resultdt.Rows[0]["TzFileName"];
                    sqjltzdt.Rows[0]["TzNewFileName"] = resultdt.Rows[0]["TzNewFileName"];
                    // sqtzType is the constant '2' that ReadTzxx selects for every row.
                    sqjltzdt.Rows[0]["sqtzType"] = resultdt.Rows[0]["sqtzType"];
                    // Saved once per drawing, so each pass is its own round trip and earlier
                    // drawings stay written if a later one fails.
                    submitChangeSqjltzb(sqjltzdt);
                }
                // Reached only after every listed drawing has been written.
                result = "sucess";
            }
            catch (Exception e)
            {
                // Errors come back as the bare exception message in Result with default status, so
                // callers tell success apart only by the "sucess" text.
                result = e.Message;
            }
            // The same return shape serves success and failure.
            return new FunctionResult<string>() { Result = result };
        }
        public FunctionResult<string> CreateSqjl(string xmid, string sczjId, string sczjName, string xmsczy_com, string xmsczy, string sclc)
        {
            // Holds "sucess" or the exception message, returned as Result.
            string result;
            try
            {
                // The new id is MAX+1 at call time. The grant starts in state "50", which the task
                // lists show as pending review.
                string sqjlId = GetSqjlbId();
                // The schema select yields an empty scgl_sqjlb table; one new row is added and
                // filled below.
                DataTable dtsqjl = GetSqjlb();
                dtsqjl.Rows.Add(dtsqjl.NewRow());
                // sqjlID is stored as the unpadded MAX+1 text, unlike the eight-digit scjlbID from
                // GetScjlbId.
                dtsqjl.Rows[0]["sqjlID"] = sqjlId;
                dtsqjl.Rows[0]["xmid"] = xmid;
                dtsqjl.Rows[0]["xmsczy_com"] = xmsczy_com;
                dtsqjl.Rows[0]["xmsczy"] = xmsczy;
                // ryId receives sczjId. GetSqjlb(xmid, ryid) and the task-list queries join ryId
                // to scgl_scjlb.scjlbID, so the value passed here needs to be a review-record id
                // for UpdateQrTzxx to find the grant later.
                dtsqjl.Rows[0]["ryId"] = sczjId;
                dtsqjl.Rows[0]["ryxm"] = sczjName;
                // The task-list queries join scgl_sqjlb on the literal yhlx '住建专家', so the stored
                // text has to match it for the grant to show there.
                dtsqjl.Rows[0]["yhlx"] = UserType.住建专家.ToString2();
                // Also formatted with the server's culture; GetSqjlb orders grants by yxhtsj
                // descending to pick the newest one.
                dtsqjl.Rows[0]["yxhtsj"] = DateTime.Now.ToString();
                dtsqjl.Rows[0]["sqsjzt"] = "50";
                // sclc is stored as given, without conversion.
                dtsqjl.Rows[0]["sclc"] = sclc;
                // The single new row is saved through the scgl_sqjlb schema select.
                submitChangeSqjlb(dtsqjl);
                result = "sucess";

            }
            catch (Exception e)
            {
                // Failures come back as the bare exception message with default status, as in
                // UpdateQrTzxx.
                result = e.Message;
            }
            return new FunctionResult<string>() { Result = result };
        }

        /// <summary>
        /// 删除授权记录表
        /// </summary>
        /// <param name="xmId"></param>
        /// <param name="scjlbId"></param>
        /// <returns></returns>
        public int deleteSqjlb(string xmId, string scjlbId)
        {
            // Holds whatever ExecuteNonQuerySql2 returns for the batch.
            int result;
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmId);
            // The second argument is matched against ryId, the column where CreateSqjl stores the
            // review-record id.
            parameters.Add("@ryId", scjlbId);
            // The authorization-drawing rows are deleted in the same batch as the grant, but only
            // for the first matching grant's sqjlID.
            string sqlDelete = " delete from scgl_sqjlb where xmid = @xmid and ryId = @ryId ";
            // The select uses the same filters as the delete, and runs before it so the grant id
            // is still available.
            string sqlSelect = "select * from scgl_sqjlb  where xmid = @xmid and ryId = @ryId";
            // Read with the same parameter collection that the delete will use.
            var dtsqjlb = DB.ExeSqlForDataTable(sqlSelect, parameters, "dt");
            if (Utilities.HasData(dtsqjlb))
            {
                string sqjlID = dtsqjlb.Rows[0]["sqjlID"].ToString();
                // The grant id is added only when a grant exists, so the batch without it never
                // references @sqjlID.
                parameters.Add("@sqjlID", sqjlID);
                sqlDelete += " delete from scgl_tzsqjlb where sqjlID=@sqjlID ";
            }
            // The grant delete and any grant-drawing delete run as one batch through
            // ExecuteNonQuerySql2.
            result = (DB.ExecuteNonQuerySql2(sqlDelete, parameters));
            return result;

        }

        /// <summary>
        /// 读取图纸信息
        /// </summary>
        /// <param name="TzxxId"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public DataTable ReadTzxx(string sqjlbID, string TzxxId, string sclc_com)
        {
            // The grant id is bound only so it can be returned as a column.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@sqjlbID", sqjlbID);
            parameters.Add("@TzxxId", TzxxId);
            parameters.Add("@sclc_com", sclc_com);
            // Returns the drawing's fields for one TzxxID and round, plus @sqjlbID echoed as
            // sqjlID and the constant sqtzType '2'. The scjltzID subquery is evaluated on every
            // call, so two calls before any insert return the same number. No rows come back when
            // the drawing does not exist for that round.
            string sql = @"
SELECT (select ISNULL(MAX(scjltzID), 0) + 1 FROM scgl_tzsqjlb) as scjltzID, @sqjlbID as sqjlID,sclc,dtgcID,TzFl,Sczy_code,Sczy,Tzlb_code,Tzlb,TzFileName,TzNewFileName,'2' as sqtzType
FROM  scgl_Tzxx WHERE TzxxID = @TzxxId and sclc = @sclc_com
";
            // UpdateQrTzxx reads Rows[0] of this result without a row-count check.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        /// <summary>
        /// 获取授权记录表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSqjlb()
        {
            // The condition 1=2 is never true, so the table carries scgl_sqjlb's columns and no
            // rows.
            string sql = "select * from scgl_sqjlb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取授权记录表
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="ryid"></param>
        /// <returns></returns>
        public DataTable GetSqjlb(string xmid, string ryid)
        {
            // Project and person id are both bound.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@ryid", ryid);
            // The INNER JOIN keeps grants only when ryid equals a scgl_scjlb scjlbID for the same
            // project. Ordering by yxhtsj descending puts the newest grant in Rows[0], which
            // UpdateQrTzxx marks complete.
            string sql = @" select a.* from scgl_sqjlb a
                            inner join scgl_scjlb b on a.ryid=b.scjlbID and a.xmid=b.xmid
                            where a.xmid=@xmid and a.ryid=@ryid
                            order by a.yxhtsj desc";
            // Returns scgl_sqjlb columns only, since the select is a.*.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 获取授权图形表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSqtzjl()
        {
            // The condition 1=2 is never true, so this supplies scgl_tzsqjlb's columns with no
            // rows for UpdateQrTzxx to fill.
            string sql = "select * from scgl_tzsqjlb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取授权记录表ID
        /// </summary>
        /// <returns></returns>
        public string GetSqjlbId()
        {
            // MAX+1 over scgl_sqjlb, 1 when the table is empty; the value is returned without
            // padding.
            string sql = " SELECT ISNULL(MAX(sqjlID), 0) + 1 FROM scgl_sqjlb ";
            var parameters = DB.CreateSqlParameterCollection();
            // An empty parameter collection is passed because ExeSqlForString takes one.
            return DB.ExeSqlForString(sql, parameters);
        }
        /// <summary> 
        /// 更新结构
        /// </summary>
        /// <param name="dtsqjlb"></param>
        public void submitChangeSqjlb(DataTable dtsqjlb)
        {
            // Returns no rows; it gives DB.Update the scgl_sqjlb table and columns for the changes
            // held in the table passed in.
            string sql = "select * from scgl_sqjlb where 1=2 ";

            DB.Update(sql, null, dtsqjlb);
        }

        /// <summary>
        /// Shared save for scgl_tzsqjlb rows, called once per drawing by UpdateQrTzxx.
        /// </summary>
        public void submitChangeSqjltzb(DataTable dtsqjltzb)
        {
            // Returns no rows; it gives DB.Update the scgl_tzsqjlb table and columns.
            string sql = "select * from scgl_tzsqjlb where 1=2 ";

            DB.Update(sql, null, dtsqjltzb);
        }
        #endregion

        #region 审查意见表

        public bool ScyjIsPass(string xmid, int sclc_com, string xmsczy_com, string scr_sf, string scyjfl_com)
        {
            // Starts true, so a reviewer with no opinions of the category passes.
            bool result = true;
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@scyjfl_com", scyjfl_com);
            string sql = string.Empty;
            // Checks only opinions with sfjryjs '1' for the given record keys, scr_sf and
            // category. ISNULL(...,'')='' treats both NULL and empty text as missing. Example: an
            // included qzxtw opinion with gfbh and gfmc filled but wftwh empty makes the query
            // return a row. The scr_sf filter is on the opinion row (a.scr_sf), not on the record.
            sql = @"   
SELECT a.scyjbID,a.yjOrder,a.dtgcID,a.TzxxID,b.xmid,b.xmsczy_com,b.sclc,a.scjlbID,a.qtfl_com,a.qtaqfl_com,
    a.scyjfl_com,case a.scyjfl_com when 'qzxtw' then '强制性条文' when 'qzxbz' then '应执行条文' else '其他意见' end  as scyjfl
    ,a.scyj,Case a.sfjryjs when 1 then '是' when 0 then '否' else '是' end as sfjryjs,a.gfbh,a.gfmc,a.wftwh
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID 
WHERE (ISNULL(a.gfbh,'')='' or ISNULL(a.gfmc,'')='' or ISNULL(a.wftwh,'')='') and  b.xmid =@xmid and b.sclc =@sclc_com and b.xmsczy_com =@xmsczy_com and a.scr_sf =@scr_sf  and a.scyjfl_com =@scyjfl_com  and a.sfjryjs = '1' ";
            // The selected columns are not read; only the row count matters.
            DataTable dtvalue = DB.ExeSqlForDataTable(sql, parameters, "t");
            // A false result means at least one included opinion of this category is missing its
            // code number, code name or clause number.
            if (dtvalue.Rows.Count > 0)
            {
                result = false;
            }

            // True when no included opinion of the category is missing any of the three fields.
            return result;
        }

        /// <summary>
        /// 删除审查意见
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <returns></returns>
        public FunctionResult DeleteScyj(string scyjbID, string tzxxID, string scr_sf, string xmsczy_com, string sclc_com)
        {
            // The annotation edit and the opinion delete share one try, so any failure returns an
            // Error result with the 删除失败 prefix.
            try
            {
                // This branch reads TzTable.Rows[0] without a row-count check, so the scyjbID must
                // exist whenever a tzxxID is passed.
                if (tzxxID != "")
                {
                    // Reads the opinion row to get its UniqueName, the id that links it to one
                    // entry in the drawing's annotation XML.
                    var TzTable = ReadScyjxx(scyjbID);
                    // UniqueName is compared below with GUID, SOpinionId or Guid, depending on the
                    // XML shape.
                    string UniqueName = TzTable.Rows[0]["UniqueName"].ToString2();
                    // Reads the drawing row for this TzxxID and round; Rows[0] of it is edited and
                    // written back.
                    var resulttable = GetXMLListing(tzxxID, sclc_com);
                    if (Utilities.HasData(resulttable))
                    {
                        // Holds the column-name prefix, combined below with "AnnotXml_" or "Sfzg_"
                        // and scr_sf.
                        string s = string.Empty;
                        // The column prefix picks which reviewer's annotation set to edit. Codes
                        // whose first digit matches the architectural discipline use "mfsc_", the
                        // fire design code uses "xfsc_", and everything else uses the unprefixed
                        // columns. For example, scr_sf "1" on a fire-design drawing targets
                        // xfsc_AnnotXml_1.
                        if (xmsczy_com.Substring(0, 1) == ((int)Xmsczy.建筑专业).ToString2())
                        {
                            s = "mfsc_";
                        }
                        else if (xmsczy_com == ((int)Xmsczy.消防设计).ToString2())
                        {
                            s = "xfsc_";
                        }
                        else s = "";

                        // Annotation XML comes in three shapes, told apart by the root element
                        // name: "root" with GUID children, "OpinionDatas" for CAD drawings
                        // (handled through the CommentBoxInfo serializer), and any other root that
                        // carries an AnnotNum count attribute with Guid children.
                        XmlDocument xd = new XmlDocument();
                        // External entities and DTDs are not resolved while the stored annotation
                        // XML is parsed.
                        xd.XmlResolver = null;
                        // The column name is built at run time; an unknown name makes the DataRow
                        // indexer throw ArgumentException, which the outer catch reports as a
                        // failed delete.
                        if (!string.IsNullOrEmpty(resulttable.Rows[0][s + "AnnotXml_" + scr_sf].ToString()))
                        {
                            // LoadXml throws XmlException on malformed text, which also ends in
                            // the Error result with nothing written.
                            xd.LoadXml(resulttable.Rows[0][s + "AnnotXml_" + scr_sf].ToString());
                            var name = xd.DocumentElement.Name;
                            // ChildNodes is a live list, so its Count reflects removals made
                            // through the document.
                            XmlNodeList annotNodes = xd.DocumentElement.ChildNodes;
                            if (name == "root")
                            {
                                foreach (XmlNode node in annotNodes)
                                {
                                    // SelectSingleNode returns null when a child lacks a GUID
                                    // element, and reading InnerText then throws; every child of a
                                    // "root" document is expected to carry GUID.
                                    var GUID = node.SelectSingleNode("GUID").InnerText;
                                    // Only the first child whose GUID equals UniqueName is
                                    // removed.
                                    if (UniqueName == GUID)
                                    {
                                        // Removing a node while a foreach runs over the live
                                        // ChildNodes list is only safe because the loop breaks
                                        // straight after, so the enumerator never advances past
                                        // the change.
                                        xd.DocumentElement.RemoveChild(node);
                                        // annotNodes is live, so after the removal this count
                                        // already excludes the deleted node. Once the last
                                        // annotation is gone, the column is cleared and Sfzg is
                                        // reset to "0" instead of storing an empty root.
                                        if (annotNodes.Count == 0)
                                        {
                                            resulttable.Rows[0][s + "AnnotXml_" + scr_sf] = string.Empty;
                                            resulttable.Rows[0][s + "Sfzg_" + scr_sf] = "0";
                                        }
                                        else
                                            resulttable.Rows[0][s + "AnnotXml_" + scr_sf] = xd.InnerXml;
                                        // Leaves the loop after the first match; if nothing
                                        // matched, the column keeps its original text but the row
                                        // is still written back below.
                                        break;
                                    }
                                }
                            }
                            //CAD改为序列化对象方式
                            else if (name == "OpinionDatas")
                            {
                                // The raw column text is read again and handed to the serializer,
                                // which works from the string rather than from xd.
                                var xml = resulttable.Rows[0][s + "AnnotXml_" + scr_sf].ToString();
                                // The returned object is cast to CAD_LJ.CommentBoxInfo; a document
                                // that does not match that type throws InvalidOperationException
                                // from the deserializer.
                                CAD_LJ.CommentBoxInfo x1 = (CAD_LJ.CommentBoxInfo)DeserializeXmlToObject<CAD_LJ.CommentBoxInfo>(xml);
                                // When the deserializer returns null nothing is changed, and the
                                // unchanged row is still written back below.
                                if (x1 != null)
                                {
                                    // Takes the first entry whose SOpinionId equals UniqueName;
                                    // only that one is removed even if others share the id.
                                    var xmlnode = x1.OpinionDataList.FirstOrDefault(x => x.SOpinionId == UniqueName);
                                    if (xmlnode != null) x1.OpinionDataList.Remove(xmlnode);

                                    // The emptiness test runs even when no entry matched, so a
                                    // list that was already empty also clears the column and
                                    // resets Sfzg to "0".
                                    if (x1.OpinionDataList.Count == 0)
                                    {
                                        resulttable.Rows[0][s + "AnnotXml_" + scr_sf]= string.Empty;
                                        resulttable.Rows[0][s + "Sfzg_" + scr_sf] = "0";
                                    }
                                    else
                                    {
                                        // The XML declaration is stripped so the stored text
                                        // matches what was loaded, a bare OpinionDatas element.
                                        var resul = SerializeToXml(x1, false).Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);
                                        // The re-serialized list replaces the stored XML only when
                                        // entries remain.
                                        resulttable.Rows[0][s + "AnnotXml_" + scr_sf] = resul;
                                    }
                                }
                            }
                            else
                            {
                                // AnnotNum is kept by hand and must match the number of child
                                // nodes. It is decremented here, and when it reaches 0 the
                                // drawing's Sfzg flag is cleared. If the attribute was already out
                                // of step with the children, it stays out of step.
                                int i = xd.DocumentElement.GetAttribute("AnnotNum").ToInt32();
                                // The same live ChildNodes list as the document root.
                                XmlNodeList allNodes = xd.DocumentElement.ChildNodes;
                                foreach (XmlNode node in allNodes)
                                {
                                    // As with "root" documents, each child must have a Guid
                                    // element or InnerText throws.
                                    var Guid = node.SelectSingleNode("Guid").InnerText;
                                    if (UniqueName == Guid)
                                    {
                                        xd.DocumentElement.RemoveChild(node);
                                        // Example: AnnotNum "3" with a matching child becomes "2"
                                        // and the edited XML is stored; AnnotNum "1" becomes "0"
                                        // and Sfzg is reset.
                                        i--;

                                        xd.DocumentElement.SetAttribute("AnnotNum", i.ToString());
                                        // Stored only on a match; without one the column is left
                                        // as it was.
                                        resulttable.Rows[0][s + "AnnotXml_" + scr_sf] = xd.InnerXml;
                                        if (i == 0)
                                        {
                                            resulttable.Rows[0][s + "Sfzg_" + scr_sf] = "0";
                                        }
                                        break;
                                    }
                                }
                            }
                            // Written back only when the annotation column was non-empty. Deleting
                            // an opinion whose drawing has no annotation XML for this reviewer
                            // skips this write and still deletes the opinion row below.
                            submitChangeTzxx(resulttable);
                        }
                    }
                    else
                    {
                        // If the drawing row for this TzxxID and round is missing, the opinion is
                        // still deleted. The log keeps the ids needed to trace the orphaned
                        // annotation.
                        _HospiceDAL.AppendLog(Operation.删除.ToString(), SystemName.闭环系统.ToString(), Utilities.ToString2(TzTable.Rows[0]["dtgcID"]), Convert.ToInt32(sclc_com), ModuleName.项目审查表单.ToString(), "TzxxID=" + tzxxID + ";UniqueName=" + UniqueName + ";scyjbID=" + scyjbID + ";scr_sf=" + scr_sf + ";xmsczy_com="+xmsczy_com, WorkUser.LoginID, WorkUser.UserName);
                    }
                }
                // The opinion row is deleted after the annotation edit. When tzxxID is "" (an
                // opinion not tied to a drawing), only this delete runs.
                var parameters = DB.CreateSqlParameterCollection();
                // The opinion id is bound for the final delete.
                parameters.Add("@scyjbID", scyjbID);

                // Deletes only the opinion row itself; copies made for the lead under other ids
                // are not touched here.
                string sql = " delete from scgl_scyjb where scyjbID = @scyjbID ";
                // The affected-row count is not checked, so deleting an id that no longer exists
                // still returns success.
                DB.ExecuteNonQuerySql(sql, parameters);
                // A default FunctionResult signals success.
                return new FunctionResult();
            }
            catch (Exception e)
            {
                // The message is 删除失败： followed by the exception text.
                return new FunctionResult(FunctionResultStatus.Error, "删除失败：" + e.Message);
            }
        }

        /// <summary>
        /// 获取审查意见信息列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveScyj(int pageSize, int pageIndex, string orderby, out int allRecordCount,
            string xmid, int sclc_com, string xmsczy_com, string scr_sf)
        {
            // The four bound values select one reviewer's opinions in one record.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            string sql = string.Empty;

            allRecordCount = 0;
            // Lists one reviewer's opinions for a record with labels for display. TzFileName drops
            // its last four characters, for example "A-01.pdf" becomes "A-01". sfjryjs shows 是 for
            // 1, 否 for 0 and 是 for anything else, NULL included, while qtaqfl shows 是 or 否 and
            // NULL otherwise. The scr_sf filter is on the opinion row.
            sql = @"   
SELECT * FROM 
(
    SELECT a.scyjbID,a.yjOrder,a.dtgcID,a.TzxxID,c.xmid,c.xmsczy_com,e.dtgcmc,SUBSTRING(d.TzFileName,1,LEN(d.TzFileName)-4) as TzFileName,c.sclc,a.scjlbID,a.qtfl_com,b.CodeInfo as qtfl,a.qtaqfl_com,Case a.qtaqfl_com when 1 then '是' when 0 then '否' end as qtaqfl,
        a.scyjfl_com,case a.scyjfl_com when 'qzxtw' then '强制性条文' when 'qzxbz' then '应执行条文' else '其他意见' end  as scyjfl,a.scyj,Case a.sfjryjs when 1 then '是' when 0 then '否' else '是' end as sfjryjs
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com = b.Code and CodeType ='意见明细'
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID 
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID and c.sclc = d.sclc 
    LEFT JOIN scgl_xmdtgc as e on a.dtgcID =e.dtgcID
    WHERE c.xmid =@xmid and c.sclc =@sclc_com  and c.xmsczy_com =@xmsczy_com and a.scr_sf =@scr_sf 
) as t WHERE 1=1 ";
            // The outer alias "t" with the caller's orderby and paging values goes to the paged
            // overload, which fills allRecordCount.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

        /// <summary>
        /// 获取审查意见信息列表，按意见分组
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveScyj(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount,
            string xmid, int sclc_com, string xmsczy_com, string scr_sf, string scyjfl_com)
        {
            // Five values are bound, adding the opinion category to the reviewer keys.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@scyjfl_com", scyjfl_com);
            string sql = string.Empty;

            allRecordCount = 0;
            // Same opinion set as the other RetrieveScyj overload, narrowed to one scyjfl_com
            // category and adding the raw sfjryjs, gfbh, gfmc and wftwh columns for editing.
            // number is ROW_NUMBER ordered by yjOrder, starting at 1, so it gives display numbers
            // that stay consecutive even when yjOrder has gaps.
            sql = @"   
SELECT ROW_NUMBER() over( order by yjOrder) as number,* from 
(
    SELECT a.scyjbID,a.yjOrder,a.dtgcID,a.TzxxID,c.xmid,c.xmsczy_com,e.dtgcmc,SUBSTRING(d.TzFileName,1,LEN(d.TzFileName)-4) as TzFileName,c.sclc,a.scjlbID,a.qtfl_com,b.CodeInfo as qtfl,a.qtaqfl_com,
        a.scyjfl_com,case a.scyjfl_com when 'qzxtw' then '强制性条文' when 'qzxbz' then '应执行条文' else '其他意见' end  as scyjfl,a.scyj,a.sfjryjs ,a.gfbh,a.gfmc,a.wftwh
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com = b.Code and CodeType ='意见明细'
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID 
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID and c.sclc = d.sclc 
    LEFT JOIN scgl_xmdtgc as e on a.dtgcID =e.dtgcID
    WHERE c.xmid =@xmid and c.sclc =@sclc_com  and c.xmsczy_com =@xmsczy_com and a.scr_sf =@scr_sf  and a.scyjfl_com=@scyjfl_com
) as t WHERE 1=1 ";

            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);
            // Paged over "t" with the caller's orderby.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

        /// <summary>
        /// 复核发出审查意见
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public FunctionResult<string> CopyScryjToHzScryj(string xmid, string sclc_com, string xmsczy_com, string scr_sf, bool Isazt, string drawingType = "PDF")
        {

            // Copies a reviewer's drawing annotations and opinions into the project lead's (scr_sf
            // 0) records for this round and discipline. Annotations are copied first; if they
            // fail, the method returns before any opinion is copied.
            try
            {
                //复核人的项目主专业审查记录表的scjlbID
                string scjlbId = ReadScjlb(xmid, sclc_com.ToInt32(), xmsczy_com, ((int)Scrsf.项目负责人).ToString2()).Result.Rows[0]["scjlbID"].ToString();
                //根据项目、专业查找图纸
                DataTable resulttable = ReadTzxxByXmidAndSczy(xmid, xmsczy_com, sclc_com).Result;

                //2021-10-15, 判断是否是三审
                DataTable dtrwfpb = GetRwfpb(xmid, xmsczy_com).Result;
                // Inner try for the drawing pass, so drawing failures are reported separately from
                // opinion-copy failures.
                try
                {
                    // Walks every drawing returned for the project, discipline and round,
                    // including all drawings when the discipline is 消防设计 or the category is LJ.
                    for (int i = 0; i < resulttable.Rows.Count; i++)
                    {
                        // Always queried with "PDF", so Isazt alone picks the source view here.
                        // drawingType is passed only to GetZAnnotXMLAndSfzg.
                        DataTable resultXml = GetHzAnnotXMLAndSfzg(resulttable.Rows[i]["TzxxID"].ToString2(), sclc_com, Isazt, "PDF").Result;
                        // Drawings for which the view returns no row are skipped and left
                        // unchanged.
                        if (resultXml.Rows.Count > 0)
                        {
                            // scr_sf "0" means the lead is submitting their own review. In that
                            // case only the archived AnnotXML/Sfzg columns are refreshed and no
                            // opinions are copied.
                            if (scr_sf != "0")//条件不是一审
                            {
                                //Sczy_code+3xxx（默认从6开始）
                                if (((int)Xmsczy.建筑专业).ToString2() + resulttable.Rows[i]["Sczy_code"].ToString2() == xmsczy_com)
                                {
                                    // The test concatenates strings, so it matches when xmsczy_com
                                    // is the 建筑专业 code followed by the drawing's Sczy_code. Only
                                    // the mfsc_ pair of lead columns is then copied from the view
                                    // row.
                                    resulttable.Rows[i]["mfsc_AnnotXML_0"] = resultXml.Rows[0]["mfsc_AnnotXML_0"];
                                    resulttable.Rows[i]["mfsc_Sfzg_0"] = resultXml.Rows[0]["mfsc_Sfzg_0"];
                                }
                                else if (xmsczy_com == ((int)Xmsczy.消防设计).ToString2())
                                {
                                    // For the 消防设计 discipline the xfsc_ pair of lead columns is
                                    // copied instead.
                                    resulttable.Rows[i]["xfsc_AnnotXML_0"] = resultXml.Rows[0]["xfsc_AnnotXML_0"];
                                    resulttable.Rows[i]["xfsc_Sfzg_0"] = resultXml.Rows[0]["xfsc_Sfzg_0"];
                                }
                                else
                                {
                                    // Any other discipline copies the unprefixed AnnotXML_0 and
                                    // Sfzg_0 columns.
                                    resulttable.Rows[i]["AnnotXML_0"] = resultXml.Rows[0]["AnnotXML_0"];
                                    resulttable.Rows[i]["Sfzg_0"] = resultXml.Rows[0]["Sfzg_0"];
                                }
                                // submitChangeTzxx updates the whole table on every pass. Rows
                                // already saved are unchanged, so only row i's edits are written,
                                // but this is one round trip per drawing.
                                submitChangeTzxx(resulttable);
                                //2021-10-15项目专家三审的：复审人1：复审1，复审人2（如果项目只有两人复审那么第三审就是主审），取三审的图纸归档信息（保存图纸归档信息）                                
                                if (dtrwfpb.Rows.Count == 1)//复审人2（如果项目只有两人复审那么第三审就是主审）
                                {
                                    // Here drawingType picks the final view, so PDF with Isazt
                                    // reads vw_SczjXML, PDF without it reads vw_KcsjdwGetTzxx, and
                                    // other types read the CAD view.
                                    DataTable resulttableSS = GetZAnnotXMLAndSfzg(resulttable.Rows[i]["TzxxID"].ToString2(), sclc_com, Isazt, drawingType).Result;
                                    // This is a string emptiness test, so a stored "0" counts as
                                    // present and still triggers the copy. Only a null or empty
                                    // flag skips it.
                                    if (!string.IsNullOrEmpty(resulttable.Rows[i]["xfsc_Sfzg_0"].ToString2()) || !string.IsNullOrEmpty(resulttable.Rows[i]["mfsc_Sfzg_0"].ToString2()) || !string.IsNullOrEmpty(resulttable.Rows[i]["Sfzg_0"].ToString2()))
                                    {
                                        // resulttableSS.Rows[0] is read without a row-count check,
                                        // so the final view must return a row whenever the flag
                                        // test passes.
                                        resulttable.Rows[i]["AnnotXML"] = resulttableSS.Rows[0]["AnnotXML"].ToString2();
                                        // The final AnnotXML and Sfzg columns are overwritten only
                                        // when one of the three lead flag columns is non-empty.
                                        resulttable.Rows[i]["Sfzg"] = resulttableSS.Rows[0]["Sfzg"].ToString2();
                                    }
                                }
                                // Saves the archived columns set above; when dtrwfpb has a row
                                // count other than one, this call writes nothing new because the
                                // row was already saved.
                                submitChangeTzxx(resulttable);
                            }
                            else
                            {
                               
                                // Queried for every drawing on this path, whatever the count of
                                // non-lead assignments.
                                var dtSS = GetZAnnotXMLAndSfzg(resulttable.Rows[i]["TzxxID"].ToString2(), sclc_com, Isazt, drawingType).Result;
                                // DBNull.ToString() returns an empty string, so a NULL flag counts
                                // as empty here, like the IsNullOrEmpty test above.
                                if (resulttable.Rows[i]["xfsc_Sfzg_0"].ToString() != "" || resulttable.Rows[i]["mfsc_Sfzg_0"].ToString() != "" || resulttable.Rows[i]["Sfzg_0"].ToString() != "")
                                {
                                    // dtSS.Rows[0] is read without a row-count check, so the final
                                    // view must return a row whenever one of the flags is set.
                                    resulttable.Rows[i]["AnnotXML"] = dtSS.Rows[0]["AnnotXML"];
                                    resulttable.Rows[i]["Sfzg"] = dtSS.Rows[0]["Sfzg"];
                                }
                                // Saves each drawing's archived columns in turn; earlier drawings
                                // stay saved if a later one fails.
                                submitChangeTzxx(resulttable);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Drawing failures are logged with the project id and round before returning.
                    // Rows already submitted for earlier drawings stay written.
                    _HospiceDAL.AppendLog("SubmitError", SystemName.闭环系统.ToString(), xmid, Convert.ToInt32(sclc_com), ModuleName.项目审查表单.ToString(), e.Message, WorkUser.LoginID, WorkUser.UserName);
                    // The error text is 更新图纸信息失败： followed by the exception message.
                    return new FunctionResult<string>(FunctionResultStatus.Error, "更新图纸信息失败：" + e.Message);
                }

                //根据项目专业审查人员查找意见
                var scryscyjb = ReadScrScyjb(xmid, xmsczy_com, sclc_com, scr_sf).Result;

                // Copied opinions are numbered after the lead's current highest yjOrder. Example:
                // if the lead has orders 1–4, three copied opinions get 5, 6 and 7.
                int yjOrder = GetHzryjOrder(xmid, sclc_com.ToInt32(), xmsczy_com);
                // For the lead's own submission (scr_sf "0") no opinions are copied and the method
                // still returns success.
                if (scr_sf != "0")//条件不是一审
                {
                    // scryscyjb holds every opinion of the source reviewer's record, including
                    // those with sfjryjs 0; each is copied with its own sfjryjs flag.
                    for (int i = 0; i < scryscyjb.Rows.Count; i++)
                    {
                        // A fresh single-row schema table is built per opinion, so each Update
                        // inserts exactly one row.
                        DataTable scyjb = GetSchemaScyjb();

                        #region 解析复审1ScrAnnotXML中的意见，并保存到scyjb
                        scyjb.Rows.Add(scyjb.NewRow());
                        // The id is MAX+1 read just before the insert, so two copies running at
                        // the same time can produce the same scyjbID.
                        string scyjbId = GetScyjbId();
                        scyjb.Rows[0]["scyjbID"] = scyjbId;
                        // dtgcID and TzxxID are kept, so each copy stays attached to the same
                        // sub-project and drawing as its source.
                        scyjb.Rows[0]["dtgcID"] = scryscyjb.Rows[i]["dtgcID"];
                        scyjb.Rows[0]["TzxxID"] = scryscyjb.Rows[i]["TzxxID"];
                        // Points the copy at the lead's record found at the start, not at the
                        // source reviewer's record.
                        scyjb.Rows[0]["scjlbID"] = scjlbId;
                        // The copy is owned by the project lead (scr_sf "0"). fromscr_sf records
                        // the source reviewer so a later recall can delete exactly these rows.
                        scyjb.Rows[0]["scr_sf"] = "0"; //项目负责人
                        scyjb.Rows[0]["fromscr_sf"] = scr_sf;//被复制的人
                        scyjb.Rows[0]["scyjfl_com"] = scryscyjb.Rows[i]["scyjfl_com"];
                        // The source's scyjbh is copied unchanged, so the lead's record can hold
                        // several opinions with the same scyjbh.
                        scyjb.Rows[0]["scyjbh"] = scryscyjb.Rows[i]["scyjbh"];
                        scyjb.Rows[0]["gfbh"] = scryscyjb.Rows[i]["gfbh"];
                        scyjb.Rows[0]["gfmc"] = scryscyjb.Rows[i]["gfmc"];
                        scyjb.Rows[0]["wftwh"] = scryscyjb.Rows[i]["wftwh"];
                        scyjb.Rows[0]["qtfl_com"] = scryscyjb.Rows[i]["qtfl_com"];
                        scyjb.Rows[0]["sfsyzaqyh"] = scryscyjb.Rows[i]["sfsyzaqyh"];
                        scyjb.Rows[0]["scyj"] = scryscyjb.Rows[i]["scyj"];
                        scyjb.Rows[0]["sfsjn"] = scryscyjb.Rows[i]["sfsjn"];
                        scyjb.Rows[0]["sfskz"] = scryscyjb.Rows[i]["sfskz"];
                        scyjb.Rows[0]["qtaqfl_com"] = scryscyjb.Rows[i]["qtaqfl_com"];
                        // Copying UniqueName lets DeleteScyj on the copy find the same annotation
                        // id in the lead's XML columns.
                        scyjb.Rows[0]["UniqueName"] = scryscyjb.Rows[i]["UniqueName"];
                        scyjb.Rows[0]["sfjryjs"] = scryscyjb.Rows[i]["sfjryjs"];
                        scyjb.Rows[0]["yjOrder"] = yjOrder;                       

                        //子主专业
                        scyjb.Rows[0]["BIMAnnotationList"] = scryscyjb.Rows[i]["BIMAnnotationList"];
                        scyjb.Rows[0]["BIMAnnotationCurrentState"] = scryscyjb.Rows[i]["BIMAnnotationCurrentState"];
                        scyjb.Rows[0]["BIMAnnotationDate"] = scryscyjb.Rows[i]["BIMAnnotationDate"];
                        scyjb.Rows[0]["BIMAnnotationImg"] = scryscyjb.Rows[i]["BIMAnnotationImg"];
                        // Incremented after each copy, so the copies take consecutive numbers
                        // after the lead's highest existing yjOrder.
                        yjOrder++;
                        #endregion

                        // Each opinion is inserted separately with no surrounding transaction, so
                        // a failure part-way leaves the earlier copies in place.
                        submitChangeScyjb(scyjb);
                    }
                }
                // Reached after both passes; the lead path reaches it without copying any
                // opinions.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                // Covers failures outside the drawing pass, including a missing lead record, since
                // the first ReadScjlb call reads Rows[0] without a check.
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新意见信息失败：" + e.Message);
            }
        }

        /// <summary>
        /// 获取审查意见表ID
        /// </summary>
        /// <returns></returns>
        public string GetScyjbId()
        {
            // MAX+1 over scgl_scyjb, 1 when the table is empty; returned as unpadded text.
            string sql = " SELECT ISNULL(MAX(scyjbID), 0) + 1 FROM scgl_scyjb ";
            var parameters = DB.CreateSqlParameterCollection();
            // An empty parameter collection is passed because ExeSqlForString takes one.
            return DB.ExeSqlForString(sql, parameters);
        }

        /// <summary>
        /// 审查意见序号ID
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public string GetScyjOrderID(string xmid, string sclc_com, string xmsczy_com, string scr_sf)
        {
            // Next yjOrder for one reviewer in one record: MAX+1 over their opinions, filtered on
            // the opinion's scr_sf. With no opinions MAX is NULL and ISNULL gives 0, so the result
            // is "1".
            string sql = @"
SELECT ISNULL(MAX(a.yjOrder), 0) + 1
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid=@xmid and b.sclc = @sclc_com and b.xmsczy_com = @xmsczy_com and a.scr_sf =@scr_sf ";
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            // Returned as text; callers convert it if they need a number.
            return DB.ExeSqlForString(sql, parameters);
        }

        /// <summary>
        /// 获取项目负责人审查意见ID
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public int GetHzryjOrder(string xmid, int sclc_com, string xmsczy_com)
        {
            // The lead-only filter is fixed in the SQL, so only project, round and discipline are
            // bound.
            var parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            // Next yjOrder in the lead's opinions (a.scr_sf = 0) for the project, round and
            // discipline. The inner select's label columns do not affect the result; only yjOrder
            // feeds the MAX. Example: no lead opinions gives 1, and orders up to 9 give 10.
            sql = @"
SELECT ISNULL(MAX(yjOrder), 0) + 1 as yjOrder FROM
(
    SELECT a.scyjbID,a.yjOrder,a.dtgcID,a.TzxxID,c.xmid,c.xmsczy_com,e.dtgcmc,SUBSTRING(d.TzFileName,1,LEN(d.TzFileName)-4) as TzFileName,c.sclc,a.scjlbID,a.qtfl_com,b.CodeInfo as qtfl,a.qtaqfl_com,Case a.qtaqfl_com when 1 then '是' when 0 then '否' end as qtaqfl,
        a.scyjfl_com,case a.scyjfl_com when 'qzxtw' then '强制性条文' when 'qzxbz' then '应执行条文' else '其他意见' end  as scyjfl,a.scyj
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com = b.Code AND CodeType ='意见明细'
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID 
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID AND c.sclc = d.sclc
    LEFT JOIN scgl_xmdtgc as e on a.dtgcID =e.dtgcID
    WHERE c.xmid =@xmid and c.sclc =@sclc_com  AND c.xmsczy_com =@xmsczy_com AND a.scr_sf =0
) as t WHERE 1=1 ";
            // A result that cannot be parsed becomes 0.
            return (DB.ExeSqlForString(sql, parameters)).ToInt32(0);
        }

        public FunctionResult<DataTable> ReadTzxxByXmidAndSczy(string xmid, string xmsczy_com, string sclc_com)
        {
            // Project, discipline and round are bound, plus two discipline codes taken from the
            // Xmsczy enum.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xfsczy_com", ((int)Xmsczy.消防设计).ToString2());
            parameters.Add("@rfsczy_com", ((int)Xmsczy.建筑专业).ToString2());

            // A drawing qualifies when its Sczy_code equals the discipline, when the 建筑专业 code
            // followed by Sczy_code equals it, when the discipline is 消防设计 (then every drawing of
            // the project in that round qualifies), or when the project category is LJ. The second
            // test mirrors the mfsc_ check in CopyScryjToHzScryj.
            string sql = @"
SELECT a.* FROM scgl_Tzxx as a
LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
LEFT JOIN scgl_xmxx as c on b.xmid=c.xmid
WHERE b.xmid = @xmid and (Sczy_code = @xmsczy_com or @rfsczy_com+Sczy_code = @xmsczy_com or @xmsczy_com=@xfsczy_com or gclb_com ='LJ')and a.sclc =@sclc_com";

            // Returns every scgl_Tzxx column, so the rows can be edited and saved by
            // submitChangeTzxx.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "dt") };
        }

        public DataTable GetXMLListing(string tzxxId, string sclc_com)
        {
            // Drawing id and round identify the drawing row.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@TzxxID", tzxxId);
            parameters.Add("@sclc_com", sclc_com);


            // Returns every column, including all AnnotXml_ and Sfzg_ variants, so DeleteScyj can
            // edit the one it needs and save the whole row.
            string sql = @"select * from scgl_Tzxx where TzxxID=@TzxxID and sclc=@sclc_com";


            // An empty table makes DeleteScyj log the missing drawing and still delete the
            // opinion.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");

        }

        public FunctionResult<DataTable> GetHzAnnotXMLAndSfzg(string tzxxId, string sclc_com, bool Isazt, string drawingType = "PDF")
        {

            // The view name is chosen below before the SQL text is formatted.
            var parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            string tableName = string.Empty;
            // The view name is chosen from a fixed set and formatted into the SQL. Any drawingType
            // other than "PDF" uses the CAD view.
            if (drawingType == "PDF")
            {
                // Within PDF, Isazt picks vw_SczyHzrML; without it the shared review view
                // vw_SczjTzxx is used.
                if (Isazt)
                {
                    tableName = "vw_SczyHzrML";
                }
                else
                {
                    //复审意见统一为发出状态，所以负责人也要通过复审的接口
                    tableName = "vw_SczjTzxx";
                }
            }
            else if (drawingType == "CAD")
            {
                tableName = "vw_SczyHzrML_CAD_LJ";
            }
            else
            {
                tableName = "vw_SczyHzrML_CAD_LJ";
            }

            // Drawing id and round are bound; only the view name is placed into the text.
            parameters.Add("@TzxxId", tzxxId);
            parameters.Add("@sclc_com", sclc_com);
            sql = @"
SELECT a.* FROM {0} as a
WHERE a.TzxxId = @TzxxId and a.sclc = @sclc_com ";
            // Inserts the chosen view name at {0}; the bound parameters are unaffected by the
            // formatting.
            sql = string.Format(sql, tableName);
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dt");
            // Callers read Rows[0] of this result as the view's single row for the drawing and
            // round.
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public FunctionResult<DataTable> GetZAnnotXMLAndSfzg(string tzxxId, string sclc_com, bool Isazt, string drawingType)
        {

            // Same shape as GetHzAnnotXMLAndSfzg, but it reads the views that carry the final
            // AnnotXML and Sfzg columns.
            var parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;
            string tableName = string.Empty;
            if (drawingType == "PDF")
            {
                if (Isazt)
                {
                    // For PDF, Isazt picks the final-review view. Otherwise the designer-facing
                    // view is used.
                    tableName = "vw_SczjXML";
                }
                else
                {
                    tableName = "vw_KcsjdwGetTzxx";
                }
            }
            else if (drawingType == "CAD")
            {
                // "CAD" and any unrecognised drawingType both use vw_SczjXML_CAD_LJ.
                tableName = "vw_SczjXML_CAD_LJ";
            }
            else
            {
                tableName = "vw_SczjXML_CAD_LJ";
            }
            parameters.Add("@TzxxId", tzxxId);
            parameters.Add("@sclc_com", sclc_com);
            sql = @"
SELECT a.* FROM {0} as a
WHERE a.TzxxId = @TzxxId and a.sclc = @sclc_com ";
            // Inserts the chosen view name; the bound drawing id and round are unchanged.
            sql = string.Format(sql, tableName);
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dt");
            // CopyScryjToHzScryj copies AnnotXML and Sfzg from Rows[0] of this result.
            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 根据dtgcID,sclc,xmsczy_com,scr_sf获取意见
        /// </summary>
        /// <returns></returns>
        public DataTable ReadYsyjByKeys(string dtgcID, string xmsczy_com, string sclc_com, string scr_sf)
        {
            // Sub-project, discipline, round and reviewer are bound.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@dtgcID", dtgcID);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);

            // Returns only opinions not tied to a drawing (TzxxID IS NULL) for the sub-project,
            // ordered by scyjbh, with the 意见明细 label as QTFL and the record's xmid attached.
            string sql = @"
SELECT b.xmid,a.*,c.CodeInfo AS QTFL FROM scgl_scyjb AS a
LEFT JOIN scgl_scjlb AS b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code AS c on a.qtfl_com = c.Code AND c.CodeType = '意见明细'
WHERE a.dtgcID = @dtgcID AND b.xmsczy_com = @xmsczy_com AND b.sclc = @sclc_com AND a.scr_sf = @scr_sf AND a.TzxxID is NULL ORDER BY scyjbh ASC";

            // An empty table means the reviewer has no drawing-free opinions on that sub-project.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public System.Data.DataTable ReadXmid(string dtgcID)
        {
            // The sub-project id is the only input.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@dtgcID", dtgcID);

            // Returns the sub-project's project id, or an empty table when the id does not exist.
            string sql = @" 
 SELECT xmid FROM scgl_xmdtgc WHERE dtgcID = @dtgcID
";

            return DB.ExeSqlForDataTable(sql, parameters, "dt");

        }

        /// <summary>
        /// 根据审查意见表ID获取审查意见信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetScyjByScyjbID(string scyjbID)
        {
            // The opinion id is the only filter.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scyjbID", scyjbID);

            // Returns the full opinion row, or an empty table when the id does not exist.
            string sql = "select * from scgl_scyjb where scyjbID = @scyjbID";

            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 提交保存信息
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitScyjb(DataTable dt)
        {
            // The same scgl_scyjb schema select serves SubmitScyjb, submitChangeScyjb and
            // submitChangeScyjbxx.
            string sql = "select * from scgl_scyjb where 1=2";
            // Any added, changed or deleted rows in dt are handed to DB.Update together with the
            // scgl_scyjb schema select.
            DB.Update(sql, null, dt);
        }

        /// <summary>
        /// 删除审查意见
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <returns></returns>
        public int deleteScyjByScyjbID(string scyjbID)
        {
            int result;
            // Deletes only the opinion row; unlike DeleteScyj, no annotation XML on the drawing is
            // touched.
            string sql = " delete from scgl_scyjb where scyjbID = @scyjbID ";
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scyjbID", scyjbID);
            // Returns 1 when the opinion existed and 0 otherwise.
            result = DB.ExecuteNonQuerySql(sql, parameters);
            return result;
        }

        public FunctionResult<string> CreateYsyj(DataTable dt, string dtgcID, string xmsczy_com, string sclc)
        {
            // Holds "sucess" or the exception message, returned as Result.
            string result;
            try
            {
                // CreateYsyj and UpdateYsyj run the same SubmitScyjb call, so any difference
                // between a create and an update lies in the rows the caller put into dt.
                SubmitScyjb(dt);
                result = "sucess";
            }
            catch (Exception e)
            {
                // Failures come back as the bare exception message with default status.
                result = e.Message;
            }
            return new FunctionResult<string>() { Result = result };
        }

        public FunctionResult<string> UpdateYsyj(DataTable dt, string dtgcID, string xmsczy_com, string sclc)
        {
            // Holds "sucess" or the exception message, returned as Result.
            string result;
            try
            {
                // Same save as CreateYsyj; the extra arguments do not appear in the body.
                SubmitScyjb(dt);
                result = "sucess";
            }
            catch (Exception e)
            {
                // Failures come back as the bare exception message with default status.
                result = e.Message;
            }
            return new FunctionResult<string>() { Result = result };
        }

        /// <summary>
        /// 获取审查意见表表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetSchemaScyjb()
        {
            // The condition 1=2 is never true; CopyScryjToHzScryj calls this once per copied
            // opinion to get a fresh empty table.
            string sql = "select * from scgl_scyjb where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取审查意见信息
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <returns></returns>
        public DataTable ReadScyjxx(string scyjbID)
        {
            // The opinion id is the only filter.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scyjbID", scyjbID);

            // The table is named "scgl_scyjb"; DeleteScyj reads UniqueName and dtgcID from its
            // first row.
            string sql = @"select * from scgl_scyjb where scyjbID=@scyjbID";

            return DB.ExeSqlForDataTable(sql, parameters, "scgl_scyjb");
        }


        /// <summary>
        /// 获取上一条，或下一条意见编号
        /// </summary>
        /// <returns></returns>
        public DataTable ReadYjOrder(string yjOrder, string czlx, string xmid, int sclc_com, string xmsczy_com, string scr_sf)
        {
            // All five keys are bound; czlx only decides which SQL text is used.
            var parameters = DB.CreateSqlParameterCollection();
            string sql = string.Empty;            
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@yjOrder", yjOrder);

            // Only the exact value "up" looks backward; any other czlx, "down" or otherwise, looks
            // forward.
            if (czlx == "up")
            {
                // Finds the largest yjOrder below the current one for the reviewer. Example:
                // orders 1, 3 and 4 with current 3 give 1. MAX over no rows still yields one row
                // with NULL, so at the first opinion the caller gets a row whose yjOrder is DBNull
                // rather than an empty table.
                sql = @"
SELECT MAX(yjOrder) as yjOrder FROM
(
    SELECT a.scyjbID,a.yjOrder,a.dtgcID,a.TzxxID,c.xmid,c.xmsczy_com,e.dtgcmc,SUBSTRING(d.TzFileName,1,LEN(d.TzFileName)-4) as TzFileName,c.sclc,a.scjlbID,a.qtfl_com,b.CodeInfo as qtfl,a.qtaqfl_com,Case a.qtaqfl_com when 1 then '是' when 0 then '否' end as qtaqfl,
        a.scyjfl_com,case a.scyjfl_com when 'qzxtw' then '强制性条文' when 'qzxbz' then '应执行条文' else '其他意见' end  as scyjfl,a.scyj
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com = b.Code AND CodeType ='意见明细'
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID 
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID AND c.sclc = d.sclc
    LEFT JOIN scgl_xmdtgc as e on a.dtgcID =e.dtgcID
    WHERE c.xmid =@xmid and c.sclc =@sclc_com  AND c.xmsczy_com =@xmsczy_com AND a.scr_sf =@scr_sf
) as t WHERE 1=1 AND yjOrder < @yjOrder";

            }
            else
            {
                // Finds the smallest yjOrder above the current one; with orders 1, 3 and 4 and
                // current 3 it gives 4. At the last opinion MIN yields one row with NULL.
                sql = @"
SELECT  MIN(yjOrder) as yjOrder FROM
(
    SELECT a.scyjbID,a.yjOrder,a.dtgcID,a.TzxxID,c.xmid,c.xmsczy_com,e.dtgcmc,SUBSTRING(d.TzFileName,1,LEN(d.TzFileName)-4) as TzFileName,c.sclc,a.scjlbID,a.qtfl_com,b.CodeInfo as qtfl,a.qtaqfl_com,Case a.qtaqfl_com when 1 then '是' when 0 then '否' end as qtaqfl,
        a.scyjfl_com,case a.scyjfl_com when 'qzxtw' then '强制性条文' when 'qzxbz' then '应执行条文' else '其他意见' end  as scyjfl,a.scyj
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com = b.Code AND CodeType ='意见明细'
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID 
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID AND c.sclc = d.sclc 
    LEFT JOIN scgl_xmdtgc as e on a.dtgcID =e.dtgcID
    WHERE c.xmid =@xmid and c.sclc =@sclc_com  AND c.xmsczy_com =@xmsczy_com AND a.scr_sf =@scr_sf
) as t WHERE 1=1 AND yjOrder > @yjOrder";
            }

            // The table is named "scgl_scyjb" and holds one row with the single yjOrder column.
            return DB.ExeSqlForDataTable(sql, parameters, "scgl_scyjb");
        }

        /// <summary>
        /// 根据判断获取意见信息，上一条，或下一条
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScyjbXx(string yjOrder, string xmid, int sclc_com, string xmsczy_com, string scr_sf)
        {
            // The same five keys as ReadYjOrder, so its result can be fed straight in as yjOrder.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@yjOrder", yjOrder);

            // Returns the full opinion rows with the exact yjOrder for the reviewer; when two
            // opinions share an order both come back.
            string sql = @"             
SELECT * FROM 
(
    SELECT a.*
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com = b.Code AND CodeType ='意见明细'
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID 
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID AND c.sclc = d.sclc
    LEFT JOIN scgl_xmdtgc as e on a.dtgcID =e.dtgcID
    WHERE c.xmid =@xmid AND c.sclc =@sclc_com AND c.xmsczy_com =@xmsczy_com AND a.scr_sf =@scr_sf
) as t WHERE 1=1 AND yjOrder = @yjOrder ";
            // The table is named "t"; an empty table means no opinion holds that order.
            return DB.ExeSqlForDataTable(sql, parameters, "t");
        }

        /// <summary>
        /// 修改意见菜单
        /// </summary>
        public void ModifyMenu(int NodeId, string yjOrder, string OperateType)
        {
            // Starts at 0, which stays when OperateType is neither "UP" nor "DOWN".
            int oldNum = 0;
            string newOutlineNum = string.Empty;
            // The comparison is case-sensitive, so "up" leaves oldNum at 0.
            if (OperateType.Equals("UP"))
            {
                // Example: "07" parses to 7, so UP gives 6 and the padded text becomes "06".
                oldNum = yjOrder.ToInt32(0) - 1;
            }
            else if (OperateType.Equals("DOWN"))
            {
                // Example: "07" DOWN gives 8 and the padded text "08"; "9" DOWN gives "10", since
                // padding never shortens.
                oldNum = yjOrder.ToInt32(0) + 1;
            }
            // Computes the neighbouring order number padded to the original width (for example,
            // "07" UP gives "06"). The result is neither stored nor returned.
            newOutlineNum = oldNum.ToString2().PadLeft(yjOrder.ToString2().Length, '0');
        }

        /// <summary>
        /// 判断是否发送给审查意见
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public bool IsSendHzr(string xmid, string sclc, string xmsczy_com)
        {
            // Starts false, which is also the answer for two or fewer records.
            bool result = false;
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@xmsczy_com", xmsczy_com);
            // Reads every record for the project, round and discipline, one per scr_sf, to compare
            // their submission states.
            string sql = "SELECT sjzt,scr_sf FROM scgl_scjlb WHERE xmid = @xmid AND sclc = @sclc AND xmsczy_com = @xmsczy_com";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            // Three or more review records are needed, meaning the lead plus at least two
            // reviewers. With two or fewer, the result is always false.
            if (dt.Rows.Count > 2)
            {
                // Example: lead sjzt 0 with two reviewers at 50 gives count 2 over 3 rows, so the
                // result is true. If one reviewer is still 0, count is 1 and the result is false.
                // If the lead is already 50, the outer test never matches, count stays 0 and the
                // result is false.
                int count = 0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The inner count runs once for each lead row that is still unsubmitted (sjzt
                    // 0). With one such row, count is the number of submitted reviewer rows.
                    if (dt.Rows[i]["sjzt"].ToString() == "0" && dt.Rows[i]["scr_sf"].ToString() == "0")
                    {
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            if (dt.Rows[j]["sjzt"].ToString() == "50" && dt.Rows[j]["scr_sf"].ToString() != "0")
                            {
                                count++;
                            }
                        }
                    }
                }

                // True only when every non-lead record is submitted (count equals rows minus one)
                // and the table has 3 to 6 rows. Seven or more rows never qualify.
                if ((count == 2 && dt.Rows.Count == 3) ||
                (count == 3 && dt.Rows.Count == 4) ||
                (count == 4 && dt.Rows.Count == 5) ||
                (count == 5 && dt.Rows.Count == 6))
                {
                    // Reached only for the four count and row-count pairs listed above.
                    result = true;
                }

            }
            else
            {
                // Two or fewer records always give false.
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 判断是否闭环项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="sc_sjzt"></param>
        /// <returns></returns>
        public bool IsRecall(string xmid, string sclc, string xmsczy_com, string sc_sjzt)
        {
            // Starts true; every branch below assigns or returns a value.
            bool result = true;
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@xmsczy_com", xmsczy_com);
            //当项目曾经审查通过，不管审查人员什么情况都不能撤回
            //曾经审查未通过，才能撤回
            string sql = "SELECT sjzt,scr_sf FROM scgl_scjlb WHERE xmid = @xmid AND sclc = @sclc AND xmsczy_com = @xmsczy_com";
            // Reads every record's sjzt and scr_sf for the project, round and discipline.
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "t");
            //增加判断闭环逻辑，闭环项目可以撤回
            if (dt.Rows.Count > 2 && sc_sjzt != "100")
            {
                // Counts submitted non-lead records, reached only when no lead record is
                // submitted.
                int count = 0;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sjzt = dt.Rows[i]["sjzt"].ToString();
                    string scr_sf = dt.Rows[i]["scr_sf"].ToString();
                    // A submitted lead record (sjzt 50, scr_sf 0) allows the recall at once,
                    // whatever the reviewers' states.
                    if (sjzt == "50" && scr_sf == "0")
                    {
                        return true;
                    }
                }
                // Example: three rows with the lead at 0 and both reviewers at 50 give count 2 and
                // true; one reviewer still at 0 gives count 1 and false.
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    if (dt.Rows[j]["sjzt"].ToString() == "50" && dt.Rows[j]["scr_sf"].ToString() != "0")
                    {
                        count++;
                    }
                }

                // Without a submitted lead record, recall is allowed only when every reviewer row
                // is submitted, for tables of 3 to 6 rows.
                if ((count == 2 && dt.Rows.Count == 3) ||
                    (count == 3 && dt.Rows.Count == 4) ||
                    (count == 4 && dt.Rows.Count == 5) ||
                    (count == 5 && dt.Rows.Count == 6))
                {
                    // Every non-lead record is submitted, for tables of three to six rows.
                    result = true;
                }
                else
                {
                    // Some reviewer is still unsubmitted, or the table has seven or more rows.
                    result = false;
                }

            }
            else if (dt.Rows.Count == 2 && sc_sjzt != "100")
            {
                // Exactly two records with sc_sjzt other than "100" always give false.
                result = false;
            }
            else
            {
                // Reached when sc_sjzt is "100", whatever the rows, or when there are fewer than
                // two records; both give true.
                result = true;
            }

            return result;
        }

        public DataTable ReadHzrLxdh(string xmid, string sclc, string xmsczy_com)
        {
            // The round is bound as @sclc_com and filters the unqualified sclc column in the
            // WHERE.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc);
            parameters.Add("@xmsczy_com", xmsczy_com);
            // Returns the phone, name, scr_sf and project of people whose lead record (scr_sf '0')
            // exists for this discipline and round. DISTINCT removes duplicates across the four
            // columns, so one person assigned twice yields one row.
            string sql = @"
SELECT distinct(a.lxdh),b.scr_sf, b.xmid,a.xm FROM  dbo.jggl_scry  as a
LEFT JOIN scgl_rwfp as b on  a.scrID=b.scr_ID
LEFT JOIN scgl_scjlb as c on b.xmid=c.xmid and b.xmsczy_com=c.xmsczy_com and b.scr_sf=c.scr_sf
WHERE b.xmid = @xmid and sclc = @sclc_com and c.xmsczy_com = @xmsczy_com and c.scr_sf = '0'";

            // The table is named "t"; empty when no lead record matches.
            return DB.ExeSqlForDataTable(sql, parameters, "t");
        }

        public void submitChangeScrId(DataTable dt_scr_ID)
        {
            // Gives DB.Update the scgl_rwfp table and columns for changes to assignment rows, such
            // as a changed scr_ID.
            string sql = "SELECT * FROM scgl_rwfp WHERE 1=2";
            DB.Update(sql, null, dt_scr_ID);
        }

        public DataSet GetSczyYsyjs(string xmid, int sclc, string sclx, string sczy_com, string scr_sf)
        {
            // The DataSet name "Ysyjs" and the table names "xmjbxx" and "yssc" are the keys
            // callers use to read the two parts.
            DataSet ds = new DataSet("Ysyjs");
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            // First table: the project row with labels for category (with 变更 appended for change
            // projects), city, district and design grade, plus the agency name jgmc.
            string sql = @"  
SELECT j.jgmc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,e.CodeInfo as ssds,f.CodeInfo as ssqx,g.CodeInfo as sjdj,a.*
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN jggl_jgjbqkb as j on a.jgID = j.jgID
WHERE xmid = @xmid";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "xmjbxx");
            // Added first, so it is also ds.Tables[0].
            ds.Tables.Add(dt);

            var parameters1 = DB.CreateSqlParameterCollection();
            parameters1.Add("@xmid", xmid);
            parameters1.Add("@sclc", sclc);
            parameters1.Add("@xmsczy_com", sczy_com);
            parameters1.Add("@scr_sf", scr_sf);
            // Second table: the review record for one discipline, round and scr_sf, joined to
            // SGTSC_XmZy_Relation on XMGuid and ZYBH so the relation's columns come first,
            // followed by the discipline label and tjsj.
            string sql1 = @"
SELECT c.*,b.CodeInfo as xmsczy,a.tjsj 
FROM scgl_scjlb as a
LEFT JOIN SGTSC_Code as b on a.xmsczy_com=b.Code and b.CodeType='审查专业'
LEFT JOIN SGTSC_XmZy_Relation as c on c.XMGuid=a.xmid and c.ZYBH=a.xmsczy_com
WHERE a.xmid= @xmid and a.xmsczy_com= @xmsczy_com and a.sclc=@sclc and scr_sf=@scr_sf ";
            DataTable dt1 = DB.ExeSqlForDataTable(sql1, parameters1, "yssc");
            // Added second, as ds.Tables[1].
            ds.Tables.Add(dt1);

            return ds;
        }
        /// <summary>
        /// 获取勘察项目基点复核数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataSet GetYsyjs_Kc(string xmid, int sclc,string sclx, string scr_sf)
        {
            // Same DataSet and table names as GetSczyYsyjs, so one caller can read either.
            DataSet ds = new DataSet("Ysyjs");
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            // Adds the survey-grade label kcdj to the project columns returned by GetSczyYsyjs.
            string sql = @"  
SELECT j.jgmc,case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,e.CodeInfo as ssds,f.CodeInfo as ssqx,g.CodeInfo as sjdj,h.CodeInfo as kcdj,a.*
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code  as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code  as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code  as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code  as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code  as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级' 
LEFT JOIN jggl_jgjbqkb as j on a.jgID = j.jgID
WHERE xmid = @xmid";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "xmjbxx");
            ds.Tables.Add(dt);

            var parameters1 = DB.CreateSqlParameterCollection();
            parameters1.Add("@xmid", xmid);
            parameters1.Add("@sclc", sclc);
            parameters1.Add("@scr_sf", scr_sf);
            // Returns the records of every discipline for the round and scr_sf, each with its
            // discipline label, rather than one discipline's record.
            string sql1 = @"
select a.*,b.CodeInfo as xmsczy  from scgl_scjlb as a
left join SGTSC_Code as b on a.xmsczy_com = b.Code and b.CodeType = '审查专业'
where a.xmid = @xmid and a.sclc = @sclc and a.scr_sf = @scr_sf ";
            DataTable dt1 = DB.ExeSqlForDataTable(sql1, parameters1, "yssc");
            // Added second, as ds.Tables[1].
            ds.Tables.Add(dt1);

            return ds;
        }
        public DataTable ReadYsyj1(string xmid, int sclc, string sclx, string xmsczy_com, string scr_sf)
        {
            // Built once below; no branching changes the SQL text.
            string sql = string.Empty;
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);

                                // Returns the included opinions (sfjryjs '1') of one reviewer's
                                // record. The yjOrder column is renumbered by ROW_NUMBER ordered
                                // by the stored yjOrder, so stored orders 2, 5 and 9 come back as
                                // 1, 2 and 3.
                                sql = @" 
        SELECT a.TzxxID,a.dtgcID,a.scr_sf,a.scjlbID,a.scyj,a.sfjryjs,a.scyjfl_com,a.qtaqfl_com,a.qtfl_com,c.CodeInfo as qtfl,ROW_NUMBER() over(Order by a.yjOrder asc) yjOrder
        FROM scgl_scyjb as a 
        LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
        LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
        WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = @xmsczy_com and b.scr_sf = @scr_sf and a.sfjryjs = '1' ";

            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dt");
            // The table is named "dt" and has no ordering clause beyond the row numbers.
            return dt;
        }
        public DataTable ReadYsyj(string xmid, int sclc, string sclx, string xmsczy_com, string scr_sf)
        {
            string sql = string.Empty;
            string newSql = string.Empty;
            
            // The four bound values are shared by the count query and the report query.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);

            //20200626追加。绿色设计和消防安全性的审查意见数量统计               
            string yljs = "";
            string sfTzName ="";  
            // The review record must exist. Its TzName_sfjryjs flag decides whether each linked
            // opinion gets its drawing file name appended.
            var resulttable = ReadScjlb(xmid, sclc, xmsczy_com,scr_sf).Result;
            // The project row must exist; Rows[0] is read on the next statement.
            var dt2 = ReadOnlyXmxx(xmid);
            string islss = dt2.Rows[0]["Isexempt"].ToString();
            // For projects that are not exempt, green-design and fire-safety opinions are left out
            // of the main sections, because they are reported separately in special sections.
            if (islss != "1")
            {
                yljs = @"and IsNull(c.CodeInfo,'') <>'绿色设计' and IsNull(c.CodeInfo,'') <>'消防安全性'";
            }
            if(resulttable.Rows[0]["TzName_sfjryjs"].ToString2()=="1") //设置了是否图形关联意见的复选框
            {
                // Appends " [name]" with the 4-character extension removed. For example,
                // "A-01.pdf" adds " [A-01]".
                sfTzName = @" +' ['+substring(d.TzFileName,1,len(d.TzFileName)-4)+']' ";
            }
            
            // Counts included opinions per category for the reviewer, with the special-category
            // exclusion for non-exempt projects. ISNULL turns NULL sums into 0, so a reviewer with
            // no opinions gets 0, 0 and 0 rather than NULLs.
            sql = @"
SELECT isnull(sum(case when a.scyjfl_com='qzxtw' then 1 else 0 end),0) as qzxtw,isnull(sum(case when a.scyjfl_com='qzxbz' then 1 else 0 end ),0) as qzxbz,isnull(sum(case when a.scyjfl_com='qtwt' then 1 else 0 end ),0) as qtwt
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = @xmsczy_com and b.scr_sf = @scr_sf and a.sfjryjs = '1'  "+ yljs;
            // The counts decide, per section, whether a "无" placeholder row or the opinion rows
            // are added.
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dtCount");

            string u = string.Empty;
            // These two discipline codes widen the first heading to include safety issues.
            if (xmsczy_com == "402" || xmsczy_com == "3402")
            {
                u = "和涉及安全";
            }
            // The report is a UNION of fixed heading rows and opinion rows. orderID orders the
            // sections 1–3 plus the conclusion (4), and a category with no opinions gets a single
            // "无" row.
            newSql = "(SELECT 0 as dtgcID,0 as scyjbID,'一、违反强制性条文"+ u + "的问题' as scyj,'0' as scyjbh,'qzxtw' as scyjfl_com,'大标题' as qtfl,1 as orderID,1 as yjOrder ) ";
            // Example: counts of qzxtw 0, qzxbz 2 and qtwt 1 give heading 一 with 无, heading 二 with
            // two opinions numbered 1 and 2, heading 三 with one opinion, then the conclusion.
            if (dt.Rows[0]["qzxtw"].ToInt32() == 0)
            {
                newSql += "union (SELECT   0 as dtgcID,1 as scyjbID,'无' as scyj,'0' as scyjbh,'qzxtw' as scyjfl_com,'无' as qtfl,1 as orderID,1 as yjOrder )";
            }
            else
            {
                newSql += @"
union 
(
    SELECT  a.dtgcID,a.scyjbID,CASE WHEN d.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,1 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder 
    FROM scgl_scyjb as a 
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID and d.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = @xmsczy_com and b.scr_sf = @scr_sf and  scyjfl_com='qzxtw' and a.sfjryjs = '1'" + yljs + " ) ";
            }
            
            // Section 二 follows the same pattern with orderID 2.
            newSql += "union (SELECT 0 as dtgcID,0 as scyjbID,'二、违反应执行条文的问题' as scyj,'0' as scyjbh,'qzxbz' as scyjfl_com,'大标题' as qtfl,2 as orderID,1 as yjOrder  ) ";
            if (dt.Rows[0]["qzxbz"].ToInt32() == 0)
            {
                newSql += "union (SELECT 0 as dtgcID,1 as scyjbID,'无' as scyj,'0' as scyjbh,'qzxbz' as scyjfl_com,'无' as qtfl,2 as orderID,1 as yjOrder ) ";
            }
            else
            {
                newSql += @"
union 
(
    SELECT  a.dtgcID,a.scyjbID,CASE WHEN d.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,2 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder  
    FROM scgl_scyjb as a 
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID and d.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = @xmsczy_com and b.scr_sf = @scr_sf and  scyjfl_com='qzxbz' and a.sfjryjs = '1' "+ yljs +")";
            }
            // Section 三 follows the same pattern with orderID 3.
            newSql += " union (SELECT 0 as dtgcID,0 as scyjbID,'三、其它问题' as scyj,'0' as scyjbh,'qtwt' as scyjfl_com,'大标题' as qtfl,3 as orderID,1 as yjOrder )";
            if (dt.Rows[0]["qtwt"].ToInt32() == 0)
            {
                newSql += "union (SELECT  0 as dtgcID,1 as scyjbID,'无' as scyj,'0' as scyjbh,'qtwt' as scyjfl_com,'无' as qtfl,3 as orderID,1 as yjOrder )";
            }
            else
            {
                newSql += @"
union 
(
    SELECT  a.dtgcID,a.scyjbID,CASE WHEN d.TzFileName is null THEN a.scyj else  a.scyj  " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,3 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder
    FROM scgl_scyjb as a 
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID and d.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = @xmsczy_com and b.scr_sf = @scr_sf and  scyjfl_com='qtwt' and a.sfjryjs = '1' " + yljs + " )";
            }

            //复核获取意见的同时，给结论赋值
            var dtsczy = GetFsyjBySczy(xmid,sclc.ToString(),sclx, xmsczy_com, scr_sf);
            // The conclusion row needs GetFsyjBySczy to return a row, and its wording depends on
            // whether the project is exempt.
            string scjl = dtsczy.Rows[0]["scjl"].ToString2();
            // Exempt projects get the shorter 结论 heading.
            if (islss != "1")
                newSql += " union (SELECT 0 as dtgcID,0 as scyjbID,'审查结论："+ scjl + "' as scyj,'0' as scyjbh,'jl' as scyjfl_com,'大标题' as qtfl,4 as orderID,1 as yjOrder ) ";
            else
                newSql += " union (SELECT 0 as dtgcID,0 as scyjbID,'结论：" + scjl + "' as scyj,'0' as scyjbh,'jl' as scyjfl_com,'大标题' as qtfl,4 as orderID,1 as yjOrder ) ";

            // Rows sort by section first, then by the per-section yjOrder numbers.
            newSql += "   order by orderID asc,yjOrder ";

            // The same parameter collection serves every UNION member, since all of them use the
            // same names.
            DataTable dt3 = DB.ExeSqlForDataTable(newSql, parameters, "dt");
            return dt3;
        }

        public DataTable ReadYsyj_Zx(string xmid, int sclc, string sclx, string scr_sf, string xmsczy_com,string yjfl)
        {
            string sql = string.Empty;
            
            // Five values are bound, including the category label yjfl, matched against the 意见明细
            // CodeInfo.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@yjfl", yjfl);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@xmsczy_com", xmsczy_com);

            //解析表单
            var resulttable = ReadScjlb(xmid, sclc, xmsczy_com, scr_sf).Result;
            //20211230追加。是否图形关联意见
            string sfTzName = "";
            if (resulttable.Rows[0]["TzName_sfjryjs"].ToString2() == "1") //设置了是否图形关联意见的复选框
            {
                sfTzName = @" +' ['+substring(f.TzFileName,1,len(f.TzFileName)-4)+']' ";
            }

            // Counts included opinions per section, limited to one 意见明细 category such as 绿色设计.
            // Unlike ReadYsyj, there is no exempt-project check here.
            sql = @"
SELECT isnull(sum(case when a.scyjfl_com='qzxtw' then 1 else 0 end),0) as qzxtw,isnull(sum(case when a.scyjfl_com='qzxbz' then 1 else 0 end ),0) as qzxbz,isnull(sum(case when a.scyjfl_com='qtwt' then 1 else 0 end ),0) as qtwt
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
WHERE b.xmid = @xmid and b.sclc = @sclc and c.CodeInfo = @yjfl and b.xmsczy_com=@xmsczy_com and a.scr_sf = @scr_sf and a.sfjryjs = '1'
 ";
            // The counts decide, per section, between a "无" row and the opinion rows.
            DataTable dt1 = DB.ExeSqlForDataTable(sql, parameters, "dtCount");

            string u = string.Empty;
            // The same two discipline codes widen the first heading as in ReadYsyj.
            if (xmsczy_com == "402"|| xmsczy_com =="3402")
            {
                u = "和涉及安全";
            }
            sql = @"(SELECT 0 as dtgcID,0 as scyjbID, '一、违反强制性条文"+ u + @"的问题' as scyj,
'0' as scyjbh,'qzxtw' as scyjfl_com,'大标题' as qtfl ,1 as orderID,1 as yjOrder)
                    ";
            if (dt1.Rows[0]["qzxtw"].ToInt32() == 0)
            {
                sql += @"union (SELECT  0 as dtgcID,1 as scyjbID,'无' as scyj,
                    '0' as scyjbh,'qzxtw' as scyjfl_com,'无' as qtfl ,1 as orderID,1 as yjOrder)
                        ";
            }
            else
            {
                sql += @"union (
SELECT a.dtgcID,a.scyjbID,CASE WHEN f.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,1 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder 
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
LEFT JOIN SGTSC_Code as d on b.xmsczy_com = d.Code and d.CodeType ='审查专业'
LEFT JOIN scgl_Tzxx  as f on a.TzxxID = f.TzxxID and f.sclc = @sclc
WHERE b.xmid = @xmid and b.sclc = @sclc  and c.CodeInfo = @yjfl and b.xmsczy_com=@xmsczy_com  and a.scr_sf =@scr_sf  and  scyjfl_com='qzxtw' and a.sfjryjs = '1'
 ) ";
            }
            sql += @"union (SELECT 0 as dtgcID,0 as scyjbID,'二、违反应执行条文的问题' as scyj,
                    '0' as scyjbh,'qzxbz' as scyjfl_com,'大标题' as qtfl ,2 as orderID,1 as yjOrder)
                    ";
            if (dt1.Rows[0]["qzxbz"].ToInt32() == 0)
            {
                sql += @"union (SELECT 0 as dtgcID,1 as scyjbID,'无' as scyj,
                    '0' as scyjbh,'qzxbz' as scyjfl_com,'无' as qtfl,2 as orderID,1 as yjOrder)
                        ";
            }
            else
            {
                sql += @"union (
SELECT a.dtgcID,a.scyjbID,CASE WHEN f.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,2 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder 
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
LEFT JOIN SGTSC_Code as d on b.xmsczy_com = d.Code and d.CodeType ='审查专业'
LEFT JOIN scgl_Tzxx  as f on a.TzxxID = f.TzxxID and f.sclc = @sclc
WHERE b.xmid = @xmid and b.sclc = @sclc and c.CodeInfo = @yjfl and b.xmsczy_com=@xmsczy_com  and a.scr_sf =@scr_sf and   scyjfl_com='qzxbz' and a.sfjryjs = '1'
 )
                        ";
            }
            sql += @"union (SELECT 0 as dtgcID,0 as scyjbID,'三、其它问题' as scyj,
                    '0' as scyjbh,'qtwt' as scyjfl_com,'大标题' as qtfl ,3 as orderID,1 as yjOrder)
                    ";
            if (dt1.Rows[0]["qtwt"].ToInt32() == 0)
            {
                sql += @"union (SELECT 0 as dtgcID,1 as scyjbID,'无' as scyj,
                    '0' as scyjbh,'qtwt' as scyjfl_com,'无' as qtfl,3 as orderID,1 as yjOrder)
                        ";
            }
            else
            {
                sql += @"union (
SELECT a.dtgcID,a.scyjbID,CASE WHEN f.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,3 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder 
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
LEFT JOIN SGTSC_Code as d on b.xmsczy_com = d.Code and d.CodeType ='审查专业'
LEFT JOIN scgl_Tzxx  as f on a.TzxxID = f.TzxxID and f.sclc = @sclc
WHERE b.xmid = @xmid and b.sclc = @sclc and c.CodeInfo = @yjfl and b.xmsczy_com=@xmsczy_com  and a.scr_sf = @scr_sf and  scyjfl_com='qtwt' and a.sfjryjs = '1'
 )
                        ";
            }
            // Sorting by scyjfl_com descending orders qzxtw, then qzxbz, then qtwt, because the
            // third letter 't' sorts after 'b', and 'z' after 't' in the second, giving sections
            // 一, 二 and 三 in that order.
            sql += @"   order by scyjfl_com desc,yjOrder";

            // The table is named "dt".
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dt");
            return dt;
        }

        public DataTable ReadYsyj(string xmid, int sclc, string sclx)
        {
            string sql = string.Empty;
            string newSql = string.Empty;

            // Holds the IsLssj or IsXfaqx flag of the current discipline while the special
            // sections are decided.
            string strYlfl = string.Empty;

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            // scr_sf is fixed at "0", so this report reads only lead records and lead opinions.
            parameters.Add("@scr_sf", "0");

            // The project row must exist; Rows[0] is read inside the loop.
            var dt2 = ReadOnlyXmxx(xmid);
            //解析表单
            var resulttable = ReadScjlb(xmid, sclc).Result;
            // zyOrder numbers the disciplines in loop order and is both a sort key and a
            // parameter-name suffix.
            int zyOrder = 0;
            foreach (DataRow dr in resulttable.Rows)
            {
                string yljs = "";
                string sfTzName = "";//是否图形关联意见
                // Read again for every discipline, although it comes from the one project row.
                string islss = dt2.Rows[0]["Isexempt"].ToString();
                // Each discipline gets its own numbered parameter, because one parameter
                // collection is reused across every discipline's sub-queries.
                string zyParam = "@xmsczy_com" + zyOrder.ToString();
                // Example: the first discipline binds @xmsczy_com0, the second @xmsczy_com1, and
                // each discipline's sub-queries reference only their own name.
                parameters.Add(zyParam, dr["xmsczy_com"].ToString());
                if (!string.IsNullOrEmpty(newSql))
                {
                    // Blocks after the first are joined with "union"; an empty table of records
                    // leaves newSql empty, so only the ORDER BY text reaches the database.
                    newSql += "union";
                }

               
                //20200626追加。绿色设计和消防安全性的审查意见数量统计
                newSql += "(SELECT 0 as dtgcID,0 as scyjbID,'(" + dr["xmsczy"].ToString() + @")专业技术服务建议' as scyj,'0' as scyjbh,'zybt' as scyjfl_com,'大标题' as qtfl,0 as orderID,0 as yjOrder ," + zyOrder.ToString() + " as zyOrder ,1 as flOrder ) ";
                // As in ReadYsyj, the two special categories are left out of the main block for
                // non-exempt projects.
                if (islss != "1")
                {
                    yljs = @"and IsNull(c.CodeInfo,'') <>'绿色设计' and IsNull(c.CodeInfo,'') <>'消防安全性'";
                }
                if(dr["TzName_sfjryjs"].ToString2()=="1") //设置了是否图形关联意见的复选框
                {
                    sfTzName = @" +' ['+substring(d.TzFileName,1,len(d.TzFileName)-4)+']' ";
                }
                #region 20200802 获取意见分类，固定大标题顺序
                sql = @"
SELECT isnull(sum(case when a.scyjfl_com='qzxtw' then 1 else 0 end),0) as qzxtw,isnull(sum(case when a.scyjfl_com='qzxbz' then 1 else 0 end ),0) as qzxbz,isnull(sum(case when a.scyjfl_com='qtwt' then 1 else 0 end ),0) as qtwt
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = " + zyParam + @" and b.scr_sf = @scr_sf and a.sfjryjs = '1'  " + yljs;
                // Counts for the main block; the same variable is reused later for the
                // special-section counts.
                DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dtCount");
                #endregion

                string u = string.Empty;
                // u is declared inside the loop, so it resets to empty for each discipline.
                if (dr["xmsczy_com"].ToString() == "402" || dr["xmsczy_com"].ToString() == "3402")
                {
                    u = "和涉及安全";
                }
                // Headings carry yjOrder 0 and the "无" rows 1, so within a section the heading
                // sorts ahead of its content.
                newSql += "union (SELECT 0 as dtgcID,0 as scyjbID,'一、违反强制性条文" + u + "的问题' as scyj,'0' as scyjbh,'qzxtw' as scyjfl_com,'大标题' as qtfl,1 as orderID,0 as yjOrder ," + zyOrder.ToString() + " as zyOrder ,1 as flOrder) ";
                if (dt.Rows[0]["qzxtw"].ToInt32() == 0)
                {
                    // UNION takes column names from its first member, so the unnamed literals in
                    // later members, such as this 1, land in yjOrder by position.
                    newSql += "union (SELECT   0 as dtgcID,1 as scyjbID,'无' as scyj,'0' as scyjbh,'qzxtw' as scyjfl_com,'无' as qtfl,1 as orderID,1 ," + zyOrder.ToString() + " as zyOrder ,1 as flOrder )";
                }
                else
                {
                    newSql += @"
union 
(
    SELECT  a.dtgcID,a.scyjbID,CASE WHEN d.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,1 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder ," + zyOrder.ToString() + @" as zyOrder ,1 as flOrder  FROM scgl_scyjb as a 
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
    LEFT JOIN scgl_Tzxx  as d on a.TzxxID = d.TzxxID and d.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = " + zyParam + @" and b.scr_sf = @scr_sf and  scyjfl_com='qzxtw' and a.sfjryjs = '1'" + yljs + " ) ";
                }
                newSql += "union (SELECT 0 as dtgcID,0 as scyjbID,'二、违反应执行条文的问题' as scyj,'0' as scyjbh,'qzxbz' as scyjfl_com,'大标题' as qtfl,2 as orderID,0 ," + zyOrder.ToString() + " as zyOrder ,1 as flOrder  ) ";
                if (dt.Rows[0]["qzxbz"].ToInt32() == 0)
                {
                    newSql += "union (SELECT 0 as dtgcID,1 as scyjbID,'无' as scyj,'0' as scyjbh,'qzxbz' as scyjfl_com,'无' as qtfl,2 as orderID,1 ," + zyOrder.ToString() + " as zyOrder ,1 as flOrder ) ";
                }
                else
                {
                    newSql += @"
union 
(
    SELECT  a.dtgcID,a.scyjbID,CASE WHEN d.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,2 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder ," + zyOrder.ToString() + @" as zyOrder ,1 as flOrder  FROM scgl_scyjb as a
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType = '意见明细'
    LEFT JOIN scgl_Tzxx as d on a.TzxxID = d.TzxxID and d.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = " + zyParam + "  and b.scr_sf = @scr_sf and scyjfl_com = 'qzxbz' and a.sfjryjs = '1' " + yljs + ")";
                }

                //20211103追加。
                newSql += " union (SELECT 0 as dtgcID,0 as scyjbID,'三、其它问题' as scyj,'0' as scyjbh,'qtwt' as scyjfl_com,'大标题' as qtfl,3 as orderID,0 ," + zyOrder.ToString() + " as zyOrder ,1 as flOrder )";
                if (dt.Rows[0]["qtwt"].ToInt32() == 0)
                {
                    newSql += "union (SELECT  0 as dtgcID,1 as scyjbID,'无' as scyj,'0' as scyjbh,'qtwt' as scyjfl_com,'无' as qtfl,3 as orderID,1 ," + zyOrder.ToString() + " as zyOrder ,1 as flOrder )";
                }
                else
                {
                    newSql += @"
union 
(
    SELECT  a.dtgcID,a.scyjbID,CASE WHEN d.TzFileName is null THEN a.scyj else  a.scyj  " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,3 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder ," + zyOrder.ToString() + @" as zyOrder ,1 as flOrder     FROM scgl_scyjb as a
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType = '意见明细'
    LEFT JOIN scgl_Tzxx as d on a.TzxxID = d.TzxxID and d.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = " + zyParam + "  and b.scr_sf = @scr_sf and scyjfl_com = 'qtwt' and a.sfjryjs = '1' " + yljs + " )";
                }

                // i = 0 gives the 绿色设计 section with flOrder 2, and i = 1 gives 消防安全性 with flOrder
                // 3; the main block uses flOrder 1.
                var strList = new List<string> { "绿色设计", "消防安全性" };
                for (int i = 0; i < strList.Count; i++)
                {
                    // Tests for included lead opinions of this category for the discipline, with
                    // scr_sf "0".
                    bool fa = IsHaveZxyj(xmid, sclc, strList[i], dr["xmsczy_com"].ToString(),"0");
                    if (strList[i] == "绿色设计")
                    {
                        // IsLssj "0" forces the 绿色设计 section to appear even with no opinions.
                        strYlfl = dr["IsLssj"].ToString();
                    }
                    else
                    {
                        // IsXfaqx "0" forces the 消防安全性 section in the same way.
                        strYlfl = dr["IsXfaqx"].ToString();
                    }
                    // Special sections appear only for non-exempt projects, and only when such
                    // opinions exist or the discipline's IsLssj/IsXfaqx flag is "0".
                    if (islss != "1" && (fa || strYlfl == "0"))
                    {
                        // The special-section heading uses orderID 0, so it sorts ahead of its own
                        // three section headings.
                        newSql = newSql + " union (SELECT 0 as dtgcID,0 as scyjbID,'(" + dr["xmsczy"].ToString() + @")专业施工图" + strList[i] + "专项技术服务建议' as scyj,'0' as scyjbh,'zybt' as scyjfl_com,'大标题' as qtfl,0 as orderID,0 as yjOrder ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + "  as flOrder ) ";

                        //20211230追加。是否图形关联意见
                        if (dr["TzName_sfjryjs"].ToString2() == "1") //设置了是否图形关联意见的复选框
                        {
                            // The special sections join the drawing table as alias f, so the
                            // suffix is rebuilt for that alias. It then stays in place for any
                            // later use.
                            sfTzName = @" +' ['+substring(f.TzFileName,1,len(f.TzFileName)-4)+']' ";
                        }
                        sql = @" 
SELECT isnull(sum(case when a.scyjfl_com='qzxtw' then 1 else 0 end),0) as qzxtw,isnull(sum(case when a.scyjfl_com='qzxbz' then 1 else 0 end ),0) as qzxbz,isnull(sum(case when a.scyjfl_com='qtwt' then 1 else 0 end ),0) as qtwt
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
WHERE b.xmid = @xmid and b.sclc = @sclc and c.CodeInfo = '" + strList[i] + "' and b.xmsczy_com= " + zyParam + " and a.scr_sf = @scr_sf and a.sfjryjs = '1'";
                        // Counts are limited to this category's CodeInfo, and sfjryjs must be '1'.
                        dt = DB.ExeSqlForDataTable(sql, parameters, "dtCount");

                        if (dr["xmsczy_com"].ToString() == "402" || dr["xmsczy_com"].ToString() == "3402")
                        {
                            u = "和涉及安全";
                        }
                        newSql += @"union (SELECT 0 as dtgcID,0 as scyjbID, '一、违反强制性条文"+ u + @"的问题' as scyj,
'0' as scyjbh,'qzxtw' as scyjfl_com,'大标题' as qtfl ,1 as orderID,0 as yjOrder ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + " as flOrder)";
                        if (dt.Rows[0]["qzxtw"].ToInt32() == 0)
                        {
                            newSql += @"union (SELECT  0 as dtgcID,1 as scyjbID,'无' as scyj,
                    '0' as scyjbh,'qzxtw' as scyjfl_com,'无' as qtfl ,1 as orderID,1 as yjOrder ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + " as flOrder) ";
                        }
                        else
                        {
                            newSql += @"union 
(
    SELECT a.dtgcID,a.scyjbID,CASE WHEN f.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,1 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder  ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + @" as flOrder  FROM scgl_scyjb as a 
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
    LEFT JOIN SGTSC_Code as d on b.xmsczy_com = d.Code and d.CodeType ='审查专业'
    LEFT JOIN scgl_Tzxx  as f on a.TzxxID = f.TzxxID and f.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc  and c.CodeInfo ='" + strList[i] + "' and b.xmsczy_com= " + zyParam + "  and a.scr_sf =@scr_sf  and  scyjfl_com='qzxtw' and a.sfjryjs = '1') ";
                        }
                        newSql += @"union (SELECT 0 as dtgcID,0 as scyjbID,'二、违反应执行条文的问题' as scyj,
                    '0' as scyjbh,'qzxbz' as scyjfl_com,'大标题' as qtfl ,2 as orderID,0 as yjOrder ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + " as flOrder) ";
                        if (dt.Rows[0]["qzxbz"].ToInt32() == 0)
                        {
                            newSql += @"union (SELECT 0 as dtgcID,1 as scyjbID,'无' as scyj,
                    '0' as scyjbh,'qzxbz' as scyjfl_com,'无' as qtfl,2 as orderID,1 as yjOrder ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + " as flOrder) ";
                        }
                        else
                        {
                            newSql += @"union 
(
    SELECT a.dtgcID,a.scyjbID,CASE WHEN f.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,2 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder  ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + @" as flOrder  FROM scgl_scyjb as a 
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
    LEFT JOIN SGTSC_Code as d on b.xmsczy_com = d.Code and d.CodeType ='审查专业'
    LEFT JOIN scgl_Tzxx  as f on a.TzxxID = f.TzxxID and f.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and c.CodeInfo ='" + strList[i] + "' and b.xmsczy_com= " + zyParam + "  and a.scr_sf =@scr_sf and   scyjfl_com='qzxbz' and a.sfjryjs = '1')";
                        }
                        newSql += @"union (SELECT 0 as dtgcID,0 as scyjbID,'三、其它问题' as scyj,
                    '0' as scyjbh,'qtwt' as scyjfl_com,'大标题' as qtfl ,3 as orderID,0 as yjOrder ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + " as flOrder)";
                        if (dt.Rows[0]["qtwt"].ToInt32() == 0)
                        {
                            newSql += @"union (SELECT 0 as dtgcID,1 as scyjbID,'无' as scyj,
                    '0' as scyjbh,'qtwt' as scyjfl_com,'无' as qtfl,3 as orderID,1 as yjOrder ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + " as flOrder)";
                        }
                        else
                        {
                            newSql += @"union 
(
    SELECT a.dtgcID,a.scyjbID,CASE WHEN f.TzFileName is null THEN a.scyj else  a.scyj " + sfTzName + @" END as scyj,scyjbh,scyjfl_com,c.CodeInfo as qtfl,3 as orderID,ROW_NUMBER() over(Order by yjOrder asc) yjOrder  ," + zyOrder.ToString() + " as zyOrder ," + (i + 2).ToString() + @" as flOrder  FROM scgl_scyjb as a 
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
    LEFT JOIN SGTSC_Code as d on b.xmsczy_com = d.Code and d.CodeType ='审查专业'
    LEFT JOIN scgl_Tzxx  as f on a.TzxxID = f.TzxxID and f.sclc = @sclc
    WHERE b.xmid = @xmid and b.sclc = @sclc and c.CodeInfo = '" + strList[i] + "' and b.xmsczy_com= " + zyParam + "  and a.scr_sf = @scr_sf and  scyjfl_com='qtwt' and a.sfjryjs = '1')";
                        }

                    }
                }
                // Advances after each discipline, so the next block gets the next parameter name
                // and sort key.
                zyOrder++;
            }
            // Order is discipline, then block (main, 绿色设计, 消防安全性), then section, then opinion
            // number.
            newSql += "   order by zyOrder asc,flOrder asc,orderID asc,yjOrder asc";

            // Every @xmsczy_comN parameter added in the loop is bound in the single final query.
            DataTable dt3 = DB.ExeSqlForDataTable(newSql, parameters, "dt");
            return dt3;
        }

        /// <summary>
        /// 判断该专业是否已经产生过绿色技术专家意见或消防专家意见
        /// </summary>
        /// <param name="ylfl"></param>
        /// <returns></returns>
        public bool IsHaveZxyj(string xmid, int sclc, string ylfl, string xmsczy_com, string _scrsf)
        {
            // Starts true and turns false only when no matching opinion is found.
            bool result = true;
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@ylfl", ylfl);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scrsf", _scrsf);
            // Looks for included opinions (sfjryjs '1') of one 意见明细 category for a discipline,
            // round and opinion scr_sf.
            string sql = @" 
select a.*,c.CodeInfo as qtfl
from scgl_scyjb as a 
left join scgl_scjlb as b on a.scjlbID = b.scjlbID
left join SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType = '意见明细'
where b.xmid = @xmid and  b.xmsczy_com=@xmsczy_com and  b.sclc = @sclc and a.scr_sf=@scrsf and c.CodeInfo = @ylfl  and a.sfjryjs = '1' ";
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dt");
            // Any number of matching rows gives true; zero gives false.
            if (dt.Rows.Count == 0)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 查审查问题数量
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scyjfl_com"></param>
        /// <returns></returns>
        public string GetYjNum(string xmid, int sclc, string sclx, string xmsczy_com, string scyjfl_com, string scr_sf, string yjfl)
        {

            // The project row must exist, since Rows[0] is read below.
            var dt2 = ReadOnlyXmxx(xmid);

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@scyjfl_com", scyjfl_com);
            parameters.Add("@yjfl", yjfl);
            //绿色设计和消防安全性的审查意见数量统计
            string sql = @"
SELECT COUNT(*)
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
WHERE b.xmid = @xmid and b.sclc = @sclc and b.xmsczy_com = @xmsczy_com and b.scr_sf = @scr_sf and a.scyjfl_com =@scyjfl_com and a.sfjryjs = '1'";
            // For exempt projects no category filter is added, so yjfl is ignored.
            if (dt2.Rows[0]["Isexempt"].ToString() != "1")
            {
                // For other projects a non-empty yjfl limits the count to that category; an empty
                // yjfl leaves out the two special categories, matching the main report sections.
                if (yjfl != "")
                {
                    sql += @"and c.CodeInfo=@yjfl";
                }
                else
                {
                    sql += @"and IsNull(c.CodeInfo,'') <>'绿色设计' and IsNull(c.CodeInfo,'') <>'消防安全性'";
                }
            }
            // The count is returned as text.
            return DB.ExeSqlForString(sql, parameters);
        }

        public string GetYjNum(string xmid, int sclc, string sclx, string scyjfl_com, string scr_sf)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@scyjfl_com", scyjfl_com);

            // Counts included opinions in one category for the round and record scr_sf across
            // every discipline of the project.
            string sql = @"
SELECT COUNT(*)
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid = @xmid and b.sclc = @sclc and b.scr_sf = @scr_sf and a.scyjfl_com =@scyjfl_com and a.sfjryjs = '1' ";
            return DB.ExeSqlForString(sql, parameters);

        }

        public string GetYjNum(string xmid, int sclc, string sclx, string scyjfl_com)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@scyjfl_com", scyjfl_com);

            // Counts the lead's included opinions in one category across every discipline, with
            // scr_sf fixed at '0'.
            string sql = @"
SELECT COUNT(*)
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid = @xmid and b.sclc = @sclc and b.scr_sf = '0' and a.scyjfl_com =@scyjfl_com and a.sfjryjs = '1'";
            return DB.ExeSqlForString(sql, parameters);

        }

        public string GetYjNumByzy(string xmid, int sclc, string xmsczy_com, string scyjfl_com)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scyjfl_com", scyjfl_com);

            // Same count as the four-argument GetYjNum, limited to one discipline.
            string sql = @"
SELECT COUNT(*)
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid = @xmid and b.sclc = @sclc and b.scr_sf = '0' and b.xmsczy_com =@xmsczy_com  and a.scyjfl_com =@scyjfl_com and a.sfjryjs = '1'";
            return DB.ExeSqlForString(sql, parameters);

        }

        public string GetYjNum_Zx(string xmid, int sclc, string sclx, string scyjfl_com, string yjfl, string scr_sf)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            parameters.Add("@yjfl", yjfl);
            parameters.Add("@scr_sf", scr_sf);
            parameters.Add("@scyjfl_com", scyjfl_com);

            // Counts the lead's included opinions in one category that also carry the 意见明细 label
            // yjfl, across every discipline of the project.
            string sql = @"
SELECT COUNT(*)
FROM scgl_scyjb as a 
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
LEFT JOIN SGTSC_Code as c on a.qtfl_com = c.Code and c.CodeType ='意见明细'
WHERE b.xmid = @xmid and b.sclc = @sclc and c.CodeInfo = @yjfl and b.scr_sf = '0' and a.scyjfl_com =@scyjfl_com and a.sfjryjs = '1' ";
            return DB.ExeSqlForString(sql, parameters);

        }



        public DataTable GetScryOrRdzsh(string xmid, string sczy_com, string scrsf)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sczy_com", sczy_com);
            parameters.Add("@scrsf", scrsf);
            // Returns the name, certificate number and phone of people assigned to the discipline
            // with the given scr_sf. d_scgl_relation_xmsczy maps the project discipline to expert
            // disciplines, so a person holding certificates in two mapped disciplines appears
            // twice.
            string sql = @"
select b.xm,d.rdzsbh,b.lxdh
from scgl_rwfp as a 
left join jggl_scry as b on a.scr_ID = b.scrID 
left join d_scgl_relation_xmsczy as c on  a.xmsczy_com = c.xmsczy_com
left join jggl_scryzy as d on b.scrID = d.scrID and c.zjsczy_com = d.sczy_com
where a.xmid = @xmid and a.xmsczy_com = @sczy_com and a.scr_sf=@scrsf ";
            // The table is named "dt".
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

		public DataTable GetScryXm(string xmid, string xmsczy_com, string scr_sf)
		{
			var parameters = DB.CreateSqlParameterCollection();
			parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);

			// Returns the assigned person's name together with scr_sf, discipline and project; an
			// assignment whose scr_ID has no jggl_scry row gives a NULL name.
			string sql = @"
SELECT  b.xm,scr_sf,xmsczy_com,xmid 
FROM  scgl_rwfp as a 
LEFT JOIN jggl_scry as b on a.scr_ID=b.scrID 
WHERE a.xmid = @xmid  and  xmsczy_com = @xmsczy_com and scr_sf = @scr_sf ";
			return DB.ExeSqlForDataTable(sql, parameters, "dt");
		}

        public DataTable GetScryXm(string xmid)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            // Returns each distinct name assigned to the project in any discipline or role; an
            // unmatched scr_ID contributes a single NULL name.
            string sql = @"
SELECT  DISTINCT(xm) FROM  scgl_rwfp AS a
LEFT JOIN jggl_scry AS b on a.scr_ID=b.scrID
WHERE a.xmid = @xmid  ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable GetScryOrRdzsh_Kc(string xmid, string scrsf)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@scrsf", scrsf);
            // Same lookup as GetScryOrRdzsh without the discipline filter, so the people come from
            // every discipline for that scr_sf.
            string sql = @"
select b.xm,d.rdzsbh,b.lxdh
from scgl_rwfp as a 
left join jggl_scry as b on a.scr_ID = b.scrID 
left join d_scgl_relation_xmsczy as c on  a.xmsczy_com = c.xmsczy_com
left join jggl_scryzy as d on b.scrID = d.scrID and c.zjsczy_com = d.sczy_com
where a.xmid = @xmid and a.scr_sf=@scrsf ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }
        /// <summary>
        /// 获取审查人名单根据项目ID与项目专业，按照一审、复核、三审的顺序人名单
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public DataTable GetRwfpScryList(string xmid, string xmsczy_com)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@xmsczy_com", xmsczy_com);
            // Lists the non-lead reviewers of one discipline in scr_sf order. The relation join
            // also requires the assignment's own scr_sczy_com, so each person's certificate comes
            // from the discipline they were assigned under. DISTINCT removes repeats of name,
            // certificate and scr_sf.
            string sql = @"
select distinct * from 
(
select b.xm,d.rdzsbh,a.scr_sf
from scgl_rwfp as a 
left join jggl_scry as b on a.scr_ID = b.scrID 
left join d_scgl_relation_xmsczy as c on  a.xmsczy_com = c.xmsczy_com and a.scr_sczy_com = c.zjsczy_com
left join jggl_scryzy as d on b.scrID = d.scrID and c.zjsczy_com = d.sczy_com
where a.xmid = @xmid and a.xmsczy_com= @xmsczy_com and a.scr_sf <> 0 
) as t order by t.scr_sf ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable GetScryListByxmidAndsclc(string xmid, string sclc)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);
            // Lists distinct names and scr_sf of the non-lead records in the round, across every
            // discipline, ordered by scr_sf.
            string sql = @"
select distinct * from 
(
select c.xm,a.scr_sf
from scgl_scjlb as a 
left join scgl_rwfp as b on a.xmid=b.xmid and a.xmsczy_com=b.xmsczy_com and  a.scr_sf=b.scr_sf
left join jggl_scry as c on b.scr_ID = c.scrID 
where a.xmid = @xmid and a.sclc= @sclc and a.scr_sf <> 0 
) as t order by t.scr_sf ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        /// <summary>
        /// 表格查询
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="orderby"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable RetrieveSczy(System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            // Same operator as DB, aliased for the parameter collection.
            DBOperator myOperator = DB;
            var parameters = myOperator.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // The lead's scr_sf value selects one base row per discipline.
            parameters.Add("@scr_sf", ((int)Scrsf.项目负责人).ToString2());
            // One row per discipline of the project, built from the lead assignment, with the
            // names of the people holding scr_sf 1, 2 and 3 placed in scr1, scr2 and scr3. Missing
            // roles leave those columns NULL, and two people sharing one scr_sf would duplicate
            // the discipline row.
            string sql = @"
SELECT a.xmid,a.xmsczy_com,h.CodeInfo as xmsczy,e.xm as scr1,f.xm as scr2,g.xm as scr3,i.rwfp_rq,h.OrderID
FROM scgl_rwfp as a
LEFT JOIN scgl_rwfp as b on a.xmid = b.xmid and a.xmsczy_com =b.xmsczy_com and b.scr_sf= '1' 
LEFT JOIN scgl_rwfp as c on a.xmid = c.xmid and a.xmsczy_com =c.xmsczy_com and c.scr_sf= '2' 
LEFT JOIN scgl_rwfp as d on a.xmid = d.xmid and a.xmsczy_com =d.xmsczy_com and d.scr_sf= '3' 
LEFT JOIN jggl_scry as e  on b.scr_ID = e.scrID
LEFT JOIN jggl_scry as f  on c.scr_ID = f.scrID
LEFT JOIN jggl_scry as g  on d.scr_ID = g.scrID
LEFT JOIN SGTSC_Code as h on a.xmsczy_com = h.Code and h.CodeType = '审查专业'
LEFT JOIN scgl_xmxx as i on a.xmid = i.xmid
WHERE a.xmid = @xmid and a.scr_sf= @scr_sf 
";

            allRecordCount = 0;
            // sql is passed by ref so the search clause from list can be appended after the base
            // WHERE.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // The result is paged and sorted by the caller's orderby over the alias "t".
            return DB.ExeSqlForDataTable(sql, parameters, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        public DataTable ReadSczyByXmid(string xmid)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            // Lists the lead assignments of the project in discipline OrderID order. The CodeType
            // test in the WHERE makes the code join a required match, so a discipline code absent
            // from 审查专业 drops its row.
            string sql = @"
SELECT a.*
FROM scgl_rwfp as a
LEFT JOIN SGTSC_Code   as b on a.xmsczy_com =b.Code
WHERE a.xmid = @xmid and a.scr_sf = '0'  and  CodeType='审查专业'
ORDER BY OrderID ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable ReadSczyByXmid_All(string xmid, string sclc)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);

            // Lists the lead records of the round, ordered by the discipline's OrderID from the
            // code table; scr_sf appears twice in the select list.
            string sql = @"
SELECT a.scjlbID,a.xmid,a.sclc,a.Sclx,a.xmsczy_com,a.scr_sf,a.scr_sf
FROM scgl_scjlb as a 
LEFT JOIN SGTSC_Code   as b on a.xmsczy_com = b.Code and  b.CodeType='审查专业'
WHERE xmid =@xmid and sclc=@sclc and a.scr_sf = '0'
ORDER BY OrderID  ASC 
";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable ReadSczyByXmid_nopass(string xmid, string sclc)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc", sclc);

            // Keeps lead records whose scjl is set and is none of 100, 70 or 0 (NULL counts as 0),
            // so results such as 80 and 90 remain.
            string sql = @"
SELECT a.scjlbID,a.xmid,a.sclc,a.Sclx,a.xmsczy_com,a.scr_sf,a.scr_sf
FROM scgl_scjlb as a 
LEFT JOIN SGTSC_Code   as b on a.xmsczy_com = b.Code and  b.CodeType='审查专业'
WHERE xmid =@xmid and sclc=@sclc and a.scr_sf = '0' and ISNULL(a.scjl,0)<>100 and ISNULL(a.scjl,0)<>0 and ISNULL(a.scjl,0)<>70  
ORDER BY OrderID  ASC 
";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable ReadSczyByXmid_pass(string xmid)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);

            // Lists the lead records, across every round, whose scjl is 100 or 70, ordered by
            // scjlbID; scr_sf is also returned as jdrscr_sf.
            string sql = @"
SELECT a.scjlbID,a.xmid,a.sclc,a.Sclx,a.xmsczy_com,a.scr_sf,a.scr_sf as jdrscr_sf
FROM scgl_scjlb as a where xmid =@xmid and scr_sf = '0'
and (ISNULL(a.scjl,0)=100 or ISNULL(a.scjl,0)=70) 
ORDER BY a.scjlbID ASC 
";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable GetFsyjBySczy(string xmid, string sclc_com, string sclx, string xmsczy_com, string scr_sf)
        {
            var parameters = DB.CreateSqlParameterCollection();

            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            parameters.Add("@xmsczy_com", xmsczy_com);
            parameters.Add("@scr_sf", scr_sf);
            // Builds the conclusion data for one record. The scjl label depends on Isexempt: 70
            // gives 基本通过 or 基本合格, 80 gives 整改 or 不合格, and 100 gives 通过 or 合格 for Isexempt '0' or
            // '1'. 90 gives 退审 either way, and an Isexempt value other than '0' or '1' leaves 70,
            // 80 and 100 as an empty label.
            string sql = @"
SELECT b.xmmc,b.bjbh,a.xmsczy as sczy,a.scyj as fsyj,a.tjsj,CASE  WHEN a.scjl='70' and b.Isexempt='0' THEN '基本通过' WHEN a.scjl='70' and b.Isexempt='1' THEN '基本合格' 
WHEN a.scjl='80' and b.Isexempt='0' THEN '整改' WHEN a.scjl='80' and b.Isexempt='1' THEN '不合格'
 WHEN a.scjl='90' THEN '退审' WHEN a.scjl='100' and b.Isexempt='0' THEN '通过' WHEN a.scjl='100'
  and b.Isexempt='1' THEN '合格' ELSE '' END as scjl,e.xm AS scr1,f.xm AS scr2 ,h.rdzsbh AS rdzsh1,i.rdzsbh AS rdzsh2,b.Isexempt,b.gclb_com,j.*
FROM scgl_scjlb AS a 
LEFT JOIN scgl_xmxx AS b on a.xmid = b.xmid
LEFT JOIN scgl_rwfp AS c ON a.xmid = c.xmid AND a.xmsczy_com = c.xmsczy_com AND c.scr_sf = '1' 
LEFT JOIN scgl_rwfp AS d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com AND d.scr_sf = '2'
LEFT JOIN jggl_scry AS e ON e.scrID = c.scr_ID
LEFT JOIN jggl_scry AS f ON f.scrID = d.scr_ID
LEFT JOIN d_scgl_relation_xmsczy AS g ON a.xmsczy_com = g.xmsczy_com
LEFT JOIN jggl_scryzy AS h ON e.scrID = h.scrID AND g.zjsczy_com = h.sczy_com
LEFT JOIN jggl_scryzy AS i ON f.scrID = i.scrID AND g.zjsczy_com = i.sczy_com
LEFT JOIN SGTSC_XmZy_Relation as j on j.XMGuid=a.xmid and j.ZYBH=a.xmsczy_com
WHERE a.xmid = @xmid and a.sclc = @sclc_com  and a.xmsczy_com = @xmsczy_com and a.scr_sf = @scr_sf
";
            // ReadYsyj reads scjl from Rows[0] of this result, so the record must exist there.
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable GetFssczy(string xmid, string sclc_com)
        {
            var parameters = DB.CreateSqlParameterCollection();

            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            // Keeps records whose scr_sf has equal first and second characters. Example: 22
            // matches, while 12 does not; a single-character value gives an empty second character
            // and matches nothing.
            string sql = @"
SELECT a.xmsczy_com,a.scr_sf
FROM scgl_scjlb as a
WHERE a.xmid = @xmid AND a.sclc = @sclc_com and SUBSTRING(a.scr_sf,1,1) = SUBSTRING(a.scr_sf,2,1)
ORDER BY a.xmsczy_com ASC ";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public DataTable ReadOnlyXmxx(string xmid)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            // Returns every project column; ReadYsyj, ReadYsyj(3) and GetYjNum read Isexempt from
            // Rows[0].
            string sql = @" SELECT a.* FROM scgl_xmxx as a where xmid = @xmid";
            return DB.ExeSqlForDataTable(sql, parameters, "dt");
        }

        public void submitChangeXmxx(DataTable dtXmxx)
        {
            // Returns no rows; it gives DB.Update the scgl_xmxx table and columns for the project
            // changes from UpdateXmxx.
            string sql = "select * from scgl_xmxx where 1=2 ";

            DB.Update(sql, null, dtXmxx);
        }

        public void submitChangeScyjbxx(DataTable dtXmxx)
        {
            // Same statement as SubmitScyjb and submitChangeScyjb.
            string sql = "select * from scgl_scyjb where 1=2 ";

            DB.Update(sql, null, dtXmxx);
        }

        public void submitChangeScyjb(DataTable dtScyjb)
        {
            // Used by CopyScryjToHzScryj with a one-row table per copied opinion.
            string sql = "select * from scgl_scyjb where 1=2 ";

            DB.Update(sql, null, dtScyjb);
        }

        public void submitChangeTzxx(DataTable dtTzxx)
        {
            // Returns no rows; it gives DB.Update the scgl_Tzxx table and columns, used by
            // DeleteScyj and CopyScryjToHzScryj after editing drawing rows.
            string sql = "select * from scgl_Tzxx where 1=2 ";

            DB.Update(sql, null, dtTzxx);
        }

        public int UpdateByScyjbID(string scyjbId, string sfaqyh, string sfjryjs, string gfbh, string gfmc, string wftwh, string scyj,string yjorder)
        {
            // The sfaqyh argument is written to the qtaqfl_com column; every listed column is
            // overwritten, including yjOrder.
            string sql = "UPDATE scgl_scyjb SET qtaqfl_com = @sfaqyh,sfjryjs = @sfjryjs ,gfbh = @gfbh,gfmc = @gfmc,wftwh = @wftwh,scyj = @scyj,yjOrder = @yjOrder WHERE scyjbID = @scyjbId ";
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scyjbId", scyjbId);
            parameters.Add("@sfaqyh", sfaqyh);
            parameters.Add("@sfjryjs", sfjryjs);
            parameters.Add("@gfbh", gfbh);
            parameters.Add("@gfmc", gfmc);
            parameters.Add("@wftwh", wftwh);
            parameters.Add("@scyj", scyj);
            parameters.Add("@yjOrder", yjorder);
            // Returns 1 when the opinion exists and 0 otherwise.
            return (DB.ExecuteNonQuerySql(sql, parameters));

        }

        public int UpdateByScyjbID_qt(string scyjbId, string sfaqyh, string sfjryjs,  string scyj, string yjorder)
        {
            // Same as UpdateByScyjbID but leaves gfbh, gfmc and wftwh unchanged.
            string sql = "UPDATE scgl_scyjb SET qtaqfl_com = @sfaqyh,sfjryjs = @sfjryjs,scyj = @scyj,yjOrder = @yjOrder WHERE scyjbID = @scyjbId ";
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@scyjbId", scyjbId);
            parameters.Add("@sfaqyh", sfaqyh);
            parameters.Add("@sfjryjs", sfjryjs);
            parameters.Add("@scyj", scyj);
            parameters.Add("@yjOrder", yjorder);
            // Returns 1 when the opinion exists and 0 otherwise.
            return (DB.ExecuteNonQuerySql(sql, parameters));

        }

        public FunctionResult<DataTable> RetrieveXmscList_Task_Ys(string sczjId, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {

            var parameters = DB.CreateSqlParameterCollection();
            // The expert id is matched against jggl_scry.UserID.
            parameters.Add("@UserId", sczjId);

            string sql = string.Empty;
            allRecordCount = 0;
            // First-round to-do list for the expert's non-lead assignments whose record is still
            // unsubmitted (sjzt 0 or missing) and whose round row has DataState '100'.
            // remainMinutes counts minutes until blqx and MoreThenDays counts minutes past it;
            // both are clamped at 0, so blqx 90 minutes ahead gives 90 and 0. xmmcjx cuts names
            // over 54 characters: SUBSTRING from position 0 for 52 yields 51 characters before the
            // ellipsis. dtcount and ckcount count sub-projects and those with IsCheck 1.
            sql = @"   
SELECT * FROM 
(
   SELECT g.sc_jsrq,a.scr_sf,a.xmid,b.bjbh,d.sclc AS sclc_com,CASE d.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(d.sclc AS varchar)+'轮' END AS sclc,d.scjlbID,b.xmmc,b.gclb_com,CASE WHEN ISNULL(b.Sfbgxm,'0')='1' THEN f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,c.Code AS sczy_com,
        c.CodeInfo AS sczy,b.rwfp_rq,CONVERT(varchar(16),g.blqx,120) AS blqx,CASE WHEN DATEDIFF(N,GETDATE(),g.blqx)<0 THEN 0 ELSE DATEDIFF(N,GETDATE(),g.blqx) END AS remainMinutes ,CASE WHEN DATEDIFF(N,g.blqx,GETDATE())<0 THEN 0 ELSE DATEDIFF(N,g.blqx,GETDATE()) END AS MoreThenDays, '' AS scjl,
        ISNULL(d.sjzt,0) AS sjzt,d.tjsj AS scrq,CASE WHEN LEN(xmmc)>54 THEN SUBSTRING(xmmc,0,52)+'……' ELSE xmmc END AS xmmcjx,e.scrID,e.Sfyxhtsq,h.sqsjzt,b.Sfbgxm,ISNULL(b.DrawingType,'PDF') AS DrawingType, i.dtcount,i.ckcount,
        CASE WHEN  h.sqsjzt='50' THEN '复核' WHEN h.sqsjzt='100' THEN '已复核' WHEN h.sqjlID IS NULL THEN ''  ELSE '' END AS [apply],
        CASE WHEN  isnull(g.yjsxhbz,'') <> '' THEN '退回原因' ELSE '' END AS [postbackreson]
    FROM      scgl_rwfp   AS a
    LEFT JOIN scgl_xmxx   AS b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code  AS c ON a.xmsczy_com = c.Code AND c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb  AS d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com and a.scr_sf = d.scr_sf
    LEFT JOIN jggl_scry   AS e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code  AS f ON b.gclb_com = f.Code AND f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc   AS g ON d.xmid = g.xmid AND d.sclc = g.sclc
    LEFT JOIN  scgl_sqjlb AS h ON d.scjlbID = h.ryId and h.sjht_sjzt ='0' and h.yhlx='住建专家' and a.xmid = h.xmid
    LEFT JOIN
    (SELECT a.xmid,COUNT(dtgcID) AS dtcount,COUNT (CASE WHEN b.IsCheck=1 THEN b.IsCheck ELSE NULL END) AS ckcount  FROM scgl_xmxx a
    LEFT JOIN scgl_xmdtgc b ON a.xmid=b.xmid
    GROUP BY a.xmid 
    ) AS i ON a.xmid=i.xmid
    WHERE   g.DataState='100' AND d.sclc =0 AND e.UserID = @UserId  AND ISNULL(d.sjzt,0) = 0  AND b.rwfp_sjzt<>0  AND a.scr_sf <> '0' AND b.state = 0  
) AS t WHERE 1=1 ";
            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Ordering is fixed on sc_jsrq rather than taken from the caller.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", "sc_jsrq", pageSize, pageIndex, out allRecordCount) };

        }

        public FunctionResult<DataTable> RetrieveXmscList_Task_Ysjd(string sczjId, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserId", sczjId);

            string sql = string.Empty;
            allRecordCount = 0;
            // Lead-side first-round to-do list: it shows the expert's scr_sf '0' assignment only
            // when no non-lead record for the project and discipline is unsubmitted. The NOT
            // EXISTS has no round filter, so an unsubmitted non-lead record from any round also
            // hides the row.
            sql = @"   
SELECT * FROM 
(
    SELECT g.sc_jsrq,a.scr_sf,a.xmid,b.bjbh,d.sclc AS sclc_com,CASE d.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(d.sclc AS varchar)+'轮' END AS sclc,
   d.scjlbID,b.xmmc,b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,c.Code AS sczy_com,
   c.CodeInfo AS sczy,b.rwfp_rq,CONVERT(varchar(16),g.blqx,120) AS blqx,CASE WHEN DATEDIFF(N,GETDATE(),g.blqx)<0 THEN 0 ELSE DATEDIFF(N,GETDATE(),g.blqx) END AS remainMinutes ,
   CASE WHEN DATEDIFF(N,g.blqx,GETDATE())<0 THEN 0 ELSE DATEDIFF(N,g.blqx,GETDATE()) END AS MoreThenDays, '' AS scjl,ISNULL(d.sjzt,0) AS sjzt,d.tjsj AS scrq,
   CASE WHEN LEN(xmmc)>54 THEN SUBSTRING(xmmc,0,52)+'……' ELSE xmmc END as xmmcjx
   ,isnull(b.DrawingType,'PDF') as DrawingType,CASE WHEN isnull(g.yjsxhbz,'') <> '' THEN '退回原因' ELSE '' END AS [postbackreson]
    FROM scgl_rwfp AS a
    LEFT JOIN scgl_xmxx   AS b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code  AS c ON a.xmsczy_com = c.Code AND c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb  AS d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com AND a.scr_sf = d.scr_sf
    LEFT JOIN jggl_scry   AS e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code  AS f on b.gclb_com = f.Code AND f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc   AS g ON d.xmid = g.xmid AND d.sclc = g.sclc
    WHERE  g.DataState='100' AND d.sclc =0 AND e.UserID = @UserId AND ISNULL(d.sjzt,0) = 0 AND a.scr_sf  = '0' AND b.rwfp_sjzt<>0 AND b.state = 0 
    AND NOT Exists (SELECT * FROM scgl_scjlb AS t WHERE t.scr_sf <> '0' AND t.sjzt <> 50 AND a.xmid = t.xmid AND a.xmsczy_com = t.xmsczy_com) 
) AS t WHERE 1=1 ";
            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Ordering is fixed on sc_jsrq.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", "sc_jsrq", pageSize, pageIndex, out allRecordCount) };

        }

        public FunctionResult<DataTable> RetrieveXmscList_Task_Fs(string sczjId, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserId", sczjId);

            string sql = string.Empty;
            allRecordCount = 0;
            // Later-round to-do list. remainMinutes and JSremainMinutes are 0 or 1 flags, not
            // minute counts: 0 once dbo.FunGetYbjTime, called with 28.5 and 15 when the project's
            // sclc is 1 and with 15.5 and 16 otherwise, is in the past; JSremainMinutes uses 0.9
            // of those spans (25.65 or 13.95). MoreThenDays is the days since ksrq beyond 7, so 10
            // days gives 3. Names over 42 characters are cut to 39 plus the ellipsis.
            sql = @"   
SELECT * FROM 
(
    SELECT  g.sc_jsrq,a.xmid,b.bjbh,d.sclc AS sclc_com,a.scr_sf,CONVERT(varchar(16),g.ksrq,120) AS ksrq,
             --CASE WHEN DATEDIFF(DAY,g.ksrq,GETDATE())>7 THEN 0 ELSE 7-DATEDIFF(DAY,g.ksrq,GETDATE()) END AS remainMinutes,
         CASE WHEN b.sclc=1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15,0))<0 THEN 0 
        -- WHEN b.sclc=1 and DATEDIFF(N,dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15,0),GETDATE())<=0 THEN DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15,0))     
         WHEN b.sclc<>1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,15.5,16,0))<0 THEN 0 
         ELSE 1 END AS remainMinutes,
        CASE WHEN b.sclc=1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,28.5*0.9,15,0))<0 THEN 0 
        WHEN b.sclc<>1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,15.5*0.9,16,0))<0 THEN 0  ELSE 1 END AS JSremainMinutes,
             CASE WHEN DATEDIFF(DAY,g.ksrq,GETDATE())>7 THEN DATEDIFF(DAY,g.ksrq,GETDATE())-7 ELSE  0 END AS MoreThenDays,
             CASE d.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(d.sclc as varchar)+'轮' END AS sclc,d.scjlbID,b.xmmc,
             b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,
             c.Code AS sczy_com,c.CodeInfo AS sczy,CONVERT(varchar(16), b.rwfp_rq, 120) AS rwfp_rq, '' AS scjl,
             case b.sclc when 1 then CONVERT(varchar(16), dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15,0), 120) else CONVERT(varchar(16), dbo.FunGetYbjTime(null,g.sc_jsrq,15.5,16,0), 120) end AS blqx,
             ISNULL(d.sjzt,0) AS sjzt,d.tjsj AS scrq,CASE WHEN LEN(xmmc)>42 THEN SUBSTRING(xmmc,0,40)+'……' ELSE xmmc END as xmmcjx
            ,isnull(b.DrawingType,'PDF') as DrawingType
            ,CASE WHEN  h.sqsjzt='50' THEN '复核' WHEN h.sqsjzt='100' THEN '已复核' WHEN h.sqjlID IS NULL THEN ''  ELSE '' END AS [apply]
            ,CASE WHEN  isnull(g.yjsxhbz,'') <> '' THEN '退回原因' ELSE '' END AS [postbackreson]
    FROM     scgl_rwfp    AS a
    LEFT JOIN scgl_xmxx   AS b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code  AS c ON a.xmsczy_com = c.Code AND c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb  AS d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com AND a.scr_sf = d.scr_sf
    LEFT JOIN jggl_scry   AS e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code  AS f on b.gclb_com = f.Code AND f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc   AS g ON d.xmid = g.xmid AND d.sclc = g.sclc
    LEFT JOIN  scgl_sqjlb AS h ON d.scjlbID = h.ryId and h.sjht_sjzt ='0' and h.yhlx='住建专家' and a.xmid = h.xmid
    WHERE  g.DataState='100' AND e.UserID = @UserId AND d.sclc <>0  AND ISNULL(d.sjzt,0) = 0  AND b.rwfp_sjzt<>0 and a.scr_sf <> '0' AND b.state = 0
) AS t WHERE 1=1 ";
            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Ordering is fixed on sc_jsrq.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", "sc_jsrq", pageSize, pageIndex, out allRecordCount) };

        }

        public FunctionResult<DataTable> RetrieveXmscList_Task_Fsjd(string sczjId, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {

            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@UserId", sczjId);

            string sql = string.Empty;
            allRecordCount = 0;
            // Lead-side later-round to-do list with the same deadline flags as
            // RetrieveXmscList_Task_Fs. The row appears only when no non-lead record for the
            // project and discipline, in any round, is unsubmitted.
            sql = @"   
SELECT * FROM 
(
    SELECT g.sc_jsrq,a.xmid,b.bjbh,d.sclc AS sclc_com,a.scr_sf,CONVERT(varchar(16),g.ksrq,120)AS ksrq,
    --CASE WHEN DATEDIFF(DAY,g.ksrq,GETDATE())>7 THEN 0 ELSE 7-DATEDIFF(DAY,g.ksrq,GETDATE()) END AS remainMinutes,
   CASE WHEN b.sclc=1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15,0))<0 THEN 0 
        -- WHEN b.sclc=1 and DATEDIFF(N,dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15,0),GETDATE())<=0 THEN DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15))     
         WHEN b.sclc<>1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,15.5,16,0))<0 THEN 0 
         ELSE 1 END AS remainMinutes,
       CASE WHEN b.sclc=1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,28.5*0.9,15,0))<0 THEN 0 
        WHEN b.sclc<>1 and DATEDIFF(N,GETDATE(),dbo.FunGetYbjTime(null,g.sc_jsrq,15.5*0.9,16,0))<0 THEN 0  ELSE 1 END AS JSremainMinutes,
    CASE WHEN DATEDIFF(DAY,g.ksrq,GETDATE())>7 THEN DATEDIFF(DAY,g.ksrq,GETDATE())-7 ELSE  0 END AS MoreThenDays,
    CASE d.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(d.sclc AS varchar)+'轮' END AS sclc,d.scjlbID,b.xmmc,
    b.gclb_com,case when ISNULL(b.Sfbgxm,'0')='1' then f.CodeInfo + '(变更)' ELSE f.CodeInfo End  AS gclb,b.jsdw_mc,
    c.Code AS sczy_com,c.CodeInfo AS sczy,CONVERT(varchar(16), b.rwfp_rq, 120) AS rwfp_rq,
    case b.sclc when 1 then CONVERT(varchar(16), dbo.FunGetYbjTime(null,g.sc_jsrq,28.5,15,0), 120) else CONVERT(varchar(16), dbo.FunGetYbjTime(null,g.sc_jsrq,15.5,16,0), 120) end AS blqx,
    '' AS scjl,ISNULL(d.sjzt,0) AS sjzt,d.tjsj AS scrq,CASE WHEN LEN(xmmc)>42 THEN SUBSTRING(xmmc,0,40)+'……' ELSE xmmc END as xmmcjx
            ,isnull(b.DrawingType,'PDF') as DrawingType,CASE WHEN  isnull(g.yjsxhbz,'') <> '' THEN '退回原因' ELSE '' END AS [postbackreson]
    FROM scgl_rwfp AS a
    LEFT JOIN scgl_xmxx  AS b ON a.xmid = b.xmid
    LEFT JOIN SGTSC_Code AS c ON a.xmsczy_com = c.Code AND c.CodeType ='审查专业'
    LEFT JOIN scgl_scjlb AS d ON a.xmid = d.xmid AND a.xmsczy_com = d.xmsczy_com and a.scr_sf = d.scr_sf 
    LEFT JOIN jggl_scry  AS e ON a.scr_ID = e.scrID
    LEFT JOIN SGTSC_Code AS f on b.gclb_com = f.Code AND f.CodeType = '工程类别'
    LEFT JOIN scgl_sclc  AS g ON d.xmid = g.xmid AND d.sclc = g.sclc
    WHERE  g.DataState='100' AND e.UserID = @UserId AND d.sclc <> 0 AND ISNULL(d.sjzt,0) = 0 AND a.scr_sf = '0' AND b.rwfp_sjzt<>0 AND b.state = 0 
    AND NOT Exists (SELECT * FROM scgl_scjlb AS t WHERE t.scr_sf <> '0' AND t.sjzt <>50 AND a.xmid = t.xmid AND a.xmsczy_com = t.xmsczy_com ) 
) AS t WHERE 1=1 ";
            // sql is passed by ref so the search clause from list can extend the outer WHERE 1=1.
            DataUtility.GetSearchClause(list, parameters, ref sql);

            // Ordering is fixed on sc_jsrq.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", "sc_jsrq", pageSize, pageIndex, out allRecordCount) };

        }




        /// <summary>
        /// 根据权限判断是否有该图纸类型
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgc(string xmid, string sclc, string sczy_com, string scjlbId, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Four values are bound; sclc and scjlbId are only echoed as columns.
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sczy_com", sczy_com);
            parameters.Add("@sclc", sclc);

            parameters.Add("@scjlbId", scjlbId);


            // The INNER JOIN to scgl_Tzxx keeps a sub-project only if it has a drawing for
            // sczy_com, the project category is LJ, or sczy_com starts with 3. Example: "3402"
            // starts with 3, so every sub-project with any drawing qualifies. DISTINCT(a.dtgcID)
            // applies to the whole row and collapses the repeats from several matching drawings.
            string sql = @"
SELECT distinct(a.dtgcID),ISNULL(d.DataState,0) as DataState,@sclc as sclc,@scjlbId as scjlbID,a.xmid,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,a.IsCheck,a.gczlb_com,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,@sczy_com as sczy_com,c.Sfbgxm
    ,isnull(c.DrawingType,'PDF') as DrawingType,(case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com = b.Code  and b.CodeType  ='工程子类别'  and  b.ParentCode = c.gclb_com
LEFT JOIN scgl_sclc  as d  ON  a.xmid = d.xmid and c.sclc = d.sclc
INNER JOIN scgl_Tzxx as e on a.dtgcID = e.dtgcID and (e.Sczy_code = @sczy_com or  c.gclb_com='LJ' or SUBSTRING(@sczy_com,1,1)=3)
WHERE a.xmid = @xmid";

            // Paging is sorted on dtgcID, and allRecordCount comes from the paged overload.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(sql, parameters, "t", "dtgcID", pageSize, pageIndex, out allRecordCount) };

        }

        /// <summary>
        /// 根据主审查CAD线上审查，是否发送复核人的条件，以下是发送条件
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public FunctionResult<bool> CanHz(string xmid, string sclc_com)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);
            // Starts false; the row count below sets the final value.
            bool result = false;
            // Sending to the reviewer is allowed only when no lead record in the round is still
            // unsubmitted.
            string sql = "select * from scgl_scjlb as a where a.xmid = @xmid and a.sclc = @sclc_com and a.scr_sf = '0' and a.sjzt <> 50 ";
            // A record whose sjzt is NULL fails the <> 50 test in SQL and does not block sending.
            DataTable dt = DB.ExeSqlForDataTable(sql, parameters, "dt");
            if (dt.Rows.Count > 0)
            {
                result = false;
            }
            else
            {
                // Also reached when the round has no lead records at all.
                result = true;
            }
            return new FunctionResult<bool>() { Result = result };
        }


        /// <summary>
        /// 根据闭环项目审查结论，外网发闭环专家审查，更新考核的最终审查结论外网用
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public FunctionResult<string> ReadScjl(string xmid, string sclc_com)
        {
            var parameters = DB.CreateSqlParameterCollection();
            parameters.Add("@xmid", xmid);
            parameters.Add("@sclc_com", sclc_com);

            // Combines the lead records of the round into one conclusion with precedence 90, then
            // 80, then 70, else 100. Example: one record at 80 and two at 70 give '80'; a round
            // with no lead records gives '100'.
            string sql = @" 
select case when t.tszyCount <> 0 then '90' when t.zgzyCount <> 0 then '80' when t.jbtgzyCount <> 0 then '70' else '100' end as scjl from
(
    select 
    (
        select COUNT(1) as tszyCount from scgl_scjlb 
        where xmid =@xmid and sclc = @sclc_com and scjl = 90 and scr_sf = '0' 
    ) as tszyCount,
    (
        select COUNT(1) as zgzyCount from scgl_scjlb 
        where xmid =@xmid and sclc = @sclc_com and scjl = 80 and scr_sf = '0'  
    ) as zgzyCount,
    (
        select COUNT(1) as jbtgzyCount from scgl_scjlb 
        where xmid =@xmid and sclc = @sclc_com and scjl = 70 and scr_sf = '0'  
    ) as jbtgzyCount
) as t ";
            // The scalar is returned as text without conversion.
            string scjl = DB.ExeSqlForString(sql, parameters);
            return new FunctionResult<string>() { Result = scjl };
        }

        /// <summary>
        /// 对象序列化为xml字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isFormat"></param>
        /// <returns></returns>
        private string SerializeToXml(object obj, bool isFormat = false)
        {
            // A null object is rejected before any writer is created.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            // The empty namespace mapping stops the serializer from writing xsi/xsd declarations
            // on the root.
            namespaces.Add("", "");
            // UTF-8 without a BOM, so the decoded string has no leading marker character.
            UTF8Encoding encoding = new UTF8Encoding(false);
            MemoryStream stream = new MemoryStream();
            // Formatting.Indented adds line breaks and indentation, while Formatting.None writes
            // the XML on one line.
            XmlTextWriter writer = new XmlTextWriter(stream, encoding) { Formatting = isFormat ? Formatting.Indented : Formatting.None };
            try
            {
                try
                {
                    // A new XmlSerializer is built for the runtime type of obj on each call.
                    XmlSerializer serializer = new XmlSerializer(obj.GetType());
                    serializer.Serialize(writer, obj, namespaces);
                }
                catch (InvalidOperationException)
                {
                    // Serializer failures are rethrown as a new InvalidOperationException with a
                    // fixed English message.
                    throw new InvalidOperationException("Can not convert object to xml.");
                }
            }
            finally
            {
                // Closing the writer flushes pending output to the stream before it is read.
                writer.Close();
            }
            // The stream is read after the writer has closed. ToArray still works on a closed
            // MemoryStream.
            return encoding.GetString(stream.ToArray());
        }

        /// <summary>
        /// xml字符串反序列化为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        private object DeserializeXmlToObject<T>(string xml) where T : class
        {
            // Holds the deserialized object, returned as object; callers cast it to the expected
            // type.
            object result;
            // T fixes the type the serializer expects at the root, so XML for another type throws.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringReader stringReader = new StringReader(xml);
            XmlTextReader reader = new XmlTextReader(stringReader);
            // DTDs and external entities are not resolved while deserializing.
            reader.XmlResolver = null;
            try
            {
                try
                {
                    result = serializer.Deserialize(reader);
                }
                catch (InvalidOperationException ex)
                {
                    // The original exception is kept as the inner exception of the new one.
                    throw new InvalidOperationException("无法将xml文件转换为object对象。", ex);
                }
            }
            finally
            {
                // The reader is closed whether deserializing succeeds or fails.
                reader.Close();
            }
            return result;
        }

        /// <summary>
        /// 逗号分隔的字符串转为单列数据表
        /// </summary>
        /// <param name="strdata"></param>
        /// <returns></returns>
        public static DataTable StringToDataTable(string strdata)
        {
            // Null or empty input returns null rather than an empty table.
            if (string.IsNullOrEmpty(strdata))
            {
                return null;
            }
            else
            {
                DataTable dt = new DataTable();
                // The column name matches the one UpdateQrTzxx reads for each "TzxxID|sclc" pair.
                string columnName = "TzxxIDAndSclc";
                dt.Columns.Add(columnName, typeof(string));
                // There is no trimming or de-duplication, so a trailing comma yields an empty item
                // that later fails the "|" split.
                string[] items = strdata.Split(',');
                for (int i = 0; i < items.Length; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr[columnName] = items[i].ToString();
                    dt.Rows.Add(dr);
                }
                // Each item becomes one row holding the text exactly as it appeared between
                // commas.
                return dt;
            }
        }
        #endregion
    }
}
