/*
 * Business layer for projects without review: it reads a project row and runs paged list and count
 * queries through Wsxmxx_DAL, handing the instance's WorkUser to both queries. Lists come newest
 * schg_hgspfrq first, and the type argument is forwarded to the DAL unchanged.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    public class Wsxmxx_BLL
    {
        public AppUser WorkUser { get; set; }
        private readonly Wsxmxx_DAL _wsxmxxDal = new Wsxmxx_DAL();
        private readonly HospiceDAL _HospiceDAL = new HospiceDAL();

        public Wsxmxx_BLL()
        {
            this._wsxmxxDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// Only this constructor sets WorkUser, which RetrieveWsxmxx and GetWsxmCount pass to the
        /// DAL.
        /// </summary>
        public Wsxmxx_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._wsxmxxDal.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 读取无审查项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public DataTable ReadXmxx(string xmid)
        {

            return this._wsxmxxDal.ReadXmxx(xmid);
        }



        /// <summary>
        /// 检索无审查结果列表
        /// </summary>
        /// <param name="list">检索条件</param>
        /// <param name="pageSize">页面尺寸</param>
        /// <param name="pageIndex">页面索引</param>
        /// <param name="allRecordCount">总记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveWsxmxx(AppUser userInfo, List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount, string type)
        {

            //执行函数，并返回执行结果
            var data = this._wsxmxxDal.RetrieveWsxmxx(this.WorkUser, list, pageSize, pageIndex, " schg_hgspfrq desc ", out allRecordCount, type);

            // allRecordCount comes only from the DAL's out argument; unlike the Stgd lists, no
            // value is assigned to it here before the call.
            return new FunctionResult<DataTable>
            {
                Result = data
            };
        }

        /// <summary>
        /// 获取无审查类型记录数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type">type=0 全部、type=1 已审、type=2 审批中、3=已通过</param>
        /// <returns></returns>
        public FunctionResult<int> GetWsxmCount(List<IDataItem> condition, string type)
        {
            var data = this._wsxmxxDal.GetWsxmCount(this.WorkUser,condition, type);
            return new FunctionResult<int>
            {
                Result = data
            };
        }
    }
}
