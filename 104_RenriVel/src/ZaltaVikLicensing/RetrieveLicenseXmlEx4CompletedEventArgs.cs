using RenriVel.Remote;
namespace RenriVel.ZaltaVikLicensing {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RetrieveLicenseXmlEx4CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RetrieveLicenseXmlEx4CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RetrieveLicenseResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RetrieveLicenseResult)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public string encryptedLicenseXml {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
        
        /// <remarks/>
        public System.DateTime newestAllowedUpdate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.DateTime)(this.results[2]));
            }
        }
        
        /// <remarks/>
        public string newestAllowedVersion {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }
        
        /// <remarks/>
        public int bannerSetId {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[4]));
            }
        }
        
        /// <remarks/>
        public RenriVel.ZaltaVikLicensing.LicenseType licenseType {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RenriVel.ZaltaVikLicensing.LicenseType)(this.results[5]));
            }
        }
        
        /// <remarks/>
        public string settingsXml {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[6]));
            }
        }
        
        /// <remarks/>
        public string serverSettingsValue {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[7]));
            }
        }
        
        /// <remarks/>
        public string serverSettingsHash {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[8]));
            }
        }
        
        /// <remarks/>
        public bool serverSettingsIsUrl {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[9]));
            }
        }
        
        /// <remarks/>
        public RenriVel.ZaltaVikLicensing.UpdateMode updateMode {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RenriVel.ZaltaVikLicensing.UpdateMode)(this.results[10]));
            }
        }
    }
}
