/*
 * Lists recent searches. The adapter builds a row for each entry and passes the screen's shared
 * title and clear labels into every row holder. Each row finds its label and arrow, registers the
 * customizable parts under fixed keys, and then binds its click, its text and the shared clear
 * button to its RecentSearchHistoryViewModel.
 */
using System.Collections.Generic;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Runtime;
using Android.Graphics;
using Android.Content.Res;
using MvvmCross.Binding.BindingContext;
using Acr.UserDialogs;
using ObneRia.Core.ViewModels;
using System.Collections.Generic;

namespace ObneRia.Droid.Views
{
    public class RecentSearchHistoryAdapter : MvxRecyclerAdapterExtended
    {
        LabelCustomizable RecentSearchHistoryTitle;
        LabelCustomizable RecentSearchHistoryClear;
        public RecentSearchHistoryAdapter(IMvxAndroidBindingContext bindingContext, string name, bool isDebug,   LabelCustomizable RecentSearchHistoryTitle, LabelCustomizable RecentSearchHistoryClear) : base(bindingContext, name, isDebug)
        {
            this.RecentSearchHistoryTitle = RecentSearchHistoryTitle;
            this.RecentSearchHistoryClear = RecentSearchHistoryClear;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each row gets a new binding context built from the parent's context and the
            // adapter's inflater holder. That context is used both to inflate the row and for its
            // holder, so the row's bindings belong to it.
            var ignored = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            var itemView = this.InflateViewForHolder(parent, viewType, ignored);
            return new RecentSearchHistoryViewHolder(itemView, ignored, RecentSearchHistoryTitle, RecentSearchHistoryClear);
        }

    }
    public class RecentSearchHistoryViewHolder : MvxRecyclerViewHolderExtended
    {
        public LabelCustomizable RecentSearchHistoryLabel;
        public ImageViewCustomizable ArrowImageIndicator;
        public RecentSearchHistoryViewHolder(View itemView, IMvxAndroidBindingContext context, LabelCustomizable RecentSearchHistoryTitle, LabelCustomizable RecentSearchHistoryClear) : base(itemView, context)
        {           
            // The row label is found under the category_name id, so the row layout has to provide
            // a view with that id.
            RecentSearchHistoryLabel = itemView.FindViewById<LabelCustomizable>(Resource.Id.category_name);
            ArrowImageIndicator = itemView.FindViewById<ImageViewCustomizable>(Resource.Id.arrow_image);

            this.DelayBind(() =>
            {
                List<CustomizableUIObject> views = new List<CustomizableUIObject>();
                // The row holder itself is registered under the "general_setting" key.
                views.Add(new CustomizableUIObject(this, "general_setting"));
                views.Add(new CustomizableUIObject(ArrowImageIndicator, "arrow_image"));
                views.Add(new CustomizableUIObject(RecentSearchHistoryLabel, "search_history_label"));
                // The clear button and title are shared by all rows, so every row registers them
                // again, and every row's clear command is bound to the one button; only the first
                // of them to run clears.
                views.Add(new CustomizableUIObject(RecentSearchHistoryClear, "clear_button"));
                views.Add(new CustomizableUIObject(RecentSearchHistoryTitle, "recent_searches_label"));
                this.AddCustomizableUIObjects(views);

                // ViewModel to View Bindings
                var set = this.CreateBindingSet<RecentSearchHistoryViewHolder, RecentSearchHistoryViewModel>();
                // A click anywhere on the row runs the selection command for that row's view
                // model.
                set.Bind(itemView).For("Click").To((RecentSearchHistoryViewModel ViewModel) => ViewModel.SelectRecentSearchHistoryCommand);
                set.Bind(RecentSearchHistoryLabel).To((RecentSearchHistoryViewModel ViewModel) => ViewModel.RecentSearchText);
                set.Bind(RecentSearchHistoryClear).For("Click").To((RecentSearchHistoryViewModel ViewModel) => ViewModel.ClearRecentSearchHistoryCommand);

                set.Apply();
            });
        }
    }
}
