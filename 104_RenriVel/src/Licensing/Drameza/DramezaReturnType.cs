namespace RenriVel.Licensing.Drameza
{
    /// <summary>
    /// The outcome of a call into the licensing library: a <see cref="DramezaSuccess{TValue, TError}"/>
    /// with its value or a <see cref="DramezaError{TValue, TError}"/> with the error and the library's
    /// error code.
    /// </summary>
    public abstract class DramezaReturnType<TValue, TError>
    {
    }

    public sealed class DramezaSuccess<TValue, TError> : DramezaReturnType<TValue, TError>
    {
        public TValue Value { get; init; }
    }

    public sealed class DramezaError<TValue, TError> : DramezaReturnType<TValue, TError>
    {
        public TError Error { get; init; }

        /// <summary>
        /// The library's (negative) result code, or a code of the source's own for failures outside it.
        /// </summary>
        public int ErrorCode { get; init; }
    }
}
