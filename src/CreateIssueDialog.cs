/*
 * Builds a Windows Forms dialog that turns one Outlook mail item into a new Jira issue on the
 * server profile chosen by index. The constructor fills the profile list, loads projects from the
 * server through a Jira REST client, then copies the mail's subject, description and attachments
 * into the form. Choosing a project fills the issue types, and choosing another profile reloads
 * projects and form for that index. On create, the fields are built from the form and from
 * per-profile settings, then sent by REST call or handed to an embedded browser dialog when the
 * REST path is off or returns no issue. Attachments are uploaded only after a REST-created issue
 * has a key.
 */
using NLog;
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace outlook2jira
{
    internal class CreateIssueDialog : Form
    {

        static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared settings object; every getter and setter below takes _index to read or write the
        /// values of one configured server profile.
        /// </summary>
        static O2JSettings _userProperties = O2JSettings.Settings;
        /// <summary>
        /// The mail being turned into an issue; it is read throughout and released as a COM object
        /// when the create button finishes.
        /// </summary>
        readonly global::Microsoft.Office.Interop.Outlook.MailItem _mailItem;
        private readonly bool _logging;
        /// <summary>
        /// Filled in PopulateForm from the mail's attachments; later used to map the checked list
        /// entries back to attachments for markup and upload.
        /// </summary>
        private Dictionary<int, global::Microsoft.Office.Interop.Outlook.Attachment> _attachmentDictionary;
        private string _mailHeader;
        /// <summary>
        /// Set when a sender-address mapping picked the project; it then blocks both the
        /// last-project and the last-issue-type preselection.
        /// </summary>
        private bool _mappingFound;
        /// <summary>
        /// Index of the selected server profile; it is passed to the REST client, the license check
        /// and every settings call, and it changes when the user picks another profile.
        /// </summary>
        private int _index;
        /// <summary>
        /// Either empty or a timestamp such as "_20xx..._HHmm" built once per PopulateForm, so list
        /// names, description markup and uploads all share the same suffix.
        /// </summary>
        private string _attachmentSuffix;
        /// <summary>
        /// Only filled on the cloud or pre-8.4.0 path; getIssueTypeForProject reads issue types
        /// from it, so it must be set before the project combo box gets its data source.
        /// </summary>
        private CreateIssueMetaData _metaDataCloudAndServer7;
        private readonly System.Resources.ResourceManager _resMan = new System.Resources.ResourceManager("outlook2jira.WinFormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        private IJiraRemoteClient _remoteJiraClient;

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;
        private Label labelProfile;
        private ComboBox comboBoxSelectProfile;
        private SplitContainer splitContainerProfile;
        private Label labelSelectProject;
        private ComboBox comboBoxSelectProject;
        private Label labelSelectIssueType;
        private ComboBox comboBoxSelectIssueType;
        private CheckBox checkBoxAddHeaderInformation;
        private CheckBox checkBoxEmbeddedBrowser;
        private CheckBox checkBoxAssign;
        private Button buttonCancel;
        private Button buttonCreateIssue;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private CheckBox checkBoxAddMailAsAttachment;
        private CheckBox checkBoxSelectAllAttachments;
        private RichTextBox textBoxDescription;
        private Label labelAttachments;
        private CheckedListBox checkedListBoxAttachments;
        private Label labelSubject;
        private Label labelDescription;
        private TextBox textBoxSubject;
        private FlowLayoutPanel flowLayoutPanelOptions;
        private Label labelSeperatorLine;

        /// <summary>
        /// Order matters: the profile list and REST client must exist before projects load, and
        /// projects load before the form fields are filled.
        /// </summary>
        internal CreateIssueDialog(global::Microsoft.Office.Interop.Outlook.MailItem mail, int index)
        {

            _index = index;
            _mailItem = mail;
            _logging = _userProperties.isLogging();

            InitializeComponent();
            textBoxDescription.MouseUp += textBoxDescription_MouseUp;
            PopulateServer();

            LoadAndPreselectProjects();
            PopulateForm();

            //hide server chooser if less than two servers are configured
            if (_userProperties.Servers.Count < 2)
                splitContainerProfile.Panel1Collapsed = true;
        }



        /// <summary>
        /// Setting SelectedIndex from code does not raise SelectionChangeCommitted, so no reload
        /// happens here; that event fires only on a user choice.
        /// </summary>
        private void PopulateServer()
        {
            comboBoxSelectProfile.DataSource = _userProperties.Servers.ToList();
            comboBoxSelectProfile.DisplayMember = "Display";
            comboBoxSelectProfile.SelectedIndex = _index;
        }

        /// <summary>
        /// Fills options, subject, description and attachment list from the mail and the settings
        /// of the current profile; it runs again after a profile change.
        /// </summary>
        private void PopulateForm()
        {
            checkBoxAssign.Checked = _userProperties.isAssignToAuthor(_index);
            // Changing Checked here raises CheckedChanged, which stores _mailHeader when the box
            // turns on; the description set below then replaces whatever that handler wrote.
            checkBoxAddHeaderInformation.Checked = _userProperties.isHeaderInformation(_index);
            checkBoxEmbeddedBrowser.Checked = _userProperties.isDisplayEmbeddedBrowser(_index);
            checkBoxAddMailAsAttachment.Checked = _userProperties.isAddMailAsAttachment(_index);

            textBoxSubject.Text = _mailItem.Subject;

            // The suffix is fixed once here, so the description, list names and later uploads all
            // carry the same timestamp even if creation happens minutes later.
            _attachmentSuffix = _userProperties.isAddTimestampToAttachmentFilename(_index) ? DateTime.Now.ToString("_yyyyMMdd_HHmm") : string.Empty;

            if (!_userProperties.isDoNotAddDescription(_index))
                textBoxDescription.Text = O2JUtils.generateDescription(checkBoxAddHeaderInformation.Checked, _mailItem, _attachmentSuffix, false, _index);

            var attachments = _mailItem.Attachments;
            _attachmentDictionary = O2JUtils.getFilledAttachmentDictionary(attachments);

            // Cleared first because a profile switch calls this method again and would otherwise
            // add every attachment twice.
            checkedListBoxAttachments.Items.Clear();
            foreach (var kvp in _attachmentDictionary)
            {
                string item = O2JUtils.getAttachmentNameWithSuffix(kvp.Value.FileName, _attachmentSuffix);
                checkedListBoxAttachments.Items.Add(item, O2JUtils.preselectAttachment(item, _index));
            }
            textBoxDescription.SelectionStart = 0;
            ActiveControl = buttonCreateIssue;
        }

        /// <summary>
        /// Creates a new REST client for the current profile, refreshes the stored Jira version and
        /// deployment type, and fills the project combo box; any exception leaves the list empty
        /// and takes the no-projects branch.
        /// </summary>
        private void LoadAndPreselectProjects()
        {
            List<Project> projects = new List<Project>();

            try
            {
                _remoteJiraClient = new JiraRestClient(_index);
                // The stored version and type only change when the reported version differs from
                // the saved one; a deployment type containing "cloud" in any casing maps to the
                // cloud constant, anything else to server.
                var serverInfo = _remoteJiraClient.GetServerInfo();

                //if server or deploytype changed, update settings
                if (!_userProperties.getJiraVersion(_index).Equals(serverInfo.Version))
                {
                    _userProperties.setJiraVersion(serverInfo.Version, _index);
                    string jiraType = serverInfo.DeploymentType.ToLower().Contains("cloud") ? Constants.DEPLOYMENT_TYPE_CLOUD : Constants.DEPLOYMENT_TYPE_SERVER;
                    _userProperties.setJiraDeploymentType(jiraType, _index);
                    _userProperties.Save();
                }

                // Cloud servers and versions below 8.4.0 get projects and their issue types in one
                // call; newer servers list projects here and fetch issue types per project later.
                if ((_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD)) || (O2JUtils.IsVersion1SmallerThanVersion2(_userProperties.getJiraVersion(_index), "8.4.0")))
                {
                    _metaDataCloudAndServer7 = _remoteJiraClient.GetProjectsAndIssueTypesByCreateMeta();
                    projects = _metaDataCloudAndServer7.Projects;
                }
                else
                {
                    projects = _remoteJiraClient.GetAllVisibleProjects().ToList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (projects.Count > 0)
            {
                // DisplayMember and ValueMember are set before DataSource because binding raises
                // SelectedIndexChanged, whose handler reads SelectedValue as the project Id
                // string.
                comboBoxSelectProject.DisplayMember = "Display";
                comboBoxSelectProject.ValueMember = "Id";
                comboBoxSelectProject.DataSource = projects;

                //preselect project by email mapping
                string mappedProject = O2JUtils.preselectProject(projects, O2JUtils.GetSendersMailAddressFromMailitem(_mailItem), _index);
                if (mappedProject != null)
                {
                    comboBoxSelectProject.SelectedValue = mappedProject;
                    _mappingFound = true;
                }

                //preselect last project
                string lastProject = _userProperties.getLastProjectId(_index);
                if (!_mappingFound && !string.IsNullOrEmpty(lastProject) && projects.Any(obj => obj.Id.Equals(lastProject)))
                {
                    comboBoxSelectProject.SelectedValue = lastProject;
                }

                buttonCreateIssue.Visible = true;
            }
            else
            {
                // With no projects the create button is hidden and both combo boxes are unbound,
                // so the dialog can only be cancelled.
                MessageBox.Show(_resMan.GetString("noProjectsFound"), _resMan.GetString("error"),
                  MessageBoxButtons.OK, MessageBoxIcon.Error);

                buttonCreateIssue.Visible = false;
                comboBoxSelectProject.DataSource = null;
                comboBoxSelectIssueType.DataSource = null;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fires both when the user picks a project and when the data source is bound or the value
        /// is set from code, so issue types follow every project change.
        /// </summary>
        private void comboBoxSelectProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            string projectId = (string)comboBoxSelectProject.SelectedValue;
            getIssueTypeForProject(projectId);
        }

        /// <summary>
        /// Fills the issue-type combo box for one project, hiding subtask types, then preselects
        /// either the configured default type or, when defaults are off, the last used type.
        /// </summary>
        private void getIssueTypeForProject(string projectId)
        {

            if (!String.IsNullOrEmpty(projectId))
            {
                List<IssueType> issueTypes;

                if ((_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD)) || (O2JUtils.IsVersion1SmallerThanVersion2(_userProperties.getJiraVersion(_index), "8.4.0")))
                {
                    // Uses the create metadata kept from LoadAndPreselectProjects; First throws if
                    // the Id is missing from that list.
                    issueTypes = _metaDataCloudAndServer7.Projects.First(obj => obj.Id.Equals(projectId)).IssueTypes;
                }
                else
                {
                    issueTypes = _remoteJiraClient.GetCreateMetaIssuetypes(projectId).Values;
                }

                if (issueTypes.Count > 0)
                {
                    comboBoxSelectIssueType.DisplayMember = "Name";
                    comboBoxSelectIssueType.ValueMember = "Id";

                    //don't display subtask issue types
                    comboBoxSelectIssueType.DataSource = issueTypes.Where(x => x.Subtask == false).ToList();

                    //preselect default issuetype
                    if (_userProperties.isUseDefaultIssueType(_index))
                    {
                        string defaultIssueType = _userProperties.getDefaultIssueType(_index);
                        if (!string.IsNullOrEmpty(defaultIssueType) && issueTypes.Exists(obj => obj.Id.Equals(defaultIssueType)))
                        {
                            comboBoxSelectIssueType.SelectedValue = defaultIssueType;
                            return;
                        }
                    }
                    //preselect last used issuetype
                    else
                    {
                        string lastIssuetype = _userProperties.getLastIssuetypeId(_index);
                        if (!_mappingFound && !string.IsNullOrEmpty(lastIssuetype) && issueTypes.Any(obj => obj.Id.Equals(lastIssuetype)))
                        {
                            comboBoxSelectIssueType.SelectedValue = _userProperties.getLastIssuetypeId(_index);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is saved or sent unless the license check passes; the chosen project and issue
        /// type are stored as "last used" before creation, whether it then succeeds or not.
        /// </summary>
        private void buttonCreateIssue_Click(object sender, EventArgs e)
        {
            LicenseManager licManager = new LicenseManager(_index);
            if (!licManager.IsLicenseValid()) { return; }

            String projectId = (String)comboBoxSelectProject.SelectedValue;
            String issueTypeId = (String)comboBoxSelectIssueType.SelectedValue;

            _userProperties.setLastProjectId(projectId, _index);
            _userProperties.setLastIssuetypeId(issueTypeId, _index);
            _userProperties.Save();

            IssueFields issueFields = prepareIssueFields(projectId, issueTypeId);
            JiraIssue newIssue = null;

            //create issue via rest call
            if (!checkBoxEmbeddedBrowser.Checked)
            {
                try
                {
                    newIssue = _remoteJiraClient.CreateIssue(projectId, issueTypeId, issueFields);
                }
                catch (O2JJiraRestException ex)
                {
                    MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            //some data cannot be put into fields via
            //createIssue function, so we use an embedd create issue page
            //in a browser then
            if (newIssue != null)
            {
                AddAttachmentsAfterIssueCreation(newIssue.Key);
            }
            else
            {
                // The browser dialog is modal and disposed after it closes; it gets the prepared
                // fields and the assign flag to finish the issue itself.
                using (CreateIssueBrowser browser = new CreateIssueBrowser(_index, projectId, issueTypeId, issueFields, checkBoxAssign.Checked))
                {
                    browser.ShowDialog(this);
                    browser.BringToFront();
                }
            }
            // Runs on both paths, after which the dialog closes; _mailItem must not be touched
            // afterwards.
            Marshal.ReleaseComObject(_mailItem);
            Close();
        }

        /// <summary>
        /// Builds summary, description, optional assignee and mail-derived custom fields; if the
        /// field lookup fails, an error is shown and the fields so far are still returned.
        /// </summary>
        private IssueFields prepareIssueFields(string projectId, string issueTypeId)
        {
            IssueFields issueFields = new IssueFields();
            issueFields.Summary = textBoxSubject.Text;
            var attachmentMarkup = O2JUtils.addMarkupForAttachments(checkedListBoxAttachments, _attachmentDictionary, textBoxDescription.Text, _attachmentSuffix, _index);
            // Attachment markup is appended after the user's text, so whatever the user typed
            // stays first in the description.
            issueFields.Description = textBoxDescription.Text + attachmentMarkup;

            if (checkBoxAddMailAsAttachment.Checked)
            {
                string fileNameMailAttachment = O2JUtils.getFileNameOfMailAttachment(_mailItem, _index);
                // Replaces the "[^mail]" placeholder with the mail file's name, e.g. "[^mail]"
                // becomes "[^" + name + "]", then lets the helper add a reference for the delayed
                // mail upload.
                issueFields.Description = issueFields.Description.Replace("[^mail]", "[^" + fileNameMailAttachment + "]");
                //if mail attachment is greater than 100kb, we have to add a reference to the
                //mail attachment actually added with a delay
                issueFields.Description = O2JUtils.addReferenceToMailAttachment(issueFields.Description, checkedListBoxAttachments, fileNameMailAttachment);
            }

            try
            {
                List<string> allFieldsIds = new List<string>();

                //get all custom fields of selected project and issuetype
                if ((_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD)) || (O2JUtils.IsVersion1SmallerThanVersion2(_userProperties.getJiraVersion(_index), "8.4.0")))
                {
                    CreateIssueMetaData metaData = _remoteJiraClient.GetFieldsByCreateMeta(projectId, issueTypeId);
                    // The per-type metadata holds one project with one issue type, so the first of
                    // each carries the field map whose keys are the field Ids.
                    allFieldsIds = metaData.Projects.First().IssueTypes.First().Fields.Keys.ToList();
                }
                else
                {
                    allFieldsIds = _remoteJiraClient.GetCreateMetaFields(projectId, issueTypeId).Values.Select(x => x.FieldId).ToList();
                }

                if (checkBoxAssign.Checked && allFieldsIds.Contains("assignee"))
                {
                    prepareAssigneeField(issueFields);
                }

                //Customfield List
                List<CustomField> CFList = new List<CustomField>();

                //Mail Sender
                CFList = prepareCustomField(allFieldsIds, CFList,
                _userProperties.getCopyMailAddressToCFSender(_index),
                O2JUtils.GetSendersMailAddressFromMailitem(_mailItem)
                );

                //Mail Recipients
                List<KeyValuePair<string, string>> listRecipients = O2JUtils.GetSMTPAddressForRecipients(_mailItem, Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo);
                // Recipient addresses are joined as one string, e.g. two To addresses become "a@x,
                // b@y"; an empty list gives an empty string.
                string recipients = string.Join(", ", listRecipients.Select(kvp => kvp.Value));
                CFList = prepareCustomField(allFieldsIds, CFList,
                _userProperties.getCopyMailAddressToCFRecipient(_index),
                recipients
                );

                //Mail Cc's
                List<KeyValuePair<string, string>> listCCs = O2JUtils.GetSMTPAddressForRecipients(_mailItem, Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC);
                string CCs = string.Join(", ", listCCs.Select(kvp => kvp.Value));
                CFList = prepareCustomField(allFieldsIds, CFList,
                _userProperties.getCopyMailAddressToCFCc(_index),
                CCs);

                //Mail sent date
                CFList = prepareCustomField(allFieldsIds, CFList, _userProperties.getCopyDateToCFDate(_index),
                  getMailDateAsJiraCFDateFormat()
                );

                issueFields.CustomField = CFList;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return issueFields;
        }

        /// <summary>
        /// Cloud needs the accountId of the signed-in user, fetched by an extra REST call; server
        /// uses the username stored for this profile.
        /// </summary>
        private void prepareAssigneeField(IssueFields issueFields)
        {
            // if Jira is in cloud, assignee has to be set by accountId
            if (_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
            {
                String accountId = _remoteJiraClient.GetMyself().AccountId;
                issueFields.Assignee = new JiraUser(accountId);
            }
            else
            {
                issueFields.Assignee = new JiraUser(_userProperties.getJiraUsername(_index));
            }
        }

        /// <summary>
        /// Produces the received time with milliseconds and offset, then drops the colon of the
        /// offset: a suffix "+02:00" has its colon at Length - 3, so it becomes "+0200".
        /// </summary>
        private string getMailDateAsJiraCFDateFormat()
        {
            var dateString = _mailItem.ReceivedTime.ToString("yyyy-MM-ddTHH\\:mm\\:ss.fffzzz");
            return dateString.Remove(dateString.Length - 3, 1);
        }

        /// <summary>
        /// Adds one custom field only when a field Id is configured, is not "0" (used as "not
        /// mapped"), and belongs to the create fields; e.g. an Id missing from allFieldsIds is
        /// skipped silently. The same list is returned so calls can be chained.
        /// </summary>
        private List<CustomField> prepareCustomField(List<string> allFieldsIds, List<CustomField> cfList, string customField, string value)
        {
            if (!string.IsNullOrEmpty(customField) && !customField.Equals("0") && allFieldsIds.Contains(customField))
                cfList.Add(new CustomField(customField, value));
            return cfList;
        }

        /// <summary>
        /// Uploads the checked attachments and, if ticked, the mail itself to the new issue; any
        /// exception only marks the upload as failed, and the success message is shown either way
        /// when a key exists.
        /// </summary>
        public void AddAttachmentsAfterIssueCreation(string issueKey)
        {
            var isAddAttachmentSuccessful = false;
            if (!string.IsNullOrEmpty(issueKey))
            {
                //add email attachments
                try
                {
                    isAddAttachmentSuccessful = O2JUtils.AddAttachmentsToIssue(issueKey, checkedListBoxAttachments, _attachmentDictionary, _attachmentSuffix, true, _index);
                    if (checkBoxAddMailAsAttachment.Checked)
                        O2JUtils.AddMailAsAttachment(issueKey, _mailItem, _index);
                }
                catch (Exception)
                {
                    isAddAttachmentSuccessful = false;
                }
                displaySuccessfullyCreatedMessage(issueKey, isAddAttachmentSuccessful);
            }
        }

        private void displaySuccessfullyCreatedMessage(string issueKey, bool isAddAttachmentsSuccessful)
        {
            // The message is shown only when this setting returns false; the box is non-modal and
            // top-most, and points to the issue at the profile URL plus "/browse/" plus the key.
            if (!_userProperties.isDisplayConfirmationOnCreate(_index))
            {

                O2JMessageBox box;
                if (isAddAttachmentsSuccessful)
                {
                    box = new O2JMessageBox(_resMan.GetString("issueSuccessfullyCreated"), _resMan.GetString("issueCreated"),
                    (_userProperties.getJiraUrl(_index) + "/browse/" + issueKey));
                }
                else
                {
                    box = new O2JMessageBox(_resMan.GetString("issueSuccessfullyCreatedButAttachments"), _resMan.GetString("issueCreated"),
                    (_userProperties.getJiraUrl(_index) + "/browse/" + issueKey));
                }
                box.TopMost = true;
                box.Show();
            }
        }

        /// <summary>
        /// Adds the mail header in front of the description when ticked and removes it again when
        /// unticked; it does nothing when the profile leaves the description empty.
        /// </summary>
        private void checkBoxAddHeaderInformation_CheckedChanged(object sender, EventArgs e)
        {
            if (!_userProperties.isDoNotAddDescription(_index))
            {
                if (checkBoxAddHeaderInformation.Checked)
                {
                    _mailHeader = O2JUtils.getMailHeader(_mailItem);
                    textBoxDescription.Text = _mailHeader + textBoxDescription.Text;
                }
                else
                {

                    // Line breaks in the rich text box are widened to "\r\n" first so that a
                    // stored header using "\r\n" breaks can be found; note that this also changes
                    // line breaks in the user's text.
                    textBoxDescription.Text = textBoxDescription.Text.Replace("\n", "\r\n").Replace(_mailHeader, string.Empty);
                }
            }
        }

        #region contextmenu

        /// <summary>
        /// The menu is rebuilt and attached on each right mouse-up, so the items always use the
        /// current resource strings.
        /// </summary>
        private void textBoxDescription_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenu menu = new ContextMenu();
                MenuItem item;

                item = new MenuItem(_resMan.GetString("cut"));
                item.Click += CutAction;
                menu.MenuItems.Add(item);

                item = new MenuItem(_resMan.GetString("copy"));
                item.Click += CopyAction;
                menu.MenuItems.Add(item);

                item = new MenuItem(_resMan.GetString("paste"));
                item.Click += PasteAction;
                menu.MenuItems.Add(item);

                textBoxDescription.ContextMenu = menu;
            }
        }

        private void CutAction(Object sender, EventArgs e)
        {
            textBoxDescription.Cut();
        }

        private void CopyAction(Object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textBoxDescription.SelectedText))
                Clipboard.SetText(textBoxDescription.SelectedText);
        }

        /// <summary>
        /// Pasted text is appended to the end of the description, not inserted at the caret, and
        /// replaces no selection.
        /// </summary>
        private void PasteAction(Object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
                textBoxDescription.Text += Clipboard.GetText(TextDataFormat.Text).ToString();

        }
        #endregion


        private void checkBoxSelectAllAttachments_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the list by reference so the helper can tick or untick every entry to match
            // the select-all box.
            O2JUtils.checkAllItemOfCheckListBox(ref checkedListBoxAttachments, checkBoxSelectAllAttachments.Checked);
        }

        /// <summary>
        /// A user's profile choice moves _index and reloads projects, issue types and all form
        /// fields with that profile's client and settings.
        /// </summary>
        private void comboBoxSelectProfile_SelectionChangeCommitted(object sender, EventArgs e)
        {
            _index = comboBoxSelectProfile.SelectedIndex;

            LoadAndPreselectProjects();
            PopulateForm();
        }

        /// <summary>
        /// These hover handlers share one pattern: the cast must match the control type each is
        /// wired to in InitializeComponent, and the colors come from two shared constants.
        /// </summary>
        private void comboBox_MouseEnter(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_HIGHLIGHTED);
        }

        private void comboBox_MouseLeave(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_DEFAULT);
        }

        private void textBox_MouseEnter(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_HIGHLIGHTED);
        }

        private void textBox_MouseLeave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_DEFAULT);
        }

        private void richTextBox_MouseEnter(object sender, EventArgs e)
        {
            ((RichTextBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_HIGHLIGHTED);
        }

        private void richTextBox_MouseLeave(object sender, EventArgs e)
        {
            ((RichTextBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_DEFAULT);
        }

        private void checkedListBox_MouseEnter(object sender, EventArgs e)
        {
            ((CheckedListBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_HIGHLIGHTED);
        }

        private void checkedListBox_MouseLeave(object sender, EventArgs e)
        {
            ((CheckedListBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_DEFAULT);
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip component, before the base form
        /// cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region designer

        /// <summary>
        /// Designer layout: Panel1 of the split container holds the profile chooser, collapsed by
        /// the constructor when fewer than two servers exist, and Panel2 holds all issue fields.
        /// Event handlers are wired here, so project changes, profile commits and checkbox toggles
        /// reach the methods above only after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateIssueDialog));
            this.splitContainerProfile = new SplitContainer();
            this.labelSeperatorLine = new Label();
            this.labelProfile = new Label();
            this.comboBoxSelectProfile = new ComboBox();
            this.checkedListBoxAttachments = new CheckedListBox();
            this.checkBoxSelectAllAttachments = new CheckBox();
            this.flowLayoutPanelOptions = new FlowLayoutPanel();
            this.checkBoxAddHeaderInformation = new CheckBox();
            this.checkBoxAssign = new CheckBox();
            this.checkBoxEmbeddedBrowser = new CheckBox();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.checkBoxAddMailAsAttachment = new CheckBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.buttonCancel = new Button();
            this.buttonCreateIssue = new Button();
            this.textBoxDescription = new RichTextBox();
            this.labelAttachments = new Label();
            this.labelSubject = new Label();
            this.labelDescription = new Label();
            this.textBoxSubject = new TextBox();
            this.labelSelectProject = new Label();
            this.comboBoxSelectProject = new ComboBox();
            this.labelSelectIssueType = new Label();
            this.comboBoxSelectIssueType = new ComboBox();
            this.toolTip1 = new ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerProfile)).BeginInit();
            this.splitContainerProfile.Panel1.SuspendLayout();
            this.splitContainerProfile.Panel2.SuspendLayout();
            this.splitContainerProfile.SuspendLayout();
            this.flowLayoutPanelOptions.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerProfile
            // 
            this.splitContainerProfile.BackColor = SystemColors.Window;
            resources.ApplyResources(this.splitContainerProfile, "splitContainerProfile");
            this.splitContainerProfile.Name = "splitContainerProfile";
            // 
            // splitContainerProfile.Panel1
            // 
            this.splitContainerProfile.Panel1.BackColor = SystemColors.Window;
            this.splitContainerProfile.Panel1.Controls.Add(this.labelSeperatorLine);
            this.splitContainerProfile.Panel1.Controls.Add(this.labelProfile);
            this.splitContainerProfile.Panel1.Controls.Add(this.comboBoxSelectProfile);
            // 
            // splitContainerProfile.Panel2
            // 
            this.splitContainerProfile.Panel2.BackColor = SystemColors.Window;
            this.splitContainerProfile.Panel2.Controls.Add(this.checkedListBoxAttachments);
            this.splitContainerProfile.Panel2.Controls.Add(this.checkBoxSelectAllAttachments);
            this.splitContainerProfile.Panel2.Controls.Add(this.flowLayoutPanelOptions);
            this.splitContainerProfile.Panel2.Controls.Add(this.flowLayoutPanel2);
            this.splitContainerProfile.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainerProfile.Panel2.Controls.Add(this.textBoxDescription);
            this.splitContainerProfile.Panel2.Controls.Add(this.labelAttachments);
            this.splitContainerProfile.Panel2.Controls.Add(this.labelSubject);
            this.splitContainerProfile.Panel2.Controls.Add(this.labelDescription);
            this.splitContainerProfile.Panel2.Controls.Add(this.textBoxSubject);
            this.splitContainerProfile.Panel2.Controls.Add(this.labelSelectProject);
            this.splitContainerProfile.Panel2.Controls.Add(this.comboBoxSelectProject);
            this.splitContainerProfile.Panel2.Controls.Add(this.labelSelectIssueType);
            this.splitContainerProfile.Panel2.Controls.Add(this.comboBoxSelectIssueType);
            // 
            // labelSeperatorLine
            // 
            this.labelSeperatorLine.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelSeperatorLine, "labelSeperatorLine");
            this.labelSeperatorLine.Name = "labelSeperatorLine";
            // 
            // labelProfile
            // 
            resources.ApplyResources(this.labelProfile, "labelProfile");
            this.labelProfile.FlatStyle = FlatStyle.Popup;
            this.labelProfile.Name = "labelProfile";
            // 
            // comboBoxSelectProfile
            // 
            this.comboBoxSelectProfile.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.comboBoxSelectProfile.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.comboBoxSelectProfile.BackColor = Color.FromArgb(223, 225, 230);
            this.comboBoxSelectProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSelectProfile, "comboBoxSelectProfile");
            this.comboBoxSelectProfile.FormattingEnabled = true;
            this.comboBoxSelectProfile.Name = "comboBoxSelectProfile";
            this.comboBoxSelectProfile.SelectionChangeCommitted += new EventHandler(this.comboBoxSelectProfile_SelectionChangeCommitted);
            this.comboBoxSelectProfile.MouseEnter += new EventHandler(this.comboBox_MouseEnter);
            this.comboBoxSelectProfile.MouseLeave += new EventHandler(this.comboBox_MouseLeave);
            // 
            // checkedListBoxAttachments
            // 
            resources.ApplyResources(this.checkedListBoxAttachments, "checkedListBoxAttachments");
            this.checkedListBoxAttachments.BackColor = Color.FromArgb(235, 236, 240);
            this.checkedListBoxAttachments.BorderStyle = BorderStyle.FixedSingle;
            this.checkedListBoxAttachments.CheckOnClick = true;
            this.checkedListBoxAttachments.FormattingEnabled = true;
            this.checkedListBoxAttachments.Name = "checkedListBoxAttachments";
            this.checkedListBoxAttachments.MouseEnter += new EventHandler(this.checkedListBox_MouseEnter);
            this.checkedListBoxAttachments.MouseLeave += new EventHandler(this.checkedListBox_MouseLeave);
            // 
            // checkBoxSelectAllAttachments
            // 
            resources.ApplyResources(this.checkBoxSelectAllAttachments, "checkBoxSelectAllAttachments");
            this.checkBoxSelectAllAttachments.Name = "checkBoxSelectAllAttachments";
            this.toolTip1.SetToolTip(this.checkBoxSelectAllAttachments, resources.GetString("checkBoxSelectAllAttachments.ToolTip"));
            this.checkBoxSelectAllAttachments.UseVisualStyleBackColor = true;
            this.checkBoxSelectAllAttachments.CheckedChanged += new EventHandler(this.checkBoxSelectAllAttachments_CheckedChanged);
            // 
            // flowLayoutPanelOptions
            // 
            resources.ApplyResources(this.flowLayoutPanelOptions, "flowLayoutPanelOptions");
            this.flowLayoutPanelOptions.Controls.Add(this.checkBoxAddHeaderInformation);
            this.flowLayoutPanelOptions.Controls.Add(this.checkBoxAssign);
            this.flowLayoutPanelOptions.Controls.Add(this.checkBoxEmbeddedBrowser);
            this.flowLayoutPanelOptions.Name = "flowLayoutPanelOptions";
            // 
            // checkBoxAddHeaderInformation
            // 
            resources.ApplyResources(this.checkBoxAddHeaderInformation, "checkBoxAddHeaderInformation");
            this.checkBoxAddHeaderInformation.Name = "checkBoxAddHeaderInformation";
            this.checkBoxAddHeaderInformation.UseVisualStyleBackColor = true;
            this.checkBoxAddHeaderInformation.CheckedChanged += new EventHandler(this.checkBoxAddHeaderInformation_CheckedChanged);
            // 
            // checkBoxAssign
            // 
            resources.ApplyResources(this.checkBoxAssign, "checkBoxAssign");
            this.checkBoxAssign.Name = "checkBoxAssign";
            this.checkBoxAssign.UseVisualStyleBackColor = true;
            // 
            // checkBoxEmbeddedBrowser
            // 
            resources.ApplyResources(this.checkBoxEmbeddedBrowser, "checkBoxEmbeddedBrowser");
            this.checkBoxEmbeddedBrowser.Name = "checkBoxEmbeddedBrowser";
            this.checkBoxEmbeddedBrowser.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.checkBoxAddMailAsAttachment);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // checkBoxAddMailAsAttachment
            // 
            resources.ApplyResources(this.checkBoxAddMailAsAttachment, "checkBoxAddMailAsAttachment");
            this.checkBoxAddMailAsAttachment.Name = "checkBoxAddMailAsAttachment";
            this.toolTip1.SetToolTip(this.checkBoxAddMailAsAttachment, resources.GetString("checkBoxAddMailAsAttachment.ToolTip"));
            this.checkBoxAddMailAsAttachment.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonCreateIssue);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.ForeColor = SystemColors.HotTrack;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonCreateIssue
            // 
            resources.ApplyResources(this.buttonCreateIssue, "buttonCreateIssue");
            this.buttonCreateIssue.BackColor = SystemColors.HotTrack;
            this.buttonCreateIssue.FlatAppearance.BorderSize = 0;
            this.buttonCreateIssue.ForeColor = SystemColors.Window;
            this.buttonCreateIssue.Name = "buttonCreateIssue";
            this.buttonCreateIssue.UseVisualStyleBackColor = false;
            this.buttonCreateIssue.Click += new EventHandler(this.buttonCreateIssue_Click);
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.BackColor = Color.FromArgb(235, 236, 240);
            this.textBoxDescription.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.MouseEnter += new EventHandler(this.richTextBox_MouseEnter);
            this.textBoxDescription.MouseLeave += new EventHandler(this.richTextBox_MouseLeave);
            // 
            // labelAttachments
            // 
            resources.ApplyResources(this.labelAttachments, "labelAttachments");
            this.labelAttachments.FlatStyle = FlatStyle.Popup;
            this.labelAttachments.Name = "labelAttachments";
            // 
            // labelSubject
            // 
            resources.ApplyResources(this.labelSubject, "labelSubject");
            this.labelSubject.FlatStyle = FlatStyle.Popup;
            this.labelSubject.Name = "labelSubject";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.FlatStyle = FlatStyle.Popup;
            this.labelDescription.Name = "labelDescription";
            // 
            // textBoxSubject
            // 
            resources.ApplyResources(this.textBoxSubject, "textBoxSubject");
            this.textBoxSubject.BackColor = Color.FromArgb(235, 236, 240);
            this.textBoxSubject.Name = "textBoxSubject";
            this.textBoxSubject.MouseEnter += new EventHandler(this.textBox_MouseEnter);
            this.textBoxSubject.MouseLeave += new EventHandler(this.textBox_MouseLeave);
            // 
            // labelSelectProject
            // 
            resources.ApplyResources(this.labelSelectProject, "labelSelectProject");
            this.labelSelectProject.FlatStyle = FlatStyle.Popup;
            this.labelSelectProject.Name = "labelSelectProject";
            // 
            // comboBoxSelectProject
            // 
            this.comboBoxSelectProject.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.comboBoxSelectProject.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.comboBoxSelectProject.BackColor = Color.FromArgb(235, 236, 240);
            this.comboBoxSelectProject.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSelectProject, "comboBoxSelectProject");
            this.comboBoxSelectProject.FormattingEnabled = true;
            this.comboBoxSelectProject.Name = "comboBoxSelectProject";
            this.comboBoxSelectProject.SelectedIndexChanged += new EventHandler(this.comboBoxSelectProject_SelectedIndexChanged);
            this.comboBoxSelectProject.MouseEnter += new EventHandler(this.comboBox_MouseEnter);
            this.comboBoxSelectProject.MouseLeave += new EventHandler(this.comboBox_MouseLeave);
            // 
            // labelSelectIssueType
            // 
            resources.ApplyResources(this.labelSelectIssueType, "labelSelectIssueType");
            this.labelSelectIssueType.FlatStyle = FlatStyle.Popup;
            this.labelSelectIssueType.Name = "labelSelectIssueType";
            // 
            // comboBoxSelectIssueType
            // 
            this.comboBoxSelectIssueType.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.comboBoxSelectIssueType.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.comboBoxSelectIssueType.BackColor = Color.FromArgb(235, 236, 240);
            this.comboBoxSelectIssueType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSelectIssueType, "comboBoxSelectIssueType");
            this.comboBoxSelectIssueType.FormattingEnabled = true;
            this.comboBoxSelectIssueType.Name = "comboBoxSelectIssueType";
            this.comboBoxSelectIssueType.MouseEnter += new EventHandler(this.comboBox_MouseEnter);
            this.comboBoxSelectIssueType.MouseLeave += new EventHandler(this.comboBox_MouseLeave);
            // 
            // CreateIssueDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.splitContainerProfile);
            this.Name = "CreateIssueDialog";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.splitContainerProfile.Panel1.ResumeLayout(false);
            this.splitContainerProfile.Panel1.PerformLayout();
            this.splitContainerProfile.Panel2.ResumeLayout(false);
            this.splitContainerProfile.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerProfile)).EndInit();
            this.splitContainerProfile.ResumeLayout(false);
            this.flowLayoutPanelOptions.ResumeLayout(false);
            this.flowLayoutPanelOptions.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
