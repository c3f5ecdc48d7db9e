/*
 * Shows a fixed-size About dialog whose title comes from the WinFormStrings resources and whose
 * version label shows the executing assembly's version; OK, or the Enter key, closes it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// About window: product name, the add-in's version and the logo.
    /// </summary>
    internal class AboutO2J : Form
    {
        private readonly ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        private PictureBox pictureBoxLogo;
        private Label labelProduct;
        private Label labelVersion;
        private Button buttonOk;

        internal AboutO2J()
        {
            InitializeComponent();
            // GetString gives null for a missing key, which leaves the title empty.
            Text = resMan.GetString("aboutOutlook2Jira");
            labelVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.pictureBoxLogo = new PictureBox();
            this.labelProduct = new Label();
            this.labelVersion = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            this.pictureBoxLogo.Image = global::outlook2jira.Properties.Resources.oifj2014_128x128;
            this.pictureBoxLogo.Location = new Point(12, 12);
            this.pictureBoxLogo.Size = new Size(128, 128);
            this.labelProduct.Location = new Point(152, 12);
            this.labelProduct.Size = new Size(200, 20);
            this.labelProduct.Text = "Outlook 2 JIRA";
            this.labelVersion.Location = new Point(152, 40);
            this.labelVersion.Size = new Size(200, 20);
            this.buttonOk.Location = new Point(277, 117);
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new Size(364, 152);
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
