// Stand-in for Outlook itself (the host): an Inbox of mails loaded from .eml files with MimeKit, the active
// explorer's selection, and the Inbox storage item, kept in memory. Every Outlook object it hands to the
// add-in is a COM wrapper (see Com), so that the add-in's Marshal.ReleaseComObject calls succeed under Mono.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The Outlook application: the Inbox, the mails selected in the explorer and the Inbox's storage items.</summary>
    public class ApplicationClass : _Application, NameSpace, MAPIFolder
    {
        private readonly List<MimeMessage> inbox = new List<MimeMessage>();
        private readonly Dictionary<string, Storage> storages = new Dictionary<string, Storage>();

        /// <summary>Indexes into the Inbox of the mails selected in the active explorer.</summary>
        public List<int> Selected { get; } = new List<int>();

        /// <summary>Loads an .eml file into the Inbox and returns its subject.</summary>
        public string LoadMail(string emlPath)
        {
            MimeMessage message = MimeMessage.Load(emlPath);
            inbox.Add(message);
            return message.Subject;
        }

        public Explorer ActiveExplorer()
        {
            return Com.Wrap<Explorer>(new ExplorerImpl(Selected.Select(i => inbox[i]).ToList()));
        }

        public NameSpace Session { get { return this; } }

        /// <summary>
        /// FolderType is ignored: any default folder asked for is this one Inbox, unlike Outlook,
        /// which returns the requested folder.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) { return this; }

        public StorageItem GetStorage(string StorageIdentifier, OlStorageIdentifierType StorageIdentifierType)
        {
            if (!storages.ContainsKey(StorageIdentifier))
                storages[StorageIdentifier] = new Storage();
            return storages[StorageIdentifier];
        }

        private class Storage : StorageItem, UserProperties
        {
            private readonly Dictionary<string, Property> properties = new Dictionary<string, Property>();
            public UserProperties UserProperties { get { return this; } }
            /// <summary>
            /// Save does nothing in this stub, so properties live only in memory for the life of
            /// this object, unlike Outlook, where StorageItem.Save writes the storage item to the
            /// store.
            /// </summary>
            public void Save() { }
            public UserProperty Find(string Name) { return properties.TryGetValue(Name, out Property p) ? p : null; }
            /// <summary>
            /// The Type argument is ignored: every new property starts as an empty string whatever
            /// type is asked for, unlike Outlook, which creates a property of the given type.
            /// </summary>
            public UserProperty Add(string Name, OlUserPropertyType Type) { return properties[Name] = new Property(); }
        }

        private class Property : UserProperty
        {
            public object Value { get; set; } = "";
        }
    }

    // The implementing side of MailItem: the same interface, with the date as an OLE date (what crosses COM).
    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000001"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface MailItemData
    {
        string Subject { get; }
        string Body { get; }
        string HTMLBody { get; }
        OlBodyFormat BodyFormat { get; }
        string SenderName { get; }
        string To { get; }
        string CC { get; }
        string BCC { get; }
        string ReceivedByName { get; }
        double ReceivedTime { get; }
        Attachments Attachments { get; }
        Recipients Recipients { get; }
        PropertyAccessor PropertyAccessor { get; }
        MailItem Reply();
        void SaveAs(string Path, OlSaveAsType Type);
    }

    internal class ExplorerImpl : Explorer
    {
        private readonly List<MimeMessage> mails;
        public ExplorerImpl(List<MimeMessage> mails) { this.mails = mails; }
        public Selection Selection { get { return Com.Wrap<Selection>(new SelectionImpl(mails)); } }
    }

    internal class SelectionImpl : Selection
    {
        private readonly List<MimeMessage> mails;
        public SelectionImpl(List<MimeMessage> mails) { this.mails = mails; }
        public int Count { get { return mails.Count; } }
        public object this[int Index] { get { return Com.Wrap<MailItem>(new Mail(mails[Index - 1])); } }
    }

    internal class Mail : MailItemData
    {
        private readonly MimeMessage message;
        public Mail(MimeMessage message) { this.message = message; }

        public string Subject { get { return message.Subject; } }
        /// <summary>
        /// With no text part, the plain body is the HTML with its tags stripped; entities and line
        /// breaks are left as they are, unlike Outlook's own conversion.
        /// </summary>
        public string Body { get { return message.TextBody ?? Regex.Replace(message.HtmlBody ?? "", "<[^>]*>", ""); } }
        public string HTMLBody { get { return message.HtmlBody; } }
        public OlBodyFormat BodyFormat { get { return message.HtmlBody != null ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain; } }
        public string SenderName { get { return Names(message.From.Mailboxes.Take(1)); } }
        public string To { get { return Names(message.To.Mailboxes); } }
        public string CC { get { return Names(message.Cc.Mailboxes); } }
        public string BCC { get { return Names(message.Bcc.Mailboxes); } }
        /// <summary>
        /// The first To address stands for the receiving account, unlike Outlook, which names the
        /// mailbox that actually received the mail.
        /// </summary>
        public string ReceivedByName { get { return Names(message.To.Mailboxes.Take(1)); } }
        /// <summary>
        /// The time comes from the Date header, the time the mail was sent, unlike Outlook, which
        /// records when the mail was received.
        /// </summary>
        public double ReceivedTime { get { return message.Date.LocalDateTime.ToOADate(); } }

        public Attachments Attachments
        {
            get
            {
                var parts = message.BodyParts.OfType<MimePart>().Where(p => p.IsAttachment || p.ContentId != null);
                return Com.Wrap<Attachments>(new Items(parts.Select(p => Com.Wrap<Attachment>(new AttachmentImpl(p)))));
            }
        }

        public Recipients Recipients
        {
            get
            {
                var to = message.To.Mailboxes.Select(m => Com.Wrap<Recipient>(new RecipientImpl(m, OlMailRecipientType.olTo)));
                var cc = message.Cc.Mailboxes.Select(m => Com.Wrap<Recipient>(new RecipientImpl(m, OlMailRecipientType.olCC)));
                return Com.Wrap<Recipients>(new Items(to.Concat(cc)));
            }
        }

        public PropertyAccessor PropertyAccessor
        {
            get
            {
                var headers = new MemoryStream();
                message.Headers.WriteTo(headers);
                return Com.Wrap<PropertyAccessor>(new Properties { { "0x007D001E", System.Text.Encoding.UTF8.GetString(headers.ToArray()) } });
            }
        }

        public MailItem Reply()
        {
            // The reply has only a subject and addressees, with no quoted original body, unlike
            // Outlook's Reply, which quotes the original message.
            var reply = new MimeMessage { Subject = "RE: " + message.Subject };
            reply.To.AddRange(message.ReplyTo.Count > 0 ? message.ReplyTo : message.From);
            return Com.Wrap<MailItem>(new Mail(reply));
        }

        public void SaveAs(string Path, OlSaveAsType Type)
        {
            if (Type == OlSaveAsType.olTXT)
                File.WriteAllText(Path, Body);
            else if (Type == OlSaveAsType.olHTML)
                File.WriteAllText(Path, HTMLBody ?? Body);
            else
                message.WriteTo(Path); // MSG, Word and RTF are Outlook's own writers: the stand-in gives the mail's source
        }

        private static string Names(IEnumerable<MailboxAddress> mailboxes)
        {
            var names = mailboxes.Select(m => string.IsNullOrEmpty(m.Name) ? m.Address : m.Name).ToList();
            return names.Count == 0 ? null : string.Join("; ", names);
        }
    }

    internal class AttachmentImpl : Attachment
    {
        private readonly MimePart part;
        public AttachmentImpl(MimePart part) { this.part = part; }

        public string FileName { get { return part.FileName ?? part.ContentId + "." + part.ContentType.MediaSubtype; } }
        public string DisplayName { get { return FileName; } }
        /// <summary>
        /// Every attachment reports by-value, unlike Outlook, which also reports embedded items and
        /// links as their own types.
        /// </summary>
        public OlAttachmentType Type { get { return OlAttachmentType.olByValue; } }

        public PropertyAccessor PropertyAccessor
        {
            get
            {
                var properties = new Properties { { "0x370E001E", part.ContentType.MimeType } };
                if (part.ContentId != null)
                    properties.Add("0x3712001E", part.ContentId);
                return Com.Wrap<PropertyAccessor>(properties);
            }
        }

        public void SaveAsFile(string Path)
        {
            using (var file = File.Create(Path))
                part.Content.DecodeTo(file);
        }
    }

    internal class RecipientImpl : Recipient, AddressEntry
    {
        private readonly MailboxAddress mailbox;
        private readonly OlMailRecipientType type;
        public RecipientImpl(MailboxAddress mailbox, OlMailRecipientType type) { this.mailbox = mailbox; this.type = type; }

        int Recipient.Type { get { return (int)type; } }
        public AddressEntry AddressEntry { get { return Com.Wrap<AddressEntry>(new RecipientImpl(mailbox, type)); } }
        /// <summary>
        /// Every address entry reports SMTP, unlike Outlook, which reports EX for Exchange users.
        /// </summary>
        string AddressEntry.Type { get { return "SMTP"; } }
        public string Address { get { return mailbox.Address; } }
        public PropertyAccessor PropertyAccessor { get { return Com.Wrap<PropertyAccessor>(new Properties { { "0x39FE001E", mailbox.Address } }); } }
    }

    /// <summary>MAPI properties by their tag, as PropertyAccessor reads them ("http://schemas.microsoft.com/mapi/proptag/0x...").</summary>
    internal class Properties : Dictionary<string, string>, PropertyAccessor
    {
        public object GetProperty(string SchemaName)
        {
            string tag = SchemaName.Substring(SchemaName.LastIndexOf('/') + 1);
            if (!TryGetValue(tag, out string value))
                throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.", unchecked((int)0x8004010F));
            return value;
        }
    }

    internal class Items : Attachments, Recipients
    {
        private readonly List<object> items;
        public Items(IEnumerable<object> items) { this.items = items.ToList(); }
        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>
    /// Hands out managed objects as COM objects: a small native IUnknown whose QueryInterface answers with a copy of
    /// the COM-callable wrapper of the implementing object (a copy, or Mono would know its own wrapper and unwrap it).
    /// </summary>
    internal static class Com
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int QueryInterfaceFunc(IntPtr self, ref Guid iid, out IntPtr ppv);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint RefCountFunc(IntPtr self);

        private static readonly Guid IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        private static readonly QueryInterfaceFunc queryInterface = QueryInterface;
        private static readonly RefCountFunc refCount = self => 1;
        private static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
        private static readonly IntPtr vtable = VTable();

        [ComImport, Guid("4F4A2001-0000-4000-8000-0000000000FF")]
        private class ComObject { }

        public static T Wrap<T>(object impl)
        {
            IntPtr unknown = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(unknown, vtable);
            lock (objects)
                objects[unknown] = impl;
            return (T)Marshal.GetTypedObjectForIUnknown(unknown, typeof(ComObject));
        }

        private static IntPtr VTable()
        {
            IntPtr table = Marshal.AllocHGlobal(3 * IntPtr.Size);
            Marshal.WriteIntPtr(table, Marshal.GetFunctionPointerForDelegate(queryInterface));
            Marshal.WriteIntPtr(table, IntPtr.Size, Marshal.GetFunctionPointerForDelegate(refCount));
            Marshal.WriteIntPtr(table, 2 * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(refCount));
            return table;
        }

        private static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            ppv = IntPtr.Zero;
            if (iid == IUnknown)
            {
                ppv = self;
                return 0;
            }
            object impl;
            lock (objects)
                impl = objects[self];
            Guid wanted = iid;
            Type itf = impl.GetType().GetInterfaces().FirstOrDefault(i => i.IsImport && i.GUID == wanted);
            if (itf == null)
                return unchecked((int)0x80004002); // E_NOINTERFACE
            IntPtr wrapper = Marshal.GetComInterfaceForObject(impl, itf);
            ppv = Marshal.AllocHGlobal(2 * IntPtr.Size);
            Marshal.WriteIntPtr(ppv, Marshal.ReadIntPtr(wrapper));
            Marshal.WriteIntPtr(ppv, IntPtr.Size, Marshal.ReadIntPtr(wrapper, IntPtr.Size));
            return 0;
        }
    }
}
