using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Drawing;
using RenriVel.Common.UI;
using RenriVel.Data.Container;
using RenriVel.Data.Contact;
using RenriVel.Data.Conversation;
using RenriVel.Data.Mail;
using RenriVel.Images;
using RenriVel.Internals.Logger;
using RenriVel.Threading;
using RenriVel.Threading.Tasks;
using RenriVel.UI.Categories;
using RenriVel.UI.Data;
using RenriVel.UI.Data.ListView;
using RenriVel.UI.Menus;
using RenriVel.UI.Properties;
using Settings = RenriVel.Internals.Settings;
using RenriVel.Data.Container.Matching;
using RenriVel.Internals.Data.Account;
using RenriVel.Internals.Data.Graph;
using RenriVel.Internals.Data.Lists;
using RenriVel.Internals.Threading.Tasks;
using RenriVel.Threading.Synchronization;
using RenriVel.UI.Filters;
using RenriVel.UI.Threading.Tasks;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.Settings;
using RenriVel.Common.UI.Forms;
using RenriVel.Internals.Data.Contact;
using RenriVel.Internals.Data.KeyValueStore;
using RenriVel.Internals.Importing;
using RenriVel.Internals.Input;
using RenriVel.Internals.Net;
using RenriVel.Internals.Parsing;
using RenriVel.Internals.Security;
using RenriVel.Internals.Statistics;
using RenriVel.Native;
using RenriVel.Process;
using RenriVel.Settings.Client;
using RenriVel.UI.Compatibility;
using RenriVel.UI.Controls.Common;
using RenriVel.UI.Controls.Settings;
using RenriVel.UI.Drawing;
using RenriVel.UI.Forms;
using RenriVel.UI.Properties.Search;
using RenriVel.UI.QuickActions;
using RenriVel.UI.Threading.Tasks.Search;
using RenriVel.UI.Utils;
using Image = RenriVel.UI.Images.Image;
using Direction = RenriVel.UI.Search.Direction;
using ImageList = RenriVel.UI.Images.ImageList;
using RenriVel.Data.Account.Settings;
using RenriVel.Data.Account.Settings.Security;
using RenriVel.Data.Auth;
using RenriVel.Data.Container.Collection.Container;
using RenriVel.Data.Container.Collection.Matching;
using RenriVel.Data.Contact.Settings;
using RenriVel.Data.Conversation.Settings;
using RenriVel.Data.ListView;
using RenriVel.Internals.Data.Container.Matching;
using RenriVel.Internals.Logger.Import;
using RenriVel.UI.Data.Conversation;
using RenriVel.UI.Data.Drawing;
using RenriVel.UI.Data.ListView.Conversation;
using RenriVel.UI.Native.Windows;
using RenriVel.UI.QuickActions.Data;
using RenriVel.UI.Threading.Tasks.Conversation;
using Icon = RenriVel.UI.Controls.Common.Icon;

namespace RenriVel.UI.Controls.Mail;

public partial class controlConversations : controlConversationsNonGenericParent, RenriVel.UI.Categories.ICategoryGroupEditable, IControlWithPopup
{
	/// <summary>
	/// Unhooks events and frees managed components only on explicit disposal; on the finalizer path
	/// those objects may already be collected, so only the abort flag is set.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// The settings store and SystemEvents outlive this control; an attached handler would
			// keep the list reachable and run against a disposed control, so every subscription is
			// removed here.
			RenriVel.Program.Settings.ValueStored -= new System.EventHandler<RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs>(Settings_ValueStored);
			CleanUnreadFolder();
			// Removing a delegate built from the same method detaches the earlier subscription;
			// removing one never added does nothing.
			classificationsMenuItem.DropDownOpening -= new System.EventHandler(ClassificationsMenuItem_DropDownOpening);
			RenriVel.Common.UI.SystemEvents.LocaleChanged -= new System.EventHandler(SystemEvents_LocaleChanged);
			// components is null when the designer created no container components.
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
		// Runs even when called from the finalizer, and after base disposal, so a loader that
		// reads this flag stops once the control is gone. Volatile.Write makes the store visible
		// to other threads without a lock.
		System.Threading.Volatile.Write(ref abortItemCount, (short)1);
	}
}
