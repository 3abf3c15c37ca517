/*
 * Asks the Push service to take accounts off a registration by posting to registration/remove,
 * with a query built from the unregistration's token.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Text.Json.Serialization;
using RenriVel.Push.Extensions;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// Takes accounts (or all of them) off a registration.
/// </summary>
public class RemoveRegistrationRequest : RegistrationRequestBase {
    [Required]
    public UnregistrationDto Unregistration { get; set; } = new();

    [JsonIgnore]
    public override string       Path   => "registration/remove" + Query;
    [JsonIgnore]
    public override HttpMethod Method => HttpMethod.Post;

    protected override KeyId     Key     => KeyId    .FromRegistrationId(Unregistration.FirebaseToken);
    /// <summary>
    /// The session is the lowercase hex SHA-256 of the token, which keeps the token out of the
    /// query.
    /// </summary>
    protected override SessionId Session => SessionId.FromRegistrationId(Unregistration.FirebaseToken);

    /// <summary>
    /// With no StickData option only key= is added.
    /// </summary>
    protected override StickData StickData => Unregistration.Options.GetFromJson(nameof(StickData), PushApiContractsJsonContext.Default.StickData, StickData.Key);
}
