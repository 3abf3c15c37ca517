/*
 * A stored time zone kept as raw bytes alongside its hash.
 */
using RenriVel.Storage.Data;

namespace RenriVel.Storage.TimeZone.Data;

public interface ITimeZoneRepositoryItem : IRepositoryItem
{
    byte[] TimeZoneHash { get; }

    byte[] TimeZone { get; }
}
