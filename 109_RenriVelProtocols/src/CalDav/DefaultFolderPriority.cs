/*
 * Ranks how a default folder was chosen; UserSet is 100, above the rest.
 */
namespace RenriVel.Protocols.CalDav
{
	public enum DefaultFolderPriority
	{
		NotSet = 0,
		MatchByType = 1,
		MatchByUserAndName = 2,
		MatchByName = 3,
		ServerDefault = 4,
		UserSet = 100
	}
}
