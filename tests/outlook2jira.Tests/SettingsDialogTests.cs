/*
 * Opens the ConfigLogin and ConfigAdvanced dialogs and reaches their private controls through the
 * harness's Field helper, driving them as a user would. Each test then checks three things: the
 * values the controls show, the windows ClosingWindows records, and what Settings hold after
 * saving. Login checks go against Server.Url. One test also reads the log path by reflection and
 * opens the log with PATH redirected, restoring PATH and removing any file it created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    public class SettingsDialogTests : Harness
    {
        [Fact]
        public void ConnectionSettingsTestTheLoginAndSaveIt()
        {
            // With no URL stored, the dialog is expected to show a gray example URL, "admin" as
            // username, and a disabled save button.
            Settings.setJiraUrl("");
            var dialog = new ConfigLogin();
            dialog.Show();
            TextBox url = Field<TextBox>(dialog, "textBoxJiraUrl");
            Assert.Equal(new object[] { "https://jira.server.com:8080", Color.Gray, "admin", false },
                new object[] { url.Text, url.ForeColor, Field<TextBox>(dialog, "textBoxUsername").Text, Field<Button>(dialog, "buttonSave").Enabled });
            // OnClick is protected on Control, so reflection raises the click a user would make in
            // the field before the URL is typed.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(url, new object[] { System.EventArgs.Empty });
            // The trailing slash is typed on purpose: the saved URL is expected to equal
            // Server.Url without it.
            url.Text = Server.Url + "/";
            Field<TextBox>(dialog, "textBoxPassword").Text = "wrong";
            // A wrong password yields exactly one window, an error naming the user.
            Assert.Contains("Error: Login failed for admin.", ClosingWindows(() => Field<Button>(dialog, "button_testConnection").PerformClick()).Single());
            Field<TextBox>(dialog, "textBoxPassword").Text = "admin";
            Assert.Equal("Test Connection: Login successful: Administrator (admin@example.com)",
                string.Join("|", ClosingWindows(() => Field<Button>(dialog, "button_testConnection").PerformClick())));

            // Save, disabled at first, is expected to be enabled only after the successful
            // connection test.
            Assert.True(Field<Button>(dialog, "buttonSave").Enabled);
            Field<Button>(dialog, "buttonSave").PerformClick();
            Assert.Equal(new[] { Server.Url, "admin", "admin" }, new[] { Settings.getJiraUrl(), Settings.getJiraUsername(), Settings.getJiraPassword() });
            // The raw JiraPassword property in the inbox storage item must not hold the password
            // as typed, although getJiraPassword returns it in clear.
            Assert.DoesNotContain("admin", (string)Outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox)
                .GetStorage("Outlook2Jira Settings", OlStorageIdentifierType.olIdentifyBySubject).UserProperties.Find("JiraPassword").Value);
            // A successful save closes and disposes the dialog.
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void AdvancedSettingsOpenConnectionSettingsWhenTheLoginFails()
        {
            Settings.setJiraUrl("");
            ConfigAdvanced dialog = null;
            // With no URL, the login inside the constructor fails, the connection dialog opens and
            // is closed by ClosingWindows, and the advanced dialog disposes itself.
            Assert.Equal(new[] { "JIRA Connection Settings: ConfigLogin" }, ClosingWindows(() => dialog = new ConfigAdvanced()));
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void AdvancedSettingsShowAndSaveEverySetting()
        {
            Settings.setProjectMapping("*@customer.example|SUP");
            Settings.setUseDefaultIssueType(true);
            Settings.setDefaultIssueType("Task");
            Settings.setAddMailAsAttachmentMailFormat("MIME (.eml)");
            Settings.setJEMHDefaultProfileId("2");
            var dialog = new ConfigAdvanced();
            dialog.Show();
            ComboBox issueTypes = Field<ComboBox>(dialog, "comboBoxAllIssueTypes");
            // The first entry is a prompt item, followed by the issue types the server returns.
            Assert.Equal(new[] { "Please select a default issuetype", "Bug", "Task", "Sub-task", "Story" }, issueTypes.Items.Cast<IssueType>().Select(t => t.Name));
            // Because useDefaultIssueType is on, "Task" is selected and the combo box is enabled;
            // save starts disabled.
            Assert.Equal(new object[] { "*@customer.example|SUP", "Task", true, "MIME (.eml)", 6, false },
                new object[] { Field<TextBox>(dialog, "textBoxProjectMapping").Text, issueTypes.Text, issueTypes.Enabled,
                    Field<ComboBox>(dialog, "comboBoxMailAsAttachmentMailFormat").Text, Field<ComboBox>(dialog, "comboBoxMailAsAttachmentMailFormat").Items.Count,
                    Field<Button>(dialog, "buttonSave").Enabled });

            // Checking the box loads the profiles, shown as "name (ID: n)", and preselects the one
            // matching the stored default id "2".
            Field<CheckBox>(dialog, "checkBoxAcivateJEMH").Checked = true;
            ListBox profiles = Field<ListBox>(dialog, "listBoxJEMHProfiles");
            Assert.Equal(new[] { "Support mails (ID: 1)", "Development mails (ID: 2)" }, profiles.Items.Cast<object>().Select(p => p.ToString()));
            Assert.Equal("2", ((JEMHProfile)profiles.SelectedItem).Id);

            // Index 0 is "Outlook MAPI (.msg)", as the saved value asserted below shows.
            Field<ComboBox>(dialog, "comboBoxMailAsAttachmentMailFormat").SelectedIndex = 0;
            Field<CheckBox>(dialog, "checkBoxAddMailAsAttachment").Checked = true;
            Field<RadioButton>(dialog, "radioButtonCommentCustomPattern").Checked = true;
            Field<TextBox>(dialog, "textBoxCommentCustomPattern").Text = "[A-Z]{2}";
            // With nothing selected, the saved default profile id is expected to be empty.
            profiles.ClearSelected();
            Field<Button>(dialog, "buttonSave").PerformClick();
            Assert.Equal(new object[] { true, "Outlook MAPI (.msg)", true, "[A-Z]{2}", true, "", "Task" },
                new object[] { Settings.isAddMailAsAttachment(), Settings.getAddMailAsAttachmentMailFormat(), Settings.isUseCustomIssueKeyPattern(),
                    Settings.getCustomIssueKeyPattern(), Settings.isJEMHActivated(), Settings.getJEMHDefaultProfileId(), Settings.getDefaultIssueType() });

            // the add-in's folder is the base of the domain Outlook loads it in; here the test host's is
            NLog.LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ConfigAdvanced).Assembly.Location), "NLog.config"));
            // getLogFile is private; it reads the file target from the NLog configuration loaded
            // just above.
            string logFile = (string)typeof(ConfigAdvanced).GetMethod("getLogFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, null);
            Assert.EndsWith("Outlook2Jira/outlook2jira.log", logFile);

            // Show log file names the file and opens it in the editor (stubs/notepad here)
            bool created = !File.Exists(logFile);
            Directory.CreateDirectory(Path.GetDirectoryName(logFile));
            File.AppendAllText(logFile, "");
            string path = Environment.GetEnvironmentVariable("PATH");
            // The stubs/notepad folder, five levels up from the test assembly, goes first on PATH
            // so the editor launch resolves there.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ConfigAdvanced).Assembly.Location), "../../../../../stubs/notepad")) + Path.PathSeparator + path);
            try
            {
                // One window is expected, with an empty caption and the log path as its text.
                Assert.Equal(new[] { ": " + logFile }, ClosingWindows(() => Field<Button>(dialog, "buttonShowLogfile").PerformClick()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                if (created)
                    File.Delete(logFile);
            }
        }

        [Fact]
        public void CustomIssueKeyPatternTestAnswersMatchNoMatchOrRegexError()
        {
            var dialog = new ConfigAdvanced();
            dialog.Show();
            // Switches to the second tab before using the pattern controls.
            Field<TabControl>(dialog, "tabControlAdvancedConfig").SelectedIndex = 1;
            Field<RadioButton>(dialog, "radioButtonCommentCustomPattern").Checked = true;
            TextBox pattern = Field<TextBox>(dialog, "textBoxCommentCustomPattern");
            Field<TextBox>(dialog, "textBoxTestRegex").Text = "RE: ab1-42 broken";
            var answers = new List<string>();
            // Three patterns cover a match, no match, and invalid regex syntax ("ab[" leaves a
            // bracket open).
            foreach (string p in new[] { "ab[0-9]", "XY", "ab[" })
            {
                pattern.Text = p;
                answers.AddRange(ClosingWindows(() => Field<Button>(dialog, "buttonTestRegex").PerformClick()));
            }
            Assert.Equal("You reached the end of the test input without group containing project key.: Test input matches regular expression. ab1-42", answers[0]);
            Assert.Equal("You reached the end of the test input without group containing project key.: Test input does not match regular expression.", answers[1]);
            Assert.StartsWith("Error: Regex syntax is not valid.", answers[2]);

            // Saving with the invalid pattern still entered raises one window and keeps the dialog
            // open, and the stored pattern stays empty.
            Assert.Single(ClosingWindows(() => Field<Button>(dialog, "buttonSave").PerformClick()));
            Assert.False(dialog.IsDisposed);
            Assert.Equal("", Settings.getCustomIssueKeyPattern());
        }
    }
}
