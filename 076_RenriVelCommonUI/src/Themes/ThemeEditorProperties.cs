/*
 * Property attribute that keeps the list of names given to its constructor.
 */
using System;
namespace RenriVel.Common.UI.Themes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ThemeEditorProperties : Attribute
    {
        public string[] Names { get; }

        public ThemeEditorProperties(params string[] names)
        {
            Names = names;
        }
    }
}
