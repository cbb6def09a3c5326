/*
 * Sizes feed segment cells in a RecyclerView so they share the screen width equally, and slides
 * the main feed's segment indicator to the tapped cell. Creating the first view holder also runs
 * the main feed's one-time segment line setup, and each holder gets OnClick to report its
 * position.
 */
using System;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Droid.HelperClasses;
using Android.Widget;

namespace ObneRia.Droid.Views
{
    public class FeedSegmentSourceAdapter : MvxRecyclerAdapterExtended
    {
        private readonly MainFeedCustomizableView mainFeed;

        public FeedSegmentSourceAdapter(IMvxAndroidBindingContext bindingContext, MainFeedCustomizableView mainFeed, string name = "FeedSegmentSourceAdapter", bool isDebug = false) : base(bindingContext, name, isDebug)
        {
            this.mainFeed = mainFeed;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //Setup
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            var itemView = InflateViewForHolder(parent, viewType, bindingContext);

            // Integer division: a 1080 px screen with 4 segments gives 270 px per cell, and any
            // remainder pixels are left unused.
            var itemWidth = SizeUtils.GetScreenWidthInPixels() / ItemCount;

            itemView.LayoutParameters.Width = itemWidth;

			if (mainFeed.IsFeedSegmentLineNeedSetup)
			{
				// The flag is cleared before the callback runs, so setup happens once, with the
				// item count known at first layout.
				mainFeed.IsFeedSegmentLineNeedSetup = false;
				mainFeed.SetupFeedSegment?.Invoke(ItemCount);
			}

			//Return
            return new FeedSegmentSourceViewHolder(itemView, bindingContext, OnClick);
        }

        private void OnClick(int position)
		{
            try
			{
				// Position times the per-cell share of the feed width. For example, with 4 items
				// and a 1080 px feed, position 2 moves to 540.
				var x = SizeUtils.ConvertDpToPixel(MainFeedSize.Width) / ItemCount * position;
				mainFeed.SegmentLineIndicator.Animate().X(x).SetDuration(300);
			}
            catch(Exception e)
			{
				Console.WriteLine(e);
			}
		}
    }
}
