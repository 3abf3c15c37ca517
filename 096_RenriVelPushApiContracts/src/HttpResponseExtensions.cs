/*
 * Reads the push-service instance headers from an HTTP response; each helper returns the header's
 * first value with true, or an empty string with false.
 */
using System.Linq;
using System.Net.Http;

namespace RenriVel.Push.Api.Contracts;

public static class HttpResponseExtensions {
    public static bool TryGetInstanceNode(this HttpResponseMessage response, out string value) => response.TryGetHeader(InstanceInfo.HdrPushServiceInstanceNode, out value);
    public static bool TryGetInstanceName(this HttpResponseMessage response, out string value) => response.TryGetHeader(InstanceInfo.HdrPushServiceInstanceName, out value);
    public static bool TryGetInstanceId  (this HttpResponseMessage response, out string value) => response.TryGetHeader(InstanceInfo.HdrPushServiceInstanceId  , out value);
    
    private static bool TryGetHeader(this HttpResponseMessage response, string name, out string value) {
        // Only response headers are searched, not content headers; a header present with no values
        // also gives false, because FirstOrDefault returns null and the pattern fails.
        if (response.Headers.TryGetValues(name, out var headers) && headers.FirstOrDefault() is { } header) {
            value = header;
            return true;
        }

        // The out value is never null, so callers can use it without checking the return.
        value = string.Empty;
        return false;
    }
}
