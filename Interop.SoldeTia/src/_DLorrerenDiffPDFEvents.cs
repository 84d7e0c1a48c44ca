using System.Runtime.InteropServices;

namespace SoldeTia
{
    /// <summary>
    /// Event (source) interface of the control; the control raises no event that the program handles.
    /// </summary>
    [ComImport, Guid("23A32F38-EF53-48DC-9992-AADC43003F42"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DLorrerenDiffPDFEvents
    {
    }

    /// <summary>
    /// The .NET event view of _DLorrerenDiffPDFEvents, served by _DLorrerenDiffPDFEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_DLorrerenDiffPDFEvents), typeof(_DLorrerenDiffPDFEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DLorrerenDiffPDFEvents_Event
    {
    }

    /// <summary>
    /// Coclass interface: `new LorrerenDiffPDF()` creates LorrerenDiffPDFClass.
    /// </summary>
    [ComImport, Guid("2426B567-CE7F-447A-A128-446B742E105A"), CoClass(typeof(LorrerenDiffPDFClass))]
    public interface LorrerenDiffPDF : _DLorrerenDiffPDF, _DLorrerenDiffPDFEvents_Event
    {
    }
}
