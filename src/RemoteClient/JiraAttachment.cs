/*
 * Holds one Jira attachment's name, content, size and MIME type as strings, plus its author.
 */
namespace outlook2jira.RemoteClient
{
    public class JiraAttachment
    {
        public string Filename { get; set; }
        public string Content { get; set; }
        public string Size { get; set; }
        public string MimeType { get; set; }
        public JiraUser Author { get; set; }
    }
}
