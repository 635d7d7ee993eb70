// Stand-in for the mail client and its add-in API (001's IOE* interfaces): the store's side. The
// folder manager, folder and message objects of MailApi.cs serve this API too, over the same store;
// where the two APIs' members differ, the IOE* ones are implemented explicitly here. Objects made
// for this API know the host, whose connection points raise their events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text.RegularExpressions;
using MimeKit;
using ObroVik.OE;
using SelviTia;
using Stubs;

namespace MailHost
{
    internal partial class FolderManager : IOEFolderManager, IConnectionPointContainer
    {
        internal HostForm Host;
        internal readonly ConnectionPoints Points = new ConnectionPoints(typeof(IOEFolderManagerEvents));

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { Points.EnumConnectionPoints(out ppEnum); }

        IOEFolder IOEFolderManager.GetInboxFolder() => Folder.Open(Host, store.SpecialFolder("Inbox"));
        IOEFolder IOEFolderManager.GetOutboxFolder() => Folder.Open(Host, store.SpecialFolder("Outbox"));
        IOEFolder IOEFolderManager.GetSentFolder() => Folder.Open(Host, store.SpecialFolder("Sent Items"));
        IOEFolder IOEFolderManager.GetDeletedFolder() => Folder.Open(Host, store.SpecialFolder("Deleted Items"));
        IOEFolder IOEFolderManager.GetDraftFolder() => Folder.Open(Host, store.SpecialFolder("Drafts"));
        IOEFolder IOEFolderManager.GetFolder(int folderId) => Folder.Open(Host, folderId);

        /// <summary>The first top folder (Storage Folders in the sample store): the folder list's root.</summary>
        IOEFolder IOEFolderManager.GetFirstFolder() => Folder.Open(Host, store.Children(store.RootId).DefaultIfEmpty(-1).First());

        IOEFolder IOEFolderManager.GetNextFolder() => throw new NotImplementedException();
        IOEFolder IOEFolderManager.GetCurrentFolder() => Folder.Open(Host, Host.SelectedFolder);
    }

    internal partial class Folder : IOEFolder, IConnectionPointContainer
    {
        HostForm host;

        internal static IOEFolder Open(HostForm host, int id)
        {
            return host.Store.FolderExists(id) ? ComRuntime.Wrap<IOEFolder>(new Folder(host.Store, id) { host = host }) : null;
        }

        // A folder made for the plug-in API has no events.
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { (host?.FolderPoints(id) ?? new ConnectionPoints()).FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotImplementedException();

        IOEFolder IOEFolder.GetFirstChild()
        {
            children = store.Children(id);
            child = 0;
            return ((IOEFolder)this).GetNextChild();
        }

        IOEFolder IOEFolder.GetNextChild()
        {
            while (children != null && child < children.Count)
            {
                IOEFolder folder = Open(host, children[child++]);
                if (folder != null)
                    return folder;
            }
            return null;
        }

        IOEMessage IOEFolder.GetFirstMessage()
        {
            messages = store.Messages(id);
            message = 0;
            return ((IOEFolder)this).GetNextMessage();
        }

        IOEMessage IOEFolder.GetNextMessage()
        {
            while (messages != null && message < messages.Count)
            {
                IOEMessage msg = Message.OpenOe(store, id, messages[message++]);
                if (msg != null)
                    return msg;
            }
            return null;
        }

        IOEMessage IOEFolder.GetMessage(int msgId) => Message.OpenOe(store, id, msgId);

        /// <summary>A new message in the folder from its source; the status is not kept.</summary>
        IOEMessage IOEFolder.CreateMessage(string msgSource, int status)
        {
            int msgId = store.NewId();
            using (var stream = new MemoryStream(new System.Text.UTF8Encoding(false).GetBytes(msgSource ?? "")))
                store.Save(id, msgId, MimeMessage.Load(stream));
            return Message.OpenOe(store, id, msgId);
        }

        string IOEFolder.Name() => store.FolderName(id);
    }

    internal partial class Message : IOEMessage
    {
        // The address headers: the API gives them as "Name" <address> entries joined with ';'.
        static readonly tagOEAPIMIMEPROPID[] AddressProps =
        {
            tagOEAPIMIMEPROPID.OE_PID_HDR_FROM, tagOEAPIMIMEPROPID.OE_PID_HDR_TO, tagOEAPIMIMEPROPID.OE_PID_HDR_CC,
            tagOEAPIMIMEPROPID.OE_PID_HDR_BCC, tagOEAPIMIMEPROPID.OE_PID_HDR_REPLYTO, tagOEAPIMIMEPROPID.OE_PID_HDR_SENDER,
        };

        // The attachments as they were at GetFirstAttachment, and the cursor over them.
        List<MimeEntity> attachments;
        int attachment;

        internal static IOEMessage OpenOe(Store store, int folderId, int msgId)
        {
            if (!store.MessageExists(folderId, msgId))
                return null;
            return ComRuntime.Wrap<IOEMessage>(new Message(store, folderId, msgId, store.Load(folderId, msgId)));
        }

        static IEnumerable<MimeEntity> Tree(MimeEntity entity)
        {
            yield return entity;
            foreach (MimeEntity child in (entity as Multipart)?.SelectMany(Tree) ?? Enumerable.Empty<MimeEntity>())
                yield return child;
        }

        Multipart Parent(MimeEntity entity) => Tree(mime.Body).OfType<Multipart>().FirstOrDefault(m => m.Contains(entity));

        bool Unread => !(mime.Headers["Status"] ?? "").Contains("R");

        int MarkRead(bool read)
        {
            mime.Headers["Status"] = read ? "RO" : "O";
            return store.MarkRead(folderId, id, read) ? 1 : 0;
        }

        string Priority => (mime.Headers["X-Priority"] ?? "3").Trim().Substring(0, 1);

        string IOEMessage.GetNormalSubject() => Regex.Replace(GetSubject(), @"^((re|fwd?):\s*)+", "", RegexOptions.IgnoreCase);

        /// <summary>Unread until marked read; unsent while in the Outbox or Drafts.</summary>
        int IOEMessage.GetState()
        {
            bool unsent = store.IsSpecial(folderId, "Outbox") || store.IsSpecial(folderId, "Drafts");
            return (Unread ? (int)tagOEAPIMSGSTATE.OE_MSG_UNREAD : 0) | (unsent ? (int)tagOEAPIMSGSTATE.OE_MSG_UNSENT : 0);
        }

        int IOEMessage.MarkAsRead() => MarkRead(true);
        int IOEMessage.MarkAsUnread() => MarkRead(false);

        /// <summary>Not permanent: to Deleted Items, or out of the store when it is there already.</summary>
        int IOEMessage.Delete(int permanent)
        {
            int deleted = store.SpecialFolder("Deleted Items");
            if (permanent != 0 || folderId == deleted)
                return store.DeleteMessage(folderId, id) ? 1 : 0;
            return store.MoveMessage(folderId, deleted, id) ? 1 : 0;
        }

        int IOEMessage.GetSourceLength() => new System.Text.UTF8Encoding(false).GetByteCount(Text(FormatOptions.Default));
        string IOEMessage.GetAllSource() => Text(FormatOptions.Default);

        // X-Priority: 1 and 2 are high, 4 and 5 low.
        int IOEMessage.HasNormalPriority() => Priority == "3" ? 1 : 0;
        int IOEMessage.HasLowPriority() => Priority == "4" || Priority == "5" ? 1 : 0;
        int IOEMessage.HasHighPriority() => Priority == "1" || Priority == "2" ? 1 : 0;

        int IOEMessage.GetBodyHandle(int prevBodyHandle, tagOEAPIBODYLOCATION bodyLoc)
        {
            MimeEntity entity = Body(prevBodyHandle);
            switch (bodyLoc)
            {
                case tagOEAPIBODYLOCATION.OE_IBL_ROOT:
                    return Handle(mime.Body);
                case tagOEAPIBODYLOCATION.OE_IBL_FIRST:
                    return Handle((entity as Multipart)?.FirstOrDefault());
                case tagOEAPIBODYLOCATION.OE_IBL_NEXT:
                    Multipart parent = entity == null ? null : Parent(entity);
                    int i = parent?.IndexOf(entity) ?? -1;
                    return i >= 0 && i + 1 < parent.Count ? Handle(parent[i + 1]) : 0;
                default:
                    throw new NotImplementedException();
            }
        }

        int IOEMessage.InsertBody(int bodyHandle, tagOEAPIBODYLOCATION bodyLoc) => throw new NotImplementedException();

        /// <summary>Takes a part out of its multipart; the root stays.</summary>
        int IOEMessage.DeleteBody(int bodyHandle, tagOEAPIBODYDELFLAGS flags)
        {
            MimeEntity entity = Body(bodyHandle);
            Multipart parent = entity == null ? null : Parent(entity);
            return parent != null && parent.Remove(entity) ? 1 : 0;
        }

        string IOEMessage.GetBodyPrimaryContentType(int bodyHandle) => Body(bodyHandle)?.ContentType.MediaType ?? "";
        string IOEMessage.GetBodySecondaryContentType(int bodyHandle) => Body(bodyHandle)?.ContentType.MediaSubtype ?? "";

        int IOEMessage.SetBodyText(int bodyHandle, string bodyText, string priContentType, string secContentType)
        {
            var part = Body(bodyHandle) as TextPart;
            if (part == null)
                return 0;
            part.ContentType.MediaType = priContentType;
            part.ContentType.MediaSubtype = secContentType;
            part.Text = bodyText ?? "";
            return 1;
        }

        /// <summary>Writes a part's decoded content to path, or, with useDefaultName, to its file name in the folder path.</summary>
        int IOEMessage.SaveBodyToFile(int bodyHandle, string path, int useDefaultName)
        {
            var part = Body(bodyHandle) as MimePart;
            if (part?.Content == null)
                return 0;
            string file = Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
            try
            {
                using (Stream stream = File.Create(useDefaultName != 0 ? Path.Combine(file, part.FileName) : file))
                    part.Content.DecodeTo(stream);
                return 1;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return 0;
            }
        }

        int IOEMessage.IsBodyAttachment(int bodyHandle) => Body(bodyHandle)?.IsAttachment == true ? 1 : 0;

        string IOEMessage.GetBodyProp(int bodyHandle, tagOEAPIMIMEPROPID propId, out int exist)
        {
            switch (propId)
            {
                case tagOEAPIMIMEPROPID.OE_PID_ATT_PRIORITY:
                    GetHeader(bodyHandle, "X-Priority", out exist);
                    return exist == 0 ? "" : Priority;
                case tagOEAPIMIMEPROPID.OE_PID_ATT_SENTTIME:
                    return GetHeader(bodyHandle, "Date", out exist);
                case tagOEAPIMIMEPROPID.OE_PID_ATT_NORMSUBJ:
                    exist = Body(bodyHandle) == null ? 0 : 1;
                    return ((IOEMessage)this).GetNormalSubject();
            }
            string text = GetBodyProp(bodyHandle, (tagMIMEPROPID)propId, out exist);
            InternetAddressList list;
            if (exist == 0 || Array.IndexOf(AddressProps, propId) < 0)
                return text;
            text = InternetAddressList.TryParse(text, out list) ? string.Join(";", list.Mailboxes.Select(m => (string.IsNullOrEmpty(m.Name) ? "" : "\"" + m.Name + "\" ") + "<" + m.Address + ">")) : "";
            exist = text.Length > 0 ? 1 : 0;
            return text;
        }

        /// <summary>Address headers may come joined with ';'; they are written as the standard list.</summary>
        int IOEMessage.SetBodyProp(int bodyHandle, tagOEAPIMIMEPROPID propId, string propText)
        {
            switch (propId)
            {
                case tagOEAPIMIMEPROPID.OE_PID_ATT_PRIORITY:
                    return SetHeader(bodyHandle, "X-Priority", propText) ? 1 : 0;
                case tagOEAPIMIMEPROPID.OE_PID_ATT_SENTTIME:
                    return SetHeader(bodyHandle, "Date", propText) ? 1 : 0;
            }
            InternetAddressList list;
            if (Array.IndexOf(AddressProps, propId) >= 0)
            {
                if (!InternetAddressList.TryParse((propText ?? "").Replace(';', ','), out list))
                    return 0;
                propText = list.ToString();
            }
            return SetBodyProp(bodyHandle, (tagMIMEPROPID)propId, propText);
        }

        int IOEMessage.DeleteBodyProp(int bodyHandle, tagOEAPIMIMEPROPID propId)
        {
            string name;
            MimeEntity entity = Body(bodyHandle);
            if (entity == null || !HeaderNames.TryGetValue((tagMIMEPROPID)propId, out name))
                return 0;
            return (entity == mime.Body && mime.Headers.Remove(name)) | entity.Headers.Remove(name) ? 1 : 0;
        }

        /// <summary>A copy in the folder under a new id; it enters the folder on Commit.</summary>
        IOEMessage IOEMessage.Clone(int folderId)
        {
            if (!store.FolderExists(folderId))
                return null;
            using (var stream = new MemoryStream())
            {
                mime.WriteTo(stream);
                stream.Position = 0;
                return ComRuntime.Wrap<IOEMessage>(new Message(store, folderId, store.NewId(), MimeMessage.Load(stream)));
            }
        }

        int IOEMessage.GetFirstAttachment()
        {
            attachments = mime.Attachments.ToList();
            attachment = 0;
            return ((IOEMessage)this).GetNextAttachment();
        }

        int IOEMessage.GetNextAttachment() => attachments != null && attachment < attachments.Count ? Handle(attachments[attachment++]) : 0;
        string IOEMessage.GetFilename(int bodyHandle) => (Body(bodyHandle) as MimePart)?.FileName ?? "";

        /// <summary>Adds the file as an attachment, making the body multipart/mixed when it is not; answers its handle.</summary>
        int IOEMessage.AttachFile(string filename)
        {
            string file = Path.DirectorySeparatorChar == '/' ? filename.Replace('\\', '/') : filename;
            if (!File.Exists(file))
                return 0;
            var part = new MimePart(MimeTypes.GetMimeType(file))
            {
                Content = new MimeContent(new MemoryStream(File.ReadAllBytes(file))),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = Path.GetFileName(file),
            };
            var mixed = mime.Body as Multipart;
            if (mixed == null || mixed.ContentType.MediaSubtype != "mixed")
                mime.Body = mixed = new Multipart("mixed") { mime.Body };
            mixed.Add(part);
            return Handle(part);
        }
    }
}
