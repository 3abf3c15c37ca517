/*
 * Hooks into the shared NSApplication as its delegate so that choosing one of the app's results in
 * a Spotlight search can open the matching item. Install remembers whichever delegate was there
 * before, and selectors this class does not implement are passed on to that earlier delegate. A
 * continued user activity carries an identifier, which is parsed into a type prefix, a folder and
 * an item id and then routed by prefix. Messages are found through SpotlightUpdater.Instance and
 * shown in a mail form. Uninstall puts the earlier delegate back.
 */
using System;
using System.Linq;

using AppKit;
using CoreSpotlight;
using Foundation;

using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;

using RenriVel.UI.Forms;

namespace RenriVel.Mac
{
    public class SpotlightDelegate : NSApplicationDelegate
    {
        private INSApplicationDelegate prev = null;

        public void Install()
        {
            var app = NSApplication.SharedApplication;
            // Installing twice does nothing, so prev is never set to this instance, which would
            // make forwarding point back at itself.
            if (app.Delegate == this) return;
            prev = app.Delegate;
            app.Delegate = this;
        }

        public void Uninstall()
        {
            var app = NSApplication.SharedApplication;
            if (app.Delegate == this)
            {
                // The earlier delegate is restored only while this object is still the delegate,
                // so a delegate installed later is not replaced.
                app.Delegate = prev;
                prev = null;
            }
        }

        public override bool RespondsToSelector(ObjCRuntime.Selector sel)
        {
            // Answers yes for selectors the earlier delegate handles, so the runtime then asks
            // forwardingTargetForSelector where to send them.
            if ((prev as NSObject)?.RespondsToSelector(sel) == true) return true;
            return base.RespondsToSelector(sel);
        }

        [Export("forwardingTargetForSelector:")]
        public virtual nint ForwardingTargetForSelector(ObjCRuntime.Selector sel)
        {
            // Every selector forwarded here goes to the earlier delegate's native object.
            return ((ObjCRuntime.INativeObject)prev).Handle;
        }

        [Export("application:continueUserActivity:restorationHandler:")]
        public override bool ContinueUserActivity(NSApplication application, NSUserActivity userActivity, ContinueUserActivityRestorationHandler restorationHandler)
        {
            // Only Spotlight result activities are acted on; every activity, including failed
            // lookups, is reported as handled.
            if (userActivity.ActivityType == CSSearchableItem.ActionType.ToString())
            {
                NSString identifier = (userActivity.UserInfo?[CSSearchableItem.ActivityIdentifier] as NSString);
                if (identifier != null)
                {
                    try
                    {
                        OpenItemWithSpotlightIdentifier(identifier.ToString());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return true;
        }

        private void OpenItemWithSpotlightIdentifier(string identifier)
        {
            string folder;
            string prefix;
            ulong itemId;
            // A parse failure or an unknown prefix opens nothing; the folder part is passed to the
            // openers as the account identifier.
            if (SpotlightExtensions.TryParseSpotlightId(identifier, out prefix, out folder, out itemId))
            {
                switch (prefix)
                {
                    case SpotlightUpdater.MessagesPrefix:
                        OpenMessage(itemId, folder);
                        break;
                    case SpotlightUpdater.EventsPrefix:
                        OpenEvent(itemId, folder);
                        break;
                    case SpotlightUpdater.ContactsPrefix:
                        OpenContact(itemId, folder);
                        break;
                    case SpotlightUpdater.TasksPrefix:
                        OpenTask(itemId, folder);
                        break;
                }
            }
        }

        private void OpenMessage(ulong oid, string accountId)
        {
            var updater = SpotlightUpdater.Instance;
            // Accounts are matched by configuration UID, and the result is null while no updater
            // is initialized.
            var account = updater?.FindAccountWithIdentifier(accountId);
            if (account != null)
            {
                // Narrows the account's all-items folder to the item with this oid, so the first
                // mail item is the match if it still exists.
                var folder = account.FolderCache.AllItemFolder.CreateFilteredFolder(new QueryDefinition(new OidQuery(oid)));
                var mail = folder.MailItems.FirstOrDefault();
                if (mail != null)
                    formMail.ShowMailForm(mail as IMail);
            }
        }

        private void OpenEvent(ulong oid, string accountId)
        {
        }

        private void OpenContact(ulong oid, string accountId)
        {
        }

        private void OpenTask(ulong oid, string accountId)
        {
        }
    }
}
