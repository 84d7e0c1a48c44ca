/*
 * Carries out the kcsjryCheck step on a project. Paged lists and counts come from KcsjryCheck_DAL,
 * with the current WorkUser passed along. UpdateXmxx sets the step's state fields on the project
 * row and logs the action through HospiceDAL. For "tg" it also keeps a KCSJRYCHECK row in the
 * zzfwtjjlb table through Jsfwxxzz_DAL. Every operation code ends by submitting the project row.
 * Each constructor gives all three DAL objects their own DatabaseOperator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;


namespace SGTSC.BLL
{
    /// <summary>
    /// 勘察设计人员登陆检查
    /// </summary>
    public class KcsjryCheck_BLL
    {
        /// <summary>
        /// Used for the list and count scoping and for every log entry. With the parameterless
        /// constructor it is null, so "btg", "tg" and "cancel" throw, and UpdateXmxx returns an
        /// Error result.
        /// </summary>
        public AppUser WorkUser { get; set; }

        readonly KcsjryCheck_DAL _kcsjryckDal = new KcsjryCheck_DAL();
        readonly HospiceDAL _HospiceDAL = new HospiceDAL();
        readonly Jsfwxxzz_DAL _jsfwxxzzDal = new Jsfwxxzz_DAL();
        public KcsjryCheck_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _kcsjryckDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        public KcsjryCheck_BLL()
        {
            _kcsjryckDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        #region 施工图质量安全会审
        /// <summary>
        /// 获取质量安全会审列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveKcsjryCk_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
        {
            allRecordCount = 0;
            DataTable dt;
            // The "wsh" list is sorted by kcsjryCheck_hdrq, and every other type by schg_csrq,
            // both descending.
            if (type == "wsh")
            {
                dt = _kcsjryckDal.RetrieveKcsjryCk_List(condition, pageSize, pageIndex, " kcsjryCheck_hdrq desc ", out allRecordCount, type, WorkUser);
            }
            else
            {
                dt = _kcsjryckDal.RetrieveKcsjryCk_List(condition, pageSize, pageIndex, " schg_csrq desc ", out allRecordCount, type, WorkUser);
            }

            return new FunctionResult<DataTable> { Result = dt };
        }
        /// <summary>
        /// 获取数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type">tj：统计 cw:初稿已完成 qc:切次图审查</param>
        /// <returns></returns>
        public FunctionResult<int> GetKcsjryCheckCount(List<IDataItem> condition, string type)
        {
            // The type argument ("tj", "cw" or "qc" per its doc) and WorkUser go to the DAL
            // unchanged.
            var count = _kcsjryckDal.GetKcsjryCheckCount(condition, type, WorkUser);
            return new FunctionResult<int> { Result = count };
        }
        /// <summary>
        /// 保存审查信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            // sclc is used only for the log entries and the zzfwtjjlb row, but it must be numeric
            // because Convert.ToInt32 runs for each logged code. A missing project row or a bad
            // sclc returns an Error result.
            try
            {
                var XM_Table = _kcsjryckDal.ReadOnlyXmxx(xmid);
                switch (czlx)
                {
                    case "btg":
                        #region save douback
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);
                        // Rejection sets kcsjryCheck_sjzt 80 and wsbsxx_sjzt -20, and it records
                        // the time in kcsjryCheck_dhrq rather than in kcsjryCheck_hdrq.
                        XM_Table.Rows[0]["kcsjryCheck_sjzt"] = 80;
                        XM_Table.Rows[0]["kcsjryCheck_jbr"] = WorkUser.LoginID;
                        XM_Table.Rows[0]["kcsjryCheck_dhrq"] = DateTime.Now.ToString();
                        XM_Table.Rows[0]["wsbsxx_sjzt"] = -20;

                        // 记录操作日志
                        _HospiceDAL.AppendLog(Operation.退回.ToString(), SystemName.施工图审查系统.ToString(), xmid,
                            Convert.ToInt32(sclc), ModuleName.勘察设计人员登陆检查.ToString(), "",
                            WorkUser.LoginID, WorkUser.UserName);
                        #endregion
                        break;
                    case "tg":
                        #region save submit
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);
                        XM_Table.Rows[0]["kcsjryCheck_sjzt"] = 100;
                        // Passing also closes the initial check (schg_cssjzt 100) and resets
                        // schg_jbsjzt_special to 0. Both are fields that Jsfwxxzz_BLL's "xmzz"
                        // sets back to 0.
                        XM_Table.Rows[0]["schg_cssjzt"] = 100;
                        XM_Table.Rows[0]["kcsjryCheck_jbr"] = WorkUser.LoginID;

                        XM_Table.Rows[0]["kcsjryCheck_hdrq"] = DateTime.Now.ToString();
                        XM_Table.Rows[0]["wsbsxx_sjzt"] = 100;
                        XM_Table.Rows[0]["schg_jbsjzt_special"] = 0;
                        // 记录操作日志
                        _HospiceDAL.AppendLog(Operation.审核.ToString(), SystemName.施工图审查系统.ToString(), xmid,
                            Convert.ToInt32(sclc), ModuleName.勘察设计人员登陆检查.ToString(), "",
                            WorkUser.LoginID, WorkUser.UserName);

                        #region 报建编号含(FA)时记录提交
                        var xmmc = XM_Table.Rows[0]["bjbh"].ToString();
                        // xmmc holds bjbh here. The record is kept only when bjbh has either
                        // "(FA)" marker and jsfwsfzz is not "1", which excludes projects already
                        // processed by "xmzz".
                        if ((xmmc.Contains("（FA）") || xmmc.Contains("(FA)")) && XM_Table.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            DataTable tjjlb = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "KCSJRYCHECK");
                            // One record is kept per xmid, sclc and "KCSJRYCHECK". If none exists,
                            // a row is inserted with a new ID. Otherwise only jbrq and jbr of the
                            // first row are refreshed.
                            if (tjjlb.Rows.Count == 0)
                            {
                                DataTable newtjjlb = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                newtjjlb.Rows.Add(newtjjlb.NewRow());
                                int newID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                newtjjlb.Rows[0]["tjjlbID"] = Utilities.ToInt32(newID);
                                newtjjlb.Rows[0]["xmid"] = xmid;
                                newtjjlb.Rows[0]["sclc"] = sclc;
                                newtjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                newtjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                newtjjlb.Rows[0]["jllx"] = "KCSJRYCHECK";
                                _jsfwxxzzDal.Submitzzfwtjjlb(newtjjlb);
                            }
                            else
                            {
                                tjjlb.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                tjjlb.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(tjjlb);
                            }
                        }
                        #endregion

                        #endregion
                        break;
                    case "cancel":
                        #region cancel
                        // Withdrawal resets only kcsjryCheck_sjzt and restores wsbsxx_sjzt to 100.
                        // schg_cssjzt, kcsjryCheck_jbr and the stored times keep the values set by
                        // "tg" or "btg".
                        XM_Table.Rows[0]["kcsjryCheck_sjzt"] = 0;
                        XM_Table.Rows[0]["wsbsxx_sjzt"] = 100;
                        // 记录操作日志
                        _HospiceDAL.AppendLog(Operation.撤消.ToString(), SystemName.施工图审查系统.ToString(), xmid,
                            Convert.ToInt32(sclc), ModuleName.勘察设计人员登陆检查.ToString(), "",
                            WorkUser.LoginID, WorkUser.UserName);
                        #endregion
                        break;

                    // "bc" changes nothing, but the unchanged row is still submitted below.
                    case "bc":
                        break;
                    case "tj":
                        #region save
                        // "tj" applies the posted values, puts the step back to 0 with wsbsxx_sjzt
                        // 100, and writes no log.
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);
                        XM_Table.Rows[0]["kcsjryCheck_sjzt"] = 0;
                        XM_Table.Rows[0]["wsbsxx_sjzt"] = 100;
                        #endregion
                        break;
                }
                // The project row is submitted for every code, including unrecognised ones.
                _kcsjryckDal.submitChangeXmxx(XM_Table);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }
        #endregion

   
    }
}
