/*
 * Defines one integer-backed enumeration of node kinds, numbered 0 to 35 with no gaps or shared
 * values.
 */
namespace RENVONIX.SGTSC.BIMFACE
{
        /// <summary>
        /// Values are explicit, so keep them fixed if they are stored or compared as integers.
        /// </summary>
        public enum NodeType
        {
            /// <summary>
            /// Zero is the default for an unset NodeType, so such a value reads as Folder.
            /// </summary>
            Folder = 0,
            RvtModel = 1,
            DwgFile = 2,
            PdfFile = 3,
            Pdf_YJS = 4,
            DwgTK = 5,
            节点 = 6,
            BIMFACE审查意见 = 7,
            ROOT = 8,
            BIM = 9,
            CAD = 10,
            PDF = 11,
            /// <summary>
            /// NONE (12) and None (17) are distinct members, so name lookups must keep case.
            /// </summary>
            NONE = 12,
            SourceThreeDDataNode = 13,
            专业节点 = 14,
            DWG = 15,
            RVT = 16,
            None = 17,
            Other = 18,
            图框 = 19,
            Major = 20,
            /// <summary>
            /// Folder (0) and folder (21) likewise differ only by case.
            /// </summary>
            folder = 21,
            pdf = 22,
            cad = 23,
            rvt = 24,
            文件类别 = 25,
            DiffFrame = 26,
            dwg = 27,
            Unknow = 28,
            LocFold = 29,
            其他 = 30,
            RvtFile = 31,
            Unknown = 32,
            voidNode = 33,
            NULL = 34,
            REVIT = 35
        }
}
