using RenriVel.Storage.Data;

namespace RenriVel.Storage.TimeZone.Data
{
    /// <summary>
    /// The bodies of the [ExecuteDbCommand] methods; their command texts are those of the attributes.
    /// </summary>
    public partial class DbTimeZoneRepository
    {
        private partial void Add(ulong id, byte[] timeZoneHash, byte[] timeZone)
            => ExecuteDbCommand(null, "INSERT INTO TimeZones (\"id\", \"timeZoneHash\", \"timeZone\") VALUES (@id, @timeZoneHash, @timeZone);", ("@id", id), ("@timeZoneHash", timeZoneHash), ("@timeZone", timeZone));

        private partial ulong? FindTimeZoneIdByHash(byte[] timeZoneHash)
            => ExecuteDbScalar(null, "SELECT \"id\" FROM TimeZones WHERE timeZoneHash = @timeZoneHash", ("@timeZoneHash", timeZoneHash)) is long id ? (ulong)id : null;
    }
}
