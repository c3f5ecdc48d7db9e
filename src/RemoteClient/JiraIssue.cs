using System;

namespace outlook2jira.RemoteClient
{
    /// <summary>
    /// Represents a JiraIssue
    /// </summary>
    public class JiraIssue
    {
        /// <summary>
        /// Fields is created up front so Display and ToString work on a new instance. For example,
        /// summary Login fails with key ABC-7 shows as "Login fails (ABC-7)".
        /// </summary>
        public JiraIssue()
        {
            Fields = new Fields();
        }
        /// <summary>
        /// JIRA Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// JIRA key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Issue fields
        /// </summary>
        public Fields Fields { get; set; }

        /// <summary>
        /// Special text representation of issue
        /// </summary>
        public String Display { get { return ToString(); } }

        /// <summary>
        /// Special text representation of issue
        /// </summary>
        /// <returns>text representation of issue</returns>
        public override string ToString()
        {
            // displays summary (key) in dropdown lists for issues
            return Fields.Summary + " (" + Key + ")";
        }
    }
}
