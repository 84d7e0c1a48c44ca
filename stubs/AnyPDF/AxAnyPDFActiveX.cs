// Stand-in for the AnyPDF ("一签通") ActiveX PDF viewer as its AxHost wrapper AxAnyPDFActiveXLib.AxAnyPDFActiveX
// exposes it, with the wrapper's event delegate and argument types. A plain Control, since an AxHost that is
// shown under Mono throws and hangs. It draws nothing: it keeps the documents opened in it, their ids and the
// annotations handed to it, hands them back, and raises the viewer's events for what it does itself.
// Annotation XML: a root with an AnnotNum count and one child per annotation, each with a <Guid> child (the
// form the server's opinion delete reads back). A drag with the left mouse button over an open document draws a
// rectangle annotation, as the viewer's annotation tool does: the viewer reports it (Event_AddAnnot) and selects it
// (Event_SelectAnnot, extend "x y" where the drag ended).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace AxAnyPDFActiveXLib
{
    public class AxAnyPDFActiveX : Control, ISupportInitialize
    {
        private class Document
        {
            public string FilePath;
            public string DocID = string.Empty;
            public readonly List<KeyValuePair<string, string>> Annots = new List<KeyValuePair<string, string>>(); // guid, element XML
        }

        private readonly List<Document> documents = new List<Document>();
        private Document current;
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private Point dragStart;

        /// <summary>Set by designer code; the stand-in has no ActiveX state.</summary>
        public AxHost.State OcxState { get; set; }

        public event _DAnyPDFActiveXEvents_Event_OpenFileEventHandler Event_OpenFile;
        public event _DAnyPDFActiveXEvents_Event_CloseFileEventHandler Event_CloseFile;
        public event _DAnyPDFActiveXEvents_Event_ChangeFileEventHandler Event_ChangeFile;
        public event _DAnyPDFActiveXEvents_Event_AddAnnotEventHandler Event_AddAnnot;
        public event _DAnyPDFActiveXEvents_Event_SelectAnnotEventHandler Event_SelectAnnot;
        public event _DAnyPDFActiveXEvents_Event_DeleteAnnotEventHandler Event_DeleteAnnot;

        public void BeginInit() { }
        public void EndInit() { }

        public string GetOCXVersion() => "1.0.0";

        // Like a COM call into the control's apartment, a call from another thread runs on the control's own thread.
        public void OpenFile(int openMode, string filePath, string password, string extend)
        {
            if (InvokeRequired) { Invoke(new Action(() => OpenFile(openMode, filePath, password, extend))); return; }
            current = new Document { FilePath = filePath };
            documents.Add(current);
            Event_OpenFile?.Invoke(this, new _DAnyPDFActiveXEvents_Event_OpenFileEvent(filePath));
        }

        /// <summary>Closes the document at <paramref name="index"/>, or all of them for -1.</summary>
        public void CloseFile(int index)
        {
            if (InvokeRequired) { Invoke(new Action(() => CloseFile(index))); return; }
            List<Document> closing = index < 0 ? documents.ToList() : documents.Skip(index).Take(1).ToList();
            foreach (Document doc in closing)
            {
                documents.Remove(doc);
                Event_CloseFile?.Invoke(this, new _DAnyPDFActiveXEvents_Event_CloseFileEvent(doc.FilePath));
            }
            if (current != null && !documents.Contains(current))
            {
                current = documents.LastOrDefault();
                if (current != null)
                {
                    Event_ChangeFile?.Invoke(this, new _DAnyPDFActiveXEvents_Event_ChangeFileEvent(current.FilePath));
                }
            }
        }

        public string GetCurrentDocID() => current == null ? string.Empty : current.DocID;

        public void SetCurrentDocID(string docID)
        {
            if (current != null) current.DocID = docID;
        }

        /// <summary>Adds the annotations of <paramref name="annotXml"/> to the current document (one with a Guid
        /// already there is replaced). Event_AddAnnot stands for the user drawing one, so this call does not raise it.</summary>
        public void AddAnnot(int type, string annotXml, string extend)
        {
            if (current == null || string.IsNullOrEmpty(annotXml)) return;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(annotXml);
            foreach (XmlElement annot in xml.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                string guid = annot["Guid"] == null ? string.Empty : annot["Guid"].InnerText;
                int at = current.Annots.FindIndex(a => guid != string.Empty && a.Key == guid);
                var entry = new KeyValuePair<string, string>(guid, annot.OuterXml);
                if (at >= 0) current.Annots[at] = entry; else current.Annots.Add(entry);
            }
        }

        /// <summary>All annotations of the current document, or "" when it has none.</summary>
        public string GetAllAnnotInfo(string extend)
        {
            return current == null ? string.Empty : ToXml(current.Annots);
        }

        /// <summary>The one annotation with this Guid, in the same form; "" when there is none.</summary>
        public string GetAnnotInfo(string guid, string extend)
        {
            return current == null ? string.Empty : ToXml(current.Annots.Where(a => a.Key == guid).ToList());
        }

        private static string ToXml(List<KeyValuePair<string, string>> annots)
        {
            if (annots.Count == 0) return string.Empty;
            return "<Annots AnnotNum=\"" + annots.Count + "\">" + string.Concat(annots.Select(a => a.Value)) + "</Annots>";
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragStart = e.Location;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Rectangle rect = Rectangle.FromLTRB(Math.Min(dragStart.X, e.X), Math.Min(dragStart.Y, e.Y), Math.Max(dragStart.X, e.X), Math.Max(dragStart.Y, e.Y));
            if (current == null || e.Button != MouseButtons.Left || rect.Width == 0 || rect.Height == 0) return;
            string guid = Guid.NewGuid().ToString();
            current.Annots.Add(new KeyValuePair<string, string>(guid, "<Annot><Guid>" + guid + "</Guid><Rect>" + rect.Left + " " + rect.Top + " " + rect.Right + " " + rect.Bottom + "</Rect></Annot>"));
            Event_AddAnnot?.Invoke(this, new _DAnyPDFActiveXEvents_Event_AddAnnotEvent(guid));
            Event_SelectAnnot?.Invoke(this, new _DAnyPDFActiveXEvents_Event_SelectAnnotEvent(guid, e.X + " " + e.Y));
        }

        /// <summary>Nothing is drawn, so there is no page to scroll to.</summary>
        public void GotoAnnot(string guid, string extend) { }

        // Toolbar and display settings: kept, nothing is drawn.
        public void SetToolboxButtonShow(int button, int show, int flag, string extend) => settings["ToolboxButtonShow" + button] = show.ToString();
        public void SetToolboxItemCollapsed(int toolbox, string item, string extend) => settings["ToolboxItemCollapsed" + toolbox] = item;
        public void SetDocToolbarButtonShow(int button, int show, string extend) => settings["DocToolbarButtonShow" + button] = show.ToString();
        public void SetDocToolbarShow(int show) => settings["DocToolbarShow"] = show.ToString();
        public void SetTabShow(int show) => settings["TabShow"] = show.ToString();
        public void SetTabMenuOpenDirShow(int show) => settings["TabMenuOpenDirShow"] = show.ToString();
        public void SetTabIconShow(int show) => settings["TabIconShow"] = show.ToString();
        public void SetSidebarShow(int show) => settings["SidebarShow"] = show.ToString();
        public void SetReadZoom(int zoom) => settings["ReadZoom"] = zoom.ToString();
        public void SetAnnotContinuousMode(int mode) => settings["AnnotContinuousMode"] = mode.ToString();
        public void SetAnnotPermission(int permission) => settings["AnnotPermission"] = permission.ToString();
        public void SetAnnotTipWndShow(int show, string extend) => settings["AnnotTipWndShow"] = show.ToString();
    }

    public delegate void _DAnyPDFActiveXEvents_Event_OpenFileEventHandler(object sender, _DAnyPDFActiveXEvents_Event_OpenFileEvent e);
    public delegate void _DAnyPDFActiveXEvents_Event_CloseFileEventHandler(object sender, _DAnyPDFActiveXEvents_Event_CloseFileEvent e);
    public delegate void _DAnyPDFActiveXEvents_Event_ChangeFileEventHandler(object sender, _DAnyPDFActiveXEvents_Event_ChangeFileEvent e);
    public delegate void _DAnyPDFActiveXEvents_Event_AddAnnotEventHandler(object sender, _DAnyPDFActiveXEvents_Event_AddAnnotEvent e);
    public delegate void _DAnyPDFActiveXEvents_Event_SelectAnnotEventHandler(object sender, _DAnyPDFActiveXEvents_Event_SelectAnnotEvent e);
    public delegate void _DAnyPDFActiveXEvents_Event_DeleteAnnotEventHandler(object sender, _DAnyPDFActiveXEvents_Event_DeleteAnnotEvent e);

    public class _DAnyPDFActiveXEvents_Event_OpenFileEvent
    {
        public string filePath;
        public _DAnyPDFActiveXEvents_Event_OpenFileEvent(string filePath) { this.filePath = filePath; }
    }

    public class _DAnyPDFActiveXEvents_Event_CloseFileEvent
    {
        public string filePath;
        public _DAnyPDFActiveXEvents_Event_CloseFileEvent(string filePath) { this.filePath = filePath; }
    }

    public class _DAnyPDFActiveXEvents_Event_ChangeFileEvent
    {
        public string filePath;
        public _DAnyPDFActiveXEvents_Event_ChangeFileEvent(string filePath) { this.filePath = filePath; }
    }

    public class _DAnyPDFActiveXEvents_Event_AddAnnotEvent
    {
        public string guid;
        public _DAnyPDFActiveXEvents_Event_AddAnnotEvent(string guid) { this.guid = guid; }
    }

    public class _DAnyPDFActiveXEvents_Event_SelectAnnotEvent
    {
        public string guid;
        public string extend;
        public _DAnyPDFActiveXEvents_Event_SelectAnnotEvent(string guid, string extend) { this.guid = guid; this.extend = extend; }
    }

    public class _DAnyPDFActiveXEvents_Event_DeleteAnnotEvent
    {
        public string guid;
        public _DAnyPDFActiveXEvents_Event_DeleteAnnotEvent(string guid) { this.guid = guid; }
    }
}
