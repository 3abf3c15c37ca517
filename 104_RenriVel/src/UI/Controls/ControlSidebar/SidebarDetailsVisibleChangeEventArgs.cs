namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// The details window of a sidebar box is about to be shown or hidden.
	/// </summary>
	public class SidebarDetailsVisibleChangeEventArgs : EventArgs
	{
		public enum DetailsVisibleChange
		{
			DetailsShow,
			DetailsHide
		}

		public SidebarDetailsVisibleChangeEventArgs(DetailsVisibleChange change)
		{
			Change = change;
		}

		public DetailsVisibleChange Change { get; }
	}
}
