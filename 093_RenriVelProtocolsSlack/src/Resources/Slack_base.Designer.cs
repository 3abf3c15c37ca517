namespace RenriVel.Protocols.Slack.Resources {
    /// <summary>
    ///   Strongly-typed and parameterized string resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Slack_base {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Slack_base() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Protocols.Slack.Resources.Slack_base", typeof(Slack_base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;You don&apos;t have permission to delete this message. Ask an Admin to set &quot;Who can delete this message&quot; workspace preference to Owner of this message.&quot;.
        /// </summary>
        internal static string CannotDeleteMessage {
            get {
                return ResourceManager.GetString("CannotDeleteMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Cannot send file&quot;.
        /// </summary>
        internal static string CannotSendFile {
            get {
                return ResourceManager.GetString("CannotSendFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Cannot send message&quot;.
        /// </summary>
        internal static string CannotSendMessage {
            get {
                return ResourceManager.GetString("CannotSendMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;A channel with this name already exists.&quot;.
        /// </summary>
        internal static string ChannelExistsErrorText {
            get {
                return ResourceManager.GetString("ChannelExistsErrorText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Channel name must be 80 characters or less&quot;.
        /// </summary>
        internal static string ChannelNameLengthErrorText {
            get {
                return ResourceManager.GetString("ChannelNameLengthErrorText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Insufficient privileges&quot;.
        /// </summary>
        internal static string InsufficientPrivileges {
            get {
                return ResourceManager.GetString("InsufficientPrivileges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Channel name must be lowercase, with no spaces, contain only letters, periods, hyphens or underscores&quot;.
        /// </summary>
        internal static string InvalidChannelNameErrorText {
            get {
                return ResourceManager.GetString("InvalidChannelNameErrorText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Invalid response received from Slack. Operation could not be completed.&quot;.
        /// </summary>
        internal static string InvalidResponseText {
            get {
                return ResourceManager.GetString("InvalidResponseText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Maximum number of reactions reached&quot;.
        /// </summary>
        internal static string MaxReactionsErrorText {
            get {
                return ResourceManager.GetString("MaxReactionsErrorText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Modified file size exceeds maximum allowed size of {0}.\nTo change the maximum file size go to Options - Instant Messaging - Slack&quot;.
        /// </summary>
        internal static string MaxUploadFileSize {
            get {
                return ResourceManager.GetString("MaxUploadFileSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Private Channel&quot;.
        /// </summary>
        internal static string PrivateChannelText {
            get {
                return ResourceManager.GetString("PrivateChannelText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Updating channel&quot;.
        /// </summary>
        internal static string ProgressUpdatingChannel {
            get {
                return ResourceManager.GetString("ProgressUpdatingChannel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Updating notification preferences&quot;.
        /// </summary>
        internal static string ProgressUpdatingNotificationPreferences {
            get {
                return ResourceManager.GetString("ProgressUpdatingNotificationPreferences", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Updating user&quot;.
        /// </summary>
        internal static string ProgressUpdatingUser {
            get {
                return ResourceManager.GetString("ProgressUpdatingUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Unknown error&quot;.
        /// </summary>
        internal static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;User not in channel&quot;.
        /// </summary>
        internal static string UserNotInChannelErrorText {
            get {
                return ResourceManager.GetString("UserNotInChannelErrorText", resourceCulture);
            }
        }
    }
}
