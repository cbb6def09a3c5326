/*
 * Spaces RecyclerView items horizontally. Each item gets a right offset, and the first item
 * optionally also gets a left one. With 16 px spacing and the left flag set, item 0 gets 16 left
 * and 16 right, and each later item gets 16 right.
 */
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace ObneRia.Droid
{
	public class RecyclerViewHorizontalSpacing : RecyclerView.ItemDecoration
	{
		private int spacing;
		private bool NeedToSetLeft;
		public RecyclerViewHorizontalSpacing(int dimensionResourceId, bool NeedToSetLeft)
		{
            spacing = Application.Context.Resources.GetDimensionPixelSize(dimensionResourceId);
            this.NeedToSetLeft = NeedToSetLeft;
        }
        /// <summary>
        /// The float is taken as a pixel amount, not a resource id, and truncated, so 12.7 gives
        /// 12.
        /// </summary>
        public RecyclerViewHorizontalSpacing(float dimensionResourceId, bool NeedToSetLeft)
        {
            spacing = (int)dimensionResourceId;
            this.NeedToSetLeft = NeedToSetLeft;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
		{
            int position = parent.GetChildLayoutPosition(view);
            if (position == 0 && NeedToSetLeft)
            {
                outRect.Left = spacing;
            }
			outRect.Right = spacing;
        }
	}
}
