/*
 * Serves read-only data for BIM drawing exchange. Each method binds its identifiers as named
 * parameters through the shared DB operator, runs one SQL statement and returns the rows as a
 * DataTable, or reduces them to a bool. Project and building lookups alias columns to the digit*
 * and njm* names the BIM side reads. Drawing lookups build a download URL inside the SQL from a
 * caller-supplied virtual path, the project id of the joined building and the stored file name.
 * The only shared state is DB, which must be assigned before any call.
 */
using System.Data;
using System.Linq;
using Bigdesk8.Data;
using Bigdesk8;

namespace SGTSC.DAL
{
    /// <summary>
    /// Every method dereferences DB at once without a null check, so a missing assignment surfaces
    /// as a NullReferenceException on the first call.
    /// </summary>
    public class BIM_DAL
    {
        /// <summary>
        /// 获取数据库操作类对象
        /// </summary>
        public DBOperator DB { get; set; }
        /// <summary>
        /// 获取项目的基本信息
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <returns>项目的基本信息</returns>
        public DataTable GetXmxx_BIM(string xmid)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();

            p.Add("@xmid", xmid);

            // At most one row is expected per project id; the English aliases are the field names
            // the BIM consumer reads, so renaming an alias changes that contract.
            string cmdText = @"select 
                    a.xmid as digitProjectId,
                    a.xmmc as digitProjectName,
                    a.prjNum as digitProjectCode,
                    a.sclc as digitRound,
                    a.gcgk as digitProjectDescription
                    from scgl_xmxx as a
                    where a.xmid=@xmid ";

            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }
        /// <summary>
        /// 获取项目的单体信息
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <returns>项目的单体信息</returns>
        public DataTable GetDtxx_BIM(string xmid)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();

            p.Add("@xmid", xmid);

            // Only buildings flagged dtgc_sfBIM=1 are returned, and a NULL flag is excluded as
            // well; the description column is always an empty string because no source column
            // feeds it.
            string cmdText = @"select 
                    a.dtgcId as digitBuildingId,
                    a.dtgcmc as digitBuildingName,
                    '' as digitBuildingDescription
                    from scgl_xmdtgc as a
                    where a.xmid=@xmid and a.dtgc_sfBIM=1 ";

            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }
        /// <summary>
        /// 获取项目的图纸信息
        /// </summary>
        ///<param name="dtgcId">单体工程标识</param>
        /// <param name="sclc">施工第几轮</param>
        /// <param name="StorTzFileVirtualPath">单体工程的图纸路径</param>
        /// <returns>项目的图纸信息</returns>
        public DataTable GetTzxx_BIM(string dtgcId, string sclc, string StorTzFileVirtualPath)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@dtgcId", dtgcId);
            p.Add("@sclc", sclc);
            p.Add("@StorTzFileVirtualPath", StorTzFileVirtualPath);

            // The URL is glued together in SQL from a fixed host prefix, the virtual path,
            // '/UploadFile/', the building's project id and the stored file name. Under SQL
            // Server's default null concatenation, a building row missing from the left join makes
            // njmUrl NULL. Only files whose original name ends in .njm, with Datastate 10 and the
            // requested round, are listed, and the create and last-modify times both come from
            // tzscrq.
            string cmdText = @"select 
                    a.njmsczy as domain,
                    a.tzxxId as njmId,
                    'http://203.0.113.59:8088/'+@StorTzFileVirtualPath+'/UploadFile/'+b.xmid+'/'+a.TzNewFileName as njmUrl,
				  --'http://drawings.example/'+@StorTzFileVirtualPath+'/UploadFile/'+b.xmid+'/'+a.TzNewFileName as njmUrl,
                    a.tzscrq as njmCreateTime,
                    a.tzscrq as njmLastModifyTime,
                    a.njmMD5 as njmMd5
                    from scgl_Tzxx as a
                    left join scgl_xmdtgc as b on a.dtgcId=b.dtgcId
                    where a.dtgcId=@dtgcId and a.sclc=@sclc and a.TzFileName like '%.njm' and a.Datastate=10 ";


            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }
        /// <summary>
        /// 获取BIM图纸信息
        /// </summary>
        /// <param name="tzxxId">项目的图纸信息</param>
        /// <param name="sclc">施工第几轮</param>
        /// <param name="StorTzFileVirtualPath">单体工程的图纸路径</param>
        /// <returns>单体信息</returns>
        public DataTable GetSimpleTzxx_BIM(string tzxxId, string sclc, string StorTzFileVirtualPath)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@tzxxId", tzxxId);
            p.Add("@sclc", sclc);
            p.Add("@StorTzFileVirtualPath", StorTzFileVirtualPath);

            // Unlike GetTzxx_BIM, this looks up a single drawing by id and applies no extension or
            // Datastate filter. It adds a constant platformType column and returns the original
            // file name as njmName.
            string cmdText = @"select 
                    'http://203.0.113.59:8088/'+@StorTzFileVirtualPath+'/UploadFile/'+b.xmid+'/'+a.TzNewFileName as njmUrl,
				  --'http://drawings.example/'+@StorTzFileVirtualPath+'/UploadFile/'+b.xmid+'/'+a.TzNewFileName as njmUrl,
                    a.TzFileName as njmName,
                    a.njmsczy as domain,
                    a.njmMD5 as md5,
                    a.tzxxId as njmId,
                    a.tzscrq as njmCreateTime,
                    'JIANG_BEI_TU_SHEN' as platformType
                    from scgl_Tzxx as a
                    left join scgl_xmdtgc as b on a.dtgcId=b.dtgcId
                    where a.tzxxId=@tzxxId and a.sclc=@sclc ";


            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }
        /// <summary>
        /// 获取单体工程信息
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <returns>单体工程信息</returns>
        public DataTable ReadDtxx(string xmid)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            // Uses the same filter as GetDtxx_BIM but returns every raw column under its stored
            // name rather than the BIM aliases.
            string cmdText = "select * from scgl_xmdtgc where xmid=@xmid and dtgc_sfBIM=1";
            return DB.ExeSqlForDataTable(cmdText, p, "dt");

        }

        /// <summary>
        /// 获取监管系统的xmid以及施工企业的xmid
        /// </summary>
        /// <param name="xmid">项目标识</param>
        ///<returns>datatable</returns>
        public DataTable GetXmxx_XF(string xmid)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();

            p.Add("@xmid", xmid);

            // Returns the project's subappguid under the alias stguid; an unknown xmid yields an
            // empty table, not an error.
            string cmdText = @"select 
                    a.subappguid as stguid
                    from scgl_xmxx as a
                    where a.xmid=@xmid ";

            return DB.ExeSqlForDataTable(cmdText, p, "dt");
        }

        /// <summary>
        /// 获取项目发布的底图情况
        /// </summary>
        /// <param name="xmid">监管系统的xmid</param>
        /// <param name="xmsczy_com">项目属主作用</param>
        /// <param name="sclc">第几轮上传情况</param>
        /// <returns>bool</returns>
        public bool GetBimCheckState(string xmid, string xmsczy_com,string sclc)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();

            p.Add("@xmid", xmid);
            p.Add("@xmsczy_com", xmsczy_com);
            p.Add("@sclc",sclc);

            // Unlike isExistTwodimensionDtxx, ISNULL treats a missing BIM flag as 0, so such
            // buildings are left out. Only drawings with datastate 10 for the given round and
            // owner code count.
            string cmdText = @"select 
                    bimCheckState
                    from scgl_tzxx as a
                    left join scgl_xmdtgc as b on a.dtgcId=b.dtgcId
                    left join scgl_xmxx as c on b.xmid=c.xmid
                    where b.xmid=@xmid and ISNULL(b.dtgc_sfBIM,0)=1 and a.sclc=@sclc and a.sczy_code=@xmsczy_com and a.datastate=10";

            DataTable dt = DB.ExeSqlForDataTable(cmdText, p, "dt");

            // Starts as true so that a query matching no drawings reports true.
            bool result = true;

            foreach (DataRow item in dt.Rows)
            {
                // Any row whose state text is not exactly "1" clears the result, and DBNull's
                // empty text counts too. For states 1, 1, 0 the result is false, and the loop
                // keeps scanning after the first failure.
                if (item["bimCheckState"].ToString() != "1")
                {
                    result = false;
                }
            }

            return result;
        }
        /// <summary>
        /// 获取数字工地项目是否绑定和上传过底图的情况
        /// </summary>
        /// <param name="xmid">监管系统的xmid</param>
        ///<param name="xmsczy_com">项目属主作用</param>
        ///<param name="sclc_com">第几轮上传情况</param>
        ///<param name="scrsf">是否施工企业作用</param>
        /// <returns>DateTable</returns>
        public DataTable GetBIMscjl(string xmid, string xmsczy_com, string sclc_com, string scrsf)
        {
            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            p.Add("@xmsczy_com", xmsczy_com);
            p.Add("@sclc_com", sclc_com);
            p.Add("@scrsf", scrsf);
            // Matches projects whose BIMRelationProjectID equals the given id and whose
            // DrawingType is 'BIM'. The WHERE conditions on b's columns drop projects with no
            // matching scgl_scjlb record despite the left join. Unlike the other methods, the
            // table is named "t".
            string cmdText = @"
SELECT a.xmid,
       a.xmmc,
       a.sclc,
       ISNULL(a.DrawingType, '')  AS DrawingType,
       a.BIMRelationProjectID,
       b.sjzt
FROM   scgl_xmxx                  AS a
       left JOIN scgl_scjlb       AS b
            ON  a.xmid = b.xmid
            AND a.sclc = b.sclc
WHERE  a.BIMRelationProjectID = @xmid
       AND a.DrawingType = 'BIM'
       and b.sclc=@sclc_com 
       and b.xmsczy_com=@xmsczy_com
       and b.scr_sf=@scrsf
";
            return DB.ExeSqlForDataTable(cmdText, p, "t");
        }

        /// <summary>
        /// 获取数字工地项目中是否存在平面图的图纸
        /// </summary>
        /// <param name="xmid">监管系统的xmid</param>
        /// <returns>bool</returns>
        public bool isExistTwodimensionDtxx(string xmid)
        {
            bool result = false;

            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@xmid", xmid);
            // dtgc_sfBIM <> 1 excludes rows where the flag is NULL, since a comparison with NULL
            // is not true, so only buildings with a stored non-1 flag count.
            string cmdText = @" SELECT a.* FROM scgl_xmdtgc as a 
                            where a.xmid = @xmid and a.dtgc_sfBIM <>1 ";

            DataTable dt = DB.ExeSqlForDataTable(cmdText, p, "dt");

            // The answer is true when one or more such building rows exist and false when none do.
            if (dt.Rows.Count > 0)
            {
                result = true;
            }

            return result;
        }
    }
}
