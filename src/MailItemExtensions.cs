/*
 * Reads an Outlook mail's transport headers into a name/value collection, and turns a
 * System.Net.Mail message into RFC 822 bytes by having SmtpClient write it into a private pickup
 * directory and then copying that file out. The two methods share no state.
 */
namespace outlook2jira
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Net.Mail;
    using System.Text.RegularExpressions;
    using Microsoft.Office.Interop.Outlook;

    public static class MailItemExtensions
    {
        /// <summary>
        /// MAPI property name passed to PropertyAccessor.GetProperty; its value is read as the
        /// header block's text.
        /// </summary>
        private const string TRANSPORT_MESSAGE_HEADERS = "http://schemas.microsoft.com/mapi/proptag/0x007D001E";

        /// <summary>
        /// The mail's transport headers (folded lines joined), as Outlook keeps them from the received MIME message.
        /// </summary>
        public static NameValueCollection HeaderCollection(MailItem mailItem)
        {
            NameValueCollection headers = new NameValueCollection();
            PropertyAccessor propertyAccessor = mailItem.PropertyAccessor;
            string headerText = (string)propertyAccessor.GetProperty(TRANSPORT_MESSAGE_HEADERS);
            // Continuation lines are joined first: a line break followed by spaces or tabs becomes
            // one space. Without this, a Subject folded over two lines would be read as one header
            // plus a second line that has no name.
            headerText = Regex.Replace(headerText, @"\r?\n[ \t]+", " ");
            foreach (string line in headerText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                // Lines with no colon, or with a colon at position 0, are skipped. Add keeps
                // repeated names such as Received, and reading such a name returns all its values
                // joined with commas.
                if (colon > 0)
                {
                    headers.Add(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
                }
            }
            return headers;
        }

        /// <summary>
        /// Writes the message in RFC 822 form (.eml) into the stream.
        /// </summary>
        public static void ToEMLStream(this MailMessage message, Stream stream)
        {
            // Each call gets a fresh directory, so the files found after Send can only be this
            // message's, and parallel calls don't collide.
            string pickupDirectory = Path.Combine(Path.GetTempPath(), "outlook2jira-eml-" + Guid.NewGuid());
            Directory.CreateDirectory(pickupDirectory);
            try
            {
                using (SmtpClient client = new SmtpClient())
                {
                    // In pickup mode Send writes the message as a .eml file instead of contacting
                    // a server, so no host is set.
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = pickupDirectory;
                    client.Send(message);
                }
                foreach (string file in Directory.GetFiles(pickupDirectory))
                {
                    using (FileStream eml = File.OpenRead(file))
                    {
                        eml.CopyTo(stream);
                    }
                }
            }
            finally
            {
                // This runs even when Send or the copy throws, and removes the directory with its
                // file. The target stream is left positioned after the copied bytes, so a caller
                // that reads it back must rewind first.
                Directory.Delete(pickupDirectory, true);
            }
        }
    }
}
