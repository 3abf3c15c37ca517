/*
 * Reads an attachment stream line by line through IFilterTextReader's FilterReader and joins the
 * lines into one string. The indexing item's SetIndexerDetails is handed to the reader as a
 * callback. An empty extension or an IFGenericFailure returns null.
 */
using System;
using System.IO;
using System.Text;
using IFilterTextReader;
using IFilterTextReader.Exceptions;

namespace RenriVel.Storage.AttachmentIndexer.ItemIndexer
{
    public class ItemIndexer : IItemIndexer
    {
        public string ExtractText(string extension, Func<Stream> s, IndexingItem indexingItem)
        {
            if (extension == string.Empty) return null;

            try
            {
                string textLine;
                StringBuilder stringBuilder = new();

                // The Timeout is 30 * 1000, which is 30,000.
                using (FilterReader documentReader = new(s, extension, new FilterReaderOptions() { ReaderTimeout = FilterReaderTimeout.TimeoutOnly, Timeout = 30 * 1000 }, indexingItem.SetIndexerDetails))
                {
                    while ((textLine = documentReader.ReadLine()) != null)
                    {
                        stringBuilder.AppendLine(textLine);
                    }
                    return stringBuilder.ToString();
                }
            }
            catch (IFGenericFailure) { }
            return null;
        }
    }
}
