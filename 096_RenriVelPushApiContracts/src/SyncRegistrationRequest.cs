/*
 * Sends a registration's full account list to the Push service as a POST to registration/sync,
 * with a query built from its token.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Text.Json.Serialization;
using RenriVel.Push.Extensions;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// Restates the full set of accounts of a registration.
/// </summary>
public class SyncRegistrationRequest : RegistrationRequestBase {
    [Required]
    public RegistrationWithNoStateDto Registration { get; set; } = new();

    [JsonIgnore]
    public override string       Path   => "registration/sync" + Query;
    [JsonIgnore]
    public override HttpMethod Method => HttpMethod.Post;

    protected override KeyId     Key     => KeyId    .FromRegistrationId(Registration.FirebaseToken);
    protected override SessionId Session => SessionId.FromRegistrationId(Registration.FirebaseToken);

    /// <summary>
    /// The StickData option in Registration.Options chooses the query; when it is absent only key
    /// is added, as in registration/sync?key=….
    /// </summary>
    protected override StickData StickData => Registration.Options.GetFromJson(nameof(StickData), PushApiContractsJsonContext.Default.StickData, StickData.Key);
}
