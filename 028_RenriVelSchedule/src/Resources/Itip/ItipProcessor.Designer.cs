namespace RenriVel.Schedule.Resources.Itip {
	// Plain strings: the first commit has no .resx for this resource class.
	public class ItipProcessor {
		internal ItipProcessor() {
		}
		
		public static string CorrespondingItemWasRemoved => "The corresponding item was removed.";
		
		public static string CorrespondingItemWasModified => "The corresponding item was modified.";
	}
}
