namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Provides methods for time-zone repository.
	/// </summary>
	public interface ITimeZoneRepository : IRepository<ITimeZoneRepositoryItem>
	{
		/// <summary>
		/// Looks up a stored zone by its hash, so equal zones are stored only once.
		/// </summary>
		bool TryFindTimeZoneByHash(byte[] hash, out ITimeZoneRepositoryItem timeZone);
	}
}
