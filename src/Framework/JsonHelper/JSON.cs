using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonHelper
{
    /// <summary>
    /// Reads JSON that names its own type ("$type": "Namespace.Class, Assembly", or a "$types"
    /// table that "$type" refers to) into an object of that type, the nested objects too.
    /// </summary>
    public class JSON
    {
        private static readonly JSON _instance = new JSON();

        public static JSON Instance
        {
            get { return _instance; }
        }

        /// <summary>The object the JSON describes; without a "$type" the parsed JSON itself.</summary>
        public object ToObject(string json)
        {
            return ToObject<object>(json);
        }

        /// <summary>The JSON read into a T; a "$type" in it names the type of the object or of its nested objects.</summary>
        public T ToObject<T>(string json)
        {
            JToken token = JToken.Parse(json);
            JObject root = token as JObject;
            if (root != null)
            {
                JObject types = root["$types"] as JObject;
                if (types != null)
                {
                    root.Remove("$types");
                    ReplaceTypeIds(root, types);
                }
            }
            JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects,
                MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
                SerializationBinder = new LooseBinder(),
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });
            return token.ToObject<T>(serializer);
        }

        /// <summary>Puts the type names of the "$types" table in place of the ids that "$type" holds.</summary>
        private static void ReplaceTypeIds(JToken token, JObject types)
        {
            JObject obj = token as JObject;
            if (obj != null)
            {
                JValue type = obj["$type"] as JValue;
                if (type != null)
                {
                    string id = Convert.ToString(type.Value);
                    foreach (JProperty entry in types.Properties())
                    {
                        if (Convert.ToString(((JValue)entry.Value).Value) == id)
                        {
                            obj["$type"] = entry.Name;
                            break;
                        }
                    }
                }
                foreach (JProperty property in obj.Properties())
                    ReplaceTypeIds(property.Value, types);
            }
            JArray array = token as JArray;
            if (array != null)
            {
                foreach (JToken item in array)
                    ReplaceTypeIds(item, types);
            }
        }

        /// <summary>Finds a type by its full name in the loaded assemblies, whatever assembly the JSON names;
        /// only the pages' JSON entities (CalbeRo.Models) are made, so posted text names no other server type.</summary>
        private class LooseBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (!typeName.StartsWith("CalbeRo.Models.", StringComparison.Ordinal))
                    throw new JsonSerializationException("Type not allowed in JSON: " + typeName);
                Type type = Type.GetType(typeName + (string.IsNullOrEmpty(assemblyName) ? "" : ", " + assemblyName), false);
                if (type != null)
                    return type;
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(typeName, false);
                    if (type != null)
                        return type;
                }
                return base.BindToType(assemblyName, typeName);
            }
        }
    }
}
