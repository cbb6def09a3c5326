/*
 * Reads and writes a view's customizable settings by reflection: every property whose name starts
 * with "_UI_" is exposed under the rest of its name, and setting goes back through "_UI_" plus the
 * key. For example, the property _UI_Blur_Effect_Strength is reported as "Blur_Effect_Strength".
 * Backing fields are not properties, so only the property getters and setters take part.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObneRia.Droid
{

    public static class IUICustomizableExtensions
    {
        internal static Dictionary<string, object> GetCustomizableProperties(this IUICustomizable customizable)
        {
            var type = customizable.GetType();
            // Non-public and static properties are included, and each getter is invoked, so a
            // getter that throws ends the whole read with that exception.
            var uiProps = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static).Where(p =>
                p.Name.StartsWith("_UI_", StringComparison.Ordinal));

            var result_properties = new Dictionary<string, object>();
            foreach (System.Reflection.PropertyInfo prop in uiProps)
            {
                var getMethod = prop.GetGetMethod(true);
                var val = getMethod.Invoke(customizable, null);
                result_properties.Add(prop.Name.After("_UI_"), val);
            }
            return result_properties;
        }
        internal static CustomizableUIProperties GetCustomizableUIProperties(this IUICustomizable customizable)
        {
            var properties = new CustomizableUIProperties();
            var type = customizable.GetType();
            var uiProps = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static).Where(p =>
                p.Name.StartsWith("_UI_", StringComparison.Ordinal));
            foreach (System.Reflection.PropertyInfo prop in uiProps)
            {
                var getMethod = prop.GetGetMethod(true);
                var val = getMethod.Invoke(customizable, null);
                properties.Add(new CustomizableUIProperty(prop.Name.After("_UI_"), val));
            }
            return properties;
        }

        internal static void SetCustomizableProperties(this IUICustomizable customizable, string object_name, Dictionary<string, object> customizableProperties)
        {
            var type = customizable.GetType();
            foreach (var property in customizableProperties)
            {
                try
                {
                    // GetProperty without flags finds only public properties; a key with no match
                    // gives null and the following call throws, which the catch turns into a skip.
                    var prop = type.GetProperty("_UI_" + property.Key);
                    // Setter failures, such as an unparsable color string, are also swallowed, so
                    // the remaining keys are still applied.
                    prop.SetValue(customizable, property.Value);
                }
                catch (Exception)
                {

                }
            }
        }
    }

}
