namespace RenriVel.Resources.UI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Contact {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Contact() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.UI.Contact", typeof(Contact).Assembly);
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
        ///   Looks up a localized string similar to Action to perform.
        /// </summary>
        internal static string ActionToPerform {
            get {
                return ResourceManager.GetString("ActionToPerform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply for all items.
        /// </summary>
        internal static string ApplyForAllItems {
            get {
                return ResourceManager.GetString("ApplyForAllItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact file name.
        /// </summary>
        internal static string ContactFileName {
            get {
                return ResourceManager.GetString("ContactFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contacts.
        /// </summary>
        internal static string Contacts {
            get {
                return ResourceManager.GetString("Contacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying contacts.
        /// </summary>
        internal static string CopyingContacts {
            get {
                return ResourceManager.GetString("CopyingContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "File as" cannot be {0}; it is changed to {1}..
        /// </summary>
        internal static string FileAsCannotBe {
            get {
                return ResourceManager.GetString("FileAsCannotBe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following items have no e-mail address assigned: {0}.
        /// </summary>
        internal static string FollowingItemsHaveNoEmailAddressAssigned {
            get {
                return ResourceManager.GetString("FollowingItemsHaveNoEmailAddressAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep original.
        /// </summary>
        internal static string KeepOriginal {
            get {
                return ResourceManager.GetString("KeepOriginal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moving contacts.
        /// </summary>
        internal static string MovingContacts {
            get {
                return ResourceManager.GetString("MovingContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving VCARD.
        /// </summary>
        internal static string SavingVCARD {
            get {
                return ResourceManager.GetString("SavingVCARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected items without email address.
        /// </summary>
        internal static string SelectedItemsWithoutEmailAddress {
            get {
                return ResourceManager.GetString("SelectedItemsWithoutEmailAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating contact.
        /// </summary>
        internal static string UpdatingContact {
            get {
                return ResourceManager.GetString("UpdatingContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VCARD file.
        /// </summary>
        internal static string VCARDFile {
            get {
                return ResourceManager.GetString("VCARDFile", resourceCulture);
            }
        }
    }
}
