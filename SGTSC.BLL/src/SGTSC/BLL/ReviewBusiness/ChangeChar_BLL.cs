using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC;
using SGTSC.Common;
using SGTSC.DAL;


namespace SGTSC.BLL.ReviewBusiness
{
    /// <summary>
    /// 设计变更
    /// </summary>
    public class ChangeChar_BLL
    {
        /// <summary>
        /// 当前操作用户
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        ///图纸核验-设计变更
        /// </summary>
        private SGTSC.DAL.ReviewBusiness.ChangeChart_DAL _ChangeChart_DAL = new SGTSC.DAL.ReviewBusiness.ChangeChart_DAL();


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="workUser">当前操作用户</param>
        public ChangeChar_BLL(AppUser workUser)
        {
            // WorkUser is needed by UpdateSqjlb, which writes the user name into the audit and
            // rejection records.
            WorkUser = workUser;
            _ChangeChart_DAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public ChangeChar_BLL()
        {
            // With this constructor WorkUser is null, and any UpdateSqjlb branch that reads
            // WorkUser.UserName then fails into its catch.
            _ChangeChart_DAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 图纸申请记录 申请页面查看列表
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <param name="type">0：待申请记录  1：已申请记录</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveChangeChar_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;

            // Application lists sort by application time, sqsj; approval lists sort by review
            // time, shsj.
            string orderby = " sqsj desc ";
            DataTable dt = _ChangeChart_DAL.RetrieveChangeChar_List(condition, pageSize, pageIndex, orderby, out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 图纸申请记录 获取条数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="type">0：待申请记录  1：已申请记录</param>
        /// <returns></returns>
        public FunctionResult<int> GetChangeCharCount(List<IDataItem> condition, string type)
        {
            int count = _ChangeChart_DAL.GetChangeCharCount(condition, type);
            return new FunctionResult<int>()
            {
                Result = count
            };
        }

        /// <summary>
        /// 图纸申请记录 审批页面查看列表
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <param name="type">0：待审批记录  1：审批记录  2：打回记录  </param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveChangeCharApproval_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;

            string orderby = " shsj desc ";
            DataTable dt = _ChangeChart_DAL.RetrieveChangeCharApproval_List(condition, pageSize, pageIndex, orderby, out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 图纸申请记录审批 获取条数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="type">0：待审批记录  1：审批记录  2：打回记录  </param>
        /// <returns></returns>
        public FunctionResult<int> GetChangeCharApprovalCount(List<IDataItem> condition, string type)
        {
            int count = _ChangeChart_DAL.GetChangeCharApprovalCount(condition, type);
            return new FunctionResult<int>()
            {
                Result = count
            };
        }
        /// <summary>
        /// 保存方法
        /// </summary>
        /// <param name="sqjlbId">申请记录表ID</param>
        /// <param name="list">保存属性集合</param>
        /// <param name="czlx">操作类型  shth 审核退回  spth 审批退回  shtj 审核提交  sptj 审批提交</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateSqjlb(string sqjlbId, List<IDataItem> list, string czlx)
        {
            try
            {
                // The record is expected to exist: an empty table makes Rows[0] throw, and the
                // catch turns that into an error result.
                DataTable dt = _ChangeChart_DAL.ReadOnlySqjlbxx(sqjlbId);
                // Page values are copied onto the record first, but only the two submit branches
                // save it; a rejection deletes the record instead.
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // This table receives the rejection log row. It stays empty for the submit
                // branches, so the shared save at the end writes no rejection row for them.
                DataTable dthtd = _ChangeChart_DAL.ReadScglPostBack();

                // For a rejection, both application tables are deleted only after the log row is
                // built and saved, so an error in the log part leaves the records in place.
                if (czlx == "shth")
                {
                    dthtd.Rows.Add(dthtd.NewRow());
                    // Both rejection branches fill the row at index 0; this relies on
                    // ReadScglPostBack returning an empty table so the new row is the first.
                    dthtd.Rows[0]["LogID"] = _ChangeChart_DAL.GetRecID();
                    // The log row's xmid column holds the application record ID, not a project ID,
                    // with sclc fixed at 0.
                    dthtd.Rows[0]["xmid"] = sqjlbId;
                    dthtd.Rows[0]["sclc"] = 0;
                    // list must contain a PostBackReason item; if GetDataItem finds none, reading
                    // ItemData throws and the method reports an error.
                    dthtd.Rows[0]["PostBackReason"] = DataUtility.GetDataItem(list, "PostBackReason").ItemData;
                    dthtd.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                    dthtd.Rows[0]["jbr"] = WorkUser.UserName;
                    // Audit rejections and approval rejections differ only in this type code.
                    dthtd.Rows[0]["dhlx"] = "HTSHDH"; //核验退回单号

                }
                else if (czlx == "spth")
                {
                    dthtd.Rows.Add(dthtd.NewRow());
                    dthtd.Rows[0]["LogID"] = _ChangeChart_DAL.GetRecID();
                    dthtd.Rows[0]["xmid"] = sqjlbId;
                    dthtd.Rows[0]["sclc"] = 0;
                    dthtd.Rows[0]["PostBackReason"] = DataUtility.GetDataItem(list, "PostBackReason").ItemData;
                    dthtd.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                    dthtd.Rows[0]["jbr"] = WorkUser.UserName;
                    dthtd.Rows[0]["dhlx"] = "HTSPDH"; //审批退回单号

                }
                else if (czlx == "shtj")
                {
                    //审核提交
                    dt.Rows[0]["shsjzt"] = 100;
                    // Times are stored as DateTime.Now.ToString(), so the text format follows the
                    // server's current culture.
                    dt.Rows[0]["shsj"] = DateTime.Now.ToString();
                    dt.Rows[0]["shr"] = WorkUser.UserName;
                    // Setting shsjzt to 100 marks the audit as submitted; only the audit fields
                    // change.
                    _ChangeChart_DAL.submitChangeSqjlb(dt);

                }
                else if (czlx == "sptj")
                {

                    //审批提交
                    dt.Rows[0]["spsjzt"] = 100;
                    dt.Rows[0]["spsj"] = DateTime.Now.ToString();
                    dt.Rows[0]["spr"] = WorkUser.UserName;
                    // Approval submission sets only the spsj* fields and leaves the audit fields
                    // as they are.
                    _ChangeChart_DAL.submitChangeSqjlb(dt);
                }
                // Runs for every czlx; for an unknown value nothing changes and an empty table is
                // submitted.
                _ChangeChart_DAL.submitChangePostBack(dthtd);
                if (czlx == "shth" || czlx == "spth")
                {
                    _ChangeChart_DAL.DeleteTzsqjlb(sqjlbId);
                    _ChangeChart_DAL.DeleteSqjlb(sqjlbId);
                }
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };


            }
            catch (Exception e)
            {
                // Any failure in the steps above becomes an error result with the exception
                // message; a rejection's deletions come last, so they have not happened.
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新图纸申请记录表信息失败：" + e.Message);
            }
        }
        /// <summary>
        /// 按申请记录表ID检索项目信息
        /// </summary>
        /// <param name="sqjlbId">申请记录表ID</param>
        /// <returns></returns>
        public DataTable ReadXmxx_SqjlbId(string sqjlbId)
        {
            return _ChangeChart_DAL.ReadXmxx_SqjlbId(sqjlbId);
        }

        #region 合同清单申请
        /// <summary>
        /// 合同清单申请，查看列表可以获取条数
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"> 0：待申请记录  1：已申请记录</param>
        /// <returns></returns>
        public FunctionResult<int> GethtsqCount(List<IDataItem> condition, string type)
        {
            int count = _ChangeChart_DAL.GethtsqCount(condition, type);
            return new FunctionResult<int>()
            {
                Result = count
            };
        }
        /// <summary>
        /// 合同清单申请查看列表
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <param name="type">0：待申请记录  1：已申请记录</param>
        /// <returns></returns>
        public FunctionResult<DataTable> Retrievehtsq_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;

            // Contract-list requests sort by sc_jsrq, unlike the change lists.
            string orderby = " sc_jsrq desc ";
            DataTable dt = _ChangeChart_DAL.Retrievehtsq_List(condition, pageSize, pageIndex, orderby, out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 检索图纸申请记录  --暂用于合同清单审核状态
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveScgl_tzsqjlb_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            // Sorts ascending by sqjlID; no direction is given.
            string orderby = " sqjlID ";
            DataTable dt = _ChangeChart_DAL.RetrieveScgl_tzsqjlb_List(condition, pageSize, pageIndex, orderby, out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        #endregion
    }
}
