/*
 * Drives the WinForms review and view controls end to end. The constructor writes a test expert,
 * codes, a task, a review record, a building and three drawings under fixed ids. Each test adds
 * its project row, calls a frmMain method the way the web work table does, then checks the opened
 * tab's control, its tree, grids or text boxes, and the stored rows. All UI work goes through
 * OnUiThread onto one shared STA thread, whose timer closes message boxes and records their texts
 * so that any box a test did not expect fails it. xUnit makes a new instance per test, so Dispose
 * clears the same ids before and after each one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Bigdesk8.Data;
using Bigdesk8.Security;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Minetro.Sczj;
using SGTSC.DAL;
using Xunit;

namespace SGTSC.Tests
{
    /// <summary>
    /// The review and view controls as the web work table opens them through frmMain, on rows of their own
    /// (project T7600001, building 976101, drawings 976201-976203 of rounds 0 and 1, discipline 976, opened in round 1)
    /// read through the running SgtscWebService; the file-store download takes a demo drawing (SGTSC.DAL/sql/data.sql).
    /// </summary>
    [Collection("Client service")]
    public class ControlTests : IDisposable
    {
        /// <summary>
        /// The g_User row stores the SHA256 of Password; OnUiThread puts both the plain and the
        /// hashed form into Global.
        /// </summary>
        private const string Login = "ctl_test_zj";
        private const string Password = "Ct#2024pwd";
        /// <summary>
        /// Fixed ids shared by the seed rows, Open and Dispose; review calls receive ScjlbID and
        /// Sczy as the review record and the discipline.
        /// </summary>
        private const string Xmid = "T7600001";
        private const string DtgcID = "976101";
        private const string ScjlbID = "976301";
        private const string Sczy = "976";
        /// <summary>
        /// One database object serves the helpers and the reads made after a test.
        /// </summary>
        private readonly DBOperator _db = new DatabaseOperator();

        static ControlTests()
        {
            // Makes ServiceTests' static constructor run before any test here, so what it prepares
            // is in place even when this class runs alone.
            RuntimeHelpers.RunClassConstructor(typeof(ServiceTests).TypeHandle);
        }

        public ControlTests()
        {
            // Clears rows left by a run that stopped before Dispose; otherwise these fixed-id
            // inserts would collide.
            Dispose();
            Sql("insert into g_User (UserID, LoginName, LoginPassword, UserName, UserType, UserState) values (976001, @p0, @p1, '控件测试专家', '专家', 1)", Login, SecurityUtility.SHA256(Password));
            Sql("insert into jggl_scry (scrID, UserID, xm) values (976011, 976001, '控件测试专家')");
            // Discipline 976 sits under parent FJ, and drawing class 97601 sits under 976.
            Sql("insert into SGTSC_Code (CodeType, Code, CodeInfo, ParentCode, OrderID) values ('审查专业', '976', '测试建筑', 'FJ', 1), ('图纸类别', '97601', '测试建施', '976', 1)");
            Sql("insert into scgl_rwfp (rwfpID, xmid, xmsczy_com, xmsczy, scr_ID, scr_sf, sclx) values (976021, @p0, '976', '测试建筑', 976011, '0', '施工图审查')", Xmid);
            // The review record is of round 1, the round the controls are opened in.
            Sql("insert into scgl_scjlb (scjlbID, xmid, sclc, sclx, xmsczy_com, xmsczy, scr_sf) values (976301, @p0, 1, '施工图审查', '976', '测试建筑审查', '0')", Xmid);
            Sql("insert into scgl_xmdtgc (dtgcID, xmid, dtgcmc) values (976101, @p0, '控件测试楼')", Xmid);
            // Each entry is id, round and file name: one drawing of round 0, one of round 1, and
            // one .rvt model of round 1.
            foreach (string[] tz in new[] { new[] { "976201", "0", "T76建施-01.pdf" }, new[] { "976202", "1", "T76建施-02.pdf" }, new[] { "976203", "1", "T76模型-03.rvt" } })
            {
                // TzNewFileName is the id plus the last four characters of the name; for example,
                // 976203 and .rvt give 976203.rvt.
                Sql("insert into scgl_Tzxx (TzxxID, sclc, dtgcID, TzFileName, TzNewFileName, TzFl, Sczy_code, Sczy, Tzlb_code, Tzlb, Datastate) values (@p0, @p1, 976101, @p2, @p3, '施工图审查', '976', '测试建筑', '97601', '测试建施', 10)",
                    int.Parse(tz[0]), int.Parse(tz[1]), tz[2], tz[0] + tz[2].Substring(tz[2].Length - 4));
            }
        }

        public void Dispose()
        {
            // Child rows go before the rows they point to (opinions, drawings, building, review
            // record). The 940001/940002 rows that single tests add are removed too.
            Sql("delete from scgl_scyjb where scjlbID = 976301");
            Sql("delete from scgl_Tzxx where dtgcID = 976101");
            Sql("delete from scgl_xmdtgc where dtgcID = 976101");
            Sql("delete from scgl_scjlb where scjlbID = 976301");
            Sql("delete from scgl_rwfp where rwfpID = 976021");
            Sql("delete from scgl_xmxx where xmid = 'T7600001'");
            Sql("delete from SGTSC_Code where Code in ('976', '97601', '940001', '940002')");
            Sql("delete from d_scgl_relation_xmsczy where zjsczy_com = '940001'");
            Sql("delete from scgl_common_opinions where id between 940001 and 949999");
            Sql("delete from jggl_scry where scrID = 976011");
            Sql("delete from g_User where UserID = 976001");
        }

        // The model controls list only the .rvt models, the drawing controls the drawings.
        [Theory]
        [InlineData("FigureReview", "PDF", 0, typeof(UC_WjtzSc), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("FigureReview", "PDF", 1, typeof(UC_WjtzSc_Azt), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("FigureReview", "CAD", 0, typeof(UC_WjtzSc_BIMFACE_CAD_PDF), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("FigureReview", "BIM-CAD", 0, typeof(UC_WjtzSc_BIMFACE_BIM_CAD_PDF), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("FigureReview_Tz_BIM_Model", "BIM", 0, typeof(UC_WjtzSc_BIMFace_BIM), "T76模型-03.rvt")]
        [InlineData("WjtzView", "PDF", 0, typeof(UC_WjtzView), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("WjtzView", "PDF", 1, typeof(UC_WjtzView_Azt), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("WjtzView", "CAD", 0, typeof(UC_WjtzSc_BIMFACE_CAD_PDF_View), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("WjtzView", "BIM-CAD", 0, typeof(UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View), "T76建施-01.pdf,T76建施-02.pdf")]
        [InlineData("WjtzView_Tz_BIM_Model", "BIM", 0, typeof(UC_WjtzSc_BIMFace_BIM_View), "T76模型-03.rvt")]
        public void WorkTableCall_OpensTheControlOfTheDrawingType_WithTheBuildingsDrawingTree(string method, string drawingType, int isazt, Type controlType, string drawings)
        {
            // The project row is added per test because its Isazt and drawingType decide which
            // control frmMain opens.
            AddProject(isazt, drawingType);

            OnUiThread(() =>
            {
                Control control = Open(method, drawingType);

                Assert.IsType(controlType, control);
                // Node texts are collected at every depth, so drawings are found however the tree
                // groups them; the round-0 drawing is expected too, though the control opens round
                // 1.
                List<string> texts = NodeTexts(Find<AdvTree>(control, "advTree1").Nodes).ToList();
                Assert.All(drawings.Split(','), drawing => Assert.Contains(drawing, texts));
            });
        }

        // 查看智能审查结果 asks for the AI review of the opened project, which this one has sent and still waits for.
        [Fact]
        public void ModelReview_QueriesTheAIReviewOfItsOwnProject()
        {
            AddProject(0, "BIM");
            Sql("update scgl_xmxx set AIState = 1 where xmid = @p0", Xmid);

            // The test's only check is that the query button raises exactly the expected warning
            // box while AIState is 1.
            OnUiThread(() => Handler(Open("FigureReview_Tz_BIM_Model", "BIM"), "btnQueryAIReviewResult_Click"), "警告: AI审图正在处理中，请稍后查询。");
        }

        [Fact]
        public void OpinionWrittenInTheReviewControl_IsSavedAndListedInItsOpinionGrid()
        {
            AddProject(1, "PDF");

            OnUiThread(() =>
            {
                Control control = Open("FigureReview", "PDF");
                // Opens the opinion editor; choosing radioButton1 is expected to store the
                // category as qzxtw.
                Handler(control, "btnAddscyj_Click");
                Find<RadioButton>(control, "radioButton1").Checked = true;
                Find<TextBox>(control, "txt_gfbh").Text = "GB 50016-2014";
                Find<TextBox>(control, "txt_Scyj").Text = "楼梯净宽不足1.1米";
                Handler(control, "btn_Save_Click");

                DataGridView grid = Find<DataGridView>(control, "dataGridViewX1");
                DataTable opinions = (DataTable)grid.DataSource;
                Assert.Equal("楼梯净宽不足1.1米", Assert.Single(opinions.Rows.Cast<DataRow>())["scyj"]);
                // Every grid column must be bound to a column of its DataSource, compared without
                // regard to case.
                Assert.All(grid.Columns.Cast<DataGridViewColumn>(), column => Assert.Contains(column.DataPropertyName, opinions.Columns.Cast<DataColumn>().Select(c => c.ColumnName), StringComparer.OrdinalIgnoreCase));
                // Reads the saved row back through WebServiceDAL by the scyjbID the grid shows, so
                // the check sees what the service stored.
                DataRow saved = new WebServiceDAL().ReadScyjbBYScyjbID(opinions.Rows[0]["scyjbID"].ToString()).ResultObject.Rows[0];
                Assert.Equal("GB 50016-2014", saved["gfbh"]);
                Assert.Equal("qzxtw", saved["scyjfl_com"]);
            });
        }

        // The demo drawings are in the file store (scripts/server.sh start) that nginx serves under the demo project's
        // StorTzFileVirtualPath: the review control downloads one by the URL it builds from the service's UploadServerUrl.
        [Fact]
        public void ReviewControl_DownloadsADemoDrawing_FromTheFileStoreByTheProjectsVirtualPath()
        {
            string local = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");

            OnUiThread(() =>
            {
                // the demo expert (SGTSC.DAL/sql/data.sql) on the demo building
                Global.gstrUserID = "1";
                Global.gstrLoginName = "demo_zj";
                Global.gstrPwd = "Demo#2024";
                UC_WjtzSc_Azt control = new UC_WjtzSc_Azt("1", 1, "401", "1", "0");
                // DownFile is private; reflection calls it with the folder name, the stored file
                // name and the local target path.
                control.GetType().GetMethod("DownFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { "00000001", "JS-01_1.pdf", local });
            });

            // The relative path climbs four folders from BaseDirectory to the demo file kept
            // beside the SQL scripts; the download must match it byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SGTSC.DAL/sql/files/00000001/JS-01_1.pdf")), File.ReadAllBytes(local));
            File.Delete(local);
        }

        // 专家意见库: an opinion added to the library (加入意见库) is listed again, and the review tab's 专家意见库 button
        // lists it for the discipline's expert major and hands the chosen one (选择) to the opinion editor.
        [Fact]
        public void OpinionAddedToTheLibrary_IsListedAndChosenIntoTheReviewOpinion()
        {
            AddProject(1, "PDF");
            Sql("insert into SGTSC_Code (CodeType, Code, CodeInfo, OrderID) values ('审查专业_专家', '940001', '测试专家专业', 1)");
            Sql("insert into d_scgl_relation_xmsczy (xmsczy_com, zjsczy_com) values ('976', '940001')");
            Sql("insert into scgl_common_opinions (id, major, scyjfl_com, problem_category) values (940001, '测试专家专业', 'qzxbz', '测试种类')");

            // The only box allowed is the one confirming that the opinion was added to the
            // library.
            OnUiThread(() =>
            {
                CommonScyj_Select library = new CommonScyj_Select("", "", "onlyAddOpinions");
                library.Show();
                Find<ComboBox>(library, "cb_major").SelectedValue = "测试专家专业";
                // Setting SelectedValue in code does not raise SelectionChangeCommitted, so the
                // handler a user's choice would trigger is called directly.
                Handler(library, "cb_major_SelectionChangeCommitted");
                Find<ComboBox>(library, "cb_scyjfl").SelectedValue = "qzxbz";
                Find<TextBox>(library, "txt_gfbh").Text = "GB 94001";
                Find<TextBox>(library, "txt_opinions").Text = "楼梯扶手高度不足";
                Handler(library, "btnAdd_Click");
                DataTable listed = (DataTable)Find<DataGridView>(library, "dataGridViewX1").DataSource;
                // Only the opinion just added is listed, since the major belongs to this test
                // alone.
                Assert.Equal("楼梯扶手高度不足", Assert.Single(listed.Rows.Cast<DataRow>())["opinions"]);
                library.Close();

                Control review = Open("FigureReview", "PDF");
                Handler(review, "btnAddscyj_Click");
                // The assertions after btn_openScyj_Click need the choice already made when it
                // returns. The choice is therefore made from a timer tick that fires while the
                // handler is still running, and the timer stops on its first tick.
                System.Windows.Forms.Timer choose = new System.Windows.Forms.Timer { Interval = 100 };
                choose.Tick += (s, e) =>
                {
                    choose.Stop();
                    CommonScyj_Select chooser = Application.OpenForms.OfType<CommonScyj_Select>().Single();
                    DataGridView grid = Find<DataGridView>(chooser, "dataGridViewX1");
                    // The row is found by its opinion text; making it the current cell is what
                    // btnSelect_Click takes as the choice.
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells["col_opinions"].Value, "楼梯扶手高度不足"));
                    grid.CurrentCell = row.Cells["col_opinions"];
                    Handler(chooser, "btnSelect_Click");
                };
                choose.Start();
                Handler(review, "btn_openScyj_Click");
                Assert.Equal("楼梯扶手高度不足", Find<TextBox>(review, "txt_Scyj").Text);
                Assert.Equal("GB 94001", Find<TextBox>(review, "txt_gfbh").Text);
                // radioButton2 stands for the chosen entry's category, qzxbz.
                Assert.True(Find<RadioButton>(review, "radioButton2").Checked);
            }, "系统提示: 意见已加入意见库！");
        }

        // 单体信息 in the review tab shows the building's and its project's values, and 保存 writes the changes to both.
        [Fact]
        public void BuildingInformation_ShowsTheValues_AndSavesThemToTheProjectAndTheBuilding()
        {
            AddProject(0, "PDF");
            Sql("insert into SGTSC_Code (CodeType, Code, CodeInfo, OrderID) values ('结构体系', '940001', '测试框架', 1), ('结构体系', '940002', '测试剪力墙', 2)");
            Sql("update scgl_xmxx set jzmj = '1200' where xmid = @p0", Xmid);
            // kzsfld 七度 is expected to show as radioButton24; after the save, radioButton23 is
            // expected to be stored as 八度.
            Sql("update scgl_xmdtgc set jgtx_com = '940001', kzsfld = '七度' where dtgcID = 976101");

            OnUiThread(() =>
            {
                Control control = Open("FigureReview", "PDF");
                TextBox area = Find<TextBox>(control, "txtJzmj");
                ComboBox structure = Find<ComboBox>(control, "cmbJgtx");
                Assert.Equal("1200", area.Text);
                Assert.Equal("940001", structure.SelectedValue);
                Assert.True(Find<RadioButton>(control, "radioButton24").Checked);

                area.Text = "1350";
                structure.SelectedValue = "940002";
                Find<RadioButton>(control, "radioButton23").Checked = true;
                Handler(control, "btnSaveXmxx_Click");
            }, ": 信息更新成功！");

            Assert.Equal("1350", _db.ExeSqlForString("select jzmj from scgl_xmxx where xmid = 'T7600001'", null));
            // || is PostgreSQL string concatenation, so both building columns are checked in one
            // value.
            Assert.Equal("940002 八度", _db.ExeSqlForString("select jgtx_com || ' ' || kzsfld from scgl_xmdtgc where dtgcID = 976101", null));
        }

        private void AddProject(int isazt, string drawingType)
        {
            Sql("insert into scgl_xmxx (xmid, xmmc, gclb_com, Isazt, Isexempt, drawingType) values (@p0, '控件测试项目', 'FJ', @p1, 0, @p2)", Xmid, isazt, drawingType);
        }

        /// <summary>Calls the frmMain method the web work table calls, and returns the control of the tab it opened.</summary>
        private static Control Open(string method, string drawingType)
        {
            frmMain main = new frmMain();
            switch (method)
            {
                // Review calls also take the review record id; every call opens round 1 and passes
                // "0" last.
                case "FigureReview": main.FigureReview(DtgcID, 1, Sczy, ScjlbID, drawingType, "0"); break;
                case "FigureReview_Tz_BIM_Model": main.FigureReview_Tz_BIM_Model(DtgcID, 1, Sczy, ScjlbID, drawingType, "0"); break;
                case "WjtzView": main.WjtzView(DtgcID, 1, Sczy, drawingType, "0"); break;
                default: main.WjtzView_Tz_BIM_Model(DtgcID, 1, Sczy, drawingType, "0"); break;
            }
            // Tab name examples: FigureReview_Tz_BIM_Model gives 976101|Review|BIM, and WjtzView
            // gives 976101|View.
            string tabName = DtgcID + (method.StartsWith("FigureReview") ? "|Review" : "|View") + (method.EndsWith("BIM_Model") ? "|BIM" : "");
            // Exactly one tab must have that name, and its text must start with the bracketed
            // building name.
            TabItem tab = Assert.Single(Find<DevComponents.DotNetBar.TabControl>(main, "tabControl1").Tabs.Cast<TabItem>(), t => t.Name == tabName);
            Assert.StartsWith("[控件测试楼]", tab.Text);
            // The control under test is the first child of the tab's attached control.
            return tab.AttachedControl.Controls[0];
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants and takes the first match; a missing name throws instead of
            // returning null.
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static void Handler(Control control, string name)
        {
            // Calls a private event handler by reflection with a null sender and EventArgs.Empty;
            // an exception inside it arrives wrapped in TargetInvocationException.
            control.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, EventArgs.Empty });
        }

        private static IEnumerable<string> NodeTexts(NodeCollection nodes)
        {
            // Depth first: each node's text, then the texts of its children.
            return nodes.SelectMany(n => new[] { n.Text }.Concat(NodeTexts(n.Nodes)));
        }

        private void Sql(string sql, params object[] values)
        {
            SqlParameterCollection pc = _db.CreateSqlParameterCollection();
            for (int i = 0; i < values.Length; i++)
            {
                // Parameters are named by position, @p0, @p1 and so on, matching the placeholders
                // in the SQL.
                pc.Add("@p" + i, values[i]);
            }
            _db.ExecuteNonQuerySql(sql, pc);
        }

        /// <summary>
        /// Signs in as the test expert and runs the work on the one STA thread with a message loop that all these tests share;
        /// message boxes raised on the way (on that thread) are closed and fail the test unless they are the expected ones ("title: text").
        /// </summary>
        private static void OnUiThread(Action work, params string[] expectedBoxes)
        {
            // The controls read the signed-in user from Global; it is set on the calling thread
            // before the work is queued.
            Global.gstrUserID = "976001";
            Global.gstrLoginName = Login;
            Global.gstrPwd = Password;
            Global.gstrPwdSecurity = SecurityUtility.SHA256(Password);
            Global.gstrUserName = "控件测试专家";
            Global.gstrUserType = "专家";
            Global.gstrSfxgmm = "1";
            // Cleared before the work is queued, so only the boxes of this test are compared.
            Boxes.Clear();
            Exception error = null;
            // The work runs on the UI thread; its exception is kept and rethrown here after the
            // box check, so a failure report also lists the boxes.
            IAsyncResult done = UiThread.Value.BeginInvoke((Action)(() =>
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }));
            // Waits up to one minute; work stuck on a box that was never closed ends the test
            // here, with the boxes seen so far.
            Assert.True(done.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(1)), "the UI thread did not finish: " + string.Join(" | ", Boxes));
            // Boxes must equal the expected texts in order and count; the failure message also
            // carries any exception.
            Assert.True(Boxes.SequenceEqual(expectedBoxes), string.Join("\n", Boxes) + "\n" + error);
            if (error != null)
            {
                // ExceptionDispatchInfo rethrows with the stack trace from the UI thread kept.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Filled only by the closer timer on the UI thread, and read by the test thread after the
        /// work has finished.
        /// </summary>
        private static readonly List<string> Boxes = new List<string>();

        /// <summary>
        /// Created on first use and kept for the whole run: a background STA thread with a message
        /// loop, returned as the control that work is posted through.
        /// </summary>
        private static readonly Lazy<Control> UiThread = new Lazy<Control>(() =>
        {
            Control invoker = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                // Without this, Application.Run would install its own
                // WindowsFormsSynchronizationContext over the UiContext set below.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                invoker = new Control();
                // CreateControl makes the handle on this thread, which BeginInvoke and Invoke
                // need.
                invoker.CreateControl();
                SynchronizationContext.SetSynchronizationContext(new UiContext(invoker));
                // Every 200 ms, message boxes of this thread are recorded as "title: text" and
                // closed; the text comes from the private msgbox_text field of the box's form.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) =>
                {
                    // Box forms are types nested in MessageBox; requiring InvokeRequired to be
                    // false keeps boxes of other threads out.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox) && !f.InvokeRequired).ToList())
                    {
                        Boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
                };
                closer.Start();
                // Signals before the loop starts; work posted meanwhile waits in the queue until
                // Application.Run is pumping.
                ready.Set();
                Application.Run();
            });
            // A background thread, so it does not keep the test process alive after the run.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return invoker;
        });

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts through one control made on the first thread that touched
        /// WinForms (in a full run, another test's thread without a message loop), so the BackgroundWorkers of the
        /// controls would never complete; the UI thread posts through its own control instead.
        /// </summary>
        private sealed class UiContext : SynchronizationContext
        {
            private readonly Control invoker;

            public UiContext(Control invoker)
            {
                this.invoker = invoker;
            }

            /// <summary>
            /// Post queues the callback on the UI thread without waiting; Send blocks until it has
            /// run.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => invoker.BeginInvoke(d, state);

            public override void Send(SendOrPostCallback d, object state) => invoker.Invoke(d, state);
        }
    }
}
