/*
 * Outcomes of registration; Success is zero and each failure has its own code.
 */
namespace RenriVel.Protocols.Jabber
{
	public enum RegistrationResult
	{
		Success = 0,
		SomeRequiredInformationNotProvided = 1,
		UsernameConflict = 2,
		UnknownError = 3,
		Forbidden = 4,
		BadRequest = 5,
		NotAllowed = 6,
		RegistrationRequired = 7,
		Canceled = 8
	}
}
