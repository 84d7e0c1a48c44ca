/*
 * Runs the data layer's SQL against a live database and checks the results: the review-round
 * labels from Tzxx_DAL, and the blacklist paging, reading and writing in BlackList_DAL. Each test
 * builds its DAL over the one _db operator. It inserts rows under the xmid T3000001 or under names
 * starting with 数据层测试, and Dispose, which xUnit calls after each test, deletes rows matching those
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bigdesk8.Data;
using SGTSC.DAL;
using Xunit;
using DataRelation = Bigdesk8.Data.DataRelation;

namespace SGTSC.Tests
{
    /// <summary>
    /// The data layer's own SQL on PostgreSQL (scripts/db.sh start) through the Bigdesk8 operator stand-in;
    /// each test puts in its own rows and removes them.
    /// </summary>
    public class DataLayerTests : IDisposable
    {
        private readonly DBOperator _db = new DatabaseOperator();

        public DataLayerTests()
        {
            // Clears rows that an earlier aborted run may have left, so counts such as the total
            // of 3 below start from an empty set.
            Dispose();
        }

        public void Dispose()
        {
            _db.ExecuteNonQuerySql("delete from scgl_sclc where xmid = 'T3000001'", null);
            _db.ExecuteNonQuerySql("delete from scgl_BlackList where qymc like '数据层测试%'", null);
        }

        [Fact]
        public void GetSclcDataTable_LabelsFirstReviewAndLaterRounds()
        {
            // Round 0 is expected to read 一审信息 and round 2 to read 复审第2轮信息, with the round number
            // carried into the label.
            _db.ExecuteNonQuerySql("insert into scgl_sclc (recid, xmid, sclc, scjl) values (930001, 'T3000001', 0, 1), (930002, 'T3000001', 2, 2)", null);

            DataTable dt = new Tzxx_DAL { DB = _db }.GetSclcDataTable("T3000001", null);

            // Ordering by sclc_com fixes the order for the comparison, since the query's own row
            // order is not asserted.
            string[] labels = dt.Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt32(r["sclc_com"])).Select(r => r["sclc"].ToString()).ToArray();
            Assert.Equal(new[] { "一审信息", "复审第2轮信息" }, labels);
        }

        [Fact]
        public void RetrieveBlackList_ReturnsThePageAndTotalOfTheFilteredActiveEntries()
        {
            BlackList_DAL dal = new BlackList_DAL { DB = _db };
            AddBlackList(dal, "数据层测试甲", "JSDW", 0);
            AddBlackList(dal, "数据层测试乙", "KCDW", 0);
            AddBlackList(dal, "数据层测试丙", "SJDW", 0);
            // State -1 matches the name filter too, but it is expected to be left out of both the
            // page and the total, which therefore stays 3.
            AddBlackList(dal, "数据层测试丁", "SJDW", -1);
            List<IDataItem> filter = new List<IDataItem> { new DataItem { ItemName = "qymc", ItemData = "数据层测试", ItemRelation = DataRelation.Like } };

            int total;
            // With page arguments 2 and 1 and ordering by blackListId, only the third entry added,
            // 丙, is expected on the page.
            DataTable page = dal.RetrieveBlackList(filter, 2, 1, "blackListId", out total, "hmd");

            Assert.Equal(3, total);
            Assert.Equal("数据层测试丙", Assert.Single(page.Rows.Cast<DataRow>())["qymc"]);
            Assert.Equal("设计单位", page.Rows[0]["qylb"]);
        }

        [Fact]
        public void SubmitBlackListb_WritesANewRowAndLaterChangesBack()
        {
            BlackList_DAL dal = new BlackList_DAL { DB = _db };
            int id = AddBlackList(dal, "数据层测试写回", "JSDW", 0);

            DataTable read = dal.ReadBlackListByBlackListId(id.ToString());
            Assert.Equal("数据层测试写回", read.Rows[0]["qymc"]);
            // Editing the row that was read back and submitting that same table is how the test
            // checks that changes to an existing entry are written back.
            read.Rows[0]["state"] = -1;
            read.Rows[0]["ycBackReason"] = "移出";
            dal.SubmitBlackListb(read);

            DataRow row = dal.ReadBlackListByBlackListId(id.ToString()).Rows[0];
            Assert.Equal(-1, Convert.ToInt32(row["state"]));
            Assert.Equal("移出", row["ycBackReason"]);
        }

        private static int AddBlackList(BlackList_DAL dal, string qymc, string qyType, int state)
        {
            DataTable dt = dal.GetSchemaBlackListb();
            DataRow row = dt.NewRow();
            dt.Rows.Add(row);
            // The id comes from the DAL rather than the insert, and it is returned so the caller
            // can read the entry back by it.
            int id = dal.GetBlackListbID();
            row["blackListId"] = id;
            row["qymc"] = qymc;
            row["qyType"] = qyType;
            row["state"] = state;
            row["lr_jbrq"] = DateTime.Now.ToString();
            dal.SubmitBlackListb(dt);
            return id;
        }
    }
}
