/*
 * Turns an Outlook mail item into material for Jira issues: a wiki-markup description, a MIME
 * copy, uploaded attachments and a saved copy of the whole mail. It also picks a project or an
 * issue key from the sender or the subject. Description text flows from generateDescription
 * through renderInlineImagesAsMarkup, StripHTML and removeUnwantedWikiSyntax. Uploads use
 * getAttachmentNameWithSuffix, so image markup and uploaded file names agree. Addresses are
 * resolved by GetSMTPAddressByMailAccountType, which for EX entries on older hosts falls back to
 * raw MAPI calls declared at the end. Settings come from the shared StorageItemHandler instance,
 * and COM objects are released with Marshal.ReleaseComObject once used.
 */
namespace outlook2jira
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Outlook;
    using outlook2jira.RemoteClient;
    using Attachment = Microsoft.Office.Interop.Outlook.Attachment;
    using Exception = System.Exception;

    /// <summary>
    /// Each instance reads the logging flag once, in its constructor. Other settings, such as the
    /// thumbnail attribute or the preselect flags, are read again on every call, so changes to
    /// those apply at once, while a logging change only affects instances created afterwards.
    /// </summary>
    public class O2JUtils
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Default project-key part of an issue key: one to fifteen capital letters.
        /// GetIssueKeyFromSubject appends "-\d+" to it, so "ABC-123" matches while "abc-123" does
        /// not.
        /// </summary>
        private const string JIRA_ISSUE_KEY_PATTERN      = "[A-Z]{1,15}";
        private const string WIKI_MARKUP_THUMBNAIL_ATTRIBUTE = "|thumbnail";
        /// <summary>
        /// Lower-case extensions that are compared against lower-cased file names in
        /// addMarkupForAttachedImages and preselectAttachment. "PHOTO.JPG" therefore counts as an
        /// image, while ".tif" or ".svg" files do not.
        /// </summary>
        private string[] imagesFormats = {".jpg", ".jpeg", ".png", ".gif", ".bmp"};        
        /// <summary>
        /// Localized message texts such as "error", "testRegexError" and the jemh* entries are
        /// looked up by key in this resource set.
        /// </summary>
        private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        private Boolean logging;
        /// <summary>
        /// Shared settings store, used for logging, thumbnail markup, project mapping, issue-key
        /// patterns, attachment preselection, the mail format and the Jira URL.
        /// </summary>
        private StorageItemHandler userProperties = StorageItemHandler.Instance;

        public O2JUtils(){
            this.logging = this.userProperties.isLogging();
        }

        /// <summary>
        /// Accepts a Selection, Inspector or Explorer and returns the first selected item, or the
        /// item currently open. It returns null when that item is not a MailItem, when the
        /// selection is empty, when the context type is not handled, or when a COM call throws; the
        /// error is only logged.
        /// </summary>
        public MailItem GetMailItemFromContext(object context) {
            MailItem mailItem = null;
            Selection selection = null;

            try
            {
                if (context is Selection)
                {
                    selection = context as Selection;
                
                    if (selection.Count > 0)
                    {
                        // Outlook collections are 1-based, so [1] is the first selected item. With
                        // several items selected, the rest are ignored. The "as" cast turns a
                        // non-mail item, such as a meeting, into null instead of throwing.
                        mailItem = selection[1] as MailItem;                    
                    }
                }
                else if (context is Inspector)
                {
                    Inspector inspector = context as Inspector;
                    mailItem = inspector.CurrentItem as MailItem;
                }
                else if (context is Explorer)
                {
                    Explorer explorer = context as Explorer;
                    selection = explorer.Selection;                                    
                    if (selection.Count > 0)
                    {
                        mailItem = selection[1] as MailItem;                    
                    }                    
                }
                else
                {
                    if (logging)
                        logger.Debug("Could not get MailItem from context, because the context is not handled.");
                }

                //release com-objects properly to avoid being "stuck" in some com-Addin-fixed mode
                if (context != null)
                    Marshal.ReleaseComObject(context);
            }
            catch (Exception)
            {
                if (logging)
                    logger.Error("Error while accessing MailItem via context");
            }
            finally
            {
                // Runs even after an exception. The Explorer branch obtains its own Selection
                // object, which has to be released here, because only the context itself is
                // released inside the try.
                if (selection != null)
                    Marshal.ReleaseComObject(selection);
            }

            return mailItem;
        }

        /// <summary>
        /// Builds the issue description. HTML and rich-text bodies both go through inline-image
        /// substitution on HTMLBody and then tag stripping, while plain-text bodies are used as
        /// they are. Both paths then get wiki escaping and trimming. The header is prepended last,
        /// so it is neither escaped nor trimmed. A null Body returns an empty string even when
        /// header is true.
        /// </summary>
        public string generateDescription(bool header, MailItem mailItem, string attachmentSuffix)
        {
            var description = "";

            if (mailItem.Body != null)
            {
                if (mailItem.BodyFormat == OlBodyFormat.olFormatHTML || mailItem.BodyFormat == OlBodyFormat.olFormatRichText)
                {
                    // Image tags must become "!name!" markup before StripHTML runs, because
                    // StripHTML deletes every remaining tag and the image references would
                    // otherwise be lost.
                    var markup = renderInlineImagesAsMarkup(mailItem, attachmentSuffix);
                    description = StripHTML(markup);
                }
                else
                {
                    description = mailItem.Body;
                }

                // Trim removes the trailing newline that removeUnwantedWikiSyntax adds after the
                // last line, along with any leading blank lines left over from tag stripping.
                description = removeUnwantedWikiSyntax(description).Trim();

                if (header)
                {
                    description = getMailHeader(mailItem) + description;
                }
            }

            return description;
        }

        /// <summary>
        /// Rebuilds the text line by line. Each pair of backslashes first becomes one. Then every
        /// line whose first non-blank character is "*" loses its indentation and gets a leading
        /// backslash, so Jira shows the star instead of turning the line into a bullet. Every
        /// output line, including the last, ends with Environment.NewLine.
        /// </summary>
        private string removeUnwantedWikiSyntax(string description)
        {
            description = description.Replace("\\\\", "\\");
            string line;
            string outstring = "";
            StringReader strReader = new StringReader(description);
            while (true)
            {
                line = strReader.ReadLine();
                if (line != null)
                {
                    // Example: "   * item" becomes "\* item", while "a * b" is left untouched
                    // because its star is not at the start. StripHTML turns "&bull;" into " * ",
                    // so HTML bullet lines end up escaped here as well.
                    if (line.TrimStart().StartsWith("*"))
                    {
                        outstring += "\\" + line.TrimStart()+Environment.NewLine;
                    }
                    else
                    {
                        outstring +=line+Environment.NewLine;
                    }
                } else {
                    break;
                }
            }
            return outstring;
        }

        /// <summary>
        /// Maps every img tag to markup first, then replaces the tags one at a time. Replace with a
        /// count of 1 always hits the first img tag still in the text. The i-th replacement
        /// therefore lands on the i-th original tag, because the earlier ones are already gone and
        /// the markup contains no img tag. Images with no matching attachment get an empty string,
        /// so their tags simply vanish.
        /// </summary>
        private string renderInlineImagesAsMarkup(MailItem mailItem, string attachmentSuffix)
        {
            var html = mailItem.HTMLBody;
            // Group 1 captures the src value up to the first quote, space or ">". The value must
            // be followed by a space or a quote. For example, in an img tag whose attribute is
            // src="cid:x1" followed by a width attribute, group 1 is cid:x1.
            string pattern = @"<img[^>]*?src\s*=\s*[""']?([^'"" >]+?)[ '""][^>]*?>";
            Regex regex = new Regex(pattern, RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Singleline);

            var replacements = new LinkedList<string>();

            var imgTags = Regex.Matches(html, pattern, RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach(Match match in imgTags)
            {
                String replacement = imageContentIdToMarkup(match.Groups[1].Value, mailItem, attachmentSuffix);
                replacements.AddLast(replacement);
            }

            for (int i = 0; i < replacements.Count; i++)
            {
                html = regex.Replace(html, replacements.ElementAt(i),1);
            }

            return html;
        }

        private String GetMimeType (Attachment attachment) {
            // Reads the attachment's MIME type from a MAPI property through PropertyAccessor. A
            // null or empty value falls back to application/octet-stream, so every MIME attachment
            // built in convertMailitemToMime gets a content type.
            string mimeType = (string)attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x370E001E");
            if(!string.IsNullOrEmpty(mimeType))
            {
                return mimeType;
            }
            return "application/octet-stream";
        }

        /// <summary>
        /// Finds the attachment whose MAPI property, read below, is contained in the img src,
        /// skipping OLE attachments. The first match wins. The result is " !name! " or "
        /// !name|thumbnail! ", depending on the thumbnail setting, with the suffixed file name. If
        /// nothing matches, the result is an empty string.
        /// </summary>
        private String imageContentIdToMarkup(String contentId, MailItem mailItem, string attachmentSuffix)
        {
            String imageMarkup = "";
            String attachmentFile = "";
            
            foreach (Attachment attachment in mailItem.Attachments)
            {
                try {
                    var localPropertyAccessor = attachment.PropertyAccessor;
                    String attContentId = (string)localPropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");

                    // A substring test rather than equality, so a src that carries a prefix in
                    // front of the ID still matches. Any exception while reading or comparing is
                    // logged, and the loop moves on to the next attachment.
                    if (contentId.Contains(attContentId) && attachment.Type != OlAttachmentType.olOLE)
                    {
                        attachmentFile = getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix);
                        break;
                    }
                } catch (Exception) {
                    if (logging)
                        logger.Error("Could not add attachment to list of attachments.");
                }
            }
            
            if (!string.IsNullOrEmpty(attachmentFile))
            {
                if (logging)
                    logger.Debug("imageContentIdToMarkup: filename of image with contentID " + contentId + " is: " + attachmentFile);
                if (userProperties.isUseThumbnailAttribute()) {
                    // Example: "chart.png" with suffix "_7" gives " !chart_7.png|thumbnail! ". The
                    // spaces on both sides keep the exclamation marks apart from neighbouring
                    // words once the remaining tags are stripped.
                    imageMarkup = " !" + attachmentFile + "|thumbnail! ";
                } else {
                    imageMarkup = " !" + attachmentFile + "! ";
                }
            } else {
                if (logging)
                    logger.Debug("imageContentIdToMarkup: no filename of image with contentID " + contentId + " found");
            }

            return imageMarkup;
        }

        public string getAttachmentNameWithSuffix(string fileName, string attachmentSuffix)
        {
            // Inserts the suffix before the last extension: "report.pdf" with "_X" becomes
            // "report_X.pdf", "a.tar.gz" becomes "a.tar_X.gz", and "README" becomes "README_X".
            // Directory parts are dropped. Markup and uploads both call this, so they must keep
            // using the same suffix.
            return Path.GetFileNameWithoutExtension(fileName) + attachmentSuffix + Path.GetExtension(fileName);
        }

        /// <summary>
        /// Builds a plain-text header block with the date and the Subject, From, To, CC and BCC
        /// lines, each written only when its source values are non-null. The block ends with a
        /// dashed rule and a blank line so it stands apart from the body.
        /// </summary>
        private string getMailHeader(MailItem mailItem)
        {
            string mailHeader = "";

            // The received time uses the current culture's long date and short time formats, so
            // the header text differs from one user locale to another.
            mailHeader = "Date:     "+mailItem.ReceivedTime.ToLongDateString()+" "+mailItem.ReceivedTime.ToShortTimeString()+"\r\n";

            if (mailItem.Subject!=null)
            {
                mailHeader += "Subject: "+mailItem.Subject + "\r\n";
            }

            // The From line needs both the display name and an address. Each call to
            // GetSendersMailAddressFromMailitem creates a reply item to resolve the address, so
            // this condition and the line below each do that work once.
            if ((mailItem.SenderName!=null)&&(GetSendersMailAddressFromMailitem(mailItem)!=null))
            {
                mailHeader += "From:     " + mailItem.SenderName + " (" + GetSendersMailAddressFromMailitem(mailItem) + ")" + "\r\n";
            }

            // When the receiving account's name is known, it is written with the To list in
            // parentheses. Otherwise only the raw To list is written.
            if (mailItem.ReceivedByName!=null && mailItem.To!=null)
            {
                mailHeader += "To:       " + mailItem.ReceivedByName + " (" + mailItem.To + ")" + "\r\n";
            }
            //fallback
            else if (mailItem.To!=null)
            {
                mailHeader += "To:       " + mailItem.To + "\r\n";
            }

            if (mailItem.CC!=null)
            {
                mailHeader += "CC:       " + mailItem.CC + "\r\n";
            }

            if (mailItem.BCC!=null)
            {
                mailHeader += "BCC:      " + mailItem.BCC + "\r\n";
            }

            if (!mailHeader.Equals(""))
            {
                mailHeader += "----------------------------------------------------------------------------------------" + "\r\n" + "\r\n";
            }

            return mailHeader;
        }

        /// <summary>
        /// Builds a System.Net.Mail message from the Outlook item. It copies the plain-text body,
        /// the subject (or a placeholder when empty), To and CC recipients resolved to SMTP
        /// addresses, and the sender when it contains "@". It also copies the original transport
        /// headers minus the two content headers, and every attachment through a temp file. BCC
        /// recipients are not carried over.
        /// </summary>
        public System.Net.Mail.MailMessage convertMailitemToMime(MailItem mailItem)
        {
            System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
            
            //Body        
            mail.Body = mailItem.Body;
            
            //Subject
            if (!string.IsNullOrEmpty(mailItem.Subject))
            {
                mail.Subject = mailItem.Subject;
            }
            else
            {
                mail.Subject = "<No mail subject set>";
            }

            //Recipients
            Recipients recipients = mailItem.Recipients;
            foreach (Recipient recipient in recipients)
            {
                // Only To and CC recipients are copied. Other recipient types are skipped without
                // their AddressEntry being fetched.
                if (recipient.Type == (int)OlMailRecipientType.olTo || recipient.Type == (int)OlMailRecipientType.olCC)
                {
                    AddressEntry recipEntry = recipient.AddressEntry;
                    if (recipEntry != null)
                    {
                        try
                        {
                            // new MailAddress throws FormatException on an empty or malformed
                            // address. This try has only a finally, so such an exception leaves
                            // convertMailitemToMime and reaches the caller.
                            string recipientMailAddress = GetSMTPAddressByMailAccountType(recipient.AddressEntry);

                            if (recipient.Type == (int)OlMailRecipientType.olTo)
                            {
                                mail.To.Add(new MailAddress(recipientMailAddress));
                            }
                            else
                            {
                                mail.CC.Add(new MailAddress(recipientMailAddress));
                            }
                        }
                        finally
                        {
                            Marshal.ReleaseComObject(recipEntry);
                        }
                    }
                }
            }
            Marshal.ReleaseComObject(recipients);

            //Senders mail address: Try to identify it first using "Reply()", because if the recieved item is from an Exchange user, we need to get the "real" SMTP address via a helper method. This workaround is used to assure compatiblity down to Office 2003!
            string senderAddress = GetSendersMailAddressFromMailitem(mailItem);
            // An address without "@" cannot become a valid From, so in that case From stays unset
            // and the value is only logged.
            if (!String.IsNullOrEmpty(senderAddress) && senderAddress.Contains("@"))
            {
                mail.From = new MailAddress(senderAddress);
            }
            else
            {
                if(logging)
                    logger.Debug("Could not retrieve a valid recipients mail address from MAPI mail while converting to MIME message: "+senderAddress);
            }

            //MIME message's Header collection
            NameValueCollection headers = MailItemExtensions.HeaderCollection(mailItem);

            // Flattens multi-valued headers into key/value pairs; two "Received" values give two
            // pairs. Content-Type and Content-Transfer-Encoding are skipped so they do not
            // conflict with the content headers MailMessage writes for its own body and parts.
            var headerPairs = from key in headers.AllKeys from value in headers.GetValues(key) select new { key = key, value = value };
            foreach(var header in headerPairs)
            {
                if (!(header.key.Equals("Content-Type") || header.key.Equals("Content-Transfer-Encoding"))) {
                    mail.Headers.Add(header.key, header.value);
                }
            }

            //MIME message's attachments
            if (mailItem.Attachments.Count > 0)
            {
                //iterate over all attachments
                foreach (Attachment attachment in mailItem.Attachments)
                {                
                    //save attachment to temporary path, because the property "FileContent" does not exist in outlook 2007
                    string tempFileName = GetTempFilePath(attachment.FileName);
                    // SaveAsFile writes into the add-in temp folder. GetTempFilePath throws
                    // ArgumentException for a name that would leave that folder, which aborts the
                    // whole conversion.
                    attachment.SaveAsFile(tempFileName);
                
                    //now read the attachments content into a byte array
                    byte[] fileContents = File.ReadAllBytes(tempFileName);
                
                    //convert inputstream of attachment into memorystream, because outlook's input stream is only forward readable        
                    MemoryStream memStrm = new MemoryStream(fileContents);

                    //build MIME message
                    mail.Attachments.Add(new System.Net.Mail.Attachment(memStrm,attachment.FileName, GetMimeType(attachment)));

                    // release inputstream immediately to get write access to attachment in COM Helper Class
                    Marshal.ReleaseComObject(attachment);
                    // The bytes are already in the memory stream, so the temp copy can go at once.
                    // deleteFile only logs failures.
                    deleteFile(tempFileName);
                }
            }

            return mail;
        }

        /// <summary>
        /// Creates a reply to the item and takes the SMTP address of the reply's To recipient,
        /// which is filled from the original sender. If several To recipients exist, the last one
        /// wins. With none, the result is an empty string. The reply is never saved or shown, and
        /// it is released before returning.
        /// </summary>
        public string GetSendersMailAddressFromMailitem(MailItem mailItem)
        {
            string mailAddress = "";
            MailItem respMail = mailItem.Reply();                                            

            //Get senders SMTP mail address, need this dirty workaround regarding the situation that the recieved mail will be an mail converstation with a MAPI address
            Recipients recipients = respMail.Recipients;
            foreach (Recipient recipient in recipients)
            {
                if (recipient.Type == (int)OlMailRecipientType.olTo)
                {
                    mailAddress = GetSMTPAddressByMailAccountType(recipient.AddressEntry);
                }
            }
            Marshal.ReleaseComObject(recipients);
            Marshal.ReleaseComObject(respMail);
            return mailAddress;
        }
        
        /// <summary>
        /// EX entries use the object-model lookup when the host's major version is 14 or higher,
        /// and the Extended MAPI lookup otherwise. ZARAFA entries read a property whose tag equals
        /// MAPI.PR_SMTP_ADDRESS below: 0x39FE in the upper 16 bits, with type 0x1E, which is
        /// PT_STRING8. Any other type returns Address as it is. The entry is released in the
        /// finally block, so callers must not use it afterwards.
        /// </summary>
        private string GetSMTPAddressByMailAccountType(AddressEntry entry)
        {
            string senderAddress = string.Empty;

            try
            {
                if (entry.Type == "EX")
                {
                    if (AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostMajorVersion >= 14)
                    {
                        senderAddress = GetSMTPAddressViaOutlookObjectModel(entry);
                    }
                    else
                    {
                        senderAddress = GetSMTPAddress(entry.Address);
                    }
                }
                //try to get senders mail address from zarafa-accounts 
                else if(entry.Type == "ZARAFA") {
                    var localPropertyAccessor = entry.PropertyAccessor;
                    senderAddress = localPropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x39FE001E").ToString();
                }
                else
                {
                    senderAddress = entry.Address;
                }

                return senderAddress;
            }
            finally
            {
                Marshal.ReleaseComObject(entry);
            }
        
        }

        /// <summary>
        /// Returns a subfolder named after the executing assembly inside the user's temp path, and
        /// creates it on first use. Callers keep only short-lived files there.
        /// </summary>
        public string GetTempFolder() 
        {
            string tempfolder = Path.Combine(Path.GetTempPath(), Assembly.GetExecutingAssembly().GetName().Name);
            if (!Directory.Exists(tempfolder)){
                Directory.CreateDirectory(tempfolder);
            }
            return tempfolder;
        }

        /// <summary>
        /// Path.GetFileName drops any directory part of the name. The full path is then checked to
        /// lie under the temp folder. The trailing separator is added so that a sibling folder
        /// whose name merely starts with the same text fails the check. For example, ".." resolves
        /// to the temp folder's parent and throws ArgumentException.
        /// </summary>
        private string GetTempFilePath(string fileName)
        {
            string tempFolder = Path.GetFullPath(GetTempFolder());
            string tempFilePath = Path.GetFullPath(Path.Combine(tempFolder, Path.GetFileName(fileName)));
            string folderPrefix = tempFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? tempFolder : tempFolder + Path.DirectorySeparatorChar;
            if (!tempFilePath.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name: " + fileName);
            }
            return tempFilePath;
        }

        /// <summary>
        /// A single non-overlapping pass. "a\r\n\r\nb" becomes "a\r\nb", but three line breaks in a
        /// row shrink to two, not one.
        /// </summary>
        private string turnDoubleInSingleLineBreaks(string text)
        {
            //replace all double line breaks by a single line breaks
            return text.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
        }

        /// <summary>
        /// Maps the sender address to a project through the mapping setting. Each line has the form
        /// "pattern|PROJECTKEY", and the first line whose pattern matches wins. Returns that
        /// project's id, or null when the address is null, nothing matches, or the key is not in
        /// projects.
        /// </summary>
        public string preselectProject(List<Project> projects,string senderMailAddress)
        {
            string preselectedProjectId=null;

            if (senderMailAddress != null)
            {
                //first try to get the project via adress that it will be automatically assigned to
                string matchedProjectKey = null;

                //get all the lines of addr->projects mapping userProperties
                string mapping = userProperties.getProjectMapping();
                // Empty lines are dropped. A line with no "|" or with more than one is skipped
                // entirely, and the pattern and the key are trimmed.
                foreach (var line in mapping.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var mappingParts = line.Split('|');
                    if (mappingParts.Length == 2)
                    {
                        string srcAddrPattern  = mappingParts[0].Trim();
                        string destProjectKey  = mappingParts[1].Trim();

                        //construct regex string, add ending+begging of line and support * and ? wildcards
                        string regexString = "^" + Regex.Escape(srcAddrPattern);
                        regexString = regexString.Replace("\\*", ".*");
                        // Regex.Escape turns "*" into "\*" and "?" into "\?", which these
                        // replacements reopen as ".*" and ".". For example, "a?c*" becomes
                        // "^a.c.*$". Other regex characters, such as ".", stay literal, and the
                        // match is case-sensitive.
                        regexString = regexString.Replace("\\?", ".") + "$";

                        Match objMatch   = Regex.Match(senderMailAddress, regexString, RegexOptions.Singleline);
                            
                        if (objMatch.Success)
                        {
                            if (logging)
                                logger.Debug("Preselecting project: Sender's mail address ("+senderMailAddress+") matches regex pattern '"+regexString+"', try to preselect project '"+destProjectKey+"' now.");
                            matchedProjectKey = destProjectKey;
                            break;
                        }
                    }
                }

                //if a match was found, preselect the project
                if (matchedProjectKey != null)
                {
                    // A match on a key that does not exist in projects still ends the search, so
                    // later mapping lines are not tried.
                    preselectedProjectId = getProjectIdFromProjectKey(projects, matchedProjectKey);
                    if (logging) {
                        if (preselectedProjectId != null) {
                            logger.Debug("Pre-select project: Got project id '{0}' for project key '{1}'.", preselectedProjectId, matchedProjectKey);
                        } else {
                            logger.Debug("Pre-select project: Project '{0}' does not exist, no  project id found.", matchedProjectKey);
                        }
                    }
                }
            }
            return preselectedProjectId;
        }

        //important: return PROJECT-ID! NOT project name!
        public string getProjectIdFromProjectKey(List<Project> projects,string projectKey)
        {
            //find project and get id
            foreach (Project project in projects) {
                // An ordinal, case-sensitive comparison: "abc" does not find project "ABC". The
                // first project with the key wins.
                if (project.Key.Equals(projectKey)) {
                    return project.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// Uploads each checked attachment. CheckedIndices are looked up in attachmentDictionary,
        /// whose keys from getFilledAttachmentDictionary count only non-OLE attachments, so the
        /// list box must be filled in that same order. A failure shows an error box and continues
        /// with the next item. Each COM attachment is released either way, so the dictionary
        /// entries cannot be reused afterwards.
        /// </summary>
        public void AddAttachmentsToIssue(string issueKey,CheckedListBox checkedListBoxAttachments,  Dictionary<int,Attachment> attachmentDictionary, string attachmentSuffix) {
            //add attachments to issue
            if (checkedListBoxAttachments.CheckedItems.Count>0) {
                //iterate over all checked items
                foreach (int itemIndex in checkedListBoxAttachments.CheckedIndices) {
                    //get appropriate outlook attachment
                    Attachment attachment = attachmentDictionary[itemIndex];                   
                    
                    //save attachment to temporary path, because the property "FileContent" does not exist in outlook 2007
                    string tempFileName = string.Empty;
                    try {
                        tempFileName = GetTempFilePath(attachment.FileName);
                        // The content goes through a temp file into a memory stream and is
                        // uploaded under the suffixed name, matching the markup produced elsewhere
                        // with the same suffix.
                        attachment.SaveAsFile(tempFileName);
                
                        //now read the attachments content into a byte array
                        byte[] fileContents = File.ReadAllBytes(tempFileName);
                
                        MemoryStream memStrm = new MemoryStream(fileContents);

                        //send attachment via webservice call to jira
                        IJiraRemoteClient rc = new JiraRestClient("jira");
                        rc.AddAttachment(issueKey,memStrm,getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix));
                    } catch (Exception exc) {
                        if (logging)
                            logger.Error("Could not save attachment to " + tempFileName + ". Error message: " + exc.Message);
                        MessageBox.Show(exc.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally {
                        // release file handle to properly cleanup temp file
                        Marshal.ReleaseComObject(attachment);
                        deleteFile(tempFileName); 
                    }
                }
            }
        }

        /// <summary>
        /// Saves the whole mail in the configured format and uploads it to the issue. The setting
        /// holds text such as "Outlook MAPI (.msg)", and an empty setting defaults to exactly that.
        /// The file name is the received time as "yyyy-MM-dd_HHmm", an underscore, the sender's
        /// address and the extension.
        /// </summary>
        internal void AddMailAsAttachment(string issueKey, MailItem mailItem)
        {            
            String mailformat = String.Empty;
            if (String.IsNullOrEmpty(userProperties.getAddMailAsAttachmentMailFormat()))
            {
                mailformat = "Outlook MAPI (.msg)";
            }
            else
            {
                mailformat = userProperties.getAddMailAsAttachmentMailFormat();
            }

            //extract file extension with a regular expression from a string like this "Outlook MAPI (.msg)"
            string pattern = @"\(([^\)]+)\)";
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            var match = regex.Match(mailformat);
            if (match.Success)
            {
                // Group 1 is the text inside the first parentheses, here ".msg". If there are
                // none, the whole setting string is used as the extension.
                mailformat = match.Groups[1].Value;
            }

            String dateFormat         = "yyyy-MM-dd_HHmm";
            String attachmentFileName = mailItem.ReceivedTime.ToString(dateFormat) + "_" + GetSendersMailAddressFromMailitem(mailItem) + mailformat;
            String tempAttachmentFilePath = string.Empty;
            MemoryStream memoryStream = null;

            try {
                // Computed even on the .eml path, so a sender address that would leave the temp
                // folder throws here. The exception is caught below and shown to the user.
                tempAttachmentFilePath = GetTempFilePath(attachmentFileName);
                // The .eml path serializes the MIME message straight to memory. The other formats
                // are checked in order: msg, doc, rtf, html, and txt for anything else. So ".docx"
                // takes the Doc branch and ".htm" falls through to text.
                if (mailformat.Contains("eml"))
                {
                    System.Net.Mail.MailMessage mail= convertMailitemToMime(mailItem);

                    memoryStream = new MemoryStream();
                    mail.ToEMLStream(memoryStream);
                    memoryStream.Position = 0;
                }
                else
                {
                    if (mailformat.Contains("msg"))
                    {
                        mailItem.SaveAs(tempAttachmentFilePath, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG);
                    }
                    else if (mailformat.Contains("doc"))
                    {
                        mailItem.SaveAs(tempAttachmentFilePath, Microsoft.Office.Interop.Outlook.OlSaveAsType.olDoc);
                    }
                    else if (mailformat.Contains("rtf"))
                    {
                        mailItem.SaveAs(tempAttachmentFilePath, Microsoft.Office.Interop.Outlook.OlSaveAsType.olRTF);
                    }
                    else if (mailformat.Contains("html"))
                    {
                        mailItem.SaveAs(tempAttachmentFilePath, Microsoft.Office.Interop.Outlook.OlSaveAsType.olHTML);
                    }
                    else
                    {
                        mailItem.SaveAs(tempAttachmentFilePath, Microsoft.Office.Interop.Outlook.OlSaveAsType.olTXT);
                    }

                    byte[] fileContents = File.ReadAllBytes(tempAttachmentFilePath);
                    memoryStream = new MemoryStream(fileContents);
                }

                // Nothing is uploaded when the stream is empty.
                if (memoryStream != null && memoryStream.Length>0)
                {
                    IJiraRemoteClient rc = new JiraRestClient("jira");
                    rc.AddAttachment(issueKey, memoryStream, attachmentFileName);
                }
            } catch (Exception exc) {
                if (logging)
                    logger.Error("Could not save attachment to "+ tempAttachmentFilePath+". Error message: "+exc.Message);
                MessageBox.Show(exc.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                // Removes the saved copy in every case. On the .eml path no file was written, and
                // deleteFile checks for existence first.
                if (!string.IsNullOrEmpty(tempAttachmentFilePath)) {
                    deleteFile(tempAttachmentFilePath);
                }
            }
        }

        /// <summary>
        /// Deletes a file if it exists. A null or empty name does nothing, and any failure is
        /// logged instead of thrown, so cleanup never hides the caller's own result or exception.
        /// </summary>
        private void deleteFile(string filename) 
        {
            try {
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename)) {
                    File.Delete(filename);
                }
            } catch (Exception e) { 
                if (logging)
                    logger.Error("Could not delete file " + filename + " Exception: "+e.Message);
            }
        }

        /// <summary>
        /// An ordered regex pipeline. It flattens whitespace, drops the head, script and style
        /// blocks, turns td into tabs, br and li into one break, and div, tr and p into two breaks.
        /// Then it removes all other tags, decodes a few entities, collapses runs of breaks and
        /// tabs, and finally turns "\r\r" into Environment.NewLine. On any exception it shows a
        /// message box and returns the original HTML.
        /// </summary>
        private string StripHTML(string source)
        {
            try
            {
                string result;

                // Remove HTML Development formatting
                // Replace line breaks with space
                // because browsers inserts space
                result = source.Replace("\r", " ");
                // Replace line breaks with space
                // because browsers inserts space
                result = result.Replace("\n", " ");
                // Remove step-formatting
                result = result.Replace("\t", string.Empty);
                // Remove repeating spaces because browsers ignore them
                result = Regex.Replace(result, @"( )+", " ");

                // Remove the header (prepare first by clearing attributes)
                result = Regex.Replace(result,
                         @"<( )*head([^>])*>", "<head>",
                         RegexOptions.IgnoreCase);
                // Opening and closing tags are normalized before the block is removed. Line breaks
                // were already replaced with spaces, so "." can span the whole block without
                // Singleline. The greedy ".*" removes everything from the first opening tag to the
                // last closing one.
                result = Regex.Replace(result,
                         @"(<( )*(/)( )*head( )*>)", "</head>",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(<head>).*(</head>)", string.Empty,
                         RegexOptions.IgnoreCase);

                // remove all scripts (prepare first by clearing attributes)
                result = Regex.Replace(result,
                         @"<( )*script([^>])*>", "<script>",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(<( )*(/)( )*script( )*>)", "</script>",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(<script>).*(</script>)", string.Empty,
                         RegexOptions.IgnoreCase);

                // remove all styles (prepare first by clearing attributes)
                result = Regex.Replace(result,
                         @"<( )*style([^>])*>", "<style>",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(<( )*(/)( )*style( )*>)", "</style>",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(<style>).*(</style>)", string.Empty,
                         RegexOptions.IgnoreCase);

                // insert tabs in spaces of <td> tags
                result = Regex.Replace(result,
                         @"<( )*td([^>])*>", "\t",
                         RegexOptions.IgnoreCase);

                // insert line breaks in places of <BR> and <LI> tags
                result = Regex.Replace(result,
                         @"<( )*br( )*>", "\r",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"<( )*li( )*>", "\r",
                         RegexOptions.IgnoreCase);

                // insert line paragraphs (double line breaks) in place
                // if <P>, <DIV> and <TR> tags
                result = Regex.Replace(result,
                         @"<( )*div([^>])*>", "\r\r",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"<( )*tr([^>])*>", "\r\r",
                         RegexOptions.IgnoreCase);
                // The pattern accepts any tag whose name begins with p, such as pre, and not only
                // plain paragraphs.
                result = Regex.Replace(result,
                         @"<( )*p([^>])*>", "\r\r",
                         RegexOptions.IgnoreCase);

                // Remove remaining tags like <a>, links, images,
                // comments etc - anything that's enclosed inside < >
                result = Regex.Replace(result,
                         @"<[^>]*>", string.Empty,
                         RegexOptions.IgnoreCase);

                // replace special characters:
                result = Regex.Replace(result,
                         @" ", " ",
                         RegexOptions.IgnoreCase);

                // Bullets become " * ". removeUnwantedWikiSyntax later escapes lines that start
                // with "*", so converted bullet items do not become Jira list markup.
                result = Regex.Replace(result,
                         @"&bull;", " * ",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"&lsaquo;", "<",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"&rsaquo;", ">",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"&trade;", "(tm)",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"&frasl;", "/",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"&lt;", "<",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"&gt;", ">",
                         RegexOptions.IgnoreCase);
                // These named entities have to be replaced before the catch-all that follows. That
                // catch-all removes any "&" followed by two to six characters and ";", so "&amp;"
                // and "&quot;" vanish instead of becoming characters.
                result = Regex.Replace(result,
                         @"&copy;", "(c)",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"&reg;", "(r)",
                         RegexOptions.IgnoreCase);
                // Remove all others
                result = Regex.Replace(result,
                         @"&(.{2,6});", string.Empty,
                         RegexOptions.IgnoreCase);

                // make line breaking consistent
                result = result.Replace("\n", "\r");

                // Remove extra line breaks and tabs:
                // replace over 2 breaks with 2 and over 4 tabs with 4.
                // Prepare first to remove any whitespaces in between
                // the escaped characters and remove redundant tabs in between line breaks
                result = Regex.Replace(result,
                         @"(\r)( )+(\r)", "\r\r",
                         RegexOptions.IgnoreCase);
                // Spaces between tabs and breaks are removed first, so the run-collapsing below
                // sees unbroken runs of "\r" and "\t".
                result = Regex.Replace(result,
                         @"(\t)( )+(\t)", "\t\t",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(\t)( )+(\r)", "\t\r",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(\r)( )+(\t)", "\r\t",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(\r)(\t)+(\r)", "\r\r",
                         RegexOptions.IgnoreCase);
                result = Regex.Replace(result,
                         @"(\r)(\t)+", "\r\t",
                         RegexOptions.IgnoreCase);

                // Redundant tabs can still exist, can remove here
                // if some other things are removed
                string breaks = "\r\r\r";
                string tabs = "\t\t\t\t\t";
                // Each pass searches for a run one character longer than the last and replaces it
                // with two breaks or four tabs. The number of passes is bounded by the text's
                // length at that moment.
                for (int index = 0; index < result.Length; index++)
                {
                    result = result.Replace(breaks, "\r\r");
                    result = result.Replace(tabs, "\t\t\t\t");
                    breaks += "\r";
                    tabs += "\t";
                }

                //replace line-breaks from HTML mail with line breaks working in all OSes
                result = result.Replace("\r\r", Environment.NewLine);
                    
                // That's it.
                return result;
            }
            catch
            {
                // Falls back to the unprocessed HTML, so the description then contains raw tags.
                MessageBox.Show("Error during preparing the mail text, removing of HTML tags failed.");
                return source;
            }
        }

        /// <summary>
        /// For each checked attachment with an image extension, it appends "!name!" or
        /// "!name|thumbnail!" markup, using the suffixed name. Images already referenced as "!name"
        /// in mailBody, such as inline images placed by renderInlineImagesAsMarkup, are skipped. A
        /// non-empty result is prefixed with an "Attached images:" heading.
        /// </summary>
        internal string addMarkupForAttachedImages(CheckedListBox checkedListBox, Dictionary<int,Attachment> attachmentDictionary, string mailBody, string attachmentSuffix)
        {
            string imageMarkup = "";

            if (checkedListBox.CheckedItems.Count > 0)
            {
                //check all attachments and convert taged images to their references                
                //iterate over all checked items
                foreach (int itemIndex in checkedListBox.CheckedIndices)
                {
                    //get appropriate outlook attachment
                    Attachment attachment = attachmentDictionary[itemIndex];

                    //convert all image attachments to our image markup and append it to the body
                    foreach (string imageFormat in imagesFormats)
                    {
                        // An extension test on the lower-cased suffixed name, while the Contains
                        // check is case-sensitive. A file name can end with only one of the
                        // formats, so each attachment adds markup at most once.
                        if (getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix).ToLower().EndsWith(imageFormat) && !mailBody.Contains("!" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix)))
                        {
                            //add markup for thumbnails, if the thumbnail attribute is active, otherwise 
                            if (userProperties.isUseThumbnailAttribute())
                            {                                
                                imageMarkup += "!" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix) + "|thumbnail!" + Environment.NewLine + Environment.NewLine;                     
                            } else {
                                imageMarkup += "!" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix) + "!" + Environment.NewLine + Environment.NewLine;
                            }
                        }
                    }
                }

                if (!imageMarkup.Equals(""))
                {
                    imageMarkup = Environment.NewLine + "Attached images:" + Environment.NewLine + Environment.NewLine + imageMarkup;
                }
            }
            
            return imageMarkup;
        }
    
        /// <summary>
        /// Keys run from 0 upward over non-OLE attachments only. For example, [a.pdf, OLE item,
        /// b.png] gives {0: a.pdf, 1: b.png}, the same index order the attachment list box must
        /// use. An exception partway through is logged, and the partial dictionary is returned.
        /// </summary>
        internal Dictionary<int,Attachment> getFilledAttachmentDictionary(Attachments attachments)
        {
            Dictionary<int,Attachment> attachmentDictionary = new Dictionary<int,Attachment>();
            //fill the Checklistbox by attachment filenames
            try
            {
                int i = 0;
                foreach (Attachment attachment in attachments)
                {
                    if (attachment.Type != OlAttachmentType.olOLE)
                    {
                        attachmentDictionary.Add(i, attachment);
                        i++;
                    } else {
                        if(logging)
                            logger.Debug("Attachment skipped: olOLE type ("+attachment.DisplayName+") cannot be added (usually inline image of rich text mail).");
                    }
                }
            }
            catch (Exception)
            {
                if(logging)
                    logger.Error("Could not add attachment to list of attachments.");
            }
            return attachmentDictionary;
        }

        /// <summary>
        /// The pattern is chosen in this order: an explicit regex argument, then the custom pattern
        /// when it is enabled and non-empty, then the default. The fragment is inserted without
        /// escaping, so an alternation needs its own parentheses: "ABC|DEF" would make "ABC" alone
        /// match. The leftmost match wins: "RE: [ABC-12] x" gives "ABC-12".
        /// </summary>
        internal string GetIssueKeyFromSubject(string subject, String regex)
        {
            if (String.IsNullOrEmpty(subject))
                return "";

            string issueKey = "";
            string issueKeyPattern="";

            if (!String.IsNullOrEmpty(regex))
            {
                issueKeyPattern = string.Format(@"(?<IssueKey>{0}-\d+)", regex);
            }
            else if(this.userProperties.isUseCustomIssueKeyPattern() && !String.IsNullOrEmpty(this.userProperties.getCustomIssueKeyPattern()))
            {
                issueKeyPattern = string.Format(@"(?<IssueKey>{0}-\d+)", this.userProperties.getCustomIssueKeyPattern());
            } else
            {
                issueKeyPattern = string.Format(@"(?<IssueKey>{0}-\d+)", JIRA_ISSUE_KEY_PATTERN);
            }
       
            Match match = Regex.Match(subject, issueKeyPattern, RegexOptions.Singleline);
            if(match.Success)
            {
                issueKey = match.Groups["IssueKey"].Value;
                if (logging)
                    logger.Debug("Found following issue key while parsing subject: "+issueKey);
            } else {
                if (logging)
                    logger.Debug("Did not find any issue key while parsing subject.");
            }

            return issueKey;
        }

        /// <summary>
        /// Checks only that the pattern compiles, by matching it against an empty string. A syntax
        /// error raises ArgumentException, which shows a localized error box and returns false. A
        /// null or empty pattern returns false without any message.
        /// </summary>
        internal bool isIssueKeyPatternValid(string pattern)
        {
            if (String.IsNullOrEmpty(pattern)) return false;
            try
            {
                Match match = Regex.Match("", pattern);
            }
            catch (ArgumentException ex)
            {
                String msg = resMan.GetString("testRegexError")+"\n"+ex.Message;
                showErrorMessage(msg,resMan.GetString("error"));
                return false;
            }
            
            return true;
        }
        
        internal void showErrorMessage(string errMsg, string title)
        {
            if (logging)
                logger.Error(errMsg);
            MessageBox.Show(errMsg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// When preselection, images and others are all enabled, every file is checked. With
        /// preselection on, images follow the image flag and other files follow the other flag.
        /// With preselection off, every file is unchecked. For example, "A.PNG" with only the image
        /// flag set is checked, while "a.pdf" is not.
        /// </summary>
        internal CheckState preselectAttachment(string attachmentFileName)
        {
            //get preselect properties
            if(            
                this.userProperties.isPreselectAttachments() && this.userProperties.isPreselectAttachmentsImages() && this.userProperties.isPreselectAttachmentsAllOther()
            )
            {
                return CheckState.Checked;   
            } else if (this.userProperties.isPreselectAttachments()) {
                bool isImage = false;
                //iterate over all images formats to see if it's an image or not
                foreach(string format in this.imagesFormats)
                {
                    if(attachmentFileName.ToLower().EndsWith(format)) {
                        isImage = true;
                    }
                }

                //if it's an image and preselect images is checked
                if(isImage && this.userProperties.isPreselectAttachmentsImages())
                {
                    return CheckState.Checked;
                } else if(!isImage && this.userProperties.isPreselectAttachmentsAllOther()) {
                    return CheckState.Checked;
                }
            }

            return CheckState.Unchecked;
        }

        /// <summary>
        /// Converts the mail to MIME, serializes it as EML into memory and sends the text with the
        /// profile id through the client. From the response, it links to the first created,
        /// otherwise the first updated, otherwise the first commented issue. If none exists, it
        /// lists the filter reason and hints. Any exception is shown in an error box.
        /// </summary>
        public void forwardMailToJEMH(MailItem mail, string jemhProfileId)
        {
            IJiraRemoteClient jemhClient = new JiraRestClient("jemh");
            // craft mime message
            MemoryStream memoryStream = new MemoryStream();
            // The reader is attached before anything is written. It only starts reading after
            // Position is reset to 0, so it sees the whole EML text.
            StreamReader sr = new StreamReader(memoryStream);
            try
            {
                System.Net.Mail.MailMessage mimeMail = convertMailitemToMime(mail);
                mimeMail.ToEMLStream(memoryStream);
                memoryStream.Position = 0;

                // call JEMH via wrapper JiraRESTClient
                JEMHResponse response = jemhClient.ForwardMailToJEMH(sr.ReadToEnd(), jemhProfileId);

                //show JEMH message
                O2JMessageBox jemhMessageBox = null;

                // got some created issues?
                if (response.CreatedIssues.Count >= 1)
                {

                    // The link is the configured Jira URL plus "/browse/" plus the issue key.
                    jemhMessageBox = new O2JMessageBox(resMan.GetString("jemhIssueCreated"), resMan.GetString("issueCreated"), userProperties.getJiraUrl() + "/browse/" + response.CreatedIssues.First().Key);

                    // got some updated issues?
                } else if (response.UpdatedIssues.Count >= 1)
                {
                    jemhMessageBox = new O2JMessageBox(resMan.GetString("jemhIssueUpdated"), resMan.GetString("issueUpdated"), userProperties.getJiraUrl() + "/browse/" + response.UpdatedIssues.First().Key);

                    // got some commented issues?
                } else if (response.CommentedIssues.Count >= 1)
                {

                    jemhMessageBox = new O2JMessageBox(resMan.GetString("jemhIssueCommented"), resMan.GetString("issueCommented"), userProperties.getJiraUrl() + "/browse/" + response.CommentedIssues.First().Key);

                    // no issue was affected!
                }
                else
                {
                    string messageBoxText = "";
                        
                    if (!String.IsNullOrEmpty(response.FilterResult.Reason))
                        messageBoxText = response.FilterResult.Reason + Environment.NewLine;
                    if (response.Hints.Count > 0) {
                        foreach (JEMHHint hint in response.Hints)
                        {
                            messageBoxText += hint.HintText + Environment.NewLine;
                        }
                    }
                    jemhMessageBox = new O2JMessageBox(resMan.GetString("jemhNoIssueCreated") + Environment.NewLine + messageBoxText, resMan.GetString("information"));
                }

                if (jemhMessageBox != null)
                {
                    // Show is non-modal, so the method returns while the box stays open. TopMost
                    // is set afterwards to bring it in front.
                    jemhMessageBox.Show();
                    jemhMessageBox.TopMost = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                memoryStream.Dispose();
                sr.Dispose();
            }
        }
        
        /// <summary>
        /// Calls GetExchangeUser and PrimarySmtpAddress through InvokeMember, so those members are
        /// bound at run time. A null entry or a null Exchange user yields an empty string, and the
        /// user object is released after its address is read.
        /// </summary>
        private string GetSMTPAddressViaOutlookObjectModel(AddressEntry entry)
        {
            if (entry != null)
            {
                object exchangeUser = entry.GetType().InvokeMember("GetExchangeUser", BindingFlags.InvokeMethod, null, entry, null);
                if (exchangeUser != null)
                {
                    try
                    {
                        return exchangeUser.GetType().InvokeMember("PrimarySmtpAddress", BindingFlags.GetProperty, null, exchangeUser, null).ToString();
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(exchangeUser);
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Resolves an EX address to SMTP through Extended MAPI. It builds a one-entry address list
        /// holding the address as display name, lets ResolveName fill in the entry, reads the entry
        /// ID back, and opens that entry. It then returns the first proxy address starting with
        /// "SMTP:", without that prefix. The address book is released in every case.
        /// </summary>
        private string GetSMTPAddress(string exchangeAddress)
        {
            string result = string.Empty;
            IAddrBook addressBook = GetAddrBook();
            if (addressBook != null)
            {
                try
                {
                    IntPtr displayNamePtr = IntPtr.Zero;
                    IntPtr mailTypePtr = Marshal.AllocHGlobal(16);
                    IntPtr defaultPtr = Marshal.AllocHGlobal(16);

                    // mailTypePtr is a 16-byte SPropValue: the tag at offset 0, padding at 4 and
                    // the string pointer at 8. defaultPtr is an ADRLIST: the entry count 1 at 0,
                    // then one ADRENTRY with the reserved value 0 at 4, the value count 1 at 8 and
                    // the property array pointer at 12.
                    Marshal.WriteInt32(mailTypePtr, (Int32)MAPI.PR_DISPLAY_NAME);
                    Marshal.WriteInt32((IntPtr)((Int32)mailTypePtr + 4), 0);
                    displayNamePtr = Marshal.StringToHGlobalAnsi(exchangeAddress);
                    Marshal.WriteInt64((IntPtr)((Int32)mailTypePtr + 8), (Int32)displayNamePtr);

                    Marshal.WriteInt32(defaultPtr, 1);
                    Marshal.WriteInt32((IntPtr)((Int32)defaultPtr + 4), 0);
                    Marshal.WriteInt32((IntPtr)((Int32)defaultPtr + 8), 1);
                    Marshal.WriteInt32((IntPtr)((Int32)defaultPtr + 12), (Int32)mailTypePtr);
                    try
                    {
                        if (addressBook.ResolveName(0, (uint)MAPI.MAPI_DIALOG, null, (IntPtr)defaultPtr) == (uint)MAPI.S_OK)
                        {
                            
                            SPropValue propVal = new SPropValue();
                            // ResolveName puts its own property array into the entry, so the count
                            // and the pointer are read back from offsets 8 and 12 rather than
                            // taken from mailTypePtr.
                            int c = Marshal.ReadInt32((IntPtr)((Int32)defaultPtr + 8));
                            IntPtr v = new IntPtr(Marshal.ReadInt32((IntPtr)((Int32)defaultPtr + 12)));

                            for (int i = 0; i < c; i++)
                            {
                                // SPropValue is 16 bytes (4 + 4 + 8), so property i starts at v +
                                // 16 * i.
                                propVal = (SPropValue)Marshal.PtrToStructure((IntPtr)((Int32)v + 16 * i), typeof(SPropValue));
                                if (propVal.ulPropTag == (uint)MAPI.PR_ENTRYID)
                                {
                                    IntPtr entry = IntPtr.Zero;
                                    IntPtr value = IntPtr.Zero;
                                    uint type = 0;

                                    // For a binary property, the 8-byte value holds an SBinary:
                                    // the byte count in the low 32 bits and the data pointer in
                                    // the high 32 bits, as laid out in a 32-bit process.
                                    uint cb = (uint)(propVal.Value & 0xFFFFFFFF);
                                    IntPtr lp = (IntPtr)((int)(propVal.Value >> 32));

                                    if (addressBook.OpenEntry(cb, lp, IntPtr.Zero, 0, out type, out entry) == MAPI.S_OK)
                                    {
                                        try
                                        {
                                            if (MAPI.HrGetOneProp(entry, (uint)MAPI.PR_EMS_AB_PROXY_ADDRESSES, out value) == MAPI.S_OK)
                                            {
                                                IntPtr ptr = IntPtr.Zero;

                                                SPropValue val = (SPropValue)Marshal.PtrToStructure(value, typeof(SPropValue));
                                                // A multi-valued string property holds the value
                                                // count in its low half and, in its high half, a
                                                // pointer to an array of 4-byte string pointers,
                                                // read here one by one.
                                                int valueCount = (int)(val.Value & 0xFFFFFFFF);
                                                IntPtr values = (IntPtr)(val.Value >> 32);

                                                for (int i2 = 0; i2 < valueCount; i2++)
                                                {
                                                    ptr = (IntPtr)Marshal.ReadInt32((IntPtr)((Int32)values + 4 * i2));
                                                    result = Marshal.PtrToStringAnsi((IntPtr)ptr);
                                                    // A case-sensitive prefix test, so only entries
                                                    // starting with upper-case "SMTP:" end the search
                                                    // and are returned without those five characters.
                                                    if (result.IndexOf("SMTP:") == 0)
                                                    {
                                                        result = result.Substring(5, result.Length - 5);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            // The property buffer came from MAPI and must be freed
                                            // with MAPIFreeBuffer. The entry is a raw interface
                                            // pointer, so it takes Marshal.Release.
                                            if (value != IntPtr.Zero)
                                            {
                                                MAPI.MAPIFreeBuffer(value);
                                            }
                                            if (entry != IntPtr.Zero)
                                            {
                                                Marshal.Release(entry);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // FreeHGlobal on IntPtr.Zero does nothing, so these calls are harmless
                        // even if the string was never allocated.
                        Marshal.FreeHGlobal(displayNamePtr);
                        Marshal.FreeHGlobal(mailTypePtr);
                        Marshal.FreeHGlobal(defaultPtr);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(addressBook);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Initializes MAPI, logs on with a shared session or else a new session on the default
        /// profile, and opens the address book without a dialog. The runtime wrappers hold their
        /// own references, so the raw pointers and the session are released before returning.
        /// Returns null on any failed step, but throws ApplicationException when MAPIInitialize
        /// fails.
        /// </summary>
        private IAddrBook GetAddrBook()
        {
            int hr = MAPI.MAPIInitialize(IntPtr.Zero);
            if (hr == MAPI.S_OK)
            {
                IntPtr ptr = IntPtr.Zero;
                //Try MAPI_EXTENDED is 32, MAPI_ALLOW_OTHERS is 8 = 40
                MAPI.MAPILogonEx(0, null, null, MAPI.MAPI_EXTENDED | MAPI.MAPI_ALLOW_OTHERS, out ptr);
                if (ptr == IntPtr.Zero)
                {
                    //Try MAPI_NEW_SESSION is 2, MAPI_EXTENDED is 32, MAPI_USE_DEFAULT is 64 = 98 
                    MAPI.MAPILogonEx(0, null, null, MAPI.MAPI_NEW_SESSION | MAPI.MAPI_EXTENDED | MAPI.MAPI_USE_DEFAULT, out ptr);
                }

                if (ptr != IntPtr.Zero)
                {
                    try
                    {
                        object session = Marshal.GetObjectForIUnknown(ptr);
                        if (session != null)
                        {
                            try
                            {
                                IMAPISession oSession = session as IMAPISession;
                                if (oSession != null)
                                {
                                    IntPtr abPtr = IntPtr.Zero;
                                    oSession.OpenAddressBook(0, IntPtr.Zero, (uint)MAPI.AB_NO_DIALOG, out abPtr);
                                    if (abPtr != IntPtr.Zero)
                                    {
                                        try
                                        {
                                            object addrBook = Marshal.GetObjectForIUnknown(abPtr);
                                            if (addrBook != null)
                                            {
                                                return addrBook as IAddrBook;
                                            }
                                        }
                                        finally
                                        {
                                            Marshal.Release(abPtr);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(session);
                            }
                        }
                    }
                    finally
                    {
                        Marshal.Release(ptr);
                    }
                }
            }
            else
            {
                throw new ApplicationException("MAPI can not be initialized.");
            }

            return null;
        }

        /// <summary>
        /// Queries the object for IMAPIProp, whose IID matches MAPI.IID_IMAPIProp, and reads one
        /// property as an ANSI string from the value's pointer. A null object, a failed
        /// QueryInterface or a missing property returns an empty string. Every buffer and pointer
        /// obtained is freed in finally.
        /// </summary>
        private string GetMAPIProp(object oMAPIObject, uint uiPropertyTag)
        {
            if (oMAPIObject == null) return "";

            string result = "";
            IntPtr pResult=IntPtr.Zero;
            IntPtr pUnknown=IntPtr.Zero;
            IntPtr pMapiProp = IntPtr.Zero;

            try
            {
                MAPI.MAPIInitialize(IntPtr.Zero);
                pUnknown = Marshal.GetIUnknownForObject(oMAPIObject);
                Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");
                int hr = Marshal.QueryInterface(pUnknown, ref IID_IMAPIProp, out pMapiProp);
                if (hr != MAPI.S_OK) return "";


                try
                {
                    MAPI.HrGetOneProp(pMapiProp, uiPropertyTag, out pResult);
                    if (pResult == IntPtr.Zero) return "";
                    SPropValue val = (SPropValue)Marshal.PtrToStructure(pResult, typeof(SPropValue));
                    result = Marshal.PtrToStringAnsi(new IntPtr(val.Value));
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            finally
            {
                if (pResult != IntPtr.Zero)
                {
                    MAPI.MAPIFreeBuffer(pResult);
                }
                if (pMapiProp != IntPtr.Zero)
                {
                    Marshal.Release(pMapiProp);
                }
                if (pUnknown != IntPtr.Zero)
                {
                    Marshal.Release(pUnknown);
                }
            }
            return result;
        }

        //module MAPI32
        internal class MAPI
        {
            /// <summary>
            /// Property tags are built as the type in the low 16 bits and the ID in the high 16
            /// bits. For example, PR_DISPLAY_NAME = 30 | (0x3001 &lt;&lt; 16) = 0x3001001E.
            /// </summary>
            public const Int32 S_OK = 0x00000000;
            public const uint MV_FLAG = 0x1000;
            public const uint PT_UNSPECIFIED = 0;
            public const uint PT_NULL = 1;
            public const uint PT_I2 = 2;
            public const uint PT_LONG = 3;
            public const uint PT_R4 = 4;
            public const uint PT_DOUBLE = 5;
            public const uint PT_CURRENCY = 6;
            public const uint PT_APPTIME = 7;
            public const uint PT_ERROR = 10;
            public const uint PT_BOOLEAN = 11;
            public const uint PT_OBJECT = 13;
            public const uint PT_I8 = 20;
            public const uint PT_STRING8 = 30;
            public const uint PT_UNICODE = 31;
            public const uint PT_SYSTIME = 64;
            public const uint PT_CLSID = 72;
            public const uint PT_BINARY = 258;
            public const uint PT_MV_TSTRING = (PT_STRING8 | MV_FLAG);
            public const uint PR_SENDER_ADDRTYPE = ((PT_STRING8) | (0x0C1E << 16));
            public const uint PR_SENDER_EMAIL_ADDRESS = ((PT_STRING8) | (0x0C1F << 16));
            public const uint PR_SENDER_NAME = ((PT_STRING8) | (0x0C1A << 16));
            public const uint PR_ADDRTYPE = ((PT_STRING8) | (0x3002 << 16));
            public const uint PR_ADDRTYPE_W = ((PT_UNICODE) | (0x3002 << 16));
            public const uint PR_EMAIL_ADDRESS = ((PT_STRING8) | (0x3003 << 16));
            public const uint PR_EMAIL_ADDRESS_W = ((PT_UNICODE) | (0x3003 << 16));
            public const uint PR_DISPLAY_NAME = ((PT_STRING8) | (0x3001 << 16));
            public const uint PR_DISPLAY_NAME_W = ((PT_UNICODE) | (0x3001 << 16));
            public const uint PR_ENTRYID = ((PT_BINARY) | (0x0FFF << 16));
            /// <summary>
            /// PT_MV_TSTRING is 30 | 0x1000 = 0x101E. The "u" on 0x800F keeps the shifted value,
            /// 0x800F0000, unsigned, because it does not fit in a signed int.
            /// </summary>
            public const uint PR_EMS_AB_PROXY_ADDRESSES = ((PT_MV_TSTRING) | (0x800Fu << 16));
            public const uint PR_SMTP_ADDRESS = ((PT_STRING8) | (0x39FE << 16));
            public const uint PR_SMTP_ADDRESS_W = ((PT_UNICODE) | (0x39FE << 16));
            public const uint MAPI_NEW_SESSION = 0x00000002;
            public const uint MAPI_FORCE_DOWNLOAD = 0x00001000;
            public const uint MAPI_LOGON_UI = 0x00000001;
            public const uint MAPI_ALLOW_OTHERS = 0x00000008;
            public const uint MAPI_EXPLICIT_PROFILE = 0x00000010;
            public const uint MAPI_EXTENDED = 0x00000020;
            public const uint MAPI_SERVICE_UI_ALWAYS = 0x00002000;
            public const uint MAPI_NO_MAIL = 0x00008000;
            public const uint MAPI_USE_DEFAULT = 0x00000040;
            public const string IID_IMAPIProp = "00020303-0000-0000-C000-000000000046";
            public const uint AB_NO_DIALOG = 0x00000001;
            public const uint MAPI_DIALOG = 0x00000008;

            /// <summary>
            /// The entry points are decorated 32-bit stdcall export names, where the number after
            /// "@" is the argument size in bytes: 12 for three 4-byte arguments, and 20 for
            /// MAPILogonEx's five.
            /// </summary>
            [DllImport("MAPI32.DLL", SetLastError = false, BestFitMapping = false, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = false, EntryPoint = "HrGetOneProp@12")]
            public static extern int HrGetOneProp(IntPtr pmp, uint ulPropTag, out IntPtr ppProp);

            [DllImport("MAPI32.DLL", SetLastError = false, BestFitMapping = false, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = false, EntryPoint = "MAPIFreeBuffer@4")]
            public static extern void MAPIFreeBuffer(IntPtr lpBuffer);

            [DllImport("MAPI32.DLL", SetLastError = false, BestFitMapping = false, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = false, EntryPoint = "MAPIInitialize@4")]
            public static extern int MAPIInitialize(IntPtr lpMapiInit);

            [DllImport("MAPI32.DLL", SetLastError = false, BestFitMapping = false, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = false, EntryPoint = "MAPILogonEx@20")]
            public static extern int MAPILogonEx(uint ulUIParam, [MarshalAs(UnmanagedType.LPWStr)] string lpszProfileName, [MarshalAs(UnmanagedType.LPWStr)] string lpszPassword, uint flFlags, out IntPtr lppSession);
        }

        /// <summary>
        /// A COM import must list its methods in exact vtable order: first the IMAPIProp methods
        /// from GetLastError to GetIDsFromNames, then the address-book methods. Inserting or
        /// reordering an entry would make OpenEntry and ResolveName call the wrong slots.
        /// PreserveSig returns HRESULTs instead of throwing.
        /// </summary>
        [ComImport, ComVisible(false), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00020309-0000-0000-C000-000000000046")]
        public interface IAddrBook
        {
            [PreserveSig]
            int GetLastError(int hResult, uint ulFlags, out IntPtr lppMAPIError);
            [PreserveSig]
            int SaveChanges(uint ulFlags);
            [PreserveSig]
            int GetProps(IntPtr lpPropTagArray, uint ulFlags, out uint lpcValues, out IntPtr lppPropArray);
            [PreserveSig]
            int GetPropList(uint ulFlags, out IntPtr lppPropTagArray);
            [PreserveSig]
            int OpenProperty(uint ulPropTag, ref Guid lpiid, uint ulInterfaceOptions, uint ulFlags, out IntPtr lppUnk);
            [PreserveSig]
            int SetProps(uint cValues, IntPtr lpPropArray, out IntPtr lppProblems);
            [PreserveSig]
            int DeleteProps(IntPtr lpPropTagArray, out IntPtr lppProblems);
            [PreserveSig]
            int CopyTo(uint ciidExclude, ref Guid rgiidExclude, IntPtr lpExcludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems);
            [PreserveSig]
            int CopyProps(IntPtr lpIncludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems);
            [PreserveSig]
            int GetNamesFromIDs(out IntPtr lppPropTags, ref Guid lpPropSetGuid, uint ulFlags, out uint lpcPropNames, out IntPtr lpppPropNames);
            [PreserveSig]
            int GetIDsFromNames(uint cPropNames, ref IntPtr lppPropNames, uint ulFlags, out IntPtr lppPropTags);
            [PreserveSig]
            int OpenEntry(uint cbEntryID, IntPtr lpEntryID, IntPtr lpInterface, uint ulFlags, out uint lpulObjType, out IntPtr lppUnk);
            [PreserveSig]
            int CompareEntryIDs(uint cbEntryID1, IntPtr lpEntryID1, uint cbEntryID2, IntPtr lpEntryID2, uint ulFlags, out uint lpulResult);
            [PreserveSig]
            int Advise(uint cbEntryID, IntPtr lpEntryID, uint ulEventMask, IntPtr lpAdviseSink, out uint lpulConnection);
            [PreserveSig]
            int Unadvise(uint ulConnection);
            [PreserveSig]
            int CreateOneOff([MarshalAs(UnmanagedType.LPWStr)] string lpszName, [MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType, [MarshalAs(UnmanagedType.LPWStr)] string lpszAddress, uint ulFlags, out uint lpcbEntryID, out IntPtr lppEntryID);
            [PreserveSig]
            int NewEntry(uint ulUIParam, uint ulFlags, uint cbEIDContainer, IntPtr lpEIDContainer, uint cbEIDNewEntryTpl, IntPtr lpEIDNewEntryTpl, out uint lpcbEIDNewEntry, out IntPtr lppEIDNewEntry);
            [PreserveSig]
            int ResolveName(uint ulUIParam, uint ulFlags, [MarshalAs(UnmanagedType.LPWStr)] string lpszNewEntryTitle, IntPtr lpAdrList);
            [PreserveSig]
            int Address(out uint lpulUIParam, IntPtr lpAdrParms, out IntPtr lppAdrList);
            [PreserveSig]
            int Details(out uint lpulUIParam, IntPtr lpfnDismiss, IntPtr lpvDismissContext, uint cbEntryID, IntPtr lpEntryID, IntPtr lpfButtonCallback, IntPtr lpvButtonContext, [MarshalAs(UnmanagedType.LPWStr)] string lpszButtonText, uint ulFlags);
            [PreserveSig]
            int RecipOptions(uint ulUIParam, uint ulFlags, IntPtr lpRecip);
            [PreserveSig]
            int QueryDefaultRecipOpt([MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType, uint ulFlags, out uint lpcValues, out IntPtr lppOptions);
            [PreserveSig]
            int GetPAB(out uint lpcbEntryID, out IntPtr lppEntryID);
            [PreserveSig]
            int SetPAB(uint cbEntryID, IntPtr lpEntryID);
            [PreserveSig]
            int GetDefaultDir(out uint lpcbEntryID, out IntPtr lppEntryID);
            [PreserveSig]
            int SetDefaultDir(uint cbEntryID, IntPtr lpEntryID);
            [PreserveSig]
            int GetSearchPath(uint ulFlags, out IntPtr lppSearchPath);
            [PreserveSig]
            int SetSearchPath(uint ulFlags, IntPtr lpSearchPath);
            [PreserveSig]
            int PrepareRecips(uint ulFlags, IntPtr lpSPropTagArray, IntPtr lpRecipList);

        }

        /// <summary>
        /// Same vtable-order rule as IAddrBook. Only OpenAddressBook is called, but every preceding
        /// slot must still be declared so that it lands at the right position.
        /// </summary>
        [ComImport, ComVisible(false), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00020300-0000-0000-C000-000000000046")]
        public interface IMAPISession
        {
            [PreserveSig]
            int GetLastError(int hResult, uint ulFlags, out IntPtr lppMAPIError);
            [PreserveSig]
            int GetMsgStoresTable(uint ulFlags, out IntPtr lppTable);
            [PreserveSig]
            int OpenMsgStore(uint ulUIParam, uint cbEntryID, IntPtr lpEntryID, ref Guid lpInterface, uint ulFlags, out IntPtr lppMDB);
            [PreserveSig]
            int OpenAddressBook(uint ulUIParam, IntPtr lpInterface, uint ulFlags, out IntPtr lppAdrBook);
            [PreserveSig]
            int OpenProfileSection(ref Guid lpUID, ref Guid lpInterface, uint ulFlags, out IntPtr lppProfSect);
            [PreserveSig]
            int GetStatusTable(uint ulFlags, out IntPtr lppTable);
            [PreserveSig]
            int OpenEntry(uint cbEntryID, IntPtr lpEntryID, ref Guid lpInterface, uint ulFlags, out uint lpulObjType, out IntPtr lppUnk);
            [PreserveSig]
            int CompareEntryIDs(uint cbEntryID1, IntPtr lpEntryID1, uint cbEntryID2, IntPtr lpEntryID2, uint ulFlags, out uint lpulResult);
            [PreserveSig]
            int Advise(uint cbEntryID, IntPtr lpEntryID, uint ulEventMask, IntPtr lpAdviseSink, out uint lpulConnection);
            [PreserveSig]
            int Unadvise(uint ulConnection);
            [PreserveSig]
            int MessageOptions(uint ulUIParam, uint ulFlags, [MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType, IntPtr lpMessage);
            [PreserveSig]
            int QueryDefaultMessageOpt([MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType, uint ulFlags, out uint lpcValues, out IntPtr lppOptions);
            [PreserveSig]
            int EnumAdrTypes(uint ulFlags, out uint lpcAdrTypes, out IntPtr lpppszAdrTypes);
            [PreserveSig]
            int QueryIdentity(out uint lpcbEntryID, out IntPtr lppEntryID);
            [PreserveSig]
            int Logoff(uint ulUIParam, uint ulFlags, uint ulReserved);
            [PreserveSig]
            int SetDefaultStore(uint ulFlags, uint cbEntryID, IntPtr lpEntryID);
            [PreserveSig]
            int AdminServices(uint ulFlags, out IntPtr lppServiceAdmin);
            [PreserveSig]
            int ShowForm(uint ulUIParam, IntPtr lpMsgStore, IntPtr lpParentFolder, ref Guid lpInterface, uint ulMessageToken, IntPtr lpMessageSent, uint ulFlags, uint ulMessageStatus, uint ulMessageFlags, uint ulAccess, [MarshalAs(UnmanagedType.LPWStr)] string lpszMessageClass);
            [PreserveSig]
            int PrepareForm(ref Guid lpInterface, IntPtr lpMessage, out uint lpulMessageToken);
        }

        /// <summary>
        /// Mirrors the 16-byte MAPI property value: the tag, 4 bytes of padding, and an 8-byte
        /// union read as a long. Callers split that long into count and pointer halves or treat it
        /// as a pointer, depending on the property type.
        /// </summary>
        public struct SPropValue
        {
            public uint ulPropTag;
            public uint dwAlignPad;
            public long Value;
        }
    }    
}
