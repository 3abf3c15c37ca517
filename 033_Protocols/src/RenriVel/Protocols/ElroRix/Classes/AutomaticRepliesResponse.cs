/*
 * Reads an XML element of auto-reply settings into string, boolean and optional date properties;
 * writing back to XML is not supported. ReadXml enters the wrapper element and walks its children,
 * storing each known child's text in the matching property and skipping the rest. It then consumes
 * the closing tag. Properties whose elements are absent keep their defaults.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.ElroRix.Classes
{
    public class AutomaticRepliesResponse : IXmlSerializable
    {
        public string Response { get; set; } = string.Empty;
        public string Response2 { get; set; } = string.Empty;
        public string Fwd { get; set; } = string.Empty;
        /// <summary>
        /// Inverse of the "dont_use_cc" element: true unless its text is exactly "checked", so
        /// "checked" gives false and "" gives true. It stays false when the element is absent.
        /// </summary>
        public bool RetainLocalCopy { get; set; }
        public string UseLate { get; set; } = string.Empty;
        public string UseMaxSize { get; set; } = string.Empty;
        public string UseRespond { get; set; } = string.Empty;
        public string RespondOnlyTo { get; set; } = string.Empty;
        public string RespondFreq { get; set; } = string.Empty;
        public string RespondLocal { get; set; } = string.Empty;
        public string RespondFriend { get; set; } = string.Empty;
        public DateTime? RespondStartDate { get; set; }
        public string RespondExpire { get; set; } = string.Empty;
        public DateTime? RespondEndDate { get; set; }
        public string RespondSubject { get; set; } = string.Empty;
        public string RespondText { get; set; } = string.Empty;

        /// <summary>
        /// Returns null, so no schema is offered to the serializer.
        /// </summary>
        public XmlSchema? GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Expects the reader to be on the wrapper element's start tag, and moves onto its
            // first child node.
            reader.ReadStartElement();

            // Stops at the wrapper's end tag, or at None once the input runs out.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement && reader.NodeType != System.Xml.XmlNodeType.None)
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    switch (reader.LocalName)
                    {
                        // ReadElementContentAsString already moves past the element's end tag, so
                        // no extra Read is needed in these cases.
                        case "response": Response = reader.ReadElementContentAsString(); break;
                        case "response2": Response2 = reader.ReadElementContentAsString(); break;
                        case "fwd": Fwd = reader.ReadElementContentAsString(); break;
                        case "dont_use_cc":
                            RetainLocalCopy = reader.ReadElementContentAsString() != "checked";
                            break;

                        case "use_late": UseLate = reader.ReadElementContentAsString(); break;
                        case "use_max_size": UseMaxSize = reader.ReadElementContentAsString(); break;
                        case "use_respond": UseRespond = reader.ReadElementContentAsString(); break;
                        case "respond_only_to": RespondOnlyTo = reader.ReadElementContentAsString(); break;
                        case "respond_freq": RespondFreq = reader.ReadElementContentAsString(); break;
                        case "respond_local": RespondLocal = reader.ReadElementContentAsString(); break;
                        case "respond_friend": RespondFriend = reader.ReadElementContentAsString(); break;

                        case "respond_start":
                            var startString = reader.ReadElementContentAsString();
                            // DateTime.Parse uses the current culture and throws on unparsable
                            // text. SpecifyKind only labels the result Local and leaves the clock
                            // value unchanged; an empty string gives null.
                            RespondStartDate = !string.IsNullOrEmpty(startString) ? DateTime.SpecifyKind(DateTime.Parse(startString), DateTimeKind.Local) : null;
                            break;

                        case "respond_expire": RespondExpire = reader.ReadElementContentAsString(); break;
                        case "respond_expire_date":
                            var endString = reader.ReadElementContentAsString();
                            // Besides an empty string, the literal "never" also gives null,
                            // meaning no end date.
                            RespondEndDate = !string.IsNullOrEmpty(endString) && endString != "never" ? DateTime.SpecifyKind(DateTime.Parse(endString), DateTimeKind.Local) : null;
                            break;

                        case "respond_subject": RespondSubject = reader.ReadElementContentAsString(); break;
                        case "respond_text": RespondText = reader.ReadElementContentAsString(); break;
                        // Unknown elements are skipped whole, together with their child nodes.
                        default: reader.Skip(); break;
                    }
                }
                else
                {
                    // Whitespace, text and comment nodes between children are stepped over one
                    // node at a time.
                    reader.Read();
                }
            }

            // Consumes the wrapper's end tag, leaving the caller's reader just after this element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Always throws, so the type can only be deserialized.
            throw new NotSupportedException();
        }
    }
}
