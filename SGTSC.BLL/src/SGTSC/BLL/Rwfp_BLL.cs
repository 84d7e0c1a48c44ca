/*
 * Business layer for assigning review tasks. It pages and counts assignment lists, reads project,
 * specialty and reviewer data, and writes assignment (rwfp) and review record (scjlb) rows through
 * Rwfp_DAL, with log entries written through HospiceDAL. Most methods call the DAL directly and
 * wrap its result in a FunctionResult. The write methods first build or load DataTables, then set
 * fixed columns, submit the tables, and turn exceptions into Error results. WorkUser supplies the
 * login ID and name stamped on rows and logs, so it has to be assigned before UpdateXmxx or the
 * list and count queries that pass it on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using Bigdesk8;
using SGTSC.DAL;
using SGTSC.Common;


namespace SGTSC.BLL
{
    public class Rwfp_BLL
    {
        /// <summary>
        /// 工作登录人
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// Each instance creates its own DAL objects, and each constructor gives every DAL it uses
        /// a separate new DatabaseOperator. So within one instance, _rwfpDal and _HospiceDAL do not
        /// share an operator.
        /// </summary>
        private Rwfp_DAL _rwfpDal = new Rwfp_DAL();
        private Xmjs_DAL _xmjsDal = new Xmjs_DAL();

        private SundriesBFP sundriesBFP = new SundriesBFP();
        SGTSC.DAL.HospiceDAL _HospiceDAL = new DAL.HospiceDAL();

        /// <summary>
        /// 工作页面初始化
        /// </summary>
        /// <param name="workUser"></param>
        public Rwfp_BLL(AppUser workUser)
        {
            WorkUser = workUser;

            _rwfpDal.DB = new DatabaseOperator();
            _xmjsDal.DB = new DatabaseOperator();
            // HospiceDAL is used here only for AppendLog in UpdateXmxx, so log writes go through a
            // different operator from the project and process row submits.
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Leaves WorkUser null. The list and count methods then pass null on to the DAL, and
        /// UpdateXmxx returns an Error result for save, submit and cancel, unless WorkUser is
        /// assigned afterwards.
        /// </summary>
        public Rwfp_BLL()
        {
            _rwfpDal.DB = new DatabaseOperator();
            _xmjsDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 得到待分派列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveRwfpDfpList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Uses the same DAL query as RetrieveRwfpYfpList; in this class the only differing
            // input is the sort, which puts the newest sc_jsrq first with xmid as tie-break. The
            // zero is replaced by the DAL's out value.
            allRecordCount = 0;
            DataTable dt = _rwfpDal.RetrieveRwfpList(condition, pageSize, pageIndex, "sc_jsrq desc,xmid desc", out allRecordCount, WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 得到已分派列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveRwfpYfpList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Orders by rwfp_rq, the column that UpdateXmxx stamps on submit, so the most recently
            // submitted projects list first, with ties broken by xmid descending.
            DataTable dt = _rwfpDal.RetrieveRwfpList(condition, pageSize, pageIndex, "rwfp_rq desc,xmid desc", out allRecordCount, WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public FunctionResult<int> GetRwfpCount(List<IDataItem> condition, string type)
        {
            // type is forwarded as is; this layer does not check it.
            int num = _rwfpDal.GetRwfpCount(condition, type, WorkUser);
            return new FunctionResult<int>() { Result = num };
        }

        /// <summary>
        /// 得到专家工作状态列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveZjgzzt(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Sorted by scrID descending, and the total row count comes back through
            // allRecordCount.
            return new FunctionResult<DataTable>() { Result = _rwfpDal.RetrieveZjgzzt(WorkUser, condition, pageSize, pageIndex, " scrID desc ", out allRecordCount) };
        }

        /// <summary>
        /// 得到专家工作记录
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveZjgzjl(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount
            , string ryID, string sczt)
        {
            // ryID and sczt are forwarded after the out parameter, in the DAL's argument order;
            // rows are sorted by xmid descending.
            return new FunctionResult<DataTable>() { Result = _rwfpDal.RetrieveZjgzjl(WorkUser, condition, pageSize, pageIndex, " xmid desc ", out allRecordCount,
                ryID, sczt) };
        }

        /// <summary>
        /// 读项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmxxByXmid(string xmid)
        {
            return new FunctionResult<DataTable>() { Result = _rwfpDal.ReadXmxxByXmid(xmid) };
        }

        /// <summary>
        /// 更新项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <param name="czlx">save=保存项目信息;submit=提交项目置状态;cancel=取消抽取</param>
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list, string czlx)
        {
            // Any exception, including a missing project or process row when Rows[0] is read, is
            // returned as an Error result whose message carries the exception text.
            try
            {
                DataTable xmxx_dt = _rwfpDal.ReadOnlyXmxx(xmid);
                // The process row is looked up by the project's current sclc value, so the project
                // row must be read first; this value is taken before list is applied.
                DataTable sclc_dt = _rwfpDal.ReadOnlySclc(xmid, xmxx_dt.Rows[0]["sclc"].ToString());
                // An unrecognised czlx matches no case, so nothing is edited or logged, but both
                // tables are still submitted below.
                switch (czlx)
                {
                    case "save":
                        // save and submit apply the same list to both the project row and the
                        // process row.
                        DataUtility.ToDataRow(list, xmxx_dt.Rows[0]);
                        DataUtility.ToDataRow(list, sclc_dt.Rows[0]);
                        // Set after the list is applied, so the login ID replaces any rwfp_fpr
                        // value the list carried.
                        xmxx_dt.Rows[0]["rwfp_fpr"] = WorkUser.LoginID;
                        // The sclc written to the log is read after the list was applied, so it
                        // can differ from the value used to load sclc_dt if the list changed it.
                        _HospiceDAL.AppendLog(Operation.设置抽取条件.ToString(), SystemName.医院管理.ToString(), xmid, Utilities.ToInt32(xmxx_dt.Rows[0]["sclc"]), ModuleName.专家任务分派.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    case "submit":
                        DataUtility.ToDataRow(list, xmxx_dt.Rows[0]);
                        DataUtility.ToDataRow(list, sclc_dt.Rows[0]);
                        // Beyond what save does, submit also sets Isazt, rwfp_sjzt and rwfp_rq to
                        // the values shown; rwfp_rq is stored as DateTime.Now text in the current
                        // culture's format.
                        xmxx_dt.Rows[0]["Isazt"] = "1";
                        xmxx_dt.Rows[0]["rwfp_fpr"] = WorkUser.LoginID;
                        xmxx_dt.Rows[0]["rwfp_sjzt"] = 100;
                        xmxx_dt.Rows[0]["rwfp_rq"] = DateTime.Now.ToString();//根据业务需要修改为任务分配时间
                        _HospiceDAL.AppendLog(Operation.随机抽取.ToString(), SystemName.医院管理.ToString(), xmid, Utilities.ToInt32(xmxx_dt.Rows[0]["sclc"]), ModuleName.专家任务分派.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    case "cancel":
                        // cancel only writes a log entry; neither row is edited here before the
                        // submits below.
                        _HospiceDAL.AppendLog(Operation.取消抽取.ToString(), SystemName.医院管理.ToString(), xmid, Utilities.ToInt32(xmxx_dt.Rows[0]["sclc"]), ModuleName.专家任务分派.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                }
                // Every path that gets here submits both tables, project first and then process;
                // on success the Result text is the literal sucess.
                _rwfpDal.submitChangeXmxx(xmxx_dt);
                _rwfpDal.submitChangeSclc(sclc_dt);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 根据工程代码得到专业代码
        /// </summary>
        /// <param name="gclb_com"></param>
        /// <param name="gczlb_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadSczyByGclb(string gclb_com, string gczlb_com)
        {
            return new FunctionResult<DataTable>() { Result = _rwfpDal.ReadSczyByGclb(gclb_com, gczlb_com) };
        }

        /// <summary>
        /// 专家抽取历史记录显示
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadRwfpByXmid(string xmid)
        {
            return new FunctionResult<DataTable>() { Result = _rwfpDal.ReadRwfpByXmid(xmid) };
        }

        /// <summary>
        /// 任务分配修改页面，进行抽取操作时读取任务分配表数据
        /// </summary>
        /// <param name="_xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadRwfpByXmidAndSczy(string _xmid, string xmsczy_com)
        {
            return new FunctionResult<DataTable>() { Result = _rwfpDal.ReadRwfpByXmidAndSczy(_xmid, xmsczy_com) };
        }

        public FunctionResult<string> CreateRwfp(List<IDataItem> list)
        {
            // The schema table, the new row and the list mapping sit outside the try, so failures
            // there reach the caller as exceptions rather than as an Error result.
            DataTable dt = _rwfpDal.GetSchemaRwfp();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                // The new ID comes from the DAL before submission and overrides any rwfpID the
                // list held; it is also returned as text, for example 57 gives "57".
                int rwfpId = _rwfpDal.GetRwfpId();
                dt.Rows[0]["rwfpID"] = Utilities.ToInt32(rwfpId);
                _rwfpDal.SubmitRwfp(dt);
                return new FunctionResult<string>() { Result = Utilities.ToString2(rwfpId) };
            }
            catch (Exception ex)
            {
                // On failure the transaction on _rwfpDal's operator is rolled back before the
                // Error result is returned.
                _rwfpDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增任务分配信息失败：" + ex.Message);
            }
        }

        public FunctionResult<string> CreateScjl(List<IDataItem> list)
        {
            // As in CreateRwfp, the schema, row and list mapping run before the try, so errors
            // there are thrown to the caller.
            DataTable dt = _rwfpDal.GetSchemaScjlb();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list, dt.Rows[0]);

            try
            {
                int scjlId = _rwfpDal.GetScjlId();
                dt.Rows[0]["scjlbID"] = Utilities.ToInt32(scjlId);

                // These columns are set after the list is applied, so a new record always starts
                // with sclc, scjl and sjzt at 0 and with sclx as the name of Sclx.随机抽取, whatever
                // the list held.
                dt.Rows[0]["sclc"] = 0;
                // scr_sf is copied explicitly from the list item of that name.
                dt.Rows[0]["scr_sf"] = DataUtility.GetDataItem(list, "scr_sf").ItemData;

                dt.Rows[0]["scjl"] = 0;
                dt.Rows[0]["sjzt"] = 0;
                dt.Rows[0]["sclx"] = Sclx.随机抽取.ToString();
                _rwfpDal.SubmitScjlb(dt);
                return new FunctionResult<string>() { Result = Utilities.ToString2(scjlId) };
            }
            catch (Exception ex)
            {
                _rwfpDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增审查记录信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除SGTSC_SCZY 表中的数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy"></param>
        /// <returns></returns>
        public FunctionResult<string> DeleteRwfp(string xmid, string xmsczy)
        {
            string str = "删除成功！";
            try
            {
                // Assignment rows are deleted before the scjlb rows with the same xmid and xmsczy.
                // If either delete throws, the catch rolls back and returns an Error result.
                _rwfpDal.DeleteRwfp(xmid, xmsczy);
                _rwfpDal.DeleteScjlb(xmid, xmsczy);
                return new FunctionResult<string>() { Result = str };
            }
            catch (Exception ex)
            {
                _rwfpDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "删除失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 根据工程类别和流程类型得到专业列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveSczy(int pageSize, int pageIndex, out int allRecordCount, string xmid, string gclb_com, string lslx)
        {
            allRecordCount = 0;
            // Sorted by OrderID; xmid, gclb_com and lslx are forwarded to the DAL unchanged.
            DataTable dt = _rwfpDal.RetrieveSczy(pageSize, pageIndex, " OrderID ", out allRecordCount, xmid, gclb_com, lslx);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 根据项目编号和专家专业查询项目的任务分配信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="scr_sf">0=初审专家；1=终审专家</param>
        /// <returns></returns>
        public DataTable ReadRwfpByKey(string xmid, string xmsczy_com, string scr_sf)
        {
            // Returns the raw DataTable, so DAL exceptions propagate to the caller instead of
            // becoming an Error result.
            return _rwfpDal.ReadRwfpByKey(xmid, xmsczy_com, scr_sf);
        }
        /// <summary>
        /// 根据项目编号查询项目的任务分配信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadRwfpByxmid(string xmid)
        {
            // Differs from ReadRwfpByXmid only in casing and return type, and each calls its own
            // DAL method, so picking the wrong one changes which query runs.
            return _rwfpDal.ReadRwfpByxmid(xmid);
        }
        /// <summary>
        /// 场景：客户端判断是否已抽取审查专家，如果已经存在，则提示客服确定是否重新重新审
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<bool> IsRwfpExist(string xmid)
        {
            // The DAL's boolean is wrapped unchanged; callers read Result for the answer.
            bool exsits = _rwfpDal.IsRwfpExist(xmid);
            return new FunctionResult<bool>() { Result = exsits };
        }

        /// <summary>
        /// 得到审查人员列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveScry(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            allRecordCount = 0;
            // Sorted by OrderID, with the total count returned through allRecordCount.
            DataTable dt = _rwfpDal.RetrieveScry(pageSize, pageIndex, " OrderID ", out allRecordCount, xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public DataTable ReadScryLxdh(string xmid)
        {
            return _rwfpDal.ReadScryLxdh(xmid);
        }
        /// <summary>
        /// Overload that also passes sclc to the DAL; both return the raw DataTable without
        /// catching errors.
        /// </summary>
        public DataTable ReadScryLxdh(string xmid, string sclc)
        {
            return _rwfpDal.ReadScryLxdh(xmid, sclc);
        }
        /// <summary>
        /// 使用范围：判断是否存在初始化或进行中的审查意见
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public FunctionResult<bool> ExistsScyj(string xmid, string xmsczy_com)
        {
            // The DAL's boolean is returned as Result; DAL exceptions are not caught here.
            return new FunctionResult<bool>() { Result = _rwfpDal.ExistsScyj(xmid, xmsczy_com) };
        }
    }
}
