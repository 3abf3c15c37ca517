namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a base class for Mork objects.
    /// </summary>
    abstract class MorkObject
    {
        /// <summary>
        /// Gets or sets the parent objects of this Mork object.
        /// </summary>
        private MorkObjectsList parentObjects = new MorkObjectsList();
        public MorkObjectsList ParentObjects
        {
            get
            {
                return parentObjects;
            }
            set
            {
                // Replacing the list drops every parent added so far; Cell resolution reads
                // ParentObjects when first asked, so it should be set before that.
                parentObjects = value;
            }
        }
        /// <summary>
        /// Gets the file associated with this Mork object.
        /// </summary>
        private readonly ParsedFile file;
        public ParsedFile File
        {
            get
            {
                return file;
            }
        }
        /// <summary>
        /// Gets or sets the Id of this Mork object.
        /// </summary>
        private Id id = Id.Empty;
        /// <summary>
        /// Starts as the shared Id.Empty instance, so objects never given an Id all share one Id
        /// object and mutating it affects them all.
        /// </summary>
        public Id Id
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
        /// Initializes a new instance of the MorkObject class with the specified parsed file.
        /// </summary>
        public MorkObject(ParsedFile f)
        {
            // May be null; Cell treats a null file as having no dictionaries.
            file = f;
        }
    }
}
