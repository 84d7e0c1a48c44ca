/*
 * Reads and writes the records behind the pause-and-change-drawing workflow in the scgl_* tables
 * through the shared DB operator. The list methods build a derived table aliased t and append a
 * status filter picked by a type code. They then let DataUtility.GetSearchClause add the caller's
 * search conditions, and hand the text to DB for paging and sorting. Each list method has a count
 * method whose SQL and filters must stay identical to it, so that page totals and counts agree.
 * The remaining methods read, write and delete single records in scgl_sqjlb, scgl_tzsqjlb and
 * scgl_postBack.
 */
using System.Collections.Generic;
using Bigdesk8.Data;
using System.Data;
namespace SGTSC.DAL.ReviewBusiness
{
    /// <summary>
    /// 暂停换图 数据操作层
    /// </summary>
    public class ChangeChart_DAL
    {

        /// <summary>
        /// Shared database operator used by every method here for parameters, queries and updates;
        /// it must be assigned before any method is called, or the first DB access throws
        /// NullReferenceException.
        /// </summary>
        public DBOperator DB
        {
            get;
            set;
        }

        /// <summary>
        /// 获取变更信息列表
        /// </summary>
        /// <param name="list"> 查询条件</param>
        /// <param name="pageSize">每页显示的条数</param>
        /// <param name="pageIndex">要查询具体的页数</param>
        /// <param name="orderby"> 排序条件</param>
        /// <param name="allRecordCount">输出 总的数据集合的个数</param>
        /// <param name="type"> 申请变更查询的类型  wsh 未审核 ysh 已审核  yth 已退回</param>
        /// <returns></returns>
        public DataTable RetrieveChangeChar_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {

            // Assigned up front, though the paging call below sets it again through its own out
            // parameter.
            allRecordCount = 0;

            // Starts empty; the status filters below are literal text, so only GetSearchClause can
            // add entries to it.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();

            // The outer WHERE 1=1 lets every later condition be appended as " and ...". The LEFT
            // JOINs keep application rows that lack a project, but the outer state = 0 then drops
            // them, because a NULL state never equals 0. The apply column reads the four status
            // columns; for example sqsjzt='50', shsjzt='100', spsjzt='0', sjht_sjzt='0' gives
            // '已审核'. Sfbgxm, DrawingType and BIMRelationProjectID fall back to '0', 'PDF' and ''
            // when null.
            string sqlString = @"   
SELECT * FROM 
(
    SELECT  a.sqjlID,b.xmmc,b.state,b.gclb_com,c.CodeInfo as gclb,b.bjbh,a.datastate,a.shsjzt,a.shr,a.shsj,a.sqsj,a.sqsjzt,a.xmid,a.xmsczy,ryxm,case when sqsjzt='0' or sqjlID  IS NULL  THEN '申请' when sqsjzt='50' and shsjzt='0' and  spsjzt='0' and  sjht_sjzt='0' then '已申请' when  sqsjzt='50' and shsjzt='100' and  spsjzt='0' and  sjht_sjzt='0' then '已审核'
            when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='0' then '已审批'  when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='100' then '已换图'  ELSE '' END AS [apply]
            ,ISNULL(b.Sfbgxm,'0') as Sfbgxm,isnull(b.DrawingType,'PDF') as DrawingType
            ,isnull(b.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM  scgl_sqjlb as a
    LEFT JOIN scgl_xmxx as b on a.xmid=b.xmid
    LEFT JOIN SGTSC_Code as c on b.gclb_com=c.Code and c.CodeType='工程类别'
   --INNER JOIN (select top 1 xmid,PostBackDate,PostBackReason from scgl_postBack where  dhlx='HTSHDH' order by PostBackDate desc) as d on a.sqjlID=d.xmid
) AS t WHERE 1=1 and state = 0
";
            // A null or unrecognised type matches no case and adds no status filter, so every row
            // with state = 0 is listed.
            switch (type)
            {
                case "ysh":
                    sqlString += " and sqsjzt = 100  and shsjzt = 100 ";
                    break;
                case "wsh":
                    sqlString += " and sqsjzt = 100  and shsjzt = 0 ";
                    break;
                case "yth":
                    sqlString += " and datastate = -50 ";
                    break;
            }

            // Gets sqlString by ref together with param, so the caller's conditions from list are
            // added after the status filter and both end up in the same outer WHERE on t.
            DataUtility.GetSearchClause(list, param, ref sqlString);

            // Sorting and paging are left to DB. It gets the filtered SQL, the alias "t", orderby,
            // pageSize and pageIndex, and reports the total through allRecordCount.
            return DB.ExeSqlForDataTable(sqlString, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }


        /// <summary>
        ///  获取变更查询 的记录数
        /// </summary>
        /// <param name="list"> 查询条件 </param>
        /// <param name="type"> 申请变更查询的类型  wsh 未审核 ysh 已审核  yth 已退回</param>
        /// <returns></returns>
        public int GetChangeCharCount(List<IDataItem> list, string type)
        {
            // Count partner of RetrieveChangeChar_List. Its inner query, state filter and type
            // cases repeat that method's, so any change there must be copied here or the counts
            // drift from the list.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();

            // Counts rows of the same derived table the list pages over, so the computed columns
            // add nothing to the result but keep the two queries aligned.
            string sqlString = @"
SELECT COUNT(*) FROM 
(
    SELECT  a.sqjlID,b.xmmc,b.state,b.gclb_com,c.CodeInfo as gclb,b.bjbh,a.datastate,a.shsjzt,a.shr,a.shsj,a.sqsj,a.sqsjzt,a.xmid,a.xmsczy,ryxm,case when sqsjzt='0' or sqjlID  IS NULL  THEN '申请' when sqsjzt='50' and shsjzt='0' and  spsjzt='0' and  sjht_sjzt='0' then '已申请' when  sqsjzt='50' and shsjzt='100' and  spsjzt='0' and  sjht_sjzt='0' then '已审核'
            when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='0' then '已审批'  when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='100' then '已换图'  ELSE '' END AS [apply]
            ,ISNULL(b.Sfbgxm,'0') as Sfbgxm,isnull(b.DrawingType,'PDF') as DrawingType
            ,isnull(b.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM  scgl_sqjlb as a
    LEFT JOIN scgl_xmxx as b on a.xmid=b.xmid
    LEFT JOIN SGTSC_Code as c on b.gclb_com=c.Code and c.CodeType='工程类别'
    --INNER JOIN (select top 1 xmid,PostBackDate,PostBackReason from scgl_postBack where  dhlx='HTSHDH' order by PostBackDate desc) as d on a.sqjlID=d.xmid
) AS t WHERE 1=1 and state = 0 ";

            // Same three type codes and clauses as RetrieveChangeChar_List; an unknown type counts
            // every row with state = 0.
            switch (type)
            {
                case "ysh":
                    sqlString += " and sqsjzt = 100  and shsjzt = 100 ";
                    break;
                case "wsh":
                    sqlString += " and sqsjzt = 100  and shsjzt = 0 ";
                    break;
                case "yth":
                    sqlString += " and datastate = -50 ";
                    break;
            }
            DataUtility.GetSearchClause(list, param, ref sqlString);

            // COUNT(*) yields a single number, which comes back as text and is parsed. int.Parse
            // throws if the returned string is null or not numeric.
            return int.Parse(DB.ExeSqlForString(sqlString, param));
        }

        /// <summary>
        /// 获取变更情况审批
        /// </summary>
        /// <param name="list"> 查询条件</param>
        /// <param name="pageSize">每页显示的条数</param>
        /// <param name="pageIndex">要查询具体的页数</param>
        /// <param name="orderby">排序条件</param>
        /// <param name="allRecordCount">总的数据集个数</param>
        /// <param name="type"> 申请变更查询的类型  ysp 已审批 wsp 未审批  yth 已退回</param>
        /// <returns></returns>
        public DataTable RetrieveChangeCharApproval_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {

            // Assigned before the query; the paging call below overwrites it.
            allRecordCount = 0;

            // Filled only by GetSearchClause; the status filters are literal text.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();

            // Unlike the change list, the project state check and a.shsjzt=100 sit inside the
            // derived table, so only records whose shsjzt is 100 can appear at all. It also
            // selects spsjzt, spr and spsj, which the outer ysp and wsp filters rely on. The apply
            // CASE and the null defaults match RetrieveChangeChar_List.
            string sqlString = @"   
SELECT * FROM 
(
    SELECT  a.sqjlID,b.xmmc,b.gclb_com,b.state,c.CodeInfo as gclb,b.bjbh,a.datastate,a.shsjzt,a.shr,a.shsj,a.spsjzt,a.spr,a.spsj,a.sqsj,a.sqsjzt,a.xmid,a.xmsczy,ryxm,case when sqsjzt='0' or sqjlID  IS NULL  THEN '申请' when sqsjzt='50' and shsjzt='0' and  spsjzt='0' and  sjht_sjzt='0' then '已申请' when  sqsjzt='50' and shsjzt='100' and  spsjzt='0' and  sjht_sjzt='0' then '已审核'
            when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='0' then '已审批'  when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='100' then '已换图'  ELSE '' END AS [apply]
            ,ISNULL(b.Sfbgxm,'0') as Sfbgxm,isnull(b.DrawingType,'PDF') as DrawingType
            ,isnull(b.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM  scgl_sqjlb as a
    LEFT JOIN scgl_xmxx as b on a.xmid=b.xmid
    LEFT JOIN SGTSC_Code as c on b.gclb_com=c.Code and c.CodeType='工程类别'
    --INNER JOIN (select top 1 xmid,PostBackDate,PostBackReason from scgl_postBack where  dhlx='HTSPDH' order by PostBackDate desc) as d on a.sqjlID=d.xmid
    WHERE a.shsjzt=100 and b.state=0 
) AS t WHERE 1=1 
";
            // ysp and wsp split on spsjzt (100 or 0) with sqsjzt = 100. yth filters on datastate =
            // -50 only. Any other type adds nothing, leaving every row whose shsjzt is 100.
            switch (type)
            {
                case "ysp":
                    sqlString += " and sqsjzt = 100   and spsjzt = 100 ";
                    break;
                case "wsp":
                    sqlString += " and sqsjzt = 100  and spsjzt = 0 ";
                    break;
                case "yth":
                    sqlString += " and datastate = -50 ";
                    break;
            }
            // Appends the caller's search conditions and their parameters after the type filter.
            DataUtility.GetSearchClause(list, param, ref sqlString);

            // DB pages and sorts the filtered text by orderby and writes the total into
            // allRecordCount.
            return DB.ExeSqlForDataTable(sqlString, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 统计 变更情况审批 的条数
        /// </summary>
        /// <param name="list">查询条件</param>
        /// <param name="type"> 申请变更查询的类型  ysp 已审批 wsp 未审批  yth 已退回</param>
        /// <returns></returns>
        public int GetChangeCharApprovalCount(List<IDataItem> list, string type)
        {
            // Count partner of RetrieveChangeCharApproval_List; its inner WHERE and type cases
            // must stay identical to that method for counts to match the pages.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();

            // Same derived table as the approval list, with a.shsjzt=100 and b.state=0 applied
            // inside.
            string sqlString = @"
SELECT COUNT(*) FROM 
(
    SELECT  a.sqjlID,b.xmmc,b.state,b.gclb_com,c.CodeInfo as gclb,b.bjbh,a.datastate,a.shsjzt,a.shr,a.shsj,a.spsjzt,a.spr,a.spsj,a.sqsj,a.sqsjzt,a.xmid,a.xmsczy,ryxm,case when sqsjzt='0' or sqjlID  IS NULL  THEN '申请' when sqsjzt='50' and shsjzt='0' and  spsjzt='0' and  sjht_sjzt='0' then '已申请' when  sqsjzt='50' and shsjzt='100' and  spsjzt='0' and  sjht_sjzt='0' then '已审核'
            when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='0' then '已审批'  when  sqsjzt='50' and shsjzt='100' and  spsjzt='100' and  sjht_sjzt='100' then '已换图'  ELSE '' END AS [apply]
            ,ISNULL(b.Sfbgxm,'0') as Sfbgxm,isnull(b.DrawingType,'PDF') as DrawingType
            ,isnull(b.BIMRelationProjectID,'') as BIMRelationProjectID  
    FROM  scgl_sqjlb as a
    LEFT JOIN scgl_xmxx as b on a.xmid = b.xmid
    LEFT JOIN SGTSC_Code as c on b.gclb_com=c.Code and c.CodeType='工程类别'
    --INNER JOIN (select top 1 xmid,PostBackDate,PostBackReason from scgl_postBack where  dhlx='HTSHDH' order by PostBackDate desc) as d on a.sqjlID=d.xmid
    WHERE a.shsjzt=100 and b.state=0 
) AS t WHERE 1=1 ";

            // Mirrors the approval list's ysp, wsp and yth clauses.
            switch (type)
            {
                case "ysp":
                    sqlString += " and sqsjzt = 100  and spsjzt = 100 ";
                    break;
                case "wsp":
                    sqlString += " and sqsjzt = 100  and spsjzt = 0 ";
                    break;
                case "yth":
                    sqlString += " and datastate = -50 ";
                    break;
            }
            DataUtility.GetSearchClause(list, param, ref sqlString);

            // Parses the single COUNT(*) value; a null or non-numeric result makes int.Parse
            // throw.
            return int.Parse(DB.ExeSqlForString(sqlString, param));
        }



        /// <summary>
        /// 读取sqjlb数据
        /// </summary>
        /// <param name="sqjlbID"></param>
        /// <returns></returns>
        public DataTable ReadOnlySqjlbxx(string sqjlbID)
        {
            // Looks up by the sqjlID key through a parameter; an unknown id gives a table with the
            // columns and no rows.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@sqjlbID", sqjlbID);
            string sqlString = " SELECT a.* FROM scgl_sqjlb as a where sqjlID = @sqjlbID";
            return DB.ExeSqlForDataTable(sqlString, param, "dt");
        }


        /// <summary>
        ///  添加申请返工记录数据
        /// </summary>
        /// <param name="dtsqjlbxx"></param>
        public void submitChangeSqjlb(DataTable dtsqjlbxx)
        {
            // The 1=2 condition returns scgl_sqjlb's columns and no rows, giving DB.Update the
            // table layout against which the rows of dtsqjlbxx are written.
            string sqlString = "select * from scgl_sqjlb where 1=2 ";

            DB.Update(sqlString, null, dtsqjlbxx);
        }


        /// <summary>
        /// 获取RecId 返回 recid
        /// </summary>
        /// <returns></returns>
        public string GetRecID()
        {
            // Next LogID is one above the current maximum. An empty table gives ISNULL(NULL,0)+1 =
            // 1, and a maximum of 41 gives "42". The value comes back as text.
            string sqlString = " SELECT ISNULL(MAX(LogID), 0) + 1 FROM scgl_postBack ";
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            return DB.ExeSqlForString(sqlString, param);

        }


        /// <summary>
        ///  添加回退 设计院 添加回退原因
        /// </summary>
        /// <param name="dtPostBack"></param>
        public void submitChangePostBack(DataTable dtPostBack)
        {
            // Same pattern as submitChangeSqjlb: a no-row query supplying scgl_postBack's layout
            // for DB.Update to write dtPostBack against.
            string sqlString = "select * from scgl_postBack where 1=2 ";

            DB.Update(sqlString, null, dtPostBack);
        }


        /// <summary>
        ///  读取返回信息表
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScglPostBack()
        {
            // Returns an empty table with scgl_postBack's columns, the shape that
            // submitChangePostBack writes from, so callers can add rows to it and submit them.
            string sqlString = " select * from scgl_postBack where 1=2";

            return DB.ExeSqlForDataTable(sqlString, null, "dt");
        }

        /// <summary>
        /// 申请，根据申请表id 获取项目信息
        /// </summary>
        /// <param name="sqjlbId"></param>
        /// <returns></returns>
        public DataTable ReadXmxx_SqjlbId(string sqjlbId)
        {
            // The INNER JOIN means a sqjlID whose xmid has no scgl_xmxx row returns no rows.
            // SELECT * returns the columns of both tables, xmid among them twice.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@sqjlbId", sqjlbId);
            string sqlString = @"
SELECT * FROM  scgl_xmxx as a
INNER JOIN scgl_sqjlb  as b on a.xmid=b.xmid
WHERE sqjlID = @sqjlbId
 ";
            return DB.ExeSqlForDataTable(sqlString, param, "dt");
        }

        /// <summary>
        /// 删除申请表数据根据申请记录id
        /// </summary>
        /// <param name="sqjlbID">申请记录id</param>
        /// <returns></returns>
        public int DeleteSqjlb(string sqjlbID)
        {
            int result;
            // Deletes only the scgl_sqjlb row; the matching scgl_tzsqjlb rows are removed
            // separately by DeleteTzsqjlb.
            string cmdText = "DELETE FROM  scgl_sqjlb where sqjlID=@sqjlID;";
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@sqjlID", sqjlbID);
            // Returns whatever ExecuteNonQuerySql reports for the delete.
            result = DB.ExecuteNonQuerySql(cmdText, param);

            return result;
        }

        /// <summary>
        /// 删除外审上传文件记录
        /// </summary>
        /// <param name="sqjlbID">申请记录id</param>
        /// <returns></returns>
        public int DeleteTzsqjlb(string sqjlbID)
        {
            int result;

            // Removes every scgl_tzsqjlb row that carries this sqjlID, so several files under one
            // application go together.
            string cmdText = "DELETE FROM scgl_tzsqjlb where sqjlID=@sqjlID ";
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@sqjlID", sqjlbID);
            result = DB.ExecuteNonQuerySql(cmdText, param);
            return result;
        }

        /// <summary>
        /// 获取换图申请的条数
        /// </summary>
        /// <param name="list"> 查询条件</param>
        /// <param name="type"> 查询条件类型  wsq 未申请变更  ysq 已申请变更 sjytj 已提交 设计院审批</param>
        /// <returns></returns>
        public int GethtsqCount(List<IDataItem> list, string type)
        {
            // Count partner of Retrievehtsq_List; each type's SQL repeats the list's inner query
            // with COUNT(*).
            SqlParameterCollection param = DB.CreateSqlParameterCollection();

            // If type matches none of the three cases, sqlString stays empty when it reaches
            // GetSearchClause and the query.
            string sqlString = string.Empty;

            switch (type)
            {
                case "wsq":
                    // Derived table d keeps the smallest sjht_sjzt per xmid, so one sqjlb row at 0
                    // makes the whole project 0. For example, rows at 100 and 0 give 0, which
                    // lands in ysq. isnull(...,100) counts projects with no sqjlb row as not
                    // applied. The WHERE on c.DataState also drops projects without a matching
                    // scgl_sclc row, despite the LEFT JOIN.
                    sqlString = @"   
SELECT count(*) FROM 
(
    SELECT distinct a.xmid,a.xmmc,a.bjbh,a.rwfp_rq,c.sclc AS sclc_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,c.sc_jsrq,c.blqx,a.kcdw_mc,c.RecId,
            CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,ISNULL(c.DataState,0) AS DataState,
            case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End AS gclb,a.ssds_com,a.ssqx_com,
            d.sjht_sjzt
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and a.sclc=c.sclc
    LEFT JOIN (select xmid,min(sjht_sjzt) as sjht_sjzt from scgl_sqjlb group by xmid) as d on a.xmid = d.xmid 
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = '抽中')) AND c.sc_sjzt=0 AND a.state = 0 AND a.rwfp_sjzt=100
) AS t WHERE 1=1 and isnull(sjht_sjzt,100) <> 0 ";
                    break;
                case "ysq":
                    // Same query as wsq but keeps projects whose smallest sjht_sjzt is 0, meaning
                    // at least one sqjlb row at 0.
                    sqlString = @"   
SELECT count(*) FROM 
(
    SELECT distinct a.xmid,a.xmmc,a.bjbh,a.rwfp_rq,c.sclc AS sclc_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,c.sc_jsrq,c.blqx,a.kcdw_mc,c.RecId,
            CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,ISNULL(c.DataState,0) AS DataState,
            case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End AS gclb,a.ssds_com,a.ssqx_com,
            d.sjht_sjzt
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and a.sclc=c.sclc
    LEFT JOIN (select xmid,min(sjht_sjzt) as sjht_sjzt from scgl_sqjlb group by xmid) as d on a.xmid = d.xmid 
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = '抽中')) AND c.sc_sjzt=0 AND a.state = 0 AND a.rwfp_sjzt=100
) AS t WHERE 1=1 and isnull(sjht_sjzt,100) = 0 ";
                    break;
                case "sjytj":
                    // Joins scgl_sqjlb directly instead of the per-project minimum, so a project
                    // counts if any of its rows has sjht_sjzt = 100. DISTINCT collapses rows that
                    // differ only in sqjlb columns, because d.sjht_sjzt is the only one selected.
                    sqlString = @"   
SELECT count(*) FROM 
(
    SELECT distinct a.xmid,a.xmmc,a.bjbh,a.rwfp_rq,c.sclc AS sclc_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,c.sc_jsrq,c.blqx,a.kcdw_mc,c.RecId,
            CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,ISNULL(c.DataState,0) AS DataState,
            case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End AS gclb,a.ssds_com,a.ssqx_com,
            d.sjht_sjzt
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and a.sclc=c.sclc
    LEFT JOIN scgl_sqjlb as d on a.xmid = d.xmid 
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = '抽中')) AND c.sc_sjzt=0 AND a.state = 0 AND a.rwfp_sjzt=100
) AS t WHERE 1=1 and sjht_sjzt = 100 ";
                    break;
            }
            // Caller conditions are added to the outer WHERE on t after the type filter.
            DataUtility.GetSearchClause(list, param, ref sqlString);

            // Parses the single count; an empty or non-numeric result makes int.Parse throw.
            return int.Parse(DB.ExeSqlForString(sqlString, param));

        }
        /// <summary>
        ///  换图申请查询列表
        /// </summary>
        /// <param name="list"> 查询条件</param>
        /// <param name="pageSize">每页显示的条数</param>
        /// <param name="pageIndex">要查询具体的页数</param>
        /// <param name="orderby">排序条件</param>
        /// <param name="allRecordCount">总的数据集个数</param>
        /// <param name="type"> 查询条件类型  wsq 未申请变更  ysq 已申请变更 sjytj 已提交 设计院审批</param>
        /// <returns></returns>
        public DataTable Retrievehtsq_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {

            allRecordCount = 0;

            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@ccjg", XmCcjg.未知.ToString());

            string sqlString = string.Empty;

            // Each case must stay identical to its counterpart in GethtsqCount, apart from SELECT
            // *, so the counts agree with the pages.
            switch (type)
            {
                case "wsq":
                    // wsq: the per-project minimum of sjht_sjzt, with a missing value treated as
                    // 100, must not be 0. The CASE turns sclc 0 into '一审' and 2 into '复审第2轮'. The
                    // Sfbgxm flag '1' appends '(变更)' to the category name.
                    sqlString = @"   
SELECT * FROM 
(
    SELECT distinct a.xmid,a.xmmc,a.bjbh,a.rwfp_rq,c.sclc AS sclc_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,c.sc_jsrq,c.blqx,a.kcdw_mc,c.RecId,
            CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,ISNULL(c.DataState,0) AS DataState,
            case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End AS gclb,a.ssds_com,a.ssqx_com,
            d.sjht_sjzt
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and a.sclc=c.sclc
    LEFT JOIN (select xmid,min(sjht_sjzt) as sjht_sjzt from scgl_sqjlb group by xmid) as d on a.xmid = d.xmid 
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = '抽中')) AND c.sc_sjzt=0 AND a.state = 0 AND a.rwfp_sjzt=100
) AS t WHERE 1=1 and isnull(sjht_sjzt,100) <> 0 ";
                    break;
                case "ysq":
                    // ysq: same inner query, keeping projects whose smallest sjht_sjzt is 0.
                    sqlString = @"   
SELECT * FROM 
(
    SELECT distinct a.xmid,a.xmmc,a.bjbh,a.rwfp_rq,c.sclc AS sclc_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,c.sc_jsrq,c.blqx,a.kcdw_mc,c.RecId,
            CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,ISNULL(c.DataState,0) AS DataState,
            case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End AS gclb,a.ssds_com,a.ssqx_com,
            d.sjht_sjzt
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and a.sclc=c.sclc
    LEFT JOIN (select xmid,min(sjht_sjzt) as sjht_sjzt from scgl_sqjlb group by xmid) as d on a.xmid = d.xmid 
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = '抽中')) AND c.sc_sjzt=0 AND a.state = 0 AND a.rwfp_sjzt=100
) AS t WHERE 1=1 and isnull(sjht_sjzt,100) = 0 ";
                    break;
                case "sjytj":
                    // sjytj: raw join to scgl_sqjlb, so any row with sjht_sjzt = 100 qualifies the
                    // project, with DISTINCT merging duplicates.
                    sqlString = @"   
SELECT * FROM 
(
    SELECT distinct a.xmid,a.xmmc,a.bjbh,a.rwfp_rq,c.sclc AS sclc_com,a.gclb_com,a.xmfl,a.jsdw_mc,a.sjdw_mc,c.sc_jsrq,c.blqx,a.kcdw_mc,c.RecId,
            CASE c.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(c.sclc AS varchar)+'轮' END AS sclc,ISNULL(c.DataState,0) AS DataState,
            case when ISNULL(a.Sfbgxm,'0')='1' then b.CodeInfo + '(变更)' ELSE b.CodeInfo End AS gclb,a.ssds_com,a.ssqx_com,
            d.sjht_sjzt
            ,ISNULL(a.Sfbgxm,'0') as Sfbgxm,isnull(a.DrawingType,'PDF') as DrawingType
            ,isnull(a.BIMRelationProjectID,'') as BIMRelationProjectID
    FROM scgl_xmxx AS a
    LEFT JOIN SGTSC_Code  AS b on a.gclb_com = b.Code AND b.CodeType = '工程类别'
    LEFT JOIN scgl_sclc AS c on a.xmid=c.xmid and a.sclc=c.sclc
    LEFT JOIN scgl_sqjlb as d on a.xmid = d.xmid 
    WHERE c.DataState=100  and (a.Isexempt <> 1 or (a.Isexempt = 1 and ISNULL(a.yh_jg,0) = '抽中')) AND c.sc_sjzt=0 AND a.state = 0 AND a.rwfp_sjzt=100
) AS t WHERE 1=1 and sjht_sjzt = 100 ";
                    break;
            }

            // Appends the caller's search conditions and parameters after the type filter.
            DataUtility.GetSearchClause(list, param, ref sqlString);

            // DB pages and sorts the filtered text and sets allRecordCount.
            return DB.ExeSqlForDataTable(sqlString, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// Lists scgl_tzsqjlb file records with their application, project, dtgc and drawing
        /// details, paged and sorted by DB. It has no type code; filtering beyond b.sqsjzt=100
        /// comes only from list.
        /// </summary>
        public DataTable RetrieveScgl_tzsqjlb_List(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {

            SqlParameterCollection param = DB.CreateSqlParameterCollection();

            // Assigned before the query; the paging call below overwrites it.
            allRecordCount = 0;

            // The inner WHERE b.sqsjzt=100 also drops file rows without a matching scgl_sqjlb row,
            // since a NULL sqsjzt fails it. HTTzFileName takes scgl_Tzxx's file name only once the
            // application's sjht_sjzt is 100, and is '' otherwise. scgl_Tzxx is matched on both
            // TzId and sclc.
            string sqlString = @"   
SELECT * FROM 
(
    SELECT 
	b.xmid, c.xmmc, c.bjbh, a.sclc AS sclc_com, a.sqjlID, 
    (CASE a.sclc WHEN 0 THEN '一审' ELSE '复审第'+ CAST(a.sclc AS varchar)+'轮' END) AS sclc,
    d.dtgcmc,a.Sczy,a.Tzlb,a.TzFileName,a.TzNewFileName,b.yxhtsj,b.sjht_rq,(case when b.sjht_sjzt = 100 then e.TzFileName else '' end) as HTTzFileName
    FROM scgl_tzsqjlb AS a
    LEFT JOIN scgl_sqjlb  AS b on a.sqjlID = b.sqjlID
    LEFT JOIN scgl_xmxx AS c on b.xmid = c.xmid 
    LEFT JOIN scgl_xmdtgc AS d on d.xmid = c.xmid and a.dtgcId = d.dtgcID
    LEFT JOIN scgl_Tzxx AS e on a.TzId = e.TzxxID and a.sclc = e.sclc
	where b.sqsjzt=100
) AS t WHERE 1=1 
 ";
            // Adds the caller's conditions and their parameters to the outer WHERE on t.
            DataUtility.GetSearchClause(list, param, ref sqlString);

            // DB applies orderby, pageSize and pageIndex and reports the total through
            // allRecordCount.
            return DB.ExeSqlForDataTable(sqlString, param, "t", orderby, pageSize, pageIndex, out allRecordCount);

        }

    }
}
