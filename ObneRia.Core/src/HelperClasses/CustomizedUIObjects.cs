using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// The customised properties of one page, keyed by UI object name, each a map of property name
    /// to value. A null map counts as empty.
    /// </summary>
    public class CustomizedUIObjects
    {
        readonly Dictionary<string, Dictionary<string, object>> customizedObjects;

        public CustomizedUIObjects() : this(null)
        {
        }

        public CustomizedUIObjects(Dictionary<string, Dictionary<string, object>> customizedObjects)
        {
            this.customizedObjects = customizedObjects ?? new Dictionary<string, Dictionary<string, object>>();
        }

        public bool IsEmpty()
        {
            return customizedObjects.Count == 0;
        }

        public bool TryGet(string objectName, out Dictionary<string, object> properties)
        {
            return customizedObjects.TryGetValue(objectName, out properties);
        }

        /// <summary>
        /// The live map, not a copy.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> GetAll()
        {
            return customizedObjects;
        }

        /// <summary>
        /// The whole map as JSON text, e.g. {"lblTitle":{"TextColor":"#ffffff"}}.
        /// </summary>
        public string ToJSON
        {
            get
            {
                return JsonConvert.SerializeObject(customizedObjects);
            }
        }
    }
}
