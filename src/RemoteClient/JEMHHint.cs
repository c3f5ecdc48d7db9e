/*
 * Plain data holder of four strings for a JEMH hint: its text, what caused rejection, the value
 * provided and the valid values; it has no behavior of its own.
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
    class JEMHHint
    {
        public String HintText { get; set; }
        public String CausedRejection { get; set; }
        public String ProvidedValue { get; set; }
        public String ValidValues { get; set; }

        public JEMHHint()
        {
        }
    }
}
