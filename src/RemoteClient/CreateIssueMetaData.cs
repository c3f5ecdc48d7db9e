/*
 * Holds the projects offered for issue creation; the list starts empty.
 */
using System.Collections.Generic;

namespace outlook2jira.RemoteClient {
  public class CreateIssueMetaData {
    public CreateIssueMetaData() {
      Projects = new List<Project>();
    }

    public List<Project> Projects { get; set; }
  }
}
