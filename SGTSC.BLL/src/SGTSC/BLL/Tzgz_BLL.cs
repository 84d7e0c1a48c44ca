/*
 * Business layer for seal and signature status on projects and investment records, built on
 * Tzgz_DAL, with HospiceDAL for operation logs. The update methods follow one pattern: read the
 * project row with ReadOnlyXmxx, set gz_*, gd_sjzt or signing_sjzt on Rows[0], persist with
 * submitChangeXmxx, and return "sucess" or a fail result holding the exception message. Signing
 * takes two UpdateXmxx calls: a "begin" call marks signing as in progress, and a later call with
 * any other sign_czlx records the seal and clears that mark. UpdateTzGzState marks each listed
 * investment record as sealed, splitting the comma-separated IDs with StringToDataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using Newtonsoft.Json.Linq;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    public class Tzgz_BLL
    {
        public AppUser WorkUser { get; set; }
        private readonly Tzgz_DAL _tzgzDal = new Tzgz_DAL();
        private readonly HospiceDAL _HospiceDAL = new HospiceDAL();

        /// <summary>
        /// Only this constructor sets WorkUser, which RetrieveTzgz passes to the DAL and the
        /// signing completion in UpdateXmxx logs with.
        /// </summary>
        public Tzgz_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._tzgzDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
        }

        public Tzgz_BLL()
        {
            this._tzgzDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
        }
        /// <summary>
        /// 读取投资签章列表
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetCADTzListForSignature(string xmId)
        {
            // A failure comes back with Status fail, a null Result, and the exception object
            // itself as Message.
            try
            {

                return new FunctionResult<DataTable>
                {
                    Result = this._tzgzDal.GetCADTzListForSignature(xmId)
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<DataTable>
                { Status = FunctionResultStatus.fail, Result = null, Message = ex };
            }
        }

        /// <summary>
        /// 读取投资固章列表-查找
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveTzgz(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {
            // No try/catch here, unlike the update methods. allRecordCount is whatever the DAL
            // writes, and rows come newest gz_jbrq first.
            return new FunctionResult<DataTable>
            {
                Result = this._tzgzDal.RetrieveTzgz(this.WorkUser, list, pageSize, pageIndex, " gz_jbrq desc", out allRecordCount)
            };
        }

        /// <summary>
        /// 获取固章审批件数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type">type=0 全部、type=1 已审、type=2 已盖章</param>
        /// <returns></returns>
        public FunctionResult<int> GetDataTzgzCount(List<IDataItem> condition, string type)
        {
            // Unlike the Stgd and Wsxmxx counts, no user is passed to the DAL.
            var data = this._tzgzDal.GetDataTzgzCount(condition, type);
            return new FunctionResult<int>
            {
                Result = data
            };
        }
        /// <summary>
        /// 根据投资信息ID读取投资信息
        /// </summary>
        /// <param name="TzxxIDAndSclc"></param>
        /// <returns></returns>
        public DataTable ReadTzxxByTzxxIDAndSclc(string TzxxIDAndSclc)
        {
            return this._tzgzDal.ReadTzxxByTzxxIDAndSclc(TzxxIDAndSclc);
        }

        /// <summary>
        /// 根据项目主键读取投资信息
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public DataTable ReadTzxxByXmId(string xmId)
        {
            return this._tzgzDal.ReadTzxxByXmId(xmId);
        }

        /// <summary>
        /// 作废更新项目数据状态
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <param name="userId">用户Id</param>
        /// <param name="gzzt">固章状态</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateZjXmxx(string xmid, string userId, string gzzt)
        {
            try
            {
                var dtxmxx = this._tzgzDal.ReadOnlyXmxx(xmid);//读取项目信息
                // Only the exact string "100" seals. Any other value, null included, sets gz_jbr
                // to DBNull and gz_sjzt to 0, while gz_jbrq is stamped with the current time in
                // both branches.
                if (gzzt == "100")
                {
                    dtxmxx.Rows[0]["gz_jbr"] = userId;
                    dtxmxx.Rows[0]["gz_jbrq"] = DateTime.Now;
                    dtxmxx.Rows[0]["gz_sjzt"] = 100;
                }
                else
                {
                    dtxmxx.Rows[0]["gz_jbr"] = DBNull.Value;
                    dtxmxx.Rows[0]["gz_jbrq"] = DateTime.Now;
                    dtxmxx.Rows[0]["gz_sjzt"] = 0;
                }
                this._tzgzDal.submitChangeXmxx(dtxmxx);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.fail, "更新项目数据状态失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 根据项目Id读取固章投资表
        /// </summary>
        /// <param name="xmId"></param>
        /// <returns></returns>
        public DataTable ReadGzTzxx(string xmId)
        {
            return this._tzgzDal.ReadGzTzxx(xmId);
        }

        /// <summary>
        /// 开始签章，暂时是给项目数据表signing_sjzt=100
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, string userId, string sign_czlx)
        {
            try
            {
                var dtxmxx = this._tzgzDal.ReadOnlyXmxx(xmid);//读取项目信息
                // Only "begin" starts signing, and it changes nothing but signing_sjzt; every
                // other value, null included, finishes signing.
                if (sign_czlx == "begin")
                {
                    dtxmxx.Rows[0]["signing_sjzt"] = 100;
                }
                else
                {
                    // Finishing records the sealer and the time, sets gz_sjzt to 100 and resets
                    // signing_sjzt to 0. The log entry passes 0 as its round number and is
                    // appended before submitChangeXmxx, so a failed save still leaves it.
                    dtxmxx.Rows[0]["gz_jbr"] = userId;
                    dtxmxx.Rows[0]["gz_jbrq"] = DateTime.Now;
                    dtxmxx.Rows[0]["gz_sjzt"] = 100;
                    dtxmxx.Rows[0]["signing_sjzt"] = 0;
                    //写入操作log表
                    this._HospiceDAL.AppendLog(Operation.送审.ToString(), SystemName.项目建设管理系统.ToString(), xmid, 0, ModuleName.图审管理_廉洁诚信告知书固章签章.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);
                }

                this._tzgzDal.submitChangeXmxx(dtxmxx);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.fail, "更新项目数据状态失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Returns the DAL's answer directly, with no FunctionResult wrapper and no exception
        /// handling.
        /// </summary>
        public bool CheckSign(string xmid)
        {
            return this._tzgzDal.CheckSign(xmid);
        }

        /// <summary>
        /// 固章作废更新项目数据状态
        /// </summary>
        /// <param name="xmid">项目Id</param>
        /// <param name="userId">用户Id</param>
        /// <param name="gzzt">固章状态</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateGzState(string xmid, string userId, string gzzt)
        {
            try
            {
                var dtxmxx = this._tzgzDal.ReadOnlyXmxx(xmid);//读取项目信息
                // Same as UpdateZjXmxx, except that both branches also reset gd_sjzt to 0, the
                // value Stgd_BLL's cancel sets.
                if (gzzt == "100")
                {
                    dtxmxx.Rows[0]["gz_jbr"] = userId;
                    dtxmxx.Rows[0]["gz_jbrq"] = DateTime.Now;
                    dtxmxx.Rows[0]["gz_sjzt"] = 100;
                    dtxmxx.Rows[0]["gd_sjzt"] = 0;
                }
                else
                {
                    dtxmxx.Rows[0]["gz_jbr"] = DBNull.Value;
                    dtxmxx.Rows[0]["gz_jbrq"] = DateTime.Now;
                    dtxmxx.Rows[0]["gz_sjzt"] = 0;
                    dtxmxx.Rows[0]["gd_sjzt"] = 0;

                }
                this._tzgzDal.submitChangeXmxx(dtxmxx);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.fail, "更新项目盖章状态失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新投资信息的固章状态
        /// </summary>
        /// <param name="nodesID">投资信息ID集合</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateTzGzState(string nodesID)
        {
            // Records are updated one at a time with no rollback: if the third ID fails, the first
            // two stay marked. On any exception, including the null table returned for an empty
            // nodesID, Result holds the exception message in place of "sucess".
            var result = "";
            try
            {
                DataTable dt = StringToDataTable(nodesID);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Rows[0] expects every ID to find a record; a missing one throws and ends the
                    // loop.
                    var dttzxx = this._tzgzDal.ReadTzxxByTzxxIDAndSclc(dt.Rows[i]["TzxxIDAndSclc"].ToString());
                    dttzxx.Rows[0]["ytt_sfygz"] = 1;
                    this._tzgzDal.submitChangeTzxx(dttzxx);
                }

                result = "sucess";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return new FunctionResult<string>()
            {
                Result = result
            };

        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it builds one TzxxIDAndSclc row per
        /// comma-separated piece, untrimmed, e.g. "a,b,,c" gives four rows including an empty one.
        /// </summary>
        public static DataTable StringToDataTable(string strdata)
        {
            if (string.IsNullOrEmpty(strdata))
            {
                return null;
            }
            DataTable dataTable = new DataTable();
            string columnName = "TzxxIDAndSclc";
            dataTable.Columns.Add(columnName, Type.GetType("System.String"));
            string[] list = strdata.Split(',');
            for (var i = 0; i < list.Length; i++)
            {
                DataRow dataRow = dataTable.NewRow();
                dataRow[columnName] = list[i].ToString();
                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
        }


    }
}
