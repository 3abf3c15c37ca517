/*
 * Keeps the restricted features as bits of a long-backed flags enum and maps them to and from XML,
 * one empty child element per restricted feature, named like its enum member. ReadXml starts from
 * the value the instance already holds, zero after the constructor, and ORs in a bit for each
 * recognised element it meets. WriteXml tests each bit with HasFlag and writes the matching
 * element. Element order doesn't matter when reading, but WriteXml always writes them in one fixed
 * order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Licensing.Restrictions
{
    /// <summary>
    /// Represents the RenriVel feature restriction.
    /// </summary>
    public class FeatureRestriction : Restriction, IXmlSerializable
    {
        /// <summary>
        /// Represents the feature that the FeatureRestriction can restrict.
        /// </summary>
        [Flags]
        public enum RestrictedFeature : long
        {
            /// <summary>
            /// Each member is a single bit, from 1 &lt;&lt; 1 (2) up to 1 &lt;&lt; 19 (524288), so
            /// members combine with | without overlapping; the shifts are int arithmetic, which
            /// stays positive for shifts below 31.
            /// </summary>
            AttachmentView       = 1 << 1,
            Notes                = 1 << 2,
            Snooze               = 1 << 3,
            WatchForReply        = 1 << 4,
            SendLater            = 1 << 5,
            MassMail             = 1 << 6,
            MailTracking         = 1 << 7,
            UndoSend             = 1 << 8,
            QuickNote            = 1 << 9,
            ThreadView           = 1 << 10,
            QuickActions         = 1 << 11,
            AI                   = 1 << 12,
            GmailReclassification = 1 << 13,
            ProfileManager       = 1 << 14,
            SignatureLibrary     = 1 << 15,
            QuickTextLibrary     = 1 << 16,
            MCP                  = 1 << 17,
            RulesLibrary         = 1 << 18,
            ThirdPartyAIProvider = 1 << 19
        }

        /// <summary>
        /// Gets/sets the restricted features.
        /// </summary>
        public RestrictedFeature AllRestrictedFeatures { get; set; }

        /// <summary>
        /// Initialize a new instance of the RenriVel.Licensing.Restrictions.FeatureRestriction class.
        /// </summary>
        public FeatureRestriction()
        {
            // Zero means no feature is restricted; HasFlag is false for every member until ReadXml
            // or a caller sets bits.
            AllRestrictedFeatures = 0;
        }

        #region IXmlSerializable Members

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        public void ReadXml(XmlReader reader)
        {
            // Taken before ReadStartElement, since for <X/> that call consumes the whole element
            // and there is no end tag for ReadEndElement to read.
            bool isEmpty = reader.IsEmptyElement;

            reader.ReadStartElement();

            if (!isEmpty)
            {
                // Moves child by child until the parent's end tag; non-element nodes such as
                // whitespace are passed over by Read in the else branch.
                while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        // Matching uses LocalName, so a namespace prefix on a child element
                        // doesn't change which feature it sets.
                        switch (reader.LocalName)
                        {
                            // The element's content is skipped and only its presence matters. For
                            // example, <Notes/> and <MCP/> give 4 | 131072 = 131076 in either
                            // order. Bits are only added, never cleared, so a repeated element
                            // changes nothing.
                            case "AttachmentView":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.AttachmentView;
                                break;

                            case "Notes":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.Notes;
                                break;

                            case "Snooze":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.Snooze;
                                break;

                            case "WatchForReply":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.WatchForReply;
                                break;

                            case "SendLater":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.SendLater;
                                break;

                            case "MassMail":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.MassMail;
                                break;

                            case "MailTracking":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.MailTracking;
                                break;

                            case "UndoSend":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.UndoSend;
                                break;

                            case "QuickNote":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.QuickNote;
                                break;

                            case "ThreadView":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.ThreadView;
                                break;

                            case "QuickActions":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.QuickActions;
                                break;

                            // Names are compared case-sensitively, so "AI" sets the bit but "ai"
                            // falls through to the default case.
                            case "AI":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.AI;
                                break;

                            case "ProfileManager":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.ProfileManager;
                                break;

                            case "SignatureLibrary":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.SignatureLibrary;
                                break;

                            case "QuickTextLibrary":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.QuickTextLibrary;
                                break;

                            case "MCP":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.MCP;
                                break;
                                
                            case "RulesLibrary":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.RulesLibrary;
                                break;
                                
                            // A new feature needs a member, a case here and a check in WriteXml,
                            // all with the same name, for it to survive a write and read.
                            case "ThirdPartyAIProvider":
                                reader.Skip();

                                AllRestrictedFeatures |= RestrictedFeature.ThirdPartyAIProvider;
                                break;

                            // Unrecognised elements are skipped whole, with any children, so the
                            // loop keeps moving forward.
                            default:
                                reader.Skip();
                                break;
                        }
                    }
                    else
                        reader.Read();
                }

                // Only reached for a non-empty element, so the end tag read here pairs with the
                // start tag read above.
                reader.ReadEndElement();
            }
        }

        /// <inheritdoc />
        public void WriteXml(XmlWriter writer)
        {
            // HasFlag with a single-bit argument is true when that bit is set, so each test here
            // is independent of the others.
            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.AttachmentView))
                writer.WriteElementString("AttachmentView", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.Notes))
                writer.WriteElementString("Notes", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.Snooze))
                writer.WriteElementString("Snooze", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.WatchForReply))
                writer.WriteElementString("WatchForReply", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.SendLater))
                writer.WriteElementString("SendLater", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.MassMail))
                writer.WriteElementString("MassMail", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.MailTracking))
                writer.WriteElementString("MailTracking", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.UndoSend))
                writer.WriteElementString("UndoSend", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.QuickNote))
                writer.WriteElementString("QuickNote", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.ThreadView))
                writer.WriteElementString("ThreadView", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.QuickActions))
                writer.WriteElementString("QuickActions", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.AI))
                writer.WriteElementString("AI", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.ProfileManager))
                writer.WriteElementString("ProfileManager", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.SignatureLibrary))
                writer.WriteElementString("SignatureLibrary", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.QuickTextLibrary))
                writer.WriteElementString("QuickTextLibrary", string.Empty);

            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.MCP))
                writer.WriteElementString("MCP", string.Empty);
                
            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.RulesLibrary))
                writer.WriteElementString("RulesLibrary", string.Empty);
                
            // When no bit is set nothing is written and the parent element stays empty; reading it
            // back sets no bits.
            if (AllRestrictedFeatures.HasFlag(RestrictedFeature.ThirdPartyAIProvider))
                writer.WriteElementString("ThirdPartyAIProvider", string.Empty);
        }

        #endregion
    }
}
