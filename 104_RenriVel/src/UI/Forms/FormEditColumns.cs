using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Column chooser of an item list: every column the list offers, ticked when shown, in display
	/// order. OK writes the ticked columns, in order, into the current column configuration; a
	/// column keeps its width, or takes its default one when newly shown. Default ticks the columns
	/// visible by default.
	/// </summary>
	public class FormEditColumns : ThemeForm
	{
		private readonly ColumnConfig currentConfig;
		private readonly ColumnConfig visibleByDefaultConfig;
		private readonly Func<ColumnItem, string> getCaption;
		private readonly CheckedListBox listColumns;

		public FormEditColumns(ColumnConfig currentConfig, ColumnConfig visibleByDefaultConfig, ColumnConfig allColumnsConfig, Func<ColumnItem, string> getCaption)
		{
			this.currentConfig = currentConfig;
			this.visibleByDefaultConfig = visibleByDefaultConfig;
			this.getCaption = getCaption;

			Text = Controls_base.ColumnsConfiguration;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(320, 360);

			listColumns = new CheckedListBox { Location = new Point(12, 12), Size = new Size(220, 336), CheckOnClick = true, IntegralHeight = false };
			var buttonUp = new Button { Text = "\u25B2", Location = new Point(240, 12), Size = new Size(68, 27) };
			var buttonDown = new Button { Text = "\u25BC", Location = new Point(240, 45), Size = new Size(68, 27) };
			var buttonDefault = new Button { Text = Controls_base.Default, Location = new Point(240, 88), Size = new Size(68, 27) };
			var buttonOk = new Button { Text = Controls_base.Ok, Location = new Point(240, 288), Size = new Size(68, 27), DialogResult = DialogResult.OK };
			var buttonCancel = new Button { Text = Controls_base.Cancel, Location = new Point(240, 321), Size = new Size(68, 27), DialogResult = DialogResult.Cancel };
			buttonUp.Click += (s, e) => moveSelected(-1);
			buttonDown.Click += (s, e) => moveSelected(1);
			buttonDefault.Click += (s, e) => fill(visibleByDefaultConfig.Columns, allColumnsConfig.Columns);
			buttonOk.Click += (s, e) => save(allColumnsConfig.Columns);
			Controls.AddRange(new Control[] { listColumns, buttonUp, buttonDown, buttonDefault, buttonOk, buttonCancel });
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;

			fill(currentConfig.Columns, allColumnsConfig.Columns);
		}

		/// <summary>
		/// Lists the shown columns first, ticked and in their order, then the other columns unticked.
		/// </summary>
		private void fill(ColumnItem[] shown, ColumnItem[] all)
		{
			listColumns.Items.Clear();
			foreach (var column in shown)
				listColumns.Items.Add(new Entry(column, getCaption(column)), true);
			foreach (var column in all.Where(c => !shown.Any(s => s.Name == c.Name)))
				listColumns.Items.Add(new Entry(column, getCaption(column)), false);
		}

		private void moveSelected(int offset)
		{
			int index = listColumns.SelectedIndex;
			int target = index + offset;
			if (index < 0 || target < 0 || target >= listColumns.Items.Count)
				return;

			object item = listColumns.Items[index];
			bool isChecked = listColumns.GetItemChecked(index);
			listColumns.Items.RemoveAt(index);
			listColumns.Items.Insert(target, item);
			listColumns.SetItemChecked(target, isChecked);
			listColumns.SelectedIndex = target;
		}

		private void save(ColumnItem[] all)
		{
			var columns = new List<ColumnItem>();
			foreach (Entry entry in listColumns.CheckedItems)
			{
				// A column already shown keeps its width; a newly shown one takes its default width.
				var existing = currentConfig.Columns.FirstOrDefault(c => c.Name == entry.Column.Name)
					?? visibleByDefaultConfig.Columns.FirstOrDefault(c => c.Name == entry.Column.Name)
					?? all.First(c => c.Name == entry.Column.Name);
				columns.Add(existing);
			}

			currentConfig.Columns = columns.ToArray();
		}

		private sealed class Entry
		{
			public Entry(ColumnItem column, string caption)
			{
				Column = column;
				Caption = string.IsNullOrEmpty(caption) ? column.Name : caption;
			}

			public ColumnItem Column { get; }

			public string Caption { get; }

			public override string ToString() => Caption;
		}
	}
}
