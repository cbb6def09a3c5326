// Stand-in for SQLiteNetExtensions (TextBlobAttribute) and SQLiteNetExtensionsAsync (the async
// read/write extensions on SQLiteAsyncConnection). A [TextBlob("XBlobbed")] property is not a column
// (the attribute is a sqlite-net Ignore); before a write its value is stored as JSON text in the
// string property XBlobbed, and after a read it is rebuilt from that text. A blob whose text property
// the class does not declare is not stored. Relationships ("children") are not used by the app, so
// "recursive" changes nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TextBlobAttribute : IgnoreAttribute
    {
        public TextBlobAttribute(string textProperty)
        {
            TextProperty = textProperty;
        }

        public string TextProperty { get; private set; }
    }
}

namespace SQLiteNetExtensionsAsync.Extensions
{
    static class TextBlobs
    {
        static IEnumerable<(PropertyInfo blob, PropertyInfo text)> Of(Type type)
        {
            foreach (var blob in type.GetRuntimeProperties())
            {
                var attribute = blob.GetCustomAttribute<TextBlobAttribute>();
                var text = attribute == null ? null : type.GetRuntimeProperty(attribute.TextProperty);
                if (text != null && text.PropertyType == typeof(string))
                    yield return (blob, text);
            }
        }

        public static void Write(object element)
        {
            foreach (var (blob, text) in Of(element.GetType()))
            {
                var value = blob.GetValue(element);
                text.SetValue(element, value == null ? null : JsonConvert.SerializeObject(value));
            }
        }

        public static T Read<T>(T element)
        {
            if (element == null)
                return element;
            foreach (var (blob, text) in Of(element.GetType()))
            {
                var json = (string)text.GetValue(element);
                blob.SetValue(element, string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, blob.PropertyType));
            }
            return element;
        }
    }

    public static class ReadOperations
    {
        public static async Task<T> GetWithChildrenAsync<T>(this SQLiteAsyncConnection conn, object pk, bool recursive = false) where T : new()
        {
            return TextBlobs.Read(await conn.GetAsync<T>(pk));
        }

        public static async Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            var query = conn.Table<T>();
            if (filter != null)
                query = query.Where(filter);
            var elements = await query.ToListAsync();
            elements.ForEach(e => TextBlobs.Read(e));
            return elements;
        }
    }

    public static class WriteOperations
    {
        public static Task UpdateWithChildrenAsync(this SQLiteAsyncConnection conn, object element)
        {
            TextBlobs.Write(element);
            return conn.UpdateAsync(element);
        }

        public static Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            TextBlobs.Write(element);
            return conn.InsertOrReplaceAsync(element);
        }

        public static Task InsertOrReplaceAllWithChildrenAsync(this SQLiteAsyncConnection conn, IEnumerable elements, bool recursive = false)
        {
            var list = elements.Cast<object>().ToList();
            list.ForEach(TextBlobs.Write);
            return conn.RunInTransactionAsync(c => list.ForEach(e => c.InsertOrReplace(e)));
        }
    }
}
