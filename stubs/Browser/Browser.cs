// Stand-in for the web browser (Chrome) that frmMain.OpenBrowserUrl starts with a page's URL, e.g. the BIM model viewer;
// Program.Main registers it where OpenBrowserUrl looks. It shows no page: it prints the URL it is given and appends
// it to browser.txt in the user's home folder.
using System;
using System.IO;

static class Browser
{
    static int Main(string[] args)
    {
        string url = string.Join(" ", args);
        string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "browser.txt");
        File.AppendAllText(file, url + Environment.NewLine);
        Console.WriteLine("browser stand-in: " + url + " (written to " + file + ")");
        return 0;
    }
}
