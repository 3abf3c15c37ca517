/*
 * Maps a second ApplicationData form for AirSync email, whose elements sit in the EMAIL: and
 * HMMAIL: namespaces. XML namespace strings are case-sensitive, so EMAIL: does not match the
 * Email: used by the Email class, and a document fills only the class whose namespaces it uses.
 * Most numeric HMMAIL: fields are written only alongside a Message body, because their
 * ShouldSerialize methods test Message for null instead of testing their own values. HmEmailFlag
 * and HmCategories give the nested Flag and Categories elements their shape.
 */
using System;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData {
    [XmlRootAttribute(ElementName="ApplicationData", Namespace="AirSync:")]
    public class HmEmail {
        [XmlElement(ElementName="DateReceived", Namespace="EMAIL:")]
        public DateTime DateReceived;
        [XmlElement(ElementName="From", Namespace="EMAIL:")]
        public string From;
        [XmlElement(ElementName="Importance", Namespace="EMAIL:")]
        public byte Importance;
        [XmlElement(ElementName="MessageClass", Namespace="EMAIL:")]
        public string MessageClass;
        /// <summary>
        /// No ShouldSerialize method guards Read, so it is always written, even as 0.
        /// </summary>
        [XmlElement(ElementName="Read", Namespace="EMAIL:")]
        public int Read;
        [XmlElement(ElementName="Subject", Namespace="EMAIL:")]
        public string Subject;
        [XmlElement(ElementName="HasAttachments", Namespace="HMMAIL:")]
        public int HasAttachments;
        [XmlElement(ElementName="IsFromSomeoneAddressBook", Namespace="HMMAIL:")]
        public int IsFromSomeoneAddressBook;
        [XmlElement(ElementName="ReplyToOrForwardState", Namespace="HMMAIL:")]
        public int ReplyToOrForwardState;
        [XmlElement(ElementName="Sensitivity", Namespace="HMMAIL:")]
        public int Sensitivity;
        [XmlElement(ElementName="Flag", Namespace="HMMAIL:")]
        public HmEmailFlag Flag;
        [XmlElement(ElementName="FolderId", Namespace="HMMAIL:")]
        public string FolderId;
        [XmlElement(ElementName="Categories", Namespace="HMMAIL:")]
        public HmCategories Categories;
        [XmlElement(ElementName="IsToAllowList", Namespace="HMMAIL:")]
        public int IsToAllowList;
        [XmlElement(ElementName="ConfirmedJunk", Namespace="HMMAIL:")]
        public int ConfirmedJunk;
        [XmlElement(ElementName="TrustedSource", Namespace="HMMAIL:")]
        public int TrustedSource;
        [XmlElement(ElementName="IsBondedSender", Namespace="HMMAIL:")]
        public int IsBondedSender;
        [XmlElement(ElementName="TypeData", Namespace="HMMAIL:")]
        public int TypeData;
        [XmlElement(ElementName="Size", Namespace="HMMAIL:")]
        public int Size;
        [XmlElement(ElementName="Version", Namespace="HMMAIL:")]
        public int Version;
        /// <summary>
        /// XmlSerializer writes a byte array as base64 text and reads it back the same way. Whether
        /// Message is null also decides whether the fields tested in the guard methods below are
        /// written.
        /// </summary>
        [XmlElement(ElementName="Message", Namespace="HMMAIL:")]
        public byte[] Message;
        [XmlElement(ElementName="ConversationTopic", Namespace="HMMAIL:")]
        public string ConversationTopic;
        [XmlElement(ElementName="ConversationIndex", Namespace="HMMAIL:")]
        public string ConversationIndex;
        public bool ShouldSerializeDateReceived() {
            return (this.DateReceived != System.DateTime.MinValue);
        }
        /// <summary>
        /// Unlike in Email, Importance here depends on Message and not on its own value. It is
        /// written as 0 when Message is set, and left out when Message is null. For example,
        /// Message null with Importance 2 gives no Importance element.
        /// </summary>
        public bool ShouldSerializeImportance() {
            return (this.Message != null);
        }
        public bool ShouldSerializeHasAttachments() {
            return (this.Message != null);
        }
        public bool ShouldSerializeIsFromSomeoneAddressBook() {
            return (this.Message != null);
        }
        public bool ShouldSerializeReplyToOrForwardState() {
            return (this.Message != null);
        }
        public bool ShouldSerializeSensitivity() {
            return (this.Message != null);
        }
        public bool ShouldSerializeIsToAllowList() {
            return (this.Message != null);
        }
        public bool ShouldSerializeConfirmedJunk() {
            return (this.Message != null);
        }
        public bool ShouldSerializeTrustedSource() {
            return (this.Message != null);
        }
        public bool ShouldSerializeIsBondedSender() {
            return (this.Message != null);
        }
        /// <summary>
        /// These three guards use the zero test instead, so they are independent of Message.
        /// </summary>
        public bool ShouldSerializeTypeData() {
            return (this.TypeData != 0);
        }
        public bool ShouldSerializeSize() {
            return (this.Size != 0);
        }
        public bool ShouldSerializeVersion() {
            return (this.Version != 0);
        }
    }
    [XmlRootAttribute(ElementName="Flag", Namespace="HMMAIL:")]
    public class HmEmailFlag {
        /// <summary>
        /// Having no XmlElement attributes, these fields serialize as elements named after the
        /// fields themselves. The two ints are written whenever Flag is present, and null
        /// ReminderDate or Title strings are left out.
        /// </summary>
        public int State;
        public string ReminderDate;
        public string Title;
        public int Completed;
    }
    [XmlRootAttribute(ElementName="Categories", Namespace="HMMAIL:")]
    public class HmCategories {
        /// <summary>
        /// Because XmlElement sits on an array, each entry becomes its own Category element
        /// directly inside Categories, with no wrapping element. A null array writes no Category
        /// elements.
        /// </summary>
        [XmlElement(ElementName="Category", Namespace="HMMAIL:")]
        public string[] Categories;
    }
}
