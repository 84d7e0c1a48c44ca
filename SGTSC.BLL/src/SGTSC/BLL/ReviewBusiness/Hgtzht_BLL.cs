/*
 * Business layer over Hgtzht_DAL for application records (sqjlb) and their per-drawing rows, each
 * wrapped in a FunctionResult for the caller. Every instance gives its DAL its own
 * DatabaseOperator. List and count methods pass straight through, and listing is newest first by
 * sqsj. Create and update methods read or build a DataTable, set columns on its first row and
 * submit it back through the DAL. WorkUser supplies the login recorded as sqr and shr. The
 * parameterless constructor leaves it null.
 */
using SGTSC.DAL.ReviewBusiness;
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8;
using Bigdesk8.Data;

namespace SGTSC.BLL.ReviewBusiness
{
    public class Hgtzht_BLL
    {
        public AppUser WorkUser { get; set; }
        private Hgtzht_DAL _hgtzhtDal = new Hgtzht_DAL();

        /// <summary>
        /// Use this form before CreateSqjl, UpdateShSjzt or the list queries, since they read
        /// WorkUser.
        /// </summary>
        public Hgtzht_BLL(AppUser workUser)
        {
            WorkUser = workUser;
            this._hgtzhtDal.DB = new SGTSC.DAL.DatabaseOperator();
        }
        public Hgtzht_BLL()
        {
            this._hgtzhtDal.DB = new SGTSC.DAL.DatabaseOperator();
        }
        /// <summary>
        /// The query is filtered by this.WorkUser, not by the userInfo argument. Results are
        /// ordered by " sqsj desc".
        /// </summary>
        public FunctionResult<DataTable> RetrieveHgtzhtSqList(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount) 
        {
            return new FunctionResult<System.Data.DataTable>()
            {
                Result = this._hgtzhtDal.RetrieveHgtzhtSqList(this.WorkUser, list, pageSize, pageIndex, " sqsj desc", out allRecordCount)
            };
        }


        public FunctionResult<int> GetDataHgtzhtSqCount(List<IDataItem> condition, string type) 
        {
            int n = this._hgtzhtDal.GetDataHgtzhtSqCount(condition, type);
            return new FunctionResult<int>()
            {
                Result = n
            };
        }

        public FunctionResult<DataTable> RetrieveHgtzhtShList(AppUser userInfo, System.Collections.Generic.List<IDataItem> list, int pageSize, int pageIndex, out int allRecordCount)
        {
            return new FunctionResult<System.Data.DataTable>()
            {
                Result = this._hgtzhtDal.RetrieveHgtzhtShList(this.WorkUser, list, pageSize, pageIndex, " sqsj desc", out allRecordCount)
            };
        }

        public FunctionResult<int> GetDataHgtzhtShCount(List<IDataItem> condition, string type)
        {
            int n = this._hgtzhtDal.GetDataHgtzhtShCount(condition, type);
            return new FunctionResult<int>()
            {
                Result = n
            };
        }

        /// <summary>
        /// All work runs in one transaction. On success the new sqjlID is returned. On any
        /// exception the transaction is rolled back and Result is "", so callers detect failure by
        /// an empty id rather than a status.
        /// </summary>
        public FunctionResult<string> CreateSqjl(string xmid, string sqyy)
        {
            string n = "";
            try {
                _hgtzhtDal.DB.BeginTransaction();
                string sqjlbId = _hgtzhtDal.GetSqjlbId();
                DataTable sqjlb = _hgtzhtDal.GetSqjlb();
                // Fields are set through Rows[0], so this relies on GetSqjlb returning a table
                // with no rows.
                sqjlb.Rows.Add(sqjlb.NewRow());
                sqjlb.Rows[0]["sqjlID"] = sqjlbId;
                sqjlb.Rows[0]["xmid"] = xmid;
                sqjlb.Rows[0]["sqr"] = WorkUser.LoginID;
                sqjlb.Rows[0]["sqsj"] = DateTime.Now;
                sqjlb.Rows[0]["sqyy"] = sqyy;
                // New records start with sqsjzt 50.
                sqjlb.Rows[0]["sqsjzt"] = 50;
                _hgtzhtDal.SubmitSqjlb(sqjlb);
                _hgtzhtDal.DB.CommitTransaction();
                n = sqjlbId;

            } catch (Exception) {
                _hgtzhtDal.DB.RollbackTransaction();
                n = "";
            }
            return new FunctionResult<string>() {
                Result = n
            };
        }

        /// <summary>
        /// If no record matches sqjlID, Rows[0] throws and the caught exception comes back as a
        /// Failed result with its message. Success is signalled by Result "sucess".
        /// </summary>
        public FunctionResult<string> UpdateSqSjzt(string sqjlID, string sqsjzt)
        {
            try {
                DataTable dt = _hgtzhtDal.ReadSqjlb(sqjlID);
                dt.Rows[0]["sqsjzt"] = sqsjzt;
                _hgtzhtDal.SubmitSqjlb(dt);
                return new FunctionResult<string>() { Result = "sucess" };
            } catch (Exception ex) {
                return new FunctionResult<string>(FunctionResultStatus.Fialed,"更新合格图换图申请状态失败："+ex.Message);
            }
        }

        /// <summary>
        /// Besides the status, this stamps shr with the current user's login and shsj with the
        /// current time.
        /// </summary>
        public FunctionResult<string> UpdateShSjzt(string sqjlID, string shsjzt)
        {
            try {
                DataTable dt = _hgtzhtDal.ReadSqjlb(sqjlID);
                dt.Rows[0]["shsjzt"] = shsjzt;
                dt.Rows[0]["shr"] = WorkUser.LoginID;
                dt.Rows[0]["shsj"] = DateTime.Now;
                _hgtzhtDal.SubmitSqjlb(dt);
                return new FunctionResult<string>() { Result = "sucess" };
            } catch (Exception ex) {
                return new FunctionResult<string>(FunctionResultStatus.Fialed,"更新合格图换图申请状态失败："+ex.Message);
            }
        }

        /// <summary>
        /// The application row is deleted first, then its drawing rows. The two calls are
        /// independent, so an exception in the second leaves the first deletion done.
        /// </summary>
        public FunctionResult<string> THhgtsq(string sqjlID)
        {
            try {
                _hgtzhtDal.DeleteSqjlbBysqjlID(sqjlID);
                _hgtzhtDal.DeleteTZSqjlbBysqjlID(sqjlID);
                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            } catch (Exception ex) {
                return new FunctionResult<string>(FunctionResultStatus.Fialed,"退回失败："+ex.Message);
            }
        }
        /// <summary>
        /// nodesID is a comma list of "tzID|sclc" pairs, e.g. "A1|2,B3|1" gives two rows to update.
        /// If nodesID is null or empty, StringToDataTable returns null and the loop throws. Any
        /// error is reported as a normal result whose Result is the exception message, not a Failed
        /// status.
        /// </summary>
        public FunctionResult<string> UpdateHgthtTzxx(string nodesID,string xmid, string sqjlID)
        {
            string n = "";
            try {
                DataTable dt = StringToDataTable(nodesID);
                string tzID;
                string sclc;
                DataTable dr = new DataTable();;
                DataTable dt1 = _hgtzhtDal.GetSqtzjl();
                for (int i = 0; i < dt.Rows.Count; i++) {

                    // "A1|2" yields tzID "A1" and sclc "2". An entry without '|' makes [1] throw,
                    // which stops the loop after earlier entries were already submitted.
                    tzID = dt.Rows[i]["TzxxIDAndSclc"].ToString().Split('|')[0];
                    sclc = dt.Rows[i]["TzxxIDAndSclc"].ToString().Split('|')[1];
                    dr = _hgtzhtDal.ReadTzxx(sqjlID,tzID, sclc);
                    // dt1 is reused across iterations and cleared each time, so every submit
                    // carries exactly one row. Its key sqjltzID is copied from the existing record
                    // returned by ReadTzxx.
                    if (Utilities.HasData(dt1)) {
                        dt1.Rows.Clear();
                    }
                    dt1.Rows.Add(dt1.NewRow());
                    dt1.Rows[0]["sqjltzID"] = dr.Rows[0]["sqjltzID"];
                    dt1.Rows[0]["sqjlID"] = sqjlID;
                    dt1.Rows[0]["TzId"] = tzID;
                    dt1.Rows[0]["sclc"] = sclc;


                    _hgtzhtDal.Submitscgl_hgttzsqjlb(dt1);

                }

                n = "sucess";

            } catch (Exception ex) {
                n = ex.Message;
            }
            return new FunctionResult<string>()
            {
                Result = n
            };
        }


        /// <summary>
        /// Follows the same read, set, submit pattern as UpdateSqSjzt, but on the per-drawing row
        /// matched by sqjlID, tzID and sclc.
        /// </summary>
        public FunctionResult<string> UpdateHtsjzt(string sqjlID, string tzID, string sclc, string htsjzt)
        {
            try {
                DataTable dt = _hgtzhtDal.ReadHttzjlb(sqjlID, tzID, sclc);
                dt.Rows[0]["htsjzt"] = htsjzt;
                _hgtzhtDal.Submitscgl_hgttzsqjlb(dt);
                return new FunctionResult<string>() { Result = "sucess" };

            } catch (Exception ex) {
                return new FunctionResult<string>(FunctionResultStatus.Fialed, "更新合格图换图申请状态失败：" + ex.Message);
            }
        }

        public DataTable GetHgttzsqjlbBysqjlID(string sqjlID)
        {
            return _hgtzhtDal.GetHgttzsqjlbBysqjlID(sqjlID);
        }

        

        /// <summary>
        /// Splits on ',' into a one-column table, one row per piece. Pieces are not trimmed and
        /// empty pieces are kept, so "x|1,,y|2" gives three rows, the middle one "". Null or empty
        /// input returns null, not an empty table.
        /// </summary>
        public static DataTable StringToDataTable(string strdata)
        {
            if (string.IsNullOrEmpty(strdata)) {
                return null;
            }
            DataTable dt = new DataTable();
            string cols = "TzxxIDAndSclc";
            dt.Columns.Add(cols, typeof(string));
            string[] strArry = strdata.Split(',');
            for (int i = 0; i < strArry.Length; i++) {
                DataRow dr = dt.NewRow();
                dr[cols] = strArry[i].ToString();
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public DataTable ReadXmxxAndhgtsqjlb(string xmid, string sqjlID)
        {
            return _hgtzhtDal.ReadXmxxAndhgtsqjlb(xmid, sqjlID);
        }

    }
}
