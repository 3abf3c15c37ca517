/*
 * Abstract base that gives Mork objects a read-write Id held in a private field.
 */
namespace RenriVel.Importers.Thunderbird
{
    internal abstract class MorkIdObject : MorkObject
    {
        /****************************** Properties ******************************/

        private Id id;
        public Id Id
        {
            get
            {
                return id;
            }
            set
            {
                // Stores the value as given, with no checks.
                id = value;
            }
        }
    }
}
