/*
 * Says whether outgoing mail reuses the incoming credentials or uses its own.
 */
namespace OutlookAccountInterfaces {
  public enum OutgoingServerAuthenticationType {
    UseIncoming,
    UseSpecific
  }
}
