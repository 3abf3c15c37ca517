using System;

namespace VObject
{
    /// <summary>
    /// Parameter is a generic container that is used to store property parameters.
    /// It comes along with specialized containers when semantics of the parameter need to be taken into account.
    /// For example, <c>Language</c> and <c>AlternateRepresentation</c> parameters do not need to be specialized, but <c>KindParameter</c>
    /// or <c>LabelListParameter</c> do.
    /// </summary>
    public abstract class Parameter
    {
        private readonly string name;

        protected Parameter(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Returns the parameter name and its value in the "NAME=VALUE" format.
        /// </summary>
        public override string ToString()
        {
            return Name + "=" + this.Value;
        }

        /// <summary>
        /// Equality compares name and raw value with case-sensitive ordinal rules; the concrete
        /// parameter type is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            var param = obj as Parameter;
            if (param == null)
            {
                // For non-parameter objects, including null, this falls back to reference equality
                // and so returns false.
                return base.Equals(obj);
            }

            return String.Equals(Name, param.Name) && String.Equals(this.Value, param.Value);
        }

        public override int GetHashCode()
        {
            // The hash comes from the "NAME=VALUE" text, so parameters that are equal share a
            // hash.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Gets the raw value of a parameter.
        /// </summary>
        public abstract string Value
        {
            get;
        }
    }
}
