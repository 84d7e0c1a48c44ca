/*
 * COM class wrapper that has no managed body: both methods are extern and take two file names as
 * BSTRs, returning a byte produced by the native object, while it also exposes the event interface
 * listed as its COM source.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SoldeTia
{
    /// <summary>
    /// ClassInterfaceType.None means callers reach the methods only through the implemented
    /// interfaces; the source-interface string is null-separated and ends with a double null.
    /// </summary>
    [ComImport, Guid("30834D98-F633-4069-B8BF-C8C0D80BB7CE"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("SoldeTia._DLorrerenDiffPDFEvents\0\0")]
    public class LorrerenDiffPDFClass : _DLorrerenDiffPDF, LorrerenDiffPDF, _DLorrerenDiffPDFEvents_Event
    {
        /// <summary>
        /// InternalCall on an extern method sends the call to the COM object; DispId 1 must match
        /// DiffPdf on _DLorrerenDiffPDF.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern byte DiffPdf([In, MarshalAs(UnmanagedType.BStr)] string FileName1, [In, MarshalAs(UnmanagedType.BStr)] string FileName2);
        /// <summary>
        /// Same marshalling as DiffPdf, dispatched as member 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern byte DiffPdfByText([In, MarshalAs(UnmanagedType.BStr)] string FileName1, [In, MarshalAs(UnmanagedType.BStr)] string FileName2);
    }
}
