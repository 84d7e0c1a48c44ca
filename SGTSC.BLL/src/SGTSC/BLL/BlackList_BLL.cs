/*
 * Serves blacklist records for units, mostly by passing arguments straight to BlackList_DAL:
 * counts and paged lists, lookups by unit id, name, type or record id, and the record's operation
 * log. CreateBlackList and UpdateBlackList do the write work here. They fill a DataTable shaped by
 * the DAL's schema, stamp it with WorkUser.LoginID and the current time, and submit it, turning
 * exceptions raised inside their try blocks into an Error FunctionResult. Both stamping paths need
 * the constructor that takes an AppUser: with the parameterless one WorkUser is null, and the
 * stamp throws inside the try.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using System;

namespace SGTSC.BLL
{
    public class BlackList_BLL
    {
        #region 属性

        public AppUser WorkUser { get; set; }
        #endregion

        #region 构造函数

        /// <summary>
        /// Created with the instance; both constructors then attach a new DatabaseOperator as its
        /// DB, which CreateBlackList also uses for rollback.
        /// </summary>
        private BlackList_DAL _blackListDal = new BlackList_DAL();

        public BlackList_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _blackListDal.DB = new DatabaseOperator();
        }

        public BlackList_BLL()
        {
            _blackListDal.DB = new DatabaseOperator();
        }

        #endregion

    

        #region 获取blackList记录总数
        /// <summary>
        /// The count comes straight from the DAL and is only wrapped, never adjusted.
        /// </summary>
        public FunctionResult<int> GetBlackListCount(List<IDataItem> condition,string type)
        {
            int rowCount = _blackListDal.GetBlackListCount(condition,type);
            return new FunctionResult<int> { Result = rowCount };
        }
        #endregion

        #region 获取blackList数据
        /// <summary>
        /// 获取blackList数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveBlackList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string type)
        {
            // An out parameter must be assigned before return; the DAL then overwrites it through
            // out with the full match count.
            allRecordCount = 0;
            // The sort order is fixed here as blackListId descending; callers can only choose the
            // page and the filters.
            DataTable dt = _blackListDal.RetrieveBlackList(condition, pageSize, pageIndex, " blackListId desc", out allRecordCount,type);
            return new FunctionResult<DataTable> { Result = dt };
        }
        #endregion

        #region 根据qyId,qyType获取单位黑名单对应数据
        public DataTable ReadBlackListByqyIdAndqyType(string qyId, string qyType)
        {
            DataTable dt = _blackListDal.ReadBlackListByqyIdAndqyType(qyId, qyType);
            return dt;
        }
        #endregion

        #region 通过qymc和qyType获取相应数据

        public DataTable ReadBlackListByqymcAndqyType(string qymc, string qyType)
        {
            DataTable dt = _blackListDal.ReadBlackListByqymcAndqyType(qymc,qyType);
            return dt;
        }
        #endregion

        #region 根据qyId获取勘察设计单位黑名单清单
        public DataTable ReadKcsjdwBlackListByqyId(string qyId)
        {
            DataTable dt = _blackListDal.ReadKcsjdwBlackListByqyId(qyId);
            return dt;
        }
        #endregion

        #region 根据blackListId获取blackList数据
        /// <summary>
        /// 根据blackListId获取数据
        /// </summary>
        /// <param name="blackListId"></param>
        /// <returns></returns>
        public DataTable ReadBlackListByBlackListId(string blackListId)
        {
            DataTable dt = _blackListDal.ReadBlackListByBlackListId(blackListId);
            return dt;
        }

        #endregion

        #region 根据blackListId获取相关操作记录
        /// <summary>
        /// 根据blackListId获取相关操作记录
        /// </summary>
        /// <param name="blackListId"></param>
        /// <returns></returns>
        public DataTable ReadBlackListOperateLogByblackListId(string blackListId)
        {
            DataTable dt = _blackListDal.ReadBlackListOperateLogByblackListId(blackListId);
            return dt;
        }

        #endregion

        #region 获取单位黑名单

        /// <summary>
        /// 获取单位黑名单
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveBlackListdwList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Same paging pattern as RetrieveBlackList, but with no type filter and ordered by
            // qyid descending.
            DataTable dt = _blackListDal.RetrieveBlackListdwList(condition, pageSize, pageIndex, " qyid desc", out allRecordCount);
            return new FunctionResult<DataTable> { Result = dt };
        }

        #endregion
        
        #region  提交单位黑名单

        /// <summary>
        /// 提交单位黑名单         
        /// </summary>
        /// <param name="dt"></param>
        public void SubmitBlackListb(DataTable dt)
        {
            // Saves whatever rows the caller's table holds; CreateBlackList and UpdateBlackList
            // reuse this DAL call after filling the row themselves.
            _blackListDal.SubmitBlackListb(dt);
        }
        #endregion
       
        #region  新增单位黑名单信息
        /// <summary>
        /// 新增单位黑名单信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<String> CreateBlackList(List<IDataItem> list)
        {
            // Starts from an empty table with the blacklist schema and adds exactly one row, so
            // Rows[0] below is always that new row.
            DataTable dt = _blackListDal.GetSchemaBlackListb();
            dt.Rows.Add(dt.NewRow());
            // Item values are copied before the try, so a failure in this copy propagates instead
            // of becoming an Error result.
            DataUtility.ToDataRow(list, dt.Rows[0]);
            try
            {
                // The id, entry date and entry user are set after the copy, so they override any
                // same-named values in list; the entry date is stored as a string in the current
                // culture's format.
                int blackListId = _blackListDal.GetBlackListbID();
                dt.Rows[0]["blackListId"] = blackListId;
                dt.Rows[0]["lr_jbrq"] = DateTime.Now.ToString();
                dt.Rows[0]["lr_jbr"] = WorkUser.LoginID;
                _blackListDal.SubmitBlackListb(dt);
                return new FunctionResult<String>
                {
                    Result = Utilities.ToString2(blackListId)
                };
            }
            catch (Exception ex)
            {
                // On any failure inside the try, the DB is asked to roll back and the exception
                // message is returned in an Error result.
                _blackListDal.DB.RollbackTransaction();
                return new FunctionResult<String>(FunctionResultStatus.Error, "新增黑名单失败：" + ex.Message);
            }
        }
       #endregion

        #region  更新单位黑名单信息
        /// <summary>
        /// 更新单位黑名单信息
        /// </summary>
        /// <param name="blackListId"></param>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateBlackList(string blackListId, List<IDataItem> list,string czlx)
        {
            // czlx picks the action: bc saves the edited row only; yc marks the record removed
            // (state -1, with removal date and user) and logs YC with the ycBackReason item; gz
            // logs GZ with the gzBackReason item without changing state. Any other value saves the
            // edited row with an empty log table.
            try
            {
                // Rows[0] assumes the id matched a row; if none did, the index error is caught
                // below and returned as an Error result.
                DataTable dt = _blackListDal.ReadBlackListByBlackListId(blackListId);
                DataUtility.ToDataRow(list, dt.Rows[0]); 
                //添加相关操作履历
                DataTable dtLog = _blackListDal.GetSchemaBlackListOperateLog();
                switch(czlx)
                {
                    case "bc":
                          DataUtility.ToDataRow(list, dt.Rows[0]);     
                        break;
                    case "yc":
                        dt.Rows[0]["state"] = "-1";
                        dt.Rows[0]["yc_jbrq"] = DateTime.Now.ToString();
                        dt.Rows[0]["yc_jbr"] = WorkUser.LoginID;   //解除人
                        dtLog.Rows.Add(dtLog.NewRow());
                        dtLog.Rows[0]["operateLogId"] = _blackListDal.GetBlackListOperateLogID();
                        dtLog.Rows[0]["blackListId"] = blackListId;
                        // These log fields are read from the record after list was applied, so an
                        // edit to qyType, qyId or qymc in the same call appears in the log.
                        dtLog.Rows[0]["qyType"] = dt.Rows[0]["qyType"].ToString();
                        dtLog.Rows[0]["qyId"] =dt.Rows[0]["qyId"].ToString();
                        dtLog.Rows[0]["qymc"] = dt.Rows[0]["qymc"].ToString();
                        dtLog.Rows[0]["OperateType"] = "YC";
                        dtLog.Rows[0]["OperateID"] = WorkUser.LoginID;
                        dtLog.Rows[0]["OperateDate"] = DateTime.Now.ToString();
                        dtLog.Rows[0]["OperateReason"] = ((IShowDataItem)DataUtility.GetDataItem( list, "ycBackReason")).ItemData;
                        break; 
                    case "gz":
                        dtLog.Rows.Add(dtLog.NewRow());
                        dtLog.Rows[0]["operateLogId"] = _blackListDal.GetBlackListOperateLogID();
                        dtLog.Rows[0]["blackListId"] = blackListId;
                        dtLog.Rows[0]["qyType"] = dt.Rows[0]["qyType"].ToString();
                        dtLog.Rows[0]["qyId"] = dt.Rows[0]["qyId"].ToString();
                        dtLog.Rows[0]["qymc"] = dt.Rows[0]["qymc"].ToString();
                        dtLog.Rows[0]["OperateType"] = "GZ";
                        dtLog.Rows[0]["OperateID"] = WorkUser.LoginID;
                        dtLog.Rows[0]["OperateDate"] = DateTime.Now.ToString();
                        dtLog.Rows[0]["OperateReason"] = ((IShowDataItem)DataUtility.GetDataItem( list, "gzBackReason")).ItemData;
                        break;
                }
                // The record is saved first, then the log table, which is empty for bc and for any
                // unknown czlx value.
                _blackListDal.SubmitBlackListb(dt);
                _blackListDal.SubmitBlackListOperateLog(dtLog);//解除记录
                return new FunctionResult<string> { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新单位黑名单信息失败：" + ex.Message);
            }
        }
        #endregion

        #region 判断是否已有该单位黑名单信息
        public FunctionResult<bool> IsExistBlackListdw(string qyID, string qymc, string qyType)
        {
            return new FunctionResult<bool>
            {
                Result = _blackListDal.IsExistBlackListdw(qyID, qymc, qyType)
            };
        }
        #endregion

        #region 判断是否非信息库单位
        /// <summary>
        /// Only the DAL decides what counts as registered; the bool is wrapped without change.
        /// </summary>
        public FunctionResult<bool> IsRegisterbyQymcAndqyType(string qymc, string qyType)
        {
            return new FunctionResult<bool>
            {
                Result = _blackListDal.IsRegisterbyQymcAndqyType(qymc, qyType)
            };
        }
        #endregion
    }
}
