/*
 * Drives the ConfigAdvanced form for profile 0 through reflection on its private fields and
 * handlers. The tests check that advanced options load from O2JSettings, can be changed on the
 * form's tabs and are written back on save. Each test resets the profiles through TestEnv, points
 * profile 0 at the JiraStandIn server from the Jira94 fixture and seeds settings. It then opens
 * the form with Open, which shows it and pumps messages so its load code runs. A Dialogs instance
 * wraps each form and records the messages shown, read later through Shown and All. Save clicks
 * buttonSave: a successful save disposes the form, while a refused one leaves it open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using Xunit;

namespace outlook2jira.Tests
{
    /// <summary>The advanced settings of a profile in ConfigAdvanced, against the Jira stand-in.</summary>
    public class AdvancedTests : IClassFixture<Jira94>
    {
        /// <summary>
        /// The server shared by every test of this class through the class fixture; TestEnv.Profile
        /// receives it to set up profile 0.
        /// </summary>
        private readonly JiraStandIn _jira;

        public AdvancedTests(Jira94 fixture) { _jira = fixture.Jira; }

        /// <summary>
        /// The settings object the form reads and writes. Tests seed it before Open and read it
        /// back after Save, with index 0 naming the profile.
        /// </summary>
        private static O2JSettings S => TestEnv.Settings;

        /// <summary>
        /// Reads a non-public instance field of ConfigAdvanced by name, so designer controls can be
        /// reached without accessors. A wrong name makes GetField return null, and the call then
        /// throws NullReferenceException.
        /// </summary>
        private static T Get<T>(object form, string name) =>
            (T)typeof(ConfigAdvanced).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Invokes a non-public instance method of ConfigAdvanced. Exceptions raised inside it
        /// reach the test wrapped in TargetInvocationException.
        /// </summary>
        private static void Call(object form, string method, params object[] args) =>
            typeof(ConfigAdvanced).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        /// <summary>
        /// Five rounds of DoEvents with a 20 ms sleep, about 100 ms in all, let queued window
        /// messages run before the test reads the form.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(20); }
        }

        /// <summary>
        /// Designer check boxes are named checkBox plus a suffix, so Box(form, "Assign") reads the
        /// field checkBoxAssign.
        /// </summary>
        private static CheckBox Box(Form form, string name) => Get<CheckBox>(form, "checkBox" + name);

        /// <summary>
        /// Goes through the button's real Click handler, so the form's own validation and save code
        /// run.
        /// </summary>
        private static void Save(Form form) => Get<Button>(form, "buttonSave").PerformClick();

        /// <summary>
        /// Sets SelectedTab to the TabPage held in the named field; tests call it before working
        /// with controls on that page.
        /// </summary>
        private static void Tab(Form form, string tab) => Get<TabControl>(form, "tabControlAdvancedConfig").SelectedTab = Get<TabPage>(form, tab);

        /// <summary>
        /// Opens the form for profile 0 with an empty callback, shows it and pumps messages so its
        /// load-time work finishes. The caller owns the form and disposes it.
        /// </summary>
        private static ConfigAdvanced Open()
        {
            var form = new ConfigAdvanced(0, () => { });
            // Show rather than ShowDialog returns at once, so the test thread keeps control while
            // the form is up.
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// Seeds four options and checks the form shows them with Save disabled. It then changes
        /// options on several tabs and checks that Save closes the form without a message and that
        /// every change reached both the settings and the settings file.
        /// </summary>
        [Fact]
        public void ProfileOptionsAreLoadedChangedOnTheTabsAndSaved()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            // These four seeded values are what the first block of asserts expects to find on the
            // form.
            S.setHeaderInformation(true, 0);
            S.setUseDefaultIssueType(true, 0);
            S.setDefaultIssueType("10002", 0);
            S.setCopyMailAddressToCFSender("customfield_10100", 0);
            using (var d = new Dialogs())
            using (var form = Open())
            {
                Assert.True(Box(form, "HeaderInformation").Checked);
                Assert.Equal("10002", Get<ComboBox>(form, "comboBoxAllIssueTypes").SelectedValue);
                Assert.Equal("customfield_10100", Get<ComboBox>(form, "comboBoxCFMapSender").SelectedValue);
                // Nothing has been edited yet, so the save button starts disabled; it is expected
                // to be enabled after the edits below.
                Assert.False(Get<Button>(form, "buttonSave").Enabled);

                Box(form, "HeaderInformation").Checked = false;
                Box(form, "Assign").Checked = true;
                Get<ComboBox>(form, "comboBoxAllIssueTypes").SelectedValue = "10001";
                Get<ComboBox>(form, "comboBoxCFMapDateTime").SelectedValue = "customfield_10103";
                Box(form, "DisableAutoSearch").Checked = true;
                Box(form, "AddMailAsAttachment").Checked = true;
                Get<ComboBox>(form, "comboBoxMailAsAttachmentMailFormat").SelectedIndex = 1;
                // The format is read back as the combo's display text, so the later assert
                // compares the stored setting with whatever text sits at index 1.
                string format = Get<ComboBox>(form, "comboBoxMailAsAttachmentMailFormat").Text;
                Box(form, "DisableWikify").Checked = true;
                Box(form, "PreselectAttachments").Checked = false;
                // Unchecking PreselectAttachments disables the panel holding its sub-options, and
                // checking it again enables it.
                Assert.False(Get<Panel>(form, "panelPreselectAttachments").Enabled);
                Box(form, "PreselectAttachments").Checked = true;
                Assert.True(Get<Panel>(form, "panelPreselectAttachments").Enabled);
                Box(form, "PreselectAttachmentsAllOther").Checked = true;
                Assert.True(Get<Button>(form, "buttonSave").Enabled);
                Save(form);
                Pump();
                // A successful save disposes the form, and the empty Shown list means no message
                // was raised along the way.
                Assert.True(form.IsDisposed);
                Assert.Empty(d.Shown);

                Assert.False(S.isHeaderInformation(0));
                Assert.True(S.isAssignToAuthor(0));
                Assert.Equal("10001", S.getDefaultIssueType(0));
                // The sender mapping was not touched on the form, so the value seeded before Open
                // survives the save.
                Assert.Equal("customfield_10100", S.getCopyMailAddressToCFSender(0));
                Assert.Equal("customfield_10103", S.getCopyDateToCFDate(0));
                Assert.True(S.isAutoSearchForIssuesForCommentsDisabled(0));
                Assert.True(S.isAddMailAsAttachment(0));
                Assert.Equal(format, S.getAddMailAsAttachmentMailFormat(0));
                Assert.True(S.isWikifyDisabled(0));
                Assert.True(S.isPreselectAttachmentsAllOther(0));
                // The new date mapping must also be written to the settings file on disk, not only
                // held in memory.
                Assert.Contains("customfield_10103", File.ReadAllText(TestEnv.SettingsFile));
            }
        }

        /// <summary>
        /// Checks that the issue-type and custom-field combos are filled from the server's data,
        /// each led by a "0" entry. The issue-type combo is enabled only through its check box.
        /// </summary>
        [Fact]
        public void IssueTypesAndCustomFieldTargetsComeFromJira()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            using (var d = new Dialogs())
            using (var form = Open())
            {
                // Maps a combo's items to their ids. T is the item type the combo holds: IssueType
                // or Field.
                string[] Ids<T>(string combo, Func<T, string> id) => Get<ComboBox>(form, combo).Items.Cast<T>().Select(id).ToArray();
                // The "0" entry comes first, followed by the server's issue type ids in order.
                Assert.Equal(new[] { "0", "10001", "10002", "10003" }, Ids<IssueType>("comboBoxAllIssueTypes", t => t.Id));
                // The combo stays disabled until DefaultIssueType is checked.
                Assert.False(Get<ComboBox>(form, "comboBoxAllIssueTypes").Enabled);
                Box(form, "DefaultIssueType").Checked = true;
                Assert.True(Get<ComboBox>(form, "comboBoxAllIssueTypes").Enabled);
                // Sender, recipient and CC are each expected to offer the same three fields, while
                // the date target offers only customfield_10103.
                var strings = new[] { "0", "customfield_10100", "customfield_10101", "customfield_10102" };
                foreach (string combo in new[] { "comboBoxCFMapSender", "comboBoxCFMapRecipient", "comboBoxCFMapCC" })
                    Assert.Equal(strings, Ids<Field>(combo, f => f.Id));
                Assert.Equal(new[] { "0", "customfield_10103" }, Ids<Field>("comboBoxCFMapDateTime", f => f.Id));
                // each target has its own selection
                Get<ComboBox>(form, "comboBoxCFMapSender").SelectedValue = "customfield_10101";
                // Recipient stays at "0" after the sender changes, so the combos do not share one
                // selection.
                Assert.Equal("0", Get<ComboBox>(form, "comboBoxCFMapRecipient").SelectedValue);
                Assert.Empty(d.Shown);
            }
        }

        /// <summary>
        /// Each row gives a pattern, example text and the expected message. "[A-Z]+" on "Re:
        /// DEMO-12 and SUP-3" lists both keys, "SUP" finds none in "Re: DEMO-12", "[A-Z" is not a
        /// valid regex, and empty text asks for an example.
        /// </summary>
        [Theory]
        [InlineData("[A-Z]+", "Re: DEMO-12 and SUP-3", "Issue keys found: DEMO-12, SUP-3")]
        [InlineData("SUP", "Re: DEMO-12", "The pattern finds no issue key in the example text.")]
        [InlineData("[A-Z", "Re: DEMO-12", "The regular expression is not valid.")]
        [InlineData("[A-Z]+", "", "Please enter an example text to test the pattern.")]
        public void CustomIssueKeyPatternIsTestedOnTheExampleText(string pattern, string text, string expected)
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            using (var d = new Dialogs())
            using (var form = Open())
            {
                // The comment tab starts on the default issue-key pattern, with the test button
                // disabled until the custom pattern radio is chosen.
                Tab(form, "addCommentTab");
                Assert.True(Get<RadioButton>(form, "radioButtonCommentDefaultIssueKey").Checked);
                Assert.False(Get<Button>(form, "buttonTestRegex").Enabled);
                Get<RadioButton>(form, "radioButtonCommentCustomPattern").Checked = true;
                Assert.True(Get<TextBox>(form, "textBoxCommentCustomPattern").Enabled);
                Get<TextBox>(form, "textBoxCommentCustomPattern").Text = pattern;
                Get<TextBox>(form, "textBoxTestRegex").Text = text;
                Get<Button>(form, "buttonTestRegex").PerformClick();
                // One click shows exactly one message, whatever the outcome; its text is then
                // looked for in d.All.
                Assert.Single(d.Shown);
                Assert.Contains(expected, d.All);
            }
        }

        /// <summary>
        /// Save validates the custom pattern. "(DEMO" has an unclosed group, so the save is refused
        /// with a message, the form stays open and the setting is unchanged; the valid alternation
        /// "DEMO|SUP" then saves.
        /// </summary>
        [Fact]
        public void InvalidCustomPatternIsRefusedOnSave()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            using (var d = new Dialogs())
            using (var form = Open())
            {
                Get<RadioButton>(form, "radioButtonCommentCustomPattern").Checked = true;
                Get<TextBox>(form, "textBoxCommentCustomPattern").Text = "(DEMO";
                Save(form);
                Assert.Contains("Error: The regular expression is not valid.", d.All);
                Assert.False(form.IsDisposed);
                // Nothing is written on a refused save, so the custom-pattern flag keeps its
                // earlier false value.
                Assert.False(S.isUseCustomIssueKeyPattern(0));

                Get<TextBox>(form, "textBoxCommentCustomPattern").Text = "DEMO|SUP";
                Save(form);
                Assert.True(form.IsDisposed);
                Assert.True(S.isUseCustomIssueKeyPattern(0));
                // The custom and default pattern choices are stored as separate flags, and saving
                // the custom one clears the default.
                Assert.False(S.isUseDefaultIssueKeyPattern(0));
                Assert.Equal("DEMO|SUP", S.getCustomIssueKeyPattern(0));
            }
        }

        /// <summary>
        /// Seeds the JEMH default profile id "2". Checking the activation box enables the list,
        /// which shows the server's two profiles with the seeded one selected; picking the first
        /// entry saves id "1".
        /// </summary>
        [Fact]
        public void JemhActivationListsTheProfilesAndSavesTheChosenDefault()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            S.setJEMHDefaultProfileId("2", 0);
            using (var d = new Dialogs())
            using (var form = Open())
            {
                var list = Get<ListBox>(form, "listBoxJEMHProfiles");
                Box(form, "AcivateJEMH").Checked = true;
                Assert.True(list.Enabled);
                Assert.Equal(new[] { "Support mail", "Demo mail" }, list.Items.Cast<object>().Select(o => o.ToString()));
                // The selection follows the stored id, so "Demo mail" at index 1 carries id 2 in
                // the server's data, while "Support mail" at index 0 carries id 1.
                Assert.Equal("Demo mail", list.SelectedItem.ToString());
                list.SelectedIndex = 0;
                Save(form);
                Assert.Empty(d.Shown);
                Assert.True(S.isJEMHActivated(0));
                Assert.Equal("1", S.getJEMHDefaultProfileId(0));
            }
        }

        /// <summary>
        /// Covers two cases. With a server that has no JEMH profiles, checking the box shows a
        /// message and unchecks it again. With a Cloud profile, the JEMH tab shows a label, the box
        /// stays off and disabled, and saving turns a stored activation off.
        /// </summary>
        [Fact]
        public void JemhStaysOffWithoutProfilesAndOnCloud()
        {
            // A separate JiraStandIn built from data without JEMH profiles; it is disposed before
            // the Cloud part begins.
            using (var noJemh = new JiraStandIn(data: TestEnv.DataWithoutJemhProfiles()))
            using (var d = new Dialogs())
            {
                TestEnv.Profiles();
                TestEnv.Profile(noJemh);
                using (var form = Open())
                {
                    Box(form, "AcivateJEMH").Checked = true;
                    // Assert.Equal on All means this message is the only text recorded.
                    Assert.Equal("JEMH: No JEMH profiles were found on the Jira server.", d.All);
                    Assert.False(Box(form, "AcivateJEMH").Checked);
                    Assert.False(Get<ListBox>(form, "listBoxJEMHProfiles").Enabled);
                }
            }
            TestEnv.Profiles();
            // The third argument true marks the profile as Cloud; the activation seeded below must
            // still end up off.
            TestEnv.Profile(_jira, "Cloud", true);
            S.setJEMHActivated(true, 0);
            using (var d = new Dialogs())
            using (var form = Open())
            {
                Tab(form, "jemhTab");
                // Visible is true only while the label's tab page is shown, hence the tab switch
                // and pump before reading it.
                Pump();
                Assert.True(Get<Label>(form, "labelJemhNotForCloud").Visible);
                Assert.False(Box(form, "AcivateJEMH").Checked);
                Assert.False(Box(form, "AcivateJEMH").Enabled);
                Save(form);
                // Saving from a Cloud profile writes false over the true seeded before Open.
                Assert.False(S.isJEMHActivated(0));
            }
        }

        /// <summary>
        /// Loads three mappings, edits one, clears another with Delete and drags the third to the
        /// top. Only the two non-empty mappings are expected to be saved, in their new order.
        /// </summary>
        [Fact]
        public void ProjectMappingIsEditedClearedReorderedAndSaved()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            S.setProjectMapping(new[]
            {
                new RegExProjectMapping { ProjectKey = "DEMO", RegexPattern = "boss@example.com" },
                new RegExProjectMapping { ProjectKey = "TMP", RegexPattern = "tmp@*" },
                new RegExProjectMapping { ProjectKey = "SUP", RegexPattern = "*@example.com" },
            }, 0);
            using (var d = new Dialogs())
            using (var form = Open())
            {
                Tab(form, "projectMappingTab");
                Pump();
                var grid = Get<DataGridView>(form, "dgvProjectMapping");
                // Three mappings plus the grid's new-row placeholder give four rows.
                Assert.Equal(4, grid.Rows.Count);
                // edit
                grid.Rows[0].Cells[1].Value = "boss@*";
                // Changing a cell value counts as an edit and enables Save.
                Assert.True(Get<Button>(form, "buttonSave").Enabled);
                // Delete clears the selected cells
                grid.CurrentCell = grid.Rows[1].Cells[0];
                grid.Rows[1].Cells[1].Selected = true;
                // The key handler is called directly with a Delete key event.
                Call(form, "dgvProjectMapping_KeyDown", grid, new KeyEventArgs(Keys.Delete));
                // Delete empties the values but keeps the row, so TMP's row remains with empty
                // cells.
                Assert.Equal(new object[] { "", "" }, grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                // drag SUP onto the first row
                Point Center(int row) { var r = grid.GetCellDisplayRectangle(0, row, false); return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }
                // MouseDown takes grid client coordinates, here the centre of SUP's key cell,
                // while the drop point is converted to screen coordinates, which is what
                // DragEventArgs carries.
                Point from = Center(2), to = grid.PointToScreen(Center(0));
                Call(form, "dgvProjectMapping_MouseDown", grid, new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                // The drop carries no data object, so the test relies on the MouseDown call made
                // just before it.
                Call(form, "dgvProjectMapping_DragDrop", grid, new DragEventArgs(null, 0, to.X, to.Y, DragDropEffects.Move, DragDropEffects.Move));
                // SUP moves to the first row and the others shift down: DEMO, then the cleared
                // row.
                Assert.Equal(new[] { "SUP", "DEMO", "" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value));
                Save(form);
                Assert.Empty(d.Shown);
            }
            // Read after the form is gone. The cleared row is dropped on save, leaving SUP, then
            // DEMO with its edited pattern "boss@*".
            Assert.Equal(new[] { "SUP:*@example.com", "DEMO:boss@*" }, S.getProjectMapping(0).Select(m => m.ProjectKey + ":" + m.RegexPattern));
        }

        /// <summary>
        /// With the password emptied, the constructor itself reports incomplete connection
        /// settings, opens ConfigLogin and ends up disposed, so the form is never shown.
        /// </summary>
        [Fact]
        public void IncompleteConnectionSettingsShowTheirMessageAndOpenConfigLogin()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            S.setJiraPassword("", 0);
            var logins = new List<string>();
            // ConfigLogin opens inside the constructor. This WinForms timer closes every visible
            // ConfigLogin each 50 ms and records its URL, which can only happen while a message
            // loop is running within that call.
            using (var closer = new System.Windows.Forms.Timer { Interval = 50 })
            using (var d = new Dialogs())
            {
                closer.Tick += (s, e) =>
                {
                    foreach (var login in Application.OpenForms.OfType<ConfigLogin>().Where(f => f.Visible).ToList())
                    {
                        // textBoxJiraUrl is searched through all nested controls; its text shows
                        // which profile ConfigLogin was opened for.
                        logins.Add(login.Controls.Find("textBoxJiraUrl", true)[0].Text);
                        login.Close();
                    }
                };
                closer.Start();
                var form = new ConfigAdvanced(0, () => { });
                Assert.True(form.IsDisposed);
                // Exactly one ConfigLogin was seen, showing the server's URL.
                Assert.Equal(new[] { _jira.Url }, logins);
                Assert.StartsWith("Error: The connection settings of this profile are incomplete.", d.All);
            }
        }
    }
}
