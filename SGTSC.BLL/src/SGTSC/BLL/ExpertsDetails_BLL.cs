/*
 * Business rules sit between callers and ExpertsDetails_DAL for one main record, its four child
 * tables (Jxhpx, Gzjl, Kcsjyj, Sgtscyj) and a linked user account. Each instance owns one DAL
 * object, whose DB operator is set in the constructor, so every call goes through that operator.
 * Creates follow one sequence: get an empty schema table, add a row, copy the IDataItem list into
 * it, assign a new key from the DAL, submit. Updates read the stored row, overlay the list and
 * submit. The whole-record delete reads the UserID first, then removes the record, its children
 * and the user rows in one TransactionScope. Most methods return errors as a Failed FunctionResult
 * with a prefixed message instead of throwing.
 */
using System;
using System.Collections.Generic;
using Bigdesk8;
using Bigdesk8.Data;
using System.Data;
using SGTSC.DAL;


namespace SGTSC.BLL
{
    public class ExpertsDetails_BLL
    {
        /// <summary>
        /// Only the four paged child-table Retrieve methods pass this to the DAL; the parameterless
        /// constructor leaves it null, so those calls then hand the DAL a null user.
        /// </summary>
        public AppUser WorkUser { get; set; }
        /// <summary>
        /// DB is assigned in both constructors before any method can run, so every DAL call below
        /// shares that one DatabaseOperator.
        /// </summary>
        private ExpertsDetails_DAL _ExpertsDetailsDal = new ExpertsDetails_DAL();

        public ExpertsDetails_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            _ExpertsDetailsDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// WorkUser stays null here, which matters only for the RetrieveExpertsJxhpx, Gzjl, Kcsjyj
        /// and Sgtscyj calls.
        /// </summary>
        public ExpertsDetails_BLL()
        {
            _ExpertsDetailsDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 获取专家详细信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExpertsDetails_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // The out value is set to zero first so callers get a defined count even if the data
            // layer never writes to the out argument.
            allRecordCount = 0;
            // Rows are ordered by scrID descending. The filter list, page size and page index go
            // to the DAL unchanged, and the DAL's out value replaces the zero set above.
            var workTable = _ExpertsDetailsDal.RetrieveExpertsDetails_List(condition, pageSize, pageIndex, " scrID desc ", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = workTable };
        }

        /// <summary>
        /// 导出专家信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExperts_forExcel(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Same flow and same scrID descending order as RetrieveExpertsDetails_List, but it
            // goes through the DAL's export query.
            var workTable = _ExpertsDetailsDal.RetrieveExperts_forExcel(condition, pageSize, pageIndex, " scrID desc ", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = workTable };
        }

        /// <summary>
        /// 级联删除专家数据
        /// </summary>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult DeleteExpertsXx(string scrId)
        {
            // Any exception, from the lookup or from any delete, ends as a Failed result carrying
            // the exception message, so callers must check the status rather than catch.
            try
            {
                string userId = string.Empty;
                // The UserID must be read before DeleteExpertsDetailsXx runs, because that delete
                // removes the only row linking this record to its user account.
                DataTable workTable_user = _ExpertsDetailsDal.ReadExpertsDetailsByID(scrId);
                // When no row matches, userId stays an empty string and the two user deletes below
                // still run with that empty string.
                if (workTable_user.Rows.Count > 0)
                {
                    userId = workTable_user.Rows[0]["UserID"].ToString();
                }

                // The main row, the four child tables, the user row and the role rows are removed
                // together. If any call throws, Complete is skipped and disposing the scope rolls
                // back the work enlisted in it.
                using (System.Transactions.TransactionScope transactionScope = new System.Transactions.TransactionScope())
                {
                    _ExpertsDetailsDal.DeleteExpertsDetailsXx(scrId);
                    _ExpertsDetailsDal.DeleteExpertsJxhpxByScrId(scrId);//删除专家进修与培训情况
                    _ExpertsDetailsDal.DeleteExpertsGzjlByScrId(scrId);//删除专家主要勘察设计及审查工作经历
                    _ExpertsDetailsDal.DeleteExpertsKcsjyjByScrId(scrId);//删除专家主要勘察设计业绩
                    _ExpertsDetailsDal.DeleteExpertsSgtscyjByScrId(scrId);//删除专家施工图审查业绩
                    _ExpertsDetailsDal.DeleteUserInfo(userId);
                    _ExpertsDetailsDal.DeleteUserRole(userId);  
                    // This must stay the last step inside the using block, because leaving the
                    // block without it aborts the transaction.
                    transactionScope.Complete();
                }
            }
            catch (Exception exception)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + exception.Message);
            }
            // Success is a default FunctionResult with no message.
            return new FunctionResult();
        }

        /// <summary>
        /// 读取专家详情
        /// </summary>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadExpertsDetailsByID(string scrId)
        {
            // No status check or error wrapping happens here, so a DAL exception reaches the
            // caller and an unknown scrId yields whatever table the DAL returns.
            return new FunctionResult<DataTable>() { Result = _ExpertsDetailsDal.ReadExpertsDetailsByID(scrId) };
        }

        /// <summary>
        /// 检索专家进修或培训情况
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExpertsJxhpx(int pageSize, int pageIndex, out int allRecordCount, string scrId)
        {
            // Child rows are sorted by xh ascending and WorkUser is passed on. The out count is
            // written by the DAL without the zero-initialisation the list methods do.
            return new FunctionResult<DataTable>() { Result = _ExpertsDetailsDal.RetrieveExpertsJxhpx(this.WorkUser, pageSize, pageIndex, " xh asc ", out allRecordCount, scrId) };
        }

        /// <summary>
        /// 新建专家信息
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateExpertsXx(string UserID,List<IDataItem> list)
        {
            // The DAL returns an empty table with the target schema, which serves only as a
            // template for the single new row.
            DataTable workTable = _ExpertsDetailsDal.GetSchemaExpertsXx();

            // The row is added first so that Rows[0] refers to it, and then the list values are
            // copied in. Both steps are outside the try, so an exception here propagates to the
            // caller instead of becoming a Failed result.
            workTable.Rows.Add(workTable.NewRow());
            DataUtility.ToDataRow(list, workTable.Rows[0]);
            try
            {
                // The new key is taken from the DAL and written after the list copy. Any scrID,
                // UserID or xgrqsj supplied in the list is therefore overwritten.
                int scrId = _ExpertsDetailsDal.GetExpertsId();
                workTable.Rows[0]["scrID"] = scrId.ToInt32();
                // CreateUserInfo returns its new user ID as a string, which is the form this
                // parameter takes before conversion.
                workTable.Rows[0]["UserID"] = UserID.ToInt32();
                // xgrqsj gets the server's local time here and again on every UpdateExpertsXx.
                workTable.Rows[0]["xgrqsj"] = DateTime.Now;

                _ExpertsDetailsDal.submitChangeExpertsXx(workTable);
                // The new key is returned as a string because the child-table Create methods take
                // scrId as a string parent link.
                return new FunctionResult<string>() { Result = scrId.ToString2() };
            }
            catch (Exception exception)
            {
                // On any failure after the row is built, the DAL's DB operator is told to roll
                // back before the Failed result is built. Every Create method in this class does
                // the same.
                _ExpertsDetailsDal.DB.RollbackTransaction();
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
                // If scrId matches no row, Rows[0] throws and the catch turns that into a Failed
                // result.
                DataTable workTable = _ExpertsDetailsDal.ReadExpertsXx(scrId);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                // Refreshed after the list overlay, so a xgrqsj value in the list never survives.
                workTable.Rows[0]["xgrqsj"] = DateTime.Now;

                _ExpertsDetailsDal.submitChangeExpertsXx(workTable);
                // On success Result is the fixed literal "sucess", not an ID. A caller comparing
                // strings must match it exactly.
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新专家信息失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 读取专家进修与培训情况
        /// </summary>
        /// <param name="jxhpxqkbID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsJxhpx(string jxhpxqkbID)
        {
            // This and the other bare Read methods return the DAL's DataTable without a
            // FunctionResult, so exceptions propagate to the caller.
            return _ExpertsDetailsDal.ReadExpertsJxhpx(jxhpxqkbID);
        }

        /// <summary>
        /// 通过scrID读取专家进修与培训情况
        /// </summary>
        /// <param name="scrID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsJxhpxByscrID(string scrID)
        {
            return _ExpertsDetailsDal.ReadExpertsJxhpxByscrID(scrID);
        }

        /// <summary>
        /// 新增专家进修与培训情况表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateExpertsJxhpx(string scrId, List<IDataItem> list)
        {
            // Follows the same template-row sequence as CreateExpertsXx, but sets no timestamp.
            DataTable dtable = _ExpertsDetailsDal.GetSchemaScryJxhpx();

            dtable.Rows.Add(dtable.NewRow());
            DataUtility.ToDataRow(list, dtable.Rows[0]);
            try
            {
                // The jxhpxqkbID key and the scrID parent link are set after the list copy, so
                // list values for those two columns are replaced.
                int scryJxhpxId = _ExpertsDetailsDal.GetScryJxhpxId();
                dtable.Rows[0]["jxhpxqkbID"] = scryJxhpxId;
                // The scrId string is stored as given. If the column is not a string type, the
                // DataRow conversion can throw, and the catch reports that as Failed.
                dtable.Rows[0]["scrID"] = scrId;
                _ExpertsDetailsDal.submitChangeExpertsJxhpx(dtable);
                return new FunctionResult<string>() { Result = scryJxhpxId.ToString2() };
            }
            catch (Exception exception)
            {
                _ExpertsDetailsDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增专家进修或培训情况失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 更新专家进修与培训情况
        /// </summary>
        /// <param name="scryJxhpxId"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateExpertsJxhpx(string scryJxhpxId, List<IDataItem> list)
        {
            try
            {
                // The row is read by its own jxhpxqkbID. A missing row makes Rows[0] throw, which
                // the catch returns as Failed. Unlike UpdateExpertsXx, no timestamp is written.
                DataTable workTable = _ExpertsDetailsDal.ReadExpertsJxhpx(scryJxhpxId);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                _ExpertsDetailsDal.submitChangeExpertsJxhpx(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新专家进修或培训情况失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 读取专家主要勘察设计及审查工作经历
        /// </summary>
        /// <param name="gzjlID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsGzjl(string gzjlID)
        {
            return _ExpertsDetailsDal.ReadExpertsGzjl(gzjlID);
        }

        /// <summary>
        ///  通过ScrID读取专家主要勘察设计及审查工作经历
        /// </summary>
        /// <param name="scrID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsGzjlByscrID(string scrID)
        {
            return _ExpertsDetailsDal.ReadExpertsGzjlByscrID(scrID);
        }

        /// <summary>
        /// 新增专家主要勘察设计及审查工作经历
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateExpertsGzjl(string scrId, List<IDataItem> list)
        {
            // Same sequence as CreateExpertsJxhpx, with gzjlID as the DAL-issued key and scrID as
            // the parent link.
            DataTable dtable = _ExpertsDetailsDal.GetSchemaScryGzjl();

            dtable.Rows.Add(dtable.NewRow());
            DataUtility.ToDataRow(list, dtable.Rows[0]);
            try
            {
                int scryGzjlId = _ExpertsDetailsDal.GetScryGzjlId();
                dtable.Rows[0]["gzjlID"] = scryGzjlId;
                dtable.Rows[0]["scrID"] = scrId;
                _ExpertsDetailsDal.submitChangeExpertsGzjl(dtable);
                return new FunctionResult<string>() { Result = scryGzjlId.ToString2() };
            }
            catch (Exception exception)
            {
                _ExpertsDetailsDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增专家勘察设计及审查工作经历失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 更新专家主要勘察设计及审查工作经历
        /// </summary>
        /// <param name="gzjlId"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateExpertsGzjl(string gzjlId, List<IDataItem> list)
        {
            try
            {
                // A missing gzjlId row throws at Rows[0] and is returned as Failed.
                DataTable workTable = _ExpertsDetailsDal.ReadExpertsGzjl(gzjlId);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                _ExpertsDetailsDal.submitChangeExpertsGzjl(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新专家主要勘察设计及审查工作经历失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 检索专家主要勘察设计及审查工作经历
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExpertsGzjl(int pageSize, int pageIndex, out int allRecordCount, string scrId)
        {
            // Sorted by xh ascending, and passes WorkUser like the other child-table retrievals.
            return new FunctionResult<DataTable>() { Result = _ExpertsDetailsDal.RetrieveExpertsGzjl(this.WorkUser, pageSize, pageIndex, " xh asc ", out allRecordCount, scrId) };
        }

        /// <summary>
        /// 读取专家主要勘察设计业绩
        /// </summary>
        /// <param name="kcsjyjID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsKcsjyj(string kcsjyjID)
        {
            return _ExpertsDetailsDal.ReadExpertsKcsjyj(kcsjyjID);
        }

        /// <summary>
        /// 通过ScrID读取专家主要勘察设计业绩
        /// </summary>
        /// <param name="scrID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsKcsjyjByscrID(string scrID)
        {
            return _ExpertsDetailsDal.ReadExpertsKcsjyjByscrID(scrID);
        }

        /// <summary>
        /// 新增专家主要勘察设计业绩
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateExpertsKcsjyj(string scrId, List<IDataItem> list)
        {
            // Same sequence as the other child creates. kcsjyjID comes from the DAL, and both it
            // and scrID override list values.
            DataTable dtable = _ExpertsDetailsDal.GetSchemaScryKcsjyj();

            dtable.Rows.Add(dtable.NewRow());
            DataUtility.ToDataRow(list, dtable.Rows[0]);
            try
            {
                int scryKcsjyjId = _ExpertsDetailsDal.GetScryKcsjyjId();
                dtable.Rows[0]["kcsjyjID"] = scryKcsjyjId;
                dtable.Rows[0]["scrID"] = scrId;
                _ExpertsDetailsDal.submitChangeExpertsKcsjyj(dtable);
                return new FunctionResult<string>() { Result = scryKcsjyjId.ToString2() };
            }
            catch (Exception exception)
            {
                _ExpertsDetailsDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增专家勘察设计业绩失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 更新专家主要勘察设计业绩
        /// </summary>
        /// <param name="kcsjyjID"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateExpertsKcsjyj(string kcsjyjID, List<IDataItem> list)
        {
            try
            {
                // Reads one row by kcsjyjID, overlays the list and submits it; a missing row
                // becomes a Failed result.
                DataTable workTable = _ExpertsDetailsDal.ReadExpertsKcsjyj(kcsjyjID);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                _ExpertsDetailsDal.submitChangeExpertsKcsjyj(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新专家主要勘察设计业绩失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 检索专家主要勘察设计业绩
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExpertsKcsjyj(int pageSize, int pageIndex, out int allRecordCount, string scrId)
        {
            // Ordered by xh ascending, and the out count comes straight from the DAL.
            return new FunctionResult<DataTable>() { Result = _ExpertsDetailsDal.RetrieveExpertsKcsjyj(this.WorkUser, pageSize, pageIndex, " xh asc ", out allRecordCount, scrId) };
        }

        /// <summary>
        /// 读取专家主要施工图审查业绩
        /// </summary>
        /// <param name="sgtscyjID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsSgtscyj(string sgtscyjID)
        {
            return _ExpertsDetailsDal.ReadExpertsSgtscyj(sgtscyjID);
        }

        /// <summary>
        /// 通过ScrID读取专家主要施工图审查业绩
        /// </summary>
        /// <param name="scrID"></param>
        /// <returns></returns>
        public DataTable ReadExpertsSgtscyjByscrID(string scrID)
        {
            return _ExpertsDetailsDal.ReadExpertsSgtscyjByscrID(scrID);
        }

        /// <summary>
        /// 新增专家主要施工图审查业绩
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateExpertsSgtscyj(string scrId, List<IDataItem> list)
        {
            // Same sequence as the other child creates, with sgtscyjID as the DAL-issued key.
            DataTable dtable = _ExpertsDetailsDal.GetSchemaScrySgtscyj();

            dtable.Rows.Add(dtable.NewRow());
            DataUtility.ToDataRow(list, dtable.Rows[0]);
            try
            {
                int scrySgtscyjId = _ExpertsDetailsDal.GetScrySgtscyjId();
                dtable.Rows[0]["sgtscyjID"] = scrySgtscyjId;
                dtable.Rows[0]["scrID"] = scrId;
                _ExpertsDetailsDal.submitChangeExpertsSgtscyj(dtable);
                return new FunctionResult<string>() { Result = scrySgtscyjId.ToString2() };
            }
            catch (Exception exception)
            {
                _ExpertsDetailsDal.DB.RollbackTransaction();
                return new FunctionResult<string>(FunctionResultStatus.Failed, "新增专家施工图审查业绩失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 更新专家主要施工图审查业绩
        /// </summary>
        /// <param name="sgtscyjID"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> UpdateExpertsSgtscyj(string sgtscyjID, List<IDataItem> list)
        {
            try
            {
                // Reads one row by sgtscyjID, overlays the list and submits it; a missing row
                // becomes a Failed result.
                DataTable workTable = _ExpertsDetailsDal.ReadExpertsSgtscyj(sgtscyjID);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                _ExpertsDetailsDal.submitChangeExpertsSgtscyj(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新专家主要施工图审查业绩失败：" + exception.Message);
            }
        }

        /// <summary>
        /// 检索专家主要施工图审查业绩
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="scrId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveExpertsSgtscyj(int pageSize, int pageIndex, out int allRecordCount, string scrId)
        {
            // Ordered by xh ascending, and WorkUser is passed through.
            return new FunctionResult<DataTable>() { Result = _ExpertsDetailsDal.RetrieveExpertsSgtscyj(this.WorkUser, pageSize, pageIndex, " xh asc ", out allRecordCount, scrId) };
        }

        /// <summary>
        /// 删除专家主要施工图审查业绩
        /// </summary>
        /// <param name="sgtscyjID"></param>
        /// <returns></returns>
        public FunctionResult DeleteExpertsSgtscyj(string sgtscyjID)
        {
             try
            {
                // This removes one child row by its own ID, with no TransactionScope. The parent
                // record and sibling rows are left untouched, which also holds for the three
                // single-row deletes below.
                _ExpertsDetailsDal.DeleteExpertsSgtscyj(sgtscyjID);
            }
             catch (Exception exception)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + exception.Message);
            }
            return new FunctionResult();
        }

        /// <summary>
        /// 删除专家主要勘察设计业绩
        /// </summary>
        /// <param name="kcsjyjID"></param>
        /// <returns></returns>
        public FunctionResult DeleteExpertsKcsjyj(string kcsjyjID)
        {
            try
            {
                // Single-row delete by kcsjyjID; failures come back as Failed with the exception
                // message.
                _ExpertsDetailsDal.DeleteExpertsKcsjyj(kcsjyjID);
            }
            catch (Exception exception)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + exception.Message);
            }
            return new FunctionResult();
        }

        /// <summary>
        /// 删除专家主要勘察设计及审查工作经历
        /// </summary>
        /// <param name="gzjlID"></param>
        /// <returns></returns>
        public FunctionResult DeleteExpertsGzjl(string gzjlID)
        {
            try
            {
                // Single-row delete by gzjlID; failures come back as Failed with the exception
                // message.
                _ExpertsDetailsDal.DeleteExpertsGzjl(gzjlID);
            }
            catch (Exception exception)
            {
                return new FunctionResult(FunctionResultStatus.Failed, "删除失败：" + exception.Message);
            }
            return new FunctionResult();
        }

        /// <summary>
        /// 删除专家进修与培训情况
        /// </summary>
        /// <param name="jxhpxqkbID"></param>
        /// <returns></returns>
        public FunctionResult DeleteExpertsJxhpx(string jxhpxqkbID)
        {
            try
            {
                // Single-row delete by jxhpxqkbID; failures come back as Failed with the exception
                // message.
                _ExpertsDetailsDal.DeleteExpertsJxhpx(jxhpxqkbID);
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
            // The DAL table is wrapped without a status check, so DAL exceptions reach the caller.
            return new FunctionResult<DataTable>() { Result = _ExpertsDetailsDal.ReadJgxxByID(jgID) };
        }

        /// <summary>
        /// 判断登录名是否已经存在
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public FunctionResult<bool> IsExistLoginName(string loginName)
        {
            // Result is the DAL's answer as is. No Failed status is set here, so an exception
            // escapes to the caller.
            return new FunctionResult<bool>() { Result = _ExpertsDetailsDal.IsExistLoginName(loginName) };
        }

        /// <summary>
        /// 创建专家用户信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public FunctionResult<string> CreateUserInfo(List<IDataItem> list)
        {
            // The same template-row approach as the expert creates, applied to the user schema.
            DataTable dtable = _ExpertsDetailsDal.GetSchemaUser();

            dtable.Rows.Add(dtable.NewRow());
            DataUtility.ToDataRow(list, dtable.Rows[0]);
            try
            {
                // UserID comes from the DAL, UserName is copied from the list item named xm, and
                // UserType is forced to the string of the 专家 member. List values for these three
                // columns are therefore overwritten.
                int userId = _ExpertsDetailsDal.GetUserId();
                dtable.Rows[0]["UserID"] = userId;
                dtable.Rows[0]["UserName"] = DataUtility.GetDataItem(list, "xm").ItemData;
                dtable.Rows[0]["UserType"] = UserType.专家.ToString2();

                _ExpertsDetailsDal.submitChangeUser(dtable);
                // The returned ID string is what CreateExpertsXx expects as its UserID argument.
                return new FunctionResult<string>() { Result = userId.ToString2() };
            }
            catch (Exception exception)
            {
                _ExpertsDetailsDal.DB.RollbackTransaction();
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
                // Reads the user by ID and overlays the list. UserType and UserName are not reset
                // here, so they change only if the list carries them.
                DataTable workTable = _ExpertsDetailsDal.ReadUserByID(userId);
                DataUtility.ToDataRow(list, workTable.Rows[0]);
                _ExpertsDetailsDal.submitChangeUser(workTable);
                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception exception)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新用户登录信息失败：" + exception.Message);
            }
        }
    }
}
