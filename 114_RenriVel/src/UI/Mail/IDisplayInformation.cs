using System;
using System.IO;

namespace RenriVel.UI.Mail;

/// <summary>
/// Describes a body part to display. IsPlain compares the media type ignoring case, so "Text/Plain"
/// also counts as plain.
/// </summary>
public interface IDisplayInformation
{
    /// <summary>
    /// Returns the content type.
    /// </summary>
    string ContentType { get; }

    /// <summary>
    /// Returns the media type.
    /// </summary>
    string MediaType { get; }

    /// <summary>
    /// Returns whether or not the information is plain text.
    /// </summary>
    bool IsPlain { get; }

    /// <summary>
    /// Returns the character set.
    /// </summary>
    string CharSet { get; }

    /// <summary>
    /// Returns the content stream.
    /// </summary>
    Stream ContentStream { get; }

    /// <summary>
    /// How well the part serves as the shown alternative of a multipart/alternative; the highest above zero is shown.
    /// </summary>
    double AlternativeScore { get; }
}
