namespace RenriVel.AccessControl
{
    /// <summary>
    /// Identifies a type of principal to which permissions may be granted.  
    /// </summary>
    /// <remarks>
    /// <para>
    ///             This identifies a type of <see cref="IPrincipalReference"/> to which permissions may be granted,
    ///             such as an individual user or group.
    ///         
    /// </para>
    /// <para>
    /// Sample XML:
    /// <code>
    /// &lt;xs:simpleType name="PrincipalReferenceType"&gt;
    /// &lt;xs:restriction base="xs:string"&gt;
    /// &lt;xs:enumeration value="All"/&gt;
    /// &lt;xs:enumeration value="Authenticated"/&gt;
    /// &lt;xs:enumeration value="Unauthenticated"/&gt;
    /// &lt;xs:enumeration value="Owner"/&gt;
    /// &lt;xs:enumeration value="Group"/&gt;
    /// &lt;xs:enumeration value="Self"/&gt;
    /// &lt;xs:enumeration value="Uri"/&gt;
    /// &lt;/xs:restriction&gt;
    /// &lt;/xs:simpleType&gt;
    /// </code>
    /// </para>
    /// </remarks>
    public enum PrincipalReferenceType
    {
        /// <summary>
        /// Identifies a type of principal to which permissions may be granted.  
        /// </summary>
        All = 0,

        /// <summary>
        /// Identifies a type of principal to which permissions may be granted.  
        /// </summary>
        Authenticated,

        /// <summary>
        /// Identifies a type of principal to which permissions may be granted.  
        /// </summary>
        Unauthenticated,

        /// <summary>
        /// Identifies a type of principal to which permissions may be granted.  
        /// </summary>
        Owner,

        /// <summary>
        /// Identifies a type of principal to which permissions may be granted.  
        /// </summary>
        Group,

        /// <summary>
        /// Identifies a type of principal to which permissions may be granted.  
        /// </summary>
        Self,

        /// <summary>
        /// Identifies a type of principal to which permissions may be granted.  
        /// </summary>
        Uri
    } // end of enum PrincipalReferenceType
}
