/*
 * Produces the message header HTML and script for a shown message, handles actions named by
 * strings, and gives a contact URL.
 */
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using System.Text;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    public interface IMessageBehaviorHandler
    {
        /// <summary>
        /// This overload writes the HTML to a TextWriter, while the next appends it to a
        /// StringBuilder; both add script to a separate builder.
        /// </summary>
        void GetHtmlForMessageHeader(MailDetail.CommonMessageDisplayInfo displayInfo, ContactItem contact, string messageId, System.IO.TextWriter htmlWriter, StringBuilder javaScriptBuilder);
        void GetHtmlForMessageHeader(MailDetail.CommonMessageDisplayInfo displayInfo, ContactItem contact, string messageId, StringBuilder htmlbuilder, StringBuilder javaScriptBuilder);
        void HandleAction(MailDetail.CommonMessageDisplayInfo displayInfo, string action, string messageId);
        string GetContactUrl(ContactItem contact, MailDetail.CommonMessageDisplayInfo info);
    }
}
