// Stands in for Android's compiled resource table: an id's name comes from the app's Resource class
// (its nested classes String, Color, Dimension, Id, Layout, ...), the value from the app's
// Resources/values/*.xml (<string>, <color>, <dimen>, <integer>, <bool>), references (@color/x) followed;
// the ids a layout declares, with their element tags, from Resources/layout/<name>.xml where the app ships that file.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.Res;

namespace AndroidStandIn
{
    internal sealed class ResourceValues
    {
        public static readonly ResourceValues Empty = new ResourceValues();

        readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
        readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        readonly ConcurrentDictionary<int, IDictionary<int, string>> layoutIds = new ConcurrentDictionary<int, IDictionary<int, string>>();
        readonly string layoutDirectory;

        ResourceValues() { }

        public ResourceValues(Type resourceType, string valuesDirectory)
        {
            foreach (var nested in resourceType.GetNestedTypes())
            {
                var kind = nested.Name.ToLowerInvariant();
                var byId = names[kind] = new Dictionary<int, string>();
                var byName = ids[kind] = new Dictionary<string, int>();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetValue(null);
                    byName[field.Name] = id;
                    if (!byId.ContainsKey(id))
                        byId[id] = field.Name;
                }
            }
            layoutDirectory = Path.Combine(valuesDirectory, "..", "layout");
            if (!Directory.Exists(valuesDirectory))
                return;
            foreach (var file in Directory.GetFiles(valuesDirectory, "*.xml"))
                foreach (var element in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)element.Attribute("name");
                    if (name != null)
                        values[Kind(element.Name.LocalName) + "/" + name] = element.Value.Trim();
                }
        }

        // Resource class names and XML element names differ for some kinds.
        static string Kind(string kind)
        {
            switch (kind)
            {
                case "dimen": return "dimension";
                case "anim": return "animation";
                case "bool": return "boolean";
                case "attr": return "attribute";
                default: return kind;
            }
        }

        public string Name(string kind, int id)
            => names.TryGetValue(kind, out var map) && map.TryGetValue(id, out var name) ? name : null;

        public int Identifier(string kind, string name)
            => ids.TryGetValue(Kind(kind), out var map) && map.TryGetValue(name, out var id) ? id : 0;

        public string Get(string kind, int id)
        {
            var name = Name(kind, id) ?? throw new Resources.NotFoundException($"{kind} resource ID #0x{id:x}");
            return Lookup(kind, name);
        }

        string Lookup(string kind, string name)
        {
            if (!values.TryGetValue(kind + "/" + name, out var value))
                throw new Resources.NotFoundException($"{kind} resource {name} has no value");
            if (value.StartsWith("@") && value.Contains("/"))
            {
                var reference = value.Substring(1).Split('/');
                return Lookup(Kind(reference[0]), reference[1]);
            }
            // Only the \' and \n escapes are turned back; Android also unescapes others such as \"
            // and \t, and strips surrounding quotes, so those stay as written here.
            return kind == "string" ? value.Replace("\\'", "'").Replace("\\n", "\n") : value;
        }

        // The ids (android:id="@+id/x") the layout's file declares, each with its element's tag, or null when the
        // layout has no file.
        public IDictionary<int, string> LayoutIds(int layoutId) => layoutIds.GetOrAdd(layoutId, id =>
        {
            var file = Path.Combine(layoutDirectory ?? "", Name("layout", id) + ".xml");
            if (layoutDirectory == null || Name("layout", id) == null || !File.Exists(file))
                return null;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var declared = new Dictionary<int, string>();
            foreach (var element in XDocument.Load(file).Root.DescendantsAndSelf().Where(e => e.Attribute(android + "id") != null))
            {
                var value = (string)element.Attribute(android + "id");
                declared[Identifier("id", value.Substring(value.IndexOf('/') + 1))] = element.Name.LocalName;
            }
            return declared;
        });

        public int GetColor(int id) => Android.Graphics.Color.ParseColor(Get("color", id)).ToArgb();

        // Dimensions in pixels on the stand-in device (density 3, scaled density 3).
        public float GetDimension(int id)
        {
            var text = Get("dimension", id);
            var unit = new string(text.SkipWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var number = float.Parse(text.Substring(0, text.Length - unit.Length), CultureInfo.InvariantCulture);
            switch (unit)
            {
                case "px": return number;
                case "dp":
                case "dip": return number * AndroidHost.DisplayMetrics.Density;
                case "sp": return number * AndroidHost.DisplayMetrics.ScaledDensity;
                // Units Android also accepts, such as pt, in and mm, end up here and throw,
                // whereas Android converts them to pixels.
                default: throw new Resources.NotFoundException($"Dimension {text} has an unknown unit");
            }
        }
    }
}
