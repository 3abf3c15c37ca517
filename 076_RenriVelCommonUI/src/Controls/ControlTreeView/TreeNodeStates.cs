using System;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Represents all possible states that a node in the <see cref="EnhancedTreeView"/>
	/// may occupy at once.
	/// </summary>
    [Flags]
	public enum TreeNodeStates
	{
		/// <summary>
		/// The node is in a default state.
		/// </summary>
		Default = 0x1,
		/// <summary>
		/// The node has focus.
		/// </summary>
		Focused = 0x2,
		/// <summary>
		/// The node is disabled.
		/// </summary>
		Grayed = 0x4,
		/// <summary>
		/// The node has the mouse cursor hovering over it, meaning the user 
		/// has the mouse cursor over it.
		/// </summary>
		Hot = 0x8,
		/// <summary>
		/// The node is selected.
		/// </summary>
		Selected = 0x10,
		/// <summary>
		/// The node is about to be edited with <see cref="LabelEdit"/>.
		/// </summary>
		Edited = 0x20
	}
}
