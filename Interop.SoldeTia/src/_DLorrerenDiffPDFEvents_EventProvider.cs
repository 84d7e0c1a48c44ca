/*
 * Finalizer of the event provider: holding a lock on the instance, it unadvises each sink helper
 * from the COM connection point by its cookie, then releases the connection point.
 */
namespace SoldeTia
{
    using System.Runtime.InteropServices;

    internal sealed partial class _DLorrerenDiffPDFEvents_EventProvider
    {
        ~_DLorrerenDiffPDFEvents_EventProvider()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Without a connection point there is nothing to detach, so the finalizer does
                // nothing.
                if (m_ConnectionPoint != null)
                {
                    foreach (_DLorrerenDiffPDFEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    m_aEventSinkHelpers = null;
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
