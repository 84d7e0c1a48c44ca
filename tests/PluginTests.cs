/*
 * Drives frmMain's private plugin button twice on a dedicated STA thread and checks that the
 * package and its unpacked installer land in a fresh temp folder. Reflection points the static
 * root field at that folder, reads the static isBusy flag and invokes the click handler. A
 * WinForms timer answers Yes to each message box. The Posted context queues the callbacks the
 * download posts back, and the thread runs them between the clicks until isBusy clears.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Minetro.Sczj;
using Xunit;

namespace SGTSC.Tests
{
    /// <summary>
    /// 插件管理 in frmMain against the running nginx (scripts/server.sh start): the packages under /SGTSCPage/Common/Files/.
    /// </summary>
    [Collection("Client service")]
    public class PluginTests
    {
        static PluginTests()
        {
            // Runs ServiceTests' static constructor first, so its setup is in place even when this
            // class runs on its own.
            RuntimeHelpers.RunClassConstructor(typeof(ServiceTests).TypeHandle);
        }

        // The first click, answered 是, downloads the package into the plugin folder; the next unzips it and runs its installer.
        [Fact]
        public void PluginMenu_DownloadsThePackage_ThenUnzipsAndRunsItsInstaller()
        {
            string root = Path.Combine(Path.GetTempPath(), "plugins_" + Guid.NewGuid().ToString("N"));
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Keeps WinForms from installing its own context when controls are created,
                    // which would replace Posted.
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    frmMain main = new frmMain { loginUrl = System.Configuration.ConfigurationSettings.AppSettings["LocalUrl"] };
                    typeof(frmMain).GetField("root", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, root);
                    System.Windows.Forms.Timer yes = new System.Windows.Forms.Timer { Interval = 100 };
                    // Ticks are handled inside the modal loop of an open message box, and setting
                    // DialogResult on that box closes it as if Yes were pressed.
                    yes.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox) && !f.InvokeRequired).ToList().ForEach(f => f.DialogResult = DialogResult.Yes);
                    yes.Start();
                    Posted posted = new Posted();
                    SynchronizationContext.SetSynchronizationContext(posted);
                    Click(main);
                    // If nothing is posted for 30 seconds, the wait gives up and the second click
                    // runs anyway.
                    while ((bool)typeof(frmMain).GetField("isBusy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) && posted.Work.TryTake(out Action work, 30000))
                    {
                        work();
                    }
                    Click(main);
                }
                catch (Exception e)
                {
                    // Caught here because an unhandled exception on this thread would end the
                    // process instead of failing the test.
                    error = e;
                }
            });
            // Windows Forms controls and message boxes need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            Assert.Null(error);
            Assert.True(File.Exists(Path.Combine(root, "Plugins", "readerdc_cn_ha_install.zip")));
            Assert.True(File.Exists(Path.Combine(root, "Plugins", "readerdc_cn_ha_install.exe")));
            Directory.Delete(root, true);
        }

        /// <summary>Runs what the download posts back (progress, completion) on the test's thread, as on the UI thread.</summary>
        private sealed class Posted : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state) => Work.Add(() => d(state));
        }

        private static void Click(frmMain main)
        {
            typeof(frmMain).GetMethod("btnAdobePlugin_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
        }
    }
}
