/*
 * Writes the HTML card for a folder-sharing invitation: a header, a title, two rows that each pair
 * an inline SVG icon with a value (the inviting user, then the folder name), and an accept link.
 * All markup goes straight to the supplied TextWriter in document order, so the caller owns the
 * writer and reads the result from it.
 */
using System.IO;
using RenriVel.HtmlConversion;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;

namespace RenriVel.UI.Sharing
{
    using UI = RenriVel.Resources.UI;

    public static class SharingUserInterface
    {
        /// <summary>
        /// messageId is used twice: as the suffix of the outer container's id attribute and as the
        /// path of the accept link.
        /// </summary>
        public static void WriteInvitationDetailsHtml(TextWriter html, FolderSharingInvitationInfo info, string messageId)
        {
            html.WriteLineI(
$@"<div class=""renrilio-container"" id=""sharingsection-{messageId}"">");
            html.WriteLine(@"<div class=""renrilio-invitation"">");
            html.WriteLine(@"<section class=""clearfix"" id=""renrilioInvitationTopMessage"">");
            html.WriteLineI($@"<p>{UI.Sharing.InvitationHeader}</p>");
            html.WriteLine(@"</section>");
            html.WriteLine(@"<section class=""clearfix"">");
            html.WriteLineI($@"<h1 class=""renrilio-invitation__title"" translatable=""false"">{UI.Sharing.InvitationTitle}</h1>");
            html.WriteLine(@"</section>");
            html.WriteLine(@"<section class=""clearfix"">");
            html.WriteLine(@"<div class=""renrilio-invitation__item clearfix"" translatable=""false"">");
            html.WriteLine(@"<div class=""renrilio-invitation__item-icon"" translatable=""false"">");
            // Icons are embedded as data URIs: the resource's bytes are written as base64 between
            // this prefix and the closing quote, so no separate image file is referenced.
            html.Write(@"<img src=""data:image/svg+xml;base64,");
            html.WriteAsBase64String(UI.Sharing.organizer);
            html.WriteLine(@""">");
            html.WriteLine("</div>");
            html.WriteLine(@"<div class=""renrilio-invitation__item-content"" translatable=""false"">");
            // A null user name is written as an empty string. The name is HTML-escaped, so
            // characters such as < or & appear as text rather than markup.
            html.WriteLineI($@"<p>{UI.Sharing.Initiator} <strong class=""renrilio-invitation__organizer-name"">{(info.User ?? string.Empty).HtmlEscape()}</strong></p>");
            html.WriteLine("</div>");
            html.WriteLine("</div>");
            html.WriteLine(@"<div class=""renrilio-invitation__item clearfix"" translatable=""false"">");
            html.WriteLine(@"<div class=""renrilio-invitation__item-icon"" translatable=""false"">");
            html.Write(@"<img src=""data:image/svg+xml;base64,");
            html.WriteAsBase64String(UI.Sharing.folder);
            html.WriteLine(@""">");
            html.WriteLine("</div>");
            html.WriteLine(@"<div class=""renrilio-invitation__item-content"" translatable=""false"">");
            html.WriteLineI($@"<p>{UI.Sharing.FolderName} <strong class=""renrilio-invitation__organizer-name"">{(info.Name ?? string.Empty).HtmlEscape()}</strong></p>");
            html.WriteLine("</div>");
            html.WriteLine("</div>");
            html.WriteLine(@"</section>");
            html.WriteLine(@"<section class=""clearfix"" translatable=""false"" id=""buttons"">");
            // messageId is percent-encoded before it goes into the link, so an id of a/b becomes
            // a%2Fb and stays one path segment.
            html.WriteLineI($@"<a href=""sharing://accept/{Uri.EscapeDataString(messageId)}"" class=""renrilio-invitation__button accept block"" id=""accept_link"">{UI.Sharing.Accept}</a>");
            html.WriteLine("</section>");
            html.WriteLine("</div>");
            html.WriteLine("</div>");
        }
    }
}
