// Stand-in for the Foundation part of Xamarin.Mac (the macOS API), which cannot run here: only the
// members that the macOS wrappers of the backup and repair tools call (023, 065) and the Apple Mail
// importer calls (043). User defaults are kept in memory for the life of the process. Property lists
// are read in FoundationPropertyList.cs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace Foundation
{
    public class NSObject
    {
    }

    public class NSString : NSObject
    {
        private readonly string value;

        public NSString(string value)
        {
            this.value = value;
        }

        public static explicit operator NSString(string value) => new NSString(value);

        public override string ToString() => this.value;

        public override bool Equals(object obj) => obj is NSString other && other.value == this.value;

        public override int GetHashCode() => this.value.GetHashCode();
    }

    public class NSNumber : NSObject
    {
        private readonly IConvertible value;

        private NSNumber(int value)
        {
            this.value = value;
        }

        internal NSNumber(IConvertible value)
        {
            this.value = value;
        }

        /// <summary>
        /// A real number is rounded here by IConvertible.ToInt64 (2.7 gives 3), whereas NSNumber on
        /// macOS truncates it as a C cast does (2.7 gives 2).
        /// </summary>
        public int Int32Value => unchecked((int)this.value.ToInt64(CultureInfo.InvariantCulture));

        public ushort UInt16Value => unchecked((ushort)this.value.ToInt64(CultureInfo.InvariantCulture));

        public bool BoolValue => this.value.ToBoolean(CultureInfo.InvariantCulture);

        public override string ToString() => this.value.ToString(CultureInfo.InvariantCulture);

        public static NSNumber FromInt32(int value) => new NSNumber(value);
    }

    public class NSArray : NSObject
    {
        private readonly NSObject[] objects;

        public string[] Items { get; }

        private NSArray(string[] items)
        {
            this.Items = items;
            this.objects = items.Select(i => (NSObject)new NSString(i)).ToArray();
        }

        internal NSArray(NSObject[] objects)
        {
            this.objects = objects;
            this.Items = objects.Select(o => o?.ToString()).ToArray();
        }

        public nuint Count => (nuint)this.objects.Length;

        public T GetItem<T>(nuint index) where T : NSObject => (T)this.objects[(int)index];

        public static NSArray FromStrings(params string[] items) => new NSArray((string[])items.Clone());
    }

    public class NSUserDefaults : NSObject
    {
        private readonly Dictionary<NSString, NSObject> values = new Dictionary<NSString, NSObject>();

        public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();

        public void SetValueForKey(NSObject value, NSString key)
        {
            lock (this.values)
            {
                this.values[key] = value;
            }
        }

        public NSObject ValueForKey(NSString key)
        {
            lock (this.values)
            {
                return this.values.TryGetValue(key, out var value) ? value : null;
            }
        }

        public string StringForKey(string defaultName)
        {
            return this.ValueForKey(new NSString(defaultName))?.ToString();
        }

        public bool BoolForKey(string defaultName)
        {
            var value = this.ValueForKey(new NSString(defaultName));
            return value is NSNumber number ? number.BoolValue : value != null && bool.TryParse(value.ToString(), out bool b) && b;
        }
    }

    public class NSProcessInfo : NSObject
    {
        public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();

        public int ProcessIdentifier => Process.GetCurrentProcess().Id;
    }
}
