using System.Windows.Forms;

namespace HtmlEditorControl
{
	/// <summary>
	/// Asks for the name of a placeholder to insert.
	/// </summary>
	public class FormAddPlaceholder : HtmlEditorDialogForm
	{
		private readonly TextBox textBoxName;

		public FormAddPlaceholder() : base("Placeholder", DialogResult.OK)
		{
			textBoxName = AddRow("Placeholder:", new TextBox());
		}

		/// <summary>
		/// The placeholder as HTML text.
		/// </summary>
		public string Result => RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(textBoxName.Text);
	}
}
