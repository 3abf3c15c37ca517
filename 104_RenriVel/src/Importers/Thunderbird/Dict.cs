/*
 * Holds the id-to-cell mapping read from one dict block and the meta-dicts found inside it. Cells
 * are keyed by their Column, and a later cell for the same column replaces the earlier one.
 * GetCellMappingByName matches a name against columns first, then against cell values through a
 * reverse index it fills lazily.
 */
using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird
{
    /// <summary>
    /// Mapping between identifiers (hex notation) and metadata like column, atomScope.. for the given scope.
    /// Can be (and usually is) separated in multiple metatables.
    /// </summary>
    class Dict : MorkObject
    {
        /// <summary>
        /// Defaults to "a"; the parser overwrites it when a meta-dict in the block carries an
        /// atomScope cell.
        /// </summary>
        private string scope = "a";
        public string Scope
        {
            get { return this.scope; }
            set { this.scope = value; }
        }

        private List<MetaDict> metaDicts = new List<MetaDict>();
        public List<MetaDict> MetaDicts
        {
            get { return this.metaDicts; }
            set { this.metaDicts = value; }
        }

        private Dictionary<string, Cell> mapping = new Dictionary<string, Cell>();

        /// <summary>
        /// Returns mapping between id and its value
        /// </summary>
        public Dictionary<string, Cell> Mapping
        {
            get { return mapping; }
        }

        /// <summary>
        /// Reverse index from cell Value to cell, filled only by scans in GetCellMappingByName;
        /// when two cells share a value, the first one scanned stays.
        /// </summary>
        private Dictionary<string, Cell> resolvedMapping = new Dictionary<string, Cell>();

        public Cell GetCellMappingByName(string name)
        {
            if (resolvedMapping.ContainsKey(name))
            {
                return resolvedMapping[name];
            }
            else if (mapping.ContainsKey(name))
            {
                return mapping[name];
            }
            
            // The scan stops at the first match, so entries after it are not indexed yet. For
            // example, with mapping {"80" -> value "name"}, a call with "name" misses both
            // lookups, indexes "name" here and returns that cell, and the next call hits
            // resolvedMapping directly.
            foreach (KeyValuePair<string, Cell> mappingItem in mapping)
            {
                string value = mappingItem.Value.Value;

                if (!resolvedMapping.ContainsKey(value))
                {
                    resolvedMapping.Add(value, mappingItem.Value);
                }

                if (value == name)
                {
                    return mappingItem.Value;
                }
            }

            return null;
        }

        public void AddOrUpdateMapping(Cell cell)
        {
            if (this.mapping.ContainsKey(cell.Column))
            {
                this.mapping[cell.Column] = cell;
            }
            else
            {
                this.mapping.Add(cell.Column, cell);
            }
        }

        public Dict(ParsedFile f) : base(f) {}
    }
}
