/*
 * Serializes every type as DefaultContractResolver does, except that the listed properties are
 * dropped from the one type whose short name matches.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DalmeDor.Utility
{
    /// <summary>
    /// Leaves the named properties of the named type out of JSON serialization.
    /// </summary>
    public class DynamicContractResolver : DefaultContractResolver
    {
        private readonly string _typeName;
        private readonly List<string> _ignoredProperties;

        public DynamicContractResolver(string typeName, List<string> ignoredProperties)
        {
            _typeName = typeName;
            _ignoredProperties = ignoredProperties;
        }

        protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
        {
            var properties = base.CreateProperties(type, memberSerialization);
            // Type.Name has no namespace, so same-named types in any namespace match.
            if (type.Name != _typeName)
                return properties;
            // Matches JSON property names, so a renamed property must be listed by its JSON name.
            return properties.Where(p => !_ignoredProperties.Contains(p.PropertyName)).ToList();
        }
    }
}
