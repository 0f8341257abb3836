/*
 * Turns a request object's public properties into HTTP parameters by reflection. BuildFormData
 * yields multipart form sections for POST, and BuildParameters appends an escaped key=value query
 * string for GET. Public fields are not read; only properties contribute.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.Networking;

namespace NetWork.Infrastructure
{
    public class HttpUtility
    {
        /// <summary>
        /// 建立 Form 參數
        /// </summary>
        public static List<IMultipartFormSection> BuildFormData<T>(T instance, StringBuilder sb) where T : class, new()
        {
            List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
            PropertyInfo[] properties = instance.GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {
                string key = property.Name;
                object value = property.GetValue(instance, null);
                string vString = value?.ToString();

                // Null values and empty strings are skipped, so an object with no set properties
                // yields an empty list.
                if (!string.IsNullOrEmpty(vString))
                {
                    formData.Add(new MultipartFormDataSection(key, vString));
                }
            }

            return formData;
        }

        /// <summary>
        /// 建立 Get 參數
        /// </summary>
        public static string BuildParameters<T>(T instance, StringBuilder sb) where T : class, new()
        {
            PropertyInfo[] properties = instance.GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {
                string key = property.Name;
                object value = property.GetValue(instance, null);
                // Every property is written, even a null one, which becomes an empty value such as
                // "key=".
                sb.Append($"{Uri.EscapeDataString(key)}={Uri.EscapeDataString(value?.ToString() ?? string.Empty)}&");
            }

            // Drops the trailing '&': with sb starting at "?" and key "k1" the result is
            // "?key=k1", and with no properties it is just "?".
            return sb.ToString().TrimEnd('&');
        }
    }
}
