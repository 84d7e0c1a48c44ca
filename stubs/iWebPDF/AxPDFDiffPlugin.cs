// Stand-in for the iWebPDF 2018 ActiveX viewer: its AxHost wrapper AxPDFPluginLib.AxPDFDiffPlugin with the
// wrapper's event types, and PDFPluginLib.CRectDataEx. A plain Control, since an AxHost that is shown under Mono
// throws and hangs. It draws nothing: it keeps the PDF loaded and the annotations imported into it (XML root
// with one child per annotation, each with a <GUID> child) and hands them back.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace PDFPluginLib
{
    public class CRectDataEx
    {
        public int lLeft { get; set; }
        public int lTop { get; set; }
        public int lRight { get; set; }
        public int lBottom { get; set; }
    }
}

namespace AxPDFPluginLib
{
    public class AxPDFDiffPlugin : Control, ISupportInitialize
    {
        private string pdfPath;
        private readonly Dictionary<string, string> annots = new Dictionary<string, string>(); // GUID -> element XML

        /// <summary>Set by designer code; the stand-in has no ActiveX state.</summary>
        public AxHost.State OcxState { get; set; }

        public bool ShowLookToolBar { get; set; }

        public event _IPDFDiffPluginEvents_OnDbClkAnnotEventHandler OnDbClkAnnot;

        public void BeginInit() { }
        public void EndInit() { }

        public void LoadOnePDF(string path)
        {
            pdfPath = path;
            annots.Clear();
        }

        public void ImportAnnot(string annotXml)
        {
            if (string.IsNullOrEmpty(annotXml)) return;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(annotXml);
            foreach (XmlNode annot in xml.DocumentElement.ChildNodes)
            {
                XmlNode guid = annot.SelectSingleNode("GUID");
                if (guid != null) annots[guid.InnerText] = annot.OuterXml;
            }
        }

        public void CloseWindow()
        {
            pdfPath = null;
            annots.Clear();
        }

        /// <summary>Nothing is drawn, so an imported annotation's window is the whole viewer; an unknown one has none.</summary>
        public PDFPluginLib.CRectDataEx GetAnnotWindowRect(string guid)
        {
            PDFPluginLib.CRectDataEx rect = new PDFPluginLib.CRectDataEx();
            if (guid != null && annots.ContainsKey(guid))
            {
                rect.lRight = ClientSize.Width;
                rect.lBottom = ClientSize.Height;
            }
            return rect;
        }
    }

    public delegate void _IPDFDiffPluginEvents_OnDbClkAnnotEventHandler(object sender, _IPDFDiffPluginEvents_OnDbClkAnnotEvent e);

    public class _IPDFDiffPluginEvents_OnDbClkAnnotEvent
    {
        public string sGuid;
        public _IPDFDiffPluginEvents_OnDbClkAnnotEvent(string sGuid) { this.sGuid = sGuid; }
    }
}
