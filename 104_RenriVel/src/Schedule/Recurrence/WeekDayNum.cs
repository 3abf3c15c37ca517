using System;

namespace RenriVel.Schedule.Recurrence
{
	/// <summary>
	/// Describes ByDay part of recurrence rule.
	/// </summary>
	[Serializable]
	public struct WeekDayNum
	{
		/// <summary>
		/// Which week to recur.
		/// </summary>
		public readonly int OrderWeek;
		
		/// <summary>
		/// Which day to recur.
		/// </summary>
		public readonly DayOfWeek Day;
		
		/// <summary>
		/// Creates an instance.
		/// </summary>
		/// <param name="orderWeek">Which week to recur.</param>
		/// <param name="day">Which weekday to recur.</param>
		public WeekDayNum(int orderWeek, DayOfWeek day)
		{
			this.OrderWeek = orderWeek;
			this.Day = day;
		}
		
		/// <summary>
		/// Creates an instace.
		/// </summary>
		/// <param name="stringRep">String representation.</param>
		public WeekDayNum(string stringRep)
		{
			// Expects two integers separated by ';', the second a numeric DayOfWeek: "-1;5" gives
			// -1 and Friday.
			string[] pair = stringRep.Split(';');
			OrderWeek = Int32.Parse(pair[0]);
			Day = (DayOfWeek)Int32.Parse(pair[1]);
		}
		
		/// <summary>
		/// Converts to string representation.
		/// </summary>
		/// <returns>String.</returns>
		public override string ToString()
		{
			// Writes the ordinal and numeric day joined by ',', e.g. "-1,5".
			return OrderWeek + "," + (int)Day;
		}
	}
}
