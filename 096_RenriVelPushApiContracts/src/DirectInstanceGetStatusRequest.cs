/*
 * GET request to the status path, carrying a required InstanceName and implementing
 * IDirectInstanceRouteRequest.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http;

namespace RenriVel.Push.Api.Contracts;

public class DirectInstanceGetStatusRequest : RequestBase, IDirectInstanceRouteRequest {
    [Required]
    public string InstanceName { get; set; } = string.Empty;

    public override string     Path   => "status";
    public override HttpMethod Method => HttpMethod.Get;
}
