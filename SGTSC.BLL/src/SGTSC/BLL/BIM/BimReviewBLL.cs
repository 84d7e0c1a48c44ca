/*
 * Business logic for BIM drawing review. Most public methods forward their arguments to one
 * BimReviewDAL and wrap the returned DataTable in a FunctionResult, marked Successful or
 * ExceptionOccurred, instead of throwing. StartCompareBim gets a BIMFace access token, starts a
 * model comparison and records it with an empty DiffResult. GetBimCompareResultInfo later reads
 * that row; while DiffResult is blank, it polls BIMFace and writes the status back, and once the
 * status is "success" it also writes the serialized differences. Stored difference JSON is split
 * into added, modified and deleted element lists for a BimModelCompareInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using SGTSC.Common;
using OBDADEX.BLL.BIM;
using BIMFace.SDK.CSharp.API;
using BIMFace.SDK.CSharp.Entity.Response;
using BIMFace.SDK.CSharp.Constants;
using Newtonsoft.Json;
using System.Configuration;
using BIMFace.SDK.CSharp.Common.Log;
using BIMFace.SDK.CSharp.Common.Extensions;

namespace SGTSC.BLL.BIM
{
    /// <summary>
    /// The only instance state is the DAL field. The comparison methods read the BIMFace
    /// credentials from AppSettings on each call rather than keeping them.
    /// </summary>
    public class BimReviewBLL
    {
        /// <summary>
        /// Each BimReviewBLL gets its own DAL instance. The DAL has no database operator until the
        /// constructor assigns one, so this initializer alone does not make it usable.
        /// </summary>
        private readonly BimReviewDAL _bimReviewDal = new BimReviewDAL();

        /// <summary>
        /// 初始化BimReviewBLL类的新实例。
        /// </summary>
        public BimReviewBLL()
        {
            // The DAL is given its database operator here, before any other method of this class
            // can reach it. A new DatabaseOperator is created for each BLL instance rather than
            // shared.
            _bimReviewDal.DB = new DatabaseOperator();
        }

         /// <summary>
        /// 获取验收条件
        /// </summary>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> Retrieve_Yjmx(string xmsczy_com, string yjlb)
        {
            // DAL exceptions are caught and returned inside the result with a null Result and
            // status ExceptionOccurred. Callers must check Status rather than rely on try/catch,
            // and the other DataTable wrappers below follow the same pattern.
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.Retrieve_Yjmx(xmsczy_com, yjlb),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 检索审查意见表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> SelectScyjb(string xmid, int sclc_com, string sczy_com, int pageSize, int pageIndex, out int allRecordCount)
        {
            // An out parameter must be assigned on every path, including the catch below. It is
            // set to 0 here and then overwritten by the DAL call, so on ExceptionOccurred it
            // should not be read as a real count.
            allRecordCount = 0;
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.SelectScyjb(xmid, sclc_com, sczy_com, pageSize, pageIndex, out allRecordCount),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 保存审查意见
        /// </summary>
        /// <returns></returns>
        public SimpleResult SaveSCYJ(string scyjbID, DataTable conditions)
        {
            // Unlike most methods here, this has no try/catch, so exceptions from either DAL call
            // reach the caller.
            SimpleResult result;

            // 如果没有提供scyjbID参数 则说明是需要新增审查意见
            if (string.IsNullOrWhiteSpace(scyjbID))
            {
                // A null, empty or whitespace-only id such as "  " selects the insert path. The
                // same conditions table is handed to whichever DAL method is chosen.
                result = _bimReviewDal.CreateScyjb(conditions);
            }
            else // 否则就是修改审查意见
            {
                // Any non-blank id is treated as an existing record to update. No existence check
                // is made at this layer.
                result = _bimReviewDal.UpdateScyjb(scyjbID, conditions);
            }

            return result;
        }

        /// <summary>
        /// 施工图审查（建筑专业）
        /// </summary>
        /// <param name="dtgcID"></param>
        /// <param name="sczy_com"></param>
        /// <param name="sclc_com"></param>
        /// <param name="scr_sf"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> Retrieve_BZY_SCYJ(string dtgcID, string sczy_com, int sclc_com, string scr_sf, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            try
            {
                // scr_sf and the fixed literal "施工图审查" are passed on with the paging arguments.
                // allRecordCount receives whatever count the DAL reports.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.Retrieve_BZY_SCYJ(dtgcID, sczy_com, sclc_com, scr_sf, "施工图审查", pageSize, pageIndex, out allRecordCount),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 施工图审查（其他专业）
        /// </summary>
        /// <param name="dtgcID"></param>
        /// <param name="sczy_com"></param>
        /// <param name="sclc_com"></param>
        /// <param name="scr_sf"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> Retrieve_QTZY_SCYJ(string dtgcID, string sczy_com, int sclc_com, string scr_sf, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            try
            {
                // Passes the same fixed literal as Retrieve_BZY_SCYJ, but to a separate DAL query.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.Retrieve_QTZY_SCYJ(dtgcID, sczy_com, sclc_com, "施工图审查", pageSize, pageIndex, out allRecordCount),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 查询全部审查意见（不按专业）
        /// </summary>
        /// <param name="dtgcID"></param>
        /// <param name="sclc">审查流程类型</param>
        /// <returns></returns>
        public FunctionResult<DataTable> Retrieve_All_SCYJ(string dtgcID, int sclc, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            try
            {
                // Unlike the discipline-specific queries, no discipline argument or fixed literal
                // is passed. Only dtgcID, sclc and the paging values reach the DAL.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.Retrieve_All_SCYJ(dtgcID, sclc, pageSize, pageIndex, out allRecordCount),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 读取审查意见表
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScyjb(string scyjbID)
        {
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.ReadScyjb(scyjbID),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 根据条件查询提资单
        /// </summary>
        /// <param name="tzxxID"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadTzxx(string tzxxID, string sclc)
        {
            try
            {
                // sclc stays a string and is passed on unchanged. GetScyjOrderID, by contrast,
                // converts its process argument to an int.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.ReadTzxx(tzxxID, sclc),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 获取审查意见分类的order字段表示的顺序
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scyjfl_com"></param>
        /// <returns></returns>
        public SimpleResult<string> GetScyjOrderID(string xmid, string sclc_com, string xmsczy_com, string scyjfl_com)
        {
            try
            {
                // sclc_com arrives as text and is converted with Utilities.ToInt32 before the DAL
                // call. How non-numeric text is handled depends on that helper.
                var result = _bimReviewDal.GetScyjOrderID(xmid, Utilities.ToInt32(sclc_com), xmsczy_com, scyjfl_com);
                // On success only ResultCode and ResultObject are copied; on failure only
                // ResultMessage is. Callers should therefore read ResultObject or ResultMessage
                // according to ResultCode.
                if (result.ResultCode)
                {
                    return new SimpleResult<string> { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<string> { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception ex)
            {
                // An exception becomes a failed SimpleResult that carries only the exception's
                // Message text. The FunctionResult wrappers, by contrast, keep the whole
                // exception.
                return new SimpleResult<string> { ResultCode = false, ResultMessage = ex.Message };
            }
        }

        /// <summary>
        /// 获取模型比较结果的JSON数据
        /// </summary>
        /// <param name="compareId"></param>
        /// <returns></returns>
        public BimModelCompareInfo GetBimCompareInfo(long? compareId, string modelType)
        {
            // A null compareId is looked up as 0 rather than rejected. For example,
            // GetBimCompareInfo(null, "3D") queries the DAL with 0 and, if no row comes back,
            // reports the not-found message below.
            long tmpCompareId = compareId == null ? 0 : compareId.Value;

            // 返回结果
            BimModelCompareInfo result = new BimModelCompareInfo();

            try
            {
                // 查询比较信息
                DataTable table = _bimReviewDal.GetBimCompareInfo(tmpCompareId);
                // BIMFace is not called here; the result depends only on what is already stored. A
                // row whose DiffResult has not been saved yet yields empty lists with code true.
                if (Utilities.HasData(table))
                {
                    // Only the exact string "3D" selects model parsing. Any other value, including
                    // null or "3d", parses the stored JSON as a drawing comparison.
                    if (modelType == "3D")
                    {
                        // 计算模型变化信息
                        result = CalcModelCompareDiff(table);
                    }
                    else
                    {
                        result = CalcDrawingCompareDiff(table);
                    }
                }
                else
                {
                    // result is still the empty object created above, so only code and message are
                    // set. compareId, compareStatus and the lists keep their default values.
                    result.code = false;
                    result.message = "数据库中未查询到模型对比结果。";
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log. The caller receives only a fixed
                // message with code false.
                BIMFace.SDK.CSharp.Common.Log.LogUtility.Error(ex.ToString());
                result.code = false;
                result.message = "查询模型对比结果发送异常";
            }

            return result;
        }


        /// <summary>
        /// 获取模型比较结果的Json数据
        /// </summary>
        /// <param name="compareId"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public BimModelCompareInfo GetBimCompareInfo(long? compareId, int sclc)
        {
            // As in the other overload, a null compareId is looked up as 0.
            long tmpCompareId = compareId == null ? 0 : compareId.Value;
            BimModelCompareInfo info = null;
            try
            {
                DataTable table = _bimReviewDal.GetBimCompareInfo(tmpCompareId);
                // All BIMFace polling and row updates happen inside GetBimCompareResultInfo.
                // Calling this overload can therefore change the stored comparison row.
                info = GetBimCompareResultInfo(table, sclc);
            }
            catch (Exception ex)
            {
                // If an exception escapes the helper, it is logged and null is returned. Callers
                // must handle a null result as well as code false.
                BIMFace.SDK.CSharp.Common.Log.LogUtility.Error(ex.ToString());
            }
            return info;
        }


        /// <summary>
        /// 查询对比的Revit图纸版本
        /// </summary>
        /// <param name="sclc_com"></param>
        /// <param name="followingFileId"></param>
        /// <param name="previousFileId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetBimCompareInfo(string sclc_com, long followingFileId, long previousFileId)
        {
            try
            {
                // This overload only returns the stored rows for the two file ids and never polls
                // BIMFace.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetBimCompareInfo(sclc_com, followingFileId, previousFileId),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        public FunctionResult<DataTable> GetBimCompareInfoBycustom(string xmId, string sclc_com, long bimFaceFileId1, long bimFaceFileId2)
        {
            try
            {
                // The same kind of stored-row lookup, with xmId added to the arguments. The
                // matching rules are in the DAL.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetBimCompareInfoBycustom(xmId, sclc_com, bimFaceFileId1, bimFaceFileId2),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }


        /// <summary>
        /// Builds a comparison result from the first row of dt. A non-blank DiffResult is
        /// deserialized directly. A blank one triggers a status query and, on "success", a full
        /// difference fetch that is written back, so later calls read the stored JSON instead of
        /// calling BIMFace again.
        /// </summary>
        private BimModelCompareInfo GetBimCompareResultInfo(DataTable dt, int sclc)
        {

            //BIMFace验签凭证，请登录BIMFace开发者平台获取（http://bimface.com/developer/key）
            var bimface_AppKey = ConfigurationManager.AppSettings["BIMFACE_AppKey"];
            var bimface_AppSecret = ConfigurationManager.AppSettings["BIMFACE_AppSecret"];
            // Missing credentials are only logged. Execution continues, and the blank values still
            // reach GetAccessToken if the BIMFace branch below is taken.
            if (bimface_AppKey.IsNullOrWhiteSpace())
            {
                LogUtility.Error("web.config 中未配置 BIMFACE_AppKey。");
            }
            if (bimface_AppSecret.IsNullOrWhiteSpace())
            {
                LogUtility.Error("web.config 中未配置 BIMFACE_AppSecret。");
            }

            // code starts false and becomes true only when dt has a row. The catch around the
            // BIMFace calls sets it back to false, so code true does not by itself mean that
            // differences were found.
            bool code = false;
            string message = string.Empty;
            string compareId = string.Empty;
            string compareStatus = string.Empty;
            string diffResult = string.Empty;
            // The three lists start empty and are only ever replaced by ToList results, so the
            // returned object never carries null lists.
            List<BIMCompareDiffDetail> news = new List<BIMCompareDiffDetail>();
            List<BIMCompareDiffDetail> changes = new List<BIMCompareDiffDetail>();
            List<BIMCompareDiffDetail> deletes = new List<BIMCompareDiffDetail>();
            ModelCompareDiffResponse compareDiff = null;
            ModelCompareDiff[] arr = null;
            if (Utilities.HasData(dt))
            {
                code = true;
                // Only the first row is used; any further rows in dt are ignored.
                compareId = dt.Rows[0]["CompareId"].ToString2();
                compareStatus = dt.Rows[0]["Status"].ToString2();
                diffResult = dt.Rows[0]["DiffResult"].ToString2();
                // A stored DiffResult means the differences were already fetched, so BIMFace is
                // skipped. The JSON is parsed as a ModelCompareDiffResponse here whatever kind of
                // comparison produced it.
                if (diffResult.IsNotNullAndWhiteSpace())
                {
                    compareDiff = diffResult.DeserializeJsonToObject<ModelCompareDiffResponse>();

                }
                else
                {
                    try
                    {
                        //获取access_token
                        IBasicApi basicApi = new BasicApi();
                        // A new access token is requested on every call that reaches this branch;
                        // it is not kept between calls.
                        var accessTokenResponse = basicApi.GetAccessToken(bimface_AppKey, bimface_AppSecret);
                        var token = accessTokenResponse.Data.Token;

                        //使用modelId比对
                        IModelCompareApi compareApi = new ModelCompareApi();

                        // compareId was read from the row as text and is converted back to a long
                        // for the BIMFace status query.
                        var statusResponse = compareApi.GetCompareStatus(token, compareId.ToLong());
                        if (statusResponse.Data != null)
                        {
                            // The row's status and Reason are written on every poll, with an empty
                            // DiffResult. The row therefore reflects the latest state even before
                            // any differences exist, for example a failed status along with its
                            // Reason.
                            compareStatus = statusResponse.Data.Status;
                            var updateResult = UpdateTzxx_BIMCompare(compareId, statusResponse.Data.Status, string.Empty, statusResponse.Data.Reason);

                            // Only the exact lowercase status "success" triggers the difference
                            // fetch. For any other status compareDiff stays null, the lists stay
                            // empty, and the empty-result message is set below.
                            if (statusResponse.Data.Status == "success")
                            {
                                compareDiff = compareApi.GetModelCompareDiffAll(token, compareId.ToLong(), "", "");
                                if (statusResponse != null)
                                {
                                    // The serialized response is stored as DiffResult, which turns
                                    // the row into a cached result. The next call finds a
                                    // non-blank DiffResult and skips BIMFace.
                                    diffResult = compareDiff.SerializeToJson(false);
                                    updateResult = UpdateTzxx_BIMCompare(compareId, statusResponse.Data.Status, diffResult, statusResponse.Data.Reason);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in the token, status or difference calls lands here. code
                        // becomes false and the full exception text becomes the message, although
                        // a later branch can replace that message.
                        code = false;
                        message = ex.ToString();
                    }
                }

                if (compareDiff != null)
                {
                    // The message comes from the BIMFace response, whether it was just fetched or
                    // deserialized from the stored JSON.
                    message = compareDiff.Message.ToString2();
                    if (compareDiff.Data != null)
                    {
                        arr = compareDiff.Data.Data;
                    }
                }

                // When no difference array is available, the message set in the else branch
                // replaces any earlier one, including an exception text from the catch above.
                if (arr != null)
                {
                    // Entries are sorted by comparing DiffType to the enum names as strings, and
                    // entries matching none of ADD, MODIFY or DELETE are dropped. Duplicates are
                    // kept here: entries ADD 11, MODIFY 12 and MODIFY 12 give news [11] and
                    // changes [12, 12].
                    news = arr
                        .Where(x => x.DiffType == ModelCompareDiffType.ADD.ToString())
                        .Select(x => new BIMCompareDiffDetail { categoryName = x.CategoryName, elementId = x.ElementId, elementName = x.ElementName })
                        .ToList();
                    changes = arr
                        .Where(x => x.DiffType == ModelCompareDiffType.MODIFY.ToString())
                        .Select(x => new BIMCompareDiffDetail { categoryName = x.CategoryName, elementId = x.ElementId, elementName = x.ElementName })
                        .ToList();
                    deletes = arr
                        .Where(x => x.DiffType == ModelCompareDiffType.DELETE.ToString())
                        .Select(x => new BIMCompareDiffDetail { categoryName = x.CategoryName, elementId = x.ElementId, elementName = x.ElementName })
                        .ToList();
                }
                else
                {
                    message = "获取到的模型对比差异结果为空。";
                }
            }
            else
            {
                message = "未查询到模型对比信息。请先发起模型对比。";
            }

            var sclc_com_previous = string.Empty;
            var sclc_com_following = string.Empty;

            DataTable dtSclc = null;
            try
            {
                //查询流程节点
                dtSclc = _bimReviewDal.GetSCLCDesc(sclc);
                if (Utilities.HasData(dtSclc))
                {
                    sclc_com_previous = dtSclc.Rows[0]["previousSclcDesc"].ToString2();
                    sclc_com_following = dtSclc.Rows[0]["followingSclcDesc"].ToString2();
                }

            }
            catch (Exception ex)
            {
                BIMFace.SDK.CSharp.Common.Log.LogUtility.Error(ex.ToString());
            }


            // compareId and compareStatus hold the row's values or the latest polled status. A
            // comparison that has not reached "success" is returned with its current status and
            // empty lists.
            BimModelCompareInfo result = new BimModelCompareInfo
            {
                code = code,
                message = message,
                compareId = compareId,
                compareStatus = compareStatus,
                changes = changes,
                deletes = deletes,
                news = news,
            };
            return result;

        }

        /// <summary>
        /// 计算模型比较差异
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private BimModelCompareInfo CalcModelCompareDiff(DataTable dt)
        {
            // Parses only stored data and never calls BIMFace. The result always has code true and
            // an empty message, even when dt has no rows or the JSON holds no differences.
            string compareId = string.Empty;
            string compareStatus = string.Empty;
            string diffResult = string.Empty;
            List<BIMCompareDiffDetail> news = new List<BIMCompareDiffDetail>();
            List<BIMCompareDiffDetail> changes = new List<BIMCompareDiffDetail>();
            List<BIMCompareDiffDetail> deletes = new List<BIMCompareDiffDetail>();
            if (Utilities.HasData(dt))
            {
                compareId = dt.Rows[0]["CompareId"].ToString2();
                compareStatus = dt.Rows[0]["Status"].ToString2();
                diffResult = dt.Rows[0]["DiffResult"].ToString2();
                // A blank DiffResult, a null response, null Data and an empty array all end with
                // three empty lists. Callers cannot tell these cases apart from a comparison with
                // no changes.
                if (diffResult.IsNotNullAndWhiteSpace())
                {
                    ModelCompareDiffResponse compareDiff = diffResult.DeserializeJsonToObject<ModelCompareDiffResponse>();
                    if (compareDiff != null)
                    {
                        if (compareDiff.Data != null)
                        {
                            ModelCompareDiff[] arr = compareDiff.Data.Data;
                            if (arr != null && arr.Length > 0)
                            {
                                // DistinctBy keeps one entry per elementId within each list. Two
                                // MODIFY entries for element 101 and one ADD for 102 give changes
                                // [101] and news [102]. An element with entries of different types
                                // can still appear in more than one list.
                                news = arr
                                   .Where(x => x.DiffType == ModelCompareDiffType.ADD.ToString())
                                   .Select(x => new BIMCompareDiffDetail { categoryName = x.CategoryName, elementId = x.ElementId, elementName = x.ElementName })
                                   .DistinctBy(x => x.elementId)
                                   .ToList();
                                changes = arr
                                    .Where(x => x.DiffType == ModelCompareDiffType.MODIFY.ToString())
                                    .Select(x => new BIMCompareDiffDetail { categoryName = x.CategoryName, elementId = x.ElementId, elementName = x.ElementName })
                                    .DistinctBy(x => x.elementId)
                                    .ToList();
                                deletes = arr
                                    .Where(x => x.DiffType == ModelCompareDiffType.DELETE.ToString())
                                    .Select(x => new BIMCompareDiffDetail { categoryName = x.CategoryName, elementId = x.ElementId, elementName = x.ElementName })
                                    .DistinctBy(x => x.elementId)
                                    .ToList();
                            }
                        }
                    }
                }
            }

            BimModelCompareInfo data = new BimModelCompareInfo
            {
                code = true,
                message = string.Empty,
                compareId = compareId,
                compareStatus = compareStatus,
                changes = changes,
                deletes = deletes,
                news = news,
            };
            return data;
        }

        /// <summary>
        /// 计算图纸比较差异
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private BimModelCompareInfo CalcDrawingCompareDiff(DataTable dt)
        {
            // Mirrors CalcModelCompareDiff, but deserializes the stored JSON as a drawing
            // comparison whose entries carry only an Id.
            string compareId = string.Empty;
            string compareStatus = string.Empty;
            string diffResult = string.Empty;
            List<BIMCompareDiffDetail> news = new List<BIMCompareDiffDetail>();
            List<BIMCompareDiffDetail> changes = new List<BIMCompareDiffDetail>();
            List<BIMCompareDiffDetail> deletes = new List<BIMCompareDiffDetail>();
            if (Utilities.HasData(dt))
            {
                compareId = dt.Rows[0]["CompareId"].ToString2();
                compareStatus = dt.Rows[0]["Status"].ToString2();
                diffResult = dt.Rows[0]["DiffResult"].ToString2();
                if (diffResult.IsNotNullAndWhiteSpace())
                {
                    DrawingCompareDiffResponse compareDiff = diffResult.DeserializeJsonToObject<DrawingCompareDiffResponse>();
                    if (compareDiff != null)
                    {
                        if (compareDiff.Data != null)
                        {
                            DrawingCompareDiff[] arr = compareDiff.Data.Data;
                            if (arr != null && arr.Length > 0)
                            {
                                // Drawing entries have no category or element name, so both are
                                // set to empty strings and Id becomes elementId. DiffType is still
                                // matched against the model comparison enum names, and DistinctBy
                                // removes repeated Ids within each list.
                                news = arr
                                   .Where(x => x.DiffType == ModelCompareDiffType.ADD.ToString())
                                   .Select(x => new BIMCompareDiffDetail { categoryName = "", elementId = x.Id, elementName = "" })
                                   .DistinctBy(x => x.elementId)
                                   .ToList();
                                changes = arr
                                    .Where(x => x.DiffType == ModelCompareDiffType.MODIFY.ToString())
                                    .Select(x => new BIMCompareDiffDetail { categoryName = "", elementId = x.Id, elementName = "" })
                                    .DistinctBy(x => x.elementId)
                                    .ToList();
                                deletes = arr
                                    .Where(x => x.DiffType == ModelCompareDiffType.DELETE.ToString())
                                    .Select(x => new BIMCompareDiffDetail { categoryName = "", elementId = x.Id, elementName = "" })
                                    .DistinctBy(x => x.elementId)
                                    .ToList();
                            }
                        }
                    }
                }
            }

            BimModelCompareInfo data = new BimModelCompareInfo
            {
                code = true,
                message = string.Empty,
                compareId = compareId,
                compareStatus = compareStatus,
                changes = changes,
                deletes = deletes,
                news = news,
            };
            return data;
        }

        /// <summary>
        /// 获取审查流程中比较图纸的前后状态信息
        /// </summary>
        /// <param name="tzxxId"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetPreviewSCLC_TZ(int tzxxId, int sclc)
        {
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetPreviewSCLC_TZ(tzxxId, sclc),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 获取审查流程节点介绍
        /// </summary>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetSCLCDesc(int sclc)
        {
            try
            {
                // GetBimCompareResultInfo also calls this DAL query directly. Here, though, a
                // failure is returned inside the result instead of only being logged.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetSCLCDesc(sclc),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 删除审查批注信息
        /// </summary>
        /// <param name="uniqueName"></param>
        /// <param name="bimFaceFileId"></param>
        /// <param name="scr_sf"></param>
        /// <param name="annotCount">删除了多少条批注</param>
        /// <returns></returns>
        public SimpleResult DeleteSCYJ(string uniqueName, string bimFaceFileId, string scr_sf, out int annotCount)
        {
            // No try/catch here: DAL exceptions reach the caller, and annotCount holds whatever
            // the DAL assigns.
            SimpleResult result = _bimReviewDal.DeleteSCYJ(uniqueName, bimFaceFileId, scr_sf, out annotCount);
            return result;
        }


        /// <summary>
        ///  开始模型比较。               
        ///      1) 调用 BIMFace.SDK.CSharp 提供的 ModelCompareApi 模型比较接口调用模型对比；
        ///      2) 然后将比较结果写入 TZXX_BIMCompare 表中。
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="followingTzId"></param>
        /// <param name="previousTzId"></param>
        /// <param name="followingId"></param>
        /// <param name="previousId"></param>
        /// <returns></returns>
        public FunctionResult<ModelCompareResponse> StartCompareBim(string xmid, string sclc_com, string followingTzId, string previousTzId, string followingId, string previousId)
        {
            //BIMFace验签凭证，请登录BIMFace开发者平台获取（http://bimface.com/developer/key）
            var bimface_AppKey = ConfigurationManager.AppSettings["BIMFACE_AppKey"];
            var bimface_AppSecret = ConfigurationManager.AppSettings["BIMFACE_AppSecret"];
            // Credentials are read on every call. Missing values are only logged and the method
            // continues into the try block with them.
            if (bimface_AppKey.IsNullOrWhiteSpace())
            {
                LogUtility.Error("web.config 中未配置 BIMFACE_AppKey。");
            }
            if (bimface_AppSecret.IsNullOrWhiteSpace())
            {
                LogUtility.Error("web.config 中未配置 BIMFACE_AppSecret。");
            }

            #region 第三步：模型比较

            try
            {
                //获取access_token
                IBasicApi basicApi = new BasicApi();
                var accessTokenResponse = basicApi.GetAccessToken(bimface_AppKey, bimface_AppSecret);
                // Any exception from the token request, including one raised while reading
                // Data.Token, is caught below and reported as a failed comparison.
                var token = accessTokenResponse.Data.Token;



                #region 模型比较

                //使用modelId比对
                IModelCompareApi compareApi = new ModelCompareApi();

                // The ids arrive as text and are converted with ToLong. followingId is passed
                // first and previousId second.
                ModelCompareResponse response = compareApi.Compare(token, followingId.ToLong(), previousId.ToLong());

                // The new comparison is recorded at once with an empty DiffResult, which later
                // tells GetBimCompareResultInfo to poll BIMFace. Successful is returned as long as
                // neither call throws.
                var dbResult = CreateTzxx_BIMCompare(response, xmid, sclc_com, followingTzId, previousTzId, followingId, previousId);

                return new FunctionResult<ModelCompareResponse>
                {
                    Result = response,
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };

                #endregion
            }
            catch (Exception ex)
            {
                // The caught exception becomes the inner exception of a new one with a fixed
                // message. Message.Message therefore shows only that fixed text, and the detail
                // sits in InnerException.
                return new FunctionResult<ModelCompareResponse>
                {
                    Result = null,
                    Message = new Exception("模型对比失败", ex),
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }

            #endregion
        }

        /// <summary>
        /// 将 3D 模型对比请求信息记录到 Tzxx_BIMCompare 表
        /// </summary>
        /// <param name="response"></param>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <param name="followingTzId"></param>
        /// <param name="previousTzId"></param>
        /// <param name="followingFileId"></param>
        /// <param name="previousFileId"></param>
        /// <returns></returns>
        public SimpleResult CreateTzxx_BIMCompare(BIMFace.SDK.CSharp.Entity.Response.ModelCompareResponse response, string xmid, string sclc_com, string followingTzId, string previousTzId, string followingFileId, string previousFileId)
        {
            List<IDataItem> dataItemList = new List<IDataItem>();
            // response.Data must be non-null here. When called from StartCompareBim, an exception
            // from this method is caught there and reported as a failed comparison.
            DataUtility.AddDataItem(dataItemList, "CompareId", response.Data.CompareId.ToString());
            DataUtility.AddDataItem(dataItemList, "CompareType", response.Data.Type);
            DataUtility.AddDataItem(dataItemList, "Name", response.Data.Name);
            DataUtility.AddDataItem(dataItemList, "xmid", xmid);
            DataUtility.AddDataItem(dataItemList, "sclc_com", sclc_com);
            DataUtility.AddDataItem(dataItemList, "FollowingTzId", followingTzId);
            DataUtility.AddDataItem(dataItemList, "PreviousTzId", previousTzId);
            DataUtility.AddDataItem(dataItemList, "FollowingFileId", followingFileId);
            DataUtility.AddDataItem(dataItemList, "PreviousFileId", previousFileId);
            DataUtility.AddDataItem(dataItemList, "Status", response.Data.Status);
            // DiffResult starts empty. GetBimCompareResultInfo treats a blank value as not yet
            // fetched, polls BIMFace, and later fills it through UpdateTzxx_BIMCompare.
            DataUtility.AddDataItem(dataItemList, "DiffResult", string.Empty);
            DataUtility.AddDataItem(dataItemList, "Cost", "0");
            DataUtility.AddDataItem(dataItemList, "CreateTime", response.Data.CreateTime);
            DataUtility.AddDataItem(dataItemList, "OfflineDatabagStatus", response.Data.OfflineDatabagStatus);
            DataUtility.AddDataItem(dataItemList, "Priority", response.Data.Priority.ToString());
            // A null Reason is stored as an empty string; the other response fields are passed as
            // they are.
            DataUtility.AddDataItem(dataItemList, "Reason", response.Data.Reason ?? "");
            DataUtility.AddDataItem(dataItemList, "Thumbnail", string.Empty);
            // The timestamp uses the server's local clock in a fixed 24-hour format, so 2:05:09 pm
            // is written as 14:05:09.
            DataUtility.AddDataItem(dataItemList, "F_CreatorTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            SimpleResult result = _bimReviewDal.CreateTzxx_BIMCompare(DataUtility.ToDataTable(dataItemList));
            return result;
        }

        /// <summary>
        /// 更新比对信息
        /// </summary>
        /// <param name="compareId"></param>
        /// <param name="compareStatus"></param>
        /// <param name="diffResult"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public SimpleResult UpdateTzxx_BIMCompare(string compareId, string compareStatus, string diffResult, string reason)
        {
            // Only status, difference JSON, reason and modification time are supplied; the row is
            // picked by compareId.
            List<IDataItem> dataItemList = new List<IDataItem>();
            DataUtility.AddDataItem(dataItemList, "Status", compareStatus);
            DataUtility.AddDataItem(dataItemList, "DiffResult", diffResult);
            DataUtility.AddDataItem(dataItemList, "Reason", reason);
            DataUtility.AddDataItem(dataItemList, "F_LastModifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // compareId is converted from text to a long to pick the row. A successful poll calls
            // this twice: first with an empty diffResult, then with the serialized differences.
            SimpleResult result = _bimReviewDal.UpdateTzxx_BIMCompare(compareId.ToLong(), DataUtility.ToDataTable(dataItemList));
            return result;
        }

        /// <summary>
        /// 获取单条审查批注信息
        /// </summary>
        /// <param name="scyjbID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetSingleSCYJ(int scyjbID)
        {
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetSingleSCYJ(scyjbID),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 获取审查意见（专家意见库）
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetZJYJKList(string major, string problem_category, string keyword, string scyjfl_com, string gfbh, string gfmc, string wftwh, string opinions, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Pre-set so the out parameter has a value on the exception path, as in the other
            // paged wrappers.
            allRecordCount = 0;
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetZJYJKList(major,problem_category,keyword,scyjfl_com, gfbh,gfmc,wftwh,opinions,pageSize, pageIndex, out allRecordCount),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 查询专业集合
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetMajorList()
        {
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetMajorList(),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 查询问题类别集合
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetDistinctProblemCategory(string major)
        {
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetDistinctProblemCategory(major),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 查询关键词集合
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetDistinctKeyword(string major, string problem_category)
        {
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetDistinctKeyword(major, problem_category),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 获取提资数据集合
        /// </summary>
        /// <param name="xmId"></param>
        /// <param name="dtgcID"></param>
        /// <param name="sclc"></param>
        /// <param name="tzType"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetTZForCompare(string xmId, int dtgcID, int sclc, string tzType, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Unlike the other paged wrappers, allRecordCount is not pre-set before the try. On
            // success, the DAL call is its only assignment.
            try
            {
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetTZForCompare(xmId, dtgcID, sclc, tzType, pageSize, pageIndex, out allRecordCount),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                // This assignment is needed because the out parameter is not set before the try
                // block. An exception therefore reports a count of 0.
                allRecordCount = 0;
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 获取BIM审查批注
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetTzBIMAnnotationList(string bimFaceFileId, string scr_sf, string callerSource, string zy_lx)
        {
            try
            {
                // callerSource and zy_lx are passed to the DAL unchanged along with the file id
                // and scr_sf.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetTzBIMAnnotationList(bimFaceFileId, scr_sf, callerSource, zy_lx),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }

        /// <summary>
        /// 获取审查批注
        /// </summary>
        /// <param name="bimFaceFileId"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetTzBIMAnnotationListForReview(string bimFaceFileId, string scr_sf)
        {
            try
            {
                // Takes only the file id and scr_sf, and uses a separate DAL query from
                // GetTzBIMAnnotationList.
                return new FunctionResult<DataTable>
                {
                    Result = _bimReviewDal.GetTzBIMAnnotationListForReview(bimFaceFileId, scr_sf),
                    Message = null,
                    Status = FunctionResultStatus.Successful
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                {
                    Result = null,
                    Message = ex,
                    Status = FunctionResultStatus.ExceptionOccurred
                };
            }
        }
    }
}
