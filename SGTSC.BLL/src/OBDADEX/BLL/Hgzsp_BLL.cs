/*
 * Records an approval outcome on a project row. On approval of qualifying projects it adds or
 * refreshes a "SCHGSP" record, and when the approval is sent back it keeps a return record.
 * UpdateXmxx runs all of this in one transaction, on the operator shared by the three DALs and by
 * the Xmjs_BLL it creates. It commits after the project row and return table are saved, and rolls
 * back on any exception. The remaining methods wrap DAL list, count and read queries, passing
 * WorkUser to the list and count ones.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC;
using SGTSC.DAL;
using SGTSC.BLL;

namespace OBDADEX.BLL
{
	/// <summary>
	/// Hgzsp：硬关闭竣工验收
	/// </summary>
	public class Hgzsp_BLL
	{
        #region 属性

        /// <summary>
        /// Its LoginID is stamped as approver and its UserName as the return record's handler; it
        /// is also passed to the DAL list and count queries.
        /// </summary>
        public AppUser WorkUser { get; set; }

        #endregion

        #region 字段

        private readonly Hgzsp_DAL _hgzspDal = new Hgzsp_DAL();
        private readonly HospiceDAL _HospiceDAL = new HospiceDAL();
        /// <summary>
        /// Used only in UpdateXmxx, for the "SCHGSP" records.
        /// </summary>
        private readonly Jsfwxxzz_DAL _jsfwxxzzDal = new Jsfwxxzz_DAL();
        #endregion

        /// <summary>
        /// The DALs share one DatabaseOperator, so that the log, project and contract-record writes
        /// of an action run in one transaction.
        /// </summary>
        public Hgzsp_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _hgzspDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = _hgzspDal.DB;
            _jsfwxxzzDal.DB = _hgzspDal.DB;
        }
        /// <summary>
        /// WorkUser stays null here, so UpdateXmxx, which reads it for each listed action, needs
        /// the other constructor.
        /// </summary>
        public Hgzsp_BLL()
        {
            _hgzspDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = _hgzspDal.DB;
            _jsfwxxzzDal.DB = _hgzspDal.DB;
        }
        #region 检索硬关闭审批列列表
        public FunctionResult<DataTable> RetrieveHgzsp_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            DataTable dataTable = _hgzspDal.RetrieveHgzsp_List(condition, pageSize, pageIndex, "schg_hgspfrq desc ", out allRecordCount, WorkUser);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        /// <summary>
        ///  获取硬关闭审批的list
        /// </summary>
        public FunctionResult<int> GetHgzspCount(List<IDataItem> condition, string type)
        {
            int Result = default(int);
            Result = _hgzspDal.GetHgzspCount(condition, type, WorkUser);
            
            return new FunctionResult<int> { Result = Result };
        }
        #endregion
        #region 保存，暂存，提交硬关闭审批结果
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {
                // Everything until CommitTransaction runs in this transaction; the catch rolls it
                // back.
                _hgzspDal.DB.BeginTransaction();

                DataTable xmxxData = _hgzspDal.ReadOnlyXmxx(xmid);
                Xmjs_BLL jsdal = new Xmjs_BLL(WorkUser);
                // Xmjs_BLL's DAL is switched to the shared operator so the return record joins the
                // transaction.
                jsdal._xmjsDal.DB = _hgzspDal.DB;
                // Table for return records. It is saved on every path, but only "hgsspth" adds a
                // row to it.
                DataTable postBack = jsdal.ReadScglPostBack();

                // czlx: "save" applies list and stamps approver and date. "submit" also sets
                // schg_spsjzt and schg_shsjzt_special to approved. "hgsspth" sets both to 已提交 and
                // adds a return record. "cancel" resets schg_spsjzt to 暂存 and sets
                // schg_shsjzt_special to approved. Other values save the row unchanged with no
                // log.
                switch (czlx)
                {
                    case "save":
                        DataUtility.ToDataRow(list, xmxxData.Rows[0]);
                        xmxxData.Rows[0]["schg_spr"] = WorkUser.LoginID;
                        xmxxData.Rows[0]["schg_hgspfrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.保存.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目硬关闭竣工验收.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "submit":
                        DataUtility.ToDataRow(list, xmxxData.Rows[0]);
                        xmxxData.Rows[0]["schg_shsjzt_special"] = (int)ServicesConsequenceStatus.已审批通过;  //置为已审批通过
                        xmxxData.Rows[0]["schg_spsjzt"] = (int)ServicesConsequenceStatus.已审批通过; //置为已审批通过
                        xmxxData.Rows[0]["schg_spr"] = WorkUser.LoginID;
                        xmxxData.Rows[0]["schg_hgspfrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.提交.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目硬关闭竣工验收.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        #region 审批通过生成营造业务合同
                        // Applies only when bjbh contains "(FA)" in full-width or ASCII
                        // parentheses and jsfwsfzz is not "1".
                        if ((xmxxData.Rows[0]["bjbh"].ToString().Contains("（FA）") || xmxxData.Rows[0]["bjbh"].ToString().Contains("(FA)")) && xmxxData.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            // Looks up an existing "SCHGSP" record for this project and round, so
                            // a resubmit updates it instead of adding another.
                            DataTable ZhongzaoConsequence = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "SCHGSP");

                            if (ZhongzaoConsequence.Rows.Count == 0)
                            {
                                DataTable dt = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                dt.Rows.Add(dt.NewRow());
                                // A new record takes its ID from GetzzfwtjjlbID, with handler and
                                // date stamped as in the update branch.
                                int ID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                dt.Rows[0]["tjjlbID"] = Utilities.ToInt32(ID);
                                dt.Rows[0]["xmid"] = xmid;
                                dt.Rows[0]["sclc"] = sclc;
                                dt.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dt.Rows[0]["jbr"] = WorkUser.LoginID;
                                dt.Rows[0]["jllx"] = "SCHGSP";
                                _jsfwxxzzDal.Submitzzfwtjjlb(dt);
                            }
                            else
                            {
                                // Only the handler and date change on an existing record.
                                ZhongzaoConsequence.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                ZhongzaoConsequence.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(ZhongzaoConsequence);
                            }
                        }
                        #endregion
                        break;
                    case "hgsspth":
                        DataUtility.ToDataRow(list, xmxxData.Rows[0]);
                        xmxxData.Rows[0]["schg_spr"] = WorkUser.LoginID;
                        xmxxData.Rows[0]["schg_hgspfrq"] = DateTime.Now.ToString();
                        xmxxData.Rows[0]["schg_spsjzt"] = (int)ServicesConsequenceStatus.已提交;
                        xmxxData.Rows[0]["schg_shsjzt_special"] = (int)ServicesConsequenceStatus.已提交;
                        #region 操作回退记录表
                        postBack.Rows.Add(postBack.NewRow());
                        postBack.Rows[0]["LogID"] = jsdal._xmjsDal.GetRecID();
                        postBack.Rows[0]["xmid"] = xmid;
                        postBack.Rows[0]["sclc"] = sclc;
                        // The return reason comes from the submitted "schg_spyj" item.
                        postBack.Rows[0]["PostBackReason"] = DataUtility.GetDataItem(list, "schg_spyj").ItemData;
                        postBack.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        // jbr here is the user name, while the project row holds the login ID.
                        postBack.Rows[0]["jbr"] = WorkUser.UserName;
                        postBack.Rows[0]["dhlx"] = "HGSPTH";
                        _HospiceDAL.AppendLog(Operation.审批打回.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目硬关闭竣工验收.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        #endregion
                        break;
                    case "cancel":
                        xmxxData.Rows[0]["schg_spsjzt"] = (int)ServicesConsequenceStatus.暂存;
                        xmxxData.Rows[0]["schg_shsjzt_special"] = (int)ServicesConsequenceStatus.已审批通过;
                        _HospiceDAL.AppendLog(Operation.取消.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目硬关闭竣工验收.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                }
                // The project row is saved first, then the return table, then the commit. An
                // exception in either save rolls back both, along with the log.
                _hgzspDal.submitChangeXmxx(xmxxData);
                jsdal._xmjsDal.submitChangePostBack(postBack);
                _hgzspDal.DB.CommitTransaction();
                return new FunctionResult<string>() { Result = "sucess" }; ;
            }
            catch (Exception ex)
            {
                // Undoes the log, project, record and return writes made on the shared operator.
                _hgzspDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Exception, "更新项目数据状态失败：" + ex.Message);
            }
        }
        #endregion

        #region 读取审批页面信息

        public FunctionResult<DataTable> ReadHgzsp(string xmid)
        {
            DataTable dataTable = _hgzspDal.ReadHgzsp(xmid);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
        #region 根据keys读取人员信息
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            DataTable dataTable = _hgzspDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
        /// <summary>
        /// Like the other count methods, wraps the DAL count in a FunctionResult, with type and
        /// WorkUser passed through unchanged.
        /// </summary>
        public FunctionResult<int> GetHgzjbCount(List<IDataItem> condition, string type)
        {
            int Result = default(int);
            Result = _hgzspDal.GetHgzjbCount(condition, type, WorkUser);

            return new FunctionResult<int> { Result = Result };
        }
        #region 检索硬关闭基本信息
        public FunctionResult<DataTable> RetrieveHgzjb_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by schg_jbrq_special, newest first.
            DataTable dataTable = _hgzspDal.RetrieveHgzjb_List(condition,pageSize,pageIndex, "schg_jbrq_special desc ", out allRecordCount,WorkUser);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
        #region 硬关闭xh数量
        public FunctionResult<int> GetHgzxhCount(List<IDataItem> condition, string type)
        {
            int Result = default(int);
            Result = _hgzspDal.GetHgzxhCount(condition, type, WorkUser);

            return new FunctionResult<int> { Result = Result };
        }
        #endregion
        #region 检索硬关闭xh信息
        public FunctionResult<DataTable> RetrieveHgzxh_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by schg_xhrq_special, newest first.
            DataTable dataTable = _hgzspDal.RetrieveHgzxh_List(condition, pageSize, pageIndex, "schg_xhrq_special desc ", out allRecordCount,WorkUser);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
        #region 硬关闭审核数量
        public FunctionResult<int> GetHgzshCount(List<IDataItem> condition, string type)
        {
            int Result = default(int);
            Result = _hgzspDal.GetHgzshCount(condition, type, WorkUser);
         
            return new FunctionResult<int> { Result = Result };
        }
        #endregion
        #region 检索硬关闭审核列列表
        public FunctionResult<DataTable> RetrieveHgzsh_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by schg_shrq_special, newest first.
            DataTable dataTable = _hgzspDal.RetrieveHgzsh_List(condition, pageSize, pageIndex, "schg_shrq_special desc ", out allRecordCount, WorkUser);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion

        #region 读取审批结果
        /// <summary>
        /// Returns the DAL table for the given filter items directly, without a FunctionResult.
        /// </summary>
        public DataTable Readhgzspjl(List<IDataItem> list)
        {
            DataTable dataTable = _hgzspDal.Readhgzspjl(list);
            return dataTable;
        }
        #endregion
        #region 读取审批结果
        /// <summary>
        /// Same shape as Readhgzspjl, but reads through the DAL's Readhgzspjlhbhs query.
        /// </summary>
        public DataTable Readhgzspjlhbhs(List<IDataItem> list)
        {
            DataTable dataTable = _hgzspDal.Readhgzspjlhbhs(list);
            return dataTable;
        }
        #endregion
    }
}
