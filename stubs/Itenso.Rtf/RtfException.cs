// Replacement for the exception type of the Itenso.Rtf library (RTF parser behind the RtfToHtml
// converter); the RtfToHtml replacement raises it when an RTF text cannot be converted.
using System;

namespace Itenso.Rtf
{
    public class RtfException : Exception
    {
        public RtfException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
