/*
 * Posts a new registration to registration/add, taking the routing key and session from the
 * registration's Firebase token and the stick data from its options.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Text.Json.Serialization;
using RenriVel.Push.Extensions;

namespace RenriVel.Push.Api.Contracts;

public class AddRegistrationRequest : RegistrationRequestBase {
    [Required]
    public RegistrationWithNoStateDto Registration { get; set; } = new();

    [JsonIgnore]
    public override string       Path   => "registration/add" + Query;
    [JsonIgnore]
    public override HttpMethod Method => HttpMethod.Post;

    protected override KeyId     Key     => KeyId    .FromRegistrationId(Registration.FirebaseToken);
    protected override SessionId Session => SessionId.FromRegistrationId(Registration.FirebaseToken);

    /// <summary>
    /// Reads StickData stored as JSON under the "StickData" key of Options, passing StickData.Key
    /// as the last argument.
    /// </summary>
    protected override StickData StickData => Registration.Options.GetFromJson(nameof(StickData), PushApiContractsJsonContext.Default.StickData, StickData.Key);
}
