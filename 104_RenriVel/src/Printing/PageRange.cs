namespace RenriVel.Printing
{
	/// <summary>
	/// Pages to print, from 1; an open end runs to the first or the last page.
	/// </summary>
	public sealed class PageRange
	{
		public PageRange(int? startPage, int? endPage)
		{
			StartPage = startPage;
			EndPage = endPage;
		}

		public int? StartPage { get; }

		public int? EndPage { get; }
	}
}
