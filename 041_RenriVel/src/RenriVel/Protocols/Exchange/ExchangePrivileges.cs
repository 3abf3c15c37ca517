/*
 * Defines Exchange folder permissions as static Privilege objects that share one namespace. The
 * first twelve are single rights, and each constructor passes false as the fourth argument. The
 * eight roles from Owner to Contributor, and All, pass true and list the privileges they contain
 * as trailing arguments. Static fields initialize in textual order, so a privilege must be
 * declared below everything it contains. If Owner were moved above ReadItems, for example, it
 * would receive null for that entry.
 */
using RenriVel.Accounts.AccessControl;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using Microsoft.Exchange.WebServices.Data;

namespace RenriVel.Protocols.Exchange;

public static class ExchangePrivileges
{
	public static Privilege CanCreateItems = new("http://zaltavik.com/ns/exchange/", "CanCreateItems", new PrivilegeDescription("en", "Can create items"), false);
	public static Privilege CanCreateSubFolders = new("http://zaltavik.com/ns/exchange/", "CanCreateSubFolders", new PrivilegeDescription("en", "Can create subfolders"), false);
	public static Privilege IsFolderOwner = new("http://zaltavik.com/ns/exchange/", "IsFolderOwner", new PrivilegeDescription("en", "Is folder owner"), false);
	public static Privilege IsFolderVisible = new("http://zaltavik.com/ns/exchange/", "IsFolderVisible", new PrivilegeDescription("en", "Is folder visible"), false);
	public static Privilege IsFolderContact = new("http://zaltavik.com/ns/exchange/", "IsFolderContact", new PrivilegeDescription("en", "Is folder contact"), false);
	public static Privilege EditItemsOwned = new("http://zaltavik.com/ns/exchange/", "EditItemsOwned", new PrivilegeDescription("en", "Edit owned items"), false);
	/// <summary>
	/// The All variants of edit and delete contain their Owned counterparts.
	/// </summary>
	public static Privilege EditItemsAll = new("http://zaltavik.com/ns/exchange/", "EditItemsAll", new PrivilegeDescription("en", "Edit all items"), false, EditItemsOwned);
	public static Privilege DeleteItemsOwned = new("http://zaltavik.com/ns/exchange/", "DeleteItemsOwned", new PrivilegeDescription("en", "Delete owned items"), false);
	public static Privilege DeleteItemsAll = new("http://zaltavik.com/ns/exchange/", "DeleteItemsAll", new PrivilegeDescription("en", "Delete all items"), false, DeleteItemsOwned);
	public static Privilege ReadItemsTimeOnly = new("http://zaltavik.com/ns/exchange/", "ReadItemsTimeOnly", new PrivilegeDescription("en", "Read items (time)"), false);
	public static Privilege ReadItemsTimeSubjectAndLocation = new("http://zaltavik.com/ns/exchange/", "ReadItemsTimeSubjectAndLocation", new PrivilegeDescription("en", "Read items (time, subject and location)"), false, ReadItemsTimeOnly);
	/// <summary>
	/// The read rights form a chain. ReadItems contains ReadItemsTimeSubjectAndLocation, which
	/// contains ReadItemsTimeOnly.
	/// </summary>
	public static Privilege ReadItems = new("http://zaltavik.com/ns/exchange/", "ReadItems", new PrivilegeDescription("en", "Read items (everything)"), false, ReadItemsTimeSubjectAndLocation);
	/// <summary>
	/// Owner is the only role holding all eight top-level rights, including IsFolderOwner and
	/// IsFolderContact.
	/// </summary>
	public static Privilege Owner = new("http://zaltavik.com/ns/exchange/", "Owner", new PrivilegeDescription("en", "Owner"), true, CanCreateItems, CanCreateSubFolders, IsFolderOwner, IsFolderVisible, IsFolderContact, EditItemsAll, DeleteItemsAll, ReadItems);
	/// <summary>
	/// PublishingEditor is Owner without IsFolderOwner and IsFolderContact. Editor then drops
	/// CanCreateSubFolders as well.
	/// </summary>
	public static Privilege PublishingEditor = new("http://zaltavik.com/ns/exchange/", "PublishingEditor", new PrivilegeDescription("en", "Publishing editor"), true, CanCreateItems, CanCreateSubFolders, IsFolderVisible, EditItemsAll, DeleteItemsAll, ReadItems);
	public static Privilege Editor = new("http://zaltavik.com/ns/exchange/", "Editor", new PrivilegeDescription("en", "Editor"), true, CanCreateItems, IsFolderVisible, EditItemsAll, DeleteItemsAll, ReadItems);
	/// <summary>
	/// PublishingAuthor matches PublishingEditor, except that it can edit and delete only owned
	/// items. Author then drops CanCreateSubFolders.
	/// </summary>
	public static Privilege PublishingAuthor = new("http://zaltavik.com/ns/exchange/", "PublishingAuthor", new PrivilegeDescription("en", "Publishing author"), true, CanCreateItems, CanCreateSubFolders, IsFolderVisible, EditItemsOwned, DeleteItemsOwned, ReadItems);
	public static Privilege Author = new("http://zaltavik.com/ns/exchange/", "Author", new PrivilegeDescription("en", "Author"), true, CanCreateItems, IsFolderVisible, EditItemsOwned, DeleteItemsOwned, ReadItems);
	/// <summary>
	/// NoneditingAuthor is Author without EditItemsOwned, so it can delete its own items but not
	/// edit them.
	/// </summary>
	public static Privilege NoneditingAuthor = new("http://zaltavik.com/ns/exchange/", "NoneditingAuthor", new PrivilegeDescription("en", "Non-editing author"), true, CanCreateItems, IsFolderVisible, DeleteItemsOwned, ReadItems);
	/// <summary>
	/// Reviewer can see the folder and read items but cannot create, edit or delete.
	/// </summary>
	public static Privilege Reviewer = new("http://zaltavik.com/ns/exchange/", "Reviewer", new PrivilegeDescription("en", "Reviewer"), true, IsFolderVisible, ReadItems);
	/// <summary>
	/// Contributor can create items and see the folder but holds no read right.
	/// </summary>
	public static Privilege Contributor = new("http://zaltavik.com/ns/exchange/", "Contributor", new PrivilegeDescription("en", "Contributor"), true, CanCreateItems, IsFolderVisible);
	/// <summary>
	/// All groups the eight roles, not the single rights directly.
	/// </summary>
	public static Privilege All = new("http://zaltavik.com/ns/exchange/", "All", new PrivilegeDescription("en", "All"), true, Owner, PublishingEditor, Editor, PublishingAuthor, Author, NoneditingAuthor, Reviewer, Contributor);
}
