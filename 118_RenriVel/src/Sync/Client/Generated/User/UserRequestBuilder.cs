// Request builder of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in
// the first commit: written as the Kiota generator writes it, for the endpoints the sync code calls.
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Sync.Client.Generated.User
{
    /// <summary>Builds and executes requests for operations under /user</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class UserRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The keys property</summary>
        public global::RenriVel.Sync.Client.Generated.User.Keys.KeysRequestBuilder Keys
        {
            get => new global::RenriVel.Sync.Client.Generated.User.Keys.KeysRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The changepassword property</summary>
        public global::RenriVel.Sync.Client.Generated.User.ChangePassword.ChangePasswordRequestBuilder ChangePassword
        {
            get => new global::RenriVel.Sync.Client.Generated.User.ChangePassword.ChangePasswordRequestBuilder(PathParameters, RequestAdapter);
        }
        public UserRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/user", pathParameters)
        {
        }
        public UserRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/user", rawUrl)
        {
        }
    }
}
#pragma warning restore CS0618
