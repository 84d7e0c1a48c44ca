/*
 * Reads and writes the scgl_BlackList table and its scgl_BlackListOperateLog history through the
 * DBOperator held in DB, which every method uses and which must be set before any call. The list
 * and count queries wrap a select in a derived table named t that ends in "where 1=1". That lets a
 * state filter chosen by type, and the clauses DataUtility.GetSearchClause builds from the
 * IDataItem list, be appended as plain " and ..." text. Each table has an empty-schema read, a
 * max-plus-one key method and a submit that hands a DataTable to DB.Update. The IsExist and
 * IsRegister checks turn a lookup into whether any row came back.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class BlackList_DAL
    {

        /// <summary>
        /// Supplied from outside; no method checks it for null.
        /// </summary>
        public DBOperator DB { get; set; }

        /// <summary>
        /// Counts over the same derived table and state filters as RetrieveBlackList, without its
        /// user joins or label column. The type "hmd" keeps state 0 and "yyc" keeps state -1.
        /// "all", or any other value, adds no state filter.
        /// </summary>
        public int GetBlackListCount(List<IDataItem> list, string type)
        {
            // Both state parameters are added whatever the type; only the one named in the
            // appended clause is used by the query.
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@state1", "0");
            param.Add("@state2", "-1");
            string sql = @"   
select Count(*) from 
(     
    select a.blackListId, a.qyType, a.qyId, a.qymc, a.xz_ksrq, a.xz_jsrq, a.lr_jbrq, a.lr_jbr, a.yc_jbrq, a.yc_jbr, a.ycBackReason, a.state
    from scgl_BlackList as a
) as t where 1=1  ";
            switch (type)
            {
                case "hmd":
                    sql += " and state = @state1";
                    break;
                case "yyc":
                    sql += " and state = @state2 ";
                    break;
                case "all":
                    sql += " ";
                    break;
            }
            // GetSearchClause extends sql by ref and adds its values to param, so it must run
            // after the state clause is appended. The scalar result is then parsed as an int.
            DataUtility.GetSearchClause(list, param, ref sql);
            return int.Parse(DB.ExeSqlForString(sql, param));
        }
        /// <summary>
        /// Returns one page of blacklist rows. lr_jbr and yc_jbr are looked up in g_user as lrr and
        /// ycr; because these are left joins, a row with no matching user keeps a null name. qylb
        /// maps JSDW, KCDW and SJDW to labels and gives any other qyType the fourth label.
        /// </summary>
        public DataTable RetrieveBlackList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount, string type)
        {
            var param = DB.CreateSqlParameterCollection();
            param.Add("@state1", "0");
            param.Add("@state2", "-1");

            allRecordCount = 0;
            string sql = @"   
select * from 
(     
    select a.blackListId, a.qyType, a.qyId, a.qymc, a.xz_ksrq, a.xz_jsrq, a.lr_jbrq, a.lr_jbr, a.yc_jbrq, a.yc_jbr, a.ycBackReason, a.state,
           CASE a.qyType WHEN 'JSDW' THEN '建设单位' WHEN 'KCDW' THEN '勘察单位' WHEN 'SJDW' THEN '设计单位' ELSE '勘察设计单位' END AS qylb,b.username as lrr,c.username as ycr
    from scgl_BlackList as a
    left join g_user as b on a.lr_jbr=b.userId
    left join g_user as c on a.yc_jbr=c.userId
) as t where 1=1  ";
            switch (type)
            {
                case "hmd":
                    sql += " and state = @state1"; 
                    break;
                case "yyc":
                    sql += " and state = @state2 ";
                    break;
                case "all":
                    sql += " ";
                    break;
            }

            DataUtility.GetSearchClause(list, param, ref sql);
            // The alias t, orderby, page size and page index go to ExeSqlForDataTable, which sets
            // allRecordCount through the out parameter and overwrites the zero assigned above.
            return DB.ExeSqlForDataTable(sql, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// Lists units from both registration tables. Survey/design units keep their own qylb code
        /// as qyType, while construction units get the fixed code JSDW. Union all keeps rows that
        /// appear in both tables. There are no state parameters, so the search clauses are the only
        /// filters.
        /// </summary>
        public DataTable RetrieveBlackListdwList(List<IDataItem> list, int pageSize, int pageIndex, string orderby, out int allRecordCount)
        {
            var param = DB.CreateSqlParameterCollection();
            allRecordCount = 0;
            string sql = @"   
select * from 
(     
    select a.qyId,a.qylb as qyType,CASE a.qylb WHEN 'KCDW' THEN '勘察单位' WHEN 'SJDW' THEN '设计单位' ELSE '勘察设计单位' END AS qylb, a.qymc, a.zzjgdm, a.tyshxydm, a.lxr, a.lxdh
    from kcsjgl_qyjbqkb as a
    union all
    select a.qyId,'JSDW' as qyType,'建设单位' as qylb, a.qymc, a.zzjgdm, a.tyshxydm, a.lxr, a.lxdh
    from jsdw_qyjbqkb as a
) as t where 1=1  ";
            DataUtility.GetSearchClause(list, param, ref sql);
            return DB.ExeSqlForDataTable(sql, param, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }
        /// <summary>
        /// 获取scgl_BlackList表结构
        /// </summary>
        public DataTable GetSchemaBlackListb()
        {
            // The condition 1=2 matches no row, so only the columns come back: an empty table with
            // the scgl_BlackList shape.
            string sql = "select * from scgl_BlackList where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取scgl_BlackList主键
        /// </summary>
        public Int32 GetBlackListbID()
        {
            string sql = @"select max(blackListId) from scgl_BlackList";
            // The next key is the current maximum plus one; for example, a max of 41 gives 42.
            Int32 newId = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return newId;
        }

        /// <summary>
        /// 基本信息提交
        /// </summary>
        public void SubmitBlackListb(DataTable dt)
        {
            // Uses the same empty select as GetSchemaBlackListb, so DB.Update works against the
            // scgl_BlackList columns when writing the rows of dt.
            string sql = "select * from scgl_BlackList where 1=2";
            DB.Update(sql, null, dt);
        }
        /// <summary>
        /// 根据已提交主键得到该记录信息
        /// </summary>
        public DataTable ReadBlackListByBlackListId(string blackListId)
        {
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@blackListId", blackListId);
            string sql = @" SELECT a.* FROM scgl_BlackList as a 
                            where a.blackListId = @blackListId  ";
            return DB.ExeSqlForDataTable(sql, param, "dt");

        }

        /// <summary>
        /// 根据qyId,qyType读取scgl_BlackList
        /// </summary>
        public DataTable ReadBlackListByqyIdAndqyType(string qyId, string qyType)
        {
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@qyId", qyId);
            param.Add("@qyType", qyType);
            // Only active entries (state 0) with both the exact id and the exact type are
            // returned.
            string sql = @" SELECT a.* FROM scgl_BlackList as a 
                            where a.state=0 and a.qyId = @qyId and a.qyType = @qyType ";
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }

        /// <summary>
        /// 根据qymc,qyType读取scgl_BlackList
        /// </summary>
        public DataTable ReadBlackListByqymcAndqyType(string qymc, string qyType)
        {
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@qymc", qymc);
            string sql = string.Empty;
            // Matches only entries whose qyId is '-1', by exact name. JSDW compares the type
            // exactly, while any other type matches every non-JSDW entry, so KCDW and SJDW lookups
            // return the same rows. There is no state filter, so entries of any state are
            // included.
            if (qyType == "JSDW")
            {
                sql = @" SELECT a.* FROM scgl_BlackList as a 
                            where a.qyId = '-1' and a.qymc=@qymc and a.qyType = 'JSDW' ";
            }
            else
            {
                sql = @" SELECT a.* FROM scgl_BlackList as a 
                            where a.qyId = '-1' and a.qymc=@qymc and a.qyType <> 'JSDW' ";
            }
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }
        public DataTable ReadKcsjdwBlackListByqyId(string qyId)
        {
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@qyId", qyId);
            // Like ReadBlackListByqyIdAndqyType, but it matches every type except JSDW.
            string sql = @" SELECT a.* FROM scgl_BlackList as a 
                            where a.state=0 and a.qyId = @qyId and a.qyType != 'JSDW' ";
            return DB.ExeSqlForDataTable(sql, param, "dt");
        }
        public bool IsExistBlackListdw(string qyID,string qymc, string qyType)
        {
            bool b=false;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@qyID", qyID);
            param.Add("@qymc", qymc);
            param.Add("@qyType", qyType);
            // Combines two tests, both limited to state 0 and the given type. The first matches by
            // id but excludes qyId '-1', so those rows cannot match on id. The second matches by
            // name. Union drops duplicate rows; the method returns true when at least one row
            // remains.
            string sql = @" SELECT a.* FROM scgl_BlackList as a 
                            where a.qyId <> '-1' and a.qyId = @qyID and a.qyType = @qyType and a.state=0 
                            Union
                            SELECT a.* FROM scgl_BlackList as a 
                            where a.qymc = @qymc and a.qyType = @qyType and a.state=0 ";
            DataTable dt=DB.ExeSqlForDataTable(sql, param, "dt");
            if (dt.Rows.Count > 0)
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 根据qymc,qyType读取jsdw_qyjbqkb或kcsjgl_qyjbqkb
        /// </summary>
        public bool IsRegisterbyQymcAndqyType(string qymc, string qyType)
        {
            bool b = false;
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@qymc", qymc);
            string sql = string.Empty;
            // JSDW searches jsdw_qyjbqkb and every other type searches kcsjgl_qyjbqkb. It returns
            // true if any row has exactly this name.
            if (qyType == "JSDW")
            {
                sql = @" SELECT a.* FROM jsdw_qyjbqkb as a 
                            where  a.qymc=@qymc ";
            }
            else
            {
                sql = @"  SELECT a.* FROM kcsjgl_qyjbqkb as a 
                            where a.qymc=@qymc ";
            }
            DataTable dt = DB.ExeSqlForDataTable(sql, param, "dt");
            if (dt.Rows.Count > 0)
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// 获取scgl_BlackListOperateLog表结构
        /// </summary>
        public DataTable GetSchemaBlackListOperateLog()
        {
            // The same empty-select technique gives an empty table shaped like
            // scgl_BlackListOperateLog.
            string sql = "select * from scgl_BlackListOperateLog where 1=2";
            return DB.ExeSqlForDataTable(sql, null, "dt");
        }

        /// <summary>
        /// 获取scgl_BlackListOperateLog主键
        /// </summary>
        public Int32 GetBlackListOperateLogID()
        {
            string sql = @"select max(operateLogId) from scgl_BlackListOperateLog";
            // Same max-plus-one rule as GetBlackListbID, applied to operateLogId.
            Int32 newId = Convert.ToInt32(DB.ExeSqlForObject(sql, null)) + 1;
            return newId;
        }

        /// <summary>
        /// 基本信息提交
        /// </summary>
        public void SubmitBlackListOperateLog(DataTable dt)
        {
            // Pairs with GetSchemaBlackListOperateLog: the same empty select tells DB.Update which
            // table the rows of dt belong to.
            string sql = "select * from scgl_BlackListOperateLog where 1=2";
            DB.Update(sql, null, dt);
        }

        /// <summary>
        /// 根据已提交主键得到该记录信息
        /// </summary>
        public DataTable ReadBlackListOperateLogByblackListId(string blackListId)
        {
            SqlParameterCollection param = DB.CreateSqlParameterCollection();
            param.Add("@blackListId", blackListId);
            // Labels qyType as in RetrieveBlackList. OperateType YC and GZ get labels, and any
            // other value gives a null operatelb. OperateID is joined to g_user for the operator
            // name, and the newest log comes first by descending operateLogId.
            string sql = @" SELECT a.*,CASE a.qyType WHEN 'JSDW' THEN '建设单位' WHEN 'KCDW' THEN '勘察单位' WHEN 'SJDW' THEN '设计单位' ELSE '勘察设计单位' END AS qylb,
                                   CASE a.OperateType WHEN 'YC' THEN '移出' WHEN 'GZ' THEN '更正' END AS operatelb,b.username as Operater FROM scgl_BlackListOperateLog as a 
                            left join g_user as b on a.OperateID=b.userId
                            where a.blackListId = @blackListId order by operateLogId desc ";
            return DB.ExeSqlForDataTable(sql, param, "dt");

        }
    }
}
