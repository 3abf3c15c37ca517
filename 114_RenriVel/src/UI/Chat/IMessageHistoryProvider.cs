using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;

namespace RenriVel.UI.Chat;

/// <summary>
/// Pages through the messages of one chat for the chat view: older and later pages, whether more
/// exist, and which actions its messages and channel support.
/// </summary>
public interface IMessageHistoryProvider : IDisposable
{
    bool HasOlderMessages { get; }
    DateTime OldestMessageDate { get; }
    bool HasLaterMessages { get; }
    DateTime LatestMessageDate { get; }

    Task<ChatPage> GetOlderMessages(CancellationToken cancellationToken);
    Task<ChatPage> GetLaterMessages(CancellationToken cancellationToken);

    ChatMessageActionType GetSupportedMessageActions(IIMMessage message);
    ChatChannelActionType GetSupportedChannelActions(ChannelInfo channelInfo, IContact? selectedMember);

    /// <summary>
    /// Starts paging again from the newest messages.
    /// </summary>
    void Reset();
}
