/*
 * Lists ticket rows in a RecyclerView and tracks which row sits at the top of the scroll.
 * TicketDataAdapter builds a per-row binding context and a TicketDataViewHolder. The holder binds
 * its labels, price button and clicks to a TicketDataViewModel, and mirrors the view model's
 * IsSelected and RowColorIndicator into its own properties. Those two properties share the styling
 * of the colour strip: whichever one is set, the strip is painted with the stored hex colour at
 * full alpha when selected and faded otherwise. TicketDataScrollListener works on its own: on each
 * scroll it works out the top item and writes that index to an EventDetailView.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Support.V7.Widget;
using MvvmCross.Binding.BindingContext;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using System.Collections.Generic;

namespace ObneRia.Droid.Views
{
    public class TicketDataAdapter : MvxRecyclerAdapterExtended
    {
        public TicketDataAdapter(IMvxAndroidBindingContext bindingContext, String name = "TicketDataAdapter", bool isDebug = true) : base(bindingContext, name, isDebug)
        {
        }

        /// <summary>
        /// As in the other adapters, each row gets its own binding context, and the view is
        /// inflated through it before the holder is built.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            var itemView = this.InflateViewForHolder(parent, viewType, context);
            return new TicketDataViewHolder(itemView, context);
        }
    }

    public class TicketDataScrollListener : RecyclerView.OnScrollListener
    {
        private EventDetailView view;
        /// <summary>
        /// Accumulates the vertical scroll deltas since the listener was created.
        /// </summary>
        private int totalScrolled;

        public TicketDataScrollListener(EventDetailView view)
        {
            this.totalScrolled = 0;
            this.view = view;
        }

        /// <summary>
        /// Picks the row treated as current. If the first visible row has scrolled more than half
        /// its height out of view, the next row is chosen instead. For example, with a row height
        /// of 200 and Top of -120, |−120| ≥ 100, so index + 1 is chosen if it exists. A layout
        /// manager that is not a LinearLayoutManager, or a list with no visible item, throws inside
        /// the try and is only logged.
        /// </summary>
        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);

            try
            {
                var layoutManager = recyclerView.GetLayoutManager() as LinearLayoutManager;

                var index = layoutManager.FindFirstVisibleItemPosition();

                var viewSelected = layoutManager.FindViewByPosition(index);
                int width = viewSelected.Height;

                totalScrolled += dy;

                // The index + 1 < ItemCount guard keeps the last row selectable without stepping
                // past the end of the list. width / 2 is integer division, so a height of 201
                // gives a threshold of 100.
                if (Math.Abs(viewSelected.Top) >= width / 2 && index + 1 < layoutManager.ItemCount)
                {
                    view.SelectedTicketDataIndex = index + 1;
                }
                else
                {
                    view.SelectedTicketDataIndex = index;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }

    public class TicketDataViewHolder : MvxRecyclerViewHolderExtended
    {
        public View RowColorIndicator;
        public LabelCustomizable RowLabel;
        public LabelCustomizable RowDescription;
        public UIButtonCustomizable PriceButton;

        private String rowColorIndicatorHex;

        public TicketDataViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            RowColorIndicator = itemView.FindViewById<View>(Resource.Id.rowColorIndicatorView);
            RowLabel = itemView.FindViewById<LabelCustomizable>(Resource.Id.rowLabel);
            RowDescription = itemView.FindViewById<LabelCustomizable>(Resource.Id.rowDescription);
            PriceButton = itemView.FindViewById<UIButtonCustomizable>(Resource.Id.priceButton);

            // All bindings wait for the view model. Both the price button and the whole row invoke
            // SelectTicketCommand, so a tap anywhere on the row selects the ticket.
            this.DelayBind(() => {
                this.AddCustomizableUIObjects(new List<CustomizableUIObject> {
                    new CustomizableUIObject(this, "general_setting"),
                    new CustomizableUIObject(this.RowLabel, "section_label"),
                    new CustomizableUIObject(this.RowDescription, "rowdescription_label"),
                    new CustomizableUIObject(this.PriceButton, "price_button"),
                });

                var bindingSet = this.CreateBindingSet<TicketDataViewHolder, TicketDataViewModel>();

                bindingSet.Bind<LabelCustomizable>(this.RowLabel).For(t => t.Text).To(ViewModel => ViewModel.RowText);
                bindingSet.Bind<LabelCustomizable>(this.RowDescription).For(t => t.Text).To(ViewModel => ViewModel.RowDescriptionText);
                bindingSet.Bind<UIButtonCustomizable>(this.PriceButton).For(t => t.Text).To(ViewModel => ViewModel.PriceText);

                bindingSet.Bind<UIButtonCustomizable>(this.PriceButton).For("Click").To(ViewModel => ViewModel.SelectTicketCommand);
                bindingSet.Bind<View>((itemView)).For("Click").To(ViewModel => ViewModel.SelectTicketCommand);

                bindingSet.Bind<TicketDataViewHolder>((this)).For((v) => v.IsSelected).To(ViewModel => ViewModel.IsSelected);
                // Binding the colour to a holder property, rather than straight to the view, lets
                // the setter combine it with the selection state.
                bindingSet.Bind<TicketDataViewHolder>((this)).For((v) => v.RowColorIndicatorHex).To(ViewModel => ViewModel.RowColorIndicator);
                bindingSet.Apply();
            });
        }

        private bool isSelected;

        /// <summary>
        /// Storing the value comes first, so a later IsSelected change can repaint the strip. An
        /// empty or null hex skips painting and leaves the strip's previous colour. For example,
        /// "#FF0000" while unselected paints red at alpha 0.2, and selecting the row later raises
        /// it to 1.
        /// </summary>
        public String RowColorIndicatorHex
        {
            get
            {
                return rowColorIndicatorHex;
            }
            set
            {
                rowColorIndicatorHex = value;

                if (String.IsNullOrEmpty(rowColorIndicatorHex)) return;

                if (isSelected)
                {
                    RowColorIndicator.SetBackgroundColor(Android.Graphics.Color.ParseColor(value));
                    RowColorIndicator.Alpha = 1;
                }
                else
                {
                    RowColorIndicator.SetBackgroundColor(Android.Graphics.Color.ParseColor(value));
                    RowColorIndicator.Alpha = 0.2f;
                }
            }
        }

        public bool IsSelected
        {
            get{
                return isSelected;
            }

            set{
                isSelected = value;
                // The content description flips between "TicketItemHighlighted" and "TicketItem"
                // even when no colour is known yet, because the empty check comes after it.
                this.ItemView.ContentDescription = isSelected ? "TicketItemHighlighted" : "TicketItem"; 

                if (String.IsNullOrEmpty(RowColorIndicatorHex)) return;

                if(isSelected)
                {
                    RowColorIndicator.SetBackgroundColor(Android.Graphics.Color.ParseColor(RowColorIndicatorHex));
                    RowColorIndicator.Alpha = 1;
                }
                else
                {
                    RowColorIndicator.SetBackgroundColor(Android.Graphics.Color.ParseColor(RowColorIndicatorHex));
                    RowColorIndicator.Alpha = 0.2f;
                }
            }
        }

        private long _UI_rowIndicator_Width;

        /// <summary>
        /// The width is given in dp and converted to pixels through SizeUtils before it is written
        /// into the strip's existing layout parameters.
        /// </summary>
        public long _UI_RowIndicator_Width
        {
            get
            {
                return _UI_rowIndicator_Width;
            }

            set {
                _UI_rowIndicator_Width = value;
                RowColorIndicator.LayoutParameters.Width = SizeUtils.ConvertDpToPixel(_UI_rowIndicator_Width);
            }
        }
    }
}
