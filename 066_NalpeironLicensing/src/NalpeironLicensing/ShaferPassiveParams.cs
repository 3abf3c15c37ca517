/*
 * Holds immutable settings for the passive licensing library, with defaults, and maps them to XML
 * elements under a PSLXMLParams root. The LogLevel enum is written to XML through its integer
 * form, LogLevelAsInt, which is hidden from editors.
 */
using System;
using System.Xml.Serialization;

namespace NalpeironLicensing
{
    [XmlRoot("PSLXMLParams")]
    public record ShaferPassiveParams
    {
        [XmlElement("LogLevel")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public int LogLevelAsInt
        {
            get => (int) LogLevel;
            // The cast to the enum does no range check, so an integer that names no defined level
            // is kept unchanged.
            init => LogLevel = (NalpeironLogLevel) value;
        }

        [XmlIgnore]
        public NalpeironLogLevel LogLevel { get; init; } =
            NalpeironLogLevel.Debug;

        [XmlElement("LogQLen")]
        public int LogQueueLength { get; init; } = 300;
        public int MaxLogSize { get; init; } = 30_000;

        public string WorkDir { get; init; } = System.IO.Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nalpeiron");
        public string LogDir { get; init; } = System.IO.Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nalpeiron");

        public string LicenseCode { get; init; } =
            string.Empty;

        public string WorkGroup { get; init; } =
            string.Empty;
    }
}
