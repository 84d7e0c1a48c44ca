/*
 * Gives the program typed access to a remote web service through one generated SOAP proxy, and
 * turns each proxy reply into a Bigdesk8 SimpleResult or a plain value. The constructor builds an
 * encrypted token from the globally stored login name, password and current time, puts it in the
 * SOAP header, and points the proxy at the configured URL, so Global must hold the credentials
 * before an instance is made. Most query methods collect filter items with
 * DataUtility.AddDataItem, turn them into a table and then a string with DataUtility.ToJson, and
 * send that string. Most update methods take a caller string instead, rebuild it through the same
 * conversions, and send it next to a key. Timeout and cookie settings that ReadUser_Zj and
 * UploadFile write onto the shared proxy stay in force for later calls on the same instance, while
 * separate helpers check a local PDF with PDFsharp and append entries to a log file beside the
 * application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Newtonsoft.Json;
using System.Net;
using Minetro.Sczj.SgtscWebService;
using SimpleResult = Bigdesk8.SimpleResult;
using DataRelation = Bigdesk8.Data.DataRelation;
namespace Minetro.Sczj
{
    /// <summary>
    /// No public method here calls another method of this class. Their only link is the proxy held
    /// in the service field, so one instance can serve many calls but keeps whatever token it was
    /// built with and whatever timeout was last set on it.
    /// </summary>
    public class WebServiceDAL
    {
        /// <summary>
        /// Created once by the constructor and never replaced. ReadUser_Zj sets its Timeout to
        /// 300000 milliseconds and UploadFile sets it to -1 with a fresh CookieContainer. Neither
        /// restores the earlier value, so every later request on this instance uses the most recent
        /// setting.
        /// </summary>
        SgtscWebService.SgtscWebService service = null;

        /// <summary>
        /// Reads Global.gstrLoginName and Global.gstrPwd only at construction time. If they change
        /// later, an existing instance keeps sending the old values, and a new WebServiceDAL is
        /// needed to send the new credentials.
        /// </summary>
        public WebServiceDAL()
        {
            // The plain text is the login name, the password and the local clock time in
            // yyyy-MM-dd HH:mm:ss form, joined by two "|" separators; for example, name u1 and
            // password p1 give "u1|p1|" followed by the 19-character timestamp. A null name or
            // password is concatenated as an empty string. The text is passed to
            // AESUtilX.EncryptToString with two null arguments, and because the time is taken only
            // here, the same token is sent for the whole life of the instance.
            string token = SGTSC.Common.AESUtilX.EncryptToString(Global.gstrLoginName + "|" + Global.gstrPwd + "|" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), null, null);
            // The header object carries only the token. Assigning it to SparkSoapHeaderValue makes
            // the proxy attach it to the requests it sends from then on.
            SparkSoapHeader sparkSoap = new SparkSoapHeader();
            sparkSoap.Token = token;
            service = new SgtscWebService.SgtscWebService();
            service.SparkSoapHeaderValue = sparkSoap;
            // The endpoint comes from an application settings entry, so pointing at another server
            // is a configuration change. The value is read once here and is not re-read for an
            // existing instance.
            service.Url = Minetro.Sczj.Properties.Settings.Default.Sgtsc_Sczj_SgtscWebService_SgtscWebService;

        }

        /// <summary>
        /// 检测数据服务器是否连接正常。
        /// </summary>
        public bool CheckConnect()
        {
            // Returns the proxy's answer unchanged. Unlike the wrapped methods, a network or SOAP
            // failure is not caught here and reaches the caller as an exception.
            return service.CheckConnect();
        }

        /// <summary>
        /// Sends the user ID to the CheckTZ operation and returns its string. It shows the
        /// conversion most wrappers below repeat: the proxy's own result type is copied into a
        /// Bigdesk8 SimpleResult, and any exception from the call becomes a failed result carrying
        /// the exception message.
        /// </summary>
        public SimpleResult<string> CheckTZ(string userId)
        {
            try
            {
                SimpleResultOfString result = service.CheckTZ(userId);
                // On success only the flag and the returned object are copied. Any message the
                // service sent with a success is dropped, so ResultMessage is not filled on this
                // path.
                if (result.ResultCode)
                {
                    return new SimpleResult<string>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    // On a failed reply the service's message is passed on and ResultObject is
                    // left unset.
                    return new SimpleResult<string>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                // Timeouts, connection errors and SOAP faults end up in the same failed shape as a
                // rejection by the service. Only the message text tells the caller which of these
                // happened.
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 检查子系统的版本
        /// </summary>
        /// <param name="zzjgdm">机构代码</param>
        /// <param name="program">子系统名称：RENVONIX.SGTSC.SCZJ</param>
        /// <param name="localVersion">子系统版本</param>
        public string[] CheckVersion(string zzjgdm, string program, string localVersion)
        {
            // The version strings come back untouched as an array. An exception from the proxy is
            // not caught and reaches the caller.
            return service.CheckVersion(zzjgdm, program, localVersion);
        }

        /// <summary>
        ///读取用户资料
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="passWord">密码</param>
        /// <param name="userType">用户类别参数</param>
        public SimpleResult<DataTable> ReadUser(string userName, string passWord, string userType)
        {

            try
            {

                // Builds the login filter as a list of named items, each with the relation the
                // service should apply.
                List<IDataItem> list = new List<IDataItem>();
                DataUtility.AddDataItem(list, "LoginName", userName, DataRelation.Equal);
                DataUtility.AddDataItem(list, "LoginPassword", passWord, DataRelation.Equal);
                // The user type item carries DataRelation.GreaterEqual rather than the Equal used
                // for name and password, so the service receives a comparison for that field; what
                // that admits is decided by the service that reads the filter.
                DataUtility.AddDataItem(list, "UserType", userType, DataRelation.GreaterEqual);

                // The list becomes a table with DataUtility.ToDataTable and then a string with
                // DataUtility.ToJson. That two-step conversion is how filter lists in this class
                // reach the service.
                SimpleResultOfDataTable result = service.ReadUser(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取用户资料(综合项目专用接口)
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="passWord">密码</param>
        public SimpleResult<DataTable> ReadUser_Zj(string userName, string passWord)
        {
            // Sends only the two credential items and no user type item, unlike ReadUser.
            List<IDataItem> list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "LoginName", userName, DataRelation.Equal);
            DataUtility.AddDataItem(list, "LoginPassword", passWord, DataRelation.Equal);
            // Sets a five-minute timeout (300000 ms) on the shared proxy before the call. The
            // setting is not undone, so later calls on this instance keep it until UploadFile or
            // another call to this method changes it.
            service.Timeout = 300000;

            // There is no try/catch around this call. A timeout or transport failure throws to the
            // caller instead of coming back as a failed SimpleResult.
            SimpleResultOfDataTable result = service.ReadUser_Zj(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        ///修改用户信息
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="parameters">参数集合</param>
        public SimpleResult UpdateUser(string userID, string parameters)
        {
            try
            {
                // The caller's parameters string is turned into a table and then into data items,
                // so that one more item can be appended before the list is serialized again.
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));

                // Adds Datastate as the integer of Common.WjTzState.已上传 written as text. It is
                // appended after the caller's items and does not remove a Datastate the caller
                // already supplied.
                DataUtility.AddDataItem(list, "Datastate", Utilities.ToInt32(Common.WjTzState.已上传).ToString());

                // The user ID is sent as its own argument, separate from the field list. On
                // success only the flag is returned; on failure the service message is returned as
                // well.
                SgtscWebService.SimpleResult result = service.UpdateUser(userID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 判断单体是否弱电工程
        /// </summary>
        /// <param name="dtgcId">单体工程ID</param>
        public SimpleResult<bool> IsAzt(string dtgcId)
        {

            try
            {

                // On a failed reply ResultObject stays at false. Callers need ResultCode to tell a
                // real false answer from a failed call.
                SimpleResultOfBoolean result = service.IsAzt(dtgcId);
                if (result.ResultCode)
                {
                    return new SimpleResult<bool>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<bool>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<bool>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取所有项目资料
        /// </summary>
        public SimpleResult<DataTable> ReadXmxx()
        {
            // No filter items are added, so an empty list is serialized and sent, and the service
            // decides what an unfiltered read returns.
            List<IDataItem> list = new List<IDataItem>();

            // Not wrapped in try/catch. Exceptions from the proxy reach the caller, as in the
            // other ReadXmxx and ReadDtgcxx wrappers.
            SimpleResultOfDataTable result = service.ReadXmxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        ///读取项目信息数据
        /// </summary>
        /// <param name="xmid">项目id</param>
        public SimpleResult<DataTable> ReadXmxxByXmid(string xmid)
        {
            List<IDataItem> list = new List<IDataItem>();
            // Uses the same ReadXmxx operation as the parameterless read, and differs only in the
            // single xmid equality item.
            DataUtility.AddDataItem(list, "xmid", xmid, DataRelation.Equal);

            SimpleResultOfDataTable result = service.ReadXmxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        ///读取修复加固项目信息数据
        /// </summary>
        /// <param name="xmid">项目id</param>
        public SimpleResult<DataTable> ReadKcXmxxByXmid(string xmid)
        {
            List<IDataItem> list = new List<IDataItem>();
            // The key here is XMGuid, not xmid as in ReadXmxxByXmid, and the operation is
            // ReadKcXmxx. Passing the same ID to both methods filters on different column names.
            DataUtility.AddDataItem(list, "XMGuid", xmid, DataRelation.Equal);

            SimpleResultOfDataTable result = service.ReadKcXmxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        ///读取单体项目信息数据
        /// </summary>
        /// <param name="xmid">项目id</param>
        public SimpleResult<DataTable> ReadDtgcxxByXmid(string xmid)
        {
            List<IDataItem> list = new List<IDataItem>();
            // ReadDtgcxxByXmid and ReadDtgcxxByDtgcID call the same ReadDtgcxx operation. They
            // differ only in the key they filter on: xmid here, dtgcid in the other.
            DataUtility.AddDataItem(list, "xmid", xmid, DataRelation.Equal);

            SimpleResultOfDataTable result = service.ReadDtgcxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        ///读取单体项目信息数据
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        public SimpleResult<DataTable> ReadDtgcxxByDtgcID(string dtgcID)
        {
            List<IDataItem> list = new List<IDataItem>();
            // The lower-case dtgcid key is sent as the only filter item. Failures of the call are
            // not caught.
            DataUtility.AddDataItem(list, "dtgcid", dtgcID, DataRelation.Equal);

            SimpleResultOfDataTable result = service.ReadDtgcxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }


        /// <summary>
        ///修改项目信息（xmid除了表中有，传参时还存在于参数字段中）
        /// </summary>
        /// <param name="xmid">主键GUID</param>
        /// <param name="parameters">参数集合</param>
        public SimpleResult UpdateXmxx(string xmid, string parameters)
        {
            try
            {
                // The parameters string goes through the same parse-and-reserialize chain as in
                // UpdateUser, but no item is appended here.
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                // The project ID travels as a separate argument in front of the serialized fields.
                // Whatever the fields contain is sent as parsed.
                SgtscWebService.SimpleResult result = service.UpdateXmxx(xmid, DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        ///修改单体工程信息
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="parameters">参数集合</param>
        public SimpleResult UpdateDtgcxx(string dtgcID, string parameters)
        {
            try
            {
                // Same shape as UpdateXmxx, with the unit ID as the key argument. A failure to
                // parse parameters inside DataUtility happens within the try and comes back as a
                // failed result with its message.
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                SgtscWebService.SimpleResult result = service.UpdateDtgcxx(dtgcID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取生产资源信息
        /// </summary>
        public SimpleResult<DataTable> ReadSczyxx(string gclb_com, string gczlb_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();


                // fl always receives gclb_com, even when that is null or empty, while gczlb_com is
                // added only when it has text. For example, ReadSczyxx("A", "") sends one item and
                // ReadSczyxx("A", "B") sends two.
                DataUtility.AddDataItem(list, "fl", gclb_com, DataRelation.Equal);
                if (!string.IsNullOrEmpty(gczlb_com))
                {
                    DataUtility.AddDataItem(list, "gczlb_com", gczlb_com, DataRelation.Equal);
                }

                SimpleResultOfDataTable result = service.ReadSczyxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    // Success copies the flag and the table. The service message is not carried
                    // over.
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = false,
                        ResultMessage = result.ResultMessage
                    };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>()
                {
                    ResultCode = false,
                    ResultMessage = e.Message
                };
            }
        }

        /// <summary>
        ///读取生产资源信息，用于统计旧生产资源投资金额
        /// </summary>
        public SimpleResult<DataTable> ReadSczyLS(string gclb_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // Filters on the same fl key as ReadSczyxx, but calls the ReadSczyLS operation and
                // never adds a second item.
                DataUtility.AddDataItem(list, "fl", gclb_com, DataRelation.Equal);

                SimpleResultOfDataTable result = service.ReadSczyLS(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///获取重新送审的需获取的生产资源内容（生产工程变更的独立监测和\\或安全评价）
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="tzfl">原绿色投资分类</param>
        public SimpleResult<DataTable> ReadSczyxxByxmid(string xmid, string tzfl)
        {

            try
            {
                // Sends xmid and tzfl as plain arguments instead of a serialized filter list.
                SimpleResultOfDataTable result = service.ReadSczyxxByXmid(xmid, tzfl);
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取生产资源信息
        /// </summary>
        /// <param name="sczy_com">生产资源的Code码</param>
        public SimpleResult<DataTable> ReadSczyxx_Sczj(string sczy_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // Reuses the ReadSczyxx operation with a different key. The same service call
                // therefore serves lookups by fl and gczlb_com in ReadSczyxx and by xmsczy_com
                // here.
                DataUtility.AddDataItem(list, "xmsczy_com", sczy_com, DataRelation.Equal);

                SimpleResultOfDataTable result = service.ReadSczyxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取投资类别
        /// </summary>
        public SimpleResult<DataTable> ReadTzlbxx(string sczycode)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // sczycode is sent as a ParentCode equality item to the ReadTzlb operation.
                DataUtility.AddDataItem(list, "ParentCode", sczycode, DataRelation.Equal);
             
                SimpleResultOfDataTable result = service.ReadTzlb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取投资类别
        /// </summary>
        public SimpleResult<DataTable> ReadTzlbxx()
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // The parameterless overload sends one item named "1" with value "1" rather than
                // an empty list. ReadXmxx, by contrast, sends an empty list.
                DataUtility.AddDataItem(list, "1", "1", DataRelation.Equal);

                SimpleResultOfDataTable result = service.ReadTzlb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 读取审查专业等编码信息
        /// </summary>
        /// <param name="codeInfo">编码信息（省市自治区编码、项目类别、审查专业）</param>
       public SimpleResult<DataTable> ReadCodeInfo(string codeInfo)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
            
                // codeInfo is passed straight through as the only argument. No filter table is
                // built for this request.
                SimpleResultOfDataTable result = service.ReadCodeInfo(codeInfo);
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///主项目勘察类型 和 设计单位监测 类型
        /// </summary>
        public SimpleResult<DataTable> ReadSjdj(string gclb_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // ReadSjdj and ReadKcdj build the same ParentCode filter from gclb_com. They
                // differ only in the service operation they call.
                DataUtility.AddDataItem(list, "ParentCode", gclb_com, DataRelation.Equal);

                SimpleResultOfDataTable result = service.ReadSjdj(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///主项目勘察类型 和 设计单位监测 类型
        /// </summary>
        public SimpleResult<DataTable> ReadKcdj(string gclb_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                DataUtility.AddDataItem(list, "ParentCode", gclb_com, DataRelation.Equal);
                // Calls the ReadKcdj operation with that filter. The result mapping matches
                // ReadSjdj.
                SimpleResultOfDataTable result = service.ReadKcdj(DataUtility.ToJson(DataUtility.ToDataTable(list)));

                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///修改投资文件信息
        /// </summary>
        /// <param name="tzxxId">主键GUID</param>
        /// <param name="sclc">生成轮次</param>
        /// <param name="parameters">参数集合</param>
        public SimpleResult UpdateTzxx(string tzxxId, int sclc, string parameters)
        {
            try
            {
                // sclc is passed as an int next to the key. The remaining fields travel in the
                // reserialized list.
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                SgtscWebService.SimpleResult result = service.UpdateTzxx(tzxxId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取设计文件信息
        /// </summary>
        public SimpleResult<DataTable> ReadTzxx(string parameters)
        {
            
            try
            {
                // ReadTzxx, ReadTzxxAndSclc and ReadKcsjdwTzxx share one pattern: the caller's
                // string is parsed into data items and serialized again before it is sent. A
                // string DataUtility cannot parse fails inside the try and comes back as a failed
                // result.
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                SimpleResultOfDataTable result = service.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取设计成果文件及其送审状态信息以及送审轮次
        /// </summary>
        public SimpleResult<DataTable> ReadTzxxAndSclc(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                // Differs from ReadTzxx only in the operation called, ReadTzxxAndSclc.
                SimpleResultOfDataTable result = service.ReadTzxxAndSclc(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取勘察设计单位成果文件及其送审状态信息
        /// </summary>
        public SimpleResult<DataTable> ReadKcsjdwTzxx(string parameters)
        {
            
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                // Same round trip as ReadTzxx against the ReadKcsjdwTzxx operation.
                SimpleResultOfDataTable result = service.ReadKcsjdwTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        
        /// <summary>
        /// 获取单体工程下所有的生产资源的本次送审的文件内容
        /// </summary>
        /// <param name="dtgcId">单体工程ID</param>
        /// <param name="sclc_com">生成轮次</param>
        /// <param name="xmsczy_coms">生成资源的Code值</param>
        /// <param name="tzfl">投资分类</param>
        public SimpleResult<DataTable> ReadDownLoadTzxxBySczys(string dtgcId, string sclc_com, string[] xmsczy_coms, string tzfl)
        {

            try
            {
                // The resource codes go to the proxy as a string array, forwarded as given
                // together with the unit ID, round and tzfl.
                SimpleResultOfDataTable result = service.ReadDownLoadTzxxBySczys(dtgcId, sclc_com, xmsczy_coms, tzfl);
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 获取投资文件中的送审成果
        /// </summary>
        /// <param name="tzxxId">投资文件ID</param>
        /// <param name="sclc">送审轮次</param>
        public SimpleResult<DataTable> ReadMaxTzxx(string tzxxId, int sclc)
        {

            try
            {
                // sclc is sent as an int. The service selects the record, and this wrapper only
                // maps the reply.
                SimpleResultOfDataTable result = service.ReadMaxTzxx(tzxxId, sclc);
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 判断项目下是否曾经已经发布过送审文件和是否开始线下合并
        /// </summary>
        public SimpleResult<bool> IsHfyjs(string xmid, string dtgcId, int sclc_com)
        {

            try
            {

                // Returns the service's bool in ResultObject. As with IsAzt, a failed call leaves
                // it false, which is not a real answer.
                SimpleResultOfBoolean result = service.IsHfyjs(xmid, dtgcId, sclc_com);
                if (result.ResultCode)
                {
                    return new SimpleResult<bool>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<bool>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<bool>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        
        /// <summary>
        /// 获取项目的最大送审轮次
        /// </summary>
        public SimpleResult<DataTable> ReadMaxsclc(string dtgcID)
        {
            List<IDataItem> list = new List<IDataItem>();
            // As in the parameterless ReadTzlbxx, the filter holds one item named "1" with value
            // "1", and dtgcID is a separate argument. There is no try/catch, so exceptions reach
            // the caller.
            DataUtility.AddDataItem(list, "1", "1", DataRelation.Equal);

            SimpleResultOfDataTable result = service.ReadMaxsclc(dtgcID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }
        /// <summary>
        /// 获取项目的最大送审轮次
        /// </summary>
        public SimpleResult<DataTable> ReadMaxsclc(string dtgcID, string tzfl,string tzlb_code)
        {
            List<IDataItem> list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "TzFl", tzfl, DataRelation.Equal);
            // Tzlb_code is added only when tzfl equals the string Utilities.ToString2 gives for
            // Common.Tzfl.施工图审查. For any other tzfl the filter holds TzFl alone and tzlb_code is
            // not sent.
            if (tzfl == Utilities.ToString2(Common.Tzfl.施工图审查))
            {
                DataUtility.AddDataItem(list, "Tzlb_code", tzlb_code, DataRelation.Equal);
            }

            // Both ReadMaxsclc overloads call the same ReadMaxsclc operation. They differ only in
            // the filter list built before the call.
            SimpleResultOfDataTable result = service.ReadMaxsclc(dtgcID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 提取送审成果文件
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="sclc">生产轮次</param>
        public SimpleResult<DataTable> RetrieveWjtz_Sczj(string dtgcID, int sclc, string scrsf, string tzfl,string tzlb_code, string sf_bzy)
        {
            List<IDataItem> list = new List<IDataItem>();
            // This overload always sends both TzFl and Tzlb_code. ReadMaxsclc and
            // RetrieveWjtz_xmkcbg add Tzlb_code only for 施工图审查.
            DataUtility.AddDataItem(list, "TzFl", tzfl, DataRelation.Equal);
            DataUtility.AddDataItem(list, "Tzlb_code", tzlb_code, DataRelation.Equal);

            // The proxy takes its string arguments as scrsf then sf_bzy, ahead of the serialized
            // filter. In this method's own parameter list, tzfl and tzlb_code sit between those
            // two, and both go into the filter rather than as arguments.
            SimpleResultOfDataTable result = service.RetrieveWjtz_Sczj(dtgcID, sclc, scrsf, sf_bzy, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 提取送审成果文件
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        public SimpleResult<DataTable> RetrieveWjtzView_Sczj(string dtgcID)
        {
            List<IDataItem> list = new List<IDataItem>();
            // Sends the single item "1" equal to "1", together with the unit ID, to the
            // RetrieveWjtzView_Sczj operation.
            DataUtility.AddDataItem(list, "1", "1", DataRelation.Equal);

            SimpleResultOfDataTable result = service.RetrieveWjtzView_Sczj(dtgcID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 提取送审成果文件
        /// </summary>
        /// <param name="dtgcID">单体工程ID</param>
        /// <param name="sclc">生产轮次</param>
        public SimpleResult<DataTable> RetrieveWjtz_Sczj(string dtgcID, int sclc, string scrsf,string sf_bzy)
        {
            List<IDataItem> list = new List<IDataItem>();
            // The four-argument overload sends the single "1" item in place of the TzFl and
            // Tzlb_code pair. Overload resolution picks it when tzfl and tzlb_code are left out.
            DataUtility.AddDataItem(list, "1", "1", DataRelation.Equal);

            SimpleResultOfDataTable result = service.RetrieveWjtz_Sczj(dtgcID, sclc, scrsf, sf_bzy, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 提取项目勘察变更文件
        /// </summary>       
        public SimpleResult<DataTable> RetrieveWjtz_xmkcbg(string dtgcID, string tzfl, string tzlb_code)
        {
            List<IDataItem> list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "TzFl", tzfl, DataRelation.Equal);
            // Follows the same conditional Tzlb_code rule as ReadMaxsclc, and the result comes
            // from the RetrieveWjtz_Xmkcbg operation.
            if (tzfl == Utilities.ToString2(Common.Tzfl.施工图审查))
            {
                DataUtility.AddDataItem(list, "Tzlb_code", tzlb_code, DataRelation.Equal);
            }

            SimpleResultOfDataTable result = service.RetrieveWjtz_Xmkcbg(dtgcID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 提取项目勘察变更文件
        /// </summary>       
        public SimpleResult<DataTable> RetrieveWjtz_xmkcbg(string dtgcID)
        {
            List<IDataItem> list = new List<IDataItem>();
            // The one-argument counterpart sends the "1" item instead of TzFl, against the same
            // RetrieveWjtz_Xmkcbg operation.
            DataUtility.AddDataItem(list, "1", "1", DataRelation.Equal);

            SimpleResultOfDataTable result = service.RetrieveWjtz_Xmkcbg(dtgcID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }
        /// <summary>
        /// 提取项目勘察变更文件
        /// </summary>       
        public SimpleResult<DataTable> RetrieveWjtzView_Sczj(string dtgcID, string tzfl, string tzlb_code)
        {
            List<IDataItem> list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "TzFl", tzfl, DataRelation.Equal);
            if (tzfl == Utilities.ToString2(Common.Tzfl.施工图审查))
            {
                DataUtility.AddDataItem(list, "Tzlb_code", tzlb_code, DataRelation.Equal);
            }
            // Despite the method name, this overload calls the proxy's RetrieveWjtzView_KcSjdw
            // operation, while the one-argument RetrieveWjtzView_Sczj calls RetrieveWjtzView_Sczj.
            // Choosing an overload therefore also chooses the service operation.
            SimpleResultOfDataTable result = service.RetrieveWjtzView_KcSjdw(dtgcID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }
        /// <summary>
        /// 上传文件
        /// </summary>
        public SimpleResult<string> UploadFile(string pFileName, string xmid, byte[] pFileContent, bool isAppend)
        {

            try
            {
                //不设置超时时间，消除服务器处理时间对上传的影响
                service.CookieContainer = new CookieContainer();
                // A Timeout of -1 makes the proxy wait without limit. It is left in place,
                // together with the fresh CookieContainer assigned just before, so every later
                // call on this instance also waits without limit, not only uploads.
                service.Timeout = -1;
                // The file name, project ID, byte array and isAppend flag are forwarded as given
                // in one request. On success the returned string is copied to ResultObject.
                SimpleResultOfString result = service.UploadFile(pFileName, xmid, pFileContent, isAppend);

                if (result.ResultCode)
                {
                    return new SimpleResult<string>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<string>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        
        /// <summary>
        /// 获取WEBSERVER的服务的服务器的IP地址
        /// 文件服务器的地址、白模下载或CityGML文件下载的地址
        /// </summary>
        /// <param name="UrlType">BIMMODEL：BIM模型的下载参数  CITYGML：城市信息CityGML文件的下载参数</param>
        public SimpleResult<string> GetUrl(string UrlType)
        {
            try
            {
                SimpleResultOfString result = service.GetUrl(UrlType);
                // The service's ResultCode is not copied, so the returned ResultCode keeps
                // whatever SimpleResult starts with. The URL string is placed in both ResultObject
                // and ResultMessage, so callers read the value, not the flag, from this method.
                return new SimpleResult<string>() { ResultObject = result.ResultObject, ResultMessage = result.ResultObject };
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 获取WEBSERVER的服务的服务器的IP地址
        /// 文件服务器的地址，存储文件的虚拟目录
        /// </summary>
        /// <param name="xmid">项目ID</param>
        public string GetStorTzFileVirtualPath(string xmid)
        {
            // Starts as string.Empty so that a thrown exception yields an empty string. The
            // exception is dropped without being logged.
            string retValue = string.Empty;
            try
            {
                // A successful call returns the service's string as it is, which may itself be
                // empty.
                retValue = service.GetStorTzFileVirtualPath(xmid);
            }
            catch (Exception e)
            {
            }

            return retValue;
        }

        /// <summary>
        /// 下载文件(从文件服务器上下载文件)
        /// </summary>
        /// <param name="fileName">文件名</param>
        public SimpleResult<byte[]> DownloadFile(string xmid, string fileName)
        {
            try
            {
                // The file bytes are returned whole in ResultObject. A failed download leaves
                // ResultObject unset and carries the service message.
                SimpleResultOfArrayOfByte result = service.DownloadFile(xmid, fileName);
                if (result.ResultCode)
                {
                    return new SimpleResult<byte[]>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<byte[]>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<byte[]>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 获取WEBSERVER的服务的服务器的IP地址
        /// </summary>
        public SimpleResult<string> GetTzUrl()
        {
            try
            {
                SimpleResultOfString result = service.GetTzUrl();
                // Same shape as GetUrl: the service flag is not copied, and the address appears in
                // both ResultObject and ResultMessage.
                return new SimpleResult<string>() { ResultObject = result.ResultObject, ResultMessage = result.ResultObject };
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        #region 阿尔法 金山PDF库 相关方法

        /// <summary>
        /// 审核文件是否是加密文件，审核签章是否有效
        /// PDFSharp 审核PDF文件的安全性（如文档是否加密）和完整性（即 PDF 签名是否完整，文档内容是否未被修改）
        /// PDFSharp 无法 运算并检验 时间戳签名图片是否准确。如果客户通过 PDFSharp 对输出的文件加盖签章，
        /// 并使用第三方工具进行 PDF 文件保护和签名的内容检验，将发现内容并不匹配。从目前的结论上看，
        /// 由于不能运算，无法检验电子签章，时间戳签名的 PDF 文档内容的正确性，所以不建议将 PDFSharp 
        /// 作为“图纸证照分离”的审核工具
        /// </summary>
        /// <param name="file">文件路径</param>
        public PDFVerifyresult VerifyPDFByPDFSharp(string file)
        {
            try
            {
                // ReadOnly mode parses the file without allowing changes. A path that does not
                // exist, or a file PDFsharp cannot parse, throws and is classified by the catch
                // below.
                var open_document = PdfSharp.Pdf.IO.PdfReader.Open(file, PdfDocumentOpenMode.ReadOnly);
                // A document without owner permissions is reported as 加密. Any document that opens
                // with owner permissions is reported as 正常, whatever its signatures. Opened without
                // a password, only an encrypted document lacks them (PDFsharp 6 hides that getter).
                if (open_document.SecuritySettings.IsEncrypted)
                {
                    return PDFVerifyresult.加密;
                }
                else
                {
                    return PDFVerifyresult.正常;
                }
            }
            catch (Exception e)
            {
                // Exceptions are classified by their message text. Only a message containing "bug"
                // gets a second look; any other exception, including a missing file, maps to 其他.
                if (e.Message.Contains("bug"))
                {
                    // A message containing "bug" that also contains either quoted token "'eam'" or
                    // "'0xffff'" is reported as 正常, like a document that opened normally. The test
                    // is a plain substring match and depends on the exact wording of the library's
                    // message.
                    if (e.Message.Contains("'eam'") || e.Message.Contains("'0xffff'"))
                    {
                        return PDFVerifyresult.正常;
                    }
                    else
                    {
                        // A "bug" message without either token is reported as 其他.
                        return PDFVerifyresult.其他;
                    }
                }
                else
                {
                    return PDFVerifyresult.其他;
                }
            }
        }

        #endregion       
              
        /// <summary>
        /// 如果是绿色建筑和装配式商品房,则取消相关评价机构
        /// </summary>
        /// <param name="xmid">项目ID</param>
        public SimpleResult<string> GetHzrsf(string xmid, string xmsczy_com)
        {

            try
            {
                // xmid and xmsczy_com are forwarded as plain arguments, and the string answer
                // comes entirely from the service.
                SimpleResultOfString result = service.GetHzrsf(xmid, xmsczy_com);
                if (result.ResultCode)
                {
                    return new SimpleResult<string>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<string>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 如果是白图审查单位，则合作评审机构为白图审单位,如果是绿色建筑和装配式商品房,则取消相关评价机构
        /// </summary>
        /// <param name="xmid">项目ID</param>
        public SimpleResult<string> GetScrsf(string xmid, string xmsczy_com, string userId, string userType)
        {

            try
            {
                // Adds userId and userType to the arguments GetHzrsf uses and calls the GetScrsf
                // operation, with the same mapping of success and failure.
                SimpleResultOfString result = service.GetScrsf(xmid, xmsczy_com, userId, userType);
                if (result.ResultCode)
                {
                    return new SimpleResult<string>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<string>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 审查意见_提取意见(施工图审和竣工备案)
        /// 除了施工图审查外的所有阶段 
        /// </summary>
        /// <param name="xmsczy_com">当前资源</param>
        /// <param name="userType">用户类型</param>
        public SimpleResult<DataTable> Retrieve_YjBydtgcID(string dtgcID, string xmsczy_com, string scr_sf, string userType, string yjtype)
        {
            List<IDataItem> list = new List<IDataItem>();
            // Calls the service's Retrieve_Yj_Sczj operation with the five arguments as given.
            // There is no try/catch, so transport errors throw to the caller.
            SimpleResultOfDataTable result = service.Retrieve_Yj_Sczj(dtgcID, xmsczy_com, scr_sf, userType, yjtype);
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 审查意见_提取意见_
        /// 此方法兼容施工图审(绿色建筑，装配式建筑)和施工现场勘查
        /// </summary>
        /// <param name="sclc_com">送审轮次</param>
        /// <param name="xmsczy_com">当前资源</param>
        /// <param name="userType">用户类型</param>
        public SimpleResult<DataTable> Retrieve_ZjscYj(string dtgcID, int sclc_com, string xmsczy_com, string scr_sf, string userType, string yjtype)
        {
            List<IDataItem> list = new List<IDataItem>();
            // Like Retrieve_YjBydtgcID, but the round number sclc_com goes along as an int and the
            // Retrieve_ZjscYj operation is called. Exceptions are not caught.
            SimpleResultOfDataTable result = service.Retrieve_ZjscYj(dtgcID, sclc_com, xmsczy_com, scr_sf, userType, yjtype);
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 审查意见_提取意见_
        /// 此方法兼容施工图审(绿色建筑，装配式建筑)和施工现场勘查
        /// </summary>
        /// <param name="sclc_com">送审轮次</param>
        /// <param name="xmsczy_com">当前资源</param>
        /// <param name="userType">用户类型</param>
        /// <param name="tzTypeFilter">投资文件分类[过滤文件用]</param>
        public SimpleResult<DataTable> Retrieve_ZjscYj2(string dtgcID, int sclc_com, string xmsczy_com, string scr_sf, string userType, string yjtype, string tzTypeFilter)
        {
            List<IDataItem> list = new List<IDataItem>();
            // tzTypeFilter is the only addition over Retrieve_ZjscYj, and it goes unchanged to the
            // Retrieve_ZjscYj2 operation.
            SimpleResultOfDataTable result = service.Retrieve_ZjscYj2(dtgcID, sclc_com, xmsczy_com, scr_sf, userType, yjtype, tzTypeFilter);
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }

        /// <summary>
        /// 审查意见_提取意见_
        /// 此方法兼容施工图审(绿色建筑，装配式建筑)和施工现场勘查
        /// </summary>
        /// <param name="xmsczy_com">当前资源</param>
        /// <param name="yjlb">意见类别</param>
        /// <param name="userType">用户类型</param>
        public SimpleResult<DataTable> Retrieve_Yjmx(string xmsczy_com, string yjlb, string userType)
        {
            List<IDataItem> list = new List<IDataItem>();
            // The resource code is sent as ParentCode and the opinion category as CodeDesc, both
            // equality items. userType travels as a separate argument beside the serialized list.
            DataUtility.AddDataItem(list, "ParentCode", xmsczy_com, DataRelation.Equal);
            DataUtility.AddDataItem(list, "CodeDesc", yjlb, DataRelation.Equal);

            SimpleResultOfDataTable result = service.Retrieve_Yjmx(DataUtility.ToJson(DataUtility.ToDataTable(list)), userType);
            if (result.ResultCode)
            {
                return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
            }
        }
        /// <summary>
        ///读取送审文件信息根据审查意见ID
        /// </summary>
        public SimpleResult<DataTable> ReadTzxxByyjId(string scyjbID)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // Filters on scyjbID. Exceptions are caught and returned as a failed result.
                DataUtility.AddDataItem(list, "scyjbID", scyjbID, DataRelation.Equal);
                SimpleResultOfDataTable result = service.ReadTzxxByyjId(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 读取送审资料类别
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="sclc_com">送审轮次</param>
        /// <param name="sclx">送审类型</param>
        /// <param name="sczy_com">送审资源类别</param>
        public SimpleResult<DataTable> ReadScjlb(string xmid, int sclc_com, string sclx, string sczy_com, string scr_sf)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // Sends five equality items in this order: xmid, sclc, Sclx, xmsczy_com and
                // scr_sf. The round number is written as text, so 2 becomes "2".
                DataUtility.AddDataItem(list, "xmid", xmid, DataRelation.Equal);
                DataUtility.AddDataItem(list, "sclc", sclc_com.ToString(), DataRelation.Equal);
                // ToString on sclx or sczy_com, which are already strings, throws
                // NullReferenceException when either is null. The catch turns that into a failed
                // result whose message is the exception text.
                DataUtility.AddDataItem(list, "Sclx", sclx.ToString(), DataRelation.Equal);
                DataUtility.AddDataItem(list, "xmsczy_com", sczy_com.ToString(), DataRelation.Equal);
                DataUtility.AddDataItem(list, "scr_sf", scr_sf, DataRelation.Equal);
                SimpleResultOfDataTable result = service.ReadScjlb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 创建送审资料类别
        /// </summary>
        /// <param name="parameters">参数集合</param>
        public SimpleResult CreateScjlb(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));

                SgtscWebService.SimpleResult result = service.CreateScjlb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    // CreateScjlb passes the service message on success as well as on failure. A
                    // caller may therefore find text in ResultMessage even when ResultCode is
                    // true.
                    return new SimpleResult() { ResultCode = result.ResultCode, ResultMessage = result.ResultMessage };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage }; ;
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 更新送审资料类别
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="sclc_com">送审轮次</param>
        /// <param name="sclx">送审类型</param>
        /// <param name="sczy_com">送审资源类别</param>
        /// <param name="parameters">参数集合</param>
        public SimpleResult UpdateScjlb(string xmid, int sclc_com, string sclx, string sczy_com, string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                // xmid, sclc_com, sclx and sczy_com go to the proxy as separate arguments,
                // followed by the reserialized parameters.
                SgtscWebService.SimpleResult result = service.UpdateScjlb(xmid, sclc_com, sclx, sczy_com, DataUtility.ToJson(DataUtility.ToDataTable(list)));

                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 读取送审意见书信息
        /// </summary>
        /// <param name="uniqueName">送审意见书唯一别名</param>
        public SimpleResult<DataTable> ReadScyjbBYUniqueName(string uniqueName,string scr_sf, string xmsczy_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // This overload's filter holds a single UniqueName equality item.
                DataUtility.AddDataItem(list, "UniqueName", uniqueName, DataRelation.Equal);
                SimpleResultOfDataTable result = service.ReadScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    var scyjb = result.ResultObject;
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = scyjb };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 获取非法定阶段写入意见书的类别
        /// 如现场勘察，桩基础工程，施工阶段非材料检查、施工阶段主体结构检查意见
        /// </summary>
        /// <param name="_scr_sf">送审入口角色</param>
        /// <param name="uniqueName">送审意见书唯一别名</param>
        public SimpleResult<DataTable> ReadScyjbBYUniqueName(string _scr_sf, string uniqueName)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // This overload takes scr_sf first and uniqueName second, the reverse of the
                // three-argument overload. A call with two strings binds here, so the arguments
                // must come in this order.
                DataUtility.AddDataItem(list, "UniqueName", uniqueName, DataRelation.Equal);
                // scr_sf is added as a second equality item after UniqueName. ReadScyjb is the
                // same operation the other ReadScyjb wrappers call.
                DataUtility.AddDataItem(list, "scr_sf", _scr_sf, DataRelation.Equal);
                SimpleResultOfDataTable result = service.ReadScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    DataTable dataTable = result.ResultObject;
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = dataTable };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 读取送审意见书信息
        /// </summary>
        /// <param name="scyjbId">送审意见书ID</param>
        public SimpleResult<DataTable> ReadScyjbBYScyjbID(string scyjbId)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // Looks up by scyjbID through the same ReadScyjb operation, so the lookups by
                // name, ID and file share one service call and differ only in their filter keys.
                DataUtility.AddDataItem(list, "scyjbID", scyjbId, DataRelation.Equal);
                SimpleResultOfDataTable result = service.ReadScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 读取送审意见书信息
        /// </summary>
        /// <param name="tzxxId">投资文件ID</param>
        /// <param name="sclc_com">送审轮次</param>
        public SimpleResult<DataTable> ReadScyjbByTzId(string tzxxId, string sclc_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // TzxxID and sclc are both equality items. sclc_com is already a string here,
                // unlike the int round numbers elsewhere, so callers format it themselves.
                DataUtility.AddDataItem(list, "TzxxID", tzxxId, DataRelation.Equal);
                DataUtility.AddDataItem(list, "sclc", sclc_com, DataRelation.Equal);

                SimpleResultOfDataTable result = service.ReadScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 读取送审意见书信息
        /// </summary>
        /// <param name="tzxxId">投资文件ID</param>
        /// <param name="sclc_com">送审轮次</param>
        public SimpleResult<DataTable> ReadScyjbByTzId(string tzxxId, string sclc_com, string scr_sf)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                DataUtility.AddDataItem(list, "TzxxID", tzxxId, DataRelation.Equal);
                DataUtility.AddDataItem(list, "sclc", sclc_com, DataRelation.Equal);
                // Adds scr_sf as a third item; otherwise it matches the two-argument overload.
                DataUtility.AddDataItem(list, "scr_sf", scr_sf, DataRelation.Equal);

                SimpleResultOfDataTable result = service.ReadScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 创建送审意见书
        /// </summary>
        /// <param name="parameters">参数集合</param>
        public SimpleResult CreateScyjb(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));

                SgtscWebService.SimpleResult result = service.CreateScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    // As with CreateScjlb, the service message is returned on success too.
                    return new SimpleResult() { ResultCode = result.ResultCode, ResultMessage = result.ResultMessage };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 更新送审意见书
        /// </summary>
        /// <param name="scyjbID">送审意见书ID</param>
        /// <param name="parameters">参数集合</param>
        public SimpleResult UpdateScyjb(string scyjbID, string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                // scyjbID is the key argument. On success only the flag comes back.
                SgtscWebService.SimpleResult result = service.UpdateScyjb(scyjbID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 删除送审意见书
        /// </summary>
        /// <param name="parameters">参数集合</param>
        public SimpleResult DeleteScyjb(string parameters)
        {
            try
            {
                // The delete criteria come from the caller's string after reserializing. The
                // message is passed back on success as well.
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                SgtscWebService.SimpleResult result = service.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode, ResultMessage = result.ResultMessage };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 获取审查意见书ID
        /// 当项目重新送审时，重新创建不同的记录，若勘察的文件也发生变化，同样更新扫出图单位的冲突问题
        /// </summary>
        public SimpleResult<string> GetScyjOrderID(string xmid, int sclc_com, string xmsczy_com, string scr_sf)
        {
            try
            {
                // All four values are sent as plain arguments. On success the returned ID string
                // is in ResultObject.
                SimpleResultOfString result = service.GetScyjOrderID(xmid, sclc_com, xmsczy_com, scr_sf);
                if (result.ResultCode)
                {
                    return new SimpleResult<string>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<string>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 一键通意见录入
        /// </summary>
        public SimpleResult<DataTable> RetrieveCommonScyjb(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                // Reads with the caller's criteria after the usual parse and reserialize, calling
                // the RetrieveCommonScyjb operation.
                SimpleResultOfDataTable result = service.RetrieveCommonScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 创建常用审查意见
        /// </summary>
        /// <param name="parameters">参数集合</param>
        public SimpleResult CreateCommonScyjb(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));

                SgtscWebService.SimpleResult result = service.CreateCommonScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    // Success also carries the service message, as in the other create wrappers.
                    return new SimpleResult() { ResultCode = result.ResultCode, ResultMessage = result.ResultMessage };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 更新常用审查意见
        /// </summary>
        /// <param name="recID">记录ID</param>
        /// <param name="parameters">参数集合</param>
        public SimpleResult UpdateCommonScyjb(string recID, string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));

                // recID is the record key, sent separately from the reserialized fields. Success
                // returns only the flag.
                SgtscWebService.SimpleResult result = service.UpdateCommonScyjb(recID, DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 删除常用审查意见
        /// </summary>
        /// <param name="parameters">参数集合</param>
        public SimpleResult DeleteCommonScyjb(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                SgtscWebService.SimpleResult result = service.DeleteCommonScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    // Keeps the service message on success, as DeleteScyjb does.
                    return new SimpleResult() { ResultCode = result.ResultCode, ResultMessage = result.ResultMessage };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 读取送审意见书
        /// </summary>
        /// <param name="parameters">参数集合</param>
        public SimpleResult<DataTable> ReadCommonScyjb(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));
                // Same round trip as RetrieveCommonScyjb, against the ReadCommonScyjb operation.
                SimpleResultOfDataTable result = service.ReadCommonScyjb(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 获取所有专业信息
        /// </summary>
        public SimpleResult<DataTable> GetMajorList()
        {
            try
            {
                // The table is read from the reply before ResultCode is checked. On success the
                // flag, message and table are all copied, unlike most reads here, which drop the
                // message.
                SimpleResultOfDataTable result = service.GetMajorList();
                var dtMajor = result.ResultObject;
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 根据项目类别过滤专业信息
        /// </summary>
        /// <param name="projectCategory">项目类别</param>
        public SimpleResult<DataTable> GetMajorListByProjectCategory(string projectCategory)
        {
            try
            {
                // projectCategory is sent as a plain argument, and the reply is mapped as in
                // GetMajorList.
                SimpleResultOfDataTable result = service.GetMajorListByProjectCategory(projectCategory);
                var dtMajor = result.ResultObject;
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 获取审查意见
        /// </summary>
        public SimpleResult<DataTable> GetDistinctOpinionsCategoryBySearch(string major)
        {
            try
            {
                // GetDistinctOpinionsCategoryBySearch, GetDistinctProblemCategoryBySearch and
                // GetDistinctKeywordBySearch pass one, two and three search values as plain
                // strings, and map the reply as GetMajorList does.
                SimpleResultOfDataTable result = service.GetDistinctOpinionsCategoryBySearch(major);
                var dtMajor = result.ResultObject;
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 获取问题种类
        /// </summary>
        public SimpleResult<DataTable> GetDistinctProblemCategoryBySearch(string major,
            string opinions_category)
        {
            try
            {
                // major and opinions_category are forwarded in that order.
                SimpleResultOfDataTable result = service.GetDistinctProblemCategoryBySearch(major,
                     opinions_category);
                var dtMajor = result.ResultObject;
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 获取审查关键词
        /// </summary>
        public SimpleResult<DataTable> GetDistinctKeywordBySearch(string major, string opinions_category, string problem_category)
        {
            try
            {
                // major, opinions_category and problem_category are forwarded in that order.
                SimpleResultOfDataTable result = service.GetDistinctKeywordBySearch(major,
                    opinions_category, problem_category);
                var dtMajor = result.ResultObject;
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 根据当前登录用户获取复审专业数据
        /// </summary>
        public SimpleResult<string> GetMajorValueByCurrentUserId(string userid)
        {
            try
            {
                SimpleResultOfString result = service.GetMajorValueByCurrentUserId(userid);

                // Success copies the flag, the message and the string; failure copies only the
                // message.
                if (result.ResultCode)
                {
                    return new SimpleResult<string>()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<string>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// Looks up by code rather than by user ID and maps the reply in the same way.
        /// </summary>
        public SimpleResult<string> GetMajorValueByCode(string code)
        {
            try
            {
                SimpleResultOfString result = service.GetMajorValueByCode(code);

                if (result.ResultCode)
                {
                    return new SimpleResult<string>()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<string>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<string>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 加载审查意见列表
        /// </summary>
        public SimpleResult<DataTable> LoadCommonOpinionsList(string parameters)
        {
            try
            {
                // parameters is passed straight to the service, without the parse-and-reserialize
                // step the update methods use. Its format must already be what
                // LoadCommonOpinionsList expects.
                SimpleResultOfDataTable result = service.LoadCommonOpinionsList(parameters);

                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        public SimpleResult<DataTable> GetOpinionsById(string id)
        {
            try
            {
                // id is sent as it is. On success only the flag and the table are returned.
                SimpleResultOfDataTable result = service.GetOpinionsById(id);

                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>()
                    {
                        ResultCode = result.ResultCode,
                        ResultObject = result.ResultObject
                    };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 编辑审查意见数据持久化服务地址
        /// </summary>
        public SimpleResult UpdateOpinionsById(string id, string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));

                // The update key id is sent separately from the reserialized field list.
                SgtscWebService.SimpleResult result = service.UpdateOpinionsById(id, DataUtility.ToJson(DataUtility.ToDataTable(list)));

                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 删除审查意见服务
        /// </summary>
        public SimpleResult DeleteOpinionsById(string id)
        {
            try
            {
                // Takes only the id, with no field list, and keeps the service message on success.
                SgtscWebService.SimpleResult result = service.DeleteOpinionsById(id);
                if (result.ResultCode)
                {
                    return new SimpleResult()
                    {
                        ResultCode = result.ResultCode,
                        ResultMessage = result.ResultMessage
                    };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 编辑审查意见数据持久化服务地址
        /// </summary>
        public SimpleResult CreateNewOpinions(string parameters)
        {
            try
            {
                List<IDataItem> list = DataUtility.ToDataItemNew(DataUtility.ToDataTable(parameters));

                // Sends only the reserialized fields, with no key argument, and keeps the service
                // message on success.
                SgtscWebService.SimpleResult result = service.CreateNewOpinions(DataUtility.ToJson(DataUtility.ToDataTable(list)));

                if (result.ResultCode)
                {
                    return new SimpleResult() { ResultCode = result.ResultCode, ResultMessage = result.ResultMessage };
                }
                else
                {
                    return new SimpleResult() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 获取绿标数字化系统自动化审图CAD数据转换工具的压缩包下载地址
        /// </summary>
        public string GetLvJianCADConfig(string configName)
        {
            try
            {
                SimpleResultOfString result = service.GetLvJianCADConfig(configName);
                // Both a failed reply and an exception yield string.Empty. An empty return
                // therefore does not tell the caller which happened, or whether the configured
                // value is itself empty.
                return result.ResultCode ? result.ResultObject : string.Empty;
            }
            catch (Exception e)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 更新BIM模型文件图纸的转换状态
        /// </summary>
        public SimpleResult<bool> UpdateTzxx_BIMTranslateStatus(string bimFaceFileId, string translateStatus, string translateTime, string reason)
        {
            List<IDataItem> list = new List<IDataItem>();
            // The three status fields are added without a DataRelation argument, through the
            // AddDataItem overload that UpdateUser also uses for Datastate.
            DataUtility.AddDataItem(list, "BIMFaceFileTranslateStatus", translateStatus);
            // translateTime is reformatted through Utilities.ToString with the yyyy-MM-dd HH:mm:ss
            // pattern before it is sent.
            DataUtility.AddDataItem(list, "BIMFaceFileTranslateDate", Utilities.ToString(translateTime, "yyyy-MM-dd HH:mm:ss"));
            DataUtility.AddDataItem(list, "BIMFaceFileTranslateReason", reason);

            // bimFaceFileId selects the record. There is no try/catch, so a transport failure
            // throws to the caller.
            SimpleResultOfBoolean result = service.UpdateTzxx_BIMTranslateStatus(bimFaceFileId, DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (result.ResultCode)
            {
                return new SimpleResult<bool>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
            }
            else
            {
                return new SimpleResult<bool>() { ResultCode = false, ResultMessage = result.ResultMessage }; ;
            }
        }

        /// <summary>
        /// 获取BIMFaceFile的转换状态
        /// </summary>
        public SimpleResult<List<string>> GetBIMFaceFileTranslateStatus(long fileId)
        {
            try
            {
                SimpleResultOfListOfString result = service.GetBIMFaceFileTranslateStatus(fileId);
                //1:代表转换成功；-1：代表转换失败；2：代表正在转换，此时返回转换的内容是：百分比，如20%
                string[] _strArray = result.ResultObject;
                List<string> enumerator = new List<string>();
                // List.AddRange throws ArgumentNullException when the array is null, and this runs
                // before ResultCode is checked. A reply without an array therefore becomes a
                // failed result carrying that exception's message, even when its flag is true.
                enumerator.AddRange(_strArray);
                if (result.ResultCode)
                {
                    return new SimpleResult<List<string>>() { ResultCode = result.ResultCode, ResultObject = enumerator };
                }
                else
                {
                    return new SimpleResult<List<string>>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<List<string>>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        /// 获取CAD比对的数据
        /// </summary>
        /// <param name="xmId">项目GUID</param>
        /// <param name="sclc_com">送审轮次</param>
        public SimpleResult<DataTable> GetBIMTZCompareInfo(string xmId, int sclc_com)
        {
            // There is no try/catch and no message copy. A failed reply comes back with ResultCode
            // false and whatever table the service sent, with ResultMessage unset, and an
            // exception reaches the caller.
            SimpleResultOfDataTable result = service.GetBIMTZCompareInfo(xmId, sclc_com);
            return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
        }

        /// <summary>
        /// 获取面向图纸比对，面向数据包比对计算结果数据的文件路径
        /// 当比对完成后，
        /// 会将相应信息更新到数据表里，
        /// 包括比对状态（已完成等信息）
        /// 以及更新结果文件的地址信息
        /// </summary>
        public SimpleResult<string> GetDrawingCompareDatabagDiffResult(long compareId)
        {
            // Mapped like GetBIMTZCompareInfo: the flag and the string are copied, the message is
            // not, and exceptions are not caught.
            SimpleResultOfString result = service.GetDrawingCompareDatabagDiffResult(compareId);
            return new SimpleResult<string>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
        }

        /// <summary>
        /// Returns the state and writes a description to result. A successful reply of ["1",
        /// "text"] returns 1 and sets result to "text"; a reply with ResultCode false returns -1
        /// and keeps the default failure text.
        /// </summary>
        public int GetModelCheckProgress(string xmId, out string result)
        {
            // The default text is assigned first because C# requires an out parameter to be set on
            // every path, so result has a value even when the reply fails.
            result = "查询结果返回失败。";
            int state = -1; //0代表检查中，1代表检查结束

            SimpleResultOfListOfString queryProcessStringResp = service.QueryAIReviewResult(xmId);
            if (queryProcessStringResp.ResultCode)
            {
                // Element 0 is converted with Utilities.ToInt32 and element 1 is taken as text. A
                // successful reply with fewer than two elements throws IndexOutOfRangeException,
                // and nothing here catches it.
                state = Utilities.ToInt32(queryProcessStringResp.ResultObject[0]);
                result = queryProcessStringResp.ResultObject[1];
            }

            return state;
        }

        #region  施工现场勘察专用

        public SimpleResult<DataTable> ReadCllx(string gclb_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // Filters on gclb_com plus a fixed zllx value of "政策性审查资料", so callers cannot
                // change the material type this method asks for.
                DataUtility.AddDataItem(list, "gclb_com", gclb_com, DataRelation.Equal);
                DataUtility.AddDataItem(list, "zllx", "政策性审查资料", DataRelation.Equal);
                SimpleResultOfDataTable result = service.ReadCllx(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        /// <summary>
        ///读取备案材料类型
        /// </summary>
        public SimpleResult<DataTable> ReadBscl(string xmid, string bscl_com)
        {
            try
            {
                List<IDataItem> list = new List<IDataItem>();
                // xmid and bscl_com are both equality items sent to ReadBscl. Exceptions become a
                // failed result.
                DataUtility.AddDataItem(list, "xmid", xmid, DataRelation.Equal);
                DataUtility.AddDataItem(list, "bscl_com", bscl_com, DataRelation.Equal);

                SimpleResultOfDataTable result = service.ReadBscl(DataUtility.ToJson(DataUtility.ToDataTable(list)));
                if (result.ResultCode)
                {
                    return new SimpleResult<DataTable>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<DataTable>() { ResultCode = false, ResultMessage = e.Message };
            }
        }
        /// <summary>
        /// 下载文件(下载政策性审查文件)
        /// </summary>
        /// <param name="fileName">文件名</param>
        public SimpleResult<byte[]> DownloadFile_Zcxcl(string fileName)
        {
            try
            {
                // Takes only the file name, with no project ID unlike DownloadFile, and returns
                // the bytes in ResultObject.
                SimpleResultOfArrayOfByte result = service.DownloadFile_Zcxcl(fileName);
                if (result.ResultCode)
                {
                    return new SimpleResult<byte[]>() { ResultCode = result.ResultCode, ResultObject = result.ResultObject };
                }
                else
                {
                    return new SimpleResult<byte[]>() { ResultCode = false, ResultMessage = result.ResultMessage };
                }
            }
            catch (Exception e)
            {
                return new SimpleResult<byte[]>() { ResultCode = false, ResultMessage = e.Message };
            }
        }

        #endregion

        #region 获取密码强度规则

        public string GetPasswordRuleMsg()
        {
            // Returns the rule text from the service directly. Exceptions propagate to the caller.
            return service.GetPasswordRuleMsg();
        }

        public bool CheckPasswordStrength(string password)
        {
            // Passes the password to the service and returns its verdict. The check runs remotely,
            // so it throws if the service cannot be reached.
            return service.CheckPasswordStrength(password);
        }
        #endregion

        #region 记录检查日志到本地

        /// <summary>
        /// Appends one entry to a text file in a LogFile folder under the application base
        /// directory, creating the folder and the file when they are missing. Exceptions from file
        /// access are not caught.
        /// </summary>
        public void WriteDataLog(string strLog, string savefilename)
        {
            //导出文件保存的路径
            string Path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\LogFile\\";
            //读取日志文件名称
            string friendlyfilename = savefilename;
            //读取日志文件存放的目录+名称
            friendlyfilename = Path + "\\" + friendlyfilename;
            //如果目录不存在则创建
            if (System.IO.Directory.Exists(Path) == false)
            {
                // Runs only when the LogFile folder is missing. savefilename is then joined onto
                // the folder path as given.
                System.IO.Directory.CreateDirectory(Path);
            }
            //创建导入文件
            FileStream stream;
            // An existing file is opened for appending so earlier entries stay; otherwise a new
            // file is created.
            if (System.IO.File.Exists(friendlyfilename))
            {
                stream = new FileStream(friendlyfilename, FileMode.Append, FileAccess.Write);
            }
            else
            {
                stream = new FileStream(friendlyfilename, FileMode.Create, FileAccess.Write);
            }
            StreamWriter w = new StreamWriter(stream);
            // Each entry is 日期 with the local time in the current culture's default format, a
            // blank line, the log text, and two more line breaks. Consecutive entries are
            // therefore separated by blank lines.
            w.WriteLine("日期：" + System.DateTime.Now.ToString() + "\r\n\r\n" + strLog + "\r\n\r\n");
            // Closing the writer flushes its buffered text to the file before the underlying
            // stream is closed.
            w.Close();
            stream.Close();
        }
        #endregion
    }
}
