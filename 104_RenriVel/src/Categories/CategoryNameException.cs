/*
 * Exception whose message reports an empty or duplicate category name.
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
