/*
 * A dialog holding one large monospaced text box with no word wrap. HTML and ReadOnly read and
 * write that box directly, and the caption stays empty until SetCaption sets it. The inherited
 * accept button answers OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace HtmlEditorControl
{
	/// <summary>
	/// Shows HTML source to read or edit.
	/// </summary>
	public class FormEditHtml : HtmlEditorDialogForm
	{
		private readonly TextBox textBoxHtml;

		public FormEditHtml() : base(string.Empty, DialogResult.OK)
		{
			// AcceptsReturn and AcceptsTab keep Enter and Tab in the text rather than pressing the
			// accept button or moving focus.
			textBoxHtml = AddRow(null, new TextBox
			{
				Multiline = true,
				ScrollBars = ScrollBars.Both,
				WordWrap = false,
				AcceptsReturn = true,
				AcceptsTab = true,
				Font = new Font(FontFamily.GenericMonospace, 9f),
				Size = new Size(640, 420)
			});
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string HTML
		{
			get => textBoxHtml.Text;
			set => textBoxHtml.Text = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReadOnly
		{
			get => textBoxHtml.ReadOnly;
			set => textBoxHtml.ReadOnly = value;
		}

		public void SetCaption(string caption)
		{
			Text = caption;
		}
	}
}
