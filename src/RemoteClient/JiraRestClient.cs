/*
 * REST client over RestSharp for one server profile: Jira's REST API, the JEMH app and the
 * add-in's licence endpoint, chosen by the API type given to the constructor. Server profiles
 * authenticate with username and password, cloud profiles with e-mail and API token, both as
 * HTTP Basic. The login-test constructor has no profile: its calls carry URL and credentials.
 * Every non-2xx answer or transport failure throws O2JJiraRestException with Jira's error text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using outlook2jira.Settings;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace outlook2jira.RemoteClient
{
    public class JiraRestClient : IJiraRemoteClient
    {
        private const string JIRA_API_PATH = "/rest/api/2";
        private static readonly Dictionary<string, string> _apiPaths = new Dictionary<string, string>
        {
            { "jira", JIRA_API_PATH },
            { "jemh", "/rest/jemh/1.0" },
            { "o2j", "/rest/o2j/1.0" },
            { "o2j_cloud", "/rest/o2j-cloud/1.0" }
        };

        private readonly ISettingsManager _userProperties = O2JSettings.Settings;
        private readonly string _baseUrl;
        private readonly string _username;
        private readonly string _secret;
        private readonly bool _isCloud;

        public JiraRestClient(int index) : this("jira", index)
        {
        }

        public JiraRestClient(string apiType, int index)
        {
            _baseUrl = ApiUrl(_userProperties.getJiraUrl(index), _apiPaths[apiType]);
            _isCloud = _userProperties.isJiraCloud(index);
            _username = _userProperties.getJiraUsername(index);
            _secret = _isCloud ? _userProperties.getJiraApiToken(index) : _userProperties.getJiraPassword(index);
        }

        /// <summary>
        /// Login test: no profile yet, so URL and credentials come with each call.
        /// </summary>
        public JiraRestClient(bool loginTest, string jiraUrl)
        {
            _baseUrl = ApiUrl(jiraUrl, JIRA_API_PATH);
        }

        #region JEMH and licence

        public License GetLicenseInfo()
        {
            return Execute<License>(new RestRequest("license", Method.GET));
        }

        public IEnumerable<JEMHProfile> GetJEMHProfiles()
        {
            return Execute<List<JEMHProfile>>(new RestRequest("profiles", Method.GET));
        }

        public JEMHResponse ForwardMailToJEMH(string mimeMail, string profileId)
        {
            var request = new RestRequest("mail", Method.POST);
            request.AddQueryParameter("profileId", profileId);
            // Jira's XSRF check refuses a plain-text POST without this header
            request.AddHeader("X-Atlassian-Token", "no-check");
            request.AddParameter("text/plain; charset=utf-8", mimeMail, ParameterType.RequestBody);
            return Execute<JEMHResponse>(request);
        }

        #endregion

        #region CreateMeta

        public CreateIssueMetaData GetFieldsByCreateMeta(string projectId, string issueTypeId)
        {
            var request = new RestRequest("issue/createmeta", Method.GET);
            request.AddQueryParameter("expand", "projects.issuetypes.fields");
            request.AddQueryParameter("projectIds", projectId);
            request.AddQueryParameter("issuetypeIds", issueTypeId);
            return Execute<CreateIssueMetaData>(request);
        }

        public CreateIssueMetaIssueTypes GetCreateMetaIssuetypes(string projectId)
        {
            var result = new CreateIssueMetaIssueTypes { Values = new List<IssueType>() };
            CreateIssueMetaIssueTypes page;
            do
            {
                var request = new RestRequest("issue/createmeta/{project}/issuetypes", Method.GET);
                request.AddUrlSegment("project", projectId);
                request.AddQueryParameter("startAt", result.Values.Count.ToString());
                page = Execute<CreateIssueMetaIssueTypes>(request);
                result.Values.AddRange(page.Values);
            } while (!page.IsLast && page.Values.Count > 0);
            return result;
        }

        public CreateIssueMetaFields GetCreateMetaFields(string projectId, string issueTypeId)
        {
            var result = new CreateIssueMetaFields { Values = new List<Field>() };
            CreateIssueMetaFields page;
            do
            {
                var request = new RestRequest("issue/createmeta/{project}/issuetypes/{issueType}", Method.GET);
                request.AddUrlSegment("project", projectId);
                request.AddUrlSegment("issueType", issueTypeId);
                request.AddQueryParameter("startAt", result.Values.Count.ToString());
                page = Execute<CreateIssueMetaFields>(request);
                result.Values.AddRange(page.Values);
            } while (!page.IsLast && page.Values.Count > 0);
            return result;
        }

        public CreateIssueMetaData GetProjectsAndIssueTypesByCreateMeta()
        {
            var request = new RestRequest("issue/createmeta", Method.GET);
            request.AddQueryParameter("expand", "projects.issuetypes");
            return Execute<CreateIssueMetaData>(request);
        }

        #endregion

        #region Issues

        /// <summary>
        /// Creates the issue in the project with the given ID (CreateIssueDialog passes the ID).
        /// </summary>
        public JiraIssue CreateIssue(string projectKey, string issueType, IssueFields issueFields)
        {
            var fields = new JObject
            {
                ["project"] = new JObject { ["id"] = projectKey },
                ["issuetype"] = new JObject { ["id"] = issueType },
                ["summary"] = issueFields.Summary,
                ["description"] = issueFields.Description
            };
            if (issueFields.Assignee != null)
            {
                fields["assignee"] = UserReference(_isCloud ? issueFields.Assignee.AccountId : issueFields.Assignee.Name);
            }
            foreach (CustomField customField in issueFields.CustomField)
            {
                fields[customField.Id] = customField.Value;
            }
            var request = new RestRequest("issue", Method.POST);
            request.AddParameter("application/json", new JObject { ["fields"] = fields }.ToString(Formatting.None), ParameterType.RequestBody);
            return Execute<JiraIssue>(request);
        }

        public IEnumerable<JiraAttachment> AddAttachment(string issueKey, List<KeyValuePair<string, MemoryStream>> streams)
        {
            var request = new RestRequest("issue/{issueKey}/attachments", Method.POST);
            request.AddUrlSegment("issueKey", issueKey);
            request.AddHeader("X-Atlassian-Token", "no-check");
            foreach (var stream in streams)
            {
                request.AddFile("file", stream.Value.ToArray(), stream.Key);
            }
            return Execute<List<JiraAttachment>>(request);
        }

        public void assignIssue(string issueKey, string userName)
        {
            var request = new RestRequest("issue/{issueKey}/assignee", Method.PUT);
            request.AddUrlSegment("issueKey", issueKey);
            request.AddParameter("application/json", UserReference(userName).ToString(Formatting.None), ParameterType.RequestBody);
            Execute<object>(request);
        }

        /// <summary>
        /// Jira Cloud names users by account ID, Jira Server by username.
        /// </summary>
        private JObject UserReference(string nameOrAccountId)
        {
            return new JObject { [_isCloud ? "accountId" : "name"] = nameOrAccountId };
        }

        #endregion

        public IEnumerable<Status> GetStatuses()
        {
            return Execute<List<Status>>(new RestRequest("status", Method.GET));
        }

        public JiraSearchResult SearchByJql(string jqlQuery)
        {
            var request = new RestRequest("search", Method.GET);
            request.AddQueryParameter("jql", jqlQuery);
            request.AddQueryParameter("fields", "summary,status,issuetype,project");
            return Execute<JiraSearchResult>(request);
        }

        public JiraComment AddComment(string issueKey, string comment)
        {
            var request = new RestRequest("issue/{issueKey}/comment", Method.POST);
            request.AddUrlSegment("issueKey", issueKey);
            request.AddParameter("application/json", new JObject { ["body"] = comment }.ToString(Formatting.None), ParameterType.RequestBody);
            return Execute<JiraComment>(request);
        }

        #region User and meta

        public JiraUser GetUser(string username, string password, string jiraUrl)
        {
            var request = new RestRequest("user", Method.GET);
            request.AddQueryParameter("username", username);
            return Execute<JiraUser>(request, ApiUrl(jiraUrl, JIRA_API_PATH), username, password);
        }

        public JiraUser GetMyself()
        {
            return Execute<JiraUser>(new RestRequest("myself", Method.GET));
        }

        public IEnumerable<IssueType> GetIssueTypes()
        {
            return Execute<List<IssueType>>(new RestRequest("issuetype", Method.GET));
        }

        public IEnumerable<Field> GetFields()
        {
            return Execute<List<Field>>(new RestRequest("field", Method.GET));
        }

        public IEnumerable<Project> GetAllVisibleProjects()
        {
            return Execute<List<Project>>(new RestRequest("project", Method.GET));
        }

        public ServerInfo GetServerInfo(string username, string password, string jiraUrl)
        {
            return Execute<ServerInfo>(new RestRequest("serverInfo", Method.GET), ApiUrl(jiraUrl, JIRA_API_PATH), username, password);
        }

        public ServerInfo GetServerInfo()
        {
            return Execute<ServerInfo>(new RestRequest("serverInfo", Method.GET));
        }

        public void SetPreference(string key, string value)
        {
            var request = new RestRequest("mypreferences", Method.PUT);
            request.AddQueryParameter("key", key);
            request.AddParameter("application/json", JsonConvert.SerializeObject(value), ParameterType.RequestBody);
            Execute<object>(request);
        }

        #endregion

        #region Transport

        private static string ApiUrl(string jiraUrl, string path)
        {
            return jiraUrl?.TrimEnd('/') + path;
        }

        private T Execute<T>(IRestRequest request)
        {
            return Execute<T>(request, _baseUrl, _username, _secret);
        }

        private T Execute<T>(IRestRequest request, string baseUrl, string username, string secret)
        {
            IRestResponse response;
            try
            {
                var client = new RestClient(baseUrl);
                client.Proxy = CreateProxy();
                client.Authenticator = new HttpBasicAuthenticator(username ?? string.Empty, secret ?? string.Empty);
                response = client.Execute(request);
            }
            catch (Exception ex)
            {
                // an unusable profile URL or proxy setting fails like an unreachable server
                throw new O2JJiraRestException(ex.Message);
            }
            if (response.ResponseStatus != ResponseStatus.Completed)
            {
                throw new O2JJiraRestException(response.ErrorMessage);
            }
            int status = (int)response.StatusCode;
            if (status < 200 || status > 299)
            {
                throw new O2JJiraRestException(GetErrorText(response));
            }
            try
            {
                // absent or null values keep the defaults of the data objects (e.g. empty lists)
                return JsonConvert.DeserializeObject<T>(response.Content, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            catch (JsonException ex)
            {
                // e.g. a login page of a proxy in front of Jira
                throw new O2JJiraRestException(ex.Message);
            }
        }

        /// <summary>
        /// Jira's errorMessages and the values of its errors object, else the HTTP status text.
        /// </summary>
        private static string GetErrorText(IRestResponse response)
        {
            var messages = new List<string>();
            try
            {
                var error = JObject.Parse(response.Content);
                if (error["errorMessages"] is JArray errorMessages)
                {
                    messages.AddRange(errorMessages.Values<string>());
                }
                if (error["errors"] is JObject errors)
                {
                    messages.AddRange(errors.Properties().Select(x => x.Value.ToString()));
                }
            }
            catch (JsonException)
            {
            }
            messages = messages.Where(x => !string.IsNullOrEmpty(x)).ToList();
            if (messages.Count > 0)
            {
                return string.Join(Environment.NewLine, messages);
            }
            return string.IsNullOrEmpty(response.StatusDescription) ? ((int)response.StatusCode).ToString() : response.StatusDescription;
        }

        private IWebProxy CreateProxy()
        {
            if (_userProperties.isNoProxy())
            {
                return new WebProxy();
            }
            if (_userProperties.isSystemProxy())
            {
                return WebRequest.GetSystemWebProxy();
            }
            if (string.IsNullOrEmpty(_userProperties.getProxyAddress()))
            {
                return new WebProxy();
            }
            var proxy = new WebProxy(_userProperties.getProxyAddress(), int.Parse(_userProperties.getProxyPort()));
            proxy.BypassProxyOnLocal = _userProperties.isProxyNoLocal();
            if (_userProperties.isProxyAuth())
            {
                proxy.Credentials = new NetworkCredential(_userProperties.getProxyUsername(), _userProperties.getProxyPassword());
            }
            return proxy;
        }

        #endregion
    }
}
