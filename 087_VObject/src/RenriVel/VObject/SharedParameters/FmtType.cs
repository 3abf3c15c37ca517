
namespace RenriVel.VObject.SharedParameters
{
    /// <summary>
    /// The FMTTYPE parameter; its value is stored as given, including null.
    /// </summary>
    public class FmtType : Parameter
    {
        readonly string value;

        public FmtType(string value)
            : base("FMTTYPE")
        {
            this.value = value;
        }

        /// <summary>
        /// Converts the specified string to FmtType.
        /// </summary>
        /// <param name="value">The string to convert to FmtType.</param>
        /// <returns>The FmtType class represented by the specifed string.</returns>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("value")]
        public static implicit operator FmtType(string value)
        {
            // A null string converts to a null parameter rather than to a parameter holding null.
            if (value != null)
            {
                return new FmtType(value);
            }
            return null;
        }

        /// <summary>
        /// Converts the specified FmtType to a string.
        /// </summary>
        /// <param name="fmtType">The FmtType class to convert to string.</param>
        /// <returns>The string representation of the supplied FmtType.</returns>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("fmtType")]
        public static implicit operator string(FmtType fmtType)
        {
            // A null parameter converts to null; otherwise the stored text is returned, which may
            // itself be null when built with the constructor.
            if (fmtType == null)
            {
                return null;
            }
            return fmtType.Value;
        }

        #region Parameter Overrides
        public override string Value => value;
        #endregion
    }
}
