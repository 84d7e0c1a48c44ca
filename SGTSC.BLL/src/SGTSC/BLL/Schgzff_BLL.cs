/*
 * Wraps Schgzff_DAL for listing, counting and reading project records, and moves one project row
 * through a save, submit, cancel and return workflow in UpdateXmxx. The constructors give each DAL
 * its own DatabaseOperator, and UpdateXmxx also uses an Xmjs_BLL and a BIM_BLL built from the same
 * WorkUser. UpdateXmxx loads the row and lets czlx choose which status, handler and date columns
 * to stamp. Some branches also append an operation log or create or refresh a tracking record
 * through Jsfwxxzz_DAL. Only after that does it save the project row and then the post-back table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using System.Data;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    /// <summary>
    /// 河沟整非
    /// </summary>
    public class Schgzff_BLL
    {
        /// <summary>
        /// 工作用户
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// Project table access: reads and saves the single row that UpdateXmxx edits, and backs
        /// the list, count and read wrappers below.
        /// </summary>
        private Schgzff_DAL _hgzffDal = new Schgzff_DAL();
        /// <summary>
        /// Used here only to append operation log entries for the save, submit and cancel actions.
        /// </summary>
        private HospiceDAL _HospiceDAL = new HospiceDAL();
        /// <summary>
        /// Reads and writes submission records looked up by xmid, sclc and a jllx code such as
        /// SCHGFF.
        /// </summary>
        private Jsfwxxzz_DAL _jsfwxxzzDal = new Jsfwxxzz_DAL();

        /// <summary>
        /// 初始化业务类 (需传入用户信息)
        /// </summary>
        public Schgzff_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            // Each DAL gets a separate DatabaseOperator instance rather than sharing one.
            _hgzffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Leaves WorkUser unset, so only the read wrappers are usable this way; every named czlx
        /// branch of UpdateXmxx reads WorkUser.LoginID.
        /// </summary>
        public Schgzff_BLL()
        {
            _hgzffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="qs">全文检索字符串【""不查询】</param>
        /// <param name="pageSize">页面大小【以0大小时查询所有，忽略页码】</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="allRecordCount">输出总记录数</param>
        /// <returns>项目列表</returns>
        public FunctionResult<DataTable> RetrieveHgzff_List(List<IDataItem> condition, string qs, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            // Sort is fixed to schg_hgsffrq descending, the date column that the save and submit
            // branches of UpdateXmxx stamp, so the most recently worked records come first.
            DataTable dt = _hgzffDal.RetrieveHgzff_List(condition, qs, pageSize, pageIndex, "schg_hgsffrq desc ", out allRecordCount);
            return new FunctionResult<DataTable>
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取整改记录数
        /// </summary>
        public FunctionResult<int> GetHgsffCount(List<IDataItem> condition, string type, string qs)
        {
            // Pass-through: condition, type and qs go unchanged to the DAL, which decides how they
            // filter the count.
            int count = _hgzffDal.GetHgzffCount(condition, type, qs);
            return new FunctionResult<int>
            {
                Result = count,
            };
        }

        //保存项目整改信息
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            try
            {
                // Every named branch below reads Rows[0]. If no row comes back for xmid, the
                // IndexOutOfRangeException lands in the catch and is returned as an Error result.
                DataTable dtTable = _hgzffDal.ReadOnlyXmxx(xmid);
                Xmjs_BLL xmjsbll = new Xmjs_BLL(WorkUser);
                BIM_BLL bimbll = new BIM_BLL(WorkUser);
                // Loaded before the switch. Only the three _th_special branches add a row to it,
                // yet it is passed to submitChangePostBack after every branch.
                DataTable _PostBackPaxx = xmjsbll.ReadScglPostBack();
                // czlx pairs stages with actions: plain save, submit and cancel, then jb_, xh_ and
                // sh_ stages, each with _save_special (stamps handler and date only),
                // _submit_special and _th_special. An unrecognised value falls to default, and the
                // row is still saved unchanged and success is returned.
                switch (czlx)
                {
                    case "save":
                        // ToDataRow copies the submitted items onto the loaded row before the
                        // fixed columns are set, so the stamped values below override anything of
                        // the same name in list.
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_jbr"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_hgsffrq"] = DateTime.Now.ToString();
                        // Convert.ToInt32 throws on a non-numeric sclc. The exception is caught
                        // below before any save happens.
                        _HospiceDAL.AppendLog(Operation.Update.ToString(), SystemName.ProjectApproval.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.整改审核.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "submit":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_sjzt"] = 100;
                        dtTable.Rows[0]["schg_jbr"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_hgsffrq"] = DateTime.Now.ToString();
                        // When BIM_BLL reports no record for xmid, the gz_ handler, date and
                        // status columns are filled as well. gz_jbrq gets a DateTime value, while
                        // the other date columns here get DateTime.Now.ToString().
                        bool isExist = bimbll.isExistTwodimensionDtxx(xmid);
                        if(!isExist)
                        {
                            dtTable.Rows[0]["gz_jbr"] = WorkUser.LoginID;
                            dtTable.Rows[0]["gz_jbrq"] = DateTime.Now;
                            dtTable.Rows[0]["gz_sjzt"] = 100;
                        }
                        _HospiceDAL.AppendLog(Operation.Submit.ToString(), SystemName.ProjectApproval.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.整改审核.ToString(), "", WorkUser.LoginID, WorkUser.UserName);

                        //提交复核（FA）后，需要安评小查信息数据完整性申报
                        if ((dtTable.Rows[0]["bjbh"].ToString().Contains("（FA）") || dtTable.Rows[0]["bjbh"].ToString().Contains("(FA)")) && dtTable.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            //校验是否重复提交
                            DataTable dt = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "SCHGFF");
                            // This block is reached only when bjbh contains FA in either
                            // full-width or ASCII brackets and jsfwsfzz is not "1". With no
                            // existing SCHGFF record for this xmid and sclc, a new row is built
                            // with an id from GetzzfwtjjlbID. Otherwise only the date and handler
                            // of the existing first row are refreshed, so repeated submits keep
                            // one record.
                            if (dt.Rows.Count == 0)
                            {
                                DataTable dtAdd = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                dtAdd.Rows.Add(dtAdd.NewRow());
                                int tjjlbID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                dtAdd.Rows[0]["tjjlbID"] = tjjlbID.ToInt32();
                                dtAdd.Rows[0]["xmid"] = xmid;
                                // This branch copies sclc from the project row, while the jb, xh
                                // and sh branches write the sclc argument.
                                dtAdd.Rows[0]["sclc"] = dtTable.Rows[0]["sclc"].ToString();
                                dtAdd.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dtAdd.Rows[0]["jbr"] = WorkUser.LoginID;
                                dtAdd.Rows[0]["jllx"] = "SCHGFF";
                                _jsfwxxzzDal.Submitzzfwtjjlb(dtAdd);
                            }
                            else
                            {
                                // Only the first matching row is refreshed; any further rows are
                                // resubmitted as read.
                                dt.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dt.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(dt);
                            }
                        }

                        break;
                    case "cancel":
                        // Cancel does not apply list. It resets schg_sjzt to 0 and clears schgsbh,
                        // and unlike submit it touches neither the gz_ columns nor the tracking
                        // records.
                        dtTable.Rows[0]["schg_sjzt"] = 0;
                        dtTable.Rows[0]["schgsbh"] = null;
                        _HospiceDAL.AppendLog(Operation.Cancel.ToString(), SystemName.ProjectApproval.ToString(), xmid, Convert.ToInt32(sclc), ModuleName.整改审核.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "jb_save_special":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_jbr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_jbrq_special"] = DateTime.Now.ToString();
                        break;
                    case "jb_submit_special":
                        dtTable.Rows[0].ToDataRow(list);
                        // Submitting the jb stage sets kcsjryCheck_sjzt, schg_cssjzt and
                        // schg_jbsjzt_special to 100 and opens the xh stage by setting
                        // schg_xhsjzt_special to 0. xh_submit and sh_submit repeat this hand-off
                        // one stage further.
                        dtTable.Rows[0]["kcsjryCheck_sjzt"] = 100;
                        dtTable.Rows[0]["schg_cssjzt"] = 100;
                        dtTable.Rows[0]["schg_jbsjzt_special"] = 100;
                        dtTable.Rows[0]["schg_jbr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_jbrq_special"] = DateTime.Now.ToString();
                        dtTable.Rows[0]["schg_xhsjzt_special"] = 0;
                        //提交复核（FA）后，需要安评小查信息数据完整性申报
                        if ((dtTable.Rows[0]["bjbh"].ToString().Contains("（FA）") || dtTable.Rows[0]["bjbh"].ToString().Contains("(FA)")) && dtTable.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            //校验是否重复提交
                            DataTable dt = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "SCHGJB");
                            // Same duplicate check as the submit branch, but keyed with jllx
                            // SCHGJB so each stage keeps its own record.
                            if (dt.Rows.Count == 0)
                            {

                                DataTable dtAdd = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                dtAdd.Rows.Add(dtAdd.NewRow());
                                int tjjlbID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                dtAdd.Rows[0]["tjjlbID"] = tjjlbID.ToInt32();
                                dtAdd.Rows[0]["xmid"] = xmid;
                                dtAdd.Rows[0]["sclc"] = sclc;
                                dtAdd.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dtAdd.Rows[0]["jbr"] = WorkUser.LoginID;
                                dtAdd.Rows[0]["jllx"] = "SCHGJB";
                                _jsfwxxzzDal.Submitzzfwtjjlb(dtAdd);
                            }
                            else
                            {
                                dt.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dt.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(dt);
                            }
                        }
                        break;
                    case "jb_th_special":
                        //去掉二维码
                        list.Remove(list.GetDataItem("schgsbh"));
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_jbr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_jbrq_special"] = DateTime.Now.ToString();
                        // Return statuses step down by stage: jb returns set 90, xh returns 80 and
                        // sh returns 70. This jb return also sets kcsjryCheck_sjzt and schg_cssjzt
                        // to 90.
                        dtTable.Rows[0]["schg_jbsjzt_special"] = 90;
                        dtTable.Rows[0]["kcsjryCheck_sjzt"] = 90;
                        dtTable.Rows[0]["schg_cssjzt"] = 90;
                        //BIM单独验收模型退回
                        _PostBackPaxx.Rows.Add(_PostBackPaxx.NewRow());
                        _PostBackPaxx.Rows[0]["LogID"] = xmjsbll._xmjsDal.GetRecID();
                        _PostBackPaxx.Rows[0]["xmid"] = xmid;
                        _PostBackPaxx.Rows[0]["sclc"] = sclc;
                        _PostBackPaxx.Rows[0]["PostBackReason"] = list.GetDataItem("schg_jbbz_special").ItemData;
                        _PostBackPaxx.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        _PostBackPaxx.Rows[0]["jbr"] = WorkUser.UserName;
                        _PostBackPaxx.Rows[0]["dhlx"] = "HGJBTH";
                        break;
                    case "xh_save_special":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_xhr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_xhrq_special"] = DateTime.Now.ToString();
                        break;
                    case "xh_submit_special":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_jbsjzt_special"] = 100;
                        dtTable.Rows[0]["schg_xhsjzt_special"] = 100;
                        dtTable.Rows[0]["schg_xhr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_xhrq_special"] = DateTime.Now.ToString();
                        dtTable.Rows[0]["schg_shsjzt_special"] = 0;
                        //提交复核（FA）后，需要安评小查信息数据完整性申报
                        if ((dtTable.Rows[0]["bjbh"].ToString().Contains("（FA）") || dtTable.Rows[0]["bjbh"].ToString().Contains("(FA)")) && dtTable.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            //校验是否重复提交
                            DataTable dt = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "SCHGXH");
                            if (dt.Rows.Count == 0)
                            {
                                DataTable dtAdd = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                dtAdd.Rows.Add(dtAdd.NewRow());
                                int tjjlbID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                dtAdd.Rows[0]["tjjlbID"] = tjjlbID.ToInt32();
                                dtAdd.Rows[0]["xmid"] = xmid;
                                dtAdd.Rows[0]["sclc"] = sclc;
                                dtAdd.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dtAdd.Rows[0]["jbr"] = WorkUser.LoginID;
                                dtAdd.Rows[0]["jllx"] = "SCHGXH";
                                _jsfwxxzzDal.Submitzzfwtjjlb(dtAdd);
                            }
                            else
                            {
                                dt.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dt.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(dt);
                            }
                        }
                        break;
                    case "xh_th_special":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_xhr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_xhrq_special"] = DateTime.Now.ToString();
                        // An xh return sets both the xh and the jb status columns to 80; its
                        // reason comes from schg_xhbz_special.
                        dtTable.Rows[0]["schg_xhsjzt_special"] = 80;
                        dtTable.Rows[0]["schg_jbsjzt_special"] = 80;
                        //BIM单独验收模型退回
                        _PostBackPaxx.Rows.Add(_PostBackPaxx.NewRow());
                        _PostBackPaxx.Rows[0]["LogID"] = xmjsbll._xmjsDal.GetRecID();
                        _PostBackPaxx.Rows[0]["xmid"] = xmid;
                        _PostBackPaxx.Rows[0]["sclc"] = sclc;
                        _PostBackPaxx.Rows[0]["PostBackReason"] = list.GetDataItem("schg_xhbz_special").ItemData;
                        _PostBackPaxx.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        _PostBackPaxx.Rows[0]["jbr"] = WorkUser.UserName;
                        _PostBackPaxx.Rows[0]["dhlx"] = "HGXHTH";
                        break;

                    case "sh_save_special":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_shr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_shrq_special"] = DateTime.Now.ToString();
                        break;
                    case "sh_submit_special":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_xhsjzt_special"] = 100;
                        dtTable.Rows[0]["schg_shsjzt_special"] = 100;
                        // Last special stage: xh and sh close at 100, and schg_spsjzt is set to 0
                        // as the next column in the hand-off.
                        dtTable.Rows[0]["schg_spsjzt"] = 0;
                        dtTable.Rows[0]["schg_shr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_shrq_special"] = DateTime.Now.ToString();
                        //提交复核（FA）后，需要安评小查信息数据完整性申报
                        if ((dtTable.Rows[0]["bjbh"].ToString().Contains("（FA）") || dtTable.Rows[0]["bjbh"].ToString().Contains("(FA)")) && dtTable.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            //校验是否重复提交
                            DataTable dt = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "SCHGSH");
                            // Tracking record for this stage uses jllx SCHGSH.
                            if (dt.Rows.Count == 0)
                            {
                                DataTable dtAdd = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                dtAdd.Rows.Add(dtAdd.NewRow());
                                int tjjlbID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                dtAdd.Rows[0]["tjjlbID"] = tjjlbID.ToInt32();
                                dtAdd.Rows[0]["xmid"] = xmid;
                                dtAdd.Rows[0]["sclc"] = sclc;
                                dtAdd.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dtAdd.Rows[0]["jbr"] = WorkUser.LoginID;
                                dtAdd.Rows[0]["jllx"] = "SCHGSH";
                                _jsfwxxzzDal.Submitzzfwtjjlb(dtAdd);
                            }
                            else
                            {
                                dt.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dt.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(dt);
                            }
                        }
                        break;
                    case "sh_th_special":
                        dtTable.Rows[0].ToDataRow(list);
                        dtTable.Rows[0]["schg_shr_special"] = WorkUser.LoginID;
                        dtTable.Rows[0]["schg_shrq_special"] = DateTime.Now.ToString();
                        // An sh return sets the xh and sh status columns to 70; its reason comes
                        // from schg_shbz_special.
                        dtTable.Rows[0]["schg_xhsjzt_special"] = 70;
                        dtTable.Rows[0]["schg_shsjzt_special"] = 70;
                        //BIM单独验收模型退回
                        _PostBackPaxx.Rows.Add(_PostBackPaxx.NewRow());
                        _PostBackPaxx.Rows[0]["LogID"] = xmjsbll._xmjsDal.GetRecID();
                        _PostBackPaxx.Rows[0]["xmid"] = xmid;
                        _PostBackPaxx.Rows[0]["sclc"] = sclc;
                        _PostBackPaxx.Rows[0]["PostBackReason"] = list.GetDataItem("schg_shbz_special").ItemData;
                        _PostBackPaxx.Rows[0]["PostBackDate"] = DateTime.Now.ToString();
                        _PostBackPaxx.Rows[0]["jbr"] = WorkUser.UserName;
                        _PostBackPaxx.Rows[0]["dhlx"] = "HGSHTH";
                        break;
                    default:
                        break;
                }

                // The project row is submitted before the post-back table, and the log and
                // tracking calls came earlier still. If a later save throws, those earlier calls
                // have already been made and the catch still reports Error.
                _hgzffDal.submitChangeXmxx(dtTable);
                xmjsbll._xmjsDal.submitChangePostBack(_PostBackPaxx);//BIM单独验收模型退回
                return new FunctionResult<string>()
                {
                    Result = "sucess",
                };
            }
            catch (Exception ex)
            {
                // Any failure, including a missing row or a non-numeric sclc, becomes an Error
                // result carrying the exception message; nothing is rethrown.
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }

        }

        /// <summary>
        /// 风险清单读取
        /// </summary>
        /// <returns></returns>
        public DataTable ReadQpxx(string xmid, bool sfth, string type, string pagetype)
        {
            // Unlike most readers here, returns the bare DataTable instead of a FunctionResult.
            return this._hgzffDal.ReadQpxx(xmid, sfth, type, pagetype);
        }

        /// <summary>
        /// 读取项目信息
        /// </summary>
        public FunctionResult<DataTable> ReadHgzff(string xmid)
        {
            var dt = this._hgzffDal.ReadHgzff(xmid);
            return new FunctionResult<DataTable>()
            {
                Result = dt,
            };
        }

        /// <summary>
        /// 读取人员信息
        /// </summary>
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            // userid is passed straight to the DAL lookup.
            var dt = this._hgzffDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable>()
            {
                Result = dt,
            };
        }

        /// <summary>
        /// 读取项目详情-验收现场负责人信息
        /// </summary>
        public FunctionResult<DataTable> GetXmxx_XF(string xmid)
        {
            var dt = this._hgzffDal.GetXmxx_XF(xmid);
            return new FunctionResult<DataTable>()
            {
                Result = dt,
            };
        }
    }
}
