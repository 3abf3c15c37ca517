/*
 * Declares an internal Gmail-namespace subclass of the shared API exception.
 */
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Gmail.Models;

namespace Google.Apis.Kiota.Gmail.Models
{
    /// <summary>
    /// It adds no members, so it behaves exactly like its base.
    /// </summary>
    class GoogleApiException : Google.Apis.Kiota.Models.GoogleApiException
    {
    }
}
