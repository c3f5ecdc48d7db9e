using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using JiraStandIn;
using Microsoft.Office.Interop.Outlook;
using outlook2jira;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace outlook2jira.Tests
{
    /// <summary>
    /// What every test starts from: a JIRA stand-in on a free port, an Outlook stand-in whose Inbox holds the test mails,
    /// and the add-in's settings (StorageItemHandler) pointing at that server with its login.
    /// </summary>
    public abstract class Harness : IDisposable
    {
        protected readonly JiraServer Server;
        protected readonly ApplicationClass Outlook = new ApplicationClass();
        /// <summary>
        /// The shared singleton is pointed at this test's server, so tests must not run in
        /// parallel.
        /// </summary>
        protected readonly StorageItemHandler Settings = StorageItemHandler.Instance;

        protected Harness()
        {
            // Port 0 lets the system choose a free port. The probe is stopped so the server can
            // bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new JiraServer(port);
            Server.Start();
            // This order fixes the Mail indexes: 0 plain, 1 html-with-attachments, 2
            // reply-with-photo.
            foreach (string eml in new[] { "plain.eml", "html-with-attachments.eml", "reply-with-photo.eml" })
                Outlook.LoadMail(Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "data", eml));
            // This must come before the setters, which need the storage item.
            Settings.initializeProperties(Outlook);
            Settings.setJiraUrl(Server.Url);
            Settings.setJiraUsername(JiraServer.UserName);
            Settings.setJiraPassword(JiraServer.Password);
        }

        public void Dispose()
        {
            // Copied first because disposing a form removes it from OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            Server.Dispose();
        }

        /// <summary>The mail at that Inbox index, selected and taken from the explorer as the add-in takes it.</summary>
        protected MailItem Mail(int index)
        {
            // Cleared so that only the requested mail is selected.
            Outlook.Selected.Clear();
            Outlook.Selected.Add(index);
            return new O2JUtils().GetMailItemFromContext(Outlook.ActiveExplorer());
        }

        /// <summary>Runs the action and closes each modal window it opens (message boxes, dialogs); returns their titles and texts.</summary>
        protected static List<string> ClosingWindows(Action action)
        {
            var seen = new List<string>();
            // A Forms timer ticks on the UI thread, so it still runs inside a modal loop started
            // by the action.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Message boxes keep their text in this field; other forms report their type
                    // name.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    seen.Add(form.Text + ": " + (text == null ? form.GetType().Name : text.GetValue(form)));
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposed even on failure, so it cannot close windows in later tests.
                timer.Dispose();
            }
            return seen;
        }

        protected static T Field<T>(object owner, string name)
        {
            // Only private instance fields. An unknown name throws NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
