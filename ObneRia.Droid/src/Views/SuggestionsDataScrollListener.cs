/*
 * Watches the suggestion list's scrolling for two jobs. On each scroll it asks for more data once
 * the last item is on screen. When scrolling comes to rest, it slides the location button one way
 * or the other based on the last vertical delta, which it keeps in y. isHidden records which of
 * the two slide positions was set last, so each slide runs only when the direction changes.
 */
using System;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class SuggestionsDataScrollListener: RecyclerView.OnScrollListener
    {
        private SuggestionsView view;
        bool isHidden = false;
        private int y;
        public SuggestionsDataScrollListener(SuggestionsView view)
        {
            this.view = view;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            // Only the latest dy is kept, so the decision at idle uses the final scroll step, not
            // the total distance.
            this.y = dy;
            try
            {
                var layout_manager = recyclerView.GetLayoutManager() as LinearLayoutManager;
                var visibleItemCount = layout_manager.ChildCount;
                var totalItemCount = layout_manager.ItemCount;
                var pastVisibleItems = layout_manager.FindFirstVisibleItemPosition();
                
                // For example, with the first visible position 15, 5 children and 20 items, 15+5
                // >= 20 and LoadMoreCommand runs. This check repeats on every scroll callback
                // while the end stays in view.
                if ((pastVisibleItems + visibleItemCount) >= totalItemCount && view.LoadMoreCommand != null)
                {
                    view.LoadMoreCommand.Execute();
                }
            }
            catch(Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);

            if (newState == RecyclerView.ScrollStateIdle)
            {
                // Scrolling back (dy <= 0) moves the button by the sum of two dimension resources.
                // Scrolling forward moves it by the same sum negated.
                if(y <= 0 && isHidden)
                {
                    isHidden = false;
                    var bottom_margin = SizeUtils.GetResourceDimensionInPixels(2131165356) +
                        SizeUtils.GetResourceDimensionInPixels(2131165357);
                    view.locationButtonView.locationButton.Animate().TranslationY(bottom_margin).Start();
                }
                else if(y > 0 && !isHidden)
                {
                    isHidden = true;
                    // y is reset only on this path, so a forward scroll has to happen again before
                    // the next switch.
                    y = 0;
                    var bottom_margin = SizeUtils.GetResourceDimensionInPixels(2131165356) +
                        SizeUtils.GetResourceDimensionInPixels(2131165357);
                    view.locationButtonView.locationButton.Animate().TranslationY(-bottom_margin).Start();
                }
            }
        }
    }
}
