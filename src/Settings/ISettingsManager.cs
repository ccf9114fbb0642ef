/*
 * Declares get/set pairs for every stored option, split into per-profile values and global ones.
 * Each per-profile accessor takes an optional index that defaults to -1, so callers may omit it
 * and leave the choice of profile to the implementation; the logging, debug and proxy accessors
 * take no index and are therefore shared by all profiles. Values travel as strings or booleans,
 * with one array type for project mappings, so numeric or enum-like options must be parsed by
 * callers.
 */
namespace outlook2jira.Settings
{
    public interface ISettingsManager
    {
        // Profiles
        string getProfileName(int index = -1);
        void setProfileName(string value, int index = -1);
        string getJiraUrl(int index = -1);
        void setJiraUrl(string value, int index = -1);
        string getJiraUsername(int index = -1);
        void setJiraUsername(string value, int index = -1);
        string getJiraPassword(int index = -1);
        void setJiraPassword(string value, int index = -1);
        /// <summary>
        /// Mappings are read and replaced as a whole array, so changing one entry means reading the
        /// set, editing it and writing all of it back.
        /// </summary>
        RegExProjectMapping[] getProjectMapping(int index = -1);
        void setProjectMapping(RegExProjectMapping[] value, int index = -1);
        /// <summary>
        /// The default issue type is read and written independently of the isUseDefaultIssueType
        /// flag; nothing in this contract ties the two together.
        /// </summary>
        string getDefaultIssueType(int index = -1);
        void setDefaultIssueType(string value, int index = -1);
        string getCustomIssueKeyPattern(int index = -1);
        void setCustomIssueKeyPattern(string value, int index = -1);
        string getJEMHDefaultProfileId(int index = -1);
        void setJEMHDefaultProfileId(string value, int index = -1);
        string getAddMailAsAttachmentMailFormat(int index = -1);
        void setAddMailAsAttachmentMailFormat(string value, int index = -1);
        string getAddMailAsAttachmentFileName(int index = -1);
        void setAddMailAsAttachmentFileName(string value, int index = -1);
        /// <summary>
        /// The copy-to-field options are strings rather than flags, so each carries a value of its
        /// own instead of just on or off.
        /// </summary>
        string getCopyMailAddressToCFSender(int index = -1);
        void setCopyMailAddressToCFSender(string value, int index = -1);
        string getCopyMailAddressToCFRecipient(int index = -1);
        void setCopyMailAddressToCFRecipient(string value, int index = -1);
        string getCopyMailAddressToCFCc(int index = -1);
        void setCopyMailAddressToCFCc(string value, int index = -1);
        string getCopyDateToCFDate(int index = -1);
        void setCopyDateToCFDate(string value, int index = -1);
        string getJiraVersion(int index = -1);
        void setJiraVersion(string value, int index = -1);
        string getJiraDeploymentType(int index = -1);
        void setJiraDeploymentType(string value, int index = -1);
        string getJiraApiToken(int index = -1);
        void setJiraApiToken(string value, int index = -1);
        string getOutlookIntegrationAppVersion(int index = -1);
        void setOutlookIntegrationAppVersion(string value, int index = -1);

        // Profiles flags
        bool isHeaderInformation(int index = -1);
        void setHeaderInformation(bool value, int index = -1);
        bool isDisplayConfirmationOnCreate(int index = -1);
        void setDisplayConfirmationOnCreate(bool value, int index = -1);
        bool isDisplayConfirmationOnComment(int index = -1);
        void setDisplayConfirmationOnComment(bool value, int index = -1);
        bool isDisplayEmbeddedBrowser(int index = -1);
        void setDisplayEmbeddedBrowser(bool value, int index = -1);
        bool isAssignToAuthor(int index = -1);
        void setAssignToAuthor(bool value, int index = -1);
        bool isUseDefaultIssueType(int index = -1);
        void setUseDefaultIssueType(bool value, int index = -1);
        /// <summary>
        /// Default and custom key-pattern use are two independent flags; the contract does not make
        /// them mutually exclusive, so callers that treat them as a choice must set both.
        /// </summary>
        bool isUseDefaultIssueKeyPattern(int index = -1);
        void setUseDefaultIssueKeyPattern(bool value, int index = -1);
        bool isUseCustomIssueKeyPattern(int index = -1);
        void setUseCustomIssueKeyPattern(bool value, int index = -1);
        bool isUseThumbnailAttribute(int index = -1);
        void setUseThumbnailAttribute(bool value, int index = -1);
        bool isAddTimestampToAttachmentFilename(int index = -1);
        void setAddTimestampToAttachmentFilename(bool value, int index = -1);
        /// <summary>
        /// The general preselect flag and its images and all-other refinements are three separate
        /// booleans; how they combine is decided by the caller.
        /// </summary>
        bool isPreselectAttachments(int index = -1);
        void setPreselectAttachments(bool value, int index = -1);
        bool isPreselectAttachmentsImages(int index = -1);
        void setPreselectAttachmentsImages(bool value, int index = -1);
        bool isPreselectAttachmentsAllOther(int index = -1);
        void setPreselectAttachmentsAllOther(bool value, int index = -1);
        bool isJEMHActivated(int index = -1);
        void setJEMHActivated(bool value, int index = -1);
        bool isAddMailAsAttachment(int index = -1);
        void setAddMailAsAttachment(bool value, int index = -1);
        bool isDoNotAddDescription(int index = -1);
        void setDoNotAddDescription(bool value, int index = -1);
        bool isWikifyDisabled(int index = -1);
        void setWikifyDisabled(bool value, int index = -1);
        bool isJiraCloud(int index = -1);
        void setJiraCloud(bool value, int index = -1);
        bool isAutoSearchForIssuesForCommentsDisabled(int index = -1);
        void setAutoSearchForIssuesForCommentsDisabled(bool value, int index = -1);
        /// <summary>
        /// Stored as plain id strings per profile; the interface does not check them against
        /// existing projects or issue types.
        /// </summary>
        string getLastProjectId(int index = -1);
        void setLastProjectId(string value, int index = -1);
        string getLastIssuetypeId(int index = -1);
        void setLastIssuetypeId(string value, int index = -1);

        // General settings
        bool isLogging();
        void setLogging(bool value);

        bool isDebug();
        void setDebug(bool value);

        /// <summary>
        /// NoProxy and SystemProxy are independent booleans, so keeping at most one of them set,
        /// and choosing between them and a manual address, is up to the caller.
        /// </summary>
        bool isNoProxy();
        void setNoProxy(bool value);

        bool isSystemProxy();
        void setSystemProxy(bool value);

        bool isProxyNoLocal();
        void setProxyNoLocal(bool value);

        /// <summary>
        /// The authentication flag is separate from the username and password below; the interface
        /// does not clear them when the flag is turned off.
        /// </summary>
        bool isProxyAuth();
        void setProxyAuth(bool value);

        string getProxyAddress();
        void setProxyAddress(string value);

        /// <summary>
        /// The port is a string, so callers must parse and range-check it (1 to 65535 for TCP)
        /// before building a proxy; an empty or non-numeric value reaches them unchanged.
        /// </summary>
        string getProxyPort();
        void setProxyPort(string value);

        string getProxyUsername();
        void setProxyUsername(string value);

        string getProxyPassword();
        void setProxyPassword(string value);
    }
}
