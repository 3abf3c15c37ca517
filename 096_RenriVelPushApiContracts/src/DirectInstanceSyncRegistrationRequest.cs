/*
 * SyncRegistrationRequest variant that adds a required InstanceName and implements
 * IDirectInstanceRouteRequest.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriVel.Push.Api.Contracts;

public class DirectInstanceSyncRegistrationRequest : SyncRegistrationRequest, IDirectInstanceRouteRequest {
    [Required]
    public string InstanceName { get; set; } = string.Empty;
}
