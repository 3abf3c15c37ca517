using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Drawing;
using RenriVel.Common.UI;
using RenriVel.UI.Categories;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Forms;
using RenriVel.UI.Forms;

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
#if OLDER_LIST_ENGINE // the list of UI/Controls (left out) hooked these and counted items in the background; this list does neither
			// The settings store and SystemEvents outlive this control; an attached handler would
			// keep the list reachable and run against a disposed control, so every subscription is
			// removed here.
			RenriVel.Program.Settings.ValueStored -= new System.EventHandler<RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs>(Settings_ValueStored);
			CleanUnreadFolder();
			// Removing a delegate built from the same method detaches the earlier subscription;
			// removing one never added does nothing.
			classificationsMenuItem.DropDownOpening -= new System.EventHandler(ClassificationsMenuItem_DropDownOpening);
			RenriVel.Common.UI.SystemEvents.LocaleChanged -= new System.EventHandler(SystemEvents_LocaleChanged);
#endif
			// components is null when the designer created no container components.
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
#if OLDER_LIST_ENGINE // the list of UI/Controls (left out) hooked these and counted items in the background; this list does neither
		// Runs even when called from the finalizer, and after base disposal, so a loader that
		// reads this flag stops once the control is gone. Volatile.Write makes the store visible
		// to other threads without a lock.
		System.Threading.Volatile.Write(ref abortItemCount, (short)1);
#endif
	}
}
