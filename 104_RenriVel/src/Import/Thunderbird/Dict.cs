using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork dictionary.
    /// </summary>
    class Dict : MorkObject
    {
        /// <summary>
        /// Gets or sets the scope of this dictionary.
        /// </summary>
        private string scope = "a";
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
        /// Gets or sets the meta dictionaries of this dictionary.
        /// </summary>
        private List<MetaDict> metaDicts = new List<MetaDict>();
        public List<MetaDict> MetaDicts
        {
            get
            {
                return metaDicts;
            }
            set
            {
                metaDicts = value;
            }
        }
        /// <summary>
        /// Represents the mapping of cells to columns in this dictionary.
        /// </summary>
        private readonly Dictionary<string, Cell> mapping = new Dictionary<string, Cell>();
        public Dictionary<string, Cell> Mapping
        {
            get
            {
                return mapping;
            }
        }
        /// <summary>
        /// Represents a cache of the mapping.
        /// </summary>
        private readonly Dictionary<string, Cell> resolvedMapping = new Dictionary<string, Cell>();
        /// <summary>
        /// Gets a cell mapping by its name.
        /// </summary>
        public Cell GetCellMappingByName(string name)
        {
            // As in Row, a cached hit is returned even if the mapping changed; nothing here clears
            // this cache.
            if (resolvedMapping.ContainsKey(name))
            {
                return resolvedMapping[name];
            }
            else
            {
                // The key is the cell's Column, so a lookup first tries it as a raw column key.
                if (mapping.ContainsKey(name))
                {
                    return mapping[name];
                }
                else
                {
                    foreach (var pair in mapping)
                    {
                        // Here the reverse lookup is by the raw Value, not a resolved one: it
                        // finds a cell from its stored text.
                        string resolved = pair.Value.Value;
                        if (!resolvedMapping.ContainsKey(resolved))
                        {
                            // When several cells share a value, the first enumerated stays cached.
                            resolvedMapping.Add(resolved, pair.Value);
                        }
                        if (resolved == name)
                        {
                            return pair.Value;
                        }
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Represents adding or updating a cell mapping.
        /// </summary>
        public void AddOrUpdateMapping(Cell cell)
        {
            if (mapping.ContainsKey(cell.Column))
            {
                // Unlike Row.AddOrUpdateCell, this replaces even with an empty value, and the
                // reverse cache may still hold the old cell.
                mapping[cell.Column] = cell;
            }
            else
            {
                mapping.Add(cell.Column, cell);
            }
        }
        /// <summary>
        /// Initializes a new instance of the Dict class with the specified parsed file.
        /// </summary>
        public Dict(ParsedFile f) : base(f)
        {

        }
    }
}
