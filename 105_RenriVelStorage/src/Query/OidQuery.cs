using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Selects MIME data entities by internal OID value.
/// </summary>
public class OidQuery : ListQuery<ulong>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OidQuery"/> class.
    /// </summary>
    /// <param name="oids">The matching OIDs.</param>
    public OidQuery(IReadOnlyCollection<ulong> oids)
        : base("id", oids)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OidQuery"/> class.
    /// </summary>
    /// <param name="oid">The matching OID.</param>
    public OidQuery(ulong oid)
        : base("id", oid)
    {
    }
}
