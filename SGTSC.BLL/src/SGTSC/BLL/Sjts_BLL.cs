/*
 * Business layer over Sjts_DAL. It reads project, specialty, contract, unit-project and relation
 * data for pushing project records, and it pages and counts the push list. It maintains
 * SGTSC_SCXM_KCSCXM rows keyed by RecID and SGTSC_DataExRealation rows read by xmid, which store
 * jg_xmid with a time (tsrq) and a login ID (tsr). Reads call the DAL directly. The create and
 * update methods load a schema or an existing row, apply the caller's items, fill ID and audit
 * columns, submit, and turn exceptions into Error results. GetGclbCode is a pure lookup from
 * category codes to short code strings, and WorkUser must be set before methods that use the
 * user's login ID or name.
 */
using System;
using System.Collections.Generic;
using Bigdesk8.Data;
using Bigdesk8;
using System.Data;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    public class Sjts_BLL
    {
        /// <summary>
        /// 工作登录人
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// One DAL per instance, and both constructors give it a new DatabaseOperator, so
        /// RollbackTransaction in CreateSGTSC_DataExRealation acts on this instance's operator
        /// only.
        /// </summary>
        private Sjts_DAL _sjtsDal = new Sjts_DAL();

        public Sjts_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _sjtsDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// WorkUser stays null here. RetrieveDataExchage then passes null to the DAL, GetXmjbxx
        /// throws NullReferenceException, and the two relation writes return Error results, unless
        /// WorkUser is assigned first.
        /// </summary>
        public Sjts_BLL()
        {
            _sjtsDal.DB = new DatabaseOperator();
        }
        public FunctionResult<int> GetDataExchangeCount(List<IDataItem> condition, string type)
        {
            // Unlike RetrieveDataExchage, no user is passed to the count query; type is forwarded
            // unchecked.
            int num = _sjtsDal.GetDataExchangeCount(condition, type);//增加条件类型参数
            return new FunctionResult<int>() { Result = num };
        }
        /// <summary>
        /// 得到数据推送列表
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveDataExchage(AppUser userInfo,List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Sorted by tsrq descending, the time that the relation create and update methods
            // stamp, so the latest pushes list first; the DAL receives WorkUser.
            return new FunctionResult<DataTable>() { Result = _sjtsDal.RetrieveDataExchage(WorkUser, list, pageSize, pageIndex, " tsrq desc ", out allRecordCount) };
        }

        /// <summary>
        /// 官网机构项目ID
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable Read_jgxmid(string xmid)
        {
            return _sjtsDal.Read_jgxmid(xmid);
        }

        /// <summary>
        /// 工程类别
        /// </summary>
        /// <param name="gclb_com"></param>
        /// <param name="gczlb_com"></param>
        /// <returns></returns>
        public string GetGclbCode(string gclb_com, string gczlb_com)
        {
            // Returns an empty string for any unmatched input, including a null gclb_com, because
            // the switch has no default case.
            string strRet = string.Empty;

            // Matching is exact and case-sensitive, so "fj" does not match "FJ"; gczlb_com is
            // consulted only for ZX.
            switch (gclb_com)
            {
                case "FJ":
                    strRet = "4";
                    break;

                case "SZ":
                    strRet = "9";
                    break;

                case "ZX":

                    // ZX maps the subcodes 25 to 28 onto 5 to 8. For example, ("ZX", "27") gives
                    // "7", while ("ZX", "29") leaves the empty string.
                    if (gczlb_com == "25")
                    {
                        strRet = "5";
                    }
                    else if (gczlb_com == "26")
                    {
                        strRet = "6";
                    }
                    else if (gczlb_com == "27")
                    {
                        strRet = "7";
                    }
                    else if (gczlb_com == "28")
                    {
                        strRet = "8";
                    }

                    break;

                case "JC":
                    strRet = "3";
                    break;

                // FK and SK both give "1", so the result alone cannot tell them apart.
                case "FK":
                    strRet = "1";
                    break;

                case "SK":
                    strRet = "1";
                    break;

                case "JK":
                    strRet = "11";
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// 项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {
            return _sjtsDal.ReadXmxx(xmid);
        }

        /// <summary>
        /// 项目表
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmjbxx(string xmid, string xmtybsm, string jgmc, string jgzzjgdm, string prjNum)
        {
            // Passes WorkUser.UserName as an extra argument. No try surrounds this call, so a null
            // WorkUser or a DAL error throws to the caller.
            return _sjtsDal.GetXmjbxx(xmid, xmtybsm, jgmc, jgzzjgdm, prjNum, WorkUser.UserName);
        }

        #region 临时代码
        /// <summary>
        /// 临时代码
        /// </summary>
        /// <param name="prjNum">小程序类型为UserName的字段，仅仅作为验证机构项目的唯一性，填充字段没有意义；小程序类型为UserName的字段(BSM)</param>
        /// <param name="jgmc"></param>
        /// <returns></returns>
        public DataTable GetLxxmxx(string prjNum, string jgmc)
        {
            // prjNum and jgmc are forwarded in that order, and the raw DataTable is returned
            // without catching errors.
            return _sjtsDal.GetLxxmxx(prjNum, jgmc);
        }

        /// <summary>
        /// 获取立项项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="zzjgdm"></param>
        /// <returns></returns>
        public DataTable GetTyxmbsmInXmxxs(string xmid, string zzjgdm)
        {
            // xmid and zzjgdm go to the DAL unchanged.
            return _sjtsDal.GetTyxmbsmInXmxxs(xmid, zzjgdm);
        }

        /// <summary>
        /// 拥有单体
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateXmZy_Relation(string xmid, DataTable dt)
        {
            // The DAL call is not wrapped in a try, so a failure throws instead of returning an
            // Error; the only return gives Result sucess.
            _sjtsDal.submitXmZy_Relation(xmid, dt);
            return new FunctionResult<string>() { Result = "sucess" };
        }
        #endregion

        /// <summary>
        /// 项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmxx(string xmid)
        {
            return _sjtsDal.GetXmxx(xmid);
        }

        /// <summary>
        /// 项目专业信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="zybh"></param>
        /// <returns></returns>
        public DataTable GetSczyxx(string xmid, string zybh)
        {
            return _sjtsDal.GetSczyxx(xmid, zybh);
        }


        /// <summary>
        /// 获取康成项目类型
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public string GetKcXMType(string xmid)
        {

            // Returns the DAL's string as is, without a FunctionResult wrapper, so errors
            // propagate.
            return _sjtsDal.GetKcXMType(xmid);
        }
        /// <summary>
        /// 康成项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetKcXMXX(string xmid)
        {
            return _sjtsDal.GetKcXMXX(xmid);
        }
        /// <summary>
        /// 康成项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmtybsm"></param>
        /// <returns></returns>
        public DataTable GetKcXMXX(string xmid, string xmtybsm)
        {
            // Overload that also passes xmtybsm; the one-argument version sends xmid alone.
            return _sjtsDal.GetKcXMXX(xmid, xmtybsm);
        }

        /// <summary>
        /// 项目合同备案
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmHtbaxx(string xmid)
        {
            return _sjtsDal.GetXmHtbaxx(xmid);
        }

        /// <summary>
        /// 项目合同备案
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmtybsm"></param>
        /// <returns></returns>
        public DataTable GetXmHtbaxx(string xmid, string xmtybsm)
        {
            // Same pattern as GetKcXMXX: this overload adds xmtybsm to the DAL call.
            return _sjtsDal.GetXmHtbaxx(xmid, xmtybsm);
        }

        /// <summary>
        /// 读单体工程版本
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="KCXMGuid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadSGTSC_SCXM_KCSCXM(string xmid, string KCXMGuid)
        {
            
            // DAL exceptions are not caught here; the table is only wrapped as Result.
            DataTable dt = _sjtsDal.ReadSGTSC_SCXM_KCSCXM(xmid, KCXMGuid);

            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 单体工程
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <returns>返回RecID</returns>
        public FunctionResult<string> CreateSGTSC_SCXM_KCSCXM(string xmid, List<IDataItem> list)
        {
            string reStr = string.Empty;
            try
            {
                // Builds a new row from the table's schema and applies the list. RecID from the
                // DAL and XMGuid from xmid are assigned afterwards, so they replace any values the
                // list carried.
                DataTable dt2 = _sjtsDal.GetSGTSC_SCXM_KCSCXM();
                dt2.Rows.Add(dt2.NewRow());
                DataUtility.ToDataRow(list, dt2.Rows[0]);
                dt2.Rows[0]["RecID"] = _sjtsDal.GetSGTSC_SCXM_KCSCXMID();
                dt2.Rows[0]["XMGuid"] = xmid;
                _sjtsDal.SubmitSGTSC_SCXM_KCSCXM(dt2);
                // Returns the RecID just assigned, converted with ToString2, so the caller gets
                // the key of the new row.
                return new FunctionResult<string>() { Result = Bigdesk8.Utilities.ToString2(dt2.Rows[0]["RecID"]) };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目单体工程信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新项目合同备案
        /// </summary>
        /// <param name="recId"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateSGTSC_SCXM_KCSCXM(string recId, List<IDataItem> list)
        {
            string reStr = string.Empty;
            try
            {
                // Only the first row read for recId is updated; if none is found, Rows[0] throws
                // and an Error result is returned.
                DataTable dt = _sjtsDal.ReadSGTSC_SCXM_KCSCXMByID(recId);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _sjtsDal.SubmitSGTSC_SCXM_KCSCXM(dt);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目合同备案信息失败：" + ex.Message);
            }
        }
        #region 实际操作数据-费用标准上传

        /// <summary>
        /// 拥有单体
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable GetXmZy_Relation(string xmid)
        {
            // Returned raw; the overload below also passes xmtybsm.
            return _sjtsDal.GetXmZy_Relation(xmid);
        }

        /// <summary>
        /// 拥有单体
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmtybsm"></param>
        /// <returns></returns>
        public DataTable GetXmZy_Relation(string xmid, string xmtybsm)
        {
            return _sjtsDal.GetXmZy_Relation(xmid, xmtybsm);
        }

        #endregion

        #region 项目单体工程关系维护
        /// <summary>
        /// 项目单体工程关系维护
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmZy_Relation(string xmid, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Sorted by ZYBH ascending, with the total count returned through allRecordCount.
            return new FunctionResult<DataTable>() { Result = _sjtsDal.ReadXmZy_Relation(xmid, pageSize, pageIndex, "ZYBH asc ", out allRecordCount) };
        }
        #endregion

        /// <summary>
        /// 根据项目编号和审查人身份查询审查记录信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="scr_sf"></param>
        /// <returns></returns>
        public DataTable GetScrXx(string xmid, string scr_sf)
        {
            // Returns the raw DataTable, so DAL errors reach the caller.
            return _sjtsDal.GetScrXx(xmid, scr_sf);
        }
        /// <summary>
        /// 审查专家意见
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScyjb(string xmid, string xmsczy_com)
        {
            // Only wraps the DAL table as Result; exceptions are not caught.
            DataTable dt = _sjtsDal.ReadScyjb(xmid, xmsczy_com);
            return new FunctionResult<DataTable>() { Result = dt };
        }

        #region 推送关系操作

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmguid"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateSGTSC_DataExRealation(string xmid, string xmguid)
        {
            // The schema table and its new row are created before the try, so a failure there
            // throws to the caller.
            DataTable dt = _sjtsDal.GetSchemaDataExRealation();
            dt.Rows.Add(dt.NewRow());
            try
            {
                // RecID comes from the DAL. tsrq and tsr record the current time and the login ID,
                // the same two columns UpdateSGTSC_DataExRealation refreshes.
                int recid = _sjtsDal.GetDataExRealationID();
                dt.Rows[0]["RecID"] = recid;
                dt.Rows[0]["xmid"] = xmid;
                dt.Rows[0]["jg_xmid"] = xmguid;
                dt.Rows[0]["tsrq"] = DateTime.Now;
                dt.Rows[0]["tsr"] = WorkUser.LoginID;
                _sjtsDal.submitChangeSGTSC_DataExRealation(dt);
                // On success Result is left unset, unlike UpdateSGTSC_DataExRealation, which
                // returns sucess.
                return new FunctionResult<string>();
            }
            catch (Exception ex)
            {
                // Rolls back this instance's operator before returning the Error result.
                _sjtsDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增项目推送关系失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新项目推送关系
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateSGTSC_DataExRealation(string xmid)
        {
            try
            {
                // Only the first row read for xmid is touched. If no row exists, Rows[0] throws
                // and the method returns an Error result.
                DataTable dt = _sjtsDal.ReadSGTSC_DataExRealation(xmid);
                dt.Rows[0]["tsrq"] = DateTime.Now;
                dt.Rows[0]["tsr"] = WorkUser.LoginID;
                _sjtsDal.submitChangeSGTSC_DataExRealation(dt);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目推送关系表失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 读项目推送关系
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadSGTSC_DataExRealation(string xmid)
        {
            return _sjtsDal.ReadSGTSC_DataExRealation(xmid);
        }

        /// <summary>
        /// 判断推送关系表中的项目是否存在
        /// </summary>
        /// <param name="xmid"></param>
        public FunctionResult<bool> ExsitsSGTSC_DataExRealation(string xmid)
        {
            // UpdateSGTSC_DataExRealation needs an existing row, so this check lets a caller
            // choose between create and update.
            bool exsits = _sjtsDal.ExsitsSGTSC_DataExRealation(xmid);
            return new FunctionResult<bool>() { Result = exsits };
        }


        /// <summary>
        /// 删除项目推送关系表中的数据
        /// </summary>
        /// <param name="xmGuid"></param>
        /// <returns></returns>
        public FunctionResult DeleteSGTSC_DataExRealation(string xmGuid)
        {
            try
            {
                // The key is passed as xmGuid. Success falls through to an empty FunctionResult,
                // and a failure returns an Error carrying the exception text.
                _sjtsDal.DeleteSGTSC_DataExRealation(xmGuid);
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Error, "删除失败：" + ex.Message);
            }

            return new FunctionResult();
        }
        #endregion

        /// <summary>
        /// 读项目单体工程
        /// </summary>
        /// <param name="xmid"></param>
        public FunctionResult<DataTable> ReadXmKcxm(string xmid)
        {
            // The DAL table is wrapped as Result without catching errors.
            DataTable dt = _sjtsDal.ReadXmKcxm(xmid);

            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 测试apitable用
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmtybsm"></param>
        /// <param name="fileUrl"></param>
        /// <returns></returns>
        public DataTable GetDt_B_SCXM_BSCL(string xmid, string xmtybsm, string fileUrl) {
            // Each GetDt_ method here forwards its arguments to the DAL method of the same name
            // and returns its DataTable without catching errors; those taking fileUrl pass it
            // through as well.
            return _sjtsDal.GetDt_B_SCXM_BSCL(xmid, xmtybsm, fileUrl);
        }

        public DataTable GetDt_B_SCXM_DTGC(string xmid, string xmtybsm, string jgmc, string prjNum)
        {
            return _sjtsDal.GetDt_B_SCXM_DTGC(xmid, xmtybsm, jgmc, prjNum);
        }

        public DataTable GetDt_SGTSC_SCXM_DTGC(string xmid, string xmtybsm)
        {
            return _sjtsDal.GetDt_SGTSC_SCXM_DTGC(xmid, xmtybsm);
        }

        public DataTable GetDt_B_SCXM_RWFP(string xmid, string xmtybsm)
        {
            return _sjtsDal.GetDt_B_SCXM_RWFP(xmid, xmtybsm);
        }

        public DataTable GetDt_B_XMSCLC(string xmid, string xmtybsm, string fileUrl)
        {
            return _sjtsDal.GetDt_B_XMSCLC(xmid, xmtybsm, fileUrl);
        }

        public DataTable GetDt_B_TZXX(string xmid, string xmtybsm, string fileUrl)
        {
            return _sjtsDal.GetDt_B_TZXX(xmid, xmtybsm, fileUrl);
        }

        public DataTable GetDt_B_SCZY_SCJL(string xmid, string xmtybsm)
        {
            return _sjtsDal.GetDt_B_SCZY_SCJL(xmid, xmtybsm);
        }

        public DataTable GetDt_B_SCYJ(string xmid, string xmtybsm)
        {
            return _sjtsDal.GetDt_B_SCYJ(xmid, xmtybsm);
        }



        #region 从k2表内获取数据
        /// <summary>
        /// These three read by xmid only and return the DAL's DataTable directly.
        /// </summary>
        public DataTable GetXmgclbAndKcxx(string xmid)
        {
            return _sjtsDal.GetXmgclbAndKcxx(xmid);
        }

        public DataTable GetXmhtbaXX(string xmid)
        {
            return _sjtsDal.GetXmhtbaXX(xmid);
        }
        public DataTable GetXmzyxx(string xmid)
        {
            return _sjtsDal.GetXmzyxx(xmid);
        }



        #endregion

    }
}
