namespace outlook2jira {
  partial class ConfigLogin {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigLogin));
      this.button_testConnection = new System.Windows.Forms.Button();
      this.textBoxPassword = new System.Windows.Forms.TextBox();
      this.labelJiraUrl = new System.Windows.Forms.Label();
      this.labelPassword = new System.Windows.Forms.Label();
      this.textBoxJiraUrl = new System.Windows.Forms.TextBox();
      this.textBoxUsername = new System.Windows.Forms.TextBox();
      this.labelUsername = new System.Windows.Forms.Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonSave = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // button_testConnection
      // 
      resources.ApplyResources(this.button_testConnection, "button_testConnection");
      this.button_testConnection.Name = "button_testConnection";
      this.button_testConnection.UseVisualStyleBackColor = true;
      this.button_testConnection.Click += new System.EventHandler(this.button_testConnection_Click);
      // 
      // textBoxPassword
      // 
      resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
      this.textBoxPassword.Name = "textBoxPassword";
      this.textBoxPassword.UseSystemPasswordChar = true;
      this.textBoxPassword.TextChanged += new System.EventHandler(this.inputControls_TextChanged);
      // 
      // labelJiraUrl
      // 
      resources.ApplyResources(this.labelJiraUrl, "labelJiraUrl");
      this.labelJiraUrl.Name = "labelJiraUrl";
      // 
      // labelPassword
      // 
      resources.ApplyResources(this.labelPassword, "labelPassword");
      this.labelPassword.Name = "labelPassword";
      // 
      // textBoxJiraUrl
      // 
      resources.ApplyResources(this.textBoxJiraUrl, "textBoxJiraUrl");
      this.textBoxJiraUrl.Name = "textBoxJiraUrl";
      this.textBoxJiraUrl.Click += new System.EventHandler(this.textBoxJiraUrl_Click);
      // 
      // textBoxUsername
      // 
      resources.ApplyResources(this.textBoxUsername, "textBoxUsername");
      this.textBoxUsername.Name = "textBoxUsername";
      this.textBoxUsername.TextChanged += new System.EventHandler(this.inputControls_TextChanged);
      // 
      // labelUsername
      // 
      resources.ApplyResources(this.labelUsername, "labelUsername");
      this.labelUsername.Name = "labelUsername";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonSave
      // 
      resources.ApplyResources(this.buttonSave, "buttonSave");
      this.buttonSave.Name = "buttonSave";
      this.buttonSave.UseVisualStyleBackColor = true;
      this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
      // 
      // ConfigLogin
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonSave);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.button_testConnection);
      this.Controls.Add(this.textBoxPassword);
      this.Controls.Add(this.labelJiraUrl);
      this.Controls.Add(this.labelPassword);
      this.Controls.Add(this.textBoxJiraUrl);
      this.Controls.Add(this.textBoxUsername);
      this.Controls.Add(this.labelUsername);
      this.Name = "ConfigLogin";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Button button_testConnection;
    private System.Windows.Forms.TextBox textBoxPassword;
    private System.Windows.Forms.Label labelJiraUrl;
    private System.Windows.Forms.Label labelPassword;
    private System.Windows.Forms.TextBox textBoxJiraUrl;
    private System.Windows.Forms.TextBox textBoxUsername;
    private System.Windows.Forms.Label labelUsername;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonSave;
  }
}
