/*
 * Provides the business-logic layer for project records and their related tables: single-building
 * works, contract filings, profession relations, opening records and supplementary materials.
 * Nearly every method hands its arguments to one Hmxmsl_DAL instance and wraps the returned
 * DataTable, count, flag or id in a FunctionResult. Write methods follow one pattern: get a schema
 * or existing table, copy the caller's IDataItem list into Rows[0] with DataUtility.ToDataRow, set
 * server-generated keys, then submit the table through the DAL. Most write methods catch
 * exceptions and return them as an Error-status result, while some delete methods let them
 * propagate. UpdateXmxx also records an operation log through a second DAL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;
using SGTSC.DAL;
using System.Transactions;

namespace SGTSC.BLL
{
    public class Hmxmsl_BLL
    {
        /// <summary>
        /// Supplies LoginID for query filtering and UserName for log entries, so methods that read
        /// it need this property set before they run.
        /// </summary>
        public AppUser WorkUser { get; set; }
        /// <summary>
        /// Main data access object; each BLL instance builds its own and attaches fresh database
        /// operators to it in the constructor.
        /// </summary>
        Hmxmsl_DAL _hmslDal = new Hmxmsl_DAL();
        /// <summary>
        /// Used here only for AppendLog calls in UpdateXmxx.
        /// </summary>
        HospiceDAL _HospiceDAL = new HospiceDAL();
        #region 构造函数

        /// <summary>
        /// Attaches the three database operators to the main DAL, including DB_DX, and the default
        /// operator to the log DAL.
        /// </summary>
        public Hmxmsl_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _hmslDal.DB = new DatabaseOperator();
            _hmslDal.DB_JSST = new DatabaseOperator_JSST();
            _hmslDal.DB_DX = new DatabaseOperator_DX();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        /// <summary>
        /// Unlike the other constructor, this one leaves WorkUser and DB_DX unassigned, so WorkUser
        /// must be set before calling any method that reads it.
        /// </summary>
        public Hmxmsl_BLL()
        {
            _hmslDal.DB = new DatabaseOperator();
            _hmslDal.DB_JSST = new DatabaseOperator_JSST();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        #endregion
        /// <summary>
        /// Returns the DAL table directly, without a FunctionResult wrapper.
        /// </summary>
        public DataTable ReadDwsjdj(string xmlbCode)
        {
            return _hmslDal.ReadDwsjdj(xmlbCode);
        }

        #region 只读的查询，可以不用判断事物是否开启
        /***
         * 查询项目
         * **/
        public FunctionResult<System.Data.DataTable> RetrieveXmCsjsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // The DAL takes the count as out, so it is reset to 0 first. It stays 0 if the DAL
            // does not assign it.
            allRecordCount = 0;
            // The fixed sort "sc_csjsrq desc" lists projects with the latest first-review
            // settlement date first; filtering uses the login id and the full user.
            DataTable dt = _hmslDal.RetrieveXmCsjsList(WorkUser.LoginID, condition, pageSize, pageIndex,"sc_csjsrq desc", out allRecordCount, type, WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<System.Data.DataTable> RetrieveHmqrList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;
            // Sorted by yh_rq descending; this query receives the whole user object but not the
            // login id separately.
            DataTable dt = _hmslDal.RetrieveHmqrList(condition, pageSize, pageIndex, " yh_rq desc", out allRecordCount, type, WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public FunctionResult<System.Data.DataTable> RetrieveHmXmjsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
       {
           allRecordCount = 0;
           // Sorted by settlement date sc_jsrq descending, and only the login id is passed for
           // filtering.
           DataTable dt = _hmslDal.RetrieveHmXmjsList(condition, pageSize, pageIndex, "sc_jsrq desc", out allRecordCount, type, WorkUser.LoginID);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public FunctionResult<int> GetXmCsjsCount(List<IDataItem> condition, string type)
        {
            // Gives the total row count for the same condition and type used by
            // RetrieveXmCsjsList, without paging.
            int dt = _hmslDal.GetXmCsjsCount(WorkUser.LoginID, condition, type, WorkUser);
            return new FunctionResult<int>() { Result = dt };
        }
        public FunctionResult<int> GetHmqrCount(List<IDataItem> condition, string type)
        {
            int dt = _hmslDal.GetHmqrCount(condition, type, WorkUser);
            return new FunctionResult<int>() { Result = dt };
        }
        public FunctionResult<bool> IsExistsBjbh(string bjbh, string xmid)
        {
            // Wraps the DAL's existence check for the bjbh value against the given project id.
            return new FunctionResult<bool>() { Result = _hmslDal.IsExistsBjbh(bjbh, xmid) };
        }
        public FunctionResult<string> GetBjbh(string gclb)
        {
            // Wraps the bjbh value the DAL produces for the given gclb.
            return new FunctionResult<string>() { Result = _hmslDal.GetBjbh(gclb) };
        }
        public DataTable ReadDtxx(string xmid)
        {
            return _hmslDal.ReadDtxx(xmid);
        }
        #endregion

        /// <summary>
        /// 新增项目信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmxx(List<IDataItem> list)
        {

            //填充工程项目信息
            DataTable dtl_Xmjbxx = _hmslDal.GetSchemaXmxx();
            // The schema table starts empty, so one new row is added to give ToDataRow a Rows[0]
            // to fill.
            dtl_Xmjbxx.Rows.Add(dtl_Xmjbxx.NewRow());
            DataUtility.ToDataRow(list, dtl_Xmjbxx.Rows[0]);
            try
            {
                // The id is assigned after the list copy, so it overrides any xmid value the
                // caller's list may hold.
                string xmid = _hmslDal.Getxmid();
                dtl_Xmjbxx.Rows[0]["xmid"] = xmid;
                _hmslDal.submitChangeXmxx(dtl_Xmjbxx);
                return new FunctionResult<string>() { Result = xmid };
            }
            catch (Exception ex)
            {
                // On any failure a rollback is requested on the main DB operator, and the
                // exception text is returned in an Error-status result instead of being thrown.
                _hmslDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目信息失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 更新项目信息
        /// </summary>
        /// <param name="sclc"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list,string czlx)
        {
            try
            {
                // Both reads must return at least one row, because Rows[0] is used directly; an
                // empty table throws, and the catch turns that into an Error result.
                DataTable dtl_Xmjbxx = _hmslDal.ReadOnlyXmxx(xmid);
                DataTable dtl_Sclc = _hmslDal.ReadOnlySclc(xmid, sclc);
                // The same item list is copied into both the project row and the review-round row.
                DataUtility.ToDataRow(list, dtl_Xmjbxx.Rows[0]);
                DataUtility.ToDataRow(list, dtl_Sclc.Rows[0]);
                // czlx decides which state fields change and whether a log entry is written. Any
                // value not listed changes nothing beyond the list copy, but both tables are still
                // submitted. Convert.ToInt32(sclc) throws on a non-numeric round, and that also
                // ends in an Error result.
                switch (czlx)
                {
                    case "save": //保存
                        _HospiceDAL.AppendLog(Operation.保存项目.ToString(), SystemName.招投标系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.招投标信息管理台账.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "csjs": //初审结算
                        _HospiceDAL.AppendLog(Operation.初审结算.ToString(), SystemName.招投标系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.招投标信息管理台账.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        // Only when Isexempt reads "1" is the discount state set to 免费; otherwise
                        // yh_sjzt keeps whatever the list copy wrote.
                        if (dtl_Xmjbxx.Rows[0]["Isexempt"].ToString() == "1")
                        {
                            dtl_Xmjbxx.Rows[0]["yh_sjzt"] = (int)YhDataState.免费;
                        }
                        dtl_Sclc.Rows[0]["DataState"] = XmDataState.初审结算;
                        dtl_Sclc.Rows[0]["sc_csjsrq"] = DateTime.Now.ToString();
                        break;
                    case "js": //结算
                        _HospiceDAL.AppendLog(Operation.初审结算.ToString(), SystemName.招投标系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.招投标信息管理台账.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        // Logs with the 初审结算 operation name but sets the state to 结算确认 and stamps
                        // sc_jsrq.
                        dtl_Sclc.Rows[0]["DataState"] = XmDataState.结算确认;
                        dtl_Sclc.Rows[0]["sc_jsrq"] = DateTime.Now.ToString();
                        break;
                    case "ddh": //单回退                        
                        // The state is stored as the negated value of 初审结算, with CsPostBackDate
                        // stamped; this case writes no log entry.
                        dtl_Sclc.Rows[0]["DataState"] = (XmDataState)((int)XmDataState.初审结算 * -1);
                        dtl_Sclc.Rows[0]["CsPostBackDate"] = DateTime.Now.ToString();
                        break;
                    case "dh": //单回退                        
                        _HospiceDAL.AppendLog(Operation.初审结算.ToString(), SystemName.招投标系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.招投标信息管理台账.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        // The state is stored as the negated value of 未审核, with PostBackDate
                        // stamped.
                        dtl_Sclc.Rows[0]["DataState"] = (XmDataState)((int)XmDataState.未审核 * -1);
                        dtl_Sclc.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        break;
                    case "qryh": //取消优惠
                        // Only the project table's discount state changes here; the round row
                        // keeps only what the list copy wrote.
                        dtl_Xmjbxx.Rows[0]["yh_sjzt"] = (int)YhDataState.可申报;
                        break;
                }
                // The project row is submitted first and the round row second, in two separate DAL
                // calls.
                _hmslDal.submitChangeXmxx(dtl_Xmjbxx);
                _hmslDal.submitChangeSclc(dtl_Sclc);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目信息失败：" + ex.Message);
            }
        
        }
        /// <summary>
        /// Moves forward n working days, skipping only Saturday and Sunday. Example: from a Friday
        /// with n = 1, Saturday is reached, then skipped with Sunday, giving Monday. If n is 0 or
        /// negative, dt comes back unchanged, even when it falls on a weekend.
        /// </summary>
        private DateTime GetResultTime(DateTime dt,int n)
        {
            //此方法返回一个加过工作日的日期
            DateTime dtResult = dt;
        
            // Each pass steps one calendar day and then keeps stepping while on a weekend, so
            // every counted day lands on a weekday.
            while (n-- > 0)
            {
                dtResult = dtResult.AddDays(1);
                while (dtResult.DayOfWeek == DayOfWeek.Saturday ||
                    dtResult.DayOfWeek == DayOfWeek.Sunday)
                {
                    dtResult = dtResult.AddDays(1);
                }
            }
            return dtResult;
        }
        /// <summary>
        /// 删除项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult DeleteXmxx(string xmid)
        {
            try
            {
                // Failure comes back as an Error result carrying the exception text; success is an
                // empty FunctionResult.
                _hmslDal.DeleteXmxx(xmid);
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Error, "删除失败：" + ex.Message);
            }
            return new FunctionResult();
        }

        #region 开场申请企业
        /// <summary>
        ///查询开场申请企业信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<System.Data.DataTable> RetrieveKcsjqyList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by qyid with no direction given, so the database default order applies.
            DataTable dt = _hmslDal.RetrieveKcsjqyList(condition, pageSize, pageIndex, "qyid", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        #endregion

        #region 建设单位企业
        /// <summary>
        ///查询建设单位企业信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<System.Data.DataTable> RetrieveJsdwqy(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
         {
             // Unlike the list methods above, this one does not preset allRecordCount and relies
             // on the DAL's out value.
             DataTable dt = _hmslDal.RetrieveJsdwqy(condition, pageSize, pageIndex, " qyID desc ", out allRecordCount);
             return new FunctionResult<DataTable>() { Result = dt };
         }
        #endregion
        #region 机构项目查询
          /// <summary>
         ///设定机构可见项目范围 
         /// </summary>
         /// <param name="condition"></param>
         /// <param name="pageSize"></param>
         /// <param name="pageIndex"></param>
         /// <param name="allRecordCount"></param>
         /// <returns></returns>
        public FunctionResult<System.Data.DataTable> RetrieveKcxm(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string xmxzfw)
         {
             // The current user and the xmxzfw range value are both passed on for the DAL to limit
             // which projects are returned.
             DataTable dt = _hmslDal.RetrieveKcxm(WorkUser,condition, pageSize, pageIndex, " xmid desc ", out allRecordCount, xmxzfw);
             return new FunctionResult<DataTable>() { Result = dt };
         }
        #endregion 
        #region 补施材料
        /// <summary>
        /// 查询补施材料
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="gclb"></param>
        /// <param name="lslx"></param>
        /// <returns></returns>
        public FunctionResult<System.Data.DataTable> RetrieveBscl(int pageSize, int pageIndex, out int allRecordCount,string gclb,string lslx)
        {
            // Sorted by zllx, then by xh ascending within each zllx; filtering uses the user, gclb
            // and lslx, with no condition list.
            DataTable dt = _hmslDal.RetrieveBscl(WorkUser, pageSize, pageIndex, " zllx,xh asc ", out allRecordCount, gclb, lslx);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public DataTable ReadBsclByXmid(string xmid)
        {
            return _hmslDal.ReadBsclByXmid(xmid);
        }
        /// <summary>
        /// 编辑补施材料
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="bscl_com"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateJscl(string xmid, string bscl_com, List<IDataItem> list)
        {
            string result = "";
            try
            {
                // Works as an upsert: an existing material row for this project and bscl_com is
                // updated in place, and otherwise a new row is built from the list and added.
                DataTable dt = _hmslDal.ReadBsclByXmid_Bscl(xmid, bscl_com);
                if (dt.Rows.Count > 0)
                {
                    DataUtility.ToDataRow(list, dt.Rows[0]);
                }
                else
                {
                    DataRow dr = dt.NewRow();
                    DataUtility.ToDataRow(list, dr);
                    dt.Rows.Add(dr);
                }
                
                _hmslDal.SubmitJscl(dt);
                result = "sucess";
            }
            catch (Exception ex)
            {
                // Unlike the other write methods, a failure still returns a normal-status result,
                // with the exception message as Result, so callers must compare Result with
                // "sucess" to detect success.
                result = ex.Message;               
 }
            return new FunctionResult<string>() { Result = result };
        }
        #endregion 

        #region 单体工程部分
        /// <summary>
        /// 查询单体工程
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<System.Data.DataTable> RetrieveXmdtgc(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            DataTable dt = _hmslDal.RetrieveXmdtgc(pageSize, pageIndex, " dtgcID asc ", out allRecordCount, xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 新增项目单体工程信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmDtgc(string xmid,List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                // Builds a new row from the empty schema; xmid and the new dtgcID are written
                // after the list copy, so the list cannot set them.
                DataTable dt = _hmslDal.GetSchemaXmDtgc();
                dt.Rows.Add(dt.NewRow());
                DataUtility.ToDataRow(list, dt.Rows[0]);
               
                dt.Rows[0]["xmid"] = xmid;
                dt.Rows[0]["dtgcID"] = _hmslDal.GetXmDtgcID();

                _hmslDal.SubmitXmDtgc(dt);
                // The id assigned before submit is read back from the row and returned as a
                // string.
                return new FunctionResult<string> { Result = Utilities.ToString2(dt.Rows[0]["dtgcID"]) };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目单体工程信息失败：" + ex.Message);
            }
        }
        public FunctionResult<string> UpdateXmDtgc(string dtgcid, List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                // Assumes the id matches a row; an empty table throws at Rows[0] and becomes an
                // Error result.
                DataTable dt = _hmslDal.ReadXmdtgc(dtgcid);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _hmslDal.SubmitXmDtgc(dt);
                return new FunctionResult<string> { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目单体工程信息失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Has no exception handling, so DAL errors reach the caller.
        /// </summary>
        public void DeleteXmDtgc(string dtgcid)
        {
            _hmslDal.DeleteXmDtgc(dtgcid);
        }
        public FunctionResult<System.Data.DataTable> ReadXmDtgc(string dtgcID)
        {
            DataTable dt = _hmslDal.ReadXmdtgc(dtgcID);
            return new FunctionResult<DataTable> { Result = dt };
        }
        public FunctionResult<System.Data.DataTable> ReadXmdtgcByXmid(string xmid)
        {
            return new FunctionResult<DataTable> { Result = _hmslDal.ReadXmdtgcByXmid(xmid) };
        }

        public DataTable ReadXmdtgcForView(string dtgcID)
        {
            DataTable dt = _hmslDal.ReadXmdtgcForView(dtgcID);
            return dt;
        }
        #endregion 
        #region 建设合同备案信息
        /// <summary>
        /// 查询建设单位合同信息信息
        /// </summary>
        /// <param name="htbaRecId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadHtbaByID(string htbaRecId)
        {
            DataTable dt = _hmslDal.ReadHtbaByID(htbaRecId);          
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<string> CreateXmHtba(string xmid, List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                DataTable dt = _hmslDal.GetSchemaXmHtba();
                dt.Rows.Add(dt.NewRow());
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // When the ZZJGDM item's ItemData is null or empty, the column is set explicitly
                // to an empty string, overriding whatever the list copy stored.
                if (string.IsNullOrEmpty(((IShowDataItem)DataUtility.GetDataItem(list, "ZZJGDM")).ItemData))
                {
                    dt.Rows[0]["ZZJGDM"] = "";
                }

                // RecID comes from the DAL sequence, HTBAID from a fresh Guid, and XMGuid links
                // the filing to the project; all three are set after the list copy.
                dt.Rows[0]["RecID"] = _hmslDal.GetXmhtbaID();
                dt.Rows[0]["HTBAID"] = Guid.NewGuid();
                dt.Rows[0]["XMGuid"] = xmid;
                _hmslDal.SubmitXmHtba(dt);
                // The returned value is RecID, not HTBAID.
                return new FunctionResult<string> { Result = Utilities.ToString2(dt.Rows[0]["RecID"]) };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目单体工程信息失败：" + ex.Message);
            }
        }
        public FunctionResult<string> UpdateXmHtba(string recId, List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                // Loads the filing by RecID; the ZZJGDM handling below matches CreateXmHtba.
                DataTable dt = _hmslDal.ReadHtbaByID(recId);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                if (string.IsNullOrEmpty(((IShowDataItem)DataUtility.GetDataItem(list, "ZZJGDM")).ItemData))
                {
                    dt.Rows[0]["ZZJGDM"] = "";
                }

                _hmslDal.SubmitXmHtba(dt);
                return new FunctionResult<string> { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目合同备案信息失败：" + ex.Message);
            }
        }
        public FunctionResult<System.Data.DataTable> RetrieveHtba(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string xmlb) {
            // Sorted by OperateDate descending; the xmlb value and the user are passed through for
            // filtering.
            DataTable dt = _hmslDal.RetrieveHtba(WorkUser, condition, pageSize, pageIndex, " OperateDate desc ", out allRecordCount, xmlb);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public FunctionResult<System.Data.DataTable> RetrieveXmHtba(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Lists the filings of one project, newest RecID first.
            DataTable dt = _hmslDal.RetrieveXmHtba(WorkUser,pageSize, pageIndex, " RecID desc ", out allRecordCount, xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// Deletes only the filing record, with no profession cleanup and no exception handling.
        /// </summary>
        public void DeleteXmHtba(string recid)
        {
            _hmslDal.DeleteXmHtba(recid);
        }

        /// <summary>
        /// 删除合同备案及其对应的专业
        /// </summary>
        /// <param name="recid"></param>
        /// <param name="xmid"></param>
        /// <param name="htbaID"></param>
        /// <returns></returns>
        public FunctionResult DeleteXmHtba(string recid, string xmid, string htbaID)
        {
            try
            {
                // The filing is deleted before its profession rows; an exception in either call
                // stops the method and returns an Error result with the message.
                _hmslDal.DeleteXmHtba(recid);//删除合同备案
                _hmslDal.DeleteZyByHtba(xmid, htbaID);//删除合同备案对应的专业
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Error, "删除失败：" + ex.Message);
            }
            return new FunctionResult();
        }
        #endregion 
        #region 建设合同备案中的专业

        public FunctionResult<DataTable> GetXmfzr(string htbaID)
        {
            return new FunctionResult<DataTable>() { Result = _hmslDal.GetXmfzr(htbaID) };
        }
        
        public FunctionResult<DataTable> GetXmfzr2DDL(string htbaID)
        {
            return new FunctionResult<DataTable>() { Result = _hmslDal.GetXmfzr2DDL(htbaID) };
        }

        public FunctionResult<DataTable> ReadXmZyb(string XMGuid, string htbaID, string gclb_com, string gczlb_com)
        { 
             // Passes the project, filing and the two category codes through to the DAL unchanged.
             return new FunctionResult<System.Data.DataTable>() { Result = _hmslDal.ReadXmZyb(XMGuid,htbaID,gclb_com,gczlb_com) };
        }

        public DataTable ReadXmfzrcszy()
        {
            return _hmslDal.ReadXmfzrcszy();
        }
        
        public FunctionResult<DataTable> ReadHtbaZy(string XMGuid, string htbaID, string zybh)
        {
            DataTable dt = _hmslDal.ReadHtbaZy(XMGuid, htbaID, zybh);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        /// <summary>
        /// 新增建设合同备案中的专业信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmHtbaZy(List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                // A new relation row gets its ItemID from the DAL after the list copy, and that id
                // is returned.
                DataTable dt = _hmslDal.GetSchemaSGTSC_XmZy_Relation();
                dt.Rows.Add(dt.NewRow());
                DataUtility.ToDataRow(list, dt.Rows[0]);
                dt.Rows[0]["ItemID"] = _hmslDal.GetSGTSC_XmZy_RelationID();
                _hmslDal.submitChangeSGTSC_XmZy_Relation(dt);
                return new FunctionResult<string> { Result = Utilities.ToString2(dt.Rows[0]["ItemID"]) };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增专业信息失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Despite the filing-style name, this overload edits a profession relation row. It locates
        /// the row by the XMGuid, HTBAID and ZYBH values taken from the list itself, so the list
        /// must contain all three items.
        /// </summary>
        public FunctionResult<string> UpdateXmHtba(List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                DataTable dt = _hmslDal.ReadHtbaZy(((IShowDataItem)DataUtility.GetDataItem(list, "XMGuid")).ItemData.ToString2(),
                    ((IShowDataItem)DataUtility.GetDataItem(list, "HTBAID")).ItemData.ToString2(),
                    ((IShowDataItem)DataUtility.GetDataItem(list, "ZYBH")).ItemData.ToString2());
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _hmslDal.submitChangeSGTSC_XmZy_Relation(dt);
                return new FunctionResult<string> { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项专业信息失败：" + ex.Message);
            }
        }
        public FunctionResult<bool> ExsitsSGTSC_XmZy_Relation(string xmid, string htbaid, string zybh)
        {
            // Reports whether a relation row already exists for this project, filing and
            // profession number.
            bool flag = _hmslDal.ExsitsSGTSC_XmZy_Relation(xmid, htbaid, zybh);
            return new FunctionResult<bool> { Result = flag };
        }
        public FunctionResult<System.Data.DataTable> GetScr(string zybh, string jsrq) {
            // Passes zybh and jsrq to the DAL as given, with no parsing of the date string here.
            return new FunctionResult<DataTable>() { Result = _hmslDal.GetScr(zybh, jsrq) };        
        }

        /// <summary>
        /// 因为合同备案和专业是在一个页面，所以也在合同备案界面完成删除，专业信息表也要对应删除
        /// </summary>
        /// <param name="xmId"></param>
        /// <param name="htbaId"></param>
        /// <param name="zybh"></param>
        public void DeleteXmZy(string xmId, string htbaId, string zybh)
        {
            // Has no exception handling, so DAL errors reach the caller.
            _hmslDal.DeleteXmZy(xmId, htbaId, zybh);
        }

        /// <summary>
        /// Builds an edit page name from pageType and a suffix chosen by gclb_com. Example:
        /// pageType "Xm" with "FK" gives "Xm_kcfj_Edit.aspx". Any code not listed leaves the result
        /// as an empty string.
        /// </summary>
        public FunctionResult<string> GetReurnUrlByGclb(string gclb_com, string pageType)
        {
            string retrunUrl = string.Empty;
            switch (gclb_com)
            {
                case "FJ"://房建
                    retrunUrl = pageType + "_fj_Edit.aspx"; 
                    break;
                case "LJ"://路桥
                    retrunUrl = pageType + "_lj_Edit.aspx"; 
                    break;
                case "JC"://给排水
                    retrunUrl = pageType + "_jc_Edit.aspx"; 
                    break;
                case "JK"://机械
                    retrunUrl = pageType + "_jk_Edit.aspx"; 
                    break;
                case "FK"://空调
                    retrunUrl = pageType + "_kcfj_Edit.aspx"; 
                    break;
                case "SK"://市政空调
                    retrunUrl = pageType + "_kcsz_Edit.aspx"; 
                    break;
                case "ZX"://装修
                    retrunUrl = pageType + "_zx_Edit.aspx"; 
                    break;
                case "SZ"://市政
                    retrunUrl = pageType + "_sz_Edit.aspx"; 
                    break;
            }
            return new FunctionResult<string>() { Result = retrunUrl };
        }
        #endregion
        #region 项目开场信息
        /// <summary>
        /// 查询项目开场信息列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<System.Data.DataTable> RetrieveXmKcxmList(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Lists one project's opening records in ascending RecID order.
            DataTable dt = _hmslDal.RetrieveXmKcxmList(pageSize, pageIndex, " RecID asc ", out allRecordCount, xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }


        /// <summary>
        /// 查询项目开场信息是否已经有数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="KCXMGuid"></param>
        /// <returns></returns>
        public FunctionResult<bool> ExsitsSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            // Reports whether an opening record already exists for this project and KCXMGuid pair.
            bool flag = _hmslDal.ExsitsSGTSC_SCXM_KCSCXM(xmid, KCXMGuid);
            return new FunctionResult<bool> { Result = flag };
        }
        /// <summary>
        /// 查询项目开场信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="KCXMGuid"></param>
        /// <returns></returns>
        public FunctionResult<System.Data.DataTable> ReadSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            DataTable dt = _hmslDal.ReadSGTSC_SCXM_KCSCXM(xmid, KCXMGuid);
            return new FunctionResult<DataTable> { Result = dt };
        }

        public FunctionResult<string> CreateSGTSC_SCXM_KCSCXM(string xmid, List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                DataTable dt = _hmslDal.GetSGTSC_SCXM_KCSCXM();
                dt.Rows.Add(dt.NewRow());
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // RecID from the DAL and XMGuid from the argument are set after the list copy, so
                // the list cannot set them; RecID is then returned.
                dt.Rows[0]["RecID"] = _hmslDal.GetSGTSC_SCXM_KCSCXMID();
                dt.Rows[0]["XMGuid"] = xmid;
                _hmslDal.SubmitSGTSC_SCXM_KCSCXM(dt);
                return new FunctionResult<string> { Result = Utilities.ToString2(dt.Rows[0]["RecID"]) };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目单体工程信息失败：" + ex.Message);
            }
        }
        public FunctionResult<string> UpdateSGTSC_SCXM_KCSCXM(string recId, List<IDataItem> list)
        {
            string msg = string.Empty;
            try
            {
                // Loads by RecID and assumes one row exists; an empty table throws and becomes an
                // Error result.
                DataTable dt = _hmslDal.ReadSGTSC_SCXM_KCSCXMByID(recId);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _hmslDal.SubmitSGTSC_SCXM_KCSCXM(dt);
                return new FunctionResult<string> { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目合同备案信息失败：" + ex.Message);
            }
        }
        public void DeleteXmKcxm(string recId)
        {
            try {
                // Exceptions are caught and only stored in a local variable, so a failed delete
                // returns normally with no signal to the caller.
                _hmslDal.DeleteXmKcxm(recId);
            }
            catch (Exception ex) {
                string ststue = ex.Message;
            }
        }
        public FunctionResult<System.Data.DataTable> ReadXmKcxm(string xmid)
        {
            DataTable dt = _hmslDal.ReadXmKcxm(xmid);
            return new FunctionResult<DataTable> { Result = dt };
        }
        #endregion 

        public DataTable RetrieveBadjKcList(List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount, string jsdwId, string gclb_com)
        {
            // Returns the DAL table directly, sorted by xmid descending and filtered by jsdwId and
            // gclb_com as well as the list.
            return _hmslDal.RetrieveBadjKcList(list, pageSize, pageIndex, "xmid desc", out allRecordCount, jsdwId, gclb_com);
        }

        public FunctionResult<System.Data.DataTable> ReadScjlb(string xmid, int sclc_com)
        {
            // Reads the review record list for one project and review round through
            // ReadScjlbForList.
            DataTable dt = _hmslDal.ReadScjlbForList(xmid, sclc_com);
            return new FunctionResult<DataTable> { Result = dt };
        }

    }
}
