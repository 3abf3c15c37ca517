/*
 * Rewrites an HTML message so the body opens with a block that lists cloud shared links, and drops
 * any such block already present. RewriteHtml streams the markup through an HtmlRewriter,
 * inspecting each node on its Reader and writing new elements to its Writer. A block is recognised
 * by a div carrying the x-em-cloudAttachments attribute, and the same attribute is written on the
 * new block so a later run can find and replace it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Attachments;
using CloudAttachment = RenriVel.Attachments.CloudAttachment;
using Base = RenriVel.Protocols.CloudStorage.Resources.Base;
using RenriVel.HtmlOperations;
using Sgml;
using System.Xml;

namespace RenriVel.Utils {
    public class HtmlCloudAttachmentsRewriter {
        private readonly string html;
        private readonly IEnumerable<CloudAttachment.SentSharedLink> sharedLinks;

        /// <summary>
        /// Inputs are stored as given; sharedLinks is enumerated several times, including again in
        /// the error path.
        /// </summary>
        public HtmlCloudAttachmentsRewriter(string html, IEnumerable<CloudAttachment.SentSharedLink> sharedLinks) {
            this.html = html;
            this.sharedLinks = sharedLinks;
        }

        public string RewriteHtml() {
            // Set from the start tag of a marked div until a matching end-element check clears it;
            // while set, every node read is passed to Handled.
            bool bInDocumentToRemove = false;
            HtmlRewriter rewriter = new HtmlRewriter(html);
            try {
                while (rewriter.Read()) {
                    if (rewriter.Reader.NodeType == XmlNodeType.Element
                        && rewriter.Reader.Name.Equals("body", StringComparison.InvariantCultureIgnoreCase)) {
                        // Reads the node right after body so that a marked block sitting first in
                        // the body is caught before the new one is written.
                        rewriter.Read();
                        if (rewriter.Reader.NodeType == XmlNodeType.Element
                            && rewriter.Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
                            && rewriter.Reader.GetAttribute("x-em-cloudAttachments") is not null) {
                            bInDocumentToRemove = true;
                        }

                        // With no links, nothing is written, but an existing block is still caught
                        // by the flag.
                        if (sharedLinks.Any()) {
                            rewriter.Writer.WriteStartElement("div");
                            // A null value writes the attribute with an empty value, which is
                            // enough for the check on later runs.
                            rewriter.Writer.WriteAttributeString("x-em-cloudAttachments", null);
                            // Each link becomes its own div: the lead text, an anchor whose text
                            // is the filename, the provider text, then optional password and
                            // expiry notes, followed by a br.
                            foreach (CloudAttachment.SentSharedLink sharedLink in sharedLinks) {
                                rewriter.Writer.WriteStartElement("div");
                                rewriter.Writer.WriteString(Base.SharingTextInEmailFirstPart + " ");
                                rewriter.Writer.WriteStartElement("a");
                                rewriter.Writer.WriteAttributeString("href", sharedLink.Link.ToString());
                                rewriter.Writer.WriteString(sharedLink.Filename);
                                rewriter.Writer.WriteEndElement();
                                rewriter.Writer.WriteString(" " + string.Format(Base.SharingTextInEmailSecondPartWithProviderName, sharedLink.Provider));
                                if (sharedLink.PasswordProtected)
                                    rewriter.Writer.WriteString(" " + Base.SharingTextInEmailPasswordProtection);
                                if (sharedLink.ExpirationDate.HasValue)
                                    rewriter.Writer.WriteString(" " + string.Format(Base.SharingTextInEmailExpiration,
                                        sharedLink.ExpirationDate.Value));
                                rewriter.Writer.WriteEndElement();
                                rewriter.Writer.WriteStartElement("br");
                                rewriter.Writer.WriteEndElement();
                            }

                            // The hr closes the list, and the next WriteEndElement closes the
                            // outer marked div.
                            rewriter.Writer.WriteStartElement("hr");
                            rewriter.Writer.WriteEndElement();
                            rewriter.Writer.WriteEndElement();
                        }

                    } else if (rewriter.Reader.NodeType == XmlNodeType.Element
                               && rewriter.Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
                               && rewriter.Reader.GetAttribute("x-em-cloudAttachments") is not null) {
                        // A marked div found anywhere else in the document is treated the same
                        // way.
                        bInDocumentToRemove = true;
                    } else if (rewriter.Reader.NodeType == XmlNodeType.EndElement
                               && rewriter.Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
                               && rewriter.Reader.GetAttribute("x-em-cloudAttachments") is not null) {
                        rewriter.Handled();
                        bInDocumentToRemove = false;
                    }
                    if (bInDocumentToRemove)
                        rewriter.Handled();
                }
            } catch (SgmlParseException) {
                // Can't rewrite HTML if we can't parse it in the first place
                return html;
            } catch (NullReferenceException ex) {
                // Records the first null found, checked in this order, in the exception's Data
                // before rethrowing it with its stack intact.
                if (sharedLinks == null) {
                    ex.Data["SharedLinks"] = "null";
                } else if (sharedLinks.Any(s => s == null)) {
                    ex.Data["SharedLinksContains"] = "null";
                } else if (sharedLinks.Any(s => s.Link == null)) {
                    ex.Data["SharedLinksContainsNullLink"] = "null";
                } else if (sharedLinks.Any(s => s.Provider == null)) {
                    ex.Data["SharedLinksContainsNullProvider"] = "null";
                } else {
                    ex.Data["SomethingElse"] = "null";
                }
                throw;
            }

            // Close runs before GetRewrittenHtml, and only when parsing succeeded, since a parse
            // error returns the input unchanged.
            rewriter.Close();
            return rewriter.GetRewrittenHtml();
        }
    }
}
