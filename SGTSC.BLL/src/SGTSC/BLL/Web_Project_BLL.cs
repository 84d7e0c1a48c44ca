using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC;
using SGTSC.Common;
using SGTSC.DAL;
using Newtonsoft.Json;

namespace SGTSC.BLL
{
    /// <summary>
    /// 网上审批-项目
    /// </summary>
    public class Web_Project_BLL
    {
        /// <summary>
        /// 当前操作用户
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        ///网上审查-项目
        /// </summary>
        private Web_Project_DAL webprojectDAL = new Web_Project_DAL();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="workUser">当前操作用户</param>
        public Web_Project_BLL(AppUser workUser)
        {
            // Both constructors give the DAL its own DatabaseOperator, so each instance of this
            // class talks to the database through a separate operator.
            WorkUser = workUser;
            webprojectDAL.DB = new DatabaseOperator();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public Web_Project_BLL()
        {
            // WorkUser stays null with this constructor, and the list and contract-record reads
            // below pass WorkUser to the DAL, so use the user constructor for those.
            webprojectDAL.DB = new DatabaseOperator();
        }
        /// <summary>
        /// 获取项目数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmList_csxm(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            // The out parameter must be assigned before the DAL call; the DAL then fills in the
            // real total through out.
            allRecordCount = 0;

            // Newest first by sc_jsrq; this text is passed to the DAL as the sort clause, so it
            // must name a column of that query.
            string orderby = "sc_jsrq desc";
            DataTable dt = webprojectDAL.ReadXmList_csxm(WorkUser, condition, orderby, pageSize, pageIndex, out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 获取项目数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadFsXmList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            // Unlike the other lists, this DAL call takes the sort clause after the page arguments
            // rather than before them.
            DataTable dt = webprojectDAL.ReadFsXmList(WorkUser, condition, pageSize, pageIndex, "sc_jsrq desc", out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 获取项目数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmList_jsxm(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            // This stage is sorted by sc_zhzrq instead of sc_jsrq.
            string orderby = "sc_zhzrq desc";
            DataTable dt = webprojectDAL.ReadXmList_jsxm(WorkUser, condition, orderby, pageSize, pageIndex, out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 获取不合格项目数
        /// </summary>
        /// <param name="condition">条件子句</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记录数</param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmList_badjxm(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            // The leading space is part of the sort text handed to the DAL.
            string orderby = " yh_rq desc";
            DataTable dt = webprojectDAL.ReadXmList_badjxm(WorkUser, condition, orderby, pageSize, pageIndex, out allRecordCount);
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }
        /// <summary>
        /// 检索按项目ID和施工轮次检索项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns>返回结果</returns>
        public DataTable ReadXmxx(string xmid)
        {
            // Returns the DAL table as it is, with no FunctionResult wrapper, so callers check it
            // for rows themselves.
            return webprojectDAL.ReadXmxx(xmid);
        }
        /// <summary>
        /// 检索按项目ID和施工轮次检索项目信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns>返回结果</returns>
        public DataTable ReadXmxx(string xmid, string sclc)
        {
            return webprojectDAL.ReadXmxx(xmid, sclc);
        }
        /// <summary>
        ///检索按项目ID和施工轮次检索单体工程信息
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="sclc"></param>
        /// <returns>返回结果</returns>
        public FunctionResult<DataTable> ReadXmdtgcByXmid(string xmid, string sclc)
        {
            return new FunctionResult<DataTable>() { Result = webprojectDAL.ReadXmdtgcByXmid(xmid, sclc) };
        }
        /// <summary>
        /// 检索项目合同备案  -根据RecID排序的
        /// </summary>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记  录数</param>
        /// <param name="xmid">项目ID</param>
        /// <returns>返回结果</returns>
        public FunctionResult<DataTable> RetrieveXmHtba(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // allRecordCount is passed straight through as out, so the DAL sets it; contract
            // records are listed newest RecID first.
            return new FunctionResult<DataTable>() { Result = webprojectDAL.RetrieveXmHtba(WorkUser, pageSize, pageIndex, " RecID desc ", out allRecordCount, xmid) };
        }

        /// <summary>
        /// 质量和安全文明施工工地信息
        /// </summary>
        /// <param name="XMGuid"></param>
        /// <param name="htbaID"></param>
        /// <param name="gclb_com"></param>
        /// <param name="gczlb_com"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmZyb(string XMGuid, string htbaID, string gclb_com, string gczlb_com)
        {
            return new FunctionResult<DataTable>() { Result = webprojectDAL.ReadXmZyb(XMGuid, htbaID, gclb_com, gczlb_com) };
        }
        /// <summary>
        /// 检索项目预售许可  已经备案的情况下 按dtgcID 排序
        /// </summary>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记  录数</param>
        /// <param name="xmid">项目ID</param>
        /// <returns>返回结果</returns>
        public FunctionResult<DataTable> RetrieveXmdtgc(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Single buildings are listed in ascending dtgcID order; this call does not pass
            // WorkUser.
            return new FunctionResult<DataTable>() { Result = webprojectDAL.RetrieveXmdtgc(pageSize, pageIndex, " dtgcID asc ", out allRecordCount, xmid) };
        }
        /// <summary>
        /// 检索项目勘察列表  按RecID排序
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmid">项目ID</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveXmKcxmList(int pageSize, int pageIndex, out int allRecordCount, string xmid)
        {
            // Survey records are listed in ascending RecID, oldest first.
            return new FunctionResult<DataTable>() { Result = webprojectDAL.RetrieveXmKcxmList(pageSize, pageIndex, " RecID asc ", out allRecordCount, xmid) };
        }
        /// <summary>
        /// 手机端获取项目施工专业  -验槽后开工前
        /// </summary>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码（起始页：0）</param>
        /// <param name="allRecordCount">返回符合条件的所有记  录数</param>
        /// <param name="xmid">项目ID</param>
        /// <param name="sclc">施工轮次</param>
        /// <returns>返回结果</returns>
        public FunctionResult<DataTable> RetrieveXMsczy(int pageSize, int pageIndex, out int allRecordCount, string xmid, string sclc)
        {
            // The sort names a Chinese column alias, so the DAL query must expose a column with
            // exactly that name.
            return new FunctionResult<DataTable>() { Result = webprojectDAL.RetrieveXMsczy(WorkUser, pageSize, pageIndex, " 专业名称 asc ", out allRecordCount, xmid, sclc) };
        }
        /// <summary>
        /// 扫码方式推送技审信息
        /// </summary>
        /// <param name="tzxxId"></param>
        /// <param name="sclc"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        public bool UpdateTzxx(string tzxxId, int sclc, string json)
        {
            // The push result is the DAL's boolean, returned unchanged; sclc is an int here, while
            // the other reads take it as a string.
            return webprojectDAL.UpdateTzxx(tzxxId, sclc, json);
        }
    }
}
