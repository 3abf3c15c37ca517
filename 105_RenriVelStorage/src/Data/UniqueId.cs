/*
 * Holds an identifier that is either a non-null string or a long. It converts implicitly to and
 * from both, and to a query condition, and equality and hashing use the wrapped value.
 */
using System.Diagnostics.CodeAnalysis;

using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data
{
	public sealed class UniqueId : IEquatable<UniqueId>
	{
		private readonly object _value;

		public UniqueId(string value) => _value = value ?? throw new ArgumentNullException(nameof(value));

		public UniqueId(long value) => _value = value;

		public object Value => this._value;

		public bool IsString => this._value is string;
		
		public bool IsLong => this._value is long;

		/// <summary>
		/// These casts throw InvalidCastException when the id holds the other kind, and so do the
		/// implicit conversions to string and long below.
		/// </summary>
		public string StringValue => (string)_value;

		public long LongValue => (long)_value;

		[return: NotNullIfNotNull(nameof(value))]
		public static implicit operator UniqueId?(string? value) => value == null ? null : new(value);

		public static implicit operator UniqueId(long value) => new(value);

		[return: NotNullIfNotNull(nameof(id))]
		public static implicit operator string?(UniqueId? id) => id?.StringValue;

		[return: NotNullIfNotNull(nameof(id))]
		public static implicit operator long?(UniqueId? id) => id?.LongValue;

		public static implicit operator long(UniqueId id) => id.LongValue;

		/// <summary>
		/// String ids become a string query, and long ids become a ulong query through
		/// ToQueryValue.
		/// </summary>
		public static implicit operator QueryCondition(UniqueId id)
		{
			return id._value switch
			{
				string stringId => new UniqueIdQuery<string>(stringId),
				long longId => new UniqueIdQuery<ulong>(ToQueryValue(longId)),
				_ => throw new InvalidOperationException("Unexpected UniqueId type: " + id._value.GetType().Name)
            };
		}

		/// <summary>
		/// This is a plain cast, so in an unchecked context a negative value wraps: -1 becomes
		/// 18446744073709551615, while 42 stays 42.
		/// </summary>
		public static ulong ToQueryValue(long value) => (ulong)value;

		/// <summary>
		/// A string id never equals a long id, even for "5" and 5, because the wrapped values have
		/// different types.
		/// </summary>
		public bool Equals(UniqueId? other) => (other is not null) && this._value.Equals(other._value);

		public override bool Equals(object? obj) => (obj is UniqueId id) && Equals(id);

		public override int GetHashCode() => this._value.GetHashCode();

		public override string ToString() => this._value.ToString()!;

		public static bool operator ==(UniqueId? left, UniqueId? right) => (left is null) ? (right is null) : left.Equals(right);

		public static bool operator !=(UniqueId? left, UniqueId? right) => !(left == right);
    }
}
