/*
 * Plain data object pairing a source file with an aim file.
 */
namespace Minetro.Sczj
{
    public class DownloadFileObject
    {
        public string SourceFile { get; set; }

        public string AimFile { get; set; }
    }
}
