/*
 * Hosts a COM ActiveX control, identified by its class ID, inside Windows Forms and forwards two
 * PDF file comparisons to it. AxHost calls AttachInterfaces to store the control's interface, then
 * CreateSink to link an event sink, and later DetachSink to unlink it. Both comparison methods
 * need that interface to be set first.
 */
namespace AxSoldeTia
{
    [System.Windows.Forms.AxHost.ClsidAttribute("{30834d98-f633-4069-b8bf-c8c0d80bb7ce}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxLorrerenDiffPDF : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Set only by AttachInterfaces; while null, DiffPdf and DiffPdfByText throw instead of
        /// calling the control.
        /// </summary>
        private SoldeTia._DLorrerenDiffPDF ocx;
        private AxLorrerenDiffPDFEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection made in CreateSink, which DetachSink later breaks.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// The class ID passed here matches the one in the attribute above, without braces.
        /// </summary>
        public AxLorrerenDiffPDF()
        : base("30834d98-f633-4069-b8bf-c8c0d80bb7ce")
        {
        }
        public virtual byte DiffPdf(string fileName1, string fileName2)
        {
            if ((this.ocx == null))
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DiffPdf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            byte returnValue = this.ocx.DiffPdf(fileName1, fileName2);
            return returnValue;
        }

        public virtual byte DiffPdfByText(string fileName1, string fileName2)
        {
            if ((this.ocx == null))
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DiffPdfByText", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            byte returnValue = this.ocx.DiffPdfByText(fileName1, fileName2);
            return returnValue;
        }

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxLorrerenDiffPDFEventMulticaster(this);
                // Registers the multicaster as the sink for the control's event interface, so it
                // needs ocx from AttachInterfaces.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(SoldeTia._DLorrerenDiffPDFEvents));
            }
            catch (System.Exception e)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // Any exception here, including when CreateSink made no cookie, is caught and
                // dropped.
                this.cookie.Disconnect();
            }
            catch (System.Exception e)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // If this cast fails, the exception is dropped and ocx keeps its old value.
                this.ocx = ((SoldeTia._DLorrerenDiffPDF)(this.GetOcx()));
            }
            catch (System.Exception e)
            {
            }
        }
    }

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxLorrerenDiffPDFEventMulticaster : SoldeTia._DLorrerenDiffPDFEvents
    {
        /// <summary>
        /// The wrapper control that created this sink.
        /// </summary>
        private AxLorrerenDiffPDF parent;

        public AxLorrerenDiffPDFEventMulticaster(AxLorrerenDiffPDF parent)
        : base()
        {
            this.parent = parent;
        }
    }
}
