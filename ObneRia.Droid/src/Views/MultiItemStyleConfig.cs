/*
 * Holds layout settings for a multi-item feed section. Each raw _UI_ value of 1 or less is read as
 * a fraction of the main feed size, and anything larger as an absolute size. Heights and the
 * spacing between elements scale by MainFeedSize.Height, while widths, insets, collection item
 * spacing and category spacing scale by MainFeedSize.Width.
 */
using ObneRia.Droid.HelperClasses;


namespace ObneRia.Droid.Views
{
    public class MultiItemStyleConfig : IUICustomizable 
    {
        public double _UI_Category_Height {get; set;}
        public double _UI_Category_Spacing {get; set;}
        public double _UI_Spacing_Between_Elements {get; set;}
        public double _UI_Item_Height {get; set;}
        public double _UI_Item_Width {get; set;}
        public double _UI_Collection_Item_Height {get; set;}
        public double _UI_Collection_Item_Spacing {get; set;}
        public double _UI_Header_Height {get; set;}
        public double _UI_Collection_Item_Left_Inset {get; set;}
        public double _UI_Collection_Item_Right_Inset {get; set;}
        public string _UI_Style { get; set;}

        /// <summary>
        /// For example, 0.25 with a feed height of 600 gives 150, while 200 gives 200; exactly 1
        /// gives the full height and 0 gives 0. The absolute branch passes through float before
        /// widening back to double.
        /// </summary>
        public double ItemHeight => _UI_Item_Height <= 1 ? MainFeedSize.Height * _UI_Item_Height : (float)_UI_Item_Height;
        public double ItemWidth => _UI_Item_Width <= 1 ? MainFeedSize.Width * _UI_Item_Width : (float)_UI_Item_Width;
        public double CollectionItemHeight => _UI_Collection_Item_Height <= 1 ? MainFeedSize.Height * _UI_Collection_Item_Height : (float)_UI_Collection_Item_Height;
        public double CollectionItemSpacing => _UI_Collection_Item_Spacing <= 1 ? MainFeedSize.Width * _UI_Collection_Item_Spacing : _UI_Collection_Item_Spacing;
        public double CollectionLeftInset => _UI_Collection_Item_Left_Inset <= 1 ? MainFeedSize.Width * _UI_Collection_Item_Left_Inset : _UI_Collection_Item_Left_Inset;
        public double CollectionRightInset => _UI_Collection_Item_Right_Inset <= 1 ? MainFeedSize.Width * _UI_Collection_Item_Right_Inset : _UI_Collection_Item_Right_Inset;
        public double HeaderHeight => _UI_Header_Height <= 1 ? MainFeedSize.Height * _UI_Header_Height : (float)_UI_Header_Height;
        /// <summary>
        /// Spacing between elements scales with height, unlike the other spacings.
        /// </summary>
        public double ElementsSpacing => _UI_Spacing_Between_Elements <= 1 ? MainFeedSize.Height * _UI_Spacing_Between_Elements : _UI_Spacing_Between_Elements;
        public double CategorySpacing => _UI_Category_Spacing <= 1 ? MainFeedSize.Width * _UI_Category_Spacing : _UI_Category_Spacing;
        public double CategoryHeight => _UI_Category_Height <= 1 ? MainFeedSize.Height * _UI_Category_Height : _UI_Category_Height;
    }
}
