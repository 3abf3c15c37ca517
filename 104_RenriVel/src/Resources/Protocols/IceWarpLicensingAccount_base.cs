/*
 * Maps seven named failure texts to lookups in one embedded resource set. Each property asks a
 * ResourceManager, created on first use, for its key under the culture held in a shared static
 * field. A text is therefore read anew on every access and follows whatever Culture was last set.
 */
namespace RenriVel.Resources.Protocols {
	/// <summary>
	/// Resource accessor for the texts of the server settings account (automatic replies, server
	/// rules, mail forwarding) that ZaltaVexSettingsAccount reports when a call fails.
	/// </summary>
	internal class IceWarpLicensingAccount_base {
		
		/// <summary>
		/// Stays null until the first read of ResourceManager, which creates it; every later read
		/// reuses it.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null by default, and GetString then falls back to the current thread's CurrentUICulture.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;
		
		internal IceWarpLicensingAccount_base() {
		}
		
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// The base name must match the embedded resource's full name, or lookups throw
					// MissingManifestResourceException.
					resourceMan = new System.Resources.ResourceManager("RenriVel.Resources.Protocols.IceWarpLicensingAccount_base", typeof(IceWarpLicensingAccount_base).Assembly);
				}
				return resourceMan;
			}
		}
		
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				// Setting this affects every property of this class, since all of them read the
				// same field.
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Returns null, not an exception, when the key is absent from the resource set.
		/// </summary>
		internal static string AutomaticRepliesFailedLoad => ResourceManager.GetString("AutomaticRepliesFailedLoad", resourceCulture);
		
		internal static string AutomaticRepliesFailedSave => ResourceManager.GetString("AutomaticRepliesFailedSave", resourceCulture);
		
		internal static string MailForwarderFailedLoad => ResourceManager.GetString("MailForwarderFailedLoad", resourceCulture);
		
		internal static string MailForwarderFailedSave => ResourceManager.GetString("MailForwarderFailedSave", resourceCulture);
		
		internal static string ServerRulesFailedLoad => ResourceManager.GetString("ServerRulesFailedLoad", resourceCulture);
		
		internal static string ServerRulesFailedSave => ResourceManager.GetString("ServerRulesFailedSave", resourceCulture);
		
		internal static string SessionFailed => ResourceManager.GetString("SessionFailed", resourceCulture);
	}
}
