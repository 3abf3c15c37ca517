/*
 * Holds an immutable condition comparing one named field with a string or unsigned integer value
 * under a chosen match mode. The numeric constructors always use Equal. UpdateName and UpdateMatch
 * return altered copies built through the private object-typed constructor, leaving the original
 * untouched.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class FieldQuery
		: QueryCondition
	{
		public enum QueryMatchType
		{
			EqualsIgnoreCase,
			Equal,
			Contains,
			StartsWith,
			GreaterOrEqual,
			SmallerOrEqual,
			ContainsWords,

			WildcardContains,
			WildcardStartsWith,
			WildcardContainsWords
		}

		private string name;
		private object value;
		private QueryMatchType match;

		public string Name
		{
			get
			{
				return name;
			}
		}

		public object Value
		{
			get
			{
				return value;
			}
		}

		public QueryMatchType Match
		{
			get
			{
				return match;
			}
		}

		public FieldQuery(FieldQuery fieldQuery)
		{
			name = fieldQuery.Name;
			value = fieldQuery.Value;
			match = fieldQuery.Match;
		}

		public FieldQuery(string name, string value)
			: this(name, value, QueryMatchType.Equal)
		{
		}

		public FieldQuery(string name, uint value)
		{
			this.name = name;
			this.value = value;
			match = QueryMatchType.Equal;
		}

		public FieldQuery(string name, ulong value)
		{
			this.name = name;
			this.value = value;
			match = QueryMatchType.Equal;
		}

		public FieldQuery(string name, string value, QueryMatchType match)
		{
			this.name = name;
			this.value = value;
			this.match = match;
		}

		/// <summary>
		/// The only constructor taking object, so the Update methods can pass on a uint or ulong
		/// value without a string overload being chosen.
		/// </summary>
		private FieldQuery(string name, object value, QueryMatchType match)
		{
			this.name = name;
			this.value = value;
			this.match = match;
		}

		public FieldQuery UpdateName(string name)
		{
			return new FieldQuery(name, Value, Match);
		}

		public FieldQuery UpdateMatch(QueryMatchType match)
		{
			return new FieldQuery(Name, Value, match);
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode() ^ Value.GetHashCode() ^ Match.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is FieldQuery other))
				return false;

			// Value is compared through the boxed value's own Equals, so a query holding uint 5
			// does not equal one holding ulong 5.
			if (Name.Equals(other.Name) && Value.Equals(other.Value) && Match.Equals(other.Match))
				return true;

			return false;
		}
	}
}
