/*
 * Reads a SQLite blob column as a keyed-archive Foundation object; the generic overload casts it
 * and yields null when the type doesn't match.
 */
using Foundation;
using Microsoft.Data.Sqlite;
using System.Data.Common;
using System.Text;

namespace RenriVel.Import.MailApp
{
    public static class Extensions
    {
        public static NSObject GetNSObject(this SqliteDataReader reader, int index)
        {
            // GetBytes with a null buffer returns the blob length; database null becomes -1, so
            // null and empty blobs both return null.
            var dataSize = reader.IsDBNull(index) ? -1 : reader.GetBytes(index, 0, null, 0, 0);//get the length of data  

            if (dataSize > 0)
            {
                byte[] bytes = new byte[dataSize];
                reader.GetBytes(index, 0, bytes, 0, (int)dataSize);
                NSObject decodedObject;
                // The wrapper NSData is disposed once unarchiving finishes.
                using (NSData ns = NSData.FromArray(bytes))
                    decodedObject = NSKeyedUnarchiver.UnarchiveObject(ns);
                return decodedObject;
            }
            return null;
        }

        public static T GetNSObject<T>(this SqliteDataReader reader, int index) where T : NSObject
        {
            return reader.GetNSObject(index) as T;
        }
    }
}
