/*
 * Gives the CalDAV sync code its localized text. Each static property passes a fixed key and the
 * class-wide Culture to one shared ResourceManager. That manager is built on first use over the
 * embedded set whose name equals this type's full name. Callers only read properties, and nothing
 * has to be called first, because ResourceManager creates itself on demand. Setting Culture
 * changes the language of every later read from this class only, since each sibling resource class
 * keeps its own static culture field.
 */
namespace RenriVel.Resources.Protocols.CalDav {
	/// <summary>
	/// Strongly typed access to the localized sync strings in the
	/// "RenriVel.Resources.Protocols.CalDav.Synchronizer" resources. Each property looks up its
	/// text by key on every read, so a changed resource shows up without code changes.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Synchronizer {
		
		/// <summary>
		/// Cached manager, null until ResourceManager is first read; being static, one instance
		/// serves the whole process.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null by default, and GetString with a null culture uses the calling thread's current UI
		/// culture, so without an explicit setting each thread gets text in its own UI language.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;
		
		/// <summary>
		/// Has no body and holds no instance state; every member is static, so reading a string
		/// never needs an instance.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Synchronizer() {
		}
		
		/// <summary>
		/// Returns the cached manager, building it on the first read; every string property goes
		/// through here, so this is the single place where the resource set is chosen.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				// The null test takes no lock, so two threads reading first at the same moment may
				// each build a manager; both point at the same resources, and the later assignment
				// replaces the earlier.
				if (object.ReferenceEquals(resourceMan, null)) {
					// Base name and assembly together locate the resources; constructing the
					// manager does not check them, so a wrong name shows up only when the first
					// string is read.
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("RenriVel.Resources.Protocols.CalDav.Synchronizer", typeof(Synchronizer).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// Overrides the lookup culture for all properties of this class; assigning null returns to
		/// the UI-culture default.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				// The field is static and not per thread, so a change made on one thread alters
				// text read on every thread; strings already returned keep the language they were
				// read in.
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Like every property below, reads the entry on each access and returns null when no
		/// culture in the fallback chain holds the key; with Culture set to "de-AT" the lookup
		/// tries "de-AT", then "de", then the neutral resources.
		/// </summary>
		internal static string AbortAndGoOffline {
			get {
				return ResourceManager.GetString("AbortAndGoOffline", resourceCulture);
			}
		}
		
		/// <summary>
		/// A separate key from AbortAndGoOffline; nothing in this class relates the two, so each
		/// needs its own resource entry.
		/// </summary>
		internal static string AbortAndGoOffline2 {
			get {
				return ResourceManager.GetString("AbortAndGoOffline2", resourceCulture);
			}
		}
		
		internal static string AreYouSureYouWantToDelete {
			get {
				return ResourceManager.GetString("AreYouSureYouWantToDelete", resourceCulture);
			}
		}
		
		internal static string CannotCreateFolder {
			get {
				return ResourceManager.GetString("CannotCreateFolder", resourceCulture);
			}
		}
		
		internal static string CannotDeleteFolder {
			get {
				return ResourceManager.GetString("CannotDeleteFolder", resourceCulture);
			}
		}
		
		internal static string CannotGetAclWhenOffline {
			get {
				return ResourceManager.GetString("CannotGetAclWhenOffline", resourceCulture);
			}
		}
		
		internal static string CannotGetPrincipalsWhenOffline {
			get {
				return ResourceManager.GetString("CannotGetPrincipalsWhenOffline", resourceCulture);
			}
		}
		
		internal static string CannotSetAclWhenOffline {
			get {
				return ResourceManager.GetString("CannotSetAclWhenOffline", resourceCulture);
			}
		}
		
		/// <summary>
		/// Caption and detail are independent keys; a culture that translates only one of them
		/// yields a mixed pair, because each falls back on its own.
		/// </summary>
		internal static string CopyingItemsCaption {
			get {
				return ResourceManager.GetString("CopyingItemsCaption", resourceCulture);
			}
		}
		
		internal static string CopyingItemsDetail {
			get {
				return ResourceManager.GetString("CopyingItemsDetail", resourceCulture);
			}
		}
		
		internal static string CreateFolder {
			get {
				return ResourceManager.GetString("CreateFolder", resourceCulture);
			}
		}
		
		internal static string CreatingFoldersNotAllowed {
			get {
				return ResourceManager.GetString("CreatingFoldersNotAllowed", resourceCulture);
			}
		}
		
		internal static string DeleteCaption {
			get {
				return ResourceManager.GetString("DeleteCaption", resourceCulture);
			}
		}
		
		internal static string DeleteItem {
			get {
				return ResourceManager.GetString("DeleteItem", resourceCulture);
			}
		}
		
		internal static string DeleteItemLocally {
			get {
				return ResourceManager.GetString("DeleteItemLocally", resourceCulture);
			}
		}
		
		internal static string ErrorWhenSynchronizing {
			get {
				return ResourceManager.GetString("ErrorWhenSynchronizing", resourceCulture);
			}
		}
		
		internal static string FailedToDeleteItem {
			get {
				return ResourceManager.GetString("FailedToDeleteItem", resourceCulture);
			}
		}
		
		/// <summary>
		/// The key repeats the property name letter for letter; renaming the property is harmless,
		/// but the key must match the resource entry exactly, since lookups are case-sensitive by
		/// default.
		/// </summary>
		internal static string FailedToDownloadMesssage {
			get {
				return ResourceManager.GetString("FailedToDownloadMesssage", resourceCulture);
			}
		}
		
		internal static string FailedToGetAcl {
			get {
				return ResourceManager.GetString("FailedToGetAcl", resourceCulture);
			}
		}
		
		internal static string FailedToGetPrincipals {
			get {
				return ResourceManager.GetString("FailedToGetPrincipals", resourceCulture);
			}
		}
		
		internal static string FailedToSetAcl {
			get {
				return ResourceManager.GetString("FailedToSetAcl", resourceCulture);
			}
		}
		
		internal static string FailedToUploadMesssage3 {
			get {
				return ResourceManager.GetString("FailedToUploadMesssage3", resourceCulture);
			}
		}
		
		internal static string FolderPropertySyncFailed {
			get {
				return ResourceManager.GetString("FolderPropertySyncFailed", resourceCulture);
			}
		}
		
		internal static string InvalidHostOrPath {
			get {
				return ResourceManager.GetString("InvalidHostOrPath", resourceCulture);
			}
		}
		
		/// <summary>
		/// Returns the stored text unchanged; this class does no formatting, so any placeholders in
		/// the text are filled by the caller.
		/// </summary>
		internal static string Item0UsesCategoryWhich {
			get {
				return ResourceManager.GetString("Item0UsesCategoryWhich", resourceCulture);
			}
		}
		
		internal static string ItemWasnTDeletedFromCalDAV {
			get {
				return ResourceManager.GetString("ItemWasnTDeletedFromCalDAV", resourceCulture);
			}
		}
		
		internal static string ItemWasntDownloadedFromCaldav {
			get {
				return ResourceManager.GetString("ItemWasntDownloadedFromCaldav", resourceCulture);
			}
		}
		
		/// <summary>
		/// The numbered variants are three distinct keys; a missing one makes only its own property
		/// return null.
		/// </summary>
		internal static string ItemWasnTUploadedToCaldav3 {
			get {
				return ResourceManager.GetString("ItemWasnTUploadedToCaldav3", resourceCulture);
			}
		}
		
		internal static string ItemWasnTUploadedToCaldav4 {
			get {
				return ResourceManager.GetString("ItemWasnTUploadedToCaldav4", resourceCulture);
			}
		}
		
		internal static string ItemWasnTUploadedToCaldav5 {
			get {
				return ResourceManager.GetString("ItemWasnTUploadedToCaldav5", resourceCulture);
			}
		}
		
		internal static string NewCategoryHasBeenFound {
			get {
				return ResourceManager.GetString("NewCategoryHasBeenFound", resourceCulture);
			}
		}
		
		internal static string NewEventCreation {
			get {
				return ResourceManager.GetString("NewEventCreation", resourceCulture);
			}
		}
		
		internal static string NoMkcalendar {
			get {
				return ResourceManager.GetString("NoMkcalendar", resourceCulture);
			}
		}
		
		internal static string NoMkcol {
			get {
				return ResourceManager.GetString("NoMkcol", resourceCulture);
			}
		}
		
		internal static string OverwriteLocal {
			get {
				return ResourceManager.GetString("OverwriteLocal", resourceCulture);
			}
		}
		
		internal static string OverwriteRemote {
			get {
				return ResourceManager.GetString("OverwriteRemote", resourceCulture);
			}
		}
		
		internal static string RenameFailedDueToError {
			get {
				return ResourceManager.GetString("RenameFailedDueToError", resourceCulture);
			}
		}
		
		internal static string Retry {
			get {
				return ResourceManager.GetString("Retry", resourceCulture);
			}
		}
		
		internal static string SkipDelete {
			get {
				return ResourceManager.GetString("SkipDelete", resourceCulture);
			}
		}
		
		internal static string SkipDownload {
			get {
				return ResourceManager.GetString("SkipDownload", resourceCulture);
			}
		}
		
		internal static string SkipUpload {
			get {
				return ResourceManager.GetString("SkipUpload", resourceCulture);
			}
		}
		
		internal static string SkipUpload2 {
			get {
				return ResourceManager.GetString("SkipUpload2", resourceCulture);
			}
		}
		
		internal static string SubfolderSynchronizationForFolder {
			get {
				return ResourceManager.GetString("SubfolderSynchronizationForFolder", resourceCulture);
			}
		}
		
		internal static string SynchronizationOfFolder {
			get {
				return ResourceManager.GetString("SynchronizationOfFolder", resourceCulture);
			}
		}
		
		internal static string SynchronizationOfFolder2 {
			get {
				return ResourceManager.GetString("SynchronizationOfFolder2", resourceCulture);
			}
		}
		
		internal static string SynchronizingItemsCaption {
			get {
				return ResourceManager.GetString("SynchronizingItemsCaption", resourceCulture);
			}
		}
		
		internal static string SynchronizingItemsDetail {
			get {
				return ResourceManager.GetString("SynchronizingItemsDetail", resourceCulture);
			}
		}
		
		internal static string SynchronizingSubfoldersCaption {
			get {
				return ResourceManager.GetString("SynchronizingSubfoldersCaption", resourceCulture);
			}
		}
		
		internal static string SynchronizingSubfoldersDetail {
			get {
				return ResourceManager.GetString("SynchronizingSubfoldersDetail", resourceCulture);
			}
		}
		
		/// <summary>
		/// The raw entry is returned as is; if a caller formats it with fewer arguments than the
		/// text expects, the FormatException arises at the caller, not here.
		/// </summary>
		internal static string SyncOf01FailedDueToError {
			get {
				return ResourceManager.GetString("SyncOf01FailedDueToError", resourceCulture);
			}
		}
		
		internal static string SyncOf0Finished1Uploaded {
			get {
				return ResourceManager.GetString("SyncOf0Finished1Uploaded", resourceCulture);
			}
		}
		
		internal static string SyncOfItem0FailedDueTo {
			get {
				return ResourceManager.GetString("SyncOfItem0FailedDueTo", resourceCulture);
			}
		}
		
		internal static string SyncOfItemsFailedDueTo {
			get {
				return ResourceManager.GetString("SyncOfItemsFailedDueTo", resourceCulture);
			}
		}
		
		internal static string TheCalendarDoesntContainATimezone {
			get {
				return ResourceManager.GetString("TheCalendarDoesntContainATimezone", resourceCulture);
			}
		}
		
		internal static string TheRecurringResourceComponent {
			get {
				return ResourceManager.GetString("TheRecurringResourceComponent", resourceCulture);
			}
		}
		
		internal static string UploadingItemsCaption {
			get {
				return ResourceManager.GetString("UploadingItemsCaption", resourceCulture);
			}
		}
		
		internal static string UploadingItemsDetail {
			get {
				return ResourceManager.GetString("UploadingItemsDetail", resourceCulture);
			}
		}
		
		internal static string UploadLater {
			get {
				return ResourceManager.GetString("UploadLater", resourceCulture);
			}
		}
		
		internal static string UseThisChoiceForAllItem {
			get {
				return ResourceManager.GetString("UseThisChoiceForAllItem", resourceCulture);
			}
		}
		
		/// <summary>
		/// Adding a string means adding both a resource entry and a property whose key matches it.
		/// </summary>
		internal static string YouChoseToResolveTheUpload {
			get {
				return ResourceManager.GetString("YouChoseToResolveTheUpload", resourceCulture);
			}
		}
	}
}
