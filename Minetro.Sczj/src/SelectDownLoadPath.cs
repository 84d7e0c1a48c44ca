/*
 * Lets the user pick a local folder and downloads the drawing files listed for one project into
 * it. The constructor builds server URL bases for the project, and for a linked survey project
 * when one exists, then restores the last folder from the registry. Clicking confirm saves the
 * folder, counts the files with the same queries the worker uses into allProjectSize, resets the
 * counters and starts DownLoadTz_Thread, which builds target paths and starts one asynchronous
 * WebClient download per file. Each finished download adds to lstBag, and progress and the final
 * result come from comparing that count with allProjectSize. While uploadState is true, the
 * confirm and cancel buttons only show a wait message.
 */
using DevComponents.DotNetBar;
using Microsoft.Win32;
using SGTSC.Common;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SGTSC.Common.Log;
using System.Net;
using Bigdesk8;

namespace Minetro.Sczj
{
    public partial class SelectDownLoadPath : Office2007Form
    {
        /// <summary>
        /// Service access used for the URL, project, building and drawing lookups in this form.
        /// </summary>
        WebServiceDAL WebDAL = new WebServiceDAL();

        private string _xmid;

        /// <summary>
        /// When this is "1", the drawing query gets an empty string in place of _sclc_com.
        /// </summary>
        private string _isall;

        public string tzUploadUrl;  //图纸目录服务器地址

        public string tzSignedUrl; //图纸下载服务器地址

        private string sjtzUploadUrl;//色见图纸目录服务器地址

        private string sjtzSignedUrl; //色见图纸下载服务器地址

        private string kctzUploadUrl;//勘察图纸目录服务器地址

        private string kctzSignedUrl; //勘察图纸下载服务器地址

        /// <summary>
        /// Passed unchanged to every ReadDownLoadTzxxBySczys call, in both the counting pass and
        /// the download pass.
        /// </summary>
        private string[] _xmsczy_coms;

        /// <summary>
        /// Used as the query filter only when _isall is not "1".
        /// </summary>
        private string _sclc_com;


        /// <summary>
        /// 色见设计项目（是否上传图纸结束为：结束已上传）
        /// </summary>
        public bool uploadState = false;


        /// <summary>
        /// 是否是有色见和勘察的项目
        /// </summary>
        public bool Ishykcxm = false;

        /// <summary>
        /// 所有图纸补图总大小
        /// </summary>
        long allProjectSize = 0;
        /// <summary>
        /// 上传总大小
        /// </summary>
        int UploadSize = 0;

        /// <summary>
        /// 已上传图纸补图总数
        /// </summary>
        int ytzDownLoadCount = 0;


        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Gets one entry per finished download attempt. Its Count is both the progress numerator
        /// and the completion test against allProjectSize. It is replaced with a new bag before
        /// each run so counts start at zero.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentBag<Guid> lstBag = new System.Collections.Concurrent.ConcurrentBag<Guid>();

        /// <summary>
        /// 下载失败的文件数
        /// </summary>
        private int failCount = 0;

        /// <summary>
        /// Leaves every server URL null, so downloads need the parameterised constructor.
        /// </summary>
        public SelectDownLoadPath()
        {
            InitializeComponent();
        }

        public SelectDownLoadPath(string xmid, string isall, string[] xmsczy_coms, string sclc_com)
        {

            // Both base URLs hold a {StorTzFileVirtualPath} placeholder. Below it is replaced with
            // the project's storage path to give the base URLs for this project.
            tzUploadUrl = WebDAL.GetUrl(UrlType.UploadServerUrl.ToString()).ResultObject;
            tzSignedUrl = WebDAL.GetUrl(UrlType.SignedServerUrl.ToString()).ResultObject;
            string StorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(xmid);
            sjtzUploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);
            sjtzSignedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", StorTzFileVirtualPath);

            // The controls are created here, so txt_Path can only be filled after this call.
            InitializeComponent();
            //如果是有色见项目，则需要初始化色见和勘察的下载地址
            DataTable kcdt = WebDAL.ReadKcXmxxByXmid(xmid).ResultObject;
            // The survey URLs are filled and Ishykcxm is set only when the survey lookup returns
            // rows. The first row's KcxmID is used, and its storage path is put into the same two
            // templates.
            if (Bigdesk8.Utilities.HasData(kcdt))
            {
                string KcxmID = kcdt.Rows[0]["KcxmID"].ToString();
                string kcStorTzFileVirtualPath = WebDAL.GetStorTzFileVirtualPath(KcxmID);
                kctzUploadUrl = tzUploadUrl.Replace("{StorTzFileVirtualPath}", kcStorTzFileVirtualPath);
                kctzSignedUrl = tzSignedUrl.Replace("{StorTzFileVirtualPath}", kcStorTzFileVirtualPath);
                Ishykcxm = true;
            }

            this._xmid = xmid;
            this._isall = isall;

            this._xmsczy_coms = xmsczy_coms;
            this._sclc_com = sclc_com;

            // Shows the folder saved by the last download, or an empty box when none was saved.
            txt_Path.Text = GetRegistData("DownLoadPath");
        }

        private void btn_CheckPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txt_Path.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void YttDownLoadCheck_FormClosing(object sender, FormClosingEventArgs e)
        {
            frmMain FrmMain = new frmMain();
            FrmMain.Refresh();
        }

        /// <summary>
        ///获取注册表中路径的值，仅限于数值
        ///</summary>
        ///<param name="path">注册表值的路径   用"\\"隔开</param>
        ///<returns></returns>
        private static string GetRegistData(string path)
        {
            // Reads HKCU\SOFTWARE\Minetro.Sczj\Setup. A missing app key returns empty here, and a
            // missing Setup key or value throws inside the try, which also returns empty.
            string str;
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey software = hkcu.OpenSubKey("SOFTWARE", true);
            RegistryKey bg3d = software.OpenSubKey("Minetro.Sczj", true);
            if (bg3d == null)
            {
                return string.Empty;
            }
            else
            {
                RegistryKey setup = bg3d.OpenSubKey("Setup", true);
                try
                {
                    str = setup.GetValue(path).ToString();
                }
                catch (Exception)
                {
                    str = string.Empty;
                }
                return str;
            }
        }

        /// <summary>
        /// Creates HKCU\SOFTWARE\Minetro.Sczj\Setup if needed and stores the chosen folder as
        /// DownLoadPath, which GetRegistData reads back when the form is next built.
        /// </summary>
        private void WriteRegister(string path)
        {
            string Version = System.Configuration.ConfigurationSettings.AppSettings["Version"];

            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey software = hkcu.OpenSubKey("SOFTWARE", true);
            RegistryKey bg3d = software.CreateSubKey("Minetro.Sczj");
            RegistryKey setup = bg3d.CreateSubKey("Setup");
            setup.SetValue("DownLoadPath", path);
        }

        /// <summary>
        /// Runs on a background thread. It turns each drawing row into a target file path and a
        /// download request, then starts the downloads. It does not wait for them. DownFile2
        /// returns as soon as the download has started, and the results arrive in
        /// WebClient_DownloadFileCompleted.
        /// </summary>
        public void DownLoadTz_Thread()
        {
            DataTable DS_dtgc = WebDAL.ReadDtgcxxByXmid(_xmid).ResultObject;

            string xmmc = string.Empty;
            string bjbh = string.Empty;
            string dtgcid = string.Empty;
            string dtgcmc = string.Empty;

            string local_path = string.Empty;

            string local_path_details = string.Empty;

            string local_img_name = string.Empty;

            try
            {
                List<DownLoadPara> list = new List<DownLoadPara>();
                foreach (DataRow row in DS_dtgc.Rows)
                {
                    xmmc = Bigdesk8.Utilities.ToString2(row["xmmc"]);

                    bjbh = Bigdesk8.Utilities.ToString2(row["bjbh"]);

                    dtgcid = Bigdesk8.Utilities.ToString2(row["dtgcid"]);

                    dtgcmc = Bigdesk8.Utilities.ToString2(row["dtgcmc"]);


                    // Characters that Windows does not allow in file names are replaced with "-"
                    // in the project and building names, because both become folder names.
                    List<string> undesirable_symbols = new List<string> { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };
                    foreach (string symbol in undesirable_symbols)
                    {
                        xmmc = xmmc.Replace(symbol, "-");
                        dtgcmc = dtgcmc.Replace(symbol, "-");
                    }

                    int xmmcLength = xmmc.Length;
                    // Long names are cut to 40 characters plus "...". A 45-character name becomes
                    // 43 characters, which keeps the folder path shorter.
                    if (xmmcLength > 40)
                    {
                        xmmc = xmmc.Remove(40, xmmcLength - 40) + "...";
                    }
                    int dtgcmcLength = dtgcmc.Length;
                    if (dtgcmcLength > 40)
                    {
                        dtgcmc = dtgcmc.Remove(40, dtgcmcLength - 40) + "...";
                    }

                    DataTable DT;

                    // This must match the query in btn_DownLoad_Click. allProjectSize was counted
                    // from those rows, and the completion test expects one finished download per
                    // row.
                    if (_isall == "1")
                    {
                        DT = WebDAL.ReadDownLoadTzxxBySczys(Bigdesk8.Utilities.ToString2(row["dtgcid"]), string.Empty, _xmsczy_coms, Common.Tzfl.施工图审查.ToString()).ResultObject;
                    }
                    else
                    {
                        DT = WebDAL.ReadDownLoadTzxxBySczys(Bigdesk8.Utilities.ToString2(row["dtgcid"]), _sclc_com, _xmsczy_coms, Common.Tzfl.施工图审查.ToString()).ResultObject;
                    }



                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        // Rebuilt for every row, because the previous row's full file path was
                        // stored in local_path. The file name gets the sclc value in brackets:
                        // a.pdf with sclc 2 becomes a(2).pdf.
                        local_path = txt_Path.Text.Trim() + "\\" + bjbh + "（" + xmmc + "）" + "\\" + dtgcmc;
                        local_img_name = Path.GetFileNameWithoutExtension(DT.Rows[i]["TzFileName"].ToString()) + "(" + DT.Rows[i]["sclc"].ToString() + ")" + Path.GetExtension(DT.Rows[i]["TzFileName"].ToString());
                        local_path_details = local_path + "\\" + DT.Rows[i]["TzFl"].ToString() + "\\" + DT.Rows[i]["Sczy"].ToString() + "\\" + DT.Rows[i]["Tzlb"].ToString();
                        local_path = local_path + "\\" + DT.Rows[i]["TzFl"].ToString() + "\\" + DT.Rows[i]["Sczy"].ToString() + "\\" + DT.Rows[i]["Tzlb"].ToString() + "\\" + local_img_name;

                        // Grade "1" rows drop the building and TzFl folders. For example,
                        // D:\dl\B1（X）\D\F\S\L\a(2).pdf becomes D:\dl\B1（X）\S\L\a(2).pdf.
                        if (DT.Rows[i]["Grade"].ToString() == "1")
                        {
                            local_path_details = local_path_details.Replace("\\" + dtgcmc + "\\" + DT.Rows[i]["TzFl"].ToString(), "");
                            local_path = local_path.Replace("\\" + dtgcmc + "\\" + DT.Rows[i]["TzFl"].ToString(), "");
                        }

                        // A row whose folder or file resolves outside the chosen folder is
                        // skipped. allProjectSize is lowered by one so the completion count can
                        // still be reached.
                        if (!IsUnderFolder(txt_Path.Text.Trim(), local_path_details) || !IsUnderFolder(txt_Path.Text.Trim(), local_path))
                        {
                            LogUtils.Error(string.Format("DownLoadTz_Thread()图纸本地路径不在下载目录内，已跳过：{0}", local_path));
                            allProjectSize--;
                            continue;
                        }

                        // An existing file is removed first, so the new download replaces it.
                        if (File.Exists(local_path))
                        {
                            File.Delete(local_path);
                        }

                        Directory.CreateDirectory(local_path_details);

                        string xmid = Bigdesk8.Utilities.ToString2(DT.Rows[i]["xmid"]);
                        string tzNewFileName = Bigdesk8.Utilities.ToString2(DT.Rows[i]["TzNewFileName"]);
                        string localPath = local_path.Replace(Application.StartupPath, "");
                        list.Add(new DownLoadPara { xmId = xmid, tzNewFileName = tzNewFileName, oldTzPath = local_path, localPath = localPath });
                    }
                }
                // With nothing to download no completion handler will run, so the flag is cleared
                // here to let the user close the form or start again.
                if (list.Count == 0)
                    uploadState = false;

                // Only the start of each download runs in parallel. Each JudgeFileExist check for
                // a survey file is a blocking request made on a worker here.
                var resultLoopOper = Parallel.ForEach(list, (item, state) =>
                {
                    //异步下载文件
                    DownFile2(item.xmId, item.tzNewFileName, item.oldTzPath, item.localPath);
                });
            }
            catch (Exception ex)
            {
                // Any exception while building the list or starting downloads lands here, shows
                // the path-too-long message and clears uploadState.
                MessageBox.Show("下载路径超长请重新更改路径下载！");
                uploadState = false;
            }
        }

        /// <summary>
        /// The base gets exactly one trailing separator before the prefix test. So D:\dl becomes
        /// D:\dl\ and D:\dl2\x.pdf is not counted as inside it. Both paths are made absolute first,
        /// so ".." segments are resolved, and the comparison ignores case.
        /// </summary>
        private static bool IsUnderFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private void btn_cancle_Click(object sender, EventArgs e)
        {
            // Closing is refused while a download run is marked active.
            if (uploadState)
            {
                MessageBox.Show("请等待下载完毕！");
            }
            else
                this.Close();
        }

        /// <summary>
        /// 检查URL地址是否真实存在
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private bool JudgeFileExist(string url)
        {
            // Counts the URL as present when GetResponse returns without throwing. Any exception,
            // including an HTTP error status raised as a WebException, gives false.
            bool result = false;
            System.Net.WebResponse response = null;
            try
            {
                System.Net.WebRequest req = System.Net.WebRequest.Create(url);
                response = req.GetResponse();
                result = response == null ? false : true;


            }
            catch (Exception ex)
            {
                result = false;
            }
            finally
            {
                // The response is closed in every case, so repeated checks do not keep connections
                // open.
                if (response != null)
                {
                    response.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="xmid"></param>
        /// <param name="fileName"></param>
        /// <param name="oldTzPath"></param>
        private void DownFile2(string xmid, string fileName, string oldTzPath, string localPath)
        {
            string fileUrl = string.Empty;
            // The server file name is escaped so that spaces and reserved characters are safe
            // inside the URL.
            fileName = Uri.EscapeDataString(fileName);
            // The default source is the project's upload URL base.
            fileUrl = sjtzUploadUrl + xmid + "/" + fileName;
            //有勘察的项目需要判断勘察图纸是否已生成签章地址。
            if (Ishykcxm && localPath.Contains(@"\勘察\"))
            {
                // Survey files use the signed URL when that address answers and fall back to the
                // survey upload URL otherwise.
                if (JudgeFileExist(kctzSignedUrl + xmid + "/" + fileName))
                {
                    fileUrl = kctzSignedUrl + xmid + "/" + fileName;
                }
                else
                {
                    fileUrl = kctzUploadUrl + xmid + "/" + fileName;
                }
            }
            // Carries the URL, the local path and the escaped name to the completion handler
            // through e.UserState.
            object[] userToken = { fileUrl, oldTzPath, fileName };
            Uri address = new Uri(fileUrl);
            // A separate client per file lets all downloads run at once. Each one reports through
            // the two handlers attached below.
            System.Net.WebClient myWebClient = new System.Net.WebClient();
            myWebClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            myWebClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;

            myWebClient.DownloadFileAsync(address, oldTzPath, userToken);
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {

        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string responseMessage = string.Empty;
            var exception = e.Error as WebException;
            // When the server sent an error response, its body is read as UTF-8 and written to a
            // log file before the attempt is counted.
            if (exception != null && exception.Response != null)
            {
                using (StreamReader reader = new StreamReader(exception.Response.GetResponseStream(), Encoding.UTF8))
                {
                    responseMessage = reader.ReadToEnd();
                    WebDAL.WriteDataLog(responseMessage, "专家客户端下载图纸失败.txt");
                }
            }
            // Every finished attempt adds one entry before the checks below, whether it failed,
            // was cancelled or succeeded. A ConcurrentBag is used because handlers run at the same
            // time. A failure is counted first, so the completion test sees it.
            if (e.Error != null)
            {
                Interlocked.Increment(ref failCount);
            }
            lstBag.Add(Guid.NewGuid());

            object[] userToken = (object[])e.UserState;

            Exception ex = e.Error;
            // A cancelled download returns before the progress update; a failed one is counted
            // and still reaches the progress update and the completion test.
            if (ex != null)
            {
                this.Invoke((MethodInvoker)delegate
                {
                });
            }
            if (e.Cancelled)
            {
                return;
            }

            try
            {
                this.Invoke((MethodInvoker)delegate
                {
                    // The percentage is finished attempts divided by the expected total. For
                    // example, 3 of 8 gives 37.5, which Convert.ToInt32 rounds to 38. The guard
                    // keeps the value within the bar's Maximum.
                    int pb = Convert.ToInt32((float)lstBag.Count / (float)(Bigdesk8.Utilities.ToInt64(allProjectSize)) * 100);

                    if (pb <= progressBarX1.Maximum)
                    {
                        progressBarX1.Value = pb;
                        progressBarX1.Text = string.Format("下载进度:{0}%", pb);
                    }
                });
            }
            catch (Exception ex1)
            {
                uploadState = false;
            }

            // Equality is reached only by the last attempt to finish, because each attempt adds
            // exactly one entry.
            if (lstBag.Count == allProjectSize)
            {
                stopwatch.Stop();
                long elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
                // Any failure ends the run with a failure count and clears uploadState, and the
                // form stays open.
                if (failCount > 0)
                {
                    MessageBox.Show("下载结束，失败：" + failCount.ToString() + "(个)");
                    uploadState = false;
                    return;
                }

                MessageBox.Show("全部下载完成！ 下载总数：" + lstBag.Count.ToString() + "(个)");
                uploadState = true;

                // Setting DialogResult closes the form when it was shown with ShowDialog and
                // passes OK back to the caller.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }


        public delegate void DeleFile(int position);
        /// <summary>
        /// Shows copy as a share of allProjectSize on the progress bar. When called from another
        /// thread it re-invokes itself on the bar's UI thread, and the same 40% style formula and
        /// Maximum guard as the completion handler then apply.
        /// </summary>
        public void Pro(int copy)
        {
            if (progressBarX1.InvokeRequired)
            {
                progressBarX1.Invoke(new DeleFile(Pro), copy);
            }
            else
            {
                int pb = Convert.ToInt32((float)copy / (float)(Bigdesk8.Utilities.ToInt64(allProjectSize)) * 100);

                if (pb <= progressBarX1.Maximum)
                {
                    progressBarX1.Value = pb;

                    progressBarX1.Text = string.Format("下载进度:{0}%", pb);

                }
            }

        }

        private void btn_DownLoad_Click(object sender, EventArgs e)
        {
            // Both checks run before anything is changed, so a rejected click leaves the counters
            // and the saved folder untouched.
            if (string.IsNullOrEmpty(txt_Path.Text.ToString()))
            {
                MessageBox.Show("请选择下载路径！");
                return;
            }

            if (uploadState)
            {
                MessageBox.Show("请等待下载完毕！");
                return;
            }
            // Set before the counting queries, so a second click during the run is rejected.
            uploadState = true;
            WriteRegister(txt_Path.Text.ToString());

            progressBarX1.Value = 0;

            progressBarX1.Text = string.Format("下载进度:{0}%", 0);

            allProjectSize = 0;

            UploadSize = 0;

            try
            {


                // Counts every drawing row across all buildings with the same query as the worker.
                // Rows the worker later skips lower this total again.
                DataTable DS_dtgc = WebDAL.ReadDtgcxxByXmid(_xmid).ResultObject;
                for (int i = 0; i < DS_dtgc.Rows.Count; i++)
                {

                    DataTable DT = new DataTable();

                    if (_isall == "1")
                    {
                        DT = WebDAL.ReadDownLoadTzxxBySczys(Bigdesk8.Utilities.ToString2(DS_dtgc.Rows[i]["dtgcid"]), string.Empty, _xmsczy_coms, Common.Tzfl.施工图审查.ToString()).ResultObject;
                    }
                    else
                    {
                        DT = WebDAL.ReadDownLoadTzxxBySczys(Bigdesk8.Utilities.ToString2(DS_dtgc.Rows[i]["dtgcid"]), _sclc_com, _xmsczy_coms, Common.Tzfl.施工图审查.ToString()).ResultObject;
                    }

                    allProjectSize += DT.Rows.Count;
                }

                // Both counters are reset before the thread starts, so no handler from this run
                // can see old values.
                lstBag = new ConcurrentBag<Guid>();
                failCount = 0;
                Thread myThread = new Thread(DownLoadTz_Thread);
                // As a background thread, it does not keep the process alive once the UI closes.
                myThread.IsBackground = true;
                myThread.Start();
            }
            catch (Exception ex)
            {
                // A lookup failure shows its message and clears the flag, so the user can try
                // again.
                MessageBox.Show(ex.Message);
                uploadState = false;
            }
        }
    }
}
