/*
 * Checks two lookups on O2JUtils against values placed in Settings by each test: pulling an issue
 * key out of a mail subject, and choosing a project id for a sender address from mapping lines.
 * Expected results are read straight from the assertions.
 */
using System.Collections.Generic;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    public class O2JUtilsTests : Harness
    {
        [Fact]
        public void IssueKeyFromSubjectUsesDefaultCustomOrGivenPattern()
        {
            var utils = new O2JUtils();
            Assert.Equal("SUP-12", utils.GetIssueKeyFromSubject("RE: SUP-12 printer", null));
            Assert.Equal("", utils.GetIssueKeyFromSubject("no key here", null));
            Assert.Equal("", utils.GetIssueKeyFromSubject(null, null));

            // With the custom flag on, the custom regex is expected to win over the default match,
            // so "ab1-7" comes back rather than the earlier "SUP-12".
            Settings.setUseCustomIssueKeyPattern(true);
            Settings.setCustomIssueKeyPattern("ab[0-9]");
            Assert.Equal("ab1-7", utils.GetIssueKeyFromSubject("SUP-12 and ab1-7", null));
            // An empty custom pattern falls back to the default match even though the flag is
            // still on.
            Settings.setCustomIssueKeyPattern("");
            Assert.Equal("SUP-12", utils.GetIssueKeyFromSubject("SUP-12 and ab1-7", null));

            // A non-null second argument narrows the match to that project key, so "X-3" is chosen
            // over the earlier "SUP-12".
            Assert.Equal("X-3", utils.GetIssueKeyFromSubject("SUP-12 X-3", "X"));
        }

        [Fact]
        public void PreselectProjectMatchesMappingLinesWithWildcards()
        {
            var projects = new List<Project> { new Project { Id = "10000", Key = "SUP" }, new Project { Id = "10001", Key = "DEV" } };
            // Lines are CRLF-separated "pattern|key" pairs, and spaces around the bar are
            // tolerated; "broken line" has no bar, and "OLD" names no listed project.
            Settings.setProjectMapping("*@customer.example|SUP\r\nde?@example.com | DEV\r\nbroken line\r\n*@gone.example|OLD");
            var utils = new O2JUtils();
            Assert.Equal("10000", utils.preselectProject(projects, "dave@customer.example"));
            Assert.Equal("10001", utils.preselectProject(projects, "dev@example.com"));
            // "?" stands for exactly one character, so "devs" fails "de?".
            Assert.Null(utils.preselectProject(projects, "devs@example.com"));
            Assert.Null(utils.preselectProject(projects, "x@gone.example"));
            Assert.Null(utils.preselectProject(projects, null));
        }
    }
}
