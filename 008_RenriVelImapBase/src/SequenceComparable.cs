/*
 * Holds an ASCII keyword as a string plus its bytes in original, upper and lower case, for
 * comparison against received byte sequences through EqualsTo. FromEnum builds an array of these
 * from an enum's members in field order. Equality between two instances compares Source exactly,
 * case included, and the hash comes from Source to match.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace RenriVel.Imap.Base;

internal class SequenceComparable : IEquatable<SequenceComparable>
{
	public ReadOnlyMemory<byte> MixedCase { get; }
	public ReadOnlyMemory<byte> UpperCase { get; }
	public ReadOnlyMemory<byte> LowerCase { get; }
	public string Source { get; }

	public bool UseMixedCase { get; private set; }

	public int Length => Source.Length;


	public SequenceComparable(string source, bool useMixedCase = true)
	{
		// For now, we ignore the culture and just go straight for ASCII
		string upper = source.ToUpperInvariant();
		string lower = source.ToLowerInvariant();

		UpperCase = System.Text.Encoding.ASCII.GetBytes(upper);
		LowerCase = System.Text.Encoding.ASCII.GetBytes(lower);
		MixedCase = System.Text.Encoding.ASCII.GetBytes(source);
		if (UpperCase.Length != LowerCase.Length)
		{
			throw new ArgumentException("Both lower-case and upper-case strings must be equal");
		}

		// Mixed case is flagged only when the text differs from both its upper and lower forms:
		// \Seen gives true, while FULL and \* give false.
		UseMixedCase = useMixedCase && (source != upper && source != lower);
		Source = source;
	}

	/// <summary>
	/// Lets string constants be assigned directly, as the flag fields and FromEnum do.
	/// </summary>
	public static implicit operator SequenceComparable(string s) => new(s);
	public static bool operator ==(SequenceComparable c, ReadOnlySequence<byte> s) => s.EqualsTo(c);
	public static bool operator !=(SequenceComparable c, ReadOnlySequence<byte> s) => !s.EqualsTo(c);
	public static bool operator ==(SequenceComparable? left, SequenceComparable? right) => EqualityComparer<SequenceComparable>.Default.Equals(left, right);
	public static bool operator !=(SequenceComparable? left, SequenceComparable? right) => !(left == right);

	public static SequenceComparable[] FromEnum<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]TEnum>() where TEnum : struct, Enum
	{
		Type att = typeof(StringValueAttribute);
		FieldInfo[] fields = typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static);
		SequenceComparable[] values = new SequenceComparable[fields.Length];

		// Entry i comes from field i: the StringValueAttribute value when one is present,
		// otherwise the member name, so the array follows the order GetFields returns.
		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo item = fields[i];
			object[] attributes = item.GetCustomAttributes(att, false);

			if (attributes.Length > 0)
			{
				values[i] = ((StringValueAttribute)attributes[0]).Value;
			}
			else
			{
				values[i] = item.Name;
			}
		}

		return values;
	}

	public override bool Equals(object? obj) => Equals(obj as SequenceComparable);
	public bool Equals(SequenceComparable? other)
	{
		if (other is null)
		{
			return false;
		}

		string str = other.Source;
		return Source == str;
	}

	public override int GetHashCode() => HashCode.Combine(Source);
}
