/*
 * Internal three-way choice of how flags map to tags; its default value, zero, is None.
 */
namespace RenriVel.Protocols.Imap;

internal enum FlagsAsTags
{
    None,
    IceWarp,
    Simple
}
