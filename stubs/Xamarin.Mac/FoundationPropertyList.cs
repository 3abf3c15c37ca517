// Stand-in for the property-list, dictionary, data and search-path parts of Foundation in
// Xamarin.Mac (the macOS API), which cannot run here: only the members the Apple Mail importer (043)
// calls. XML property lists are read for real; a binary property list gives an NSError and a keyed
// archive throws PlatformNotSupportedException; the user's Library folder is ~/Library as on macOS.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Foundation
{
    public class NSDictionary : NSObject, IEnumerable<KeyValuePair<NSObject, NSObject>>
    {
        private readonly Dictionary<NSObject, NSObject> values;

        internal NSDictionary(Dictionary<NSObject, NSObject> values)
        {
            this.values = values;
        }

        public NSObject this[string key] => this[new NSString(key)];

        public NSObject this[NSObject key] => this.values.TryGetValue(key, out var value) ? value : null;

        public NSObject[] Keys => this.values.Keys.ToArray();

        public nuint Count => (nuint)this.values.Count;

        public bool TryGetValue(NSObject key, out NSObject value) => this.values.TryGetValue(key, out value);

        public IEnumerator<KeyValuePair<NSObject, NSObject>> GetEnumerator() => this.values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NSMutableDictionary : NSDictionary
    {
        internal NSMutableDictionary(Dictionary<NSObject, NSObject> values) : base(values)
        {
        }

        /// <summary>
        /// Reads a dictionary from a property-list file; null when the file is missing or holds
        /// no dictionary this stand-in can read.
        /// </summary>
        public static NSMutableDictionary FromFile(string path)
        {
            if (!File.Exists(path))
                return null;

            using var stream = File.OpenRead(path);
            // A binary property list gives null here, because PropertyListReader reports it as an
            // error, whereas macOS reads binary and XML property-list files alike; a file whose
            // top value is not a dictionary gives null in both.
            return PropertyListReader.Read(stream, out _) is NSDictionary dict ? new NSMutableDictionary(dict.ToDictionary(kv => kv.Key, kv => kv.Value)) : null;
        }
    }

    public class NSData : NSObject, IDisposable
    {
        private readonly byte[] bytes;

        private NSData(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static NSData FromArray(byte[] buffer) => new NSData((byte[])buffer.Clone());

        public static NSData FromStream(System.IO.Stream stream)
        {
            using var buffer = new System.IO.MemoryStream();
            stream.CopyTo(buffer);
            return new NSData(buffer.ToArray());
        }

        public nuint Length => (nuint)this.bytes.Length;

        public byte[] ToArray() => (byte[])this.bytes.Clone();

        public void Dispose()
        {
        }
    }

    public class NSError : NSObject
    {
        internal NSError(string description)
        {
            LocalizedDescription = description;
        }

        public string LocalizedDescription { get; }

        public override string ToString() => LocalizedDescription;
    }

    public static class NSKeyedUnarchiver
    {
        /// <summary>
        /// Keyed archives (binary object graphs) are not read by this stand-in.
        /// </summary>
        public static NSObject UnarchiveObject(NSData data)
        {
            throw new PlatformNotSupportedException("Keyed archives are only read on macOS.");
        }
    }

    public class NSInputStream : NSObject
    {
        private readonly string path;

        internal Stream Stream { get; private set; }

        public NSInputStream(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Opens the file for reading, as the stream must be opened before it is read.
        /// </summary>
        public void Open()
        {
            Stream ??= File.OpenRead(path);
        }

        public void Close()
        {
            Stream?.Dispose();
            Stream = null;
        }
    }

    public enum NSPropertyListFormat
    {
        OpenStep = 1,
        Xml = 100,
        Binary = 200
    }

    public enum NSPropertyListReadOptions
    {
        Immutable = 0,
        MutableContainers = 1,
        MutableContainersAndLeaves = 2
    }

    public static class NSPropertyListSerialization
    {
        /// <summary>
        /// The read options are not used: dictionaries always come back as NSMutableDictionary and
        /// arrays as NSArray, whereas macOS makes containers mutable only when the options ask for
        /// it; on an error the format is left as the caller passed it.
        /// </summary>
        public static NSObject PropertyListWithStream(NSInputStream stream, NSPropertyListReadOptions opt, ref NSPropertyListFormat format, out NSError error)
        {
            var result = PropertyListReader.Read(stream.Stream, out error);
            if (error == null)
                format = NSPropertyListFormat.Xml;
            return result;
        }
    }

    public enum NSSearchPathDirectory
    {
        LibraryDirectory = 5
    }

    public enum NSSearchPathDomain
    {
        User = 1
    }

    public static class NSSearchPath
    {
        /// <summary>
        /// Only the user's Library folder is returned, whatever directory and domain are asked for,
        /// whereas macOS gives the folders for the asked pair.
        /// </summary>
        public static string[] GetDirectories(NSSearchPathDirectory directory, NSSearchPathDomain domainMask, bool expandTilde)
        {
            string home = expandTilde ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) : "~";
            return new[] { Path.Combine(home, "Library") };
        }
    }

    /// <summary>
    /// Reads XML property lists: dict, array, string, integer, real, true, false, data and date
    /// (kept as its text).
    /// </summary>
    internal static class PropertyListReader
    {
        public static NSObject Read(Stream stream, out NSError error)
        {
            error = null;
            var head = new byte[6];
            int read = stream.Read(head, 0, head.Length);
            if (read == head.Length && Encoding.ASCII.GetString(head) == "bplist")
            {
                error = new NSError("Binary property lists are only read on macOS.");
                return null;
            }

            stream.Position = 0;

            try
            {
                var root = XDocument.Load(stream).Root;
                var first = root?.Name.LocalName == "plist" ? root.Elements().FirstOrDefault() : root;
                return first == null ? null : ReadValue(first);
            }
            catch (Exception ex) when (ex is System.Xml.XmlException || ex is FormatException)
            {
                error = new NSError(ex.Message);
                return null;
            }
        }

        private static NSObject ReadValue(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "dict":
                    var values = new Dictionary<NSObject, NSObject>();
                    NSString key = null;
                    foreach (var child in element.Elements())
                    {
                        if (child.Name.LocalName == "key")
                            key = new NSString(child.Value);
                        else if (key != null)
                        {
                            values[key] = ReadValue(child);
                            key = null;
                        }
                    }
                    return new NSMutableDictionary(values);
                case "array":
                    return new NSArray(element.Elements().Select(ReadValue).ToArray());
                case "integer":
                    return new NSNumber(long.Parse(element.Value.Trim(), CultureInfo.InvariantCulture));
                case "real":
                    return new NSNumber(double.Parse(element.Value.Trim(), CultureInfo.InvariantCulture));
                case "true":
                    return new NSNumber(true);
                case "false":
                    return new NSNumber(false);
                case "data":
                    return NSData.FromArray(Convert.FromBase64String(string.Concat(element.Value.Where(c => !char.IsWhiteSpace(c)))));
                default:
                    return new NSString(element.Value);
            }
        }
    }
}
