using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.TextBoxEx
{
	/// <summary>
	/// The kit's text box: the WinForms text box that the option pages and forms place, and that
	/// derived boxes (such as the calendar's) build on.
	/// </summary>
	public class TextBoxEx : TextBox
	{
	}
}
