/*
 * Manages the assignment of projects to handlers. The count and paged-list calls forward the
 * current WorkUser to Hmxmfp_DAL, presumably so the DAL can scope results to that user. UpdateXmxx
 * reads the project row and uses the project's stored sclc to fetch the matching round row. It
 * then applies the operation code to those rows and submits the project row before the round row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;
using System.Web;
namespace SGTSC.BLL
{
   /// <summary>
    /// 管理员安排
   /// </summary>
    public class Hmxmfp_BLL
   {
        /// <summary>
        /// Passed to the DAL by the count and list calls. It is read for LoginID in the "save" and
        /// "submit" branches, so it must be set through the AppUser constructor before those are
        /// used.
        /// </summary>
        public AppUser WorkUser { get; set; }

        readonly Hmxmfp_DAL _hmxmfpDal = new Hmxmfp_DAL();
        public Hmxmfp_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            _hmxmfpDal.DB = new DatabaseOperator();
        }

       public Hmxmfp_BLL()
        {
           _hmxmfpDal.DB = new DatabaseOperator();
        }
       /// <summary>
       /// 获取项目数量
       /// </summary>
       /// <param name="condition"></param>
       /// <param name="type">tj:统计  zz主职</param>
       /// <returns></returns>
       public FunctionResult<int> GetHmxmfpCount(List<IDataItem> condition, string type)
       {
           var count = _hmxmfpDal.GetHmxmfpCount(condition,type,WorkUser);
           return new FunctionResult<int> { Result = count };
       }

        /// <summary>
        /// 获取项目列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="allRecordCount"></param>
        /// <param name="type"></param>
        /// <returns></returns>
       public FunctionResult<DataTable> RetrieveHmxmfpList(List<IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount, string type)
       {
            allRecordCount = 0;
            // Rows are ordered by csfp_rq descending, and rows with the same csfp_rq fall back to
            // xmid descending.
            var table = _hmxmfpDal.RetrieveHmxmfpList(condition, pageSize, pageIndex, "csfp_rq desc,xmid desc", out allRecordCount,type,WorkUser);
            return new FunctionResult<DataTable> { Result = table };
        }
       /// <summary>
       /// 获取建设单位的联系信息
       /// </summary>
       /// <param name="xmid"></param>
       /// <returns></returns>
       public FunctionResult<DataTable> ReadXmxxByXmid(string xmid)
       {
           var table = _hmxmfpDal.ReadXmxxByXmid(xmid);
            return new FunctionResult<DataTable> { Result = table };
        }
       /// <summary>
        /// 保存分配
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="list"></param>
        /// <param name="czlx"></param>
        /// <returns></returns>
       public FunctionResult<string> UpdateXmxx(string xmid, List<IDataItem> list, string czlx)
       {
            // Accepts the codes "save", "submit" and "qx". Any other code resubmits both rows
            // unchanged. A missing project or round row throws on Rows[0] and comes back as an
            // Error result.
            try
            {
                var XM_Table = _hmxmfpDal.ReadOnlyXmxx(xmid);
                // The round is taken from the project's own sclc, so the round row edited is
                // always the project's current round rather than one chosen by the caller.
                var Sclc_Table = _hmxmfpDal.ReadOnlySclc(xmid, XM_Table.Rows[0]["sclc"].ToString());

                switch (czlx)
                {
                    case "save":
                        // The same posted list is copied onto both rows. Csfp_fpr is set
                        // afterwards, so the current user overrides any posted assigner.
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);
                        DataUtility.ToDataRow(list, Sclc_Table.Rows[0]);
                        XM_Table.Rows[0]["Csfp_fpr"] = WorkUser.LoginID;

                        break;
                    case "submit":
                        DataUtility.ToDataRow(list, XM_Table.Rows[0]);
                        DataUtility.ToDataRow(list, Sclc_Table.Rows[0]);
                        XM_Table.Rows[0]["Csfp_fpr"] = WorkUser.LoginID;
                        // Only "submit" marks the assignment finished (Csfp_sjzt 100) and stamps
                        // Csfp_rq.
                        XM_Table.Rows[0]["Csfp_sjzt"] = 100;
                        XM_Table.Rows[0]["Csfp_rq"] = DateTime.Now.ToString();
                        break;
                    case "qx":
                        // Withdrawing clears only Csfp_sjzt; Csfp_fpr and Csfp_rq keep their
                        // earlier values.
                        XM_Table.Rows[0]["Csfp_sjzt"] = 0;
                        break;
                }
                // Both tables are submitted for every code, even when the branch changed only one
                // of them.
                _hmxmfpDal.submitChangeXmxx(XM_Table);
                _hmxmfpDal.submitChangeSclc(Sclc_Table);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }
    }
}
