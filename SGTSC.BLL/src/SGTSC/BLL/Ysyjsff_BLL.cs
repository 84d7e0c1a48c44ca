/*
 * Business layer for pre-review delay and fee-waiver requests, which come in two variants. The
 * main request lives on the project's round-0 row, and the vendor request lives on the row of the
 * project's current round. Reads, lists and counts pass straight to Ysyjsff_DAL and are wrapped in
 * FunctionResult, except the two approval-record readers, which return the table directly.
 * UpdateXmxx is the writer: by operation type it stamps user, time and status on those rows. It
 * may also add or refresh a record through Jsfwxxzz_DAL, open or remove an automatic round 1, and
 * append a log through HospiceDAL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using SGTSC.Common;
using SGTSC.DAL;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;

namespace SGTSC.BLL
{
    /// <summary>
    /// 预审延时及减免费
    /// </summary>
    public class Ysyjsff_BLL
    {
        ///登录者信息
        public AppUser WorkUser { get; set; }
        ///预审延时及减免费Dal
        Ysyjsff_DAL _ysyjsffDal = new Ysyjsff_DAL();
        ///建设项目外系统转换Dal
        Jsfwxxzz_DAL _jsfwxxzzDal = new Jsfwxxzz_DAL();
        ///HospiceDAL
        HospiceDAL _HospiceDAL = new HospiceDAL();
        /// <summary>
        /// 预审延时及减免费
        /// </summary>
        /// <param name="workUser">操作人</param>
        public Ysyjsff_BLL(AppUser workUser)
        {
            // UpdateXmxx stamps WorkUser's LoginID and UserName on rows and logs. After the
            // parameterless constructor, WorkUser is null and must be set before that call.
            this.WorkUser = workUser;
            _ysyjsffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            // All three DALs get separate DatabaseOperator instances.
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }
        /// <summary>
        /// 预审延时及减免费
        /// </summary>
        public Ysyjsff_BLL()
        {
            _ysyjsffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
            _jsfwxxzzDal.DB = new DatabaseOperator();
        }
        #region 表查询 泛型

        /// <summary>
        /// 预审延时减免费信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页页数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="allRecordCount">记录条数</param>
        public FunctionResult<DataTable> RetrieveYsyjsff_List(List<IDataItem> condition, string _qs, int pageSize, int pageIndex, out int allRecordCount)
        {
            // allRecordCount is zeroed first because an out parameter must be set on every path.
            // The data layer then fills it as out with the total row count across all pages.
            allRecordCount = 0;
            // Rows with a higher sftzd_sjzt come first, then the newest yjsffrq. _qs is forwarded
            // to the DAL unchanged.
            var result = _ysyjsffDal.RetrieveYsyjsff_List(condition, _qs, pageSize, pageIndex, "sftzd_sjzt desc,yjsffrq desc ",
                        out allRecordCount);
            return new FunctionResult<DataTable> { Result = result };
        }


        /// <summary>
        /// 延时减免费厂商信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页页数</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="allRecordCount">记录条数</param>
        public FunctionResult<DataTable> RetrieveCcyjsff_List(List<IDataItem> condition, string _qs, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Uses the same paging as the main list, but the DAL's Ccyjsff query sorts on the
            // vendor request date ccyjsffrq.
            var result = _ysyjsffDal.RetrieveCcyjsff_List(condition, _qs, pageSize, pageIndex, "sftzd_sjzt desc,ccyjsffrq desc ",
                        out allRecordCount);
            return new FunctionResult<DataTable> { Result = result };
        }

        /// <summary>
        /// 预审延时及减免费数据
        /// </summary>
        /// <param name="xmid">项目标识</param>
        public FunctionResult<DataTable> ReadYsyjsff(string xmid)
        {
            // Reads the main request data by project. ReadFsCcyjsff below reads the vendor variant
            // the same way.
            var result = _ysyjsffDal.ReadYsyjsff(xmid);
            return new FunctionResult<DataTable> { Result = result };
        }
        /// <summary>
        /// 预审延时及减免费数据
        /// </summary>
        /// <param name="xmid">项目标识</param>
        public FunctionResult<DataTable> ReadFsCcyjsff(string xmid)
        {
            var result = _ysyjsffDal.ReadFsCcyjsff(xmid);
            return new FunctionResult<DataTable> { Result = result };
        }
        #endregion
        /// <summary>
        /// 更新项目数据状态
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <param name="list">list</param>
        /// <param name="czlx">操作类型</param>
        public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list, string czlx)
        {
            try
            {
                // Two round rows are loaded. Round 0 holds the main request (save, submit,
                // cancel), and the current round holds the vendor request (ccsave, submitcc). For
                // example, with project sclc "2", ccsave edits the round-2 row while save edits
                // the round-0 row.
                DataTable dtXmxx = _ysyjsffDal.ReadOnlyXmxx(xmid);
                DataTable dtSclc = _ysyjsffDal.ReadOnlySclc(xmid, "0");
                string sclc = dtXmxx.Rows[0]["sclc"].ToString();
                DataTable dtScfssClc = _ysyjsffDal.ReadOnlySclc(xmid, sclc);
                switch (czlx)
                {
                    //延时及减免费厂商信息实质性保存
                    case "ccsave":
                        // ccsave writes its own table right away. The shared write after the
                        // switch then also saves the round-0 table, which this case leaves
                        // unmodified in memory.
                        DataUtility.ToDataRow(list, dtScfssClc.Rows[0]);
                        dtScfssClc.Rows[0]["ccyjsffsjzt"] = 0;
                        dtScfssClc.Rows[0]["ccyjsffjbr"] = WorkUser.LoginID;
                        dtScfssClc.Rows[0]["ccyjsffrq"] = DateTime.Now.ToString(); 
                        _ysyjsffDal.submitChangeSclc(dtScfssClc);
                        _HospiceDAL.AppendLog(Operation.Add.ToString(), SystemName.YS.ToString(), xmid, 0, ModuleName.CcyjsffDel.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    //延时及减免费信息实质性保存
                    case "save":

                        DataUtility.ToDataRow(list, dtSclc.Rows[0]);
                        // Status 0 marks the main request as saved; submit sets the same column to
                        // 100.
                        dtSclc.Rows[0]["yjsffsjzt"] = 0;
                        dtSclc.Rows[0]["yjsffrid"] = WorkUser.LoginID;
                        dtSclc.Rows[0]["yjsffrq"] = DateTime.Now.ToString();
                        _HospiceDAL.AppendLog(Operation.Add.ToString(), SystemName.YS.ToString(), xmid, 0, ModuleName.YjsffDel.ToString(), "", WorkUser.LoginID, WorkUser.UserName);
                        break;

                    //延时及减免费申请提交
                    case "submit":
                        DataUtility.ToDataRow(list, dtSclc.Rows[0]);
                        dtSclc.Rows[0]["yjsffsjzt"] = 100;
                        dtSclc.Rows[0]["yjsffrid"] = WorkUser.LoginID;
                        dtSclc.Rows[0]["yjsffrq"] = DateTime.Now.ToString();
                        // The FA marker in bjbh is accepted with either full-width or ASCII
                        // parentheses.
                        Boolean isFa = Convert.ToBoolean(dtXmxx.Rows[0]["bjbh"].ToString().Contains("（FA）") || dtXmxx.Rows[0]["bjbh"].ToString().Contains("(FA)"));
                        // 抚安判断
                        if (isFa && dtXmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            // The DAL is given a fresh DatabaseOperator before the record lookup
                            // and write.
                            _jsfwxxzzDal.DB = new DatabaseOperator();
                            // Looks up the recommendation record for round "0" with type "YJSFF".
                            DataTable dt = _jsfwxxzzDal.Readzzfwtjjlb(xmid, "0", "YJSFF");//推荐给系统同步设计单位表
                            // If nothing is found, a new row is built with an ID from
                            // GetzzfwtjjlbID. Otherwise only the handler and date on the found
                            // record are refreshed, so a repeated submit updates that record
                            // instead of adding another.
                            if (dt.Rows.Count == 0)
                            {
                                DataTable sub = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                sub.Rows.Add(sub.NewRow());
                                int tjjlbID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                sub.Rows[0]["tjjlbID"] = tjjlbID.ToInt32();
                                sub.Rows[0]["xmid"] = xmid;
                                sub.Rows[0]["sclc"] = 0;
                                sub.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                sub.Rows[0]["jbr"] = WorkUser.LoginID;
                                sub.Rows[0]["jllx"] = "YJSFF";
                                _jsfwxxzzDal.Submitzzfwtjjlb(sub);
                            }
                            else
                            {
                                dt.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dt.Rows[0]["jbr"] = WorkUser.LoginID;
                                _jsfwxxzzDal.Submitzzfwtjjlb(dt);
                            }

                        }
                        // The jsfwsfzz flag that gates the FA record also gates automatic round
                        // creation: a value of "1" skips both.
                        if (dtXmxx.Rows[0]["jsfwsfzz"].ToString() != "1")//判断是否建设方外系统转过来大于则不执行
                        {
                            string sqlxlb = "";
                            // Only a round-0 row whose scjl reads "80" leads on to opening round
                            // 1.
                            if (sqlxlb == "80" || dtSclc.Rows[0]["scjl"].ToString() == "80")
                            {
                                // Projects whose gclb_com is XFZX get no automatic round.
                                if (dtXmxx.Rows[0]["gclb_com"].ToString() != "XFZX")//不是消防只审系统不转
                                {
                                    // Builds a round-1 row from the round table's schema, with a
                                    // RecId from the DAL, a not-finished state and a start time of
                                    // now.
                                    DataTable task = _ysyjsffDal.GetSchemaSclc();
                                    task.Rows.Add(task.NewRow());
                                    string recId = _ysyjsffDal.GetRecId();
                                    task.Rows[0]["xmid"] = xmid;
                                    task.Rows[0]["RecId"] = recId;
                                    task.Rows[0]["sclc"] = 1;
                                    task.Rows[0]["DataState"] = XmDataState.NotFinished;
                                    task.Rows[0]["sj_ksrq"] = DateTime.Now.ToString();
                                    // The project's current round is set to 1 and saved even when
                                    // a round-1 row already exists. The new row is inserted only
                                    // if none exists, so repeated submits do not add a second one.
                                    // Cancel uses this sclc of "1" to undo the step.
                                    dtXmxx.Rows[0]["sclc"] = 1;
                                    _ysyjsffDal.submitChangeXmxx(dtXmxx);
                                    if (!_ysyjsffDal.ReadOnlySclc(xmid, task.Rows[0]["sclc"].ToString()).HasData())
                                    {
                                        _ysyjsffDal.submitChangeSclc(task);
                                    }
                                }
                            }
                        }
                        // The log entry is written with round 0, matching the row edited in this
                        // case.
                        _HospiceDAL.AppendLog(
                            Operation.Finish.ToString(),
                            SystemName.YS.ToString(), xmid, 0, ModuleName.YjsffDel.ToString(),
                            "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    //延时及减免费厂商申请提交
                    case "submitcc":
                        // Vendor submit stamps status 100, handler and date on the current-round
                        // row.
                        DataUtility.ToDataRow(list, dtScfssClc.Rows[0]);
                        dtScfssClc.Rows[0]["ccyjsffsjzt"] = 100;
                        dtScfssClc.Rows[0]["ccyjsffjbr"] = WorkUser.LoginID;
                        dtScfssClc.Rows[0]["ccyjsffrq"] = DateTime.Now.ToString(); 
                        // 抚安判断
                        if ((dtXmxx.Rows[0]["bjbh"].ToString().Contains("（FA）") || dtXmxx.Rows[0]["bjbh"].ToString().Contains("(FA)")) && dtXmxx.Rows[0]["jsfwsfzz"].ToString() != "1")
                        {
                            _jsfwxxzzDal.DB = new DatabaseOperator();
                            // Unlike the main submit, the record is keyed by the project's current
                            // round and type CCYJSFF. For example, a project sclc of "2" gives a
                            // record for round 2.
                            DataTable dt = _jsfwxxzzDal.Readzzfwtjjlb(xmid, sclc, "CCYJSFF");//推荐给系统同步设计单位表
                            if (dt.Rows.Count == 0)
                            {
                                DataTable sub = _jsfwxxzzDal.GetSchemazzfwtjjlb();
                                sub.Rows.Add(sub.NewRow());
                                int tjjlbID = _jsfwxxzzDal.GetzzfwtjjlbID();
                                sub.Rows[0]["tjjlbID"] = tjjlbID.ToInt32();
                                sub.Rows[0]["xmid"] = xmid;
                                sub.Rows[0]["sclc"] = sclc;
                                sub.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                sub.Rows[0]["jbr"] = WorkUser.LoginID;
                                sub.Rows[0]["jllx"] = "CCYJSFF";
                                _jsfwxxzzDal.Submitzzfwtjjlb(sub);
                            }
                            else
                            {
                                dt.Rows[0]["jbrq"] = DateTime.Now.ToString();
                                dt.Rows[0]["jbr"] = WorkUser.LoginID;

                                _jsfwxxzzDal.Submitzzfwtjjlb(dt);
                            }

                        }

                        // The vendor round row is written here, and the shared write after the
                        // switch still saves the round-0 table.
                        _ysyjsffDal.submitChangeSclc(dtScfssClc);
                        // The log passes round 0 even though the edited row belongs to the current
                        // round.
                        _HospiceDAL.AppendLog(
                            Operation.Finish.ToString(),
                            SystemName.YS.ToString(), xmid, 0, ModuleName.CcyjsffDel.ToString(),
                            "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    //取消申请
                    case "cancel":
                        // Cancel applies no form values. It resets the main request status to 0.
                        dtSclc.Rows[0]["yjsffsjzt"] = 0;
                        // A current round of "1" is treated as the automatic round opened by
                        // submit. That round's rows are deleted and the project returns to round
                        // 0, whatever way round 1 was reached.
                        if (dtXmxx.Rows[0]["sclc"].ToString() == "1")//判断是否生成了自动受理流程
                        {
                            _ysyjsffDal.DeleteSclcByXmid(xmid, "1");//删除
                            dtXmxx.Rows[0]["sclc"] = 0;
                            _ysyjsffDal.submitChangeXmxx(dtXmxx);
                        }
                        _HospiceDAL.AppendLog(
                            Operation.Cancel.ToString(),
                            SystemName.YS.ToString(), xmid, 0, ModuleName.YjsffDel.ToString(),
                            "", WorkUser.LoginID, WorkUser.UserName);
                        break;
                    default:
                        break;
                }

                // Runs for every czlx, including unknown ones, and saves the round-0 table.
                _ysyjsffDal.submitChangeSclc(dtSclc);
                return new FunctionResult<string> { Result = "sucess" };

            }
            catch (Exception e)
            {
                // Any exception, such as a missing project or round-0 row making Rows[0] throw,
                // becomes Failed. Writes already made earlier in the same call are not undone
                // here.
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新项目数据状态失败：" + e.Message);
            }
        }

        /// <summary>
        /// 人员岗位信息
        /// </summary>
        /// <param name="userid">人员ID</param>
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            var result = _ysyjsffDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable> { Result = result };
        }

        /// <summary>
        /// Sclc nolock
        /// </summary>
        /// <param name="xmid">项目标识</param>
        /// <param name="sclc">第几次审查</param>
        public FunctionResult<DataTable> ReadOnlySclc(string xmid, string sclc)
        {
            // A direct read of one round row by project and round number given as a string.
            var result = _ysyjsffDal.ReadOnlySclc(xmid, sclc);
            return new FunctionResult<DataTable> { Result = result };
        }
        /// <summary>
        /// 预审延时减免费统计
        /// </summary>
        public FunctionResult<int> GetYsyjsffCount(List<IDataItem> condition, string type, string _qs)
        {
            // Condition, type and _qs go to the DAL unchanged; only the count is wrapped.
            var result = _ysyjsffDal.GetYsyjsffCount(condition, type, _qs);
            return new FunctionResult<int> { Result = result };
        }
        /// <summary>
        /// 预审延时减免费统计
        /// </summary>
        public FunctionResult<int> GetCcyjsffCount(List<IDataItem> condition, string type, string _qs)
        {
            var result = _ysyjsffDal.GetCcyjsffCount(condition, type, _qs);
            return new FunctionResult<int> { Result = result };
        }

        /// <summary>
        /// 加载审查费用收费人
        /// </summary>
        /// <param name="xmid">项目表识</param>
        /// <param name="xmsczy_com">专业</param>
        public FunctionResult<string> ReadSchzrsf(string xmid, string xmsczy_com)
        {
            // Returns the DAL's string for the project and specialty, wrapped in a FunctionResult.
            var result = _ysyjsffDal.ReadSchzrsf(xmid, xmsczy_com);
            return new FunctionResult<string> { Result = result };
        }

        /// <summary>
        /// 验审延时、免费审批记录
        /// </summary>
        /// <param name="list">list</param>
        public DataTable Readyjsspjl(List<IDataItem> list)
        {
            // Returns the table without a FunctionResult, so any exception from the DAL reaches
            // the caller.
            DataTable dt = _ysyjsffDal.Readyjsspjl(list);
            return dt;
        }

        /// <summary>
        /// 验审延时、免费审批记录返回合并后
        /// </summary>
        /// <param name="list">list</param>
        public DataTable Readyjsspjlhbhs(List<IDataItem> list)
        {
            // Same as Readyjsspjl, but reads the merged form of the approval records.
            DataTable dt = _ysyjsffDal.Readyjsspjlhbhs(list);
            return dt;
        }
    }
}
