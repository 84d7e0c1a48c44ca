/*
 * Event sink class implementing the event interface, whose internal constructor sets its cookie
 * field to zero.
 */
using System.Runtime.InteropServices;

namespace SoldeTia
{
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DLorrerenDiffPDFEvents_SinkHelper : _DLorrerenDiffPDFEvents
    {
        public int m_dwCookie;

        internal _DLorrerenDiffPDFEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }
}
