/*
 * Returns localized text for the IMAP sync code. Each property hands a fixed key and the
 * class-wide Culture to one cached ResourceManager over the embedded set named after this type.
 * The manager is made on the first string read, and Culture may be set at any time to change later
 * reads. Several keys share names with those in the CalDAV sync class, but they live in a
 * different resource set and can hold different text.
 */
namespace RenriVel.Resources.Protocols.Imap {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Synchronizer {
		
		/// <summary>
		/// Null until ResourceManager is first read; afterwards holds the manager for the life of
		/// the process.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null by default, which makes each lookup use the calling thread's UI culture.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;
		
		/// <summary>
		/// Empty; the class is used only through its static members.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Synchronizer() {
		}
		
		/// <summary>
		/// Every string property reads this first, so a wrong resource set here affects all of them
		/// at once.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// Must match "RenriVel.Resources.Protocols.Imap.Synchronizer" as embedded.
					// Otherwise every getter throws MissingManifestResourceException.
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("RenriVel.Resources.Protocols.Imap.Synchronizer", typeof(Synchronizer).Assembly);
					// Caching means later reads skip construction; the manager loads and keeps
					// each culture's resources only when a string in that culture is first asked
					// for.
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// Affects every property of this class for all threads at once, because the backing field
		/// is static.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Separate from the CalDAV sync class's property of the same name; each reads its own
		/// resource set.
		/// </summary>
		internal static string AbortAndGoOffline {
			get {
				return ResourceManager.GetString("AbortAndGoOffline", resourceCulture);
			}
		}
		
		/// <summary>
		/// Returns null rather than throwing when the key is absent from every culture in the
		/// chain; under Culture "fr-CA" it tries "fr-CA", then "fr", then the neutral set.
		/// </summary>
		internal static string CannotDeleteINBOXFolder {
			get {
				return ResourceManager.GetString("CannotDeleteINBOXFolder", resourceCulture);
			}
		}
		
		internal static string CannotRenameINBOXFolder {
			get {
				return ResourceManager.GetString("CannotRenameINBOXFolder", resourceCulture);
			}
		}
		
		internal static string CopyingMessagesCaption {
			get {
				return ResourceManager.GetString("CopyingMessagesCaption", resourceCulture);
			}
		}
		
		internal static string CopyingMessagesDetail {
			get {
				return ResourceManager.GetString("CopyingMessagesDetail", resourceCulture);
			}
		}
		
		internal static string CreateFolder {
			get {
				return ResourceManager.GetString("CreateFolder", resourceCulture);
			}
		}
		
		internal static string CreateFolderFailed {
			get {
				return ResourceManager.GetString("CreateFolderFailed", resourceCulture);
			}
		}
		
		/// <summary>
		/// Returns the text as stored; any values shown with it are inserted by the caller.
		/// </summary>
		internal static string DownloadingMessagePart {
			get {
				return ResourceManager.GetString("DownloadingMessagePart", resourceCulture);
			}
		}
		
		internal static string DownloadingMessagesCaption {
			get {
				return ResourceManager.GetString("DownloadingMessagesCaption", resourceCulture);
			}
		}
		
		internal static string DownloadingMessagesDetail {
			get {
				return ResourceManager.GetString("DownloadingMessagesDetail", resourceCulture);
			}
		}
		
		internal static string FailedToUpdateAcl {
			get {
				return ResourceManager.GetString("FailedToUpdateAcl", resourceCulture);
			}
		}
		
		internal static string FailedToUploadMesssage3 {
			get {
				return ResourceManager.GetString("FailedToUploadMesssage3", resourceCulture);
			}
		}
		
		internal static string GoOfflineSelected {
			get {
				return ResourceManager.GetString("GoOfflineSelected", resourceCulture);
			}
		}
		
		internal static string InsufficientAccessRights {
			get {
				return ResourceManager.GetString("InsufficientAccessRights", resourceCulture);
			}
		}
		
		internal static string MessageWasnTUploadedTo {
			get {
				return ResourceManager.GetString("MessageWasnTUploadedTo", resourceCulture);
			}
		}
		
		/// <summary>
		/// A distinct key from MessageWasnTUploadedTo; the class links the two in no way.
		/// </summary>
		internal static string MessageWasnTUploadedTo3 {
			get {
				return ResourceManager.GetString("MessageWasnTUploadedTo3", resourceCulture);
			}
		}
		
		internal static string SkipUpload {
			get {
				return ResourceManager.GetString("SkipUpload", resourceCulture);
			}
		}
		
		internal static string SynchronizationOfAccount {
			get {
				return ResourceManager.GetString("SynchronizationOfAccount", resourceCulture);
			}
		}
		
		internal static string SynchronizingMessageFlagsCaption {
			get {
				return ResourceManager.GetString("SynchronizingMessageFlagsCaption", resourceCulture);
			}
		}
		
		internal static string SynchronizingMessageFlagsDetail {
			get {
				return ResourceManager.GetString("SynchronizingMessageFlagsDetail", resourceCulture);
			}
		}
		
		internal static string SynchronizingMessageListCaption {
			get {
				return ResourceManager.GetString("SynchronizingMessageListCaption", resourceCulture);
			}
		}
		
		internal static string SynchronizingMessageListDetail {
			get {
				return ResourceManager.GetString("SynchronizingMessageListDetail", resourceCulture);
			}
		}
		
		internal static string SynchronizingSubfolderCaption {
			get {
				return ResourceManager.GetString("SynchronizingSubfolderCaption", resourceCulture);
			}
		}
		
		internal static string SynchronizingSubfolderDetail {
			get {
				return ResourceManager.GetString("SynchronizingSubfolderDetail", resourceCulture);
			}
		}
		
		internal static string UnableToGetAclOffline {
			get {
				return ResourceManager.GetString("UnableToGetAclOffline", resourceCulture);
			}
		}
		
		internal static string UnableToGetQuotaOffline {
			get {
				return ResourceManager.GetString("UnableToGetQuotaOffline", resourceCulture);
			}
		}
		
		internal static string UnableToPrefetch {
			get {
				return ResourceManager.GetString("UnableToPrefetch", resourceCulture);
			}
		}
		
		internal static string UnableToPrefetchOffline {
			get {
				return ResourceManager.GetString("UnableToPrefetchOffline", resourceCulture);
			}
		}
		
		internal static string UnableToSetAclOffline {
			get {
				return ResourceManager.GetString("UnableToSetAclOffline", resourceCulture);
			}
		}
		
		internal static string UploadFailed {
			get {
				return ResourceManager.GetString("UploadFailed", resourceCulture);
			}
		}
		
		internal static string UploadingMessagesCaption {
			get {
				return ResourceManager.GetString("UploadingMessagesCaption", resourceCulture);
			}
		}
		
		/// <summary>
		/// Caption and detail keys are read independently, so each needs its own translation to
		/// show in one language.
		/// </summary>
		internal static string UploadingMessagesDetail {
			get {
				return ResourceManager.GetString("UploadingMessagesDetail", resourceCulture);
			}
		}
	}
}
