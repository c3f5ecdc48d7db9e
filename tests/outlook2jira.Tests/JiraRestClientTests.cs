/*
 * Exercises JiraRestClient and LicenseManager directly against the test server: login checks, the
 * license answer, and an issue's life from creation through assignment, comment, attachment and
 * JQL search.
 */
using System.IO;
using System.Linq;
using System.Text;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    public class JiraRestClientTests : Harness
    {
        [Fact]
        public void GetUserWithWrongPasswordFailsWithTheServersStatus()
        {
            IJiraRemoteClient client = new JiraRestClient();
            // The base URL is accepted with or without a trailing slash.
            Assert.Equal("Administrator", client.GetUser("admin", "admin", Server.Url + "/").DisplayName);
            var error = Assert.Throws<O2JJiraRestException>(() => client.GetUser("admin", "wrong", Server.Url));
            // A refused login comes back as an O2JJiraRestException carrying the HTTP status text.
            Assert.Contains("Unauthorized", error.Message);
        }

        [Fact]
        public void LicenseIsRefusedWithTheServersInfo()
        {
            var license = new LicenseManager();
            // The server reports no installed license, so both checks return false and licenseInfo
            // carries its message.
            Assert.False(license.IsLicenseValid());
            Assert.False(license.IsAddinNewerThanPlugin());
            Assert.Equal("No valid Outlook 2 JIRA licence is installed.", license.licenseInfo);
            Assert.Equal("4.1.0.0", license.GetAddinVersion());
        }

        [Fact]
        public void CreatedIssueIsAssignedCommentedGivenAnAttachmentAndFound()
        {
            IJiraRemoteClient client = new JiraRestClient();
            var fields = new Fields { Summary = "Printer on floor 3 is broken", Description = "It prints blank pages." };
            JiraIssue issue = client.CreateIssue("10000", "3", fields);
            Assert.Equal("SUP-1", issue.Key);
            Assert.Null(client.CreateIssue("10000", "10", fields)); // Story is no issue type of SUP: JIRA answers 400

            client.assignIssue(issue.Key, "admin");
            client.AddComment(issue.Key, "Toner replaced");
            // AddAttachment returns the server's records for the upload; one file gives one
            // record.
            var attachment = client.AddAttachment(issue.Key, new MemoryStream(Encoding.UTF8.GetBytes("log")), "printer.log").Single();
            Assert.Equal("printer.log", attachment.Filename);

            var stored = Server.Issues.Single();
            Assert.Equal(new object[] { "10000", "3", "admin", "Toner replaced", "log" },
                new object[] { stored.ProjectId, stored.IssueTypeId, stored.Assignee, stored.Comments.Single(), Encoding.UTF8.GetString(stored.Attachments.Single().Content) });

            // This query has the shape the search options produce: wildcard terms over summary,
            // description and comment, limited to statuses 1 and 3.
            var found = client.SearchByJql("project = 10000 AND (summary ~ \"print*\" OR description ~ \"print*\" OR comment ~ \"print*\") AND status in (1, 3) ORDER BY issuekey DESC");
            Assert.Equal("Printer on floor 3 is broken (SUP-1)", found.Issues.Single().Display);
            // Status 6 matches nothing, while a comment-only query finds the issue through "Toner
            // replaced".
            Assert.Empty(client.SearchByJql("project = 10000 AND (summary ~ \"print*\") AND status in (6) ORDER BY issuekey DESC").Issues);
            Assert.Equal("SUP-1", client.SearchByJql("(comment ~ \"toner*\")  ORDER BY issuekey DESC").Issues.Single().Key);
        }
    }
}
