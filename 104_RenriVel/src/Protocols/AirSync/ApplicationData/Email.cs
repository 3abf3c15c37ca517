/*
 * Maps the email ApplicationData element of an AirSync item onto public fields so that
 * XmlSerializer can read and write it. Each field is bound to an element name and to one of the
 * Email:, Email2: or AirSyncBase: namespaces. Value-type fields can never be null, so the
 * ShouldSerialize methods leave an element out when its field holds a sentinel value: MinValue for
 * dates, 0 or -1 for numbers, or false. Reference fields that are left null are left out by the
 * serializer itself. EmailFlag gives the nested Flag element its shape.
 */
using System;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData {
    [XmlRootAttribute(ElementName="ApplicationData", Namespace="AirSync:")]
    public class Email {
        [XmlElement(ElementName="AccountId", Namespace="Email2:")]
        public string AccountId;
        /// <summary>
        /// Same element name as the Body field below, but in the Email: namespace. XmlSerializer
        /// matches on both name and namespace, so each wire form fills only its own field.
        /// </summary>
        [XmlElement(ElementName="Body", Namespace="Email:")]
        public string BodyOld;
        /// <summary>The body from protocol 12.0 on; of Type 4 it holds the whole message as MIME.</summary>
        [XmlElement(ElementName="Body", Namespace="AirSyncBase:")]
        public Body Body;
        [XmlElement(ElementName="Cc", Namespace="Email:")]
        public string Cc;
        [XmlElement(ElementName="Flag", Namespace="Email:")]
        public EmailFlag Flag;
        [XmlElement(ElementName="ContentClass", Namespace="Email:")]
        public string ContentClass;
        // Opaque in WBXML: the WBXML reader hands opaque data on as text.
        [XmlElement(ElementName="ConversationId", Namespace="Email2:")]
        public string ConversationId;
        [XmlElement(ElementName="ConversationIndex", Namespace="Email2:")]
        public string ConversationIndex;
        [XmlElement(ElementName="DateReceived", Namespace="Email:")]
        public DateTime DateReceived;
        [XmlElement(ElementName="DisplayTo", Namespace="Email:")]
        public string DisplayTo;
        [XmlElement(ElementName="From", Namespace="Email:")]
        public string From;
        [XmlElement(ElementName="Importance", Namespace="Email:")]
        public byte Importance;
        [XmlElement(ElementName="InternetCPID", Namespace="Email:")]
        public string InternetCPID;
        [XmlElement(ElementName="LastVerbExecuted", Namespace="Email2:")]
        public int LastVerbExecuted;
        [XmlElement(ElementName="LastVerbExecutionTime", Namespace="Email2:")]
        public DateTime LastVerbExecutionTime;
        [XmlElement(ElementName="MessageClass", Namespace="Email:")]
        public string MessageClass;
        [XmlElement(ElementName="MIMEData", Namespace="Email:")]
        public string MIMEData;
        [XmlElement(ElementName="MIMETruncated", Namespace="Email:")]
        public bool MIMETruncated;
        [XmlElement(ElementName="Read", Namespace="Email:")]
        public int Read;
        [XmlElement(ElementName="ReceivedAsBcc", Namespace="Email2:")]
        public bool ReceivedAsBcc;
        [XmlElement(ElementName="ReplyTo", Namespace="Email:")]
        public string ReplyTo;
        [XmlElement(ElementName="Sender", Namespace="Email:")]
        public string Sender;
        [XmlElement(ElementName="Sensitivity", Namespace="Email:")]
        public int Sensitivity;
        [XmlElement(ElementName="Subject", Namespace="Email:")]
        public string Subject;
        [XmlElement(ElementName="ThreadTopic", Namespace="Email:")]
        public string ThreadTopic;
        [XmlElement(ElementName="To", Namespace="Email:")]
        public string To;
        /// <summary>
        /// XmlSerializer finds these methods by the ShouldSerialize-plus-field-name pattern and
        /// skips the element whenever one of them returns false.
        /// </summary>
        public bool ShouldSerializeDateReceived() {
            return (this.DateReceived != System.DateTime.MinValue);
        }
        public bool ShouldSerializeImportance() {
            return (this.Importance != 0);
        }
        /// <summary>
        /// A new Email holds 0 here, and this test writes 0 as a real value. Only -1 leaves the
        /// element out, so a caller must set -1 to omit it.
        /// </summary>
        public bool ShouldSerializeLastVerbExecuted() {
            return (this.LastVerbExecuted != -1);
        }
        public bool ShouldSerializeLastVerbExecutionTime() {
            return (this.LastVerbExecutionTime != System.DateTime.MinValue);
        }
        /// <summary>
        /// Written only when true, so false and a missing element mean the same thing on the wire.
        /// </summary>
        public bool ShouldSerializeMIMETruncated() {
            return this.MIMETruncated;
        }
        public bool ShouldSerializeReceivedAsBcc() {
            return this.ReceivedAsBcc;
        }
        public bool ShouldSerializeSensitivity() {
            return (this.Sensitivity != 0);
        }
    }
    /// <summary>
    /// This XmlRoot applies only when EmailFlag is serialized on its own. When it is used as
    /// Email.Flag, the element name comes from that field's attribute.
    /// </summary>
    [XmlRootAttribute(ElementName="Flag", Namespace="Email:")]
    public class EmailFlag {
        /// <summary>
        /// No ShouldSerialize method guards this field, so it is written, even as 0, whenever Flag
        /// is not null.
        /// </summary>
        [XmlElement(ElementName="FlagStatus", Namespace="Email:")]
        public int FlagStatus;
        [XmlElement(ElementName="FlagType", Namespace="Email:")]
        public string FlagType;
    }
}
