/*
 * Wraps the JSessionId that identifies a JIRA login session.
 */
namespace outlook2jira.RemoteClient {
  public class JiraSession {
    public JSessionId Session { get; set; }
  }
}
