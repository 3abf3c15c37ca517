using System;
using System.IO;
using System.Linq;

namespace VObject
{
    /// <summary>
    /// Provides methods for composing VObjects into strings.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Convert the given calendar into an RFC5545 string.
        /// </summary>
        /// <param name="calendar">Calendar to compose.</param>
        /// <returns>Composed string.</returns>
        public static string Compose(this Calendar calendar)
        {
            // The writer buffers everything in memory, so the whole composed text is returned at
            // once.
            var b = new StringWriter();
            calendar.Write(b);
            
            return b.ToString();
        }
        
        /// <summary>
        /// Convert the given card into an RFC6350 string.
        /// </summary>
        /// <param name="card">Card to compose.</param>
        /// <returns>Composed string.</returns>
        public static string Compose(this Card card)
        {
            var b = new StringWriter();
            card.Write(b);

            return b.ToString();
        }

        /// <summary>
        /// Convert the given calendar property into an RFC5545 string.
        /// </summary>
        /// <param name="property">Property to compose.</param>
        /// <returns>Composed string.</returns>
        public static string ComposeCalendar(this Property property)
        {
            var b = new StringWriter();
            new CalendarWriter(b).WriteProperty(property);

            return b.ToString();
        }
        
        /// <summary>
        /// Convert the given card property into an RFC6350 string.
        /// </summary>
        /// <param name="property">Property to compose.</param>
        /// <returns>Composed string.</returns>
        public static string ComposeCard(this Property property)
        {
            var b = new StringWriter();
            // Card properties are always written with version 4.0 rules here.
            new CardWriter(b).WriteProperty(new Version(4, 0), property);

            return b.ToString();
        }

        /// <summary>
        /// Rough size used for estimates only: text counts its characters, binary its byte size,
        /// and every other value type a flat 10.
        /// </summary>
        public static int GetApproximateSize(this Value value)
        {
            if (value is Values.Text)
            {
                return ((Values.Text)value).Value.Length;
            }
            else if (value is Values.Binary)
            {
                return (int)((Values.Binary)value).Size;
            }
            else
            {
                return 10;
            }
        }

        /// <summary>
        /// Name plus 3 for separator characters, plus the sum of its values, plus a flat 20 per
        /// parameter; e.g. name "SUMMARY" with a 12-character text and one parameter gives 7 + 3 +
        /// 12 + 20 = 42.
        /// </summary>
        public static int GetApproximateSize(this Property property)
        {
            return
                property.Name.Length + 3 +
                property.Values.Sum(v => v.GetApproximateSize()) +
                property.Parameters.Count * 20;
        }
        
        /// <summary>
        /// The fixed 14 and the name counted twice cover the begin and end lines; nested components
        /// and properties are added recursively, so an empty "VEVENT" gives 14 + 12 = 26.
        /// </summary>
        public static int GetApproximateSize(this Component component)
        {
            return
                14 + 2 * component.Name.Length +
                component.Components.Sum(c => c.GetApproximateSize()) +
                component.Properties.Sum(c => c.GetApproximateSize());
        }
    }
}
