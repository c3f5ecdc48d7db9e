/*
 * Turns an Outlook mail item into a JIRA issue. The dialog loads project metadata from JIRA and
 * prefills the subject, the description and an attachment checklist from the mail and the stored
 * user settings. It then creates the issue either by direct REST calls or through the
 * CreateIssueBrowser dialog. Picking a project fills the issue type list through the
 * SelectedIndexChanged handler. The attachment dictionary, the checklist and the filename suffix
 * are shared state: the description, the attachment markup and the later uploads all read them.
 * After creation the checked attachments, and optionally the mail itself, are uploaded to the new
 * issue key, and the mail COM object is released before the dialog closes.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using System.Linq;

using NLog;
using outlook2jira.RemoteClient;

namespace outlook2jira
{
    /// <summary>
    /// Class of the Add-In dialog 
    /// </summary>
    internal class CreateIssueDialog : Form
    {
        private readonly ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Shared settings store; the checkboxes, the default issue type, the JIRA user name and
        /// the JIRA URL used below are all read from it.
        /// </summary>
        StorageItemHandler userProperties = StorageItemHandler.Instance;

        private MailItem mailItem;
        private bool logging;
        O2JUtils utils = new O2JUtils();
        private static Logger logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Maps keys to the mail's attachments as built by utils; it is read again together with
        /// the checklist when markup is generated and when files are uploaded.
        /// </summary>
        private Dictionary<int, Attachment> attachmentDictionary;
        /// <summary>
        /// Either empty or a timestamp in the form _yyyyMMdd_HHmm, fixed once per dialog so that
        /// the description, the checklist names and the uploaded file names all carry the same
        /// suffix.
        /// </summary>
        private string attachmentSuffix;

        private IJiraRemoteClient remoteJiraClient = new JiraRestClient();
        /// <summary>
        /// A null list means loading failed and the constructor falls back to the login
        /// configuration; an empty list means there is nothing to choose, so creation is disabled.
        /// </summary>
        List<Project> projects;

        private System.ComponentModel.IContainer components = null;
        private Label labelSelectProject;
        private TextBox textBoxDescription;
        private Button buttonCancel;
        private Button buttonCreateIssue;
        private TextBox textBoxSubject;
        private Label labelSubject;
        private Label labelDescription;
        private ComboBox comboBoxSelectProject;
        private Label labelSelectIssueType;
        private ComboBox comboBoxSelectIssueType;
        private CheckBox checkBoxAddHeaderInformation;
        private Label labelAdditionalSettings;
        private CheckBox checkBoxAssign;
        private CheckedListBox checkedListBoxAttachments;
        private Label labelAttachments;
        private CheckBox checkBoxEmbeddedBrowser;
        private CheckBox checkBoxAddMailAsAttachment;

        internal CreateIssueDialog(MailItem mail)
        {
            mailItem = mail;

            logging = userProperties.isLogging();

            InitializeComponent();

            // Must run after InitializeComponent because it binds the project combobox, and before
            // the null check below, which depends on the projects field it sets.
            loadAndPreselectProjects();

            if (projects == null)
            {
                // With no project metadata the dialog cannot work, so it is closed and the login
                // configuration is shown modally in its place.
                Close();
                using (ConfigLogin configLogin = new ConfigLogin()) configLogin.ShowDialog();
                return;
            }
            else if (projects.Count == 0)
            {
                buttonCreateIssue.Enabled = false;
            }
            checkBoxAssign.Checked = userProperties.isAssignToUser();
            checkBoxAddHeaderInformation.Checked = userProperties.isHeaderInformation();
            checkBoxEmbeddedBrowser.Checked = userProperties.isDisplayEmbeddedBrowser();
            checkBoxAddMailAsAttachment.Checked = userProperties.isAddMailAsAttachment();

            // fill textfields
            textBoxSubject.Text = mailItem.Subject;

            // The suffix must be known before the description and the checklist names are built,
            // since both embed it.
            attachmentSuffix = userProperties.isAddTimestampToAttachmentFilename() ? DateTime.Now.ToString("_yyyyMMdd_HHmm") : "";

            // Rebuilt here with the final suffix and header setting, overwriting any text produced
            // earlier during setup.
            textBoxDescription.Text = utils.generateDescription(checkBoxAddHeaderInformation.Checked, mailItem, attachmentSuffix);

            // add all attached items
            Attachments mailAttachments = mailItem.Attachments;

            attachmentDictionary = utils.getFilledAttachmentDictionary(mailAttachments);

            foreach (KeyValuePair<int, Attachment> valuePair in attachmentDictionary)
            {
                string filenameWithSuffix = utils.getAttachmentNameWithSuffix(valuePair.Value.FileName, attachmentSuffix);
                // The second argument is the initial checked state, which utils decides from the
                // suffixed file name.
                checkedListBoxAttachments.Items.Add(filenameWithSuffix, utils.preselectAttachment(filenameWithSuffix));
            }

            // Places the caret at the start so the top of a long description is visible.
            textBoxDescription.SelectionStart = 0;
        }

        /// <summary>
        /// Loads projects from JIRA if configured and present.
        /// Tries to preselect a project for the sender of the mail.
        /// </summary>
        private void loadAndPreselectProjects()
        {
            try
            {
                // Any exception, including a network or authentication failure, leaves projects
                // null, which the constructor treats as a configuration problem.
                projects = remoteJiraClient.GetCreateIssueMetaData().Projects;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (projects != null && projects.Count > 0)
            {
                // DisplayMember and ValueMember are set before DataSource so the bound items show
                // Display and SelectedValue yields Id from the start.
                comboBoxSelectProject.DisplayMember = "Display";
                comboBoxSelectProject.ValueMember = "Id";

                // Binding the list selects a first project, which raises SelectedIndexChanged and
                // so fills the issue types before any preselection.
                comboBoxSelectProject.DataSource = projects;

                string selectedProject = utils.preselectProject(projects, utils.GetSendersMailAddressFromMailitem(mailItem));
                if (selectedProject != null)
                {
                    // Matched against the Id value member; changing the selection fills the issue
                    // types again for this project.
                    comboBoxSelectProject.SelectedValue = selectedProject;
                }

            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void comboBoxSelectProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            string projectId = (string)comboBoxSelectProject.SelectedValue;
            // The selected value is the project Id because ValueMember is Id.
            getIssueTypeForProject(projectId);
        }

        /// <summary>
        /// Fills the issue type combobox with the issue types of the project.
        /// </summary>
        /// <param name="projectId">id of the selected project</param>
        private void getIssueTypeForProject(string projectId)
        {
            // get issue types and fill in combobox
            Project project = projects.First(x => x.Id.Equals(projectId));
            // When the project has no issue types at all, the issue type combobox is left as it
            // was.
            List<IssueType> issueTypes = project.IssueTypes;
            if (issueTypes.Count > 0)
            {
                comboBoxSelectIssueType.DisplayMember = "Name";
                comboBoxSelectIssueType.ValueMember = "Id";
                // Subtask types are excluded, since an issue created here has no parent.
                comboBoxSelectIssueType.DataSource = issueTypes.Where(x => x.Subtask == false).ToList();

                if (userProperties.isUseDefaultIssueType())
                {
                    string defaultIssueType = userProperties.getDefaultIssueType();
                    if (!string.IsNullOrEmpty(defaultIssueType)
                        && issueTypes.Exists(obj => obj.Name.Equals(defaultIssueType)))
                    {
                        // Because the combobox is a drop-down list, setting Text selects the item
                        // with that name.
                        comboBoxSelectIssueType.Text = defaultIssueType;
                    }
                }
            }
        }

        private void buttonCreateIssue_Click(object sender, EventArgs e)
        {
            string projectId = (string)comboBoxSelectProject.SelectedValue;
            string issueTypeId = (string)comboBoxSelectIssueType.SelectedValue;
            string subject = textBoxSubject.Text;
            // Markup is computed from the current description text, so user edits are taken into
            // account before the text is sent.
            string attachmentMarkup = utils.addMarkupForAttachedImages(checkedListBoxAttachments, attachmentDictionary, textBoxDescription.Text, attachmentSuffix);
            string description = textBoxDescription.Text + attachmentMarkup;

            JiraIssue issue = null;

            if (!checkBoxEmbeddedBrowser.Checked)
            {
                // use direct REST call
                try
                {
                    Fields issueFields = new Fields();
                    issueFields.Summary = subject;
                    issueFields.Description = description;

                    // Only an O2JJiraRestException is caught below; after one, issue stays null
                    // and the flow falls through to the browser dialog with the same values.
                    issue = remoteJiraClient.CreateIssue(projectId, issueTypeId, issueFields);
                    if (issue != null && checkBoxAssign.Checked)
                    {
                        remoteJiraClient.assignIssue(issue.Key, userProperties.getJiraUsername());
                    }
                }
                catch (O2JJiraRestException ex)
                {
                    MessageBox.Show(ex.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Reached with a null issue either when the REST call failed or when the embedded
            // browser was chosen; both cases use the browser dialog.
            if (issue != null)
            {
                // add attachments
                utils.AddAttachmentsToIssue(issue.Key, checkedListBoxAttachments, attachmentDictionary, attachmentSuffix);

                if (checkBoxAddMailAsAttachment.Checked)
                {
                    // add mail as attachment
                    utils.AddMailAsAttachment(issue.Key, mailItem);
                }
                displaySuccessfullyCreatedMessage(issue.Key);
            }
            else
            {
                // error while creating the issue via rest calls, or using browser mode
                using (CreateIssueBrowser createIssueBrowserDialog = new CreateIssueBrowser((string)comboBoxSelectProject.SelectedValue,
                                                                                     (string)comboBoxSelectIssueType.SelectedValue,
                                                                                     textBoxSubject.Text,
                                                                                     description,
                                                                                     checkBoxAssign.Checked))
                {
                    // ShowDialog blocks, so any IssueHasBeenCreatedByBrowser call made while the
                    // browser dialog is open runs before the mail COM object is released below.
                    createIssueBrowserDialog.ShowDialog(this);
                    // force the create issue dialog to be visible
                    createIssueBrowserDialog.BringToFront();
                }
            }
            // release mailItem to Mail can be sent 
            System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
            // Runs on every path, so the dialog is closed whether creation succeeded, failed or
            // went through the browser.
            Close();
        }

        /// <summary>
        /// Adds attachments and (optional) mailbody as attachment, if the jira issue has been created via browser
        /// </summary>
        /// <param name="issueKey"></param>
        public void IssueHasBeenCreatedByBrowser(String issueKey)
        {
            // An empty or null key means no issue was created, so nothing is uploaded and no
            // message is shown.
            if (!String.IsNullOrEmpty(issueKey))
            {
                // add attachments
                utils.AddAttachmentsToIssue(issueKey, checkedListBoxAttachments, attachmentDictionary, attachmentSuffix);

                if (checkBoxAddMailAsAttachment.Checked)
                {
                    // add mail body as attachment
                    utils.AddMailAsAttachment(issueKey, mailItem);
                }
                displaySuccessfullyCreatedMessage(issueKey);
            }
        }

        private void displaySuccessfullyCreatedMessage(string issueKey)
        {
            // The message appears only when this setting returns false; it links to the JIRA URL
            // plus /browse/ plus the key, for example a key ABC-12 gives the URL followed by
            // /browse/ABC-12.
            if (!userProperties.isDisplayConfirmation())
            {
                O2JMessageBox informationDialog = new O2JMessageBox(resMan.GetString("issueSuccessfullyCreated")
                                                                  , resMan.GetString("issueCreated")
                                                                  , userProperties.getJiraUrl() + "/browse/" + issueKey);
                informationDialog.TopMost = true;
                // Shown modeless and topmost so it stays visible after this dialog closes.
                informationDialog.Show();
            }
        }

        /// <summary>
        /// checkbox for including header information changed -> add or remove header text from description
        /// </summary>
        private void checkBoxAddHeaderInformation_CheckedChanged(object sender, EventArgs e)
        {
            // The whole description is regenerated, so any manual edits in the text box are lost
            // when the checkbox is toggled.
            textBoxDescription.Text = utils.generateDescription(checkBoxAddHeaderInformation.Checked, mailItem, attachmentSuffix);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls from resources, wires the button, project combobox and
        /// header checkbox handlers, and maps Escape to the cancel button through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateIssueDialog));
            this.labelSelectProject = new Label();
            this.textBoxDescription = new TextBox();
            this.buttonCancel = new Button();
            this.buttonCreateIssue = new Button();
            this.textBoxSubject = new TextBox();
            this.labelSubject = new Label();
            this.labelDescription = new Label();
            this.comboBoxSelectProject = new ComboBox();
            this.labelSelectIssueType = new Label();
            this.comboBoxSelectIssueType = new ComboBox();
            this.checkBoxAddHeaderInformation = new CheckBox();
            this.labelAdditionalSettings = new Label();
            this.checkBoxAssign = new CheckBox();
            this.checkedListBoxAttachments = new CheckedListBox();
            this.labelAttachments = new Label();
            this.checkBoxEmbeddedBrowser = new CheckBox();
            this.checkBoxAddMailAsAttachment = new CheckBox();
            this.SuspendLayout();
            // 
            // labelSelectProject
            // 
            resources.ApplyResources(this.labelSelectProject, "labelSelectProject");
            this.labelSelectProject.Name = "labelSelectProject";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.AcceptsReturn = true;
            this.textBoxDescription.AllowDrop = true;
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.HideSelection = false;
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonCreateIssue
            // 
            resources.ApplyResources(this.buttonCreateIssue, "buttonCreateIssue");
            this.buttonCreateIssue.Name = "buttonCreateIssue";
            this.buttonCreateIssue.UseVisualStyleBackColor = true;
            this.buttonCreateIssue.Click += new EventHandler(this.buttonCreateIssue_Click);
            // 
            // textBoxSubject
            // 
            resources.ApplyResources(this.textBoxSubject, "textBoxSubject");
            this.textBoxSubject.Name = "textBoxSubject";
            // 
            // labelSubject
            // 
            resources.ApplyResources(this.labelSubject, "labelSubject");
            this.labelSubject.Name = "labelSubject";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // comboBoxSelectProject
            // 
            this.comboBoxSelectProject.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSelectProject.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSelectProject, "comboBoxSelectProject");
            this.comboBoxSelectProject.Name = "comboBoxSelectProject";
            this.comboBoxSelectProject.SelectedIndexChanged += new EventHandler(this.comboBoxSelectProject_SelectedIndexChanged);
            // 
            // labelSelectIssueType
            // 
            resources.ApplyResources(this.labelSelectIssueType, "labelSelectIssueType");
            this.labelSelectIssueType.Name = "labelSelectIssueType";
            // 
            // comboBoxSelectIssueType
            // 
            this.comboBoxSelectIssueType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSelectIssueType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSelectIssueType, "comboBoxSelectIssueType");
            this.comboBoxSelectIssueType.Name = "comboBoxSelectIssueType";
            // 
            // checkBoxAddHeaderInformation
            // 
            resources.ApplyResources(this.checkBoxAddHeaderInformation, "checkBoxAddHeaderInformation");
            this.checkBoxAddHeaderInformation.Name = "checkBoxAddHeaderInformation";
            this.checkBoxAddHeaderInformation.UseVisualStyleBackColor = true;
            this.checkBoxAddHeaderInformation.CheckedChanged += new EventHandler(this.checkBoxAddHeaderInformation_CheckedChanged);
            // 
            // labelAdditionalSettings
            // 
            resources.ApplyResources(this.labelAdditionalSettings, "labelAdditionalSettings");
            this.labelAdditionalSettings.Name = "labelAdditionalSettings";
            // 
            // checkBoxAssign
            // 
            resources.ApplyResources(this.checkBoxAssign, "checkBoxAssign");
            this.checkBoxAssign.Name = "checkBoxAssign";
            this.checkBoxAssign.UseVisualStyleBackColor = true;
            // 
            // checkedListBoxAttachments
            // 
            resources.ApplyResources(this.checkedListBoxAttachments, "checkedListBoxAttachments");
            this.checkedListBoxAttachments.CheckOnClick = true;
            this.checkedListBoxAttachments.FormattingEnabled = true;
            this.checkedListBoxAttachments.Name = "checkedListBoxAttachments";
            // 
            // labelAttachments
            // 
            resources.ApplyResources(this.labelAttachments, "labelAttachments");
            this.labelAttachments.Name = "labelAttachments";
            // 
            // checkBoxEmbeddedBrowser
            // 
            resources.ApplyResources(this.checkBoxEmbeddedBrowser, "checkBoxEmbeddedBrowser");
            this.checkBoxEmbeddedBrowser.Name = "checkBoxEmbeddedBrowser";
            this.checkBoxEmbeddedBrowser.UseVisualStyleBackColor = true;
            // 
            // checkBoxAddMailAsAttachment
            // 
            resources.ApplyResources(this.checkBoxAddMailAsAttachment, "checkBoxAddMailAsAttachment");
            this.checkBoxAddMailAsAttachment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxAddMailAsAttachment.Name = "checkBoxAddMailAsAttachment";
            this.checkBoxAddMailAsAttachment.UseVisualStyleBackColor = true;
            // 
            // CreateIssueDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxAddMailAsAttachment);
            this.Controls.Add(this.checkBoxEmbeddedBrowser);
            this.Controls.Add(this.labelAttachments);
            this.Controls.Add(this.checkedListBoxAttachments);
            this.Controls.Add(this.checkBoxAssign);
            this.Controls.Add(this.labelAdditionalSettings);
            this.Controls.Add(this.checkBoxAddHeaderInformation);
            this.Controls.Add(this.comboBoxSelectIssueType);
            this.Controls.Add(this.labelSelectIssueType);
            this.Controls.Add(this.comboBoxSelectProject);
            this.Controls.Add(this.labelSubject);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxSubject);
            this.Controls.Add(this.buttonCreateIssue);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelSelectProject);
            this.Name = "CreateIssueDialog";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
