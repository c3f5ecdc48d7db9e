/*
 * An issue status, given by its id and display name.
 */
namespace outlook2jira.RemoteClient {
  public class Status {
    public string Id { get; set; }
    public string Name { get; set; }
  }
}
