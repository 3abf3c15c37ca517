/*
 * Enums for Jabber contact card fields and registration outcomes; NONE and unknown at -1 keep a
 * missing email or phone type apart from the zero member.
 */
namespace RenriVel.Jabber
{
	public enum AddressLocation
	{
		home,
		work,
		unknown
	}
	public enum EmailType
	{
		NONE = -1,
		home,
		work,
		internet,
		x400
	}
	public enum RegistrationResult
	{
		Success,
		SomeRequiredInformationNotProvided,
		UsernameConflict,
		UnknownError,
		Forbidden,
		BadRequest,
		NotAllowed,
		RegistrationRequired,
		Canceled
	}
	public enum TelephoneLocation
	{
		home,
		work,
		unknown
	}
	public enum TelephoneType
	{
		unknown = -1,
		voice,
		fax,
		pager,
		msg,
		cell,
		video,
		bbs,
		modem,
		isdn,
		pcs
	}
}
