/*
 * Implements a Sieve comparator that orders strings by the unsigned number formed from their
 * leading digits. It accepts only the "i" code, and its match and contains tests raise a
 * SieveException.
 */
using System;
using System.Linq;

namespace RenriVel.Filters.Sieve
{
	using RenriVel.Resources.Filters;

	class AsciiNumericComparator : ISieveComparator
	{
		public AsciiNumericComparator(string cultureCode)
		{
			if (cultureCode != "i")
			{
				throw new ArgumentException(String.Format(Sieve.InvalidOrUnsupportedComparator, cultureCode));
			}
		}

		/// <summary>
		/// Reads digits until the first non-digit, so "42abc" gives 42 and an empty or non-numeric
		/// string gives 0.
		/// </summary>
		private static UInt32 StringToNumber(string x)
		{
			UInt32 val = 0;
			foreach (var digit in x.TakeWhile(c => Char.IsDigit(c)))
			{
				val *= 10;
				val += (uint)(digit - '0');
			}

			return val;
		}

		public int Compare(string x, string y)
		{
			UInt32 xVal = StringToNumber(x);
			UInt32 yVal = StringToNumber(y);

			if (xVal < yVal) return -1;
			if (xVal > yVal) return 1;

			return 0;
		}

		public bool Matches(string value, string key)
		{
			throw new SieveException(Sieve.InvalidUseOfComparator);
		}

		public bool Contains(string value, string key)
		{
			throw new SieveException(Sieve.InvalidUseOfComparator2);
		}
	}
}
