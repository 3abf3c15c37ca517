/*
 * Describes one node of a MIME structure: its headers, its header, content and encoded streams,
 * its child parts, and typed values for the standard Content-* fields, where nullable members may
 * be absent.
 */
using System.Collections.Generic;
using System.IO;

namespace RenriVel.Mail;

public interface IMimePart
{
    MailHeaderDictionary Headers { get; }

    Stream HeaderStream { get; }
    Stream ContentStream { get; }
    Stream EncodedStream { get; }

    /// <summary>
    /// Child parts nest in turn, so one root part reaches the whole tree.
    /// </summary>
    IList<IMimePart> Subparts { get; }

    ContentType ContentType { get; }
    string? ContentId { get; }
    string? ContentDescription { get; }
    ContentTransferEncoding ContentTransferEncoding { get; }
    string? ContentMD5 { get; }
    ContentDisposition? ContentDisposition { get; }
    IList<string>? ContentLanguage { get; }
    string? ContentLocation { get; }
    long ContentLength { get; }
}
