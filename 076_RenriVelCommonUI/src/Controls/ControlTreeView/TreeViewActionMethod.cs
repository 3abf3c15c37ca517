namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Represents the method used by the user to move or alter the 
	/// <see cref="EnhancedTreeView"/>'s <see cref="SelectedNode"/>.
	/// </summary>
	public enum TreeViewActionMethod
	{
		/// <summary>
		/// The <see cref="TreeView"/> control was moved or altered by an unknown
		/// user action method.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// The <see cref="TreeView"/> control was moved or altered by using
		/// the keyboard.
		/// </summary>
		ByKeyboard = 1,
		/// <summary>
		/// The <see cref="TreeView"/> control was moved or altered by using
		/// the mouse.
		/// </summary>
		ByMouse = 2
	}
}
