using System.Diagnostics.CodeAnalysis;
using RenriVel.UI.Mail;

namespace InternetProtocol
{
    /// <summary>
    /// A source of what the internal protocol handlers need to show a message: its display
    /// information (parts, images, attachments).
    /// </summary>
    public interface IDisplayInformationSource
    {
        /// <summary>
        /// On false, displayInformation may be null, so check the return value before using it.
        /// </summary>
        bool TryGetDisplayInformation([NotNullWhen(true)] out IDisplayInformation displayInformation);
    }
}
