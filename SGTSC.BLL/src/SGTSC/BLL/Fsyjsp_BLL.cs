/*
 * Business layer for the delay and fee-waiver approval step. List, count and read methods hand
 * their arguments to Fsyjsp_DAL and wrap the returned table or number in a FunctionResult. The
 * update methods load rows, change status and date columns in memory, and write the rows back
 * through the same DAL. UpdateXmxx also appends an operation log through HospiceDAL and reads
 * WorkUser, so that property must be set before it runs. The three update methods catch every
 * exception and return it as a Failed result carrying the message, rather than throwing.
 */
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;
using SGTSC.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Transactions;

namespace SGTSC.BLL
{
    /// <summary>
    /// 放施延审批
    /// </summary>
    public class Fsyjsp_BLL
    {
        ///登录者信息
        public AppUser WorkUser { get; set; }
        ///放施延审批Dal
        Fsyjsp_DAL _FsyjspDal = new Fsyjsp_DAL();
        ///HospiceDAL
        HospiceDAL _HospiceDAL = new HospiceDAL();
        /// <summary>
        /// 放施延审批
        /// </summary>
        /// <param name="workUser">操作人</param>
        public Fsyjsp_BLL(AppUser workUser)
        {
            // Keeps the caller's user, whose LoginID and UserName UpdateXmxx stamps into approver
            // columns and log entries.
            this.WorkUser = workUser;
            // Each DAL gets its own DatabaseOperator, so the two DALs never share one operator
            // instance.
            _FsyjspDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        /// <summary>
        /// 放施延审批
        /// </summary>
        public Fsyjsp_BLL()
        {
            // WorkUser stays null here. It must be assigned before UpdateXmxx is called, or every
            // known czlx branch throws on WorkUser.LoginID and the call returns Failed.
            _FsyjspDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        #region 表查询 泛型

        /// <summary>
        /// 预审延时减免费信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页页数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="allRecordCount">记录条数</param>
        public FunctionResult<DataTable> RetrieveYsyjsp_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // The fixed order expression puts the newest approval date yjssprq first and orders
            // rows with the same date by xmid descending. The DAL sets allRecordCount as an out
            // value.
            var result = _FsyjspDal.RetrieveYsyjsp_List(condition, pageSize, pageIndex, " yjssprq desc,xmid desc ",
                        out allRecordCount);
            return new FunctionResult<DataTable> { Result = result };
        }

        /// <summary>
        /// 厂商延时减免费信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页页数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="allRecordCount">记录条数</param>
        public FunctionResult<DataTable> RetrieveHeyjcs_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Uses the same paging pattern as the approval list, but queries the DAL's Hgyjcs list
            // and sorts by the vendor acceptance date yjscsrq, newest first.
            var result = _FsyjspDal.RetrieveHgyjcs_List(condition, pageSize, pageIndex, " yjscsrq desc,xmid desc ",
                        out allRecordCount);
            return new FunctionResult<DataTable> { Result = result };
        }

        /// <summary>
        /// 专家延时审核
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页页数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="allRecordCount">记录条数</param>
        public FunctionResult<DataTable> RetrieveHeyjsh_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by the expert review date yjsshrq, newest first, then by xmid descending.
            var result = _FsyjspDal.RetrieveHeyjsh_List(condition, pageSize, pageIndex, " yjsshrq desc,xmid desc ",
                        out allRecordCount);
            return new FunctionResult<DataTable> { Result = result };
        }
        /// <summary>
        /// 延时减免费信息
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <param name="sclc">第几次审查</param>
        public FunctionResult<DataTable> ReadYsyjsp(string xmid, string sclc)
        {
            // sclc picks which review round's data is read for the project.
            var result = _FsyjspDal.ReadYsyjsp(xmid, sclc);
            return new FunctionResult<DataTable> { Result = result };
        }
        #endregion
        /// <summary>
        /// 更新项目数据状态
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <param name="list">list</param>
        /// <param name="czlx">操作类型</param>
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list, string czlx)
        {
            // If the project or its current round has no rows, Rows[0] throws and the catch below
            // returns Failed. The round row is then not written.
            try
            {
                DataTable dtXmxx = _FsyjspDal.ReadOnlyXmxx(xmid);
                // The project's current round number chooses the review-round row that is edited.
                // For example, a project sclc of "2" loads and updates the round-2 row.
                string sclc = dtXmxx.Rows[0]["sclc"].ToString();
                DataTable dtScfssClc = _FsyjspDal.ReadOnlySclc(xmid, sclc);
                switch (czlx)
                {
                    //资源中心保存
                    case "save":
                        // Copies the posted form items onto the round row and then stamps approver
                        // and time. A status of 0 marks the approval as saved; the submit case
                        // sets the same column to 100.
                        DataUtility.ToDataRow(list, dtScfssClc.Rows[0]);
                        dtScfssClc.Rows[0]["yjssprid"] = WorkUser.LoginID;
                        // DateTime.Now.ToString() stores the time as text in the current culture's
                        // format, as do the other date stamps in this method.
                        dtScfssClc.Rows[0]["yjssprq"] = DateTime.Now.ToString();
                        dtScfssClc.Rows[0]["yjsspsjzt"] = 0;
                        _HospiceDAL.AppendLog(Operation.Add.ToString(), SystemName.ZJ.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.FsyjspView.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    //资源中心 厂商受理
                    case "cs":
                        // Vendor acceptance also completes the expert review. Both status columns
                        // go to 100, and the review date is set to now, while yjsshrid is left as
                        // it was.
                        DataUtility.ToDataRow(list, dtScfssClc.Rows[0]);
                        dtScfssClc.Rows[0]["yjscsrid"] = WorkUser.LoginID;
                        dtScfssClc.Rows[0]["yjscsrq"] = DateTime.Now.ToString();
                        dtScfssClc.Rows[0]["yjscssjzt"] = 100;
                        dtScfssClc.Rows[0]["yjsshrq"] = DateTime.Now.ToString();
                        dtScfssClc.Rows[0]["yjsshsjzt"] = 100;
                        _HospiceDAL.AppendLog(Operation.Finish.ToString(), SystemName.ZJ.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.FsyjspCs.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    //资源中心 专家审核
                    case "sh":
                        // Expert review touches only the review columns: reviewer, date and status
                        // 100.
                        DataUtility.ToDataRow(list, dtScfssClc.Rows[0]);
                        dtScfssClc.Rows[0]["yjsshrid"] = WorkUser.LoginID;
                        dtScfssClc.Rows[0]["yjsshrq"] = DateTime.Now.ToString();
                        dtScfssClc.Rows[0]["yjsshsjzt"] = 100;
                        _HospiceDAL.AppendLog(Operation.Finish.ToString(), SystemName.ZJ.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.FsyjspSh.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    //资源中心提交
                    case "submit":
                        // Submit matches save but sets status 100 and logs Finish instead of Add.
                        DataUtility.ToDataRow(list, dtScfssClc.Rows[0]);
                        dtScfssClc.Rows[0]["yjssprid"] = WorkUser.LoginID;
                        dtScfssClc.Rows[0]["yjssprq"] = DateTime.Now.ToString();
                        dtScfssClc.Rows[0]["yjsspsjzt"] = 100;
                        _HospiceDAL.AppendLog(Operation.Finish.ToString(), SystemName.ZJ.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.FsyjspView.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "cancel":
                        // Cancel applies no form values. It only returns the approval status to 0
                        // and logs a Cancel entry.
                        dtScfssClc.Rows[0]["yjsspsjzt"] = 0;
                        _HospiceDAL.AppendLog(Operation.Cancel.ToString(), SystemName.ZJ.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.FsyjspView.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    // An unrecognised czlx changes nothing, yet the row is still written back and
                    // "sucess" is returned.
                    default:
                        break;
                }

                // The round row is written for every czlx, after the log entry has already been
                // appended.
                _FsyjspDal.submitChangeSclc(dtScfssClc);
                return new FunctionResult<string> { Result = "sucess" };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目数据状态失败：" + e.Message);
            }
        }

        /// <summary>
        /// 统计厂商延时申请的个数
        /// </summary>
        public FunctionResult<int> GetHgyjcsCount(List<IDataItem> condition, string type)
        {
            // The condition list and type go to the DAL unchanged; only the count is wrapped.
            var result = _FsyjspDal.GetHgyjcsCount(condition, type);
            return new FunctionResult<int> { Result = result };
        }
        /// <summary>
        /// 统计预审延时申请
        /// </summary>
        public FunctionResult<int> GetYsyjspCount(List<IDataItem> condition, string type)
        {
            var result = _FsyjspDal.GetYsyjspCount(condition, type);
            return new FunctionResult<int> { Result = result };
        }

        /// <summary>
        /// 统计专家延时申请的个数
        /// </summary>
        public FunctionResult<int> GetHgyjshCount(List<IDataItem> condition, string type)
        {
            var result = _FsyjspDal.GetHgyjshCount(condition, type);
            return new FunctionResult<int> { Result = result };
        }

        /// <summary>
        /// 读取审查记录表加载附件列表
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <param name="sclc_com">第几次审查</param>
        public FunctionResult<DataTable> ReadScjlb(string xmid, int sclc_com)
        {
            // Here the round is an int, whereas RetrieveZjscxx takes it as a string.
            var result = _FsyjspDal.ReadScjlbForList(xmid, sclc_com);
            return new FunctionResult<DataTable> { Result = result };
        }

        /// <summary>
        /// 如果是终审的话显示终审附件列表
        /// </summary>
        public FunctionResult<DataTable> RetrieveZjscxx(string xmid, string sclc_com)
        {
            var result = _FsyjspDal.RetrieveZjscxx(xmid, sclc_com);
            return new FunctionResult<DataTable> { Result = result };
        }

        /// <summary>
        /// 更新审查记录附件列表
        /// </summary>
        /// <param name="xmid">项目表识</param>
        /// <param name="sclc_com">第几次审查</param>
        /// <param name="sclx">审查类型（AB联合审查,A设计审查,B消防审查...）</param>
        /// <param name="xmsczy">专业</param>
        public FunctionResult<string> UpdateScjlb(string xmid, int sclc_com, Sclx sclx, string xmsczy)
        {
            try
            {
                // Loads the review records filtered by round, review type and specialty, together
                // with the round row for the same round.
                DataTable dt = _FsyjspDal.ReadScjlb(xmid, sclc_com, sclx, xmsczy);
                DataTable dtScjlc = _FsyjspDal.ReadSclcb(xmid, sclc_com);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Every matching record goes back to status 0 with its submit time set to now.
                    // With no matches the loop is skipped, but the empty table is still submitted
                    // below.
                    dt.Rows[i]["sjzt"] = 0;
                    dt.Rows[i]["tjsj"] = DateTime.Now;
                }
                // The round row is optional: its three status columns are reset to 0 only when it
                // exists.
                if (dtScjlc.Rows.Count > 0)
                {
                    dtScjlc.Rows[0]["sc_sjzt"] = 0;
                    dtScjlc.Rows[0]["yjsxhsjzt"] = 0;
                    dtScjlc.Rows[0]["yjsspsjzt"] = 0;
                }
                // The review records are written before the round row.
                _FsyjspDal.submitChangeScjlb(dt);
                _FsyjspDal.submitChangeSclcb(dtScjlc);
                return new FunctionResult<string> { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新审查记录表失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除审批记录
        /// </summary>
        /// <param name="scjlbID">审查记录标识</param>
        public FunctionResult<string> UpdateScjlb(string scjlbID)
        {
            // The success message is prepared up front and returned only if the DAL call does not
            // throw.
            var result = "删除成功！";
            try
            {
                _FsyjspDal.UpdateScjlb(scjlbID);
                return new FunctionResult<string> { Result = result };
            }
            catch (Exception ex)
            {
                // On failure, asks the DAL's DatabaseOperator to roll back before returning the
                // Failed result.
                _FsyjspDal.DB.RollbackTransaction();                
                return new FunctionResult<string>(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }
    }
}
