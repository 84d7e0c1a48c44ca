/*
 * Reads review data as DataTables: each method builds SQL text, binds its arguments in a fresh
 * SqlParameterCollection from the DB property and passes both to a DB.ExeSql call, and every
 * statement here is a SELECT. Lookups on SGTSC_Code feed specialty and category lists, and two
 * methods build fixed one-row tables in the same Code/CodeInfo shape without touching DB. The
 * scgl_Tzxx queries pick, per TzxxID, the latest round, the latest round before a given one, or
 * exactly one round. They prefix names with a round label, plus ★ or ☆ when scgl_scyjb rows exist.
 * Several let DataUtility.GetSearchClause extend a trailing "where 1 = 1" before any order by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;

using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// Holds no state besides DB, and each method creates its own parameter collection, so methods
    /// can be called in any order and none depends on an earlier call.
    /// </summary>
    public class Tzxx_DAL
    {
        /// <summary>
        /// Must be assigned before any querying method runs; while DB is null, the first
        /// DB.CreateSqlParameterCollection() call throws NullReferenceException. ReadSczyxx_Zx and
        /// ReadTzlbxx_Zx are the only methods that never read it.
        /// </summary>
        public DBOperator DB
        {
            get;
            set;
        }


        /// <summary>
        /// Returns every column of the project row; this is empty when the id is unknown.
        /// </summary>
        public DataTable ReadXmxx(string xmid)
        {
            string sql = " SELECT *  FROM  scgl_xmxx WHERE xmid = @xmid";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        public string GetXmidbyDtgcId(string dtgcId)
        {
            string sql = " SELECT xmid FROM scgl_xmdtgc where dtgcID = @dtgcId ";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);

            // Returns the project id of one sub-building, using whatever the DB helper returns
            // when there is no row.
            return DB.ExeSqlForString(sql, dbParameterCollection);
        }

        /// <summary>
        /// Gives one row per scgl_xmdtgc row with this id. gczlb_com comes from scgl_xmdtgc itself,
        /// while gclb_com and xmid come from scgl_xmxx, so the LEFT JOIN leaves those two NULL when
        /// the project row is absent.
        /// </summary>
        public DataTable ReadGclbByDtgcId(string dtgcId)
        {
            string sql = @" 
SELECT b.gclb_com,a.gczlb_com,b.xmid FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx as b on a.xmid = b.xmid
WHERE a.dtgcID = @dtgcId ";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "t");
        }

        /// <summary>
        /// Unlike ReadGclbByDtgcId, both category columns here come from scgl_xmxx. The test on
        /// b.xmid rejects the NULLs a LEFT JOIN would add, so the join acts as an inner one and the
        /// result is one row per non-BIM sub-building of the project.
        /// </summary>
        public DataTable ReadGclbByXmid(string xmid)
        {
            // BIM sub-buildings are excluded; a NULL flag counts as non-BIM.
            string sql = @" 
SELECT a.dtgcID,b.gclb_com,b.gczlb_com FROM scgl_xmdtgc as a
LEFT JOIN scgl_xmxx as b on a.xmid = b.xmid
WHERE b.xmid = @xmid and isnull(a.dtgc_sfBIM,0)=0 ";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmid", xmid);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "t");
        }

        /// <summary>
        /// Returns every scgl_sclc row of the project, with the display label in sclc and the raw
        /// number in sclc_com; for sclc 2 the label is '复审第2轮信息'. There is no order by, so rounds
        /// come back in whatever order the database gives.
        /// </summary>
        public DataTable GetSclcDataTable(string xmid, string dtgcId)
        {
            // Round 0 is labelled as the first review; other rounds get "复审第N轮" with N as a plain
            // number.
            string sql = @" 
SELECT  case a.sclc when 0 then '一审信息' else '复审第'+ cast(a.sclc as varchar)+'轮信息' end as sclc,a.sclc as sclc_com,a.scjl,a.sc_sjzt
FROM scgl_sclc as a
WHERE xmid =@xmid ";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmid", xmid);
            DataTable dt1 = DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
            return dt1;
        }

        public DataTable ReadSczyxx_Zx()
        {
            // A fixed one-row table with the same Code/CodeInfo shape as the database lookups, so
            // callers can bind either one.
            DataTable dt = new DataTable();

            DataColumn dc_code = new DataColumn("Code", typeof(String));
            DataColumn dc_codeinfo = new DataColumn("CodeInfo", typeof(String));

            dt.Columns.Add(dc_code);
            dt.Columns.Add(dc_codeinfo);
            DataRow dr = dt.NewRow();
            dr["Code"] = "1001";
            dr["CodeInfo"] = "专项";
            dt.Rows.Add(dr);
            return dt;
        }



        /// <summary>
        /// Both branches restrict rows to ParentCode = gclb. A null or empty gczlb_com drops the
        /// subtype test and returns every specialty under that parent.
        /// </summary>
        public DataTable ReadSczyxx(string gclb,string gczlb_com)
        {
            string sql = string.Empty;
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@gclb", gclb);
            if (!string.IsNullOrEmpty(gczlb_com))
            {
                // When Code holds no '0', CharIndex returns 0 and SUBSTRING starts at -1 with
                // length 1, which yields an empty string, so such a row never matches a non-empty
                // @gczlb_com.
                dbParameterCollection.Add("@gczlb_com", gczlb_com);
                // The one character before the first '0' in Code is compared with @gczlb_com. With
                // "1001", CharIndex gives 2, so the character compared is '1'.
                sql = @" select Code,CodeInfo from SGTSC_Code where CodeType = '审查专业' and ParentCode =@gclb and SUBSTRING(Code,CharIndex('0',Code)-1,1) =@gczlb_com ";
            }
            else
            {
                sql = @" select Code,CodeInfo from SGTSC_Code where CodeType = '审查专业' and ParentCode =@gclb  ";
            }
            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// ParentCode is not tested, so specialties under every parent are searched and the full
        /// code row comes back sorted by Code. A null or empty gczlb_com leaves the collection
        /// empty and returns all specialties.
        /// </summary>
        public DataTable ReadSczyxx(string gczlb_com)
        {
            string sql = string.Empty;
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            if (!string.IsNullOrEmpty(gczlb_com))
            {
                dbParameterCollection.Add("@gczlb_com", gczlb_com);
                // Here the subtype is the first character of Code, unlike the overload above,
                // which takes the character before the first '0'.
                sql = @" select ParentCodeType,ParentCode,CodeType,Code,CodeInfo,CodeDesc,OrderID from SGTSC_Code where CodeType = '审查专业'  and SUBSTRING(Code,1,1) =@gczlb_com order by Code asc
 ";
            }
            else
            {
                sql = @" select ParentCodeType,ParentCode,CodeType,Code,CodeInfo,CodeDesc,OrderID from SGTSC_Code where CodeType = '审查专业'  order by Code asc
 ";
            }
            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        

        /// <summary>
        /// CodeInfo is matched exactly, so only the entry named 绿色设计 under parent gclb is returned,
        /// and the table is empty when that parent has none.
        /// </summary>
        public DataTable ReadSczyLS(string gclb)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@gclb", gclb);
            string sql = @"
select Code,CodeInfo from SGTSC_Code where CodeType = '审查专业' and CodeInfo='绿色设计' and ParentCode =@gclb  ";

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// The list comes from scgl_Tzxx rows rather than SGTSC_Code, so it holds only
        /// specialty/category pairs already stored on some file row, across every Tzfl value;
        /// DISTINCT folds repeats into one row.
        /// </summary>
        public DataTable ReadClxx()
        {
            string sql = string.Empty;
            // No value is bound, but the helper call takes a collection, so an empty one is
            // passed.
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            sql = @" select distinct Sczy_code,Sczy,Tzlb_code,Tzlb from scgl_Tzxx where Sczy = '材料信息' and Tzlb ='住建回复意见书' ";

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");


        }

        /// <summary>
        /// Same distinct list as the parameterless overload, narrowed to one Tzfl and a
        /// caller-chosen Tzlb; Tzfl is compared with whatever text sclx.ToString() produces.
        /// </summary>
        public DataTable ReadClxx(Sclx sclx, string tzlb)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@TzFl", sclx.ToString());
            dbParameterCollection.Add("@tzlb", tzlb);
            string sql = @" select distinct Sczy_code,Sczy,Tzlb_code,Tzlb from scgl_Tzxx where Tzfl=@TzFl and Sczy = '材料信息' and Tzlb =@tzlb ";

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");


        }
        public DataTable ReadTzlbxx_Zx()
        {
            // A fixed single category in the Code/CodeInfo shape returned by ReadTzlbxx.
            DataTable dt = new DataTable();

            DataColumn dc_code = new DataColumn("Code", typeof(String));
            DataColumn dc_codeinfo = new DataColumn("CodeInfo", typeof(String));

            dt.Columns.Add(dc_code);
            dt.Columns.Add(dc_codeinfo);
            DataRow dr = dt.NewRow();
            dr["Code"] = "100101";
            dr["CodeInfo"] = "专项图纸";
            dt.Rows.Add(dr);
            return dt;
        }

        /// <summary>
        /// Returns the categories whose ParentCode equals zybh, sorted by OrderID; an unknown zybh
        /// gives an empty table.
        /// </summary>
        public DataTable ReadTzlbxx(string zybh)
        {
            string sql = @" select Code,CodeInfo from SGTSC_CODE where CodeType = '图纸类别'  and ParentCode = @zybh  order by OrderID";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@zybh", zybh);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// Returns every category row with all its code columns, across all parents. There is no
        /// order by, so row order is left to the database.
        /// </summary>
        public DataTable ReadTzlbxx()
        {
            string sql = @" select ParentCodeType,ParentCode,CodeType,Code,CodeInfo,CodeDesc,OrderID from SGTSC_CODE where CodeType = '图纸类别' ";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        public DataTable ReadHgTzlbxx()
        {
            // Leaves out the original approved drawings, the original main-body categories and
            // calculation sheets.
            string sql = @" select ParentCodeType,ParentCode,CodeType,Code,CodeInfo,CodeDesc,OrderID from SGTSC_CODE where CodeType = '图纸类别' and CodeInfo <> '原审查合格图纸' and CodeInfo not like '%原主体%' and CodeInfo not like '%计算书%' ";
            // As in the parameterless ReadTzlbxx, no parent filter and no order by apply, so the
            // exclusions are the only difference.
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// With Isjrjss false, the query is identical to ReadTzlbxx(zybh).
        /// </summary>
        public DataTable ReadTzlbxx(string zybh, bool Isjrjss)
        {
            string sql = string.Empty;
            // When true, categories whose name contains 计算书 are left out.
            if (Isjrjss)
            {
                sql = @" select Code,CodeInfo from SGTSC_CODE where CodeType = '图纸类别' and CodeInfo not like '%计算书%'  and ParentCode = @zybh  order by OrderID";
            }
            else
            {
                sql = @" select Code,CodeInfo from SGTSC_CODE where CodeType = '图纸类别'  and ParentCode = @zybh  order by OrderID";
            }

            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@zybh", zybh);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// The subquery takes every dtgcID of the project, BIM ones included, and rows with any
        /// Datastate count. With sclc_com "3" rounds 3 and 2 are checked; with "0" rounds 0 and -1
        /// are checked.
        /// </summary>
        public bool IsHfyjs(string xmid, string sclc_com)
        {
            bool istrue = false;
            string sql = @"   
SELECT TzxxID FROM  scgl_Tzxx WHERE dtgcID in 
(SELECT dtgcID FROM  scgl_xmdtgc WHERE xmid=@xmid) and sclc in (@sclc_com,@sclc_com-1) and Sczy_code='1201' ";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmid", xmid);
            dbParameterCollection.Add("@sclc_com", sclc_com);
            DataTable dt = DB.ExeSqlForDataTable(sql, dbParameterCollection, "t");
            // True as soon as any drawing under the project carries specialty code 1201 in this
            // round or the one before.
            if (dt.Rows.Count > 0)
            {
                istrue = true;
            }
            return istrue;
        }

        public DataTable ReadTzxx_lc(List<IDataItem> list, string dtgcId, string sclc_com)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);
            dbParameterCollection.Add("@sclc", sclc_com);
            // For each drawing, this takes the latest round strictly before @sclc, so a drawing
            // last uploaded in round 1 still shows when round 3 is opened.
            string sql = @" 
select tt.* from (
    select 1 as NodeLevel,a.TzxxID,a.sclc,a.dtgcID,a1.isExistYj,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName,
			case when a.sclc= 0 and e.Isexempt=0 then ISNULL(Yjtb,'')+'(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) when a.sclc= 0 and e.Isexempt=1 then ISNULL(Yjtb,'')+'(原备案图)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		when  a.sclc <> 0 and e.Isexempt=1 then ISNULL(Yjtb,'')+'(抽查修改第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		else ISNULL(Yjtb,'')+'(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,SUBSTRING(a.TzFileName,1,3) as id,a.isRF,a.isXF
        ,isnull(a.BIMFaceFileId,'') AS BIMFaceFileId  
    from scgl_Tzxx as a
    inner join 
    (
        select MAX(a.sclc) as sclc,a.TzxxID
        from scgl_Tzxx as a
        where a.dtgcID = @dtgcId and a.sclc < @sclc and a.Datastate<>-1
        GROUP BY TzxxID
    ) as  b on a.sclc = b.sclc and a.TzxxID = b.TzxxID
    left join 
    (
	    select d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj,case d.yjs when 0 then '' else '★' end as Yjtb from 
	    (
	        select c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
	        left join scgl_scjlb as b on a.scjlbID = b.scjlbID
	        left join scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
	        Group by c.TzxxID,b.sclc
	    ) as d
    ) as a1 on a.TzxxID = a1.TzxxID and a.sclc = a1.sclc
    inner join 
    (
		select dtgcID,Isexempt from  scgl_xmdtgc  as a
		left join scgl_xmxx as b on a.xmid=b.xmid	
    ) as e on a.dtgcID=e.dtgcID
) as tt where 1 = 1
";
            // Extra filters are appended after "where 1 = 1", so they must refer to the tt alias
            // columns; the order by is added only after them.
            DataUtility.GetSearchClause(list, dbParameterCollection, ref sql);
            // id is the first three characters of TzFileName, so files sort by that filename
            // prefix before TzxxID and round.
            sql += " order by tt.id,tt.TzxxID,tt.sclc ";
            // The label takes its prefix from the round and e.Isexempt. Round 0 gives (一审) or
            // (原备案图), and later rounds give (复审第…轮) or (抽查修改第…轮), with ★ in front when that round
            // has comments. When Isexempt is NULL no when matches, and the else branch labels even
            // round 0 as 复审. The last four characters of TzFileName are dropped, so "A01 plan.dwg"
            // becomes "A01 plan". A name shorter than four characters makes the SUBSTRING length
            // negative, and SQL Server raises an error.
            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }



        /// <summary>
        /// Builds the level-2 list (NodeLevel 2) for one sub-building and round. It uses the same
        /// round labels as ReadTzxx_lc but without the ★ prefix, and has no order by, so row order
        /// is left to the database.
        /// </summary>
        public DataTable ReadChildData_lc(List<IDataItem> list, string dtgcId, string sclc_com)
        {

            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);
            dbParameterCollection.Add("@sclc", sclc_com);

            // This is the level-2 list: only files uploaded in exactly round @sclc, with isExistYj
            // forced to 0 when no comment exists.
            string sql = @" 
select tt.* from (
    select 2 as NodeLevel,ISNULL(a1.isExistYj,0) as isExistYj,a.TzxxID,a.sclc,a.dtgcID,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName,case when a.sclc =0 and e.Isexempt=0 then '(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) when a.sclc= 0 and e.Isexempt=1 then '(原备案图)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		when  a.sclc <> 0 and e.Isexempt=1 then '(抽查修改第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		  else  '(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,a.isXF,a.isRF,isnull(a.BIMFaceFileId,'') AS BIMFaceFileId  
    from scgl_Tzxx as a
    left join 
    (
	    select d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj from 
	    (
	        select c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
	        left join scgl_scjlb as b on a.scjlbID = b.scjlbID
	        left join scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
	        Group by c.TzxxID,b.sclc
	    ) as d
    ) as a1 on a.TzxxID = a1.TzxxID and a.sclc = a1.sclc
    inner join 
    (
		select dtgcID,Isexempt from  scgl_xmdtgc  as a
		left join scgl_xmxx as b on a.xmid=b.xmid	
    ) as e on a.dtgcID=e.dtgcID
    where a.dtgcID = @dtgcID and a.sclc = @sclc and  a.Datastate<>-1  
) as tt where 1 = 1 
";
            // Filters from the list must name tt columns, which here include NodeLevel, isExistYj
            // and the labelled TzFileName.
            DataUtility.GetSearchClause(list, dbParameterCollection, ref sql);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// This overload selects no BIMFaceFileId, so its rows have one column fewer than the
        /// three-argument version; a caller that reads that column must use the other overload.
        /// </summary>
        public DataTable ReadChildData_lc(List<IDataItem> list, string dtgcId, string tzxxId, string sclc_com)
        {

            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@TzxxID",tzxxId);
            dbParameterCollection.Add("@dtgcId", dtgcId);
            dbParameterCollection.Add("@sclc", sclc_com);

            // Same query as the one above, narrowed to one TzxxID in the outer where.
            string sql = @" 
select tt.* from (
    select 2 as NodeLevel,ISNULL(a1.isExistYj,0) as isExistYj,a.TzxxID,a.sclc,a.dtgcID,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName,    case when a.sclc =0 and e.Isexempt=0 then '(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) when a.sclc= 0 and e.Isexempt=1 then '(原备案图)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		when  a.sclc <> 0 and e.Isexempt=1 then '(抽查修改第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		  else  '(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,a.isXF,a.isRF
    from scgl_Tzxx as a
    left join 
    (
	    select d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj from 
	    (
	        select c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
	        left join scgl_scjlb as b on a.scjlbID = b.scjlbID
	        left join scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
	        Group by c.TzxxID,b.sclc
	    ) as d
    ) as a1 on a.TzxxID = a1.TzxxID and a.sclc = a1.sclc
    inner join 
    (
		select dtgcID,Isexempt from  scgl_xmdtgc  as a
		left join scgl_xmxx as b on a.xmid=b.xmid	
    ) as e on a.dtgcID=e.dtgcID
    where a.dtgcID = @dtgcID and a.sclc = @sclc and  a.Datastate<>-1  
) as tt where 1 = 1 and TzxxID = @TzxxID
";
            // Search filters are appended after the TzxxID test, so the single-file restriction
            // holds whatever the list adds.
            DataUtility.GetSearchClause(list, dbParameterCollection, ref sql);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        public DataTable GetBlxzData(List<IDataItem> list, string dtgcId, string sclc)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);
            dbParameterCollection.Add("@sclc", sclc);
            // These are files first uploaded in round @sclc: rows that have an earlier round for
            // the same TzxxID are excluded by the NOT IN subquery.
            string sql = @" 
select tt.* from (
    select 2 as NodeLevel,ISNULL(a1.isExistYj,0) as isExistYj,SUBSTRING(a.TzFileName,1,3) as id,a.* from scgl_Tzxx as a
    left join 
    (
	    select d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj from 
	    (
	        select c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
	        left join scgl_scjlb as b on a.scjlbID = b.scjlbID
	        left join scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
	        Group by c.TzxxID,b.sclc
	    ) as d
    ) as a1 on a.TzxxID = a1.TzxxID and a.sclc = a1.sclc
    where a.dtgcID = @dtgcId and a.sclc = @sclc and  a.Datastate<>-1  
    and a.TzxxID not in
	(
		select a.TzxxID from scgl_Tzxx as a
		inner join 
		(
			select MAX(a.sclc) as sclc,a.TzxxID
			from scgl_Tzxx as a
			where a.dtgcID = @dtgcId and a.sclc < @sclc and a.Datastate<>-1
			GROUP BY TzxxID
		) as  b on a.sclc = b.sclc and a.TzxxID = b.TzxxID
	)
) as tt where 1 = 1 
";
            DataUtility.GetSearchClause(list, dbParameterCollection, ref sql);
            // Uses the same sort keys as ReadTzxx_lc, so level-1 and level-2 lists order files
            // alike: by name prefix, then TzxxID, then round.
            sql += " order by tt.id,tt.TzxxID,tt.sclc ";
            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }



        /// <summary>
        /// The first half returns only round-0 rows, because its where fixes a.sclc = 0. For a
        /// TzxxID with rows only in rounds 1 and 2, the second half yields one identical '空' row
        /// per stored row. UNION without ALL folds these into a single placeholder with id = TzxxID
        /// and sclc 0, and ORDER BY id,sclc then keeps each file's entries together.
        /// </summary>
        public DataTable ReadTzxx(string dtgcId, string tzfl, string sczy_com, string tzlb_com)
        {
            // @tzlb_code and @sczy_code must both be given; tzfl is taken but not used in the
            // query.
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);
            dbParameterCollection.Add("@sczy_code", sczy_com);
            dbParameterCollection.Add("@tzlb_code", tzlb_com);
            // The second half of the UNION adds a "空" row with sclc 0 for each drawing that has no
            // first-round file, so every drawing gets a round-0 entry. When a drawing has
            // comments, the edited file replaces the new file.
            string sql = @" 
SELECT  case a1.isExistYj when 1 then a.TzEditFileName else a.TzNewFileName end as TzNewFileName,a.sclc,a.TzxxID as id,
        case a.sclc when 0 then ISNULL(Yjtb,'')+'(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) else ISNULL(Yjtb,'')+'(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as title,a.isXF,a.isRF
FROM scgl_Tzxx as a
LEFT JOIN 
(
    SELECT d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj,case d.yjs when 0 then '' else '★' end as Yjtb from 
    (
        SELECT c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
        LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
        LEFT JOIN scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
        GROUP BY c.TzxxID,b.sclc
    ) as d
) as a1 on a.TzxxID = a1.TzxxID and a.sclc = a1.sclc
WHERE a.Datastate<>-1 and a.sclc = 0 and  a.dtgcID =@dtgcId  and a.Sczy_code =@sczy_code and a.Tzlb_code=@tzlb_code
UNION
SELECT '' as TzNewFileName,0 as sclc,TzxxID as id,'空'  as title ,'' as isXF,'' as isRF 
FROM  scgl_Tzxx
WHERE Datastate<>-1 and  dtgcID =@dtgcId  and Sczy_code =@sczy_code and Tzlb_code=@tzlb_code
and TzxxID not in 
( 
SELECT TzxxID FROM scgl_Tzxx
WHERE Datastate<>-1 and sclc = 0 and  dtgcID =@dtgcId  and Sczy_code =@sczy_code and Tzlb_code=@tzlb_code
)
ORDER BY id,sclc
";

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");



        }

        /// <summary>
        /// Takes the latest round of each drawing across the project's non-BIM sub-buildings and
        /// turns NULL values of the three *_sfytt flags into 0. Only the MAX subquery tests dtgcID;
        /// the outer row is matched by TzxxID and round alone. The 作废 test runs on the label plus
        /// the name without its last four characters, so 作废 lying only within those dropped
        /// characters is not caught.
        /// </summary>
        public DataTable ReadTzxx_Signature(string xmid)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmid", xmid);
            // For each drawing in the project's non-BIM sub-buildings, the latest round is taken;
            // deleted rows are not filtered here.
            string sql = @" 
select tt.* from (
    select 1 as NodeLevel,a.TzxxID,a.sclc,a.dtgcID,ISNULL(a.sgtsc_sfytt,0) as sgtsc_sfytt,ISNULL(a.xfsc_sfytt,0) as xfsc_sfytt,ISNULL(a.rfsc_sfytt,0) as rfsc_sfytt,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName
        ,case a.sclc when 0 then '(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) else '(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,a.isRF,a.isXF
        ,isnull(a.BIMFaceFileId,'') AS BIMFaceFileId  
     from scgl_Tzxx as a
    inner join 
    (
        select MAX(sclc) as sclc,TzxxID from scgl_Tzxx
        where dtgcID in (select dtgcID from scgl_xmdtgc where xmid = @xmid and isnull(dtgc_sfBIM,0)=0 )
        group by TzxxID
    ) as b on a.TzxxID = b.TzxxID and a.sclc = b.sclc

";
            // The closing parenthesis of the derived table is added here, so this filter applies
            // to the computed TzFileName, which includes the round prefix.
            sql += " ) as tt where TzFileName not like '%作废%' and 1 = 1";
            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");


        }


        /// <summary>
        /// Unlike ReadTzxx_Signature, the 作废 filter here tests the stored TzFileName, and rows with
        /// Datastate -1 are not excluded. SELECT * returns every scgl_Tzxx column plus sclc_com and
        /// a second TzxxID from the derived table. The WHERE on b.dtgcID discards the NULLs a LEFT
        /// JOIN would add, so that join acts as an inner one.
        /// </summary>
        public DataTable ReadGzTzxxByDtgcID(string dtgcID)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcID", dtgcID);
            // Latest round per drawing for one non-BIM sub-building. The join exposes sclc_com
            // next to the table's own sclc.
            string sql = @" 
SELECT * FROM scgl_Tzxx as a
INNER JOIN  
(
    SELECT MAX(a.sclc) as sclc_com,a.TzxxID from scgl_Tzxx as a
    LEFT JOIN scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    WHERE b.dtgcID = @dtgcId and ISNULL(b.dtgc_sfBIM,0)=0
    GROUP BY a.TzxxID
) as b on a.TzxxID = b.TzxxID and a.sclc = b.sclc_com 
where TzFileName not like '%作废%' and 1 = 1";
            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }


        /// <summary>
        /// Reads one file's row for a single round, and swaps in TzEditFileName for TzNewFileName
        /// when that round has comments.
        /// </summary>
        public DataTable ReadChildData(string tzxxID, string sclc)
        {
            // The caller passes the round it already has; this reads the next round, so "2" looks
            // up sclc 3.
            int sclc_com = Bigdesk8.Utilities.ToInt32(sclc) + 1;
            
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@tzxxID", tzxxID);
            dbParameterCollection.Add("@sclc", sclc_com);
            string sql = @"
SELECT case a1.isExistYj when 1 then a.TzEditFileName else a.TzNewFileName end as TzNewFileName,a.TzxxID  as id,a.sclc,
	case a.sclc when 0 then ISNULL(Yjtb,'')+'(一审)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) else ISNULL(Yjtb,'')+'(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as title,a.isRF,a.isXF 
FROM scgl_Tzxx as a
LEFT JOIN 
(
    SELECT d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj,case d.yjs when 0 then '' else '★' end as Yjtb from 
    (
        SELECT c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
        LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
        LEFT JOIN scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
        GROUP BY c.TzxxID,b.sclc
    ) as d
) as a1 on a.TzxxID = a1.TzxxID and a.sclc = a1.sclc
WHERE a.TzxxID = @tzxxID and a.sclc = @sclc "; 
            DataTable dt = DB.ExeSqlForDataTable(sql, dbParameterCollection, "t");
            // When the next round has no row for this drawing, a placeholder "空" row is added, but
            // only if a later round than that one exists, so the tree shows a gap rather than
            // ending early.
            if (dt.Rows.Count==0)
            {
                // With rows at rounds 0, 1 and 3: passing "0" finds round 1 and returns it.
                // Passing "1" finds no round 2, but round 3 exists, so a '空' row with sclc 2 is
                // added. Passing "3" finds no round 4 and nothing later, so the table stays empty.
                SqlParameterCollection dbParameterCollection1 = DB.CreateSqlParameterCollection();
                dbParameterCollection1.Add("@tzxxID", tzxxID); 
                dbParameterCollection1.Add("@sclc", sclc_com);
                string sql1 = @"
SELECT t.TzxxID
FROM scgl_Tzxx as t
WHERE TzxxID = @tzxxID and sclc > @sclc";
                DataTable dt1 = DB.ExeSqlForDataTable(sql1, dbParameterCollection1, "dt");
                if (dt1.Rows.Count>0)
                {
                    // The placeholder uses the schema of the first query's table, so its column
                    // names must match the select list above.
                    DataRow dr = dt.NewRow();
                    dr["id"] = tzxxID;
                    dr["sclc"] = sclc_com;
                    dr["title"] = "空";
                    dr["TzNewFileName"] = "";
                    // isRF and isXF are not assigned, so the placeholder carries DBNull in those
                    // columns.
                    dt.Rows.Add(dr);
                }

                
            }
            return dt;
        }

        /// <summary>
        /// Unlike ReadTzxx_lc, there is no upper bound on the round: each drawing of the
        /// sub-building shows its newest non-deleted row, with the same Isexempt-based labels.
        /// Comment counts in a1 are limited to this sub-building before grouping. The WHERE on
        /// c.dtgcID makes the LEFT JOIN to scgl_xmdtgc act as an inner one.
        /// </summary>
        public DataTable ReadAllTzxxByDtgcId(List<IDataItem> list, string dtgcID)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcID", dtgcID);
            // Comment-marked names here use ☆, while the other queries use ★.
            string sql = @" 
SELECT tt.* FROM (
      select 1 as NodeLevel,a.TzxxID,a.sclc,a.dtgcID,a1.isExistYj,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName,
			case when a.sclc= 0 and e.Isexempt=0 then ISNULL(Yjtb,'')+'(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) when a.sclc= 0 and e.Isexempt=1 then ISNULL(Yjtb,'')+'(原备案图)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		when  a.sclc <> 0 and e.Isexempt=1 then ISNULL(Yjtb,'')+'(抽查修改第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4)
		else ISNULL(Yjtb,'')+'(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,SUBSTRING(a.TzFileName,1,3) as id,a.isRF,a.isXF
        ,isnull(a.BIMFaceFileId,'') AS BIMFaceFileId  
    from scgl_Tzxx as a
    INNER JOIN 
    (
        select MAX(a.sclc) as sclc,a.TzxxID
        from scgl_Tzxx as a
        LEFT JOIN scgl_xmdtgc as b on a.dtgcID=b.dtgcID
        where b.dtgcID = @dtgcID and a.Datastate<>-1
        GROUP BY TzxxID
    ) as  b on a.sclc = b.sclc and a.TzxxID = b.TzxxID
    LEFT JOIN
    (
	    select d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj
	    ,case d.yjs when 0 then '' else '☆' end as Yjtb from 
	    (
	        select c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
	        LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
	        LEFT JOIN scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
	        LEFT JOIN scgl_xmdtgc as d on c.dtgcID=d.dtgcID
            where d.dtgcID = @dtgcID
	        Group by c.TzxxID,b.sclc
	    ) as d
    ) as a1 on a.TzxxID = a1.TzxxID and a.sclc = a1.sclc
    LEFT JOIN scgl_xmdtgc AS c ON a.dtgcID=c.dtgcID
    LEFT JOIN scgl_xmxx AS e ON c.xmid=e.xmid
    where c.dtgcID = @dtgcID
) as tt where 1 = 1

";
            // Filters land inside the outer where, so they apply before the sort by TzNewFileName
            // is appended.
            DataUtility.GetSearchClause(list, dbParameterCollection, ref sql);
            // Sorted by stored file name, not by the three-character id used elsewhere.
            sql += " order by tt.TzNewFileName";
            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }


        /// <summary>
        /// Takes the latest round per drawing of one sub-building, with deleted rows included in
        /// the MAX, and drops rows whose labelled name contains 作废. Unlike the xmid overload,
        /// BIMFaceFileId is not selected and no BIM filter applies.
        /// </summary>
        public DataTable ReadTzxx_Signature(List<IDataItem> list, string dtgcId, string tzfl_com)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);
            string sql = @" 
select tt.* from (
    select 1 as NodeLevel,a.TzxxID,a.sclc,a.dtgcID,ISNULL(a.sgtsc_sfytt,0) as sgtsc_sfytt,ISNULL(a.xfsc_sfytt,0) as xfsc_sfytt,ISNULL(a.rfsc_sfytt,0) as rfsc_sfytt,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName
        ,case a.sclc when 0 then '(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) else '(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,a.isRF,a.isXF
     from scgl_Tzxx as a
    inner join 
    (
        select MAX(sclc) as sclc,TzxxID from scgl_Tzxx
        where dtgcID = @dtgcId
        group by TzxxID
    ) as b on a.TzxxID = b.TzxxID and a.sclc = b.sclc";
            // The filter is appended after the derived table is closed, so search items from the
            // list follow the 作废 exclusion.
            sql += " ) as tt where TzFileName not like '%作废%' and 1 = 1";

            DataUtility.GetSearchClause(list, dbParameterCollection, ref sql);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// Same query as the overload above, but without the 作废 exclusion, so rows whose name
        /// contains it are listed too.
        /// </summary>
        public DataTable ReadTzxx_Signature(List<IDataItem> list, string dtgcId)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@dtgcId", dtgcId);
            string sql = @" 
select tt.* from (
    select 1 as NodeLevel,a.TzxxID,a.sclc,a.dtgcID,ISNULL(a.sgtsc_sfytt,0) as sgtsc_sfytt,ISNULL(a.xfsc_sfytt,0) as xfsc_sfytt,ISNULL(a.rfsc_sfytt,0) as rfsc_sfytt,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName
        ,case a.sclc when 0 then '(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) else '(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,a.isRF,a.isXF
     from scgl_Tzxx as a
    inner join 
    (
        select MAX(sclc) as sclc,TzxxID from scgl_Tzxx
        where dtgcID = @dtgcId
        group by TzxxID
    ) as b on a.TzxxID = b.TzxxID and a.sclc = b.sclc
) as tt where  1 = 1 
";
            DataUtility.GetSearchClause(list, dbParameterCollection, ref sql);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// Returns all columns of each non-BIM sub-building; a NULL dtgc_sfBIM counts as non-BIM,
        /// as in ReadGclbByXmid.
        /// </summary>
        public DataTable ReadXmDtgc(string xmid)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmid", xmid);
            string sql = @" select * from scgl_xmdtgc where xmid = @xmid and isnull(dtgc_sfBIM,0)=0 ";

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "t");
        }
        /// <summary>
        /// 根据项目ID查询单体工程信息
        /// </summary>
        /// <param name="xmId">项目ID</param>
        /// <returns></returns>
        public DataTable ReadDtgcxxByXmid(string xmId)
        {
            // The comma join on a.xmid = b.xmid acts as an inner join, so a project without
            // sub-building rows yields no rows. BIM sub-buildings are included, since dtgc_sfBIM
            // is not tested. Each row repeats the project columns next to one sub-building.
            string sql = @" 
select a.xmid,a.xmmc,a.jsdw_mc, a.xmdz,a.gclb_com,a.gczlb_com,b.dtgcid,b.dtgcmc
    from scgl_xmxx a,scgl_xmdtgc b
    where a.xmid = b.xmid and a.xmid=@xmId ";
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmId", xmId);

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// Lists the comments of one sub-building for a paged grid. The WHERE tests b.sjzt and
        /// b.scr_sf, so the LEFT JOIN to scgl_scjlb behaves as an inner one; a NULL b.sclc is still
        /// labelled '一审' through the ISNULL. ServerTzFileName is the TzNewFileName of the scgl_Tzxx
        /// row with the same TzxxID and round. It is NULL when that row is absent or has Datastate
        /// -1.
        /// </summary>
        public DataTable RetrieveYjList(List<IDataItem> list, int pageSize, int pageIndex,
                                            string orderby, out int allRecordCount, string dtgcId)
        {
            SqlParameterCollection paramList = DB.CreateSqlParameterCollection();
            paramList.Add("@dtgcId", dtgcId);
            allRecordCount = 0;

            // Only comments whose project has a round with yjsffsjzt '100', whose record has sjzt
            // '50' and whose scr_sf is '0' are listed. Paging and the total count are done by the
            // DB call.
            string sql = @"   
select * from 
(
    SELECT a.scyjbID,a.dtgcID,case ISNULL(b.sclc,0) when 0 then '一审' else  '复审第'+cast(b.sclc as varchar)+'轮' end AS sclc,b.sclc as sclc_com,b.xmsczy_com,b.xmsczy as sczy,a.scyj,c.TzNewFileName as ServerTzFileName
    FROM scgl_scyjb as a
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc and c.Datastate <>-1
    LEFT JOIN
    (
	    select d.TzxxID,d.sclc,case d.yjs when 0 then 0 else 1 end as isExistYj,case d.yjs when 0 then '' else '★' end as Yjtb from 
	    (
	        select c.TzxxID,b.sclc,COUNT(*) as yjs from scgl_scyjb as a
	        left join scgl_scjlb as b on a.scjlbID = b.scjlbID  
	        left join scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc
	        Group by c.TzxxID,b.sclc
	    ) as d
    ) as a1 on a.TzxxID = a1.TzxxID and b.sclc = a1.sclc
    WHERE  a.dtgcID in (select  dtgcID from scgl_xmdtgc left join scgl_sclc on scgl_xmdtgc.xmid=scgl_sclc.xmid  where scgl_sclc.yjsffsjzt='100') and a.dtgcID = @dtgcId and  b.sjzt='50' and  b.scr_sf='0' 
) as t where 1=1 ";

            // Search filters must name columns of the alias t, such as sclc_com, sczy or scyj.
            DataUtility.GetSearchClause(list, paramList, ref sql);

            // allRecordCount is set to 0 first, because an out parameter must be assigned before
            // any return.
            return DB.ExeSqlForDataTable(sql, paramList, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// Looks up one specialty by exact Code; an unknown code returns an empty table.
        /// </summary>
        public DataTable ReadTreeNode(string sczy_com)
        {
            SqlParameterCollection paramList = DB.CreateSqlParameterCollection();
            paramList.Add("@sczy_com", sczy_com);
            string sql = @"  select Code,CodeInfo from SGTSC_Code where CodeType = '审查专业' and Code=@sczy_com ";
            return DB.ExeSqlForDataTable(sql, paramList, "dt");


        }

        /// <summary>
        /// With scgl_xmxx.sclc at 2, only the project's round-2 rows are returned, across all its
        /// sub-buildings including BIM ones, sorted by the three-character name prefix.
        /// </summary>
        public DataTable ReadTzxx_BG(string xmid)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@xmid", xmid);
            // Only files from the project's current round are returned, matched through
            // scgl_xmxx.sclc.
            string sql = @" 
SELECT tt.* FROM (
    SELECT SUBSTRING(a.TzFileName,1,3) as id,a.TzxxID,a.sclc,a.dtgcID,a.TzFl,a.Sczy_code,a.Sczy,a.Tzlb_code,a.Tzlb,a.TzNewFileName
        ,case a.sclc when 0 then '(一审)'+ SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) else '(复审第'+ dbo.ChangeBigSmall(a.sclc)+'轮)'+SUBSTRING(a.TzFileName,1,len(a.TzFileName)-4) end as TzFileName,a.isRF,a.isXF
    FROM scgl_Tzxx as a
    inner join scgl_xmdtgc as b on a.dtgcID=b.dtgcID
    inner join scgl_xmxx as c on b.xmid=c.xmid and a.sclc=c.sclc
    WHERE c.xmid = @xmid  and a.Datastate<>-1 
) as tt WHERE 1 = 1  order by id
";

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }

        /// <summary>
        /// b.sclc selects the exact round version of each file listed under the request, and the
        /// three *_sfytt flags come back as 0 when NULL.
        /// </summary>
        public DataTable ReadTzxx_Change(string sqjlID)
        {
            SqlParameterCollection dbParameterCollection = DB.CreateSqlParameterCollection();
            dbParameterCollection.Add("@sqjlID", sqjlID);
            // The Datastate test in the where turns the left join to scgl_Tzxx into an inner join:
            // request lines with no matching file are dropped.
            string sql = @" 
SELECT tt.* FROM (
SELECT SUBSTRING(c.TzFileName,1,3) as id,c.TzxxID,c.sclc,c.dtgcID,ISNULL(c.sgtsc_sfytt,0) as sgtsc_sfytt,ISNULL(c.xfsc_sfytt,0) as xfsc_sfytt,ISNULL(c.rfsc_sfytt,0) as rfsc_sfytt,c.TzFl,c.Sczy_code,c.Sczy,c.Tzlb_code,c.Tzlb,c.TzNewFileName
        ,case c.sclc when 0 then '(一审)'+ SUBSTRING(c.TzFileName,1,len(c.TzFileName)-4) else '(复审第'+ dbo.ChangeBigSmall(c.sclc)+'轮)'+SUBSTRING(c.TzFileName,1,len(c.TzFileName)-4) end as TzFileName,c.isRF,c.isXF from  scgl_sqjlb as a
left join scgl_tzsqjlb as b on a.sqjlID=b.sqjlID
left join scgl_Tzxx as c on b.TzId=c.TzxxID and b.sclc=c.sclc 
where a.sqjlID = @sqjlID AND c.Datastate<>-1 
) as tt WHERE 1 = 1
";

            return DB.ExeSqlForDataTable(sql, dbParameterCollection, "dt");
        }
    }
}
