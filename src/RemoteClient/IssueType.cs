/*
 * Data holder for a Jira issue type deserialized from JSON, including its subtask flag and
 * per-type field metadata.
 */
using outlook2jira.RemoteClient;

namespace outlook2jira.RemoteClient
{
    public class IssueType
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Required { get; set; }
        public bool Subtask { get; set; }
        public Fields Fields { get; set; }

        public IssueType()
        {
        }
    }
}
