/*
 * Adds string extension helpers that turn JSON text into an XDocument under a named root element,
 * strip surrounding double quotes from a JSON value, and Base64-encode text as UTF-8.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Linq;

namespace ZALBEFEN.Addins.WindowsWordAddin
{
    public static class Extensions
    {
        public static XDocument ParseJson(this string json, string ns = "items")
        {
            var token = JToken.Parse(json);
            // A top-level array is wrapped as the "item" property of an object, so each element
            // becomes an item element under the root.
            if (token is JArray)
            {
                return JsonConvert.DeserializeXNode($"{{\"item\":{json}}}", ns);
            }
            else if (token is JObject)
            {
                return JsonConvert.DeserializeXNode(json, ns);
            }
            else
            {
                // Scalar JSON such as a number or string produces no document.
                return null;
            }
        }

        public static string TrimJsonValue(this string json)
        {
            // Removes every leading and trailing quote, not just one pair, so ""a" becomes a.
            return json.TrimStart("\"".ToCharArray()).TrimEnd("\"".ToCharArray());
        }

        public static string Base64Encode(this string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }
}

}
