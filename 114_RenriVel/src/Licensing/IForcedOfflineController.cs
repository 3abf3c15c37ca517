/*
 * Read and write access to one switch that forces offline mode.
 */
namespace RenriVel.Licensing
{
	public interface IForcedOfflineController
	{
		bool ForcedOffline { get; set; }
	}
}
