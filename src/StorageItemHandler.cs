/*
 * Keeps the add-in's settings as text user properties on one hidden storage item in the Outlook
 * Inbox, shared through a single static instance. initializeProperties binds that item and must
 * run before any setter or saveStorageItem; the getters also work on an unbound item and then
 * return empty values. Booleans round-trip through their text form and strings are stored as
 * given. The JIRA password is stored DPAPI-encrypted and Base64-encoded.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Office.Interop.Outlook;

namespace outlook2jira
{
    /// <summary>
    /// Holds the add-in's settings as user properties of a storage item in the Outlook Inbox.
    /// A setting never set reads as "" or false.
    /// </summary>
    public class StorageItemHandler
    {
        /// <summary>
        /// GetStorage finds the item by this exact subject, so changing the text would leave
        /// settings saved under the old subject unreachable.
        /// </summary>
        private const string STORAGE_ITEM_SUBJECT = "Outlook2Jira Settings";
        /// <summary>
        /// Created once, when the type initializes; every caller shares it and the item it holds,
        /// so a later initializeProperties call rebinds all of them.
        /// </summary>
        private static readonly StorageItemHandler instance = new StorageItemHandler();
        /// <summary>
        /// Null until initializeProperties runs.
        /// </summary>
        private StorageItem storageItem;

        public static StorageItemHandler Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Opens the add-in's storage item in the Inbox of the given Outlook application.
        /// </summary>
        public void initializeProperties(_Application application)
        {
            MAPIFolder inbox = application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            // olIdentifyBySubject returns the Inbox's storage item with this subject, or a new one
            // if none exists yet, so the first run starts with no settings.
            storageItem = inbox.GetStorage(STORAGE_ITEM_SUBJECT, OlStorageIdentifierType.olIdentifyBySubject);
        }

        public void saveStorageItem()
        {
            // Writes the item with StorageItem.Save; this needs a prior initializeProperties call.
            storageItem.Save();
        }

        private string getProperty(string name)
        {
            // An unbound item and a property that was never set both give "" here, and the boolean
            // getters read that as false.
            UserProperty property = storageItem == null ? null : storageItem.UserProperties.Find(name);
            return property == null || property.Value == null ? "" : property.Value.ToString();
        }

        private void setProperty(string name, string value)
        {
            // The property is created as text on first use, so every setting, boolean or not, is
            // stored as a string. This throws if initializeProperties has not run, because
            // storageItem is used without a null check.
            UserProperty property = storageItem.UserProperties.Find(name) ?? storageItem.UserProperties.Add(name, OlUserPropertyType.olText);
            // A null value is stored as "", which reads back the same as a setting that was never
            // set.
            property.Value = value ?? "";
        }

        /// <summary>
        /// Booleans are written with bool.ToString, giving "True" or "False", and read by an exact,
        /// case-sensitive comparison with "True". A stored "true" or "yes" therefore reads as
        /// false.
        /// </summary>
        public bool isLogging() { return getProperty("Logging") == bool.TrueString; }
        public void setLogging(bool value) { setProperty("Logging", value.ToString()); }
        public bool isDebug() { return getProperty("Debug") == bool.TrueString; }
        public void setDebug(bool value) { setProperty("Debug", value.ToString()); }
        public bool isJEMHActivated() { return getProperty("JEMHActivated") == bool.TrueString; }
        public void setJEMHActivated(bool value) { setProperty("JEMHActivated", value.ToString()); }
        public bool isUseThumbnailAttribute() { return getProperty("UseThumbnailAttribute") == bool.TrueString; }
        public void setUseThumbnailAttribute(bool value) { setProperty("UseThumbnailAttribute", value.ToString()); }
        public bool isUseCustomIssueKeyPattern() { return getProperty("UseCustomIssueKeyPattern") == bool.TrueString; }
        public void setUseCustomIssueKeyPattern(bool value) { setProperty("UseCustomIssueKeyPattern", value.ToString()); }
        public bool isUseDefaultIssueKeyPattern() { return getProperty("UseDefaultIssueKeyPattern") == bool.TrueString; }
        public void setUseDefaultIssueKeyPattern(bool value) { setProperty("UseDefaultIssueKeyPattern", value.ToString()); }
        public bool isPreselectAttachments() { return getProperty("PreselectAttachments") == bool.TrueString; }
        public void setPreselectAttachments(bool value) { setProperty("PreselectAttachments", value.ToString()); }
        public bool isPreselectAttachmentsImages() { return getProperty("PreselectAttachmentsImages") == bool.TrueString; }
        public void setPreselectAttachmentsImages(bool value) { setProperty("PreselectAttachmentsImages", value.ToString()); }
        public bool isPreselectAttachmentsAllOther() { return getProperty("PreselectAttachmentsAllOther") == bool.TrueString; }
        public void setPreselectAttachmentsAllOther(bool value) { setProperty("PreselectAttachmentsAllOther", value.ToString()); }
        public bool isAssignToUser() { return getProperty("AssignToUser") == bool.TrueString; }
        public void setAssignToUser(bool value) { setProperty("AssignToUser", value.ToString()); }
        public bool isHeaderInformation() { return getProperty("HeaderInformation") == bool.TrueString; }
        public void setHeaderInformation(bool value) { setProperty("HeaderInformation", value.ToString()); }
        public bool isDisplayEmbeddedBrowser() { return getProperty("DisplayEmbeddedBrowser") == bool.TrueString; }
        public void setDisplayEmbeddedBrowser(bool value) { setProperty("DisplayEmbeddedBrowser", value.ToString()); }
        public bool isAddMailAsAttachment() { return getProperty("AddMailAsAttachment") == bool.TrueString; }
        public void setAddMailAsAttachment(bool value) { setProperty("AddMailAsAttachment", value.ToString()); }
        public bool isAddTimestampToAttachmentFilename() { return getProperty("AddTimestampToAttachmentFilename") == bool.TrueString; }
        public void setAddTimestampToAttachmentFilename(bool value) { setProperty("AddTimestampToAttachmentFilename", value.ToString()); }
        public bool isUseDefaultIssueType() { return getProperty("UseDefaultIssueType") == bool.TrueString; }
        public void setUseDefaultIssueType(bool value) { setProperty("UseDefaultIssueType", value.ToString()); }
        public bool isDisplayConfirmation() { return getProperty("DisplayConfirmation") == bool.TrueString; }
        public void setDisplayConfirmation(bool value) { setProperty("DisplayConfirmation", value.ToString()); }
        public bool isDisplayConfirmationComment() { return getProperty("DisplayConfirmationComment") == bool.TrueString; }
        public void setDisplayConfirmationComment(bool value) { setProperty("DisplayConfirmationComment", value.ToString()); }
        public string getJEMHDefaultProfileId() { return getProperty("JEMHDefaultProfileId"); }
        public void setJEMHDefaultProfileId(string value) { setProperty("JEMHDefaultProfileId", value); }
        public string getJiraUrl() { return getProperty("JiraUrl"); }
        public void setJiraUrl(string value) { setProperty("JiraUrl", value); }
        public string getJiraUsername() { return getProperty("JiraUsername"); }
        public void setJiraUsername(string value) { setProperty("JiraUsername", value); }
        // the password is kept encrypted for the Windows user (DPAPI), never as plain text in the mailbox
        public string getJiraPassword() { string value = getProperty("JiraPassword"); return value == "" ? "" : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser)); }
        /// <summary>
        /// Null is encrypted as an empty password. With CurrentUser scope, only the same Windows
        /// user can decrypt the value; for any other user, the Unprotect call in getJiraPassword
        /// throws. No extra entropy is passed, so Protect and Unprotect must both keep using null.
        /// </summary>
        public void setJiraPassword(string value) { setProperty("JiraPassword", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value ?? ""), null, DataProtectionScope.CurrentUser))); }
        public string getProjectMapping() { return getProperty("ProjectMapping"); }
        public void setProjectMapping(string value) { setProperty("ProjectMapping", value); }
        /// <summary>
        /// Stored verbatim; the tests write labels such as "MIME (.eml)", "Text (.txt)" and "HTML
        /// (.html)".
        /// </summary>
        public string getAddMailAsAttachmentMailFormat() { return getProperty("AddMailAsAttachmentMailFormat"); }
        public void setAddMailAsAttachmentMailFormat(string value) { setProperty("AddMailAsAttachmentMailFormat", value); }
        public string getCustomIssueKeyPattern() { return getProperty("CustomIssueKeyPattern"); }
        public void setCustomIssueKeyPattern(string value) { setProperty("CustomIssueKeyPattern", value); }
        public string getDefaultIssueType() { return getProperty("DefaultIssueType"); }
        public void setDefaultIssueType(string value) { setProperty("DefaultIssueType", value); }
    }
}
