/*
 * Maps a requested CSS type to one or two (id, text) pairs. Subclasses supply the text for each
 * type through GetCssText, and the two ids mark the internal and send style blocks.
 */
namespace RenriVel.UI.Mail;

public abstract class MailCssProvider
{
    public abstract string GetCssText(MailCssType type);

    public static string InternalCssId { get => "css_internal"; }
    public static string SendCssId { get => "css_styles"; }

    /// <summary>
    /// Returns the css for the given type.
    /// </summary>
    /// <param name="type">Type to return the css for.</param>
    /// <returns>Css for the given type.</returns>
    public (string Id, string CssText)[] GetCssAsArray(MailCssType type)
    {
        // Composite types expand into an internal part followed by a base part. For example,
        // SendWithColor yields (css_internal, SendInternalWithColor text) and then (css_styles,
        // SendBase text). Any type not listed gets a single pair with an empty id.
        return type switch
        {
            MailCssType.Send => [
                (InternalCssId, GetCssText(MailCssType.SendInternal)),
                (SendCssId, GetCssText(MailCssType.SendBase))
            ],
            MailCssType.SendWithColor => [
                (InternalCssId, GetCssText(MailCssType.SendInternalWithColor)),
                (SendCssId, GetCssText(MailCssType.SendBase))
            ],
            MailCssType.ComposeBase => [
                (InternalCssId, GetCssText(MailCssType.SendInternal)),
                (SendCssId, GetCssText(MailCssType.ComposeBase))
            ],
            MailCssType.Composer => [
                (InternalCssId, GetCssText(MailCssType.Composer)),
            ],
            MailCssType.ComposerNote => [
                (InternalCssId, GetCssText(MailCssType.ComposerNote)),
            ],
            MailCssType.SendBase => [
                (SendCssId, GetCssText(MailCssType.SendBase)),
            ],
            MailCssType.SendInternal => [
                (InternalCssId, GetCssText(MailCssType.SendInternal)),
            ],
            MailCssType.SendInternalWithColor => [
                (InternalCssId, GetCssText(MailCssType.SendInternalWithColor)),
            ],
            _ => [(string.Empty, GetCssText(type))],
        };
    }
}
