namespace HtmlEditorControl {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class htmleditorcontrol_base {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal htmleditorcontrol_base() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("HtmlEditorControl.htmleditorcontrol_base", typeof(htmleditorcontrol_base).Assembly);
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
        ///   Looks up a localized string similar to All occurrences have been.
        /// </summary>
        internal static string AllOccurrencesHaveBeen {
            get {
                return ResourceManager.GetString("AllOccurrencesHaveBeen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ctrl click to follow link.
        /// </summary>
        internal static string CtrlClickToFollowLink {
            get {
                return ResourceManager.GetString("CtrlClickToFollowLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit html.
        /// </summary>
        internal static string EditHtml {
            get {
                return ResourceManager.GetString("EditHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter html.
        /// </summary>
        internal static string EnterHtml {
            get {
                return ResourceManager.GetString("EnterHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter text.
        /// </summary>
        internal static string EnterText {
            get {
                return ResourceManager.GetString("EnterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find and replace.
        /// </summary>
        internal static string FindAndReplace {
            get {
                return ResourceManager.GetString("FindAndReplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find and replace {2}.
        /// </summary>
        internal static string FindAndReplace2 {
            get {
                return ResourceManager.GetString("FindAndReplace2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find and replace {3}.
        /// </summary>
        internal static string FindAndReplace3 {
            get {
                return ResourceManager.GetString("FindAndReplace3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image error.
        /// </summary>
        internal static string ImageError {
            get {
                return ResourceManager.GetString("ImageError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        internal static string Images {
            get {
                return ResourceManager.GetString("Images", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No more occurrences found.
        /// </summary>
        internal static string NoMoreOccurrencesFound {
            get {
                return ResourceManager.GetString("NoMoreOccurrencesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} occurrences replaced..
        /// </summary>
        internal static string OccurrencesReplaced {
            get {
                return ResourceManager.GetString("OccurrencesReplaced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste failed.
        /// </summary>
        internal static string PasteFailed {
            get {
                return ResourceManager.GetString("PasteFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste operation failed.
        /// </summary>
        internal static string PasteOperationFailed {
            get {
                return ResourceManager.GetString("PasteOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown image: {0}.
        /// </summary>
        internal static string UnknownImage {
            get {
                return ResourceManager.GetString("UnknownImage", resourceCulture);
            }
        }
    }
}
