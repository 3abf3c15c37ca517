/*
 * Posts to registration/status for one Firebase token, which yields the routing key and session;
 * stick data stays StickData.Key until ConfigureStickData replaces it.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Text.Json.Serialization;
using RenriVel.Push.Api.Contracts.DataAnnotations;

namespace RenriVel.Push.Api.Contracts;

public class GetRegistrationStatusRequest : RegistrationRequestBase {
    [JsonIgnore]
    public override string Path => "registration/status" + Query;
    [JsonIgnore]
    public override HttpMethod Method => HttpMethod.Post;

    public void ConfigureStickData(StickData stickData) => this.stickData = stickData;

    /// <summary>
    /// Private field, so System.Text.Json does not serialize it.
    /// </summary>
    private  StickData  stickData = StickData.Key;

    /// <summary>
    /// Accepts 1 to 512 non-whitespace characters.
    /// </summary>
    [Required, PushRegularExpression(@"^[^\s]{1,512}$")]
    public RegistrationId FirebaseToken { get; set; } = RegistrationId.Empty;

    protected override KeyId     Key     => KeyId.FromRegistrationId(FirebaseToken);
    protected override SessionId Session => SessionId.FromRegistrationId(FirebaseToken);
    protected override StickData StickData => stickData;
}
