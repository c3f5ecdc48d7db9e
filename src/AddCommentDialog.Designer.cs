namespace outlook2jira {
    partial class AddCommentDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCommentDialog));
            this.comboBoxSelectProject = new System.Windows.Forms.ComboBox();
            this.labelSelectProject = new System.Windows.Forms.Label();
            this.labelSearchPattern = new System.Windows.Forms.Label();
            this.textBoxSearchPattern = new System.Windows.Forms.TextBox();
            this.labelSearchScope = new System.Windows.Forms.Label();
            this.checkBoxSummary = new System.Windows.Forms.CheckBox();
            this.checkBoxDescription = new System.Windows.Forms.CheckBox();
            this.checkBoxComment = new System.Windows.Forms.CheckBox();
            this.listBoxIssues = new System.Windows.Forms.ListBox();
            this.labelAdditionalSettings = new System.Windows.Forms.Label();
            this.checkBoxAddHeaderInformation = new System.Windows.Forms.CheckBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAddComment = new System.Windows.Forms.Button();
            this.listBoxStatus = new System.Windows.Forms.ListBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelIssue = new System.Windows.Forms.Label();
            this.textBoxIssueKey = new System.Windows.Forms.TextBox();
            this.labelIssueKey = new System.Windows.Forms.Label();
            this.buttonIssueKey = new System.Windows.Forms.Button();
            this.checkedListBoxAttachments = new System.Windows.Forms.CheckedListBox();
            this.labelAttachments = new System.Windows.Forms.Label();
            this.checkBoxAddMailAsAttachment = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // comboBoxSelectProject
            // 
            this.comboBoxSelectProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectProject.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSelectProject, "comboBoxSelectProject");
            this.comboBoxSelectProject.Name = "comboBoxSelectProject";
            this.comboBoxSelectProject.SelectedValueChanged += new System.EventHandler(this.comboBoxSelectProject_SelectedValueChanged);
            // 
            // labelSelectProject
            // 
            resources.ApplyResources(this.labelSelectProject, "labelSelectProject");
            this.labelSelectProject.Name = "labelSelectProject";
            // 
            // labelSearchPattern
            // 
            resources.ApplyResources(this.labelSearchPattern, "labelSearchPattern");
            this.labelSearchPattern.Name = "labelSearchPattern";
            // 
            // textBoxSearchPattern
            // 
            resources.ApplyResources(this.textBoxSearchPattern, "textBoxSearchPattern");
            this.textBoxSearchPattern.Name = "textBoxSearchPattern";
            this.textBoxSearchPattern.TextChanged += new System.EventHandler(this.textBoxSearchPattern_TextChanged);
            // 
            // labelSearchScope
            // 
            resources.ApplyResources(this.labelSearchScope, "labelSearchScope");
            this.labelSearchScope.Name = "labelSearchScope";
            // 
            // checkBoxSummary
            // 
            resources.ApplyResources(this.checkBoxSummary, "checkBoxSummary");
            this.checkBoxSummary.Checked = true;
            this.checkBoxSummary.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSummary.Name = "checkBoxSummary";
            this.checkBoxSummary.UseVisualStyleBackColor = true;
            // 
            // checkBoxDescription
            // 
            resources.ApplyResources(this.checkBoxDescription, "checkBoxDescription");
            this.checkBoxDescription.Name = "checkBoxDescription";
            this.checkBoxDescription.UseVisualStyleBackColor = true;
            // 
            // checkBoxComment
            // 
            resources.ApplyResources(this.checkBoxComment, "checkBoxComment");
            this.checkBoxComment.Name = "checkBoxComment";
            this.checkBoxComment.UseVisualStyleBackColor = true;
            // 
            // listBoxIssues
            // 
            this.listBoxIssues.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxIssues, "listBoxIssues");
            this.listBoxIssues.Name = "listBoxIssues";
            // 
            // labelAdditionalSettings
            // 
            resources.ApplyResources(this.labelAdditionalSettings, "labelAdditionalSettings");
            this.labelAdditionalSettings.Name = "labelAdditionalSettings";
            // 
            // checkBoxAddHeaderInformation
            // 
            resources.ApplyResources(this.checkBoxAddHeaderInformation, "checkBoxAddHeaderInformation");
            this.checkBoxAddHeaderInformation.Name = "checkBoxAddHeaderInformation";
            this.checkBoxAddHeaderInformation.UseVisualStyleBackColor = true;
            this.checkBoxAddHeaderInformation.CheckedChanged += new System.EventHandler(this.checkBoxAddHeaderInformation_CheckedChanged);
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.AcceptsReturn = true;
            this.textBoxDescription.AllowDrop = true;
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.HideSelection = false;
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.Name = "labelComment";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAddComment
            // 
            resources.ApplyResources(this.buttonAddComment, "buttonAddComment");
            this.buttonAddComment.Name = "buttonAddComment";
            this.buttonAddComment.UseVisualStyleBackColor = true;
            this.buttonAddComment.Click += new System.EventHandler(this.buttonAddComment_Click);
            // 
            // listBoxStatus
            // 
            this.listBoxStatus.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxStatus, "listBoxStatus");
            this.listBoxStatus.Name = "listBoxStatus";
            this.listBoxStatus.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxStatus.SelectedValueChanged += new System.EventHandler(this.listBoxStatus_SelectedValueChanged);
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // labelIssue
            // 
            resources.ApplyResources(this.labelIssue, "labelIssue");
            this.labelIssue.Name = "labelIssue";
            // 
            // textBoxIssueKey
            // 
            resources.ApplyResources(this.textBoxIssueKey, "textBoxIssueKey");
            this.textBoxIssueKey.Name = "textBoxIssueKey";
            this.textBoxIssueKey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.issueKeyCheckKeys);
            // 
            // labelIssueKey
            // 
            resources.ApplyResources(this.labelIssueKey, "labelIssueKey");
            this.labelIssueKey.Name = "labelIssueKey";
            // 
            // buttonIssueKey
            // 
            resources.ApplyResources(this.buttonIssueKey, "buttonIssueKey");
            this.buttonIssueKey.Name = "buttonIssueKey";
            this.buttonIssueKey.UseVisualStyleBackColor = true;
            this.buttonIssueKey.Click += new System.EventHandler(this.buttonIssueKey_Click);
            // 
            // checkedListBoxAttachments
            // 
            this.checkedListBoxAttachments.CheckOnClick = true;
            this.checkedListBoxAttachments.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxAttachments, "checkedListBoxAttachments");
            this.checkedListBoxAttachments.Name = "checkedListBoxAttachments";
            // 
            // labelAttachments
            // 
            resources.ApplyResources(this.labelAttachments, "labelAttachments");
            this.labelAttachments.Name = "labelAttachments";
            // 
            // checkBoxAddMailAsAttachment
            // 
            resources.ApplyResources(this.checkBoxAddMailAsAttachment, "checkBoxAddMailAsAttachment");
            this.checkBoxAddMailAsAttachment.Name = "checkBoxAddMailAsAttachment";
            this.checkBoxAddMailAsAttachment.UseVisualStyleBackColor = true;
            // 
            // AddCommentDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxAddMailAsAttachment);
            this.Controls.Add(this.labelAttachments);
            this.Controls.Add(this.checkedListBoxAttachments);
            this.Controls.Add(this.buttonIssueKey);
            this.Controls.Add(this.labelIssueKey);
            this.Controls.Add(this.textBoxIssueKey);
            this.Controls.Add(this.labelIssue);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.listBoxStatus);
            this.Controls.Add(this.buttonAddComment);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.labelAdditionalSettings);
            this.Controls.Add(this.checkBoxAddHeaderInformation);
            this.Controls.Add(this.listBoxIssues);
            this.Controls.Add(this.checkBoxComment);
            this.Controls.Add(this.checkBoxDescription);
            this.Controls.Add(this.checkBoxSummary);
            this.Controls.Add(this.labelSearchScope);
            this.Controls.Add(this.textBoxSearchPattern);
            this.Controls.Add(this.labelSearchPattern);
            this.Controls.Add(this.labelSelectProject);
            this.Controls.Add(this.comboBoxSelectProject);
            this.Name = "AddCommentDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxSelectProject;
        private System.Windows.Forms.Label labelSelectProject;
        private System.Windows.Forms.Label labelSearchPattern;
        private System.Windows.Forms.TextBox textBoxSearchPattern;
        private System.Windows.Forms.Label labelSearchScope;
        private System.Windows.Forms.CheckBox checkBoxSummary;
        private System.Windows.Forms.CheckBox checkBoxDescription;
        private System.Windows.Forms.CheckBox checkBoxComment;
        private System.Windows.Forms.ListBox listBoxIssues;
        private System.Windows.Forms.Label labelAdditionalSettings;
        private System.Windows.Forms.CheckBox checkBoxAddHeaderInformation;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAddComment;
        private System.Windows.Forms.ListBox listBoxStatus;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelIssue;
        private System.Windows.Forms.TextBox textBoxIssueKey;
        private System.Windows.Forms.Label labelIssueKey;
        private System.Windows.Forms.Button buttonIssueKey;
        private System.Windows.Forms.CheckedListBox checkedListBoxAttachments;
        private System.Windows.Forms.Label labelAttachments;
        private System.Windows.Forms.CheckBox checkBoxAddMailAsAttachment;

    }
}
