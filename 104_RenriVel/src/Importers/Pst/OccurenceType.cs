namespace RenriVel.Importers.Pst
{
    /// <summary>
    /// Describes the week of the month occurences.
    /// </summary>
    public enum OccurenceType
    {
        /// <summary>
        /// First week.
        /// </summary>
        First=1,
        /// <summary>
        /// Second week.
        /// </summary>
        Second=2,
        /// <summary>
        /// Third week.
        /// </summary>
        Third=3,
        /// <summary>
        /// Fourth week.
        /// </summary>
        Fourth=4,
        /// <summary>
        /// Last.
        /// </summary>
        Last=5
    }
}
