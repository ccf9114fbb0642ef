// Stand-in for the Outlook object model (not the real interop): an application whose session has one inbox, a folder of
// .eml files (one MailItem per file, sorted by file name), an explorer whose selection the host sets, and inspectors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class StubApplication : Application
    {
        private readonly StubExplorer _explorer = new StubExplorer();
        private readonly StubNameSpace _session;

        public StubApplication(string mailboxFolder)
        {
            _session = new StubNameSpace(new StubFolder(Path.GetFullPath(mailboxFolder)));
        }

        public Explorer ActiveExplorer() => _explorer;
        public NameSpace Session => _session;
    }

    public class StubInspector : Inspector
    {
        public StubInspector(MailItem item) { CurrentItem = item; }
        public object CurrentItem { get; }
        // No Word editor in the stand-in.
        public object WordEditor => null;
    }

    internal class StubNameSpace : NameSpace
    {
        private readonly Folder _inbox;
        internal StubNameSpace(Folder inbox) { _inbox = inbox; }
        // The mailbox folder is the only folder there is.
        public Folder GetDefaultFolder(OlDefaultFolders FolderType) => _inbox;
    }

    internal class StubFolder : Folder
    {
        private readonly string _dir;
        private readonly Dictionary<string, StubMailItem> _mails = new Dictionary<string, StubMailItem>();
        internal StubFolder(string dir) { _dir = dir; }

        public Items Items
        {
            get
            {
                var items = new StubItems();
                foreach (string file in Directory.GetFiles(_dir, "*.eml").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
                {
                    if (!_mails.TryGetValue(file, out StubMailItem mail))
                        _mails[file] = mail = new StubMailItem(file);
                    items.List.Add(mail);
                }
                return items;
            }
        }

        // Hidden items are files in the mailbox folder named after their identifier (the subject).
        public StorageItem GetStorage(string StorageIdentifier, OlStorageIdentifierType StorageIdentifierType)
            => new StubStorageItem(Path.Combine(_dir, StorageIdentifier));
    }

    internal class StubExplorer : Explorer
    {
        private readonly StubSelection _selection = new StubSelection();
        public Selection Selection => _selection;
        public void ClearSelection() => _selection.List.Clear();
        public void AddToSelection(object Item) { if (!_selection.List.Contains(Item)) _selection.List.Add(Item); }
    }

    // Collections are 1-based, as in Outlook.
    internal class StubList<T> : IEnumerable
    {
        internal readonly List<T> List = new List<T>();
        public int Count => List.Count;
        protected T At(object index) => List[Convert.ToInt32(index) - 1];
        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }
    internal class StubItems : StubList<object>, Items { public object this[object Index] => At(Index); }
    internal class StubSelection : StubList<object>, Selection { public object this[object Index] => At(Index); }
    internal class StubRecipients : StubList<Recipient>, Recipients { public Recipient this[object Index] => At(Index); }
    internal class StubAttachments : StubList<Attachment>, Attachments { public Attachment this[object Index] => At(Index); }
}
