/*
 * Lets the user edit the Jira URL, username and password held by the shared StorageItemHandler
 * instance. The constructor fills the boxes from stored values and, when no URL is stored, shows a
 * gray sample URL. Gray text is the marker that the URL box holds only that placeholder, so
 * testing and saving pass an empty URL instead. Any edit enables Save, which writes the three
 * values, persists them and closes the form, while Test Connection asks JiraRestClient for the
 * user and reports the outcome in a message box.
 */
using outlook2jira.RemoteClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace outlook2jira {
  public partial class ConfigLogin : Form {
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
    StorageItemHandler userProperties = StorageItemHandler.Instance;
    O2JUtils utils = new O2JUtils();
    private bool debug;

    public ConfigLogin() {
      debug = userProperties.isDebug();
      InitializeComponent();

      //get stored values
      textBoxJiraUrl.Text = userProperties.getJiraUrl();
      textBoxUsername.Text = userProperties.getJiraUsername();
      textBoxPassword.Text = userProperties.getJiraPassword();

      if (string.IsNullOrEmpty(textBoxJiraUrl.Text)) {
        textBoxJiraUrl.ForeColor = Color.Gray;
        textBoxJiraUrl.Text = "https://jira.server.com:8080";
      }

      //sets cursor after the last character
      textBoxJiraUrl.Select(textBoxJiraUrl.TextLength, 0);
      // Attached only after the placeholder is set, so filling it in does not trigger the handler
      // that would clear it again.
      this.textBoxJiraUrl.TextChanged += new System.EventHandler(this.textBoxJiraUrl_TextChanged);
      // Pressing a key in the URL box also clears the gray placeholder first.
      this.textBoxJiraUrl.KeyPress += new KeyPressEventHandler(this.textBoxJiraUrl_Click);
      // Setting the stored username and password above already fired their TextChanged handlers,
      // so Save is disabled again until the user edits something.
      buttonSave.Enabled = false;
    }

    private void button_testConnection_Click(object sender, EventArgs e) {
      if (!string.IsNullOrEmpty(textBoxUsername.Text)) {
        JiraUser user = null;
        try {
          IJiraRemoteClient restClient = new JiraRestClient();
          // A gray (placeholder) URL is sent as an empty string.
          user = restClient.GetUser(textBoxUsername.Text, textBoxPassword.Text, textBoxJiraUrl.ForeColor == Color.Gray ? "" : textBoxJiraUrl.Text);
        }
        catch (Exception ex) {
          string errorMessage = string.Format(resMan.GetString("loginFailed"), textBoxUsername.Text, ex.Message);
          MessageBox.Show(errorMessage, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        // user stays null when GetUser throws, so only the error box appears in that case.
        if (user != null) {
          string message = string.Format(resMan.GetString("loginSuccessful"), user.DisplayName, user.EmailAddress);
          MessageBox.Show(message, resMan.GetString("testConnection"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }

    private void buttonSave_Click(object sender, EventArgs e) {
      string jiraUrlEntered = textBoxJiraUrl.ForeColor == Color.Gray ? "" : textBoxJiraUrl.Text;
      if ((jiraUrlEntered != "") && (jiraUrlEntered.EndsWith("/"))) {
        jiraUrlEntered = jiraUrlEntered.Remove(jiraUrlEntered.Length - 1, 1);
      }
      userProperties.setJiraUrl(jiraUrlEntered);
      userProperties.setJiraUsername(textBoxUsername.Text);
      userProperties.setJiraPassword(textBoxPassword.Text);
      userProperties.saveStorageItem();
      closeWindow();
    }

    private void inputControls_TextChanged(object sender, EventArgs e) {
      buttonSave.Enabled = true;
    }

    private void buttonCancel_Click(object sender, EventArgs e) {
      closeWindow();
    }

    private void closeWindow() {
      this.Close();
    }

    private void textBoxJiraUrl_Click(object sender, EventArgs e) {
      if (textBoxJiraUrl.ForeColor == Color.Gray) {
        textBoxJiraUrl.Clear();
        textBoxJiraUrl.ForeColor = Color.Black;
      }
    }

    private void textBoxJiraUrl_TextChanged(object sender, EventArgs e) {
      textBoxJiraUrl_Click(sender, e);
      inputControls_TextChanged(sender, e);
    }
  }
}
