// Strongly typed accessor of the SMTP texts (Smtp_base.resx); the first commit has no designer file for it.
namespace RenriVel.Protocols.Smtp.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Smtp_base {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Smtp_base() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Protocols.Smtp.Resources.Smtp_base", typeof(Smtp_base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string CannotSendMessageDetail {
            get {
                return ResourceManager.GetString("CannotSendMessageDetail", resourceCulture);
            }
        }

        internal static string ConnectFailedWithReason3 {
            get {
                return ResourceManager.GetString("ConnectFailedWithReason3", resourceCulture);
            }
        }

        internal static string ConnectFailedWithReason6 {
            get {
                return ResourceManager.GetString("ConnectFailedWithReason6", resourceCulture);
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

        internal static string EmailBodyNotAcceptedWith3 {
            get {
                return ResourceManager.GetString("EmailBodyNotAcceptedWith3", resourceCulture);
            }
        }

        internal static string EmailBodyNotAcceptedWith6 {
            get {
                return ResourceManager.GetString("EmailBodyNotAcceptedWith6", resourceCulture);
            }
        }

        internal static string EmailRecipientNotAccepted {
            get {
                return ResourceManager.GetString("EmailRecipientNotAccepted", resourceCulture);
            }
        }

        internal static string FromFieldAddress0NotAccepted3 {
            get {
                return ResourceManager.GetString("FromFieldAddress0NotAccepted3", resourceCulture);
            }
        }

        internal static string InvalidServerReply {
            get {
                return ResourceManager.GetString("InvalidServerReply", resourceCulture);
            }
        }

        internal static string NoneOfTheRecipients {
            get {
                return ResourceManager.GetString("NoneOfTheRecipients", resourceCulture);
            }
        }

        internal static string ParameterRemoved {
            get {
                return ResourceManager.GetString("ParameterRemoved", resourceCulture);
            }
        }

        internal static string RecipientAddress0NotAccepted3 {
            get {
                return ResourceManager.GetString("RecipientAddress0NotAccepted3", resourceCulture);
            }
        }

        internal static string SMTPSTARTTLSCommandFails {
            get {
                return ResourceManager.GetString("SMTPSTARTTLSCommandFails", resourceCulture);
            }
        }

        internal static string SMTPServerDidnTLikeOur {
            get {
                return ResourceManager.GetString("SMTPServerDidnTLikeOur", resourceCulture);
            }
        }

        internal static string SMTPServerDoesnTSupport {
            get {
                return ResourceManager.GetString("SMTPServerDoesnTSupport", resourceCulture);
            }
        }

        internal static string SMTPServerDoesnTSupport2 {
            get {
                return ResourceManager.GetString("SMTPServerDoesnTSupport2", resourceCulture);
            }
        }

        internal static string SendingMessages {
            get {
                return ResourceManager.GetString("SendingMessages", resourceCulture);
            }
        }

        internal static string SendingMessagesFailed3 {
            get {
                return ResourceManager.GetString("SendingMessagesFailed3", resourceCulture);
            }
        }

        internal static string TheAuthenticationFailed3 {
            get {
                return ResourceManager.GetString("TheAuthenticationFailed3", resourceCulture);
            }
        }

        internal static string UndeliverableMailBodyFooter {
            get {
                return ResourceManager.GetString("UndeliverableMailBodyFooter", resourceCulture);
            }
        }

        internal static string UndeliverableMailBodyHeader {
            get {
                return ResourceManager.GetString("UndeliverableMailBodyHeader", resourceCulture);
            }
        }

        internal static string UndeliverableMailBodyRecipient {
            get {
                return ResourceManager.GetString("UndeliverableMailBodyRecipient", resourceCulture);
            }
        }

        internal static string UndeliverableMailSubject {
            get {
                return ResourceManager.GetString("UndeliverableMailSubject", resourceCulture);
            }
        }

        internal static string UnexpectedEndOfStream {
            get {
                return ResourceManager.GetString("UnexpectedEndOfStream", resourceCulture);
            }
        }

        internal static string UnexpectedReplyFromTheServer {
            get {
                return ResourceManager.GetString("UnexpectedReplyFromTheServer", resourceCulture);
            }
        }
    }
}
