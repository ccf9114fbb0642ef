/*
 * A Windows Forms dialog that edits the advanced settings for one connection slot in the shared
 * O2JSettings object. The constructor first probes the server with the stored credentials. If the
 * probe throws, it shows an error, closes itself and opens the login dialog. Otherwise it fills
 * the controls from the settings, fetches issue types and custom fields from the server, and sets
 * which controls are enabled. Most edit events route to inputControls_TextChanged, which enables
 * Save; Save validates the custom issue-key pattern, writes every control back through the
 * settings setters, persists and closes. The project-mapping grid is bound to a BindingList that
 * supports drag-and-drop reordering and clearing cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using outlook2jira.RemoteClient;
using outlook2jira.Settings;

namespace outlook2jira
{
    public class ConfigAdvanced : Form
    {
        /// <summary>
        /// Shared settings object, read once when the type is initialised; every getter and setter
        /// in this form takes _index to pick the connection slot.
        /// </summary>
        private static O2JSettings _userProperties = O2JSettings.Settings;

        /// <summary>
        /// Supplies the localized texts for message boxes, the combo placeholders and the grid
        /// column headers.
        /// </summary>
        private readonly ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Connection slot this dialog edits; it is passed to every settings call, to each
        /// JiraRestClient and to ConfigLogin.
        /// </summary>
        private readonly int _index = -1;
        /// <summary>
        /// Created by checkForProperConnectionSettings and then reused by loadIssueTypes and
        /// loadCustomFields, so the probe must run before either of them.
        /// </summary>
        private IJiraRemoteClient _remoteJiraClient;
        /// <summary>
        /// Only passed on to ConfigLogin when the connection probe fails; this form never invokes
        /// it itself.
        /// </summary>
        private readonly Action _updateDatagridView;
        /// <summary>
        /// Rows shown in the mapping grid; grid edits and drag-and-drop change this list, and
        /// saveProjectMappings filters it when saving.
        /// </summary>
        private BindingList<RegExProjectMapping> _regExMappings;
        /// <summary>
        /// Drag threshold around the mouse-down point; Rectangle.Empty means the press missed every
        /// row, so MouseMove starts no drag.
        /// </summary>
        private Rectangle _dragBoxFromMouseDown;
        /// <summary>
        /// Row where the drag began, or -1 from HitTest; DragDrop may also increment it while it
        /// rearranges the list.
        /// </summary>
        private int _rowIndexFromMouseDown;
        private int _rowIndexOfItemUnderMouseToDrop;
        /// <summary>
        /// Text of the JEMH profile item seen at the last selection change, used to deselect an
        /// item when it is clicked again.
        /// </summary>
        private string _selectedJemhProfileId;

        private IContainer components;
        private CheckBox checkBoxAssign;
        private Button buttonSave;
        private Button buttonCancel;
        private GroupBox groupBoxMisc;
        private CheckBox checkBoxDisplayConfirmationComment;
        private CheckBox checkBoxEmbeddedBrowser;
        private GroupBox groupBoxCommentMisc;
        private CheckBox checkBoxDefaultIssueType;
        private ComboBox comboBoxAllIssueTypes;
        private TabControl tabControlAdvancedConfig;
        private TabPage createIssueTab;
        private TabPage addCommentTab;
        private TabPage commonTab;
        private Label labelProjectMappingDescription;
        private CheckBox checkBoxDisplayConfirmation;
        private GroupBox groupBox1;
        private GroupBox groupBoxCommonMisc;
        private CheckBox checkBoxHeaderInformation;
        private GroupBox groupBoxCommentPreselectIssue;
        private TextBox textBoxCommentCustomPattern;
        private RadioButton radioButtonCommentCustomPattern;
        private RadioButton radioButtonCommentDefaultIssueKey;
        private Button buttonTestRegex;
        private TextBox textBoxTestRegex;
        private Label labelExampleString;
        private Label labelProjectKeyPattern;
        private TabPage projectMappingTab;
        private GroupBox groupBoxAttachments;
        private TabPage jemhTab;
        private Label labelJEMHInfoProfiles;
        private CheckBox checkBoxAcivateJEMH;
        private Label labelJEMHInfoGeneral;
        private ListBox listBoxJEMHProfiles;
        private PictureBox pictureBox1;
        private CheckBox checkBoxAddDescription;
        private CheckBox checkBoxDisableWikify;
        private TabPage attachmentsTab;
        private GroupBox groupBoxEmailAsAttachment;
        private ComboBox comboBoxMailAsAttachmentFileName;
        private Label labelNamingConvention;
        private ComboBox comboBoxMailAsAttachmentMailFormat;
        private Label labelDefaultMailAttachmentFormat;
        private CheckBox checkBoxAddMailAsAttachment;
        private GroupBox groupBoxAttachmentsMisc;
        private Panel panelPreselectAttachments;
        private CheckBox checkBoxPreselectAttachmentsAllOther;
        private CheckBox checkBoxPreselectAttachmentsImages;
        private CheckBox checkBoxPreselectAttachments;
        private CheckBox checkBoxAddTimestampToAttachment;
        private CheckBox checkBoxThumbnailImages;
        private Label labelCFMapCC;
        private Label labelCFMapRecipient;
        private Label labelCFMapSender;
        private ComboBox comboBoxCFMapCC;
        private ComboBox comboBoxCFMapRecipient;
        private ComboBox comboBoxCFMapSender;
        private Label labelJemhNotForCloud;
        private ComboBox comboBoxCFMapDateTime;
        private Label labelCFMapDate;
        private CheckBox checkBoxDisableAutoSearch;
        private DataGridView dgvProjectMapping;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label labelHintDefaultIssueType;

        /// <summary>
        /// Order matters: controls must exist before any handler or loader touches them. The
        /// preselect handler is attached here in addition to the designer's one, so a change both
        /// marks the form dirty and toggles the sub-panel.
        /// </summary>
        public ConfigAdvanced(int index, Action updateDatagridView)
        {
            _index = index;
            _updateDatagridView = updateDatagridView;
            InitializeComponent();
            checkBoxPreselectAttachments.CheckedChanged += checkBoxPreselectAttachments_CheckedChanged;
            // May close the form and show the login dialog modally; the constructor only continues
            // after that dialog has been closed.
            checkForProperConnectionSettings();
            // Relies on the failed probe's Close having left the form disposed; without this
            // return the loaders would run against a form that is already closed.
            if (IsDisposed) return;
            loadSettings();
            loadIssueTypes();
            loadCustomFields();
            enableDisableRelatedControls();
        }

        /// <summary>
        /// Uses the API token for cloud deployments and the password otherwise. Any exception
        /// counts as incomplete settings, including a null deployment type, whose Equals call
        /// throws inside the try block.
        /// </summary>
        private void checkForProperConnectionSettings()
        {
            try
            {
                _remoteJiraClient = new JiraRestClient(_index);
                string password;
                if (_userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
                {
                    password = _userProperties.getJiraApiToken(_index);
                }
                else
                {
                    password = _userProperties.getJiraPassword(_index);
                }
                // Only the probe's success matters here; its return value is discarded.
                _remoteJiraClient.GetServerInfo(_userProperties.getJiraUsername(_index), password, _userProperties.getJiraUrl(_index));
            }
            catch (Exception)
            {
                MessageBox.Show(_resMan.GetString("connectionSettingsIncomplete"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closes before the login dialog opens, so the user sees only the login dialog;
                // the constructor then sees IsDisposed and stops.
                Close();
                ConfigLogin configLogin = new ConfigLogin(_index, _updateDatagridView);
                configLogin.ShowDialog();
            }
        }

        /// <summary>
        /// Each assignment to Checked raises that control's CheckedChanged handler, which is why
        /// Save is disabled again at the end.
        /// </summary>
        private void loadSettings()
        {
            checkBoxHeaderInformation.Checked = _userProperties.isHeaderInformation(_index);
            checkBoxDisplayConfirmation.Checked = _userProperties.isDisplayConfirmationOnCreate(_index);
            checkBoxDisplayConfirmationComment.Checked = _userProperties.isDisplayConfirmationOnComment(_index);
            checkBoxEmbeddedBrowser.Checked = _userProperties.isDisplayEmbeddedBrowser(_index);
            checkBoxAssign.Checked = _userProperties.isAssignToAuthor(_index);
            checkBoxDefaultIssueType.Checked = _userProperties.isUseDefaultIssueType(_index);
            radioButtonCommentDefaultIssueKey.Checked = _userProperties.isUseDefaultIssueKeyPattern(_index);
            radioButtonCommentCustomPattern.Checked = _userProperties.isUseCustomIssueKeyPattern(_index);
            textBoxCommentCustomPattern.Text = _userProperties.getCustomIssueKeyPattern(_index);
            checkBoxThumbnailImages.Checked = _userProperties.isUseThumbnailAttribute(_index);
            checkBoxAddTimestampToAttachment.Checked = _userProperties.isAddTimestampToAttachmentFilename(_index);
            checkBoxPreselectAttachments.Checked = _userProperties.isPreselectAttachments(_index);
            checkBoxPreselectAttachmentsImages.Checked = _userProperties.isPreselectAttachmentsImages(_index);
            checkBoxPreselectAttachmentsAllOther.Checked = _userProperties.isPreselectAttachmentsAllOther(_index);
            // If the stored value is true, this raises checkBoxAcivateJEMH_CheckedChanged, which
            // calls the server and fills the profile list with the stored default preselected.
            checkBoxAcivateJEMH.Checked = _userProperties.isJEMHActivated(_index);
            checkBoxAddMailAsAttachment.Checked = _userProperties.isAddMailAsAttachment(_index);
            checkBoxAddDescription.Checked = _userProperties.isDoNotAddDescription(_index);
            checkBoxDisableWikify.Checked = _userProperties.isWikifyDisabled(_index);
            checkBoxDisableAutoSearch.Checked = _userProperties.isAutoSearchForIssuesForCommentsDisabled(_index);

            // An empty stored format falls back to the first list item, so the combo never starts
            // with no selection.
            if (string.IsNullOrEmpty(_userProperties.getAddMailAsAttachmentMailFormat(_index)) )
            {
                comboBoxMailAsAttachmentMailFormat.SelectedIndex = 0;
            }
            else
            {
                comboBoxMailAsAttachmentMailFormat.Text = _userProperties.getAddMailAsAttachmentMailFormat(_index);
            }

            if (string.IsNullOrEmpty(_userProperties.getAddMailAsAttachmentFileName(_index)) ) 
            {
                comboBoxMailAsAttachmentFileName.SelectedIndex = 0;
            }
            else
            {
                comboBoxMailAsAttachmentFileName.Text = _userProperties.getAddMailAsAttachmentFileName(_index);
            }

            // Wraps a new list of the stored mappings, so rows added or removed here do not change
            // the stored array until Save calls setProjectMapping.
            _regExMappings = new BindingList<RegExProjectMapping>(_userProperties.getProjectMapping(_index).ToList());
            dgvProjectMapping.DataSource = _regExMappings;
            // Sets the data source again and then applies the localized headers and fill sizing to
            // the generated columns.
            SetDataSourceProjectMappingDgv();
            // Each row the grid adds gets a Parent snapshot of the list as it stands at that
            // moment.
            _regExMappings.AddingNew += (s, a) => { a.NewObject = new RegExProjectMapping { Parent = _regExMappings.ToList() }; };
            // Undoes the Save enabling caused by the CheckedChanged events raised above, so Save
            // starts disabled.
            buttonSave.Enabled = false;
        }

        /// <summary>
        /// Only disables controls. The CheckedChanged handlers re-enable them later, so this just
        /// brings the initial state in line with the loaded values.
        /// </summary>
        private void enableDisableRelatedControls()
        { 
            // Unlike the probe, this checks the deployment type for null first. A null or
            // non-cloud type keeps JEMH usable and hides the cloud notice.
            if (!string.IsNullOrEmpty(_userProperties.getJiraDeploymentType(_index)) && _userProperties.getJiraDeploymentType(_index).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
            {
                // If JEMH was stored as active, unchecking it here raises its handler, which
                // disables the profile list and enables Save.
                checkBoxAcivateJEMH.Checked = false;
                checkBoxAcivateJEMH.Enabled = false;
            }
            else
            {
                labelJemhNotForCloud.Visible = false;
            }
            if (!checkBoxDefaultIssueType.Checked)
            {
                comboBoxAllIssueTypes.Enabled = false;
            }
            if (!radioButtonCommentCustomPattern.Checked)
            {
                textBoxCommentCustomPattern.Enabled = false;
                textBoxTestRegex.Enabled = false;
                buttonTestRegex.Enabled = false;
                labelProjectKeyPattern.Enabled = false;
                labelExampleString.Enabled = false;
            }
            if (!checkBoxPreselectAttachments.Checked)
            {
                panelPreselectAttachments.Enabled = false;
            }
        }

        /// <summary>
        /// Assumes the generated columns put the project key first and the regex pattern second.
        /// Used both at load time and after each drop, when the data source is reset.
        /// </summary>
        private void SetDataSourceProjectMappingDgv()
        {
            dgvProjectMapping.DataSource = _regExMappings;
            dgvProjectMapping.Columns[0].HeaderText =  _resMan.GetString("projectMapping_jiraProjectKey");
            dgvProjectMapping.Columns[1].HeaderText = _resMan.GetString("projectMapping_mailAddresspattern"); 
            dgvProjectMapping.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // An invalid custom pattern aborts the whole save, so nothing is written; the pattern
            // is not checked when the default-pattern radio button is selected.
            if (radioButtonCommentCustomPattern.Checked && !O2JUtils.isIssueKeyPatternValid(textBoxCommentCustomPattern.Text))
            {
                return;
            }
            //general configuration
            _userProperties.setHeaderInformation(checkBoxHeaderInformation.Checked, _index);
            _userProperties.setDisplayConfirmationOnCreate(checkBoxDisplayConfirmation.Checked, _index);
            _userProperties.setDisplayConfirmationOnComment(checkBoxDisplayConfirmationComment.Checked, _index);
            _userProperties.setDisplayEmbeddedBrowser(checkBoxEmbeddedBrowser.Checked, _index);
            _userProperties.setAssignToAuthor(checkBoxAssign.Checked, _index);
            _userProperties.setUseDefaultIssueType(checkBoxDefaultIssueType.Checked, _index);
            // When the placeholder is selected, its Id "0" is stored as the default issue type.
            _userProperties.setDefaultIssueType(comboBoxAllIssueTypes.SelectedValue.ToString(), _index);
            _userProperties.setUseDefaultIssueKeyPattern(radioButtonCommentDefaultIssueKey.Checked, _index);
            _userProperties.setUseCustomIssueKeyPattern(radioButtonCommentCustomPattern.Checked, _index);
            _userProperties.setCustomIssueKeyPattern(textBoxCommentCustomPattern.Text, _index);
            _userProperties.setUseThumbnailAttribute(checkBoxThumbnailImages.Checked, _index);
            _userProperties.setAddTimestampToAttachmentFilename(checkBoxAddTimestampToAttachment.Checked, _index);
            _userProperties.setPreselectAttachments(checkBoxPreselectAttachments.Checked, _index);
            _userProperties.setPreselectAttachmentsImages(checkBoxPreselectAttachmentsImages.Checked, _index);
            _userProperties.setPreselectAttachmentsAllOther(checkBoxPreselectAttachmentsAllOther.Checked, _index);
            _userProperties.setJEMHActivated(checkBoxAcivateJEMH.Checked, _index);
            _userProperties.setAddMailAsAttachment(checkBoxAddMailAsAttachment.Checked, _index);
            _userProperties.setAddMailAsAttachmentMailFormat(comboBoxMailAsAttachmentMailFormat.Text, _index);
            _userProperties.setAddMailAsAttachmentFileName(comboBoxMailAsAttachmentFileName.Text, _index);
            _userProperties.setDoNotAddDescription(checkBoxAddDescription.Checked, _index);
            _userProperties.setWikifyDisabled(checkBoxDisableWikify.Checked, _index);
            _userProperties.setAutoSearchForIssuesForCommentsDisabled(checkBoxDisableAutoSearch.Checked, _index);
            // As with issue types, "0" is stored when the deactivated placeholder is selected in
            // any of these four combos.
            _userProperties.setCopyMailAddressToCFSender(comboBoxCFMapSender.SelectedValue.ToString(), _index);
            _userProperties.setCopyMailAddressToCFRecipient(comboBoxCFMapRecipient.SelectedValue.ToString(), _index);
            _userProperties.setCopyMailAddressToCFCc(comboBoxCFMapCC.SelectedValue.ToString(), _index);
            _userProperties.setCopyDateToCFDate(comboBoxCFMapDateTime.SelectedValue.ToString(), _index);
            _userProperties.setProjectMapping(saveProjectMappings(), _index);


            //save JEMH profile id
            if (listBoxJEMHProfiles.SelectedIndex != -1)
            {
                // Items are added as JEMHProfile objects in the JEMH checkbox handler, so this
                // cast holds for any selected item.
                JEMHProfile jp = (JEMHProfile)listBoxJEMHProfiles.SelectedItem;
                _userProperties.setJEMHDefaultProfileId(jp.Id, _index);
            }
            else
            {
                // An empty id is stored when no profile is selected, including after a selected
                // item was clicked again to deselect it.
                _userProperties.setJEMHDefaultProfileId("", _index);
            }

            //save all settings
            _userProperties.Save();
            // Persisting happens only on this path; Cancel closes without calling any setter.
            closeWindow();
        }

        /// <summary>
        /// Keeps a row when either its key or its pattern is non-empty. For example, ("ABC", "x"),
        /// ("", "") and ("", "y") give the first and third rows. This drops rows emptied by Delete
        /// or left blank by a drag to the end.
        /// </summary>
        private RegExProjectMapping[] saveProjectMappings()
        {
                return _regExMappings.Where(x => !string.IsNullOrEmpty(x.ProjectKey) || !string.IsNullOrEmpty(x.RegexPattern)).ToArray();  
        }

        /// <summary>
        /// Enables the issue-type combo only while a default type is in use, and marks the form
        /// dirty.
        /// </summary>
        private void checkBoxDefaultIssueType_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxDefaultIssueType.Checked)
            {
                comboBoxAllIssueTypes.Enabled = true;
            }
            else
            {
                comboBoxAllIssueTypes.Enabled = false;
            }
            inputControls_TextChanged(sender, e);
        }

        /// <summary>
        /// A failed fetch, or a result that is not a List&lt;IssueType&gt;, shows the error and
        /// continues with an empty list, leaving only the placeholder to choose from.
        /// </summary>
        private void loadIssueTypes()
        {
            List<IssueType> issueTypes = new List<IssueType>();
            
            try
            {
                issueTypes = (List<IssueType>)_remoteJiraClient.GetIssueTypes();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            //add an empty element ("select default issue type") into the combobox
            var emptyIssue = new IssueType();
            emptyIssue.Name = _resMan.GetString("selectDefaultIssueType");
            emptyIssue.Id = "0";

            var comboboxItems = new List<IssueType>();
            comboboxItems.AddRange(issueTypes);
            // Placeholder with Id "0" at index 0; binding selects the first item, so the
            // placeholder shows unless a stored id matches below.
            comboboxItems.Insert(0, emptyIssue);

            // Display and value members are set before DataSource so that SelectedValue resolves
            // to Id as soon as the list is bound.
            comboBoxAllIssueTypes.DisplayMember = "Name";
            comboBoxAllIssueTypes.ValueMember = "Id";
            comboBoxAllIssueTypes.DataSource = comboboxItems;

            //select and show setting in comboBox
            string defaultIssueType = _userProperties.getDefaultIssueType(_index);
            // Checks that the stored id still exists on the server; a stale id leaves the
            // placeholder selected rather than setting an unknown value.
            if (!string.IsNullOrEmpty(defaultIssueType) && comboBoxAllIssueTypes.Items.Cast<IssueType>().Any(x => x.Id.Equals(defaultIssueType)))
            {
                comboBoxAllIssueTypes.SelectedValue = defaultIssueType;
            }
        }

        /// <summary>
        /// Attached in the constructor; it greys out the images and all-other options whenever
        /// general preselection is off.
        /// </summary>
        private void checkBoxPreselectAttachments_CheckedChanged(object sender, EventArgs e)
        {
            panelPreselectAttachments.Enabled = checkBoxPreselectAttachments.Checked;
        }

        /// <summary>
        /// Follows the same fetch, placeholder and restore pattern as loadIssueTypes, but for four
        /// combos that share two lists.
        /// </summary>
        private void loadCustomFields()
        {
            List<Field> fields = new List<Field>();

            try
            {
                fields = (List<Field>)_remoteJiraClient.GetFields();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            //add an empty element ("deactivated") into the combobox
            var emptyField = new Field();
            emptyField.Name = _resMan.GetString("copyToCFDeactivated");
            emptyField.Id = "0";

            //combine relevant string fields into list
            var fieldListString = getCustomFieldsByType(fields, "string");
            // The same placeholder object heads both lists, so every combo offers "0" as its
            // deactivated choice.
            fieldListString.Insert(0, emptyField);
            //combine relevant datetime fields into list
            var fieldListDatetime = getCustomFieldsByType(fields, "datetime");
            fieldListDatetime.Insert(0, emptyField);

            // The three mail-address combos share one list object; each gets its own binding
            // context in BindCustomFieldsToCombobox, so their selections move independently.
            BindCustomFieldsToCombobox(comboBoxCFMapSender, fieldListString);
            BindCustomFieldsToCombobox(comboBoxCFMapRecipient, fieldListString);
            BindCustomFieldsToCombobox(comboBoxCFMapCC, fieldListString);
            BindCustomFieldsToCombobox(comboBoxCFMapDateTime, fieldListDatetime);

            //load current settings (sender)
            string cfSender = _userProperties.getCopyMailAddressToCFSender(_index);
            // Each restore checks the stored field id against the bound items; a missing or stale
            // id leaves the deactivated placeholder selected.
            if (!string.IsNullOrEmpty(cfSender) && comboBoxCFMapSender.Items.Cast<Field>().Any(x => x.Id.Equals(cfSender)))
            {
                comboBoxCFMapSender.SelectedValue = cfSender;
            }
            //load current settings (recipient)
            string cfRecipient = _userProperties.getCopyMailAddressToCFRecipient(_index);
            if (!string.IsNullOrEmpty(cfRecipient) && comboBoxCFMapRecipient.Items.Cast<Field>().Any(x => x.Id.Equals(cfRecipient)))
            {
                comboBoxCFMapRecipient.SelectedValue = cfRecipient;
            }
            //load current settings (cc)
            string cfCc = _userProperties.getCopyMailAddressToCFCc(_index);
            if (!string.IsNullOrEmpty(cfCc) && comboBoxCFMapCC.Items.Cast<Field>().Any(x => x.Id.Equals(cfCc)))
            {
                comboBoxCFMapCC.SelectedValue = cfCc;
            }
            //load current settings (datetime)
            string cfDateTime = _userProperties.getCopyDateToCFDate(_index);
            if (!string.IsNullOrEmpty(cfDateTime) && comboBoxCFMapDateTime.Items.Cast<Field>().Any(x => x.Id.Equals(cfDateTime)))
            {
                comboBoxCFMapDateTime.SelectedValue = cfDateTime;
            }
        }
        
        /// <summary>
        /// Keeps fields that are non-null, custom, have a schema and whose schema type equals the
        /// type argument exactly. An exception inside the query, such as a null schema type, is
        /// thrown before AddRange, so the result is empty rather than partial.
        /// </summary>
        private static List<Field> getCustomFieldsByType(List<Field> fields, string type)
        {
            List<Field> customFields = new List<Field>();

            try
            {
                //get list of custom fields of the given type
                customFields.AddRange(fields
                                .Where(x => x != null).Where(x => x.Custom).Where(x => x.Schema != null)
                                .Where(x => x.Schema.Type.Equals(type)).ToList());
            }
            catch (Exception)
            {
                //if GetFields returns unexpected values, don't show any custom fields
            }

            return customFields;
        }
        /// <summary>
        /// A fresh BindingContext must be set before DataSource. Without it, combos bound to the
        /// same list share one currency manager and change selection together.
        /// </summary>
        private void BindCustomFieldsToCombobox(ComboBox comboBox, List<Field> fields)
        {
            comboBox.BindingContext = new BindingContext();
            comboBox.DataSource = fields;
            comboBox.DisplayMember = "Name";
            comboBox.ValueMember = "Id";
        }

        /// <summary>
        /// Enables the pattern box and the test controls only while the custom pattern is chosen,
        /// and marks the form dirty.
        /// </summary>
        private void radioButtonCommentCustomPattern_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonCommentCustomPattern.Checked)
            {
                textBoxCommentCustomPattern.Enabled = true;
                textBoxTestRegex.Enabled = true;
                buttonTestRegex.Enabled = true;
                labelProjectKeyPattern.Enabled = true;
                labelExampleString.Enabled = true;
            }
            else
            {
                textBoxCommentCustomPattern.Enabled = false;
                textBoxTestRegex.Enabled = false;
                buttonTestRegex.Enabled = false;
                labelProjectKeyPattern.Enabled = false;
                labelExampleString.Enabled = false;
            }
            inputControls_TextChanged(sender, e);
        }

        /// <summary>
        /// Starts with the "no input" text, shown when either box is empty. An invalid pattern
        /// returns without any dialog from this method.
        /// </summary>
        private void buttonTestRegex_Click(object sender, EventArgs e)
        {
            string resultString = _resMan.GetString("testRegexNoInput");
            if (!string.IsNullOrEmpty(textBoxCommentCustomPattern.Text) && !string.IsNullOrEmpty(textBoxTestRegex.Text))
            {
                if (!O2JUtils.isIssueKeyPatternValid(textBoxCommentCustomPattern.Text))
                {
                    return;
                }
                // Runs the pattern against the sample text. Two matches A and B give the match
                // text followed by "A, B", and an empty list gives the no-match text.
                List<string> matchList = O2JUtils.GetIssueKeyFromSubject(textBoxTestRegex.Text, textBoxCommentCustomPattern.Text, _index);
                if (matchList.Count > 0)
                {
                    resultString = _resMan.GetString("testRegexMatch") + " " + String.Join(", ", matchList);
                }
                else
                {
                    resultString = _resMan.GetString("testRegexNoMatch");
                }
            }
            MessageBox.Show(resultString, _resMan.GetString("testRegexProjectKey"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Marks the form dirty first, so unchecking it in the empty-profiles case still enables
        /// Save. Checking it clears the list and reloads profiles from the server on every check.
        /// </summary>
        private void checkBoxAcivateJEMH_CheckedChanged(object sender, EventArgs e)
        {
            inputControls_TextChanged(sender, e);
            if (checkBoxAcivateJEMH.Checked)
            {
                listBoxJEMHProfiles.Enabled = true;
                labelJEMHInfoProfiles.Enabled = true;
                listBoxJEMHProfiles.Items.Clear();

                // A separate client built with "jemh" and the slot index, used only to fetch
                // profiles.
                IJiraRemoteClient restClient = new JiraRestClient("jemh", _index);

                try
                {
                    var jemhProfiles = (List<JEMHProfile>)restClient.GetJEMHProfiles();
                    if (jemhProfiles.Count == 0)
                    {
                        MessageBox.Show(_resMan.GetString("jemhNoProfilesFound"), "JEMH", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Unchecking here re-enters this handler through the else branch, which
                        // disables the list before the return.
                        checkBoxAcivateJEMH.Checked = false;
                        return;
                    }

                    string jemhDefaultProfileId = _userProperties.getJEMHDefaultProfileId(_index);
                    foreach (JEMHProfile jemhProfile in jemhProfiles)
                    {
                        // Add returns the new item's index. Selecting the stored default raises
                        // the list's change events, which mark the form dirty and record the
                        // selected text.
                        int index = listBoxJEMHProfiles.Items.Add(jemhProfile);
                        if (jemhDefaultProfileId.Equals(jemhProfile.Id))
                        {
                            listBoxJEMHProfiles.SelectedIndex = index;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                listBoxJEMHProfiles.Enabled = false;
                labelJEMHInfoProfiles.Enabled = false;
            }
        }

        //deselect listBoxJEMHProfiles if selected value is clicked again
        private void listBoxJEMHProfiles_SelectedValueChanged(object sender, EventArgs e)
        {
            // A selection whose text equals the remembered text is cleared, so clicking the
            // selected profile again deselects it. Whenever the handler runs with nothing
            // selected, the remembered text becomes null, so the next click selects normally.
            if (sender is ListBox listBox)
            {
                if(listBox.SelectedItem != null && listBox.SelectedItem.ToString().Equals(_selectedJemhProfileId))
                {
                    _selectedJemhProfileId = listBox.SelectedItem.ToString();
                    listBox.SetSelected(listBox.SelectedIndex, false);
                }
                else
                {
                    _selectedJemhProfileId = listBox.SelectedItem?.ToString();
                }
                    
            }
        }


        /// <summary>
        /// Any cell edit, including cells cleared by Delete, enables Save.
        /// </summary>
        private void dgvProjectMapping_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            buttonSave.Enabled = true;
        }

        /// <summary>
        /// A drag starts only while the left button is held and the pointer has left the threshold
        /// box set on mouse down; the row object is passed as drag data.
        /// </summary>
        private void dgvProjectMapping_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // If the mouse moves outside the rectangle, start the drag.
                if (_dragBoxFromMouseDown != Rectangle.Empty &&
                    !_dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    // Proceed with the drag and drop, passing in the row.                    
                    dgvProjectMapping.DoDragDrop(dgvProjectMapping.Rows[_rowIndexFromMouseDown], DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// HitTest gives -1 for headers and empty space. If DragSize were 4 by 4, a press at (100,
        /// 50) would give a box from (98, 48) of size 4 by 4, so a move to (103, 50) starts the
        /// drag.
        /// </summary>
        private void dgvProjectMapping_MouseDown(object sender, MouseEventArgs e)
        {
            _rowIndexFromMouseDown = dgvProjectMapping.HitTest(e.X, e.Y).RowIndex;
            if (_rowIndexFromMouseDown != -1)
            {
                // Remember the point where the mouse down occurred. 
                // The DragSize indicates the size that the mouse can move 
                // before a drag event should be started.                
                Size dragSize = SystemInformation.DragSize;

                // Create a rectangle using the DragSize, with the mouse position being
                // at the center of the rectangle.
                _dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
            {
                // Reset the rectangle if the mouse is not over a row.
                _dragBoxFromMouseDown = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Auto-scrolls one row per DragOver event while the cursor is in the top or bottom five
        /// percent band. With Location.Y 20 and Height 200, the bands are below 30 and above 210.
        /// </summary>
        private void dgvProjectMapping_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;

            int yMouse = PointToClient(Cursor.Position).Y;
            if (yMouse > (this.dgvProjectMapping.Location.Y + dgvProjectMapping.Height * 0.95))
            {
                if (dgvProjectMapping.FirstDisplayedScrollingRowIndex < dgvProjectMapping.RowCount - 1)
                {
                    dgvProjectMapping.FirstDisplayedScrollingRowIndex = dgvProjectMapping.FirstDisplayedScrollingRowIndex + 1;
                }
            }

            if (yMouse < (this.dgvProjectMapping.Location.Y + dgvProjectMapping.Height * 0.05))
            {
                if (dgvProjectMapping.FirstDisplayedScrollingRowIndex > 0)
                {
                    dgvProjectMapping.FirstDisplayedScrollingRowIndex = dgvProjectMapping.FirstDisplayedScrollingRowIndex - 1;
                }
            }
        }

        /// <summary>
        /// The event's X and Y are screen coordinates, hence the conversion. A drop outside every
        /// row gives -1 and changes nothing. The moved values are copied into a new object before
        /// the list is rearranged.
        /// </summary>
        private void dgvProjectMapping_DragDrop(object sender, DragEventArgs e)
        {
            Point clientPoint = dgvProjectMapping.PointToClient(new Point(e.X, e.Y));

            _rowIndexOfItemUnderMouseToDrop = dgvProjectMapping.HitTest(clientPoint.X, clientPoint.Y).RowIndex;

            if (e.Effect == DragDropEffects.Move && _rowIndexOfItemUnderMouseToDrop >= 0)
            {
                RegExProjectMapping tmp = new RegExProjectMapping
                {
                    ProjectKey = _regExMappings[_rowIndexFromMouseDown].ProjectKey,
                    RegexPattern = _regExMappings[_rowIndexFromMouseDown].RegexPattern
                };
                //we are not in the last row --> insert moved row at the row below mouse position
                if (_rowIndexOfItemUnderMouseToDrop < _regExMappings.Count)
                {
                    //if the target row is empty, simply set values
                    if (string.IsNullOrEmpty(_regExMappings[_rowIndexOfItemUnderMouseToDrop].RegexPattern) &&
                        string.IsNullOrEmpty(_regExMappings[_rowIndexOfItemUnderMouseToDrop].ProjectKey))
                    {
                        // Dropping onto an empty row fills that row and removes the source. For
                        // example, [A, empty, B] with B dragged onto row 1 becomes [A, B].
                        _regExMappings[_rowIndexOfItemUnderMouseToDrop].RegexPattern = tmp.RegexPattern;
                        _regExMappings[_rowIndexOfItemUnderMouseToDrop].ProjectKey = tmp.ProjectKey;
                        _regExMappings.RemoveAt(_rowIndexFromMouseDown);
                    }
                    else
                    {
                        if (_rowIndexOfItemUnderMouseToDrop > _rowIndexFromMouseDown)
                        {
                            // Moving down inserts after the target; the earlier source index is
                            // unaffected. For example, [A, B, C] with A dropped on B becomes [A,
                            // B, A, C] and then [B, A, C].
                            _regExMappings.Insert(++_rowIndexOfItemUnderMouseToDrop, tmp);
                            _regExMappings.RemoveAt(_rowIndexFromMouseDown);
                        }
                        else
                        {
                            // Moving up or onto itself inserts at the target, which shifts the
                            // source down one, hence the incremented removal. For example, [A, B,
                            // C] with C dropped on A becomes [C, A, B, C] and then [C, A, B]; a
                            // self-drop leaves the order unchanged.
                            _regExMappings.Insert(_rowIndexOfItemUnderMouseToDrop, tmp);
                            _regExMappings.RemoveAt(++_rowIndexFromMouseDown);
                        }
                    }
                }
                else //we are in the last (empty) row --> add moved row at the end
                {
                    //clear old row value
                    _regExMappings[_rowIndexFromMouseDown].ProjectKey = "";
                    // Dropping on the grid's new-row line blanks the source instead of removing it
                    // and appends the copy; the blank row is dropped by saveProjectMappings on
                    // Save.
                    _regExMappings[_rowIndexFromMouseDown].RegexPattern = "";
                    _regExMappings.Add(tmp);
                }
                //set focus to the moved row
                dgvProjectMapping.Rows[_rowIndexOfItemUnderMouseToDrop].Selected = true;
                dgvProjectMapping.Rows[_rowIndexFromMouseDown].Selected = false;
                //reset the datasource. Otherwise it would not be possible to move an item to the empty last row anymore (somehow the column objects are deleted after the move).
                dgvProjectMapping.DataSource = null;
                SetDataSourceProjectMappingDgv();

                buttonSave.Enabled = true;
            }
        }

        //clear selected cells, either if delete is pressed or the context menu item "delete" is clicked
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteCellsIfNotInEditMode();
        }

        /// <summary>
        /// Delete clears cells only outside edit mode, so the key still edits text while a cell is
        /// being typed in.
        /// </summary>
        private void dgvProjectMapping_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteCellsIfNotInEditMode();
            }
        }

        /// <summary>
        /// Writing "" to each selected cell updates the bound mapping objects and raises
        /// CellValueChanged, which enables Save.
        /// </summary>
        private void DeleteCellsIfNotInEditMode()
        {
            if (!dgvProjectMapping.CurrentCell.IsInEditMode)
            {
                foreach (DataGridViewCell cell in dgvProjectMapping.SelectedCells)
                {
                    cell.Value = "";
                }
            }
        }

        /// <summary>
        /// Despite its name, this is the shared dirty-flag handler for checkboxes, radio buttons,
        /// combo commits and the profile list; it only enables Save.
        /// </summary>
        private void inputControls_TextChanged(object sender, EventArgs e)
        {
            buttonSave.Enabled = true;
        }

        private void closeWindow()
        {
            Close();
        }

        /// <summary>
        /// Closes without calling any setter or Save on the settings.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            closeWindow();
        }

        /// <summary>
        /// Disposes the designer component container when present, then lets the base form release
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree, applies localized layout from resources and wires events, with
        /// layout suspended until every child is added. Combos use SelectionChangeCommitted, which
        /// fires only on a user choice, so selections made while loading do not enable Save. The
        /// sample-text box has no change handler, so typing in it does not mark the form dirty.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigAdvanced));
            this.checkBoxAssign = new CheckBox();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            this.groupBoxMisc = new GroupBox();
            this.checkBoxDisplayConfirmation = new CheckBox();
            this.checkBoxEmbeddedBrowser = new CheckBox();
            this.comboBoxAllIssueTypes = new ComboBox();
            this.checkBoxDefaultIssueType = new CheckBox();
            this.checkBoxDisplayConfirmationComment = new CheckBox();
            this.groupBoxCommentMisc = new GroupBox();
            this.checkBoxDisableAutoSearch = new CheckBox();
            this.tabControlAdvancedConfig = new TabControl();
            this.createIssueTab = new TabPage();
            this.groupBox1 = new GroupBox();
            this.labelHintDefaultIssueType = new Label();
            this.addCommentTab = new TabPage();
            this.groupBoxCommentPreselectIssue = new GroupBox();
            this.buttonTestRegex = new Button();
            this.textBoxTestRegex = new TextBox();
            this.labelExampleString = new Label();
            this.labelProjectKeyPattern = new Label();
            this.radioButtonCommentCustomPattern = new RadioButton();
            this.textBoxCommentCustomPattern = new TextBox();
            this.radioButtonCommentDefaultIssueKey = new RadioButton();
            this.attachmentsTab = new TabPage();
            this.groupBoxAttachmentsMisc = new GroupBox();
            this.panelPreselectAttachments = new Panel();
            this.checkBoxPreselectAttachmentsAllOther = new CheckBox();
            this.checkBoxPreselectAttachmentsImages = new CheckBox();
            this.checkBoxPreselectAttachments = new CheckBox();
            this.checkBoxAddTimestampToAttachment = new CheckBox();
            this.checkBoxThumbnailImages = new CheckBox();
            this.groupBoxEmailAsAttachment = new GroupBox();
            this.comboBoxMailAsAttachmentFileName = new ComboBox();
            this.labelNamingConvention = new Label();
            this.comboBoxMailAsAttachmentMailFormat = new ComboBox();
            this.labelDefaultMailAttachmentFormat = new Label();
            this.checkBoxAddMailAsAttachment = new CheckBox();
            this.commonTab = new TabPage();
            this.groupBoxAttachments = new GroupBox();
            this.comboBoxCFMapDateTime = new ComboBox();
            this.labelCFMapDate = new Label();
            this.labelCFMapCC = new Label();
            this.labelCFMapRecipient = new Label();
            this.labelCFMapSender = new Label();
            this.comboBoxCFMapCC = new ComboBox();
            this.comboBoxCFMapRecipient = new ComboBox();
            this.comboBoxCFMapSender = new ComboBox();
            this.groupBoxCommonMisc = new GroupBox();
            this.checkBoxDisableWikify = new CheckBox();
            this.checkBoxAddDescription = new CheckBox();
            this.checkBoxHeaderInformation = new CheckBox();
            this.projectMappingTab = new TabPage();
            this.dgvProjectMapping = new DataGridView();
            this.labelProjectMappingDescription = new Label();
            this.jemhTab = new TabPage();
            this.labelJemhNotForCloud = new Label();
            this.pictureBox1 = new PictureBox();
            this.listBoxJEMHProfiles = new ListBox();
            this.labelJEMHInfoGeneral = new Label();
            this.labelJEMHInfoProfiles = new Label();
            this.checkBoxAcivateJEMH = new CheckBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.groupBoxMisc.SuspendLayout();
            this.groupBoxCommentMisc.SuspendLayout();
            this.tabControlAdvancedConfig.SuspendLayout();
            this.createIssueTab.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.addCommentTab.SuspendLayout();
            this.groupBoxCommentPreselectIssue.SuspendLayout();
            this.attachmentsTab.SuspendLayout();
            this.groupBoxAttachmentsMisc.SuspendLayout();
            this.panelPreselectAttachments.SuspendLayout();
            this.groupBoxEmailAsAttachment.SuspendLayout();
            this.commonTab.SuspendLayout();
            this.groupBoxAttachments.SuspendLayout();
            this.groupBoxCommonMisc.SuspendLayout();
            this.projectMappingTab.SuspendLayout();
            ((ISupportInitialize)(this.dgvProjectMapping)).BeginInit();
            this.jemhTab.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAssign
            // 
            resources.ApplyResources(this.checkBoxAssign, "checkBoxAssign");
            this.checkBoxAssign.Name = "checkBoxAssign";
            this.checkBoxAssign.UseVisualStyleBackColor = true;
            this.checkBoxAssign.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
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
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.Image = Properties.Resources.Close_16x;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxMisc
            // 
            resources.ApplyResources(this.groupBoxMisc, "groupBoxMisc");
            this.groupBoxMisc.Controls.Add(this.checkBoxDisplayConfirmation);
            this.groupBoxMisc.Controls.Add(this.checkBoxEmbeddedBrowser);
            this.groupBoxMisc.Controls.Add(this.checkBoxAssign);
            this.groupBoxMisc.Name = "groupBoxMisc";
            this.groupBoxMisc.TabStop = false;
            // 
            // checkBoxDisplayConfirmation
            // 
            resources.ApplyResources(this.checkBoxDisplayConfirmation, "checkBoxDisplayConfirmation");
            this.checkBoxDisplayConfirmation.Name = "checkBoxDisplayConfirmation";
            this.checkBoxDisplayConfirmation.UseVisualStyleBackColor = true;
            this.checkBoxDisplayConfirmation.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxEmbeddedBrowser
            // 
            resources.ApplyResources(this.checkBoxEmbeddedBrowser, "checkBoxEmbeddedBrowser");
            this.checkBoxEmbeddedBrowser.Name = "checkBoxEmbeddedBrowser";
            this.checkBoxEmbeddedBrowser.UseVisualStyleBackColor = true;
            this.checkBoxEmbeddedBrowser.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // comboBoxAllIssueTypes
            // 
            resources.ApplyResources(this.comboBoxAllIssueTypes, "comboBoxAllIssueTypes");
            this.comboBoxAllIssueTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAllIssueTypes.FormattingEnabled = true;
            this.comboBoxAllIssueTypes.Name = "comboBoxAllIssueTypes";
            this.comboBoxAllIssueTypes.SelectionChangeCommitted += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxDefaultIssueType
            // 
            resources.ApplyResources(this.checkBoxDefaultIssueType, "checkBoxDefaultIssueType");
            this.checkBoxDefaultIssueType.Name = "checkBoxDefaultIssueType";
            this.checkBoxDefaultIssueType.UseVisualStyleBackColor = true;
            this.checkBoxDefaultIssueType.CheckedChanged += new EventHandler(this.checkBoxDefaultIssueType_CheckedChanged);
            // 
            // checkBoxDisplayConfirmationComment
            // 
            resources.ApplyResources(this.checkBoxDisplayConfirmationComment, "checkBoxDisplayConfirmationComment");
            this.checkBoxDisplayConfirmationComment.Name = "checkBoxDisplayConfirmationComment";
            this.checkBoxDisplayConfirmationComment.UseVisualStyleBackColor = true;
            this.checkBoxDisplayConfirmationComment.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // groupBoxCommentMisc
            // 
            resources.ApplyResources(this.groupBoxCommentMisc, "groupBoxCommentMisc");
            this.groupBoxCommentMisc.Controls.Add(this.checkBoxDisableAutoSearch);
            this.groupBoxCommentMisc.Controls.Add(this.checkBoxDisplayConfirmationComment);
            this.groupBoxCommentMisc.Name = "groupBoxCommentMisc";
            this.groupBoxCommentMisc.TabStop = false;
            // 
            // checkBoxDisableAutoSearch
            // 
            resources.ApplyResources(this.checkBoxDisableAutoSearch, "checkBoxDisableAutoSearch");
            this.checkBoxDisableAutoSearch.Name = "checkBoxDisableAutoSearch";
            this.checkBoxDisableAutoSearch.UseVisualStyleBackColor = true;
            this.checkBoxDisableAutoSearch.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // tabControlAdvancedConfig
            // 
            resources.ApplyResources(this.tabControlAdvancedConfig, "tabControlAdvancedConfig");
            this.tabControlAdvancedConfig.Controls.Add(this.createIssueTab);
            this.tabControlAdvancedConfig.Controls.Add(this.addCommentTab);
            this.tabControlAdvancedConfig.Controls.Add(this.attachmentsTab);
            this.tabControlAdvancedConfig.Controls.Add(this.commonTab);
            this.tabControlAdvancedConfig.Controls.Add(this.projectMappingTab);
            this.tabControlAdvancedConfig.Controls.Add(this.jemhTab);
            this.tabControlAdvancedConfig.HotTrack = true;
            this.tabControlAdvancedConfig.Multiline = true;
            this.tabControlAdvancedConfig.Name = "tabControlAdvancedConfig";
            this.tabControlAdvancedConfig.SelectedIndex = 0;
            // 
            // createIssueTab
            // 
            resources.ApplyResources(this.createIssueTab, "createIssueTab");
            this.createIssueTab.Controls.Add(this.groupBox1);
            this.createIssueTab.Controls.Add(this.groupBoxMisc);
            this.createIssueTab.Name = "createIssueTab";
            this.createIssueTab.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.labelHintDefaultIssueType);
            this.groupBox1.Controls.Add(this.checkBoxDefaultIssueType);
            this.groupBox1.Controls.Add(this.comboBoxAllIssueTypes);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelHintDefaultIssueType
            // 
            resources.ApplyResources(this.labelHintDefaultIssueType, "labelHintDefaultIssueType");
            this.labelHintDefaultIssueType.Name = "labelHintDefaultIssueType";
            // 
            // addCommentTab
            // 
            resources.ApplyResources(this.addCommentTab, "addCommentTab");
            this.addCommentTab.Controls.Add(this.groupBoxCommentPreselectIssue);
            this.addCommentTab.Controls.Add(this.groupBoxCommentMisc);
            this.addCommentTab.Name = "addCommentTab";
            this.addCommentTab.UseVisualStyleBackColor = true;
            // 
            // groupBoxCommentPreselectIssue
            // 
            resources.ApplyResources(this.groupBoxCommentPreselectIssue, "groupBoxCommentPreselectIssue");
            this.groupBoxCommentPreselectIssue.Controls.Add(this.buttonTestRegex);
            this.groupBoxCommentPreselectIssue.Controls.Add(this.textBoxTestRegex);
            this.groupBoxCommentPreselectIssue.Controls.Add(this.labelExampleString);
            this.groupBoxCommentPreselectIssue.Controls.Add(this.labelProjectKeyPattern);
            this.groupBoxCommentPreselectIssue.Controls.Add(this.radioButtonCommentCustomPattern);
            this.groupBoxCommentPreselectIssue.Controls.Add(this.textBoxCommentCustomPattern);
            this.groupBoxCommentPreselectIssue.Controls.Add(this.radioButtonCommentDefaultIssueKey);
            this.groupBoxCommentPreselectIssue.Name = "groupBoxCommentPreselectIssue";
            this.groupBoxCommentPreselectIssue.TabStop = false;
            // 
            // buttonTestRegex
            // 
            resources.ApplyResources(this.buttonTestRegex, "buttonTestRegex");
            this.buttonTestRegex.Name = "buttonTestRegex";
            this.buttonTestRegex.UseVisualStyleBackColor = true;
            this.buttonTestRegex.Click += new EventHandler(this.buttonTestRegex_Click);
            // 
            // textBoxTestRegex
            // 
            resources.ApplyResources(this.textBoxTestRegex, "textBoxTestRegex");
            this.textBoxTestRegex.Name = "textBoxTestRegex";
            // 
            // labelExampleString
            // 
            resources.ApplyResources(this.labelExampleString, "labelExampleString");
            this.labelExampleString.Name = "labelExampleString";
            // 
            // labelProjectKeyPattern
            // 
            resources.ApplyResources(this.labelProjectKeyPattern, "labelProjectKeyPattern");
            this.labelProjectKeyPattern.Name = "labelProjectKeyPattern";
            // 
            // radioButtonCommentCustomPattern
            // 
            resources.ApplyResources(this.radioButtonCommentCustomPattern, "radioButtonCommentCustomPattern");
            this.radioButtonCommentCustomPattern.Name = "radioButtonCommentCustomPattern";
            this.radioButtonCommentCustomPattern.TabStop = true;
            this.radioButtonCommentCustomPattern.UseVisualStyleBackColor = true;
            this.radioButtonCommentCustomPattern.CheckedChanged += new EventHandler(this.radioButtonCommentCustomPattern_CheckedChanged);
            // 
            // textBoxCommentCustomPattern
            // 
            resources.ApplyResources(this.textBoxCommentCustomPattern, "textBoxCommentCustomPattern");
            this.textBoxCommentCustomPattern.Name = "textBoxCommentCustomPattern";
            this.textBoxCommentCustomPattern.TextChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // radioButtonCommentDefaultIssueKey
            // 
            resources.ApplyResources(this.radioButtonCommentDefaultIssueKey, "radioButtonCommentDefaultIssueKey");
            this.radioButtonCommentDefaultIssueKey.Name = "radioButtonCommentDefaultIssueKey";
            this.radioButtonCommentDefaultIssueKey.TabStop = true;
            this.radioButtonCommentDefaultIssueKey.UseVisualStyleBackColor = true;
            this.radioButtonCommentDefaultIssueKey.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // attachmentsTab
            // 
            resources.ApplyResources(this.attachmentsTab, "attachmentsTab");
            this.attachmentsTab.Controls.Add(this.groupBoxAttachmentsMisc);
            this.attachmentsTab.Controls.Add(this.groupBoxEmailAsAttachment);
            this.attachmentsTab.Name = "attachmentsTab";
            this.attachmentsTab.UseVisualStyleBackColor = true;
            // 
            // groupBoxAttachmentsMisc
            // 
            resources.ApplyResources(this.groupBoxAttachmentsMisc, "groupBoxAttachmentsMisc");
            this.groupBoxAttachmentsMisc.Controls.Add(this.panelPreselectAttachments);
            this.groupBoxAttachmentsMisc.Controls.Add(this.checkBoxPreselectAttachments);
            this.groupBoxAttachmentsMisc.Controls.Add(this.checkBoxAddTimestampToAttachment);
            this.groupBoxAttachmentsMisc.Controls.Add(this.checkBoxThumbnailImages);
            this.groupBoxAttachmentsMisc.Name = "groupBoxAttachmentsMisc";
            this.groupBoxAttachmentsMisc.TabStop = false;
            // 
            // panelPreselectAttachments
            // 
            resources.ApplyResources(this.panelPreselectAttachments, "panelPreselectAttachments");
            this.panelPreselectAttachments.Controls.Add(this.checkBoxPreselectAttachmentsAllOther);
            this.panelPreselectAttachments.Controls.Add(this.checkBoxPreselectAttachmentsImages);
            this.panelPreselectAttachments.Name = "panelPreselectAttachments";
            // 
            // checkBoxPreselectAttachmentsAllOther
            // 
            resources.ApplyResources(this.checkBoxPreselectAttachmentsAllOther, "checkBoxPreselectAttachmentsAllOther");
            this.checkBoxPreselectAttachmentsAllOther.Name = "checkBoxPreselectAttachmentsAllOther";
            this.checkBoxPreselectAttachmentsAllOther.UseVisualStyleBackColor = true;
            this.checkBoxPreselectAttachmentsAllOther.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxPreselectAttachmentsImages
            // 
            resources.ApplyResources(this.checkBoxPreselectAttachmentsImages, "checkBoxPreselectAttachmentsImages");
            this.checkBoxPreselectAttachmentsImages.Name = "checkBoxPreselectAttachmentsImages";
            this.checkBoxPreselectAttachmentsImages.UseVisualStyleBackColor = true;
            this.checkBoxPreselectAttachmentsImages.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxPreselectAttachments
            // 
            resources.ApplyResources(this.checkBoxPreselectAttachments, "checkBoxPreselectAttachments");
            this.checkBoxPreselectAttachments.Name = "checkBoxPreselectAttachments";
            this.checkBoxPreselectAttachments.UseVisualStyleBackColor = true;
            this.checkBoxPreselectAttachments.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxAddTimestampToAttachment
            // 
            resources.ApplyResources(this.checkBoxAddTimestampToAttachment, "checkBoxAddTimestampToAttachment");
            this.checkBoxAddTimestampToAttachment.Name = "checkBoxAddTimestampToAttachment";
            this.checkBoxAddTimestampToAttachment.UseVisualStyleBackColor = true;
            this.checkBoxAddTimestampToAttachment.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxThumbnailImages
            // 
            resources.ApplyResources(this.checkBoxThumbnailImages, "checkBoxThumbnailImages");
            this.checkBoxThumbnailImages.Name = "checkBoxThumbnailImages";
            this.checkBoxThumbnailImages.UseVisualStyleBackColor = true;
            this.checkBoxThumbnailImages.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // groupBoxEmailAsAttachment
            // 
            resources.ApplyResources(this.groupBoxEmailAsAttachment, "groupBoxEmailAsAttachment");
            this.groupBoxEmailAsAttachment.Controls.Add(this.comboBoxMailAsAttachmentFileName);
            this.groupBoxEmailAsAttachment.Controls.Add(this.labelNamingConvention);
            this.groupBoxEmailAsAttachment.Controls.Add(this.comboBoxMailAsAttachmentMailFormat);
            this.groupBoxEmailAsAttachment.Controls.Add(this.labelDefaultMailAttachmentFormat);
            this.groupBoxEmailAsAttachment.Controls.Add(this.checkBoxAddMailAsAttachment);
            this.groupBoxEmailAsAttachment.Name = "groupBoxEmailAsAttachment";
            this.groupBoxEmailAsAttachment.TabStop = false;
            // 
            // comboBoxMailAsAttachmentFileName
            // 
            resources.ApplyResources(this.comboBoxMailAsAttachmentFileName, "comboBoxMailAsAttachmentFileName");
            this.comboBoxMailAsAttachmentFileName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMailAsAttachmentFileName.FormattingEnabled = true;
            this.comboBoxMailAsAttachmentFileName.Items.AddRange(new object[] {
            resources.GetString("comboBoxMailAsAttachmentFileName.Items"),
            resources.GetString("comboBoxMailAsAttachmentFileName.Items1"),
            resources.GetString("comboBoxMailAsAttachmentFileName.Items2")});
            this.comboBoxMailAsAttachmentFileName.Name = "comboBoxMailAsAttachmentFileName";
            this.comboBoxMailAsAttachmentFileName.SelectionChangeCommitted += new EventHandler(this.inputControls_TextChanged);
            // 
            // labelNamingConvention
            // 
            resources.ApplyResources(this.labelNamingConvention, "labelNamingConvention");
            this.labelNamingConvention.Name = "labelNamingConvention";
            // 
            // comboBoxMailAsAttachmentMailFormat
            // 
            resources.ApplyResources(this.comboBoxMailAsAttachmentMailFormat, "comboBoxMailAsAttachmentMailFormat");
            this.comboBoxMailAsAttachmentMailFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMailAsAttachmentMailFormat.FormattingEnabled = true;
            this.comboBoxMailAsAttachmentMailFormat.Items.AddRange(new object[] {
            resources.GetString("comboBoxMailAsAttachmentMailFormat.Items"),
            resources.GetString("comboBoxMailAsAttachmentMailFormat.Items1"),
            resources.GetString("comboBoxMailAsAttachmentMailFormat.Items2"),
            resources.GetString("comboBoxMailAsAttachmentMailFormat.Items3"),
            resources.GetString("comboBoxMailAsAttachmentMailFormat.Items4"),
            resources.GetString("comboBoxMailAsAttachmentMailFormat.Items5")});
            this.comboBoxMailAsAttachmentMailFormat.Name = "comboBoxMailAsAttachmentMailFormat";
            this.comboBoxMailAsAttachmentMailFormat.SelectionChangeCommitted += new EventHandler(this.inputControls_TextChanged);
            // 
            // labelDefaultMailAttachmentFormat
            // 
            resources.ApplyResources(this.labelDefaultMailAttachmentFormat, "labelDefaultMailAttachmentFormat");
            this.labelDefaultMailAttachmentFormat.Name = "labelDefaultMailAttachmentFormat";
            // 
            // checkBoxAddMailAsAttachment
            // 
            resources.ApplyResources(this.checkBoxAddMailAsAttachment, "checkBoxAddMailAsAttachment");
            this.checkBoxAddMailAsAttachment.Name = "checkBoxAddMailAsAttachment";
            this.checkBoxAddMailAsAttachment.UseVisualStyleBackColor = true;
            this.checkBoxAddMailAsAttachment.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // commonTab
            // 
            resources.ApplyResources(this.commonTab, "commonTab");
            this.commonTab.Controls.Add(this.groupBoxAttachments);
            this.commonTab.Controls.Add(this.groupBoxCommonMisc);
            this.commonTab.Name = "commonTab";
            this.commonTab.UseVisualStyleBackColor = true;
            // 
            // groupBoxAttachments
            // 
            resources.ApplyResources(this.groupBoxAttachments, "groupBoxAttachments");
            this.groupBoxAttachments.Controls.Add(this.comboBoxCFMapDateTime);
            this.groupBoxAttachments.Controls.Add(this.labelCFMapDate);
            this.groupBoxAttachments.Controls.Add(this.labelCFMapCC);
            this.groupBoxAttachments.Controls.Add(this.labelCFMapRecipient);
            this.groupBoxAttachments.Controls.Add(this.labelCFMapSender);
            this.groupBoxAttachments.Controls.Add(this.comboBoxCFMapCC);
            this.groupBoxAttachments.Controls.Add(this.comboBoxCFMapRecipient);
            this.groupBoxAttachments.Controls.Add(this.comboBoxCFMapSender);
            this.groupBoxAttachments.Name = "groupBoxAttachments";
            this.groupBoxAttachments.TabStop = false;
            // 
            // comboBoxCFMapDateTime
            // 
            resources.ApplyResources(this.comboBoxCFMapDateTime, "comboBoxCFMapDateTime");
            this.comboBoxCFMapDateTime.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCFMapDateTime.FormattingEnabled = true;
            this.comboBoxCFMapDateTime.Name = "comboBoxCFMapDateTime";
            this.comboBoxCFMapDateTime.SelectionChangeCommitted += new EventHandler(this.inputControls_TextChanged);
            // 
            // labelCFMapDate
            // 
            resources.ApplyResources(this.labelCFMapDate, "labelCFMapDate");
            this.labelCFMapDate.Name = "labelCFMapDate";
            // 
            // labelCFMapCC
            // 
            resources.ApplyResources(this.labelCFMapCC, "labelCFMapCC");
            this.labelCFMapCC.Name = "labelCFMapCC";
            // 
            // labelCFMapRecipient
            // 
            resources.ApplyResources(this.labelCFMapRecipient, "labelCFMapRecipient");
            this.labelCFMapRecipient.Name = "labelCFMapRecipient";
            // 
            // labelCFMapSender
            // 
            resources.ApplyResources(this.labelCFMapSender, "labelCFMapSender");
            this.labelCFMapSender.Name = "labelCFMapSender";
            // 
            // comboBoxCFMapCC
            // 
            resources.ApplyResources(this.comboBoxCFMapCC, "comboBoxCFMapCC");
            this.comboBoxCFMapCC.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCFMapCC.FormattingEnabled = true;
            this.comboBoxCFMapCC.Name = "comboBoxCFMapCC";
            this.comboBoxCFMapCC.SelectionChangeCommitted += new EventHandler(this.inputControls_TextChanged);
            // 
            // comboBoxCFMapRecipient
            // 
            resources.ApplyResources(this.comboBoxCFMapRecipient, "comboBoxCFMapRecipient");
            this.comboBoxCFMapRecipient.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCFMapRecipient.FormattingEnabled = true;
            this.comboBoxCFMapRecipient.Name = "comboBoxCFMapRecipient";
            this.comboBoxCFMapRecipient.SelectionChangeCommitted += new EventHandler(this.inputControls_TextChanged);
            // 
            // comboBoxCFMapSender
            // 
            resources.ApplyResources(this.comboBoxCFMapSender, "comboBoxCFMapSender");
            this.comboBoxCFMapSender.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCFMapSender.FormattingEnabled = true;
            this.comboBoxCFMapSender.Name = "comboBoxCFMapSender";
            this.comboBoxCFMapSender.SelectionChangeCommitted += new EventHandler(this.inputControls_TextChanged);
            // 
            // groupBoxCommonMisc
            // 
            resources.ApplyResources(this.groupBoxCommonMisc, "groupBoxCommonMisc");
            this.groupBoxCommonMisc.Controls.Add(this.checkBoxDisableWikify);
            this.groupBoxCommonMisc.Controls.Add(this.checkBoxAddDescription);
            this.groupBoxCommonMisc.Controls.Add(this.checkBoxHeaderInformation);
            this.groupBoxCommonMisc.Name = "groupBoxCommonMisc";
            this.groupBoxCommonMisc.TabStop = false;
            // 
            // checkBoxDisableWikify
            // 
            resources.ApplyResources(this.checkBoxDisableWikify, "checkBoxDisableWikify");
            this.checkBoxDisableWikify.Name = "checkBoxDisableWikify";
            this.checkBoxDisableWikify.UseVisualStyleBackColor = true;
            this.checkBoxDisableWikify.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxAddDescription
            // 
            resources.ApplyResources(this.checkBoxAddDescription, "checkBoxAddDescription");
            this.checkBoxAddDescription.Name = "checkBoxAddDescription";
            this.checkBoxAddDescription.UseVisualStyleBackColor = true;
            this.checkBoxAddDescription.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // checkBoxHeaderInformation
            // 
            resources.ApplyResources(this.checkBoxHeaderInformation, "checkBoxHeaderInformation");
            this.checkBoxHeaderInformation.Name = "checkBoxHeaderInformation";
            this.checkBoxHeaderInformation.UseVisualStyleBackColor = true;
            this.checkBoxHeaderInformation.CheckedChanged += new EventHandler(this.inputControls_TextChanged);
            // 
            // projectMappingTab
            // 
            resources.ApplyResources(this.projectMappingTab, "projectMappingTab");
            this.projectMappingTab.Controls.Add(this.dgvProjectMapping);
            this.projectMappingTab.Controls.Add(this.labelProjectMappingDescription);
            this.projectMappingTab.Name = "projectMappingTab";
            this.projectMappingTab.UseVisualStyleBackColor = true;
            // 
            // dgvProjectMapping
            // 
            resources.ApplyResources(this.dgvProjectMapping, "dgvProjectMapping");
            this.dgvProjectMapping.AllowDrop = true;
            this.dgvProjectMapping.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvProjectMapping.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProjectMapping.Name = "dgvProjectMapping";
            this.dgvProjectMapping.RowHeadersVisible = false;
            this.dgvProjectMapping.CellValueChanged += new DataGridViewCellEventHandler(this.dgvProjectMapping_CellValueChanged);
            this.dgvProjectMapping.DragDrop += new DragEventHandler(this.dgvProjectMapping_DragDrop);
            this.dgvProjectMapping.DragOver += new DragEventHandler(this.dgvProjectMapping_DragOver);
            this.dgvProjectMapping.KeyDown += new KeyEventHandler(this.dgvProjectMapping_KeyDown);
            this.dgvProjectMapping.MouseDown += new MouseEventHandler(this.dgvProjectMapping_MouseDown);
            this.dgvProjectMapping.MouseMove += new MouseEventHandler(this.dgvProjectMapping_MouseMove);
            // 
            // labelProjectMappingDescription
            // 
            resources.ApplyResources(this.labelProjectMappingDescription, "labelProjectMappingDescription");
            this.labelProjectMappingDescription.Name = "labelProjectMappingDescription";
            // 
            // jemhTab
            // 
            resources.ApplyResources(this.jemhTab, "jemhTab");
            this.jemhTab.Controls.Add(this.labelJemhNotForCloud);
            this.jemhTab.Controls.Add(this.pictureBox1);
            this.jemhTab.Controls.Add(this.listBoxJEMHProfiles);
            this.jemhTab.Controls.Add(this.labelJEMHInfoGeneral);
            this.jemhTab.Controls.Add(this.labelJEMHInfoProfiles);
            this.jemhTab.Controls.Add(this.checkBoxAcivateJEMH);
            this.jemhTab.Name = "jemhTab";
            this.jemhTab.UseVisualStyleBackColor = true;
            // 
            // labelJemhNotForCloud
            // 
            resources.ApplyResources(this.labelJemhNotForCloud, "labelJemhNotForCloud");
            this.labelJemhNotForCloud.Name = "labelJemhNotForCloud";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Properties.Resources.jemh_logo_2019;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // listBoxJEMHProfiles
            // 
            resources.ApplyResources(this.listBoxJEMHProfiles, "listBoxJEMHProfiles");
            this.listBoxJEMHProfiles.FormattingEnabled = true;
            this.listBoxJEMHProfiles.Name = "listBoxJEMHProfiles";
            this.listBoxJEMHProfiles.SelectedIndexChanged += new EventHandler(this.inputControls_TextChanged);
            this.listBoxJEMHProfiles.SelectedValueChanged += new EventHandler(this.listBoxJEMHProfiles_SelectedValueChanged);
            // 
            // labelJEMHInfoGeneral
            // 
            resources.ApplyResources(this.labelJEMHInfoGeneral, "labelJEMHInfoGeneral");
            this.labelJEMHInfoGeneral.Name = "labelJEMHInfoGeneral";
            // 
            // labelJEMHInfoProfiles
            // 
            resources.ApplyResources(this.labelJEMHInfoProfiles, "labelJEMHInfoProfiles");
            this.labelJEMHInfoProfiles.Name = "labelJEMHInfoProfiles";
            // 
            // checkBoxAcivateJEMH
            // 
            resources.ApplyResources(this.checkBoxAcivateJEMH, "checkBoxAcivateJEMH");
            this.checkBoxAcivateJEMH.Name = "checkBoxAcivateJEMH";
            this.checkBoxAcivateJEMH.UseVisualStyleBackColor = true;
            this.checkBoxAcivateJEMH.CheckedChanged += new EventHandler(this.checkBoxAcivateJEMH_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonSave);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // ConfigAdvanced
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tabControlAdvancedConfig);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ConfigAdvanced";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.groupBoxMisc.ResumeLayout(false);
            this.groupBoxMisc.PerformLayout();
            this.groupBoxCommentMisc.ResumeLayout(false);
            this.groupBoxCommentMisc.PerformLayout();
            this.tabControlAdvancedConfig.ResumeLayout(false);
            this.createIssueTab.ResumeLayout(false);
            this.createIssueTab.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.addCommentTab.ResumeLayout(false);
            this.groupBoxCommentPreselectIssue.ResumeLayout(false);
            this.groupBoxCommentPreselectIssue.PerformLayout();
            this.attachmentsTab.ResumeLayout(false);
            this.groupBoxAttachmentsMisc.ResumeLayout(false);
            this.groupBoxAttachmentsMisc.PerformLayout();
            this.panelPreselectAttachments.ResumeLayout(false);
            this.panelPreselectAttachments.PerformLayout();
            this.groupBoxEmailAsAttachment.ResumeLayout(false);
            this.groupBoxEmailAsAttachment.PerformLayout();
            this.commonTab.ResumeLayout(false);
            this.groupBoxAttachments.ResumeLayout(false);
            this.groupBoxAttachments.PerformLayout();
            this.groupBoxCommonMisc.ResumeLayout(false);
            this.groupBoxCommonMisc.PerformLayout();
            this.projectMappingTab.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvProjectMapping)).EndInit();
            this.jemhTab.ResumeLayout(false);
            this.jemhTab.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
