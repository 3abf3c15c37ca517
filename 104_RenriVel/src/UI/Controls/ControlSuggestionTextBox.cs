/*
 * A text box that offers suggestions once typing pauses. Each text change restarts a 550 ms timer,
 * and the tick raises SuggestionNeeded with the current text. SetSuggestions then binds the
 * results to a data grid shown in a popup below the box, or above it when there is more room
 * there. Enter, Tab or a click confirms the hovered row: the ChooseSuggestion hook runs,
 * SuggestionChosen is raised and the popup closes. While the grid holds focus, its key presses and
 * IME messages are routed back to the text box, so typing continues.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Collections;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;
using RenriVel.UI.Controls.TextBox;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls
{
	public class ControlSuggestionTextBox<T> : ControlTextBox where T : Suggestion
	{
		protected ControlDataGrid dataGrid;
		protected PopupWindowHelper popupHelper;
		/// <summary>
		/// Debounce timer; each qualifying text change stops and restarts it, so a lookup fires
		/// only after 550 ms without further changes.
		/// </summary>
		protected Timer timer1;

		protected bool changedTextWhileSuggestionsVisible = false;
		/// <summary>
		/// Set for the duration of chooseSuggestion, so text changes made by ChooseSuggestion do
		/// not restart the timer and trigger a new lookup.
		/// </summary>
		protected bool choosingSuggestion = false;
		protected int maxEntries;
		protected int maxSuggestionHeight;
		protected int maxSuggestionWidth;
		/// <summary>
		/// For the minimum, maximum and height limits below, 0 means no limit, since
		/// GetSuggestionRectangle only applies values above 0.
		/// </summary>
		protected int minSuggestionWidth = 0;
		protected bool allowSuggestionWidthExceed = false;
		protected bool autoselectSuggestion = true;
		private int datagridPadding = 0;
		protected const int MARGIN = 2;
		/// <summary>
		/// Rescaled in ScaleControl; each instant-messenger icon adds iconSize + 2 pixels to a
		/// row's preferred width.
		/// </summary>
		private int iconSize = defaultIconSize;
		private const int defaultIconSize = 12;
		/// <summary>
		/// Attached to the grid's handle in OnLoad and detached in Dispose.
		/// </summary>
		SubclassedDataGrid subclassedDataGrid;

		#region Suggestion Event Handling

		protected virtual void OnSuggestionNeeded (SuggestionNeededEventArgs e)
		{
			if (SuggestionNeeded != null)
				SuggestionNeeded(this, e);
		}

		protected virtual void OnSuggestionChosen (SuggestionChosenEventArgs e)
		{
			if (SuggestionChosen != null)
				SuggestionChosen(this, e);
		}

		[Category("Suggesting")]
		public event EventHandler<SuggestionNeededEventArgs> SuggestionNeeded;

		[Category("Suggesting")]
		public event EventHandler<SuggestionChosenEventArgs> SuggestionChosen;

		#endregion

		#region Properties

		[Category("SuggestingData")]
		public int MaxEntries {
			get { return maxEntries; }
			set { maxEntries = value; }
		}

		[Category("SuggestingData")]
		[DefaultValue(true)]
		public bool AutoselectSuggestion {
			get { return autoselectSuggestion; }
			set { autoselectSuggestion = value; }
		}

		[Category("Suggesting")]
		[DefaultValue(0)]
		public int DatagridPadding {
			get { return datagridPadding; }
			set { datagridPadding = value; }
		}

		[Category("Suggesting")]
		[DefaultValue(0)]		
		public int MaxSuggestionHeight {
			get { return maxSuggestionHeight; }
			set { maxSuggestionHeight = value; }
		}

		[Category("Suggesting")]
		[DefaultValue(0)]	
		public int MaxSuggestionWidth {
			get { return maxSuggestionWidth; }
			set { maxSuggestionWidth = value; }
		}

		[Category("Suggesting")]
		[DefaultValue(0)]
		public int MinSuggestionWidth {
			get { return minSuggestionWidth; }
			set { minSuggestionWidth = value; }
		} 

		[Category("Suggesting")]
		[DefaultValue(false)]
		public bool AllowSuggestionWidthExceed {
			get { return allowSuggestionWidthExceed; }
			set { allowSuggestionWidthExceed = value; }
		}

		[Browsable(false)]
		public bool SuggestionListShown {
			get { return popupHelper.Visible; }
		}

		public int IconSize {
			get { return iconSize; }
		}

		#endregion

		#region Constructor / Destructor / Initializer
		public ControlSuggestionTextBox()
		{
			// Must run first because it creates timer1 and popupHelper, which the following lines
			// configure.
			InitializeComponent();
			timer1.Interval = 550;
			dataGrid = new ControlDataGrid();
			dataGrid.AutoScaleMode = AutoScaleMode.None;
			dataGrid.HoverSelection = true;
			dataGrid.BorderStyle = BorderStyle.None;
			dataGrid.ShowColumnHeader = false;			
			dataGrid.CellClicked += new EventHandler<DataGridCellClickedEventArgs>(dataGrid_CellClicked);
			dataGrid.KeyDown += new KeyEventHandler(dataGrid_KeyDown);
			dataGrid.KeyPress += new KeyPressEventHandler(dataGrid_KeyPress);
			dataGrid.PreviewKeyDown += new PreviewKeyDownEventHandler(dataGrid_PreviewKeyDown);
			dataGrid.ProcessCommandKeys += new EventHandler<KeyEventArgs>(dataGrid_ProcessCommandKeys);
			dataGrid.Margin = new Padding(0);
			dataGrid.EditableMode = ControlDataGrid.EditableModeType.Nothing;
			dataGrid.FullRowSelect = true;
			dataGrid.ShowFocusRectangle = false;
			dataGrid.OddItemBackColor = Color.FromArgb(250, 250, 250);
			dataGrid.UseOddItemBackColor = false;
			dataGrid.GridStyle = ControlDataGrid.GridStyleFormat.None;
			dataGrid.AutomaticallyResizeColumnsToFit = true;
			// The grid is wrapped in a bordered panel, and that panel is the content the popup
			// shows.
			var panel = new DropDownPanel(dataGrid);
			panel.BorderStyle = BorderStyle.FixedSingle;
			panel.AutoScaleMode = AutoScaleMode.None;
			popupHelper.AssignControl(panel);
			popupHelper.Closed += new ToolStripDropDownClosedEventHandler(popupHelper_Closed);
		}

		protected override void Dispose (bool disposing)
		{
			// The handle is released whether or not disposing is true, so the native window no
			// longer routes the grid's messages here.
			if (subclassedDataGrid != null) {
				subclassedDataGrid.ReleaseHandle();
				subclassedDataGrid = null;
			}
			
			if (disposing) {
				// Unsubscribing from the singleton's event drops its reference to this control.
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		protected override void OnLoad (EventArgs e)
		{
			base.OnLoad(e);

			ThemeSetter.SetThemeForControl(dataGrid);
			ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;

			//capture WndProc for DataGrid for Chinese IMEs
			subclassedDataGrid = new SubclassedDataGrid(this);
			// Reading dataGrid.Handle creates the grid's window if it does not exist yet.
			subclassedDataGrid.AssignHandle(dataGrid.Handle);
		}

		protected override void ScaleControl (SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			iconSize = ScaleUtils.Scale(this, defaultIconSize);
		}

		protected override void OnFontChanged (EventArgs e)
		{
			base.OnFontChanged(e);

			dataGrid.Font = Font;
		}

		#endregion

		/// <summary>
		///    Set suggestions
		/// </summary>
		public virtual void SetSuggestions(T[] suggestions)
		{
			// An empty array closes the popup; a null array is not allowed because Length is read
			// directly.
			if (suggestions.Length > 0) {
				BindableList<T> bindings = new BindableList<T>(suggestions);
				dataGrid.SetDataSource(bindings);
				if (bindings.Count > 0) {
					if (AutoselectSuggestion) {
						dataGrid.SelectFirst();
					}

					// The height fits every row plus one pixel; for example, a scaled row height
					// of 20 with 5 suggestions gives 101 before GetSuggestionRectangle clamps it.
					Size preferedSize = new Size(
						this.ComputePreferredSuggestionWidth(suggestions),
						ScaleUtils.Scale(this, dataGrid.RowHeight) * bindings.Count + 1);
					var rectangle = this.GetSuggestionRectangle(preferedSize);

					dataGrid.Size = rectangle.Size;
					popupHelper.Show(this, rectangle.Location);
					dataGrid.Size = rectangle.Size; //suggestion width can change after OnShown => set it once again
					// Focus moves into the grid, so arrow keys select rows; the key and IME
					// routing below keeps the text editable.
					dataGrid.Focus();
				} else {
					popupHelper.Close();
				}
			} else {
				popupHelper.Close();
			}
			return;
		}

		protected virtual Rectangle GetSuggestionRectangle(Size preferredSize)
		{
			// The start width is the box width minus padding on both sides and MARGIN; for
			// example, 300 − 2·5 − 2 = 288.
			int width = this.Width - 2 * datagridPadding - MARGIN;
			int height = preferredSize.Height;

			if (AllowSuggestionWidthExceed && preferredSize.Width > width) {
				width = preferredSize.Width;
			}

			if (MinSuggestionWidth > 0 && width < MinSuggestionWidth) {
				width = MinSuggestionWidth;
			}

			// The maximum is checked after the minimum, so it wins when the two conflict.
			if (MaxSuggestionWidth > 0 && width > MaxSuggestionWidth) {
				width = MaxSuggestionWidth;
			}

			if (MaxSuggestionHeight > 0 && height > MaxSuggestionHeight) {
				height = MaxSuggestionHeight;
			}

			var workingArea = Screen.FromControl(this).WorkingArea;
			// The default position is one pixel below the box, indented by the padding, in screen
			// coordinates.
			var point = PointToScreen(new Point(datagridPadding, this.Height + 1));

			width = Math.Min(width, workingArea.Right - point.X);

			var remainingHeight = workingArea.Bottom - point.Y;
			// When there is too little room below, the popup flips above the box if the space
			// there is larger (clipped to that space); otherwise it is shrunk to what fits below.
			// For example, with a bottom at 1000, point.Y 900, Height 24, top 0 and height 200,
			// the remaining 100 is less than topHeight 873, so the popup moves to Y 673 at full
			// height.
			if (height > remainingHeight) {
				var topHeight = point.Y - 3 - this.Height - workingArea.Top;
				if (topHeight > remainingHeight) {
					if (height > topHeight) {
						height = topHeight;
					}

					point.Y = point.Y - 3 - this.Height - height;
				} else {
					height = remainingHeight;
				}
			}

			// Converted back to client coordinates for popupHelper.Show(this, …).
			return new Rectangle(PointToClient(point), new Size(width, height));
		}

		/// <summary>
		///    Method is called before the list of possible suggestions is shown.
		///    Compute a preferred width of the suggestions list control.
		/// </summary>
		/// <param name="suggestions"> suggestions</param>
		/// <returns> preferred width </returns>
		protected virtual int ComputePreferredSuggestionWidth(T[] suggestions)
		{
			// Each column is at least 100 wide. For example, a 120-pixel caption with 2 IM icons
			// at size 12 gives 156, a 60-pixel detail stays at 100, and the total is 156 + 100 +
			// 30 = 286.
			int maxTextWidth = 100;
			int maxDetailWidth = 100;

			foreach (var suggestion in suggestions) {
				int numIM = 0;
				// Icon space is counted only when the box is not plain text and the value is a
				// contact.
				if (!IsPlainTextBox && suggestion.Value is Storage.Application.Contact.ContactItem) {
					numIM = ((Storage.Application.Contact.ContactItem)suggestion.Value).InstantMessengers.Count;
				}

				using (var graphics = dataGrid.CreateGraphics()) {
					maxTextWidth = Math.Max(maxTextWidth, TextRenderer.MeasureText(graphics, suggestion.Caption, dataGrid.Font).Width + numIM * (iconSize + 2) + 8);
					maxDetailWidth = Math.Max(maxDetailWidth, TextRenderer.MeasureText(graphics, suggestion.Detail, dataGrid.Font).Width + 5 + 8);
				}
			}

			return maxTextWidth + maxDetailWidth + 8 + 22;
		}

		protected void chooseSuggestion(ConfirmationSource confirmationSource)
		{
			choosingSuggestion = true;
			// Nothing happens without a hovered row. The cast holds because SetSuggestions binds a
			// BindableList<T>. The hook runs before the event, and both run before the popup
			// closes.
			if (dataGrid.HoveredItem != null) {
				T boundObject = (T)dataGrid.HoveredItem;

				ChooseSuggestion(boundObject, confirmationSource);
				OnSuggestionChosen(new SuggestionChosenEventArgs(boundObject, confirmationSource));
				popupHelper.Close();
			}
			choosingSuggestion = false;
		}

		protected virtual void ChooseSuggestion(T suggestion, ConfirmationSource confirmationSource) {}
		
		#region Text Selection and other events

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			base.OnTextChanged(e);

			// During block editing or IME composition, no lookup is scheduled and any pending one
			// is cancelled.
			if (EditingSelectableTextBlock || IsComposing) {
				timer1.Stop();
				return;
			}

			this.changedTextWhileSuggestionsVisible = popupHelper.Visible;

			if (this.Focused || dataGrid.Focused) {
				// Only real changes made while the box or its grid has focus reschedule the
				// lookup.
				if (!choosingSuggestion && e.Type != TextChangeType.None) {
					timer1.Stop();
					timer1.Start();
				}
			}
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);

			// Moving the caret cancels a pending lookup, but selection changes while
			// InsideTextOperation is true leave it running.
			if (timer1.Enabled && !InsideTextOperation) {
				timer1.Stop();
			}
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			if (!popupHelper.Visible) {
				// With the popup closed, Enter or Tab cancels a pending lookup so no popup appears
				// after the user confirms or leaves.
				if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) {
					timer1.Stop();
				}
			}
			base.OnPreviewKeyDown(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Ctrl+Space requests suggestions immediately; suppressing the key keeps a space from
			// being typed.
			if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Control) {
				tryShowSuggestions();
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			base.OnKeyDown(e);
		}

		protected override bool shouldHideCaret()
		{
			// Returns true only while the popup is closed.
			return !popupHelper.Visible;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape is consumed only when it closes the popup; otherwise it follows the normal
			// command-key path.
			if (keyData == Keys.Escape && popupHelper.Visible) {
				popupHelper.Close();
				return true;
			} else {
				return base.ProcessCmdKey(ref msg, keyData);
			}
		}

		protected virtual void OnPopupHelperClosed() {}
		
		#endregion
		
		#region Private Events

		void dataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			// Grid command keys go through this control's ProcessCmdKey with an empty Message, so
			// Escape closes the popup from the grid as well.
			Message msg = new Message();
			bool result = this.ProcessCmdKey(ref msg, e.KeyData);
			e.Handled = result;
		}

		protected virtual void dataGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Characters typed in the grid are fed to the text box's base key-press handling, so
			// the text keeps changing.
			base.OnKeyPress(e);
		}

		protected virtual void dataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Enter without a hovered row just closes the popup and is left unhandled; Tab
				// always attempts a choice and is marked handled.
				case Keys.Enter:
					if (dataGrid.HoveredItem != null) {
						chooseSuggestion(ConfirmationSource.KeyEnter);
						e.Handled = true;
					} else {
						popupHelper.Close();
					}
					break;
				case Keys.Tab:
					chooseSuggestion(ConfirmationSource.KeyTab);
					e.Handled = true;
					break;
				case Keys.Escape:
					popupHelper.Close();
					e.Handled = true;
					break;
			}

			// Every key, handled or not, is then passed to the base OnKeyDown.
			base.OnKeyDown(e);
		}

		void dataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Marking Tab as an input key lets it reach dataGrid_KeyDown instead of moving focus;
			// the caret keys are also handed to this control's ProcessDialogKey.
			if (e.KeyData == Keys.Tab) {
				e.IsInputKey = true;
			} else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Home || e.KeyCode == Keys.End) {
				ProcessDialogKey(e.KeyData);
				e.IsInputKey = true;
			}
		}

		protected virtual void dataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e)
		{
			// Makes the clicked row the focused item before confirming with MouseClick as the
			// source.
			dataGrid.FocusedItem = e.BoundObject;
			chooseSuggestion(ConfirmationSource.MouseClick);
		}

		void popupHelper_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// Cancels any pending lookup whenever the popup closes, then calls the subclass hook.
			timer1.Stop();
			OnPopupHelperClosed();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			tryShowSuggestions();
		}
		
		private void tryShowSuggestions()
		{
			timer1.Stop();
			// Skips the lookup when the box lost focus and no popup is open; empty text closes the
			// popup instead of asking for suggestions.
			if (!this.Focused && !popupHelper.Visible) {
				return;
			}

			if (this.Text.Length == 0) {
				popupHelper.Close();
				return;
			}

			OnSuggestionNeeded(new SuggestionNeededEventArgs(this.Text));
		}

		void ThemeManager_ThemeChanged (object sender, EventArgs e)
		{
			ThemeSetter.SetThemeForControl(dataGrid);
		}

		#endregion
		private IContainer components;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.popupHelper = new RenriVel.Common.UI.PopupWindowHelper(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// popupHelper
			// 
			this.popupHelper.DropShadowEnabled = false;
			this.popupHelper.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
			this.popupHelper.Name = "popupHelper";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ControlSuggestionTextBox
			// 
			this.Name = "ControlSuggestionTextBox";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Attached to the grid's native handle; it keeps an input context on the grid and forwards
		/// composition and IME character messages to the text box.
		/// </summary>
		private class SubclassedDataGrid: NativeWindow
		{
			IntPtr hImc;
			private ControlTextBox textBox;

			const int WM_IME_SETCONTEXT = 0x0281;
			const int WM_IME_COMPOSITION = 0x010f;
			const int WM_IME_STARTCOMPOSITION = 0x10D;
			const int WM_IME_ENDCOMPOSITION = 0x10E;
			const int WM_IME_CHAR = 0x286;

			public SubclassedDataGrid(ControlTextBox textBox)
			{
				this.textBox = textBox;
			}

			protected override void OnHandleChange ()
			{
				base.OnHandleChange();
				if (Environment.OSVersion.Platform != PlatformID.MacOSX && Environment.OSVersion.Platform != PlatformID.Unix) {
					// The input context is fetched only on platforms other than MacOSX and Unix.
					hImc = WinApi.Win32.ImmGetContext(this.Handle);
				}
			}

			protected override void WndProc(ref Message m)
			{
				if (m.Msg == WM_IME_SETCONTEXT) {
					// When the context is activated (WParam 1), the saved context is re-associated
					// with the grid.
					if (m.WParam.ToInt32() == 1) {
						WinApi.Win32.ImmAssociateContext(this.Handle, hImc);
					}
				} else if (m.Msg == WM_IME_COMPOSITION || m.Msg == WM_IME_STARTCOMPOSITION || m.Msg == WM_IME_ENDCOMPOSITION || m.Msg == WM_IME_CHAR) {
					// Composition messages go to the text box and are not passed to the grid.
					WinApi.Win32.SendMessage(textBox.Handle, m.Msg, m.WParam, m.LParam);
					return;
				}
				base.WndProc(ref m);
			}
		}
	}
}
