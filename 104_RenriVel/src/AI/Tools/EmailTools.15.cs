/*
 * Adjusts the JSON schema generated for the email conversation search tool by running its sort
 * parameter through a shared collection-item schema transform.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using RenriVel.Mail;
using RenriVel.Resources;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools;

static partial class EmailTools
{
    private static JsonNode TransformMcpSearchEmailConversationsSchemaNodeAfterCreation(
        AIJsonSchemaTransformContext context, JsonNode schema)
    {
        // Both the camel-case and snake-case spellings of the sort parameter name are passed to
        // the helper.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "sortBy", "sort_by");

        return schema;
    }
}
