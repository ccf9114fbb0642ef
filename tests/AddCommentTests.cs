using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using Xunit;

namespace outlook2jira.Tests
{
    /// <summary>A mail added as comment to Jira issues through AddCommentDialog, on the Jira stand-in.</summary>
    public class AddCommentTests : IClassFixture<Jira94>
    {

        /// <summary>
        /// The add-in's assembly, used to find the dialog and O2JUtils by their full names.
        /// </summary>
        private static readonly Assembly Src = typeof(O2JSettings).Assembly;
        /// <summary>
        /// Expected messages are built from the add-in's own resource strings rather than literals,
        /// so they match whatever text the dialog formats.
        /// </summary>
        private static readonly ResourceManager Strings = new ResourceManager("outlook2jira.WinFormStrings", Src);
        private readonly JiraStandIn _jira;

        /// <summary>
        /// One Jira for every test in the class; only tests that leave its issues unchanged use it.
        /// </summary>
        public AddCommentTests(Jira94 fixture) { _jira = fixture.Jira; }

        [Fact]
        public void KeyFromSubjectFoundThenSearchWithFilterThenAddStopsAtLicence()
        {
            using (var d = new Dialogs())
            {
                Form f = Open(_jira, TestEnv.Mail("DEMO-1"));
                try
                {
                    // The key comes from the mail's subject and its issue is already listed once
                    // Open returns.
                    Assert.Equal("DEMO-1", TestEnv.Find<TextBox>(f, "textBoxIssueKey").Text);
                    Assert.Equal(new[] { "DEMO-1" }, Listed(f));
                    Assert.True(TestEnv.Find<Button>(f, "buttonAddComment").Visible);

                    TestEnv.Find<CheckBox>(f, "checkBoxDescription").Checked = true;
                    // With description searching on, "printer" matches two issues in this order;
                    // the status filter Open then keeps only DEMO-1.
                    Search(f, "printer");
                    Assert.Equal(new[] { "DEMO-2", "DEMO-1" }, Listed(f));
                    Select(TestEnv.Find<ListBox>(f, "listBoxStatus"), "Open");
                    Assert.Equal(new[] { "DEMO-1" }, Listed(f));

                    TestEnv.Find<Button>(f, "buttonAddComment").PerformClick();
                    Pump(300);
                    Assert.Equal("Error: " + string.Format(Strings.GetString("licenseInvalid"), "No licence is installed for this app."), d.All);
                    // DEMO-1 still has exactly one comment, so nothing was added after the licence
                    // check failed.
                    Assert.Single(TestEnv.Get(_jira, "issue/DEMO-1")["fields"]["comment"]["comments"]);
                }
                finally { f.Dispose(); }
            }
        }

        /// <summary>What buttonAddComment_Click does after the licence check: the comment with markup and mail reference,
        /// the checked attachments and the mail uploaded; only the last issue releases the attachment objects, which
        /// Mono's Marshal.ReleaseComObject refuses, so there the mail is not uploaded and the error is set.</summary>
        [Theory]
        [InlineData(2, false)]
        [InlineData(1, true)]
        public void BehindLicenceCheckEachSelectedIssueGetsCommentAndUploads(int issues, bool attachmentsOnly)
        {
            // A Jira of its own, because this test writes comments and attachments.
            using (var jira = new JiraStandIn())
            using (new Dialogs())
            {
                Form f = Open(jira, TestEnv.Mail("Toner"));
                try
                {
                    TestEnv.Find<CheckBox>(f, "checkBoxDescription").Checked = true;
                    Search(f, "second");
                    var list = TestEnv.Find<ListBox>(f, "listBoxIssues");
                    list.ClearSelected();
                    // Selects the first issues entries of the search result, e.g. 2 selects the
                    // two top rows.
                    for (int i = 0; i < issues; i++) list.SetSelected(i, true);
                    TestEnv.Find<CheckBox>(f, "checkBoxSelectAllAttachments").Checked = true;
                    TestEnv.Find<CheckBox>(f, "checkBoxAddMailAsAttachment").Checked = true;
                    TestEnv.Find<CheckBox>(f, "checkBoxAttachmentsOnly").Checked = attachmentsOnly;
                    // The dialog appends this suffix to uploaded attachment names, so the expected
                    // names are built with it.
                    string sfx = (string)HostTests.Field(f, "_attachmentSuffix");
                    string mailFile = (string)Utils("getFileNameOfMailAttachment", TestEnv.Mail("Toner"), 0);
                    // The markup is built with the same helper and the same inputs the dialog
                    // uses: the checked attachments, the dialog's attachment map and the
                    // description text.
                    string markup = (string)Utils("addMarkupForAttachments", TestEnv.Find<CheckedListBox>(f, "checkedListBoxAttachments"),
                        HostTests.Field(f, "_attachmentDictionary"), TestEnv.Find<RichTextBox>(f, "textBoxDescription").Text, sfx, 0);

                    var keys = list.SelectedItems.Cast<JiraIssue>().Select(x => x.Key).ToList();
                    foreach (string key in keys)
                    {
                        bool last = key == keys.Last();
                        // Reflection writes the out value back into args[3], which receives the
                        // error text.
                        var args = new object[] { key, markup, last, null };
                        var comment = (JiraComment)f.GetType().GetMethod("addComment", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, args);
                        // Only the last issue reports addingAttachmentFailed; the issues before it
                        // report an empty string.
                        Assert.Equal(last ? Strings.GetString("addingAttachmentFailed") : "", args[3]);

                        var issue = TestEnv.Get(jira, "issue/" + key)["fields"];
                        var bodies = issue["comment"]["comments"].Select(c => (string)c["body"]).ToList();
                        if (attachmentsOnly)
                        {
                            // With attachments only, no comment is created and the mail text
                            // appears in no comment body.
                            Assert.Null(comment);
                            Assert.DoesNotContain(bodies, b => b.Contains("Toner order"));
                        }
                        else
                        {
                            Assert.Equal(comment.Body, bodies.Last());
                            Assert.StartsWith("h3. Toner order for the second floor", comment.Body);
                            // An inline image is referenced as a thumbnail, and the other files
                            // are listed under "Outlook attachments:".
                            Assert.Contains("!logo" + sfx + ".png|thumbnail!", comment.Body);
                            Assert.Contains("Outlook attachments:" + Environment.NewLine + "[^invoice-2026-117" + sfx + ".pdf]" + Environment.NewLine + "[^" + mailFile + "]", comment.Body);
                        }
                        var files = issue["attachment"].Select(a => (string)a["filename"]).ToList();
                        var expected = new List<string> { "logo" + sfx + ".png", "invoice-2026-117" + sfx + ".pdf" };
                        // The mail file itself is uploaded only to the issues before the last;
                        // e.g. with 2 issues the first gets logo, invoice and mail, and the second
                        // only logo and invoice.
                        if (!last) expected.Add(mailFile);
                        // Both lists are sorted so that the upload order does not matter.
                        Assert.Equal(expected.OrderBy(x => x), files.OrderBy(x => x));
                    }
                }
                finally { f.Dispose(); }
            }
        }

        /// <summary>
        /// The letters in fields switch on Summary (S), Description (D) and Comment (C) searching;
        /// null leaves that filter unselected, and expected lists the keys in result order.
        /// </summary>
        [Theory]
        [InlineData("SD", null, null, null, "the", "SUP-1,DEMO-2,DEMO-1")]
        [InlineData("SD", "DEMO", "Open", "Bug", "the", "DEMO-1")]
        [InlineData("C", null, null, null, "facilit", "DEMO-1")]
        [InlineData("S", "SUP", null, null, "printer", "")]
        public void JqlOfEachFilterCombinationIsAnsweredByJira(string fields, string project, string status, string type, string text, string expected)
        {
            using (var d = new Dialogs())
            {
                Form f = Open(_jira, TestEnv.Mail("VPN"));
                try
                {
                    TestEnv.Find<CheckBox>(f, "checkBoxSummary").Checked = fields.Contains("S");
                    TestEnv.Find<CheckBox>(f, "checkBoxDescription").Checked = fields.Contains("D");
                    TestEnv.Find<CheckBox>(f, "checkBoxComment").Checked = fields.Contains("C");
                    TestEnv.Find<TextBox>(f, "textBoxSearchPattern").Text = text;
                    var projects = TestEnv.Find<ComboBox>(f, "comboBoxSelectProject");
                    // The project box starts on the entry whose value is "0" before any filter is
                    // applied.
                    Assert.Equal("0", projects.SelectedValue);
                    if (project != null) projects.SelectedIndex = projects.Items.Cast<Project>().ToList().FindIndex(p => p.Key == project);
                    if (status != null) Select(TestEnv.Find<ListBox>(f, "listBoxStatus"), status);
                    if (type != null) Select(TestEnv.Find<ListBox>(f, "listBoxissueTypes"), type);
                    Search(f, text);
                    Assert.Equal(expected, string.Join(",", Listed(f)));
                    // No dialog was shown, so the query built for this combination was accepted.
                    Assert.Empty(d.Shown);
                }
                finally { f.Dispose(); }
            }
        }

        /// <summary>
        /// The default pattern finds upper-case keys only; "[a-z]+" finds only demo-7; an empty
        /// custom pattern gives DEMO-1, the same as the default for that subject.
        /// </summary>
        [Theory]
        [InlineData(false, "[a-z]+", "RE: [DEMO-1] see SUP-12, demo-7", "DEMO-1,SUP-12")]
        [InlineData(true, "[a-z]+", "RE: [DEMO-1] see SUP-12, demo-7", "demo-7")]
        [InlineData(true, "", "RE: [DEMO-1] see demo-7", "DEMO-1")]
        public void IssueKeysFromSubjectByDefaultOrCustomPattern(bool useCustom, string pattern, string subject, string expected)
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            TestEnv.Settings.setUseCustomIssueKeyPattern(useCustom, 0);
            TestEnv.Settings.setCustomIssueKeyPattern(pattern, 0);
            // Profile 0 is the one the Settings calls above just configured.
            Assert.Equal(expected, string.Join(",", (List<string>)Utils("GetIssueKeyFromSubject", subject, null, 0)));
        }

        [Fact]
        public void UnknownKeyShowsSearchFailedOnlyWhenTypedNotFromSubject()
        {
            string box = TestEnv.Mailbox();
            // A fresh mailbox holding a mail whose subject key NOPE-5 is unknown to Jira.
            File.WriteAllText(Path.Combine(box, "04-unknown.eml"), "From: Bob <bob@customer.example>\r\nTo: support@example.com\r\n" +
                "Subject: RE: [NOPE-5] anything\r\nDate: Thu, 17 Dec 2026 10:00:00 +0100\r\n\r\nHello\r\n");
            var mail = new Microsoft.Office.Interop.Outlook.StubApplication(box).Session
                .GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox).Items
                .Cast<Microsoft.Office.Interop.Outlook.MailItem>().First(m => m.Subject.Contains("NOPE-5"));
            using (var d = new Dialogs())
            {
                Form f = Open(_jira, mail);
                try
                {
                    // A key taken from the subject fills the box without any error dialog, even
                    // though no such issue exists.
                    Assert.Equal("NOPE-5", TestEnv.Find<TextBox>(f, "textBoxIssueKey").Text);
                    Assert.Empty(d.Shown);
                    TestEnv.Find<TextBox>(f, "textBoxIssueKey").Text = "DEMO-99";
                    TestEnv.Find<Button>(f, "buttonIssueKey").PerformClick();
                    Pump(300);
                    // A typed key that is not found reports searchIssueByKeyFailed and leaves the
                    // list empty.
                    Assert.Equal("Error: " + string.Format(Strings.GetString("searchIssueByKeyFailed"), "DEMO-99"), d.All);
                    Assert.Empty(Listed(f));
                }
                finally { f.Dispose(); }
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AutoSearchDebouncedOrOffAndEmptySearchClearsList(bool autoSearchDisabled)
        {
            using (var d = new Dialogs())
            {
                Form f = Open(_jira, TestEnv.Mail("VPN"), autoSearchDisabled);
                try
                {
                    var pattern = TestEnv.Find<TextBox>(f, "textBoxSearchPattern");
                    // Two edits 300 ms apart; 350 ms after the second the list is still empty, and
                    // 400 ms after that it holds DEMO-1 when automatic search is on.
                    pattern.Text = "print";
                    Pump(300);
                    pattern.Text = "printer";
                    Pump(350);
                    Assert.Empty(Listed(f));
                    Pump(400);
                    // With automatic search off, the list stays empty until an explicit search is
                    // made.
                    if (autoSearchDisabled)
                    {
                        Assert.Empty(Listed(f));
                        Search(f, "printer");
                    }
                    Assert.Equal(new[] { "DEMO-1" }, Listed(f));

                    // A search text that is only a space clears the list and hides the Add button.
                    if (autoSearchDisabled) Search(f, " ");
                    else { pattern.Text = " "; Pump(800); }
                    Assert.Empty(Listed(f));
                    Assert.False(TestEnv.Find<Button>(f, "buttonAddComment").Visible);
                    Assert.Empty(d.Shown);
                }
                finally { f.Dispose(); }
            }
        }

        private static Form Open(JiraStandIn jira, Microsoft.Office.Interop.Outlook.MailItem mail, bool autoSearchDisabled = true)
        {
            TestEnv.Profiles();
            TestEnv.Profile(jira);
            TestEnv.Settings.setAutoSearchForIssuesForCommentsDisabled(autoSearchDisabled, 0);
            // The constructor takes the mail and profile index 0, and the 100 ms pump lets the
            // form's start-up handlers run.
            var f = (Form)Activator.CreateInstance(Src.GetType("outlook2jira.AddCommentDialog"), mail, 0);
            f.Show();
            Pump(100);
            return f;
        }

        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException if the method is ever overloaded.
        /// </summary>
        private static object Utils(string method, params object[] args) =>
            Src.GetType("outlook2jira.O2JUtils").GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        /// <summary>The search as the Return key in the search box starts it.</summary>
        private static void Search(Form f, string text)
        {
            TestEnv.Find<TextBox>(f, "textBoxSearchPattern").Text = text;
            // Calls the KeyDown handler directly with a null sender and the Return key.
            f.GetType().GetMethod("textBoxSearchPattern_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, new KeyEventArgs(Keys.Return) });
        }

        private static void Select(ListBox list, string name) =>
            list.SetSelected(list.Items.Cast<object>().ToList().FindIndex(x => list.GetItemText(x) == name), true);

        private static string[] Listed(Form f) => TestEnv.Find<ListBox>(f, "listBoxIssues").Items.Cast<JiraIssue>().Select(i => i.Key).ToArray();

        private static void Pump(int ms)
        {
            var sw = Stopwatch.StartNew();
            // Sleeps in 10 ms steps and keeps the UI thread handling messages, so the dialog's
            // timers and queued work can run.
            while (sw.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(10); }
        }
    }
}
