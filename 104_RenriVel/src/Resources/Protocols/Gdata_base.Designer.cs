namespace RenriVel.Resources.Protocols
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Gdata_base
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Gdata_base()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Protocols.Gdata_base", typeof(Gdata_base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string DefaultCalendarError
        {
            get { return ResourceManager.GetString("DefaultCalendarError", resourceCulture); }
        }

        internal static string DefaultTaskListError
        {
            get { return ResourceManager.GetString("DefaultTaskListError", resourceCulture); }
        }

        internal static string FreeBusyError
        {
            get { return ResourceManager.GetString("FreeBusyError", resourceCulture); }
        }

        internal static string UploadEventError
        {
            get { return ResourceManager.GetString("UploadEventError", resourceCulture); }
        }
    }
}
