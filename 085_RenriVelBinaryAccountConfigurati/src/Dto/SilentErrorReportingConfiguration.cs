/*
 * Holds two flags recording whether duplicate folder names and an orphaned connection have been
 * reported. The flags are read-only after construction. They are set either directly or from a
 * deserialized NRBF class record.
 */
using System;
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public class SilentErrorReportingConfiguration
    {
        private bool duplicateFolderNamesReported;
        public bool DuplicateFolderNamesReported
        {
            get { return duplicateFolderNamesReported; }
        }

        private bool orphanedConnectionReported;
        public bool OrphanedConnectionReported
        {
            get { return orphanedConnectionReported; }
        }

        public SilentErrorReportingConfiguration(bool duplicateFolderNamesReported, bool orphanedConnectionReported)
        {
            this.duplicateFolderNamesReported = duplicateFolderNamesReported;
            this.orphanedConnectionReported = orphanedConnectionReported;
        }

        /// <summary>
        /// Each flag is true only if the record has the member and it reads true; the &amp;&amp;
        /// short-circuit makes a missing member false without calling GetBoolean, so older records
        /// lacking either field still load.
        /// </summary>
        internal SilentErrorReportingConfiguration(ClassRecord record) : this(record.HasMember("duplicateFolderNamesReported") && record.GetBoolean("duplicateFolderNamesReported"), record.HasMember("orphanedConnectionReported") && record.GetBoolean("orphanedConnectionReported"))
        {
        }
    }
}
