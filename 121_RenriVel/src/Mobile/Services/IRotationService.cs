/*
 * Turns screen rotation on or off through a pair of calls.
 */
namespace RenriVel.Mobile.Services;

public interface IRotationService
{
    void EnableRotation();

    void DisableRotation();
}
