/*
 * Maps each MailCssType to css text built by joining a few fixed rule blocks, and pushes the
 * resulting sheets into a Chromium-based browser control. GetCssText picks the blocks.
 * GetCssAsDict turns the id/css pairs of the inherited GetCssAsArray into a dictionary keyed by
 * sheet id. AppendCss and ApplyCss insert every entry of that dictionary as a style, and
 * AppendFontStyleAsCss adds one extra body font rule. The browser passed in must be a
 * CefWebBrowserEx, because both insertion paths cast to it and the cast throws for any other type.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using RenriVel.UI.Web;

namespace RenriVel.UI.Mail;

/// <summary>
/// The style sheets of the mail views and editors: gives the css text of each <see cref="MailCssType"/>
/// and adds the sheets to a browser. Set as <see cref="MailCss.Handler"/> and <see cref="MailCss.Provider"/>.
/// </summary>
public sealed class MailCssHandler : MailCssProvider, MailCss.IMailCssHandler
{
    /// <summary>
    /// Most types share this block; every block ends in CRLF so that joined blocks stay one rule
    /// per line.
    /// </summary>
    private const string Base = "body { font-family: Segoe UI, Tahoma, Arial, sans-serif; font-size: 10pt; margin: 0; word-wrap: break-word; }\r\n"
        + "p { margin: 0; }\r\n"
        + "img { border: 0; }\r\n";

    private const string Blockquote = "blockquote { margin: 0 0 0 0.8ex; padding-left: 1ex; border-left: 1px solid #ccc; }\r\n";

    private const string BlockquoteFont = "blockquote { font-size: 10pt; }\r\n";

    private const string BodyColor = "body { color: #000000; background-color: #ffffff; }\r\n";

    private const string Links = "a { color: #0563c1; }\r\n";

    private const string Tables = "table { border-collapse: collapse; }\r\n";

    /// <summary>
    /// This block is placed after Base, so in the combined sheet its body margin of 8px overrides
    /// the margin 0 from Base by cascade order.
    /// </summary>
    private const string Editor = "body { margin: 8px; min-height: 100%; outline: none; }\r\n";

    public override string GetCssText(MailCssType type)
    {
        // Order inside each join matters where blocks share a selector. For ChatEditor the later
        // body margin 2px 4px wins over the 0 from Base, and for PrintWithBlockquote
        // BlockquoteFont adds a font size to the earlier blockquote rule. Every MailCssType member
        // has a case, so default is reached only for values outside the named members, such as a
        // cast integer.
        switch (type)
        {
            case MailCssType.All:
                return Base + Blockquote + Links + Tables + Editor;
            case MailCssType.AllWithColor:
                return Base + Blockquote + Links + Tables + Editor + BodyColor;
            case MailCssType.ChatEditor:
                return Base + "body { margin: 2px 4px; overflow-y: auto; }\r\n";
            case MailCssType.Common:
                return Base + Links;
            case MailCssType.Compose:
            case MailCssType.Composing:
            case MailCssType.Composer:
                return Base + Blockquote + Editor;
            case MailCssType.ComposeBase:
            case MailCssType.SendBase:
            case MailCssType.EditorResponse:
                return Base + Blockquote;
            case MailCssType.ComposerNote:
            case MailCssType.Notes:
                return Base + Editor + "ul, ol { margin-top: 0; margin-bottom: 0; }\r\n";
            case MailCssType.Email:
            case MailCssType.Email2013:
            case MailCssType.FileEmail:
            case MailCssType.Full:
                return Base + Blockquote + Links + Tables;
            case MailCssType.Generic:
            case MailCssType.GenericContentStyle:
                return Base;
            case MailCssType.IM:
                return Base + Links + "div.message { margin: 2px 0; }\r\n";
            case MailCssType.Internal:
            case MailCssType.SendInternal:
                return Base + Editor;
            case MailCssType.InternalWithColor:
            case MailCssType.SendInternalWithColor:
                return Base + Editor + BodyColor;
            // NoSelect, PlainText, RSS and SimpleReset leave out Base and carry only their own
            // rules.
            case MailCssType.NoSelect:
                return "body { -webkit-user-select: none; user-select: none; cursor: default; }\r\n";
            case MailCssType.PlainText:
                return "body { font-family: Consolas, Courier New, monospace; font-size: 10pt; white-space: pre-wrap; }\r\n";
            case MailCssType.PrintWithBlockquote:
                return Base + Blockquote + BlockquoteFont + Tables;
            case MailCssType.RSS:
                return Links + "img { max-width: 100%; height: auto; }\r\n";
            case MailCssType.RenriVel:
                return Base + Links + Tables;
            case MailCssType.Send:
            case MailCssType.SendAppendWithSignature:
            case MailCssType.SendWithSignature:
                return Base + Blockquote + Editor;
            case MailCssType.SendWithColor:
                return Base + Blockquote + Editor + BodyColor;
            case MailCssType.SimpleReset:
                return "html, body { margin: 0; padding: 0; border: 0; }\r\n";
            case MailCssType.Snippets:
                return Base + Editor;
            case MailCssType.Transparent:
                return Base + "html, body { background-color: transparent; }\r\n";
            default:
                return Base;
        }
    }

    public Dictionary<string, string> GetCssAsDict(MailCssType type)
    {
        var dict = new Dictionary<string, string>();
        // An empty id is stored under InternalCssId; when two pairs resolve to the same key, the
        // later one overwrites the earlier.
        foreach (var (id, css) in GetCssAsArray(type))
        {
            dict[id.Length != 0 ? id : InternalCssId] = css;
        }

        return dict;
    }

    /// <summary>
    /// Delegates to AppendCss with no extra step.
    /// </summary>
    public void ApplyCss(IWebBrowserEx browser, MailCssType type) => AppendCss(browser, type);

    public void AppendCss(IWebBrowserEx browser, MailCssType type)
    {
        // Each sheet goes under its id, so appending again replaces the earlier sheet.
        foreach (var pair in GetCssAsDict(type))
        {
            ((global::RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx)browser).InsertStyle(pair.Value, pair.Key);
        }
    }

    public void AppendFontStyleAsCss(IWebBrowserEx browser, Font font)
    {
        // Single quotes in the family name are backslash-escaped so the quoted string stays
        // intact. The size uses the invariant culture, so the decimal separator is a dot: Segoe UI
        // at 10.5 points gives body { font-family: 'Segoe UI'; font-size: 10.5pt; }.
        string css = "body { font-family: '" + font.FontFamily.Name.Replace("'", "\\'") + "'; font-size: "
            + font.SizeInPoints.ToString(CultureInfo.InvariantCulture) + "pt; }";
        ((global::RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx)browser).InsertStyle(css, "css_font");
    }
}
