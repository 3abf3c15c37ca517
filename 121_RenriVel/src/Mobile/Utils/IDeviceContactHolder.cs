/*
 * Implemented by objects that carry an associated device contact.
 */
namespace RenriVel.Mobile.Utils;

public interface IDeviceContactHolder
{
    IDeviceContact DeviceContact { get; }
}
