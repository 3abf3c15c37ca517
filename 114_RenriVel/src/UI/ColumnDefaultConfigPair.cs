/*
 * Pairs two ColumnConfigKind values, one for the usual view and one for the searching view, and
 * exposes a fixed set of shared static pairs for contacts, tasks, events, notes, indexed
 * attachments, mails and conversations. A pair cannot change after construction. Equality and
 * hashing compare both kinds by value, so two separately built pairs with the same kinds match as
 * dictionary keys.
 */
using System;

namespace RenriVel.UI;

public class ColumnDefaultConfigPair
{
    /// <summary>
    /// Stores both kinds as given; nothing requires them to differ, and the indexed-attachment
    /// pairs below pass the same kind twice.
    /// </summary>
    public ColumnDefaultConfigPair(ColumnConfigKind usual, ColumnConfigKind searching)
	{
		Usual = usual;
		Searching = searching;
	}

    public ColumnConfigKind Usual { get; }

    /// <summary>
    /// Kind used while searching; every pair below puts a WithFolder kind here except the three
    /// indexed-attachment pairs.
    /// </summary>
    public ColumnConfigKind Searching { get; }

    public static readonly ColumnDefaultConfigPair ContactsAddressBook = 
        new(ColumnConfigKind.ContactsAddressBook, ColumnConfigKind.ContactsAddressBookWithFolder);
    public static readonly ColumnDefaultConfigPair ContactsByLocation = 
        new(ColumnConfigKind.ContactsByLocation, ColumnConfigKind.ContactsByLocationWithFolder);
    public static readonly ColumnDefaultConfigPair ContactsByCompany = 
        new(ColumnConfigKind.ContactsByCompany, ColumnConfigKind.ContactsByCompanyWithFolder);
    public static readonly ColumnDefaultConfigPair ContactsCustom = 
        new(ColumnConfigKind.ContactsCustom, ColumnConfigKind.ContactsCustomWithFolder);
    public static readonly ColumnDefaultConfigPair ContactsPhoneList = 
        new(ColumnConfigKind.ContactsPhoneList, ColumnConfigKind.ContactsPhoneListWithFolder);
    public static readonly ColumnDefaultConfigPair ContactsPeople = 
        new(ColumnConfigKind.ContactsPeople, ColumnConfigKind.ContactsPeopleWithFolder);
    public static readonly ColumnDefaultConfigPair TasksAll = 
        new(ColumnConfigKind.TasksAll, ColumnConfigKind.TasksAllWithFolder);
    public static readonly ColumnDefaultConfigPair TasksUpcoming = 
        new(ColumnConfigKind.TasksUpcoming, ColumnConfigKind.TasksUpcomingWithFolder);
    public static readonly ColumnDefaultConfigPair TasksCompleted = 
        new(ColumnConfigKind.TasksCompleted, ColumnConfigKind.TasksCompletedWithFolder);
    public static readonly ColumnDefaultConfigPair Events = 
        new(ColumnConfigKind.Events, ColumnConfigKind.EventsWithFolder);
    public static readonly ColumnDefaultConfigPair Notes = 
        new(ColumnConfigKind.Notes, ColumnConfigKind.NotesWithFolder);
    /// <summary>
    /// The indexed-attachment pairs use one kind for both views, so searching keeps the same column
    /// set.
    /// </summary>
    public static readonly ColumnDefaultConfigPair IndexedAttachmentsSender = 
        new(ColumnConfigKind.IndexedAttachmentsSender, ColumnConfigKind.IndexedAttachmentsSender);
    public static readonly ColumnDefaultConfigPair IndexedAttachmentsReceiver = 
        new(ColumnConfigKind.IndexedAttachmentsReceiver, ColumnConfigKind.IndexedAttachmentsReceiver);
    public static readonly ColumnDefaultConfigPair IndexedAttachmentsMixed = 
        new(ColumnConfigKind.IndexedAttachmentsMixed, ColumnConfigKind.IndexedAttachmentsMixed);
    public static readonly ColumnDefaultConfigPair Mails = 
        new(ColumnConfigKind.Mail, ColumnConfigKind.MailsWithFolder);
    public static readonly ColumnDefaultConfigPair MailsOutgoing = 
        new(ColumnConfigKind.MailOutgoing, ColumnConfigKind.MailsWithFolderOutgoing);
    public static readonly ColumnDefaultConfigPair Conversations = 
        new(ColumnConfigKind.Conversations, ColumnConfigKind.ConversationsWithFolder);
    public static readonly ColumnDefaultConfigPair ConversationsOutgoing = 
        new(ColumnConfigKind.ConversationsOutgoing, ColumnConfigKind.ConversationsWithFolderOutgoing);

	public override bool Equals(object obj)
	{
		// Two pairs are equal when both kinds match, whichever instances they are.
		if(obj is ColumnDefaultConfigPair other)
		{
			return Usual == other.Usual && Searching == other.Searching;
		}
		// For null or any other type this falls back to object reference equality, which yields
		// false.
		return base.Equals(obj);
	}

	public override int GetHashCode()
	{
		// Puts Usual in the upper 16 bits and XORs Searching into the lower bits; e.g. with Usual
		// 3 and Searching 5, the hash is 196608 ^ 5 = 196613. Equal pairs always give equal
		// hashes, as Equals requires.
		int hash = (int)Usual << 16;
		hash ^= (int)Searching;
		return hash;
	}
}
