/*
 * Edits a search query as a stack of rows and converts between those rows and query text through
 * QueryTextConverter. Each row is an InputControlSet holding a key combo box that picks the
 * condition, a value control whose kind follows the condition's ValueType, and a delete button;
 * row i of activeControlSets sits in table row i. Setting QueryText tokenizes the text, matches
 * each key/values pair to an unused row or adds one, and fills the value controls. Reading
 * QueryText joins the per-row QueryCache strings, which are rebuilt whenever a value control
 * changes. BeginUpdate/EndUpdate nest through a counter and hold back QueryChanged and
 * PreferredHeightChanged until the outermost EndUpdate.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.DateTimePicker;
using DateTimePicker = RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker;
using RenriVel.Mail;
using RenriVel.Resources.Storage.Application;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.Forms;
using RenriVel.UI.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Its preferred size stacks the row table above the add-rule panel; rows are created, replaced
	/// and disposed here at run time, not by the designer.
	/// </summary>
	public class ControlAdvancedSearchComposer : PreferredSizeControl
	{
		private ItemType searchItemType;
		/// <summary>
		/// Null means stale: the QueryText getter rebuilds it with buildQuery, and every edit
		/// handler sets it back to null.
		/// </summary>
		private string cachedQuery;
		/// <summary>
		/// List order must equal table row order, because removeRow uses a control's table row as
		/// the index into this list.
		/// </summary>
		private List<InputControlSet> activeControlSets;
		/// <summary>
		/// Conditions valid for SearchItemType, with the text condition forced in; it feeds both
		/// the key combo boxes and the add-rule drop-down.
		/// </summary>
		private List<IComposedConditionItem> availableConditions;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; while above zero, QueryChanged and
		/// PreferredHeightChanged are held back.
		/// </summary>
		private int updating;
		/// <summary>
		/// Set when QueryChanged was held back during an update, so the outermost EndUpdate raises
		/// it once.
		/// </summary>
		private bool updated;
		/// <summary>
		/// True while the QueryText setter loads text, so control events neither mark rows Edited
		/// nor rebuild caches from the controls.
		/// </summary>
		private bool loading;
		/// <summary>
		/// Set in OnLoad; scalePaddingsAndMargins scales new controls only once this is true.
		/// </summary>
		private bool controlLoaded;
		/// <summary>
		/// Row count seen by the outermost BeginUpdate; EndUpdate compares against it to decide
		/// whether the height changed.
		/// </summary>
		private int rowsBeforeUpdate;

		private IContainer components = null;
		private TableLayoutPanelEx tableMainLayout;
		private ControlToolStrip.ControlToolStripButton toolButtonAddRule;
		private Panel panelAddRule;
		private ErrorProvider errorProvider;
		private ToolTip toolTip;
		private ScrollPanel panelMain;


		public event EventHandler PreferredHeightChanged;

		/// <summary>
		/// clearItems must run after InitializeComponent because it works on tableMainLayout and
		/// the tool button.
		/// </summary>
		public ControlAdvancedSearchComposer()
		{
			activeControlSets = new List<InputControlSet>();
			availableConditions = new List<IComposedConditionItem>();
			updating = 0;
			updated = false;
			InitializeComponent();
			clearItems();
			toolButtonAddRule.ImageList = RenriVel.UI.MultiResImageResources.Add;
		}
		public ItemType SearchItemType
		{
			get
			{
				return searchItemType;
			}
			set
			{
				if (searchItemType != value)
				{
					searchItemType = value;
					searchItemTypeChanged();
				}
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string QueryText
		{
			get
			{
				if (cachedQuery == null)
				{
					cachedQuery = buildQuery();
				}
				return cachedQuery;
			}
			// The text given is stored as the cache as-is, so the getter returns it unchanged
			// until the next edit clears the cache; loading is raised around loadQuery so control
			// events during the load are not treated as user edits.
			set
			{
				cachedQuery = value;
				loading = true;
				loadQuery(cachedQuery);
				loading = false;
			}
		}
		public event EventHandler QueryChanged;
		/// <summary>
		/// Inside an update batch it only records that a change happened; the outermost EndUpdate
		/// raises it once and this call clears the flag.
		/// </summary>
		protected void OnQueryChanged(EventArgs e)
		{
			if (updating == 0)
			{
				updated = false;
				if (QueryChanged != null)
				{
					QueryChanged(this, e);
				}
			}
			else
			{
				updated = true;
			}
		}
		/// <summary>
		/// Only the outermost call snapshots the row count and suspends layout; nested calls just
		/// deepen the counter. Example: loadQuery calls BeginUpdate (depth 1), then addRow calls it
		/// again (depth 2) and its EndUpdate returns to 1 without raising anything.
		/// </summary>
		public void BeginUpdate()
		{
			if (updating++ == 0)
			{
				rowsBeforeUpdate = activeControlSets.Count;
				tableMainLayout.SuspendLayout();
			}
		}
		/// <summary>
		/// Must pair with BeginUpdate. When depth returns to zero, layout resumes, a held-back
		/// QueryChanged is raised, and PreferredHeightChanged fires only if the row count differs,
		/// e.g. 2 rows before and 3 after.
		/// </summary>
		public void EndUpdate()
		{
			if (--updating == 0)
			{
				tableMainLayout.ResumeLayout();
				if (updated)
				{
					OnQueryChanged(new EventArgs());
				}
				if (rowsBeforeUpdate != activeControlSets.Count)
				{
					OnPreferredHeightChanged(new EventArgs());
				}
			}
		}

		/// <summary>
		/// Reuses a row with the same condition only when its value is empty; otherwise a new row
		/// is added.
		/// </summary>
		public void EnsureCondition(IComposedConditionItem condition, bool isDefault)
		{
			ensureCondition(condition, isDefault);
		}
		/// <summary>
		/// Matches with EqualsConditions rather than Equals. Rows are collected first and removed
		/// afterwards because removeRow changes activeControlSets, which would break the
		/// enumeration.
		/// </summary>
		public void RemoveCondition(IComposedConditionItem condition, bool emptyOnly)
		{
			List<InputControlSet> removeControlSets = new List<InputControlSet>();
			foreach (InputControlSet controlSet in activeControlSets)
			{
				if (controlSet.Condition.EqualsConditions(condition))
				{
					if (!emptyOnly || isEmptyValue(controlSet))
					{
						removeControlSets.Add(controlSet);
					}
				}
			}
			foreach (InputControlSet controlSet in removeControlSets)
			{
				removeRow(controlSet);
			}
		}

		/// <summary>
		/// Width is the wider of the two parts; height adds both plus an 8-pixel gap scaled to the
		/// DPI. Example at 100% scale: table 300×120 and panel 200×30 give 300×158.
		/// </summary>
		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			Size mainSize = tableMainLayout.GetPreferredSize(proposedSize);
			Size panelSize = panelAddRule.GetPreferredSize(proposedSize);
			return new Size(Math.Max(mainSize.Width, panelSize.Width), mainSize.Height + panelSize.Height + ScaleUtils.Scale(this, 8));
		}
		/// <summary>
		/// Controls created after this point get their padding and margins scaled.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			controlLoaded = true;
		}

		/// <summary>
		/// Adds a row for the first drop-down condition not already used by any row; if every
		/// condition is used, it adds the first one again; with an empty drop-down nothing happens.
		/// </summary>
		private void toolButtonAddRule_ButtonClicked(object sender, EventArgs e)
		{
			foreach (ToolStripItem item in toolButtonAddRule.DropDown.Items)
			{
				IComposedConditionItem condition = (IComposedConditionItem)item.Tag;
				bool conditionExists = false;
				foreach (InputControlSet controlSet in activeControlSets)
				{
					if (controlSet.Condition.Equals(condition))
					{
						conditionExists = true;
						break;
					}
				}
				if (!conditionExists)
				{
					addRow((IComposedConditionItem)item.Tag);
					return;
				}
			}
			foreach (ToolStripItem item in toolButtonAddRule.DropDown.Items)
			{
				addRow((IComposedConditionItem)item.Tag);
				return;
			}
		}
		/// <summary>
		/// Each menu item's Tag holds its condition (set in reloadAddButtonItems); duplicates of an
		/// existing row are allowed here.
		/// </summary>
		private void DropDownContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			addRow((IComposedConditionItem)e.ClickedItem.Tag);
		}
		/// <summary>
		/// Handles a change of a row's key. The table row is read before any control is moved. A
		/// different ValueType needs a different value control, so the new one is put in the same
		/// row spanning columns 1-2, the old one is detached and then disposed, and the new one is
		/// themed and tagged with the row so its events find it. The same ValueType keeps the
		/// control and only updates the suggestion button. A null selection removes the row.
		/// </summary>
		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			cachedQuery = null;
			ComboBoxWithDataGrid comboBox = (ComboBoxWithDataGrid)sender;
			InputControlSet controlSet = (InputControlSet)comboBox.Tag;
			if (!loading)
			{
				controlSet.Edited = true;
			}
			tableMainLayout.SuspendLayout();
			int cpRow = tableMainLayout.GetRow(controlSet.KeyControl);
			IComposedConditionItem condition = comboBox.SelectedItem as IComposedConditionItem;
			if (condition != null)
			{
				if (condition.ValueType != controlSet.Condition.ValueType)
				{
					Control valueControl = createValueControl(condition);
					tableMainLayout.Controls.Remove(controlSet.ValueControl);
					tableMainLayout.Controls.Add(valueControl, 1, cpRow);
					tableMainLayout.SetColumnSpan(valueControl, 2);
					disposeValueControl(controlSet.Condition, controlSet.ValueControl);
					controlSet.ValueControl = valueControl;
					setThemeForControl(valueControl);
					setTagRecursive(valueControl, controlSet);
				}
				else
				{
					updateValueSuggestion(condition, controlSet.ValueControl);
				}
				controlSet.Condition = condition;
				refreshSubquery(controlSet);
				toolTip.SetToolTip(controlSet.KeyControl, condition.ToString());
			}
			else
			{
				removeRow(controlSet);
			}
			tableMainLayout.ResumeLayout();
			refreshAddButtonEnable();
			OnQueryChanged(new EventArgs());
		}
		/// <summary>
		/// The delete button's Tag is the row's InputControlSet, set in addRow.
		/// </summary>
		private void button_Click(object sender, EventArgs e)
		{
			Control button = (Control)sender;
			cachedQuery = null;
			removeRow((InputControlSet)button.Tag);
			OnQueryChanged(new EventArgs());
		}
		/// <summary>
		/// Every value control and all of its children carry the row in Tag (setTagRecursive), so
		/// events from an inner text box also resolve to the row.
		/// </summary>
		private void control_ValueChanged(object sender, EventArgs e)
		{
			cachedQuery = null;
			InputControlSet controlSet = (InputControlSet)((Control)sender).Tag;
			refreshSubquery(controlSet);
		}
		/// <summary>
		/// Outside a load it rebuilds the row's cache; a conversion error leaves a null cache plus
		/// a message, which later makes buildQuery throw. During a load the cache is left as
		/// loadSubQuery set it.
		/// </summary>
		private void refreshSubquery(InputControlSet controlSet)
		{
			if (!loading)
			{
				controlSet.Edited = true;
				try
				{
					controlSet.QueryCache = buildSubQuery(controlSet);
					controlSet.ErrorMessage = null;
				}
				catch (QueryTextConverter.QueryConversionException ex)
				{
					controlSet.QueryCache = null;
					controlSet.ErrorMessage = ex.Message;
				}
			}

			// With an error the value control spans only column 1, leaving column 2 free for the
			// error icon; without one it spans both. The update is skipped when the message has
			// not changed.
			if (controlSet.ErrorMessage != errorProvider.GetError(controlSet.ValueControl))
			{
				errorProvider.SetIconPadding(controlSet.ValueControl, 2);
				errorProvider.SetError(controlSet.ValueControl, controlSet.ErrorMessage);
				tableMainLayout.SetColumnSpan(controlSet.ValueControl, controlSet.ErrorMessage == null ? 2 : 1);
			}
			OnQueryChanged(new EventArgs());
		}
		/// <summary>
		/// Held back during updates; EndUpdate raises it instead when the row count changed.
		/// </summary>
		protected void OnPreferredHeightChanged(EventArgs e)
		{
			if (updating == 0 && PreferredHeightChanged != null)
			{
				PreferredHeightChanged(this, e);
			}
		}
		/// <summary>
		/// QueryText = null clears the values of the existing rows. Available conditions must be
		/// reloaded before the default rows are ensured, because createKeyControl fills each key
		/// combo box from availableConditions, and the drop-down is rebuilt from the same list.
		/// </summary>
		private void searchItemTypeChanged()
		{
			QueryText = null;
			reloadAvailableItems();
			reloadDefaultQueryFields();
			reloadAddButtonItems();
		}
		/// <summary>
		/// An empty key array selects the default, key-less condition. Mail gets four rows, Event
		/// and Task three, Contact two, and other item types none. isDefault marks these rows
		/// Edited, so loadQuery clears them instead of removing them.
		/// </summary>
		private void reloadDefaultQueryFields()
		{
			switch (SearchItemType)
			{
				case ItemType.Mail:
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[0], SearchItemType), true);
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[] { "read" }, SearchItemType), true);
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[] { "flag" }, SearchItemType), true);
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[] { "tag" }, SearchItemType), true);
					break;
				case ItemType.Event:
				case ItemType.Task:
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[0], SearchItemType), true);
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[] { "flag" }, SearchItemType), true);
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[] { "tag" }, SearchItemType), true);
					break;
				case ItemType.Contact:
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[0], SearchItemType), true);
					ensureCondition(QueryTextConverter.GetComposedConditionByKey(new string[] { "tag" }, SearchItemType), true);
					break;
			}
		}
		/// <summary>
		/// The whole load runs in one update batch, so listeners see at most one QueryChanged; the
		/// early return for empty text still reaches EndUpdate through finally.
		/// </summary>
		private void loadQuery(string queryText)
		{
			try
			{
				BeginUpdate();

				// Empty or null text clears values but keeps every row.
				if (string.IsNullOrEmpty(queryText))
				{
					clearAllValues();
					return;
				}

				// Each key/values pair takes the first unused row with an equal condition, so two
				// pairs with the same key fill two separate rows; when none is left a new row is
				// added.
				List<InputControlSet> unusedControlSets = new List<InputControlSet>(activeControlSets);
				foreach (QueryTextConverter.ConditionKeysValuesPair conditionKeysValues in QueryTextConverter.TokensToKeysValuesPairs(QueryTextConverter.TokenizeSearch(queryText)))
				{
					IComposedConditionItem condition = QueryTextConverter.GetComposedConditionByKey(conditionKeysValues.Keys, SearchItemType);
					InputControlSet controlSetWithCondition = null;
					foreach (InputControlSet controlSet in unusedControlSets)
					{
						if (controlSet.Condition.Equals(condition))
						{
							controlSetWithCondition = controlSet;
							break;
						}
					}
					if (controlSetWithCondition != null)
					{
						unusedControlSets.Remove(controlSetWithCondition);
					}
					else
					{
						controlSetWithCondition = addRow(condition);
					}
					loadSubQuery(controlSetWithCondition, conditionKeysValues.Values);
				}

				// Remove all other rows
				foreach (InputControlSet controlSet in unusedControlSets)
				{
					// Leftover rows the user edited, or default rows, are kept but emptied; all
					// other leftovers are removed.
					if (controlSet.Edited)
					{
						clearSubQuery(controlSet);
					}
					else
					{
						removeRow(controlSet);
					}
				}
			}
			finally
			{
				EndUpdate();
			}
		}
		/// <summary>
		/// Parses the row's tokens back into a query object and copies its value into the row's
		/// control. The ErrorMessage is cleared before filling, and when no cache exists after
		/// filling, one is built from the controls.
		/// </summary>
		private void loadSubQuery(InputControlSet controlSet, IEnumerable<Token> tokens)
		{
			QueryCondition composedSubQuery = QueryTextConverter.TokensToSubQuery(controlSet.Condition, tokens);
			QueryCondition subQuery;
			// A TimeRangeQuery keeps its date query at Conditions[0].Conditions[0].Conditions[1];
			// for any other BooleanQuery the first condition is taken.
			if (composedSubQuery is TimeRangeQuery)
			{
				subQuery = ((BooleanQuery)((BooleanQuery)((TimeRangeQuery)composedSubQuery).Conditions[0]).Conditions[0]).Conditions[1];
			}
			else if (composedSubQuery is BooleanQuery)
			{
				subQuery = ((BooleanQuery)composedSubQuery).Conditions[0];
			}
			else
			{
				subQuery = composedSubQuery;
			}
			IComposedConditionItem condition = controlSet.Condition;

			// Load query to controls
			controlSet.ErrorMessage = null;
			switch (condition.ValueType)
			{
				case ConditionValueType.Text:
					ControlTextBox txtTextBox = (ControlTextBox)controlSet.ValueControl.Controls[1];
					// Text rows take their text straight from the tokens, and that text also
					// becomes the cache.
					controlSet.QueryCache = txtTextBox.Text = QueryTextConverter.TokensToString(tokens);
					break;
				case ConditionValueType.Flag:
					ComboBoxWithDataGrid cboFlag = (ComboBoxWithDataGrid)controlSet.ValueControl;
					// Flag combo indices are 0 blank, 1 yes, 2 no; a NotQuery selects 2, anything
					// else 1.
					cboFlag.SelectedIndex = subQuery is NotQuery ? 2 : 1;
					break;
				case ConditionValueType.Category:
					ComboBoxCategory cboCategory = (ComboBoxCategory)controlSet.ValueControl;
					cboCategory.VisibleSelectedItems.Clear();
					// A NoCategoryQuery becomes a null selected item, which buildSubQuery turns
					// back into Categories_base.NoTag.
					if (subQuery is NoCategoryQuery)
					{
						cboCategory.VisibleSelectedItems.Add(null);
						cboCategory.Invalidate();
					}
					else
					{
						ListQuery<string> listQueryCategory = (ListQuery<string>)(CategoryNameQuery)subQuery;
						foreach (string item in listQueryCategory.Values)
						{
							cboCategory.VisibleSelectedItems.Add(item);
						}
						cboCategory.Invalidate();
					}
					break;
				case ConditionValueType.Importance:
					FlowLayoutPanel pnlImportance = (FlowLayoutPanel)controlSet.ValueControl;
					ListQuery<ulong> listQueryImportance = (ListQuery<ulong>)(ImportanceQuery)subQuery;
					// The checkbox at position i is checked when i appears among the query's
					// values, e.g. values {2} check only the third box.
					List<string> validImportanceValues = new List<string>(listQueryImportance.Values.Select(ii => ii.ToString()));
					int importanceIndex = 0;
					foreach (ControlCheckBox checkbox in pnlImportance.Controls)
					{
						checkbox.Checked = validImportanceValues.Contains((importanceIndex++).ToString());
					}
					break;
				case ConditionValueType.Size:
					ComboBoxWithDataGrid cmbSize = (ComboBoxWithDataGrid)controlSet.ValueControl;
					cmbSize.Text = QueryTextConverter.ComposeStringFromSizeSubquery(subQuery);
					break;
				case ConditionValueType.Date:
					DateTimePicker dtpDate = (DateTimePicker)controlSet.ValueControl;
					DateTime? dt = null;
					DateQuery dtQuery;
					if ((dtQuery = (subQuery as DateQuery)) != null)
					{
						// A Min at DateTime.MinValue, or one tick above it, means only an upper
						// bound was given, so Max is shown; otherwise Min is shown.
						if (dtQuery.Min == DateTime.MinValue || dtQuery.Min == DateTime.MinValue.AddTicks(1))
						{
							dt = dtQuery.Max;
						}
						else
						{
							dt = dtQuery.Min;
						}
					}

					// A query without a date cannot be shown in the picker, so loading fails.
					if (dt == null)
						throw new ArgumentException();
					// The value is shown in local time and clamped to the picker's
					// MinDate..MaxDate range.
					dt = dt.Value.ToLocalTime();
					if (dt < dtpDate.MinDate)
					{
						dtpDate.Value = dtpDate.MinDate;
					}
					else if (dt > dtpDate.MaxDate)
					{
						dtpDate.Value = dtpDate.MaxDate;
					}
					else
					{
						dtpDate.NullableValue = dt;
					}
					break;
				default:
					throw new NotImplementedException(string.Format("Control to query value type '{0}' is not implemented.", condition.ValueType));

			}
			if (controlSet.QueryCache == null)
			{
				controlSet.QueryCache = buildSubQuery(controlSet);
			}
		}

		/// <summary>
		/// Joins the cached subqueries of all rows with spaces, skipping rows whose cache is null
		/// (empty values). A row with an error aborts the build.
		/// </summary>
		private string buildQuery()
		{
			StringBuilder sb = new StringBuilder();
			foreach (InputControlSet controlSet in activeControlSets)
			{
				if (controlSet.ErrorMessage != null)
				{
					throw new InvalidSearchValueException("One or more values are in a wrong format.");
				}
				if (controlSet.QueryCache != null)
				{
					IComposedConditionItem condition = controlSet.Condition;

					if (sb.Length > 0)
					{
						sb.Append(" ");
					}

					// Only a default condition placed first goes without its key prefix; any later
					// row, default or not, is written as key:value, e.g. "foo" then "foo key:yes".
					if (!condition.IsDefault || sb.Length > 0)
					{
						QueryTextConverter.AppendConditionKey(sb, condition);
						sb.Append(':');
					}
					sb.Append(controlSet.QueryCache);
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// Returns null for an empty value, which makes buildQuery skip the row.
		/// </summary>
		private string buildSubQuery(InputControlSet controlSet)
		{
			if (isEmptyValue(controlSet))
				return null;

			List<string> subqueryConditionValues = new List<string>();

			IComposedConditionItem condition = controlSet.Condition;

			// The single-key text condition copies the raw text, colons included.
			if (condition.Keys.Count() == 1 &&
				condition.Keys.First() == "text"
				&& condition.ValueType == ConditionValueType.Text)
			{
				ControlTextBox txtTextBox = (ControlTextBox)controlSet.ValueControl.Controls[1];
				subqueryConditionValues.Add(txtTextBox.Text);
			}
			else
			{
				// Runs once per item of the composed condition, so a condition made of two items
				// with text "abc" yields "abc,abc".
				foreach (ConditionItem conditionItem in condition)
				{
					switch (condition.ValueType)
					{
						case ConditionValueType.Text:
							ControlTextBox txtTextBox = (ControlTextBox)controlSet.ValueControl.Controls[1];
							// Any other text row must not contain a colon; the exception is caught
							// by refreshSubquery and shown as a row error.
							if (txtTextBox.Text.Contains(':'))
								throw new QueryTextConverter.QueryConversionException("");
							subqueryConditionValues.Add(txtTextBox.Text);
							break;
						case ConditionValueType.Flag:
							ComboBoxWithDataGrid cboFlag = (ComboBoxWithDataGrid)controlSet.ValueControl;
							// Index 0 never gets here because isEmptyValue treats it as empty, so
							// anything but 1 means no.
							if (cboFlag.SelectedIndex == 1)
							{
								subqueryConditionValues.Add(QueryTextConverter.ValuesYes[0]);
							}
							else
							{
								subqueryConditionValues.Add(QueryTextConverter.ValuesNo[0]);
							}
							break;
						case ConditionValueType.Category:
							ComboBoxCategory cboCategory = (ComboBoxCategory)controlSet.ValueControl;
							// The null entry stands for the no-tag choice, loaded from a
							// NoCategoryQuery in loadSubQuery.
							if (cboCategory.AllSelectedItems.Contains(null))
							{
								subqueryConditionValues.Add(Categories_base.NoTag);
							}
							else
							{
								subqueryConditionValues.Add(QueryTextConverter.TokensToString(cboCategory.AllSelectedItems.Select(c => new Token(TokenType.QuotedValue, c, 0, null))));
							}
							break;
						case ConditionValueType.Importance:
							FlowLayoutPanel pnlImportance = (FlowLayoutPanel)controlSet.ValueControl;
							List<MailImportance> validImportanceValues = new List<MailImportance>();
							// The checkbox position is cast to MailImportance, matching the Low,
							// Normal, High order used in createValueControl.
							int importanceIndex = 0;
							foreach (ControlCheckBox checkbox in pnlImportance.Controls)
							{
								if (checkbox.Checked)
									validImportanceValues.Add((MailImportance)importanceIndex);
								importanceIndex++;
							}
							subqueryConditionValues.Add(QueryTextConverter.TokensToString(validImportanceValues.Select(ii => new Token(TokenType.QuotedValue, QueryTextConverter.ValuesImportance[(int)ii][0], 0, null))));
							break;
						case ConditionValueType.Size:
							ComboBoxWithDataGrid cbmSize = (ComboBoxWithDataGrid)controlSet.ValueControl;
							subqueryConditionValues.Add(cbmSize.Text);
							break;
						case ConditionValueType.Date:
							DateTimePicker dtpDate = (DateTimePicker)controlSet.ValueControl;

							DateTime date = dtpDate.Value;
							// A picker value with no kind is taken as local time before being
							// written, quoted, in the current culture's format.
							if (date.Kind == DateTimeKind.Unspecified)
							{
								date = DateTime.SpecifyKind(date, DateTimeKind.Local);
							}
							subqueryConditionValues.Add(string.Format("\"{0}\"", date.ToString()));
							break;
						default:
							throw new NotImplementedException(string.Format("Control to query value type '{0}' is not implemented.", condition.ValueType));

					}
				}
			}
			return string.Join(",", subqueryConditionValues);
		}
		/// <summary>
		/// The text condition is put first when GetApplicableConditions does not include it;
		/// Contains compares with Equals.
		/// </summary>
		private void reloadAvailableItems()
		{
			availableConditions.Clear();
			availableConditions.AddRange(QueryTextConverter.GetApplicableConditions(SearchItemType));
			IComposedConditionItem textCondition = QueryTextConverter.GetComposedConditionByKey(new string[] { "text" }, SearchItemType);
			if (!availableConditions.Contains(textCondition))
			{
				availableConditions.Insert(0, textCondition);
			}
		}
		private void reloadAddButtonItems()
		{
			// Each menu item's Tag stores its condition, which both add-rule click handlers read
			// back.
			toolButtonAddRule.DropDownItems.Clear();
			foreach (IComposedConditionItem condition in availableConditions)
			{
				toolButtonAddRule.DropDownItems.Add(new ToolStripMenuItem(condition.ToString()) { Tag = condition });
			}
			refreshAddButtonEnable();
		}
		private void refreshAddButtonEnable()
		{
			toolButtonAddRule.Enabled = toolButtonAddRule.DropDown != null && toolButtonAddRule.DropDownItems.Count > 0;
		}

		/// <summary>
		/// Only an existing row that is empty counts as a match; isDefault affects only a newly
		/// added row.
		/// </summary>
		private InputControlSet ensureCondition(IComposedConditionItem condition, bool isDefault)
		{
			foreach (InputControlSet controlSet in activeControlSets)
			{
				if (controlSet.Condition.Equals(condition) && isEmptyValue(controlSet.Condition, controlSet.ValueControl))
				{
					return controlSet;
				}
			}
			return addRow(condition, isDefault);
		}

		private InputControlSet addRow(IComposedConditionItem condition)
		{
			return addRow(condition, false);
		}
		/// <summary>
		/// The new row's table index is the list count before adding, keeping table row equal to
		/// list index. Key goes in column 0, the value spans columns 1-2 (column 2 is handed to the
		/// error icon when needed), and delete goes in column 3. The height event inside the batch
		/// is held back; the outermost EndUpdate raises it because the row count grew.
		/// </summary>
		private InputControlSet addRow(IComposedConditionItem condition, bool isDefault)
		{
			BeginUpdate();

			InputControlSet controlSet = new InputControlSet(condition,
				createKeyControl(condition),
				createValueControl(condition),
				createDeleteControl());
			// Default rows count as edited, so a later load clears them instead of removing them.
			if (isDefault)
			{
				controlSet.Edited = true;
			}
			controlSet.KeyControl.Tag = controlSet;
			setTagRecursive(controlSet.ValueControl, controlSet);
			controlSet.DeleteControl.Tag = controlSet;
			tableMainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableMainLayout.RowCount++;
			tableMainLayout.Controls.Add(controlSet.KeyControl, 0, activeControlSets.Count);
			tableMainLayout.Controls.Add(controlSet.ValueControl, 1, activeControlSets.Count);
			tableMainLayout.SetColumnSpan(controlSet.ValueControl, 2);
			tableMainLayout.Controls.Add(controlSet.DeleteControl, 3, activeControlSets.Count);
			activeControlSets.Add(controlSet);
			setThemeForControl(controlSet.ValueControl);
			setThemeForControl(controlSet.KeyControl);
			setThemeForControl(controlSet.DeleteControl);
			refreshAddButtonEnable();

			OnPreferredHeightChanged(new EventArgs());
			EndUpdate();

			return controlSet;
		}
		/// <summary>
		/// Applies the theme to the control and then, through setThemeForChildControl, to every
		/// nested child.
		/// </summary>
		private void setThemeForControl(Control control)
		{
			ThemeSetter.SetThemeForControl(control);
			setThemeForChildControl(control);
		}
		private void setThemeForChildControl(Control control)
		{
			foreach (Control child in control.Controls)
			{
				setThemeForControl(child);
			}
		}
		/// <summary>
		/// Detaches the row's three controls, uses the key control's table row as the list index,
		/// shifts every following row up by one, drops the last row style, and then disposes the
		/// detached controls.
		/// </summary>
		private void removeRow(InputControlSet controlSet)
		{
			BeginUpdate();

			tableMainLayout.Controls.Remove(controlSet.KeyControl);
			tableMainLayout.Controls.Remove(controlSet.ValueControl);
			tableMainLayout.Controls.Remove(controlSet.DeleteControl);

			int controlSetTableRow = tableMainLayout.GetRow(controlSet.KeyControl);
			activeControlSets.RemoveAt(controlSetTableRow);
			for (int i = controlSetTableRow; i < activeControlSets.Count; i++)
			{
				tableMainLayout.SetRow(activeControlSets[i].KeyControl, i);
				tableMainLayout.SetRow(activeControlSets[i].ValueControl, i);
				tableMainLayout.SetRow(activeControlSets[i].DeleteControl, i);
			}
			tableMainLayout.RowStyles.RemoveAt(activeControlSets.Count);
			tableMainLayout.RowCount--;
			disposeLabelControl(controlSet.KeyControl);
			disposeValueControl(controlSet.Condition, controlSet.ValueControl);
			disposeDeleteControl(controlSet.DeleteControl);

			EndUpdate();
			refreshAddButtonEnable();
			OnPreferredHeightChanged(new EventArgs());
			PerformLayout();
		}
		/// <summary>
		/// Empties the table and disposes every row; the constructor calls it to start from zero
		/// rows.
		/// </summary>
		private void clearItems()
		{
			BeginUpdate();
			tableMainLayout.Controls.Clear();
			tableMainLayout.RowStyles.Clear();
			tableMainLayout.RowCount = 0;
			foreach (InputControlSet controlSet in activeControlSets)
			{
				disposeLabelControl(controlSet.KeyControl);
				disposeValueControl(controlSet.Condition, controlSet.ValueControl);
				disposeDeleteControl(controlSet.DeleteControl);
			}
			activeControlSets.Clear();
			EndUpdate();
			refreshAddButtonEnable();
			OnPreferredHeightChanged(new EventArgs());
		}
		private bool isEmptyValue(InputControlSet inputControlSet)
		{
			return isEmptyValue(inputControlSet.Condition, inputControlSet.ValueControl);
		}
		/// <summary>
		/// Text and Size values are empty when tokenizing finds no Value or QuotedValue token, e.g.
		/// whitespace only. Flag is empty at index 0, Category with no selected items, Importance
		/// with no box checked. A Date row is never empty.
		/// </summary>
		private bool isEmptyValue(IComposedConditionItem condition, Control control)
		{
			switch (condition.ValueType)
			{
				case ConditionValueType.Text:
					ControlTextBox txtTextBox = (ControlTextBox)control.Controls[1];
					if (string.IsNullOrEmpty(txtTextBox.Text))
						return true;
					return !(QueryTextConverter.TokenizeText(txtTextBox.Text).Any(token => (token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0));
				case ConditionValueType.Flag:
					ComboBoxWithDataGrid cboFlag = (ComboBoxWithDataGrid)control;
					return cboFlag.SelectedIndex == 0;
				case ConditionValueType.Category:
					ComboBoxCategory cboCategory = (ComboBoxCategory)control;
					return cboCategory.AllSelectedItems.Count() == 0;
				case ConditionValueType.Importance:
					FlowLayoutPanel pnlImportance = (FlowLayoutPanel)control;
					foreach (ControlCheckBox checkbox in pnlImportance.Controls)
					{
						if (checkbox.Checked)
							return false;
					}
					return true;
				case ConditionValueType.Size:
					ComboBoxWithDataGrid cmbSize = (ComboBoxWithDataGrid)control;
					if (string.IsNullOrEmpty(cmbSize.Text))
						return true;
					return !(QueryTextConverter.TokenizeText(cmbSize.Text).Any(token => (token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0));
				case ConditionValueType.Date:
					DateTimePicker dtpDate = (DateTimePicker)control;
					DateTime? date = dtpDate.Value;
					return false;
				default:
					throw new NotImplementedException(string.Format("Unsupported condition value type '{0}'.", condition.ValueType));

			}
		}
		/// <summary>
		/// Only non-empty rows are cleared, inside one update batch.
		/// </summary>
		private void clearAllValues()
		{
			BeginUpdate();
			foreach (InputControlSet inputControlSet in activeControlSets)
			{
				if (!isEmptyValue(inputControlSet))
				{
					clearSubQuery(inputControlSet);
				}
			}
			EndUpdate();
		}
		/// <summary>
		/// Resets the control and the cache; the Edited flag is left as it is.
		/// </summary>
		private void clearSubQuery(InputControlSet inputControlSet)
		{
			clearValue(inputControlSet.Condition, inputControlSet.ValueControl);
			inputControlSet.QueryCache = null;
		}
		/// <summary>
		/// Resets each value control; for every type but Date this is the state isEmptyValue
		/// reports as empty. The changes raise value events, which reach refreshSubquery.
		/// </summary>
		private void clearValue(IComposedConditionItem condition, Control control)
		{
			switch (condition.ValueType)
			{
				case ConditionValueType.Text:
					ControlTextBox txtTextBox = (ControlTextBox)control.Controls[1];
					txtTextBox.Text = string.Empty;
					break;
				case ConditionValueType.Flag:
					ComboBoxWithDataGrid cboFlag = (ComboBoxWithDataGrid)control;
					cboFlag.SelectedIndex = 0;
					break;
				case ConditionValueType.Category:
					ComboBoxCategory cboCategory = (ComboBoxCategory)control;
					cboCategory.ClearCategories();
					break;
				case ConditionValueType.Importance:
					FlowLayoutPanel pnlImportance = (FlowLayoutPanel)control;
					foreach (ControlCheckBox checkbox in pnlImportance.Controls)
					{
						checkbox.Checked = false;
					}
					break;
				case ConditionValueType.Size:
					ComboBoxWithDataGrid cmbSize = (ComboBoxWithDataGrid)control;
					cmbSize.ResetText();
					break;
				case ConditionValueType.Date:
					DateTimePicker dtpDate = (DateTimePicker)control;
					dtpDate.NullableValue = null;
					break;
				default:
					throw new NotImplementedException(string.Format("Unsupported condition value type '{0}'.", condition.ValueType));

			}
		}

		/// <summary>
		/// Lists the available conditions and adds the given one if it is missing, so it can still
		/// be selected. The handler is attached after SelectedItem is set, so the initial selection
		/// does not run comboBox_SelectedIndexChanged.
		/// </summary>
		private Control createKeyControl(IComposedConditionItem condition)
		{
			ComboBoxWithDataGrid comboBox = new ComboBoxWithDataGrid();
			comboBox.Items.AddRange(availableConditions.ToArray());
			comboBox.Width = ScaleUtils.Scale(this, 100);
			if (!comboBox.Items.Contains(condition))
			{
				comboBox.Items.Add(condition);
			}
			toolTip.SetToolTip(comboBox, condition.ToString());
			comboBox.SelectedItem = condition;
			comboBox.SelectedIndexChanged += comboBox_SelectedIndexChanged;
			scalePaddingsAndMargins(comboBox);
			return comboBox;
		}
		/// <summary>
		/// Builds the value control for a ValueType and wires its change event to
		/// control_ValueChanged. Other methods rely on the index layout fixed here, such as the
		/// text panel's Controls[1] being the text box.
		/// </summary>
		private Control createValueControl(IComposedConditionItem condition)
		{
			Control newControl = null;
			switch (condition.ValueType)
			{
				case ConditionValueType.Text:
					{
						TableLayoutPanel panel = new TableLayoutPanel()
						{
							AutoSize = true,
							AutoSizeMode = AutoSizeMode.GrowAndShrink,
							Padding = new Padding(0),
							RowCount = 1,
							ColumnCount = 2,
							RowStyles = { new RowStyle(SizeType.AutoSize) }
						};
						panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
						panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

						ControlButton cmdListChooser = new ControlButton()
						{
							AutoSize = true,
							AutoSizeMode = AutoSizeMode.GrowAndShrink,
							Text = "…"
						};
						cmdListChooser.Click += new EventHandler(textSuggestionButton_Click);
						cmdListChooser.Anchor = AnchorStyles.Left;
						cmdListChooser.Margin = new Padding(3, 0, 0, 0);

						ControlTextBox txtBox = new ControlTextBox();
						txtBox.TextChanged += new EventHandler<TextChangedEventArgs>(control_ValueChanged);
						txtBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
						txtBox.Margin = new Padding(0, 0, 3, 0);

						// The button is added first and the text box second, so Controls[0] is the
						// button and Controls[1] the text box in every method that reads this
						// panel.
						panel.Controls.Add(cmdListChooser, 1, 0);
						panel.Controls.Add(txtBox, 0, 0);
						newControl = panel;
						break;
					}
				case ConditionValueType.Flag:
					{
						ComboBoxWithDataGrid comboBox = new ComboBoxWithDataGrid();
						// Index order blank, yes, no is relied on by isEmptyValue, buildSubQuery
						// and loadSubQuery.
						comboBox.Items.AddRange(new string[] { "", firstLetterUpper(QueryTextConverter.ValuesYes[0]), firstLetterUpper(QueryTextConverter.ValuesNo[0]) });
						comboBox.SelectedIndex = 0;
						comboBox.SelectedIndexChanged += control_ValueChanged;
						newControl = comboBox;
						break;
					}
				case ConditionValueType.Category:
					{
						ComboBoxCategory comboBox = new ComboBoxCategory();
						comboBox.SearchMode = true;
						comboBox.SetSource(new string[0], SearchItemType);
						comboBox.SelectionChanged += new EventHandler<EventArgs>(control_ValueChanged);
						comboBox.BorderStyle = BorderStyle.FixedSingle;
						newControl = comboBox;
						break;
					}
				case ConditionValueType.Importance:
					{
						FlowLayoutPanel panel = new FlowLayoutPanel()
						{
							FlowDirection = FlowDirection.LeftToRight,
							AutoSize = true,
							AutoSizeMode = AutoSizeMode.GrowAndShrink,
						};
						// Box order Low, Normal, High must match the MailImportance casts by
						// position in buildSubQuery and loadSubQuery.
						panel.Controls.AddRange(new Control[] {
							new ControlCheckBox() { Text = firstLetterUpper(QueryTextConverter.ValuesImportance[(int)MailImportance.Low][0]), AutoSize=true },
							new ControlCheckBox() { Text = firstLetterUpper(QueryTextConverter.ValuesImportance[(int)MailImportance.Normal][0]), AutoSize=true },
							new ControlCheckBox() { Text = firstLetterUpper(QueryTextConverter.ValuesImportance[(int)MailImportance.High][0]), AutoSize=true },
						});
						foreach (Control control in panel.Controls)
						{
							((ControlCheckBox)control).CheckedChanged += new EventHandler(control_ValueChanged);
						}
						newControl = panel;
						break;
					}
				case ConditionValueType.Size:
					{
						ComboBoxWithDataGrid comboBox = new ComboBoxWithDataGrid();
						// The presets are only suggestions; TextChanged fires for typed text too.
						comboBox.Items.AddRange(new string[] { "10k", "25k", "100k", "500k", "1M", "10M" });
						comboBox.TextChanged += new EventHandler(control_ValueChanged);
						newControl = comboBox;
						break;
					}
				case ConditionValueType.Date:
					{
						// The picker starts with no value and shows the current short date and
						// short time patterns.
						DateTimePicker dtpDate = new DateTimePicker()
						{
							NullableValue = null,
							Format = DateTimePickerFormat.Custom,
							CustomFormat = string.Format("{0} {1}", DateTimeUtils.CurrentDateTimeFormat.ShortDatePattern, DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern),
						};
						dtpDate.ValueChanged += new EventHandler(control_ValueChanged);
						newControl = dtpDate;
						break;
					}
				default:
					throw new NotImplementedException(string.Format(Controls_base.UnsupportedConditionValueType, condition.ValueType));

			}
			newControl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			newControl.Margin = CommonUIConstants.DefaultControlMargin;
			updateValueSuggestion(condition, newControl);
			scalePaddingsAndMargins(newControl);
			return newControl;
		}
		/// <summary>
		/// Example: "yes" becomes "Yes"; null and empty strings come back unchanged.
		/// </summary>
		private string firstLetterUpper(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				text = char.ToUpper(text[0]) + (text.Length > 0 ? text.Substring(1) : string.Empty);
			}
			return text;
		}
		private Control createDeleteControl()
		{
			ControlButton cmdButton = new ControlButton();
			cmdButton.ImageList = RenriVel.UI.MultiResImageResources.Trash;
			cmdButton.Click += new EventHandler(button_Click);
			cmdButton.AutoSize = true;
			cmdButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			cmdButton.ToolTipText = Controls_base.RemoveCondition;
			cmdButton.Style = ControlToolStrip.ButtonDisplayStyle.Image;
			cmdButton.Anchor = AnchorStyles.Left;
			scalePaddingsAndMargins(cmdButton);
			return cmdButton;
		}
		/// <summary>
		/// Before OnLoad, controls keep their unscaled padding and margins.
		/// </summary>
		private void scalePaddingsAndMargins(Control control)
		{
			if (controlLoaded)
			{
				SizeF factor = ScaleUtils.GetScaleFactor(this);
				control.Padding = ScaleUtils.Scale(factor, control.Padding);
				control.Margin = ScaleUtils.Scale(factor, control.Margin);
			}
		}
		/// <summary>
		/// Unhooks the key handler and clears the tooltip before disposing the combo box.
		/// </summary>
		private void disposeLabelControl(Control control)
		{
			ComboBoxWithDataGrid comboBox = (ComboBoxWithDataGrid)control;
			comboBox.SelectedIndexChanged -= comboBox_SelectedIndexChanged;
			toolTip.SetToolTip(comboBox, null);
			comboBox.Dispose();
		}
		/// <summary>
		/// Unhooks change handlers by kind before disposing; a freshly created delegate removes the
		/// earlier one because delegates compare by target and method.
		/// </summary>
		private void disposeValueControl(IComposedConditionItem condition, Control control)
		{
			switch (condition.ValueType)
			{
				case ConditionValueType.Text:
					Panel panel = (Panel)control;
					Control cmdListChooser = panel.Controls[0];
					ControlTextBox txtTextBox = (ControlTextBox)panel.Controls[1];
					cmdListChooser.Click -= new EventHandler(textSuggestionButton_Click);
					txtTextBox.TextChanged -= new EventHandler<TextChangedEventArgs>(control_ValueChanged);
					panel.Dispose();
					break;
				case ConditionValueType.Flag:
					ComboBoxWithDataGrid cboFlag = (ComboBoxWithDataGrid)control;
					cboFlag.SelectedIndexChanged -= control_ValueChanged;
					cboFlag.Dispose();
					break;
				case ConditionValueType.Category:
					ComboBoxCategory cboCategory = (ComboBoxCategory)control;
					cboCategory.SelectionChanged -= new EventHandler<EventArgs>(control_ValueChanged);
					cboCategory.Dispose();
					break;
				case ConditionValueType.Importance:
					FlowLayoutPanel pnlImportance = (FlowLayoutPanel)control;
					foreach (ControlCheckBox checkbox in pnlImportance.Controls)
					{
						checkbox.CheckedChanged -= new EventHandler(control_ValueChanged);
					}
					pnlImportance.Dispose();
					break;
				case ConditionValueType.Size:
					ComboBoxWithDataGrid cmbSize = (ComboBoxWithDataGrid)control;
					cmbSize.TextChanged -= new EventHandler(control_ValueChanged);
					cmbSize.Dispose();
					break;
				case ConditionValueType.Date:
					DateTimePicker dtpDate = (DateTimePicker)control;
					dtpDate.ValueChanged -= new EventHandler(control_ValueChanged);
					dtpDate.Dispose();
					break;
				default:
					throw new NotImplementedException(string.Format("Unsupported condition value type '{0}'.", condition.ValueType));

			}
		}
		private void disposeDeleteControl(Control control)
		{
			ControlToolStrip.ControlToolStripButton cmdButton = (ControlToolStrip.ControlToolStripButton)control;
			cmdButton.Click -= new EventHandler(button_Click);
			cmdButton.Dispose();
		}
		/// <summary>
		/// Tags the control and every nested child with the same object, so events from any inner
		/// control find the row.
		/// </summary>
		private static void setTagRecursive(Control control, object tag)
		{
			control.Tag = tag;
			foreach (Control node in control.Controls)
			{
				setTagRecursive(node, tag);
			}
		}

		/// <summary>
		/// Opens the contact picker seeded with the row's text, comma-separated; on OK it writes
		/// back the expanded list with trailing whitespace and separators trimmed, which raises
		/// TextChanged and refreshes the row.
		/// </summary>
		private void textSuggestionButton_Click(object sender, EventArgs e)
		{
			Control labelControl = ((InputControlSet)((Control)sender).Tag).ValueControl;
			ControlTextBox txtTextBox = (ControlTextBox)labelControl.Controls[1];
			using (formSelectContact frmSelectUser = new formSelectContact(formSelectContact.SelectContactType.ChooseEmailAddressOnly, true))
			{
				frmSelectUser.textUsers.SeparatorChars = new char[] { ',' };
				frmSelectUser.textUsers.Text = txtTextBox.Text;
				if (frmSelectUser.ShowDialog(ParentForm) == DialogResult.OK)
				{
					txtTextBox.Text = frmSelectUser.textUsers.GetTextWithExpandedDistributionLists().TrimEnd().TrimEnd(frmSelectUser.textUsers.SeparatorChars);
				}
			}
		}

		/// <summary>
		/// For Text rows the "…" button is shown only when bit 0 of condition.Flag is clear; the
		/// text box width shrinks or grows by the button's width plus its right margin. Nothing
		/// happens when the visibility already matches.
		/// </summary>
		private void updateValueSuggestion(IComposedConditionItem condition, Control control)
		{
			if (condition.ValueType == ConditionValueType.Text)
			{
				TableLayoutPanel panel = (TableLayoutPanel)control;
				ControlButton cmdListChooser = (ControlButton)panel.Controls[0];
				ControlTextBox txtBox = (ControlTextBox)panel.Controls[1];
				bool wantsVisible = (condition.Flag & 1ul) == 0ul;
				if (cmdListChooser.Visible != wantsVisible)
				{
					panel.SuspendLayout();
					cmdListChooser.Visible = wantsVisible;
					if (wantsVisible)
					{
						txtBox.Width -= cmdListChooser.Width + cmdListChooser.Margin.Right;
					}
					else
					{
						txtBox.Width += cmdListChooser.Width + cmdListChooser.Margin.Right;
					}
					panel.ResumeLayout();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup: the add-rule panel and the scrolling main panel are added to this
		/// control, and the error provider is bound to this control as its container.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlAdvancedSearchComposer));
			tableMainLayout = new TableLayoutPanelEx();
			panelAddRule = new Panel();
			toolButtonAddRule = new ControlToolStrip.ControlToolStripButton();
			errorProvider = new ErrorProvider(components);
			toolTip = new ToolTip(components);
			panelMain = new ScrollPanel();
			panelAddRule.SuspendLayout();
			((ISupportInitialize)(errorProvider)).BeginInit();
			panelMain.SuspendLayout();
			SuspendLayout();
			// 
			// tableMainLayout
			// 
			resources.ApplyResources(tableMainLayout, "tableMainLayout");
			tableMainLayout.Name = "tableMainLayout";
			// 
			// panelAddRule
			// 
			resources.ApplyResources(panelAddRule, "panelAddRule");
			panelAddRule.Controls.Add(toolButtonAddRule);
			panelAddRule.Name = "panelAddRule";
			// 
			// toolButtonAddRule
			// 
			resources.ApplyResources(toolButtonAddRule, "toolButtonAddRule");
			toolButtonAddRule.Name = "toolButtonAddRule";
			toolButtonAddRule.DropDownItemClicked += DropDownContextMenu_ItemClicked;
			toolButtonAddRule.Click += new EventHandler(toolButtonAddRule_ButtonClicked);
			// 
			// errorProvider
			// 
			errorProvider.ContainerControl = this;
			// 
			// panelMain
			// 
			resources.ApplyResources(panelMain, "panelMain");
			panelMain.Controls.Add(tableMainLayout);
			panelMain.Name = "panelMain";
			// 
			// ControlAdvancedSearchComposer
			// 
			Controls.Add(panelMain);
			Controls.Add(panelAddRule);
			Name = "ControlAdvancedSearchComposer";
			resources.ApplyResources(this, "$this");
			panelAddRule.ResumeLayout(false);
			panelAddRule.PerformLayout();
			((ISupportInitialize)(errorProvider)).EndInit();
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

		}

		/// <summary>
		/// One editable row: the chosen condition, its three controls, the last conversion error,
		/// the cached subquery and whether the row counts as edited.
		/// </summary>
		protected class InputControlSet
		{
			private IComposedConditionItem condition;
			private Control keyControl;
			private Control valueControl;
			private Control deleteControl;
			private string errorMessage;
			private bool edited;

			public InputControlSet(IComposedConditionItem condition, Control keyControl, Control valueControl, Control deleteControl) :
				this(condition, keyControl, valueControl, deleteControl, null)
			{
			}
			public InputControlSet(IComposedConditionItem condition, Control keyControl, Control valueControl, Control deleteControl, string errorMessage) :
				this(condition, keyControl, valueControl, deleteControl, errorMessage, false)
			{
			}
			public InputControlSet(IComposedConditionItem condition, Control keyControl, Control valueControl, Control deleteControl, string errorMessage, bool edited)
			{
				this.condition = condition;
				this.keyControl = keyControl;
				this.valueControl = valueControl;
				this.deleteControl = deleteControl;
				this.errorMessage = errorMessage;
				this.edited = edited;
			}
			public IComposedConditionItem Condition
			{
				get
				{
					return condition;
				}
				set
				{
					condition = value;
				}
			}
			public Control KeyControl
			{
				get
				{
					return keyControl;
				}
				set
				{
					keyControl = value;
				}
			}
			public Control ValueControl
			{
				get
				{
					return valueControl;
				}
				set
				{
					valueControl = value;
				}
			}
			public Control DeleteControl
			{
				get
				{
					return deleteControl;
				}
				set
				{
					deleteControl = value;
				}
			}
			public string ErrorMessage
			{
				get
				{
					return errorMessage;
				}
				set
				{
					errorMessage = value;
				}
			}
			/// <summary>
			/// Null when the value is empty or failed to convert; buildQuery skips rows whose cache
			/// is null.
			/// </summary>
			public string QueryCache
			{
				get;
				set;
			}
			/// <summary>
			/// Set by user changes outside a load and for default rows; loadQuery keeps edited rows
			/// (clearing them) and removes unedited ones it does not use.
			/// </summary>
			public bool Edited
			{
				get
				{
					return edited;
				}
				set
				{
					edited = value;
				}
			}
		}

		/// <summary>
		/// Thrown by the QueryText getter when a row holds an error; it derives from
		/// QueryConversionException, so handlers catching that type also catch this one.
		/// </summary>
		public class InvalidSearchValueException : QueryTextConverter.QueryConversionException
		{
			public InvalidSearchValueException(string message) :
				base(message)
			{
			}
		}

	}
}
