using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Categories
{
	/// <summary>
	/// The "select none" entry of a categories menu: clicking it removes every category from the
	/// selection. Menus tell it apart from the category entries by its type.
	/// </summary>
	public class ClearCategoriesToolStripItem : ToolStripMenuItemEx
	{
		public ClearCategoriesToolStripItem(string text)
			: base(text)
		{
		}
	}

	/// <summary>
	/// The separator that stands before the "select none" entry of a categories menu.
	/// </summary>
	public class ClearCategoriesToolStripSeparator : ToolStripSeparator
	{
	}
}
