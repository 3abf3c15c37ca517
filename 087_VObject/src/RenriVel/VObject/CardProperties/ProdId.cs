
/*
 * Models the PRODID card property as text. It supplies one shared immutable instance that
 * identifies this library, built once by the static constructor.
 */
namespace RenriVel.VObject.CardProperties
{
    // http://tools.ietf.org/html/rfc2426#section-3.7.3
    public class ProdId : RenriVel.VObject.Properties.TextProperty
    {
        public static readonly new ProdId RenriVelVObject;

        /// <summary>
        /// Formats "-//RenriVel.VObject/" followed by the version text, and runs before the field
        /// is first read.
        /// </summary>
        static ProdId()
        {
            RenriVelVObject = new ImmutableProdId(
                string.Format("-//{0}/{1}", "RenriVel.VObject", "11.0.1725.0"));
        }

        public ProdId(string value) : base("PRODID", value) { }
        public ProdId(ParameterCollection parameters, string value) : base("PRODID", parameters, value) { }
        public ProdId(ParameterCollection parameters, Value value) : base("PRODID", parameters, value) { }

        /// <summary>
        /// Returns an ordinary ProdId, so cloning the shared instance drops the immutable override.
        /// </summary>
        public override Property Clone()
        {
            return new ProdId(new ParameterCollection(Parameters), Value);
        }

        class ImmutableProdId : ProdId
        {
            public ImmutableProdId(string value) : base(value) { }
            protected override bool IsImmutable { get { return true; } }
        }
    }
}
