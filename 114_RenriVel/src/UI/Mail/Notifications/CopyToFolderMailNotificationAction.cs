/*
 * Defines a folder action whose own code sets only the CopyToFolder type and name and the copy
 * title template. The base class builds the title, the data and the equality checks.
 */
using RenriVel.QuickActions;
using RenriVel.QuickActions.Resources;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Mail.Notifications;

public class CopyToFolderMailNotificationAction : FolderMailNotificationAction
{
	public CopyToFolderMailNotificationAction(Folder folder) : base(folder)
	{
	}

	public override ActionType? ActionType => QuickActions.ActionType.CopyToFolder;

	public override string Name => "CopyToFolder";

	protected override string FullTitleTemplate => Base.CopyTo;
}
