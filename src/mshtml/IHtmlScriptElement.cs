/*
 * Lets managed code read and replace the script text of an MSHTML script element, marshalled as a
 * BSTR both ways.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, Guid("3050f28b-98b5-11cf-bb82-00aa00bdce0b")]
    [TypeIdentifier]
    public interface IHTMLScriptElement
    {
        // src, htmlFor and event come first in the vtable, each as put and get
        void _VtblGap1_6();

        [DispId(1006)]
        string text
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1006)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1006)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
