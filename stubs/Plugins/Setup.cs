// Stand-in for the three plugin installers the client downloads from /SGTSCPage/Common/Files/ (插件管理 in frmMain):
// each package (Plugins.csproj zips it) holds this program under the installer's name, which the client unzips and runs
// (DataUtility.ExeProcess). It installs nothing: it says which installer it stands in for and ends.
using System;
using System.IO;
using System.Reflection;

static class Setup
{
    static int Main()
    {
        string name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
        string product = name == "iWebPDF2018" ? "the iWebPDF 2018 viewer"
            : name == "readerdc_cn_ha_install" ? "Adobe Reader DC"
            : name == "一签通软件" ? "the 一签通 signature software" : "an unknown plugin";
        Console.WriteLine(name + ".exe: stand-in installer of " + product + "; nothing is installed.");
        return 0;
    }
}
