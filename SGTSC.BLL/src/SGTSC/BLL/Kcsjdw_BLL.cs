/*
 * Wraps a Kcsjdw_DAL for 勘察设计单位 rows, their 资质 rows, attachments, linked user accounts and roles,
 * and 勘察设计人员 rows. Where a method returns a FunctionResult, exceptions become Failed results with
 * a message prefix; the other methods pass DAL results and exceptions straight through. Both
 * constructors attach a new DatabaseOperator to the DAL, and all methods share it. Inserts build
 * one row from a DAL schema, fill it from IDataItem values, set keys and submit it; updates read
 * the existing row, merge the values and submit it back. The delete methods cover different sets:
 * record and user, record with 资质, or everything inside one TransactionScope.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using SGTSC.DAL;
using Bigdesk8;
using System.Transactions;


namespace SGTSC.BLL
{
    /// <summary>
    /// 业务逻辑处理：勘察设计单位数据管理
    /// </summary>
    public class Kcsjdw_BLL
    {
        /// <summary>
        /// 当前工作用户对象
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// 当前勘察设计单位数据访问对象
        /// </summary>
        private Kcsjdw_DAL _kcsjdwDal = new Kcsjdw_DAL();

        //构造方法
        public Kcsjdw_BLL(AppUser workUser)
        {
            // All DAL calls in this class run through the DatabaseOperator assigned here.
            this.WorkUser = workUser;
            this._kcsjdwDal.DB = new SGTSC.DAL.DatabaseOperator();
        }
        /// <summary>
        /// WorkUser stays null here; RetrieveKcsjdwZz is the only method that reads it, passing it
        /// to the DAL.
        /// </summary>
        public Kcsjdw_BLL()
        {
            this._kcsjdwDal.DB = new SGTSC.DAL.DatabaseOperator();
        }

        /// <summary>
        /// 查询勘察设计单位企业列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveKcsjdwList(List<Bigdesk8.Data.IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Rows come newest RegDate first, with qyID descending ordering rows that share a
            // RegDate; the DAL call sets allRecordCount.
            DataTable dt = _kcsjdwDal.RetrieveKcsjdwList(condition, pageSize, pageIndex, " RegDate desc,qyID desc ", out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 删除勘察设计企业表信息
        /// </summary>
        /// <param name="qyid">企业ID</param>
        /// <returns></returns>
        public FunctionResult DeleteKcsjdwxx(string qyid,int useId)
        {
            try
            {
                // Removes the company row, then the user and its role links through DeleteUser; 资质
                // rows, attachments and DeletUserRole are not touched here.
                _kcsjdwDal.DeleteKcsjdwxx(qyid);
                DeleteUser(useId);
            
                return new FunctionResult();
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除企业及资质
        /// </summary>
        /// <param name="qyid"></param>
        /// <param name="useId"></param>
        /// <returns></returns>
        public FunctionResult DeleteKcsjdwxxAll(string qyid, int useId)
        {
            try
            {
                // All five deletes share this TransactionScope; the scope opened inside DeleteUser
                // uses the default option and so joins this one, which means nothing commits
                // unless Complete below is reached. If any step throws, the scope is disposed
                // without Complete before the catch turns the exception into a Failed result.
                using (TransactionScope transactionScope = new TransactionScope())
                {
                    _kcsjdwDal.DeleteKcsjdwxx(qyid);
                    _kcsjdwDal.DeleteKcsjdwZzByQyid(qyid);
                    DeleteBusinessFile(qyid);
                    DeleteUser(useId);
                    // DeletUserRole is a separate DAL call from the DeleteUserRoleByUserID used
                    // inside DeleteUser; both receive the same user id.
                    _kcsjdwDal.DeletUserRole(useId);
                    transactionScope.Complete();
                }
                return new FunctionResult();
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 删除企业信息及资质
        /// </summary>
        /// <param name="qyid"></param>
        /// <returns></returns>
        public FunctionResult DeleteKcsjdwxxAndZz(string qyid, int useId)
        {
            try
            {
                // Does what DeleteKcsjdwxx does and also removes every 资质 row for qyid, without an
                // enclosing scope and without the attachment or DeletUserRole steps of
                // DeleteKcsjdwxxAll.
                _kcsjdwDal.DeleteKcsjdwxx(qyid);
                _kcsjdwDal.DeleteKcsjdwZzByQyid(qyid);
                DeleteUser(useId);

                return new FunctionResult();
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="qyid"></param>
        /// <returns></returns>
        public void DeleteBusinessFile(string qyid)
        {
            // No error handling here; an exception reaches the caller, and inside
            // DeleteKcsjdwxxAll that cancels the whole transaction.
            _kcsjdwDal.DeleteBusinessFile(qyid);
        }

        //删除用户数据
        public void DeleteUser(int userID)
        {
            // Role links go before the user row, and Complete runs only after both deletes
            // succeed; when called from DeleteKcsjdwxxAll this scope joins the outer one and
            // commits only with it.
            using (TransactionScope transactionScope = new TransactionScope())
            {
                _kcsjdwDal.DeleteUserRoleByUserID(userID);
                _kcsjdwDal.DeleteUser(userID);
                transactionScope.Complete();
            }  
        }

        /// <summary>
        /// 读取勘察设计单位信息：企业id查询勘察设计单位视图信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadKcsjdwxxView(string qyid)
        {
            // Reads through the DAL's view query; UpdateKcsjdwxx reads with ReadKcsjdwxx instead
            // and submits that table back.
            return _kcsjdwDal.ReadKcsjdwxxView(qyid);
        }

        public DataTable ReadKcsjdwxx(string qyid)
        {
            return _kcsjdwDal.ReadKcsjdwxx(qyid);
        }

        /// <summary>
        /// 提交更改勘察设计单位信息
        /// </summary>
        /// <returns></returns>
        public void submitChangeKcsjdwxx(DataTable dt)
        {
            _kcsjdwDal.submitChangeKcsjdwxx(dt);
        }

        /// <summary>
        /// 提交新增企业信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateKcsjdwxx(List<IDataItem> list,string UserID)
        {
            // The new row's qyId comes from GetKcdwid and its LoginID from UserID, both set after
            // ToDataRow, so any values list holds for those columns are overwritten.
            // UpdateKcsjdwxx later finds the linked user through this LoginID.
            DataTable dt = _kcsjdwDal.GetSchemaKcsjdwxx();
            dt.Rows.Add(dt.NewRow());
            //将参数更新到行
            DataUtility.ToDataRow(list, dt.Rows[0]);
            try
            {
                int id = _kcsjdwDal.GetKcdwid();
                dt.Rows[0]["qyId"] = id;
                dt.Rows[0]["LoginID"] = UserID;
                _kcsjdwDal.submitChangeKcsjdwxx(dt);
                return new FunctionResult<string> { Result = Bigdesk8.Utilities.ToString2(id) };
            }
            catch (Exception ex)
            {
                // Only failures from the id lookup or the submit reach this rollback; errors from
                // the schema read or ToDataRow before the try propagate to the caller.
                _kcsjdwDal.DB.RollbackTransaction();//清空事务
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增勘察设计单位信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新企业信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateKcsjdwxx(string qyid, List<IDataItem> list)
        {
            try
            {
                // If qyid matches no row, Rows[0] throws and the method returns Failed; the linked
                // user row is looked up through LoginID.
                DataTable dt = _kcsjdwDal.ReadKcsjdwxx(qyid);
                DataTable dt_user = _kcsjdwDal.ReadUser(dt.Rows[0]["LoginID"].ToString());

                DataUtility.ToDataRow(list, dt.Rows[0]);
                _kcsjdwDal.submitChangeKcsjdwxx(dt);

                //更改admin用户账号
                dt_user.Rows[0]["UserName"] = dt.Rows[0]["qymc"];
                dt_user.Rows[0]["LoginName"] = dt.Rows[0]["zzjgdm"];
                // UserName and LoginName were set from qymc and zzjgdm after list was merged, so
                // the account follows changes to those fields; the company row is already
                // submitted if this call throws.
                _kcsjdwDal.submitChangeUser(dt_user);

                 return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新勘察设计单位信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 提交新增用户角色信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateUserRole(string UserID)
        {
            // Builds one row giving UserID the fixed RoleID 10004; on success Result is left
            // unset.
            DataTable dt = _kcsjdwDal.GetSchemaUserRole();
            dt.Rows.Add(dt.NewRow());
            try
            { 
                dt.Rows[0]["UserID"] = UserID;
                dt.Rows[0]["RoleID"] = 10004;
                _kcsjdwDal.SubmitUserRole(dt);
                return new FunctionResult<string>();
            }
            catch (Exception ex)
            {
                _kcsjdwDal.DB.RollbackTransaction();//清空事务
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增用户角色失败：" + ex.Message);
            }
        }


        #region 勘察设计单位资质

        /// <summary>
        /// 查询勘察设计单位资质信息列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveKcsjdwZz(int pageSize, int pageIndex, out int allRecordCount, string qyid)
        {
            // allRecordCount is not reset here, so its value comes only from the DAL, which also
            // receives WorkUser and qyid; rows are ordered by ascending qyID.
            return new FunctionResult<DataTable>()
            {
                Result = _kcsjdwDal.RetrieveKcsjdwZz(WorkUser, pageSize, pageIndex, " qyID asc ", out allRecordCount, qyid)
            };
        }


        /// <summary>
        /// 提交新增资质信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateKcsjdwZz(string qyId,List<IDataItem> list)
        {
            // RecId comes from GetKcdwZzid and qyID from the qyId argument, both set after
            // ToDataRow so they override list; the new RecId is returned as a string.
            DataTable dt = _kcsjdwDal.GetSchemaKcsjdwZz();
            dt.Rows.Add(dt.NewRow());
            //将参数更新到行
            DataUtility.ToDataRow(list, dt.Rows[0]);
            try
            {
                int id = _kcsjdwDal.GetKcdwZzid();
                dt.Rows[0]["RecId"] = id;
                dt.Rows[0]["qyID"] = qyId;
                _kcsjdwDal.submitChangeKcsjdwZz(dt);
                return new FunctionResult<string> { Result = Bigdesk8.Utilities.ToString2(id) };
            }
            catch (Exception ex)
            {
                _kcsjdwDal.DB.RollbackTransaction();//清空事务
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增勘察设计单位资质信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新勘察设计单位资质信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateKcsjdwZz(string zzid, List<IDataItem> list)
        {
            try
            {
                // If zzid matches no 资质 row, Rows[0] throws and the method returns Failed; on
                // success Result is the fixed text "sucess".
                DataTable dt = _kcsjdwDal.ReadKcsjdwZz(zzid);
                DataUtility.ToDataRow(list, dt.Rows[0]);
                _kcsjdwDal.submitChangeKcsjdwZz(dt);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新勘察设计单位资质信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除勘察设计单位资质表信息
        /// </summary>
        /// <param name="recid">资质记录ID</param>
        /// <returns></returns>
        public FunctionResult DeleteKcsjdwZz(string recid)
        {
            try
            {
                // Removes a single 资质 row by recid; the company row and its other 资质 rows stay in
                // place.
                _kcsjdwDal.DeleteKcsjdwZz(recid);
                return new FunctionResult();
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 查询单条资质
        /// </summary>
        /// <param name="zzid"></param>
        /// <returns></returns>
        public System.Data.DataTable ReadKcsjdwZz(string zzid)
        {
            return _kcsjdwDal.ReadKcsjdwZz(zzid);
        }

        /// <summary>
        /// 查询附件URL信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetFJUrl(string qyid)
        {
            return new FunctionResult<DataTable>()
            {
                Result = _kcsjdwDal.GetFJUrl(qyid)
            };
        }

        /// <summary>
        /// 根据组织机构代码查询企业信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetKcsjdwInfoByZzjgdm(string Zzjgdm)
        {
            return _kcsjdwDal.GetKcsjdwInfoByZzjgdm(Zzjgdm);
        }

        /// <summary>
        /// 查询所有信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadAllKcsjdwxx()
        {
            return _kcsjdwDal.ReadAllKcsjdwxx();
        }
        #endregion

        #region 从业人员
        /// <summary>
        /// 查询勘察设计人员信息
        /// </summary>
        /// <param name="CorpCode"></param>
        /// <param name="IDCard"></param>
        /// <returns></returns>
        public DataTable ReadKcsjryInfo(string CorpCode, string IDCard)
        {
            // This overload looks a person up by CorpCode and IDCard; the one-argument overload
            // further down passes a single PKID to the DAL.
            return _kcsjdwDal.ReadKcsjryInfo(CorpCode, IDCard);
        }

        /// <summary>
        /// 更新勘察设计人员信息
        /// </summary>
        /// <param name="ryID"></param>
        /// <param name="list_ryxx"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateKcsjryInfo(string ryID, List<IDataItem> list_ryxx)
        {
            try
            {
                // Uses the same one-argument DAL read as ReadKcsjryInfo(PKID) below. If no row
                // matches, Rows[0] throws and Failed is returned; success returns an empty string
                // in Result.
                DataTable dt = _kcsjdwDal.ReadKcsjryInfo(ryID);

                DataUtility.ToDataRow(list_ryxx, dt.Rows[0]);
                _kcsjdwDal.submitKcsjryInfo(dt);
                return new FunctionResult<string>()
                {
                    Result = ""
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新勘察设计人员信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 新增勘察人员信息
        /// </summary>
        /// <param name="list_ryxx"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateKcsjryInfo(List<IDataItem> list_ryxx)
        {
            // Unlike the other create methods, no key column is set, so the row holds only what
            // list_ryxx supplies; exceptions from ToDataRow before the try are not caught.
            DataTable dt = _kcsjdwDal.GetSchemaKcsjryInfo();
            dt.Rows.Add(dt.NewRow());
            DataUtility.ToDataRow(list_ryxx, dt.Rows[0]);
            try
            {
                _kcsjdwDal.submitKcsjryInfo(dt);
                return new FunctionResult<string> { Result = "" };
            }
            catch (Exception ex)
            {
                _kcsjdwDal.DB.RollbackTransaction();//清空事务
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增勘察设计人员信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 根据组织机构代码查询勘察设计人员信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="zzjgdm"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveKcsjdwryByZzjgdm(List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount, string zzjgdm)
        {
            // The DAL sets allRecordCount; rows come newest createTime first.
            return new FunctionResult<DataTable>()
            {
                Result = _kcsjdwDal.RetrieveKcsjdwryByZzjgdm(list, pageSize, pageIndex, " createTime desc ", out allRecordCount, zzjgdm)
            };
        }

        public DataTable ReadKcsjryInfo(string PKID)
        {
            return _kcsjdwDal.ReadKcsjryInfo(PKID);
        }

        /// <summary>
        /// 根据PKID删除勘察设计单位人员信息
        /// </summary>
        /// <param name="PKID"></param>
        public void DeleteKcsjdwRyByPKID(string PKID)
        {
            // No error handling; a DAL exception reaches the caller.
            _kcsjdwDal.DeleteKcsjdwRyByPKID(PKID);
        }
        #endregion
    }
}
