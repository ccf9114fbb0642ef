using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// The browser control of CreateIssueBrowser and of its pop-up windows (Popup).
    /// </summary>
    public class O2JWebBrowser : WebBrowser
    {
    }
}
