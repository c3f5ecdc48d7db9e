/*
 * Lets the user forward a mail to JEMH under a chosen profile. The constructor fetches the
 * profiles through a JiraRestClient built with "jemh" and lists them. The Next handler checks that
 * a profile is selected and optionally stores it as the default. It then forwards the mail through
 * O2JUtils and closes the form.
 */
using NLog;
using Microsoft.Office.Interop.Outlook;
using outlook2jira.RemoteClient;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace outlook2jira
{
    class SelectJEMHProfile : Form
    {
        private MailItem mail;

        /// <summary>
        /// Holds the profiles as fetched; it stays null if the fetch or the cast fails.
        /// </summary>
        public List<JEMHProfile> jemhProfiles { get; set; }

        private readonly ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        StorageItemHandler userProperties = StorageItemHandler.Instance;

        O2JUtils utils = new O2JUtils();

        private System.ComponentModel.IContainer components = null;
        private CheckBox checkBoxSetProfileAsDefault;
        private Label labelSelectJEMHProfile;
        private Button buttonNext;
        private Button buttonCancel;
        private ListBox listBoxJEMHProfiles;

        public SelectJEMHProfile(MailItem mail)
        {
            this.mail = mail;
            InitializeComponent();

            addProfilesToListBox();
        }

        /// <summary>
        /// loads the JEMH profiles into the list box
        /// </summary>
        private void addProfilesToListBox()
        {
            IJiraRemoteClient restClient = new JiraRestClient("jemh");
            try
            {
                // The result is cast to a List, so a different collection type or a failed call
                // throws, and the catch below reports that as an error message.
                jemhProfiles = (List<JEMHProfile>)restClient.GetJEMHProfiles();

                if (jemhProfiles.Count == 0)
                {
                    // With no profiles the list box stays empty and the Next button then only
                    // shows the select-profile hint.
                    MessageBox.Show(resMan.GetString("jemhNoProfilesFound"), "JEMH", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                foreach (JEMHProfile profile in jemhProfiles)
                {
                    listBoxJEMHProfiles.Items.Add(profile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// forwards the mail to JEMH with the selected profile
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // is a profile selected?
            if (listBoxJEMHProfiles.SelectedIndex == -1)
            {
                // A SelectedIndex of -1 means nothing is selected, so the mail is not forwarded
                // and the form stays open.
                MessageBox.Show(resMan.GetString("jemhSelectProfile"), "JEMH", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // get the selected profile
            JEMHProfile profile = (JEMHProfile)listBoxJEMHProfiles.SelectedItem;

            // set the this profile to default if checkBox is checked
            if (checkBoxSetProfileAsDefault.Checked)
            {
                // The new default is set first and then saved; setting it without saving would not
                // persist it.
                userProperties.setJEMHDefaultProfileId(profile.Id);
                userProperties.saveStorageItem();
            }

            // do the forwarding
            utils.forwardMailToJEMH(mail, profile.Id);
            // The form closes only after forwarding has returned, so an exception during
            // forwarding leaves the form open.
            Close();
        }

        /// <summary>
        /// event for cancel button -> close the dialog
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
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
        /// Builds the controls from resources and wires the Next and Cancel handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectJEMHProfile));
            this.checkBoxSetProfileAsDefault = new CheckBox();
            this.labelSelectJEMHProfile = new Label();
            this.buttonNext = new Button();
            this.buttonCancel = new Button();
            this.listBoxJEMHProfiles = new ListBox();
            this.SuspendLayout();
            // 
            // checkBoxSetProfileAsDefault
            // 
            resources.ApplyResources(this.checkBoxSetProfileAsDefault, "checkBoxSetProfileAsDefault");
            this.checkBoxSetProfileAsDefault.Name = "checkBoxSetProfileAsDefault";
            this.checkBoxSetProfileAsDefault.UseVisualStyleBackColor = true;
            // 
            // labelSelectJEMHProfile
            // 
            resources.ApplyResources(this.labelSelectJEMHProfile, "labelSelectJEMHProfile");
            this.labelSelectJEMHProfile.Name = "labelSelectJEMHProfile";
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // listBoxJEMHProfiles
            // 
            this.listBoxJEMHProfiles.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxJEMHProfiles, "listBoxJEMHProfiles");
            this.listBoxJEMHProfiles.Name = "listBoxJEMHProfiles";
            // 
            // SelectJEMHProfile
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listBoxJEMHProfiles);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.labelSelectJEMHProfile);
            this.Controls.Add(this.checkBoxSetProfileAsDefault);
            this.Name = "SelectJEMHProfile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
