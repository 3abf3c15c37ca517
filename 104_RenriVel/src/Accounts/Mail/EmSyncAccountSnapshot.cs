/*
 * Holds a sync payload with its server version. GetPayloadFor returns the payload only while the
 * versions match, otherwise null.
 */
namespace RenriVel.Accounts.Mail
{
    internal sealed record EmSyncAccountSnapshot(string Payload, long SyncServerVersion)
    {
        public string? GetPayloadFor(IAccountConfiguration accountConfiguration)
        {
            if (accountConfiguration.SyncServerVersion != SyncServerVersion)
            {
                return null;
            }

            return Payload;
        }
    }
}
