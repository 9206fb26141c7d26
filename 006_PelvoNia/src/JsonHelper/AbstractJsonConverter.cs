/*
 * Base class for Json.NET converters that pick a concrete subclass of T from the raw JSON object
 * and then fill it; writing is not supported.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelvoNia.JsonHelper
{
    public abstract class AbstractJsonConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The object is buffered once, so Create can inspect fields before Populate copies
            // every member onto the chosen instance through a fresh reader over the same JObject.
            JObject jObject = JObject.Load(reader);
            var target = Create(objectType, jObject);
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        protected abstract T Create(Type objectType, JObject jObject);

        protected static bool FieldExists(JObject jObject, string name, JTokenType type)
        {
            return jObject.TryGetValue(name, out JToken token) && token.Type == type;
        }

        public override void WriteJson(JsonWriter writer, object value,
            JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
