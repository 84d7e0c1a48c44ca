/*
 * Supplies the chart data tables (project counts, counts per month, counts per sclc) from
 * Tbtj_DAL. Each method passes the current WorkUser to its query and returns the DataTable
 * unchanged.
 */
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    public class Tbtj_BLL
    {
        #region 属性

        public AppUser WorkUser { get; set; }
        #endregion

        #region 构造函数

        private Tbtj_DAL _tbtjDal = new Tbtj_DAL();

        public Tbtj_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _tbtjDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// With this constructor WorkUser stays null, and each chart query receives that null.
        /// </summary>
        public Tbtj_BLL()
        {
            _tbtjDal.DB = new DatabaseOperator();
        }

        #endregion

        #region 获取球面图展示数据
        /// <summary>
        /// Takes no arguments, so WorkUser is the only input this method gives the DAL query.
        /// </summary>
        public DataTable GetXmsl()
        {
            DataTable dt = _tbtjDal.GetXmsl(WorkUser);
            return dt;
        }
        #endregion

        #region 获取条形统计图
        public DataTable XmjsCountGroupbyMonth()
        {
            DataTable dt = _tbtjDal.XmjsCountGroupbyMonth(WorkUser);
            return dt;
        }
        #endregion

        #region 获取环图展示
        public DataTable CountGroupbySclc()
        {
            DataTable dt = _tbtjDal.CountGroupbySclc(WorkUser);
            return dt;
        }
        #endregion

       
    }
}
