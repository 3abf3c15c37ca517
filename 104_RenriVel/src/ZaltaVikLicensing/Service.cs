/*
 * Calls a remote licensing web service over SOAP. Each operation sends its arguments as one
 * ordered object array to SoapHttpClientProtocol.Invoke or InvokeAsync, and the reply comes back
 * as an object array. The blocking form unpacks that reply itself: element 0 is cast to the return
 * value, and the following elements go to the out parameters in declaration order. The
 * asynchronous form caches one SendOrPostCallback per operation in a field, starts the request
 * with it and returns at once. When the request ends, the protocol runs the matching private
 * handler, which wraps the generic InvokeCompletedEventArgs in the operation's own event args and
 * raises its Completed event.
 */
using RenriVel.Remote;
namespace RenriVel.ZaltaVikLicensing {
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class Service : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts the lifetime-upgrade request without a caller token by forwarding null as
        /// userState, so the completion event reports a null UserState and a handler cannot tell
        /// two overlapping calls apart by it.
        /// </summary>
        public void UpgradeToLifetimeLicenseAsync(string activationKey, int numberOfUsers, double orderPrice, double endUserPrice) {
            this.UpgradeToLifetimeLicenseAsync(activationKey, numberOfUsers, orderPrice, endUserPrice, null);
        }
        
        /// <summary>
        /// The four values go out in this order as the request's wrapped child elements; orderPrice
        /// and endUserPrice are both doubles, so passing them the other way round still compiles
        /// and is sent as given.
        /// </summary>
        public void UpgradeToLifetimeLicenseAsync(string activationKey, int numberOfUsers, double orderPrice, double endUserPrice, object userState) {
            // The callback delegate is built on the first asynchronous call only and then kept in
            // the field, so later calls reuse the same delegate instead of allocating a new one
            // each time.
            if ((this.UpgradeToLifetimeLicenseOperationCompleted == null)) {
                this.UpgradeToLifetimeLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpgradeToLifetimeLicenseOperationCompleted);
            }
            // InvokeAsync returns before any reply arrives; the protocol runs the stored callback
            // once the request finishes, fails or is cancelled, and hands userState back
            // unchanged. The same userState object is what HttpWebClientProtocol.CancelAsync takes
            // to cancel this particular call.
            this.InvokeAsync("UpgradeToLifetimeLicense", new object[] {
                        activationKey,
                        numberOfUsers,
                        orderPrice,
                        endUserPrice}, this.UpgradeToLifetimeLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when an asynchronous upgrade request ends; arg carries the raw result array, any
        /// error, the cancel flag and the caller's userState.
        /// </summary>
        private void OnUpgradeToLifetimeLicenseOperationCompleted(object arg) {
            // With no subscriber to UpgradeToLifetimeLicenseCompleted, the outcome, including any
            // error, is dropped without notice, so callers that need it must subscribe before
            // calling the Async method.
            if ((this.UpgradeToLifetimeLicenseCompleted != null)) {
                // The cast relies on this handler being reachable only through the InvokeAsync
                // call above, which completes with InvokeCompletedEventArgs.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed event args get the same four pieces whether the call succeeded, failed
                // or was cancelled, so a handler has to look at Error and Cancelled to know which
                // case it got.
                this.UpgradeToLifetimeLicenseCompleted(this, new UpgradeToLifetimeLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The attribute fixes the SOAPAction header and the namespace of the request and response
        /// wrappers; with Literal use and Wrapped style, the arguments become child elements of one
        /// element named after the operation, in parameter order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegenerateAllLicenses", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RegenerateAllLicenses(int limit) {
            // Invoke blocks until the reply arrives and finds the operation's SOAP metadata by
            // this name string, so the string has to match the C# method's name; a SOAP fault
            // returned by the server surfaces as a SoapException instead of a result.
            object[] results = this.Invoke("RegenerateAllLicenses", new object[] {
                        limit});
            // The reply's only value sits at index 0 and is unboxed to int; a value of any other
            // type throws InvalidCastException here.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Same as the overload below with null as userState.
        /// </summary>
        public void RegenerateAllLicensesAsync(int limit) {
            this.RegenerateAllLicensesAsync(limit, null);
        }
        
        /// <summary>
        /// The limit is sent as the sole element of the argument array; the int the service returns
        /// reaches the caller later, through RegenerateAllLicensesCompletedEventArgs, not as a
        /// return value.
        /// </summary>
        public void RegenerateAllLicensesAsync(int limit, object userState) {
            // Each operation keeps its own callback field, so an upgrade call and a regenerate
            // call that are in flight together complete through separate handlers.
            if ((this.RegenerateAllLicensesOperationCompleted == null)) {
                this.RegenerateAllLicensesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegenerateAllLicensesOperationCompleted);
            }
            // The operation name here must match the synchronous method's name as well, because
            // InvokeAsync looks up the same SOAP metadata by that string.
            this.InvokeAsync("RegenerateAllLicenses", new object[] {
                        limit}, this.RegenerateAllLicensesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Only the completion event for RegenerateAllLicenses is raised here; the other
        /// operations' events are untouched.
        /// </summary>
        private void OnRegenerateAllLicensesOperationCompleted(object arg) {
            // The subscriber check comes first, so nothing is cast or allocated when no one
            // listens.
            if ((this.RegenerateAllLicensesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The int result is not unpacked here; it stays in invokeArgs.Results and is
                // passed along inside the typed event args.
                this.RegenerateAllLicensesCompleted(this, new RegenerateAllLicensesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends four values and gets three back: the result code at index 0, then the rsaLicense
        /// string and the License object, which the reply carries as extra elements because they
        /// are out parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegenerateLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseCreatingResult RegenerateLicense(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, out string rsaLicense, out License license) {
            // The int, LicenseType and DateTime values are boxed into the array; each slot is
            // serialized as the parameter at the same position in this method's signature, so the
            // array must follow the parameter order exactly.
            object[] results = this.Invoke("RegenerateLicense", new object[] {
                        licenseID,
                        numberOfUsers,
                        type,
                        expirationDate});
            // Out parameters are filled before the return value is cast; if any element has an
            // unexpected type, the InvalidCastException propagates and the caller gets neither the
            // outs nor a result.
            rsaLicense = ((string)(results[1]));
            license = ((License)(results[2]));
            // Example: a reply array {r, "text", lic} sets rsaLicense to "text" and license to
            // lic, and returns r.
            return ((LicenseCreatingResult)(results[0]));
        }
        
        /// <summary>
        /// The Async form has no out parameters; rsaLicense and license reach the handler only
        /// inside RegenerateLicenseCompletedEventArgs, which is built from the same result array.
        /// </summary>
        public void RegenerateLicenseAsync(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate) {
            this.RegenerateLicenseAsync(licenseID, numberOfUsers, type, expirationDate, null);
        }
        
        /// <summary>
        /// userState is returned untouched in the completion event, which makes it the way to match
        /// an event to the call that caused it.
        /// </summary>
        public void RegenerateLicenseAsync(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, object userState) {
            // Created once and reused, like the callback fields of the other operations.
            if ((this.RegenerateLicenseOperationCompleted == null)) {
                this.RegenerateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegenerateLicenseOperationCompleted);
            }
            // The argument array matches the synchronous call's array slot for slot, so both forms
            // send the same request.
            this.InvokeAsync("RegenerateLicense", new object[] {
                        licenseID,
                        numberOfUsers,
                        type,
                        expirationDate}, this.RegenerateLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for RegenerateLicenseAsync; the three reply values are not split out
        /// here but passed on as invokeArgs.Results.
        /// </summary>
        private void OnRegenerateLicenseOperationCompleted(object arg) {
            // Without subscribers the regenerated license and any error are discarded.
            if ((this.RegenerateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegenerateLicenseCompleted(this, new RegenerateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// RegenerateLicense2 appends internalUserID after expirationDate; the first four positions
        /// match RegenerateLicense, and the reply has the same three-element layout.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegenerateLicense2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseCreatingResult RegenerateLicense2(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, int internalUserID, out string rsaLicense, out License license) {
            // internalUserID is the last element, at index 4.
            object[] results = this.Invoke("RegenerateLicense2", new object[] {
                        licenseID,
                        numberOfUsers,
                        type,
                        expirationDate,
                        internalUserID});
            // Unpacked just as in RegenerateLicense: index 1 to rsaLicense, index 2 to license,
            // index 0 returned.
            rsaLicense = ((string)(results[1]));
            license = ((License)(results[2]));
            return ((LicenseCreatingResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void RegenerateLicense2Async(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, int internalUserID) {
            this.RegenerateLicense2Async(licenseID, numberOfUsers, type, expirationDate, internalUserID, null);
        }
        
        /// <summary>
        /// Six values in total, counting userState, which is not sent to the server but kept
        /// locally for the completion event.
        /// </summary>
        public void RegenerateLicense2Async(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, int internalUserID, object userState) {
            // Separate from RegenerateLicenseOperationCompleted, so the numbered variants never
            // share a handler.
            if ((this.RegenerateLicense2OperationCompleted == null)) {
                this.RegenerateLicense2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegenerateLicense2OperationCompleted);
            }
            // Must list the same five values, in the same order, as the synchronous
            // RegenerateLicense2.
            this.InvokeAsync("RegenerateLicense2", new object[] {
                        licenseID,
                        numberOfUsers,
                        type,
                        expirationDate,
                        internalUserID}, this.RegenerateLicense2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RegenerateLicense2Completed only; a subscriber to RegenerateLicenseCompleted is
        /// not told about this call.
        /// </summary>
        private void OnRegenerateLicense2OperationCompleted(object arg) {
            if ((this.RegenerateLicense2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed through without inspection.
                this.RegenerateLicense2Completed(this, new RegenerateLicense2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// RegenerateLicense3 inserts allowedVersion at index 4, ahead of internalUserID, so from
        /// index 4 on its argument list differs from RegenerateLicense2's and a call cannot be
        /// moved between the two by adding a value at the end.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegenerateLicense3", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseCreatingResult RegenerateLicense3(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, string allowedVersion, int internalUserID, out string rsaLicense, out License license) {
            // allowedVersion is a string and internalUserID an int, so the positions are fixed by
            // the signature; the array must keep allowedVersion fifth and internalUserID sixth.
            object[] results = this.Invoke("RegenerateLicense3", new object[] {
                        licenseID,
                        numberOfUsers,
                        type,
                        expirationDate,
                        allowedVersion,
                        internalUserID});
            // The reply layout is unchanged from the other RegenerateLicense forms.
            rsaLicense = ((string)(results[1]));
            license = ((License)(results[2]));
            // Index 0 holds the LicenseCreatingResult, cast after both outs have been set.
            return ((LicenseCreatingResult)(results[0]));
        }
        
        /// <summary>
        /// Passes null as userState to the full overload.
        /// </summary>
        public void RegenerateLicense3Async(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, string allowedVersion, int internalUserID) {
            this.RegenerateLicense3Async(licenseID, numberOfUsers, type, expirationDate, allowedVersion, internalUserID, null);
        }
        
        /// <summary>
        /// Seven parameters, of which the last, userState, stays on the client.
        /// </summary>
        public void RegenerateLicense3Async(int licenseID, int numberOfUsers, LicenseType type, System.DateTime expirationDate, string allowedVersion, int internalUserID, object userState) {
            if ((this.RegenerateLicense3OperationCompleted == null)) {
                this.RegenerateLicense3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegenerateLicense3OperationCompleted);
            }
            // Same six values as the synchronous call, in the same order.
            this.InvokeAsync("RegenerateLicense3", new object[] {
                        licenseID,
                        numberOfUsers,
                        type,
                        expirationDate,
                        allowedVersion,
                        internalUserID}, this.RegenerateLicense3OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for RegenerateLicense3Async.
        /// </summary>
        private void OnRegenerateLicense3OperationCompleted(object arg) {
            if ((this.RegenerateLicense3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the raw three-element result array as it came back.
                this.RegenerateLicense3Completed(this, new RegenerateLicense3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Only a single result code comes back; the reply has no per-ID output and no out
        /// parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegenerateLicenses", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseCreatingResult RegenerateLicenses(int[] licenseIDs) {
            // The whole licenseIDs array is one argument: it is wrapped as the only element of the
            // object array, so the service receives one array parameter rather than one argument
            // per ID.
            object[] results = this.Invoke("RegenerateLicenses", new object[] {
                        licenseIDs});
            // One cast, at index 0; an empty ID array still sends a request and still needs a
            // result element in the reply.
            return ((LicenseCreatingResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void RegenerateLicensesAsync(int[] licenseIDs) {
            this.RegenerateLicensesAsync(licenseIDs, null);
        }
        
        /// <summary>
        /// The array instance is placed into the pending request as is; it is not copied here.
        /// </summary>
        public void RegenerateLicensesAsync(int[] licenseIDs, object userState) {
            if ((this.RegenerateLicensesOperationCompleted == null)) {
                this.RegenerateLicensesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegenerateLicensesOperationCompleted);
            }
            // As in the synchronous form, the array travels as one element of the argument list.
            this.InvokeAsync("RegenerateLicenses", new object[] {
                        licenseIDs}, this.RegenerateLicensesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for RegenerateLicensesAsync.
        /// </summary>
        private void OnRegenerateLicensesOperationCompleted(object arg) {
            if ((this.RegenerateLicensesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The single result stays inside invokeArgs.Results for the typed args to read.
                this.RegenerateLicensesCompleted(this, new RegenerateLicensesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Thirteen values go out and four come back: the pairing result at index 0, then pairedID,
        /// pairedUserCount and activationKey at 1 to 3.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PairLicenseOrderInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseOrderPairingResult PairLicenseOrderInfo(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, bool useZaltaVexRestriction, out int pairedID, out int pairedUserCount, out string activationKey) {
            // Each array slot is serialized as the parameter at the same position in this method's
            // signature, so reordering the array without reordering the signature puts values
            // under the wrong element names.
            object[] results = this.Invoke("PairLicenseOrderInfo", new object[] {
                        orderReference,
                        name,
                        organization,
                        email,
                        address,
                        city,
                        zip,
                        phone,
                        countryCode,
                        lifetimeUpgrades,
                        orderTotal,
                        orderTax,
                        useZaltaVexRestriction});
            // Example: a reply {r, 42, 5, "k"} gives pairedID 42, pairedUserCount 5, activationKey
            // "k", and returns r.
            pairedID = ((int)(results[1]));
            pairedUserCount = ((int)(results[2]));
            activationKey = ((string)(results[3]));
            // The result is cast last, after the three outs have been assigned.
            return ((LicenseOrderPairingResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState; the three out values of the synchronous form reach the
        /// handler only through PairLicenseOrderInfoCompletedEventArgs.
        /// </summary>
        public void PairLicenseOrderInfoAsync(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, bool useZaltaVexRestriction) {
            this.PairLicenseOrderInfoAsync(orderReference, name, organization, email, address, city, zip, phone, countryCode, lifetimeUpgrades, orderTotal, orderTax, useZaltaVexRestriction, null);
        }
        
        /// <summary>
        /// Fourteen parameters, of which the first thirteen are sent and userState is kept for the
        /// completion event.
        /// </summary>
        public void PairLicenseOrderInfoAsync(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, bool useZaltaVexRestriction, object userState) {
            if ((this.PairLicenseOrderInfoOperationCompleted == null)) {
                this.PairLicenseOrderInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPairLicenseOrderInfoOperationCompleted);
            }
            // Must keep exactly the synchronous method's order, since the same signature-position
            // mapping applies.
            this.InvokeAsync("PairLicenseOrderInfo", new object[] {
                        orderReference,
                        name,
                        organization,
                        email,
                        address,
                        city,
                        zip,
                        phone,
                        countryCode,
                        lifetimeUpgrades,
                        orderTotal,
                        orderTax,
                        useZaltaVexRestriction}, this.PairLicenseOrderInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for PairLicenseOrderInfoAsync.
        /// </summary>
        private void OnPairLicenseOrderInfoOperationCompleted(object arg) {
            if ((this.PairLicenseOrderInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The four-element reply is passed through unsplit; the typed args read pairedID
                // and the rest from it.
                this.PairLicenseOrderInfoCompleted(this, new PairLicenseOrderInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// purchaseIP is inserted before useZaltaVexRestriction, not appended. From index 12 on this
        /// list differs from PairLicenseOrderInfo's, and calls cannot be switched between the two
        /// by adding an argument at the end.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PairLicenseOrderInfo2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseOrderPairingResult PairLicenseOrderInfo2(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, string purchaseIP, bool useZaltaVexRestriction, out int pairedID, out int pairedUserCount, out string activationKey) {
            // The request array carries fourteen values; useZaltaVexRestriction is the last, at
            // index 13.
            object[] results = this.Invoke("PairLicenseOrderInfo2", new object[] {
                        orderReference,
                        name,
                        organization,
                        email,
                        address,
                        city,
                        zip,
                        phone,
                        countryCode,
                        lifetimeUpgrades,
                        orderTotal,
                        orderTax,
                        purchaseIP,
                        useZaltaVexRestriction});
            // The reply is unpacked exactly as in PairLicenseOrderInfo, so only the request side
            // differs between the two operations.
            pairedID = ((int)(results[1]));
            pairedUserCount = ((int)(results[2]));
            activationKey = ((string)(results[3]));
            // Index 0 is cast to LicenseOrderPairingResult after the outs.
            return ((LicenseOrderPairingResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState to the full overload.
        /// </summary>
        public void PairLicenseOrderInfo2Async(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, string purchaseIP, bool useZaltaVexRestriction) {
            this.PairLicenseOrderInfo2Async(orderReference, name, organization, email, address, city, zip, phone, countryCode, lifetimeUpgrades, orderTotal, orderTax, purchaseIP, useZaltaVexRestriction, null);
        }
        
        /// <summary>
        /// userState follows useZaltaVexRestriction and is not part of the request.
        /// </summary>
        public void PairLicenseOrderInfo2Async(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, string purchaseIP, bool useZaltaVexRestriction, object userState) {
            if ((this.PairLicenseOrderInfo2OperationCompleted == null)) {
                this.PairLicenseOrderInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPairLicenseOrderInfo2OperationCompleted);
            }
            // Same fourteen values, same positions as the synchronous PairLicenseOrderInfo2.
            this.InvokeAsync("PairLicenseOrderInfo2", new object[] {
                        orderReference,
                        name,
                        organization,
                        email,
                        address,
                        city,
                        zip,
                        phone,
                        countryCode,
                        lifetimeUpgrades,
                        orderTotal,
                        orderTax,
                        purchaseIP,
                        useZaltaVexRestriction}, this.PairLicenseOrderInfo2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for PairLicenseOrderInfo2Async; it never raises
        /// PairLicenseOrderInfoCompleted.
        /// </summary>
        private void OnPairLicenseOrderInfo2OperationCompleted(object arg) {
            if ((this.PairLicenseOrderInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The reply array is passed on as is, with any error and the cancel flag.
                this.PairLicenseOrderInfo2Completed(this, new PairLicenseOrderInfo2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// trackingID is the last argument, after useZaltaVexRestriction. The first fourteen
        /// positions match PairLicenseOrderInfo2.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PairLicenseOrderInfo3", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseOrderPairingResult PairLicenseOrderInfo3(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, string purchaseIP, bool useZaltaVexRestriction, string trackingID, out int pairedID, out int pairedUserCount, out string activationKey) {
            // trackingID is index 14, the last of fifteen values; the four-element reply layout
            // stays the same.
            object[] results = this.Invoke("PairLicenseOrderInfo3", new object[] {
                        orderReference,
                        name,
                        organization,
                        email,
                        address,
                        city,
                        zip,
                        phone,
                        countryCode,
                        lifetimeUpgrades,
                        orderTotal,
                        orderTax,
                        purchaseIP,
                        useZaltaVexRestriction,
                        trackingID});
            // Same unpacking as the other PairLicenseOrderInfo forms: indices 1 to 3 into the
            // outs.
            pairedID = ((int)(results[1]));
            pairedUserCount = ((int)(results[2]));
            activationKey = ((string)(results[3]));
            // Result at index 0, cast last.
            return ((LicenseOrderPairingResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void PairLicenseOrderInfo3Async(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, string purchaseIP, bool useZaltaVexRestriction, string trackingID) {
            this.PairLicenseOrderInfo3Async(orderReference, name, organization, email, address, city, zip, phone, countryCode, lifetimeUpgrades, orderTotal, orderTax, purchaseIP, useZaltaVexRestriction, trackingID, null);
        }
        
        /// <summary>
        /// Sixteen parameters, of which userState alone stays on the client.
        /// </summary>
        public void PairLicenseOrderInfo3Async(string orderReference, string name, string organization, string email, string address, string city, string zip, string phone, string countryCode, bool lifetimeUpgrades, double orderTotal, double orderTax, string purchaseIP, bool useZaltaVexRestriction, string trackingID, object userState) {
            if ((this.PairLicenseOrderInfo3OperationCompleted == null)) {
                this.PairLicenseOrderInfo3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPairLicenseOrderInfo3OperationCompleted);
            }
            // Must keep trackingID after useZaltaVexRestriction, matching the synchronous call.
            this.InvokeAsync("PairLicenseOrderInfo3", new object[] {
                        orderReference,
                        name,
                        organization,
                        email,
                        address,
                        city,
                        zip,
                        phone,
                        countryCode,
                        lifetimeUpgrades,
                        orderTotal,
                        orderTax,
                        purchaseIP,
                        useZaltaVexRestriction,
                        trackingID}, this.PairLicenseOrderInfo3OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for PairLicenseOrderInfo3Async.
        /// </summary>
        private void OnPairLicenseOrderInfo3OperationCompleted(object arg) {
            if ((this.PairLicenseOrderInfo3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Built from the protocol's args without inspecting the reply.
                this.PairLicenseOrderInfo3Completed(this, new PairLicenseOrderInfo3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ActivateLicense sends guid, hwguid, ip and activationKey and gets back a result code
        /// plus one out string; unlike the Ex forms, its reply has no restrictions value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseActivationResult ActivateLicense(string guid, string hwguid, string ip, string activationKey, out string rsaLicense) {
            // ip sits at index 2 and activationKey at index 3; all four are strings, so a swap
            // compiles and is sent unchanged.
            object[] results = this.Invoke("ActivateLicense", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey});
            // The reply has two elements: rsaLicense at index 1.
            rsaLicense = ((string)(results[1]));
            // LicenseActivationResult is read from index 0.
            return ((LicenseActivationResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void ActivateLicenseAsync(string guid, string hwguid, string ip, string activationKey) {
            this.ActivateLicenseAsync(guid, hwguid, ip, activationKey, null);
        }
        
        /// <summary>
        /// userState is kept for the completion event and not sent.
        /// </summary>
        public void ActivateLicenseAsync(string guid, string hwguid, string ip, string activationKey, object userState) {
            if ((this.ActivateLicenseOperationCompleted == null)) {
                this.ActivateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseOperationCompleted);
            }
            // Same four strings, in the same order, as the synchronous call.
            this.InvokeAsync("ActivateLicense", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey}, this.ActivateLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ActivateLicenseAsync.
        /// </summary>
        private void OnActivateLicenseOperationCompleted(object arg) {
            if ((this.ActivateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The two-element reply goes to the typed args unchanged.
                this.ActivateLicenseCompleted(this, new ActivateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ActivateLicenseEx takes the same four arguments as ActivateLicense, but its reply
        /// carries a third element, restrictions, at index 2.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateLicenseEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseActivationResult ActivateLicenseEx(string guid, string hwguid, string ip, string activationKey, out string rsaLicense, out string restrictions) {
            // The request array is identical to ActivateLicense's; only the operation name and the
            // reply differ.
            object[] results = this.Invoke("ActivateLicenseEx", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey});
            rsaLicense = ((string)(results[1]));
            // restrictions is cast from index 2; a reply with only two elements would throw
            // IndexOutOfRangeException here.
            restrictions = ((string)(results[2]));
            // Result from index 0, after both outs.
            return ((LicenseActivationResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void ActivateLicenseExAsync(string guid, string hwguid, string ip, string activationKey) {
            this.ActivateLicenseExAsync(guid, hwguid, ip, activationKey, null);
        }
        
        /// <summary>
        /// Full overload; userState stays local.
        /// </summary>
        public void ActivateLicenseExAsync(string guid, string hwguid, string ip, string activationKey, object userState) {
            if ((this.ActivateLicenseExOperationCompleted == null)) {
                this.ActivateLicenseExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseExOperationCompleted);
            }
            // Same four values as the synchronous ActivateLicenseEx.
            this.InvokeAsync("ActivateLicenseEx", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey}, this.ActivateLicenseExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ActivateLicenseExAsync.
        /// </summary>
        private void OnActivateLicenseExOperationCompleted(object arg) {
            if ((this.ActivateLicenseExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the three-element reply through in the typed args.
                this.ActivateLicenseExCompleted(this, new ActivateLicenseExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ActivateLicenseFromApplication has no ip argument: activationKey moves to index 2 and
        /// applicationName takes index 3, so an argument list built for ActivateLicense lines up
        /// with this one only in its first two slots.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateLicenseFromApplication", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseActivationResult ActivateLicenseFromApplication(string guid, string hwguid, string activationKey, string applicationName, out string rsaLicense, out string restrictions) {
            // Four strings, so putting activationKey and applicationName the wrong way round still
            // compiles.
            object[] results = this.Invoke("ActivateLicenseFromApplication", new object[] {
                        guid,
                        hwguid,
                        activationKey,
                        applicationName});
            // The reply layout matches ActivateLicenseEx: rsaLicense at 1, restrictions at 2.
            rsaLicense = ((string)(results[1]));
            restrictions = ((string)(results[2]));
            // Result cast from index 0 last.
            return ((LicenseActivationResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void ActivateLicenseFromApplicationAsync(string guid, string hwguid, string activationKey, string applicationName) {
            this.ActivateLicenseFromApplicationAsync(guid, hwguid, activationKey, applicationName, null);
        }
        
        /// <summary>
        /// userState is kept locally for the completion event.
        /// </summary>
        public void ActivateLicenseFromApplicationAsync(string guid, string hwguid, string activationKey, string applicationName, object userState) {
            if ((this.ActivateLicenseFromApplicationOperationCompleted == null)) {
                this.ActivateLicenseFromApplicationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseFromApplicationOperationCompleted);
            }
            // Same order as the synchronous call: no ip slot.
            this.InvokeAsync("ActivateLicenseFromApplication", new object[] {
                        guid,
                        hwguid,
                        activationKey,
                        applicationName}, this.ActivateLicenseFromApplicationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ActivateLicenseFromApplicationAsync.
        /// </summary>
        private void OnActivateLicenseFromApplicationOperationCompleted(object arg) {
            if ((this.ActivateLicenseFromApplicationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The reply array is handed on without inspection.
                this.ActivateLicenseFromApplicationCompleted(this, new ActivateLicenseFromApplicationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// version is appended at index 4 after applicationName; otherwise the request and the
        /// three-element reply match ActivateLicenseFromApplication.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateLicenseFromApplicationEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseActivationResult ActivateLicenseFromApplicationEx(string guid, string hwguid, string activationKey, string applicationName, string version, out string rsaLicense, out string restrictions) {
            // Five strings, with version last.
            object[] results = this.Invoke("ActivateLicenseFromApplicationEx", new object[] {
                        guid,
                        hwguid,
                        activationKey,
                        applicationName,
                        version});
            // Same unpacking as ActivateLicenseFromApplication.
            rsaLicense = ((string)(results[1]));
            restrictions = ((string)(results[2]));
            // Result from index 0.
            return ((LicenseActivationResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void ActivateLicenseFromApplicationExAsync(string guid, string hwguid, string activationKey, string applicationName, string version) {
            this.ActivateLicenseFromApplicationExAsync(guid, hwguid, activationKey, applicationName, version, null);
        }
        
        /// <summary>
        /// Full overload; userState is not sent.
        /// </summary>
        public void ActivateLicenseFromApplicationExAsync(string guid, string hwguid, string activationKey, string applicationName, string version, object userState) {
            if ((this.ActivateLicenseFromApplicationExOperationCompleted == null)) {
                this.ActivateLicenseFromApplicationExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseFromApplicationExOperationCompleted);
            }
            // Must keep version after applicationName, as in the synchronous form.
            this.InvokeAsync("ActivateLicenseFromApplicationEx", new object[] {
                        guid,
                        hwguid,
                        activationKey,
                        applicationName,
                        version}, this.ActivateLicenseFromApplicationExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ActivateLicenseFromApplicationExAsync.
        /// </summary>
        private void OnActivateLicenseFromApplicationExOperationCompleted(object arg) {
            if ((this.ActivateLicenseFromApplicationExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Typed args built from the protocol's four values.
                this.ActivateLicenseFromApplicationExCompleted(this, new ActivateLicenseFromApplicationExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// ActivateLicenseEx2 keeps ip at index 2, as in ActivateLicenseEx, and appends
        /// applicationName at index 4; compared with ActivateLicenseFromApplication, activationKey
        /// and applicationName each sit one slot later.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateLicenseEx2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseActivationResult ActivateLicenseEx2(string guid, string hwguid, string ip, string activationKey, string applicationName, out string rsaLicense, out string restrictions) {
            // Five strings: guid, hwguid, ip, activationKey, applicationName.
            object[] results = this.Invoke("ActivateLicenseEx2", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey,
                        applicationName});
            // Reply unpacked like the other Ex forms: rsaLicense at 1, restrictions at 2.
            rsaLicense = ((string)(results[1]));
            restrictions = ((string)(results[2]));
            // Result cast from index 0 once both outs are set.
            return ((LicenseActivationResult)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null userState.
        /// </summary>
        public void ActivateLicenseEx2Async(string guid, string hwguid, string ip, string activationKey, string applicationName) {
            this.ActivateLicenseEx2Async(guid, hwguid, ip, activationKey, applicationName, null);
        }
        
        /// <summary>
        /// userState is kept locally and returned in the event.
        /// </summary>
        public void ActivateLicenseEx2Async(string guid, string hwguid, string ip, string activationKey, string applicationName, object userState) {
            if ((this.ActivateLicenseEx2OperationCompleted == null)) {
                this.ActivateLicenseEx2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseEx2OperationCompleted);
            }
            // Same five values, with ip third, as the synchronous ActivateLicenseEx2.
            this.InvokeAsync("ActivateLicenseEx2", new object[] {
                        guid,
                        hwguid,
                        ip,
                        activationKey,
                        applicationName}, this.ActivateLicenseEx2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for ActivateLicenseEx2Async.
        /// </summary>
        private void OnActivateLicenseEx2OperationCompleted(object arg) {
            // Without subscribers the outcome is dropped.
            if ((this.ActivateLicenseEx2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises ActivateLicenseEx2Completed with this client as the sender.
                this.ActivateLicenseEx2Completed(this, new ActivateLicenseEx2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
