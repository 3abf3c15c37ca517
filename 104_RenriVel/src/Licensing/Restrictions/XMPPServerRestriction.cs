namespace RenriVel.Licensing.Restrictions
{
    /// <summary>
    /// Restriction on instant messaging server.
    /// </summary>
    public class XMPPServerRestriction : Restriction
    {
        /// <summary>
        /// Holds a regular expression pattern as text. It is not compiled or validated here, so a
        /// bad pattern shows up only where it is used.
        /// </summary>
        private string serverAddressRegExp;

        /// <summary>
        /// Holds a pattern text that is not checked here. Per the property summary, it is applied
        /// to hosts that already match ServerAddressRegExp.
        /// </summary>
        private string exceptionServerAddressRegExp;

        /// <summary>
        /// Instant messaging server address regular expression.
        /// </summary>
        public string ServerAddressRegExp
        {
            get { return serverAddressRegExp; }
            set { serverAddressRegExp = value; }
        }

        /// <summary>
        /// Conditional expression for hosts that match ServerAddressRegExp.
        /// </summary>
        public string ExceptionServerAddressRegExp
        {
            get { return exceptionServerAddressRegExp; }
            set { exceptionServerAddressRegExp = value; }
        }

        /// <summary>
        /// Constructor for XMPPServerRestriction
        /// </summary>
        public XMPPServerRestriction()
        {
        }

        /// <summary>
        /// Initializes a new instance of XMPPServerRestriction.
        /// </summary>
        /// <param name="serverAddressRegExp">Instant messaging server address regular expression.</param>
        /// <param name="exceptionServerAddressRegExp">Conditional expression for hosts that match ServerAddressRegExp.</param>
        public XMPPServerRestriction(string serverAddressRegExp, string exceptionServerAddressRegExp)
        {
            this.serverAddressRegExp = serverAddressRegExp;
            this.exceptionServerAddressRegExp = exceptionServerAddressRegExp;
        }
    }
}
