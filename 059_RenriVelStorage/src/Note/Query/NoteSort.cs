/*
 * Sort fields for note queries. The two date fields pass their values through ItemSort.FixupDate,
 * and the category sort is built on each call around a caller-supplied localizer.
 */
namespace RenriVel.Storage.Note.Query;

using System;
using System.Linq;
using RenriVel.Storage.Query;

public static class NoteSort
{
	public static readonly SortField Title = new("title");
	public static readonly SortField Created = new("created", callback: ItemSort.FixupDate);
	public static readonly SortField LastModified = new("lastModified", callback: ItemSort.FixupDate);
	public static readonly SortField Body = new("body");
	public static readonly SortField HasAttachments = new("flags", "(flags & 131072)");
	public static readonly SortField Account = new("account");
	public static readonly SortField Folder = new("folder", "");

	public static SortField GetCategorySort(Func<string, string> localizeCategory)
	{
		// The SQL joins the note's category names with commas, or gives '' when there are none.
		// The callback splits, localizes, drops nulls, sorts and rejoins them, so "b,a" with an
		// uppercasing localizer becomes "A, B".
		return new("categoryNames", "(COALESCE((SELECT group_concat(categoryName, ',') FROM (SELECT categoryName FROM NoteCategoryNames WHERE id = NoteItems.id ORDER BY categoryName DESC)),''))", callback: nameList => string.Join(", ", ((string)nameList!).Split(',').Select(localizeCategory).Where(name => name is not null).OrderBy(c => c)));
	}
}
