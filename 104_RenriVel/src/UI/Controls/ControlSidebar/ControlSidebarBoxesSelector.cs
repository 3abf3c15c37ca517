/*
 * Keeps a row of buttons in step with a SidebarBoxInfoCollection, with one button per visible
 * info, in the same relative order as the collection. It listens to the collection's Added and
 * Removed events and to each info's PropertyChanged, and adds or removes buttons as IsVisible
 * changes. Each button's Tag holds its info, and that is how buttons are found again. A click
 * raises BoxInfoActivating, and unless a handler cancels, the clicked info becomes the active box
 * and its button is checked.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class ControlSidebarBoxesSelector : ControlSidebarSelectorBase
	{
		#region Public Events

		/// <summary>
		/// Handlers can set Cancel on the args to stop the clicked info becoming active.
		/// </summary>
		public event EventHandler<SidebarBoxInfoEventArgs> BoxInfoActivating;

		#endregion
		#region Variables

		private SidebarBoxInfoCollection boxesInfo;
		private SidebarBoxInfo activeBox;

		#endregion

		#region Constructors

		public ControlSidebarBoxesSelector()
		{
			// Applies the alignment and reorder settings for the current Direction, but only
			// outside design mode.
			if (!UIUtils.DesignMode)
				directionChanged();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Hides the base property so that a real change of direction also reapplies
		/// directionChanged; assigning the same value does nothing.
		/// </summary>
		[DefaultValue(ToolStripDirection.Horizontal)]
		public new ToolStripDirection Direction
		{
			get { return base.Direction; }
			set
			{
				if (base.Direction != value)
				{
					base.Direction = value;

					directionChanged();
				}
			}
		}

		public SidebarBoxInfo ActiveBox
		{
			get { return activeBox; }
		}

		#endregion

		#region Public Instance Methods

		public void AssignBoxesInfo(SidebarBoxInfoCollection boxesInfo)
		{
			// Detaches from the previous collection first: its handlers are removed and its
			// buttons are removed from the last to the first.
			if (this.boxesInfo != null)
			{
				this.boxesInfo.Added -= BoxesInfo_Added;
				this.boxesInfo.Removed -= BoxesInfo_Removed;

				for (int i = this.boxesInfo.Count - 1; i >= 0; i--)
				{
					removeBoxInfoControl(this.boxesInfo[i]);

					this.boxesInfo[i].PropertyChanged -= Object_PropertyChanged;
				}
			}

			if (boxesInfo != null)
			{
				this.boxesInfo = boxesInfo;
				boxesInfo.Added += BoxesInfo_Added;
				boxesInfo.Removed += BoxesInfo_Removed;

				SuspendLayout();

				// Counts only visible infos, so with A visible, B hidden and C visible, A gets
				// button 0 and C gets button 1. Hidden infos are still subscribed so that they can
				// appear later.
				int insertIndex = 0;
				for (int i = 0; i < boxesInfo.Count; i++)
				{
					var boxInfo = boxesInfo[i];
					boxInfo.PropertyChanged += Object_PropertyChanged;

					//only add if visible
					if (boxInfo.IsVisible)
						addBoxInfoControl(insertIndex++, boxInfo);
				}

				ResumeLayout();
				Invalidate();
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Passing null runs only the detach half of AssignBoxesInfo, which unhooks every
			// handler and removes the buttons; this runs after base.Dispose.
			if (disposing)
				AssignBoxesInfo(null);
		}

		/// <summary>
		/// Unchecks and recolours the old active button, then checks and recolours the new one.
		/// Null clears the active box. An info with no button, such as a hidden one, still becomes
		/// active, but no button is checked.
		/// </summary>
		public void SetActiveBoxInfo(SidebarBoxInfo boxInfo)
		{
			if (activeBox != null)
			{
				var button = Items
					.FirstOrDefault(i => i.Tag == activeBox) as ControlToolStripButton;
                if (button != null)
				{
					button.Checked = false;
					SetColors(button);
				}
			}

			activeBox = boxInfo;

			if (activeBox != null)
			{
				var button = Items
					.FirstOrDefault(i => i.Tag == activeBox) as ControlToolStripButton;
                if (button != null)
				{
					button.Checked = true;
					SetColors(button);
				}
			}
		}

		#endregion

		#region Private Instance Methods

		private void directionChanged()
		{
			// Horizontal gives centred items that can be reordered; vertical aligns to the right
			// or bottom and turns reordering off.
			ItemsAlignment = Direction == ToolStripDirection.Horizontal ? ToolStripAlignment.Center : ToolStripAlignment.RightOrBottom;
			AllowItemsReorder = Direction == ToolStripDirection.Horizontal;
		}

		#endregion

		#region Event Handlers

		private void BoxesInfo_Removed(object sender, CollectionChangedEventArgs<SidebarBoxInfo> e)
		{
			e.Object.PropertyChanged -= Object_PropertyChanged;
			removeBoxInfoControl(e.Object);
		}

		private void BoxesInfo_Added(object sender, CollectionChangedEventArgs<SidebarBoxInfo> e)
		{
			e.Object.PropertyChanged += Object_PropertyChanged;

			if (e.Object.IsVisible) 
				addBoxInfoControl(GetVisibleInsertIndex(e.Object), e.Object);
		}

		/// <summary>
		/// Only IsVisible changes are acted on; the sender must be a SidebarBoxInfo because the
		/// cast is unchecked.
		/// </summary>
		private void Object_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var boxInfo = (SidebarBoxInfo) sender;

			if (e.PropertyName == nameof(SidebarBoxInfo.IsVisible))
			{
				if (!boxInfo.IsVisible)
					removeBoxInfoControl(boxInfo);
				else
					addBoxInfoControl(GetVisibleInsertIndex(boxInfo), boxInfo);
			}
		}

		/// <summary>
		/// Counts the visible infos that come before info in the collection. For [A visible, B
		/// hidden, C visible, D], showing D gives index 2. An info not in the collection gets the
		/// count of all visible infos.
		/// </summary>
		private int GetVisibleInsertIndex(SidebarBoxInfo info)
		{
			int index = 0;
			foreach(SidebarBoxInfo boxInfo in boxesInfo)
			{
				if (boxInfo == info)
					break;

				if (boxInfo.IsVisible)
					index++;
			}

			return index;
		}

		#endregion

		#region Private Instance Methods

		private void addBoxInfoControl(int index, SidebarBoxInfo info)
		{
			var button = new ControlSidebarBoxInfoButton();
			button.BoxInfo = info;
			button.Margin = Padding.Empty;

			CommonUIUtils.ScaleNewlyCreatedControl(button);

			// The Tag set here is what removeBoxInfoControl and SetActiveBoxInfo match on.
			button.Click += ControlInfo_Click;
			button.Tag = info;

			SetButtonProperties(button);
			SetColors(button);
			Items.Insert(index, button);

			// Recomputes which buttons overflow into the More menu after the insert.
			ItemsChanged();
		}

		private void removeBoxInfoControl(SidebarBoxInfo info)
		{
			var button = Items
				.Where(i => i.Tag == info)
				.FirstOrDefault() as ControlSidebarBoxInfoButton;

			if (button != null)
			{
				Items.Remove(button);
				button.Dispose();

				// Skips the relayout once the strip is disposed, which is the case on the Dispose
				// path.
				if (!IsDisposed)
					ItemsChanged();
			}
		}

		private void ControlInfo_Click(object sender, EventArgs e)
		{
			var args = new SidebarBoxInfoEventArgs(((ControlSidebarBoxInfoButton)sender).BoxInfo);

			if (BoxInfoActivating != null) 
				BoxInfoActivating(this, args);

			if (!args.Cancel) 
				SetActiveBoxInfo(args.BoxInfo);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The top separator line is drawn only in horizontal layout.
			if (Direction == ToolStripDirection.Horizontal)
			{
				using (var p = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
				{
					e.Graphics
						.DrawLine(p, 0, 0, Width, 0);
				}
			}
		}

		protected override ControlToolStripButton CreateMoreButton()
		{
			return new ControlSidebarBoxInfoButton()
			{
				Text = "»",
				ImageList = ImageResources.Dots,
				Margin = new Padding(0)
			};
		}

		protected override void CustomizeMoreButton(ControlToolStripButton moreButton)
		{
			base.CustomizeMoreButton(moreButton);

			// Reapplies the Dots image list and the image-and-text style after the base setup.
			moreButton.ImageList = ImageResources.Dots;
			moreButton.Style = ButtonDisplayStyle.ImageAndText;
		}

		#endregion
	}
}
