/*
 * Fetches the JEMH profiles for the server profile at index while the dialog is being built, lists
 * them, and forwards the given mail with the chosen profile's Id through
 * O2JUtils.forwardMailToJEMH. The list's selection enables or disables the Forward button. A
 * double-click on the list, the Forward button and Enter (AcceptButton) all run
 * buttonForward_Click, and Escape or Cancel closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using outlook2jira.RemoteClient;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace outlook2jira
{
    /// <summary>
    /// Lets the user choose the JEMH profile a mail is forwarded with, when the server profile has no default one.
    /// </summary>
    public class SelectJEMHProfile : Form
    {
        private readonly ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        private readonly Outlook.MailItem _mail;
        private readonly int _index;

        public List<JEMHProfile> _jemhProfiles;

        private Label labelSelectProfile;
        private ListBox listBoxJEMHProfiles;
        private Button buttonForward;
        private Button buttonCancel;

        public SelectJEMHProfile(Outlook.MailItem mail, int index)
        {
            _mail = mail;
            _index = index;
            InitializeComponent();

            try
            {
                // The request runs inside the constructor, so creating the form waits for it;
                // ToList materialises the result once, so later reads do not repeat the call.
                _jemhProfiles = new JiraRestClient("jemh", _index).GetJEMHProfiles().ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On any exception its message is shown and the form is disposed, which leaves
                // _jemhProfiles null.
                this.Dispose();
                return;
            }

            // An empty list leaves the form undisposed and Forward disabled, so only Cancel does
            // anything if the dialog is then shown.
            if (_jemhProfiles.Count == 0)
            {
                MessageBox.Show(_resMan.GetString("jemhNoProfilesFound"), "JEMH", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (JEMHProfile profile in _jemhProfiles)
            {
                listBoxJEMHProfiles.Items.Add(profile);
            }
            // Setting the index raises SelectedIndexChanged, which enables Forward.
            listBoxJEMHProfiles.SelectedIndex = 0;
        }

        private void listBoxJEMHProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonForward.Enabled = listBoxJEMHProfiles.SelectedItem != null;
        }

        private void buttonForward_Click(object sender, EventArgs e)
        {
            JEMHProfile profile = listBoxJEMHProfiles.SelectedItem as JEMHProfile;
            // A double-click on an empty list also reaches this handler with no selection.
            if (profile == null)
            {
                return;
            }
            // Hiding first keeps the dialog off screen while forwarding runs; the same _index the
            // profiles were read with is passed on.
            this.Hide();
            O2JUtils.forwardMailToJEMH(_mail, profile.Id.ToString(), _index);
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelSelectProfile = new Label();
            this.listBoxJEMHProfiles = new ListBox();
            this.buttonForward = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelSelectProfile
            // 
            this.labelSelectProfile.Location = new Point(12, 12);
            this.labelSelectProfile.Size = new Size(296, 20);
            this.labelSelectProfile.Name = "labelSelectProfile";
            this.labelSelectProfile.Text = _resMan.GetString("selectJEMHProfile");
            // 
            // listBoxJEMHProfiles
            // 
            this.listBoxJEMHProfiles.Location = new Point(12, 36);
            this.listBoxJEMHProfiles.Size = new Size(296, 134);
            this.listBoxJEMHProfiles.Name = "listBoxJEMHProfiles";
            this.listBoxJEMHProfiles.SelectedIndexChanged += new EventHandler(this.listBoxJEMHProfiles_SelectedIndexChanged);
            this.listBoxJEMHProfiles.DoubleClick += new EventHandler(this.buttonForward_Click);
            // 
            // buttonForward
            // 
            this.buttonForward.Enabled = false;
            this.buttonForward.Location = new Point(152, 182);
            this.buttonForward.Size = new Size(75, 25);
            this.buttonForward.Name = "buttonForward";
            this.buttonForward.Text = _resMan.GetString("forward");
            this.buttonForward.UseVisualStyleBackColor = true;
            this.buttonForward.Click += new EventHandler(this.buttonForward_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(233, 182);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = _resMan.GetString("cancel");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // SelectJEMHProfile
            // 
            this.AcceptButton = this.buttonForward;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(320, 219);
            this.Controls.Add(this.labelSelectProfile);
            this.Controls.Add(this.listBoxJEMHProfiles);
            this.Controls.Add(this.buttonForward);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "SelectJEMHProfile";
            this.Text = "JEMH";
            this.ResumeLayout(false);
        }
    }
}
