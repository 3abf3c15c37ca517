using System;
using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird.Ini
{
    /// <summary>
    /// Holds section data collected during parsing. Primarily
    /// used when merging parsed results with existing data
    /// to be able to give user a detailed info about duplicated sections etc.
    /// </summary>
    public class SectionData : ICloneable
    {
        private List<string> _comments;
        private KeyDataCollection _keyDataCollection;
        private string _sectionName;
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="sectionName">section name</param>
        public SectionData(string sectionName)
        {
            _comments = new List<string>();
            _keyDataCollection = new KeyDataCollection();

            SectionName = sectionName;
        }
        /// <summary>
        /// Ctor. Copy constructor
        /// </summary>
        /// <param name="ori">Object to clone</param>
        public SectionData(SectionData ori)
        {
            // The comments list is a new list, so adding to the copy's comments leaves the
            // original unchanged.
            _comments = new List<string>(ori._comments);
            _keyDataCollection = new KeyDataCollection(ori._keyDataCollection);
        }
        /// <summary>
        /// Section name
        /// </summary>
        public string SectionName
        {
            get { return _sectionName; }
            // An empty string is ignored and keeps the current name; null is stored.
            set
            {
                if (value != string.Empty)
                {
                    _sectionName = value;
                }
            }
        }
        /// <summary>
        /// Comments attached to a section
        /// </summary>
        public List<string> Comments
        {
            get { return _comments; }
            // Stores a copy of the given list, so later changes to the caller's list don't show
            // here. A null value throws. The getter returns the live list.
            set { _comments = new List<string>(value); }
        }
        /// <summary>
        /// Keys and values collection associated
        /// with this section.
        /// </summary>
        public KeyDataCollection Keys
        {
            get { return _keyDataCollection; }
            // Stores the given collection by reference.
            set { _keyDataCollection = value; }
        }
        /// <summary>
        /// Clone SectionData
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new SectionData(this);
        }
    }
}
