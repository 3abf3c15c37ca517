/*
 * Turns an online status into display text for the user.
 */
namespace RenriVel.IM;

public interface IOnlineStatusLocalizer
{
    string GetLocalizedOnlineStatus(OnlineStatus status);
}
