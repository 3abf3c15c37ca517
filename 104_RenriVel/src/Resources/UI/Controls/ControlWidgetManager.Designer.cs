namespace RenriVel.Resources.UI.Controls {
	// Plain strings: the first commit has no .resx for this resource class.
	public class ControlWidgetManager {
		internal ControlWidgetManager() {
		}

		public static string CouldNotOpenArticle => "The article could not be opened.";

		public static string Error => "Error";

		public static string WidgetSettings => "Widget settings...";
	}
}
