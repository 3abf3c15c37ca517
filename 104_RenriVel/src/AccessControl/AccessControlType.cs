namespace RenriVel.AccessControl
{
    /// <summary>
    /// Identifies whether to use the default deny exception values or the default allow exception values.  
    /// </summary>
    /// <remarks>
    ///             Essentially identifies whether we use DENY semantics or GRANT semantics for a given
    ///             ACE.  See <see cref="AccessRule"/> and <see cref="IAccessControl"/> for additional details.
    ///         
    /// <para>
    /// Sample XML:
    /// <code>
    /// &lt;xs:simpleType name="AccessControlType"&gt;
    ///    &lt;xs:restriction base="xs:string"&gt;
    ///        &lt;xs:enumeration value="Grant"/&gt;
    ///        &lt;xs:enumeration value="Deny"/&gt;
    ///    &lt;/xs:restriction&gt;
    /// &lt;/xs:simpleType&gt;
    /// </code>
    /// </para>
    /// </remarks>
    public enum AccessControlType
    {
        /// <summary>
        /// Identifies whether to use the default deny exception values or the default allow exception values.  
        /// </summary>
        Grant,

        /// <summary>
        /// Identifies whether to use the default deny exception values or the default allow exception values.  
        /// </summary>
        Deny
    } // end of enum AccessControlType
}
