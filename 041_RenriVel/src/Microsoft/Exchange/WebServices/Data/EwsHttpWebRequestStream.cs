namespace Microsoft.Exchange.WebServices.Data
{
    using RenriVel.Streams;

    /// <inheritdoc />
    internal class EwsHttpWebRequestStream : ScatteredMemoryStream
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EwsHttpWebRequestStream"/> class.
        /// </summary>
        public EwsHttpWebRequestStream()
        {
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Intentional no-op
        }
    }
}
