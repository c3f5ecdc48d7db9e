/*
 * Lets the user pick an existing Jira issue for an Outlook mail and post the mail text as a
 * comment on it, optionally uploading chosen attachments and the mail itself. The constructor
 * loads projects and statuses through the remote client, builds the comment text and the
 * attachment list, and looks up an issue key found in the subject. Editing the search pattern, the
 * status selection or the project rebuilds a JQL query in searchForIssues, and renderSearchResult
 * shows the result in the issue list. The add button is enabled only while an issue is selected.
 * One attachment suffix, computed in the constructor, is shared by the description, the attachment
 * names and the image markup so that they match.
 */
using Microsoft.Office.Interop.Outlook;
using NLog;
using outlook2jira;
using outlook2jira.RemoteClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

namespace outlook2jira {
    internal partial class AddCommentDialog : Form {
        /// <summary>
        /// Supplies localized strings from the WinFormStrings resources, such as the error caption,
        /// the global-search entry name and the confirmation texts.
        /// </summary>
        private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Shared settings source for the logging, header, mail-attachment, timestamp and
        /// confirmation options and for the Jira URL.
        /// </summary>
        private StorageItemHandler userProperties = StorageItemHandler.Instance;
        private O2JUtils utils  = new O2JUtils();
        private MailItem mailItem;
        private bool logging;
        /// <summary>
        /// Attachments keyed by int, filled by getFilledAttachmentDictionary. The constructor adds
        /// list box entries in the dictionary's enumeration order, and the markup and upload
        /// helpers receive both the dictionary and the list box.
        /// </summary>
        private Dictionary<int, Microsoft.Office.Interop.Outlook.Attachment> attachmentDictionary;
        /// <summary>
        /// Either empty or the current time in the form "_yyyyMMdd_HHmm". It is fixed once per
        /// dialog so that the description, the attachment entry names and the uploaded files all
        /// use the same suffix.
        /// </summary>
        private string attachmentSuffix;

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays null when no project metadata could be obtained; the constructor checks this to
        /// open the login configuration instead of the dialog.
        /// </summary>
        private List<outlook2jira.RemoteClient.Project> projects;
        
        private IJiraRemoteClient remoteJiraClient = new JiraRestClient();

        #region Konstruktoren & Initialisierung

        public AddCommentDialog(MailItem mail) {
            this.mailItem = mail;

            this.logging = userProperties.isLogging();

            InitializeComponent();


            // If the project list is null, the dialog closes and the login configuration dialog is
            // shown modally. The constructor then returns before any other control is filled.
            LoadAndPreselectProjects();
            if (projects == null) {
                Close();
                
                ConfigLogin configLogin = new ConfigLogin();
                
                configLogin.ShowDialog();
                configLogin.Dispose();

                return;
            }

            // The stored settings decide the initial checkbox states. The description is generated
            // only after attachmentSuffix is set, so the final text uses the suffix.
            this.checkBoxAddHeaderInformation.Checked = userProperties.isHeaderInformation();

            this.checkBoxAddMailAsAttachment.Checked = userProperties.isAddMailAsAttachment();

            this.attachmentSuffix = userProperties.isAddTimestampToAttachmentFilename() ? System.DateTime.Now.ToString("_yyyyMMdd_HHmm") : "";

            this.textBoxDescription.Text = this.utils.generateDescription(this.checkBoxAddHeaderInformation.Checked, this.mailItem, this.attachmentSuffix);
            

            Microsoft.Office.Interop.Outlook.Attachments attachments = this.mailItem.Attachments;
            this.attachmentDictionary = this.utils.getFilledAttachmentDictionary(attachments);
            foreach (KeyValuePair<int, Microsoft.Office.Interop.Outlook.Attachment> pair in this.attachmentDictionary) {
                string attachmentNameWithSuffix = this.utils.getAttachmentNameWithSuffix(pair.Value.FileName, this.attachmentSuffix);
                // Each entry shows the file name with the suffix, and preselectAttachment decides
                // from that name whether the entry starts checked.
                this.checkedListBoxAttachments.Items.Add(attachmentNameWithSuffix, this.utils.preselectAttachment(attachmentNameWithSuffix));
            }

            //scroll to top of text box
            this.textBoxDescription.SelectionStart = 0;

            // Stays disabled until a search or key lookup fills the issue list and
            // setAddCommentButtonStatus finds a selected item.
            this.buttonAddComment.Enabled = false;

            try {
                // Statuses are bound with Name shown and Id as the value. ClearSelected runs after
                // binding so that no status filter applies until the user picks one. If loading
                // fails, the error is shown and the dialog closes.
                List<Status> issueStatuses = (List<Status>) this.remoteJiraClient.GetStatuses();
                this.listBoxStatus.DisplayMember = "Name";
                this.listBoxStatus.ValueMember = "Id";
                this.listBoxStatus.DataSource = issueStatuses;
                this.listBoxStatus.ClearSelected();
            } catch (System.Exception e) {
                MessageBox.Show(e.Message, this.resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Close();
            }

            // An empty key leaves the lookup out. A found key is looked up with showErrorMsg
            // false, so an unknown key only leaves the list empty and shows no message box.
            string issueKey = this.utils.GetIssueKeyFromSubject(this.mailItem.Subject, null);
            this.textBoxIssueKey.Text = issueKey;
            if (!issueKey.Equals(string.Empty)) {
                this.GetIssueByKey(issueKey, false);
            }
        }

        #endregion
        #region Allgemeine Methoden

        /// <summary>
        /// Fills the project combo box with a global-search entry followed by the projects from the
        /// create-issue metadata. It then selects the project that preselectProject picks from the
        /// sender's address. A failed load is shown to the user and leaves projects unchanged.
        /// </summary>
        private void LoadAndPreselectProjects() {
            try {
                this.projects = this.remoteJiraClient.GetCreateIssueMetaData().Projects;
            } catch (System.Exception e) {
                MessageBox.Show(e.Message, this.resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (projects == null || projects.Count <= 0)
                return;
            
            // The pseudo-project with Id "0" tells searchForIssues to add no project condition.
            Project newProject = new Project() {
                Name = this.resMan.GetString("addCommentGlobalSearch"),
                Id = "0",
                Key = "<-->"
            };

            // An ArrayList lets the pseudo-project sit first while this.projects stays unchanged
            // for preselectProject.
            ArrayList arrayList = new ArrayList();
            arrayList.AddRange(this.projects);
            arrayList.Insert(0, newProject);
            this.comboBoxSelectProject.DisplayMember = "Display";
            this.comboBoxSelectProject.ValueMember = "Id";
            this.comboBoxSelectProject.DataSource = arrayList;
            string preselectedProjectId = this.utils.preselectProject(this.projects, this.utils.GetSendersMailAddressFromMailitem(this.mailItem));
            // A null result keeps the first entry, global search, selected.
            if (preselectedProjectId == null)
                return;
            this.comboBoxSelectProject.SelectedValue = preselectedProjectId;
        }
        
        /// <summary>
        /// Builds the JQL from the project, the cleaned pattern, the scope checkboxes and the
        /// selected statuses. Example: project Id 10000, pattern "vpn", Summary and Comment
        /// checked, statuses 1 and 3 give: project = 10000 AND (summary ~ "vpn*" OR comment ~
        /// "vpn*") AND status in (1, 3) ORDER BY issuekey DESC.
        /// </summary>
        private void searchForIssues() {
            string jqlConditions = "";
            if (!((string)this.comboBoxSelectProject.SelectedValue).Equals("0"))
                jqlConditions = "project = " + (string)this.comboBoxSelectProject.SelectedValue + " ";

            // These characters are stripped before the pattern is placed inside the quoted text
            // conditions. The trailing * makes the term match as a prefix.
            string searchPattern = this.textBoxSearchPattern.Text.Trim().Replace("*", "").Replace("/", "").Replace("\"", "").Replace("~", "").Replace("!", "").Replace("(", "").Replace(")", "").Replace("[", "").Replace("]", "").Replace("{", "").Replace("}", "").Replace("^", "");
            if (!searchPattern.Equals(""))
                searchPattern += "*";

            // If no scope box is checked, no text condition is added and the query filters only by
            // project and status.
            if (this.checkBoxSummary.Checked || this.checkBoxDescription.Checked || this.checkBoxComment.Checked) {
                jqlConditions += (jqlConditions == "" ? "" : "AND ") + "(";

                if (this.checkBoxSummary.Checked)
                    jqlConditions = jqlConditions + "summary ~ \"" + searchPattern + "\"";
                if (this.checkBoxDescription.Checked) {
                    if (this.checkBoxSummary.Checked)
                        jqlConditions += " OR ";
                    jqlConditions = jqlConditions + "description ~ \"" + searchPattern + "\"";
                }
                if (this.checkBoxComment.Checked) {
                    if (this.checkBoxSummary.Checked || this.checkBoxDescription.Checked)
                        jqlConditions += " OR ";
                    jqlConditions = jqlConditions + "comment ~ \"" + searchPattern + "\"";
                }
                jqlConditions += ") ";
            }

            if (this.listBoxStatus.SelectedItems.Count > 0) {
                jqlConditions += (jqlConditions == "" ? "" : "AND ") + "status in (";
                int statusNumber = 1;
                foreach (Status status in this.listBoxStatus.SelectedItems) {
                    jqlConditions += status.Id;
                    // Separators go between the ids only, so the list never ends with a comma.
                    if (statusNumber < this.listBoxStatus.SelectedItems.Count)
                        jqlConditions += ", ";
                    ++statusNumber;
                }
                jqlConditions += ")";
            }

            string jql = jqlConditions + " ORDER BY issuekey DESC";

            if (this.logging)
                logger.Debug("Add as comment: JQL query: {0}", new object[] { jql });

            // The query is sent only when the cleaned pattern is non-empty. A pattern made only of
            // stripped characters counts as empty and clears the list.
            if (!string.IsNullOrEmpty(searchPattern)) {
                try {
                    JiraSearchResult jiraSearchResult = this.remoteJiraClient.SearchByJql(jql);
                    // A null result leaves the previously shown issues in place.
                    if (jiraSearchResult == null)
                        return;
                    this.renderSearchResult(jiraSearchResult.Issues);
                } catch (System.Exception ex) {
                    MessageBox.Show(ex.Message, this.resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            } else {
                this.listBoxIssues.DataSource = null;
                this.setAddCommentButtonStatus();
            }
        } 

        /// <summary>
        /// Binds the issues with Display shown and Key as the value. A null or empty list clears
        /// the box. In both cases the add button state is recomputed.
        /// </summary>
        private void renderSearchResult(List<JiraIssue> remoteIssues) {
            if (remoteIssues != null && remoteIssues.Count > 0) {
                this.listBoxIssues.DisplayMember = "Display";
                this.listBoxIssues.ValueMember = "Key";
                this.listBoxIssues.DataSource = remoteIssues;
            }
            else
                this.listBoxIssues.DataSource = null;
            this.setAddCommentButtonStatus();
        }

        /// <summary>
        /// Looks up one issue by exact key. Backslashes and double quotes are escaped for the JQL
        /// string literal, so ABC-1 becomes issuekey = "ABC-1". A missing match is turned into an
        /// exception so that it takes the same path as a failed request: the list is cleared, and a
        /// message appears only when showErrorMsg is true.
        /// </summary>
        private void GetIssueByKey(string issueKey, bool showErrorMsg) {
            string jql = "issuekey = \"" + issueKey.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

            try {
                JiraSearchResult jiraSearchResult = this.remoteJiraClient.SearchByJql(jql);
                if (jiraSearchResult == null || jiraSearchResult.Issues.Count <= 0)
                    throw new O2JJiraRestException(string.Format(this.resMan.GetString("issueKeyNotFound"), issueKey));

                this.renderSearchResult(jiraSearchResult.Issues);
            } catch (System.Exception ex) {
                this.renderSearchResult(null);
                if (showErrorMsg)
                    MessageBox.Show(ex.Message, this.resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion
        #region Button 'addComment'

        private void buttonAddComment_Click(object sender,  EventArgs e) {
            // The selected issue's value is its Key, because renderSearchResult sets ValueMember
            // to Key.
            string key = listBoxIssues.SelectedValue.ToString();

            // Markup for the checked image attachments is appended to the text box contents to
            // form the comment body.
            string markup = this.utils.addMarkupForAttachedImages(this.checkedListBoxAttachments, this.attachmentDictionary, this.textBoxDescription.Text, this.attachmentSuffix);

            JiraComment jiraComment = null;
            // Only O2JJiraRestException is caught here. After a caught failure jiraComment stays
            // null, so nothing is uploaded and the dialog still closes.
            try {
                jiraComment = this.remoteJiraClient.AddComment(key, this.textBoxDescription.Text + markup);
            } catch (O2JJiraRestException ex) {
                MessageBox.Show(ex.Message, this.resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (jiraComment != null) {
                this.Visible = false;
                // The confirmation, which links to jiraUrl/browse/key, is shown when
                // isDisplayConfirmationComment returns false.
                if (!this.userProperties.isDisplayConfirmationComment())
                {
                    O2JMessageBox oMessageBox = new O2JMessageBox(resMan.GetString("commentSuccessfullyAdded"), resMan.GetString("commentAdded"), userProperties.getJiraUrl() + "/browse/" + key);
                    oMessageBox.Show();
                    oMessageBox.TopMost = true;
                }

                // Attachments are uploaded only after the comment exists, using the same key and
                // suffix.
                this.utils.AddAttachmentsToIssue(key, this.checkedListBoxAttachments, this.attachmentDictionary, this.attachmentSuffix);
                if (this.checkBoxAddMailAsAttachment.Checked)
                    this.utils.AddMailAsAttachment(key, this.mailItem);
            }
            Close();
        }

        #endregion
        #region Button 'cancel'

        private void buttonCancel_Click(object sender, EventArgs e) {
            Close();
        }
       
        #endregion
        #region Kontrollkästchen 'Add HeaderInformation'

        private void checkBoxAddHeaderInformation_CheckedChanged(object sender, EventArgs e) {
            // The whole description is regenerated, so any manual edits in the text box are
            // replaced.
            this.textBoxDescription.Text = this.utils.generateDescription(this.checkBoxAddHeaderInformation.Checked, this.mailItem, this.attachmentSuffix);
        }

        #endregion
        #region TextBox 'SearchPattern', 'Status' & 'project change'

        private void textBoxSearchPattern_TextChanged(object sender, EventArgs e) {
            // Runs on every text change, so each keystroke with a non-empty pattern sends a search
            // request.
            this.searchForIssues();
        }

        private void listBoxStatus_SelectedValueChanged(object sender, EventArgs e) {
            // With an empty pattern a search would only clear the list, so the status change
            // triggers no search.
            if (!this.textBoxSearchPattern.Text.Trim().Equals(""))
                this.searchForIssues();
        }

        private void comboBoxSelectProject_SelectedValueChanged(object sender, EventArgs e) {
            // Also fires when LoadAndPreselectProjects sets the preselected project, but the
            // pattern is still empty then.
            if (!this.textBoxSearchPattern.Text.Trim().Equals(""))
                this.searchForIssues();
        }

        #endregion
        #region Methoden für Button IssueKey

        private void buttonIssueKey_Click(object sender, EventArgs e) {
            // The key is trimmed, and an empty key is ignored. Errors from this lookup are shown
            // to the user.
            string issueKey = this.textBoxIssueKey.Text.Trim();
            if (issueKey.Equals(string.Empty))
                return;
            this.GetIssueByKey(issueKey, true);
        }

        private void issueKeyCheckKeys(object sender, KeyPressEventArgs e) {
            // Pressing Enter in the key box acts as a click on the lookup button.
            if (e.KeyChar != (char)Keys.Enter)
                return;
            this.buttonIssueKey.PerformClick();
        }

        #endregion


        // --- SONSTIGE METHODEN ---
        /// <summary>
        /// This method is called to enable or disable the Add comment button according to selected issue or not.
        /// </summary>
        private void setAddCommentButtonStatus() {
            // The button is enabled exactly when at least one issue is selected in the list.
            if ( listBoxIssues.SelectedItems.Count> 0 ) {
                buttonAddComment.Enabled = true;
            } else {
                buttonAddComment.Enabled = false;
            }
        }
    }
}
