/*
 * Drives the add-in module against the harness's Outlook object. Each test gets a freshly
 * connected module, finds ribbon buttons by caption, and either asks them to refresh visibility or
 * clicks them. The windows the click raises are collected by ClosingWindows as "caption: text"
 * strings and then compared.
 */
using System.Collections.Generic;
using System.Linq;
using AddinExpress.MSO;
using Xunit;

namespace outlook2jira.Tests
{
    /// <summary>The add-in module driven as the host example drives it.</summary>
    public class Outlook2JiraTests : Harness
    {
        private readonly Outlook2Jira addin = new Outlook2Jira();

        public Outlook2JiraTests()
        {
            // xUnit builds a new instance per test, so every test starts with its own connected
            // module.
            addin.Connect(Outlook, 15);
        }

        private List<ADXRibbonButton> Buttons(string caption)
        {
            // The same caption can sit on more than one ribbon, so every match is returned and
            // callers pick by index.
            return addin.GetContainer().Components.OfType<ADXRibbonButton>().Where(b => b.Caption == caption).ToList();
        }

        [Fact]
        public void ForwardButtonsShowOnlyWhileJemhIsActivated()
        {
            List<ADXRibbonButton> forward = Buttons("Forward to JEMH");
            Assert.Equal(2, forward.Count);
            // Asking for rcpVisible makes each button recompute its visibility; with JEMH off by
            // default, both are expected hidden.
            forward.ForEach(b => b.AskPropertyChanging(ADXRibbonControlPropertyType.rcpVisible));
            Assert.All(forward, b => Assert.False(b.Visible));

            Settings.setJEMHActivated(true);
            forward.ForEach(b => b.AskPropertyChanging(ADXRibbonControlPropertyType.rcpVisible));
            Assert.All(forward, b => Assert.True(b.Visible));
        }

        [Fact]
        public void CreateIssueOnAMailEndsInTheLicenceMessage()
        {
            // Putting an item into the explorer's selection gives the create command a mail to act
            // on; with no licence the only result expected is the licence window.
            Outlook.Selected.Add(0);
            List<string> windows = ClosingWindows(() => Buttons("Create JIRA Issue")[0].DoClick(Outlook.ActiveExplorer()));
            Assert.Equal(new[] { "License Status: Outlook 2 JIRA License is invalid. No valid Outlook 2 JIRA licence is installed." }, windows);
        }

        [Fact]
        public void AboutShowsItsWindow()
        {
            List<string> windows = ClosingWindows(() => Buttons("About")[0].DoClick(Outlook.ActiveExplorer()));
            Assert.Equal(new[] { "About Outlook 2 JIRA...: AboutO2J" }, windows);
        }
    }
}
