/*
 * Hosts Jira's create-issue web page in an embedded browser, fills it from values gathered
 * elsewhere, and reports the created issue key back to the owning dialog. The constructor reads
 * per-connection settings by index, optionally routes the browser through a proxy and registers
 * the form as OLE client site so proxy credentials can be supplied, then navigates to the create
 * page. Page handling is a chain of DocumentCompleted handlers that detach themselves:
 * SetDescription fills the form or falls back to a cloud login or a single reload,
 * SetSummaryAndCustomfields completes and reveals it, and CheckPageAfterFormSubmit decides from
 * the resulting URL whether to wait again or close. The cloud login path drives the login page
 * with one shared DispatcherTimer whose Tick handler is swapped at each step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.ComponentModel;
using System.Windows.Threading;
using System.Resources;
using System.Reflection;
using SHDocVw;
using NLog;
using mshtml;

using outlook2jira.Settings;
using System.Runtime.Caching;

namespace outlook2jira
{
    /// <summary>
    /// Mirrors the native proxy-info layout passed to WinINet; both pointers hold ANSI strings from
    /// Marshal.StringToHGlobalAnsi, and Dispose frees whichever is non-zero, so a struct left at
    /// its defaults can be disposed without effect.
    /// </summary>
    public struct INTERNET_PROXY_INFO : IDisposable
    {
        /// <summary>
        /// One of the INTERNET_OPEN_TYPE_* values; SetProxyServer starts it at direct and switches
        /// to proxy only when an address is given.
        /// </summary>
        public int dwAccessType;
        public IntPtr proxy;
        public IntPtr proxyBypass;

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Copies of the struct carry the same pointers, so disposing more than one copy would free
        /// them twice; the disposing flag is not consulted.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (proxy != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(proxy);
            }
            if (proxyBypass != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(proxyBypass);
            }
        }
    }

    /// <summary>
    /// Implements IOleClientSite and IServiceProvider so the browser's ActiveX object can ask this
    /// form for IAuthenticate; the client-site members themselves do nothing.
    /// </summary>
    public class CreateIssueBrowser : Form, IOleClientSite, IServiceProvider, IAuthenticate
    {
        /// <summary>
        /// Shared settings store; every per-connection value is looked up with _index.
        /// </summary>
        private static O2JSettings _userProperties = O2JSettings.Settings;
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private string _jiraUsername;
        private string _jiraPassword;
        private string _jiraUrl;
        private string _projectId;
        private string _issueTypeId;
        private RemoteClient.IssueFields _fields;
        private bool _assignToUser;
        private bool _logging;
        private bool _debug;
        private SHDocVw.WebBrowser _newWindowBrowser;
        /// <summary>
        /// Guards ReloadCreateIssueDialogOnce so the create page is reloaded at most once for the
        /// lifetime of this form.
        /// </summary>
        private bool _reloadedCreateIssueDialog = false;
        /// <summary>
        /// One timer serves all cloud login steps; each Tick handler stops it and unhooks itself
        /// before arming the next step.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// Seconds between the timed cloud login steps.
        /// </summary>
        private const int DISPATCHER_TIMESPAN = 2;
        private readonly int _index;
        /// <summary>
        /// Returned from QueryService for every service other than IAuthenticate, letting the
        /// browser fall back to its own handling.
        /// </summary>
        const int INET_E_DEFAULT_ACTION = unchecked((int)0x800C0011);
        const int S_OK = 0;
        /// <summary>
        /// Option and access-type values handed to InternetSetOption through INTERNET_PROXY_INFO.
        /// </summary>
        const int INTERNET_OPTION_PROXY = 38;
        const int INTERNET_OPEN_TYPE_DIRECT = 1;
        const int INTERNET_OPEN_TYPE_PROXY = 3;
        /// <summary>
        /// Filled only when proxy authentication is enabled; otherwise Authenticate marshals null
        /// strings, which yield zero pointers.
        /// </summary>
        private string _proxyUsername;
        private string _proxyPassword;
        /// <summary>
        /// Localised strings for the login failure message box.
        /// </summary>
        private ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        private System.ComponentModel.IContainer components = null;
        private O2JWebBrowser webBrowser1;

        public CreateIssueBrowser(int index, string projectId, string issueTypeId, RemoteClient.IssueFields fields, bool assignToUser)
        {
            this._index = index;
            this._logging = _userProperties.isLogging();
            this._debug = _userProperties.isDebug();

            // Lowercased so later prefix checks can compare against a lowercase base URL.
            this._jiraUrl = _userProperties.getJiraUrl(_index).ToLower();
            this._jiraUsername = _userProperties.getJiraUsername(_index);
            this._jiraPassword = _userProperties.getJiraPassword(_index);
            this._issueTypeId = issueTypeId;
            this._projectId = projectId;
            this._fields = fields;
            this._assignToUser = assignToUser;

            InitializeComponent();
            FormClosed += CreateIssueBrowser_FormClosed;
            webBrowser1.WebBrowserShortcutsEnabled = true;
            // Hides Script Errors
            webBrowser1.ScriptErrorsSuppressed = true;
            // Pages that open a new window get it in a Popup
            _newWindowBrowser = (SHDocVw.WebBrowser)webBrowser1.ActiveXInstance;
            // NewWindow2 is raised by the underlying ActiveX browser; handing back another
            // control's ActiveXInstance makes the new window open inside a Popup form.
            _newWindowBrowser.NewWindow2 += Web_V1_NewWindow2;

            // Set proxy only if a proxy is configured
            if (!_userProperties.Global.IsNoProxy)
            {
                (webBrowser1.ActiveXInstance as IOleObject).SetClientSite(this);
                
                // Left null when the system proxy bypasses the Jira host, which SetProxyServer
                // turns into a direct connection.
                string proxyAddress;
                string port;

                // Set proxy
                if (_userProperties.isSystemProxy())
                {
                    // Resolves the proxy the system would use for the Jira URL; GetProxy is called
                    // twice, once for the host and once for the port.
                    IWebProxy sysProxy = WebRequest.GetSystemWebProxy();


                    proxyAddress = sysProxy.GetProxy(new Uri(this._jiraUrl)).Host;
                   port = sysProxy.GetProxy(new Uri(this._jiraUrl)).Port.ToString();
                    // a Jira host that the system proxy bypasses is reached directly
                    if (sysProxy.IsBypassed(new Uri(this._jiraUrl))) proxyAddress = null;
                }
                else
                {
                    proxyAddress = _userProperties.getProxyAddress();
                    port = _userProperties.getProxyPort();
                }
                if (_userProperties.isProxyAuth())
                {
                    _proxyUsername = _userProperties.getProxyUsername();
                    _proxyPassword = _userProperties.getProxyPassword();
                }

                // Example: a host with port 8080 becomes "host:8080"; a null address selects a
                // direct connection instead.
                SetProxyServer(proxyAddress == null ? null : proxyAddress + ":" + port);
            }


            // Navigation starts in the constructor, so the DocumentCompleted chain runs even
            // before the form is shown.
            OpenCreateIssueDialog();

        }

        #region WebBrowser related functions
        /// <summary>
        /// Shows a popup owned by this form and returns its browser object through ppDisp; Cancel
        /// stays false so the new window proceeds inside the popup.
        /// </summary>
        private void Web_V1_NewWindow2(ref object ppDisp, ref bool Cancel)
        {
            Popup f = new Popup();
            f.Show(this);
            f.BringToFront();
            ppDisp = f.WebBrowser1.ActiveXInstance;
        }

        /// <summary>
        /// Runs again after cloud login or a reload; each run adds SetDescription once more, and
        /// SetDescription removes itself on its first call, so each navigation triggers it once.
        /// </summary>
        public void OpenCreateIssueDialog()
        {

            // Hidden until the form has been filled, unless debugging, so the user does not see
            // the raw page.
            if (this._debug)
            {
                this.webBrowser1.Visible = true;
            }
            else
            {
                this.webBrowser1.Visible = false;
            }

            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(SetDescription);
   
            // Builds the base URL plus /secure/CreateIssue.jspa with pid and issuetype query
            // values taken unescaped from the constructor arguments.
            string url = _jiraUrl
                        + "/secure/CreateIssue.jspa" +
                        "?pid=" + _projectId +
                        "&issuetype=" + _issueTypeId;

            // Jira Cloud must be navigate ed without basic authentication
            if (_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
            {
                // Cloud gets a plain navigation relying on an existing browser session; if the
                // form does not appear, SetDescription sends the user through the login page.
                this.webBrowser1.Navigate(url);
            }
            else
            {
                // Example: user "u" and password "p" give "Authorization: Basic " plus the Base64
                // of "u:p"; each header line ends with a newline as Navigate's header string
                // requires, and the no-check token header asks Jira to skip its XSRF token check.
                string authorizationHeader = "Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(this._jiraUsername + ":" + this._jiraPassword)) + Environment.NewLine
                + "X-Atlassian-Token: no-check" + Environment.NewLine;

                // Do cookies where not accepted by the web browser control which leads to no reply for create issue dialog, so we switch to basic editor
                NativeMethods.InternetSetCookie(_jiraUrl, null, "jira.editor.user.mode=source");
             
                // The empty target frame name keeps the page in this browser, and null post data
                // keeps the request a GET.
                webBrowser1.Navigate(url, "", null, authorizationHeader);
            }
        }

        /// <summary>
        /// Reached only from SetDescription for cloud deployments when the create form could not be
        /// found.
        /// </summary>
        private void OpenJiraCloudLoginPage()
        {
            // No2JiraCloudLogin: https://jira.atlassian.com/browse/JRACLOUD-48374
            // The first wait for cloud login is because of this bug so we need to login every time which is annoying. 
            // We have a small dispatcher timer to wait that user enters login and leaves focus from username. The Atlassian login page requires to leave username field 
            // to fill up password field.
            this.webBrowser1.Visible = false;
            // LoginToJiraCloud unhooks itself, so only the first page loaded after this navigation
            // is inspected.
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(LoginToJiraCloud);
            // The username is escaped so characters such as '+' or '@' survive as a query
            // parameter value.
            this.webBrowser1.Navigate("https://id.atlassian.com/login?email=" + Uri.EscapeDataString(this._jiraUsername));
        }

        /// <summary>
        /// Chooses among three login page layouts by element id: a submit button starts the timed
        /// password sequence, a continue button moves on and waits for the start page, and anything
        /// else is simply shown so the user can log in by hand.
        /// </summary>
        private void LoginToJiraCloud(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Removing with a fresh delegate works because delegates compare equal by target and
            // method.
            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(LoginToJiraCloud);
           
            // Some Jira Cloud instances use a separate login page
            if (this.webBrowser1.Document.GetElementById("login-submit") != null)
            {
                this.webBrowser1.Document.GetElementById("login-submit").Focus();
                this.webBrowser1.Document.GetElementById("login-submit").InvokeMember("click");
                // A new timer replaces any earlier one, so every later Tick step runs on the
                // instance stored in _dispatcherTimer.
                this._dispatcherTimer = new DispatcherTimer();
                this._dispatcherTimer.Tick += new EventHandler(DispatcherTimerEnterPassword);
                this._dispatcherTimer.Interval = TimeSpan.FromSeconds(DISPATCHER_TIMESPAN);
                this._dispatcherTimer.Start();
            }
            else if (this.webBrowser1.Document.GetElementById("continue") != null)
            {
                // go to cloud login page
                webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WaitForCloudLoginCompleted);
                this.webBrowser1.Document.GetElementById("continue").Focus();
                this.webBrowser1.Document.GetElementById("continue").InvokeMember("click");
            }
            else
            {
                this.webBrowser1.Visible = true; 
            }
        }

        /// <summary>
        /// Runs DISPATCHER_TIMESPAN seconds after the username was submitted; if no password field
        /// has appeared by then, the chain ends here with the timer stopped.
        /// </summary>
        private void DispatcherTimerEnterPassword(Object sender, EventArgs e)
        {
            this._dispatcherTimer.Stop();
            this._dispatcherTimer.Tick -= new EventHandler(DispatcherTimerEnterPassword);

            // set atlassian password
            if (this.webBrowser1.Document.GetElementById("password") != null)
            {
                // The same timer is re-armed with a different handler, so the steps run strictly
                // one after another.
                this.webBrowser1.Document.GetElementById("password").InnerText = this._jiraPassword;
                this._dispatcherTimer.Tick += new EventHandler(DispatcherTimerClickLogin);
                this._dispatcherTimer.Interval = TimeSpan.FromSeconds(DISPATCHER_TIMESPAN);
                this._dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// After submitting, two paths race: WaitForCloudLoginCompleted reacts when the start page
        /// loads and stops the timer, while the 6 second tick reports failure if that never
        /// happened.
        /// </summary>
        private void DispatcherTimerClickLogin(Object sender, EventArgs e)
        {
            this._dispatcherTimer.Stop();
            this._dispatcherTimer.Tick -= new EventHandler(DispatcherTimerClickLogin);
            if (this.webBrowser1.Document.GetElementById("login-submit") != null)
            {
                this.webBrowser1.Document.GetElementById("login-submit").Focus();
                this.webBrowser1.Document.GetElementById("login-submit").InvokeMember("click");
            }

            // check after login that we are in Jira Cloud, otherwise login didn't work or requires other authentication
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WaitForCloudLoginCompleted);
            this._dispatcherTimer.Tick += new EventHandler(DispatcherTimerCheckForCloudLoginFailure);
            this._dispatcherTimer.Interval = TimeSpan.FromSeconds(6);
            this._dispatcherTimer.Start();
        }

        /// <summary>
        /// Acts only if WaitForCloudLoginCompleted has not stopped the timer first; the URL is
        /// lowercased to match _jiraUrl, and any page outside the Jira base counts as a failed
        /// login and closes the form.
        /// </summary>
        private void DispatcherTimerCheckForCloudLoginFailure(Object sender, EventArgs e)
        {
            this._dispatcherTimer.Stop();
            this._dispatcherTimer.Tick -= new EventHandler(DispatcherTimerCheckForCloudLoginFailure);
            if (!this.webBrowser1.Url.ToString().ToLower().StartsWith(_jiraUrl)
                )
            {
                if (_logging)
                {
                    _logger.Debug("CheckForCloudLoginIssues: Could not login to Jira Cloud.");
                }
                MessageBox.Show(_resMan.GetString("cloudWebLoginFailed"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                CleanupAndClose();
            }

        }

        /// <summary>
        /// Stays attached across intermediate pages and acts only once the URL starts with the
        /// cloud start page prefix; it then stops pending navigation and reopens the create page
        /// with the logged-in session.
        /// </summary>
        private void WaitForCloudLoginCompleted(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (this.webBrowser1.Url.ToString().StartsWith("https://start.atlassian"))
            {
                // Null when reached through the continue-button path, which never creates the
                // timer.
                if (this._dispatcherTimer != null) this._dispatcherTimer.Stop();
                if (_logging)
                {
                    _logger.Debug("WaitForCloudLoginCompleted: Jira Cloud Login completed");
                }
                webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(WaitForCloudLoginCompleted);
                webBrowser1.Stop();

                OpenCreateIssueDialog();
            }
        }

        /// <summary>
        /// Sets description after page load. JIRA adds cookie for description in createissue which causes a reload to set the description.
        /// Another workaround could be to avoid the cookie setting...
        /// </summary>
        public void SetDescription(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if(_logging) _logger.Debug("SetDescription: Navigating to: " + webBrowser1.Url);  

            // Remove document completed event handler, need for German Jira Cloud Instance
            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(SetDescription);
            // Both the description field and the submit button must exist; either one missing is
            // treated as the page not being the create form.
            HtmlElement txt = webBrowser1.Document.GetElementById("description");
            HtmlElement submit = webBrowser1.Document.GetElementById("issue-create-submit");

            // Description Field found, set it
            if (txt != null && submit != null)
            {
                if (_logging) _logger.Debug("SetDescription: Starting to set description.");
                
                // Summary and custom fields are filled only on this success path.
                txt.SetAttribute("value", this._fields.Description);
                SetSummaryAndCustomfields();
            }
            
            // Could not set description
            else
            {
                // In cloud we need to log-in
                if (_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
                {
                    if (_logging) _logger.Debug("SetDescription: Go to Cloud Login Page");
                    OpenJiraCloudLoginPage();
                }
                else
                {
                    // reload to open create issue dialog
                    if (_logging) _logger.Debug("SetDescription: Reload Create Issue Dialog");
                    // Reloads only the first time; later failures only log.
                    ReloadCreateIssueDialogOnce("SetDescription");
                }
            }
        }

        /// <summary>
        /// Sets summary und custom fields.
        /// </summary>
        public void SetSummaryAndCustomfields()
        {
            if (_logging) _logger.Debug("SetSummaryAndCustomsfields: Set summary");

            // Set summary. Jira 6.4 delivers Create Issue Dialog without summary field on first load.
            try
            {

                // Find Element in iframe was not possible, so we try to get it from entire document.
                if (webBrowser1.Document.GetElementById("summary") != null)
                {
                    // Any exception here triggers the one-time reload, yet the rest of the method
                    // still runs on the current page.
                    webBrowser1.Document.GetElementById("summary").SetAttribute("value", _fields.Summary);
                }
            }
            catch
            {
                ReloadCreateIssueDialogOnce("SetSummaryAndCustomfields");
            }

            if(_logging) _logger.Debug("SetSummaryAndCustomsfields: Set customfields");


            // Custom fields
            foreach (RemoteClient.CustomField field in _fields.CustomField)
            {
                try
                {
                    // Only the field configured as copy-date target, and only when it has a value,
                    // gets date conversion; all other values are copied verbatim.
                    if (field.Id.Equals(_userProperties.getCopyDateToCFDate(_index)) && !String.IsNullOrEmpty(field.Value))
                    {
                        if(_logging) _logger.Debug("SetSummaryAndCustomsfields: Setting copy date customfield " + field.Id);
                        
                        // The incoming offset has no colon, so one is inserted before the last two
                        // characters, e.g. an ending of +0100 becomes +01:00 as zzz requires.
                        string dateWithColon = field.Value.Insert(field.Value.Length - 2, ":");
                        string incomingDateFormat = "yyyy-MM-ddTHH\\:mm\\:ss.fffzzz";
                        // Uses the page's own date picker pattern; the Replace below turns every
                        // 'a' into 'tt', the .NET AM/PM specifier, so the pattern must not contain
                        // any other letter a.
                        string outgoingDateFormat = GetDatePickerFormat();

                        // AM/PM -> hack,$"{dateTime:a}" doesn't work with "en-US"
                        outgoingDateFormat = outgoingDateFormat.Replace("a", "tt");

                        // ParseExact throws when the value does not match the pattern exactly,
                        // which lands in the catch below and leaves the field unset.
                        DateTime d = DateTime.ParseExact(dateWithColon, incomingDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None);

                        // Formatting with InvariantCulture keeps month and AM/PM names in English
                        // regardless of the user's culture.
                        webBrowser1.Document.GetElementById(field.Id).SetAttribute("value", d.ToString(outgoingDateFormat, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        if (_logging) _logger.Debug("SetSummaryAndCustomsfields: Setting customfield " + field.Id);
                        webBrowser1.Document.GetElementById(field.Id).SetAttribute("value", field.Value);
                    }
                }
                catch
                {
                    if (_logging) _logger.Debug("SetSummaryAndCustomsfields: Could not set field with ID " + field.Id);
                }
            }

            // Select assignee to who entered Jira credentials
            if (_assignToUser)
            {
                // Jira Cloud
                if (_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
                {
                    // this could break. jira version used when writing this code: 7.4.2#74002
                    if (webBrowser1.Document.GetElementById("assign-to-me-trigger") != null)
                    {
                        // Cloud assigns through the page's own assign-to-me trigger rather than by
                        // writing the username into a field.
                        webBrowser1.Document.GetElementById("assign-to-me-trigger").Focus();
                        webBrowser1.Document.GetElementById("assign-to-me-trigger").InvokeMember("click");
                    }
                }
                // Non Jira Cloud
                else
                {
                    // Server pages may use either id; both are set when present.
                    if (webBrowser1.Document.GetElementById("assignee") != null)
                    {
                        webBrowser1.Document.GetElementById("assignee").SetAttribute("value", _jiraUsername);
                    }

                    if (webBrowser1.Document.GetElementById("assignee-field") != null)
                    {
                        webBrowser1.Document.GetElementById("assignee-field").SetAttribute("value", _jiraUsername);
                    }
                }
            }

            // Hides other elements to have a clean look
            HideContent();

            // Show
            this.webBrowser1.Visible = true;

            // Handle JavaScript error, add handler
            webBrowser1.ScriptErrorsSuppressed = true;
            // The handler is attached to the current document's window, so it covers only this
            // page; later pages rely on ScriptErrorsSuppressed.
            this.webBrowser1.Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);

            // We check after submitting the form which page we are on
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(CheckPageAfterFormSubmit);
        }

        /// <summary>
        /// Scans all meta tags and keeps the content of the last one named ajs-date-complete;
        /// without such a tag the constant default is returned.
        /// </summary>
        private string GetDatePickerFormat()
        {
            string outgoingDateFormat = Constants.DEFAULT_DATE_PICKER_FORMAT;
            foreach (HtmlElement meta in webBrowser1.Document.GetElementsByTagName("meta"))
            {
                if (meta.GetAttribute("name").Equals("ajs-date-complete"))
                {
                    outgoingDateFormat = meta.GetAttribute("content");
                }
            }
            return outgoingDateFormat;
        }

        /// <summary>
        /// Sometimes JIRA fails to load description column so we refresh the page and hope it works....... ( :/ )
        /// </summary>
        private void ReloadCreateIssueDialogOnce(String methodName)
        {
            // The flag is set before navigating, so the SetDescription call caused by the reload
            // cannot start a second one.
            if (!_reloadedCreateIssueDialog)
            {
                _reloadedCreateIssueDialog = true;
                OpenCreateIssueDialog();
            }
            // Logged on every call, including the first, whether or not a reload happened.
            if (_logging) _logger.Debug(methodName + ": Could not set description. Probably CreateIssue page could not be displayed (SSL issue, Jira license, ...)");
        }

        /// <summary>
        /// Hiding and skipping unnecessary HTML elements to speed up loading
        /// </summary>
        private void HideContent()
        {
            // In debug mode the full page stays visible for inspection.
            if (!_debug)
            {
                // Elements found via id            
                List<string> ids = new List<string>();
                ids.Add("header");
                ids.Add("footer");
                ids.Add("issue-create-cancel");
                ids.Add("navigation-app");

                foreach (string id in ids)
                {
                    HtmlElement elem = webBrowser1.Document.GetElementById(id);
                    if (elem != null)
                    {
                        // Hiding by style keeps the elements in the DOM, so page scripts that look
                        // them up still find them.
                        elem.Style = "display: none;";
                    }
                }

                // Elements found via class
                foreach (HtmlElement headSel in webBrowser1.Document.GetElementsByTagName("header"))
                {
                    String headerClass = headSel.GetAttribute("className");
                    // className is the DOM property the control reads for the class attribute; the
                    // match is exact, so a header carrying further classes stays visible.
                    if (!String.IsNullOrEmpty(headerClass) && headerClass.Equals("aui-page-header"))
                    {
                        headSel.Style = "display:none";
                    }
                }

                // Elements found via tag and class
                List<string> link_classes = new List<string> { "popup-trigger", "issue-picker-popup", "help-lnk" };
                HtmlElementCollection links = webBrowser1.Document.GetElementsByTagName("a");
                if (links != null)
                {
                    foreach (HtmlElement a in links)
                    {
                        string link_class = a.GetAttribute("className");
                        // Compares the whole class string, so a link with more than one class is
                        // not hidden.
                        if (!String.IsNullOrEmpty(link_class) && link_classes.Contains(link_class))
                        {
                            a.Style = "display:none";
                        }
                    }
                }
            }
        }

        // needed to hide project
        private void HideElementsByClass(HtmlDocument doc, string className)
        {
            // Unlike HideContent this matches substrings, e.g. "project" also hides an element
            // with class "project-field", and it walks every element in the document.
            foreach (HtmlElement elem in doc.All)
            {
                if (elem.GetAttribute("className").Contains(className))
                {
                    elem.Style = "display: none;";
                }
            }
        }


        // Check whether we reloaded to the same or other CreateIssue page or whether we have been redirected to the write page
        public void CheckPageAfterFormSubmit(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Unhooked first and re-added only when the create page comes back, so one handler is
            // attached per load.
            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(CheckPageAfterFormSubmit);

            if(_logging) _logger.Debug("CheckPageAfterFormSubmit: " + this.webBrowser1.Url.ToString());
            webBrowser1.Visible = false;

            // Reload create issue page 
            if (webBrowser1.Url.ToString().StartsWith(this._jiraUrl + "/secure/CreateIssue"))
            {
                if(_logging) _logger.Debug("CheckPageAfterFormSubmit: URL starts with /secure/CreateIssue");
                HideContent();
                webBrowser1.Visible = true;

                webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(CheckPageAfterFormSubmit);
            }
            else if (webBrowser1.Url.ToString().StartsWith(this._jiraUrl + "/browse/"))
            {
                if(_logging) _logger.Debug("CheckPageAfterFormSubmit: URL starts with /browse, close window and cleanup");
                // The last path segment is the issue key, e.g. a URL ending in /browse/ABC-12
                // yields ABC-12; the owning dialog uses it to add attachments.
                NotifyCreateIssueDialogAboutIssueCreation(webBrowser1.Url.ToString().Split('/').Last());
                CleanupAndClose();
            }
            else if (webBrowser1.Url.ToString().StartsWith(this._jiraUrl + "/i#browse/"))
            {
                if(_logging) _logger.Debug("CheckPageAfterFormSubmit: URL starts with /i#browse, close window and cleanup");
                NotifyCreateIssueDialogAboutIssueCreation(webBrowser1.Url.ToString().Split('/').Last());
                // Closing waits until GoBack has navigated; WebBrowser1_Navigated unhooks itself
                // and then closes.
                webBrowser1.Navigated += WebBrowser1_Navigated;
                webBrowser1.GoBack();
            }
            else
            {
                // Any other page, such as a login or error page, ends the session without
                // notifying the owner.
                if(_logging) _logger.Debug("CheckCurrentPage: URL is " + webBrowser1.Url.ToString() + ", closing window and cleanup");
                CleanupAndClose();
            }
        }

        private void WebBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            webBrowser1.Navigated -= WebBrowser1_Navigated;
            CleanupAndClose();
        }

        /// <summary>
        /// Marking the error handled keeps the control from showing a script error dialog.
        /// </summary>
        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            if (_logging) _logger.Error(" Window_Error: JavaScript error occured, supressing it and continue.");
            e.Handled = true;
        }
        #endregion

        #region Events called by or calling other parts of the plugin
        /// <summary>
        /// Requires the form to have been shown with a CreateIssueDialog as Owner; any other owner
        /// type makes the cast throw.
        /// </summary>
        private void NotifyCreateIssueDialogAboutIssueCreation(String issueLink)
        {
            CreateIssueDialog createIssueDialog = (CreateIssueDialog)this.Owner;
            createIssueDialog.AddAttachmentsAfterIssueCreation(issueLink);
        }
        #endregion

        /// <summary>
        /// Hiding first takes the window out of view before Close runs its closing events.
        /// </summary>
        private void CleanupAndClose()
        {
            webBrowser1.Stop();
            this.Hide();
            this.Close();
        }

        /// <summary>
        /// Also runs when the user closes the window, so the browser is stopped in that case too.
        /// </summary>
        private void CreateIssueBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            CleanupAndClose();
        }

        #region JavaScript XmlDocument Invoker
        /// <summary>
        /// Adds a script element to the first head element so its functions can later be called
        /// through InvokeJsFunction; with no document it does nothing.
        /// </summary>
        void RegisterJsFunction(string function)
        {
            HtmlDocument doc = this.webBrowser1.Document;
            if (doc != null)
            {
                HtmlElement head = doc.GetElementsByTagName("head")[0];
                HtmlElement js = doc.CreateElement("script");
                if (js != null)
                {
                    ((IHTMLScriptElement)js.DomElement).text = function;
                    head.AppendChild(js);
                }
            }
        }

        /// <summary>
        /// The browser control belongs to its UI thread, so calls from other threads are marshalled
        /// with Invoke, which blocks until the script call returns.
        /// </summary>
        void InvokeJsFunction(string functionName)
        {
            Action del = () =>
            {
                HtmlDocument doc = this.webBrowser1.Document;
                if (doc != null)
                {
                    doc.InvokeScript(functionName);
                }
            };

            if (this.InvokeRequired)
            {
                this.Invoke(del);
                return;
            }
            del();
        }
        #endregion

        #region Sets proxy for web browser
        /// <summary>
        /// A null proxy leaves the access type direct with both pointers zero; otherwise the proxy
        /// string is copied to unmanaged ANSI memory with "local" as bypass list.
        /// </summary>
        private void SetProxyServer(string proxy)
        {
            INTERNET_PROXY_INFO proxyInfo = new INTERNET_PROXY_INFO();
            proxyInfo.dwAccessType = INTERNET_OPEN_TYPE_DIRECT;

            // If using proxy
            if (proxy != null)
            {
                proxyInfo.dwAccessType = INTERNET_OPEN_TYPE_PROXY;
                proxyInfo.proxy = Marshal.StringToHGlobalAnsi(proxy);
                proxyInfo.proxyBypass = Marshal.StringToHGlobalAnsi("local");
            }

            // Allocate memory
            IntPtr proxyInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(proxyInfo));
            // Convert structure to IntPtr
            Marshal.StructureToPtr(proxyInfo, proxyInfoPtr, true);
            // A null handle applies the option to the process as a whole rather than to one
            // internet handle, and the embedded browser uses it for later requests.
            NativeMethods.InternetSetOption(IntPtr.Zero, INTERNET_OPTION_PROXY, proxyInfoPtr, Marshal.SizeOf(proxyInfo));
            // The string buffers are freed through the struct's Dispose and the block separately,
            // both after the call returns.
            proxyInfo.Dispose();
            Marshal.FreeCoTaskMem(proxyInfoPtr);
        }
        #endregion

        #region IOleClientSite

        /// <summary>
        /// Client-site members are empty; the site exists so the browser can reach QueryService.
        /// </summary>
        public void SaveObject()
        {
        }

        public void GetMoniker(uint dwAssign, uint dwWhichMoniker, object ppmk)
        {
        }

        public void GetContainer(object ppContainer)
        {
            ppContainer = this;
        }

        public void ShowObject()
        {
        }

        public void OnShowWindow(bool fShow)
        {
        }

        public void RequestNewObjectLayout()
        {
        }

        #endregion

        #region IServiceProvider

        /// <summary>
        /// Used both as the service id and as the interface id checked in QueryService.
        /// </summary>
        private Guid IID_IAuthenticate = new Guid("79eac9d0-baf9-11ce-8c82-00aa004ba90b");

        /// <summary>
        /// The browser asks its client site for services; answering only IAuthenticate, with a COM
        /// pointer to this form, makes Authenticate the credential source for proxy challenges.
        /// </summary>
        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            if (guidService.CompareTo(IID_IAuthenticate) == 0 && riid.CompareTo(IID_IAuthenticate) == 0)
            {
                ppvObject = Marshal.GetComInterfaceForObject(this, typeof(IAuthenticate));
                return S_OK;
            }
            else
            {
                ppvObject = IntPtr.Zero;
                return INET_E_DEFAULT_ACTION;
            }
        }

        #endregion  /* IServiceProvider */

        #region IAuthenticate
        /// <summary>
        /// Returns the stored proxy credentials as CoTaskMem strings whose ownership passes to the
        /// caller under the IAuthenticate contract; phwnd is left unchanged.
        /// </summary>
        public int Authenticate(ref IntPtr phwnd, ref IntPtr pszUsername, ref IntPtr pszPassword)
        {
            IntPtr user = Marshal.StringToCoTaskMemAuto(_proxyUsername);
            IntPtr pass = Marshal.StringToCoTaskMemAuto(_proxyPassword);

            pszUsername = user;
            pszPassword = pass;
            return S_OK;
        }
        #endregion

        /// <summary>
        /// Reads cookies for a URL from the WinINet cookie store, which the embedded browser
        /// shares.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetGetCookieEx(
            string url,
            string cookieName,
            StringBuilder cookieData,
            ref int size,
            Int32 dwFlags,
            IntPtr lpReserved);

        /// <summary>
        /// Flag asking WinINet to include HttpOnly cookies in the result.
        /// </summary>
        private const Int32 InternetCookieHttponly = 0x2000;

        /// <summary>
        ///     Gets the URI cookie container.
        /// </summary>
        /// <param name="uri">The URI.</param>
        public static CookieContainer GetUriCookieContainer(Uri uri)
        {
            // Starts with a buffer of 131072 characters (8192 * 16); on failure datasize is
            // expected to carry the needed size and a second call uses a buffer that large.
            // Returns null on failure, and null rather than an empty container when no cookies
            // exist.
            CookieContainer cookies = null;
            // Determine the size of the cookie
            int datasize = 8192 * 16;
            StringBuilder cookieData = new StringBuilder(datasize);
            if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, InternetCookieHttponly, IntPtr.Zero))
            {
                if (datasize < 0)
                    return null;
                // Allocate stringbuilder large enough to hold the cookie
                cookieData = new StringBuilder(datasize);
                if (!InternetGetCookieEx(
                    uri.ToString(),
                    null, cookieData,
                    ref datasize,
                    InternetCookieHttponly,
                    IntPtr.Zero))
                    return null;
            }
            if (cookieData.Length > 0)
            {
                cookies = new CookieContainer();
                // WinINet joins cookies with semicolons while SetCookies expects a comma-separated
                // header, so "a=1; b=2" becomes "a=1, b=2".
                cookies.SetCookies(uri, cookieData.ToString().Replace(';', ','));
            }
            return cookies;
        }

        /// <summary>
        /// Disposes designer components; the browser control is disposed through the Controls
        /// collection by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the single browser control and applies size and layout from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateIssueBrowser));
            this.webBrowser1 = new O2JWebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.Name = "webBrowser1";
            // 
            // CreateIssueBrowser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "CreateIssueBrowser";
            this.ResumeLayout(false);
        }
    }
}
