/*
 * JSON helpers built on Newtonsoft.Json that share one settings recipe. They turn failures into
 * logged exceptions plus a fallback value instead of throwing. Deserializing returns default(T)
 * and serializing returns an empty string on bad input, so callers must check for null or empty
 * results.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace XPool.GameData
{
    public static class Utils
    {
        /// <summary>
        /// Each access builds a new settings object. Auto type names let lists of abstract rule
        /// types come back as their concrete classes, and indentation affects only the output.
        /// </summary>
        private static JsonSerializerSettings JsonSettings
        {
            get
            {
                return new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    Formatting = Formatting.Indented,
                };
            }
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 and passes the text to the string overload, so the same
        /// empty-input and error handling applies.
        /// </summary>
        public static T DeserializeJson<T>(byte[] bytes) where T : class, new()
        {
            return DeserializeJson<T>(System.Text.Encoding.UTF8.GetString(bytes));
        }

        public static T DeserializeJson<T>(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    return JsonConvert.DeserializeObject<T>(json, JsonSettings);
                }
                catch (Exception e)
                {
                    // The whole input text goes into the logged message, so large payloads give
                    // large log entries.
                    Debug.LogException(new Exception("Incorrect input json=" + json + "\n" + e.Message));
                }
            }
            else
            {
                Debug.LogException(new Exception("Input json cannot be empty=" + json));
            }

            // Reached on empty input or a parse error; for class types this is null, which the
            // installer replaces with an empty object.
            return default(T);
        }
        
        public static string SerializeObject(object obj)
        {
            string jsonString;
            if (obj != null)
            {
                try
                {
                    jsonString = JsonConvert.SerializeObject(obj, JsonSettings);
                }
                catch (Exception e)
                {
                    Debug.LogException(new Exception("Incorrect input object\n" + e.Message));
                    // An empty string also stands for a null input, and passing it back to
                    // DeserializeJson logs and returns default.
                    jsonString = string.Empty;
                }
            }
            else
            {
                Debug.LogException(new Exception("Incorrect input object "));
                return string.Empty;
            }

            return jsonString;
        }
    }
}
