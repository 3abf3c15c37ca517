#pragma warning disable 1591

namespace RenriVel.Mail.Resources.Mail
{
    /// <summary>
    ///     A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode()]
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Streams
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Streams()
        {
        }

        /// <summary>
        ///     Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Mail.Resources.Mail.Streams", typeof(Streams).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///     Overrides the current thread's CurrentUICulture property for all
        ///     resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ASingleByteEncodingIs
        {
            get
            {
                return ResourceManager.GetString("ASingleByteEncodingIs", resourceCulture);
            }
        }

        internal static string CannotReadFromAClosed
        {
            get
            {
                return ResourceManager.GetString("CannotReadFromAClosed", resourceCulture);
            }
        }

        internal static string CannotReadFromAClosed2
        {
            get
            {
                return ResourceManager.GetString("CannotReadFromAClosed2", resourceCulture);
            }
        }

        internal static string CannotReadFromAClosed3
        {
            get
            {
                return ResourceManager.GetString("CannotReadFromAClosed3", resourceCulture);
            }
        }

        internal static string CannotReadFromAClosed4
        {
            get
            {
                return ResourceManager.GetString("CannotReadFromAClosed4", resourceCulture);
            }
        }

        internal static string CannotReadFromAClosed5
        {
            get
            {
                return ResourceManager.GetString("CannotReadFromAClosed5", resourceCulture);
            }
        }

        internal static string CannotReadStream
        {
            get
            {
                return ResourceManager.GetString("CannotReadStream", resourceCulture);
            }
        }

        internal static string Directory
        {
            get
            {
                return ResourceManager.GetString("Directory", resourceCulture);
            }
        }

        internal static string EmptyPathNotAllowed
        {
            get
            {
                return ResourceManager.GetString("EmptyPathNotAllowed", resourceCulture);
            }
        }

        internal static string Encoding3
        {
            get
            {
                return ResourceManager.GetString("Encoding3", resourceCulture);
            }
        }

        internal static string FileNotFound
        {
            get
            {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }

        internal static string NotFound
        {
            get
            {
                return ResourceManager.GetString("NotFound", resourceCulture);
            }
        }

        internal static string PathContainsInvalidCharacters
        {
            get
            {
                return ResourceManager.GetString("PathContainsInvalidCharacters", resourceCulture);
            }
        }

        internal static string TheMinimumSizeOfTheBuffer
        {
            get
            {
                return ResourceManager.GetString("TheMinimumSizeOfTheBuffer", resourceCulture);
            }
        }

        internal static string TheMinimumSizeOfTheBuffer2
        {
            get
            {
                return ResourceManager.GetString("TheMinimumSizeOfTheBuffer2", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
