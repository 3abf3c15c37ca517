/*
 * Installs itself as the shared application's delegate and saves the previous delegate, so that
 * selectors it does not implement are forwarded there. It also opens Spotlight search results.
 * When a Spotlight activity arrives, its identifier is parsed into item type, account and oid. For
 * messages, the indexer finds the account and the message is shown in a mail form. Uninstall
 * restores the saved delegate only while this object is still the current delegate, so calling it
 * without a prior Install does nothing.
 */
using System;
using System.Linq;
using AppKit;
using CoreSpotlight;
using Foundation;
using RenriVel.Accounts;
using RenriVel.Logging;
using Microsoft.Extensions.DependencyInjection;
using ObjCRuntime;

namespace RenriVel.Mac.Spotlight
{
	public class SpotlightDelegate : NSApplicationDelegate
	{
		INSApplicationDelegate prev;
		SpotlightIndexer indexer;

		public SpotlightDelegate(SpotlightIndexer indexer)
		{
			this.indexer = indexer;
		}

		public void Install()
		{
			// Without this guard a second Install would save this object as prev, and forwarding
			// would then point back at itself.
			if (NSApplication.SharedApplication.Delegate == this)
				return;

			prev = NSApplication.SharedApplication.Delegate;
			NSApplication.SharedApplication.Delegate = this;
		}

		public void Uninstall()
		{
			if (NSApplication.SharedApplication.Delegate != this)
				return;

			NSApplication.SharedApplication.Delegate = prev;
			prev = null;
		}

		public override bool RespondsToSelector(Selector sel)
		{
			// Reporting the previous delegate's selectors as handled lets the runtime ask
			// forwardingTargetForSelector where to send them.
			if (prev is NSObject && (prev as NSObject).RespondsToSelector(sel))
				return true;

			return base.RespondsToSelector(sel);
		}

		[Export("forwardingTargetForSelector:")]
		public virtual nint ForwardingTargetForSelector(Selector sel)
		{
			// Returning the previous delegate's native handle makes the Objective-C runtime resend
			// the unhandled message to it.
			return prev.Handle;
		}

		[Export("application:continueUserActivity:restorationHandler:")]
		public override bool ContinueUserActivity(NSApplication application, NSUserActivity userActivity, ContinueUserActivityRestorationHandler restorationHandler)
		{
			// Only activities of the Spotlight item type are handled; any other activity type is
			// still answered with true below.
			if (userActivity.ActivityType == CSSearchableItem.ActionType.ToString())
			{
				if (userActivity.UserInfo?[CSSearchableItem.ActivityIdentifier] is NSString identifier)
				{
					try
					{
						OpenItemWithSpotlightIdentifier(identifier.ToString());
					}
					catch (Exception)
					{
						// Ignore opening error.
					}
				}
			}

			// Returns true in every case, including when the identifier was missing or opening the
			// item threw.
			return true;
		}

		void OpenItemWithSpotlightIdentifier(string identifier)
		{
			// Identifiers that fail to parse, and unrecognised type prefixes, are ignored without
			// any error.
			if (identifier.TryParseSpotlightId(out string itemType, out string accountId, out ulong oid))
			{
				if (itemType == "msg")
					OpenMessage(oid, accountId);
				else if (itemType == "evt")
					OpenEvent(oid, accountId);
				else if (itemType == "con")
					OpenContact(oid, accountId);
				else if (itemType == "tsk")
					OpenTask(oid, accountId);
				else if (itemType == "not")
					OpenNote(oid, accountId);
			}
		}

		void OpenMessage(ulong oid, string accountId)
		{
			var account = indexer?.FindAccountWithIdentifier(accountId);

			if (account != null)
			{
				// Filters the account's all-items folder by oid and takes the first match; a null
				// indexer or an unknown account skips this step entirely.
				var msg = account.FolderCache.AllItemFolder.CreateFilteredFolder(new RenriVel.Storage.Query.QueryDefinition(new RenriVel.Storage.Query.OidQuery(oid)), false).MailItems.FirstOrDefault();

				if (msg != null)
					RenriVel.UI.Forms.formMail.ShowMailForm(msg);
			}
		}

		void OpenEvent(ulong oid, string accountId)
		{
		}

		void OpenContact(ulong oid, string accountId)
		{
		}

		void OpenTask(ulong oid, string accountId)
		{
		}

		void OpenNote(ulong oid, string accountId)
		{
		}
	}
}
