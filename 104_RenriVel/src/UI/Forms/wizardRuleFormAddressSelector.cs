using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Filters.UI;
using RenriVel.Utils;
using MatchType = RenriVel.Filters.UI.MatchType;

namespace RenriVel.UI.Forms;

/// <summary>
/// Edits a list of rule addresses, each with its match type (exact address, domain, contains...).
/// Used as a dialog (the chosen addresses are read from <see cref="Addresses"/> as sieve
/// addresses) and as the base of the blacklist and classification address windows.
/// </summary>
public class wizardRuleFormAddressSelector : BorderlessBaseFormWithToolbar
{
	/// <summary>
	/// The address rows; kept as a bindable list so the grid follows its changes.
	/// </summary>
	protected class AddressList : BindableList<AddressWithMatchType>
	{
		public int FindIndex(Predicate<AddressWithMatchType> match)
		{
			for (int i = 0; i < Count; i++)
			{
				if (match(this[i]))
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Searches the sorted list like <see cref="List{T}.BinarySearch(T, IComparer{T})"/>: the
		/// index of the item, or the bitwise complement of the position where it belongs.
		/// </summary>
		public int BinarySearch(AddressWithMatchType item, IComparer<AddressWithMatchType> comparer)
		{
			int low = 0, high = Count - 1;
			while (low <= high)
			{
				int middle = low + (high - low) / 2;
				int order = comparer.Compare(this[middle], item);
				if (order == 0)
					return middle;
				if (order < 0)
					low = middle + 1;
				else
					high = middle - 1;
			}

			return ~low;
		}

		public void AddRange(IEnumerable<AddressWithMatchType> items)
		{
			foreach (var item in items)
				Add(item);
		}
	}

	private static readonly MatchType[] allMatchTypes = { MatchType.ExactMatch, MatchType.Domain, MatchType.Contains, MatchType.StartsWith, MatchType.EndsWith, MatchType.WildCard };

	protected readonly AddressList dataSource = new AddressList();
	private readonly RuleFromAddressUIConfiguration configuration;

	protected RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
	protected RenriVel.Common.UI.Controls.LabelEx labelEnterAddress;
	protected RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textAddress;
	protected ComboBoxWithDataGrid comboBox_MatchType;
	protected RenriVel.Common.UI.Controls.ControlButton buttonAdd;
	protected RenriVel.Common.UI.Controls.ControlButton buttonRemove;
	protected RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGridAddresses;
	protected ControlToolStripButton stripButton_Import;
	protected ControlToolStripButton stripButton_Export;

	/// <summary>
	/// Whether the list was changed since the window opened.
	/// </summary>
	public bool Modified { get; private set; }

	/// <summary>
	/// The listed addresses as sieve addresses (match type folded into wildcards).
	/// </summary>
	public string[] Addresses => dataSource.Select(a => a.ToSieve()).ToArray();

	/// <summary>
	/// The match type an entry gets when no match type is chosen in the combo box.
	/// </summary>
	protected virtual MatchType DefaultMatchType => MatchType.ExactMatch;

	/// <summary>
	/// Whether the match type combo box is shown next to the address box.
	/// </summary>
	protected virtual bool ShowMatchTypeCombo => true;

	protected wizardRuleFormAddressSelector(RuleFromAddressUIConfiguration configuration)
	{
		this.configuration = configuration ?? new RuleFromAddressUIConfiguration();

		InitializeComponent();

		if (!UIUtils.DesignMode)
		{
			var column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn("address", int.MaxValue);
			column.UseCustomBinding = true;
			dataGridAddresses.Columns.Add(column);
			dataGridAddresses.CellNeedText += (sender, de) => de.Value = de.BoundObject!.ToString();
			dataGridAddresses.FocusedIndexChanged += (sender, e) => buttonRemove.Enabled = this.configuration.CanRemove && dataGridAddresses.FocusedIndex >= 0;
			dataGridAddresses.SetDataSource(dataSource, null);

			ConfigureComboBox(this.configuration.AllowedMatchType);
			comboBox_MatchType.SelectedIndexChanged += (sender, e) => UpdatePlaceholder();
			UpdatePlaceholder();

			buttonAdd.Enabled = this.configuration.CanAdd;
			buttonRemove.Enabled = false;

			dataSource.CollectionChanged += DataSource_CollectionChanged;
			CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
		}
	}

	public wizardRuleFormAddressSelector(string[] addresses, RuleFromAddressUIConfiguration configuration) : this(configuration)
	{
		if (addresses != null)
		{
			// The loaded list is the starting state, so it does not count as a change.
			dataSource.AddRange(addresses.Where(a => !string.IsNullOrEmpty(a)).Select(a => new AddressWithMatchType(a)));
			Modified = false;
		}

		if (dataSource.Count > 0)
			dataGridAddresses.SelectFirst();
	}

	/// <summary>
	/// Fills the match type combo box with the allowed match types (all address match types when
	/// the configuration names none).
	/// </summary>
	protected virtual void ConfigureComboBox(IEnumerable<MatchType> allowedMatchTypes)
	{
		var matchTypes = allowedMatchTypes?.ToArray() ?? Array.Empty<MatchType>();
		if (matchTypes.Length == 0)
			matchTypes = allMatchTypes;

		var items = new BindableList<UIMatchType>(matchTypes.Select(m => new UIMatchType(m)).ToList());
		comboBox_MatchType.DataGrid.SetDataSource(items, null);
		comboBox_MatchType.SelectedIndex = Math.Max(0, Array.IndexOf(matchTypes, DefaultMatchType));
		comboBox_MatchType.Visible = ShowMatchTypeCombo && !configuration.SingleMatchType && matchTypes.Length > 1;
	}

	private MatchType SelectedMatchType => comboBox_MatchType.Visible && comboBox_MatchType.SelectedItem is UIMatchType uiMatchType ? uiMatchType.MatchType : DefaultMatchType;

	private void UpdatePlaceholder()
	{
		if (comboBox_MatchType.SelectedItem is UIMatchType || !comboBox_MatchType.Visible)
			textAddress.PlaceholderText = SelectedMatchType.ToPlaceholderString();
	}

	protected virtual void CultureChanger_CultureChanged(object sender, EventArgs e)
	{
		UpdatePlaceholder();
		comboBox_MatchType.Invalidate();
		dataGridAddresses.Invalidate();
	}

	protected virtual void DataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<AddressWithMatchType> e)
	{
		Modified = true;
	}

	/// <summary>
	/// Adds the typed address with the match type to the list. Returns false when nothing was
	/// added; <paramref name="wasInvalid"/> then tells whether the input was refused as invalid.
	/// </summary>
	protected virtual bool TryAddAddress(string address, MatchType matchType, ref bool wasInvalid)
	{
		address = address.Trim();
		if (matchType == MatchType.Domain)
			address = address.TrimStart('@');

		if (address.Length == 0)
		{
			wasInvalid = true;
			return false;
		}

		var entry = new AddressWithMatchType(address, matchType);

		// An entry already listed is only selected again.
		int index = dataSource.IndexOf(entry);
		if (index >= 0)
		{
			dataGridAddresses.FocusedIndex = index;
			return true;
		}

		if (dataSource.Count >= configuration.MaxEntries ||
			(matchType == MatchType.StartsWith && dataSource.Count(a => a.MatchType == MatchType.StartsWith) >= configuration.MaxEntriesStartsWith) ||
			(matchType == MatchType.EndsWith && dataSource.Count(a => a.MatchType == MatchType.EndsWith) >= configuration.MaxEntriesEndsWith))
		{
			wasInvalid = false;
			return false;
		}

		dataSource.Add(entry);
		dataGridAddresses.FocusedIndex = dataSource.Count - 1;
		return true;
	}

	private void AddTypedAddress()
	{
		if (!configuration.CanAdd || string.IsNullOrWhiteSpace(textAddress.Text))
			return;

		bool wasInvalid = false;
		if (TryAddAddress(textAddress.Text, SelectedMatchType, ref wasInvalid))
			textAddress.Text = string.Empty;
		else if (wasInvalid)
			System.Media.SystemSounds.Beep.Play();

		textAddress.Select();
	}

	private void buttonAdd_Click(object sender, EventArgs e)
	{
		AddTypedAddress();
	}

	private void buttonRemove_Click(object sender, EventArgs e)
	{
		if (configuration.CanRemove && dataGridAddresses.FocusedIndex >= 0 && dataGridAddresses.FocusedIndex < dataSource.Count)
			dataSource.RemoveAt(dataGridAddresses.FocusedIndex);
	}

	/// <summary>
	/// Double-clicking a row moves it back into the address box for editing.
	/// </summary>
	private void dataGridAddresses_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
	{
		if (e.BoundObject is not AddressWithMatchType address || address.GetType() != typeof(AddressWithMatchType))
			return;

		textAddress.Text = address.EscapedAddress;
		if (comboBox_MatchType.DataGrid.DataSource is IList<UIMatchType> items)
		{
			int index = items.ToList().FindIndex(m => m.MatchType == address.MatchType);
			if (index >= 0)
				comboBox_MatchType.SelectedIndex = index;
		}

		if (configuration.CanRemove)
			dataSource.Remove(address);
		textAddress.Select();
	}

	private void textAddress_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Enter)
		{
			e.Handled = true;
			AddTypedAddress();
		}
	}

	private void textAddress_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
	{
		if (e.KeyCode == Keys.Enter)
			e.IsInputKey = true;
	}

	private void stripButton_ActionButton_Click(object sender, EventArgs e)
	{
		// Shown as a dialog the window just closes with OK; the derived windows shown modeless
		// handle the button themselves.
		if (Modal)
			DialogResult = DialogResult.OK;
	}

	/// <summary>
	/// Adds the addresses of a text file, one sieve address a line.
	/// </summary>
	private void stripButton_Import_Click(object sender, EventArgs e)
	{
		using var dialog = new OpenFileDialog { Filter = "Text (*.txt)|*.txt|*.*|*.*" };
		if (dialog.ShowDialog(this) != DialogResult.OK)
			return;

		foreach (string line in File.ReadAllLines(dialog.FileName))
		{
			if (string.IsNullOrWhiteSpace(line))
				continue;

			var entry = new AddressWithMatchType(line.Trim());
			if (!dataSource.Contains(entry) && dataSource.Count < configuration.MaxEntries)
				dataSource.Add(entry);
		}
	}

	/// <summary>
	/// Writes the listed addresses to a text file, one sieve address a line.
	/// </summary>
	private void stripButton_Export_Click(object sender, EventArgs e)
	{
		using var dialog = new SaveFileDialog { Filter = "Text (*.txt)|*.txt|*.*|*.*", DefaultExt = "txt" };
		if (dialog.ShowDialog(this) == DialogResult.OK)
			File.WriteAllLines(dialog.FileName, Addresses);
	}

	/// <summary>
	/// Runs before the base closing handling; derived windows save here and can cancel the close.
	/// </summary>
	protected virtual void OnFormClosingInternal(FormClosingEventArgs e)
	{
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		OnFormClosingInternal(e);
		base.OnFormClosing(e);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && !UIUtils.DesignMode)
			CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;

		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		labelEnterAddress = new RenriVel.Common.UI.Controls.LabelEx();
		textAddress = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
		comboBox_MatchType = new ComboBoxWithDataGrid();
		buttonAdd = new RenriVel.Common.UI.Controls.ControlButton();
		buttonRemove = new RenriVel.Common.UI.Controls.ControlButton();
		dataGridAddresses = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
		stripButton_Import = new ControlToolStripButton();
		stripButton_Export = new ControlToolStripButton();
		panel_Content.SuspendLayout();
		tableLayoutPanel1.SuspendLayout();
		SuspendLayout();
		//
		// stripButton_ActionButton
		//
		stripButton_ActionButton.Text = "OK";
		stripButton_ActionButton.Click += stripButton_ActionButton_Click;
		//
		// stripButton_Import / stripButton_Export
		//
		stripButton_Import.Name = "stripButton_Import";
		stripButton_Import.Text = "Import";
		stripButton_Import.Click += stripButton_Import_Click;
		stripButton_Export.Name = "stripButton_Export";
		stripButton_Export.Text = "Export";
		stripButton_Export.Click += stripButton_Export_Click;
		toolStrip_Center.Items.Add(stripButton_Import);
		toolStrip_Center.Items.Add(stripButton_Export);
		//
		// labelEnterAddress
		//
		labelEnterAddress.Name = "labelEnterAddress";
		labelEnterAddress.AutoSize = true;
		labelEnterAddress.Text = "Address:";
		//
		// textAddress
		//
		textAddress.Name = "textAddress";
		textAddress.Dock = DockStyle.Fill;
		textAddress.KeyDown += textAddress_KeyDown;
		textAddress.PreviewKeyDown += textAddress_PreviewKeyDown;
		//
		// comboBox_MatchType
		//
		comboBox_MatchType.Name = "comboBox_MatchType";
		comboBox_MatchType.Dock = DockStyle.Fill;
		//
		// buttonAdd / buttonRemove
		//
		buttonAdd.Name = "buttonAdd";
		buttonAdd.Text = "Add";
		buttonAdd.Click += buttonAdd_Click;
		buttonRemove.Name = "buttonRemove";
		buttonRemove.Text = "Remove";
		buttonRemove.Click += buttonRemove_Click;
		//
		// dataGridAddresses
		//
		dataGridAddresses.Name = "dataGridAddresses";
		dataGridAddresses.AutomaticallyResizeColumnsToFit = true;
		dataGridAddresses.BorderStyle = BorderStyle.FixedSingle;
		dataGridAddresses.FullRowSelect = true;
		dataGridAddresses.ShowColumnHeader = false;
		dataGridAddresses.Dock = DockStyle.Fill;
		dataGridAddresses.CellDoubleClicked += dataGridAddresses_CellDoubleClicked;
		//
		// tableLayoutPanel1
		//
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		tableLayoutPanel1.Dock = DockStyle.Fill;
		tableLayoutPanel1.ColumnCount = 3;
		tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
		tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
		tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
		tableLayoutPanel1.RowCount = 4;
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
		tableLayoutPanel1.Controls.Add(labelEnterAddress, 0, 0);
		tableLayoutPanel1.Controls.Add(textAddress, 0, 1);
		tableLayoutPanel1.Controls.Add(comboBox_MatchType, 1, 1);
		tableLayoutPanel1.Controls.Add(buttonAdd, 2, 1);
		tableLayoutPanel1.Controls.Add(dataGridAddresses, 0, 2);
		tableLayoutPanel1.SetColumnSpan(dataGridAddresses, 2);
		tableLayoutPanel1.SetRowSpan(dataGridAddresses, 2);
		tableLayoutPanel1.Controls.Add(buttonRemove, 2, 2);
		//
		// panel_Content
		//
		panel_Content.Controls.Add(tableLayoutPanel1);
		//
		// wizardRuleFormAddressSelector
		//
		AcceptButton = stripButton_ActionButton;
		ClientSize = new System.Drawing.Size(520, 420);
		MinimumSize = new System.Drawing.Size(420, 300);
		Name = "wizardRuleFormAddressSelector";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		tableLayoutPanel1.ResumeLayout(false);
		tableLayoutPanel1.PerformLayout();
		panel_Content.ResumeLayout(false);
		ResumeLayout(false);
	}
}
