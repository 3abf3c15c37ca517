/*
 * Marks reply types whose error object Call checks after deserializing, raising
 * FacebookApiException when it is set.
 */
using Newtonsoft.Json;

namespace FacebookAPI
{
    public interface IResponse
    {
        [JsonProperty("error")]
        ResponseError Error { get; set; }
    }
}
