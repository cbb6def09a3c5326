/*
 * Holds one sub-segment for a category chip and passes the selection up to the owning feed type
 * view model. Prepare must run before Name is read, since Name reads the stored sub-segment.
 * SelectCategoryCommand calls SelectCategory, which logs the chip's name and hands this instance
 * to the parent.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;

namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// One sub-category chip inside a feed type; selecting it makes the parent FeedTypeViewModel
    /// reload its items.
    /// </summary>
    public class FeedTypeCategoryViewModel : MvxViewModelExtended<SubSegment>
    {
        FeedTypeViewModel feedTypeViewModel;
        /// <summary>
        /// Null until Prepare stores the parameter; Name dereferences it, so reading Name before
        /// Prepare throws.
        /// </summary>
        public SubSegment subSegment;

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public IMvxCommand SelectCategoryCommand { get; }

        public FeedTypeCategoryViewModel(FeedTypeViewModel feedTypeViewModel)
        {
            this.feedTypeViewModel = feedTypeViewModel;

            SelectCategoryCommand = new MvxCommand(SelectCategory);
        }

        public override void Prepare(SubSegment parameter)
        {
            subSegment = parameter;
            IsUpdatingUI = false;

            base.Prepare(parameter);
        }

        void SelectCategory()
        {
            // Repeated taps on the selected chip neither log nor reload.
            if (!IsSelected)
            {
                TrackEvent("SelectCategory", new Dictionary<string, string>
                {
                    { "Name", Name }
                });
                // Handing this instance to the parent is the only selection step here; this class
                // never sets IsSelected itself.
                feedTypeViewModel.SelectedFeedTypeCategoryViewModel = this;
            }
        }

        public string Name
        {
            get => subSegment.Name;
        }
    }
}
