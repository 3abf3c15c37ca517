/*
 * Declares flag tags for values in text query conditions; the only tag is full text.
 */
using System;
using RenriVel.IM;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Query.TextConversion
{
	[Flags]
	public enum TextConditionValueTag
	{
		FullText = 0x1
	}
}
