/*
 * Answers what the user may do in a Matrix account: which channel and message actions to offer, a
 * fixed reply and online-status policy, and how matrix.to links map to a local open-message URI.
 * Channel actions combine fixed defaults with the permissions stored on the channel's contact.
 */
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.IM;

namespace RenriVel.Protocols.Matrix
{
	internal sealed class MatrixCapabilityOperations
	{
		private readonly MatrixAccount account;

		public MatrixCapabilityOperations(MatrixAccount account)
		{
			this.account = account;
		}

		public bool CanReplyToMessage(ContactIM channel)
		{
			return true;
		}

		public ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user)
		{
			return new ExtendedOnlineStatus(OnlineStatus.Offline, "");
		}

		public bool HasArchivedMessages(ContactIM user)
		{
			// A LastMessage of "0" means nothing is archived, and any other value, null included,
			// counts as having archived messages.
			return user.LastMessage != "0";
		}

		public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, IContact selectedMember)
		{
			ChatChannelActionType actionTypes = ChatChannelActionType.EditNickname | ChatChannelActionType.CustomSounds;
			if (channel.IsEmpty)
			{
				// An empty channel replaces the defaults instead of adding to them.
				actionTypes = ChatChannelActionType.InviteChannelMember | ChatChannelActionType.CanChangeDescription | ChatChannelActionType.JoinPrivate | ChatChannelActionType.Mute | ChatChannelActionType.LeaveChannel;
				if (channel.IsPrivate)
				{
					actionTypes |= ChatChannelActionType.Discover;
				}

				return actionTypes;
			}

			if (!channel.IsMember)
				actionTypes |= ChatChannelActionType.JoinChannel;

			var contactItem = account.ContactsFolder.ContactItems.FindItemByUniqueId(channel.Uid);
			// With no contact or no primary IM there are no stored permissions, so only the
			// defaults and the join flags apply.
			if (contactItem?.PrimaryIM == null)
			{
				if (channel.ContactType == IMContactType.Chat)
				{
					actionTypes |= ChatChannelActionType.JoinPrivate;
				}

				return actionTypes;
			}

			var effectiveActionTypes = contactItem.PrimaryIM.Permissions | actionTypes;

			if (selectedMember != null)
			{
				if (account.UserUin == selectedMember.PrimaryIM?.Uin)
				{
					// Mute is dropped when the selected member is the account's own user.
					effectiveActionTypes &= ~ChatChannelActionType.Mute;
				}
			}

			if (contactItem.PrivacyClass.Class == StandardContactClass.Public && contactItem.PrimaryIM.Flags.HasFlag(ContactChatFlags.IsPublic))
			{
				// Public contacts flagged IsPublic never offer JoinChannel.
				effectiveActionTypes &= ~ChatChannelActionType.JoinChannel;
			}

			return effectiveActionTypes;
		}

		public ChatMessageActionType GetSupportedMessageActions(IIMMessage? message)
		{
			if (message == null || message.Flags.HasFlag(IMFlags.MarkMessageAsReadOnLoad))
				return ChatMessageActionType.None;

			var messageActionType = ChatMessageActionType.Report;

			if (message.Sender?.PrimaryIM?.Uin == account.UserUin)
			{
				messageActionType |= ChatMessageActionType.DeleteMessage | ChatMessageActionType.EditMessage;
			}

			if (message.Flags.HasFlag(IMFlags.DecryptionFailed))
			{
				// A failed decryption removes Delete but leaves Edit on the user's own messages.
				messageActionType &= ~ChatMessageActionType.DeleteMessage;
			}

			return messageActionType;
		}

		public Task<string?> TransformUriToLocal(Uri uri)
		{
			string? localUri = null;
			if (uri.Host == "matrix.to")
			{
				if (new Uri(new Uri(uri.Scheme + "://" + uri.Host), uri.Fragment.TrimStart('#')) is { Segments.Length: >= 3 } uri2)
				{
					string userId = uri2.Segments[1].TrimEnd('/');
					string ts = uri2.Segments[2].TrimEnd('/');
					localUri = $"openmessage://host?userid={userId}&ts={ts}";
				}
			}

			return Task.FromResult(localUri);
		}
	}
}
