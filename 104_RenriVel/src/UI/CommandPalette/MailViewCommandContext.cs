using System.Collections.Generic;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.MainViewControls;

namespace RenriVel.UI.CommandPalette;

/// <summary>
/// What a palette command sees of the mail view: the view, its message list, its message detail
/// and its folder header, the folder shown and the messages the command acts on.
/// </summary>
public sealed class MailViewCommandContext(
    ControlMainViewMail activeMailView,
    controlMessagesContainer messages,
    ControlMailDetail messageDetail,
    ControlFilterAndFolderHeader filterAndFolderHeader
  ) : CommandExecutionContext
{
    public ControlMainViewMail ActiveMailView { get; } = activeMailView;

    public controlMessagesContainer Messages { get; } = messages;

    public ControlMailDetail MessageDetail { get; } = messageDetail;

    public ControlFilterAndFolderHeader FilterAndFolderHeader { get; } = filterAndFolderHeader;

    /// <summary>The folder new messages of the view go to, i.e. the folder shown.</summary>
    public Folder? CurrentFolder => Messages.FolderNew;

    /// <summary>The selected messages, which the mail commands act on.</summary>
    public IEnumerable<MailItem> GetActionableItems() => ActiveMailView.SelectedMessages;
}
