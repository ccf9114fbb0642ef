// Stand-in for the Outlook object model (not the real interop): a MailItem over one .eml file parsed with MimeKit,
// with its recipients, attachments (inline images included) and the MAPI properties the add-in reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using MimeKit.Text;

namespace Microsoft.Office.Interop.Outlook
{
    internal class StubMailItem : MailItem
    {
        private const string PR_TRANSPORT_MESSAGE_HEADERS = "0x007D001E";
        private readonly string _file;
        private readonly MimeMessage _message;
        private readonly StubRecipients _recipients = new StubRecipients();
        private readonly StubAttachments _attachments = new StubAttachments();

        internal StubMailItem(string file) : this(MimeMessage.Load(file), file) { }

        internal StubMailItem(MimeMessage message, string file)
        {
            _file = file;
            _message = message;
            AddRecipients(message.To, OlMailRecipientType.olTo);
            AddRecipients(message.Cc, OlMailRecipientType.olCC);
            AddRecipients(message.Bcc, OlMailRecipientType.olBCC);
            foreach (MimeEntity part in message.BodyParts)
            {
                // Every part except the text bodies is an attachment in Outlook, inline images too.
                if (part is MessagePart || (part is MimePart mimePart && (mimePart.IsAttachment || !(mimePart is TextPart))))
                    _attachments.List.Add(new StubAttachment(part, _attachments.Count + 1));
            }
            using (var headers = new MemoryStream())
            {
                message.Headers.WriteTo(headers);
                // This accessor answers only the transport headers on the mail; Outlook also
                // answers the mail's other MAPI properties, which here throw a COMException.
                PropertyAccessor = new StubPropertyAccessor(PR_TRANSPORT_MESSAGE_HEADERS, Encoding.UTF8.GetString(headers.ToArray()));
            }
        }

        private void AddRecipients(InternetAddressList list, OlMailRecipientType type)
        {
            foreach (MailboxAddress mailbox in list.Mailboxes)
                _recipients.List.Add(new StubRecipient(mailbox, (int)type));
        }

        private string RecipientNames(OlMailRecipientType type)
        {
            var names = _recipients.List.Where(r => r.Type == (int)type).Select(r => r.Name).ToList();
            return names.Count == 0 ? null : string.Join("; ", names);
        }

        // Outlook derives the text body of an HTML-only mail from its HTML.
        private static string HtmlToText(string html)
        {
            html = Regex.Replace(html, "<(head|style|script)[^>]*>.*?</\\1\\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, "<br[^>]*>|</(p|div|tr|li|h[1-6])\\s*>", "\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", "")).Trim();
        }

        private MailboxAddress Sender => _message.From.Mailboxes.FirstOrDefault();

        public string Subject => _message.Subject;
        public string Body => _message.TextBody ?? (_message.HtmlBody != null ? HtmlToText(_message.HtmlBody) : "");
        public string HTMLBody => _message.HtmlBody ?? new TextToHtml().Convert(Body);
        public OlBodyFormat BodyFormat => _message.HtmlBody != null ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain;
        public string SenderName => Sender == null ? null : (string.IsNullOrEmpty(Sender.Name) ? Sender.Address : Sender.Name);
        public string SenderEmailAddress => Sender?.Address;
        public string To => RecipientNames(OlMailRecipientType.olTo);
        public string CC => RecipientNames(OlMailRecipientType.olCC);
        public string BCC => RecipientNames(OlMailRecipientType.olBCC);
        /// <summary>
        /// The Date header is the time the mail was sent, whereas Outlook's ReceivedTime is the
        /// time it was delivered; a mail without that header gets the file's write time.
        /// </summary>
        public DateTime ReceivedTime => _message.Date != DateTimeOffset.MinValue ? _message.Date.LocalDateTime
            : (_file != null ? File.GetLastWriteTime(_file) : DateTime.Now);
        public Recipients Recipients => _recipients;
        public Attachments Attachments => _attachments;
        public PropertyAccessor PropertyAccessor { get; }
        // The stand-in has no message window with a Word editor.
        public Inspector GetInspector => null;

        // An unsent reply addressed to the sender (Reply-To when the mail names one).
        public MailItem Reply()
        {
            // The reply has an empty plain-text body; Outlook's reply quotes the original message.
            var reply = new MimeMessage();
            reply.To.AddRange(_message.ReplyTo.Count > 0 ? _message.ReplyTo : _message.From);
            reply.Subject = (Subject ?? "").StartsWith("RE:", StringComparison.OrdinalIgnoreCase) ? Subject : "RE: " + Subject;
            reply.Date = DateTimeOffset.Now;
            reply.Body = new TextPart("plain") { Text = "" };
            return new StubMailItem(reply, null);
        }

        // The plainest form the stand-in has: the original .eml for olMSG, HTML for olHTML, text otherwise.
        public void SaveAs(string Path, object Type)
        {
            OlSaveAsType type = Type == null ? OlSaveAsType.olMSG : (OlSaveAsType)Convert.ToInt32(Type);
            if (type == OlSaveAsType.olMSG)
            {
                // olMSG here copies or writes MIME (.eml) content, not Outlook's binary .msg
                // format.
                if (_file != null) File.Copy(_file, Path, true);
                else _message.WriteTo(Path);
            }
            else if (type == OlSaveAsType.olHTML)
            {
                File.WriteAllText(Path, HTMLBody, Encoding.UTF8);
            }
            else
            {
                // olTXT, olRTF and olDoc all give this text layout here; Outlook writes RTF for
                // olRTF and a Word document for olDoc.
                File.WriteAllText(Path, "From:\t" + SenderName + Environment.NewLine
                    + "Sent:\t" + ReceivedTime.ToString("F") + Environment.NewLine
                    + (To != null ? "To:\t" + To + Environment.NewLine : "")
                    + (CC != null ? "Cc:\t" + CC + Environment.NewLine : "")
                    + "Subject:\t" + Subject + Environment.NewLine + Environment.NewLine + Body, Encoding.UTF8);
            }
        }
    }

    internal class StubRecipient : Recipient
    {
        internal StubRecipient(MailboxAddress mailbox, int type)
        {
            Name = string.IsNullOrEmpty(mailbox.Name) ? mailbox.Address : mailbox.Name;
            Address = mailbox.Address;
            Type = type;
            AddressEntry = new StubAddressEntry(Name, Address);
            PropertyAccessor = new StubPropertyAccessor(StubPropertyAccessor.PR_SMTP_ADDRESS, Address);
        }
        public string Name { get; }
        public string Address { get; }
        public int Type { get; }
        public AddressEntry AddressEntry { get; }
        public PropertyAccessor PropertyAccessor { get; }
    }

    internal class StubAddressEntry : AddressEntry
    {
        internal StubAddressEntry(string name, string address)
        {
            Name = name;
            Address = address;
            PropertyAccessor = new StubPropertyAccessor(StubPropertyAccessor.PR_SMTP_ADDRESS, address);
        }
        public string Name { get; }
        public string Address { get; }
        public string Type => "SMTP";
        public PropertyAccessor PropertyAccessor { get; }
    }

    internal class StubAttachment : Attachment
    {
        private readonly MimeEntity _part;

        internal StubAttachment(MimeEntity part, int number)
        {
            _part = part;
            string mimeType = part.ContentType.MimeType;
            if (part is MessagePart message)
            {
                Type = OlAttachmentType.olEmbeddeditem;
                FileName = part.ContentDisposition?.FileName ?? (message.Message?.Subject ?? "message") + ".eml";
            }
            else
            {
                Type = OlAttachmentType.olByValue;
                FileName = ((MimePart)part).FileName;
                if (string.IsNullOrEmpty(FileName))
                {
                    MimeTypes.TryGetExtension(mimeType, out string extension);
                    FileName = (mimeType.StartsWith("image/") ? "image" : "ATT") + number.ToString("000") + extension;
                }
            }
            var properties = new StubPropertyAccessor(StubPropertyAccessor.PR_ATTACH_MIME_TAG, mimeType);
            if (!string.IsNullOrEmpty(part.ContentId))
                properties.Properties[StubPropertyAccessor.PR_ATTACH_CONTENT_ID] = part.ContentId;
            PropertyAccessor = properties;
        }

        public OlAttachmentType Type { get; }
        public string FileName { get; }
        public string DisplayName => FileName;
        public PropertyAccessor PropertyAccessor { get; }

        public void SaveAsFile(string Path)
        {
            using (Stream file = File.Create(Path))
            {
                if (_part is MimePart mimePart) mimePart.Content.DecodeTo(file);
                else ((MessagePart)_part).Message.WriteTo(file);
            }
        }
    }

    // Answers "http://schemas.microsoft.com/mapi/proptag/0x...." names; a property the item lacks fails as in Outlook.
    internal class StubPropertyAccessor : PropertyAccessor
    {
        internal const string PR_SMTP_ADDRESS = "0x39FE001E";
        internal const string PR_ATTACH_MIME_TAG = "0x370E001E";
        internal const string PR_ATTACH_CONTENT_ID = "0x3712001E";
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal StubPropertyAccessor(string tag, object value) { Properties[tag] = value; }

        public object GetProperty(string SchemaName)
        {
            string tag = SchemaName.Substring(SchemaName.LastIndexOf('/') + 1);
            if (Properties.TryGetValue(tag, out object value) && value != null)
                return value;
            throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
        }
    }
}
