// Stand-in for the Outlook and Word object models (Microsoft.Office.Interop.Outlook / .Word), not the real interop:
// the interfaces and enums named as Office names them (enum values as Office numbers them), with only the members the add-in calls.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlAttachmentType { olByValue = 1, olEmbeddeditem = 5, olOLE = 6 }
    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }
    public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }
    public enum OlRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }
    public enum OlSaveAsType { olTXT = 0, olRTF = 1, olMSG = 3, olDoc = 4, olHTML = 5 }
    /// <summary>
    /// OlDefaultFolders names only the inbox (6) in this stub; Outlook's enum also has the other
    /// default folders.
    /// </summary>
    public enum OlDefaultFolders { olFolderInbox = 6 }
    public enum OlStorageIdentifierType { olIdentifyByEntryID = 0, olIdentifyByMessageClass = 1, olIdentifyBySubject = 2 }
    /// <summary>
    /// OlUserPropertyType has only olText and olYesNo here; Outlook's enum also has number, date
    /// and other property types.
    /// </summary>
    public enum OlUserPropertyType { olText = 1, olYesNo = 6 }

    public interface _Application
    {
        Explorer ActiveExplorer();
        NameSpace Session { get; }
    }
    public interface Application : _Application { }

    public interface NameSpace
    {
        Folder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    public interface Folder
    {
        Items Items { get; }
        StorageItem GetStorage(string StorageIdentifier, OlStorageIdentifierType StorageIdentifierType);
    }

    public interface Items : IEnumerable
    {
        int Count { get; }
        object this[object Index] { get; }
    }

    public interface Explorer
    {
        Selection Selection { get; }
        void ClearSelection();
        void AddToSelection(object Item);
    }

    public interface Selection : IEnumerable
    {
        int Count { get; }
        object this[object Index] { get; }
    }

    public interface Inspector
    {
        object CurrentItem { get; }
        object WordEditor { get; }
    }

    public interface PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }

    public interface _MailItem
    {
        string Subject { get; }
        string Body { get; }
        string HTMLBody { get; }
        OlBodyFormat BodyFormat { get; }
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string To { get; }
        string CC { get; }
        string BCC { get; }
        DateTime ReceivedTime { get; }
        Recipients Recipients { get; }
        Attachments Attachments { get; }
        PropertyAccessor PropertyAccessor { get; }
        Inspector GetInspector { get; }
        MailItem Reply();
        void SaveAs(string Path, object Type);
    }
    public interface MailItem : _MailItem { }

    public interface Recipients : IEnumerable
    {
        int Count { get; }
        Recipient this[object Index] { get; }
    }

    public interface Recipient
    {
        string Name { get; }
        string Address { get; }
        int Type { get; }
        AddressEntry AddressEntry { get; }
        PropertyAccessor PropertyAccessor { get; }
    }

    public interface AddressEntry
    {
        string Name { get; }
        string Address { get; }
        string Type { get; }
        PropertyAccessor PropertyAccessor { get; }
    }

    public interface Attachments : IEnumerable
    {
        int Count { get; }
        Attachment this[object Index] { get; }
    }

    public interface Attachment
    {
        OlAttachmentType Type { get; }
        string FileName { get; }
        string DisplayName { get; }
        PropertyAccessor PropertyAccessor { get; }
        void SaveAsFile(string Path);
    }

    public interface StorageItem
    {
        int Size { get; }
        UserProperties UserProperties { get; }
        void Save();
        void Delete();
    }

    public interface UserProperties : IEnumerable
    {
        int Count { get; }
        UserProperty this[object Index] { get; }
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
        UserProperty Find(string Name, object Custom = null);
    }

    public interface UserProperty
    {
        string Name { get; }
        OlUserPropertyType Type { get; }
        object Value { get; set; }
    }
}

namespace Microsoft.Office.Interop.Word
{
    // Declared only so the add-in compiles: the stand-in has no Word editor (Inspector.WordEditor is null).
    public interface Document { Application Application { get; } }
    public interface Application { Selection Selection { get; } }
    public interface Selection { string Text { get; } }
}
