/*
 * Bit flags for contact conversion; None means no option is set.
 */
using System;

namespace RenriVel.Contact
{
	[Flags]
	public enum ContactConvertOptions
	{
		None = 0,
		PreserveOptions = 1,
		IceWarpGroups = 2,
		IceWarpTypes = 4,
		ICloudTypes = 8,
		OnlyJpegPhotos = 0x10
	}
}
