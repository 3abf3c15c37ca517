namespace RenriVel.Protocols.Pop3.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Pop3_base {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Pop3_base() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Protocols.Pop3.Resources.Pop3_base", typeof(Pop3_base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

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

        internal static string DeletingOldMessagesCaption {
            get {
                return ResourceManager.GetString("DeletingOldMessagesCaption", resourceCulture);
            }
        }

        internal static string DeletingOldMessagesDetail {
            get {
                return ResourceManager.GetString("DeletingOldMessagesDetail", resourceCulture);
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

        internal static string InvalidFirstReply {
            get {
                return ResourceManager.GetString("InvalidFirstReply", resourceCulture);
            }
        }

        internal static string ListingMessagesCaption {
            get {
                return ResourceManager.GetString("ListingMessagesCaption", resourceCulture);
            }
        }

        internal static string ListingMessagesDetail {
            get {
                return ResourceManager.GetString("ListingMessagesDetail", resourceCulture);
            }
        }

        internal static string LoginFailed {
            get {
                return ResourceManager.GetString("LoginFailed", resourceCulture);
            }
        }

        internal static string MessageListingFailedWith3 {
            get {
                return ResourceManager.GetString("MessageListingFailedWith3", resourceCulture);
            }
        }

        internal static string ParameterRemoved {
            get {
                return ResourceManager.GetString("ParameterRemoved", resourceCulture);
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

        internal static string SocketException {
            get {
                return ResourceManager.GetString("SocketException", resourceCulture);
            }
        }
    }
}
