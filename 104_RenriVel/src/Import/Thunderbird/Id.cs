using System;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork identifier.
    /// </summary>
    class Id
    {
        /// <summary>
        /// Shared instance with empty identifier and scope; its setters are public, so changing it
        /// changes every object still using it.
        /// </summary>
        public static readonly Id Empty = new Id("");

        /// <summary>
        /// Identifier of the object.
        /// </summary>
        private string id;
        /// <summary>
        /// Gets or sets the identifier of the object.
        /// </summary>
        public string Identifier
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        /// <summary>
        /// Scope of the object.
        /// </summary>
        private string scope;
        /// <summary>
        /// Gets or sets the scope of the object.
        /// </summary>
        public string Scope
        {
            get
            {
                return scope;
            }
            set
            {
                scope = value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the Id class with the specified identifier.
        /// </summary>
        public Id(string id) : this(id, "")
        {
        }
        /// <summary>
        /// Initializes a new instance of the Id class with the specified identifier and scope.
        /// </summary>
        public Id(string id, string scope)
        {
            this.id = id;
            this.scope = scope;
        }
        /// <summary>
        /// Overrides the ToString method to return the identifier and scope separated by a colon.
        /// </summary>
        public override string ToString()
        {
            // Example: Id("1A", "c") gives "1A:c"; the one-argument constructor gives "1A:".
            return string.Format("{0}:{1}", id, scope);
        }
        /// <summary>
        /// Overrides the Equals method to compare two Id objects based on their identifier and scope.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Id)
            {
                Id objId = (Id)obj;
                // Case-insensitive on both parts; throws on a null Identifier or Scope in the
                // other object.
                return objId.Identifier.Equals(Identifier, StringComparison.InvariantCultureIgnoreCase) && objId.Scope.Equals(Scope, StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                return base.Equals(obj);
            }
        }
        /// <summary>
        /// Overrides the GetHashCode method to return the hash code of the ToString method.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the case-sensitive ToString, so "1a:c" and "1A:c" are Equal but usually hash
            // differently; hashed collections may then treat them as distinct.
            return ToString().GetHashCode();
        }
    }
}
