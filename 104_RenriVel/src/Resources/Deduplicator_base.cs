/*
 * Reads the deduplicators' progress texts from the embedded resource
 * "RenriVel.Resources.Deduplicator_base", through one ResourceManager that every property shares;
 * each property looks its text up in the culture set through Culture.
 */
namespace RenriVel.Resources {
	/// <summary>
	/// Resource accessor for the progress texts the deduplicators report while they look for and
	/// move or remove duplicated mails, events, tasks and contacts.
	/// </summary>
	internal class Deduplicator_base {
		
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null until Culture is set; lookups then fall back to the current thread's UI culture.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;
		
		internal Deduplicator_base() {
		}
		
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				// Created on first use and kept for every later lookup.
				if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new System.Resources.ResourceManager("RenriVel.Resources.Deduplicator_base", typeof(Deduplicator_base).Assembly);
				}
				return resourceMan;
			}
		}
		
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Each read looks the name up again; a name missing from the resources gives null.
		/// </summary>
		internal static string FindingDuplicatesIn => ResourceManager.GetString("FindingDuplicatesIn", resourceCulture);
		
		internal static string FindingDuplicatesInSelectedFolders => ResourceManager.GetString("FindingDuplicatesInSelectedFolders", resourceCulture);
		
		internal static string MergingContacts => ResourceManager.GetString("MergingContacts", resourceCulture);
		
		internal static string MovingDuplicatedItemsFromTo => ResourceManager.GetString("MovingDuplicatedItemsFromTo", resourceCulture);
		
		internal static string RemovingDuplicatedItemsFrom => ResourceManager.GetString("RemovingDuplicatedItemsFrom", resourceCulture);
	}
}
