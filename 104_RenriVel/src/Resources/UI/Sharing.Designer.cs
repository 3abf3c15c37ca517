namespace RenriVel.Resources.UI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Sharing {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Sharing() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.UI.Sharing", typeof(Sharing).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Accept.
        /// </summary>
        internal static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invitation to the shared folder {0}.
        /// </summary>
        internal static string DefaultInvitationSubject {
            get {
                return ResourceManager.GetString("DefaultInvitationSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The folder picture of the invitation (PNG); the first commit has no image resources, so a blank 16 x 16 one.
        /// </summary>
        internal static byte[] folder {
            get {
                using (var bitmap = new global::System.Drawing.Bitmap(16, 16))
                using (var stream = new global::System.IO.MemoryStream()) {
                    bitmap.Save(stream, global::System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder name.
        /// </summary>
        internal static string FolderName {
            get {
                return ResourceManager.GetString("FolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initiator.
        /// </summary>
        internal static string Initiator {
            get {
                return ResourceManager.GetString("Initiator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invitation header.
        /// </summary>
        internal static string InvitationHeader {
            get {
                return ResourceManager.GetString("InvitationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invitation title.
        /// </summary>
        internal static string InvitationTitle {
            get {
                return ResourceManager.GetString("InvitationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The organizer picture of the invitation (PNG); the first commit has no image resources, so a blank 16 x 16 one.
        /// </summary>
        internal static byte[] organizer {
            get {
                using (var bitmap = new global::System.Drawing.Bitmap(16, 16))
                using (var stream = new global::System.IO.MemoryStream()) {
                    bitmap.Save(stream, global::System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }
}
