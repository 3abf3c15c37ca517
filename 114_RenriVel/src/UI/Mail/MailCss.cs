using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using RenriVel.UI.Web;

namespace RenriVel.UI.Mail;

/// <summary>
/// Provides extensions for the RenriVel.Mail library.
/// </summary>
public static class MailCss
{
    private static readonly string internalCssId = "css_internal";

    private static readonly string sendCssId = "css_styles";
    
    /// <summary>
    /// Gets or sets the current handler to use.
    /// </summary>
    public static IMailCssHandler? Handler { [return: NotNull] get; set; }

    /// <summary>
    /// Gets or sets the provider of the css texts that composing uses.
    /// </summary>
    public static MailCssProvider? Provider { [return: NotNull] get; set; }

    /// <summary>
    /// Gets the id of the internal css element.
    /// </summary>
    public static string InternalCssId
    {
        get
        {
            return internalCssId;
        }
    }

    /// <summary>
    /// Gets the id of the CSS element for the send css.
    /// </summary>
    public static string SendCssId
    {
        get
        {
            return sendCssId;
        }
    }

    /// <summary>
    /// Gets the css text to use.
    /// </summary>
    /// <param name="type">The type of css text to get.</param>
    /// <returns>Css text.</returns>
    public static string GetCssText(MailCssType type) => Handler.GetCssText(type);

    /// <summary>
    /// Gets the style sheets of a type as (id, css text) pairs, from the provider.
    /// </summary>
    /// <param name="type">The type of css text to get.</param>
    /// <returns>Css texts with their element ids.</returns>
    public static (string Id, string CssText)[] GetCssAsArray(MailCssType type) => Provider.GetCssAsArray(type);

    /// <summary>
    /// Gets the css text to use as a dictionary instance.
    /// </summary>
    /// <param name="type">The type of css text to get.</param>
    /// <returns>Css text.</returns>
    public static Dictionary<string, string> GetCssAsDict(MailCssType type) => Handler.GetCssAsDict(type);

    /// <summary>
    /// Applies the css to a HtmlControl in the specified style.
    /// </summary>
    /// <param name="browser">The browser to append the css.</param>
    /// <param name="type">The type of style to use.</param>
    public static void ApplyCss(IWebBrowserEx browser, MailCssType type) => Handler.AppendCss(browser, type);

    /// <summary>
    /// Adds a CSS element to the specified web browser.
    /// </summary>
    /// <param name="browser">The web browser to add the CSS to.</param>
    /// <param name="type">The type of CSS to append.</param>
    public static void AppendCss(IWebBrowserEx browser, MailCssType type) => Handler.AppendCss(browser, type);

    /// <summary>
    /// Appends the font style as CSS to the specified web browser element.
    /// </summary>
    /// <param name="browser">The web browser element to append the font style to.</param>
    /// <param name="font">The font to append.</param>
    public static void AppendFontStyleAsCss(IWebBrowserEx browser, Font font)  => Handler.AppendFontStyleAsCss(browser, font);

    /// <summary>
    /// Represents a type of CSS.
    /// </summary>
    public enum CssType
    {
        /// <summary>
        /// Css styles for receiving emails.
        /// </summary>
        Receive,
        
        /// <summary>
        /// Css styles for receiving emails with a font-size added to all blockquote elements.
        /// </summary>
        ReceiveWithBlockquote,
        
        /// <summary>
        /// The base styles for writing emails. Contains added css for making text legible.
        /// </summary>
        SendBase,
        
        /// <summary>
        /// The base styles for writing emails. Does not contain added css for making text legible.
        /// </summary>
        SendInternal,
        
        /// <summary>
        /// The base styles for writing emails which do not contain css for making text readable.
        /// </summary>
        Send,
        
        /// <summary>
        /// Css styles used when printing emails.
        /// </summary>
        Print,
        
        /// <summary>
        /// Css styles used when printing emails with a font-size added to all blockquote elements.
        /// </summary>
        PrintWithBlockquote,
        
        /// <summary>
        /// Css styles for the received mail stylesheet, with added color to the body element.
        /// </summary>
        ReceiveBodyColor
    }
    
    /// <summary>
    /// Provides an interface for a mail css handler.
    /// </summary>
    public interface IMailCssHandler
    {
        /// <summary>
        /// Gets the css text to use.
        /// </summary>
        /// <param name="type">The type of css text to get.</param>
        /// <returns>Css text.</returns>
        string GetCssText(MailCssType type);

        /// <summary>
        /// Gets the css text to use as a dictionary instance.
        /// </summary>
        /// <param name="type">The type of css text to get.</param>
        /// <returns>Css text.</returns>
        Dictionary<string, string> GetCssAsDict(MailCssType type);

        /// <summary>
        /// Applies the css to a HtmlControl in the specified style.
        /// </summary>
        /// <param name="browser">The browser to append the css.</param>
        /// <param name="type">The type of style to use.</param>
        void ApplyCss(IWebBrowserEx browser, MailCssType type);

        /// <summary>
        /// Adds a CSS element to the specified web browser.
        /// </summary>
        /// <param name="browser">The web browser to add the CSS to.</param>
        /// <param name="type">The type of CSS to append.</param>
        void AppendCss(IWebBrowserEx browser, MailCssType type);

        /// <summary>
        /// Appends the font style as CSS to the specified web browser element.
        /// </summary>
        /// <param name="browser">The web browser element to append the font style to.</param>
        /// <param name="font">The font to append.</param>
        void AppendFontStyleAsCss(IWebBrowserEx browser, Font font);
    }
}
