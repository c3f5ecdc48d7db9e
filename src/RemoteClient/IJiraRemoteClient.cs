/*
 * Declares the remote operations needed from Jira: license data, JEMH profiles and forwarding MIME
 * mail to one, session and user lookup, create-issue metadata, creating issues from a Fields
 * payload, attaching files, assigning, commenting, JQL search, and status and issue-type lists.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace outlook2jira.RemoteClient
{
    interface IJiraRemoteClient
    {
        License GetLicenseInfo();

        IEnumerable<JEMHProfile> GetJEMHProfiles();

        JEMHResponse ForwardMailToJEMH(string mimeMail, string profileId); 

        JiraSession GetJiraSession();

        CreateIssueMetaData GetCreateIssueMetaData();
        CreateIssueMetaData GetCreateIssueMetaData(string projectId, string issueTypeId);
        JiraIssue CreateIssue(string projectId, string issueTypeId, Fields issueFields);
        IEnumerable<JiraAttachment> AddAttachment(string issueKey, Stream fileStream, string fileName);
        void assignIssue(string issueKey, string userName);
        IEnumerable<Status> GetStatuses();
        JiraSearchResult SearchByJql(string jqlQuery);
        JiraComment AddComment(string issueKey, string comment);
        JiraUser GetUser(string username, string password, String jiraUrl);
        IEnumerable<IssueType> GetIssueTypes();
    }
}
