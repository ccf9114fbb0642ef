// Stand-in for SHDocVw (IE's WebBrowser ActiveX interop): declared only, so that src/ compiles; there is no IE engine here.
namespace SHDocVw
{
    public delegate void DWebBrowserEvents2_NewWindow2EventHandler(ref object ppDisp, ref bool Cancel);

    public interface WebBrowser
    {
        event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;
    }
}
