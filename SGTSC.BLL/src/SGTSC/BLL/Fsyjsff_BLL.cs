/*
 * Handles the fee-sending step of each project's review rounds. The list, count and read calls
 * pass straight through to Fsyjsff_DAL and wrap the returned table or count in a FunctionResult.
 * UpdateXmxxFs loads the project row and the row for the given round, then edits them according to
 * the operation code. Depending on the code, it may create the next round's row, move the project
 * to that round, or write an operation log through HospiceDAL. It then submits the given round's
 * row. Each constructor gives both DAL objects their own DatabaseOperator, but only the AppUser
 * constructor sets WorkUser, which every logging branch reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using System.Web;

namespace SGTSC.BLL
{
    /// <summary>
    /// 发送延期审查费用
    /// </summary>
    public class Fsyjsff_BLL
    {
        /// <summary>
        /// Supplies LoginID and UserName to the operation logs. With the parameterless constructor
        /// it stays null, so the "save", "Lssumbit", "Lscancel" and logging "submit" paths throw,
        /// and the caller gets an Error result instead.
        /// </summary>
        public AppUser WorkUser { get; set; }

        readonly Fsyjsff_DAL _fsyjsffDal = new Fsyjsff_DAL();
        readonly HospiceDAL _HospiceDAL = new HospiceDAL();
        public Fsyjsff_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _fsyjsffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }

        public Fsyjsff_BLL()
        {
            _fsyjsffDal.DB = new DatabaseOperator();
            _HospiceDAL.DB = new DatabaseOperator();
        }
        /// <summary>
        /// 获取发送延期审查费项目列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveFsyjsff_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // The DAL fills the total row count through the out argument, so it is zeroed first to
            // satisfy the out contract.
            allRecordCount = 0;
            // The DAL is given the order clause " xmid desc ", and its out value becomes this
            // method's total record count.
            var table = _fsyjsffDal.RetrieveFsyjsff_List(condition, pageSize, pageIndex, " xmid desc ", out allRecordCount);
            return new FunctionResult<DataTable> { Result = table };
        }
        /// <summary>
        /// 获取发送延期审查费用预发项目列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveFsyjsffYff_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // This uses the same paging and ordering as RetrieveFsyjsff_List but calls the DAL's
            // pre-issue list query.
            var table = _fsyjsffDal.RetrieveFsyjsffYff_List(condition, pageSize, pageIndex, " xmid desc ", out allRecordCount);
            return new FunctionResult<DataTable> { Result = table };
        }
        /// <summary>
        /// 读取发送延期审查费项目数据
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadFsyjsff(string xmid, string sclc)
        {
            var table = _fsyjsffDal.ReadFsyjsff(xmid, sclc);
            return new FunctionResult<DataTable> { Result = table };
        }

        /// <summary>
        /// 更改状态
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmxxFs(string xmid, string sclc, List<IDataItem> list, string czlx)
        {
            // The operation code czlx selects the branch, and an unknown code still resubmits the
            // round row unchanged. An empty project or round table (Rows[0]) or a non-numeric sclc
            // throws, and the catch turns that into an Error result carrying the exception
            // message.
            try
            {
                var XM_Table = _fsyjsffDal.ReadOnlyXmxx(xmid);
                var Sclc_Table = _fsyjsffDal.ReadOnlySclc(xmid, sclc);
                switch (czlx)
                {
                    case "save":
                        // The posted items are copied onto the round row before yjsffsjzt and
                        // yjsffrq are set, so those two fields always end up with the fixed values
                        // below, whatever was posted.
                        DataUtility.ToDataRow(list, Sclc_Table.Rows[0]);
                        Sclc_Table.Rows[0]["yjsffsjzt"] = 0;
                        Sclc_Table.Rows[0]["yjsffrq"] = DateTime.Now.ToString();
                        // 记录操作日志
                        _HospiceDAL.AppendLog(Operation.添加.ToString(), SystemName.联审联办上传系统.ToString(), xmid,
                                              Convert.ToInt32(sclc), ModuleName.发送延期审查费.ToString(), "",
                                              WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "Lssumbit":
                        DataUtility.ToDataRow(list, Sclc_Table.Rows[0]);
                        Sclc_Table.Rows[0]["yjsffsjzt"] = 100;
                        Sclc_Table.Rows[0]["yjsffrq"] = DateTime.Now.ToString();
                        // A round whose scjl is "80" opens the next round. For example, sclc "2"
                        // creates a row with sclc 3 and DataState 未生成, and moves the project's
                        // sclc to 3.
                        if (Sclc_Table.Rows[0]["scjl"].ToString() == "80")
                        {
                            DataTable lsSclcTable = _fsyjsffDal.GetSchemaSclc();
                            lsSclcTable.Rows.Add(lsSclcTable.NewRow());
                            var lsRecId = _fsyjsffDal.GetRecId();
                            lsSclcTable.Rows[0]["xmid"] = xmid;
                            lsSclcTable.Rows[0]["RecId"] = lsRecId;
                            lsSclcTable.Rows[0]["sclc"] = Convert.ToInt32(sclc) + 1;
                            lsSclcTable.Rows[0]["DataState"] = XmDataState.未生成;
                            lsSclcTable.Rows[0]["sj_ksrq"] = DateTime.Now.ToString();

                            // The project row is submitted before the new round row, and the
                            // current round row is submitted last.
                            XM_Table.Rows[0]["sclc"] = Convert.ToInt32(sclc) + 1;
                            _fsyjsffDal.submitChangeXmxx(XM_Table);
                            // The new row is inserted only if no row with that round number exists
                            // yet. Repeating the step therefore adds no duplicate round, although
                            // the project's sclc is written again.
                            if (!Utilities.HasData(_fsyjsffDal.ReadOnlySclc(xmid, lsSclcTable.Rows[0]["sclc"].ToString())))
                            {
                                _fsyjsffDal.submitChangeSclc(lsSclcTable);
                            }
                        }
                        // 记录操作日志
                        _HospiceDAL.AppendLog(Operation.流程结束.ToString(), SystemName.联审联办上传系统.ToString(), xmid,
                                              Convert.ToInt32(sclc), ModuleName.发送延期审查费.ToString(), "",
                                              WorkUser.LoginID, WorkUser.UserName);
                        break;
                    case "submit":
                        DataUtility.ToDataRow(list, Sclc_Table.Rows[0]);
                        var sfBIM = XM_Table.Rows[0]["sfBIM"].ToString();
                        string sfBIM_MD5 = "";

                        // The round is closed with yjsffsjzt 100, and the step is logged, only
                        // when sclc is not "0" and either gclb_com differs from GclbType.XF or
                        // scjl is "80". In every other case "submit" only applies the posted
                        // values.
                        if ((XM_Table.Rows[0]["gclb_com"].ToString() != GclbType.XF.ToString() ||
                             Sclc_Table.Rows[0]["scjl"].ToString() == "80" ||
                             (sfBIM_MD5 == "80"))
                            && sclc != "0")
                        {
                            Sclc_Table.Rows[0]["yjsffsjzt"] = 100;
                            // The next round opens only when scjl is "80" and gclb_com is not
                            // "XFZX". For example, sclc "1" creates round 2 and sets the project's
                            // sclc to 2, as in "Lssumbit".
                            if ((Sclc_Table.Rows[0]["scjl"].ToString() == "80" ||
                             (sfBIM_MD5 == "80")) && XM_Table.Rows[0]["gclb_com"].ToString() != "XFZX")
                            {
                                DataTable newSclcTable = _fsyjsffDal.GetSchemaSclc();
                                newSclcTable.Rows.Add(newSclcTable.NewRow());
                                var RecId = _fsyjsffDal.GetRecId();
                                newSclcTable.Rows[0]["xmid"] = xmid;
                                newSclcTable.Rows[0]["RecId"] = RecId;
                                newSclcTable.Rows[0]["sclc"] = Convert.ToInt32(sclc) + 1;
                                newSclcTable.Rows[0]["DataState"] = XmDataState.未生成;
                                newSclcTable.Rows[0]["sj_ksrq"] = DateTime.Now.ToString();

                                XM_Table.Rows[0]["sclc"] = Convert.ToInt32(sclc) + 1;
                                _fsyjsffDal.submitChangeXmxx(XM_Table);
                                if (!Utilities.HasData(_fsyjsffDal.ReadOnlySclc(xmid, newSclcTable.Rows[0]["sclc"].ToString())))
                                {
                                    _fsyjsffDal.submitChangeSclc(newSclcTable);
                                }
                            }
                            // 记录操作日志
                            _HospiceDAL.AppendLog(Operation.流程结束.ToString(), SystemName.联审联办上传系统.ToString(), xmid,
                                                  Convert.ToInt32(sclc), ModuleName.发送延期审查费.ToString(), "",
                                                  WorkUser.LoginID, WorkUser.UserName);
                        }
                        break;
                    // This reverses the round opening done by "submit" or "Lssumbit". With scjl
                    // "80" it deletes round sclc+1 and puts the project back on sclc. Posted
                    // values are not applied here, and nothing is logged.
                    case "cancel":
                        Sclc_Table.Rows[0]["yjsffsjzt"] = 0;
                        if (Sclc_Table.Rows[0]["scjl"].ToString() == "80")
                        {
                            _fsyjsffDal.DeleteSclcByXmid(xmid, Convert.ToString(Convert.ToInt32(sclc) + 1));
                            XM_Table.Rows[0]["sclc"] = sclc;
                            _fsyjsffDal.submitChangeXmxx(XM_Table);
                        }
                        break;
                    case "Lscancel":
                        // Unlike "cancel", this only resets the state and logs under the 联审发送延期审查费
                        // module; it never deletes the next round.
                        Sclc_Table.Rows[0]["yjsffsjzt"] = 0;
                        // 记录操作日志
                        _HospiceDAL.AppendLog(Operation.撤消.ToString(), SystemName.联审联办上传系统.ToString(), xmid,
                                              Convert.ToInt32(sclc), ModuleName.联审发送延期审查费.ToString(), "",
                                              WorkUser.LoginID, WorkUser.UserName);
                        break;
                    default:
                        break;
                }
                // Every branch, including an unrecognised code, reaches this submit of the given
                // round's row.
                _fsyjsffDal.submitChangeSclc(Sclc_Table);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                // The message is the fixed prefix plus the exception text, so the caller can see
                // why the update failed.
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 读取人员信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadRyxxBykeys(string userid)
        {
            var table = _fsyjsffDal.ReadRyxxBykeys(userid);
            return new FunctionResult<DataTable> { Result = table };
        }
        /// <summary>
        /// 获取项目数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<int> GetFsyjsffCount(List<IDataItem> condition,string type)
        {
            // The type argument goes to the DAL unchanged and selects which count it returns.
            var count = _fsyjsffDal.GetFsyjsffCount(condition, type);
            return new FunctionResult<int> { Result = count };
        }
        

    }
}
