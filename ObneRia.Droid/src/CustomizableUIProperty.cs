/*
 * Name and value of one customizable property, as read by reflection from a view's "_UI_"
 * property.
 */
using System;

namespace ObneRia.Droid
{
    public class CustomizableUIProperty
    {
        public CustomizableUIProperty(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; set; }
        public Object Value { get; set; }
    }
}
