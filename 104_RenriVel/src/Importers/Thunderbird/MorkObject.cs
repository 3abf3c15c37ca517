/*
 * Base class for parsed Mork objects. Each object keeps the file it came from, fixed at
 * construction, and a settable Id that starts as Id.Empty. It also has a sorted list of parent
 * objects, which Cell passes to MorkParser when resolving references.
 */
namespace RenriVel.Importers.Thunderbird
{
    internal abstract class MorkObject
    {
        private MorkObjectsList parentObjects = new MorkObjectsList();
        private Id id = Id.Empty;
        private ParsedFile file;

        public MorkObjectsList ParentObjects
        {
            get
            {
                return this.parentObjects;
            }
            set
            {
                this.parentObjects = value;
            }
        }

        public ParsedFile File
        {
            get
            {
                return this.file;
            }
        }

        public Id Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        #region ctor
        public MorkObject(ParsedFile f)
        {
            this.file = f;
        }
        #endregion
    }
}
