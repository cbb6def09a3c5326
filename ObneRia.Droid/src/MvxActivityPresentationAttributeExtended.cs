/*
 * Activity presentation attribute carrying enter and exit transition values; CustomPresenter
 * treats zero as its default.
 */
namespace ObneRia.Droid
{
	public class MvxActivityPresentationAttributeExtended : MvvmCross.Droid.Views.Attributes.MvxActivityPresentationAttribute
	{
		public int ExitAnimation { get; set; }
		public int EnterAnimation { get; set; }
	}
}
