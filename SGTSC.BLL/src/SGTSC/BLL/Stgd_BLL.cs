/*
 * Business layer for Stgd filings. Most methods forward list, count and read requests to Stgd_DAL
 * and wrap the table or number in a FunctionResult, without catching exceptions. UpdateXmxx is the
 * one that changes state: it loads one project row, edits it according to czlx, and on submit may
 * create or refresh flood-check records through Stgd_DAL and Jsfwxxzz_DAL. It then appends an
 * operation log through HospiceDAL and writes the row back with submitChangeXmxx. Methods that
 * filter or log by user read WorkUser, which only the one-argument constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using Newtonsoft.Json.Linq;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    public class Stgd_BLL
    {
        public AppUser WorkUser { get; set; }
        private readonly Stgd_DAL _stgdDal = new Stgd_DAL();
        private readonly HospiceDAL _HospiceDAL = new HospiceDAL();
        private readonly Jsfwxxzz_DAL _jsfwxxzzDal = new Jsfwxxzz_DAL();

        /// <summary>
        /// Sets WorkUser before wiring the DALs; each of the three DALs receives its own new
        /// DatabaseOperator, and no method below assigns DB again.
        /// </summary>
        public Stgd_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._stgdDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
            this._jsfwxxzzDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Leaves WorkUser null. Callers of RetrieveShare_List, or of the UpdateXmxx branches that
        /// write a log, need the other constructor, because those read WorkUser.LoginID.
        /// </summary>
        public Stgd_BLL()
        {
            this._stgdDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
            this._jsfwxxzzDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 检索收件列表
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="pageSize">页面尺寸</param>
        /// <param name="pageIndex">页面索引</param>
        /// <param name="allRecordCount">总记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveStgd_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            //检索结果
            allRecordCount = 0;

            //执行函数，并返回执行结果
            var data = _stgdDal.RetrieveStgd_List(condition, pageSize, pageIndex, " gd_jbrq desc ", out allRecordCount, WorkUser);
            // Paging is delegated to the DAL with a fixed newest-filing-first order on gd_jbrq;
            // allRecordCount is reset to 0 first so it is defined even if the DAL leaves the out
            // untouched.
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }
        //更新项目state
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list, string czlx)
        {
            // Any exception becomes a fail result carrying ex.Message, including an empty project
            // table where Rows[0] does not exist. Steps already done by then, such as appended log
            // entries or inserted check records, are not undone here.
            try
            {
                var dtxmxx = _stgdDal.ReadOnlyXmxx(xmid);//读取项目信息
                // czlx picks the edit. A value matching no case changes nothing, but the row is
                // still submitted and "sucess" is returned.
                switch (czlx)
                {
                    case "save":
                        // Copies the posted items onto the loaded row. The row is only persisted
                        // after the switch, so the log entry is appended before the save.
                        DataUtility.ToDataRow(list, dtxmxx.Rows[0]);
                        //写入操作log表
                        this._HospiceDAL.AppendLog(Operation.修改.ToString(), SystemName.项目建设管理系统.ToString(), xmid, Utilities.ToInt32(dtxmxx.Rows[0]["sclc"]), ModuleName.施工备案_工本备案.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);
                        break;
                    case "xzbc":
                        DataUtility.ToDataRow(list, dtxmxx.Rows[0]);
                        // xzbc is save plus stamping xz_rq with the current time and xzr with the
                        // user's login.
                        dtxmxx.Rows[0]["xz_rq"] = DateTime.Now;
                        dtxmxx.Rows[0]["xzr"] = WorkUser.LoginID;
                        //写入操作log表
                        this._HospiceDAL.AppendLog(Operation.修改.ToString(), SystemName.项目建设管理系统.ToString(), xmid, Utilities.ToInt32(dtxmxx.Rows[0]["sclc"]), ModuleName.施工备案_工本备案.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);
                        break;
                    case "submit":
                        DataUtility.ToDataRow(list, dtxmxx.Rows[0]);
                        // bjbh is read after the posted items are applied, so a bjbh value in list
                        // decides the check below.
                        var bjbh = dtxmxx.Rows[0]["bjbh"].ToString();
                        #region 需要作防汛检查,并且进度没有"防汛验收申报"的时候
                        // Both the full-width and the ASCII bracket forms of (FA) match. The block
                        // is skipped only when jsfwsfzz reads exactly "1"; a DBNull gives an empty
                        // string, so that case enters.
                        if ((bjbh.Contains(("（FA）")) || bjbh.Contains("(FA)")) && dtxmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            //2.1判断是否已经插入
                            //2.1.1读取防汛检查序时簿。没有的话插入，有的话不管
                            DataTable dtjsxfhj = this._stgdDal.ReadJsxfhjlb(xmid);
                            // Check rows are added only when the project has none yet, so a second
                            // submit does not duplicate them. One row is written per ReadScjlxx
                            // row, e.g. three records give three inserts and zero records give
                            // none.
                            if (dtjsxfhj.Rows.Count == 0)
                            {
                                DataTable dtscjlxx = this._stgdDal.ReadScjlxx(xmid);
                                for (int i = 0; i < dtscjlxx.Rows.Count; i++)
                                {
                                    // A fresh schema table per iteration keeps the new row at
                                    // index 0. Each row gets its own ID from GetJsxfhjlbID and is
                                    // submitted on its own.
                                    var dtjsfhj = this._stgdDal.GetSchemaJsxfhjlb();
                                    dtjsfhj.Rows.Add(dtjsfhj.NewRow());
                                    int jsxfhjlbID = this._stgdDal.GetJsxfhjlbID();
                                    dtjsfhj.Rows[0]["jsxfhjlbID"] = Utilities.ToInt32(jsxfhjlbID);
                                    dtjsfhj.Rows[0]["xmid"] = xmid;
                                    dtjsfhj.Rows[0]["sclc"] = dtxmxx.Rows[0]["sclc"].ToString();
                                    dtjsfhj.Rows[0]["sclx"] = dtscjlxx.Rows[i]["sclx"];
                                    dtjsfhj.Rows[0]["xmsczy_com"] = dtscjlxx.Rows[i]["xmsczy_com"];
                                    dtjsfhj.Rows[0]["xmsczy"] = dtscjlxx.Rows[i]["xmsczy"];
                                    dtjsfhj.Rows[0]["scr_sf"] = dtscjlxx.Rows[i]["scr_sf"];
                                    dtjsfhj.Rows[0]["scr_ID"] = dtscjlxx.Rows[i]["scr_ID"];
                                    dtjsfhj.Rows[0]["userID"] = dtscjlxx.Rows[i]["userID"];
                                    // fhjl and sjzt start at 0 for every inserted row.
                                    dtjsfhj.Rows[0]["fhjl"] = 0;
                                    dtjsfhj.Rows[0]["sjzt"] = 0;
                                    this._stgdDal.SubmitJsxfhjlb(dtjsfhj);
                                }

                            }
                            //2.2判断是否已经插入防汛检查单位类表，没有的话插入
                            var dtzzfw = this._jsfwxxzzDal.Readzzfwtjjlb(xmid, dtxmxx.Rows[0]["sclc"].ToString(), "STGD");
                            // Keeps one STGD row per xmid and sclc: it is inserted on the first
                            // submit, and on later submits only its jbrq and jbr are refreshed.
                            if (dtzzfw.Rows.Count == 0)
                            {
                                var dtjsfhj = this._jsfwxxzzDal.GetSchemazzfwtjjlb();
                                dtjsfhj.Rows.Add(dtjsfhj.NewRow());
                                int zzfwtjjlbID = this._jsfwxxzzDal.GetzzfwtjjlbID();
                                dtjsfhj.Rows[0]["tjjlbID"] = Utilities.ToInt32(zzfwtjjlbID);
                                dtjsfhj.Rows[0]["xmid"] = xmid;
                                dtjsfhj.Rows[0]["sclc"] = dtxmxx.Rows[0]["sclc"].ToString();
                                // jbrq is stored as the culture-formatted string from
                                // DateTime.Now.ToString(), unlike the DateTime values set on the
                                // project row.
                                dtjsfhj.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dtjsfhj.Rows[0]["jbr"] = WorkUser.LoginID;
                                dtjsfhj.Rows[0]["jllx"] = "STGD";
                                this._jsfwxxzzDal.Submitzzfwtjjlb(dtjsfhj);
                            }
                            else//不插入，更新
                            {
                                dtzzfw.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dtzzfw.Rows[0]["jbr"] = WorkUser.LoginID;
                                this._jsfwxxzzDal.Submitzzfwtjjlb(dtzzfw);
                            }
                            // zjksfh_rq is stamped only when the check branch runs.
                            dtxmxx.Rows[0]["zjksfh_rq"] = DateTime.Now;
                        }
                        #endregion
                        // Every submit, whether or not the check branch ran, sets gd_sjzt to 100
                        // and gd_jbrq to now; gd_jbrq is the sort key of both list queries.
                        dtxmxx.Rows[0]["gd_sjzt"] = 100;
                        dtxmxx.Rows[0]["gd_jbrq"] = DateTime.Now;
                        //写入操作log表
                        this._HospiceDAL.AppendLog(Operation.送审.ToString(), SystemName.项目建设管理系统.ToString(), xmid, Utilities.ToInt32(dtxmxx.Rows[0]["sclc"]), ModuleName.施工备案_工本备案.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);
                        break;
                    case "cancel":
                        // cancel does not apply list. It only sets gd_sjzt back to 0, leaving
                        // gd_jbrq and any check records as they were.
                        dtxmxx.Rows[0]["gd_sjzt"] = 0;
                        //写入操作log表
                        this._HospiceDAL.AppendLog(Operation.撤销.ToString(), SystemName.项目建设管理系统.ToString(), xmid, Utilities.ToInt32(dtxmxx.Rows[0]["sclc"]), ModuleName.施工备案_工本备案.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);
                        break;
                }

                // The single write of the edited project row, shared by every case.
                this._stgdDal.submitChangeXmxx(dtxmxx);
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
        /// 获取收件数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type">type=0 全部、type=1 已审、type=2 审批中、3=已通过</param>
        /// <returns></returns>
        public FunctionResult<int> GetStgdCount(List<IDataItem> condition, string type)
        {
            // Forwards type and WorkUser unchanged, with no exception handling, so DAL errors
            // reach the caller.
            var data = this._stgdDal.GetStgdCount(condition, type, WorkUser);
            return new FunctionResult<int>
            {
                Result = data
            };
        }

        /// <summary>
        /// 读取施工备案信息
        /// </summary>
        /// <param name="xmid">工程项目ID</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadStgd(string xmid)
        {
            // Like the other reads below, it passes the key through unchanged and wraps the table
            // without catching exceptions.
            var data = this._stgdDal.ReadStgd(xmid);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }
        /// <summary>
        /// 读取人员信息
        /// </summary>
        /// <param name="userid">人员账号</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            var data = this._stgdDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }
        /// <summary>
        /// Delegates to the DAL's ReadScjlbForList, not to a DAL method of the same name.
        /// </summary>
        public FunctionResult<DataTable> ReadScjlb(string xmid, int sclc_com)
        {
            var data = this._stgdDal.ReadScjlbForList(xmid, sclc_com);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }
        /// <summary>
        /// 监理公司消除的基本信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadZcxcl(string xmid)
        {
            var data = this._stgdDal.ReadZcxcl(xmid);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }
        /// <summary>
        /// 读取项目下投资信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadTzxx(string xmid)
        {
            var data = this._stgdDal.ReadTzxx(xmid);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }

        /// <summary>
        /// 读取项目下监理报价投资信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadHgTzxx(string xmid)
        {
            var data = this._stgdDal.ReadHgTzxx(xmid);
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }

        /// <summary>
        /// 检索收件列表
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="pageSize">页面尺寸</param>
        /// <param name="pageIndex">页面索引</param>
        /// <param name="allRecordCount">总记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveShare_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            //检索结果
            allRecordCount = 0;

            //执行函数，并返回执行结果
            var data = _stgdDal.RetrieveShare_List(condition, pageSize, pageIndex, " gd_jbrq desc ", out allRecordCount, WorkUser.LoginID);
            // Unlike RetrieveStgd_List, the DAL receives only WorkUser.LoginID, so WorkUser must
            // be set. The order is the same, newest gd_jbrq first.
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }
    }
}
