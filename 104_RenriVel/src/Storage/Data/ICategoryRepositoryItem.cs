using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a userdefined category.
	/// </summary>
	public interface ICategoryRepositoryItem : IRepositoryItem
	{
		#region Properties

		/// <summary>
		/// State flags of the category.
		/// </summary>
		CategoryObjectFlags Flags { get; set; }
		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets the actual item name (without the short cut key if any)
		/// </summary>
		string FixedName { get; }

		/// <summary>
		/// Gets or sets the random choosen color for the category.
		/// </summary>
		Color Color { get; set; }

		/// <summary>
		/// Order used when an item sorts its categories by priority.
		/// </summary>
		int Priority { get; set; }

		/// <summary>
		/// Keyboard shortcut assigned to the category; FixedName gives the name without it.
		/// </summary>
		Keys Shortcut { get; set; }

		#endregion
	}
}
