/*
 * Edits the add-in's advanced settings in a tabbed form and writes them back through the shared
 * StorageItemHandler. The constructor first checks the stored Jira credentials with a user lookup.
 * If that works, it copies every stored value into the controls, fills the issue-type list from
 * Jira and sets which controls start out disabled. Most input controls share one handler that only
 * turns on the Save button. Save checks a custom issue-key pattern, if one is chosen, then writes
 * every control back, persists the storage item once and closes. Other handlers enable or disable
 * dependent controls, fetch JEMH profiles, test a key pattern or open the NLog log file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Reflection;
using NLog;
using NLog.Config;
using NLog.Targets;
using outlook2jira.RemoteClient;
using outlook2jira.Properties;

namespace outlook2jira
{
    public partial class ConfigAdvanced : System.Windows.Forms.Form
    {
        /// <summary>
        /// Looks up the form's localized message texts, such as error titles and test results, by
        /// key.
        /// </summary>
        private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// The same StorageItemHandler instance is used for both reading and saving, so settings
        /// saved here go into that shared object.
        /// </summary>
        private StorageItemHandler userProperties = StorageItemHandler.Instance;
        private O2JUtils utils = new O2JUtils();
        /// <summary>
        /// Client used for the credential check and the issue-type lookup; JEMH profiles use a
        /// separate client.
        /// </summary>
        private IJiraRemoteClient remoteJiraClient = new JiraRestClient();
        private bool logging = false;
        /// <summary>
        /// Text of the last list item the JEMH profile handler saw as selected, or null; the
        /// handler uses it to notice a click on an already selected profile.
        /// </summary>
        private string selected;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public ConfigAdvanced()
        {
            logging = userProperties.isLogging();
        	InitializeComponent();
            try
            {
                // Used only as a credential check; the returned user is ignored, and any exception
                // is treated as a failed login.
                remoteJiraClient.GetUser(userProperties.getJiraUsername(), userProperties.getJiraPassword(), userProperties.getJiraUrl());
            }
            catch (Exception)
            {
                // On failure the form closes and the login dialog is shown modally and then
                // disposed. The return skips loading settings and issue types.
                this.Close();
                ConfigLogin configLogin = new ConfigLogin();
                configLogin.ShowDialog();
                configLogin.Dispose();
                return;
            }
            // Settings must be loaded before issue types, because loadIssueTypes reads the
            // checkbox and radio button states set here to decide what to disable.
            loadSettingFromStorageItem();
            loadIssueTypes();
        }

        private void loadIssueTypes()
        {
            // Starts as an empty list, so if the request throws, the combo box still gets the
            // placeholder entry.
            List<IssueType> issueTypes = new List<IssueType>();
            try
            {
                issueTypes = (List<IssueType>)remoteJiraClient.GetIssueTypes();
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Placeholder entry with Id "0", inserted at index 0 ahead of the fetched types; if
            // the fetch failed, it is the only item.
            IssueType noDefault = new IssueType();
            noDefault.Name = resMan.GetString("selectDefaultIssueType");
            noDefault.Id = "0";
            System.Collections.ArrayList issueTypesArrayList = new System.Collections.ArrayList();
            issueTypesArrayList.AddRange(issueTypes);
            issueTypesArrayList.Insert(0, noDefault);
            // DisplayMember and ValueMember are set before DataSource, so items show their Name
            // and expose their Id.
            comboBoxAllIssueTypes.DisplayMember = "Name";
            comboBoxAllIssueTypes.ValueMember = "Id";
            comboBoxAllIssueTypes.DataSource = issueTypesArrayList;
            String defaultIssueType = userProperties.getDefaultIssueType();
            // Selects the stored default by its display name; an empty stored value leaves the
            // placeholder selected.
            if (!String.IsNullOrEmpty(defaultIssueType))
                comboBoxAllIssueTypes.Text = defaultIssueType; 
            // Setting Checked to false on a control that is already unchecked raises no
            // CheckedChanged event, so the handlers never run in that case. These explicit
            // disables set the starting state for unchecked options.
            if (!checkBoxDefaultIssueType.Checked) 
                comboBoxAllIssueTypes.Enabled = false;
            if (!radioButtonCommentCustomPattern.Checked)
            {
                textBoxCommentCustomPattern.Enabled = false;
                textBoxTestRegex.Enabled = false;
                buttonTestRegex.Enabled = false;
                labelProjectKeyPattern.Enabled = false;
                labelExampleString.Enabled = false;

            }
            if (!checkBoxPreselectAttachments.Checked)
            {
                panelPreselectAttachments.Enabled = false;
            }
        }

        private void loadSettingFromStorageItem()
        {
            textBoxProjectMapping.Text = userProperties.getProjectMapping();
            checkBoxHeaderInformation.Checked = userProperties.isHeaderInformation();
            checkBoxDisplayConfirmation.Checked = userProperties.isDisplayConfirmation();
            checkBoxDisplayConfirmationComment.Checked = userProperties.isDisplayConfirmationComment();
            checkBoxEmbeddedBrowser.Checked = userProperties.isDisplayEmbeddedBrowser();
            checkBoxAssign.Checked = userProperties.isAssignToUser();
            checkBoxDefaultIssueType.Checked = userProperties.isUseDefaultIssueType();
            checkBoxLogging.Checked = userProperties.isLogging();
            checkBoxDebug.Checked = userProperties.isDebug();
            radioButtonCommentDefaultIssueKey.Checked = userProperties.isUseDefaultIssueKeyPattern();
            radioButtonCommentCustomPattern.Checked = userProperties.isUseCustomIssueKeyPattern();
            textBoxCommentCustomPattern.Text = userProperties.getCustomIssueKeyPattern();
            checkBoxThumbnailImages.Checked = userProperties.isUseThumbnailAttribute();
            checkBoxAddTimestampToAttachment.Checked = userProperties.isAddTimestampToAttachmentFilename();
            checkBoxPreselectAttachments.Checked = userProperties.isPreselectAttachments();
            checkBoxPreselectAttachmentsImages.Checked = userProperties.isPreselectAttachmentsImages();
            checkBoxPreselectAttachmentsAllOther.Checked = userProperties.isPreselectAttachmentsAllOther();

            checkBoxAcivateJEMH.Checked = userProperties.isJEMHActivated();
            // the add mail as attachment option
            checkBoxAddMailAsAttachment.Checked = userProperties.isAddMailAsAttachment();

            // An empty stored format selects the first entry; otherwise the stored text picks the
            // matching item.
            if (String.IsNullOrEmpty(userProperties.getAddMailAsAttachmentMailFormat()))
            {
                comboBoxMailAsAttachmentMailFormat.SelectedIndex = 0;
            }
            else
            {
                comboBoxMailAsAttachmentMailFormat.Text = userProperties.getAddMailAsAttachmentMailFormat();
            }

            // Setting Checked and Text above fires the shared change handlers, including the JEMH
            // handler when it is activated, and those turn Save on. Turning it off last makes the
            // form open with no pending changes.
            buttonSave.Enabled = false;

        }
        
        private void closeWindow()
        {
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            closeWindow();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // An invalid custom pattern stops the save completely, so nothing is written and the
            // window stays open.
            if (radioButtonCommentCustomPattern.Checked && !utils.isIssueKeyPatternValid(textBoxCommentCustomPattern.Text))
                return;
            userProperties.setProjectMapping(textBoxProjectMapping.Text);
            userProperties.setHeaderInformation(checkBoxHeaderInformation.Checked);
            userProperties.setDisplayConfirmation(checkBoxDisplayConfirmation.Checked);
            userProperties.setDisplayConfirmationComment(checkBoxDisplayConfirmationComment.Checked);
            userProperties.setDisplayEmbeddedBrowser(checkBoxEmbeddedBrowser.Checked);
            userProperties.setAssignToUser(checkBoxAssign.Checked);
            userProperties.setUseDefaultIssueType(checkBoxDefaultIssueType.Checked);
            // Stores the displayed name, not the Id; the constructor later reselects the item by
            // this same text.
            userProperties.setDefaultIssueType(comboBoxAllIssueTypes.Text);
            userProperties.setLogging(checkBoxLogging.Checked);
            userProperties.setDebug(checkBoxDebug.Checked);
            userProperties.setUseDefaultIssueKeyPattern(radioButtonCommentDefaultIssueKey.Checked);
            userProperties.setUseCustomIssueKeyPattern(radioButtonCommentCustomPattern.Checked);
            userProperties.setCustomIssueKeyPattern(textBoxCommentCustomPattern.Text);
            userProperties.setUseThumbnailAttribute(checkBoxThumbnailImages.Checked);
            userProperties.setAddTimestampToAttachmentFilename(checkBoxAddTimestampToAttachment.Checked);
            userProperties.setPreselectAttachments(checkBoxPreselectAttachments.Checked);
            userProperties.setPreselectAttachmentsImages(checkBoxPreselectAttachmentsImages.Checked);
            userProperties.setPreselectAttachmentsAllOther(checkBoxPreselectAttachmentsAllOther.Checked);
            userProperties.setJEMHActivated(checkBoxAcivateJEMH.Checked);
            userProperties.setAddMailAsAttachment(checkBoxAddMailAsAttachment.Checked);
            userProperties.setAddMailAsAttachmentMailFormat(comboBoxMailAsAttachmentMailFormat.Text);
            
            // Stores the selected profile's Id, or an empty string when no profile is selected, so
            // clearing the selection also clears the stored default.
            if (listBoxJEMHProfiles.SelectedIndex != -1)
            {
                JEMHProfile p = (JEMHProfile)listBoxJEMHProfiles.SelectedItem;
                userProperties.setJEMHDefaultProfileId(p.Id);
            }
            else
            {
                userProperties.setJEMHDefaultProfileId("");
            }
            
            // Every setter above runs first and the storage item is persisted once, then the
            // window closes.
            userProperties.saveStorageItem();
            closeWindow();
        }

        /// <summary>
        /// Shared handler wired in the designer to most inputs; it only marks the form as changed.
        /// </summary>
        private void inputControls_TextChanged(object sender, EventArgs e)
        {
            buttonSave.Enabled = true;
        }

        private void buttonShowLogfile_Click(object sender, EventArgs e)
        {
            // Three outcomes: no file target configured gives an error, a configured but missing
            // file gives a warning, and an existing file is shown and opened in Notepad.
            String logfilename = getLogFile();
            if (logfilename != null)
            {
                if (File.Exists(logfilename)) {
                    MessageBox.Show(logfilename);
                    // The path is wrapped in double quotes so a path containing spaces reaches
                    // Notepad as one argument.
                    System.Diagnostics.Process.Start("notepad.exe", "\"" + logfilename + "\"");
                    return;
                }
                MessageBox.Show(resMan.GetString("showLogNoLogFileFound") + " " + logfilename, "Logging", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MessageBox.Show(resMan.GetString("showLogNoConfigFound"), "Logging", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;

        }

        /// <summary>
        /// Returns null when NLog has no configuration, or when no target named "logfile" exists or
        /// it is not a FileTarget.
        /// </summary>
        private String getLogFile()
        {
            String logfile = null;
            LoggingConfiguration config = LogManager.Configuration;
            if (config != null)
            {
                NLog.Targets.FileTarget fileTarget = config.FindTargetByName("logfile") as NLog.Targets.FileTarget;
                if (fileTarget != null)
                {
                    // Evaluates the file name layout to a concrete path and removes every single
                    // quote from it before it is checked with File.Exists.
                    logfile = Regex.Replace(NLog.Layouts.SimpleLayout.Evaluate(fileTarget.FileName.ToString()), "'", "");
                }
            }
            return logfile;
        }

        /// <summary>
        /// Enables the issue-type list only while a default issue type is wanted; the change also
        /// marks the form as changed.
        /// </summary>
        private void checkBoxDefaultIssueType_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxDefaultIssueType.Checked)
                this.comboBoxAllIssueTypes.Enabled = true;
            else
                this.comboBoxAllIssueTypes.Enabled = false;
            inputControls_TextChanged(sender, e);
        }

        /// <summary>
        /// All pattern-related controls follow the custom-pattern radio button, and this handler is
        /// the only place that enables them after load.
        /// </summary>
        private void radioButtonCommentCustomPattern_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonCommentCustomPattern.Checked)
            {
                textBoxCommentCustomPattern.Enabled = true;
                textBoxTestRegex.Enabled = true;
                buttonTestRegex.Enabled = true;
                labelProjectKeyPattern.Enabled = true;
                labelExampleString.Enabled = true;
            }
            else
            {
                textBoxCommentCustomPattern.Enabled = false;
                textBoxTestRegex.Enabled = false;
                buttonTestRegex.Enabled = false;
                labelProjectKeyPattern.Enabled = false;
                labelExampleString.Enabled = false;
            }
            inputControls_TextChanged(sender, e);
        }

        private void buttonTestRegex_Click(object sender, EventArgs e)
        {
            // This text is shown when either the pattern or the sample text is empty.
            String output = resMan.GetString("testRegexNoInput");
            if ( !(String.IsNullOrEmpty(textBoxCommentCustomPattern.Text) || String.IsNullOrEmpty(textBoxTestRegex.Text)) )
            {
                // An invalid pattern ends the test without showing any result box from this
                // method.
                if (!utils.isIssueKeyPatternValid(textBoxCommentCustomPattern.Text))
                    return;
                String issueKey = utils.GetIssueKeyFromSubject(textBoxTestRegex.Text, textBoxCommentCustomPattern.Text);
                // An empty key counts as no match; any other result is shown after the match text.
                if (!issueKey.Equals(String.Empty)) 
                {
                    output = resMan.GetString("testRegexMatch") + " " + issueKey;
                }
                else
                {
                    output = resMan.GetString("testRegexNoMatch"); 
                }
            }
            MessageBox.Show(output, resMan.GetString("testRegexProjectKey"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The image and other-attachment options can only be changed while attachment preselection
        /// is on.
        /// </summary>
        private void checkBoxPreselectAttachments_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxPreselectAttachments.Checked)
            {
                panelPreselectAttachments.Enabled = true;
            }
            else
            {
                panelPreselectAttachments.Enabled = false;
            }
            inputControls_TextChanged(sender, e);
        }
        private void checkBoxAcivateJEMH_CheckedChanged(object sender, EventArgs e)
        {
            // Marks the form as changed before the profile lookup, so Save is enabled even if the
            // lookup fails.
            this.inputControls_TextChanged(sender, e);
            if (checkBoxAcivateJEMH.Checked)
            {
                listBoxJEMHProfiles.Enabled = true;
                labelJEMHInfoProfiles.Enabled = true;
                // retrieve the currently available profiles
                listBoxJEMHProfiles.Items.Clear();
                // Uses a separate client created with "jemh" instead of the form's default client.
                IJiraRemoteClient remoteJiraJEMHClient = new JiraRestClient("jemh");
                try
                {
                    List<JEMHProfile> profiles = (List<JEMHProfile>)remoteJiraJEMHClient.GetJEMHProfiles();
                    if (profiles.Count == 0)
                    {
                        MessageBox.Show(resMan.GetString("jemhNoProfilesFound"), "JEMH", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Unchecking here runs this handler again through CheckedChanged, which
                        // disables the list and its label.
                        this.checkBoxAcivateJEMH.Checked = false;
                        return;
                    }
                    String defaultProfileId = userProperties.getJEMHDefaultProfileId();
                    foreach (JEMHProfile p in profiles)
                    {
                        int index = listBoxJEMHProfiles.Items.Add(p);
                        // Selects only the profile whose Id equals the stored default Id; each
                        // other added item is set to not selected.
                        listBoxJEMHProfiles.SetSelected(index, defaultProfileId.Equals(p.Id)); 
                    }
                }
                catch (Exception x)
                {
                    // After a failure the checkbox stays checked and the list stays empty, because
                    // it was cleared before the request.
                    MessageBox.Show(x.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                listBoxJEMHProfiles.Enabled = false;
                labelJEMHInfoProfiles.Enabled = false;
            }
        }

        private void listBoxJEMHProfiles_SelectedValueChanged(object sender, EventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb == null)
                return;

            // Selecting an item with the same text as the remembered one deselects it, so clicking
            // the current profile again clears the choice. The deselect raises this event again
            // with no selected item, which resets the remembered text to null.
            if (lb.SelectedItem != null && lb.SelectedItem.ToString() == selected)
            {
                selected = lb.SelectedItem.ToString();
                lb.SetSelected(lb.SelectedIndex, false);
            }
            else
                selected = lb.SelectedItem == null? null : lb.SelectedItem.ToString(); 
        }
    }
}
