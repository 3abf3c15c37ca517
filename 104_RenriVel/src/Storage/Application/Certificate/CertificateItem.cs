namespace RenriVel.Storage.Application.Certificate {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography;

    using Mono.Security;
    using Mono.Security.X509;
    using System.Collections.ObjectModel;
    using Mono.Security.X509.Extensions;
    
    using RenriVel.Security;
    using RenriVel.Storage.Certificate;
    using RenriVel.Storage.Certificate.Data;
    using RenriVel.Storage.Data;
    
    public class CertificateItem : ICertificate {
        #region Class EntityValues
        public class EntityValues {
            #region Protected Members
            /// <summary>
            /// Parsed distinguished names in list form.
            /// </summary>
            protected Dictionary<string, List<string>> values;
            
            /// <summary>
            /// Original not parsed distinguished names.
            /// </summary>
            protected string original;
            #endregion
            
            #region Public Methods
            /// <summary>
            /// Initialization with argument based on distinguished names.
            /// </summary>
            /// <param name="entity">String based on distinguished names.</param>
            public EntityValues(string entity) {
                values = parseEntity(entity);
                original = entity;
            }
            #endregion
            
            #region Public Properties
            /// <summary>
            /// Original distinguished names.
            /// </summary>
            public string Original {
                get {
                    return original;
                }
            }
            
            /// <summary>
            /// Distinguished names in pairs key-value, where value is in list and 
            /// key is a type of argument.
            /// </summary>
            public IList<string> this[string key] {
                get {
                    List<string> value;
                    // A missing key gives an empty read-only list, so callers can count or iterate
                    // without a null check.
                    if (values.TryGetValue(key, out value)) {
                        return value.AsReadOnly();
                    }
                    return new List<string>().AsReadOnly();
                }
            }
            #endregion
            
            #region Protected Static Methods
            /// <summary>
            /// Parses distinguished names string.
            /// </summary>
            /// <param name="entity">Distinguished names.</param>
            /// <returns>Table of distinguished names, where key is a type of 
            /// argument and value is list of values.</returns>
            protected static Dictionary<string, List<string>> parseEntity(string entity) {
                // An empty input string gives an empty table.
                var returned = new Dictionary<string, List<string>>();
                
                int i;
                int beginArgument = -1;     //property-value argument begin char
                int endArgument = -1;       //property-value argument end char
                string valueName = string.Empty;   //string property of argument
                string value = string.Empty;       //string value of argument
                bool isPropertyProcessing = true;  //beginning of the property
                bool isValueWithQuote = false;     //is value in the quote
                
                // Walks the string once as a two-state machine. A name runs from its first letter
                // up to "=". A value starts at the first non-space character and ends at an
                // unquoted comma, a closing quote or the end of the string. Commas inside a quoted
                // value do not end it. Example: OU="Mail, Hub", CN=Alice, OU=Dev gives OU →
                // ["Mail, Hub", "Dev"] and CN → ["Alice"].
                for (i = 0; i < entity.Length; i++) {
                    //processing of "argument=" pattern
                    if (isPropertyProcessing) {
                        //if begining of "property" not found and char is letter
                        if ((beginArgument < 0) && (Char.IsLetter(entity[i]))) {
                            beginArgument = i;
                        }
                        //end of "property" is equals sign
                        else if (entity[i] == '=') {
                            endArgument = i;
                            // An "=" with no letter before it gives an empty name, and its value
                            // is still stored under the empty key.
                            if (endArgument > beginArgument) {
                                valueName = entity.Substring(beginArgument, endArgument - beginArgument).Trim();
                            }
                            else {
                                valueName = string.Empty;
                            }
                            //switch to the next part after "="
                            isPropertyProcessing = false;
                            beginArgument = -1;
                            endArgument = -1;
                        }
                    }
                    //processing of value
                    else {
                        //if beginnig not found yet
                        if (beginArgument < 0) {
                            //if begin of value is with quote
                            if (entity[i] == '"') {
                                beginArgument = i + 1;
                                isValueWithQuote = true;
                            }
                            else if (!Char.IsWhiteSpace(entity[i])) {
                                beginArgument = i;
                                isValueWithQuote = false;
                            }
                        }
                        else {
                            switch (entity[i]) {
                                //end of value is quote
                                case '"':
                                    // A quote ends only a quoted value, and a comma only an
                                    // unquoted one.
                                    if (isValueWithQuote) {
                                        endArgument = i - 1;
                                    }
                                    break;
                                //end of value is comma
                                case ',':
                                    if (!isValueWithQuote) {
                                        endArgument = i - 1;
                                    }
                                    break;
                            }

                            //if end is end of string
                            if (i == entity.Length - 1) {
                                endArgument = i;
                            }

                            //add property-value pair if end was set
                            if (endArgument > 0) {
                                // End falls before begin only for an empty quoted value (""),
                                // which is stored as an empty string.
                                if (endArgument >= beginArgument) {
                                    value = entity.Substring(beginArgument, endArgument - beginArgument + 1).Trim();
                                }
                                else {
                                    value = string.Empty;
                                }

                                List<string> valueList;
                                //is argument already present?
                                if (returned.TryGetValue(valueName, out valueList)) {
                                    valueList.Add(value);
                                }
                                else {
                                    returned.Add(valueName, new List<string>(new string[] { value }));
                                }

                                isPropertyProcessing = true;
                                beginArgument = -1;
                                endArgument = -1;
                            }
                        }
                    }
                    
                }
                return returned;
            }
            #endregion
        }
        #endregion
        
        #region Private Members
        /// <summary>
        /// Data object linked to storage.
        /// </summary>
        private ICertificateRepositoryItem dataObject;
        
        /// <summary>
        /// Certificate repository.
        /// </summary>
        private ICertificateRepository repository;

        /// <summary>
        /// Serializer used by this item.
        /// </summary>
        private ICertificateSerializer serializer;

        /// <summary>
        /// Cache of subject entity values.
        /// </summary>
        private EntityValues subjectCache;

        /// <summary>
        /// Cache of issuer entity values.
        /// </summary>
        private EntityValues issuerCache;

        /// <summary>
        /// Cache of friendly identification.
        /// </summary>
        private string friendlySerialIssuerCache;

        /// <summary>
        /// Certificate chain cahce.
        /// </summary>
        private ValidationChain chainCache;

        /// <summary>
        /// Certificate cache.
        /// </summary>
        private X509Certificate2 certificateCache;

        /// <summary>
        /// Indicates whether error with validating certificate already was reported.
        /// </summary>
        private static bool validatingErrorReported;
        #endregion
        
        #region Static Constructor
        static CertificateItem() {
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initialization with argument of data object.
        /// </summary>
        /// <param name="storageItem">Data object.</param>
        /// <remarks>This constructor is internal and should be accessed ONLY
        /// from other storage classes.</remarks>
        internal CertificateItem(ICertificateRepositoryItem storageItem) {
            dataObject = storageItem;
            repository = RepositoryFactory.CertificateRepository;

            // The serializer is chosen from the Referenced flag alone. The public constructors
            // pass their flags through serializer.UpdateFlags, so those flags decide which
            // serializer the item uses from then on.
            if ((dataObject.Flags & CertificateObjectFlags.Referenced) == 0) {
                serializer = CertificateSerializerBinary.Instance;
            }
            else {
                serializer = CertificateSerializerReference.Instance;
            }
        }
        
        /// <summary>
        /// Initialization with argument of certificate.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        public CertificateItem(X509Certificate2 certificate)
            : this(certificate, CertificateSerializerBinary.Instance) {
        }

        /// <summary>
        /// Initialization with arguments of certificate and serializer.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="serializer">Serializer.</param>
        public CertificateItem(X509Certificate2 certificate, ICertificateSerializer serializer)
            : this(certificate, serializer, defaultMailList(certificate)) {
        }

        /// <summary>
        /// Initialization with arguments og certificate and list of email pairs.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="emails">List of email pairs.</param>
        public CertificateItem(X509Certificate2 certificate, List<ICertificateEmailPair> emails)
            : this(certificate, CertificateSerializerBinary.Instance, emails){
        }

        /// <summary>
        /// Initialization with arguments certificate, serializer and list of emails.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="serializer">Serializer.</param>
        /// <param name="emails">List of email pairs.</param>
        public CertificateItem(X509Certificate2 certificate, ICertificateSerializer serializer, List<ICertificateEmailPair> emails)
            : this(serializer.UpdateFlags(GetDefaultFlags(certificate)), certificate, serializer, emails) {
        }

        /// <summary>
        /// Initialization with arguments flags, certificate and list of emails.
        /// </summary>
        /// <param name="flags">Certificate flags.</param>
        /// <param name="certificate">Certificate.</param>
        /// <param name="emails">List of email pairs.</param>
        public CertificateItem(CertificateObjectFlags flags, X509Certificate2 certificate, List<ICertificateEmailPair> emails)
            : this(flags, certificate, CertificateSerializerBinary.Instance, emails) {
        }

        /// <summary>
        /// Initialization with arguments flags, certificate, list of emails and serializer.
        /// </summary>
        /// <param name="flags">Certificate flags.</param>
        /// <param name="certificate">Certificate.</param>
        /// <param name="serializer">Serializer.</param>
        /// <param name="emails">List of email pairs.</param>
        public CertificateItem(CertificateObjectFlags flags, X509Certificate2 certificate, ICertificateSerializer serializer, List<ICertificateEmailPair> emails)
            : this(new CertificateRepositoryItem(flags, serializer.Serialize(certificate),
                convertMailList(emails),
                certificate.SerialNumber, certificate.Subject, certificate.Issuer,
                certificate.Thumbprint, certificate.FriendlyName,
                certificate.NotBefore, certificate.NotAfter)) {
        }
        #endregion
        
        #region Public Properties
        /// <summary>
        /// Certificate's serial number.
        /// </summary>
        public string SerialNumber {
            get {
                return dataObject.SerialNumber;
            }
        }

        /// <summary>
        /// Original subject of certificate.
        /// </summary>
        public string Subject {
            get {
                return dataObject.Subject;
            }
        }

        /// <summary>
        /// Parsed subject of certificate.
        /// </summary>
        public EntityValues SubjectValues {
            get {
                // Parsed once from the stored subject string, then reused.
                if (subjectCache == null) {
                    subjectCache = new EntityValues(this.Subject);
                }
                return subjectCache;
            }
        }

        /// <summary>
        /// Original issuer of certificate.
        /// </summary>
        public string Issuer {
            get {
                return dataObject.Issuer;
            }
        }
        
        /// <summary>
        /// Parsed issuer of certificate.
        /// </summary>
        public EntityValues IssuerValues {
            get {
                if (issuerCache == null) {
                    issuerCache = new EntityValues(this.Issuer);
                }
                return issuerCache;
            }
        }

        /// <summary>
        /// Thumbprint of certificate (SHA-1).
        /// </summary>
        public string Thumbprint {
            get {
                return dataObject.Thumbprint;
            }
        }

        /// <summary>
        /// Flags of certificate.
        /// </summary>
        public CertificateObjectFlags Flags {
            get {
                return dataObject.Flags;
            }
            set {
                // Storage is written only on a real change. An item whose Oid is 0 only has its
                // flags changed in memory.
                if (dataObject.Flags != value) {
                    dataObject.Flags = value;
                    if (dataObject.Oid != 0) {
                        Repository.ModifyItem(dataObject, "flags");
                    }
                }
            }
        }

        /// <summary>
        /// User friendly name of certificate.
        /// </summary>
        public string FriendlyName {
            get {
                return dataObject.FriendlyName;
            }
        }
        
        /// <summary>
        /// User friendly name of subject of certificate.
        /// </summary>
        public string FriendlySubjectName {
            get {
                //check values
                foreach (string value in this.SubjectValues["CN"]) {
                    return value;
                }

                //check subject email
                foreach (string value in this.SubjectEmails) {
                    return value;
                }
                
                //return full friendly name
                if (!String.IsNullOrEmpty(FriendlyName)) {
                    return FriendlyName;
                }

                return this.FriendlyIdentification;
            }
        }

        /// <summary>
        /// Friendly name of certificate's identification.
        /// </summary>
        public string FriendlyIdentification {
            get {
                if (String.IsNullOrEmpty(friendlySerialIssuerCache)) {
                    string subjectValue;
                    string issuerValue;
                    IList<string> list;

                    //first value in priority - email, name, organization's unit, orginazation
                    if ((list = this.SubjectValues["E"]).Count > 0
                            || (list = this.SubjectValues["CN"]).Count > 0
                            || (list = this.SubjectValues["OU"]).Count > 0
                            || (list = this.SubjectValues["O"]).Count > 0) {
                        subjectValue = list[0];
                    }
                    else {
                        subjectValue = String.Empty;
                    }
                    //first issuer value in priority - name or unit or organization
                    if ((list = this.IssuerValues["CN"]).Count > 0
                            || (list = this.IssuerValues["OU"]).Count > 0
                            || (list = this.IssuerValues["O"]).Count > 0) {
                        issuerValue = list[0];
                    }
                    else {
                        issuerValue = String.Empty;
                    }

                    friendlySerialIssuerCache = String.Format(Resources.Security_base.CertificateItemFriendlyIdentification,
                        subjectValue, issuerValue, this.SerialNumber);
                }

                return friendlySerialIssuerCache;
            }
        }

        /// <summary>
        /// Date of validity start.
        /// </summary>
        public DateTime NotBefore {
            get {
                return dataObject.NotBefore;
            }
        }

        /// <summary>
        /// Date of validity end.
        /// </summary>
        public DateTime NotAfter {
            get {
                return dataObject.NotAfter;
            }
        }
        
        /// <summary>
        /// X.509 certificate.
        /// </summary>
        public X509Certificate2 Certificate {
            get {
                // Deserialized on first use and kept for the life of the item. SubjectEmails and
                // FriendlySubjectName (when there is no CN) both trigger this.
                if (certificateCache == null) {
                    certificateCache = serializer.Deserialize(this,
                        dataObject.SerializedCertificate);
                }
                return certificateCache;
            }
        }

        /// <summary>
        /// Collection of all email pairs.
        /// </summary>
        public CertificateEmailPairCollection EmailPairs {
            get {
                // A new collection wrapping this item is returned on every access.
                return new CertificateEmailPairCollection(this);
            }
        }

        /// <summary>
        /// References to subject emails and subject alternative names.
        /// </summary>
        public IEnumerable<string> SubjectEmails {
            get {
                return enumerateUniqueInvariant(new IEnumerable<string>[] {
                    SubjectValues["E"],
                    enumerateSubjectAlternativeNameEmails(this.Certificate)
                });
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Iterates of all email addresses, doesn't miss any unique email addresses
        /// while ignoring case.
        /// </summary>
        /// <param name="enumerators">Enumerators.</param>
        private static IEnumerable<string> enumerateUniqueInvariant(IEnumerable<IEnumerable<string>> enumerators) {
            Dictionary<string, object> returned = new Dictionary<string, object>();
            foreach (var enumerator in enumerators) {
                foreach (var item in enumerator) {
                    var iLower = item.ToLowerInvariant();
                    if (!returned.ContainsKey(iLower)) {
                        returned.Add(iLower, null);
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Iterates of emails in subject alternative name extension.
        /// </summary>
        /// <param name="certificate">X.509 certificate.</param>
        private static IEnumerable<string> enumerateSubjectAlternativeNameEmails(X509Certificate2 certificate) {
            //enumerate
            System.Security.Cryptography.X509Certificates.X509Extension extension = certificate.Extensions["2.5.29.17"];
            if (extension != null) {
                ASN1 asn = new ASN1(0x30);
                asn.Add(ASN1Convert.FromOid(extension.Oid.Value));
                if (extension.Critical) {
                    asn.Add(new ASN1(0x01, new byte[] { 0xFF }));
                }
                asn.Add(new ASN1(0x30, extension.RawData));
                SubjectAltNameExtension altNames = new SubjectAltNameExtension(asn);
                // Only rfc822Name entries are yielded. Other alternative name types are skipped.
                foreach (string email in altNames.RFC822) {
                    yield return email;
                }
            }
        }
        #endregion

        #region ICertificate Members
        /// <summary>
        /// Data object linked to storage.
        /// </summary>
        public ICertificateRepositoryItem DataObject {
            get {
                return dataObject;
            }
            set {
                // Replacing the data object keeps the subject, issuer, identification, certificate
                // and chain caches built from the previous one.
                dataObject = value;
            }
        }
        
        /// <summary>
        /// Gets certificate chain status.
        /// </summary>
        /// <param name="silent">True to check incomplete chain on import.</param>
        /// <returns>Certificate chain validation status.</returns>
        public ValidationError Validate(bool silent) {
            // The chain is built once per item but revalidated on every call. The result is the
            // error from the latest run.
            Chain.Revalidate(silent);
            return Chain.Error;
        }

        /// <summary>
        /// Checks whether signature of child certificate was generated by
        /// parent certificate.
        /// </summary>
        /// <param name="cert">Child certificate.</param>
        /// <param name="parent">Parent certificate.</param>
        public static bool ValidateSignature(X509Certificate2 cert, X509Certificate2 parent) {
            // Both certificates are reparsed from their raw DER. Only an RSA issuer key is
            // checked; when no RSA key is available the result is false rather than an exception.
            // Parsing or verification can throw CryptographicException, which GetDefaultFlags
            // catches.
            Mono.Security.X509.X509Certificate signingCertificate = new Mono.Security.X509.X509Certificate(cert.RawData);
            Mono.Security.X509.X509Certificate issuingCertificate = new Mono.Security.X509.X509Certificate(parent.RawData);
            RSA publickey = issuingCertificate.RSA;
            if (publickey == null) {
                return false;
            }
            else {
                return signingCertificate.VerifySignature(publickey);
            }
        }

        /// <summary>
        /// Checks whether signature of certificate was generated by
        /// parent certificate.
        /// </summary>
        /// <param name="parentCertificate">Parent certificate.</param>
        public bool ValidateSignature(ICertificate parentCertificate) {
            return CertificateItem.ValidateSignature(this.Certificate, parentCertificate.Certificate);
        }

        /// <summary>
        /// Checks whether certificate is placed within dates of validity.
        /// </summary>
        /// <returns>True if certificate is within dates.</returns>
        public bool ValidateExpiration() {
            // Local time is compared because X509Certificate2 reports NotBefore and NotAfter in
            // local time. Both ends of the range count as valid.
            DateTime now = DateTime.Now;
            if (now > NotAfter) {
                return false;
            }
            else if (now < NotBefore) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether certificate is identical with specified certificate.
        /// </summary>
        /// <param name="cert">Certificate.</param>
        public bool IsSameCertificate(ICertificate cert) {
            // Identity is issuer plus serial plus the Referenced flag, compared as exact strings.
            // An issuer written in a different form does not match, and the thumbprint is not
            // used.
            return Issuer == cert.Issuer && SerialNumber == cert.SerialNumber && IsReferenced == cert.IsReferenced;
        }

        /// <summary>
        /// Indicates whether certificate is a self signed certificate.
        /// </summary>
        public bool IsSelfSigned {
            get {
                return (Flags & CertificateObjectFlags.SelfSigned) != 0;
            }
        }

        /// <summary>
        /// Indicates whether certificate is a certification authority.
        /// </summary>
        public bool IsCertificationAuthority {
            get {
                return (Flags & CertificateObjectFlags.IsCA) != 0;
            }
        }

        /// <summary>
        /// Indicates whether this certificate is referenced to another one
        /// in order to save storage space.
        /// </summary>
        public bool IsReferenced {
            get {
                return (Flags & CertificateObjectFlags.Referenced) != 0;
            }
        }

        /// <summary>
        /// Indicates whether this certificate uses sign certificates for
        /// certification chain search.
        /// </summary>
        /// <returns>True if this certificate uses searching for certification
        /// chain within sign certificates, false otherwise.</returns>
        public bool UseSignCertificates() {
            return (Flags & CertificateObjectFlags.UseSignCertificates) != 0;
        }

        /// <summary>
        /// Indicates whether certificate has private key.
        /// </summary>
        public bool HasPrivateKey {
            get {
                return (Flags & CertificateObjectFlags.HasPrivateKey) != 0;
            }
        }

        /// <summary>
        /// Indicates whether certificate has among its subject emails or
        /// subject alternative names at least one email.
        /// </summary>
        public bool HasSubjectEmail {
            get {
                return (Flags & CertificateObjectFlags.HasEmail) != 0;
            }
        }

        /// <summary>
        /// Indicates whether this certificate has been revoked.
        /// </summary>
        public bool IsRevoked {
            get {
                return (Flags & CertificateObjectFlags.Revoked) != 0;
            }
            set {
                if (value) {
                    Flags = Flags | CertificateObjectFlags.Revoked;
                }
                else {
                    Flags = Flags & ~CertificateObjectFlags.Revoked;
                }
            }
        }

        /// <summary>
        /// Indicates whether this certificate is trusted.
        /// </summary>
        public bool IsTrusted {
            get {
                return (Flags & CertificateObjectFlags.Trusted) != 0;
            }
            set {
                if (value) {
                    Flags = Flags | CertificateObjectFlags.Trusted;
                }
                else {
                    Flags = Flags & ~CertificateObjectFlags.Trusted;
                }
            }
        }

        /// <summary>
        /// Merge email pairs according to parameter collection.
        /// </summary>
        /// <param name="collection">Collection of email pairs.</param>
        public void MergeEmailPairs(System.Collections.Generic.ICollection<ICertificateEmailPair> collection) {
            EmailPairs.MergeEmailPairs(collection);
        }

        /// <summary>
        /// Merge email pairs from certificate into collection of email
        /// pairs of this certificate.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        public void MergeEmailPairs(ICertificate certificate) {
            MergeEmailPairs(certificate.EmailPairs);
        }

        /// <summary>
        /// Merge trust states from another certificate.
        /// </summary>
        /// <param name="certificate">Another certificate.</param>
        public void MergeTrustFlags(ICertificate certificate) {
            // Only adds the Revoked and Trusted bits of the other certificate and never clears
            // them. It goes through the Flags setter, so stored items are written.
            Flags |= (certificate.Flags & (CertificateObjectFlags.Revoked | CertificateObjectFlags.Trusted));
        }
        #endregion
        
        #region Protected Properties
        /// <summary>
        /// Certificate's parent chain.
        /// </summary>
        protected ValidationChain Chain {
            get {
                if (chainCache == null) {
                    chainCache = new ValidationChain(this);
                }
                return chainCache;
            }
        }
        #endregion
        
        #region Email Pair Methods
        public IEnumerable<ICertificateEmailPair> AddEmailPairs(IEnumerable<ICertificateEmailPair> items) {
            List<RenriVel.Storage.Data.CertificateEmailPair> list = new List<RenriVel.Storage.Data.CertificateEmailPair>();
            // The foreach casts each item to CertificateEmailPair, so any other
            // ICertificateEmailPair throws InvalidCastException.
            foreach (CertificateEmailPair item in items) {
                list.Add(new RenriVel.Storage.Data.CertificateEmailPair(item));
            }

            List<ICertificateEmailPair> newList = new List<ICertificateEmailPair>(list.Count);
            // Only the pairs the data object reports as added are returned, each wrapped and bound
            // to this item.
            foreach (RenriVel.Storage.Data.CertificateEmailPair newItem in this.DataObject.AddEmailPairs(list)) {
                newList.Add(new CertificateEmailPair(newItem, this));
            }
            return newList;
        }

        public bool RemoveEmailPairs(IEnumerable<ICertificateEmailPair> items) {
            List<RenriVel.Storage.Data.CertificateEmailPair> list = new List<RenriVel.Storage.Data.CertificateEmailPair>();
            // Same cast rule as in AddEmailPairs.
            foreach (CertificateEmailPair item in items) {
                list.Add(item.DataObject);
            }
            return this.DataObject.RemoveEmailPairs(list);
        }
        #endregion

        #region String Conversion
        public override string ToString() {
            return FriendlyIdentification;
        }
        #endregion
        
        #region Object members
        public override int GetHashCode() {
            // Hashing and equality both follow the data object, so they stay consistent with each
            // other.
            return DataObject.GetHashCode();
        }

        public override bool Equals(object obj) {
            if (!(obj is ICertificate)) {
                return false;
            }
            // Any ICertificate with an equal data object counts as equal, whatever its class.
            return DataObject.Equals(((ICertificate)obj).DataObject);
        }
        #endregion
        
        #region Protected Static Methods
        /// <summary>
        /// Returns new list of email pairs made by default out of subject emails
        /// and subject alternative names.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <returns>List of email pairs made by default.</returns>
        protected static List<ICertificateEmailPair> defaultMailList(X509Certificate2 certificate) {
            List<ICertificateEmailPair> list = new List<ICertificateEmailPair>();
            EntityValues subject = new EntityValues(certificate.Subject);

            foreach (string email in enumerateUniqueInvariant(new IEnumerable<string>[] {
                subject["E"],
                enumerateSubjectAlternativeNameEmails(certificate)
            })) {
                // Pairs start with no owning item, minimal priority and the current time.
                list.Add(new CertificateEmailPair(email,
                    DateTime.Now, CertificateEmailPairPriorities.Minimal, (CertificateItem)null));
            }
            return list;
        }

        /// <summary>
        /// Converts list of certificate email pairs into list of data objects.
        /// </summary>
        /// <param name="list">List of certificate email pairs.</param>
        /// <returns>List of data objects.</returns>
        protected static List<RenriVel.Storage.Data.CertificateEmailPair> convertMailList(IList<ICertificateEmailPair> list) {
            List<RenriVel.Storage.Data.CertificateEmailPair> returned = new List<RenriVel.Storage.Data.CertificateEmailPair>(list.Count);
            CertificateEmailPair pair;
            foreach (ICertificateEmailPair item in list) {
                // Items of any other type are dropped silently. A null list throws.
                pair = item as CertificateEmailPair;
                if (pair != null) {
                    returned.Add(pair.DataObject);
                }
            }
            return returned;
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Calculates default flags based on certificate.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        public static CertificateObjectFlags GetDefaultFlags(X509Certificate2 certificate) {
            EntityValues subject = new EntityValues(certificate.Subject);

            // Bit 0x08 is set when there is no key usage extension, or when the extension includes
            // KeyCertSign.
            bool isDigSignKeyUsage = true;
            bool? basicConstraintsCA = null;

            foreach (System.Security.Cryptography.X509Certificates.X509Extension extension in certificate.Extensions) {
                X509KeyUsageExtension keyUsageExtension = extension as X509KeyUsageExtension;
                if (keyUsageExtension != null) {
                    isDigSignKeyUsage = (keyUsageExtension.KeyUsages & X509KeyUsageFlags.KeyCertSign) != 0;
                }

                X509BasicConstraintsExtension caExtension = extension as X509BasicConstraintsExtension;
                if (caExtension != null) {
                    // When basic constraints are present, they alone decide the CA bit, and the
                    // version fallback is not used.
                    basicConstraintsCA = caExtension.CertificateAuthority;
                }
            }

            bool isSelfSigned = false;
            try {
                // Checks the certificate against its own key. On CryptographicException,
                // isSelfSigned stays false, and the static flag limits reporting to the first
                // failure in the process.
                isSelfSigned = ValidateSignature(certificate, certificate);
            }
            catch (CryptographicException e) {
                //if validation of the self signed certificate fails, it's probably not our certificate
                if (!validatingErrorReported) {
                    validatingErrorReported = true;
                    ErrorReporter reporter = new ErrorReporter(e, false, true);
                    reporter.Report();
                }
            }

            //without basic constraints only self signed certificates of version 1 and 2
            //(which cannot carry extensions) are taken as certification authorities
            bool isCA = basicConstraintsCA ??
                (certificate.Version < 3 && certificate.Subject == certificate.Issuer && isSelfSigned);

            bool hasEmail = false;
            foreach (string email in enumerateUniqueInvariant(
                new IEnumerable<string>[] {
                    subject["E"],
                    enumerateSubjectAlternativeNameEmails(certificate)
                })) {
                // Stops at the first address, so the second source is read only when the subject
                // has no E value.
                hasEmail = true;
                break;
            }
            
            // Only these five bits can come from here; any others come from serializer.UpdateFlags
            // or later setters. The self-signed bit needs an exact subject and issuer string match
            // as well as a verified signature.
            return (CertificateObjectFlags)(
                (certificate.HasPrivateKey ? 0x04 : 0x00) |
                ((certificate.Subject == certificate.Issuer && isSelfSigned) ? 0x10 : 0x00) |
                (isDigSignKeyUsage ? 0x08 : 0x00) |
                (isCA ? 0x20 : 0x00) |
                (hasEmail ? 0x02 : 0x00)
                );
        }
        #endregion

        #region Protected Properties
        protected ICertificateRepository Repository {
            get {
                return repository;
            }
        }
        #endregion
    }
}
