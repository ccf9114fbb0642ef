/*
 * Exercises CreateIssueDialog and the O2JUtils helpers it uses against the JiraStandIn server of
 * the Jira94 fixture. The dialog class is found by name in O2JUtils's assembly. Tests build a mail
 * with TestEnv.Mail, seed profile settings and open the dialog. Because the Create button stops at
 * the licence check, they then call the dialog's private creation steps directly. Created issues
 * and attachments are verified by reading them back from the server's REST resources through
 * TestEnv.Get. Theories test the static helpers for description markup, project preselection,
 * attachment preselection and attachment markup on their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace outlook2jira.Tests
{
    /// <summary>A Jira issue created from a mail through CreateIssueDialog, on the Jira stand-in.</summary>
    public class CreateIssueTests : IClassFixture<Jira94>
    {
        /// <summary>
        /// Broad enough to find public or private, instance or static members, so one lookup serves
        /// both the dialog's methods and O2JUtils's static ones.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private readonly JiraStandIn _jira;
        private static O2JSettings S => TestEnv.Settings;

        public CreateIssueTests(Jira94 fixture) { _jira = fixture.Jira; }

        /// <summary>
        /// Passing a Type calls a static method of that type with a null target, while passing an
        /// object calls a method of its runtime type. An overloaded name would make GetMethod throw
        /// AmbiguousMatchException.
        /// </summary>
        private static object Call(object target, string name, params object[] args) =>
            (target as Type ?? target.GetType()).GetMethod(name, Any).Invoke(target is Type ? null : target, args);

        /// <summary>
        /// Reads a field of the object's runtime type by name, public or not.
        /// </summary>
        private static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        /// <summary>
        /// Builds the dialog through its constructor taking the mail and profile index 0, found
        /// with the broad binding flags. One DoEvents lets the shown form process its pending
        /// messages.
        /// </summary>
        private static Form OpenDialog(Outlook.MailItem mail)
        {
            Type type = typeof(O2JUtils).Assembly.GetType("outlook2jira.CreateIssueDialog");
            var form = (Form)Activator.CreateInstance(type, Any, null, new object[] { mail, 0 }, null);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Counts DEMO issues through the server's search resource. The query is the URL-encoded
        /// JQL "project = DEMO", and total is the number of matches.
        /// </summary>
        private static int IssueCount(JiraStandIn jira) => TestEnv.Get(jira, "search?jql=project%20%3D%20DEMO").Value<int>("total");

        /// <summary>
        /// Maps sender, recipient, CC and date to the custom fields customfield_10100 to
        /// customfield_10103 for the given profile.
        /// </summary>
        private static void MapCustomFields(int i)
        {
            S.setCopyMailAddressToCFSender("customfield_10100", i);
            S.setCopyMailAddressToCFRecipient("customfield_10101", i);
            S.setCopyMailAddressToCFCc("customfield_10102", i);
            S.setCopyDateToCFDate("customfield_10103", i);
        }

        /// <summary>
        /// Opens the dialog on an HTML mail with all mappings and preselections on and checks the
        /// filled controls. It then runs the creation steps directly and reads the issue back to
        /// compare summary, description, assignee, custom fields, date and attachments.
        /// </summary>
        [Fact]
        public void IssueIsCreatedFromTheHtmlMail()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            MapCustomFields(0);
            S.setAssignToAuthor(true, 0);
            S.setUseDefaultIssueType(true, 0);
            S.setDefaultIssueType("10002", 0);
            S.setUseThumbnailAttribute(false, 0);
            S.setPreselectAttachments(true, 0);
            S.setPreselectAttachmentsImages(true, 0);
            S.setPreselectAttachmentsAllOther(true, 0);
            S.setAddMailAsAttachment(true, 0);
            S.setAddMailAsAttachmentMailFormat("HTML (.html)", 0);
            S.setAddMailAsAttachmentFileName("<subject>", 0);
            var mail = TestEnv.Mail("Toner order");

            using (var dialogs = new Dialogs())
            using (Form form = OpenDialog(mail))
            {
                var projects = TestEnv.Find<ComboBox>(form, "comboBoxSelectProject");
                // Projects come from the server in the order DEMO, SUP, and the first one, id
                // 10000, is selected.
                Assert.Equal(new[] { "DEMO", "SUP" }, ((IEnumerable)projects.DataSource).Cast<Project>().Select(p => p.Key));
                Assert.Equal("10000", projects.SelectedValue);
                var types = TestEnv.Find<ComboBox>(form, "comboBoxSelectIssueType");
                Assert.Equal(new[] { "Task", "Bug" }, ((IEnumerable)types.DataSource).Cast<IssueType>().Select(t => t.Name));
                Assert.Equal("10002", types.SelectedValue); // the profile's default issue type
                Assert.Equal("Toner order for the second floor", TestEnv.Find<TextBox>(form, "textBoxSubject").Text);
                // Attachment names get a suffix of an underscore, eight digits, an underscore and
                // four digits; logo.png therefore becomes logo plus suffix plus .png.
                string suffix = Field<string>(form, "_attachmentSuffix");
                Assert.Matches(@"^_\d{8}_\d{4}$", suffix);
                string logo = "logo" + suffix + ".png", invoice = "invoice-2026-117" + suffix + ".pdf";
                string description = TestEnv.Find<RichTextBox>(form, "textBoxDescription").Text;
                // With the thumbnail option off, inline images appear as !name! markup and the
                // bold text as *second floor*.
                Assert.Contains("!" + logo + "!", description);
                Assert.Contains("*second floor*", description);
                var attachments = TestEnv.Find<CheckedListBox>(form, "checkedListBoxAttachments");
                Assert.Equal(new[] { logo, invoice }, attachments.Items.Cast<string>());
                // Both attachments start checked: the logo as an image, the invoice as another
                // kind of file.
                Assert.Equal(2, attachments.CheckedItems.Count);

                // the header checkbox (taking the header away again needs Windows' RichTextBox, whose Text ends lines in \n; Mono's keeps \r\n)
                TestEnv.Find<CheckBox>(form, "checkBoxAddHeaderInformation").Checked = true;
                // Checking the header box puts the mail header in front of the description: a Date
                // line first, and CC entries as name and address pairs.
                var text = TestEnv.Find<RichTextBox>(form, "textBoxDescription");
                Assert.StartsWith("*Date:*", text.Text);
                Assert.Contains("*CC:*       Carol Clark (carol@example.com); dave@example.com (dave@example.com)", text.Text);
                // Restoring the saved text lets the next steps work on the description without the
                // header.
                text.Text = description;
                // A right click is simulated by invoking the protected OnMouseUp, after which the
                // box carries a context menu of exactly Cut, Copy and Paste.
                Call(text, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.Equal(new[] { "Cut", "Copy", "Paste" }, text.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text));

                // behind the licence check (which the stand-in's licence never passes): the steps of buttonCreateIssue_Click
                var fields = (IssueFields)Call(form, "prepareIssueFields", "10000", "10002");
                Assert.Contains("[^" + invoice + "]", fields.Description);
                Assert.Contains("[^Toner order for the second floor.html]", fields.Description);
                // CreateIssue runs on the dialog's own remote client, so the issue goes to the
                // server profile 0 points at.
                var issue = (JiraIssue)Call(Field<object>(form, "_remoteJiraClient"), "CreateIssue", "10000", "10002", fields);
                // Uploads the checked attachments to the new issue by its key.
                Call(form, "AddAttachmentsAfterIssueCreation", issue.Key);
                // Mono: ReleaseComObject in AddAttachmentsToIssue's finally throws after the upload, so the mail step is called here
                Call(typeof(O2JUtils), "AddMailAsAttachment", issue.Key, mail, 0);

                // Reads the created issue back from the server's issue resource to compare its
                // stored fields.
                var created = (JObject)TestEnv.Get(_jira, "issue/" + issue.Key)["fields"];
                Assert.Equal("Toner order for the second floor", (string)created["summary"]);
                Assert.Equal(fields.Description, (string)created["description"]);
                Assert.Equal(JiraStandIn.User, (string)created["assignee"]["name"]);
                Assert.Equal("support@example.com", (string)created["customfield_10101"]);
                // CC addresses are joined with a comma and a space, without their display names.
                Assert.Equal("carol@example.com, dave@example.com", (string)created["customfield_10102"]);
                // the mail's date in Jira's format, the same instant
                string date = (string)created["customfield_10103"];
                // Jira's date form has milliseconds and an offset without a colon; inserting ":"
                // before the last two characters, as in +0100 to +01:00, lets the zzz specifier
                // parse it.
                Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.000[+-]\d{4}$", date);
                // Equality of DateTimeOffset values compares the instant, so the assert holds
                // whatever offset the date was written with.
                Assert.Equal(new DateTimeOffset(2026, 12, 14, 9, 12, 33, TimeSpan.FromHours(1)),
                    DateTimeOffset.ParseExact(date.Insert(date.Length - 2, ":"), "yyyy-MM-dd'T'HH:mm:ss.fffzzz", CultureInfo.InvariantCulture));
                // The attachments are expected in this order: inline logo, invoice, then the saved
                // mail.
                Assert.Equal(new[] { logo, invoice, "Toner order for the second floor.html" },
                    created["attachment"].Select(a => (string)a["filename"]));

                // Creation leaves an O2JMessageBox whose link is the issue's browse URL. It is
                // closed so it does not outlive the test.
                var box = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "O2JMessageBox");
                Assert.Equal(_jira.Url + "/browse/" + issue.Key, Field<LinkLabel>(box, "linkLabelUrl").Text);
                box.Close();
            }
        }

        /// <summary>
        /// Clicking Create stops at the licence message and keeps the dialog open; the DEMO issue
        /// count before and after shows that nothing was created.
        /// </summary>
        [Fact]
        public void CreateClickEndsAtTheLicenceMessage()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            int before = IssueCount(_jira);
            using (var dialogs = new Dialogs())
            using (Form form = OpenDialog(TestEnv.Mail("Toner order")))
            {
                TestEnv.Find<Button>(form, "buttonCreateIssue").PerformClick();
                Application.DoEvents();
                Assert.Contains("Error: The licence of the Outlook integration app is not valid: No licence is installed for this app.", dialogs.Shown);
                Assert.True(form.Visible);
            }
            Assert.Equal(before, IssueCount(_jira));
        }

        /// <summary>
        /// Profile 1 points at a second server of the given version and deployment, while its
        /// stored values say 9.4.0 Server. Switching to it must refresh both and load its last
        /// project, its issue types and its description.
        /// </summary>
        [Theory]
        [InlineData("8.3.0", "Server")]
        [InlineData("1001.0.0", "Cloud")]
        public void SwitchedProfileLoadsFromCreateMetaBefore84AndOnCloud(string version, string deployment)
        {
            using (var jira = new JiraStandIn(version, deployment))
            using (var dialogs = new Dialogs())
            {
                TestEnv.Profiles();
                bool cloud = deployment == "Cloud";
                TestEnv.Profile(_jira, "Main");
                TestEnv.Profile(jira, "Other", cloud);
                // These stored values differ from the server's, so the asserts after the switch
                // show they were read from it.
                S.setJiraVersion("9.4.0", 1);
                S.setJiraDeploymentType(Constants.DEPLOYMENT_TYPE_SERVER, 1);
                S.setLastProjectId("10001", 1);
                S.setAssignToAuthor(true, 1);
                // Profile 0 adds no description, so the box starts empty; after switching to
                // profile 1 the subject appears in bold.
                S.setDoNotAddDescription(true, 0);
                MapCustomFields(1);
                using (Form form = OpenDialog(TestEnv.Mail("VPN access")))
                {
                    var profiles = TestEnv.Find<ComboBox>(form, "comboBoxSelectProfile");
                    Assert.Empty(TestEnv.Find<RichTextBox>(form, "textBoxDescription").Text);
                    profiles.SelectedIndex = 1;
                    // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
                    // the handler is invoked directly.
                    Call(form, "comboBoxSelectProfile_SelectionChangeCommitted", profiles, EventArgs.Empty);
                    Assert.Equal(version, S.getJiraVersion(1));
                    Assert.Equal(deployment, S.getJiraDeploymentType(1));
                    // Profile 1's stored last project id, 10001, decides the preselected project.
                    Assert.Equal("10001", TestEnv.Find<ComboBox>(form, "comboBoxSelectProject").SelectedValue);
                    var types = (IEnumerable)TestEnv.Find<ComboBox>(form, "comboBoxSelectIssueType").DataSource;
                    Assert.Equal(new[] { "Task" }, types.Cast<IssueType>().Select(t => t.Name));
                    Assert.Contains("*VPN access*", TestEnv.Find<RichTextBox>(form, "textBoxDescription").Text);

                    // Project and issue type 10001 on profile 1 raise no message and fill all four
                    // mapped custom fields. The assignee is set by account id on Cloud and by user
                    // name on Server.
                    var fields = (IssueFields)Call(form, "prepareIssueFields", "10001", "10001");
                    Assert.Empty(dialogs.Shown);
                    Assert.Equal(4, fields.CustomField.Count(f => f.Id.StartsWith("customfield_1010")));
                    Assert.Equal(cloud ? "5f8a1c2b3d4e5f6a7b8c9d0e" : JiraStandIn.User, cloud ? fields.Assignee.AccountId : fields.Assignee.Name);
                }
            }
        }

        /// <summary>
        /// Wiki conversion on with thumbnails gives !logo.png|thumbnail! and *second floor*.
        /// Conversion off without thumbnails gives !logo.png! and the plain sentence.
        /// </summary>
        [Theory]
        [InlineData(false, true, "!logo.png|thumbnail!", "*second floor*")]
        [InlineData(true, false, "!logo.png!", "the printer on the second floor:")]
        public void InlineImagesInTheDescriptionFollowTheWikifyAndThumbnailSwitches(bool wikifyDisabled, bool thumbnail, string image, string text)
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            S.setWikifyDisabled(wikifyDisabled, 0);
            S.setUseThumbnailAttribute(thumbnail, 0);
            // Built without the dialog for profile 0, so the image name here carries no suffix.
            string description = O2JUtils.generateDescription(false, TestEnv.Mail("Toner order"), "", false, 0);
            Assert.Contains(image, description);
            Assert.Contains(text, description);
            // the mail's external banner comes first and keeps no markup: the logo stays in its place
            Assert.True(description.IndexOf(image) > description.IndexOf(text));
            Assert.DoesNotContain("<", description);
            Assert.DoesNotContain("font-family", description);
            // The remaining checks apply only when conversion to wiki markup is on.
            if (wikifyDisabled) return;
            // the mail's HTML as wiki markup: heading, list, table, emphasis, entity and link
            Assert.Contains("h2. Order", description);
            // List items become "* " lines joined with \r\n, and a table header becomes ||Item||
            // with its rows below.
            Assert.Contains("* 3 x black toner\r\n* 1 x drum unit", description);
            Assert.Contains("||Item||\r\n|toner|", description);
            Assert.Contains("_attached_ & +booked+ in the [shop|http://shop.example.com/117].", description);
        }

        /// <summary>
        /// Patterns use * for any run and ? for one character, the rest matching literally. alice
        /// matches al?ce, allice has one character too many, and "exampleXcom" fails the literal
        /// dot. "customer.example.org" runs past the pattern's end, and xavier matches a mapping to
        /// an unknown project.
        /// </summary>
        [Theory]
        [InlineData("bob@customer.example", "10001")]
        [InlineData("alice@example.com", "10000")]
        [InlineData("allice@example.com", null)]
        [InlineData("alice@exampleXcom", null)]
        [InlineData("bob@customer.example.org", null)]
        [InlineData("xavier@example.com", null)]
        public void SenderMappingWithWildcardsPreselectsTheProject(string sender, string projectId)
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            S.setProjectMapping(new[]
            {
                new RegExProjectMapping { RegexPattern = "*@customer.example", ProjectKey = "SUP" },
                new RegExProjectMapping { RegexPattern = "al?ce@example.com", ProjectKey = "DEMO" },
                new RegExProjectMapping { RegexPattern = "x*@example.com", ProjectKey = "NOPE" },
            }, 0);
            // Only DEMO and SUP exist, so a mapping to NOPE yields null even when its pattern
            // matches.
            var projects = new List<Project> { new Project { Id = "10000", Key = "DEMO" }, new Project { Id = "10001", Key = "SUP" } };
            // The result is the project id, for example 10001 for SUP, not the key.
            Assert.Equal(projectId, O2JUtils.preselectProject(projects, sender, 0));
        }

        /// <summary>
        /// Columns are master switch, images, others, file name and expected state. a.PNG counts as
        /// an image despite the capitals, a file is checked only under its own kind, and with the
        /// master switch off nothing is checked.
        /// </summary>
        [Theory]
        [InlineData(true, true, true, "a.pdf", CheckState.Checked)]
        [InlineData(true, true, false, "a.PNG", CheckState.Checked)]
        [InlineData(true, true, false, "a.pdf", CheckState.Unchecked)]
        [InlineData(true, false, true, "a.jpg", CheckState.Unchecked)]
        [InlineData(true, false, true, "a.pdf", CheckState.Checked)]
        [InlineData(false, true, true, "a.gif", CheckState.Unchecked)]
        public void AttachmentsArePreselectedByKind(bool preselect, bool images, bool others, string file, CheckState expected)
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            S.setPreselectAttachments(preselect, 0);
            S.setPreselectAttachmentsImages(images, 0);
            S.setPreselectAttachmentsAllOther(others, 0);
            // The helper returns a CheckState boxed as object, which Assert.Equal compares with
            // the expected value.
            Assert.Equal(expected, Call(typeof(O2JUtils), "preselectAttachment", file, 0));
        }

        /// <summary>
        /// Two attachments named with the suffix _S. Images become !name! or !name|thumbnail! and
        /// other files [^name], each on its own line under an "Outlook attachments:" heading. An
        /// image already in the body is left out, and with nothing checked the markup is empty.
        /// </summary>
        [Theory]
        [InlineData(true, "", true, "!logo_S.png|thumbnail!|[^invoice-2026-117_S.pdf]")]
        [InlineData(false, "", true, "!logo_S.png!|[^invoice-2026-117_S.pdf]")]
        [InlineData(true, "see !logo_S.png|thumbnail! here", true, "[^invoice-2026-117_S.pdf]")]
        [InlineData(true, "", false, null)]
        public void CheckedAttachmentsGetMarkup(bool thumbnail, string body, bool check, string expected)
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            S.setUseThumbnailAttribute(thumbnail, 0);
            // The attachment dictionary is built from the mail's Attachments and later passed into
            // the markup step with the list.
            var attachments = Call(typeof(O2JUtils), "getFilledAttachmentDictionary", TestEnv.Mail("Toner order").Attachments);
            using (var list = new CheckedListBox())
            {
                list.Items.AddRange(new object[] { "logo_S.png", "invoice-2026-117_S.pdf" });
                var box = list;
                // The list goes in by ref, so a local copy is passed; the given flag decides
                // whether every item is checked.
                O2JUtils.checkAllItemOfCheckListBox(ref box, check);
                // Arguments are the list, the attachment dictionary, the current body, the suffix
                // "_S" and profile 0.
                string markup = (string)Call(typeof(O2JUtils), "addMarkupForAttachments", list, attachments, body, "_S", 0);
                string nl = Environment.NewLine;
                // The expected text turns each "|[" of the row into a newline before "[".
                // "!logo_S.png!|[^invoice-2026-117_S.pdf]" thus becomes two lines, preceded by two
                // newlines and the heading and followed by one newline.
                Assert.Equal(expected == null ? "" : nl + nl + "Outlook attachments:" + nl + expected.Replace("|[", nl + "[") + nl, markup);
            }
        }
    }
}
