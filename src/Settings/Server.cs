using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace outlook2jira.Settings
{
    /// <summary>
    /// One Jira server profile with its per-profile options. New profiles start as the legacy settings
    /// did: the default issue-key pattern, the thumbnail attribute, the timestamp in attachment names and
    /// the preselection of (image) attachments on, everything else off or empty.
    /// </summary>
    public class Server
    {
        public string Name { get; set; } = "";
        public string Url { get; set; } = "";
        public Credentials Credentials { get; set; } = new Credentials();
        public bool IsJiraCloud { get; set; }
        public string JiraVersion { get; set; } = "";
        public string DeploymentType { get; set; } = "";
        public List<RegExProjectMapping> RegExProjectMapping { get; set; } = new List<RegExProjectMapping>();
        public bool IsJemhActivated { get; set; }
        public string DefaultIssueType { get; set; } = "";
        public string CustomIssueKeyPattern { get; set; } = "";
        public string JemhDefaultProfileId { get; set; } = "";
        public string AddMailAsAttachmentMailFormat { get; set; } = "";
        public string AddMailAsAttachmentFileName { get; set; } = "";
        public string CopyMailAddressToCFSender { get; set; } = "";
        public string CopyMailAddressToCFRecipient { get; set; } = "";
        public string CopyMailAddressToCFCc { get; set; } = "";
        public string CopyDateToCFDate { get; set; } = "";
        public string OutlookIntegrationAppVersion { get; set; } = "";
        public string LastProjectId { get; set; } = "";
        public string LastIssuetypeId { get; set; } = "";
        public string LicenseInfo { get; set; } = "";
        public bool IsHeaderInformation { get; set; }
        public bool IsDisplayConfirmationOnCreate { get; set; }
        public bool IsDisplayConfirmationOnComment { get; set; }
        public bool IsDisplayEmbeddedBrowser { get; set; }
        public bool IsAssignToAuthor { get; set; }
        public bool IsUseDefaultIssueType { get; set; }
        public bool IsUseDefaultIssueKeyPattern { get; set; } = true;
        public bool IsUseCustomIssueKeyPattern { get; set; }
        public bool IsUseThumbnailAttribute { get; set; } = true;
        public bool IsAddTimestampToAttachmentFilename { get; set; } = true;
        public bool IsPreselectAttachments { get; set; } = true;
        public bool IsPreselectAttachmentsImages { get; set; } = true;
        public bool IsPreselectAttachmentsAllOther { get; set; }
        public bool IsAddMailAsAttachment { get; set; }
        public bool IsDoNotAddDescription { get; set; }
        public bool IsWikifyDisabled { get; set; }
        public bool IsAutoSearchForIssuesForCommentsDisabled { get; set; }

        // shown in the profile combo boxes
        [JsonIgnore]
        public string Display { get { return Name; } }
    }

    /// <summary>
    /// Kept protected (Base64 of TextUtils.Protect of the UTF-8 bytes); O2JSettings' accessors give them in clear.
    /// </summary>
    public class Credentials
    {
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public string ApiToken { get; set; } = "";
    }

    /// <summary>
    /// Maps senders' mail addresses matching RegexPattern (with * and ? as wildcards) to a project.
    /// The grid of ConfigAdvanced shows ProjectKey and RegexPattern as its two columns.
    /// </summary>
    public class RegExProjectMapping
    {
        public string ProjectKey { get; set; }
        public string RegexPattern { get; set; }

        // the mappings of the grid a new row was added to
        [Browsable(false)]
        [JsonIgnore]
        public List<RegExProjectMapping> Parent { get; set; }
    }
}
