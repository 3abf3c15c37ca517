using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>The kit's group box; the theme setter colours it like the other kit controls.</summary>
	public class GroupBoxEx : GroupBox
	{
	}
}
