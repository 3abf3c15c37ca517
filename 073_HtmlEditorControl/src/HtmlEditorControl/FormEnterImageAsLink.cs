using System.ComponentModel;
using System.Windows.Forms;

namespace HtmlEditorControl
{
	/// <summary>
	/// Asks for the address and the alternative text of an image shown from the web; answers Yes
	/// when accepted.
	/// </summary>
	public class FormEnterImageAsLink : HtmlEditorDialogForm
	{
		private readonly TextBox textBoxLink;
		private readonly TextBox textBoxAlt;

		public FormEnterImageAsLink() : base("Image", DialogResult.Yes)
		{
			textBoxLink = AddRow("Image address:", new TextBox());
			textBoxAlt = AddRow("Alternative text:", new TextBox());
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string HrefLink
		{
			get => textBoxLink.Text;
			set => textBoxLink.Text = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string AltText
		{
			get => textBoxAlt.Text;
			set => textBoxAlt.Text = value;
		}
	}
}
