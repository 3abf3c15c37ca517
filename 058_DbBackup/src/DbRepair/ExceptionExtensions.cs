/*
 * Renders an exception as its ToString text followed by each Data dictionary entry as a key: value
 * line.
 */
using System;
using System.Text;

namespace DbRepair
{
    public static class ExceptionExtensions
    {
        public static string ToStringWithData(this Exception exception)
        {
            var output = new StringBuilder(exception.ToString());
            // With no entries the result is exactly ToString(), without a Data header.
            if (exception.Data.Keys.Count > 0)
            {
                output.AppendLine();
                output.AppendLine("Data:");
                foreach (var key in exception.Data.Keys)
                {
                    output.AppendLine(key + ": " + exception.Data[key]);
                }
            }
            return output.ToString();
        }
    }
}
