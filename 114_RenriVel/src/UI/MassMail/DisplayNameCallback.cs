/*
 * Parameterless callback that returns a display name string.
 */
namespace RenriVel.UI.MassMail;

public delegate string DisplayNameCallback();
