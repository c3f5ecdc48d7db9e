/*
 * Shows Jira's own create-issue web page in an embedded browser, prefilled with the summary, the
 * description and optionally the assignee, and reports the created issue key to the owning
 * CreateIssueDialog. The constructor gets a session value from a separate REST client, stores it
 * as a JSESSIONID cookie for the Jira URL and navigates to CreateIssue.jspa for the given project
 * and issue type. DocumentCompleted handlers run in sequence. setSummaryAndDescription waits for
 * the form, fills it and hands over to checkCurrentPage, which decides from each later URL whether
 * to show the form again or close. The form's Owner must be a CreateIssueDialog.
 */
using NLog;
using outlook2jira.RemoteClient;
using System;
using System.Dynamic;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace outlook2jira {
    public partial class CreateIssueBrowser : Form {
        private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        private StorageItemHandler userProperties = StorageItemHandler.Instance;

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Also written into the assignee fields when assignToUser is set.
        /// </summary>
        private string jiraUsername;
        private string jiraPassword;

        private string jiraUrl;
        private string projectId;
        private string issueTypeId;
        private string summary;
        private string description;

        /// <summary>
        /// The session value sent to the embedded browser as a cookie, so its requests carry that
        /// Jira session.
        /// </summary>
        private string jSessionId;
        private bool assignToUser;

        private bool logging;
        /// <summary>
        /// When set, the browser stays visible while loading and hideContent leaves the header,
        /// footer and cancel control visible.
        /// </summary>
        private bool debug;

        private SHDocVw.WebBrowser newWindowBrowser;
        
        #region Initialisierung

        /// <summary>
        /// The WinINet cookie call. With a null cookie name, the data string carries the name=value
        /// pair itself.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        public CreateIssueBrowser(string projectId, string issueTypeId, string summary, string description, bool assignToUser) {
            this.logging = userProperties.isLogging();
            this.debug = userProperties.isDebug();

            this.jiraUrl = this.userProperties.getJiraUrl();
            this.jiraUsername = this.userProperties.getJiraUsername();
            this.jiraPassword = this.userProperties.getJiraPassword();

            this.issueTypeId = issueTypeId;
            this.projectId = projectId;
            this.summary = summary;
            this.description = description;
            this.assignToUser = assignToUser;

            IJiraRemoteClient jiraRemoteClient = new JiraRestClient("auth");
            jSessionId = jiraRemoteClient.GetJiraSession().Session.Value;

            InitializeComponent();
            
            // Outside debug mode the browser stays hidden until the form has been filled, so
            // intermediate pages are not shown.
            if (debug) {
                webBrowser1.Visible = true;
            } else {
                webBrowser1.Visible = false;
            }

            this.webBrowser1.WebBrowserShortcutsEnabled = false;

            // The cookie is set before openCreateIssueDialog navigates, so that the first request
            // already carries the session.
            InternetSetCookie(jiraUrl, null, "JSESSIONID = " + jSessionId);
            if (logging) logger.Debug("Using cookie for CreateIssueBrowser: JSESSIONID");

            this.openCreateIssueDialog();
        }

        #endregion
        #region Methoden

        /// <summary>
        /// Opens a Popup owned by this form and returns its browser's ActiveX instance through
        /// ppDisp, so the new window's content loads in the popup.
        /// </summary>
        private void Web_V1_NewWindow2(ref object ppDisp, ref bool Cancel) {
            Popup popup = new Popup();
            popup.Show(this);
            popup.BringToFront();
            ppDisp = popup.WebBrowser1.ActiveXInstance;
        }

        public void openCreateIssueDialog() {
            // The handler is attached before Navigate so that the first completed document is
            // seen. Example URL: jiraUrl/secure/CreateIssue.jspa?pid=10000&issuetype=1.
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(setSummaryAndDescription);
            string url = this.jiraUrl + "/secure/CreateIssue.jspa?pid=" + this.projectId + "&issuetype=" + this.issueTypeId;
            this.webBrowser1.Navigate(url);
        }

        public void setSummaryAndDescription(object sender, WebBrowserDocumentCompletedEventArgs e) {
            if (this.logging) logger.Debug("setsummaryanddescription, navigating to: " + this.webBrowser1.Url.ToString());

            // DocumentCompleted may fire for pages without the form. Only once "summary" exists
            // does the handler detach itself, so the fields are filled exactly once.
            if (webBrowser1.Document.GetElementById("summary") == null) return; // not the create page (yet): wait for it
            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(setSummaryAndDescription);

            webBrowser1.Document.GetElementById("summary").SetAttribute("value", this.summary);
            webBrowser1.Document.GetElementById("description").SetAttribute("value", this.description);
            // Whichever of the "assignee" and "assignee-field" elements exists receives the
            // username.
            if (this.assignToUser) {
                if (webBrowser1.Document.GetElementById("assignee") != null) {
                     webBrowser1.Document.GetElementById("assignee").SetAttribute("value", this.jiraUsername);
                }
                if (webBrowser1.Document.GetElementById("assignee-field") != null) {
                    webBrowser1.Document.GetElementById("assignee-field").SetAttribute("value", this.jiraUsername);
                }
            }
            
            hideContent();

            webBrowser1.Visible = true;
            
            // Script errors are suppressed, and Window_Error marks any error raised on this
            // document's window as handled.
            this.webBrowser1.ScriptErrorsSuppressed = true; //suppress all errors
            webBrowser1.Document.Window.Error += new HtmlElementErrorEventHandler(this.Window_Error);

            // From now on checkCurrentPage handles each following page load.
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(checkCurrentPage);
        }

        /// <summary>
        /// Outside debug mode, hides the page header, the footer and the cancel control. Elements
        /// with these ids must exist on the page.
        /// </summary>
        private void hideContent() {
            if (!debug) {
                webBrowser1.Document.GetElementById("header").Style = "display: none;";
                webBrowser1.Document.GetElementById("footer").Style = "display: none;";

                webBrowser1.Document.GetElementById("issue-create-cancel").Style = "display: none;";
            }
        }

        /// <summary>
        /// Hides every element whose className attribute equals the given name exactly, so an
        /// element with several classes does not match.
        /// </summary>
        private void hideElementsByClass(HtmlDocument doc, string className) {
            foreach (HtmlElement elm in doc.All) {
                string classAttribute = elm.GetAttribute("className");
                if (classAttribute == className) {
                    elm.Style = "display: none;";
                }
            }
        }

        /// <summary>
        /// Detaches itself first, so it runs once per load and is re-attached only while the create
        /// page is still showing. For example, jiraUrl/browse/ABC-123 yields "ABC-123" as the last
        /// path segment, which goes to the owner before the form closes. A /i#browse/ URL also
        /// notifies the owner, then goes back and closes after that navigation. Any other URL
        /// closes without notifying.
        /// </summary>
        public void checkCurrentPage(object sender, WebBrowserDocumentCompletedEventArgs e) {
            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(checkCurrentPage);
            if (logging) logger.Debug("checkCurrentPage: " + webBrowser1.Url.ToString());
            // Hidden while the URL is examined, and shown again only if the create form is still
            // the current page.
            webBrowser1.Visible = false;
            if (webBrowser1.Url.ToString().StartsWith(jiraUrl + "/secure/CreateIssue")) {
                if (logging) logger.Debug("URL starts with /secure/CreateIssue");

                hideContent();

                webBrowser1.Visible = true;

                webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(checkCurrentPage);

            } else if (webBrowser1.Url.ToString().StartsWith(jiraUrl + "/browse/")) {
                if (logging) logger.Debug("URL starts with /browse, close window and cleanup");

                //get issue--link
                string issueLink = webBrowser1.Url.ToString().Split('/').Last();
                NotifyCreateIssueDialogAboutIssueCreation(issueLink);
                
                cleanupAndClose();
            } else if (webBrowser1.Url.ToString().StartsWith(jiraUrl + "/i#browse/")) {
                if (logging) logger.Debug("URL starts with /i#browse, close window and cleanup");

                //get issue--link
                string issueLink = webBrowser1.Url.ToString().Split('/').Last();
                NotifyCreateIssueDialogAboutIssueCreation(issueLink);

                webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);
                webBrowser1.GoBack();
            } else {
                if (logging) logger.Debug("URL is " + webBrowser1.Url.ToString() + ", closing window and cleanup");

                cleanupAndClose();
            }
        }

        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e) {
            // A one-shot handler: after the GoBack started in checkCurrentPage, the first
            // completed navigation closes the form.
            webBrowser1.Navigated -= new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);
            this.cleanupAndClose();
        }

        private void webbrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            WebBrowser web = (WebBrowser)sender;
            // Attaches Window_Error to the window of the browser that raised the event.
            web.Document.Window.Error += new HtmlElementErrorEventHandler(this.Window_Error);
        }

        private void Window_Error(object sender, HtmlElementErrorEventArgs e) {
            if (this.logging) logger.Error("JavaScript error occured, supressing it and continue.");
            e.Handled = true;
        }

        private void NotifyCreateIssueDialogAboutIssueCreation(string issueLink) {
            // The cast requires the form to have been shown with a CreateIssueDialog as its Owner.
            outlook2jira.CreateIssueDialog parentForm = (outlook2jira.CreateIssueDialog)this.Owner;
            parentForm.IssueHasBeenCreatedByBrowser(issueLink);
        }

        private void cleanupAndClose() {
            // Loading is stopped before the form is hidden and closed.
            this.webBrowser1.Stop();
            this.Hide();
            this.Close();
        }

        private void CreateIssueBrowser_FormClosed(object sender, FormClosedEventArgs e) {
            // Routes closing through the same stop, hide and close sequence.
            cleanupAndClose();
        }

        #endregion
    }
}
