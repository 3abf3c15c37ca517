using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Base of the items of a <see cref="ControlToolStrip"/>. An item is a control of its own that the
	/// tool strip lays out; <see cref="Position"/> and <see cref="Visibility"/> say whether it shows in
	/// the strip, under the strip's "More" button, or nowhere, and <see cref="GroupKey"/> names the
	/// group of items it belongs to.
	/// </summary>
	[ToolboxItem(false)]
	public class ToolStripItem : PreferredSizeControl
	{
		private ToolStripItemPosition position = ToolStripItemPosition.ShowInToolStrip;
		private ToolStripItemVisibility visibility = ToolStripItemVisibility.Show;

		public ToolStripItem()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			TabStop = false;
			// An item is as big as its content: the strip lays it out at its preferred size, also when the code
			// makes it without a size of its own (a user control would otherwise keep its 150x150 start).
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		/// <summary>
		/// Where the item shows: in the tool strip, in the drop-down of the "More" button, or nowhere.
		/// </summary>
		[DefaultValue(ToolStripItemPosition.ShowInToolStrip)]
		public ToolStripItemPosition Position
		{
			get => position;
			set
			{
				if (position != value)
				{
					position = value;
					Owner?.PerformLayout(this, "Position");
				}
			}
		}

		/// <summary>
		/// Whether the item shows at all; a hidden item is neither in the strip nor under "More".
		/// </summary>
		[DefaultValue(ToolStripItemVisibility.Show)]
		public ToolStripItemVisibility Visibility
		{
			get => visibility;
			set
			{
				if (visibility != value)
				{
					visibility = value;
					Owner?.PerformLayout(this, "Visibility");
				}
			}
		}

		/// <summary>
		/// The key of the group of items this item belongs to (see <see cref="ControlToolStrip.ItemGroups"/>).
		/// </summary>
		[DefaultValue(null)]
		public string? GroupKey { get; set; }

		/// <summary>
		/// The name shown for the item in lists (customize menus); empty to use <see cref="Control.Text"/>.
		/// </summary>
		public string? DisplayText { get; set; }

		/// <summary>
		/// The key of the items shown as one block: neighbours in the strip with the same key stand
		/// without the items margin between them.
		/// </summary>
		[DefaultValue(null)]
		public string? VisualGroupKey { get; set; }

		/// <summary>
		/// "left" or "right": the end of the strip the item keeps whatever the strip's alignment is;
		/// other values follow <see cref="ControlToolStrip.ItemsAlignment"/>.
		/// </summary>
		[DefaultValue(null)]
		public string? AlignmentKey { get; set; }

		/// <summary>
		/// Whether the item takes the keyboard focus.
		/// </summary>
		[DefaultValue(false)]
		public bool Focusable
		{
			get => GetStyle(ControlStyles.Selectable);
			set
			{
				SetStyle(ControlStyles.Selectable, value);
				TabStop = value;
			}
		}

		/// <summary>
		/// Whether a native control may draw the item where the platform has one.
		/// </summary>
		[DefaultValue(true)]
		public bool CanUseNativeControl { get; set; } = true;

		/// <summary>
		/// The tool strip that holds the item, or null.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlToolStrip? Owner { get; internal set; }

		/// <summary>
		/// The tool strip that holds the item, or null.
		/// </summary>
		[Browsable(false)]
		public ControlToolStrip? ToolStrip => GetCurrentParent();

		/// <summary>
		/// The tool strip that holds the item, or null.
		/// </summary>
		public ControlToolStrip? GetCurrentParent()
		{
			return Owner ?? Parent as ControlToolStrip;
		}

		/// <summary>
		/// Whether the item is shown in the strip itself (not hidden, not moved under "More").
		/// </summary>
		internal bool ShowsInToolStrip => visibility == ToolStripItemVisibility.Show && position == ToolStripItemPosition.ShowInToolStrip;
	}
}
