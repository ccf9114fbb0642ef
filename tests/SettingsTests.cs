using System.IO;
using Newtonsoft.Json;
using outlook2jira.Settings;
using Xunit;

namespace outlook2jira.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ProfileIsSavedWithProtectedCredentialsAndReadBack()
        {
            TestEnv.Profiles();
            var server = new Server { Credentials = new Credentials() };
            TestEnv.Settings.Servers.Add(server);
            TestEnv.Settings.setProfileName("Demo", 0);
            TestEnv.Settings.setJiraUsername("jdoe", 0);
            TestEnv.Settings.setJiraPassword("jira-pass", 0);
            TestEnv.Settings.setJiraApiToken("cloud-api-token", 0);
            TestEnv.Settings.setProxyPassword("proxy-secret");
            TestEnv.Settings.Save();

            string json = File.ReadAllText(TestEnv.SettingsFile);
            Assert.DoesNotContain("jira-pass", json);
            Assert.DoesNotContain("cloud-api-token", json);
            Assert.DoesNotContain("proxy-secret", json);

            var read = JsonConvert.DeserializeObject<O2JSettings>(json);
            Assert.Equal("Demo", read.getProfileName());
            Assert.Equal("jdoe", read.getJiraUsername(0));
            Assert.Equal("jira-pass", read.getJiraPassword(-1));
            Assert.Equal("cloud-api-token", read.getJiraApiToken(0));
            Assert.Equal("proxy-secret", read.getProxyPassword());
        }
    }
}
