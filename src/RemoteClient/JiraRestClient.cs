/*
 * Wraps the Jira REST API, plus outlook2jira and JEMH plugin endpoints, behind IJiraRemoteClient.
 * The constructor key picks one REST path prefix, which initializeClient joins once to the Jira
 * URL from StorageItemHandler, so every public call on an instance resolves under that prefix.
 * Each call builds a request with Basic credentials in O2JRestRequest, sends it through
 * ExecuteRequest on a fresh RestClient, checks the status with AssertStatus and deserializes the
 * JSON body. Most failures surface as O2JJiraRestException carrying a localized message from
 * WinFormStrings; GetLicenseInfo instead rethrows unchanged.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using RestSharp.Deserializers;
using RestSharp.Serialization.Json;
using RestSharp;
using System.IO;
using NLog;
using System.Windows.Forms;
using RestSharp.Validation;
using System.Reflection;
using RestSharp.Authenticators;
using System.Resources;
using outlook2jira.RemoteClient;

namespace outlook2jira.RemoteClient
{
    class JiraRestClient : IJiraRemoteClient
    {
        /// <summary>
        /// Prefixes have no leading slash and end in a slash, so new Uri(base, prefix) appends them
        /// under the Jira URL and resources like issue then append after them.
        /// </summary>
        private const String BASE_REST_URI_JIRA = "rest/api/latest/";
        private const String BASE_REST_URI_JIRA_AUTH = "rest/auth/1/";
        private const String BASE_REST_URI_O2J = "rest/outlook2jira/latest/";
        private const String BASE_REST_URI_JEMH = "rest/jemh/latest/";

        /// <summary>
        /// One JsonDeserializer is created per instance and reused for every response.
        /// </summary>
        private JsonDeserializer deserializer;

        /// <summary>
        /// Absolute REST root for this instance; it stays null when the stored Jira URL is not a
        /// valid absolute URI, and it is fixed at construction, so an existing instance does not
        /// see later settings changes.
        /// </summary>
        private String baseUriRest;

        /// <summary>
        /// Shared settings singleton supplying the Jira URL, username and password.
        /// </summary>
        private readonly StorageItemHandler userProperties = StorageItemHandler.Instance;
        private readonly ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());

        public JiraRestClient()
        {
            initializeClient("jira"); // default api.baseUri
        }

        /// <summary>
        /// Accepts one of the keys jira, o2j, jemh or auth; any other string falls back to the core
        /// Jira API, and null throws in initializeClient.
        /// </summary>
        public JiraRestClient(String baseUri)
        {
            initializeClient(baseUri);
        }

        private void initializeClient(String baseUri)
        {
            if (baseUri.Equals("jira"))
            {
                baseUri = BASE_REST_URI_JIRA;
            }
            else if (baseUri.Equals("o2j"))
            {
                baseUri = BASE_REST_URI_O2J;
            }
            else if (baseUri.Equals("jemh"))
            {
                baseUri = BASE_REST_URI_JEMH;
            }
            else if (baseUri.Equals("auth"))
            {
                baseUri = BASE_REST_URI_JIRA_AUTH;
            }
            else
            {
                baseUri = BASE_REST_URI_JIRA;
            }

            Uri jiraUri;
            if (Uri.TryCreate(userProperties.getJiraUrl() + "/", UriKind.Absolute, out jiraUri))
                baseUriRest = new Uri(jiraUri, baseUri).ToString();
            deserializer = new JsonDeserializer();
        }

        /// <summary>
        /// Builds a request whose body is serialized as JSON and which carries a preemptive Basic
        /// Authorization header: username and password are joined with a colon, UTF-8 encoded and
        /// Base64 encoded, so bob and pw become the Base64 of bob:pw.
        /// </summary>
        private RestRequest O2JRestRequest(String path, Method method, String username, String password)
        {
            RestRequest request = new RestRequest() { Method = method, Resource = path, RequestFormat = DataFormat.Json };
            request.AddHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", username, password))));
            return request;
        }

        /// <summary>
        /// Uses the credentials currently held in settings, read anew on each call.
        /// </summary>
        private RestRequest O2JRestRequest(String path, Method method)
        {
            return O2JRestRequest(path, method, userProperties.getJiraUsername(), userProperties.getJiraPassword());
        }

        /// <summary>
        /// A new RestClient is created per request against this instance's prefix, so this class
        /// keeps no client between calls.
        /// </summary>
        private IRestResponse ExecuteRequest(RestRequest request)
        {
            RestClient client = new RestClient(baseUriRest);
            return client.Execute(request);
        }

        /// <summary>
        /// Targets the core Jira API under a caller-given server URL, ignoring both the stored URL
        /// and the constructor key, so GetUser can reach a server other than the stored one.
        /// </summary>
        private IRestResponse ExecuteRequest(RestRequest request, string serverUrl)
        {
            // A missing trailing slash is added for the same relative-resolution reason as in
            // initializeClient.
            if (!serverUrl.EndsWith("/"))
            {
                serverUrl = serverUrl + "/";
            }
            String serverUri = new Uri(new Uri(serverUrl), BASE_REST_URI_JIRA).ToString();

            RestClient client = new RestClient(serverUri);
            return client.Execute(request);
        }

        /// <summary>
        /// Transport failures are checked first: when RestSharp reports an ErrorException there is
        /// no meaningful status, so an O2JConnectionException wraps it. Otherwise any status other
        /// than the expected one throws O2JJiraRestException with the status description and the
        /// raw response body.
        /// </summary>
        private void AssertStatus(IRestResponse response, HttpStatusCode status)
        {
            if (response.ErrorException != null)
            {
                String connectionError = string.Format(resMan.GetString("connectionError"), response.ErrorMessage);
                throw new O2JConnectionException(connectionError, response.ErrorException);
            }

            if (response.StatusCode != status)
            {
                throw new O2JJiraRestException(resMan.GetString("statusCode") + " " + response.StatusDescription, response.Content);
            }
        }

        /// <summary>
        /// GETs status under this instance's prefix and maps the JSON to License. Exceptions from
        /// AssertStatus pass through as thrown, so callers can still tell connection errors from
        /// HTTP errors.
        /// </summary>
        public License GetLicenseInfo()
        {
            try
            {
                RestRequest request = O2JRestRequest("status", Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<License>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The path is relative to the prefix chosen at construction, so it lands under
        /// rest/jemh/latest/ only for a client built with the jemh key.
        /// </summary>
        public IEnumerable<JEMHProfile> GetJEMHProfiles()
        {
            try
            {
                RestRequest request = O2JRestRequest("public/profile/list", Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<List<JEMHProfile>>(response);
            }
            catch (Exception ex)
            {
                // Every exception, connection errors included, is replaced by an
                // O2JJiraRestException whose message is a localized prefix plus the original
                // message; the methods below repeat this pattern.
                throw new O2JJiraRestException(resMan.GetString("jemhGetProfileError") + " " + ex.Message);
            }
        }

        /// <summary>
        /// Delivers a raw MIME message to JEMH for the given profile; on this POST without a body,
        /// RestSharp sends profileId and email as form fields.
        /// </summary>
        public JEMHResponse ForwardMailToJEMH(String mimeMail, String profileId)
        {
            try
            {
                RestRequest request = O2JRestRequest("public/mailbox/deliver", Method.POST);
                request.AddHeader("ContentType", "multipart/form-data");
                request.AddParameter("profileId", profileId);
                request.AddParameter("email", mimeMail);

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<JEMHResponse>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("jemhDeliveryError") + " " + ex.Message);
            }
        }

        public ServerInfo GetServerInfo()
        {
            try
            {
                RestRequest request = O2JRestRequest("serverInfo", Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<ServerInfo>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("restServerInfoError") + " " + ex.Message);
            }
        }

        public IEnumerable<Project> GetAllProjects()
        {
            try
            {
                RestRequest request = O2JRestRequest("project", Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<List<Project>>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("fetchingProjectsFailed") + " " + ex.Message);
            }
        }

        public IEnumerable<Status> GetStatuses()
        {
            try
            {
                RestRequest request = O2JRestRequest("status", Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<List<Status>>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("fetchingStatusesFailed") + " " + ex.Message);
            }

        }

        /// <summary>
        /// Returns only the summary field of each issue and at most 100 matches; no further pages
        /// are requested. The JQL goes as a query parameter, which RestSharp URL-encodes.
        /// </summary>
        public JiraSearchResult SearchByJql(String jqlQuery)
        {
            try
            {
                RestRequest request = O2JRestRequest("search", Method.GET);
                request.AddParameter("fields", "summary");
                request.AddParameter("maxResults", "100");
                request.AddParameter("jql", jqlQuery);

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<JiraSearchResult>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("searchIssuesFailed") + " " + ex.Message);
            }
        }

        public Project GetProject(String projectId)
        {
            try
            {
                String path = string.Format("project/{0}", projectId);

                RestRequest request = O2JRestRequest(path, Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<Project>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("fetchingProjectsFailed") + " " + ex.Message);
            }
        }

        /// <summary>
        /// A successful assignment is expected as 204 No Content, so nothing is deserialized; the
        /// body sets name to userName.
        /// </summary>
        public void assignIssue(String issueKey, String userName)
        {
            try
            {
                String path = string.Format("issue/{0}/assignee", issueKey);

                RestRequest request = O2JRestRequest(path, Method.PUT);
                request.AddHeader("ContentType", "application/json");
                request.AddBody(new { name = userName });

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.NoContent);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("fetchingProjectsFailed") + " " + ex.Message);
            }
        }

        /// <summary>
        /// Without a project id the plain createmeta listing is requested, without field details.
        /// </summary>
        public CreateIssueMetaData GetCreateIssueMetaData()
        {
            return GetCreateIssueMetaData("", "");
        }

        /// <summary>
        /// With a project id, the query expands projects.issuetypes.fields so field metadata for
        /// each issue type is included; both ids go unescaped into the path. An empty projectId
        /// ignores issueTypeId.
        /// </summary>
        public CreateIssueMetaData GetCreateIssueMetaData(string projectId, string issueTypeId)
        {
            try
            {
                String path;
                if (String.IsNullOrEmpty(projectId))
                {
                    path = "issue/createmeta";
                }
                else
                {
                    path = string.Format("issue/createmeta?expand=projects.issuetypes.fields&projectIds={0}&issuetypeIds={1}", projectId, issueTypeId);
                }

                RestRequest request = O2JRestRequest(path, Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<CreateIssueMetaData>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("fetchingProjectsFailed") + " " + ex.Message);
            }

        }


        /// <summary>
        /// The body nests under fields: project and issuetype as id objects, plus summary and
        /// description only when they are non-null. A null fields argument throws
        /// NullReferenceException, which the catch wraps.
        /// </summary>
        public JiraIssue CreateIssue(string projectId, string issueTypeId, Fields fields)
        {
            try
            {
                RestRequest request = O2JRestRequest("issue", Method.POST);
                request.AddHeader("ContentType", "application/json");

                Dictionary<String, Object> body = new Dictionary<String, Object>();
                body.Add("project", new { id = projectId });
                body.Add("issuetype", new { id = issueTypeId });
                if (fields.Summary != null)
                {
                    body.Add("summary", fields.Summary);
                }
                if (fields.Description != null)
                {
                    body.Add("description", fields.Description);
                }

                request.AddBody(new { fields = body });

                IRestResponse response = ExecuteRequest(request);

                // 201 Created yields the new issue; 400 Bad Request returns null instead of
                // throwing, so callers must check for null.
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    return deserializer.Deserialize<JiraIssue>(response);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    return null;
                }
                else
                {
                    // AssertStatus always throws here, because the status is already known not to
                    // be Created.
                    AssertStatus(response, HttpStatusCode.Created);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("issueCreateFailed") + " " + ex.Message);
            }
        }

        /// <summary>
        /// Uploads one file as the multipart part named file, with the X-Atlassian-Token nocheck
        /// header that Jira asks for on attachment uploads. The stream is copied from its current
        /// position when the request is written and is not closed here; its Length is read up
        /// front, so it must support seeking. Success is 200 with a list of attachments.
        /// </summary>
        public IEnumerable<JiraAttachment> AddAttachment(string issueKey, Stream fileStream, string fileName)
        {
            try
            {
                String path = string.Format("issue/{0}/attachments", issueKey);
                RestRequest request = O2JRestRequest(path, Method.POST);
                request.AddHeader("X-Atlassian-Token", "nocheck");
                request.AddHeader("ContentType", "multipart/form-data");
                request.AddFile("file", stream => fileStream.CopyTo(stream), fileName, fileStream.Length);

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);
                return deserializer.Deserialize<List<JiraAttachment>>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("addingAttachmentFailed") + " " + ex.Message);
            }
        }

        /// <summary>
        /// POSTs the stored credentials as JSON to session, which resolves to rest/auth/1/session
        /// only on a client built with the auth key; the Basic header is sent as well.
        /// </summary>
        public JiraSession GetJiraSession()
        {
            try
            {
                RestRequest request = O2JRestRequest("session", Method.POST);
                request.AddJsonBody(new { username = userProperties.getJiraUsername(), password = userProperties.getJiraPassword() });

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<JiraSession>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("restSessionError") + " " + ex.Message);
            }
        }

        public JiraComment AddComment(String issueKey, String comment)
        {
            try
            {
                String path = string.Format("issue/{0}/comment", issueKey);
                RestRequest request = O2JRestRequest(path, Method.POST);
                request.AddHeader("ContentType", "application/json");

                request.AddBody(new { body = comment });

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.Created);

                return deserializer.Deserialize<JiraComment>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("commentFailed") + " " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the given credentials and URL rather than the stored ones: the username is escaped
        /// into the query, the same pair forms the Basic header, and the ExecuteRequest overload
        /// targets the core API on jiraUrl. Errors keep only the original message, with no
        /// localized prefix.
        /// </summary>
        public JiraUser GetUser(String username, String password, String jiraUrl)
        {
            try
            {
                String path = String.Format("user?username={0}", Uri.EscapeDataString(username));
                RestRequest request = O2JRestRequest(path, Method.GET, username, password);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request, jiraUrl);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<JiraUser>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(ex.Message);
            }
        }

        public IEnumerable<IssueType> GetIssueTypes()
        {
            try
            {
                RestRequest request = O2JRestRequest("issuetype", Method.GET);
                request.AddHeader("ContentType", "application/json");

                IRestResponse response = ExecuteRequest(request);
                AssertStatus(response, HttpStatusCode.OK);

                return deserializer.Deserialize<List<IssueType>>(response);
            }
            catch (Exception ex)
            {
                throw new O2JJiraRestException(resMan.GetString("fetchingAllIssueTypesFailed") + " " + ex.Message);
            }
        }

        /// <summary>
        /// Shows a modal box with the Hand icon and a single OK button, blocking until it is
        /// dismissed.
        /// </summary>
        public void showErrorMessage(String errMsg, String title)
        {
            MessageBox.Show(errMsg, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
