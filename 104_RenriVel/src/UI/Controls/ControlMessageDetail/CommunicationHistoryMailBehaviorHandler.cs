/*
 * Builds the HTML header for a mail shown in the communication history: the mail's subject is
 * written in its own div, and the base handler then writes the rest of the header below it.
 */
using System.IO;
using RenriVel.Avatar;
using RenriVel.HtmlConversion;
using RenriVel.UI.MailDetail;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    internal class CommunicationHistoryMailBehaviorHandler : MailBehaviorHandler
    {
        public CommunicationHistoryMailBehaviorHandler( ControlMessageDetail parentControl, DesktopAvatarManager avatarManager, MessageAvatarCache avatarCache )
            : base( parentControl, avatarManager, avatarCache )
        {}

        protected override void ComposeHeaderContent( MailDisplayInfo info, string messageId, TextWriter htmlWriter )
        {
            htmlWriter.Write( "<div class='communication_subject'>" );
            // Escaping keeps characters such as < and & in the subject from being read as markup.
            htmlWriter.Write( HtmlConversion.HtmlConversion.HtmlEscape( info.MailEnvelope.Subject ) );
            htmlWriter.WriteLine( "</div>" );
            base.ComposeHeaderContent( info, messageId, htmlWriter );
        }
    }
}
