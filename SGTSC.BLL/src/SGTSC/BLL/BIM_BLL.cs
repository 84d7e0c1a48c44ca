/*
 * Exposes the BIM_DAL queries for a project's BIM content, map entries, drawing-review details,
 * review state and review records as a thin pass-through layer. Each instance owns one BIM_DAL,
 * and either constructor gives its DB a fresh DatabaseOperator, so instances do not share a
 * connection object. Some methods wrap the DAL table in a FunctionResult with only Result set,
 * while others return the DataTable or bool as is. None of them catch exceptions, so DAL failures
 * reach the caller.
 */
using System.Web;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using System.Transactions;

namespace SGTSC.BLL
{
    public class BIM_BLL
    {
        #region 属性

        public AppUser WorkUser { get; set; }
        #endregion

        #region 构造函数

        /// <summary>
        /// Field initializers run before either constructor body, so the DB assignment below always
        /// targets this instance.
        /// </summary>
        private BIM_DAL _bimDal = new BIM_DAL();

        public BIM_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _bimDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Leaves WorkUser null; the queries in this class take all their keys as arguments.
        /// </summary>
        public BIM_BLL()
        {
            _bimDal.DB = new DatabaseOperator();
        }

        #endregion

        #region 获取工程项相关信息


        /// <summary>
        /// 根据xmid获取BIM工程内容
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetXmxx_BIM(string xmid)
        {
            // Only Result is filled in here; no status or message is set, and an exception from
            // the DAL is not turned into an error result.
            return new FunctionResult<DataTable>
            {
                Result = _bimDal.GetXmxx_BIM(xmid)
            };
        }

        /// <summary>
        ///根据xmid获取BIM工程内容
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetDtxx_BIM(string xmid)
        {
            return new FunctionResult<DataTable>
            {
                Result = _bimDal.GetDtxx_BIM(xmid)
            };
        }

        /// <summary>
        ///根据dtgcId获取BIM设备（地图工程子项）下详细报审内容
        /// </summary>
        /// <param name="dtgcId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetTzxx_BIM(string dtgcId, string sclc, string storTzFileVirtualPath)
        {
            // The same three values go to GetTzxx_BIM; GetSimpleTzxx_BIM below takes the same pair
            // but keys on tzxxId instead of dtgcId.
            return new FunctionResult<DataTable>
            {
                Result = _bimDal.GetTzxx_BIM(dtgcId, sclc,storTzFileVirtualPath)
            };
        }
        /// <summary>
        ///根据tzxxId获取BIM设备（地图工程子项）下详细报审内容
        /// </summary>
        /// <param name="tzxxId"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetSimpleTzxx_BIM(string tzxxId, string sclc, string storTzFileVirtualPath)
        {
            return new FunctionResult<DataTable>
            {
                Result = _bimDal.GetSimpleTzxx_BIM(tzxxId, sclc, storTzFileVirtualPath)
            };
        }


        /// <summary>
        /// 根据map_gcxx表配置信息，格式化地图工程信息表
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <returns></returns>
        public DataTable ReadDtxx(string xmid)
        {
            // Returns the DAL table directly, without the FunctionResult wrapper that the Get
            // methods above use.
            return _bimDal.ReadDtxx(xmid);
        }

        /// <summary>
        /// DIM报审是否有审批信息的判断
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="sclc"></param>
        /// <returns></returns>
        public bool GetBimCheckState(string xmid, string xmsczy_com, string sclc)
        {

            return _bimDal.GetBimCheckState(xmid, xmsczy_com, sclc);
        }

        /// <summary>
        /// 获取BIM审查记录
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="xmsczy_com"></param>
        /// <param name="sclc_com"></param>
        /// <param name="scrsf"></param>
        /// <returns></returns>
        public DataTable GetBIMscjl(string xmid, string xmsczy_com, string sclc_com, string scrsf)
        {

            return _bimDal.GetBIMscjl(xmid, xmsczy_com, sclc_com, scrsf);
        }



        /// <summary>
        /// 根据附图xfdt表获取xf工程内容
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> GetXmxx_XF(string xmid)
        {
            return new FunctionResult<DataTable>
            {
                Result = _bimDal.GetXmxx_XF(xmid)
            };
        }
        

        /// <summary>
        /// 判断 附图xfdt表是否有数据
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <returns></returns>
        public bool isExistTwodimensionDtxx(string xmid)
        {
            // Returns the DAL's answer as a bare bool, like GetBimCheckState, rather than as a
            // FunctionResult.
            return _bimDal.isExistTwodimensionDtxx(xmid);
        }


        #endregion
    }
}
