// Stand-in for the Sharp.Xmpp library (no registry serves it): stanza, IM, extension and data-form types
// with the members the client calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace Sharp.Xmpp.Core
{
    /// <summary>An XMPP stanza (message, presence or iq) over its XML element.</summary>
    public class Stanza
    {
        public XmlElement Data { get; protected set; }
        public Jid From { get; set; }
        public Jid To { get; set; }
        public string Id { get; set; }
    }
}

namespace Sharp.Xmpp.Im
{
    using Sharp.Xmpp.Core;
    using Sharp.Xmpp.Extensions;

    public enum Availability { Offline, Online, Away, Chat, Dnd, Xa }

    public enum MessageType { Normal, Headline, Chat, Groupchat, Error }

    public enum SubscriptionState { None, To, From, Both }

    public class Message : Stanza
    {
        public Message(Jid to, string body, string subject = null, string thread = null, MessageType type = MessageType.Normal)
        {
            To = to; Body = body; Subject = subject; Thread = thread; Type = type;
            Timestamp = DateTime.Now;
        }

        public string Body { get; set; }
        public string Subject { get; set; }
        public string Thread { get; set; }
        public MessageType Type { get; set; }
        public DateTime Timestamp { get; set; }
        /// <summary>An out-of-band file offer carried in the message (IceWarp), or null.</summary>
        public SITransferRequest TransferRequest { get; set; }
    }

    public class RosterItem
    {
        public RosterItem(Jid jid, string name = null, params string[] groups)
        {
            Jid = jid; Name = name; Groups = groups?.Where(g => g != null).ToList() ?? new List<string>();
        }

        public Jid Jid { get; }
        public string Name { get; }
        public IEnumerable<string> Groups { get; }
        public SubscriptionState SubscriptionState { get; set; }
        public bool Pending { get; set; }
    }

    public class Status
    {
        public Status(Availability availability, string message = null, sbyte priority = 0)
        {
            Availability = availability; Message = message; Priority = priority;
        }
        public Availability Availability { get; }
        public string Message { get; }
        public sbyte Priority { get; }
    }

    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(Jid jid, Status status) { Jid = jid; Status = status; }
        public Jid Jid { get; }
        public Status Status { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
    }

    public class SubscriptionApprovedEventArgs : EventArgs
    {
        public SubscriptionApprovedEventArgs(Jid jid) { Jid = jid; }
        public Jid Jid { get; }
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(Jid jid, Message message, bool carbonCopy = false) { Jid = jid; Message = message; CarbonCopy = carbonCopy; }
        public Jid Jid { get; }
        public Message Message { get; }
        public bool CarbonCopy { get; }
    }

    public class RosterUpdatedEventArgs : EventArgs
    {
        public RosterUpdatedEventArgs(RosterItem item, bool removed) { Item = item; Removed = removed; }
        public RosterItem Item { get; }
        public bool Removed { get; }
    }
}

namespace Sharp.Xmpp.Extensions
{
    using Sharp.Xmpp.Im;

    public enum ChatState { Active, Inactive, Gone, Composing, Paused }

    public enum Extension
    {
        ServiceDiscovery, EntityCapabilities, VCardTemp, ChatStateNotifications, MessageCarbons,
        MessageArchiveManagement, SoftwareVersion, Ping, InBandRegistration, SIFileTransfer, VCardAvatars
    }

    public class ChatStateChangedEventArgs : EventArgs
    {
        public ChatStateChangedEventArgs(Jid jid, ChatState state) { Jid = jid; ChatState = state; }
        public Jid Jid { get; }
        public ChatState ChatState { get; }
    }

    public class PresencePhotoHashEventArgs : EventArgs
    {
        public PresencePhotoHashEventArgs(Jid jid, string photoHash) { Jid = jid; PhotoHash = photoHash; }
        public Jid Jid { get; }
        public string PhotoHash { get; }
    }

    public class VersionInformation
    {
        public VersionInformation(string name, string version, string os) { Name = name; Version = version; Os = os; }
        public string Name { get; }
        public string Version { get; }
        public string Os { get; }
    }

    public class FileTransferSettings
    {
        /// <summary>
        /// This stub has only in-band bytestreams, so it never reads this setting and it changes
        /// nothing. In the library, setting it skips SOCKS5 bytestreams (XEP-0065) and forces
        /// in-band ones.
        /// </summary>
        public bool ForceInBandBytestreams { get; set; }
    }

    public class FileTransfer
    {
        public FileTransfer(Jid from, Jid to, string name, long size, string sessionId, string description)
        {
            From = from; To = to; Name = name; Size = size; SessionId = sessionId; Description = description;
        }
        public Jid From { get; }
        public Jid To { get; }
        public string Name { get; }
        public long Size { get; }
        public string SessionId { get; }
        public string Description { get; }
        public long Transferred { get; set; }
    }

    public class SITransferRequest
    {
        public SITransferRequest(FileTransfer details, Uri oobUri = null) { TransferDetails = details; OOBUri = oobUri; TransferTime = DateTime.Now; }
        public FileTransfer TransferDetails { get; }
        public Uri OOBUri { get; }
        public DateTime TransferTime { get; set; }
    }

    public class FileTransferProgressEventArgs : EventArgs
    {
        public FileTransferProgressEventArgs(FileTransfer transfer) { Transfer = transfer; }
        public FileTransfer Transfer { get; }
    }

    public class FileTransferAbortedEventArgs : EventArgs
    {
        public FileTransferAbortedEventArgs(FileTransfer transfer) { Transfer = transfer; }
        public FileTransfer Transfer { get; }
    }

    /// <summary>The result of a message archive (XEP-0313) query.</summary>
    public class ArchivedMessagesResult
    {
        public IList<Message> Messages { get; set; } = new List<Message>();
        public string First { get; set; }
        public string Last { get; set; }
        public int Count { get; set; }
    }

    // vcard-temp (XEP-0054) in the library's element-named form.
    public class VCardObject
    {
        public string FN { get; set; }
        public List<string> NICKNAME { get; set; }
        public List<string> ROLE { get; set; }
        public List<string> TITLE { get; set; }
        public List<string> DESC { get; set; }
        public List<Tel> TEL { get; set; }
        public List<string> URL { get; set; }
        public List<Email> EMAIL { get; set; }
        public List<Org> ORG { get; set; }
        public List<Address> ADR { get; set; }
        public List<string> BDAY { get; set; }
        public List<Photo> PHOTO { get; set; }
    }

    public class Tel { public string NUMBER { get; set; } }
    public class Email { public string USERID { get; set; } }
    public class Org
    {
        public string ORGNAME { get; set; }
        public List<string> ORGUNIT { get; set; }
    }
    public class Address
    {
        public string STREET { get; set; }
        public string LOCALITY { get; set; }
        public string REGION { get; set; }
        public string CTRY { get; set; }
        public string PCODE { get; set; }
    }
    public class Photo
    {
        public string TYPE { get; set; }
        public string BINVAL { get; set; }
        public byte[] PhotoData => string.IsNullOrEmpty(BINVAL) ? null : Convert.FromBase64String(BINVAL);
        /// <summary>The SHA-1 of the image, hex, as XEP-0153 presence announces it.</summary>
        public string PhotoHash
        {
            get
            {
                var data = PhotoData;
                if (data == null) return string.Empty;
                using var sha = SHA1.Create();
                return string.Concat(sha.ComputeHash(data).Select(b => b.ToString("x2")));
            }
        }
    }
}

namespace Sharp.Xmpp.Extensions.Dataforms
{
    public enum DataFormType { Form, Submit, Cancel, Result }

    public enum DataFieldType { Boolean, Fixed, Hidden, JidMulti, JidSingle, ListMulti, ListSingle, TextMulti, TextPrivate, TextSingle }

    public class DataField
    {
        public DataField(DataFieldType type, string name, bool required, string label, string description)
        {
            Type = type; Name = name; Required = required; Label = label; Description = description;
        }
        public DataFieldType Type { get; }
        public string Name { get; }
        public bool Required { get; }
        public string Label { get; }
        public string Description { get; }
        public List<string> Values { get; set; } = new List<string>();
        public List<Uri> MediaUri { get; } = new List<Uri>();
    }

    public class BitsOfBinaryData
    {
        public BitsOfBinaryData(string type, byte[] data) { Type = type; Data = data; }
        public string Type { get; }
        public byte[] Data { get; }
    }

    public abstract class DataForm
    {
        protected DataForm(DataFormType type, params DataField[] fields)
        {
            Type = type; Fields = fields?.ToList() ?? new List<DataField>();
        }
        public DataFormType Type { get; }
        public string Title { get; set; }
        public string Instructions { get; set; }
        public List<DataField> Fields { get; }
        /// <summary>True when the form is the server's jabber:x:data form, false when built from legacy fields.</summary>
        public bool IsStandardForm { get; set; }
        internal Dictionary<string, BitsOfBinaryData> Bob { get; } = new Dictionary<string, BitsOfBinaryData>();
        public BitsOfBinaryData GetBitsOfBinaryData(string cid) => Bob.TryGetValue(cid, out var d) ? d : null;
    }

    public class RequestForm : DataForm
    {
        public RequestForm(params DataField[] fields) : base(DataFormType.Form, fields) { }
    }

    public class SubmitForm : DataForm
    {
        public SubmitForm(params DataField[] fields) : base(DataFormType.Submit, fields) { }
    }
}
