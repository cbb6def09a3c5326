/*
 * Holds one item's height and width, each read as a fraction of the main feed size when 1 or less,
 * or as an absolute size above 1.
 */
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class SingleItemStyleConfig : IUICustomizable   
    {
        public double _UI_Item_Height {get; set;}
        public double _UI_Item_Width {get; set;}
        public string _UI_Style { get; set;}

        public double ItemHeight => _UI_Item_Height <= 1 ? MainFeedSize.Height * _UI_Item_Height : _UI_Item_Height;
        public double ItemWidth => _UI_Item_Width <= 1 ? MainFeedSize.Width * _UI_Item_Width : _UI_Item_Width;
    }
}
