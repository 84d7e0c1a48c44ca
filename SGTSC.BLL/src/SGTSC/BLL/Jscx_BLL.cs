/*
 * Returns a paged list of project records filtered by xmbz, and records a reason for a project
 * identified by xmid and xmbz. RetrieveJscx passes the current WorkUser to the DAL along with the
 * filters. AddCqxmReason stamps each new reason with WorkUser.LoginID, so both methods expect the
 * constructor that takes an AppUser.
 */
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using System;

namespace SGTSC.BLL
{
    public class Jscx_BLL
    {
        #region 属性

        public AppUser WorkUser { get; set; }
        #endregion

        #region 构造函数

        private Jscx_DAL _jscxDal = new Jscx_DAL();

        public Jscx_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _jscxDal.DB = new DatabaseOperator();
        }

        public Jscx_BLL()
        {
            _jscxDal.DB = new DatabaseOperator();
        }

        #endregion



        /// <summary>
        /// 获取建设超期数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="xmbz">项目标志：签到/备案/施工/验收/其他</param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveJscx(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount,int xmbz)
        {
            // allRecordCount is set directly through the DAL's out parameter, and rows are ordered
            // by xmid descending.
            return new FunctionResult<DataTable>
            {
                Result = _jscxDal.RetrieveJscx(condition, pageSize, pageIndex, "xmid desc", out allRecordCount, xmbz, WorkUser)
            };
        }

        public FunctionResult<string> AddCqxmReason(string xmid, string xmbz, List<IDataItem> list)
        {
            try
            {
                DataTable dt = _jscxDal.GetSchemaCqxmReason();
                dt.Rows.Add(dt.NewRow());
                // A new id is taken from the DAL before the row is submitted, and this row is the
                // only one in the table.
                int cqxmReasonId = _jscxDal.GetCqxmReasonID();
                dt.Rows[0]["cqxmReasonId"] = Utilities.ToInt32(cqxmReasonId);
                dt.Rows[0]["xmid"] = xmid;
                dt.Rows[0]["xmbz"] = xmbz;
                dt.Rows[0]["XmcqReason"] = ((IShowDataItem)DataUtility.GetDataItem(list, "XmcqReason")).ItemData;
                // Unlike the string dates in BlackList_BLL, tj_rq is stored as a DateTime value.
                dt.Rows[0]["tj_rq"] = DateTime.Now;
                dt.Rows[0]["tj_jbr"] = WorkUser.LoginID;
                _jscxDal.SubmitCqxmReason(dt);
                return new FunctionResult<string>
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                // Any exception in the try, such as one from a null WorkUser, is returned as an
                // Error result with its message.
                return new FunctionResult<string>(FunctionResultStatus.Error, "新增超期原因失败：" + ex.Message);
            }
        }
    }
}
