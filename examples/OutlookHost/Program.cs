// Does Outlook's part for the add-in, and no more: loads the .eml files named on the command line into the
// Outlook stand-in's Inbox, loads Outlook2Jira as Outlook 2013 would, and shows the mails with the add-in's ribbon buttons.
using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using outlook2jira;

namespace OutlookHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var outlook = new ApplicationClass();
            var mails = new ListBox { Dock = DockStyle.Fill };
            // Items keep the order of args, and each click passes the list's selected indices on
            // as outlook.Selected, so the list must not be sorted or reordered.
            foreach (string eml in args)
                mails.Items.Add(outlook.LoadMail(eml));

            var addin = new Outlook2Jira();
            // Passes 15 as HostMajorVersion; Connect also raises the module's AddinInitialize
            // before any ribbon control is read below.
            addin.Connect(outlook, 15);

            var ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // Only buttons sitting in a group inside a tab are found; controls placed elsewhere in
            // the container get no host button.
            var buttons = addin.GetContainer().Components.OfType<ADXRibbonTab>().SelectMany(tab => tab.Controls).SelectMany(group => group.Controls).OfType<ADXRibbonButton>();
            // Raises each button's PropertyChanging for visibility so the add-in's handler can set
            // Visible, then copies the result onto the host button; it runs once at start and
            // again after every click.
            Action askVisibility = () =>
            {
                foreach (Button button in ribbon.Controls)
                {
                    var control = (ADXRibbonButton)button.Tag;
                    control.AskPropertyChanging(ADXRibbonControlPropertyType.rcpVisible);
                    button.Visible = control.Visible;
                }
            };
            foreach (ADXRibbonButton control in buttons)
            {
                var button = new Button { Text = control.Caption, Tag = control, AutoSize = true };
                button.Click += (sender, e) =>
                {
                    // The selection is rebuilt on each click from the list items highlighted at
                    // that moment.
                    outlook.Selected.Clear();
                    outlook.Selected.AddRange(mails.SelectedIndices.Cast<int>());
                    control.DoClick(outlook.ActiveExplorer());
                    askVisibility();
                };
                ribbon.Controls.Add(button);
            }
            askVisibility();

            var window = new Form { Text = "Outlook - Inbox", Width = 800, Height = 400 };
            window.Controls.Add(mails);
            // Added last, the ribbon is docked before the Fill list, so the list fills only the
            // space left below it.
            window.Controls.Add(ribbon);
            Application.Run(window);
        }
    }
}
