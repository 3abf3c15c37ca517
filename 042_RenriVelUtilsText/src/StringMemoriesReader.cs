/*
 * Presents a sequence of character memory chunks as one continuous TextReader. The offset field is
 * the read position in the enumerator's current chunk: -1 means no chunk has been fetched yet, and
 * -2 means the sequence is exhausted or the reader is closed. Both Read overloads share it, so
 * calls can be mixed, and empty chunks are skipped.
 */
namespace RenriVel.Utils.Text;


public class StringMemoriesReader : TextReader
{
	private readonly IEnumerator<ReadOnlyMemory<char>> memories;
	private int offset = -1;

	public StringMemoriesReader(IEnumerable<ReadOnlyMemory<char>> memories)
	{
		this.memories = memories.GetEnumerator();
	}

	
	public override int Read()
	{
		if (offset == -2)
			return -1;

		while (offset < 0)
		{
			if (!memories.MoveNext())
			{
				offset = -2;
				return -1;
			}

			offset = 0;
		}

		while (offset >= memories.Current.Length)
		{
			if (!memories.MoveNext())
			{
				offset = -2;
				return -1;
			}

			offset = 0;
		}

		return memories.Current.Span[offset++];
	}

	public override int Read(char[] buffer, int index, int count)
	{
		var readCount = 0;

		if (offset == -2)
			return 0;

		while (readCount < count)
		{
			// The offset < 0 test comes first so Current is never read before the first MoveNext.
			while (offset < 0 || offset >= memories.Current.Length)
			{
				if (!memories.MoveNext())
				{
					offset = -2;
					return readCount;
				}

				offset = 0;
			}

			var read = Math.Min(count - readCount, memories.Current.Length - offset);
			memories.Current.Span.Slice(offset, read).CopyTo(buffer.AsSpan(index + readCount, read));
			offset += read;
			readCount += read;
		}

		return readCount;
	}

	public override void Close()
	{
		offset = -2;
		memories.Dispose();
		base.Close();
	}
}
