/*
 * Code-behind for a resource dictionary whose constructor loads its XAML-defined resources.
 */
using Microsoft.Maui.Controls;

namespace RenriVel.Mobile.Themes
{
	public partial class OrangeThemeDark : ResourceDictionary
	{
		public OrangeThemeDark() =>
			InitializeComponent();
	}
}
