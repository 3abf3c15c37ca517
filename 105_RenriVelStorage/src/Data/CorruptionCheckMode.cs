/*
 * Chooses between a Normal and a Quick corruption check.
 */
namespace RenriVel.Storage.Data
{
    public enum CorruptionCheckMode
	{
		Normal,
		Quick
    }
}
