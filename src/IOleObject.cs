/*
 * IOleObject of the embedded browser's ActiveX instance. CreateIssueBrowser hands itself over as the
 * client site, so the control asks it (IServiceProvider) for IAuthenticate when the proxy wants
 * credentials. Methods in vtable order, declared as far as the callers need.
 */
using System.Runtime.InteropServices;

namespace outlook2jira
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000112-0000-0000-C000-000000000046")]
    public interface IOleObject
    {
        [PreserveSig]
        int SetClientSite(IOleClientSite pClientSite);
    }
}
