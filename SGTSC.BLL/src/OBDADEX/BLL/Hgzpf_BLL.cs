/*
 * Records a scoring decision on a project row, and offers paged lists, counts and reads for it.
 * UpdateXmxx loads the project row and sets the scoring status, scorer and date for a pass, fail
 * or cancel. It then logs the operation through HospiceDAL and saves the row. A pass also marks
 * schg_sjzt as approved. The two DALs use separate DatabaseOperators and no transaction.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC;
using SGTSC.DAL;

namespace OBDADEX.BLL
{
	/// <summary>
	/// Hgspf：硬关闭评分
	/// </summary>
	public class Hgzpf_BLL
	{
        #region 属性

        public AppUser WorkUser { get; set; }

        #endregion

        #region 字段

        private readonly Hgzpf_DAL _hgspfDal = new Hgzpf_DAL();
        private readonly HospiceDAL _HospiceDAL = new HospiceDAL();
        #endregion

        public Hgzpf_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _hgspfDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        public Hgzpf_BLL()
        {
            _hgspfDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        #region 评分列列表
        public FunctionResult<DataTable> RetrieveHgzpf_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by schg_hgspfrq, newest first.
            DataTable dataTable = _hgspfDal.RetrieveHgzpf_List(condition, pageSize, pageIndex, " schg_hgspfrq desc ", out allRecordCount);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        /// <summary>
        ///  获取硬关闭评分的list
        /// </summary>
        public FunctionResult<int> GetHgspfCount(List<IDataItem> condition, string type)
        {
            int Result = default(int);
            Result = _hgspfDal.GetHgspfCount(condition, type);
          
            return new FunctionResult<int> { Result = Result };
        }

        #endregion
        #region 相关方回退信息读取
        /// <summary>
        /// Returns the DAL's rows for the project, round and czlx as is, without a FunctionResult
        /// wrapper.
        /// </summary>
        public DataTable ReadPostBack(string xmid, string sclc,string czlx)
        {
            return _hgspfDal.ReadPostBack(xmid, sclc,czlx);
        }
        #endregion

        #region 读取审批页面信息

        public FunctionResult<DataTable> ReadHgzsp(string xmid)
        {
            DataTable dataTable = _hgspfDal.ReadHgzsp(xmid);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
        #region 保存，暂存，提交硬关闭评分结果
        /// <summary>
        /// czlx "btg" sets schg_spsjzt to 打回修改. "tg" sets both schg_spsjzt and schg_sjzt to
        /// approved and stamps both dates. "cancel" resets schg_spsjzt to 暂存 while setting
        /// schg_sjzt to approved. Other values save the row unchanged with no log. Exceptions, such
        /// as a missing row or a non-numeric sclc, return an Exception result.
        /// </summary>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {


                DataTable xmxxData = _hgspfDal.ReadOnlyXmxx(xmid);

                switch (czlx)
                {
                    case "btg":
                        DataUtility.ToDataRow(list, xmxxData.Rows[0]);
                        xmxxData.Rows[0]["schg_spsjzt"] = (int)ServicesConsequenceStatus.打回修改;  //置为不通过
                        xmxxData.Rows[0]["schg_spr"] = WorkUser.LoginID;
                        xmxxData.Rows[0]["schg_hgspfrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.审批打回.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目硬关闭评分.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "tg":
                        DataUtility.ToDataRow(list, xmxxData.Rows[0]);
                        xmxxData.Rows[0]["schg_spsjzt"] = (int)ServicesConsequenceStatus.已审批通过;  //置为已审批通过
                        xmxxData.Rows[0]["schg_spr"] = WorkUser.LoginID;
                        xmxxData.Rows[0]["schg_hgspfrq"] = DateTime.Now.ToString();
                        // A pass here also completes the schg_sjzt status that Hgzff_BLL sets, and
                        // schg_hgsffrq gets the same time.
                        xmxxData.Rows[0]["schg_sjzt"] = (int)ServicesConsequenceStatus.已审批通过;
                        xmxxData.Rows[0]["schg_hgsffrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.审批通过.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目硬关闭评分.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    case "cancel":
                        xmxxData.Rows[0]["schg_spsjzt"] = (int)ServicesConsequenceStatus.暂存;
                        // Cancelling keeps schg_sjzt approved, so only the scoring status goes
                        // back to 暂存.
                        xmxxData.Rows[0]["schg_sjzt"] = (int)ServicesConsequenceStatus.已审批通过;
                        _HospiceDAL.AppendLog(Operation.取消.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目硬关闭评分.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                }
                _hgspfDal.submitChangeXmxx(xmxxData);
                return new FunctionResult<string>() { Result = "sucess" }; ;
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Exception, "更新项目数据状态失败：" + ex.Message);
            }
        }
        #endregion
        #region 根据keys读取人员信息
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            DataTable dataTable = _hgspfDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
    }
}
