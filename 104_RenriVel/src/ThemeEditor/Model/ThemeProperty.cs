/*
 * Pairs one reflected property with the object it belongs to, so an editor can read and write the
 * live value.
 */
using System.Reflection;

namespace RenriVel.ThemeEditor.Model
{
    public class ThemeProperty
    {
        public ThemeProperty(PropertyInfo propInfo, object parentObject)
        {
            property = propInfo;

            ParentObject = parentObject;
        }

        public string Name => property.Name;

        public object ParentObject { get; }

        public object Tag { get; set; }

        /// <summary>
        /// Each access goes through reflection, so the value is never cached. Assigning a value of
        /// the wrong type throws.
        /// </summary>
        public object Value
        {
            get => property.GetValue(ParentObject);
            set => property.SetValue(ParentObject, value);
        }

        public PropertyInfo Property => property;

        public bool Visible { get; set; } = true;

        private readonly PropertyInfo property;
    }
}
