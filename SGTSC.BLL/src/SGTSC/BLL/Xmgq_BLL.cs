/*
 * Changes and lists a project's lifecycle state through Xmgq_DAL. UpdateXmState loads the project
 * row, sets the state, a timestamp and the operator name according to the operation code, and
 * saves the row. The count and list methods pass WorkUser and a type filter to the DAL. The
 * constructor taking a user gives the DAL three database operators (DB, DB_JSST and DB_DX); the
 * parameterless one assigns DB and DB_JSST.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;


namespace SGTSC.BLL
{
    public class Xmgq_BLL
    {
         private SGTSC.DAL.Xmgq_DAL _xmgqDal = new SGTSC.DAL.Xmgq_DAL();
        /// <summary>
        /// WorkUser.UserName is written as czr on every state change, so this constructor, or
        /// setting WorkUser, must come before UpdateXmState.
        /// </summary>
        public Xmgq_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._xmgqDal.DB = new DatabaseOperator();
            this._xmgqDal.DB_JSST = new DatabaseOperator_JSST();
            this._xmgqDal.DB_DX = new DatabaseOperator_DX();
        }

        public Xmgq_BLL()
        {
            this._xmgqDal.DB = new DatabaseOperator();
            this._xmgqDal.DB_JSST = new DatabaseOperator_JSST();
        }

        public AppUser WorkUser { get; set; }
        
        /// <summary>
        /// 更新项目状态
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="czlx">操作类型：挂起、恢复、删除</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmState(string xmid, string czlx)
        {
            try
            {
                // An xmid with no row makes the Rows[0] accesses below throw, and the catch
                // returns an Error result.
                DataTable xmxx = this._xmgqDal.ReadOnlyXmxx(xmid);

                // hangUp sets Suspended, del sets Deleted and also empties bjbh, goOn sets
                // Running. Each writes its own time column as a DateTime.Now string. Any other
                // czlx leaves the row unchanged, but it is still submitted and reported as
                // success.
                switch (czlx)
                {
                    case "hangUp":
                        xmxx.Rows[0]["state"] = Xmstate.Suspended;
                        xmxx.Rows[0]["handUpTime"] = DateTime.Now.ToString();
                        xmxx.Rows[0]["czr"] = WorkUser.UserName;
                        break;
                    case "del":
                        xmxx.Rows[0]["state"] = Xmstate.Deleted;
                        xmxx.Rows[0]["DeleteTime"] = DateTime.Now.ToString();
                        xmxx.Rows[0]["czr"] = WorkUser.UserName;
                        xmxx.Rows[0]["bjbh"] = String.Empty;
                        break;
                    case "goOn":
                        xmxx.Rows[0]["state"] = Xmstate.Running;
                        xmxx.Rows[0]["ResumeTime"] = DateTime.Now.ToString();
                        xmxx.Rows[0]["czr"] = WorkUser.UserName;
                        break;
                }

                this._xmgqDal.submitChangeXmxx(xmxx);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目状态信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 取得项目挂起列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmgq(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // Results are ordered by xmid descending. The DAL sets allRecordCount through the out
            // argument.
            return new FunctionResult<DataTable>()
            {
                Result = this._xmgqDal.RetrieveXmgq(WorkUser, condition, pageSize, pageIndex, " xmid desc ", out allRecordCount, type)
            };
        }

        /// <summary>
        /// 取得项目挂起列表数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<int> GetXmgqCount(List<IDataItem> condition, string type)
        {
            int allRecordCount = _xmgqDal.GetXmgqCount(condition, type, WorkUser);
            return new FunctionResult<int>()
            {
                Result = allRecordCount
            };
        }
        /// <summary>
        /// 根据项目id获取项目状态
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmState(string xmid)
        {
            // The DAL's table is returned as it is, without a FunctionResult wrapper or error
            // handling.
            var dt = _xmgqDal.GetXmState(xmid);

            return dt;
        }
    }
}
