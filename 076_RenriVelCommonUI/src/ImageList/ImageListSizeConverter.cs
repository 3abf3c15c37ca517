/*
 * Converts ImageListSize values to and from text for designers. Writing uses the member's
 * DescriptionAttribute text when it has one, otherwise the base enum converter. Reading compares
 * the trimmed text with each public member's description, ignoring case, and otherwise falls back
 * to the base converter, which parses member names.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace RenriVel.Common.UI.ImageList
{
    /// <summary>
    /// Shows an <see cref="ImageListSize"/> by its Description ("16 x 16") in designers and property
    /// grids, and reads it back from that text or from the member name.
    /// </summary>
    public class ImageListSizeConverter : EnumConverter
    {
        public ImageListSizeConverter()
            : base(typeof(ImageListSize))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ImageListSize size)
            {
                // A value with no named member gives a null field, which leaves the base converter
                // to write it.
                FieldInfo field = typeof(ImageListSize).GetField(size.ToString());
                DescriptionAttribute description = field?.GetCustomAttribute<DescriptionAttribute>();

                if (description != null)
                {
                    return description.Description;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                foreach (FieldInfo field in typeof(ImageListSize).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    // A member without a description never matches. When two members share a
                    // description, the first one found wins.
                    if (string.Equals(field.GetCustomAttribute<DescriptionAttribute>()?.Description, text.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return field.GetValue(null);
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
