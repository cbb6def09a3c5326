namespace ObneRia.Core.ViewModels
{
	/// <summary>
	/// NoHidden is first, so it is the value when none is set.
	/// </summary>
	public enum InteractiveMapHiddenSetting
    {
		NoHidden,
		DefaultHidden,
		DefaultShown,
		// The names the Droid event detail view uses: the map always shown, shown collapsed, or
		// shown with its hide button.
		ShowMap = NoHidden,
		HiddingMap = DefaultHidden,
		Hidden = DefaultShown
    }
}
