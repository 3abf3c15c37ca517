/*
 * Registers scalar SQL functions with SQLite through SQLiteFunction attributes, and defines an
 * exception type that wraps an inner error with a message.
 */
using System;
using System.Data.SQLite;
using RenriVel.Storage.Query;

namespace RenriVel.Db
{
	[SQLiteFunction(Name = "GenGuid", Arguments = 0, FuncType = FunctionType.Scalar)]
	public class GenGuid : SQLiteFunction
	{
		public override object Invoke(object[] args)
		{
			return Guid.NewGuid().ToString();
		}
	}

	[SQLiteFunction(Name = "DayOfYear", Arguments = 1, FuncType = FunctionType.Scalar)]
	public class DayOfYear : SQLiteFunction
	{
		public override object Invoke(object[] args)
		{
			// The single argument is cast to long and read as DateTime ticks, the same unit UtcNow
			// returns, then converted to a day of the year by DayOfTheYearQuery.
			return DayOfTheYearQuery.DateTimeToDayOfTheYear(new DateTime((long)args[0]));
		}
	}

	[SQLiteFunction(Name = "UtcNow", Arguments = 0, FuncType = FunctionType.Scalar)]
	public class UtcNow : SQLiteFunction
	{
		public override object Invoke(object[] args)
		{
			return DateTime.UtcNow.Ticks;
		}
	}

	public class DatabaseException : Exception
	{
		public DatabaseException(string text, Exception e)
			: base(text, e)
		{
		}

		protected DatabaseException()
		{
		}
	}
}
