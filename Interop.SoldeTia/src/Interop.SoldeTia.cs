/*
 * Wraps a COM object as a connection-point container so event sinks can be attached to one
 * outgoing interface. The constructor only stores the container, and Init must run before the
 * connection point or sink list is used. Dispose runs the finalizer directly and then stops the GC
 * from running it again.
 */
namespace SoldeTia
{
    using System.Runtime.InteropServices;

    internal sealed partial class _DLorrerenDiffPDFEvents_EventProvider : _DLorrerenDiffPDFEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pPoint = null;
            // The interface ID is built from a fixed 16-byte array.
            System.Guid g = new System.Guid(new byte[] { 56, 47, 163, 35, 83, 239, 220, 72, 153, 146, 170, 220, 67, 0, 63, 66 });
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pPoint);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public _DLorrerenDiffPDFEvents_EventProvider(System.Object RCWObj)
        {
            // The cast throws if the object does not expose IConnectionPointContainer.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)RCWObj;
        }

        public void Dispose()
        {
            // Reflection finds the nonpublic instance Finalize, declared here or inherited, and
            // invokes it now.
            GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
