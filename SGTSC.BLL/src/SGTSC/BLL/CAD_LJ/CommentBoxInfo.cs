/*
 * XML-serialization model for one drawing's opinion data. An OpinionDatas root element carries the
 * DWGID attribute. Each OpinionData child element stores one opinion entirely as string
 * attributes: ids, user, sign time, first-point coordinates, content and marked entities. No
 * conversion or validation happens here.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace SGTSC.BLL.CAD_LJ
{
    [XmlRoot("OpinionDatas")]
    public class CommentBoxInfo
    {


        [XmlAttribute(AttributeName = "DWGID")]
        public string DwgId { get; set; }

        /// <summary>
        /// With XmlElement and no wrapper, each list item is written as an OpinionData element
        /// directly under the root, in list order.
        /// </summary>
        [XmlElement("OpinionData")]
        public List<OpinionData> OpinionDataList { get; set; }
    }

    public class OpinionData
    {
        [XmlAttribute(AttributeName = "materialId")]
        public string MaterialId { get; set; }

        [XmlAttribute(AttributeName = "opinionId")]
        public string OpinionId { get; set; }

        [XmlAttribute(AttributeName = "sOpinionId")]
        public string SOpinionId { get; set; }

        [XmlAttribute(AttributeName = "userName")]
        public string UserName { get; set; }

        [XmlAttribute(AttributeName = "signTime")]
        public string SignTime { get; set; }

        [XmlAttribute(AttributeName = "WFLB")]
        public string WFLB { get; set; }

        [XmlAttribute(AttributeName = "ZZY")]
        public string ZZY { get; set; }

        /// <summary>
        /// Both coordinates are plain strings, so any numeric parsing is left to the code that
        /// reads them.
        /// </summary>
        [XmlAttribute(AttributeName = "MarkFirstCPtx")]
        public string MarkFirstCPtx { get; set; }

        [XmlAttribute(AttributeName = "MarkFirstCPty")]
        public string MarkFirstCPty { get; set; }

        [XmlAttribute(AttributeName = "opinionContent")]
        public string OpinionContent { get; set; }

        [XmlAttribute(AttributeName = "MarkEntitys")]
        public string MarkEntitys { get; set; }
    }
}
