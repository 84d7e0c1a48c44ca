/*
 * Wraps a Jsdw_DAL to list, read, create, update and delete 建设单位 rows and the user account tied to
 * each row. Where a method returns a FunctionResult, DAL results are turned into one and
 * exceptions into a Failed result. Both constructors give the DAL a new DatabaseOperator, which
 * every method of the instance then shares. Create and update work on a one-row DataTable: the row
 * is built from the DAL schema or read by qyid, filled from IDataItem values with
 * DataUtility.ToDataRow, then passed to submitChangeJsdwxx.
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
    /// 业务逻辑处理：建设单位数据管理
    /// </summary>
    public class Jsdw_BLL
    {
        /// <summary>
        /// 当前工作用户对象
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// 当前企业数据访问对象
        /// </summary>
        private Jsdw_DAL _enterpriseDal = new Jsdw_DAL();
        /// <summary>
        /// Every DAL call in this class runs through the DatabaseOperator assigned here.
        /// </summary>
        public Jsdw_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._enterpriseDal.DB = new SGTSC.DAL.DatabaseOperator();
        }
        /// <summary>
        /// Leaves WorkUser null; no method in this class reads WorkUser, so both constructors give
        /// the same behaviour.
        /// </summary>
        public Jsdw_BLL()
        {
            this._enterpriseDal.DB = new SGTSC.DAL.DatabaseOperator();
        }

        /// <summary>
        /// 查询建设单位列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveJsdwList(List<Bigdesk8.Data.IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // allRecordCount is reset before being passed as out, so the caller gets 0 unless the
            // DAL sets it. Rows are listed newest qyID first.
            DataTable dt = _enterpriseDal.RetrieveJsdwList(condition, pageSize, pageIndex, " qyID desc ", out allRecordCount);
            // The DAL call is not wrapped in try, so a query exception reaches the caller instead
            // of a Failed result.
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 删除建设单位企业信息
        /// </summary>
        /// <param name="qyid">企业ID</param>
        /// <returns></returns>
        public FunctionResult DeleteJsdwxx(string qyid,int useId)
        {
            try
            {
                // Deletion order is attachment URLs, the company row, the user with its role links
                // through DeleteUser, then DeleteUserRole for the same id; any exception from
                // these steps becomes a Failed result whose message is the 删除失败 prefix followed by
                // the exception text.
                _enterpriseDal.DeleteFJUrl(qyid);
                _enterpriseDal.DeleteJsdwxx(qyid);
                DeleteUser(useId);
                _enterpriseDal.DeleteUserRole(useId);
                return new FunctionResult();
            }
            catch (Exception ex)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 查询附件URL信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> GetFJUrl(string qyid)
        {
            return new FunctionResult<DataTable>()
            {
                Result = _enterpriseDal.GetFJUrl(qyid)
            };
        }

        //删除用户数据
        public void DeleteUser(int userID)
        {
            // Role links are deleted before the user row inside one TransactionScope, and Complete
            // is reached only when both deletes succeed, so if either throws the scope is disposed
            // uncompleted and the enlisted work is rolled back; the exception then propagates to
            // the caller.
            using (TransactionScope transactionScope = new TransactionScope())
            {
                _enterpriseDal.DeleteUserRoleByUserID(userID);
                _enterpriseDal.DeleteUser(userID);
                transactionScope.Complete();
            }  
        }

        /// <summary>
        /// 读取建设单位信息：企业id查询建设单位信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadJsdwxx(string qyid)
        {
            return _enterpriseDal.ReadJsdwxx(qyid);
        }

        /// <summary>
        /// 提交更改建设单位信息
        /// </summary>
        /// <returns></returns>
        public void submitChangeJsdwxx(DataTable dtJsdwxx)
        {
            _enterpriseDal.submitChangeJsdwxx(dtJsdwxx);
        }

        /// <summary>
        /// 提交新增建设单位信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> CreateJsdwxx(List<IDataItem> list)
        {
            // An empty table with the DAL schema gets one new row that ToDataRow fills from list;
            // qyId is overwritten afterwards with the id from GetJsdwid, so any qyId value in list
            // is ignored.
            DataTable dt = _enterpriseDal.GetSchemaJsdwxx();
            dt.Rows.Add(dt.NewRow());
            //将参数更新到行
            DataUtility.ToDataRow(list, dt.Rows[0]);
            try
            {
                int id = _enterpriseDal.GetJsdwid();
                dt.Rows[0]["qyId"] = id;
                _enterpriseDal.submitChangeJsdwxx(dt);
                return new FunctionResult<string> { Result = Bigdesk8.Utilities.ToString2(id) };
            }
            catch (Exception ex)
            {
                // Errors from the schema read or ToDataRow above the try are not caught here; only
                // failures from the id lookup or submit reach this rollback and Failed result.
                _enterpriseDal.DB.RollbackTransaction();//清空事务
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增建设单位信息失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 更新建设单位企业信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateJsdwxx(string qyid, List<IDataItem> list,string tyshxydm)
        {
            try
            {
                // dt.Rows[0] throws when qyid matches no row, and that exception becomes a Failed
                // result; the user row is found through the company row's LoginID column.
                DataTable dt = _enterpriseDal.ReadJsdwxx(qyid);
                DataTable dt_user = _enterpriseDal.ReadUser(dt.Rows[0]["LoginID"].ToString());
                DataUtility.ToDataRow(list, dt.Rows[0]);
                // tyshxydm is written by its own DAL call, not through the row, and before the row
                // is submitted.
                _enterpriseDal.UpdateTyshxydm(qyid, tyshxydm);
                _enterpriseDal.submitChangeJsdwxx(dt);

                //更改admin用户账号
                dt_user.Rows[0]["UserName"] = dt.Rows[0]["qymc"];
                dt_user.Rows[0]["LoginName"] = dt.Rows[0]["zzjgdm"];
                // UserName and LoginName were copied from qymc and zzjgdm after the list values
                // were merged, so a changed qymc or zzjgdm also renames the linked account; the
                // company row has already been submitted if this call throws.
                _enterpriseDal.submitChangeUser(dt_user);

                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新建设单位信息失败：" + ex.Message);
            }
        }
        
    }
}
