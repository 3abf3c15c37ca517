/*
 * Post-processes the JSON schema generated for the SearchEmailConversations tool by passing it
 * through a shared CustomParameterBinding helper.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls;
using RenriVel.AI;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using ModelContextProtocol.Client;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools
{
    internal static partial class EmailTools
    {
        #region SearchEmailConversations

        /// <summary>
        /// Matches the Microsoft.Extensions.AI schema-node transform callback shape, taking the
        /// transform context and the created node.
        /// </summary>
        private static JsonNode TransformSearchEmailConversationsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
        {
            // Passes both "sortBy" and "sort_by"; the helper's returned node, not the original, is
            // what the caller receives.
            schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "sortBy", "sort_by");

            return schema;
        }

        #endregion SearchEmailConversations
    }
}
