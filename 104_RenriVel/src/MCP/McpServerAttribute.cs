/*
 * Defines a marker attribute that may be placed only on classes.
 */
namespace RenriVel.MCP
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class McpServerAttribute : Attribute
    {
        public McpServerAttribute()
        {
        }
    }
}
