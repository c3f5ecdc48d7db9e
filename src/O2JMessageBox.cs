/*
 * Shows a fixed-size dialog with a title, a message and an optional link. The link label is hidden
 * when the url is null or empty. Clicking the link hands its text to Process.Start, which opens it
 * with the system's default handler.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Non-modal message window of the add-in: a text and, when given, a link that opens the url (e.g. the JIRA issue).
    /// </summary>
    internal class O2JMessageBox : Form
    {
        private Label labelMessage;
        private LinkLabel linkLabelUrl;
        private Button buttonOk;

        internal O2JMessageBox(string message, string title) : this(message, title, null)
        {
        }

        internal O2JMessageBox(string message, string title, string url)
        {
            InitializeComponent();
            Text = title;
            labelMessage.Text = message;
            linkLabelUrl.Text = url;
            linkLabelUrl.Visible = !String.IsNullOrEmpty(url);
        }

        private void linkLabelUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts whatever text the label holds, which is the url exactly as passed to the
            // constructor.
            Process.Start(linkLabelUrl.Text);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.linkLabelUrl = new LinkLabel();
            this.buttonOk = new Button();
            this.SuspendLayout();
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Size = new Size(360, 60);
            this.linkLabelUrl.Location = new Point(12, 76);
            this.linkLabelUrl.Size = new Size(360, 20);
            this.linkLabelUrl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelUrl_LinkClicked);
            this.buttonOk.Location = new Point(297, 104);
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new Size(384, 139);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.linkLabelUrl);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
