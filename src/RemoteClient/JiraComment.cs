/*
 * Plain holder for a comment's id, body text and author.
 */
namespace outlook2jira.RemoteClient {
  public class JiraComment {
    public string Id { get; set; }
    public string Body { get; set; }
    public JiraUser Author { get; set; } 
  }
}
