/*
 * Six ways a register or login flow can close; CreatedOrLoggedInUser is the default zero value.
 */
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
	public enum RegisterAndLoginCloseType
    {
		CreatedOrLoggedInUser,
		SwitchToLogin,
		SwitchToRegister,
		SwitchToForgotPassword,
		Close,
		CreatedMembership
	}

}
