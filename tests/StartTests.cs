/*
 * Tests the add-in's start-up the way a host drives it. It covers registration through the
 * OutlookHost process, and migration of a legacy settings item found in the mailbox folder into
 * one profile during AddinInitialize. It also checks which ribbon and context-menu controls are
 * shown for given profile counts, the profile menu and click routing, and the backstage About
 * button. The O2JSettings profiles are one static instance shared by every test, so each test
 * first clears them with TestEnv.Profiles and most clear them again on the way out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using outlook2jira.Settings;
using Xunit;
using Program = OutlookHost.Program;
using Application = System.Windows.Forms.Application;

namespace outlook2jira.Tests
{
    /// <summary>Register, start (legacy migration, ribbons per profile), About.</summary>
    public class StartTests : IClassFixture<Jira94>
    {
        private readonly JiraStandIn _jira;

        public StartTests(Jira94 fixture) { _jira = fixture.Jira; }

        /// <summary>As the host starts an add-in: HostApplication over a mailbox, then AddinInitialize.</summary>
        private static Outlook2Jira Start(string mailbox)
        {
            // HostApplication is set before AddinInitialize is raised, as the host does, so
            // start-up work sees the stub application over the given mailbox folder, such as the
            // legacy item the migration test places there.
            var addin = new Outlook2Jira { HostApplication = new StubApplication(mailbox) };
            addin.RaiseAddinInitialize();
            return addin;
        }

        /// <summary>
        /// Reads a non-public field of the add-in by name and casts it; a wrong T throws
        /// InvalidCastException.
        /// </summary>
        private static T Part<T>(Outlook2Jira addin, string field) => (T)HostTests.Field(addin, field);

        /// <summary>The add-in's field names of the controls the host shows.</summary>
        private static string Names(Outlook2Jira addin, IEnumerable<ADXRibbonComponent> shown) =>
            string.Join(",", shown.Select(c => typeof(Outlook2Jira).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => f.GetValue(addin) == c).Name.Replace("adxRibbon", "")));

        /// <summary>OutlookHost.exe as a process, e.g. /regserver dll.</summary>
        private static void RunHost(string args)
        {
            // The host must already be built for Debug/net48 under stubs, and it is run through
            // mono.
            string exe = Path.Combine(TestEnv.Repo, "stubs", "Host", "bin", "Debug", "net48", "OutlookHost.exe");
            // Standard error is redirected so that a non-zero exit code reports the host's own
            // error text as the assertion message.
            using (Process p = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {args}") { UseShellExecute = false, RedirectStandardError = true }))
            {
                // Standard error is read to the end before WaitForExit, so a full pipe buffer
                // cannot leave both processes waiting on each other.
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, error);
            }
        }

        [Fact]
        public void RegserverWritesKeyHostLoadsAddinUnregserverRemovesKey()
        {
            TestEnv.Profiles();
            // The CodeBase URI is turned into a local file path for the command line; the key is
            // the add-in's subkey under ADXAddinModule.AddinsKey in HKCU.
            string dll = new Uri(typeof(Outlook2Jira).Assembly.CodeBase).LocalPath, key = ADXAddinModule.AddinsKey + @"\o2jexpress.AddinModule";
            var app = new StubApplication(TestEnv.Mailbox());
            try
            {
                RunHost($"/regserver \"{dll}\"");
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
                {
                    Assert.Equal(3, k.GetValue("LoadBehavior"));
                    // LoadAddins, reading what /regserver wrote, must produce exactly one module,
                    // and it must be this add-in.
                    Assert.IsType<Outlook2Jira>(Assert.Single(Program.LoadAddins(app)));
                }
                RunHost($"/unregserver \"{dll}\"");
                // After /unregserver the subkey is gone, and LoadAddins finds nothing to load.
                Assert.Null(Registry.CurrentUser.OpenSubKey(key));
                Assert.Empty(Program.LoadAddins(app));
            }
            finally
            {
                // Runs in finally, so Program.Register(dll, false) is called even when an
                // assertion above fails.
                Program.Register(dll, false);
            }
        }

        [Fact]
        public void AddinInitializeMigratesLegacyStorageItemIntoOneNewProfile()
        {
            TestEnv.Profiles();
            // The legacy item is a file named outlook2jira.settings inside the copied mailbox
            // folder, one name|type|value line each.
            string mailbox = TestEnv.Mailbox(), item = Path.Combine(mailbox, "outlook2jira.settings");
            // legacy yes/no property and Server.Is..., alternately on and off
            string[] flags = {
                "headerInformation HeaderInformation", "displayConfirmation DisplayConfirmationOnCreate",
                "displayConfirmationComment DisplayConfirmationOnComment", "displayEmbeddedBrowser DisplayEmbeddedBrowser",
                "assignToUser AssignToAuthor", "useDefaultIssueType UseDefaultIssueType", "useDefaultIssueKeyPattern UseDefaultIssueKeyPattern",
                "useCustomIssueKeyPattern UseCustomIssueKeyPattern", "thumbnailAttribute UseThumbnailAttribute",
                "addTimestampToAttachmentFilename AddTimestampToAttachmentFilename", "preselectAttachments PreselectAttachments",
                "preselectAttachmentsImagesOnly PreselectAttachmentsImages", "preselectAttachmentsAllOther PreselectAttachmentsAllOther",
                "jemh JemhActivated", "addMailAsAttachment AddMailAsAttachment", "doNotAddDescription DoNotAddDescription",
                "disableWikify WikifyDisabled", "jiraCloud JiraCloud" };
            // projectMapping continues on lines starting with a space. "^.*@example\.com$ | DEMO"
            // must end up as pattern ^.*@example\.com$ and key DEMO, with the spaces trimmed. The
            // verbatim-free " ^.*@other\\.test$|OPS" holds a single backslash. Per the assertion
            // on mappings, " a|b|c" produces no mapping.
            var lines = new List<string> {
                "jiraUrl|olText|http://jira.example.test:8080", "jiraUsername|olText|jdoe", "jiraPassword|olText|legacy-pass",
                "defaultIssueType|olText|Task", "jemhDefaultProfileId|olText|7",
                @"projectMapping|olText|^.*@example\.com$ | DEMO", " ^.*@other\\.test$|OPS", " a|b|c" };
            // Even indexes are on and odd ones off: index 0 writes headerInformation|olYesNo|True,
            // index 1 writes displayConfirmation|olYesNo|False.
            for (int i = 0; i < flags.Length; i++)
                lines.Add(flags[i].Split(' ')[0] + "|olYesNo|" + (i % 2 == 0));
            File.WriteAllLines(item, lines);

            Start(mailbox);

            Server s = Assert.Single(TestEnv.Settings.Servers);
            // The migrated profile takes the legacy URL both as its name and as its URL.
            Assert.Equal("http://jira.example.test:8080 http://jira.example.test:8080", s.Name + " " + s.Url);
            // The stored Password field differs from the legacy text, while getJiraPassword(0)
            // returns the original, so the password is held in a transformed form.
            Assert.NotEqual("legacy-pass", s.Credentials.Password);
            Assert.Equal("legacy-pass", TestEnv.Settings.getJiraPassword(0));
            Assert.Equal("jdoe", TestEnv.Settings.getJiraUsername(0));
            Assert.Equal("Task 7", s.DefaultIssueType + " " + s.JemhDefaultProfileId);
            // The second word of each flag, prefixed with "Is", names the Server property that
            // must carry the flag's value.
            for (int i = 0; i < flags.Length; i++)
                Assert.True(i % 2 == 0 == (bool)typeof(Server).GetProperty("Is" + flags[i].Split(' ')[1]).GetValue(s), flags[i]);
            Assert.Equal(new[] { @"^.*@example\.com$=DEMO", @"^.*@other\.test$=OPS" }, s.RegExProjectMapping.Select(m => m.RegexPattern + "=" + m.ProjectKey));
            // The migration has also saved the settings file.
            Assert.Contains("http://jira.example.test:8080", File.ReadAllText(TestEnv.SettingsFile));
            // The legacy item is deleted once migrated.
            Assert.False(File.Exists(item));
            // Clears the migrated profile so it does not leak into later tests.
            TestEnv.Profiles();
        }

        [Fact]
        public void AddinInitializeWithoutStorageItemLeavesSettingsUntouched()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira);
            // Saves first so the settings file exists and can be compared byte for byte after
            // start-up.
            TestEnv.Settings.Save();
            string before = File.ReadAllText(TestEnv.SettingsFile), mailbox = TestEnv.Mailbox();

            Start(mailbox);

            Assert.Equal("Demo", Assert.Single(TestEnv.Settings.Servers).Name);
            // Without a legacy item, start-up must not rewrite the settings file at all.
            Assert.Equal(before, File.ReadAllText(TestEnv.SettingsFile));
            Assert.False(File.Exists(Path.Combine(mailbox, "outlook2jira.settings")));
            TestEnv.Profiles();
        }

        /// <summary>
        /// Worked case (2, 1): with two profiles, create and comment become dynamic menus. Only P0
        /// has JEMH, so forwarding stays a single button; with (2, 2) it becomes a menu too.
        /// </summary>
        [Theory]
        [InlineData(1, 0, "MenuSeparator1,ButtonContextCreateIssue,ButtonContextAddComment")]
        [InlineData(1, 1, "MenuSeparator1,ButtonContextCreateIssue,ButtonContextAddComment,ButtonContextForwardToJEMH")]
        [InlineData(2, 1, "MenuSeparator1,MenuDynamicCreateIssue,MenuDynamicAddComment,ButtonContextForwardToJEMH")]
        [InlineData(2, 2, "MenuSeparator1,MenuDynamicCreateIssue,MenuDynamicAddComment,MenuDynamicJemh")]
        public void RibbonShowsSingleButtonsForOneProfileMenusForTwoAndJemhOnlyWhereOn(int profiles, int jemhOn, string contextMenu)
        {
            TestEnv.Profiles();
            // The first jemhOn profiles get JEMH turned on and the rest off.
            for (int i = 0; i < profiles; i++)
                TestEnv.Profile(_jira, "P" + i).IsJemhActivated = i < jemhOn;
            Outlook2Jira addin = Start(TestEnv.Mailbox());
            var modules = new List<ADXAddinModule> { addin };

            // as the inbox window: the TabMail group first, then the list's context menu
            var tab = Program.Shown(Program.Parts<ADXRibbonTab>(modules).Where(t => t.IdMso == "TabMail").Single().Controls.OfType<ADXRibbonGroup>().Single().Controls);
            // The explorer's Forward-to-JEMH button in the TabMail group is shown only when at
            // least one profile has JEMH.
            Assert.Equal(jemhOn > 0, tab.Contains(Part<ADXRibbonButton>(addin, "adxRibbonButtonExplorerForwardJEMH")));
            // Compares field names in the order the host shows the controls.
            Assert.Equal(contextMenu, Names(addin, Program.Shown(Part<ADXRibbonContextMenu>(addin, "adxContextMenu").Controls)));
            TestEnv.Profiles();
        }

        [Fact]
        public void ProfileMenuListsProfilesAndOpensDialogForChosenOne()
        {
            TestEnv.Profiles();
            TestEnv.Profile(_jira, "First");
            TestEnv.Profile(_jira, "Second");
            Outlook2Jira addin = Start(TestEnv.Mailbox());
            // The mail comes from its own mailbox copy, found by "VPN" in its subject.
            MailItem mail = TestEnv.Mail("VPN");
            using (var dialogs = new Dialogs())
                try
                {
                    var menu = Part<ADXRibbonMenu>(addin, "adxRibbonMenuDynamicCreateIssue");
                    // the context menu of an open mail (Outlook.Mail.Read.ContextMenuReadOnlyMailText) has the Inspector as its context
                    ToolStripMenuItem item = Program.MenuItems(new[] { menu }, () => new StubInspector(mail)).Cast<ToolStripMenuItem>().Single();
                    var strip = new ContextMenuStrip();
                    strip.Items.Add(item);
                    // Shows the strip and opens the drop-down as a user would, before its items
                    // are read.
                    strip.Show(0, 0);
                    item.ShowDropDown();
                    Assert.Equal(new[] { "First", "Second" }, item.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                    // Each generated button's Tag is its profile's index.
                    Assert.Equal(new[] { 0, 1 }, menu.Controls.Cast<ADXRibbonButton>().Select(b => b.Tag));
                    // Clicking the second entry must open the create dialog for profile index 1.
                    item.DropDownItems[1].PerformClick();
                    strip.Dispose();
                    // Pumps pending messages so that the opened dialog appears in
                    // Application.OpenForms.
                    Application.DoEvents();

                    Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "CreateIssueDialog");
                    Assert.Equal(1, HostTests.Field(dialog, "_index"));
                    Assert.Same(mail, HostTests.Field(dialog, "_mailItem"));
                    // No message dialog may have been raised along the way.
                    Assert.Empty(dialogs.Shown);
                }
                finally
                {
                    // Closes the opened forms even when an assertion fails, so later tests do not
                    // find stray dialogs.
                    HostTests.CloseForms();
                    TestEnv.Profiles();
                }
        }

        /// <summary>A server profile without password is incomplete; a cloud profile needs the API token, not a password.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ClickOpensConfigProfilesForIncompleteProfileElseTheDialog(bool cloud)
        {
            TestEnv.Profiles();
            using (var jira = cloud ? new JiraStandIn("1001.0.0", "Cloud") : null)
            using (var dialogs = new Dialogs())
                try
                {
                    TestEnv.Profile(jira ?? _jira, cloud: cloud);
                    // Blanks the server profile's password to make it incomplete; the cloud
                    // profile already has an empty password but an API token.
                    if (!cloud) TestEnv.Settings.setJiraPassword("", 0);
                    Outlook2Jira addin = Start(TestEnv.Mailbox());
                    // Raises the click with an inspector over a "Toner" mail as its context.
                    Part<ADXRibbonButton>(addin, "adxRibbonButtonExplorerCreateIssueRead").RaiseClick(new StubInspector(TestEnv.Mail("Toner")));
                    Application.DoEvents();
                    // An incomplete profile opens ConfigProfiles instead of the create dialog, and
                    // a complete one the reverse.
                    Assert.Equal(!cloud, Application.OpenForms.Cast<Form>().Any(f => f is ConfigProfiles));
                    Assert.Equal(cloud, Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "CreateIssueDialog"));
                    Assert.Empty(dialogs.Shown);
                }
                finally
                {
                    HostTests.CloseForms();
                    TestEnv.Profiles();
                }
        }

        [Fact]
        public void BackstageAboutOpensAboutWithNameAndVersion()
        {
            TestEnv.Profiles();
            Outlook2Jira addin = Start(TestEnv.Mailbox());
            try
            {
                // The About button is raised with a null context.
                Part<ADXBackstageRegularButton>(addin, "adxBackstageRegularButtonAbout").RaiseClick(null);
                Application.DoEvents();
                AboutO2J about = Application.OpenForms.OfType<AboutO2J>().Single();
                AssemblyName name = typeof(Outlook2Jira).Assembly.GetName();
                Assert.Equal(name.Name, about.Controls.Find("labelName", true).Single().Text);
                // Uses Contains because the version label may hold more text than the version
                // number.
                Assert.Contains(name.Version.ToString(), about.Controls.Find("labelVersion", true).Single().Text);
            }
            finally
            {
                HostTests.CloseForms();
            }
        }
    }
}
