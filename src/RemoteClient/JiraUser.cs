/*
 * Data holder for a Jira user, as returned by JiraRestClient.GetUser after deserialization.
 */
namespace outlook2jira.RemoteClient
{
    public class JiraUser
    {
        public string Name { get; set; }
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public bool Active { get; set; }

        public JiraUser()
        {
        }
    }
}
