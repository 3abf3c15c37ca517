namespace RenriVel.AccessControl
{
    /// <summary>
    /// Various semantics for DENYs and GRANTs.
    /// </summary>
    /// <remarks>
    ///             This specifies the semantics that are used when OTHER tests in the precedence
    ///             order return no answer.  That is, <c>Restriction</c> is taken into account only if no ACE from (1)
    ///             to (6) applies. The semantics we we require are:
    ///         <list type="bullet">
    /// 			 <listheader>
    /// 			 Possible flags:
    /// 			</listheader><item>
    /// 				  GrantOnly: this specifies .Net  Role-Based security semantics like
    ///                         that used in Windows and SQL.  You may not GRANT a permission
    ///                         and DENY the same thing in a single ACL.  A DENY before GRANT
    ///                         ordering is assumed in this case.
    /// 				</item><item>
    /// 				  DenyBeforeGrant: this specifies file access like semantics and guarantees that
    /// 				  DENYs will always override GRANTs.  Both GRANT and DENY ACEs may be specified in the same
    ///                         ACL.  The ACL handler will process ACEs in DENY, GRANT order.
    /// 				</item><item>
    /// 				  NoInvert: this specifies registry like semantics and, like DenyBeforeGrant, guarantees that DENYs
    ///                         will always override GRANTs.  In addition, both positive and negative ACEs may be specified for each GRANT
    ///                         or DENY ACE.  However, with NoInvert, permission states are combined (OR'ed together) rather than taking
    ///                         last matching ACE in the ACL as the resulting permission state.
    /// 				</item><item>
    /// 				  ReadOnly: this sets the semantics of the ACL ReadOnly and should thrown an exception on any attempt
    ///                         to modify it (via AddAccessRule, SetAccessRule, or RemoveAccessRule...).
    /// 			</item>
    /// </list> Given any number of sources of permission vectors (say drives-> dirs-> files
    /// aggregates, etc), the system will take the aggregate of the GRANTs and subtract the aggregate
    /// of the DENYs for the final effective permissions.
    /// <para>
    ///             Use different <c>Restriction</c>s when multiple ACLs per box don't match
    ///             the role(DENY names in one ACL vs GRANT names in another).
    ///         </para>
    /// <para>
    ///             Use one of the possible flags above as a mask-out when multiple ACLs
    ///             don't match the role of multiple rule sets (one ACL may work for multiple
    ///             box instances and these filters may vary).
    ///         </para>
    /// </remarks>
    /// <example>
    /// DenyBeforeGrant vs GrantOnly: a user is a member of AcctD and AcctR. AcctD is given
    /// DENY Full Control in the ACL, AcctR gets GRANT Read. With DENY first (DenyBeforeGrant)
    /// there is a conflict that the system resolves in favor of the DENY. The user will not have Read access.
    /// With GRANT first (GrantOnly) the user will have Read access.
    /// 
    /// <para>
    /// Sample XML:
    /// <code>
    /// &lt;xs:simpleType name="Restriction"&gt;
    /// &lt;xs:restriction base="xs:string"&gt;
    /// &lt;xs:enumeration value="GrantOnly"/&gt;
    /// &lt;xs:enumeration value="NoInvert"/&gt;
    /// &lt;xs:enumeration value="DenyBeforeGrant"/&gt;
    /// &lt;xs:enumeration value="ReadOnly"/&gt;
    /// &lt;/xs:restriction&gt;
    /// &lt;/xs:simpleType&gt;
    /// </code>
    /// </para>
    /// </example>
    [System.Flags]
    public enum Restriction
    {
        /// <summary>
        /// Various semantics for DENYs and GRANTs.
        /// </summary>
        GrantOnly = 0x0001,

        /// <summary>
        /// Various semantics for DENYs and GRANTs.
        /// </summary>
        NoInvert = 0x0002,

        /// <summary>
        /// Various semantics for DENYs and GRANTs.
        /// </summary>
        DenyBeforeGrant = 0x0004,

        /// <summary>
        /// Various semantics for DENYs and GRANTs.
        /// </summary>
        ReadOnly = 0x0008
    } // end of enum Restriction
}
