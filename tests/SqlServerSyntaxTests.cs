/*
 * Checks that DAL and BLL queries written in SQL Server syntax still return the expected rows when
 * run on PostgreSQL, with one method per construct. Each test inserts rows through the shared
 * Insert helper, keyed in the 96000000–96999999 range or starting with T96. It then calls one
 * method and compares the columns that come back. The constructor and xUnit's Dispose after each
 * test run the same cleanup, so every test starts and ends without these rows. DAL objects are
 * given the static DatabaseOperator and AppUser.
 */
using System;
using System.Data;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.BLL;
using SGTSC.BLL.BIM;
using SGTSC.DAL;
using Xunit;
using static SGTSC.Tests.BusinessLayerTests;

namespace SGTSC.Tests
{
    // Given SQL in the T-SQL forms the Bigdesk8 stand-in translates, one method that needs each, on PostgreSQL.
    // Own rows: ids 96xxxxxx, xmid 'T96…', code 'T96…', removed before and after each test.
    public class SqlServerSyntaxTests : IDisposable
    {
        /// <summary>
        /// The id starts with T96, so the like 'T96%' deletes in Dispose catch every row keyed by
        /// it.
        /// </summary>
        const string Xmid = "T9600001";
        static readonly DBOperator Db = new DatabaseOperator();
        /// <summary>
        /// A minimal user for the methods that take one; only LoginID and UserName are set.
        /// </summary>
        static readonly AppUser User = new AppUser { LoginID = "1", UserName = "测试" };

        /// <summary>
        /// Clears leftovers from an aborted run before each test; xUnit calls Dispose again
        /// afterwards.
        /// </summary>
        public SqlServerSyntaxTests() => Dispose();

        public void Dispose()
        {
            foreach (string table in new[] { "scgl_xmxx", "scgl_sclc", "scgl_xmdtgc", "scgl_rwfp", "scgl_scjlb", "scgl_sqjlb" })
                Scalar("delete from " + table + " where xmid like 'T96%'");
            // Each entry is written as table:key. Splitting it gives the table and its id column,
            // and every id in the 96 range is removed.
            foreach (string table in new[] { "scgl_Tzxx:TzxxID", "scgl_scyjb:scyjbID", "jggl_scry:scrID", "jggl_scryzy:scrID", "g_User:UserID", "scgl_tzsqjlb:sqjlID" })
                Scalar("delete from " + table.Split(':')[0] + " where " + table.Split(':')[1] + " between 96000000 and 96999999");
            // The ParentCode 'T96' condition catches the row that the integer-union test adds
            // under the plain code 401.
            Scalar("delete from SGTSC_Code where Code like 'T96%' or ParentCode = 'T96'");
            // The numbering test's project is also matched by its bjbh, so any leftover FJ-…-996
            // row is gone before GetBjbh looks for the highest number.
            Scalar("delete from scgl_xmxx where bjbh like 'FJ-%-996'");
        }

        static void Project(params object[] nameValues)
        {
            // Every project here starts with state 0 and Isexempt 0 before the extra pairs.
            Insert("scgl_xmxx", new object[] { "xmid", Xmid, "state", 0, "Isexempt", 0 }.Concat(nameValues).ToArray());
        }

        [Fact]
        public void ForXmlPathJoinsTheSpecialtysReviewers()
        {
            Project();
            Insert("scgl_scjlb", "scjlbID", 96000001, "xmid", Xmid, "sclc", 0, "xmsczy_com", "401", "scr_sf", "0");
            Insert("jggl_scry", "scrID", 96000001, "xm", "张工");
            Insert("jggl_scry", "scrID", 96000002, "xm", "李工");
            Insert("scgl_rwfp", "rwfpID", 96000001, "xmid", Xmid, "xmsczy_com", "401", "scr_ID", 96000001, "scr_sf", "1");
            Insert("scgl_rwfp", "rwfpID", 96000002, "xmid", Xmid, "xmsczy_com", "401", "scr_ID", 96000002, "scr_sf", "2");

            DataTable dt = new Ysyjsp_DAL { DB = Db }.RetrieveZjscxx(Xmid, "0");

            // The two reviewer names come back joined by commas in no fixed order, so both sides
            // are sorted before comparing.
            Assert.Equal(new[] { "张工", "李工" }.OrderBy(n => n), dt.Rows[0]["xm"].ToString().Split(',').OrderBy(n => n));
        }

        // CASE ... THEN <datetime> ELSE '' END: '' reads as 1900-01-01.
        [Fact]
        public void EmptyTextInADateCaseReadsAs1900()
        {
            // These values and the round's DataState 100 put the project on the list that
            // RetrieveXmCsjsList reads. The expected 1900-01-01 is how the '' branch reads.
            Project("ISTQFW", 1, "Csfp_sjzt", 100);
            Insert("scgl_sclc", "RecId", 96000001, "xmid", Xmid, "sclc", 0, "DataState", 100);

            DataTable dt = new Xmjs_DAL { DB = Db }.RetrieveXmCsjsList(User, Items("xmid", Xmid), 10, 0, "xmid", out _, "");

            Assert.Equal(new DateTime(1900, 1, 1), dt.Rows[0]["ybjsj"]);
        }

        // SELECT '' AS TzxxId ... UNION SELECT TzxxId: the specialty rows' '' reads as 0.
        [Fact]
        public void EmptyTextInAnIntegerUnionReadsAsZero()
        {
            Insert("SGTSC_Code", "CodeType", "审查专业", "Code", "401", "CodeInfo", "建筑", "ParentCode", "T96");
            Insert("scgl_Tzxx", "TzxxID", 96000001, "sclc", 0, "dtgcID", 96000001, "Sczy_code", "401", "TzFileName", "A-01.njm", "Datastate", 10);

            // The specialty row carries '' and the drawing row carries its TzxxID, so sorted they
            // give 0 and then 96000001.
            DataTable dt = new KcSjdwBDPL().ReadSczylx("T96", "0", "96000001", 10, 0, out _).Result;

            Assert.Equal(new[] { 0, 96000001 }, dt.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["TzxxId"])).OrderBy(i => i));
        }

        [Fact]
        public void QuotedColumnAliasNamesTheColumn()
        {
            Project("bjbh", "T96-001", "tze", 1200);
            Insert("g_User", "UserID", 96000001, "UserName", "受理员");
            Insert("scgl_sclc", "RecId", 96000001, "xmid", Xmid, "sclc", 0, "DataState", 100, "js_jbr", 96000001);

            DataTable dt = new Xmjs_DAL { DB = Db }.Readsljl(Items("a.xmid", Xmid));

            // The inserted tze of 1200 must come back under the quoted Chinese alias and read as a
            // decimal.
            Assert.Equal(1200m, Convert.ToDecimal(dt.Rows[0]["工程投资（万元）"]));
        }

        // sczyxx = dbo.func(...) in a select list names the column.
        [Fact]
        public void AliasEqualsExpressionNamesTheColumn()
        {
            Insert("jggl_scry", "scrID", 96000001, "xm", "张工");
            Insert("jggl_scryzy", "scryzyID", 96000001, "scrID", 96000001, "sczy_com", "T96甲");
            Insert("jggl_scryzy", "scryzyID", 96000002, "scrID", 96000001, "sczy_com", "T96乙");

            DataTable dt = new Experts_DAL { DB = Db }.RetrieveExperts_List(Items("a.scrID", "96000001"), 10, 0, "scrID", out _);

            // The expert's two specialty codes come back in sczyxx joined by a comma, in the order
            // shown.
            Assert.Equal("T96甲,T96乙", dt.Rows[0]["sczyxx"]);
        }

        [Fact]
        public void CastToNvarchar()
        {
            // The row is inserted directly because Project would already set Isexempt to 0.
            Insert("scgl_xmxx", "xmid", Xmid, "Isexempt", 1);

            Assert.Equal("1", new SjtsToWxt_DAL { DB = Db }.ReadSgtprojectInfo(Xmid).Rows[0]["isms"]);
        }

        // max(convert(int, right(bjbh, 3))) + 1; the 豁免 numbers: max(convert(char, the part after the last '-')) + 1
        [Fact]
        public void ConvertToInt()
        {
            string year = DateTime.Now.Year.ToString();
            // Worked case: right(bjbh, 3) of FJ-year-996 is 996, plus 1 gives 997. The part after
            // the last '-' gives the same number, so both DALs expect FJ-year-997.
            Project("bjbh", "FJ-" + year + "-996");

            Assert.Equal("FJ-" + year + "-997", new Xmjs_DAL { DB = Db }.GetBjbh("FJ"));
            Assert.Equal("FJ-" + year + "-997", new Hmxmsl_DAL { DB = Db }.GetBjbh("FJ"));
        }

        // PIVOT (MAX(scjl) FOR sclc IN ([0])) and c.[0]: the first review's verdict per specialty.
        [Fact]
        public void PivotTurnsRoundsIntoColumns()
        {
            Insert("SGTSC_Code", "CodeType", "审查专业", "Code", "T96", "CodeInfo", "测试专业");
            Insert("scgl_rwfp", "rwfpID", 96000001, "xmid", Xmid, "xmsczy_com", "T96", "Sclx", "施工图审查");
            Insert("scgl_scjlb", "scjlbID", 96000001, "xmid", Xmid, "sclc", 0, "xmsczy_com", "T96", "Sclx", "施工图审查", "scr_sf", "11", "scjl", 100);

            // Round 0 of discipline T96 has verdict 100, which the pivoted first-review column
            // shows as 合格. The discipline name comes from the code row.
            DataTable dt = new Web_Project_DAL { DB = Db }.RetrieveXMsczy(User, 10, 0, "专业名称", out _, Xmid, "1");

            Assert.Equal("测试专业", dt.Rows[0]["专业名称"]);
            Assert.Equal("合格", dt.Rows[0]["一审审查结论"]);
        }

        [Fact]
        public void DeleteWithoutFrom()
        {
            Insert("scgl_scyjb", "scyjbID", 96000001, "scjlbID", 96000001, "scyj", "一");
            Insert("scgl_scyjb", "scyjbID", 96000002, "scjlbID", 96000001, "scyj", "二");

            // The return value is the number of rows deleted, here both opinions of record
            // 96000001.
            Assert.Equal(2, new Ysyjsp_DAL { DB = Db }.DeleteScyjByscjlbID("96000001"));
            Assert.Equal("0", Scalar("select count(*) from scgl_scyjb where scjlbID = 96000001"));
        }

        // delete from scgl_sqjlb ... delete from scgl_tzsqjlb ...: two statements without ";".
        [Fact]
        public void StatementsWithoutSemicolonRunInTurn()
        {
            Insert("scgl_sqjlb", "sqjlID", 96000001, "xmid", Xmid, "ryId", 96000001);
            Insert("scgl_tzsqjlb", "scjltzID", 96000001, "sqjlID", 96000001);

            // One call must empty both tables; if only the first statement ran, the tzsqjlb row
            // would remain.
            new SczjBDPL().deleteSqjlb(Xmid, "96000001");

            Assert.Equal("0", Scalar("select count(*) from scgl_sqjlb where sqjlID = 96000001"));
            Assert.Equal("0", Scalar("select count(*) from scgl_tzsqjlb where sqjlID = 96000001"));
        }

        // DECLARE @maxSclc int = 0; SELECT @maxSclc = MAX(sclc) ...; SELECT ... WHERE st.sclc = @maxSclc
        [Fact]
        public void DeclaredVariableHoldsTheLatestRound()
        {
            Insert("scgl_xmdtgc", "dtgcID", 96000001, "xmid", Xmid, "dtgcmc", "1#楼");
            Insert("scgl_sclc", "RecId", 96000001, "xmid", Xmid, "sclc", 0);
            Insert("scgl_sclc", "RecId", 96000002, "xmid", Xmid, "sclc", 1);
            Insert("scgl_Tzxx", "TzxxID", 96000001, "sclc", 0, "dtgcID", 96000001, "TzFileName", "A-01.dwg");
            Insert("scgl_Tzxx", "TzxxID", 96000002, "sclc", 1, "dtgcID", 96000001, "TzFileName", "A-02.dwg");
            Insert("scgl_Tzxx", "TzxxID", 96000003, "sclc", 1, "dtgcID", 96000001, "TzFileName", "A-03.pdf");

            // The round-0 drawing and the round-1 .pdf are both left out, so only the round-1
            // .dwg, 96000002, remains.
            DataTable dt = new Tzgz_DAL { DB = Db }.GetCADTzListForSignature(Xmid);

            Assert.Equal(96000002, Convert.ToInt32(Assert.Single(dt.Rows.Cast<DataRow>())["TzxxID"]));
        }

        // An expert without an account: the account deletes run with UserID = '', which reads as 0.
        [Fact]
        public void EmptyTextParameterComparedWithAnInteger()
        {
            Insert("jggl_scry", "scrID", 96000001, "xm", "张工");

            // The expert has no g_User row. The call must still succeed and remove the expert, so
            // the later select finds no row and returns null.
            FunctionResult r = new ExpertsDetails_BLL(User).DeleteExpertsXx("96000001");

            Assert.Null(r.Message);
            Assert.Null(Scalar("select xm from jggl_scry where scrID = 96000001"));
        }

        // DrawingType = @drawingType, DrawingTypeChangeHistory = DrawingTypeChangeHistory + (@drawingType + '、')
        [Fact]
        public void ParameterUsedAsValueAndInConcatenation()
        {
            Project("DrawingType", "PDF", "DrawingTypeChangeHistory", "PDF、");

            // The history grows by the new type plus its separator: "PDF、" followed by "CAD、"
            // gives "PDF、CAD、".
            Assert.True(new KcSjdwBDPL().DoChangeDrawingType(Xmid, "CAD", "nochange").Result);
            Assert.Equal("CAD", Scalar("select DrawingType from scgl_xmxx where xmid = @x", "x", Xmid));
            Assert.Equal("PDF、CAD、", Scalar("select DrawingTypeChangeHistory from scgl_xmxx where xmid = @x", "x", Xmid));
        }

        // A UNION without ORDER BY comes sorted over its columns, as SQL Server's sort that drops its duplicates gives it.
        [Fact]
        public void UnionWithoutOrderByComesSortedWithTheBlankFirst()
        {
            Insert("SGTSC_Code", "CodeType", "审查专业_专家", "Code", "T9601", "CodeInfo", "T96专业", "OrderID", 1);

            // The blank id must come first and the whole list must be in ordinal order. The T9601
            // code makes sure there is at least one entry that is not blank.
            string[] ids = new BimReviewBLL().GetMajorList().Result.Rows.Cast<DataRow>().Select(r => r["id"].ToString()).ToArray();

            Assert.Equal("", ids[0]);
            Assert.Equal(ids.OrderBy(id => id, StringComparer.Ordinal), ids);
        }

        // ExeSqlForString gives null when there is no row, which Convert.ToDateTime reads as DateTime.MinValue.
        [Fact]
        public void MissingRoundHasNoSummaryDate()
        {
            // Dispose left no round 5 for this project, so the null string converts to
            // DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, new Glxgsp_DAL { DB = Db }.ReadSclcbxx(Xmid, "5"));
        }
    }
}
