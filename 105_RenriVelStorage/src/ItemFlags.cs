/*
 * Bit flags stored in a long, one bit per member, so members can be combined and tested.
 */
namespace RenriVel.Storage
{
    [Flags]
    public enum ItemFlags : long
	{
		Deleted                    = 0x00000000_00010000, // 65536
        HasAttachments             = 0x00000000_00020000, // 131072
        IsEncrypted                = 0x00000000_04000000 // 67108864
    }
}
