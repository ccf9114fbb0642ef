/*
 * Moves legacy add-in settings from a hidden storage item in the default inbox into the JSON
 * settings object as one new server profile, and offers typed accessors over the same item. One
 * shared instance keeps the current storage item in _storageItem. initializeProperties must run
 * first: it fetches the item, makes sure every text and yes/no user property named in the arrays
 * exists, saves the item if it added any, and then calls Migrate. Migrate copies each property
 * into a server entry appended to the JSON settings, turns the line-based project mapping text
 * into regex mapping objects, saves the JSON and deletes the item. The get/set pairs read and
 * write user properties on that item by name constant, and setters change only the in-memory item
 * until saveStorageItem is called.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using NLog;
using System.Linq;
using System.Linq.Expressions;

namespace outlook2jira
{
	// Singleton class
	public sealed class StorageItemHandler
	{
		/// <summary>
		/// Built once, when the class is first used; the private constructor keeps every caller on
		/// this one object, so _storageItem and the JSON settings reference are shared by all
		/// callers.
		/// </summary>
		private static readonly StorageItemHandler _instance = new StorageItemHandler();
		/// <summary>
		/// Static, but assigned in the instance constructor, which runs exactly once for the single
		/// instance.
		/// </summary>
		private static Logger logger;

		// Identifier used in Outlook to retrieve user properties
		private readonly string STORAGE_IDENTIFIER = "outlook2jira.settings";
		
		/// <summary>
		/// Each constant is the user property name looked up on the storage item. The same literals
		/// are repeated in the name arrays, which decide which properties get created, so a renamed
		/// constant must be renamed in the arrays too, or lookups by the constant will not match
		/// the property that was created.
		/// </summary>
		private readonly string PROPERTY_TEXT_JIRA_URL = "jiraUrl";
		private readonly string PROPERTY_TEXT_JIRA_USERNAME = "jiraUsername";
		private readonly string PROPERTY_TEXT_JIRA_PASSWORD = "jiraPassword";
		private readonly string PROPERTY_TEXT_PROJECT_MAPPING = "projectMapping";
		private readonly string PROPERTY_TEXT_DEFAULT_ISSUETYPE = "defaultIssueType";
		private readonly string PROPERTY_BOOL_HEADER_INFORMATION = "headerInformation";
		private readonly string PROPERTY_BOOL_DISPLAY_CONFIRMATION = "displayConfirmation";
		private readonly string PROPERTY_BOOL_DISPLAY_CONFIRMATION_COMMENT = "displayConfirmationComment";
		private readonly string PROPERTY_BOOL_DISPLAY_EMBEDDED_BROWSER = "displayEmbeddedBrowser";
		private readonly string PROPERTY_BOOL_ASSIGN_TO_USER = "assignToUser";
		private readonly string PROPERTY_BOOL_LOGGING = "logging";
		private readonly string PROPERTY_BOOL_DEBUGGING = "debugging";
		private readonly string PROPERTY_BOOL_USE_DEFAULT_ISSUETYPE = "useDefaultIssueType";
		private readonly string PROPERTY_BOOL_USE_DEFAULT_ISSUE_KEY_PATTERN = "useDefaultIssueKeyPattern";
		private readonly string PROPERTY_BOOL_USE_CUSTOM_ISSUE_KEY_PATTERN = "useCustomIssueKeyPattern";
		private readonly string PROPERTY_TEXT_CUSTOM_ISSUE_KEY_PATTERN = "customIssueKeyPattern";
		private readonly string PROPERTY_BOOL_USE_THUMBNAIL_ATTRIBUTE = "thumbnailAttribute";
		private readonly string PROPERTY_BOOL_ADD_TIMESTAMP_TO_ATTACHMENT_FILENAME = "addTimestampToAttachmentFilename";
        private readonly string PROPERTY_BOOL_PRESELECT_ATTACHMENTS = "preselectAttachments";
        private readonly string PROPERTY_BOOL_PRESELECT_ATTACHMENTS_IMAGES = "preselectAttachmentsImagesOnly";
        private readonly string PROPERTY_BOOL_PRESELECT_ATTACHMENTS_OTHER_THAN_IMAGES = "preselectAttachmentsAllOther";
        private readonly string PROPERTY_BOOL_JEMH = "jemh";
		private readonly string PROPERTY_TEXT_JEMH_DEFAULT_PROFILE_ID = "jemhDefaultProfileId";
		private readonly string PROPERTY_BOOL_ADD_MAIL_AS_ATTACHMENT = "addMailAsAttachment";
		private readonly string PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_MAIL_FORMAT = "addMailAsAttachmentMailFormat";
		private readonly string PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_FILE_NAME = "addMailAsAttachmentFileName";
		private readonly string PROPERTY_BOOL_DO_NOT_ADD_DESCRIPTION = "doNotAddDescription";
		private readonly string PROPERTY_BOOL_DISABLE_WIKIFY = "disableWikify";
        
        // Custom fields includes mail addresses
        private readonly string PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_SENDER = "mailAdressToCFSender";
        private readonly string PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_RECIPIENT = "mailAdressToCFRecipient";
        private readonly string PROPERTY_TEXT_COPY_DATE_TO_CF_DATE = "dateToCFDate";
        private readonly string PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_CC = "mailAdressToCFCc";
		private readonly string PROPERTY_TEXT_JIRA_VERSION = "jiraVersion";

		/// <summary>
		/// Deployment type, API token and cloud flag are listed in the name arrays like the other
		/// properties, so they are created on items that lack them before Migrate reads them.
		/// </summary>
		private readonly string PROPERTY_TEXT_JIRA_DEPLOYMENT_TYPE = "jiraDeploymentType";
		private readonly string PROPERTY_TEXT_JIRA_API_TOKEN = "apiToken";
		private readonly string PROPERTY_BOOL_JIRA_CLOUD = "jiraCloud";

		// OutlookIntegration App version
		private readonly string PROPERTY_TEXT_OUTLOOK_INTEGRATION_APP_VERSION = "outlookIntegrationAppVersion";

		// Search for comments
		private readonly string PROPERTY_BOOL_AUTO_SEARCH_FOR_ISSUES_ADD_COMMENT = "autoSearchForIssuesAddComment";
		
        // Migration
        Settings.O2JSettings _jsonUserProperties = Settings.O2JSettings.Settings;

        // Storage item
        private StorageItem _storageItem = null;
		/// <summary>
		/// Returns the eagerly built instance; no locking is needed because the static readonly
		/// field is assigned by the type initializer before any caller can reach it.
		/// </summary>
		public static StorageItemHandler Instance
		{
			get
			{
				return _instance;
			}
		}

		// Array containing the text properties that have to be added to the user storage file
		string[] textProperties = {
			"jiraUrl",
			"jiraUsername",
			"jiraPassword",
			"projectMapping",
			"defaultIssueType",
			"customIssueKeyPattern",
			"jemhDefaultProfileId",
			"addMailAsAttachmentMailFormat",
			"addMailAsAttachmentFileName",
            "mailAdressToCFSender",
            "mailAdressToCFRecipient",
            "mailAdressToCFCc",
            "dateToCFDate",
			"jiraVersion",
			"jiraDeploymentType",
			"apiToken",
			"outlookIntegrationAppVersion"
		};

		// Array containing the bool properties that have to be added to the user storage file
		string[] boolProperties = {
			"headerInformation",
			"displayConfirmation",
			"displayConfirmationComment",
			"displayEmbeddedBrowser",
			"assignToUser",
			"logging",
			"debugging",
			"useDefaultIssueType",
			"useDefaultIssueKeyPattern",
			"useCustomIssueKeyPattern",
			"thumbnailAttribute",
			"addTimestampToAttachmentFilename",
			"preselectAttachments",
			"preselectAttachmentsImagesOnly",
			"preselectAttachmentsAllOther",
			"jemh",
			"addMailAsAttachment",
			"doNotAddDescription",
			"disableWikify",
			"jiraCloud",
			"autoSearchForIssuesAddComment"
		};

		// Array containing all properties that are supposed to be initialized with true
		string[] boolPropertiesInitializeToTrue = {
			"useDefaultIssueKeyPattern",
			"thumbnailAttribute",
			"addTimestampToAttachmentFilename",
			"preselectAttachments",
			"preselectAttachmentsImagesOnly"
		};

		/**
		 * Constructor
		 * Is private because class is singleton
		 */
		private StorageItemHandler()
		{
			// The constructor only fetches a logger for this class, so no Outlook state exists
			// until initializeProperties is called with an application object.
			logger = LogManager.GetCurrentClassLogger();
		}


		/**
		 * This method creates all required properties and initializes them.
		 * If they already exist, nothing happens.
		 */
		public void initializeProperties(Microsoft.Office.Interop.Outlook._Application outlookApp)
		{
            Folder inbox = null;
            try
            {
                // Only the default inbox of the current session is searched; if the cast yields
                // null, the GetStorage call on the next line throws and control goes to the catch
                // below.
                inbox = outlookApp.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox) as Folder;
                // GetStorage looks up a hidden item by subject; when none matches, Outlook returns
                // a new, unsaved item rather than null.
                _storageItem = inbox.GetStorage(STORAGE_IDENTIFIER, OlStorageIdentifierType.olIdentifyBySubject);
                // A new item has Size 0, which means there are no legacy settings. It is deleted
                // and the method ends before any property is created or Migrate runs.
                if (_storageItem.Size == 0)
                {
                    _storageItem.Delete();
                    return;
                }
            }
            catch (System.Exception)
            {
				// Any failure while reaching the inbox or the storage item ends the call without
				// an error, so _storageItem may stay null and Migrate is skipped.
				return;
            }


			// Tracks whether any property was added, so the item is written back only when it
			// actually changed.
			bool storageChanged = false;
			// Text properties are added to user storage file
			foreach (string property in textProperties)
			{
                // Find returns null for a missing name. Only missing properties are added, so
                // values already on the item are kept; the false argument keeps the new property
                // out of the folder's fields.
                if (_storageItem.UserProperties.Find(property) == null)
                {
                    _storageItem.UserProperties.Add(property, OlUserPropertyType.olText, false);
                    storageChanged = true;
                }
			}

			// Bool properties are added to user storage file
			foreach (string property in boolProperties)
			{
                if (_storageItem.UserProperties.Find(property) == null)
                {
                    // Yes/no properties are created as olYesNo, which is what lets the bool casts
                    // in Migrate and in the is... getters succeed.
                    _storageItem.UserProperties.Add(property, OlUserPropertyType.olYesNo, false);
                    
                    // properties that are supposed to be initialized with true are set to true once they are created
                    if (boolPropertiesInitializeToTrue.Contains(property))
                    {
                        // This assignment happens only inside the creation branch, so an existing
                        // false is never overwritten. For example, a missing thumbnailAttribute is
                        // created as true, while an existing one already set to false stays false.
                        _storageItem.UserProperties[property].Value = true;
                    }
                    storageChanged = true;
                }
			}

			if (storageChanged)
			{
				// The save makes the newly created properties permanent; since Migrate deletes the
				// item right afterwards, it matters only if Migrate throws before it reaches
				// Delete.
				saveStorageItem();
			}

			// Reached only for a non-empty item. By this point every name in both arrays exists on
			// the item, which Migrate's indexer lookups depend on.
			Migrate();
		}

        /*
         * Migrate from v2
         * Assume only one jira instance
         */
		private void Migrate()
        {
            // The new server's index equals the count taken before adding. For example, with 2
            // servers already present, serverIndex is 2, and the Add below places the new entry at
            // position 2, which every setter call then addresses.
            int serverIndex = _jsonUserProperties.Servers.Count;
            var newServer = new Settings.Server();
            newServer.Credentials = new Settings.Credentials();
            _jsonUserProperties.Servers.Add(newServer);

            // Each text value is converted with ToString and written into the entry at
            // serverIndex; the order of these calls does not matter because each writes a separate
            // setting.
            _jsonUserProperties.setJiraUrl(_storageItem.UserProperties[PROPERTY_TEXT_JIRA_URL].Value.ToString(), serverIndex);
            // The profile name is taken from the same URL property, so the migrated profile is
            // named after its server address.
            _jsonUserProperties.setProfileName(_storageItem.UserProperties[PROPERTY_TEXT_JIRA_URL].Value.ToString(), serverIndex);
            _jsonUserProperties.setJiraUsername(_storageItem.UserProperties[PROPERTY_TEXT_JIRA_USERNAME].Value.ToString(), serverIndex);
            _jsonUserProperties.setJiraPassword(_storageItem.UserProperties[PROPERTY_TEXT_JIRA_PASSWORD].Value.ToString(), serverIndex);
            _jsonUserProperties.setDefaultIssueType(_storageItem.UserProperties[PROPERTY_TEXT_DEFAULT_ISSUETYPE].Value.ToString(), serverIndex);
            _jsonUserProperties.setCustomIssueKeyPattern(_storageItem.UserProperties[PROPERTY_TEXT_CUSTOM_ISSUE_KEY_PATTERN].Value.ToString(), serverIndex);
            _jsonUserProperties.setJEMHDefaultProfileId(_storageItem.UserProperties[PROPERTY_TEXT_JEMH_DEFAULT_PROFILE_ID].Value.ToString(), serverIndex);
            _jsonUserProperties.setAddMailAsAttachmentMailFormat(_storageItem.UserProperties[PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_MAIL_FORMAT].Value.ToString(), serverIndex);
            _jsonUserProperties.setAddMailAsAttachmentFileName(_storageItem.UserProperties[PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_FILE_NAME].Value.ToString(), serverIndex);
            _jsonUserProperties.setCopyMailAddressToCFSender(_storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_SENDER].Value.ToString(), serverIndex);
            _jsonUserProperties.setCopyMailAddressToCFRecipient(_storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_RECIPIENT].Value.ToString(), serverIndex);
            _jsonUserProperties.setCopyMailAddressToCFCc(_storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_CC].Value.ToString(), serverIndex);
            _jsonUserProperties.setCopyDateToCFDate(_storageItem.UserProperties[PROPERTY_TEXT_COPY_DATE_TO_CF_DATE].Value.ToString(), serverIndex);
            _jsonUserProperties.setJiraVersion(_storageItem.UserProperties[PROPERTY_TEXT_JIRA_VERSION].Value.ToString(), serverIndex);
            _jsonUserProperties.setJiraDeploymentType(_storageItem.UserProperties[PROPERTY_TEXT_JIRA_DEPLOYMENT_TYPE].Value.ToString(), serverIndex);
            _jsonUserProperties.setJiraApiToken(_storageItem.UserProperties[PROPERTY_TEXT_JIRA_API_TOKEN].Value.ToString(), serverIndex);
            _jsonUserProperties.setOutlookIntegrationAppVersion(_storageItem.UserProperties[PROPERTY_TEXT_OUTLOOK_INTEGRATION_APP_VERSION].Value.ToString(), serverIndex);            
            // Yes/no values are cast straight to bool, which holds because initializeProperties
            // created these properties as olYesNo.
            _jsonUserProperties.setHeaderInformation((bool)_storageItem.UserProperties[PROPERTY_BOOL_HEADER_INFORMATION].Value, serverIndex);
            _jsonUserProperties.setDisplayConfirmationOnCreate((bool)_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_CONFIRMATION].Value, serverIndex);
            _jsonUserProperties.setDisplayConfirmationOnComment((bool)_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_CONFIRMATION_COMMENT].Value, serverIndex);
            _jsonUserProperties.setDisplayEmbeddedBrowser((bool)_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_EMBEDDED_BROWSER].Value, serverIndex);            
            _jsonUserProperties.setAssignToAuthor((bool)_storageItem.UserProperties[PROPERTY_BOOL_ASSIGN_TO_USER].Value, serverIndex);
            _jsonUserProperties.setUseDefaultIssueType((bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_DEFAULT_ISSUETYPE].Value, serverIndex);
            _jsonUserProperties.setUseDefaultIssueKeyPattern((bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_DEFAULT_ISSUE_KEY_PATTERN].Value, serverIndex);
            _jsonUserProperties.setUseCustomIssueKeyPattern((bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_CUSTOM_ISSUE_KEY_PATTERN].Value, serverIndex);
            _jsonUserProperties.setUseThumbnailAttribute((bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_THUMBNAIL_ATTRIBUTE].Value, serverIndex);
            _jsonUserProperties.setAddTimestampToAttachmentFilename((bool)_storageItem.UserProperties[PROPERTY_BOOL_ADD_TIMESTAMP_TO_ATTACHMENT_FILENAME].Value, serverIndex);
            _jsonUserProperties.setPreselectAttachments((bool)_storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS].Value, serverIndex);
            _jsonUserProperties.setPreselectAttachmentsImages((bool)_storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS_IMAGES].Value, serverIndex);
            _jsonUserProperties.setPreselectAttachmentsAllOther((bool)_storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS_OTHER_THAN_IMAGES].Value, serverIndex);
            _jsonUserProperties.setJEMHActivated((bool)_storageItem.UserProperties[PROPERTY_BOOL_JEMH].Value, serverIndex);
            _jsonUserProperties.setAddMailAsAttachment((bool)_storageItem.UserProperties[PROPERTY_BOOL_ADD_MAIL_AS_ATTACHMENT].Value, serverIndex);
            _jsonUserProperties.setDoNotAddDescription((bool)_storageItem.UserProperties[PROPERTY_BOOL_DO_NOT_ADD_DESCRIPTION].Value, serverIndex);            
            _jsonUserProperties.setWikifyDisabled((bool)_storageItem.UserProperties[PROPERTY_BOOL_DISABLE_WIKIFY].Value, serverIndex);
            _jsonUserProperties.setJiraCloud((bool)_storageItem.UserProperties[PROPERTY_BOOL_JIRA_CLOUD].Value, serverIndex);

            // Migrate project mapping.
            // V2 format: one mapping per line. <Regex pattern>|<JiraProjectKey>
            if (!String.IsNullOrEmpty(_storageItem.UserProperties[PROPERTY_TEXT_PROJECT_MAPPING].Value.ToString()))
            {
                // An empty mapping text skips this block and leaves the server's
                // RegExProjectMapping untouched; otherwise the block builds a new list.
                var projectMappings = new List<Settings.RegExProjectMapping>();
                // Lines are split only on Environment.NewLine, and blank lines are dropped. For
                // example, "^ABC.*|ABC", then two newlines, then "foo|bar|baz" gives two lines.
                string[] projectMappingLines = _storageItem.UserProperties[PROPERTY_TEXT_PROJECT_MAPPING].Value.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string projectMappingLine in projectMappingLines)
                {
                    string[] projectMappingLineSplits = projectMappingLine.Split('|');
                    // A line is kept only if it splits into exactly two parts. In the example, the
                    // first line gives pattern ^ABC.* and key ABC, while the second has three
                    // parts and is dropped. The same happens to any line whose pattern itself
                    // contains a pipe, or that has no pipe at all.
                    if (projectMappingLineSplits.Length == 2)
                    {
                        // Both halves are trimmed, so spaces around the pipe end up in neither the
                        // pattern nor the key.
                        string regExPattern = projectMappingLineSplits[0].Trim();
                        string projectKey = projectMappingLineSplits[1].Trim();

                        var mapping = new Settings.RegExProjectMapping
                        {
                            ProjectKey = projectKey,
                            RegexPattern = regExPattern
                        };
                        projectMappings.Add(mapping);
                    }
                }
                // The collected list replaces the server's mapping list as a whole, even when
                // every line was dropped and the list is empty.
                _jsonUserProperties.Servers[serverIndex].RegExProjectMapping = projectMappings;
            }
            // The JSON is saved before the storage item is deleted; if Save throws, Delete is
            // never reached and the legacy item remains for the next initializeProperties call.
            _jsonUserProperties.Save();

            // Delete storage
            _storageItem.Delete();
        }
		
		// Saves the storage item to the Outlook hidden user file
		public void saveStorageItem()
		{
			// The guard covers calls made before initializeProperties assigned an item, or after
			// GetStorage failed and left the field null.
			if (_storageItem != null)
			{
				_storageItem.Save();
			}
		}

		// Retrieve and set values
		public string getJiraUrl()
		{
			// Each getter reads the property through the storage item's UserProperties indexer, so
			// it needs initializeProperties to have set _storageItem first.
			return _storageItem.UserProperties[PROPERTY_TEXT_JIRA_URL].Value.ToString();
		}

		public void setJiraUrl(string value)
		{
			// Setters only assign the in-memory property value; nothing is written to the mailbox
			// until saveStorageItem calls Save.
			_storageItem.UserProperties[PROPERTY_TEXT_JIRA_URL].Value = value;
		}

		public string getJiraUsername()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_JIRA_USERNAME].Value.ToString();
		}

		public void setJiraUsername(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_JIRA_USERNAME].Value = value;
		}

		public string getJiraPassword()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_JIRA_PASSWORD].Value.ToString();
		}

		public void setJiraPassword(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_JIRA_PASSWORD].Value = value;
		}

		public string getProjectMapping()
		{
			// Returns the raw multi-line mapping text, in the pattern|key line format that Migrate
			// parses, not a parsed list.
			return _storageItem.UserProperties[PROPERTY_TEXT_PROJECT_MAPPING].Value.ToString();
		}

		public void setProjectMapping(string value)
		{
			// Stores the text as given with no check of its line or pipe format; malformed lines
			// are dropped only when Migrate parses them.
			_storageItem.UserProperties[PROPERTY_TEXT_PROJECT_MAPPING].Value = value;
		}

		public string getDefaultIssueType()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_DEFAULT_ISSUETYPE].Value.ToString();
		}

		public void setDefaultIssueType(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_DEFAULT_ISSUETYPE].Value = value;
		}

		public string getCustomIssueKeyPattern()
		{
			// Returns the custom key pattern as stored text; it is not compiled or checked here.
			return _storageItem.UserProperties[PROPERTY_TEXT_CUSTOM_ISSUE_KEY_PATTERN].Value.ToString();
		}

		public void setCustomIssueKeyPattern(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_CUSTOM_ISSUE_KEY_PATTERN].Value = value;
		}

		public string getJEMHDefaultProfileId()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_JEMH_DEFAULT_PROFILE_ID].Value.ToString();
		}

		public void setJEMHDefaultProfileId(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_JEMH_DEFAULT_PROFILE_ID].Value = value;
		}

		public string getAddMailAsAttachmentMailFormat()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_MAIL_FORMAT].Value.ToString();
		}

		public void setAddMailAsAttachmentMailFormat(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_MAIL_FORMAT].Value = value;
		}

		public string getAddMailAsAttachmentFileName()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_FILE_NAME].Value.ToString();
		}

		public void setAddMailAsAttachmentFileName(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_ADD_MAIL_AS_ATTACHMENT_FILE_NAME].Value = value;
		}

		public string getCopyMailAddressToCFSender()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_SENDER].Value.ToString();
		}

		public void setCopyMailAddressToCFSender(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_SENDER].Value = value;
		}

		public string getCopyMailAddressToCFRecipient()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_RECIPIENT].Value.ToString();
		}

		public void setCopyMailAddressToCFRecipient(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_RECIPIENT].Value = value;
		}

		public string getCopyMailAddressToCFCc()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_CC].Value.ToString();
		}

		public void setCopyMailAddressToCFCc(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_COPY_MAILADDRESS_TO_CF_CC].Value = value;
		}

		public string getCopyDateToCFDate()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_COPY_DATE_TO_CF_DATE].Value.ToString();
		}

		public void setCopyDateToCFDate(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_COPY_DATE_TO_CF_DATE].Value = value;
		}

		public string getJiraVersion()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_JIRA_VERSION].Value.ToString();
		}

		public void setJiraVersion(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_JIRA_VERSION].Value = value;
		}
		public string getJiraDeploymentType()
		{
			// Returns the deployment type exactly as stored; no value is mapped or restricted
			// here.
			return _storageItem.UserProperties[PROPERTY_TEXT_JIRA_DEPLOYMENT_TYPE].Value.ToString();
		}

		public void setJiraDeploymentType(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_JIRA_DEPLOYMENT_TYPE].Value = value;
		}

		public string getJiraApiToken()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_JIRA_API_TOKEN].Value.ToString();
		}

		public void setJiraApiToken(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_JIRA_API_TOKEN].Value = value;
		}

		public string getOutlookIntegrationAppVersion()
		{
			return _storageItem.UserProperties[PROPERTY_TEXT_OUTLOOK_INTEGRATION_APP_VERSION].Value.ToString();
		}

		public void setOutlookIntegrationAppVersion(string value)
		{
			_storageItem.UserProperties[PROPERTY_TEXT_OUTLOOK_INTEGRATION_APP_VERSION].Value = value;
		}

		public bool isHeaderInformation()
		{
			// The bool getters unbox the stored value directly, which works only for properties
			// that hold a bool, as the olYesNo ones created by initializeProperties do.
			return (bool) _storageItem.UserProperties[PROPERTY_BOOL_HEADER_INFORMATION].Value;
		}

		/// <summary>
		/// Whatever index is passed, the value is written to the one storage item.
		/// </summary>
		public void setHeaderInformation(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_HEADER_INFORMATION].Value = value;
		}

		public bool isDisplayConfirmationOnCreate()
		{
			return (bool) _storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_CONFIRMATION].Value;
		}

		/// <summary>
		/// This setter's name has a lower-case "on", unlike setDisplayConfirmationOnCreate on the
		/// JSON settings, which Migrate calls.
		/// </summary>
		public void setDisplayConfirmationonCreate(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_CONFIRMATION].Value = value;
		}

		public bool isDisplayConfirmationOnComment()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_CONFIRMATION_COMMENT].Value;
		}

		public void setDisplayConfirmationOnComment(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_CONFIRMATION_COMMENT].Value = value;
		}

		public bool isDisplayEmbeddedBrowser()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_EMBEDDED_BROWSER].Value;
		}

		public void setDisplayEmbeddedBrowser(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_DISPLAY_EMBEDDED_BROWSER].Value = value;
		}

		public bool isAssignToAuthor()
		{
			return (bool) _storageItem.UserProperties[PROPERTY_BOOL_ASSIGN_TO_USER].Value;
		}

		public void setAssignToAuthor(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_ASSIGN_TO_USER].Value = value;
		}

		public bool isLogging()
		{
			return (bool) _storageItem.UserProperties[PROPERTY_BOOL_LOGGING].Value;
		}

		/// <summary>
		/// Unlike most bool setters here, setLogging and setDebug take no index argument.
		/// </summary>
		public void setLogging(bool value)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_LOGGING].Value = value;
		}

		public bool isDebug()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_DEBUGGING].Value;
		}

		public void setDebug(bool value)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_DEBUGGING].Value = value;
		}

		public bool isUseDefaultIssueType()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_DEFAULT_ISSUETYPE].Value;
		}

		public void setUseDefaultIssueType(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_USE_DEFAULT_ISSUETYPE].Value = value;
		}

		public bool isUseDefaultIssueKeyPattern()
		{
			// Reads true on items where initializeProperties created this property, because it is
			// in the list of properties initialized to true; the thumbnail, timestamp and
			// preselect properties that follow behave the same way.
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_DEFAULT_ISSUE_KEY_PATTERN].Value;
		}

		public void setUseDefaultIssueKeyPattern(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_USE_DEFAULT_ISSUE_KEY_PATTERN].Value = value;
		}

		public bool isUseCustomIssueKeyPattern()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_CUSTOM_ISSUE_KEY_PATTERN].Value;
		}

		public void setUseCustomIssueKeyPattern(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_USE_CUSTOM_ISSUE_KEY_PATTERN].Value = value;
		}

		public bool isUseThumbnailAttribute()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_USE_THUMBNAIL_ATTRIBUTE].Value;
		}

		public void setUseThumbnailAttribute(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_USE_THUMBNAIL_ATTRIBUTE].Value = value;
		}

		public bool isAddTimestampToAttachmentFilename()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_ADD_TIMESTAMP_TO_ATTACHMENT_FILENAME].Value;
		}

		public void setAddTimestampToAttachmentFilename(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_ADD_TIMESTAMP_TO_ATTACHMENT_FILENAME].Value = value;
		}

        public bool isPreselectAttachments()
        {
            return (bool)_storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS].Value;
        }

        public void setPreselectAttachments(bool value, int index = 1)
        {
            _storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS].Value = value;
        }

        public bool isPreselectAttachmentsImages()
        {
            return (bool)_storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS_IMAGES].Value;
        }

        public void setPreselectAttachmentsImages(bool value, int index = 1)
        {
            _storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS_IMAGES].Value = value;
        }

        public bool isPreselectAttachmentsAllOther()
        {
            // Not in the list of properties initialized to true, so a newly created property reads
            // false.
            return (bool)_storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS_OTHER_THAN_IMAGES].Value;
        }

        public void setPreselectAttachmentsAllOther(bool value, int index = 1)
        {
            _storageItem.UserProperties[PROPERTY_BOOL_PRESELECT_ATTACHMENTS_OTHER_THAN_IMAGES].Value = value;
        }

        public bool isJEMHActivated()
        {
            // Returns the stored jemh flag; the default profile id is a separate text property
            // with its own accessors.
            return (bool)_storageItem.UserProperties[PROPERTY_BOOL_JEMH].Value;
        }

        public void setJEMHActivated(bool value, int index = 1)
        {
            _storageItem.UserProperties[PROPERTY_BOOL_JEMH].Value = value;
        }

		public bool isAddMailAsAttachment()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_ADD_MAIL_AS_ATTACHMENT].Value;
		}

		public void setAddMailAsAttachment(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_ADD_MAIL_AS_ATTACHMENT].Value = value;
		}

		public bool isDoNotAddDescription()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_DO_NOT_ADD_DESCRIPTION].Value;
		}

		public void setDoNotAddDescription(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_DO_NOT_ADD_DESCRIPTION].Value = value;
		}

		public bool isWikifyDisabled()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_DISABLE_WIKIFY].Value;
		}

		public void setWikifyDisabled(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_DISABLE_WIKIFY].Value = value;
		}

		public bool isJiraCloud()
		{
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_JIRA_CLOUD].Value;
		}

		public void setJiraCloud(bool value, int index = 1)
		{
			_storageItem.UserProperties[PROPERTY_BOOL_JIRA_CLOUD].Value = value;
		}

		public bool isAutoSearchForIssuesForCommentsDisabled()
		{
			// Returns the stored autoSearchForIssuesAddComment value unchanged; no negation is
			// applied to it.
			return (bool)_storageItem.UserProperties[PROPERTY_BOOL_AUTO_SEARCH_FOR_ISSUES_ADD_COMMENT].Value;
		}

		public void setAutoSearchForIssuesForCommentsDisabled(bool value, int index = 1)
		{
			// Stores the value as given into the same property that the getter above reads.
			_storageItem.UserProperties[PROPERTY_BOOL_AUTO_SEARCH_FOR_ISSUES_ADD_COMMENT].Value = value;
		}
	}
}
