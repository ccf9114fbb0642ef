/*
 * Data objects that JiraRestClient reads from and sends to Jira, JEMH and the add-in's licence
 * endpoint. JSON names follow the REST answers; Display and ToString give the text that the
 * combo and list boxes show.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace outlook2jira.RemoteClient
{
    public class ServerInfo
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("deploymentType")]
        public string DeploymentType { get; set; }
    }

    public class JiraUser
    {
        public JiraUser()
        {
        }

        /// <summary>
        /// A user to reference, e.g. as assignee: Jira Server names users by username, Jira Cloud
        /// by account ID, and the client sends the one its deployment uses.
        /// </summary>
        public JiraUser(string nameOrAccountId)
        {
            Name = nameOrAccountId;
            AccountId = nameOrAccountId;
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("accountId")]
        public string AccountId { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }
    }

    public class Project
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("issuetypes")]
        public List<IssueType> IssueTypes { get; set; } = new List<IssueType>();

        [JsonIgnore]
        public string Display => string.IsNullOrEmpty(Key) ? Name : Name + " (" + Key + ")";
    }

    public class IssueType
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("subtask")]
        public bool Subtask { get; set; }

        /// <summary>
        /// Create-meta fields of the issue type by field ID.
        /// </summary>
        [JsonProperty("fields")]
        public Dictionary<string, Field> Fields { get; set; } = new Dictionary<string, Field>();
    }

    public class Field
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// The field's ID as the paged create-meta answer names it.
        /// </summary>
        [JsonProperty("fieldId")]
        public string FieldId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("custom")]
        public bool Custom { get; set; }

        [JsonProperty("schema")]
        public FieldSchema Schema { get; set; }
    }

    public class FieldSchema
    {
        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class CreateIssueMetaData
    {
        [JsonProperty("projects")]
        public List<Project> Projects { get; set; } = new List<Project>();
    }

    public class CreateIssueMetaIssueTypes
    {
        [JsonProperty("isLast")]
        public bool IsLast { get; set; }

        [JsonProperty("values")]
        public List<IssueType> Values { get; set; } = new List<IssueType>();
    }

    public class CreateIssueMetaFields
    {
        [JsonProperty("isLast")]
        public bool IsLast { get; set; }

        [JsonProperty("values")]
        public List<Field> Values { get; set; } = new List<Field>();
    }

    public class CustomField
    {
        public CustomField(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public string Id { get; set; }

        public string Value { get; set; }
    }

    public class IssueFields
    {
        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("assignee")]
        public JiraUser Assignee { get; set; }

        /// <summary>
        /// Sent as "customfield_x": value beside the system fields.
        /// </summary>
        [JsonIgnore]
        public List<CustomField> CustomField { get; set; } = new List<CustomField>();
    }

    public class JiraIssue
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("fields")]
        public IssueFields Fields { get; set; }

        [JsonIgnore]
        public string Display => Fields == null ? Key : Key + ": " + Fields.Summary;
    }

    public class JiraSearchResult
    {
        [JsonProperty("issues")]
        public List<JiraIssue> Issues { get; set; } = new List<JiraIssue>();
    }

    public class JiraComment
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }
    }

    public class JiraAttachment
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("filename")]
        public string Filename { get; set; }
    }

    public class Status
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class JEMHProfile
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class JEMHResponse
    {
        [JsonProperty("createdIssues")]
        public List<JiraIssue> CreatedIssues { get; set; } = new List<JiraIssue>();

        [JsonProperty("updatedIssues")]
        public List<JiraIssue> UpdatedIssues { get; set; } = new List<JiraIssue>();

        [JsonProperty("commentedIssues")]
        public List<JiraIssue> CommentedIssues { get; set; } = new List<JiraIssue>();

        [JsonProperty("filterResult")]
        public JEMHFilterResult FilterResult { get; set; } = new JEMHFilterResult();

        [JsonProperty("hints")]
        public List<JEMHHint> Hints { get; set; } = new List<JEMHHint>();
    }

    public class JEMHFilterResult
    {
        [JsonProperty("reason")]
        public string Reason { get; set; }
    }

    public class JEMHHint
    {
        [JsonProperty("hintText")]
        public string HintText { get; set; }
    }
}

namespace outlook2jira
{
    /// <summary>
    /// The add-in's licence as its licence endpoint answers it. Declared in the add-in's root
    /// namespace, where ConfigProfiles finds it before System.ComponentModel.License.
    /// </summary>
    public class License
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("info")]
        public string Info { get; set; }

        [JsonProperty("valid")]
        public bool Valid { get; set; }
    }
}
