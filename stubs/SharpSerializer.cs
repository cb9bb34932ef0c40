// Stand-in for Polenter.Serialization.SharpSerializer: stores an object graph with its types in a file,
// by Newtonsoft.Json. Only public read/write properties are kept (the program's _Name wrappers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Polenter.Serialization
{
    public class SharpSerializer
    {
        class PropertiesOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                    .Cast<MemberInfo>().ToList();
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new PropertiesOnly(),
            Formatting = Formatting.Indented,
        };

        public void Serialize(string file, object obj)
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(obj, typeof(object), settings));
        }

        public object Deserialize(string file)
        {
            return JsonConvert.DeserializeObject(File.ReadAllText(file), settings);
        }
    }
}
