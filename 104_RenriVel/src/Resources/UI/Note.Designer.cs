namespace RenriVel.Resources.UI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Note {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Note() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.UI.Note", typeof(Note).Assembly);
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
        ///   Looks up a localized string similar to Copying notes.
        /// </summary>
        internal static string CopyingNotes {
            get {
                return ResourceManager.GetString("CopyingNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred when saving the note to {0}: {1}.
        /// </summary>
        internal static string ErrorWhenSavingNote {
            get {
                return ResourceManager.GetString("ErrorWhenSavingNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred when saving the notes to {0}: {1}.
        /// </summary>
        internal static string ErrorWhenSavingNotes {
            get {
                return ResourceManager.GetString("ErrorWhenSavingNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moving notes.
        /// </summary>
        internal static string MovingNotes {
            get {
                return ResourceManager.GetString("MovingNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note file.
        /// </summary>
        internal static string NoteFile {
            get {
                return ResourceManager.GetString("NoteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes file name.
        /// </summary>
        internal static string NotesFileName {
            get {
                return ResourceManager.GetString("NotesFileName", resourceCulture);
            }
        }
    }
}
