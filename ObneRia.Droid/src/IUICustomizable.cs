namespace ObneRia.Droid
{
    /// <summary>
    /// Marks a view or screen whose "_UI_" properties can be read and set from customized UI
    /// objects (see IUICustomizableExtensions).
    /// </summary>
    public interface IUICustomizable
    {
    }
}
