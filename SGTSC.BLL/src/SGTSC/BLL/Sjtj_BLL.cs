using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using System.Web.Management;

namespace SGTSC.BLL
{
    /// <summary>
    /// Progress statistics for the display wall and its Excel export, both filtered by WorkUser.
    /// </summary>
    public class Sjtj_BLL
    {
        #region 属性

        public AppUser WorkUser { get; set; }
        #endregion

        #region 构造函数

        private Sjtj_DAL _sjtjDal = new Sjtj_DAL();

        public Sjtj_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _sjtjDal.DB = new DatabaseOperator();
        }

        public Sjtj_BLL()
        {
            _sjtjDal.DB = new DatabaseOperator();
        }

        #endregion

        #region 获取数据上墙总进度数据
        /// <summary>
        /// 获取数据上墙总进度数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveSjtjList(List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {
            // The out value is assigned first as the language requires; the DAL sets the real
            // total through out.
            allRecordCount = 0;
            DataTable dt = _sjtjDal.RetrieveSjtjList(list, pageSize, pageIndex, " xmid desc", out allRecordCount, WorkUser);
            return new FunctionResult<DataTable> { Result = dt };
        }
        #endregion

        #region  导出excel报表
        /// <summary>
        ///导出excel报表
        /// </summary>
        public DataTable ExcelSjtjList(List<IDataItem> list)
        {
            // Export takes the same filters but no paging, so it returns every matching row.
            DataTable dt = _sjtjDal.ExcelSjtjList(list,WorkUser);
            return dt;
        }
        #endregion
      
    }
}
