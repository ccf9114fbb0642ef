/*
 * Implements the add-in's settings dialog, with tabs for server profiles, logging, and proxy
 * options. Every profile action uses the grid's current row index as the index into the shared
 * settings' Servers list. Profile edits, connection-test results and proxy edits only set
 * isSettingDirty. Those changes are written by setProxySettings plus Save when the user switches
 * tabs or closes the form, and only after isProxySettingOk passes. The logging and debug
 * checkboxes are the exception: they save at once.
 */
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace outlook2jira {
    /// <summary>
    /// Modal form that reads and writes the O2JSettings instance held in _userProperties. Load
    /// fills the controls first, and the designer-wired event handlers then keep the settings, the
    /// dirty flag and the enabled state of the controls in step.
    /// </summary>
    public class ConfigProfiles : Form {
        /// <summary>
        /// Row to reselect after the grid is rebound. Only the Up and Down buttons change it, so
        /// after a delete the same index is reselected if it still exists.
        /// </summary>
        int lastSelectedProfile = 0;
        private O2JSettings _userProperties = O2JSettings.Settings;
        /// <summary>
        /// Looks up the localized texts shown in the message boxes by key, such as "deleteProfile"
        /// and "loginFailed".
        /// </summary>
        readonly ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Set by any change that is not yet persisted. It is checked on tab change and on close,
        /// where it triggers setProxySettings and Save.
        /// </summary>
        bool isSettingDirty = false;

        public ConfigProfiles() {
            InitializeComponent();
            checkBoxProxyNoLocal.CheckedChanged += new EventHandler(radioButton_setDirty);
        }

        /// <summary>
        /// The grid is filled first so that PopulateServerInfo finds a current row to show details
        /// for.
        /// </summary>
        private void ConfigProfiles_Load(object sender, EventArgs e) {
            PopulateDataGridView();
            PopulateServerInfo();
            PopulateGlobalAndProxySettings();
        }

        private void PopulateDataGridView() {
            // Clearing DataSource first forces the grid to rebuild its rows from the new list
            // instead of keeping the old binding.
            dataGridViewProfiles.DataSource = null; // reset before assigning it again
            // Projects each server to an anonymous object with only Name, so the grid shows a
            // single column. ToList is needed because DataGridView binds to an IList, not to a
            // lazy LINQ sequence.
            dataGridViewProfiles.DataSource = O2JSettings.Settings.Servers.Select(s => new {
                s.Name
            })
            .ToList();
            // Keeps the earlier selection only while it is in range. For example, with
            // lastSelectedProfile 2 and only 2 rows left, 2 > 2 is false and the grid keeps its
            // default current cell.
            if (dataGridViewProfiles.Rows.Count > lastSelectedProfile)
                dataGridViewProfiles.CurrentCell = dataGridViewProfiles.Rows[lastSelectedProfile].Cells[0];
        }
        
        private void PopulateServerInfo() {
            // Clearing and re-adding the six caption labels to column 0 removes the value labels
            // from the previous profile, which are disposed, before new ones are created.
            var valueLabels = tableLayoutPanel1.Controls.Cast<Control>().Where(c => tableLayoutPanel1.GetColumn(c) == 2).ToList();
            tableLayoutPanel1.Controls.Clear();
            valueLabels.ForEach(c => c.Dispose());
            tableLayoutPanel1.Controls.Add(labelJiraUrl, 0, 0);
            tableLayoutPanel1.Controls.Add(labelUsername, 0, 1);
            tableLayoutPanel1.Controls.Add(labelDeploymentType, 0, 2);
            tableLayoutPanel1.Controls.Add(labelServerVersion, 0, 3);
            tableLayoutPanel1.Controls.Add(labelOutlookIntegrationVersion, 0, 4);
            tableLayoutPanel1.Controls.Add(labelLicenseStatus, 0, 5);
            // Values are shown only when a row is selected and its index is still valid in
            // Servers. Otherwise only the captions remain.
            if (dataGridViewProfiles.SelectedRows.Count > 0 && _userProperties.Servers.Count > dataGridViewProfiles.CurrentRow.Index) {
                // Value labels go in column 2, beside the captions in column 0, one row per field
                // in the same order as the captions.
                tableLayoutPanel1.Controls.Add(new Label { Text = _userProperties.getJiraUrl(dataGridViewProfiles.CurrentRow.Index), AutoSize = true }, 2, 0);
                tableLayoutPanel1.Controls.Add(new Label { Text = _userProperties.getJiraUsername(dataGridViewProfiles.CurrentRow.Index), AutoSize = true }, 2, 1);
                tableLayoutPanel1.Controls.Add(new Label { Text = _userProperties.getJiraDeploymentType(dataGridViewProfiles.CurrentRow.Index), AutoSize = true }, 2, 2);
                tableLayoutPanel1.Controls.Add(new Label { Text = _userProperties.getJiraVersion(dataGridViewProfiles.CurrentRow.Index), AutoSize = true }, 2, 3);
                tableLayoutPanel1.Controls.Add(new Label { Text = _userProperties.getOutlookIntegrationAppVersion(dataGridViewProfiles.CurrentRow.Index), AutoSize = true }, 2, 4);
                tableLayoutPanel1.Controls.Add(new Label { Text = _userProperties.getLicenseInfo(dataGridViewProfiles.CurrentRow.Index), AutoSize = true }, 2, 5);
            }
        }

        private void PopulateGlobalAndProxySettings() {
            // The handlers of these checkboxes run when the loaded value differs from the current
            // state, so they write the same value back and Save.
            checkBoxLogging.Checked = _userProperties.isLogging();
            checkBoxDebug.Checked = _userProperties.isDebug();
            radioButtonProxyNone.Checked = _userProperties.isNoProxy();
            radioButtonProxySystem.Checked = _userProperties.isSystemProxy();
            // The custom option is not stored on its own. It is inferred when neither the no-proxy
            // flag nor the system-proxy flag is set.
            if (_userProperties.isNoProxy() == false && _userProperties.isSystemProxy() == false) {
                radioButtonProxyCustom.Checked = true;
            } else { 
                radioButtonProxyCustom.Checked = false;
            }
            textBoxProxyAddress.Text = _userProperties.getProxyAddress();
            textBoxProxyPort.Text = _userProperties.getProxyPort();
            checkBoxProxyNoLocal.Checked = _userProperties.isProxyNoLocal();
            checkBoxProxyAuth.Checked = _userProperties.isProxyAuth();
            textBoxProxyUser.Text = _userProperties.getProxyUsername();
            textBoxProxyPass.Text = _userProperties.getProxyPassword();
            // The auth controls depend on radioButtonProxyNone and the custom fields on
            // radioButtonProxyCustom, so both are set after the radio buttons are loaded.
            enableDisableProxyAuthControls();
            enableDisableProxyCustomControls();
            // Setting the radio buttons and text boxes above raised radioButton_setDirty, so the
            // flag is reset here. Otherwise merely loading the values would count as a change.
            isSettingDirty = false;
        }

        private void buttonNew_Click(object sender, EventArgs e) {
            // Without an index, ConfigLogin is given only PopulateDataGridView as a delegate,
            // which refreshes the grid.
            ConfigLogin login = new ConfigLogin(PopulateDataGridView);
            login.ShowDialog();
        }

        private void buttonEdit_Click(object sender, EventArgs e) {
            if (dataGridViewProfiles.SelectedRows.Count == 0) return;
            // Passes the selected row's index, the same index used for Servers, along with the
            // grid refresh delegate.
            ConfigLogin login = new ConfigLogin(dataGridViewProfiles.CurrentRow.Index, PopulateDataGridView);
            login.ShowDialog();
        }

        private void buttonDelete_Click(object sender, EventArgs e) {
            if (dataGridViewProfiles.SelectedRows.Count == 0) return;
            int currentIndex = dataGridViewProfiles.CurrentRow.Index;
            // Asks for confirmation with the profile's name in the message. Only "Yes" removes the
            // entry.
            if (MessageBox.Show(string.Format(_resMan.GetString("deleteProfile"), _userProperties.getProfileName(currentIndex)), _resMan.GetString("deleteProfileLabel"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                // Removal is in memory only. The dirty flag makes the next tab change or close
                // save it.
                _userProperties.Servers.RemoveAt(currentIndex);
                isSettingDirty = true;
                PopulateDataGridView();
            }
        }

        private void buttonSettings_Click(object sender, EventArgs e) {
            if (dataGridViewProfiles.SelectedRows.Count == 0) return;
            ConfigAdvanced advanced = new ConfigAdvanced(dataGridViewProfiles.CurrentRow.Index, PopulateDataGridView);
            // The dialog is shown only if its constructor left it undisposed.
            if (advanced.IsDisposed == false) {
                advanced.ShowDialog();
            }
        }

        private void buttonTestConnection_Click(object sender, EventArgs e) {
            if (dataGridViewProfiles.SelectedRows.Count == 0) return;
            // Login test first, then license lookup. Each one updates the stored values and the
            // detail panel on its own when something changed.
            TestConnection();
            GetLicenseInfo();
        }

        private void GetLicenseInfo() {
            IJiraRemoteClient client;
            int currentIndex = dataGridViewProfiles.CurrentRow.Index;
            try {
                // Cloud deployments get a different first constructor argument for the REST
                // client. An empty or missing deployment type falls back to the non-cloud
                // argument.
                if (!string.IsNullOrEmpty(_userProperties.getJiraDeploymentType(currentIndex)) && _userProperties.getJiraDeploymentType(currentIndex).Equals(Constants.DEPLOYMENT_TYPE_CLOUD)) {
                    client = new JiraRestClient("o2j_cloud", currentIndex);
                } else {
                    client = new JiraRestClient("o2j", currentIndex);
                }
                License license = client.GetLicenseInfo();
                // Values are written, and the dirty flag set, only when the version or license
                // text differs from what is stored. This avoids a needless save on an unchanged
                // result.
                if (!_userProperties.getOutlookIntegrationAppVersion(currentIndex).Equals(license.Version) ||
                    !_userProperties.getLicenseInfo(currentIndex).Equals(license.Info)) {
                    _userProperties.setOutlookIntegrationAppVersion(license.Version, currentIndex);
                    _userProperties.setLicenseInfo(license.Info, currentIndex);
                    isSettingDirty = true;
                    PopulateServerInfo();
                }
            } catch (Exception) {
                if (!_userProperties.getOutlookIntegrationAppVersion(currentIndex).Equals(Constants.APP_VERSION_NOT_AVAILABLE) ||
                    !_userProperties.getLicenseInfo(currentIndex).Equals(Constants.LICENSE_INFO_NO_LICENSE)) {
                    _userProperties.setOutlookIntegrationAppVersion(Constants.APP_VERSION_NOT_AVAILABLE, currentIndex);
                    _userProperties.setLicenseInfo(Constants.LICENSE_INFO_NO_LICENSE, currentIndex);
                    isSettingDirty = true;
                    PopulateServerInfo();
                }
            }
        }

        private void TestConnection() {
            if (dataGridViewProfiles.SelectedRows.Count == 0) return;
            JiraUser jiraUser = null;
            ServerInfo serverInfo = null;
            int currentIndex = dataGridViewProfiles.CurrentRow.Index;
            try {
                // The client is built from the profile's URL, so the test uses the stored URL and
                // not a saved session.
                IJiraRemoteClient client = new JiraRestClient(true, _userProperties.getJiraUrl(currentIndex));
                string credential;
                // Cloud profiles authenticate with the API token and skip the user lookup. Server
                // profiles use the password and fetch the user first, so that lookup can fail
                // before the server info call.
                if (_userProperties.isJiraCloud(currentIndex)) {
                    credential = _userProperties.getJiraApiToken(currentIndex);
                } else {
                    credential = _userProperties.getJiraPassword(currentIndex);
                    jiraUser = client.GetUser(_userProperties.getJiraUsername(currentIndex), credential, _userProperties.getJiraUrl(currentIndex));
                }
                serverInfo = client.GetServerInfo(_userProperties.getJiraUsername(currentIndex), credential, _userProperties.getJiraUrl(currentIndex));
            } catch (Exception ex) {
                // On failure serverInfo stays null, so the success branch below is skipped and the
                // stored version is left unchanged.
                MessageBox.Show(string.Format(_resMan.GetString("loginFailed"), _userProperties.getJiraUsername(currentIndex), ex.Message), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (serverInfo != null) {
                string message;
                if (_userProperties.isJiraCloud(currentIndex)) {
                    message = string.Format(_resMan.GetString("loginSuccessfulCloud"), _userProperties.getJiraUsername(currentIndex));
                } else {
                    // jiraUser comes from GetUser, which ran before GetServerInfo in the same try
                    // block, so on this branch it was fetched whenever serverInfo is set.
                    message = string.Format(_resMan.GetString("loginSuccessful"), jiraUser.DisplayName, jiraUser.EmailAddress);
                }
                // Only a changed server version is stored and redrawn. The success message is
                // shown in either case.
                if (!_userProperties.getJiraVersion(currentIndex).Equals(serverInfo.Version)) {
                    _userProperties.setJiraVersion(serverInfo.Version, currentIndex);
                    isSettingDirty = true;
                    PopulateServerInfo();
                }
                MessageBox.Show(message, _resMan.GetString("testConnection"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void buttonShowLogfile_Click(object sender, EventArgs e) {
            string filename = getLogFile();
            if (filename != null) {
                // Single quotes are removed for the existence check and for notepad, since the
                // evaluated path may be quoted.
                string path = Regex.Replace(filename, "'", "");
                if (File.Exists(path)) {
                    MessageBox.Show(filename);
                    Process.Start("notepad.exe", path);
                } else {
                    // Includes the path that was looked for, so the user can see where the log
                    // should have been.
                    MessageBox.Show(_resMan.GetString("showLogNoLogFileFound") + " " + filename, "Logging", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            } else {
                MessageBox.Show(_resMan.GetString("showLogNoConfigFound"), "Logging", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the path of the NLog target named "logfile". It returns null if there is no
        /// configuration or if that target is missing or is not a FileTarget. The layout text is
        /// evaluated into a path without a log event.
        /// </summary>
        private string getLogFile() {
            string logFile = null;
            var config = NLog.LogManager.Configuration;
            if (config != null) {
                var fileTarget = config.FindTargetByName("logfile") as NLog.Targets.FileTarget;
                if (fileTarget != null) {
                    logFile = NLog.Layouts.SimpleLayout.Evaluate(fileTarget.FileName.ToString());
                }
            }
            return logFile;
        }

        private void checkBoxLogging_CheckedChanged(object sender, EventArgs e) {
            // Logging and debug flags save immediately and do not use isSettingDirty.
            _userProperties.setLogging(checkBoxLogging.Checked);
            _userProperties.Save();
        }

        private void checkBoxDebug_CheckedChanged(object sender, EventArgs e) {
            _userProperties.setDebug(checkBoxDebug.Checked);
            _userProperties.Save();
        }

        private void dataGridViewProfiles_SelectionChanged(object sender, EventArgs e) {
            // show server details on selecting a new server profile
            PopulateServerInfo();
        }

        private void dataGridViewProfiles_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // open profile on double click
            buttonEdit_Click(sender, e);
        }

        /// <summary>
        /// Example: with A, B, C and C selected (row 2), swapping rows 1 and 2 gives A, C, B.
        /// lastSelectedProfile becomes 1, so C stays selected after the rebind.
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e) {
            if (dataGridViewProfiles.SelectedRows.Count == 0) return;
            IList<Server> servers = O2JSettings.Settings.Servers;
            int currentRow = dataGridViewProfiles.CurrentRow.Index;
            if (servers.Count > 1 && currentRow > 0) { // if there is only one server or the first one is selected, do nothing
                O2JUtils.SwapListValues(servers, currentRow - 1, currentRow);
                lastSelectedProfile = currentRow - 1;
                isSettingDirty = true;
                PopulateDataGridView();
            }
        }

        private void buttonDown_Click(object sender, EventArgs e) {
            if (dataGridViewProfiles.SelectedRows.Count == 0) return;
            IList<Server> servers = O2JSettings.Settings.Servers;
            int currentRow = dataGridViewProfiles.CurrentRow.Index;
            // Example: with A, B, C and A selected (row 0), swapping rows 0 and 1 gives B, A, C,
            // and row 1 stays selected.
            if (servers.Count > 1 && currentRow < servers.Count - 1) { // if there is only one server or the last one is selected, do nothing
                O2JUtils.SwapListValues(servers, currentRow, currentRow + 1);
                lastSelectedProfile = currentRow + 1;
                isSettingDirty = true;
                PopulateDataGridView();
            }
        }

        private void checkBoxProxyAuth_CheckedChanged(object sender, EventArgs e) {
            enableDisableProxyAuthControls();
            isSettingDirty = true;
        }

        private void enableDisableProxyAuthControls() {
            // The auth checkbox is disabled only for "no proxy". The user and password fields are
            // enabled only when auth is checked and a proxy is in use.
            checkBoxProxyAuth.Enabled = radioButtonProxyNone.Checked ? false : true;
            if (checkBoxProxyAuth.Checked && !radioButtonProxyNone.Checked) {
                textBoxProxyUser.Enabled = true;
                textBoxProxyPass.Enabled = true;
                labelProxyUser.Enabled = true;
                labelProxyPass.Enabled = true;
            } else {
                textBoxProxyUser.Enabled = false;
                textBoxProxyPass.Enabled = false;
                labelProxyUser.Enabled = false;
                labelProxyPass.Enabled = false;
            }
        }

        private void radioButtonProxyCustom_CheckedChanged(object sender, EventArgs e) {
            enableDisableProxyCustomControls();
            // The custom fields are updated first. The shared handler then re-evaluates the auth
            // controls and marks the settings dirty.
            radioButton_setDirty(sender, e);
        }

        private void enableDisableProxyCustomControls() {
            if (radioButtonProxyCustom.Checked) {
                textBoxProxyAddress.Enabled = true;
                textBoxProxyPort.Enabled = true;
                labelProxyAddress.Enabled = true;
                labelProxyPort.Enabled = true;
                checkBoxProxyNoLocal.Enabled = true;
            } else {
                textBoxProxyAddress.Enabled = false;
                textBoxProxyPort.Enabled = false;
                labelProxyAddress.Enabled = false;
                labelProxyPort.Enabled = false;
                checkBoxProxyNoLocal.Enabled = false;
            }
        }

        /// <summary>
        /// Shared by all proxy radio buttons and proxy text boxes. It re-evaluates the auth
        /// controls because selecting "no proxy" must disable them.
        /// </summary>
        private void radioButton_setDirty(object sender, EventArgs e) {
            enableDisableProxyAuthControls();
            isSettingDirty = true;
        }

        /// <summary>
        /// An invalid proxy setup cancels the tab switch, so the user stays on the proxy tab until
        /// it is fixed.
        /// </summary>
        private void tabControlProfiles_Selecting(object sender, TabControlCancelEventArgs e) {
            if (!isProxySettingOk()) {
                e.Cancel = true;
                return;
            }
            if (isSettingDirty) {
                // Proxy values are copied from the controls whenever anything is dirty, and Save
                // also persists profile changes made on the first tab.
                setProxySettings();
                _userProperties.Save();
                isSettingDirty = false;
            }
        }

        /// <summary>
        /// Validates only for the custom option. Address and port must be both empty or both
        /// filled, and a filled port must parse as an integer from 1 to 65535. For example, "8080"
        /// passes, while "0", "65536" or "abc" fail.
        /// </summary>
        private bool isProxySettingOk() {
            if (radioButtonProxyCustom.Checked) {
                if ((string.IsNullOrEmpty(textBoxProxyAddress.Text.Trim()) && !string.IsNullOrEmpty(textBoxProxyPort.Text.Trim())) ||
                    (!string.IsNullOrEmpty(textBoxProxyAddress.Text.Trim()) && string.IsNullOrEmpty(textBoxProxyPort.Text.Trim()))) {
                    MessageBox.Show(_resMan.GetString("proxyPortOrAddressMissing"), "Proxy", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!string.IsNullOrEmpty(textBoxProxyPort.Text.Trim())) {
                    int port;
                    if (!int.TryParse(textBoxProxyPort.Text.Trim(), out port) || port <= 0 || port > 65535) {
                        MessageBox.Show(_resMan.GetString("proxyPortHasToBeANumber"), "Proxy", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The custom choice is stored implicitly as both the no-proxy and system-proxy flags being
        /// false. Text values are stored trimmed.
        /// </summary>
        private void setProxySettings() {
            _userProperties.setNoProxy(radioButtonProxyNone.Checked);
            _userProperties.setSystemProxy(radioButtonProxySystem.Checked);
            _userProperties.setProxyAddress(textBoxProxyAddress.Text.Trim());
            _userProperties.setProxyPort(textBoxProxyPort.Text.Trim());
            _userProperties.setProxyNoLocal(checkBoxProxyNoLocal.Checked);
            _userProperties.setProxyAuth(checkBoxProxyAuth.Checked);
            _userProperties.setProxyUsername(textBoxProxyUser.Text.Trim());
            _userProperties.setProxyPassword(textBoxProxyPass.Text.Trim());
        }

        /// <summary>
        /// Same rule as the tab switch. Invalid input cancels the close, and dirty settings are
        /// saved before the form goes away.
        /// </summary>
        private void ConfigProfiles_FormClosing(object sender, FormClosingEventArgs e) {
            if (!isProxySettingOk()) {
                e.Cancel = true;
                return;
            }
            if (isSettingDirty) {
                setProxySettings();
                _userProperties.Save();
            }
        }

        /// <summary>
        /// Disposes the designer container, then lets the base Form dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out all controls, applies the localized resources and wires every event
        /// handler used above. The caption labels placed in tableLayoutPanel1 here are removed and
        /// re-added by PopulateServerInfo on each selection change.
        /// </summary>
        private void InitializeComponent() {
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigProfiles));
            dataGridViewProfiles = new DataGridView();
            tabControlProfiles = new TabControl();
            tabPageProfiles = new TabPage();
            tableLayoutPanel2 = new TableLayoutPanel();
            buttonDelete = new Button();
            buttonDown = new Button();
            buttonUp = new Button();
            buttonNew = new Button();
            flowLayoutPanel1 = new FlowLayoutPanel();
            buttonEdit = new Button();
            buttonSettings = new Button();
            buttonTestConnection = new Button();
            tableLayoutPanel1 = new TableLayoutPanel();
            labelJiraUrl = new Label();
            labelServerVersion = new Label();
            labelDeploymentType = new Label();
            labelOutlookIntegrationVersion = new Label();
            labelUsername = new Label();
            labelLicenseStatus = new Label();
            labelOutlookIntegrationVersionDyn = new Label();
            labelDeploymentTypeDyn = new Label();
            labelServerVersionDyn = new Label();
            tabPageGlobal = new TabPage();
            groupBoxLogging = new GroupBox();
            checkBoxDebug = new CheckBox();
            buttonShowLogfile = new Button();
            checkBoxLogging = new CheckBox();
            tabPageProxy = new TabPage();
            textBoxProxyPass = new TextBox();
            labelProxyPass = new Label();
            checkBoxProxyAuth = new CheckBox();
            textBoxProxyUser = new TextBox();
            labelProxyUser = new Label();
            groupBoxProxy = new GroupBox();
            checkBoxProxyNoLocal = new CheckBox();
            labelProxyPort = new Label();
            textBoxProxyPort = new TextBox();
            radioButtonProxyNone = new RadioButton();
            labelProxyAddress = new Label();
            radioButtonProxyCustom = new RadioButton();
            textBoxProxyAddress = new TextBox();
            radioButtonProxySystem = new RadioButton();
            ((ISupportInitialize)dataGridViewProfiles).BeginInit();
            tabControlProfiles.SuspendLayout();
            tabPageProfiles.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tabPageGlobal.SuspendLayout();
            groupBoxLogging.SuspendLayout();
            tabPageProxy.SuspendLayout();
            groupBoxProxy.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridViewProfiles
            // 
            dataGridViewProfiles.AllowDrop = true;
            dataGridViewProfiles.AllowUserToAddRows = false;
            dataGridViewProfiles.AllowUserToDeleteRows = false;
            dataGridViewProfiles.AllowUserToOrderColumns = true;
            dataGridViewProfiles.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewProfiles.BackgroundColor = SystemColors.Window;
            dataGridViewProfiles.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewProfiles.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = SystemColors.Control;
            columnHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            columnHeaderStyle.ForeColor = SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            dataGridViewProfiles.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            dataGridViewProfiles.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewProfiles.ColumnHeadersVisible = false;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dataGridViewProfiles.DefaultCellStyle = defaultCellStyle;
            resources.ApplyResources(dataGridViewProfiles, "dataGridViewProfiles");
            dataGridViewProfiles.MultiSelect = false;
            dataGridViewProfiles.Name = "dataGridViewProfiles";
            dataGridViewProfiles.RowHeadersVisible = false;
            dataGridViewProfiles.RowTemplate.Height = 39;
            dataGridViewProfiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewProfiles.CellDoubleClick += new DataGridViewCellEventHandler(dataGridViewProfiles_CellDoubleClick);
            dataGridViewProfiles.SelectionChanged += new EventHandler(dataGridViewProfiles_SelectionChanged);
            // 
            // tabControlProfiles
            // 
            tabControlProfiles.Controls.Add(tabPageProfiles);
            tabControlProfiles.Controls.Add(tabPageGlobal);
            tabControlProfiles.Controls.Add(tabPageProxy);
            resources.ApplyResources(tabControlProfiles, "tabControlProfiles");
            tabControlProfiles.Name = "tabControlProfiles";
            tabControlProfiles.SelectedIndex = 0;
            tabControlProfiles.Selecting += new TabControlCancelEventHandler(tabControlProfiles_Selecting);
            // 
            // tabPageProfiles
            // 
            tabPageProfiles.Controls.Add(tableLayoutPanel2);
            tabPageProfiles.Controls.Add(flowLayoutPanel1);
            tabPageProfiles.Controls.Add(tableLayoutPanel1);
            tabPageProfiles.Controls.Add(labelOutlookIntegrationVersionDyn);
            tabPageProfiles.Controls.Add(labelDeploymentTypeDyn);
            tabPageProfiles.Controls.Add(labelServerVersionDyn);
            tabPageProfiles.Controls.Add(dataGridViewProfiles);
            resources.ApplyResources(tabPageProfiles, "tabPageProfiles");
            tabPageProfiles.Name = "tabPageProfiles";
            tabPageProfiles.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(buttonDelete, 3, 0);
            tableLayoutPanel2.Controls.Add(buttonDown, 2, 0);
            tableLayoutPanel2.Controls.Add(buttonUp, 1, 0);
            tableLayoutPanel2.Controls.Add(buttonNew, 0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonDelete
            // 
            buttonDelete.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(buttonDelete, "buttonDelete");
            buttonDelete.Image = Properties.Resources.Trash_16x;
            buttonDelete.Name = "buttonDelete";
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += new EventHandler(buttonDelete_Click);
            // 
            // buttonDown
            // 
            buttonDown.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(buttonDown, "buttonDown");
            buttonDown.Image = Properties.Resources.Download_16x;
            buttonDown.Name = "buttonDown";
            buttonDown.UseVisualStyleBackColor = true;
            buttonDown.Click += new EventHandler(buttonDown_Click);
            // 
            // buttonUp
            // 
            buttonUp.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(buttonUp, "buttonUp");
            buttonUp.Image = Properties.Resources.Upload_16x;
            buttonUp.Name = "buttonUp";
            buttonUp.UseVisualStyleBackColor = true;
            buttonUp.Click += new EventHandler(buttonUp_Click);
            // 
            // buttonNew
            // 
            buttonNew.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(buttonNew, "buttonNew");
            buttonNew.Image = Properties.Resources.Add_16x;
            buttonNew.Name = "buttonNew";
            buttonNew.UseVisualStyleBackColor = true;
            buttonNew.Click += new EventHandler(buttonNew_Click);
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(buttonEdit);
            flowLayoutPanel1.Controls.Add(buttonSettings);
            flowLayoutPanel1.Controls.Add(buttonTestConnection);
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonEdit
            // 
            resources.ApplyResources(buttonEdit, "buttonEdit");
            buttonEdit.FlatAppearance.BorderSize = 0;
            buttonEdit.Image = Properties.Resources.Edit_16x;
            buttonEdit.Name = "buttonEdit";
            buttonEdit.UseVisualStyleBackColor = true;
            buttonEdit.Click += new EventHandler(buttonEdit_Click);
            // 
            // buttonSettings
            // 
            resources.ApplyResources(buttonSettings, "buttonSettings");
            buttonSettings.FlatAppearance.BorderSize = 0;
            buttonSettings.Image = Properties.Resources.SettingsOutline_16x;
            buttonSettings.Name = "buttonSettings";
            buttonSettings.UseVisualStyleBackColor = true;
            buttonSettings.Click += new EventHandler(buttonSettings_Click);
            // 
            // buttonTestConnection
            // 
            resources.ApplyResources(buttonTestConnection, "buttonTestConnection");
            buttonTestConnection.FlatAppearance.BorderSize = 0;
            buttonTestConnection.Image = Properties.Resources.Connect_16x;
            buttonTestConnection.Name = "buttonTestConnection";
            buttonTestConnection.UseVisualStyleBackColor = true;
            buttonTestConnection.Click += new EventHandler(buttonTestConnection_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelJiraUrl, 0, 0);
            tableLayoutPanel1.Controls.Add(labelServerVersion, 0, 3);
            tableLayoutPanel1.Controls.Add(labelDeploymentType, 0, 2);
            tableLayoutPanel1.Controls.Add(labelOutlookIntegrationVersion, 0, 4);
            tableLayoutPanel1.Controls.Add(labelUsername, 0, 1);
            tableLayoutPanel1.Controls.Add(labelLicenseStatus, 0, 5);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelJiraUrl
            // 
            resources.ApplyResources(labelJiraUrl, "labelJiraUrl");
            labelJiraUrl.Name = "labelJiraUrl";
            // 
            // labelServerVersion
            // 
            resources.ApplyResources(labelServerVersion, "labelServerVersion");
            labelServerVersion.Name = "labelServerVersion";
            // 
            // labelDeploymentType
            // 
            resources.ApplyResources(labelDeploymentType, "labelDeploymentType");
            labelDeploymentType.Name = "labelDeploymentType";
            // 
            // labelOutlookIntegrationVersion
            // 
            resources.ApplyResources(labelOutlookIntegrationVersion, "labelOutlookIntegrationVersion");
            labelOutlookIntegrationVersion.Name = "labelOutlookIntegrationVersion";
            // 
            // labelUsername
            // 
            resources.ApplyResources(labelUsername, "labelUsername");
            labelUsername.Name = "labelUsername";
            // 
            // labelLicenseStatus
            // 
            resources.ApplyResources(labelLicenseStatus, "labelLicenseStatus");
            labelLicenseStatus.Name = "labelLicenseStatus";
            // 
            // labelOutlookIntegrationVersionDyn
            // 
            resources.ApplyResources(labelOutlookIntegrationVersionDyn, "labelOutlookIntegrationVersionDyn");
            labelOutlookIntegrationVersionDyn.ForeColor = SystemColors.ControlDarkDark;
            labelOutlookIntegrationVersionDyn.Name = "labelOutlookIntegrationVersionDyn";
            // 
            // labelDeploymentTypeDyn
            // 
            resources.ApplyResources(labelDeploymentTypeDyn, "labelDeploymentTypeDyn");
            labelDeploymentTypeDyn.ForeColor = SystemColors.ControlDarkDark;
            labelDeploymentTypeDyn.Name = "labelDeploymentTypeDyn";
            // 
            // labelServerVersionDyn
            // 
            resources.ApplyResources(labelServerVersionDyn, "labelServerVersionDyn");
            labelServerVersionDyn.ForeColor = SystemColors.ControlDarkDark;
            labelServerVersionDyn.Name = "labelServerVersionDyn";
            // 
            // tabPageGlobal
            // 
            tabPageGlobal.Controls.Add(groupBoxLogging);
            resources.ApplyResources(tabPageGlobal, "tabPageGlobal");
            tabPageGlobal.Name = "tabPageGlobal";
            tabPageGlobal.UseVisualStyleBackColor = true;
            // 
            // groupBoxLogging
            // 
            groupBoxLogging.Controls.Add(checkBoxDebug);
            groupBoxLogging.Controls.Add(buttonShowLogfile);
            groupBoxLogging.Controls.Add(checkBoxLogging);
            resources.ApplyResources(groupBoxLogging, "groupBoxLogging");
            groupBoxLogging.Name = "groupBoxLogging";
            groupBoxLogging.TabStop = false;
            // 
            // checkBoxDebug
            // 
            resources.ApplyResources(checkBoxDebug, "checkBoxDebug");
            checkBoxDebug.Name = "checkBoxDebug";
            checkBoxDebug.UseVisualStyleBackColor = true;
            checkBoxDebug.CheckedChanged += new EventHandler(checkBoxDebug_CheckedChanged);
            // 
            // buttonShowLogfile
            // 
            resources.ApplyResources(buttonShowLogfile, "buttonShowLogfile");
            buttonShowLogfile.Name = "buttonShowLogfile";
            buttonShowLogfile.UseVisualStyleBackColor = true;
            buttonShowLogfile.Click += new EventHandler(buttonShowLogfile_Click);
            // 
            // checkBoxLogging
            // 
            resources.ApplyResources(checkBoxLogging, "checkBoxLogging");
            checkBoxLogging.Name = "checkBoxLogging";
            checkBoxLogging.UseVisualStyleBackColor = true;
            checkBoxLogging.CheckedChanged += new EventHandler(checkBoxLogging_CheckedChanged);
            // 
            // tabPageProxy
            // 
            tabPageProxy.Controls.Add(textBoxProxyPass);
            tabPageProxy.Controls.Add(labelProxyPass);
            tabPageProxy.Controls.Add(checkBoxProxyAuth);
            tabPageProxy.Controls.Add(textBoxProxyUser);
            tabPageProxy.Controls.Add(labelProxyUser);
            tabPageProxy.Controls.Add(groupBoxProxy);
            resources.ApplyResources(tabPageProxy, "tabPageProxy");
            tabPageProxy.Name = "tabPageProxy";
            tabPageProxy.UseVisualStyleBackColor = true;
            // 
            // textBoxProxyPass
            // 
            resources.ApplyResources(textBoxProxyPass, "textBoxProxyPass");
            textBoxProxyPass.Name = "textBoxProxyPass";
            textBoxProxyPass.UseSystemPasswordChar = true;
            textBoxProxyPass.TextChanged += new EventHandler(radioButton_setDirty);
            // 
            // labelProxyPass
            // 
            resources.ApplyResources(labelProxyPass, "labelProxyPass");
            labelProxyPass.Name = "labelProxyPass";
            // 
            // checkBoxProxyAuth
            // 
            resources.ApplyResources(checkBoxProxyAuth, "checkBoxProxyAuth");
            checkBoxProxyAuth.Name = "checkBoxProxyAuth";
            checkBoxProxyAuth.UseVisualStyleBackColor = true;
            checkBoxProxyAuth.CheckedChanged += new EventHandler(checkBoxProxyAuth_CheckedChanged);
            // 
            // textBoxProxyUser
            // 
            resources.ApplyResources(textBoxProxyUser, "textBoxProxyUser");
            textBoxProxyUser.Name = "textBoxProxyUser";
            textBoxProxyUser.TextChanged += new EventHandler(radioButton_setDirty);
            // 
            // labelProxyUser
            // 
            resources.ApplyResources(labelProxyUser, "labelProxyUser");
            labelProxyUser.Name = "labelProxyUser";
            // 
            // groupBoxProxy
            // 
            groupBoxProxy.Controls.Add(checkBoxProxyNoLocal);
            groupBoxProxy.Controls.Add(labelProxyPort);
            groupBoxProxy.Controls.Add(textBoxProxyPort);
            groupBoxProxy.Controls.Add(radioButtonProxyNone);
            groupBoxProxy.Controls.Add(labelProxyAddress);
            groupBoxProxy.Controls.Add(radioButtonProxyCustom);
            groupBoxProxy.Controls.Add(textBoxProxyAddress);
            groupBoxProxy.Controls.Add(radioButtonProxySystem);
            resources.ApplyResources(groupBoxProxy, "groupBoxProxy");
            groupBoxProxy.Name = "groupBoxProxy";
            groupBoxProxy.TabStop = false;
            // 
            // checkBoxProxyNoLocal
            // 
            resources.ApplyResources(checkBoxProxyNoLocal, "checkBoxProxyNoLocal");
            checkBoxProxyNoLocal.Name = "checkBoxProxyNoLocal";
            checkBoxProxyNoLocal.UseVisualStyleBackColor = true;
            // 
            // labelProxyPort
            // 
            resources.ApplyResources(labelProxyPort, "labelProxyPort");
            labelProxyPort.Name = "labelProxyPort";
            // 
            // textBoxProxyPort
            // 
            resources.ApplyResources(textBoxProxyPort, "textBoxProxyPort");
            textBoxProxyPort.Name = "textBoxProxyPort";
            textBoxProxyPort.TextChanged += new EventHandler(radioButton_setDirty);
            // 
            // radioButtonProxyNone
            // 
            resources.ApplyResources(radioButtonProxyNone, "radioButtonProxyNone");
            radioButtonProxyNone.Name = "radioButtonProxyNone";
            radioButtonProxyNone.TabStop = true;
            radioButtonProxyNone.UseVisualStyleBackColor = true;
            radioButtonProxyNone.CheckedChanged += new EventHandler(radioButton_setDirty);
            // 
            // labelProxyAddress
            // 
            resources.ApplyResources(labelProxyAddress, "labelProxyAddress");
            labelProxyAddress.Name = "labelProxyAddress";
            // 
            // radioButtonProxyCustom
            // 
            resources.ApplyResources(radioButtonProxyCustom, "radioButtonProxyCustom");
            radioButtonProxyCustom.Name = "radioButtonProxyCustom";
            radioButtonProxyCustom.TabStop = true;
            radioButtonProxyCustom.UseVisualStyleBackColor = true;
            radioButtonProxyCustom.CheckedChanged += new EventHandler(radioButtonProxyCustom_CheckedChanged);
            // 
            // textBoxProxyAddress
            // 
            resources.ApplyResources(textBoxProxyAddress, "textBoxProxyAddress");
            textBoxProxyAddress.Name = "textBoxProxyAddress";
            textBoxProxyAddress.TextChanged += new EventHandler(radioButton_setDirty);
            // 
            // radioButtonProxySystem
            // 
            resources.ApplyResources(radioButtonProxySystem, "radioButtonProxySystem");
            radioButtonProxySystem.Name = "radioButtonProxySystem";
            radioButtonProxySystem.TabStop = true;
            radioButtonProxySystem.UseVisualStyleBackColor = true;
            radioButtonProxySystem.CheckedChanged += new EventHandler(radioButton_setDirty);
            // 
            // ConfigProfiles
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(tabControlProfiles);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "ConfigProfiles";
            FormClosing += new FormClosingEventHandler(ConfigProfiles_FormClosing);
            Load += new EventHandler(ConfigProfiles_Load);
            ((ISupportInitialize)dataGridViewProfiles).EndInit();
            tabControlProfiles.ResumeLayout(false);
            tabPageProfiles.ResumeLayout(false);
            tabPageProfiles.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tabPageGlobal.ResumeLayout(false);
            groupBoxLogging.ResumeLayout(false);
            groupBoxLogging.PerformLayout();
            tabPageProxy.ResumeLayout(false);
            tabPageProxy.PerformLayout();
            groupBoxProxy.ResumeLayout(false);
            groupBoxProxy.PerformLayout();
            ResumeLayout(false);
        }

        private IContainer components = null;
        /// <summary>
        /// Single-column, single-select, full-row grid whose row index doubles as the index into
        /// Servers for every getter and setter.
        /// </summary>
        private DataGridView dataGridViewProfiles;
        private Button buttonNew;
        private Button buttonEdit;
        private Button buttonDelete;
        private Button buttonSettings;
        private TabControl tabControlProfiles;
        private TabPage tabPageProfiles;
        private TabPage tabPageGlobal;
        private Label labelOutlookIntegrationVersionDyn;
        private Label labelOutlookIntegrationVersion;
        private Label labelDeploymentTypeDyn;
        private Label labelServerVersionDyn;
        private Label labelDeploymentType;
        private Label labelServerVersion;
        private Button buttonTestConnection;
        private GroupBox groupBoxLogging;
        private CheckBox checkBoxDebug;
        private Button buttonShowLogfile;
        private CheckBox checkBoxLogging;
        /// <summary>
        /// Detail panel holding captions in column 0 and per-profile value labels in column 2. Its
        /// contents are rebuilt by PopulateServerInfo.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelJiraUrl;
        private Label labelUsername;
        private Button buttonDown;
        private Button buttonUp;
        private Label labelLicenseStatus;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TabPage tabPageProxy;
        private TextBox textBoxProxyPass;
        private Label labelProxyPass;
        private CheckBox checkBoxProxyAuth;
        private TextBox textBoxProxyUser;
        private Label labelProxyUser;
        private GroupBox groupBoxProxy;
        private CheckBox checkBoxProxyNoLocal;
        private Label labelProxyPort;
        private TextBox textBoxProxyPort;
        private RadioButton radioButtonProxyNone;
        private Label labelProxyAddress;
        private RadioButton radioButtonProxyCustom;
        private TextBox textBoxProxyAddress;
        private RadioButton radioButtonProxySystem;
    }
}
