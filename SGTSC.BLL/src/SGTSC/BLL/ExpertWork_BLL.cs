/*
 * Business-layer facade over ExpertWork_DAL for paged expert lists and Excel export or report
 * data. Each method forwards its arguments to the same-named DAL method and wraps the returned
 * DataTable in a FunctionResult, setting only Result. Both constructors give the DAL its own new
 * DatabaseOperator before any query can run.
 */
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;
using SGTSC.DAL;
using System.Collections.Generic;
using System.Data;
using System.Transactions;

namespace SGTSC.BLL
{
    public class ExpertWork_BLL
    {
        /// <summary>
        ///任务人
        /// </summary>
        public AppUser WorkUser { get; set; }
        /// <summary>
        /// One DAL instance per BLL object, so all queries from one object share the
        /// DatabaseOperator assigned in the constructor.
        /// </summary>
        ExpertWork_DAL _ExpertWorkDal = new ExpertWork_DAL();

        public ExpertWork_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _ExpertWorkDal.DB = new DatabaseOperator();
        }
        /// <summary>
        /// Leaves WorkUser null.
        /// </summary>
        public ExpertWork_BLL()
        {
            
            _ExpertWorkDal.DB = new DatabaseOperator();
        }
        public FunctionResult<DataTable> RetrieveExpertSctjgz_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // Must be assigned before the call because the DAL takes it as out; the DAL overwrites
            // it with the total row count.
            allRecordCount = 0;
            // The sort clause is fixed here, newest tjsj first, so callers cannot choose the
            // order.
            var rst = _ExpertWorkDal.RetrieveExpertSctjgz_List(condition, pageSize, pageIndex, " tjsj desc ", out allRecordCount);
            // Only Result is set on the returned object.
            return new FunctionResult<DataTable>() { Result = rst };
        }
        public FunctionResult<DataTable> RetrieveExpertWork_List(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // Sorts by ZJSCXMZS descending, unlike the tjsj order used by the method above.
            var rst = _ExpertWorkDal.RetrieveExpertWork_List(condition, pageSize, pageIndex, " ZJSCXMZS desc ", out allRecordCount);
            return new FunctionResult<DataTable>() { Result = rst };
        }
        public FunctionResult<DataTable> ReadExcelExportInfo(string ryID)
        {

            // The ryID value is passed to the DAL unchanged, with no check here for null or empty.
            var rst = _ExpertWorkDal.ReadExcelExportInfo(ryID);
            return new FunctionResult<DataTable>() { Result = rst };
        }
        public FunctionResult<DataTable> ReadExcelAllExportInfo(string startime,string endtime)
        {

            // Both time bounds pass through as raw strings, so any format parsing happens in the
            // DAL.
            var rst = _ExpertWorkDal.ReadExcelAllExportInfo(startime,endtime);
            return new FunctionResult<DataTable>() { Result = rst };
        }
        public FunctionResult<DataTable> ReadExcelZJgzlExportInfo(string startime, string endtime)
        {

            var rst = _ExpertWorkDal.ReadExcelZJgzlExportInfo(startime, endtime);
            return new FunctionResult<DataTable>() { Result = rst };
        }
        public FunctionResult<DataTable> ReadZJgzlhbhs(string startime, string endtime)
        {

            // Uses the same string time-range pattern as the two export readers above.
            var rst = _ExpertWorkDal.ReadZJgzlhbhs(startime, endtime);
            return new FunctionResult<DataTable>() { Result = rst };
        }
    }
}
