/*
 * Holds the add-in's settings as one object graph, a list of server profiles plus one
 * GlobalSettings, and implements ISettingsManager with flat get/set accessors over it. The single
 * instance is read from JSON the first time Settings is used and is written back as a whole only
 * by Save, so setters change memory alone until then. Per-profile accessors resolve their index
 * through At. Credential and proxy-password accessors pass through Protect and Unprotect, so the
 * stored form stays Base64 while callers work in clear text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace outlook2jira.Settings
{
    /// <summary>
    /// The add-in's settings: the server profiles and the global values, kept as JSON in
    /// %APPDATA%/outlook2jira/settings.json. One instance is loaded when first used; Save writes it back.
    /// Index -1 means the first profile. Jira credentials and the proxy password are kept DPAPI-protected
    /// (Base64 of TextUtils.Protect of the UTF-8 bytes, as ConfigLogin stores a new profile); their
    /// accessors take and give them in clear.
    /// </summary>
    public class O2JSettings : ISettingsManager
    {
        /// <summary>
        /// Resolved once per process from the current user's roaming application-data folder; Load
        /// and Save both use this path.
        /// </summary>
        private static readonly string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "outlook2jira", "settings.json");

        /// <summary>
        /// Load runs when the class is first used and the value is never replaced, so all callers
        /// share one instance; an unreadable file or malformed JSON makes that first access throw,
        /// wrapped in a TypeInitializationException.
        /// </summary>
        public static O2JSettings Settings { get; } = Load();

        /// <summary>
        /// A profile's position in this list is the index every per-profile accessor takes, so
        /// reordering it changes which profile an index means.
        /// </summary>
        public List<Server> Servers { get; set; } = new List<Server>();
        public GlobalSettings Global { get; set; } = new GlobalSettings();

        private static O2JSettings Load()
        {
            if (!File.Exists(FilePath))
            {
                return new O2JSettings();
            }
            // Json.NET fills a fresh instance, so keys absent from the file keep the initializers'
            // defaults, for example IsNoProxy true; a file holding only the JSON literal null
            // deserializes to null and falls back to a new empty instance.
            return JsonConvert.DeserializeObject<O2JSettings>(File.ReadAllText(FilePath)) ?? new O2JSettings();
        }

        public void Save()
        {
            // CreateDirectory does nothing when the folder exists; it is needed on the first save
            // because Load never creates the folder.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // Writes Servers and Global, replacing the whole file; Display and Parent carry
            // JsonIgnore and are not written.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        // The profile at index (-1: the first one); null when there is none, so that the getters answer
        // empty values before a profile exists
        private Server At(int index)
        {
            // Any negative index, not just -1, falls back to the first profile; with two profiles,
            // At(-3) returns Servers[0].
            if (index < 0)
            {
                index = 0;
            }
            // With two profiles, At(2) gives null; the getters then answer "" or false, while the
            // setters dereference the result directly and so need a profile at that index.
            return index < Servers.Count ? Servers[index] : null;
        }

        /// <summary>
        /// Null and empty both become "" without being protected, so an empty stored value and an
        /// unset one look the same.
        /// </summary>
        private static string Protect(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : Convert.ToBase64String(TextUtils.Protect(Encoding.UTF8.GetBytes(value)));
        }

        private static string Unprotect(string value)
        {
            // Reverses Protect step by step: Base64 decode, TextUtils.Unprotect, then UTF-8
            // decode; "" and null come back as "", while text that is not valid Base64 makes
            // Convert.FromBase64String throw a FormatException.
            return string.IsNullOrEmpty(value) ? "" : Encoding.UTF8.GetString(TextUtils.Unprotect(Convert.FromBase64String(value)));
        }

        /// <summary>
        /// The ?. chain covers both a missing profile and Credentials read as null from the file;
        /// the credential setters need both the profile and its Credentials object to exist.
        /// </summary>
        public string getJiraUsername(int index = -1) { return Unprotect(At(index)?.Credentials?.Username); }
        public void setJiraUsername(string value, int index = -1) { At(index).Credentials.Username = Protect(value); }
        public string getJiraPassword(int index = -1) { return Unprotect(At(index)?.Credentials?.Password); }
        public void setJiraPassword(string value, int index = -1) { At(index).Credentials.Password = Protect(value); }
        public string getJiraApiToken(int index = -1) { return Unprotect(At(index)?.Credentials?.ApiToken); }
        public void setJiraApiToken(string value, int index = -1) { At(index).Credentials.ApiToken = Protect(value); }

        public RegExProjectMapping[] getProjectMapping(int index = -1)
        {
            // Returns a new array on each call, so resizing or reordering it leaves the profile's
            // list unchanged, though the mapping objects themselves are shared.
            return (At(index)?.RegExProjectMapping ?? new List<RegExProjectMapping>()).ToArray();
        }

        public void setProjectMapping(RegExProjectMapping[] value, int index = -1)
        {
            // Replaces the list with a copy of the array; a null array makes ToList throw an
            // ArgumentNullException.
            At(index).RegExProjectMapping = value.ToList();
        }

        /// <summary>
        /// The string getters share one rule: a missing profile or a null read from JSON gives "",
        /// so they return no null.
        /// </summary>
        public string getProfileName(int index = -1) { return At(index)?.Name ?? ""; }
        public void setProfileName(string value, int index = -1) { At(index).Name = value; }
        public string getJiraUrl(int index = -1) { return At(index)?.Url ?? ""; }
        public void setJiraUrl(string value, int index = -1) { At(index).Url = value; }
        public string getDefaultIssueType(int index = -1) { return At(index)?.DefaultIssueType ?? ""; }
        public void setDefaultIssueType(string value, int index = -1) { At(index).DefaultIssueType = value; }
        public string getCustomIssueKeyPattern(int index = -1) { return At(index)?.CustomIssueKeyPattern ?? ""; }
        public void setCustomIssueKeyPattern(string value, int index = -1) { At(index).CustomIssueKeyPattern = value; }
        public string getJEMHDefaultProfileId(int index = -1) { return At(index)?.JemhDefaultProfileId ?? ""; }
        public void setJEMHDefaultProfileId(string value, int index = -1) { At(index).JemhDefaultProfileId = value; }
        public string getAddMailAsAttachmentMailFormat(int index = -1) { return At(index)?.AddMailAsAttachmentMailFormat ?? ""; }
        public void setAddMailAsAttachmentMailFormat(string value, int index = -1) { At(index).AddMailAsAttachmentMailFormat = value; }
        public string getAddMailAsAttachmentFileName(int index = -1) { return At(index)?.AddMailAsAttachmentFileName ?? ""; }
        public void setAddMailAsAttachmentFileName(string value, int index = -1) { At(index).AddMailAsAttachmentFileName = value; }
        public string getCopyMailAddressToCFSender(int index = -1) { return At(index)?.CopyMailAddressToCFSender ?? ""; }
        public void setCopyMailAddressToCFSender(string value, int index = -1) { At(index).CopyMailAddressToCFSender = value; }
        public string getCopyMailAddressToCFRecipient(int index = -1) { return At(index)?.CopyMailAddressToCFRecipient ?? ""; }
        public void setCopyMailAddressToCFRecipient(string value, int index = -1) { At(index).CopyMailAddressToCFRecipient = value; }
        public string getCopyMailAddressToCFCc(int index = -1) { return At(index)?.CopyMailAddressToCFCc ?? ""; }
        public void setCopyMailAddressToCFCc(string value, int index = -1) { At(index).CopyMailAddressToCFCc = value; }
        public string getCopyDateToCFDate(int index = -1) { return At(index)?.CopyDateToCFDate ?? ""; }
        public void setCopyDateToCFDate(string value, int index = -1) { At(index).CopyDateToCFDate = value; }
        public string getJiraVersion(int index = -1) { return At(index)?.JiraVersion ?? ""; }
        public void setJiraVersion(string value, int index = -1) { At(index).JiraVersion = value; }
        public string getJiraDeploymentType(int index = -1) { return At(index)?.DeploymentType ?? ""; }
        public void setJiraDeploymentType(string value, int index = -1) { At(index).DeploymentType = value; }
        public string getOutlookIntegrationAppVersion(int index = -1) { return At(index)?.OutlookIntegrationAppVersion ?? ""; }
        public void setOutlookIntegrationAppVersion(string value, int index = -1) { At(index).OutlookIntegrationAppVersion = value; }
        public string getLastProjectId(int index = -1) { return At(index)?.LastProjectId ?? ""; }
        public void setLastProjectId(string value, int index = -1) { At(index).LastProjectId = value; }
        public string getLastIssuetypeId(int index = -1) { return At(index)?.LastIssuetypeId ?? ""; }
        public void setLastIssuetypeId(string value, int index = -1) { At(index).LastIssuetypeId = value; }
        public string getLicenseInfo(int index = -1) { return At(index)?.LicenseInfo ?? ""; }
        public void setLicenseInfo(string value, int index = -1) { At(index).LicenseInfo = value; }
        /// <summary>
        /// Boolean getters answer false for a missing profile, unlike a new Server, where
        /// IsUseDefaultIssueKeyPattern, IsUseThumbnailAttribute,
        /// IsAddTimestampToAttachmentFilename, IsPreselectAttachments and
        /// IsPreselectAttachmentsImages start true.
        /// </summary>
        public bool isHeaderInformation(int index = -1) { return At(index)?.IsHeaderInformation ?? false; }
        public void setHeaderInformation(bool value, int index = -1) { At(index).IsHeaderInformation = value; }
        public bool isDisplayConfirmationOnCreate(int index = -1) { return At(index)?.IsDisplayConfirmationOnCreate ?? false; }
        public void setDisplayConfirmationOnCreate(bool value, int index = -1) { At(index).IsDisplayConfirmationOnCreate = value; }
        public bool isDisplayConfirmationOnComment(int index = -1) { return At(index)?.IsDisplayConfirmationOnComment ?? false; }
        public void setDisplayConfirmationOnComment(bool value, int index = -1) { At(index).IsDisplayConfirmationOnComment = value; }
        public bool isDisplayEmbeddedBrowser(int index = -1) { return At(index)?.IsDisplayEmbeddedBrowser ?? false; }
        public void setDisplayEmbeddedBrowser(bool value, int index = -1) { At(index).IsDisplayEmbeddedBrowser = value; }
        public bool isAssignToAuthor(int index = -1) { return At(index)?.IsAssignToAuthor ?? false; }
        public void setAssignToAuthor(bool value, int index = -1) { At(index).IsAssignToAuthor = value; }
        public bool isUseDefaultIssueType(int index = -1) { return At(index)?.IsUseDefaultIssueType ?? false; }
        public void setUseDefaultIssueType(bool value, int index = -1) { At(index).IsUseDefaultIssueType = value; }
        public bool isUseDefaultIssueKeyPattern(int index = -1) { return At(index)?.IsUseDefaultIssueKeyPattern ?? false; }
        public void setUseDefaultIssueKeyPattern(bool value, int index = -1) { At(index).IsUseDefaultIssueKeyPattern = value; }
        public bool isUseCustomIssueKeyPattern(int index = -1) { return At(index)?.IsUseCustomIssueKeyPattern ?? false; }
        public void setUseCustomIssueKeyPattern(bool value, int index = -1) { At(index).IsUseCustomIssueKeyPattern = value; }
        public bool isUseThumbnailAttribute(int index = -1) { return At(index)?.IsUseThumbnailAttribute ?? false; }
        public void setUseThumbnailAttribute(bool value, int index = -1) { At(index).IsUseThumbnailAttribute = value; }
        public bool isAddTimestampToAttachmentFilename(int index = -1) { return At(index)?.IsAddTimestampToAttachmentFilename ?? false; }
        public void setAddTimestampToAttachmentFilename(bool value, int index = -1) { At(index).IsAddTimestampToAttachmentFilename = value; }
        public bool isPreselectAttachments(int index = -1) { return At(index)?.IsPreselectAttachments ?? false; }
        public void setPreselectAttachments(bool value, int index = -1) { At(index).IsPreselectAttachments = value; }
        public bool isPreselectAttachmentsImages(int index = -1) { return At(index)?.IsPreselectAttachmentsImages ?? false; }
        public void setPreselectAttachmentsImages(bool value, int index = -1) { At(index).IsPreselectAttachmentsImages = value; }
        public bool isPreselectAttachmentsAllOther(int index = -1) { return At(index)?.IsPreselectAttachmentsAllOther ?? false; }
        public void setPreselectAttachmentsAllOther(bool value, int index = -1) { At(index).IsPreselectAttachmentsAllOther = value; }
        public bool isJEMHActivated(int index = -1) { return At(index)?.IsJemhActivated ?? false; }
        public void setJEMHActivated(bool value, int index = -1) { At(index).IsJemhActivated = value; }
        public bool isAddMailAsAttachment(int index = -1) { return At(index)?.IsAddMailAsAttachment ?? false; }
        public void setAddMailAsAttachment(bool value, int index = -1) { At(index).IsAddMailAsAttachment = value; }
        public bool isDoNotAddDescription(int index = -1) { return At(index)?.IsDoNotAddDescription ?? false; }
        public void setDoNotAddDescription(bool value, int index = -1) { At(index).IsDoNotAddDescription = value; }
        public bool isWikifyDisabled(int index = -1) { return At(index)?.IsWikifyDisabled ?? false; }
        public void setWikifyDisabled(bool value, int index = -1) { At(index).IsWikifyDisabled = value; }
        public bool isJiraCloud(int index = -1) { return At(index)?.IsJiraCloud ?? false; }
        public void setJiraCloud(bool value, int index = -1) { At(index).IsJiraCloud = value; }
        public bool isAutoSearchForIssuesForCommentsDisabled(int index = -1) { return At(index)?.IsAutoSearchForIssuesForCommentsDisabled ?? false; }
        public void setAutoSearchForIssuesForCommentsDisabled(bool value, int index = -1) { At(index).IsAutoSearchForIssuesForCommentsDisabled = value; }

        // General settings
        public bool isLogging() { return Global.IsLogging; }
        /// <summary>
        /// These accessors take no index: one set of values is shared by all profiles.
        /// </summary>
        public void setLogging(bool value) { Global.IsLogging = value; }
        public bool isDebug() { return Global.IsDebug; }
        public void setDebug(bool value) { Global.IsDebug = value; }
        public bool isNoProxy() { return Global.IsNoProxy; }
        public void setNoProxy(bool value) { Global.IsNoProxy = value; }
        public bool isSystemProxy() { return Global.IsSystemProxy; }
        public void setSystemProxy(bool value) { Global.IsSystemProxy = value; }
        public bool isProxyNoLocal() { return Global.IsProxyNoLocal; }
        public void setProxyNoLocal(bool value) { Global.IsProxyNoLocal = value; }
        public bool isProxyAuth() { return Global.IsProxyAuth; }
        public void setProxyAuth(bool value) { Global.IsProxyAuth = value; }
        /// <summary>
        /// Address and port are both kept as strings; an unset port reads as "", not as a number.
        /// </summary>
        public string getProxyAddress() { return Global.ProxyAddress ?? ""; }
        public void setProxyAddress(string value) { Global.ProxyAddress = value; }
        public string getProxyPort() { return Global.ProxyPort ?? ""; }
        public void setProxyPort(string value) { Global.ProxyPort = value; }
        public string getProxyUsername() { return Global.ProxyUsername ?? ""; }
        public void setProxyUsername(string value) { Global.ProxyUsername = value; }
        /// <summary>
        /// The proxy password goes through the same Protect/Unprotect pair as the Jira credentials,
        /// while the proxy username is kept in clear.
        /// </summary>
        public string getProxyPassword() { return Unprotect(Global.ProxyPassword); }
        public void setProxyPassword(string value) { Global.ProxyPassword = Protect(value); }
    }

    /// <summary>
    /// Values shared by all profiles. A new installation uses no proxy; both proxy flags off means the
    /// custom address and port. ProxyPassword is kept protected.
    /// </summary>
    public class GlobalSettings
    {
        public bool IsNoProxy { get; set; } = true;
        public bool IsSystemProxy { get; set; }
        public bool IsProxyNoLocal { get; set; }
        public bool IsProxyAuth { get; set; }
        /// <summary>
        /// The string defaults are "", but a JSON null still overrides them; O2JSettings' getters
        /// add ?? "" for that case.
        /// </summary>
        public string ProxyAddress { get; set; } = "";
        public string ProxyPort { get; set; } = "";
        public string ProxyUsername { get; set; } = "";
        public string ProxyPassword { get; set; } = "";
        public bool IsLogging { get; set; }
        public bool IsDebug { get; set; }
    }
}
