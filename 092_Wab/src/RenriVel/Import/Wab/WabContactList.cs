/*
 * Opens a WAB file read-only and reads its header in the constructor, which fixes Count from the
 * record map. Enumeration then reads and converts each record lazily through that shared reader.
 */
namespace RenriVel.Import.Wab;

using Contact;
using Mapi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal class WabContactList : IEnumerable<IContact>, IDisposable
{
	private WabReader reader;

	private uint realCount;

	internal WabContactList (string fileName)
	{
		reader = new WabReader (File.Open (fileName, FileMode.Open, FileAccess.Read, FileShare.Read));
		reader.ReadHeader ();
		realCount = (uint)reader.RecordIds.Count ();
	}

	public void Dispose ()
	{
		reader.Dispose ();
	}

	public uint Count => realCount;

	public IEnumerator<IContact> GetEnumerator ()
	{
		foreach (var id in reader.RecordIds) {
			IContact result = MapiContactConvert.ToContact (reader.ReadRecord (id));
			// Null conversions are skipped, so Count can exceed the number of contacts yielded.
			if (result != null) {
				yield return result;
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}
}
