/*
 * Supplies localized text for the shared CalDAV code using the same lookup route as the other
 * resource classes. A process-wide ResourceManager is created on first use over the embedded set
 * "RenriVel.Resources.Protocols.CalDav_base". A static Culture is passed to every GetString call.
 * This manager and culture are independent of those in CalDav.Synchronizer, so setting one class's
 * Culture does not change the other's text.
 */
namespace RenriVel.Resources.Protocols {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class CalDav_base {
		
		/// <summary>
		/// Stays null until ResourceManager is first read, then holds the one manager this class
		/// uses.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null means each read uses the calling thread's UI culture.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal CalDav_base() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// The underscore is part of the base name and matches the type name; the name
					// and this type's assembly decide where GetString searches, and no set found
					// under them makes the first read throw MissingManifestResourceException.
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("RenriVel.Resources.Protocols.CalDav_base", typeof(CalDav_base).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string AddressTitle {
			get {
				return ResourceManager.GetString("AddressTitle", resourceCulture);
			}
		}
		
		internal static string ConnectionToServerWasTerminated {
			get {
				return ResourceManager.GetString("ConnectionToServerWasTerminated", resourceCulture);
			}
		}
		
		internal static string IceWarpInstantMeetingName {
			get {
				return ResourceManager.GetString("IceWarpInstantMeetingName", resourceCulture);
			}
		}
		
		internal static string DelegationListError {
			get {
				return ResourceManager.GetString("DelegationListError", resourceCulture);
			}
		}
		
		internal static string DelegationLoading {
			get {
				return ResourceManager.GetString("DelegationLoading", resourceCulture);
			}
		}
		
		internal static string DelegationNoUsers {
			get {
				return ResourceManager.GetString("DelegationNoUsers", resourceCulture);
			}
		}
		
		internal static string DelegationPrivilege {
			get {
				return ResourceManager.GetString("DelegationPrivilege", resourceCulture);
			}
		}
		
		internal static string DelegationReadOnly {
			get {
				return ResourceManager.GetString("DelegationReadOnly", resourceCulture);
			}
		}
		
		internal static string DelegationReadWrite {
			get {
				return ResourceManager.GetString("DelegationReadWrite", resourceCulture);
			}
		}
		
		internal static string DelegationUser {
			get {
				return ResourceManager.GetString("DelegationUser", resourceCulture);
			}
		}
		
		/// <summary>
		/// This key lives only in this class's resource set; a similar name in another resource
		/// class reads different data.
		/// </summary>
		internal static string Error {
			get {
				return ResourceManager.GetString("Error", resourceCulture);
			}
		}
		
		/// <summary>
		/// The default-folder messages for calendars, contacts and tasks are three separate keys;
		/// each must exist on its own, since a missing one makes only its property return null.
		/// </summary>
		internal static string NoDefaultCalendarFolder {
			get {
				return ResourceManager.GetString("NoDefaultCalendarFolder", resourceCulture);
			}
		}
		
		internal static string NoDefaultContactFolder {
			get {
				return ResourceManager.GetString("NoDefaultContactFolder", resourceCulture);
			}
		}
		
		internal static string NoDefaultTaskFolder {
			get {
				return ResourceManager.GetString("NoDefaultTaskFolder", resourceCulture);
			}
		}
		
		internal static string NoFolderSelected {
			get {
				return ResourceManager.GetString("NoFolderSelected", resourceCulture);
			}
		}
		
		internal static string NoFolderSelectedContact {
			get {
				return ResourceManager.GetString("NoFolderSelectedContact", resourceCulture);
			}
		}
		
		internal static string NoFolderSelectedTask {
			get {
				return ResourceManager.GetString("NoFolderSelectedTask", resourceCulture);
			}
		}
		
		internal static string Server0IsIncompatible {
			get {
				return ResourceManager.GetString("Server0IsIncompatible", resourceCulture);
			}
		}
		
		/// <summary>
		/// The key is two literals joined by + into one constant; the whole key, including each run
		/// of underscores, must match the resource entry exactly, or GetString finds nothing and
		/// returns null.
		/// </summary>
		internal static string SynchronizeFoldersCommand_Execute_Subfolder_synchronization_for_folder___0___failed_because_there_is_already_a_folder___1____but_with_different_letter_casing {
			get {
				return ResourceManager.GetString("SynchronizeFoldersCommand_Execute_Subfolder_synchronization_for_folder___0___failed_because" +
						"_there_is_already_a_folder___1____but_with_different_letter_casing", resourceCulture);
			}
		}
		
		internal static string TheFolderYouSelectedDoesnt {
			get {
				return ResourceManager.GetString("TheFolderYouSelectedDoesnt", resourceCulture);
			}
		}
		
		internal static string TheFolderYouSelectedDoesntContact {
			get {
				return ResourceManager.GetString("TheFolderYouSelectedDoesntContact", resourceCulture);
			}
		}
		
		/// <summary>
		/// Adding a string here needs a matching entry in this class's own resource set, not in the
		/// sync class's set.
		/// </summary>
		internal static string TheFolderYouSelectedDoesntTask {
			get {
				return ResourceManager.GetString("TheFolderYouSelectedDoesntTask", resourceCulture);
			}
		}
	}
}
