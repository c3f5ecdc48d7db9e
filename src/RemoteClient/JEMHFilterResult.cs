/*
 * Plain data holder of three strings, Name, Action and Reason, for a JEMH filter result; it has no
 * behavior beyond its parameterless constructor.
 */
using System;
using RestSharp.Deserializers;
using RestSharp;
using NLog;
using System.Windows.Forms;
using RestSharp.Validation;
using RestSharp.Authenticators;
using System.Resources;

namespace outlook2jira.RemoteClient
{
    class JEMHFilterResult
    {
        public String Name { get; set; }
        public String Action { get; set; }
        public String Reason { get; set; }

        public JEMHFilterResult()
        {
        }
    }
}
