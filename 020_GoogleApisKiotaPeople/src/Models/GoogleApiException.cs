/*
 * Internal subclass that exposes the base Kiota.Models exception type inside this namespace.
 */
namespace Google.Apis.Kiota.People.Models;

internal class GoogleApiException : Kiota.Models.GoogleApiException
{
    public GoogleApiException() { }
}
