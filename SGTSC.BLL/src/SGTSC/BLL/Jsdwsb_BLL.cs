/*
 * Creates, updates, lists and deletes project filing records on behalf of a logged-in user. Caller
 * input arrives as field lists (List<IDataItem>) and ids. The methods copy it into DataTable rows
 * that Jsdwsb_DAL returned or shaped, set keys, states and dates, and pass the tables back to the
 * DAL to save. A project is one xmxx row plus one sclc row per round, keyed by xmid and sclc:
 * create methods build both rows, and update methods read them, merge the caller's fields, move
 * DataState according to an operation code, then submit. Actions are logged through HospiceDAL
 * with WorkUser's login id and name, so WorkUser must be set before any method that logs or
 * filters by user. Most remaining members pass paging, a fixed sort string and filters to the DAL
 * and wrap the result in FunctionResult.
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
    /// Each instance owns two DAL objects, each given its own DatabaseOperator in the constructor,
    /// and every method of the instance goes through those same two objects rather than creating
    /// new ones per call.
    /// </summary>
    public class Jsdwsb_BLL
    {
        /// <summary>
        /// 工作人员
        /// <para>一般自动赋值为用户权限管理界面登陆的用户</para>
        /// </summary>
        public AppUser WorkUser
        {
            get;
            set;
        }

        /// <summary>
        /// Main data access object. CreateXmxx and CreateXmxx_sjdw begin, commit and roll back
        /// transactions on its DB, and CreateXmFsxx hands this same DB to a temporary Fsjs_DAL.
        /// </summary>
        private Jsdwsb_DAL _jsdwsbDal = new Jsdwsb_DAL();

        /// <summary>
        /// Used here only for AppendLog. It receives a separate DatabaseOperator from _jsdwsbDal,
        /// so its log writes are not issued on the operator where CreateXmxx begins its
        /// transaction.
        /// </summary>
        private HospiceDAL _HospiceDAL = new HospiceDAL();

        /// <summary>
        /// Preferred constructor. WorkUser is needed by the list, count, create and update methods,
        /// which either pass it to the DAL or read its LoginID and UserName for logging.
        /// </summary>
        public Jsdwsb_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            this._jsdwsbDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Leaves WorkUser null. Set the property before calling any member that uses it, otherwise
        /// reading WorkUser.LoginID or UserName throws NullReferenceException.
        /// </summary>
        public Jsdwsb_BLL()
        {
            this._jsdwsbDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 施工合同备案数量
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetWsbsxxCount(List<IDataItem> condition,string type)
        {
            // WorkUser, condition and type go to the DAL unchanged; this method adds only the
            // FunctionResult wrapper around the count.
            int allRecordCount = this._jsdwsbDal.GetWsbsxxCount(WorkUser, condition, type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        /// <summary>
        /// 获取施工合同备案列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveWsbsxx(AppUser userInfo,List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {
            // The sort is fixed to xmid descending, then sclc descending. Rows of the same project
            // come out with the higher sclc first, for example sclc 2, then 1, then 0 for one
            // xmid.
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.RetrieveWsbsxx(WorkUser, list, pageSize, pageIndex, "xmid  desc,sclc desc", out allRecordCount)
            };
        }


        /// <summary>
        /// 获取项目列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string type)
        {
            allRecordCount = 0;
            // The DAL fills allRecordCount as out. It starts at 0 so the out parameter is always
            // assigned, even if the DAL leaves it unchanged.
            DataTable dt = this._jsdwsbDal.RetrieveXmList(WorkUser,condition, pageSize, pageIndex, "xmid desc,sclc_com desc", out allRecordCount,type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// Passes xmid straight to the DAL and returns its table without a FunctionResult wrapper,
        /// so callers get no status field.
        /// </summary>
        public DataTable ReadDtxx(string xmid)
        {
            return this._jsdwsbDal.ReadDtxx(xmid);
        }

        /// <summary>
        /// 获取超审项目列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveCsbsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // Same pattern as RetrieveXmList, with the same fixed sort of xmid and then sclc_com,
            // both descending. Only the DAL query called differs.
            allRecordCount = 0;
            DataTable dt = this._jsdwsbDal.RetrieveCsbsList(WorkUser, condition, pageSize, pageIndex, "xmid desc,sclc_com desc", out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取合同备案列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveHmscList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // Paging and sort match RetrieveCsbsList. allRecordCount ends up holding whatever the
            // DAL writes to its out argument.
            allRecordCount = 0;
            DataTable dt = this._jsdwsbDal.RetrieveHmscList(WorkUser, condition, pageSize, pageIndex, "xmid desc,sclc_com desc", out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取复审备案列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveFsbsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // Same paging and sort as the other list methods here. type is passed to the DAL
            // unchanged as its last argument.
            allRecordCount = 0;
            DataTable dt = this._jsdwsbDal.RetrieveFsbsList(WorkUser, condition, pageSize, pageIndex, "xmid desc,sclc_com desc", out allRecordCount, type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 项目数量
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetCsXmCount(List<IDataItem> condition,string type)
        {
            // The DAL receives WorkUser, condition and type in that order, as in the other count
            // methods of this class except GetXmjdgzCount.
            int allRecordCount = this._jsdwsbDal.GetCsXmCount(WorkUser,condition,type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        /// <summary>
        /// 新增项目信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmxx(List<IDataItem> list,string czlx)
        {
            // Both schema tables come back with columns only. One new row is added to each and the
            // caller's fields are copied into both, so a field present in both schemas lands in
            // both rows. These steps run before the try, so an error here throws to the caller
            // instead of returning a Failed result.
            DataTable xmxxSchema = this._jsdwsbDal.GetSchemaXmxx();
            DataTable sclcSchema = this._jsdwsbDal.GetSchemaSclc();
            xmxxSchema.Rows.Add(xmxxSchema.NewRow());
            list.ToDataRow(xmxxSchema.Rows[0]);
            sclcSchema.Rows.Add(sclcSchema.NewRow());
            list.ToDataRow(sclcSchema.Rows[0]);
            try
            {
                // Everything from here to CommitTransaction runs on _jsdwsbDal.DB. Any exception
                // rolls that transaction back, and the catch returns a Failed result carrying the
                // exception message.
                this._jsdwsbDal.DB.BeginTransaction();
                Random rd = new Random();
                // Both ids are obtained inside the transaction. xmid keys both the project row and
                // the sclc row, and recId is the sclc row's own RecId.
                string xmid = this._jsdwsbDal.Getxmid();
                string recId = this._jsdwsbDal.GetRecId();
                // The creating user's unit record. Rows[0] is read below without a row check, so a
                // login with no record throws IndexOutOfRangeException, which ends in the rollback
                // and a Failed result.
                DataTable dt_JsdwInfo = this._jsdwsbDal.ReadJsdwxx(WorkUser.LoginID);
                // When the list marks Isexempt as "1" and gives a non-empty ssqx_com, two code
                // columns receive fixed values. This overrides whatever the list supplied for
                // those columns.
                if (list.GetDataItem("Isexempt") != null && list.GetDataItem("Isexempt") != null)
                {
                    if (list.GetDataItem("Isexempt").ItemData == "1" &&  list.GetDataItem("ssqx_com").ItemData != string.Empty)
                     {
                            xmxxSchema.Rows[0]["sssf_com"] = "320000";
                            xmxxSchema.Rows[0]["ssds_com"] = "320100";
                            
                    }
                }
                // These assignments come after ToDataRow, so the key, sclc 0, jgID, state 0 and
                // every jsdw_ column always take these values over anything in the list.
                xmxxSchema.Rows[0]["xmid"] = xmid;
                xmxxSchema.Rows[0]["sclc"] = 0;
                xmxxSchema.Rows[0]["jgID"] = "00000001";
                // Each jsdw_ column is copied from a differently named column of the unit record,
                // for example jsdw_ID from qyID and jsdw_lxryddh from lxdh.
                xmxxSchema.Rows[0]["jsdw_ID"] = dt_JsdwInfo.Rows[0]["qyID"];
                xmxxSchema.Rows[0]["jsdw_mc"] = dt_JsdwInfo.Rows[0]["qymc"];
                xmxxSchema.Rows[0]["jsdw_dz"] = dt_JsdwInfo.Rows[0]["qydz"];
                xmxxSchema.Rows[0]["jsdw_yb"] = dt_JsdwInfo.Rows[0]["yb"];
                xmxxSchema.Rows[0]["jsdw_frdb"] = dt_JsdwInfo.Rows[0]["frdb"];
                xmxxSchema.Rows[0]["jsdw_frdbdh"] = dt_JsdwInfo.Rows[0]["frdbdh"];
                xmxxSchema.Rows[0]["jsdw_lxr"] = dt_JsdwInfo.Rows[0]["lxr"];
                xmxxSchema.Rows[0]["jsdw_lxryddh"] = dt_JsdwInfo.Rows[0]["lxdh"];
                xmxxSchema.Rows[0]["jsdw_cz"] = dt_JsdwInfo.Rows[0]["cz"];
                // Random.Next(10000) yields 0 to 9999, and PadLeft makes it four characters: 7
                // becomes "0007", while 4321 stays "4321".
                xmxxSchema.Rows[0]["xmsbm"] = rd.Next(10000).ToString().PadLeft(4, '0');
                xmxxSchema.Rows[0]["state"] = 0;
                sclcSchema.Rows[0]["xmid"] = xmid;
                sclcSchema.Rows[0]["RecId"] = recId;
                sclcSchema.Rows[0]["sclc"] = 0;
                // Only "save" and "submit" set DataState and write a log. Any other czlx keeps
                // whatever DataState the list supplied, if any, and still saves both rows.
                switch (czlx)
                {
                    case "save":
                        // Save keeps the new record in the editing state and logs an add under the
                        // 报建 module, with sclc 0.
                        sclcSchema.Rows[0]["DataState"] = XmDataState.基本信息编辑中;
                        _HospiceDAL.AppendLog(Operation.新增.ToString(), SystemName.建设单位端.ToString(), xmid, 0, ModuleName.报建.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "submit":
                        // Submit moves the round straight to XmDataState.待受理 and stamps sj_ksrq
                        // with the current time as text. It also takes both storage path columns
                        // from configuration rather than from the list.
                        sclcSchema.Rows[0]["DataState"] = XmDataState.待受理;
                        sclcSchema.Rows[0]["sj_ksrq"] = DateTime.Now.ToString();
                        xmxxSchema.Rows[0]["StorTzFileVirtualPath"] = ConfigManager.GetStorTzFileVirtualPath();
                        xmxxSchema.Rows[0]["StorTzFileAddress"] = ConfigManager.GetStorTzFileAddress();
                        _HospiceDAL.AppendLog(Operation.提交.ToString(), SystemName.建设单位端.ToString(), xmid, 0, ModuleName.报建.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                }

                // xmxx is saved first. The sclc row is saved only when ReadOnlySclc finds no row
                // for this xmid yet, so an existing sclc row for the project is not added a second
                // time.
                this._jsdwsbDal.submitChangeXmxx(xmxxSchema);
                bool harddata = this._jsdwsbDal.ReadOnlySclc(xmid).HasData();
                if (!harddata)//如果已存在数据，不在执行
                {
                    this._jsdwsbDal.submitChangeSclc(sclcSchema);
                }
                this._jsdwsbDal.DB.CommitTransaction();
                // On success the result is the new xmid followed by "|0", the sclc value set
                // above. For example, it is "X123|0" if Getxmid returned X123.
                return new FunctionResult<string>() { Result = xmid+ "|0" };
            }
            catch (Exception ex)
            {
                _jsdwsbDal.DB.RollbackTransaction();

                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新报建备案信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid,string sclc, List<IDataItem> list, string czlx)
        {
            // Reads the project and the given sclc row. Both Rows[0] accesses below assume the
            // rows exist; a missing row throws into the catch and gives a Failed result.
            try
            {
                DataTable dtxmxx = this._jsdwsbDal.ReadOnlyXmxx(xmid);
                DataTable dtsclc = this._jsdwsbDal.ReadSclc(xmid, sclc);
                // The caller's fields are merged into the xmxx row only. The sclc row changes only
                // through the switch below.
                list.ToDataRow(dtxmxx.Rows[0]);
                switch (czlx)
                {
                    case "save":
                        // This log takes sclc from the value stored on the xmxx row, not from the
                        // sclc argument.
                        _HospiceDAL.AppendLog(Operation.编辑.ToString(), SystemName.建设单位端.ToString(), xmid, dtxmxx.Rows[0]["sclc"].ToInt32(), ModuleName.报建.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "submit":
                        _HospiceDAL.AppendLog(Operation.提交.ToString(), SystemName.建设单位端.ToString(), xmid, dtxmxx.Rows[0]["sclc"].ToInt32(), ModuleName.报建.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        dtsclc.Rows[0]["DataState"] = XmDataState.待受理;
                        dtsclc.Rows[0]["sj_ksrq"] = DateTime.Now.ToString();
                        // Storage paths are filled only when empty, so a project keeps paths it
                        // already has.
                        if (string.IsNullOrEmpty(dtxmxx.Rows[0]["StorTzFileVirtualPath"].ToString2()))
                        {
                            dtxmxx.Rows[0]["StorTzFileVirtualPath"] = ConfigManager.GetStorTzFileVirtualPath();
                        }
                        if (string.IsNullOrEmpty(dtxmxx.Rows[0]["StorTzFileAddress"].ToString2()))
                        {
                            // The four characters at index 10 to 13 of the virtual path are parsed
                            // as a number. A value of 2021 or less selects the old address and
                            // anything larger the current one, so "2021" goes old and "2022" goes
                            // current. A path shorter than 14 characters makes Substring throw,
                            // which ends in a Failed result.
                            string fileVirtualPage = dtxmxx.Rows[0]["StorTzFileVirtualPath"].ToString2().Substring(10, 4);
                            if (fileVirtualPage.ToInt64() <= 2021)
                            {
                                dtxmxx.Rows[0]["StorTzFileAddress"] = ConfigManager.GetOldStorTzFileAddress();
                            }
                            else
                            {
                                dtxmxx.Rows[0]["StorTzFileAddress"] = ConfigManager.GetStorTzFileAddress();
                            }
                        }
                        break;
                    
                    case "cc":
                        // The "cc" case logs a withdrawal under the 超审复审 module using the sclc
                        // argument. It then marks the round XmDataState.报批驳回 and stamps sc_jsrq as
                        // text.
                        _HospiceDAL.AppendLog(Operation.撤回.ToString(), SystemName.建设单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.超审复审.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        dtsclc.Rows[0]["DataState"] = XmDataState.报批驳回;
                        dtsclc.Rows[0]["sc_jsrq"] = DateTime.Now.ToString();
                        break;
                    default:
                        break;
                }
                // xmxx is submitted before sclc. If either call throws, the catch returns a Failed
                // result with the message.
                this._jsdwsbDal.submitChangeXmxx(dtxmxx);
                this._jsdwsbDal.submitChangeSclc(dtsclc);
               
                // Success is signalled by the literal string spelled "sucess", so callers
                // comparing Result must use that exact text.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新超审备案信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateCsbsxx(string xmid, string sclc, List<IDataItem> list,string czlx)
        {
            try
            {
                // Also reads the project's contract filing table. It may have no rows, and each
                // use of it below checks Rows.Count first.
                DataTable dtxmxx = this._jsdwsbDal.ReadOnlyXmxx(xmid);
                DataTable dtsclc = this._jsdwsbDal.ReadSclc(xmid, sclc);
                DataTable dt_Htba = this._jsdwsbDal.ReadHtbaByXmid(xmid);
                // Fields are merged into the project row only. The storage-path and xmssjg steps
                // below then work on the merged values.
                list.ToDataRow(dtxmxx.Rows[0]);
                switch (czlx)
                {
                    case "save":
                        _HospiceDAL.AppendLog(Operation.编辑.ToString(), SystemName.建设单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.超审备案.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "submit":
                        // Submit sets XmDataState.超审待审核 and stamps sc_bsrq as a DateTime value,
                        // where other methods store text. It also copies the merged PrjNum into
                        // the first contract row's XMNum.
                        dtsclc.Rows[0]["DataState"] = XmDataState.超审待审核;
                        dtsclc.Rows[0]["sc_bsrq"] = DateTime.Now;
                        if (dt_Htba.Rows.Count > 0)
                        {
                            dt_Htba.Rows[0]["XMNum"] = dtxmxx.Rows[0]["PrjNum"].ToString2();
                        }
                        // Same fill-if-empty rule for the storage paths as UpdateXmxx, including
                        // the index 10 to 13 comparison against 2021.
                        if (string.IsNullOrEmpty(dtxmxx.Rows[0]["StorTzFileVirtualPath"].ToString2()))
                        {
                            dtxmxx.Rows[0]["StorTzFileVirtualPath"] = ConfigManager.GetStorTzFileVirtualPath();
                        }
                        if (string.IsNullOrEmpty(dtxmxx.Rows[0]["StorTzFileAddress"].ToString2()))
                        {
                            string fileVirtualPage = dtxmxx.Rows[0]["StorTzFileVirtualPath"].ToString2().Substring(10, 4);
                            if (fileVirtualPage.ToInt64() <= 2021)
                            {
                                dtxmxx.Rows[0]["StorTzFileAddress"] = ConfigManager.GetOldStorTzFileAddress();
                            }
                            else
                            {
                                dtxmxx.Rows[0]["StorTzFileAddress"] = ConfigManager.GetStorTzFileAddress();
                            }
                        }
                        // The cutoff comes from the PkAndJBxmApartTime setting. A value that
                        // Convert.ToDateTime cannot parse throws, and the method returns a Failed
                        // result.
                        DateTime apartTime = Convert.ToDateTime(ConfigManager.GetConfigByName("PkAndJBxmApartTime"));
                        // xmssjg is "1" only when the project's ssqx_com equals the integer of
                        // BeAnDengJi.浦口 and the current time is at or after the cutoff. In that
                        // case a project whose Sfbgxm is not "1" gets "1". Otherwise the project
                        // named by Bgxmid decides: not found gives "1", found with the same
                        // ssqx_com gives "1", found with another gives "0". Every other case gives
                        // "0".
                        if (dtxmxx.Rows[0]["ssqx_com"].ToString() == ((int)BeAnDengJi.浦口).ToString() && DateTime.Compare(DateTime.Now, apartTime) >= 0)
                        {
                            if (dtxmxx.Rows[0]["Sfbgxm"].ToString() == "1")
                            {
                                DataTable dt_xmxx = _jsdwsbDal.ReadOnlyXmxx(dtxmxx.Rows[0]["Bgxmid"].ToString());
                                if (dt_xmxx.HasData())
                                {
                                    if (dt_xmxx.Rows[0]["ssqx_com"].ToString() == ((int)BeAnDengJi.浦口).ToString())
                                    {
                                        dtxmxx.Rows[0]["xmssjg"] = "1";
                                    }
                                    else
                                    {
                                        dtxmxx.Rows[0]["xmssjg"] = "0";
                                    }
                                }else
                                {
                                    dtxmxx.Rows[0]["xmssjg"] = "1";
                                }
                            } else
                            {
                                dtxmxx.Rows[0]["xmssjg"] = "1";
                            }
                        }
                        else { dtxmxx.Rows[0]["xmssjg"] = "0"; }
                        // The submit is logged only after all fields are set, under the 超审备案
                        // module with the sclc argument.
                        _HospiceDAL.AppendLog(Operation.提交.ToString(), SystemName.建设单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.超审备案.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    case "dh":
                        // dh marks the round XmDataState.超审驳回 and logs a withdrawal. Unlike "cc"
                        // in UpdateXmxx, no date is stamped.
                        dtsclc.Rows[0]["DataState"] = XmDataState.超审驳回;
                        _HospiceDAL.AppendLog(Operation.撤回.ToString(), SystemName.建设单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.超审备案.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    default:
                        break;
                }
                // Convert.ToInt32(sclc) in the logs above throws FormatException for a non-numeric
                // sclc before any of these saves run.
                this._jsdwsbDal.submitChangeXmxx(dtxmxx);
                this._jsdwsbDal.submitChangeSclc(dtsclc);
                // The contract table is saved only when it has a row, and only after the project
                // and sclc tables.
                if (dt_Htba.Rows.Count > 0)
                {
                    this._jsdwsbDal.SubmitXmHtba(dt_Htba);
                }
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目信息失败：" + ex.Message);
            }

        }

        /// <summary>
        /// 更新复审备案信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateFsbsxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {
                DataTable dtxmxx = this._jsdwsbDal.ReadOnlyXmxx(xmid);
                DataTable dtsclc = this._jsdwsbDal.ReadSclc(xmid, sclc);
                DataTable dt_Htba = this._jsdwsbDal.ReadHtbaByXmid(xmid);
                // Unlike UpdateCsbsxx, the caller's fields are merged into both the project row
                // and the sclc row. A field present in both schemas therefore updates both.
                list.ToDataRow(dtxmxx.Rows[0]);
                list.ToDataRow(dtsclc.Rows[0]);
                switch (czlx)
                {
                    case "save":
                        _HospiceDAL.AppendLog(Operation.编辑.ToString(), SystemName.建设单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.超审备案.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // Submit follows UpdateCsbsxx's state, date and XMNum steps, but leaves the
                    // storage paths and xmssjg untouched. Logs still use the 超审备案 module.
                    case "submit":
                        dtsclc.Rows[0]["DataState"] = XmDataState.超审待审核;
                        dtsclc.Rows[0]["sc_bsrq"] = DateTime.Now;
                        if (dt_Htba.Rows.Count > 0)
                        {
                            dt_Htba.Rows[0]["XMNum"] = dtxmxx.Rows[0]["PrjNum"].ToString2();
                        }
                        _HospiceDAL.AppendLog(Operation.提交.ToString(), SystemName.建设单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.超审备案.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "dh":
                        dtsclc.Rows[0]["DataState"] = XmDataState.超审驳回;
                        _HospiceDAL.AppendLog(Operation.撤回.ToString(), SystemName.建设单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.超审备案.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    default:
                        break;
                }
                this._jsdwsbDal.submitChangeXmxx(dtxmxx);
                this._jsdwsbDal.submitChangeSclc(dtsclc);
                if (dt_Htba.Rows.Count > 0)
                {
                    this._jsdwsbDal.SubmitXmHtba(dt_Htba);
                }
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 检查项目是否已经添加单体工程
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<bool> Checkxmdtgc(string xmid)
        {
            return new FunctionResult<bool>() { Result = this._jsdwsbDal.Checkxmdtgc(xmid) };
        }

        /// <summary>
        /// 删除项目信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult DeleteXmxx(string xmid)
        {
            try
            {
                // The five deletes run in this order, each as its own call. If one throws, the
                // later ones are skipped, the earlier ones remain as issued, and a Failed result
                // carries the message.
                this._jsdwsbDal.DeleteXmxx(xmid);//删除项目信息
                this._jsdwsbDal.DeleteDtgcByXmid(xmid);//删除项目单体工程信息
                this._jsdwsbDal.DeleteSclcByXmid(xmid);//删除项目上传情况信息
                this._jsdwsbDal.DeleteKcxmByXmid(xmid);//删除项目涉及的勘察项目信息
                this._jsdwsbDal.DeleteLogByXmid(xmid);
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
            // Reached only when all five deletes completed without an exception.
            return new FunctionResult();
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            return this._jsdwsbDal.ReadXmxx(xmid);
        }

        /// <summary>
        /// 获取项目已上传材料
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadSclc(string xmid, string sclc)
        {
            return this._jsdwsbDal.ReadSclc(xmid, sclc);
        }

        /// <summary>
        /// 获取超审项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadCCXmxx(string xmid)
        {
            return this._jsdwsbDal.ReadCCXmxx(xmid);
        }

        /// <summary>
        /// 获取项目关联的勘察项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx_kcxm(string xmid)
        {
            return this._jsdwsbDal.ReadXmxx_kcxm(xmid);
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        public DataTable ReadXmxx(string xmid, string sclc)
        {
            // Overload of ReadXmxx that also takes sclc. Both arguments go to the DAL unchanged.
            return this._jsdwsbDal.ReadXmxx(xmid, sclc);
        }

        /// <summary>
        /// 获取备审材料
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveBscl(int pageSize, int pageIndex, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            // The sort string orders by zllx and then xh ascending. gclb, lslx, ssqx and version
            // are passed to the DAL unchanged.
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.RetrieveBscl(WorkUser, pageSize, pageIndex, " zllx,xh asc ", out allRecordCount, gclb, lslx, ssqx, version)
            };
        }
        /// <summary>
        /// 获取备审材料New
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveBscl_New(int pageSize, int pageIndex, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            // Same arguments and sort as RetrieveBscl, but calls the DAL's RetrieveBscl_New query.
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.RetrieveBscl_New(WorkUser, pageSize, pageIndex, " zllx,xh asc ", out allRecordCount, gclb, lslx, ssqx, version)
            };
        }

        /// <summary>
        /// 根据项目ID获取备审材料
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadBsclByXmid(string xmid)
        {
            return this._jsdwsbDal.ReadBsclByXmid(xmid);
        }

        /// <summary>
        /// 更新项目备审材料信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateJscl(string xmid, string bscl_com, List<IDataItem> list)
        {
            string strReturn = "";
            try
            {
                // Upsert by xmid and bscl_com. An existing row receives the caller's fields;
                // otherwise a new row is filled and added. SubmitJscl then saves the table in
                // either case.
                DataTable dt = this._jsdwsbDal.ReadBsclByXmid_Bscl(xmid, bscl_com);
                if (dt.Rows.Count > 0)
                {
                    list.ToDataRow(dt.Rows[0]);
                }
                else
                {
                    // The new row is filled before Rows.Add, so it enters the table with the
                    // caller's values already set.
                    DataRow dr = dt.NewRow();
                    list.ToDataRow(dr);
                    dt.Rows.Add(dr);
                }
                this._jsdwsbDal.SubmitJscl(dt);
                strReturn = "sucess";
            }
            catch (Exception ex)
            {
                // Failures do not set a Failed status. Result holds the exception message instead
                // of "sucess", so callers must inspect Result itself.
                strReturn = ex.Message;
            }
            return new FunctionResult<string>() { Result = strReturn };
        }

        /// <summary>
        /// 判断备审材料是否被锁定
        /// </summary>
        /// <returns></returns>
        public bool IsLockBscl(string xmid, string bscl_com)
        {
            bool strrst = this._jsdwsbDal.IsLockBscl(xmid, bscl_com);
            return strrst;
        }

        public bool BsclIsBz(string xmid, string bscl_com)
        {
            bool strrst = this._jsdwsbDal.BsclIsBz(xmid, bscl_com);
            return strrst;
        }
        /// <summary>
        /// 锁定备审材料
        /// </summary>
        /// <returns></returns>
        public void LockBscl(string xmid, string bscl_com)
        {
            // The third argument is the lock flag. Here 1 locks the single material identified by
            // bscl_com; UnLockBscl passes 0 for the same pair.
            this._jsdwsbDal.LockBscl(xmid, bscl_com, 1);
        }

        /// <summary>
        /// 解锁备审材料
        /// </summary>
        /// <returns></returns>
        public void UnLockBscl(string xmid, string bscl_com)
        {

            this._jsdwsbDal.LockBscl(xmid, bscl_com, 0);
        }

        /// <summary>
        /// Without bscl_com the two-argument DAL overload is used, with flag 1 here and 0 in the
        /// matching UnLockBscl below.
        /// </summary>
        public void LockBscl(string xmid)
        {
            this._jsdwsbDal.LockBscl(xmid, 1);
        }
        public void UnLockBscl(string xmid)
        {
            this._jsdwsbDal.LockBscl(xmid,  0);
        }



        /// <summary>
        /// 获取关联勘察单位
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveKcsjqyList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by qyid. Unlike most lists in this class, WorkUser is not passed, so the DAL
            // receives only the condition list and paging.
            DataTable dt = this._jsdwsbDal.RetrieveKcsjqyList(condition, pageSize, pageIndex, "qyid", out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取关联勘察单位
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmKcxmList(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Rows for one xmid, sorted by RecID ascending.
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.RetrieveXmKcxmList(pageSize, pageIndex, " RecID asc ", out allRecordCount, xmid)
            };
        }

        /// <summary>
        /// 删除项目关联的勘察项目
        /// </summary>
        /// <param name="recId"></param>
        /// <returns></returns>
        public void DeleteXmKcxm(string recId)
        {
            try
            {
                // Exceptions from the DAL are caught and not rethrown, so this returns normally
                // whether or not the row was removed.
                this._jsdwsbDal.DeleteXmKcxm(recId);
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        /// <summary>
        /// 删除项目关联的勘察项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public void DeleteXmKcxmByXmid(string xmid)
        {
            try
            {
                // Catches and discards exceptions in the same way as DeleteXmKcxm, here for every
                // link row of one xmid.
                this._jsdwsbDal.DeleteXmKcxmByXmid(xmid);
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        /// <summary>
        /// 获取关联勘察单位
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmKcxm(string xmid)
        {
            DataTable dt = this._jsdwsbDal.ReadXmKcxm(xmid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 新增勘察项目关系
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateKcXmxx(List<IDataItem> list, string xmid)
        {
            // The schema row is built and filled before the try, so an error while copying fields
            // throws to the caller.
            DataTable KcXmxxSchema = this._jsdwsbDal.GetSchemaKcXmxx();
            KcXmxxSchema.Rows.Add(KcXmxxSchema.NewRow());
            list.ToDataRow(KcXmxxSchema.Rows[0]);
            try
            {
                // RecID comes from the DAL and XMGuid is set to xmid after the merge, so these two
                // columns always override list values.
                string KcxmId = this._jsdwsbDal.GetKcxmRecId();
                KcXmxxSchema.Rows[0]["RecID"] = KcxmId;
                KcXmxxSchema.Rows[0]["XMGuid"] = xmid;
                this._jsdwsbDal.submitChangeKcXmxx(KcXmxxSchema);
                // Result has the same shape as CreateXmxx's: the xmid argument followed by "|0".
                return new FunctionResult<string>() { Result = xmid + "|0" };
            }
            catch (Exception ex)
            {
                _jsdwsbDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 获取项目下的单体工程
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmdtgc(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Rows for one xmid, sorted by dtgcID ascending.
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.RetrieveXmdtgc(pageSize, pageIndex, " dtgcID asc ", out allRecordCount, xmid)
            };
        }

        /// <summary>
        /// 建设单位新增项目单体工程信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateXmDtgc(string xmid, List<IDataItem> list)
        {
            string strReturn = string.Empty;
            try
            {
                // The new dtgc row takes the caller's fields first, then a DAL-issued dtgcID and
                // the owning xmid, which override any list values. The new dtgcID is returned as
                // Result.
                DataTable dt_xmdtgcxx = this._jsdwsbDal.GetSchemaXmDtgc();              
                dt_xmdtgcxx.Rows.Add(dt_xmdtgcxx.NewRow()); 
                list.ToDataRow(dt_xmdtgcxx.Rows[0]);
                dt_xmdtgcxx.Rows[0]["dtgcID"] = this._jsdwsbDal.GetXmDtgcID();
                dt_xmdtgcxx.Rows[0]["xmid"] = xmid;                           
                this._jsdwsbDal.SubmitXmDtgc(dt_xmdtgcxx);
                return new FunctionResult<string>() { Result = dt_xmdtgcxx.Rows[0]["dtgcID"].ToString2() };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增项目单体工程信息失败：" + ex.Message);
            }
        }

        //暂存任务时，增加项目信息
        public FunctionResult<string> CreateXmDtgc_sjxm(string xmid, string xmmc, List<IDataItem> list)
        {
            string strReturn = string.Empty;
            try
            {
                // Same steps as CreateXmDtgc, except that dtgcmc is then set to xmmc, overriding
                // any name supplied in the list.
                DataTable dt_xmdtgcxx = this._jsdwsbDal.GetSchemaXmDtgc();
                dt_xmdtgcxx.Rows.Add(dt_xmdtgcxx.NewRow());
                list.ToDataRow(dt_xmdtgcxx.Rows[0]);
                dt_xmdtgcxx.Rows[0]["dtgcID"] = this._jsdwsbDal.GetXmDtgcID();
                dt_xmdtgcxx.Rows[0]["xmid"] = xmid;
                dt_xmdtgcxx.Rows[0]["dtgcmc"] = xmmc;
                this._jsdwsbDal.SubmitXmDtgc(dt_xmdtgcxx);
                return new FunctionResult<string>() { Result = dt_xmdtgcxx.Rows[0]["dtgcID"].ToString2() };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增项目单体工程信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 勘察负责人，增加项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmmc"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmDtgc_kcxm(string xmid, string xmmc, List<IDataItem> list)
        {
            string strReturn = string.Empty;
            try
            {
                // Identical steps to CreateXmDtgc_sjxm, including the dtgcmc override from xmmc.
                DataTable dt_xmdtgcxx = this._jsdwsbDal.GetSchemaXmDtgc();
                dt_xmdtgcxx.Rows.Add(dt_xmdtgcxx.NewRow());
                list.ToDataRow(dt_xmdtgcxx.Rows[0]);
                dt_xmdtgcxx.Rows[0]["dtgcID"] = this._jsdwsbDal.GetXmDtgcID();
                dt_xmdtgcxx.Rows[0]["xmid"] = xmid;
                dt_xmdtgcxx.Rows[0]["dtgcmc"] = xmmc;
                this._jsdwsbDal.SubmitXmDtgc(dt_xmdtgcxx);
                return new FunctionResult<string>() { Result = dt_xmdtgcxx.Rows[0]["dtgcID"].ToString2() };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增项目单体工程信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 建设单位更新项目信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmDtgc(string dtgcid, List<IDataItem> list)
        {
            string strReturn = string.Empty;
            try
            {
                // Rows[0] is assumed to exist. An unknown dtgcid gives an empty table, and the
                // resulting exception returns a Failed result.
                DataTable dt = this._jsdwsbDal.ReadXmdtgc(dtgcid);
                list.ToDataRow(dt.Rows[0]);
                this._jsdwsbDal.SubmitXmDtgc(dt);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目单体工程信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除项目下的单体工程
        /// </summary>
        /// <param name="dtgcid"></param>
        /// <returns></returns>
        public void DeleteXmDtgc(string dtgcid)
        {
            try
            {
                // The Tzxx records keyed by dtgcid are deleted after the dtgc row. Exceptions from
                // either call are caught and discarded, so a failed first delete also skips the
                // second.
                this._jsdwsbDal.DeleteXmDtgc(dtgcid);
                this._jsdwsbDal.DeleteTzxx(dtgcid);//删除空目录
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }
        /// <summary>
        /// 获取单体投资信息
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        public DataTable ReadTzxxBydtgcID(string dtgcId)
        {
            return _jsdwsbDal.ReadTzxxBydtgcID(dtgcId);
        }

        /// <summary>
        /// 获取项目下的单体工程
        /// </summary>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmDtgc(string dtgcID)
        {
            DataTable dt = this._jsdwsbDal.ReadXmdtgc(dtgcID);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 查看时获取单体工程信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgcForView(string xmid, string dtgcID)
        {
            DataTable dt = this._jsdwsbDal.ReadXmdtgcForView(xmid,dtgcID);
            return dt;
        }

        /// <summary>
        /// 获取施工单位
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public DataTable ReadXmDtgcSczy(string xmid, string dtgcID)
        {
            return this._jsdwsbDal.ReadXmDtgcSczy(xmid, dtgcID);
        }

        /// <summary>
        /// 增加单体工程施工单位
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateXmDtgcSczy(List<IDataItem> list)
        {
            string strReturn;
            try
            {
                // One new row is built from the list alone. No key columns are assigned here, so
                // whatever the list holds is what SubmitXmDtgcSczy saves.
                DataTable dt_xmSczy = this._jsdwsbDal.GetSchemaXmDtgcSczy();
                dt_xmSczy.Rows.Add(dt_xmSczy.NewRow());
                list.ToDataRow(dt_xmSczy.Rows[0]);
                this._jsdwsbDal.SubmitXmDtgcSczy(dt_xmSczy);
                strReturn = "sucess";
            }
            catch (Exception ex)
            {
                // As in UpdateJscl, an error comes back as the Result text rather than as a Failed
                // status.
                strReturn = ex.Message;
            }
            return new FunctionResult<string>() { Result = strReturn };
        }

        /// <summary>
        /// 删除单体工程施工单位
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public FunctionResult<string> RemoveXmDtgcSczy(string xmid, string dtgcID)
        {
            string strReturn = "删除失败！";
            // Success requires the DAL to report exactly 1. A result of 0 or 2 both leave the text
            // at 删除失败！.
            if (this._jsdwsbDal.RemoveXmDtgcSczy(xmid, dtgcID) == 1)
            { strReturn = "删除成功！"; }
            return new FunctionResult<string>() { Result = strReturn };
        }

        /// <summary>
        /// 获取单体工程列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgcByXmid(string xmid)
        {
            // This overload fixes sclc to "0"; use the two-argument overload for any other sclc
            // value.
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.ReadXmdtgcByXmid(xmid,"0")
            };
        }
        /// <summary>
        /// 获取单体工程列表 -单体工程名称
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgcByXmid(string xmid, string sclc)
        {
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.ReadXmdtgcByXmid(xmid, sclc)
            };
        }
        /// <summary>
        /// 获取项目关联的合同信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadHtbaByXmid(string xmid)
        {
            DataTable dt = this._jsdwsbDal.ReadHtbaByXmid(xmid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 获取补充资料备案信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadHtbaZy(string XMGuid)
        {
            DataTable dt = this._jsdwsbDal.ReadHtbaZy(XMGuid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        #region 施工图复审
        /// <summary>
        /// 建设单位新增复审项目信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateXmFsxx(string xmid,string sclc, List<IDataItem> list)
        {
            // The schema row is filled before the try. xmfsxxId and xmid are set after the merge
            // and override any list values.
            DataTable dt_Fsxx = this._jsdwsbDal.GetSchemaXmFsxx();
            dt_Fsxx.Rows.Add(dt_Fsxx.NewRow());
            list.ToDataRow(dt_Fsxx.Rows[0]);
            try
            {
                string xmFsxxId = this._jsdwsbDal.GetxmFsxxId();
                dt_Fsxx.Rows[0]["xmfsxxId"] = xmFsxxId;
                dt_Fsxx.Rows[0]["xmid"] = xmid;
                // The re-review record keeps the round it belongs to in Fs_sclc.
                dt_Fsxx.Rows[0]["Fs_sclc"] = sclc;
                // A temporary Fsjs_DAL is given this instance's DatabaseOperator, so its save goes
                // through the same operator as _jsdwsbDal.
                new Fsjs_DAL { DB = this._jsdwsbDal.DB }.submitChangeXmFsxx(dt_Fsxx);
                // Result is the bare xmid, without the "|0" suffix that CreateXmxx and
                // CreateKcXmxx add.
                return new FunctionResult<string>() { Result = xmid };
            }
            catch (Exception ex)
            {
                _jsdwsbDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增项目复审信息失败：" + ex.Message);
            }
        }

        #endregion

        #region 项目报建总数统计

        /// <summary>
        /// 项目报建总数统计
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmbsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by xmid descending only, with no sclc key.
            DataTable dt = this._jsdwsbDal.RetrieveXmbsList(WorkUser,condition, pageSize, pageIndex, "xmid desc", out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 报建项目数
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetXmdjCount(List<IDataItem> condition,string type)
        {
            int allRecordCount = this._jsdwsbDal.GetXmdjCount(WorkUser,condition,type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        /// <summary>
        /// 超审备案项目数
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetCsbsCount(List<IDataItem> condition,string type)
        {
            // Same wrapper pattern as GetXmdjCount. The DAL receives WorkUser, condition and type
            // and its count becomes Result.
            int allRecordCount = this._jsdwsbDal.GetCsbsCount(WorkUser,condition,type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        /// <summary>
        /// 合同备案项目数
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetHmscCount(List<IDataItem> condition,string type)
        {
            int allRecordCount = this._jsdwsbDal.GetHmscCount(WorkUser,condition,type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        /// <summary>
        /// 复审备案项目数
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetFsbsCount(List<IDataItem> condition,string type)
        {
            int allRecordCount = this._jsdwsbDal.GetFsbsCount(WorkUser, condition, type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        #endregion

        #region 建设单位项目进度跟踪

        /// <summary>
        /// 获取跟踪进度系统中的项目列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmjdgzList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string xmlx)
        {
            allRecordCount = 0;
            // xmlx goes to the DAL as its last argument; sort is xmid descending.
            DataTable dt = this._jsdwsbDal.RetrieveXmjdgzList(WorkUser, condition, pageSize, pageIndex, "xmid desc", out allRecordCount, xmlx);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取项目数量
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetXmjdgzCount(List<IDataItem> condition, string type)
        {
            // Unlike the other count methods, this passes WorkUser.LoginID rather than the whole
            // user, and condition comes first in the argument order.
            int allRecordCount = this._jsdwsbDal.GetXmjdgzCount(condition,WorkUser.LoginID,type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        #endregion

        #region 获取项目上传材料信息

        /// <summary>
        /// 项目上传材料
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> Readscjl(string xmid, string sclc)
        {
            DataTable dt = this._jsdwsbDal.Readscjl(xmid, sclc);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }


        /// <summary>
        /// 项目上传材料是否存在
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> ReadSchzrsf(string xmid, string xmsczy_com)
        {
            // Result is the DAL's string unchanged; this method does not interpret it.
            string sfchzr = this._jsdwsbDal.ReadSchzrsf(xmid, xmsczy_com);
            return new FunctionResult<string>()
            {
                Result = sfchzr
            };
        }

        /// <summary>
        /// 项目审查历程
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadSclcForList(string xmid, int sclc_com)
        {
            // sclc_com is an int here, while most other methods in this class take sclc as a
            // string.
            DataTable dt = this._jsdwsbDal.ReadSclcForList(xmid, sclc_com);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        #endregion

        #region  涉超复审办理
        /// <summary>
        /// 获取涉超复审列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveScsf_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string sfsjzt)
        {
            allRecordCount = 0;
            // sfsjzt goes to the DAL as its last argument; sort is xmid descending.
            DataTable dt = this._jsdwsbDal.RetrieveScsf_List(WorkUser, condition, pageSize, pageIndex, " xmid desc ", out allRecordCount, sfsjzt);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取涉超复审项目数量
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetScsfCount(List<IDataItem> condition, string type)
        {
            int allRecordCount = this._jsdwsbDal.GetScsfCount(WorkUser, condition, type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        /// <summary>
        /// 获取工程涉超复审信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScsf(string xmid)
        {
            DataTable dt = this._jsdwsbDal.ReadScsf(xmid);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        #endregion

        /// <summary>
        /// 根据用户Id、项目信息获取用户所属单位已开通项目权限个数
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public DataTable ReadRyxxBykeys(string userid)
        {
            // Returns the DAL table for userid directly, without a FunctionResult wrapper.
            return this._jsdwsbDal.ReadRyxxBykeys(userid);
        }

        /// <summary>
        /// 建设单位新增项目信息
        /// 勘察施工单位暂存时可调用
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmxx_sjdw(List<IDataItem> list, string xmlx)
        {
            // Same two-table setup as CreateXmxx, built before the try, so field-copy errors throw
            // to the caller. The unit record comes from ReadSjdwxx instead of ReadJsdwxx.
            DataTable xmxxSchema = this._jsdwsbDal.GetSchemaXmxx();
            DataTable sclcSchema = this._jsdwsbDal.GetSchemaSclc();
            xmxxSchema.Rows.Add(xmxxSchema.NewRow());
            list.ToDataRow(xmxxSchema.Rows[0]);
            sclcSchema.Rows.Add(sclcSchema.NewRow());
            list.ToDataRow(sclcSchema.Rows[0]);
            try
            {
                this._jsdwsbDal.DB.BeginTransaction();
                Random rd = new Random();
                string xmid = this._jsdwsbDal.Getxmid();
                string recId = this._jsdwsbDal.GetRecId();
                // Rows[0] is read without a check. A login with no unit record throws into the
                // catch, which rolls back and returns a Failed result.
                DataTable dt_JsdwInfo = this._jsdwsbDal.ReadSjdwxx(WorkUser.LoginID);
                xmxxSchema.Rows[0]["xmid"] = xmid;
                xmxxSchema.Rows[0]["sclc"] = 0;
                xmxxSchema.Rows[0]["jgID"] = "00000001";
                xmxxSchema.Rows[0]["state"] = 0;
                // xmlx "sj" fills the sjdw_ columns. Any other value, including null, fills the
                // kcdw_ columns from the same five source fields.
                if (xmlx == "sj")
                {
                    xmxxSchema.Rows[0]["sjdw_ID"] = dt_JsdwInfo.Rows[0]["qyID"];
                    xmxxSchema.Rows[0]["sjdw_mc"] = dt_JsdwInfo.Rows[0]["qymc"];
                    xmxxSchema.Rows[0]["sjdw_zzlx_com"] = dt_JsdwInfo.Rows[0]["zzlx_com"];
                    xmxxSchema.Rows[0]["sjdw_zzdj_com"] = dt_JsdwInfo.Rows[0]["zzdj_com"];
                    xmxxSchema.Rows[0]["sjdw_zzzsh"] = dt_JsdwInfo.Rows[0]["zzzsh"];
                }
                else
                {
                    xmxxSchema.Rows[0]["kcdw_ID"] = dt_JsdwInfo.Rows[0]["qyID"];
                    xmxxSchema.Rows[0]["kcdw_mc"] = dt_JsdwInfo.Rows[0]["qymc"];
                    xmxxSchema.Rows[0]["kcdw_zzlx_com"] = dt_JsdwInfo.Rows[0]["zzlx_com"];
                    xmxxSchema.Rows[0]["kcdw_zzdj_com"] = dt_JsdwInfo.Rows[0]["zzdj_com"];
                    xmxxSchema.Rows[0]["kcdw_zzzsh"] = dt_JsdwInfo.Rows[0]["zzzsh"];
                }
                // Same four-digit code as in CreateXmxx, for example 58 becomes "0058".
                xmxxSchema.Rows[0]["xmsbm"] = rd.Next(10000).ToString().PadLeft(4, '0');
                sclcSchema.Rows[0]["xmid"] = xmid;
                sclcSchema.Rows[0]["RecId"] = recId;
                sclcSchema.Rows[0]["sclc"] = 0;
                // There is no save or submit choice here: the round always starts as
                // XmDataState.待受理 with sj_ksrq stamped. The sclc row is saved without the
                // existence check that CreateXmxx makes.
                sclcSchema.Rows[0]["DataState"] = XmDataState.待受理;
                sclcSchema.Rows[0]["sj_ksrq"] = DateTime.Now.ToString();
                // The log is written before either submit and names the 勘察设计单位端 system.
                _HospiceDAL.AppendLog(Operation.新增.ToString(), SystemName.勘察设计单位端.ToString(), xmid, 0, ModuleName.报建.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                this._jsdwsbDal.submitChangeXmxx(xmxxSchema);
                this._jsdwsbDal.submitChangeSclc(sclcSchema);
                this._jsdwsbDal.DB.CommitTransaction();
                // Result is the bare xmid, with no "|0" suffix.
                return new FunctionResult<string>() { Result = xmid};
            }
            catch (Exception ex)
            {
                _jsdwsbDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增项目信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新报建备案信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmdjxx(string xmid, string sclc, List<IDataItem> list)
        {
            BusinessLog business = new BusinessLog();
            // There is no try in this method. A missing project row, a path shorter than 14
            // characters or a DAL error throws to the caller.
            DataTable dtxmxx = this._jsdwsbDal.ReadOnlyXmxx(xmid);
            DataTable dt_Htba = this._jsdwsbDal.ReadHtbaByXmid(xmid);
            // Storage path defaults are filled before the list is merged, so a path supplied in
            // the list replaces them. The index 10 to 13 check works as in UpdateXmxx.
            if (string.IsNullOrEmpty(dtxmxx.Rows[0]["StorTzFileVirtualPath"].ToString2()))
            {
                dtxmxx.Rows[0]["StorTzFileVirtualPath"] = ConfigManager.GetStorTzFileVirtualPath();
            }
            if (string.IsNullOrEmpty(dtxmxx.Rows[0]["StorTzFileAddress"].ToString2()))
            {
                string fileVirtualPage = dtxmxx.Rows[0]["StorTzFileVirtualPath"].ToString2().Substring(10, 4);
                if (fileVirtualPage.ToInt64() <= 2021)
                {
                    dtxmxx.Rows[0]["StorTzFileAddress"] = ConfigManager.GetOldStorTzFileAddress();
                }
                else
                {
                    dtxmxx.Rows[0]["StorTzFileAddress"] = ConfigManager.GetStorTzFileAddress();
                }
            }
            list.ToDataRow(dtxmxx.Rows[0]);
            // sclc is parsed with Convert.ToInt32, so a non-numeric value throws FormatException
            // before anything is saved.
            _HospiceDAL.AppendLog(Operation.编辑.ToString(), SystemName.勘察设计单位端.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.报建.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
            // PrjNum is read after the merge, so XMNum gets the caller's value when the list
            // includes PrjNum. The contract table is saved before the project table.
            if (dt_Htba.Rows.Count > 0)
            {
                dt_Htba.Rows[0]["XMNum"] = dtxmxx.Rows[0]["PrjNum"].ToString2();
                this._jsdwsbDal.SubmitXmHtba(dt_Htba);
            }
            this._jsdwsbDal.submitChangeXmxx(dtxmxx);
            return new FunctionResult<string>() { Result = "sucess" };
        }

        /// <summary>
        /// 更新报建备案信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmdjxx(string xmid, string sclc, List<IDataItem> list,string czlx)
        {
            // No try and no log here, so exceptions reach the caller. The list is merged into the
            // project row only.
            DataTable dt_xmxx = this._jsdwsbDal.ReadOnlyXmxx(xmid);
            DataTable dtsclc = this._jsdwsbDal.ReadSclc(xmid, sclc);
            list.ToDataRow(dt_xmxx.Rows[0]);
            // bc saves fields only, and dsj sets XmDataState.待受理. tj sets XmDataState.受理通过 and
            // stamps sc_bsrq, while dh sets XmDataState.超审驳回. Any other code behaves like bc.
            switch (czlx)
            {
                case "bc":
                    break;
                case "dsj":
                    dtsclc.Rows[0]["DataState"] = XmDataState.待受理;
                    break;
                case "tj":
                    dtsclc.Rows[0]["DataState"] = XmDataState.受理通过;
                    dtsclc.Rows[0]["sc_bsrq"] = DateTime.Now;
                    break;
               
                case "dh":
                    dtsclc.Rows[0]["DataState"] = XmDataState.超审驳回;
                    break;
                default:
                    break;
            }
            this._jsdwsbDal.submitChangeXmxx(dt_xmxx);
            this._jsdwsbDal.submitChangeSclc(dtsclc);
            return new FunctionResult<string>() { Result = "sucess" };
        }

        /// <summary>
        /// 获取勘察设计单位信息
        /// </summary>
        /// <param name="loginID"></param>
        /// <returns></returns>
        public DataTable ReadKcsjdwxx(string loginID)
        {
            // The lookup key is WorkUser.LoginID, so WorkUser must be set before calling this.
            DataTable dt = this._jsdwsbDal.ReadSjdwxx(WorkUser.LoginID);
            return dt;
        }

        #region  勘察排版系统

        //获取建设单位列表
        public FunctionResult<DataTable> RetrieveJsdwqyList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorted by qyid. As in RetrieveKcsjqyList, WorkUser is not passed to the DAL.
            DataTable dt = this._jsdwsbDal.RetrieveJsdwqyList(condition, pageSize, pageIndex, "qyid", out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取EFORM模块信息
        /// </summary>
        /// <param name="querySQL"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveModulexx(string querySQL)
        {
            // querySQL is handed to the DAL unchanged, and the result table is wrapped without
            // inspection.
            return new FunctionResult<DataTable>()
            {
                Result = this._jsdwsbDal.RetrieveModulexx(querySQL)
            };
        }

        /// <summary>
        /// 查询我的项目列表数据
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmxxList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string Isexempt)
        {
            allRecordCount = 0;
            // Sorted by sc_jsrq descending; Isexempt goes to the DAL as its last argument.
            DataTable dt = this._jsdwsbDal.ReadXmxxList(condition, pageSize, pageIndex, "sc_jsrq desc", out allRecordCount, Isexempt);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        public DataTable ReadXmxxByXmid(string xmid,bool IsBunding)
        {
            return this._jsdwsbDal.ReadXmxxByXmid(xmid, IsBunding);
        }
        /// <summary>
        /// 更新项目信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(DataTable dt)
        {
            string strReturn = "";
            try
            {
                // The same table goes to both SubmitXmxx and SubmitSclc, in that order. Errors
                // come back as the Result text, not as a Failed status.
                this._jsdwsbDal.SubmitXmxx(dt);
                this._jsdwsbDal.SubmitSclc(dt);
                strReturn = "sucess";
            }
            catch (Exception ex)
            {
                strReturn = ex.Message;
            }
            return new FunctionResult<string>() { Result = strReturn };
        }
        /// <summary>
        ///获取备案列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveBaXmList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string type)
        {
            allRecordCount = 0;
            // Fixed sort of xmid and then sclc_com, both descending, as in the other filing lists.
            DataTable dt = this._jsdwsbDal.RetrieveBaXmList(WorkUser,condition, pageSize, pageIndex, "xmid desc,sclc_com desc", out allRecordCount,type);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 备案项目数
        /// </summary>
        /// <param name="condition">项目名称和项目编码</param>
        /// <returns></returns>
        public FunctionResult<int> GetXmBadjCount(List<IDataItem> condition,string type)
        {
            int allRecordCount = this._jsdwsbDal.GetXmBadjCount(WorkUser,condition,type);
            return new FunctionResult<int>() { Result = allRecordCount };
        }

        /// <summary>
        /// 更新项目信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string UpdateXmxx_YH(DataTable dt)
        {
            // No catch here, so a DAL error propagates. When the save completes, the returned text
            // is "sucess".
            this._jsdwsbDal.submitChangeXmxx(dt);
            return "sucess";
        }

        /// <summary>
        /// 获取伙伴单位合格证需求--数据列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveHgzxzList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string qyID)
        {
            allRecordCount = 0;
            // qyID goes to the DAL as its last argument; sort is xmid descending.
            DataTable dt = this._jsdwsbDal.RetrieveHgzxzList(WorkUser, condition, pageSize, pageIndex, "xmid desc", out allRecordCount, qyID);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 伙伴单位合格证(程审) --数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="qyID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveCcHgzxzList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string qyID)
        {
            allRecordCount = 0;
            // Same shape as RetrieveHgzxzList but calls the DAL's RetrieveCcHgzxzList query.
            DataTable dt = this._jsdwsbDal.RetrieveCcHgzxzList(WorkUser, condition, pageSize, pageIndex, "xmid desc", out allRecordCount, qyID);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 伙伴单位施工完成(消防)--数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="qyID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveGzsxzList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string qyID)
        {
            allRecordCount = 0;
            DataTable dt = this._jsdwsbDal.RetrieveGzsxzList(WorkUser, condition, pageSize, pageIndex, "xmid desc", out allRecordCount, qyID);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }


        #endregion

        /// <summary>
        /// 获取项目名称
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable QueryXmmc(string xmid)
        {
            return this._jsdwsbDal.QueryXmmc(xmid);
        }

        //关联BIM项目列表
        public FunctionResult<DataTable> RetrieveBIMRelationProjectList(List<IDataItem> list, string gclb_com, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // The DAL receives WorkUser.LoginID and gclb_com along with the list; sort is xmid
            // descending.
            DataTable dt = _jsdwsbDal.RetrieveBIMRelationProjectList(list, WorkUser.LoginID, gclb_com, pageSize, pageIndex, "xmid desc", out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        //根据项目获取项目的单体工程列表
        public FunctionResult<DataTable> RetrieveBIMRelationProjectDtList(string xmid, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // dtgc rows for one xmid, sorted by dtgcID ascending.
            DataTable dt = _jsdwsbDal.RetrieveBIMRelationProjectDtList(xmid, pageSize, pageIndex, "dtgcID asc", out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        public bool SaveSelectedBIMRelationProjectDtList(string xmId, List<string> lstdtgcID, out string msg)
        {
            // The DAL's bool and out message pass straight through, with no exception handling
            // here.
            bool bret = _jsdwsbDal.SaveSelectedBIMRelationProjectDtList(xmId, lstdtgcID, out msg);
            return bret;
        }

        //创建完成材料附件，更新单体工程表的上图信息
        public DataTable ReadBIMTzCount(string xmid, string sclc)
        {
            DataTable dt = _jsdwsbDal.ReadBIMTzCount(xmid, sclc);
            return dt;
        }

        /// <summary>
        /// 根据项目id和审查轮次获取项目关联BIM项目
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc_com"></param>
        /// <returns></returns>
        public DataTable GetBIMProjects(string xmid, string sclc_com)
        {
            return this._jsdwsbDal.GetBIMProjects(xmid, sclc_com);
        }
    }

}
