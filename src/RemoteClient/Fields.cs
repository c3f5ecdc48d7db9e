using System;
using System.Collections.Generic;

namespace outlook2jira.RemoteClient
{
    public class Fields
    {
        /// <summary>
        /// Labels, comments and attachments start as empty lists, so callers can add to them
        /// without null checks. IssueType, Assignee, Reporter, Description and DueDate start null.
        /// </summary>
        public Fields()
        {
            Summary = "";
            Status = new Status();
            Priority = new Priority();
            Labels = new List<String>();
            Comment = new List<JiraComment>();
            Attachment = new List<JiraAttachment>();
        }

        /// <summary>
        /// Summary of the issue
        /// </summary>
        public String Summary { get; set; }

        /// <summary>
        /// Type of the issue
        /// </summary>
        public IssueType IssueType { get; set; }

        /// <summary>
        /// Labels of the current issue
        /// </summary>
        public List<string> Labels { get; set; }

        /// <summary>
        /// Assignee of the issue
        /// </summary>
        public JiraUser Assignee { get; set; }

        /// <summary>
        /// List of attachments
        /// </summary>
        public List<JiraAttachment> Attachment { get; set; }

        /// <summary>
        /// Reporter of the issue
        /// </summary>
        public JiraUser Reporter { get; set; }

        /// <summary>
        /// Description of the issue
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// Priority, like Status, starts as a new empty object rather than null.
        /// </summary>
        public Priority Priority { get; set; }

        /// <summary>
        /// Deadline date of the issue
        /// </summary>
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Status of the issue
        /// </summary>
        public Status Status { get; set; }

        /// <summary>
        /// Timestamp of the issue's creation
        /// </summary>
        public String Created { get; set; }

        /// <summary>
        /// Timestamp of the issue's latest update
        /// </summary>
        public String Updated { get; set; }

        /// <summary>
        /// The list of comments
        /// </summary>
        public List<JiraComment> Comment { get; set; }
    }
}
