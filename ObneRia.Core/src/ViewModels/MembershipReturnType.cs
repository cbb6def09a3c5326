/*
 * Two membership outcomes: Decline is 0 and so the default value, and Accept is 1.
 */
namespace ObneRia.Core.ViewModels
{
	public enum MembershipReturnType
	{
		Decline,
		Accept
	}
}
