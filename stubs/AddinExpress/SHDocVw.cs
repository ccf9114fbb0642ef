// Stand-in for SHDocVw (IE's WebBrowser ActiveX interop): declared only, so that src/ compiles; there is no IE engine here.
namespace SHDocVw
{
    public interface WebBrowser
    {
    }
}
