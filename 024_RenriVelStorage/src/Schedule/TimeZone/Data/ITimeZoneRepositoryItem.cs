using RenriVel.Storage.Data;

namespace RenriVel.Storage.Schedule.TimeZone.Data
{
    /// <summary>
    /// Holds information about a VTimeZone component.
    /// </summary>
    public interface ITimeZoneRepositoryItem : IRepositoryItem
    {
        /// <summary>
        /// The hash of the VTimeZone component.
        /// </summary>
        byte[] TimeZoneHash { get; }
        /// <summary>
        /// The VTimeZone component itself.
        /// </summary>
        byte[] TimeZone { get; }
    }
}
