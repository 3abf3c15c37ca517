using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>The kit's check box; the theme setter colours it like the other kit controls.</summary>
	public class CheckBoxEx : CheckBox
	{
	}
}
