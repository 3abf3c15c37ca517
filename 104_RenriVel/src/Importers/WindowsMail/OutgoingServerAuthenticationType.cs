/*
 * Outgoing authentication either reuses incoming settings (zero) or uses specific settings (one).
 */
namespace RenriVel.Importers.WindowsMail
{
    internal enum OutgoingServerAuthenticationType
    {
        UseIncoming = 0,
        UseSpecific = 1,
    }
}
