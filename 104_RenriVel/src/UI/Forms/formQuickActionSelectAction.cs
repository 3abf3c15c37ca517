/*
 * Lets the user pick one quick action from a grouped list with icons and returns it, with any data
 * it needs, through SelectedActionWithData. The constructor builds an icon column and a name
 * column, binds the groups, and fills actionList with one UIAction per allowed type, which the
 * grid then shows. Setting SelectedActionWithData before showing the form copies its data into the
 * matching row and selects that row. OK or a double-click asks GetActionData for the chosen row's
 * data, and the form closes with OK unless a type that needs data got none. Virtual hooks let
 * subclasses change the rows, icons and data rules.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.QuickActions;
using RenriVel.Utils;
using Action = RenriVel.QuickActions.Action;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Forms;

public partial class formQuickActionSelectAction : BorderlessBaseForm
{
	/// <summary>
	/// One grid row. Type, name and group are fixed at creation. ActionData can change: it carries
	/// data handed in through SelectedActionWithData so that data is passed back as existing data
	/// when OK is pressed.
	/// </summary>
	protected class UIAction
	{
		public ActionType ActionType { get; init; }

		public string ActionName { get; init; }

		public string ActionGroup { get; init; }

		public object ActionData { get; set; }

		public UIAction(ActionType actionType, string actionName, string actionGroup)
		{
			ActionType = actionType;
			ActionName = actionName;
			ActionGroup = actionGroup;
		}
	}

	/// <summary>
	/// Icon edge length in pixels for the current DPI. In design mode it stays 0 until OnDpiChanged
	/// recomputes it.
	/// </summary>
	private int scaled16;

	private Action selectedActionWithData;

	protected readonly BindableList<UIAction> actionList;

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Action SelectedActionWithData
	{
		get
		{
			return selectedActionWithData;
		}
		// Rows are matched on ActionType only, and the loop stops at the first match, so with
		// duplicate types only the first row is updated and selected. A null value, or a type not
		// in the list (for example one filtered out in the constructor), clears the selection, but
		// the stored value is still replaced.
		set
		{
			selectedActionWithData = value;
			if (selectedActionWithData != null)
			{
				for (int i = 0; i < actionList.Count; i++)
				{
					UIAction uiAction = actionList[i];
					if (uiAction.ActionType == selectedActionWithData.ActionType)
					{
						uiAction.ActionData = selectedActionWithData.ActionData;
						controlDataGridActions.SelectedIndices = new int[1] { i };
						return;
					}
				}
			}
			controlDataGridActions.SelectedIndices = Array.Empty<int>();
		}
	}

	/// <summary>
	/// Offers every ActionType value, still subject to the feature checks in the other constructor.
	/// </summary>
	public formQuickActionSelectAction()
		: this((IEnumerable<ActionType>)Enum.GetValues<ActionType>())
	{
	}

	public formQuickActionSelectAction(IEnumerable<ActionType> actions)
	{
		InitializeComponent();
		if (!UIUtils.DesignMode)
		{
			scaled16 = ScaleUtils.Scale(this, 16);
		}
		// Column and data setup sits between BeginUpdate and EndUpdate, and the two calls must
		// stay paired.
		controlDataGridActions.BeginUpdate();
		controlDataGridActions.Columns.Clear();
		// The icon column has no text binding; its image is supplied per cell by CellNeedImage
		// through custom binding.
		DataGridColumn iconColumn = new DataGridColumn("icon", "icon", 24)
		{
			UseFixedWidth = true,
			UseBindingImages = true,
			UseCustomBinding = true,
			ContentVerticalAlign = VerticalAlignment.Center
		};
		controlDataGridActions.Columns.Add(iconColumn);
		DataGridColumn nameColumn = new DataGridColumn(Resources.UI.Forms.QuickActionType, 100);
		nameColumn.SetBinding((UIAction item) => item.ActionName);
		controlDataGridActions.Columns.Add(nameColumn);
		// Rows are grouped under each UIAction's ActionGroup text.
		controlDataGridActions.SetGroupBinding((UIAction item) => item.ActionGroup);
		actionList = new BindableList<UIAction>();
		foreach (ActionType action in actions)
		{
			// Translate is listed only with the translations feature flag, and Classification only when
			// reclassification is enabled; every other type passes through unchanged.
			if (action != ActionType.Translate || BrandingUtils.Features.HasFlag(ApplicationFeatures.TranslationsSupport))
			{
				if (action != ActionType.Classification || Program.MailClassificationFeature.ReclassificationEnabled)
				{
					actionList.Add(GetAction(action));
				}
			}
		}
		controlDataGridActions.SetDataSource(actionList);
		controlDataGridActions.EndUpdate();
	}

	/// <summary>
	/// Override point that lets a subclass supply its own row name or group for a type.
	/// </summary>
	protected virtual UIAction GetAction(ActionType action)
	{
		return new UIAction(action, ActionTypeConvert.GetActionName(action), ActionTypeConvert.GetActionGroup(action));
	}

	/// <summary>
	/// Escape closes the form directly, without setting DialogResult, before the base dialog-key
	/// handling sees the key.
	/// </summary>
	protected override bool ProcessDialogKey(Keys keyData)
	{
		KeyEventArgs keyEventArgs = new KeyEventArgs(keyData);
		if (keyEventArgs.KeyCode == Keys.Escape)
		{
			Close();
			return true;
		}
		return base.ProcessDialogKey(keyData);
	}

	protected override void OnDpiChanged(EventArgs e)
	{
		base.OnDpiChanged(e);
		// Keeps the icon size in step with the new DPI, so icons requested afterwards use the new
		// value.
		scaled16 = ScaleUtils.Scale(this, 16);
	}

	private void controlDataGridActions_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
	{
		if (e.BoundObject is UIAction uiAction)
		{
			// The icon is requested as a scaled16 square, for instance 24 by 24 if scaling returns
			// 24. The dark or light variant follows the background behind the icon: the
			// focused-item colour when this row is focused and the grid has focus, otherwise the
			// grid's own back colour. Types with no icon leave the value null.
			e.Value = GetActionIcon(uiAction)?.GetSuitableImageForSize(new Size(scaled16, scaled16), e.RowIndex == controlDataGridActions.FocusedRow && controlDataGridActions.Focused ? controlDataGridActions.FocusedItemBackColor.IsDarkColor() : ((Control)(object)controlDataGridActions).BackColor.IsDarkColor());
		}
	}

	private void controlDataGridActions_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
	{
		// A double-click goes through the same path as pressing OK, including the data check.
		buttonOk_Click(sender, e);
	}

	private void buttonOk_Click(object sender, EventArgs e)
	{
		// Only the first selected row counts; with nothing selected the click does nothing.
		if (controlDataGridActions.SelectedItems.FirstOrDefault() is UIAction uiAction)
		{
			ActionType actionType = uiAction.ActionType;
			// The row's ActionData is passed as existing data, so a type preselected through
			// SelectedActionWithData starts from its earlier data.
			object actionData = GetActionData(actionType, uiAction.ActionData);
			// Null data keeps the form open only for types listed in
			// ActionTypeConvert.RequiresActionData; any other type closes with null data.
			if (actionData != null || !RequiresActionData(actionType))
			{
				// Assigning through the property also copies the data back into the matching row
				// and reselects it.
				SelectedActionWithData = new Action
				{
					ActionType = actionType,
					ActionData = actionData
				};
				base.DialogResult = DialogResult.OK;
				Close();
			}
		}
	}

	protected virtual bool RequiresActionData(ActionType actionType)
	{
		return ActionTypeConvert.RequiresActionData.Contains(actionType);
	}

	protected virtual object GetActionData(ActionType actionType, object existingData, IWin32Window owner = null)
	{
		// Defers to formQuickAction.GetActionData and passes this form as the owner when the
		// caller gives none.
		return formQuickAction.GetActionData(actionType, existingData, owner ?? this);
	}

	protected virtual ImageList GetActionIcon(UIAction action)
	{
		return GetActionIcon(action.ActionType);
	}

	/// <summary>
	/// Public, so other code can show the same icons. Any type not listed here yields null. Pin
	/// alone draws from Common.UI.ImageResources rather than MultiResImageResources.
	/// </summary>
	public static ImageList GetActionIcon(ActionType actionType)
	{
		return actionType switch
		{
			ActionType.CreateBlankEmail => MultiResImageResources.New, 
			ActionType.CreateReply => MultiResImageResources.Reply, 
			ActionType.CreateReplyAll => MultiResImageResources.ReplyAll, 
			ActionType.CreateForward => MultiResImageResources.Forward, 
			ActionType.CreateForwardAsAttachment => MultiResImageResources.ForwardAsAttachment, 
			ActionType.CreateForwardAsOriginal => MultiResImageResources.ForwardAsOriginal, 
			ActionType.AddToAddress => MultiResImageResources.AddTo, 
			ActionType.AddCCAddress => MultiResImageResources.AddCc, 
			ActionType.AddBccAddress => MultiResImageResources.AddBcc, 
			ActionType.SetReplyToAddress => MultiResImageResources.AddReplyTo, 
			ActionType.AddQuickText => MultiResImageResources.Quicktext, 
			ActionType.UseTemplate => MultiResImageResources.Template, 
			ActionType.UseSignature => MultiResImageResources.Signature, 
			ActionType.AddAttachment => MultiResImageResources.Attachment, 
			ActionType.AddSubject => MultiResImageResources.AddSubject, 
			ActionType.AddBody => MultiResImageResources.MessageFormat, 
			ActionType.SetImportance => MultiResImageResources.Importance, 
			ActionType.MoveToFolder => MultiResImageResources.MoveToFolder, 
			ActionType.MoveToJunk => MultiResImageResources.Junk, 
			ActionType.CopyToFolder => MultiResImageResources.CopyToFolder, 
			ActionType.Archive => MultiResImageResources.Archive, 
			ActionType.Delete => MultiResImageResources.Trash, 
			ActionType.DeletePermanently => MultiResImageResources.DeletePermanently, 
			ActionType.Translate => MultiResImageResources.Translate, 
			ActionType.Tag => MultiResImageResources.Tag, 
			ActionType.Classification => MultiResImageResources.Categories, 
			ActionType.Untag => MultiResImageResources.TagOutline, 
			ActionType.Flag => MultiResImageResources.FlagBlack, 
			ActionType.Unflag => MultiResImageResources.FlagOutline, 
			ActionType.Pin => Common.UI.ImageResources.Pin, 
			ActionType.Unpin => MultiResImageResources.Unpin, 
			ActionType.MarkAsRead => MultiResImageResources.Read, 
			ActionType.MarkAsUnread => MultiResImageResources.Unread, 
			ActionType.SetWatchForReply => MultiResImageResources.WatchOutline, 
			ActionType.SetWatchForNotReplied => MultiResImageResources.WatchNotReplied, 
			ActionType.Snooze => MultiResImageResources.Snooze, 
			ActionType.AddNote => MultiResImageResources.Note, 
			ActionType.Send => MultiResImageResources.Send, 
			ActionType.SendDelayed => MultiResImageResources.SendLater, 
			ActionType.SaveAsDraft => MultiResImageResources.FolderDraft, 
			ActionType.CreateTaskWithText => MultiResImageResources.CreateTask, 
			ActionType.CreateEventWithText => MultiResImageResources.CreateEvent, 
			_ => null, 
		};
	}
}
