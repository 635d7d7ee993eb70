// Stand-in for the mail client and its plug-in API: the store's side of the API (the objects of
// SelviTia and MisaRix). Each method that hands out an object returns a new one, wrapped with
// ComRuntime.Wrap; the members nothing calls throw NotImplementedException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using MimeKit;
using SelviTia;
using Stubs;

namespace MailHost
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class WLMailApiInit : MisaRix.IWLMailApiInit, IConnectionPointContainer
    {
        internal readonly ConnectionPoints Points = new ConnectionPoints(typeof(MisaRix.IWLMailApiInitEvents));

        public int IsActive() => throw new NotImplementedException();
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { Points.EnumConnectionPoints(out ppEnum); }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal partial class FolderManager : IFolderManager
    {
        readonly Store store;

        internal FolderManager(Store store) { this.store = store; }

        public void ActivateGlobalNotification() { }
        public SelviTia.Folder GetInboxFolder(int accountId) => Folder.Wrap(store, store.SpecialFolder("Inbox"));
        public SelviTia.Folder GetOutboxFolder() => Folder.Wrap(store, store.SpecialFolder("Outbox"));
        public SelviTia.Folder GetSentFolder(int accountId) => Folder.Wrap(store, store.SpecialFolder("Sent Items"));
        public SelviTia.Folder GetDeletedFolder(int accountId) => Folder.Wrap(store, store.SpecialFolder("Deleted Items"));
        public SelviTia.Folder GetDraftFolder(int accountId) => Folder.Wrap(store, store.SpecialFolder("Drafts"));
        public SelviTia.Folder GetJunkFolder(int accountId) => throw new NotImplementedException();
        public SelviTia.Folder GetFolder(int folderId) => Folder.Wrap(store, folderId);
        public SelviTia.Folder GetFirstFolder() => Folder.Wrap(store, store.RootId);
        public SelviTia.Folder GetNextFolder() => throw new NotImplementedException();
        public SelviTia.Folder GetCurrentFolder() => throw new NotImplementedException();
        public int RenameFolder(int folderId, string newName) => store.RenameFolder(folderId, newName) ? 1 : 0;
        public int MoveFolder(int folderId, int newParentId) => store.MoveFolder(folderId, newParentId) ? 1 : 0;
        public int DeleteFolder(int folderId) => store.DeleteFolder(folderId) ? 1 : 0;
        public int CreateFolder(int parentFolderId, string name) => store.CreateFolder(parentFolderId, name);
        public int CopyMessage(int srcFolderId, int destFolderId, int msgId) => throw new NotImplementedException();
        public int MoveMessage(int srcFolderId, int destFolderId, int msgId) => store.MoveMessage(srcFolderId, destFolderId, msgId) ? 1 : 0;
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal partial class Folder : IFolder
    {
        readonly Store store;
        readonly int id;
        // Each folder object keeps its own cursors over its children and its messages.
        List<int> children, messages;
        int child, message;

        Folder(Store store, int id) { this.store = store; this.id = id; }

        internal static SelviTia.Folder Wrap(Store store, int id)
        {
            return store.FolderExists(id) ? ComRuntime.Wrap<SelviTia.Folder>(new Folder(store, id)) : null;
        }

        public int GetID() => id;

        public SelviTia.Folder GetFirstChild()
        {
            children = store.Children(id);
            child = 0;
            return GetNextChild();
        }

        public SelviTia.Folder GetNextChild()
        {
            while (children != null && child < children.Count)
            {
                SelviTia.Folder folder = Wrap(store, children[child++]);
                if (folder != null)
                    return folder;
            }
            return null;
        }

        public SelviTia.Message GetFirstMessage()
        {
            messages = store.Messages(id);
            message = 0;
            return GetNextMessage();
        }

        public SelviTia.Message GetNextMessage()
        {
            while (messages != null && message < messages.Count)
            {
                SelviTia.Message msg = GetMessage(messages[message++]);
                if (msg != null)
                    return msg;
            }
            return null;
        }

        public SelviTia.Message GetMessage(int msgId) => Message.Open(store, id, msgId);
        public SelviTia.Message CreateMessage(string msgSource, int status) => throw new NotImplementedException();
        public int DeleteMessage(int msgId, int permanent) => store.DeleteMessage(id, msgId) ? 1 : 0;
        public string GetName() => store.FolderName(id);
        public int IsNull() => 0;
        public int MarkAsRead(int msgId) => throw new NotImplementedException();
        public int MarkAsUnread(int msgId) => throw new NotImplementedException();
        public int GetSpecialFolderType() => throw new NotImplementedException();
        public int IsInbox() => store.IsSpecial(id, "Inbox") ? 1 : 0;
        public int IsOutbox() => store.IsSpecial(id, "Outbox") ? 1 : 0;
        public int IsSent() => store.IsSpecial(id, "Sent Items") ? 1 : 0;
        public int IsDeleted() => store.IsSpecial(id, "Deleted Items") ? 1 : 0;
        public int IsDraft() => store.IsSpecial(id, "Drafts") ? 1 : 0;
        public int IsJunk() => throw new NotImplementedException();
        public int Rename(string newName) => store.RenameFolder(id, newName) ? 1 : 0;
        public int Move(int newParentId) => store.MoveFolder(id, newParentId) ? 1 : 0;
        public int Delete() => store.DeleteFolder(id) ? 1 : 0;
        public int CreateFolder(string name) => store.CreateFolder(id, name);
        public int GetSubFolderCount() => store.Children(id).Count;
        public int GetUnreadCount() => throw new NotImplementedException();
        public int GetMessageCount() => store.Messages(id).Count;
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal partial class Message : IMessage
    {
        // Header properties by id; the rest are not headers.
        static readonly Dictionary<tagMIMEPROPID, string> HeaderNames = new Dictionary<tagMIMEPROPID, string>
        {
            { tagMIMEPROPID.DALVEZA_PID_HDR_NEWSGROUPS, "Newsgroups" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_REFS, "References" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_SUBJECT, "Subject" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_FROM, "From" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_MESSAGEID, "Message-ID" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_RETURNPATH, "Return-Path" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_DATE, "Date" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_RECEIVED, "Received" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_REPLYTO, "Reply-To" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_XMAILER, "X-Mailer" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_BCC, "Bcc" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_MIMEVER, "MIME-Version" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_CNTTYPE, "Content-Type" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_CNTXFER, "Content-Transfer-Encoding" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_CNTID, "Content-ID" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_CNTDESC, "Content-Description" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_CNTDISP, "Content-Disposition" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_CNTLOC, "Content-Location" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_TO, "To" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_CC, "Cc" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_KEYWORDS, "Keywords" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_ORG, "Organization" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_XPRI, "X-Priority" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_XMSPRI, "X-MSMail-Priority" },
            { tagMIMEPROPID.DALVEZA_PID_HDR_SENDER, "Sender" },
        };

        readonly Store store;
        readonly int folderId, id;
        readonly MimeMessage mime;
        // Body handles given out by this object: handle - 1 indexes the list.
        readonly List<MimeEntity> bodies = new List<MimeEntity>();

        Message(Store store, int folderId, int id, MimeMessage mime)
        {
            this.store = store;
            this.folderId = folderId;
            this.id = id;
            this.mime = mime;
        }

        internal static SelviTia.Message Open(Store store, int folderId, int msgId)
        {
            if (!store.MessageExists(folderId, msgId))
                return null;
            return ComRuntime.Wrap<SelviTia.Message>(new Message(store, folderId, msgId, store.Load(folderId, msgId)));
        }

        int Handle(MimeEntity entity)
        {
            if (entity == null)
                return 0;
            int i = bodies.IndexOf(entity);
            if (i < 0)
                bodies.Add(entity);
            return (i < 0 ? bodies.Count : i + 1);
        }

        MimeEntity Body(int handle) => handle > 0 && handle <= bodies.Count ? bodies[handle - 1] : null;

        // The root's headers are the message's own ones followed by its body's Content-* ones.
        IEnumerable<HeaderList> Headers(MimeEntity entity)
        {
            if (entity == mime.Body)
                yield return mime.Headers;
            yield return entity.Headers;
        }

        bool SetHeader(int handle, string name, string text)
        {
            MimeEntity entity = Body(handle);
            if (entity == null || string.IsNullOrEmpty(name))
                return false;
            HeaderList headers = entity == mime.Body && !name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) ? mime.Headers : entity.Headers;
            headers[name] = text ?? "";
            return true;
        }

        string GetHeader(int handle, string name, out int exist)
        {
            MimeEntity entity = Body(handle);
            string value = entity == null || name == null ? null : Headers(entity).Select(h => h[name]).FirstOrDefault(v => v != null);
            exist = value == null ? 0 : 1;
            return value ?? "";
        }

        string Text(FormatOptions options)
        {
            using (var stream = new MemoryStream())
            {
                mime.WriteTo(options, stream);
                return new System.Text.UTF8Encoding(false).GetString(stream.ToArray());
            }
        }

        public int GetID() => id;
        public int GetFolderID() => folderId;
        public string GetSubject() => mime.Subject ?? "";
        public string GetNormalSubject() => throw new NotImplementedException();
        public string GetDisplayTo() => throw new NotImplementedException();
        public string GetDisplayFrom() => throw new NotImplementedException();
        public int GetState() => throw new NotImplementedException();
        public void SetState(int state) => throw new NotImplementedException();
        public int MarkAsRead() => throw new NotImplementedException();
        public int MarkAsUnread() => throw new NotImplementedException();
        public int Delete(int permanent) => throw new NotImplementedException();
        public int GetSourceLength() => throw new NotImplementedException();
        public string GetAllSource() => throw new NotImplementedException();
        public string GetSource(int maxBytesToRead) => throw new NotImplementedException();

        /// <summary>The header block as it is written to the file, without the blank line ending it.</summary>
        public string GetHeader()
        {
            var options = FormatOptions.Default.Clone();
            options.NewLineFormat = NewLineFormat.Dos;
            string text = Text(options);
            int end = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            return end < 0 ? text : text.Substring(0, end + 2);
        }

        public int GetHeaderLength() => throw new NotImplementedException();
        public string GetAllBody() => throw new NotImplementedException();
        public string GetBody(int maxBytesToRead) => throw new NotImplementedException();
        public int GetBodyLength() => throw new NotImplementedException();

        // Nothing here reads the content in steps, so there is no read position to reset.
        public void GetContentReset() { }

        public int HasNormalPriority() => throw new NotImplementedException();
        public int HasLowPriority() => throw new NotImplementedException();
        public int HasHighPriority() => throw new NotImplementedException();
        public int GetHTMLBody() => Handle(mime.BodyParts.OfType<TextPart>().FirstOrDefault(p => p.IsHtml));
        public int GetPlainBody() => Handle(mime.BodyParts.OfType<TextPart>().FirstOrDefault(p => p.IsPlain));
        public int GetBodyHandle(int prevBodyHandle, tagBODYLOCATION bodyLoc) => bodyLoc == tagBODYLOCATION.DALVEZA_IBL_ROOT ? Handle(mime.Body) : 0;
        public int InsertBody(int bodyHandle, tagBODYLOCATION bodyLoc) => throw new NotImplementedException();
        public int DeleteBody(int bodyHandle, tagBODYDELFLAGS flags) => throw new NotImplementedException();
        public int IsBodyContentType(int bodyHandle, string priContentType, string secContentType) => throw new NotImplementedException();
        public string GetBodyPrimaryContentType(int bodyHandle) => throw new NotImplementedException();
        public string GetBodySecondaryContentType(int bodyHandle) => throw new NotImplementedException();
        public string GetBodyDisplayName(int bodyHandle) => throw new NotImplementedException();

        public string GetBodyText(int bodyHandle)
        {
            MimeEntity entity = Body(bodyHandle);
            var part = entity as TextPart;
            if (part != null)
                return part.Text ?? "";
            return entity == mime.Body && entity != null ? mime.TextBody ?? mime.HtmlBody ?? "" : "";
        }

        public int SetBodyText(int bodyHandle, string bodyText, string priContentType, string secContentType) => throw new NotImplementedException();
        public int SaveBodyToFile(int bodyHandle, string path, int useDefaultName) => throw new NotImplementedException();
        public int SetBodyFromFile(int bodyHandle, string filename, string priContentType, string secContentType) => throw new NotImplementedException();
        public int IsBodyAttachment(int bodyHandle) => throw new NotImplementedException();
        public string GetFirstBodyProp(int bodyHandle, out int propId) => throw new NotImplementedException();
        public string GetNextBodyProp(out int propId) => throw new NotImplementedException();

        public string GetBodyProp(int bodyHandle, tagMIMEPROPID propId, out int exist)
        {
            if (propId == tagMIMEPROPID.DALVEZA_PID_ATT_RECVTIME)
            {
                // The time the message entered its folder: its file's last write time.
                string file = store.MessageFile(folderId, id);
                exist = Body(bodyHandle) != null && File.Exists(file) ? 1 : 0;
                return exist == 0 ? "" : File.GetLastWriteTimeUtc(file).ToString("R", CultureInfo.InvariantCulture);
            }
            string name;
            HeaderNames.TryGetValue(propId, out name);
            return GetHeader(bodyHandle, name, out exist);
        }

        public int SetBodyProp(int bodyHandle, tagMIMEPROPID propId, string propText)
        {
            string name;
            return HeaderNames.TryGetValue(propId, out name) && SetHeader(bodyHandle, name, propText) ? 1 : 0;
        }

        public int SetBodyPropByName(int bodyHandle, string propName, string propText) => SetHeader(bodyHandle, propName, propText) ? 1 : 0;
        public string GetBodyPropByName(int bodyHandle, string propName, out int exist) => GetHeader(bodyHandle, propName, out exist);
        public int DeleteBodyProp(int bodyHandle, tagMIMEPROPID propId) => throw new NotImplementedException();
        public int DeleteBodyPropByName(int bodyHandle, string propName) => throw new NotImplementedException();

        /// <summary>A copy in the folder under a new id; it enters the folder on Commit.</summary>
        public SelviTia.Message Clone(int folderId)
        {
            if (!store.FolderExists(folderId))
                return null;
            using (var stream = new MemoryStream())
            {
                mime.WriteTo(stream);
                stream.Position = 0;
                return ComRuntime.Wrap<SelviTia.Message>(new Message(store, folderId, store.NewId(), MimeMessage.Load(stream)));
            }
        }

        public int Commit()
        {
            if (!store.FolderExists(folderId))
                return 0;
            store.Save(folderId, id, mime);
            return 1;
        }

        public int Send() => throw new NotImplementedException();
        public int GetFirstAttachment() => throw new NotImplementedException();
        public int GetNextAttachment() => throw new NotImplementedException();
        public string GetFilename(int bodyHandle) => throw new NotImplementedException();
        public int AttachFile(string filename) => throw new NotImplementedException();
        public void SetFolderID(int folderId) => throw new NotImplementedException();

        public int SaveAsFile(string filename)
        {
            try
            {
                mime.WriteTo(Path.DirectorySeparatorChar == '/' ? filename.Replace('\\', '/') : filename);
                return 1;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return 0;
            }
        }

        public void SetReadOnly(int readOnly) => throw new NotImplementedException();
        public int IsReadOnly() => throw new NotImplementedException();
        public uint GetFlags() => throw new NotImplementedException();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class MailAccountManager : IMailAccountManager
    {
        public SelviTia.MailAccount GetFirstAccount() => throw new NotImplementedException();
        public SelviTia.MailAccount GetNextAccount() => throw new NotImplementedException();
        public SelviTia.MailAccount GetCurrentAccount() => throw new NotImplementedException();
        public SelviTia.MailAccount GetDefaultAccount() => ComRuntime.Wrap<SelviTia.MailAccount>(new MailAccount());
    }

    /// <summary>The one account; its folders are those of the top folder.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class MailAccount : IMailAccount
    {
        public int GetAccountId() => 1;
        public string GetAccountName() => throw new NotImplementedException();
    }
}
