/*
 * Data access for BIM review opinions, built on the scgl_scyjb opinion table. It also covers the
 * comparison records in scgl_Tzxx_BIMCompare, drawing rows in scgl_Tzxx, and lookup lists from
 * SGTSC_Code and scgl_common_opinions. Every method builds parameterized SQL and runs it through
 * the shared DB property, which must be assigned before any call. Reads return DataTables, and the
 * list queries are paged by passing an order expression, page size and index, with the total count
 * coming back through an out parameter. Writes copy the first row of a caller-supplied DataTable
 * onto a row loaded or created from a select and save it with DB.Update. They report success or
 * the exception message in a SimpleResult.
 */
#region Using

using System;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;

#endregion

namespace SGTSC.DAL
{
    public class BimReviewDAL
    {
        #region Properties

        /// <summary>
        /// Shared database operator used by every method. Deleting an opinion begins, commits or
        /// rolls back a transaction on it, so calls made on this instance during that method run
        /// inside that transaction.
        /// </summary>
        public DBOperator DB { get; set; }

        #endregion Properties

        #region Methods


		#region BIM 审查意见


        /// <summary>
        /// 根据检查专业和意见类别，检索意见明细
        /// </summary>
        /// <param name="xmsczy_com"></param>
        /// <param name="yjlb"></param>
        /// <returns></returns>
        public DataTable Retrieve_Yjmx(string xmsczy_com, string yjlb)
        {
            // Returns the opinion-detail codes whose parent is the given review major and whose
            // CodeDesc equals the given category, sorted by Code. The parent code type and code
            // type are fixed in the SQL.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@ParentCode", xmsczy_com);
            pc.Add("@CodeDesc", yjlb);
            string sql = @"
SELECT tt.* FROM (
   select Code,CodeInfo,ParentCode,CodeDesc 
   from SGTSC_Code 
   where ParentCodeType='审查专业' and CodeType ='意见明细' 
         and ParentCode = @ParentCode 
         and CodeDesc = @CodeDesc
) as tt
ORDER BY tt.Code
";
            return DB.ExeSqlForDataTable(sql, pc, "t");
        }

        /// <summary>
        /// 根据项目ID，查询指定轮次的审查意见表
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="sclc_com">审查轮次</param>
        /// <param name="sczy_com">项目审查专业:建筑专业</param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable SelectScyjb(string xmid, int sclc_com, string sczy_com, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmid", xmid);
            pc.Add("@sclc", sclc_com);
            pc.Add("@xmsczy_com", sczy_com);
            // The label column reads the first-review text when sclc is NULL or 0; otherwise it is
            // built as the re-review round text with dbo.ChangeBigSmall(sclc) in the middle. The
            // other filters are applied outside the derived table, so the joined columns xmid,
            // sclc and xmsczy_com from scgl_scjlb decide which opinions match.
            string sql = @"
SELECT tt.*,case ISNULL(tt.sclc,0) when 0 then '一审' else  '复审第'+dbo.ChangeBigSmall(tt.sclc)+'轮' end AS sclcmc FROM (
    SELECT  c.sclc,a.*,b.CodeInfo as qtfl,c.xmid,c.xmsczy as sczy,c.xmsczy_com  
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com =b.Code and CodeType ='意见明细' 
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID
) as tt where 1=1 and xmid = @xmid and sclc=@sclc and xmsczy_com=@xmsczy_com";
            // Pages on YjOrder, so opinions come back in their stored sequence number order.
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t", "YjOrder", pageSize, pageIndex, out allRecordCount);
            return dt;
        }


        /// <summary>
        /// 更新批注信息到 scgl_scyjb 表中
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <param name="conditions"></param>
        /// <returns></returns>
        public SimpleResult UpdateScyjb(string scyjbID, DataTable conditions)
        {
            try
            {
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                // Only proceeds when conditions has more than one row. Only row 0 supplies values;
                // any further rows are not read.
                if (conditions.Rows.Count > 1)
                {
                    // The same select text and parameters are passed to DB.Update below, so the
                    // loaded table and the update are tied to this one scyjbID.
                    string sql = "select * from scgl_scyjb where scyjbID = @scyjbID ";
                    pc.Add("@scyjbID", scyjbID);
                    DataTable dtScyjb = DB.ExeSqlForDataTable(sql, pc, "t");
                    // If no row exists for scyjbID, Rows[0] throws. The catch below turns that
                    // into a failed result carrying the exception message.
                    DataUtility.ToDataRow(conditions.Rows[0], dtScyjb.Rows[0]);
                    DB.Update(sql, pc, dtScyjb);

                    return new SimpleResult()
                    {
                        ResultCode = true
                    };
                }
                else
                {
                    return new SimpleResult()
                    {
                        ResultCode = false,
                        ResultMessage = "保存的信息为空。"
                    };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult()
                {
                    ResultCode = false,
                    ResultMessage = e.Message
                };
            }
        }

        /// <summary>
        /// 录入并保存子项审查意见表
        /// </summary>
        /// <param name="conditions"></param>
        /// <returns></returns>
        public SimpleResult CreateScyjb(DataTable conditions)
        {
            try
            {
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                // Same row-count rule as the update: more than one row is required, and only row 0
                // is copied.
                if (conditions.Rows.Count > 1)
                {
                    // The condition 1=2 returns no rows, only the table schema, so the new row
                    // added next has every scgl_scyjb column for ToDataRow to fill.
                    string sql = "select * from scgl_scyjb where 1=2";
                    DataTable dtScyjb = DB.ExeSqlForDataTable(sql, null, "t");
                    dtScyjb.Rows.Add(dtScyjb.NewRow());
                    DataUtility.ToDataRow(conditions.Rows[0], dtScyjb.Rows[0]);
                    // The sequence number is taken from the caller's yjOrder_Temp column rather
                    // than from a yjOrder column, after the general copy. Callers can obtain the
                    // next value from GetScyjOrderID.
                    dtScyjb.Rows[0]["yjOrder"] = Utilities.ToInt32(conditions.Rows[0]["yjOrder_Temp"]);

                    // When the caller leaves scyjbID empty, the new ID is the current maximum plus
                    // one, with 0 as the fallback when the max is NULL. For example, existing IDs
                    // up to 57 give 58, and an empty table gives 1.
                    if (string.IsNullOrEmpty(Utilities.ToString2(dtScyjb.Rows[0]["scyjbID"])))
                    {
                        int scyjbid = Utilities.ToInt32(DB.ExeSqlForObject("select max(scyjbID) from scgl_scyjb", null), 0) + 1;
                        dtScyjb.Rows[0]["scyjbID"] = scyjbid;
                    }

                    DB.Update(sql, null, dtScyjb);

                    // On success the message carries the saved scyjbID as text, so callers read
                    // the new key from ResultMessage.
                    return new SimpleResult()
                    {
                        ResultCode = true,
                        ResultMessage = dtScyjb.Rows[0]["scyjbID"].ToString()
                    };
                }
                else
                {
                    return new SimpleResult()
                    {
                        ResultCode = false,
                        ResultMessage = "保存的信息为空"
                    };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult()
                {
                    ResultCode = false,
                    ResultMessage = e.Message
                };
            }
        }

        /// <summary>
        /// 检索当前审查专业的批注信息
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="xmsczy_com">批注人审查专业（或图纸审查专业）</param>
        /// <param name="sclc_com">当前筛查轮次</param>
        /// <param name="scr_sf">批注人身份</param>
        /// <param name="sclx">筛查类型</param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable Retrieve_BZY_SCYJ(string dtgcID, string xmsczy_com, int sclc_com, string scr_sf, string sclx, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@dtgcID", dtgcID);
            pc.Add("@xmsczy_com", xmsczy_com);
            pc.Add("@scr_sf", scr_sf);
            pc.Add("@Sclx", sclx);
            pc.Add("@sclc_com", sclc_com);
            // One round back from the current one. For round 2 this is 1, so the IN filter returns
            // opinions from both rounds 1 and 2; for round 0 it is -1.
            pc.Add("@sl_sclc", sclc_com - 1);  // 上一轮
            // The opinions are restricted to the given single-project ID, the given major, the
            // given reviewer identity and the given review type. Category codes qzxtw and qzxbz
            // get their own labels and any other code falls into the other-opinion label. An
            // opinion with a matching drawing row gets the drawing marker prefixed to its text.
            // sfjryjs '0' is shown as no, and every other value, including NULL, as yes. The BIM
            // annotation columns and file ID are turned from NULL into empty strings.
            string sql = @"
SELECT tt.* FROM (
    SELECT a.scr_sf,a.scyjbID,a.dtgcID,c.TzxxID,c.Sczy_code as TZ_Sczy_code,b.scjlbID,
           case ISNULL(b.sclc,0) when 0 then '一审' else  '复审第' + cast(b.sclc as varchar(10)) + '轮' end AS sclc, b.sclc as sclc_com,
           b.xmsczy_com, replace(b.xmsczy,'审查','') as sczy,
           scyjfl_com,wftwh,
           case a.scyjfl_com when 'qzxtw' then '强制性条文' 
                             when 'qzxbz' then '应执行条文' 
                                          else '其他意见' end as yjfl,
           case when c.TzxxID is not null  then  c.TzFileName else '' end as TzFileName,
           case when c.TzxxID is null then a.scyj else '【图】' + a.scyj end as scyj,
           case a.sfjryjs when '0' then '否' when '1' then '是' else '是' end as  sfjryjs,
           isnull(a.BIMAnnotationList,'') as BIMAnnotationList,
           isnull(a.BIMAnnotationCurrentState,'') as BIMAnnotationCurrentState,
           isnull(c.BIMFaceFileId,'') as BIMFaceFileId
    FROM scgl_scyjb as a
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
    LEFT JOIN scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc and c.Datastate <> -1
    WHERE a.dtgcID = @dtgcID  
      and b.xmsczy_com = @xmsczy_com
      and b.sclc in (@sclc_com, @sl_sclc) 
      and a.scr_sf = @scr_sf 
      and b.Sclx = @Sclx
      and c.TzFileName not like '%.pdf'  -- 20210804 add by lmq 【CAD、RVT 审查页面不加载 pdf 文件的审查意见】
) as tt WHERE 1 = 1 ";
            // The page order puts the newest opinion IDs first, then the later round, then the
            // category code descending, then the article number.
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t", "scyjbID desc,sclc_com desc,scyjfl_com desc,wftwh", pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 检索非当前审查专业的其他专业的批注信息
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="xmsczy_com">非当前审查专业</param>
        /// <param name="sclc_com">当前筛查轮次</param>
        /// <param name="sclx">筛查类型：BIM预筛， BIM终筛</param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable Retrieve_QTZY_SCYJ(string dtgcID, string xmsczy_com, int sclc_com, string sclx, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@dtgcID", dtgcID);
            pc.Add("@xmsczy_com", xmsczy_com);
            pc.Add("@Sclx", sclx);
            pc.Add("@sclc_com", sclc_com);
            // As in the same-major query, the current round and the one before it are both
            // included.
            pc.Add("@sl_sclc", sclc_com - 1);  // 上一轮
            // The select matches the same-major query column for column. The differences are that
            // the major must not equal the given one and only reviewer identity 0 is returned, so
            // the caller sees other majors' opinions alongside its own.
            string sql = @"
SELECT tt.* FROM (
     SELECT a.scr_sf,a.scyjbID,a.dtgcID,c.TzxxID,c.Sczy_code as TZ_Sczy_code,b.scjlbID,
            case ISNULL(b.sclc,0) when 0 then '一审' else  '复审第' + cast(b.sclc as varchar(10))+'轮' end AS sclc, b.sclc as sclc_com,
            b.xmsczy_com, replace(b.xmsczy,'审查','') as sczy, 
            scyjfl_com, wftwh,
            case a.scyjfl_com when 'qzxtw' then '强制性条文' 
                              when 'qzxbz' then '应执行条文' 
                                           else '其他意见' end as yjfl,
           case when c.TzxxID is not null  then  c.TzFileName else '' end as TzFileName,
           case when c.TzxxID is null then a.scyj else '【图】' + a.scyj end as scyj,
           case a.sfjryjs when '0' then '否' when '1' then '是' else '是' end as  sfjryjs,
           isnull(a.BIMAnnotationList,'') as BIMAnnotationList,
           isnull(a.BIMAnnotationCurrentState,'') as BIMAnnotationCurrentState,
           isnull(c.BIMFaceFileId,'') as BIMFaceFileId
    FROM scgl_scyjb as a
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID 
    LEFT JOIN scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc and c.Datastate <>-1
    WHERE a.dtgcID = @dtgcID 
      and b.xmsczy_com <> @xmsczy_com 
      and b.sclc in (@sclc_com, @sl_sclc) 
      and a.scr_sf = 0 
      and b.Sclx = @Sclx
      and c.TzFileName not like '%.pdf'  -- 20210804 add by lmq 【CAD、RVT 审查页面不加载 pdf 文件的审查意见】
) as tt WHERE 1 = 1 ";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t", "scyjbID desc,sclc_com desc,scyjfl_com desc,wftwh", pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 检索指定工点下，本次筛查轮次中，所有的专家批注信息
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="sclc">当前筛查轮次</param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public DataTable Retrieve_All_SCYJ(string dtgcID, int sclc, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@dtgcID", dtgcID);
            pc.Add("@sclc_com", sclc);
            // Unlike the two queries above, this covers only the given round. The inner join to
            // scgl_sclc keeps rows only when that project and round have yjsffsjzt = 100. The
            // record row must also have scr_sf '0' and sjzt '50'.
            string sql = @"
SELECT tt.* FROM (
     SELECT a.scr_sf,a.scyjbID,a.dtgcID,c.TzxxID,c.Sczy_code as TZ_Sczy_code, b.scjlbID,
            case ISNULL(b.sclc,0) when 0 then '一审' else  '复审第' + cast(b.sclc as varchar(10)) + '轮' end AS sclc, b.sclc as sclc_com,
            b.xmsczy_com, replace(b.xmsczy,'审查','') as sczy,
            scyjfl_com, wftwh,
            case a.scyjfl_com when 'qzxtw' then '强制性条文' 
                              when 'qzxbz' then '应执行条文' 
                                    else '其他意见' end as yjfl,
           case when c.TzxxID is not null  then  c.TzFileName else '' end as TzFileName,
           case when c.TzxxID is null then a.scyj else '【图】' + a.scyj end as scyj,
           case a.sfjryjs when '0' then '否' when '1' then '是' else '是' end as  sfjryjs,
           isnull(a.BIMAnnotationList,'') as BIMAnnotationList,
           isnull(a.BIMAnnotationCurrentState,'') as BIMAnnotationCurrentState,
           isnull(c.BIMFaceFileId,'') as BIMFaceFileId
    FROM scgl_scyjb as a
    LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID 
    LEFT JOIN scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc and c.Datastate <>-1
    INNER JOIN scgl_sclc as d on b.xmid = d.xmid and d.yjsffsjzt=100 and b.sclc=d.sclc
    WHERE  b.scr_sf = '0' and  b.sjzt='50' and a.dtgcID = @dtgcID and b.sclc = @sclc_com
) as tt WHERE 1 = 1 ";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t", "scyjbID desc,sclc_com desc,scyjfl_com desc,wftwh", pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 根据审查意见ID，查询指定审查意见信息
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <returns></returns>
        public DataTable ReadScyjb(string scyjbID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@scyjbID", scyjbID);
            // Returns a single opinion with its round, major, project and major name taken from
            // the linked scgl_scjlb row. qtfl holds the detail-code text looked up from qtfl_com.
            string sql = @"
SELECT tt.* FROM (
    SELECT  c.sclc,c.xmsczy_com,a.*,b.CodeInfo as qtfl,c.xmid,c.xmsczy as sczy 
    FROM scgl_scyjb as a
    LEFT JOIN SGTSC_Code as b on a.qtfl_com =b.Code and CodeType ='意见明细' 
    LEFT JOIN scgl_scjlb as c on a.scjlbID = c.scjlbID
    where a.scyjbID = @scyjbID
) as tt where 1=1 ";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 根据条件查询 Tzxx 表，能否自动加载指定轮次的图纸批注？
        /// </summary>
        /// <param name="tzxxID"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadTzxx(string tzxxID, string sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxID", tzxxID);
            // The round arrives as a string and is converted with ToInt32 before being bound.
            pc.Add("@sclc", sclc.ToInt32());
            // Besides the project and single-project names, the join to scgl_rwfp adds the
            // assignment whose major matches the drawing's major. It requires the first and second
            // characters of that assignment's scr_sf to be equal, and that scr_sf is returned as
            // jdrscr_sf.
            string sql = @"
select tt.* 
from 
(
    select b.xmid,c.xmmc,b.dtgcmc,a.*,d.scr_sf as jdrscr_sf 
    from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    left join scgl_xmxx as c on b.xmid = c.xmid
    left join scgl_rwfp as d on c.xmid = d.xmid and a.Sczy_code = d.xmsczy_com and SUBSTRING(d.scr_sf,1,1)= SUBSTRING(d.scr_sf,2,1)
    where a.TzxxID = @tzxxID and a.sclc = @sclc
) as tt where 1=1";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 获取单个单体下某个意见分类下所属专业的最大序号
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scyjfl_com"></param>
        /// <returns></returns>
        public SimpleResult<string> GetScyjOrderID(string xmid, int sclc_com, string xmsczy_com, string scyjfl_com)
        {
            try
            {
                // The next sequence number is the highest yjOrder for that project, round, major
                // and category plus one. ISNULL makes the first opinion in a group get 1, and
                // existing numbers 1 to 3 give 4.
                string sql = @"
SELECT ISNULL(MAX(a.yjOrder), 0) + 1
FROM scgl_scyjb as a
LEFT JOIN scgl_scjlb as b on a.scjlbID = b.scjlbID
WHERE b.xmid=@xmid and b.sclc = @sclc_com and b.xmsczy_com = @xmsczy_com and a.scyjfl_com=@scyjfl_com"; ;
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                pc.Add("@xmid", xmid);
                pc.Add("@xmsczy_com", xmsczy_com);
                pc.Add("@sclc_com", sclc_com);
                pc.Add("@scyjfl_com", scyjfl_com);
                // The value is returned as a string in ResultObject. Any failure yields ResultCode
                // false with the exception message and no object.
                string scyjOrder = DB.ExeSqlForString(sql, pc);
                return new SimpleResult<string>() { ResultObject = scyjOrder, ResultCode = true };
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultMessage = e.Message, ResultCode = false };
            }
        }

        /// <summary>
        /// 根据表 scgl_Tzxx_BIMCompare 的自增主键，查询相关信息
        /// </summary>
        /// <param name="compareId">表 scgl_Tzxx_BIMCompare 的自增主键</param>
        /// <returns></returns>
        public DataTable GetBimCompareInfo(long compareId)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@compareId", compareId);
            string sql = @"SELECT * FROM scgl_Tzxx_BIMCompare WHERE CompareId = @compareId";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 获取 BIM 图纸比对信息
        /// </summary>
        /// <param name="sclc_com">筛查轮次</param>
        /// <param name="followingFileId">后一版图纸</param>
        /// <param name="previousFileId">前一版图纸</param>
        /// <returns></returns>
        public DataTable GetBimCompareInfo(string sclc_com, long followingFileId, long previousFileId)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@followingFileId", followingFileId);
            pc.Add("@previousFileId", previousFileId);
            pc.Add("@sclc_com", Utilities.ToInt32(sclc_com));

            // The round string is converted with Utilities.ToInt32. The file pair is matched in
            // the given direction only, and the latest CreateTime wins when several records exist.
            string sql = @"SELECT top 1 * FROM scgl_Tzxx_BIMCompare WHERE sclc_com = @sclc_com and FollowingFileId = @followingFileId and PreviousFileId =@previousFileId order by CreateTime desc";

            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 通过自定义条件查询比对记录
        /// </summary>
        /// <param name="xmId"></param>
        /// <param name="sclc_com"></param>
        /// <param name="bimFaceFileId1"></param>
        /// <param name="bimFaceFileId2"></param>
        /// <returns></returns>
        public DataTable GetBimCompareInfoBycustom(string xmId, string sclc_com, long bimFaceFileId1, long bimFaceFileId2)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@bimFaceFileId1", bimFaceFileId1);
            pc.Add("@bimFaceFileId2", bimFaceFileId2);
            pc.Add("@sclc_com", Utilities.ToInt32(sclc_com));
            pc.Add("@xmId", xmId);
            // The two halves match the pair in both directions, following/previous and
            // previous/following, so the caller can pass the two file IDs in either order. Each
            // half takes at most one row, and UNION removes duplicates, so the result has zero,
            // one or two rows.
            string sql = @"
SELECT top 1 * 
FROM scgl_Tzxx_BIMCompare 
WHERE xmid = @xmId and sclc_com = @sclc_com and FollowingFileId = @bimFaceFileId1 and PreviousFileId = @bimFaceFileId2 

UNION 

SELECT top 1 * 
FROM scgl_Tzxx_BIMCompare 
WHERE xmid = @xmId and sclc_com = @sclc_com and FollowingFileId = @bimFaceFileId2  and PreviousFileId =  @bimFaceFileId1
";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 根据选择的图纸 id 和图纸轮次，查询这个图纸所对应的前一轮的图纸id。用于比对
        /// </summary>
        /// <param name="tzxxId"></param>
        /// <param name="sclc">筛查轮次的当前数字，计算前一轮次，按 -1 计算，故0也可以-</param>
        /// <returns></returns>
        public DataTable GetPreviewSCLC_TZ(int tzxxId, int sclc)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@tzxxId", tzxxId);
            // The previous round is computed here by subtracting one. Round 3 looks up the same
            // TzxxID at round 2, and round 0 looks up round -1.
            pc.Add("@sclc", sclc - 1);
            string sql = @"SELECT top 1 * FROM scgl_Tzxx AS st WHERE st.TzxxID = @tzxxId AND st.sclc = @sclc";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 根据数字的筛查轮次，获取对应的中文描述
        /// </summary>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable GetSCLCDesc(int sclc)
        {
            // Negative rounds are raised to 0 before both labels are built.
            if (sclc < 0) sclc = 0;
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@previousSclc", sclc - 1);
            pc.Add("@followingSclc", sclc);
            // The previous-round label uses sclc - 1 and the following label uses sclc. With sclc
            // = 1, the previous value is 0 and gets the first-review label, while the following
            // value gets the re-review text around dbo.ChangeBigSmall(1). With sclc = 2, both
            // labels are re-review texts, built from 1 and 2.
            string sql = @"SELECT case ISNULL(@previousSclc,0)  when 0 then '一审' else  '复审第' + dbo.ChangeBigSmall(@previousSclc) + '轮'  end AS previousSclcDesc,
         case ISNULL(@followingSclc,0) when 0 then '一审' else  '复审第' + dbo.ChangeBigSmall(@followingSclc) + '轮' end AS followingSclcDesc";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 创建指定 BIM 比对记录
        /// </summary>
        /// <param name="conditions"></param>
        /// <returns></returns>
        public SimpleResult CreateTzxx_BIMCompare(DataTable conditions)
        {
            try
            {
                // Same rule as the opinion writes: conditions needs more than one row, and row 0
                // is inserted as a new record.
                if (conditions.Rows.Count > 1)
                {
                    // The condition 1=2 loads only the schema of scgl_Tzxx_BIMCompare, giving an
                    // empty row for ToDataRow to fill.
                    string sql = "select * from scgl_Tzxx_BIMCompare where 1=2";
                    DataTable dt_BimCompare = DB.ExeSqlForDataTable(sql, null, "t");
                    dt_BimCompare.Rows.Add(dt_BimCompare.NewRow());
                    DataUtility.ToDataRow(conditions.Rows[0], dt_BimCompare.Rows[0]);
                    DB.Update(sql, null, dt_BimCompare);

                    // CompareId is read back from the saved row and returned as the message text.
                    return new SimpleResult()
                    {
                        ResultCode = true,
                        ResultMessage = dt_BimCompare.Rows[0]["CompareId"].ToString()
                    };
                }
                else
                {
                    return new SimpleResult()
                    {
                        ResultCode = false,
                        ResultMessage = "保存的信息为空"
                    };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult()
                {
                    ResultCode = false,
                    ResultMessage = e.Message
                };
            }

        }

        /// <summary>
        /// 删除某个专家的意见。删除前，需要检查是否属于前一个专家的意见
        /// </summary>
        /// <param name="uniqueName"></param>
        /// <param name="bimFaceFileId"></param>
        /// <param name="scr_sf"></param>
        /// <param name="annotCount"></param>
        /// <returns></returns>
        public SimpleResult DeleteSCYJ(string uniqueName, string bimFaceFileId, string scr_sf, out int annotCount)
        {
            annotCount = 0;
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@uniqueName", uniqueName);
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@scr_sf", scr_sf);
            try
            {
                // All deletes, counts and flag updates run in one transaction, so a failure in any
                // step rolls back the delete as well.
                DB.BeginTransaction();
                string sql = @" DELETE FROM scgl_scyjb WHERE UniqueName = @uniqueName ";
                int i = DB.ExecuteNonQuerySql(sql, pc);

                // This count and the later one run inside the same transaction, so they already
                // exclude the rows just deleted.
                string sql2 = "SELECT COUNT(scyjbID) FROM scgl_scyjb WHERE BIMFaceFileId = @bimFaceFileId and scr_sf = @scr_sf";
                annotCount = DB.ExeSqlForObject(sql2, pc).ToInt32(); // 对应的批注数
                int sfIndex;
                // The per-reviewer flag column is chosen by the reviewer identity number, for
                // example scr_sf "2" clears Sfzg_2. TryParse limits the concatenated part of the
                // column name to a non-negative integer, and a non-numeric identity skips this
                // step.
                if (annotCount == 0 && int.TryParse(scr_sf, out sfIndex) && sfIndex >= 0)
                {
                    string sql3 = "UPDATE scgl_Tzxx SET Sfzg_" + sfIndex + " = 0 WHERE BIMFaceFileId = @bimFaceFileId";
                    DB.ExecuteNonQuerySql(sql3, pc);
                }

                string sql4 = "SELECT COUNT(scyjbID) FROM scgl_scyjb WHERE BIMFaceFileId = @bimFaceFileId";
                int totalAnnotCount = DB.ExeSqlForObject(sql4, pc).ToInt32();  // 所有专家的批注数之和
                // When no reviewer has any annotation left on the file, the overall flag Sfzg and
                // Sfzg_0 are both cleared for every drawing row with that file ID.
                if (totalAnnotCount == 0)
                {
                    string sql5 = "UPDATE scgl_Tzxx SET Sfzg = 0,Sfzg_0 = 0 WHERE BIMFaceFileId = @bimFaceFileId";
                    DB.ExecuteNonQuerySql(sql5, pc);
                }

                DB.CommitTransaction();

                // Success means at least one row matched the unique name; a name with no rows
                // commits and reports false.
                return new SimpleResult() { ResultCode = (i > 0), ResultMessage = "" };
            }
            catch (Exception e)
            {
                DB.RollbackTransaction();
                return new SimpleResult()
                {
                    ResultCode = false,
                    ResultMessage = e.Message
                };
            }

        }

        /// <summary>
        /// 根据 BIM图纸比对记录的自增主键，更新参与人员的批注意见
        /// </summary>
        /// <param name="compareId"></param>
        /// <param name="conditions"></param>
        /// <returns></returns>
        public SimpleResult UpdateTzxx_BIMCompare(long compareId, DataTable conditions)
        {
            try
            {
                SqlParameterCollection pc = DB.CreateSqlParameterCollection();
                pc.Add("@compareId", compareId);
                // Same more-than-one-row rule as the other writes. The existing record is loaded
                // by compareId and overwritten with the values in row 0.
                if (conditions.Rows.Count > 1)
                {
                    string sql = "select * from scgl_Tzxx_BIMCompare where CompareId=@compareId";

                    DataTable dt_BimCompare = DB.ExeSqlForDataTable(sql, pc, "t");
                    // A compareId with no record makes Rows[0] throw, and the catch returns that
                    // message as a failed result.
                    DataUtility.ToDataRow(conditions.Rows[0], dt_BimCompare.Rows[0]);
                    DB.Update(sql, pc, dt_BimCompare);

                    return new SimpleResult()
                    {
                        ResultCode = true,
                        ResultMessage = ""
                    };
                }
                else
                {
                    return new SimpleResult()
                    {
                        ResultCode = false,
                        ResultMessage = "保存的信息为空。"
                    };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult()
                {
                    ResultCode = false,
                    ResultMessage = e.Message
                };
            }
        }

        /// <summary>
        /// 根据主键，获取单个意见
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <returns></returns>
        public DataTable GetSingleSCYJ(int scyjbID)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@scyjbID", scyjbID);
            // Returns every column of the opinion with that key, or an empty table when none
            // exists.
            string sql = @"SELECT * FROM scgl_scyjb where scyjbID = @scyjbID";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 意见库查询
        /// </summary>
        public DataTable GetZJYJKList(string major, string problem_category, string keyword, string scyjfl_com, string gfbh, string gfmc, string wftwh, string opinions, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // All eight parameters are always added, but a filter clause is appended only when its
            // argument is not blank. Blank criteria therefore do not narrow the search.
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@major", major);
            pc.Add("@problem_category", problem_category);
            pc.Add("@keyword", keyword);
            pc.Add("@scyjfl_com", scyjfl_com);
            // The four text criteria are wrapped for a contains match, so gfbh "GB" becomes "%GB%"
            // in the LIKE filter below.
            pc.Add("@gfbh", "%" + gfbh + "%");
            pc.Add("@gfmc", "%" + gfmc + "%");
            pc.Add("@wftwh", "%" + wftwh + "%");
            pc.Add("@opinions", "%" + opinions + "%");

            // scyjfl gives the category label for qzxbz, qzxtw and qtwt and an empty string for
            // any other code. sfaqyh shows '1' as yes and every other value as no.
            string sql = @"
SELECT tt.* 
FROM   (
            SELECT id,major
                ,(CASE WHEN scyjfl_com = 'qzxbz' THEN '应执行条文' 
	                    WHEN scyjfl_com = 'qzxtw' THEN '强制性条文' 
	                    WHEN scyjfl_com = 'qtwt'  THEN '其他意见' 
	                    ELSE ''  END) AS scyjfl
                ,scyjfl_com,gfbh,gfmc,wftwh,sfaqyh_com
                ,(case sfaqyh_com when '1' then '是' when '0' then '否' else '否' end )as sfaqyh
                ,problem_category,keyword,opinions,remark
            FROM   scgl_common_opinions
        ) AS tt
WHERE  1 = 1 
";
            if (!string.IsNullOrWhiteSpace(major))
            {
                sql += " and major = @major ";
            }
            if (!string.IsNullOrWhiteSpace(problem_category))
            {
                sql += " and problem_category = @problem_category ";
            }
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                sql += " and keyword = @keyword ";
            }
            if (!string.IsNullOrWhiteSpace(scyjfl_com))
            {
                sql += " and scyjfl_com = @scyjfl_com ";
            }
            if (!string.IsNullOrWhiteSpace(gfbh))
            {
                sql += " and gfbh like @gfbh ";
            }
            if (!string.IsNullOrWhiteSpace(gfmc))
            {
                sql += " and gfmc like @gfmc ";
            }
            if (!string.IsNullOrWhiteSpace(wftwh))
            {
                sql += " and wftwh like @wftwh ";
            }
            if (!string.IsNullOrWhiteSpace(opinions))
            {
                sql += " and opinions like @opinions ";
            }

            // Results are paged in major order.
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t", "major", pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// 获取专业
        /// </summary>
        public DataTable GetMajorList()
        {
            // The UNION adds one row with an empty id and value to the distinct major names,
            // giving a blank choice. UNION also removes duplicate rows.
            string sql = @"
SELECT col  AS id,
       col  AS value
FROM   (
           SELECT DISTINCT CodeInfo AS col
           FROM   SGTSC_Code
           WHERE  CodeType = '审查专业_专家'
       )       tt
  
 UNION 
SELECT ''  AS id,
       ''  AS value
";
            DataTable dt = DB.ExeSqlForDataTable(sql, null, "t");
            return dt;
        }

        /// <summary>
        /// 获取专业类别
        /// </summary>
        public DataTable GetDistinctProblemCategory(string major)
        {
            string sql = @" select col as id , col as value 
                                     from ( select DISTINCT problem_category as col from scgl_common_opinions  where 1=1 ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // The major filter and its parameter are added together, only when a major is given,
            // so a blank major lists categories across every major.
            if (!string.IsNullOrWhiteSpace(major))
            {
                sql += " and major=@major ";
                pc.Add("@major", major);
            }
            // This closes the derived table and appends the blank id/value row, as in the major
            // list.
            sql += " ) tt  UNION SELECT '' AS id , '' AS value  where 1=1 ";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 获取关键字
        /// </summary>
        public DataTable GetDistinctKeyword(string major, string problem_category)
        {
            string sql = @" select col as id , col as value 
                                     from ( select DISTINCT keyword as col from scgl_common_opinions  where 1=1 ";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            // Each filter is optional and is added together with its parameter, so the keyword
            // list narrows by major, category or both.
            if (!string.IsNullOrWhiteSpace(major))
            {
                sql += " and major=@major ";
                pc.Add("@major", major);
            }
            if (!string.IsNullOrWhiteSpace(problem_category))
            {
                sql += " and problem_category=@problem_category ";
                pc.Add("@problem_category", problem_category);
            }
            sql += " ) tt  UNION SELECT '' AS id , '' AS value  where 1=1 ";
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// 检索用于比对的图纸信息 -- 预筛
        /// </summary>
        public DataTable GetTZForCompare(string xmId, int dtgcID, int sclc, string tzType, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Lists the drawings of one single project in one round whose file names end with the
            // given extension. BIMFaceFileTranslateStatus NULL or empty is shown as not converted,
            // 'success' and 'processing' get their own labels, and any other value is shown as
            // failed.
            string sql = @" 
SELECT case ISNULL(st.sclc,0) when 0 then '一审' else '复审第' + cast(st.sclc as varchar(10)) + '轮' end AS sclc,
       sx.xmid,
       st.TzxxID,
       st.sclc AS sclc_com,
       st.dtgcID,
       st.TzFl,
       st.Sczy_code,
       st.Sczy,
       st.Tzlb_code,
       st.Tzlb,
       st.TzFileName,
       st.BIMFaceFileId,
       st.BIMFaceFileUploadStatus,
       st.BIMFaceFileUploadDate,
       st.BIMFaceFileTranslateStatus,
       st.BIMFaceFileTranslateDate,
       st.BIMFaceFileTranslateReason,
       CASE ISNULL(st.BIMFaceFileTranslateStatus,'') 
              WHEN '' THEN '未转换' 
              WHEN 'success' THEN '转换成功' 
              WHEN 'processing' THEN '转换进行中' 
              else  '转换失败' 
        END AS BIMFaceFileTranslateStatus_Desc
FROM scgl_Tzxx AS st
INNER JOIN scgl_xmdtgc AS sx
ON st.dtgcID = sx.dtgcID
WHERE sx.xmid = @xmId
AND st.dtgcID = @dtgcID
AND st.sclc = @sclc
AND st.TzFileName  LIKE @tzType
";
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@xmId", xmId);
            pc.Add("@dtgcID", dtgcID);
            pc.Add("@sclc", sclc);
            // The type is turned into a suffix pattern, so "rvt" matches names ending in ".rvt".
            pc.Add("@tzType", "%." + tzType);
            // Paged in major-code order.
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t", "Sczy_code", pageSize, pageIndex, out allRecordCount);
            return dt;
        }

        /// <summary>
        /// Returns the stored annotations on one BIM file. Only a caller source of "SCZJ" with
        /// zy_lx "BZY" filters by the given reviewer identity; every other combination returns
        /// identity 0 only.
        /// </summary>
        public DataTable GetTzBIMAnnotationList(string bimFaceFileId, string scr_sf, string callerSource, string zy_lx)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@scr_sf", scr_sf);
            string sql = @" SELECT scyjbID,dtgcID,TzxxID,scjlbID,scr_sf,UniqueName,BIMFaceFileId,BIMAnnotationList,BIMAnnotationCurrentState FROM scgl_scyjb WHERE BIMFaceFileId = @bimFaceFileId ";
            if (callerSource == "SCZJ")
            {
                if (zy_lx == "BZY")
                {
                    sql += " and scr_sf = @scr_sf";
                }
                else
                {
                    sql += " and scr_sf = 0";
                }
            }
            else
            {
                sql += " and scr_sf = 0";
            }
            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        /// <summary>
        /// Returns the stored annotations on one BIM file for exactly the given reviewer identity,
        /// with no dependence on caller source or major type.
        /// </summary>
        public DataTable GetTzBIMAnnotationListForReview(string bimFaceFileId, string scr_sf)
        {
            SqlParameterCollection pc = DB.CreateSqlParameterCollection();
            pc.Add("@bimFaceFileId", bimFaceFileId);
            pc.Add("@scr_sf", scr_sf);

            string sql = @" SELECT scyjbID,dtgcID,TzxxID,scjlbID,scr_sf,UniqueName,BIMFaceFileId,BIMAnnotationList,BIMAnnotationCurrentState FROM scgl_scyjb WHERE BIMFaceFileId = @bimFaceFileId and scr_sf = @scr_sf";

            DataTable dt = DB.ExeSqlForDataTable(sql, pc, "t");
            return dt;
        }

        #endregion

        #endregion
    }
}
