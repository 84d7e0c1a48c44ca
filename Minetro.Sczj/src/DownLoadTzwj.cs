/*
 * Lets the user pick review specialties for a project and downloads that project's drawing files
 * into WjTzFolder under the application folder. The constructor resolves the storage URLs, then
 * fills and pre-checks the specialty list. The download button counts the expected files, then a
 * background thread builds one target path per drawing row and starts one asynchronous WebClient
 * download for each. Every completion raises a shared counter and updates the progress bar through
 * Invoke; once the count reaches the expected total, it reports the result. The uploadState flag
 * marks a run in progress and blocks a second start and closing the form.
 */
using Bigdesk8;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    /// <summary>
    /// 下载图纸文件
    /// </summary>
    public class DownLoadTzwj : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// 图纸文件上传地址
        /// </summary>
        public string tzUploadUrl;
        /// <summary>
        /// 图纸文件带签名的访问地址
        /// </summary>
        public string tzSignedUrl;
        /// <summary>
        /// Single-int callback type that Pro uses to call itself again on the UI thread.
        /// </summary>
        public delegate void DeleFile(int position);

        private string xmid;
        /// <summary>
        /// 送审轮次（多个逗号分隔）
        /// </summary>
        private string sclc_com;
        /// <summary>
        /// 图纸文件在上传平台中的虚拟路径
        /// </summary>
        private string sjtzUploadUrl;
        /// <summary>
        /// 图纸文件的上传平台中的带签名的访问地址
        /// </summary>
        private string sjtzSignedUrl;

        /// <summary>
        /// 勘察专业图纸上传平台虚拟路径
        /// </summary>
        private string kctzUploadUrl;
        /// <summary>
        /// 勘察专业图纸上传平台带签名的虚拟路径
        /// </summary>
        private string kctzSignedUrl;
        /// <summary>
        /// Set from the constructor argument; "1" drops the round filter by passing an empty string
        /// instead of sclc_com to the drawing query.
        /// </summary>
        private string isall = null;

        /// <summary>
        /// Busy flag: set when a download run starts, and cleared on early exits and failures;
        /// while it is true, both download buttons and btn_cancle refuse to act.
        /// </summary>
        public bool uploadState = false;

        /// <summary>
        /// Drawing category sent to the specialty and drawing queries.
        /// </summary>
        private Common.Tzfl Tzfl;

        /// <summary>
        /// Category passed by the caller; unlike Tzfl, it decides whether the 勘察 row is added and
        /// which items start checked.
        /// </summary>
        private Common.Tzfl Sclx;

        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX1;
        private DevComponents.DotNetBar.ButtonX btn_cancle;
        private DevComponents.DotNetBar.ButtonX btn_DownLoad;
        private System.Windows.Forms.CheckedListBox chl_sczy;
        private DevComponents.DotNetBar.ButtonX btn_DownloadToLocal;

        WebServiceDAL WebDAL = new WebServiceDAL();
        /// <summary>
        /// 判断是否是勘察项目
        /// </summary>
        public bool Ishykcxm = false;

        /// <summary>
        /// 所有要下载的文件数
        /// </summary>
        private long allProjectSize = 0L;
        /// <summary>
        /// 已下载的文件数
        /// </summary>
        private int UploadSize = 0;

        /// <summary>
        /// 获取运行时间
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// One entry is added per finished download, successful or not, so Count serves as a
        /// thread-safe completion counter; the Guids themselves are never read.
        /// </summary>
        ConcurrentBag<Guid> lstBag = new ConcurrentBag<Guid>();

        /// <summary>
        /// 下载失败的文件数
        /// </summary>
        private int failCount = 0;

        private System.ComponentModel.IContainer components = null;

        #region 构造函数

        public DownLoadTzwj()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resolves the storage URLs before InitializeComponent, then builds and pre-checks the
        /// specialty list. sczy_com chooses which specialties start checked; isall and sclc_com are
        /// only stored for the later queries.
        /// </summary>
        public DownLoadTzwj(string xmid, string sclc_com, string sczy_com, string isall, Common.Tzfl Sclx)
        {
            // Both URLs are templates holding {StorTzFileVirtualPath}; each is filled per project
            // below, and the raw templates are kept so the 勘察 project can fill them too.
            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;

            string mashup = WebDAL.GetStorTzFileVirtualPath(xmid);
            sjtzUploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", mashup);
            sjtzSignedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", mashup);

            InitializeComponent();
            this.xmid = xmid;
            this.sclc_com = sclc_com;
            this.isall = isall;
            this.Sclx = Sclx;

            // Every branch yields 施工图审查, so Tzfl is that value whatever Sclx is.
            switch (Sclx)
            {
                case Common.Tzfl.施工图审查:
                    Tzfl = Common.Tzfl.施工图审查;
                    break;
                default:
                    Tzfl = Common.Tzfl.施工图审查;
                    break;
            }
            DataTable dt_sczy = WebDAL.ReadSczyxxByxmid(xmid, Tzfl.ToString()).ResultObject;

            if (Sclx.ToString() == Common.Tzfl.施工图审查.ToString())
            {
                //查询施工图纸中是否有勘察文件上传信息，有则勘察当成单独专业上传和下载
                DataTable dt_ykx = WebDAL.ReadKcXmxxByXmid(xmid).ResultObject;
                // Only the first 勘察 project row is used; its own virtual path fills the kctz URLs
                // that DownFile2 uses for files in the 勘察 folder.
                if (dt_ykx.Rows.Count > 0)
                {
                    string kcxmid = dt_ykx.Rows[0]["KcxmID"].ToString();
                    string mashup_kc = WebDAL.GetStorTzFileVirtualPath(kcxmid);
                    kctzUploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", mashup_kc);
                    kctzSignedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", mashup_kc);

                    Ishykcxm = true;
                    // Appends a synthetic specialty row named 勘察, whose code comes from the 勘察
                    // project, so it can be checked like any other specialty; it sets both columns
                    // bound below.
                    DataRow dr = dt_sczy.NewRow();
                    dr["xmsczy_com"] = dt_ykx.Rows[0]["sczy_com"];
                    dr["xmsczy"] = "勘察";
                    dt_sczy.Rows.Add(dr);
                }
            }

            // Binding happens after the table is complete so the added 勘察 row is listed.
            chl_sczy.DataSource = dt_sczy;
            chl_sczy.DisplayMember = "xmsczy";
            chl_sczy.ValueMember = "xmsczy_com";
            if (Sclx.ToString() == Common.Tzfl.施工图审查.ToString())
            {
                #region 图审专业特殊处理
                if (sczy_com == "402")//审查是结构专业补充时，默认勾选401、402、101专业
                {
                    for (int i = 0; i < chl_sczy.Items.Count; i++)
                    {
                        // Compares the first column of each bound row; for other sczy_com values,
                        // the loop below checks each row whose first column equals it, and none if
                        // no row matches.
                        string str = ((DataRowView)chl_sczy.Items[i]).Row[0].ToString();
                        if (str == "401" || str == "402" || str == "101")
                            chl_sczy.SetItemChecked(i, true);
                    }
                }
                else
                {
                    for (int i = 0; i < chl_sczy.Items.Count; i++)
                    {
                        if (sczy_com == ((DataRowView)chl_sczy.Items[i]).Row[0].ToString())
                        {
                            chl_sczy.SetItemChecked(i, true);
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Outside 施工图审查, every listed specialty starts checked.
                for (int i = 0; i < chl_sczy.Items.Count; i++)
                {
                    chl_sczy.SetItemChecked(i, true);
                }
            }
        }
        #endregion


        /// <summary>
        ///下载图纸
        /// </summary>
        private void btn_DownLoad_Click(object sender, EventArgs e)
        {
            // Both guards return before uploadState is set, so an empty selection or a running
            // download leaves the current state untouched.
            if (chl_sczy.CheckedItems.Count == 0)
            {
                MessageBox.Show("请选中要相应专业再下载！");
                return;
            }
            if (uploadState)
            {
                MessageBox.Show("请等待下载完毕！");
                return;
            }
            uploadState = true;
            // Specialty codes for the query: the first column of each checked row, in list order.
            string[] cys = new string[chl_sczy.CheckedItems.Count];
            for (int i = 0; i < chl_sczy.CheckedItems.Count; i++)
            {
                cys[i] = ((DataRowView)chl_sczy.CheckedItems[i])[0].ToString();
            }

            this.progressBarX1.Value = 0;
            this.progressBarX1.Text = string.Format("下载进度:{0}%", 0);

            // allProjectSize becomes the number of completions the finish check waits for.
            allProjectSize = 0L;
            UploadSize = 0;

            try
            {
                DataTable dt_dtgc = WebDAL.ReadDtgcxxByXmid(xmid).ResultObject;

                // Counts drawing rows over every dtgc row with the same query the worker thread
                // repeats, e.g. 3 and 5 rows give a total of 8; the finish check needs this total
                // to equal the downloads actually started.
                for (int j = 0; j < dt_dtgc.Rows.Count; j++)
                {
                    DataTable dt_new = new DataTable();
                    if (isall == "1")
                    {
                        dt_new = WebDAL.ReadDownLoadTzxxBySczys(Utilities.ToString2(dt_dtgc.Rows[j]["dtgcid"]), string.Empty, cys, Tzfl.ToString()).ResultObject;
                    }
                    else
                    {
                        dt_new = WebDAL.ReadDownLoadTzxxBySczys(Utilities.ToString2(dt_dtgc.Rows[j]["dtgcid"]), sclc_com, cys, Tzfl.ToString()).ResultObject;
                    }
                    allProjectSize = allProjectSize + dt_new.Rows.Count;
                }

                // Reset before the worker starts, so this run's completions are counted from zero.
                lstBag = new ConcurrentBag<Guid>();
                failCount = 0;

                // Rows are read and downloads queued on a background thread so the form stays
                // responsive; IsBackground lets the process exit without waiting for it.
                Thread thddownload = new Thread(DownLoadTz_Thread);
                thddownload.IsBackground = true;
                thddownload.Start();
            }
            catch (Exception ex)
            {
                // Only failures while counting land here; the worker thread handles its own.
                MessageBox.Show(ex.Message);
                uploadState = false;
            }
        }

        /// <summary>
        /// Re-reads the project rows and the checked codes, collects one DownLoadPara per drawing
        /// row, then starts every download. Skipped rows lower allProjectSize so the finish count
        /// can still be met.
        /// </summary>
        public void DownLoadTz_Thread()
        {
            DataTable dt_dtgc = WebDAL.ReadDtgcxxByXmid(xmid).ResultObject;

            string[] cys = new string[chl_sczy.CheckedItems.Count];
            for (int i = 0; i < chl_sczy.CheckedItems.Count; i++)
            {
                cys[i] = ((DataRowView)chl_sczy.CheckedItems[i])[0].ToString();
            }

            string xmmc = string.Empty;
            string dtgcid = string.Empty;
            string dtgcmc = string.Empty;
            string LocalPath = string.Empty;
            string dynamicPath = string.Empty;
            string path = string.Empty;
            try
            {
                List<DownLoadPara> imgList = new List<DownLoadPara>();

                foreach (DataRow row_dtgc in dt_dtgc.Rows)
                {
                    xmmc = Utilities.ToString2(row_dtgc["xmmc"]);
                    dtgcid = Utilities.ToString2(row_dtgc["dtgcid"]);
                    dtgcmc = Utilities.ToString2(row_dtgc["dtgcmc"]);
                    DataTable dt_new = new DataTable();
                    if (isall == "1")
                    {
                        dt_new = WebDAL.ReadDownLoadTzxxBySczys(Utilities.ToString2(row_dtgc["dtgcid"]), string.Empty, cys, Tzfl.ToString()).ResultObject;
                    }
                    else
                    {
                        dt_new = WebDAL.ReadDownLoadTzxxBySczys(Utilities.ToString2(row_dtgc["dtgcid"]), sclc_com, cys, Tzfl.ToString()).ResultObject;
                    }

                    for (int i = 0; i < dt_new.Rows.Count; i++)
                    {
                        // LocalPath is rebuilt for each row, because the previous iteration left a
                        // full file path in it.
                        LocalPath = Application.StartupPath + "\\WjTzFolder\\" + xmid + "\\" + dtgcid;

                        // The review round goes into the file name, e.g. plan.dwg in round 2
                        // becomes plan(2).dwg, so files from different rounds get distinct names
                        // in the same folder.
                        dynamicPath = Path.GetFileNameWithoutExtension(dt_new.Rows[i]["TzFileName"].ToString()) + "(" + dt_new.Rows[i]["sclc"].ToString() + ")" + Path.GetExtension(dt_new.Rows[i]["TzFileName"].ToString());

                        // path is the folder to create; LocalPath below is that folder plus the
                        // file name.
                        path = LocalPath + "\\" + dt_new.Rows[i]["TzFl"].ToString() + "\\" + dt_new.Rows[i]["Sczy"].ToString() + "\\" + dt_new.Rows[i]["Tzlb"].ToString();

                        LocalPath = LocalPath + "\\" + dt_new.Rows[i]["TzFl"].ToString() + "\\" + dt_new.Rows[i]["Sczy"].ToString() + "\\" + dt_new.Rows[i]["Tzlb"].ToString() + "\\" + dynamicPath;

                        // For Grade 1 rows, the \dtgcid\TzFl segment is cut from both, e.g.
                        // ...\WjTzFolder\X\D\F\S\L\plan(2).dwg becomes
                        // ...\WjTzFolder\X\S\L\plan(2).dwg.
                        if (dt_new.Rows[i]["Grade"].ToString() == "1")
                        {
                            //分项文件后的路径重新建，不能包含单体工程ID（dtgcid）的级数已上传过，所以单体工程ID（dtgcid）这一级路径不用加
                            path = path.Replace("\\" + dtgcid + "\\" + dt_new.Rows[i]["TzFl"].ToString(), "");
                            LocalPath = LocalPath.Replace("\\" + dtgcid + "\\" + dt_new.Rows[i]["TzFl"].ToString(), "");
                        }

                        string baseFolder = Application.StartupPath + "\\WjTzFolder";
                        // A row whose folder or file resolves outside WjTzFolder is not
                        // downloaded, and the expected total drops by one to match.
                        if (!IsUnderFolder(baseFolder, path) || !IsUnderFolder(baseFolder, LocalPath))
                        {
                            allProjectSize--;
                            continue;
                        }

                        // Any existing file at the target is removed first, so a copy from an
                        // earlier run is not kept in place of the new download.
                        if (System.IO.File.Exists(LocalPath))
                            File.Delete(LocalPath);

                        Directory.CreateDirectory(path);
                        //项目id
                        string fileXmid = Utilities.ToString2(dt_new.Rows[i]["xmid"]);
                        //上传后的文件名称
                        string tzNewFileName = Utilities.ToString2(dt_new.Rows[i]["TzNewFileName"]);
                        //现有绝对路径
                        string oldTzPath = LocalPath;
                        //现有相对路径
                        string localPath_rl = LocalPath.Replace(Application.StartupPath, "");

                        // localPath is relative to the application folder, e.g. \WjTzFolder\...;
                        // DownFile2 only looks in it for a \勘察\ segment to pick the 勘察 storage
                        // URL.
                        imgList.Add(new DownLoadPara() { xmId = fileXmid, tzNewFileName = tzNewFileName, oldTzPath = oldTzPath, localPath = localPath_rl });
                    }
                }

                // With no rows, no download starts and no completion can clear the flag, so it is
                // cleared here.
                if (imgList.Count == 0)
                    uploadState = false;

                #region 多线程
                // Each call only starts an asynchronous download and returns, so this loop ends
                // quickly; the files arrive later through WebClient_DownloadFileCompleted.
                Parallel.ForEach(imgList, (item, state) =>
                {
                    DownFile2(item.xmId, item.tzNewFileName, item.oldTzPath, item.localPath);
                });
                #endregion

            }
            catch (Exception)
            {
                // An exception while reading rows or building paths only clears the flag;
                // downloads already started still complete and report.
                uploadState = false;
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsUnderFolder(string baseFolder, string target)
        {
            // The base gets exactly one trailing separator so a sibling folder with the same
            // prefix does not match: base C:\app\WjTzFolder gives root C:\app\WjTzFolder\, which
            // C:\app\WjTzFolder2\a does not start with. GetFullPath resolves .. segments first,
            // and the comparison ignores case.
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(target).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="url">文件的url</param>    
        /// <returns></returns>
        private bool JudgeFileExist(string url)
        {
            bool fileExist = false;
            WebResponse response = null;
            try
            {
                // Any response counts as the file existing; a failed request, such as a not-found
                // reply, throws and yields false. The response is closed in finally so the
                // connection is released.
                WebRequest wr = WebRequest.Create(url);
                response = wr.GetResponse();

                fileExist = response != null ? true : false;
            }
            catch (Exception)
            {
                fileExist = false;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            return fileExist;
        }

        /// <summary>
        /// 下载图纸
        /// </summary>
        /// <param name="xmid">项目id</param>
        /// <param name="fileName">上传的图纸名称(不带后缀)</param>
        /// <param name="oldTzPath">绝对路径</param>
        /// <param name="localPath">相对路径</param>
        private void DownFile2(string xmid, string fileName, string oldTzPath, string localPath)
        {
            string filepath = string.Empty;
            // The stored name is percent-escaped so spaces or non-ASCII characters form a valid
            // URL segment.
            fileName = System.Uri.EscapeDataString(fileName);
            // By default the file comes from the project's upload URL plus the row's project id
            // and the escaped name.
            filepath = sjtzUploadUrl + xmid + @"/" + fileName;
            // Files in the 勘察 folder come from the 勘察 project's storage: the signed URL is probed
            // first, and the upload URL is the fallback.
            if (Ishykcxm && localPath.Contains(@"\勘察\"))
            {
                if (JudgeFileExist(kctzSignedUrl + xmid + @"/" + fileName))
                {
                    filepath = kctzSignedUrl + xmid + @"/" + fileName;
                }
                else
                {
                    filepath = kctzUploadUrl + xmid + @"/" + fileName;
                }
            }

            // The token carries the URL, target path and name to the completion handler through
            // e.UserState.
            object[] array = new object[] { filepath, oldTzPath, fileName };
            object[] userToken = array;

            System.Uri url = new Uri(filepath);
            // A new WebClient per file lets all downloads run at once; DownloadFileAsync writes to
            // oldTzPath, whose folder the worker thread has already created.
            WebClient client = new WebClient();
            client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
            client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);
            client.DownloadFileAsync(url, oldTzPath, userToken);
        }

        /// <summary>
        /// Per-chunk progress is not shown; the bar moves only when a file finishes.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs once per file and may run off the UI thread, so UI work goes through Invoke. It
        /// logs any server error body, counts the completion, updates the bar, and reports when all
        /// expected files are done.
        /// </summary>
        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string HtmlContent = string.Empty;
            WebException Exception = null;

            if (e.Error != null && e.Error is WebException)
            {
                //Exception为包含错误信息的WebException对象
                Exception = e.Error as WebException;
            }
            // Only failures that carry an HTTP response have a body to log; other errors are just
            // counted.
            if (Exception != null && Exception.Response != null)
            {
                //获取错误信息的Content
                using (System.IO.StreamReader reader = new System.IO.StreamReader(Exception.Response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    //OriginalContent是包含错误Response内容的string
                    HtmlContent = reader.ReadToEnd();
                    WebDAL.WriteDataLog(HtmlContent, "专家客户端下载图纸失败.txt");
                }
            }
            // Every completion is counted, failed ones included, so progress and the finish check
            // measure attempts, not successes. A failure is counted first, so the finish check sees it.
            if (e.Error != null)
            {
                Interlocked.Increment(ref failCount);
            }
            lstBag.Add(Guid.NewGuid());
            object[] userToken = (object[])e.UserState;
            Exception error = e.Error;
            // Cancelled downloads stop here; failed downloads are counted and still reach the
            // progress update and the finish check.
            if (error != null)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                }));
            }
            if (e.Cancelled)
            {
                return;
            }

            try
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Percent of finished files, truncated: 3 of 8 gives (int)(0.375 * 100) = 37.
                    int process = (int)((float)lstBag.Count / Utilities.ToInt64(allProjectSize) * 100);
                    // Values above the bar maximum are not applied.
                    if (process <= progressBarX1.Maximum)
                    {
                        this.progressBarX1.Value = process;
                        this.progressBarX1.Text = string.Format("下载进度:{0}%", process);
                    }
                }));
            }
            catch (Exception)
            {
                uploadState = false;
            }
            // Equality is reached once, by the completion whose count matches the expected total;
            // a total that is never met leaves the run without a final message.
            if (lstBag.Count == allProjectSize)
            {
                stopwatch.Stop();
                long ts = stopwatch.ElapsedMilliseconds;//运行的时间
                // Any failure ends the run with the failure count shown and uploadState cleared,
                // and the dialog stays open.
                if (failCount > 0)
                {
                    MessageBox.Show("下载结束，失败：" + failCount.ToString() + "(个)");
                    uploadState = false;
                    return;
                }
                MessageBox.Show("全部下载完成！ " + "下载总数：" + lstBag.Count.ToString() + "(个)");
                uploadState = true;
                // Setting DialogResult closes the form when it is shown modally and returns OK to
                // the caller.
                this.DialogResult = DialogResult.OK;
            }

        }

        /// <summary>
        /// Sets the bar to copy out of allProjectSize, calling itself on the UI thread through
        /// DeleFile when needed; it rounds the same way as the completion handler.
        /// </summary>
        public void Pro(int copy)
        {
            if (this.progressBarX1.InvokeRequired)
            {
                this.progressBarX1.Invoke(new DownLoadTzwj.DeleFile(Pro), new object[] { copy });
            }
            else
            {
                int process = (int)((float)copy / Utilities.ToInt64(allProjectSize) * 100);
                if (process <= progressBarX1.Maximum)
                {
                    this.progressBarX1.Value = process;
                    this.progressBarX1.Text = string.Format("下载进度:{0}%", process);
                }
            }
        }

        /// <summary>
        /// Closing is refused while a run is in progress.
        /// </summary>
        private void btn_cancle_Click(object sender, EventArgs e)
        {
            if (uploadState)
            {
                MessageBox.Show("请等待下载完毕！");
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Hands the checked specialty codes, with the project id, isall and sclc_com, to
        /// SelectDownLoadPath; this handler only checks uploadState and never sets it.
        /// </summary>
        private void btn_DownloadToLocal_Click(object sender, EventArgs e)
        {
            if (chl_sczy.CheckedItems.Count == 0)
            {
                MessageBox.Show("请选中要相应专业再下载！");
                return;
            }
            if (uploadState)
            {
                MessageBox.Show("请等待下载完毕！");
                return;
            }

            string[] cys = new string[chl_sczy.CheckedItems.Count];
            for (int i = 0; i < chl_sczy.CheckedItems.Count; i++)
            {
                cys[i] = ((DataRowView)chl_sczy.CheckedItems[i])[0].ToString();
            }

            SelectDownLoadPath selectDownLoadPath = new SelectDownLoadPath(xmid, isall, cys, sclc_com);
            if (selectDownLoadPath.ShowDialog() == DialogResult.OK)
            {
                selectDownLoadPath.Close();
            }

        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Designer layout: the list is multi-column with CheckOnClick, and ControlBox is off, so
        /// the form shows no title-bar close button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownLoadTzwj));
            this.progressBarX1 = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.btn_cancle = new DevComponents.DotNetBar.ButtonX();
            this.btn_DownLoad = new DevComponents.DotNetBar.ButtonX();
            this.chl_sczy = new System.Windows.Forms.CheckedListBox();
            this.btn_DownloadToLocal = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // progressBarX1
            // 
            this.progressBarX1.Location = new System.Drawing.Point(15, 114);
            this.progressBarX1.Margin = new System.Windows.Forms.Padding(4);
            this.progressBarX1.Name = "progressBarX1";
            this.progressBarX1.Size = new System.Drawing.Size(496, 26);
            this.progressBarX1.TabIndex = 9;
            this.progressBarX1.TextVisible = true;
            // 
            // btn_cancle
            // 
            this.btn_cancle.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_cancle.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_cancle.Location = new System.Drawing.Point(360, 159);
            this.btn_cancle.Margin = new System.Windows.Forms.Padding(4);
            this.btn_cancle.Name = "btn_cancle";
            this.btn_cancle.Size = new System.Drawing.Size(112, 34);
            this.btn_cancle.TabIndex = 11;
            this.btn_cancle.Text = "取消";
            this.btn_cancle.Click += new System.EventHandler(this.btn_cancle_Click);
            // 
            // btn_DownLoad
            // 
            this.btn_DownLoad.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_DownLoad.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_DownLoad.Location = new System.Drawing.Point(40, 159);
            this.btn_DownLoad.Margin = new System.Windows.Forms.Padding(4);
            this.btn_DownLoad.Name = "btn_DownLoad";
            this.btn_DownLoad.Size = new System.Drawing.Size(112, 34);
            this.btn_DownLoad.TabIndex = 10;
            this.btn_DownLoad.Text = "下载";
            this.btn_DownLoad.Click += new System.EventHandler(this.btn_DownLoad_Click);
            // 
            // chl_sczy
            // 
            this.chl_sczy.BackColor = System.Drawing.SystemColors.Window;
            this.chl_sczy.CheckOnClick = true;
            this.chl_sczy.ColumnWidth = 80;
            this.chl_sczy.FormattingEnabled = true;
            this.chl_sczy.Location = new System.Drawing.Point(18, 24);
            this.chl_sczy.Margin = new System.Windows.Forms.Padding(4);
            this.chl_sczy.MultiColumn = true;
            this.chl_sczy.Name = "chl_sczy";
            this.chl_sczy.Size = new System.Drawing.Size(492, 73);
            this.chl_sczy.TabIndex = 12;
            // 
            // btn_DownloadToLocal
            // 
            this.btn_DownloadToLocal.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_DownloadToLocal.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_DownloadToLocal.Location = new System.Drawing.Point(198, 159);
            this.btn_DownloadToLocal.Margin = new System.Windows.Forms.Padding(4);
            this.btn_DownloadToLocal.Name = "btn_DownloadToLocal";
            this.btn_DownloadToLocal.Size = new System.Drawing.Size(136, 34);
            this.btn_DownloadToLocal.TabIndex = 13;
            this.btn_DownloadToLocal.Text = "下载到本地";
            this.btn_DownloadToLocal.Click += new System.EventHandler(this.btn_DownloadToLocal_Click);
            // 
            // DownLoadTzwj
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(520, 219);
            this.ControlBox = false;
            this.Controls.Add(this.btn_DownloadToLocal);
            this.Controls.Add(this.chl_sczy);
            this.Controls.Add(this.btn_cancle);
            this.Controls.Add(this.btn_DownLoad);
            this.Controls.Add(this.progressBarX1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownLoadTzwj";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "图纸文件下载";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
