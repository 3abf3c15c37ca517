namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer
{
    /// <summary>
    /// Arrays a synchronization reuses instead of allocating them again for every run.
    /// </summary>
    internal sealed class CacheContainer
    {
        private readonly string[]?[] partsSpecifications = new string[]?[8];

        /// <summary>
        /// The array of FETCH data items for new messages: two slots the caller fills (the
        /// message items and the header items), then one for each option asked for (MODSEQ, the
        /// Gmail or THREADID items, the annotations), in that order. One array per combination of
        /// options, handed out again on the next call with the same options.
        /// </summary>
        public string[] GetPartsSpecification(bool modSeq, bool threadItems, bool annotate)
        {
            var index = (modSeq ? 1 : 0) | (threadItems ? 2 : 0) | (annotate ? 4 : 0);
            return partsSpecifications[index] ??= new string[2 + (modSeq ? 1 : 0) + (threadItems ? 1 : 0) + (annotate ? 1 : 0)];
        }

        /// <summary>
        /// Makes the list the labels of a FETCH reply are gathered in; a new list each time, as the
        /// caller keeps it.
        /// </summary>
        public Func<List<string>> StringLists { get; } = () => new List<string>();

        /// <summary>A list for the chunks of a download; count is the number expected, or -1 when unknown.</summary>
        public List<ReadOnlyMemory<byte>> GetChunkList(int count) => new List<ReadOnlyMemory<byte>>(count > 0 ? count : 4);

        /// <summary>A list for the buffers behind the chunks of a download; count as for GetChunkList.</summary>
        public List<IDisposable> GetDisposablesList(int count) => new List<IDisposable>(count > 0 ? count : 4);
    }
}
