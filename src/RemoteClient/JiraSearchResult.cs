/*
 * Holds a JQL search page: paging counts and the matching issues, a list the constructor starts
 * empty rather than null.
 */
using System.Collections.Generic;

namespace outlook2jira.RemoteClient
{
    class JiraSearchResult
    {
        public JiraSearchResult()
        {
            Issues = new List<JiraIssue>(); 
        }

        public string expand { get; set; }
        public int MaxResults { get; set; }
        public int Total { get; set; }
        public int StartAt { get; set; }
        public List<JiraIssue> Issues { get; set; }
    }
}
