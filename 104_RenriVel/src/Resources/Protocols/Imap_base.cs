/*
 * Holds localized text for the IMAP connection code. It uses the same route as its siblings: a
 * cached ResourceManager over "RenriVel.Resources.Protocols.Imap_base" and a static Culture passed
 * to every GetString call. Its manager and culture are kept apart from those of the IMAP sync
 * class.
 */
namespace RenriVel.Resources.Protocols {
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Imap_base {
		
		/// <summary>
		/// Created on the first read of ResourceManager and reused afterwards.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// When null, lookups follow the calling thread's UI culture.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Imap_base() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// Name and assembly together locate the resources; they are checked only when
					// the first string is read.
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("RenriVel.Resources.Protocols.Imap_base", typeof(Imap_base).Assembly);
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
		
		internal static string Alert {
			get {
				return ResourceManager.GetString("Alert", resourceCulture);
			}
		}
		
		internal static string AuthenticationAborted {
			get {
				return ResourceManager.GetString("AuthenticationAborted", resourceCulture);
			}
		}
		
		/// <summary>
		/// The numbered keys are separate entries from their unnumbered partners, and each needs
		/// its own resource text.
		/// </summary>
		internal static string AuthenticationAborted2 {
			get {
				return ResourceManager.GetString("AuthenticationAborted2", resourceCulture);
			}
		}
		
		internal static string CannotChangeFolder {
			get {
				return ResourceManager.GetString("CannotChangeFolder", resourceCulture);
			}
		}
		
		internal static string CanTSelectMailboxAfter {
			get {
				return ResourceManager.GetString("CanTSelectMailboxAfter", resourceCulture);
			}
		}
		
		internal static string CanTStartSecuredCommunication {
			get {
				return ResourceManager.GetString("CanTStartSecuredCommunication", resourceCulture);
			}
		}
		
		internal static string CanTStartSecuredCommunication2 {
			get {
				return ResourceManager.GetString("CanTStartSecuredCommunication2", resourceCulture);
			}
		}
		
		internal static string ConnectionCouldNotBeCreated {
			get {
				return ResourceManager.GetString("ConnectionCouldNotBeCreated", resourceCulture);
			}
		}
		
		internal static string ConnectionFailed {
			get {
				return ResourceManager.GetString("ConnectionFailed", resourceCulture);
			}
		}
		
		internal static string FailedWhenRunningCommand {
			get {
				return ResourceManager.GetString("FailedWhenRunningCommand", resourceCulture);
			}
		}
		
		internal static string FailedWhenRunningCommand2 {
			get {
				return ResourceManager.GetString("FailedWhenRunningCommand2", resourceCulture);
			}
		}
		
		/// <summary>
		/// Returns null if no culture in the fallback chain, ending at the neutral resources, holds
		/// this key.
		/// </summary>
		internal static string IMAPAccount {
			get {
				return ResourceManager.GetString("IMAPAccount", resourceCulture);
			}
		}
	}
}
