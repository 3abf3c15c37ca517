/*
 * Savable item with title and file name; Save reports via completion handler, cancellable.
 */
using System.Threading;

namespace RenriVel.Common.UI.Preview
{
	public interface IContent
	{
		string Title { get; }
		string Filename { get; }

		void Save(string path, SaveCompletionHandler completionHandler, CancellationToken cancellationToken);
	}
}
