/*
 * Read-only contact data from the device: display name, email and avatar path.
 */
namespace RenriVel.Mobile.Utils;

public interface IDeviceContact
{
    string DisplayName { get; }

    string Email { get; }

    string AvatarPath { get; }
}
