using System;

namespace RenriVel.Schedule.Recurrence {

	/// <summary>
	/// Specifies period boundaries for recurrence.
	/// </summary>
	public class ItemBoundaryArgs : EventArgs {

		DateTime startBoundary;
		DateTime endBoundary;
		
		public DateTime StartBoundary { get { return startBoundary; } }
		public DateTime EndBoundary { get { return endBoundary; } }

		public ItemBoundaryArgs(DateTime startBoundary, DateTime endBoundary) {
			this.startBoundary = startBoundary;
			this.endBoundary = endBoundary;
		}

	}
}//End of namespace
