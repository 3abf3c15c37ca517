using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Schedule.OnlineMeeting;

namespace RenriVel.Protocols.OnlineMeeting;

/// <summary>
/// Online meeting account configuration.
/// </summary>
public interface IOnlineMeetingAccountConfiguration : IAccountConfiguration, IAccountConfigurationWithOAuth, IEquatable<IOnlineMeetingAccountConfiguration>
{
	/// <summary>
	/// Last supplied meeting properties.
	/// </summary>
	OnlineMeetingProperties? LastUsedMeetingProperties { get; set; }
}
