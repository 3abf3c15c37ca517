using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.UI.Controls.ControlSidebar.Automation;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// A sidebar of boxes. Each <see cref="SidebarBoxInfo"/> in <see cref="BoxesInfo"/> gets a button
	/// in the boxes selector at the bottom; its box is created when first needed, and one box at a
	/// time is expanded and fills the area above the selector. Minimized, the sidebar is only
	/// <see cref="MinimizedWidth"/> wide and shows no box. The box order is kept in the settings
	/// under <see cref="BoxesOrderSettingsKey"/>, the last expanded box under
	/// <see cref="LastExpandedBoxSettingsKey"/> when <see cref="StoreLastExpandedBox"/> is set.
	/// </summary>
	public class ControlSidebar : Common.UI.Controls.AutomationViewUserControl
	{
		private const int MinimizedWidthUnscaled = 48;
		private const int MinimizedWidthBoundaryUnscaled = 100;
		private const char OrderSeparator = ',';

		private readonly SidebarBoxInfoCollection boxesInfo = new SidebarBoxInfoCollection();
		private readonly SidebarBoxCollection sidebarBoxes = new SidebarBoxCollection();
		protected Dictionary<SidebarBoxInfo, ControlSidebarBox?>? boxInfoDict = new Dictionary<SidebarBoxInfo, ControlSidebarBox?>();
		protected ControlSidebarBoxesSelector sidebarBoxesSelector;

		private ControlSidebarBox? expandedBox;
		private object? boundObject;
		private bool minimized;
		private int maximizedWidth;
		private int minimizedWidth;
		private int minimizedWidthBoundary;
		private int updateCount;
		private string? boxesOrderSettingsKey;
		private LeftRightAlignment sidebarAlignment = LeftRightAlignment.Left;

		public ControlSidebar()
		{
			minimizedWidth = MinimizedWidthUnscaled;
			minimizedWidthBoundary = MinimizedWidthBoundaryUnscaled;

			sidebarBoxesSelector = new ControlSidebarBoxesSelector
			{
				Name = "sidebarBoxesSelector",
				Dock = DockStyle.Bottom,
			};
			sidebarBoxesSelector.BoxInfoActivating += SidebarBoxesSelector_BoxInfoActivating;
			Controls.Add(sidebarBoxesSelector);

			boxesInfo.Added += BoxesInfo_Added;
			boxesInfo.Removed += BoxesInfo_Removed;
			sidebarBoxesSelector.AssignBoxesInfo(boxesInfo);

			if (!UIUtils.DesignMode)
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
		}

		#region Events

		public event EventHandler? MinimizedChanged;

		/// <summary>
		/// Raised with the box as sender when a box has been expanded.
		/// </summary>
		public event EventHandler? BoxExpanded;

		/// <summary>
		/// Raised with the new box as sender when a box has been created for its info.
		/// </summary>
		public event EventHandler? BoxCreated;

		/// <summary>
		/// Raised with the box as sender before a box is removed.
		/// </summary>
		public event EventHandler? BoxRemoving;

		/// <summary>
		/// Raised with the <see cref="SidebarBoxInfo"/> as sender when the user activates a box.
		/// </summary>
		public event EventHandler? BoxActivated;

		public event EventHandler? BoundObjectChanged;

		#endregion

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual SidebarBoxInfoCollection BoxesInfo => boxesInfo;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SidebarBoxCollection SidebarBoxes => sidebarBoxes;

		/// <summary>
		/// The box now expanded, or null.
		/// </summary>
		[Browsable(false)]
		public ControlSidebarBox? ExpandedBox => expandedBox;

		/// <summary>
		/// Settings key of the box order. Set it before the box infos are added: the saved order
		/// is read when it is set.
		/// </summary>
		[DefaultValue(null)]
		public string? BoxesOrderSettingsKey
		{
			get => boxesOrderSettingsKey;
			set
			{
				boxesOrderSettingsKey = value;
				if (!UIUtils.DesignMode && !string.IsNullOrEmpty(value))
				{
					string savedOrder = Program.Settings.GetValue(value, string.Empty);
					if (!string.IsNullOrEmpty(savedOrder))
					{
						boxesInfo.SetOrder(savedOrder.Split(OrderSeparator));
						// Boxes added before the key was set get their buttons in the saved order.
						if (boxesInfo.Count > 0)
							sidebarBoxesSelector.AssignBoxesInfo(boxesInfo);
					}
				}
			}
		}

		[DefaultValue(null)]
		public string? LastExpandedBoxSettingsKey { get; set; }

		[DefaultValue(false)]
		public bool StoreLastExpandedBox { get; set; }

		/// <summary>
		/// Whether activating a box on a minimized sidebar expands the sidebar.
		/// </summary>
		[DefaultValue(true)]
		public bool ExpandOnBoxActivate { get; set; } = true;

		/// <summary>
		/// Whether the user may change the boxes order.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly { get; set; }

		/// <summary>
		/// The side of the window the sidebar stands on.
		/// </summary>
		[DefaultValue(LeftRightAlignment.Left)]
		public LeftRightAlignment SidebarAlignment
		{
			get => sidebarAlignment;
			set
			{
				sidebarAlignment = value;
				sidebarBoxesSelector.Alignment = value;
			}
		}

		/// <summary>
		/// Height of the header above the boxes; the minimized layout keeps it free.
		/// </summary>
		[DefaultValue(0)]
		public int HeaderHeight { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Minimized
		{
			get => minimized;
			set
			{
				if (value)
					Minimize();
				else
					Expand();
			}
		}

		/// <summary>
		/// Width of the minimized sidebar.
		/// </summary>
		public int MinimizedWidth
		{
			get => minimizedWidth;
			set
			{
				minimizedWidth = value;
				if (minimized)
					Width = value;
			}
		}

		/// <summary>
		/// A sidebar resized to this width or narrower is minimized.
		/// </summary>
		public int MinimizedWidthBoundary
		{
			get => minimizedWidthBoundary;
			set => minimizedWidthBoundary = value;
		}

		/// <summary>
		/// Width of the sidebar when it is not minimized.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MaximizedWidth
		{
			get => maximizedWidth > 0 ? maximizedWidth : Width;
			set
			{
				maximizedWidth = value;
				if (!minimized)
					Width = value;
			}
		}

		/// <summary>
		/// The object the boxes show, such as the selected mail's sender; boxes follow it through
		/// <see cref="BoundObjectChanged"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object? BoundObject
		{
			get => boundObject;
			set
			{
				if (!Equals(boundObject, value))
				{
					boundObject = value;
					BoundObjectChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Minimize and expand

		/// <summary>
		/// Narrows the sidebar to <see cref="MinimizedWidth"/> and hides the expanded box.
		/// </summary>
		public void Minimize()
		{
			if (minimized)
				return;

			if (Width > minimizedWidth)
				maximizedWidth = Width;
			minimized = true;
			Width = minimizedWidth;
			UpdateBoxesVisibility();
			OnMinimizedChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gives the sidebar back its <see cref="MaximizedWidth"/>. The change is made at once;
		/// allowAnimations only permits an animated one.
		/// </summary>
		public void Expand(bool allowAnimations = false)
		{
			if (!minimized)
				return;

			minimized = false;
			if (maximizedWidth > minimizedWidth)
				Width = maximizedWidth;
			UpdateBoxesVisibility();
			OnMinimizedChanged(EventArgs.Empty);
		}

		protected virtual void OnMinimizedChanged(EventArgs e)
		{
			MinimizedChanged?.Invoke(this, e);
		}

		#endregion

		#region Boxes

		/// <summary>
		/// Lets every created box reload its data.
		/// </summary>
		public void RefreshBoxData()
		{
			foreach (ControlSidebarBox box in sidebarBoxes)
				box.RefreshData();
		}

		/// <summary>
		/// The box created for the info, or null when none has been created.
		/// </summary>
		public ControlSidebarBox? GetBoxByInfo(SidebarBoxInfo info)
		{
			return boxInfoDict != null && boxInfoDict.TryGetValue(info, out ControlSidebarBox? box) ? box : null;
		}

		protected SidebarBoxInfo? getBoxInfo(ControlSidebarBox box)
		{
			if (boxInfoDict == null)
				return null;
			foreach (KeyValuePair<SidebarBoxInfo, ControlSidebarBox?> pair in boxInfoDict)
			{
				if (pair.Value == box)
					return pair.Key;
			}
			return null;
		}

		/// <summary>
		/// Returns the box of the info, creating it first when it does not exist yet.
		/// </summary>
		protected ControlSidebarBox? tryCreateBoxFromInfo(SidebarBoxInfo info)
		{
			if (boxInfoDict == null || info.SidebarBoxType == null)
				return null;

			if (boxInfoDict.TryGetValue(info, out ControlSidebarBox? existing) && existing != null)
				return existing;

			if (Activator.CreateInstance(info.SidebarBoxType) is not ControlSidebarBox box)
				return null;

			box.Sidebar = this;
			box.Dock = DockStyle.Fill;
			box.Visible = false;
			box.ExpandChanged += SidebarBox_ExpandChanged;
			boxInfoDict[info] = box;
			Controls.Add(box);
			// The box is docked last (front of the z-order), so it fills what the selector leaves.
			box.BringToFront();
			sidebarBoxes.Add(box);
			BoxCreated?.Invoke(box, EventArgs.Empty);
			return box;
		}

		/// <summary>
		/// Expands the box of the first visible info of the given box type.
		/// </summary>
		public bool TryShowSidebarBox(Type boxType)
		{
			SidebarBoxInfo? info = boxesInfo.FirstOrDefault(i => i.SidebarBoxType == boxType && i.IsVisible && i.Expandable);
			if (info == null)
				return false;

			ControlSidebarBox? box = tryCreateBoxFromInfo(info);
			if (box == null)
				return false;

			box.Expand();
			return box.Expanded;
		}

		/// <summary>
		/// Shows or hides the button of the infos of the given box type. When the expanded box is
		/// hidden, the first visible box is expanded instead.
		/// </summary>
		public void SetSidebarBoxVisibility(Type boxType, bool visible)
		{
			foreach (SidebarBoxInfo info in boxesInfo.Where(i => i.SidebarBoxType == boxType).ToList())
			{
				info.IsVisible = visible;
				if (!visible && expandedBox != null && GetBoxByInfo(info) == expandedBox)
				{
					expandedBox.Collapse();
					ExpandFirstVisibleBox();
				}
			}
		}

		private void ExpandFirstVisibleBox()
		{
			SidebarBoxInfo? first = boxesInfo.FirstOrDefault(i => i.IsVisible && i.Expandable);
			if (first != null)
				tryCreateBoxFromInfo(first)?.Expand();
		}

		protected virtual void OnBoxExpanded(ControlSidebarBox box, EventArgs e)
		{
			sidebarBoxesSelector.SetActiveBoxInfo(getBoxInfo(box));
			BoxExpanded?.Invoke(box, e);
		}

		private void SidebarBox_ExpandChanged(object? sender, EventArgs e)
		{
			var box = (ControlSidebarBox)sender!;
			if (box.Expanded)
			{
				// One box at a time: the one expanded before collapses.
				ControlSidebarBox? previous = expandedBox;
				expandedBox = box;
				if (previous != null && previous != box)
					previous.Collapse();

				UpdateBoxesVisibility();

				if (StoreLastExpandedBox && !string.IsNullOrEmpty(LastExpandedBoxSettingsKey) && !UIUtils.DesignMode)
					Program.Settings.SetValue(LastExpandedBoxSettingsKey!, box.GetType().Name);

				OnBoxExpanded(box, e);
			}
			else if (expandedBox == box)
			{
				expandedBox = null;
				UpdateBoxesVisibility();
			}
		}

		private void UpdateBoxesVisibility()
		{
			BeginUpdate();
			foreach (ControlSidebarBox box in sidebarBoxes)
				if (!box.Detached)
					box.Visible = !minimized && box == expandedBox;
			EndUpdate();
		}

		private void SidebarBoxesSelector_BoxInfoActivating(object? sender, SidebarBoxInfoEventArgs e)
		{
			BoxActivated?.Invoke(e.BoxInfo, EventArgs.Empty);

			if (!e.BoxInfo.Expandable)
				return;

			ControlSidebarBox? box = tryCreateBoxFromInfo(e.BoxInfo);
			if (box == null)
			{
				e.Cancel = true;
				return;
			}

			if (minimized && ExpandOnBoxActivate)
				Expand(true);

			box.Expand();
			// A box that cannot be expanded keeps the active button where it was.
			if (!box.Expanded)
				e.Cancel = true;
		}

		private void BoxesInfo_Added(object? sender, CollectionChangedEventArgs<SidebarBoxInfo> e)
		{
			if (boxInfoDict != null && !boxInfoDict.ContainsKey(e.Object))
				boxInfoDict.Add(e.Object, null);
		}

		private void BoxesInfo_Removed(object? sender, CollectionChangedEventArgs<SidebarBoxInfo> e)
		{
			if (boxInfoDict == null || !boxInfoDict.TryGetValue(e.Object, out ControlSidebarBox? box))
				return;

			boxInfoDict.Remove(e.Object);
			if (box != null)
				RemoveBox(box);
		}

		private void RemoveBox(ControlSidebarBox box)
		{
			BoxRemoving?.Invoke(box, EventArgs.Empty);
			box.ExpandChanged -= SidebarBox_ExpandChanged;
			if (expandedBox == box)
				expandedBox = null;
			sidebarBoxes.Remove(box);
			Controls.Remove(box);
			box.Dispose();
		}

		#endregion

		#region Detached boxes

		private readonly Dictionary<ControlSidebarBox, Form> detachedForms = new Dictionary<ControlSidebarBox, Form>();

		/// <summary>
		/// Shows the box in a window of its own; closing the window puts the box back.
		/// </summary>
		public void DetachBox(ControlSidebarBox box)
		{
			if (detachedForms.ContainsKey(box))
				return;

			var form = new Form { Text = box.Text, ClientSize = box.Size, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent };
			detachedForms[box] = form;
			Controls.Remove(box);
			form.Controls.Add(box);
			box.Detached = true;
			box.Visible = true;
			form.FormClosed += (s, e) => attachBox(box, false);
			form.Show(FindForm());
		}

		/// <summary>
		/// Puts a detached box back into the sidebar and closes its window.
		/// </summary>
		public void AttachBox(ControlSidebarBox box) => attachBox(box, true);

		private void attachBox(ControlSidebarBox box, bool closeWindow)
		{
			if (!detachedForms.TryGetValue(box, out Form? form))
				return;

			detachedForms.Remove(box);
			form.Controls.Remove(box);
			Controls.Add(box);
			// The box is docked last (front of the z-order), so it fills what the selector leaves.
			box.BringToFront();
			box.Detached = false;
			UpdateBoxesVisibility();
			if (closeWindow)
				form.Close();
		}

		#endregion

		#region Boxes order

		/// <summary>
		/// Lets the user reorder the boxes; the order is saved under
		/// <see cref="BoxesOrderSettingsKey"/>.
		/// </summary>
		public void ShowEditBoxesOrderDialog()
		{
			var infos = boxesInfo.ToList();

			using (var form = new Form())
			using (var list = new ListBox())
			using (var buttonUp = new Button())
			using (var buttonDown = new Button())
			using (var buttonOk = new Button())
			using (var buttonCancel = new Button())
			{
				form.Text = Text;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.ClientSize = new Size(320, 260);

				list.SetBounds(12, 12, 200, 236);
				list.DisplayMember = nameof(SidebarBoxInfo.Text);
				foreach (SidebarBoxInfo info in infos)
					list.Items.Add(info);
				if (list.Items.Count > 0)
					list.SelectedIndex = 0;

				buttonUp.Text = "\u25B2";
				buttonUp.SetBounds(224, 12, 84, 26);
				buttonUp.Click += (s, a) => MoveSelected(list, -1);
				buttonDown.Text = "\u25BC";
				buttonDown.SetBounds(224, 44, 84, 26);
				buttonDown.Click += (s, a) => MoveSelected(list, 1);
				buttonOk.Text = "OK";
				buttonOk.DialogResult = DialogResult.OK;
				buttonOk.SetBounds(224, 190, 84, 26);
				buttonCancel.Text = "Cancel";
				buttonCancel.DialogResult = DialogResult.Cancel;
				buttonCancel.SetBounds(224, 222, 84, 26);

				form.Controls.AddRange(new Control[] { list, buttonUp, buttonDown, buttonOk, buttonCancel });
				form.AcceptButton = buttonOk;
				form.CancelButton = buttonCancel;

				if (form.ShowDialog(FindForm()) != DialogResult.OK)
					return;

				string[] order = list.Items.Cast<SidebarBoxInfo>().Select(i => i.SidebarBoxType.Name).ToArray();
				ApplyBoxesOrder(order);
			}
		}

		private static void MoveSelected(ListBox list, int offset)
		{
			int index = list.SelectedIndex;
			int target = index + offset;
			if (index < 0 || target < 0 || target >= list.Items.Count)
				return;

			object item = list.Items[index];
			list.Items.RemoveAt(index);
			list.Items.Insert(target, item);
			list.SelectedIndex = target;
		}

		private void ApplyBoxesOrder(string[] order)
		{
			boxesInfo.SetOrder(order);
			if (!string.IsNullOrEmpty(boxesOrderSettingsKey) && !UIUtils.DesignMode)
				Program.Settings.SetValue(boxesOrderSettingsKey!, string.Join(OrderSeparator.ToString(), order));

			// The selector rebuilds its buttons in the new order.
			sidebarBoxesSelector.AssignBoxesInfo(boxesInfo);
			if (expandedBox != null)
				sidebarBoxesSelector.SetActiveBoxInfo(getBoxInfo(expandedBox));
		}

		#endregion

		#region Overrides

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (UIUtils.DesignMode || expandedBox != null)
				return;

			// The last expanded box comes back when it is still shown; otherwise the first box.
			SidebarBoxInfo? info = null;
			if (StoreLastExpandedBox && !string.IsNullOrEmpty(LastExpandedBoxSettingsKey))
			{
				string lastType = Program.Settings.GetValue(LastExpandedBoxSettingsKey!, string.Empty);
				info = boxesInfo.FirstOrDefault(i => i.IsVisible && i.Expandable && i.SidebarBoxType?.Name == lastType);
			}

			if (info != null)
				tryCreateBoxFromInfo(info)?.Expand();
			else
				ExpandFirstVisibleBox();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (!minimized && Width > minimizedWidthBoundary)
				maximizedWidth = Width;
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			minimizedWidth = (int)Math.Round(minimizedWidth * factor.Width);
			minimizedWidthBoundary = (int)Math.Round(minimizedWidthBoundary * factor.Width);
		}

		protected override IRawElementProviderSimple GetUIAutomationProvider()
		{
			return new ControlSidebarAutomationProvider(this);
		}

		protected virtual void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			// The selector's buttons take the box texts again.
			sidebarBoxesSelector.AssignBoxesInfo(boxesInfo);
			if (expandedBox != null)
				sidebarBoxesSelector.SetActiveBoxInfo(getBoxInfo(expandedBox));
			Invalidate(true);
		}

		public virtual void BeginUpdate()
		{
			if (updateCount++ == 0)
				SuspendLayout();
		}

		public virtual void EndUpdate()
		{
			if (updateCount > 0 && --updateCount == 0)
				ResumeLayout(true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!UIUtils.DesignMode)
					CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
				sidebarBoxesSelector.BoxInfoActivating -= SidebarBoxesSelector_BoxInfoActivating;
				boxesInfo.Added -= BoxesInfo_Added;
				boxesInfo.Removed -= BoxesInfo_Removed;
				foreach (ControlSidebarBox box in sidebarBoxes)
					box.ExpandChanged -= SidebarBox_ExpandChanged;
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
