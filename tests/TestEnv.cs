using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using outlook2jira.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace outlook2jira.Tests
{
    /// <summary>
    /// Points the settings (%APPDATA%, under Mono XDG_CONFIG_HOME) at a folder of the test run before
    /// O2JSettings loads, and gives the tests a Jira stand-in and a copy of the sample mailbox.
    /// </summary>
    public static class TestEnv
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "o2j-tests-" + Process.GetCurrentProcess().Id);
        public static readonly string Repo;

        static TestEnv()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            Repo = dir;
        }

        public static O2JSettings Settings => O2JSettings.Settings;

        public static string SettingsFile => Path.Combine(Root, "outlook2jira", "settings.json");

        /// <summary>Leaves exactly the given profiles in the settings.</summary>
        public static void Profiles(params Server[] servers)
        {
            Settings.Servers.Clear();
            Settings.Servers.AddRange(servers);
        }

        /// <summary>A profile as ConfigLogin saves it, for the stand-in's server user or its cloud user.</summary>
        public static Server Profile(JiraStandIn jira, string name = "Demo", bool cloud = false)
        {
            var server = new Server { Credentials = new Credentials() };
            Settings.Servers.Add(server);
            int i = Settings.Servers.Count - 1;
            Settings.setProfileName(name, i);
            Settings.setJiraUrl(jira.Url, i);
            Settings.setJiraCloud(cloud, i);
            Settings.setJiraUsername(cloud ? JiraStandIn.CloudUser : JiraStandIn.User, i);
            Settings.setJiraPassword(cloud ? "" : JiraStandIn.Password, i);
            Settings.setJiraApiToken(cloud ? JiraStandIn.ApiToken : "", i);
            Settings.setJiraDeploymentType(cloud ? Constants.DEPLOYMENT_TYPE_CLOUD : Constants.DEPLOYMENT_TYPE_SERVER, i);
            Settings.setJiraVersion(jira.Version, i);
            return server;
        }

        /// <summary>A fresh copy of stubs/mailbox, so that a test may change it.</summary>
        public static string Mailbox()
        {
            string target = Path.Combine(Root, "mailbox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(target);
            foreach (string f in Directory.GetFiles(Path.Combine(Repo, "stubs", "mailbox")))
                File.Copy(f, Path.Combine(target, Path.GetFileName(f)));
            return target;
        }

        public static Microsoft.Office.Interop.Outlook.MailItem Mail(string fileStart) =>
            new Microsoft.Office.Interop.Outlook.StubApplication(Mailbox()).Session
                .GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox).Items
                .Cast<Microsoft.Office.Interop.Outlook.MailItem>()
                .First(m => m.Subject != null && m.Subject.Contains(fileStart));

        /// <summary>A copy of the stand-in's data without JEMH profiles, for its --data.</summary>
        public static string DataWithoutJemhProfiles()
        {
            string data = Path.Combine(Root, "jira-no-jemh.json");
            File.WriteAllText(data, File.ReadAllText(Path.Combine(Repo, "stubs", "JiraServer", "jira-data.json")).Replace("\"jemhProfiles\"", "\"unusedJemhProfiles\""));
            return data;
        }

        /// <summary>A control of a form by its name.</summary>
        public static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>What the stand-in answers to an authenticated GET of /rest/api/2/path (dates left as text).</summary>
        public static JObject Get(JiraStandIn jira, string path)
        {
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(JiraStandIn.User + ":" + JiraStandIn.Password));
                return JObject.Load(new JsonTextReader(new StringReader(web.DownloadString(jira.Url + "/rest/api/2/" + path))) { DateParseHandling = DateParseHandling.None });
            }
        }
    }

    /// <summary>The Jira stand-in of stubs/JiraServer, on a free port of 127.0.0.1; with https its certificate is trusted
    /// in the test run's Mono store (cert-sync --user under XDG_CONFIG_HOME), as the README tells the user.</summary>
    public sealed class JiraStandIn : IDisposable
    {
        public const string User = "jdoe", Password = "jira-pass";
        public const string CloudUser = "jane.roe@example.com", ApiToken = "cloud-api-token";
        private readonly Process _process;
        public readonly string Url, Version;

        public JiraStandIn(string version = "9.4.0", string deployment = "Server", string data = null, bool https = false)
        {
            Version = version;
            string dll = Path.Combine(TestEnv.Repo, "stubs", "JiraServer", "bin", "Debug", "net10.0", "JiraServer.dll");
            string cert = Path.Combine(TestEnv.Root, "jira-cert.pem");
            _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --port 0 --version {version} --deployment {deployment}"
                + (data == null ? "" : $" --data \"{data}\"") + (https ? $" --https \"{cert}\"" : ""))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = _process.StandardOutput.ReadLine()) != null && !line.Contains("listening on "))
            {
            }
            Assert.True(line != null, "the Jira stand-in did not start");
            Url = line.Substring(line.IndexOf("http", StringComparison.Ordinal)).Trim();
            if (https)
                using (Process sync = Process.Start(new ProcessStartInfo("cert-sync", $"--user \"{cert}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    sync.StandardOutput.ReadToEnd();
                    sync.WaitForExit();
                    Assert.Equal(0, sync.ExitCode);
                }
        }

        public void Dispose()
        {
            try { _process.Kill(); } catch (InvalidOperationException) { }
            _process.Dispose();
        }
    }

    /// <summary>One Jira 9.4 stand-in per test class (xunit needs a fixture without constructor arguments).</summary>
    public sealed class Jira94 : IDisposable
    {
        public readonly JiraStandIn Jira = new JiraStandIn();

        public void Dispose() => Jira.Dispose();
    }
}
