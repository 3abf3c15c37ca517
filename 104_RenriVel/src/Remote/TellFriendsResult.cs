/*
 * Outcomes of a tell-friends request, numbered from 1, so zero is unnamed.
 */
namespace RenriVel.Remote
{
    public enum TellFriendsResult
    {
        Success = 1,
        MissingRequiredFields = 2,
        InvalidArgument = 3,
        InternalError = 4,
    }
}
