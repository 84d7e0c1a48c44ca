/*
 * Wraps Csfp_DAL for one project list and its edit: the count and paged-list methods pass the
 * caller's filter, type and WorkUser to the DAL and wrap the answer in a FunctionResult.
 * UpdateXmxx loads a project row and its matching review-stage row, changes them according to an
 * operation code, and saves both. Each constructor gives the DAL a fresh DatabaseOperator before
 * any method runs. WorkUser is read by the count and list queries and by UpdateXmxx, but not by
 * ReadXmxxByXmid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;


namespace SGTSC.BLL
{
    public class Csfp_BLL
    {
         private SGTSC.DAL.Csfp_DAL _csfpDal = new SGTSC.DAL.Csfp_DAL();
        /// <summary>
        /// Stores the user that the list, count and update methods pass on. The parameterless
        /// constructor leaves WorkUser null until the property is assigned.
        /// </summary>
        public Csfp_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._csfpDal.DB = new DatabaseOperator();
        }

        public Csfp_BLL()
        {
            this._csfpDal.DB = new DatabaseOperator();
        }

        public AppUser WorkUser { get; set; }

        /// <summary>
        /// 取得草审分配列表数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<int> GetCsfpCount(List<IDataItem> condition, string type)
        {
            // The count is wrapped as it comes back from the DAL, with no error handling, so a DAL
            // exception reaches the caller.
            int allRecordCount = _csfpDal.GetCsfpCount(condition, type, WorkUser);
            return new FunctionResult<int>()
            {
                Result = allRecordCount
            };
        }

        /// <summary>
        /// 取得草审分配列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveCsfpList(List<IDataItem> condition,   int pageSize, int pageIndex, out int allRecordCount,string type)
        {
            allRecordCount = 0;
            // The sort order is fixed: newest csfp_rq first, with ties broken by descending xmid.
            // The DAL assigns allRecordCount through its own out argument, and the value passes
            // straight back to the caller.
            DataTable dt = _csfpDal.RetrieveCsfpList(condition, pageSize, pageIndex, "csfp_rq desc,xmid desc", out allRecordCount, type, WorkUser);

            return new FunctionResult<DataTable>() { Result = dt };
        }

        /// <summary>
        /// 根据项目id取得项目信息，用于信息的修改
        /// </summary>
        /// <param name="xmid"></param>
        /// <returns></returns>
        public FunctionResult<DataTable> ReadXmxxByXmid(string xmid)
        {
            return new FunctionResult<DataTable>() { Result = this._csfpDal.ReadXmxxByXmid(xmid) };

        }

        public FunctionResult<string> UpdateXmxx(string xmid,  List<IDataItem> list, string czlx)
        {
            try
            {

                // Any exception inside this try is turned into an Error result by the catch below
                // rather than being rethrown. This includes Rows[0] on an empty table when xmid
                // matches nothing.
                DataTable xmxx = this._csfpDal.ReadOnlyXmxx(xmid);
                // The review-stage row is looked up by the project's own current sclc column, so
                // the edits below apply to the project's current stage.
                DataTable sclc = this._csfpDal.ReadOnlySclc(xmid, xmxx.Rows[0]["sclc"].ToString());

                // save and submit both apply the same item list to both rows and stamp the current
                // LoginID as Csfp_fpr. submit also sets Csfp_sjzt to 100 and Csfp_rq to a
                // DateTime.Now string. qx only resets Csfp_sjzt to 0. Any other czlx changes
                // nothing, but both tables are still submitted.
                switch (czlx)
                {
                    case "save":

                        DataUtility.ToDataRow(list, xmxx.Rows[0]);
                        DataUtility.ToDataRow(list, sclc.Rows[0]);


                        xmxx.Rows[0]["Csfp_fpr"] = this.WorkUser.LoginID;

                        break;
                    case "submit":

                        DataUtility.ToDataRow(list, xmxx.Rows[0]);
                        DataUtility.ToDataRow(list, sclc.Rows[0]);


                        xmxx.Rows[0]["Csfp_fpr"] = this.WorkUser.LoginID;
                        xmxx.Rows[0]["Csfp_sjzt"] = 100;
                        xmxx.Rows[0]["Csfp_rq"] = DateTime.Now.ToString();

                        break;
                    case "qx":
                        xmxx.Rows[0]["Csfp_sjzt"] = 0;
                        break;
                }

                // Both tables are submitted in this order for every czlx value, including qx,
                // where only the project row was changed.
                this._csfpDal.submitChangeXmxx(xmxx);
                this._csfpDal.submitChangeSclc(sclc);

                return new FunctionResult<string>() { Result = "sucess" };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Error, "更新项目数据状态失败：" + ex.Message);
            }
        }
    }
}
