// Stand-in for JIRA with the Outlook 2 JIRA and JEMH plugins: starts JiraServer on 127.0.0.1 (port from the first argument).
using System;
using System.Threading;

namespace JiraStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (var server = new JiraServer(port))
            {
                server.Start();
                Console.WriteLine("JIRA stand-in at " + server.Url + " (login " + JiraServer.UserName + " / " + JiraServer.Password + ")");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
