/*
 * Keeps customizable objects by name, applies a saved set of customizations to the matching ones,
 * and exports every object's current property dictionary as a CustomizedUIObjects for saving.
 * Names must be unique, and the export passes each object's own dictionary instance.
 */
using System;
using System.Collections.Generic;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Droid
{
    public class CustomizableUIObjects
    {
        readonly Dictionary<string, CustomizableUIObject> _UIObjects;
        public CustomizableUIObjects()
        {
            _UIObjects = new Dictionary<string, CustomizableUIObject>();
        }

        public CustomizableUIObject Get(string objectName)
        {
            if (_UIObjects.TryGetValue(objectName, out var val))
            {
                return val;
            }
            return null;
        }

        public void Add(CustomizableUIObject customizableUIObject)
        {
            var tmp_props = customizableUIObject.View.GetCustomizableProperties();

            if (
                   !_UIObjects.TryAdd(customizableUIObject.Name, customizableUIObject)
                   )
            {
                // A second object with the same Name is rejected, so each accessibility id can be
                // registered once.
                throw new Exception("UIObject already exist");
            }
        }

        public void Customize(CustomizedUIObjects customizedUIObjects)
        {
            var UIObjects = _UIObjects.Values;
            var props = new Dictionary<string, object>();
            foreach (var uIObject in UIObjects)
            {
                // Objects without an entry in the saved set keep their current properties.
                if (customizedUIObjects.TryGet(uIObject.Name, out props))
                {
                    uIObject.SetCustomizedUIProperties(props);
                }

            }
        }
        public CustomizedUIObjects GenerateCustomizedUIProperties()
        {
            var tmp = new Dictionary<string, Dictionary<string, object>>();
            foreach (var item in _UIObjects)
            {
                tmp.Add(item.Key, item.Value.UIProperties.GetAll());
            }
            return new CustomizedUIObjects(tmp);
        }
    }
}
