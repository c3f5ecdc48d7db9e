/*
 * Data holder of three strings that JiraRestClient.GetLicenseInfo fills from the JSON response.
 */
using System;
using NLog;


namespace outlook2jira.RemoteClient
{
    public class License
    {
        public String Status { get; set; }
        public String Info { get; set; }
        public String Version { get; set; }

        public License()
        {
        }
    }
}
