/*
 * Form for creating or editing a Jira server profile: profile name, URL, username, password and,
 * for Jira Cloud, an API token. The constructor chosen sets the mode. With an index it loads that
 * profile from the shared O2JSettings instance, and Save writes changes back through index-based
 * setters; otherwise Save appends a new Server entry. Test connection keeps the returned
 * ServerInfo in _serverInfo, which Save then uses for the stored Jira version and deployment type.
 * A save that passes validation persists the settings, calls the owner's refresh callback and
 * closes the form.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using NLog;
using System.Resources;
using System.Reflection;
using outlook2jira.RemoteClient;

namespace outlook2jira
{
    public class ConfigLogin : Form
    {
        /// <summary>
        /// Callback from the owner that refreshes its profile list after a save; the parameterless
        /// constructor leaves it unset.
        /// </summary>
        private Action _updateDatagridView;
        /// <summary>
        /// Result of the last connection test. It is reset to null before each test, so a failed
        /// test leaves nothing stale for Save to store.
        /// </summary>
        private ServerInfo _serverInfo;

        private static Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());

        private static Settings.O2JSettings _userProperties = Settings.O2JSettings.Settings;
        private bool _debug = _userProperties.isDebug();

        /// <summary>
        /// -1 means a new profile is being created; any other value is the position of the profile
        /// being edited.
        /// </summary>
        private readonly int _index = -1;

        private System.ComponentModel.IContainer components;
        private Button button_testConnection;
        private TextBox textBoxPassword;
        private Label labelJiraUrl;
        private Label labelPassword;
        private TextBox textBoxJiraUrl;
        private TextBox textBoxUsername;
        private Label labelUsername;
        private Button buttonCancel;
        private Button buttonSave;
        private Label labelApiToken;
        private CheckBox checkBoxJiraCloud;
        private TextBox textBoxApiToken;
        private ToolTip toolTip1;
        private TextBox textBoxProfileName;
        private Label labelProfileName;
        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel1;

        public ConfigLogin()
        {
            InitializeComponent();
            CustomInitializeComponent();
        }

        public ConfigLogin(Action updateDatagridView)
        {
            InitializeComponent();
            CustomInitializeComponent();
            _updateDatagridView = updateDatagridView;

            // set baseUrl textfield with placeholder
            if(string.IsNullOrEmpty(textBoxJiraUrl.Text))
            {
                this.textBoxJiraUrl.ForeColor = System.Drawing.Color.Gray;
                this.textBoxJiraUrl.Text = "https://jira.server.com:8080";
            }
        }

        /// <summary>
        /// Fills the inputs before CustomInitializeComponent runs. Its checkbox test then sees the
        /// loaded Cloud flag, and its final disable of Save undoes the enabling caused by the
        /// designer-wired TextChanged handlers while the fields were filled.
        /// </summary>
        public ConfigLogin(int index, Action updateDatagridView)
        {
            InitializeComponent();
            _index = index;
            _updateDatagridView = updateDatagridView;

            // set existing profile values in inputfields
            textBoxProfileName.Text = _userProperties.getProfileName(_index);
            textBoxJiraUrl.Text = _userProperties.getJiraUrl(_index);
            textBoxUsername.Text = _userProperties.getJiraUsername(_index);
            textBoxPassword.Text = _userProperties.getJiraPassword(_index);
            textBoxApiToken.Text = _userProperties.getJiraApiToken(_index);
            checkBoxJiraCloud.Checked = _userProperties.isJiraCloud(_index);

            CustomInitializeComponent();
        }

        /// <summary>
        /// Shared setup that must run after the inputs have their initial values. The URL
        /// TextChanged handler is attached here rather than in InitializeComponent, so loading
        /// values does not route through the placeholder logic. Save always starts disabled.
        /// </summary>
        private void CustomInitializeComponent()
        {
            // disable ApiToken input for local version
            if (!checkBoxJiraCloud.Checked)
            {
                labelApiToken.Enabled = false;
                textBoxApiToken.Enabled = false;
            }
                      

            // Workaround: set cursor at the end of url input field
            this.textBoxJiraUrl.Select(this.textBoxJiraUrl.TextLength, 0);
            this.textBoxJiraUrl.TextChanged += new EventHandler(this.textBoxJiraUrl_TextChanged);

            this.buttonSave.Enabled = false;
        }

        /// <summary>
        /// Does nothing when the username is empty. Any exception from the REST client is shown as
        /// a login failure, leaves _serverInfo null and so suppresses the success message.
        /// </summary>
        private void button_testConnection_Click(object sender, EventArgs e)
        {
            // only test connection if username is not empty
            if (!string.IsNullOrEmpty(textBoxUsername.Text))
            {
                _serverInfo = null;
                JiraUser user = null;
                try
                {
                    IJiraRemoteClient restClient = new JiraRestClient(true, textBoxJiraUrl.Text);
                    string apiToken;
                    // Cloud authenticates with the API token. Server uses the password and also
                    // fetches the user record, whose display name and email the success message
                    // shows.
                    if (checkBoxJiraCloud.Checked)
                    {
                        apiToken = textBoxApiToken.Text;                        
                    }
                    else
                    {
                        apiToken = textBoxPassword.Text;
                        // Jira Cloud doesn't support the same API calls as Jira Local, because they removed the basic auth with username and password
                        // e.g. for Basic-Auth: use GetUsers (https://{server}/rest/api/2/user/search?username={username}#user-search
                        // e.g for Token-Auth: /user?accountId={accountId}
                        user = restClient.GetUser(textBoxUsername.Text, apiToken , textBoxJiraUrl.Text);
                    }

                    _serverInfo = restClient.GetServerInfo(textBoxUsername.Text, apiToken , textBoxJiraUrl.Text);
                    // Save becomes available only once the server info call returns without
                    // throwing.
                    buttonSave.Enabled = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(_resMan.GetString("loginFailed"), this.textBoxUsername.Text, ex.Message), _resMan.GetString("error"),  MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (_serverInfo != null)
                {
                    string message;
                    if(checkBoxJiraCloud.Checked)
                    {
                        message = string.Format(_resMan.GetString("loginSuccessfulCloud"), this.textBoxUsername.Text);
                    }
                    else
                    {
                        message = string.Format(_resMan.GetString("loginSuccessful"), user.DisplayName,
                                    user.EmailAddress);
                    }                    
                    MessageBox.Show(message, _resMan.GetString("testConnection"), MessageBoxButtons.OK, MessageBoxIcon.Information);    
                }
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            string jiraUrl = textBoxJiraUrl.Text;

            // check if last character is an "/"
            jiraUrl = jiraUrl.Trim();
            if (jiraUrl != "" && jiraUrl.EndsWith("/"))
            {
                jiraUrl = jiraUrl.Remove(jiraUrl.Length - 1, 1);
            }

            if (string.IsNullOrEmpty(textBoxProfileName.Text))
            {
                MessageBox.Show(_resMan.GetString("profileNameNeedToBeAdded"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (checkBoxJiraCloud.Checked && !string.IsNullOrEmpty(textBoxJiraUrl.Text) && !textBoxJiraUrl.Text.ToLower().StartsWith("https"))
            {
                MessageBox.Show(_resMan.GetString("useHttpsForJiraCloud"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!string.IsNullOrEmpty(textBoxJiraUrl.Text) && !textBoxJiraUrl.Text.ToLower().StartsWith("http"))
            {
                MessageBox.Show(_resMan.GetString("urlNeedsToStartWithHttp"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (checkBoxJiraCloud.Checked && string.IsNullOrEmpty(textBoxApiToken.Text))
            {
                MessageBox.Show(_resMan.GetString("apiTokenNeedToBeAdded"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // all settings valid
            // if connection successful store server information
            string jiraVersion = "";
            // Defaults to server. A test result takes precedence over the checkbox when one
            // exists.
            string jiraDeploymentType = Constants.DEPLOYMENT_TYPE_SERVER;
            if (_serverInfo != null)
            {
                jiraVersion = _serverInfo.Version;
                // _serverInfo.DeploymentType can has different values (e.g. "Server", "Dedicated", "OnDemand", "Cloud") for one JiraVersion
                // So save just Cloud or Server to ht Serverdeploymnt-Type
                jiraDeploymentType = _serverInfo.DeploymentType.ToLower().Contains("cloud") ? Constants.DEPLOYMENT_TYPE_CLOUD : Constants.DEPLOYMENT_TYPE_SERVER;
            } else
            {                
                jiraDeploymentType = checkBoxJiraCloud.Checked ? Constants.DEPLOYMENT_TYPE_CLOUD : Constants.DEPLOYMENT_TYPE_SERVER;
            }

            // The new-profile branch encodes the credentials as UTF-8 bytes, passes them through
            // TextUtils.Protect and stores them as Base64. An API token is stored only when Cloud
            // is checked; otherwise it stays an empty string.
            if (_index == -1)
            {
                // create new profile
                var username = Convert.ToBase64String(TextUtils.Protect(Encoding.UTF8.GetBytes(textBoxUsername.Text)));
                var password = Convert.ToBase64String(TextUtils.Protect(Encoding.UTF8.GetBytes(textBoxPassword.Text)));
                var apiToken = string.Empty;

                if(checkBoxJiraCloud.Checked)
                {
                    apiToken = Convert.ToBase64String(TextUtils.Protect(Encoding.UTF8.GetBytes(textBoxApiToken.Text)));
                }

                _userProperties.Servers.Add(new Settings.Server()
                {
                    Name = textBoxProfileName.Text,
                    Url = jiraUrl,
                    Credentials = new Settings.Credentials()
                    {
                        Username = username,
                        Password = password,
                        ApiToken = apiToken
                    },
                    IsJiraCloud = checkBoxJiraCloud.Checked,
                    JiraVersion = jiraVersion,
                    DeploymentType = jiraDeploymentType
                });

                _updateDatagridView.Invoke();
            }
            else
            {
                // edit existing profile
                _userProperties.setProfileName(textBoxProfileName.Text, _index);
                _userProperties.setJiraUrl(jiraUrl, _index);
                _userProperties.setJiraUsername(textBoxUsername.Text, _index);
                _userProperties.setJiraPassword(textBoxPassword.Text, _index);
                _userProperties.setJiraApiToken(textBoxApiToken.Text, _index);
                _userProperties.setJiraCloud(checkBoxJiraCloud.Checked, _index);
                _userProperties.setJiraVersion(jiraVersion, _index);
                _userProperties.setJiraDeploymentType(jiraDeploymentType, _index);
            }

            // Runs for both branches, so the settings are persisted before the owner refreshes and
            // the form closes.
            _userProperties.Save();
            _updateDatagridView.Invoke();
            closeWindow();
        }

        /// <summary>
        /// Shared by every editable input; any change re-enables Save, even without a new
        /// connection test.
        /// </summary>
        private void inputControls_TextChanged(object sender, EventArgs e)
        {
            this.buttonSave.Enabled = true;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            closeWindow();
        }

        private void closeWindow()
        {
            Close();
        }

        /// <summary>
        /// Gray text marks the placeholder URL. Clicking removes it and switches to normal black
        /// text; real input is never gray, so it is left alone.
        /// </summary>
        private void textBoxJiraUrl_Click(object sender, EventArgs e)
        {
            if (this.textBoxJiraUrl.ForeColor == System.Drawing.Color.Gray)
            {
                this.textBoxJiraUrl.Clear();
                this.textBoxJiraUrl.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Routes URL edits through the placeholder check and then the shared handler that enables
        /// Save.
        /// </summary>
        private void textBoxJiraUrl_TextChanged(object sender, EventArgs e)
        {
            textBoxJiraUrl_Click(sender, e);
            inputControls_TextChanged(sender, e);
        }

        /// <summary>
        /// Switches the form between Cloud and Server modes. Cloud enables the token box and shows
        /// the username label as a bold email-address prompt; Server reverses this. Toggling also
        /// enables Save.
        /// </summary>
        private void checkBoxJiraCloud_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxJiraCloud.Checked)
            {
                textBoxApiToken.Enabled = true;
                labelUsername.Text = _resMan.GetString("emailAddress");
                labelUsername.Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold);
                
            } else
            {
                textBoxApiToken.Enabled = false;
                labelUsername.Text = _resMan.GetString("username");
                labelUsername.Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Regular);
            }

            this.inputControls_TextChanged(sender, e);
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. Layout and text come from the form's resource file through
        /// ApplyResources, keyed by control name. The password, username, token and profile-name
        /// boxes feed inputControls_TextChanged. The URL box gets only its click handler here,
        /// because its TextChanged handler is attached later in CustomInitializeComponent. Layout
        /// is suspended while the panels are filled and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigLogin));
            this.textBoxPassword = new TextBox();
            this.labelJiraUrl = new Label();
            this.labelPassword = new Label();
            this.textBoxJiraUrl = new TextBox();
            this.textBoxUsername = new TextBox();
            this.labelUsername = new Label();
            this.buttonCancel = new Button();
            this.buttonSave = new Button();
            this.labelApiToken = new Label();
            this.checkBoxJiraCloud = new CheckBox();
            this.textBoxApiToken = new TextBox();
            this.toolTip1 = new ToolTip(this.components);
            this.textBoxProfileName = new TextBox();
            this.labelProfileName = new Label();
            this.button_testConnection = new Button();
            this.panel1 = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.toolTip1.SetToolTip(this.textBoxPassword, resources.GetString("textBoxPassword.ToolTip"));
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.TextChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // labelJiraUrl
            // 
            resources.ApplyResources(this.labelJiraUrl, "labelJiraUrl");
            this.labelJiraUrl.Name = "labelJiraUrl";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // textBoxJiraUrl
            // 
            resources.ApplyResources(this.textBoxJiraUrl, "textBoxJiraUrl");
            this.textBoxJiraUrl.Name = "textBoxJiraUrl";
            this.textBoxJiraUrl.Click += new EventHandler(this.textBoxJiraUrl_Click);
            // 
            // textBoxUsername
            // 
            resources.ApplyResources(this.textBoxUsername, "textBoxUsername");
            this.textBoxUsername.Name = "textBoxUsername";
            this.toolTip1.SetToolTip(this.textBoxUsername, resources.GetString("textBoxUsername.ToolTip"));
            this.textBoxUsername.TextChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // labelUsername
            // 
            resources.ApplyResources(this.labelUsername, "labelUsername");
            this.labelUsername.Name = "labelUsername";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.Image = Properties.Resources.Close_16x;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.Image = Properties.Resources.Save_16x;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // labelApiToken
            // 
            resources.ApplyResources(this.labelApiToken, "labelApiToken");
            this.labelApiToken.Name = "labelApiToken";
            // 
            // checkBoxJiraCloud
            // 
            resources.ApplyResources(this.checkBoxJiraCloud, "checkBoxJiraCloud");
            this.checkBoxJiraCloud.Name = "checkBoxJiraCloud";
            this.toolTip1.SetToolTip(this.checkBoxJiraCloud, resources.GetString("checkBoxJiraCloud.ToolTip"));
            this.checkBoxJiraCloud.UseVisualStyleBackColor = true;
            this.checkBoxJiraCloud.CheckedChanged += new EventHandler(this.checkBoxJiraCloud_CheckedChanged);
            // 
            // textBoxApiToken
            // 
            resources.ApplyResources(this.textBoxApiToken, "textBoxApiToken");
            this.textBoxApiToken.Name = "textBoxApiToken";
            this.toolTip1.SetToolTip(this.textBoxApiToken, resources.GetString("textBoxApiToken.ToolTip"));
            this.textBoxApiToken.UseSystemPasswordChar = true;
            this.textBoxApiToken.TextChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // textBoxProfileName
            // 
            resources.ApplyResources(this.textBoxProfileName, "textBoxProfileName");
            this.textBoxProfileName.Name = "textBoxProfileName";
            this.textBoxProfileName.TextChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // labelProfileName
            // 
            resources.ApplyResources(this.labelProfileName, "labelProfileName");
            this.labelProfileName.Name = "labelProfileName";
            // 
            // button_testConnection
            // 
            resources.ApplyResources(this.button_testConnection, "button_testConnection");
            this.button_testConnection.FlatAppearance.BorderSize = 0;
            this.button_testConnection.Image = Properties.Resources.Connect_16x;
            this.button_testConnection.Name = "button_testConnection";
            this.button_testConnection.UseVisualStyleBackColor = true;
            this.button_testConnection.Click += new EventHandler(this.button_testConnection_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_testConnection);
            this.panel1.Controls.Add(this.textBoxApiToken);
            this.panel1.Controls.Add(this.checkBoxJiraCloud);
            this.panel1.Controls.Add(this.labelApiToken);
            this.panel1.Controls.Add(this.textBoxPassword);
            this.panel1.Controls.Add(this.labelPassword);
            this.panel1.Controls.Add(this.textBoxUsername);
            this.panel1.Controls.Add(this.labelUsername);
            this.panel1.Controls.Add(this.textBoxJiraUrl);
            this.panel1.Controls.Add(this.labelJiraUrl);
            this.panel1.Controls.Add(this.textBoxProfileName);
            this.panel1.Controls.Add(this.labelProfileName);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonSave);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // ConfigLogin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ConfigLogin";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
