/*
 * Plain holder for a name and a value string.
 */
namespace outlook2jira.RemoteClient {
    public class JSessionId {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
