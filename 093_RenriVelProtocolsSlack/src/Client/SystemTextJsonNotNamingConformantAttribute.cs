using System;

namespace RenriVel.Protocols.Slack.Client
{
    /// <summary>
    /// Marks a property whose JSON name (e.g. ":-)") is no valid C# name: the JSON name and the class that
    /// declares the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class SystemTextJsonNotNamingConformantAttribute : Attribute
    {
        public SystemTextJsonNotNamingConformantAttribute(string jsonName, Type declaringType)
        {
            JsonName = jsonName;
            DeclaringType = declaringType;
        }

        public string JsonName { get; }

        public Type DeclaringType { get; }
    }
}
