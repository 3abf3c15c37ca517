using RenriVel.Common.UI.Themes;
using RenriVel.UI.Controls.ControlSidebar.Automation;
using RenriVel.UI.Forms;
using RenriVel.UI.Themes;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// Base class for a sidebar pane. It tracks expanded and detached state, applies the active
	/// theme to itself and every child control, and follows the owning ControlSidebar's
	/// BoundObjectChanged event.
	/// </summary>
	public class ControlSidebarBox : Common.UI.Controls.AutomationViewUserControl
	{
		#region Variables

		private readonly int BORDER_WIDTH = 1;

		private bool detached;

		private bool paintBorder;
		/// <summary>
		/// Kept as one delegate instance so the handler removed from the old parent in
		/// OnParentChanged is the same one that was added.
		/// </summary>
		private readonly EventHandler boundObjectChanged;

		private ControlSidebar oldParent;

		private ContextMenuStrip contextMenuSettings;

		private DateTime mouseUpTime;

		protected string text = string.Empty;
		protected Color borderClr;
		protected Color borderLightClr;

		protected string subtitle = string.Empty;

		private bool canBeExpanded = true;

		private Padding padding = Padding.Empty;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets value that controls whether the group box pane (closed) is allowed to expand or not.
		/// </summary>
		[DefaultValue(true)]
		public bool CanBeExpanded
		{
			get
			{
				return canBeExpanded;
			}
			set
			{
				if (canBeExpanded != value)
				{
					canBeExpanded = value;

					// A pane that may no longer expand must not stay expanded, so turning the flag
					// off also collapses it. This path does not raise ExpandChanged.
					if (!canBeExpanded && Expanded)
						Expanded = false;
				}
			}
		}

		/// <summary>
		/// Gets value if this group box pane is detached from parent or not (i.e. when the pane is shown on side).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Detached
		{
			get { return detached; }
			set
			{
				if (detached != value)
				{
					detached = value;
					// DetachedChanged is raised before the padding is recalculated and the control
					// repainted, so handlers still see the old Padding.
					OnDetachedChanged(EventArgs.Empty);

					setPadding();

					Invalidate();
				}
			}
		}

        [DefaultValue(false)]
		public bool Expanded { get; private set; }

		[DefaultValue(false)]
		internal bool Expanding { get; set; }

		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return text; }
			[param: AllowNull]
			set
			{
				// Null is stored as an empty string, so the getter never returns null.
				text = value ?? string.Empty;

				Invalidate();
				PerformLayout();
				OnTextChanged(EventArgs.Empty);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlSidebar Sidebar { get; set; }

		[DefaultValue(null)]
		public ContextMenuStrip ContextMenuSettings
		{
			get
			{
				return contextMenuSettings;
			}

			set
			{
				contextMenuSettings = value;
			}
		}

		/// <summary>
		/// Gets or sets the internal alignment and edge placement of control's interior components. 
		/// </summary>
		[Browsable(true)]
		[DefaultValue(typeof(Padding), "0, 0, 0, 0")]
		public Padding InnerPadding
		{
			get { return padding; }
			set
			{
				padding = value;

				setPadding();
			}
		}

		/// <summary>
		/// Whether a 1-pixel border in the theme's SidebarBorder colour is painted on the left,
		/// right and bottom; the spines set it from the theme's ShowBorderAround...SidebarBox.
		/// </summary>
		[DefaultValue(false)]
		public bool PaintBorder
		{
			get { return paintBorder; }
			set
			{
				paintBorder = value;
				setPadding();
				Invalidate();
			}
		}

		public virtual bool ShowSettings => true;

		/// <summary>Whether the sidebar keeps the box at PreferredHeight instead of sharing free space.</summary>
		public bool FixedHeight { get; set; }

		public int PreferredHeight { get; set; }

		/// <summary>The band above the content (the top padding) that takes dropped items.</summary>
		protected int HeaderHeight => Padding.Top;

		public virtual bool ShowFilter => false;
       
		protected override bool ShowFocusCues => false;

	    [DefaultValue(false)]
	    public virtual bool ReadOnly { get; set; }

		#endregion

		#region Events

		/// <summary>
		/// Occurs when user has active focus and the pane is outside of it.
		/// </summary>
		public event EventHandler Activated;

		/// <summary>
		/// Occurs when user attempts to expand the pane when closed
		/// </summary>
		public event EventHandler ExpandNeeded;

		/// <summary>
		/// Occurs when the expanded property value is changed
		/// </summary>
		public event EventHandler ExpandChanged;

		/// <summary>
		/// Occurs when the detached property value is changed
		/// </summary>
		public event EventHandler DetachedChanged;

		protected virtual void OnActivated(EventArgs e)
		{
			if (Activated != null)
				Activated(this, e);
		}

		protected virtual void OnExpandChanged(EventArgs e)
		{
			if (ExpandChanged != null)
				ExpandChanged(this, e);
		}

		protected virtual void OnExpandNeeded(EventArgs e)
		{
			if (ExpandNeeded != null) 
				ExpandNeeded(this, e);
		}

		protected virtual void OnDetachedChanged(EventArgs e)
		{
			if (DetachedChanged != null) 
				DetachedChanged(this, e);
		}

		#endregion

		#region Constructors

		public ControlSidebarBox()
		{
			InitializeComponent();
			
			InitGraphicObjects();

			boundObjectChanged = sidebar_BoundObjectChanged;

			// Subscribing to the singleton ties this control's lifetime to it. Dispose removes the
			// handler with the same design-mode-free condition.
			if (!UIUtils.DesignMode) 
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
		}

		protected override IRawElementProviderSimple GetUIAutomationProvider()
		{
			return new ControlSidebarBoxAutomationProvider(this);
		}

	    protected override void OnLoad(EventArgs e)
	    {
	        base.OnLoad(e);
	        if (!UIUtils.DesignMode)
	            ReloadSettings();
	    }

	    #endregion

		#region Public Instance Methods

		public virtual void RefreshData()
		{
		}

		// Regroups the box's list, e.g. when the day changes and date groups move.
		public virtual void RefreshGroups()
		{
		}

		#endregion

		#region Protected Instance Methods

		protected override void Dispose(bool disposing)
		{
			// The unsubscribe runs even in design mode, where nothing was subscribed. Removing a
			// handler that was never added has no effect.
			if (disposing) 
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected virtual void InitGraphicObjects()
		{
		}

		public virtual void ReloadSettings()
		{
			setThemeForControl(this);
		}

		public virtual void ReloadData()
		{
		}

		public virtual void DefineDetachedForm(FormSidebarDetachedBox form)
		{
		}

		public virtual void OpenSettings()
		{
		}

		public virtual void ExecuteFilterAction()
		{
		}

		#endregion

		#region Private Instance Methods

		private void setPadding()
		{
			// The border width is added on the left, right and bottom but not on the top. For
			// example, InnerPadding (4,4,4,4) with a border gives Padding (5,4,5,5).
			if (paintBorder)
				Padding = new Padding(BORDER_WIDTH + padding.Left, padding.Top, BORDER_WIDTH + padding.Right, BORDER_WIDTH + padding.Bottom);
			else
				Padding = new Padding(padding.Left, padding.Top, padding.Right, padding.Bottom);
		}

		/// <summary>
		/// Layout is suspended so that the padding and theme reset after scaling cause only one
		/// layout pass.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			SuspendLayout();

			base.ScaleControl(factor, specified);

			setPadding();
			ReloadSettings();

			ResumeLayout();
		}

		#endregion

		#region Event Handlers

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			OnThemeChanged();
		}

		#endregion

		#region Protected Instance Methods

		protected virtual void setThemeForControl(Control control, Common.UI.Themes.IColorTheme theme = null)
		{
			if (theme == null) 
				theme = ThemeManager.Instance.GetActiveTheme(this);

			ThemeSetter.SetThemeForControlOnSidebar(control, theme);

			// Docked data grids take the sidebar grid background. Detached grids keep whatever
			// ThemeSetter applied.
			if (control is Common.UI.Controls.ControlDataGrid.ControlDataGrid && !Detached)
				control.BackColor = theme.SidebarDataGridColors.Background;

			// Recursion walks the whole child tree and passes the theme resolved once at the top.
			foreach (Control childControl in control.Controls)
			{
				setThemeForControl(childControl, theme);
			}
		}

		#endregion

		#region Public Instance Methods

		/// <summary>
		/// Sets Expanded property value to true and shows the pane in its detached window or requests for it to be show if docked.
		/// </summary>
		public void Expand()
		{
			// Activated is raised even when CanBeExpanded is false and nothing else happens.
			OnActivated(EventArgs.Empty);

			if (CanBeExpanded)
			{
				bool oldIsExpaned = Expanded;

				Expanded = true;

				Invalidate();

				// ExpandNeeded is raised on every call, even if the pane was already expanded.
				// ExpandChanged is raised only on a real state change.
				OnExpandNeeded(EventArgs.Empty);

				if (!oldIsExpaned)
					OnExpandChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Collapses the pane (sets Expanded property value to false)
		/// </summary>
		public void Collapse()
		{
			if (Expanded)
			{
				Expanded = false;

				OnExpandChanged(EventArgs.Empty);
			}
		}

		#endregion

		#region Protected Instance Methods

		/// <summary>
		/// Paints the border on the left, right and bottom (where setPadding leaves room for it)
		/// in the theme's SidebarBorder colour.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (paintBorder)
			{
				using (Pen pen = new Pen(ThemeManager.Instance.ActiveTheme.SidebarBorder))
				{
					e.Graphics.DrawLine(pen, 0, 0, 0, Height - 1);
					e.Graphics.DrawLine(pen, Width - 1, 0, Width - 1, Height - 1);
					e.Graphics.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			//sometimes when double clicking, the second mouse up event is invoked
			//this is to prevent from processing second one
			// Do not check if x ,y changed, sometimes these properties do not change if user moves the mouse fast
			if (DateTime.Now >= mouseUpTime &&
				(DateTime.Now - mouseUpTime).TotalMilliseconds <= SystemInformation.DoubleClickTime)
				return;

			mouseUpTime = DateTime.Now;

			// Nothing in this method sets args.Cancel, so the checks below only return early and
			// add no behavior.
			var args = new SidebarBoxMouseEventArgs(e);
			base.OnMouseUp(e);

			if (args.Cancel)
				return;

			if (detached)
				return;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Unhook from the previous sidebar first, or a reparented pane would react to both
			// sidebars.
			if (oldParent != null)
				oldParent.BoundObjectChanged -= boundObjectChanged;

			var sidebar = Parent as ControlSidebar;
			if (sidebar != null)
			{
				sidebar.BoundObjectChanged += boundObjectChanged;
				// Calling the hook right away lets a pane sync with its new sidebar's current
				// bound object without waiting for the next change.
				BoundObjectChanged();
			}

			oldParent = sidebar;
		}

		protected virtual void OnThemeChanged()
		{
			InitGraphicObjects();
			setThemeForControl(this);
		}

		protected virtual string getHeaderText(string defaultText)
		{
			return defaultText;
		}

		protected virtual string getSecondaryHeaderText()
		{
			return string.Empty;
		}

		#endregion

		#region Event handlers

		private void sidebar_BoundObjectChanged(object sender, EventArgs e)
		{
			BoundObjectChanged();
		}

		#endregion

		#region Protected Instance Methods

		protected virtual void BoundObjectChanged()
		{
		}

		#endregion

		#region Component Designer generated code

		private IContainer components;

		private void InitializeComponent()
		{
			SuspendLayout();
			DoubleBuffered = true;
			Name = "ControlSidebarBox";
			ResumeLayout(false);
		}

		#endregion
	}
}
