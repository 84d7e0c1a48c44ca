/*
 * Carries one file's project id, stored name, and absolute and relative local paths to the
 * download call.
 */
namespace Minetro.Sczj
{
    public class DownLoadPara
    {
        public string xmId { get; set; }

        public string tzNewFileName { get; set; }

        public string oldTzPath { get; set; }

        public string localPath { get; set; }
    }
}
