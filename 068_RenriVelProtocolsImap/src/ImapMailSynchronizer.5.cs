/*
 * Describes snooze flag changes as store diffs. Each diff turns the previous snooze time into the
 * custom flag keyword to remove, and gives readable text for logs; a zero time maps to a fixed MIN
 * keyword, while any other time is written as Unix seconds.
 */
using System;
using System.Buffers;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;

namespace RenriVel.Protocols.Imap
{
	internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
	{
		private partial class SnoozedStoreDiff : ICustomFlagStoreDiff, IStoreDiff
		{
			public string GetOldFlag()
			{
				// Zero ticks is the default DateTime, which gets the MIN keyword instead of a
				// seconds value.
				if (OldValue.Ticks == 0L)
				{
					return "$SnoozedUntil_MIN";
				}
				// DateTimeOffset takes its offset from the DateTime Kind, so a local or
				// unspecified time is shifted by the local zone first; a UTC time one minute past
				// the Unix epoch gives $SnoozedUntil_60.
				return "$SnoozedUntil_" + new DateTimeOffset(OldValue).ToUnixTimeSeconds();
			}

			public override string ToString()
			{
				return "Mark as Snoozed until " + NewValue.ToString("s");
			}
		}

		private class UnSnoozedStoreDiff : ICustomFlagStoreDiff, IStoreDiff
		{
			public DateTime OldValue { get; }

			public UnSnoozedStoreDiff(DateTime oldValue)
			{
				OldValue = oldValue;
			}

			public override bool Equals(object obj)
			{
				// The same reference is equal at once; otherwise only another UnSnoozedStoreDiff
				// with the same OldValue matches.
				if (this != obj)
				{
					if (obj is UnSnoozedStoreDiff unSnoozedStoreDiff)
					{
						return unSnoozedStoreDiff.OldValue == OldValue;
					}
					return false;
				}
				return true;
			}

			public string GetOldFlag()
			{
				if (OldValue.Ticks == 0L)
				{
					return "$SnoozedUntil_MIN";
				}
				return "$SnoozedUntil_" + new DateTimeOffset(OldValue).ToUnixTimeSeconds();
			}

			public override string ToString()
			{
				// The "s" format gives a sortable timestamp without a zone suffix.
				string str = OldValue.ToString("s");
				return "Remove Snooze at " + str;
			}
		}
	}
}
