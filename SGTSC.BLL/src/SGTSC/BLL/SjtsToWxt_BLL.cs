/*
 * Thin business layer over SjtsToWxt_DAL that counts and pages exchange records, reads project
 * detail tables by xmid, and updates one project row from submitted items. Most methods only
 * forward to the DAL. UpdateXmxx adds the load, merge and save sequence and catches errors into a
 * FunctionResult.
 */
using System;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using System.Data;
using SGTSC.DAL;


namespace SGTSC.BLL
{
    /// <summary>
    /// 数据交换业务逻辑
    /// </summary>
    public class SjtsToWxt_BLL
    {
        /// <summary>
        /// 工作用户
        /// </summary>
        public AppUser WorkUser { get; set; }

        private SjtsToWxt_DAL _sjtsDal = new SjtsToWxt_DAL();

        /// <summary>
        /// 初始化业务类 (需传入用户信息)
        /// </summary>
        public SjtsToWxt_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            // The DAL gets its own DatabaseOperator. The parameterless constructor does the same
            // but leaves WorkUser unset, and RetrieveDataExchage passes WorkUser to the DAL.
            _sjtsDal.DB = new DatabaseOperator();
        }
        public SjtsToWxt_BLL()
        {
            _sjtsDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 获取交换记录数
        /// </summary>
        public FunctionResult<int> GetDataExchangeCount(List<IDataItem> condition , string type)
        {
            int count = _sjtsDal.GetDataExchangeCount(condition , type);
            return new FunctionResult<int>
            {
                Result = count,
            };
        }
        /// <summary>
        /// 读取数据交换记录
        /// </summary>
        public FunctionResult<DataTable> RetrieveDataExchage(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Sorted by tsrq descending, newest first; allRecordCount is filled through the DAL's
            // out parameter.
            return new FunctionResult<DataTable>()
            {
                Result = _sjtsDal.RetrieveDataExchage(WorkUser, list, pageSize, pageIndex, " tsrq desc ", out allRecordCount)
            };
        }
        /// <summary>
        /// 读取施工图审查 审查情况查询 
        /// </summary>
        public DataTable ReadSgtscscqkInfo(string xmid)
        {
            return this._sjtsDal.ReadSgtscscqkInfo(xmid);
        }

        /// <summary>
        /// 读取施工图审查 勘察设计单位情况 
        /// </summary>
        public DataTable ReadSgtsckcsjdwInfo(string xmid)
        {
            return this._sjtsDal.ReadSgtsckcsjdwInfo(xmid);
        }
        /// <summary>
        /// 读取施工图审查 项目信息 
        /// </summary>
        public DataTable ReadSgtprojectInfo(string xmid)
        {
            return this._sjtsDal.ReadSgtprojectInfo(xmid);
        }

        /// <summary>
        /// Overload without xmid; which rows it returns is decided by the DAL.
        /// </summary>
        public DataTable ReadSgtprojectInfo()
        {
            return this._sjtsDal.ReadSgtprojectInfo();
        }
        public FunctionResult<string> UpdateXmxx(string xmid,  List<IDataItem> list)
        {
            try
            {
                // The row for xmid must exist, since Rows[0] on an empty result throws. That, like
                // any failure in the load, merge or save, is returned as an Error result with the
                // exception message.
                DataTable dtTable = _sjtsDal.ReadOnlyXmxx(xmid);
                dtTable.Rows[0].ToDataRow(list);
                _sjtsDal.submitChangeXmxx(dtTable);
                return new FunctionResult<string>()
                {
                    Result = "success",
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }

        }
    }
}
