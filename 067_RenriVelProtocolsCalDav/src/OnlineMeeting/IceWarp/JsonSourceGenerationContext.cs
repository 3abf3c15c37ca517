namespace RenriVel.Protocols.CalDav.OnlineMeeting.IceWarp
{
    using System.Text.Json.Serialization;
    using TAuthenticationResponse = RenriVel.Protocols.CalDav.OnlineMeeting.IceWarp.Objects.AuthenticationResponse;
    using TMeetNowResponse = RenriVel.Protocols.CalDav.OnlineMeeting.IceWarp.Objects.MeetNowResponse;
    
    /// <summary>
    /// Source-generated JSON serialization context for faster startup performance.
    /// </summary>
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]    
    [JsonSerializable(typeof(TAuthenticationResponse))]
    [JsonSerializable(typeof(TMeetNowResponse))]
    internal partial class CalDavIceWarpJsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
