/*
 * Result of a JEMH mail delivery: the issues it created, updated or commented on, plus the filter
 * outcome and hints. Every list and the filter result start empty, never null.
 */
using System.Collections.Generic;

namespace outlook2jira.RemoteClient {
  class JEMHResponse {
    public JEMHResponse() {
      CreatedIssues = new List<JiraIssue>();
      UpdatedIssues = new List<JiraIssue>();
      CommentedIssues = new List<JiraIssue>();
      FilterResult = new JEMHFilterResult();
      Hints = new List<JEMHHint>();
    }

    public List<JiraIssue> CreatedIssues { get; set; }
    public List<JiraIssue> UpdatedIssues { get; set; }
    public List<JiraIssue> CommentedIssues { get; set; }
    public JEMHFilterResult FilterResult { get; set; }
    public List<JEMHHint> Hints { get; set; }
  }
}
