namespace RenriVel.Storage.Category;

using System;

[Flags]
[Serializable]
public enum CategoryObjectFlags : int
{
  /// <summary>
  /// Bit 0 is unused. The type bits from 0x20000 match CategoryTypeQuery's type &lt;&lt; 16.
  /// </summary>
  Localize = 0x1 << 1,
  System = 0x1 << 2,
  NeverUsed = 0x1 << 3,
  Deleted = 0x1 << 4,
  Unsynchronized = 0x1 << 5,
  WithoutColor = 0x1 << 6,
  /// <summary>
  /// Set on a category to be removed from the store when the categories are next loaded.
  /// </summary>
  DoDelete = 0x1 << 7,
  /// <summary>
  /// Set on a category whose rename has not been carried out yet; a successful rename clears it.
  /// </summary>
  PendingRename = 0x1 << 8,
  /// <summary>
  /// A Gmail label as the server lists it; UseInClientOnly and HiddenFromUser mark Gmail's system
  /// labels (INBOX, SENT, DRAFT, IMPORTANT), which the client uses but does not show.
  /// </summary>
  Server = 0x1 << 9,
  UseInClientOnly = 0x1 << 10,
  HiddenFromUser = 0x1 << 11,
  /// <summary>
  /// The options an Exchange server category carries.
  /// </summary>
  DisableDeleteNotification = 0x1 << 12,
  DisableUndoAll = 0x1 << 13,
  DisableUndoNoteClassTestFailed = 0x1 << 14,
  DisableUndoNothing = 0x1 << 15,
  Mail = 0x20000,
  Contact = 0x40000,
  Event = 0x80000,
  Task = 0x100000,
  Note = 0x200000,
  /// <summary>
  /// Options taken over from the former version's categories: not applied by mail filters, not
  /// offered for events or tasks, and the Important, Spam, Public and Mark-as-read categories.
  /// </summary>
  DisableOnMailFilter = 0x1 << 22,
  DisableOnEvent = 0x1 << 23,
  DisableOnTask = 0x1 << 24,
  IsImportant = 0x1 << 25,
  IsSpam = 0x1 << 26,
  IsPublic = 0x1 << 27,
  MarkAsRead = 0x1 << 28,
  /// <summary>
  /// A built-in mail category: localized, not used yet (0x2000A).
  /// </summary>
  Fixed = Localize | NeverUsed | Mail,
  /// <summary>
  /// A built-in category for every item type (0x3E000A).
  /// </summary>
  Default = Fixed | Contact | Event | Task | Note
}
