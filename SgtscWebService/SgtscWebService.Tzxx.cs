/*
 * Serves drawing data for the review web service: each web method wraps its work in Run, parses
 * the key/value parameters string with ToItems, and answers with a SimpleResult built by Ok, Fail,
 * From or Done. Drawing records come from scgl_Tzxx joined to units, projects and codes, either
 * through SQL text run by Query or through the BLL classes. File upload and download share
 * TzFilePath, which resolves a project's storage folder from its scgl_xmxx row. The BIM and AI
 * methods report conversion state, comparison diffs and review-report availability from stored
 * records and files.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Bigdesk8;
using Bigdesk8.Data;
using Newtonsoft.Json;
using OBDADEX.BLL.BIM;
using SGTSC.BLL;
using SGTSC.BLL.BIM;
using SGTSC.DAL;

namespace SGTSC.WebService
{
    /// <summary>
    /// 图纸信息、图纸文件的上传下载、BIM 模型与比对、AI 审图
    /// </summary>
    public partial class SgtscWebService
    {
        #region 图纸信息

        /// <summary>
        /// 修改图纸（TzxxID + 送审轮次）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateTzxx(string tzxxId, int sclc, string parameters)
        {
            // A false return from the BLL is reported as a failed result carrying the "saved
            // information is empty" message instead of Ok.
            return Run(() => new Web_Project_BLL().UpdateTzxx(tzxxId, sclc, parameters) ? Ok() : new SimpleResult() { ResultCode = false, ResultMessage = "保存的信息为空。" });
        }

        /// <summary>
        /// 图纸及其所属单体工程、项目、图纸类别说明（CodeDesc）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadTzxx(string parameters)
        {
            // The joined select is wrapped in an outer query ending in "where 1=1" so that
            // conditions can follow as "and" clauses; the items parsed from parameters go to Query
            // with it.
            return Run(() => Ok(Query(@"
select * from (
    select b.xmid,c.xmmc,b.dtgcmc,d.CodeDesc,a.*
    from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    left join scgl_xmxx as c on b.xmid = c.xmid
    left join SGTSC_Code as d on a.Tzlb_code = d.Code and d.CodeType = '图纸类别'
) as tt where 1=1", ToItems(parameters))));
        }

        /// <summary>
        /// 图纸及其送审轮次的审查状态
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadTzxxAndSclc(string parameters)
        {
            return Run(() => Ok(Query(@"
select * from (
    select b.xmid,c.sc_sjzt,c.scjl,a.*
    from scgl_Tzxx as a
    left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    left join scgl_sclc as c on b.xmid = c.xmid and a.sclc = c.sclc
) as tt where 1=1", ToItems(parameters))));
        }

        /// <summary>
        /// 勘察设计单位本轮上传的某专业图纸（xmid、sclc、Sczy_code）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadKcsjdwTzxx(string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                // sclc arrives as text inside parameters and is converted with Utilities.ToInt32
                // before the BLL call; From turns the BLL's result into the SimpleResult.
                return From(new KcSjdwBDPL().ReadTzxxBySczy(Item(list, "xmid"), Utilities.ToInt32(Item(list, "sclc")), Item(list, "Sczy_code")));
            });
        }

        /// <summary>
        /// 单体工程下所选专业的图纸（sclc_com 为空时为全部轮次），带所属项目 xmid（下载地址按它）；图纸均按单体工程存放，Grade 为 0
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadDownLoadTzxxBySczys(string dtgcId, string sclc_com, string[] xmsczy_coms, string tzfl)
        {
            return Run(() =>
            {
                // Query takes parameters as a flat sequence of name, value, name, value; @sclc is
                // always supplied even when the clause that uses it is not added.
                List<object> values = new List<object>() { "@dtgcID", dtgcId, "@TzFl", tzfl, "@sclc", sclc_com };
                // The IN list opens with an empty string so it is never empty: with no codes
                // passed it becomes "in ('')" and only rows whose Sczy_code is '' match, rather
                // than producing invalid SQL.
                string sql = "select '0' as Grade,b.xmid,a.* from scgl_Tzxx as a left join scgl_xmdtgc as b on a.dtgcID = b.dtgcID where a.dtgcID = @dtgcID and a.TzFl = @TzFl and a.Datastate <> -1 and a.Sczy_code in (''";
                for (int i = 0; xmsczy_coms != null && i < xmsczy_coms.Length; i++)
                {
                    // Each code gets its own numbered parameter, e.g. two codes give "in
                    // ('',@sczy0,@sczy1)" with the pairs @sczy0 and @sczy1 appended to values.
                    sql += ",@sczy" + i;
                    values.Add("@sczy" + i);
                    values.Add(xmsczy_coms[i]);
                }
                sql += ")";
                // With sclc_com null or empty every round is returned; otherwise only drawings of
                // that round.
                if (!string.IsNullOrEmpty(sclc_com))
                {
                    sql += " and a.sclc = @sclc";
                }
                return Ok(Query(sql, null, values.ToArray()));
            });
        }

        /// <summary>
        /// 图纸在下一轮的送审成果
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadMaxTzxx(string tzxxId, int sclc)
        {
            return Run(() => Ok(new Tzxx_BLL().ReadChildData(tzxxId, sclc.ToString())));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<bool> IsHfyjs(string xmid, string dtgcId, int sclc_com)
        {
            return Run(() => Ok(new Tzxx_BLL().IsHfyjs(xmid, sclc_com.ToString())));
        }

        /// <summary>
        /// 单体工程图纸的最大送审轮次
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadMaxsclc(string dtgcID, string parameters)
        {
            // Deleted drawings (Datastate -1) do not count; a unit with no drawings yields one row
            // whose sclc is DBNull.
            return Run(() => Ok(Query("select max(sclc) as sclc from scgl_Tzxx where dtgcID = @dtgcID and Datastate <> -1", ToItems(parameters), "@dtgcID", dtgcID)));
        }

        /// <summary>
        /// 审查专家的图纸树：NodeLevel 1 为此前轮次的最新图纸，NodeLevel 2 为本轮图纸，并带图纸的状态列（Datastate、Sfzg_* ...）；
        /// TzFileName 为上传的文件名（带扩展名，客户端按扩展名打开图纸）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> RetrieveWjtz_Sczj(string dtgcID, int sclc, string scrsf, string sf_bzy, string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                Tzxx_BLL tzxx = new Tzxx_BLL();
                // Earlier rounds' drawings (NodeLevel 1) form the base table, then the current
                // round's rows are merged in, and any column the second table has that the first
                // lacks is added.
                DataTable tree = tzxx.ReadTzxx_lc(list, dtgcID, sclc.ToString());
                tree.Merge(tzxx.ReadChildData_lc(list, dtgcID, sclc.ToString()), false, MissingSchemaAction.Add);
                DataTable tz = Query("select * from scgl_Tzxx where dtgcID = @dtgcID", null, "@dtgcID", dtgcID);
                // TzFileName from the tree is dropped so the loop below re-adds it from scgl_Tzxx
                // with the stored upload name; the tree must contain this column or Remove throws.
                tree.Columns.Remove("TzFileName");
                List<DataColumn> added = new List<DataColumn>();
                foreach (DataColumn column in tz.Columns)
                {
                    // Only columns the tree lacks are added, so the tree's own values win for
                    // every shared column; the added list remembers which ones to fill.
                    if (!tree.Columns.Contains(column.ColumnName))
                    {
                        added.Add(tree.Columns.Add(column.ColumnName, column.DataType));
                    }
                }
                foreach (DataRow row in tree.Rows)
                {
                    // Each tree row is matched to scgl_Tzxx by integer TzxxID and sclc, e.g.
                    // TzxxID 12 in round 2 gives the filter "TzxxID = 12 and sclc = 2"; with no
                    // match the added columns stay DBNull, and with several matches the last one's
                    // values remain.
                    foreach (DataRow source in tz.Select("TzxxID = " + Utilities.ToInt32(row["TzxxID"]) + " and sclc = " + Utilities.ToInt32(row["sclc"])))
                    {
                        foreach (DataColumn column in added)
                        {
                            row[column] = source[column.ColumnName];
                        }
                    }
                }
                return Ok(tree);
            });
        }

        /// <summary>
        /// 单体工程的全部送审图纸
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> RetrieveWjtzView_Sczj(string dtgcID, string parameters)
        {
            return Run(() => Ok(Query(TzxxOfDtgc, ToItems(parameters), "@dtgcID", dtgcID)));
        }

        /// <summary>
        /// 勘察设计单位上传的单体工程图纸（按 TzFl、Tzlb_code）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> RetrieveWjtzView_KcSjdw(string dtgcID, string parameters)
        {
            return Run(() => Ok(Query(TzxxOfDtgc, ToItems(parameters), "@dtgcID", dtgcID)));
        }

        /// <summary>
        /// Shared by RetrieveWjtzView_Sczj and RetrieveWjtzView_KcSjdw: every row is NodeLevel 1
        /// and id is the first three characters of TzFileName, and deleted drawings are left out.
        /// </summary>
        private const string TzxxOfDtgc = @"
select * from (
    select 1 as NodeLevel,substring(a.TzFileName,1,3) as id,a.*
    from scgl_Tzxx as a
    where a.dtgcID = @dtgcID and a.Datastate <> -1
) as tt where 1=1";

        /// <summary>
        /// 项目关联的勘察项目（SGTSC_SCXM_KCSCXM）的图纸，kcxmid 为勘察项目ID
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> RetrieveWjtz_Xmkcbg(string dtgcID, string parameters)
        {
            // The join walks from the given unit d to its project (k.XMGuid), then to the linked
            // survey project (k.KcxmGuid), then to that survey project's units b and their
            // drawings a; the inner joins return nothing when no link exists.
            return Run(() => Ok(Query(@"
select * from (
    select 1 as NodeLevel,substring(a.TzFileName,1,3) as id,k.KcxmGuid as kcxmid,a.*
    from scgl_Tzxx as a
    inner join scgl_xmdtgc as b on a.dtgcID = b.dtgcID
    inner join SGTSC_SCXM_KCSCXM as k on b.xmid = k.KcxmGuid
    inner join scgl_xmdtgc as d on d.xmid = k.XMGuid
    where d.dtgcID = @dtgcID and a.Datastate <> -1
) as tt where 1=1", ToItems(parameters), "@dtgcID", dtgcID)));
        }

        #endregion

        #region 图纸文件

        /// <summary>
        /// 项目图纸在文件服务器上的虚拟目录
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public string GetStorTzFileVirtualPath(string xmid)
        {
            return Call(() => new SundriesBFP().GetStorTzFileVirtualPath(xmid));
        }

        /// <summary>
        /// 上传图纸文件到项目存储目录\xmid\文件名；isAppend 为 true 时接在已有内容之后（分块上传）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> UploadFile(string pFileName, string xmid, byte[] pFileContent, bool isAppend)
        {
            return Run(() =>
            {
                // TzFilePath keeps only the file-name part of pFileName, so any directory in it is
                // ignored and the file always lands under the project folder.
                string path = TzFilePath(xmid, pFileName);
                // CreateDirectory does nothing when the folder already exists, so every chunk can
                // call it.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // FileMode.Create truncates an existing file, so the first chunk must be sent with
                // isAppend false and later chunks in order with isAppend true.
                using (FileStream stream = new FileStream(path, isAppend ? FileMode.Append : FileMode.Create, FileAccess.Write))
                {
                    stream.Write(pFileContent, 0, pFileContent.Length);
                }
                return Ok(Path.GetFileName(path));
            });
        }

        /// <summary>
        /// 下载图纸文件（项目存储目录\xmid\文件名）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<byte[]> DownloadFile(string xmid, string fileName)
        {
            return Run(() => ReadFile(TzFilePath(xmid, fileName)));
        }

        /// <summary>
        /// 下载政策性审查资料（存储目录\Zcxcl\文件名）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<byte[]> DownloadFile_Zcxcl(string fileName)
        {
            // Only the file-name part of fileName is used, so the path stays inside the Zcxcl
            // folder.
            return Run(() => ReadFile(StorePath("Zcxcl", Path.GetFileName(fileName))));
        }

        /// <summary>项目的存储目录（scgl_xmxx.StorTzFileAddress，未设时取配置）\xmid\文件名</summary>
        private static string TzFilePath(string xmid, string fileName)
        {
            // The project row supplies StorTzFileAddress; with no row or an empty value the
            // configured StorePath() root is used instead.
            DataTable xmxx = new SczjBDPL().ReadXmxxByXmid(xmid);
            string address = Utilities.HasData(xmxx) ? xmxx.Rows[0]["StorTzFileAddress"].ToString2() : string.Empty;
            // A relative address is taken from the application root, e.g. address "Files\Tz", xmid
            // "X1" and fileName "a\b.dwg" give AppRoot\Files\Tz\X1\b.dwg; if address is rooted,
            // Path.Combine returns it unchanged as the base.
            return Path.Combine(address.Length > 0 ? Path.Combine(HttpRuntime.AppDomainAppPath, address) : StorePath(), xmid, Path.GetFileName(fileName));
        }

        private static SimpleResult<byte[]> ReadFile(string path)
        {
            // The failure message names only the file, not the full server path.
            return File.Exists(path) ? Ok(File.ReadAllBytes(path)) : Fail<byte[]>("文件不存在：" + Path.GetFileName(path));
        }

        #endregion

        #region BIM 模型

        /// <summary>
        /// 记录 BIMFACE 文件的转换状态（BIMFaceFileTranslateStatus、BIMFaceFileTranslateDate、BIMFaceFileTranslateReason）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<bool> UpdateTzxx_BIMTranslateStatus(string bimFaceFileId, string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                bool updated = false;
                // Several drawing rows may share one BIMFACE file id, and each is updated; "|="
                // does not short-circuit, so every row is written and the result is true if any
                // update succeeded, or false when no row matches.
                foreach (DataRow row in Query("select TzxxID from scgl_Tzxx where BIMFaceFileId = @BIMFaceFileId", null, "@BIMFaceFileId", bimFaceFileId).Rows)
                {
                    updated |= new KcSjdwBDPL().UpdateBimFaceFileTranslateStatus(Utilities.ToInt32(row["TzxxID"]), bimFaceFileId,
                        Utilities.ToDateTime(Item(list, "BIMFaceFileTranslateDate")), Item(list, "BIMFaceFileTranslateStatus"), Item(list, "BIMFaceFileTranslateReason")).Result;
                }
                return Ok(updated);
            });
        }

        /// <summary>
        /// BIMFACE 文件的转换状态：{ 文件ID, 状态, 转换时间, 原因 }
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<List<string>> GetBIMFaceFileTranslateStatus(long fileId)
        {
            return Run(() =>
            {
                // The numeric id is bound as text; only the first matching row is read, and the
                // list below relies on the select's column order.
                DataTable dt = Query("select BIMFaceFileId,BIMFaceFileTranslateStatus,BIMFaceFileTranslateDate,BIMFaceFileTranslateReason from scgl_Tzxx where BIMFaceFileId = @BIMFaceFileId", null, "@BIMFaceFileId", fileId.ToString());
                if (!Utilities.HasData(dt))
                {
                    return Fail<List<string>>("未找到该模型文件！");
                }
                DataRow row = dt.Rows[0];
                // A DBNull date becomes an empty string; a set date is formatted like "2020-01-02
                // 08:30:00".
                string date = row[2] is System.DateTime ? ((System.DateTime)row[2]).ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
                return Ok(new List<string>() { row[0].ToString2(), row[1].ToString2(), date, row[3].ToString2() });
            });
        }

        /// <summary>
        /// 项目某一轮次的图纸比对记录（scgl_Tzxx_BIMCompare）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> GetBIMTZCompareInfo(string xmId, int sclc_com)
        {
            return Run(() => Ok(Query("select * from scgl_Tzxx_BIMCompare where xmid = @xmid and sclc_com = @sclc_com", null, "@xmid", xmId, "@sclc_com", sclc_com)));
        }

        /// <summary>
        /// 图纸比对的差异构件：{ Model: { Additions, Modifications, Deletions } } 的 JSON
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetDrawingCompareDatabagDiffResult(long compareId)
        {
            return Run(() =>
            {
                // The "2D" variant of the comparison is read; a false code turns its message into
                // the failure.
                BimModelCompareInfo info = new BimReviewBLL().GetBimCompareInfo(compareId, "2D");
                if (!info.code)
                {
                    return Fail<string>(info.message);
                }
                // Each of the three collections is mapped to objects holding only the element id,
                // giving JSON such as
                // {"Model":{"Additions":[{"Id":"…"}],"Modifications":[],"Deletions":[]}}.
                return Ok(JsonConvert.SerializeObject(new
                {
                    Model = new
                    {
                        Additions = info.news.Select(x => new { Id = x.elementId }),
                        Modifications = info.changes.Select(x => new { Id = x.elementId }),
                        Deletions = info.deletes.Select(x => new { Id = x.elementId })
                    }
                }));
            });
        }

        /// <summary>
        /// 比对结果（差异 JSON）；未取得时向 BIMFACE 查询并保存
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetBIMCompareResultFromBimFaceServer(string compareId)
        {
            return Run(() => CompareDiff(compareId));
        }

        /// <summary>
        /// 先向 BIMFACE 查询比对状态，完成时取得并保存差异 JSON
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetBIMCompareStatusAndResultFromBimFaceServer(string compareId)
        {
            // Does exactly what GetBIMCompareResultFromBimFaceServer does: both delegate to
            // CompareDiff with the same id.
            return Run(() => CompareDiff(compareId));
        }

        private static SimpleResult<string> CompareDiff(string compareId)
        {
            // The id arrives as text and is converted to long before the lookup.
            long id = Utilities.ToInt64(compareId);
            // The BLL call must succeed before the stored diff is read: a null result or a false
            // code ends in Fail, with a generic message for null.
            BimModelCompareInfo info = new BimReviewBLL().GetBimCompareInfo(id, 0);
            if (info == null || !info.code)
            {
                return Fail<string>(info == null ? "查询模型对比结果发生异常。" : info.message);
            }
            DataTable dt = new BimReviewDAL() { DB = new DatabaseOperator() }.GetBimCompareInfo(id);
            // The diff is read from the first stored comparison row for the id, so a successful
            // BLL call is expected to leave such a row in place.
            return Ok(dt.Rows[0]["DiffResult"].ToString2());
        }

        /// <summary>
        /// AI 审图结果：{ 状态, 内容 }，1 为已完成（内容为报告文件），2 为处理中，0 为尚未发起
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<List<string>> QueryAIReviewResult(string xmId)
        {
            return Run(() =>
            {
                // A PDF named after the project id in the AIReview folder marks a finished review;
                // its presence wins over any recorded state.
                string report = StorePath("AIReview", xmId + ".pdf");
                if (File.Exists(report))
                {
                    // The second element is the report's full path on the server.
                    return Ok(new List<string>() { "1", report });
                }
                // Without a report, a stored state above zero means the review is in progress
                // ("2"); zero or less means it was never started ("0").
                return Ok(new SundriesBFP().ReadAIState(xmId).Result > 0
                    ? new List<string>() { "2", "AI审图正在处理中，请稍后查询。" }
                    : new List<string>() { "0", "该项目尚未发起AI审图。" });
            });
        }

        #endregion
    }
}
