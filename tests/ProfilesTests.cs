/*
 * Drives the ConfigProfiles and ConfigLogin forms the way a user would, setting named controls and
 * clicking buttons, then checks TestEnv.Settings and the saved settings file. Modal ConfigLogin
 * windows are filled from InLogin's timer, message boxes are answered and recorded by Dialogs, and
 * the private TestConnection method is reached by reflection. Each test starts and ends with
 * profiles cleared and a fresh GlobalSettings, because the constructor and Dispose share that
 * reset. Connections go to the shared JiraStandIn from Jira94, to a separate HTTPS one for the
 * cloud case, or to a raw TCP listener acting as a proxy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using outlook2jira.Settings;
using Xunit;

namespace outlook2jira.Tests
{
    /// <summary>Server profiles in ConfigProfiles and ConfigLogin, on the Jira stand-in.</summary>
    public class ProfilesTests : IClassFixture<Jira94>, IDisposable
    {
        private readonly JiraStandIn _jira;

        public ProfilesTests(Jira94 fixture)
        {
            _jira = fixture.Jira;
            // xUnit creates a new instance for each test and disposes it afterwards, so calling
            // Dispose here applies the same reset before each test as after it.
            Dispose();
        }

        public void Dispose()
        {
            TestEnv.Profiles();
            TestEnv.Settings.Global = new GlobalSettings();
        }

        private static void Click(Form form, string button) => TestEnv.Find<Button>(form, button).PerformClick();

        private static void TestConnection(ConfigProfiles profiles) =>
            typeof(ConfigProfiles).GetMethod("TestConnection", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(profiles, null);

        /// <summary>
        /// token defaults to empty, so server profiles leave the API token box blank.
        /// </summary>
        private static void Fill(ConfigLogin login, string name, string url, string user, string password, bool cloud = false, string token = "")
        {
            TestEnv.Find<CheckBox>(login, "checkBoxJiraCloud").Checked = cloud;
            TestEnv.Find<TextBox>(login, "textBoxProfileName").Text = name;
            TestEnv.Find<TextBox>(login, "textBoxJiraUrl").Text = url;
            TestEnv.Find<TextBox>(login, "textBoxUsername").Text = user;
            TestEnv.Find<TextBox>(login, "textBoxPassword").Text = password;
            TestEnv.Find<TextBox>(login, "textBoxApiToken").Text = token;
        }

        private static ConfigProfiles OpenProfiles()
        {
            var profiles = new ConfigProfiles();
            profiles.Show();
            return profiles;
        }

        /// <summary>
        /// Returns a started timer that polls every 100 ms for a visible ConfigLogin and runs the
        /// action on it once; stopping before the action keeps a later tick from acting on the same
        /// form again. The caller disposes the timer through using.
        /// </summary>
        private static Timer InLogin(Action<ConfigLogin> action)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var login = Application.OpenForms.OfType<ConfigLogin>().FirstOrDefault(f => f.Visible);
                if (login == null) return;
                timer.Stop();
                action(login);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Returns the Text of every control in tableLayoutPanel1, so assertions can find a value
        /// anywhere in the profile details.
        /// </summary>
        private static string[] Details(Form profiles) =>
            TestEnv.Find<TableLayoutPanel>(profiles, "tableLayoutPanel1").Controls.Cast<Control>().Select(c => c.Text).ToArray();

        [Fact]
        public void ProfileIsMadeTestedReorderedDeletedAndSaved()
        {
            // The profile named "Old" takes index 0, so the one created through New is read back
            // as Servers[1].
            TestEnv.Profile(_jira, "Old");
            using (var dialogs = new Dialogs())
            {
                var profiles = OpenProfiles();
                // New and Edit open ConfigLogin modally: it is filled and saved from inside its loop
                using (InLogin(login =>
                {
                    Fill(login, "Stand-in", _jira.Url + "/", JiraStandIn.User, JiraStandIn.Password);
                    Click(login, "button_testConnection");
                    Click(login, "buttonSave");
                }))
                    Click(profiles, "buttonNew");
                Assert.Contains("Test connection: Connection successful. Logged in as John Doe (john.doe@example.com).", dialogs.All);
                Server made = TestEnv.Settings.Servers[1];
                Assert.Equal(new[] { "Stand-in", _jira.Url, "9.4.0", Constants.DEPLOYMENT_TYPE_SERVER }, new[] { made.Name, made.Url, made.JiraVersion, made.DeploymentType });
                // The stored Credentials.Password differs from the typed text while
                // getJiraPassword returns the typed text, so the settings keep the password in a
                // transformed form and convert it back on read.
                Assert.NotEqual(JiraStandIn.Password, made.Credentials.Password);
                Assert.Equal(JiraStandIn.Password, TestEnv.Settings.getJiraPassword(1));
                var grid = TestEnv.Find<DataGridView>(profiles, "dataGridViewProfiles");
                // Selecting row 1 makes Edit open ConfigLogin for the new profile; after the
                // rename it keeps its position in the grid.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                using (InLogin(login =>
                {
                    TestEnv.Find<TextBox>(login, "textBoxProfileName").Text = "Jira";
                    Click(login, "buttonSave");
                }))
                    Click(profiles, "buttonEdit");
                Assert.Equal(new[] { "Old", "Jira" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));

                // Test connection stores the server's version, then the licence lookup fills the details
                made.JiraVersion = "1.0";
                grid.CurrentCell = grid.Rows[1].Cells[0];
                // Clearing Shown makes the following Equal on All prove that exactly one message
                // was shown.
                dialogs.Shown.Clear();
                Click(profiles, "buttonTestConnection");
                Assert.Equal("Test connection: Connection successful. Logged in as John Doe (john.doe@example.com).", dialogs.All);
                Assert.Equal("9.4.0", made.JiraVersion);
                Assert.Contains("3.2.0", Details(profiles));
                Assert.Contains("No licence is installed for this app.", Details(profiles));

                // Up moves the selected "Jira" profile to index 0 in Servers and in the grid's
                // current row; Down restores the original order.
                Click(profiles, "buttonUp");
                Assert.Equal(new[] { "Jira", "Old" }, TestEnv.Settings.Servers.Select(x => x.Name));
                Assert.Equal(0, grid.CurrentRow.Index);
                Click(profiles, "buttonDown");
                Assert.Equal(new[] { "Old", "Jira" }, TestEnv.Settings.Servers.Select(x => x.Name));

                // With Yes as the answer, Dialogs clicks the Yes button of the confirmation, so
                // Delete goes ahead.
                dialogs.Answer = DialogResult.Yes;
                Click(profiles, "buttonDelete");
                Assert.Equal("Delete profile: Do you really want to delete the profile \"Jira\"?", dialogs.Shown.Last());
                profiles.Close();
                Assert.True(profiles.IsDisposed);
            }
            // The settings file, read back with JsonConvert, holds only "Old", and its password
            // still reads back as typed.
            var read = JsonConvert.DeserializeObject<O2JSettings>(File.ReadAllText(TestEnv.SettingsFile));
            Assert.Equal(new[] { "Old" }, read.Servers.Select(x => x.Name));
            Assert.Equal(JiraStandIn.Password, read.getJiraPassword(0));
        }

        /// <summary>
        /// Each row breaks one rule checked by Save: an empty name, a non-http scheme, cloud over
        /// plain http, or cloud without a token. The message comes back in an "Error" box, nothing
        /// is saved and the form stays open.
        /// </summary>
        [Theory]
        [InlineData("", "http://127.0.0.1", false, "", "Please enter a profile name.")]
        [InlineData("P", "ftp://127.0.0.1", false, "", "The Jira URL has to start with http:// or https://.")]
        [InlineData("P", "http://127.0.0.1", true, "token", "Jira Cloud has to be reached with https://.")]
        [InlineData("P", "https://127.0.0.1", true, "", "Please enter the API token of your Jira Cloud account.")]
        public void SaveRefusesAnIncompleteProfile(string name, string url, bool cloud, string token, string message)
        {
            using (var dialogs = new Dialogs())
            using (var login = new ConfigLogin(() => { }))
            {
                login.Show();
                Fill(login, name, url, "jdoe", "pass", cloud, token);
                Click(login, "buttonSave");
                Assert.Equal("Error: " + message, dialogs.All);
                Assert.Empty(TestEnv.Settings.Servers);
                Assert.True(login.Visible);
            }
        }

        [Fact]
        public void CredentialsWithNonAsciiCharactersAreKeptAsTyped()
        {
            using (new Dialogs())
            {
                using (var login = new ConfigLogin(() => { }))
                {
                    login.Show();
                    // Non-ASCII user and password must come back unchanged, first after a new
                    // profile is saved and then after ConfigLogin(0, …) edits profile 0.
                    Fill(login, "Umlaut", _jira.Url, "jdöe", "pässwort");
                    Click(login, "buttonSave");
                }
                Assert.Equal(new[] { "jdöe", "pässwort" }, new[] { TestEnv.Settings.getJiraUsername(0), TestEnv.Settings.getJiraPassword(0) });
                // editing the profile stores them through O2JSettings
                using (var login = new ConfigLogin(0, () => { }))
                {
                    login.Show();
                    TestEnv.Find<TextBox>(login, "textBoxPassword").Text = "jira-päss";
                    Click(login, "buttonSave");
                }
                Assert.Equal("jira-päss", TestEnv.Settings.getJiraPassword(0));
            }
        }

        [Fact]
        public void CloudProfileIsTestedWithEmailAndApiTokenAndSavedOverHttps()
        {
            using (var cloud = new JiraStandIn("1001.0.0", "Cloud", https: true))
            using (var dialogs = new Dialogs())
            {
                using (var login = new ConfigLogin(() => { }))
                {
                    login.Show();
                    // The first test connection uses a wrong token and must fail with the login
                    // error, then the right token succeeds; the password box stays empty because
                    // the cloud login goes by email and API token.
                    Fill(login, "Cloud", cloud.Url, JiraStandIn.CloudUser, "", true, "wrong-token");
                    Click(login, "button_testConnection");
                    TestEnv.Find<TextBox>(login, "textBoxApiToken").Text = JiraStandIn.ApiToken;
                    Click(login, "button_testConnection");
                    Click(login, "buttonSave");
                }
                Assert.StartsWith("https://localhost:", cloud.Url);
                Assert.Equal(new[]
                {
                    "Error: The login of user \"jane.roe@example.com\" failed: You are not authenticated. Authentication required to perform this operation.",
                    "Test connection: Connection successful. Logged in to Jira Cloud as jane.roe@example.com."
                }, dialogs.Shown);
                // Only one profile is stored, with the version the server reported and the cloud
                // deployment type.
                Server saved = Assert.Single(TestEnv.Settings.Servers);
                Assert.Equal(new[] { cloud.Url, "1001.0.0", Constants.DEPLOYMENT_TYPE_CLOUD }, new[] { saved.Url, saved.JiraVersion, saved.DeploymentType });
                Assert.Equal(JiraStandIn.ApiToken, TestEnv.Settings.getJiraApiToken(0));

                // the saved cloud profile asks the cloud licence endpoint
                dialogs.Shown.Clear();
                // Testing from ConfigProfiles uses the saved profile, and the details table then
                // shows the answer of the cloud licence lookup.
                using (var profiles = OpenProfiles())
                {
                    Click(profiles, "buttonTestConnection");
                    Assert.Equal("Test connection: Connection successful. Logged in to Jira Cloud as jane.roe@example.com.", dialogs.All);
                    Assert.Contains("No licence is installed for this app.", Details(profiles));
                    profiles.Close();
                }
            }
        }

        /// <summary>
        /// Each row leaves the custom proxy incomplete or invalid; 65536 is one past the largest
        /// TCP port, so it gets the same message as non-digits.
        /// </summary>
        [Theory]
        [InlineData("", "8080", "Please enter the proxy address and port.")]
        [InlineData("proxy.local", "", "Please enter the proxy address and port.")]
        [InlineData("proxy.local", "abc", "The proxy port has to be a number.")]
        [InlineData("proxy.local", "65536", "The proxy port has to be a number.")]
        public void CustomProxyNeedsAddressAndPortOnTabChangeAndClose(string address, string port, string message)
        {
            using (var dialogs = new Dialogs())
            using (var profiles = new ConfigProfiles())
            {
                profiles.Show();
                var tabs = TestEnv.Find<TabControl>(profiles, "tabControlProfiles");
                tabs.SelectedIndex = tabs.TabCount - 1;
                TestEnv.Find<RadioButton>(profiles, "radioButtonProxyCustom").Checked = true;
                TestEnv.Find<TextBox>(profiles, "textBoxProxyAddress").Text = address;
                TestEnv.Find<TextBox>(profiles, "textBoxProxyPort").Text = port;
                // Leaving the tab is refused and the last tab stays selected; Close is then
                // refused too, which leaves the form open and a second identical message, and the
                // settings still say no proxy.
                tabs.SelectedIndex = 0;
                Assert.Equal(tabs.TabCount - 1, tabs.SelectedIndex);
                profiles.Close();
                Assert.False(profiles.IsDisposed);
                Assert.Equal(new[] { "Proxy: " + message, "Proxy: " + message }, dialogs.Shown);
                Assert.True(TestEnv.Settings.isNoProxy());

                TestEnv.Find<TextBox>(profiles, "textBoxProxyAddress").Text = " 127.0.0.1 ";
                TestEnv.Find<TextBox>(profiles, "textBoxProxyPort").Text = "3128";
                tabs.SelectedIndex = 0;
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.Equal(new[] { false, false }, new[] { TestEnv.Settings.isNoProxy(), TestEnv.Settings.isSystemProxy() });
                Assert.Equal("127.0.0.1:3128", TestEnv.Settings.getProxyAddress() + ":" + TestEnv.Settings.getProxyPort());

                // Choosing the system proxy and closing saves the settings, which the
                // IsSystemProxy entry in the file confirms.
                TestEnv.Find<RadioButton>(profiles, "radioButtonProxySystem").Checked = true;
                profiles.Close();
                Assert.True(TestEnv.Settings.isSystemProxy());
                Assert.Contains("\"IsSystemProxy\": true", File.ReadAllText(TestEnv.SettingsFile));
            }
        }

        [Fact]
        public void JiraRestClientGoesThroughTheCustomProxy()
        {
            // .NET never sends loopback through a proxy: the profile names a host only the proxy would reach
            TestEnv.Profile(_jira).Url = "http://jira:8080";
            // lines collects the first request line of each connection; port 0 lets the OS pick a
            // free port, which is read back from LocalEndpoint below.
            var lines = new System.Collections.Concurrent.BlockingCollection<string>();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Runs on a pool thread until listener.Stop in the finally block makes AcceptTcpClient
            // throw. Each connection gets its request line recorded and a fixed answer.
            Task.Run(() =>
            {
                while (true)
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        lines.Add(new StreamReader(stream, Encoding.ASCII).ReadLine());
                        // A 502 with no body and Connection: close gives the client a complete
                        // HTTP error, which it reports as "Bad Gateway".
                        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        stream.Write(answer, 0, answer.Length);
                    }
            });
            try
            {
                using (var dialogs = new Dialogs())
                using (var profiles = OpenProfiles())
                {
                    var tabs = TestEnv.Find<TabControl>(profiles, "tabControlProfiles");
                    // Tab 2 holds the proxy controls; going back to tab 0 applies them, as in the
                    // proxy validation theory.
                    tabs.SelectedIndex = 2;
                    TestEnv.Find<RadioButton>(profiles, "radioButtonProxyCustom").Checked = true;
                    TestEnv.Find<TextBox>(profiles, "textBoxProxyAddress").Text = "127.0.0.1";
                    TestEnv.Find<TextBox>(profiles, "textBoxProxyPort").Text = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
                    tabs.SelectedIndex = 0;
                    TestConnection(profiles);
                    // A request sent to a proxy carries the absolute URL in its request line,
                    // which proves the proxy was used; the wait lasts at most 10 seconds.
                    Assert.True(lines.TryTake(out string line, 10000), "no request reached the proxy");
                    Assert.Equal("GET http://jira:8080/rest/api/2/user?username=jdoe HTTP/1.1", line);
                    Assert.Equal("Error: The login of user \"jdoe\" failed: Bad Gateway", dialogs.All);

                    // "no proxy for local addresses": a host name without dots goes straight, past the proxy
                    tabs.SelectedIndex = 2;
                    TestEnv.Find<CheckBox>(profiles, "checkBoxProxyNoLocal").Checked = true;
                    tabs.SelectedIndex = 0;
                    dialogs.Shown.Clear();
                    TestConnection(profiles);
                    // With the bypass on, nothing reaches the listener and the login still fails,
                    // but not with the proxy's Bad Gateway.
                    Assert.Empty(lines);
                    Assert.StartsWith("Error: The login of user \"jdoe\" failed: ", dialogs.All);
                    Assert.DoesNotContain("Bad Gateway", dialogs.All);
                    profiles.Close();
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void LoggingSwitchesSaveAtOnceAndShowLogFileNamesTheNLogTarget()
        {
            string log = Path.Combine(TestEnv.Root, "outlook2jira", "outlook2jira.log");
            TestEnv.Settings.Save();
            using (var dialogs = new Dialogs())
            using (var profiles = new ConfigProfiles())
            {
                profiles.Show();
                TestEnv.Find<TabControl>(profiles, "tabControlProfiles").SelectedIndex = 1;
                // Each checkbox change is written to the settings file at once, without Save or
                // Close.
                TestEnv.Find<CheckBox>(profiles, "checkBoxLogging").Checked = true;
                Assert.Contains("\"IsLogging\": true", File.ReadAllText(TestEnv.SettingsFile));
                TestEnv.Find<CheckBox>(profiles, "checkBoxDebug").Checked = true;
                Assert.Contains("\"IsDebug\": true", File.ReadAllText(TestEnv.SettingsFile));

                // Deleting the log gives the not-found message; with an empty file in place, the
                // second click gets past that check.
                File.Delete(log);
                Click(profiles, "buttonShowLogfile");
                Assert.Equal("Logging: The log file was not found: '" + log + "'", dialogs.All);
                File.WriteAllText(log, "");
                dialogs.Shown.Clear();
                // the path is shown, then notepad.exe is started: Mono has none and throws
                var ex = Record.Exception(() => Click(profiles, "buttonShowLogfile"));
                // Dialogs records the title, a colon and the text, so the box showing the path has
                // an empty title and the quoted path as its text.
                Assert.Equal(": '" + log + "'", dialogs.All);
                Assert.IsType<System.ComponentModel.Win32Exception>(ex);
                profiles.Close();
            }
        }
    }
}
