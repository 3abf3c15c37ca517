using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Non-generic type with no members of its own. All its behaviour comes from
	/// PreferredSizeControl.
	/// </summary>
	public class ControlItemCloudsNonGeneric : PreferredSizeControl
    {
        public ControlItemCloudsNonGeneric() : base()
        {

        }
    }
}
