/*
 * Exercises forwarding a mail to JEMH against the shared JiraStandIn from the Jira94 fixture. One
 * theory clicks the explorer's forward ribbon button with and without a default JEMH profile. When
 * no default is set, a timer answers SelectJEMHProfile by picking the second listed profile.
 * Either way the licence message must appear and no issue may be created, which is checked by
 * counting issues before and after. A second theory builds SelectJEMHProfile directly against data
 * without profiles, with a right or a wrong password, and the last test reads JEMH's answer for a
 * filtered MIME mail through ForwardMailToJEMH.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    /// <summary>Forward a mail to JEMH, from the add-in's button to the licence refusal, and JEMH's answers behind it.</summary>
    public class JemhTests : IClassFixture<Jira94>
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly JiraStandIn _jira;

        public JemhTests(Jira94 fixture)
        {
            _jira = fixture.Jira;
        }

        /// <summary>The message window's JEMH button: straight to JEMH with the default profile, else chosen in SelectJEMHProfile; the licence refuses.</summary>
        [Theory]
        [InlineData("1")]
        [InlineData("")]
        public void ForwardButtonEndsAtTheLicenceRefusal(string defaultProfile)
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            TestEnv.Settings.setJEMHActivated(true, 0);
            // With "1" the button forwards straight to that profile; with "" SelectJEMHProfile has
            // to open, which the assertion on listed checks.
            TestEnv.Settings.setJEMHDefaultProfileId(defaultProfile, 0);
            var module = new Outlook2Jira { HostApplication = new Microsoft.Office.Interop.Outlook.StubApplication(TestEnv.Mailbox()) };
            module.RaiseAddinInitialize();
            var button = (ADXRibbonButton)typeof(Outlook2Jira).GetField("adxRibbonButtonExplorerForwardJEMHRead", Private).GetValue(module);
            // The count is taken before the click so that the final assertion proves the refused
            // forward created nothing.
            int issues = Count();

            var listed = new List<string>();
            using (var dialogs = new Dialogs())
            using (var chooser = new Timer { Interval = 50 })
            {
                // The profile choice is answered from a timer tick, which runs inside whatever
                // message loop the click enters; until a visible SelectJEMHProfile exists each
                // tick returns at once.
                chooser.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<SelectJEMHProfile>().FirstOrDefault(f => f.Visible);
                    if (form == null) return;
                    var list = (ListBox)form.Controls.Find("listBoxJEMHProfiles", true).Single();
                    listed.AddRange(list.Items.Cast<object>().Select(x => x.ToString()));
                    // Index 1 picks the second entry, "Demo mail" in the expected list.
                    list.SelectedIndex = 1;
                    ((Button)form.Controls.Find("buttonForward", true).Single()).PerformClick();
                };
                chooser.Start();
                button.RaiseClick(new Microsoft.Office.Interop.Outlook.StubInspector(TestEnv.Mail("Toner order")));

                Assert.Equal(defaultProfile == "" ? new[] { "Support mail", "Demo mail" } : new string[0], listed);
                Assert.Contains("No licence is installed for this app.", dialogs.All);
            }
            Assert.Equal(issues, Count());
            module.Dispose();
        }

        /// <summary>SelectJEMHProfile does not open when JEMH has no profiles or the call fails.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ProfileChoiceDoesNotOpenWithoutProfiles(bool callFails)
        {
            using (var jira = new JiraStandIn(data: TestEnv.DataWithoutJemhProfiles()))
            using (var dialogs = new Dialogs())
            {
                TestEnv.Profiles();
                TestEnv.Profile(jira);
                if (callFails) TestEnv.Settings.setJiraPassword("wrong", 0);
                var form = new SelectJEMHProfile(TestEnv.Mail("Toner order"), 0);

                // When the call fails the form is already disposed by the time the constructor
                // returns and its profile list stays null; on success the list is empty rather
                // than null.
                Assert.Equal(callFails, form.IsDisposed);
                Assert.Equal(callFails ? null : new List<JEMHProfile>(), form._jemhProfiles);
                Assert.Contains(callFails ? "You are not authenticated." : "JEMH: ", dialogs.All);
                form.Dispose();
            }
        }

        /// <summary>A forwarded MIME mail that JEMH filters: no issue, with the reason and the hints as ForwardMailToJEMH reads them.</summary>
        [Fact]
        public void JemhAnswerIsReadByForwardMailToJemh()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            // Prepending the Auto-Submitted header to the stored mail is what makes JEMH's
            // auto-reply filter drop it, giving the Reason asserted below.
            string mime = "Auto-Submitted: auto-replied\r\n" + File.ReadAllText(Path.Combine(TestEnv.Repo, "stubs", "mailbox", "03-vpn-access.eml"));

            JEMHResponse response = new JiraRestClient("jemh", 0).ForwardMailToJEMH(mime, "1");

            Assert.Empty(response.UpdatedIssues);
            Assert.Empty(response.CreatedIssues);
            Assert.Empty(response.CommentedIssues);
            Assert.Equal("Auto-reply filter: header 'Auto-Submitted: auto-replied'", response.FilterResult.Reason);
            Assert.Contains("drops automatic replies", response.Hints.Single().HintText);
        }

        /// <summary>
        /// Counts the issues of both projects through profile 0.
        /// </summary>
        private int Count() => new JiraRestClient(0).SearchByJql("project = SUP OR project = DEMO").Issues.Count;
    }
}
