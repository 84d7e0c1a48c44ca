namespace RENVONIX.SGTSC.BIMFACE
{
        /// <summary>
        /// Values are explicit, so keep them fixed if they are stored or compared as integers.
        /// </summary>
        public enum NodeType
        {
            Folder = 0,
            RvtModel = 1,
            DwgFile = 2,
            PdfFile = 3,
            Pdf_YJS = 4,
            DwgTK = 5
        }
}
