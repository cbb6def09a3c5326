/*
 * Holds the style values for one kind of suggestion item and turns each raw value into a size. A
 * raw value greater than 1 is used as an absolute size. Any value up to and including 1 is taken
 * as a fraction of the matching MainFeedSize dimension. For example, _UI_Item_Height 0.25 with a
 * height of 800 gives 200, while 120 gives 120. A value of exactly 1 therefore means the full
 * dimension, and 0 gives 0.
 */
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class SuggestionItemStyleConfig: IUICustomizable
    {
        public double _UI_Spacing_Between_Elements { get; set; }
        public double _UI_Item_Height { get; set; }
        public double _UI_Item_Width { get; set; }
        public double _UI_Collection_Item_Height { get; set; }
        public double _UI_Collection_Item_Spacing { get; set; }
        public double _UI_Header_Height { get; set; }
        public double _UI_Collection_Item_Left_Inset { get; set; }
        public double _UI_Collection_Item_Right_Inset { get; set; }
        public string _UI_Style { get; set; }

        /// <summary>
        /// The item height and the collection height scale with MainFeedSize.Height, and the item
        /// width with Width. The adapter divides CollectionItemHeight by ItemHeight to count grid
        /// cells.
        /// </summary>
        public double ItemHeight
        {
            get
            {
                if (_UI_Item_Height > 1)
                {
                    return _UI_Item_Height;
                }
                return (MainFeedSize.Height * _UI_Item_Height);
            }
        }

        public double ItemWidth
        {
            get
            {
                if (_UI_Item_Width > 1)
                {
                    return _UI_Item_Width;
                }
                return (MainFeedSize.Width * _UI_Item_Width);
            }
        }

        public double CollectionItemHeight
        {
            get
            {
                if (_UI_Collection_Item_Height > 1)
                {
                    return _UI_Collection_Item_Height;
                }
                return (MainFeedSize.Height * _UI_Collection_Item_Height);
            }
        }

        /// <summary>
        /// The spacing and both insets scale with MainFeedSize.Width, since they are horizontal
        /// gaps.
        /// </summary>
        public double CollectionItemSpacing
        {
            get
            {
                if (_UI_Collection_Item_Spacing > 1)
                {
                    return _UI_Collection_Item_Spacing;
                }
                return (MainFeedSize.Width * _UI_Collection_Item_Spacing);
            }
        }

        public double CollectionLeftInset
        {
            get
            {
                if (_UI_Collection_Item_Left_Inset > 1)
                {
                    return _UI_Collection_Item_Left_Inset;
                }
                return (MainFeedSize.Width * _UI_Collection_Item_Left_Inset);
            }
        }

        public double CollectionRightInset
        {
            get
            {
                if (_UI_Collection_Item_Right_Inset > 1)
                {
                    return _UI_Collection_Item_Right_Inset;
                }
                return (MainFeedSize.Width * _UI_Collection_Item_Right_Inset);
            }
        }

        public double HeaderHeight
        {
            get
            {
                if (_UI_Header_Height > 1)
                {
                    return _UI_Header_Height;
                }
                return (MainFeedSize.Height * _UI_Header_Height);
            }
        }

        /// <summary>
        /// ElementsSpacing scales with Height, unlike CollectionItemSpacing.
        /// </summary>
        public double ElementsSpacing
        {
            get
            {
                if (_UI_Spacing_Between_Elements > 1)
                {
                    return _UI_Spacing_Between_Elements;
                }
                return (MainFeedSize.Height * _UI_Spacing_Between_Elements);
            }
        }
    }
}
