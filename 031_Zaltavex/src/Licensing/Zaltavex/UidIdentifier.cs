/*
 * Identifiers that a request can use to name a device or license: each subclass pairs a
 * caller-supplied string with a fixed type tag, and requests send both, as uid and uidtype.
 */
namespace Licensing.Zaltavex;

public abstract class UidIdentifier
{
    public abstract string Type { get; }
    public string Value { get; }

    protected UidIdentifier(string value)
    {
        Value = value;
    }
}

public class HwGuidIdentifier : UidIdentifier
{
    public HwGuidIdentifier(string value) : base(value)
    {
    }

    public override string Type => "hwguid";
}


public class ReferenceKeyIdentifier : UidIdentifier
{
    public ReferenceKeyIdentifier(string value) : base(value)
    {
    }

    public override string Type => "referencekey";
}
