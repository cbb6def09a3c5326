/*
 * Location choice states; Unknown is the default zero value.
 */
namespace ObneRia.Core.HelperClasses
{
    public enum LocationMode
    {
        Unknown,
        NotSelected,
        CurrentLocation,
        SelectedLocation,
    }
}
