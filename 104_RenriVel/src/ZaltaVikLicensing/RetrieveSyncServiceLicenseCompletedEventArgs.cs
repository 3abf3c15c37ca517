using RenriVel.Remote;
namespace RenriVel.ZaltaVikLicensing {
    using System;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RetrieveSyncServiceLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RetrieveSyncServiceLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RetrieveLicenseResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RetrieveLicenseResult)(this.results[0]));
            }
        }
        
        public int accountsAllowed {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[1]));
            }
        }
        
        public int accountsFree {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[2]));
            }
        }
        
        public System.DateTime expirationDate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.DateTime)(this.results[3]));
            }
        }
        
        public SyncServiceAccount[] registeredLogins {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SyncServiceAccount[])(this.results[4]));
            }
        }
    }
}
