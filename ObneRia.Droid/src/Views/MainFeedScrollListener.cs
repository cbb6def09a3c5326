/*
 * Slides a location button down out of place and back as a feed list scrolls. OnScrolled records
 * the latest vertical delta. When scrolling stops, OnScrollStateChanged uses that delta and the
 * isHidden flag to pick a direction, so each move is animated once per change. Only one of the two
 * view fields is set, depending on which constructor was used.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class MainFeedScrollListener : RecyclerView.OnScrollListener
    {
        MainFeedView view;
        MainFeedCustomizableView c_view;
        Boolean isHidden = false;
        int y = 0;

        public MainFeedScrollListener(MainFeedView view)
        {
            this.view = view;
        }

        public MainFeedScrollListener(MainFeedCustomizableView view)
        {
            this.c_view = view;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            // Only the last delta is kept, and its sign when the list comes to rest decides the
            // direction.
            this.y = dy;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);

            // 0 is the idle state, so the button moves once per gesture rather than on every
            // scroll frame.
            if (newState == 0)
            {
                if (y <= 0 && this.isHidden)
                {
                    this.isHidden = false;
                    var y = SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.dimen_paddingTop_locationButton) +
                    	SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.dimen_paddingBottom_locationButton);
                    if (view != null) {
                        view.locationButtonView.locationButton.Animate().TranslationY(-y).Start();
                    }
                    else {
                        c_view.locationButtonView.locationButton.Animate().TranslationY(-y).Start();
                    }
                }
                else if (y > 0 && !this.isHidden)
                {
                    this.isHidden = true;
                    // Clears the stored delta, so a later idle state with no new downward scroll
                    // can show the button again.
                    y = 0;
                    // The button moves down by the sum of its top and bottom padding dimensions.
                    var height = SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.dimen_paddingTop_locationButton) +
                            SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.dimen_paddingBottom_locationButton);

                    if (view != null) {
                        view.locationButtonView.locationButton.Animate().TranslationY(height).Start();
                    } else
                    {
                        c_view.locationButtonView.locationButton.Animate().TranslationY(height).Start();
                    }
            	}
            }
        }
    }
}
