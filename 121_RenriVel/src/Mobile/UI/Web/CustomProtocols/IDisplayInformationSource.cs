/*
 * Try-pattern accessor: returns true with non-null display information, otherwise false.
 */
using RenriVel.UI.Mail;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Mobile.UI.Web.CustomProtocols;

public interface IDisplayInformationSource
{
    bool TryGetDisplayInformation([NotNullWhen(true)] out IDisplayInformation displayInformation);
}
