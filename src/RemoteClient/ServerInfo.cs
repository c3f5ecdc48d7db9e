/*
 * Holds details about a server: its base URL, version, build number, optional build and server
 * times, and descriptive text fields.
 */
using System;

namespace outlook2jira.RemoteClient
{
    public class ServerInfo
    {
        public string BaseUrl { get; set; }
        public string Version { get; set; }
        public string BuildNumber { get; set; }
        public DateTime? BuildDate { get; set; }
        public DateTime? ServerTime { get; set; }
        public string ScmInfo { get; set; }
        public string BuildPartnerName { get; set; }
        public String ServerTitle { get; set; }
    }
}
