/*
 * Drives a review workflow in which a project round is checked, given a first review and then a
 * final review, and keeps the stage state columns and stamp columns on the round row in step. The
 * list, count and read methods hand their arguments to Ysyjsp_DAL and wrap the DataTable or count
 * in a FunctionResult. UpdateXmxx reads the project row and the round row, applies the form values
 * for the chosen operation and sets stage states. For some project numbers it also records the
 * submit in a separate table, and for return operations it adds a reason row to the post-back
 * table. The four-argument UpdateScjlb reverts review records through DeleteScyj and the
 * one-argument UpdateScjlb, which report failure by result text instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;
using System.Data;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    /// <summary>
    /// Each instance builds its own DAL objects, so state held by one instance's DAL is not shared
    /// with another instance.
    /// </summary>
    public class Ysyjsp_BLL
    {
        /// <summary>
        /// Supplies LoginID and UserName for the reviewer stamps and log entries, and is passed to
        /// the DAL list and count queries; it must be set before calling any method that reads it.
        /// </summary>
        public AppUser WorkUser { get; set; }
        /// <summary>
        /// Reads and saves the round row, review records and review opinions, and serves the list
        /// and count queries.
        /// </summary>
        private Ysyjsp_DAL _ysyjspDal = new Ysyjsp_DAL();
        /// <summary>
        /// Used only to append operation log entries.
        /// </summary>
        private HospiceDAL _HospiceDAL = new HospiceDAL();
        private Jsfwxxzz_DAL _jsfwxxzzDal = new Jsfwxxzz_DAL();

        /// <summary>
        /// Gives each of the three DAL objects a separate new DatabaseOperator, not one shared
        /// instance.
        /// </summary>
        public Ysyjsp_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            _ysyjspDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }
        /// <summary>
        /// Leaves WorkUser null, so the caller must assign it before using UpdateXmxx, UpdateScjlb
        /// or the list and count methods, which dereference or pass it.
        /// </summary>
        public Ysyjsp_BLL()
        {
            _ysyjspDal.DB =  new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 检索图审待审核项目列表
        /// </summary>
        public FunctionResult<DataTable> RetrieveYsyjsh_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // allRecordCount is zeroed so it can be passed as out. The DAL fills in the total row
            // count. The list is ordered by final-review date, newest first, then by xmid
            // descending.
            allRecordCount = 0;

            // An exception from the DAL is not caught here and reaches the caller, unlike in
            // UpdateXmxx.
            DataTable dataSource = _ysyjspDal.RetrieveYsyjsh_List(condition, pageSize, pageIndex, " yjsshrq desc,xmid desc ", out allRecordCount, WorkUser);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
       }

        /// <summary>
        /// 检索图审待校核项目列表
        /// </summary>
        public FunctionResult<DataTable> RetrieveYsyjxh_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Works like RetrieveYsyjsh_List, but orders by the check date yjsxhrq, newest first,
            // then by xmid descending.
            allRecordCount = 0;

            // The DAL sets allRecordCount to the total count, which can be larger than the rows in
            // the returned page.
            DataTable dataSource = _ysyjspDal.RetrieveYsyjxh_List(condition, pageSize, pageIndex, " yjsxhrq desc,xmid desc ", out allRecordCount, WorkUser);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
        }

        /// <summary>
        /// 检索图审待初审项目列表
        /// </summary>
        public FunctionResult<DataTable> RetrieveYsyjcs_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Works like the other list methods, but orders by the first-review date yjscsrq, then
            // by xmid descending.
            allRecordCount = 0;

            DataTable dataSource = _ysyjspDal.RetrieveYsyjcs_List(condition, pageSize, pageIndex, " yjscsrq desc,xmid desc ", out allRecordCount, WorkUser);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
        }

        /// <summary>
        /// 加载预审校核业务
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadYsyjsp(string xmid,string sclc)
        {
            // Returns the round data for one project and round; exceptions are not caught here.
            DataTable dataSource = _ysyjspDal.ReadYsyjsp(xmid,sclc);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
        }

        /// <summary>
        /// 加载预审校核业务
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadYsyjspFromSczj(string xmid, string sclc)
        {
            // Same shape as ReadYsyjsp, but the data comes from the DAL's ReadYsyjspFromSczj
            // query.
            DataTable dataSource = _ysyjspDal.ReadYsyjspFromSczj(xmid, sclc);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
        }

        /// <summary>
        /// 保存预审校核业务
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid,List<IDataItem> list, string czlx,string sclc)
        {
            // Any exception in the body, such as an empty project or round table when Rows[0] is
            // read, becomes a Failed result that carries the exception message.
            try
            {
                // The project row supplies Isexempt, used only by "sh", and bjbh and jsfwsfzz,
                // which decide whether the extra submit record is written.
                DataTable xmxx = _ysyjspDal.ReadOnlyXmxx(xmid);
                string Isexempt = xmxx.Rows[0]["Isexempt"].ToString();
                // Every branch edits Rows[0] of this round table, and the whole table is saved at
                // the end of the method.
                DataTable dataSource = _ysyjspDal.ReadOnlySclc(xmid, sclc);
                string scjl = dataSource.Rows[0]["scjl"].ToString();
                string sc_sjzt = dataSource.Rows[0]["sc_sjzt"].ToString();
                Xmjs_BLL xmjs_Bll = new Xmjs_BLL(WorkUser);
                // Only the three return branches add a row to this table, but it is saved after
                // every operation; for the other branches it goes back without new rows.
                DataTable dtPostBack = xmjs_Bll.ReadScglPostBack();
                // An unrecognised czlx matches no case, so nothing is changed, the two saves still
                // run and the success result is returned.
                switch (czlx)
                {
                    // Saves the check stage without submitting it: form values and stamps are
                    // written, but no state column changes.
                    case "xhsave":
                        // The form values are copied before the stamps, so a same-named form item
                        // for reviewer or date is overwritten by the lines that follow.
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjsxhrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjsxhrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.实施模块.保存.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审校核.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "cssave":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjscsrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjscsrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.实施模块.保存.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审初审.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "shsave":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjsshrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjsshrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.实施模块.保存.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审初审.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // Submitting the check marks it done (100) and resets the first and final
                    // review states to 0, so both later stages start over.
                    case "xh":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjsxhrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjsxhrq"] = DateTime.Now.ToString();
                        dataSource.Rows[0]["yjsxhsjzt"] = 100;
                        dataSource.Rows[0]["yjscssjzt"] = 0;
                        dataSource.Rows[0]["yjsshsjzt"] = 0;
                        _HospiceDAL.AppendLog(Operation.实施模块.提交.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审校核.ToString(), "", WorkUser.LoginID, WorkUser.UserName);


                        // The extra record is written only when bjbh holds "FA" in full-width or
                        // ASCII brackets and jsfwsfzz is not "1". For example, bjbh "X（FA）7" with
                        // jsfwsfzz "0" enters this block, while the same bjbh with jsfwsfzz "1"
                        // skips it.
                        if ((xmxx.Rows[0]["bjbh"].ToString().Contains("（FA）") || xmxx.Rows[0]["bjbh"].ToString().Contains("(FA)")) && xmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            // Looks up an existing record of type YJSXH for this project and
                            // round, so repeated submits reuse it instead of adding another.
                            DataTable zzfwtjjlb = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "YJSXH");
                            if (zzfwtjjlb.Rows.Count == 0)
                            {
                                // With no existing record, a new row is built from the table
                                // schema, given an ID fetched from the DAL, and tagged with
                                // project, round, handler, time and type.
                                DataTable newzzfwtjjlb = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                newzzfwtjjlb.Rows.Add(newzzfwtjjlb.NewRow());
                                int recid = _jsfwxxzzDal.GetzzfwtjjlbID();
                                newzzfwtjjlb.Rows[0]["tjjlbID"] = Utilities.ToInt32(recid);
                                newzzfwtjjlb.Rows[0]["xmid"] = xmid;
                                newzzfwtjjlb.Rows[0]["sclc"] = sclc;
                                newzzfwtjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                newzzfwtjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                newzzfwtjjlb.Rows[0]["jllx"] = "YJSXH";
                                // This record is submitted here, before the round row is saved at
                                // the end of the method.
                                _jsfwxxzzDal.Submitzzfwtjjlb(newzzfwtjjlb);
                            }
                            else
                            {
                                // An existing record only gets a new handler and time; its first
                                // row is the one updated.
                                zzfwtjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                zzfwtjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(zzfwtjjlb);

                            }
                        }
                        break;
                    // Submitting the first review sets both the check and the first review to 100
                    // and resets the final review to 0.
                    case "cs":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjscsrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjscsrq"] = DateTime.Now.ToString();
                        dataSource.Rows[0]["yjsxhsjzt"] = 100;
                        dataSource.Rows[0]["yjscssjzt"] = 100;
                        dataSource.Rows[0]["yjsshsjzt"] = 0;
                        _HospiceDAL.AppendLog(Operation.实施模块.提交.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审初审.ToString(), "", WorkUser.LoginID, WorkUser.UserName);

                        // Same condition and upsert as in the "xh" branch, keyed by record type
                        // YJSCS.
                        if ((xmxx.Rows[0]["bjbh"].ToString().Contains("（FA）") || xmxx.Rows[0]["bjbh"].ToString().Contains("(FA)")) && xmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            DataTable zzfwtjjlb = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "YJSCS");
                            if (zzfwtjjlb.Rows.Count == 0)
                            {
                                DataTable newzzfwtjjlb = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                newzzfwtjjlb.Rows.Add(newzzfwtjjlb.NewRow());
                                int recid = _jsfwxxzzDal.GetzzfwtjjlbID();
                                newzzfwtjjlb.Rows[0]["tjjlbID"] = Utilities.ToInt32(recid);
                                newzzfwtjjlb.Rows[0]["xmid"] = xmid;
                                newzzfwtjjlb.Rows[0]["sclc"] = sclc;
                                newzzfwtjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                newzzfwtjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                newzzfwtjjlb.Rows[0]["jllx"] = "YJSCS";
                                _jsfwxxzzDal.Submitzzfwtjjlb(newzzfwtjjlb);
                            }
                            else
                            {
                                zzfwtjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                zzfwtjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(zzfwtjjlb);
                            }
                        }
                        break;
                    // Submitting the final review sets only its own state to 100; the check and
                    // first-review states keep their current values.
                    case "sh":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjsshrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjsshrq"] = DateTime.Now.ToString();
                        dataSource.Rows[0]["yjsshsjzt"] = 100;
                        // The yjsff fields are set only when sclc converts to a positive integer;
                        // for example, "2" sets them, while "0" or a non-numeric value falls back
                        // to 0 and skips them.
                        if (Utilities.ToInt32(sclc, 0) > 0)
                        {
                            dataSource.Rows[0]["yjsffsjzt"] = 100;
                            dataSource.Rows[0]["yjsffrid"] = WorkUser.LoginID;
                            dataSource.Rows[0]["yjsffrq"] = DateTime.Now.ToString();
                            // 如果是豁免项目并且为被抽到，提交时将关闭被抽查标记 否则项目不可以提交
                            if (Isexempt == "1" && scjl != "80" && sc_sjzt == "100")
                            {
                                // For example, Isexempt "1", scjl "60" and sc_sjzt "100" set
                                // ccflag to 1, while scjl "80" leaves ccflag as it is.
                                dataSource.Rows[0]["ccflag"] = 1;
                            }
                        }
                       
                    
                        // Same condition and upsert as in the "xh" branch, keyed by record type
                        // YJSSH; in this branch the log entry is appended after the record.
                        if ((xmxx.Rows[0]["bjbh"].ToString().Contains("（FA）") || xmxx.Rows[0]["bjbh"].ToString().Contains("(FA)")) && xmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            DataTable zzfwtjjlb = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "YJSSH");
                            if (zzfwtjjlb.Rows.Count == 0)
                            {
                                DataTable newzzfwtjjlb = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                newzzfwtjjlb.Rows.Add(newzzfwtjjlb.NewRow());
                                int recid = _jsfwxxzzDal.GetzzfwtjjlbID();
                                newzzfwtjjlb.Rows[0]["tjjlbID"] = Utilities.ToInt32(recid);
                                newzzfwtjjlb.Rows[0]["xmid"] = xmid;
                                newzzfwtjjlb.Rows[0]["sclc"] = sclc;
                                newzzfwtjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                newzzfwtjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                newzzfwtjjlb.Rows[0]["jllx"] = "YJSSH";
                                _jsfwxxzzDal.Submitzzfwtjjlb(newzzfwtjjlb);
                            }
                            else
                            {
                                zzfwtjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                zzfwtjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(zzfwtjjlb);
                            }
                        }

                        _HospiceDAL.AppendLog(Operation.实施模块.提交.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审初审.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // Returning at the check stage sets its state to 90 and clears sc_sjzt and the
                    // later stage states, and it records a reason row with dhlx "XHTH".
                    case "xhth":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjsxhrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjsxhrq"] = DateTime.Now.ToString();
                        dataSource.Rows[0]["sc_sjzt"] = 0;
                        dataSource.Rows[0]["yjsxhsjzt"] = 90;
                        dataSource.Rows[0]["yjscssjzt"] = 0;
                        dataSource.Rows[0]["yjsshsjzt"] = 0;
                        // The new reason row is addressed as Rows[0], which relies on
                        // ReadScglPostBack returning a table with no rows.
                        dtPostBack.Rows.Add(dtPostBack.NewRow());
                        // The reason row's LogID comes from the Xmjs DAL, the same object that
                        // saves the table at the end of the method.
                        dtPostBack.Rows[0]["LogID"] = xmjs_Bll._xmjsDal.GetRecID();
                        dtPostBack.Rows[0]["xmid"] = xmid;
                        dtPostBack.Rows[0]["sclc"] = sclc;
                        // The reason text is read from the form item yjsxhbz, so the caller must
                        // include that item in list.
                        dtPostBack.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "yjsxhbz")).ItemData;
                        dtPostBack.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        dtPostBack.Rows[0]["jbr"] = WorkUser.UserName;
                        dtPostBack.Rows[0]["dhlx"] = "XHTH";
                        break;
                    // Returning at the first review sets both the first review and check states to
                    // 80, leaves the final review state unchanged, and takes the reason from form
                    // item yjscsbz.
                    case "csth":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjscsrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjscsrq"] = DateTime.Now.ToString();
                        dataSource.Rows[0]["yjscssjzt"] = 80;
                        dataSource.Rows[0]["yjsxhsjzt"] = 80;
                        dtPostBack.Rows.Add(dtPostBack.NewRow());
                        dtPostBack.Rows[0]["LogID"] = xmjs_Bll._xmjsDal.GetRecID();
                        dtPostBack.Rows[0]["xmid"] = xmid;
                        dtPostBack.Rows[0]["sclc"] = sclc;
                        dtPostBack.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "yjscsbz")).ItemData;
                        dtPostBack.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        dtPostBack.Rows[0]["jbr"] = WorkUser.UserName;
                        dtPostBack.Rows[0]["dhlx"] = "CSTH";
                        _HospiceDAL.AppendLog(Operation.实施模块.退回.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审初审.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // Returning at the final review sets both the final and first review states to
                    // 70, leaves the check state unchanged, and takes the reason from form item
                    // yjsshbz.
                    case "shth":
                        DataUtility.ToDataRow(list, dataSource.Rows[0]);
                        dataSource.Rows[0]["yjsshrid"] = WorkUser.LoginID;
                        dataSource.Rows[0]["yjsshrq"] = DateTime.Now.ToString();
                        dataSource.Rows[0]["yjsshsjzt"] = 70;
                        dataSource.Rows[0]["yjscssjzt"] = 70;
                        dtPostBack.Rows.Add(dtPostBack.NewRow());
                        dtPostBack.Rows[0]["LogID"] = xmjs_Bll._xmjsDal.GetRecID();
                        dtPostBack.Rows[0]["xmid"] = xmid;
                        dtPostBack.Rows[0]["sclc"] = sclc;
                        dtPostBack.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "yjsshbz")).ItemData;
                        dtPostBack.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        dtPostBack.Rows[0]["jbr"] = WorkUser.UserName;
                        dtPostBack.Rows[0]["dhlx"] = "SHTH";
                        _HospiceDAL.AppendLog(Operation.实施模块.退回.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审初审.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // Cancel copies no form values and changes no stamps; it only resets the final
                    // review state to 0.
                    case "cancel":
                        dataSource.Rows[0]["yjsshsjzt"] = 0;
                        _HospiceDAL.AppendLog(Operation.实施模块.取消提交.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.预审审核.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break; 



                }
                // Saves the round row first, then the post-back table; if the second save throws,
                // the catch reports failure after the first save has already run.
                _ysyjspDal.submitChangeSclc(dataSource);
                xmjs_Bll._xmjsDal.submitChangePostBack(dtPostBack);
                return new FunctionResult<string>()
                {
                    Result = "sucess",
                };

            }
            catch (Exception ex)
            {
                // The message prefix is fixed and followed by the exception message; nothing is
                // logged for this failure.
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目数据状态失败：" + ex.Message);
            }

        }

        /// <summary>
        /// Returns the DataTable from the DAL unchanged, with no FunctionResult around it.
        /// </summary>
        public DataTable ReadPostBack(string xmid, string sclc, string czlx)
        {
            return _ysyjspDal.ReadPostBack(xmid,sclc,czlx);
        }

        public DataTable ReadSclc(string xmid)
        {
            return _ysyjspDal.ReadSclc(xmid);
        }

        /// <summary>
        /// Passes the project id, the round number and the type to the DAL and wraps the rows it
        /// returns.
        /// </summary>
        public FunctionResult<DataTable> ReadSclcForList(string xmid,int sclc_com,string type)
        {
            DataTable dataSource = _ysyjspDal.ReadSclcForList(xmid, sclc_com, type);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
        }
        /// <summary>
        /// Returns only the total for the given filter and type; the DAL also receives WorkUser.
        /// </summary>
        public FunctionResult<int> GetYsyjshCount(List<IDataItem> condition, string type)
        {
            int allRecordCount = _ysyjspDal.GetYsyjshCount(condition, type,WorkUser);

            return new FunctionResult<int>()
            {
                Result = allRecordCount
            };
        }

        public FunctionResult<int> GetYsyjxhCount(List<IDataItem> condition, string type)
        {
            int allRecordCount = _ysyjspDal.GetYsyjxhCount(condition, type, WorkUser);

            return new FunctionResult<int>()
            {
                Result = allRecordCount
            };
        }

        public FunctionResult<int> GetYsyjcsCount(List<IDataItem> condition, string type)
        {
            int allRecordCount = _ysyjspDal.GetYsyjcsCount(condition, type, WorkUser);

            return new FunctionResult<int>()
            {
                Result = allRecordCount
            };
        }

        /// <summary>
        /// 加载工作记录
        /// </summary>
        public FunctionResult<DataTable> ReadScjlb(string xmid, int sclc_com)
        {
            // Reads through the DAL's list query ReadScjlbForList, not its ReadScjlb method.
            DataTable dataSource = _ysyjspDal.ReadScjlbForList(xmid, sclc_com);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
        }

        /// <summary>
        /// 查询审查记录列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveZjscxx(string xmid, string sclc_com)
        {
            DataTable dataSource = _ysyjspDal.RetrieveZjscxx(xmid, sclc_com);

            return new FunctionResult<DataTable>()
            {
                Result = dataSource
            };
        }

        /// <summary>
        /// 保存审查记录表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateScjlb(string xmid, int sclc_com,Sclx sclx,string xmsczy)
        {

            try
            {
                // Loads the review records for this project, round, review type and specialty; the
                // row count selects which path runs.
                DataTable dataString = _ysyjspDal.ReadScjlb(xmid, sclc_com, sclx, xmsczy);
                // With exactly two records, every record is reset, and review opinions are deleted
                // first for the record whose scr_sf equals the value of Scrsf.抽审人. Otherwise only
                // records with that scr_sf are reset and nothing is deleted; for example, a single
                // matching record is reset only, and zero records change nothing but still log.
                if (dataString.Rows.Count == 2)
                {
                    for (int i = 0; i < dataString.Rows.Count; i++)
                    {
                        // scr_sf is compared as text with the enum's integer value turned into a
                        // string.
                        if (dataString.Rows[i]["scr_sf"].ToString() == Utilities.ToInt32(Scrsf.抽审人).ToString())
                        {
                            // DeleteScyj and UpdateScjlb return a FunctionResult instead of
                            // throwing, so a failed result is turned into an exception here and
                            // handled by the catch below.
                            if (DeleteScyj(dataString.Rows[i]["scjlbID"].ToString()).Result != "删除成功！")
                                throw new Exception("删除审查意见失败");
                        }
                        // The one-argument overload is called here for every record; its success
                        // text "更新成功！" is the only value treated as success.
                        if (UpdateScjlb(dataString.Rows[i]["scjlbID"].ToString()).Result != "更新成功！")
                            throw new Exception("更新审查记录失败");
                    }
                }
                else
                {
                    for (int i = 0; i < dataString.Rows.Count; i++)
                    {
                        if (dataString.Rows[i]["scr_sf"].ToString() == Utilities.ToInt32(Scrsf.抽审人).ToString())
                        {
                            if (UpdateScjlb(dataString.Rows[i]["scjlbID"].ToString()).Result != "更新成功！")
                                throw new Exception("更新审查记录失败");
                        }
                        
                    }
                }
                // The success log entry is written only after every record has been processed.
                _HospiceDAL.AppendLog(Operation.实施模块.取消提交.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.验收校核.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                return new FunctionResult<string>() 
                {
                    Result = "sucess",
                };
            }
            catch (Exception ex)
            {
                // The failure log stores the full exception text in the detail argument, and the
                // returned message carries only ex.Message.
                _HospiceDAL.AppendLog(Operation.实施模块.取消提交.ToString(), SystemName.外网.ToString(), xmid, 0, ModuleName.验收校核.ToString(), ex.ToString(), WorkUser.LoginID, WorkUser.UserName);
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新审查记录表失败：" + ex.Message);
            }
        }


        /// <summary>
        /// 删除审查意见
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> DeleteScyj(string scjlbID)
        {
            // The caller compares Result with this exact text to decide whether the delete
            // succeeded.
            string result = "删除成功！";

            try
            {
                // The notice information is marked first, then the opinions for the same record
                // are deleted.
                _ysyjspDal.UpdateTzxxByScjlbID(scjlbID); // 对通知信息做撤销标记
                _ysyjspDal.DeleteScyjByscjlbID(scjlbID);

                return new FunctionResult<string>()
                {
                    Result = result,
                };
            }
            catch (Exception ex)
            {
                // Failure rolls back on this DAL's DatabaseOperator and returns a Failed result
                // instead of throwing; the four-argument UpdateScjlb then turns that result into
                // an exception.
                _ysyjspDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新审查记录表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateScjlb(string scjlbID)
        {
            // The caller treats any Result other than this exact text as failure.
            string result = "更新成功！";

            try
            {
                _ysyjspDal.UpdateScjlb(scjlbID);

                return new FunctionResult<string>()
                {
                    Result = result,
                };
            }
            catch (Exception ex)
            {
                // As in DeleteScyj, failure rolls back on the DAL's DatabaseOperator and returns a
                // Failed result instead of throwing.
                _ysyjspDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }
    }
}
