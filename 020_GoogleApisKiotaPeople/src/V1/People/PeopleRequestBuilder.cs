using Google.Apis.Kiota.People.V1.People.Item;
using Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContact;
using Google.Apis.Kiota.People.V1.People.WithPeopleIdDeleteContactPhoto;
using Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContact;
using Google.Apis.Kiota.People.V1.People.WithPeopleIdUpdateContactPhoto;
using Microsoft.Kiota.Abstractions;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.V1.People {
    /// <summary>
    /// Builds and executes requests for operations under \v1\people
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public class PeopleRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.People.v1.people.item collection
        /// </summary>
        /// <param name="position">The resource name of the person to provide information about.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.V1.People.Item.WithPeopleItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.People.V1.People.Item.WithPeopleItemRequestBuilder this[string position]
        {
            get
            {
                // The indexer copies the path parameters into a new dictionary, so adding peopleId
                // never changes this builder's own dictionary. That lets one PeopleRequestBuilder
                // index many people in turn.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if the key is already present, so a "peopleId" key inherited from the
                // parent parameters would fail here. Null or empty positions are not rejected at
                // this point, unlike in the With... methods below.
                urlTplParams.Add("peopleId", position);
                // The child builder receives its own copy of the parameters and the same adapter
                // as this builder.
                return new global::Google.Apis.Kiota.People.V1.People.Item.WithPeopleItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new PeopleRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new PeopleRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public PeopleRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/v1/people", rawUrl)
        {
        }
        /// <summary>
        /// Provides access to the delete contact operation.
        /// </summary>
        /// <param name="peopleId">Required</param>
        /// <returns>A <see cref="WithPeopleIdDeleteContactRequestBuilder"/></returns>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public WithPeopleIdDeleteContactRequestBuilder WithPeopleIdDeleteContact(string peopleId)
        {
            // An empty id is rejected along with null, both as ArgumentNullException. The builder
            // ignores blank ids, so an empty one would otherwise yield a URL with no person in it.
            if (string.IsNullOrEmpty(peopleId)) throw new ArgumentNullException(nameof(peopleId));
            // This builder's own PathParameters are handed on as they are; the child adds peopleId
            // to what it receives.
            return new WithPeopleIdDeleteContactRequestBuilder(PathParameters, RequestAdapter, peopleId);
        }
        /// <summary>
        /// Provides access to the delete contact photo operation.
        /// </summary>
        /// <param name="peopleId">Required</param>
        /// <returns>A <see cref="WithPeopleIdDeleteContactPhotoRequestBuilder"/></returns>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public WithPeopleIdDeleteContactPhotoRequestBuilder WithPeopleIdDeleteContactPhoto(string peopleId)
        {
            // As with delete contact, null and empty ids are both rejected before a builder is
            // made.
            if (string.IsNullOrEmpty(peopleId)) throw new ArgumentNullException(nameof(peopleId));
            // The id travels as a constructor argument, and the child builder places it under
            // "peopleId".
            return new WithPeopleIdDeleteContactPhotoRequestBuilder(PathParameters, RequestAdapter, peopleId);
        }
        /// <summary>
        /// Provides access to the update contact operation.
        /// </summary>
        /// <param name="peopleId">Required</param>
        /// <returns>A <see cref="WithPeopleIdUpdateContactRequestBuilder"/></returns>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public WithPeopleIdUpdateContactRequestBuilder WithPeopleIdUpdateContact(string peopleId)
        {
            // Null and empty ids both throw here. A whitespace-only id gets past this check, but
            // the child constructor then skips it.
            if (string.IsNullOrEmpty(peopleId)) throw new ArgumentNullException(nameof(peopleId));
            // The update contact builder adds peopleId itself, but only when the value is not null
            // or whitespace.
            return new WithPeopleIdUpdateContactRequestBuilder(PathParameters, RequestAdapter, peopleId);
        }
        /// <summary>
        /// Provides access to the update contact photo operation.
        /// </summary>
        /// <param name="peopleId">Required</param>
        /// <returns>A <see cref="WithPeopleIdUpdateContactPhotoRequestBuilder"/></returns>
        /// <exception cref="global::System.ArgumentNullException">Thrown when one or more required parameters are null.</exception>
        public WithPeopleIdUpdateContactPhotoRequestBuilder WithPeopleIdUpdateContactPhoto(string peopleId)
        {
            // Null and empty ids are rejected here, the same way as for the other per-person
            // operations.
            if (string.IsNullOrEmpty(peopleId)) throw new ArgumentNullException(nameof(peopleId));
            // This builder's PathParameters and the id are passed on to the update contact photo
            // builder.
            return new WithPeopleIdUpdateContactPhotoRequestBuilder(PathParameters, RequestAdapter, peopleId);
        }
    }
}
