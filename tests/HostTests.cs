/*
 * Drives the add-in end to end through OutlookHost.Program: the test registers the add-in's
 * assembly, loads it against a StubApplication built from TestEnv's mailbox, and checks that the
 * loaded module holds that application and its initialised state. It then invokes the command-bar
 * click handlers by reflection, expecting each to fail inside GetMailItemFromContext. Finally it
 * opens a MessageWindow whose "Create Issue" button must bring up CreateIssueDialog for the chosen
 * mail. The finally block disposes the forms, unregisters and resets profiles whether or not the
 * asserts pass.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using Program = OutlookHost.Program;

namespace outlook2jira.Tests
{
    /// <summary>The start: the Outlook stand-in registers the add-in, loads it and drives it.</summary>
    public class HostTests
    {
        /// <summary>
        /// Reads a private instance field by exact name; GetField returns null for an unknown name,
        /// so a misspelt name shows up as a NullReferenceException rather than an assertion
        /// failure.
        /// </summary>
        internal static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>Disposes the add-in's forms; a dialog's Disposed handler ends in Marshal.ReleaseComObject, which Mono refuses for the stand-in's mail.</summary>
        internal static void CloseForms()
        {
            // The forms are copied with ToList first because disposing a form removes it from
            // Application.OpenForms, which would otherwise change the collection during the loop.
            foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                if (f.GetType().Assembly == typeof(Outlook2Jira).Assembly || f is OutlookHost.MessageWindow)
                    try { f.Dispose(); } catch (ArgumentException) { }
        }

        [Fact]
        public void HostRegistersLoadsAddinAndMessageWindowOpensCreateIssueDialog()
        {
            TestEnv.Profiles();
            // CodeBase is a file URI; LocalPath turns it into a plain file system path.
            string dll = new Uri(typeof(Outlook2Jira).Assembly.CodeBase).LocalPath;
            var app = new StubApplication(TestEnv.Mailbox());
            MailItem mail = app.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Items.Cast<MailItem>().First(m => m.Subject.Contains("Toner"));
            using (var jira = new JiraStandIn())
            using (var dialogs = new Dialogs())
                try
                {
                    TestEnv.Profile(jira);
                    Assert.Equal(0, Program.Register(dll, true));
                    var addin = Assert.IsType<Outlook2Jira>(Assert.Single(Program.LoadAddins(app)));
                    Assert.Same(app, addin.OutlookApp);
                    Assert.NotNull(Field(addin, "_userProperties"));   // set by AddinInitialize

                    // the Outlook 2007 command-bar buttons reach the explorer's mail, where Mono's ReleaseComObject stops (README)
                    foreach (var pair in new[] { ("CreateJiraIssue", "CreateIssue"), ("AddComment", "AddComment"), ("ForwardJEMH", "ForwardJEMH") })
                    {
                        var click = typeof(Outlook2Jira).GetMethod("adxCommandBarButton2007" + pair.Item1 + "_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                        var e = Assert.Throws<TargetInvocationException>(() => click.Invoke(addin, new[] { Field(addin, "adxCommandBarButtonContext2007" + pair.Item2) }));
                        Assert.Contains("GetMailItemFromContext", e.InnerException.StackTrace);
                    }

                    var window = new OutlookHost.MessageWindow(mail, new[] { (AddinExpress.MSO.ADXAddinModule)addin }.ToList());
                    window.Show();
                    // DoEvents lets the shown window, and after the click its handlers, finish
                    // their queued work before the next step looks at OpenForms.
                    System.Windows.Forms.Application.DoEvents();
                    Buttons(window).Single(b => b.Text == "Create Issue").PerformClick();
                    System.Windows.Forms.Application.DoEvents();

                    Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "CreateIssueDialog");
                    Assert.Same(mail, Field(dialog, "_mailItem"));
                    Assert.Equal(mail.Subject, dialog.Controls.Find("textBoxSubject", true).Single().Text);
                    Assert.Empty(dialogs.Shown);
                }
                finally
                {
                    CloseForms();
                    Program.Register(dll, false);
                    TestEnv.Profiles();
                }
        }

        /// <summary>The ribbon buttons the host shows in a window.</summary>
        internal static System.Collections.Generic.IEnumerable<Button> Buttons(Control window) =>
            window.Controls.OfType<FlowLayoutPanel>().SelectMany(r => r.Controls.OfType<GroupBox>()).SelectMany(g => g.Controls[0].Controls.OfType<Button>());
    }
}
