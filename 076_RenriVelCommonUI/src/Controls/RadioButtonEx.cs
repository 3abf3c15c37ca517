using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>The kit's radio button; the theme setter colours it like the other kit controls.</summary>
	public class RadioButtonEx : RadioButton
	{
	}
}
