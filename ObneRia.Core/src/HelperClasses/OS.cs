/*
 * The two platforms; ObneRiaInfo.CurrentOS picks one at compile time.
 */
namespace ObneRia.Core.HelperClasses
{
    public enum OS
    {
        Android,
        iOS,
    }
}
