/*
 * Writes the HTML and JavaScript for a message header, handles string actions, and resolves a
 * contact's qualified and display names. All members take a MessageDisplayInfo, and the first
 * three also take the message id.
 */
using RenriVel.Contact;
using System.IO;
using System.Threading.Tasks;

namespace RenriVel.Mobile.UI.Web;

public interface IMessageBehaviorHandler
{
    Task WriteHtmlForMessageHeaderAsync(TextWriter writer, MessageDisplayInfo displayInfo, ContactCache contactCache, string messageId);

    void WriteJsForMessageHeader(TextWriter writer, MessageDisplayInfo displayInfo, IContact contact, string messageId);

    void HandleAction(MessageDisplayInfo displayInfo, string action, string messageId);

    Task<(string qualifiedName, string displayName)> GetContactUrlAsync(ContactCache contactCache, MessageDisplayInfo info);
}
