// Stand-in for Aspose.Email, which is not served (a paid licence), over the served MimeKit: the
// members that IGNConversion calls. No served package writes Outlook's PST format, so
// PersonalStorage writes a plain store file of records, one line each:
//   STORE <display name>
//   FOLDER <folder path>                  (names joined with '\')
//   MESSAGE <byte count> <folder path>    followed by the message's bytes and a line break
// written through at each record, so that the file's size on disk grows as messages are added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using MimeKit;

namespace Aspose.Email
{
    public class License
    {
        /// <summary>The stand-in has no evaluation mode, so there is nothing to unlock.</summary>
        public void SetLicense(string licenseName)
        {
        }
    }

    [Flags]
    public enum HtmlFormatOptions
    {
        None = 0,
        IncludeMhtHeader = 1,
        NativeMessageBodies = 2
    }

    public class HtmlSaveOptions
    {
        public HtmlFormatOptions HtmlFormatOptions { get; set; }
    }

    public class MailAddress
    {
        public MailAddress(MailboxAddress mailbox)
        {
            Address = mailbox.Address;
        }

        public string Address { get; private set; }
    }

    public class Attachment
    {
        private readonly MimeEntity entity;

        public Attachment(MimeEntity entity)
        {
            this.entity = entity;
            Name = (entity is MimePart ? ((MimePart)entity).FileName : null) ?? "attachment" + (entity is MessagePart ? ".eml" : "");
        }

        public string Name { get; private set; }

        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                if (entity is MimePart)
                    ((MimePart)entity).Content.DecodeTo(stream);
                else
                    ((MessagePart)entity).Message.WriteTo(stream);
            }
        }
    }

    public class MailMessage
    {
        private readonly MimeMessage mime;

        private MailMessage(MimeMessage mime)
        {
            this.mime = mime;
            Attachments = mime.Attachments.Select(a => new Attachment(a)).ToList();
        }

        /// <summary>Throws (MimeKit's FormatException) when the file is not a message.</summary>
        public static MailMessage Load(string fileName)
        {
            return new MailMessage(MimeMessage.Load(fileName));
        }

        public MailAddress From
        {
            get
            {
                MailboxAddress sender = mime.From.Mailboxes.FirstOrDefault();
                return sender == null ? null : new MailAddress(sender);
            }
        }

        public DateTime Date
        {
            get { return mime.Date.LocalDateTime; }
        }

        public string Subject
        {
            get { return mime.Subject ?? ""; }
        }

        public List<Attachment> Attachments { get; private set; }

        /// <summary>Saves the message as HTML: the header block, then the message's own body.</summary>
        public void Save(string fileName, HtmlSaveOptions options)
        {
            var html = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body>\n");
            if ((options.HtmlFormatOptions & HtmlFormatOptions.IncludeMhtHeader) != 0)
            {
                html.Append("<table>\n");
                AppendHeader(html, "From", mime.From.ToString());
                AppendHeader(html, "Sent", Date.ToString());
                AppendHeader(html, "To", mime.To.ToString());
                AppendHeader(html, "Subject", Subject);
                html.Append("</table>\n<hr>\n");
            }
            if (mime.HtmlBody != null && (options.HtmlFormatOptions & HtmlFormatOptions.NativeMessageBodies) != 0)
                html.Append(mime.HtmlBody);
            else
                html.Append("<div style=\"white-space: pre-wrap\">" + WebUtility.HtmlEncode(mime.TextBody ?? "") + "</div>");
            html.Append("\n</body></html>\n");
            File.WriteAllText(fileName, html.ToString(), Encoding.UTF8);
        }

        private static void AppendHeader(StringBuilder html, string name, string value)
        {
            html.Append("<tr><td><b>" + name + ":</b></td><td>" + WebUtility.HtmlEncode(value) + "</td></tr>\n");
        }
    }
}

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        private MapiMessage(byte[] content)
        {
            Content = content;
        }

        internal byte[] Content { get; private set; }

        /// <summary>Reads a message file; throws when it is not a message.</summary>
        public static MapiMessage FromMailMessage(string fileName)
        {
            byte[] content = File.ReadAllBytes(fileName);
            MimeMessage.Load(new MemoryStream(content));
            return new MapiMessage(content);
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    using Aspose.Email.Mapi;

    public enum FileFormatVersion
    {
        Unicode
    }

    public class PersonalStorage : IDisposable
    {
        private readonly FileStream stream;

        private PersonalStorage(string fileName)
        {
            stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
            RootFolder = new FolderInfo(this, "");
        }

        public static PersonalStorage Create(string fileName, FileFormatVersion version)
        {
            return new PersonalStorage(fileName);
        }

        /// <summary>The store itself: the top of the folder tree.</summary>
        public FolderInfo Store
        {
            get { return RootFolder; }
        }

        public FolderInfo RootFolder { get; private set; }

        internal void Write(string record, byte[] content = null)
        {
            byte[] line = Encoding.UTF8.GetBytes(record + "\n");
            stream.Write(line, 0, line.Length);
            if (content != null)
            {
                stream.Write(content, 0, content.Length);
                stream.WriteByte((byte)'\n');
            }
            stream.Flush();
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        private readonly string path;
        private readonly Dictionary<string, FolderInfo> subFolders = new Dictionary<string, FolderInfo>(StringComparer.OrdinalIgnoreCase);

        internal FolderInfo(PersonalStorage storage, string path)
        {
            this.storage = storage;
            this.path = path;
        }

        public void ChangeDisplayName(string displayName)
        {
            storage.Write("STORE " + displayName);
        }

        /// <summary>The subfolder of that name, or null when there is none.</summary>
        public FolderInfo GetSubFolder(string name)
        {
            FolderInfo folder;
            return subFolders.TryGetValue(name, out folder) ? folder : null;
        }

        public FolderInfo AddSubFolder(string name)
        {
            var folder = new FolderInfo(storage, path == "" ? name : path + "\\" + name);
            subFolders.Add(name, folder);
            storage.Write("FOLDER " + folder.path);
            return folder;
        }

        public void AddMessage(MapiMessage message)
        {
            storage.Write("MESSAGE " + message.Content.Length + " " + path, message.Content);
        }
    }
}
