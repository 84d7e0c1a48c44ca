/*
 * Business rules sit between callers and Experts_DAL for a main record, its Zy child table and a
 * linked user account. Each instance owns one DAL whose DB operator is set in the constructor.
 * Creates build one row from a schema table, copy the IDataItem list into it, assign a DAL-issued
 * key and submit. Updates read the stored row, change it and submit. The whole-record delete reads
 * the UserID first and then removes the record, its Zy rows and the user rows in one
 * TransactionScope. Most failures are returned as a Failed FunctionResult with a prefixed message.
 */
using System;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using System.Data;
using SGTSC.DAL;


namespace SGTSC.BLL
{
    public class Experts_BLL
    {
        /// <summary>
        /// Only RetrieveExpertsZy passes this to the DAL; the parameterless constructor leaves it
        /// null.
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// Both constructors assign DB before any call, so all methods share that DatabaseOperator.
        /// </summary>
        private Experts_DAL _ExpertDal = new Experts_DAL();

        public Experts_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            _ExpertDal.DB = new DatabaseOperator();
        }
        public Experts_BLL()
        {
            _ExpertDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 获取专家列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExperts_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Ordered by scrID descending, and the DAL's out value replaces the zero set just
            // above.
            var workTable = _ExpertDal.RetrieveExperts_List(condition, pageSize, pageIndex, " scrID desc ", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = workTable };
        }

        /// <summary>
        /// 级联删除专家数据
        /// </summary>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult DeleteExpertsXx(string scrId)
        {
            try
            {
                string userId = string.Empty;
                // The UserID is captured before the transaction because the delete below removes
                // the row that holds it. With no row, userId stays empty and is still passed to
                // the user deletes.
                DataTable workTable_user = _ExpertDal.ReadExpertsByID(scrId);
                if (workTable_user.Rows.Count > 0)
                {
                    userId = workTable_user.Rows[0]["UserID"].ToString();
                }

                // Removes the main row, its Zy rows and the user and role rows together. An
                // exception skips Complete, so disposing the scope rolls back the enlisted work,
                // and the catch returns Failed.
                using (System.Transactions.TransactionScope transactionScope = new System.Transactions.TransactionScope())
                {
                    _ExpertDal.DeleteExpertsXx(scrId);
                    _ExpertDal.DeleteExpertsZyByScrId(scrId);
                    _ExpertDal.DeleteUserInfo(userId);
                    _ExpertDal.DeleteUserRole(userId);
                    transactionScope.Complete();
                }
            }
            catch (Exception exception)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + exception.Message);
            }
            return new FunctionResult();
        }

        /// <summary>
        /// 新建专家信息
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateExpertsXx(string UserID, List<IDataItem> list)
        {
            DataTable workTable = _ExpertDal.GetSchemaExpertsXx();

            workTable.Rows.Add(workTable.NewRow());
            DataUtility.ToDataRow(list, workTable.Rows[0]);
            try
            {
                // The DAL-issued scrID and the converted UserID overwrite any list values for
                // those columns. Unlike the details class, no xgrqsj timestamp is set.
                int scrId = _ExpertDal.GetExpertsId();
                workTable.Rows[0]["scrID"] = scrId.ToInt32();
                workTable.Rows[0]["UserID"] = UserID.ToInt32();

                _ExpertDal.submitChangeExpertsXx(workTable);
                // The key is returned as a string, the form CreateExpertsZy takes for its parent
                // link.
                return new FunctionResult<string>() { Result = scrId.ToString2() };
            }
            catch (Exception exception)
            {
                // The DB operator is told to roll back before the Failed result is returned, as in
                // every Create method here.
                _ExpertDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增专家信息失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 更新专家信息
        /// </summary>
        /// <param name="scrId"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateExpertsXx(string scrId, List<IDataItem> list)
        {
            try
            {
                // If scrId matches no row, Rows[0] throws and the catch returns Failed.
                DataTable workTable = _ExpertDal.ReadExpertsXx(scrId);
                DataUtility.ToDataRow(list, workTable.Rows[0]);

                _ExpertDal.submitChangeExpertsXx(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新专家信息失败：" + exception.Message);
            }
        }

        
        public FunctionResult<DataTable> ReadExpertsByID(string scrId)
        {
            // The DAL table is wrapped without a status check. DeleteExpertsXx uses the same DAL
            // read to find the UserID.
            return new FunctionResult<DataTable>() { Result = _ExpertDal.ReadExpertsByID(scrId) };
        }

        /// <summary>
        /// 检索专家专业信息
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExpertsZy(int pageSize, int pageIndex, out int allRecordCount, string scrId)
        {
            // Sorted by scrID ascending rather than by xh, and WorkUser is passed through.
            return new FunctionResult<DataTable>() { Result = _ExpertDal.RetrieveExpertsZy(this.WorkUser, pageSize, pageIndex, " scrID asc ", out allRecordCount, scrId) };
        }

        /// <summary>
        /// 删除专家专业信息
        /// </summary>
        /// <param name="scryzyId"></param>
        /// <returns></returns>
        public FunctionResult DeleteExpertsZy(string scryzyId)
        {
            try
            {
                // Deletes one Zy row by its own ID with no TransactionScope, leaving the parent
                // record untouched.
                _ExpertDal.DeleteExpertsZy(scryzyId);
            }
            catch (Exception exception)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + exception.Message);
            }
            return new FunctionResult();
        }

        /// <summary>
        /// 读取机构信息
        /// </summary>
        /// <param name="jgID"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadJgxxByID(string jgID)
        {
            return new FunctionResult<DataTable>() { Result = _ExpertDal.ReadJgxxByID(jgID) };
        }

        /// <summary>
        /// 新增专家专业信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateExpertsZy(string scrId, List<IDataItem> list)
        {
            // An empty schema table gets one row, which is filled from the list outside the try,
            // so errors in these steps propagate to the caller.
            DataTable dtable = _ExpertDal.GetSchemaScryzy();

            dtable.Rows.Add(dtable.NewRow());
            DataUtility.ToDataRow(list, dtable.Rows[0]);
            try
            {
                // The scryzyID key and the scrID parent link are set after the list copy, so list
                // values for them are replaced.
                int scryzyId = _ExpertDal.GetScryzyId();
                dtable.Rows[0]["scryzyID"] = scryzyId;
                dtable.Rows[0]["scrID"] = scrId;                
                _ExpertDal.submitChangeExpertsZy(dtable);
                return new FunctionResult<string>() { Result = scryzyId.ToString2() };
            }
            catch (Exception exception)
            {
                _ExpertDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增专家专业信息失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 读取专家专业信息
        /// </summary>
        /// <param name="scryzyId"></param>
        /// <returns></returns>
        public DataTable ReadExpertsZy(string scryzyId)
        {
            return _ExpertDal.ReadExpertsZy(scryzyId);
        }

        /// <summary>
        /// 读取专家授权质询信息
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable ReadExperts_sqxx(string userId)
        {
            // Returns the DAL's table directly, so exceptions propagate. ReadExperts_sqxx2 below
            // does the same through a different DAL query.
            return _ExpertDal.ReadExperts_sqxx(userId);
        }

        /// <summary>
        /// 读取专家授权质询信息 ，Test项目
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable ReadExperts_sqxx2(string userId)
        {
            return _ExpertDal.ReadExperts_sqxx2(userId);
        }

        /// <summary>
        /// 更新专家专业信息
        /// </summary>
        /// <param name="scryzyId"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateExpertsZy(string scryzyId, List<IDataItem> list)
        {
            try
            {
                // A missing scryzyId row throws at Rows[0] and is returned as Failed.
                DataTable workTable = _ExpertDal.ReadExpertsZy(scryzyId);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                _ExpertDal.submitChangeExpertsZy(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新勘察设计单位资质信息失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 创建专家用户信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateUserInfo(List<IDataItem> list)
        {
            DataTable dtable = _ExpertDal.GetSchemaUser();

            dtable.Rows.Add(dtable.NewRow());
            DataUtility.ToDataRow(list, dtable.Rows[0]);
            try
            {
                int userId = _ExpertDal.GetUserId();
                dtable.Rows[0]["UserID"] = userId;
                // UserName is copied from the xm item. Unlike ExpertsDetails_BLL.CreateUserInfo,
                // UserType is not set, so it keeps the value from the list or the schema.
                dtable.Rows[0]["UserName"] = DataUtility.GetDataItem(list, "xm").ItemData;

                _ExpertDal.submitChangeUser(dtable);
                return new FunctionResult<string>() { Result = userId.ToString2() };
            }
            catch (Exception exception)
            {
                _ExpertDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增用户信息失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 更新专家用户登录信息
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateUserLoginInfo(string userId, List<IDataItem> list)
        {
            try
            {
                // Reads the user row, overlays the list and submits it; a missing row becomes a
                // Failed result.
                DataTable workTable = _ExpertDal.ReadUserByID(userId);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                _ExpertDal.submitChangeUser(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新用户登录信息失败：" + exception.Message);
            }          
        }

        /// <summary>
        /// 判断登录名是否已经存在
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public FunctionResult<bool> IsExistLoginName(string loginName)
        {
            // No Failed status is set, so a DAL exception escapes to the caller.
            return new FunctionResult<bool>() { Result = _ExpertDal.IsExistLoginName(loginName) };
        }

        /// <summary>
        /// 读取专家信息
        /// </summary>
        /// <param name="xm"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScry(string xm)
        {
            return new FunctionResult<DataTable>() { Result = _ExpertDal.ReadScry(xm) };
        }

        /// <summary>
        /// 读取专家专业信息
        /// </summary>
        /// <param name="scrID"></param>
        /// <param name="sczy_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadScryzy(string scrID, string sczy_com)
        {
            // Both arguments go to the DAL unchanged and the table is wrapped without a status
            // check.
            return new FunctionResult<DataTable>() { Result = _ExpertDal.ReadScryzy(scrID, sczy_com) };
        }

        /// <summary>
        /// 更新专家换图申请状态
        /// </summary>
        /// <param name="scrId"></param>
        /// <param name="htsq"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateHtsqState(string scrId, string htsq)
        {
            try
            {
                // The row is read fresh, so only Sfyxhtsq changes and all other columns are
                // written back as stored. A missing row makes Rows[0] throw, which becomes Failed.
                DataTable workTable = _ExpertDal.ReadExpertsXx(scrId);
                // Only the exact string "1" gives 1. Any other value, such as "0", "true" or null,
                // gives 0.
                if (htsq == "1")
                {
                    workTable.Rows[0]["Sfyxhtsq"] = 1;
                }
                else
                {
                    workTable.Rows[0]["Sfyxhtsq"] = 0;
                }                

                _ExpertDal.submitChangeExpertsXx(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新专家换图申请状态失败：" + exception.Message);
            }
        }
    }
}
