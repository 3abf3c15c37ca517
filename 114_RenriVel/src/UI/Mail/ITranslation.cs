/*
 * Translated content with From and To values, a Show toggle, a plain-text flag and a content
 * stream.
 */
using System.IO;

namespace RenriVel.UI.Mail;

public interface ITranslation
{
    bool Show { get; set; }
    string From { get; }
    string To { get; }
    bool IsPlain { get; }

    Stream GetContentStream();
}
