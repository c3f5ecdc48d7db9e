/*
 * Project data whose category and issue type lists start empty in the constructor. Display returns
 * ToString, which gives the name followed by the key in parentheses, e.g. "Sales (SAL)".
 */
using System.Collections.Generic;

namespace outlook2jira.RemoteClient {
  public class Project {
    public Project() {
      ProjectCategory = new List<ProjectCategory>();
      IssueTypes = new List<IssueType>();
    }

    public string Self { get; set; }
    public string Id { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public List<ProjectCategory> ProjectCategory { get; set; }
    public List<IssueType> IssueTypes { get; set; }

    public string Display { get { return ToString(); } }

    public override string ToString() {
      return this.Name + " (" + this.Key + ")";
    }
  }
}
