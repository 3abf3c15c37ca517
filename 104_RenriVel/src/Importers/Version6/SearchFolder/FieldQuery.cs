/*
 * Describes a test of one named field against a value under a chosen QueryMatchType. The value is
 * a string, uint or ulong, boxed as object. Instances are immutable: UpdateName and UpdateMatch
 * return new copies with one part changed. Equality compares name, value and match type.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class FieldQuery : QueryCondition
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
		private FieldQuery.QueryMatchType match;

		public string Name
		{
			get { return name; }
		}

		public object Value
		{
			get { return value; }
		}

		public FieldQuery.QueryMatchType Match
		{
			get { return match; }
		}

		public FieldQuery(FieldQuery fieldQuery)
		{
			this.name = fieldQuery.Name;
			this.value = fieldQuery.Value;
			this.match = fieldQuery.Match;
		}

		/// <summary>
		/// A string value given without a match type uses Equal.
		/// </summary>
		public FieldQuery(string name, string value)
			: this(name, value, QueryMatchType.Equal)
		{
		}

		public FieldQuery(string name, uint value)
		{
			this.name = name;
			this.value = value;
			// Numeric values always use Equal and keep their boxed type, uint or ulong.
			this.match = QueryMatchType.Equal;
		}

		public FieldQuery(string name, ulong value)
		{
			this.name = name;
			this.value = value;
			this.match = QueryMatchType.Equal;
		}

		public FieldQuery(string name, string value, QueryMatchType match)
		{
			this.name = name;
			this.value = value;
			this.match = match;
		}

		/// <summary>
		/// Callers can supply only the typed values above; this private constructor lets the Update
		/// methods carry Value over without knowing its type.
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
			var query = obj as FieldQuery;

			if (query == null)
			{
				return base.Equals(obj);
			}

			// Boxed Value.Equals also compares types, so a uint 5 and a ulong 5 are not equal.
			return Name.Equals(query.Name) && Value.Equals(query.Value) && Match.Equals(query.Match);
		}
	}
}
