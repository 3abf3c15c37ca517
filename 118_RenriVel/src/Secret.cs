// Secret<T>: the project's own holder of sensitive data (passwords, tokens, keys) in System.Buffers,
// which no package serves. It keeps its own copy of the data, hands it out only through the Reveal
// calls, and clears that copy when disposed.
using System;

namespace System.Buffers
{
	/// <summary>
	/// Sensitive data kept out of plain strings: a private copy that is revealed on request and
	/// zeroed on dispose. Two secrets compare by reference.
	/// </summary>
	public sealed class Secret<T> : IDisposable where T : struct
	{
		private T[] data;

		public Secret(ReadOnlySpan<T> data)
		{
			this.data = data.ToArray();
		}

		/// <summary>The number of elements held, 0 once disposed.</summary>
		public int GetLength() => data?.Length ?? 0;

		/// <summary>Copies the data into destination, which must be long enough.</summary>
		public void RevealInto(Span<T> destination)
		{
			new ReadOnlySpan<T>(data ?? Array.Empty<T>()).CopyTo(destination);
		}

		/// <summary>A copy of the data.</summary>
		public T[] RevealToArray() => (T[])(data ?? Array.Empty<T>()).Clone();

		/// <summary>
		/// Hands a copy of the data to action together with state, and clears the copy when the
		/// action returns.
		/// </summary>
		public void RevealAndUse<TState>(TState state, ReadOnlySpanAction<T, TState> action)
		{
			T[] copy = RevealToArray();
			try
			{
				action(copy, state);
			}
			finally
			{
				Array.Clear(copy, 0, copy.Length);
			}
		}

		public void Dispose()
		{
			if (data != null)
			{
				Array.Clear(data, 0, data.Length);
				data = null;
			}
		}
	}

	/// <summary>
	/// Creation of <see cref="Secret{T}"/> values and reading character secrets back as text.
	/// </summary>
	public static class Secret
	{
		public static Secret<char> Create(string plain) => new Secret<char>((plain ?? string.Empty).AsSpan());

		public static Secret<T> Create<T>(ReadOnlySpan<T> data) where T : struct => new Secret<T>(data);

		/// <summary>The characters of the secret as a string.</summary>
		public static string RevealToString(this Secret<char> secret) => new string(secret.RevealToArray());

		/// <summary>A copy of the secret's characters as a span.</summary>
		public static ReadOnlySpan<char> AsSpan(this Secret<char> secret) => secret.RevealToArray();

		public static bool IsNullOrEmpty(this Secret<char> secret) => secret == null || secret.GetLength() == 0;
	}
}
