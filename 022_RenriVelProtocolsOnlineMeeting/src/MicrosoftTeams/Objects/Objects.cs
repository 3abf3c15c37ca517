using System.Text.Json.Serialization;

#nullable disable

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

/// <summary>
/// The possible values are: Daily, Weekly, AbsoluteMonthly, RelativeMonthly, AbsoluteYearly, RelativeYearly.
/// Optional.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<RecurrencePatternType>))]
public enum RecurrencePatternType
{
	Daily,
	Weekly,
	AbsoluteMonthly,
	RelativeMonthly,
	AbsoluteYearly,
	RelativeYearly
}

/// <summary>
/// The week index.
/// Possible values are: First, Second, Third, Fourth, Last. Optional.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<WeekIndex>))]
public enum WeekIndex
{
	First,
	Second,
	Third,
	Fourth,
	Last
}

/// <summary>
/// Possible values are: Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday
/// Optional.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<DayOfWeek>))]
public enum DayOfWeek
{
	/// <summary>
	/// Own enum rather than System.DayOfWeek so it serializes as names; Sunday is index 0.
	/// </summary>
	Sunday,
	Monday,
	Tuesday,
	Wednesday,
	Thursday,
	Friday,
	Saturday
}

/// <summary>
/// Possible values are: endDate, noEnd, numbered. Optional.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<RecurrenceRangeType>))]
public enum RecurrenceRangeType
{
	/// <summary>
	/// Written as PascalCase names by the string converter, although the summary lists the values
	/// in lowerCamel.
	/// </summary>
	EndDate,
	NoEnd,
	Numbered
}

/// <summary>
/// Members are lowerCamel so the string converter writes them exactly as the service spells them.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<OnlineMeetingProvider>))]
public enum OnlineMeetingProvider
{
	unknown,
	skypeForBusiness,
	skypeForConsumer,
	teamsForBusiness
}

[JsonConverter(typeof(JsonStringEnumConverter<LobbyBypassSettingsScope>))]
public enum LobbyBypassSettingsScope
{
	organizer,
	everyone
}
