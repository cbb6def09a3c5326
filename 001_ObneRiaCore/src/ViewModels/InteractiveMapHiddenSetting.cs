namespace ObneRia.Core.ViewModels
{
	/// <summary>
	/// NoHidden is first, so it is the value when none is set.
	/// </summary>
	public enum InteractiveMapHiddenSetting
    {
		NoHidden,
		DefaultHidden,
		DefaultShown
    }
}
