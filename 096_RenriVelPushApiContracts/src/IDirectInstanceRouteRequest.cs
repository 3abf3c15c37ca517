/*
 * Contract for requests that name the instance they should be routed to.
 */
namespace RenriVel.Push.Api.Contracts;

public interface IDirectInstanceRouteRequest {
	public string InstanceName { get; set; }
}
