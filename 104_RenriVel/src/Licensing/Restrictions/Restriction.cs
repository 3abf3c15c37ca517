namespace RenriVel.Licensing.Restrictions
{
    /// <summary>
    /// A limit a licence or the user's own settings put on the program; the kinds derive from it.
    /// </summary>
    public abstract class Restriction
    {
        /// <summary>
        /// Where the restriction came from; the messages the kinds show depend on it.
        /// </summary>
        protected RestrictionSource source;

        protected Restriction()
        {
        }

        protected Restriction(RestrictionSource source)
        {
            this.source = source;
        }

        public RestrictionSource Source
        {
            get => this.source;
            internal set => this.source = value;
        }
    }
}
