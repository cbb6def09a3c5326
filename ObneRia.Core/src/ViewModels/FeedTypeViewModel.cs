/*
 * Shows one segment as a set of sub-segment categories plus the feed items of the selected
 * category, fetched for the main feed's selected location. Prepare stores the segment, builds the
 * categories with the first one selected and starts an item load without awaiting it. Initialize
 * rebuilds the categories and awaits that pending load, or starts a new load when none is pending.
 * Changing category through SelectedFeedTypeCategoryViewModel reloads the items. After each load,
 * IsLoadingCompleted turns true once every feed type of the main feed view model holds items.
 */
using MvvmCross.Core.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class FeedTypeViewModel : MvxViewModelExtended<Segment>, IFeedTypeViewModel
    {
        Segment segment;
        public MvxObservableCollection<FeedTypeCategoryViewModel> FeedTypeCategories { get; }
        public MvxObservableCollection<FeedItemViewModel> FeedItems { get; }

        private readonly MainFeedCustomizableViewModel mainFeedCustomizableViewModel;
        private readonly IFeedItemService feedItemService;
        /// <summary>
        /// Taken and cleared by Initialize, so a later Initialize starts a fresh load instead of
        /// awaiting a finished one.
        /// </summary>
        private Task prepareLoadTask;

        bool isLoading;
        public bool IsLoading
        {
            get => isLoading;
            set => SetProperty(ref isLoading, value);
        }

        bool isLoadingCompleted;
        public bool IsLoadingCompleted
        {
            get => isLoadingCompleted;
            set => SetProperty(ref isLoadingCompleted, value);
        }
        public string Name
        {
            get => segment.Name;
        }
        public MainFeedType Type {
            get => MainFeedType.EventWithImage;
        }
        public FeedItemType ItemType { get; set; }

        /// <summary>
        /// True only with two or more sub-segments; one sub-segment gives false.
        /// </summary>
        public bool IsShowFeedTypeCategory {
            get => segment.SubSegments.Count > 1;
        }

        /// <summary>
        /// Null while a load runs, false after a null response or an empty or missing item list,
        /// true once items arrived.
        /// </summary>
        bool? hasItems;
        public bool? HasItems
        {
            get => hasItems;
            set
            {
                hasItems = value;
                RaisePropertyChanged(() => HasItems);
            }
        }

        FeedTypeCategoryViewModel selectedFeedTypeCategoryViewModel;
        public FeedTypeCategoryViewModel SelectedFeedTypeCategoryViewModel
        {
            get => selectedFeedTypeCategoryViewModel;
            set
            {
                if (selectedFeedTypeCategoryViewModel == value)
                    return;
                // A load starts only when one non-null category replaces another: the old one is
                // deselected and the new one marked selected. With a null previous or new value
                // the field is just assigned, so IsSelected is not touched and no load starts.
                if (selectedFeedTypeCategoryViewModel != null)
                {
                    selectedFeedTypeCategoryViewModel.IsSelected = false;
                    if (value != null)
                    {
                        selectedFeedTypeCategoryViewModel = value;
                        selectedFeedTypeCategoryViewModel.IsSelected = true;
                        LoadFeedTypeItems().ConfigureAwait(false);
                        return;
                    }
                }
                selectedFeedTypeCategoryViewModel = value;
            }
        }


        public FeedTypeViewModel(MainFeedCustomizableViewModel mainFeedCustomizableViewModel,
                                 IFeedItemService feedItemService)
        {
            this.mainFeedCustomizableViewModel = mainFeedCustomizableViewModel;
            this.feedItemService = feedItemService;

            FeedTypeCategories = new MvxObservableCollection<FeedTypeCategoryViewModel>();
            FeedItems = new MvxObservableCollection<FeedItemViewModel>();
        }

        public override async Task Initialize()
        {
            IsUpdatingUI = false;
            LoadFeedTypeCategories();
            var loadTask = prepareLoadTask ?? LoadFeedTypeItems();
            prepareLoadTask = null;
            await loadTask;
        }

        public override void Prepare(Segment parameter)
        {
            base.Prepare(parameter);
            segment = parameter;
            LoadFeedTypeCategories();
            // Not awaited here; Initialize awaits this load instead of starting another.
            prepareLoadTask = LoadFeedTypeItems();
        }

        public void LoadFeedTypeCategories()
        {
            // Clearing the selection first lets the loop's first category win, and because the
            // setter then sees a null previous value, rebuilding the list starts no item load.
            SelectedFeedTypeCategoryViewModel = null;
            FeedTypeCategories.Clear();
            foreach (var subsegment in segment.SubSegments)
            {
                FeedTypeCategoryViewModel feedTypeCategoryViewModel = new FeedTypeCategoryViewModel(this);
                feedTypeCategoryViewModel.Prepare(subsegment);
                FeedTypeCategories.Add(feedTypeCategoryViewModel);
                if (SelectedFeedTypeCategoryViewModel == null)
                {
                    feedTypeCategoryViewModel.IsSelected = true;
                    SelectedFeedTypeCategoryViewModel = feedTypeCategoryViewModel;
                }
            }

        }

        public async Task LoadFeedTypeItems()
        {
            // Items are cleared and HasItems reset to null before the request, so bindings see an
            // empty, loading list during the await.
            FeedItems.Clear();
            IsLoading = true;
            HasItems = null;
            // Read once before the await, so a location change during the request does not affect
            // this load.
            var currentLocation = mainFeedCustomizableViewModel.SelectedLocation;
            FeedItemResponse response = await ServiceUtility.ExecuteAsync<FeedItemResponse>(
                false, "", "", "", null, null,
                "", "", "", "", "", "", "", "", "", "",
                null, null,
                "", "", "", "", "", "",
                null,
                () => feedItemService.GetFeedItemsFromFeedSubsegment(SelectedFeedTypeCategoryViewModel.subSegment, currentLocation));
            // On a null response the method returns early with no items.
            if (response == null)
            {
                IsLoading = false;
                HasItems = false;
                return;
            }
            // Ends false for a null or empty list and true for one or more items.
            if (response.FeedItems == null)
                HasItems = false;
            else if (response.FeedItems.Count == 0)
                HasItems = false;
            else HasItems = response.FeedItems.Count != 0;
            if (response.FeedItems != null)
            {
                foreach (var itemResults in response.FeedItems)
                {
                    FeedItemViewModel feedItemViewModel = new FeedItemViewModel(this);
                    feedItemViewModel.Prepare(itemResults);
                    // The type string comes from the response, so all items of one load share it;
                    // when it names no FeedItemType member the item keeps its default ItemType.
                    if(Enum.TryParse(response.Type, out FeedItemType feedItemType))
                        feedItemViewModel.ItemType = feedItemType;
                    FeedItems.Add(feedItemViewModel);
                }
            }

            IsLoading = false;

            // Counts the main view model's feed types whose item list is empty: with lists of 4, 0
            // and 2 items the count is 1, so the flag is left as it was. It is only ever set true
            // here.
            if(mainFeedCustomizableViewModel.FeedTypes.Cast<FeedTypeViewModel>().ToList().Where(x => x.FeedItems == null || x.FeedItems.Count == 0).Count() == 0)
            {
                IsLoadingCompleted = true;
            }
        }

        /// <summary>
        /// Uppercases just the first character, so "feed" becomes "Feed"; null or empty input
        /// throws ArgumentException.
        /// </summary>
        static string FirstCharToUpper(string input)
        {

            if (string.IsNullOrEmpty(input))
                throw new ArgumentException("ARGH!");
            return input.First().ToString().ToUpper() + input.Substring(1);
        }
    }
}
