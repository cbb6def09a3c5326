/*
 * Pairs a customizable view with its name and a snapshot of its "_UI_" property values, and pushes
 * a dictionary of new values to both the snapshot and the view.
 */
using System.Collections.Generic;
namespace ObneRia.Droid
{
    public class CustomizableUIObject
    {
        public CustomizableUIObject(IUICustomizable view, string AccessibilityId)
        {
            View = view;
            this.AccessibilityId = AccessibilityId;
            // Name mirrors the accessibility id and is the key used by CustomizableUIObjects and
            // by saved customizations.
            Name = AccessibilityId;
            UIProperties = view.GetCustomizableUIProperties();
        }

        public void SetCustomizedUIProperties(Dictionary<string, object> customizedUIProperties)
        {
            // The snapshot becomes the given dictionary itself, so it holds the requested values
            // rather than values read back from the view.
            UIProperties = new CustomizableUIProperties(customizedUIProperties);
            View.SetCustomizableProperties(this.Name, customizedUIProperties);
        }

        public IUICustomizable View { get; set; }

        public string AccessibilityId { get; set; }
        public CustomizableUIProperties UIProperties { get; set; }
        public string Name { get; set; }
    }
}
