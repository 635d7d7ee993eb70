// Stand-in for the mail client and its plug-in API: the mail store. Each folder is a directory
// holding a ".id" file with its id, each message an "<id>.eml" file; ".next" at the root holds the
// next free id (one counter for folders and messages), so ids stay the same across runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EvtaTor;
using MimeKit;

namespace MailHost
{
    public class Store
    {
        readonly Dictionary<int, string> folders = new Dictionary<int, string>();

        public string Root { get; }
        public int RootId { get; private set; }

        /// <summary>Every change: (transaction, folder id, object id, new parent id).</summary>
        public event Action<tagDATABASE_TRANSACTION, int, int, int> Changed;

        /// <summary>A message arrived from outside (deliver): (folder id, message id), after its insert.</summary>
        public event Action<int, int> Delivered;

        public Store(string path)
        {
            Root = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Root);
            Scan();
            RootId = FolderId(Root);
        }

        // Reads the folder ids, giving each new directory and each message file not named
        // "<id>.eml" a new id.
        void Scan()
        {
            folders.Clear();
            foreach (string dir in new[] { Root }.Concat(Directory.GetDirectories(Root, "*", SearchOption.AllDirectories)))
            {
                if (dir.Substring(Root.Length).Contains(Path.DirectorySeparatorChar + "."))
                    continue;
                string idFile = Path.Combine(dir, ".id");
                int id;
                if (!File.Exists(idFile) || !int.TryParse(File.ReadAllText(idFile).Trim(), out id))
                    File.WriteAllText(idFile, (id = NewId()).ToString(CultureInfo.InvariantCulture));
                folders[id] = dir;
                int msgId;
                foreach (string file in Directory.GetFiles(dir, "*.eml"))
                    if (!Path.GetFileName(file).StartsWith(".") && !int.TryParse(Path.GetFileNameWithoutExtension(file), out msgId))
                        File.Move(file, Path.Combine(dir, NewId() + ".eml"));
            }
        }

        int FolderId(string dir)
        {
            return folders.First(p => p.Value == dir).Key;
        }

        /// <summary>Allocates an id; without ".next" it follows the highest id in the store.</summary>
        public int NewId()
        {
            string next = Path.Combine(Root, ".next");
            int id;
            if (!File.Exists(next) || !int.TryParse(File.ReadAllText(next).Trim(), out id))
                id = 1 + Directory.GetFiles(Root, "*", SearchOption.AllDirectories)
                    .Select(f => Path.GetFileName(f) == ".id" ? File.ReadAllText(f).Trim() : Path.GetFileNameWithoutExtension(f))
                    .Select(n => { int k; return int.TryParse(n, out k) ? k : 0; }).DefaultIfEmpty(0).Max();
            File.WriteAllText(next, (id + 1).ToString(CultureInfo.InvariantCulture));
            return id;
        }

        void Raise(tagDATABASE_TRANSACTION dt, int folderId, int objId, int newParentId)
        {
            Changed?.Invoke(dt, folderId, objId, newParentId);
        }

        public bool FolderExists(int id)
        {
            return folders.ContainsKey(id);
        }

        /// <summary>The folder's directory, or null when there is no such folder.</summary>
        public string FolderById(int id)
        {
            string dir;
            return folders.TryGetValue(id, out dir) ? dir : null;
        }

        public string FolderName(int id)
        {
            return Path.GetFileName(FolderById(id));
        }

        public int ParentOf(int id)
        {
            return id == RootId ? 0 : FolderId(Path.GetDirectoryName(FolderById(id)));
        }

        /// <summary>Child folder ids in the order they were made.</summary>
        public List<int> Children(int id)
        {
            string dir = FolderById(id);
            return folders.Where(p => Path.GetDirectoryName(p.Value) == dir).Select(p => p.Key).OrderBy(k => k).ToList();
        }

        /// <summary>A folder id, or the first folder with that name depth first; -1 when none.</summary>
        public int FindFolder(string nameOrId)
        {
            int id;
            if (int.TryParse(nameOrId, out id))
                return FolderExists(id) ? id : -1;
            return FindFolder(RootId, nameOrId);
        }

        int FindFolder(int parent, string name)
        {
            foreach (int child in Children(parent))
            {
                if (string.Equals(FolderName(child), name, StringComparison.OrdinalIgnoreCase))
                    return child;
                int found = FindFolder(child, name);
                if (found != -1)
                    return found;
            }
            return -1;
        }

        /// <summary>The folder with this name directly below a top folder (Inbox, Sent Items, ...); -1 when none.</summary>
        public int SpecialFolder(string name)
        {
            foreach (int top in Children(RootId))
                foreach (int child in Children(top))
                    if (string.Equals(FolderName(child), name, StringComparison.OrdinalIgnoreCase))
                        return child;
            return -1;
        }

        public bool IsSpecial(int id, string name)
        {
            return id != -1 && SpecialFolder(name) == id;
        }

        public string MessageFile(int folderId, int msgId)
        {
            string dir = FolderById(folderId);
            return dir == null ? null : Path.Combine(dir, msgId.ToString(CultureInfo.InvariantCulture) + ".eml");
        }

        public bool MessageExists(int folderId, int msgId)
        {
            string file = MessageFile(folderId, msgId);
            return file != null && File.Exists(file);
        }

        /// <summary>Message ids of a folder in ascending order.</summary>
        public List<int> Messages(int folderId)
        {
            var ids = new List<int>();
            string dir = FolderById(folderId);
            if (dir != null)
                foreach (string file in Directory.GetFiles(dir, "*.eml"))
                {
                    int id;
                    if (int.TryParse(Path.GetFileNameWithoutExtension(file), out id))
                        ids.Add(id);
                }
            ids.Sort();
            return ids;
        }

        public MimeMessage Load(int folderId, int msgId)
        {
            return MimeMessage.Load(MessageFile(folderId, msgId));
        }

        /// <summary>
        /// Writes a message. A new one (not yet in the folder) raises an insert; rewriting one
        /// keeps the time it entered the folder.
        /// </summary>
        public void Save(int folderId, int msgId, MimeMessage message)
        {
            string file = MessageFile(folderId, msgId);
            bool isNew = !File.Exists(file);
            DateTime entered = isNew ? DateTime.UtcNow : File.GetLastWriteTimeUtc(file);
            message.WriteTo(file);
            File.SetLastWriteTimeUtc(file, entered);
            if (isNew)
                Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_MESSAGE, folderId, msgId, 0);
        }

        /// <summary>A new message arrives in the folder; answers its id.</summary>
        public int Deliver(string file, int folderId)
        {
            MimeMessage message = MimeMessage.Load(file);
            int id = NewId();
            Save(folderId, id, message);
            Delivered?.Invoke(folderId, id);
            return id;
        }

        /// <summary>
        /// Marks a message read or unread. As in an mbox, a message is read when its "Status" header
        /// holds R; one without it is unread.
        /// </summary>
        public bool MarkRead(int folderId, int msgId, bool read)
        {
            if (!MessageExists(folderId, msgId))
                return false;
            MimeMessage message = Load(folderId, msgId);
            message.Headers["Status"] = read ? "RO" : "O";
            Save(folderId, msgId, message);
            Raise(read ? tagDATABASE_TRANSACTION.DALVEZA_TR_READ_MESSAGE : tagDATABASE_TRANSACTION.DALVEZA_TR_UNREAD_MESSAGE, folderId, msgId, 0);
            return true;
        }

        public bool DeleteMessage(int folderId, int msgId)
        {
            if (!MessageExists(folderId, msgId))
                return false;
            File.Delete(MessageFile(folderId, msgId));
            Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_DELETE_MESSAGE, folderId, msgId, 0);
            return true;
        }

        /// <summary>Moves a message, keeping its id; it enters the destination now.</summary>
        public bool MoveMessage(int srcFolderId, int destFolderId, int msgId)
        {
            if (!MessageExists(srcFolderId, msgId) || !FolderExists(destFolderId) || MessageExists(destFolderId, msgId))
                return false;
            string dest = MessageFile(destFolderId, msgId);
            File.Move(MessageFile(srcFolderId, msgId), dest);
            File.SetLastWriteTimeUtc(dest, DateTime.UtcNow);
            Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_DELETE_MESSAGE, srcFolderId, msgId, 0);
            Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_MESSAGE, destFolderId, msgId, 0);
            return true;
        }

        static bool ValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && !name.StartsWith(".") && name.IndexOfAny(new[] { '/', '\\' }) < 0;
        }

        /// <summary>Answers the new folder's id, or -1.</summary>
        public int CreateFolder(int parentId, string name)
        {
            string parent = FolderById(parentId);
            if (parent == null || !ValidName(name) || Directory.Exists(Path.Combine(parent, name)))
                return -1;
            string dir = Path.Combine(parent, name);
            Directory.CreateDirectory(dir);
            int id = NewId();
            File.WriteAllText(Path.Combine(dir, ".id"), id.ToString(CultureInfo.InvariantCulture));
            folders[id] = dir;
            Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_FOLDER, id, id, parentId);
            return id;
        }

        public bool RenameFolder(int id, string name)
        {
            if (id == RootId || !FolderExists(id) || !ValidName(name))
                return false;
            string dest = Path.Combine(Path.GetDirectoryName(FolderById(id)), name);
            if (Directory.Exists(dest))
                return false;
            Directory.Move(FolderById(id), dest);
            Scan();
            Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_RENAME_FOLDER, id, id, ParentOf(id));
            return true;
        }

        public bool MoveFolder(int id, int newParentId)
        {
            if (id == RootId || !FolderExists(id) || !FolderExists(newParentId))
                return false;
            string src = FolderById(id), parent = FolderById(newParentId);
            string dest = Path.Combine(parent, Path.GetFileName(src));
            if ((parent + Path.DirectorySeparatorChar).StartsWith(src + Path.DirectorySeparatorChar) || Directory.Exists(dest))
                return false;
            Directory.Move(src, dest);
            Scan();
            Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_MOVE_FOLDER, id, id, newParentId);
            return true;
        }

        /// <summary>Deletes the folder with its subfolders and mail.</summary>
        public bool DeleteFolder(int id)
        {
            if (id == RootId || !FolderExists(id))
                return false;
            int parent = ParentOf(id);
            Directory.Delete(FolderById(id), true);
            Scan();
            Raise(tagDATABASE_TRANSACTION.DALVEZA_TR_DELETE_FOLDER, id, id, parent);
            return true;
        }
    }
}
