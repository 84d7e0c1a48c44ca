/*
 * Serves the Scsf pages keyed by xmid: paged lists and counts, single-table reads, and updates
 * that load a project row, change it and submit it back. Every call goes through the one _scsfDal,
 * which receives a DatabaseOperator in both constructors. WorkUser is set only by the AppUser
 * constructor. Most list and count queries receive it, and the update methods stamp it into
 * handler columns. The review fee formula methods CreateScsfgs and UpdateScsfgs follow the same
 * fill-then-submit pattern on their own table. Their id comes from GetScsfgsId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;

namespace SGTSC.BLL
{
    public class Scsf_BLL
    {
        /// <summary>
        /// Null after the parameterless constructor unless assigned, and any update branch that
        /// reads LoginID then fails into its catch.
        /// </summary>
        public AppUser WorkUser { get; set; }
        private SGTSC.DAL.Scsf_DAL _scsfDal = new SGTSC.DAL.Scsf_DAL();
        public Scsf_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._scsfDal.DB = new SGTSC.DAL.DatabaseOperator();
            this._scsfDal.DB = new SGTSC.DAL.DatabaseOperator();
        }
        public Scsf_BLL()
        {

            this._scsfDal.DB = new SGTSC.DAL.DatabaseOperator();
            this._scsfDal.DB = new SGTSC.DAL.DatabaseOperator();
        }

        /// <summary>
        /// Sorted by xmid descending. type and WorkUser reach the DAL unchanged, and allRecordCount
        /// is zeroed before the DAL sets it.
        /// </summary>
        public FunctionResult<DataTable> RetrieveScsftzd_Sign_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;
            DataTable dt = this._scsfDal.RetrieveScsftzd_Sign_List(condition, pageSize, pageIndex, " xmid desc ", out allRecordCount, type, this.WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<int> GetScsftzdSignCount(List<IDataItem> condition, string type)
        {
            int result = this._scsfDal.GetScsftzdSignCount(condition, type, this.WorkUser);
            return new FunctionResult<int>() { Result = result };
        }

        /// <summary>
        /// Same shape and xmid-descending sort as the sign list, but it goes through
        /// RetrieveScsftzd_List and its own count.
        /// </summary>
        public FunctionResult<DataTable> RetrieveScsftzd_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;
            DataTable dt = this._scsfDal.RetrieveScsftzd_List(condition, pageSize, pageIndex, " xmid desc ", out allRecordCount, type, this.WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<int> GetScsftzdCount(List<IDataItem> condition, string type)
        {
            int result = this._scsfDal.GetScsftzdCount(condition, type, this.WorkUser);
            return new FunctionResult<int>() { Result = result };
        }

        public FunctionResult<DataTable> ReadScsftzd(string xmid)
        {
            DataTable dt = this._scsfDal.ReadScsftzd(xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<DataTable> ReadKcxmxx(string xmid)
        {
            // Forwards to the DAL method ReadKcxmx; the names differ by one letter.
            DataTable dt = this._scsfDal.ReadKcxmx(xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        /// <summary>
        /// Applies list to the row, then copies one item into jzmj or tze according to gclb_com,
        /// with the stored gczlb_com deciding for JG. FK or FJ, or JG with 31, 32 or 33, copy
        /// jz_mj_sg into jzmj. SK, SZ, ZX or JC, or JG with 35 or 36, copy sz_gcys_sg into tze. JK
        /// copies jk_zj_sg into tze. JG with 34 matches none, so only list is applied.
        /// </summary>
        public FunctionResult<string> UpdateXmxx(string xmid,List<IDataItem> list,string gclb_com)
        {
            try
            {
                DataTable dtXmxx = this._scsfDal.ReadOnlyXmxx(xmid);
             
               
                // Read before ToDataRow, so the branch uses the stored gczlb_com and not a value
                // that list might write to that column.
                string isScjs = dtXmxx.Rows[0]["gczlb_com"].ToString();
              
                DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                if (gclb_com == "FK" || gclb_com == "FJ" || (gclb_com == "JG" && (isScjs == "31" || isScjs == "32" || isScjs == "33"))) 
                {
                    dtXmxx.Rows[0]["jzmj"] = DataUtility.GetDataItem(list, "jz_mj_sg").ItemData;
                }
                else if (gclb_com == "SK" || gclb_com == "SZ" || gclb_com == "ZX" || gclb_com == "JC" || (gclb_com == "JG" && (isScjs == "35" || isScjs == "36")))
                {
                    dtXmxx.Rows[0]["tze"] = DataUtility.GetDataItem(list, "sz_gcys_sg").ItemData;
                }
                else if (gclb_com == "JK")
                {
                    dtXmxx.Rows[0]["tze"] = DataUtility.GetDataItem(list, "jk_zj_sg").ItemData;
                }

                // An empty project table makes Rows[0] throw before this point, and the catch
                // returns a Failed result.
                this._scsfDal.submitChangeXmxx(dtXmxx);
               
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目信息失败：" + e.Message);
            }
        }
        /// <summary>
        /// 审查合同提交
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list)
        {
            try
            {
                DataTable dtXmxx = this._scsfDal.ReadOnlyXmxx(xmid);
                DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                // XmDataState.PostBack overrides any clsc_sjzt item in list, and the post-back
                // date and handler are stamped next to it.
                dtXmxx.Rows[0]["clsc_sjzt"] = XmDataState.PostBack;
                dtXmxx.Rows[0]["clsc_postbackdate"] = System.DateTime.Now.ToString();
                dtXmxx.Rows[0]["clsc_postbackjbr"] = WorkUser.LoginID;

                this._scsfDal.submitChangeXmxx(dtXmxx);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目信息失败：" + e.Message);
            }
        }
        /// <summary>
        /// Unlike the other list calls it passes no WorkUser. It sorts by sc_jsrq descending and
        /// forwards Isexempt and gclb_com.
        /// </summary>
        public FunctionResult<DataTable> ReadXmxxList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string Isexempt, string gclb_com)
        {
            allRecordCount = 0;
            DataTable dt = this._scsfDal.ReadXmxxList(condition, pageSize, pageIndex, "sc_jsrq desc", out allRecordCount, Isexempt, gclb_com);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        /// <summary>
        /// The sort follows type. "wsf" sorts by sctzd_scsprq and "ysf" by scsf_sfrq. Any other
        /// value, null included, sorts by clsc_postbackdate. All three sort descending.
        /// </summary>
        public FunctionResult<DataTable> RetrieveScsf_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string type)
        {
            allRecordCount = 0;
            DataTable dt = new DataTable();
            if (type == "wsf")
            {
                 dt = this._scsfDal.RetrieveScsf_List(condition, pageSize, pageIndex, " sctzd_scsprq desc", out allRecordCount, type, this.WorkUser);
            }
            else if (type == "ysf")
            {
                 dt = this._scsfDal.RetrieveScsf_List(condition, pageSize, pageIndex, " scsf_sfrq desc", out allRecordCount, type, this.WorkUser);
            }
            else
            {
                 dt = this._scsfDal.RetrieveScsf_List(condition, pageSize, pageIndex, " clsc_postbackdate desc", out allRecordCount, type, this.WorkUser);
            }
            return new FunctionResult<DataTable>() { Result = dt };
        }
        /// <summary>
        /// Also forwards clsc_sjzt, which the matching list call has no parameter for.
        /// </summary>
        public FunctionResult<int> GetScsfCount(List<IDataItem> condition, string type, string clsc_sjzt)
        {
            int result = this._scsfDal.GetScsfCount(condition, type, clsc_sjzt, this.WorkUser);
            return new FunctionResult<int>() { Result = result };
        }
        public FunctionResult<DataTable> ReadScsf(string xmid)
        {
            DataTable dt = this._scsfDal.ReadScsf(xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        public FunctionResult<DataTable> ReadScsf_JSDW(string xmid)
        {
            DataTable dt = this._scsfDal.ReadScsf_JSDW(xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            DataTable dt = this._scsfDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        /// <summary>
        /// 分页查询审查收费公式
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveScsfgs_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string xmid)
        {
            allRecordCount = 0;
            // Fixed ascending sort on scsfgsId, with xmid passed to the DAL as a separate
            // argument.
            DataTable dt = this._scsfDal.RetrieveScsfgs_List(condition, pageSize, pageIndex, " scsfgsId asc ", out allRecordCount, xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<DataTable> ReadScsfgs(string xmid)
        {
            DataTable dt = this._scsfDal.ReadScsfgs(xmid);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        /// <summary>
        /// Builds one row on the schema table, fills it from list, assigns a new id and submits it.
        /// The result is that id as a string. The schema read and row fill come before the try, so
        /// errors there reach the caller as exceptions rather than as a Failed result.
        /// </summary>
        public FunctionResult<string> CreateScsfgs(List<IDataItem> list)
        {
            DataTable newdt = this._scsfDal.GetSchemaScsfgs();
            newdt.Rows.Add(newdt.NewRow());
            DataUtility.ToDataRow(list, newdt.Rows[0]);
            try
            {
                int newid = this._scsfDal.GetScsfgsId();
                // Written after ToDataRow, so this id overrides any scsfgsId item in list.
                newdt.Rows[0]["scsfgsId"] = Utilities.ToInt32(newid);
                this._scsfDal.submitChangeScsfgs(newdt);
                return new FunctionResult<string>() { Result = Utilities.ToString2(newid) };
            }
            catch (Exception e)
            {
                this._scsfDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增审查收费公式失败：" + e.Message);
            }
        }
        public FunctionResult<string> UpdateScsfgs(string scsfgsId,List<IDataItem> list)
        {
            try
            {
                DataTable dtXmxx = this._scsfDal.ReadScsfgs(scsfgsId);
                // Row 0 of the read is updated in place. An empty result throws here and is
                // returned as Failed.
                DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                this._scsfDal.submitChangeScsfgs(dtXmxx);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新审查收费公式失败：" + e.Message);
            }
        }
        /// <summary>
        /// Returns the DAL table directly, without the FunctionResult wrapper the other reads use,
        /// so exceptions propagate.
        /// </summary>
        public DataTable ReadXmxx(string xmid)
        {
            return this._scsfDal.ReadXmxx(xmid);
        }
        /// <summary>
        /// Each case applies list first and then stamps its own status and date columns. There is
        /// no default, so an unknown czlx submits the row as read and still reports success.
        /// </summary>
        public FunctionResult<string> UpdateSfXmxx(string _xmid, List<IDataItem> list, string czlx)
        {
            try
            {
                DataTable dtXmxx = this._scsfDal.ReadOnlyXmxx(_xmid);
               
                switch (czlx)
                {
                    case "shbtg":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        // shbtg stores -20 here, and shtg stores 100 in the same column. Only
                        // shbtg records a handler and the reason taken from list item
                        // SftzdshPostBackReason.
                        dtXmxx.Rows[0]["sftzd_sjzt"] =  -20;
                        dtXmxx.Rows[0]["sftzd_shdhr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["SftzdshPostBackReason"] = DataUtility.GetDataItem(list, "SftzdshPostBackReason").ItemData;
                        dtXmxx.Rows[0]["SftzdshPostBackDate"] = System.DateTime.Now.ToString();
                        break;
                    case "shtg":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        dtXmxx.Rows[0]["sftzd_sjzt"] = 100;
                        dtXmxx.Rows[0]["sctzd_scshrq"] = System.DateTime.Now.ToString();
                        break;
                    case "savekpxx":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        // savekpxx works on the clsc columns and leaves sftzd_sjzt untouched.
                        dtXmxx.Rows[0]["clsc_sjzt"] = 100;
                        dtXmxx.Rows[0]["clsc_rq"] = System.DateTime.Now.ToString();
                        break;
                    case "sign":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        // sign uses its own sftzd_Sign columns, so sftzd_sjzt is not changed by
                        // this case.
                        dtXmxx.Rows[0]["sftzd_Sign_sjzt"] = 100;
                        dtXmxx.Rows[0]["sftzd_Sign_jbr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["sftzd_Sign_rq"] = System.DateTime.Now.ToString();
                        break;
                }
                this._scsfDal.submitChangeXmxx(dtXmxx);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目数据状态失败：" + e.Message);
            }
        }
    }
}
