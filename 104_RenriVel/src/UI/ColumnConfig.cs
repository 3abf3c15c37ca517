/*
 * Holds a list view's column layout (column names with widths) and up to two sort columns with
 * their sort orders, and moves it to and from storage. A layout is read from a folder's property
 * dictionary or from application settings, under keys made of "columns_", the kind, an optional
 * "multiline_" part and a suffix such as ColumnNames or SortOrders. Anything not found is taken
 * from a default config. Saving writes the same keys as semicolon-joined strings, so the matching
 * constructor reads them back. Static Copy moves prefixed keys between folders, and FromFolder
 * scans a folder's keys for a stored layout of a wanted kind.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Protocols;

namespace RenriVel.UI
{
	public class ColumnConfig
	{
		/// <summary>
		/// Constructors assign this field directly, so the sort-column repair in the Columns setter
		/// runs only when Columns is set later.
		/// </summary>
		private ColumnItem[] columns;
		/// <summary>
		/// Fallback sort column names used by the Columns setter; slot 0 is for the primary and
		/// slot 1 for the secondary sort column.
		/// </summary>
		private string[] defaultSortColumns;

		public bool Multiline { get; private set; }
		public ColumnConfigKind Kind { get; private set; }

		public ColumnItem[] Columns
		{
			get => columns;
			// Keeps the sort state valid for the new columns: a sort column that no longer names a
			// column is replaced. Example: with columns Name and Size, primary "Date" and defaults
			// ["Size","Name"], the primary becomes Size, and a missing secondary becomes Name.
			set
			{
				columns = value;
				// With no columns both slots are reset; the checks below then leave the primary
				// and secondary as empty strings.
				if (columns.Length == 0)
					SortColumns = new[] { string.Empty, string.Empty };

				var columnNames = columns.Select(c => c.Name).ToList();
				if (!columnNames.Contains(PrimarySortColumn))
				{
					if (defaultSortColumns is { Length: > 0 } && columnNames.Contains(defaultSortColumns[0]))
						PrimarySortColumn = defaultSortColumns[0];
					else
						PrimarySortColumn = columns.Length > 0 ? columns[0].Name : string.Empty;
				}

				if (!columnNames.Contains(SecondarySortColumn))
				{
					if (defaultSortColumns is { Length: > 1 } && columnNames.Contains(defaultSortColumns[1]))
						SecondarySortColumn = defaultSortColumns[1];
					else
						SecondarySortColumn = PrimarySortColumn;
				}
			}
		}

		/// <summary>
		/// Slot 0 holds the primary and slot 1 the secondary; the arrays may be shorter than two.
		/// The setters below write into the existing array, so a config sharing the same array sees
		/// the change.
		/// </summary>
		public string[] SortColumns { get; set; }
		public SortOrder[] SortOrders { get; set; }

		/// <summary>
		/// Reads as empty when there are no sort columns; setting it on an empty array creates a
		/// one-element array.
		/// </summary>
		public string PrimarySortColumn
		{
			get => SortColumns.Length != 0 ? SortColumns[0] : string.Empty;
			set
			{
				if (SortColumns.Length != 0)
					SortColumns[0] = value;
				else
					SortColumns = new[] { value };
			}
		}

		public SortOrder PrimarySortOrder
		{
			get => SortOrders.Length != 0 ? SortOrders[0] : SortOrder.None;
			set
			{
				if (SortOrders.Length != 0)
					SortOrders[0] = value;
				else
					SortOrders = new[] { value };
			}
		}

		/// <summary>
		/// Setting it on a short array replaces the array with [primary, value]; e.g. ["Date"] set
		/// to "Size" becomes ["Date","Size"].
		/// </summary>
		public string SecondarySortColumn
		{
			get => SortColumns.Length > 1 ? SortColumns[1] : string.Empty;
			set
			{
				if (SortColumns.Length > 1)
					SortColumns[1] = value;
				else
					SortColumns = new[] { PrimarySortColumn, value };
			}
		}

		public SortOrder SecondarySortOrder
		{
			get => SortOrders.Length > 1 ? SortOrders[1] : SortOrder.None;
			set
			{
				if (SortOrders.Length > 1)
					SortOrders[1] = value;
				else
					SortOrders = new[] { PrimarySortOrder, value };
			}
		}

		/// <summary>
		/// Sort state comes from the plural SortOrders/SortColumns keys if both exist, else from
		/// the singular SortOrder/SortColumn keys padded from the default, else from the default.
		/// Columns come from the ColumnNames/ColumnWidths keys if both exist, else from a copy of
		/// the default's columns.
		/// </summary>
		public ColumnConfig(ColumnConfig defaultConfig, Folder folder)
		{
			defaultSortColumns = defaultConfig.SortColumns;
			this.Multiline = defaultConfig.Multiline;

			var columnsPrefix = CreatePrefix(defaultConfig.Kind, this.Multiline);

			if (folder != null)
			{
				if (folder.dataObject.Properties.TryGetValue($"{columnsPrefix}SortOrders", out var sortOrdersObj) &&
					folder.dataObject.Properties.TryGetValue($"{columnsPrefix}SortColumns", out var sortColumnsObj))
				{
					SortOrders = parseSortOrders(sortOrdersObj);
					// A stored null yields an empty column list.
					SortColumns = ((string)sortColumnsObj)?.Split(';') ?? Array.Empty<string>();
				}
				else
				{
					if (folder.dataObject.Properties.TryGetValue($"{columnsPrefix}SortOrder", out var sortOrderObj) &&
						folder.dataObject.Properties.TryGetValue($"{columnsPrefix}SortColumn", out var sortColumnObj))
					{
						// Padding starts at the stored count, so stored values are kept and only
						// the missing tail comes from the default. Example: stored "Date" with
						// default columns ["Name","Size"] gives ["Date","Size"].
						var order = new List<SortOrder>(parseSortOrders(sortOrderObj));
						var column = new List<string>(((string)sortColumnObj)?.Split(';') ?? Array.Empty<string>());

						for (var i = order.Count; i < defaultConfig.SortOrders.Length; i++)
							order.Add(defaultConfig.SortOrders[i]);

						for (var i = column.Count; i < defaultConfig.SortColumns.Length; i++)
							column.Add(defaultConfig.SortColumns[i]);

						SortOrders = order.ToArray();
						SortColumns = column.ToArray();
					}
					else
					{
						SortColumns = defaultConfig.SortColumns;
						SortOrders = defaultConfig.SortOrders;
					}
				}
			}
			else
			{
				SortColumns = defaultConfig.SortColumns;
				SortOrders = defaultConfig.SortOrders;
			}

			// Without both keys the default's columns are cloned, a shallow array copy, so
			// replacing items here leaves the default's array unchanged.
			if (folder != null && folder.dataObject.Properties.TryGetValue($"{columnsPrefix}ColumnNames", out string columnNames) &&
				folder.dataObject.Properties.TryGetValue($"{columnsPrefix}ColumnWidths", out string columnWidths))
			{
				var columnNamesArr = columnNames.Split(';');
				// A width that is not a number becomes 0 instead of failing.
				var columnWidthsArr = columnWidths.AsSpan().Split(';', (s, _, _) =>
				{
					return int.TryParse(s, out var value) ? value : 0;
				});

				// If the counts differ, the extra names or widths are dropped: names "A;B;C" with
				// widths "100;200" give two columns.
				this.columns = new ColumnItem[Math.Min(columnNamesArr.Length, columnWidthsArr.Length)];
				for (var i = 0; i < Columns.Length; i++)
					this.columns[i] = new(columnNamesArr[i], columnWidthsArr[i]);
			}
			else
				this.columns = (ColumnItem[])defaultConfig.Columns.Clone();

			this.Kind = defaultConfig.Kind;
		}

		/// <summary>
		/// Does the same steps as the folder constructor against settings. The key prefix is the
		/// caller's prefix followed by the same "columns_" kind part, matching SaveToSettings.
		/// </summary>
		public ColumnConfig(ColumnConfig defaultConfig, Settings.Settings settings, string columnsPropertyPrefix)
		{
			defaultSortColumns = defaultConfig.SortColumns;
			this.Multiline = defaultConfig.Multiline;

			var columnsPrefix = $"{columnsPropertyPrefix}columns_{defaultConfig.Kind}_";
			if (Multiline)
				columnsPrefix += "multiline_";

			if (settings.TryGetDynamicKeyValueUnsafe(columnsPrefix + "SortOrders", out var sortOrdersObj) &&
				settings.TryGetDynamicKeyStringValue(columnsPrefix + "SortColumns", out var sortColumnsStr, false))
			{
				this.SortOrders = parseSortOrders(sortOrdersObj);
				this.SortColumns = sortColumnsStr.Split(';');
			}
			else if (settings.TryGetDynamicKeyValueUnsafe(columnsPrefix + "SortOrder", out var sortOrderObj) &&
				settings.TryGetDynamicKeyStringValue(columnsPrefix + "SortColumn", out var sortColumnStr, false))
			{
				var order = new List<SortOrder>(parseSortOrders(sortOrderObj));
				var column = new List<string>(sortColumnStr.Split(';'));

				for (var i = order.Count; i < defaultConfig.SortOrders.Length; i++)
					order.Add(defaultConfig.SortOrders[i]);

				for (var i = column.Count; i < defaultConfig.SortColumns.Length; i++)
					column.Add(defaultConfig.SortColumns[i]);

				SortOrders = order.ToArray();
				SortColumns = column.ToArray();
			}
			else
			{
				SortColumns = defaultConfig.SortColumns;
				SortOrders = defaultConfig.SortOrders;
			}

			if (settings.TryGetDynamicKeyStringValue(columnsPrefix + "ColumnNames", out var propColumnNames, false) &&
				settings.TryGetDynamicKeyStringValue(columnsPrefix + "ColumnWidths", out var columnWidthsStr, false))
			{
				var columnNames = propColumnNames.Split(';');
				// Here int.Parse throws on a width that is not a number, where the folder
				// constructor would use 0.
				var columnWidths = columnWidthsStr.AsSpan().Split(';', (s, _, _) =>
				{
					return int.Parse(s.ToString());
				});

				this.columns = new ColumnItem[Math.Min(columnNames.Length, columnWidths.Length)];
				for (var i = 0; i < Columns.Length; i++)
					this.columns[i] = new(columnNames[i], columnWidths[i]);
			}
			else
				this.columns = (ColumnItem[])defaultConfig.Columns.Clone();

			this.Kind = defaultConfig.Kind;
		}

		public ColumnConfig(ColumnConfigKind kind, ColumnItem[] columns, string sortColumn, SortOrder sortOrder, bool multiline)
			: this(kind, columns, new[] { sortColumn }, new[] { sortOrder }, multiline)
		{
		}

		/// <summary>
		/// The passed arrays are stored as they are, and the sort columns also become the fallback
		/// defaults.
		/// </summary>
		public ColumnConfig(ColumnConfigKind kind, ColumnItem[] columns, string[] sortColumns, SortOrder[] sortOrders, bool multiline)
		{
			this.columns = columns;
			this.Kind = kind;
			this.SortColumns = sortColumns;
			this.SortOrders = sortOrders;
			this.Multiline = multiline;
			defaultSortColumns = sortColumns;
		}

		/// <summary>
		/// Writes only the plural keys, which the constructors read first. Only a folder with a
		/// nonzero Oid is written through FolderRepository; for others only the in-memory
		/// properties change before UpdatedProperties is called.
		/// </summary>
		public void SaveToFolder(Folder folder)
		{
			var columnsPrefix = CreatePrefix(this.Kind, this.Multiline);

			// Sort orders are stored by their integer values, which parseSortOrders reads back.
			folder.dataObject.Properties[columnsPrefix + "SortOrders"] = string.Join(";", this.SortOrders.Select(s => ((int)s).ToString()));
			folder.dataObject.Properties[columnsPrefix + "SortColumns"] = string.Join(";", this.SortColumns);

			folder.dataObject.Properties[columnsPrefix + "ColumnNames"] = string.Join(";", this.Columns.Select(c => c.Name));
			folder.dataObject.Properties[columnsPrefix + "ColumnWidths"] = string.Join(";", this.Columns.Select(c => c.Width.ToString()));

			if (folder.Oid != 0UL)
			{
				folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "properties");
			}

			folder.UpdatedProperties();
		}

		/// <summary>
		/// Writes the same four keys as SaveToFolder under the caller's prefix.
		/// </summary>
		public void SaveToSettings(Settings.Settings settings, string columnsPropertyPrefix)
		{
			var columnsPrefix = columnsPropertyPrefix + CreatePrefix(this.Kind, this.Multiline);

			settings.SetDynamicKeyStringValue(columnsPrefix + "SortOrders", string.Join(";", this.SortOrders.Select(s => ((int)s).ToString())));
			settings.SetDynamicKeyStringValue(columnsPrefix + "SortColumns", string.Join(";", this.SortColumns));

			settings.SetDynamicKeyStringValue(columnsPrefix + "ColumnNames", string.Join(";", this.Columns.Select(c => c.Name)));
			settings.SetDynamicKeyStringValue(columnsPrefix + "ColumnWidths", string.Join(";", this.Columns.Select(c => c.Width.ToString())));
		}

		/// <summary>
		/// Accepts a single long or a semicolon-separated string. Entries that do not parse as a
		/// long are skipped, so "1;x;2" yields two orders.
		/// </summary>
		private SortOrder[] parseSortOrders(object sortObj)
		{
			if (sortObj is long)
				return new SortOrder[] { (SortOrder)Convert.ToInt64(sortObj) };

			var str = sortObj.ToString() ?? string.Empty;
			var orders = new List<SortOrder>();
			str.AsSpan().SplitVoid(';', StringSplitOptions.None, (s, _, _) =>
			{
				if (long.TryParse(s, out long val))
					orders.Add((SortOrder)val);
			});
			return orders.ToArray();
		}

		/// <summary>
		/// Replaces the target's layout keys with the source's: all target keys under targetPrefix
		/// are removed, then each source key sourcePrefix+rest is added as targetPrefix+rest. The
		/// same folder with the same prefix is skipped, since removing would also delete the keys
		/// to be copied.
		/// </summary>
		private static void Copy(Folder sourceFolder, Folder targetFolder, string sourcePrefix, string targetPrefix, Settings.Settings settings)
		{
			if (sourceFolder == targetFolder && sourcePrefix == targetPrefix)
				return;

			var targetProps = targetFolder.dataObject.Properties;
			(from k in targetProps.Keys
			 where k.StartsWith(targetPrefix)
			 select k).ToList().ForEach(k => targetProps.Remove(k));

			foreach (var p in from p in sourceFolder.dataObject.Properties
							  where p.Key.StartsWith(sourcePrefix)
							  select p)
			{
				targetProps.Add(string.Concat(targetPrefix, p.Key.Substring(sourcePrefix.Length)), p.Value);
			}

			// A target without an Oid that has a string ColumnSettingsPrefix gets the copied keys
			// written to settings instead, each under that prefix.
			if (targetFolder.Oid != 0UL)
			{
				targetFolder.ItemRepositories.FolderRepository.ModifyItem(targetFolder.dataObject, "properties");
			}
			else if (targetFolder.dataObject.Properties.TryGetValue("ColumnSettingsPrefix", out var obj) &&
				obj is string columnSettingsPrefix &&
				settings != null)
			{
				foreach (var p in from p in targetFolder.dataObject.Properties
								  where p.Key.StartsWith(targetPrefix)
								  select p)
				{
					settings.SetDynamicKeyValueUnsafe(columnSettingsPrefix + p.Key, p.Value);
				}
			}

			targetFolder.UpdatedProperties();
		}

		public static void Copy(Folder sourceFolder, Folder targetFolder, Settings.Settings settings)
		{
			// The shared "columns_" prefix copies the layouts of every kind at once.
			Copy(sourceFolder, targetFolder, "columns_", "columns_", settings);
		}

		public static void Copy(Folder sourceFolder, Folder targetFolder, ColumnConfigKind sourceKind, ColumnConfigKind targetKind, Settings.Settings settings)
		{
			// Copies one kind's keys, renamed to the target kind.
			Copy(sourceFolder, targetFolder, "columns_" + sourceKind.ToString() + "_", "columns_" + targetKind.ToString() + "_", settings);
		}

		/// <summary>
		/// Example: multiline true gives "columns_" + kind + "_multiline_".
		/// </summary>
		private static string CreatePrefix(ColumnConfigKind kind, bool multiline)
		{
			var prefix = multiline ? "multiline_" : "";

			return "columns_" + kind.ToString() + "_" + prefix;
		}

		/// <summary>
		/// Creates a column configuration from the folder. It uses any properties from the folder that start with
		/// 'columns_' to find a stored column layout of a matching kind.
		/// </summary>
		/// <param name="preferredKinds">(optional) restrict the kinds of column layouts.</param>
		/// <param name="multiline">whether to look up only for a multi-line column layout, or a compact column layout without multi-line.</param>
		/// <param name="folder">the folder to search the column layout from.</param>
		public static ColumnConfig? FromFolder(ColumnConfigKind[]? preferredKinds, bool multiline, Folder? folder)
		{
			// Returns the layout for the first qualifying ColumnNames key in dictionary order. It
			// builds it from an empty default, so only stored values count. It returns null if
			// that layout has no columns, without trying further keys.
			foreach (var p in folder.dataObject.Properties)
			{
				if (p.Key.StartsWith("columns_", StringComparison.Ordinal))
				{
					if ((multiline && p.Key.EndsWith("multiline_ColumnNames", StringComparison.Ordinal)) || (!multiline && p.Key.EndsWith("ColumnNames", StringComparison.Ordinal)))
					{
						// columns_<prefix>ColumnNames

						var key = p.Key.AsSpan("columns_".Length);
						// The kind is the text between "columns_" and the next underscore; keys
						// without one are skipped.
						var second = key.IndexOf("_");

						if (second != -1 && Enum.TryParse<ColumnConfigKind>(key[0..second], out var kind))
						{
							if (preferredKinds == null || preferredKinds.Contains(kind))
							{
								var columnConfig = new ColumnConfig(new ColumnConfig(kind, [], string.Empty, default, multiline), folder);

								if (!columnConfig.Columns.Any())
									return null;

								return columnConfig;
							}
						}
					}
				}
			}

			return null;
		}
	}
}
