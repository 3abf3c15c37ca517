/*
 * Turns an exception into text followed by a "Data:" section with one "key: value" line per Data
 * entry, either in full or with the exception text cut to keep the result near 32000 characters.
 */
using System;
using System.Linq;
using System.Text;

namespace RenriVel.DbRepair
{
    public static class ExceptionExtensions
    {
        public static string ToStringWithData(this Exception exception)
        {
            StringBuilder mailBuilder = new StringBuilder(exception.ToString());

            // The Data section appears only when entries exist; a null key or value prints as
            // empty text.
            if (exception.Data.Keys.Count > 0)
            {
                mailBuilder.AppendLine();
                mailBuilder.AppendLine("Data:");

                foreach (object key in exception.Data.Keys)
                {
                    mailBuilder.AppendLine(key?.ToString() + ": " + exception.Data[key]?.ToString());
                }
            }

            return mailBuilder.ToString();
        }

        public static string ToStringWithDataUriSafeLength(this Exception exception)
        {
            StringBuilder dataBuilder = new StringBuilder();

            if (exception.Data.Keys.Count > 0)
            {
                dataBuilder.AppendLine();
                dataBuilder.AppendLine("Data:");

                foreach (object key in exception.Data.Keys)
                {
                    dataBuilder.AppendLine(key?.ToString() + ": " + exception.Data[key]?.ToString());
                }
            }

            string exceptionString = exception.ToString();

            // When the data alone reaches 32000 characters, the exception text is dropped and only
            // the data is returned.
            if (dataBuilder.Length < 32000)
            {
                if (exceptionString.Length + dataBuilder.Length > 32000)
                {
                    // Example: with 2000 characters of data and a 31000-character exception text,
                    // the text is cut to 30000 characters plus "..." and a newline, so the result
                    // can exceed 32000 by those few characters.
                    exceptionString = String.Concat(exceptionString.Substring(0, Math.Min(exceptionString.Length, 32000 - dataBuilder.Length)), "...", Environment.NewLine);
                }

                dataBuilder.Insert(0, exceptionString);
            }

            return dataBuilder.ToString();
        }
    }
}
