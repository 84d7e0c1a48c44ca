/*
 * Holds the honor and bad-conduct queries for credit registration, with SQL and control flow
 * matching TsajclDAL's. The list methods wrap their joins in a derived table with "where 1 = 1" so
 * that GetSearchClause and the optional enterprise filter can append " and ..." clauses. The paged
 * ExeSqlForDataTable then orders, slices and counts the rows. The count method returns one row of
 * per-status totals, for one enterprise or for all.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    /// <summary>
    /// 诚信登记
    /// </summary>
    public class TsdjDAL
    {
        /// <summary>
        /// 获取数据库操作类对象
        /// </summary>
        public DBOperator DB { get; set; }

        // retrieve
        /// <summary>
        /// 获取企业荣誉信息
        /// </summary>
        /// <param name="qyid">企业编码</param>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页显示的数量</param>
        /// <param name="orderby">排序内容</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="allRecordCount">总数量</param>
        /// <returns>荣誉列表集</returns>
        public DataTable RetrieveQylhxxList(string qyid, List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@qyid", qyid);
            // Honor records are kept only when not deleted and linked to an enterprise whose type
            // is the construction-enterprise value. The inner joins drop records without a
            // relation row or an enterprise basic row.
            string cmdText = @"select * from ( 
             select a.cjsj,a.Credit_ID,a.xwlb,a.jxmc,convert(char(10),a.pdsj,120) as pdsj,a.pdjg,a.xmmc,c.enterp_zzjgdm,a.sjzt,
            convert(char(10),a.shsj,120) as shsj,case a.sjzt when '0' then '未上报' when '1' then '已上报' when '2' then '已打回' when '3' then '审核通过' end as datastate,a.checkstatus,a.delstatus,a.dept_com, 
            b.id,b.qyid,b.qylx,b.qymc,b.zcdz,b.frdb from credit_lhxwjlb as a
            inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
            inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
            where delstatus=0 and b.qylx='施工企业'
             ) as TempTable where 1 = 1 ";

            // Appends the caller's condition list to cmdText and its values to p; both are used by
            // the paged query below.
            DataUtility.GetSearchClause(condition, p, ref cmdText);

            // The comparison is against string.Empty, so a null qyid still adds the filter, while
            // an empty one lists all enterprises.
            if (qyid != string.Empty)
            {
                cmdText += " and qyid=@qyid ";
            }

            // Passing allRecordCount as out lets the paged overload report the unpaged total while
            // returning only the requested page.
            return DB.ExeSqlForDataTable(cmdText, p, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        /// <summary>
        /// 获取企业不良行为信息
        /// </summary>
        /// <param name="qyid">企业编码</param>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页显示的数量</param>
        /// <param name="orderby">排序内容</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="allRecordCount">总数量</param>
        /// <returns>不良行为列表集</returns>
        public DataTable RetrieveQyblxxList(string qyid, List<IDataItem> condition, int pageSize, string orderby, int pageIndex, out int allRecordCount)
        {
            allRecordCount = 0;

            SqlParameterCollection p = DB.CreateSqlParameterCollection();
            p.Add("@qyid", qyid);
            // The relation table here is Credit_QyAndBLxwRelation, and no enterprise basic table
            // is joined. Penalty and review dates are cut to the ten-character yyyy-mm-dd form.
            string cmdText = @"select * from ( 
            select a.Credit_ID,a.xwlb,a.blxwss,convert(char(10),a.cfrq,120) as cfrq,a.cfbm,a.bdfl,
            convert(char(10),a.shsj,120) as shsj,a.checkstatus,a.delstatus,a.dept_com,a.sfzt,a.sfgs,
            b.id,b.qyid,b.qylx,b.qymc,b.zcdz,b.frdb,
            case a.checkstatus when '1' then '审核通过' when '0' then '审核不通过' end as datastate
            from credit_qyblxwjlb as a
            inner join Credit_QyAndBLxwRelation as b on a.Credit_id=b.Credit_id
            where delstatus=0 and b.qylx='施工企业'
             ) as TempTable where 1 = 1 ";

            DataUtility.GetSearchClause(condition, p, ref cmdText);

            // When an enterprise is given, only records with checkstatus=1 are listed; without
            // one, records of every check status appear.
            if (qyid != string.Empty)
            {
                cmdText += " and qyid=@qyid  and checkstatus=1 ";
            }

            return DB.ExeSqlForDataTable(cmdText, p, "t", orderby, pageSize, pageIndex, out allRecordCount);
        }

        #region 诚信数据统计
        /// <summary>
        /// 根据企业编码获取企业荣誉及不良行为数量等
        /// </summary>
        /// <param name="qyid">企业编码</param>
        /// <returns>荣誉及不良行为数据数量统计值</returns>
        public DataTable ReadQyLhxxData(string qyid)
        {
            // A null or empty qyid selects the totals across all construction enterprises.
            if (!string.IsNullOrEmpty(qyid))
            {
                SqlParameterCollection p = DB.CreateSqlParameterCollection();

                p.Add("@qyid", qyid);
                // Five scalar subqueries give one row. allNumber has no sjzt condition, wsbNumber
                // uses sjzt=0, ysbNumber sjzt=1, shtgNumber sjzt=3 and shbtgNumber sjzt=2. The
                // four status counts add up to allNumber only when every record's sjzt is 0 to 3.
                string cmdText = @"select (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and b.qyid=@qyid) as allNumber,
                (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=0 and b.qyid=@qyid) as wsbNumber,
                                (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=1 and b.qyid=@qyid) as ysbNumber,
                                (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=3 and b.qyid=@qyid) as shtgNumber,
                                           (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=2 and b.qyid=@qyid) as shbtgNumber";
                return DB.ExeSqlForDataTable(cmdText, p, "dt");
            }
            else
            {
                string cmdText = @"select (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业') as allNumber,
                (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=0) as wsbNumber,
                                (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=1) as ysbNumber,
                                (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=3) as shtgNumber,
                                           (select count(*) from credit_lhxwjlb as a
                inner join Credit_QyAndLhxwRelation as b on a.Credit_id=b.Credit_id 
                inner join sgtyk_qyjbqkb as c on b.qyid=c.qyid
                where delstatus=0 and b.qylx='施工企业' and sjzt=2) as shbtgNumber";
                // No placeholder appears in this text, so no parameter collection is built.
                return DB.ExeSqlForDataTable(cmdText, null, "dt");
            }

            #endregion
        }
    }
}
