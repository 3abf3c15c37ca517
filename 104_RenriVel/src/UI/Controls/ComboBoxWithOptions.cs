using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// Combo box whose drop-down lists options with check boxes; several can be chosen. The box
	/// shows the chosen options' captions, and SelectedOptions gives their values.
	/// </summary>
	public class ComboBoxWithOptions : ComboBoxWithDataGrid
	{
		/// <summary>
		/// One option: the value it stands for, whether it is chosen, and its caption.
		/// </summary>
		public abstract class OptionItem
		{
			private bool selected;

			internal ComboBoxWithOptions Owner { get; set; }

			public object Value { get; protected set; }

			public bool Selected
			{
				get => selected;
				set
				{
					if (selected == value)
						return;

					selected = value;
					Owner?.OnSelectedOptionsChanged();
				}
			}

			public virtual string DisplayText => Value?.ToString() ?? string.Empty;
		}

		private readonly BindableList<OptionItem> options = new BindableList<OptionItem>();

		public ComboBoxWithOptions()
		{
			DataGrid.AutoHeight = false;
			UseLetterLookup = false;
			DataGrid.CellClicked += DataGrid_CellClicked;

			DataGrid.BeginUpdate();
			DataGrid.Columns.Clear();
			var column = new DataGridColumn("checkbox", string.Empty, 24) { UseFixedWidth = true };
			column.SetBindingCheckBox<OptionItem>(item => item.Selected, null, (item, value) => item.Selected = Equals(value, true));
			DataGrid.Columns.Add(column);

			column = new DataGridColumn("option", string.Empty, 200);
			column.SetBinding<OptionItem>(item => item.DisplayText);
			DataGrid.Columns.Add(column);
			DataGrid.EndUpdate();

			DataGrid.SetDataSource(options);
		}

		/// <summary>Raised when an option is chosen or unchosen, or the options are replaced.</summary>
		public event EventHandler SelectedOptionsChanged;

		/// <summary>The values of the chosen options, in list order.</summary>
		public IEnumerable<object> SelectedOptions => options.Where(o => o.Selected).Select(o => o.Value).ToArray();

		/// <summary>
		/// Replaces the listed options; their Selected states are kept as given.
		/// </summary>
		public void SetOptions(IEnumerable<OptionItem> items)
		{
			foreach (var option in options)
				option.Owner = null;

			options.Clear();
			foreach (var item in items)
			{
				item.Owner = this;
				options.Add(item);
			}

			DataGrid.Invalidate();
			OnSelectedOptionsChanged();
		}

		protected override bool CanShowDropDown()
		{
			return options.Count > 0;
		}

		/// <summary>
		/// Shows the captions of the chosen options, separated by commas.
		/// </summary>
		protected virtual void SetTextFromFocusedItem()
		{
			Text = string.Join(", ", options.Where(o => o.Selected).Select(o => o.DisplayText));
		}

		protected virtual void OnSelectedOptionsChanged()
		{
			SetTextFromFocusedItem();
			Invalidate(false);
			SelectedOptionsChanged?.Invoke(this, EventArgs.Empty);
		}

		private void DataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e)
		{
			// A click on the caption toggles the option; the check box column is handled by its
			// binding.
			if (e.Column?.Name == "option" && e.RowIndex >= 0 && e.RowIndex < options.Count)
			{
				var option = options[e.RowIndex];
				option.Selected = !option.Selected;
				DataGrid.Invalidate();
			}
		}
	}
}
