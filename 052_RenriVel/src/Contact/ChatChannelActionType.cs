/*
 * Bit flags naming the actions and properties of a chat channel. Each member other than None is a
 * distinct power of two, from 1 up to 0x4000000, so one value can combine several, and None (zero)
 * means no flag is set.
 */
using System;

namespace RenriVel.Contact
{
	[Flags]
	public enum ChatChannelActionType
	{
		None = 0,
		LeaveChannel = 1,
		ArchiveChannel = 2,
		DeleteChannel = 4,
		InviteChannelMember = 8,
		KickChannelMember = 0x10,
		CanChangeChannelName = 0x20,
		CanChangeTopic = 0x40,
		CanChangeDescription = 0x80,
		RemindMe = 0x100,
		Reactions = 0x200,
		CreateChannel = 0x400,
		SaveMessage = 0x800,
		EditMessage = 0x1000,
		DeleteMessage = 0x2000,
		JoinChannel = 0x4000,
		UnarchiveChannel = 0x8000,
		CanChangeAnnouncement = 0x10000,
		IsReadOnly = 0x20000,
		Encrypted = 0x40000,
		DeleteOtherMessage = 0x80000,
		LinkExisting = 0x100000,
		EditNickname = 0x200000,
		CustomSounds = 0x400000,
		JoinPrivate = 0x800000,
		Mute = 0x1000000,
		Discover = 0x2000000,
		ViewProfile = 0x4000000,

	}
}
