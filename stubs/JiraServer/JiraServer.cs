// Stand-in for JIRA with the Outlook 2 JIRA and JEMH plugins: a small HTTP server on 127.0.0.1, state in memory,
// answering the REST calls the add-in's JiraRestClient makes. It stands in for the plugin's licence server too,
// and so it always refuses the licence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JiraStandIn
{
    public class JiraServer : IDisposable
    {
        public const string UserName = "admin";
        public const string Password = "admin";

        private readonly HttpListener listener = new HttpListener();
        private int issueCount;

        public JiraServer(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            Projects.Add(new Project("10000", "SUP", "Support", new IssueType("1", "Bug"), new IssueType("3", "Task"), new IssueType("5", "Sub-task", true)));
            Projects.Add(new Project("10001", "DEV", "Development", new IssueType("1", "Bug"), new IssueType("10", "Story")));
            Statuses.Add("1", "Open");
            Statuses.Add("3", "In Progress");
            Statuses.Add("6", "Closed");
            Profiles.Add(new JemhProfile("1", "Support mails", "SUP"));
            Profiles.Add(new JemhProfile("2", "Development mails", "DEV"));
        }

        public string Url { get; private set; }
        public List<Project> Projects { get; } = new List<Project>();
        public Dictionary<string, string> Statuses { get; } = new Dictionary<string, string>();
        public List<JemhProfile> Profiles { get; } = new List<JemhProfile>();
        public List<Issue> Issues { get; } = new List<Issue>();
        /// <summary>The mails JEMH received, as parsed MIME messages.</summary>
        public List<MimeMessage> Delivered { get; } = new List<MimeMessage>();

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // closed
            }
            int status;
            object answer;
            lock (this)
            {
                try
                {
                    answer = Authorized(context.Request) ? Handle(context.Request, out status) : Error(out status, 401, "Login failed");
                }
                catch (Exception e)
                {
                    answer = Error(out status, 500, e.Message);
                }
            }
            context.Response.StatusCode = status;
            if (answer != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        /// <summary>
        /// Only HTTP Basic with admin:admin passes; unlike JIRA, the JSESSIONID handed out by POST
        /// /rest/auth/1/session is never accepted, so every call must carry the Basic header.
        /// </summary>
        private static bool Authorized(HttpListenerRequest request)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password));
            return request.Headers["Authorization"] == expected;
        }

        private object Handle(HttpListenerRequest request, out int status)
        {
            string path = request.Url.AbsolutePath;
            string call = request.HttpMethod + " " + Regex.Replace(path, "^/rest/api/(latest|2)/", "/rest/api/");
            status = 200;
            Match issueCall = Regex.Match(call, "^(PUT|POST) /rest/api/issue/([^/]+)/(assignee|attachments|comment)$");
            if (call == "GET /rest/api/user")
                return request.QueryString["username"] == UserName ? User() : Error(out status, 404, "The user named '" + request.QueryString["username"] + "' does not exist");
            if (call == "GET /rest/api/issuetype")
                return Projects.SelectMany(p => p.IssueTypes).GroupBy(t => t.Id).Select(g => g.First().ToJson());
            if (call == "GET /rest/api/status")
                return Statuses.Select(s => new { id = s.Key, name = s.Value });
            if (call == "GET /rest/api/issue/createmeta")
                return new { projects = Projects.Select(p => new { id = p.Id, key = p.Key, name = p.Name, issuetypes = p.IssueTypes.Select(t => t.ToJson()) }) };
            if (call == "GET /rest/api/search")
                return Search(request.QueryString["jql"], out status);
            if (call == "POST /rest/api/issue")
                return CreateIssue(JObject.Parse(ReadBody(request))["fields"] as JObject, out status);
            if (issueCall.Success)
            {
                Issue issue = Issues.FirstOrDefault(i => i.Key == issueCall.Groups[2].Value);
                if (issue == null)
                    return Error(out status, 404, "Issue Does Not Exist");
                if (issueCall.Groups[3].Value == "assignee")
                {
                    // Any name is stored unchecked, whereas JIRA answers 400 for a user who does
                    // not exist or cannot be assigned.
                    issue.Assignee = (string)JObject.Parse(ReadBody(request))["name"];
                    status = 204;
                    return null;
                }
                if (issueCall.Groups[3].Value == "attachments")
                    return AddAttachments(issue, request, out status);
                issue.Comments.Add((string)JObject.Parse(ReadBody(request))["body"]);
                status = 201;
                return new { id = issue.Comments.Count.ToString(), body = issue.Comments.Last(), author = User() };
            }
            if (call == "POST /rest/auth/1/session")
                return new { session = new { name = "JSESSIONID", value = Guid.NewGuid().ToString("N") } };
            if (call == "GET /rest/outlook2jira/latest/status")
                return new { status = "0", info = "No valid Outlook 2 JIRA licence is installed.", version = "4.1.0" };
            if (call == "GET /rest/jemh/latest/public/profile/list")
                return Profiles.Select(p => new { id = p.Id, name = p.Name, desc = "Creates issues in " + p.ProjectKey });
            if (call == "POST /rest/jemh/latest/public/mailbox/deliver")
                return Deliver(ReadForm(request));
            return Error(out status, 404, "No resource at " + call);
        }

        private static object User()
        {
            return new { name = UserName, emailAddress = "admin@example.com", displayName = "Administrator", active = true };
        }

        private static object Error(out int status, int code, string message)
        {
            status = code;
            return new { errorMessages = new[] { message }, errors = new { } };
        }

        private object CreateIssue(JObject fields, out int status)
        {
            string projectRef = (string)fields.SelectToken("project.id") ?? (string)fields.SelectToken("project.key");
            Project project = Projects.FirstOrDefault(p => p.Id == projectRef || p.Key == projectRef);
            string typeRef = (string)fields.SelectToken("issuetype.id") ?? (string)fields.SelectToken("issuetype.name");
            IssueType type = project == null ? null : project.IssueTypes.FirstOrDefault(t => t.Id == typeRef || t.Name == typeRef);
            var errors = new Dictionary<string, string>();
            if (project == null)
                errors["project"] = "valid project is required";
            else if (type == null)
                errors["issuetype"] = "valid issue type is required";
            if (string.IsNullOrWhiteSpace((string)fields["summary"]))
                errors["summary"] = "You must specify a summary of the issue.";
            if (errors.Count > 0)
            {
                status = 400;
                return new { errorMessages = new string[0], errors };
            }
            Issue issue = NewIssue(project, type, (string)fields["summary"], (string)fields["description"]);
            status = 201;
            return new { id = issue.Id.ToString(), key = issue.Key, self = Url + "/rest/api/2/issue/" + issue.Id };
        }

        private Issue NewIssue(Project project, IssueType type, string summary, string description)
        {
            var issue = new Issue
            {
                Id = 10000 + ++issueCount,
                Key = project.Key + "-" + (Issues.Count(i => i.ProjectId == project.Id) + 1),
                ProjectId = project.Id,
                IssueTypeId = type.Id,
                Summary = summary,
                Description = description ?? "",
                StatusId = "1",
            };
            Issues.Add(issue);
            return issue;
        }

        private object AddAttachments(Issue issue, HttpListenerRequest request, out int status)
        {
            status = 200;
            if (request.Headers["X-Atlassian-Token"] != "nocheck")
                return Error(out status, 403, "XSRF check failed");
            // Each part named file becomes an attachment; the answer carries no id or self link,
            // and content points at /secure/attachment/ plus the file name, whereas JIRA's
            // attachment url includes the attachment id.
            var multipart = (Multipart)MimeEntity.Load(ContentType.Parse(request.ContentType), request.InputStream);
            var added = new List<object>();
            foreach (MimePart part in multipart.OfType<MimePart>().Where(p => p.ContentDisposition?.Parameters["name"] == "file"))
            {
                var content = new MemoryStream();
                part.Content.DecodeTo(content);
                var attachment = new Attachment { FileName = part.FileName, Content = content.ToArray(), MimeType = part.ContentType.MimeType };
                issue.Attachments.Add(attachment);
                added.Add(new { filename = attachment.FileName, size = attachment.Content.Length, mimeType = attachment.MimeType, content = Url + "/secure/attachment/" + attachment.FileName });
            }
            return added;
        }

        /// <summary>Evaluates the JQL the add-in writes: issuekey, project, text search in summary, description and comments, status.</summary>
        private object Search(string jql, out int status)
        {
            status = 200;
            bool descending = false;
            Match order = Regex.Match(jql, @"\s*ORDER BY issuekey (ASC|DESC)\s*$", RegexOptions.IgnoreCase);
            if (order.Success)
            {
                descending = order.Groups[1].Value.ToUpperInvariant() == "DESC";
                jql = jql.Substring(0, order.Index);
            }
            IEnumerable<Issue> found = Issues;
            // Only AND-joined clauses of the forms Condition accepts, plus a trailing ORDER BY
            // issuekey, are read; an OR outside parentheses, other fields or other orderings give
            // 400, where JIRA evaluates full JQL.
            foreach (string clause in Regex.Split(jql, @"\s+AND\s+(?=(?:[^""]*""[^""]*"")*[^""]*$)"))
            {
                Func<Issue, bool> condition = Condition(clause.Trim());
                if (condition == null)
                    return Error(out status, 400, "Error in the JQL Query: cannot read '" + clause.Trim() + "'.");
                found = found.Where(condition).ToList();
            }
            List<Issue> issues = found.OrderBy(i => i.Id).ToList();
            if (descending)
                issues.Reverse();
            return new
            {
                startAt = 0, maxResults = 100, total = issues.Count,
                issues = issues.Take(100).Select(i => new { id = i.Id.ToString(), key = i.Key, fields = new { summary = i.Summary } }),
            };
        }

        private Func<Issue, bool> Condition(string clause)
        {
            Match m;
            if ((m = Regex.Match(clause, @"^issuekey\s*=\s*""(.*)""$")).Success)
                return i => i.Key == m.Groups[1].Value;
            // Matches a project id or key but not a project name, which JIRA's JQL also accepts; a
            // quoted value never matches, since the pattern takes only word characters.
            if ((m = Regex.Match(clause, @"^project\s*=\s*(\w+)$")).Success)
                return i => i.ProjectId == m.Groups[1].Value || Projects.Any(p => p.Key == m.Groups[1].Value && p.Id == i.ProjectId);
            // Statuses match by id only, whereas JQL in JIRA also takes status names such as Open.
            if ((m = Regex.Match(clause, @"^status in \(([\w ,]+)\)$")).Success)
            {
                var ids = m.Groups[1].Value.Split(',').Select(s => s.Trim()).ToList();
                return i => ids.Contains(i.StatusId);
            }
            if ((m = Regex.Match(clause, @"^\((\s*(summary|description|comment)\s*~\s*""([^""]*)""\s*(OR\s+|(?=\))))+\)$")).Success)
            {
                var terms = m.Groups[2].Captures.Cast<Capture>().Zip(m.Groups[3].Captures.Cast<Capture>(), (f, t) => new { field = f.Value, text = t.Value.TrimEnd('*') }).ToList();
                // A trailing * is dropped and every term is treated as a word prefix ignoring
                // case, whereas JIRA treats only a * suffix as a wildcard.
                return i => terms.Any(t => Words(t.field == "summary" ? new[] { i.Summary } : t.field == "description" ? new[] { i.Description } : i.Comments.ToArray())
                    .Any(w => w.StartsWith(t.text, StringComparison.OrdinalIgnoreCase)));
            }
            return null;
        }

        private static IEnumerable<string> Words(IEnumerable<string> texts)
        {
            return texts.SelectMany(text => Regex.Split(text ?? "", @"\W+"));
        }

        /// <summary>JEMH: a subject naming an existing issue comments the mail on it, any other mail creates an issue in the profile's project.</summary>
        private object Deliver(Dictionary<string, string> form)
        {
            JemhProfile profile = Profiles.FirstOrDefault(p => p.Id == form["profileId"]);
            var created = new List<object>();
            var commented = new List<object>();
            if (profile == null)
            {
                return new
                {
                    createdIssues = created, updatedIssues = created, commentedIssues = commented,
                    filterResult = new { name = "profile", action = "reject", reason = "There is no JEMH profile with id '" + form["profileId"] + "'." },
                    hints = new[] { new { hintText = "Use one of the profiles " + string.Join(", ", Profiles.Select(p => p.Id)) + "." } },
                };
            }
            MimeMessage mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(form["email"])));
            Delivered.Add(mail);
            Issue issue = Issues.FirstOrDefault(i => Regex.IsMatch(mail.Subject ?? "", @"\b" + Regex.Escape(i.Key) + @"\b"));
            if (issue != null)
            {
                issue.Comments.Add(mail.TextBody ?? "");
                commented.Add(new { id = issue.Id.ToString(), key = issue.Key, fields = new { summary = issue.Summary } });
            }
            else
            {
                Project project = Projects.First(p => p.Key == profile.ProjectKey);
                issue = NewIssue(project, project.IssueTypes.First(t => !t.Subtask), mail.Subject, mail.TextBody);
                created.Add(new { id = issue.Id.ToString(), key = issue.Key, fields = new { summary = issue.Summary } });
            }
            return new { createdIssues = created, updatedIssues = new object[0], commentedIssues = commented, filterResult = new { }, hints = new object[0] };
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            return ReadBody(request).Split('&').Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(kv => Uri.UnescapeDataString(kv[0].Replace('+', ' ')), kv => kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "");
        }
    }

    public class Project
    {
        public Project(string id, string key, string name, params IssueType[] issueTypes)
        {
            Id = id;
            Key = key;
            Name = name;
            IssueTypes = issueTypes.ToList();
        }

        public string Id { get; }
        public string Key { get; }
        public string Name { get; }
        public List<IssueType> IssueTypes { get; }
    }

    public class IssueType
    {
        public IssueType(string id, string name, bool subtask = false)
        {
            Id = id;
            Name = name;
            Subtask = subtask;
        }

        public string Id { get; }
        public string Name { get; }
        public bool Subtask { get; }
        public object ToJson() { return new { id = Id, name = Name, subtask = Subtask }; }
    }

    public class JemhProfile
    {
        public JemhProfile(string id, string name, string projectKey)
        {
            Id = id;
            Name = name;
            ProjectKey = projectKey;
        }

        public string Id { get; }
        public string Name { get; }
        public string ProjectKey { get; }
    }

    public class Issue
    {
        public long Id { get; set; }
        public string Key { get; set; }
        public string ProjectId { get; set; }
        public string IssueTypeId { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string StatusId { get; set; }
        public string Assignee { get; set; }
        public List<string> Comments { get; } = new List<string>();
        public List<Attachment> Attachments { get; } = new List<Attachment>();
    }

    public class Attachment
    {
        public string FileName { get; set; }
        public byte[] Content { get; set; }
        public string MimeType { get; set; }
    }
}
