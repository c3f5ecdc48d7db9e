/*
 * Checks forwardMailToJEMH and SelectJEMHProfile against the test server's JEMH handling. The
 * cases are a delivered mail creating an issue, a mail that names an existing issue being
 * commented there, an unknown profile id, and choosing a profile in the dialog. Each outcome is
 * read from the single open O2JMessageBox.
 */
using System.Linq;
using System.Windows.Forms;
using outlook2jira.RemoteClient;
using Xunit;

namespace outlook2jira.Tests
{
    public class ForwardToJemhTests : Harness
    {
        private O2JMessageBox Answer()
        {
            // Single throws when no message box, or more than one, is open, so each test expects
            // exactly one answer.
            return Application.OpenForms.OfType<O2JMessageBox>().Single();
        }

        [Fact]
        public void ForwardedMailCreatesAnIssueWithItsHeadersRecipientsAndAttachments()
        {
            new O2JUtils().forwardMailToJEMH(Mail(1), "1");
            // The server records each mail it receives; the forwarded mail keeps the original
            // X-Mailer header, sender, recipients and attachments.
            var mail = Server.Delivered.Single();
            Assert.Equal(new[] { "Test Mailer", "alice@example.com", "bob@example.org", "carol@example.org", "shot.png,notes.txt" },
                new[] { mail.Headers["X-Mailer"], mail.From.Mailboxes.First().Address, mail.To.Mailboxes.First().Address, mail.Cc.Mailboxes.First().Address,
                    string.Join(",", mail.Attachments.Select(a => a.ContentDisposition.FileName)) });
            Assert.Equal(new[] { "SUP-1", "PROJ-12 Printer is broken" }, new[] { Server.Issues.Single().Key, Server.Issues.Single().Summary });
            Assert.Equal(new[] { "Issue created", "JEMH created issue", Server.Url + "/browse/SUP-1" },
                new[] { Answer().Text, Field<Label>(Answer(), "labelMessage").Text, Field<LinkLabel>(Answer(), "linkLabelUrl").Text });
        }

        [Fact]
        public void MailWhoseSubjectNamesAnIssueIsCommentedOnIt()
        {
            new JiraRestClient().CreateIssue("10000", "1", new Fields { Summary = "Printer on floor 3" });
            // Delivered with profile 2, this mail's subject names SUP-1, so its text becomes a
            // comment there and no second issue is created.
            new O2JUtils().forwardMailToJEMH(Mail(2), "2");
            Assert.Equal("It still prints blank pages, see the photo.", Server.Issues.Single().Comments.Single().Trim());
            Assert.Equal(new[] { "Issue commented", Server.Url + "/browse/SUP-1" }, new[] { Answer().Text, Field<LinkLabel>(Answer(), "linkLabelUrl").Text });
        }

        [Fact]
        public void UnknownProfileShowsWhyTheDeliveryFailed()
        {
            new O2JUtils().forwardMailToJEMH(Mail(0), "9");
            Assert.Empty(Server.Issues);
            string nl = System.Environment.NewLine;
            // The failure text lists the known profile ids, 1 and 2, and the issue link is hidden.
            Assert.Equal(new[] { "Information", "JEMH delivery failed" + nl + "There is no JEMH profile with id '9'." + nl + "Use one of the profiles 1, 2." + nl },
                new[] { Answer().Text, Field<Label>(Answer(), "labelMessage").Text });
            Assert.False(Field<LinkLabel>(Answer(), "linkLabelUrl").Visible);
        }

        [Fact]
        public void SelectedProfileIsAskedForStoredAsDefaultAndUsed()
        {
            var dialog = new SelectJEMHProfile(Mail(0));
            dialog.Show();
            Assert.Equal(new[] { "Support mails (ID: 1)", "Development mails (ID: 2)" }, dialog.jemhProfiles.Select(p => p.ToString()));
            // Clicking Next with no profile selected only shows this prompt.
            Assert.Equal(new[] { "JEMH: Select a profile from the dropdown menu to activate profile-based delivery." },
                ClosingWindows(() => Field<Button>(dialog, "buttonNext").PerformClick()));

            Field<ListBox>(dialog, "listBoxJEMHProfiles").SelectedIndex = 1;
            Field<CheckBox>(dialog, "checkBoxSetProfileAsDefault").Checked = true;
            Field<Button>(dialog, "buttonNext").PerformClick();
            // The chosen profile's id is stored as the default, and delivering with it creates
            // DEV-1 from the plain mail before the dialog closes.
            Assert.Equal("2", Settings.getJEMHDefaultProfileId());
            Assert.Equal(new[] { "DEV-1", "Cannot log in" }, new[] { Server.Issues.Single().Key, Server.Issues.Single().Summary });
            Assert.True(dialog.IsDisposed);
        }
    }
}
