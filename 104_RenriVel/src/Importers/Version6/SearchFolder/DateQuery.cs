/*
 * Describes a date range test on a named field, with Min and Max bounds and an Inclusive flag, and
 * compares instances by all four values.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class DateQuery : QueryCondition
	{
		private string fieldName;
		private DateTime min;
		private DateTime max;
		private bool inclusive;

		public string FieldName
		{
			get { return fieldName; }
		}

		public DateTime Min
		{
			get { return min; }
		}

		public DateTime Max
		{
			get { return max; }
		}

		public bool Inclusive
		{
			get { return inclusive; }
		}

		public DateQuery(string fieldName, DateTime dateTime)
		{
			// A single date becomes an inclusive range whose two bounds are equal, so it covers
			// just that moment.
			this.fieldName = fieldName;
			this.min = dateTime;
			this.max = dateTime;
			this.inclusive = true;
		}

		public DateQuery(string fieldName, DateTime min, DateTime max)
		{
			this.fieldName = fieldName;
			this.min = min;
			this.max = max;
			// Bounds are inclusive unless the four-argument constructor says otherwise.
			this.inclusive = true;
		}

		public DateQuery(string fieldName, DateTime min, DateTime max, bool inclusive)
		{
			this.fieldName = fieldName;
			this.min = min;
			this.max = max;
			this.inclusive = inclusive;
		}

		public override int GetHashCode()
		{
			// FieldName must be non-null here and in Equals, since both call methods on it.
			return FieldName.GetHashCode() ^ Min.GetHashCode() ^ Max.GetHashCode() ^ Inclusive.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var query = obj as DateQuery;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				if (FieldName.Equals(query.FieldName))
				{
					if (Min.Equals(query.Min))
					{
						if (Max.Equals(query.Max))
						{
							return Inclusive.Equals(query.Inclusive);
						}
					}
				}

				return false;
			}
		}
	}
}
