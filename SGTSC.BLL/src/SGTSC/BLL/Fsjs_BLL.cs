/*
 * Service layer for the re-review (Fsjs) screens, built over Fsjs_DAL plus HospiceDAL for the
 * operation log, each given its own DatabaseOperator by the constructors. Most methods forward to
 * the DAL and wrap the result in a FunctionResult. UpdateXmFsxx is the main state change: it loads
 * a project row and one review-stage row and applies the submitted items. On receive it also seeds
 * new review-record rows copied from the previous stage. Other methods insert or update the
 * re-review record, the submitted-material rows and the per-building sub-project rows, giving new
 * rows IDs fetched from the DAL before saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using Newtonsoft.Json;
using SGTSC.DAL;



namespace SGTSC.BLL
{
    public class Fsjs_BLL
    {
        public AppUser WorkUser { get; set; }
        /// <summary>
        /// Each BLL instance owns its two DAL objects. Their DB operators are set in the
        /// constructors, so both are ready before any method runs.
        /// </summary>
        Fsjs_DAL _fsjsDal = new Fsjs_DAL();
        HospiceDAL _HospiceDAL = new HospiceDAL();
        /// <summary>
        /// Stores the user whose LoginID and UserName are written into log entries and stage rows
        /// by UpdateXmFsxx. The parameterless constructor leaves it null.
        /// </summary>
        public Fsjs_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._fsjsDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
        }

        public Fsjs_BLL()
        {
            this._fsjsDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
        }

        #region 项目服送

        /// <summary>
        /// 取得项目服送信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public DataTable ReadXmFsxx(string xmid, string sclc)
        {
            return _fsjsDal.ReadXmFsxx(xmid, sclc);
        }

        /// <summary>
        /// 取得单体列表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadDtxx(string xmid)
        {
            return _fsjsDal.ReadDtxx(xmid);
        }
        /// <summary>
        /// ReadRyxxBykeys
        /// </summary>
        /// <param name="userid"></param> 
        /// <returns></returns>
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            DataTable dtry = _fsjsDal.ReadRyxxBykeys(userid);

            return new FunctionResult<DataTable>() { Result = dtry };
        }
        /// <summary>
        /// 取得技术审查列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveFsjsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Results are ordered by sc_bsrq descending, then sclc_com descending. The DAL fills
            // allRecordCount through the out argument.
            DataTable dt = _fsjsDal.RetrieveFsjsList(condition, pageSize, pageIndex, "sc_bsrq desc,sclc_com desc", out allRecordCount, WorkUser);

            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 根据project_id取得审查意见
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScyjByXmid( string xmid,string sclc_com)
        {
            DataTable dt = _fsjsDal.ReadScyjByXmid( xmid,  sclc_com);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 取得项目复审列表数量
        /// </summary>
        /// <returns></returns>
        public FunctionResult<int> GetFsjsCount(List<IDataItem> condition, string type)
        {
            int allRecordCount = _fsjsDal.GetFsjsCount(condition, type, WorkUser);
            return new FunctionResult<int>()
            {
                Result = allRecordCount
            };
        }

        /// <summary>
        /// 新增项目复审信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmFsxx(string xmid, string sclc, List<IDataItem> list)
        {
            //项目服送表添加数据
            DataTable dtXmxx = _fsjsDal.GetSchemaXmFsxx();
            // The schema table starts empty, so one new row is added and then filled from the item
            // list before the key columns are overwritten.
            dtXmxx.Rows.Add(dtXmxx.NewRow());

            DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
            try
            {
                // The ID comes from the DAL, not from the item list. Because the next lines assign
                // xmfsxxId, xmid and Fs_sclc after ToDataRow, these three columns always take the
                // method arguments even if the list carries the same fields.
                string xmfsxxId = _fsjsDal.GetxmFsxxId();//获取数据库的项目服送ID

                dtXmxx.Rows[0]["xmfsxxId"] = xmfsxxId;
                dtXmxx.Rows[0]["xmid"] = xmid;
                dtXmxx.Rows[0]["Fs_sclc"] = sclc;

                _fsjsDal.submitChangeXmFsxx(dtXmxx);

                // On success the result is the xmid that was passed in, not the newly generated
                // xmfsxxId.
                return new FunctionResult<string>() { Result = xmid };

            }
            catch (Exception ex)
            {
                // On any failure the DAL's transaction is rolled back through its DB operator
                // before the error message is returned as an Error result.
                _fsjsDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目复审信息失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 更新项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="czlx">save-保存，js-接收，dh-打回</param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmFsxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {
                // Both lookups and the later Rows[0] access run inside the try. An xmid or sclc
                // with no matching row ends in the catch and returns an Error result.
                DataTable xmxx = _fsjsDal.ReadOnlyXmxx(xmid);
                DataTable sclcl = _fsjsDal.ReadOnlySclc(xmid, sclc);

                // The item list is applied to both rows before the czlx switch, so save, js and dh
                // all persist the submitted field values. The switch only adds status changes and
                // log entries on top.
                DataUtility.ToDataRow(list, xmxx.Rows[0]);
                DataUtility.ToDataRow(list, sclcl.Rows[0]);
                // Each branch writes one log entry tagged with the project's sclc column and the
                // current user: Operation.Add for save, Job for js, Into for dh. js marks the
                // stage Received with receive dates and the handling user; dh marks it Returned
                // with a PostBackDate. Any other czlx only saves the applied item list.
                switch (czlx)
                {
                    case "save":
                        //添加日志记录
                        _HospiceDAL.AppendLog(Operation.Add.ToString(), SystemName.HT.ToString(), xmid, Utilities.ToInt32(xmxx.Rows[0]["sclc"]), ModuleName.FSJS.ToString(),"", WorkUser.LoginID, WorkUser.UserName);

                        break;
                    case "js":
                        //添加日志记录
                        _HospiceDAL.AppendLog(Operation.Job.ToString(), SystemName.HT.ToString(), xmid, Utilities.ToInt32(xmxx.Rows[0]["sclc"]), ModuleName.FSJS.ToString(),"", WorkUser.LoginID, WorkUser.UserName);

                        sclcl.Rows[0]["DataState"] = XmDataState.Received;
                        sclcl.Rows[0]["ksrq"] = DateTime.Now;
                        sclcl.Rows[0]["sc_jsrq"] = DateTime.Now.ToString();
                        sclcl.Rows[0]["js_jbr"] = WorkUser.LoginID;

                        //审查流程生成
                        string str_sclc = System.Convert.ToString(System.Convert.ToInt32(sclc) - 1);
                        // str_sclc is the previous stage number, for example sclc "3" gives "2". A
                        // non-numeric sclc makes Convert.ToInt32 throw, which the outer catch
                        // turns into an Error result. Seeding below runs only when the current
                        // stage has no review records yet, so a repeated js call does not add
                        // duplicates.
                        DataTable dt_scjl = _fsjsDal.ReadOnlyScjl(xmid, sclc);
                        if (dt_scjl.Rows.Count == 0)
                        {
                            //上一个程序历程点的信息
                            DataTable dt_scjl_sc = _fsjsDal.ReadOnlyScjl(xmid, str_sclc);
                            // Each review record of the previous stage is examined in turn. With
                            // none, nothing is seeded and the receive still completes.
                            if (dt_scjl_sc.Rows.Count > 0)
                            {
                                for (int t = 0; t < dt_scjl_sc.Rows.Count; t++)
                                {

                                    // sfBIM decides where the second scjl value is read from. When
                                    // it is "1", the related project's scjl is read through
                                    // BIMRelationProjectID; otherwise ReadBIMScjl is queried with
                                    // this project's own xmid, using the same previous stage and
                                    // the same xmsczy_com.
                                    string sfbim = xmxx.Rows[0]["sfBIM"].ToString();
                                    DataTable dt_BIM_scjl = new DataTable();
                                    if (sfbim == "1")
                                        dt_BIM_scjl = _fsjsDal.ReadOnlyScjl(xmxx.Rows[0]["BIMRelationProjectID"].ToString(), str_sclc, dt_scjl_sc.Rows[t]["xmsczy_com"].ToString());
                                    else
                                        dt_BIM_scjl = _fsjsDal.ReadBIMScjl(xmid, str_sclc, dt_scjl_sc.Rows[t]["xmsczy_com"].ToString());


                                    string scjl0 = "";
                                    // scjl0 stays empty when that lookup returns no rows, so only
                                    // the previous record's own scjl can then trigger seeding.
                                    if (Utilities.HasData(dt_BIM_scjl))
                                        scjl0 = dt_BIM_scjl.Rows[0]["scjl"].ToString();

                                    // Seeding happens only when either scjl value equals "80". For
                                    // example, a previous record with scjl "80" and three reviewer
                                    // rows from ReadOnlyScrScjl produces three new records for the
                                    // current stage.
                                    if (dt_scjl_sc.Rows[t]["scjl"].ToString() == "80" || scjl0 == "80")
                                    {
                                        //对上个程序不同人员的查询
                                        DataTable dt_src_scjl = _fsjsDal.ReadOnlyScrScjl(xmid, str_sclc, dt_scjl_sc.Rows[t]["xmsczy_com"].ToString());
                                        // One new record is created per reviewer row returned for
                                        // that xmsczy_com in the previous stage. Each record
                                        // copies xmsczy_com, xmsczy and sclx from the
                                        // previous-stage record and scr_sf from the reviewer row.
                                        for (int i = 0; i < dt_src_scjl.Rows.Count; i++)
                                        {
                                            //创建新的记录
                                            DataTable dt_scjlb = _fsjsDal.GetSchemaScjlb();
                                            dt_scjlb.Rows.Add(dt_scjlb.NewRow());
                                            int scjlid1 = _fsjsDal.GetScjlId();
                                            dt_scjlb.Rows[0]["scjlbID"] = Utilities.ToInt32(scjlid1);
                                            dt_scjlb.Rows[0]["xmid"] = xmid;
                                            dt_scjlb.Rows[0]["sclc"] = sclc;
                                            dt_scjlb.Rows[0]["xmsczy_com"] = dt_scjl_sc.Rows[t]["xmsczy_com"];
                                            dt_scjlb.Rows[0]["xmsczy"] = dt_scjl_sc.Rows[t]["xmsczy"];
                                            dt_scjlb.Rows[0]["scr_sf"] = dt_src_scjl.Rows[i]["scr_sf"];
                                            // New records start with scjl and sjzt at 0, which
                                            // also means they no longer match the "80" test above.
                                            dt_scjlb.Rows[0]["scjl"] = 0;
                                            dt_scjlb.Rows[0]["sjzt"] = 0;
                                            dt_scjlb.Rows[0]["sclx"] = dt_scjl_sc.Rows[t]["sclx"];
                                            _fsjsDal.SubmitScjlb(dt_scjlb);
                                        }
                                    }
                                }
                            }

                        }                        
                        break;
                    case "dh":
                        sclcl.Rows[0]["DataState"] = XmDataState.Returned;
                        sclcl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        sclcl.Rows[0]["js_jbr"] = WorkUser.LoginID;
                        
                        _HospiceDAL.AppendLog(Operation.Into.ToString(), SystemName.HT.ToString(), xmid, Utilities.ToInt32(xmxx.Rows[0]["sclc"]), ModuleName.FSJS.ToString(),"", WorkUser.LoginID, WorkUser.UserName);

                        break;
                }

                // The project row is saved before the stage row. In every branch the log entry has
                // already been written by this point.
                _fsjsDal.submitChangeXmxx(xmxx);
                _fsjsDal.submitChangeSclc(sclcl);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目信息失败：" + ex.Message);
            }
        }

        ///<summary>
        ///加载报送材料
        ///</summary>
        public FunctionResult<DataTable> RetrieveBscl(int pageSize, int pageIndex, out int allRecordCount,string gclb,string lslx,string ssqx,string version)
        {
            // Both material loaders sort by zllx, then xh ascending, and pass WorkUser plus the
            // four filter strings to the DAL. They differ only in the DAL method they call.
            return new FunctionResult<DataTable>()
            {
                Result = this._fsjsDal.RetrieveBscl(this.WorkUser, pageSize, pageIndex, " zllx,xh asc ", out allRecordCount, gclb,lslx,ssqx,version)
            };
        }

        /// <summary>
        /// 加载报送材料（新）
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount">返回总条数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveBscl_New(int pageSize, int pageIndex, out int allRecordCount, string gclb, string lslx, string ssqx,string version)
        {
            return new FunctionResult<DataTable>()
            {
                Result = this._fsjsDal.RetrieveBscl_New(this.WorkUser, pageSize, pageIndex, " zllx,xh asc ", out allRecordCount, gclb, lslx,ssqx,version)
            };
        }

        ///<summary>
        ///根据项目ID获取图书报送材料
        ///</summary>
        ///<param name="xmid">项目ID</param>
        public DataTable ReadBsclByXmid(string xmid)
        {
            return _fsjsDal.ReadBsclByXmid(xmid);
        }


        ///<summary>
        ///更新/插入技术审查内容
        ///</summary>
        ///<param name="xmid">项目ID</param>
        ///<param name="bscl_com">图书类型</param>
        public FunctionResult<string> UpdateJscl(string xmid, string bscl_com, List<IDataItem> list)
        {
            string Result = "";
            try
            {
                // Rows are looked up by project and material type. The first match is updated in
                // place; with no match, a new row is built from the list alone, so the list must
                // carry the key columns.
                DataTable bscl_com_dt = _fsjsDal.ReadBsclByXmid_Bscl(xmid, bscl_com);

                if (bscl_com_dt.Rows.Count > 0)
                {
                    DataUtility.ToDataRow(list, bscl_com_dt.Rows[0]);

                }
                else
                {
                    DataRow dr = bscl_com_dt.NewRow();

                    DataUtility.ToDataRow(list, dr);

                    bscl_com_dt.Rows.Add(dr);
                }

                // Any exception leaves its message in Result while the status stays at its
                // default. Callers must compare Result with "sucess" to tell success from failure.
                _fsjsDal.SubmitJscl(bscl_com_dt);

                Result = "sucess";

            }
            catch (Exception ex) { Result = ex.Message; }



            return new FunctionResult<string>() { Result = Result };
        }
        
        //审查阶段联系电话
        public DataTable ReadScryLxdh(string xmid, string sclc)
        {
            return _fsjsDal.ReadScryLxdh(xmid, sclc);
        }

        #region 多单体单位工程信息维护
        /// <summary>
        /// 加载项目单体工程
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmdtgc(int pageSize, int pageIndex, out int allRecordCount,String xmid)
        {
            // Sub-project rows for one project are paged in ascending dtgcID order.
            return new FunctionResult<DataTable>()
            {
                Result = this._fsjsDal.RetrieveXmdtgc(pageSize, pageIndex, " dtgcID asc ", out allRecordCount, xmid)
            };
        }

        /// <summary>
        /// 创建项目单体工程
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<String> CreateXmDtgc(String xmid, List<IDataItem> list)
        {
            String newDtgcID = String.Empty;
            try
            {
                DataTable dtXmdtgc = _fsjsDal.GetSchemaXmDtgc();
                dtXmdtgc.Rows.Add(dtXmdtgc.NewRow());

                DataUtility.ToDataRow(list, dtXmdtgc.Rows[0]);


                // The dtgcID comes from the DAL and overwrites any value from the item list. It is
                // read back after submission to form the returned ID.
                dtXmdtgc.Rows[0]["dtgcID"] = _fsjsDal.GetXmDtgcID();
                dtXmdtgc.Rows[0]["xmid"] = xmid;
                //提交记录
                _fsjsDal.SubmitXmDtgc(dtXmdtgc);

                return new FunctionResult<String>() { Result = Utilities.ToString2(dtXmdtgc.Rows[0]["dtgcID"]) };

            }
            catch (Exception ex)
            {
                return new FunctionResult<String>(FunctionResultStatus.Error, "新增项目单体工程信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新项目单体工程
        /// </summary>
        /// <param name="dtgcid"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<String> UpdateXmDtgc(String dtgcid, List<IDataItem> list)
        {
            String newDtgcID = String.Empty;
            try
            {
                // Only the first returned row is updated. An unknown dtgcid ends in the catch as
                // an Error result.
                DataTable dtXmdtgc = _fsjsDal.ReadXmdtgc(dtgcid);

                DataUtility.ToDataRow(list, dtXmdtgc.Rows[0]);


                //提交
                _fsjsDal.SubmitXmDtgc(dtXmdtgc);

                return new FunctionResult<String>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<String>(FunctionResultStatus.Error, "更新项目单体工程信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除项目单体工程
        /// </summary>
        /// <param name="dtgcid"></param>
        public void DeleteXmDtgc(string dtgcid)
        {
            // No result or error wrapping here: the DAL call's outcome is not checked, and
            // exceptions reach the caller.
            _fsjsDal.DeleteXmDtgc(dtgcid);
        }

        /// <summary>
        /// 读取项目单体工程
        /// </summary>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmDtgc(String dtgcID)
        {
            DataTable Xmdtgc = _fsjsDal.ReadXmdtgc(dtgcID);
            return new FunctionResult<DataTable>() { Result = Xmdtgc };
        }


        /// <summary>
        /// 读取项目单体工程显示
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public DataTable ReadXmdtgcForView(String xmid, String dtgcID)
        {
            DataTable Xmdtgc = _fsjsDal.ReadXmdtgcForView(xmid, dtgcID);
            return Xmdtgc;
        }

        /// <summary>
        /// 读取项目单体工程施工内容
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public DataTable ReadXmDtgcSczy(String xmid,String dtgcID)
        {
            return _fsjsDal.ReadXmDtgcSczy(xmid, dtgcID);
        }

        /// <summary>
        /// 创建项目单体工程施工内容
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmDtgcSczy(List<IDataItem> list)
        {
            String result;
            try
            {
                // Unlike CreateXmDtgc, no ID or xmid is assigned here, so every key value must
                // come from the item list.
                DataTable dtXmdtgc = _fsjsDal.GetSchemaXmDtgcSczy();
                dtXmdtgc.Rows.Add(dtXmdtgc.NewRow());

                DataUtility.ToDataRow(list, dtXmdtgc.Rows[0]);
                //提交记录
                _fsjsDal.SubmitXmDtgcSczy(dtXmdtgc);

                result = "sucess";
            }
            catch (Exception ex)
            {
                // On failure the exception message becomes Result and the status stays at its
                // default, as in UpdateJscl.
                result = ex.Message;
            }

            return new FunctionResult<string>() { Result = result };
        }

        /// <summary>
        /// 删除项目单体工程施工内容
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public FunctionResult<string> RemoveXmDtgcSczy(String xmid, String dtgcID)
        {
            string result = "删除失败！";
            // Success is reported only when the DAL returns exactly 1. Zero or more than one
            // affected row both give the failure text.
            if (_fsjsDal.RemoveXmDtgcSczy(xmid, dtgcID) == 1)
            {
                result = "删除成功！";
            }
            return new FunctionResult<string>() { Result = result };

            
        }

        /// <summary>
        /// 读取项目多单体工程列表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgcByXmid(string xmid)
        {
            return new FunctionResult<DataTable>() { Result = _fsjsDal.ReadXmdtgcByXmid(xmid) };
        }
        #endregion
        #endregion
    }
}
