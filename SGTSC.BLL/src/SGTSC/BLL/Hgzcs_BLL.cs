/*
 * Pages, counts and changes project records keyed by xmid for one review step. List and count
 * calls pass their condition, type and WorkUser through Hgzcs_DAL. UpdateXmxx first loads the
 * project row and a post-back table from Xmjs_BLL, then edits the row according to czlx. For tg,
 * btg and cancel it logs through HospiceDAL. After the switch it submits both tables, in that
 * order. In the tg branch it may also write a zzfwtjjlb record through Jsfwxxzz_DAL before that
 * final submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;

namespace SGTSC.BLL
{
    public class Hgzcs_BLL
    {
        /// <summary>
        /// Stamped into reviewer, handler and log columns. With the parameterless constructor it
        /// stays null unless set later, and any UpdateXmxx branch that reads LoginID then throws
        /// into the catch.
        /// </summary>
        public AppUser WorkUser { get; set; }
        private SGTSC.DAL.Hgzcs_DAL _zcxclshDal = new SGTSC.DAL.Hgzcs_DAL();
        private SGTSC.DAL.HospiceDAL _HospiceDAL = new SGTSC.DAL.HospiceDAL();
        private SGTSC.DAL.Jsfwxxzz_DAL _jsfwxxzzDal = new SGTSC.DAL.Jsfwxxzz_DAL();
        public Hgzcs_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._zcxclshDal.DB = new SGTSC.DAL.DatabaseOperator();
            this._HospiceDAL.DB = new SGTSC.DAL.DatabaseOperator();
            this._jsfwxxzzDal.DB = new SGTSC.DAL.DatabaseOperator();
        }
        public Hgzcs_BLL()
        {

            this._zcxclshDal.DB = new SGTSC.DAL.DatabaseOperator();
            this._HospiceDAL.DB = new SGTSC.DAL.DatabaseOperator();
            this._jsfwxxzzDal.DB = new SGTSC.DAL.DatabaseOperator();
        }

        /// <summary>
        /// The list is always sorted by check date, newest first. allRecordCount is set to 0 before
        /// the DAL fills it as out.
        /// </summary>
        public FunctionResult<DataTable> RetrieveHgzcs_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;
            DataTable dt = this._zcxclshDal.RetrieveHgzcs_List(condition, pageSize, pageIndex, " schg_csrq desc ", out allRecordCount, type, this.WorkUser);
            return new FunctionResult<DataTable>() { Result = dt };
        }
        public FunctionResult<int> GetHgzcsCount(List<IDataItem> condition, string type)
        {
            int result = this._zcxclshDal.GetHgzcsCount(condition, type, this.WorkUser);
            return new FunctionResult<int>() { Result = result };
        }
        /// <summary>
        /// Applies one action, chosen by czlx, to row 0 of the project table. For tg, btg and
        /// cancel, sclc passes through Convert.ToInt32 for logging, so non-numeric text throws
        /// there. An empty project table also throws wherever Rows[0] is read. Any exception
        /// returns a Failed result with its message appended.
        /// </summary>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {
                DataTable dtXmxx = this._zcxclshDal.ReadOnlyXmxx(xmid);
                Xmjs_BLL xmjs_bll = new Xmjs_BLL(this.WorkUser);
                // Only btg adds a row to this table, yet it is submitted after the switch for
                // every czlx.
                DataTable dtPost = xmjs_bll.ReadScglPostBack();

                // An unmatched czlx reaches default, leaves both tables as loaded, still submits
                // them and returns success.
                switch (czlx)
                {
                    case "tg":
                        // Because list is applied first, the status, reviewer and date assignments
                        // below override any same-named items it carries.
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        // This column is set to 100 by tg and shyj, 80 by btg and 0 by cancel.
                        dtXmxx.Rows[0]["schg_cssjzt"] = 100;
                        dtXmxx.Rows[0]["schg_csr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["schg_csrq"] = System.DateTime.Now.ToString();
                        dtXmxx.Rows[0]["wsbsxx_sjzt"] = 0;
                        dtXmxx.Rows[0]["kcsjryCheck_sjzt"] = 0;
                        dtXmxx.Rows[0]["schg_jbsjzt_special"] = 0;
                        // AppendLog runs before the final submitChangeXmxx, so a failure in that
                        // submit comes after this call has already been made.
                        this._HospiceDAL.AppendLog(Operation.SHGZCSHTG.ToString(), SystemName.SCGL.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.HGZCSSH.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        
                        //判断单位 是不是assembly
                        string bjbh = dtXmxx.Rows[0]["bjbh"].ToString();

                        // The full-width or the ASCII bracket form in bjbh qualifies, but only
                        // while jsfwsfzz is not "1". For example, bjbh containing "(FA)" with
                        // jsfwsfzz "0" enters; the same bjbh with "1" skips.
                        if ((bjbh.Contains("（FA）") || bjbh.Contains("(FA)")) && dtXmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            var table1 = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "ZCXCLSH");
                            // No existing ZCXCLSH row for this xmid and sclc means a new one is
                            // built with a fresh GetzzfwtjjlbID. Otherwise only jbrq and jbr on
                            // row 0 are restamped, so a repeated pass updates rather than adds.
                            if (table1.Rows.Count == 0)
                            {
                                var tablezd = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                tablezd.Rows.Add(tablezd.NewRow());
                                var newid = _jsfwxxzzDal.GetzzfwtjjlbID();
                                tablezd.Rows[0]["tjjlbID"] = Utilities.ToInt32(newid);
                                tablezd.Rows[0]["xmid"] = xmid;
                                tablezd.Rows[0]["sclc"] = sclc;
                                tablezd.Rows[0]["jbrq"] = System.DateTime.Now.ToString();
                                tablezd.Rows[0]["jbr"] = WorkUser.LoginID;
                                tablezd.Rows[0]["jllx"] = "ZCXCLSH";
                                // Submitted at once through Jsfwxxzz_DAL, before the project row
                                // itself is submitted.
                                _jsfwxxzzDal.Submitzzfwtjjlb(tablezd);
                            }
                            else
                            {
                                table1.Rows[0]["jbrq"] = System.DateTime.Now.ToString();
                                table1.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(table1);
                            }
                        }
                        break;
                    case "btg":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        dtXmxx.Rows[0]["schg_cssjzt"] = 80;
                        dtXmxx.Rows[0]["schg_csr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["schg_csrq"] = System.DateTime.Now.ToString();
                        // The single list item schg_csbz feeds schgPostBackReason, wsbsxx_bz and
                        // PostBackReason, and also zcxclPostBackReason when jsfwsfzz is not "1".
                        dtXmxx.Rows[0]["schgPostBackReason"] = DataUtility.GetDataItem(list, "schg_csbz").ItemData;
                        dtXmxx.Rows[0]["schgPostBackDate"] = System.DateTime.Now.ToString();
                        dtXmxx.Rows[0]["wsbsxx_bz"] = DataUtility.GetDataItem(list, "schg_csbz").ItemData;
                        dtXmxx.Rows[0]["wsbsxx_jbr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["wsbsxx_shrq"] = System.DateTime.Now.ToString();
                        dtXmxx.Rows[0]["wsbsxx_sjzt"] = -40;
                        // Unless jsfwsfzz is "1", the zcxcl side is also set back: zcxcl_shsjzt 80
                        // and zcxclsfqq 0, with the same reason and date.
                        if (dtXmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            dtXmxx.Rows[0]["zcxclPostBackReason"] = DataUtility.GetDataItem(list, "schg_csbz").ItemData;
                            dtXmxx.Rows[0]["zcxclPostBackDate"] = System.DateTime.Now.ToString();
                            dtXmxx.Rows[0]["zcxcl_shsjzt"] = 80;
                            dtXmxx.Rows[0]["zcxclsfqq"] = 0;
                        }
                        // Writes Rows[0] right after adding, which relies on ReadScglPostBack
                        // returning an empty table. jbr here takes UserName, not LoginID.
                        dtPost.Rows.Add(dtPost.NewRow());
                        dtPost.Rows[0]["LogID"] = xmjs_bll._xmjsDal.GetRecID();
                        dtPost.Rows[0]["xmid"] = xmid;
                        dtPost.Rows[0]["sclc"] = sclc;
                        dtPost.Rows[0]["PostBackReason"] = DataUtility.GetDataItem(list, "schg_csbz").ItemData;
                        dtPost.Rows[0]["PostBackDate"] = System.DateTime.Now.ToString();
                        dtPost.Rows[0]["jbr"] = WorkUser.UserName;
                        dtPost.Rows[0]["dhlx"] = "CLSHTH";
                        this._HospiceDAL.AppendLog(Operation.SHGZCSHBTG.ToString(), SystemName.SCGL.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.HGZCSSH.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // cancel ignores list and stamps no reviewer or date. It sets wsbsxx_sjzt and
                    // schg_cssjzt to 0 and zcxcl_shsjzt to 100.
                    case "cancel":
                        dtXmxx.Rows[0]["wsbsxx_sjzt"] = 0;
                        dtXmxx.Rows[0]["zcxcl_shsjzt"] = 100;
                        dtXmxx.Rows[0]["schg_cssjzt"] = 0;
                        this._HospiceDAL.AppendLog(Operation.ZCXCLSHCANCEL.ToString(), SystemName.SCGL.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.HGZCSSH.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    // shyj sets the same status, reviewer and date as tg, plus jcxmShyj_sjzt 1,
                    // but it appends no log and skips the FA block.
                    case "shyj":
                        DataUtility.ToDataRow(list, dtXmxx.Rows[0]);
                        dtXmxx.Rows[0]["jcxmShyj_sjzt"] = 1;
                        dtXmxx.Rows[0]["jcxmShyj"] = DataUtility.GetDataItem(list, "jcxmShyj").ItemData;
                        dtXmxx.Rows[0]["schg_cssjzt"] = 100;
                        dtXmxx.Rows[0]["schg_csr"] = WorkUser.LoginID;
                        dtXmxx.Rows[0]["schg_csrq"] = System.DateTime.Now.ToString();
                        break;
                    default:
                        break;
                }
                // Two separate DAL calls run in sequence, so if the post-back submit throws, the
                // project row has already been sent.
                this._zcxclshDal.submitChangeXmxx(dtXmxx);
                xmjs_bll._xmjsDal.submitChangePostBack(dtPost);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception e)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目数据状态失败：" + e.Message);
            }
        }
    }
}
