using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Printing
{
	/// <summary>
	/// Reads a page range text such as "1-3, 5, 8-" (parts split by ',' or ';', each a page or a
	/// "from-to" range whose open end runs to the first or the last page). A text that cannot be
	/// read throws <see cref="FormatException"/>; an empty text selects every page.
	/// </summary>
	public sealed class PageRangeParser
	{
		public Result Parse(string? text)
		{
			var ranges = new List<PageRange>();
			foreach (string part in (text ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (part.Trim().Length == 0)
					continue;
				string[] bounds = part.Split('-');
				if (bounds.Length == 1)
				{
					int single = parsePage(bounds[0]);
					ranges.Add(new PageRange(single, single));
				}
				else if (bounds.Length == 2 && (bounds[0].Trim().Length > 0 || bounds[1].Trim().Length > 0))
				{
					int? from = bounds[0].Trim().Length == 0 ? null : parsePage(bounds[0]);
					int? to = bounds[1].Trim().Length == 0 ? null : parsePage(bounds[1]);
					if (from > to)
						throw new FormatException(Resources.Printing_base.InvalidPageRange);
					ranges.Add(new PageRange(from, to));
				}
				else
					throw new FormatException(Resources.Printing_base.InvalidPageRange);
			}
			return new Result(ranges);
		}

		private static int parsePage(string text)
		{
			if (!int.TryParse(text.Trim(), out int page) || page < 1)
				throw new FormatException(Resources.Printing_base.InvalidPageRange);
			return page;
		}

		/// <summary>The ranges read from the text.</summary>
		public sealed class Result
		{
			private readonly IReadOnlyList<PageRange> ranges;

			internal Result(IReadOnlyList<PageRange> ranges)
			{
				this.ranges = ranges;
			}

			/// <summary>The ranges with open ends closed and cut to the document's pages.</summary>
			public IEnumerable<PageRange> GetPageRanges(int totalPageCount)
			{
				if (ranges.Count == 0)
					return totalPageCount > 0 ? new[] { new PageRange(1, totalPageCount) } : Array.Empty<PageRange>();
				return ranges
					.Select(r => new PageRange(r.StartPage ?? 1, Math.Min(r.EndPage ?? totalPageCount, totalPageCount)))
					.Where(r => r.StartPage <= r.EndPage)
					.ToList();
			}

			/// <summary>The page numbers in the order the ranges give them.</summary>
			public IEnumerable<int> GetPages(int totalPageCount)
			{
				return GetPageRanges(totalPageCount)
					.SelectMany(r => Enumerable.Range(r.StartPage!.Value, r.EndPage!.Value - r.StartPage.Value + 1))
					.ToList();
			}
		}
	}
}
