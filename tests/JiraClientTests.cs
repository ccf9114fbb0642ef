/*
 * Checks that JiraRestClient turns Jira's error replies into an O2JJiraRestException carrying
 * Jira's own message, with the client reaching the JiraStandIn only through profile 0 as set up by
 * TestEnv. A wrong password yields the authentication message from GetMyself. After the password
 * is restored, an invalid custom date field yields the message from Jira's "errors" object.
 */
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
    }
}
