using System.Windows.Forms;

namespace HtmlEditorControl
{
	/// <summary>
	/// Asks for a link's address and text; answers Yes when accepted.
	/// </summary>
	public class FormEnterHref : HtmlEditorDialogForm
	{
		private readonly TextBox textBoxLink;
		private readonly TextBox textBoxText;

		public FormEnterHref(string hrefText, string hrefLink) : base("Link", DialogResult.Yes)
		{
			textBoxLink = AddRow("Address:", new TextBox { Text = hrefLink });
			textBoxText = AddRow("Text:", new TextBox { Text = hrefText });
		}

		public string HrefLink => textBoxLink.Text;

		public string HrefText => textBoxText.Text;
	}
}
