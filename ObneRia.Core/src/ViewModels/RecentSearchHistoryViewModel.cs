namespace ObneRia.Core.ViewModels
{
    using MvvmCross.Core.ViewModels;
    using System.Threading.Tasks;
    using ObneRia.Core.Models;

    /// <summary>
    /// Row for one recent search; selecting it refills the parent's search text and clearing it
    /// empties the whole history.
    /// </summary>
    public class RecentSearchHistoryViewModel : MvxViewModelExtended<RecentSearchHistory>, IRecentSearchHistoryViewModel
    {
        private readonly SuggestionsViewModel suggestionsViewModel;
        /// <summary>
        /// Set only in Prepare; RecentSearchText throws if it is read before Prepare runs.
        /// </summary>
        public RecentSearchHistory recentSearchHistory;
        public string RecentSearchText => recentSearchHistory.RecentSearchText;

        public IMvxAsyncCommand SelectRecentSearchHistoryCommand { get; }
        public IMvxAsyncCommand ClearRecentSearchHistoryCommand { get; }

        public bool IsFirst { get; set; }

        public RecentSearchHistoryViewModel(SuggestionsViewModel suggestionsViewModel)
        {
            this.suggestionsViewModel = suggestionsViewModel;

            this.SelectRecentSearchHistoryCommand = new MvxAsyncCommand(this.SelectRecentSearchHistory);
            this.ClearRecentSearchHistoryCommand = new MvxAsyncCommand(this.ClearRecentSearchHistory);
        }

        public override void Prepare(RecentSearchHistory parameter)
        {
            this.recentSearchHistory = parameter;
            base.Prepare(parameter);
        }

        private async Task SelectRecentSearchHistory()
        {
            // The assignment runs on a pool thread, so any change handlers on SearchText also run
            // off the UI thread.
            await Task.Run(() => (this.suggestionsViewModel.SearchText = this.RecentSearchText));
        }

        private async Task ClearRecentSearchHistory()
        {
            // This clears all stored history through the parent, not just this entry. Every row is
            // bound to the one clear button, so only a row still shown acts: the first one to run
            // empties the list.
            if (this.suggestionsViewModel.SearchHistories.Contains(this))
                await this.suggestionsViewModel.RemoveRecentSearchHistoryData();
        }
    }
}
