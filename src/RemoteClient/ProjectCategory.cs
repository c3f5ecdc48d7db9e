/*
 * A project category type that has no members.
 */
namespace outlook2jira.RemoteClient {
  public class ProjectCategory {
  }
}
