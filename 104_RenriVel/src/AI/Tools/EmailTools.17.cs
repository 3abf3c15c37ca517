using RenriVel.MCP;
using ModelContextProtocol.Server;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using RenriVel.Resources;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Mail;
#if __WINDOWS__
using RenriVel.Accounts.Microsoft;
using RenriVel.AI.Results;
using RenriVel.Storage;
#endif

namespace RenriVel.AI.Tools;

static partial class EmailTools
{
    static JsonNode TransformMcpSearchEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "sortBy", "sort_by");

        return schema;
    }
}
