/*
 * Checks CreateIssueDialog and O2JUtils against the test JIRA server. It covers creating an issue
 * from a mail with a mapped project, a default type, assignment and attachments; building the
 * description of an HTML mail; attachment preselection; and attaching the mail itself in each
 * stored format. Settings are written through StorageItemHandler before the dialog or utility
 * reads them.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MimeKit;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    public class CreateIssueTests : Harness
    {
        [Fact]
        public void CreatesTheIssueWithAttachmentsAndTheMail()
        {
            Settings.setProjectMapping("*@example.com|SUP");
            Settings.setUseDefaultIssueType(true);
            Settings.setDefaultIssueType("Task");
            Settings.setAssignToUser(true);
            Settings.setAddMailAsAttachment(true);
            Settings.setPreselectAttachments(true);
            Settings.setPreselectAttachmentsAllOther(true);
            var dialog = new CreateIssueDialog(Mail(1));
            dialog.Show();
            ComboBox types = Field<ComboBox>(dialog, "comboBoxSelectIssueType");
            Assert.Equal(new object[] { "10000", "Bug|Task", "Task", "PROJ-12 Printer is broken" },
                new object[] { Field<ComboBox>(dialog, "comboBoxSelectProject").SelectedValue, string.Join("|", types.Items.Cast<IssueType>().Select(t => t.Name)),
                    types.Text, Field<TextBox>(dialog, "textBoxSubject").Text });
            CheckedListBox attachments = Field<CheckedListBox>(dialog, "checkedListBoxAttachments");
            Assert.Equal(new[] { "shot.png", "notes.txt" }, attachments.Items.Cast<string>());
            // Only notes.txt is checked: non-image files are preselected, but images are not,
            // because their own switch is off.
            Assert.Equal(new[] { "notes.txt" }, attachments.CheckedItems.Cast<string>());

            // No modal window may open during creation; the confirmation that follows is not
            // modal, so ClosingWindows returns nothing and the confirmation stays in OpenForms.
            Assert.Empty(ClosingWindows(() => Field<Button>(dialog, "buttonCreateIssue").PerformClick()));

            var issue = Server.Issues.Single();
            // Issue type id 3 is Task, the stored default, and AssignToUser assigns the issue to
            // the logged-in admin.
            Assert.Equal(new object[] { "SUP-1", "3", "PROJ-12 Printer is broken", "admin" }, new object[] { issue.Key, issue.IssueTypeId, issue.Summary, issue.Assignee });
            Assert.Contains("Hello", issue.Description);
            Assert.Equal("notes.txt", issue.Attachments[0].FileName);
            Assert.Equal("some notes", Encoding.UTF8.GetString(issue.Attachments[0].Content).Trim());
            // With no mail format stored, the mail itself is attached under a .msg name that ends
            // with the sender's address.
            Assert.EndsWith("_alice@example.com.msg", issue.Attachments[1].FileName);
            var confirmation = Application.OpenForms.OfType<O2JMessageBox>().Single();
            Assert.Equal(new[] { "Issue created", Server.Url + "/browse/SUP-1" }, new[] { confirmation.Text, Field<LinkLabel>(confirmation, "linkLabelUrl").Text });
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void DescriptionOfAnHtmlMailMarksUpItsInlineImageAndFollowsTheHeaderBox()
        {
            Settings.setUseThumbnailAttribute(true);
            var dialog = new CreateIssueDialog(Mail(1));
            TextBox description = Field<TextBox>(dialog, "textBoxDescription");
            // The inline image in the HTML body becomes JIRA markup for the attached file, with
            // |thumbnail added because UseThumbnailAttribute is set.
            Assert.Equal("Hello !shot.png|thumbnail!", description.Text);

            Field<CheckBox>(dialog, "checkBoxAddHeaderInformation").Checked = true;
            // Checking the header box puts Date, Subject, From, To and CC lines, padded to one
            // column, in front of the body, followed by a "--" line and a blank line.
            string[] header = description.Text.Split(new[] { "\r\n" }, System.StringSplitOptions.None);
            Assert.StartsWith("Date:     ", header[0]);
            Assert.Equal(new[] { "Subject: PROJ-12 Printer is broken", "From:     Alice Example (alice@example.com)", "To:       Bob (Bob)", "CC:       carol@example.org" }, header.Skip(1).Take(4));
            Assert.EndsWith("--\r\n\r\nHello !shot.png|thumbnail!", description.Text);

            // an attachment without a content id before the inline image
            Outlook.LoadMail(Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "data", "attachment-before-inline-image.eml"));
            // Mail(3) is the mail just loaded, after the three the harness loads; its image must
            // still be found even though an attachment without a content id comes before it.
            Assert.Equal("See the logo !logo.png|thumbnail!", Field<TextBox>(new CreateIssueDialog(Mail(3)), "textBoxDescription").Text);
        }

        [Fact]
        public void AttachmentsArePreselectedAsTheSettingsSay()
        {
            var utils = new O2JUtils();
            // Joins the names preselected from a.PNG and b.pdf, so each step shows which switches
            // select which files.
            string Preselected() => string.Join(",", new[] { "a.PNG", "b.pdf" }.Where(f => utils.preselectAttachment(f) == CheckState.Checked));
            Settings.setPreselectAttachmentsImages(true);
            Settings.setPreselectAttachmentsAllOther(true);
            Assert.Equal("", Preselected());
            Settings.setPreselectAttachments(true);
            // Nothing is preselected until the master switch is on. The image check ignores case,
            // so a.PNG counts as an image.
            Assert.Equal("a.PNG,b.pdf", Preselected());
            Settings.setPreselectAttachmentsAllOther(false);
            Assert.Equal("a.PNG", Preselected());
            Settings.setPreselectAttachmentsImages(false);
            Settings.setPreselectAttachmentsAllOther(true);
            Assert.Equal("b.pdf", Preselected());
        }

        [Fact]
        public void MailIsAttachedUnderItsDateAndSenderInTheStoredFormat()
        {
            new JiraRestClient().CreateIssue("10000", "1", new Fields { Summary = "Mail formats" });
            var utils = new O2JUtils();
            foreach (string format in new[] { "MIME (.eml)", "Text (.txt)", "HTML (.html)" })
            {
                Settings.setAddMailAsAttachmentMailFormat(format);
                utils.AddMailAsAttachment("SUP-1", Mail(1));
            }
            var files = Server.Issues.Single().Attachments;
            // Each file is named with the received time as yyyy-MM-dd_HHmm, then an underscore and
            // the sender address, then the format's extension.
            string date = Mail(1).ReceivedTime.ToString("yyyy-MM-dd_HHmm");
            Assert.Equal(new[] { ".eml", ".txt", ".html" }.Select(e => date + "_alice@example.com" + e), files.Select(f => f.FileName));
            MimeMessage eml = MimeMessage.Load(new MemoryStream(files[0].Content));
            Assert.Equal(new[] { "PROJ-12 Printer is broken", "alice@example.com", "bob@example.org", "shot.png,notes.txt" },
                new[] { eml.Subject, eml.From.Mailboxes.Select(m => m.Address).Distinct().Single(), eml.To.Mailboxes.Select(m => m.Address).Distinct().Single(), string.Join(",", eml.Attachments.Select(a => a.ContentDisposition.FileName)) });
            Assert.Equal("Hello", Encoding.UTF8.GetString(files[1].Content).Trim());
            // The HTML copy keeps the inline image's cid reference rather than a file name.
            Assert.Contains("<img src=\"cid:img1@x\"", Encoding.UTF8.GetString(files[2].Content));
        }
    }
}
