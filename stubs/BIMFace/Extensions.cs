// Stand-in for the BIMFACE SDK's extension helpers (JSON through Newtonsoft.Json; DistinctBy, which the
// .NET Framework 4.8 LINQ lacks).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BIMFace.SDK.CSharp.Common.Extensions
{
    public static class JsonExtensions
    {
        /// <summary>The object in <paramref name="json"/>, or default when the text does not parse to T.</summary>
        public static T DeserializeJsonToObject<T>(this string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        public static string SerializeToJson(this object obj, bool indented)
        {
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None);
        }
    }

    public static class EnumerableExtensions
    {
        /// <summary>The first element for each key, in source order.</summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> seen = new HashSet<TKey>();
            foreach (TSource item in source)
            {
                if (seen.Add(keySelector(item))) yield return item;
            }
        }
    }
}
