/*
 * Stores RSVP as a boolean, parsing TRUE or FALSE in any letter case and writing the value back in
 * uppercase.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class Rsvp : Parameter
{
	#region Fields
	private readonly bool value;
	#endregion

	#region Constructors
	public Rsvp(string value)
		: base("RSVP")
	{
		// "True" parses as true, while any other text such as "yes" throws FormatException.
		if (value.Equals("TRUE", StringComparison.InvariantCultureIgnoreCase))
			this.value = true;
		else if (value.Equals("FALSE", StringComparison.InvariantCultureIgnoreCase))
			this.value = false;
		else
			throw new FormatException();
	}

	public Rsvp(bool value)
		: base("RSVP")
	{
		this.value = value;
	}

	public static Rsvp True = new(true);
	public static Rsvp False = new(false);
	#endregion

	public static implicit operator Rsvp(bool value)
	{
		return new Rsvp(value);
	}

	/// <summary>
	/// A null Rsvp converts to false instead of throwing.
	/// </summary>
	public static implicit operator bool(Rsvp? rsvp)
	{
		return rsvp is null ? false : rsvp.RsvpValue;
	}

	#region Properties	
	public override string Value
	{
		get
		{
			// The output is always uppercase whatever the input case was, so "true" round-trips to
			// "TRUE".
			if (value)	return "TRUE";
			else		return "FALSE";
		}
	}

	public bool RsvpValue => value;
	#endregion
}
