/*
 * Models the PRODID line of a VNOTE as a text property, and offers one shared read-only instance
 * that names this library, which Clone turns into an editable copy.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the PRODID property of a VNOTE object.
/// </summary>
public class ProdId : TextProperty
{
    /// <summary>
    /// Every caller shares this instance, so it is built as ImmutableProdId, which reports itself
    /// immutable.
    /// </summary>
    public static readonly ProdId RenriVelVObject = new ImmutableProdId(
        string.Format("-//{0}/{1}", "RenriVel.VObject", "11.0.1725.0"));

    internal const string PropertyName = "PRODID";

    public ProdId(string value) : base(PropertyName, value) { }

    public ProdId(ParameterCollection parameters, string value) : base(PropertyName, parameters, value) { }

    public ProdId(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

    /// <summary>
    /// ImmutableProdId does not override this, so cloning RenriVelVObject yields a plain, editable
    /// ProdId with its own parameter collection.
    /// </summary>
    public override Property Clone()
    {
        return new ProdId(new ParameterCollection(Parameters), Value);
    }

    private class ImmutableProdId : ProdId
    {
        public ImmutableProdId(string value) : base(value) { }

        protected override bool IsImmutable
        {
            get { return true; }
        }
    }
}
