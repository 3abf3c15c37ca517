/*
 * Builds, lays out and tears down the editable action and exception rows of the rule editor, each
 * row being a set of controls placed in one row of panel_Actions or panel_Exceptions. A row object
 * is appended to actionRows or exceptionRows before its controls are placed, and the list index is
 * the panel row index, so placement uses Count - 1 and removal shifts every later row up by one.
 * The value control in each row is chosen from the selected action, exception type or operator,
 * and column spans are widened whenever a row has no value control. Every add, remove or selection
 * change ends in MarkAsChanged, directly or through a called helper.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Themes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static RenriVel.Resources.UI.Forms;
using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip;
using SortOrder = System.Windows.Forms.SortOrder;
using Size = System.Drawing.Size;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Form for editing and adding rules
	/// </summary>
	public partial class FormEditRule : BorderlessBaseForm
	{
		// Helper methods for UI controls

		private ControlContactTextBox CreateContactTextBox()
		{
			// Multiline box limited to 5 visible lines; pasted line breaks are replaced by the
			// separator plus space, so a pasted column of addresses becomes one separated list.
			ControlContactTextBox contactTextBox = new ControlContactTextBox();
			contactTextBox.Multiline = true;
			contactTextBox.EmailInsert = ControlContactTextBox.EmailInsertStyle.AddressOnly;
			contactTextBox.MultilineMaxLinesCount = 5;
			contactTextBox.PlaceholderText = Resources.UI.Rules.PlaceholderEnterEmail;
			contactTextBox.ClipboardNewLineReplaceString = contactTextBox.SeparatorWithSpace;

			ThemeSetter.SetThemeForControl(contactTextBox);

			ControlToolStripButton contactsButton = new ControlToolStripButton();
			contactsButton.ImageList = MultiResImageResources.BusinessCard;
			contactsButton.Padding = this.Scale(new Padding(3, 1, 3, 1));
			contactsButton.Style = ControlToolStrip.ButtonDisplayStyle.Image;
			contactsButton.TabStop = false;
			contactsButton.CanUseNativeControl = false;
			contactsButton.Cursor = Cursors.Default;
			// The picker is preloaded with the addresses already typed, distribution lists
			// expanded; only on OK is the text replaced, so cancelling leaves the box untouched.
			contactsButton.Click += (s, e) =>
			{
				using (var formUsers = new formSelectContact(formSelectContact.SelectContactType.ChooseEmail, true))
				{
					MailAddressCollection users = MailAddressCollection.FromDisplay(contactTextBox.GetTextWithExpandedDistributionLists());
					formUsers.textUsers.AddMailAddresses(users, false, true);

					if (formUsers.ShowDialog() == DialogResult.OK)
					{
						// Replace with expanded text.
						contactTextBox.Text = formUsers.textUsers.GetTextWithExpandedDistributionLists();
					}
				}
			};

			ThemeSetter.SetThemeForControl(contactsButton);

			contactsButton.ImageInvertBehavior = ControlToolStrip.ImageInvertBehavior.InvertIfChecked
				| ControlToolStrip.ImageInvertBehavior.InvertOnMouseOver
				| ControlToolStrip.ImageInvertBehavior.InvertIfPressed;

			// Only in the Default state is the inverted image tinted to mid gray (130,130,130);
			// hovered, pressed or checked states keep the standard tint.
			contactsButton.NeedInvertedImageTint += (_, e) =>
			{
				// Make the unselected image darker
				if (contactsButton.State == ControlToolStrip.ButtonState.Default)
				{
					e.InvertedImageTint = Color.FromArgb(130, 130, 130);
				}
			};

			// The button is a child of the text box rather than of the panel, so it moves with the
			// box and is disposed together with it when the value control is disposed.
			contactTextBox.Controls.Add(contactsButton);
			contactTextBox.ContainedControl = contactsButton;

			return contactTextBox;
		}

		/// <summary>
		/// The click action is captured per row, so each trash button removes exactly the row it
		/// was created for. The size stays unscaled while the margin is DPI scaled; the Right
		/// anchor and margin are later overwritten by AlignRemoveButton.
		/// </summary>
		private ControlToolStripButton CreateRemoveButton(Action clickAction)
		{
			ControlToolStripButton removeButton = new ControlToolStripButton();
			removeButton.ImageList = MultiResImageResources.Trash;
			removeButton.Size = new Size(28, 24);
			removeButton.Margin = this.Scale(new Padding(3));
			removeButton.Click += (s, e) => clickAction();
			removeButton.Style = ControlToolStrip.ButtonDisplayStyle.Image;
			removeButton.Anchor = AnchorStyles.Right;
			ThemeSetter.SetThemeForControl(removeButton);
			removeButton.ImageInvertBehavior = ControlToolStrip.ImageInvertBehavior.InvertIfChecked
				| ControlToolStrip.ImageInvertBehavior.InvertOnMouseOver
				| ControlToolStrip.ImageInvertBehavior.InvertIfPressed;
			removeButton.NeedInvertedImageTint += (_, e) =>
			{
				if (removeButton.State == ControlToolStrip.ButtonState.Default)
				{
					e.InvertedImageTint = Color.FromArgb(130, 130, 130);
				}
			};
			return removeButton;
		}

		private void AlignRemoveButton(ControlToolStripButton removeButton, Control valueControl)
		{
			// A null valueControl fails the pattern match and is treated as single line, so rows
			// without a value control need no special case.
			bool multiline = valueControl is ControlTextBox textBox && textBox.Multiline;
			removeButton.Anchor = multiline ? AnchorStyles.Top | AnchorStyles.Right : AnchorStyles.Right;
			Padding margin = this.Scale(new Padding(3));
			int topMargin = margin.Top;
			// For a multiline box the button is anchored to the top and pushed down to sit at the
			// vertical centre of the value cell, e.g. a 60 px box with 3 px margins gives 66,
			// minus a 24 px button, divided by 2: a top margin of 21.
			if (multiline)
			{
				int controlHeight = valueControl.Height + valueControl.Margin.Vertical;
				int buttonHeight = removeButton.Height;
				topMargin = (controlHeight - buttonHeight) / 2;
			}

			removeButton.Margin = new Padding(margin.Left, topMargin, margin.Right, margin.Bottom);
		}

		// Action methods
		private static bool IsOperatorWithoutValue(OperatorType op)
		{
			// Operators that are a complete condition on their own; UpdateExceptionValueControl
			// drops the value control when one of these is selected.
			return op == OperatorType.IsInAddressBook
				|| op == OperatorType.IsntInAddressBook
				|| op == OperatorType.ContainsMyName
				|| op == OperatorType.DoesntContainMyName
				|| op == OperatorType.HasAttachment
				|| op == OperatorType.NoAttachment
				|| op == OperatorType.IsHigh
				|| op == OperatorType.IsLow
				|| op == OperatorType.IsNormal
				|| op == OperatorType.IsInvitation
				|| op == OperatorType.IsNotInvitation
				|| op == OperatorType.IsRead
				|| op == OperatorType.IsUnread
				|| op == OperatorType.IsSentOnlyToMe
				|| op == OperatorType.IsMeInToOrCc;
		}

		/// <summary>
		/// The default action is selected before UpdateActionValueControl so the first value
		/// control matches it. At that moment the row is not yet in actionRows and its combo is not
		/// in the panel, so that call only sets row.ValueControl; AddActionRowControls places it
		/// afterwards.
		/// </summary>
		private void AddActionRow(ActionType defaultAction = ActionType.MoveToFolder)
		{
			ActionRow row = new ActionRow();
			Padding margin = this.Scale(new Padding(3));

			// Create ActionCombo
			ComboBoxWithDataGrid actionCombo = new ComboBoxWithDataGrid();
			actionCombo.Margin = margin;
			actionCombo.Dock = DockStyle.Top;
			SetComboItems(actionCombo, GetActionItems());
			row.ActionCombo = actionCombo;
			ThemeSetter.SetThemeForControl(actionCombo);

			// Create RemoveButton
			row.RemoveButton = CreateRemoveButton(() => RemoveActionRow(row));

			// Select default action
			SelectComboItemByValue(actionCombo, defaultAction);

			// Create initial ValueControl based on default
			UpdateActionValueControl(row);

			// Add to collection
			actionRows.Add(row);

			// Add to panel
			AddActionRowControls(row);

			// Wire events
			row.ActionCombo.SelectedIndexChanged += ActionCombo_SelectedIndexChanged;

			// Update section label visibility
			UpdateSectionLabelVisibility();
			MarkAsChanged();
		}

		/// <summary>
		/// Rows not in the list are ignored, so a repeated click on an already removed row does
		/// nothing.
		/// </summary>
		private void RemoveActionRow(ActionRow row)
		{
			int rowIndex = actionRows.IndexOf(row);
			if (rowIndex < 0)
				return;

			// Remove from panel
			RemoveActionRowControls(row, rowIndex);

			actionRows.Remove(row);

			// Dispose controls
			row.ValueControl?.Dispose();
			row.ActionCombo.Dispose();
			row.RemoveButton.Dispose();

			// Update section label visibility
			UpdateSectionLabelVisibility();
			MarkAsChanged();
		}

		private void ActionCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBoxWithDataGrid combo = sender as ComboBoxWithDataGrid;
			if (combo == null)
				return;

			// Rows are matched by combo reference, not by position, so the lookup stays correct
			// after other rows are removed and shifted.
			ActionRow row = actionRows.FirstOrDefault(r => r.ActionCombo == combo);
			if (row == null)
				return;

			UpdateActionValueControl(row);
			MarkAsChanged();
		}

		/// <summary>
		/// The old value control is always discarded and a new one built, so any typed value is
		/// lost when the action type changes. Action panel columns are: 0 action combo, 1 value
		/// control, 2 remove button.
		/// </summary>
		private void UpdateActionValueControl(ActionRow row)
		{
			// Dispose old control if exists
			if (row.ValueControl != null)
			{
				if (panel_Actions.Controls.Contains(row.ValueControl))
				{
					panel_Actions.Controls.Remove(row.ValueControl);
				}
				row.ValueControl.Dispose();
				row.ValueControl = null;
			}

			// Create new control based on action type
			ActionType actionType = GetSelectedValue<ActionType>(row.ActionCombo);
			Control newControl = null;

			switch (actionType)
			{
				case ActionType.MoveToFolder:
				case ActionType.CopyToFolder:
					newControl = CreateFolderTextBox(true);
					break;

				case ActionType.ForwardTo:
				case ActionType.ForwardToAsAttachment:
					newControl = CreateContactTextBox();
					newControl.Dock = DockStyle.Fill;
					break;

				case ActionType.PrefixSubject:
				case ActionType.PostfixSubject:
				case ActionType.AddNote:
					newControl = CreateValueTextBox();
					break;

				case ActionType.PlaySound:
					// Two-column layout: the path box takes all remaining width (100%) and the
					// browse button autosizes to its text.
					TableLayoutPanel panel_Audio = new TableLayoutPanel(){ ColumnCount = 2, RowCount = 1 };
					panel_Audio.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
					panel_Audio.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
					panel_Audio.RowStyles.Add(new RowStyle(SizeType.AutoSize));
					panel_Audio.AutoSize = true;
					panel_Audio.Padding = Padding.Empty;
					panel_Audio.Margin = Padding.Empty;
					ControlTextBox textbox_Audio = CreateValueTextBox();
					textbox_Audio.Margin = this.Scale(new Padding(3));
					// Edits to the path box mark the form changed directly from the inner text
					// box.
					textbox_Audio.TextChanged += (_, _) => MarkAsChanged();
					ControlButton button_Audio = new ControlButton();
					button_Audio.Text = "…";
					button_Audio.Style = ControlToolStrip.ButtonDisplayStyle.Text;
					button_Audio.Margin = this.Scale(new Padding(3));
					button_Audio.Padding = this.Scale(new Padding(10, 0, 10, 0));
					button_Audio.Dock = DockStyle.Right;
					button_Audio.CanUseNativeControl = false;
					button_Audio.Cursor = Cursors.Default;
					button_Audio.Click += (s, e) =>
					{
						using (OpenFileDialog selectFileDialog = new OpenFileDialog())
						{
							selectFileDialog.RestoreDirectory = true;
							// The dialog opens at the folder and file of the path currently in the
							// box; the filter label comes from SoundFilesDescription and lists
							// wav, mp3 and wma.
							selectFileDialog.InitialDirectory = Path.GetDirectoryName(textbox_Audio.Text);
							selectFileDialog.FileName = Path.GetFileName(textbox_Audio.Text);
							selectFileDialog.CheckFileExists = true;
							selectFileDialog.CheckPathExists = true;
							selectFileDialog.Multiselect = false;
							selectFileDialog.DefaultExt = "wav";
							selectFileDialog.Filter = string.Format("{0}|*.wav;*.mp3;*.wma", SoundFilesDescription);
							if (selectFileDialog.ShowDialog() == DialogResult.OK)
							{
								textbox_Audio.Text = selectFileDialog.FileName;
							}
						}
					};
					ThemeSetter.SetThemeForControl(button_Audio);
					ThemeSetter.SetThemeForControl(textbox_Audio);
					panel_Audio.Controls.Add(textbox_Audio, 0, 0);
					panel_Audio.Controls.Add(button_Audio, 1, 0);
					newControl = panel_Audio;
					break;

				case ActionType.AddTag:
					RuleScopeCategoryComboBox tagCombo = new RuleScopeCategoryComboBox(GetScopeAccountsForTags(),
						Storage.Application.ItemType.Mail,
						transientCategoryNames,
						true);
					// Both tag combos are given the accounts from GetScopeAccountsForTags and load
					// their items with ReloadSource before the placeholder is set.
					tagCombo.ReloadSource();
					tagCombo.PlaceholderText = Resources.UI.Rules.PlaceholderSelectTag;
					newControl = tagCombo;
					break;

				case ActionType.RemoveTag:
				case ActionType.HideTag:
					RuleActionCategoryComboBox tagRemoveCombo = new RuleActionCategoryComboBox(GetScopeAccountsForTags(),
						Storage.Application.ItemType.Mail);
					tagRemoveCombo.ReloadSource();
					tagRemoveCombo.PlaceholderText = Resources.UI.Rules.PlaceholderSelectTag;
					newControl = tagRemoveCombo;
					break;

				// SkipNotification, like any type not listed, produces no value control and falls
				// into the two-column span branch below.
				case ActionType.SkipNotification:
					break;

				default:
					break;
			}

			// Add control if created
			if (newControl != null)
			{
				row.ValueControl = newControl;
				// Dock top for proper layout
				newControl.Dock = DockStyle.Top;
				// The audio TableLayoutPanel keeps its empty margin; its inner controls already
				// carry their own scaled margins.
				if (newControl is not TableLayoutPanel)
				{
					newControl.Margin = this.Scale(new Padding(3));
				}
				ThemeSetter.SetThemeForControl(newControl);
				TrackValueControlChanges(newControl);

				// Update ActionCombo to span 1 column again (when control exists)
				if (panel_Actions.Controls.Contains(row.ActionCombo))
				{
					panel_Actions.SetColumnSpan(row.ActionCombo, 1);
				}

				// Add control at position (Column 1, row index of action row)
				int rowIndex = actionRows.IndexOf(row);
				if (rowIndex >= 0)
				{
					panel_Actions.Controls.Add(newControl, 1, rowIndex);
				}
			}
			else
			{
				// No control for this action type - set ActionCombo to span both columns
				if (panel_Actions.Controls.Contains(row.ActionCombo))
				{
					panel_Actions.SetColumnSpan(row.ActionCombo, 2);
				}
			}

			// Update RemoveButton alignment based on whether a value control exists
			AlignRemoveButton(row.RemoveButton, row.ValueControl);
		}

		/// <summary>
		/// Requires that the row was already appended to actionRows. Layout is suspended so the new
		/// row style, row count and controls are applied in one pass.
		/// </summary>
		private void AddActionRowControls(ActionRow row)
		{
			// Row index = actionRows.Count - 1 (new row is the last one)
			int rowIndex = actionRows.Count - 1;

			panel_Actions.SuspendLayout();

			// Add row style and update row count
			panel_Actions.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			panel_Actions.RowCount = actionRows.Count;

			// Add controls at the new row
			panel_Actions.Controls.Add(row.ActionCombo, 0, rowIndex);
			if (row.ValueControl != null)
			{
				panel_Actions.Controls.Add(row.ValueControl, 1, rowIndex);
			}
			else
			{
				// ActionCombo spans both columns when no value control
				panel_Actions.SetColumnSpan(row.ActionCombo, 2);
			}

			// Update RemoveButton alignment based on value control
			AlignRemoveButton(row.RemoveButton, row.ValueControl);

			// Add RemoveButton always in column 2
			panel_Actions.Controls.Add(row.RemoveButton, 2, rowIndex);

			panel_Actions.ResumeLayout();
		}

		/// <summary>
		/// Must run before the row leaves actionRows. After the row's three controls are taken out,
		/// each remaining control below moves up one row, e.g. removing row 1 of 3 moves the former
		/// row 2 into row 1, keeping panel rows in step with list indices.
		/// </summary>
		private void RemoveActionRowControls(ActionRow row, int rowIndex)
		{
			panel_Actions.SuspendLayout();

			// Remove controls from panel
			panel_Actions.Controls.Remove(row.ActionCombo);
			if (row.ValueControl != null)
			{
				panel_Actions.Controls.Remove(row.ValueControl);
			}
			panel_Actions.Controls.Remove(row.RemoveButton);

			// Shift all subsequent rows up by one
			foreach (Control ctrl in panel_Actions.Controls)
			{
				int ctrlRow = panel_Actions.GetRow(ctrl);
				if (ctrlRow > rowIndex)
				{
					panel_Actions.SetRow(ctrl, ctrlRow - 1);
				}
			}

			// Remove row style and update row count
			if (rowIndex < panel_Actions.RowStyles.Count)
			{
				panel_Actions.RowStyles.RemoveAt(rowIndex);
			}
			panel_Actions.RowCount = actionRows.Count - 1;

			panel_Actions.ResumeLayout();
		}

		// Exception methods
		private void AddExceptionRow(ExceptionType defaultException = ExceptionType.Subject,
			OperatorType? defaultOperator = null)
		{
			ExceptionRow row = new ExceptionRow();
			Padding margin = this.Scale(new Padding(3));

			// Create ExceptionCombo
			ComboBoxWithDataGrid exceptionCombo = new ComboBoxWithDataGrid();
			exceptionCombo.Margin = margin;
			exceptionCombo.Dock = DockStyle.Top;
			SetComboItems(exceptionCombo, GetExceptionItems());
			row.ExceptionCombo = exceptionCombo;
			ThemeSetter.SetThemeForControl(exceptionCombo);

			// Create OperatorCombo
			ComboBoxWithDataGrid operatorCombo = new ComboBoxWithDataGrid();
			operatorCombo.Margin = margin;
			operatorCombo.Dock = DockStyle.Top;
			row.OperatorCombo = operatorCombo;
			ThemeSetter.SetThemeForControl(operatorCombo);

			// Create RemoveButton
			row.RemoveButton = CreateRemoveButton(() => RemoveExceptionRow(row));

			// Initialize controls with default values
			InitializeExceptionRow(row    , defaultException, defaultOperator);

			// Add to collection
			exceptionRows.Add(row);

			// Add to panel
			AddExceptionRowControls(row);

			// Wire events
			row.ExceptionCombo.SelectedIndexChanged += ExceptionCombo_SelectedIndexChanged;
			row.OperatorCombo.SelectedIndexChanged += ExceptionOperatorCombo_SelectedIndexChanged;

			// Update section label visibility
			UpdateSectionLabelVisibility();
			MarkAsChanged();
		}

		private void RemoveExceptionRow(ExceptionRow row)
		{
			int rowIndex = exceptionRows.IndexOf(row);
			if (rowIndex < 0)
				return;

			// Remove from panel
			RemoveExceptionRowControls(row, rowIndex);

			exceptionRows.Remove(row);

			// Dispose controls
			row.ValueControl?.Dispose();
			row.ExceptionCombo.Dispose();
			row.OperatorCombo.Dispose();
			row.RemoveButton.Dispose();

			// Update section label visibility
			UpdateSectionLabelVisibility();
			MarkAsChanged();
		}

		private void ExceptionCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBoxWithDataGrid combo = sender as ComboBoxWithDataGrid;
			if (combo == null)
				return;

			ExceptionRow row = exceptionRows.FirstOrDefault(r => r.ExceptionCombo == combo);
			if (row == null)
				return;

			ExceptionType exceptionType = GetSelectedValue<ExceptionType>(combo);
			// On an exception type change the operator list is rebuilt from scratch and the first
			// operator is selected before the value control is rebuilt, so
			// UpdateExceptionValueControl reads the new operator, not the old one.
			BindableList<object> operators = GetOperatorsForException(exceptionType);

			// Always set operator items (even if empty) - prevents DisplayMember error
			SetComboItems(row.OperatorCombo, operators);

			// Hide OperatorCombo when no operators are available
			UpdateExceptionOperatorComboVisibility(row, operators);

			if (operators.Count > 0)
			{
				row.OperatorCombo.SelectedIndex = 0; // Select first operator
			}

			UpdateExceptionValueControl(row, exceptionType);
		}

		/// <summary>
		/// Without operators the exception combo spans columns 0 to 2 and only the remove button
		/// stays beside it; with operators it returns to one column.
		/// </summary>
		private void UpdateExceptionOperatorComboVisibility(ExceptionRow row, BindableList<object> operators)
		{
			bool hasOperators = operators.Count > 0;
			row.OperatorCombo.Visible = hasOperators;

			// Update ExceptionCombo column span
			if (panel_Exceptions.Controls.Contains(row.ExceptionCombo))
			{
				panel_Exceptions.SetColumnSpan(row.ExceptionCombo, hasOperators ? 1 : 3);
			}
		}

		/// <summary>
		/// A changed operator can switch between no value, a plain text box and a contact box, so
		/// the value control is rebuilt for the current exception type.
		/// </summary>
		private void ExceptionOperatorCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBoxWithDataGrid combo = sender as ComboBoxWithDataGrid;
			if (combo == null)
				return;

			ExceptionRow row = exceptionRows.FirstOrDefault(r => r.OperatorCombo == combo);
			if (row == null)
				return;

			ExceptionType exceptionType = GetSelectedValue<ExceptionType>(row.ExceptionCombo);
			UpdateExceptionValueControl(row, exceptionType);
			MarkAsChanged();
		}

		/// <summary>
		/// Three outcomes: the type never takes a value, the operator needs no value, or a value
		/// control is created for column 2. In the first two the operator combo widens over the
		/// value column; in the last it shrinks back to one column.
		/// </summary>
		private void UpdateExceptionValueControl(ExceptionRow row, ExceptionType exceptionType)
		{
			// Some exceptions never have a value.
			if (IsExceptionWithoutValue(exceptionType))
			{
				// The value returned by RemoveValueControl replaces row.ValueControl, so the row
				// no longer keeps a reference to the removed control.
				row.ValueControl = RemoveValueControl(panel_Exceptions, row.ValueControl);

				// OperatorCombo always spans 2 columns in Exception rows (no value control in this case)
				if (panel_Exceptions.Controls.Contains(row.OperatorCombo))
				{
					panel_Exceptions.SetColumnSpan(row.OperatorCombo, 2);
				}

				// Update RemoveButton alignment based on whether a value control exists
				AlignRemoveButton(row.RemoveButton, row.ValueControl);
				return;
			}

			// Values don't need to be specified if any of these operators is selected.
			// in this case, just remove the value control.
			OperatorType operatorType = GetSelectedValue<OperatorType>(row.OperatorCombo);
			if (IsOperatorWithoutValue(operatorType))
			{
				row.ValueControl = RemoveValueControl(panel_Exceptions, row.ValueControl);

				// OperatorCombo always spans 2 columns in Exception rows (no value control in this case)
				if (panel_Exceptions.Controls.Contains(row.OperatorCombo))
				{
					panel_Exceptions.SetColumnSpan(row.OperatorCombo, 2);
				}

				// Update RemoveButton alignment based on whether a value control exists
				AlignRemoveButton(row.RemoveButton, row.ValueControl);
				return;
			}

			// Create new value control
			Control newControl = CreateExceptionValueControl(exceptionType, operatorType);

			// Restore OperatorCombo to single column width
			if (panel_Exceptions.Controls.Contains(row.OperatorCombo))
			{
				panel_Exceptions.SetColumnSpan(row.OperatorCombo, 1);
			}

			// Set new control
			int rowIndex = exceptionRows.IndexOf(row);
			// The new control goes to column 2 of the row at this row's list index; its result
			// becomes the row's value control.
			row.ValueControl = SetOrReuseValueControl(panel_Exceptions, row.ValueControl, newControl, rowIndex, 2, true);

			// Update RemoveButton alignment based on value control
			AlignRemoveButton(row.RemoveButton, row.ValueControl);
		}

		/// <summary>
		/// For From, To and CC, Contains and DoesntContain match on text, so they get a plain text
		/// box; every other operator gets the contact box with its address picker. Header gets its
		/// own header box; all remaining types get a plain value box.
		/// </summary>
		private Control CreateExceptionValueControl(ExceptionType exceptionType, OperatorType operatorType)
		{
			switch (exceptionType)
			{
				case ExceptionType.From:
				case ExceptionType.To:
				case ExceptionType.CC:
					if (operatorType == OperatorType.Contains
						|| operatorType == OperatorType.DoesntContain)
					{
						return CreateValueTextBox();
					}
					else
					{
						return CreateContactTextBox();
					}

				case ExceptionType.Header:
					return CreateHeaderTextBox();

				default:
					return CreateValueTextBox();
			}
		}

		/// <summary>
		/// Requires that the row was already appended to exceptionRows. Examples: a hidden operator
		/// combo makes the exception combo span 3 columns; a visible operator combo with no value
		/// control spans 2, covering the empty value column.
		/// </summary>
		private void AddExceptionRowControls(ExceptionRow row)
		{
			// Row index = exceptionRows.Count - 1 (new row is the last one)
			int rowIndex = exceptionRows.Count - 1;

			panel_Exceptions.SuspendLayout();

			// Add row style and update row count
			panel_Exceptions.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			panel_Exceptions.RowCount = exceptionRows.Count;

			// Add controls at the new row
			panel_Exceptions.Controls.Add(row.ExceptionCombo, 0, rowIndex);
			if (row.OperatorCombo.Visible)
			{
				panel_Exceptions.Controls.Add(row.OperatorCombo, 1, rowIndex);
			}
			else
			{
				// ExceptionCombo spans 3 columns when no operators
				panel_Exceptions.SetColumnSpan(row.ExceptionCombo, 3);
			}

			if (row.ValueControl != null)
			{
				panel_Exceptions.Controls.Add(row.ValueControl, 2, rowIndex);
			}
			else if (row.OperatorCombo.Visible)
			{
				// OperatorCombo spans 2 columns when Visible=true but no value control
				panel_Exceptions.SetColumnSpan(row.OperatorCombo, 2);
			}

			// Update RemoveButton alignment based on value control
			AlignRemoveButton(row.RemoveButton, row.ValueControl);

			// Add RemoveButton always in column 3
			panel_Exceptions.Controls.Add(row.RemoveButton, 3, rowIndex);

			panel_Exceptions.ResumeLayout();
		}
	}
}
