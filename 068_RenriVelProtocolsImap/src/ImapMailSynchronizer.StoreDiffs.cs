using System;

namespace RenriVel.Protocols.Imap
{
	internal partial class ImapMailSynchronizer
	{
		/// <summary>
		/// One change of a message's state that StoreDiffAsync sends to the server as a single
		/// STORE for all the items that share it, instead of uploading the items.
		/// </summary>
		private interface IStoreDiff
		{
		}

		/// <summary>A diff that needs custom flags (keywords) on the server.</summary>
		private interface ICustomFlagStoreDiff
		{
		}

		/// <summary>A diff that adds or removes a tag (a custom flag used as a tag, or a Gmail label).</summary>
		private interface ITagStoreDiff
		{
			string Tag { get; }
		}

		/// <summary>
		/// Marks a cache item whose change cannot be sent as one diff (several destinations point
		/// to it); such items are uploaded.
		/// </summary>
		private sealed class UnusableStoreDiff : IStoreDiff
		{
			public static readonly UnusableStoreDiff Instance = new UnusableStoreDiff();

			private UnusableStoreDiff() { }

			public override string ToString() => "Unusable";
		}

		private sealed class ReadStoreDiff : IStoreDiff
		{
			public static readonly ReadStoreDiff Instance = new ReadStoreDiff();

			public override string ToString() => "Mark as Read";
		}

		private sealed class UnReadStoreDiff : IStoreDiff
		{
			public static readonly UnReadStoreDiff Instance = new UnReadStoreDiff();

			public override string ToString() => "Mark as Unread";
		}

		private sealed class PinnedStoreDiff : IStoreDiff
		{
			public static readonly PinnedStoreDiff Instance = new PinnedStoreDiff();

			public override string ToString() => "Mark as Pinned";
		}

		private sealed class UnPinnedStoreDiff : IStoreDiff
		{
			public static readonly UnPinnedStoreDiff Instance = new UnPinnedStoreDiff();

			public override string ToString() => "Mark as Unpinned";
		}

		private sealed class FlaggedStoreDiff : IStoreDiff
		{
			public static readonly FlaggedStoreDiff Instance = new FlaggedStoreDiff();

			public override string ToString() => "Mark as Flagged";
		}

		private sealed class UnFlaggedStoreDiff : IStoreDiff
		{
			public static readonly UnFlaggedStoreDiff Instance = new UnFlaggedStoreDiff();

			public override string ToString() => "Mark as Unflagged";
		}

		private sealed class RepliedStoreDiff : IStoreDiff
		{
			public static readonly RepliedStoreDiff Instance = new RepliedStoreDiff();

			public override string ToString() => "Mark as Replied";
		}

		private sealed class AddedTagStoreDiff : ITagStoreDiff, IStoreDiff
		{
			public string Tag { get; }

			public AddedTagStoreDiff(string tag)
			{
				Tag = tag;
			}

			public override string ToString() => "Add tag " + Tag;
		}

		private sealed class RemovedTagStoreDiff : ITagStoreDiff, IStoreDiff
		{
			public string Tag { get; }

			public RemovedTagStoreDiff(string tag)
			{
				Tag = tag;
			}

			public override string ToString() => "Remove tag " + Tag;
		}

		private partial class SnoozedStoreDiff
		{
			/// <summary>The snooze time the items had before; its flag is dropped.</summary>
			public DateTime OldValue { get; }

			/// <summary>The time the items are snoozed until.</summary>
			public DateTime NewValue { get; }

			public SnoozedStoreDiff(DateTime oldValue, DateTime newValue)
			{
				OldValue = oldValue;
				NewValue = newValue;
			}
		}
	}
}
