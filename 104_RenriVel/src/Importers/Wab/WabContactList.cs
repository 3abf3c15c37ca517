/*
 * Enumerates the contacts in a Windows Address Book file. The constructor opens the file and reads
 * its record table. Enumeration then reads each record on demand and converts its MAPI properties
 * to a contact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenriVel.Contact;
using System.IO;
using System.Linq;
using RenriVel.Importers.Mapi;

namespace RenriVel.Importers.Wab
{
    internal class WabContactList : IEnumerable<IContact>, IDisposable
    {
        private WabReader reader;
        private uint realCount;

        internal WabContactList(string fileName)
        {
            reader = new WabReader(new FileStream(
                fileName,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read));

            reader.ReadHeader();

            // Number of records in the table; records that convert to null are skipped during
            // enumeration, so fewer contacts than this may be yielded.
            realCount = (uint)reader.RecordIds.Count();
        }

        public void Dispose()
        {
            this.reader.Dispose();
        }
        
        public uint Count
        {
            get { return realCount; }
        }

        public IEnumerator<IContact> GetEnumerator()
        {
            foreach(uint recordId in reader.RecordIds)
            {
                var contact = MapiContactConvert.ToContact(reader.ReadRecord(recordId));
        
                if (contact != null)
                {
                    yield return contact;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
