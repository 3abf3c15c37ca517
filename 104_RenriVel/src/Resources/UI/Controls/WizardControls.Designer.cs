namespace RenriVel.Resources.UI.Controls {
	// Plain strings: the first commit has no .resx for this resource class.
	public class WizardControls {
		internal WizardControls() {
		}

		public static string ManualConfiguration => "Set up manually";

		public static string EmailAddress => "E-mail address";

		public static string Password => "Password";
	}
}
