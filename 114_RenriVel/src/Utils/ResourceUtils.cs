/*
 * Chooses one of three format strings by count. 1 uses the first, 2 to 4 use the second, and every
 * other value, including 0, negatives and 5 and up, uses the third. Example: 3 uses the second.
 */
using System;

namespace RenriVel.Utils
{
	public static class ResourceUtils
	{
		public static string GetLocalizedCountText(int itemsCount, string formatForItem_1, string formatForItems_2_4, string formatForItems_5AndMore)
		{
			switch (itemsCount)
			{
				case 1:
					return String.Format(formatForItem_1, itemsCount);
					
				case 2:
				case 3:
				case 4:
					return String.Format(formatForItems_2_4, itemsCount);

				default:
					return String.Format(formatForItems_5AndMore, itemsCount);
			}
		}
	}
}
