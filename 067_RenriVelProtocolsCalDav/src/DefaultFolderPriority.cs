using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CalDav;

/// <summary>
/// How a default folder was determined.
/// </summary>
[JsonConverter( typeof( JsonStringEnumConverter<DefaultFolderPriority> ) )]
public enum DefaultFolderPriority
{
	/// <summary>
	/// Higher values mark a more deliberate choice; UserSet sits far above the rest so new levels
	/// can be added below it.
	/// </summary>
	NotSet = 0,
	MatchByType = 1,
	MatchByUserAndName = 2,
	MatchByName = 3,
	ServerDefault = 4,
	UserSet = 100,
}
