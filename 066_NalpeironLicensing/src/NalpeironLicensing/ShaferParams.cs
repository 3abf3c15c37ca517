/*
 * An immutable record holding the startup settings for the licensing library, with XmlSerializer
 * attributes that map it to a `SHAFERXMLParams` root element. Each setting is a readonly field
 * given a default by the parameterless constructor and replaceable only through an `init`
 * accessor, so values can change only in an object initializer or through a `with` expression that
 * yields a copy. Several properties use shorter XML element names, and the log level travels in
 * XML as a number through a hidden companion property.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace NalpeironLicensing
{
    /// <summary>
    /// Parameters for Shafer initialization.
    /// </summary>
    [XmlRoot("SHAFERXMLParams")]
    public record ShaferParams
    {
        /// <summary>
        /// Record equality compares these fields by value, so two instances with identical settings
        /// are equal.
        /// </summary>
        private readonly NalpeironLogLevel _logLevel;
        private readonly int               _logQueueLength;
        private readonly int               _cacheQueueLength;
        private readonly int               _soapThreadsMin;
        private readonly int               _soapThreadsMax;
        private readonly bool              _nsaEnabled;
        private readonly bool              _nslEnabled;
        private readonly bool              _offlineMode;
        private readonly int               _securityValue;
        private readonly string            _workDir;
        private readonly string            _logDir;
        private readonly int               _nslConnectionTimeout;
        private readonly int               _nslTransactionTimeout;
        private readonly int               _nsaConnectionTimeout;
        private readonly int               _nsaTransactionTimeout;
        private readonly string            _daemonIp;
        private readonly int?              _daemonPort;
        private readonly string            _daemonUser;
        private readonly string            _daemonPass;
        private readonly string            _proxyIp;
        private readonly int?              _proxyPort;
        private readonly string            _proxyUsername;
        private readonly string            _proxyPassword;
        private readonly string            _activationKey;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor, and any element missing from the XML
        /// leaves the default set here.
        /// </summary>
        public ShaferParams()
        {
            _logLevel              = NalpeironLogLevel.Debug;
            _logQueueLength        = 300;
            _cacheQueueLength      = 25;
            _soapThreadsMin        = 10;
            _soapThreadsMax        = 10;
            _nsaEnabled            = true;
            _nslEnabled            = true;
            _offlineMode           = false;
            _securityValue         = 0;
            // Both directories default to the same folder under the per-user application data
            // path, so logs and working files share it unless one is overridden. If the special
            // folder resolves to an empty string, Path.Join yields just "Nalpeiron", which is a
            // relative path.
            _workDir               = Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nalpeiron");
            _logDir                = Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nalpeiron");
            // All four timeouts start at zero, and nothing in this record reads or checks them.
            _nslConnectionTimeout  = 0;
            _nslTransactionTimeout = 0;
            _nsaConnectionTimeout  = 0;
            _nsaTransactionTimeout = 0;
            // Text settings default to empty strings rather than null, while the ports use null,
            // so an unset port stays distinct from port 0.
            _daemonIp              = string.Empty;
            _daemonPort            = null;
            _daemonUser            = string.Empty;
            _daemonPass            = string.Empty;
            _proxyIp               = string.Empty;
            _proxyPort             = null;
            _proxyUsername         = string.Empty;
            _proxyPassword         = string.Empty;
            _activationKey         = string.Empty;
        }

        /// <summary>
        /// Hidden from IntelliSense and property grids; it exists so the XML holds the numeric
        /// value of the enum. The init cast does no range check, so an integer with no matching
        /// member is stored as an undefined NalpeironLogLevel.
        /// </summary>
        [XmlElement("LogLevel")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int LogLevelAsInt
        {
            get => (int) LogLevel;
            init => LogLevel = (NalpeironLogLevel) value;
        }

        /// <summary>
        /// Excluded from XML so the level is written only once, as the integer from LogLevelAsInt.
        /// </summary>
        [XmlIgnore]
        public NalpeironLogLevel LogLevel
        {
            get => _logLevel;
            init => _logLevel = value;
        }

        /// <summary>
        /// Element names set here differ from the property names, so renaming a property leaves the
        /// XML format unchanged but editing the attribute string breaks existing files.
        /// </summary>
        [XmlElement("LogQLen")]
        public int LogQueueLength
        {
            get => _logQueueLength;
            init => _logQueueLength = value;
        }

        [XmlElement("CacheQLen")]
        public int CacheQueueLength
        {
            get => _cacheQueueLength;
            init => _cacheQueueLength = value;
        }

        /// <summary>
        /// Properties without an XmlElement attribute use their own name as the element name.
        /// Nothing checks that SoapThreadsMin is no greater than SoapThreadsMax; both default to
        /// 10.
        /// </summary>
        public int SoapThreadsMin
        {
            get => _soapThreadsMin;
            init => _soapThreadsMin = value;
        }

        public int SoapThreadsMax
        {
            get => _soapThreadsMax;
            init => _soapThreadsMax = value;
        }

        public bool NSAEnabled
        {
            get => _nsaEnabled;
            init => _nsaEnabled = value;
        }

        public bool NSLEnabled
        {
            get => _nslEnabled;
            init => _nslEnabled = value;
        }

        public bool OfflineMode
        {
            get => _offlineMode;
            init => _offlineMode = value;
        }

        public int SecurityValue
        {
            get => _securityValue;
            init => _securityValue = value;
        }

        public string WorkDir
        {
            get => _workDir;
            init => _workDir = value;
        }

        public string LogDir
        {
            get => _logDir;
            init => _logDir = value;
        }

        /// <summary>
        /// The four timeout properties map to abbreviated element names ending in "ConnTO" or
        /// "TransTO".
        /// </summary>
        [XmlElement("NSLConnTO")]
        public int NSLConnectionTimeout
        {
            get => _nslConnectionTimeout;
            init => _nslConnectionTimeout = value;
        }

        [XmlElement("NSLTransTO")]
        public int NSLTransactionTimeout
        {
            get => _nslTransactionTimeout;
            init => _nslTransactionTimeout = value;
        }

        [XmlElement("NSAConnTO")]
        public int NSAConnectionTimeout
        {
            get => _nsaConnectionTimeout;
            init => _nsaConnectionTimeout = value;
        }

        [XmlElement("NSATransTO")]
        public int NSATransactionTimeout
        {
            get => _nsaTransactionTimeout;
            init => _nsaTransactionTimeout = value;
        }

        public string DaemonIP
        {
            get => _daemonIp;
            init => _daemonIp = value;
        }

        /// <summary>
        /// Nullable so that leaving the daemon port unset is not confused with a real port number.
        /// </summary>
        public int? DaemonPort
        {
            get => _daemonPort;
            init => _daemonPort = value;
        }

        public string DaemonUser
        {
            get => _daemonUser;
            init => _daemonUser = value;
        }

        public string DaemonPass
        {
            get => _daemonPass;
            init => _daemonPass = value;
        }

        public string ProxyIP
        {
            get => _proxyIp;
            init => _proxyIp = value;
        }

        /// <summary>
        /// Nullable for the same reason as DaemonPort.
        /// </summary>
        public int? ProxyPort
        {
            get => _proxyPort;
            init => _proxyPort = value;
        }

        public string ProxyUsername
        {
            get => _proxyUsername;
            init => _proxyUsername = value;
        }

        public string ProxyPassword
        {
            get => _proxyPassword;
            init => _proxyPassword = value;
        }

        /// <summary>
        /// The XML element name differs from the property name, so XML files must use this element
        /// name for the activation key.
        /// </summary>
        [XmlElement("TalretecProductKey")]
        public string ActivationKey
        {
            get => _activationKey;
            init => _activationKey = value;
        }
    }
}
