/*
 * Handler signature for master password changes, taking a single args object.
 */
namespace RenriVel.Security {
    public delegate void MasterPasswordChangedEvent(MasterPasswordChangedEventArgs args);
}
