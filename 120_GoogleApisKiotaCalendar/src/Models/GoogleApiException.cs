/*
 * Declares an internal subtype of the shared API exception model, adding no members.
 */
using Microsoft.Kiota.Abstractions.Serialization;
using Google.Apis.Kiota.Models;

namespace Google.Apis.Kiota.Calendar.Models
{
    /// <summary>
    /// Everything comes from the base type.
    /// </summary>
    internal class GoogleApiException : Google.Apis.Kiota.Models.GoogleApiException
    {

    }
}
