/*
 * Drives AddCommentDialog against the test JIRA server, seeded with SUP-1 and SUP-2 in project
 * 10000 and DEV-1 in project 10001; SUP-2 mentions a printer only in a comment. One test adds a
 * comment from a mail and checks the comment text, the attached image and the confirmation. The
 * other steps through the search options, the status filter and the issue key lookup, including
 * server failures.
 */
using System.Linq;
using System.Windows.Forms;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    public class AddCommentTests : Harness
    {
        public AddCommentTests()
        {
            // Keys follow creation order within each project: the two issues in 10000 become SUP-1
            // and SUP-2, and the one in 10001 becomes DEV-1.
            IJiraRemoteClient client = new JiraRestClient();
            client.CreateIssue("10000", "1", new Fields { Summary = "Printer on floor 3", Description = "Blank pages after the toner change" });
            client.CreateIssue("10000", "1", new Fields { Summary = "Network down" });
            client.CreateIssue("10001", "1", new Fields { Summary = "Printer driver crashes" });
            client.AddComment("SUP-2", "the printer switch is dead");
        }

        [Fact]
        public void CommentsTheMailOnTheIssueItsSubjectNames()
        {
            Settings.setPreselectAttachments(true);
            Settings.setPreselectAttachmentsImages(true);
            var dialog = new AddCommentDialog(Mail(2));
            dialog.Show();
            Assert.Equal(new[] { "Add Comment (JIRA global search) (<-->)", "Support (SUP)", "Development (DEV)" },
                Field<ComboBox>(dialog, "comboBoxSelectProject").Items.Cast<Project>().Select(p => p.Display));
            Assert.Equal(new[] { "Open", "In Progress", "Closed" }, Field<ListBox>(dialog, "listBoxStatus").Items.Cast<Status>().Select(s => s.Name));
            // The subject of mail 2 names SUP-1, so the key field and the issue list are already
            // filled with it when the dialog opens.
            Assert.Equal("SUP-1", Field<TextBox>(dialog, "textBoxIssueKey").Text);
            Assert.Equal(new[] { "Printer on floor 3 (SUP-1)" }, Field<ListBox>(dialog, "listBoxIssues").Items.Cast<JiraIssue>().Select(i => i.Display));
            Assert.True(Field<Button>(dialog, "buttonAddComment").Enabled);

            Field<Button>(dialog, "buttonAddComment").PerformClick();
            var issue = Server.Issues[0];
            // With image preselection on, the photo is uploaded, and the comment ends with an
            // "Attached images:" block that references it in JIRA markup as !photo.jpg!.
            Assert.Equal("It still prints blank pages, see the photo." + System.Environment.NewLine + "Attached images:" + System.Environment.NewLine + System.Environment.NewLine + "!photo.jpg!",
                issue.Comments.Single().Trim());
            Assert.Equal("photo.jpg", issue.Attachments.Single().FileName);
            var confirmation = Application.OpenForms.OfType<O2JMessageBox>().Single();
            Assert.Equal(new[] { "Comment Added", Server.Url + "/browse/SUP-1" }, new[] { confirmation.Text, Field<LinkLabel>(confirmation, "linkLabelUrl").Text });
            Assert.True(dialog.IsDisposed);

            dialog = new AddCommentDialog(Mail(2));
            dialog.Show();
            // The dialog still lists SUP-1, but the server no longer has it, so the click fails;
            // ClosingWindows captures and closes the modal error window.
            Server.Issues.Clear();
            Assert.StartsWith("Error: Error occurred while adding comment.", ClosingWindows(() => Field<Button>(dialog, "buttonAddComment").PerformClick()).Single());
        }

        [Fact]
        public void SearchFollowsProjectFieldsAndStatusesAndTheIssueKeyButton()
        {
            var dialog = new AddCommentDialog(Mail(0));
            dialog.Show();
            ListBox issues = Field<ListBox>(dialog, "listBoxIssues");
            TextBox pattern = Field<TextBox>(dialog, "textBoxSearchPattern");
            // Lists the found keys and appends "+" when the Add Comment button is enabled.
            string Found() => string.Join(",", issues.Items.Cast<JiraIssue>().Select(i => i.Key)) + (Field<Button>(dialog, "buttonAddComment").Enabled ? "+" : "");
            Assert.Equal("", Found());

            pattern.Text = "print";
            // With no project selected, all projects are searched: "print" matches the summaries
            // of SUP-1 and DEV-1, but not SUP-2's "Network down".
            Assert.Equal("DEV-1,SUP-1+", Found());
            Field<ComboBox>(dialog, "comboBoxSelectProject").SelectedIndex = 1;
            Assert.Equal("SUP-1+", Found());
            Field<CheckBox>(dialog, "checkBoxComment").Checked = true;
            pattern.Text = "printer";
            // Once comments are searched too, SUP-2 is found through its comment alone.
            Assert.Equal("SUP-2,SUP-1+", Found());
            Field<CheckBox>(dialog, "checkBoxSummary").Checked = false;
            Field<CheckBox>(dialog, "checkBoxComment").Checked = false;
            Field<CheckBox>(dialog, "checkBoxDescription").Checked = true;
            pattern.Text = "toner";
            Assert.Equal("SUP-1+", Found());
            Field<ListBox>(dialog, "listBoxStatus").SetSelected(2, true);
            // Selecting Closed in the status list leaves no match, and an empty pattern also shows
            // nothing and disables the button.
            Assert.Equal("", Found());
            pattern.Text = "";
            Assert.Equal("", Found());

            Field<TextBox>(dialog, "textBoxIssueKey").Text = "DEV-1";
            Field<Button>(dialog, "buttonIssueKey").PerformClick();
            // The key button lists DEV-1 even though the Support project is still selected.
            Assert.Equal("DEV-1+", Found());
            Server.Issues.RemoveAll(i => i.Key == "DEV-1");
            Assert.Equal(new[] { "Error: No issue found with the key DEV-1." }, ClosingWindows(() => Field<Button>(dialog, "buttonIssueKey").PerformClick()));
            Assert.Equal("", Found());
            Server.Dispose();
            // Once the server is gone, the lookup shows a search failure window instead of
            // throwing.
            Assert.StartsWith("Error: Searching issues failed", ClosingWindows(() => Field<Button>(dialog, "buttonIssueKey").PerformClick()).Single());
        }
    }
}
