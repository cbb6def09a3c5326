/*
 * Represents one selectable feed segment and hands selection back to the owning main feed view
 * model. Prepare stores the segment that Name reads. SelectSegmentCommand logs a "SelectCategory"
 * event and makes this instance the parent's selected segment view model.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;

namespace ObneRia.Core.ViewModels
{
    public class FeedSegmentViewModel : MvxViewModelExtended<FeedSegment>
    {
        MainFeedCustomizableViewModel mainFeedViewModel;
        public FeedSegment feedSegment;

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public IMvxCommand SelectSegmentCommand { get; }

        public FeedSegmentViewModel(MainFeedCustomizableViewModel mainFeedViewModel)
        {
            this.mainFeedViewModel = mainFeedViewModel;

            SelectSegmentCommand = new MvxCommand(SelectSegment);
        }

        /// <summary>
        /// Must run before Name is read, since Name dereferences the stored segment.
        /// </summary>
        public override void Prepare(FeedSegment parameter)
        {
            feedSegment = parameter;
            base.Prepare(parameter);
        }

        void SelectSegment()
        {
            // An already selected segment does nothing, so tapping it again neither logs a second
            // event nor reassigns the parent's selection.
            if (!IsSelected)
            {
                TrackEvent("SelectCategory", new Dictionary<string, string>
                {
                    { "Name", Name }
                });
                mainFeedViewModel.SelectedFeedSegmentViewModel = this;
            }
        }

        public string Name
        {
            get => feedSegment.Name;
        }
    }
}
