/*
 * Provides the project business layer over two data-access objects, turning page requests into DAL
 * reads, paged searches, counts and writes, most of them wrapped in FunctionResult. Most write
 * methods follow one pattern: get a table (an empty schema or the existing row), copy form items
 * into row 0 with DataUtility.ToDataRow, set generated keys, stamps or states, then submit the
 * table back through the DAL. The constructor that takes a user fills WorkUser, whose LoginID and
 * UserName drive user-filtered queries and every stamp and log entry. UpdateXmxx with a process
 * step runs the state changes for saving, submitting, approving and returning a step, writing the
 * project row, the step row and a return record together.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Bigdesk8;
using Bigdesk8.Data;
using System.Security.Cryptography;
using System.Collections.Generic;
using SGTSC.Common;

namespace SGTSC.BLL
{
    /// <summary>
    /// Holds no state of its own beyond the acting user and the two DAL instances, so one instance
    /// per request is enough; each method reads or writes through the DAL immediately.
    /// </summary>
    public class Xmjs_BLL
    {
        /// <summary>
        /// Set only by the constructor that takes a user; the parameterless constructor leaves it
        /// null, so any method that reads WorkUser.LoginID, WorkUser.UserName or passes WorkUser on
        /// needs an instance built with a user.
        /// </summary>
        public AppUser WorkUser { get; set; }
        /// <summary>
        /// Handles every read and write except the step log; its database operators are assigned in
        /// the constructors before any method can use them.
        /// </summary>
        public SGTSC.DAL.Xmjs_DAL _xmjsDal = new SGTSC.DAL.Xmjs_DAL();
        /// <summary>
        /// Used only to append log entries in the step-based UpdateXmxx; it gets its own
        /// DatabaseOperator, separate from the one on _xmjsDal.
        /// </summary>
        private SGTSC.DAL.HospiceDAL _HospiceDAL = new SGTSC.DAL.HospiceDAL();

        /// <summary>
        /// Wires three operators into the project DAL (main, JSST and DX) and one into the log DAL,
        /// and keeps the user for filtering and stamping.
        /// </summary>
        public Xmjs_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            _xmjsDal.DB = new SGTSC.DAL.DatabaseOperator();
            _xmjsDal.DB_JSST = new SGTSC.DAL.DatabaseOperator_JSST();
            _xmjsDal.DB_DX = new SGTSC.DAL.DatabaseOperator_DX();

            _HospiceDAL.DB = new SGTSC.DAL.DatabaseOperator();
        }

        /// <summary>
        /// Assigns only the main and JSST operators to the project DAL, not DB_DX, and leaves
        /// WorkUser unset, so it suits calls that need neither the user nor DB_DX.
        /// </summary>
        public Xmjs_BLL()
        {
            _xmjsDal.DB = new SGTSC.DAL.DatabaseOperator();
            _xmjsDal.DB_JSST = new SGTSC.DAL.DatabaseOperator_JSST();

            _HospiceDAL.DB = new SGTSC.DAL.DatabaseOperator();
        }
        /// <summary>
        /// 读取单位事务登记配置文件
        /// </summary>
        /// <returns></returns>
        public DataTable ReadDwsjdj(string xmlbCode)
        {
            // Passes the category code through unchanged and returns the DAL table as is, with no
            // FunctionResult wrapper.
            return _xmjsDal.ReadDwsjdj(xmlbCode);
        }
        #region 个人事务的temp文件名称
        /// <summary>
        /// 个人事务的temp文件名称
        /// </summary>
        /// <param name="dtgcid"></param>
        /// <param name="sczy"></param>
        /// <param name="name"></param>
        /// <param name="sclcc"></param>
        /// <returns></returns>
        public string GetTzFileName(string dtgcid, string sczy, string name, string sclcc)
        {
            // Returns the DAL's name string directly; the four arguments go through in the same
            // order.
            return _xmjsDal.GetTzFileName(dtgcid, sczy, name, sclcc);
        }
        /// <summary>
        /// 个人事务的temp文件名称
        /// </summary>
        /// <param name="dtgcid"></param>
        /// <param name="sczy"></param>
        /// <param name="name"></param>
        /// <param name="sclcc"></param>
        /// <returns></returns>
        public string GetTzFileName2(string dtgcid, string sczy, string name, string sclcc)
        {
            // Takes the same arguments as GetTzFileName and differs only in calling the DAL's
            // second variant.
            return _xmjsDal.GetTzFileName2(dtgcid, sczy, name, sclcc);
        }
        #endregion
        #region 查询项目产生计算
        /// <summary>
        /// 查询项目产生计算
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmCsjsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            // allRecordCount must be assigned because it is an out parameter. It is then passed by
            // out and filled with the total row count. Results are sorted newest first on sc_bsrq.
            allRecordCount = 0;
            // Gives the DAL the whole WorkUser object, not just the login ID as RetrieveXmjsList
            // does. With no try block, any DAL exception reaches the caller instead of becoming a
            // failed result.
            DataTable resultTable = _xmjsDal.RetrieveXmCsjsList(this.WorkUser, condition, pageSize, pageIndex, "sc_bsrq desc", out allRecordCount, type);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }
        #endregion
        #region 查询项目建设
        /// <summary>
        /// 查询项目建设
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmjsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;
            // Filters by the login ID alone and sorts newest first on sc_csjsrq, the column
            // UpdateXmxx stamps when a step is submitted with "csjs" or "cszsjs".
            DataTable resultTable = _xmjsDal.RetrieveXmjsList(this.WorkUser.LoginID, condition, pageSize, pageIndex, "sc_csjsrq desc", out allRecordCount, type);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }
        #endregion
        #region 根据条件查询项目产生计算的条数
        /// <summary>
        /// 根据条件查询项目产生计算的条数
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<int> GetXmCsjsCount(List<IDataItem> condition, string type)
        {
            // Takes the same user object as RetrieveXmCsjsList, so with the same condition and
            // type the count lines up with that list's total.
            int count = _xmjsDal.GetXmCsjsCount(this.WorkUser, condition, type);
            return new FunctionResult<int>() { Result = count };
        }
        #endregion
        #region 根据条件查询项目建设的条数
        /// <summary>
        /// 根据条件查询项目建设的条数
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<int> GetXmjsCount(List<IDataItem> condition, string type)
        {
            // Filters by login ID, the same input RetrieveXmjsList uses, so the count lines up
            // with that list.
            int count = _xmjsDal.GetXmjsCount(this.WorkUser.LoginID, condition, type);
            return new FunctionResult<int>() { Result = count };
        }
        #endregion
        #region 判断本级项目编号是否存在
        /// <summary>
        /// 判断本级项目编号是否存在
        /// </summary>
        /// <returns></returns>
        public FunctionResult<bool> IsExistsBjbh(string bjbh, string xmid)
        {
            // Sends both the number and the project ID to the DAL check and wraps its boolean
            // without change.
            return new FunctionResult<bool>() { Result = _xmjsDal.IsExistsBjbh(bjbh, xmid) };
        }
        #endregion
        #region 生成项目编号
        /// <summary>
        /// 生成项目编号
        /// </summary>
        /// <param name="gclb">工程类别</param>
        /// <returns>项目编号</returns>
        public FunctionResult<string> GetBjbh(string gclb)
        {
            // The new number comes entirely from the DAL for the given category; nothing here
            // reserves it, so calling twice may return the same value until one is saved.
            return new FunctionResult<string>() { Result = _xmjsDal.GetBjbh(gclb) };
        }
        public FunctionResult<string> GetPKBjbh(string gclb)
        {
            // Same shape as GetBjbh but calls the DAL's PK generator for the category.
            return new FunctionResult<string>() { Result = _xmjsDal.GetPKBjbh(gclb) };
        }
        #endregion
        #region 获取项目单体信息
        /// <summary>
        /// 获取项目单体信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadDtxx(string xmid)
        {
            // Returns every single-building row the DAL finds for the project, unwrapped.
            return _xmjsDal.ReadDtxx(xmid);
        }
        #endregion
        #region 新增项目
        /// <summary>
        ///新增项目
        /// </summary>
        /// <param name="list">项目数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmxx(List<IDataItem> list)
        {
            // Starts from the DAL's empty project schema, so the new row has every column the save
            // expects.
            DataTable tb_mb = _xmjsDal.GetSchemaXmxx();

            // The row must be added before ToDataRow, because the copy and the key assignment
            // below both write through Rows[0].
            tb_mb.Rows.Add(tb_mb.NewRow());

            // Form items are copied first, so the generated xmid set below replaces any xmid value
            // the list carried.
            DataUtility.ToDataRow(list, tb_mb.Rows[0]);

            string xmid;
            try
            {
                // Fetching the ID inside the try means a failure to create it also ends in the
                // failed result below, not an exception.
                xmid = _xmjsDal.Getxmid();

                tb_mb.Rows[0]["xmid"] = xmid;
                _xmjsDal.submitChangeXmxx(tb_mb);

                // On success the caller gets the new project ID, which it needs for the later
                // building, contract and step calls.
                return new FunctionResult<string>() { Result = xmid };
            }
            catch (Exception exp)
            {
                // On any exception from ID creation or the submit, RollbackTransaction is called
                // on the DAL's main operator before the failure is reported with the exception
                // message.
                _xmjsDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Faild, "新增项目信息失败：" + exp.Message);
            }
        }
        #endregion
        #region 修改项目施工流程
        /// <summary>
        /// 修改项目
        /// </summary>
        /// <param name="xmid">项目GUID</param>
        /// <param name="sclc">施工流程</param>
        /// <param name="list">项目数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            // Everything runs in one try, so a missing project or step row (Rows[0] on an empty
            // table throws), a non-numeric sclc reaching Convert.ToInt32, or a failed submit all
            // return a Faild result with the exception message.
            try
            {
                //读取表
                DataTable tb_mb = _xmjsDal.ReadOnlyXmxx(xmid);
                // Reads only the step row for this project and step number; the row-0 writes below
                // need this to return at least one row.
                DataTable tb_scgl = _xmjsDal.ReadOnlySclc(xmid, sclc);

                // The same form items go into both the project row and the step row before any
                // state is set, so the action branches below override any form value for the
                // columns they assign.
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                DataUtility.ToDataRow(list, tb_scgl.Rows[0]);

                //拒绝时发往的表
                DataTable tb_dhscgl = ReadScglPostBack();

                #region 根据操作类型设置相应的状态
                // An unrecognised czlx matches no case and falls through, so the rows are still
                // saved with the form values and the bjbh handling below, but no state changes and
                // no log entry is written.
                switch (czlx)
                {
                    // "save" only logs an update; it changes no state or date column, so the step
                    // keeps its state.
                    case "save":
                        // Convert.ToInt32 throws on a non-numeric sclc, and the catch then turns
                        // that into a failed result before anything is saved.
                        _HospiceDAL.AppendLog(Operation.update.ToString(), SystemName.BeianManage.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.BeforeReview.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);

                        break;
                    // "csjs" submits the first stage: log entry, exemption check, then the step
                    // moves to dsh with the first-stage date and handler.
                    case "csjs":
                        _HospiceDAL.AppendLog(Operation.submit.ToString(), SystemName.BeianManage.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.BeforeReview.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);

                        //是否减免
                        if (tb_mb.Rows[0]["Isexempt"].ToString() == "1")
                        {
                            // The test is on the text form, so only a stored "1" sets the value;
                            // DBNull becomes "" and leaves yh_sjzt untouched.
                            tb_mb.Rows[0]["yh_sjzt"] = -50;
                        }
                        tb_scgl.Rows[0]["DataState"] = XmDataState.dsh;
                        // Dates are stored as DateTime.Now.ToString(), so the column gets text in
                        // the server's current culture format.
                        tb_scgl.Rows[0]["sc_csjsrq"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["csjs_jbr"] = WorkUser.LoginID;
                        break;
                    // "cszsjs" does both stages in one step and moves the step straight to tysh,
                    // always stamping the second-stage date and handler.
                    case "cszsjs":
                        _HospiceDAL.AppendLog(Operation.submit.ToString(), SystemName.BeianManage.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.BeforeReview.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);

                        tb_scgl.Rows[0]["DataState"] = XmDataState.tysh;

                        // The first-stage stamps are written only when Isexempt is exactly "0"; a
                        // null or empty value matches neither this branch nor the "1" test in
                        // "csjs", so no first-stage stamp is written.
                        if (tb_mb.Rows[0]["Isexempt"].ToString() == "0")
                        {
                            tb_scgl.Rows[0]["sc_csjsrq"] = DateTime.Now.ToString();
                            tb_scgl.Rows[0]["csjs_jbr"] = WorkUser.LoginID;
                        }

                        tb_scgl.Rows[0]["sc_jsrq"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["js_jbr"] = WorkUser.LoginID;

                        break;

                    // "js" approves the second stage alone and leaves the first-stage stamps as
                    // they were.
                    case "js":
                        _HospiceDAL.AppendLog(Operation.submit.ToString(), SystemName.BeianManage.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.BeforeReview.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);

                        tb_scgl.Rows[0]["DataState"] = XmDataState.tysh;
                        tb_scgl.Rows[0]["sc_jsrq"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["js_jbr"] = WorkUser.LoginID;
                        break;
                    // "ddh" returns the step at the first stage; unlike the other submit and
                    // return cases it writes no log entry.
                    case "ddh":
                        tb_scgl.Rows[0]["DataState"] = XmDataState.csDDH;
                        tb_scgl.Rows[0]["CsPostBackDate"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["csjs_jbr"] = WorkUser.LoginID;

                        // Writes go through Rows[0], which is the row just added only while
                        // ReadScglPostBack returned an empty table.
                        tb_dhscgl.Rows.Add(tb_dhscgl.NewRow());

                        // Each return record gets its own LogID from the DAL before the fields are
                        // filled.
                        tb_dhscgl.Rows[0]["LogID"] = _xmjsDal.GetRecID();
                        tb_dhscgl.Rows[0]["xmid"] = xmid;
                        tb_dhscgl.Rows[0]["sclc"] = sclc;
                        // This case reads the reason from the item named CsPostBackReason, while
                        // the other return cases read PostBackReason; the cast assumes GetDataItem
                        // finds an IShowDataItem under that name.
                        tb_dhscgl.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "CsPostBackReason")).ItemData;
                        tb_dhscgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        // The return record stores the display name, while the step row's handler
                        // columns store the login ID.
                        tb_dhscgl.Rows[0]["jbr"] = WorkUser.UserName;
                        tb_dhscgl.Rows[0]["dhlx"] = "CSDH";

                        break;
                    // "zsdh" returns the step at the second stage without a log entry; it also
                    // stamps the first-stage return date when the project is not exempt.
                    case "zsdh":
                        tb_scgl.Rows[0]["DataState"] = XmDataState.jsDDH;

                        if (tb_mb.Rows[0]["Isexempt"].ToString() == "0")
                        {
                            tb_scgl.Rows[0]["CsPostBackDate"] = DateTime.Now.ToString();
                            tb_scgl.Rows[0]["csjs_jbr"] = WorkUser.LoginID;
                        }

                        tb_scgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["js_jbr"] = WorkUser.LoginID;

                        // For step "0" the number is cleared, so the normalisation below works on
                        // an empty string and Isjsfwxm ends up 0.
                        if (sclc == "0")
                        {
                            tb_mb.Rows[0]["bjbh"] = string.Empty;
                        }
                        // Any step above zero has its step record deleted right away through
                        // DeleteScjlb, which catches its own exceptions and returns a result this
                        // code does not check.
                        if (Utilities.ToInt32(sclc) > 0)
                        {
                            // The delete runs at once, before the three submits at the end of the
                            // method, so it has already taken effect if one of them later throws.
                            DeleteScjlb(xmid, sclc);
                        }

                        tb_dhscgl.Rows.Add(tb_dhscgl.NewRow());

                        tb_dhscgl.Rows[0]["LogID"] = _xmjsDal.GetRecID();
                        tb_dhscgl.Rows[0]["xmid"] = xmid;
                        tb_dhscgl.Rows[0]["sclc"] = sclc;
                        tb_dhscgl.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "PostBackReason")).ItemData;
                        tb_dhscgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_dhscgl.Rows[0]["jbr"] = WorkUser.UserName;
                        // The tag on the return record is the only field that tells the return
                        // kinds apart in the table; this case and "dh" both write "JSDW".
                        tb_dhscgl.Rows[0]["dhlx"] = "JSDW";

                        break;
                    // "dh" has the same effects as "zsdh" except that it writes a log entry, skips
                    // the exemption check and never touches the first-stage return columns.
                    case "dh":
                        _HospiceDAL.AppendLog(Operation.submit.ToString(), SystemName.BeianManage.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.BeforeReview.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);

                        tb_scgl.Rows[0]["DataState"] = XmDataState.jsDDH;
                        tb_scgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["js_jbr"] = WorkUser.LoginID;
                        if (sclc == "0")
                        {
                            tb_mb.Rows[0]["bjbh"] = string.Empty;
                        }
                        if (Utilities.ToInt32(sclc) > 0)
                        {
                            DeleteScjlb(xmid, sclc);
                        }

                        tb_dhscgl.Rows.Add(tb_dhscgl.NewRow());

                        tb_dhscgl.Rows[0]["LogID"] = _xmjsDal.GetRecID();
                        tb_dhscgl.Rows[0]["xmid"] = xmid;
                        tb_dhscgl.Rows[0]["sclc"] = sclc;
                        tb_dhscgl.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "PostBackReason")).ItemData;
                        tb_dhscgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_dhscgl.Rows[0]["jbr"] = WorkUser.UserName;
                        tb_dhscgl.Rows[0]["dhlx"] = "JSDW";

                        break;
                    // "dhsj" logs, moves the step to csJDDH and stamps the first-stage handler;
                    // unlike "dh" it leaves the number alone even for step "0".
                    case "dhsj":
                        _HospiceDAL.AppendLog(Operation.submit.ToString(), SystemName.BeianManage.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.BeforeReview.ToString(), "", this.WorkUser.LoginID, this.WorkUser.UserName);

                        tb_scgl.Rows[0]["DataState"] = XmDataState.csJDDH;
                        tb_scgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["csjs_jbr"] = WorkUser.LoginID;
                        if (Utilities.ToInt32(sclc) > 0)
                        {
                            DeleteScjlb(xmid, sclc);
                        }

                        tb_dhscgl.Rows.Add(tb_dhscgl.NewRow());

                        tb_dhscgl.Rows[0]["LogID"] = _xmjsDal.GetRecID();
                        tb_dhscgl.Rows[0]["xmid"] = xmid;
                        tb_dhscgl.Rows[0]["sclc"] = sclc;
                        tb_dhscgl.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "PostBackReason")).ItemData;
                        tb_dhscgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_dhscgl.Rows[0]["jbr"] = WorkUser.UserName;
                        tb_dhscgl.Rows[0]["dhlx"] = "SJDW";

                        break;
                    // "qryh" only sets the project's yh_sjzt column to 50; the step state, dates
                    // and log are untouched.
                    case "qryh":
                        tb_mb.Rows[0]["yh_sjzt"] = 50;
                        break;
                    // "tzhydh" returns the step like "dh" but also stamps the notice-check date,
                    // handler and a check state, stored as the string "-50", and tags the record
                    // "TZHYDH".
                    case "tzhydh":
                        tb_scgl.Rows[0]["DataState"] = XmDataState.jsDDH;
                        tb_scgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["js_jbr"] = WorkUser.LoginID;
                        tb_scgl.Rows[0]["TzxxVerifyDateTime"] = DateTime.Now.ToString();
                        tb_scgl.Rows[0]["TzxxVerifyJBR"] = WorkUser.LoginID;
                        tb_scgl.Rows[0]["TzxxVerifyState"] = "-50";
                        if (sclc == "0")
                        {
                            tb_mb.Rows[0]["bjbh"] = string.Empty;
                        }
                        if (Utilities.ToInt32(sclc) > 0)
                        {
                            DeleteScjlb(xmid, sclc);
                        }

                        tb_dhscgl.Rows.Add(tb_dhscgl.NewRow());

                        tb_dhscgl.Rows[0]["LogID"] = _xmjsDal.GetRecID();
                        tb_dhscgl.Rows[0]["xmid"] = xmid;
                        tb_dhscgl.Rows[0]["sclc"] = sclc;
                        tb_dhscgl.Rows[0]["PostBackReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "PostBackReason")).ItemData;
                        tb_dhscgl.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        tb_dhscgl.Rows[0]["jbr"] = WorkUser.UserName;
                        tb_dhscgl.Rows[0]["dhlx"] = "TZHYDH";

                        break;

                }
                #endregion

                //如果项目表中的Bjbh_guid为空，设为项目管理表中的xmid
                if (string.IsNullOrEmpty(tb_mb.Rows[0]["bjbh_guid"].ToString()))
                {
                    tb_mb.Rows[0]["bjbh_guid"] = xmid;
                }

                //将本级编号中的中文全角括号替换成英文括号
                string bjbh = tb_mb.Rows[0]["bjbh"].ToString().ToUpper();
                if (sclc == "0")
                {
                    bjbh = bjbh.Replace("（", "(").Replace("）", ")");
                }
                tb_mb.Rows[0]["bjbh"] = bjbh;
                // All four spellings are checked because steps other than "0" keep full-width
                // brackets. Both examples above set Isjsfwxm to 1, and the upper-casing lets a
                // lower-case "fa" match.
                if (bjbh.Contains("（FA）") || bjbh.Contains("（FB）") || bjbh.Contains("(FA)") || bjbh.Contains("(FB)"))
                {
                    tb_mb.Rows[0]["Isjsfwxm"] = 1;
                }
                else
                {
                    tb_mb.Rows[0]["Isjsfwxm"] = 0;
                }
                //更新表
                _xmjsDal.submitChangeXmxx(tb_mb);
                _xmjsDal.submitChangeSclc(tb_scgl);
                _xmjsDal.submitChangePostBack(tb_dhscgl);


                // Callers check Result against this exact literal, which the other update methods
                // here also return.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "更新项目信息失败：" + exp.Message);
            }
        }
        #endregion
        #region 修改项目
        /// <summary>
        /// 修改项目
        /// </summary>
        /// <param name="xmid">项目GUID</param>
        /// <param name="list">项目数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list, string czlx)
        {
            // Same try-wrapped pattern as the step-based overload: any failure, including a
            // missing project row, comes back as a Faild result.
            try
            {
                //读取表
                DataTable tb_mb = _xmjsDal.ReadOnlyXmxx(xmid);
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                // Only "bgdq" does extra work; every other value takes the default branch and just
                // saves the form values.
                switch (czlx)
                {
                    case "bgdq":
                        // The reason is read straight from the list item, so it must exist as an
                        // IShowDataItem named BgdqReason.
                        tb_mb.Rows[0]["BgdqReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "BgdqReason")).ItemData;
                        tb_mb.Rows[0]["Bgdqczr"] = WorkUser.LoginID;
                        // Unlike the step-based overload, this date is stored as a DateTime value,
                        // not text.
                        tb_mb.Rows[0]["BgdqDate"] = System.DateTime.Now;
                        string ssqx_com = tb_mb.Rows[0]["ssqx_com"].ToString();
                        //如果是本级的项目，修改实施结果
                        if (ssqx_com == Utilities.ToInt32(BeAnDengJi.Chengdushi).ToString())
                        {
                            tb_mb.Rows[0]["xmssjg"] = "1";
                        }
                        else
                        {
                            tb_mb.Rows[0]["xmssjg"] = "0";
                        }
                        break;
                    default:
                        break;
                }

                // Only the project table is written here; no step row or return record is
                // involved.
                _xmjsDal.submitChangeXmxx(tb_mb);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "更新项目信息失败：" + exp.Message);
            }
        }
        #endregion
        #region 读取工序
        /// <summary>
        /// 读取单个项目施工流程列表
        /// </summary>
        public DataTable ReadOnlySclc(string xmid)
        {
            // Returns all step rows of the project, unlike the DAL's two-argument ReadOnlySclc
            // used by UpdateXmxx, which returns the row for one step.
            return _xmjsDal.ReadOnlySclc(xmid);
        }
        #endregion
        #region  读取施工管理拒绝表
        /// <summary>
        /// 读取施工管理拒绝表
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScglPostBack()
        {
            // With no arguments this gives the table UpdateXmxx adds return records to; the
            // overloads below filter by project.
            return _xmjsDal.ReadScglPostBack();
        }
        /// <summary>
        /// 读取拒绝文件
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sfcs"></param>
        /// <returns></returns>
        public DataTable JsdwReadPostBack(string xmid, bool sfcs)
        {
            // The project ID and the boolean flag go through unchanged; this method does no
            // filtering of its own.
            return _xmjsDal.JsdwReadPostBack(xmid, sfcs);
        }

    
        public DataTable JsdwReadFsPostBack(string xmid, string sclc)
        {
            // Filters by a step string, unlike the flag-based readers around it.
            return _xmjsDal.JsdwReadFsPostBack(xmid, sclc);
        }

        /// <summary>
        /// 读取施工管理拒绝表
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sfcs"></param>
        /// <returns></returns>
        public DataTable ReadScglPostBack(string xmid, bool sfcs)
        {
            // Differs from the parameterless overload in that the DAL filters by project and the
            // sfcs flag.
            return _xmjsDal.ReadScglPostBack(xmid, sfcs);
        }

        /// <summary>
        /// 读取拒绝的产生计算
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sfcs"></param>
        /// <returns></returns>
        public DataTable ReadScglCsPostBack(string xmid, bool sfcs)
        {
            // Another flag-filtered reader; which return kinds it shows is decided by the DAL
            // method, not here.
            return _xmjsDal.ReadScglCsPostBack(xmid, sfcs);
        }
        public DataTable ReadScglPostBackSJ(string xmid, bool sfcs)
        {
            // Same arguments as ReadScglCsPostBack, routed to the DAL's SJ variant.
            return _xmjsDal.ReadScglPostBackSJ(xmid, sfcs);
        }

        /// <summary>
        /// 读取施工拒绝表
        /// </summary>
        public DataTable ReadScglFsPostBack(string xmid, bool sfcs)
        {
            // Flag-filtered reader routed to the DAL's Fs variant.
            return _xmjsDal.ReadScglFsPostBack(xmid, sfcs);
        }
        /// <summary>
        /// 读取通知书核验被拒绝的表
        /// </summary>
        public DataTable ReadTzxxVerifyPostBack(string xmid)
        {
            // Takes only the project ID; it is the reader that matches the "tzhydh" return case.
            return _xmjsDal.ReadTzxxVerifyPostBack(xmid);
        }
        #endregion
        #region 获取预计回复时间
        /// <summary>
        /// 获取预计回复时间
        /// </summary>
        /// <returns></returns>
        private DateTime GetResultTime(DateTime dt, int n)
        {
            // Counts n weekdays forward from dt, ignoring any holiday. Example: from a Friday with
            // n = 1, the day after is Saturday, so the inner loop steps through Sunday to Monday;
            // with n = 2 the result is Tuesday.
            DateTime result = dt;
            // The post-decrement runs the body exactly n times for positive n; for zero or a
            // negative n the date comes back unchanged, even when it falls on a weekend.
            while (n-- > 0)
            {
                result = result.AddDays(1);
                // Each added day is pushed past Saturday and Sunday before it counts, so the
                // result is never a weekend day when n is positive.
                while ((result.DayOfWeek == DayOfWeek.Saturday) || (result.DayOfWeek == DayOfWeek.Sunday))
                {
                    result = result.AddDays(1);
                }
            }

            return result;
        }
        #endregion
        #region 删除项目
        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="xmid">项目编号</param>
        /// <returns></returns>
        public FunctionResult DeleteXmxx(string xmid)
        {
            try
            {
                // All deletion logic is in the DAL; this wrapper only turns an exception into a
                // failed result.
                _xmjsDal.DeleteXmxx(xmid);
            }
            catch (Exception exp)
            {
                return new FunctionResult(FunctionResultStatus.Faild, "删除失败：" + exp.Message);
            }

            // A default FunctionResult is returned on success; callers tell the cases apart by its
            // status.
            return new FunctionResult();
        }
        #endregion
        #region 删除项目编号流程
        /// <summary>
        /// 删除项目编号流程
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public FunctionResult DeleteScjlb(string xmid, string sclc)
        {
            try
            {
                // Also called by UpdateXmxx when a step above zero is returned; its failure result
                // is ignored there.
                _xmjsDal.DeleteScjlb(xmid, sclc);
            }
            catch (Exception exp)
            {
                return new FunctionResult(FunctionResultStatus.Faild, "删除失败：" + exp.Message);
            }

            return new FunctionResult();
        }
        #endregion

        #region 项目备案信息
        /// <summary>
        /// 更新项目备案信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx_Wsbsxx(string xmid, List<IDataItem> list, string czlx)
        {
            // Reads both the project row and the project's contract rows up front, so the contract
            // table is ready whether or not the action changes it.
            try
            {
                //读取表
                DataTable tb_mb = _xmjsDal.ReadOnlyXmxx(xmid);
                DataTable tb_htba = _xmjsDal.ReadHtbaByXmid(xmid);
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                // Any czlx other than "sh" or "tj" saves only the form values, with no stamp or
                // state change.
                switch (czlx)
                {
                    // "sh" stamps the handler login and date and sets the state column to -40.
                    case "sh":
                        tb_mb.Rows[0]["wsbsxx_jbr"] = WorkUser.LoginID;
                        tb_mb.Rows[0]["wsbsxx_shrq"] = DateTime.Now.ToString();
                        tb_mb.Rows[0]["wsbsxx_sjzt"] = -40;
                        break;
                    // "tj" stamps the submit date, sets the state column to 100 and copies the
                    // project number onto the first contract row.
                    case "tj":
                        tb_mb.Rows[0]["wsbsxx_wsrq"] = DateTime.Now.ToString();
                        tb_mb.Rows[0]["wsbsxx_sjzt"] = 100;
                        if (tb_htba.Rows.Count > 0)
                        {
                            // PrjNum is read after the form copy, so a PrjNum in the list wins
                            // over the stored value; only the first contract row is updated even
                            // when the project has several.
                            tb_htba.Rows[0]["XMNum"] = Utilities.ToString2(tb_mb.Rows[0]["PrjNum"]);
                        }
                        break;
                }

                _xmjsDal.submitChangeXmxx(tb_mb);
                // The contract table is submitted whenever it has rows, including for "sh", where
                // it is unchanged.
                if (tb_htba.Rows.Count > 0)
                {
                    _xmjsDal.SubmitXmHtba(tb_htba);
                }
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "更新信息失败：" + exp.Message);
            }
        }
        #endregion
        #region 项目综合查询
        /// <summary>
        /// 读取项目的信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            // Single-argument overload; the two-argument one below also filters by step.
            return _xmjsDal.ReadXmxx(xmid);
        }
        //读取项目备案流程表
        public DataTable ReadXmxx(string xmid, string sclc)
        {
            // Adds the step filter to the project read; the shape of the result is set by the DAL.
            return _xmjsDal.ReadXmxx(xmid, sclc);
        }
        #endregion
        #region 企业选择
        /// <summary>
        /// 查询施工企业
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveKcsjqyList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Company search sorted by qyid, with no user filter passed.
            DataTable resultTable = _xmjsDal.RetrieveKcsjqyList(condition, pageSize, pageIndex, "qyid", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }
        /// <summary>
        /// 查询建设单位企业
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveJsdwqy(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // The out value is passed straight to the DAL, which must assign it; results are
            // sorted by qyID, descending.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.RetrieveJsdwqy(condition, pageSize, pageIndex, " qyID desc ", out allRecordCount) };
        }
        #endregion

        #region 勘察设计企业,含入围库中标企业
        /// <summary>
        /// 查询入围库
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveKcxm(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string xmxzfw)
        {
            // Passes the whole user and a range string to the DAL, sorted by xmid descending.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.RetrieveKcxm(this.WorkUser, condition, pageSize, pageIndex, " xmid desc ", out allRecordCount, xmxzfw) };
        }

        #endregion
        #region 并联审批，含入围库中标企业
        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveBscl(int pageSize, int pageIndex, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            // Paged list sorted by zllx and then xh; category, type, district and version go
            // through unchanged.
            return new FunctionResult<DataTable>() { 
                Result = _xmjsDal.RetrieveBscl(this.WorkUser, pageSize, pageIndex, " zllx,xh asc ", out allRecordCount, gclb, lslx, ssqx, version) 
            };
        }

        public FunctionResult<DataTable> RetrieveBscl_New(int pageSize, int pageIndex, out int allRecordCount, string gclb, string lslx, string ssqx, string version)
        {
            // Same arguments and sort as RetrieveBscl, routed to the DAL's newer query.
            return new FunctionResult<DataTable>() { 
                Result = _xmjsDal.RetrieveBscl_New(this.WorkUser, pageSize, pageIndex, " zllx,xh asc ", out allRecordCount, gclb, lslx, ssqx, version) };
        }
        #endregion
        #region 并联审批基本信息
        public DataTable ReadBsclByXmid(string xmid)
        {
            // Returns all rows for the project; UpdateJscl instead reads the row for one item
            // code.
            return _xmjsDal.ReadBsclByXmid(xmid);
        }

        /// <summary>
        /// Updates the row for this project and item code if it exists, and otherwise inserts a new
        /// row built only from the list.
        /// </summary>
        public FunctionResult<string> UpdateJscl(string xmid, string bscl_com, List<IDataItem> list)
        {
            string resStr = "";
            try
            {
                DataTable table_main = _xmjsDal.ReadBsclByXmid_Bscl(xmid, bscl_com);
                if (table_main.Rows.Count > 0)
                {
                    // An existing row keeps its keys and only the form values are copied over it.
                    DataUtility.ToDataRow(list, table_main.Rows[0]);
                }
                else
                {
                    // The new row gets no key set here, so the list must carry the project and
                    // item columns for the row to be found by ReadBsclByXmid_Bscl next time.
                    DataRow dr = table_main.NewRow();
                    DataUtility.ToDataRow(list, dr);
                    table_main.Rows.Add(dr);
                }

                _xmjsDal.SubmitJscl(table_main);
                resStr = "sucess";
            }
            catch (Exception exp)
            {
                // A failure comes back as the exception message in Result with no failure status,
                // so callers must compare Result with the success literal to find out what
                // happened.
                resStr = exp.Message;
            }
            return new FunctionResult<string>() { Result = resStr };
        }
        #endregion
        #region 单体信息
        public FunctionResult<DataTable> RetrieveXmdtgc(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Paged building list for one project, sorted by dtgcID ascending.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.RetrieveXmdtgc(pageSize, pageIndex, " dtgcID asc ", out allRecordCount, xmid) };
        }
        /// <summary>
        /// 新增单体工程
        /// </summary>
        /// <param name="list">单体工程数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmDtgc(string xmid, List<IDataItem> list)
        {
            string dtgcID = string.Empty;
            try
            {
                // New building rows start from the DAL schema, as in CreateXmxx.
                DataTable tb = _xmjsDal.GetSchemaXmDtgc();

                tb.Rows.Add(tb.NewRow());
                DataUtility.ToDataRow(list, tb.Rows[0]);

                // The project link and generated ID are set after the form copy, so list items
                // with those names cannot override them.
                tb.Rows[0]["xmid"] = xmid;
                //生成单体工程ID
                tb.Rows[0]["dtgcID"] = _xmjsDal.GetXmDtgcID();
                //更新
                _xmjsDal.SubmitXmDtgc(tb);
                // Returns the new building ID as text through Utilities.ToString2 so the caller
                // can open the record it just created.
                return new FunctionResult<string> { Result = Utilities.ToString2(tb.Rows[0]["dtgcID"]) };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "新增项目单体工程信息失败：" + exp.Message);
            }
        }

        /// <summary>
        /// 更新单体工程
        /// </summary>
        /// <param name="dtgcid">单体工程ID</param>
        /// <param name="list">单体工程数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmDtgc(string dtgcid, List<IDataItem> list)
        {
            string state = string.Empty;
            try
            {
                //读取表
                DataTable tb = _xmjsDal.ReadXmdtgc(dtgcid);

                // Needs ReadXmdtgc to return a row; an unknown ID throws on Rows[0], and the catch
                // turns that into a failed result.
                DataUtility.ToDataRow(list, tb.Rows[0]);
                //更新
                _xmjsDal.SubmitXmDtgc(tb);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "更新项目单体工程信息失败：" + exp.Message);
            }
        }

        /// <summary>
        /// 删除单体工程
        /// </summary>
        /// <param name="dtgcid"></param>
        public void DeleteXmDtgc(string dtgcid)
        {
            // No try block here, so DAL exceptions reach the caller.
            _xmjsDal.DeleteXmDtgc(dtgcid);
        }

        /// <summary>
        /// 读取单体信息
        /// </summary>
        /// <param name="dtgcID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmDtgc(string dtgcID)
        {
            // Returns the same table UpdateXmDtgc edits, wrapped for the caller.
            DataTable resultTable = _xmjsDal.ReadXmdtgc(dtgcID);

            return new FunctionResult<DataTable>() { Result = resultTable };
        }
        /// <summary>
        /// 读取单体信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmdtgcByXmid(string xmid)
        {
            // All buildings of one project, wrapped in FunctionResult.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.ReadXmdtgcByXmid(xmid) };
        }

        public DataTable ReadXmdtgcForView(string dtgcID)
        {
            // View-oriented read by building ID, returned without a wrapper.
            DataTable resultTable = _xmjsDal.ReadXmdtgcForView(dtgcID);

            return resultTable;
        }
        #endregion
        #region 合同备案
        /// <summary>
        /// 读取合同备案表信息
        /// </summary>
        /// <param name="htbaRecId">合同备案记录ID</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadHtbaByID(string htbaRecId)
        {
            // Returns the contract rows for one record ID; UpdateXmHtba edits row 0 of the same
            // read.
            DataTable resultTable = _xmjsDal.ReadHtbaByID(htbaRecId);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }

        /// <summary>
        /// 新增合同备案
        /// </summary>
        /// <param name="list">项目合同备案数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmHtba(string xmid, List<IDataItem> list)
        {
            string htba_id = string.Empty;
            try
            {
                // Same new-row pattern: schema, one added row, then the form copy.
                DataTable tb_mb = _xmjsDal.GetSchemaXmHtba();

                tb_mb.Rows.Add(tb_mb.NewRow());
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                //设置ZZJGDM为""
                if (string.IsNullOrEmpty(((IShowDataItem)DataUtility.GetDataItem(list, "ZZJGDM")).ItemData))
                {
                    tb_mb.Rows[0]["ZZJGDM"] = "";
                }

                //父表
                tb_mb.Rows[0]["RecID"] = _xmjsDal.GetXmhtbaID();
                tb_mb.Rows[0]["HTBAID"] = Guid.NewGuid();
                tb_mb.Rows[0]["XMGuid"] = xmid;
                //更新
                _xmjsDal.SubmitXmHtba(tb_mb);

                // The caller receives RecID, not HTBAID; the majors and project-lead reads key on
                // HTBAID, so callers needing that value have to read the row back.
                return new FunctionResult<string> { Result = Utilities.ToString2(tb_mb.Rows[0]["RecID"]) };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "新增项目单体工程信息失败：" + exp.Message);
            }
        }

        /// <summary>
        /// 更新合同备案
        /// </summary>
        /// <param name="recId">合同备案记录ID</param>
        /// <param name="list">单位表数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmHtba(string recId, List<IDataItem> list)
        {
            string state = string.Empty;
            try
            {
                //读取表
                DataTable tb_mb = _xmjsDal.ReadHtbaByID(recId);

                // The stored row is overwritten with the form items, and ZZJGDM gets the same
                // empty-string rule as in CreateXmHtba.
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                //设置ZZJGDM为""
                if (string.IsNullOrEmpty(((IShowDataItem)DataUtility.GetDataItem(list, "ZZJGDM")).ItemData))
                {
                    tb_mb.Rows[0]["ZZJGDM"] = "";
                }
                //更新
                _xmjsDal.SubmitXmHtba(tb_mb);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "更新项目合同备案信息失败：" + exp.Message);
            }
        }
        /// <summary>
        ///合同备案查询
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmlb">项目类别</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveHtba(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string xmlb)
        {
            // Passes the whole user and a category, sorted by OperateDate descending.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.RetrieveHtba(this.WorkUser, condition, pageSize, pageIndex, " OperateDate desc ", out allRecordCount, xmlb) };
        }
        /// <summary>
        /// 项目合同备案查询
        /// </summary>
        /// <param name="pageSize">每页显示记录数</param>
        /// <param name="pageIndex">当前页数</param>
        /// <param name="allRecordCount">输出查询出的记录数</param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmHtba(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Paged contract list for one project, sorted by RecID descending.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.RetrieveXmHtba(this.WorkUser, pageSize, pageIndex, " RecID desc ", out allRecordCount, xmid) };
        }

        /// <summary>
        /// 删除合同登记
        /// </summary>
        /// <param name="recid"></param>
        public void DeleteXmHtba(string recid)
        {
            // Deletes only the contract row; the overload below also removes the majors linked to
            // it.
            _xmjsDal.DeleteXmHtba(recid);
        }

        /// <summary>
        /// 删除合同登记 同时删除合同下关联的专业
        /// </summary>
        /// <param name="recid"></param>
        public FunctionResult DeleteXmHtba(string recid, string xmid, string htbaID)
        {
            // The contract row is deleted first; if the second delete then throws, the contract is
            // already gone while the result reports failure.
            try
            {
                _xmjsDal.DeleteXmHtba(recid);
                _xmjsDal.DeleteZyByHtba(xmid, htbaID);
            }
            catch (Exception exp)
            {
                return new FunctionResult(FunctionResultStatus.Faild, "删除失败：" + exp.Message);
            }

            return new FunctionResult();
        }
        /// <summary>
        /// 查询项目负责人
        /// </summary>
        /// <param name="htbaID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetXmfzr(string htbaID)
        {
            // Looks up project leads by the contract's HTBAID, not its RecID.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.GetXmfzr(htbaID) };

        }
        public FunctionResult<DataTable> GetXmfzr2DDL(string htbaID)
        {
            // Same key as GetXmfzr, routed to the DAL query for drop-down lists.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.GetXmfzr2DDL(htbaID) };
        }
        #endregion
        #region 参审专业
        public FunctionResult<DataTable> ReadXmZyb(string XMGuid, string htbaID, string gclb_com, string gczlb_com)
        {
            // Reads majors for the project and contract, narrowed by the two category codes.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.ReadXmZyb(XMGuid, htbaID, gclb_com, gczlb_com) };
        }
        public DataTable ReadXmfzrcszy()
        {
            // Takes no filter; the rows are whatever the DAL query returns.
            return _xmjsDal.ReadXmfzrcszy();
        }
        #endregion
        #region 合同备案专业
        /// <summary>
        /// 读取合同备案专业信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadHtbaZy(string XMGuid, string htbaID, string zybh)
        {
            // The three values together identify a major-contract link, and UpdateXmHtba(list)
            // relies on them to find row 0.
            DataTable resultTable = _xmjsDal.ReadHtbaZy(XMGuid, htbaID, zybh);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }

        /// <summary>
        /// 新增合同备案专业
        /// </summary>
        /// <param name="list">合同备案专业数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> CreateXmHtbaZy(List<IDataItem> list)
        {
            string htba_id = string.Empty;
            try
            {
                // Starts a new link row from the relation table schema.
                DataTable tb_mb = _xmjsDal.GetSchemaSGTSC_XmZy_Relation();

                tb_mb.Rows.Add(tb_mb.NewRow());
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                //主键ID
                tb_mb.Rows[0]["ItemID"] = _xmjsDal.GetSGTSC_XmZy_RelationID();

                _xmjsDal.submitChangeSGTSC_XmZy_Relation(tb_mb);

                return new FunctionResult<string> { Result = Utilities.ToString2(tb_mb.Rows[0]["ItemID"]) };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "新增专业信息失败：" + exp.Message);
            }
        }

        /// <summary>
        /// 更新合同备案专业
        /// </summary>
        ///  <param name="list">项目合同备案数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmHtba(List<IDataItem> list)
        {
            // This overload edits the major-relation table, not the contract table, and is told
            // apart from UpdateXmHtba(recId, list) only by its single parameter.
            string state = string.Empty;
            try
            {

                //读取表
                DataTable tb_mb = _xmjsDal.ReadHtbaZy(Utilities.ToString2(((IShowDataItem)DataUtility.GetDataItem(list, "XMGuid")).ItemData)
                        , Utilities.ToString2(((IShowDataItem)DataUtility.GetDataItem(list, "HTBAID")).ItemData)
                         , Utilities.ToString2(((IShowDataItem)DataUtility.GetDataItem(list, "ZYBH")).ItemData));
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                _xmjsDal.submitChangeSGTSC_XmZy_Relation(tb_mb);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "更新项专业信息失败：" + exp.Message);
            }
        }
        /// <summary>
        /// 判断项目是否已存在该政审专业
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="htbaid"></param>
        /// <param name="zybh"></param>
        /// <returns></returns>
        public FunctionResult<bool> ExsitsSGTSC_XmZy_Relation(string xmid, string htbaid, string zybh)
        {
            // The three keys match those of ReadHtbaZy; callers can check this before
            // CreateXmHtbaZy to avoid adding the same major twice.
            bool exists = _xmjsDal.ExsitsSGTSC_XmZy_Relation(xmid, htbaid, zybh);
            return new FunctionResult<bool>() { Result = exists };
        }


        /// <summary>
        /// 获取专业政审人
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetScr(string zybh, string jsrq)
        {
            // Returns the DAL's reviewer rows for a major and a date string, passed through as
            // given.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.GetScr(zybh, jsrq) };
        }

        public void DeleteXmZy(string xmId, string htbaId, string zybh)
        {
            // No try block, so DAL exceptions reach the caller.
            _xmjsDal.DeleteXmZy(xmId, htbaId, zybh);
        }
        #endregion
        #region 勘察信息
        /// <summary>
        /// 根据勘察类别获取勘察信息的自定义地址
        /// </summary>
        /// <param name="gclb_com"></param>
        /// <returns></returns>
        public FunctionResult<string> GetReurnUrlByGclb(string gclb_com, string pageType, string sfBIM)
        {
            // Builds a page name by prefixing pageType to a fixed suffix chosen by the
            // case-sensitive category code. Example: "FJ" with pageType "Xm" and sfBIM "1" gives
            // "Xm_fj_BIM_Edit.aspx"; any other sfBIM gives "Xm_fj_Edit.aspx".
            string returnUrl = string.Empty;
            switch (gclb_com)
            {
                case "FJ":
                    if (sfBIM == "1")
                    {
                        returnUrl = pageType + "_fj_BIM_Edit.aspx";
                    }
                    else
                    {
                        returnUrl = pageType + "_fj_Edit.aspx";
                    }
                    break;
                case "LJ"://临建工程
                    returnUrl = pageType + "_lj_Edit.aspx";
                    break;
                case "JC"://基础
                    returnUrl = pageType + "_jc_Edit.aspx";
                    break;
                case "JK":
                    returnUrl = pageType + "_jk_Edit.aspx";
                    break;
                case "FK"://勘察设计(房屋建筑)
                    // Only the page type "KcsjryCk" gets the category-named page, giving
                    // "KcsjryCk_FK_Edit.aspx"; every other page type gets the "_kcfj_Edit.aspx"
                    // suffix.
                    if (pageType == "KcsjryCk")
                    {
                        returnUrl = pageType + "_FK_Edit.aspx";
                    }
                    else
                    {
                        returnUrl = pageType + "_kcfj_Edit.aspx";
                    }
                    break;
                case "SK"://勘察设计(市政工程)
                    // Same split as "FK": "KcsjryCk" maps to "_SK_Edit.aspx" and any other page
                    // type to "_kcsz_Edit.aspx".
                    if (pageType == "KcsjryCk")
                    {
                        returnUrl = pageType + "_SK_Edit.aspx";
                    }
                    else
                    {
                        returnUrl = pageType + "_kcsz_Edit.aspx";
                    }
                    break;
                case "ZX":
                    returnUrl = pageType + "_zx_Edit.aspx";
                    break;
                case "SZ":
                    returnUrl = pageType + "_sz_Edit.aspx";
                    break;
                case "JG":
                    returnUrl = pageType + "_Jg_Edit.aspx";
                    break;
                // An unknown or differently cased code leaves the URL empty, and the result still
                // reports success, so callers must check for an empty string.
                default:
                    break;
            }
            return new FunctionResult<string>() { Result = returnUrl };
        }
        #endregion
        #region 项目勘察表
        /// <summary>
        /// 勘察表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmKcxmList(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Paged survey rows for one project, sorted by RecID ascending.
            return new FunctionResult<DataTable>() { Result = _xmjsDal.RetrieveXmKcxmList(pageSize, pageIndex, " RecID asc ", out allRecordCount, xmid) };
        }
        /// <summary>
        /// 判断根据项目ID及KCXMGuid判断是否已存在
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="KCXMGuid"></param>
        /// <returns></returns>
        public FunctionResult<bool> ExsitsSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            // Checks a survey link by project and KCXMGuid; call it before CreateSGTSC_SCXM_KCSCXM
            // to avoid linking the same item twice.
            bool exists = _xmjsDal.ExsitsSGTSC_SCXM_KCSCXM(xmid, KCXMGuid);
            return new FunctionResult<bool>() { Result = exists };
        }
        /// <summary>
        /// 读取项目KcxmRecID为KCXMGuid的对象
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            // Narrowed to one survey item; the overload below returns all of the project's rows.
            DataTable resultTable = _xmjsDal.ReadSGTSC_SCXM_KCSCXM(xmid, KCXMGuid);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }
        /// <summary>
        /// 读取项目的对象
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadSGTSC_SCXM_KCSCXM(string xmid)
        {
            // Every survey row of the project, wrapped for the caller.
            DataTable resultTable = _xmjsDal.ReadSGTSC_SCXM_KCSCXM(xmid);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }
        /// <summary>
        /// 新增项目勘察表信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list">勘察数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> CreateSGTSC_SCXM_KCSCXM(string xmid, List<IDataItem> list)
        {
            string kc_id = string.Empty;
            try
            {
                // New survey rows start from the DAL's schema, as the other create methods do.
                DataTable tb_mb = _xmjsDal.GetSGTSC_SCXM_KCSCXM();

                tb_mb.Rows.Add(tb_mb.NewRow());
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);
                //父表
                tb_mb.Rows[0]["RecID"] = _xmjsDal.GetSGTSC_SCXM_KCSCXMID();
                tb_mb.Rows[0]["XMGuid"] = xmid;

                //更新
                _xmjsDal.SubmitSGTSC_SCXM_KCSCXM(tb_mb);
                return new FunctionResult<string> { Result = Utilities.ToString2(tb_mb.Rows[0]["RecID"]) };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "新增项目单体工程信息失败：" + exp.Message);
            }
        }

        /// <summary>
        /// 更新项目勘察表信息
        /// </summary>
        /// <param name="recId">勘察表记录ID</param>
        /// <param name="list">单位表数据列表</param>
        /// <returns></returns>
        public FunctionResult<string> UpdateSGTSC_SCXM_KCSCXM(string recId, List<IDataItem> list)
        {
            string state = string.Empty;
            try
            {
                //读取表
                DataTable tb_mb = _xmjsDal.ReadSGTSC_SCXM_KCSCXMByID(recId);
                DataUtility.ToDataRow(list, tb_mb.Rows[0]);

                //更新
                _xmjsDal.SubmitSGTSC_SCXM_KCSCXM(tb_mb);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exp)
            {
                return new FunctionResult<string>(FunctionResultStatus.Faild, "更新项目合同备案信息失败：" + exp.Message);
            }
        }

        /// <summary>
        /// 删除项目勘察表
        /// </summary>
        /// <param name="recId"></param>
        public void DeleteXmKcxm(string recId)
        {
            // Any exception from the DAL is caught and not rethrown, and nothing is returned, so
            // callers get no sign whether the row was removed.
            try
            {
                _xmjsDal.DeleteXmKcxm(recId);
            }
            catch (Exception exp)
            {
                string errStr = exp.Message;
            }
        }

        /// <summary>
        /// 项目勘察表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmKcxm(string xmid)
        {
            // Reads by project ID; the ID-based reader used by the update above is a different DAL
            // method.
            DataTable resultTable = _xmjsDal.ReadXmKcxm(xmid);

            return new FunctionResult<DataTable>() { Result = resultTable };
        }


        public DataTable ReadDtTzxxByXmid(string xmid)
        {
            // Returns the DAL's building notice rows for the project, unwrapped.
            return _xmjsDal.ReadDtTzxxByXmid(xmid);
        }

        #endregion
        #region 并联补阅读标结查看

        public DataTable RetrieveBadjKcList(List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount, string jsdwId, string gclb_com)
        {
            // Returns the raw table rather than a FunctionResult, sorted by xmid descending and
            // narrowed by the unit ID and category code.
            return _xmjsDal.RetrieveBadjKcList(list, pageSize, pageIndex, "xmid desc", out allRecordCount, jsdwId, gclb_com);
        }
        #endregion
        #region

        public DataTable Readsljl(List<IDataItem> list)
        {
            // The whole condition list goes to the DAL, which decides which items filter the rows.
            DataTable dt = _xmjsDal.Readsljl(list);
            return dt;
        }

        public DataTable Readsljlhbhs(List<IDataItem> list)
        {
            // Same condition list as Readsljl, routed to the DAL's second record query.
            DataTable dt = _xmjsDal.Readsljlhbhs(list);
            return dt;
        }


        #endregion
        #region 零散投资
        /// <summary>
        /// 查询零散投资产生计算
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveLJXmjsList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // No user or type filter is passed; results are sorted by the second-stage date
            // sc_jsrq, newest first.
            DataTable resultTable = _xmjsDal.RetrieveLJXmjsList(condition, pageSize, pageIndex, "sc_jsrq desc", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }

        public FunctionResult<DataTable> ReadLJScjlb(string xmid, int sclc_com)
        {
            // Takes the step as an int, unlike the string steps used by UpdateXmxx and
            // DeleteScjlb.
            DataTable tb = _xmjsDal.ReadLJScjlb(xmid, sclc_com);
            return new FunctionResult<DataTable>() { Result = tb };
        }
        #endregion
        #region 零散投资5月份清理的牛皮数据
        /// <summary>
        /// 查询零散投资5月份清理的牛皮数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveLSTZXmxxList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Same paging and sort as RetrieveLJXmjsList, routed to the DAL's project-info query.
            DataTable resultTable = _xmjsDal.RetrieveLSTZXmxxList(condition, pageSize, pageIndex, "sc_jsrq desc", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = resultTable };
        }
        #endregion



    }
}
