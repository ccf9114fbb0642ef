/*
 * Declares the COM contracts a hosted browser control looks up through its container during
 * sign-in. The control calls QueryService with a service GUID and an interface GUID and gets back
 * IAuthenticate to fetch credentials, IHttpSecurity to report security problems, or
 * IWindowForBindingUI to obtain a parent window for prompts. Methods are declared in vtable order,
 * and most use PreserveSig so HRESULTs stay plain int results instead of exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace outlook2jira
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("6D5140C1-7436-11CE-8034-00AA006009FA")]
    public interface UCOMIServiceProvider
    {
        /// <summary>
        /// Returns an HRESULT; ppvObject holds an interface pointer only on S_OK, and the caller
        /// then owns one reference to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int QueryService([In] ref Guid guidService, [In] ref Guid riid, out IntPtr ppvObject);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(false)]
    [Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
    public interface IServiceProvider
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject);
    }

    [ComImport]
    [ComVisible(true)]
    [Guid("79eac9d5-bafa-11ce-8c82-00aa004ba90b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWindowForBindingUI
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int GetWindow([In] ref Guid rguidReason, [In, Out] ref IntPtr phwnd);
    }

    [ComImport]
    [ComVisible(true)]
    [Guid("79eac9d7-bafa-11ce-8c82-00aa004ba90b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHttpSecurity
    {
        /// <summary>
        /// GetWindow is repeated ahead of OnSecurityProblem because COM calls by vtable slot, and
        /// IHttpSecurity inherits IWindowForBindingUI's method as its first slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int GetWindow([In] ref Guid rguidReason, [In, Out] ref IntPtr phwnd);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int OnSecurityProblem([In, MarshalAs(UnmanagedType.U4)] uint dwProblem);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(false)]
    [Guid("79EAC9D0-BAF9-11CE-8C82-00AA004BA90B")]
    public interface IAuthenticate
    {
        /// <summary>
        /// The implementer writes unmanaged string pointers into pszUsername and pszPassword; under
        /// the COM contract the caller frees them, so they must come from CoTaskMemAlloc.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int Authenticate(ref IntPtr phwnd, ref IntPtr pszUsername, ref IntPtr pszPassword);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000118-0000-0000-C000-000000000046")]
    public interface IOleClientSite
    {
        /// <summary>
        /// Without PreserveSig these methods return void and any failing HRESULT surfaces as a
        /// COMException.
        /// </summary>
        void SaveObject();

        void GetMoniker(uint dwAssign, uint dwWhichMoniker, object ppmk);

        void GetContainer(object ppContainer);

        void ShowObject();

        void OnShowWindow(bool fShow);

        void RequestNewObjectLayout();
    }
}
