/*
 * Plain data classes for a BIM model comparison result: a flag, message, compare id and status,
 * plus three lists of element entries, each giving category, element id and name.
 */
using System.Collections.Generic;

namespace OBDADEX.BLL.BIM
{
    public class BimModelCompareInfo
    {
        public bool code { get; set; }
        public string message { get; set; }
        public string compareId { get; set; }
        public string compareStatus { get; set; }
        /// <summary>
        /// All three lists share one entry type and have no initializer, so each stays null until
        /// assigned.
        /// </summary>
        public List<BIMCompareDiffDetail> news { get; set; }
        public List<BIMCompareDiffDetail> changes { get; set; }
        public List<BIMCompareDiffDetail> deletes { get; set; }
    }


    public class BIMCompareDiffDetail
    {
        /// <summary>
        /// 构件所属分类
        /// </summary>
        public string categoryName { get; set; }
        /// <summary>
        /// 构件ID
        /// </summary>
        public string elementId { get; set; }
        /// <summary>
        /// 构件名称
        /// </summary>
        public string elementName { get; set; }
    }

}
