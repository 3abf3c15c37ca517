/*
 * Sends licensing, update-check and usage-report requests to a SOAP web service over HTTP, leaving
 * XML serialization, transport and response parsing to the SoapHttpClientProtocol base class. Each
 * operation has a blocking method that calls Invoke and unpacks the returned object array into a
 * return value and out parameters. Each operation also has a pair of asynchronous overloads that
 * start InvokeAsync and report back through a completion callback specific to that operation. Each
 * callback delegate is created on first asynchronous use, kept on the instance and reused. It
 * turns the library's InvokeCompletedEventArgs into that operation's own event args and raises the
 * matching Completed event. Numbered variants of one operation differ in the inputs they send and
 * the values they return, so the positions in each results array belong to that variant alone.
 */
using RenriVel.Remote;
namespace RenriVel.ZaltaVikLicensing {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Security.Permissions;

    public partial class Service : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Starts RetrieveLicenseXmlEx3 without blocking the caller. The userState object is not
        /// sent to the server; it is handed back unchanged in the completed event args, which is
        /// how a caller with several calls in flight tells one response from another.
        /// </summary>
        public void RetrieveLicenseXmlEx3Async(string applicationName, string guid, string hwGuid, string clientTag, object userState) {
            // The delegate is created on the first asynchronous Ex3 call and then reused by every
            // later one on this instance, so operations that are never called asynchronously never
            // allocate a callback.
            if ((this.RetrieveLicenseXmlEx3OperationCompleted == null)) {
                this.RetrieveLicenseXmlEx3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseXmlEx3OperationCompleted);
            }
            // InvokeAsync returns at once. The request runs in the background, and the stored
            // callback is posted through the synchronization context that was current when the
            // call started, so a call begun on a UI thread completes on that thread. Arguments
            // must appear in the order of the synchronous method's parameters, because the base
            // class pairs them with that method's parameters by position.
            this.InvokeAsync("RetrieveLicenseXmlEx3", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag}, this.RetrieveLicenseXmlEx3OperationCompleted, userState);
        }
        
        /// <summary>
        /// Serves as the SendOrPostCallback for Ex3. The base class passes its
        /// InvokeCompletedEventArgs as arg, and this method repackages it into the
        /// operation-specific event args type before raising the event.
        /// </summary>
        private void OnRetrieveLicenseXmlEx3OperationCompleted(object arg) {
            // With no handler attached, the completed call is dropped without notice, and this
            // includes a failed call, whose error then reaches no one.
            if ((this.RetrieveLicenseXmlEx3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results holds the raw object array in the same layout the synchronous method
                // reads, with the return value at index 0. Error and Cancelled are passed through
                // so a handler can tell a failed or cancelled call from a completed one.
                this.RetrieveLicenseXmlEx3Completed(this, new RetrieveLicenseXmlEx3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The first attribute argument is the SOAPAction header sent with the request. Literal use
        /// with Bare parameter style writes each parameter as its own element directly under the
        /// SOAP body instead of wrapping them in one element named after the operation. The
        /// response is read back the same way.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseXmlEx4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public RetrieveLicenseResult RetrieveLicenseXmlEx4(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion, out string encryptedLicenseXml, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out int bannerSetId, out LicenseType licenseType, out string settingsXml, out string serverSettingsValue, out string serverSettingsHash, out bool serverSettingsIsUrl, out UpdateMode updateMode) {
            // Invoke blocks until the server answers or the base class timeout passes. If it
            // throws, whether for a SOAP fault or a transport failure, the method exits before any
            // out parameter is assigned. The name string must match this method's own name,
            // because the base class looks up parameter and return metadata by that name.
            object[] results = this.Invoke("RetrieveLicenseXmlEx4", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        currentVersion});
            // results[0] is the return value and results[1] to results[10] are the ten out values
            // in declaration order; encryptedLicenseXml is the first out parameter, so it is read
            // from index 1.
            encryptedLicenseXml = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            bannerSetId = ((int)(results[4]));
            // The serializer converts LicenseType from its XML enumeration text during Invoke, so
            // a value the enum does not define makes the response fail to deserialize there
            // instead of at this cast.
            licenseType = ((LicenseType)(results[5]));
            settingsXml = ((string)(results[6]));
            serverSettingsValue = ((string)(results[7]));
            serverSettingsHash = ((string)(results[8]));
            serverSettingsIsUrl = ((bool)(results[9]));
            updateMode = ((UpdateMode)(results[10]));
            // The return value comes from index 0 but is read last, because C# requires every out
            // parameter to be assigned before control leaves the method.
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so completion events from overlapping
        /// Ex4 calls cannot be told apart by their state object.
        /// </summary>
        public void RetrieveLicenseXmlEx4Async(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion) {
            this.RetrieveLicenseXmlEx4Async(applicationName, guid, hwGuid, clientTag, currentVersion, null);
        }
        
        /// <summary>
        /// Sends only the five inputs. The ten values that the synchronous method returns through
        /// out parameters arrive here inside the completed event's Results array, in the same
        /// positions.
        /// </summary>
        public void RetrieveLicenseXmlEx4Async(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion, object userState) {
            // The callback is shared per operation, not per call: every concurrent Ex4 call on
            // this instance completes through this one delegate, and each completion is told apart
            // only by its userState.
            if ((this.RetrieveLicenseXmlEx4OperationCompleted == null)) {
                this.RetrieveLicenseXmlEx4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseXmlEx4OperationCompleted);
            }
            // The operation name passed here must match the synchronous RetrieveLicenseXmlEx4,
            // whose parameter attributes and out-parameter layout the base class uses to build the
            // request and parse the reply.
            this.InvokeAsync("RetrieveLicenseXmlEx4", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        currentVersion}, this.RetrieveLicenseXmlEx4OperationCompleted, userState);
        }
        
        /// <summary>
        /// Repackages the base class result as RetrieveLicenseXmlEx4CompletedEventArgs; with no
        /// handler attached, the reply is discarded.
        /// </summary>
        private void OnRetrieveLicenseXmlEx4OperationCompleted(object arg) {
            if ((this.RetrieveLicenseXmlEx4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveLicenseXmlEx4Completed(this, new RetrieveLicenseXmlEx4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same request as Ex4, with one difference in the reply: the banner value at results[4] is
        /// read as a string named bannerSetGuid instead of an int. Every other index keeps its Ex4
        /// position.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseXmlEx5", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public RetrieveLicenseResult RetrieveLicenseXmlEx5(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion, out string encryptedLicenseXml, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string bannerSetGuid, out LicenseType licenseType, out string settingsXml, out string serverSettingsValue, out string serverSettingsHash, out bool serverSettingsIsUrl, out UpdateMode updateMode) {
            // The operation name sent is RetrieveLicenseXmlEx5, so the server answers with the Ex5
            // layout even though the inputs are identical to Ex4's.
            object[] results = this.Invoke("RetrieveLicenseXmlEx5", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        currentVersion});
            encryptedLicenseXml = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            // bannerSetGuid occupies the slot that held Ex4's integer bannerSetId, so licenseType
            // after it is still read from index 5 and updateMode from index 10.
            bannerSetGuid = ((string)(results[4]));
            licenseType = ((LicenseType)(results[5]));
            settingsXml = ((string)(results[6]));
            serverSettingsValue = ((string)(results[7]));
            serverSettingsHash = ((string)(results[8]));
            serverSettingsIsUrl = ((bool)(results[9]));
            updateMode = ((UpdateMode)(results[10]));
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload, which forwards to the full asynchronous Ex5 method.
        /// </summary>
        public void RetrieveLicenseXmlEx5Async(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion) {
            this.RetrieveLicenseXmlEx5Async(applicationName, guid, hwGuid, clientTag, currentVersion, null);
        }
        
        /// <summary>
        /// Uses the Ex5 callback field and operation name; the shared inputs make it easy to pair
        /// this with the Ex4 or Ex6 callback by mistake, which would give handlers a results array
        /// in the wrong layout.
        /// </summary>
        public void RetrieveLicenseXmlEx5Async(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion, object userState) {
            if ((this.RetrieveLicenseXmlEx5OperationCompleted == null)) {
                this.RetrieveLicenseXmlEx5OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseXmlEx5OperationCompleted);
            }
            this.InvokeAsync("RetrieveLicenseXmlEx5", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        currentVersion}, this.RetrieveLicenseXmlEx5OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RetrieveLicenseXmlEx5Completed with the raw results array, whose index 4 is a
        /// string and not Ex4's int.
        /// </summary>
        private void OnRetrieveLicenseXmlEx5OperationCompleted(object arg) {
            if ((this.RetrieveLicenseXmlEx5Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveLicenseXmlEx5Completed(this, new RetrieveLicenseXmlEx5CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Ex6 returns fourteen out values. The single banner value of Ex4 and Ex5 becomes five
        /// banner fields at indexes 4 to 8, which moves licenseType from index 5 to 9 and
        /// updateMode from 10 to 14.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveLicenseXmlEx6", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public RetrieveLicenseResult RetrieveLicenseXmlEx6(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion, out string encryptedLicenseXml, out System.DateTime newestAllowedUpdate, out string newestAllowedVersion, out string bannerHash, out int bannerPostponeCount, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out System.Nullable<System.DateTime> bannerValidUntil, out int bannerWidth, out int bannerHeight, out LicenseType licenseType, out string settingsXml, out string serverSettingsValue, out string serverSettingsHash, out bool serverSettingsIsUrl, out UpdateMode updateMode) {
            // The inputs are the same five as Ex4 and Ex5; only the operation name selects the
            // larger reply.
            object[] results = this.Invoke("RetrieveLicenseXmlEx6", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        currentVersion});
            // Index map for Ex6: 0 is the return value, 1 to 3 are license and update fields, 4 to
            // 8 are banner fields, 9 is licenseType, 10 is settingsXml, 11 to 13 are server
            // settings and 14 is updateMode. Adding or removing an out parameter shifts every
            // later index.
            encryptedLicenseXml = ((string)(results[1]));
            newestAllowedUpdate = ((System.DateTime)(results[2]));
            newestAllowedVersion = ((string)(results[3]));
            bannerHash = ((string)(results[4]));
            bannerPostponeCount = ((int)(results[5]));
            // bannerValidUntil is declared nillable, so a nil element in the response arrives as
            // null, and casting a null object to Nullable<DateTime> gives an empty value instead
            // of throwing.
            bannerValidUntil = ((System.Nullable<System.DateTime>)(results[6]));
            bannerWidth = ((int)(results[7]));
            bannerHeight = ((int)(results[8]));
            // This reads index 9, not 5 as in Ex4 and Ex5, because the four extra banner fields
            // come before it.
            licenseType = ((LicenseType)(results[9]));
            settingsXml = ((string)(results[10]));
            serverSettingsValue = ((string)(results[11]));
            serverSettingsHash = ((string)(results[12]));
            serverSettingsIsUrl = ((bool)(results[13]));
            updateMode = ((UpdateMode)(results[14]));
            return ((RetrieveLicenseResult)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for Ex6, which forwards to the full asynchronous form.
        /// </summary>
        public void RetrieveLicenseXmlEx6Async(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion) {
            this.RetrieveLicenseXmlEx6Async(applicationName, guid, hwGuid, clientTag, currentVersion, null);
        }
        
        /// <summary>
        /// Completion arrives through the Ex6 callback, and its results array has fifteen entries,
        /// from the return value at 0 to updateMode at 14.
        /// </summary>
        public void RetrieveLicenseXmlEx6Async(string applicationName, string guid, string hwGuid, string clientTag, string currentVersion, object userState) {
            if ((this.RetrieveLicenseXmlEx6OperationCompleted == null)) {
                this.RetrieveLicenseXmlEx6OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveLicenseXmlEx6OperationCompleted);
            }
            this.InvokeAsync("RetrieveLicenseXmlEx6", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        currentVersion}, this.RetrieveLicenseXmlEx6OperationCompleted, userState);
        }
        
        /// <summary>
        /// Repackages the Ex6 reply for RetrieveLicenseXmlEx6Completed handlers; with none
        /// attached, it is dropped.
        /// </summary>
        private void OnRetrieveLicenseXmlEx6OperationCompleted(object arg) {
            if ((this.RetrieveLicenseXmlEx6Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveLicenseXmlEx6Completed(this, new RetrieveLicenseXmlEx6CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends twelve inputs and returns the reply as one string taken from results[0]. There are
        /// no out parameters, and the string is passed through without parsing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveUpdatesXml", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public string RetrieveUpdatesXml(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip) {
            // The array order is the order in which the base class pairs values with this method's
            // parameters. Swapping two string entries, such as version and language, would send
            // each value under the other's element name.
            object[] results = this.Invoke("RetrieveUpdatesXml", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        downloadDate,
                        downloadReferrer,
                        ip});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload, which forwards all twelve inputs unchanged.
        /// </summary>
        public void RetrieveUpdatesXmlAsync(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip) {
            this.RetrieveUpdatesXmlAsync(applicationName, guid, hwGuid, clientTag, version, formatVersion, language, executionCount, email, downloadDate, downloadReferrer, ip, null);
        }
        
        /// <summary>
        /// The lazily built callback is shared by every asynchronous RetrieveUpdatesXml call on
        /// this instance.
        /// </summary>
        public void RetrieveUpdatesXmlAsync(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip, object userState) {
            if ((this.RetrieveUpdatesXmlOperationCompleted == null)) {
                this.RetrieveUpdatesXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUpdatesXmlOperationCompleted);
            }
            // Same twelve values in the same order as the synchronous call, which the base class
            // relies on to serialize them.
            this.InvokeAsync("RetrieveUpdatesXml", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        downloadDate,
                        downloadReferrer,
                        ip}, this.RetrieveUpdatesXmlOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RetrieveUpdatesXmlCompleted; the string reply sits at Results[0] of the args it
        /// passes along.
        /// </summary>
        private void OnRetrieveUpdatesXmlOperationCompleted(object arg) {
            if ((this.RetrieveUpdatesXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveUpdatesXmlCompleted(this, new RetrieveUpdatesXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Repeats RetrieveUpdatesXml's twelve inputs and adds a nillable toolbar at the end. A
        /// null toolbar is written as an element marked nil instead of being left out.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveUpdatesXml2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public string RetrieveUpdatesXml2(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> toolbar) {
            object[] results = this.Invoke("RetrieveUpdatesXml2", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        downloadDate,
                        downloadReferrer,
                        ip,
                        toolbar});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The asynchronous overloads carry no XmlElement attribute on toolbar. Serialization
        /// settings come from the synchronous method's declaration, which InvokeAsync looks up by
        /// operation name.
        /// </summary>
        public void RetrieveUpdatesXml2Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip, System.Nullable<int> toolbar) {
            this.RetrieveUpdatesXml2Async(applicationName, guid, hwGuid, clientTag, version, formatVersion, language, executionCount, email, downloadDate, downloadReferrer, ip, toolbar, null);
        }
        
        public void RetrieveUpdatesXml2Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip, System.Nullable<int> toolbar, object userState) {
            // Created once and reused for every later asynchronous RetrieveUpdatesXml2 call on
            // this instance.
            if ((this.RetrieveUpdatesXml2OperationCompleted == null)) {
                this.RetrieveUpdatesXml2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUpdatesXml2OperationCompleted);
            }
            this.InvokeAsync("RetrieveUpdatesXml2", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        downloadDate,
                        downloadReferrer,
                        ip,
                        toolbar}, this.RetrieveUpdatesXml2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Hands the string reply, still at Results[0], to RetrieveUpdatesXml2Completed handlers.
        /// </summary>
        private void OnRetrieveUpdatesXml2OperationCompleted(object arg) {
            if ((this.RetrieveUpdatesXml2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveUpdatesXml2Completed(this, new RetrieveUpdatesXml2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Drops downloadDate and downloadReferrer from RetrieveUpdatesXml2 and adds trackingID and
        /// fullTracking after toolbar, giving thirteen inputs in all.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveUpdatesXml3", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public string RetrieveUpdatesXml3(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> toolbar, string trackingID, string fullTracking) {
            // ip now comes straight after email, so a caller moving from RetrieveUpdatesXml2 must
            // not keep the old argument order.
            object[] results = this.Invoke("RetrieveUpdatesXml3", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        toolbar,
                        trackingID,
                        fullTracking});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for RetrieveUpdatesXml3.
        /// </summary>
        public void RetrieveUpdatesXml3Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, System.Nullable<int> toolbar, string trackingID, string fullTracking) {
            this.RetrieveUpdatesXml3Async(applicationName, guid, hwGuid, clientTag, version, formatVersion, language, executionCount, email, ip, toolbar, trackingID, fullTracking, null);
        }
        
        public void RetrieveUpdatesXml3Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, System.Nullable<int> toolbar, string trackingID, string fullTracking, object userState) {
            if ((this.RetrieveUpdatesXml3OperationCompleted == null)) {
                this.RetrieveUpdatesXml3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUpdatesXml3OperationCompleted);
            }
            // The thirteen values keep the synchronous method's order, including a null toolbar
            // when none is given.
            this.InvokeAsync("RetrieveUpdatesXml3", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        toolbar,
                        trackingID,
                        fullTracking}, this.RetrieveUpdatesXml3OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RetrieveUpdatesXml3Completed with the base class results and status.
        /// </summary>
        private void OnRetrieveUpdatesXml3OperationCompleted(object arg) {
            if ((this.RetrieveUpdatesXml3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveUpdatesXml3Completed(this, new RetrieveUpdatesXml3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes RetrieveUpdatesXml3's thirteen inputs plus a nillable reportUsageOnly flag at the
        /// end, fourteen in all.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveUpdatesXml4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public string RetrieveUpdatesXml4(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> toolbar, string trackingID, string fullTracking, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> reportUsageOnly) {
            object[] results = this.Invoke("RetrieveUpdatesXml4", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        toolbar,
                        trackingID,
                        fullTracking,
                        reportUsageOnly});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for RetrieveUpdatesXml4.
        /// </summary>
        public void RetrieveUpdatesXml4Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, System.Nullable<int> toolbar, string trackingID, string fullTracking, System.Nullable<bool> reportUsageOnly) {
            this.RetrieveUpdatesXml4Async(applicationName, guid, hwGuid, clientTag, version, formatVersion, language, executionCount, email, ip, toolbar, trackingID, fullTracking, reportUsageOnly, null);
        }
        
        public void RetrieveUpdatesXml4Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, System.Nullable<int> toolbar, string trackingID, string fullTracking, System.Nullable<bool> reportUsageOnly, object userState) {
            if ((this.RetrieveUpdatesXml4OperationCompleted == null)) {
                this.RetrieveUpdatesXml4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUpdatesXml4OperationCompleted);
            }
            // Both toolbar and reportUsageOnly may be null here; each is sent as a nil element,
            // per the synchronous method's attributes.
            this.InvokeAsync("RetrieveUpdatesXml4", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        toolbar,
                        trackingID,
                        fullTracking,
                        reportUsageOnly}, this.RetrieveUpdatesXml4OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RetrieveUpdatesXml4Completed; with no handler attached, the reply is dropped.
        /// </summary>
        private void OnRetrieveUpdatesXml4OperationCompleted(object arg) {
            if ((this.RetrieveUpdatesXml4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveUpdatesXml4Completed(this, new RetrieveUpdatesXml4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Removes toolbar and fullTracking from RetrieveUpdatesXml4 and adds trackingTime, a long,
        /// between trackingID and reportUsageOnly, which again gives thirteen inputs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetrieveUpdatesXml5", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public string RetrieveUpdatesXml5(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, string trackingID, long trackingTime, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> reportUsageOnly) {
            // trackingTime is boxed as a long. Its position in the array must stay between
            // trackingID and reportUsageOnly to line up with the parameter list.
            object[] results = this.Invoke("RetrieveUpdatesXml5", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        trackingID,
                        trackingTime,
                        reportUsageOnly});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for RetrieveUpdatesXml5.
        /// </summary>
        public void RetrieveUpdatesXml5Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, string trackingID, long trackingTime, System.Nullable<bool> reportUsageOnly) {
            this.RetrieveUpdatesXml5Async(applicationName, guid, hwGuid, clientTag, version, formatVersion, language, executionCount, email, ip, trackingID, trackingTime, reportUsageOnly, null);
        }
        
        public void RetrieveUpdatesXml5Async(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, string trackingID, long trackingTime, System.Nullable<bool> reportUsageOnly, object userState) {
            if ((this.RetrieveUpdatesXml5OperationCompleted == null)) {
                this.RetrieveUpdatesXml5OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUpdatesXml5OperationCompleted);
            }
            // The inputs are sent in the same order as the synchronous RetrieveUpdatesXml5, which
            // supplies the serialization metadata.
            this.InvokeAsync("RetrieveUpdatesXml5", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        trackingID,
                        trackingTime,
                        reportUsageOnly}, this.RetrieveUpdatesXml5OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RetrieveUpdatesXml5Completed with the raw results.
        /// </summary>
        private void OnRetrieveUpdatesXml5OperationCompleted(object arg) {
            if ((this.RetrieveUpdatesXml5Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveUpdatesXml5Completed(this, new RetrieveUpdatesXml5CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same thirteen inputs as RetrieveUpdatesXml2 but returns a bool from results[0]
        /// instead of a string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportUsage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public bool ReportUsage(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> toolbar) {
            object[] results = this.Invoke("ReportUsage", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        downloadDate,
                        downloadReferrer,
                        ip,
                        toolbar});
            // Unboxes the service's bool as is; this class attaches no meaning to true or false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for ReportUsage.
        /// </summary>
        public void ReportUsageAsync(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip, System.Nullable<int> toolbar) {
            this.ReportUsageAsync(applicationName, guid, hwGuid, clientTag, version, formatVersion, language, executionCount, email, downloadDate, downloadReferrer, ip, toolbar, null);
        }
        
        public void ReportUsageAsync(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, System.DateTime downloadDate, string downloadReferrer, string ip, System.Nullable<int> toolbar, object userState) {
            if ((this.ReportUsageOperationCompleted == null)) {
                this.ReportUsageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportUsageOperationCompleted);
            }
            // The values go out in the synchronous method's parameter order, with toolbar last.
            this.InvokeAsync("ReportUsage", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        downloadDate,
                        downloadReferrer,
                        ip,
                        toolbar}, this.ReportUsageOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ReportUsageCompleted; the bool reply is at Results[0].
        /// </summary>
        private void OnReportUsageOperationCompleted(object arg) {
            if ((this.ReportUsageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportUsageCompleted(this, new ReportUsageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Mirrors RetrieveUpdatesXml4's fourteen inputs, including both nillable values, but
        /// returns a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportUsageEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public bool ReportUsageEx(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> toolbar, string trackingID, string fullTracking, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> reportUsageOnly) {
            object[] results = this.Invoke("ReportUsageEx", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        toolbar,
                        trackingID,
                        fullTracking,
                        reportUsageOnly});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for ReportUsageEx.
        /// </summary>
        public void ReportUsageExAsync(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, System.Nullable<int> toolbar, string trackingID, string fullTracking, System.Nullable<bool> reportUsageOnly) {
            this.ReportUsageExAsync(applicationName, guid, hwGuid, clientTag, version, formatVersion, language, executionCount, email, ip, toolbar, trackingID, fullTracking, reportUsageOnly, null);
        }
        
        public void ReportUsageExAsync(string applicationName, string guid, string hwGuid, string clientTag, string version, int formatVersion, string language, int executionCount, string email, string ip, System.Nullable<int> toolbar, string trackingID, string fullTracking, System.Nullable<bool> reportUsageOnly, object userState) {
            if ((this.ReportUsageExOperationCompleted == null)) {
                this.ReportUsageExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportUsageExOperationCompleted);
            }
            // The fourteen values match the synchronous ReportUsageEx order exactly.
            this.InvokeAsync("ReportUsageEx", new object[] {
                        applicationName,
                        guid,
                        hwGuid,
                        clientTag,
                        version,
                        formatVersion,
                        language,
                        executionCount,
                        email,
                        ip,
                        toolbar,
                        trackingID,
                        fullTracking,
                        reportUsageOnly}, this.ReportUsageExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ReportUsageExCompleted with the bool reply at Results[0].
        /// </summary>
        private void OnReportUsageExOperationCompleted(object arg) {
            if ((this.ReportUsageExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportUsageExCompleted(this, new ReportUsageExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This operation returns nothing, yet Invoke still blocks until the server's response
        /// arrives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportAutomaticUpdateDownload", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void ReportAutomaticUpdateDownload(string applicationName, string hwguid, string version, string ip) {
            // The results array is discarded because there is no return value or out parameter.
            // Element names default to parameter names, so hwguid here is written in different
            // letter case from the hwGuid of the other operations.
            this.Invoke("ReportAutomaticUpdateDownload", new object[] {
                        applicationName,
                        hwguid,
                        version,
                        ip});
        }
        
        /// <summary>
        /// Null userState overload, which forwards the four inputs.
        /// </summary>
        public void ReportAutomaticUpdateDownloadAsync(string applicationName, string hwguid, string version, string ip) {
            this.ReportAutomaticUpdateDownloadAsync(applicationName, hwguid, version, ip, null);
        }
        
        /// <summary>
        /// Because the operation returns nothing, the completion notification is useful only for
        /// Error, Cancelled and the userState passed here.
        /// </summary>
        public void ReportAutomaticUpdateDownloadAsync(string applicationName, string hwguid, string version, string ip, object userState) {
            if ((this.ReportAutomaticUpdateDownloadOperationCompleted == null)) {
                this.ReportAutomaticUpdateDownloadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportAutomaticUpdateDownloadOperationCompleted);
            }
            // The four values must keep the order applicationName, hwguid, version, ip, which the
            // synchronous method's metadata expects.
            this.InvokeAsync("ReportAutomaticUpdateDownload", new object[] {
                        applicationName,
                        hwguid,
                        version,
                        ip}, this.ReportAutomaticUpdateDownloadOperationCompleted, userState);
        }
    }
}
