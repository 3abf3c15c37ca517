/*
 * Exception that carries only a message about a category name.
 */
using System;

namespace RenriVel.Categories
{
	public class CategoryNameException : Exception
	{
		public CategoryNameException(string message) : base(message)
		{
		}
	}
}
