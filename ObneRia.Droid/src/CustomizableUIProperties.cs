/*
 * Holds one view's property names and values in a dictionary; the dictionary constructor stores
 * the given instance and GetAll returns it, so callers share and can change it.
 */
using System;
using System.Collections.Generic;

namespace ObneRia.Droid
{
    public class CustomizableUIProperties
    {
        readonly Dictionary<string, object> _UIProperties;
        public CustomizableUIProperties()
        {
            _UIProperties = new Dictionary<string, object>();
        }

        public CustomizableUIProperties(Dictionary<string, object> uiProperties)
        {
            _UIProperties = uiProperties;
        }

        public void Add(CustomizableUIProperty customizableUIProperty)
        {
            if (
                  !_UIProperties.TryAdd(customizableUIProperty.Name, customizableUIProperty.Value)
                  )
            {
                // Adding a name already present throws, so the reflection read must yield each
                // name once.
                throw new Exception("UIProperty already exist");
            }
        }

        public Dictionary<string, object> GetAll()
        {
            return _UIProperties;
        }
    }
}
