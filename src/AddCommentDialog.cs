/*
 * Shows a Windows Forms dialog that finds Jira issues and adds an Outlook mail's text, plus
 * optionally its attachments and the mail file itself, as a comment on each selected issue. The
 * constructor loads the server profiles, connects to the profile at _index to list projects, fills
 * the description and attachment list from the mail, then looks up any issue keys found in the
 * subject. Searches build a JQL string from the project, pattern, scope check boxes and selected
 * statuses and issue types, and bind the hits to listBoxIssues; setAddCommentButtonStatus decides
 * whether the add button is visible. Switching profile rebuilds the shared state (_index,
 * _remoteJiraClient, _attachmentDictionary, _attachmentSuffix) by calling LoadAndPreselectProjects
 * and then PopulateForm, in that order, because PopulateForm queries the client the first call
 * creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using Clipboard = System.Windows.Forms.Clipboard;
using TextDataFormat = System.Windows.Forms.TextDataFormat;
using Exception = System.Exception;

namespace outlook2jira
{
    internal class AddCommentDialog : Form
    {
        #region Private fields
        /// <summary>
        /// Used only to log the built JQL query, and only when _logging is set.
        /// </summary>
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared settings object; every per-profile value is read from it with _index as the
        /// profile position.
        /// </summary>
        private static O2JSettings _userProperties = O2JSettings.Settings;
        /// <summary>
        /// The mail being turned into a comment; its subject, sender, attachments and header are
        /// read from it.
        /// </summary>
        private MailItem _mailItem = null;
        /// <summary>
        /// Read once in the constructor and not refreshed when the user switches profile.
        /// </summary>
        private bool _logging = false;
        /// <summary>
        /// Maps keys to the mail's attachments; filled in PopulateForm and handed, together with
        /// checkedListBoxAttachments, to the O2JUtils markup and upload helpers.
        /// </summary>
        private Dictionary<int, Attachment> _attachmentDictionary;
        /// <summary>
        /// Header text prepended to the description, kept so the same text can be cut out again
        /// when the header box is unchecked.
        /// </summary>
        private string _mailHeader;
        private ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Position of the active profile in _userProperties.Servers; every settings and O2JUtils
        /// call takes it, and the profile combo box overwrites it.
        /// </summary>
        private int _index;
        /// <summary>
        /// Either empty or a timestamp of underscore, date, underscore, hours and minutes, appended
        /// to attachment file names; fixed per PopulateForm call so the list, markup and uploads
        /// all use the same names.
        /// </summary>
        private string _attachmentSuffix;
        /// <summary>
        /// Created per profile in LoadAndPreselectProjects and used by every search and comment
        /// call.
        /// </summary>
        private IJiraRemoteClient _remoteJiraClient;
        /// <summary>
        /// Delays typed searches so that a query is sent only after input pauses.
        /// </summary>
        DebounceDispatcher _debounceTimer = new DebounceDispatcher();
        #endregion

        #region Constructor
        public AddCommentDialog(MailItem mail, int index)
        {
            _index = index;
            _mailItem = mail;
            _logging = _userProperties.isLogging();
            // Controls must exist before any of the following calls set their data sources or
            // properties.
            InitializeComponent();
            PopulateServer();
            // Must run before PopulateForm, which uses the client created here and returns early
            // when no projects were loaded.
            LoadAndPreselectProjects();
            PopulateForm();
            // With fewer than two profiles there is nothing to choose, so the profile panel is
            // collapsed.
            if (_userProperties.Servers.Count < 2)
            {
                splitContainerProfiles.Panel1Collapsed = true;
            }
            // Runs last so the lookup uses the connected client; failures here are not reported to
            // the user.
            SetIssueKeyFromMail();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Resets the description, attachment list and filter lists for the current profile; it
        /// does nothing when the project list is empty, which is the state LoadAndPreselectProjects
        /// leaves after a failure or when no projects are visible.
        /// </summary>
        private void PopulateForm()
        {
            if (comboBoxSelectProject.Items.Count == 0)
            {
                return;
            }
            // Setting Checked fires the header handler when the value changes, but the description
            // generated just below replaces the text anyway.
            checkBoxAddHeaderInformation.Checked = _userProperties.isHeaderInformation(_index);
            checkBoxAddMailAsAttachment.Checked = _userProperties.isAddMailAsAttachment(_index);
            _attachmentSuffix = _userProperties.isAddTimestampToAttachmentFilename(_index) ? DateTime.Now.ToString("_yyyyMMdd_HHmm") : "";
            if (!_userProperties.isDoNotAddDescription(_index))
            {
                textBoxDescription.Text = O2JUtils.generateDescription(checkBoxAddHeaderInformation.Checked, _mailItem, _attachmentSuffix, true, _index);
            }

            Attachments mailAttachments = _mailItem.Attachments;
            // The check list is rebuilt from this dictionary in its enumeration order, each entry
            // shown with the suffixed name and pre-checked according to the profile's settings.
            _attachmentDictionary = O2JUtils.getFilledAttachmentDictionary(mailAttachments);
            checkedListBoxAttachments.Items.Clear();
            string attachmentFullFilename;
            foreach (var attachment in _attachmentDictionary)
            {
                attachmentFullFilename = O2JUtils.getAttachmentNameWithSuffix(attachment.Value.FileName, _attachmentSuffix);
                checkedListBoxAttachments.Items.Add(attachmentFullFilename, O2JUtils.preselectAttachment(attachmentFullFilename, _index));
            }
            textBoxDescription.SelectionStart = 0;
            // Hidden until an issue is selected and setAddCommentButtonStatus allows it.
            buttonAddComment.Visible = false;
            try
            {
                // Statuses and issue types are sorted by name and bound with Id as value;
                // ClearSelected matters because any selected entry becomes an AND filter in
                // searchForIssues.
                var listOfStatuses = _remoteJiraClient.GetStatuses();
                listOfStatuses = listOfStatuses.OrderBy(x => x.Name).ToList();
                listBoxStatus.DisplayMember = "Name";
                listBoxStatus.ValueMember = "Id";
                listBoxStatus.DataSource = listOfStatuses;
                listBoxStatus.ClearSelected();

                var listOfIssueTypes = _remoteJiraClient.GetIssueTypes();
                listOfIssueTypes = listOfIssueTypes.OrderBy(x => x.Name).ToList();
                listBoxissueTypes.DisplayMember = "Name";
                listBoxissueTypes.ValueMember = "Id";
                listBoxissueTypes.DataSource = listOfIssueTypes;
                listBoxissueTypes.ClearSelected();
            }
            catch (Exception ex)
            {
                // A failure here is shown but does not stop the method, so focus is still set
                // below.
                MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ActiveControl = textBoxSearchPattern;
        }

        /// <summary>
        /// Keys parsed from the subject are shown comma-separated, e.g. two keys appear as "A-1,
        /// B-2", and looked up without an error message if the query fails.
        /// </summary>
        private void SetIssueKeyFromMail()
        {
            // get issue key
            var issueKeys = O2JUtils.GetIssueKeyFromSubject(_mailItem.Subject, null, _index);
            textBoxIssueKey.Text = string.Join(", ", issueKeys);
            if (issueKeys.Count > 0)
            {
                GetIssueByKey(issueKeys, false);
            }
        }

        private void PopulateServer()
        {
            // SelectedIndex is set to _index, so _index must be a valid position in the Servers
            // list.
            comboBoxSelectProfile.DataSource = _userProperties.Servers.ToList();
            comboBoxSelectProfile.DisplayMember = "Display";
            comboBoxSelectProfile.SelectedIndex = _index;
        }

        /// <summary>
        /// Creates the client for profile _index, refreshes the stored server version and
        /// deployment type, then binds the project combo box with a global-search entry first and
        /// preselects a project from the mail sender.
        /// </summary>
        private void LoadAndPreselectProjects()
        {
            var listOfProjects = new List<Project>();

            try
            {
                _remoteJiraClient = new JiraRestClient(_index);
                ServerInfo serverInfo = _remoteJiraClient.GetServerInfo();
                // Version and deployment type are rewritten and saved only when the server reports
                // a version other than the stored one.
                if (!_userProperties.getJiraVersion(_index).Equals(serverInfo.Version))
                {
                    _userProperties.setJiraVersion(serverInfo.Version, _index);
                    // Any deployment type containing "cloud", in any letter case, is stored as
                    // cloud; everything else is stored as server.
                    string deploymentType = serverInfo.DeploymentType.ToLower().Contains("cloud") ? Constants.DEPLOYMENT_TYPE_CLOUD : Constants.DEPLOYMENT_TYPE_SERVER;
                    _userProperties.setJiraDeploymentType(deploymentType, _index);
                    _userProperties.Save();
                }
                // Cloud profiles and servers whose stored version is below 8.4.0 get projects from
                // the create-meta call; others use the list of all visible projects.
                if (_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD) ||
                    O2JUtils.IsVersion1SmallerThanVersion2(_userProperties.getJiraVersion(_index), "8.4.0"))
                {
                    listOfProjects = _remoteJiraClient.GetProjectsAndIssueTypesByCreateMeta().Projects.ToList();
                }
                else
                {
                    listOfProjects = _remoteJiraClient.GetAllVisibleProjects().ToList();
                }
            }
            catch (Exception ex)
            {
                // After a failure the lists and key/search boxes are cleared and disabled;
                // listOfProjects stays empty, so the no-projects message below is shown as well.
                MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                listBoxissueTypes.DataSource = null;
                listBoxStatus.DataSource = null;
                listBoxIssues.DataSource = null;
                textBoxSearchPattern.Text = string.Empty;
                textBoxIssueKey.Text = string.Empty;
                textBoxSearchPattern.Enabled = false;
                textBoxIssueKey.Enabled = false;
            }

            if (listOfProjects.Count > 0)
            {
                // Pseudo-project with Id "0" placed at index 0; searchForIssues treats Id "0" as
                // searching across all projects.
                var projectGlobalSearch = new Project();
                projectGlobalSearch.Name = _resMan.GetString("addCommentGlobalSearch");
                projectGlobalSearch.Id = "0";
                projectGlobalSearch.Key = "";
                ArrayList comboBoxItems = new ArrayList();
                comboBoxItems.AddRange(listOfProjects);
                comboBoxItems.Insert(0, projectGlobalSearch);

                // DisplayMember and ValueMember are set before DataSource so binding uses them
                // from the start.
                comboBoxSelectProject.DisplayMember = "Display";
                comboBoxSelectProject.ValueMember = "Id";
                comboBoxSelectProject.DataSource = comboBoxItems;
                
                // When no project matches the sender, the combo box keeps its default selection
                // from binding.
                string projectId = O2JUtils.preselectProject(listOfProjects, O2JUtils.GetSendersMailAddressFromMailitem(_mailItem), _index);
                if (projectId != null)
                {
                    comboBoxSelectProject.SelectedValue = projectId;
                }
                // Re-enables the boxes that an earlier failed load may have disabled.
                textBoxSearchPattern.Enabled = true;
                textBoxIssueKey.Enabled = true;
                return;
            }
            else
            {
                MessageBox.Show(_resMan.GetString("noProjectsFound"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                buttonAddComment.Visible = false;
                // An empty project list makes PopulateForm and searchForIssues return early.
                comboBoxSelectProject.DataSource = null;
            }
        }

        /// <summary>
        /// Builds and runs a JQL query from the form. Example: project Id 10000, pattern " abc ",
        /// Summary and Comment checked and status 3 selected give: project = 10000 AND (summary ~
        /// "abc*" OR comment ~ "abc*") AND status in (3) ORDER BY issuekey DESC.
        /// </summary>
        private void searchForIssues()
        {
            if (comboBoxSelectProject.Items.Count == 0)
            {
                return;
            }

            string jql = "";
            // SelectedValue is the project Id string; "0" is the global-search entry and adds no
            // project clause.
            if (!((string)comboBoxSelectProject.SelectedValue).Equals("0"))
            {
                jql = "project = " + comboBoxSelectProject.SelectedValue + " AND ";
            }
            var value = textBoxSearchPattern.Text.Trim();
            // Invalid chars are removed from search string except the "-" character
            value = value.Replace("*", "").Replace("/", "").Replace("\"", "").Replace("~", "").Replace("!", "").Replace("(", "").Replace(")", "").Replace("[", "").Replace("]", "").Replace("{", "").Replace("}", "").Replace("^", "");
            if (!value.Equals(""))
            {
                // A trailing wildcard turns the pattern into a prefix match; an empty pattern
                // stays empty.
                value = value + "*";
            }
            // Each checked scope adds a clause, and " OR " is inserted only when an earlier clause
            // was already written.
            if (checkBoxSummary.Checked || checkBoxDescription.Checked || checkBoxComment.Checked)
            {
                jql += "(";
                if (checkBoxSummary.Checked)
                {
                    jql += "summary ~ \"" + value + "\"";
                }
                if (checkBoxDescription.Checked)
                {
                    if (checkBoxSummary.Checked)
                    {
                        jql += " OR ";
                    }
                    jql += "description ~ \"" + value + "\"";
                }
                if (checkBoxComment.Checked)
                {
                    if (checkBoxSummary.Checked || checkBoxDescription.Checked)
                    {
                        jql += " OR ";
                    }
                    jql += "comment ~ \"" + value + "\"";
                }
                jql += ") ";
            }
            if (listBoxStatus.SelectedItems.Count > 0)
            {
                jql += "AND status in (";
                string statusId;
                int idx = 1;
                foreach (Status status in listBoxStatus.SelectedItems)
                {
                    statusId = status.Id;
                    jql += statusId;
                    // idx counts items written, so a comma follows every id except the last: ids
                    // 1, 3 and 5 give "1, 3, 5".
                    if (idx < listBoxStatus.SelectedItems.Count)
                    {
                        jql += ", ";
                    }
                    idx++;
                }
                jql += ")";
            }
            if (listBoxissueTypes.SelectedItems.Count > 0)
            {
                jql += "AND issuetype in (";
                string issueTypeId;
                int idx = 1;
                foreach (IssueType issueType in listBoxissueTypes.SelectedItems)
                {
                    issueTypeId = issueType.Id;
                    jql += issueTypeId;
                    if (idx < listBoxissueTypes.SelectedItems.Count)
                    {
                        jql += ", ";
                    }
                    idx++;
                }
                jql += ")";
            }
            jql += " ORDER BY issuekey DESC";
            if (_logging)
                _logger.Debug("Add as comment: JQL query: {0}", jql);

            // Only a non-empty pattern queries the server; a pattern reduced to nothing, such as
            // "**", clears the result list instead.
            if (!String.IsNullOrEmpty(value))
            {
                try
                {
                    JiraSearchResult result = _remoteJiraClient.SearchByJql(jql);
                    if (result != null)
                    {
                        var remoteIssues = result.Issues;
                        renderSearchResult(remoteIssues);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                listBoxIssues.DataSource = null;
                setAddCommentButtonStatus();
            }
        }

        /// <summary>
        /// Binds the issues with Key as value, or clears the list when null or empty, and then
        /// re-evaluates the add button either way.
        /// </summary>
        private void renderSearchResult(List<JiraIssue> remoteIssues)
        {
            if ((remoteIssues != null) && (remoteIssues.Count > 0))
            {
                listBoxIssues.DisplayMember = "Display";
                listBoxIssues.ValueMember = "Key";
                listBoxIssues.DataSource = remoteIssues;
            }
            else
            {
                listBoxIssues.DataSource = null;
            }
            setAddCommentButtonStatus();
        }

        /// <summary>
        /// Looks up issues by key; keys ["A-1", " A-2"] give the query issuekey in (A-1, A-2). A
        /// result with no issues leaves the current list as it is, and errors are shown only when
        /// showErrorMsg is true.
        /// </summary>
        private void GetIssueByKey(List<string> issueKeys, bool showErrorMsg)
        {
            try
            {
                string jql = "issuekey in (" + string.Join(",", issueKeys) + ")";
                JiraSearchResult result = _remoteJiraClient.SearchByJql(jql);
                if ((result != null) && (result.Issues.Count > 0))
                {
                    List<JiraIssue> remoteIssues = result.Issues;
                    renderSearchResult(remoteIssues);
                }
            }
            catch (Exception)
            {
                if (showErrorMsg)
                    MessageBox.Show(String.Format(_resMan.GetString("searchIssueByKeyFailed"), string.Join(",", issueKeys)), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        private void buttonAddComment_Click(object sender, EventArgs e)
        {
            // A license that is not valid ends the handler before anything is sent.
            var licenseManager = new LicenseManager(_index);
            if (!licenseManager.IsLicenseValid())
                return;

            // Attachment markup is built once and reused for every selected issue.
            string imageMarkup = O2JUtils.addMarkupForAttachments(checkedListBoxAttachments, _attachmentDictionary, textBoxDescription.Text, _attachmentSuffix, _index);
            var addedIssues = new List<string>();
            int cntIssues = 1;
            string errorMessage;
            bool releaseAttachmentObject = false;
            string error = string.Empty;
            foreach (JiraIssue jiraIssue in listBoxIssues.SelectedItems)
            {
                // The release flag is passed as true only for the last selected issue; earlier
                // issues pass false.
                if (cntIssues == listBoxIssues.SelectedItems.Count)
                {
                    releaseAttachmentObject = true;
                }
                JiraComment comment = addComment(jiraIssue.Key, imageMarkup, releaseAttachmentObject, out errorMessage);
                // Keeps the last non-empty attachment error across all issues.
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    error = errorMessage;
                }
                // In attachments-only mode no comment is created, so the issue counts as done
                // without one.
                if ((comment != null) || checkBoxAttachmentsOnly.Checked)
                    addedIssues.Add(jiraIssue.Key);
                cntIssues++;
            }
            Visible = false;
            // The summary message is shown only when this setting is false and at least one issue
            // was handled.
            if (!_userProperties.isDisplayConfirmationOnComment(_index))
            {
                if (addedIssues.Count > 0)
                {
                    O2JMessageBox messageBox;
                    // One issue gets a message linking to the profile URL plus "/browse/" plus its
                    // key; several issues get their keys listed with a handled/selected count such
                    // as "(2/3)".
                    if (addedIssues.Count == 1)
                    {
                        if (String.IsNullOrEmpty(error))
                        {
                            messageBox = new O2JMessageBox(_resMan.GetString("commentSuccessfullyAdded"),
                                                           _resMan.GetString("commentAdded"),
                                                           _userProperties.getJiraUrl(_index) + "/browse/" + addedIssues[0]);
                        }
                        else
                        {
                            messageBox = new O2JMessageBox(_resMan.GetString("commentSuccessfullyAddedButAttachments"),
                                                           _resMan.GetString("commentAdded"),
                                                           _userProperties.getJiraUrl(_index) + "/browse/" + addedIssues[0]);

                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(error))
                        {
                            messageBox = new O2JMessageBox(_resMan.GetString("commentSuccessfullyAdded") + " " + string.Join(", ", addedIssues) + " (" + addedIssues.Count + "/" + listBoxIssues.SelectedItems.Count + ")",
                                                            _resMan.GetString("commentAdded"));

                        }
                        else
                        {
                            messageBox = new O2JMessageBox(_resMan.GetString("commentSuccessfullyAddedButAttachments") + " " + string.Join(", ", addedIssues) + " (" + addedIssues.Count + "/" + listBoxIssues.SelectedItems.Count + ")",
                                                            _resMan.GetString("commentAdded"));
                        }
                    }
                    messageBox.Show();
                    messageBox.TopMost = true;
                }
            }
            // The dialog closes whether or not any issue succeeded.
            Close();
        }

        /// <summary>
        /// Adds the comment unless attachments-only is checked, then uploads attachments when a
        /// comment was created or attachments-only is on; returns the comment or null and reports
        /// an upload failure through errorMessage.
        /// </summary>
        private JiraComment addComment(string issueKey, string imageMarkup, bool releaseAttachmentObject, out string errorMessage)
        {
            JiraComment comment = null;
            errorMessage = string.Empty;
            if (!checkBoxAttachmentsOnly.Checked)
            {
                string commentText = textBoxDescription.Text + imageMarkup;
                if (checkBoxAddMailAsAttachment.Checked)
                {
                    string mailAttachmentFileName = O2JUtils.getFileNameOfMailAttachment(_mailItem, _index);
                    // Replaces the "[^mail]" placeholder with a reference to the mail attachment's
                    // real file name.
                    commentText = commentText.Replace("[^mail]", "[^" + mailAttachmentFileName + "]");
                    commentText = O2JUtils.addReferenceToMailAttachment(commentText, checkedListBoxAttachments, mailAttachmentFileName);
                }
                try
                {
                    // Only O2JJiraRestException is caught; it is shown here and leaves comment
                    // null, so no attachments are uploaded.
                    comment = _remoteJiraClient.AddComment(issueKey, commentText);
                }
                catch (O2JJiraRestException ex)
                {
                    MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if ((comment != null) || checkBoxAttachmentsOnly.Checked)
            {
                try
                {
                    O2JUtils.AddAttachmentsToIssue(issueKey, checkedListBoxAttachments, _attachmentDictionary, _attachmentSuffix, releaseAttachmentObject, _index);
                    if (checkBoxAddMailAsAttachment.Checked)
                    {
                        O2JUtils.AddMailAsAttachment(issueKey, _mailItem, _index);
                    }
                }
                catch (Exception)
                {
                    // Any upload failure is turned into one generic message that the caller
                    // collects instead of showing it at once.
                    errorMessage = _resMan.GetString("addingAttachmentFailed");
                }
            }
            return comment;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Checking prepends the mail header; unchecking converts line breaks to "\r\n" before
        /// removing the stored header text, so the box text can match _mailHeader. Nothing changes
        /// when the profile disables the description.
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
                    textBoxDescription.Text = textBoxDescription.Text.Replace("\n", "\r\n").Replace(_mailHeader, string.Empty);
                }
            }
        }

        private void textBoxSearchPattern_TextChanged(object sender, EventArgs e)
        {
            if (!_userProperties.isAutoSearchForIssuesForCommentsDisabled(_index))
            {
                // Each keystroke restarts the 500 ms wait, so only the last change triggers a
                // search; Enter still searches at once through the KeyDown handler.
                _debounceTimer.Debounce(500, parm => {
                    searchForIssues();
                });
            }
        }

        /// <summary>
        /// Shared by the status and issue-type lists and the three scope check boxes; a change
        /// re-runs the search only when a pattern is entered.
        /// </summary>
        private void listBoxStatus_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!textBoxSearchPattern.Text.Trim().Equals(""))
            {
                searchForIssues();
            }
        }

        /// <summary>
        /// The button shows only with at least one issue selected and either non-empty text outside
        /// attachments-only mode, or in attachments-only mode at least one checked attachment or
        /// the mail-as-attachment option.
        /// </summary>
        private void setAddCommentButtonStatus()
        {
            if ((listBoxIssues.SelectedItems.Count > 0) &&
                ((!string.IsNullOrEmpty(textBoxDescription.Text) && !checkBoxAttachmentsOnly.Checked) ||
                 (checkBoxAttachmentsOnly.Checked && (checkedListBoxAttachments.CheckedIndices.Count > 0 || checkBoxAddMailAsAttachment.Checked))))
            {
                buttonAddComment.Visible = true;
            }
            else
            {
                buttonAddComment.Visible = false;
            }
        }

        /// <summary>
        /// Also fires while LoadAndPreselectProjects binds and preselects projects, so a new
        /// profile re-runs an existing search.
        /// </summary>
        private void comboBoxSelectProject_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!textBoxSearchPattern.Text.Trim().Equals(""))
            {
                searchForIssues();
            }
        }

        private void buttonIssueKey_Click(object sender, EventArgs e)
        {
            string issueKeyText =  textBoxIssueKey.Text.Trim();
            if (!issueKeyText.Equals(string.Empty))
            {
                // Splits on commas, so "A-1,A-2" becomes two keys; entries are not trimmed.
                var issueKeys = issueKeyText.Split(',').ToList();
                GetIssueByKey(issueKeys, true);
            }
        }

        private void issueKeyCheckKeys(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
            {
                // Enter in the key box acts like clicking the search button.
                this.buttonIssueKey.PerformClick();
            }
        }

        private void textBoxDescription_TextChanged(object sender, EventArgs e)
        {
            setAddCommentButtonStatus();
        }

        /// <summary>
        /// Regenerates the whole description, so text typed by hand is discarded.
        /// </summary>
        private void checkBoxAddHeaderInformationComment_CheckedChanged(object sender, EventArgs e)
        {
            if (!_userProperties.isDoNotAddDescription(_index))
            {
                textBoxDescription.Text = O2JUtils.generateDescription(checkBoxAddHeaderInformation.Checked, _mailItem, _attachmentSuffix, true, _index);
            }
        }

        /// <summary>
        /// Builds a new cut, copy and paste menu on every right-button release and attaches it to
        /// the description box.
        /// </summary>
        private void textBoxDescription_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Create and initialize the ContextMenu control.
                var contextMenu = new ContextMenu();
                // Initialize the MenuItem control.
                MenuItem menuItem = new MenuItem(_resMan.GetString("cut"));
                menuItem.Click += CutAction;
                contextMenu.MenuItems.Add(menuItem);
                menuItem = new MenuItem(_resMan.GetString("copy"));
                menuItem.Click += CopyAction;
                contextMenu.MenuItems.Add(menuItem);
                menuItem = new MenuItem(_resMan.GetString("paste"));
                menuItem.Click += PasteAction;
                contextMenu.MenuItems.Add(menuItem);
                textBoxDescription.ContextMenu = contextMenu;
            }
        }

        private void CutAction(object sender, EventArgs e)
        {
            textBoxDescription.Cut();
        }

        private void CopyAction(object sender, EventArgs e)
        {
            Clipboard.SetText(textBoxDescription.SelectedText);
        }

        private void PasteAction(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                // Only plain text is pasted, replacing the current selection.
                textBoxDescription.SelectedText = Clipboard.GetText(TextDataFormat.Text).ToString();
            }
        }

        private void checkBoxAttachmentsOnly_CheckedChanged(object sender, EventArgs e)
        {
            setAddCommentButtonStatus();
        }

        private void checkedListBoxAttachments_SelectedIndexChanged(object sender, EventArgs e)
        {
            setAddCommentButtonStatus();
        }

        private void checkBoxAddMailAsAttachment_CheckedChanged(object sender, EventArgs e)
        {
            setAddCommentButtonStatus();
        }

        private void checkBoxSelectAllAttachments_CheckedChanged(object sender, EventArgs e)
        {
            // Checks or unchecks every attachment to match the select-all box.
            O2JUtils.checkAllItemOfCheckListBox(ref checkedListBoxAttachments, checkBoxSelectAllAttachments.Checked);
        }

        private void comboBoxSelectProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads projects and form for the chosen profile, keeping the search and key text.
            _index = comboBoxSelectProfile.SelectedIndex;
            LoadAndPreselectProjects();
            PopulateForm();

        }

        private void textBoxSearchPattern_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                searchForIssues();
            }
        }

        private void comboBoxSelectProfile_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Fires only on a user choice; the search and key fields are cleared before the reload
            // so old queries do not carry over to the new server.
            _index = comboBoxSelectProfile.SelectedIndex;
            textBoxSearchPattern.Text = string.Empty;
            textBoxIssueKey.Text = string.Empty;
            LoadAndPreselectProjects();
            PopulateForm();
        }

        /// <summary>
        /// This and the following handlers switch a hovered control to the highlight color and back
        /// to the default color on leave.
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

        private void listBox_MouseEnter(object sender, EventArgs e)
        {
            ((ListBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_HIGHLIGHTED);
        }

        private void listBox_MouseLeave(object sender, EventArgs e)
        {
            ((ListBox)sender).BackColor = ColorTranslator.FromHtml(Constants.COLOR_FORM_CONTROL_DEFAULT);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the tool tip created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localized layout from resources and wires the events;
        /// status and issue-type lists allow simple multi-selection, the issue list extended
        /// multi-selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCommentDialog));
            this.splitContainerProfiles = new System.Windows.Forms.SplitContainer();
            this.labelSeperatorLine = new System.Windows.Forms.Label();
            this.labelProfile = new System.Windows.Forms.Label();
            this.comboBoxSelectProfile = new System.Windows.Forms.ComboBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.listBoxStatus = new System.Windows.Forms.ListBox();
            this.listBoxissueTypes = new System.Windows.Forms.ListBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxSummary = new System.Windows.Forms.CheckBox();
            this.checkBoxDescription = new System.Windows.Forms.CheckBox();
            this.checkBoxComment = new System.Windows.Forms.CheckBox();
            this.checkedListBoxAttachments = new System.Windows.Forms.CheckedListBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxAddHeaderInformation = new System.Windows.Forms.CheckBox();
            this.checkBoxAttachmentsOnly = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAddComment = new System.Windows.Forms.Button();
            this.labelSelectProject = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.RichTextBox();
            this.comboBoxSelectProject = new System.Windows.Forms.ComboBox();
            this.checkBoxAddMailAsAttachment = new System.Windows.Forms.CheckBox();
            this.checkBoxSelectAllAttachments = new System.Windows.Forms.CheckBox();
            this.labelSearchPattern = new System.Windows.Forms.Label();
            this.textBoxSearchPattern = new System.Windows.Forms.TextBox();
            this.labelSearchScope = new System.Windows.Forms.Label();
            this.listBoxIssues = new System.Windows.Forms.ListBox();
            this.labelAttachments = new System.Windows.Forms.Label();
            this.labelComment = new System.Windows.Forms.Label();
            this.buttonIssueKey = new System.Windows.Forms.Button();
            this.labelIssueKey = new System.Windows.Forms.Label();
            this.textBoxIssueKey = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerProfiles)).BeginInit();
            this.splitContainerProfiles.Panel1.SuspendLayout();
            this.splitContainerProfiles.Panel2.SuspendLayout();
            this.splitContainerProfiles.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerProfiles
            // 
            resources.ApplyResources(this.splitContainerProfiles, "splitContainerProfiles");
            this.splitContainerProfiles.Name = "splitContainerProfiles";
            // 
            // splitContainerProfiles.Panel1
            // 
            this.splitContainerProfiles.Panel1.Controls.Add(this.labelSeperatorLine);
            this.splitContainerProfiles.Panel1.Controls.Add(this.labelProfile);
            this.splitContainerProfiles.Panel1.Controls.Add(this.comboBoxSelectProfile);
            // 
            // splitContainerProfiles.Panel2
            // 
            this.splitContainerProfiles.Panel2.Controls.Add(this.labelStatus);
            this.splitContainerProfiles.Panel2.Controls.Add(this.label1);
            this.splitContainerProfiles.Panel2.Controls.Add(this.flowLayoutPanel4);
            this.splitContainerProfiles.Panel2.Controls.Add(this.checkedListBoxAttachments);
            this.splitContainerProfiles.Panel2.Controls.Add(this.flowLayoutPanel3);
            this.splitContainerProfiles.Panel2.Controls.Add(this.flowLayoutPanel2);
            this.splitContainerProfiles.Panel2.Controls.Add(this.labelSelectProject);
            this.splitContainerProfiles.Panel2.Controls.Add(this.textBoxDescription);
            this.splitContainerProfiles.Panel2.Controls.Add(this.comboBoxSelectProject);
            this.splitContainerProfiles.Panel2.Controls.Add(this.checkBoxAddMailAsAttachment);
            this.splitContainerProfiles.Panel2.Controls.Add(this.checkBoxSelectAllAttachments);
            this.splitContainerProfiles.Panel2.Controls.Add(this.labelSearchPattern);
            this.splitContainerProfiles.Panel2.Controls.Add(this.textBoxSearchPattern);
            this.splitContainerProfiles.Panel2.Controls.Add(this.labelSearchScope);
            this.splitContainerProfiles.Panel2.Controls.Add(this.listBoxIssues);
            this.splitContainerProfiles.Panel2.Controls.Add(this.labelAttachments);
            this.splitContainerProfiles.Panel2.Controls.Add(this.labelComment);
            this.splitContainerProfiles.Panel2.Controls.Add(this.buttonIssueKey);
            this.splitContainerProfiles.Panel2.Controls.Add(this.labelIssueKey);
            this.splitContainerProfiles.Panel2.Controls.Add(this.textBoxIssueKey);
            // 
            // labelSeperatorLine
            // 
            this.labelSeperatorLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelSeperatorLine, "labelSeperatorLine");
            this.labelSeperatorLine.Name = "labelSeperatorLine";
            // 
            // labelProfile
            // 
            resources.ApplyResources(this.labelProfile, "labelProfile");
            this.labelProfile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.labelProfile.Name = "labelProfile";
            // 
            // comboBoxSelectProfile
            // 
            this.comboBoxSelectProfile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxSelectProfile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxSelectProfile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(225)))), ((int)(((byte)(230)))));
            this.comboBoxSelectProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSelectProfile, "comboBoxSelectProfile");
            this.comboBoxSelectProfile.FormattingEnabled = true;
            this.comboBoxSelectProfile.Name = "comboBoxSelectProfile";
            this.comboBoxSelectProfile.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSelectProfile_SelectionChangeCommitted);
            this.comboBoxSelectProfile.MouseEnter += new System.EventHandler(this.comboBox_MouseEnter);
            this.comboBoxSelectProfile.MouseLeave += new System.EventHandler(this.comboBox_MouseLeave);
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.listBoxStatus);
            this.flowLayoutPanel4.Controls.Add(this.listBoxissueTypes);
            this.flowLayoutPanel4.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // listBoxStatus
            // 
            this.listBoxStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            this.listBoxStatus.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxStatus, "listBoxStatus");
            this.listBoxStatus.Name = "listBoxStatus";
            this.listBoxStatus.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.toolTip1.SetToolTip(this.listBoxStatus, resources.GetString("listBoxStatus.ToolTip"));
            this.listBoxStatus.SelectedValueChanged += new System.EventHandler(this.listBoxStatus_SelectedValueChanged);
            this.listBoxStatus.MouseEnter += new System.EventHandler(this.listBox_MouseEnter);
            this.listBoxStatus.MouseLeave += new System.EventHandler(this.listBox_MouseLeave);
            // 
            // listBoxissueTypes
            // 
            this.listBoxissueTypes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            this.listBoxissueTypes.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxissueTypes, "listBoxissueTypes");
            this.listBoxissueTypes.Name = "listBoxissueTypes";
            this.listBoxissueTypes.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.toolTip1.SetToolTip(this.listBoxissueTypes, resources.GetString("listBoxissueTypes.ToolTip"));
            this.listBoxissueTypes.SelectedValueChanged += new System.EventHandler(this.listBoxStatus_SelectedValueChanged);
            this.listBoxissueTypes.MouseEnter += new System.EventHandler(this.listBox_MouseEnter);
            this.listBoxissueTypes.MouseLeave += new System.EventHandler(this.listBox_MouseLeave);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.checkBoxSummary);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxDescription);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxComment);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // checkBoxSummary
            // 
            resources.ApplyResources(this.checkBoxSummary, "checkBoxSummary");
            this.checkBoxSummary.Checked = true;
            this.checkBoxSummary.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSummary.Name = "checkBoxSummary";
            this.checkBoxSummary.UseVisualStyleBackColor = true;
            this.checkBoxSummary.CheckStateChanged += new System.EventHandler(this.listBoxStatus_SelectedValueChanged);
            // 
            // checkBoxDescription
            // 
            resources.ApplyResources(this.checkBoxDescription, "checkBoxDescription");
            this.checkBoxDescription.Name = "checkBoxDescription";
            this.checkBoxDescription.UseVisualStyleBackColor = true;
            this.checkBoxDescription.CheckStateChanged += new System.EventHandler(this.listBoxStatus_SelectedValueChanged);
            // 
            // checkBoxComment
            // 
            resources.ApplyResources(this.checkBoxComment, "checkBoxComment");
            this.checkBoxComment.Name = "checkBoxComment";
            this.checkBoxComment.UseVisualStyleBackColor = true;
            this.checkBoxComment.CheckStateChanged += new System.EventHandler(this.listBoxStatus_SelectedValueChanged);
            // 
            // checkedListBoxAttachments
            // 
            resources.ApplyResources(this.checkedListBoxAttachments, "checkedListBoxAttachments");
            this.checkedListBoxAttachments.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            this.checkedListBoxAttachments.CheckOnClick = true;
            this.checkedListBoxAttachments.FormattingEnabled = true;
            this.checkedListBoxAttachments.Name = "checkedListBoxAttachments";
            this.checkedListBoxAttachments.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxAttachments_SelectedIndexChanged);
            this.checkedListBoxAttachments.MouseEnter += new System.EventHandler(this.checkedListBox_MouseEnter);
            this.checkedListBoxAttachments.MouseLeave += new System.EventHandler(this.checkedListBox_MouseLeave);
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.checkBoxAddHeaderInformation);
            this.flowLayoutPanel3.Controls.Add(this.checkBoxAttachmentsOnly);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // checkBoxAddHeaderInformation
            // 
            resources.ApplyResources(this.checkBoxAddHeaderInformation, "checkBoxAddHeaderInformation");
            this.checkBoxAddHeaderInformation.Name = "checkBoxAddHeaderInformation";
            this.checkBoxAddHeaderInformation.UseVisualStyleBackColor = true;
            this.checkBoxAddHeaderInformation.CheckedChanged += new System.EventHandler(this.checkBoxAddHeaderInformation_CheckedChanged);
            // 
            // checkBoxAttachmentsOnly
            // 
            resources.ApplyResources(this.checkBoxAttachmentsOnly, "checkBoxAttachmentsOnly");
            this.checkBoxAttachmentsOnly.Name = "checkBoxAttachmentsOnly";
            this.checkBoxAttachmentsOnly.UseVisualStyleBackColor = true;
            this.checkBoxAttachmentsOnly.CheckedChanged += new System.EventHandler(this.checkBoxAttachmentsOnly_CheckedChanged);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel2.Controls.Add(this.buttonAddComment);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAddComment
            // 
            resources.ApplyResources(this.buttonAddComment, "buttonAddComment");
            this.buttonAddComment.BackColor = System.Drawing.SystemColors.HotTrack;
            this.buttonAddComment.FlatAppearance.BorderSize = 0;
            this.buttonAddComment.ForeColor = System.Drawing.SystemColors.Window;
            this.buttonAddComment.Name = "buttonAddComment";
            this.buttonAddComment.UseVisualStyleBackColor = false;
            this.buttonAddComment.Click += new System.EventHandler(this.buttonAddComment_Click);
            // 
            // labelSelectProject
            // 
            resources.ApplyResources(this.labelSelectProject, "labelSelectProject");
            this.labelSelectProject.Name = "labelSelectProject";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            this.textBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
            this.textBoxDescription.MouseEnter += new System.EventHandler(this.richTextBox_MouseEnter);
            this.textBoxDescription.MouseLeave += new System.EventHandler(this.richTextBox_MouseLeave);
            this.textBoxDescription.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textBoxDescription_MouseUp);
            // 
            // comboBoxSelectProject
            // 
            this.comboBoxSelectProject.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxSelectProject.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxSelectProject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            this.comboBoxSelectProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSelectProject, "comboBoxSelectProject");
            this.comboBoxSelectProject.FormattingEnabled = true;
            this.comboBoxSelectProject.Name = "comboBoxSelectProject";
            this.comboBoxSelectProject.SelectedValueChanged += new System.EventHandler(this.comboBoxSelectProject_SelectedValueChanged);
            this.comboBoxSelectProject.MouseEnter += new System.EventHandler(this.comboBox_MouseEnter);
            this.comboBoxSelectProject.MouseLeave += new System.EventHandler(this.comboBox_MouseLeave);
            // 
            // checkBoxAddMailAsAttachment
            // 
            resources.ApplyResources(this.checkBoxAddMailAsAttachment, "checkBoxAddMailAsAttachment");
            this.checkBoxAddMailAsAttachment.Name = "checkBoxAddMailAsAttachment";
            this.toolTip1.SetToolTip(this.checkBoxAddMailAsAttachment, resources.GetString("checkBoxAddMailAsAttachment.ToolTip"));
            this.checkBoxAddMailAsAttachment.UseVisualStyleBackColor = true;
            this.checkBoxAddMailAsAttachment.CheckedChanged += new System.EventHandler(this.checkBoxAddMailAsAttachment_CheckedChanged);
            // 
            // checkBoxSelectAllAttachments
            // 
            resources.ApplyResources(this.checkBoxSelectAllAttachments, "checkBoxSelectAllAttachments");
            this.checkBoxSelectAllAttachments.Name = "checkBoxSelectAllAttachments";
            this.checkBoxSelectAllAttachments.UseVisualStyleBackColor = true;
            this.checkBoxSelectAllAttachments.CheckedChanged += new System.EventHandler(this.checkBoxSelectAllAttachments_CheckedChanged);
            // 
            // labelSearchPattern
            // 
            resources.ApplyResources(this.labelSearchPattern, "labelSearchPattern");
            this.labelSearchPattern.Name = "labelSearchPattern";
            // 
            // textBoxSearchPattern
            // 
            this.textBoxSearchPattern.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            resources.ApplyResources(this.textBoxSearchPattern, "textBoxSearchPattern");
            this.textBoxSearchPattern.Name = "textBoxSearchPattern";
            this.textBoxSearchPattern.TextChanged += new System.EventHandler(this.textBoxSearchPattern_TextChanged);
            this.textBoxSearchPattern.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchPattern_KeyDown);
            this.textBoxSearchPattern.MouseEnter += new System.EventHandler(this.textBox_MouseEnter);
            this.textBoxSearchPattern.MouseLeave += new System.EventHandler(this.textBox_MouseLeave);
            // 
            // labelSearchScope
            // 
            resources.ApplyResources(this.labelSearchScope, "labelSearchScope");
            this.labelSearchScope.Name = "labelSearchScope";
            // 
            // listBoxIssues
            // 
            resources.ApplyResources(this.listBoxIssues, "listBoxIssues");
            this.listBoxIssues.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            this.listBoxIssues.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBoxIssues.FormattingEnabled = true;
            this.listBoxIssues.Name = "listBoxIssues";
            this.listBoxIssues.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxIssues.MouseEnter += new System.EventHandler(this.listBox_MouseEnter);
            this.listBoxIssues.MouseLeave += new System.EventHandler(this.listBox_MouseLeave);
            // 
            // labelAttachments
            // 
            resources.ApplyResources(this.labelAttachments, "labelAttachments");
            this.labelAttachments.Name = "labelAttachments";
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.Name = "labelComment";
            // 
            // buttonIssueKey
            // 
            resources.ApplyResources(this.buttonIssueKey, "buttonIssueKey");
            this.buttonIssueKey.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonIssueKey.FlatAppearance.BorderSize = 0;
            this.buttonIssueKey.Image = global::outlook2jira.Properties.Resources.Search_16x;
            this.buttonIssueKey.Name = "buttonIssueKey";
            this.buttonIssueKey.UseVisualStyleBackColor = true;
            this.buttonIssueKey.Click += new System.EventHandler(this.buttonIssueKey_Click);
            // 
            // labelIssueKey
            // 
            resources.ApplyResources(this.labelIssueKey, "labelIssueKey");
            this.labelIssueKey.Name = "labelIssueKey";
            // 
            // textBoxIssueKey
            // 
            this.textBoxIssueKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(240)))));
            resources.ApplyResources(this.textBoxIssueKey, "textBoxIssueKey");
            this.textBoxIssueKey.Name = "textBoxIssueKey";
            this.toolTip1.SetToolTip(this.textBoxIssueKey, resources.GetString("textBoxIssueKey.ToolTip"));
            this.textBoxIssueKey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.issueKeyCheckKeys);
            this.textBoxIssueKey.MouseEnter += new System.EventHandler(this.textBox_MouseEnter);
            this.textBoxIssueKey.MouseLeave += new System.EventHandler(this.textBox_MouseLeave);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.splitContainerProfiles);
            this.Name = "AddCommentDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.splitContainerProfiles.Panel1.ResumeLayout(false);
            this.splitContainerProfiles.Panel1.PerformLayout();
            this.splitContainerProfiles.Panel2.ResumeLayout(false);
            this.splitContainerProfiles.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerProfiles)).EndInit();
            this.splitContainerProfiles.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxSelectProject;
        private System.Windows.Forms.Label labelSelectProject;
        private System.Windows.Forms.Label labelSearchPattern;
        private System.Windows.Forms.TextBox textBoxSearchPattern;
        private System.Windows.Forms.Label labelSearchScope;
        private System.Windows.Forms.CheckBox checkBoxSummary;
        private System.Windows.Forms.CheckBox checkBoxDescription;
        private System.Windows.Forms.CheckBox checkBoxComment;
        /// <summary>
        /// Bound to JiraIssue lists; its SelectedItems are read as JiraIssue when comments are
        /// added.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxIssues;
        private System.Windows.Forms.CheckBox checkBoxAddHeaderInformation;
        private System.Windows.Forms.Label labelComment;
        /// <summary>
        /// Bound to Status objects; each selected entry becomes part of the status filter.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxStatus;
        private System.Windows.Forms.TextBox textBoxIssueKey;
        private System.Windows.Forms.Label labelIssueKey;
        private System.Windows.Forms.Button buttonIssueKey;
        /// <summary>
        /// Entries follow _attachmentDictionary's order and are passed with it to the O2JUtils
        /// helpers.
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBoxAttachments;
        private System.Windows.Forms.Label labelAttachments;
        private System.Windows.Forms.CheckBox checkBoxAddMailAsAttachment;
        private System.Windows.Forms.RichTextBox textBoxDescription;
        private System.Windows.Forms.CheckBox checkBoxAttachmentsOnly;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBoxSelectAllAttachments;
        private System.Windows.Forms.Label labelProfile;
        private System.Windows.Forms.ComboBox comboBoxSelectProfile;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContainerProfiles;
        private System.Windows.Forms.Label labelSeperatorLine;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.ListBox listBoxissueTypes;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Visibility is managed by setAddCommentButtonStatus, PopulateForm and the no-projects
        /// branch.
        /// </summary>
        private System.Windows.Forms.Button buttonAddComment;
    }
}
