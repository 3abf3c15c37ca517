/*
 * Exposes a SOAP web service for license activation, deactivation and retrieval as typed methods
 * on a SoapHttpClientProtocol proxy. Each operation has a blocking method that calls Invoke and
 * unpacks the returned object array into its return value and out parameters, plus two Async
 * overloads that call InvokeAsync instead. On the async path, each operation keeps one
 * SendOrPostCallback in a field, created on first use. The base class runs that callback when the
 * call ends, and the callback raises the operation's Completed event with the raw results, error,
 * cancel flag and user state. Numbered variants of one operation differ mostly by extra response
 * values at the end of the results array, so slot numbers grow from one variant to the next.
 */
using System;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;
using RenriVel.Remote;

namespace RenriVel.ZaltaVikLicensing
{
    public partial class Service : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// The SOAP action and the request and response namespaces must match the service contract.
        /// With Literal use and Wrapped style, the six arguments are sent as child elements of one
        /// element named after the operation, and the reply is read back the same way.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateLicenseEx3", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseActivationResult ActivateLicenseEx3(string guid, string hwguid, string ip, string activationKey, string applicationName, string version, out string rsaLicense, out string restrictions) {
            // Invoke uses reflection to find this method's SOAP metadata from the name string, so
            // the string must stay equal to the C# method name. The array must list the arguments
            // in the same order as the method's parameters. SOAP faults and transport errors are
            // thrown from this call rather than returned.
            object[] results = this.Invoke("ActivateLicenseEx3", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey,
                        applicationName,
                        version});
            // Invoke puts the return value in slot 0 and the out parameters after it in
            // declaration order, so rsaLicense is slot 1. A string cast leaves an absent value as
            // null instead of throwing.
            rsaLicense = ((string)(results[1]));
            // restrictions is the second out parameter, so it is read from slot 2.
            restrictions = ((string)(results[2]));
            // The result is cast last, after both out parameters are assigned, because C# requires
            // every out parameter to be set before the method returns.
            return ((LicenseActivationResult)(results[0]));
        }
        
        /// <summary>
        /// This overload is for callers that do not need to tell concurrent calls apart.
        /// </summary>
        public void ActivateLicenseEx3Async(string guid, string hwguid, string ip, string activationKey, string applicationName, string version) {
            // It forwards a null userState, so handlers of ActivateLicenseEx3Completed see null in
            // UserState for every call started this way.
            this.ActivateLicenseEx3Async(guid, hwguid, ip, activationKey, applicationName, version, null);
        }
        
        /// <summary>
        /// Starts the call without blocking. The outcome arrives only through
        /// ActivateLicenseEx3Completed, and any error travels in the event arguments instead of
        /// being thrown to this caller. userState is returned in those arguments and identifies
        /// this call to CancelAsync.
        /// </summary>
        public void ActivateLicenseEx3Async(string guid, string hwguid, string ip, string activationKey, string applicationName, string version, object userState) {
            // The delegate is built on the first async call and then kept in the field, so every
            // later call reuses the same instance.
            if ((this.ActivateLicenseEx3OperationCompleted == null)) {
                // The delegate points to OnActivateLicenseEx3OperationCompleted, which turns the
                // base class's completion data into the typed event.
                this.ActivateLicenseEx3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseEx3OperationCompleted);
            }
            // InvokeAsync looks up the metadata of the synchronous ActivateLicenseEx3 by this
            // name, so that method must remain for this one to work. The callback is posted
            // through the synchronization context captured when the call starts, for example a UI
            // thread.
            this.InvokeAsync("ActivateLicenseEx3", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey,
                        applicationName,
                        version}, this.ActivateLicenseEx3OperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the async call ends. arg is the InvokeCompletedEventArgs that the base class
        /// builds for the operation.
        /// </summary>
        private void OnActivateLicenseEx3OperationCompleted(object arg) {
            // If nothing is subscribed, the outcome is dropped without notice, and that includes
            // any error.
            if ((this.ActivateLicenseEx3Completed != null)) {
                // The cast is valid because InvokeAsync always hands its callback an
                // InvokeCompletedEventArgs.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results has the same layout as the synchronous array: slot 0 is the result, slot
                // 1 is rsaLicense and slot 2 is restrictions. The whole array is handed to the
                // event args along with Error, Cancelled and UserState.
                this.ActivateLicenseEx3Completed(this, new ActivateLicenseEx3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The SOAP action, namespaces and binding style follow the same pattern as the other
        /// operations. Only the operation name changes.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeactivateLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseDeactivationResult DeactivateLicense(string guid, string hwguid) {
            // The request carries only guid and hwguid, in that order.
            object[] results = this.Invoke("DeactivateLicense", new object[] {
                        guid,
                        hwguid});
            // This operation has no out parameters, so the response array holds only the result,
            // in slot 0.
            return ((LicenseDeactivationResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState to the overload below.
        /// </summary>
        public void DeactivateLicenseAsync(string guid, string hwguid) {
            this.DeactivateLicenseAsync(guid, hwguid, null);
        }
        
        /// <summary>
        /// Same async pattern as ActivateLicenseEx3Async, but the outcome is reported through
        /// DeactivateLicenseCompleted.
        /// </summary>
        public void DeactivateLicenseAsync(string guid, string hwguid, object userState) {
            // The delegate is created lazily and stored, so repeated deactivations share one
            // callback.
            if ((this.DeactivateLicenseOperationCompleted == null)) {
                this.DeactivateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeactivateLicenseOperationCompleted);
            }
            // Two arguments, matching the parameter order of the synchronous DeactivateLicense
            // that InvokeAsync finds by this name.
            this.InvokeAsync("DeactivateLicense", new object[] {
                        guid,
                        hwguid}, this.DeactivateLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base class's completion data into a DeactivateLicenseCompletedEventArgs for
        /// subscribers.
        /// </summary>
        private void OnDeactivateLicenseOperationCompleted(object arg) {
            // With no handler attached, the result and any error are discarded.
            if ((this.DeactivateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array carries one slot here, the LicenseDeactivationResult.
                this.DeactivateLicenseCompleted(this, new DeactivateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same operation shape as DeactivateLicense, but applicationName is sent as the first
        /// argument. The service sees it as a different operation, named by its own SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeactivateLicenseEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseDeactivationResult DeactivateLicenseEx(string applicationName, string guid, string hwguid) {
            // The position of each value in this array decides which wrapped element it fills.
            // Swapping applicationName and guid would send each value under the other's name.
            object[] results = this.Invoke("DeactivateLicenseEx", new object[] {
                        applicationName,
                        guid,
                        hwguid});
            // Like DeactivateLicense, the response array holds only the result, in slot 0.
            return ((LicenseDeactivationResult)(results[0]));
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void DeactivateLicenseExAsync(string applicationName, string guid, string hwguid) {
            this.DeactivateLicenseExAsync(applicationName, guid, hwguid, null);
        }
        
        /// <summary>
        /// The outcome arrives through DeactivateLicenseExCompleted, which is separate from the
        /// DeactivateLicense event. Handlers on one do not see calls made through the other.
        /// </summary>
        public void DeactivateLicenseExAsync(string applicationName, string guid, string hwguid, object userState) {
            // The delegate is created only on the first call.
            if ((this.DeactivateLicenseExOperationCompleted == null)) {
                this.DeactivateLicenseExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeactivateLicenseExOperationCompleted);
            }
            // Three arguments, in the same order as the synchronous DeactivateLicenseEx
            // parameters.
            this.InvokeAsync("DeactivateLicenseEx", new object[] {
                        applicationName,
                        guid,
                        hwguid}, this.DeactivateLicenseExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for DeactivateLicenseEx. It does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnDeactivateLicenseExOperationCompleted(object arg) {
            if ((this.DeactivateLicenseExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw Results, Error, Cancelled and UserState into the typed event args
                // for this operation.
                this.DeactivateLicenseExCompleted(this, new DeactivateLicenseExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends guid and hwguid and gets back four values: the result in slot 0 and three out
        /// values in slots 1 to 3.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicense(string guid, string hwguid, out string rsaLicense, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion) {
            // The name string must match this method's name, because Invoke finds the SOAP
            // metadata through it.
            object[] results = this.Invoke("RetrieveLicense", new object[] {
                        guid,
                        hwguid});
            // A string cast lets a missing element come through as null.
            rsaLicense = ((string)(results[1]));
            // DateTime is a value type, so this unboxing needs slot 2 to hold a DateTime. Unlike
            // the string casts, it cannot pass through null.
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            // Slot 3 is the last one this operation reads.
            newestAllowedVersion = ((string)(results[3]));
            // The result is read last, once all three out parameters are assigned.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseAsync(string guid, string hwguid) {
            this.RetrieveLicenseAsync(guid, hwguid, null);
        }
        
        /// <summary>
        /// Same async pattern as the other operations. The outcome is raised through
        /// RetrieveLicenseCompleted.
        /// </summary>
        public void RetrieveLicenseAsync(string guid, string hwguid, object userState) {
            // The callback is created once per proxy instance and then reused.
            if ((this.RetrieveLicenseOperationCompleted == null)) {
                this.RetrieveLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseOperationCompleted);
            }
            // Only guid and hwguid are sent, matching the synchronous RetrieveLicense.
            this.InvokeAsync("RetrieveLicense", new object[] {
                        guid,
                        hwguid}, this.RetrieveLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicense. It does nothing when there are no subscribers.
        /// </summary>
        private void OnRetrieveLicenseOperationCompleted(object arg) {
            if ((this.RetrieveLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array handed on has the same four-slot layout as the synchronous
                // version.
                this.RetrieveLicenseCompleted(this, new RetrieveLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same two request arguments as RetrieveLicense, so a caller can switch to this
        /// method by adding only one out variable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseEx(string guid, string hwguid, out string rsaLicense, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string restrictions) {
            // Each Ex step keeps the earlier slots and adds new ones at the end. Ex adds
            // restrictions in slot 4, Ex3 adds showZaltaVexServerSettings in slot 5, Ex4 adds an
            // int in slot 6, and Ex5 adds activationKey in slot 7.
            object[] results = this.Invoke("RetrieveLicenseEx", new object[] {
                        guid,
                        hwguid});
            // Slots 1 to 3 hold the same values, in the same order, as in RetrieveLicense.
            rsaLicense = ((string)(results[1]));
            // This unboxing throws if slot 2 is empty, because DateTime cannot be null.
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            restrictions = ((string)(results[4]));
            // The return value is cast after all out values are set.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseExAsync(string guid, string hwguid) {
            this.RetrieveLicenseExAsync(guid, hwguid, null);
        }
        
        /// <summary>
        /// Reports through RetrieveLicenseExCompleted, which is separate from the RetrieveLicense
        /// event.
        /// </summary>
        public void RetrieveLicenseExAsync(string guid, string hwguid, object userState) {
            // The delegate is created lazily and stored for reuse.
            if ((this.RetrieveLicenseExOperationCompleted == null)) {
                this.RetrieveLicenseExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseExOperationCompleted);
            }
            // Two arguments, in the same order as the synchronous RetrieveLicenseEx.
            this.InvokeAsync("RetrieveLicenseEx", new object[] {
                        guid,
                        hwguid}, this.RetrieveLicenseExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseEx.
        /// </summary>
        private void OnRetrieveLicenseExOperationCompleted(object arg) {
            if ((this.RetrieveLicenseExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The array passed on has five slots, numbered 0 to 4.
                this.RetrieveLicenseExCompleted(this, new RetrieveLicenseExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Keeps the five-slot response of RetrieveLicenseEx but adds applicationName as the first
        /// request argument. That moves guid and hwguid to positions 1 and 2 of the argument array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseEx2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseEx2(string applicationName, string guid, string hwguid, out string rsaLicense, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string restrictions) {
            // The argument order must follow the method's parameter order, so applicationName
            // comes first.
            object[] results = this.Invoke("RetrieveLicenseEx2", new object[] {
                        applicationName,
                        guid,
                        hwguid});
            // The response layout matches RetrieveLicenseEx. Only the request changed.
            rsaLicense = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            // restrictions is the last slot this operation reads.
            restrictions = ((string)(results[4]));
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseEx2Async(string applicationName, string guid, string hwguid) {
            this.RetrieveLicenseEx2Async(applicationName, guid, hwguid, null);
        }
        
        /// <summary>
        /// Three request arguments, with the outcome raised through RetrieveLicenseEx2Completed.
        /// </summary>
        public void RetrieveLicenseEx2Async(string applicationName, string guid, string hwguid, object userState) {
            // The callback is created on first use.
            if ((this.RetrieveLicenseEx2OperationCompleted == null)) {
                this.RetrieveLicenseEx2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseEx2OperationCompleted);
            }
            // The argument order matches the synchronous RetrieveLicenseEx2.
            this.InvokeAsync("RetrieveLicenseEx2", new object[] {
                        applicationName,
                        guid,
                        hwguid}, this.RetrieveLicenseEx2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseEx2. It does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnRetrieveLicenseEx2OperationCompleted(object arg) {
            if ((this.RetrieveLicenseEx2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The Results array holds five slots, as in the synchronous method.
                this.RetrieveLicenseEx2Completed(this, new RetrieveLicenseEx2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same request as RetrieveLicenseEx2. The response reads six slots: the five of
        /// RetrieveLicenseEx2 plus a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseEx3", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseEx3(string applicationName, string guid, string hwguid, out string rsaLicense, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string restrictions, out bool showZaltaVexServerSettings) {
            // The three arguments are sent in the same order as the parameters.
            object[] results = this.Invoke("RetrieveLicenseEx3", new object[] {
                        applicationName,
                        guid,
                        hwguid});
            rsaLicense = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            restrictions = ((string)(results[4]));
            // Like DateTime, this bool unboxing needs a value in slot 5 and throws if the slot is
            // null.
            showZaltaVexServerSettings = ((bool)(results[5]));
            // The return value is cast after all five out values are assigned.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseEx3Async(string applicationName, string guid, string hwguid) {
            this.RetrieveLicenseEx3Async(applicationName, guid, hwguid, null);
        }
        
        /// <summary>
        /// Reports through RetrieveLicenseEx3Completed.
        /// </summary>
        public void RetrieveLicenseEx3Async(string applicationName, string guid, string hwguid, object userState) {
            // The delegate is built once and then reused.
            if ((this.RetrieveLicenseEx3OperationCompleted == null)) {
                this.RetrieveLicenseEx3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseEx3OperationCompleted);
            }
            // Three arguments, in the same order as the synchronous RetrieveLicenseEx3.
            this.InvokeAsync("RetrieveLicenseEx3", new object[] {
                        applicationName,
                        guid,
                        hwguid}, this.RetrieveLicenseEx3OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseEx3. It does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnRetrieveLicenseEx3OperationCompleted(object arg) {
            if ((this.RetrieveLicenseEx3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The Results array here has six slots, numbered 0 to 5.
                this.RetrieveLicenseEx3Completed(this, new RetrieveLicenseEx3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Extends RetrieveLicenseEx3 with bannerSetID in slot 6, for seven slots in all.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseEx4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseEx4(string applicationName, string guid, string hwguid, out string rsaLicense, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string restrictions, out bool showZaltaVexServerSettings, out int bannerSetID) {
            // The request is the same three arguments used since RetrieveLicenseEx2.
            object[] results = this.Invoke("RetrieveLicenseEx4", new object[] {
                        applicationName,
                        guid,
                        hwguid});
            rsaLicense = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            restrictions = ((string)(results[4]));
            showZaltaVexServerSettings = ((bool)(results[5]));
            // Slot 6 is unboxed as an int, so it must hold an int value and not null.
            bannerSetID = ((int)(results[6]));
            // The result is read after all six out values are set.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseEx4Async(string applicationName, string guid, string hwguid) {
            this.RetrieveLicenseEx4Async(applicationName, guid, hwguid, null);
        }
        
        /// <summary>
        /// Reports through RetrieveLicenseEx4Completed.
        /// </summary>
        public void RetrieveLicenseEx4Async(string applicationName, string guid, string hwguid, object userState) {
            // The callback is created lazily.
            if ((this.RetrieveLicenseEx4OperationCompleted == null)) {
                this.RetrieveLicenseEx4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseEx4OperationCompleted);
            }
            // The argument order matches the synchronous RetrieveLicenseEx4.
            this.InvokeAsync("RetrieveLicenseEx4", new object[] {
                        applicationName,
                        guid,
                        hwguid}, this.RetrieveLicenseEx4OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseEx4.
        /// </summary>
        private void OnRetrieveLicenseEx4OperationCompleted(object arg) {
            if ((this.RetrieveLicenseEx4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The seven-slot Results array is passed on unchanged.
                this.RetrieveLicenseEx4Completed(this, new RetrieveLicenseEx4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fills eight slots, 0 to 7. Here activationKey is an out value read from the response,
        /// not a request argument as it is in ActivateLicenseEx3.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseEx5", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseEx5(string applicationName, string guid, string hwguid, out string rsaLicense, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string restrictions, out bool showZaltaVexServerSettings, out int bannerSetID, out string activationKey) {
            // Three request arguments, the same as the earlier Ex variants.
            object[] results = this.Invoke("RetrieveLicenseEx5", new object[] {
                        applicationName,
                        guid,
                        hwguid});
            rsaLicense = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            restrictions = ((string)(results[4]));
            showZaltaVexServerSettings = ((bool)(results[5]));
            // bannerSetID is still an int in this variant.
            bannerSetID = ((int)(results[6]));
            // Slot 7 is read as a string, so a missing value comes through as null.
            activationKey = ((string)(results[7]));
            // The return value is cast last.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseEx5Async(string applicationName, string guid, string hwguid) {
            this.RetrieveLicenseEx5Async(applicationName, guid, hwguid, null);
        }
        
        /// <summary>
        /// Reports through RetrieveLicenseEx5Completed.
        /// </summary>
        public void RetrieveLicenseEx5Async(string applicationName, string guid, string hwguid, object userState) {
            // The delegate is created on first use.
            if ((this.RetrieveLicenseEx5OperationCompleted == null)) {
                this.RetrieveLicenseEx5OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseEx5OperationCompleted);
            }
            // Three arguments, in parameter order.
            this.InvokeAsync("RetrieveLicenseEx5", new object[] {
                        applicationName,
                        guid,
                        hwguid}, this.RetrieveLicenseEx5OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseEx5. It does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnRetrieveLicenseEx5OperationCompleted(object arg) {
            if ((this.RetrieveLicenseEx5Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The Results array holds eight slots.
                this.RetrieveLicenseEx5Completed(this, new RetrieveLicenseEx5CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same request and slot count as RetrieveLicenseEx5, but slot 6 is read as a string named
        /// bannerSetGuid, where RetrieveLicenseEx5 unboxes an int. Each cast must match the type
        /// the service returns for that operation, or an InvalidCastException is thrown.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseEx6", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseEx6(string applicationName, string guid, string hwguid, out string rsaLicense, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string restrictions, out bool showZaltaVexServerSettings, out string bannerSetGuid, out string activationKey) {
            // The three request arguments are unchanged from RetrieveLicenseEx5.
            object[] results = this.Invoke("RetrieveLicenseEx6", new object[] {
                        applicationName,
                        guid,
                        hwguid});
            rsaLicense = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            restrictions = ((string)(results[4]));
            showZaltaVexServerSettings = ((bool)(results[5]));
            // A string cast here, unlike the int unboxing in RetrieveLicenseEx4 and
            // RetrieveLicenseEx5.
            bannerSetGuid = ((string)(results[6]));
            activationKey = ((string)(results[7]));
            // The return value is cast after all seven out values are set.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseEx6Async(string applicationName, string guid, string hwguid) {
            this.RetrieveLicenseEx6Async(applicationName, guid, hwguid, null);
        }
        
        /// <summary>
        /// Reports through RetrieveLicenseEx6Completed.
        /// </summary>
        public void RetrieveLicenseEx6Async(string applicationName, string guid, string hwguid, object userState) {
            // The callback is created once and reused.
            if ((this.RetrieveLicenseEx6OperationCompleted == null)) {
                this.RetrieveLicenseEx6OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseEx6OperationCompleted);
            }
            // The argument order matches the synchronous RetrieveLicenseEx6.
            this.InvokeAsync("RetrieveLicenseEx6", new object[] {
                        applicationName,
                        guid,
                        hwguid}, this.RetrieveLicenseEx6OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseEx6.
        /// </summary>
        private void OnRetrieveLicenseEx6OperationCompleted(object arg) {
            if ((this.RetrieveLicenseEx6Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The eight-slot Results array is passed on as received.
                this.RetrieveLicenseEx6Completed(this, new RetrieveLicenseEx6CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Adds clientTag as a fourth request argument. The response drops restrictions and the
        /// bool, puts encryptedLicenseXml in slot 1, bannerSetId as an int in slot 4 and
        /// settingsXml in slot 5.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseXml", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseXml(string applicationName, string guid, string hwGuid, string clientTag, out string encryptedLicenseXml, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out int bannerSetId, out string settingsXml) {
            // Four arguments, in the same order as the method parameters, with clientTag last.
            object[] results = this.Invoke("RetrieveLicenseXml", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag});
            // Slot 1 is a string, so it may come through as null.
            encryptedLicenseXml = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            // The int unboxing requires slot 4 to hold a value.
            bannerSetId = ((int)(results[4]));
            settingsXml = ((string)(results[5]));
            // The result in slot 0 is read after the five out values.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseXmlAsync(string applicationName, string guid, string hwGuid, string clientTag) {
            this.RetrieveLicenseXmlAsync(applicationName, guid, hwGuid, clientTag, null);
        }
        
        /// <summary>
        /// Four request arguments, with the outcome raised through RetrieveLicenseXmlCompleted.
        /// </summary>
        public void RetrieveLicenseXmlAsync(string applicationName, string guid, string hwGuid, string clientTag, object userState) {
            // The delegate is created lazily.
            if ((this.RetrieveLicenseXmlOperationCompleted == null)) {
                this.RetrieveLicenseXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseXmlOperationCompleted);
            }
            // The order matches the synchronous RetrieveLicenseXml.
            this.InvokeAsync("RetrieveLicenseXml", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag}, this.RetrieveLicenseXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseXml. It does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnRetrieveLicenseXmlOperationCompleted(object arg) {
            if ((this.RetrieveLicenseXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The six-slot Results array is handed to the event args.
                this.RetrieveLicenseXmlCompleted(this, new RetrieveLicenseXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same request as RetrieveLicenseXml. The response keeps slots 0 to 5 in the same order
        /// and adds licenseType in slot 6.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseXmlEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseXmlEx(string applicationName, string guid, string hwGuid, string clientTag, out string encryptedLicenseXml, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out int bannerSetId, out string settingsXml, out LicenseType licenseType) {
            // Four arguments, with clientTag last.
            object[] results = this.Invoke("RetrieveLicenseXmlEx", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag});
            encryptedLicenseXml = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            bannerSetId = ((int)(results[4]));
            // settingsXml stays in slot 5 here, as in RetrieveLicenseXml.
            settingsXml = ((string)(results[5]));
            // Slot 6 is unboxed to the enum LicenseType, so it must hold a value and not null.
            licenseType = ((LicenseType)(results[6]));
            // The return value is cast last.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseXmlExAsync(string applicationName, string guid, string hwGuid, string clientTag) {
            this.RetrieveLicenseXmlExAsync(applicationName, guid, hwGuid, clientTag, null);
        }
        
        /// <summary>
        /// Reports through RetrieveLicenseXmlExCompleted.
        /// </summary>
        public void RetrieveLicenseXmlExAsync(string applicationName, string guid, string hwGuid, string clientTag, object userState) {
            // The callback is created on first use.
            if ((this.RetrieveLicenseXmlExOperationCompleted == null)) {
                this.RetrieveLicenseXmlExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseXmlExOperationCompleted);
            }
            // Four arguments, in parameter order.
            this.InvokeAsync("RetrieveLicenseXmlEx", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag}, this.RetrieveLicenseXmlExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseXmlEx.
        /// </summary>
        private void OnRetrieveLicenseXmlExOperationCompleted(object arg) {
            if ((this.RetrieveLicenseXmlExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The seven-slot Results array is passed on.
                this.RetrieveLicenseXmlExCompleted(this, new RetrieveLicenseXmlExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same request as RetrieveLicenseXmlEx, but the response order differs. licenseType is
        /// slot 5 and settingsXml is slot 6, the reverse of RetrieveLicenseXmlEx, followed by three
        /// server settings values in slots 7 to 9, for ten slots in all.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseXmlEx2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseXmlEx2(string applicationName, string guid, string hwGuid, string clientTag, out string encryptedLicenseXml, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out int bannerSetId, out LicenseType licenseType, out string settingsXml, out string serverSettingsValue, out string serverSettingsHash, out bool serverSettingsIsUrl) {
            // Four request arguments, as in the other Xml variants.
            object[] results = this.Invoke("RetrieveLicenseXmlEx2", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag});
            encryptedLicenseXml = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            bannerSetId = ((int)(results[4]));
            // Slot 5 is licenseType here, while RetrieveLicenseXmlEx reads settingsXml from slot
            // 5. Code moved between the two methods must swap these indices.
            licenseType = ((LicenseType)(results[5]));
            // settingsXml moves to slot 6, the slot where RetrieveLicenseXmlEx keeps licenseType.
            settingsXml = ((string)(results[6]));
            serverSettingsValue = ((string)(results[7]));
            serverSettingsHash = ((string)(results[8]));
            // The bool unboxing needs slot 9 to hold a value.
            serverSettingsIsUrl = ((bool)(results[9]));
            // The result is read after all nine out values.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RetrieveLicenseXmlEx2Async(string applicationName, string guid, string hwGuid, string clientTag) {
            this.RetrieveLicenseXmlEx2Async(applicationName, guid, hwGuid, clientTag, null);
        }
        
        /// <summary>
        /// Reports through RetrieveLicenseXmlEx2Completed.
        /// </summary>
        public void RetrieveLicenseXmlEx2Async(string applicationName, string guid, string hwGuid, string clientTag, object userState) {
            // The delegate is created once and reused.
            if ((this.RetrieveLicenseXmlEx2OperationCompleted == null)) {
                this.RetrieveLicenseXmlEx2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseXmlEx2OperationCompleted);
            }
            // Four arguments, in the same order as the synchronous RetrieveLicenseXmlEx2.
            this.InvokeAsync("RetrieveLicenseXmlEx2", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag}, this.RetrieveLicenseXmlEx2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for RetrieveLicenseXmlEx2. It does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnRetrieveLicenseXmlEx2OperationCompleted(object arg) {
            if ((this.RetrieveLicenseXmlEx2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The ten-slot Results array is passed on unchanged.
                this.RetrieveLicenseXmlEx2Completed(this, new RetrieveLicenseXmlEx2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Eleven slots: the ten of RetrieveLicenseXmlEx2 in the same order, plus updateMode in
        /// slot 10.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseXmlEx3", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetrieveLicenseResult RetrieveLicenseXmlEx3(string applicationName, string guid, string hwGuid, string clientTag, out string encryptedLicenseXml, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out int bannerSetId, out LicenseType licenseType, out string settingsXml, out string serverSettingsValue, out string serverSettingsHash, out bool serverSettingsIsUrl, out UpdateMode updateMode) {
            // Four request arguments, matching RetrieveLicenseXmlEx2.
            object[] results = this.Invoke("RetrieveLicenseXmlEx3", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag});
            encryptedLicenseXml = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            bannerSetId = ((int)(results[4]));
            // This follows the RetrieveLicenseXmlEx2 order, with licenseType in slot 5.
            licenseType = ((LicenseType)(results[5]));
            settingsXml = ((string)(results[6]));
            serverSettingsValue = ((string)(results[7]));
            serverSettingsHash = ((string)(results[8]));
            serverSettingsIsUrl = ((bool)(results[9]));
            // Slot 10 is unboxed to the enum UpdateMode, so it must be present.
            updateMode = ((UpdateMode)(results[10]));
            // The return value is cast last.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// The RetrieveLicenseXmlEx3 call goes to the InvokeAsync-based overload that takes a
        /// userState.
        /// </summary>
        public void RetrieveLicenseXmlEx3Async(string applicationName, string guid, string hwGuid, string clientTag) {
            // It forwards a null userState, so completion handlers receive null as UserState for
            // calls started here.
            this.RetrieveLicenseXmlEx3Async(applicationName, guid, hwGuid, clientTag, null);
        }
    }
}
