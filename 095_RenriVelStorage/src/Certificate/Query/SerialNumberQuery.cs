/*
 * Matches the "serialNumber" field by prefix, so a partial serial number finds every serial
 * starting with it.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Certificate.Query;

public class SerialNumberQuery : FieldQuery<string>
{
    public SerialNumberQuery(string serialNumber)
        : base("serialNumber", serialNumber, QueryMatchType.StartsWith)
    {
    }
}
