using System.Windows.Forms;

namespace outlook2jira {
    /// <summary>
    /// Window for a page that JIRA opens in a new window from the CreateIssueBrowser.
    /// </summary>
    public class Popup : Form {
        /// <summary>
        /// The browser fills the form, and 800x600 sets the starting size of the content area.
        /// </summary>
        public Popup() {
            WebBrowser1 = new WebBrowser();
            WebBrowser1.Dock = DockStyle.Fill;
            Controls.Add(WebBrowser1);
            ClientSize = new System.Drawing.Size(800, 600);
        }

        public WebBrowser WebBrowser1 { get; private set; }
    }
}
