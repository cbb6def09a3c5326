/*
 * Spaces RecyclerView items vertically: the first item gets the spacing above it, and every item
 * gets it below, so all gaps are equal.
 */
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
	public class RecyclerViewVerticalSpacing : RecyclerView.ItemDecoration
	{
		private long _UI_spacing = 20;
		public RecyclerViewVerticalSpacing(int dimensionResourceId)
		{
			_UI_spacing = Application.Context.Resources.GetDimensionPixelSize(dimensionResourceId);
		}
		public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
			int position = parent.GetChildLayoutPosition(view);
            if (position == 0)
            {
                outRect.Top = (int) _UI_Spacing;
            }
            outRect.Bottom = (int)_UI_Spacing;


        }
		public long _UI_Spacing
		{
			get { return _UI_spacing; }
			// Values assigned here are in dp and are converted to pixels, whereas the constructor
			// stores the resource's pixel size directly.
			set { _UI_spacing = SizeUtils.ConvertDpToPixel(value); }
		}
	}
}
