/*
 * Makes a category sort key by comma-joining the names in collection order.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace RenriVel.Storage.Application{
internal static partial class CategorySort{
	public static IComparable GetCategorySortKey(ICollection<string> categoryNames){
		// Differently ordered names give different keys, so they may sort apart.
		return String.Join(",", categoryNames.ToArray());
	}
}
}
