/*
 * Wraps a Scjg_DAL to list 审查机构 rows, read one row by jgID, run several other read queries by jgID
 * and update a row. Both constructors attach a new DatabaseOperator to the DAL, which every method
 * uses; WorkUser is stored but not read in this class. The read methods return the DAL's DataTable
 * directly, with no error handling. UpdateScjgxx reads the existing row, merges IDataItem values
 * into it with DataUtility.ToDataRow and submits it back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bigdesk8.Data;
using SGTSC.DAL;
using Bigdesk8;
using System.Transactions;


namespace SGTSC.BLL
{
    /// <summary>
    /// 业务逻辑处理：审查机构数据管理
    /// </summary>
    public class Scjg_BLL
    {
        /// <summary>
        /// 当前工作用户对象
        /// </summary>
        public AppUser WorkUser { get; set; }

        /// <summary>
        /// 当前审查机构数据访问对象
        /// </summary>
        private Scjg_DAL _scjgDal = new Scjg_DAL();

        //构造方法
        public Scjg_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._scjgDal.DB = new SGTSC.DAL.DatabaseOperator();
        }
        public Scjg_BLL()
        {
            this._scjgDal.DB = new SGTSC.DAL.DatabaseOperator();
        }

        /// <summary>
        /// 03查询审查机构列表
        /// </summary>
        /// <returns></returns>
        public FunctionResult<DataTable> RetrieveScjg_List(List<Bigdesk8.Data.IDataItem> condition, int pageSize, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;
            // allRecordCount is reset before being passed as out. Rows are listed newest jgID
            // first.
            DataTable dt = _scjgDal.RetrieveScjg_List(condition, pageSize, pageIndex, "jgID desc ", out allRecordCount);
            // The DAL call is outside any try, so a query exception reaches the caller rather than
            // becoming a Failed result.
            return new FunctionResult<DataTable>()
            {
                Result = dt
            };
        }

        /// <summary>
        /// 读取审查机构信息：机构id查询审查机构信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScjgxx(string jgID)
        {
            // Returns the same table that UpdateScjgxx edits; ReadScjgxxForExcel below is a
            // separate DAL query taking the same jgID.
            return _scjgDal.ReadScjgxx(jgID);
        }

        /// <summary>
        /// 读取审查机构信息：机构id查询审查机构信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScjgxxForExcel(string jgID)
        {
            return _scjgDal.ReadScjgxxForExcel(jgID);
        }

        /// <summary>
        /// 读取审查人员人数信息：机构id查询审查人员信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScryrs(string jgID)
        {
            // This and the three reads after it pass jgID straight to their own DAL queries, and
            // any exception reaches the caller.
            return _scjgDal.ReadScryrs(jgID);
        }

        /// <summary>
        /// 读取审查人员执证上岗资格证人数信息：机构id查询审查人员执证上岗信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadScryzsrs(string jgID)
        {
            return _scjgDal.ReadScryzsrs(jgID);
        }

        /// <summary>
        /// 查询正在备案的专家人数：机构id查询专家信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadZzry(string jgID)
        {
            return _scjgDal.ReadZzry(jgID);
        }

        /// <summary>
        /// 查询兼职的专家人数：机构id查询专家信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReadJzry(string jgID)
        {
            return _scjgDal.ReadJzry(jgID);
        }

        /// <summary>
        /// 更新审查机构信息
        /// </summary>
        /// <returns></returns>
        public FunctionResult<string> UpdateScjgxx(string jgID, List<IDataItem> list)
        {
            try
            {
                // If jgID matches no row, Rows[0] throws and the method returns Failed with the
                // exception text; on success Result is the fixed text "sucess".
                DataTable dt = _scjgDal.ReadScjgxx(jgID);

                DataUtility.ToDataRow(list, dt.Rows[0]);
                _scjgDal.submitChangeScjgxx(dt);

                return new FunctionResult<string>()
                {
                    Result = "sucess"
                };
            }
            catch (Exception ex)
            {
                return new FunctionResult<string>(FunctionResultStatus.Failed, "更新审查机构信息失败：" + ex.Message);
            }
        }
    }
}
