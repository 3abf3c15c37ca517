using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Non-generic type with no members of its own. All its behaviour comes from
	/// PreferredSizeUserControl.
	/// </summary>
	public class ControlItemCloudsNonGeneric : PreferredSizeUserControl
    {
        public ControlItemCloudsNonGeneric() : base()
        {

        }
    }
}
