using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    /// <summary>JiraRestClient against the Jira stand-in, reached only through a profile's URL.</summary>
    public class JiraClientTests : IClassFixture<Jira94>
    {
        private readonly JiraStandIn _jira;

        public JiraClientTests(Jira94 fixture)
        {
            _jira = fixture.Jira;
        }

        [Fact]
        public void JirasErrorsRaiseTheirMessage()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            TestEnv.Settings.setJiraPassword("wrong", 0);
            var e = Assert.Throws<O2JJiraRestException>(() => new JiraRestClient(0).GetMyself());
            Assert.Equal("You are not authenticated. Authentication required to perform this operation.", e.Message);

            // a field error comes in Jira's "errors" object
            TestEnv.Settings.setJiraPassword(JiraStandIn.Password, 0);
            var fields = new IssueFields { Summary = "Bad date" };
            fields.CustomField.Add(new CustomField("customfield_10103", "yesterday"));
            e = Assert.Throws<O2JJiraRestException>(() => new JiraRestClient(0).CreateIssue("10000", "10001", fields));
            Assert.StartsWith("Invalid date format.", e.Message);
        }

        [Theory]
        [InlineData("8.3.0", "Server")]
        [InlineData("1001.0.0", "Cloud")]
        public void OldCreateMetaListsProjectsTypesAndFields(string version, string deployment)
        {
            using (var jira = new JiraStandIn(version, deployment))
            {
                TestEnv.Profiles();
                TestEnv.Profile(jira, cloud: deployment == "Cloud");
                var client = new JiraRestClient(0);

                var projects = client.GetProjectsAndIssueTypesByCreateMeta().Projects;
                Assert.Equal(new[] { "DEMO", "SUP" }, projects.Select(p => p.Key));
                Assert.Equal(new[] { "Task", "Sub-task" }, projects[1].IssueTypes.Select(t => t.Name));
                Assert.True(projects[1].IssueTypes[1].Subtask);

                var type = client.GetFieldsByCreateMeta("10001", "10001").Projects.Single().IssueTypes.Single();
                Assert.Equal("datetime", type.Fields["customfield_10103"].Schema.Type);
            }
        }

        [Fact]
        public void PagedCreateMetaListsTypesAndFields()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            var client = new JiraRestClient(0);
            Assert.Equal(new[] { "Task", "Bug", "Sub-task" }, client.GetCreateMetaIssuetypes("10000").Values.Select(t => t.Name));
            var fields = client.GetCreateMetaFields("10000", "10002").Values;
            Assert.Contains(fields, f => f.FieldId == "customfield_10100" && f.Schema.Type == "string");
        }

        /// <summary>Create with custom fields and assignee (user name on Server, account id on Cloud), attachments, a comment; read back.</summary>
        [Theory]
        [InlineData("Server", "jdoe")]
        [InlineData("Cloud", "5f8a1c2b3d4e5f6a7b8c9d0e")]
        public void IssueIsCreatedWithFieldsAssigneeAttachmentsAndComment(string deployment, string assignee)
        {
            using (var jira = new JiraStandIn("9.4.0", deployment))
            {
                TestEnv.Profiles();
                TestEnv.Profile(jira, cloud: deployment == "Cloud");
                var client = new JiraRestClient(0);
                var fields = new IssueFields { Summary = "Toner order", Description = "h1. Toner", Assignee = new JiraUser(assignee) };
                fields.CustomField.Add(new CustomField("customfield_10100", "alice@example.com"));
                fields.CustomField.Add(new CustomField("customfield_10103", "2026-12-18T10:15:00.000+0100"));

                JiraIssue issue = client.CreateIssue("10001", "10001", fields);
                Assert.Equal("SUP-2", issue.Key);
                var files = client.AddAttachment(issue.Key, new List<KeyValuePair<string, MemoryStream>>
                {
                    new KeyValuePair<string, MemoryStream>("order.pdf", new MemoryStream(new byte[] { 37, 80, 68, 70 })),
                    new KeyValuePair<string, MemoryStream>("mail.eml", new MemoryStream(Encoding.ASCII.GetBytes("Subject: x\r\n\r\nbody"))),
                }).ToList();
                Assert.Equal(new[] { "order.pdf", "mail.eml" }, files.Select(f => f.Filename));
                Assert.Equal("Ordered.", client.AddComment(issue.Key, "Ordered.").Body);
                client.assignIssue("DEMO-2", assignee);

                JObject read = Get(jira, "issue/" + issue.Key, deployment == "Cloud");
                Assert.Equal("alice@example.com", (string)read["fields"]["customfield_10100"]);
                Assert.Equal("2026-12-18T10:15:00.000+0100", (string)read["fields"]["customfield_10103"]);
                Assert.Equal(assignee, (string)read["fields"]["assignee"][deployment == "Cloud" ? "accountId" : "name"]);
                Assert.Equal(2, ((JArray)read["fields"]["attachment"]).Count);
                Assert.Equal("Ordered.", (string)read["fields"]["comment"]["comments"][0]["body"]);
                Assert.Equal(assignee, (string)Get(jira, "issue/DEMO-2", deployment == "Cloud")["fields"]["assignee"][deployment == "Cloud" ? "accountId" : "name"]);
            }
        }

        [Fact]
        public void JqlSearchAppliesTheDialogsFilters()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            var client = new JiraRestClient(0);
            // as AddCommentDialog builds it (project id, status and issue type ids)
            string text = "(summary ~ \"print*\" OR description ~ \"print*\" OR comment ~ \"print*\") ";
            Assert.Equal(new[] { "DEMO-2", "DEMO-1" }, client.SearchByJql("project = 10000 AND " + text + " ORDER BY issuekey DESC").Issues.Select(i => i.Key));
            Assert.Equal(new[] { "DEMO-1" }, client.SearchByJql("project = 10000 AND " + text + "AND status in (1)AND issuetype in (10002, 10001) ORDER BY issuekey DESC").Issues.Select(i => i.Key));
            Assert.Equal("DEMO-1: Printer on fire", client.SearchByJql("issuekey in (DEMO-1)").Issues.Single().Display);
            var e = Assert.Throws<O2JJiraRestException>(() => client.SearchByJql("summary ~ "));
            Assert.StartsWith("Error in the JQL Query:", e.Message);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LicenceIsRefused(bool cloud)
        {
            using (var jira = cloud ? new JiraStandIn("1001.0.0", "Cloud") : null)
            using (var dialogs = new Dialogs())
            {
                TestEnv.Profiles();
                TestEnv.Profile(jira ?? _jira, cloud: cloud);
                License license = new JiraRestClient(cloud ? "o2j_cloud" : "o2j", 0).GetLicenseInfo();
                Assert.False(license.Valid);
                Assert.Equal("3.2.0", license.Version);

                Assert.False(LicenseValid(0));
                Assert.Contains(license.Info, dialogs.All);
            }
        }

        internal static bool LicenseValid(int index)
        {
            object manager = Activator.CreateInstance(typeof(JiraRestClient).Assembly.GetType("outlook2jira.LicenseManager"), index);
            return (bool)manager.GetType().GetMethod("IsLicenseValid").Invoke(manager, null);
        }

        private static JObject Get(JiraStandIn jira, string path, bool cloud)
        {
            using (var web = new WebClient())
            {
                string user = cloud ? JiraStandIn.CloudUser + ":" + JiraStandIn.ApiToken : JiraStandIn.User + ":" + JiraStandIn.Password;
                web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user));
                string json = web.DownloadString(TestEnv.Settings.getJiraUrl(0) + "/rest/api/2/" + path);
                return JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            }
        }
    }
}
