/*
 * Handles one review step for project rows keyed by xmid. The list and count calls forward
 * condition, type and WorkUser to Zcxclsh_DAL. UpdateXmxx loads the project row and an Xmjs_BLL
 * post-back table, then edits the row according to czlx. For save, btg, tg and cancel it logs
 * through HospiceDAL under ModuleName.WSBSSH. It submits the project table and then the post-back
 * table. Both DAL fields get separate DatabaseOperator instances in either constructor, but only
 * the AppUser constructor sets WorkUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;

namespace SGTSC.BLL
{
    public class Zcxclsh_BLL
    {
        public AppUser WorkUser { get; set; }
        private SGTSC.DAL.Zcxclsh_DAL _zcxclshDal = new SGTSC.DAL.Zcxclsh_DAL();
        private SGTSC.DAL.HospiceDAL _HospiceDAL = new SGTSC.DAL.HospiceDAL();
        public Zcxclsh_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._zcxclshDal.DB = new SGTSC.DAL.DatabaseOperator();
            this._HospiceDAL.DB = new SGTSC.DAL.DatabaseOperator();
        }
        public Zcxclsh_BLL()
        {

            this._zcxclshDal.DB = new SGTSC.DAL.DatabaseOperator();
            this._HospiceDAL.DB = new SGTSC.DAL.DatabaseOperator();
        }

        public FunctionResult<DataTable> RetrieveZcxclsh_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,string type)
        {
            allRecordCount = 0;
            // Sorted by zcxcl_shrq descending, and allRecordCount is zeroed before the DAL sets
            // it.
            DataTable dt = this._zcxclshDal.RetrieveZcxclsh_List(condition, pageSize, pageIndex, " zcxcl_shrq desc ", out allRecordCount, type, this.WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<int> GetZcxclshCount(List<IDataItem> condition, string type)
        {
            int result = this._zcxclshDal.GetZcxclshCount(condition,type, this.WorkUser);
            return new FunctionResult<int>() { Result = result };
        }
        /// <summary>
        /// sclc goes through Convert.ToInt32 for logging in save, btg, tg and cancel, so
        /// non-numeric text throws there. Any exception becomes a Failed result. An unmatched czlx
        /// changes nothing but still submits both tables and reports success.
        /// </summary>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc,List<IDataItem> list,string czlx)
        {
            try
            {
                DataTable dtXmxx = this._zcxclshDal.ReadOnlyXmxx(xmid);
                Xmjs_BLL xmjs_bll = new Xmjs_BLL(this.WorkUser);
                DataTable dtPost = xmjs_bll.ReadScglPostBack();
                switch (czlx)
                {
                    // save only applies list and logs; it changes no status column.
                    case "save":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        this._HospiceDAL.AppendLog(Operation.ZCXCLSHSAVE.ToString(), SystemName.SCGL.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.WSBSSH.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "btg":

                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        // btg sets zcxcl_shsjzt to 80 and wsbsxx_sjzt to -40. The reason comes
                        // from list item wsbsxx_bz and goes to both the project row and the CLBZTH
                        // post-back row.
                        dtXmxx.Rows[0]["zcxcl_shsjzt"] = 80;
                        dtXmxx.Rows[0]["zcxcl_shr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["zcxcl_shrq"] = System.DateTime.Now.ToString();
                        dtXmxx.Rows[0]["zcxclPostBackReason"] = DataUtility.GetDataItem(list, "wsbsxx_bz").ItemData;
                        dtXmxx.Rows[0]["zcxclPostBackDate"] = System.DateTime.Now.ToString();
                        dtXmxx.Rows[0]["wsbsxx_sjzt"] = -40;
                        // Fills Rows[0] right after adding it, which relies on the post-back table
                        // being empty when read.
                        dtPost.Rows.Add(dtPost.NewRow());
                        dtPost.Rows[0]["LogID"] = xmjs_bll._xmjsDal.GetRecID();
                        dtPost.Rows[0]["xmid"] = xmid;
                        dtPost.Rows[0]["sclc"] = sclc;
                        dtPost.Rows[0]["PostBackReason"] = DataUtility.GetDataItem(list, "wsbsxx_bz").ItemData;
                        dtPost.Rows[0]["PostBackDate"] = System.DateTime.Now.ToString();
                        dtPost.Rows[0]["jbr"] = WorkUser.UserName;
                        dtPost.Rows[0]["dhlx"] = "CLBZTH";
                        this._HospiceDAL.AppendLog(Operation.ZCXCLSHBTG.ToString(), SystemName.SCGL.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.WSBSSH.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "tg":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        dtXmxx.Rows[0]["zcxcl_shsjzt"] = 100;
                        dtXmxx.Rows[0]["zcxcl_shr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["zcxcl_shrq"] = System.DateTime.Now.ToString();
                        //判断单位 是不是assembly
                        string bjbh = dtXmxx.Rows[0]["bjbh"].ToString();
                        // Same bjbh and jsfwsfzz test as the tg case in Hgzcs_BLL, but here it
                        // only stamps zjksfh_rq, with a DateTime value rather than a string.
                        if ((bjbh.Contains("（FA）") || bjbh.Contains("(FA)")) && dtXmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            dtXmxx.Rows[0]["zjksfh_rq"] = System.DateTime.Now;
                        }

                        this._HospiceDAL.AppendLog(Operation.ZCXCLSHTG.ToString(), SystemName.SCGL.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.WSBSSH.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                     // cancel ignores list and sets all three status columns to 0, whereas the
                     // cancel in Hgzcs_BLL sets zcxcl_shsjzt to 100.
                     case "cancel":
                        dtXmxx.Rows[0]["wsbsxx_sjzt"] = 0;
                        dtXmxx.Rows[0]["zcxcl_shsjzt"] = 0;
                        dtXmxx.Rows[0]["schg_cssjzt"] = 0;
                        this._HospiceDAL.AppendLog(Operation.ZCXCLSHCANCEL.ToString(), SystemName.SCGL.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.WSBSSH.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // fhyj sets the same status, reviewer and date as tg plus jcxmFhyj_sjzt 1,
                    // takes its text from list item jcxmfhyj, and appends no log.
                    case "fhyj":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        dtXmxx.Rows[0]["jcxmFhyj_sjzt"] = 1;
                        dtXmxx.Rows[0]["jcxmFhyj"] = DataUtility.GetDataItem(list, "jcxmfhyj").ItemData;
                        dtXmxx.Rows[0]["zcxcl_shsjzt"] = 100;
                        dtXmxx.Rows[0]["zcxcl_shr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["zcxcl_shrq"] = System.DateTime.Now.ToString();
                        break;
                    default:
                        break;
                }
                // The project row is submitted before the post-back table by a separate DAL
                // object, so a failure in the second leaves the first already sent.
                this._zcxclshDal.submitChangeXmxx(dtXmxx);
                xmjs_bll._xmjsDal.submitChangePostBack(dtPost);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目数据状态失败：" + e.Message);
            }
        }
        /// <summary>
        /// Passes xmid and czlx straight to the DAL, with no result wrapper or catch.
        /// </summary>
        public DataTable ReadPostBack(string xmid, string czlx)
        {
            return this._zcxclshDal.ReadPostBack(xmid, czlx);
        }
    }
}
