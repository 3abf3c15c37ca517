/*
 * Holds several bodies shown one after another, as FindBodies builds for a mixed part with several
 * inline texts; its display parts are each body's parts concatenated in order.
 */
namespace RenriVel.Mail
{
    public class SequentialBody : IBody
    {
        #region Constructors

        /// <summary>
        /// An empty array throws, so Bodies[0] exists at construction.
        /// </summary>
        public SequentialBody(IBody[] bodies)
        {
            if (bodies.Length == 0)
                throw new ArgumentOutOfRangeException(nameof(bodies));

            Bodies = bodies;
        }

        #endregion

        #region Properties

        public IBody[] Bodies { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the first text part among all display parts in order; if there is none, it
        /// defers to the first body's own choice.
        /// </summary>
        public IMimePart GetBestRepresentation(string[] preferredMediaTypes)
        {
            foreach (var part in GetDisplayParts(preferredMediaTypes))
            {
                if (part.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
                    return part;
            }

            return Bodies[0].GetBestRepresentation(preferredMediaTypes);
        }

        public IReadOnlyList<IMimePart> GetDisplayParts(string[] preferredMediaTypes)
        {
            if (Bodies.Length == 1)
                return Bodies[0].GetDisplayParts(preferredMediaTypes);

            List<IMimePart> parts = new List<IMimePart>();

            foreach (var body in Bodies)
            {
                parts.AddRange(body.GetDisplayParts(preferredMediaTypes));
            }

            return parts;
        }

        #endregion
    }
}
