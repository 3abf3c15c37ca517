/*
 * Holds a ROLE parameter string, with four predefined roles ranging from chair to non-participant.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class Role(string value) : Parameter("ROLE")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly Role Chair = new("CHAIR");
	public static readonly Role RequiredParticipant = new("REQ-PARTICIPANT");
	public static readonly Role OptionalParticipant = new("OPT-PARTICIPANT");
	public static readonly Role NonParticipant = new("NON-PARTICIPANT");

	/// <summary>
	/// Any string converts into a new Role without being checked against the four predefined ones;
	/// null yields null, and the reverse conversion returns Value.
	/// </summary>
	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator Role?(string? value) => value is null ? null : new Role(value);

	[return: NotNullIfNotNull(nameof(role))]
	public static implicit operator string?(Role? role) => role?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
