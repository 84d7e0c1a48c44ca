/*
 * Web methods for review opinions on single project units and for the common-opinion library.
 * Every method runs its work inside Run. It either queries inline SQL through Query, passing
 * parameters as name/value pairs, or calls BimReviewBLL and passes the FunctionResult through
 * From. The opinion-list methods share how yjtype is read. IsOtherMajor chooses "<>" or "=" for
 * the specialty, ZjscYj chooses the BLL method, and WithTzType adds a sequence number and a
 * drawing type to the returned table. The remaining methods create, read, update and delete rows
 * in scgl_scyjb and scgl_common_opinions from a parameters string parsed by ToItems or ToTable.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.BLL;
using SGTSC.BLL.BIM;

namespace SGTSC.WebService
{
    /// <summary>
    /// 审查意见（scgl_scyjb）与专家意见库（scgl_common_opinions）
    /// </summary>
    public partial class SgtscWebService
    {
        #region 审查意见

        /// <summary>
        /// 单体工程下不在图纸上的审查意见（yjtype：本专业 / 其他专业）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> Retrieve_Yj_Sczj(string dtgcID, string xmsczy_com, string scr_sf, string userType, string yjtype)
        {
            // Only opinions not placed on a drawing (TzxxID is NULL) by the given reviewer are
            // returned. Only the comparison operator is spliced into the text; all values are
            // bound.
            return Run(() => Ok(Query(@"
select b.xmid,b.sclc,a.* from scgl_scyjb as a
left join scgl_scjlb as b on a.scjlbID = b.scjlbID
where a.dtgcID = @dtgcID and a.scr_sf = @scr_sf and a.TzxxID is null and b.xmsczy_com " + (IsOtherMajor(yjtype) ? "<>" : "=") + " @xmsczy_com", null,
                "@dtgcID", dtgcID, "@scr_sf", scr_sf, "@xmsczy_com", xmsczy_com)));
        }

        /// <summary>
        /// 本轮及上一轮的审查意见：本专业、其他专业或全部（yjtype）；userType 为送审类型（施工图审查）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> Retrieve_ZjscYj(string dtgcID, int sclc_com, string xmsczy_com, string scr_sf, string userType, string yjtype)
        {
            // 本专业/1 and 其他专业/2 use the inline query below. For sclc_com 2 it reads rounds 2 and 1,
            // because @sl_sclc is sclc_com - 1. For another specialty it also forces scr_sf to
            // "0". Any other yjtype, null included, takes the all-opinions path.
            if (yjtype != "本专业" && yjtype != "1" && !IsOtherMajor(yjtype))
            {
                // On this path, ZjscYj reaches Retrieve_All_SCYJ, which is given only dtgcID and
                // sclc_com.
                return Run(() => WithTzType(From(ZjscYj(dtgcID, sclc_com, xmsczy_com, scr_sf, yjtype))));
            }
            // 列同 BimReviewDAL.Retrieve_BZY_SCYJ / Retrieve_QTZY_SCYJ（另有批注名 UniqueName），那里的查询只供 CAD、RVT 审查页（去掉 PDF 图纸上的意见）；
            // 这里 PDF 图纸上的和不在图纸上的意见都在内
            return Run(() => WithTzType(Ok(Query(@"
select a.scr_sf,a.UniqueName,a.scyjbID,a.dtgcID,c.TzxxID,c.Sczy_code as TZ_Sczy_code,b.scjlbID,
       case ISNULL(b.sclc,0) when 0 then '一审' else '复审第' + cast(b.sclc as varchar(10)) + '轮' end as sclc,b.sclc as sclc_com,
       b.xmsczy_com,replace(b.xmsczy,'审查','') as sczy,a.scyjfl_com,a.wftwh,
       case a.scyjfl_com when 'qzxtw' then '强制性条文' when 'qzxbz' then '应执行条文' else '其他意见' end as yjfl,
       isnull(c.TzFileName,'') as TzFileName,
       case when c.TzxxID is null then a.scyj else '【图】' + a.scyj end as scyj,
       case a.sfjryjs when '0' then '否' else '是' end as sfjryjs,
       isnull(a.BIMAnnotationList,'') as BIMAnnotationList,a.BIMAnnotationCurrentState,isnull(c.BIMFaceFileId,'') as BIMFaceFileId
from scgl_scyjb as a
left join scgl_scjlb as b on a.scjlbID = b.scjlbID
left join scgl_Tzxx as c on a.TzxxID = c.TzxxID and b.sclc = c.sclc and c.Datastate <> -1
where a.dtgcID = @dtgcID and b.sclc in (@sclc_com,@sl_sclc) and b.Sclx = '施工图审查' and a.scr_sf = @scr_sf and b.xmsczy_com " + (IsOtherMajor(yjtype) ? "<>" : "=") + @" @xmsczy_com
order by a.scyjbID desc,b.sclc desc,a.scyjfl_com desc,a.wftwh", null,
                "@dtgcID", dtgcID, "@sclc_com", sclc_com, "@sl_sclc", sclc_com - 1, "@scr_sf", IsOtherMajor(yjtype) ? "0" : scr_sf, "@xmsczy_com", xmsczy_com))));
        }

        /// <summary>
        /// 同 Retrieve_ZjscYj，只留 tzTypeFilter（CAD、BIM）类图纸上的意见
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> Retrieve_ZjscYj2(string dtgcID, int sclc_com, string xmsczy_com, string scr_sf, string userType, string yjtype, string tzTypeFilter)
        {
            return Run(() =>
            {
                // The BLL is called exactly as in Retrieve_ZjscYj; filtering happens afterwards,
                // in memory.
                FunctionResult<DataTable> result = ZjscYj(dtgcID, sclc_com, xmsczy_com, scr_sf, yjtype);
                // CAD maps to .dwg and BIM to .rvt. Any other filter yields null and leaves the
                // rows unfiltered.
                string extension = tzTypeFilter == "CAD" ? ".dwg" : tzTypeFilter == "BIM" ? ".rvt" : null;
                // A failed BLL call with no table skips filtering, and the result still goes
                // through WithTzType.
                if (result.Result != null && extension != null)
                {
                    // The rows are copied with ToList first, because removing from a
                    // DataRowCollection while enumerating it directly throws
                    // InvalidOperationException.
                    foreach (DataRow row in result.Result.Rows.Cast<DataRow>().ToList())
                    {
                        // The comparison ignores case, so "A.DWG" passes the CAD filter. Any row
                        // whose file name text does not end with the extension is removed.
                        if (!row["TzFileName"].ToString2().ToLower().EndsWith(extension))
                        {
                            result.Result.Rows.Remove(row);
                        }
                    }
                }
                // WithTzType runs after the removals, so xh numbers the rows that remain from 1
                // upwards without gaps.
                return WithTzType(From(result));
            });
        }

        /// <summary>
        /// 意见表格的序号 xh 与意见所在图纸的类型 Tz_Type（PDF、CAD、BIM；不在图纸上的意见为空，双击时按 PDF 打开）
        /// </summary>
        private static SimpleResult<DataTable> WithTzType(SimpleResult<DataTable> result)
        {
            // When there is no table, for example after a failure, the result is returned
            // unchanged.
            DataTable dt = result.ResultObject;
            if (dt != null)
            {
                // Columns.Add throws DuplicateNameException if the table already has xh or
                // Tz_Type, so this must run only once per table.
                dt.Columns.Add("xh", typeof(int));
                dt.Columns.Add("Tz_Type", typeof(string));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // "plan.PDF" gives ".pdf", which maps to PDF. ".dwg" maps to CAD. Any other
                    // non-empty extension, such as ".rvt", maps to BIM. A name with no extension
                    // gives an empty type.
                    string extension = Path.GetExtension(dt.Rows[i]["TzFileName"].ToString2()).ToLower();
                    // xh is 1-based and follows the current row order.
                    dt.Rows[i]["xh"] = i + 1;
                    dt.Rows[i]["Tz_Type"] = extension == ".pdf" ? "PDF" : extension == ".dwg" ? "CAD" : extension.Length > 0 ? "BIM" : string.Empty;
                }
            }
            return result;
        }

        /// <summary>
        /// Asks for a page of int.MaxValue rows at index 0 and discards the total count.
        /// </summary>
        private static FunctionResult<DataTable> ZjscYj(string dtgcID, int sclc_com, string xmsczy_com, string scr_sf, string yjtype)
        {
            int count;
            BimReviewBLL bll = new BimReviewBLL();
            // "1" is accepted as an alias for 本专业.
            if (yjtype == "本专业" || yjtype == "1")
            {
                return bll.Retrieve_BZY_SCYJ(dtgcID, xmsczy_com, sclc_com, scr_sf, int.MaxValue, 0, out count);
            }
            if (IsOtherMajor(yjtype))
            {
                return bll.Retrieve_QTZY_SCYJ(dtgcID, xmsczy_com, sclc_com, scr_sf, int.MaxValue, 0, out count);
            }
            // This path uses neither xmsczy_com nor scr_sf.
            return bll.Retrieve_All_SCYJ(dtgcID, sclc_com, int.MaxValue, 0, out count);
        }

        private static bool IsOtherMajor(string yjtype)
        {
            // The name and the code "2" are both accepted for another specialty.
            return yjtype == "其他专业" || yjtype == "2";
        }

        /// <summary>
        /// 意见明细（ParentCode = 审查专业，CodeDesc = 意见类别）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> Retrieve_Yjmx(string parameters, string userType)
        {
            return Run(() =>
            {
                // Only the items named ParentCode and CodeDesc are taken from the parsed list.
                var list = ToItems(parameters);
                return From(new BimReviewBLL().Retrieve_Yjmx(Item(list, "ParentCode"), Item(list, "CodeDesc")));
            });
        }

        /// <summary>
        /// 审查意见所在的图纸（意见不在图纸上时 TzxxID 为空），带意见的批注名 UniqueName（打开图纸后定位到该批注）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadTzxxByyjId(string parameters)
        {
            // The drawing is joined at the round of the opinion's review record. An opinion with
            // no drawing still returns a row, with NULL drawing columns.
            return Run(() => Ok(Query(@"
select * from (
    select a.scyjbID,a.UniqueName,t.*
    from scgl_scyjb as a
    left join scgl_scjlb as c on a.scjlbID = c.scjlbID
    left join scgl_Tzxx as t on a.TzxxID = t.TzxxID and c.sclc = t.sclc
) as tt where 1=1", ToItems(parameters))));
        }

        /// <summary>
        /// 审查意见及其审查记录的轮次、专业（按 scyjbID、UniqueName、TzxxID + sclc、scr_sf ...）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadScyjb(string parameters)
        {
            // qtfl is the text of qtfl_com looked up under the 意见明细 code type. The derived table
            // lets parameters filter on record columns such as sclc.
            return Run(() => Ok(Query(@"
select * from (
    select c.sclc,c.xmsczy_com,c.xmid,b.CodeInfo as qtfl,a.*
    from scgl_scyjb as a
    left join SGTSC_Code as b on a.qtfl_com = b.Code and b.CodeType = '意见明细'
    left join scgl_scjlb as c on a.scjlbID = c.scjlbID
) as tt where 1=1", ToItems(parameters))));
        }

        /// <summary>
        /// 新增审查意见；成功时 ResultMessage 为新的 scyjbID
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult CreateScyjb(string parameters)
        {
            // A null ID makes SaveSCYJ insert; UpdateScyjb passes an ID to the same method.
            return Run(() => new BimReviewBLL().SaveSCYJ(null, ToTable(parameters)));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateScyjb(string scyjbID, string parameters)
        {
            return Run(() => new BimReviewBLL().SaveSCYJ(scyjbID, ToTable(parameters)));
        }

        /// <summary>
        /// 按条件删除审查意见（scyjbID；UniqueName + scr_sf；TzxxID + scyjbh + scr_sf）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult DeleteScyjb(string parameters)
        {
            return Run(() =>
            {
                // Rows are deleted by whatever conditions the parameters string carries.
                Delete("scgl_scyjb", ToItems(parameters));
                return Ok();
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetScyjOrderID(string xmid, int sclc_com, string xmsczy_com, string scr_sf)
        {
            // The round number is passed on as a string.
            return Run(() => Ok(new SczjBDPL().GetScyjOrderID(xmid, sclc_com.ToString(), xmsczy_com, scr_sf)));
        }

        #endregion

        #region 常用审查意见（意见库 scgl_common_opinions）

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> RetrieveCommonScyjb(string parameters)
        {
            // Returns the same query as ReadCommonScyjb, filtered by the parsed parameters.
            return Run(() => Ok(Query("select * from scgl_common_opinions where 1=1", ToItems(parameters))));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> ReadCommonScyjb(string parameters)
        {
            return Run(() => Ok(Query("select * from scgl_common_opinions where 1=1", ToItems(parameters))));
        }

        /// <summary>
        /// 新增常用意见；成功时 ResultMessage 为新的 id
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult CreateCommonScyjb(string parameters)
        {
            // ResultCode is set to true, and ResultMessage carries the value InsertRow returns for
            // the id column.
            return Run(() => new SimpleResult() { ResultCode = true, ResultMessage = InsertRow("scgl_common_opinions", "id", ToItems(parameters)) });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateCommonScyjb(string recID, string parameters)
        {
            return Run(() =>
            {
                // The record ID arrives as a string and is converted with Utilities.ToInt32 before
                // use as the key.
                UpdateRow("scgl_common_opinions", "id", Utilities.ToInt32(recID), ToItems(parameters));
                return Ok();
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult DeleteCommonScyjb(string parameters)
        {
            return Run(() =>
            {
                Delete("scgl_common_opinions", ToItems(parameters));
                return Ok();
            });
        }

        /// <summary>
        /// 意见库查询（major、scyjfl_com、problem_category、keyword 精确，gfbh、gfmc、wftwh、opinions 模糊）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> LoadCommonOpinionsList(string parameters)
        {
            return Run(() =>
            {
                var list = ToItems(parameters);
                int count;
                // The eight items are read by name, and all matches are requested in a single
                // page.
                return From(new BimReviewBLL().GetZJYJKList(Item(list, "major"), Item(list, "problem_category"), Item(list, "keyword"), Item(list, "scyjfl_com"),
                    Item(list, "gfbh"), Item(list, "gfmc"), Item(list, "wftwh"), Item(list, "opinions"), int.MaxValue, 0, out count));
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> GetOpinionsById(string id)
        {
            // The id is converted to an integer before it is bound.
            return Run(() => Ok(Query("select * from scgl_common_opinions where id = @id", null, "@id", Utilities.ToInt32(id))));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult UpdateOpinionsById(string id, string parameters)
        {
            return Run(() =>
            {
                UpdateRow("scgl_common_opinions", "id", Utilities.ToInt32(id), ToItems(parameters));
                return Ok();
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult DeleteOpinionsById(string id)
        {
            return Run(() =>
            {
                // Deletes the single library row with this id through a plain statement.
                QueryString("delete from scgl_common_opinions where id = @id", "@id", Utilities.ToInt32(id));
                return Ok();
            });
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult CreateNewOpinions(string parameters)
        {
            // Does the same insert as CreateCommonScyjb.
            return Run(() => new SimpleResult() { ResultCode = true, ResultMessage = InsertRow("scgl_common_opinions", "id", ToItems(parameters)) });
        }

        #endregion

        #region 专业与意见分类（id、value 两列，首行空白）

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> GetMajorList()
        {
            return Run(() => From(new BimReviewBLL().GetMajorList()));
        }

        /// <summary>
        /// 工程类别下审查专业对应的专家专业（d_scgl_relation_xmsczy）
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> GetMajorListByProjectCategory(string projectCategory)
        {
            // The code table maps review specialties to expert specialties. UNION also removes
            // duplicates, and there is no ORDER BY.
            return Run(() => Ok(Query(@"
select distinct c.CodeInfo as id,c.CodeInfo as value
from SGTSC_Code as a
inner join d_scgl_relation_xmsczy as r on a.Code = r.xmsczy_com
inner join SGTSC_Code as c on r.zjsczy_com = c.Code and c.CodeType = '审查专业_专家'
where a.CodeType = '审查专业' and a.ParentCode = @gclb_com
union select '' as id,'' as value", null, "@gclb_com", projectCategory)));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> GetDistinctOpinionsCategoryBySearch(string major)
        {
            // A null major becomes empty, which matches every row through @major = ''. Codes other
            // than the three known ones get an empty value.
            return Run(() => Ok(Query(@"
select distinct scyjfl_com as id,
       case scyjfl_com when 'qzxbz' then '应执行条文' when 'qzxtw' then '强制性条文' when 'qtwt' then '其他意见' else '' end as value
from scgl_common_opinions where (major = @major or @major = '')
union select '' as id,'' as value", null, "@major", major ?? string.Empty)));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> GetDistinctProblemCategoryBySearch(string major, string opinions_category)
        {
            // Only major is passed to the BLL.
            return Run(() => From(new BimReviewBLL().GetDistinctProblemCategory(major)));
        }

        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<DataTable> GetDistinctKeywordBySearch(string major, string opinions_category, string problem_category)
        {
            // major and problem_category are passed to the BLL.
            return Run(() => From(new BimReviewBLL().GetDistinctKeyword(major, problem_category)));
        }

        /// <summary>
        /// 当前用户（专家）的专家专业名称
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetMajorValueByCurrentUserId(string userid)
        {
            // Joins the user to review personnel, then to their specialties, then to the expert
            // specialty name.
            return Run(() => Ok(QueryString(@"
select c.CodeInfo from jggl_scry as a
inner join jggl_scryzy as b on a.scrID = b.scrID
inner join SGTSC_Code as c on b.sczy_com = c.Code and c.CodeType = '审查专业_专家'
where a.UserID = @UserID", "@UserID", userid)));
        }

        /// <summary>
        /// 审查专业代码对应的专家专业名称
        /// </summary>
        [WebMethod]
        [SoapHeader("SparkSoapHeaderValue")]
        public SimpleResult<string> GetMajorValueByCode(string code)
        {
            // Looks up the expert specialty mapped to this review specialty code.
            return Run(() => Ok(QueryString(@"
select c.CodeInfo from d_scgl_relation_xmsczy as r
inner join SGTSC_Code as c on r.zjsczy_com = c.Code and c.CodeType = '审查专业_专家'
where r.xmsczy_com = @code", "@code", code)));
        }

        #endregion
    }
}
