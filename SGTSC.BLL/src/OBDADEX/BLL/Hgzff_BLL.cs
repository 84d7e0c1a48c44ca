/*
 * Records a review outcome on a project row, and offers paged lists, counts and reads of those
 * projects. UpdateXmxx loads the project row, applies the submitted fields and status for the
 * chosen action, appends an operation log through HospiceDAL and saves the row. Each DAL gets its
 * own DatabaseOperator and no transaction is opened, so the log write and the project save are
 * separate calls.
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
	/// Hgzff：硬关闭决算
	/// </summary>
	public class Hgzff_BLL
	{
        #region 属性

        public AppUser WorkUser { get; set; }

        #endregion

        #region 字段

        private readonly Hgzff_DAL _hgzffDal = new Hgzff_DAL();
        private readonly HospiceDAL _HospiceDAL = new HospiceDAL();
        #endregion

        public Hgzff_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _hgzffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        public Hgzff_BLL()
        {
            _hgzffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        #region 审订列列表
        /// <summary>
        /// Lists are sorted by schg_hgsffrq, newest first; allRecordCount is set to 0 before the
        /// DAL fills it.
        /// </summary>
        public FunctionResult<DataTable> RetrieveHgzff_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            DataTable dataTable = _hgzffDal.RetrieveHgzff_List(condition, pageSize, pageIndex, "schg_hgsffrq desc ", out allRecordCount);
            return new FunctionResult<DataTable> { Result = dataTable };
    
        }
        /// <summary>
        ///  获取硬关闭审订list
        /// </summary>
        public FunctionResult<int> GetHgsffCount(List<IDataItem> condition, string type)
        {
            int Result = default(int);
            Result = _hgzffDal.GetHgzffCount(condition, type);
          
            return new FunctionResult<int> { Result = Result };
        }
        #endregion
        #region 保存，暂存，提交硬关闭决算结果
        /// <summary>
        /// czlx chooses the action. "save" copies list into the row and stamps handler and date;
        /// "submit" also sets schg_sjzt to approved; "cancel" only resets schg_sjzt to 暂存 and does
        /// not apply list. Any other value saves the row unchanged and writes no log. sclc must
        /// parse as an integer for the log call, and failures, including an empty project table,
        /// return an Exception result.
        /// </summary>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {


                DataTable xmxxData = _hgzffDal.ReadOnlyXmxx(xmid);

                switch (czlx)
                {
                    case "save":
                        // Copies the submitted items onto the first row, which must exist.
                        DataUtility.ToDataRow(list, xmxxData.Rows[0]);
                        xmxxData.Rows[0]["schg_jbr"] = WorkUser.LoginID;
                        // The date is stored as DateTime.Now's string in the current culture.
                        xmxxData.Rows[0]["schg_hgsffrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.保存.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目决算审定.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "submit":
                        DataUtility.ToDataRow(list, xmxxData.Rows[0]);
                        xmxxData.Rows[0]["schg_sjzt"] = (int)ServicesConsequenceStatus.已审批通过;  //置为已审批通过
                        xmxxData.Rows[0]["schg_jbr"] = WorkUser.LoginID;
                        xmxxData.Rows[0]["schg_hgsffrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.提交.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目决算审定.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                  
                    case "cancel":
                        xmxxData.Rows[0]["schg_sjzt"] = (int)ServicesConsequenceStatus.暂存;
                        _HospiceDAL.AppendLog(Operation.取消.ToString(), SystemName.项目管理系统.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.工程项目决算审定.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                }
                _hgzffDal.submitChangeXmxx(xmxxData);
                return new FunctionResult<string>() { Result = "sucess" }; ;
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Exception, "更新项目数据状态失败：" + ex.Message);
            }
        }
        #endregion

        #region 读取审定页面信息

        public FunctionResult<DataTable> ReadHgzff(string xmid)
        {
            DataTable dataTable = _hgzffDal.ReadHgzff(xmid);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
        #region 根据keys读取人员信息
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            DataTable dataTable = _hgzffDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable> { Result = dataTable };
        }
        #endregion
    }
}
