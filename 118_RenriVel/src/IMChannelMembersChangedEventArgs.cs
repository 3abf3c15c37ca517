/*
 * Event data describing a membership change for a channel contact on an IIMAccount, with an
 * optional member count.
 */
using System;
using System.Collections.Generic;

using RenriVel.Accounts;
using RenriVel.Storage.Application.Contact;

namespace RenriVel;

public class IMChannelMembersChangedEventArgs : EventArgs
{
    public List<ContactItem> RemovedMembers { get; } = [];

    public List<ContactItem> AddedMembers { get; } = [];

    public IMChannelMembersChangedEventArgs(IIMAccount account, ContactItem channel, IEnumerable<ContactItem> removedMembers, IEnumerable<ContactItem> addedMembers, int? membersCount)
    {
        this.Account = account;
        this.Channel = channel;
        // AddRange copies the given contacts, so later changes to the caller's sequences do not
        // reach these lists.
        this.RemovedMembers.AddRange(removedMembers);
        this.AddedMembers.AddRange(addedMembers);
        this.MembersCount = membersCount;
    }

    public IIMAccount Account { get; }

    public ContactItem Channel { get; }

    public int? MembersCount { get; }
}
