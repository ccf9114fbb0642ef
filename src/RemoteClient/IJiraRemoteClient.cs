/*
 * Contract for the tracker REST client: forwarding raw MIME mail to JEMH profiles, reading
 * create-meta for projects and issue types, creating issues with attachments and assignees,
 * commenting, JQL search, and user and server lookups.
 */
using System.Collections.Generic;
using System.IO;

namespace outlook2jira.RemoteClient
{
    interface IJiraRemoteClient
    {
        // JEMH
        License GetLicenseInfo();
        IEnumerable<JEMHProfile> GetJEMHProfiles();
        JEMHResponse ForwardMailToJEMH(string mimeMail, string profileId);

        // CreateMeta
        CreateIssueMetaData GetFieldsByCreateMeta(string projectId, string issueTypeId);
        CreateIssueMetaIssueTypes GetCreateMetaIssuetypes(string projectId);
        CreateIssueMetaFields GetCreateMetaFields(string projectId, string issueTypeId);
        CreateIssueMetaData GetProjectsAndIssueTypesByCreateMeta();

        // Issues
        JiraIssue CreateIssue(string projectKey, string issueType, IssueFields issueFields);
        /// <summary>
        /// Uploads every stream in the list to one issue and returns the resulting attachment
        /// records; each pair couples a string key with its stream.
        /// </summary>
        IEnumerable<JiraAttachment> AddAttachment(string issueKey, List<KeyValuePair<string, MemoryStream>> streams);
        void assignIssue(string issueKey, string userName);

        // Statuses
        IEnumerable<Status> GetStatuses();

        // Search
        JiraSearchResult SearchByJql(string jqlQuery);

        // Comments
        JiraComment AddComment(string issueKey, string comment);

        // User
        JiraUser GetUser(string username, string password, string jiraUrl);
        JiraUser GetMyself();

        // Meta
        IEnumerable<IssueType> GetIssueTypes();
        IEnumerable<Field> GetFields();
        IEnumerable<Project> GetAllVisibleProjects();
        /// <summary>
        /// The credentialed overloads carry URL, username and password on each call; their
        /// parameterless twins, GetMyself and GetServerInfo(), receive none.
        /// </summary>
        ServerInfo GetServerInfo(string username, string password, string jiraUrl);
        ServerInfo GetServerInfo();

        void SetPreference(string key, string value);
    }
}
