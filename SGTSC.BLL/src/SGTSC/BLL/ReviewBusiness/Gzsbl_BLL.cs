/*
 * Business layer for a project's written-material review. ReadGzsbl reads the project row.
 * UpdateXmxx reads that row, changes its material fields and status for a save, submit or cancel,
 * appends an operation log through _HospiceDAL and then writes the row through _gzsblDal. Each DAL
 * gets its own DatabaseOperator in the constructors, so the log entry and the row update go
 * through separate operators with no shared transaction. The count and list methods pass
 * conditions and _qs straight through to the DAL.
 */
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
    /// 工改书面材料相关处理类
    /// </summary>
    public class Gzsbl_BLL
    {
        /// <summary>
        /// 当前操作用户
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        ///工改书面材料
        /// </summary>
        private SGTSC.DAL.ReviewBusiness.Gzsbl_DAL _gzsblDal = new SGTSC.DAL.ReviewBusiness.Gzsbl_DAL();

        /// <summary>
        /// Log writer used by UpdateXmxx for each recognised operation.
        /// </summary>
        private SGTSC.DAL.HospiceDAL _HospiceDAL = new SGTSC.DAL.HospiceDAL();
        private SGTSC.DAL.Jsfwxxzz_DAL _jsfwxxzzDal = new SGTSC.DAL.Jsfwxxzz_DAL();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="workUser">当前操作用户</param>
        public Gzsbl_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            // Each DAL object gets its own operator, not a shared one.
            _gzsblDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public Gzsbl_BLL()
        {
            _gzsblDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 检索按项目ID检索项目信息
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadGzsbl(string xmid)
        {
            DataTable dt = _gzsblDal.ReadGzsbl(xmid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 审核操作
        /// </summary>
        /// <param name="xmid">项目ID</param>
        /// <param name="sclc">施工轮次</param>
        /// <param name="list">页面传入数据集合</param>
        /// <param name="czlx">操作类型  save保存  submit提交  cancel撤销提交</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {
                DataTable dtxmxx = _gzsblDal.ReadOnlyXmxx(xmid);
                Xmjs_BLL xmjsbll = new Xmjs_BLL(WorkUser);
                BIM_BLL bimbll = new BIM_BLL(WorkUser);
                // A czlx other than save, submit or cancel changes nothing and writes no log, but
                // the unchanged row is still submitted and "sucess" returned.
                if (czlx == "save")
                {
                    DataUtility.ToDataRow(list, dtxmxx.Rows[0]);
                    // The handler field records LoginID, while the log call also receives
                    // UserName.
                    dtxmxx.Rows[0]["gzsbljbr"] = WorkUser.LoginID;
                    dtxmxx.Rows[0]["gzsblrq"] = DateTime.Now.ToString();
                    // Convert.ToInt32 throws on a non-numeric sclc, and the catch turns that into
                    // an error result before anything is written; a null sclc converts to 0.
                    _HospiceDAL.AppendLog(Operation.Save.ToString(), SystemName.PrjIjreview.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.zzsmscl.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                }
                else if (czlx == "submit")
                {
                    DataUtility.ToDataRow(list, dtxmxx.Rows[0]);
                    // 100 marks the material as submitted; cancel sets it back to 0.
                    dtxmxx.Rows[0]["gzsblsjzt"] = 100;
                    dtxmxx.Rows[0]["gzsbljbr"] = WorkUser.LoginID;
                    dtxmxx.Rows[0]["gzsblrq"] = DateTime.Now.ToString();
                    _HospiceDAL.AppendLog(Operation.Submit.ToString(), SystemName.PrjIjreview.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.zzsmscl.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                }
                else if (czlx == "cancel")
                {
                    // Cancel applies none of the page items and leaves handler and date as they
                    // were; only the status changes.
                    dtxmxx.Rows[0]["gzsblsjzt"] = 0;

                    _HospiceDAL.AppendLog(Operation.CancelSubmit.ToString(), SystemName.PrjIjreview.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.zzsmscl.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                }
                // The row is written after the log entry, so a failure here leaves the log
                // recorded with no row change.
                _gzsblDal.submitChangeXmxx(dtxmxx);

                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }

        #region 工施备案暂时停掉

        /// <summary>
        /// 获取项目数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="type">类型：sg 施工，jl监理，js技审，gm工门</param>
        /// <param name="_qs"></param>
        /// <returns></returns>
        public FunctionResult<int> GetGzsCount(List<IDataItem> condition, string type, string _qs)
        {
            // _qs is passed to the DAL unchanged.
            int count = _gzsblDal.GetGzsCount(condition, type, _qs);
            return new FunctionResult<int>()
            {
                Result = count
            };
        }

        /// <summary>
        /// 项目页面查看列表
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="_qs"></param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveGzsbl_List(List<IDataItem> condition, string _qs, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            // Sorts by sftzd_sjzt descending, then by yjsffrq descending.
            string orderby = " sftzd_sjzt desc,yjsffrq desc ";
            DataTable dt = _gzsblDal.RetrieveGzsbl_List(condition, _qs, pageSize, pageIndex, orderby, out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        #endregion
    }

}
