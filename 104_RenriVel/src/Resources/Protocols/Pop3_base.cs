/*
 * Provides localized text for the POP3 code by the same lookup route as the other resource
 * classes. Each property passes a fixed key and the static Culture to a ResourceManager that is
 * built once on first read over "RenriVel.Resources.Protocols.Pop3_base". Setting Culture changes
 * the language of every later read from this class only. Properties return null for a key that no
 * culture in the fallback chain holds.
 */
namespace RenriVel.Resources.Protocols {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Pop3_base {
		
		/// <summary>
		/// Null until the first read of ResourceManager, then holds the one manager for the
		/// process.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null by default, so each lookup uses the calling thread's UI culture.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Pop3_base() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// A base name that matches no embedded set does not fail here; the first
					// string read throws MissingManifestResourceException instead.
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("RenriVel.Resources.Protocols.Pop3_base", typeof(Pop3_base).Assembly);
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
		
		/// <summary>
		/// Shares its name with a property of the IMAP connection class but reads this class's own
		/// resource set, so the two can differ.
		/// </summary>
		internal static string AuthenticationAborted {
			get {
				return ResourceManager.GetString("AuthenticationAborted", resourceCulture);
			}
		}
		
		/// <summary>
		/// The trailing 3 is part of the key as stored; the class attaches no meaning to it, and
		/// the text comes back unformatted.
		/// </summary>
		internal static string CanTDeletePOP3Message3 {
			get {
				return ResourceManager.GetString("CanTDeletePOP3Message3", resourceCulture);
			}
		}
		
		internal static string CanTOpenTLSSSLSession {
			get {
				return ResourceManager.GetString("CanTOpenTLSSSLSession", resourceCulture);
			}
		}
		
		internal static string CanTRetrievePOP3Message3 {
			get {
				return ResourceManager.GetString("CanTRetrievePOP3Message3", resourceCulture);
			}
		}
		
		/// <summary>
		/// Caption and detail fall back separately; a culture that translates only the caption
		/// shows it beside a neutral-language detail.
		/// </summary>
		internal static string ConnectedCaption {
			get {
				return ResourceManager.GetString("ConnectedCaption", resourceCulture);
			}
		}
		
		internal static string ConnectedDetail {
			get {
				return ResourceManager.GetString("ConnectedDetail", resourceCulture);
			}
		}
		
		internal static string ConnectFailedWithReason3 {
			get {
				return ResourceManager.GetString("ConnectFailedWithReason3", resourceCulture);
			}
		}
		
		internal static string ConnectingCaption {
			get {
				return ResourceManager.GetString("ConnectingCaption", resourceCulture);
			}
		}
		
		internal static string ConnectingDetail {
			get {
				return ResourceManager.GetString("ConnectingDetail", resourceCulture);
			}
		}
		
		internal static string ConnectionTerminatedPrematurely {
			get {
				return ResourceManager.GetString("ConnectionTerminatedPrematurely", resourceCulture);
			}
		}
		
		internal static string DisconnectedCaption {
			get {
				return ResourceManager.GetString("DisconnectedCaption", resourceCulture);
			}
		}
		
		internal static string DisconnectedDetail {
			get {
				return ResourceManager.GetString("DisconnectedDetail", resourceCulture);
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
		
		internal static string InputOutputException {
			get {
				return ResourceManager.GetString("InputOutputException", resourceCulture);
			}
		}
		
		internal static string InvalidFirstReply {
			get {
				return ResourceManager.GetString("InvalidFirstReply", resourceCulture);
			}
		}
		
		internal static string InvalidServerProtocol {
			get {
				return ResourceManager.GetString("InvalidServerProtocol", resourceCulture);
			}
		}
		
		internal static string LoginFailed {
			get {
				return ResourceManager.GetString("LoginFailed", resourceCulture);
			}
		}
		
		internal static string MailReceiveAborted {
			get {
				return ResourceManager.GetString("MailReceiveAborted", resourceCulture);
			}
		}
		
		internal static string MailReceiveAborted2 {
			get {
				return ResourceManager.GetString("MailReceiveAborted2", resourceCulture);
			}
		}
		
		/// <summary>
		/// Key match is exact and case-sensitive, so a change in the resource name alone makes this
		/// return null.
		/// </summary>
		internal static string MessageListingFailedWith3 {
			get {
				return ResourceManager.GetString("MessageListingFailedWith3", resourceCulture);
			}
		}
		
		internal static string POP3Receive {
			get {
				return ResourceManager.GetString("POP3Receive", resourceCulture);
			}
		}
		
		internal static string ProtocolErrorOccurred {
			get {
				return ResourceManager.GetString("ProtocolErrorOccurred", resourceCulture);
			}
		}
		
		/// <summary>
		/// Adding a string requires both a resource entry and a property whose key matches it
		/// exactly.
		/// </summary>
		internal static string SocketException {
			get {
				return ResourceManager.GetString("SocketException", resourceCulture);
			}
		}
	}
}
