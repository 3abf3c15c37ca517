/*
 * Handles mailto intents by parsing the data string with MailtoUriParser and opening compose with
 * its recipients, subject and HTML-escaped body and no attachments; any other scheme returns
 * false.
 */
using Android.Content;
using RenriVel.Mail;
using System;

namespace RenriVel.Mobile.Droid
{
    public static class PlatformSchemeHandler
    {
        public static bool OnNewIntent(Intent intent)
        {
            if (intent.Scheme != null && intent.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
            {
                MailtoUriParser mailtoUri = new MailtoUriParser(intent.DataString);

                App.ComposeHandler.SendToMultiple(mailtoUri.To, mailtoUri.Subject, RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(mailtoUri.Body), null);

                return true;
            }

            return false;
        }
    }
}
