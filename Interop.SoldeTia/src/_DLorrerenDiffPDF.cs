/*
 * Dispatch-only COM interface through which the class's two methods are called late-bound, each
 * taking two BSTR file names and returning a byte.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SoldeTia
{
    /// <summary>
    /// InterfaceIsIDispatch routes every call through IDispatch, so the DispId values select the
    /// method rather than member order.
    /// </summary>
    [ComImport, Guid("2426B567-CE7F-447A-A128-446B742E105A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DLorrerenDiffPDF
    {
        /// <summary>
        /// PreserveSig returns the byte directly instead of turning a failure HRESULT into an
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        byte DiffPdf([In, MarshalAs(UnmanagedType.BStr)] string FileName1, [In, MarshalAs(UnmanagedType.BStr)] string FileName2);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        byte DiffPdfByText([In, MarshalAs(UnmanagedType.BStr)] string FileName1, [In, MarshalAs(UnmanagedType.BStr)] string FileName2);
    }
}
