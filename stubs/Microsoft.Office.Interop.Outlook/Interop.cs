// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's object model, the host): the types and members the add-in calls.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }
    public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5, olOLE = 6 }
    public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }
    public enum OlSaveAsType { olTXT = 0, olRTF = 1, olTemplate = 2, olMSG = 3, olDoc = 4, olHTML = 5, olVCard = 6, olVCal = 7, olICal = 8, olMSGUnicode = 9, olMHTML = 10 }
    public enum OlDefaultFolders { olFolderInbox = 6 }
    public enum OlStorageIdentifierType { olIdentifyByEntryID = 0, olIdentifyByMessageClass = 1, olIdentifyBySubject = 2 }
    public enum OlUserPropertyType { olText = 1 }

    /// <summary>
    /// Outlook's own object model is built on IDispatch and uses Outlook's interface ids, while
    /// these are IUnknown-only interfaces with their own GUIDs, so only objects made for this
    /// assembly fit them, not a running Outlook.
    /// </summary>
    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000001"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface MailItem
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
        DateTime ReceivedTime { get; }
        Attachments Attachments { get; }
        Recipients Recipients { get; }
        PropertyAccessor PropertyAccessor { get; }
        MailItem Reply();
        void SaveAs(string Path, OlSaveAsType Type);
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000002"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Attachments
    {
        int Count { get; }
        IEnumerator GetEnumerator();
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000003"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Attachment
    {
        string FileName { get; }
        string DisplayName { get; }
        OlAttachmentType Type { get; }
        PropertyAccessor PropertyAccessor { get; }
        void SaveAsFile(string Path);
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000004"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000005"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Recipients
    {
        IEnumerator GetEnumerator();
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000006"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Recipient
    {
        int Type { get; }
        AddressEntry AddressEntry { get; }
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000007"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface AddressEntry
    {
        string Type { get; }
        string Address { get; }
        PropertyAccessor PropertyAccessor { get; }
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000008"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Selection
    {
        int Count { get; }
        object this[int Index] { [return: MarshalAs(UnmanagedType.IUnknown)] get; }
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-000000000009"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Explorer
    {
        Selection Selection { get; }
    }

    [ComImport, Guid("4F4A2001-0000-4000-8000-00000000000A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Inspector
    {
        object CurrentItem { [return: MarshalAs(UnmanagedType.IUnknown)] get; }
    }

    // The application and the settings storage are handed to the add-in as managed objects: it never releases them.
    public interface _Application
    {
        Explorer ActiveExplorer();
        NameSpace Session { get; }
    }

    public interface NameSpace
    {
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    public interface MAPIFolder
    {
        StorageItem GetStorage(string StorageIdentifier, OlStorageIdentifierType StorageIdentifierType);
    }

    public interface StorageItem
    {
        UserProperties UserProperties { get; }
        void Save();
    }

    public interface UserProperties
    {
        UserProperty Find(string Name);
        UserProperty Add(string Name, OlUserPropertyType Type);
    }

    public interface UserProperty
    {
        object Value { get; set; }
    }
}
