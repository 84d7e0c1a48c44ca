/*
 * Serves a drawing review for design and survey units: reads projects, buildings and rounds,
 * builds paged task lists for the logged-in unit, keeps contract filings and specialty links, and
 * tracks drawing files through a remote upload, translate, split and compare pipeline. All work
 * goes through DB, except the unit lookup and log writes in UpdateSclc and UpdateSqjlb, which use
 * _HospiceDAL. New rows follow one order: read an empty schema table, add and fill a row, set its
 * id to MAX+1, then pass the table to DB.Update. Pipeline queues pick rows by which status and
 * date columns are still empty, and the Update methods fill them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using System.Transactions;
using Bigdesk8;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    /// <summary>
    /// 设计单位本地设计图纸
    /// </summary>
    public class KcSjdwBDPL
    {
        /// <summary>
        /// Every query and update in the class runs through this operator. DoChangeDrawingType is
        /// the only method that opens a transaction on it; every other write here runs as a single
        /// statement with no enclosing transaction.
        /// </summary>
        private DBOperator DB { get; set; }
        /// <summary>
        /// Assigned only by the AppUser constructor and read only by CreatGlxx, which copies
        /// LoginID and UserName into the new linked-change request row.
        /// </summary>
        private AppUser WorkUser { get; set; }
        /// <summary>
        /// Created with each instance and given its own DatabaseOperator in both constructors. Only
        /// UpdateSclc and UpdateSqjlb use it, for the unit-name lookup through ReadKcsjdw and for
        /// writing their log entry.
        /// </summary>
        private HospiceDAL _HospiceDAL = new HospiceDAL();

        /// <summary>
        /// Two operator instances are created here, one for this class and one for the DAL. A
        /// transaction started on DB does not cover writes made through _HospiceDAL.
        /// </summary>
        public KcSjdwBDPL()
        {
            DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        /// <summary>
        /// Use this overload when CreatGlxx will be called. That method reads WorkUser.LoginID and
        /// UserName, which the parameterless constructor leaves null.
        /// </summary>
        public KcSjdwBDPL(AppUser workUser)
        {
            // The user is stored as given, and null is accepted here. CreatGlxx would then throw
            // when it reads LoginID, and its catch turns that into a Failure result.
            WorkUser = workUser;
            DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 读取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            // Returns the raw table rather than a FunctionResult, so a database error reaches the
            // caller as an exception instead of a Failure status.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);

            // Names for project type, sub-type, city, district and grades are joined by code. For
            // a change project (Sfbgxm = '1') the type name gets "(变更)" appended. The sub-type
            // join must also match ParentCode, because sub-type codes repeat under different
            // project types.
            string strSql = @"
SELECT  case when ISNULL(a.Sfbgxm,'0')='1' then d.CodeInfo + '(变更)' ELSE d.CodeInfo End  AS gclb,i.CodeInfo as gczlb,e.CodeInfo as ssds,f.CodeInfo as ssqx,g.CodeInfo as sjdj,h.CodeInfo as kcdj,a.*,b.jgmc
        ,a.DrawingType -- 20210803 add by wyz 增加查询字段 DrawingType
FROM scgl_xmxx as a 
LEFT JOIN SGTSC_Code   as d on a.gclb_com = d.Code and d.CodeType = '工程类别'
LEFT JOIN SGTSC_Code   as e on a.ssds_com = e.Code and e.CodeType = '所属地市'
LEFT JOIN SGTSC_Code   as f on a.ssqx_com = f.Code and f.CodeType = '所属区县'
LEFT JOIN SGTSC_Code   as g on a.sjdj_com = g.Code and g.CodeType = '设计等级'
LEFT JOIN SGTSC_Code   as h on a.kcdj_com = h.Code and h.CodeType = '勘察等级'
LEFT JOIN SGTSC_Code   as i on a.gclb_com = i.ParentCode and a.gczlb_com = i.Code and i.CodeType = '工程子类别'
LEFT JOIN jggl_jgjbqkb as b on a.jgID=b.jgID 
WHERE a.xmid = @xmid ";

            // All joins are LEFT joins, so a project whose codes are missing from SGTSC_Code still
            // returns its row, with null name columns. An unknown xmid gives an empty table.
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

      
        /// <summary>
        /// 读取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadDataState(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // Reads only the first-round row (sclc = 0). Callers get an empty table when that
            // round has not been created.
            string strSql = @" SELECT datastate FROM scgl_sclc WHERE sclc=0 and xmid = @xmid ";
            // The column is written as datastate in the SQL. DataTable column lookup by name
            // ignores case when there is no clash, so callers can read it as DataState.
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

        /// <summary>
        /// 根据项目ID查询项目单体工程信息
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgcByXmid(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            
            // Round state comes from the round row that matches the project's current sclc. If no
            // such row exists, DataState falls back to 0.
            string strSql = @"
SELECT ISNULL(d.DataState,0) as DataState,c.sclc,a.xmid,a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz
   
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com = b.Code and c.gclb_com = b.ParentCode  and b.CodeType  ='工程子类别' 
LEFT JOIN scgl_sclc  as d  ON  a.xmid = d.xmid and c.sclc = d.sclc
WHERE a.xmid = @xmid ";
            // The table is wrapped in a FunctionResult without a try/catch, so a database error is
            // thrown to the caller and not returned as a Failure. An unknown xmid gives an empty
            // table.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "dt") };
        }
        /// <summary>
        /// 根据轮次查询项目单体工程信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgcByXmid(string xmid, string sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            
            // The round passed in is echoed back as a column. Building rows themselves carry no
            // round.
            string strSql = @"
SELECT a.xmid,a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
    a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,
    a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
    a.dkdw,a.kd,a.sfcxgc,a.sfjgz,@sclc as sclc,
    a.dtgc_sfBIM,
    CASE WHEN c.DrawingType = 'CAD'  THEN 'CAD' 
             WHEN a.dtgc_sfBIM = 1 THEN 'BIM'
             ELSE 'PDF' 
       END AS DrawingType
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and b.CodeType  ='工程子类别'  and c.gclb_com = b.ParentCode 
WHERE a.xmid = @xmid ";
            // DrawingType is decided per building. A project marked CAD gives 'CAD' for all of its
            // buildings. Otherwise a building with dtgc_sfBIM = 1 gives 'BIM', and every other
            // building, including one with a null flag, gives 'PDF'. Example: in a project whose
            // DrawingType is 'BIM', a building with dtgc_sfBIM = 0 is reported as 'PDF'.
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

        /// <summary>
        /// Moves the round to 待送审 and stamps the upload time. Preconditions: the (xmid, sclc) round
        /// row must exist, and sclc must parse as an int. If either fails, the exception is caught
        /// and returned as a Failure result.
        /// </summary>
        public FunctionResult<string> UpdateSclc(string xmid, string sclc, string sjdwId, string dataState) 
        {
            string strReturn =string.Empty;  
            try
            {
                // The round is loaded through DB, so the same table, with its row edited in
                // memory, can be handed back to submitChangeSclc below.
                DataTable dtSclc =  ReadSclc(xmid, sclc);
                // Rows[0] assumes ReadSclc found the round. An empty table throws here, before the
                // log is written.
                dtSclc.Rows[0]["DataState"] = XmDataState.待送审;
                // tz_scrq takes the server's local time at submission. The non-"0" branches of the
                // first-round task lists select this column as tz_scrq.
                dtSclc.Rows[0]["tz_scrq"] = System.DateTime.Now;
                // An empty unit id is read as unit 0. When no unit row is found, the log entry
                // gets an empty company name.
                DataTable dt = _HospiceDAL.ReadKcsjdw(Convert.ToInt32(string.IsNullOrEmpty(sjdwId) ? "0" : sjdwId));
                // The log is written through the DAL's own connection before the round is saved.
                // If the save below fails, the log entry stays.
                _HospiceDAL.AppendLog(Operation.提交图纸.ToString(), SystemName.审查图.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.审查文件.ToString(), "", sjdwId, dt.Rows.Count > 0 ? dt.Rows[0]["qymc"].ToString() : "");
           
                // The row came from the table and was then edited, so it reaches DB.Update in the
                // Modified state, as an existing row to write back and not as a new one.
                submitChangeSclc(dtSclc);
                return new FunctionResult<string>() { Result = "sucess" };

            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failure, "更新轮次信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Marks the application record's contract step done (sjht_sjzt = 100) and stamps it with
        /// the current time as text. Same order as UpdateSclc: the log is written first, then the
        /// record is saved.
        /// </summary>
        public FunctionResult<string> UpdateSqjlb(string xmid, string sqjlbId, string sclc, string sjdwId)
        {
            string strReturn = string.Empty;
            try
            {
                // Loaded by sqjlID. If no application matches, Rows[0] on the next line throws,
                // and the catch returns a Failure before any log entry is written.
                DataTable dtsqjlbxx = ReadOnlySqjlbxx(sqjlbId);
                // DateTime.ToString() with no format produces text in the current culture of the
                // server thread, so the stored layout of sjht_rq depends on that culture.
                // RetrieveList_Task_Ht later sorts by this column.
                dtsqjlbxx.Rows[0]["sjht_rq"] = DateTime.Now.ToString();
                // Once sjht_sjzt is 100, the application no longer passes the sjht_sjzt = 0 filter
                // of RetrieveList_Task_Ht or the sjht_sjzt <> '100' filter of ReadXmdtgc_Ht, so it
                // leaves both lists.
                dtsqjlbxx.Rows[0]["sjht_sjzt"] = "100";
                // Utilities.ToInt32 with a default of 0 means a missing or non-numeric unit id
                // looks up unit 0 instead of throwing.
                DataTable dt = _HospiceDAL.ReadKcsjdw(Utilities.ToInt32(sjdwId,0));
                // sclc goes through Convert.ToInt32 while the log arguments are built. A
                // non-numeric round throws here, after the record was edited in memory but before
                // anything is written.
                _HospiceDAL.AppendLog(Operation.提交图纸.ToString(), SystemName.审查图.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.施工时间协议书.ToString(), "", sjdwId, dt.Rows.Count > 0 ? dt.Rows[0]["qymc"].ToString() : "");
                // Saving comes last. If the log call above throws, this line is not reached and
                // the stored record is left as it was.
                submitChangeSqjlb(dtsqjlbxx);
                return new FunctionResult<string>() { Result = "sucess" };

            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failure, "更新申请记录表信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Returns all columns of the matching application, so the table can be edited and passed
        /// straight to submitChangeSqjlb, as UpdateSqjlb does.
        /// </summary>
        public DataTable ReadOnlySqjlbxx(string sqjlbID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@sqjlbID", sqjlbID);
            string strSql = @" SELECT a.* FROM scgl_sqjlb as a where sqjlID = @sqjlbID";
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }
        /// <summary>
        /// The "where 1=2" query returns no rows. It only gives DB.Update the table's column
        /// layout, so the update can be built from the row states in the passed DataTable.
        /// </summary>
        public void submitChangeSqjlb(DataTable dtsqjlbxx)
        {
            string strSQL = "select * from scgl_sqjlb where 1=2 ";
            DB.Update(strSQL, null, dtsqjlbxx);
        }

        /// <summary>
        /// Keyed on both xmid and sclc. Returns all columns, so the table can be edited and passed
        /// to submitChangeSclc, as UpdateSclc does.
        /// </summary>
        public DataTable ReadSclc(string xmid, string sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            string strSql = @" SELECT a.* FROM scgl_sclc as a where a.xmid = @xmid and a.sclc=@sclc";
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }
        /// <summary>
        /// Same schema-only pattern as submitChangeSqjlb, applied to scgl_sclc.
        /// </summary>
        public void submitChangeSclc(DataTable dtSclc)
        {
            string strSQL = "select * from scgl_sclc where 1=2 ";
            DB.Update(strSQL, null, dtSclc);
        }




        /// <summary>
        /// Filing records for one project, paged. allRecordCount is set by the paged query.
        /// </summary>
        public DataTable RetrieveXmHtba(int pageSize, int pageIndex, string orderby, out int allRecordCount, string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            
            string strSql = @" select * from SGTSC_SCXM_HTBA where XMGuid =@xmid and 1=1 ";
            
            allRecordCount = 0;
            // orderby is passed unchanged as the sort text of the paged query. pageSize and
            // pageIndex pick the slice, and allRecordCount receives the total number of filings
            // for the project.
            return DB.ExeSqlForDataTable(strSql, pc, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Inserts one contract filing and returns its new RecID. The id is taken as MAX(RecID)+1
        /// just before the insert.
        /// </summary>
        public FunctionResult<string> CreateXmHtba(string xmid, List<IDataItem> list)
        {
            string returnId = string.Empty;

            try
            {

                // The empty table carries the filing table's columns, so ToDataRow and the id
                // assignment below can address them by name.
                DataTable dt = GetSchemaXmHtba();
                // A row added with Rows.Add is in the Added state, so SubmitXmHtba receives a new
                // row rather than an edited one.
                dt.Rows.Add(dt.NewRow());
                // The list items are copied into the new row first. Every field set after this
                // line overrides the list item of the same name.
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // When the ZZJGDM item is empty, the column is set to an empty string explicitly.
                // The stored value is then "" rather than whatever ToDataRow produced for an empty
                // item.
                if (string.IsNullOrEmpty(DataUtility.GetDataItem(list, "ZZJGDM").ItemData))
                {
                    dt.Rows[0]["ZZJGDM"] = "";   //空值处理
                }
                // The id is fetched as text from GetXmhtbaID and stored in RecID. Because it is
                // set after ToDataRow, any RecID item in the list is replaced.
                dt.Rows[0]["RecID"] = GetXmhtbaID();
                // XMGuid is also set after ToDataRow, so the xmid argument wins over any XMGuid
                // item in the list.
                dt.Rows[0]["XMGuid"] = xmid;
               
                SubmitXmHtba(dt);
                // Returns the RecID that was just assigned, read back from the row as text.
                return new FunctionResult<string>() { Result = Utilities.ToString2(dt.Rows[0]["RecID"]) };

            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failure, "新增项目合同备案信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Overwrites the filing found by RecID with the list values. Precondition: the row must
        /// exist, or Rows[0] throws and a Failure is returned.
        /// </summary>
        public FunctionResult<string> UpdateXmHtba(string recId, List<IDataItem> list)
        {
            string strReturn = string.Empty;

            try
            {
                // Unlike CreateXmHtba, RecID and XMGuid are not reassigned here, so the loaded row
                // keeps the key it was read with.
                DataTable dt = ReadHtbaByID(recId);
              
                DataUtility.ToDataRow(list, dt.Rows[0]);
                if (string.IsNullOrEmpty(DataUtility.GetDataItem(list, "ZZJGDM").ItemData))
                {
                    dt.Rows[0]["ZZJGDM"] = "";   //空值处理
                }
                
                SubmitXmHtba(dt);
                return new FunctionResult<string>() { Result = "sucess" };

            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failure, "更新项目合同备案信息失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Deletes only the filing row. Specialty links in SGTSC_XmZy_Relation are removed by
        /// DeleteZyByHtba or DeleteXmZy, which callers must call themselves.
        /// </summary>
        public void DeleteXmHtba(string recid)
        {
            string strsql = "DELETE FROM SGTSC_SCXM_HTBA where RecID=@recid ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@recid", recid);
            DB.ExecuteNonQuerySql(strsql, pc);
        }
        /// <summary>
        /// Returns every column of the matching filing, so UpdateXmHtba can edit the row and submit
        /// the table as loaded.
        /// </summary>
        public DataTable ReadHtbaByID(string recId)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@recId", recId);
            string strSql = @"select * from SGTSC_SCXM_HTBA where RecID=@recId and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }
        /// <summary>
        /// Returns the next id as text, as produced by ExeSqlForString. CreateXmHtba stores that
        /// text in RecID directly.
        /// </summary>
        public string GetXmhtbaID()
        {


            // ISNULL makes an empty table start at 1. Example: with RecIDs 3 and 7 the next id is
            // 8.
            string strSql = @" SELECT ISNULL(MAX(RecID), 0) + 1 FROM SGTSC_SCXM_HTBA ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(strSql, pc);
        }

        /// <summary>
        /// The 1=2 condition returns no rows, only the column layout, giving CreateXmHtba an empty
        /// table to add its new row to.
        /// </summary>
        public DataTable GetSchemaXmHtba()
        {
            string strSQL = "select * from SGTSC_SCXM_HTBA where 1=2";

            return DB.ExeSqlForDataTable(strSQL, null, "dt");
        }

        /// <summary>
        /// Both write paths share this call. CreateXmHtba passes a newly added row and UpdateXmHtba
        /// a loaded and edited one, and the same schema query serves both.
        /// </summary>
        public void SubmitXmHtba(DataTable dt)
        {
            string strSQL = "select * from SGTSC_SCXM_HTBA where 1=2";
            DB.Update(strSQL, null, dt);
        }




        /// <summary>
        /// True when at least one specialty link exists for this project, filing and specialty
        /// code.
        /// </summary>
        public bool ExsitsSGTSC_XmZy_Relation(string xmid, string htbaid, string zybh)
        {
            // count(1) counts every matching row, so duplicate links with the same three keys
            // still give true.
            string strSql = "select count(1) from SGTSC_XmZy_Relation where XMGuid=@xmid and HTBAID=@htbaid and ZYBH = @zybh";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@htbaid", htbaid);
            pc.Add("@zybh", zybh);
            // The scalar count is converted to int before the comparison, and any count above zero
            // gives true.
            return Convert.ToInt32(DB.ExeSqlForObject(strSql, pc)) > 0;
        }

        /// <summary>
        /// Uses the same three keys as ExsitsSGTSC_XmZy_Relation and DeleteXmZy. UpdateXmHtba(list)
        /// loads its row through this method.
        /// </summary>
        public DataTable ReadHtbaZy(string xmid, string htbaID, string zybh)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@htbaID", htbaID);
            pc.Add("@zybh", zybh);
            string strSql = @" select * from SGTSC_XmZy_Relation where XMGuid=@xmid and HTBAID=@htbaid and ZYBH = @zybh and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

        /// <summary>
        /// 读取合同备案专业
        /// </summary>
        public DataTable ReadXmZyb(string XMGuid, string htbaID, string gclb_com, string gczlb_com)
        {
            // Every specialty code under the parent is listed even when no link exists, because
            // the link table is LEFT joined. Such rows have null person columns. XMGuid and HTBAID
            // are echoed from the parameters, so they are filled even for unlinked specialties.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@XMGuid", XMGuid);
            pc.Add("@htbaID", htbaID);

            // The project type is translated to the specialty parent code below. An unmapped type
            // gives "", which matches no specialty rows.
            pc.Add("@gclb", GetGclbCode(gclb_com, gczlb_com));

            string strSql = string.Empty;
            strSql = @"   SELECT @XMGuid as XMGuid,Code as ZYBH,CodeInfo as ZYMC,@htbaID as HTBAID,b.ZYFZRID,b.ZYFZRXM,b.TZSJRID,b.TZSJRXM,b.SHR1,b.SHR2
                            FROM SGTSC_CODE  as a
                            LEFT JOIN  SGTSC_XmZy_Relation as b on a.Code = b.ZYBH and b.HTBAID=@htbaID and b.XMGuid = @XMGuid
                            WHERE a.CodeType='审查专业_省' and  a.ParentCode = @gclb
                            ORDER BY a.OrderID ";



            // Rows come back in the code table's OrderID order. An unmapped project type gives an
            // empty table.
            return DB.ExeSqlForDataTable(strSql, pc, "t");
        }

        /// <summary>
        /// Maps project type (and, for ZX, sub-type) to the parent code of the review specialty
        /// codes. For example, ZX with sub-type 27 gives "7", and both FK and SK give "1". ZX with
        /// any other sub-type, or an unlisted type, returns an empty string.
        /// </summary>
        public string GetGclbCode(string gclb_com, string gczlb_com)
        {
            string strSql = string.Empty;
            // Matching is exact and case-sensitive. A lower-case 'fj' or a null type falls through
            // every case and returns an empty string.
            switch (gclb_com)
            {
                case "FJ":
                    strSql = "4";
                    break;
                case "SZ":
                    strSql = "9";
                    break;
                case "ZX":
                    // Sub-types are compared as text, so '25' matches but '025' or ' 25' does not.
                    if (gczlb_com == "25")
                    {
                        strSql = "5";
                    }
                    else if (gczlb_com == "26")
                    {
                        strSql = "6";
                    }
                    else if (gczlb_com == "27")
                    {
                        strSql = "7";
                    }
                    else if (gczlb_com == "28")
                    {
                        strSql = "8";
                    }
                    break;
                case "JC":
                    strSql = "3";
                    break;
                case "FK":
                    strSql = "1";
                    break;
                case "SK":
                    strSql = "1";
                    break;
                case "JK":
                    strSql = "11";
                    break;
            }
            return strSql;
        }
        /// <summary>
        /// Inserts one specialty link and returns its ItemID, taken as MAX(ItemID)+1.
        /// </summary>
        public FunctionResult<string> CreateXmHtbaZy(List<IDataItem> list)
        {
            string returnId = string.Empty;

            try
            {
                // Same order as CreateXmHtba: an empty schema table, one added row, the list
                // values copied in, then the id set.
                DataTable dt = GetSchemaSGTSC_XmZy_Relation();
                dt.Rows.Add(dt.NewRow());
                DataUtility.ToDataRow(list, dt.Rows[0]);
               // ItemID comes from GetSGTSC_XmZy_RelationID as an int. It is set after ToDataRow,
               // so it replaces any ItemID item in the list.
               dt.Rows[0]["ItemID"] = GetSGTSC_XmZy_RelationID();
              
                submitChangeSGTSC_XmZy_Relation(dt);
                // Returns the assigned ItemID as text.
                return new FunctionResult<string>() { Result = Utilities.ToString2(dt.Rows[0]["ItemID"]) };

            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failure, "新增专业信息失败：" + ex.Message);
            }
        }


     

        /// <summary>
        /// Looks up the link by the XMGuid, HTBAID and ZYBH items in the list, then overwrites it
        /// with the list values. All three items must be present, and the row must exist, or a
        /// Failure is returned.
        /// </summary>
        public FunctionResult<string> UpdateXmHtba( List<IDataItem> list)
        {
            string strReturn = string.Empty;

            try
            {
                DataTable dt = ReadHtbaZy(Utilities.ToString2(DataUtility.GetDataItem(list, "XMGuid").ItemData), Utilities.ToString2(DataUtility.GetDataItem(list, "HTBAID").ItemData), Utilities.ToString2(DataUtility.GetDataItem(list, "ZYBH").ItemData));
                
                // The list values are written onto the first matching link only. If several rows
                // share the three keys, the others are left unchanged.
                DataUtility.ToDataRow(list, dt.Rows[0]);
                
                // The loaded table goes through the same submit that CreateXmHtbaZy uses for new
                // links.
                submitChangeSGTSC_XmZy_Relation(dt);
                return new FunctionResult<string>() { Result = "sucess" };

            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failure, "更新项专业信息失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Removes every specialty link of a filing, across all projects that reference that
        /// HTBAID.
        /// </summary>
        public void DeleteZyByHtba(string htbaID)
        {
            string strsql = " DELETE FROM SGTSC_XmZy_Relation WHERE HTBAID = @htbaID ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@htbaID", htbaID);
            DB.ExecuteNonQuerySql(strsql, pc);
        }
        /// <summary>
        /// Deletes every link row with this exact project, filing and specialty triple, duplicates
        /// included.
        /// </summary>
        public void DeleteXmZy(string xmId, string htbaId,string zybh)
        {
            string strsql = " DELETE FROM SGTSC_XmZy_Relation WHERE XMGuid = @xmid and HTBAID = @htbaid and ZYBH = @zybh ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmId);
            pc.Add("@htbaid", htbaId);
            pc.Add("@zybh", zybh);
            DB.ExecuteNonQuerySql(strsql, pc);
        }

        /// <summary>
        /// Schema-only read. CreateXmHtbaZy adds its single new row to this empty table.
        /// </summary>
        public DataTable GetSchemaSGTSC_XmZy_Relation()
        {
            string strSQL = "select * from SGTSC_XmZy_Relation where 1=2";

            return DB.ExeSqlForDataTable(strSQL, null, "dt");
        }
        public int GetSGTSC_XmZy_RelationID()
        {

            // The next id is one above the largest existing ItemID.
            string strSql = @"select max(ItemID) from SGTSC_XmZy_Relation";
            // The current maximum is converted with Convert.ToInt32 and then incremented. Example:
            // with ItemIDs 5 and 12 in the table, the new link gets 13.
            int strReturn = Convert.ToInt32(DB.ExeSqlForObject(strSql, null)) + 1;
            return strReturn;
        }
        /// <summary>
        /// Used both for CreateXmHtbaZy's new row and for UpdateXmHtba(list)'s edited row.
        /// </summary>
        public void submitChangeSGTSC_XmZy_Relation(DataTable dtXmHtba)
        {
            string strSQL = "select * from SGTSC_XmZy_Relation where 1=2 ";
            DB.Update(strSQL, null, dtXmHtba);
        }

        /// <summary>
        /// 根据工程类别获取相应的返回页面
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> GetReurnUrlByGclb(string gclb_com, string pageType)
        {
            string strSql = string.Empty;
            // The page name is pageType followed by a suffix fixed for each project type. Example:
            // pageType 'Sgt' with type 'FK' gives 'Sgt_Kcfj_Edit.aspx'. An unlisted type such as
            // 'LSTZ' gives an empty string and no error.
            switch (gclb_com)
            {
                case "FJ":
                    strSql = pageType + "_Fj_Edit.aspx";
                    break;

                case "JC":
                    strSql = pageType + "_jc_Edit.aspx";
                    break;

                case "JK":
                    strSql = pageType + "_Jk_Edit.aspx";
                    break;

                case "FK":
                    strSql = pageType + "_Kcfj_Edit.aspx";
                    break;

                case "SK":
                    strSql = pageType + "_Kcsz_Edit.aspx";
                    break;
                case "ZX":
                    strSql = pageType + "_Zx_Edit.aspx";
                    break;
                case "SZ":
                    strSql = pageType + "_Sz_Edit.aspx";
                    break;
            }
            return new FunctionResult<string>() { Result = strSql };
        }

        public FunctionResult<DataTable> ReadNoUploadTzxx(string xmid, int sclc_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // sclc_com is bound as an int, so the round comparison in the SQL needs no conversion.
            pc.Add("@sclc_com", sclc_com);
            string strSql = string.Empty;
            // Drawings of non-BIM buildings for this round whose Datastate is anything other than
            // 10.
            strSql = @"   
SELECT * FROM 
(
    select b.xmid,b.dtgcmc,a.TzxxID,a.Sczy_code,a.Tzlb_code,TzFileName,TzNewFileName from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    where ISNULL(b.dtgc_sfBIM,'0') <> '1' and b.xmid = @xmid and a.sclc =@sclc_com and Datastate <> 10
) as t WHERE 1=1 
--UNION
--SELECT * FROM 
--(
--    select b.xmid,b.dtgcmc,a.TzxxID,a.Sczy_code,a.Tzlb_code,TzFileName,TzNewFileName from scgl_Tzxx as a
--    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
--    where ISNULL(b.dtgc_sfBIM,'0') <> '0' and njmsczy IS NOT NULL and b.xmid = @xmid and a.sclc =@sclc_com and Datastate <> 10
--) as t WHERE 1=1    BIM图纸假删除，删除后Datastate=0
";
            // The building table is LEFT joined, but b.xmid = @xmid in the WHERE drops any drawing
            // without a matching building, so the join acts as an inner join. A null Datastate
            // also fails Datastate <> 10, so such rows are left out.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }


        public FunctionResult<DataTable> ReadNoUploadZpmtz(string xmid, int sclc_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc_com", sclc_com);
            // Site plan rows (Tzlb '总平面图') for the round, excluding buildings flagged BIM. A null
            // BIM flag counts as not BIM.
            string strSql = @"   
SELECT * FROM 
(
  SELECT b.xmid,a.* 
    FROM scgl_Tzxx as a
    LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    WHERE a.Tzlb='总平面图' and xmid=@xmid  and a.sclc =@sclc_com and ISNULL(b.dtgc_sfBIM,'0')<>'1'
) as t WHERE 1=1 ";
            // Unlike ReadNoUploadTzxx, every drawing column is returned and the row's Datastate is
            // not tested.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }

        public FunctionResult<DataTable> ReadErrorTzxx(string xmid, int sclc_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc_com", sclc_com);
            string strSql = string.Empty;
            // Same selection as ReadNoUploadTzxx, but only rows whose Datastate is exactly 10.
            strSql = @"   
SELECT * FROM 
(
    select b.xmid,b.dtgcmc,a.TzxxID,a.Sczy_code,a.Tzlb_code,TzFileName,TzNewFileName from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    where  ISNULL(b.dtgc_sfBIM,'0')<>'1' and b.xmid = @xmid and a.sclc =@sclc_com and a.Datastate = 10
) as t WHERE 1=1 
--UNION
--SELECT * FROM 
--(
--    select b.xmid,b.dtgcmc,a.TzxxID,a.Sczy_code,a.Tzlb_code,TzFileName,TzNewFileName from scgl_Tzxx as a
--    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
--    where  ISNULL(b.dtgc_sfBIM,'0')<>'0' and njmsczy IS NOT NULL and  b.xmid = @xmid and a.sclc =@sclc_com and a.Datastate = 10
--) as t WHERE 1=1  去除bim图纸
";
            // A drawing with a null Datastate appears neither here nor in ReadNoUploadTzxx,
            // because both the equality and the inequality are unknown for NULL.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }

        /// <summary>
        /// Drawings of the round whose SignDataState is not 1. A null SignDataState is included
        /// explicitly, because "&lt;&gt; 1" alone does not match NULL.
        /// </summary>
        public FunctionResult<DataTable> ReadNoDwgzTzxx(string xmid, int sclc_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc_com", sclc_com);
            string strSql = string.Empty;
            strSql = @"   
SELECT * FROM 
(
    select b.xmid,a.* from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    where b.xmid = @xmid and a.sclc =@sclc_com and (a.SignDataState <> 1 or a.SignDataState is null)
) as t WHERE 1=1 ";
            // BIM buildings are not excluded here, unlike in the upload checks above, so drawings
            // of every building of the project are tested.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }


        /// <summary>
        /// Drawings of the round with no stored file name, counting both NULL and "".
        /// </summary>
        public FunctionResult<DataTable> ReadNoUploadedTzxx(string xmid, int sclc_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc_com", sclc_com);
            string strSql = string.Empty;
            strSql = @"   
SELECT * FROM 
(
    select b.xmid,a.* from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    where b.xmid = @xmid and a.sclc =@sclc_com and (a.TzNewFileName='' or a.TzNewFileName is null)
) as t WHERE 1=1 ";
            // No BIM filter here either. A stored name made only of spaces compares equal to ''
            // under SQL Server's trailing-space rule, so it also counts as not uploaded.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }



        /// <summary>
        /// Looks at the previous round (sclc_com - 1). It selects non-BIM drawings that have at
        /// least one of the three rectification flags set (Sfzg, xfsc_Sfzg, mfsc_Sfzg). Their
        /// review record for that specialty must have conclusion 80, or there must be no review
        /// record at all. For round 0 the previous round is -1, so the query finds nothing.
        /// </summary>
        public FunctionResult<DataTable> ReadNoUpdateTzxx(string xmid, int sclc_com)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc_com", sclc_com);
            // The previous round is passed as its own parameter so the SQL compares to a plain
            // value.
            pc.Add("@presclc_com", sclc_com - 1);
            string strSql = string.Empty;
            // The three flags are summed with nulls read as 0. Example: Sfzg = 1 with both other
            // flags null gives 1 and qualifies, while all three null gives 0 and does not.
            strSql = @" 
SELECT * FROM 
(   SELECT b.dtgcmc,a.TzxxID,a.Sczy_code,TzFileName,TzNewFileName
    FROM scgl_Tzxx as a 
    LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID 
    LEFT JOIN scgl_scjlb as c on b.xmid=c.xmid and c.scr_sf=0 and a.sclc = c.sclc and a.Sczy_code = c.xmsczy_com
    WHERE b.xmid = @xmid and a.sclc = @presclc_com 
    and case when ISNULL(a.Sfzg,0)+ISNULL(a.xfsc_Sfzg,0)+ISNULL(a.mfsc_Sfzg,0)>0 then 1 else 0 end ='1' 
    and not Exists( select a.TzxxID,a.sclc from scgl_Tzxx as t where t.sclc = @sclc_com and a.TzxxID = t.TzxxID and a.Datastate = 10)
    and (c.scjl = 80 or c.scjlbID is null ) and ISNULL(b.dtgc_sfBIM,'0') = '0'
) as t WHERE 1=1
--UNION
--SELECT * FROM 
--(
--   SELECT b.dtgcmc,a.TzxxID,a.Sczy_code,TzFileName,TzNewFileName
--    FROM scgl_Tzxx as a 
--    LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID 
--    LEFT JOIN scgl_scjlb as c on b.xmid=c.xmid and c.scr_sf=0 and a.sclc = c.sclc and a.Sczy_code = c.xmsczy_com
--    WHERE b.xmid = @xmid and a.sclc = @presclc_com 
--    and ISNULL(b.dtgc_sfBIM,'0') = '1'
--    and not Exists( select a.TzxxID,a.sclc from scgl_Tzxx as t where t.sclc = @sclc_com and a.TzxxID = t.TzxxID and a.Datastate = 10)
--    and c.scjl = 80  
--) as t WHERE 1=1
 ";
            // Inside the NOT EXISTS the Datastate test reads a, the previous-round row, and not t.
            // So a drawing drops out only when its previous-round row is at Datastate 10 and the
            // same TzxxID exists in the current round. The review record is matched on project,
            // round, specialty code and scr_sf = 0.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }
        public bool IsHfyj(string xmid, string sclc_com)
        {
            string strSql = @"SELECT COUNT(TzxxID) FROM  scgl_Tzxx WHERE dtgcID in 
(SELECT dtgcID FROM  scgl_xmdtgc WHERE xmid = @xmid) and sclc in (@sclc_com,@sclc_com-1) and Sczy_code = '1201'";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc_com", sclc_com);
            // Any matching drawing gives true, and none gives false.
            return Convert.ToInt32(DB.ExeSqlForObject(strSql, pc)) > 0;
        }

        /// <summary>
        /// With a specialty code, this returns that specialty's non-BIM drawings at Datastate 10 in
        /// this round. Without one, it returns the previous round's review records with conclusion
        /// 80 and state 50, each with a count of '审查意见回复单' drawings uploaded in the current round.
        /// The second form returns rows only when the project has at least one non-BIM building.
        /// </summary>
        public FunctionResult<DataTable> ReadTzxxBySczy(string xmid, int sclc_com, string sczy_code)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc_com", sclc_com);
            // @sclc_hf is the previous round. Only the second form of the query uses it.
            pc.Add("@sclc_hf", sclc_com - 1);
            pc.Add("@sczy_code", sczy_code);
            string strSql = string.Empty;
            // A null and an empty specialty code both select the second form.
            if (!string.IsNullOrEmpty(sczy_code))
            {
                strSql = @"   
SELECT * FROM 
(
    select b.xmid,a.* 
    from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    where a.Sczy_code = @sczy_code and b.xmid = @xmid and a.sclc =@sclc_com and Datastate = 10 and ISNULL(dtgc_sfBIM,'0') <> '1'
) as t WHERE 1=1 ";
            }
            else
            {
                // Specialty codes are normalized before matching. A code starting with 3 drops its
                // first character ('3201' becomes '201'), and any code starting with 13 collapses
                // to '1300'. A record can also match a normalized code that equals its own first
                // two characters plus '00'.
                strSql = @"
SELECT a.xmsczy_com,c.xmsczy,ISNULL(b.hfcount,'0') as hfcount 
FROM scgl_scjlb AS a
inner JOIN 
(
	SELECT xmid,sclc,case when subString(xmsczy_com,1,1)=3 then subString(xmsczy_com,2,3) when subString(xmsczy_com,1,2)='13' then '1300'
	ELSE xmsczy_com END AS xmsczy_com,xmsczy,scr_sf,scjl,sjzt FROM  scgl_scjlb
)
as c on a.xmid=c.xmid and a.sclc=c.sclc and (a.xmsczy_com = c.xmsczy_com or subString(a.xmsczy_com,1,2)+'00' = c.xmsczy_com ) and a.scr_sf=c.scr_sf
LEFT JOIN
(
    SELECT  Sczy_code, COUNT(*) as hfcount FROM scgl_Tzxx
    WHERE dtgcID in (SELECT dtgcID FROM  scgl_xmdtgc WHERE xmid = @xmid and ISNULL(dtgc_sfBIM,'0') <> '1')
    and Tzlb = '审查意见回复单' and sclc = @sclc_com  GROUP BY Sczy_code
)
as b on  c.xmsczy_com = b.Sczy_code
WHERE a.xmid = @xmid and a.sclc = @sclc_hf  and a.scr_sf = '0' and a.scjl = '80' and a.sjzt = '50' 
and exists ( SELECT * FROM scgl_xmdtgc   where xmid =  @xmid and dtgc_sfBIM <>1)
";
            }
            // In the second form hfcount falls back to '0' when no reply drawings match. Example:
            // a record whose normalized code is '201' gets the count of this round's reply
            // drawings with Sczy_code '201', and 0 if there are none.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }




        /// <summary>
        /// 读取任务列表
        /// </summary>
        /// <param name="userInfo">登录人信息</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveList_Ys(AppUser userInfo, List<IDataItem> list,
            int pageSize, int pageIndex, string orderby, out int allRecordCount, string sczt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // userInfo must not be null. Its LoginID is matched against the unit account in
            // kcsjgl_qyjbqkb, through sjdw_ID or kcdw_ID depending on the branch.
            pc.Add("@UserId", userInfo.LoginID);
            string strSQL = string.Empty;
            allRecordCount = 0;

            // "0" lists first-round tasks still with the design unit (DataState 10 or -20). Any
            // other value lists first-round tasks in every other state except 0. The FK and SK
            // branches find the user through the survey unit (kcdw_ID) instead of the design unit
            // (sjdw_ID).
            if (sczt == "0")  //审查图
            {
                // Both branches join round 0 only, so the sclc label is always '一审' and sclc_com
                // is always 0. A DataState value outside the CASE list gives a null DataStateCN.
                strSQL = @"   
SELECT * FROM 
(
    SELECT case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回'  when 50 then '已初审接审'when -50 then '待退回' when 100 then '已接审' when -30 then '初审退回设计' when 30 then '设计送审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc, case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid and c.sclc = 0
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId 
    WHERE d.LoginID = @UserId and a.state=0  and b.Code not in ('FK','SK') and  c.sclc = 0 and c.DataState in (10,-20)
    UNION
    SELECT case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回'  when 50 then '已初审接审'when -50 then '初审退回' when 100 then '已接审' when -30 then '初审退回设计' when 30 then '设计送审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid  and c.sclc = 0
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    WHERE d.LoginID = @UserId and a.state=0  and b.Code in ('FK','SK') and  c.sclc = 0 and c.DataState in (10,-20)
) as t WHERE 1=1 ";
            }
            else      //复审图
            {
                // tz_scrq, written by UpdateSclc on submission, is added to the columns. State 0
                // is excluded here and 10 and -20 belong to the "0" list, so a first round still
                // at 0 appears in neither list.
                strSQL = @"   
SELECT * FROM 
(
    SELECT c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回'  when 50 then '已初审接审'when -50 then '初审退回' when 100 then '已接审' when -30 then '初审退回设计' when 30 then '设计送审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid and c.sclc = 0 
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    WHERE d.LoginID = @UserId and a.state=0  and b.Code not in ('FK','SK') and c.sclc = 0 and c.DataState not in (0,10,-20)
    UNION
    SELECT c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回'  when 50 then '已初审接审'when -50 then '初审退回' when 100 then '已接审' when -30 then '初审退回设计' when 30 then '设计送审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid and c.sclc = 0
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    WHERE d.LoginID = @UserId and a.state=0  and b.Code in ('FK','SK')  and c.sclc = 0 and c.DataState not in (0,10,-20)
) as t WHERE 1=1 ";
            }
            // Filter items from the list are appended to the outer "WHERE 1=1", so they can only
            // name columns of the inner select.
            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // The outer query is paged: orderby is the caller's sort text, pageSize and pageIndex
            // choose the page, and allRecordCount receives the total before paging.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

        /// <summary>
        /// 读取任务列表
        /// </summary>
        /// <param name="userInfo">登录人信息</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveList_Fs(AppUser userInfo, List<IDataItem> list,
            int pageSize, int pageIndex, string orderby, out int allRecordCount, string sczt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", userInfo.LoginID);
            string strSQL = string.Empty;
            allRecordCount = 0;
            // isExistTwodimensionDtxx is 0 only when every building of the project is flagged BIM,
            // because the subquery keeps projects whose building count equals the sum of their
            // flags. Example: flags 1,1,1 give 0; flags 1,1,0 give 1; flags 1,1,null give 1, since
            // the sum skips null; a project with no buildings also gives 1.
            if (sczt == "0")  //审查图
            {
                // Same split as RetrieveList_Ys, but over rounds after the first (c.sclc <> 0).
                // Each round row of a project can appear as its own task.
                strSQL = @"   
SELECT * from 
(
    SELECT case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,a.bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,a.Isexempt,a.bjbh_Guid ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,case ISNULL(e.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as e on e.xmid = a.xmid
    WHERE d.LoginID = @UserId and a.state=0 and b.Code not in ('FK','SK')  and c.sclc <> 0 and c.DataState in (10,-20)
    UNION
    SELECT case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,a.bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,a.Isexempt,a.bjbh_Guid ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,case ISNULL(e.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as e on e.xmid = a.xmid
    WHERE d.LoginID = @UserId and a.state=0  and b.Code in ('FK','SK') and c.sclc <> 0 and c.DataState in (10,-20)
) as t WHERE 1=1  ";
            }
            else      //复审图
            {
                // Unlike the "0" branch, this query does not filter on a.state.
                strSQL = @"   
SELECT * from 
(
    SELECT c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,a.bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,a.Isexempt,a.bjbh_Guid ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,case ISNULL(e.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as e on e.xmid = a.xmid 
    WHERE d.LoginID = @UserId and b.Code not in ('FK','SK') and c.sclc <> 0 and c.DataState not in (0,10,-20)
    UNION
    SELECT c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,a.bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,a.Isexempt,a.bjbh_Guid ,isnull(a.DrawingType,'PDF') as DrawingType
           ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID,case ISNULL(e.xmid,0) when 0 then 1 else 0 end as isExistTwodimensionDtxx
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    LEFT JOIN
    (
	  select * from
	     (
	     select xmid,count(*) as dtgcCount,sum(dtgc_sfBIM) as bimcount from scgl_xmdtgc 
	     group by xmid
	     ) as tt
	  where dtgcCount=bimcount
    ) as e on e.xmid = a.xmid
    WHERE d.LoginID = @UserId and b.Code in ('FK','SK')  and c.sclc <> 0 and c.DataState not in (0,10,-20)
) as t WHERE 1=1  ";
            }
            // Search items are appended after the inner UNION, so they filter the rows of both
            // branches in the same way.
            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // Sorting, paging and the total count work as in RetrieveList_Ys.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

        public FunctionResult<DataTable> RetrieveList_ytt(AppUser userInfo, List<IDataItem> list,
            int pageSize, int pageIndex, string orderby, out int allRecordCount, string xzzt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", userInfo.LoginID);
            string strSQL = string.Empty;
            allRecordCount = 0;
            if (xzzt == "0")  //审查图
            {
                // Projects whose gz_sjzt is 100, split by download state yttxz_sjzt: 0 for not yet
                // downloaded, 100 for the other list. The listed project ids are excluded from
                // both lists.
                strSQL = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    WHERE d.LoginID = @UserId and a.state=0  and b.Code not in ('FK','SK') and a.gz_sjzt =100 and a.yttxz_sjzt = 0
    UNION
    SELECT a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    WHERE d.LoginID = @UserId and a.state=0  and b.Code in ('FK','SK') and a.gz_sjzt =100 and a.yttxz_sjzt = 0
) as t WHERE 1=1 and xmid not in (00003767,00003497,00005398,00004914,00000815)";
            }
            else      //复审图
            {
                // Adds yttxz_xzrq and yttxzCount to the columns. A project whose yttxz_sjzt is
                // neither 0 nor 100 appears in neither list.
                strSQL = @"   
SELECT * FROM 
(
    SELECT a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com,a.yttxz_xzrq,a.yttxzCount
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    WHERE d.LoginID = @UserId and a.state=0  and b.Code not in ('FK','SK') and a.gz_sjzt =100 and a.yttxz_sjzt = 100
    UNION
    SELECT a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com,a.yttxz_xzrq,a.yttxzCount
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    WHERE d.LoginID = @UserId and a.state=0  and b.Code in ('FK','SK') and a.gz_sjzt =100 and a.yttxz_sjzt = 100

) as t WHERE 1=1 and xmid not in (00003767,00003497,00005398,00004914,00000815)";
            }

            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // Paging and ordering use the caller's orderby text, and allRecordCount receives the
            // total.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", orderby, pageSize, pageIndex, out allRecordCount) };
        }

        /// <summary>
        /// 读取项目进度管理任务列表
        /// </summary>
        /// <param name="sjdwId">登录人信息</param>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmjdgzList(string sjdwId, List<IDataItem> list,
             int pageSize, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // sjdwId is bound to @UserId and compared with the unit table's LoginID, so the value
            // passed must be the account's login id.
            pc.Add("@UserId", sjdwId);

            string strSQL = string.Empty;
            allRecordCount = 0;

            // Projects whose first round has left state 0. Round columns come from the project's
            // current round. The sort is fixed to xmid descending, regardless of caller input.
            strSQL = @"   
SELECT * FROM 
(
    SELECT  isnull(a.DrawingType,'PDF') as DrawingType,a.Isexempt,
            isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
            c.blqx,c.ksrq,a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
    a.rwfp_sjzt,c.sc_sjzt,c.scjl,case c.yjsffsjzt when 100 then 100 else c.yjsshsjzt end as yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    LEFT  JOIN scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
    LEFT  JOIN kcsjgl_qyjbqkb as e on a.sjdw_ID = e.qyId
    WHERE a.state=0 and d.DataState <>0 and e.LoginID = @UserId  and b.Code not in ('FK','SK') 
   
    UNION

    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.Isexempt,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           c.blqx,c.ksrq,a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
    a.rwfp_sjzt,c.sc_sjzt,c.scjl,case c.yjsffsjzt when 100 then 100 else c.yjsshsjzt end as yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    LEFT  JOIN scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
    LEFT  JOIN kcsjgl_qyjbqkb as e on a.kcdw_ID = e.qyId
    WHERE a.state=0 and d.DataState <>0 and e.LoginID = @UserId  and b.Code in ('FK','SK') 
) as t WHERE 1=1";

            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // yjsshsjzt is reported as 100 whenever yjsffsjzt is 100. Example: yjsffsjzt 100 with
            // yjsshsjzt 50 gives 100, while a null yjsffsjzt keeps the stored yjsshsjzt.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", "xmid desc", pageSize, pageIndex, out allRecordCount) };
        }


        /// <summary>
        /// 读取项目进度管理任务列表
        /// </summary>
        /// <param name="sjdwId">登录人信息</param>
        /// <param name="xmmc">项目名称</param>
        /// <returns></returns>
        public FunctionResult<DataTable> searchData_XmjdgzList(string sjdwId,string xmmc, List<IDataItem> list,
             int pageSize, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", sjdwId);
            // The search clause here is built only from xmmc, as a Likefirst match.
            List<IDataItem> li = new List<IDataItem>();
            IDataItem it = new DataItem();
            it.ItemName = "xmmc";
            it.ItemData = xmmc;
            it.ItemRelation = Bigdesk8.Data.DataRelation.Likefirst;
            li.Add(it);
            string strSQL = string.Empty;
            allRecordCount = 0;
            
            // The query is the same as RetrieveXmjdgzList's, except that Isexempt is not selected.
            strSQL = @"   
SELECT * FROM 
(
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           c.blqx,c.ksrq,a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
    a.rwfp_sjzt,c.sc_sjzt,c.scjl,case c.yjsffsjzt when 100 then 100 else c.yjsshsjzt end as yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    LEFT  JOIN scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
    LEFT  JOIN kcsjgl_qyjbqkb as e on a.sjdw_ID = e.qyId
    WHERE a.state=0 and d.DataState <>0 and e.LoginID = @UserId  and b.Code not in ('FK','SK') 
   
    UNION
   
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           c.blqx,c.ksrq,a.xmid,a.xmmc,a.bjbh,a.xmdz,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,
    c.sc_jsrq,ISNULL(c.DataState,0) as js_sjzt,c.sclc as sclc_com,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,
    a.rwfp_sjzt,c.sc_sjzt,c.scjl,case c.yjsffsjzt when 100 then 100 else c.yjsshsjzt end as yjsshsjzt,c.yjsffsjzt,a.schg_spsjzt,a.schg_sjzt
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code  as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc as c on a.xmid = c.xmid and a.sclc=c.sclc
    LEFT  JOIN scgl_sclc as d on a.xmid=d.xmid and d.sclc=0
    LEFT  JOIN kcsjgl_qyjbqkb as e on a.kcdw_ID = e.qyId
    WHERE a.state=0 and d.DataState <>0 and e.LoginID = @UserId  and b.Code in ('FK','SK') 
) as t WHERE 1=1 ";

            DataUtility.GetSearchClause(li, pc, ref strSQL);

            // Uses the same fixed xmid descending sort and paging as RetrieveXmjdgzList.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", "xmid desc", pageSize, pageIndex, out allRecordCount) };
        }

        public FunctionResult<DataTable> RetrieveList_Task_Ys(string sjdwId, List<IDataItem> list,
            int pageSize, int pageIndex, out int allRecordCount, string sczt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // As in RetrieveXmjdgzList, sjdwId is compared with the unit account's LoginID.
            pc.Add("@UserId", sjdwId);
            string strSQL = string.Empty;
            allRecordCount = 0;
            if (sczt == "0")  //审查图
            {
                // Same state split as RetrieveList_Ys, for a unit id passed in directly. Results
                // are sorted by the formatted design start time, newest first.
                strSQL = @"   
SELECT * FROM 
(
   SELECT isnull(a.DrawingType,'PDF') as DrawingType,
          isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
          case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,c.PostBackReason
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid and c.sclc = 0
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    WHERE d.LoginID = @UserId and b.Code not in ('FK','SK') and  c.sclc = 0 and c.DataState in (10,-20) and a.state = 0
    UNION
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,c.PostBackReason
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid  and c.sclc = 0
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    WHERE d.LoginID = @UserId and b.Code in ('FK','SK') and  c.sclc = 0 and c.DataState in (10,-20) and a.state = 0
) AS t WHERE 1=1 ";
            }
            else      //复审图
            {
                // Same state split as the non-"0" branch of RetrieveList_Ys, with DrawingType,
                // DrawingTypeChangeFlag, the formatted start time and PostBackReason added.
                strSQL = @"   
SELECT * FROM 
(
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag,
           c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,c.PostBackReason
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid and c.sclc = 0 
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    WHERE d.LoginID = @UserId and b.Code not in ('FK','SK') and c.sclc = 0 and c.DataState not in (0,10,-20) and a.state = 0
    UNION
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,c.PostBackReason
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid and c.sclc = 0
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    WHERE d.LoginID = @UserId and b.Code in ('FK','SK')  and c.sclc = 0 and c.DataState not in (0,10,-20) and a.state = 0
) as t WHERE 1=1 ";
            }

            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // CONVERT style 120 cut to 16 characters gives year-month-day hour:minute text, whose
            // text order matches time order, so sorting it descending puts the newest start first.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", " sj_ksrq desc ", pageSize, pageIndex, out allRecordCount) };
        }


        /// <summary>
        /// 根据项目ID查询项目单体工程信息
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgc(string xmid, int pageSize, int pageIndex, out int allRecordCount)
        {
            // One row per building, paged by dtgcID. The state comes from the round that matches
            // the project's current sclc.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);

            string strSql = @"
SELECT ISNULL(d.DataState,0) as DataState,c.sclc,c.Sfbgxm,a.xmid,a.dtgcID,a.dtgcmc,c.gclb_com,a.jzmj_ds,a.jzmj_dx,a.cs_ds,a.cs_dx,a.gd,a.jrqmj,a.gydxtgl,a.gffdxtgl,a.gffdxtmj,a.dyxtsjmj,b.CodeInfo as gczlb,a.rfdj,a.nhdj,a.jnmb,
       a.kzdj,a.kzsfld,a.cdlb,a.jcxs,a.jgtx,a.jnfl,(case when a.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,a.dtgc_sfBIM,
       a.qhfq,a.kzsflb,a.dzfz,a.tzzq,a.yhdj,a.kfsw,
       a.dkdw,a.kd,a.sfcxgc,a.sfjgz
       ,isnull(c.DrawingType,'PDF') as DrawingType
FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx  as c  ON  a.xmid = c.xmid 
LEFT JOIN SGTSC_CODE as b  ON  a.gczlb_com= b.Code  and b.CodeType  ='工程子类别'  and c.gclb_com = b.ParentCode
LEFT JOIN scgl_sclc  as d  ON  a.xmid = d.xmid and c.sclc = d.sclc
WHERE a.xmid = @xmid ";
            // Paged and sorted by dtgcID, and allRecordCount receives the building total.
            // dtgc_sfBIM_name shows '是' only for flag 1, so both 0 and null show '否'.
            DataTable dt = DB.ExeSqlForDataTable(strSql, pc, "t", "dtgcID", pageSize, pageIndex, out allRecordCount);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public FunctionResult<DataTable> RetrieveList_Task_Fs(string sjdwId, List<IDataItem> list,
            int pageSize, int pageIndex, out int allRecordCount, string sczt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", sjdwId);
            string strSQL = string.Empty;
            allRecordCount = 0;

            // isExistTwodimensionDtxx here counts buildings whose flag is <> 1, and a null flag
            // fails that test. Example: flags 1 and null give no counted building, so the ISNULL
            // default 0 is returned, while RetrieveList_Fs gives 1 for the same project.
            if (sczt == "0")  //审查图
            {
                // Later-round tasks for the unit. glxgsqzt is the state of the most recent
                // linked-change request (latest Sqsj) for the same project and round.
                // isExistTwodimensionDtxx is 1 when the project has at least one building not
                // flagged BIM, and 0 otherwise.
                strSQL = @"   
SELECT * FROM 
(
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
    case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq
    ,e.Sjzt as glxgsqzt,ISNULL(f.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx   
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
	LEFT  JOIN (select e1.* from scgl_glxgjlb e1  
					where not exists(select 1 from scgl_glxgjlb e2	
                    where e2.xmid=e1.xmid and e2.sclc=e1.sclc and e2.sqsj>e1.sqsj) )as e on a.xmid = e.xmid and a.sclc=e.sclc
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1 
	        Group by xmid
	    ) as tt
    ) as f on f.xmid = a.xmid
    WHERE d.LoginID = @UserId and b.Code not in ('FK','SK')  and c.sclc <> 0 and c.DataState in (10,-20) and a.state = 0 
    UNION
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq
           ,e.Sjzt as glxgsqzt,ISNULL(f.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx   
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
	LEFT  JOIN (select e1.* from scgl_glxgjlb e1  
					where not exists(select 1 from scgl_glxgjlb e2	
                    where e2.xmid=e1.xmid and e2.sclc=e1.sclc and e2.sqsj>e1.sqsj) )as e on a.xmid = e.xmid and a.sclc=e.sclc
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1 
	        Group by xmid
	    ) as tt
    ) as f on f.xmid = a.xmid
    WHERE d.LoginID = @UserId and b.Code in ('FK','SK') and c.sclc <> 0 and c.DataState in (10,-20) and a.state = 0 
) as t WHERE 1=1  ";
            }
            else      //复审图
            {
                // This branch leaves out the linked-change join, so glxgsqzt is not returned. The
                // other columns and the isExistTwodimensionDtxx rule are the same as in the "0"
                // branch.
                strSQL = @"   
SELECT * from 
(
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,ISNULL(f.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx   
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1 
	        Group by xmid
	    ) as tt
    ) as f on f.xmid = a.xmid
    WHERE d.LoginID = @UserId and b.Code not in ('FK','SK') and c.sclc <> 0 and c.DataState not in (0,10,-20) and a.state = 0
    UNION
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           c.tz_scrq,case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,ISNULL(f.isExistTwodimensionDtxx,0) as isExistTwodimensionDtxx   
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    LEFT JOIN
    (
	    select xmid,case tt.TwodimensionDtxxCount when 0 then 0 else 1 end as isExistTwodimensionDtxx from 
	    (
	       select xmid,count(*)as TwodimensionDtxxCount from scgl_xmdtgc 
		   where dtgc_sfBIM <>1 
	        Group by xmid
	    ) as tt
    ) as f on f.xmid = a.xmid
    WHERE d.LoginID = @UserId and b.Code in ('FK','SK')  and c.sclc <> 0 and c.DataState not in (0,10,-20) and a.state = 0
) as t WHERE 1=1  ";
            }

            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // Results sort by xmid. In the "0" branch, a project round with two requests sharing
            // the latest Sqsj gives one row per request, because both pass the NOT EXISTS test.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", "xmid", pageSize, pageIndex, out allRecordCount) };
        }
        public FunctionResult<DataTable> RetrieveList_Task_Ytt(string sjdwId, List<IDataItem> list,
            int pageSize, int pageIndex, out int allRecordCount, string xzzt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", sjdwId);
            string strSQL = string.Empty;
            allRecordCount = 0;
          
            if (xzzt == "0")  //审查图
            {
                // Projects still waiting for the approved-drawing download (yttxz_sjzt 0). Each
                // UNION branch covers a different path to eligibility: design unit, survey unit,
                // change projects, LSTZ/XFZX types, and projects whose round is closed with
                // conclusion 70 or 100. UNION removes rows that several branches return.
                strSQL = @"   
SELECT * FROM 
(
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and b.Code not in ('FK','SK') 
    and (ISNULL( a.rwfp_sjzt,0)=0 or a.gz_sjzt =100) 
     and e.sc_sjzt=100 and a.yttxz_sjzt = 0 and a.state = 0 and (a.schg_sjzt=100 or (a.gclb_com = 'JG' and a.gz_sjzt=100))

    UNION
  
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and b.Code in ('FK','SK') 
     and (ISNULL( a.rwfp_sjzt,0)=0 or a.gz_sjzt =100) 
     and e.sc_sjzt=100  and a.yttxz_sjzt = 0 and a.state = 0 and a.schg_spsjzt=100
   
    UNION

	SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and b.Code not in ('FK','SK') 
    and (ISNULL( a.rwfp_sjzt,0)=0 or a.gz_sjzt =100) 
     and e.sc_sjzt=100 and a.yttxz_sjzt = 0 and a.state = 0  and  ISNULL(a.Sfbgxm,'0')='1'

    UNION

	SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and (a.gclb_com = 'LSTZ' or a.gclb_com = 'XFZX') and a.gz_sjzt =100
    and e.sc_sjzt=100 and a.yttxz_sjzt = 0 and a.state = 0 

    UNION

    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and e.DataState= 100   AND e.sc_sjzt=100 AND (e.scjl=70 OR e.scjl=100) 
    AND a.schg_cssjzt=100  AND a.state = 0 and a.yttxz_sjzt = 0 AND a.gz_sjzt=100
    and (((a.gclb_com in ('FK','SK','JK') or a.gczlb_com='29' or a.sfbgxm='1') and a.schg_shsjzt_special=100) or (a.gclb_com in ('FJ','SZ','ZX') AND a.sfbgxm='0' and A.gczlb_com!='29' ))
) as t WHERE 1=1 and xmid not in (00003767,00003497,00005398,00004914,00000815)";
            }
            else      //复审图
            {
                // The downloaded list has four paths instead of five. The closed-round path is
                // absent, LSTZ stands alone without XFZX, the design-unit path has no JG
                // alternative, and the survey-unit path requires schg_sjzt = 100 rather than
                // schg_spsjzt.
                strSQL = @"   
SELECT * FROM 
(
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and b.Code not in ('FK','SK') 
    and (ISNULL( a.rwfp_sjzt,0)=0 or a.gz_sjzt =100) 
     and e.sc_sjzt=100 and a.yttxz_sjzt =100 and a.state = 0 and a.schg_sjzt=100
   
    UNION
   
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and b.Code in ('FK','SK') 
     and (ISNULL( a.rwfp_sjzt,0)=0 or a.gz_sjzt =100) 
     and e.sc_sjzt=100  and a.yttxz_sjzt =100 and a.state = 0 and a.schg_sjzt=100

    UNION

	SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and a.gclb_com = 'LSTZ' and a.gz_sjzt =100
    and e.sc_sjzt=100 and a.yttxz_sjzt = 100 and a.state = 0 
  
    UNION

    SELECT isnull(a.DrawingType,'PDF') as DrawingType,a.sfBIM,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           a.xmid,a.sclc,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.gclb_com
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    left join scgl_sclc as e on a.xmid=e.xmid and a.sclc=e.sclc
    WHERE d.LoginID =@UserId and b.Code not in ('FK','SK') 
    and (ISNULL( a.rwfp_sjzt,0)=0 or a.gz_sjzt =100) 
     and e.sc_sjzt=100 and a.yttxz_sjzt = 100 and a.state = 0  and  ISNULL(a.Sfbgxm,'0')='1'
) as t WHERE 1=1 and xmid not in (00003767,00003497,00005398,00004914,00000815)";
            }

            // Caller filters are appended after the fixed xmid exclusion, and the result is sorted
            // by xmid.
            DataUtility.GetSearchClause(list, pc, ref strSQL);

            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", "xmid", pageSize, pageIndex, out allRecordCount) };
        }

        public FunctionResult<DataTable> RetrieveList_Task_Ht(string sjdwId, List<IDataItem> list,
          int pageSize, int pageIndex, out int allRecordCount, string sczt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", sjdwId);
            string strSQL = string.Empty;
            allRecordCount = 0;

            // Applications approved (spsjzt 100) whose contract step is still open (sjht_sjzt 0),
            // on rounds in state 100. The responsible unit is the survey unit for FK/SK and the
            // design unit otherwise.
            strSQL = @"   
SELECT * FROM 
(
	select ISNULL(d.DataState,0) as DataState,case b.sclc when 0 then '一审' else '复审第'+ cast(b.sclc as varchar)+'轮' end as sclc,b.xmid,b.sclc as sclc_com,
   b.xmmc,case when ISNULL(b.Sfbgxm,'0')='1' then c.CodeInfo + '(变更)' ELSE c.CodeInfo End  AS gclb,b.jsdw_mc
   ,b.gclb_com,a.sjht_rq,a.spsjzt,a.sqsjzt,a.xmsczy_com,a.sqjlID,a.xmsczy
	from scgl_sqjlb as a
	left join (select xmid,xmmc,Sfbgxm,gclb_com,sclc,state,jsdw_mc,(case when gclb_com in ('FK','SK') then kcdw_ID else sjdw_ID end) as kcsjdwID from scgl_xmxx) as b on a.xmid=b.xmid and a.sclc = b.sclc
	LEFT  JOIN SGTSC_Code as c on b.gclb_com = c.Code and c.CodeType = '工程类别'
	LEFT  JOIN scgl_sclc as d on b.xmid = d.xmid and b.sclc = d.sclc
	LEFT  JOIN kcsjgl_qyjbqkb as e on b.kcsjdwID = e.qyId
	where e.LoginID = @UserId and b.state = 0 and a.spsjzt='100' and a.sjht_sjzt = 0 and d.DataState=100
) AS t WHERE 1=1  ";

            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // Sorted by sjht_rq descending. The join to scgl_xmxx uses the project's current
            // round, so only applications made in that round are listed.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", " sjht_rq desc ", pageSize, pageIndex, out allRecordCount) };
        }


        /// <summary>
        /// 根据项目ID查询项目单体工程信息
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgc_Ht(string xmid, string xmsczy_com, int pageSize, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            // xmsczy_com filters the building-application link on Sczy_com and is echoed back as a
            // column.
            pc.Add("@xmsczy_com", xmsczy_com);
            // Buildings tied to applications for one specialty whose contract step is not yet 100.
            // DISTINCT removes repeats when several applications name the same building.
            string strSql = @"
select  distinct b.dtgcID,c.dtgcmc,a.xmid,a.sqjlID,@xmsczy_com as xmsczy_com,(case when c.dtgc_sfBIM=1 then '是' else '否' end) as dtgc_sfBIM_name,c.dtgc_sfBIM
from  scgl_sqjlb as a 
LEFT JOIN scgl_tzsqjlb as b on a.sqjlID=b.sqjlID
INNER JOIN scgl_xmdtgc as c on b.dtgcId=c.dtgcID
where a.xmid = @xmid and  b.Sczy_com=@xmsczy_com and a.sjht_sjzt <> '100' ";
            // The LEFT JOIN to scgl_tzsqjlb is filtered on b.Sczy_com in the WHERE, so
            // applications without a matching link drop out. Paged by dtgcID.
            DataTable dt = DB.ExeSqlForDataTable(strSql, pc, "t", "dtgcID", pageSize, pageIndex, out allRecordCount);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="systemName"></param>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="moduleName"></param>
        /// <param name="messageInfo"></param>
        /// <param name="loginID"></param>
        /// <param name="userName"></param>
        public void AppendLog(string operation, string systemName, string xmid, int sclc_com, string moduleName, string messageInfo, string loginID, string userName)
        {
            // Builds the entry and hands it to the BusinessLog overload, which writes through this
            // class's DB and not _HospiceDAL. PriorStatus and PostStatus are not set here, so they
            // keep whatever value a new BusinessLog holds.
            BusinessLog businessLog = new BusinessLog();
            businessLog.Operation = operation;
            businessLog.SystemName = systemName;
            businessLog.KeyString1 = xmid;
            // KeyString2 receives the round number as given.
            businessLog.KeyString2 = sclc_com;
            businessLog.ModuleName = moduleName;
            businessLog.MessageInfo = messageInfo;
            businessLog.OperatorID = loginID;
            businessLog.OperatorName = userName;
            // The time is taken when the entry is built, in server local time.
            businessLog.OperateDateTime = DateTime.Now;
            AppendLog(businessLog);
        }
        public BusinessLog AppendLog(BusinessLog businessLog)
        {
            // The new LogID is read as MAX+1 in a separate statement before the insert.
            businessLog.LogID = Utilities.ToInt64(DB.ExeSqlForObject("select max(LogID)+1 from g_BusinessLog", null));
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@LogID", businessLog.LogID);
            pc.Add("@SystemName", businessLog.SystemName);
            pc.Add("@ModuleName", businessLog.ModuleName);
            pc.Add("@Operation", businessLog.Operation);
            pc.Add("@KeyString1", businessLog.KeyString1);
            pc.Add("@KeyString2", businessLog.KeyString2);
            pc.Add("@PriorStatus", businessLog.PriorStatus);
            pc.Add("@PostStatus", businessLog.PostStatus);
            pc.Add("@MessageInfo", businessLog.MessageInfo);
            pc.Add("@OperatorID", businessLog.OperatorID);
            pc.Add("@OperatorName", businessLog.OperatorName);
            pc.Add("@OperateDateTime", businessLog.OperateDateTime);

            // The columns are listed explicitly, so the insert writes all twelve fields, using the
            // LogID computed above.
            string strSql = "insert into g_BusinessLog(LogID,SystemName,ModuleName, KeyString1,KeyString2, Operation, PriorStatus, PostStatus, MessageInfo, OperatorID, OperatorName, OperateDateTime)" +
                "values(@LogID,@SystemName,@ModuleName,@KeyString1,@KeyString2,@Operation, @PriorStatus, @PostStatus, @MessageInfo, @OperatorID, @OperatorName, @OperateDateTime)";

            DB.ExecuteNonQuerySql(strSql, pc);
            // The same object is returned, now with LogID filled in.
            return businessLog;
        }

        /// <summary>
        /// 去BIM平台检查任务是否已存在
        /// </summary>
        /// <param name="xmId">项目Id</param>
        /// <param name="sclc">送审轮次</param>
        /// <param name="drawingType">图纸类型</param>
        /// <returns>&lt; 0：查询失败 &gt; 0: 存在 = 0: 不存在</returns>
        public FunctionResult<int> CheckBIMFaceTask(string xmId, int sclc, string drawingType)
        {
            int result = 0;
            Exception exception = null;
            try
            {
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                pc.Add("@xm_id", xmId);
                pc.Add("@sclc", sclc);
                pc.Add("@drawing_type", drawingType);
                string sql = "SELECT * FROM scgl_tz_task WHERE xm_id = @xm_id AND sclc = @sclc AND drawing_type = @drawing_type";
                DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
                // A null table is treated like an empty one and gives 0.
                if (dt == null || dt.Rows.Count == 0)
                {
                    result = 0;
                }
                else
                {
                    result = dt.Rows.Count;
                }
            }
            catch (Exception e)
            {
                result = -1;
                exception = e;
            }
            // Message carries the caught exception, or null on success, so a caller that sees -1
            // can read the cause.
            return new FunctionResult<int>() { Result = result, Message = exception };
        }
        /// <summary>
        /// 登记BIM任务信息
        /// </summary>
        /// <param name="xmId">项目Id</param>
        /// <param name="sclc">送审轮次</param>
        /// <param name="drawingType">图纸类型</param>
        /// <param name="createId">创建人Id</param>
        /// <returns> &gt; 0: 成功 &lt;= 0: 失败</returns>
        public FunctionResult<int> RegisterBIMFaceTask(string xmId, int sclc, string drawingType, string createId)
        {
            int result = 0;
            Exception exception = null;
            try
            {
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                pc.Add("@xm_id", xmId);
                pc.Add("@sclc", sclc);
                pc.Add("@drawing_type", drawingType);
                pc.Add("@create_id", createId);
                // New tasks start with process_state -1. The BIMFACE queues pick any task whose
                // state is not 1, so a task stays queued until UpdateTZTaskProcessState sets it to
                // 1.
                string sql = "INSERT INTO scgl_tz_task(xm_id,sclc,drawing_type,process_state,create_id,create_time) VALUES(@xm_id,@sclc,@drawing_type,-1,@create_id,getdate())";
                // result is the affected row count, 1 when the insert succeeds. No check for an
                // existing task is made here; CheckBIMFaceTask answers that with the same three
                // keys.
                result = DB.ExecuteNonQuerySql(sql, pc);
            }
            catch (Exception e)
            {
                // -1 signals an exception, which is passed back in Message.
                result = -1;
                exception = e;
            }
            return new FunctionResult<int>() { Result = result, Message = exception };
        }

        /// <summary>
        /// 修改图纸类型
        /// </summary>
        /// <param name="xmId">项目Id</param>
        /// <param name="drawingType">图纸类型</param>
        /// <param name="changeType">修改变更类型（first：首次修改，change：图纸变更）</param>
        /// <returns></returns>
        public FunctionResult<bool> DoChangeDrawingType(string xmId, string drawingType, string changeType)
        {
            bool result = true;
            Exception errorinfo = null;
            FunctionResultStatus errorStatus = FunctionResultStatus.Success;
            // Both statements below run on DB inside this transaction, so the type change and the
            // drawing deletion are committed together or rolled back together.
            DB.BeginTransaction();  //启动事务
            try
            {
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                pc.Add("@xmId", xmId);
                pc.Add("@drawingType", drawingType);
                pc.Add("@drawingTypeChangeFlag", changeType);
                // The change counter starts from 0 when it was null. The new type is appended to
                // the history followed by '、'.
                string sql_xmxx = "UPDATE scgl_xmxx SET DrawingType = @drawingType,DrawingTypeChangeFlag = @drawingTypeChangeFlag, DrawingTypeChangeCount = isnull(DrawingTypeChangeCount,0) + 1, DrawingTypeChangeTime = getdate(), DrawingTypeChangeHistory = DrawingTypeChangeHistory + (@drawingType + '、')  WHERE xmid = @xmId";
                DB.ExecuteNonQuerySql(sql_xmxx, pc); //更新工程项目图纸类型
                // Only the exact text "change" deletes drawings. "first" or any other value
                // updates the project row alone.
                if (changeType == "change")
                {
                    SqlParameterCollection pc2 = DB.CreateSqlParameterCollection();
                    pc2.Add("@xmId", xmId);
                    // Only round 0 drawings are removed. Drawings of later rounds are kept.
                    string sql_tzxx = "DELETE FROM scgl_Tzxx WHERE sclc = 0 AND dtgcID IN(SELECT dtgcID FROM scgl_xmdtgc AS sx WHERE sx.xmid = @xmId)"; //删除当前轮次所有图纸
                    DB.ExecuteNonQuerySql(sql_tzxx, pc2);
                }
                DB.CommitTransaction();
            }
            catch (Exception e)
            {
                // Rollback undoes the project update when the delete fails. The method then
                // returns false, the exception and a Failure status.
                DB.RollbackTransaction();
                result = false;
                errorinfo = e;
                errorStatus = FunctionResultStatus.Failure;
            }
            return new FunctionResult<bool>()
            {
                Result = result,
                Message = errorinfo,
                Status = errorStatus
            };
        }

        /// <summary>
        /// 获取BIM文件数据
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <returns>数据集</returns>
        public FunctionResult<DataTable> GetBimFaceFile(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);

            // Only .rvt and .dwg drawings count. The project must have DrawingType BIM or CAD,
            // otherwise the inner select returns nothing and so do the results.
            string strSql = @"SELECT st.Datastate,st.TzxxID,st.sclc,st.dtgcID,st.TzFileName,st.TzNewFileName,
                                     st.BIMFaceFileId,st.BIMFaceFileUploadStatus,st.BIMFaceFileUploadDate,
                                     st.BIMFaceFileTranslateStatus,st.BIMFaceFileTranslateDate,
                                     st.BIMFaceFileSplitStatus,st.BIMFaceFileSplitDate,st.BIMFaceFileSplitResult
                            FROM   scgl_Tzxx AS st
                            WHERE  --st.sclc = @sclc  AND
                                   (st.TzFileName LIKE '%.rvt' OR st.TzFileName LIKE '%.dwg') AND 
                                   -- st.Datastate = 10 AND 
                                   --isnull(st.BIMFaceFileTranslateStatus,'') <> 'success' AND 
                                   st.dtgcID IN (SELECT sx.dtgcID
                                                     FROM   scgl_xmdtgc AS sx
                                                     WHERE  sx.xmid = (
                                                                SELECT sx.xmid
                                                                FROM   scgl_xmxx AS sx
                                                                WHERE  sx.xmid = @xmid
                                                                       AND sx.DrawingType IN ('BIM', 'CAD')
                                                            ))";
            // There is no round filter, so drawings of every round come back.
            // GetUnTranslateBimFaceFile uses the same selection plus a translate-status test.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }

        /// <summary>
        /// 获取BIM比对数据
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <returns>数据集</returns>
        public FunctionResult<DataTable> GetBimFaceCompare(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);

            // Returns every comparison row of the project. No order is set.
            string strSql = @"SELECT * FROM scgl_Tzxx_BIMCompare WHERE xmid = @xmid";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }

       

        /// <summary>
        /// 更新任务进程状态
        /// </summary>
        /// <param name="xmIds">项目Id列表，以逗号分隔</param>
        /// <returns></returns>
        public FunctionResult<bool> UpdateTZTaskProcessState(string xmIds)
        {
            try
            {
                // The 1=2 query only gives DB.Update the column layout of scgl_tz_task.
                string sql = "select * from scgl_tz_task where 1=2";
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                List<string> paramNames = new List<string>();
                // A null argument is read as empty. Example: the text 'a', b, splits into 'a' and
                // " b"; the trailing empty entry is dropped, and the trims below turn the two
                // entries into a and b.
                string[] ids = (xmIds ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < ids.Length; i++)
                {
                    // Each id is bound as its own parameter (@xmId0, @xmId1, ...) instead of being
                    // placed in the SQL text.
                    string paramName = "@xmId" + i;
                    // Spaces are trimmed first, then single quotes, so quoted and unquoted ids
                    // bind the same value. An entry made only of spaces survives the split and
                    // binds an empty string.
                    pc.Add(paramName, ids[i].Trim().Trim('\''));
                    paramNames.Add(paramName);
                }
                // An empty list produces "in(NULL)", which matches no rows. Update then receives
                // an empty table.
                string ss = "select * from scgl_tz_task where xm_id in(" + (paramNames.Count > 0 ? string.Join(",", paramNames) : "NULL") + ")";
                DataTable dt = DB.ExeSqlForDataTable(ss, pc, "dt");
                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Setting the column marks each loaded row as modified, which is what
                        // DB.Update writes back. Tasks at 1 then drop out of every pipeline query
                        // that selects process_state <> 1.
                        row["process_state"] = 1;
                    }
                }
                // The result is DB.Update's bool. Any exception is caught and reported only as
                // false, with no message.
                var result = DB.Update(sql, null, dt);
                return new FunctionResult<bool>() { Result = result };
            }
            catch (Exception)
            {
                return new FunctionResult<bool>() { Result = false };
            }
        }

        /// <summary>
        /// 更新BIM任务数据比对状态
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <returns></returns>
        public FunctionResult<bool> UpdateTZTaskCompareState(DataTable dt)
        {
            try
            {
                string sql = "select * from scgl_tz_task where 1=2";
                // The caller's rows must come from scgl_tz_task, since the schema query here names
                // that table. Exceptions become a false result.
                var result = DB.Update(sql, null, dt);
                return new FunctionResult<bool>() { Result = result };
            }
            catch (Exception)
            {
                return new FunctionResult<bool>() { Result = false };
            }
        }

        /// <summary>
        /// 获取任务数据用于计算进度
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForCalcProcessStatus()
        {
            // Files of queued tasks (state not 1, project active) for the task's round that are
            // already uploaded. The file name is lowercased so extension checks by the caller do
            // not depend on case.
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  lower(st.TzFileName) as TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.process_state <> 1
                                  AND sx.[state] = 0
                                  -- AND sx.DrawingType IN ('BIM', 'CAD')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc = t.sclc
       ) AS t2
WHERE  t2.BIMFaceFileId <> '' /* 图纸/模型未上传到BIMFACE服务器 */
---- ORDER BY t2.Tzscrq ASC 
";
            // The task joins on the project's current round (stt.sclc = sx.sclc), so a task
            // registered for an earlier round stops matching once the project moves on. Files
            // without a remote id are left out.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }

        /// <summary>
        /// 获取任务数据用于上传BIM服务器
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForUpload()
        {
            // Upload queue: files of open tasks whose BIMFaceFileId is still empty or NULL. NULL
            // dates are read as the ISNULL default date, which lets the later queues test for "not
            // yet requested" with a plain comparison. StorTzFileVirtualPath comes from the project
            // and is '' when not set.
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  st.TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileUploadDate, '1900-01-01 00:00:00.000') AS BIMFaceFileUploadDate,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileTranslateDate, '1900-01-01 00:00:00.000') AS BIMFaceFileTranslateDate,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitDate, '1900-01-01 00:00:00.000') AS BIMFaceFileSplitDate,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult,
                  t.StorTzFileVirtualPath
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc,
                                  isnull(sx.StorTzFileVirtualPath,'') as StorTzFileVirtualPath
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.process_state <> 1
                                  AND sx.[state] = 0
                                 -- AND sx.DrawingType IN ('BIM', 'CAD')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc = t.sclc
       ) AS t2
WHERE  t2.BIMFaceFileId = '' /* 图纸/模型未上传到BIMFACE服务器 */
---- ORDER BY t2.Tzscrq ASC 
";
            // After an upload, UpdateBIMFaceFileUploadStatus fills BIMFaceFileId, which moves the
            // file out of this queue and into the translate queue.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }


        /// <summary>
        /// 获取任务数据用于发起图纸/模型转换
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForTranslate()
        {

            // Translate queue: uploaded files, with an id set, whose translate date still equals
            // the ISNULL default date, so no translation has been requested yet.
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  st.TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileUploadDate, '1900-01-01 00:00:00.000') AS BIMFaceFileUploadDate,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileTranslateDate, '1900-01-01 00:00:00.000') AS BIMFaceFileTranslateDate,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitDate, '1900-01-01 00:00:00.000') AS BIMFaceFileSplitDate,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.process_state <> 1
                                  AND sx.[state] = 0
                                 -- AND sx.DrawingType IN ('BIM', 'CAD')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc = t.sclc
       ) AS t2
WHERE  t2.BIMFaceFileId <> ''                                       /* 图纸/模型已上传到BIMFACE服务器 */
       AND t2.BIMFaceFileTranslateDate = '1900-01-01 00:00:00.000'  /* 未发起转换 */
---- ORDER BY st.Tzscrq ASC 
";
            // UpdateBimFaceFileTranslateStatus sets the translate date, which moves the file on to
            // the status-query queue.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }

        /// <summary>
        /// 获取任务数据用于查询转换状态
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForQueryTranslateStatus()
        {
            // Status-query queue: translation requested, and status neither 'success' nor
            // 'failed'. A status still empty after the request also stays here, since '' passes
            // both tests.
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  st.TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileUploadDate, '1900-01-01 00:00:00.000') AS BIMFaceFileUploadDate,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileTranslateDate, '1900-01-01 00:00:00.000') AS BIMFaceFileTranslateDate,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitDate, '1900-01-01 00:00:00.000') AS BIMFaceFileSplitDate,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.process_state <> 1
                                  AND sx.[state] = 0
                                 ---- AND sx.DrawingType IN ('BIM', 'CAD')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc = t.sclc
       ) AS t2
WHERE  t2.BIMFaceFileId <> ''                                       /* 图纸/模型已上传到BIMFACE服务器 */
       AND t2.BIMFaceFileTranslateDate <> '1900-01-01 00:00:00.000' /* 已发起转换 */
       AND t2.BIMFaceFileTranslateStatus <> 'success'               /* 排除 已转换成功 */
       AND t2.BIMFaceFileTranslateStatus <> 'failed'                /* 排除 已转换失败 */
---- ORDER BY st.Tzscrq ASC 
";
            // Files that reach 'success' move on to the split queues when the project is CAD.
            // 'failed' files match none of the queues that follow.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }

        /// <summary>
        /// 获取任务数据用于发起图纸/模型拆分
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForSplitDwg()
        {
            // This queue and its status query are the only ones limited to CAD projects, so files
            // of other projects never reach the split stage.
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  st.TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileUploadDate, '1900-01-01 00:00:00.000') AS BIMFaceFileUploadDate,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileTranslateDate, '1900-01-01 00:00:00.000') AS BIMFaceFileTranslateDate,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitDate, '1900-01-01 00:00:00.000') AS BIMFaceFileSplitDate,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.process_state <> 1
                                  AND sx.[state] = 0
                                  AND sx.DrawingType IN ('CAD')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc = t.sclc
       ) AS t2
WHERE  t2.BIMFaceFileId <> ''                                       /* 图纸/模型已上传到BIMFACE服务器 */
       AND t2.BIMFaceFileTranslateStatus = 'success'                /* 已转换成功 */
       AND t2.BIMFaceFileSplitDate = '1900-01-01 00:00:00.000'      /* 未发起拆分 */
---- ORDER BY st.Tzscrq ASC
";
            // UpdateBimFaceFileSplitStatus sets the split date, which moves the file into the
            // split status queue.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }

        /// <summary>
        /// 获取任务数据用于查询图纸/模型拆分状态
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForQuerySplitStatus()
        {
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  st.TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileUploadDate, '1900-01-01 00:00:00.000') AS BIMFaceFileUploadDate,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileTranslateDate, '1900-01-01 00:00:00.000') AS BIMFaceFileTranslateDate,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitDate, '1900-01-01 00:00:00.000') AS BIMFaceFileSplitDate,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.process_state <> 1
                                  AND sx.[state] = 0
                                  AND sx.DrawingType IN ('CAD')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc = t.sclc
       ) AS t2
WHERE  t2.BIMFaceFileId <> ''                                       /* 图纸/模型已上传到BIMFACE服务器 */
       AND t2.BIMFaceFileTranslateStatus = 'success'                /* 已转换成功 */
       AND t2.BIMFaceFileSplitDate <> '1900-01-01 00:00:00.000'     /* 已发起拆分 */
       AND t2.BIMFaceFileSplitStatus <> 'success'
       AND t2.BIMFaceFileSplitStatus <> 'failed'
";
            // As with translation, a split status left empty after the request keeps the file here
            // until 'success' or 'failed' is written.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }

        /// <summary>
        /// 获取任务数据用于查询图纸/模型拆分结果
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForQuerySplitResult()
        {
            // Unlike the two queues before it, this one has no CAD filter. BIMFaceFileSplitResult
            // is not tested, so a file stays here even after its result was stored.
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  st.TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileUploadDate, '1900-01-01 00:00:00.000') AS BIMFaceFileUploadDate,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileTranslateDate, '1900-01-01 00:00:00.000') AS BIMFaceFileTranslateDate,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitDate, '1900-01-01 00:00:00.000') AS BIMFaceFileSplitDate,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.process_state <> 1
                                  AND sx.[state] = 0
                                 ---- AND sx.DrawingType IN ('CAD')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc = t.sclc
       ) AS t2
WHERE  t2.BIMFaceFileId <> ''                         /* 图纸/模型已上传到BIMFACE服务器 */
       AND t2.BIMFaceFileTranslateStatus = 'success'  /* 已转换成功 */
       AND t2.BIMFaceFileSplitStatus = 'success'      /* 已拆分成功 */
";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }

        /// <summary>
        /// 获取任务数据用于发起图纸/模型首轮图差异比对
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForCompare1()
        {
            // Round 0 has no earlier round to compare with, so only tasks with sclc > 0 and
            // compare_state 0 are taken.
            string strSql = @"
SELECT *
FROM   scgl_tz_task AS stt
WHERE  stt.compare_state = 0 /*未发起过对比*/
       AND stt.sclc > 0
";
            // Returns whole task rows, not files. A task with a null compare_state is not picked,
            // because the test is an equality.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }

        /// <summary>
        /// 获取任务数据用于发起图纸/模型非首轮图差异比对
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForCompare2()
        {
            // Tasks are chosen by compare_state rather than process_state, so a task already
            // closed by UpdateTZTaskProcessState can still be compared.
            string strSql = @"
SELECT *
FROM   (
           SELECT t.xmid,
                  -- st.Datastate,
                  t.drawing_type,
                  st.dtgcID,
                  st.sclc,
                  st.TzxxID,
                  st.TzFileName,
                  st.TzNewFileName,
                  st.Tzscrq,
                  ISNULL(st.BIMFaceFileId, '') AS BIMFaceFileId,
                  ISNULL(st.BIMFaceFileUploadStatus, '') AS BIMFaceFileUploadStatus,
                  ISNULL(st.BIMFaceFileUploadDate, '1900-01-01 00:00:00.000') AS BIMFaceFileUploadDate,
                  ISNULL(st.BIMFaceFileTranslateStatus, '') AS BIMFaceFileTranslateStatus,
                  ISNULL(st.BIMFaceFileTranslateDate, '1900-01-01 00:00:00.000') AS BIMFaceFileTranslateDate,
                  ISNULL(st.BIMFaceFileSplitStatus, '') AS BIMFaceFileSplitStatus,
                  ISNULL(st.BIMFaceFileSplitDate, '1900-01-01 00:00:00.000') AS BIMFaceFileSplitDate,
                  ISNULL(st.BIMFaceFileSplitResult, '') AS BIMFaceFileSplitResult
           FROM   scgl_Tzxx  AS st
                  INNER JOIN (
                           SELECT dt.dtgcID,
                                  dt.xmid,
                                  stt.drawing_type,
                                  stt.sclc
                           FROM   scgl_tz_task AS stt
                                  INNER JOIN scgl_xmxx AS sx
                                       ON  stt.xm_id = sx.xmid
                                       AND stt.sclc = sx.sclc
                                  INNER JOIN scgl_xmdtgc AS dt
                                       ON  sx.xmid = dt.xmid
                           WHERE  stt.compare_state = 0   /* 未发起过对比 */
                                  AND stt.sclc > 0
                                  AND sx.[state] = 0
                                 ---- AND sx.DrawingType IN ('CAD', 'BIM')
                       )     AS t
                       ON  st.dtgcID = t.dtgcID
                       AND st.sclc IN (t.sclc, t.sclc -1) /* 当前轮次与上一轮次的图纸 */
       ) AS t2
WHERE  t2.BIMFaceFileId <> ''                             /* 图纸/模型已上传到BIMFACE服务器 */
       AND t2.BIMFaceFileTranslateStatus = 'success'      /* 已转换成功 */
ORDER BY
       t2.xmid ASC,
       t2.dtgcID ASC,
       t2.TzxxID ASC,
       t2.sclc DESC 
";
            // Each task brings its current and previous round's files. Example: a task for round 2
            // returns rows of rounds 2 and 1, and within each building the sort puts a TzxxID's
            // round 2 row directly before its round 1 row.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }


        /// <summary>
        /// 获取任务数据用于查询图纸/模型首轮图差异比对状态
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForQueryCompareStatus()
        {
            // Comparisons still running: status neither success nor failed.
            string strSql = @"
SELECT *
FROM   scgl_Tzxx_BIMCompare AS stb
WHERE  stb.[Status] <> 'success'
       AND stb.[Status] <> 'failed'
";
            // A row whose Status is NULL fails both <> tests and is not returned.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }
        /// <summary>
        /// 获取任务数据用于查询图纸/模型首轮图差异比对结果
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBIMFaceTaskForQueryCompareResult()
        {
            // Successful comparisons whose result has not been fetched yet (DiffResult NULL).
            string strSql = @"
SELECT *
FROM   scgl_Tzxx_BIMCompare AS stb
WHERE  stb.[Status] = 'success'
       AND stb.DiffResult IS NULL
";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, null, "t") };
        }


        /// <summary>
        /// 获取BIM文件数据
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <returns>数据集</returns>
        public FunctionResult<DataTable> GetUnTranslateBimFaceFile(string xmid, int sclc)
        {
            // Same selection as GetBimFaceFile plus a translate-status test. A NULL status is read
            // as '' and so counts as not translated.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);

            string strSql = @"SELECT st.Datastate,st.TzxxID,st.sclc,st.dtgcID,st.TzFileName,st.TzNewFileName,
                                     st.BIMFaceFileId,st.BIMFaceFileUploadStatus,st.BIMFaceFileUploadDate,
                                     st.BIMFaceFileTranslateStatus,st.BIMFaceFileTranslateDate,
                                     st.BIMFaceFileSplitStatus,st.BIMFaceFileSplitDate,st.BIMFaceFileSplitResult
                            FROM   scgl_Tzxx AS st
                            WHERE  --st.sclc = @sclc  AND
                                   (st.TzFileName LIKE '%.rvt' OR st.TzFileName LIKE '%.dwg') AND 
                                   -- st.Datastate = 10 AND 
                                   isnull(st.BIMFaceFileTranslateStatus,'') <> 'success'
                                   AND st.dtgcID IN (SELECT sx.dtgcID
                                                     FROM   scgl_xmdtgc AS sx
                                                     WHERE  sx.xmid = (
                                                                SELECT sx.xmid
                                                                FROM   scgl_xmxx AS sx
                                                                WHERE  sx.xmid = @xmid
                                                                       AND sx.DrawingType IN ('BIM', 'CAD')
                                                            ))";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }

        /// <summary>
        /// 获取CAD未拆分的图纸
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetUnSplitCADFile(string xmid, int sclc)
        {
            // Returns every translated file of a CAD project across all rounds. Split status and
            // date are not tested, so files already split are included.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            string strSql = @"SELECT st.Datastate, st.TzxxID,st.sclc,st.dtgcID,st.TzFileName,st.TzNewFileName,
                                     st.BIMFaceFileId,st.BIMFaceFileUploadStatus,st.BIMFaceFileUploadDate,
                                     st.BIMFaceFileTranslateStatus,st.BIMFaceFileTranslateDate,
                                     st.BIMFaceFileSplitStatus,st.BIMFaceFileSplitDate,st.BIMFaceFileSplitResult
                            FROM   scgl_Tzxx AS st
                            WHERE  --st.sclc = @sclc  AND
                                   -- st.Datastate = 10  AND 
                                   st.BIMFaceFileTranslateStatus = 'success'
                                   AND st.dtgcID IN (SELECT sx.dtgcID
                                                     FROM   scgl_xmdtgc AS sx
                                                     WHERE  sx.xmid = (
                                                                SELECT sx.xmid
                                                                FROM   scgl_xmxx AS sx
                                                                WHERE  sx.xmid =  @xmid
                                                                       AND sx.DrawingType = 'CAD'
                                                                       ))";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }

        /// <summary>
        /// 更新BIM文件上传状态到数据库
        /// </summary>
        /// <param name="tzxxId">文件Id</param>
        /// <param name="fileId">BIMFACE服务器上的文件Id</param>
        /// <param name="uploadStatus">BIMFACE服务器上传状态 success</param>
        public FunctionResult<bool> UpdateBIMFaceFileUploadStatus(int tzxxId, int sclc, string fileId, string uploadStatus)
        {
            // Keyed on TzxxID and round, because CreateBIMTzxx can reuse one TzxxID in several
            // rounds. Only that round's row is stamped.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@sclc", sclc);
            pc.Add("@fileId", fileId);
            pc.Add("@uploadStatus", uploadStatus);
            string strSql = @"UPDATE scgl_Tzxx SET BIMFaceFileId = @fileId, BIMFaceFileUploadStatus = @uploadStatus, BIMFaceFileUploadDate = getdate() WHERE TzxxID = @tzxxId and sclc = @sclc";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            // true means at least one row matched, and no match gives false. Exceptions are not
            // caught here.
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 更新图纸/模型转换时间到数据库
        /// (此方法作废，改用UpdateBimFaceFileTranslateStatus方法)
        /// </summary>
        /// <param name="tzxxId">文件Id</param>
        /// <param name="bimFaceFileId">BIMFACE服务器上的文件Id</param>
        /// <param name="translateTime">图纸/模型转换时间</param>
        public FunctionResult<bool> UpdateBimFaceFileTranslateTime(int tzxxId, string bimFaceFileId, DateTime translateTime, string translateStatus)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@translateTime", translateTime);
            pc.Add("@translateStatus", translateStatus);
            // Keyed on TzxxID plus the remote file id, not the round, so every round's row that
            // shares both values is updated.
            string strSql = @"UPDATE scgl_Tzxx SET BIMFaceFileTranslateDate = @translateTime, BIMFaceFileTranslateStatus = @translateStatus WHERE TzxxID = @tzxxId and BIMFaceFileId = @bimFaceFileId";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 更新图纸/模型转换时间及转换状态到数据库
        /// </summary>
        /// <param name="tzxxId">文件Id</param>
        /// <param name="bimFaceFileId">BIMFACE服务器上的文件Id</param>
        /// <param name="translateTime">图纸/模型转换时间</param>
        /// <param name="translateStatus">图纸/模型转换状态</param>
        /// <param name="translateReason">图纸/模型转换失败原因</param>
        /// <returns></returns>
        public FunctionResult<bool> UpdateBimFaceFileTranslateStatus(int tzxxId, string bimFaceFileId, DateTime translateTime, string translateStatus, string translateReason)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@translateTime", translateTime);
            pc.Add("@translateStatus", translateStatus);
            // A null reason is stored as an empty string. Status and time are stored as given.
            pc.Add("@translateReason", translateReason ?? "");
            string strSql = @"UPDATE scgl_Tzxx SET BIMFaceFileTranslateDate = @translateTime, BIMFaceFileTranslateStatus = @translateStatus, BIMFaceFileTranslateReason = @translateReason WHERE TzxxID = @tzxxId and BIMFaceFileId = @bimFaceFileId";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 更新图纸/模型拆分时间到数据库
        /// (此方法作废，改用UpdateBimFaceFileSplitStatus方法)
        /// </summary>
        /// <param name="tzxxId">文件Id</param>
        /// <param name="bimFaceFileId">BIMFACE服务器上的文件Id</param>
        /// <param name="splitTime">图纸/模型拆分时间</param>
        public FunctionResult<bool> UpdateBimFaceFileSplitTime(int tzxxId, string bimFaceFileId, string splitTime, string splitStatus)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@splitTime", splitTime);
            pc.Add("@splitStatus", splitStatus);
            // Same key as UpdateBimFaceFileTranslateTime. Writes the date and status only, with no
            // reason column.
            string strSql = @"UPDATE scgl_Tzxx SET BIMFaceFileSplitDate = @splitTime, BIMFaceFileSplitStatus = @splitStatus WHERE TzxxID = @tzxxId and BIMFaceFileId = @bimFaceFileId";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 更新图纸/模型拆分时间及转换状态到数据库
        /// </summary>
        /// <param name="tzxxId">文件Id</param>
        /// <param name="bimFaceFileId">BIMFACE服务器上的文件Id</param>
        /// <param name="splitTime">图纸/模型拆分时间</param>
        /// <param name="splitStatus">图纸/模型拆分状态</param>
        /// <param name="splitReason">图纸/模型拆分失败原因</param>
        public FunctionResult<bool> UpdateBimFaceFileSplitStatus(int tzxxId, string bimFaceFileId, string splitTime, string splitStatus, string splitReason)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@splitTime", splitTime);
            pc.Add("@splitStatus", splitStatus);
            // splitReason is bound as given, unlike translateReason, which is replaced by '' when
            // null.
            pc.Add("@splitReason", splitReason);
            // Once BIMFaceFileSplitDate differs from the ISNULL default date, the file leaves the
            // split queue. From then on, the status written here decides whether it stays in the
            // split status queue.
            string strSql = @"UPDATE scgl_Tzxx SET BIMFaceFileSplitDate = @splitTime, BIMFaceFileSplitStatus = @splitStatus, BIMFaceFileSplitReason = @splitReason WHERE TzxxID = @tzxxId and BIMFaceFileId = @bimFaceFileId";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 更新图纸/模型拆分结果到数据库
        /// </summary>
        /// <param name="tzxxId">文件Id</param>
        /// <param name="bimFaceFileId">BIMFACE服务器上的文件Id</param>
        /// <param name="splitResult">图纸/模型拆分结果</param>
        public FunctionResult<bool> UpdateBimFaceFileSplitResult(int tzxxId, string bimFaceFileId, string splitResult)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@splitResult", splitResult);
            // Writing a result does not change queue membership, since
            // GetBIMFaceTaskForQuerySplitResult does not test this column.
            string strSql = @"UPDATE scgl_Tzxx SET BIMFaceFileSplitResult = @splitResult WHERE TzxxID = @tzxxId and BIMFaceFileId = @bimFaceFileId";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 更新差异比对状态
        /// </summary>
        /// <param name="compareId">对比Id</param>
        /// <param name="compareTime">差异比对创建时间</param>
        /// <param name="compareStatus">差异比对状态</param>
        /// <param name="compareReason">差异比对失败原因</param>
        public FunctionResult<bool> UpdateBimFaceFileCompareStatus(long compareId, string compareTime, string compareStatus, string compareReason)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@CompareId", compareId);
            pc.Add("@CreateTime", compareTime);
            pc.Add("@Status", compareStatus);
            pc.Add("@Reason", compareReason);
            // Keyed only on CompareId. Once Status becomes 'success' or 'failed', the row leaves
            // the status-query queue.
            string strSql = @"UPDATE scgl_Tzxx_BIMCompare SET CreateTime = @CreateTime, Status =@Status, Reason = @Reason WHERE CompareId = @CompareId";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 更新图纸差异比对结果到数据库
        /// </summary>
        /// <param name="compareId">对比Id</param>
        /// <param name="compareResult">差异比对结果</param>
        public FunctionResult<bool> UpdateBimFaceFileCompareResult(long compareId, string compareResult)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@CompareId", compareId);
            pc.Add("@DiffResult", compareResult);
            // A non-null DiffResult takes a successful comparison out of
            // GetBIMFaceTaskForQueryCompareResult.
            string strSql = @"UPDATE scgl_Tzxx_BIMCompare SET DiffResult = @DiffResult WHERE CompareId = @CompareId";
            int result3 = DB.ExecuteNonQuerySql(strSql, pc);
            bool success = result3 > 0;
            return new FunctionResult<bool>() { Result = success, Message = null };
        }

        /// <summary>
        /// 获取TZXX数据用于发起AI审图
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <param name="sclc">送审轮次</param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetTZForAIReview(string xmid, int sclc)
        {
            // Model files of one project round, selected by the stored file name ending in .rvt.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc);
            // The .rvt test reads TzNewFileName here, while the pipeline file queries test
            // TzFileName.
            string strSql = @"SELECT st.TzxxID,st.sclc,st.dtgcID,st.TzFl,st.Sczy_code,st.Sczy,st.Tzlb_code,st.TzNewFileName
FROM   scgl_Tzxx AS st
WHERE  st.sclc = @sclc
       AND st.dtgcID IN (SELECT sx.dtgcID
                         FROM   scgl_xmdtgc AS sx
                         WHERE  sx.xmid = @xmid)
       AND st.TzNewFileName LIKE '%.rvt'";
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSql, pc, "t") };
        }

        /// <summary>
        ///读取专业信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadZyxx(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);

            // Specialties that have a review record with conclusion 70 or 100 for the project.
            // DISTINCT keeps each code once across rounds.
            string strSql = @"
                    SELECT DISTINCT b.Code,b.CodeInfo
                    FROM  scgl_scjlb as a 
                    LEFT JOIN SGTSC_Code as b on a.xmsczy_com = b.Code AND b.CodeType = '审查专业'
                    WHERE a.xmid = @xmid  and a.scr_sf = 0 and (a.scjl = 70 or a.scjl = 100)
                    ORDER BY code";
            // Sorted by specialty code. A review record whose code has no '审查专业' entry gives a row
            // of nulls, shown once because of DISTINCT.
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

        /// <summary>
        /// 创建关联修改申请
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreatGlxx(string xmid, string sclc, List<IDataItem> list)
        {
            string returnId = string.Empty;

            try
            {
                // Only one pending request (Sjzt 0) per project is allowed. When one exists, no
                // row is added, the submit writes nothing, and the call still returns "sucess".
                DataTable dt = GetGlxxByID(xmid);
                if (dt.Rows.Count > 0)
                    returnId = "已存在";
                else
                {
                    dt.Rows.Add(dt.NewRow());
                    DataUtility.ToDataRow(list, dt.Rows[0]);
                    // GlxgjlID and every field set below are written after ToDataRow, so they
                    // override list items of the same names.
                    dt.Rows[0]["GlxgjlID"] = GetGlxgxxId();
                    dt.Rows[0]["xmid"] = xmid;
                    dt.Rows[0]["sclc"] = sclc;
                    dt.Rows[0]["Sclx"] = "施工图审查";
                    // OriScjl is always stored as "100" and Sclx as the fixed review type text,
                    // whatever the list holds.
                    dt.Rows[0]["OriScjl"] = "100";
                    dt.Rows[0]["SqrID"] = WorkUser.LoginID;
                    dt.Rows[0]["SqrXM"] = WorkUser.UserName;
                    dt.Rows[0]["Sqsj"] = DateTime.Now;
                }
                submitChangeGlxgxx(dt);
                return new FunctionResult<string>() { Result = "sucess" };

            }
            catch (Exception ex)
            {
                // Every failure of this method, including a null WorkUser, gets the same fixed
                // prefix plus ex.Message.
                return new FunctionResult<string>(FunctionResultStatus.Failure, "更新承办信息失败：" + ex.Message);
            }
        }

        public int GetGlxgxxId()
        {

            // isnull inside MAX does not cover an empty table. MAX then returns NULL and the
            // method returns 0. Example: with ids 4 and 9 it returns 10.
            string strSQL = "select max(isnull(GlxgjlID,0))+1 from scgl_glxgjlb ";

            // The same SQL runs twice: once to test for an empty result, and once to read the
            // value.
            if (string.IsNullOrWhiteSpace(DB.ExeSqlForString(strSQL, null)))
                return 0;
            else
                return Utilities.ToInt32(DB.ExeSqlForString(strSQL, null));
        }
        public void submitChangeGlxgxx(DataTable dtXmxx)
        {
            string strSQL = "select * from scgl_glxgjlb where 1=2 ";
            DB.Update(strSQL, null, dtXmxx);
        }

        /// <summary>
        /// Only pending requests (Sjzt 0) are returned. CreatGlxx uses the result both as its
        /// duplicate check and, when it is empty, as the table its new row is added to.
        /// </summary>
        public DataTable GetGlxxByID(string xmid)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            string strSql = @"select * from scgl_glxgjlb where xmid=@xmid and Sjzt = 0 and 1=1 ";
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

        public FunctionResult<DataTable> RetrieveList_Glxgxm(string sjdwId, List<IDataItem> list,
            int pageSize, int pageIndex, out int allRecordCount, string sqzt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", sjdwId);

            string strSQL = string.Empty;
            string strOrder = string.Empty;
            allRecordCount = 0;
          
            // "ksq" lists later-round projects the unit can still apply for: no linked-change
            // request, or the latest one is not pending. Any other value lists the unit's
            // submitted requests with a readable approval state, newest first.
            if (sqzt == "ksq")
            {
                // The "ksq" list sorts by xmid, and the submitted list sorts by request time,
                // newest first.
                strOrder = "xmid ";

                // The "ksq" rows add empty Xmsczy, SprXM and Spsj columns, so both lists share
                // those column names.
                strSQL = @"   
SELECT *,'' as Xmsczy,'' as SprXM,'' as Spsj FROM 
(
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
    case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq    
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
	LEFT  JOIN (select a.*  
     from scgl_glxgjlb a  
     where not exists(select 1  
     from scgl_glxgjlb b  
     where b.xmid=a.xmid and b.Xmsczy_com=a.Xmsczy_com and b.sclc=b.sclc and b.Sqsj>a.Sqsj and SJZT <> '0')) as e on a.xmid = e.xmid
    WHERE d.LoginID = @UserId and b.Code not in ('FK','SK')  and c.sclc <> 0 and c.DataState in (10,-20) and a.state = 0 and ( e.xmid is null or e.Sjzt<>0)
    UNION
    SELECT isnull(a.DrawingType,'PDF') as DrawingType,
           isnull(a.DrawingTypeChangeFlag,'') as DrawingTypeChangeFlag, 
           case ISNULL(c.DataState,0) when 0 then '新数据' when 10 then '待设计' when -10 then '退回建设单位' when 20 then '待送审' when -20 then '设计退回' when 40 then '已送审'when -40 then '送审退回' when 100 then '已接审' end as DataStateCN,ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq
    FROM scgl_xmxx as a
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.kcdw_ID = d.qyId
	LEFT  JOIN (select a.*  
     from scgl_glxgjlb a  
     where not exists(select 1  
     from scgl_glxgjlb b  
     where b.xmid=a.xmid and b.Xmsczy_com=a.Xmsczy_com and b.sclc=b.sclc and b.Sqsj>a.Sqsj and SJZT <> '0')) as e on a.xmid = e.xmid
    WHERE d.LoginID = @UserId and b.Code in ('FK','SK') and c.sclc <> 0 and c.DataState in (10,-20) and a.state = 0 and ( e.xmid is null or e.Sjzt<>0)
) as t WHERE 1=1  ";
            }
            else
            {
                strOrder = "sqsj DESC";

                // The submitted list starts from the request table, with scgl_sclc joined without
                // a round filter, so a project appears once per request and per joined round row.
                // Sjzt 0 shows as '待审批', 1 as '已通过', and any other value, null included, as '未通过'.
                strSQL = @"   
SELECT * FROM (
SELECT case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,ISNULL(c.DataState,0) as DataState,
a.xmid,a.xmmc,case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,b.codeInfo,e.SprXM,e.Spsj,
case e.Sjzt when 0 then '待审批' when 1 then '已通过' else '未通过' end as Sjzt,GlxgjlID,e.Xmsczy,c.sclc as sclc_com,e.sqsj
    FROM scgl_glxgjlb as e
    LEFT  JOIN scgl_xmxx as a on a.xmid=e.xmid
    LEFT  JOIN SGTSC_Code   as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT  JOIN scgl_sclc  as c on a.xmid = c.xmid
    LEFT  JOIN kcsjgl_qyjbqkb as d on a.sjdw_ID = d.qyId
    WHERE d.LoginID = @UserId and b.Code not in ('FK','SK')  and c.sclc <> 0 and c.DataState in (10,-20) and a.state = 0
) as t WHERE 1=1";
            }
            DataUtility.GetSearchClause(list, pc, ref strSQL);

            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", strOrder, pageSize, pageIndex, out allRecordCount) };
        }

        /// <summary>
        /// 读取勘察设计内外省任务列表列表
        /// </summary>
        /// <param name="sjdwId">登录人信息</param>
        /// <param name="list">查询条件</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveList_Kcsjryws(string sjdwId, List<IDataItem> list,
            int pageSize, int pageIndex, out int allRecordCount, string sczt)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@UserId", sjdwId);
            string strSQL = string.Empty;
            allRecordCount = 0;
       
            // Projects whose round is closed (state 100, conclusion 70 or 100) with
            // kcsjryCheck_sjzt 80 and wsbsxx_sjzt -20. The user must be either the design unit or
            // the survey unit. The second branch covers normal FJ-type projects with no
            // data-exchange record.
            strSQL = @"   
SELECT * FROM 
(
    SELECT ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.kcsjryCheck_dhyy,
    a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,
    case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,h.LoginID as sjdw,h1.LoginID as kcdw
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid = c.xmid 
	LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc = 0  	
    LEFT JOIN SGTSC_DataExRealation AS e ON a.xmid = e.xmid 
	LEFT JOIN g_User as f on a.kcsjryCheck_jbr=f.UserID
    LEFT JOIN kcsjgl_qyjbqkb as h on a.sjdw_ID = h.qyId 
    LEFT JOIN kcsjgl_qyjbqkb as h1 on a.kcdw_ID = h1.qyId   
    WHERE c.DataState= 100 AND c.sc_sjzt=100 AND (c.scjl=70 OR c.scjl=100) AND a.schg_cssjzt=100 AND a.state = 0
    AND (a.gclb_com in ('FK','JC','JK','SK') or a.gczlb_com='29' or a.sfbgxm='1') and a.kcsjryCheck_sjzt=80 and a.wsbsxx_sjzt=-20
	union
	SELECT ISNULL(c.DataState,0) as DataState,case c.sclc when 0 then '一审' else '复审第'+ cast(c.sclc as varchar)+'轮' end as sclc,a.kcsjryCheck_dhyy,
    a.xmid,case when a.Isexempt='1' then a.bjbh_guid ELSE a.bjbh END as bjbh,c.sclc as sclc_com,a.xmmc,a.jsdw_mc,a.sjdw_mc,a.kcdw_mc,
    case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End  AS gclb,a.xmdz,a.gclb_com,CONVERT(varchar(16),c.sj_ksrq,120) sj_ksrq,h.LoginID as sjdw,h1.LoginID as kcdw
    FROM scgl_xmxx as a
    LEFT JOIN SGTSC_Code as b on a.gclb_com = b.Code and b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc as c on a.xmid = c.xmid 
	LEFT JOIN scgl_sclc AS d on a.xmid = d.xmid and d.sclc = 0  	
    LEFT JOIN SGTSC_DataExRealation AS e ON a.xmid = e.xmid 
	LEFT JOIN g_User as f on a.kcsjryCheck_jbr=f.UserID
    LEFT JOIN kcsjgl_qyjbqkb as h on a.sjdw_ID = h.qyId 
    LEFT JOIN kcsjgl_qyjbqkb as h1 on a.kcdw_ID = h1.qyId 
    WHERE c.DataState= 100  AND c.sc_sjzt=100 AND (c.scjl=70 or c.scjl=100)  AND a.schg_cssjzt=100  AND a.state = 0
    and A.gczlb_com!='29' AND a.sfbgxm='0' and e.xmid is null and a.kcsjryCheck_sjzt=80 and a.wsbsxx_sjzt=-20 
) as t WHERE (kcdw = @UserId or sjdw = @UserId) ";

            DataUtility.GetSearchClause(list, pc, ref strSQL);

            // Sorted by xmid. scgl_sclc is joined without a round filter, so each qualifying round
            // of a project gives its own row.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", "xmid", pageSize, pageIndex, out allRecordCount) };
        }

        /// <summary>
        /// 读取专业分图纸清单
        /// </summary>
        public FunctionResult<DataTable> ReadSczylx(string gclb_com, string sclc, string dtgcId, int pageSize, int pageIndex, out int allRecordCount)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@gclb_com", gclb_com);
            pc.Add("@sclc", sclc);
            pc.Add("@dtgcId", dtgcId);
            // A tree for a building. Header rows are the five specialty codes 401 to 405 of the
            // project type, with the code used as id. File rows are .njm drawings at DataState 10.
            // A file's id is TzxxID followed by the round, so TzxxID 12 in round 1 gives "121".
            string strSQL = @"
SELECT * FROM 
(
            select a.Code as sczy_code,a.CodeInfo as sczy,
            a.Code as id,'' as wjdx,@sclc as sclc,'' as sclc_com,a.CodeInfo as TzFileName,'' as TzxxId,'' as _parentId,'' as njmsczy,'' as njmMd5  from 
            sgtsc_code as a 
            where a.CodeType='审查专业'
            and a.ParentCode=@gclb_com and a.Code in ('401','402','403','404','405')
            union 
            select sczy_code,sczy,
            (convert(varchar(30),TzxxID)+''+convert(varchar(30),sclc)) as id,wjdx,sclc,case sclc when 0 then '一审' else '复审第'+ cast(sclc as varchar)+'轮' end as sclc_com,TzFileName,TzxxId,dbo.[func_GetParentId](sczy_code,TzxxID,sclc) as _parentId,njmsczy,njmMd5  from 
            scgl_tzxx 
            where dtgcId=@dtgcId and DataState=10 and TzFileName like '%.njm'
) as t WHERE 1=1";

            // Paged by sczy_code, so each header row sorts next to its files, though a page
            // boundary can fall between them. Header rows echo @sclc, while file rows carry their
            // own round.
            return new FunctionResult<DataTable>() { Result = DB.ExeSqlForDataTable(strSQL, pc, "t", "sczy_code", pageSize, pageIndex, out allRecordCount) };
        }



        /// <summary>
        /// 读取单体工程信息
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        public DataTable ReadDtgcxx(string dtgcId)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@dtgcId", dtgcId);

            string strSql = @"select * from scgl_xmdtgc where dtgcId=@dtgcId ";
            // Returns every column of the building row. An unknown id gives an empty table.
            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

        public DataTable ReadBIMTzxx(string dtgcId, string sclc, string njmsczy)
        {
            // Only rows at DataState 10 count. Rows set to 0 by UpdateBIMTzxxState are skipped.
            string strSql = @"select * from scgl_Tzxx where  DataState=10 and dtgcId=@dtgcId and sclc=@sclc and njmsczy=@njmsczy";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@dtgcId", dtgcId);
            pc.Add("@sclc", sclc);
            pc.Add("@njmsczy", njmsczy);

            return DB.ExeSqlForDataTable(strSql, pc, "dt");
        }

        public FunctionResult<string> CreateBIMTzxx(List<IDataItem> list)
        {
            string returnId = string.Empty;

            try
            {

                // Same add-row order as CreateXmHtba, against scgl_Tzxx.
                DataTable dt = GetSchemaBIMTzxx();
                dt.Rows.Add(dt.NewRow());
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // A tzxxId from the caller is kept, which lets a drawing be added to a new round
                // under the same id. The id is generated as MAX+1 only when the item is missing or
                // empty.
                if (!DataUtility.ExistsDataItem(list, "tzxxId") || string.IsNullOrEmpty(DataUtility.GetDataItem(list, "tzxxId").ItemData))
                {
                    dt.Rows[0]["tzxxId"] = GetBIMTzxxID();
                }
                SubmitBIMTzxx(dt);
                // Returns the tzxxId that was kept or generated, as text.
                return new FunctionResult<string>() { Result = Utilities.ToString2(dt.Rows[0]["tzxxId"]) };

            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failure, "新增BIM图纸信息失败：" + ex.Message);
            }
        }

        public DataTable GetSchemaBIMTzxx()
        {
            string strSQL = "select * from scgl_Tzxx where 1=2";

            return DB.ExeSqlForDataTable(strSQL, null, "dt");
        }
        public string GetBIMTzxxID()
        {


            // ISNULL gives 1 for an empty table. Otherwise the result is one above the largest
            // tzxxId across all rounds.
            string strSql = @" SELECT ISNULL(MAX(tzxxId), 0) + 1 FROM scgl_Tzxx ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(strSql, pc);
        }

        public void SubmitBIMTzxx(DataTable dt)
        {
            string strSQL = "select * from scgl_Tzxx where 1=2";
            DB.Update(strSQL, null, dt);
        }

        /// <summary>
        /// Removes the row for one round only. Returns the number of rows deleted.
        /// </summary>
        public Int32 DeleteBIMTzxx(string tzxxId,string sclc)
        {
            // Hard delete of one round's row. Rows of other rounds with the same tzxxId stay.
            string strSql = "DELETE FROM scgl_Tzxx where tzxxId=@tzxxId and sclc=@sclc ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@sclc", sclc);



            // Returns 0 when no row matched.
            return DB.ExecuteNonQuerySql(strSql, pc);
        }

        /// <summary>
        /// 将BIM图纸状态置为0
        /// </summary>
        /// <param name="tzxxId"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public Int32 UpdateBIMTzxxState(string tzxxId, string sclc)
        {

            // Unlike DeleteBIMTzxx, the row stays in the table. Readers that require DataState 10,
            // such as ReadBIMTzxx and ReadSczylx, skip it.
            string strSql = "update scgl_Tzxx set DataState=0 where tzxxId=@tzxxId and sclc=@sclc ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            pc.Add("@sclc", sclc);

            // Returns the number of rows changed, 0 when none matched.
            return DB.ExecuteNonQuerySql(strSql, pc);
        }
    }
}
