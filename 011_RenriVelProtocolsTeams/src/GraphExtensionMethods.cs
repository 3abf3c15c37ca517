/*
 * Adds helpers for building and sending Graph requests through Kiota. The With methods set OData
 * or paging query parameters on a RequestInformation and return it, so calls can be chained.
 * GetAsync sends a request through the client's request adapter and reads 4XX and 5XX bodies as
 * ODataError. The drive helpers use reflection to read a generated builder's protected path
 * parameters, adapter and URL template. They then add path segments and swap in their own URL
 * templates, so items can be addressed by folder path under the drive root. GetUserId reads a
 * member's user id straight from its backing store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Microsoft.Graph.Drives.Item;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Graph;

namespace RenriVel.Protocols.Teams;

internal static class GraphExtensionMethods
{
    /// <summary>
    /// Maps every client and server error class to ODataError, so failed sends made through
    /// GetAsync are parsed as that type.
    /// </summary>
    private static readonly Dictionary<string, ParsableFactory<IParsable>> errorMapping = new ()
    {
        { "4XX" , ODataError.CreateFromDiscriminatorValue },
        { "5XX" , ODataError.CreateFromDiscriminatorValue }        
    };
    
    public static RequestInformation WithTop(this RequestInformation request, int top)
    {
        // "%24" is the encoded "$", matching the parameter names used in Kiota URL templates such
        // as {?%24top}.
        request.QueryParameters["%24top"] = top;
        return request;        
    }

    public static RequestInformation WithFilter(this RequestInformation request, string filter)
    {
        request.QueryParameters["%24filter"] = filter;
        return request;        
    }

    public static RequestInformation WithExpand(this RequestInformation request, params string[] expand)
    {
        // Several names are joined with commas; for example, ("members", "owner") gives
        // "members,owner".
        request.QueryParameters["%24expand"] = string.Join(",", expand);
        return request;
    }

    public static RequestInformation WithNextLink(this RequestInformation request, string nextLink)
    {
        // A null or empty link leaves the request untouched, so callers can pass a missing link
        // without checking.
        if (string.IsNullOrEmpty(nextLink))
        {
            return request;
        }
        request.QueryParameters["nextLink"] = nextLink;
        return request;
    }

    public static RequestInformation WithDeltaLink(this RequestInformation request, string deltaLink)
    {
        if (string.IsNullOrEmpty(deltaLink))
        {
            return request;
        }        
        request.QueryParameters["deltaLink"] = deltaLink;
        return request;
    }

    public static async Task<T> GetAsync<T>(this RequestInformation request, GraphServiceClient client, CancellationToken cancellationToken)
        where T: IParsable, new()
    {
        // The factory ignores the parse node and returns a fresh T that is then filled from the
        // response, which is why T needs a parameterless constructor.
        return await client.RequestAdapter
            .SendAsync(request, (parseNode) => new T(), errorMapping, cancellationToken).ConfigureAwait(false);
    }

    public static string? GetUserId(this ConversationMember member)
        => member.BackingStore.Get<string>("userId");

    /// <summary>
    /// Holds the three values pulled out of a generated request builder by reflection.
    /// </summary>
    private class BaseRequestBuilderInt(
        Dictionary<string, object> pathParameters,
        IRequestAdapter requestAdapter,
        string urlTemplate)
    {
        public Dictionary<string, object> PathParameters { get; } = pathParameters;
        public IRequestAdapter RequestAdapter { get; } = requestAdapter;
        public string UrlTemplate { get; } = urlTemplate;
    }

    public static CustomDriveItemItemRequestBuilder ItemWithPath(this DriveItemRequestBuilder driveRequestBuilder, string path)
    {        
        BaseRequestBuilderInt requestBuilderInt = driveRequestBuilder.GetRequestBuilderInt();
        // This is the builder's own dictionary, so the builder gains the entry too; Dictionary.Add
        // throws if "path" is already present.
        requestBuilderInt.PathParameters.Add("path", path);    
        // Addresses an item by folder path under the drive root; for example, drive id "d1" and
        // path "General" give .../drives/d1/root:/General/.
        string urlTemplate = "{+baseurl}/drives/{drive%2Did}/root:/{path}/{?%24select,%24expand}";
        return new CustomDriveItemItemRequestBuilder(requestBuilderInt.PathParameters, requestBuilderInt.RequestAdapter, urlTemplate);
    }

    public static async Task<DriveItem?> CreateDriveItem(
        this GraphServiceClient client, 
        string driveId,
        string channelName,        
        DriveItem driveItem,
        CancellationToken cancellationToken)
    {
        // The children request is built from the path-based builder, then its template is replaced
        // so the path is followed by ":/children".
        var requestInfo = client.Drives[driveId].ItemWithPath(channelName).Children
            .ToPostRequestInformation(driveItem);
        
        // replace the generated url template
        requestInfo.UrlTemplate = "{+baseurl}/drives/{drive%2Did}/root:/{path}:/children{?%24top,%24skip,%24search,%24filter,%24count,%24orderby,%24select,%24expand}";
        return await requestInfo.GetAsync<DriveItem>(client, cancellationToken).ConfigureAwait(false);        
    }

    public static async Task<DriveItem?> PutDriveItemContent(
        this GraphServiceClient client, 
        string driveId,
        string channelName,
        string fileName,
        Stream stream,
        CancellationToken cancellationToken)
    {        
        var requestInfo = client.Drives[driveId].ItemWithPath(channelName).Content
            .ToPutRequestInformation(stream);
        // The file name is a separate path parameter so it fills the {filename} slot of the
        // template below.
        requestInfo.PathParameters.Add("filename", fileName);
        
        // avoid url encoding of dots
        requestInfo.UrlTemplate = "{+baseurl}/drives/{drive%2Did}/root:/{path}/{filename}:/content";
        return await requestInfo.GetAsync<DriveItem>(client, cancellationToken).ConfigureAwait(false); 
    }
    
    /// <summary>
    /// Each value is found by its field type alone, so this works only while BaseRequestBuilder
    /// declares one field of each of these types.
    /// </summary>
    private static BaseRequestBuilderInt GetRequestBuilderInt(this BaseRequestBuilder obj)
    {
        Dictionary<string, object> pathParameters = obj.GetProtectedProperty<Dictionary<string, object>>();
        IRequestAdapter requestAdapter = obj.GetProtectedProperty<IRequestAdapter>();
        string urlTemplate = obj.GetProtectedProperty<string>();

        return new BaseRequestBuilderInt(pathParameters, requestAdapter, urlTemplate);
    }
    
    private static T? GetProtectedProperty<T>(this BaseRequestBuilder obj)
    {
        // Takes the first non-public instance field whose type is exactly T and reads its value
        // from obj.
        return (T?)(typeof(BaseRequestBuilder).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(field => field.FieldType.Equals(typeof(T))))!
            .GetValue(obj);
    }
}
