/*
 * Runs a search box over the commands of the owner's active view. OnLoad takes a context from the
 * owner and lists the catalog's entries. Each keystroke filters the list again through ShowItems.
 * Enter or a double-click passes the selected item to ChooseSelected, whose transition does one of
 * three things: ends the palette with CommandToExecute and OK, replaces the list with a step's
 * options, or opens a dialog that may return the command. The two fields context and currentStep
 * hold the state. The context is read once per load and handed to every catalog query and entry
 * activation. A null currentStep means the top-level entry list is shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.UI.CommandPalette;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The command palette: a search box over the commands available in the main window's active
	/// view. Choosing a command either ends the palette with the command to run
	/// (<see cref="CommandToExecute"/>), shows its next step (a list of options), or shows a dialog
	/// whose result is the command. Escape goes back from a step, and closes the palette otherwise.
	/// </summary>
	internal class formCommandPalette : BorderlessBaseForm
	{
		private readonly ICommandPaletteCatalog catalog;
		private readonly ICommandPaletteContextProvider contextProvider;

		private TextBox textSearch;
		private ListBox listItems;
		private Label labelPlaceholder;

		private CommandPaletteContext context;
		private CommandPaletteStep currentStep;

		public formCommandPalette(ICommandPaletteCatalog catalog, ICommandPaletteContextProvider contextProvider)
		{
			this.catalog = catalog;
			this.contextProvider = contextProvider;
			InitializeComponent();
		}

		/// <summary>Whether the palette closes (cancelled) when it loses the focus.</summary>
		public bool CloseWhenInactive { get; set; } = true;

		/// <summary>The command chosen; set when the palette ends with OK.</summary>
		public IApplicationCommand CommandToExecute { get; private set; }

		/// <summary>
		/// The context comes from Owner, so the owner has to be set before the palette is shown.
		/// Any query or activation before this point would see a null context.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			context = contextProvider.GetContext(Owner);
			ShowItems();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			textSearch.Focus();
		}

		/// <summary>
		/// Checking for DialogResult.None keeps an OK that End has already set from being turned
		/// into Cancel when the focus leaves during closing.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// A dialog opened by a step owns the focus for a while; the palette stays open then.
			if (CloseWhenInactive && Visible && DialogResult == DialogResult.None && OwnedForms.Length == 0)
				DialogResult = DialogResult.Cancel;
		}

		/// <summary>Lists the entries (or the current step's options) that match the typed text.</summary>
		private void ShowItems()
		{
			// At the top level the catalog does the matching for the typed text. Inside a step,
			// the filter and the ordering by score are done here.
			string text = textSearch.Text;
			IEnumerable<ICommandPaletteSuggestionItem> items;
			if (currentStep == null)
			{
				items = catalog.GetEntries(context, text);
			}
			else
			{
				// An empty search shows every option of the step in its own order. Otherwise only
				// matching options, plus those marked AlwaysVisible, are shown, with the highest
				// score first.
				items = string.IsNullOrWhiteSpace(text)
					? currentStep.Options
					: currentStep.Options.Where(option => option.AlwaysVisible || option.Matches(text)).OrderByDescending(option => option.GetScore(text));
			}

			listItems.BeginUpdate();
			listItems.Items.Clear();
			foreach (var item in items)
				listItems.Items.Add(item);
			listItems.EndUpdate();

			// In a step without typed text the step's current (or default) option is selected.
			object selected = null;
			// The remembered selection is used only while nothing is typed. Once the user types,
			// the best match at index 0 is selected instead. If the step's option is not among the
			// listed items, selection falls back to the first item.
			if (currentStep != null && string.IsNullOrWhiteSpace(text))
				selected = (object)currentStep.SelectedOption ?? currentStep.Options.FirstOrDefault(option => option.IsDefault);
			if (selected != null && listItems.Items.Contains(selected))
				listItems.SelectedItem = selected;
			else if (listItems.Items.Count > 0)
				listItems.SelectedIndex = 0;

			// The grey placeholder label lies over the search box, so it is hidden as soon as the
			// box holds any text.
			labelPlaceholder.Visible = text.Length == 0;
		}

		private void ShowStep(CommandPaletteStep step)
		{
			// Calling ShowStep(null) goes back to the catalog entries, and the placeholder text
			// then becomes empty. The explicit ShowItems call is needed because clearing a box
			// that is already empty raises no TextChanged.
			currentStep = step;
			labelPlaceholder.Text = step?.Placeholder ?? string.Empty;
			textSearch.Text = string.Empty;
			ShowItems();
		}

		private void ChooseSelected()
		{
			// An entry or option that is not selectable, an item of another type, or no selection
			// at all gives a null transition. In that case the switch below does nothing and the
			// palette stays as it is.
			CommandPaletteTransition transition = listItems.SelectedItem switch
			{
				ICommandPaletteEntry entry when entry.IsSelectable => entry.Activate(context),
				CommandPaletteStepOption option when option.IsSelectable => option.GetTransition(),
				_ => null
			};

			switch (transition)
			{
				case CommandPaletteTransition.ExecuteCommand execute:
					End(execute.Command);
					break;
				case CommandPaletteTransition.ShowStep step:
					ShowStep(step.Step);
					break;
				case CommandPaletteTransition.ShowDialog dialog:
					// A dialog that returns null, for example because it was cancelled, leaves the
					// palette open on the current list.
					var command = dialog.Show(this);
					if (command != null)
						End(command);
					break;
			}
		}

		private void End(IApplicationCommand command)
		{
			// CommandToExecute is set before DialogResult because setting DialogResult ends the
			// palette, and the caller reads the command only after that.
			CommandToExecute = command;
			DialogResult = DialogResult.OK;
		}

		private void textSearch_TextChanged(object sender, EventArgs e)
		{
			ShowItems();
		}

		/// <summary>
		/// The focus stays in the search box. Up and Down move the list selection from here and
		/// stop at the first and last item, so the user can type and pick without switching
		/// controls.
		/// </summary>
		private void textSearch_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Down:
					if (listItems.SelectedIndex < listItems.Items.Count - 1)
						listItems.SelectedIndex++;
					e.Handled = true;
					break;
				case Keys.Up:
					if (listItems.SelectedIndex > 0)
						listItems.SelectedIndex--;
					e.Handled = true;
					break;
				case Keys.Enter:
					ChooseSelected();
					e.Handled = e.SuppressKeyPress = true;
					break;
				case Keys.Escape:
					// Escape steps back one level: from a step it returns to the entry list, and
					// only at the top level does it cancel the palette.
					if (currentStep != null)
						ShowStep(null);
					else
						DialogResult = DialogResult.Cancel;
					e.Handled = e.SuppressKeyPress = true;
					break;
			}
		}

		private void listItems_DoubleClick(object sender, EventArgs e)
		{
			ChooseSelected();
		}

		private void listItems_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || listItems.Items[e.Index] is not ICommandPaletteSuggestionItem item)
				return;

			// Each 40-pixel row is laid out as a 16×16 icon at x+4, centred vertically, with the
			// text area starting at x+26. The title is drawn at the top, the description at the
			// bottom, and the shortcut right-aligned on the title line.
			var bounds = e.Bounds;
			var image = item.ImageList?.GetSuitableImageForSize(new Size(16, 16), item.CanUseImageAsTemplate);
			if (image != null)
				e.Graphics.DrawImage(image, bounds.Left + 4, bounds.Top + (bounds.Height - 16) / 2, 16, 16);

			var textBounds = new Rectangle(bounds.Left + 26, bounds.Top, bounds.Width - 30, bounds.Height);
			var foreColor = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : listItems.ForeColor;
			TextRenderer.DrawText(e.Graphics, item.Title, Font, textBounds, foreColor,
				TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			TextRenderer.DrawText(e.Graphics, item.Description, Font, textBounds, SystemColors.GrayText,
				TextFormatFlags.Left | TextFormatFlags.Bottom | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			if (!string.IsNullOrEmpty(item.ShortcutText))
				TextRenderer.DrawText(e.Graphics, item.ShortcutText, Font, textBounds, SystemColors.GrayText,
					TextFormatFlags.Right | TextFormatFlags.Top | TextFormatFlags.NoPrefix);
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// The list is owner-drawn at a fixed 40-pixel item height so the title and description
		/// fit. The placeholder label sits over the search box at (4,4) and hands clicks on it to
		/// the box.
		/// </summary>
		private void InitializeComponent()
		{
			textSearch = new TextBox();
			labelPlaceholder = new Label();
			listItems = new ListBox();
			SuspendLayout();
			// 
			// textSearch
			// 
			textSearch.Dock = DockStyle.Top;
			textSearch.Name = "textSearch";
			textSearch.TextChanged += textSearch_TextChanged;
			textSearch.KeyDown += textSearch_KeyDown;
			// 
			// labelPlaceholder
			// 
			labelPlaceholder.AutoSize = true;
			labelPlaceholder.ForeColor = SystemColors.GrayText;
			labelPlaceholder.Location = new Point(4, 4);
			labelPlaceholder.Name = "labelPlaceholder";
			labelPlaceholder.Click += (sender, e) => textSearch.Focus();
			// 
			// listItems
			// 
			listItems.Dock = DockStyle.Fill;
			listItems.DrawMode = DrawMode.OwnerDrawFixed;
			listItems.IntegralHeight = false;
			listItems.ItemHeight = 40;
			listItems.Name = "listItems";
			listItems.DrawItem += listItems_DrawItem;
			listItems.DoubleClick += listItems_DoubleClick;
			// 
			// formCommandPalette
			// 
			ClientSize = new Size(600, 420);
			Controls.Add(listItems);
			Controls.Add(labelPlaceholder);
			Controls.Add(textSearch);
			labelPlaceholder.BringToFront();
			FormBorderStyle = FormBorderStyle.None;
			KeyPreview = true;
			Name = "formCommandPalette";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
