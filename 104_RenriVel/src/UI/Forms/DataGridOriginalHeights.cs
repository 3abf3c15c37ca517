namespace RenriVel.UI.Forms
{
	/// <summary>
	/// A grid's row, column-header and group-header heights before any touch scaling, so that
	/// rescaling always starts from these values.
	/// </summary>
	internal sealed class DataGridOriginalHeights
	{
		public int OriginalRowHeight { get; }
		public int OriginalHeaderHeight { get; }
		public int OriginalGroupHeight { get; }

		public DataGridOriginalHeights(int originalRowHeight, int originalHeaderHeight, int originalGroupHeight)
		{
			OriginalRowHeight = originalRowHeight;
			OriginalHeaderHeight = originalHeaderHeight;
			OriginalGroupHeight = originalGroupHeight;
		}
	}
}
