/*
 * Defines a folder action whose own code sets only the MoveToFolder type and name and the move
 * title template. The base class builds the title, the data and the equality checks.
 */
using RenriVel.QuickActions;
using RenriVel.QuickActions.Resources;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Mail.Notifications;

public class MoveToFolderMailNotificationAction : FolderMailNotificationAction
{
	public MoveToFolderMailNotificationAction(Folder folder) : base(folder)
	{
	}

	public override ActionType? ActionType => QuickActions.ActionType.MoveToFolder;

	public override string Name => "MoveToFolder";

	protected override string FullTitleTemplate => Base.MoveTo;
}
