namespace RenriVel.Resources.Storage.Application {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Schedule {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Schedule() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Storage.Application.Schedule", typeof(Schedule).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All day.
        /// </summary>
        public static string AllDay {
            get {
                return ResourceManager.GetString("AllDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All-day event.
        /// </summary>
        public static string AllDayEvent {
            get {
                return ResourceManager.GetString("AllDayEvent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The recurrence of this item cannot be accessed..
        /// </summary>
        public static string CannotAccessRecurrence {
            get {
                return ResourceManager.GetString("CannotAccessRecurrence", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The end of a recurring item cannot be set..
        /// </summary>
        public static string CannotSetEndOfARecurring {
            get {
                return ResourceManager.GetString("CannotSetEndOfARecurring", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The start and end of this item cannot be set..
        /// </summary>
        public static string CannotSetStartAndEndOf {
            get {
                return ResourceManager.GetString("CannotSetStartAndEndOf", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The start of a recurring item cannot be set..
        /// </summary>
        public static string CannotSetStartOfARecurring {
            get {
                return ResourceManager.GetString("CannotSetStartOfARecurring", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid operation..
        /// </summary>
        public static string InvalidOperation {
            get {
                return ResourceManager.GetString("InvalidOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This item doesn&#x27;t have a reminder..
        /// </summary>
        public static string ThisItemDoesnTHaveReminder {
            get {
                return ResourceManager.GetString("ThisItemDoesnTHaveReminder", resourceCulture);
            }
        }
    }
}
