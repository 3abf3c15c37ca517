/*
 * Declares an internal exception type in the Tasks models namespace that inherits everything from
 * the shared GoogleApiException base.
 */
#pragma warning disable CS0618
using Google.Apis.Kiota;
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Tasks;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Tasks.Models
{
    internal class GoogleApiException : Google.Apis.Kiota.Models.GoogleApiException
    {
    }
}
#pragma warning restore CS0618
