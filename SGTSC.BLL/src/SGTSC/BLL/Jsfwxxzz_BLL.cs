/*
 * Wraps Jsfwxxzz_DAL for the jsfwqr and jsxfh screens. Counts, paged lists and row reads pass
 * straight through. Two UpdateXmxx overloads write state. The four-argument overload submits one
 * Jsxfhjlb record, may add an fhyjb row, and closes the project's jsxfh step once ReadNofhjlb
 * returns no rows; its "cancel" reopens both. The HttpServerUtility overload records the jsfwqr
 * decision, and for "xmzz" it also clears later review states on the project, on its current round
 * row and on round "0".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using SGTSC.DAL;
using Bigdesk8;
using Bigdesk8.Data;

namespace SGTSC.BLL
{
    public class Jsfwxxzz_BLL
    {
        /// <summary>
        /// Read by RetrieveList_Jsxfh and by the HttpServerUtility overload of UpdateXmxx, so both
        /// need the AppUser constructor; otherwise they dereference null.
        /// </summary>
        public AppUser WorkUser { get; set; }

        readonly Jsfwxxzz_DAL _jsfwxxzzDal = new Jsfwxxzz_DAL();
        public Jsfwxxzz_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }

        public Jsfwxxzz_BLL()
        {
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }
        /// <summary>
        /// 获取项目数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<int> GetJsfwqrCount(List<IDataItem> condition, string type)
        {
            var count = _jsfwxxzzDal.GetJsfwqrCount(condition, type);
            return new FunctionResult<int> { Result = count };
        }
        /// <summary>
        /// 获取项目列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveJsfwqr_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // The DAL sorts by " jsfwqr_rq desc ", and its out value becomes the total record
            // count.
            var table = _jsfwxxzzDal.RetrieveJsfwqr_List(condition, pageSize, pageIndex, " jsfwqr_rq desc ", out allRecordCount);
            return new FunctionResult<DataTable> { Result = table };
        }
        /// <summary>
        /// 获取复审项目数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="fhzt"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveList_Jsxfh(List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount, string fhzt)
        {
            allRecordCount = 0;
            DataTable dt = new DataTable();
            // The list is scoped to the current user's LoginID and sorted by tjsj, then by xmid
            // descending. fhzt is forwarded unchanged.
            dt = _jsfwxxzzDal.RetrieveList_Jsxfh(WorkUser.LoginID, list, pageSize, pageIndex, " tjsj,xmid desc ", out allRecordCount, fhzt);
            return new FunctionResult<DataTable> { Result = dt };

        }
        /// <summary>
        /// 是否含未复审项目
        /// </summary>
        /// <param name="LoginID"></param>
        /// <returns></returns>
        public bool Existwfhxm(string LoginID)
        {
            return _jsfwxxzzDal.Existwfhxm(LoginID);
        }
        /// <summary>
        /// 获取项目数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadOnlyXmxx(string xmid)
        {
            return _jsfwxxzzDal.ReadOnlyXmxx(xmid);
        }
        /// <summary>
        /// 获取项目数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            return _jsfwxxzzDal.ReadXmxx(xmid);
        }
        /// <summary>
        /// 保存项目数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="jsxfhjlbID"></param>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, string jsxfhjlbID, List<IDataItem> list, string czlx)
        {
            // jsxfhjlbID identifies the single Jsxfhjlb record being submitted or withdrawn. A
            // missing record or project row throws on Rows[0], and the catch returns an Error
            // result.
            try
            {
                var Jsxfhjlb_table = _jsfwxxzzDal.ReadJsxfhjlb(jsxfhjlbID);
                var XM_Table = _jsfwxxzzDal.ReadOnlyXmxx(xmid);
                switch (czlx)
                {
                    case "tj":
                        #region DataItem数据项(程序预设值)

                        var fhjl = DataUtility.GetDataItem(list, "fhjl").ItemData;
                        // An fhyjb row is added when the posted fhjl is "80" or xmid equals
                        // "00010308". It copies the reviewer fields of the Jsxfhjlb record and
                        // stores the posted tznr text as fhyj.
                        if (fhjl == "80" || xmid == "00010308")//不通过
                        {
                            DataTable fyyjb_table = _jsfwxxzzDal.GetSchemafhyjb();
                            fyyjb_table.Rows.Add(fyyjb_table.NewRow());
                            int newID = _jsfwxxzzDal.GetfhyjbID();
                            fyyjb_table.Rows[0]["fhyjbId"] = Utilities.ToInt32(newID);
                            fyyjb_table.Rows[0]["xmid"] = xmid;
                            fyyjb_table.Rows[0]["jsxfhjlbID"] = Utilities.ToInt32(jsxfhjlbID);
                            fyyjb_table.Rows[0]["xmsczy_com"] = Jsxfhjlb_table.Rows[0]["xmsczy_com"];
                            fyyjb_table.Rows[0]["xmsczy"] = Jsxfhjlb_table.Rows[0]["xmsczy"];
                            fyyjb_table.Rows[0]["scr_sf"] = Jsxfhjlb_table.Rows[0]["scr_sf"];
                            fyyjb_table.Rows[0]["fhyj"] = DataUtility.GetDataItem(list, "tznr").ItemData;
                            _jsfwxxzzDal.Submitfhyjb(fyyjb_table);
                        }
                        // Posted values are applied to both rows first, so the sjzt and tjsj set
                        // just after always win over posted items of the same name.
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);
                        DataUtility.ToDataRow(list, Jsxfhjlb_table.Rows[0]);
                        Jsxfhjlb_table.Rows[0]["sjzt"] = 100;
                        Jsxfhjlb_table.Rows[0]["tjsj"] = DateTime.Now;
                        // The record is submitted before ReadNofhjlb is called, so that query runs
                        // after this record's sjzt 100 has been written.
                        _jsfwxxzzDal.SubmitJsxfhjlb(Jsxfhjlb_table);
                        //查看是否复审完成
                        var otherfh = _jsfwxxzzDal.ReadNofhjlb(xmid);
                        // The project's jsxfh step is closed with state 100, the current time and
                        // the value from ReadJsxfhjg only when no rows come back. Otherwise the
                        // project keeps its jsxfh fields and gets just the posted values.
                        if (otherfh.Rows.Count == 0)
                        {
                            XM_Table.Rows[0]["jsxfh_sjzt"] = 100;
                            XM_Table.Rows[0]["jsxfh_rq"] = DateTime.Now;
                            XM_Table.Rows[0]["jsxfhjg"] = _jsfwxxzzDal.ReadJsxfhjg(xmid);
                        }

                        #endregion
                        break;
                    // Withdrawal clears the record's sjzt, fhjl and tjsj. It also reopens the
                    // project's jsxfh fields even when other records were already finished. Any
                    // fhyjb row added earlier is left in place.
                    case "cancel":

                        Jsxfhjlb_table.Rows[0]["sjzt"] = 0;
                        Jsxfhjlb_table.Rows[0]["fhjl"] = 0;
                        Jsxfhjlb_table.Rows[0]["tjsj"] = DBNull.Value;
                        XM_Table.Rows[0]["jsxfh_sjzt"] = 0;
                        XM_Table.Rows[0]["jsxfh_rq"] = DBNull.Value;
                        XM_Table.Rows[0]["jsxfhjg"] = DBNull.Value;
                        _jsfwxxzzDal.SubmitJsxfhjlb(Jsxfhjlb_table);
                        break;
                    default:
                        break;
                }

                // The project row is submitted for every code, including unknown ones that changed
                // nothing.
                _jsfwxxzzDal.submitChangeXmxx(XM_Table);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 保存项目数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <param name="HSU"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list, string czlx, HttpServerUtility HSU)
        {
            // This reads the project row, the round row for the project's current sclc, and the
            // round "0" row, and submits all three at the end whatever the code. If any of them is
            // missing, it returns an Error result.
            try
            {
                var XM_Table = _jsfwxxzzDal.ReadOnlyXmxx(xmid);
                var Sclc_Table = _jsfwxxzzDal.ReadSclc(xmid, XM_Table.Rows[0]["sclc"].ToString());
                var zzSclc_Table = _jsfwxxzzDal.ReadSclc(xmid, "0");
                switch (czlx)
                {
                    case "fwjs":
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);
                        // For "fwjs", the decision is stored as jsfwsfzz -1 with the same state,
                        // time and operator fields that "xmzz" sets.
                        XM_Table.Rows[0]["jsfwsfzz"] = -1;
                        XM_Table.Rows[0]["jsfwqr_sjzt"] = 100;
                        XM_Table.Rows[0]["jsfwqr_rq"] = DateTime.Now;
                        XM_Table.Rows[0]["jsfwqr_czr"] = WorkUser.LoginID;
                        break;
                    case "xmzz":
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);

                        //新消防去掉（"（FA）"，"(FA)"）
                        string BJ_BH_XF = XM_Table.Rows[0]["bjbh"].ToString().Replace("(FA)", "").Replace("（FA）", "");
                        XM_Table.Rows[0]["bjbh"] = BJ_BH_XF;

                        XM_Table.Rows[0]["jsfwsfzz"] = 1;
                        XM_Table.Rows[0]["jsfwqr_sjzt"] = 100;
                        XM_Table.Rows[0]["jsfwqr_rq"] = DateTime.Now;
                        XM_Table.Rows[0]["jsfwqr_czr"] = WorkUser.LoginID;
                        // 重置初审环节
                        XM_Table.Rows[0]["schg_cssjzt"] = 0;
                        // 重置质量安全会审环节
                        XM_Table.Rows[0]["kcsjryCheck_sjzt"] = 0;
                        Sclc_Table.Rows[0]["yjsxhsjzt"] = 0;
                        Sclc_Table.Rows[0]["yjscssjzt"] = 0;
                        Sclc_Table.Rows[0]["yjsshsjzt"] = 0;
                        // 重置特殊重点工程审查信息
                        XM_Table.Rows[0]["schg_jbsjzt_special"] = 0;
                        XM_Table.Rows[0]["schg_xhsjzt_special"] = 0;
                        XM_Table.Rows[0]["schg_shsjzt_special"] = 0;
                        XM_Table.Rows[0]["schg_spsjzt"] = 0;
                        XM_Table.Rows[0]["schg_sjzt"] = 0;
                        XM_Table.Rows[0]["gd_sjzt"] = 0;
                        // Only the round "0" row has its yjsffsjzt reset, not the current round's,
                        // so that round's fee-sending step restarts.
                        zzSclc_Table.Rows[0]["yjsffsjzt"] = 0;
                        break;
                    default:
                        break;
                }
                // The submit order is current round, then round "0", then project.
                _jsfwxxzzDal.submitChangeSclc(Sclc_Table);
                _jsfwxxzzDal.submitChangeSclc(zzSclc_Table);
                _jsfwxxzzDal.submitChangeXmxx(XM_Table);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }

        public DataTable ReadJsxfhxx(string xmid)
        {
            return _jsfwxxzzDal.ReadJsxfhxx(xmid);
        }

        public DataTable ReadJsxfhjlb(string xmid, string xmsczy_com)
        {
            return _jsfwxxzzDal.ReadJsxfhjlb(xmid, xmsczy_com);
        }

        public DataTable ReadFhyjb(string xmid)
        {
            return _jsfwxxzzDal.ReadFhyjb(xmid);
        }
        /// <summary>
        /// 获取项目受理流程记录
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadSclc(string xmid)
        {
            // This calls the DAL's one-argument ReadOnlySclc with only xmid, so no round number
            // filters the rows.
            return _jsfwxxzzDal.ReadOnlySclc(xmid);
        }
    }
}
